/*
 * Reads summary figures about a module's recordings, its measured values and its sensor entry from
 * the database connection held by this partial class. Each public method follows the same
 * sequence: it checks the initialization flag, calls OpenDataBase, and switches on
 * db_DataBaseType. Only the SQLite case runs queries; the other cases leave the defaults in place.
 * All queries share the class's SQLiteCommand and SQLiteDataReader fields. A new command replaces
 * the previous one for each query, and the reader is closed before the next query runs. A failure
 * while converting a single value is only logged, while other exceptions are logged and also shown
 * in a message box.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Data.Odbc;
using System.Data.SQLite;
using EASYBUSFunctions;
using NeedfulThings;
using ErrorLogging;

namespace UniversalDataBaseConnection
{
	public partial class UniversalDataBaseConnection
	{
		/// <summary>
		/// Fills four out values for a module: its number of recordings, its number of measured
		/// values, and its earliest and latest measurement time. A negative record index counts all
		/// recordings of the module. A positive index fixes the recording count at 1 and limits the
		/// value count and time range to that recording. Zero also fixes the count at 1, but the
		/// later filters test for greater than zero, so it queries the whole module. Example:
		/// module 7 with record 0 gives recordings = 1 and counts every Messwerten row with
		/// ModulIndex 7.
		/// </summary>
		public ErrorReport.ProgrammErrors GetRecordInformation(long param_i64_ModuleIndexInDatabase, long param_i64_RecordIndexInDataBase, out long out_i64_AnzahlDerAufzeichnungen, out long out_i64_AnzahlDerMesswerte, out DateTime out_dt_ErsterMesswert, out DateTime out_dt_LetzterMesswert)
		{
			//Funktionsparameter initialisieren
			out_i64_AnzahlDerAufzeichnungen = -1;
			// Out parameters must be assigned on every path, so -1 marks a count that was never
			// read.
			out_i64_AnzahlDerMesswerte = -1;
			// The current UTC time is the fallback for both timestamps, so an unread time looks
			// like a real one and only the counts show whether the queries ran.
			out_dt_ErsterMesswert = DateTime.UtcNow;
			out_dt_LetzterMesswert = DateTime.UtcNow;
			// An exception not caught by an inner read handler lands in the catch below, and the
			// method then returns ERROR_NO_DATABASE. Any out values assigned before the failure
			// are kept.
			try
			{
				// Without prior initialization the method skips the connection entirely and
				// returns ERROR_NO_DATABASE.
				if(_b_WasDataBaseInitialized == true)
				{
					ErrorReport.ProgrammErrors pe;
					// OpenDataBase is called on every request, and any result other than
					// NO_PROBLEM also ends in ERROR_NO_DATABASE.
					pe = OpenDataBase();
					if(pe == ErrorReport.ProgrammErrors.NO_PROBLEM)
					{
						string str_SelectStatement;
						// Only the SQLite case queries anything; the other database types keep
						// every out value at its initial value and still return NO_PROBLEM.
						switch(db_DataBaseType)
						{
							case DataBaseType.MSAccess:
							#region MSAccess
								if(ODBCConnection.State == ConnectionState.Open)
								{
									//Keine Unterstützung von Aufzeichnungsinformationen
								}
								#endregion 
								break;
							case DataBaseType.MSSQLServer:
								#region MSSQLServer

								#endregion 
								break;
							case DataBaseType.MySQL:
								#region MySQL

								#endregion 
								break;
							case DataBaseType.PostgreSQL:
								#region PostgreSQL

								#endregion 
								break;
							case DataBaseType.SQLite:
								#region SQLite
								// If the connection is not open after OpenDataBase, nothing is
								// queried and the defaults are returned with NO_PROBLEM.
								if(SQLiteConnection.State == ConnectionState.Open)
								{
									//Anzahl der Aufzeichnungen ermitteln
									SQLiteCommand = new SQLiteCommand();
									// Each query gets a fresh command in the shared field, always
									// bound to the same shared connection.
									SQLiteCommand.Connection = SQLiteConnection;
									// A negative index asks for the whole module, so its
									// recordings are counted. Any other index names a single
									// recording, so the count is set to 1 without a query.
									if(param_i64_RecordIndexInDataBase < 0)
									{
										// The module index is concatenated into the SQL as a
										// decimal number. "Index" is double-quoted so SQLite reads
										// it as a column name.
										str_SelectStatement = "SELECT COUNT (\"Index\") FROM Aufzeichnungen WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString();
										SQLiteCommand.CommandText = str_SelectStatement;
										SQLiteDataReader = SQLiteCommand.ExecuteReader();
										// COUNT yields one row even when nothing matches, so a
										// module without recordings reads as 0 here.
										if(SQLiteDataReader.Read())
										{
											//Antwortvariable befüllen
											try
											{
												// A conversion failure is only logged. The count
												// stays -1, and because -1 is not 0, the Messwerten
												// queries below still run.
												out_i64_AnzahlDerAufzeichnungen = SQLiteDataReader.GetInt64(0);
											}
											catch(Exception ex)
											{
												//Fehler aufgetreten
												StackTrace ST = new StackTrace(true);
												// StackTrace(true) captures file and line data.
												// Frame 0 is this method, so the text names it and
												// the line where the trace was created.
												string str_ErrorString;
												str_ErrorString = "Function: " + ST.GetFrame(0).GetMethod().ToString() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
												ErrorLogging.EventLogging.WriteEventLog(str_ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error );
											}
										}
										// The reader is closed before the next command executes,
										// because the same reader field is reused.
										SQLiteDataReader.Close();
									}
									else
									{
										out_i64_AnzahlDerAufzeichnungen = 1;
									}
									// Zero recordings skips all three Messwerten queries. Example:
									// record -1 for a module with no Aufzeichnungen rows gives
									// recordings 0, values -1 and both times at the UTC fallback.
									if(out_i64_AnzahlDerAufzeichnungen != 0)
									{
										SQLiteCommand = new SQLiteCommand();
										SQLiteCommand.Connection = SQLiteConnection;
										//Anzahl der Messwerte ermitteln
										if(param_i64_RecordIndexInDataBase > 0)
										{
											// The record index is matched against the Aufzeichnung
											// column while the module filter is kept, so a
											// recording number is only looked up within its
											// module.
											str_SelectStatement = "SELECT COUNT (\"Index\") FROM Messwerten WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString() + " AND Aufzeichnung = " + param_i64_RecordIndexInDataBase.ToString();
										}
										else
										{
											str_SelectStatement = "SELECT COUNT (\"Index\") FROM Messwerten WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString();
										}
										SQLiteCommand.CommandText = str_SelectStatement;
										// The count, MAX and MIN queries each repeat the same
										// steps: new command, filtered or module-wide text,
										// execute, read one row, convert, close.
										SQLiteDataReader = SQLiteCommand.ExecuteReader();
										if(SQLiteDataReader.Read())
										{
											//Antwortvariable befüllen
											try
											{
												out_i64_AnzahlDerMesswerte = SQLiteDataReader.GetInt64(0);
											}
											catch(Exception ex)
											{
												//Fehler aufgetreten
												StackTrace ST = new StackTrace(true);
												string str_ErrorString;
												str_ErrorString = "Function: " + ST.GetFrame(0).GetMethod().ToString() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
												ErrorLogging.EventLogging.WriteEventLog(str_ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error );
											}
										}
										SQLiteDataReader.Close();
										//Zeit des letzten Messwertes ermitteln
										SQLiteCommand = new SQLiteCommand();
										SQLiteCommand.Connection = SQLiteConnection;
										if(param_i64_RecordIndexInDataBase > 0)
										{
											// MAX over Zeit gives the latest measurement time,
											// using the same filter as the value count above.
											str_SelectStatement = "SELECT MAX (Zeit) FROM Messwerten WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString() + " AND Aufzeichnung = " + param_i64_RecordIndexInDataBase.ToString();
										}
										else
										{
											str_SelectStatement = "SELECT MAX (Zeit) FROM Messwerten WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString();
										}
										SQLiteCommand.CommandText = str_SelectStatement;
										SQLiteDataReader = SQLiteCommand.ExecuteReader();
										if(SQLiteDataReader.Read())
										{
											//Antwortvariable befüllen
											try
											{
												// Any failure of GetDateTime on the returned value
												// is logged and leaves the UTC fallback in place.
												out_dt_LetzterMesswert = SQLiteDataReader.GetDateTime(0);
											}
											catch(Exception ex)
											{
												//Fehler aufgetreten
												StackTrace ST = new StackTrace(true);
												string str_ErrorString;
												str_ErrorString = "Function: " + ST.GetFrame(0).GetMethod().ToString() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
												ErrorLogging.EventLogging.WriteEventLog(str_ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error );
											}
										}
										SQLiteDataReader.Close();
										//Zeit des ersten Messwertes ermitteln
										SQLiteCommand = new SQLiteCommand();
										SQLiteCommand.Connection = SQLiteConnection;
										if(param_i64_RecordIndexInDataBase > 0)
										{
											// MIN uses the same filter as MAX, so the first and
											// last times bound the same set of values.
											str_SelectStatement = "SELECT MIN (Zeit) FROM Messwerten WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString() + " AND Aufzeichnung = " + param_i64_RecordIndexInDataBase.ToString();
										}
										else
										{
											str_SelectStatement = "SELECT MIN (Zeit) FROM Messwerten WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString();
										}
										SQLiteCommand.CommandText = str_SelectStatement;
										SQLiteDataReader = SQLiteCommand.ExecuteReader();
										if(SQLiteDataReader.Read())
										{
											//Antwortvariable befüllen
											try
											{
												out_dt_ErsterMesswert = SQLiteDataReader.GetDateTime(0);
											}
											catch(Exception ex)
											{
												//Fehler aufgetreten
												StackTrace ST = new StackTrace(true);
												string str_ErrorString;
												str_ErrorString = "Function: " + ST.GetFrame(0).GetMethod().ToString() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
												ErrorLogging.EventLogging.WriteEventLog(str_ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error );
											}
										}
									}
									// The last reader opened is closed here; the earlier ones
									// are closed after their reads. When the
									// recording count is taken from a record index, this reader is
									// the one from the MIN query.
									SQLiteDataReader.Close();
								}
								#endregion
								break;
						}
						// NO_PROBLEM only says the database was initialized and opened; it does
						// not mean any value was read.
						return ErrorReport.ProgrammErrors.NO_PROBLEM;
					}
				}
			}
			catch(Exception ex)
			{
				StackTrace ST = new StackTrace(true);
				string str_ErrorString;
				// The outer handler adds the file name to the text, unlike the handlers around
				// single reads.
				str_ErrorString = "Function: " + ST.GetFrame(0).GetMethod().ToString() + "in File: " + ST.GetFrame(0).GetFileName() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
				ErrorLogging.EventLogging.WriteEventLog(str_ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error );
				// MessageBox.Show is modal, so the calling thread waits here until the user closes
				// the dialog.
				MessageBox.Show(str_ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			// Reached when the database was never initialized, when OpenDataBase fails, or after
			// an exception was caught above.
			return ErrorReport.ProgrammErrors.ERROR_NO_DATABASE;
		}

		/// <summary>
		/// Reads the SensorListe row whose "Index" equals the module index. Columns 1 to 5 go, in
		/// order, to the ID number, address, COM port number, MessArt and MessEinheit. All five
		/// start at -1, and a missing row leaves them at -1 while the method still returns
		/// NO_PROBLEM.
		/// </summary>
		public ErrorReport.ProgrammErrors GetSensorInformation(long param_i64_ModuleIndexInDatabase, out long out_i64_IDNummer, out int out_i32_Address, out int out_i32_ComPortNumber, out int out_i32_MessArt, out int out_i32_MessEinheit)
		{
			//Funktionsparameter initialisieren
			out_i32_Address = -1;
			out_i32_ComPortNumber = -1;
			out_i32_MessArt = -1;
			out_i32_MessEinheit  = -1;
			out_i64_IDNummer = -1;
			try
			{
				if(_b_WasDataBaseInitialized == true)
				{
					ErrorReport.ProgrammErrors pe;
					pe = OpenDataBase();
					if(pe == ErrorReport.ProgrammErrors.NO_PROBLEM)
					{
						string str_SelectStatement;
						switch(db_DataBaseType)
						{
							case DataBaseType.MSAccess:
							#region MSAccess
								if(ODBCConnection.State == ConnectionState.Open)
								{
									//Keine Unterstützung von Sensoren
								}
								#endregion 
								break;
							case DataBaseType.MSSQLServer:
								#region MSSQLServer

								#endregion 
								break;
							case DataBaseType.MySQL:
								#region MySQL

								#endregion 
								break;
							case DataBaseType.PostgreSQL:
								#region PostgreSQL

								#endregion 
								break;
							case DataBaseType.SQLite:
								#region SQLite
								if(SQLiteConnection.State == ConnectionState.Open)
								{
									SQLiteCommand = new SQLiteCommand();
									SQLiteCommand.Connection = SQLiteConnection;
									// Columns are read by ordinal, so the result depends on the
									// column order of SensorListe. Column 0 is not read.
									str_SelectStatement = "SELECT * FROM SensorListe WHERE \"Index\" = " + param_i64_ModuleIndexInDatabase.ToString();
									SQLiteCommand.CommandText = str_SelectStatement;
									SQLiteDataReader = SQLiteCommand.ExecuteReader();
									if(SQLiteDataReader.Read())
									{
										//Antwortvariablen befüllen
										out_i64_IDNummer = SQLiteDataReader.GetInt64(1);
										// These reads have no inner handler. A conversion error
										// jumps to the outer catch: values read before it are
										// kept, the rest stay -1, and ERROR_NO_DATABASE is
										// returned after a message box.
										out_i32_Address  = SQLiteDataReader.GetInt32(2);
										out_i32_ComPortNumber = SQLiteDataReader.GetInt32(3);
										out_i32_MessArt = SQLiteDataReader.GetInt32(4);
										out_i32_MessEinheit = SQLiteDataReader.GetInt32(5);
									}
									SQLiteDataReader.Close();
								}
								#endregion
								break;
						}
						// Returned for every database type once the database is open, including
						// the types that run no query.
						return ErrorReport.ProgrammErrors.NO_PROBLEM;
					}
				}
			}
			catch(Exception ex)
			{
				StackTrace ST = new StackTrace(true);
				string str_ErrorString;
				str_ErrorString = "Function: " + ST.GetFrame(0).GetMethod().ToString() + "in File: " + ST.GetFrame(0).GetFileName() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
				ErrorLogging.EventLogging.WriteEventLog(str_ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error );
				MessageBox.Show(str_ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			return ErrorReport.ProgrammErrors.ERROR_NO_DATABASE;
		}
		
		/// <summary>
		/// Counts rows in Aufzeichnungen matching both the module index and the Aufzeichnung value.
		/// It returns -1 when the database is not initialized, cannot be opened, is not SQLite, has
		/// a closed connection, a query throws, or no row is read. It returns 0 when the count
		/// cannot be converted.
		/// </summary>
		public long GetRecordCount(long param_i64_ModuleIndexInDatabase, long param_i64_RecordIndexInDataBase)
		{
			//Funktionsparameter initialisieren
			long returnValue = -1;
			try
			{
				if(_b_WasDataBaseInitialized == true)
				{
					ErrorReport.ProgrammErrors pe;
					pe = OpenDataBase();
					// Unlike GetRecordInformation, a failed open produces no error code here;
					// returnValue simply stays -1.
					if(pe == ErrorReport.ProgrammErrors.NO_PROBLEM)
					{
						string str_SelectStatement;
						switch(db_DataBaseType)
						{
							case DataBaseType.MSAccess:
							#region MSAccess
								if(ODBCConnection.State == ConnectionState.Open)
								{
									//Keine Unterstützung von SelectCount
								}
								#endregion 
								break;
							case DataBaseType.MSSQLServer:
								#region MSSQLServer

								#endregion 
								break;
							case DataBaseType.MySQL:
								#region MySQL

								#endregion 
								break;
							case DataBaseType.PostgreSQL:
								#region PostgreSQL

								#endregion 
								break;
							case DataBaseType.SQLite:
								#region SQLite
								// This inner try stops a failing SQLite query from reaching the
								// outer handler. It still logs and shows a message box, and the
								// result stays -1.
								try
								{
									if(SQLiteConnection.State == ConnectionState.Open)
									{
										SQLiteCommand = new SQLiteCommand();
										// The command is attached to the class's SQLiteTransaction
										// field, so it runs within that transaction whenever the
										// field holds one.
										SQLiteCommand.Transaction = SQLiteTransaction;
										SQLiteCommand.Connection = SQLiteConnection;
										// Both indexes are concatenated as decimal numbers.
										// Example: module 3 and record 12 give "WHERE ModulIndex =
										// 3 AND Aufzeichnung = 12", and COUNT(*) counts whole
										// matching rows.
										str_SelectStatement = "SELECT COUNT (*) FROM Aufzeichnungen WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString() + " AND Aufzeichnung = " + param_i64_RecordIndexInDataBase.ToString();
										SQLiteCommand.CommandText = str_SelectStatement;
										SQLiteDataReader = SQLiteCommand.ExecuteReader();
										if(SQLiteDataReader.Read())
										{
											//Antwortvariable befüllen
											try
											{
												returnValue = SQLiteDataReader.GetInt64(0);
											}
											catch(Exception ex)
											{
												//Fehler aufgetreten
												StackTrace ST = new StackTrace(true);
												string str_ErrorString;
												str_ErrorString = "Function: " + ST.GetFrame(0).GetMethod().ToString() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
												ErrorLogging.EventLogging.WriteEventLog(str_ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error );
												// A count that cannot be read as a 64-bit integer is
												// reported as 0, which keeps it apart from the -1 of
												// a query that never ran.
												returnValue = 0;
											}
										}
										// Closing here frees the shared reader field for the next
										// query.
										SQLiteDataReader.Close();
									}
								}
								catch(Exception ex)
								{
									StackTrace ST = new StackTrace(true);
									string str_ErrorString;
									str_ErrorString = "Function: " + ST.GetFrame(0).GetMethod().ToString() + "in File: " + ST.GetFrame(0).GetFileName() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
									ErrorLogging.EventLogging.WriteEventLog(str_ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error );
									MessageBox.Show(str_ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								}
								#endregion
								break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				StackTrace ST = new StackTrace(true);
				string str_ErrorString;
				str_ErrorString = "Function: " + ST.GetFrame(0).GetMethod().ToString() + "in File: " + ST.GetFrame(0).GetFileName() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
				ErrorLogging.EventLogging.WriteEventLog(str_ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error );
				MessageBox.Show(str_ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			return returnValue;
		}
		
		/// <summary>
		/// Counts every recording of the module whatever its Aufzeichnung value, with the same -1
		/// and 0 results as the two-argument overload.
		/// </summary>
		public long GetRecordCount(long param_i64_ModuleIndexInDatabase)
		{
			//Funktionsparameter initialisieren
			long returnValue = -1;
			try
			{
				if(_b_WasDataBaseInitialized == true)
				{
					ErrorReport.ProgrammErrors pe;
					pe = OpenDataBase();
					if(pe == ErrorReport.ProgrammErrors.NO_PROBLEM)
					{
						string str_SelectStatement;
						switch(db_DataBaseType)
						{
							case DataBaseType.MSAccess:
							#region MSAccess
								if(ODBCConnection.State == ConnectionState.Open)
								{
									//Keine Unterstützung von SelectCount
								}
								#endregion 
								break;
							case DataBaseType.MSSQLServer:
								#region MSSQLServer

								#endregion 
								break;
							case DataBaseType.MySQL:
								#region MySQL

								#endregion 
								break;
							case DataBaseType.PostgreSQL:
								#region PostgreSQL

								#endregion 
								break;
							case DataBaseType.SQLite:
								#region SQLite
								try
								{
									if(SQLiteConnection.State == ConnectionState.Open)
									{
										SQLiteCommand = new SQLiteCommand();
										SQLiteCommand.Transaction = SQLiteTransaction;
										SQLiteCommand.Connection = SQLiteConnection;
										// Differs from the two-argument overload only by dropping
										// the Aufzeichnung filter. Example: module 3 gives "WHERE
										// ModulIndex = 3".
										str_SelectStatement = "SELECT COUNT (*) FROM Aufzeichnungen WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString();
										SQLiteCommand.CommandText = str_SelectStatement;
										SQLiteDataReader = SQLiteCommand.ExecuteReader();
										if(SQLiteDataReader.Read())
										{
											//Antwortvariable befüllen
											try
											{
												returnValue = SQLiteDataReader.GetInt64(0);
											}
											catch(Exception ex)
											{
												//Fehler aufgetreten
												StackTrace ST = new StackTrace(true);
												string str_ErrorString;
												str_ErrorString = "Function: " + ST.GetFrame(0).GetMethod().ToString() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
												ErrorLogging.EventLogging.WriteEventLog(str_ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error );
												// As in the other overload, a failed conversion
												// yields 0, not -1.
												returnValue = 0;
											}
										}
										SQLiteDataReader.Close();
									}
								}
								catch(Exception ex)
								{
									StackTrace ST = new StackTrace(true);
									string str_ErrorString;
									str_ErrorString = "Function: " + ST.GetFrame(0).GetMethod().ToString() + "in File: " + ST.GetFrame(0).GetFileName() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
									ErrorLogging.EventLogging.WriteEventLog(str_ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error );
									MessageBox.Show(str_ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								}
								#endregion
								break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				StackTrace ST = new StackTrace(true);
				string str_ErrorString;
				str_ErrorString = "Function: " + ST.GetFrame(0).GetMethod().ToString() + "in File: " + ST.GetFrame(0).GetFileName() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
				ErrorLogging.EventLogging.WriteEventLog(str_ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error );
				MessageBox.Show(str_ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			// -1 means no count was obtained; 0 means either no recordings or a failed conversion.
			return returnValue;
		}
	}
}
