using System;
using System.Data;
using EASYBUSCommands;

namespace UniversalDataBaseConnection
{
    /// <summary>
    /// Result of OpenDataBase/CloseDataBase when nothing failed; cast to ProgrammErrors it is the
    /// value of its OK names (StateOK, ER_NoError, NoErrorOccured ...).
    /// </summary>
    public enum NoError
    {
        prg_OK = 0
    }

    public partial class UniversalDataBaseConnection
    {
        /// <summary>
        /// Builds the CSV/table export data set of the sensor/record pairs in the calling thread,
        /// with the same work as GetSQLiteCSVExportDataSetInBackgound. Without the status column
        /// the statuswert columns are removed. Returns false if no table came back.
        /// </summary>
        public bool GetExportDataSet(long[] param_i64_SensorIndex, long[] param_i64_RecordIndex, out DataSet out_DataSet,
                                     Sprache param_SystemLanguage, bool param_b_DatenReduktion,
                                     bool param_b_ShowFullErrorInformation, bool param_b_ShowStatusColumn)
        {
            GetSQLiteCSVExportDataSetInBackgound l_Export = new GetSQLiteCSVExportDataSetInBackgound(ConnectionString, SQLiteConnection,
                SQLiteCommand, SQLiteSelectCommand, SQLiteUpdateCommand, SQLiteDataReader, SQLiteTransaction, SQLiteDataAdapter);

            out_DataSet = l_Export.GetExportDataSet(param_i64_SensorIndex, param_i64_RecordIndex, param_SystemLanguage,
                                                    param_b_DatenReduktion, param_b_ShowFullErrorInformation);
            if (out_DataSet == null || out_DataSet.Tables.Count == 0)
                return false;

            if (!param_b_ShowStatusColumn)
            {
                // Spalte 0 ist Zeit, danach je Paar messwert und statuswert
                for (int i = out_DataSet.Tables[0].Columns.Count - 1; i >= 2; i -= 2)
                    out_DataSet.Tables[0].Columns.RemoveAt(i);
            }
            return true;
        }

        public partial class GetSQLiteCSVExportDataSetInBackgound
        {
            /// <summary>
            /// Runs the work of the background process in the calling thread.
            /// </summary>
            public DataSet GetExportDataSet(long[] param_i64_SensorIndex, long[] param_i64_RecordIndex, Sprache param_SystemLanguage,
                                            bool param_b_DatenReduktion, bool param_b_ShowFullErrorInformation)
            {
                this.i64_RecordIndex = param_i64_RecordIndex;
                this.i64_SensorIndex = param_i64_SensorIndex;
                this.SystemLanguage = param_SystemLanguage;
                this.b_DatenReduktion = param_b_DatenReduktion;
                this.b_ShowFullErrorInformation = param_b_ShowFullErrorInformation;

                DoWorkVeryFast(this, null);
                return out_CSVExportDataSet;
            }
        }
    }
}
