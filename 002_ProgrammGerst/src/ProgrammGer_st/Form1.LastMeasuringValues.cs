/*
 * Reads measured values from the SQLite table Messwerten, keeps the layout of toolbar controls,
 * and builds a chart on a background thread, all as classes nested in Form1. For the incremental
 * read, StartProcessInBackground stores module tags, start index, row limit and database path in
 * fields. DoWork then queries each recording module on a pool thread. RunWorkerCompleted passes
 * the success flag through a private event to evh_ProcessFinished, along with the filled array and
 * the highest index read. A synchronous variant fills ref arguments instead, and GetDataTable
 * loads one module's whole recording into a DataSet.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.IO.Ports;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Data.SQLite;


using EBS20MGlobals;
using ErrorLogging;
using NeedfulThings;
using SideNavigationPanel;

using MIDModulChild;
using EASYBUSFunctions;


using C1.Win.C1Chart;
using RF1Kommunikation;


namespace ProgrammGerüst
{
  /// <summary>
  /// Zusammenfassung für Form1.
  /// </summary>
  public partial class Form1 : System.Windows.Forms.Form
	{
    #region DataBaseConnection

    /// <summary>
    /// Groups the SQLite queries on table Messwerten. Each method opens its own connection from the
    /// database path it is given and closes it before returning, so no connection is shared between
    /// calls.
    /// </summary>
    private class DataBaseConnection
    {
      #region Connection-Klasse zur Connection zur Datenbank

      /// <summary>
      /// Runs the incremental read on a BackgroundWorker so the caller's thread stays free. Only
      /// one run at a time fits, because the inputs and the result array live in instance fields
      /// that DoWork uses and StartProcessInBackground overwrites.
      /// </summary>
      public class GetLastMeasuringValueInBackground
      {
        public System.Threading.EventWaitHandle IsProcessStillRunning = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// Creates the worker that StartProcessInBackground and IsBusy rely on. It also wires the
        /// private completion event once, so every completed run that yields a result is forwarded
        /// to evh_ProcessFinished.
        /// </summary>
        public GetLastMeasuringValueInBackground()
        {
          InitializeComponents();

          this.evh_ProcessHadBeenFinished += new EventHandler(ProcessHadBeenFinished);
        }

        /// <summary>
        /// Expects sender to be an object array whose first element is the success flag from
        /// DoWork. It forwards that flag with the result array, the highest index read and the row
        /// limit, so subscribers get everything in one call without reading the properties.
        /// </summary>
        private void ProcessHadBeenFinished(object sender, EventArgs e)
        {
          NeedfulThings.Functions.RaiseEvent(this.evh_ProcessFinished,
            Convert.ToBoolean(((object[])(sender))[0]),
            this.ref_MeasuredValuesToFill,
            this.ref_i64_LastIndex,
            this.ref_i32_RowLimit);
        }

        /// <summary>
        /// Both flags start false, so before the first run ProcessStillRunning and ProcessFinished
        /// both report false.
        /// </summary>
        private void InitializeComponents()
        {
          this.InitializeBackgroundWorker();
          this._b_ProcessFinished = false;
          this._b_ProcessRunning = false;
        }

        #region Background Worker

        /// <summary>
        /// BackGround Worker Instanz
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgw;

        /// <summary>
        /// The handlers are attached once per instance. Attaching them again would run DoWork and
        /// the completion logic twice per run.
        /// </summary>
        private void InitializeBackgroundWorker()
        {
          this.bgw = new System.ComponentModel.BackgroundWorker();
          this.bgw.WorkerReportsProgress = true;
          this.bgw.WorkerSupportsCancellation = true;

          this.bgw.DoWork += new DoWorkEventHandler(this.DoWork);
          this.bgw.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
          this.bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
        }

        /// <summary>
        /// Runs after DoWork has ended, on the thread that started the worker when that thread has
        /// a synchronization context, such as the UI thread. The event is raised before the flags
        /// change. A handler of evh_ProcessFinished therefore still sees ProcessStillRunning as
        /// true and ProcessFinished as false whenever DoWork found the database file.
        /// </summary>
        private void RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
          bool bCanceled = e.Cancelled;

          // DoWork assigns a bool on each of its paths, including its catch, so a result is
          // normally present here.
          if (e.Result != null)
          {
            NeedfulThings.Functions.RaiseEvent(this.evh_ProcessHadBeenFinished, e.Result);
          }
          // Set only after the event, so callers polling the properties see the finished state
          // once all subscribers have returned.
          this._b_ProcessRunning = false;
          this._b_ProcessFinished = true;
        }

        /// <summary>
        /// Methode um irgendwelche UI Anzeigen zu aktualisieren
        /// Wichtig UI und Hintergrundprozesse sind in zwei getrennten Threads!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        #endregion
        //Lese alle Messwerte aus der Datenbank aus
        private bool GetLastMeasuringValue(int _i32_RowLimit)
        {
          // Reads, for each module with UseModuleInRecording set, the rows whose Index is above
          // the start index and appends them to ref_MeasuredValuesToFill. It returns true once the
          // module loop ends, even if a single module's query failed and was only logged. It
          // returns false when opening the connection or preparing the command fails, or when the
          // connection does not report Open.
          try
          {
            using (SQLiteConnection Connection = new SQLiteConnection("Data Source=" + DataBaseName + "; Version=3; New=True; Compress=True;"))
            {
              using (SQLiteCommand Command = Connection.CreateCommand())
              {
                try
                {
                  Connection.Open();

                  if (Connection.State == ConnectionState.Open)
                  {
                    Command.Connection = Connection;
                    // LIMIT applies to each module's query, not to the whole read. With a row
                    // limit of 100 and three recording modules, up to 300 rows can come back. The
                    // limit is inserted as text from an int, while the other values are bound as
                    // parameters.
                    Command.CommandText = "SELECT Zeit, FloatValue, FehlerCode, SystemStatus, \"Index\" FROM Messwerten WHERE ( ModulIndex = @ModulIndex AND Aufzeichnung = @Aufzeichnung AND \"Index\" > @LetzterIndex) LIMIT " + _i32_RowLimit.ToString() + ";";

                    // The parameters are later addressed by position, so this order (module,
                    // recording, last index) has to match the indexes 0, 1 and 2 used below.
                    Command.Parameters.Add("@ModulIndex", DbType.Int64);
                    Command.Parameters.Add("@Aufzeichnung", DbType.Int64);
                    Command.Parameters.Add("@LetzterIndex", DbType.Int64);

                    // Bound once before the loop, so every module is filtered against the same
                    // starting index, even though ref_i64_LastIndex grows while rows are read.
                    Command.Parameters[2].Value = ref_i64_LastIndex;

                    try
                    {
                      // This counter runs across all modules, so rows of later modules are
                      // appended after those of earlier ones in one array.
                      int i32_MeasuredValuesIndex = 0;
                      foreach (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ModuleTag in param_ModuleTags)
                      {
                        if (ModuleTag.ModuleProperties.UseModuleInRecording)
                        {
                          // Only these two values change per module. The command text and the
                          // last-index parameter are reused for every query.
                          Command.Parameters[0].Value = ModuleTag.ModuleProperties.ModuleIndexInDatabase;
                          Command.Parameters[1].Value = ModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase;

                          try
                          {
                            // The reader is closed explicitly after its loop. If reading throws,
                            // that close is skipped, the error is logged and the loop moves on to
                            // the next module.
                            SQLiteDataReader dsReader = Command.ExecuteReader();

                            while (dsReader.Read())
                            {
                              // The array grows by one element per row, so n rows cost n resizes
                              // and copies. Its length always equals the number of rows read so
                              // far.
                              Array.Resize(ref ref_MeasuredValuesToFill, i32_MeasuredValuesIndex + 1);

                              ref_MeasuredValuesToFill[i32_MeasuredValuesIndex] = new cl_MeasuredValues(
                                ModuleTag.ModuleProperties.ModuleIndexInDatabase,
                                ModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase);

                              // Column ordinals 0 to 4 follow the SELECT list, so changing that
                              // list means changing these reads and the Index read below.
                              ref_MeasuredValuesToFill[i32_MeasuredValuesIndex].Time = dsReader.GetDateTime(0);
                              ref_MeasuredValuesToFill[i32_MeasuredValuesIndex].FloatValue = dsReader.GetDouble(1);
                              ref_MeasuredValuesToFill[i32_MeasuredValuesIndex].ErrorCode = dsReader.GetInt32(2);
                              ref_MeasuredValuesToFill[i32_MeasuredValuesIndex].SystemStatus = dsReader.GetInt32(3);

                              // The last index returned to the caller is the largest Index read
                              // of all modules; each module's query still uses the value bound at
                              // the start.
                              ref_i64_LastIndex = Math.Max(ref_i64_LastIndex, dsReader.GetInt64(4));

                              i32_MeasuredValuesIndex++;
                            }
                            dsReader.Close();
                          }
                          catch (Exception ex)
                          {
                            // The top frame of this trace is the method itself, so the log entry
                            // names the method, file and line where the failure was caught. File
                            // and line are only filled when debug symbols are available.
                            StackTrace stackTrace = new StackTrace(true);
                            string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + "\tin Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                            ErrorLogging.EventLogging.WriteEventLog(funcName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                          }
                        }
                      }
                      // Closed here on success; the catch blocks close it on failure, and the
                      // using block disposes it in every case.
                      Command.Connection.Close();

                      return true;
                    }
                    catch (Exception ex)
                    {
                      StackTrace stackTrace = new StackTrace(true);
                      string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + "\tin Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                      ErrorLogging.EventLogging.WriteEventLog(funcName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                      Connection.Close();
                    }
                  }
                }
                catch (Exception ex)
                {
                  StackTrace stackTrace = new StackTrace(true);
                  string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + "\tin Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                  ErrorLogging.EventLogging.WriteEventLog(funcName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                  Connection.Close();
                }
              }
            }
          }
          catch (Exception ex)
          {
            StackTrace stackTrace = new StackTrace(true);
            string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + "\tin Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

            ErrorLogging.EventLogging.WriteEventLog(funcName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
          }
          // Reached when one of the outer catches ran or the connection did not report Open after
          // Open().
          return false;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so it must not touch controls. It works only on the fields
        /// set by StartProcessInBackground.
        /// </summary>
        private void DoWork(System.Object sender, System.ComponentModel.DoWorkEventArgs e)
        {
          try
          {
            // Checking the file first means a missing database yields false without any connection
            // attempt.
            if (System.IO.File.Exists(DataBaseName))
            {
              // Set on the worker thread, so a caller polling ProcessStillRunning right after
              // StartProcessInBackground may still read false for a moment.
              this._b_ProcessRunning = true;
              this._b_ProcessFinished = false;
              
              // The boolean becomes e.Result, which RunWorkerCompleted forwards as the success
              // flag.
              e.Result = this.GetLastMeasuringValue(this.ref_i32_RowLimit);
            }
            else
            {
              e.Result = false;
            }
          }
          catch (Exception ex)
          {
            StackTrace stackTrace = new StackTrace(true);
            string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + "\tin Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

            ErrorLogging.EventLogging.WriteEventLog(funcName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            // A failure here still produces a bool result, so RunWorkerCompleted receives false
            // rather than a worker error.
            e.Result = false;
          }

        }

        /// <summary>
        /// Raises when the measured values have been read
        /// </summary>
        public event EventHandler evh_ProcessFinished;

        /// <summary>
        /// Raises when the background worker has completed
        /// </summary>
        private event EventHandler evh_ProcessHadBeenFinished;

        /// <summary>
        /// These fields hold the inputs and outputs of one run. StartProcessInBackground writes
        /// them before the worker starts, and DoWork then reads and fills them on the worker
        /// thread.
        /// </summary>
        string DataBaseName;
        EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] param_ModuleTags;
        cl_MeasuredValues[] ref_MeasuredValuesToFill;
        /// <summary>
        /// Starts as the caller's last index and ends as the highest Index read, or stays unchanged
        /// when no row was found.
        /// </summary>
        Int64 ref_i64_LastIndex;
        /// <summary>
        /// Row limit for each module's query, also handed back in evh_ProcessFinished.
        /// </summary>
        int ref_i32_RowLimit;

        /// <summary>
        /// Call only when IsBusy is false: the fields are overwritten before RunWorkerAsync, which
        /// throws InvalidOperationException if the worker is still running. Example: two recording
        /// modules, LastIndex 500 and row limit 50 read up to 50 rows with Index above 500 from
        /// each module.
        /// </summary>
        public void StartProcessInBackground(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] ModuleTags,
            Int64 LastIndex, string param_str_DataBaseName, int param_i32_RowLimit)
        {
          _b_ProcessFinished = false;
          _b_ProcessRunning = false;
          param_ModuleTags = ModuleTags;
          ref_i64_LastIndex = LastIndex;
          ref_i32_RowLimit = param_i32_RowLimit;
          DataBaseName = param_str_DataBaseName;

          // The array is emptied, so a run that finds no new rows hands on none.
          ref_MeasuredValuesToFill = new cl_MeasuredValues[0];
          this.bgw.RunWorkerAsync();
        }
        #region Properties

        /// <summary>
        /// Is the Process still Running??
        /// </summary>
        public bool ProcessStillRunning
        {
          // Set true by DoWork only when the database file exists, and false again in
          // RunWorkerCompleted and at each start.
          get { return this._b_ProcessRunning; }
        }

        /// <summary>
        /// Hold the value if the Process is running
        /// </summary>
        private bool _b_ProcessRunning;

        /// <summary>
        /// Process Finished
        /// </summary>
        public bool ProcessFinished
        {
          // Becomes true in RunWorkerCompleted after evh_ProcessFinished has been raised, and
          // false again at the next start.
          get { return this._b_ProcessFinished; }
        }

        /// <summary>
        /// Hold the value if the Process has Finished
        /// </summary>
        private bool _b_ProcessFinished;

        /// <summary>
        /// BackGround Worker Busy?
        /// </summary>
        public bool IsBusy
        {
          // Comes straight from the BackgroundWorker, so it turns true as soon as RunWorkerAsync
          // is called. ProcessStillRunning, by contrast, waits for DoWork to set it.
          get { return this.bgw.IsBusy; }
        }

        /// <summary>
        /// Ausgelesene Messwerte
        /// </summary>
        public cl_MeasuredValues[] MeasuredValuesToFill
        {
          get
          {
            // Returns the array itself. The next StartProcessInBackground assigns a new array to
            // the field, so a reference kept by a caller still holds the earlier rows.
            return ref_MeasuredValuesToFill;
          }
        }

        /// <summary>
        /// Letzte Index
        /// </summary>
        public Int64 LastIndex
        {
          get
          {
            // The highest Index read in the last run. Passing it as LastIndex to the next run
            // reads only newer rows.
            return ref_i64_LastIndex;
          }
        }

        #endregion
      }
      #endregion

      #region Connectin-Klasse für die kontinuierliche Aufzeichnung

      /// <summary>
      /// Synchronous variant: on the caller's thread, it reads every row above ref_i64_LastIndex
      /// for each recording module, with no row limit. Writes start at element 0 of the caller's
      /// array. When rows are found, the array ends with exactly that many elements; when none are
      /// found, the caller's array is left as it was. Pass an empty array to tell "no new rows"
      /// apart from old contents.
      /// </summary>
      public bool GetLastMeasuringValue(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] param_ModuleTags,
        ref cl_MeasuredValues[] ref_MeasuredValuesToFill, ref Int64 ref_i64_LastIndex, string param_str_DataBaseName)
      {
        try
        {
          using (SQLiteConnection Connection = new SQLiteConnection("Data Source=" + param_str_DataBaseName + "; Version=3; New=True;\tCompress=True;"))
          {
            using (SQLiteCommand Command = Connection.CreateCommand())
            {
              try
              {
                Connection.Open();

                if (Connection.State == ConnectionState.Open)
                {
                  Command.Connection = Connection;
                  // Unlike the background query this one has no LIMIT, so a large backlog is read
                  // in a single call.
                  Command.CommandText = "SELECT Zeit, FloatValue, FehlerCode, SystemStatus, \"Index\" FROM Messwerten WHERE ( ModulIndex = @ModulIndex AND Aufzeichnung = @Aufzeichnung AND \"Index\" > @LetzterIndex);";

                  Command.Parameters.Add("@ModulIndex", DbType.Int64);
                  Command.Parameters.Add("@Aufzeichnung", DbType.Int64);
                  Command.Parameters.Add("@LetzterIndex", DbType.Int64);

                  // Bound once, so each module is filtered against the value passed in, while the
                  // variable itself changes during the loop.
                  Command.Parameters[2].Value = ref_i64_LastIndex;

                  try
                  {
                    int i32_MeasuredValuesIndex = 0;
                    foreach (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ModuleTag in param_ModuleTags)
                    {
                      if (ModuleTag.ModuleProperties.UseModuleInRecording)
                      {
                        Command.Parameters[0].Value = ModuleTag.ModuleProperties.ModuleIndexInDatabase;
                        Command.Parameters[1].Value = ModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase;

                        try
                        {
                          SQLiteDataReader dsReader = Command.ExecuteReader();

                          while (dsReader.Read())
                          {
                            Array.Resize(ref ref_MeasuredValuesToFill, i32_MeasuredValuesIndex + 1);

                            ref_MeasuredValuesToFill[i32_MeasuredValuesIndex] = new cl_MeasuredValues(
                              ModuleTag.ModuleProperties.ModuleIndexInDatabase,
                              ModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase);

                            ref_MeasuredValuesToFill[i32_MeasuredValuesIndex].Time = dsReader.GetDateTime(0);
                            ref_MeasuredValuesToFill[i32_MeasuredValuesIndex].FloatValue = dsReader.GetDouble(1);
                            ref_MeasuredValuesToFill[i32_MeasuredValuesIndex].ErrorCode = dsReader.GetInt32(2);
                            ref_MeasuredValuesToFill[i32_MeasuredValuesIndex].SystemStatus = dsReader.GetInt32(3);

                            // Overwritten with each row rather than kept as a maximum, so after
                            // the loop it holds the Index of the last row read from the last
                            // module that returned rows. Example: start 90, module A returns 101
                            // to 103, module B returns 99 to 100; the result is 100.
                            ref_i64_LastIndex = dsReader.GetInt64(4);

                            i32_MeasuredValuesIndex++;
                          }
                          dsReader.Close();
                        }
                        catch (Exception ex)
                        {
                          StackTrace stackTrace = new StackTrace(true);
                          string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                          ErrorLogging.EventLogging.WriteEventLog(funcName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                          // The connection is closed here and the loop continues with the next
                          // module.
                          Connection.Close();
                          continue;
                        }
                      }
                    }
                    Command.Connection.Close();

                    return true;
                  }
                  catch (Exception ex)
                  {
                    StackTrace stackTrace = new StackTrace(true);
                    string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                    ErrorLogging.EventLogging.WriteEventLog(funcName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                    Connection.Close();
                  }
                }
              }
              catch (Exception ex)
              {
                StackTrace stackTrace = new StackTrace(true);
                string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                ErrorLogging.EventLogging.WriteEventLog(funcName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                Connection.Close();
              }
            }
          }
        }
        catch (Exception ex)
        {
          StackTrace stackTrace = new StackTrace(true);
          string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

          ErrorLogging.EventLogging.WriteEventLog(funcName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
        }
        return false;
      }

      /// <summary>
      /// Loads all rows of one module's recording into a new DataSet, with no index filter.
      /// out_DataSet is assigned before anything can fail, so the caller never receives null.
      /// </summary>
      public bool GetDataTable(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag param_ModuleTag, out DataSet out_DataSet, string param_str_DataBaseName)
      {
        out_DataSet = new DataSet();
        try
        {
          using (SQLiteConnection Connection = new SQLiteConnection("Data Source=" + param_str_DataBaseName + "; Version=3; New=True;\tCompress=True;"))
          {
            using (SQLiteDataAdapter Adapter = new SQLiteDataAdapter())
            {
              using (SQLiteCommand Command = Connection.CreateCommand())
              {
                try
                {
                  Command.CommandText = "SELECT Zeit, FloatValue, FehlerCode, SystemStatus FROM Messwerten WHERE (ModulIndex = @ModulIndex AND Aufzeichnung = @Aufzeichnung );";

                  Command.Parameters.Add("@ModulIndex", DbType.Int64);
                  Command.Parameters.Add("@Aufzeichnung", DbType.Int64);

                  Command.Parameters[0].Value = param_ModuleTag.ModuleProperties.ModuleIndexInDatabase;
                  Command.Parameters[1].Value = param_ModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase;

                  Command.Connection = Connection;

                  // Adapter.Fill opens the connection itself when it is closed and closes it again
                  // afterwards, so no Open call is needed here.
                  Adapter.SelectCommand = Command;

                  DataColumnMapping ColTimeMapping = new DataColumnMapping("Zeit", "Zeit");
                  DataColumnMapping ColFloatValueMapping = new DataColumnMapping("FloatValue", "FloatValue");
                  DataColumnMapping ColFehlerCodeMapping = new DataColumnMapping("FehlerCode", "FehlerCode");
                  DataColumnMapping ColSystemStatusMapping = new DataColumnMapping("SystemStatus", "SystemStatus");

                  // Fill adds a table named "Table" with the columns Zeit, FloatValue, FehlerCode
                  // and SystemStatus in SELECT order.
                  Adapter.Fill(out_DataSet);
                  return true;
                }
                catch (Exception ex)
                {
                  StackTrace stackTrace = new StackTrace(true);
                  string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                  ErrorLogging.EventLogging.WriteEventLog(funcName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                  if (Command.Transaction != null)
                  {
                    Command.Transaction.Rollback();
                  }
                  Connection.Close();
                  return false;
                }
              }
            }
          }
        }
        catch (Exception ex)
        {
          StackTrace stackTrace = new StackTrace(true);
          string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

          ErrorLogging.EventLogging.WriteEventLog(funcName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
        }
        return false;
      }
      #endregion
    }
    #endregion

    #region Settings & Config

    #region ToolbarSettings

    /// <summary>
    /// Speicherstruktur für die Togelbarsettings
    /// </summary>
    public class cl_ToolStripPanelSettings
    {
      /// <summary>
      /// Holds one control's name, order index and size. X and Y start at -1; Add sets them for
      /// each control after the first.
      /// </summary>
      public class cl_Controls
      {

        public cl_Controls(int param_i32_Index, string param_str_Name, double param_dbl_Width, double param_dbl_Height)
        {
          this._i32_Index = param_i32_Index;
          this._dbl_Height = param_dbl_Height;
          this._dbl_Width = param_dbl_Width;
          this._str_Name = param_str_Name;
          this._i32_X_Position = -1;
          this._i32_Y_Position = -1;
        }

        /// <summary>
        /// Hält den Control Namen
        /// </summary>
        private string _str_Name;

        /// <summary>
        /// Welche Position hat das Control im ToolStrip
        /// </summary>
        private int _i32_Index;

        /// <summary>
        /// Welche Width hat das Control im ToolStrip
        /// </summary>
        private double _dbl_Width;

        /// <summary>
        /// Welche Height hat das Control im ToolStrip
        /// </summary>
        private double _dbl_Height;

        /// <summary>
        /// Gibt den Namen zurück
        /// </summary>
        public string Name
        {
          get { return this._str_Name; }
        }

        /// <summary>
        /// Gibt den Index zurück
        /// </summary>
        public int Index
        {
          get { return this._i32_Index; }
        }
        /// <summary>
        /// Gibt die Width zurück
        /// </summary>
        public double Width
        {
          get { return this._dbl_Width; }
        }
        /// <summary>
        /// Gibt die Height zurück
        /// </summary>
        public double Height
        {
          get { return this._dbl_Height; }
        }

        /// <summary>
        /// Hold the value of the Position
        /// </summary>
        private int _i32_X_Position;
        /// <summary>
        /// Hold the value of the Position
        /// </summary>
        private int _i32_Y_Position;

        public int X
        {
          set { this._i32_X_Position = value; }
          get { return this._i32_X_Position; }
        }

        public int Y
        {
          set { this._i32_Y_Position = value; }
          get { return this._i32_Y_Position; }
        }
      }

      /// <summary>
      /// Appends a control unless one with the same name already exists (ordinal, case-sensitive
      /// comparison); in that case it returns false and changes nothing. Each new control is placed
      /// right of the previous one with a gap of 2, at the same Y. Example: the first control keeps
      /// X = -1 and has width 50.5. The second gets X = Convert.ToInt32(-1 + 50.5 + 2) = 52, since
      /// 51.5 rounds to the even integer.
      /// </summary>
      public bool Add(string param_str_Name, double param_dbl_Width, double param_dbl_Height)
      {
        bool Exist = false;

        // Created here so the first Add works. The indexers read Controls without this check, so
        // they need at least one Add before use.
        if (this.Controls == null)
        {
          this.Controls = new cl_Controls[0];
        }

        foreach (cl_Controls ctrl in this.Controls)
        {
          if (param_str_Name == ctrl.Name)
          {
            Exist = true;
            return false;
          }
        }

        if (!Exist)
        {
          // The new index equals the current count, so indexes follow insertion order: 0, 1, 2 and
          // so on.
          int i32_Index = this.Controls.Length;
          Array.Resize(ref this.Controls, i32_Index + 1);

          this.Controls[i32_Index] = new cl_Controls(i32_Index, param_str_Name, param_dbl_Width, param_dbl_Height);

          // The first control has no predecessor and keeps the -1 position from its constructor.
          if (i32_Index > 0)
          {
            this.Controls[i32_Index].X = Convert.ToInt32(Controls[i32_Index - 1].X + Controls[i32_Index - 1].Width + 2);
            this.Controls[i32_Index].Y = Controls[i32_Index - 1].Y;
          }
        }
        return true;
      }
      
      /// <summary>
      /// Grows by one element per successful Add and stays null until the first Add.
      /// </summary>
      private cl_ToolStripPanelSettings.cl_Controls[] Controls;

      /// <summary>
      /// Returns null for an index at or past the count. A negative index throws
      /// IndexOutOfRangeException from the array access.
      /// </summary>
      public cl_ToolStripPanelSettings.cl_Controls this[int Index]
      {
        get
        {
          if (this.Controls.Length > Index)
          {
            return this.Controls[Index];
          }
          else
          {
            return null;
          }
        }
      }

      /// <summary>
      /// Linear search by exact name; Add rejects duplicates, so at most one match exists. Returns
      /// null when no control has that name.
      /// </summary>
      public cl_ToolStripPanelSettings.cl_Controls this[string Name]
      {
        get
        {
          int Index = 0;
          foreach (cl_ToolStripPanelSettings.cl_Controls ctrl in Controls)
          {
            if (ctrl.Name == Name)
            {
              return Controls[Index];
            }
            Index++;
          }
          return null;
        }
      }
    }
    #endregion

    #endregion

    #region Charts
    public partial class Buildc1chartInBackground
    {
      public Buildc1chartInBackground()
      {
        InitializeComponents();
      }


      private void InitializeComponents()
      {
        this.InitializeBackgroundWorker();
        this._b_ProcessFinished = false;
        this._b_ProcessRunning = false;
      }

      #region Background Worker

      /// <summary>
      /// BackGround Worker Instanz
      /// </summary>
      private BackgroundWorker bgw;

      private bool _b_ProcessFinished;

      private bool _b_ProcessRunning;

      private void InitializeBackgroundWorker()
      {
        this.bgw = new BackgroundWorker();

        this.bgw.WorkerReportsProgress = true;
        this.bgw.WorkerSupportsCancellation = true;

        this.bgw.DoWork += new DoWorkEventHandler(this.DoWork);
        this.bgw.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
        this.bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
      }

      /// <summary>
      /// The flags are set and evh_ProcessFinished is raised in finally, so subscribers are
      /// notified, with false, even when reading the result throws. Unlike in the reader class, the
      /// flags change before the event is raised.
      /// </summary>
      private void RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
      {
        bool bResult = false;

        try
        {
          bool bCanceled = e.Cancelled;

          if (e.Result != null)
          {
            // DoWork sets true on success and false in its catch.
            bResult = (bool)e.Result;
            
          }
        }
        catch
        {
        }
        finally
        {
          this._b_ProcessRunning = false;
          this._b_ProcessFinished = true;

          NeedfulThings.Functions.RaiseEvent(this.evh_ProcessFinished, bResult);
        }
      }

      /// <summary>
      /// Methode um irgendwelche UI Anzeigen zu aktualisieren
      /// Wichtig UI und Hintergrundprozesse sind in zwei getrennten Threads!
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void ProgressChanged(object sender, ProgressChangedEventArgs e)
      {
      }
      #endregion

      /// <summary>
      /// Set once when the instance is created and never reset, so the time logged by DoWork counts
      /// from construction. A second run on the same instance reports the total time since then.
      /// </summary>
      private System.DateTime _dt_Started = DateTime.UtcNow;

      /// <summary>
      /// Configures a chart on the worker thread. It clears the first chart group's series list and
      /// adds one series bound by field name, Zeit on X and FloatValue on Y, then renders it with
      /// GetImage and logs the elapsed time as a success audit. Any exception sets the result to
      /// false and is logged instead of reaching RunWorkerCompleted as an error.
      /// </summary>
      private void DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
      {
        try
        {
          C1Chart NewChart = new C1Chart();

          ChartDataSeriesCollection myDataSeriesCollection = NewChart.ChartGroups[0].ChartData.SeriesList;
          // Removing the existing series first leaves exactly one series, the one added on the
          // next line.
          myDataSeriesCollection.RemoveAll();

          ChartDataSeries dsChartDataSeries = myDataSeriesCollection.AddNewSeries();

          NewChart.ChartArea.AxisX.AnnoFormat = (FormatEnum)7;

          NewChart.ChartArea.AxisX.Text = "Zeit";
          NewChart.ChartArea.AxisY.Text = "Messwert";

          // Both chart groups get the same hole value, so a point stored as -999999.999999 is
          // treated as a gap in either group.
          NewChart.ChartGroups[0].ChartData.SetHole(-999999.999999);
          NewChart.ChartGroups[1].ChartData.SetHole(-999999.999999);

          dsChartDataSeries.LineStyle.Pattern = LinePatternEnum.Solid;
          dsChartDataSeries.LineStyle.Color = Color.Blue;
          dsChartDataSeries.SymbolStyle.Shape = SymbolShapeEnum.None;
          dsChartDataSeries.SymbolStyle.Color = Color.YellowGreen;
          NewChart.Interaction.Enabled = true;

          // These names match the columns Zeit and FloatValue selected by the Messwerten queries
          // in this file.
          dsChartDataSeries.X.DataField = "Zeit";
          dsChartDataSeries.Y.DataField = "FloatValue";

          NewChart.GetImage();
          ChartArea BildChartArea = NewChart.ChartArea;

          #region Laufzeit Messung
          // Both times are taken in UTC, so a daylight-saving change of the local clock does not
          // distort the measured duration.
          TimeSpan ts = DateTime.UtcNow - _dt_Started;
          StackTrace stackTrace = new StackTrace(true);
          string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber() + "\n Took " + ts.TotalSeconds.ToString() + " Seconds";

          ErrorLogging.EventLogging.WriteEventLog(funcName, System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.SuccessAudit);

          #endregion
          // This true reaches RunWorkerCompleted as e.Result and is passed on to
          // evh_ProcessFinished as the success flag.
          e.Result = true;
        }
        catch (Exception ex)
        {
          e.Result = false;

          StackTrace stackTrace = new StackTrace(true);
          string funcName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

          ErrorLogging.EventLogging.WriteEventLog(funcName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
        }
      }
    }
    #endregion
	}
}
