/*
 * Reads measurement series and their channel and recording settings from a SQLite database for a
 * list of (sensor index, record index) pairs. It returns one DataTable per pair inside a DataSet,
 * plus parallel arrays of settings where element i belongs to pair i. For each pair it rebuilds a
 * scratch table DummyMesswerte and copies the matching rows of Messwerten into it. It then
 * rewrites error rows, converts their timestamps to local time, reads SensorListe and
 * Aufzeichnungen for the pair's settings, and fills the DataSet from the scratch table. The class
 * fields SQLiteConnection, SQLiteCommand, SQLiteDataReader and SQLiteDataAdapter are reused across
 * these steps, and the other database types return false without reading data.
 */
using System;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.Data;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Windows.Forms;
using EBS20MGlobals;
using EASYBUSCommands;
using EASYBUSFunctions;
using ManagedEASYBus;
using ErrorLogging;

namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        /// <summary>
        /// Stellt die DataTable zur weiteren Verarbeitung zur Verfügung.
        /// </summary>
        /// <param name="param_i64_SensorIndex">Array von Indices, für welche die Daten ausgelesen werden sollen (Messkanalspezifisch).</param>
        /// <param name="param_i64_RecordIndex">Array von Indices, für welche die Daten ausgelesen werden sollen (Aufzeichnungsspezifisch).</param>
        public bool GetDataSet(long[] param_i64_SensorIndex, long[] param_i64_RecordIndex,
                                    out DataSet out_DataSet,
                                    out double[] out_dbl_MinAlarm, out double[] out_dbl_MaxAlarm, out short[] out_i16_AnzeigeEinheit, out short[] out_i16_AnzeigeMessart, out short[] out_i16_DezimalPunktPosition, out long[] out_i64_IDNumber,
                                    out DateTime[] out_dt_StartZeit, out DateTime[] out_dt_StoppZeit, out string[] out_str_Bezeichner, out double[] out_dbl_Scale, out double[] out_dbl_Offset, out double[] out_dbl_CycleTime)
        {
            // All output arrays are allocated here, before any check, so every out parameter is
            // assigned on every return path, including the early false returns. They are sized by
            // the sensor index array, while the loop runs over the record index array and reads
            // both at position i. The two arrays therefore must have equal length: if the record
            // array is longer, indexing throws, the catch below sets the result to false, and the
            // pairs read so far stay in the DataSet.
            out_i16_DezimalPunktPosition = new short[param_i64_SensorIndex.Length];

            out_i16_AnzeigeEinheit = new short[param_i64_SensorIndex.Length];
            out_i16_AnzeigeMessart = new short[param_i64_SensorIndex.Length];

            out_dbl_MaxAlarm = new double[param_i64_SensorIndex.Length];
            out_dbl_MinAlarm = new double[param_i64_SensorIndex.Length];

            out_i64_IDNumber = new long[param_i64_SensorIndex.Length];

            out_dt_StartZeit = new DateTime[param_i64_SensorIndex.Length];
            out_dt_StoppZeit = new DateTime[param_i64_SensorIndex.Length];

            out_str_Bezeichner = new string[param_i64_SensorIndex.Length];

            out_dbl_CycleTime = new double[param_i64_SensorIndex.Length];

            out_dbl_Offset = new double[param_i64_SensorIndex.Length];
            out_dbl_Scale = new double[param_i64_SensorIndex.Length];

            out_DataSet = new DataSet();

            try
            {

                // When the database was never initialized, the switch is skipped entirely and the
                // method falls through to the final return false, with the arrays left at their
                // zero defaults and the DataSet empty.
                if (_b_WasDataBaseInitialized)
                {
                    try
                    {
                        // Only the SQLite branch reads data and can return true. MSAccess,
                        // MSSQLServer, MySQL and PostgreSQL leave the switch with break and so
                        // reach the final return false. Any unknown type returns false directly
                        // from the default label.
                        switch (db_DataBaseType)
                        {
                            //DataBaseType.MSAccess
                            case DataBaseType.MSAccess:
                                try
                                {
                                    if (ODBCConnection.State == ConnectionState.Open)
                                    {

                                    }
                                }
                                catch (Exception e)
                                {
                                    // Frame 0 of a fresh stack trace is this method itself, so the
                                    // logged text names GetDataSet together with its file and
                                    // source line. Every catch block in this method uses the same
                                    // pattern.
                                    StackTrace l = new StackTrace(true);
                                    string FunktionsName = "Function: " + l.GetFrame(0).GetMethod().ToString() + "in File: " + l.GetFrame(0).GetFileName() + " in Line: " + l.GetFrame(0).GetFileLineNumber();

                                    EventLogging.WriteEventLog(FunktionsName + " failed...\n", Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                                    // The message box is modal, so the method blocks until the
                                    // user confirms it and then returns false through the break.
                                    MessageBox.Show(FunktionsName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), @"Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }

                                break;

                            //DataBaseType.MSSQLServer
                            case DataBaseType.MSSQLServer:

                                break;

                            //DataBaseType.MySQL
                            case DataBaseType.MySQL:

                                break;

                            //DataBaseType.PostgreSQL
                            case DataBaseType.PostgreSQL:

                                break;

                            //DataBaseType.SQLite
                            case DataBaseType.SQLite:

                                try
                                {
                                    // The success flag starts true and is cleared only by the
                                    // catch that ends the per-pair loop. A database that opens but
                                    // yields no rows for a pair still counts as success.
                                    DateTime timestart_GetdataSet_SQLite = DateTime.UtcNow;
                                    bool tabelle_existiert = false;
                                    bool b_LesenErfolgreich = true;
                                    string _str_BufferString;
                                    try
                                    {
                                        //SQLite Connection initialisieren
                                        SQLiteConnection = new SQLiteConnection(this.ConnectionString.Replace("\t", " ")); //Es kann sein das durch eine manuelle Bearbeitung der Datenbankpfades im ConfigFile ein Tabulator entsteht. Dieser wird durch ein Leerzeichen ersetzt. 

                                        // A new connection is created and opened on every call,
                                        // with tab characters in the connection string replaced by
                                        // spaces. It is closed again after the loop, even if the
                                        // loop is cut short by an exception.
                                        SQLiteConnection.Open();

                                        // If the connection is not open after Open(), the loop is
                                        // skipped and the method returns true with an empty
                                        // DataSet. In that case the date arrays keep
                                        // default(DateTime), because the per-pair defaults below
                                        // are never set.
                                        if (SQLiteConnection.State == ConnectionState.Open)
                                        {
                                            SQLiteCommand = new SQLiteCommand();
                                            SQLiteCommand.Connection = SQLiteConnection;

                                            //Sichererstellen das für alle abgefragten SensorIndizes um sie besser fehlerabzufangen, für alle in der DB Kontrolle mal vorher die Werte vergeben werden.
                                            for (Int16 i = 0; i < param_i64_RecordIndex.Length; i++)
                                            {
                                                // Each pair first gets defaults, so a pair whose
                                                // SensorListe or Aufzeichnungen row is missing, or
                                                // whose read fails partway, still returns defined
                                                // values. Offset, Scale and CycleTime are not reset
                                                // here and keep the zero they got at allocation.
                                                out_dbl_MaxAlarm[i] = 0;
                                                out_dbl_MinAlarm[i] = 0;
                                                out_i16_DezimalPunktPosition[i] = 0;
                                                out_i16_AnzeigeEinheit[i] = 0;
                                                out_i16_AnzeigeMessart[i] = 0;
                                                out_i64_IDNumber[i] = 0;

                                                // Both times default to the current UTC time. They
                                                // keep that value if no Aufzeichnungen row exists or
                                                // if reading the stored time fails.
                                                out_dt_StartZeit[i] = DateTime.UtcNow;
                                                out_dt_StoppZeit[i] = DateTime.UtcNow;

                                                out_str_Bezeichner[i] = "";

                                                /*
                                                 * Somit werden auch für die nicht in der SQLite-Datenbank vorhandenen Parameter Default/sichere WerteZugewiesen.
                                                 */
                                                try
                                                {

                                                    // The scratch table is dropped first so that it
                                                    // holds only the rows of the current pair. On a
                                                    // database where it does not exist yet, the DROP
                                                    // throws; that error is only written to the event
                                                    // log, with no message box, and the loop goes on.
                                                    if (SQLiteConnection.State == ConnectionState.Open)
                                                    {
                                                        SQLiteCommand = new SQLiteCommand();
                                                        SQLiteCommand.Connection = SQLiteConnection;

                                                        _str_BufferString = "DROP TABLE DummyMesswerte";
                                                        SQLiteCommand.CommandText = _str_BufferString;
                                                        SQLiteCommand.ExecuteNonQuery();
                                                    }

                                                }
                                                catch (Exception e)
                                                {
                                                    StackTrace l = new StackTrace(true);
                                                    string FunktionsName = "Function: " + l.GetFrame(0).GetMethod().ToString() + " in Line: " + l.GetFrame(0).GetFileLineNumber();

                                                    EventLogging.WriteEventLog(FunktionsName + " failed...\n", Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                                                }
                                                finally
                                                {
                                                    // The CREATE runs in finally, so it happens whether
                                                    // or not the DROP succeeded. If the table still
                                                    // exists at this point, for example because the DROP
                                                    // failed for another reason, CREATE throws out of
                                                    // the finally into the outer catch and the remaining
                                                    // pairs are skipped.
                                                    if (SQLiteConnection.State == ConnectionState.Open)
                                                    {
                                                        SQLiteCommand = new SQLiteCommand();
                                                        SQLiteCommand.Connection = SQLiteConnection;

                                                        _str_BufferString = "CREATE TABLE DummyMesswerte ( Zeit DATETIME, Messwert FLOAT, SystemStatus INTEGER, FehlerCode INTEGER )";
                                                        SQLiteCommand.CommandText = _str_BufferString;
                                                        SQLiteCommand.ExecuteNonQuery();

                                                        tabelle_existiert = true;
                                                    }
                                                }


                                                // The scratch table keeps the source column
                                                // FloatValue under the name Messwert, and only rows
                                                // matching both the sensor index and the record
                                                // index are copied. Both indices are long values
                                                // turned into text, so the WHERE clause contains
                                                // plain numbers. This insert runs on the command
                                                // object created in the finally block above.
                                                _str_BufferString = "INSERT INTO DummyMesswerte ( Zeit, Messwert, FehlerCode, SystemStatus) SELECT Zeit, FloatValue, FehlerCode, SystemStatus FROM Messwerten" +
                                                    " WHERE ModulIndex = " + param_i64_SensorIndex[i].ToString() + " AND Aufzeichnung = " + param_i64_RecordIndex[i].ToString();

                                                SQLiteCommand.CommandText = _str_BufferString;
                                                SQLiteCommand.ExecuteNonQuery();

                                                //Jetzt nochmal alle Systemstatus mit den Messwerten belegen, somit steht also im 
                                                //Messwert auch bei Fehlercode VALUE_NOT_VALID (-36), alle negativen FehlerCodes und andere Fehler der Originalwert.
                                                SQLiteCommand = new SQLiteCommand();
                                                SQLiteCommand.Connection = SQLiteConnection;
                                                // This step must run before the next UPDATE. For a
                                                // row with Messwert 12.5 and FehlerCode -36,
                                                // SystemStatus first receives 12.5, and only then is
                                                // Messwert replaced. In the reverse order the
                                                // original reading would be lost.
                                                _str_BufferString = "UPDATE DummyMesswerte SET SystemStatus = Messwert WHERE FehlerCode = -36"; //Fehlercode exisitiert aber als Systemstatus ist der Messwert angelegt um den exakten Systemstatus auch zuhalten falls dieser ausegwertet werden will(bessere Fehlererkennung).
                                                SQLiteCommand.CommandText = _str_BufferString;
                                                SQLiteCommand.ExecuteNonQuery();

                                                SQLiteCommand.Connection = SQLiteConnection;
                                                // Every row with a negative FehlerCode, including
                                                // -36, gets the fixed Messwert -999999.999999. Rows
                                                // with FehlerCode zero or positive keep their
                                                // measured value.
                                                _str_BufferString = "UPDATE DummyMesswerte SET Messwert = -999999.999999 WHERE FehlerCode < 0";
                                                SQLiteCommand.CommandText = _str_BufferString;
                                                SQLiteCommand.ExecuteNonQuery();

                                                //Jetzt die DateTimes auch noch mit der lokalen Zeit belegen.Die UTC-Zeiten als lokale Zeiten ausgeben.
                                                try
                                                {
                                                    // datetime(Zeit) yields the "YYYY-MM-DD HH:MM:SS"
                                                    // part of the stored text, and REPLACE swaps only
                                                    // that part for its localtime form. Any further text
                                                    // in Zeit, such as fractional seconds after the
                                                    // seconds field, is kept. A failure here is logged
                                                    // and shown, but the pair is still read, with its
                                                    // times left as stored.
                                                    _str_BufferString = "UPDATE DummyMesswerte SET Zeit = REPLACE(CAST(Zeit AS varchar), CAST(datetime(Zeit) AS varchar), CAST(datetime(Zeit, \'localtime\') AS varchar))";
                                                    SQLiteCommand.CommandText = _str_BufferString;
                                                    SQLiteCommand.ExecuteNonQuery();
                                                }
                                                catch (Exception e)
                                                {
                                                    StackTrace l = new StackTrace(true);
                                                    string FunktionsName = "Function: " + l.GetFrame(0).GetMethod().ToString() + " in Line: " + l.GetFrame(0).GetFileLineNumber();

                                                    EventLogging.WriteEventLog(FunktionsName + " failed...\n", Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                                                    MessageBox.Show(FunktionsName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), @"Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                }

                                                // A fresh command is used for each reader query and
                                                // bound to the class field SQLiteTransaction.
                                                SQLiteCommand = new SQLiteCommand();
                                                SQLiteCommand.Transaction = SQLiteTransaction;
                                                SQLiteCommand.Connection = SQLiteConnection;
                                                //Jetzt als erstes immer mit vollständigem Datensatz zurückgeben
                                                _str_BufferString = "SELECT Einheit, MessArt, IDNummer, Offset, Scale FROM SensorListe WHERE \"Index\" = " + param_i64_SensorIndex[i].ToString();

                                                // Index is quoted in the WHERE clause because INDEX
                                                // is an SQL keyword in SQLite. The column order
                                                // Einheit, MessArt, IDNummer, Offset, Scale fixes
                                                // the ordinals 0 to 4 read below.
                                                SQLiteCommand.CommandText = _str_BufferString;
                                                SQLiteDataReader = SQLiteCommand.ExecuteReader();

                                                // Only the first matching row is used. If no row
                                                // exists, the defaults set above remain for this
                                                // pair.
                                                if (SQLiteDataReader.Read())
                                                {
                                                    try
                                                    {
                                                        // The typed getters throw when a column holds NULL
                                                        // or a value they cannot convert. The fields read
                                                        // before the failing one keep their new values, the
                                                        // later ones keep their defaults, and the error is
                                                        // logged and shown without stopping the loop.
                                                        out_i16_AnzeigeEinheit[i] = SQLiteDataReader.GetInt16(0);
                                                        out_i16_AnzeigeMessart[i] = SQLiteDataReader.GetInt16(1);
                                                        out_i64_IDNumber[i] = SQLiteDataReader.GetInt64(2);
                                                        out_dbl_Offset[i] = SQLiteDataReader.GetDouble(3); 
                                                        out_dbl_Scale[i] = SQLiteDataReader.GetDouble(4);
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        StackTrace l = new StackTrace(true);
                                                        string FunktionsName = "Function: " + l.GetFrame(0).GetMethod().ToString() + " in Line: " + l.GetFrame(0).GetFileLineNumber();

                                                        EventLogging.WriteEventLog(FunktionsName + " failed...\n", Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                                                        MessageBox.Show(FunktionsName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), @"Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                    }
                                                }

                                                //Das Readerobjekt muss freigegeben werden, bevor der nächste Befehl ausgeführt wird
                                                SQLiteDataReader.Close();

                                                SQLiteCommand = new SQLiteCommand();
                                                SQLiteCommand.Transaction = SQLiteTransaction;
                                                SQLiteCommand.Connection = SQLiteConnection;
                                                //Jetzt Messwerte des SensorIndex einlesen
                                                _str_BufferString = "SELECT MinAlarm, MaxAlarm, DezimalPunkt, StartZeit, StoppZeit, Bezeichner, CycleTime FROM Aufzeichnungen WHERE" +
                                                    " ModulIndex = " + param_i64_SensorIndex[i].ToString() + " AND Aufzeichnung = " + param_i64_RecordIndex[i].ToString();

                                                SQLiteCommand.CommandText = _str_BufferString;
                                                // The record query is filtered by both indices,
                                                // matching the filter used for the measurement rows
                                                // copied into the scratch table.
                                                SQLiteDataReader = SQLiteCommand.ExecuteReader();

                                                // As with SensorListe, only the first row counts,
                                                // and a missing row leaves the alarm, decimal point,
                                                // name and time defaults in place.
                                                if (SQLiteDataReader.Read())
                                                {
                                                    try
                                                    {
                                                        // MinAlarm, MaxAlarm and DezimalPunkt are read
                                                        // without their own try. If one of them fails, the
                                                        // remaining fields of this row are skipped,
                                                        // including the name and cycle time.
                                                        out_dbl_MinAlarm[i] = SQLiteDataReader.GetDouble(0);
                                                        out_dbl_MaxAlarm[i] = SQLiteDataReader.GetDouble(1);
                                                        out_i16_DezimalPunktPosition[i] = SQLiteDataReader.GetInt16(2);

                                                        // A StartZeit or StoppZeit that cannot be read as a
                                                        // date is silently ignored, so the UTC default set
                                                        // above is kept.
                                                        try
                                                        {
                                                            out_dt_StartZeit[i] = SQLiteDataReader.GetDateTime(3);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            out_dt_StoppZeit[i] = SQLiteDataReader.GetDateTime(4);
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // A NULL Bezeichner throws here. That jumps to the
                                                        // catch below, so CycleTime is not read and stays at
                                                        // zero.
                                                        out_str_Bezeichner[i] = SQLiteDataReader.GetString(5);

                                                        // An unreadable CycleTime is silently ignored and
                                                        // stays at the zero from allocation.
                                                        try
                                                        {
                                                            out_dbl_CycleTime[i] = SQLiteDataReader.GetDouble(6);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        StackTrace l = new StackTrace(true);
                                                        string FunktionsName = "Function: " + l.GetFrame(0).GetMethod().ToString() + " in Line: " + l.GetFrame(0).GetFileLineNumber();

                                                        EventLogging.WriteEventLog(FunktionsName + " failed...\n", Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                                                        MessageBox.Show(FunktionsName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), @"Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                    }
                                                }

                                                //Das Readerobjekt muss freigegeben werden, bevor der nächste Befehl ausgeführt wird
                                                SQLiteDataReader.Close();

                                                // The adapter reads the whole scratch table, which
                                                // at this point holds only the current pair's rows,
                                                // already rewritten and converted to local time.
                                                SQLiteDataAdapter = new SQLiteDataAdapter("SELECT * FROM DummyMesswerte", SQLiteConnection);
                                                SQLiteDataAdapter.FillError += new FillErrorEventHandler(SQLiteDataAdapter_FillError);

                                                // The same DataSet name is set on every pass, so it
                                                // is the same after one pair as after many.
                                                out_DataSet.DataSetName = "Messwerten";

                                                string str_Measure = EASYBUSFunctions.Functions.GetMeasurmentString(out_i16_AnzeigeMessart[i], Sprache.English);

                                                // The table name is built from the ID number and the
                                                // two indices. For sensor 5, record 2 and ID 1234 it
                                                // becomes
                                                // "AufzeichnungsIndex:2\r\nModulIndex:5\r\nID:1234".
                                                str_Measure = "ID:" + out_i64_IDNumber[i].ToString();

                                                str_Measure = "ModulIndex:" + param_i64_SensorIndex[i].ToString() + "\r\n" + str_Measure;
                                                str_Measure = "AufzeichnungsIndex:" + param_i64_RecordIndex[i].ToString() + "\r\n" + str_Measure;

                                                // Fill adds a table under that name to the DataSet.
                                                // A pair given twice, with the same ID, maps to the
                                                // same table name, so its rows are filled into the
                                                // existing table again instead of creating a second
                                                // table.
                                                SQLiteDataAdapter.Fill(out_DataSet, str_Measure);
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // Any exception that reaches this point ends the loop, so
                                        // later pairs are not read. The arrays keep whatever was
                                        // stored for earlier pairs, and the method returns false.
                                        b_LesenErfolgreich = false;
                                        StackTrace l = new StackTrace(true);
                                        string FunktionsName = "Function: " + l.GetFrame(0).GetMethod().ToString() + "in File: " + l.GetFrame(0).GetFileName() + " in Line: " + l.GetFrame(0).GetFileLineNumber();

                                        EventLogging.WriteEventLog(FunktionsName + " failed...\n", Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                                        MessageBox.Show(FunktionsName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), @"Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }

                                    // The connection is closed after all pairs, even if an error
                                    // in the inner block stopped the loop early; in that case false
                                    // is returned and the DataSet holds only the tables
                                    // finished so far.
                                    SQLiteConnection.Close();

                                    TimeSpan dbltime_GetdataSet_SQLite = DateTime.UtcNow - timestart_GetdataSet_SQLite;

                                    // Returning here skips the final return false, so this is the
                                    // only path that can yield true.
                                    return b_LesenErfolgreich;
                                }
                                catch (Exception e)
                                {
                                    // Reached when the connection cannot be created or closed.
                                    // After the message, break leads to the final return false.
                                    StackTrace l = new StackTrace(true);
                                    string FunktionsName = "Function: " + l.GetFrame(0).GetMethod().ToString() + "in File: " + l.GetFrame(0).GetFileName() + " in Line: " + l.GetFrame(0).GetFileLineNumber();

                                    EventLogging.WriteEventLog(FunktionsName + " failed...\n", Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                                    MessageBox.Show(FunktionsName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), @"Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }

                                break;

                            default:

                                // Any database type not covered by the cases above returns false
                                // at once, with the arrays and DataSet as allocated.
                                return false;

                        }
                    }
                    catch (Exception e)
                    {
                        // Catches anything thrown by the switch itself outside the per-case
                        // handlers. Control then falls through to return false.
                        StackTrace l = new StackTrace(true);
                        string FunktionsName = "Function: " + l.GetFrame(0).GetMethod().ToString() + "in File: " + l.GetFrame(0).GetFileName() + " in Line: " + l.GetFrame(0).GetFileLineNumber();

                        EventLogging.WriteEventLog(FunktionsName + " failed...\n", Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                        MessageBox.Show(FunktionsName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), @"Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (Exception e)
            {
                // Catches anything thrown by the outer initialization check, logs and shows it,
                // and leaves the method through the return false below.
                StackTrace l = new StackTrace(true);
                string FunktionsName = "Function: " + l.GetFrame(0).GetMethod().ToString() + "in File: " + l.GetFrame(0).GetFileName() + " in Line: " + l.GetFrame(0).GetFileLineNumber();

                EventLogging.WriteEventLog(FunktionsName + " failed...\n", Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                MessageBox.Show(FunktionsName + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), @"Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }


            // Reached by an uninitialized database, by the MSAccess, MSSQLServer, MySQL and
            // PostgreSQL branches, and by any error caught outside the SQLite read.
            return false;
        }

    }
}
