/*
 * Reads summary facts from the connected database: the stored connection string, how many
 * recordings or measured values belong to a module, and the earliest and latest Zeit value of a
 * module or of one of its recordings. Each method first checks _b_WasDataBaseInitialized. The four
 * query methods then call OpenDataBase, switch on db_DataBaseType, and in the SQLite branch build
 * one aggregate SELECT, run it through the shared SQLiteCommand and SQLiteDataReader members and
 * copy the single result into the out parameter. The outcome is an ErrorReport.ProgrammErrors code
 * plus the out value, which starts at a fallback so every path assigns it. Handlers around a whole
 * method, and around each GetConnectionString case, log to the event log and show a message box,
 * while handlers around reading one reader value only log.
 */
using System;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Windows;
using System.Data;

using ErrorLogging;
using NeedfulThings;
using EASYBUSFunctions;

namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        /// <summary>
        /// Hands back the connection string of the connection object this class already holds,
        /// without calling OpenDataBase. The out value is set to an empty string first, so it is
        /// assigned on every path. A successful MSAccess or SQLite case returns from inside the
        /// switch. Without prior initialization, control falls straight to the final
        /// ERROR_Unspecific_DataBaseConnection return and no message is shown.
        /// </summary>
        public ErrorReport.ProgrammErrors GetConnectionString(out string out_str_ConnectionString)
        {
            out_str_ConnectionString = "";
            try
            {
                if (_b_WasDataBaseInitialized)
                {
                    // the whole connection string from the database driver will be returned
                    switch (db_DataBaseType)
                    {
                        case DataBaseType.MSAccess:
                            {
                                try
                                {
                                    // For MSAccess the string comes from the ODBC connection
                                    // object, so it is the text that connection was built with.
                                    out_str_ConnectionString = ODBCConnection.ConnectionString;
                                    return ErrorReport.ProgrammErrors.NoProgrammError;
                                }
                                catch (Exception e)
                                {
                                    // StackTrace(true) gathers file and line data, and frame 0 is
                                    // this method itself. The text therefore names
                                    // GetConnectionString and the line where this StackTrace is
                                    // built inside the catch, not the line that threw; the throw
                                    // site is only in e.StackTrace. Without debug symbols the file
                                    // name is null and the line number is 0.
                                    System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                                    string err_str = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + "in File: " + err_frame.GetFrame(0).GetFileName() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                                    // The event log entry is written before the message box, so
                                    // the failure is recorded even while the modal box waits for
                                    // the user to press OK.
                                    ErrorLogging.EventLogging.WriteEventLog(err_str + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                                    // MessageBox.Show blocks the calling thread until the user
                                    // closes the box, so the method continues only afterwards and
                                    // then breaks out to the NotSupported return below.
                                    System.Windows.Forms.MessageBox.Show(err_str + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                            }
                            break;

                        case DataBaseType.MSSQLServer:
                            {
                                try
                                {

                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                                    string err_str = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + "in File: " + err_frame.GetFrame(0).GetFileName() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                                    ErrorLogging.EventLogging.WriteEventLog(err_str + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                                    System.Windows.Forms.MessageBox.Show(err_str + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                            }
                            break;

                        case DataBaseType.MySQL:
                            {
                                try
                                {

                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                                    string err_str = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + "in File: " + err_frame.GetFrame(0).GetFileName() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                                    ErrorLogging.EventLogging.WriteEventLog(err_str + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                                    System.Windows.Forms.MessageBox.Show(err_str + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                            }
                            break;

                        case DataBaseType.PostgreSQL:
                            break;


                        case DataBaseType.SQLite:
                            {
                                try
                                {
                                    // For SQLite the string is read from the SQLite connection
                                    // object, the same connection the query methods below use.
                                    out_str_ConnectionString = SQLiteConnection.ConnectionString;
                                    return ErrorReport.ProgrammErrors.NoProgrammError;
                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                                    string err_str = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + "in File: " + err_frame.GetFrame(0).GetFileName() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                                    ErrorLogging.EventLogging.WriteEventLog(err_str + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                                    System.Windows.Forms.MessageBox.Show(err_str + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                            }
                            break;

                        default:
                            break;

                    }
                    // Reached by any case that did not return above, including an MSAccess or
                    // SQLite case whose handler caught an exception. A failure inside those cases
                    // is therefore reported with this code rather than the unspecific one.
                    return ErrorReport.ProgrammErrors.ERROR_DataBaseType_NotSupported;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                // Unlike the case handlers, this text leaves out the file name and carries only
                // the method and line.
                string err_str = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(err_str + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                System.Windows.Forms.MessageBox.Show(err_str + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Returned when the database was never initialized, or after the outer handler above
            // has logged and shown the exception; the out value is then the empty string.
            return ErrorReport.ProgrammErrors.ERROR_Unspecific_DataBaseConnection;
        }

        /// <summary>
        /// this function returns the number of the all the records in the database all together
        /// </summary>
        /// <param name="out_i64_AnzahlDerAufzeichnungen">the number of Records in total</param>
        public ErrorReport.ProgrammErrors GetAnzahlDerAufzeichnungen(Int64 param_i64_ModuleIndexInDatabase, Int64 param_i64_RecordIndexInDataBase, out Int64 out_i64_AnzahlDerAufzeichnungen)
        {
            // -1 marks a count that was never read. It remains when the connection is not open or
            // when the value can't be read as Int64, and in both cases the method still returns
            // NoProgrammError.
            out_i64_AnzahlDerAufzeichnungen = -1;
            try
            {
                if (_b_WasDataBaseInitialized)
                {
                    // OpenDataBase is called before the switch on every call. If it reports any
                    // error, control skips to the final ERROR_Unspecific_DataBaseConnection
                    // return, so the specific code from OpenDataBase is not passed on to the
                    // caller.
                    ErrorReport.ProgrammErrors err_Error = OpenDataBase();

                    if (err_Error == ErrorReport.ProgrammErrors.NoProgrammError)
                    {

                        switch (db_DataBaseType)
                        {
                            case DataBaseType.MSAccess:
                                {
                                    if (ODBCConnection.State == ConnectionState.Open)
                                    {
                                    }
                                }
                                break;

                            case DataBaseType.MSSQLServer:
                                break;

                            case DataBaseType.MySQL:
                                break;

                            case DataBaseType.PostgreSQL:
                                break;


                            case DataBaseType.SQLite:
                                {
                                    // The query runs only when OpenDataBase left the SQLite
                                    // connection in the Open state; otherwise nothing is read and
                                    // the count stays -1.
                                    if (SQLiteConnection.State == ConnectionState.Open)
                                    {
                                        // since I do not have a field for a specific record index, then search with the parameter -1
                                        if (param_i64_RecordIndexInDataBase < 0)
                                        {
                                            // A new command object replaces the class-level
                                            // SQLiteCommand on each call, and the sibling methods
                                            // reuse this member and SQLiteDataReader. Two of these
                                            // methods running at once on one instance would
                                            // therefore overwrite each other's command and reader.
                                            SQLiteCommand = new SQLiteCommand();
                                            SQLiteCommand.Connection = SQLiteConnection;

                                            // The module index is written into the SQL text with
                                            // ToString. With module 3 the text becomes SELECT
                                            // COUNT ("Index") FROM Aufzeichnungen WHERE ModulIndex
                                            // = 3. Index is double quoted because INDEX is an
                                            // SQLite keyword.
                                            string err_str = "SELECT COUNT (\"Index\") FROM Aufzeichnungen WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString();

                                            SQLiteCommand.CommandText = err_str;
                                            SQLiteDataReader = SQLiteCommand.ExecuteReader();
                                            // COUNT always yields exactly one row, so Read
                                            // succeeds, and a module with no recordings gives 0
                                            // rather than leaving -1.
                                            if (SQLiteDataReader.Read())
                                            {
                                                try
                                                {
                                                    // get just the first value
                                                    out_i64_AnzahlDerAufzeichnungen = SQLiteDataReader.GetInt64(0);
                                                }
                                                catch (Exception e)
                                                {
                                                    // calculate the error frame
                                                    System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                                                    // This handler only writes the event log and shows
                                                    // no message box. A value that can't be read as
                                                    // Int64 leaves the count at -1, and the method still
                                                    // returns NoProgrammError.
                                                    string err_str2 = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                                                    ErrorLogging.EventLogging.WriteEventLog(err_str2 + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);
                                                }
                                            }
                                            // Closing the reader ends the statement, which frees
                                            // the shared connection for the next query made
                                            // through these methods.
                                            SQLiteDataReader.Close();
                                        }
                                        else
                                        {
                                            // Any record index of 0 or above names a single
                                            // recording, so the count is set to 1 without a query.
                                            // For example, record 5 gives 1, record 0 also gives
                                            // 1, and -1 takes the counting path above.
                                            out_i64_AnzahlDerAufzeichnungen = 1;
                                        }
                                    }
                                }
                                break;

                            default:
                                break;

                        }
                        // Reached after every branch of the switch, including SQLite when the
                        // connection was not open. NoProgrammError here means OpenDataBase
                        // succeeded, not that the out value was filled.
                        return ErrorReport.ProgrammErrors.NoProgrammError;
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                string err_str = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + "in File: " + err_frame.GetFrame(0).GetFileName() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(err_str + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                System.Windows.Forms.MessageBox.Show(err_str + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Returned when the database was never initialized, when OpenDataBase failed, or after
            // the outer handler. In the first two cases the out value is still -1.
            return ErrorReport.ProgrammErrors.ERROR_Unspecific_DataBaseConnection;
        }

        /// <summary>
        /// this function returns the number of the all the measuring points in the database all together
        /// </summary>
        /// <param name="out_i64_AnzahlDerMesswerte">the number of all measuring points together</param>
        public ErrorReport.ProgrammErrors GetAnzahlDerMesswerte(Int64 param_i64_ModuleIndexInDatabase, Int64 param_i64_RecordIndexInDataBase, out Int64 out_i64_AnzahlDerMesswerte)
        {
            // Same -1 fallback as the recording count; it stays when the connection is not open or
            // the COUNT value can't be read.
            out_i64_AnzahlDerMesswerte = -1;
            try
            {
                if (_b_WasDataBaseInitialized)
                {
                    // As in the other query methods, an OpenDataBase error skips the switch and
                    // ends in the unspecific error return.
                    ErrorReport.ProgrammErrors err_Error = OpenDataBase();

                    if (err_Error == ErrorReport.ProgrammErrors.NoProgrammError)
                    {
                        switch (db_DataBaseType)
                        {
                            case DataBaseType.MSAccess:
                                {
                                    if (ODBCConnection.State == ConnectionState.Open)
                                    {
                                    }
                                }
                                break;

                            case DataBaseType.MSSQLServer:
                                break;

                            case DataBaseType.MySQL:
                                break;

                            case DataBaseType.PostgreSQL:
                                break;


                            case DataBaseType.SQLite:
                                {
                                    if (SQLiteConnection.State == ConnectionState.Open)
                                    {
                                        // The class-level command is replaced here too, so the
                                        // command and reader of a previous call are no longer
                                        // reachable through these members.
                                        SQLiteCommand = new SQLiteCommand();
                                        SQLiteCommand.Connection = SQLiteConnection;

                                        string err_str;
                                        // Unlike GetAnzahlDerAufzeichnungen, the record filter
                                        // applies only to indices above zero, so record 0 or any
                                        // negative value counts every row of the module. Module 2
                                        // with record 7 gives SELECT COUNT ("Index") FROM
                                        // Messwerten WHERE ModulIndex = 2 AND Aufzeichnung = 7,
                                        // and module 2 with record 0 drops the AND clause.
                                        if (param_i64_RecordIndexInDataBase > 0)
                                        {
                                            err_str = "SELECT COUNT (\"Index\") FROM Messwerten WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString() + " AND Aufzeichnung = " + param_i64_RecordIndexInDataBase.ToString();
                                        }
                                        else
                                        {
                                            err_str = "SELECT COUNT (\"Index\") FROM Messwerten WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString();
                                        }

                                        SQLiteCommand.CommandText = err_str;
                                        SQLiteDataReader = SQLiteCommand.ExecuteReader();
                                        // COUNT returns one row even when no row matches, so an
                                        // empty selection yields 0.
                                        if (SQLiteDataReader.Read())
                                        {
                                            try
                                            {
                                                // get just the first value
                                                out_i64_AnzahlDerMesswerte = SQLiteDataReader.GetInt64(0);
                                            }
                                            catch (Exception e)
                                            {
                                                // calculate the error frame
                                                System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                                                string err_str2 = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                                                // Only logged, with no message box. The count stays
                                                // -1 and NoProgrammError is still returned.
                                                ErrorLogging.EventLogging.WriteEventLog(err_str2 + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);
                                            }
                                        }
                                        // The reader is closed whether or not a row was read, so
                                        // the connection is free for the next command.
                                        SQLiteDataReader.Close();
                                    }
                                }
                                break;

                            default:
                                break;

                        }
                        // Success here means the database opened; the count may still be -1 if the
                        // SQLite connection was not open or the value could not be read.
                        return ErrorReport.ProgrammErrors.NoProgrammError;
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                string err_str = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + "in File: " + err_frame.GetFrame(0).GetFileName() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(err_str + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                System.Windows.Forms.MessageBox.Show(err_str + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Returned when the database was never initialized, when OpenDataBase failed, or after
            // the outer handler has logged and shown the exception.
            return ErrorReport.ProgrammErrors.ERROR_Unspecific_DataBaseConnection;
        }

        /// <summary>
        /// this function returns the start time of a record or all of the data
        /// </summary>
        /// <param name="out_dt_ErsterMesswert">the start time of a record or the whole data</param>
        public ErrorReport.ProgrammErrors GetStartZeit(Int64 param_i64_ModuleIndexInDatabase, Int64 param_i64_RecordIndexInDataBase, out DateTime out_dt_ErsterMesswert)
        {
            // DateTime.UtcNow is the fallback. It is what the caller receives when no query runs
            // or when the MIN value can't be read as a DateTime.
            out_dt_ErsterMesswert = DateTime.UtcNow;
            try
            {
                if (_b_WasDataBaseInitialized)
                {
                    // The database is opened on each call before the switch; any error from
                    // OpenDataBase sends control to the unspecific error return.
                    ErrorReport.ProgrammErrors err_Error = OpenDataBase();

                    if (err_Error == ErrorReport.ProgrammErrors.NoProgrammError)
                    {
                        switch (db_DataBaseType)
                        {
                            case DataBaseType.MSAccess:
                                {
                                    if (ODBCConnection.State == ConnectionState.Open)
                                    {
                                    }
                                }
                                break;

                            case DataBaseType.MSSQLServer:
                                break;

                            case DataBaseType.MySQL:
                                break;

                            case DataBaseType.PostgreSQL:
                                break;


                            case DataBaseType.SQLite:
                                {
                                    if (SQLiteConnection.State == ConnectionState.Open)
                                    {
                                        // The shared command member is rebuilt and bound to the
                                        // SQLite connection before the text is set.
                                        SQLiteCommand = new SQLiteCommand();
                                        SQLiteCommand.Connection = SQLiteConnection;

                                        string err_str;
                                        // A record index above zero limits MIN (Zeit) to that
                                        // recording of the module, while 0 or a negative value
                                        // spans every row of the module. For example, module 4
                                        // with record 0 gives SELECT MIN (Zeit) FROM Messwerten
                                        // WHERE ModulIndex = 4.
                                        if (param_i64_RecordIndexInDataBase > 0)
                                        {
                                            err_str = "SELECT MIN (Zeit) FROM Messwerten WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString() + " AND Aufzeichnung = " + param_i64_RecordIndexInDataBase.ToString();
                                        }
                                        else
                                        {
                                            // including all the data
                                            err_str = "SELECT MIN (Zeit) FROM Messwerten WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString();
                                        }
                                        SQLiteCommand.CommandText = err_str;
                                        SQLiteDataReader = SQLiteCommand.ExecuteReader();
                                        // MIN over no matching rows still returns one row holding
                                        // NULL, which GetDateTime can't convert. The throw lands
                                        // in the inner handler and the UtcNow fallback stays in
                                        // place.
                                        if (SQLiteDataReader.Read())
                                        {
                                            try
                                            {
                                                // get just the first value
                                                out_dt_ErsterMesswert = SQLiteDataReader.GetDateTime(0);
                                            }
                                            catch (Exception e)
                                            {
                                                // calculate the error frame
                                                System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                                                string err_str2 = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                                                // Only logged, with no message box. The method goes
                                                // on to close the reader and return NoProgrammError.
                                                ErrorLogging.EventLogging.WriteEventLog(err_str2 + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);
                                            }
                                        }
                                        // The reader is closed after the single value is taken, so
                                        // the next query made through these methods can run on the
                                        // shared connection.
                                        SQLiteDataReader.Close();
                                    }
                                }
                                break;

                            default:
                                break;

                        }
                        // NoProgrammError here means OpenDataBase succeeded; the out value may
                        // still be the UtcNow fallback.
                        return ErrorReport.ProgrammErrors.NoProgrammError;
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                string err_str = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + "in File: " + err_frame.GetFrame(0).GetFileName() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(err_str + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                System.Windows.Forms.MessageBox.Show(err_str + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Returned when the database was never initialized, when OpenDataBase failed, or after
            // the outer handler; the out value then holds the UtcNow fallback.
            return ErrorReport.ProgrammErrors.ERROR_Unspecific_DataBaseConnection;
        }

        /// <summary>
        /// this function returns the end time of a record or of the whole data
        /// </summary>
        /// <param name="out_dt_LetzterMesswert">the end time of a record or of the whole data</param>
        public ErrorReport.ProgrammErrors GetStoppZeit(Int64 param_i64_ModuleIndexInDatabase, Int64 param_i64_RecordIndexInDataBase, out DateTime out_dt_LetzterMesswert)
        {
            // UtcNow is the fallback here as well; it stays when the connection is not open or
            // when the MAX value can't be read.
            out_dt_LetzterMesswert = DateTime.UtcNow;
            try
            {
                if (_b_WasDataBaseInitialized)
                {
                    // OpenDataBase runs before the switch, and any error it reports ends in the
                    // unspecific error return below.
                    ErrorReport.ProgrammErrors err_Error = OpenDataBase();

                    if (err_Error == ErrorReport.ProgrammErrors.NoProgrammError)
                    {
                        switch (db_DataBaseType)
                        {
                            case DataBaseType.MSAccess:
                                {
                                    if (ODBCConnection.State == ConnectionState.Open)
                                    {
                                    }
                                }
                                break;

                            case DataBaseType.MSSQLServer:
                                break;

                            case DataBaseType.MySQL:
                                break;

                            case DataBaseType.PostgreSQL:
                                break;


                            case DataBaseType.SQLite:
                                {
                                    if (SQLiteConnection.State == ConnectionState.Open)
                                    {
                                        // A fresh command replaces the shared SQLiteCommand member
                                        // and is bound to the SQLite connection.
                                        SQLiteCommand = new SQLiteCommand();
                                        SQLiteCommand.Connection = SQLiteConnection;

                                        string err_str;
                                        // The scope rule matches GetStartZeit, but with MAX.
                                        // Module 4 with record 9 gives SELECT MAX (Zeit) FROM
                                        // Messwerten WHERE ModulIndex = 4 AND Aufzeichnung = 9,
                                        // and module 4 with record -1 drops the AND clause and
                                        // takes the latest Zeit of the whole module.
                                        if (param_i64_RecordIndexInDataBase > 0)
                                        {
                                            err_str = "SELECT MAX (Zeit) FROM Messwerten WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString() + " AND Aufzeichnung = " + param_i64_RecordIndexInDataBase.ToString();
                                        }
                                        else
                                        {
                                            // including all the data
                                            err_str = "SELECT MAX (Zeit) FROM Messwerten WHERE ModulIndex = " + param_i64_ModuleIndexInDatabase.ToString();
                                        }

                                        SQLiteCommand.CommandText = err_str;
                                        SQLiteDataReader = SQLiteCommand.ExecuteReader();
                                        // With no matching rows, MAX yields one NULL row.
                                        // GetDateTime then throws into the inner handler and the
                                        // fallback time is kept.
                                        if (SQLiteDataReader.Read())
                                        {
                                            try
                                            {
                                                // get just the first value
                                                out_dt_LetzterMesswert = SQLiteDataReader.GetDateTime(0);
                                            }
                                            catch (Exception e)
                                            {
                                                // calculate the error frame
                                                System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                                                string err_str2 = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                                                // Only logged, with no message box. The method still
                                                // returns NoProgrammError after closing the reader.
                                                ErrorLogging.EventLogging.WriteEventLog(err_str2 + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);
                                            }
                                        }
                                        // Closed on both the read and the not-read path, so the
                                        // shared reader member does not keep the statement open.
                                        SQLiteDataReader.Close();
                                    }
                                }
                                break;

                            default:
                                break;

                        }
                        // Reached after the switch once OpenDataBase succeeded, whether or not the
                        // SQLite query ran.
                        return ErrorReport.ProgrammErrors.NoProgrammError;
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.StackTrace err_frame = new System.Diagnostics.StackTrace(true);
                string err_str = "Function: " + err_frame.GetFrame(0).GetMethod().ToString() + "in File: " + err_frame.GetFrame(0).GetFileName() + " in Line: " + err_frame.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(err_str + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, System.Diagnostics.EventLogEntryType.Error);

                System.Windows.Forms.MessageBox.Show(err_str + "\n" + System.Reflection.Assembly.GetExecutingAssembly().ToString() + "\n" + e.Message.ToString() + "\n" + e.StackTrace.ToString(), "Error Message", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Returned when the database was never initialized, when OpenDataBase failed, or after
            // the outer handler has logged and shown the exception.
            return ErrorReport.ProgrammErrors.ERROR_Unspecific_DataBaseConnection;
        }
    }
}
