using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using NeedfulThings;
using ErrorLogging;

namespace EBS20MPreRelease
{
  public partial class SplashScreen : Form
  {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private PictureBox pictureBox1;
    private PictureBox pictureBox101;
    private Label label1;
    private ProgressBar progressBar1;
    private Label ls_ProgrammName;
    private Label ls_loading_assemblies;
    private Label ls_BetaRelease;
    private Label ls_BetaVersionInformation;


    /// <summary>
    /// Von Windows Form-Designer generierter Code
    /// </summary>
    private void InitializeComponent()
    {
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.pictureBox101 = new System.Windows.Forms.PictureBox();
      this.label1 = new System.Windows.Forms.Label();
      this.progressBar1 = new System.Windows.Forms.ProgressBar();
      this.ls_ProgrammName = new System.Windows.Forms.Label();
      this.ls_loading_assemblies = new System.Windows.Forms.Label();
      this.ls_BetaRelease = new System.Windows.Forms.Label();
      this.ls_BetaVersionInformation = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox101)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBox1
      // 
      this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pictureBox1.Location = new System.Drawing.Point(0, 160);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(551, 40);
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      // 
      // pictureBox101
      // 
      this.pictureBox101.BackColor = System.Drawing.Color.Black;
      this.pictureBox101.Location = new System.Drawing.Point(3, 7);
      this.pictureBox101.Name = "pictureBox101";
      this.pictureBox101.Size = new System.Drawing.Size(145, 144);
      this.pictureBox101.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pictureBox101.TabIndex = 3;
      this.pictureBox101.TabStop = false;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.ForeColor = System.Drawing.Color.White;
      this.label1.Location = new System.Drawing.Point(151, 112);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(50, 18);
      this.label1.TabIndex = 10;
      this.label1.Text = "label1";
      // 
      // progressBar1
      // 
      this.progressBar1.Location = new System.Drawing.Point(151, 133);
      this.progressBar1.Name = "progressBar1";
      this.progressBar1.Size = new System.Drawing.Size(398, 18);
      this.progressBar1.TabIndex = 11;
      // 
      // ls_ProgrammName
      // 
      this.ls_ProgrammName.AutoSize = true;
      this.ls_ProgrammName.BackColor = System.Drawing.Color.Transparent;
      this.ls_ProgrammName.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ls_ProgrammName.ForeColor = System.Drawing.Color.White;
      this.ls_ProgrammName.Location = new System.Drawing.Point(147, 7);
      this.ls_ProgrammName.Name = "ls_ProgrammName";
      this.ls_ProgrammName.Size = new System.Drawing.Size(150, 36);
      this.ls_ProgrammName.TabIndex = 12;
      this.ls_ProgrammName.Text = "EBS 20M";
      // 
      // ls_loading_assemblies
      // 
      this.ls_loading_assemblies.AutoSize = true;
      this.ls_loading_assemblies.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ls_loading_assemblies.ForeColor = System.Drawing.Color.White;
      this.ls_loading_assemblies.Location = new System.Drawing.Point(151, 94);
      this.ls_loading_assemblies.Name = "ls_loading_assemblies";
      this.ls_loading_assemblies.Size = new System.Drawing.Size(163, 18);
      this.ls_loading_assemblies.TabIndex = 13;
      this.ls_loading_assemblies.Text = "Loading Assemblies...";
      // 
      // ls_BetaRelease
      // 
      this.ls_BetaRelease.AutoSize = true;
      this.ls_BetaRelease.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ls_BetaRelease.ForeColor = System.Drawing.Color.Red;
      this.ls_BetaRelease.Location = new System.Drawing.Point(148, 43);
      this.ls_BetaRelease.Name = "ls_BetaRelease";
      this.ls_BetaRelease.Size = new System.Drawing.Size(148, 27);
      this.ls_BetaRelease.TabIndex = 14;
      this.ls_BetaRelease.Text = "Beta Version";
      this.ls_BetaRelease.Visible = false;
      // 
      // ls_BetaVersionInformation
      // 
      this.ls_BetaVersionInformation.AutoSize = true;
      this.ls_BetaVersionInformation.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ls_BetaVersionInformation.ForeColor = System.Drawing.Color.White;
      this.ls_BetaVersionInformation.Location = new System.Drawing.Point(151, 70);
      this.ls_BetaVersionInformation.Name = "ls_BetaVersionInformation";
      this.ls_BetaVersionInformation.Size = new System.Drawing.Size(171, 18);
      this.ls_BetaVersionInformation.TabIndex = 15;
      this.ls_BetaVersionInformation.Text = "BetaVersionInformation";
      this.ls_BetaVersionInformation.Visible = false;
      // 
      // SplashScreen
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Black;
      this.ClientSize = new System.Drawing.Size(551, 200);
      this.ControlBox = false;
      this.Controls.Add(this.ls_BetaVersionInformation);
      this.Controls.Add(this.ls_loading_assemblies);
      this.Controls.Add(this.ls_ProgrammName);
      this.Controls.Add(this.progressBar1);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.pictureBox101);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.ls_BetaRelease);
      this.Cursor = System.Windows.Forms.Cursors.Default;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SplashScreen";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "EBS 20 M Loader";
      this.TopMost = false;
      this.TopLevel = true;
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox101)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #region Assembly Load Timer
    private void AssemblyLoadTimer_Tick(object sender, EventArgs e)
    {
      try
      {
        this.Timer2.Tick -= this.AssemblyLoadTimer_Tick;

        while (AssemblyLoaded.Count > 0)
        {
          Array.Resize<String>(ref Assemblies, Assemblies.Length + 1);
          Assemblies[Assemblies.Length - 1] = AssemblyLoaded.Dequeue().ToString();
          this.label1.Text = Assemblies[Assemblies.Length - 1];
          this.label1.Refresh();

          if (this.progressBar1.Value > 95)
          {
            this.progressBar1.Value = 0; ;
          }

          this.progressBar1.Value += 5;
          this.progressBar1.Refresh();
          Application.DoEvents();
        }
      }
      catch (Exception f)
      {
        System.Diagnostics.StackTrace m_StackTrace = new System.Diagnostics.StackTrace(true);
        String Method = String.Concat("Function: ", m_StackTrace.GetFrame(0).GetMethod().ToString(), "in File: ", m_StackTrace.GetFrame(0).GetFileName(), " in Line: ", m_StackTrace.GetFrame(0).GetFileLineNumber().ToString());

        EventLogging.WriteEventLog(Method + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), f, System.Diagnostics.EventLogEntryType.Error);
      }
      finally
      {
        this.Timer2.Tick += this.AssemblyLoadTimer_Tick;
      }
    }
    #endregion

    public class CPULoadWatcher
    {
      public delegate void CPULoadChangedEventHandler(CPULoadEventArgs e);
      public event CPULoadChangedEventHandler CPULoadChanged;
      public event EventHandler evh_CPULastÜberschritten;
      public event EventHandler evh_CPUBlockiert;

      private Dictionary<string, Watcher> WatcherCollection = new Dictionary<string, Watcher>();
      private double priv_dbl_MaximalErlaubteCPULast = 100;
      public double MaximalErlaubteCPULast
      {
        get { return this.priv_dbl_MaximalErlaubteCPULast; }
        set
        {
          if (value <= 100 && value >= 0)
          {
            if (this.priv_dbl_MaximalErlaubteCPULast != value)
            {
              this.priv_dbl_MaximalErlaubteCPULast = value;
              foreach (var Watcher in this.WatcherCollection)
              {
                Watcher.Value.MaximalZulässigeAuslastungsgrenze = this.priv_dbl_MaximalErlaubteCPULast;
              }
            }
          }
          else
          {
            String Message = String.Format("The Maximum CPU Load can only be between 0 and 100 %!\nA value of {0} is not allowed!", value);
            throw new Exception(Message);
          }
        }
      }

      public void AddWatcher(string param_str_ProcessName, int param_i32_Interval)
      {
        if (this.WatcherCollection.ContainsKey(param_str_ProcessName) == false)
        {
          System.Diagnostics.PerformanceCounterCategory m_PerformanceCounterCategory = new System.Diagnostics.PerformanceCounterCategory("Process");
          String[] sa_Instances = m_PerformanceCounterCategory.GetInstanceNames();
          String str_Result = "";
          String str_WatcherKey = param_str_ProcessName;
          bool b_ValidToStart = false;

          foreach (var str_PerformanceCounterInstanceName in sa_Instances)
          {
            if (str_PerformanceCounterInstanceName == param_str_ProcessName)
            {
              b_ValidToStart = true;
              break;
            }
          }

          if (b_ValidToStart == false)
          {
            foreach (var str_PerformanceCounterInstanceName in sa_Instances)
            {
              String AssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

              if (str_PerformanceCounterInstanceName.Contains(AssemblyName))
              {
                str_Result += String.Format("Instance: {0} Process {1}\r\n", str_PerformanceCounterInstanceName, AssemblyName);
                param_str_ProcessName = str_PerformanceCounterInstanceName;
                b_ValidToStart = true;
                break;
              }
            }
          }

          if (b_ValidToStart == false)
          {
            MessageBox.Show(String.Format("Prozess {0} nicht gefunden, vorhandene Prozesse: {1}", param_str_ProcessName, str_Result), "Prozess nicht gefunden", MessageBoxButtons.OK);
          }

          Watcher w = new Watcher(param_str_ProcessName, param_i32_Interval, this.priv_dbl_MaximalErlaubteCPULast);
          w.Changed += new Watcher.ChangedEventHandler(this.OnCPULoadChanged);
          w.evh_CPULastÜberschritten += this.W_evh_CPULastÜberschritten;
          w.evh_CPUBlockiert += this.W_evh_CPUBlockiert;
          this.WatcherCollection.Add(str_WatcherKey, w);
          w.Start();
        }
      }

      private void W_evh_CPUBlockiert(object sender, EventArgs e)
      {
        NeedfulThings.Functions.RaiseEvent(this.evh_CPUBlockiert, sender as object[]);
      }

      private void W_evh_CPULastÜberschritten(object sender, EventArgs e)
      {
        NeedfulThings.Functions.RaiseEvent(this.evh_CPULastÜberschritten, sender as object[]);
      }

      public void RemoveWatcher(string param_str_ProcessName)
      {
        if (this.WatcherCollection.ContainsKey(param_str_ProcessName) == true)
        {
          this.WatcherCollection[param_str_ProcessName].Abort();
          this.WatcherCollection.Remove(param_str_ProcessName);
        }
      }

      private void OnCPULoadChanged(CPULoadEventArgs e)
      {
        if (this.CPULoadChanged != null)
          CPULoadChanged(e);
      }

      private class Watcher
      {
        public delegate void ChangedEventHandler(CPULoadEventArgs e);
        public event ChangedEventHandler Changed;
        public event EventHandler evh_CPULastÜberschritten;
        public event EventHandler evh_CPUBlockiert;

        private int priv_i32_CPULastZeiger;//Zeiger in das CPULastarray, wo der nächste Wert gespeichert werden kann
        private System.Collections.ArrayList priv_arr_CPULast;


        //um die Diskrepanz zwichen ermittelter CPU(int) und der PerfCounter.NextValue() um 1 uA zu beseitigen, wurde das DataTyp
        //von CPU von int auf ushort umgestellt. Bedeutet dass es keine negative CPU Last geben kann.
        private ushort mCPU;		// CPU Last 0 ... 100 Prozent
        private int mInterval;		// Messintervall in ms 
        private bool mAbort;		//Anschalter; wenn gesetzt, SIchter beenden
        private PerformanceCounter PerfCounter;
        private PerformanceCounter MemoryPerformanceCounter;

        private double priv_dbl_MaximalZulässigeAuslastungsgrenze;

        private DateTime _dt_LetzterZeitpunkt;
        private double _dbl_LetzteCPUAuslastung;

        /// <summary>
        /// Add a CPU Load value to array.
        /// </summary>
        /// <param name="param_dbl_CPULast"></param>
        private void CPULastWertHinzufügen(double param_dbl_CPULast)
        {
          try
          {
            if (this.priv_arr_CPULast.Count < this.priv_arr_CPULast.Capacity)
            {
              this.priv_arr_CPULast.Add(param_dbl_CPULast);
            }
            else
            {
              this.priv_arr_CPULast[this.priv_i32_CPULastZeiger] = param_dbl_CPULast;
              this.priv_i32_CPULastZeiger++;

              if (this.priv_i32_CPULastZeiger >= this.priv_arr_CPULast.Capacity)
              {
                this.priv_i32_CPULastZeiger = 0;
              }
            }
          }
          catch (Exception)
          {

          }
        }

        /// <summary>
        /// Calculates the CPU Load of the value in array.
        /// </summary>
        private double CPULastImMittel
        {
          get
          {
            double dbl_CPULast = 0;
            for (short i16_CPULastArray = 0; i16_CPULastArray < this.priv_arr_CPULast.Count; i16_CPULastArray++)
            {
              dbl_CPULast += Convert.ToDouble(priv_arr_CPULast[i16_CPULastArray]);
            }

            dbl_CPULast /= this.priv_arr_CPULast.Count;
            return dbl_CPULast;
          }
        }

        private String priv_str_ApplicationName;
        private int priv_i32_MaximaleAnzahlDerCPULastWerteImArray = 25;
        public Watcher(string param_str_ApplicationName, int param_i32_Interval, double param_dbl_MaximaleCPUAuslastung)
        {
          this.priv_str_ApplicationName = param_str_ApplicationName;
          this.mCPU = 0;
          this.mInterval = param_i32_Interval;
          this.priv_dbl_MaximalZulässigeAuslastungsgrenze = param_dbl_MaximaleCPUAuslastung;

          //Array initialisieren
          this.priv_arr_CPULast = new System.Collections.ArrayList();
          this.priv_arr_CPULast.Capacity = this.priv_i32_MaximaleAnzahlDerCPULastWerteImArray;
        }

        public double MaximalZulässigeAuslastungsgrenze
        {
          get { return this.priv_dbl_MaximalZulässigeAuslastungsgrenze; }
          set
          {
            if (value <= 100 && value >= 0)
            {
              this.priv_dbl_MaximalZulässigeAuslastungsgrenze = value;
            }
            else
            {
              String Message = String.Format("The Maximum CPU Load can only be between 0 and 100 %!\nA value of {0} is not allowed!", value);
              throw new Exception(Message);
            }
          }
        }

        public void Start()
        {
          this._dt_LetzterZeitpunkt = DateTime.UtcNow;
          this._dbl_LetzteCPUAuslastung = 0;

          this.PerfCounter = new PerformanceCounter("Process", "% Processor Time", this.priv_str_ApplicationName, true);
          this.MemoryPerformanceCounter = new PerformanceCounter("Memory", "Available Bytes");

          System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
          m_Timer.Interval = this.mInterval;
          m_Timer.Tick += this._Timer_Tick;
          m_Timer.Start();
        }

        /// <summary>
        /// Private Event Timer Tick
        /// </summary>
        private void _Timer_Tick(object sender, EventArgs e)
        {
          Timer m_Timer = sender as Timer;
          m_Timer.Interval = this.mInterval;
          m_Timer.Tick -= this._Timer_Tick;

          try
          {
            ushort u16_CPU = this.mCPU;
            double dbl_CPU = this.PerfCounter.NextValue() / Environment.ProcessorCount;
            double dbl_AvailableMemory = this.MemoryPerformanceCounter.NextValue() / 1024 / 1024;

            this.CPULastWertHinzufügen(dbl_CPU);

            if (this.CPULastImMittel <= 99)
            {
              //CPU Load von Interesse
              if (CPULastImMittel >= this.MaximalZulässigeAuslastungsgrenze)
              {
                Functions.RaiseEvent(this.evh_CPULastÜberschritten, new object[] { u16_CPU, this.MaximalZulässigeAuslastungsgrenze, CPULastImMittel, CPULastImMittel - this.MaximalZulässigeAuslastungsgrenze });
              }

              this._dt_LetzterZeitpunkt = DateTime.UtcNow;

              CPULoadEventArgs e1 = new CPULoadEventArgs(u16_CPU, CPULastImMittel, dbl_AvailableMemory);
              this.Changed(e1);
            }
            else
            {
              Functions.RaiseEvent(this.evh_CPUBlockiert, new object[] { u16_CPU });
            }
          }
          catch (Exception)
          {
          }

          //Endlosschleife verlassen, falls ein Abbruch erwünscht ist
          if (this.mAbort == false)
          {
            m_Timer.Tick += this._Timer_Tick;
          }
        }

        public void Abort()
        {
          this.mAbort = true;
        }
        private void Watch()
        {
          while (true)
          {
            //Endlosschleife verlassen, falls ein Abbruch erwünscht ist
            if (this.mAbort)
            {
              this.mAbort = false;
              return;
            }

            if (this.Changed != null)
            {
              ushort u16_CPU = this.mCPU;

              double dbl_CPU = this.PerfCounter.NextValue() / Environment.ProcessorCount;
              double dbl_AvailableMemory = this.MemoryPerformanceCounter.NextValue() / 1024 / 1024;

              if (dbl_CPU <= 99)
              {
                //CPU Load von Interesse
                if (dbl_CPU >= this.MaximalZulässigeAuslastungsgrenze && this._dbl_LetzteCPUAuslastung >= this.MaximalZulässigeAuslastungsgrenze)
                {
                  Functions.RaiseEvent(this.evh_CPULastÜberschritten, new object[] { u16_CPU, this.MaximalZulässigeAuslastungsgrenze, dbl_CPU, dbl_CPU - this.MaximalZulässigeAuslastungsgrenze });
                }

                this._dt_LetzterZeitpunkt = DateTime.UtcNow;
                this._dbl_LetzteCPUAuslastung = dbl_CPU;

                CPULoadEventArgs e1 = new CPULoadEventArgs(u16_CPU, dbl_CPU, dbl_AvailableMemory);
                this.Changed(e1);
              }
              else
              {
                Functions.RaiseEvent(this.evh_CPUBlockiert, new object[] { u16_CPU });
              }
            }
            //Thread blockieren, Messintervall
            System.Threading.Thread.Sleep(this.mInterval);
          }
        }
      }


      public class CPULoadEventArgs
      {
        private ushort mCPU;
        /// <summary>
        /// Current CPU. Normally between 0% (idle) and 100% (full load)
        /// </summary>
        public ushort CPU { get { return this.mCPU; } }

        private double mCPULoad;
        /// <summary>
        /// Current CPU Load in percent.
        /// </summary>
        public double CPULoad { get { return this.mCPULoad; } }

        private double dbl_FreeMemory;
        /// <summary>
        /// Current available memory in megabytes.
        /// </summary>
        public double FreeMemory { get { return this.dbl_FreeMemory; } }

        public CPULoadEventArgs(ushort CurrCPU, double CurrCPULoad, double CurrFreeMemory)
        {
          this.mCPU = CurrCPU;
          this.mCPULoad = CurrCPULoad;
          this.dbl_FreeMemory = CurrFreeMemory;
        }
      }
    }
  }
}
