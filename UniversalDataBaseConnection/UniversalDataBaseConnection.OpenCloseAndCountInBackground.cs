/*
 * Opens and closes the class's database connection according to db_DataBaseType, and provides
 * background worker classes that query a SQLite database without blocking the caller. OpenDataBase
 * and CloseDataBase work on the instance fields ODBCConnection or SQLiteConnection and return a
 * ProgrammErrors value, with prg_OK cast from NoError. Both require _b_WasDataBaseInitialized to
 * be true first; otherwise they report prg_ERROR_DataBaseIsntSelected. Their failure paths build a
 * function, file and line string from a stack frame, write it to the event log through
 * EventLogging, and show a modal message box. GetAnzahlDerMesswerteInBackgound opens its own
 * SQLite connection from a string given to its constructor, counts rows on a BackgroundWorker
 * thread, and passes the result with its two indices to evh_ProcessFinished after
 * RunWorkerCompleted. A second class of the same shape reports a DateTime in place of the count.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ErrorLogging;
using NeedfulThings;

using EASYBUSCommands;
using EASYBUSFunctions;

using XML_Helper;
using System.IO;

using ProgrammErrors = EASYBUSFunctions.ErrorReport.ProgrammErrors;
using Functions = NeedfulThings.Functions;

namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        private static EASYBUSCommands.Sprache ecs_Language = Sprache.deutsch;

        /// <summary>
        /// Creates a new connection from ConnectionString for the configured type and opens it,
        /// returning prg_OK only when the connection is then in the Open state. Any case that does
        /// not return inside the switch, including one whose open threw, falls through to
        /// prg_ERROR_DataBaseCouldntBeOpened. An uninitialized instance returns
        /// prg_ERROR_DataBaseIsntSelected. Example: with SQLite selected and a path the provider
        /// cannot open, Open throws, the error is logged and shown, and the caller gets
        /// prg_ERROR_DataBaseCouldntBeOpened.
        /// </summary>
        private ProgrammErrors OpenDataBase()
        {
            try
            {
                // When this guard is false, the switch is skipped entirely and control goes
                // straight to the final return.
                if (_b_WasDataBaseInitialized == true)
                {
                    // Check out which Database is attached to this dll
                    switch (db_DataBaseType)
                    {
                        // MSAccess is reached through ODBC, so in this case ConnectionString has
                        // to be an ODBC connection string.
                        case DataBaseType.MSAccess:
                            try
                            {
                                // Each call creates a fresh connection object and stores it in
                                // ODBCConnection, which is the field CloseDataBase later checks
                                // and closes.
                                this.ODBCConnection =
                                       new OdbcConnection(this.ConnectionString);
                                this.ODBCConnection.Open();
                                // The result depends on the observed state. Any state other than
                                // Open leaves through the break and ends with the
                                // could-not-be-opened code.
                                if (this.ODBCConnection.State == ConnectionState.Open)
                                {
                                    return (ProgrammErrors)NoError.prg_OK; //No Error...
                                }
                            }
                            catch (Exception e)
                            {
                                // METHODS_TO_SKIP is the StackTrace class's own constant of zero,
                                // so frame 0 is this method. The true argument requests file and
                                // line data, which is filled only when debug symbols are
                                // available; without them the file name is null and the line is 0.
                                StackTrace st =
                                               new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                                String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                                        + "in File: " + st.GetFrame(0).GetFileName()
                                                        + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                                // The event log entry receives the location text, the executing
                                // assembly and the exception itself, and is written as an Error
                                // entry.
                                EventLogging.WriteEventLog(
                                           str_EventLog
                                           + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                                           , e, EventLogEntryType.Error);
                                // The message box is modal, so the method does not return its
                                // error code until the user dismisses it. A caller on the UI
                                // thread waits here.
                                MessageBox.Show(str_EventLog
                                                + "\n"
                                                + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                                + "\n"
                                                + e.Message.ToString()
                                                + "\n"
                                                + e.StackTrace.ToString()
                                                , "Error Message"
                                                , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            // After a caught failure, leaving the switch leads to
                            // prg_ERROR_DataBaseCouldntBeOpened below.
                            break;
                        case DataBaseType.MSSQLServer:
                            try
                            {
                            }
                            catch (Exception e)
                            {
                                StackTrace st =
                                               new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                                String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                                        + "in File: " + st.GetFrame(0).GetFileName()
                                                        + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                                EventLogging.WriteEventLog(
                                           str_EventLog
                                           + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                                           , e, EventLogEntryType.Error);
                                MessageBox.Show(str_EventLog
                                                + "\n"
                                                + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                                + "\n"
                                                + e.Message.ToString()
                                                + "\n"
                                                + e.StackTrace.ToString()
                                                , "Error Message"
                                                , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            break;
                        case DataBaseType.MySQL:
                            try
                            {
                            }
                            catch (Exception e)
                            {
                                StackTrace st =
                                               new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                                String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                                        + "in File: " + st.GetFrame(0).GetFileName()
                                                        + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                                EventLogging.WriteEventLog(
                                           str_EventLog
                                           + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                                           , e, EventLogEntryType.Error);
                                MessageBox.Show(str_EventLog
                                                + "\n"
                                                + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                                + "\n"
                                                + e.Message.ToString()
                                                + "\n"
                                                + e.StackTrace.ToString()
                                                , "Error Message"
                                                , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            break;
                        // PostgreSQL breaks immediately, so this type always ends with the
                        // could-not-be-opened code.
                        case DataBaseType.PostgreSQL:
                            break;
                        // For SQLite, ConnectionString is handed to System.Data.SQLite, so it must
                        // be in that provider's format.
                        case DataBaseType.SQLite:
                            try
                            {
                                // Just as in the ODBC case, every call builds a new
                                // SQLiteConnection and stores it in the field that CloseDataBase
                                // acts on.
                                this.SQLiteConnection =
                                       new SQLiteConnection(this.ConnectionString);

                                this.SQLiteConnection.Open();
                                if (this.SQLiteConnection.State == ConnectionState.Open)
                                {
                                    return (ProgrammErrors)NoError.prg_OK; //No Error...
                                }
                            }
                            catch (Exception e)
                            {
                                StackTrace st =
                                               new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                                String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                                        + "in File: " + st.GetFrame(0).GetFileName()
                                                        + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                                EventLogging.WriteEventLog(
                                           str_EventLog
                                           + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                                           , e, EventLogEntryType.Error);
                                MessageBox.Show(str_EventLog
                                                + "\n"
                                                + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                                + "\n"
                                                + e.Message.ToString()
                                                + "\n"
                                                + e.StackTrace.ToString()
                                                , "Error Message"
                                                , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            break;
                    }
                    // This is reached by every case that did not return prg_OK, including
                    // connections that opened without reaching the Open state and caught
                    // exceptions.
                    return ProgrammErrors.prg_ERROR_DataBaseCouldntBeOpened;
                }
            }
            catch (Exception e)
            {
                // Catches anything thrown outside the per-type try blocks. After logging and
                // showing the error, the method returns prg_ERROR_DataBaseIsntSelected rather than
                // the could-not-open code.
                StackTrace st =
                               new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                        + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(
                           str_EventLog
                           + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                           , e, EventLogEntryType.Error);
                MessageBox.Show(str_EventLog
                                + "\n"
                                + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                + "\n"
                                + e.Message.ToString()
                                + "\n"
                                + e.StackTrace.ToString()
                                , "Error Message"
                                , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Returned both for an uninitialized instance and after the outer catch, so the caller
            // cannot tell these two situations apart by the code alone.
            return ProgrammErrors.prg_ERROR_DataBaseIsntSelected;
        }

        /// <summary>
        /// Closes the connection of the configured type if it is currently open. For an initialized
        /// instance every path returns prg_OK: directly after a close, or through the final return
        /// when the connection was not open or when a caught exception was logged and shown. Only
        /// an uninitialized instance gets prg_ERROR_DataBaseIsntSelected. The method relies on
        /// OpenDataBase having stored the connection in ODBCConnection or SQLiteConnection.
        /// </summary>
        private ProgrammErrors CloseDataBase()
        {
            if (this._b_WasDataBaseInitialized)
            {
                switch (this.db_DataBaseType)
                {
                    case DataBaseType.MSAccess:
                        // Close ACCESS Database
                        try
                        {
                            // Only an Open connection is closed. A Closed or Broken one is left as
                            // it is, and the method still reports prg_OK further down.
                            if (this.ODBCConnection.State == ConnectionState.Open)
                            {
                                this.ODBCConnection.Close();
                                return (ProgrammErrors)NoError.prg_OK; //No Error...
                            }
                        }
                        catch (Exception e)
                        {
                            // As in OpenDataBase, the failure is logged and shown. Afterwards the
                            // break leads to the prg_OK return at the end of the block.
                            StackTrace st =
                                  new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                            String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                                    + "in File: " + st.GetFrame(0).GetFileName()
                                                    + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                            EventLogging.WriteEventLog(
                                  str_EventLog
                                  + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                                  , e, EventLogEntryType.Error);
                            MessageBox.Show(str_EventLog
                                            + "\n"
                                            + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                            + "\n"
                                            + e.Message.ToString()
                                            + "\n"
                                            + e.StackTrace.ToString()
                                            , "Error Message"
                                            , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        break;

                    case DataBaseType.MSSQLServer:
                        // Close SQL Server Database
                        try
                        {
                        }
                        catch (Exception e)
                        {
                            StackTrace st =
                                  new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                            String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                                    + "in File: " + st.GetFrame(0).GetFileName()
                                                    + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                            EventLogging.WriteEventLog(
                                  str_EventLog
                                  + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                                  , e, EventLogEntryType.Error);
                            MessageBox.Show(str_EventLog
                                            + "\n"
                                            + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                            + "\n"
                                            + e.Message.ToString()
                                            + "\n"
                                            + e.StackTrace.ToString()
                                            , "Error Message"
                                            , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        break;

                    case DataBaseType.MySQL:
                        // Close MySQL Database
                        try
                        {
                        }
                        catch (Exception e)
                        {
                            StackTrace st =
                                  new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                            String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                                    + "in File: " + st.GetFrame(0).GetFileName()
                                                    + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                            EventLogging.WriteEventLog(
                                  str_EventLog
                                  + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                                  , e, EventLogEntryType.Error);
                            MessageBox.Show(str_EventLog
                                            + "\n"
                                            + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                            + "\n"
                                            + e.Message.ToString()
                                            + "\n"
                                            + e.StackTrace.ToString()
                                            , "Error Message"
                                            , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        break;
                    case DataBaseType.PostgreSQL:
                        // Close PostgreSQL Database
                        try
                        {
                        }
                        catch (Exception e)
                        {
                            StackTrace st =
                                  new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                            String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                                    + "in File: " + st.GetFrame(0).GetFileName()
                                                    + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                            EventLogging.WriteEventLog(
                                  str_EventLog
                                  + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                                  , e, EventLogEntryType.Error);
                            MessageBox.Show(str_EventLog
                                            + "\n"
                                            + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                            + "\n"
                                            + e.Message.ToString()
                                            + "\n"
                                            + e.StackTrace.ToString()
                                            , "Error Message"
                                            , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        break;
                    // SQLite follows the same check-then-close pattern as MSAccess, applied to the
                    // SQLiteConnection field.
                    case DataBaseType.SQLite:
                        // Close SQLite Database
                        try
                        {
                            if (this.SQLiteConnection.State == ConnectionState.Open)
                            {
                                this.SQLiteConnection.Close();
                                return (ProgrammErrors)NoError.prg_OK; //No Error...
                            }
                        }
                        catch (Exception e)
                        {
                            StackTrace st =
                                  new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                            String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                                    + "in File: " + st.GetFrame(0).GetFileName()
                                                    + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                            EventLogging.WriteEventLog(
                                  str_EventLog
                                  + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                                  , e, EventLogEntryType.Error);
                            MessageBox.Show(str_EventLog
                                            + "\n"
                                            + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                            + "\n"
                                            + e.Message.ToString()
                                            + "\n"
                                            + e.StackTrace.ToString()
                                            , "Error Message"
                                            , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        break;
                }
                // A connection that was already closed, a type without close handling, and a
                // caught exception all end here with prg_OK.
                return (ProgrammErrors)NoError.prg_OK; //No Error...
            }
            return ProgrammErrors.prg_ERROR_DataBaseIsntSelected;
        }

        private ProgrammErrors GetValuesFromDataBase()
        {
            try
            {
                if (this._b_WasDataBaseInitialized)
                {
                    switch (((DataBaseType)db_DataBaseType))
                    {
                        case DataBaseType.MSAccess:
                            break;
                        case DataBaseType.MSSQLServer:
                            break;
                        case DataBaseType.MySQL:
                            break;
                        case DataBaseType.PostgreSQL:
                            break;
                        case DataBaseType.SQLite:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                StackTrace st =
                       new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                        + "in File: " + st.GetFrame(0).GetFileName()
                                        + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(
                        str_EventLog
                        + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                        , e, EventLogEntryType.Error);
                MessageBox.Show(str_EventLog
                                + "\n"
                                + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                + "\n"
                                + e.Message.ToString()
                                + "\n"
                                + e.StackTrace.ToString()
                                , "Error Message"
                                , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return ProgrammErrors.prg_ERROR_DataBaseIsntSelected;
        }

        private ProgrammErrors DataBase()
        {
            try
            {
                if (this._b_WasDataBaseInitialized)
                {
                    switch (((DataBaseType)db_DataBaseType))
                    {
                        case DataBaseType.MSAccess:

                            break;
                        case DataBaseType.MSSQLServer:
                            break;
                        case DataBaseType.MySQL:

                            break;
                        case DataBaseType.PostgreSQL:
                            break;
                        case DataBaseType.SQLite:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                StackTrace st =
                       new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                        + "in File: " + st.GetFrame(0).GetFileName()
                                        + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(
                        str_EventLog
                        + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                        , e, EventLogEntryType.Error);
                MessageBox.Show(str_EventLog
                                + "\n"
                                + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                + "\n"
                                + e.Message.ToString()
                                + "\n"
                                + e.StackTrace.ToString()
                                , "Error Message"
                                , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return ProgrammErrors.prg_ERROR_DataBaseIsntSelected;
        }

        /// <summary>
        /// Counts rows in the Messwerten table for one module index, optionally narrowed to one
        /// recording, on a BackgroundWorker so the calling thread stays responsive. Subscribe to
        /// evh_ProcessFinished, then call StartProcessInBackground. When the run completes, the
        /// count, module index and record index are passed with that event to Functions.RaiseEvent.
        /// A count of -1 means no value was read.
        /// </summary>
        public class GetAnzahlDerMesswerteInBackgound
        {
            /// <summary>
            /// Stored per instance so that each DoWork run opens its own connection, independent of
            /// the outer class's connection fields.
            /// </summary>
            private string ConnectionString;
            private SQLiteConnection SQLiteConnection;
            private SQLiteCommand SQLiteCommand;
            private SQLiteCommand SQLiteSelectCommand;
            private SQLiteCommand SQLiteUpdateCommand;
            private SQLiteDataReader SQLiteDataReader;
            private SQLiteTransaction SQLiteTransaction;
            private SQLiteDataAdapter SQLiteDataAdapter;

            /// <summary>
            /// Set by StartProcessInBackground and read on the worker thread. Together with the
            /// record index, they are echoed back in the finished event so a subscriber can match a
            /// result to its request.
            /// </summary>
            private long priv_i64_ModuleIndexInDatabase;
            private long priv_i64_RecordIndexInDataBase;

            /// <summary>
            /// StartProcessInBackground resets this to -1, so a run that fails before reading
            /// reports -1 rather than the previous count.
            /// </summary>
            private long priv_i64_AnzahlDerMesswerte;

            /// <summary>
            /// Created once in the constructor and reused for every start, so an instance can run
            /// only one count at a time.
            /// </summary>
            private BackgroundWorker bgw = null;

            /// <summary>
            /// True after a run's RunWorkerCompleted, and false again as soon as a new run starts.
            /// </summary>
            private bool _b_ProcessFinished = false;

            private bool _b_ProcessRunning = false;

            /// <summary>
            /// Private relay event. RunWorkerCompleted hands it to Functions.RaiseEvent, and the
            /// constructor subscribes ProcessHadBeenFinished to it, which forwards the results to
            /// the public evh_ProcessFinished.
            /// </summary>
            private event EventHandler evh_ProcessHadBeenFinished;

            public System.Threading.EventWaitHandle IsProcessStillRunning = new System.Threading.ManualResetEvent(false);

            /// <summary>
            /// Only stores the connection string here. No connection is opened until DoWork runs.
            /// </summary>
            public GetAnzahlDerMesswerteInBackgound(String param_str_ConnectionString)
            {
                // Builds and wires the BackgroundWorker and clears both flags before the relay
                // event is hooked up.
                InitializeComponents();
                //Add Event
                this.evh_ProcessHadBeenFinished +=
                        new EventHandler(ProcessHadBeenFinished);

                ConnectionString = param_str_ConnectionString;
            }

            // Event Handler evh_ProcessHadBeenFinished

            private void ProcessHadBeenFinished(object sender, EventArgs e)
            {
                // Packs the results in a fixed order: count first, then module index, then record
                // index. For example, 12 rows for module 5 and record 3 give { 12L, 5L, 3L }.
                Functions.RaiseEvent(evh_ProcessFinished, new object[] { priv_i64_AnzahlDerMesswerte,
                    priv_i64_ModuleIndexInDatabase,
                    priv_i64_RecordIndexInDataBase });
            }

            private void InitializeComponents()
            {
                InitializeBackgroundWorker();
                _b_ProcessFinished = false;
                _b_ProcessRunning = false;
            }

            private void InitializeBackgroundWorker()
            {
                // DoWork runs on a thread-pool thread. ProgressChanged and RunWorkerCompleted are
                // raised through the synchronization context captured when RunWorkerAsync is
                // called, which is the UI thread when the worker is started from a form.
                this.bgw = new BackgroundWorker();

                // background process able to send progress-report to caller-thread
                this.bgw.WorkerReportsProgress = true;

                // background process able to cancel
                this.bgw.WorkerSupportsCancellation = true;

                this.bgw.DoWork += new DoWorkEventHandler(this.DoWork);
                this.bgw.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
                this.bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
            }

            /// <summary>
            /// Runs after DoWork returns, whether or not the count succeeded, because DoWork
            /// catches exceptions from its own work. The outcome is carried only by
            /// priv_i64_AnzahlDerMesswerte.
            /// </summary>
            private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                if (e.Cancelled == true)
                {
                }
                else if (e.Error != null)
                {
                }
                else if (e.Result != null)
                {
                }

                // The running flag is cleared and the finished flag set before the relay event is
                // raised. A handler that checks ProcessStillRunning or ProcessFinished therefore
                // already sees the finished state.
                _b_ProcessRunning = false;

                _b_ProcessFinished = true;

                // Raising Event letzte Zeile
                Functions.RaiseEvent(evh_ProcessHadBeenFinished, new object[1]);
            }

            private void ProgressChanged(object sender, ProgressChangedEventArgs e)
            {

            }
            /// <summary>
            /// Opens a private SQLiteConnection, runs a COUNT query for the stored module index and
            /// optional recording, and stores the single value in priv_i64_AnzahlDerMesswerte. The
            /// outer catch shows a message box from this worker thread, which blocks the worker,
            /// and with it RunWorkerCompleted, until the box is dismissed.
            /// </summary>
            private void DoWork(object sender, DoWorkEventArgs e)
            {
                try
                {
                    SQLiteConnection =
                           new SQLiteConnection(this.ConnectionString);
                    SQLiteConnection.Open();
                    if (SQLiteConnection.State == ConnectionState.Open)
                    {
                        if (this.SQLiteConnection.State == ConnectionState.Open)
                        {
                            string str_SQL;

                            // A new command for each run starts with an empty parameter
                            // collection, so @ModulIndex and @Aufzeichnung are never added twice
                            // across repeated starts.
                            SQLiteCommand = new SQLiteCommand();
                            SQLiteCommand.Connection = this.SQLiteConnection;

                            // Record vorher angegeben?
                            if (this.priv_i64_RecordIndexInDataBase > 0)
                            {
                                // Only a record index above zero narrows the count to one
                                // recording; 0 or a negative value counts all rows of the module.
                                // Example: a start with (5, 3) filters ModulIndex = 5 AND
                                // Aufzeichnung = 3, while (5, 0) filters only ModulIndex = 5.
                                // Index is quoted because it is an SQL keyword, and COUNT of a
                                // column counts only its non-null values.
                                str_SQL = "SELECT COUNT (\"Index\") FROM Messwerten WHERE ModulIndex = @ModulIndex" +
                                          " AND Aufzeichnung = @Aufzeichnung";
                                this.SQLiteCommand.Parameters.AddWithValue("@Aufzeichnung", this.priv_i64_RecordIndexInDataBase);
                            }
                            else
                            {
                                str_SQL = "SELECT COUNT (\"Index\") FROM Messwerten WHERE ModulIndex = @ModulIndex";
                            }
                            // The module index is bound on both paths, and the values travel as
                            // parameters rather than as text in the SQL string.
                            this.SQLiteCommand.Parameters.AddWithValue("@ModulIndex", this.priv_i64_ModuleIndexInDatabase);
                            this.SQLiteCommand.CommandText = str_SQL;

                            // COUNT without GROUP BY yields exactly one row, so Read normally
                            // returns true. A false return leaves the count at -1.
                            this.SQLiteDataReader = SQLiteCommand.ExecuteReader();
                            if (SQLiteDataReader.Read())
                            {
                                try
                                {
                                    // SQLite returns the count as a 64-bit integer, matching
                                    // GetInt64. A failure here is only written to the event log,
                                    // with no message box; the count stays -1 and the reader is
                                    // still closed afterwards.
                                    this.priv_i64_AnzahlDerMesswerte =
                                               SQLiteDataReader.GetInt64(0);
                                }
                                catch (Exception e2)
                                {
                                    StackTrace st =
                                                    new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                                    String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                                            + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                                    EventLogging.WriteEventLog(
                                                   str_EventLog
                                                   + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                                                   , e2, EventLogEntryType.Error);
                                }
                                this.SQLiteDataReader.Close();
                            }
                            this.SQLiteConnection.Close();
                        }
                    }
                }
                catch (Exception e2)
                {
                    // Any failure to open or query ends here, for example an unusable connection
                    // string or a missing Messwerten table. The count keeps the -1 set by
                    // StartProcessInBackground.
                    StackTrace st =
                           new StackTrace(StackTrace.METHODS_TO_SKIP, true);
                    String str_EventLog = "Function: " + st.GetFrame(0).GetMethod().ToString()
                                            + "in File: " + st.GetFrame(0).GetFileName()
                                            + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                    EventLogging.WriteEventLog(
                           str_EventLog
                           + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                           , e2, EventLogEntryType.Error);
                    MessageBox.Show(str_EventLog
                                    + "\n"
                                    + System.Reflection.Assembly.GetExecutingAssembly().ToString()
                                    + "\n"
                                    + e2.Message.ToString()
                                    + "\n"
                                    + e2.StackTrace.ToString()
                                    , "Error Message"
                                    , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            /// <summary>
            /// Public result event, handed to Functions.RaiseEvent by ProcessHadBeenFinished with
            /// the three-element result array.
            /// </summary>
            public event EventHandler evh_ProcessFinished;

            /// <summary>
            /// Resets the result to -1, stores the indices that DoWork will read, marks the run as
            /// started and launches the worker. RunWorkerAsync throws InvalidOperationException
            /// while the worker is still busy, so check IsBusy before starting another count on the
            /// same instance.
            /// </summary>
            public void StartProcessInBackground(long param_i64_ModuleIndexInDatabase, long param_i64_RecordIndexInDataBase)
            {
                priv_i64_AnzahlDerMesswerte = -1;
                this.priv_i64_ModuleIndexInDatabase = param_i64_ModuleIndexInDatabase;
                this.priv_i64_RecordIndexInDataBase = param_i64_RecordIndexInDataBase;
                _b_ProcessFinished = false;
                _b_ProcessRunning = true;

                this.bgw.RunWorkerAsync();
            }

            /// <summary>
            /// Reports _b_ProcessRunning. It is true from the start of a count until RunWorkerCompleted.
            /// </summary>
            public bool ProcessStillRunning
            {
                get { return _b_ProcessRunning; }
            }

            public bool ProcessFinished
            {
                // False before the first run, set in RunWorkerCompleted, and cleared again by the
                // next StartProcessInBackground.
                get { return _b_ProcessFinished; }
            }

            public bool IsBusy
            {
                // Reads the BackgroundWorker's own busy state, which RunWorkerAsync and the worker
                // maintain independently of the _b_ flags.
                get { return this.bgw.IsBusy; }
            }
        }

        public partial class GetStartZeitInBackgound
        {
            /// <summary>
            /// Holds the same fields as the counting class. The connection string is kept per
            /// instance so the worker can open its own connection.
            /// </summary>
            private string ConnectionString;
            private SQLiteConnection SQLiteConnection;
            private SQLiteCommand SQLiteCommand;
            private SQLiteCommand SQLiteSelectCommand;
            private SQLiteCommand SQLiteUpdateCommand;
            private SQLiteDataReader SQLiteDataReader;
            private SQLiteTransaction SQLiteTransaction;
            private SQLiteDataAdapter SQLiteDataAdapter;

            private long priv_i64_ModuleIndexInDatabase;
            private long priv_i64_RecordIndexInDataBase;

            /// <summary>
            /// This result takes the first place in the finished event's array, where the counting
            /// class puts its count.
            /// </summary>
            private DateTime priv_dt_StartZeit;

            private BackgroundWorker bgw = null;

            private bool _b_ProcessFinished = false;

            private bool _b_ProcessRunning = false;

            private event EventHandler evh_ProcessHadBeenFinished;

            public System.Threading.EventWaitHandle IsProcessStillRunning = new System.Threading.ManualResetEvent(false);

            /// <summary>
            /// Construction follows the same order as in the counting class: the worker first, then
            /// the relay subscription, then the stored connection string.
            /// </summary>
            public GetStartZeitInBackgound(String param_str_ConnectionString)
            {
                InitializeComponents();
                //Add Event
                this.evh_ProcessHadBeenFinished +=
                        new EventHandler(ProcessHadBeenFinished);

                ConnectionString = param_str_ConnectionString;
            }

            // Event Handler evh_ProcessHadBeenFinished

            private void ProcessHadBeenFinished(object sender, EventArgs e)
            {
                // The array order is start time, module index, record index, so the first element
                // is a DateTime here instead of a long.
                Functions.RaiseEvent(evh_ProcessFinished, new object[] { priv_dt_StartZeit, priv_i64_ModuleIndexInDatabase,
                    priv_i64_RecordIndexInDataBase });
            }

            private void InitializeComponents()
            {
                InitializeBackgroundWorker();
                _b_ProcessFinished = false;
                _b_ProcessRunning = false;
            }

            private void InitializeBackgroundWorker()
            {
                // Wired like the counting class: DoWork runs on a thread-pool thread, and
                // completion arrives through the synchronization context captured when
                // RunWorkerAsync is called.
                this.bgw = new BackgroundWorker();

                // background process able to send progress-report to caller-thread
                this.bgw.WorkerReportsProgress = true;

                // background process able to cancel
                this.bgw.WorkerSupportsCancellation = true;

                this.bgw.DoWork += new DoWorkEventHandler(this.DoWork);
                this.bgw.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
                this.bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
            }

            /// <summary>
            /// The empty outcome branches change nothing. The method clears the running flag and
            /// sets the finished flag before handing the relay event to Functions.RaiseEvent, so
            /// both flags already hold their final values when ProcessHadBeenFinished runs.
            /// </summary>
            private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                if (e.Cancelled == true)
                {
                }
                else if (e.Error != null)
                {
                }
                else if (e.Result != null)
                {
                }

                _b_ProcessRunning = false;

                _b_ProcessFinished = true;

                // Raising Event letzte Zeile
                Functions.RaiseEvent(evh_ProcessHadBeenFinished, new object[1]);
            }

            private void ProgressChanged(object sender, ProgressChangedEventArgs e)
            {

            }
        }
    }
}
