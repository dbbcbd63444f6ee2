/*
 * Exercises the bus layer end to end: ID and value formatting, label lookup in the XML label file,
 * message boxes answered by a DialogAnswerer, direct driver calls, and the background jobs that
 * list COM ports, search modules and run system initialisation. The background jobs are started
 * through RunOnUIContext, which installs a WindowsFormsSynchronizationContext on a window-owning
 * thread and pumps messages until a job's finish event calls the supplied callback. Tests change
 * static state (thread culture, ErrorReport's label file and language), and Dispose puts it back
 * after each test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using EASYBUSCommands;
using EASYBUSFunctions;
using Xunit;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// The bus functions of 004 with the command enums (017), the label reader (018) and the
    /// driver stand-in stubs/EASYB32E.
    /// </summary>
    public class BusTests : IDisposable
    {
        /// <summary>
        /// Resolved next to the test assembly, so the tests do not depend on the working directory.
        /// </summary>
        private static readonly string s_Labels = Path.Combine(Path.GetDirectoryName(typeof(BusTests).Assembly.Location), "Data", "Labels.XML");
        /// <summary>
        /// xUnit constructs the class once per test, so this captures the culture from before each
        /// test for Dispose to restore.
        /// </summary>
        private readonly CultureInfo m_Culture = Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// Runs after every test so that a test that points ErrorReport at the label file or
        /// switches its language does not leak that setting into the next test.
        /// </summary>
        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = m_Culture;
            ErrorReport.XMLPathAndFileName = null;
            ErrorReport.LanguageNameInEnglish = Sprache.Deutsch.ToString();
        }

        [Fact]
        public void IDNumberAndMeasuringValueAreFormattedForTheTree()
        {
            // Invariant culture fixes the decimal separator, so 21.456 with 2 digits compares as
            // "21.46".
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // The ID is shown as eight hex digits split 3 and 5, so -23 appears as its two's
            // complement 0xFFFFFFE9 and 0x2512345 as "025 12345".
            Assert.Equal("fff fffe9", Conversions.GetIDNumberAsString(-23));
            Assert.Equal("025 12345", Conversions.GetIDNumberAsString(0x2512345));
            // Parsing the formatted text gives back the same ID.
            Assert.Equal(0x2512345, Conversions.GetIDNumberFromString("025 12345"));
            Assert.Equal("21.46", Conversions.GetMeasuringValueAsString(21.456, 2));
            Assert.Equal("TF", Conversions.GetImageKeyFromIDNumber(0x2512345));
        }

        [Fact]
        public void LabelIsReadInTheLanguageOfAnySpelling()
        {
            string l_Text;
            // Sprache has both German-named and English-named members; here English and German are
            // passed as text, and each returns its own language's label.
            Assert.True(XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(s_Labels, "SeekModules", Sprache.English.ToString(), out l_Text));
            Assert.Equal("Search modules", l_Text);
            Assert.True(XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(s_Labels, "SeekModules", Sprache.German.ToString(), out l_Text));
            Assert.Equal("Module suchen", l_Text);
        }

        [Fact]
        public void ErrorReportShowsTheMessageOfTheLabelFile()
        {
            // ShowMessageBox takes its texts from this file; the answerer replies Yes to each box
            // and records "caption|text" in Seen.
            ErrorReport.XMLPathAndFileName = s_Labels;
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.Yes))
            {
                // The return value is not checked here; only the recorded text matters, showing
                // "5" and "025 12345" inserted into the message.
                ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.SystemNichtKorrektKonnteAdresseNichtZuweisen, "5", "025 12345");
                Assert.Equal(DialogResult.Yes, ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.StartRecording));
                Assert.Equal(new[] { "Systemstart|Adresse 5 für Modul 025 12345 nicht vergeben.", "Aufzeichnung|Aufzeichnung starten?" }, l_Answerer.Seen);
            }
        }
        /// <summary>
        /// Runs a background job of 004 as the program does, from a thread that owns a window,
        /// pumping its messages until the job reports that it is done.
        /// </summary>
        private static void RunOnUIContext(Action<Action> param_Start)
        {
            // Kept so that the finally block restores the caller's context even if the job times
            // out or an assertion fails.
            SynchronizationContext l_Old = SynchronizationContext.Current;
            using (Form l_Window = new Form())
            {
                // Reading Handle creates the window on this thread, so the thread owns a window
                // before the context is installed.
                IntPtr l_Handle = l_Window.Handle;
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                try
                {
                    bool l_b_Done = false;
                    // The job gets a callback that sets the flag, and the loop below watches that
                    // flag.
                    param_Start(() => l_b_Done = true);
                    // A 20-second cap makes a job that never reports fail the test instead of
                    // hanging it.
                    DateTime l_End = DateTime.Now.AddSeconds(20);
                    while (!l_b_Done && DateTime.Now < l_End)
                    {
                        // Queued messages are processed here, and posted event handlers run while
                        // they are; the short sleep keeps the loop from spinning.
                        Application.DoEvents();
                        Thread.Sleep(5);
                    }
                    // Fails when the deadline passed before the callback ran.
                    Assert.True(l_b_Done);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(l_Old);
                }
            }
        }

        [Fact]
        public void ComPortsOfTheDriverAreListed()
        {
            object l_Ports = null;
            RunOnUIContext(done =>
            {
                SearchComPortsInBackground l_Search = new SearchComPortsInBackground();
                // The finish event carries the port list as its sender; the expected list is a
                // short array holding only port 1.
                l_Search.evh_ProcessFinished += (sender, e) => { l_Ports = sender; done(); };
                l_Search.StartProcessInBackground();
            });
            Assert.Equal(new short[] { 1 }, l_Ports);
        }

        [Fact]
        public void ModuleSearchReportsEachModuleAndThenTheEnd()
        {
            List<object[]> l_Reports = new List<object[]>();
            RunOnUIContext(done =>
            {
                EBSearchModulesInBackground l_Search = new EBSearchModulesInBackground();
                l_Search.PortSettings(1, 4800, 6, 0);
                // A module report is a 14-element array and the end of the search is a 4-element
                // array, so only the end report stops the pump.
                l_Search.evh_FoundModule += (sender, e) => { l_Reports.Add((object[])sender); if (((object[])sender).Length == 4) done(); };
                Assert.Equal(ErrorReport.ProgrammErrors.OK, l_Search.StartProcessInBackground());
            });
            List<object[]> l_Modules = l_Reports.FindAll(r => r.Length == 14);
            // The complete record of the first module found, including ID 0x212345 and "Halle 1".
            Assert.Equal(new object[] { (short)1, (short)1, 0x212345, "Halle 1", (short)1, true, (short)1, (short)1, (short)1, 40.0, 10.0, (short)21, 0.0, 1.0 }, l_Modules[0]);
            Assert.Equal(new[] { 0x212345, 0x2012346, 0x4112347 }, l_Modules.ConvertAll(r => (int)r[2]));
            // The last report is the end record, with 1 in element 0 and 0 in element 2.
            object[] l_End = l_Reports[l_Reports.Count - 1];
            Assert.Equal((short)1, l_End[0]);
            Assert.Equal((short)0, l_End[2]);
        }

        [Fact]
        public void ModuleValuesAreReadAsAtTheStartOfARecording()
        {
            short l_Priority = 0;
            double l_Float = 0;
            int l_Integer = 0;
            // No background job here: these driver calls run on the test thread, and a positive
            // return from OpenCom means the port is open.
            Assert.True(Functions.OpenCom(1, 4800, (short)Pegelwandler.BUS_DAG2B0) > 0);
            Functions.SetAdditionalDelayTime(0);
            // Transmit returns 0 on success and fills l_Float for measured values and alarm
            // limits, and l_Integer for the unit, measuring type and decimal point codes.
            Assert.Equal(0, Functions.Transmit(1, EBTransmitFunktion.Messwert, ref l_Priority, ref l_Float, ref l_Integer));
            Assert.InRange(l_Float, 15.0, 25.0);
            Functions.Transmit(1, EBTransmitFunktion.AlarmMinimum, ref l_Priority, ref l_Float, ref l_Integer);
            Assert.Equal(10.0, l_Float);
            Functions.Transmit(1, EBTransmitFunktion.AlarmMaximum, ref l_Priority, ref l_Float, ref l_Integer);
            Assert.Equal(40.0, l_Float);
            Functions.Transmit(1, EBTransmitFunktion.GetAnzeigeMessEinheit, ref l_Priority, ref l_Float, ref l_Integer);
            // Unit and measuring-type codes are turned into text in the language given by Deutsch
            // or Englisch.
            Assert.Equal("°C", Functions.GetUnitString((short)l_Integer, Sprache.Deutsch));
            Functions.Transmit(1, EBTransmitFunktion.GetAnzeigeMessart, ref l_Priority, ref l_Float, ref l_Integer);
            Assert.Equal("Temperature", Functions.GetMeasurmentString((short)l_Integer, Sprache.Englisch));
            Functions.Transmit(1, EBTransmitFunktion.GetAnzeigeDezimalPunktPosition, ref l_Priority, ref l_Float, ref l_Integer);
            Assert.Equal(1, l_Integer);
            Assert.Equal(0, Functions.CloseCom(1));
        }

        [Fact]
        public void AddressNotOnTheBusGivesTheDriverErrorAndItsMessage()
        {
            short l_Priority = 0;
            double l_Float = 0;
            int l_Integer = 0;
            Functions.OpenCom(1, 4800, 6);
            // No module answers at address 7, so Transmit returns the driver error -23 itself.
            Assert.Equal(-23, Functions.Transmit(7, EBTransmitFunktion.Messwert, ref l_Priority, ref l_Float, ref l_Integer));
            Functions.CloseCom(1);
            // ErrorReport still holds the same code after the port is closed.
            Assert.Equal(-23, ErrorReport.GetErrorCode);
            ErrorReport.XMLPathAndFileName = s_Labels;
            ErrorReport.LanguageNameInEnglish = Sprache.English.ToString();
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK))
            {
                // NumToEnum turns -23 into the ProgrammErrors member of that value, and the box
                // shows "Error -23" with the English text from the label file.
                ErrorReport.ShowMessageBox(NeedfulThings.Conversions.NumToEnum<ErrorReport.ProgrammErrors>(-23));
                Assert.Equal(new[] { "Error -23|Transmission error: sensor module does not answer" }, l_Answerer.Seen);
            }
        }

        [Fact]
        public void SystemInitialisationReportsTheModulesItFound()
        {
            List<uint> l_IDs = new List<uint>();
            object l_Result = null;
            // Runs a full system initialisation on the given port, collecting each found module's
            // ID as uint and the result code from element 0 of the finish event.
            Action<short> Scan = param_Port =>
            {
                l_IDs.Clear();
                RunOnUIContext(done =>
                {
                    CompleteSysInit l_SysInit = new CompleteSysInit();
                    short l_Converter = 6;
                    l_SysInit.evh_FoundModule += (sender, e) => l_IDs.Add((uint)((object[])sender)[0]);
                    l_SysInit.evh_SysInitFinished += (sender, e) => { l_Result = ((object[])sender)[0]; done(); };
                    // The converter number is passed by ref.
                    l_SysInit.StartProcessInBackground(param_Port, 4800, ref l_Converter);
                });
            };
            Scan(1);
            Assert.Equal(new uint[] { 0x212345, 0x2012346, 0x4112347 }, l_IDs);
            Assert.Equal((short)0, l_Result);

            // a port without the modules: the scan opens it, not COM1, and ends with "port not ready"
            Scan(2);
            // No module events are raised for this port, so the list cleared at the start stays
            // empty.
            Assert.Empty(l_IDs);
            Assert.Equal((short)-3, l_Result);
        }
    }
}
