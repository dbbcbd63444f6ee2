using System;
using NeedfulThings;
using ErrorLogging;
using System.Windows;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

using System.Data.Common;
using System.Data.SQLite;
using EBS20MGlobals;
using EASYBUSFunctions;
using EASYBUSCommands;
using XML_Helper;
using System.ComponentModel;

namespace UniversalDataBaseConnection
{
	public partial class UniversalDataBaseConnection
	{
		public partial class GetSQLiteCSVExportDataSetInBackgound
        {
			//  Variables: //
			
				String ConnectionString;
				SQLiteConnection SQLiteConnection;
				SQLiteCommand SQLiteCommand;
				SQLiteCommand SQLiteSelectCommand;
				SQLiteCommand SQLiteUpdateCommand;
				SQLiteDataReader SQLiteDataReader;
				SQLiteTransaction SQLiteTransaction;
				SQLiteDataAdapter SQLiteDataAdapter;
				
				
				DataSet out_CSVExportDataSet;
				private event EventHandler evh_GetSQLiteCSVExportDataSetInBackgoundFinished;
				/// <summary>
				/// The event starts unsignaled.
				/// </summary>
				public EventWaitHandle IsProcessStillRunning =	new ManualResetEvent(false);
				

				//# Arguments
				Int64[] i64_SensorIndex;
				Int64[] i64_RecordIndex;
				Sprache SystemLanguage;
				Boolean b_DatenReduktion ;
				Boolean b_ShowFullErrorInformation;



            //  GetSQLiteDataSetInBackgound  - Variables  //
            	
			BackgroundWorker bgw;
			Boolean _b_ProcessFinished;
			Boolean _b_ProcessRunning;
			private event EventHandler evh_ProcessHadBeenFinished;
			private event EventHandler evh_UpdateModuleTag;



            /// /// <summary>
            /// Konstruktor
            /// </summary>
            public GetSQLiteCSVExportDataSetInBackgound(String param_str_ConnectionString, 
				SQLiteConnection param_SQLiteConnection,
				SQLiteCommand param_SQLiteCommand,
				SQLiteCommand param_SQLiteSelectCommand,
				SQLiteCommand param_SQLiteUpdateCommand,
				SQLiteDataReader param_SQLiteDataReader,
				SQLiteTransaction param_SQLiteTransaction,
				SQLiteDataAdapter param_SQLiteDataAdapter)
			{	InitializeComponents();
                // The handler is subscribed to the class's own completion event, so finishing
                // forwards the result to evh_GetSQLiteCSVExportDataSetInBackgoundFinished.
                evh_ProcessHadBeenFinished += ProcessHadBeenFinished;

				ConnectionString = param_str_ConnectionString; 
				SQLiteConnection = param_SQLiteConnection; 
				SQLiteCommand = param_SQLiteCommand; 
				SQLiteSelectCommand = param_SQLiteSelectCommand; 
				SQLiteUpdateCommand = param_SQLiteUpdateCommand; 
				SQLiteDataReader = param_SQLiteDataReader; 
				SQLiteTransaction = param_SQLiteTransaction; 
				SQLiteDataAdapter = param_SQLiteDataAdapter;
				
                return;
			
			}			
			
			
			
			/// <summary>
			/// This forwards out_CSVExportDataSet exactly as it stands. It stays null if no work
			/// assigned it.
			/// </summary>
			private void ProcessHadBeenFinished(Object sender, EventArgs e)
			{
				//  The work was completed, propagate this information up to whoever calls this Modul.   //
				NeedfulThings.Functions.RaiseEvent(evh_GetSQLiteCSVExportDataSetInBackgoundFinished, out_CSVExportDataSet);

				return;
			}
			
			

            /// /// <summary>
            /// Initialisieren aller benötigten Ressourcen
            /// </summary>
            private void InitializeComponents()
			{
				InitializeBackgroundWorker();
				
				
				_b_ProcessFinished = false;
				_b_ProcessRunning = false;
				
				return;
			}
			
			



#region Methods of conversion
		
	    private void InitializeBackgroundWorker()
	    {
            // A new worker is created once per instance. Its three handlers are attached below.
            bgw = new BackgroundWorker();

            // Specify that the background worker updates form progress and can be cancelled
            bgw.WorkerReportsProgress = true;
            bgw.WorkerSupportsCancellation = true;

            // Attach the event handlers to the Work() and ProgressChanged() methods
			bgw.DoWork += DoWorkVeryFast;			
            bgw.ProgressChanged += ProgressChanged;
            bgw.RunWorkerCompleted += RunWorkerCompleted;

            return;
        }




        private void RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
        // This function will be called by the backgroundWorker upon complete of the thread's task.
        // It will be usefull to query if the process has been cancelled or finished with a result. 
        // This can be accessed via "e.cancelled" and "e.result" //
     	
     	if (e.Cancelled)
        {
        	// Handle cancellation.
        }

        else
        {
        	// Didn't cancel; show the result.
        }

        if (!e.Cancelled && e.Error == null && e.Result != null)
        {
        	// Handle the result...
        }
		
		// The flags are updated before the completion event is raised, so subscribers already read
		// ProcessFinished as true.
		_b_ProcessRunning = false;
		_b_ProcessFinished = true;
			    
		NeedfulThings.Functions.RaiseEvent(evh_ProcessHadBeenFinished, out_CSVExportDataSet);
        }
        
        
        
private void ProgressChanged(Object sender, ProgressChangedEventArgs e)
{
// UserState must be convertible to DateTime. The handlers receive the percentage together with
// that time.
NeedfulThings.Functions.RaiseEvent(evh_UpdateModuleTag, e.ProgressPercentage, Convert.ToDateTime(e.UserState));
} 
		
		
		
#endregion Methods of conversion

		}
	}
}
