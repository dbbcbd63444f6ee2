/*
 * Shows a borderless splash form with the assembly name, a version label, an animation and a
 * product logo, all loaded from an Icons folder under SystemInfo.CurrentDirectory. Two WinForms
 * timers drive it. Every 25 ms, Timer2 drains the static AssemblyLoaded queue into label1 and the
 * progress bar. After 750 ms, Timer1 creates the main Form1 once, without showing it. When Form1
 * raises evh_InitializingFinished, the splash hides, shows Form1 and sets up a CPU load watcher
 * with a 40 % limit. Closing Form1 then closes and disposes the splash.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NeedfulThings;
using ErrorLogging;

namespace EBS20MPreRelease
{
  public partial class SplashScreen : Form
  {
    /// <summary>
    /// Static so that code outside the form can enqueue names at any time; AssemblyLoadTimer_Tick
    /// dequeues each entry, shows it in label1 and raises progressBar1 by 5, resetting it to 0 once
    /// it exceeds 95.
    /// </summary>
    public static Queue<String> AssemblyLoaded = new Queue<String>();

    /// <summary>
    /// Grows by one element per dequeued name through Array.Resize, so it keeps every name shown so
    /// far.
    /// </summary>
    private String[] Assemblies = new String[0];
    private CPULoadWatcher CPULastÜberwachung;
    private String str_IconPath;

    private Timer Timer1 = new Timer();
    private Timer Timer2 = new Timer();
    private bool priv_ShowedForm;
    private ProgrammGerüst.Form1 priv_Form;

    /// <summary>
    /// Sets IconPath, and the setter appends the trailing backslash, so the returned path ends in
    /// "\\". If an exception is logged instead, an empty string is returned.
    /// </summary>
    private String GetIconPath()
    {
      try
      {
        this.IconPath = SystemInfo.CurrentDirectory + "\\Icons";
        return this.IconPath;
      }
      catch (Exception f)
      {
        System.Diagnostics.StackTrace m_StackTrace = new System.Diagnostics.StackTrace(true);
        String Method = String.Concat("Function: ", m_StackTrace.GetFrame(0).GetMethod().ToString(), "in File: ", m_StackTrace.GetFrame(0).GetFileName(), " in Line: ", m_StackTrace.GetFrame(0).GetFileLineNumber().ToString());

        EventLogging.WriteEventLog(Method + " failed...\n", 
                                                System.Reflection.Assembly.GetExecutingAssembly(), 
                                                f, System.Diagnostics.EventLogEntryType.Error);
      }

      return "";
    }

    /// <summary>
    /// Property IconPath
    /// </summary>
    public string IconPath
    {
      get
      {
        return this.str_IconPath;
      }
      set
      {
        try
        {
          // Remove(0, Length - 1) keeps only the last character. For example, "C:\\App\\Icons"
          // ends in 's', so "\\" is appended. An empty or null value throws here; the error is
          // logged and the stored path stays unchanged.
          if (value.Remove(0, value.Length - 1) != "\\")
          {
            value += "\\";
          }

          this.str_IconPath = value;
        }
        catch (Exception f)
        {
          System.Diagnostics.StackTrace m_StackTrace = new System.Diagnostics.StackTrace(true);
          String Method = String.Concat("Function: ", m_StackTrace.GetFrame(0).GetMethod().ToString(), "in File: ", m_StackTrace.GetFrame(0).GetFileName(), " in Line: ", m_StackTrace.GetFrame(0).GetFileLineNumber().ToString());

          EventLogging.WriteEventLog(Method + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), f, System.Diagnostics.EventLogEntryType.Error);
        }
      }
    }

    public SplashScreen()
    {
      try
      {
        // Must come before the image loading below, because every image file name is built from
        // IconPath.
        this.GetIconPath();

        InitializeComponent();

        // Replaces the designer text with the executing assembly name; the same name selects the
        // logo further down.
        this.ls_ProgrammName.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        System.Diagnostics.FileVersionInfo m_FileVersionInfo = SystemInfo.GetFileInfoFromMainProgramm();
        String VersionInformation = "";
        // The version text is the major part plus a two-digit minor part, e.g. major 2 and minor 5
        // give "2.05".
        VersionInformation = m_FileVersionInfo.FileMajorPart.ToString("0") + ".";
        VersionInformation += m_FileVersionInfo.FileMinorPart.ToString("00");

        if (m_FileVersionInfo.FilePrivatePart > 0)
        {
          this.ls_BetaRelease.ForeColor = Color.Red;
          this.ls_BetaRelease.Text = "Beta Version ";
          this.ls_BetaRelease.Text += VersionInformation;
          this.ls_BetaVersionInformation.Text = m_FileVersionInfo.FileBuildPart.ToString() + " Build " + m_FileVersionInfo.FilePrivatePart.ToString("00000");
          this.ls_BetaVersionInformation.Visible = true;
          this.ls_BetaRelease.Visible = true;
        }
        else
        {
          this.ls_BetaRelease.ForeColor = Color.White;
          this.ls_BetaRelease.Text = VersionInformation;
          this.ls_BetaRelease.Visible = true;
        }

        // The stream from File.OpenRead is left open, because an Image created from a stream needs
        // that stream for its whole lifetime.
        this.pictureBox1.Image = Image.FromStream(System.IO.File.OpenRead(this.IconPath.ToString() + "Animation.gif"));

        // Only these three assembly names get a logo; any other name leaves pictureBox101 empty on
        // its black background.
        if (System.Reflection.Assembly.GetExecutingAssembly().GetName().Name == "EBS 20M")
        {
          this.pictureBox101.Image = Image.FromFile(this.IconPath.ToString() + "EBS20MLogo_W.png");
        }
        else if (System.Reflection.Assembly.GetExecutingAssembly().GetName().Name == "EBS 60M")
        {
          this.pictureBox101.Image = Image.FromFile(this.IconPath.ToString() + "EBS60MLogo_W.png");
        }
        else if (System.Reflection.Assembly.GetExecutingAssembly().GetName().Name == "BUS-S20M")
        {
          this.pictureBox101.Image = Image.FromFile(this.IconPath.ToString() + "BUS-S20M.png");
        }

        // Processes pending messages so the splash can paint before the timers start.
        Application.DoEvents();
        // AssemblyLoadTimer_Tick unsubscribes itself while it loops and resubscribes in finally,
        // so a tick processed during its Application.DoEvents does not re-enter it.
        this.Timer2.Interval = 25;
        this.Timer2.Tick += this.AssemblyLoadTimer_Tick;
        this.Timer2.Start();

        // Gives the splash 750 ms on screen before Form1 is built. Timer1_Tick removes its own
        // handler, so the tick acts once even though the timer keeps running.
        this.Timer1.Interval = 750;
        this.Timer1.Tick += this.Timer1_Tick;
        this.Timer1.Start();

        InitializeComponents();

      }
      catch (Exception f)
      {
        System.Diagnostics.StackTrace m_StackTrace = new System.Diagnostics.StackTrace(true);
        String Method = String.Concat("Function: ", m_StackTrace.GetFrame(0).GetMethod().ToString(), "in File: ", m_StackTrace.GetFrame(0).GetFileName(), " in Line: ", m_StackTrace.GetFrame(0).GetFileLineNumber().ToString());

        EventLogging.WriteEventLog(Method + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), f, System.Diagnostics.EventLogEntryType.Error);
      }
    }

    #region Explicit Implementation of the CPU Load Watcher
    /// <summary>
    /// Convert.ToInt16 rounds to even, e.g. 37.5 becomes 38 and 36.5 becomes 36. priv_Form is
    /// already set, because the watcher is created only after Form1 exists.
    /// </summary>
    private void CPULastÜberwachung_CPULoadChanged(CPULoadWatcher.CPULoadEventArgs e)
    {
      this.priv_Form.CPULastInProzent = Convert.ToInt16(e.CPULoad);
    }

    /// <summary>
    /// Subscribed in Form_evh_InitializingFinished; exceeding the limit and a blocked CPU currently
    /// trigger no action.
    /// </summary>
    private void CPULastÜberwachung_evh_CPULastÜberschritten(object sender, EventArgs e)
    {
    }

    private void CPULastÜberwachung_evh_CPUBlockiert(object sender, EventArgs e)
    {
    }
    #endregion

    private void InitializeComponents()
    {
    }

    /// <summary>
    /// Der Timer erzeugt einmalig die Hauptform im Hintergrund.
    /// </summary>
    private void Timer1_Tick(object sender, EventArgs e)
    {
      try
      {
        // Removing the handler first makes this a one-shot, even if the body fails.
        this.Timer1.Tick -= this.Timer1_Tick;

        if (this.priv_ShowedForm == false)
        {
          this.priv_ShowedForm = true;

          // Form1 is created but not shown; it becomes visible only when it raises
          // evh_InitializingFinished.
          this.priv_Form = new ProgrammGerüst.Form1();
          this.priv_Form.evh_InitializingFinished += this.Form_evh_InitializingFinished;

          EventLogging.WriteEventLog("Form is in Background", System.Reflection.Assembly.GetExecutingAssembly(), System.Diagnostics.EventLogEntryType.SuccessAudit);
        }
      }
      catch (Exception f)
      {
        System.Diagnostics.StackTrace m_StackTrace = new System.Diagnostics.StackTrace(true);
        String Method = String.Concat("Function: ", m_StackTrace.GetFrame(0).GetMethod().ToString(), "in File: ", m_StackTrace.GetFrame(0).GetFileName(), " in Line: ", m_StackTrace.GetFrame(0).GetFileLineNumber().ToString());

        EventLogging.WriteEventLog(Method + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), f, System.Diagnostics.EventLogEntryType.Error);
      }
    }

    /// <summary>
    /// Methode honoriert das Beendigen des Erstellens der Form.
    /// </summary>
    private void Form_evh_InitializingFinished(object sender, EventArgs e)
    {
      // sender must be an object[] holding the Form1 at index 0; there is no catch in this
      // handler.
      object[] obj = sender as object[];
      ProgrammGerüst.Form1 Form = obj[0] as ProgrammGerüst.Form1;
      Form.VisibleChanged += this.Form_VisibleChanged;
      Form.FormClosed += this.Form_FormClosed;
      Form.TopMost = false;
      Form.Visible = true;

      // The splash is hidden, not closed, because it still holds the FormClosed handler that
      // closes it later.
      this.Visible = false;

      // 40 passes the 0..100 check of MaximalErlaubteCPULast, and each watcher added later through
      // AddWatcher receives this limit.
      this.CPULastÜberwachung = new SplashScreen.CPULoadWatcher();
      this.CPULastÜberwachung.MaximalErlaubteCPULast = 40;
      this.CPULastÜberwachung.evh_CPUBlockiert += this.CPULastÜberwachung_evh_CPUBlockiert;
      this.CPULastÜberwachung.evh_CPULastÜberschritten += this.CPULastÜberwachung_evh_CPULastÜberschritten;
      this.CPULastÜberwachung.CPULoadChanged += this.CPULastÜberwachung_CPULoadChanged;

      SystemInfo.GetFileInfoFromMainProgramm();
    }

    /// <summary>
    /// Event wird ausgelöst durch schließen der Form.
    /// </summary>
    private void Form_FormClosed(object sender, FormClosedEventArgs e)
    {
      try
      {
        // The handlers are detached before Close, so closing Form1 here does not re-enter this
        // method.
        ProgrammGerüst.Form1 m_Form1 = sender as ProgrammGerüst.Form1;

        m_Form1.VisibleChanged -= this.Form_VisibleChanged;
        m_Form1.FormClosed -= this.Form_FormClosed;

        m_Form1.Close();
        this.Close();

        EventLogging.WriteEventLog("Form Closed", System.Reflection.Assembly.GetExecutingAssembly(), System.Diagnostics.EventLogEntryType.SuccessAudit);

        // With false, the override below skips components.Dispose and only base.Dispose runs.
        Dispose(false);
      }
      catch (Exception f)
      {
        System.Diagnostics.StackTrace m_StackTrace = new System.Diagnostics.StackTrace(true);
        String Method = String.Concat("Function: ", m_StackTrace.GetFrame(0).GetMethod().ToString(), "in File: ", m_StackTrace.GetFrame(0).GetFileName(), " in Line: ", m_StackTrace.GetFrame(0).GetFileLineNumber().ToString());

        EventLogging.WriteEventLog(Method + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), f, System.Diagnostics.EventLogEntryType.Error);
      }
    }

    /// <summary>
    /// Event wird ausgelöst, wenn die Form angezeigt wird oder im Hintergrund ist.
    /// </summary>
    private void Form_VisibleChanged(object sender, EventArgs e)
    {
      try
      {
        // A direct cast, so a sender that is not a Form1 throws InvalidCastException, which the
        // catch below logs.
        ProgrammGerüst.Form1 m_Form1 = (ProgrammGerüst.Form1)sender;

        //Visible == false, Form ist im Hintergrund
        // Visible == true, Form ist sichtbar

        EventLogging.WriteEventLog("Form visibility changed", System.Reflection.Assembly.GetExecutingAssembly(), System.Diagnostics.EventLogEntryType.SuccessAudit);
      }
      catch (Exception f)
      {
        System.Diagnostics.StackTrace m_StackTrace = new System.Diagnostics.StackTrace(true);
        String Method = String.Concat("Function: ", m_StackTrace.GetFrame(0).GetMethod().ToString(), "in File: ", m_StackTrace.GetFrame(0).GetFileName(), " in Line: ", m_StackTrace.GetFrame(0).GetFileLineNumber().ToString());

        EventLogging.WriteEventLog(Method + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), f, System.Diagnostics.EventLogEntryType.Error);
      }
    }

    /// <summary>
    /// Gibt alle vom Programm benutzten Ressourcen ordnungemäß frei
    /// </summary>
    /// <param name="disposing">WENN WAHR, SOLLTE DIE VERWALTETE RESSOURCE GELÖSCHT WERDEN, ANDERNFALLS FALSCH.</param>
    protected override void Dispose(bool disposing)
    {
      // components is disposed only when disposing is true, which excludes the Dispose(false) call
      // from Form_FormClosed.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
