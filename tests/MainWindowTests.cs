/*
 * Drives the main window's menu handlers against a real SQLite file in a fresh temporary
 * directory. Each test gets a Form1 from MainWindow.Create on an empty database file, with
 * XDG_DATA_HOME pointed at that directory; Dispose closes the form and restores the variable.
 * Handlers are invoked by name through MainWindow.Call or by PerformClick on menu items, and a
 * DialogAnswerer answers the modal dialogs they open. Results are read back from the database's
 * table list, from settings freshly loaded from their XML file, or from private members through
 * MainWindow.Get.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EASYBUSCommands;
using EBS20MGlobals;
using ProgrammGerüst;
using Xunit;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// Jobs of the main window's menus (002), behind the evaluation expiry: Form1 as
    /// MainWindow.Create builds it, each menu handler called as its menu item calls it.
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Saved so Dispose can put the variable back; if it was unset this is null, and setting
        /// null removes the variable again.
        /// </summary>
        private readonly string m_OldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        /// <summary>
        /// The GUID makes a directory per test instance, so no two tests share a database file.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "mainwindow-" + Guid.NewGuid().ToString("N"));
        private readonly string m_DataBase;
        private readonly Form1 m_Form;

        public MainWindowTests()
        {
            Directory.CreateDirectory(m_Dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_Dir);
            m_DataBase = Path.Combine(m_Dir, "Messungen.db3");
            // Zero bytes. TestConnectionMakesMissingTables can drop Messwerten from this file
            // right away, so the form's creation must build the tables in it.
            File.WriteAllBytes(m_DataBase, new byte[0]);
            m_Form = MainWindow.Create(m_DataBase);
        }

        public void Dispose()
        {
            // The form is closed first, so anything it writes on closing is written while
            // XDG_DATA_HOME still points at the temporary directory.
            MainWindow.Close(m_Form);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_OldDataHome);
        }

        /// <summary>
        /// Reads table names from sqlite_master over a connection of its own, so it sees what the
        /// form wrote. No tables gives an empty array; each row grows the array by one through
        /// Concat.
        /// </summary>
        private static string[] Tables(string param_DataBase)
        {
            using (SQLiteConnection l_Connection = new SQLiteConnection("Data Source=" + param_DataBase))
            {
                l_Connection.Open();
                using (SQLiteCommand l_Command = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type = 'table'", l_Connection))
                using (SQLiteDataReader l_Reader = l_Command.ExecuteReader())
                {
                    string[] l_Names = new string[0];
                    while (l_Reader.Read())
                        l_Names = l_Names.Concat(new[] { l_Reader.GetString(0) }).ToArray();
                    return l_Names;
                }
            }
        }

        /// <summary>
        /// A new instance loaded from the XML file each time, so the asserts see what was stored,
        /// not what Form1 holds in memory.
        /// </summary>
        private static cl_EBS20MSettings StoredSettings()
        {
            cl_EBS20MSettings l_Settings = new cl_EBS20MSettings();
            l_Settings.LoadDataFromXMLFile();
            return l_Settings;
        }

        [Fact]
        public void NewAndOpenDatabaseSwitchTheDatabaseButNotWhileRecording()
        {
            string l_New = Path.Combine(m_Dir, "Neu.db3");
            // The answerer puts l_New into the file dialog and confirms it, as a user choosing
            // that file would.
            using (new DialogAnswerer(DialogResult.OK, d => DialogAnswerer.ChooseFile(d, l_New)))
                MainWindow.Call(m_Form, "HM_DateiNeu_Click", null, EventArgs.Empty);

            // The new-database handler must create both tables in the chosen file, store its path
            // and show it in the status bar.
            Assert.Contains("Messwerten", Tables(l_New));
            Assert.Contains("Aufzeichnungen", Tables(l_New));
            Assert.Equal(l_New, StoredSettings().GeneralSettings.DataBaseNameAndPath);
            Assert.Equal("SQLite " + l_New, ((ToolStripStatusLabel)MainWindow.Get(m_Form, "tssl_DataBaseInfo")).Text);

            using (new DialogAnswerer(DialogResult.OK, d => DialogAnswerer.ChooseFile(d, m_DataBase)))
                MainWindow.Call(m_Form, "HM_DateiLaden_Click", null, EventArgs.Empty);
            Assert.Equal(m_DataBase, StoredSettings().GeneralSettings.DataBaseNameAndPath);

            // Simulates a running recording. The handler must then refuse with a message box,
            // which Seen records as caption and text joined by "|". DataBaseName must stay the old
            // file.
            MainWindow.Set(m_Form, "RecordIsRunning", true);
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK, d => DialogAnswerer.ChooseFile(d, l_New)))
            {
                MainWindow.Call(m_Form, "HM_DateiNeu_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Database|The database cannot be changed while recording." }, l_Answerer.Seen);
            }
            Assert.Equal(m_DataBase, MainWindow.Get(m_Form, "DataBaseName"));
            // Put back before Dispose closes the form.
            MainWindow.Set(m_Form, "RecordIsRunning", false);
        }

        [Fact]
        public void TestConnectionMakesMissingTables()
        {
            using (SQLiteConnection l_Connection = new SQLiteConnection("Data Source=" + m_DataBase))
            {
                l_Connection.Open();
                // DROP TABLE fails on a missing table, so this also shows the table existed.
                new SQLiteCommand("DROP TABLE Messwerten", l_Connection).ExecuteNonQuery();
            }
            // The connection test must rebuild the dropped table.
            MainWindow.Call(m_Form, "HM_EinstellungenDatenbankVerbindungTesten_Click", null, EventArgs.Empty);
            Assert.Contains("Messwerten", Tables(m_DataBase));
        }

        [Fact]
        public void DatabaseInformationDialogShowsTheDatabaseFile()
        {
            string l_Shown = null;
            using (new DialogAnswerer(DialogResult.OK, d =>
            {
                // Joins the text of every control in the dialog with "|", so the file name can be
                // found wherever it is shown. Setting DialogResult then closes the dialog.
                l_Shown = string.Join("|", DialogAnswerer.All(d).Select(c => c.Text));
                d.DialogResult = DialogResult.OK;
            }))
                MainWindow.Call(m_Form, "HM_DateiInformationen_Click", null, EventArgs.Empty);
            Assert.Contains(Path.GetFileName(m_DataBase), l_Shown);
        }

        [Fact]
        public void ProgramSettingsDialogStoresTheChoicesOnOKAndAuthenticationNeedsTheAccount()
        {
            // The stub account that the log-on check accepts. The finally block clears it even if
            // the dialog handling throws.
            Environment.SetEnvironmentVariable("ADVAPI32_STUB_USER", "prüfer");
            Environment.SetEnvironmentVariable("ADVAPI32_STUB_PASSWORD", "geheim");
            bool l_Changed = false;
            try
            {
                using (new DialogAnswerer(DialogResult.OK, d =>
                {
                    if (d is EBS20MPreRelease.PasswordCheck)
                    {
                        // the log-on that switching authentication on asks for
                        ((TextBox)MainWindow.Get(d, "tb_UserName")).Text = "prüfer";
                        ((TextBox)MainWindow.Get(d, "tb_Password")).Text = "geheim";
                        ((Button)MainWindow.Get(d, "b_OK")).PerformClick();
                    }
                    else if (!l_Changed)
                    {
                        // as the user clicks, outside the answerer's tick, so the log-on dialog gets answered too
                        l_Changed = true;
                        // BeginInvoke queues the clicks to run after this callback returns.
                        // Switching authentication on then opens PasswordCheck modally, and the
                        // answerer can reach that dialog only when it is not inside this callback.
                        // l_Changed stops later callbacks from queuing the clicks again.
                        d.BeginInvoke(new Action(() =>
                        {
                            ((CheckBox)MainWindow.Get(d, "cb_UseAlarmHorn")).Checked = true;
                            ((CheckBox)MainWindow.Get(d, "cb_UseAuthentification")).Checked = true;
                            ((Button)MainWindow.Get(d, "b_OK")).PerformClick();
                        }));
                    }
                }))
                    MainWindow.Call(m_Form, "HM_EinstellungenProgramm_Click", null, EventArgs.Empty);
            }
            finally
            {
                // Setting null removes the variables, so they do not carry over to other tests.
                Environment.SetEnvironmentVariable("ADVAPI32_STUB_USER", null);
                Environment.SetEnvironmentVariable("ADVAPI32_STUB_PASSWORD", null);
            }
            cl_EBS20MSettings l_Stored = StoredSettings();
            // Both checked boxes must reach the stored settings after OK.
            Assert.True(l_Stored.GeneralSettings.UseAlarmHorn);
            Assert.True(l_Stored.Security.UseAuthentification);
        }

        [Fact]
        public void LanguageMenuStoresTheLanguageForTheNextStartAndProgramSettingsKeepIt()
        {
            // Without a callback the answerer only confirms message boxes. Seen shows an empty
            // caption before the "|".
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK))
            {
                ((ToolStripMenuItem)MainWindow.Get(m_Form, "HM_SpracheDeutsch")).PerformClick();
                Assert.Equal(new[] { "|Die Sprache wird erst nach einem Neustart gewechselt." }, l_Answerer.Seen);
            }
            // The language is stored at once, though it takes effect only after a restart, and the
            // English item loses its check.
            Assert.Equal(Sprache.Deutsch, StoredSettings().GeneralSettings.SystemLanguage);
            Assert.False(((ToolStripMenuItem)MainWindow.Get(m_Form, "HM_SpracheEnglisch")).Checked);

            // the program settings' OK keeps it
            using (new DialogAnswerer(DialogResult.OK, d => ((Button)MainWindow.Get(d, "b_OK")).PerformClick()))
                MainWindow.Call(m_Form, "HM_EinstellungenProgramm_Click", null, EventArgs.Empty);
            // Pressing OK without changes must not overwrite the language chosen in the menu.
            Assert.Equal(Sprache.Deutsch, StoredSettings().GeneralSettings.SystemLanguage);
        }

        [Fact]
        public void ViewMenuHidesAndShowsTheNavigationPanel()
        {
            // The same item toggles: the first click collapses the panel to width 0, the second
            // restores 250.
            ToolStripMenuItem l_Item = (ToolStripMenuItem)MainWindow.Get(m_Form, "HM_AnsichtNavigationsPanelAnzeigen");
            Panel l_Panel = (Panel)MainWindow.Get(m_Form, "panel1");
            l_Item.PerformClick();
            Assert.Equal(0, l_Panel.Width);
            l_Item.PerformClick();
            Assert.Equal(250, l_Panel.Width);
        }

        [Fact]
        public void InfoBoxNamesTheProgramAndItsVersion()
        {
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK))
            {
                MainWindow.Call(m_Form, "HM_HelpQuestionMark_Click", null, EventArgs.Empty);
                // Single also fails unless exactly one message box appeared.
                Assert.StartsWith("Info|ProgrammGeruest V1.0", l_Answerer.Seen.Single());
            }
        }

        [Fact]
        public void ToolsMenuOpensTheDataViewerOnTheDatabase()
        {
            // The viewer first asks for the database file to show
            using (new DialogAnswerer(DialogResult.OK, d => DialogAnswerer.ChooseFile(d, m_DataBase)))
                MainWindow.Call(m_Form, "HM_ToolsDataViewer_Click", null, EventArgs.Empty);
            // Single fails on zero or several open viewers. The viewer is closed at the end so it
            // does not stay in Application.OpenForms for other tests.
            MIDModulChild.DataViewer l_Viewer = Application.OpenForms.OfType<MIDModulChild.DataViewer>().Single();
            Assert.True(l_Viewer.Visible);
            Assert.Equal(m_DataBase, ((ToolStripStatusLabel)MainWindow.Get(l_Viewer, "tssl_DataBase")).Text);
            l_Viewer.Close();
        }

        [Fact]
        public void ClosingSavesSettingsAndTheModuleList()
        {
            ((ToolStripMenuItem)MainWindow.Get(m_Form, "HM_AnsichtNavigationsPanelAnzeigen")).PerformClick();
            ((SideNavigationPanel.SidePanel)MainWindow.Get(m_Form, "sp_NavigationPanel")).AddComPort("COM1");
            // Closing the form itself runs its closing path. The navigation panel was hidden by
            // the click above, so the stored view flag must be false.
            m_Form.Close();

            cl_EBS20MSettings l_Settings = StoredSettings();
            Assert.False(l_Settings.GeneralSettings.ModulAnsichtAktiv);
            Assert.Equal(m_DataBase, l_Settings.GeneralSettings.DataBaseNameAndPath);
            // Modules.lst is written under Globals.ApplicationPath, not the temporary directory,
            // and port COM1 appears as <COM_1>.
            Assert.Contains("<COM_1>", File.ReadAllText(Path.Combine(Globals.ApplicationPath, "Modules.lst")));
        }

        [Fact]
        public void ModuleListWrittenUnderOneLanguageKeepsItsNumbersUnderTheOther()
        {
            SideNavigationPanel.SidePanel l_Panel = (SideNavigationPanel.SidePanel)MainWindow.Get(m_Form, "sp_NavigationPanel");
            l_Panel.AddComPort("COM1");
            l_Panel.AddModule("COM1", BusType.EASYbus, 0x2012346, 2, 14, 1, true, 10, 10);
            // a display range the recording start could not read, a value it read
            l_Panel.GetModuleTags("COM1")[0].ModuleProperties.MaxDisplayRange = -999999.999999;
            l_Panel.GetModuleTags("COM1")[0].ModuleProperties.FloatValue = 22.0295;
            // Looks up the first tag again on each call, since StartUp may rebuild the panel's
            // tags.
            Func<double[]> l_Read = () => new[] { l_Panel.GetModuleTags("COM1")[0].ModuleProperties.MaxDisplayRange, l_Panel.GetModuleTags("COM1")[0].ModuleProperties.FloatValue };

            // written under Deutsch, read at the next start under English, and back
            m_Form.SystemLanguage = Sprache.Deutsch;
            l_Panel.SaveModuleTags();
            m_Form.SystemLanguage = Sprache.Englisch;
            MainWindow.Call(m_Form, "StartUp");
            Assert.Equal(new[] { -999999.999999, 22.0295 }, l_Read());
            l_Panel.SaveModuleTags();
            m_Form.SystemLanguage = Sprache.Deutsch;
            MainWindow.Call(m_Form, "StartUp");
            Assert.Equal(new[] { -999999.999999, 22.0295 }, l_Read());
        }
    }
}
