/*
 * Drives the main window Form1 through its own private handlers, reached by reflection through
 * MainWindow, to check the recording jobs end to end. It covers starting and stopping a recording,
 * the password check on stop, resuming an interrupted run, the module view and module overview
 * windows, and the navigation panel's context menus. Each test first builds the window with
 * Window, which searches COM1 and marks the chosen modules, then acts through toolbar buttons,
 * menu items or raw mouse messages. DialogAnswerer answers message boxes and records the ones it
 * saw, so tests can assert which appeared. Stored values are read back with DataBaseTests.Query
 * from Messungen.db3 in the test's own folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using cl_ModulAnsicht;
using EASYBUSCommands;
using EBS20MGlobals;
using MIDModulChild;
using ProgrammGerüst;
using SideNavigationPanel;
using Xunit;
using cl_Tag = EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;
using EASYBUSNavigationPanel = SideNavigationPanel.EASYBUSNavigationPanel;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// The recording jobs of the main window (002), behind the evaluation expiry: Form1 as its first
    /// idle pass builds it (MainWindow), COM1 of the bus driver stand-in searched through Form1's
    /// own handler, the found modules marked in the navigation panel, then the toolbar, menu and
    /// panel handlers. The program's files go to a temp folder (LocalApplicationData).
    /// </summary>
    public class RecordingWindowTests : IDisposable
    {
        /// <summary>
        /// The previous XDG_DATA_HOME is saved when the instance is built so Dispose can restore
        /// it; the constructor points the variable at m_Dir, giving each test its own folder for
        /// the program's files.
        /// </summary>
        private readonly string m_OldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "recording-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set by Window or by the resume test, and still null if a test fails before the window
        /// exists, which Dispose checks for.
        /// </summary>
        private Form1 m_Form;

        public RecordingWindowTests()
        {
            Directory.CreateDirectory(m_Dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_Dir);
        }

        public void Dispose()
        {
            if (m_Form != null)
            {
                // A running recording is closed before the window, so its polling has ended by the
                // time the form goes away.
                if ((bool)MainWindow.Get(m_Form, "RecordIsRunning"))
                    ((ServiceTest.ServiceTest)MainWindow.Get(m_Form, "_st")).Close();
                MainWindow.Close(m_Form);
            }
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_OldDataHome);
        }

        /// <summary>
        /// These properties read private fields of Form1 or of the side panel by their names, so
        /// renaming those fields breaks the tests at run time, not at compile time.
        /// </summary>
        private SidePanel Panel
        {
            get { return (SidePanel)MainWindow.Get(m_Form, "sp_NavigationPanel"); }
        }

        private EASYBUSNavigationPanel Tree
        {
            get { return (EASYBUSNavigationPanel)MainWindow.Get(Panel, "easybusNavigationPanel1"); }
        }

        private bool RecordIsRunning
        {
            get { return (bool)MainWindow.Get(m_Form, "RecordIsRunning"); }
        }

        private bool BrokenFlag
        {
            get { return (bool)MainWindow.Get(m_Form, "IsBrokenFlagSetInXMLFile"); }
        }

        /// <summary>
        /// The one database path inside m_Dir: Window creates the form with it, and every query in
        /// the tests reads it.
        /// </summary>
        private string DataBase
        {
            get { return Path.Combine(m_Dir, "Messungen.db3"); }
        }

        /// <summary>
        /// The main window with COM1 set to EASYBus devices as its context menu leaves it, searched
        /// through Form1's handler of the panel's search entry, and the modules at the given
        /// addresses marked "use in recording".
        /// </summary>
        private void Window(params short[] param_Addresses)
        {
            // the database file the settings name (the new-database dialog creates it empty)
            if (!File.Exists(DataBase))
                File.WriteAllBytes(DataBase, new byte[0]);
            // The form is created with OK ready for any dialog, but the assertion after it
            // requires that no dialog appeared.
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK))
            {
                m_Form = MainWindow.Create(DataBase);
                Assert.Empty(l_Answerer.Seen);
            }
            Panel.AddComPort("COM1");
            // The first true turns EASYBus devices on for COM1; the 5 is the value the port-menu
            // test later reads back from the bus-settings item.
            Tree.SaveCOMPortContextMenuSettings(true, false, false, false, 5, (short)Pegelwandler.BUS_DAG2B0, "COM1", 4800);
            TreeNode l_Port = Tree.Nodes.Find("COM1", true)[0];
            // Form1's search handler is called directly with the port node. Its results arrive
            // later, so WaitFor polls until the three modules at addresses 1, 2 and 3 are under
            // the port.
            MainWindow.Call(m_Form, "sp_NavigationPanel_evh_SearchModulesOnComPort", l_Port, EventArgs.Empty);
            ProgramLoop.WaitFor(() => l_Port.Nodes.Count == 3);
            foreach (short l_Address in param_Addresses)
            {
                // First throws if no module has the address, so callers may pass only 1, 2 or 3.
                TreeNode l_Node = l_Port.Nodes.Cast<TreeNode>().First(n => ((cl_Tag)n.Tag).ModuleProperties.Address == l_Address);
                // the menu opens (its Opening sets the check of the node's state), then the click
                ((ToolStripMenuItem)RightClick(l_Node).Items["cms_UseInRecording"]).PerformClick();
                // the cycle time the user enters in the module's menu
                ((cl_Tag)l_Node.Tag).ModuleProperties.CycleTime = 500;
            }
        }

        /// <summary>
        /// A right-click on the node as the X server hands it to the tree (button down, then up);
        /// returns the node's context menu, which it opens.
        /// </summary>
        private ContextMenuStrip RightClick(TreeNode param_Node)
        {
            // WndProc is protected on Control, so reflection is used to feed raw messages to the
            // tree; the tree's own handling then picks the node under the point and opens its
            // menu.
            MethodInfo l_WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            // lParam packs the client point with y in the high 16 bits and x in the low 16, taken
            // two pixels inside the node's top-left corner. For bounds at x 20, y 36 it is (38 <<
            // 16) | 22.
            IntPtr l_Point = (IntPtr)(((param_Node.Bounds.Y + 2) << 16) | (param_Node.Bounds.X + 2));
            foreach (int l_Message in new[] { 0x0204, 0x0205 }) // WM_RBUTTONDOWN, WM_RBUTTONUP
                l_WndProc.Invoke(Tree, new object[] { Message.Create(Tree.Handle, l_Message, IntPtr.Zero, l_Point) });
            // The node's menu is read after both messages, once the tree has opened it.
            return param_Node.ContextMenuStrip;
        }

        private void ToolbarClick(string param_str_Button)
        {
            ((ToolStripButton)MainWindow.Get(m_Form, param_str_Button)).PerformClick();
        }

        private cl_Tag Module(short param_Address)
        {
            // Looks the tag up in the panel by address on every call; First throws if that address
            // is not under COM1.
            return Panel.GetModuleTags("COM1").First(t => t.ModuleProperties.Address == param_Address);
        }

        /// <summary>
        /// The default condition 1 = 1 leaves only the module and recording filters. A caller's
        /// extra condition is appended, so Rows(tag, "FehlerCode = 0") ends the SQL with "AND
        /// FehlerCode = 0;", and the count comes back as a long.
        /// </summary>
        private long Rows(cl_Tag param_Tag, string param_str_Where = "1 = 1")
        {
            return (long)DataBaseTests.Query(DataBase, "SELECT COUNT(*) FROM Messwerten WHERE ModulIndex = " + param_Tag.ModuleProperties.ModuleIndexInDatabase
                + " AND Aufzeichnung = " + param_Tag.ModuleProperties.AufzeichnungsIndexInDatabase + " AND " + param_str_Where + ";").Rows[0][0];
        }

        // The password dialog as a user fills it: user name and password, then OK; once refused, Cancel
        private string m_Password;
        /// <summary>
        /// Counts the dialogs filled in; the stop test expects exactly 2 after one wrong and one
        /// right password.
        /// </summary>
        private int m_Logins;

        private void Login(Form param_Dialog)
        {
            // A dialog that already has a Tag was filled once and is being shown again, which
            // means the password was refused; cancelling ends that stop attempt instead of
            // looping.
            if (param_Dialog.Tag != null)
            {
                ((Button)param_Dialog.Controls.Find("b_Cancel", true)[0]).PerformClick();
                return;
            }
            // Tagging the dialog with the running count marks it as answered for the check above.
            param_Dialog.Tag = ++m_Logins;
            ((TextBox)param_Dialog.Controls.Find("tb_UserName", true)[0]).Text = "prüfer";
            ((TextBox)param_Dialog.Controls.Find("tb_Password", true)[0]).Text = m_Password;
            ((Button)param_Dialog.Controls.Find("b_OK", true)[0]).PerformClick();
        }

        // Starts a recording of the marked modules with the toolbar button, answering its question with Yes
        private void Start()
        {
            // Yes confirms the start question, and the assertion requires that this question was
            // the only dialog shown.
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.Yes))
            {
                ToolbarClick("tbb_NeueAufzeichnungStarten");
                Assert.Equal(new[] { "Recording|Start a new recording?" }, l_Answerer.Seen);
            }
            Assert.True(RecordIsRunning);
        }

        [Fact]
        public void RecordingStartsWithTheMarkedModulesAndStopsOnlyWithTheRightPassword()
        {
            // The two environment variables hold the user and password that the test expects the
            // stop to accept; the finally block clears them again.
            Environment.SetEnvironmentVariable("ADVAPI32_STUB_USER", "prüfer");
            Environment.SetEnvironmentVariable("ADVAPI32_STUB_PASSWORD", "geheim");
            try
            {
                Window(1, 3);
                Start();
                // While a recording runs, the broken flag is set in the XML file; only a proper
                // stop clears it.
                Assert.True(BrokenFlag);
                // the module parameters were read from the modules (the search does not read the display range)
                Assert.Equal(new[] { -50.0, 150.0, 3.0 }, new[] { Module(1).ModuleProperties.MinDisplayRange, Module(1).ModuleProperties.MaxDisplayRange, Module(1).ModuleProperties.AlarmDelay });
                Assert.Equal(new[] { 800.0, 1200.0, 5.0 }, new[] { Module(3).ModuleProperties.MinDisplayRange, Module(3).ModuleProperties.MaxDisplayRange, Module(3).ModuleProperties.AlarmDelay });
                // Two rows per marked module are awaited, so values were stored before the stop is
                // tried.
                ProgramLoop.WaitFor(() => Rows(Module(1)) >= 2 && Rows(Module(3)) >= 2);

                ((cl_EBS20MSettings)MainWindow.Get(m_Form, "Settings")).Security.UseAuthentification = true;
                // With authentication on, the stop button shows the password dialog, which Login
                // fills. Any other dialog gets OK and would appear in Seen.
                using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK, Login))
                {
                    m_Password = "falsch";
                    // With the wrong password the recording must keep running and the flag must
                    // stay set.
                    ToolbarClick("tbb_AktuelleAufzeichnungStoppen");
                    Assert.True(RecordIsRunning);
                    Assert.True(BrokenFlag);

                    m_Password = "geheim";
                    ToolbarClick("tbb_AktuelleAufzeichnungStoppen");
                    Assert.False(RecordIsRunning);
                    Assert.False(BrokenFlag);
                    // The two logins are the refused one and the accepted one; the refused
                    // dialog's second showing was cancelled and did not count.
                    Assert.Equal(2, m_Logins);
                    Assert.Empty(l_Answerer.Seen);
                }
                // values 20 +- 5 and 1013 +- 8; module 2 was not marked; both record sets have their stop time
                Assert.InRange((double)DataBaseTests.Query(DataBase, "SELECT AVG(FloatValue) FROM Messwerten WHERE ModulIndex = " + Module(1).ModuleProperties.ModuleIndexInDatabase + ";").Rows[0][0], 15.0, 25.0);
                Assert.InRange((double)DataBaseTests.Query(DataBase, "SELECT AVG(FloatValue) FROM Messwerten WHERE ModulIndex = " + Module(3).ModuleProperties.ModuleIndexInDatabase + ";").Rows[0][0], 1005.0, 1021.0);
                Assert.Equal(2L, DataBaseTests.Query(DataBase, "SELECT COUNT(*) FROM Aufzeichnungen WHERE StoppZeit > StartZeit;").Rows[0][0]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ADVAPI32_STUB_USER", null);
                Environment.SetEnvironmentVariable("ADVAPI32_STUB_PASSWORD", null);
            }
        }

        [Fact]
        public void WithoutMarkedModulesNothingStartsAndTheRecordingJobsSayWhy()
        {
            // No addresses: COM1 is searched, but no module is marked.
            Window();
            TreeNode l_Module = Tree.Nodes.Find("COM1", true)[0].Nodes[0];
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK))
            {
                // Start, stop, the table-view menu item and a double-click on a module must each
                // refuse with a message instead of acting, and the messages must come in that
                // order.
                ToolbarClick("tbb_NeueAufzeichnungStarten");
                ToolbarClick("tbb_AktuelleAufzeichnungStoppen");
                ((ToolStripMenuItem)MainWindow.Get(m_Form, "HM_AnsichtTabellenAnsicht")).PerformClick();
                Tree.SelectedNode = l_Module;
                // OnNodeMouseDoubleClick is protected on TreeView, so reflection raises the
                // double-click that the panel handles.
                typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Tree,
                    new object[] { new TreeNodeMouseClickEventArgs(l_Module, MouseButtons.Left, 2, 0, 0) });

                Assert.Equal(new[] { "Recording|No module is selected for recording.", "Recording|No recording is running.",
                                     "Recording|The module overview is only available while recording.", "Recording|The module view is only available while recording." },
                             l_Answerer.Seen);
            }
            Assert.False(RecordIsRunning);
            Assert.False(BrokenFlag);
            // No MDI child may have opened, neither the overview nor a module view.
            Assert.Empty(m_Form.MdiChildren);
        }

        [Fact]
        public void StartWithoutDatabaseFileWhoseDialogIsCancelledStartsNothing()
        {
            Window(1);
            // Deleting the database file the settings name makes the start ask for a file.
            File.Delete(DataBase);
            int l_FileDialogs = 0;
            // Cancel the first time; should the dialog come back, a file ends its loop
            using (new DialogAnswerer(DialogResult.Yes, d =>
            {
                if (++l_FileDialogs == 1)
                    ((Button)d.CancelButton).PerformClick();
                else
                    DialogAnswerer.ChooseFile(d, DataBase);
            }))
                ToolbarClick("tbb_NeueAufzeichnungStarten");
            // Exactly one file dialog shows that the cancel ended the start instead of asking
            // again.
            Assert.Equal(1, l_FileDialogs);
            Assert.False(RecordIsRunning);
            Assert.False(BrokenFlag);
        }

        [Fact]
        public void InterruptedRecordingGetsTheNullMarkersAndGoesOnAtTheNextStart()
        {
            Window(1);
            Start();
            ProgramLoop.WaitFor(() => Rows(Module(1)) >= 2);
            // the program ends without stopping the recording: its polling ends, the flag stays set
            long l_Before = Rows(Module(1));
            // Dispose closes the engine and the window and restores XDG_DATA_HOME. The variable is
            // set back to m_Dir at once so the new window finds the same settings and database.
            Dispose();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_Dir);

            // the next start: the steps of the first idle pass after the broken flag is found
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK))
            {
                m_Form = MainWindow.Create(DataBase);
                // The flag from the interrupted run is still in the XML file. The next two calls
                // repeat what the first idle pass does on finding it: null markers for the used
                // modules, then NeueAufzeichnungStarten with false, which must show no dialog
                // here.
                Assert.True(BrokenFlag);
                ((DataCollector.DataBase)MainWindow.Get(m_Form, "DatenSammler")).AddNullValueInDatabase(Panel.GetUsedModuleTags());
                MainWindow.Call(m_Form, "NeueAufzeichnungStarten", false);
                Assert.Empty(l_Answerer.Seen);
            }
            Assert.True(RecordIsRunning);
            Assert.True(BrokenFlag);
            // the same record set goes on after its two markers
            Assert.Equal(2L, Rows(Module(1), "FehlerCode <> 0"));
            // Error-free rows must grow beyond the count taken before the restart, proving new
            // values are being stored.
            ProgramLoop.WaitFor(() => Rows(Module(1), "FehlerCode = 0") > l_Before);
            // A single Aufzeichnungen row shows that no new record set was opened.
            Assert.Equal(1L, DataBaseTests.Query(DataBase, "SELECT COUNT(*) FROM Aufzeichnungen;").Rows[0][0]);
        }

        [Fact]
        public void ModuleViewOpensWithItsLastLayoutAndShowsTheRecordedValuesFromTheMeasuringTimer()
        {
            Window(1);
            Start();
            MeasuringTimer();

            // opened by a double-click, moved, turned to the table and closed; opened again
            MDIModulAnischt l_View = DoubleClick(Tree.Nodes.Find("COM1", true)[0].Nodes[0]);
            // The view is set to normal first, so the location and size that follow apply to the
            // visible window.
            l_View.WindowState = FormWindowState.Normal;
            l_View.Location = new Point(30, 40);
            l_View.Size = new Size(500, 350);
            l_View.ActiveTabPage = Globals.Pages.TabellenAnzeige;
            l_View.Close();
            l_View = DoubleClick(Tree.Nodes.Find("COM1", true)[0].Nodes[0]);
            // The reopened view must come back with the location, size and table page it had when
            // it was closed.
            Assert.Equal(new object[] { new Point(30, 40), new Size(500, 350), Globals.Pages.TabellenAnzeige },
                         new object[] { l_View.Location, l_View.Size, l_View.ActiveTabPage });

            // what the timer's reading brings to Form1.MeasuredValues goes to the open view, as the idle pass hands it on
            DataTable l_Table = ModuleViewTests.Field<DataTable>(ModuleViewTests.Field<TabellenAnzeige>(ModuleViewTests.Field<uc_ModulAnsicht>(l_View, "ma_ModulAnsicht"), "TabellenAnzeige"), "DataTable");
            List<cl_MeasuredValues> l_Handed = new List<cl_MeasuredValues>();
            // HandOn runs on every poll until at least three values have reached the view.
            ProgramLoop.WaitFor(() => { HandOn(l_Handed); return l_Handed.Count >= 3; });
            // the values handed on are the recorded ones, and the table shows the last of them
            DataTable l_Recorded = DataBaseTests.Query(DataBase, "SELECT Zeit, FloatValue FROM Messwerten;");
            foreach (cl_MeasuredValues l_Value in l_Handed)
                Assert.Contains(l_Recorded.Rows.Cast<DataRow>(), r => (DateTime)r[0] == l_Value.Time && (double)r[1] == l_Value.FloatValue);
            // 700 ms of message loop let the table show the last value; its second column holds
            // that value formatted with one decimal place.
            ProgramLoop.Run(700);
            DataRow l_Last = l_Table.Rows[l_Table.Rows.Count - 1];
            Assert.Equal(l_Handed[l_Handed.Count - 1].Time, (DateTime)l_Last[0]);
            Assert.Equal(l_Handed[l_Handed.Count - 1].FloatValue.ToString("F1"), l_Last[1]);
        }

        // The measuring timer as the first idle pass starts it
        private void MeasuringTimer()
        {
            // The interval of 1000 and the Tick handler, taken from Form1 by name, are set here,
            // since no idle pass runs in these tests to do it.
            System.Windows.Forms.Timer l_Timer = (System.Windows.Forms.Timer)MainWindow.Get(m_Form, "_MeasuringTimer");
            l_Timer.Interval = 1000;
            l_Timer.Tick += MainWindow.Handler(m_Form, "_MeasuringTimer_Tick");
            l_Timer.Start();
        }

        // What the timer's reading brought to Form1.MeasuredValues goes to the open views, as the
        // idle pass hands it on; the values handed are added to the list
        private void HandOn(List<cl_MeasuredValues> param_Handed)
        {
            // MeasuredValues is null when the timer has read nothing since the last hand-on.
            cl_MeasuredValues[] l_Values = (cl_MeasuredValues[])MainWindow.Get(m_Form, "MeasuredValues");
            if (l_Values != null)
            {
                // The lock is taken on the array object itself, so it excludes only code that
                // locks that same array.
                lock (l_Values)
                {
                    // A value goes to a view only when both its module index and its recording
                    // index match the view's tag, so a view of one module never gets another
                    // module's values.
                    foreach (cl_MeasuredValues l_Value in l_Values)
                        foreach (Form l_Child in m_Form.MdiChildren)
                            if (l_Child is MDIModulAnischt && l_Value.ModulIndex == ((MDIModulAnischt)l_Child).ModuleTag.ModuleProperties.ModuleIndexInDatabase
                                && l_Value.AufzeichnungsIndex == ((MDIModulAnischt)l_Child).ModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase)
                            {
                                ((MDIModulAnischt)l_Child).UpdateValues(l_Value);
                                param_Handed.Add(l_Value);
                            }
                    // Clearing the field marks the values as taken, so a later call does not hand
                    // them on again; the two-module test's distinct-time check relies on this.
                    MainWindow.Set(m_Form, "MeasuredValues", null);
                }
            }
            ((EventWaitHandle)MainWindow.Get(m_Form, "wh_WaitUntilValuesAreUpdated")).Set();
        }

        [Fact]
        public void WithTwoModulesRecordedTheViewOfOneGetsEachOfItsRowsOnce()
        {
            Window(1, 3);
            Start();
            MeasuringTimer();
            DoubleClick(Tree.Nodes.Find("COM1", true)[0].Nodes[0]);
            List<cl_MeasuredValues> l_Handed = new List<cl_MeasuredValues>();
            // 30 is passed as WaitFor's second argument, because gathering eight values with two
            // modules takes longer.
            ProgramLoop.WaitFor(() => { HandOn(l_Handed); return l_Handed.Count >= 8; }, 30);
            // The count of distinct times must equal the count of values, for example 8 values
            // with 8 different times, so no row reached the view twice.
            Assert.Equal(l_Handed.Count, l_Handed.Select(v => v.Time).Distinct().Count());
        }

        [Fact]
        public void ModuleToolbarsStandBesideTheMainToolbar()
        {
            Window(1);
            Start();
            MDIModulAnischt l_View = DoubleClick(Tree.Nodes.Find("COM1", true)[0].Nodes[0]);
            Rectangle l_Main = ((ToolStrip)MainWindow.Get(m_Form, "ts_ToolBar")).Bounds;
            // The module view's own toolbar must not overlap the main toolbar.
            Assert.False(ModuleViewTests.Field<ToolStrip>(l_View, "ts_MDIModulAnsichtToolBar").Bounds.IntersectsWith(l_Main));

            // the chart page brings the chart toolbar (image, CSV, print, ...) into the main window's toolbar panel
            ModuleViewTests.Field<ToolStripButton>(l_View, "tbb_DiagrammView").PerformClick();
            ToolStrip l_Chart = ModuleViewTests.Field<ToolStrip>(l_View, "ts_GraphEdit");
            // Switching to the chart page must move ts_GraphEdit into the main window's
            // toolStripPanel2, where it must not overlap the main toolbar either.
            Assert.Same(MainWindow.Get(m_Form, "toolStripPanel2"), l_Chart.Parent);
            Assert.False(l_Chart.Bounds.IntersectsWith(l_Main));
        }

        [Fact]
        public void YRangeFromTheScalingDialogIsKeptForTheNextOpening()
        {
            Window(1);
            Start();
            MDIModulAnischt l_View = DoubleClick(Tree.Nodes.Find("COM1", true)[0].Nodes[0]);
            ModuleViewTests.Field<ToolStripButton>(l_View, "tbb_DiagrammView").PerformClick();
            // the chart's "scale", 0 to 50 entered in the dialog, OK
            using (new DialogAnswerer(DialogResult.OK, d =>
            {
                // The dialog callback sets the Y range to 0 and 50 and presses OK; the Scale item
                // of the graph's drop-down menu opens that dialog.
                ModuleViewTests.Field<NumericUpDown>(d, "nud_MinY").Value = 0;
                ModuleViewTests.Field<NumericUpDown>(d, "nud_MaxY").Value = 50;
                ModuleViewTests.Field<Button>(d, "b_OK").PerformClick();
            }))
                ModuleViewTests.Field<ToolStripMenuItem>(ModuleViewTests.Graph(l_View), "tsmi_DropDownMenu_Scale").PerformClick();
            l_View.Close();

            // The chart axis of a freshly opened view must carry the range entered before the
            // close.
            C1.Win.C1Chart.Axis l_Y = ModuleViewTests.Field<C1.Win.C1Chart.C1Chart>(ModuleViewTests.Graph(DoubleClick(Tree.Nodes.Find("COM1", true)[0].Nodes[0])), "c1c_Graph").ChartArea.AxisY;
            Assert.Equal(new[] { 0.0, 50.0 }, new[] { l_Y.Min, l_Y.Max });
        }

        // A double-click on the module's node in the navigation panel; the module view it opens
        private MDIModulAnischt DoubleClick(TreeNode param_Node)
        {
            Tree.SelectedNode = param_Node;
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Tree,
                new object[] { new TreeNodeMouseClickEventArgs(param_Node, MouseButtons.Left, 2, 0, 0) });
            // 300 ms of message loop let the view open. Single then requires exactly one module
            // view, so callers close the previous one before a second double-click.
            ProgramLoop.Run(300);
            return m_Form.MdiChildren.OfType<MDIModulAnischt>().Single();
        }

        [Fact]
        public void ModuleOverviewShowsTheRecordedModulesWithTheirLastValuesAndTilesWithTheViews()
        {
            Window(1, 3);
            Start();
            // At least one row per module is awaited, so both have a last value to show in the
            // overview.
            ProgramLoop.WaitFor(() => Rows(Module(1)) >= 1 && Rows(Module(3)) >= 1);
            ((ToolStripMenuItem)MainWindow.Get(m_Form, "HM_AnsichtTabellenAnsicht")).PerformClick();

            ModulÜbersicht2 l_Overview = m_Form.MdiChildren.OfType<ModulÜbersicht2>().Single();
            DataTable l_Table = (DataTable)ModuleViewTests.Field<DataGridView>(l_Overview, "dgv_Module").DataSource;
            // Column 3 holds the address as text and column 5 the last value as text, and the rows
            // must be in address order 1, 3.
            Assert.Equal(new[] { 1, 3 }, l_Table.Rows.Cast<DataRow>().Select(r => int.Parse((string)r[3])).ToArray());
            Assert.InRange(double.Parse((string)l_Table.Rows[0][5]), 15.0, 25.0);
            Assert.InRange(double.Parse((string)l_Table.Rows[1][5]), 1005.0, 1021.0);

            // with a module view beside it, the window menu's "tile" puts them one under the other
            MDIModulAnischt l_View = DoubleClick(Tree.Nodes.Find("COM1", true)[0].Nodes[0]);
            // The window menu's tile handler is called directly with a null sender.
            MainWindow.Call(m_Form, "untereinanderToolStripMenuItem_Click", null, EventArgs.Empty);
            // Equal widths, different tops and no overlap mean the two windows are stacked one
            // under the other.
            Assert.Equal(l_Overview.Width, l_View.Width);
            Assert.NotEqual(l_Overview.Top, l_View.Top);
            Assert.False(l_Overview.Bounds.IntersectsWith(l_View.Bounds));
        }

        [Fact]
        public void ModuleOverviewShowsTheNewerValuesTheRecordingStores()
        {
            Window(1, 3);
            Start();
            MeasuringTimer();
            ProgramLoop.WaitFor(() => Rows(Module(3)) >= 1);
            ((ToolStripMenuItem)MainWindow.Get(m_Form, "HM_AnsichtTabellenAnsicht")).PerformClick();
            DataGridView l_Grid = ModuleViewTests.Field<DataGridView>(m_Form.MdiChildren.OfType<ModulÜbersicht2>().Single(), "dgv_Module");
            // Row 1 is module 3. Its value text is kept, and the wait then calls HandOn with a
            // throwaway list, clearing the values and releasing the timer, until the overview
            // shows a different text.
            string l_First = (string)((DataTable)l_Grid.DataSource).Rows[1][5];
            // the idle passes go on (the timer reads on after each), the pressure changes
            ProgramLoop.WaitFor(() => { HandOn(new List<cl_MeasuredValues>()); return (string)((DataTable)l_Grid.DataSource).Rows[1][5] != l_First; });
        }

        [Fact]
        public void PortMenuOpenedOverThePortWhileTheComputerIsSelectedLoadsThatPortsSettings()
        {
            Window();
            // With the computer node selected, the menu must load the settings of the port under
            // the mouse, not those of the selection.
            Tree.SelectedNode = Tree.Nodes[0];
            TreeNode l_Port = Tree.Nodes.Find("COM1", true)[0];
            ContextMenuStrip l_Menu = RightClick(l_Port);
            // The menu's Tag must name the node it was opened over.
            Assert.Same(l_Port, l_Menu.Tag);
            Assert.True(((ToolStripMenuItem)l_Menu.Items["cms_chb_EASYBusGeräte"]).Checked);
            // Item 1 of the bus-settings drop-down must show the 5 that Window saved.
            Assert.Equal("5", ((EingabeFelder.ExtendedToolStripTextBox)((ToolStripMenuItem)l_Menu.Items["cms_BusUndSchnittstellenEinstellungen"]).DropDownItems[1]).Text);
            l_Menu.Close();
        }

        [Fact]
        public void ModuleMenuShowsTheCheckOfTheModuleUnderTheMouse()
        {
            Window(1);
            TreeNode[] l_Modules = Tree.Nodes.Find("COM1", true)[0].Nodes.Cast<TreeNode>().ToArray();
            // Module 1 is selected and marked while the right-click goes to the unmarked module 2,
            // so the check must follow the node under the mouse.
            Tree.SelectedNode = l_Modules.First(n => ((cl_Tag)n.Tag).ModuleProperties.Address == 1);
            TreeNode l_Unmarked = l_Modules.First(n => ((cl_Tag)n.Tag).ModuleProperties.Address == 2);
            ToolStripMenuItem l_UseInRecording = (ToolStripMenuItem)RightClick(l_Unmarked).Items["cms_UseInRecording"];
            Assert.False(l_UseInRecording.Checked);
            l_UseInRecording.PerformClick();
            // After the click, the used modules must be exactly addresses 1 and 2.
            Assert.Equal(new short[] { 1, 2 }, Panel.GetUsedModuleTags().Select(t => t.ModuleProperties.Address).OrderBy(a => a));
        }

        [Fact]
        public void NavigationPanelMenusTakeTheirCaptionsFromTheLabelFileInEachLanguage()
        {
            Window();
            TreeNode l_Port = Tree.Nodes.Find("COM1", true)[0];
            // The menus of the computer node, the port and the first module.
            ContextMenuStrip[] l_Menus = { Tree.Nodes[0].ContextMenuStrip, l_Port.ContextMenuStrip, l_Port.Nodes[0].ContextMenuStrip };
            foreach (Sprache l_Language in new[] { Sprache.Deutsch, Sprache.Englisch })
            {
                // Each language switch must relabel all three menus: no caption may be empty or
                // still start with cms_, and the caption of the recording item must be in that
                // language.
                m_Form.SystemLanguage = l_Language;
                string[] l_Captions = l_Menus.SelectMany(m => m.Items.OfType<ToolStripMenuItem>()).Select(i => i.Text).ToArray();
                Assert.DoesNotContain(l_Captions, c => string.IsNullOrEmpty(c) || c.StartsWith("cms_"));
                Assert.Contains(l_Language == Sprache.Deutsch ? "In der Aufzeichnung verwenden" : "Use in recording", l_Captions);
            }
        }
    }
}
