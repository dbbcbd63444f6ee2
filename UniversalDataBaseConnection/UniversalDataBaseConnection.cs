/*
 * Wraps database access in one class that sends each operation to an ODBC or SQLite provider,
 * chosen by the stored DataBaseType. A caller first stores the type and connection settings with
 * InitializeDataBase; until then the data methods return GeneralDataBaseError. The schema, insert
 * and batch methods call OpenDataBase, switch on the type, run commands through the shared
 * connection, command and transaction fields, and return the result of CloseDataBase. The two read
 * methods instead build a fresh connection and adapter and let Fill fetch the rows. Failures are
 * written to the event log and often also shown in a message box, and every outcome is reported as
 * an ErrorReport.ProgrammErrors value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ErrorLogging;
using EASYBUSCommands;
using EASYBUSFunctions;
using NeedfulThings;
using XML_Helper;

namespace UniversalDataBaseConnection
{
    public partial class UniversalDataBaseConnection
    {
        /// <summary>
        /// Backing store for XMLPathAndFileName; it stays null until the getter first builds the
        /// default path or the setter accepts an existing file.
        /// </summary>
        private static string _XMLPathAndFileName;
        /// <summary>
        /// Each provider has its own set of fields, and db_DataBaseType decides which set a method
        /// uses. The read methods replace this connection with a new instance on every call, so it
        /// holds whichever connection was created last.
        /// </summary>
        System.Data.Odbc.OdbcConnection ODBCConnection;
        System.Data.SQLite.SQLiteConnection SQLiteConnection;

        /// <summary>
        /// The commands, readers, transactions and adapters below are instance fields, not locals,
        /// so consecutive calls on one object overwrite each other's objects; one instance should
        /// not be used by two operations at once.
        /// </summary>
        System.Data.Odbc.OdbcCommand ODBCCommand;
        System.Data.SQLite.SQLiteCommand SQLiteCommand;

        System.Data.Odbc.OdbcCommand ODBCSelectCommand;
        System.Data.SQLite.SQLiteCommand SQLiteSelectCommand;

        System.Data.Odbc.OdbcCommand ODBCUpdateCommand;
        System.Data.SQLite.SQLiteCommand SQLiteUpdateCommand;

        System.Data.Odbc.OdbcDataReader ODBCDataReader;
        System.Data.SQLite.SQLiteDataReader SQLiteDataReader;

        System.Data.Odbc.OdbcTransaction ODBCTransaction;
        System.Data.SQLite.SQLiteTransaction SQLiteTransaction;

        System.Data.Odbc.OdbcDataAdapter ODBCDataAdapter;
        System.Data.SQLite.SQLiteDataAdapter SQLiteDataAdapter;

        /// <summary>
        /// Selects the switch branch in every data method; it is none after construction, and none
        /// falls into the default branches, which do nothing.
        /// </summary>
        DataBaseType db_DataBaseType;

        /// <summary>
        /// Connection settings are stored by InitializeDataBase; the constructor sets them to empty
        /// strings and port 0.
        /// </summary>
        string str_IPNumber;
        string str_DataBase;
        string str_UserName;
        string str_PassWord;

        Int16 i16_PortNumber;

        /// <summary>
        /// Gate flag for every data method: it is set to true only at the end of the assignments in
        /// InitializeDataBase, and while it is false those methods return GeneralDataBaseError
        /// without touching a connection.
        /// </summary>
        Boolean _b_WasDataBaseInitialized;

        #region public delegate method for swiching the language

        /// <summary>
        /// used to set the actual used language of the MDI to switch dialogues, messages and help files
        /// </summary>
        public static EASYBUSCommands.Sprache SystemLanguage
        {
            // Returns the static language field shared by all instances; the setter below also
            // changes the culture of the calling thread.
            get
            {
                return ecs_Language;
            }
            set
            {
                // The field is written only when the value differs, but the culture below is
                // applied on every set, so setting the same language again still resets the thread
                // culture.
                if (ecs_Language != value)
                {
                    ecs_Language = value;
                }
                // The initial de-DE is overwritten in every branch of the switch, because each
                // case and the default assign a culture.
                CultureInfo myCulture = CultureInfo.GetCultureInfo("de-DE");
                // Maps the language to a fixed culture; for example Sprache.France gives fr-FR,
                // and any value not listed falls back to en-GB.
                switch (value)
                {
                    case Sprache.Czech:
                        myCulture = CultureInfo.GetCultureInfo("cs-CZ");
                        break;

                    case Sprache.English:
                        myCulture = CultureInfo.GetCultureInfo("en-GB");
                        break;

                    case Sprache.France:
                        myCulture = CultureInfo.GetCultureInfo("fr-FR");
                        break;

                    case Sprache.German:
                        myCulture = CultureInfo.GetCultureInfo("de-DE");
                        break;

                    case Sprache.Italian:
                        myCulture = CultureInfo.GetCultureInfo("it-IT");
                        break;

                    default:
                        myCulture = CultureInfo.GetCultureInfo("en-GB");
                        break;
                }
                // Only the current thread is changed, so number and date formatting and resource
                // lookups on other threads keep their own culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = myCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = myCulture;
                // The resource class of the ManagedEASYBus project also gets the culture, so its
                // localized strings follow the chosen language.
                ManagedEASYBus.Properties.Resources.Culture = myCulture;
            }
        }

        #endregion public delegate method for swiching the language

        #region Method for asign Configuration file

        /// <summary>
        /// Path of the XML configuration file, shared by all instances.
        /// </summary>
        public static string XMLPathAndFileName
        {
            get
            {
                // Default path is the application's current directory plus XML\HauptMenü.XML; the
                // getter does not check that this file exists.
                if (_XMLPathAndFileName == null)
                {
                    _XMLPathAndFileName = SystemInfo.CurrentDirectory + @"\XML" + @"\" + "HauptMenü" + ".XML";
                }
                return _XMLPathAndFileName;
            }
            set
            {
                // A value that names no existing file is silently ignored, and the previous path
                // stays in place; File.Exists also returns false for null or empty strings.
                if (File.Exists(value))
                {
                    _XMLPathAndFileName = value;
                }
            }
        }

        #endregion Method for asign Configuration file

        /// <summary>
        /// Puts the object into the uninitialized state, so every data method fails with
        /// GeneralDataBaseError until InitializeDataBase is called.
        /// </summary>
        public UniversalDataBaseConnection()
        {
            db_DataBaseType = DataBaseType.none;
            str_IPNumber = "";
            str_DataBase = "";
            str_UserName = "";
            str_PassWord = "";
            i16_PortNumber = 0;
            _b_WasDataBaseInitialized = false;
        }

        /// <summary>
        /// Read-only view of the type stored by InitializeDataBase; none before that.
        /// </summary>
        public DataBaseType DataBaseType
        {
            get
            {
                return db_DataBaseType;
            }
        }

        /// <summary>
        /// Overload for a local database file with no credentials; user, password and address are
        /// passed as empty strings and the port as 0.
        /// </summary>
        public void InitializeDataBase(DataBaseType param_dbt_DataBaseType, string param_str_DataBaseName)
        {
            InitializeDataBase(param_dbt_DataBaseType, param_str_DataBaseName, "", "", "", 0);
        }

        /// <summary>
        /// Overload with credentials but no server address; the address is passed as an empty
        /// string and the port as 0.
        /// </summary>
        public void InitializeDataBase(DataBaseType param_dbt_DataBaseType, string param_str_DataBaseName, string param_str_UserName, string param_str_Password)
        {
            InitializeDataBase(param_dbt_DataBaseType, param_str_DataBaseName, param_str_UserName, param_str_Password, "", 0);
        }

        /// <summary>
        /// Only stores the settings and marks the object as initialized; no connection is opened
        /// here, so a wrong name or password surfaces later, in OpenDataBase or Fill.
        /// </summary>
        public void InitializeDataBase(DataBaseType param_dbt_DataBaseType, string param_str_DataBaseName, string param_str_UserName, string param_str_Password, string param_str_IPAddress, Int16 param_i16_PortNumber)
        {
            try
            {
                db_DataBaseType = param_dbt_DataBaseType;
                str_IPNumber = param_str_IPAddress;
                str_DataBase = param_str_DataBaseName;
                str_UserName = param_str_UserName;
                str_PassWord = param_str_Password;
                i16_PortNumber = param_i16_PortNumber;
                _b_WasDataBaseInitialized = true;
            }
            catch (Exception x)
            {
                // Frame 0 of a new StackTrace is this method itself; the file name and line number
                // are filled only when debug symbols are available.
                StackTrace stack_trace = new StackTrace(true);
                string string_ExceptionPlace = "Function: " + stack_trace.GetFrame(0).GetMethod().ToString() + "in File: " + stack_trace.GetFrame(0).GetFileName() + " in Line: " + stack_trace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(string_ExceptionPlace + " failed...\n", Assembly.GetExecutingAssembly(), x, EventLogEntryType.Error);
                // The same text goes to the event log and to a modal message box, so this path
                // needs a UI thread that can show a dialog.
                MessageBox.Show(string_ExceptionPlace + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + x.Message.ToString() + "\n" + x.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        public ErrorReport.ProgrammErrors CreateDatabase(DataBaseType param_dbt_DataBaseType, string param_str_DataBaseName)
        {
            ErrorReport.ProgrammErrors execption_report = ErrorReport.ProgrammErrors.GeneralDataBaseError;
            switch (param_dbt_DataBaseType)
            {
                case DataBaseType.MSAccess:
                    break;

                case DataBaseType.MSSQLServer:
                    break;

                case DataBaseType.MySQL:
                    break;

                case DataBaseType.PostgreSQL:
                default:
                    break;

                case DataBaseType.SQLite:
                    break;
            }
            return execption_report;
        }

        /// <summary>
        /// Add entries if necessary for beta updates
        /// </summary>
        public ErrorReport.ProgrammErrors UpdateTablesFromBetaVersion()
        {
            ErrorReport.ProgrammErrors execption_report = ErrorReport.ProgrammErrors.GeneralDataBaseError;
            if (_b_WasDataBaseInitialized)
            {
                execption_report = OpenDataBase();
                if (execption_report == ErrorReport.ProgrammErrors.StateOK)
                {
                    switch (db_DataBaseType)
                    {
                        case DataBaseType.MSAccess:
                            if (ODBCConnection.State == ConnectionState.Open)
                            {
                            }
                            break;

                        case DataBaseType.MySQL:
                            break;

                        case DataBaseType.PostgreSQL:
                            break;

                        case DataBaseType.SQLite:
                            // Each column is probed with a SELECT; if the column is missing the
                            // query throws, and the catch adds it. Because ExecuteNonQuery is
                            // used, the selected rows are never read.
                            if (SQLiteConnection.State == ConnectionState.Open)
                            {
                                /*Sensorliste*/
                                SQLiteCommand = new System.Data.SQLite.SQLiteCommand();
                                SQLiteCommand.Connection = SQLiteConnection;
                                SQLiteCommand.CommandText = "SELECT Offset FROM SensorListe";
                                try
                                {
                                    SQLiteCommand.ExecuteNonQuery();
                                }
                                catch
                                {
                                    // Scale is added only inside the Offset branch, so a file that
                                    // already has Offset but lacks Scale is left unchanged. Each
                                    // ALTER swallows its own error, so a failure on Offset does
                                    // not stop the Scale attempt.
                                    try
                                    {
                                        SQLiteCommand = new System.Data.SQLite.SQLiteCommand();
                                        SQLiteCommand.Connection = SQLiteConnection;
                                        SQLiteCommand.CommandText = "ALTER TABLE SensorListe ADD COLUMN Offset FLOAT DEFAULT 0";
                                        SQLiteCommand.ExecuteNonQuery();
                                    }
                                    catch
                                    { }

                                    try
                                    {
                                        SQLiteCommand = new System.Data.SQLite.SQLiteCommand();
                                        SQLiteCommand.Connection = SQLiteConnection;
                                        SQLiteCommand.CommandText = "ALTER TABLE SensorListe ADD COLUMN Scale FLOAT DEFAULT 0";
                                        SQLiteCommand.ExecuteNonQuery();
                                    }
                                    catch
                                    { }
                                }

                                /*Aufzeichnungen*/
                                SQLiteCommand = new System.Data.SQLite.SQLiteCommand();
                                SQLiteCommand.Connection = SQLiteConnection;
                                // Same probe for the recordings table; a missing CycleTime column
                                // is added with default 500, so existing rows read 500 after the
                                // update.
                                SQLiteCommand.CommandText = "SELECT CycleTime FROM Aufzeichnungen";
                                try
                                {
                                    SQLiteCommand.ExecuteNonQuery();
                                }
                                catch
                                {
                                    try
                                    {
                                        SQLiteCommand = new System.Data.SQLite.SQLiteCommand();
                                        SQLiteCommand.Connection = SQLiteConnection;
                                        SQLiteCommand.CommandText = "ALTER TABLE Aufzeichnungen ADD COLUMN CycleTime FLOAT DEFAULT 500";
                                        SQLiteCommand.ExecuteNonQuery();
                                    }
                                    catch
                                    { }
                                }
                            }
                            break;

                        case DataBaseType.MSSQLServer:
                        default:
                            break;
                    }
                    // Reached only when OpenDataBase succeeded; the close result becomes the
                    // return value.
                    execption_report = CloseDataBase();
                }
                return execption_report;
            }
            else return ErrorReport.ProgrammErrors.GeneralDataBaseError;
        }

        /// <summary>
        /// Builds a CREATE TABLE statement from parallel name and type arrays and runs it for
        /// MSAccess or SQLite. param_str_RowTypes must be at least as long as param_str_RowNames,
        /// and its entries are rewritten in place, so the caller sees the converted types
        /// afterwards.
        /// </summary>
        public ErrorReport.ProgrammErrors CreateTableInDataBase(string param_str_TableName, string[] param_str_RowNames, string[] param_str_RowTypes)
        {
            ErrorReport.ProgrammErrors execption_report = ErrorReport.ProgrammErrors.GeneralDataBaseError;
            if (_b_WasDataBaseInitialized)
            {
                execption_report = OpenDataBase();
                if (execption_report == ErrorReport.ProgrammErrors.StateOK)
                {
                    // The column list starts from the class's BuildIndexString value, and each
                    // column is appended after it.
                    string BuildIndexString = this.BuildIndexString;
                    for (short i = 0; i < param_str_RowNames.Length; i++)
                    {
                        // Types are converted per database; for MSAccess every BIGINT in the type
                        // text becomes INTEGER, and for PostgreSQL every DATETIME becomes
                        // TIMESTAMP WITHOUT TIME ZONE.
                        string help = param_str_RowTypes[i];
                        switch (db_DataBaseType)
                        {
                            case DataBaseType.MSAccess:
                                if (help.Contains("BIGINT"))
                                {
                                    help = help.Replace("BIGINT", "INTEGER");
                                }
                                break;

                            case DataBaseType.MySQL:
                                break;

                            case DataBaseType.PostgreSQL:
                                if (help.Contains("DATETIME"))
                                {
                                    help = help.Replace("DATETIME", "TIMESTAMP WITHOUT TIME ZONE");
                                }
                                break;

                            case DataBaseType.SQLite:
                                break;

                            case DataBaseType.MSSQLServer:
                            default:
                                break;
                        }
                        param_str_RowTypes[i] = help;
                        // Each column adds a quoted name, its type and a trailing comma; for
                        // example names {"Time","Value"} with types {"DATETIME","FLOAT"} append
                        // "Time" DATETIME, "Value" FLOAT, with a final comma and space.
                        BuildIndexString += "\"" + param_str_RowNames[i] + "\" " + param_str_RowTypes[i] + ", ";
                    }

                    #region special handling per db if necessary

                    // Strips the last two characters, which is the trailing comma and space left
                    // by the loop.
                    BuildIndexString = BuildIndexString.Remove(BuildIndexString.Length - 2);
                    switch (db_DataBaseType)
                    {
                        case DataBaseType.MSAccess:
                            if (ODBCConnection.State == ConnectionState.Open)
                            {
                                ODBCTransaction = ODBCConnection.BeginTransaction();
                                ODBCTransaction.Commit();
                                ODBCCommand = new System.Data.Odbc.OdbcCommand();
                                ODBCCommand.Transaction = ODBCTransaction;
                                ODBCCommand.Connection = ODBCConnection;
                                // The table name is placed in double quotes without escaping, and
                                // this statement has no IF NOT EXISTS, so creating an existing
                                // table raises an error here.
                                ODBCCommand.CommandText = "CREATE TABLE \"" + param_str_TableName + "\" (" + BuildIndexString + ");";
                                try
                                {
                                    ODBCCommand.ExecuteNonQuery();
                                }
                                catch (Exception x)
                                {
                                    // Errors whose message contains 42P07 are not reported; any
                                    // other error is logged and shown, and in both cases the
                                    // method goes on to close the database.
                                    if (!x.Message.Contains("42P07"))
                                    {
                                        StackTrace stack_trace = new StackTrace(true);
                                        string string_ExceptionPlace = "Function: " + stack_trace.GetFrame(0).GetMethod().ToString() + "in File: " + stack_trace.GetFrame(0).GetFileName() + " in Line: " + stack_trace.GetFrame(0).GetFileLineNumber().ToString();
                                        EventLogging.WriteEventLog(string_ExceptionPlace + " failed...\n", Assembly.GetExecutingAssembly(), x, EventLogEntryType.Error);
                                        MessageBox.Show(string_ExceptionPlace + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + x.Message.ToString() + "\n" + x.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    //exception here could be table already exist
                                }
                            }
                            break;

                        case DataBaseType.MySQL:
                            break;

                        case DataBaseType.PostgreSQL:
                            break;

                        case DataBaseType.SQLite:
                            if (SQLiteConnection.State == ConnectionState.Open)
                            {
                                SQLiteTransaction = SQLiteConnection.BeginTransaction();
                                SQLiteTransaction.Commit();
                                SQLiteCommand = new System.Data.SQLite.SQLiteCommand();
                                SQLiteCommand.Transaction = SQLiteTransaction;
                                SQLiteCommand.Connection = SQLiteConnection;
                                // The Replace changes the exact text "Index" BIGINT PRIMARY KEY
                                // AUTOINCREMENT UNIQUE, to INTEGER because SQLite accepts
                                // AUTOINCREMENT only on an INTEGER PRIMARY KEY; the match needs
                                // that exact spacing and the trailing comma.
                                SQLiteCommand.CommandText = "CREATE TABLE IF NOT EXISTS \"" + param_str_TableName + "\" (" +
                                                            BuildIndexString.Replace("\"Index\" BIGINT PRIMARY KEY AUTOINCREMENT UNIQUE,", "\"Index\" INTEGER PRIMARY KEY AUTOINCREMENT UNIQUE,") + ");";
                                // This call is not inside a try block, so a SQLite error leaves
                                // the method as an exception and CloseDataBase is not reached.
                                SQLiteCommand.ExecuteNonQuery();
                            }
                            break;

                        case DataBaseType.MSSQLServer:
                        default:
                            break;
                    }

                    #endregion special handling per db if necessary

                    execption_report = CloseDataBase();
                }
                return execption_report;
            }
            else return ErrorReport.ProgrammErrors.GeneralDataBaseError;
        }

        /// <summary>
        /// Fills a new DataSet by running the given SELECT. The mapping renames the adapter's
        /// default source table "Table" to param_str_TableName and applies the column mappings from
        /// GetDataColumns.
        /// </summary>
        public ErrorReport.ProgrammErrors GetDataSourceFromDataBase(string param_str_TableName, string param_str_SelectCommand, string[] param_str_arr_RowNames, out DataSet out_DS_DataSet)
        {
            DataSet DS_DataSet = new DataSet();
            // Mappings are built before the initialization check, so GetDataColumns runs even when
            // the method then returns GeneralDataBaseError.
            DataColumnMapping[] arr_DataColumnMapping = GetDataColumns(param_str_arr_RowNames);
            if (_b_WasDataBaseInitialized)
            {
                switch (db_DataBaseType)
                {
                    case DataBaseType.MSAccess:
                        // A new connection is created on each call and never opened here; Fill
                        // opens a closed connection itself and closes it again afterwards.
                        ODBCConnection = new System.Data.Odbc.OdbcConnection(this.ConnectionString);
                        ODBCSelectCommand = new System.Data.Odbc.OdbcCommand();
                        ODBCDataAdapter = new System.Data.Odbc.OdbcDataAdapter();
                        ODBCSelectCommand.CommandText = param_str_SelectCommand;
                        ODBCSelectCommand.Connection = ODBCConnection;
                        ODBCDataAdapter.SelectCommand = ODBCSelectCommand;
                        ODBCDataAdapter.TableMappings.Add(new DataTableMapping("Table", param_str_TableName, arr_DataColumnMapping));
                        // The MSAccess branch has no try block, so an ODBC error propagates to the
                        // caller instead of being returned as an error code.
                        ODBCDataAdapter.Fill(DS_DataSet);
                        break;

                    case DataBaseType.MySQL:
                        break;

                    case DataBaseType.PostgreSQL:
                        break;

                    case DataBaseType.SQLite:
                        try
                        {
                            SQLiteConnection = new System.Data.SQLite.SQLiteConnection(this.ConnectionString);
                            SQLiteSelectCommand = new System.Data.SQLite.SQLiteCommand();
                            SQLiteDataAdapter = new System.Data.SQLite.SQLiteDataAdapter();
                            SQLiteSelectCommand.CommandText = param_str_SelectCommand;
                            SQLiteSelectCommand.Connection = SQLiteConnection;
                            SQLiteDataAdapter.SelectCommand = SQLiteSelectCommand;
                            SQLiteDataAdapter.TableMappings.Add(new DataTableMapping("Table", param_str_TableName, arr_DataColumnMapping));
                            SQLiteDataAdapter.Fill(DS_DataSet);
                        }
                        catch (Exception x)
                        {
                            StackTrace stack_trace = new StackTrace(true);
                            string string_ExceptionPlace = "Function: " + stack_trace.GetFrame(0).GetMethod().ToString() + " in Line: " + stack_trace.GetFrame(0).GetFileLineNumber().ToString();
                            EventLogging.WriteEventLog(string_ExceptionPlace + " failed...\n", Assembly.GetExecutingAssembly(), x, EventLogEntryType.Error);
                            out_DS_DataSet = DS_DataSet;
                            return ErrorReport.ProgrammErrors.Error_DatabaseOperationFailed;
                        }
                        break;

                    case DataBaseType.MSSQLServer:
                    default:
                        break;
                }
                // StateOK is returned even when the database type has no branch; then the set
                // holds no rows. A failed SQLite fill returns Error_DatabaseOperationFailed.
                out_DS_DataSet = DS_DataSet;
                return ErrorReport.ProgrammErrors.StateOK;
            }
            else
            {
                out_DS_DataSet = null;
                return ErrorReport.ProgrammErrors.GeneralDataBaseError;
            }
        }

        /// <summary>
        /// Same flow as GetDataSourceFromDataBase but fills a single DataTable. The caller's
        /// reference is replaced by a new table on success or failure, and set to null when the
        /// object is not initialized.
        /// </summary>
        public ErrorReport.ProgrammErrors GetDataTableFromDataBase(string param_str_TableName, string param_str_SelectCommand, string[] param_str_arr_RowNames, ref DataTable out_DT_DataTable)
        {
            DataTable DT_DataTable = new DataTable();
            DataColumnMapping[] arr_DataColumnMapping = GetDataColumns(param_str_arr_RowNames);
            if (_b_WasDataBaseInitialized)
            {
                switch (db_DataBaseType)
                {
                    case DataBaseType.MSAccess:
                        ODBCConnection = new System.Data.Odbc.OdbcConnection(this.ConnectionString);
                        ODBCSelectCommand = new System.Data.Odbc.OdbcCommand();
                        ODBCDataAdapter = new System.Data.Odbc.OdbcDataAdapter();
                        ODBCSelectCommand.CommandText = param_str_SelectCommand;
                        ODBCSelectCommand.Connection = ODBCConnection;
                        ODBCDataAdapter.SelectCommand = ODBCSelectCommand;
                        ODBCDataAdapter.TableMappings.Add(new DataTableMapping("Table", param_str_TableName, arr_DataColumnMapping));
                        ODBCDataAdapter.Fill(DT_DataTable);
                        break;

                    case DataBaseType.MySQL:
                        break;

                    case DataBaseType.PostgreSQL:
                        break;

                    case DataBaseType.SQLite:
                        try
                        {
                            SQLiteConnection = new System.Data.SQLite.SQLiteConnection(this.ConnectionString);
                            SQLiteSelectCommand = new System.Data.SQLite.SQLiteCommand();
                            SQLiteDataAdapter = new System.Data.SQLite.SQLiteDataAdapter();
                            SQLiteSelectCommand.CommandText = param_str_SelectCommand;
                            SQLiteSelectCommand.Connection = SQLiteConnection;
                            SQLiteDataAdapter.SelectCommand = SQLiteSelectCommand;
                            SQLiteDataAdapter.TableMappings.Add(new DataTableMapping("Table", param_str_TableName, arr_DataColumnMapping));
                            // Fill returns the number of rows added to the table.
                            int receiving_value = SQLiteDataAdapter.Fill(DT_DataTable);
                        }
                        catch (Exception x)
                        {
                            StackTrace stack_trace = new StackTrace(true);
                            string string_ExceptionPlace = "Function: " + stack_trace.GetFrame(0).GetMethod().ToString() + " in Line: " + stack_trace.GetFrame(0).GetFileLineNumber().ToString();
                            EventLogging.WriteEventLog(string_ExceptionPlace + " failed...\n", Assembly.GetExecutingAssembly(), x, EventLogEntryType.Error);
                            // The table handed back may hold the rows read before the error
                            // occurred.
                            out_DT_DataTable = DT_DataTable;
                            return ErrorReport.ProgrammErrors.Error_DatabaseOperationFailed;
                        }
                        break;

                    case DataBaseType.MSSQLServer:
                    default:
                        break;
                }
                out_DT_DataTable = DT_DataTable;
                return ErrorReport.ProgrammErrors.StateOK;
            }
            else
            {
                out_DT_DataTable = null;
                return ErrorReport.ProgrammErrors.GeneralDataBaseError;
            }
        }

        /// <summary>
        /// Inserts one row with positional parameters. param_str_TabledRowNames is inserted as
        /// given, so it must already be a comma-separated column list whose count matches
        /// param_obj_CellValues.
        /// </summary>
        public ErrorReport.ProgrammErrors StoreValuesInDataBase(string param_str_TableName, string param_str_TabledRowNames, object[] param_obj_CellValues)
        {
            try
            {
                if (_b_WasDataBaseInitialized)
                {
                    string CommandValueString = "";
                    // Builds one placeholder per value; three values give "@p0, @p1, @p2" after
                    // the trailing separator is removed.
                    for(short cell_number=0; cell_number<param_obj_CellValues.Length; cell_number++)
                    {
                        CommandValueString += "@p" + cell_number.ToString() + ", ";
                    }
                    // With an empty value array the string is empty and Remove throws; the outer
                    // catch reports that error and the method returns GeneralDataBaseError.
                    CommandValueString = CommandValueString.Remove(CommandValueString.Length - 2);
                    string str_SQLString = "INSERT INTO \"" + param_str_TableName + "\" (" + param_str_TabledRowNames + ") VALUES (" + CommandValueString + ");";
                    ErrorReport.ProgrammErrors execption_report = OpenDataBase();
                    if (execption_report == ErrorReport.ProgrammErrors.StateOK)
                    {
                        try
                        {
                            // Only the SQLite branch inserts anything; the other types close the
                            // database and return its result without writing.
                            switch (db_DataBaseType)
                            {
                                case DataBaseType.MSAccess:
                                    break;
                                case DataBaseType.MySQL:
                                    break;
                                case DataBaseType.PostgreSQL:
                                    break;
                                case DataBaseType.SQLite:
                                    if (SQLiteConnection.State == ConnectionState.Open)
                                    {
                                        SQLiteTransaction = SQLiteConnection.BeginTransaction();
                                        SQLiteTransaction.Commit();
                                        SQLiteCommand = new System.Data.SQLite.SQLiteCommand();
                                        SQLiteCommand.Transaction = SQLiteTransaction;
                                        SQLiteCommand.Connection = SQLiteConnection;
                                        SQLiteCommand.CommandText = str_SQLString;
                                        for (short cell_number = 0; cell_number < param_obj_CellValues.Length; cell_number++)
                                        {
                                            // Values are bound by the same @p names built above,
                                            // so value i fills column i of the given column list.
                                            SQLiteCommand.Parameters.AddWithValue("@p" + cell_number.ToString(), param_obj_CellValues[cell_number]);
                                        }
                                        SQLiteCommand.ExecuteNonQuery();
                                    }
                                    break;
                                case DataBaseType.MSSQLServer:
                                default:
                                    break;
                            }
                            // On success the return value is the close result, not StateOK itself.
                            execption_report = CloseDataBase();
                            return execption_report;
                        }
                        catch (Exception x)
                        {
                            StackTrace stack_trace = new StackTrace(true);
                            string string_ExceptionPlace = "Function: " + stack_trace.GetFrame(0).GetMethod().ToString() + "in File: " + stack_trace.GetFrame(0).GetFileName() + " in Line: " + stack_trace.GetFrame(0).GetFileLineNumber().ToString();
                            EventLogging.WriteEventLog(string_ExceptionPlace + " failed...\n", Assembly.GetExecutingAssembly(), x, EventLogEntryType.Error);
                            MessageBox.Show(string_ExceptionPlace + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + x.Message.ToString() + "\n" + x.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            // The close result is ignored here, so a storing error always reports
                            // GeneralDataBaseStoringIssue.
                            CloseDataBase();
                            execption_report = ErrorReport.ProgrammErrors.GeneralDataBaseStoringIssue;
                        }
                    }
                    // Reached only when OpenDataBase failed, and returns its error code.
                    return execption_report;
                }
            }
            catch (Exception x)
            {
                StackTrace stack_trace = new StackTrace(true);
                string string_ExceptionPlace = "Function: " + stack_trace.GetFrame(0).GetMethod().ToString() + "in File: " + stack_trace.GetFrame(0).GetFileName() + " in Line: " + stack_trace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(string_ExceptionPlace + " failed...\n", Assembly.GetExecutingAssembly(), x, EventLogEntryType.Error);
                MessageBox.Show(string_ExceptionPlace + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + x.Message.ToString() + "\n" + x.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Reached when the object is not initialized or the outer catch ran.
            return ErrorReport.ProgrammErrors.GeneralDataBaseError;
        }

        /// <summary>
        /// Runs each statement in the array inside one SQLite transaction, so either all of them
        /// commit or, on the first failure, the transaction is rolled back. For any other database
        /// type nothing runs and only CloseDataBase is called.
        /// </summary>
        public ErrorReport.ProgrammErrors ExecuteNonQuery(string[] param_str_CommandTexts)
        {
            if (_b_WasDataBaseInitialized)
            {
                // The result of OpenDataBase is not checked; if the connection did not open, the
                // State test below skips every statement and the close result is returned.
                OpenDataBase();
                switch (db_DataBaseType)
                {
                    case DataBaseType.SQLite:
                        int rows_affected = 0;
                        try
                        {
                            if (SQLiteConnection.State == ConnectionState.Open)
                            {
                                SQLiteTransaction = SQLiteConnection.BeginTransaction();
                                foreach (string CommandText in param_str_CommandTexts)
                                {
                                    // Counts statements started, not rows returned by
                                    // ExecuteNonQuery.
                                    rows_affected++;
                                    SQLiteCommand = new System.Data.SQLite.SQLiteCommand();
                                    SQLiteCommand.Transaction = SQLiteTransaction;
                                    SQLiteCommand.Connection = SQLiteConnection;
                                    SQLiteCommand.CommandText = CommandText;
                                    SQLiteCommand.ExecuteNonQuery();
                                }
                                SQLiteTransaction.Commit();
                            }
                        }
                        catch (Exception x)
                        {
                            StackTrace stack_trace = new StackTrace(true);
                            string string_ExceptionPlace = "Function: " + stack_trace.GetFrame(0).GetMethod().ToString() + "in File: " + stack_trace.GetFrame(0).GetFileName() + " in Line: " + stack_trace.GetFrame(0).GetFileLineNumber().ToString();
                            EventLogging.WriteEventLog(string_ExceptionPlace + " failed...\n", Assembly.GetExecutingAssembly(), x, EventLogEntryType.Error);
                            MessageBox.Show(string_ExceptionPlace + "\n" + Assembly.GetExecutingAssembly().ToString() + "\n" + x.Message.ToString() + "\n" + x.StackTrace.ToString(), "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            // The rollback undoes all statements from this batch; this path
                            // returns GeneralDataBaseStoringIssue before CloseDataBase is reached.
                            if (SQLiteTransaction != null)
                            {
                                SQLiteTransaction.Rollback();
                            }
                            return ErrorReport.ProgrammErrors.GeneralDataBaseStoringIssue;
                        }
                        break;
                    default:
                        break;
                }
                // On success the caller gets the close result.
                return CloseDataBase();
            }
            else return ErrorReport.ProgrammErrors.GeneralDataBaseError;
        }
    }
}
