using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

using ErrorLogging;
using EASYBUSFunctions;


namespace UniversalDataBaseConnection
{
	public partial class UniversalDataBaseConnection
	{
		//---------------------------------------------------------------------------------------
		//
		//	Function:
		//		DeleteAllModuleValuesInDataBase
		//
		//	Description:		
		//		Delete all recordings for a module in database.
		//
		//	Call:
		//		DeleteAllModuleValuesInDataBase(int, bool)
		//
		//	Parameters:
		//		param_i64_ModulIndexInDatabase		as Int64		'
		//		param_b_MakeABackup					as Boolean		'Make a backup before updating the database?
		//
		//	Returns:
		//		True/False
		//

		public Boolean DeleteAllModuleValuesInDataBase(Int64 param_i64_ModulIndexInDatabase, Boolean param_b_MakeABackup)
		{
			Boolean b_Result = false;
			if (param_b_MakeABackup == true)
			{
				//No Backup is made yet!
			}
			
			try
			{
				// When the database was never initialized, nothing is opened and nothing is
				// deleted.
				if (_b_WasDataBaseInitialized == true)
				{
					//Open the database
					EASYBUSFunctions.ErrorReport.ProgrammErrors f_Err = OpenDataBase();
					//open the database

					if (f_Err == ErrorReport.ProgrammErrors.NO_ERROR)
					{
						try
						{
							switch (db_DataBaseType)
							{
								case DataBaseType.MSAccess:
									try
									{
										//check if the connection is still open
										if (ODBCConnection.State == ConnectionState.Open)
										{
											//Make the DataBaseManipulation
											
										} //end if (ODBCConnection.State == ConnectionState.Open)
										//check if the connection is still open
									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										// Frame 0 is the method that is running, so the text names
										// this method. File name and line number are only filled
										// when debug symbols are present; otherwise they come out
										// empty or as 0.
										String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
										EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
										MessageBox.Show(str_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message + "\n" + ex.StackTrace, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									
									break;
								case DataBaseType.MSSQLServer:
									try
									{
										
									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
										EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
										MessageBox.Show(str_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message + "\n" + ex.StackTrace, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									
									break;
								case DataBaseType.MySQL:
									try
									{
										
									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
										EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
										MessageBox.Show(str_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message + "\n" + ex.StackTrace, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									
									break;
								case DataBaseType.PostgreSQL:
									try
									{
										
									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
										EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
										MessageBox.Show(str_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message + "\n" + ex.StackTrace, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									
									
									break;
								case DataBaseType.SQLite:
									try
									{
										//check if the connection is still open
										if (SQLiteConnection.State == ConnectionState.Open)
										{
											//Make the DataBaseManipulation
											
											//First in the sensor table
											SQLiteUpdateCommand = new SQLiteCommand();
											SQLiteUpdateCommand.Connection = SQLiteConnection;
											// The sensor entry is removed first, then the measured
											// values, then the recordings. Each DELETE runs as its
											// own statement with no transaction, so if a later one
											// throws, the earlier deletions stay in effect.
											// "Index" is written in double quotes because INDEX is
											// an SQL keyword. The Int64 is formatted by ToString,
											// so an index of 42 yields WHERE ( "Index" = 42 ).
											string str_CmdString = "DELETE FROM Sensorliste WHERE ( \"Index\" = " + param_i64_ModulIndexInDatabase.ToString() + " );" ;
											SQLiteUpdateCommand.CommandText = str_CmdString;
											SQLiteUpdateCommand.ExecuteNonQuery();

											//Then in the values table
											SQLiteUpdateCommand = new SQLiteCommand();
											SQLiteUpdateCommand.Connection = SQLiteConnection;
											// Every measured value of the module is removed,
											// across all of its recordings.
											str_CmdString = "DELETE FROM Messwerten WHERE ( ModulIndex = " + param_i64_ModulIndexInDatabase.ToString() + " );" ;
											SQLiteUpdateCommand.CommandText = str_CmdString;
											SQLiteUpdateCommand.ExecuteNonQuery();
											
											//Last in the recording table
											SQLiteUpdateCommand = new SQLiteCommand();
											SQLiteUpdateCommand.Connection = SQLiteConnection;
											// Every recording row of the module is removed,
											// whatever its Aufzeichnung number.
											str_CmdString = "DELETE FROM Aufzeichnungen WHERE ( ModulIndex = " + param_i64_ModulIndexInDatabase.ToString() + " );" ;
											SQLiteUpdateCommand.CommandText = str_CmdString;
											SQLiteUpdateCommand.ExecuteNonQuery();
											b_Result = true;
										} //end if (SQLiteConnection.State == ConnectionState.Open)
										//check if the connection is still open
									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
										// Unlike the other handlers, this one only writes to the
										// event log and shows no message box. A failed SQLite
										// delete stays silent for the user.
										EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
									}
									finally
									{
										//Close the database
										SQLiteConnection.Close();
									}
									
									break;
							
							}
						}
						catch (Exception ex)
						{
							StackTrace st = new StackTrace(true);
							String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
							EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
						}
					} //end if (f_Err == ErrorReport.ProgrammErrors.NO_ERROR)
					//open the database
				} //end if (_b_WasDataBaseInitialized == true)
				//Check if our database was initialized
			}
			catch (Exception ex)
			{
				StackTrace st = new StackTrace(true);
				String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
				EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
				MessageBox.Show(str_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message + "\n" + ex.StackTrace, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			return b_Result;
		} //end function DeleteAllModuleValuesInDataBase(Int64, Boolean)
		//---------------------------------------------------------------------------------------
		//
		//	Function:
		//		DeleteRecordingFromDataBase
		//
		//	Description:		
		//		Delete a specific recording in the database.
		//
		//	Call:
		//		DeleteRecordingFromDataBase(int, int, bool)
		//
		//	Parameters:
		//		param_i64_ModulIndexInDatabase		as Int64		'
		//		param_i64_RecordIndexInDatabase		as Int64		'
		//		param_b_MakeABackup					as Boolean		'Make a backup before updating the database?
		//
		//	Returns:
		//		True/False
		//

		public Boolean DeleteRecordingFromDataBase(Int64 param_i64_ModulIndexInDatabase, Int64 param_i64_RecordIndexInDatabase, Boolean param_b_MakeABackup)
		{
			Boolean b_Result = false;
			if (param_b_MakeABackup == true)
			{
				//No Backup is made yet!
			}
			
			try
			{
				// When the database was never initialized, nothing is opened and nothing is
				// deleted.
				if (_b_WasDataBaseInitialized == true)
				{
					//Open the database
					EASYBUSFunctions.ErrorReport.ProgrammErrors f_Err = OpenDataBase();
					//open the database

					if (f_Err == ErrorReport.ProgrammErrors.NO_ERROR)
					{
						try
						{
							switch (db_DataBaseType)
							{
								case DataBaseType.MSAccess:
									try
									{
										//check if the connection is still open
										if (ODBCConnection.State == ConnectionState.Open)
										{
											//Make the DataBaseManipulation
											
										} //end if (ODBCConnection.State == ConnectionState.Open)
										//check if the connection is still open
									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
										EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
										MessageBox.Show(str_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message + "\n" + ex.StackTrace, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									
									break;
								case DataBaseType.MSSQLServer:
									try
									{
										
									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
										EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
										MessageBox.Show(str_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message + "\n" + ex.StackTrace, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									
									break;
								case DataBaseType.MySQL:
									try
									{
										
									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
										EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
										MessageBox.Show(str_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message + "\n" + ex.StackTrace, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									
									break;
								case DataBaseType.PostgreSQL:
									try
									{
										
									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
										EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
										MessageBox.Show(str_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message + "\n" + ex.StackTrace, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									
									
									break;
								case DataBaseType.SQLite:
									try
									{
										//check if the connection is still open
										if (SQLiteConnection.State == ConnectionState.Open)
										{
											//Make the database manipulation
											
											//First in the values table
											SQLiteUpdateCommand = new SQLiteCommand();
											SQLiteUpdateCommand.Connection = SQLiteConnection;
											// A row in Messwerten is matched by both ModulIndex
											// and Aufzeichnung. Module 3 with recording 7 gives
											// WHERE ( ModulIndex = 3 AND Aufzeichnung = 7 ), which
											// leaves other recordings of the same module
											// untouched.
											string str_CmdString = "DELETE FROM Messwerten WHERE ( ModulIndex = " + param_i64_ModulIndexInDatabase.ToString() + " AND Aufzeichnung = " + param_i64_RecordIndexInDatabase.ToString() + " );" ;
											SQLiteUpdateCommand.CommandText = str_CmdString;
											SQLiteUpdateCommand.ExecuteNonQuery();

											//Then in the recording table
											str_CmdString = "DELETE FROM Aufzeichnungen WHERE ( ModulIndex = " + param_i64_ModulIndexInDatabase.ToString() + " AND Aufzeichnung = " + param_i64_RecordIndexInDatabase.ToString() + " );" ;
											SQLiteUpdateCommand.CommandText = str_CmdString;
											SQLiteUpdateCommand.ExecuteNonQuery();
											b_Result = true;
										} //end if (SQLiteConnection.State == ConnectionState.Open)
										//check if the connection is still open
									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
										EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
										MessageBox.Show(str_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message + "\n" + ex.StackTrace, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									
									break;
							
							}
						}
						catch (Exception ex)
						{
							StackTrace st = new StackTrace(true);
							String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
							EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
							MessageBox.Show(str_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message + "\n" + ex.StackTrace, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
					} //end if (f_Err == ErrorReport.ProgrammErrors.NO_ERROR)
					//open the database
				} //end if (_b_WasDataBaseInitialized == true)
				//Check if our database was initialized
			}
			catch (Exception ex)
			{
				StackTrace st = new StackTrace(true);
				String str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
				EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
				MessageBox.Show(str_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message + "\n" + ex.StackTrace, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			return b_Result;
		} //end function DeleteRecordingFromDataBase(Int64, Int64, Boolean)

		//---------------------------------------------------------------------------------------
		//
		//	Function:
		//		GetSQLitePreferences
		//
		//	Description:		
		//		Get the internal SQLite preferences of this class so that SQLite functions can be used outside of this class.
		//
		//	Call:
		//		GetSQLitePreferences()
		//
		//	Parameters:
		//		out_str_ConnectionString	out String				'Connectionstring
		//		out_SQLiteConnection		out SQLiteConnection	'SQLiteConnection
		//		out_SQLiteCommand			out SQLiteCommand		'SQLiteCommand
		//		out_SQLiteSelectCommand		out SQLiteCommand		'SQLiteSelectCommand
		//		out_SQLiteUpdateCommand		out SQLiteCommand		'SQLiteUpdateCommand
		//		out_SQLiteDataReader		out SQLiteDataReader	'SQLiteDataReader
		//		out_SQLiteTransaction		out SQLiteTransaction	'SQLiteTransaction
		//		out_SQLiteDataAdapter		out SQLiteDataAdapter	'SQLiteDataAdapter
		//
		//	Returns:
		//		void
		//		out_str_ConnectionString
		//		out_SQLiteConnection
		//		out_SQLiteCommand
		//		out_SQLiteSelectCommand
		//		out_SQLiteUpdateCommand
		//		out_SQLiteDataReader
		//		out_SQLiteTransaction
		//		out_SQLiteDataAdapter
		//

		public void GetSQLitePreferences(out string out_str_ConnectionString, out SQLiteConnection out_SQLiteConnection, out SQLiteCommand out_SQLiteCommand, out SQLiteCommand out_SQLiteSelectCommand, out SQLiteCommand out_SQLiteUpdateCommand, out SQLiteDataReader out_SQLiteDataReader, out SQLiteTransaction out_SQLiteTransaction, out SQLiteDataAdapter out_SQLiteDataAdapter)
		{
			// These are the same object references this class holds, not new instances. Closing,
			// disposing or reassigning their state from outside affects this class as well. The
			// connection string follows the rules of ConnectionString, so it is null before
			// initialization.
			out_str_ConnectionString = this.ConnectionString;

			out_SQLiteConnection = this.SQLiteConnection;
		
			out_SQLiteCommand = this.SQLiteCommand;
		
			out_SQLiteSelectCommand = this.SQLiteSelectCommand;
				
			out_SQLiteUpdateCommand = this.SQLiteUpdateCommand;
		
			out_SQLiteDataReader = this.SQLiteDataReader;
		
			out_SQLiteTransaction = this.SQLiteTransaction;
		
			out_SQLiteDataAdapter = this.SQLiteDataAdapter;
		} //end function GetSQLitePreferences(String, SQLiteConnection, SQLiteCommand, SQLiteCommand, SQLiteCommand, SQLiteDataReader, SQLiteTransaction, SQLiteDataAdapter)

		///<summary>
		/// The database connection string to access a Access (.mdb), PostgreSQL or SQLite database
		///</summary>

		///<returns>The connection string, or null if the database was not initialized.</returns>
		private String ConnectionString
		{
			get
			{
				// Null means the database was not initialized. An empty string means the type is
				// initialized but has no string built here (MSSQLServer, MySQL). Callers must tell
				// the two apart.
				String connectionString = null;

				if (_b_WasDataBaseInitialized == true)
				{
					connectionString = "";
					
					switch (db_DataBaseType)
					{
						case DataBaseType.MSAccess:
							// The key/value pairs are separated by a semicolon followed by a tab
							// or a space. With database demo.mdb, user u and password p this gives
							// "Driver={Microsoft Access Driver (*.mdb)};DBQ=demo.mdb;<tab>UID=u;
							// PWD=p".
							connectionString = "Driver={Microsoft Access Driver (*.mdb)};DBQ=" + str_DataBase + ";" + "\t" + "UID=" + str_UserName + "; " + "PWD=" + str_PassWord;
							break;
						case DataBaseType.MSSQLServer:
							break;
						case DataBaseType.MySQL:
							break;
						case DataBaseType.PostgreSQL:
							// The port is taken from i16_PortNumber and is concatenated as its
							// decimal text, for example PORT=5432.
							connectionString = "HOST=" + str_IPNumber + ";" + "\t" + "PORT=" + i16_PortNumber + ";" + "\t" + "UID=" + str_UserName + "; " + "PWD=" + str_PassWord + ";" + "\t" + "DATABASE=" + str_DataBase;
							break;
						case DataBaseType.SQLite:
							// With str_DataBase set to demo.db this gives "Data Source=demo.db;
							// Version=3; New=True;<tab>Compress=True;".
							connectionString = "Data Source=" + str_DataBase + "; Version=3; New=True;" + "\t" + "Compress=True;";
							break;
					} //end switch (db_DataBaseType)
				} //end if (_b_WasDataBaseInitialized == true)

				return connectionString;
			}
		}  //end of _ConnectionString

		///<summary>
		/// Builds a string of the index string for the selected database type. This string is used to produce the table.
		///</summary>

		///<returns>The index column definition.</returns>
		private string BuildIndexString
		{
			get
			{
				// The string stays empty if db_DataBaseType matches none of the cases. In that
				// case nothing is prepended to the column list.
				String indexString = "";
					
				switch (db_DataBaseType)
				{
					case DataBaseType.MSAccess:
						// Every variant ends in ", " so the next column definition can be appended
						// directly when the table statement is built.
						indexString = "\"Index\" AUTOINCREMENT PRIMARY KEY UNIQUE, ";
						break;
					case DataBaseType.MSSQLServer:
						indexString = "\"Index\" BIGINT PRIMARY KEY AUTOINCREMENT UNIQUE, ";
						break;
					case DataBaseType.MySQL:
						indexString = "\"Index\" BIGINT PRIMARY KEY AUTOINCREMENT UNIQUE, ";
						break;
					case DataBaseType.PostgreSQL:
						// PostgreSQL uses SERIAL to get an auto-incrementing key instead of an
						// AUTOINCREMENT clause.
						indexString = "\"Index\" SERIAL PRIMARY KEY UNIQUE, ";
						break;
					case DataBaseType.SQLite:
						indexString = "\"Index\" BIGINT PRIMARY KEY AUTOINCREMENT UNIQUE, ";
						break;
				} //end switch (db_DataBaseType)

				return indexString;
			}
		}  //end of _BuildIndexString

		///<summary>
		/// Build datamapping for the selected array of string.
		///</summary>
		///<param name ="param_str_arr_RowNames">
		/// The list of datanames that should be parsed.
		///</param>
		///<returns>The column mappings.</returns>
		private DataColumnMapping[] GetDataColumns(string[] param_str_arr_RowNames)
		{
			ArrayList dataColumns = new ArrayList();

			// A null array throws here. An empty array skips the loop and returns an empty mapping
			// array.
			for (Int16 i = 0; i <= param_str_arr_RowNames.Length - 1; i++)
			{
				// Each name maps to itself, so the source column and the DataSet column carry the
				// same name. {"A","B"} gives the mappings A->A and B->B.
				dataColumns.Add(new DataColumnMapping(param_str_arr_RowNames[i], param_str_arr_RowNames[i]));
			} //end for

			// ArrayList holds plain objects, so the typed ToArray overload is needed to return
			// DataColumnMapping[] rather than object[].
			return ((DataColumnMapping[])dataColumns.ToArray(typeof(DataColumnMapping)));

		} //end function GetDataColumns(string[])
	} //end class UniversalDataBaseConnection
} //end namespace UniversalDataBaseConnection
