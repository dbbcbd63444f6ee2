/*
 * Copies the recorded measurements of each requested module from a SQLite database into a DataSet,
 * one table per tag, and updates each tag's metadata on the way. For each tag, GetDataSet rebuilds
 * a scratch table DummyMesswerte and copies the matching Messwerten rows into it. It then shifts
 * their times to local time, rewrites error rows, and brackets the data with two marker rows. Next
 * it reads sensor and recording metadata into the tag, then fills the scratch table into the
 * output DataSet. The scratch table and the connection, command, reader and adapter fields are
 * shared by every step and every iteration, so each tag's steps must finish, in this order, before
 * the next tag starts. Failures are written to the event log, and some are also shown in a message
 * box.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.SQLite;
using ErrorLogging;
using EASYBUSFunctions;
using static EBS20MGlobals.EASYBUSNavigationPanel;
using EBS20MGlobals;
using EASYBUSCommands;
using ManagedEASYBus.MessageChain;
using ManagedEASYBus;
using UniversalDataBaseConnection;

namespace UniversalDataBaseConnection {
	public partial class UniversalDataBaseConnection {
		#region Methoden

		#region Public

		/// <summary>
		/// Gibt den gewünschten Datensatz einer angeschlossenen Datenbank zurück
		/// </summary>
		/// <param name="ref_ModuleTag">Das durch den Aufruf betroffene Modul</param>
		/// <returns>true, wenn die Daten aus der SQLite Datenbank gelesen wurden</returns>
		public bool GetDataSet(ref cl_Tag[] ref_ModuleTag, out DataSet out_DataSet, out DateTime[] out_dt_StartZeit, out DateTime[] out_dt_StoppZeit) {
			#region Parameter
			// Als Returnwert
			out_dt_StartZeit = new DateTime[ref_ModuleTag.Length];
			// The out arrays and the DataSet are created before any try block, so callers always
			// get objects sized to the tag array even when the method returns false early. Their
			// entries keep default DateTime values unless the SQLite loop overwrites them.
			out_dt_StoppZeit = new DateTime[ref_ModuleTag.Length];
			out_DataSet = new DataSet();
			#endregion
			#region Code
			try {
				#region Initialisierung

				#region Datenbank
				// When the connection was never initialized, nothing is read and execution falls
				// through to the final return false with the empty outputs created above.
				if (_b_WasDataBaseInitialized == true) {
					// Fehlerbehandlung

					#region Try-Catch Block
					try {
						// Führt den Inhalt jenach Datenbanktyp aus
						switch (db_DataBaseType) {
							case DataBaseType.MSAccess:
									#region Try-Catch Block
								try {
									if (ODBCConnection.State == ConnectionState.Open) {
									}
								} catch (Exception ex) {
									StackTrace lr_Stacktrace = new StackTrace(true);
									string ls_Function = "Function: " +
										lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
										"in File: " +
										lr_Stacktrace.GetFrame(0).GetFileName() +
										" in Line: " +
										lr_Stacktrace.GetFrame(0).GetFileLineNumber();

									EventLogging.WriteEventLog(ls_Function + " failed...\n",
																Assembly.GetExecutingAssembly(),
																ex,
																EventLogEntryType.Error);

									MessageBox.Show(ls_Function + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(),
															  "Error Message",
															  MessageBoxButtons.OK,
															  MessageBoxIcon.Exclamation);
								}
								break;
									#endregion
							case DataBaseType.MSSQLServer:
									#region Try-Catch Block
								try {
								} catch (Exception ex) {
									StackTrace lr_Stacktrace = new StackTrace(true);
									string ls_Function = "Function: " +
										lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
										"in File: " +
										lr_Stacktrace.GetFrame(0).GetFileName() +
										" in Line: " +
										lr_Stacktrace.GetFrame(0).GetFileLineNumber();

									EventLogging.WriteEventLog(ls_Function + " failed...\n",
																Assembly.GetExecutingAssembly(),
																ex,
																EventLogEntryType.Error);

									MessageBox.Show(ls_Function + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(),
															  "Error Message",
															  MessageBoxButtons.OK,
															  MessageBoxIcon.Exclamation);
								}
								break;
									#endregion
							case DataBaseType.MySQL:
									#region Try-Catch Block
								try {
								} catch (Exception ex) {
									StackTrace lr_Stacktrace = new StackTrace(true);
									string ls_Function = "Function: " +
										lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
										"in File: " +
										lr_Stacktrace.GetFrame(0).GetFileName() +
										" in Line: " +
										lr_Stacktrace.GetFrame(0).GetFileLineNumber();

									EventLogging.WriteEventLog(ls_Function + " failed...\n",
																Assembly.GetExecutingAssembly(),
																ex,
																EventLogEntryType.Error);

									MessageBox.Show(ls_Function + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(),
															  "Error Message",
															  MessageBoxButtons.OK,
															  MessageBoxIcon.Exclamation);
								}
								break;
									#endregion
							case DataBaseType.PostgreSQL:
									#region Try-Catch Block
								try {
								} catch (Exception ex) {
									StackTrace lr_Stacktrace = new StackTrace(true);
									string ls_Function = "Function: " +
										lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
										"in File: " +
										lr_Stacktrace.GetFrame(0).GetFileName() +
										" in Line: " +
										lr_Stacktrace.GetFrame(0).GetFileLineNumber();

									EventLogging.WriteEventLog(ls_Function + " failed...\n",
																Assembly.GetExecutingAssembly(),
																ex,
																EventLogEntryType.Error);

									MessageBox.Show(ls_Function + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(),
															  "Error Message",
															  MessageBoxButtons.OK,
															  MessageBoxIcon.Exclamation);
								}
								break;
									#endregion
							// Only the SQLite branch fills the outputs. It returns true only when the
							// connection block has run without an error; if a channel failed inside it,
							// the error is logged and false is returned.
							case DataBaseType.SQLite:
									#region Try-Catch Block
								// This try is the outer guard of the SQLite branch. If something
								// escapes it, such as an exception from SQLiteConnection.Close,
								// the error is logged and shown, the switch breaks, and the method
								// ends with return false.
								try {

									bool deleted = false;
									// Set only by the catch that ends the connection block. It
									// decides the return value once the connection has been
									// closed.
									bool b_ReadFailed = false;
									try {
										#region ConnectionString erstellen
										// Tab characters in the stored connection string are
										// turned into spaces before the connection is built and
										// opened.
										SQLiteConnection = new SQLiteConnection(ConnectionString.Replace("\t", " "));

										SQLiteConnection.Open();
										#endregion

										#region Wenn Verbindung aufgebaut, Tabelle löschen, sonst überspringen
										// If Open does not leave the connection in the Open state,
										// the loop is skipped and no error is raised. The method
										// then still returns true, with an empty DataSet and
										// default times.
										if (SQLiteConnection.State == ConnectionState.Open) {
											SQLiteCommand = new SQLiteCommand();

											SQLiteCommand.Connection = SQLiteConnection;

											// count is the last valid index and the loop runs
											// inclusive. For 3 tags that means i = 0, 1, 2. For an
											// empty tag array count is -1 and the loop body never
											// runs.
											int count = (ref_ModuleTag.Length - 1);

											for (int i = 0; i <= count; i++) {
												// Fallback times in UTC, two minutes and one minute
												// before now. They stay in place only if no
												// Aufzeichnungen row is found for this tag further
												// down.
												out_dt_StartZeit[i] = DateTime.UtcNow.AddMinutes(-2);
												out_dt_StoppZeit[i] = DateTime.UtcNow.AddMinutes(-1);

												// Löscht die DummyMesswerten Tabelle, es sei dann spiegelt die nicht vorhandene Tabelle rückmalung
													#region Datatabel anlegen, wenn vorhanden DROP vorher
												try {
													if (SQLiteConnection.State == ConnectionState.Open) {
														SQLiteCommand = new SQLiteCommand();
														SQLiteCommand.Connection = SQLiteConnection;

														SQLiteCommand.CommandText = "DROP TABLE DummyMesswerte";
														SQLiteCommand.ExecuteNonQuery();
													}
												} catch (Exception ex) {
													StackTrace lr_Stacktrace = new StackTrace(true);
													string ls_Function = "Function: " +
														lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
														" in Line: " +
														lr_Stacktrace.GetFrame(0).GetFileLineNumber();

													EventLogging.WriteEventLog(ls_Function + " failed...\n",
																				Assembly.GetExecutingAssembly(),
																				ex,
																				EventLogEntryType.Error);
												} finally {
													if (SQLiteConnection.State == ConnectionState.Open) {
														// This command object, created in the finally block,
														// is the one the following INSERT and
														// time-correction UPDATE run on.
														SQLiteCommand = new SQLiteCommand();
														SQLiteCommand.Connection = SQLiteConnection;

														SQLiteCommand.CommandText = "CREATE TABLE DummyMesswerte ( Zeit DATETIME, Messwert FLOAT, SystemStatus INTEGER, FehlerCode INTEGER )";
														SQLiteCommand.ExecuteNonQuery();

														deleted = true;
													}
												}
												#endregion

												#region Daten Kopieren
												//Formatierung : (Tabelle.Feld)
												SQLiteCommand.CommandText = "INSERT INTO DummyMesswerte ( Zeit, Messwert, FehlerCode, SystemStatus) SELECT Zeit, FloatValue, FehlerCode, SystemStatus FROM Messwerten WHERE ModulIndex = @ModulIndex AND Aufzeichnung = @Aufzeichnung";
												SQLiteCommand.Parameters.AddWithValue("@ModulIndex", ref_ModuleTag[i].ModuleProperties.ModuleIndexInDatabase);
												SQLiteCommand.Parameters.AddWithValue("@Aufzeichnung", ref_ModuleTag[i].ModuleProperties.AufzeichnungsIndexInDatabase);
												SQLiteCommand.ExecuteNonQuery();
												// The parameters are cleared so the time-correction
												// UPDATE below, which runs on the same command,
												// carries no leftover parameters.
												SQLiteCommand.Parameters.Clear();
												#endregion

												#region Zeitkorrektur
												// Datenbank Überprüfung : Datenbank kann auch andere Zeiten i.e. DailyLocalTime
												try {
													// SQLite's datetime(Zeit) and datetime(Zeit,
													// 'localtime') turn each stored time into local
													// clock time, and REPLACE swaps that part inside the
													// stored text. For example, on a machine at UTC+2 a
													// stored 10:00:00 becomes 12:00:00. A failure here
													// is logged and shown, but the loop goes on with
													// uncorrected times.
													SQLiteCommand.CommandText = "UPDATE DummyMesswerte SET Zeit = REPLACE(CAST(Zeit AS varchar), CAST(datetime(Zeit) AS varchar), CAST(datetime(Zeit, 'localtime') AS varchar))";
													SQLiteCommand.ExecuteNonQuery();
												} catch (Exception ex) {
													StackTrace lr_Stacktrace = new StackTrace(true);
													string ls_Function = "Function: " +
														lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
														" in Line: " +
														lr_Stacktrace.GetFrame(0).GetFileLineNumber();

													EventLogging.WriteEventLog(ls_Function + " failed...\n",
																				Assembly.GetExecutingAssembly(),
																				ex,
																				EventLogEntryType.Error);

													MessageBox.Show(ls_Function + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(),
																			  "Error Message",
																			  MessageBoxButtons.OK,
																			  MessageBoxIcon.Exclamation);
												}
												#endregion

												#region Fehlercodegebundene Überschreibung SystemStatus
												SQLiteCommand = new SQLiteCommand();
												SQLiteCommand.Connection = SQLiteConnection;
												// For rows with FehlerCode -36, the value column is
												// copied into SystemStatus. This must run before the
												// next UPDATE, which overwrites Messwert on every
												// negative error code. Swapping the two would copy
												// the sentinel value instead of the real one.
												SQLiteCommand.CommandText = "UPDATE DummyMesswerte SET SystemStatus = Messwert WHERE FehlerCode = -36";
												SQLiteCommand.ExecuteNonQuery();
												#endregion

												#region Fehlercodegebundene Überschreibung Messwert
												SQLiteCommand = new SQLiteCommand();
												SQLiteCommand.Connection = SQLiteConnection;
												// Every row with a negative error code gets the
												// sentinel value -999999.999999 in place of its
												// measurement.
												SQLiteCommand.CommandText = "UPDATE DummyMesswerte SET Messwert = -999999.999999 WHERE FehlerCode < 0";
												SQLiteCommand.ExecuteNonQuery();
												#endregion

												#region Erstelle Fehler DatumsDummy
												SQLiteCommand = new SQLiteCommand();
												DateTime msgDataBaseMaxTime = DateTime.UtcNow;
												SQLiteCommand.Connection = SQLiteConnection;

												// Reads the latest time in the scratch table. The
												// marker row derived from it is set 5 seconds later,
												// so a last row at 12:00:00 gives a marker at
												// 12:00:05.
												SQLiteCommand.CommandText = "SELECT MAX(Zeit) FROM DummyMesswerte ";

												SQLiteDataReader = SQLiteCommand.ExecuteReader();
												bool b_HasMaxTime = false;
												if (SQLiteDataReader.Read()) {
													try {
														try {
															// MAX on an empty table yields NULL, which converts
															// to an empty string here. In that case b_HasMaxTime
															// stays false and no end marker is inserted.
															if (SQLiteDataReader.GetValue(0).ToString() != "") {
																msgDataBaseMaxTime = SQLiteDataReader.GetDateTime(0).AddSeconds(5);
																b_HasMaxTime = true;
															}
														} catch (Exception ex) {
															StackTrace lr_Stacktrace = new StackTrace(true);
															string ls_Function = "Function: " +
																lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
																" in Line: " +
																lr_Stacktrace.GetFrame(0).GetFileLineNumber();

															EventLogging.WriteEventLog(ls_Function + " failed...\n",
																						Assembly.GetExecutingAssembly(),
																						ex,
																						EventLogEntryType.Error);

															MessageBox.Show(ls_Function + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(),
																					  "Error Message",
																					  MessageBoxButtons.OK,
																					  MessageBoxIcon.Exclamation);
														}
													} finally {
														SQLiteDataReader.Close();
													}
												}

												SQLiteCommand = new SQLiteCommand();
												DateTime msgDataBaseMinTime = DateTime.UtcNow;
												SQLiteCommand.Connection = SQLiteConnection;
												// Same as the MAX query, but for the earliest time,
												// shifted 5 seconds back. A first row at 08:00:00
												// gives a start marker at 07:59:55.
												// msgDataBaseMinTime stays at UTC now when no time
												// was found.
												SQLiteCommand.CommandText = "SELECT MIN(Zeit) FROM DummyMesswerte ";

												SQLiteDataReader = SQLiteCommand.ExecuteReader();
												bool b_HasMinTime = false;
												if (SQLiteDataReader.Read()) {
													try {
														try {
															if (SQLiteDataReader.GetValue(0).ToString() != "") {
																msgDataBaseMinTime = SQLiteDataReader.GetDateTime(0).AddSeconds(-5);
																b_HasMinTime = true;
															}
														} catch (Exception ex) {
															StackTrace lr_Stacktrace = new StackTrace(true);
															string ls_Function = "Function: " +
																lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
																" in Line: " +
																lr_Stacktrace.GetFrame(0).GetFileLineNumber();

															EventLogging.WriteEventLog(ls_Function + " failed...\n",
																						Assembly.GetExecutingAssembly(),
																						ex,
																						EventLogEntryType.Error);

															MessageBox.Show(ls_Function + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(),
																					  "Error Message",
																					  MessageBoxButtons.OK,
																					  MessageBoxIcon.Exclamation);
														}
													} finally {
														SQLiteDataReader.Close();
													}
												}

												SQLiteCommand.Connection = SQLiteConnection;
												// One command inserts both marker rows. Parameters
												// are addressed by position, so index 0 is @Zeit, 1
												// is @Messwert, 2 is @SystemStatus and 3 is
												// @FehlerCode, and the add order must match.
												SQLiteCommand.CommandText = "INSERT INTO DummyMesswerte (Zeit, Messwert, SystemStatus, FehlerCode) VALUES (@Zeit, @Messwert, @SystemStatus, @FehlerCode);";
												SQLiteCommand.Parameters.Add("@Zeit", DbType.DateTime);
												SQLiteCommand.Parameters.Add("@Messwert", DbType.Double);
												SQLiteCommand.Parameters.Add("@SystemStatus", DbType.Int32);
												SQLiteCommand.Parameters.Add("@FehlerCode", DbType.Int32);

												SQLiteCommand.Parameters[0].Value = msgDataBaseMinTime;
												// Marker rows carry the same sentinel measurement as
												// error rows, with status and error code 0.
												SQLiteCommand.Parameters[1].Value = -999999.999999;
												SQLiteCommand.Parameters[2].Value = 0;
												SQLiteCommand.Parameters[3].Value = 0;

												// The start marker is inserted only when a minimum
												// time was actually read. An insert failure is only
												// logged.
												if (b_HasMinTime == true) {
													try {
														SQLiteCommand.ExecuteNonQuery();
													} catch (Exception ex) {
														StackTrace lr_Stacktrace = new StackTrace(true);
														string ls_Function = "Function: " +
															lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
															" in Line: " +
															lr_Stacktrace.GetFrame(0).GetFileLineNumber();

														EventLogging.WriteEventLog(ls_Function + " failed...\n",
																					Assembly.GetExecutingAssembly(),
																					ex,
																					EventLogEntryType.Error);
													}
												}

												// Only the time changes for the end marker. The
												// sentinel, status and error code values set above
												// are reused unchanged.
												SQLiteCommand.Parameters[0].Value = msgDataBaseMaxTime;

												if (b_HasMaxTime == true) {
													try {
														SQLiteCommand.ExecuteNonQuery();
													} catch (Exception ex) {
														StackTrace lr_Stacktrace = new StackTrace(true);
														string ls_Function = "Function: " +
															lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
															" in Line: " +
															lr_Stacktrace.GetFrame(0).GetFileLineNumber();

														EventLogging.WriteEventLog(ls_Function + " failed...\n",
																					Assembly.GetExecutingAssembly(),
																					ex,
																					EventLogEntryType.Error);
													}
												}
												#endregion

												#region Metadaten Prüfen
												SQLiteCommand = new SQLiteCommand();
												SQLiteCommand.Transaction = SQLiteTransaction;
												SQLiteCommand.Connection = SQLiteConnection;
												// Index is quoted because it is an SQL keyword. Only
												// the first matching SensorListe row is read. It
												// sets the tag's display unit, measurement type and
												// ID number.
												SQLiteCommand.CommandText = "SELECT Einheit, MessArt, IDNummer FROM SensorListe WHERE \"Index\" = @ModulIndex";
												SQLiteCommand.Parameters.AddWithValue("@ModulIndex", ref_ModuleTag[i].ModuleProperties.ModuleIndexInDatabase);

												SQLiteDataReader = SQLiteCommand.ExecuteReader();
												if (SQLiteDataReader.Read()) {
													try {
														// The typed getters throw if the stored column types
														// differ. The catch only logs, so fields read before
														// the failing one keep their new values and the rest
														// keep their old ones.
														ref_ModuleTag[i].ModuleProperties.AnzeigeMessEinheit = SQLiteDataReader.GetInt16(0);
														ref_ModuleTag[i].ModuleProperties.AnzeigeMessArt = SQLiteDataReader.GetInt16(1);
														ref_ModuleTag[i].ModuleProperties.IDNumber = SQLiteDataReader.GetInt64(2);
													} catch (Exception ex) {
														StackTrace lr_Stacktrace = new StackTrace(true);
														string ls_Function = "Function: " +
															lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
															" in Line: " +
															lr_Stacktrace.GetFrame(0).GetFileLineNumber();

														EventLogging.WriteEventLog(ls_Function + " failed...\n",
																					Assembly.GetExecutingAssembly(),
																					ex,
																					EventLogEntryType.Error);
													}
												}
												// The reader must be closed before the next command
												// is run on the same connection.
												SQLiteDataReader.Close();


												SQLiteCommand = new SQLiteCommand();
												SQLiteCommand.Transaction = SQLiteTransaction;
												SQLiteCommand.Connection = SQLiteConnection;
												// Reads the alarm limits, decimal point, recording
												// start and stop times, name and cycle time for this
												// module and recording. The results go into the tag
												// and into the out time arrays.
												SQLiteCommand.CommandText = "SELECT MinAlarm, MaxAlarm, DezimalPunkt, StartZeit, StoppZeit, Bezeichner, CycleTime FROM Aufzeichnungen WHERE ModulIndex = @ModulIndex AND Aufzeichnung = @Aufzeichnung";
												SQLiteCommand.Parameters.AddWithValue("@ModulIndex", ref_ModuleTag[i].ModuleProperties.ModuleIndexInDatabase);
												SQLiteCommand.Parameters.AddWithValue("@Aufzeichnung", ref_ModuleTag[i].ModuleProperties.AufzeichnungsIndexInDatabase);

												SQLiteDataReader = SQLiteCommand.ExecuteReader();
												if (SQLiteDataReader.Read()) {
													try {
														// Each column is read in its own try, so one bad or
														// NULL value does not stop the others. Failures are
														// logged, and some columns get a fallback value.
														try {
															ref_ModuleTag[i].ModuleProperties.MinAlarm = SQLiteDataReader.GetDouble(0);
														} catch (Exception ex) {
															StackTrace lr_Stacktrace = new StackTrace(true);
															string ls_Function = "Function: " +
																lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
																" in Line: " +
																lr_Stacktrace.GetFrame(0).GetFileLineNumber();

															EventLogging.WriteEventLog(ls_Function + " failed...\n",
																						Assembly.GetExecutingAssembly(),
																						ex,
																						EventLogEntryType.Error);
														}

														try {
															ref_ModuleTag[i].ModuleProperties.MaxAlarm = SQLiteDataReader.GetDouble(1);
														} catch (Exception ex) {
															StackTrace lr_Stacktrace = new StackTrace(true);
															string ls_Function = "Function: " +
																lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
																" in Line: " +
																lr_Stacktrace.GetFrame(0).GetFileLineNumber();

															EventLogging.WriteEventLog(ls_Function + " failed...\n",
																						Assembly.GetExecutingAssembly(),
																						ex,
																						EventLogEntryType.Error);
														}

														try {
															ref_ModuleTag[i].ModuleProperties.AnzeigeDecimalPointPosition = SQLiteDataReader.GetInt16(2);
														} catch (Exception ex) {
															StackTrace lr_Stacktrace = new StackTrace(true);
															string ls_Function = "Function: " +
																lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
																" in Line: " +
																lr_Stacktrace.GetFrame(0).GetFileLineNumber();

															EventLogging.WriteEventLog(ls_Function + " failed...\n",
																						Assembly.GetExecutingAssembly(),
																						ex,
																						EventLogEntryType.Error);
														}

														try {
															out_dt_StartZeit[i] = SQLiteDataReader.GetDateTime(3);
														} catch (Exception ex) {
															// When StartZeit cannot be read, the start time
															// falls back to the padded earliest measurement
															// time, or to UTC now if there was none.
															out_dt_StartZeit[i] = msgDataBaseMinTime;
															StackTrace lr_Stacktrace = new StackTrace(true);
															string ls_Function = "Function: " +
																lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
																" in Line: " +
																lr_Stacktrace.GetFrame(0).GetFileLineNumber();

															EventLogging.WriteEventLog(ls_Function + " failed...\n",
																						Assembly.GetExecutingAssembly(),
																						ex,
																						EventLogEntryType.Error);
														}

														try {
															out_dt_StoppZeit[i] = SQLiteDataReader.GetDateTime(4);
														} catch (Exception ex) {
															// Likewise, the stop time falls back to the padded
															// latest measurement time, or to UTC now.
															out_dt_StoppZeit[i] = msgDataBaseMaxTime;
															StackTrace lr_Stacktrace = new StackTrace(true);
															string ls_Function = "Function: " +
																lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
																" in Line: " +
																lr_Stacktrace.GetFrame(0).GetFileLineNumber();

															EventLogging.WriteEventLog(ls_Function + " failed...\n",
																						Assembly.GetExecutingAssembly(),
																						ex,
																						EventLogEntryType.Error);
														}

														try {
															ref_ModuleTag[i].ModuleProperties.ModuleName = SQLiteDataReader.GetString(5);
														} catch (Exception ex) {
															StackTrace lr_Stacktrace = new StackTrace(true);
															string ls_Function = "Function: " +
																lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
																" in Line: " +
																lr_Stacktrace.GetFrame(0).GetFileLineNumber();

															EventLogging.WriteEventLog(ls_Function + " failed...\n",
																						Assembly.GetExecutingAssembly(),
																						ex,
																						EventLogEntryType.Error);

															// An unreadable name becomes an empty string rather
															// than keeping the value from before this call.
															ref_ModuleTag[i].ModuleProperties.ModuleName = "";
														}

														try {
															ref_ModuleTag[i].ModuleProperties.CycleTime = SQLiteDataReader.GetDouble(6);
														} catch (Exception ex) {
															StackTrace lr_Stacktrace = new StackTrace(true);
															string ls_Function = "Function: " +
																lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
																" in Line: " +
																lr_Stacktrace.GetFrame(0).GetFileLineNumber();

															EventLogging.WriteEventLog(ls_Function + " failed...\n",
																						Assembly.GetExecutingAssembly(),
																						ex,
																						EventLogEntryType.Error);

															// An unreadable cycle time is replaced by 2500.
															ref_ModuleTag[i].ModuleProperties.CycleTime = 2500;
														}
													} catch (Exception ex) {
														StackTrace lr_Stacktrace = new StackTrace(true);
														string ls_Function = "Function: " +
															lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
															" in Line: " +
															lr_Stacktrace.GetFrame(0).GetFileLineNumber();

														EventLogging.WriteEventLog(ls_Function + " failed...\n",
																					Assembly.GetExecutingAssembly(),
																					ex,
																					EventLogEntryType.Error);

														MessageBox.Show(ls_Function + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(),
																				  "Error Message",
																				  MessageBoxButtons.OK,
																				  MessageBoxIcon.Exclamation);
													}
												}
												SQLiteDataReader.Close();
												#endregion

												// The adapter reads the whole scratch table, which
												// now holds this tag's rows plus up to two marker
												// rows. Fill errors are raised to
												// SQLiteDataAdapter_FillError.
												SQLiteDataAdapter = new SQLiteDataAdapter("SELECT * FROM DummyMesswerte", SQLiteConnection);
												SQLiteDataAdapter.FillError += new FillErrorEventHandler(SQLiteDataAdapter_FillError);

												// Set again on every pass, always with the same
												// value.
												out_DataSet.DataSetName = "Messwerten";
												string tableString = Functions.GetMeasurmentString(ref_ModuleTag[i].ModuleProperties.AnzeigeMessArt, Sprache.English);
												tableString = "ID:" + ref_ModuleTag[i].ModuleProperties.IDNumber;
												// The table name is built from the last two
												// assignments plus the ID line. Recording 1, module
												// 3 and ID 42 give
												// "AufzeichnungsIndex:1\r\nModulIndex:3\r\nID:42".
												// Tags with the same three values fill rows into the
												// same DataTable.
												tableString = "ModulIndex:" + ref_ModuleTag[i].ModuleProperties.ModuleIndexInDatabase + "\r\n" + tableString;
												tableString = "AufzeichnungsIndex:" + ref_ModuleTag[i].ModuleProperties.AufzeichnungsIndexInDatabase + "\r\n" + tableString;
												SQLiteDataAdapter.Fill(out_DataSet, tableString);
											}
										}
										#endregion
									} catch (Exception ex) {
										// Any exception from the connection block aborts the
										// remaining tags. It is logged and shown, and it marks the
										// read as failed. Tables already filled for earlier tags
										// stay in the DataSet.
										StackTrace lr_Stacktrace = new StackTrace(true);
										string ls_Function = "Function: " +
											lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
											"in File: " +
											lr_Stacktrace.GetFrame(0).GetFileName() +
											" in Line: " +
											lr_Stacktrace.GetFrame(0).GetFileLineNumber();

										EventLogging.WriteEventLog(ls_Function + " failed...\n",
																	Assembly.GetExecutingAssembly(),
																	ex,
																	EventLogEntryType.Error);

										MessageBox.Show(ls_Function + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(),
																  "Error Message",
																  MessageBoxButtons.OK,
																  MessageBoxIcon.Exclamation);
										b_ReadFailed = true;
									}

									// The connection is closed on both the success and the failure
									// path of the block above, before the result is returned.
									SQLiteConnection.Close();
									// True when every tag went through the loop without an
									// escaping exception, and also when the loop did not run
									// because the tag array was empty or the connection was not
									// open.
									return !b_ReadFailed;
								} catch (Exception ex) {
									StackTrace lr_Stacktrace = new StackTrace(true);
									string ls_Function = "Function: " +
										lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
										"in File: " +
										lr_Stacktrace.GetFrame(0).GetFileName() +
										" in Line: " +
										lr_Stacktrace.GetFrame(0).GetFileLineNumber();

									EventLogging.WriteEventLog(ls_Function + " failed...\n",
																Assembly.GetExecutingAssembly(),
																ex,
																EventLogEntryType.Error);

									MessageBox.Show(ls_Function + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(),
															  "Error Message",
															  MessageBoxButtons.OK,
															  MessageBoxIcon.Exclamation);
								}
								break;
									#endregion
							default:
								break;
						}
					} catch (Exception ex) {
						// Catches anything thrown by the switch itself. Like the other handlers,
						// it writes the method name, file and line from the current stack frame to
						// the event log, then shows the same details in a message box.
						StackTrace lr_Stacktrace = new StackTrace(true);
						string ls_Function = "Function: " +
							lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
							"in File: " +
							lr_Stacktrace.GetFrame(0).GetFileName() +
							" in Line: " +
							lr_Stacktrace.GetFrame(0).GetFileLineNumber();

						EventLogging.WriteEventLog(ls_Function + " failed...\n",
													Assembly.GetExecutingAssembly(),
													ex,
													EventLogEntryType.Error);

						MessageBox.Show(ls_Function + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(),
												  "Error Message",
												  MessageBoxButtons.OK,
												  MessageBoxIcon.Exclamation);
					}
					#endregion
				}
				#endregion
				#endregion
			} catch (Exception ex) {
				// Last-resort handler for the whole method. After logging and showing the error,
				// execution continues to return false.
				StackTrace lr_Stacktrace = new StackTrace(true);
				string ls_Function = "Function: " +
					lr_Stacktrace.GetFrame(0).GetMethod().ToString() +
					"in File: " +
					lr_Stacktrace.GetFrame(0).GetFileName() +
					" in Line: " +
					lr_Stacktrace.GetFrame(0).GetFileLineNumber();

				EventLogging.WriteEventLog(ls_Function + " failed...\n",
											Assembly.GetExecutingAssembly(),
											ex,
											EventLogEntryType.Error);

				MessageBox.Show(ls_Function + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(),
										  "Error Message",
										  MessageBoxButtons.OK,
										  MessageBoxIcon.Exclamation);

			}
			#endregion
			// Reached for every database type other than SQLite, and for an uninitialized
			// connection. It is also reached when an exception escapes the SQLite branch, so
			// callers get false with whatever the outputs hold at that point.
			return false;
		}
		#endregion
		#endregion
	}
}
