/*
 * Loads the recorded measurements of each module tag from an SQLite database into one DataSet,
 * running on a BackgroundWorker thread. For each tag, DoWork rebuilds the scratch table
 * DummyMesswerte, copies that module's rows from Messwerten into it, rewrites rows that carry
 * negative error codes, adds padding rows five seconds before the first and after the last time
 * stamp, and copies unit, type, ID and recording settings into the tag's ModuleProperties. It then
 * raises the update event with the tag and fills a new table of out_DataSet from the scratch
 * table. StartProcessInBackground must store the tag array in ref_ModuleTag before the worker
 * starts, because DoWork reads it and writes the shared fields out_dt_StartZeit, out_dt_StoppZeit
 * and out_DataSet. The add and remove accessors of both events swap the delegate fields without a
 * lock.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Reflection;
using ErrorLogging;
using EASYBUSCommands;
using cl_Tag = EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;

namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        public partial class GetSQLiteDataSetInBackgound
        {
#region "BackgroundWorker"
			/// <summary>
			/// Runs on the worker thread started by StartProcessInBackground. Any exception outside
			/// the inner try blocks lands in the outer catch, which stops the loop for all
			/// remaining tags. Tables filled before that point stay in out_DataSet.
			/// </summary>
			private void DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
			{
				DateTime ltmp_myStart = DateTime.UtcNow;

				Boolean l_GetTimeFromSensor = false;
				_b_ProcessRunning = true;
				_b_ProcessFinished = false;
				
				// Both arrays are indexed by the loop counter, so entry i always belongs to
				// ref_ModuleTag[i].
				out_dt_StartZeit = new DateTime[ref_ModuleTag.Length ];
				out_dt_StoppZeit = new DateTime[ref_ModuleTag.Length ];
				out_DataSet = new System.Data.DataSet();
				
try
{
	
	// Tabs in the connection string are turned into spaces before it is parsed.
	SQLiteConnection = new SQLiteConnection(ConnectionString.Replace("\t"," "));
	SQLiteConnection.Open();
	////////////////////////////////////////////////////////
	if (SQLiteConnection.State == ConnectionState.Open)
	{
		SQLiteCommand = new SQLiteCommand();
		SQLiteCommand.Connection = SQLiteConnection;
	////////////////////////////////////////////////////////
	
		for (short ui16 = 0; ui16 < ( ref_ModuleTag.Length ); ui16++)
		{
			// Defaults of two minutes and one minute before now. They stay in place only when no
			// Aufzeichnungen row is found for this tag further down.
			out_dt_StartZeit[ui16] = DateTime.UtcNow.AddMinutes(-2);
			out_dt_StoppZeit[ui16] = DateTime.UtcNow.AddMinutes(-1);

		// DummyDatenbank 1Messwerte erstellen
		try
		{
			if (SQLiteConnection.State == ConnectionState.Open)
			{
				SQLiteCommand = new SQLiteCommand();
				SQLiteCommand.Connection = SQLiteConnection;

				// DROP fails when the table does not exist yet, for example on the first pass. The
				// empty catch swallows that, and the finally block recreates the table either way,
				// so every tag starts with an empty scratch table.
				String ls = "DROP TABLE DummyMesswerte";
				SQLiteCommand.CommandText = ls;
				SQLiteCommand.ExecuteNonQuery();
			}
		}
		catch
		{
			;
		}
		finally
		{
			////////////////////////////////////////////////////////
			if (SQLiteConnection.State == ConnectionState.Open)
			{
				SQLiteCommand = new SQLiteCommand();
				SQLiteCommand.Connection = SQLiteConnection;

				String ls = "CREATE TABLE DummyMesswerte ( Zeit DATETIME, Messwert FLOAT, SystemStatus INTEGER, FehlerCode INTEGER )";
				SQLiteCommand.CommandText = ls;
				SQLiteCommand.ExecuteNonQuery();
				// l_GetTimeFromSensor is set here but is not read anywhere in DoWork.
				l_GetTimeFromSensor = true;
			}
		}


		// Reuses the command created in the finally block. The parameters bind this tag's module
		// and recording index, so only that module's rows are copied.
		String l = "INSERT INTO DummyMesswerte ( Zeit, Messwert, FehlerCode, SystemStatus) SELECT Zeit, FloatValue, FehlerCode, SystemStatus FROM Messwerten WHERE ModulIndex = @ModulIndex AND Aufzeichnung = @Aufzeichnung";
		SQLiteCommand.CommandText = l;
		SQLiteCommand.Parameters.AddWithValue("@ModulIndex", ref_ModuleTag[ui16].ModuleProperties.ModuleIndexInDatabase);
		SQLiteCommand.Parameters.AddWithValue("@Aufzeichnung", ref_ModuleTag[ui16].ModuleProperties.AufzeichnungsIndexInDatabase);

		DateTime tmpDateTime = DateTime.UtcNow;
		int rtnValue = SQLiteCommand.ExecuteNonQuery();
		TimeSpan tmpTimeSpan = DateTime.UtcNow - tmpDateTime;


		SQLiteCommand = new SQLiteCommand();
		SQLiteCommand.Connection = SQLiteConnection;

		// Must run before the next statement. For rows with error code -36 the measured value is
		// kept in SystemStatus; after the next update Messwert would already hold the sentinel.
		l = "UPDATE DummyMesswerte SET SystemStatus = Messwert WHERE FehlerCode = -36";
		SQLiteCommand.CommandText = l;

		SQLiteCommand.ExecuteNonQuery();


		SQLiteCommand = new SQLiteCommand();
		SQLiteCommand.Connection = SQLiteConnection;

		// Every row with a negative error code, -36 included, gets the sentinel -999999.999999 as
		// its value.
		l = "UPDATE DummyMesswerte SET Messwert = -999999.999999 WHERE FehlerCode < 0";
		SQLiteCommand.CommandText = l;

		tmpDateTime = DateTime.UtcNow;
		SQLiteCommand.ExecuteNonQuery();
		tmpTimeSpan = DateTime.UtcNow - tmpDateTime;




		//  ==  Zeiten sortieren == //
		SQLiteCommand = new SQLiteCommand();
		DateTime to_StoppZeit = DateTime.UtcNow;

		SQLiteCommand.Connection = SQLiteConnection;

		// On an empty scratch table MAX returns one row holding NULL. Its DBNull value prints as
		// "", so the block below is skipped, to_StoppZeit stays at now and no end padding row is
		// written.
		l = "SELECT MAX(Zeit) FROM DummyMesswerte ";
		SQLiteCommand.CommandText = l;

		SQLiteDataReader = (SQLiteDataReader)SQLiteCommand.ExecuteReader();

		Boolean bl_ZeitAlterMessdaten = false;

		if (SQLiteDataReader.Read())
		{
			try
			{
				if (SQLiteDataReader.GetValue(0).ToString() != "")
				{
					// Fünf Sekunden nach der letzten Aufzeichnung

					to_StoppZeit = SQLiteDataReader.GetDateTime(0);
					// Example: a last time stamp of 10:00:00 gives a stop time of 10:00:05.
					to_StoppZeit = to_StoppZeit.AddSeconds(5.0D);
					bl_ZeitAlterMessdaten = true;
				}
			}
			catch (Exception f)
			{
				StackTrace st = new StackTrace(true);
				String ls_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();

				EventLogging.WriteEventLog(ls_Error + " failed...\n", Assembly.GetExecutingAssembly(), f, EventLogEntryType.Error);

				System.Windows.Forms.MessageBox.Show( ls_Error + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + f.Message + "\n" + f.StackTrace, "Error Message", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
			finally
			{
				SQLiteDataReader.Close();
			}
		}

		SQLiteCommand = new SQLiteCommand();
		DateTime to_StartZeit = DateTime.UtcNow;

		SQLiteCommand.Connection = SQLiteConnection;

		l = "SELECT MIN(Zeit) FROM DummyMesswerte ";
		SQLiteCommand.CommandText = l;

		SQLiteDataReader = (SQLiteDataReader)SQLiteCommand.ExecuteReader();

		Boolean bl_ZeitAeltesteMessdaten = false;

		if (SQLiteDataReader.Read())
		{
			try
			{
				if (SQLiteDataReader.GetValue(0).ToString() != "")
				{
					// Fünf Sekunden vor der ersten Aufzeichnung
					to_StartZeit = SQLiteDataReader.GetDateTime(0);
					// Example: a first time stamp of 09:00:00 gives a start time of 08:59:55.
					to_StartZeit = to_StartZeit.AddSeconds(-5.0D);
					bl_ZeitAeltesteMessdaten = true;
				}
			}
			catch (Exception f)
			{
				StackTrace st = new StackTrace(true);
				String ls_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();

				EventLogging.WriteEventLog(ls_Error + " failed...\n", Assembly.GetExecutingAssembly(), f, EventLogEntryType.Error);

				System.Windows.Forms.MessageBox.Show( ls_Error + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + f.Message + "\n" + f.StackTrace, "Error Message", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
			finally
			{
				SQLiteDataReader.Close();
			}
		}


		// Wraps the two padding inserts. The command reused here still belongs to the MIN query;
		// its text and parameters are replaced.
		SQLiteTransaction = SQLiteConnection.BeginTransaction();

		SQLiteCommand.Connection = SQLiteConnection;
		SQLiteCommand.CommandText = "INSERT INTO DummyMesswerte (Zeit, Messwert, SystemStatus, FehlerCode) VALUES (@Zeit, @Messwert, @SystemStatus, @FehlerCode);";
		// The parameters are read back by position, so 0 to 3 follow the order of these Add calls.
		SQLiteCommand.Parameters.Add("@Zeit", DbType.DateTime);
		SQLiteCommand.Parameters.Add("@Messwert", DbType.Double);
		SQLiteCommand.Parameters.Add("@SystemStatus", DbType.Int32);
		SQLiteCommand.Parameters.Add("@FehlerCode", DbType.Int32);


		SQLiteCommand.Parameters[0].Value = to_StartZeit;
		// Padding rows carry the sentinel value with status 0 and error code 0, so they stay apart
		// from real data.
		SQLiteCommand.Parameters[1].Value = -999999.999999D;
		SQLiteCommand.Parameters[2].Value = (Int32)0;
		SQLiteCommand.Parameters[3].Value = (Int32)0;

		// The start padding row is written only when MIN returned a time, so an empty table gets
		// no padding rows.
		if (bl_ZeitAeltesteMessdaten == true)
		{
			try
			{
				tmpDateTime = DateTime.UtcNow;
				SQLiteCommand.ExecuteNonQuery();
				tmpTimeSpan = DateTime.UtcNow - tmpDateTime;
			}
			catch (Exception f)
			{
				StackTrace st = new StackTrace(true);
				String ls_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();

				EventLogging.WriteEventLog(ls_Error + " failed...\n", Assembly.GetExecutingAssembly(), f, EventLogEntryType.Error);
			}
		}

		// Only the time changes. The same value, status and code are reused for the end padding
		// row.
		SQLiteCommand.Parameters[0].Value = to_StoppZeit;

		if (bl_ZeitAlterMessdaten == true)
		{
			try
			{
				tmpDateTime = DateTime.UtcNow;
				SQLiteCommand.ExecuteNonQuery();
				tmpTimeSpan = DateTime.UtcNow - tmpDateTime;
			}
			catch (Exception f)
			{
				StackTrace st = new StackTrace(true);
				String ls_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();

				EventLogging.WriteEventLog(ls_Error + " failed...\n", Assembly.GetExecutingAssembly(), f, EventLogEntryType.Error);
			}
		}

		SQLiteTransaction.Commit();


		SQLiteCommand = new SQLiteCommand();
		SQLiteCommand.Transaction = SQLiteTransaction;
		SQLiteCommand.Connection = SQLiteConnection;
		// Index is quoted because INDEX is an SQL keyword in SQLite.
		l = "SELECT Einheit, MessArt, IDNummer FROM SensorListe WHERE \"Index\" = @ModulIndex";
		SQLiteCommand.CommandText = l;
		SQLiteCommand.Parameters.AddWithValue("@ModulIndex", ref_ModuleTag[ui16].ModuleProperties.ModuleIndexInDatabase);

		tmpDateTime = DateTime.UtcNow;
		SQLiteDataReader = (SQLiteDataReader)SQLiteCommand.ExecuteReader();
		if (SQLiteDataReader.Read())
		{
			try
			{
				// All three reads share one try, so if the unit fails to read as Int16, the type
				// and ID keep their previous values.
				ref_ModuleTag[ui16].ModuleProperties.AnzeigeMessEinheit = SQLiteDataReader.GetInt16(0);
				ref_ModuleTag[ui16].ModuleProperties.AnzeigeMessArt = SQLiteDataReader.GetInt16(1);
				ref_ModuleTag[ui16].ModuleProperties.IDNumber = SQLiteDataReader.GetInt64(2);
			}
			catch (Exception f)
			{
				StackTrace st = new StackTrace(true);
				String ls_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();

				EventLogging.WriteEventLog(ls_Error + " failed...\n", Assembly.GetExecutingAssembly(), f, EventLogEntryType.Error);
			}
		}
		SQLiteDataReader.Close();
		tmpTimeSpan = DateTime.UtcNow - tmpDateTime;



		tmpDateTime = DateTime.UtcNow;
		SQLiteCommand = new SQLiteCommand();
		SQLiteCommand.Transaction = SQLiteTransaction;
		SQLiteCommand.Connection = SQLiteConnection;
		l = "SELECT MinAlarm, MaxAlarm, DezimalPunkt, StartZeit, StoppZeit, Bezeichner, CycleTime FROM Aufzeichnungen WHERE ModulIndex = @ModulIndex AND Aufzeichnung = @Aufzeichnung";
		SQLiteCommand.CommandText = l;
		SQLiteCommand.Parameters.AddWithValue("@ModulIndex", ref_ModuleTag[ui16].ModuleProperties.ModuleIndexInDatabase);
		SQLiteCommand.Parameters.AddWithValue("@Aufzeichnung", ref_ModuleTag[ui16].ModuleProperties.AufzeichnungsIndexInDatabase);
		SQLiteDataReader = (SQLiteDataReader)SQLiteCommand.ExecuteReader();

		// Each column has its own try, so a NULL or wrongly typed column only affects that one
		// property.
		if (SQLiteDataReader.Read())
		{
			try
			{
				try
				{
					ref_ModuleTag[ui16].ModuleProperties.MinAlarm = SQLiteDataReader.GetDouble(0);
				}
				catch (Exception f)
				{
					StackTrace st = new StackTrace(true);
					String ls_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();

					EventLogging.WriteEventLog(ls_Error + " failed...\n", Assembly.GetExecutingAssembly(), f, EventLogEntryType.Error);
				}
				try
				{
					ref_ModuleTag[ui16].ModuleProperties.MaxAlarm = SQLiteDataReader.GetDouble(1);
				}
				catch (Exception f)
				{
					StackTrace st = new StackTrace(true);
					String ls_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();

					EventLogging.WriteEventLog(ls_Error + " failed...\n", Assembly.GetExecutingAssembly(), f, EventLogEntryType.Error);
				}
				try
				{
					ref_ModuleTag[ui16].ModuleProperties.AnzeigeDecimalPointPosition = SQLiteDataReader.GetInt16(2);
				}
				catch (Exception f)
				{
					StackTrace st = new StackTrace(true);
					String ls_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();

					EventLogging.WriteEventLog(ls_Error + " failed...\n", Assembly.GetExecutingAssembly(), f, EventLogEntryType.Error);
				}
				try
				{
					out_dt_StartZeit[ui16] = SQLiteDataReader.GetDateTime(3);
				}
				catch (Exception)
				{
					// Falls back to the padded first time stamp, or to now when the scratch table
					// was empty.
					out_dt_StartZeit[ui16] = to_StartZeit;
				}
				try
				{
					out_dt_StoppZeit[ui16] = SQLiteDataReader.GetDateTime(4);
				}
				catch (Exception)
				{
					// Falls back to the padded last time stamp, or to now when the scratch table
					// was empty.
					out_dt_StoppZeit[ui16] = to_StoppZeit;
				}
				try
				{
					ref_ModuleTag[ui16].ModuleProperties.ModuleName = SQLiteDataReader.GetString(5);
				}
				catch (Exception)
				{
					ref_ModuleTag[ui16].ModuleProperties.ModuleName = "";
				}
				try
				{
					ref_ModuleTag[ui16].ModuleProperties.CycleTime = SQLiteDataReader.GetDouble(6);
				}
				catch (Exception f)
				{
					StackTrace st = new StackTrace(true);
					String ls_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();

					EventLogging.WriteEventLog(ls_Error + " failed...\n", Assembly.GetExecutingAssembly(), f, EventLogEntryType.Error);
				}

			}
			catch (Exception f)
			{
				StackTrace st = new StackTrace(true);
				String ls_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();

				EventLogging.WriteEventLog(ls_Error + " failed...\n", Assembly.GetExecutingAssembly(), f, EventLogEntryType.Error);

				System.Windows.Forms.MessageBox.Show( ls_Error + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + f.Message + "\n" + f.StackTrace, "Error Message", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
		}
		SQLiteDataReader.Close();
		tmpTimeSpan = DateTime.UtcNow - tmpDateTime;



		// The new tag carries this tag's ModuleProperties to subscribers of evh_UpdateModuleTag,
		// whose accessors store handlers in priv_evh_ProcessChanged.
		cl_Tag tag = new cl_Tag();
		tag.ModuleProperties = ref_ModuleTag[ui16].ModuleProperties;
		NeedfulThings.Functions.RaiseEvent(priv_evh_ProcessChanged, tag);



		// Selects the whole scratch table, so the padding rows are part of the result.
		SQLiteDataAdapter = new System.Data.SQLite.SQLiteDataAdapter("SELECT * FROM DummyMesswerte", SQLiteConnection);
		out_DataSet.DataSetName = "Messwerten";

		String tableName = EASYBUSFunctions.Functions.GetMeasurmentString(ref_ModuleTag[ui16].ModuleProperties.AnzeigeMessArt, default(Sprache));
		// Example: recording 2, module 5 and ID 1234 give the table name
		// "AufzeichnungsIndex:2\r\nModulIndex:5\r\nID:1234".
		tableName = "ID:" + ref_ModuleTag[ui16].ModuleProperties.IDNumber.ToString();
		tableName = "ModulIndex:" + ref_ModuleTag[ui16].ModuleProperties.ModuleIndexInDatabase.ToString() + "\r\n" + tableName;
		tableName = "AufzeichnungsIndex:" + ref_ModuleTag[ui16].ModuleProperties.AufzeichnungsIndexInDatabase.ToString() + "\r\n" + tableName;

		
		// Fill adds a table with this name to out_DataSet. If a second tag produces the same name,
		// its rows are added to the existing table.
		SQLiteDataAdapter.Fill(out_DataSet, tableName);
		}
	}
}
catch(Exception f)
{
    // The stack frame names this method, and the file and line of the handler are added to the
    // logged text and the message box.
    StackTrace _st = new StackTrace(true);
    String _ls_Error = "Function: " + _st.GetFrame(0).GetMethod() + "in File: " + _st.GetFrame(0).GetFileName() + " in Line: " + _st.GetFrame(0).GetFileLineNumber();

    EventLogging.WriteEventLog(_ls_Error + " failed...\n", Assembly.GetExecutingAssembly(), f, EventLogEntryType.Error);

    System.Windows.Forms.MessageBox.Show( _ls_Error + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + f.Message + "\n" + f.StackTrace, "Error Message", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
}				
		
		// Sits after the catch, so the connection is closed after success and after a logged
		// failure alike.
		SQLiteConnection.Close();
		
		TimeSpan tmp = DateTime.UtcNow - ltmp_myStart;
	}



#region Event
        /// <summary>
        /// The compare-exchange loop adds or removes the handler without a lock. It retries when
        /// another thread changed priv_evh_ProcessFinished between the read and the swap.
        /// </summary>
        public event EventHandler evh_ProcessFinished
        {
            add
            {
                EventHandler handler = priv_evh_ProcessFinished;
                EventHandler handler2;
                do
                {
                    handler2 = handler;
                    // Combine returns a new delegate and leaves handler2 untouched. The comparison
                    // below can therefore tell whether the field still holds the value that was
                    // read.
                    EventHandler value2 = (EventHandler)Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref priv_evh_ProcessFinished, value2, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                EventHandler handler = priv_evh_ProcessFinished;
                EventHandler handler2;
                do
                {
                    handler2 = handler;
                    // Removing a handler that was never added returns the same list, so the loop
                    // stores it back unchanged.
                    EventHandler value2 = (EventHandler)Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref priv_evh_ProcessFinished, value2, handler2);
                }
                while (handler != handler2);
            }
        }      
		
       
		/// <summary>
		/// This uses the same lock-free pattern as evh_ProcessFinished, applied to the delegate
		/// field priv_evh_ProcessChanged.
		/// </summary>
		public event EventHandler evh_UpdateModuleTag
        {
            // The delegate stored here is the one DoWork raises for each tag after its properties
            // are read.
            add
            {
                EventHandler EVHandler = priv_evh_ProcessChanged;
                EventHandler oldEVHandler;
                do
                {
                    oldEVHandler = EVHandler;
                    EventHandler compByte = (EventHandler)Delegate.Combine(oldEVHandler, value);
                    EVHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref priv_evh_ProcessChanged, compByte, oldEVHandler);
                }
                while (EVHandler != oldEVHandler);
            }
            remove
            {
                EventHandler EVHandler = priv_evh_ProcessChanged;
                EventHandler oldEVHandler;
                do
                {
                    oldEVHandler = EVHandler;
                    EventHandler compByte = (EventHandler)Delegate.Remove(oldEVHandler, value);
                    EVHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref priv_evh_ProcessChanged, compByte, oldEVHandler);
                }
                while (EVHandler != oldEVHandler);
            }
        }
		
		
#endregion


#endregion "BackgroundWorker"


        /// <summary>
        /// Resets both flags and stores the caller's array, which DoWork reads and updates per tag.
        /// RunWorkerAsync throws InvalidOperationException while the worker is still busy, so check
        /// IsBusy before calling again.
        /// </summary>
        public void StartProcessInBackground(ref cl_Tag[] param_ModuleTag )
		{
			
			_b_ProcessFinished = false;
			_b_ProcessRunning = false;

			ref_ModuleTag = param_ModuleTag;

			param_ModuleTag = ref_ModuleTag;
			
            bgw.RunWorkerAsync();
        }


		/// <summary>
		/// DoWork sets this to true when it starts, and StartProcessInBackground resets it to
		/// false.
		/// </summary>
		public Boolean ProcessStillRunning
		{
			get
			{
				return _b_ProcessRunning;
			}
		}
		
		
		/// <summary>
		/// Reset to false by StartProcessInBackground and again when DoWork begins.
		/// </summary>
		public Boolean ProcessFinished
		{
			get
			{
				return _b_ProcessFinished;
			}
		}
		
		
		/// <summary>
		/// Comes from the BackgroundWorker itself, so it is accurate even when the two flags above
		/// were not updated.
		/// </summary>
		public Boolean IsBusy
		{
			get
			{
				return bgw.IsBusy;
			}
		}
	}
}
}
