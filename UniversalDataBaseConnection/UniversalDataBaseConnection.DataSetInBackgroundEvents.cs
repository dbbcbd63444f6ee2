/*
 * Runs a SQLite query on a BackgroundWorker and reports the result back through events. The
 * constructor first sets up the worker and clears both status flags, then keeps the connection
 * string and the SQLite objects it is given. When the worker completes, RunWorkerCompleted updates
 * the flags and raises the private evh_ProcessHadBeenFinished event. Its handler forwards the
 * start times, stop times, DataSet and module tags to priv_evh_ProcessFinished as one object
 * array.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Windows.Forms;
using Shared = System.Runtime.InteropServices;
using EBS20MGlobals;
using NeedfulThings;
using EASYBUSFunctions;
using EASYBUSCommands;
using ManagedEASYBus;
using ErrorLogging;
using System.Data.SQLite;    // <-- need System.Data.SQLite.dll
using System.ComponentModel;
using XML_Helper;

namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        public partial class GetSQLiteDataSetInBackgound
        {
            #region Variablen Deklarationen:
            private string ConnectionString;
            private SQLiteConnection SQLiteConnection;
            private SQLiteCommand SQLiteCommand;
            private SQLiteCommand SQLiteSelectCommand;
            private SQLiteCommand SQLiteUpdateCommand;
            private SQLiteDataReader SQLiteDataReader;
            private SQLiteTransaction SQLiteTransaction;
            /// <summary>
            /// The module tag array is passed on unchanged as the fourth element of the completion
            /// arguments.
            /// </summary>
            private EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] ref_ModuleTag;
            private SQLiteDataAdapter SQLiteDataAdapter;
            /// <summary>
            /// out_DataSet, out_dt_StartZeit and out_dt_StoppZeit are read only at completion time,
            /// so they must be filled before the worker finishes.
            /// </summary>
            private DataSet out_DataSet;
            private DateTime[] out_dt_StartZeit;
            private DateTime[] out_dt_StoppZeit;
            #endregion

            #region Background Process Functions...
            /// <summary>
            /// The constructor subscribes this private event to ProcessHadBeenFinished, so
            /// completion reaches subscribers in two hops: RunWorkerCompleted, then this event,
            /// then priv_evh_ProcessFinished.
            /// </summary>
            private event EventHandler evh_ProcessHadBeenFinished;
            private EventHandler priv_evh_ProcessFinished;
            private EventHandler priv_evh_ProcessChanged;
            /// <summary>
            /// The ManualResetEvent starts non-signaled, so any wait on it blocks until something
            /// calls Set.
            /// </summary>
            public System.Threading.EventWaitHandle IsProcessStillRunning = new System.Threading.ManualResetEvent(false);
            private BackgroundWorker bgw;
            private bool _b_ProcessFinished;
            private bool _b_ProcessRunning;

            /// <summary>
            /// InitializeComponents runs first so the worker and flags exist before the stored
            /// references are assigned; the connection and commands are only kept here, not opened.
            /// </summary>
            public GetSQLiteDataSetInBackgound(string param_str_ConnectionString, SQLiteConnection param_SQLiteConnection, SQLiteCommand param_SQLiteCommand, SQLiteCommand param_SQLiteSelectCommand, SQLiteCommand param_SQLiteUpdateCommand, SQLiteDataReader param_SQLiteDataReader, SQLiteTransaction param_SQLiteTransaction, SQLiteDataAdapter param_SQLiteDataAdapter)
            {
                InitializeComponents();
                evh_ProcessHadBeenFinished += new System.EventHandler(ProcessHadBeenFinished);

                ConnectionString = param_str_ConnectionString;
                SQLiteConnection = param_SQLiteConnection;
                SQLiteCommand = param_SQLiteCommand; SQLiteSelectCommand = param_SQLiteSelectCommand; SQLiteUpdateCommand = param_SQLiteUpdateCommand;
                SQLiteDataReader = param_SQLiteDataReader;
                SQLiteTransaction = param_SQLiteTransaction;
                SQLiteDataAdapter = param_SQLiteDataAdapter;
            }

            private void ProcessHadBeenFinished(object sender, EventArgs e)
            {
                // Subscribers receive the values in a fixed order: start times, stop times,
                // DataSet, module tags.
                NeedfulThings.Functions.RaiseEvent(priv_evh_ProcessFinished, new object[] { out_dt_StartZeit, out_dt_StoppZeit, out_DataSet, ref_ModuleTag});
            }

            private void InitializeComponents()
            {
                InitializeBackgroundWorker();
                // Both flags are false until a run starts, so a new instance reads as neither
                // running nor finished.
                _b_ProcessFinished = false;
                _b_ProcessRunning = false;
            }

            private void InitializeBackgroundWorker()
            {
                bgw = new BackgroundWorker();
                bgw.WorkerReportsProgress = true;
                // Progress reporting is enabled, but ProgressChanged below has an empty body, so
                // reported progress has no effect.
                bgw.WorkerSupportsCancellation = true;
                bgw.DoWork += new DoWorkEventHandler(DoWork);
                bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
                bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            }

            /// <summary>
            /// The flags change the same way whether the work ended normally, with an error or
            /// cancelled, because e is not inspected.
            /// </summary>
            private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                _b_ProcessRunning = false;
                _b_ProcessFinished = true;

                // The argument is a one-element array whose only entry is null.
                NeedfulThings.Functions.RaiseEvent(evh_ProcessHadBeenFinished, new object[1]);
            }

            private void ProgressChanged(object sender, ProgressChangedEventArgs e) { }


            #endregion
        }
    }
}
