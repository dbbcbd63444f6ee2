/*
 * Reads one module's sensor and recording settings from a SQLite database into a tag, and writes
 * two placeholder measurement rows for each of a set of module tags. GetModuleTagFromDatabase
 * opens a connection from ConnectionString and queries SensorListe, then opens a second connection
 * and queries Aufzeichnungen, both keyed by the tag's ModuleIndexInDatabase, and writes the
 * results into the tag's ModuleProperties. That method stores its connection, command and reader
 * in instance fields. AddNullValueInDatabase works on its own local connection and inserts its
 * rows into Messwerten inside one transaction. Both methods replace tabs in ConnectionString with
 * spaces before use, catch their exceptions, log them to the event log and report failure by
 * returning false.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

using System.Data;
using System.Data.Odbc;
using System.Data.SQLite;

using ManagedEASYBus;
using ErrorLogging;
using static EBS20MGlobals.EASYBUSNavigationPanel;

namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        /// <summary>
        /// Fills ref_ModuleTag.ModuleProperties from two queries, so ModuleIndexInDatabase must
        /// already be set on the tag. Properties with no matching row or a NULL column keep the
        /// values they had before the call. Returns true only from the SQLite branch, once the
        /// second connection opened and its query ran; a missing row or a failed column read still
        /// returns true, because those errors are caught further in.
        /// </summary>
        public Boolean GetModuleTagFromDatabase(ref cl_Tag ref_ModuleTag)
        {
            try
            {
                // If the database was never initialized, nothing is logged or shown and the method
                // falls through to return false.
                if (this._b_WasDataBaseInitialized == true)
                {
                    try
                    {
                        // Only the SQLite case contains a return true; every other case ends in
                        // break and reaches the final return false.
                        switch (this.db_DataBaseType)
                        {
                            case DataBaseType.MSAccess:
                                {
                                    try
                                    {
                                        if (this.ODBCConnection.State == ConnectionState.Open)
                                        {
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        // StackTrace(true) captures file and line information, and
                                        // frame 0 is this method, so the message names
                                        // GetModuleTagFromDatabase. File name and line number are
                                        // only available when debug symbols are present.
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();


                                        // Each failure is written to the event log and then shown
                                        // in a modal message box, which blocks the calling thread
                                        // until the user presses OK. Execution then continues
                                        // after the catch.
                                        ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);

                                        MessageBox.Show(Message + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;
                                }
                            case DataBaseType.MSSQLServer:
                                {
                                    try
                                    {
                                    }
                                    catch (Exception exc)
                                    {
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();


                                        ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);

                                        MessageBox.Show(Message + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;
                                }
                            case DataBaseType.MySQL:
                                {
                                    try
                                    {
                                    }
                                    catch (Exception exc)
                                    {
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();

                                        ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);

                                        MessageBox.Show(Message + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;
                                }
                            case DataBaseType.PostgreSQL:
                                {
                                    try
                                    {
                                    }
                                    catch (Exception exc)
                                    {
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();

                                        ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);

                                        MessageBox.Show(Message + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;
                                }
                            case DataBaseType.SQLite:
                                {
                                    try
                                    {
                                        try
                                        {
                                            // The new connection is stored in the instance field,
                                            // replacing the object it held, so later code in this
                                            // method uses it through the field.
                                            this.SQLiteConnection = new SQLiteConnection(this.ConnectionString.Replace("\t", " "));
                                            this.SQLiteConnection.Open();

                                            // If the connection did not reach the Open state, the
                                            // sensor query is skipped and the recording query
                                            // below still runs.
                                            if (this.SQLiteConnection.State == ConnectionState.Open)
                                            {

                                                // read sensor list data
                                                this.SQLiteCommand = new SQLiteCommand();
                                                this.SQLiteCommand.Connection = this.SQLiteConnection;

                                                // Index is quoted because INDEX is a keyword in
                                                // SQLite; the table's Index column is matched
                                                // against the module's database index.
                                                String SQLQuery = "SELECT IDNummer, Adresse, COMPort, MessArt, Einheit, Offset, Scale FROM SensorListe WHERE \"Index\" = @ModulIndex";

                                                this.SQLiteCommand.CommandText = SQLQuery;
                                                // The index is bound as a parameter, not
                                                // concatenated into the SQL text.
                                                this.SQLiteCommand.Parameters.AddWithValue("@ModulIndex", ref_ModuleTag.ModuleProperties.ModuleIndexInDatabase);

                                                this.SQLiteDataReader = this.SQLiteCommand.ExecuteReader();
                                                // Only the first matching row is used. With no
                                                // match, the sensor properties stay unchanged and
                                                // the method goes on to the recording query.
                                                if (this.SQLiteDataReader.Read() == true)
                                                {
                                                    try
                                                    {
                                                        // Each column is checked for NULL first, so a NULL
                                                        // column leaves its property as it was. If a type
                                                        // conversion throws, the catch below runs:
                                                        // properties already assigned keep their new values
                                                        // and later columns are not read.
                                                        if (this.SQLiteDataReader.IsDBNull(0) == false)
                                                        {
                                                            // IDNummer is read as a 64-bit integer. The address,
                                                            // port, measuring kind and unit columns that follow
                                                            // are read as 16-bit integers.
                                                            ref_ModuleTag.ModuleProperties.IDNumber = this.SQLiteDataReader.GetInt64(0);
                                                        }
                                                        if (this.SQLiteDataReader.IsDBNull(1) == false)
                                                        {
                                                            ref_ModuleTag.ModuleProperties.Address = this.SQLiteDataReader.GetInt16(1);
                                                        }
                                                        if (this.SQLiteDataReader.IsDBNull(2) == false)
                                                        {
                                                            ref_ModuleTag.ModuleProperties.PortNumber = this.SQLiteDataReader.GetInt16(2);
                                                        }
                                                        if (this.SQLiteDataReader.IsDBNull(3) == false)
                                                        {
                                                            ref_ModuleTag.ModuleProperties.AnzeigeMessArt = this.SQLiteDataReader.GetInt16(3);
                                                        }
                                                        if (this.SQLiteDataReader.IsDBNull(4) == false)
                                                        {
                                                            ref_ModuleTag.ModuleProperties.AnzeigeMessEinheit = this.SQLiteDataReader.GetInt16(4);
                                                        }
                                                        if (this.SQLiteDataReader.IsDBNull(5) == false)
                                                        {
                                                            // Offset and Scale are read as doubles and written
                                                            // straight to the _Offset and _Scale members.
                                                            ref_ModuleTag.ModuleProperties._Offset = this.SQLiteDataReader.GetDouble(5);
                                                        }
                                                        if (this.SQLiteDataReader.IsDBNull(6) == false)
                                                        {
                                                            ref_ModuleTag.ModuleProperties._Scale = this.SQLiteDataReader.GetDouble(6);
                                                        }

                                                    }
                                                    catch (Exception exc)
                                                    {
                                                        StackTrace currentStackTrace = new StackTrace(true);
                                                        string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();

                                                        ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);

                                                        MessageBox.Show(Message + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                    }
                                                }
                                                // Closing the reader frees the command, so the
                                                // connection can be closed at the start of the next
                                                // block.
                                                this.SQLiteDataReader.Close();
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            StackTrace currentStackTrace = new StackTrace(true);
                                            string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();

                                            ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);

                                            MessageBox.Show(Message + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }


                                        // Runs whether or not the sensor query succeeded, so
                                        // recording data is still loaded after a sensor-read
                                        // failure.
                                        try
                                        {
                                            // The first connection is closed and a fresh one is
                                            // opened for the recording query.
                                            this.SQLiteConnection.Close();
                                            this.SQLiteConnection = new SQLiteConnection(this.ConnectionString.Replace("\t", " "));
                                            this.SQLiteConnection.Open();

                                            if (this.SQLiteConnection.State == ConnectionState.Open)
                                            {

                                                // read recording list data
                                                this.SQLiteCommand = new SQLiteCommand();
                                                this.SQLiteCommand.Connection = this.SQLiteConnection;

                                                // Aufzeichnungen is matched on its ModulIndex
                                                // column, using the same module index value as the
                                                // sensor query.
                                                String SQLQuery = "SELECT Bezeichner, DezimalPunkt, MinAlarm, MaxAlarm, AlarmDelay, CycleTime FROM Aufzeichnungen WHERE ModulIndex = @ModulIndex";

                                                this.SQLiteCommand.CommandText = SQLQuery;
                                                this.SQLiteCommand.Parameters.AddWithValue("@ModulIndex", ref_ModuleTag.ModuleProperties.ModuleIndexInDatabase);

                                                this.SQLiteDataReader = this.SQLiteCommand.ExecuteReader();
                                                if (this.SQLiteDataReader.Read() == true)
                                                {
                                                    try
                                                    {
                                                        // Unlike the sensor query, these columns are not
                                                        // checked for NULL. A NULL in Bezeichner,
                                                        // DezimalPunkt, MinAlarm, MaxAlarm or AlarmDelay
                                                        // throws into the catch below, and properties
                                                        // assigned before that column keep their new values.
                                                        ref_ModuleTag.ModuleProperties.ModuleName = this.SQLiteDataReader.GetString(0);
                                                        ref_ModuleTag.ModuleProperties.AnzeigeDecimalPointPosition = this.SQLiteDataReader.GetInt16(1);
                                                        ref_ModuleTag.ModuleProperties.MinAlarm = this.SQLiteDataReader.GetDouble(2);
                                                        ref_ModuleTag.ModuleProperties.MaxAlarm = this.SQLiteDataReader.GetDouble(3);
                                                        // AlarmDelay is read as a double and converted with
                                                        // Convert.ToInt16, which rounds to the nearest value
                                                        // with ties to even: 2.5 becomes 2 and 3.5 becomes
                                                        // 4. A value outside the Int16 range throws, and the
                                                        // catch below handles it.
                                                        ref_ModuleTag.ModuleProperties.AlarmDelay = Convert.ToInt16(this.SQLiteDataReader.GetDouble(4));
                                                        // CycleTime has its own try with an empty catch, so
                                                        // a NULL or non-numeric value is ignored without
                                                        // logging and the previous CycleTime is kept.
                                                        try
                                                        {
                                                            ref_ModuleTag.ModuleProperties.CycleTime = this.SQLiteDataReader.GetDouble(5);
                                                        }
                                                        catch { }
                                                    }
                                                    catch (Exception exc)
                                                    {
                                                        StackTrace currentStackTrace = new StackTrace(true);
                                                        string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();

                                                        ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);

                                                        MessageBox.Show(Message + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                    }
                                                }
                                                // Reader, command and connection are released in
                                                // that order before returning true. True is returned
                                                // even when no row matched or a column read failed
                                                // inside.
                                                this.SQLiteDataReader.Close();
                                                this.SQLiteCommand.Dispose();
                                                this.SQLiteConnection.Close();
                                                return true;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            // Failures opening the second connection or executing
                                            // the recording query end here, and the method returns
                                            // false after the switch.
                                            StackTrace currentStackTrace = new StackTrace(true);
                                            string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();

                                            ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);

                                            MessageBox.Show(Message + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        // The outer catches only receive exceptions that escape
                                        // the inner handlers, for example one thrown while an
                                        // inner handler logs or shows its message box.
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();

                                        ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);

                                        MessageBox.Show(Message + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception exc)
                    {
                        StackTrace currentStackTrace = new StackTrace(true);
                        string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();

                        ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);

                        MessageBox.Show(Message + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (Exception exc)
            {
                StackTrace currentStackTrace = new StackTrace(true);
                string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();

                ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);

                MessageBox.Show(Message + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Reached when the database is not initialized, when the type is not SQLite, or after
            // any caught failure in the SQLite path.
            return false;
        }

        private void SQLiteDataAdapter_FillError(object sender, System.Data.FillErrorEventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        /// <summary>
        /// Writes two rows per tag into Messwerten and returns true after committing them. It
        /// neither checks the initialization flag nor the database type, and it uses a local
        /// connection instead of the instance fields. An empty array commits an empty transaction
        /// and returns true; a null array throws in the loop, which rolls back and returns false.
        /// Failures are logged only, with no message box.
        /// </summary>
        public Boolean AddNullValueInDatabase(cl_Tag[] param_ModuleTags)
        {
            try
            {
                // The using blocks dispose the connection and command on every exit path,
                // including the returns inside.
                using (SQLiteConnection SQLconnection = new SQLiteConnection(this.ConnectionString.Replace("\t", " ")))
                {
                    using (SQLiteCommand command = SQLconnection.CreateCommand())
                    {
                        // The command is created before the connection is opened; it only needs
                        // the connection when it executes.
                        SQLconnection.Open();

                        // If the connection is not open, both using blocks end and the method
                        // returns false at the bottom.
                        if (SQLconnection.State == ConnectionState.Open)
                        {
                            try
                            {
                                // The INSERT command is repeated in the loop.  Since the command is part of a transaction, it's up to you
                                // to assign the transaction to the command via the Transaction property.
                                command.Transaction = SQLconnection.BeginTransaction();
                                // One SQL text is reused for every insert, with only the parameter
                                // values changing per row.
                                command.CommandText = "INSERT INTO Messwerten (ModulIndex, Aufzeichnung, Zeit, FehlerCode, FloatValue, SystemStatus) VALUES (@ModulIndex, @Aufzeichnung, @Zeit, @FehlerCode, @FloatValue, @SystemStatus);";


                                // To be most efficient, create your parameters outside the loop, and simply update their values as needed
                                command.Parameters.Add("@ModulIndex", DbType.Int64);
                                // Parameters are later set by position 0 to 5, so the order in
                                // which they are added here must match those indexes.
                                command.Parameters.Add("@Aufzeichnung", DbType.Int64);
                                command.Parameters.Add("@Zeit", DbType.DateTime);
                                command.Parameters.Add("@FehlerCode", DbType.Int32);
                                command.Parameters.Add("@FloatValue", DbType.Double);
                                command.Parameters.Add("@SystemStatus", DbType.Int32);



                                DateTime TimeFromDB;
                                DateTime CurrDateTime;
                                // The current UTC time is passed through an OLE Automation date
                                // round trip. FromOADate rounds to the nearest millisecond, so for
                                // example 12:00:00.1234567 becomes 12:00:00.123.
                                CurrDateTime = DateTime.UtcNow;
                                CurrDateTime = DateTime.FromOADate(CurrDateTime.ToOADate()); //--- DateTime to milliseconds conversion 
                                // Computed once before the loop, so every tag's overflow row gets
                                // the same timestamp: the current UTC time plus 1 ms.
                                DateTime OverflowFaultTime = CurrDateTime.AddMilliseconds(1);


                                foreach (cl_Tag CurrModuleTag in param_ModuleTags)
                                {
                                    // GetLastDateTime returns the module's latest stored time
                                    // through the out parameter; its return value is ignored.
                                    GetLastDateTime(CurrModuleTag.ModuleProperties.ModuleIndexInDatabase, out TimeFromDB);
                                    // The last stored time is rounded to milliseconds and moved 1
                                    // ms later, for example 10:15:30.500 becomes 10:15:30.501.
                                    // This places the no-value row just after the newest existing
                                    // row. CurrDateTime is reused here only as a scratch value,
                                    // after OverflowFaultTime has already been taken from it.
                                    CurrDateTime = DateTime.FromOADate(TimeFromDB.ToOADate());
                                    TimeFromDB = CurrDateTime.AddMilliseconds(1);

                                    // This command trigger the data into the database
                                    command.Parameters[0].Value = CurrModuleTag.ModuleProperties.ModuleIndexInDatabase;
                                    command.Parameters[1].Value = CurrModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase;
                                    command.Parameters[2].Value = TimeFromDB;
                                    command.Parameters[3].Value = EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBUS_ID_FEHLT;
                                    command.Parameters[4].Value = EASYBusFehlerMeldungen.eEASYBusFliessPunktFehlerMeldungen.EASYBUS_MELDUNG_NO_VALUE_IN_4_BYTE_FLOAT;
                                    command.Parameters[5].Value = 0;
                                    command.ExecuteNonQuery();

                                    // Second row for the same module and recording: same error
                                    // code, but the overflow marker in FloatValue and the shared
                                    // OverflowFaultTime timestamp.
                                    command.Parameters[0].Value = CurrModuleTag.ModuleProperties.ModuleIndexInDatabase;
                                    command.Parameters[1].Value = CurrModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase;
                                    command.Parameters[2].Value = OverflowFaultTime;
                                    command.Parameters[3].Value = EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBUS_ID_FEHLT;
                                    command.Parameters[4].Value = EASYBusFehlerMeldungen.eEASYBusFliessPunktFehlerMeldungen.EASYBUS_MELDUNG_VALUE_OVERFLOW_IN_4_BYTE_FLOAT;
                                    command.Parameters[5].Value = 0;
                                    command.ExecuteNonQuery();
                                }

                                // All rows become visible in one commit, so either every inserted
                                // row is stored or none of them are.
                                command.Transaction.Commit();

                                SQLconnection.Close();
                                return true;
                            }
                            catch (Exception exc)
                            {
                                // Logged to the event log only; unlike the read method, no message
                                // box is shown here.
                                StackTrace currentStackTrace = new StackTrace(true);
                                string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();

                                ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);

                                // Rolling back discards every row inserted during this call before
                                // the method returns false.
                                command.Transaction.Rollback();
                                SQLconnection.Close();

                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Catches failures outside the transaction block, such as creating or opening the
                // connection, and logs them only.
                StackTrace currentStackTrace = new StackTrace(true);
                string Message = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();

                ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
            }
            // Reached when the connection did not open or when an exception escaped the inner
            // block.
            return false;
        }
    }
}
