/*
 * Reads sensor data from the configured database for the partial UniversalDataBaseConnection
 * class: a row count and a list of display strings for the SensorListe table. Both methods return
 * -1 until the class field _b_WasDataBaseInitialized is true, then branch on db_DataBaseType, and
 * the SQLite case is where the query runs. GetSensorCount goes through OpenDataBase and the shared
 * SQLite connection, transaction, command and reader fields. GetSensorNames builds its own
 * connection from ConnectionString and stores it in the shared connection field. Failures are
 * written to the event log, usually shown in a modal message box, and the method then returns
 * whatever result it had reached.
 */
using System;
using System.Diagnostics;

using System.Data;
using System.Data.Sql;
using System.Data.Odbc;
using System.Data.SqlClient;

using System.Reflection;
using System.IO;

using System.Windows.Forms;

using System.Data.SQLite;

using EASYBUSCommands;
using EASYBUSFunctions;

using NeedfulThings;

using ErrorLogging;

using XML_Helper;

namespace UniversalDataBaseConnection
{
	public partial class UniversalDataBaseConnection
	{
		/// <summary>
		/// counts the sensors stored in the database
		/// </summary>
		/// <returns></returns>
		public long GetSensorCount()
		{
			// -1 is returned when the database was never initialized, when OpenDataBase reports
			// anything but a correct open, or when the SQLite query throws before a count is read.
			long l_ReturnValue = -1;
			ErrorReport.ProgrammErrors ProgramError;

			try
			{
				// While _b_WasDataBaseInitialized is false, no database work is attempted and -1
				// is returned.
				if (_b_WasDataBaseInitialized == true)
				{
					// if the db access was opend correctly
					ProgramError = OpenDataBase();
					// OpenDataBase must report ERR_SensorDB_WasOpened_Correctly; any other code
					// skips the whole switch and the method returns -1.
					if (ProgramError == ErrorReport.ProgrammErrors.ERR_SensorDB_WasOpened_Correctly)
					{
						try
						{
							// db_DataBaseType picks the branch; the SQLite case below is where the
							// count is queried, and a type that matches no case falls to default,
							// leaving -1.
							switch (db_DataBaseType)
							{
								case DataBaseType.MSAccess:
								{
									try
									{
										if (ODBCConnection.State == System.Data.ConnectionState.Open)
										{

										}
									}
									catch (Exception ex)
									{
										// StackTrace(true) captures file and line data when debug
										// symbols are available; frame 0 is this method, so the
										// text names GetSensorCount and the line where the trace
										// was built, not where the exception arose.
										StackTrace st = new StackTrace(true);
										string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

										EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
										// MessageBox.Show is modal, so the calling thread waits
										// here until the user clicks OK; the exception is then
										// swallowed and the current result is returned.
										MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}

									break;
								}
								case DataBaseType.MSSQLServer:
								{
									try
									{

									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

										EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
										MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									break;
								}
								case DataBaseType.MySQL:
								{
									try
									{

									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

										EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
										MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									break;
								}
								case DataBaseType.PostgreSQL:
								{
									try
									{
									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

										EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
										MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									break;
								}
								case DataBaseType.SQLite:
								{
									try
									{
										// check connection
										if (SQLiteConnection.State == ConnectionState.Open)
										{
											// Initialize
											SQLiteCommand = new SQLiteCommand();

											//Assigning Connection and Transaction
											SQLiteCommand.Transaction = SQLiteTransaction;
											// The command reuses the shared SQLiteTransaction
											// field, so the count runs inside whatever transaction
											// that field currently holds.
											SQLiteCommand.Connection = SQLiteConnection;

											// count line number in SensorenTabelle
											string SampleCmd = "SELECT COUNT (*) FROM SensorListe";
											// COUNT(*) yields exactly one row whenever the query
											// succeeds, so an empty table gives 0 rather than -1.
											SQLiteCommand.CommandText = SampleCmd;
											
											SQLiteDataReader = SQLiteCommand.ExecuteReader();

											if (SQLiteDataReader.Read() == true)
											{
												try
												{
													// SQLite returns the count as a 64-bit integer, read
													// by position with GetInt64; a table of 12 sensors
													// makes the method return 12.
													l_ReturnValue = (long)SQLiteDataReader.GetInt64(0);
												}
												catch (Exception ex)
												{
													StackTrace st = new StackTrace(true);
													// This handler leaves out the file name and shows no
													// dialog, so a failed read only reaches the event
													// log.
													string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

													EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);

													// A failed read is reported as 0, the same value an
													// empty table gives.
													l_ReturnValue = 0;
												}
											}

											//Closing the reader
											SQLiteDataReader.Close();
										}
									}
									catch (Exception ex)
									{
										StackTrace st = new StackTrace(true);
										string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

										EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
										MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									break;
								}
								default:
								{
									break;
								}
							}
						}
						catch (Exception ex)
						{
							StackTrace st = new StackTrace(true);
							string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

							EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
							MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Each nested catch logs and shows the error itself, so an exception is reported
				// by the innermost catch around it and is never rethrown to the caller.
				StackTrace st = new StackTrace(true);
				string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

				EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
				MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			return l_ReturnValue;
		}

		/// <summary>
		/// Fills AvailableSensors with one display string per row of SensorListe and returns the
		/// number of rows read, or -1 when the database is not initialized or the SQLite read
		/// fails. AvailableSensors starts as an empty array, so callers always get a non-null
		/// array; after a failure inside the loop it holds only the rows processed so far.
		/// </summary>
		public long GetSensorNames(out string[] AvailableSensors)
		{
			AvailableSensors = new string[0];

			System.Data.DataTable dtbl_SensorenTabelle = new System.Data.DataTable();
			DataSet ds_DataSet = new DataSet();

			long l_Return = -1;

			try
			{
				// Unlike GetSensorCount, this method does not call OpenDataBase; the SQLite case
				// opens and closes a connection of its own.
				if (_b_WasDataBaseInitialized == true)
				{
					try
					{
						switch (db_DataBaseType)
						{
							case DataBaseType.MSAccess:
							{
								try
								{
									if (ODBCConnection.State == System.Data.ConnectionState.Open)
									{

									}
								}
								catch (Exception ex)
								{
									StackTrace st = new StackTrace(true);
									string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

									EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
									MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								}

								break;
							}
							case DataBaseType.MSSQLServer:
							{
								try
								{

								}
								catch (Exception ex)
								{
									StackTrace st = new StackTrace(true);
									string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

									EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
									MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								}
								break;
							}
							case DataBaseType.MySQL:
							{
								try
								{

								}
								catch (Exception ex)
								{
									StackTrace st = new StackTrace(true);
									string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

									EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
									MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								}
								break;
							}
							case DataBaseType.PostgreSQL:
							{
								break;
							}
							case DataBaseType.SQLite:
							{
								try
								{
									// Tabs in the connection string become spaces before it is
									// parsed. The new connection replaces the shared
									// SQLiteConnection field, so other methods using that field
									// see this connection afterwards.
									SQLiteConnection = new SQLiteConnection(this.ConnectionString.Replace("\t", " "));

									// Fill Tabel
									SQLiteDataAdapter = new SQLiteDataAdapter("SELECT * FROM SensorListe", SQLiteConnection);
									// Errors while loading rows raise FillError, which is handled
									// by SQLiteDataAdapter_FillError.
									SQLiteDataAdapter.FillError += new System.Data.FillErrorEventHandler(SQLiteDataAdapter_FillError);

									ds_DataSet = new DataSet();
									// The DataSet name and the table name passed to Fill are both
									// SensorListe, so the filled table can be reached by that name
									// as well as by index 0.
									ds_DataSet.DataSetName = "SensorListe";

									// The connection is open only around the Fill call; all later
									// reads come from the in-memory DataSet.
									SQLiteConnection.Open();

									// Add Sql query result to dataset. 
									SQLiteDataAdapter.Fill(ds_DataSet, "SensorListe");

									SQLiteConnection.Close();

									int RowCount = 0;

									// Tables[0] is the table just filled, since the DataSet is new
									// and Fill adds one table. Columns are read by position: 0 is
									// the sensor index, 1 the sensor type number and 2 the value
									// shown after the Adresse label.
									foreach (DataRow row in ds_DataSet.Tables[0].Rows)
									{
										// A NULL in column 1 or 2 makes the Convert call throw,
										// which ends the loop in the catch below with l_Return
										// still -1.
										RowCount++;

										//Ns:
										int SensorTyp = Convert.ToInt32(row.ItemArray[1]);
										string StrNs;
										// Looks up the localized text for the Adresse key in
										// XMLPathAndFileName, using SystemLanguage as the
										// language.
										XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Adresse", SystemLanguage.ToString(), out StrNs);

										// Rs:
										short RS = Convert.ToInt16(row.ItemArray[2]);

										// The array grows by one slot per row; GetType writes the
										// text for the sensor type number into the new last slot,
										// and that text becomes the tail of the combined string
										// built below.
										Array.Resize(ref AvailableSensors, AvailableSensors.Length + 1);
										EASYBUSFunctions.Functions.GetType(SensorTyp, out AvailableSensors[AvailableSensors.Length - 1]);

										string StrSensorIndex;
										XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "SensorIndex", SystemLanguage.ToString(), out StrSensorIndex);
										StrSensorIndex = StrSensorIndex + ": ";

										// Example: a row (4, 7, 2) gives the SensorIndex label,
										// then ": 4 ", the ID string for type 7, " - ", the
										// Adresse label, ": 2 - " and finally the type text from
										// GetType.
										AvailableSensors[AvailableSensors.Length - 1] = StrSensorIndex
														+ row.ItemArray[0]
														+ " "
														+ EASYBUSFunctions.Conversions.GetIDNumberAsString(SensorTyp)
														+ " - "
														+ StrNs
														+ ": "
														+ RS.ToString()
														+ " - "
														+ AvailableSensors[AvailableSensors.Length - 1];
									}

									// RowCount equals AvailableSensors.Length here, since each row
									// adds exactly one slot.
									l_Return = RowCount;
								}
								catch (Exception ex)
								{
									StackTrace st = new StackTrace(true);
									string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

									EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
									MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								}
								break;
							}
							default:
							{
								break;
							}
						}
					}
					catch (Exception ex)
					{
						StackTrace st = new StackTrace(true);
						string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

						EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
						MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}
			}
			catch (Exception ex)
			{
				StackTrace st = new StackTrace(true);
				string str_FunctionName = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

				EventLogging.WriteEventLog(str_FunctionName + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
				MessageBox.Show(str_FunctionName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			return l_Return;
		}
	}
}
