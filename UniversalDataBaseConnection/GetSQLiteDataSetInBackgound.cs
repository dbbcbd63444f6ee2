/*
 * Copies one recording per module tag from the Messwerten table of an SQLite database into a
 * scratch table, cleans and pads those rows, and loads them into a DataSet with one table per
 * module, together with the module's sensor and recording settings. DoWorkOld has the signature of
 * a BackgroundWorker DoWork handler. It fills the out_ fields, which are the DataSet and the
 * per-module start and stop times, and writes back into each ref_ModuleTag entry's
 * ModuleProperties. All work shares one connection and the DummyMesswerte table, which is dropped
 * and recreated for each module, so every step for one module must finish before the next pass
 * resets it. Failures inside guarded reads are logged and the loop goes on, while a failure in any
 * unguarded statement jumps to the outer handler and ends the whole run.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Data.Common;
using System.Reflection;
using System.ComponentModel;
using NeedfulThings;
using ErrorLogging;
using System.Diagnostics;

namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        public partial class GetSQLiteDataSetInBackgound
        {
            /// <summary>
            /// starts a background action
            /// </summary>
            private void DoWorkOld(object sender, DoWorkEventArgs e)
            {
                // The flags are set before any database work starts, so anything reading them
                // during the run sees it as active.
                _b_ProcessRunning = true;
                _b_ProcessFinished = false;

                // Holds one start time and one stop time per module tag, indexed the same way as
                // ref_ModuleTag. The loop seeds each slot with a placeholder before the
                // recording's stored times replace it.
                out_dt_StartZeit = new DateTime[ref_ModuleTag.Length];
                out_dt_StoppZeit = new DateTime[ref_ModuleTag.Length];

                // A new DataSet is created for each run, so tables from an earlier run are not
                // carried over. Each module pass adds one table to it.
                out_DataSet = new System.Data.DataSet();

                bool tableExists = false;

                string s_statement;

                Int16 i;

                // Everything from opening the connection to the last Fill runs under this one
                // handler. An unguarded failure in any module stops the loop, and the modules
                // already filled stay in out_DataSet.
                try
                {
                    // Create a new database connection:
                    SQLiteConnection = new SQLiteConnection(ConnectionString.Replace("\t", " "));

                    // Tab characters in the connection string are replaced by spaces before it
                    // reaches the provider. The single connection opened here serves every query
                    // for every module and is closed only after the loop.
                    SQLiteConnection.Open();

                    // The statements below run only when Open left the connection open. Otherwise
                    // the method goes straight to Close, leaving an empty DataSet and default
                    // DateTime values in both arrays.
                    if (SQLiteConnection.State == System.Data.ConnectionState.Open)
                    {
                        // Sql command die ausgeführt werden soll erstellen
                        SQLiteCommand = new SQLiteCommand();
                        SQLiteCommand.Connection = SQLiteConnection;

                        // Each pass rebuilds DummyMesswerte for ref_ModuleTag[i] and ends with one
                        // Fill into out_DataSet.
                        for (i = 0; i < ref_ModuleTag.Length; i++)
                        {
                            // Sets a placeholder window one minute wide that ends one minute ago.
                            // For example, at 12:00 UTC the values are 11:58 and 11:59. These are
                            // kept only when the Aufzeichnungen lookup below finds no row for this
                            // module.
                            out_dt_StartZeit[i] = DateTime.UtcNow.AddMinutes(-2);
                            out_dt_StoppZeit[i] = DateTime.UtcNow.AddMinutes(-1);

                            // The drop fails when the scratch table does not exist yet, as on the
                            // first pass over a fresh database. That error is only logged, and the
                            // finally block creates the table in either case.
                            try
                            {
                                // Drop dummy table
                                if (SQLiteConnection.State == System.Data.ConnectionState.Open)
                                {
                                    // Sql command die ausgeführt werden soll erstellen
                                    SQLiteCommand = new SQLiteCommand();
                                    SQLiteCommand.Connection = SQLiteConnection;

                                    s_statement = "DROP TABLE DummyMesswerte";

                                    SQLiteCommand.CommandText = s_statement;

                                    // Befehl ausführen
                                    SQLiteCommand.ExecuteNonQuery();
                                }
                            }
                            catch (Exception ex)
                            {
                                // StackTrace(true) taken here has this method as frame 0, so the
                                // log text names DoWorkOld and the line of this handler, not the
                                // line that threw. The exception passed along carries the real
                                // failing location.
                                StackTrace st = new StackTrace(true);
                                string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                            }
                            finally
                            {
                                // The command created here is the one the INSERT ... SELECT below
                                // reuses. Its CommandText is replaced and its parameters are added
                                // after CREATE TABLE has run.
                                if (SQLiteConnection.State == System.Data.ConnectionState.Open)
                                {
                                    // Sql command die ausgeführt werden soll erstellen
                                    SQLiteCommand = new SQLiteCommand();
                                    SQLiteCommand.Connection = SQLiteConnection;

                                    // Create dummy table
                                    s_statement = "CREATE TABLE DummyMesswerte ( Zeit DATETIME, Messwert FLOAT, SystemStatus INTEGER, FehlerCode INTEGER )";
                                    // SELECT * at the end of the pass returns these four columns
                                    // in this order, so this is the column layout of every DataSet
                                    // table.
                                    SQLiteCommand.CommandText = s_statement;

                                    // Befehl ausführen
                                    SQLiteCommand.ExecuteNonQuery();

                                    tableExists = true;

                                }
                            }

                            // Messwert einfügen
                            s_statement = "INSERT INTO DummyMesswerte ( Zeit, Messwert, FehlerCode, SystemStatus) SELECT Zeit, FloatValue, FehlerCode, SystemStatus FROM Messwerten WHERE ModulIndex = @ModulIndex AND Aufzeichnung = @Aufzeichnung";

                            // Copies every row of one recording, chosen by module index and
                            // recording index, into the freshly created empty table. FloatValue is
                            // stored as Messwert.
                            SQLiteCommand.CommandText = s_statement;
                            SQLiteCommand.Parameters.AddWithValue("@ModulIndex", ref_ModuleTag[i].ModuleProperties.ModuleIndexInDatabase);
                            SQLiteCommand.Parameters.AddWithValue("@Aufzeichnung", ref_ModuleTag[i].ModuleProperties.AufzeichnungsIndexInDatabase);
                            // Befehl ausführen
                            SQLiteCommand.ExecuteNonQuery();

                            // Sql command die nun ausgeführt werden soll erstellen
                            SQLiteCommand = new SQLiteCommand();
                            SQLiteCommand.Connection = SQLiteConnection;

                            // This must run before the next UPDATE. Rows with FehlerCode -36 keep
                            // their Messwert in SystemStatus here, because the next statement
                            // overwrites Messwert for every negative FehlerCode, -36 included. For
                            // example, a row with Messwert 7 and FehlerCode -36 ends with
                            // SystemStatus 7 and Messwert -999999.999999.
                            s_statement = "UPDATE DummyMesswerte SET SystemStatus = Messwert WHERE FehlerCode = -36";
                            SQLiteCommand.CommandText = s_statement;
                            // Befehl ausführen
                            SQLiteCommand.ExecuteNonQuery();

                            // Sql command die nun ausgeführt werden soll erstellen
                            SQLiteCommand = new SQLiteCommand();
                            SQLiteCommand.Connection = SQLiteConnection;

                            // Every row with a negative error code gets the marker value
                            // -999999.999999 as its measurement. The padding rows inserted below
                            // use the same marker.
                            s_statement = "UPDATE DummyMesswerte SET Messwert = -999999.999999 WHERE FehlerCode < 0";
                            SQLiteCommand.CommandText = s_statement;
                            // Befehl ausführen
                            SQLiteCommand.ExecuteNonQuery();

                            // Sql command die nun ausgeführt werden soll erstellen
                            SQLiteCommand = new SQLiteCommand();

                            // hole ende aufzeichbnung
                            DateTime dt_EndZeit = DateTime.UtcNow;

                            SQLiteCommand.Connection = SQLiteConnection;

                            // MAX(Zeit) gives the last timestamp of the copied recording. As an
                            // aggregate without GROUP BY, it returns one row even when the table
                            // is empty, holding NULL in that case.
                            s_statement = "SELECT MAX(Zeit) FROM DummyMesswerte ";
                            SQLiteCommand.CommandText = s_statement;

                            // Ausführen
                            SQLiteDataReader = SQLiteCommand.ExecuteReader();
                            // This is set only when a real maximum was read. It decides whether a
                            // closing padding row is inserted.
                            bool b_change_endtime = false;

                            if (SQLiteDataReader.Read() == true)
                            {
                                try
                                {
                                    // A NULL aggregate comes back as DBNull, whose text form is
                                    // empty. So an empty recording skips the assignment and leaves
                                    // dt_EndZeit at the current UTC time.
                                    if (SQLiteDataReader.GetValue(0).ToString() != "")
                                    {
                                        // Five seconds are added after the last sample. For
                                        // example, a last Zeit of 10:30:00 gives a dt_EndZeit of
                                        // 10:30:05, which becomes the time of the closing padding
                                        // row and the fallback StoppZeit.
                                        dt_EndZeit = SQLiteDataReader.GetDateTime(0).AddSeconds(5);
                                        b_change_endtime = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    StackTrace st = new StackTrace(true);
                                    string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                    ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                    MessageBox.Show(s_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                finally
                                {
                                    // The reader is closed in finally, so the next ExecuteReader
                                    // on the shared connection starts with no open reader even
                                    // when reading the value failed.
                                    SQLiteDataReader.Close();
                                }
                            }

                            // hole start aufzeichbnung
                            SQLiteCommand = new SQLiteCommand();

                            // This starts as the current UTC time and changes only when MIN(Zeit)
                            // returns a value, mirroring the end-time logic above.
                            DateTime dt_FirstTime = DateTime.UtcNow;

                            SQLiteCommand.Connection = SQLiteConnection;

                            s_statement = "SELECT MIN(Zeit) FROM DummyMesswerte ";
                            SQLiteCommand.CommandText = s_statement;

                            // Ausführen
                            SQLiteDataReader = SQLiteCommand.ExecuteReader();
                            bool b_change_startime = false;

                            if (SQLiteDataReader.Read() == true)
                            {
                                try
                                {
                                    if (SQLiteDataReader.GetValue(0).ToString() != "")
                                    {
                                        // Five seconds are taken off the first sample. For
                                        // example, a first Zeit of 10:00:00 gives 09:59:55, so
                                        // together with the end padding the data spans 09:59:55 to
                                        // 10:30:05.
                                        dt_FirstTime = SQLiteDataReader.GetDateTime(0).AddSeconds(-5);
                                        b_change_startime = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    StackTrace st = new StackTrace(true);
                                    string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                    ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                    MessageBox.Show(s_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                finally
                                {
                                    SQLiteDataReader.Close();
                                }
                            }

                            // Sql command die ausgeführt werden soll erstellen
                            SQLiteCommand.Connection = SQLiteConnection;

                            // This reuses the command from the MIN query, which has no parameters
                            // yet. The four parameters added next therefore sit at indexes 0 to 3
                            // in the order Zeit, Messwert, SystemStatus, FehlerCode.
                            SQLiteCommand.CommandText = "INSERT INTO DummyMesswerte (Zeit, Messwert, SystemStatus, FehlerCode) VALUES (@Zeit, @Messwert, @SystemStatus, @FehlerCode);";

                            SQLiteCommand.Parameters.Add("@Zeit", System.Data.DbType.DateTime);
                            SQLiteCommand.Parameters.Add("@Messwert", System.Data.DbType.Double);
                            SQLiteCommand.Parameters.Add("@SystemStatus", System.Data.DbType.Int32);
                            SQLiteCommand.Parameters.Add("@FehlerCode", System.Data.DbType.Int32);
                            // Padding rows carry the marker measurement with status 0 and error
                            // code 0. Only Zeit differs between the opening row and the closing
                            // row.
                            SQLiteCommand.Parameters[0].Value = dt_FirstTime;
                            SQLiteCommand.Parameters[1].Value = -999999.999999;
                            SQLiteCommand.Parameters[2].Value = 0;
                            SQLiteCommand.Parameters[3].Value = 0;
                            // The opening row is written only when MIN(Zeit) was read, so an empty
                            // recording gets no padding rows at all. A failed insert is logged,
                            // and the closing row is still attempted.
                            if (b_change_startime == true)
                            {
                                try
                                {
                                    // Befehl ausführen
                                    SQLiteCommand.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    StackTrace st = new StackTrace(true);
                                    string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                    ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                }
                            }

                            // Only the time changes for the second execution with the same
                            // parameters. The closing row is inserted only when MAX(Zeit) was
                            // read.
                            SQLiteCommand.Parameters[0].Value = dt_EndZeit;
                            if (b_change_endtime == true)
                            {
                                try
                                {
                                    // Befehl ausführen
                                    SQLiteCommand.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    StackTrace st = new StackTrace(true);
                                    string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                    ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                }
                            }



                            // Sql command die nun ausgeführt werden soll erstellen
                            SQLiteCommand = new SQLiteCommand();
                            // SQLiteTransaction is attached as it stands in the field; this method
                            // neither begins nor commits a transaction.
                            SQLiteCommand.Transaction = SQLiteTransaction;
                            SQLiteCommand.Connection = SQLiteConnection;

                            // Index is quoted because it is an SQL keyword. The sensor row is
                            // found by the same module index that was used for the measurement
                            // copy.
                            s_statement = "SELECT Einheit, MessArt, IDNummer FROM SensorListe WHERE \"Index\" = @Index";

                            SQLiteCommand.CommandText = s_statement;
                            SQLiteCommand.Parameters.AddWithValue("@Index", ref_ModuleTag[i].ModuleProperties.ModuleIndexInDatabase);

                            // Ausführen
                            SQLiteDataReader = SQLiteCommand.ExecuteReader();

                            if (SQLiteDataReader.Read() == true)
                            {
                                try
                                {
                                    // Einheit and MessArt are read as 16-bit integers and IDNummer
                                    // as a 64-bit integer. If a conversion fails, it is logged,
                                    // the later assignments in this block are skipped and the
                                    // earlier ones are kept. When no row matches, all three
                                    // properties stay unchanged.
                                    ref_ModuleTag[i].ModuleProperties.AnzeigeMessEinheit = SQLiteDataReader.GetInt16(0);
                                    ref_ModuleTag[i].ModuleProperties.AnzeigeMessArt = SQLiteDataReader.GetInt16(1);
                                    ref_ModuleTag[i].ModuleProperties.IDNumber = SQLiteDataReader.GetInt64(2);
                                }
                                catch (Exception ex)
                                {
                                    StackTrace st = new StackTrace(true);
                                    string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                    ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                }
                            }

                            // The reader is closed whether or not a row was found, before the
                            // command field is replaced.
                            SQLiteDataReader.Close();


                            // hole aktuelle Einstellungen vorhanden sind
                            SQLiteCommand = new SQLiteCommand();
                            SQLiteCommand.Transaction = SQLiteTransaction;
                            SQLiteCommand.Connection = SQLiteConnection;

                            // Recording settings are looked up by module index and recording
                            // index, like the measurement copy. When no row matches, the
                            // properties keep their earlier values and the placeholder start and
                            // stop times from the top of the loop remain.
                            s_statement = "SELECT MinAlarm, MaxAlarm, DezimalPunkt, StartZeit, StoppZeit, Bezeichner, CycleTime FROM Aufzeichnungen WHERE ModulIndex = @ModulIndex AND Aufzeichnung = @Aufzeichnung";

                            SQLiteCommand.CommandText = s_statement;
                            SQLiteCommand.Parameters.AddWithValue("@ModulIndex", ref_ModuleTag[i].ModuleProperties.ModuleIndexInDatabase);
                            SQLiteCommand.Parameters.AddWithValue("@Aufzeichnung", ref_ModuleTag[i].ModuleProperties.AufzeichnungsIndexInDatabase);

                            // Ausführen
                            SQLiteDataReader = SQLiteCommand.ExecuteReader();

                            if (SQLiteDataReader.Read() == true)
                            {
                                // Each column is read in its own try, so one unreadable or NULL
                                // value is logged and skipped without losing the others. The outer
                                // catch is reached only by a failure inside those handlers.
                                try
                                {
                                    // MinAlarm
                                    try
                                    {
                                        ref_ModuleTag[i].ModuleProperties.MinAlarm = SQLiteDataReader.GetDouble(0);
                                    }
                                    catch (Exception ex)
                                    {
                                        StackTrace st = new StackTrace(true);
                                        string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                    }

                                    // MaxAlarm
                                    try
                                    {
                                        ref_ModuleTag[i].ModuleProperties.MaxAlarm = SQLiteDataReader.GetDouble(1);
                                    }
                                    catch (Exception ex)
                                    {
                                        StackTrace st = new StackTrace(true);
                                        string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                    }

                                    // AnzeigeDecimalPointPosition
                                    try
                                    {
                                        ref_ModuleTag[i].ModuleProperties.AnzeigeDecimalPointPosition = SQLiteDataReader.GetInt16(2);
                                    }
                                    catch (Exception ex)
                                    {
                                        StackTrace st = new StackTrace(true);
                                        string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                    }

                                    try
                                    {
                                        // The recording's stored StartZeit is used when it can be
                                        // read. If it cannot be read as a date, the padded
                                        // first-sample time is used instead.
                                        out_dt_StartZeit[i] = SQLiteDataReader.GetDateTime(3);
                                    }
                                    catch (Exception ex)
                                    {
                                        out_dt_StartZeit[i] = dt_FirstTime;

                                        StackTrace st = new StackTrace(true);
                                        string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                    }

                                    // StoppZeit
                                    try
                                    {
                                        // StoppZeit follows the same rule and falls back to
                                        // dt_EndZeit. That is the last sample plus five seconds,
                                        // or the current UTC time for an empty recording.
                                        out_dt_StoppZeit[i] = SQLiteDataReader.GetDateTime(4);
                                    }
                                    catch (Exception ex)
                                    {
                                        out_dt_StoppZeit[i] = dt_EndZeit;

                                        StackTrace st = new StackTrace(true);
                                        string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                    }

                                    // Aufzeichnungsname
                                    try
                                    {
                                        // An unreadable name is reset to an empty name rather than
                                        // keeping a name from earlier data.
                                        ref_ModuleTag[i].ModuleProperties.ModuleName = SQLiteDataReader.GetString(5);
                                    }
                                    catch (Exception ex)
                                    {
                                        StackTrace st = new StackTrace(true);
                                        string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                        ref_ModuleTag[i].ModuleProperties.ModuleName = "";
                                    }

                                    // alte Zyklus Time
                                    try
                                    {
                                        // CycleTime keeps its previous value when this column
                                        // cannot be read.
                                        ref_ModuleTag[i].ModuleProperties.CycleTime = SQLiteDataReader.GetDouble(6);
                                    }
                                    catch (Exception ex)
                                    {
                                        StackTrace st = new StackTrace(true);
                                        string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    StackTrace st = new StackTrace(true);
                                    string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                    ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                    MessageBox.Show(s_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            SQLiteDataReader.Close();

                            // A new tag holding this module's properties is passed to RaiseEvent
                            // with the priv_evh_ProcessChanged delegate. This happens after the
                            // sensor and recording values above have been written into those
                            // properties.
                            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag cl_ModuleTagTemp = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag();

                            cl_ModuleTagTemp.ModuleProperties = ref_ModuleTag[i].ModuleProperties;

                            // Info an confiuration schicken
                            NeedfulThings.Functions.RaiseEvent(priv_evh_ProcessChanged, new object[] { cl_ModuleTagTemp });

                            // hole messdaten
                            SQLiteDataAdapter = new SQLiteDataAdapter("SELECT * FROM DummyMesswerte", SQLiteConnection);

                            // This name is the same on every pass, so the DataSet name does not
                            // depend on the number of modules.
                            out_DataSet.DataSetName = "Messwerten";

                            string s_TempInfo = EASYBUSFunctions.Functions.GetMeasurmentString(ref_ModuleTag[i].ModuleProperties.AnzeigeMessArt, EASYBUSCommands.Sprache.First);
                            s_TempInfo = "ID:" + ref_ModuleTag[i].ModuleProperties.IDNumber.ToString();

                            // DataSetInfo für BackgroundWoker updaten
                            s_TempInfo = "ModulIndex:" + ref_ModuleTag[i].ModuleProperties.ModuleIndexInDatabase.ToString() + "\r\n" + s_TempInfo;
                            // The table name is built as AufzeichnungsIndex, ModulIndex and ID
                            // lines joined by CR LF. For example, recording 1, module 3 and ID 42
                            // give AufzeichnungsIndex:1, ModulIndex:3 and ID:42, which tells a
                            // reader which module a table belongs to. Fill then reads the scratch
                            // table as it stands after padding, so the table holds only this
                            // pass's rows.
                            s_TempInfo = "AufzeichnungsIndex:" + ref_ModuleTag[i].ModuleProperties.AufzeichnungsIndexInDatabase.ToString() + "\r\n" + s_TempInfo;

                            // Daten holen
                            SQLiteDataAdapter.Fill(out_DataSet, s_TempInfo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This handler also names the file. It shows a message box and leaves
                    // out_DataSet holding the tables filled before the failure.
                    StackTrace st = new StackTrace(true);
                    string s_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                    ErrorLogging.EventLogging.WriteEventLog(s_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                    MessageBox.Show(s_Error + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // This runs after normal completion and also after a caught failure, because the
                // outer catch does not rethrow.
                SQLiteConnection.Close();
            }
        }
    }
}
