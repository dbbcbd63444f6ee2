/*
 * Runs SQL against whichever database backend the instance was configured for, and reads two
 * values per module: a text column from SensorListe and the next recording number from
 * Aufzeichnungen. Each method checks the initialized flag and then switches on the database type;
 * the SQLite branches do the work, and in ExecuteNonQuery the MSAccess branch does too, through
 * ODBC, while the other branches run nothing. Failures are written to the event log and shown in a
 * message box instead of being thrown, and the outcome comes back as a ProgrammErrors code or a
 * sentinel value. The two lookups open and close the database themselves through OpenDataBase and
 * CloseDataBase, while ExecuteNonQuery expects the connection to be open already. Commands,
 * transactions and readers are kept in instance fields that each call replaces.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using Microsoft.Win32;
using System.Data.SQLite;
using XML_Helper;

namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        /// <summary>
        /// Executes one caller-built SQL statement inside its own transaction and reports the
        /// outcome as a code. It returns Error_DatabaseIsNotInitialized when the initialized flag
        /// is false, and Error_SQLExecNonQueryFailed when the ODBC or SQLite statement throws. In
        /// every other case it returns NoErrorOccured, including for backends whose branch runs
        /// nothing. It never opens the connection, so callers must open it before calling.
        /// </summary>
        private EASYBUSFunctions.ErrorReport.ProgrammErrors ExecuteNonQuery(string param_str_CommandText)
        {
            try
            {
                // When the flag is false, control leaves the try block without returning and
                // reaches the final return of Error_DatabaseIsNotInitialized.
                if (_b_WasDataBaseInitialized == true)
                {
                    switch (db_DataBaseType)
                    {
                        // The MSAccess backend is driven through the ODBC connection, transaction
                        // and command fields rather than through OleDb.
                        case DataBaseType.MSAccess:
                            try
                            {
                                // The statement runs only when the connection is already open. If
                                // it is closed, nothing is executed and the method still reports
                                // NoErrorOccured.
                                if (ODBCConnection.State == ConnectionState.Open)
                                {
                                    // A fresh transaction is started for every call and stored in
                                    // the shared field, replacing whatever transaction the
                                    // previous call left there.
                                    ODBCTransaction = ODBCConnection.BeginTransaction();
                                    try
                                    {
                                        // A new command is created per call and tied to both the
                                        // connection and the transaction, so the Commit or
                                        // Rollback below covers exactly this statement.
                                        ODBCCommand = new OdbcCommand();
                                        ODBCCommand.Transaction = ODBCTransaction;
                                        ODBCCommand.Connection = ODBCConnection;
                                        // The text is used verbatim, so the caller supplies the
                                        // complete statement, including any literal values.
                                        ODBCCommand.CommandText = param_str_CommandText;
                                        // If the statement throws, Commit is never reached and the
                                        // catch below reports Error_SQLExecNonQueryFailed.
                                        ODBCCommand.ExecuteNonQuery();
                                        ODBCTransaction.Commit();
                                    }
                                    catch
                                    {
                                        // Rolling back undoes any partial effect of the failed
                                        // statement. The bare throw then passes the same exception
                                        // to the handler below, which turns it into a failure
                                        // code.
                                        ODBCTransaction.Rollback();
                                        throw;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // frame 0 of a stack trace built here is this method itself, so
                                // the message names ExecuteNonQuery and the position of this line.
                                // The file and line come from debug symbols; without them the file
                                // part is empty and the line is 0.
                                StackTrace currentStackTrace = new StackTrace(true);
                                string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                // The entry is logged first, and then a modal message box blocks
                                // the calling thread until the user presses OK. Every handler in
                                // this file follows this same two-step report.
                                ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                // Without this return the code would fall through the break to the
                                // NoErrorOccured return, and the caller would believe the
                                // statement had succeeded.
                                return EASYBUSFunctions.ErrorReport.ProgrammErrors.Error_SQLExecNonQueryFailed;
                            }
                            break;

                        // The try block is empty, so for SQL Server nothing is executed and the
                        // method reports NoErrorOccured.
                        case DataBaseType.MSSQLServer:
                            try
                            {
                            }
                            catch (Exception e)
                            {
                                StackTrace currentStackTrace = new StackTrace(true);
                                string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            break;

                        // Same as the SQL Server branch: nothing is executed and NoErrorOccured is
                        // returned.
                        case DataBaseType.MySQL:
                            try
                            {
                            }
                            catch (Exception e)
                            {
                                StackTrace currentStackTrace = new StackTrace(true);
                                string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            break;

                        // PostgreSQL has no statement and no handler; it also ends in
                        // NoErrorOccured.
                        case DataBaseType.PostgreSQL:
                            break;

                        // The SQLite branch mirrors the ODBC branch step by step: check the
                        // connection is open, begin a transaction, run the statement, and commit.
                        case DataBaseType.SQLite:
                            try
                            {
                                // As with ODBC, a closed connection means the statement is
                                // silently skipped.
                                if (SQLiteConnection.State == ConnectionState.Open)
                                {
                                    SQLiteTransaction = SQLiteConnection.BeginTransaction();
                                    try
                                    {
                                        SQLiteCommand = new SQLiteCommand();
                                        SQLiteCommand.Transaction = SQLiteTransaction;
                                        SQLiteCommand.Connection = SQLiteConnection;
                                        SQLiteCommand.CommandText = param_str_CommandText;
                                        SQLiteCommand.ExecuteNonQuery();
                                        SQLiteTransaction.Commit();
                                    }
                                    catch
                                    {
                                        // Unlike the ODBC branch, the failed transaction is
                                        // disposed here before the rethrow. On the success path
                                        // the committed transaction stays in the field until the
                                        // next call replaces it.
                                        SQLiteTransaction.Rollback();
                                        SQLiteTransaction.Dispose();
                                        throw;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                StackTrace currentStackTrace = new StackTrace(true);
                                string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                // As in the ODBC branch, a failed statement is reported to the
                                // caller.
                                return EASYBUSFunctions.ErrorReport.ProgrammErrors.Error_SQLExecNonQueryFailed;
                            }
                            break;
                    }
                    // Reached for every database type once the database was initialized, unless
                    // the ODBC or SQLite branch returned early.
                    return EASYBUSFunctions.ErrorReport.ProgrammErrors.NoErrorOccured;
                }
            }
            catch (Exception e)
            {
                // This is reached only by exceptions that escape a branch's own handler, such as
                // one thrown while that handler runs. After logging, control falls to the final
                // return, so such a failure is reported as Error_DatabaseIsNotInitialized.
                StackTrace currentStackTrace = new StackTrace(true);
                string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // This one return serves two cases: the database was never initialized, or an
            // exception reached the outer handler.
            return EASYBUSFunctions.ErrorReport.ProgrammErrors.Error_DatabaseIsNotInitialized;
        }

        /// <summary>
        /// Reads the Virtual column of the SensorListe row whose Index equals the given value and
        /// passes it out as text. Only the SQLite backend performs the lookup; for every other
        /// backend the out value stays empty. The returned code comes from OpenDataBase when
        /// opening fails, and otherwise from CloseDataBase, so a failed query is visible to the
        /// caller only as an empty string.
        /// </summary>
        public EASYBUSFunctions.ErrorReport.ProgrammErrors GetModuleHashCode(long param_i64_ModuleIndexInDatabase, out string out_str_ModuleHashCode)
        {
            // The out parameter is set at once because C# requires it to be assigned on every
            // path. The empty string is what the caller receives whenever no value is read.
            out_str_ModuleHashCode = "";
            // This default is returned unchanged when the initialized flag is false, because
            // neither OpenDataBase nor CloseDataBase runs in that case.
            EASYBUSFunctions.ErrorReport.ProgrammErrors Error = EASYBUSFunctions.ErrorReport.ProgrammErrors.Error_DatabaseOperationFailed;
            try
            {
                if (_b_WasDataBaseInitialized == true)
                {
                    // If opening fails, its code is returned as-is, and CloseDataBase is not
                    // called.
                    Error = OpenDataBase();
                    if (Error == EASYBUSFunctions.ErrorReport.ProgrammErrors.NoErrorOccured)
                    {
                        try
                        {
                            switch (db_DataBaseType)
                            {
                                // The connection state is checked but nothing is read, so the out
                                // value stays empty and the result is whatever CloseDataBase
                                // returns.
                                case DataBaseType.MSAccess:
                                    try
                                    {
                                        if (ODBCConnection.State == ConnectionState.Open)
                                        {
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                        ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                        MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                                    }
                                    break;

                                // The SQL Server, MySQL and PostgreSQL branches read nothing
                                // either; the outcome is the same as for MSAccess.
                                case DataBaseType.MSSQLServer:
                                    try
                                    {
                                    }
                                    catch (Exception e)
                                    {
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                        ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                        MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;

                                case DataBaseType.MySQL:
                                    try
                                    {
                                    }
                                    catch (Exception e)
                                    {
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                        ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                        MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;

                                case DataBaseType.PostgreSQL:
                                    break;

                                case DataBaseType.SQLite:
                                    try
                                    {
                                        if (SQLiteConnection.State == ConnectionState.Open)
                                        {
                                            SQLiteTransaction = SQLiteConnection.BeginTransaction();
                                            SQLiteTransaction.Commit();
                                            SQLiteCommand = new SQLiteCommand();
                                            SQLiteCommand.Transaction = SQLiteTransaction;
                                            SQLiteCommand.Connection = SQLiteConnection;
                                            // The index is a long, so its text contains only
                                            // digits and an optional minus sign. Index is wrapped
                                            // in double quotes because INDEX is an SQL keyword.
                                            // For example, 42 gives: SELECT Virtual FROM
                                            // SensorListe WHERE "Index" = 42;
                                            string str_CommandText = "SELECT Virtual FROM SensorListe WHERE \"Index\" = " +
                                                param_i64_ModuleIndexInDatabase.ToString() + ";";
                                            SQLiteCommand.CommandText = str_CommandText;
                                            try
                                            {
                                                // The reader is kept in the shared field, so a later
                                                // call on this instance replaces it.
                                                SQLiteDataReader = SQLiteCommand.ExecuteReader();
                                                // Only the first matching row is read. If no row
                                                // matches, the out value stays empty and no error is
                                                // logged.
                                                if (SQLiteDataReader.Read())
                                                {
                                                    try
                                                    {
                                                        // If column 0 cannot be read as a string, the
                                                        // handler below logs the failure and the out value
                                                        // keeps the empty string.
                                                        out_str_ModuleHashCode = SQLiteDataReader.GetString(0);
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        StackTrace currentStackTrace = new StackTrace(true);
                                                        string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                                        ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                                        MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                    }
                                                }
                                                // Close is still reached after a GetString failure,
                                                // because that failure is caught just above. An
                                                // exception from ExecuteReader or Read skips it and
                                                // goes straight to the handler below.
                                                SQLiteDataReader.Close();
                                            }
                                            catch (Exception e)
                                            {
                                                // This handles failures while running the query or
                                                // reading its rows; the method carries on and closes
                                                // the database.
                                                StackTrace currentStackTrace = new StackTrace(true);
                                                string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                                ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                                MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // This handles failures while setting up the transaction
                                        // or the command; the out value stays empty.
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                        ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                        MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            // Because this handler is inside the open/close block, CloseDataBase
                            // below still runs after any failure in the switch.
                            StackTrace currentStackTrace = new StackTrace(true);
                            string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                            ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                            MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        // The close result overwrites Error. A successful close therefore returns
                        // NoErrorOccured even when the lookup itself logged an error.
                        Error = CloseDataBase();
                    }
                }
            }
            catch (Exception e)
            {
                // Error keeps the last value assigned before the exception: the default, the
                // OpenDataBase result, or the CloseDataBase result.
                StackTrace currentStackTrace = new StackTrace(true);
                string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return Error;
        }

        /// <summary>
        /// Returns the number the next recording of a module should get: the highest Aufzeichnung
        /// stored for that module plus one, or 1 when the module has no recordings yet. The result
        /// is -1 when the database is not initialized, when it cannot be opened, when the backend
        /// is not SQLite, when the SQLite connection is not open, or when reading the value fails.
        /// </summary>
        public Int64 GetActualRecordIndexFromDatabase(Int64 param_i64_ModulIndexInDatabase)
        {
            // -1 is the failure sentinel. It is returned unchanged on every path that never
            // reaches a successful read or the no-row case.
            Int64 loc_i64_RecordIndex = -1;
            try
            {
                if (_b_WasDataBaseInitialized == true)
                {
                    // When opening fails, the method returns -1 without calling CloseDataBase.
                    EASYBUSFunctions.ErrorReport.ProgrammErrors Error = OpenDataBase();
                    if (Error == EASYBUSFunctions.ErrorReport.ProgrammErrors.NoErrorOccured)
                    {
                        try
                        {
                            switch (db_DataBaseType)
                            {
                                // For MSAccess only the connection state is checked, so the method
                                // returns -1.
                                case DataBaseType.MSAccess:
                                    try
                                    {
                                        if (ODBCConnection.State == ConnectionState.Open)
                                        {
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                        ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                        MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;

                                // The SQL Server, MySQL and PostgreSQL branches also leave the
                                // result at -1.
                                case DataBaseType.MSSQLServer:
                                    try
                                    {
                                    }
                                    catch (Exception e)
                                    {
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                        ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                        MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;

                                case DataBaseType.MySQL:
                                    try
                                    {
                                    }
                                    catch (Exception e)
                                    {
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                        ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                        MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;

                                case DataBaseType.PostgreSQL:
                                    break;

                                case DataBaseType.SQLite:
                                    try
                                    {
                                        if (SQLiteConnection.State == ConnectionState.Open)
                                        {
                                            // No transaction is attached here, unlike in
                                            // ExecuteNonQuery; the SELECT runs on the connection
                                            // alone.
                                            SQLiteCommand = new SQLiteCommand();
                                            SQLiteCommand.Connection = SQLiteConnection;
                                            // The subquery finds the module's highest recording
                                            // number, and the outer query returns that row. For
                                            // module 3 with recordings 1, 2 and 5, it returns the
                                            // row where Aufzeichnung is 5. When there are no
                                            // recordings, MAX yields NULL, the comparison matches
                                            // nothing, and no row comes back. StoppZeit is
                                            // selected, but only column 0 is read.
                                            string str_CommandText = "SELECT Aufzeichnung, StoppZeit FROM Aufzeichnungen WHERE ModulIndex = " +
                                                            param_i64_ModulIndexInDatabase.ToString() + " AND Aufzeichnung = " +
                                                            "(SELECT MAX (Aufzeichnung) FROM Aufzeichnungen WHERE ModulIndex = " +
                                                            param_i64_ModulIndexInDatabase.ToString() + " );";
                                            SQLiteCommand.CommandText = str_CommandText;
                                            SQLiteDataReader = SQLiteCommand.ExecuteReader();
                                            if (SQLiteDataReader.Read())
                                            {
                                                try
                                                {
                                                    // The next number is one past the current maximum: a
                                                    // stored 5 yields 6. If the column cannot be read as
                                                    // Int64, the handler keeps -1.
                                                    loc_i64_RecordIndex = SQLiteDataReader.GetInt64(0);
                                                    loc_i64_RecordIndex++;
                                                }
                                                catch (Exception e)
                                                {
                                                    // This handler's message leaves out the file name
                                                    // that the other handlers include.
                                                    StackTrace currentStackTrace = new StackTrace(true);
                                                    string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                                    ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                                    MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                }
                                            }
                                            else
                                            {
                                                // No row means the module has no recordings yet, so
                                                // numbering starts at 1.
                                                loc_i64_RecordIndex = 1;
                                            }
                                            // Closing the reader releases it before CloseDataBase
                                            // runs. An exception from ExecuteReader or Read skips
                                            // this and goes to the handler below.
                                            SQLiteDataReader.Close();
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // Any value assigned before the exception is kept, so the
                                        // result can already be the computed number if a later
                                        // step failed.
                                        StackTrace currentStackTrace = new StackTrace(true);
                                        string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                                        ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                                        MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            StackTrace currentStackTrace = new StackTrace(true);
                            string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                            ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                            MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        // The close result is stored but not used; the return value depends only
                        // on the record index.
                        Error = CloseDataBase();
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions that escape the inner handlers end here, and the method returns
                // whatever index value was set before them.
                StackTrace currentStackTrace = new StackTrace(true);
                string str_FuncSig = "Function: " + currentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + currentStackTrace.GetFrame(0).GetFileName() + " in Line: " + currentStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FuncSig + " failed...\n", Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);
                MessageBox.Show(str_FuncSig + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // The callers see three kinds of result: -1 for any failure, 1 for a module without
            // recordings, and max plus one otherwise.
            return loc_i64_RecordIndex;
        }
    }
}
