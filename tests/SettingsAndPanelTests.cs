/*
 * Tests the settings file and the navigation panel through real, shown forms. The constructor
 * points XDG_DATA_HOME at a fresh temp folder and Dispose restores the old value; xUnit creates a
 * new instance for each test, so each test writes its files to its own folder. Panels come from
 * NewPanel, and modules are added by replaying a found-module report through AddFoundModule. User
 * actions are reproduced by invoking non-public WinForms handlers through reflection and by
 * clicking context-menu items with PerformClick.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EASYBUSCommands;
using EBS20MGlobals;
using EASYBUSNavigationPanel = SideNavigationPanel.EASYBUSNavigationPanel;
using SideNavigationPanel;
using Xunit;
using cl_Tag = EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// The settings file and the navigation panel (005, 006, 014); their files go to a temp folder
    /// that stands for LocalApplicationData.
    /// </summary>
    public class SettingsAndPanelTests : IDisposable
    {
        /// <summary>
        /// Read before the constructor changes the variable so Dispose can put it back. If it was
        /// unset this is null, and setting null removes the variable again.
        /// </summary>
        private readonly string m_OldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public SettingsAndPanelTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "appdata-" + Guid.NewGuid().ToString("N")));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_OldDataHome);
        }

        // The report of one found module, as EBSearchModulesInBackground raises it for the stand-in's COM1
        private static readonly object[] s_FoundReport = { (short)1, (short)2, 0x2012346, "Lager", (short)1, true, (short)10, (short)10, (short)1, 65.0, 20.0, (short)14, 0.0, 1.0 };

        // What Form1's found-module handler does with a 14-element report (Form1.Initialization.cs, case 14)
        private static void AddFoundModule(SidePanel param_Panel, object[] param_Report)
        {
            // Unlike the radio version, this does not branch on the channel count, so every report
            // becomes a plain module. Name, display unit, icon and properties are then set on the
            // node. For s_FoundReport the port is COM1, the address 2, the name Lager and the unit
            // 10.
            string l_Port = "COM" + param_Report[0];
            BusType l_Bus = param_Panel.GetBusType(l_Port);
            short l_Unit = Convert.ToInt16(param_Report[6]);
            param_Panel.AddModule(l_Port, l_Bus, Convert.ToInt32(param_Report[2]), Convert.ToInt16(param_Report[1]), Convert.ToInt16(param_Report[11]),
                                  Convert.ToInt16(param_Report[4]), Convert.ToBoolean(param_Report[5]), Convert.ToInt16(param_Report[7]), l_Unit);
            // The node key is built from port, bus, ID and address, and the tests find the same
            // node as "COM1_" plus the ID.
            string l_Node = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(l_Port, l_Bus, Convert.ToInt32(param_Report[2]), Convert.ToInt16(param_Report[1]));
            param_Panel.ChangeModuleName(l_Node, Convert.ToString(param_Report[3]));
            param_Panel.ChangeModuleDisplayUnit(l_Node, l_Unit);
            param_Panel.ChangeModuleIcon(l_Node, EASYBUSFunctions.Conversions.GetImageKeyFromUnitCode(l_Unit));
            param_Panel.ChangeProperties(l_Node, l_Unit, Convert.ToInt16(param_Report[7]), Convert.ToInt16(param_Report[8]), Convert.ToDouble(param_Report[9]), Convert.ToDouble(param_Report[10]));
        }

        // A shown panel with the computer and COM1 set to EASYBus devices, as the port's context menu leaves it
        private static SidePanel NewPanel(Form param_Form)
        {
            SidePanel l_Panel = new SidePanel();
            // The panel is docked and the form shown, so the tree is laid out and its nodes have
            // bounds for the click point used in ClickUseInRecording.
            l_Panel.Dock = DockStyle.Fill;
            param_Form.Controls.Add(l_Panel);
            param_Form.Show();
            l_Panel.AddComputer("00-11-22-33-44-55", "Messrechner", "127.0.0.1", "Labor", "Prüfer");
            l_Panel.AddComPort("COM1");
            // COM1 is stored with the first flag set, a delay of 5 and the given converter at 4800
            // baud. ModuleTreeIsSavedAndLoadedBack reads these back as the bus flag,
            // AdditionalDelay 5 and the converter.
            Tree(l_Panel).SaveCOMPortContextMenuSettings(true, false, false, false, 5, (short)Pegelwandler.BUS_DAG2B0, "COM1", 4800);
            return l_Panel;
        }

        private static EASYBUSNavigationPanel Tree(Control param_Control)
        {
            // Only direct children are searched. The first tree found is returned, or null if
            // there is none.
            foreach (Control l_Child in param_Control.Controls)
                if (l_Child is EASYBUSNavigationPanel)
                    return (EASYBUSNavigationPanel)l_Child;
            return null;
        }

        // A click on the module's node, then on "use in recording" in its context menu
        private static void ClickUseInRecording(SidePanel param_Panel, string param_str_Node)
        {
            EASYBUSNavigationPanel l_Tree = Tree(param_Panel);
            TreeNode l_Node = l_Tree.Nodes.Find(param_str_Node, true)[0];
            // The tree's non-public node-click handler is invoked by reflection with a right click
            // two pixels inside the node. The item is then clicked through the node's context
            // menu.
            typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(l_Tree,
                new object[] { new TreeNodeMouseClickEventArgs(l_Node, MouseButtons.Right, 1, l_Node.Bounds.X + 2, l_Node.Bounds.Y + 2) });
            ((ToolStripMenuItem)l_Node.ContextMenuStrip.Items["cms_UseInRecording"]).PerformClick();
        }

        [Fact]
        public void StoredPortSettingsAreRestoredAsStored()
        {
            using (Form l_Form = new Form())
            {
                SidePanel l_Panel = NewPanel(l_Form);
                // Saving COM3 adds a second stored port, and saving COM1 again replaces its
                // converter. Each port's settings are then read back by port number.
                Tree(l_Panel).SaveCOMPortContextMenuSettings(false, false, false, true, 0, (short)Pegelwandler.Welvetor_RF1, "COM3", 9600);
                Tree(l_Panel).SaveCOMPortContextMenuSettings(true, false, false, false, 5, (short)Pegelwandler.BUS_UNIV, "COM1", 4800);

                Assert.Equal(9600, l_Panel.GetUsedComPortSettings(3).BaudRate);
                Assert.Equal(Pegelwandler.BUS_UNIV, l_Panel.GetUsedComPortSettings(1).ConverterType);
            }
        }

        [Fact]
        public void PortDelayBeyondItsRangeIsTakenAsNoDelay()
        {
            using (Form l_Form = new Form())
            {
                SidePanel l_Panel = NewPanel(l_Form);
                TreeNode l_Port = Tree(l_Panel).Nodes.Find("COM1", true)[0];
                Tree(l_Panel).SelectedNode = l_Port;
                // The port menu and its settings drop-down are opened so the delay box can be
                // reached.
                l_Port.ContextMenuStrip.Show(Tree(l_Panel), System.Drawing.Point.Empty);
                ((ToolStripMenuItem)l_Port.ContextMenuStrip.Items.Find("cms_BusUndSchnittstellenEinstellungen", true)[0]).ShowDropDown();
                EingabeFelder.ExtendedToolStripTextBox l_Delay = (EingabeFelder.ExtendedToolStripTextBox)MainWindow.Get(Tree(l_Panel), "etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay");
                // 40000 is typed and the box's non-public Leave handler is invoked. The delay read
                // back afterwards must be 0.
                l_Delay.Text = "40000";
                // the user leaves the box
                l_Delay.GetType().GetMethod("TextBox_Leave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(l_Delay, new object[] { MainWindow.Get(l_Delay, "TextBox"), EventArgs.Empty });

                Assert.Equal(0, l_Panel.GetUsedComPortSettings(1).AdditionalDelay);
            }
        }

        [Fact]
        public void CycleTimeTypedInSecondsIsTakenAsSeconds()
        {
            using (Form l_Form = new Form())
            {
                SidePanel l_Panel = NewPanel(l_Form);
                AddFoundModule(l_Panel, s_FoundReport);
                EASYBUSNavigationPanel l_Tree = Tree(l_Panel);
                TreeNode l_Node = l_Tree.Nodes.Find("COM1_" + 0x2012346, true)[0];
                // A right click on the module node first, as for ClickUseInRecording, before its
                // cycle box is reached through the context menu.
                typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(l_Tree,
                    new object[] { new TreeNodeMouseClickEventArgs(l_Node, MouseButtons.Right, 1, l_Node.Bounds.X + 2, l_Node.Bounds.Y + 2) });
                ToolStripTextBox l_Cycle = (ToolStripTextBox)l_Node.ContextMenuStrip.Items.Find("cmtb_ModuleCycleTime", true)[0];
                // The cycle is typed with a unit word and lost focus is raised on the host. "5
                // Sekunden" must be stored as 5000 in CycleTime.
                l_Cycle.Text = "5 Sekunden";
                typeof(ToolStripControlHost).GetMethod("OnLostFocus", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(l_Cycle, new object[] { EventArgs.Empty });

                Assert.Equal(5000.0, l_Panel.GetModuleTags("COM1")[0].ModuleProperties.CycleTime);
            }
        }

        [Fact]
        public void ModuleListWithABadFieldIsReportedAndLeavesATreeWithoutPorts()
        {
            using (Form l_Form = new Form())
            {
                SidePanel l_Panel = NewPanel(l_Form);
                // Saving first makes sure Modules.lst exists. One boolean field is then changed to
                // a value that is not True or False.
                l_Panel.SaveModuleTags();
                string l_List = EBS20MGlobals.Globals.ApplicationPath + "Modules.lst";
                File.WriteAllText(l_List, File.ReadAllText(l_List).Replace("<EASYBus>True</EASYBus>", "<EASYBus>ja</EASYBus>"));

                // Loading the broken list must throw and must leave neither used ports nor port
                // settings behind.
                Assert.ThrowsAny<Exception>(() => l_Panel.LoadModuleTags());
                Assert.Empty(l_Panel.GetUsedComPorts());
                Assert.Empty(l_Panel.GetUsedComPortSettings());
            }
        }

        [Fact]
        public void SettingsAreStoredAndLoadedBack()
        {
            // One value is set in each settings group and stored to the XML file. A fresh object
            // then loads the file, and each value must come back unchanged.
            cl_EBS20MSettings l_Settings = new cl_EBS20MSettings();
            l_Settings.CSV.SeperatorString = ",";
            l_Settings.CSV.DataReduction = true;
            l_Settings.Security.UseAuthentification = true;
            l_Settings.WindowPreferences.X = 120;
            l_Settings.WindowPreferences.FormWindowState = FormWindowState.Maximized;
            l_Settings.GeneralSettings.DataBaseNameAndPath = "/daten/messung.db3";
            l_Settings.GeneralSettings.SystemLanguage = Sprache.Englisch;
            l_Settings.GeneralSettings.UseExactTimeStamp = true;
            Assert.True(l_Settings.StoreDataInXMLFile());

            cl_EBS20MSettings l_Loaded = new cl_EBS20MSettings();
            l_Loaded.LoadDataFromXMLFile();
            Assert.Equal(",", l_Loaded.CSV.SeperatorString);
            Assert.True(l_Loaded.CSV.DataReduction);
            Assert.True(l_Loaded.Security.UseAuthentification);
            Assert.Equal(120, l_Loaded.WindowPreferences.X);
            Assert.Equal(FormWindowState.Maximized, l_Loaded.WindowPreferences.FormWindowState);
            Assert.Equal("/daten/messung.db3", l_Loaded.GeneralSettings.DataBaseNameAndPath);
            Assert.Equal(Sprache.Englisch, l_Loaded.GeneralSettings.SystemLanguage);
            Assert.True(l_Loaded.GeneralSettings.UseExactTimeStamp);
        }

        [Fact]
        public void FoundModuleIsReturnedAsUsedOnceMarkedForRecording()
        {
            using (Form l_Form = new Form())
            {
                SidePanel l_Panel = NewPanel(l_Form);
                object[] l_Included = null;
                // The include event passes an object array in sender, with the tag at position 1.
                l_Panel.evh_IncludeModuleInActualRecord += (sender, e) => l_Included = (object[])sender;

                AddFoundModule(l_Panel, s_FoundReport);
                // A found module is not in use until it is marked, so the used list is empty
                // before the click.
                Assert.Empty(l_Panel.GetUsedModuleTags());
                cl_Tag l_Tag = l_Panel.GetModuleTags("COM1")[0];
                Assert.Equal("Lager", l_Tag.ModuleProperties.ModuleName);
                Assert.Equal((short)10, l_Tag.ModuleProperties.AnzeigeMessEinheit);
                Assert.Equal(EASYBUSFunctions.Conversions.GetImageKeyFromUnitCode(10), Tree(l_Panel).Nodes.Find("COM1_" + 0x2012346, true)[0].ImageKey);

                ClickUseInRecording(l_Panel, "COM1_" + 0x2012346);
                cl_Tag[] l_Used = l_Panel.GetUsedModuleTags();
                Assert.Single(l_Used);
                Assert.Equal(0x2012346, l_Used[0].ModuleProperties.IDNumber);
                // The event hands over the same tag instance that GetUsedModuleTags returns, not a
                // copy.
                Assert.Same(l_Used[0], l_Included[1]);
                Assert.Equal((short)1, l_Panel.GetUsedComPorts()[0]);
                Assert.True(l_Panel.GetUsedComPortSettings(1).EASYBus);
            }
        }

        [Fact]
        public void PortThatIsNoLongerUsedLeavesTheTree()
        {
            using (Form l_Form = new Form())
            {
                SidePanel l_Panel = NewPanel(l_Form);
                object[] l_Removed = null;
                // The removal event passes an object array in sender, and clicking "do not use" on
                // the port must put that port's node at position 0.
                l_Panel.evh_ComPortRemoved += (sender, e) => l_Removed = (object[])sender;
                TreeNode l_Port = Tree(l_Panel).Nodes.Find("COM1", true)[0];
                Tree(l_Panel).SelectedNode = l_Port;
                l_Port.ContextMenuStrip.Show(Tree(l_Panel), System.Drawing.Point.Empty);
                ((ToolStripMenuItem)l_Port.ContextMenuStrip.Items["cms_SchnittstelleNichtVerwenden"]).PerformClick();

                Assert.Same(l_Port, l_Removed[0]);
                Assert.Empty(l_Panel.GetUsedComPorts());
            }
        }

        [Fact]
        public void ModuleTreeIsSavedAndLoadedBack()
        {
            using (Form l_Form = new Form())
            {
                SidePanel l_Panel = NewPanel(l_Form);
                AddFoundModule(l_Panel, s_FoundReport);
                ClickUseInRecording(l_Panel, "COM1_" + 0x2012346);
                // Set on the tag directly before saving; the value must survive the save and load.
                l_Panel.GetModuleTags("COM1")[0].ModuleProperties.CycleTime = 1500;
                l_Panel.SaveModuleTags();

                // After ClearAll only the computer is added back. The handler attached before
                // loading replays each found-module report the load raises through AddFoundModule,
                // which rebuilds the module under COM1.
                l_Panel.ClearAll();
                l_Panel.AddComputer("00-11-22-33-44-55", "Messrechner", "127.0.0.1", "Labor", "Prüfer");
                l_Panel.evh_FoundModule += (sender, e) => AddFoundModule(l_Panel, (object[])sender);
                l_Panel.LoadModuleTags();

                cl_Tag[] l_Used = l_Panel.GetUsedModuleTags();
                Assert.Single(l_Used);
                Assert.Equal("Lager", l_Used[0].ModuleProperties.ModuleName);
                Assert.Equal(1500.0, l_Used[0].ModuleProperties.CycleTime);
                // The port settings saved with the tree come back as NewPanel stored them: the bus
                // flag, delay 5 and the converter.
                EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings l_Port = l_Panel.GetUsedComPortSettings(1);
                Assert.True(l_Port.EASYBus);
                Assert.Equal(5, l_Port.AdditionalDelay);
                Assert.Equal(Pegelwandler.BUS_DAG2B0, l_Port.ConverterType);
            }
        }
    }
}
