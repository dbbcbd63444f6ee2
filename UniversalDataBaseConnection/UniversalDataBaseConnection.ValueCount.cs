/*
 * Reads row counts from the SQLite data base: the recordings in Aufzeichnungen, and the values in
 * Messwerten, either all of them, those of one module, or those of one module in one recording.
 * Every public method takes the same path: it checks the _b_WasDataBaseInitialized flag, calls
 * OpenDataBase, branches on db_DataBaseType, and on the SQLite branch builds a command into the
 * shared SQLiteCommand field, bound to the shared SQLiteConnection and SQLiteTransaction, then
 * reads the single COUNT result through the shared SQLiteDataReader field. The result starts at -1
 * and changes only when a count is read or reading its column fails (then 0). Other failures are
 * written to the event log and shown in a modal message box, and the method still returns its
 * current result.
 */
using System;
using System.Data.SQLite;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using ErrorLogging;

namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        /// <summary>
        /// Counts the recordings stored in the data base
        /// </summary>
        /// <returns>number of recordings, 0 if the value could not be read and -1 if the data base is not available</returns>
        public long GetRecordCount()
        {
            // The result stays -1 on any path that never reaches the GetInt64 call. That covers a
            // cleared flag, OpenDataBase reporting anything but SuccessfullyFinished, a connection
            // that is not in the Open state, and an exception caught before the read.
            long ret_l_RecordCount = -1;

            // This is the outermost handler. Anything thrown by the flag check, by OpenDataBase or
            // by a catch block below ends up here, and the method then returns whatever
            // ret_l_RecordCount holds at that moment.
            try
            {
                // The flag is tested before OpenDataBase, so an instance that was never
                // initialized does not try to open a connection. The result then stays -1, with no
                // log entry and no message box.
                if (_b_WasDataBaseInitialized == true)
                {
                    // OpenDataBase is called on every count request. Its report is compared only
                    // with SuccessfullyFinished, so any other value skips the query without a
                    // message and keeps -1. This method does not close the connection after
                    // counting.
                    switch (OpenDataBase())
                    {
                        case EASYBUSFunctions.ErrorReport.ProgrammErrors.SuccessfullyFinished:
                            // This handler catches whatever escapes the per-type handlers below,
                            // for example an exception thrown while one of them builds or shows
                            // its own error text.
                            try
                            {
                                // db_DataBaseType selects which connection object is checked and
                                // which handler runs. The ODBC connection belongs to MSAccess and
                                // the SQLite connection to SQLite.
                                switch (db_DataBaseType)
                                {
                                    case DataBaseType.MSAccess:
                                        try
                                        {
                                            if (ODBCConnection.State == System.Data.ConnectionState.Open)
                                            {
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Exception exc = ex;
                                            // StackTrace(true) requests file and line information.
                                            // Frame 0 is the frame of the current method, so the
                                            // text names GetRecordCount itself. File name and line
                                            // come from debug symbols: they are empty and zero
                                            // when no symbols are deployed.
                                            StackTrace st = new StackTrace(true);
                                            string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                            EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                            // The error is written to the event log first and then
                                            // shown in a modal OK box. The box blocks the calling
                                            // thread until the user closes it, so a caller on the
                                            // UI thread waits here before it receives the result.
                                            MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                        break;
                                    case DataBaseType.MSSQLServer:
                                        try
                                        {
                                        }
                                        catch (Exception ex)
                                        {
                                            Exception exc = ex;
                                            StackTrace st = new StackTrace(true);
                                            string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                            EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                            MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                        break;
                                    case DataBaseType.MySQL:
                                        try
                                        {

                                        }
                                        catch (Exception ex)
                                        {
                                            Exception exc = ex;
                                            StackTrace st = new StackTrace(true);
                                            string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                            EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                            MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                        break;
                                    case DataBaseType.PostgreSQL:
                                        break;
                                    case DataBaseType.SQLite:

                                        try
                                        {
                                            // The state check covers a connection that is not Open
                                            // even though OpenDataBase reported success. In that
                                            // case no query runs, nothing is logged, and -1 is
                                            // returned.
                                            if (SQLiteConnection.State == System.Data.ConnectionState.Open)
                                            {
                                                // COUNT(*) without GROUP BY always yields exactly
                                                // one row, even for an empty table, where it holds
                                                // 0. The Read below therefore normally succeeds
                                                // exactly once.
                                                string SQLQueryFunctionOne = "SELECT COUNT (*) FROM Aufzeichnungen";

                                                // A new command object replaces the one referenced
                                                // by the shared SQLiteCommand field. Any later call
                                                // on this instance replaces it again.
                                                SQLiteCommand = new SQLiteCommand();
                                                // The command is attached to the shared
                                                // SQLiteTransaction. On the same SQLite connection,
                                                // the count therefore also includes rows that this
                                                // transaction has inserted but not yet committed.
                                                SQLiteCommand.Transaction = SQLiteTransaction;
                                                SQLiteCommand.Connection = SQLiteConnection;
                                                SQLiteCommand.CommandText = SQLQueryFunctionOne;
                                                // The reader is stored in the shared
                                                // SQLiteDataReader field, so it is the same field
                                                // that other methods of this class use for their own
                                                // queries.
                                                SQLiteDataReader = SQLiteCommand.ExecuteReader();

                                                // Read positions the reader on the single result
                                                // row. If it returned false, the reader would still
                                                // be closed and the result would stay -1.
                                                if (SQLiteDataReader.Read())
                                                {
                                                    // This inner handler only logs and shows no message
                                                    // box. It sets 0, so a failed column read can be
                                                    // told apart from -1. Because it swallows the
                                                    // exception, execution still reaches the Close call
                                                    // below.
                                                    try
                                                    {
                                                        // Column 0 is the only column, the count. Example:
                                                        // with 250 rows in Aufzeichnungen, GetInt64 returns
                                                        // 250 and so does the method.
                                                        ret_l_RecordCount = SQLiteDataReader.GetInt64(0);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Exception exc = ex;
                                                        StackTrace st = new StackTrace(true);
                                                        // This variant of the failure text leaves out the
                                                        // file name and keeps only the method and the line.
                                                        string FailureText = "Function: " + st.GetFrame(0).GetMethod() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                                        EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                                        ret_l_RecordCount = 0;
                                                    }
                                                }
                                                // The count has already been copied into
                                                // ret_l_RecordCount, so the returned value does not
                                                // depend on the reader after it is closed.
                                                SQLiteDataReader.Close();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Exceptions from creating or executing the command
                                            // end here, for example when Aufzeichnungen does not
                                            // exist. The result then stays -1, and the user sees a
                                            // message box.
                                            Exception exc = ex;
                                            StackTrace st = new StackTrace(true);
                                            string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                            EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                            MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Exception exc = ex;
                                StackTrace st = new StackTrace(true);
                                string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                // The same log-and-show pattern as in the inner handlers. Here the
                                // method frame again names GetRecordCount, because the StackTrace
                                // is taken inside this method.
                                MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Exception exc = ex;
                StackTrace st = new StackTrace(true);
                // The failure text is built from the current method's frame, so event log entries
                // from the different count methods can be told apart by method name.
                string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                // After logging and showing the error, control falls through to the return, so the
                // caller normally gets a number instead of an exception.
                MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Callers can read a negative value as "no count available". A value of 0 means either
            // an empty table or a failed column read.
            return ret_l_RecordCount;
        }
        /// <summary>
        /// Counts the values stored for one module within one recording
        /// </summary>
        /// <returns>number of values, 0 if the value could not be read and -1 if the data base is not available</returns>
        public long GetValueCount(long param_i64_ModuleIndexInDatabase, long param_i64_RecordIndexInDataBase)
        {
            // Same starting value and meaning as in GetRecordCount: -1 until the SQLite query has
            // read a count. It is 0 only when reading that count fails.
            long ret_l_RecordCount = -1;

            try
            {
                if (_b_WasDataBaseInitialized == true)
                {
                    // As in the other methods, only SuccessfullyFinished leads to a query. The
                    // connection is left as OpenDataBase left it.
                    switch (OpenDataBase())
                    {
                        case EASYBUSFunctions.ErrorReport.ProgrammErrors.SuccessfullyFinished:
                            // Unlike GetRecordCount, this type switch has no handler of its own.
                            // An exception escaping the SQLite handler goes straight to the
                            // outermost catch.
                            switch (db_DataBaseType)
                            {
                                case DataBaseType.MSAccess:
                                    if (ODBCConnection.State == System.Data.ConnectionState.Open)
                                    {
                                        
                                    }
                                    break;
                                case DataBaseType.MSSQLServer:
                                    break;
                                case DataBaseType.MySQL:
                                    break;
                                case DataBaseType.PostgreSQL:
                                    break;
                                case DataBaseType.SQLite:

                                    try
                                    {
                                        // If the SQLite connection is not Open, the query is
                                        // skipped and -1 is returned without a log entry.
                                        if (SQLiteConnection.State == System.Data.ConnectionState.Open)
                                        {
                                            // A row counts only when both filters match: its
                                            // ModulIndex equals the module index and its
                                            // Aufzeichnung equals the recording index. Example:
                                            // module 4 has 120 rows in recording 7 and 80 in
                                            // recording 8, so the call (4, 7) returns 120.
                                            string SQLQueryFunctionOne = "SELECT COUNT (*) FROM Messwerten WHERE ModulIndex = @ModuleIndex AND Aufzeichnung = @RecordIndex";

                                            SQLiteCommand = new SQLiteCommand();
                                            SQLiteCommand.Transaction = SQLiteTransaction;
                                            SQLiteCommand.Connection = SQLiteConnection;
                                            SQLiteCommand.CommandText = SQLQueryFunctionOne;
                                            // The first argument is bound to @ModuleIndex and the
                                            // second to @RecordIndex, both as long values and not
                                            // as SQL text. Swapping the arguments at a call site
                                            // counts a different module and recording pair without
                                            // any error.
                                            SQLiteCommand.Parameters.AddWithValue("@ModuleIndex", param_i64_ModuleIndexInDatabase);
                                            SQLiteCommand.Parameters.AddWithValue("@RecordIndex", param_i64_RecordIndexInDataBase);
                                            // The reader replaces the one in the shared
                                            // SQLiteDataReader field, as in GetRecordCount.
                                            SQLiteDataReader = SQLiteCommand.ExecuteReader();

                                            // A filtered COUNT still returns one row, with 0 when
                                            // no row matches. An unknown module or recording index
                                            // therefore gives 0, not -1.
                                            if (SQLiteDataReader.Read())
                                            {
                                                try
                                                {
                                                    // The count is the only column of the single row. In
                                                    // the example above, the call (4, 8) would read 80
                                                    // here.
                                                    ret_l_RecordCount = SQLiteDataReader.GetInt64(0);
                                                }
                                                catch (Exception ex)
                                                {
                                                    Exception exc = ex;
                                                    StackTrace st = new StackTrace(true);
                                                    string FailureText = "Function: " + st.GetFrame(0).GetMethod() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                                    EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                                    // A failed column read is logged without a message
                                                    // box and reported as 0. The reader is still closed
                                                    // afterwards.
                                                    ret_l_RecordCount = 0;
                                                }
                                            }
                                            // The reader is closed only on the path where
                                            // ExecuteReader succeeded, after its value has been
                                            // copied.
                                            SQLiteDataReader.Close();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Failures from building, binding or executing the query
                                        // end here, for example a missing Messwerten table or
                                        // column. The result then stays -1.
                                        Exception exc = ex;
                                        StackTrace st = new StackTrace(true);
                                        string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                        MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;
                            }
                            // This break leaves the OpenDataBase switch; every other OpenDataBase
                            // report falls out of the switch with the result still at -1.
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches whatever the SQLite handler or OpenDataBase lets through, logs it with
                // this method's frame, and shows the same modal box.
                Exception exc = ex;
                StackTrace st = new StackTrace(true);
                string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // The same return convention as GetRecordCount: a negative value means no count, and 0
            // means either no matching rows or a failed read.
            return ret_l_RecordCount;
        }
        /// <summary>
        /// Counts the values stored for one module over all recordings
        /// </summary>
        /// <returns>number of values, 0 if the value could not be read and -1 if the data base is not available</returns>
        public long GetValueCount(long param_i64_ModuleIndexInDatabase)
        {
            // Starts at -1, like the other count methods, and changes only when the SQLite query
            // reaches the column read.
            long ret_l_RecordCount = -1;

            try
            {
                if (_b_WasDataBaseInitialized == true)
                {
                    switch (OpenDataBase())
                    {
                        case EASYBUSFunctions.ErrorReport.ProgrammErrors.SuccessfullyFinished:
                            // db_DataBaseType is read on every call, so changing it between calls
                            // changes which handler runs next time.
                            switch (db_DataBaseType)
                            {
                                case DataBaseType.MSAccess:
                                    if (ODBCConnection.State == System.Data.ConnectionState.Open)
                                    {

                                    }
                                    break;
                                case DataBaseType.MSSQLServer:
                                    break;
                                case DataBaseType.MySQL:
                                    break;
                                case DataBaseType.PostgreSQL:
                                    break;
                                case DataBaseType.SQLite:
                                    try
                                    {
                                        // A connection that is not Open skips the query, leaving
                                        // -1 without a log entry.
                                        if (SQLiteConnection.State == System.Data.ConnectionState.Open)
                                        {
                                            // COUNT("Index") counts only rows whose Index column
                                            // is not NULL, unlike COUNT(*) in the other methods.
                                            // The column name is double-quoted because INDEX is an
                                            // SQL keyword. In the example above, module 4 gives
                                            // 200 if every Index is set.
                                            string SQLQueryFunctionOne = "SELECT COUNT (\"Index\") FROM Messwerten WHERE ModulIndex = @ModuleIndex";

                                            SQLiteCommand = new SQLiteCommand();
                                            SQLiteCommand.Transaction = SQLiteTransaction;
                                            SQLiteCommand.Connection = SQLiteConnection;
                                            SQLiteCommand.CommandText = SQLQueryFunctionOne;
                                            // Only @ModuleIndex is bound, so rows of every
                                            // recording are counted. The result equals the sum of
                                            // GetValueCount(module, record) over all recordings
                                            // only while no Index value is NULL.
                                            SQLiteCommand.Parameters.AddWithValue("@ModuleIndex", param_i64_ModuleIndexInDatabase);
                                            // The reader goes into the shared field, replacing any
                                            // earlier reader object held there.
                                            SQLiteDataReader = SQLiteCommand.ExecuteReader();

                                            // An aggregate without GROUP BY always returns one
                                            // row, so a module with no rows reads 0 here.
                                            if (SQLiteDataReader.Read())
                                            {
                                                try
                                                {
                                                    // The single column holds the module's count over
                                                    // all recordings.
                                                    ret_l_RecordCount = SQLiteDataReader.GetInt64(0);
                                                }
                                                catch (Exception ex)
                                                {
                                                    Exception exc = ex;
                                                    StackTrace st = new StackTrace(true);
                                                    string FailureText = "Function: " + st.GetFrame(0).GetMethod() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                                    EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                                    // Any failure reading the column is logged and
                                                    // turned into 0, which keeps it apart from the -1
                                                    // cases.
                                                    ret_l_RecordCount = 0;
                                                }
                                            }
                                            // Closing happens after the value is copied, so the
                                            // returned count is independent of the reader.
                                            SQLiteDataReader.Close();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Exceptions from the command, such as an unknown
                                        // ModulIndex or Index column, end here. The user sees a
                                        // message box and the result stays -1.
                                        Exception exc = ex;
                                        StackTrace st = new StackTrace(true);
                                        string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                        EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                        MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;
                            }
                            // Leaves the OpenDataBase switch once the type switch has run.
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // This last handler logs with this method's frame and shows the error before the
                // method returns.
                Exception exc = ex;
                StackTrace st = new StackTrace(true);
                string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Returns -1, 0 or the count read, by the same rules as the other overloads.
            return ret_l_RecordCount;
        }
        /// <summary>
        /// Counts all values stored in the data base
        /// </summary>
        /// <returns>number of values, 0 if the value could not be read and -1 if the data base is not available</returns>
        public long GetValueCount()
        {
            // The same -1 start as in the other methods. This overload has no filter, so its count
            // covers the whole table.
            long ret_l_RecordCount = -1;

            try
            {
                // Without the initialization flag, nothing is opened or queried and -1 is
                // returned.
                if (_b_WasDataBaseInitialized == true)
                {
                    // OpenDataBase is called again here. Any report other than
                    // SuccessfullyFinished keeps -1 without a message.
                    switch (OpenDataBase())
                    {
                        case EASYBUSFunctions.ErrorReport.ProgrammErrors.SuccessfullyFinished:
                            // This handler, as in GetRecordCount, catches what the per-type
                            // handlers let escape.
                            try
                            {
                                switch (db_DataBaseType)
                                {
                                    case DataBaseType.MSAccess:
                                        try
                                        {
                                            if (ODBCConnection.State == System.Data.ConnectionState.Open)
                                            {

                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Exception exc = ex;
                                            StackTrace st = new StackTrace(true);
                                            string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                            EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                            MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                        break;
                                    case DataBaseType.MSSQLServer:
                                        try
                                        {
                                            
                                        }
                                        catch (Exception ex)
                                        {
                                            Exception exc = ex;
                                            StackTrace st = new StackTrace(true);
                                            string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                            EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                            MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                        break;
                                    case DataBaseType.MySQL:
                                        try
                                        {

                                        }
                                        catch (Exception ex)
                                        {
                                            Exception exc = ex;
                                            StackTrace st = new StackTrace(true);
                                            string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                            EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                            MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                        break;
                                    case DataBaseType.PostgreSQL:
                                        break;
                                    case DataBaseType.SQLite:
                                        try
                                        {
                                            // A connection that is not in the Open state skips the
                                            // query and keeps -1.
                                            if (SQLiteConnection.State == System.Data.ConnectionState.Open)
                                            {
                                                // Counts every row of Messwerten, whatever its
                                                // module or recording. This total can be larger than
                                                // the sum of GetValueCount(module) over all modules,
                                                // because rows with a NULL ModulIndex or a NULL
                                                // Index are left out by that overload's filter and
                                                // count.
                                                string SQLQueryFunctionOne = "SELECT COUNT (*) FROM Messwerten";

                                                SQLiteCommand = new SQLiteCommand();
                                                // The command joins the shared SQLiteTransaction, so
                                                // uncommitted rows of that transaction on this
                                                // connection are part of the total.
                                                SQLiteCommand.Transaction = SQLiteTransaction;
                                                SQLiteCommand.Connection = SQLiteConnection;
                                                SQLiteCommand.CommandText = SQLQueryFunctionOne;
                                                // The reader replaces whatever the shared
                                                // SQLiteDataReader field held before this call.
                                                SQLiteDataReader = SQLiteCommand.ExecuteReader();

                                                // COUNT(*) returns exactly one row, holding 0 for an
                                                // empty table.
                                                if (SQLiteDataReader.Read())
                                                {
                                                    try
                                                    {
                                                        // The total row count is the only column. For the
                                                        // example rows of module 4 alone, it would be 200.
                                                        ret_l_RecordCount = SQLiteDataReader.GetInt64(0);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Exception exc = ex;
                                                        StackTrace st = new StackTrace(true);
                                                        string FailureText = "Function: " + st.GetFrame(0).GetMethod() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                                        EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                                        // A failed read is logged without a message box and
                                                        // reported as 0, and the reader is still closed.
                                                        ret_l_RecordCount = 0;
                                                    }
                                                }
                                                // The reader is closed after its single value has
                                                // been copied into ret_l_RecordCount.
                                                SQLiteDataReader.Close();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Errors while creating or executing the command end
                                            // here. They are logged and shown, and the result
                                            // stays -1.
                                            Exception exc = ex;
                                            StackTrace st = new StackTrace(true);
                                            string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                            EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                            MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Catches what escapes the per-type handlers, logging it with this
                                // method's frame before the method returns.
                                Exception exc = ex;
                                StackTrace st = new StackTrace(true);
                                string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                                EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                                MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The outermost handler for the flag check, for OpenDataBase and for anything
                // thrown inside the inner catch blocks.
                Exception exc = ex;
                StackTrace st = new StackTrace(true);
                string FailureText = "Function: " + st.GetFrame(0).GetMethod() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(FailureText + " failed...\n", Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                MessageBox.Show(FailureText + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + exc.Message.ToString() + "\n" + exc.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Returns the total count, 0 after a failed column read, or -1 when no count could be
            // read.
            return ret_l_RecordCount;
        }
    }
}
