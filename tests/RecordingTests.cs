/*
 * Runs the ServiceTest recording engine directly against COM1 and a fresh SQLite file, then checks
 * what it wrote to the Messwerten and Aufzeichnungen tables. Modul builds a navigation-panel tag
 * marked for recording. Record creates the tables, starts the engine with one EASYBus port, pumps
 * the message loop for three seconds, closes the engine and collects its error events into the
 * caller's list. The two facts then query the file through DataBaseTests.Query, using the database
 * indices and FloatValue that the engine filled into the tags during the run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using EASYBUSCommands;
using Xunit;
using cl_Tag = EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;
using ComPortContextMenuSettings = EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// The recording engine ServiceTest.ServiceTest against the bus driver stand-in (COM1 with the
    /// modules at the addresses 1, 2, 3) and a database file made by the test.
    /// </summary>
    public class RecordingTests
    {
        // A module of the navigation panel, marked for recording on COM1
        private static cl_Tag Modul(int param_ID, short param_Address)
        {
            // Only the ID and the address differ between tags. Each tag gets port 1, the recording
            // mark and a cycle time of 500, which the row-count range of 2 to 10 in the tests is
            // built around.
            cl_Tag l_Tag = new cl_Tag();
            l_Tag.ModuleProperties.IDNumber = param_ID;
            l_Tag.ModuleProperties.Address = param_Address;
            l_Tag.ModuleProperties.PortNumber = 1;
            l_Tag.ModuleProperties.ModuleName = "Modul " + param_Address;
            l_Tag.ModuleProperties.CycleTime = 500;
            l_Tag.ModuleProperties.UseModuleInRecording = true;
            return l_Tag;
        }

        // Starts a recording of the modules as Form1 does, lets it run, stops it; returns the database file
        private static string Record(bool param_b_ExactTimeStamp, cl_Tag[] param_Tags, List<object[]> param_Errors)
        {
            // A GUID in the name gives each call its own file, and EstablishAllNeededTables
            // creates the tables before the engine is handed the path.
            string l_File = Path.Combine(Path.GetTempPath(), "aufzeichnung-" + Guid.NewGuid().ToString("N") + ".db3");
            new DataCollector.DataBase(UniversalDataBaseConnection.DataBaseType.SQLite, l_File).EstablishAllNeededTables();
            ComPortContextMenuSettings l_Port = new ComPortContextMenuSettings();
            l_Port.EASYBus = true;
            l_Port.ConverterType = Pegelwandler.BUS_DAG2B0;

            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK))
            {
                // The port settings, the port numbers and the tag groups are parallel arrays:
                // index 0 pairs the EASYBus settings with port number 1 and with the tags to poll.
                ServiceTest.ServiceTest l_Recording = new ServiceTest.ServiceTest(param_b_ExactTimeStamp, new[] { l_Port }, new short[] { 1 }, new object[] { param_Tags }, l_File, true, null);
                // The engine passes the error details as the sender, an object array; the second
                // test reads element 0 as the tag and element 1 as a short code.
                l_Recording.evh_EASYBusErrorOccured += (sender, e) => param_Errors.Add((object[])sender);
                DateTime l_End = DateTime.Now.AddSeconds(3);
                // Pumping the message loop instead of one long sleep lets queued window messages
                // run while the engine polls; the 5 ms sleep keeps the loop from spinning.
                while (DateTime.Now < l_End)
                {
                    Application.DoEvents();
                    Thread.Sleep(5);
                }
                // Close ends the polling, and the assertion after it fails the test if any message
                // box was shown during the run.
                l_Recording.Close();
                Assert.Empty(l_Answerer.Seen);
            }
            return l_File;
        }

        [Fact]
        public void TwoModulesAreRecordedUntilTheRecordingIsClosed()
        {
            DateTime l_Start = DateTime.UtcNow.AddSeconds(-1);
            cl_Tag[] l_Tags = { Modul(0x212345, 1), Modul(0x2012346, 2) };
            string l_File = Record(true, l_Tags, new List<object[]>());

            foreach (cl_Tag l_Tag in l_Tags)
            {
                // ModuleIndexInDatabase and AufzeichnungsIndexInDatabase are filled into the tags
                // by the engine, so each query selects only the rows of one module in this
                // recording.
                DataTable l_Values = DataBaseTests.Query(l_File, "SELECT Zeit, FloatValue, FehlerCode FROM Messwerten WHERE ModulIndex = "
                    + l_Tag.ModuleProperties.ModuleIndexInDatabase + " AND Aufzeichnung = " + l_Tag.ModuleProperties.AufzeichnungsIndexInDatabase + " ORDER BY Zeit;");
                Assert.InRange(l_Values.Rows.Count, 2, 10);
                // the last value, still queued when the recording was closed, is in the table too
                Assert.Equal(l_Tag.ModuleProperties.FloatValue, (double)l_Values.Rows[l_Values.Rows.Count - 1][1], 9);
                foreach (DataRow l_Row in l_Values.Rows)
                {
                    // Every row must have FehlerCode 0, and its time must fall between a second
                    // before the start and now, because the exact time stamp was requested.
                    Assert.Equal(0L, l_Row[2]);
                    Assert.InRange((DateTime)l_Row[0], l_Start, DateTime.UtcNow);
                }
            }
            // The averages check each module's values against its band: 15 to 25 for address 1 and
            // 30 to 70 for address 2.
            Assert.InRange((double)DataBaseTests.Query(l_File, "SELECT AVG(FloatValue) FROM Messwerten WHERE ModulIndex = 1;").Rows[0][0], 15.0, 25.0);
            Assert.InRange((double)DataBaseTests.Query(l_File, "SELECT AVG(FloatValue) FROM Messwerten WHERE ModulIndex = 2;").Rows[0][0], 30.0, 70.0);
            DataTable l_Sets = DataBaseTests.Query(l_File, "SELECT StartZeit, StoppZeit FROM Aufzeichnungen;");
            // Two rows in Aufzeichnungen are expected, and the row at index 1 must have a stop
            // time later than its start.
            Assert.Equal(2, l_Sets.Rows.Count);
            Assert.True((DateTime)l_Sets.Rows[1][1] > (DateTime)l_Sets.Rows[1][0]);
        }

        [Fact]
        public void ModuleThatDoesNotAnswerRaisesTheDriverErrorAndTheOthersGoOn()
        {
            List<object[]> l_Errors = new List<object[]>();
            cl_Tag[] l_Tags = { Modul(0x4112399, 9), Modul(0x212345, 1) };
            // without the exact time stamp the values get the main window's global time stamp
            DateTime l_TimeStamp = new DateTime(2026, 12, 13, 12, 0, 0, 500);
            // GlobalTimeStamp is a static value and must be set before Record, because with false
            // the engine stamps values with it instead of the clock.
            ServiceTest.ServiceTest.GlobalTimeStamp = l_TimeStamp;
            string l_File = Record(false, l_Tags, l_Errors);

            Assert.NotEmpty(l_Errors);
            // The first error must name the tag at address 9 with code -23, and every error event
            // must name only that tag, so module 1 raised none.
            Assert.Same(l_Tags[0], l_Errors[0][0]);
            Assert.Equal((short)-23, l_Errors[0][1]);
            Assert.True(l_Errors.TrueForAll(a => a[0] == l_Tags[0]));
            // The queries treat ModulIndex 2 as the answering module: none of its rows may carry
            // an error code, its first time must equal the global time stamp exactly, and it must
            // have 2 to 10 rows.
            Assert.Equal(0L, DataBaseTests.Query(l_File, "SELECT COUNT(*) FROM Messwerten WHERE ModulIndex = 2 AND FehlerCode <> 0;").Rows[0][0]);
            Assert.Equal(l_TimeStamp, (DateTime)DataBaseTests.Query(l_File, "SELECT Zeit FROM Messwerten WHERE ModulIndex = 2;").Rows[0][0]);
            Assert.InRange((long)DataBaseTests.Query(l_File, "SELECT COUNT(*) FROM Messwerten WHERE ModulIndex = 2;").Rows[0][0], 2, 10);
        }
    }
}
