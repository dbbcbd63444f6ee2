/*
 * Starts Form1 by hand through the MainWindow helper: a test builds the window, calls its
 * Application_Idle handler once and reads controls and members by name. LastRunsDataBase first
 * stores settings that name an empty database file in the test folder. A DialogAnswerer answers
 * dialogs with OK and keeps what they showed, one string per message. Two tests follow the start
 * until the evaluation message closes the window; the third calls the module windows' layout
 * methods directly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EBS20MGlobals;
using ProgrammGerüst;
using Xunit;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// The start (002): Form1 and its first idle pass, and the module windows' layout file. The
    /// program's files go to a temp folder that stands for the home and LocalApplicationData.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly string m_OldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        /// <summary>
        /// Created in the constructor because LastRunsDataBase writes straight into it; Dispose
        /// restores the variable but leaves the folder.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));

        public StartTests()
        {
            Directory.CreateDirectory(m_Dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_Dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_OldDataHome);
        }

        // The database of the last run, as the settings name it
        private string LastRunsDataBase()
        {
            string l_DataBase = Path.Combine(m_Dir, "Messungen.db3");
            // Zero bytes on purpose: the first test takes any length above zero as proof that the
            // start wrote the database's tables.
            File.WriteAllBytes(l_DataBase, new byte[0]);
            cl_EBS20MSettings l_Settings = new cl_EBS20MSettings();
            l_Settings.GeneralSettings.DataBaseNameAndPath = l_DataBase;
            l_Settings.StoreDataInXMLFile();
            return l_DataBase;
        }

        [Fact]
        public void FirstIdlePassBuildsTheMainWindowAndTheExpiredEvaluationClosesIt()
        {
            string l_DataBase = LastRunsDataBase();

            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK))
            {
                Form1 l_Form = MainWindow.New();
                string[] l_Menu = null;
                object l_DataBaseType = null;
                string l_Computer = null;
                // The set-up is done: what the main window shows before it is handed to the splash screen
                l_Form.evh_InitializingFinished += (s, e) =>
                {
                    // The checks run inside the event because the expired evaluation disposes the
                    // form before the idle pass returns; here the controls still exist. Element 0
                    // of the sender array is the form.
                    Assert.Same(l_Form, ((object[])s)[0]);
                    l_Menu = ((MenuStrip)MainWindow.Get(l_Form, "ms_MainMenu")).Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                    l_DataBaseType = ((ToolStripComboBox)MainWindow.Get(l_Form, "cb_EinstellungenDatenbankTypAuswählen")).SelectedItem;
                    // The first root of the inner tree is the computer node, named after the
                    // machine.
                    l_Computer = ((TreeView)MainWindow.Get(MainWindow.Get(l_Form, "sp_NavigationPanel"), "easybusNavigationPanel1")).Nodes[0].Text;
                };

                // The pass Application.Idle raises first; it attaches itself again at its end
                MainWindow.Handler(l_Form, "Application_Idle")(null, EventArgs.Empty);
                // Detaching right after the pass keeps the handler, attached again at its end,
                // from running on later idle events of the test thread.
                MainWindow.DetachIdle(l_Form);

                Assert.Equal(new[] { "File", "Settings", "View", "Recording", "Tools", "Window", "Help", "Language" }, l_Menu);
                Assert.Equal("SQLite", l_DataBaseType);
                Assert.Equal(NeedfulThings.Networking.GetMachineName(), l_Computer);
                // The database's tables were made
                Assert.True(new FileInfo(l_DataBase).Length > 0);

                // The evaluation time ran out: its message, then the window closes
                Assert.Equal(new[] { "Evaluation copy|The evaluation period has expired. The program closes." }, l_Answerer.Seen);
                Assert.True(l_Form.IsDisposed);
                MainWindow.Close(l_Form);
            }
        }

        [Fact]
        public void ExpiredEvaluationRestartsNoInterruptedRecordingAndCloses()
        {
            LastRunsDataBase();
            // left by a run that ended while recording, as Form1.StartUp.cs writes it
            File.WriteAllText(Globals.ApplicationPath + "ProgramSettings.XML",
                              "<EBS_20_M_Programm_Settings_1><FirstStart>False</FirstStart><Broken>True</Broken></EBS_20_M_Programm_Settings_1>");

            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK))
            {
                Form1 l_Form = MainWindow.New();
                MainWindow.Handler(l_Form, "Application_Idle")(null, EventArgs.Empty);

                Assert.Equal(new[] { "Evaluation copy|The evaluation period has expired. The program closes." }, l_Answerer.Seen);
                // Although the settings report a broken recording, the evaluation closes the
                // program first: no recording is running and the only message is the evaluation
                // one.
                Assert.False((bool)MainWindow.Get(l_Form, "RecordIsRunning"));
                Assert.True(l_Form.IsDisposed);
                MainWindow.Close(l_Form);
            }
        }

        [Fact]
        public void ModuleWindowLayoutIsWrittenAndReadBack()
        {
            Form1 l_Form = MainWindow.New();
            MainWindow.DetachIdle(l_Form);
            // The array is the argument list of the read: slot 3 carries the window key 7 in, and
            // the read fills the other slots in place, as reflection writes back by-reference
            // arguments.
            object[] l_Read = { null, null, null, 7L, null, null, null };

            // Nothing is stored for key 7 yet, so the read reports false.
            Assert.False((bool)MainWindow.Call(l_Form, "GetMDIModulAnischtWindowPreferences", l_Read));
            Assert.True((bool)MainWindow.Call(l_Form, "SetMDIModulAnischtWindowPreferences", new Point(10, 20), new Size(300, 200), FormWindowState.Normal,
                                               7L, Globals.Pages.TabellenAnzeige, -5.5, 120.25));
            // A second entry under key 8 shows the read picks its entry by key: the values stored
            // for 7 come back unchanged, down to the doubles -5.5 and 120.25.
            Assert.True((bool)MainWindow.Call(l_Form, "SetMDIModulAnischtWindowPreferences", new Point(1, 2), new Size(3, 4), FormWindowState.Maximized,
                                               8L, Globals.Pages.GraphAnzeige, 0.0, 1.0));

            Assert.True((bool)MainWindow.Call(l_Form, "GetMDIModulAnischtWindowPreferences", l_Read));
            Assert.Equal(new object[] { new Point(10, 20), new Size(300, 200), FormWindowState.Normal, 7L, Globals.Pages.TabellenAnzeige, -5.5, 120.25 }, l_Read);
            MainWindow.Close(l_Form);
        }
    }
}
