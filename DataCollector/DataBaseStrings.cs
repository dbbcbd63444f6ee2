/*
 * Holds the table names, column names, column SQL types and joined column lists for six database
 * tables: sensor list, records, measured values, actions, acknowledgements and users. Each table's
 * names array and types array line up by index, so element i of one belongs to element i of the
 * other. Every array getter builds a new array on each call, so a caller that changes the returned
 * array does not affect later calls. The joined-list getters read the matching names array and
 * build one comma-separated string from it.
 */
using System;

namespace DataCollector
{
    public static class DataBaseStrings
    {
        #region SensorListe

        public static String SensorListName
        {
            get
            {
                return "SensorListe";
            }
        }

        /// <summary>
        /// Wraps each sensor column name in double quotes and appends ", " after it. The trailing
        /// separator is then cut off, so the result reads "IDNummer", "Adresse", … , "Virtual" with
        /// eight quoted names.
        /// </summary>
        public static String SensorListRow
        {
            get
            {
                String buf = "";

                foreach (string sr in SensorListRowNames)
                {
                    buf = buf + "\"" + sr + "\"" + ", ";
                }

                // Dropping the last two characters removes the final ", ". This needs at least one
                // name, because with an empty array Length - 2 would be -2 and Remove would throw.
                return buf.Remove((buf.Length - 2));
            }
        }

        /// <summary>
        /// Keep the order and count in step with SensorListRowTypes, since the two arrays are read
        /// by matching index.
        /// </summary>
        public static String[] SensorListRowNames
        {
            get
            {
                String[] buf = new string[8];

                buf[0] = "IDNummer";
                buf[1] = "Adresse";
                buf[2] = "COMPort";
                buf[3] = "MessArt";
                buf[4] = "Einheit";
                buf[5] = "Offset";
                buf[6] = "Scale";
                buf[7] = "Virtual";

                return buf;
            }
        }

        /// <summary>
        /// Index-matched to SensorListRowNames: IDNummer is BIGINT NOT NULL, COMPort is INTEGER NOT
        /// NULL, and Virtual is VARCHAR(128).
        /// </summary>
        public static String[] SensorListRowTypes
        {
            get
            {
                String[] buf = new string[8];

                buf[0] = "BIGINT NOT NULL";
                buf[1] = "INTEGER";
                buf[2] = "INTEGER NOT NULL";
                buf[3] = "INTEGER";
                buf[4] = "INTEGER";
                buf[5] = "FLOAT";
                buf[6] = "FLOAT";
                buf[7] = "VARCHAR(128)";

                return buf;
            }
        }
        #endregion

        #region Aufzeichnung

        public static String RecordTableName
        {
            get
            {
                return "Aufzeichnungen";
            }
        }

        /// <summary>
        /// Unlike the other joined lists, this one leaves the names unquoted, for example
        /// ModulIndex, Aufzeichnung, StartZeit, and so on through Virtual.
        /// </summary>
        public static String RecordTableRow
        {
            get
            {
                String buf = "";

                foreach (string sr in RecordRowNames)
                { buf = buf + sr + ", "; }

                // Cuts the trailing ", " in the same way as the other lists, and so also depends
                // on a non-empty names array.
                return buf.Remove((buf.Length - 2));
            }
        }

        /// <summary>
        /// Eleven record columns. ModulIndex and Aufzeichnung also appear as the first two columns
        /// of the values table.
        /// </summary>
        public static String[] RecordRowNames
        {
            get
            {
                String[] buf = new string[11];

                buf[0] = "ModulIndex";
                buf[1] = "Aufzeichnung";
                buf[2] = "StartZeit";
                buf[3] = "StoppZeit";
                buf[4] = "Bezeichner";
                buf[5] = "DezimalPunkt";
                buf[6] = "MinAlarm";
                buf[7] = "MaxAlarm";
                buf[8] = "AlarmDelay";
                buf[9] = "CycleTime";
                buf[10] = "Virtual";

                return buf;
            }
        }

        /// <summary>
        /// Index-matched to RecordRowNames. Aufzeichnung and StartZeit are the only NOT NULL
        /// columns here.
        /// </summary>
        public static String[] RecordRowTypes
        {
            get
            {
                String[] buf = new string[11];

                buf[0] = "BIGINT";
                buf[1] = "BIGINT NOT NULL";
                buf[2] = "DATETIME NOT NULL";
                buf[3] = "DATETIME";
                buf[4] = "VARCHAR(64)";
                buf[5] = "INTEGER";
                buf[6] = "FLOAT";
                buf[7] = "FLOAT";
                buf[8] = "FLOAT";
                buf[9] = "FLOAT";
                buf[10] = "VARCHAR(64)";

                return buf;
            }
        }
        #endregion

        #region Messwerten

        public static String ValuesTableName
        {
            get
            {
                return "Messwerten";
            }
        }

