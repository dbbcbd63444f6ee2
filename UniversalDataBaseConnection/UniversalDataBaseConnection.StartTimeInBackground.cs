/*
 * Finds the earliest Zeit value in the Messwerten table for one module, optionally limited to one
 * recording, on a background worker. StartProcessInBackground stores the indices, sets
 * priv_dt_StartZeit to the current UTC time as a default, sets the status flags and starts the
 * worker. DoWork opens a fresh connection, runs a MIN query and stores the first column of the
 * result in priv_dt_StartZeit. Exceptions are logged rather than rethrown, and the properties let
 * callers poll the status flags or the worker's own busy state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Shared = System.Runtime.InteropServices;
using EBS20MGlobals;
using NeedfulThings;
using EASYBUSFunctions;
using EASYBUSCommands;
using ManagedEASYBus;
using ErrorLogging;
using System.Data.SQLite;     // <-- need System.Data.SQLite.dll
using System.IO;
using System.ComponentModel;
using XML_Helper;

namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        public partial class GetStartZeitInBackgound
        {
            /// <summary>
            /// This runs on the worker thread and replaces the SQLiteConnection and SQLiteCommand
            /// fields with new instances on every run.
            /// </summary>
            private void DoWork(object sender, DoWorkEventArgs e)
            {
                string str_SELECT_CommandText;
                try
                {
                    SQLiteConnection = new SQLiteConnection(ConnectionString);
                    SQLiteConnection.Open();
                    if (SQLiteConnection.State == ConnectionState.Open)
                    {
                        SQLiteCommand = new SQLiteCommand();
                        SQLiteCommand.Connection = SQLiteConnection;

                        {
                            // A record index above zero adds the recording filter. For example,
                            // module 3 with record 7 gives "WHERE ModulIndex = 3 AND Aufzeichnung
                            // = 7". Record 0 or a negative value gives "WHERE ModulIndex = 3",
                            // which covers all recordings.
                            if (priv_i64_RecordIndexInDataBase > 0)
                            {
                                str_SELECT_CommandText = "SELECT MIN (Zeit) FROM Messwerten WHERE ModulIndex = " + priv_i64_ModuleIndexInDatabase.ToString() + " AND Aufzeichnung = " + priv_i64_RecordIndexInDataBase.ToString();
                            }
                            else
                            {
                                str_SELECT_CommandText = "SELECT MIN (Zeit) FROM Messwerten WHERE ModulIndex = " + priv_i64_ModuleIndexInDatabase.ToString();
                            }
                            SQLiteCommand.CommandText = str_SELECT_CommandText;
                            // MIN always returns exactly one row, so Read succeeds even when no
                            // rows match. In that case the value is NULL.
                            SQLiteDataReader = SQLiteCommand.ExecuteReader();
                            if (SQLiteDataReader.Read())
                            {
                                try
                                {
                                    // If the value cannot be read as a DateTime, for example when
                                    // it is NULL, the inner catch logs the error and
                                    // priv_dt_StartZeit keeps the UtcNow value set when the run
                                    // started.
                                    priv_dt_StartZeit = SQLiteDataReader.GetDateTime(0);
                                }
                                catch (Exception ex)
                                {
                                    StackTrace st = new StackTrace(true);
                                    string str_ErrorMessage = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                                    EventLogging.WriteEventLog(str_ErrorMessage + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                }
                            }
                            // The reader is closed before its connection. Both closes run only
                            // when no exception occurred before this point.
                            SQLiteDataReader.Close();
                            SQLiteConnection.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    StackTrace st = new StackTrace(true);
                    string str_ErrorMessage = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                    EventLogging.WriteEventLog(str_ErrorMessage + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                    // The outer catch logs the error and shows it with the stack trace. DoWork
                    // then returns normally, so the worker's completion reports no error.
                    MessageBox.Show(str_ErrorMessage  + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            #region Background Process Functions...
            public event EventHandler evh_ProcessFinished;

            /// <summary>
            /// The indices and flags are overwritten before RunWorkerAsync is called. If the worker
            /// is still busy, RunWorkerAsync throws InvalidOperationException after these fields
            /// have already changed.
            /// </summary>
            public void StartProcessInBackground(long param_i64_ModuleIndexInDatabase, long param_i64_RecordIndexInDataBase)
            {
                priv_dt_StartZeit               = DateTime.UtcNow;
                priv_i64_ModuleIndexInDatabase  = param_i64_ModuleIndexInDatabase;
                priv_i64_RecordIndexInDataBase  = param_i64_RecordIndexInDataBase;
                _b_ProcessFinished              = false;
                // The finished flag is cleared and the running flag set before the worker starts,
                // so ProcessStillRunning reads true while the run is in progress.
                _b_ProcessRunning               = true;
                bgw.RunWorkerAsync();
            }

            /// <summary>
            /// This returns the flag set by StartProcessInBackground and cleared on completion.
            /// IsBusy below asks the BackgroundWorker itself instead.
            /// </summary>
            public bool ProcessStillRunning
            {
                get
                {
                    return _b_ProcessRunning;
                }
            }

            public bool ProcessFinished
            {
                get
                {
                    return _b_ProcessFinished;
                }
            }

            public bool IsBusy
            {
                get
                {
                    return bgw.IsBusy;
                }
            }
            #endregion
        }
    }
}
