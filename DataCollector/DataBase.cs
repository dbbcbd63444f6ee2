/*
 * Turns sensor measurements and recording headers into SQL INSERT text and sends them to a
 * database, and gives access to the reading, counting, exporting and deleting calls of a shared
 * static connection object. Each store call adds one statement to an instance queue. A nested
 * BackgroundWorker wrapper takes the whole queue as a batch whenever it is idle. When a batch
 * ends, its completion event triggers sending whatever was queued in the meantime. Most other
 * methods pass straight through to the connection. The background loaders re-raise their results
 * as this class's events, with the payload carried in the sender as an object array. The database
 * type chosen at construction decides how the connection is set up and how timestamps are written
 * into the generated statements.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using EBS20MGlobals;
using EASYBUSCommands;
using NeedfulThings;
using EASYBUSFunctions;
using ErrorReport = EASYBUSFunctions.ErrorReport;
using ProgrammErrors = EASYBUSFunctions.ErrorReport.ProgrammErrors;
using Functions = NeedfulThings.Functions;
using UniversalDataBaseConnection;

namespace DataCollector
{
    #region Datenbasisklasse
    /// <summary>
    /// Each instance has its own statement queue and worker, but all instances share the static
    /// connection. Constructing another instance therefore runs InitializeDataBase again on that
    /// same connection, with the new type and name.
    /// </summary>
    public class DataBase
    {
        /// <summary>
        /// Shared by every DataBase instance and by the nested worker, which calls ExecuteNonQuery
        /// on it from its background thread.
        /// </summary>
        public static UniversalDataBaseConnection.UniversalDataBaseConnection DataBaseConnection
            = new UniversalDataBaseConnection.UniversalDataBaseConnection();

        /// <summary>
        /// Reads the type from the shared connection. If another instance initialized the
        /// connection later, this can differ from the type this instance was constructed with.
        /// </summary>
        public UniversalDataBaseConnection.DataBaseType DataBaseType
        {
            get
            {
                return DataBaseConnection.DataBaseType;
            }
        }

        /// <summary>
        /// Runs one batch of non-query statements at a time on a BackgroundWorker. The caller hands
        /// over an array with StartProcessInBackground. When the batch ends, evh_ProcessFinished
        /// fires with null event args and an object[] of {execution result, number of statements,
        /// this worker} as sender. BackgroundWorker throws InvalidOperationException if
        /// RunWorkerAsync is called while it is busy, so callers check IsBusy before starting.
        /// </summary>
        public class StoreValuesInBackground
        {
            /// <summary>
            /// False after StartProcessInBackground and while DoWork runs; set true only in
            /// RunWorkerCompleted, so a crashed batch still ends as finished.
            /// </summary>
            private bool _b_ProcessFinished;
            /// <summary>
            /// True only once DoWork has begun on the worker thread. Right after
            /// StartProcessInBackground, IsBusy is already true while this still reads false.
            /// </summary>
            private bool _b_ProcessRunning;

            /// <summary>
            /// Internal completion event, wired in the constructor to ProcessHadBeenFinished, which
            /// adds the statement count before re-raising publicly.
            /// </summary>
            private event System.EventHandler evh_ProcessHadBeenFinished;
            /// <summary>
            /// The sender's element 0 is the ExecuteNonQuery result. It is null when the batch
            /// threw, because DoWork catches the exception and never sets e.Result.
            /// </summary>
            public event System.EventHandler evh_ProcessFinished;

            public System.Threading.EventWaitHandle IsProcessStillRunning = new System.Threading.ManualResetEvent(false);

            /// <summary>
            /// The batch given to the last start. It is kept after completion so that
            /// ProcessHadBeenFinished can report its Length.
            /// </summary>
            private string[] _str_QueryCommand;

            /// <summary>
            /// Created once in the constructor and reused for every batch.
            /// </summary>
            private BackgroundWorker bgw;

            public StoreValuesInBackground()
            {
                InitializeComponents();
                // Because of this wiring, every completion passes through ProcessHadBeenFinished
                // before public subscribers see it.
                evh_ProcessHadBeenFinished += new EventHandler(ProcessHadBeenFinished);
            }

            private void ProcessHadBeenFinished(object sender, EventArgs e)
            {
                // The sender here is e.Result from RunWorkerCompleted. A batch of three statements
                // is reported as {result, 3, this}.
                RaiseEvent(evh_ProcessFinished, new object[] { sender, _str_QueryCommand.Length, this });
            }

            private void InitializeComponents()
            {
                InitializeBackgroundWorker();
                _b_ProcessFinished = false;
                _b_ProcessRunning = false;
            }

            private void InitializeBackgroundWorker()
            {
                bgw = new BackgroundWorker();
                bgw.WorkerReportsProgress = true;
                bgw.WorkerSupportsCancellation = true;
                // DoWork runs on a pool thread. BackgroundWorker raises ProgressChanged and
                // RunWorkerCompleted through the synchronization context captured at
                // RunWorkerAsync, which is the UI thread when started from a Windows Forms thread.
                bgw.DoWork += new DoWorkEventHandler(DoWork);
                bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
                bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            }

            private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                bool b_Cancelled = e.Cancelled;
                object o_FinalResult = e.Result;

                // The flags are updated before the event is raised, so subscribers that read
                // ProcessFinished or ProcessStillRunning already see the finished state.
                _b_ProcessRunning = false;
                _b_ProcessFinished = true;

                // BackgroundWorker clears IsBusy before raising RunWorkerCompleted. A subscriber
                // can therefore start the next batch from inside this event, which the DataBase
                // queue handler relies on.
                RaiseEvent(evh_ProcessHadBeenFinished, e.Result);
            }

            private void ProgressChanged(object sender, ProgressChangedEventArgs e)
            {
            }

            private void DoWork(object sender, DoWorkEventArgs e)
            {
                try
                {
                    _b_ProcessRunning = true;
                    _b_ProcessFinished = false;

                    // The whole array goes to the connection in one call, and its return value
                    // becomes e.Result for RunWorkerCompleted.
                    e.Result = DataBase.DataBaseConnection.ExecuteNonQuery(_str_QueryCommand);
                }
                catch (Exception ex)
                {
                    // Frame 0 of a stack trace taken here is DoWork itself. File name and line
                    // come out empty or zero when no symbol information is available.
                    StackTrace st = new StackTrace(true);
                    string StackTrace = "Function: " + st.GetFrame(0).GetMethod().ToString() +
                            "in File: " + st.GetFrame(0).GetFileName() +
                            " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();

                    // The failure is written to the Windows event log and then shown in a message
                    // box, and the exception is swallowed. RunWorkerCompleted therefore sees no
                    // error and a null Result.
                    ErrorLogging.EventLogging.WriteEventLog(StackTrace + " failed...\n",
                                                                    Assembly.GetExecutingAssembly(),
                                                                    ex,
                                                                    EventLogEntryType.Error);

                    MessageBox.Show(StackTrace + "\n" +
                        System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" +
                        ex.Message.ToString() + "\n" +
                        ex.StackTrace.ToString(),
                        "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            private void RaiseEvent(System.EventHandler param_evh_Handler, object param_o_Sender)
            {
                // The delegate is copied to a local before the null check, so the check and the
                // call use the same subscriber list. Handlers get null EventArgs and must read all
                // data from the sender.
                System.EventHandler Handler = param_evh_Handler;
                if (Handler != null)
                {
                    Handler(param_o_Sender, null);
                }
            }

            /// <summary>
            /// Only the array reference is stored, so the caller must not change the array
            /// afterwards. DataBase meets this by replacing its queue with a fresh empty array
            /// right after each hand-over.
            /// </summary>
            public void StartProcessInBackground(string[] param_str_arr_CommandTexts)
            {
                // Resets both flags so that ProcessFinished from an earlier batch does not carry
                // over to this one.
                _b_ProcessFinished = false;
                _b_ProcessRunning = false;

                _str_QueryCommand = param_str_arr_CommandTexts;

                // This throws InvalidOperationException if the worker is still busy, so the public
                // store paths check IsBusy before calling.
                bgw.RunWorkerAsync();
            }

            public bool ProcessStillRunning
            {
                get { return _b_ProcessRunning; }
            }

            public bool ProcessFinished
            {
                get { return _b_ProcessFinished; }
            }

            /// <summary>
            /// True from RunWorkerAsync until just before the completion handlers run. The queueing
            /// logic uses this value, not ProcessStillRunning, to decide whether to hand over a
            /// batch.
            /// </summary>
            public bool IsBusy
            {
                get { return bgw.IsBusy; }
            }
        }
        public StoreValuesInBackground StoreValuesAsBackgroundTask = new StoreValuesInBackground();
        /// <summary>
        /// Statements not yet handed to the worker. It grows by one per store call and is replaced
        /// with a new empty array whenever its contents go to the worker or to
        /// StoreQueuedCommandsInDataBase.
        /// </summary>
        private string[] priv_str_CommandTexts = new string[0];

        /// <summary>
        /// The chained overloads give SQLite with a fixed default database name.
        /// </summary>
        public DataBase()
        {
            InitializeDatabase();
        }

        public DataBase(DataBaseType DataBase)
        {
            InitializeDatabase(DataBase);
        }

        public DataBase(DataBaseType DataBase, string DataBaseName)
        {
            InitializeDatabase(DataBase, DataBaseName);
        }

        private void InitializeDatabase()
        {
            InitializeDatabase(DataBaseType.SQLite);
        }

        private void InitializeDatabase(DataBaseType DataBaseType)
        {
            InitializeDatabase(DataBaseType, @"C:\TEST");
        }

        /// <summary>
        /// Set only in the SQLite branch; PostgreSQL and MySQL leave it null.
        /// </summary>
        private string priv_str_DatenBankName;

        /// <summary>
        /// Runs after each batch. Example: a batch of one statement is running, and two more store
        /// calls find the worker busy, so the queue length is 2. When the batch ends, IsBusy is
        /// already false, and both statements leave together as the next batch.
        /// </summary>
        private void StoreValuesAsBackgroundTask_evh_ProcessFinished(object sender, EventArgs e)
        {
            if (priv_str_CommandTexts.Length > 0 && !StoreValuesAsBackgroundTask.IsBusy)
            {
                StoreValuesAsBackgroundTask.StartProcessInBackground(priv_str_CommandTexts);
                priv_str_CommandTexts = new string[0];
            }
        }

        private void InitializeDatabase(DataBaseType DataBaseType, string DataBaseName)
        {
            // Each constructor calls this once, so each instance subscribes its queue handler to
            // its own worker exactly once.
            StoreValuesAsBackgroundTask.evh_ProcessFinished += new EventHandler(StoreValuesAsBackgroundTask_evh_ProcessFinished);
            //TDB
            switch (DataBaseType)
            {
                case DataBaseType.SQLite:
                    {
                        // Only SQLite remembers the name in priv_str_DatenBankName.
                        priv_str_DatenBankName = DataBaseName;
                        DataBaseConnection.InitializeDataBase(DataBaseType.SQLite, priv_str_DatenBankName);
                        break;
                    }

                // PostgreSQL, and any type without its own case, is set up as PostgreSQL with
                // fixed login, host and port settings; a requested type that reaches default is
                // not used.
                case DataBaseType.PostgreSQL:
                default:
                    {
                        DataBaseConnection.InitializeDataBase(DataBaseType.PostgreSQL, DataBaseName,
                                                                "pgsql", "DB_PASSWORD_PLACEHOLDER", "192.168.66.101", 5432);
                        break;
                    }

								case DataBaseType.MySQL:
									{
										// MySQL gets only the type and the name; any further
										// connection details are left to InitializeDataBase.
										DataBaseConnection.InitializeDataBase(DataBaseType.MySQL, DataBaseName);
										break;
									}

							}
        }

        /// <summary>
        /// The connection returns the value as an object array. Unboxing needs exactly DateTime,
        /// Int16, double, Int32 and Int64 at indices 0 to 4, or an InvalidCastException is thrown.
        /// On any error every out is zeroed and the date is default(DateTime), so callers must
        /// check the returned code rather than the outs.
        /// </summary>
        public ErrorReport.ProgrammErrors GetActualValue(int param_i32_IDNumber, out long out_i64_Aufzeichnung,
                                                        out Int16 out_i16_ErrorCode, out System.DateTime out_DateTime,
                                                        out double out_dbl_FloatValue, out int out_i32_SystemStatus)
        {
            object[] out_arr_Values;
            ProgrammErrors Error = DataBaseConnection.GetValue(param_i32_IDNumber, out out_arr_Values);

            if (Error == ProgrammErrors.no_error)
            {
                out_DateTime = (DateTime)out_arr_Values[0];
                out_i16_ErrorCode = (short)out_arr_Values[1];
                out_dbl_FloatValue = (double)out_arr_Values[2];
                out_i32_SystemStatus = (int)out_arr_Values[3];
                out_i64_Aufzeichnung = (long)out_arr_Values[4];
            }
            else
            {
                out_DateTime = new DateTime();
                out_i16_ErrorCode = 0;
                out_dbl_FloatValue = 0.0;
                out_i32_SystemStatus = 0;
                out_i64_Aufzeichnung = 0;
            }

            return Error;
        }

        /// <summary>
        /// Creates the table from the name, column-name and column-type arrays in DataBaseStrings.
        /// The creation call's result is not read, so no_error comes back whatever happened; the
        /// same holds for the other Establish methods.
        /// </summary>
        public ErrorReport.ProgrammErrors EstablishModuleTable()
        {
            DataBaseConnection.CreateTableInDataBase(DataBaseStrings.SensorListName,
                                                     DataBaseStrings.SensorListRowNames,
                                                     DataBaseStrings.SensorListRowTypes);

            return ProgrammErrors.no_error;
        }

        /// <summary>
        /// This is the table that StoreRecordingArrayInDataBase and ModuleRecordTableString insert
        /// into.
        /// </summary>
        public ErrorReport.ProgrammErrors EstablishRecordTable()
        {
            DataBaseConnection.CreateTableInDataBase(DataBaseStrings.RecordTableName,
                                                     DataBaseStrings.RecordRowNames,
                                                     DataBaseStrings.RecordRowTypes);

            return ProgrammErrors.no_error;
        }

        /// <summary>
        /// This is the table that StoreValuesOfArrayInDataBase inserts into.
        /// </summary>
        public ErrorReport.ProgrammErrors EstablishValuesTable()
        {
            DataBaseConnection.CreateTableInDataBase(DataBaseStrings.ValuesTableName,
                                                     DataBaseStrings.ValuesRowNames,
                                                     DataBaseStrings.ValuesRowTypes);

            return ProgrammErrors.no_error;
        }

        public ErrorReport.ProgrammErrors EstablishUserTable()
        {
            DataBaseConnection.CreateTableInDataBase(DataBaseStrings.UserTableName,
                                                     DataBaseStrings.UserRowNames,
                                                     DataBaseStrings.UserRowTypes);

            return ProgrammErrors.no_error;
        }

        public ErrorReport.ProgrammErrors EstablishActionTable()
        {
            DataBaseConnection.CreateTableInDataBase(DataBaseStrings.ActionTableName,
                                                     DataBaseStrings.ActionRowNames,
                                                     DataBaseStrings.ActionRowTypes);

            return ProgrammErrors.no_error;
        }

        public ErrorReport.ProgrammErrors EstablishAcknowledgementTable()
        {
            DataBaseConnection.CreateTableInDataBase(DataBaseStrings.AcknowledgementTableName,
                                                     DataBaseStrings.AcknowledgementRowNames,
                                                     DataBaseStrings.AcknowledgementRowTypes);

            return ProgrammErrors.no_error;
        }

        /// <summary>
        /// Tables are created in this fixed order, and then the connection's update step runs. Only
        /// the update step's result is returned, so creation problems are not reported here.
        /// </summary>
        public ErrorReport.ProgrammErrors EstablishAllNeededTables()
        {
            EstablishAcknowledgementTable();
            EstablishActionTable();
            EstablishUserTable();
            EstablishModuleTable();
            EstablishRecordTable();
            EstablishValuesTable();

            return DataBaseConnection.UpdateTablesFromBetaVersion();
        }

        /// <summary>
        /// Builds the column list and VALUES part that follow INSERT INTO "table". The values are,
        /// in order, module index, record number, the quoted timestamp, error code, float value and
        /// status code; this order must match DataBaseStrings.ValuesRow. The numbers are inserted
        /// as plain text.
        /// </summary>
        private string PrepareDataForDataBase(long param_i64_ModuleIndexInDataBase, long param_i64_AufzeichnungsNummer,
                                                EBS20MGlobals.cl_Measurment param_MeasuringValues)
        {
            string DateTimeString = "";
            System.DateTime TZ_DateTime = param_MeasuringValues.QueryTime;
            // MySQL and PostgreSQL get the date and time separated by a space, and SQLite gets a
            // literal T between them. The ffff part gives four fractional-second digits. Any other
            // type leaves the string empty, which is inserted as ''.
            switch (DataBaseConnection.DataBaseType)
            {
                case DataBaseType.MySQL:
                    DateTimeString = TZ_DateTime.ToString("yyyy-MM-dd HH:mm:ss.ffff");
                    break;

								case DataBaseType.PostgreSQL:
									DateTimeString = TZ_DateTime.ToString("yyyy-MM-dd HH:mm:ss.ffff");
									break;

								case DataBaseType.SQLite:
									DateTimeString = TZ_DateTime.ToString("yyyy-MM-ddTHH:mm:ss.ffff");
                    break;
            }

            // ToString on a double follows the current culture. Replacing the comma turns 12,5
            // written under a comma-decimal culture into 12.5, as SQL needs.
            string PreparedString = "(" + DataBaseStrings.ValuesRow + ") VALUES (" +
                                    param_i64_ModuleIndexInDataBase.ToString() + ", " +
                                    param_i64_AufzeichnungsNummer.ToString() + ", '" +
                                    DateTimeString + "', " +
                                    param_MeasuringValues.ErrorCode.ToString() + ", " +
                                    param_MeasuringValues.FloatValue.ToString().Replace(",", ".") + ", " +
                                    param_MeasuringValues.StatusCode.ToString() + ");";

            return PreparedString;
        }

        /// <summary>
        /// Builds the ten-value part of a recording-header insert: module index, record index,
        /// start time, identification, decimal point position, MinAlarm, MaxAlarm, delay, cycle
        /// time and hash code. MinAlarm is placed before MaxAlarm although the parameters come in
        /// the other order, and the order must match DataBaseStrings.RecordTableRow. A null string
        /// becomes '', and single quotes are doubled, so a'b is written as 'a''b'.
        /// </summary>
        private string PrepareDataForDataBase(long param_i64_ModuleIndexInDataBase, long param_i64_AufzeichnungsIndexInDataBase,
                                                System.DateTime param_dt_StartZeit, string param_str_Identification,
                                                Int16 param_i16_DecimalPointPosition, double param_dbl_MaxAlarm,
                                                double param_dbl_MinAlarm, Int16 param_i16_Verzögerung,
                                                double param_dbl_CycleTime, string param_str_HashCode)
        {
            string DateTimeString = "";
            System.DateTime TZ_DateTime = param_dt_StartZeit;
            // Uses the same per-type timestamp formats as the measurement overload; unlisted types
            // give an empty quoted string.
            switch (DataBaseConnection.DataBaseType)
            {
                case DataBaseType.MySQL:
                    DateTimeString = TZ_DateTime.ToString("yyyy-MM-dd HH:mm:ss.ffff");
                    break;

								case DataBaseType.PostgreSQL:
									DateTimeString = TZ_DateTime.ToString("yyyy-MM-dd HH:mm:ss.ffff");
									break;

								case DataBaseType.SQLite:
									DateTimeString = TZ_DateTime.ToString("yyyy-MM-ddTHH:mm:ss.ffff");
                    break;
            }

            string PreparedString = "(" + DataBaseStrings.RecordTableRow + ") VALUES (" +
                                    param_i64_ModuleIndexInDataBase.ToString() + ", " +
                                    param_i64_AufzeichnungsIndexInDataBase.ToString() + ", '" +
                                    DateTimeString + "', '" +
                                    (param_str_Identification ?? "").Replace("'", "''") + "', " +
                                    param_i16_DecimalPointPosition + ", " +
                                    param_dbl_MinAlarm.ToString().Replace(",", ".") + ", " +
                                    param_dbl_MaxAlarm.ToString().Replace(",", ".") + ", " +
                                    param_i16_Verzögerung + ", " +
                                    param_dbl_CycleTime.ToString().Replace(",", ".") + ", '" +
                                    (param_str_HashCode ?? "").Replace("'", "''") + "');";

            return PreparedString;
        }

        public ErrorReport.ProgrammErrors GetDataSourceFromDataBase(string param_str_TableName,
                                                                    string param_str_SelectCommand,
                                                                    string[] param_str_arr_RowNames,
                                                                    out DataSet out_DS_DataSet)
        {
            return DataBaseConnection.GetDataSourceFromDataBase(param_str_TableName, param_str_SelectCommand,
                                                                param_str_arr_RowNames, out out_DS_DataSet);
        }

        /// <summary>
        /// The DataTable is passed by ref, so the connection may fill the caller's table or replace
        /// it with another instance.
        /// </summary>
        public ErrorReport.ProgrammErrors GetDataSourceFromDataTable(string param_str_TableName,
                                                            string param_str_SelectCommand,
                                                            string[] param_str_arr_RowNames,
                                                            ref System.Data.DataTable out_DT_DataTable)
        {
            return DataBaseConnection.GetDataTableFromDataBase(param_str_TableName, param_str_SelectCommand,
                                                                param_str_arr_RowNames, ref out_DT_DataTable);
        }

        /// <summary>
        /// Queues one insert into the recording table; StartNewRecordSet calls this after looking
        /// up the module hash. String.Replace removes every occurrence of the text "StoppZeit, "
        /// from the finished statement. A column list naming that column therefore no longer
        /// expects the stop time, which the ten values here do not include.
        /// </summary>
        public void StoreRecordingArrayInDataBase(long param_i64_ModuleIndexInDataBase, long param_i64_AufzeichnungsIndexInDataBase,
                                                  System.DateTime param_dt_StartZeit, string param_str_Identification,
                                                  short param_i16_DecimalPointPosition, double param_dbl_MaxAlarm,
                                                  double param_dbl_MinAlarm, short param_i16_Verzögerung,
                                                  double param_dbl_CycleTime, string param_str_HashCode)
        {
            // Array.Resize allocates a new array one slot longer and copies the queue into it, and
            // the new statement goes into the last slot. Statements keep their call order inside a
            // batch.
            Array.Resize(ref priv_str_CommandTexts, priv_str_CommandTexts.Length + 1);
            priv_str_CommandTexts[priv_str_CommandTexts.Length - 1] = "INSERT INTO " + '"' + DataBaseStrings.RecordTableName + '"' + " " +
                                this.PrepareDataForDataBase(param_i64_ModuleIndexInDataBase, param_i64_AufzeichnungsIndexInDataBase,
                                param_dt_StartZeit, param_str_Identification, param_i16_DecimalPointPosition, param_dbl_MaxAlarm,
                                param_dbl_MinAlarm, param_i16_Verzögerung, param_dbl_CycleTime, param_str_HashCode).Replace("StoppZeit, ", "");

            // Statements are handed over only while the worker is idle. If the worker is busy, the
            // statement stays queued and leaves with the batch at the next store call that finds
            // it idle, or when the running batch ends.
            if (!StoreValuesAsBackgroundTask.IsBusy)
            {
                StoreValuesAsBackgroundTask.StartProcessInBackground(priv_str_CommandTexts);
                priv_str_CommandTexts = new string[0];
            }
        }

        public void StoreValuesOfArrayInDataBase(EBS20MGlobals.cl_Measurment param_MeasuringValues, long param_i64_ModuleIndexInDataBase, long param_i64_AufzeichnungsIndex)
        {
            Array.Resize(ref priv_str_CommandTexts, priv_str_CommandTexts.Length + 1);
            priv_str_CommandTexts[priv_str_CommandTexts.Length - 1] = "INSERT INTO " + '"' + DataBaseStrings.ValuesTableName + '"' + " " +
                PrepareDataForDataBase(param_i64_ModuleIndexInDataBase, param_i64_AufzeichnungsIndex, param_MeasuringValues);

            // Uses the same hand-over rule as the recording insert. A single batch can mix
            // recording and value inserts in the order the calls were made.
            if (!StoreValuesAsBackgroundTask.IsBusy)
            {
                StoreValuesAsBackgroundTask.StartProcessInBackground(priv_str_CommandTexts);
                priv_str_CommandTexts = new string[0];
            }
        }

        /// <summary>
        /// Hands the statements still queued to the database in the calling thread, e.g. at the
        /// end of a recording, when no further store call would send them. The worker must be idle.
        /// </summary>
        public void StoreQueuedCommandsInDataBase()
        {
            // Nothing is sent when the queue is empty. The queue is cleared only after
            // ExecuteNonQuery returns, so if that call throws, the statements stay queued.
            if (priv_str_CommandTexts.Length > 0)
            {
                DataBaseConnection.ExecuteNonQuery(priv_str_CommandTexts);
                priv_str_CommandTexts = new string[0];
            }
        }

        /// <summary>
        /// The three overloads forward to the connection's count with no index, a module index, or
        /// a module index and a record index.
        /// </summary>
        public long GetValueCount()
        {
            return DataBaseConnection.GetValueCount();
        }
        public long GetValueCount(long param_i64_ModuleIndexInDatabase)
        {
            return DataBaseConnection.GetValueCount(param_i64_ModuleIndexInDatabase);
        }
        public long GetValueCount(long param_i64_ModuleIndexInDatabase, long param_i64_RecordIndexInDataBase)
        {
            return DataBaseConnection.GetValueCount(param_i64_ModuleIndexInDatabase, param_i64_RecordIndexInDataBase);
        }

        /// <summary>
        /// Builds the same recording-header insert as StoreRecordingArrayInDataBase but returns it
        /// instead of queueing it. The signature takes cycle time before delay, and the call puts
        /// them back in PrepareDataForDataBase's order. The hash lookup's error code is ignored,
        /// and a null hash becomes an empty quoted string.
        /// </summary>
        public string ModuleRecordTableString(long param_i64_ModuleIndexInDataBase, long param_i64_AufzeichnungsIndexInDataBase,
                                              System.DateTime param_dt_StartZeit, string param_str_Identification,
                                              short param_i16_DecimalPointPosition, double param_dbl_MaxAlarm,
                                              double param_dbl_MinAlarm, double param_dbl_CycleTime, short param_i16_Verzögerung)
        {
            string TempHashCode;
            GetModuleHashCode(param_i64_ModuleIndexInDataBase, out TempHashCode);
            return "INSERT INTO " + '"' + DataBaseStrings.RecordTableName + '"' + " " +
                    this.PrepareDataForDataBase(param_i64_ModuleIndexInDataBase, param_i64_AufzeichnungsIndexInDataBase,
                        param_dt_StartZeit, param_str_Identification, param_i16_DecimalPointPosition, param_dbl_MaxAlarm,
                        param_dbl_MinAlarm, param_i16_Verzögerung, param_dbl_CycleTime, TempHashCode).Replace("StoppZeit, ", "");
        }

        /// <summary>
        /// Looks up the module's hash, then queues the header insert. It always returns no_error,
        /// and the insert may still be waiting in the queue or running on the worker when this
        /// returns.
        /// </summary>
        public ErrorReport.ProgrammErrors StartNewRecordSet(long param_i64_ModuleIndexInDataBase, long param_i64_AufzeichnungsIndexInDataBase,
                                                            System.DateTime param_dt_StartZeit, string param_str_Identification,
                                                            Int16 param_i16_DecimalPointPosition, double param_dbl_MaxAlarm,
                                                            double param_dbl_MinAlarm, Int16 param_i16_Verzögerung, double param_dbl_CycleTime)
        {
            string TempHashCode;
            GetModuleHashCode(param_i64_ModuleIndexInDataBase, out TempHashCode);
            StoreRecordingArrayInDataBase(param_i64_ModuleIndexInDataBase, param_i64_AufzeichnungsIndexInDataBase,
                param_dt_StartZeit, param_str_Identification, param_i16_DecimalPointPosition, param_dbl_MaxAlarm,
                param_dbl_MinAlarm, param_i16_Verzögerung, param_dbl_CycleTime, TempHashCode);

            return ProgrammErrors.no_error;
        }

        public ErrorReport.ProgrammErrors StopRunningRecordSet(long param_i64_ModuleIndexInDataBase)
        {
            return ProgrammErrors.no_error;
        }

        public long GetActualRecordIndexFromDatabase(long param_i64_ModulIndexInDatabase)
        {
            return DataBaseConnection.GetActualRecordIndexFromDatabase(param_i64_ModulIndexInDatabase);
        }

        public long GetRecordCount()
        {
            return DataBaseConnection.GetRecordCount();
        }
        public long GetRecordCount(long param_i64_ModuleIndexInDatabase)
        {
            return DataBaseConnection.GetRecordCount(param_i64_ModuleIndexInDatabase);
        }
        public long GetRecordCount(long param_i64_ModuleIndexInDatabase, long param_i64_RecordIndexInDataBase)
        {
            return DataBaseConnection.GetRecordCount(param_i64_ModuleIndexInDatabase, param_i64_RecordIndexInDataBase);
        }

        /// <summary>
        /// A module index of zero or more from the lookup means the same five identifying values
        /// are already stored, so nothing is written and datensatz_existiert is returned. Otherwise
        /// the hash is computed from those five values and the row is stored at once through
        /// StoreValuesInDataBase, outside the queue. The object array order must match
        /// DataBaseStrings.SensorListRow.
        /// </summary>
        public ErrorReport.ProgrammErrors AddModuleToDatabase(long param_i64_ModuleIDNumber,
                                                    Int16 param_i16_Address, Int16 param_i16_ComPort,
                                                    short param_i16_MessartIndex, Int16 param_i16_EinheitIndex,
                                                    double param_dbl_Offset, double param_dbl_Scale)
        {
            if (DataBaseConnection.GetModuleIndexFromDatabase(param_i64_ModuleIDNumber, param_i16_Address,
                                                            param_i16_ComPort,
                                                            param_i16_MessartIndex, param_i16_EinheitIndex) >= 0)
            {
                return ProgrammErrors.datensatz_existiert;
            }

            string TempHashCode = Globals.GetModuleHashCode(param_i64_ModuleIDNumber, param_i16_Address, param_i16_ComPort, param_i16_MessartIndex, param_i16_EinheitIndex);

            return DataBaseConnection.StoreValuesInDataBase(
                                        DataBaseStrings.SensorListName,
                                        DataBaseStrings.SensorListRow,
                                        new object[] {
                                        param_i64_ModuleIDNumber,
                                        param_i16_Address,
                                        param_i16_ComPort,
                                        param_i16_MessartIndex,
																				param_i16_EinheitIndex,
                                        param_dbl_Offset,
                                        param_dbl_Scale,
                                        TempHashCode });
        }

        public long GetModuleIndexFromDatabase(long param_i64_ModuleIDNumber,
                                    Int16 param_i16_Address, Int16 param_i16_ComPort,
                                    short param_i16_MessartIndex, Int16 param_i16_EinheitIndex)
        {
            return DataBaseConnection.GetModuleIndexFromDatabase(param_i64_ModuleIDNumber, param_i16_Address,
                                                                param_i16_ComPort, param_i16_MessartIndex, param_i16_EinheitIndex);
        }

        public ErrorReport.ProgrammErrors GetModuleHashCode(
                                                        long param_i64_ModuleIndexInDatabase,
                                                        out string out_str_ModuleHashCode)
        {
            return DataBaseConnection.GetModuleHashCode(
                                                        param_i64_ModuleIndexInDatabase,
                                                        out out_str_ModuleHashCode);
        }

        public long GetSensorCount()
        {
            return DataBaseConnection.GetSensorCount();
        }

        public long GetSensorNames(out string[] AvailableSensors)
        {
            return DataBaseConnection.GetSensorNames(out AvailableSensors);
        }

        public long GetRecords(long param_i64_SensorIndex, out string[] out_str_RecordSets)
        {
            return DataBaseConnection.GetRecords(param_i64_SensorIndex, out out_str_RecordSets);
        }

        public bool GetDataSet(long[] param_i64_SensorIndex, long[] param_i64_RecordIndex, out System.Data.DataSet out_DataSet,
                                out double[] out_dbl_MinAlarm, out double[] out_dbl_MaxAlarm,
                                out Int16[] out_i16_AnzeigeEinheit, out Int16[] out_i16_AnzeigeMessart,
                                out Int16[] out_i16_DezimalPunktPosition, out long[] out_i64_IDNumber,
                                out System.DateTime[] out_dt_StartZeit, out System.DateTime[] out_dt_StoppZeit,
                                out string[] out_str_Bezeichner, out double[] out_dbl_Scale, out double[] out_dbl_Offset, out double[] out_dbl_CycleTime)
        {
            return DataBaseConnection.GetDataSet(param_i64_SensorIndex, param_i64_RecordIndex, out out_DataSet,
                                                    out out_dbl_MinAlarm, out out_dbl_MaxAlarm,
                                                    out out_i16_AnzeigeEinheit, out out_i16_AnzeigeMessart,
                                                    out out_i16_DezimalPunktPosition, out out_i64_IDNumber,
                                                    out out_dt_StartZeit, out out_dt_StoppZeit,
                                                    out out_str_Bezeichner, out out_dbl_Scale, out out_dbl_Offset, out out_dbl_CycleTime);
        }

        public bool GetDataSet(ref EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] ref_ModuleTag, out DataSet out_DataSet,
                                out DateTime[] out_dt_StartZeit, out DateTime[] out_dt_StoppZeit)
        {
            return DataBaseConnection.GetDataSet(ref ref_ModuleTag, out out_DataSet,
                                                    out out_dt_StartZeit, out out_dt_StoppZeit);
        }

        /// <summary>
        /// Always works with the connection's SQLite objects, whatever DataBaseType is in use. Each
        /// call creates its own loader, subscribes to its two events and starts it. Intermediate
        /// tags arrive through evh_UpdateModuleTag and the final result through evh_GotDataSet.
        /// </summary>
        public void GetSQLiteDataInBackground(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] ModuleTag)
        {
            string ConnectionString;
            System.Data.SQLite.SQLiteConnection SQLiteConnection;
            System.Data.SQLite.SQLiteCommand SQLiteCommand;
            System.Data.SQLite.SQLiteCommand SQLiteCommand2;
            System.Data.SQLite.SQLiteCommand SQLiteCommandGetHashCodeFromModule;
            System.Data.SQLite.SQLiteDataReader SQLiteDataReader;
            System.Data.SQLite.SQLiteTransaction SQLiteTransaction;
            System.Data.SQLite.SQLiteDataAdapter SQLiteDataAdapter;

            // The connection hands out its SQLite connection string and command, reader,
            // transaction and adapter objects as out values, and the loader is built from exactly
            // these.
            DataBaseConnection.GetSQLitePreferences(out ConnectionString, out SQLiteConnection, out SQLiteCommand, out SQLiteCommand2, out SQLiteCommandGetHashCodeFromModule, out SQLiteDataReader, out SQLiteTransaction, out SQLiteDataAdapter);

            UniversalDataBaseConnection.UniversalDataBaseConnection.GetSQLiteDataSetInBackgound GetSQLiteDataSetInBackgound = new UniversalDataBaseConnection.UniversalDataBaseConnection.GetSQLiteDataSetInBackgound(ConnectionString, SQLiteConnection, SQLiteCommand, SQLiteCommand2, SQLiteCommandGetHashCodeFromModule, SQLiteDataReader, SQLiteTransaction, SQLiteDataAdapter);

            GetSQLiteDataSetInBackgound.evh_UpdateModuleTag += new EventHandler(GetSQLiteDataInBackground_evh_UpdateModuleTag);
            GetSQLiteDataSetInBackgound.evh_ProcessFinished += new EventHandler(GetSQLiteDataInBackground_evh_ProcessFinished);
            GetSQLiteDataSetInBackgound.StartProcessInBackground(ref ModuleTag);
        }
        public event EventHandler evh_UpdateModuleTag;
        /// <summary>
        /// Expects the sender to be an object[] with a cl_Tag at index 0. A new cl_Tag is filled
        /// with ten of its properties: the two indices, ID number, both alarms, decimal point
        /// position, name, cycle time, and the display type and unit. That new tag is raised as
        /// element 0 of a fresh array.
        /// </summary>
        void GetSQLiteDataInBackground_evh_UpdateModuleTag(object sender, EventArgs e)
        {
            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ModuleTag = ((object[])sender)[0] as EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;
            Int16 AnzeigeDecimalPointPosition = ModuleTag.ModuleProperties.AnzeigeDecimalPointPosition;
            long ModuleIndexInDatabase = ModuleTag.ModuleProperties.ModuleIndexInDatabase;
            long AufzeichnungsIndexInDatabase = ModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase;
            long IDNumber = ModuleTag.ModuleProperties.IDNumber;
            double MinAlarm = ModuleTag.ModuleProperties.MinAlarm;
            double MaxAlarm = ModuleTag.ModuleProperties.MaxAlarm;
            double Offset = ModuleTag.ModuleProperties._Offset;
            double Scale = ModuleTag.ModuleProperties._Scale;
            Int16 AnzeigeMessartIndex = ModuleTag.ModuleProperties.AnzeigeMessArt;
            Int16 AnzeigeMessEinheitIndex = ModuleTag.ModuleProperties.AnzeigeMessEinheit;
            string ModuleName = ModuleTag.ModuleProperties.ModuleName;
            double CycleTime = ModuleTag.ModuleProperties.CycleTime;
            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ModuleRecords = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag();

            ModuleRecords.ModuleProperties.AufzeichnungsIndexInDatabase = AufzeichnungsIndexInDatabase;
            ModuleRecords.ModuleProperties.ModuleIndexInDatabase = ModuleIndexInDatabase;
            ModuleRecords.ModuleProperties.IDNumber = IDNumber;
            ModuleRecords.ModuleProperties.MaxAlarm = MaxAlarm;
            ModuleRecords.ModuleProperties.MinAlarm = MinAlarm;
            ModuleRecords.ModuleProperties.AnzeigeDecimalPointPosition = AnzeigeDecimalPointPosition;
            ModuleRecords.ModuleProperties.ModuleName = ModuleName;
            ModuleRecords.ModuleProperties.CycleTime = CycleTime;
            ModuleRecords.ModuleProperties.AnzeigeMessArt = AnzeigeMessartIndex;
            ModuleRecords.ModuleProperties.AnzeigeMessEinheit = AnzeigeMessEinheitIndex;

            Functions.RaiseEvent(evh_UpdateModuleTag, new object[] { ModuleRecords });
        }

        public event EventHandler evh_GotDataSet;
        private void GetSQLiteDataInBackground_evh_ProcessFinished(object sender, EventArgs e)
        {
            // The explicit cast passes a null sender through as null but throws
            // InvalidCastException for a sender of any other type.
            Functions.RaiseEvent(evh_GotDataSet, (object[])sender);
        }

        public event EventHandler evh_GotSQLiteCSVExportDataSet;
        /// <summary>
        /// Forwards the export loader's finished payload unchanged under this class's event.
        /// </summary>
        private void GetSQLiteCSVExportDataSetInBackgound_evh_ProcessFinished(object sender, EventArgs e)
        {
            Functions.RaiseEvent(evh_GotSQLiteCSVExportDataSet, (object[])sender);
        }
        public event EventHandler evh_ProcessPercentageChanged;
        /// <summary>
        /// Forwards the export loader's progress payload unchanged; the same cast rule as in the
        /// other forwarders applies.
        /// </summary>
        private void GetSQLiteCSVExportDataSetInBackgound_evh_ProcessPercentageChanged(object sender, EventArgs e)
        {
            Functions.RaiseEvent(evh_ProcessPercentageChanged, (object[])sender);
        }

        /// <summary>
        /// Like GetSQLiteDataInBackground, this uses the connection's SQLite objects and a new
        /// loader per call. Progress is re-raised as evh_ProcessPercentageChanged and the finished
        /// export as evh_GotSQLiteCSVExportDataSet.
        /// </summary>
        public void GetExportDataSetInBackground(long[] param_i64_SensorIndex, long[] param_i64_RecordIndex, Sprache param_SystemLanguage, bool param_b_DatenReduktion, bool param_b_ShowFullErrorInformation)
        {
            string ConnectionString;
            System.Data.SQLite.SQLiteConnection SQLiteConnection;
            System.Data.SQLite.SQLiteCommand SQLiteCommand;
            System.Data.SQLite.SQLiteCommand SQLiteCommand2;
            System.Data.SQLite.SQLiteCommand SQLiteCommandGetHashCodeFromModule;
            System.Data.SQLite.SQLiteDataReader SQLiteDataReader;
            System.Data.SQLite.SQLiteTransaction SQLiteTransaction;
            System.Data.SQLite.SQLiteDataAdapter SQLiteDataAdapter;

            DataBaseConnection.GetSQLitePreferences(out ConnectionString, out SQLiteConnection, out SQLiteCommand, out SQLiteCommand2, out SQLiteCommandGetHashCodeFromModule, out SQLiteDataReader, out SQLiteTransaction, out SQLiteDataAdapter);

            UniversalDataBaseConnection.UniversalDataBaseConnection.GetSQLiteCSVExportDataSetInBackgound GetSQLiteDataSetInBackgound = new UniversalDataBaseConnection.UniversalDataBaseConnection.GetSQLiteCSVExportDataSetInBackgound(ConnectionString, SQLiteConnection, SQLiteCommand, SQLiteCommand2, SQLiteCommandGetHashCodeFromModule, SQLiteDataReader, SQLiteTransaction, SQLiteDataAdapter);

            GetSQLiteDataSetInBackgound.evh_ProcessFinished += new EventHandler(GetSQLiteCSVExportDataSetInBackgound_evh_ProcessFinished);
            GetSQLiteDataSetInBackgound.evh_ProcessPercentageChanged += new EventHandler(GetSQLiteCSVExportDataSetInBackgound_evh_ProcessPercentageChanged);
            GetSQLiteDataSetInBackgound.StartProcessInBackground(param_i64_SensorIndex, param_i64_RecordIndex, param_SystemLanguage, param_b_DatenReduktion, param_b_ShowFullErrorInformation);
        }

        public bool GetExportDataSet(long[] param_i64_SensorIndex, long[] param_i64_RecordIndex,
                                      out System.Data.DataSet out_DataSet, Sprache param_SystemLanguage, bool param_b_DatenReduktion)
        {
            // Overload defaults: full error information on and status column off.
            return DataBaseConnection.GetExportDataSet(param_i64_SensorIndex, param_i64_RecordIndex, out out_DataSet, param_SystemLanguage, param_b_DatenReduktion, true, false);
        }
        public bool GetExportDataSet(long[] param_i64_SensorIndex, long[] param_i64_RecordIndex,
                                      out System.Data.DataSet out_DataSet, Sprache param_SystemLanguage, bool param_b_DatenReduktion,
                                        bool param_b_ShowFullErrorInformation)
        {
            // Takes the caller's error-information choice and leaves the status column off.
            return DataBaseConnection.GetExportDataSet(param_i64_SensorIndex, param_i64_RecordIndex, out out_DataSet, param_SystemLanguage, param_b_DatenReduktion, param_b_ShowFullErrorInformation, false);
        }
        public bool GetExportDataSet(long[] param_i64_SensorIndex, long[] param_i64_RecordIndex,
                                        out System.Data.DataSet out_DataSet, Sprache param_SystemLanguage, bool param_b_DatenReduktion,
                                        bool param_b_ShowFullErrorInformation, bool param_b_ShowStatusColumn)
        {
            return DataBaseConnection.GetExportDataSet(param_i64_SensorIndex, param_i64_RecordIndex, out out_DataSet, param_SystemLanguage, param_b_DatenReduktion, param_b_ShowFullErrorInformation, param_b_ShowStatusColumn);
        }

        public long StopMeasuringInDataBase(long param_i64_ModulIndexInDatabase, long param_i64_RecordIndexInDatabase, System.DateTime param_DataTime)
        {
            return DataBaseConnection.StopMeasuringInDataBase(param_i64_ModulIndexInDatabase, param_i64_RecordIndexInDatabase, param_DataTime);
        }

        public ErrorReport.ProgrammErrors CreateDatabase(UniversalDataBaseConnection.DataBaseType param_dbt_DataBaseType, string param_str_DataBaseName)
        {
            return DataBaseConnection.CreateDatabase(param_dbt_DataBaseType, param_str_DataBaseName);
        }

        public bool GetModuleTagFromDatabase(ref EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ref_ModuleTag)
        {
            return DataBaseConnection.GetModuleTagFromDatabase(ref ref_ModuleTag);
        }

        public bool AddNullValueInDatabase(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] param_ModuleTags)
        {
            return DataBaseConnection.AddNullValueInDatabase(param_ModuleTags);
        }

        public bool DeleteAllModuleValuesInDataBase(long param_i64_ModulIndexInDatabase, bool param_b_MakeABackup)
        {
            return DataBaseConnection.DeleteAllModuleValuesInDataBase(param_i64_ModulIndexInDatabase, param_b_MakeABackup);
        }

        public bool DeleteRecordingFromDataBase(long param_i64_ModulIndexInDatabase, long param_i64_RecordIndexInDatabase, bool param_b_MakeABackup)
        {
            return DataBaseConnection.DeleteRecordingFromDataBase(param_i64_ModulIndexInDatabase, param_i64_RecordIndexInDatabase, param_b_MakeABackup);
        }

        public ErrorReport.ProgrammErrors GetSensorInformation(long param_i64_ModuleIndexInDatabase, out long out_i64_IDNummer, out int out_i32_Address, out int out_i32_ComPortNumber, out Int32 out_i32_MessArt, out Int32 out_i32_MessEinheit)
        {
            return DataBaseConnection.GetSensorInformation(param_i64_ModuleIndexInDatabase, out out_i64_IDNummer, out out_i32_Address, out out_i32_ComPortNumber, out out_i32_MessArt, out out_i32_MessEinheit);
        }

        public ErrorReport.ProgrammErrors GetRecordInformation(long param_i64_ModuleIndexInDatabase, long param_i64_RecordIndexInDataBase,
                                        out long out_i64_AnzahlDerAufzeichnungen,
                                        out long out_i64_AnzahlDerMesswerte,
                                        out DateTime out_dt_ErsterMesswert, out DateTime out_dt_LetzterMesswert)
        {
            return DataBaseConnection.GetRecordInformation(param_i64_ModuleIndexInDatabase, param_i64_RecordIndexInDataBase,
                                        out out_i64_AnzahlDerAufzeichnungen,
                                        out out_i64_AnzahlDerMesswerte,
                                        out out_dt_ErsterMesswert, out out_dt_LetzterMesswert);
        }

        /// <summary>
        /// The loader starts only if the connection string can be obtained. Otherwise nothing runs,
        /// and evh_AnzahlDerMesswerteEingegangen is never raised for this request.
        /// </summary>
        public void GetAnzahlDerMesswerteInBackground(long param_i64_ModuleIndexInDatabase, long param_i64_RecordIndexInDataBase)
        {
            string ConnectionString;
            if (DataBaseConnection.GetConnectionString(out ConnectionString) == ProgrammErrors.no_error)
            {
                UniversalDataBaseConnection.UniversalDataBaseConnection.GetAnzahlDerMesswerteInBackgound GetAnzahlDerMesswerteInBackgound = new UniversalDataBaseConnection.UniversalDataBaseConnection.GetAnzahlDerMesswerteInBackgound(ConnectionString);

                GetAnzahlDerMesswerteInBackgound.evh_ProcessFinished += new EventHandler(AnzahlDerMesswerteAbholen_evh_ProcessFinished);
                GetAnzahlDerMesswerteInBackgound.StartProcessInBackground(param_i64_ModuleIndexInDatabase, param_i64_RecordIndexInDataBase);
            }
        }

        public event EventHandler evh_AnzahlDerMesswerteEingegangen;
        void AnzahlDerMesswerteAbholen_evh_ProcessFinished(object sender, EventArgs e)
        {
            // The as-cast turns a sender that is not an object[] into null instead of throwing.
            Functions.RaiseEvent(evh_AnzahlDerMesswerteEingegangen, sender as object[]);
        }

        /// <summary>
        /// Follows the same pattern as the value-count loader: without a connection string nothing
        /// starts, and evh_StartzeitEingegangen is not raised.
        /// </summary>
        public void GetStartzeitBackground(long param_i64_ModuleIndexInDatabase, long param_i64_RecordIndexInDataBase)
        {
            string ConnectionString;
            if (DataBaseConnection.GetConnectionString(out ConnectionString) == ProgrammErrors.no_error)
            {
                UniversalDataBaseConnection.UniversalDataBaseConnection.GetStartZeitInBackgound GetStartZeitInBackgound = new UniversalDataBaseConnection.UniversalDataBaseConnection.GetStartZeitInBackgound(ConnectionString);

                GetStartZeitInBackgound.evh_ProcessFinished += new EventHandler(StartzeitAbholen_evh_ProcessFinished);
                GetStartZeitInBackgound.StartProcessInBackground(param_i64_ModuleIndexInDatabase, param_i64_RecordIndexInDataBase);
            }
        }

        public event EventHandler evh_StartzeitEingegangen;
        void StartzeitAbholen_evh_ProcessFinished(object sender, EventArgs e)
        {
            // Forwards the start time result. As above, a sender that is not an object[] arrives
            // as null.
            Functions.RaiseEvent(evh_StartzeitEingegangen, sender as object[]);
        }
    }
    #endregion
}