        /// <summary>
        /// Six measured-value columns in fixed order, paired by index with ValuesRowTypes.
        /// </summary>
        public static String[] ValuesRowNames
        {
            get
            {
                String[] buf = new string[6];

                buf[0] = "ModulIndex";
                buf[1] = "Aufzeichnung";
                buf[2] = "Zeit";
                buf[3] = "FehlerCode";
                buf[4] = "FloatValue";
                buf[5] = "SystemStatus";

                return buf;
            }
        }

        /// <summary>
        /// Produces six quoted names separated by ", ", from "ModulIndex" through "SystemStatus".
        /// </summary>
        public static String ValuesRow
        {
            get
            {
                String buf = "";

                foreach (string sr in ValuesRowNames)
                {
                    buf = buf + "\"" + sr + "\"" + ", ";
                }

                return buf.Remove((buf.Length - 2));
            }
        }

        /// <summary>
        /// Index-matched to ValuesRowNames: Zeit is DATETIME NOT NULL and FloatValue is FLOAT.
        /// </summary>
        public static String[] ValuesRowTypes
        {
            get
            {
                String[] buf = new string[6];

                buf[0] = "BIGINT";
                buf[1] = "BIGINT NOT NULL";
                buf[2] = "DATETIME NOT NULL";
                buf[3] = "INTEGER";
                buf[4] = "FLOAT";
                buf[5] = "INTEGER";

                return buf;
            }
        }

        #endregion

        #region Action

        public static String ActionTableName
        {
            get
            {
                return "Aktion";
            }
        }

        /// <summary>
        /// Four action columns, paired by index with ActionRowTypes. BenutzerIndex and
        /// QuittierungsIndex are typed BIGINT there.
        /// </summary>
        public static String[] ActionRowNames
        {
            get
            {
                String[] buf = new string[4];

                buf[0] = "Zeit";
                buf[1] = "Aktion";
                buf[2] = "BenutzerIndex";
                buf[3] = "QuittierungsIndex";

                return buf;
            }
        }

        /// <summary>
        /// The list is built from ActionRowNames, so it produces the four
        /// action-table column names.
        /// </summary>
        public static String ActionRow
        {
            get
            {
                String buf = "";

                foreach (string sr in ActionRowNames)
                {
                    buf = buf + "\"" + sr + "\"" + ", ";
                }

                return buf.Remove((buf.Length - 2));
            }
        }

        /// <summary>
        /// Index-matched to ActionRowNames. Only Zeit is declared NOT NULL.
        /// </summary>
        public static String[] ActionRowTypes
        {
            get
            {
                String[] buf = new string[4];

                buf[0] = "DATETIME NOT NULL";
                buf[1] = "INTEGER";
                buf[2] = "BIGINT";
                buf[3] = "BIGINT";

                return buf;
            }
        }

        #endregion

        #region Acknowledgement

        public static String AcknowledgementTableName
        {
            get
            {
                return "Quittierung";
            }
        }

        /// <summary>
        /// Two acknowledgement columns, paired by index with AcknowledgementRowTypes.
        /// </summary>
        public static String[] AcknowledgementRowNames
        {
            get
            {
                String[] buf = new string[2];

                buf[0] = "QuittierungsText";
                buf[1] = "Authentifiziert";

                return buf;
            }
        }

        /// <summary>
        /// The list is built from AcknowledgementRowNames.
        /// </summary>
        public static String AcknowledgementRow
        {
            get
            {
                String buf = "";

                foreach (string sr in AcknowledgementRowNames)
                {
                    buf = buf + "\"" + sr + "\"" + ", ";
                }

                return buf.Remove((buf.Length - 2));
            }
        }

        /// <summary>
        /// QuittierungsText uses the WCHAR[500] type text and Authentifiziert is an INTEGER.
        /// </summary>
        public static String[] AcknowledgementRowTypes
        {
            get
            {
                String[] buf = new string[2];

                buf[0] = "WCHAR[500]";
                buf[1] = "INTEGER";

                return buf;
            }
        }

        #endregion

        #region User

        public static String UserTableName
        {
            get
            {
                return "Benutzer";
            }
        }

        /// <summary>
        /// A single column. Because of that, UserRow has no separator left after trimming and
        /// yields just "BenutzerName" in quotes.
        /// </summary>
        public static String[] UserRowNames
        {
            get
            {
                String[] buf = new string[1];

                buf[0] = "BenutzerName";

                return buf;
            }
        }

        /// <summary>
        /// The list is built from UserRowNames.
        /// </summary>
        public static String UserRow
        {
            get
            {
                String buf = "";

                foreach (string sr in UserRowNames)
                {
                    buf = buf + "\"" + sr + "\"" + ", ";
                }

                return buf.Remove((buf.Length - 2));
            }
        }

        /// <summary>
        /// One entry, matching the one name in UserRowNames.
        /// </summary>
        public static String[] UserRowTypes
        {
            get
            {
                String[] buf = new string[1];

                buf[0] = "WCHAR[250]";

                return buf;
            }
        }

        #endregion


    }
}
