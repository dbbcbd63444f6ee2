/*
 * Prepares a DataSet for CSV export from an SQLite database of measured values, meant to run on a
 * background worker. It first creates one view per distinct sensor index, then reads a multi-line
 * header text for each requested sensor/record pair. It then builds one query that left-joins each
 * pair's view onto the measurement times and fills a single table, naming each pair's value and
 * status columns from the headers. While rows are added, a handler converts times to local time
 * and turns status codes into text. StartProcessInBackground stores the two index arrays, which
 * must match by position, before starting the worker.
 */
namespace UniversalDataBaseConnection
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Data;
    using System.Reflection;
    using System.Windows.Forms;
    using System.IO;
    using System.ComponentModel;
    using System.Text.RegularExpressions;
    using System.Data.SQLite;
    using EASYBUSCommands;
    using EASYBUSFunctions;
    using ErrorLogging;
    using XML_Helper;
    using ManagedEASYBus;

    public partial class UniversalDataBaseConnection
    {
        public partial class GetSQLiteCSVExportDataSetInBackgound
        {
            /// <summary>
            /// Opens its own connection and closes it when done; if the connection does not report
            /// Open, nothing is created. Every CREATE fails once its view exists, and the empty
            /// catches swallow that, so the method can run before every export without checking for
            /// existing views.
            /// </summary>
            private void GenerateTableViews()
            {
                string SQLStatement = "SELECT DISTINCT \"Index\" FROM SensorListe;";

                // Tabs in the connection string are replaced by spaces before each connection is
                // opened; the other methods do the same.
                SQLiteConnection = new SQLiteConnection(ConnectionString.Replace('\t', ' '));
                SQLiteConnection.Open();
                if (SQLiteConnection.State == ConnectionState.Open)
                {
                    SQLiteCommand SQLiteCommand = new SQLiteCommand(SQLiteConnection);
                    try
                    {
                        // The views select DataLabel, so the column must exist; on a database that
                        // already has it the statement throws and the empty catch ignores it.
                        SQLiteCommand.CommandText = "ALTER TABLE Messwerten ADD COLUMN DataLabel TEXT;";
                        SQLiteCommand.ExecuteNonQuery();
                    }
                    catch
                    { }
                    SQLiteCommand.CommandText = SQLStatement;
                    // One view is created per distinct Index in SensorListe, not only for the
                    // pairs being exported.
                    SQLiteDataReader SQLiteDataReader = SQLiteCommand.ExecuteReader();
                    while (SQLiteDataReader.Read())
                    {
                        try
                        {
                            long i64_Index = SQLiteDataReader.GetInt64(0);
                            // For index 7 this creates modulindex7 over the rows of messwerten
                            // with modulindex = 7. messwert is FloatValue only when FehlerCode is
                            // 0, else null. statuswert is SystemStatus when FehlerCode is 0 (with
                            // 0 turned into NULL), FloatValue when FehlerCode is -36, and
                            // otherwise FehlerCode itself, so FehlerCode 5 gives messwert null and
                            // statuswert 5.
                            SQLStatement = String.Format("CREATE VIEW modulindex{0} AS\r\n" +
                                                        "SELECT DISTINCT nr1.zeit AS Zeit,\r\n" +
                                                        "\"Index\" as rowindex,\r\n" +
                                                        "Aufzeichnung as recordindex,\r\n" +
                                                        "CASE WHEN nr1.FehlerCode = 0\r\n" +
                                                        "     THEN nr1.FloatValue\r\n" +
                                                        "     ELSE null \r\n" +
                                                        "END AS messwert,\r\n" +
                                                        "CASE WHEN nr1.FehlerCode = 0\r\n" +
                                                        "     THEN CASE WHEN nr1.SystemStatus = 0\r\n" +
                                                        "               THEN NULL\r\n" +
                                                        "               ELSE nr1.SystemStatus\r\n" +
                                                        "          END\r\n" +
                                                        "     ELSE CASE WHEN nr1.FehlerCode = -36\r\n" +
                                                        "               THEN nr1.FloatValue\r\n" +
                                                        "               ELSE nr1.FehlerCode\r\n" +
                                                        "          END\r\n" +
                                                        "END AS statuswert,\r\n" +
                                                        "DataLabel as datalabel\r\n" +
                                                        "FROM messwerten nr1\r\n" +
                                                        "WHERE modulindex = {0}\r\n" +
                                                        "ORDER BY zeit;", i64_Index);
                            // A separate command runs on the same connection while the reader is
                            // still open on it.
                            SQLiteCommand commandSource = new SQLiteCommand(SQLStatement, SQLiteConnection);
                            commandSource.ExecuteNonQuery();
                        }
                        catch (Exception exc)
                        { }
                    }
                    SQLiteDataReader.Close();

                    try
                    {
                        // A view of every distinct time in messwerten; an existing view makes this
                        // throw, and the error is ignored.
                        SQLStatement = "CREATE VIEW gesamtzeit AS\r\n" +
                                        "SELECT DISTINCT nr1.zeit AS Zeit\r\n" +
                                        "FROM messwerten nr1;";
                        SQLiteCommand.CommandText = SQLStatement;
                        SQLiteCommand.ExecuteNonQuery();
                    }
                    catch (Exception exc)
                    { }
                    SQLiteConnection.Close();
                }
            }

            /// <summary>
            /// Returns one header text per row found, querying SensorListe with i64_SensorIndex[i]
            /// for each position of i64_RecordIndex. The list lines up with the exported pairs only
            /// when every sensor index matches exactly one row, because DoWorkVeryFast later reads
            /// it by position.
            /// </summary>
            private void GetTableHeaders(out List<string> outHeader)
            {
                outHeader = new List<string>();
                SQLiteConnection = new SQLiteConnection(ConnectionString.Replace('\t', ' '));
                SQLiteConnection.Open();
                if (SQLiteConnection.State == ConnectionState.Open)
                {
                    for (int i = 0; i < i64_RecordIndex.Length; i++)
                    {
                        string SQLStatement = String.Format("SELECT IDnummer, MessArt, Einheit, Adresse\r\n" +
                                                            "FROM SensorListe\r\n" +
                                                            "WHERE \"Index\" = {0};", i64_SensorIndex[i]);
                        SQLiteCommand SQLiteCommand = new SQLiteCommand(SQLStatement, SQLiteConnection);

                        SQLiteDataReader SQLiteDataReader = SQLiteCommand.ExecuteReader();
                        while (SQLiteDataReader.Read())
                        {
                            // If reading or formatting throws, the empty string is still added, so
                            // each found row still yields one entry.
                            string sheaderstring = "";
                            try
                            {
                                int i32ID = (int)SQLiteDataReader.GetInt64(0);
                                short i16Type = SQLiteDataReader.GetInt16(1);
                                short i16Unit = SQLiteDataReader.GetInt16(2);
                                short i16Address = SQLiteDataReader.GetInt16(3);
                                string sType = "";
                                Functions.GetType(i32ID, out sType);

                                string sRecordIndex = "Record index";
                                string sAddress = "Address";
                                // The English defaults are overwritten through the out parameters
                                // with the labels for the current language.
                                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "RecordIndex", SystemLanguage.ToString(), out sRecordIndex);
                                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Adresse", SystemLanguage.ToString(), out sAddress);
                                // Four lines: measurement [unit], then ID (address label:
                                // address), then the type text, then the record label with the
                                // record index. DoWorkVeryFast splits this text on CRLF and reuses
                                // lines two to four.
                                sheaderstring = String.Format("{1} [{2}]\r\n{0} ({8}: {7})\r\n{6}\r\n{3} {5}",
                                    Conversions.GetIDNumberAsString(i32ID),
                                    Functions.GetMeasurmentString(i16Type, SystemLanguage),
                                    Functions.GetUnitString(i16Unit, SystemLanguage),
                                    sRecordIndex,
                                    i64_SensorIndex[i],
                                    i64_RecordIndex[i],
                                    sType,
                                    i16Address,
                                    sAddress);
                            }
                            catch (Exception exc) { }
                            outHeader.Add(sheaderstring);
                        }
                        SQLiteDataReader.Close();
                    }
                    SQLiteConnection.Close();
                }
            }

            #region "GetSQLiteCSVExportDataSet"
            /// <summary>
            /// Matches the BackgroundWorker DoWork signature. Order matters: views first, then
            /// headers, then the query that reads the views. For pairs (3,1) and (5,2) the result
            /// columns are Zeit, messwert3_1, statuswert3_1, messwert5_2, statuswert5_2, so pair i
            /// sits at columns 1+2i and 2+2i.
            /// </summary>
            private void DoWorkVeryFast(object sender, DoWorkEventArgs e)
            {
                // A new DataSet on every run, so the result of an earlier run is replaced.
                out_CSVExportDataSet = new DataSet();

                this.GenerateTableViews();

                List<string> fieldinfos;
                GetTableHeaders(out fieldinfos);

                // The outer SELECT DISTINCT is needed because messwerten has a row for each
                // selected module at the same time, and all of them join to identical rows;
                // DISTINCT keeps one row per time.
                string SQLStatement = "SELECT DISTINCT * FROM\r\n(\r\nSELECT c.Zeit";
                for (int i = 0; i < i64_RecordIndex.Length; i++)
                {
                    SQLStatement = String.Format("{0},\r\n" +
                                                "nr{1}_{2}.messwert as messwert{1}_{2}, nr{1}_{2}.statuswert as statuswert{1}_{2}", SQLStatement, i64_SensorIndex[i], i64_RecordIndex[i]);
                }
                SQLStatement += "\r\nFROM messwerten c";
                for (int i = 0; i < i64_RecordIndex.Length; i++)
                {
                    // For pair (3,1): LEFT JOIN (SELECT * FROM modulindex3 WHERE recordindex = 1)
                    // AS nr3_1 ON c.Zeit = nr3_1.Zeit; a time without a value for a pair gives
                    // nulls in its two columns.
                    SQLStatement = String.Format("{0}\r\n" +
                                                "LEFT JOIN (SELECT * FROM modulindex{1} WHERE recordindex = {2}) AS nr{1}_{2} ON c.Zeit = nr{1}_{2}.Zeit", SQLStatement, i64_SensorIndex[i], i64_RecordIndex[i]);
                }
                // The filter keeps only times that occur in a selected pair. With empty arrays the
                // parentheses stay empty, the query fails and the error path below runs.
                SQLStatement += "\r\nWHERE(";
                for (int i = 0; i < i64_RecordIndex.Length; i++)
                {
                    if (0 < i)
                    {
                        SQLStatement = String.Format("{0} OR", SQLStatement);
                    }
                    SQLStatement = String.Format("{0}\r\n" +
                                                "(c.ModulIndex = {1} AND c.Aufzeichnung = {2})", SQLStatement, i64_SensorIndex[i], i64_RecordIndex[i]);
                }
                SQLStatement += "\r\n)\r\n)\r\nORDER BY Zeit;";

                SQLiteConnection = new SQLiteConnection(ConnectionString.Replace('\t', ' '));
                SQLiteConnection.Open();
                if (SQLiteConnection.State == ConnectionState.Open)
                {
                    try
                    {
                        SQLiteDataAdapter = new SQLiteDataAdapter(SQLStatement, SQLiteConnection);
                        out_CSVExportDataSet.DataSetName = ConnectionString;
                        out_CSVExportDataSet.Tables.Add(new DataTable());

                        // The schema is read first so Zeit can be retyped to DateTime before any
                        // row exists; the row handler writes a DateTime back into that column.
                        SQLiteDataAdapter.FillSchema(out_CSVExportDataSet.Tables[0], SchemaType.Source);
                        out_CSVExportDataSet.Tables[0].Columns["Zeit"].DataType = typeof(DateTime);

                        // The handler is attached only while Fill runs, so only rows loaded here
                        // get the time and status conversion.
                        out_CSVExportDataSet.Tables[0].RowChanged += new System.Data.DataRowChangeEventHandler(result_RowChanged);
                        SQLiteDataAdapter.Fill(out_CSVExportDataSet.Tables[0]);
                        out_CSVExportDataSet.Tables[0].RowChanged -= new System.Data.DataRowChangeEventHandler(result_RowChanged);

                        string sMeasuring = "Measuring value";
                        string sStatus = "System status";
                        XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Messwert", SystemLanguage.ToString(), out sMeasuring);
                        XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Status", SystemLanguage.ToString(), out sStatus);
                        Regex regex = new Regex("\r\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        for (int i = 0; i < i64_RecordIndex.Length; i++)
                        {
                            // i = 0 gives value column 1 and status column 2; i = 1 gives 3 and 4.
                            int i_Offset = 1 + 2 * i;
                            out_CSVExportDataSet.Tables[0].Columns[i_Offset].Caption = fieldinfos.ToArray()[i];
                            string[] zeilen = regex.Split(fieldinfos.ToArray()[i]);
                            // The status caption is the header with its first line replaced by the
                            // status label; "A\r\nB\r\nC\r\nD" becomes "<status
                            // label>\r\nB\r\nC\r\nD".
                            string sTempVal = sStatus;
                            for (int j = 1; j < zeilen.Length; j++)
                            {
                                sTempVal += "\r\n" + zeilen[j];
                            }
                            out_CSVExportDataSet.Tables[0].Columns[1 + i_Offset].Caption = sTempVal;
                            // Column names must be unique in a DataTable, so two pairs with
                            // identical header texts make this throw and end in the catch below; a
                            // header list shorter than the pairs throws here as well.
                            out_CSVExportDataSet.Tables[0].Columns[i_Offset].ColumnName = out_CSVExportDataSet.Tables[0].Columns[i_Offset].Caption;
                            out_CSVExportDataSet.Tables[0].Columns[1 + i_Offset].ColumnName = out_CSVExportDataSet.Tables[0].Columns[1 + i_Offset].Caption;
                        }
                    }
                    catch (Exception exc)
                    {
                        // Frame 0 of a new StackTrace is this method; its name, file and line go
                        // into the event log entry and the message box.
                        StackTrace trace = new StackTrace(true);
                        string sMethod = "Function: " + trace.GetFrame(0).GetMethod().ToString() + "in File: " + trace.GetFrame(0).GetFileName() + " in Line: " + trace.GetFrame(0).GetFileLineNumber();
                        EventLogging.WriteEventLog(sMethod + " failed...\n", global::System.Reflection.Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                        MessageBox.Show(sMethod + "\n" + global::System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    // If the connection never reports Open, the table is never added and the
                    // DataSet stays empty.
                    SQLiteConnection.Close();
                }

            }

            /// <summary>
            /// Runs once for each row Fill adds. It detaches itself while it edits the row, because
            /// each assignment raises RowChanged again, and reattaches in finally, so exactly one
            /// subscription remains for the next row.
            /// </summary>
            private void result_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
            {
                if (e.Action == System.Data.DataRowAction.Add)
                {
                    DataTable objtable = sender as DataTable;
                    try
                    {
                        objtable.RowChanged -= new System.Data.DataRowChangeEventHandler(result_RowChanged);
                        DateTime Zeitnull = Convert.ToDateTime(e.Row["Zeit"]);
                        // ToLocalTime treats a DateTime of unspecified kind as UTC, so stored
                        // times are shown as UTC converted to the machine's local zone.
                        DateTime Zeitnull2 = Zeitnull.ToLocalTime();
                        e.Row["Zeit"] = Zeitnull2;
                        // Visits the status columns only: with Zeit, m1, s1, m2, s2, i takes 2 and
                        // 4.
                        for (int i = 2; i < e.Row.ItemArray.Length; i += 2)
                        {
                            // Null status cells give an empty string and are left as they are.
                            if ("" != e.Row[i].ToString())
                            {
                                string sWert = "";
                                // If a status value cannot be converted, the catch ends processing
                                // of that row, and its later status columns keep their raw values.
                                long lErrorVal = Convert.ToInt64(e.Row[i]);
                                // Zero or negative values become the error text for that code.
                                // Values of 1000000 or more become the NaN text with the value,
                                // e.g. 1500000 gives the NaN text for 1500000.0. Values from 1 to
                                // 999999 leave sWert empty, so the cell becomes an empty string.
                                if (0L >= lErrorVal)
                                {
                                    sWert = EASYBusFehlerMeldungen.SprachAusgabe.Texte((EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen)lErrorVal);
                                }
                                else
                                {
                                    if (1000000L <= lErrorVal)
                                    {
                                        sWert = EASYBusFehlerMeldungen.SprachAusgabe.Texte(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.NaN, (double)lErrorVal);
                                    }
                                }
                                e.Row[i] = sWert;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        objtable.RowChanged += new System.Data.DataRowChangeEventHandler(result_RowChanged);
                    }
                }
            }

            /// <summary>
            /// Subscribing stores the handler in evh_GetSQLiteCSVExportDataSetInBackgoundFinished;
            /// it fires wherever that delegate is invoked.
            /// </summary>
            public event EventHandler evh_ProcessFinished
            {
                add { evh_GetSQLiteCSVExportDataSetInBackgoundFinished += value; }
                remove { evh_GetSQLiteCSVExportDataSetInBackgoundFinished -= value; }
            }

            /// <summary>
            /// Subscribing stores the handler in evh_UpdateModuleTag.
            /// </summary>
            public event EventHandler evh_ProcessPercentageChanged
            {
                add { evh_UpdateModuleTag += value; }
                remove { evh_UpdateModuleTag -= value; }
            }

            #endregion //GetSQLiteCSVExportDataSet

            #region "Start Backgound Process and supporting Variables"
            /// <summary>
            /// Starts an new proccess in background to generate a CSV Export Dataset for SQLite databases
            /// </summary>
            /// <param name="param_i64_SensorIndex"></param>
            /// <param name="param_i64_RecordIndex"></param>
            /// <param name="param_SystemLanguage"></param>
            /// <param name="param_b_DatenReduktion"></param>
            /// <param name="param_b_ShowFullErrorInformation"></param>
            public void StartProcessInBackground(long[] param_i64_SensorIndex,
                                                long[] param_i64_RecordIndex,
                                                Sprache param_SystemLanguage,
                                                bool param_b_DatenReduktion,
                                                bool param_b_ShowFullErrorInformation)
            {
                // Both arrays are stored by reference and read by position: element i of each
                // forms one export pair, and i64_RecordIndex's length sets the pair count, so
                // i64_SensorIndex must be at least as long.
                this.i64_RecordIndex = param_i64_RecordIndex;
                this.i64_SensorIndex = param_i64_SensorIndex;
                this.SystemLanguage = param_SystemLanguage;
                this.b_DatenReduktion = param_b_DatenReduktion;
                this.b_ShowFullErrorInformation = param_b_ShowFullErrorInformation;

                // The flags are changed before the worker starts. RunWorkerAsync throws
                // InvalidOperationException if the worker is already busy, and the flags have
                // changed by then, so callers should check IsBusy first.
                this._b_ProcessFinished = false;
                this._b_ProcessRunning = true;
                bgw.RunWorkerAsync();
            }
            /// <summary>
            /// Returns if the backgound proccess is still running (true) or not (false)
            /// </summary>
            public bool ProcessStillRunning
            {
                get
                {
                    // Reports the flag set true when the process starts.
                    return this._b_ProcessRunning;
                }
            }
            /// <summary>
            /// Returns if the backgound proccess is finished (true) or not (false)
            /// </summary>
            public bool ProcessFinished
            {
                get
                {
                    // Reports the flag reset to false when the process starts.
                    return this._b_ProcessFinished;
                }
            }
            /// <summary>
            /// Returns if the backgound proccess is busy (true) or not (false) -> if the backgound proccess is not finished there is a serious problem!
            /// </summary>
            public bool IsBusy
            {
                get
                {
                    // Reads the worker's state directly, so it can differ from the two flags
                    // above.
                    return this.bgw.IsBusy;
                }
            }
            #endregion //Start Backgound Process and supporting Variables
        }
    }

    

    /// <summary>
    /// Members have explicit values, so each keeps its number if the list is reordered; none is 0,
    /// the value of an unset field.
    /// </summary>
    public enum DataBaseType : ushort
    { //in order of first priority to the last
        none = 0,
        PostgreSQL = 1,
        SQLite = 2,
        MySQL = 3,
        MSSQLServer = 4,
        Oracle = 5,
        MSAccess = 6
    };
}
