/*
 * Stops recordings and reads module and measurement data from the database that the class's shared
 * connection fields point to. In each method only the SQLite branch of the switch sends SQL; the
 * Access, SQL Server, MySQL and PostgreSQL branches send none. Every method first needs the
 * initialization flag to be set and OpenDataBase to report ER_NoError, and only then dispatches on
 * db_DataBaseType. The methods share the class's SQLiteConnection, command, transaction and reader
 * fields and replace the command object on each call. Exceptions are caught inside each method,
 * written to the event log and usually shown in a message box, rather than passed on to the
 * caller.
 */
using System;
using System.Reflection;        // to see the Assambly
using System.Windows.Forms;
using System.Diagnostics;       // For using the Stackframe for error tracing
using ErrorLogging;             // Errorhandler
using System.Data.SqlClient;        // for using the MSSQL Server
using System.Data.Odbc;         // for using the MS Access Database
using System.Data.SQLite;       // for using the SQLite Database



namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        #region Methods
        /////////////////////////////////////////////////////////////////////
        ///try to setup the module index and set the stop time for the record
        public long StopMeasuringInDataBase(long param_i64_ModulIndexInDatabase, long param_i64_RecordIndexInDatabase, DateTime param_DataTime)
        {
            // Sets the stop time on a recording row, found by module index and recording number.
            // This value is never reassigned in this method, so the caller gets -1 on every path,
            // whether the update ran, was skipped or failed.
            long l_i64_Returnvalue = -1;
            // Holds the code from OpenDataBase; it is only compared with ER_NoError and is not
            // passed back to the caller.
            EASYBUSFunctions.ErrorReport.ProgrammErrors l_pe_ActualProgrammError;               // the Actual Programmerror, if there exist one...

            // Outermost guard: anything thrown outside the inner handlers, for example inside
            // OpenDataBase, is reported by the last catch.
            try
            {
                // With the flag false nothing is opened or written, and the method goes straight
                // to returning -1.
                if (_b_WasDataBaseInitialized == true)
                {
                    // OpenDataBase runs on every call, and this method does not close the
                    // connection afterwards.
                    l_pe_ActualProgrammError = OpenDataBase(); //open the Data Base.
                    // Any other result skips the switch without a log entry or a message box.
                    if (l_pe_ActualProgrammError == EASYBUSFunctions.ErrorReport.ProgrammErrors.ER_NoError)
                    {
                        // Middle handler around the whole switch; the per-case handlers already
                        // catch what their own try blocks throw, so this one mostly sees
                        // exceptions raised outside them, including inside their catch blocks.
                        try
                        {
                            // db_DataBaseType chooses the backend; a value that matches no case
                            // does no work.
                            switch (db_DataBaseType)
                            {
                                // Access branch: checks the ODBC connection state but runs no
                                // statement.
                                case DataBaseType.MSAccess:       // MS Access Database
                                    {
                                        try
                                        {
                                            // If ODBCConnection is null, reading State throws and
                                            // the handler below reports it.
                                            if (ODBCConnection.State == System.Data.ConnectionState.Open)
                                            {

                                            }                            //if the Data Base is open
                                        }                              // end of try
                                        catch (Exception ex)
                                        {
                                            // Report pattern used by every handler in this file:
                                            // capture the call stack with file information, build
                                            // a text naming the method, file and line of frame 0,
                                            // log it, then show it.
                                            StackTrace CallStackTrace;
                                            string ErrorString;
                                            // Passing true asks for file names and line numbers;
                                            // without debug symbols GetFileName gives null and
                                            // GetFileLineNumber gives 0, so the text then ends in
                                            // 'in Line: 0'.
                                            CallStackTrace = new StackTrace(true);
                                            // Frame 0 is the frame that created this StackTrace,
                                            // which is the current method, and its line is the
                                            // line of the new StackTrace call, not where the
                                            // exception was thrown; the throw site appears only in
                                            // ex.StackTrace.
                                            ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                            // Sends the text and the exception to the ErrorLogging
                                            // helper as an error entry.
                                            ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                            // MessageBox.Show is modal, so the method waits until
                                            // the user presses OK before it goes on.
                                            MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }




                                    } break;
                                // SQL Server branch: the try block is empty, so nothing runs and
                                // the handler cannot be reached.
                                case DataBaseType.MSSQLServer:       // MS SQL Server Database
                                    {
                                        try
                                        {
                                        }                              // end of try
                                        catch (Exception ex)
                                        {
                                            StackTrace CallStackTrace;
                                            string ErrorString;
                                            CallStackTrace = new StackTrace(true);
                                            ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                            ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                            MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }

                                    } break;
                                // MySQL branch: also an empty try with the usual report handler.
                                case DataBaseType.MySQL:     // MySQL Database
                                    {
                                        try
                                        {
                                        }
                                        catch (Exception ex)
                                        {
                                            StackTrace CallStackTrace;
                                            string ErrorString;
                                            CallStackTrace = new StackTrace(true);
                                            ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                            ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                            MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    } break;
                                // PostgreSQL branch: no statement and no handler of its own.
                                case DataBaseType.PostgreSQL:      // PostgreSQL Database
                                    {

                                    } break;
                                // The only backend for which this method writes anything.
                                case DataBaseType.SQLite:
                                    {
                                        try
                                        {
                                            // If the connection is not open, the update is skipped
                                            // without any report.
                                            if (SQLiteConnection.State == System.Data.ConnectionState.Open)        // is Data Base open
                                            {
                                                // A new command object takes the place of whatever
                                                // SQLiteUpdateCommand held before.
                                                SQLiteUpdateCommand = new SQLiteCommand();
                                                // No transaction is set on this command, unlike the
                                                // lookups further down.
                                                SQLiteUpdateCommand.Connection = SQLiteConnection;
                                                // Table and column names are fixed text, and only
                                                // the three values go in as parameters. Both the
                                                // module index and the recording number must match,
                                                // so every row with that pair gets the stop time,
                                                // and finding no row is not an error.
                                                string l_str_Command = "UPDATE "
                                                        + "Aufzeichnungen" + " SET "
                                                        + "StoppZeit" + " = @StopTime"
                                                        + " WHERE ( "
                                                        + "ModulIndex" + " = @ModuleIndex" + " AND "
                                                        + "Aufzeichnung" + " = @RecordIndex"
                                                        + " );";

                                                SQLiteUpdateCommand.CommandText = l_str_Command;
                                                // The time is turned into UTC and stored as text
                                                // with a 24-hour clock and four fraction digits;
                                                // ffff cuts off the extra digits, so 13:05:09.12378
                                                // is stored as .1237. A DateTime of Kind Unspecified
                                                // is treated as local by ToUniversalTime.
                                                SQLiteUpdateCommand.Parameters.AddWithValue("@StopTime", param_DataTime.ToUniversalTime().ToString(@"yyyy-MM-ddTHH:mm:ss.ffff"));
                                                // Both indices are bound as 64-bit integers, the
                                                // same as the long parameters.
                                                SQLiteUpdateCommand.Parameters.AddWithValue("@ModuleIndex", param_i64_ModulIndexInDatabase);
                                                SQLiteUpdateCommand.Parameters.AddWithValue("@RecordIndex", param_i64_RecordIndexInDatabase);
                                                // The count of changed rows is ignored, so an update
                                                // that matched nothing looks the same to the caller
                                                // as one that changed a row.
                                                SQLiteUpdateCommand.ExecuteNonQuery();
                                            }         // end of Was Data Base open
                                        }
                                        catch (Exception ex)
                                        {
                                            // Any failure in the SQLite update, such as a missing
                                            // table or column, is reported here, and the method
                                            // still returns -1.
                                            StackTrace CallStackTrace;
                                            string ErrorString;
                                            CallStackTrace = new StackTrace(true);
                                            ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                            ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                            MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    } break;
                            } // end of switch
                        }                              // end of try
                        catch (Exception e)
                        {
                            // Reached only by exceptions that no per-case handler caught.
                            StackTrace CallStackTrace;
                            string ErrorString;
                            CallStackTrace = new StackTrace(true);
                            ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                            ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                            MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }                           // end of Open Data Base
                }                             // end of wasdataBaseinitialized
            }
            catch (Exception e)
            {
                // Catches anything thrown before the switch, including failures inside
                // OpenDataBase.
                StackTrace CallStackTrace;
                string ErrorString;
                CallStackTrace = new StackTrace(true);
                ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // This result carries no success information, so callers cannot use it to tell whether
            // the stop time was written.
            return l_i64_Returnvalue;
        }
        
        /////////////////////////////////////////////////////////////////////
        ///Methode asks the database for the Index of the Module defined in 
        ///the arguments. If there exists no module in the Database
        ///it returns error
        /////////////////////////////////////////////////////////////////////
        public long GetModuleIndexFromDatabase(long param_i64_ModuleIDNumber,     // device number
                                                    short param_i16_Address,                // Bus adress
                                                    short param_i16_ComPort,                // Used Com Port
                                                    short param_i16_MessartIndex,           // type of measurement
                                                    short param_i16_EinheitIndex)           // index of unit
        {
            // Looks up the Index of the SensorListe row that matches all five sensor attributes.
            // -1 stays the answer when nothing matches, the flag is false, the open fails, the
            // backend is not SQLite, or an error is caught; only a matching SQLite row changes it.
            long l_i64_Returnvalue = -1;
            EASYBUSFunctions.ErrorReport.ProgrammErrors l_pe_ActualProgrammError;               // the Actual Programmerror, if there exist one...
            

            
            try
            {
                // Same gate as StopMeasuringInDataBase: the flag and a successful OpenDataBase are
                // both needed, otherwise -1 comes back.
                if (_b_WasDataBaseInitialized == true)
                {
                    l_pe_ActualProgrammError = OpenDataBase(); //open the Data Base.
                    if (l_pe_ActualProgrammError == EASYBUSFunctions.ErrorReport.ProgrammErrors.ER_NoError)
                    {
                        try
                        {
                            // Only the SQLite case can produce an index; the other cases leave -1.
                            switch (db_DataBaseType)
                            {
                                case DataBaseType.MSAccess:       // MS Access Database
                                    {
                                        try
                                        {
                                            // The Access state is checked, but no query is sent.
                                            if (ODBCConnection.State == System.Data.ConnectionState.Open)
                                            {

                                            }                            //if the Data Base is open
                                        }                              // end of try
                                        catch (Exception ex)
                                        {
                                            StackTrace CallStackTrace;
                                            string ErrorString;
                                            CallStackTrace = new StackTrace(true);
                                            ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                            ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                            MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    } break;
                                // SQL Server branch: the try is empty, so its handler cannot be
                                // reached.
                                case DataBaseType.MSSQLServer:       // MS SQL Server Database
                                    {
                                        try
                                        {
                                        }                              // end of try
                                        catch (Exception ex)
                                        {
                                            StackTrace CallStackTrace;
                                            string ErrorString;
                                            CallStackTrace = new StackTrace(true);
                                            ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                            ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                            MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }




                                    } break;
                                // MySQL branch: empty try with the standard handler.
                                case DataBaseType.MySQL:     // MySQL Database
                                    {
                                        try
                                        {
                                        }
                                        catch (Exception ex)
                                        {
                                            StackTrace CallStackTrace;
                                            string ErrorString;
                                            CallStackTrace = new StackTrace(true);
                                            ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                            ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                            MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    } break;
                                // PostgreSQL branch: no query and no handler.
                                case DataBaseType.PostgreSQL:      // PostgreSQL Database
                                    {

                                    } break;
                                // SQLite lookup of the sensor row.
                                case DataBaseType.SQLite:
                                    {
                                        try
                                        {
                                            // If the connection is closed, no query runs and the
                                            // result stays -1.
                                            if (SQLiteConnection.State == System.Data.ConnectionState.Open)
                                            {
                                                // A transaction is begun on the shared connection
                                                // and committed on the next line, so it has already
                                                // ended before the command below is given it.
                                                SQLiteTransaction = SQLiteConnection.BeginTransaction();        // jump into writemode
                                                SQLiteTransaction.Commit();
                                                SQLiteCommand = new SQLiteCommand();
                                                SQLiteCommand.Transaction = SQLiteTransaction;
                                                SQLiteCommand.Connection = SQLiteConnection;
                                                // Index is wrapped in double quotes because INDEX is
                                                // an SQL keyword, and the quotes make SQLite read it
                                                // as a column name. All five conditions must hold
                                                // for a row to count.
                                                string l_str_CommandString = "SELECT " +
                                                        "\"" + "Index" + "\"" +
                                                        " FROM " +
                                                        "SensorListe" +
                                                        " WHERE ( " +
                                                        "IDNummer" + " = @ModuleID" + " AND " +
                                                        "Adresse" + " = @Address" + " AND " +
                                                        "COMPort" + " = @ComPort" + " AND " +
                                                        "MessArt" + " = @MeasurementType" + " AND " +
                                                        "Einheit" + " = @Unit" +
                                                        " );";

                                                // Each argument is bound to its placeholder by name,
                                                // so none of the values becomes part of the SQL
                                                // text.
                                                SQLiteCommand.CommandText = l_str_CommandString;
                                                SQLiteCommand.Parameters.AddWithValue("@ModuleID", param_i64_ModuleIDNumber);
                                                SQLiteCommand.Parameters.AddWithValue("@Address", param_i16_Address);
                                                SQLiteCommand.Parameters.AddWithValue("@ComPort", param_i16_ComPort);
                                                SQLiteCommand.Parameters.AddWithValue("@MeasurementType", param_i16_MessartIndex);
                                                SQLiteCommand.Parameters.AddWithValue("@Unit", param_i16_EinheitIndex);
                                                // The reader is kept in the shared SQLiteDataReader
                                                // field, which other methods also use.
                                                SQLiteDataReader = SQLiteCommand.ExecuteReader();
                                                // Only the first row is read. With no match the
                                                // index stays -1; with several matches one of them
                                                // is returned, and which one is not fixed because
                                                // the query has no ORDER BY.
                                                if (SQLiteDataReader.Read() == true)
                                                {
                                                    try
                                                    {
                                                        // GetInt64 throws if the column holds NULL; the
                                                        // handler below reports that, and the result stays
                                                        // -1.
                                                        l_i64_Returnvalue = SQLiteDataReader.GetInt64(0);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        StackTrace CallStackTrace;
                                                        string ErrorString;
                                                        CallStackTrace = new StackTrace(true);
                                                        // Unlike the other handlers, this text leaves out
                                                        // the file name and gives only the method and line.
                                                        ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                                        ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                                        MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    }
                                                }
                                                // Closed after reading, also when no row matched; if
                                                // ExecuteReader or GetInt64 throws, control jumps
                                                // past this line to the handler.
                                                SQLiteDataReader.Close();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Covers failures in the transaction, the command
                                            // setup, the query or the reader.
                                            StackTrace CallStackTrace;
                                            string ErrorString;
                                            CallStackTrace = new StackTrace(true);
                                            ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                            ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                            MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    } break;
                            } // end of switch
                        }                              // end of try
                        catch (Exception e)
                        {
                            // Sees only exceptions that escaped the per-case handlers.
                            StackTrace CallStackTrace;
                            string ErrorString;
                            CallStackTrace = new StackTrace(true);
                            ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                            ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                            MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }                           // end of Open Data Base
                }                             // end of wasdataBaseinitialized
            }
            catch (Exception e)
            {
                // Final catch for failures before the switch, such as inside OpenDataBase.
                StackTrace CallStackTrace;
                string ErrorString;
                CallStackTrace = new StackTrace(true);
                ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The found Index, or -1.
            return l_i64_Returnvalue;
        }       // end of funktionsstart
        
        /////////////////////////////////////////////////////////////////////
        /// public Methods
        /////////////////////////////////////////////////////////////////////
        #region GetValue
        public EASYBUSFunctions.ErrorReport.ProgrammErrors GetValue(long param_i64_IDNumber,
                                                                             out object[] out_o_Values)
        {
            // Returns through out_o_Values the row with the highest Index in Messwerten for an
            // IDNummer. It is set to null first, so every path that does not reach the array
            // assignment below leaves the caller with null.
            out_o_Values = null;
            EASYBUSFunctions.ErrorReport.ProgrammErrors l_pe_Return;               // the Actual Programmerror, if there exist one...
            string l_str_select;
            long l_i64_LastIndex;
            int l_int_ModulIndex;
            long l_i64_MessIndex;
            DateTime l_dt_DateTime;
            short l_i16_MessArt;
            double l_dbl_Value;
            int l_int_Unit;
            
            try
            {
                // If the flag is false or OpenDataBase fails, control falls to the -70000 return,
                // not to the code OpenDataBase returned.
                if (_b_WasDataBaseInitialized == true)
                {
                    l_pe_Return = OpenDataBase(); //open the Data Base.
                    if (l_pe_Return == EASYBUSFunctions.ErrorReport.ProgrammErrors.ER_NoError)
                    {
                        // This switch has no inner handlers, so every exception goes to the single
                        // catch at the end.
                        switch (db_DataBaseType)
                        {
                            // Access branch: only a state check, so out_o_Values stays null and
                            // ER_NoError is still returned.
                            case DataBaseType.MSAccess:       // MS Access Database
                                {
                                    if (ODBCConnection.State == System.Data.ConnectionState.Open)
                                    {

                                    }                            //if the Data Base is open
                                } break;
                            // The SQL Server, MySQL and PostgreSQL branches are empty and give the
                            // same result: null values and ER_NoError.
                            case DataBaseType.MSSQLServer:       // MS SQL Server Database
                                {
                                } break;
                            case DataBaseType.MySQL:     // MySQL Database
                                {
                                } break;
                            case DataBaseType.PostgreSQL:      // PostgreSQL Database
                                {

                                } break;
                            case DataBaseType.SQLite:
                                {
                                    // If the connection is not open, nothing is read, yet
                                    // ER_NoError is returned with null values.
                                    if (SQLiteConnection.State == System.Data.ConnectionState.Open)
                                    {
                                        // As in the index lookup, the transaction is committed
                                        // before any query and then handed to the command.
                                        SQLiteTransaction = SQLiteConnection.BeginTransaction();        // jump into writemode
                                        SQLiteTransaction.Commit();
                                        SQLiteCommand = new SQLiteCommand();
                                        SQLiteCommand.Transaction = SQLiteTransaction;
                                        SQLiteCommand.Connection = SQLiteConnection;
                                        // The subquery collects the Index of every row whose
                                        // IDNummer equals the argument, and MAX picks the largest.
                                        // This method filters on IDNummer, while GetLastDateTime
                                        // filters on ModulIndex.
                                        l_str_select = "SELECT MAX(\"" + "Index" + "\") FROM (SELECT \"" +
                                                "Index" + "\" FROM \"" +
                                                "Messwerten" + "\" WHERE \"" +
                                                "IDNummer" + "\" = " +
                                                "@ModuleID" + ")";
                                        SQLiteCommand.CommandText = l_str_select;
                                        SQLiteCommand.Parameters.AddWithValue("@ModuleID", param_i64_IDNumber);
                                        SQLiteDataReader = SQLiteCommand.ExecuteReader();
                                        // The result of Read is not checked. MAX over no rows
                                        // still yields one row holding NULL, so when this ID has
                                        // no measurement GetInt64 throws and the method returns
                                        // -70000.
                                        SQLiteDataReader.Read();
                                        l_i64_LastIndex = SQLiteDataReader.GetInt64(0);
                                        // Closed before the same command runs the next query on
                                        // the connection.
                                        SQLiteDataReader.Close();
                                        // Fetches the whole row for that Index; because of SELECT
                                        // *, the ordinals below depend on the table's column
                                        // order.
                                        l_str_select = "SELECT * FROM \"" + "Messwerten" + "\" WHERE \"" +
                                                "Index" + "\" = " +
                                                "@Index";
                                        SQLiteCommand.CommandText = l_str_select;
                                        // Clear removes @ModuleID from the first query, so only
                                        // @Index is bound.
                                        SQLiteCommand.Parameters.Clear();
                                        SQLiteCommand.Parameters.AddWithValue("@Index", l_i64_LastIndex);
                                        SQLiteDataReader = SQLiteCommand.ExecuteReader();
                                        SQLiteDataReader.Read();
                                        // Ordinal 0 is skipped, and ordinals 1 to 6 are read with
                                        // fixed types, so a column holding a different type throws
                                        // here.
                                        l_int_ModulIndex = SQLiteDataReader.GetInt32(1);
                                        l_i64_MessIndex = SQLiteDataReader.GetInt64(2);
                                        l_dt_DateTime = SQLiteDataReader.GetDateTime(3);
                                        l_i16_MessArt = SQLiteDataReader.GetInt16(4);
                                        // GetFloat returns a single-precision value that is
                                        // widened to double, so a stored 0.1 comes back as about
                                        // 0.100000001490116.
                                        l_dbl_Value = SQLiteDataReader.GetFloat(5);
                                        l_int_Unit = SQLiteDataReader.GetInt32(6);
                                        // The array order differs from the column order: time,
                                        // measurement type, value, unit, the ordinal-2 index, then
                                        // the module index, boxed as DateTime, short, double, int,
                                        // long and int. Callers must unpack by these positions and
                                        // types.
                                        object[] l_o_Values =
                                                new object[6] { l_dt_DateTime, l_i16_MessArt, l_dbl_Value, l_int_Unit, l_i64_MessIndex, l_int_ModulIndex };
                                        // Assigned before the reader is closed, so an exception
                                        // from Close would leave the caller a filled array while
                                        // the method returns -70000.
                                        out_o_Values = l_o_Values;
                                        SQLiteDataReader.Close();
                                    }
                                } break;
                        } // end of switch
                        // ER_NoError is returned for every backend once the open succeeded,
                        // including backends that read nothing.
                        return EASYBUSFunctions.ErrorReport.ProgrammErrors.ER_NoError;
                    }                            // end of Open Data Base
                }                                // end of was Database initialized
            }
            catch (Exception ex)
            {
                // Any failure, including the empty-result case above, is logged and shown, then
                // turned into the -70000 return.
                StackTrace CallStackTrace;
                string ErrorString;
                CallStackTrace = new StackTrace(true);
                ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Returned after an exception and also when the database was not initialized or did
            // not open; the cast gives this number whether or not ProgrammErrors names it.
            return unchecked((EASYBUSFunctions.ErrorReport.ProgrammErrors)(-70000));
        }

        #endregion
        #region GetLastDateTime
        /// <summary>
        /// Finds the Zeit of the highest-Index Messwerten row for a module index and returns it
        /// through the out parameter.
        /// </summary>
        public EASYBUSFunctions.ErrorReport.ProgrammErrors GetLastDateTime(long param_i64_ModuleIndexInDatabase,
                                                                                out DateTime out_dt_LastQueryTime)
        {
            // The default result is the current UTC time; every path that does not read a row,
            // including errors and non-SQLite backends, hands this value back.
            out_dt_LastQueryTime = System.DateTime.UtcNow;
            EASYBUSFunctions.ErrorReport.ProgrammErrors l_pe_Return;               // the Actual Programmerror, if there exist one...
            string l_str_select;
            long l_i64_LastIndex;
            
            try
            {
                if (_b_WasDataBaseInitialized == true)
                {
                    // The same gate as GetValue; if it fails, the caller gets -70000 and the
                    // UtcNow default.
                    l_pe_Return = OpenDataBase(); //open the Data Base.
                    if (l_pe_Return == EASYBUSFunctions.ErrorReport.ProgrammErrors.ER_NoError)
                    {
                        switch (db_DataBaseType)
                        {
                            // Access branch: state check only, so the default time comes back with
                            // ER_NoError.
                            case DataBaseType.MSAccess:       // MS Access Database
                                {
                                    if (ODBCConnection.State == System.Data.ConnectionState.Open)
                                    {

                                    }                            //if the Data Base is open
                                } break;
                            // The SQL Server, MySQL and PostgreSQL branches are empty and also
                            // return the default time.
                            case DataBaseType.MSSQLServer:       // MS SQL Server Database
                                {
                                } break;
                            case DataBaseType.MySQL:     // MySQL Database
                                {
                                } break;
                            case DataBaseType.PostgreSQL:      // PostgreSQL Database
                                {

                                } break;
                            case DataBaseType.SQLite:
                                {
                                    // This SQLite branch has its own handler and a finally block.
                                    // The handler only logs, with no message box, and the method
                                    // then still returns ER_NoError with the default time.
                                    try
                                    {
                                        if (SQLiteConnection.State == System.Data.ConnectionState.Open)
                                        {
                                            // The new command gets whatever SQLiteTransaction
                                            // holds at this moment, possibly left by an earlier
                                            // call; this method does not begin a transaction of
                                            // its own.
                                            SQLiteCommand = new SQLiteCommand();
                                            SQLiteCommand.Transaction = SQLiteTransaction;
                                            SQLiteCommand.Connection = SQLiteConnection;
                                            // With no rows for this module, MAX yields NULL,
                                            // GetInt64 throws, and the caller still gets
                                            // ER_NoError with the UtcNow default.
                                            l_str_select = "SELECT MAX(\"" + "Index" + "\") FROM (SELECT \"" +
                                                    "Index" + "\" FROM " +
                                                    "Messwerten" + " WHERE " +
                                                    "ModulIndex" + " = " +
                                                    "@ModuleIndex" + ")";
                                            SQLiteCommand.CommandText = l_str_select;
                                            SQLiteCommand.Parameters.AddWithValue("@ModuleIndex", param_i64_ModuleIndexInDatabase);
                                            SQLiteDataReader = SQLiteCommand.ExecuteReader();
                                            SQLiteDataReader.Read();
                                            l_i64_LastIndex = SQLiteDataReader.GetInt64(0);
                                            SQLiteDataReader.Close();
                                            // Reads only the Zeit column of the row with that
                                            // Index.
                                            l_str_select = "SELECT " + "Zeit" + " FROM \"" +
                                                "Messwerten" + "\" WHERE \"" +
                                                "Index" + "\" = " +
                                                "@Index";
                                            SQLiteCommand.CommandText = l_str_select;
                                            // Clears the @ModuleIndex parameter from the first
                                            // query before @Index is bound.
                                            SQLiteCommand.Parameters.Clear();
                                            SQLiteCommand.Parameters.AddWithValue("@Index", l_i64_LastIndex);
                                            SQLiteDataReader = SQLiteCommand.ExecuteReader();
                                            // The result of Read is not checked; GetDateTime on a
                                            // missing row throws and lands in the handler below.
                                            SQLiteDataReader.Read();
                                            // The reader is left open here and closed in the
                                            // finally block.
                                            out_dt_LastQueryTime = SQLiteDataReader.GetDateTime(0); 
                                        }
                                    }               // End of Try
                                    catch (Exception ex)
                                    {
                                        // This handler logs the error but shows no message box and
                                        // does not change the return code.
                                        StackTrace CallStackTrace;
                                        string ErrorString;
                                        CallStackTrace = new StackTrace(true);
                                        ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                        ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                    }
                                    finally
                                    {
                                        // Runs on every exit from the try, whether it succeeded or
                                        // failed.
                                        SQLiteDataReader.Close();
                                        // Closes the shared connection, unlike the other three
                                        // methods here, so the next method call in this file
                                        // starts OpenDataBase with a closed connection.
                                        SQLiteConnection.Close();
                                    }
                                } break;
                        } // end of switch
                        // Also reached after the inner handler has caught an exception.
                        return EASYBUSFunctions.ErrorReport.ProgrammErrors.ER_NoError;
                    }                            // end of Open Data Base
                }                                // end of was Database initialized
            }
            catch (Exception ex)
            {
                // Catches failures outside the SQLite handler, including inside OpenDataBase or
                // the finally block.
                StackTrace CallStackTrace;
                string ErrorString;
                CallStackTrace = new StackTrace(true);
                ErrorString = "Function: " + CallStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + CallStackTrace.GetFrame(0).GetFileName() + " in Line: " + CallStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(ErrorString + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                MessageBox.Show(ErrorString + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + ex.Message.ToString() + "\n" + ex.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Returned only after an exception outside the inner handler, or when the flag or open
            // check fails.
            return unchecked((EASYBUSFunctions.ErrorReport.ProgrammErrors)(-70000));
        }

        
        #endregion
        #endregion Methods
    }
}
