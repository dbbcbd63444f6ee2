/*
 * Runs the database layer end to end against throwaway SQLite files in the temp folder. Each test
 * builds a fresh file through NewDataBase and drives the layer through Record the way a recording
 * would. It then checks results through the layer's own API or by reading the file directly with
 * Query, which opens its own connection and so sees only what has been written. Background work
 * (storing values, loading chart and export data) is awaited with ProgramLoop.WaitFor. The wait is
 * on a busy flag or on an event handler having set its captured result, so the asserts run only
 * after the worker has reported.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using EASYBUSCommands;
using EBS20MGlobals;
using Xunit;
using cl_Tag = EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;
using DataBaseType = UniversalDataBaseConnection.DataBaseType;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// The database layer (003 DataBase over 016 UniversalDataBaseConnection) on database files
    /// made in a temp folder.
    /// </summary>
    public class DataBaseTests
    {
        /// <summary>
        /// Fixed UTC start shared by every recording, so asserted timestamps can be worked out as
        /// offsets from it: value i is stored at s_Start plus i seconds.
        /// </summary>
        private static readonly DateTime s_Start = new DateTime(2026, 3, 2, 8, 0, 0, DateTimeKind.Utc);

        private static DataCollector.DataBase NewDataBase(out string out_File)
        {
            // The GUID makes each file name unique per call, so no two tests share a database
            // file.
            out_File = Path.Combine(Path.GetTempPath(), "messung-" + Guid.NewGuid().ToString("N") + ".db3");
            DataCollector.DataBase l_DataBase = new DataCollector.DataBase(DataBaseType.SQLite, out_File);
            // Tables are created before the layer is handed out, so every caller gets a file with
            // the full schema.
            l_DataBase.EstablishAllNeededTables();
            return l_DataBase;
        }

        internal static DataTable Query(string param_File, string param_Sql)
        {
            // Each query gets its own connection, disposed by the using once Fill returns. No
            // connection stays open on the file between calls, and each read sees the file as
            // written so far.
            DataTable l_Table = new DataTable();
            using (SQLiteConnection l_Connection = new SQLiteConnection("Data Source=" + param_File + "; Version=3;"))
                new SQLiteDataAdapter(param_Sql, l_Connection).Fill(l_Table);
            return l_Table;
        }

        // A recording of one module as the recording engine makes it: register, start a set, store, stop
        internal static cl_Tag Record(DataCollector.DataBase param_DataBase, int param_ID, short param_Address, DateTime param_Start, params double[] param_Values)
        {
            cl_Tag l_Tag = new cl_Tag();
            cl_Tag.cl_ModuleProperties l_Modul = l_Tag.ModuleProperties;
            l_Modul.IDNumber = param_ID;
            l_Modul.Address = param_Address;
            l_Modul.ModuleName = "Modul " + param_Address;
            // The module is registered with the values 1, 1, 1 and range 0..1, and the index
            // lookup below is called with the same 1, 1, 1.
            param_DataBase.AddModuleToDatabase(param_ID, param_Address, 1, 1, 1, 0.0, 1.0);
            l_Modul.ModuleIndexInDatabase = param_DataBase.GetModuleIndexFromDatabase(param_ID, param_Address, 1, 1, 1);
            // On a fresh file the module index and its first set index both come back as 1, as the
            // stored-and-stopped test asserts.
            l_Modul.AufzeichnungsIndexInDatabase = param_DataBase.GetActualRecordIndexFromDatabase(l_Modul.ModuleIndexInDatabase);
            param_DataBase.StartNewRecordSet(l_Modul.ModuleIndexInDatabase, l_Modul.AufzeichnungsIndexInDatabase, param_Start, l_Modul.ModuleName, 1, 40.0, 10.0, 3, 1000);
            // Each value gets its own measurement, stamped one second after the previous one.
            // Three values span s_Start to s_Start + 2 s, and the stop time passed below is
            // s_Start plus the value count.
            for (int i = 0; i < param_Values.Length; i++)
            {
                cl_Measurment l_Messung = new cl_Measurment(param_ID, param_Address, 1);
                l_Messung.StoreMeasuringResult(0, 0, param_Values[i], 0, param_Start.AddSeconds(i));
                param_DataBase.StoreValuesOfArrayInDataBase(l_Messung, l_Modul.ModuleIndexInDatabase, l_Modul.AufzeichnungsIndexInDatabase);
            }
            // Storing runs on a background worker. The wait for it to go idle, then the flush of
            // queued commands, come before the stop call, so the values are in the file before the
            // set is closed.
            ProgramLoop.WaitFor(() => !param_DataBase.StoreValuesAsBackgroundTask.IsBusy);
            param_DataBase.StoreQueuedCommandsInDataBase();
            param_DataBase.StopMeasuringInDataBase(l_Modul.ModuleIndexInDatabase, l_Modul.AufzeichnungsIndexInDatabase, param_Start.AddSeconds(param_Values.Length));
            return l_Tag;
        }

        [Fact]
        public void NewDataBaseGetsAllTablesAndOpensAgain()
        {
            string l_File;
            NewDataBase(out l_File);
            // Lists user tables only, skipping SQLite's internal ones, in name order so the
            // comparison does not depend on creation order.
            DataTable l_Tables = Query(l_File, "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%' ORDER BY name;");
            Assert.Equal(new object[] { "Aktion", "Aufzeichnungen", "Benutzer", "Messwerten", "Quittierung", "SensorListe" },
                         Array.ConvertAll(l_Tables.Select(), r => r[0]));

            // A second layer on the same file must accept the tables already there (OK from
            // EstablishAllNeededTables) and find no sensors yet.
            DataCollector.DataBase l_Again = new DataCollector.DataBase(DataBaseType.SQLite, l_File);
            Assert.Equal(EASYBUSFunctions.ErrorReport.ProgrammErrors.OK, l_Again.EstablishAllNeededTables());
            Assert.Equal(0, l_Again.GetSensorCount());
        }

        [Fact]
        public void RecordingIsStoredAndStoppedAndGetsNullMarkersAfterABreak()
        {
            string l_File;
            DataCollector.DataBase l_DataBase = NewDataBase(out l_File);
            // On an empty file the first module gets index 1 and its first set is 1. Once that set
            // is stopped, the next set index for module 1 is 2.
            cl_Tag l_Tag = Record(l_DataBase, 0x212345, 1, s_Start, 21.5, 22.0, 22.5);
            Assert.Equal(1, l_Tag.ModuleProperties.ModuleIndexInDatabase);
            Assert.Equal(1, l_Tag.ModuleProperties.AufzeichnungsIndexInDatabase);
            Assert.Equal(2, l_DataBase.GetActualRecordIndexFromDatabase(1));

            DataTable l_Values = Query(l_File, "SELECT Zeit, FloatValue, FehlerCode FROM Messwerten WHERE ModulIndex = 1 AND Aufzeichnung = 1 ORDER BY Zeit;");
            Assert.Equal(new object[] { 21.5, 22.0, 22.5 }, Array.ConvertAll(l_Values.Select(), r => r[1]));
            // Row 2 is the third value in time order, stored at s_Start + 2 s.
            Assert.Equal(s_Start.AddSeconds(2), (DateTime)l_Values.Rows[2][0]);
            DataRow l_Set = Query(l_File, "SELECT StartZeit, StoppZeit, Bezeichner FROM Aufzeichnungen;").Rows[0];
            Assert.Equal(s_Start, (DateTime)l_Set[0]);
            // Stop time is s_Start plus 3 s, one second for each of the three stored values.
            Assert.Equal(s_Start.AddSeconds(3), (DateTime)l_Set[1]);
            Assert.Equal("Modul 1", l_Set[2]);

            // The three real values hold Index 1 to 3, so rows with a higher Index are the null
            // markers written after the break. Two are expected, the first carrying the missing-ID
            // error code. Index is quoted because it is an SQL keyword.
            Assert.True(l_DataBase.AddNullValueInDatabase(new[] { l_Tag }));
            DataTable l_Marker = Query(l_File, "SELECT FehlerCode, FloatValue FROM Messwerten WHERE \"Index\" > 3 ORDER BY \"Index\";");
            Assert.Equal(2, l_Marker.Rows.Count);
            // The error code is compared as long because SQLite hands integer columns back as
            // Int64.
            Assert.Equal((long)ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBUS_ID_FEHLT, l_Marker.Rows[0][0]);
        }

        [Fact]
        public void DataViewerFindsSensorsRecordsAndTheModuleTag()
        {
            string l_File;
            DataCollector.DataBase l_DataBase = NewDataBase(out l_File);
            // Two modules with different IDs at addresses 1 and 2, so the file holds two sensors
            // with one set each.
            Record(l_DataBase, 0x212345, 1, s_Start, 21.5, 22.0);
            Record(l_DataBase, 0x2012346, 2, s_Start, 55.0);

            string[] l_Sensors;
            Assert.Equal(2, l_DataBase.GetSensorNames(out l_Sensors));
            // Sensor names come back in module index order, and the second one is expected to
            // contain the module type text.
            Assert.Contains("Feuchtemodul H1", l_Sensors[1]);
            string[] l_Records;
            // Module 2 recorded exactly one set, so one record entry comes back for it.
            l_DataBase.GetRecords(2, out l_Records);
            Assert.Single(l_Records);
            // The connection is reached through the type rather than the instance. Its counts must
            // match this file: two sensors and two sets in all.
            Assert.Equal(2, DataCollector.DataBase.DataBaseConnection.GetSensorCount());
            Assert.Equal(2, DataCollector.DataBase.DataBaseConnection.GetRecordCount());

            // A tag with only the database index set is filled in by ref. The ID, address, name
            // and the maximum alarm 40.0 that Record passed to StartNewRecordSet must come back.
            cl_Tag l_Tag = new cl_Tag();
            l_Tag.ModuleProperties.ModuleIndexInDatabase = 2;
            Assert.True(l_DataBase.GetModuleTagFromDatabase(ref l_Tag));
            Assert.Equal(0x2012346, l_Tag.ModuleProperties.IDNumber);
            Assert.Equal((short)2, l_Tag.ModuleProperties.Address);
            Assert.Equal("Modul 2", l_Tag.ModuleProperties.ModuleName);
            Assert.Equal(40.0, l_Tag.ModuleProperties.MaxAlarm);
        }

        [Fact]
        public void ChartDataComesInTheBackground()
        {
            string l_File;
            DataCollector.DataBase l_DataBase = NewDataBase(out l_File);
            cl_Tag l_Tag = Record(l_DataBase, 0x212345, 1, s_Start, 21.5, 22.0, 22.5);
            cl_Tag l_Updated = null;
            object[] l_Result = null;
            // Both events carry their payload as an object array in sender. The update event has
            // the refreshed tag at position 0, and the data event has the chart data set at
            // position 2.
            l_DataBase.evh_UpdateModuleTag += (sender, e) => l_Updated = (cl_Tag)((object[])sender)[0];
            l_DataBase.evh_GotDataSet += (sender, e) => l_Result = (object[])sender;

            l_DataBase.GetSQLiteDataInBackground(new[] { l_Tag });
            // Waits for the data event. The tag update is expected to have been raised by then, so
            // l_Updated is read without a separate wait.
            ProgramLoop.WaitFor(() => l_Result != null);
            Assert.Equal("Modul 1", l_Updated.ModuleProperties.ModuleName);
            DataTable l_Chart = ((DataSet)l_Result[2]).Tables[0];
            Assert.Contains(22.5, Array.ConvertAll(l_Chart.Select(), r => r["Messwert"]));
        }

        [Fact]
        public void ChartOfNegativeValuesShowsItsLowestAndHighestPoint()
        {
            string l_File;
            DataCollector.DataBase l_DataBase = NewDataBase(out l_File);
            // All values are negative, from -30.5 to -20.5, so the Y axis must reach below the
            // lowest and above the highest point.
            cl_Tag l_Tag = Record(l_DataBase, 0x212345, 1, s_Start, -30.5, -25.0, -20.5);
            object[] l_Result = null;
            l_DataBase.evh_GotDataSet += (sender, e) => l_Result = (object[])sender;
            l_DataBase.GetSQLiteDataInBackground(new[] { l_Tag });
            ProgramLoop.WaitFor(() => l_Result != null);
            using (Form l_Form = new Form())
            {
                // The graph is put on a shown form so its chart control is live, and it reads its
                // display settings from the module-view tests' XML file.
                cl_ModulAnsicht.GraphAnzeige l_Graph = new cl_ModulAnsicht.GraphAnzeige(l_File);
                l_Graph.XMLPathAndFileName = ModuleViewTests.XMLPathAndFileName;
                l_Form.Controls.Add(l_Graph);
                l_Form.Show();
                // as the data viewer hands the loaded values to its chart (DataViewer.cs)
                l_Graph.AddDataSource((DataSet)l_Result[2], new[] { l_Tag }, new[] { l_Tag.ModuleProperties.AnzeigeMessEinheit.ToString() });

                // The inner chart is looked up by its control name. The assert message prints the
                // actual axis range if the check fails.
                C1.Win.C1Chart.Axis l_Y = ((C1.Win.C1Chart.C1Chart)MainWindow.Get(l_Graph, "c1c_Graph")).ChartArea.AxisY;
                Assert.True(l_Y.Min < -30.5 && l_Y.Max > -20.5, l_Y.Min + " .. " + l_Y.Max);
            }
        }

        [Fact]
        public void SelectThatFailsIsReportedAsFailed()
        {
            string l_File;
            DataSet l_Set;
            // A select on a table that does not exist comes back as a failed-operation code
            // instead of an exception.
            Assert.Equal(EASYBUSFunctions.ErrorReport.ProgrammErrors.Error_DatabaseOperationFailed,
                         NewDataBase(out l_File).GetDataSourceFromDataBase("Liste", "SELECT * FROM Fehlt;", new string[0], out l_Set));
        }

        [Fact]
        public void ExportDataSetComesInTheBackground()
        {
            string l_File;
            DataCollector.DataBase l_DataBase = NewDataBase(out l_File);
            Record(l_DataBase, 0x212345, 1, s_Start, 21.5, 22.0);
            Record(l_DataBase, 0x2012346, 2, s_Start, 55.0, 56.0);
            object[] l_Result = null;
            l_DataBase.evh_GotSQLiteCSVExportDataSet += (sender, e) => l_Result = (object[])sender;

            // Exports set 1 of module 1 and set 1 of module 2 together. Each module stored two
            // values, so two rows come back in five columns. Row 1 holds the second values: 22.0
            // for module 1 in column 1 and 56.0 for module 2 in column 3.
            l_DataBase.GetExportDataSetInBackground(new long[] { 1, 2 }, new long[] { 1, 1 }, Sprache.Deutsch, false, false);
            ProgramLoop.WaitFor(() => l_Result != null);
            DataTable l_Export = ((DataSet)l_Result[0]).Tables[0];
            Assert.Equal(2, l_Export.Rows.Count);
            Assert.Equal(5, l_Export.Columns.Count);
            Assert.Equal(22.0, l_Export.Rows[1][1]);
            Assert.Equal(56.0, l_Export.Rows[1][3]);
        }

        [Fact]
        public void ExportOfADataBaseWithoutTablesStillFinishes()
        {
            // EstablishAllNeededTables is not called, so this file has no tables. The export must
            // still raise its event, with an empty data set, so the wait below can end.
            string l_File = Path.Combine(Path.GetTempPath(), "leer-" + Guid.NewGuid().ToString("N") + ".db3");
            DataCollector.DataBase l_DataBase = new DataCollector.DataBase(DataBaseType.SQLite, l_File);
            object[] l_Result = null;
            l_DataBase.evh_GotSQLiteCSVExportDataSet += (sender, e) => l_Result = (object[])sender;

            l_DataBase.GetExportDataSetInBackground(new long[] { 1 }, new long[] { 1 }, Sprache.Deutsch, false, false);
            ProgramLoop.WaitFor(() => l_Result != null);
            Assert.Empty(((DataSet)l_Result[0]).Tables);
        }

        [Fact]
        public void ValueStoredWhileABatchIsRunningIsWrittenWhenTheBatchEnds()
        {
            string l_File;
            DataCollector.DataBase l_DataBase = NewDataBase(out l_File);
            l_DataBase.AddModuleToDatabase(0x212345, 1, 1, 1, 1, 0.0, 1.0);
            long l_Modul = l_DataBase.GetModuleIndexFromDatabase(0x212345, 1, 1, 1, 1);
            long l_Satz = l_DataBase.GetActualRecordIndexFromDatabase(l_Modul);
            // the record set's insert runs in the background; the value comes while it runs
            l_DataBase.StartNewRecordSet(l_Modul, l_Satz, s_Start, "Modul 1", 1, 40.0, 10.0, 3, 1000);
            cl_Measurment l_Messung = new cl_Measurment(0x212345, 1, 1);
            l_Messung.StoreMeasuringResult(0, 0, 21.5, 0, s_Start);
            l_DataBase.StoreValuesOfArrayInDataBase(l_Messung, l_Modul, l_Satz);
            // Polls the file itself rather than the layer, so this passes only once the single
            // value has been written after the record set's insert has finished.
            ProgramLoop.WaitFor(() => (long)Query(l_File, "SELECT COUNT(*) FROM Messwerten;").Rows[0][0] == 1, 5);
        }

        [Fact]
        public void ModuleNotInTheDataBaseHasNoIndexAndIsRegisteredOnce()
        {
            string l_File;
            DataCollector.DataBase l_DataBase = NewDataBase(out l_File);
            // An unknown module has index -1. Registering it gives OK, an identical second
            // registration reports that the record already exists, and only one sensor results.
            Assert.Equal(-1, l_DataBase.GetModuleIndexFromDatabase(0x212345, 1, 1, 1, 1));
            Assert.Equal(EASYBUSFunctions.ErrorReport.ProgrammErrors.OK, l_DataBase.AddModuleToDatabase(0x212345, 1, 1, 1, 1, 0.0, 1.0));
            Assert.Equal(EASYBUSFunctions.ErrorReport.ProgrammErrors.datensatz_existiert, l_DataBase.AddModuleToDatabase(0x212345, 1, 1, 1, 1, 0.0, 1.0));
            Assert.Equal(1, l_DataBase.GetSensorCount());
        }
    }
}
