/*
 * Reads the rows of the Aufzeichnungen table that match a sensor index from a SQLite database and
 * turns each row into one display line. Each line holds a localized index label, the value of the
 * third column, and the start and stop times from the fourth and fifth columns. GetRecords acts
 * only once _b_WasDataBaseInitialized is set. Each call opens a new SQLiteConnection built from
 * ConnectionString and closes it again after the fill. Errors are written to the event log and
 * shown in a message box instead of being thrown, and the return value stays -1 unless the SQLite
 * branch finishes its loop.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EASYBUSCommands;
using XML_Helper;

namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        #region Public function GetRecords
        /// <summary>
        /// Returns the number of lines placed in out_str_RecordSets, so the count and the array
        /// length agree on success. For example, two matching rows give an array of length 2 and a
        /// return value of 2, and no matching rows give an empty array and 0.
        /// </summary>
        public long GetRecords(long param_i64_SensorIndex, out string[] out_str_RecordSets)
        {
            // The out parameter is set to an empty array first, so callers get a non-null array
            // even when initialization is missing or an exception ends the work early.
            out_str_RecordSets = new string[0];
            DataTable singleTable = new DataTable();
            DataSet dataSet = new DataSet();

            // The sentinel -1 tells a failure or an unhandled path apart from a successful query
            // that matched zero rows, which returns 0.
            long i64_Records = -1;

            try
            {
                // If initialization has not happened, nothing is queried and the caller receives
                // -1 with an empty array.
                if (_b_WasDataBaseInitialized)
                {
                    try
                    {
                        switch (db_DataBaseType)
                        {
                            case DataBaseType.MSAccess:
                                {
                                    try
                                    {
                                        if (ODBCConnection.State == ConnectionState.Open)
                                        {
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        StackTrace st = new StackTrace(true);
                                        string Functionname = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        ErrorLogging.EventLogging.WriteEventLog(Functionname + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                        MessageBox.Show(Functionname + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                                break;

                            case DataBaseType.MSSQLServer:
                                {
                                    try
                                    {
                                    }
                                    catch (Exception ex)
                                    {
                                        StackTrace st = new StackTrace(true);
                                        string Functionname = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        ErrorLogging.EventLogging.WriteEventLog(Functionname + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                        MessageBox.Show(Functionname + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                                break;

                            case DataBaseType.MySQL:
                                {
                                    try
                                    {
                                    }
                                    catch (Exception ex)
                                    {
                                        StackTrace st = new StackTrace(true);
                                        string Functionname = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        ErrorLogging.EventLogging.WriteEventLog(Functionname + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                        MessageBox.Show(Functionname + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                                break;

                            case DataBaseType.PostgreSQL:
                                break;

                            case DataBaseType.SQLite:
                                {
                                    try
                                    {
                                        // Tabs in the connection string are turned into spaces
                                        // before use. The connection and adapter fields are
                                        // replaced on every call, so later code that uses these
                                        // fields sees the objects from the most recent call.
                                        SQLiteConnection = new SQLiteConnection(ConnectionString.Replace("\t", " "));
                                        SQLiteDataAdapter = new SQLiteDataAdapter(@"SELECT * FROM Aufzeichnungen WHERE ModulIndex = @ModulIndex", SQLiteConnection);
                                        // The sensor index is bound as a parameter rather than
                                        // concatenated into the SQL text, and it is passed as the
                                        // long value the caller supplied.
                                        SQLiteDataAdapter.SelectCommand.Parameters.AddWithValue("@ModulIndex", param_i64_SensorIndex);
                                        // The handler is attached to the adapter created just
                                        // above, so each adapter gets exactly one subscription
                                        // even though GetRecords may run many times.
                                        SQLiteDataAdapter.FillError += new FillErrorEventHandler(SQLiteDataAdapter_FillError);
                                        dataSet = new DataSet();
                                        dataSet.DataSetName = "Aufzeichnungen";
                                        SQLiteConnection.Open();
                                        // The DataSet is created fresh just before this fill, so
                                        // it holds only the Aufzeichnungen table, which is why
                                        // Tables[0] below refers to it.
                                        SQLiteDataAdapter.Fill(dataSet, "Aufzeichnungen");
                                        SQLiteConnection.Close();

                                        // iIndex counts the rows processed and becomes the return
                                        // value after the loop.
                                        int iIndex = 0;
                                        foreach (DataRow foundRow in dataSet.Tables[0].Rows)
                                        {
                                            iIndex++;
                                            // The array grows by one before each row, so the new
                                            // line always goes into the last slot at Length-1.
                                            Array.Resize(ref out_str_RecordSets, out_str_RecordSets.Length + 1);

                                            // The placeholder "---" remains when the column is
                                            // null or DBNull, because DBNull converts to an empty
                                            // string. It also remains when the cast to DateTime
                                            // fails.
                                            string str_StartTime = "---";
                                            string str_StopTime = "---";

                                            // A value in column 3 that is not a DateTime throws
                                            // InvalidCastException. That exception is logged here
                                            // without a message box, so one bad row does not stop
                                            // the loop. Removing ".ffff" from the shared format
                                            // drops fractional seconds, so a format ending in
                                            // "HH:mm:ss.ffff" prints as "HH:mm:ss".
                                            try{if(foundRow.ItemArray[3] != null) { object obj = foundRow.ItemArray[3];if(obj.ToString() != "") { DateTime dtStartTimeStamp = (DateTime)foundRow.ItemArray[3]; str_StartTime = dtStartTimeStamp.ToString(NeedfulThings.SystemInfo.GetDateTimeFormat.Replace(".ffff", ""));}};}catch (Exception ex) { StackTrace st = new StackTrace(true); string Functionname = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();ErrorLogging.EventLogging.WriteEventLog(Functionname + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);}
                                            // The stop time in column 4 follows the same rules as
                                            // the start time: null or DBNull keeps "---", a bad
                                            // cast is logged, and fractional seconds are removed
                                            // from the format.
                                            try{if(foundRow.ItemArray[4] != null) { object obj = foundRow.ItemArray[4];if(obj.ToString() != "") { DateTime dtStopTimeStamp = (DateTime)foundRow.ItemArray[4]; str_StopTime = dtStopTimeStamp.ToString(NeedfulThings.SystemInfo.GetDateTimeFormat.Replace(".ffff", ""));}};}catch (Exception ex) { StackTrace st = new StackTrace(true); string Functionname = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();ErrorLogging.EventLogging.WriteEventLog(Functionname + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);}

                                            string str_Index = "";
                                            
                                            // The label is read again for every row from
                                            // XMLPathAndFileName, using the key RecordIndex and
                                            // the current SystemLanguage, and the ": " separator
                                            // is added after it.
                                            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "RecordIndex", SystemLanguage.ToString(), out str_Index); str_Index += ": ";

                                            // The resulting line has the form label, then the
                                            // column 2 value, then the start and stop times. For
                                            // example, with label L, a value of 7, start time S
                                            // and a missing stop time, the line is "L: 7: S ...
                                            // ---".
                                            out_str_RecordSets[out_str_RecordSets.Length-1] = str_Index + foundRow.ItemArray[2].ToString() + ": " + str_StartTime + " ... " + str_StopTime;
                                        }

                                        // The count is assigned only after the loop completes. An
                                        // exception during the label lookup or the line build
                                        // leaves -1, while the array keeps the lines already
                                        // built, and its last slot can be null because the array
                                        // was resized before that slot was filled.
                                        i64_Records = iIndex;
                                    }
                                    catch (Exception ex)
                                    {
                                        // Failures in opening, filling or building a line are
                                        // logged and shown here. Frame 0 of the captured trace is
                                        // the current method, so the message names GetRecords.
                                        StackTrace st = new StackTrace(true);
                                        string Functionname = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        ErrorLogging.EventLogging.WriteEventLog(Functionname + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                        MessageBox.Show(Functionname + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // This handler catches exceptions that escape the switch, including ones
                        // thrown inside the inner catch blocks, and repeats the same log-and-show
                        // steps.
                        StackTrace st = new StackTrace(true);
                        string Functionname = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                        ErrorLogging.EventLogging.WriteEventLog(Functionname + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                        MessageBox.Show(Functionname + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                // This outermost handler catches anything still left, so GetRecords never passes
                // an exception on to its caller.
                StackTrace st = new StackTrace(true);
                string Functionname = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                ErrorLogging.EventLogging.WriteEventLog(Functionname + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                MessageBox.Show(Functionname + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // The result is -1 unless the SQLite loop completed; otherwise it equals the number of
            // lines in out_str_RecordSets.
            return i64_Records;
        }
        #endregion
    }
}
