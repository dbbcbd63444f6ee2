using System;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Chart;
using cl_ModulAnsicht;
using EASYBUSCommands;
using EBS20MGlobals;
using MIDModulChild;
using Xunit;
using cl_Tag = EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// The data viewer of recorded databases, built as Form1's Tools menu builds it, and the
    /// windows around it: printing with a comment, the module overview, the database information.
    /// </summary>
    public class DataViewerTests
    {
        private static T Field<T>(object param_o_Object, string param_str_Name)
        {
            return ModuleViewTests.Field<T>(param_o_Object, param_str_Name);
        }

        /// <summary>
        /// Two modules recorded into a new database file, four values each.
        /// </summary>
        private static string RecordTwoModules(out DateTime[] out_Times, out cl_Tag[] out_Tags)
        {
            // A fresh GUID in the name gives each call its own database file, so no run reads
            // values left by an earlier one.
            string l_File = Path.Combine(Path.GetTempPath(), "messung-" + Guid.NewGuid().ToString("N") + ".db3");
            out_Times = ModuleViewTests.Times(4);
            // Both modules are recorded into the same file with the same four times; the second
            // one is the node the viewer's tree shows with "Adresse: 6".
            out_Tags = new cl_Tag[] { ModuleViewTests.Record(l_File, 0x1234, 5, out_Times), ModuleViewTests.Record(l_File, 0x2345, 6, out_Times) };
            return l_File;
        }

        private static void Execute(string param_str_File, string param_str_Sql)
        {
            // Each statement opens and closes its own connection, so the change is in the file
            // before the viewer opens it.
            using (SQLiteConnection l_Connection = new SQLiteConnection("Data Source=" + param_str_File + "; Version=3;"))
            {
                l_Connection.Open();
                new SQLiteCommand(param_str_Sql, l_Connection).ExecuteNonQuery();
            }
        }

        [Fact]
        public void ViewerShowsTheRecordedModulesInTreeChartAndTableAndExportsThem()
        {
            DateTime[] l_Times;
            cl_Tag[] l_Tags;
            string l_File = RecordTwoModules(out l_Times, out l_Tags);
            // A comment on the first value of the first module, as the module view stores it
            Execute(l_File, "ALTER TABLE Messwerten ADD COLUMN DataLabel TEXT;");
            // MIN(rowid) picks the first row stored for this module, so the comment sits on its
            // first value; the chart's first label is expected to carry it.
            Execute(l_File, "UPDATE Messwerten SET DataLabel = 'Kommentar' WHERE rowid = (SELECT MIN(rowid) FROM Messwerten WHERE ModulIndex = " + l_Tags[0].ModuleProperties.ModuleIndexInDatabase + ");");
            string l_Csv = Path.ChangeExtension(l_File, ".CSV");
            string l_Png = Path.ChangeExtension(l_File, ".PNG");
            // The answerer's callback reads this variable at every dialog. Assigning it later
            // (CSV, then PNG) chooses the file for the next dialog, and the first dialog gets the
            // database itself.
            string l_Answer = l_File;
            // Kept so the finally block sets the thread's cultures back, whatever the viewer does
            // to them.
            CultureInfo l_Culture = Thread.CurrentThread.CurrentCulture;
            CultureInfo l_UICulture = Thread.CurrentThread.CurrentUICulture;
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK, f => DialogAnswerer.ChooseFile(f, l_Answer)))
            {
                // Built inside the answerer because the constructor already asks for the database
                // file; the viewer is visible before Show is called, as asserted below.
                DataViewer l_Viewer = new DataViewer(ModuleViewTests.XMLPathAndFileName, Sprache.deutsch, Path.Combine(Path.GetTempPath(), "aufzeichnung.db3"), false);
                try
                {
                    l_Viewer.SystemLanguage = Sprache.deutsch;
                    l_Viewer.Settings = new cl_EBS20MSettings();
                    // The expected CSV line below is split by this "|".
                    l_Viewer.Settings.CSV.SeperatorString = "|";
                    Assert.True(l_Viewer.Visible);
                    l_Viewer.Show();
                    // The message loop has to turn before the tree holds the database's sensors.
                    ProgramLoop.Run(300);

                    TreeView l_Tree = Field<TreeView>(Field<DataBaseTreeViewer>(l_Viewer, "dataBaseTreeViewer1"), "tv_DataBaseInfo");
                    // One sensor node under the root for each recorded module.
                    Assert.Equal(2, l_Tree.Nodes[0].Nodes.Count);
                    Assert.Contains("Adresse: 6", l_Tree.Nodes[0].Nodes[1].Text);
                    Assert.StartsWith("Aufzeichnung: 1: ", l_Tree.Nodes[0].Nodes[1].Nodes[0].Text);
                    // Both the sensor and its first recording are checked, so both modules go into
                    // the chart and the table.
                    foreach (TreeNode l_Sensor in l_Tree.Nodes[0].Nodes)
                    {
                        l_Sensor.Checked = true;
                        l_Sensor.Nodes[0].Checked = true;
                    }

                    TabControl l_Tabs = Field<TabControl>(l_Viewer, "tabControl1");
                    // Selecting the chart tab builds the chart. The table tab is only among the
                    // pages once that is done, hence the wait.
                    l_Tabs.SelectedTab = Field<TabPage>(l_Viewer, "tp_KurveErzeugen");
                    ProgramLoop.WaitFor(() => l_Tabs.TabPages.Contains(Field<TabPage>(l_Viewer, "tp_TabelleErzeugen")));
                    C1Chart l_Chart = Field<C1Chart>(Field<GraphAnzeige>(l_Viewer, "graphAnzeige1"), "c1c_Graph");
                    Assert.Equal(2, l_Chart.ChartGroups[0].ChartData.SeriesList.Count);
                    foreach (ChartDataSeries l_Series in l_Chart.ChartGroups[0].ChartData.SeriesList)
                    {
                        // Only the first and last of the four points are compared: 20.5 at the
                        // first time and 23.5 at the last.
                        Assert.Equal(new object[] { l_Times[0], l_Times[3], 20.5, 23.5 }, new object[] { l_Series.X[0], l_Series.X[3], l_Series.Y[0], l_Series.Y[3] });
                    }
                    Assert.Equal("Kommentar", l_Chart.ChartLabels[0].Text);

                    DataGridView l_Table = Field<DataGridView>(l_Viewer, "dgv_Tabelle");
                    Assert.Equal(4, l_Table.RowCount);
                    // Row 3 is the last time; columns 1 and 3 each hold one module's last value,
                    // 23.5.
                    Assert.Equal(new object[] { l_Times[3], 23.5, 23.5 }, new object[] { l_Table.Rows[3].Cells[0].Value, l_Table.Rows[3].Cells[1].Value, l_Table.Rows[3].Cells[3].Value });

                    l_Answer = l_Csv;
                    Field<ToolStripButton>(l_Viewer, "tbb_ExportGraphViewToCSV").PerformClick();
                    string[] l_Lines = File.ReadAllLines(l_Csv);
                    Assert.Equal(8, l_Lines.Length);
                    // The time uses the system format cut from ".ffff" to ".f", the values a
                    // decimal comma, and empty fields stand between them.
                    Assert.Equal(l_Times[3].ToString(NeedfulThings.SystemInfo.GetDateTimeFormat.Replace(".ffff", ".f")) + "|23,5||23,5||", l_Lines[7]);

                    l_Answer = l_Png;
                    Field<ToolStripButton>(l_Viewer, "tbb_SaveGraphViewToPicture").PerformClick();
                    // Image.FromFile keeps the file open until disposed; the using ends before the
                    // PNG is deleted.
                    using (Image l_Image = Image.FromFile(l_Png))
                    {
                        Assert.Equal(l_Chart.ClientSize, l_Image.Size);
                    }
                }
                finally
                {
                    l_Viewer.Close();
                    Thread.CurrentThread.CurrentCulture = l_Culture;
                    Thread.CurrentThread.CurrentUICulture = l_UICulture;
                }
            }
            File.Delete(l_Csv);
            File.Delete(l_Png);
        }

        [Fact]
        public void PrintCommentHeaderTakes40CharactersAndRefusesThe41st()
        {
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK))
            {
                // As tbb_Drucken_Click prepares the dialog
                PrintComment l_Comment = new PrintComment();
                l_Comment.SystemLanguage = Sprache.deutsch;
                l_Comment.XMLPathAndFileName = ModuleViewTests.XMLPathAndFileName;
                l_Comment.IconPath = NeedfulThings.SystemInfo.CurrentDirectory + "\\Icons";
                l_Comment.ModuleTags = new cl_Tag[0];
                RichTextBox l_Header = Field<RichTextBox>(l_Comment, "rtb_Header");
                // OnKeyPress is protected on Control. Invoking it runs the box's KeyPress handlers
                // as a typed key would.
                MethodInfo l_OnKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic);

                // 39 characters plus 'b' makes 40, which is still allowed: the key stays and no
                // message box appears.
                l_Header.Text = new string('a', 39);
                KeyPressEventArgs l_Key = new KeyPressEventArgs('b');
                l_OnKeyPress.Invoke(l_Header, new object[] { l_Key });
                Assert.Equal('b', l_Key.KeyChar);
                Assert.Empty(l_Answerer.Seen);

                // At 40 characters the 41st is refused: KeyChar becomes '\0' and exactly one
                // message box names the limit of 40.
                l_Header.Text = new string('a', 40);
                l_OnKeyPress.Invoke(l_Header, new object[] { l_Key });
                Assert.Equal('\0', l_Key.KeyChar);
                Assert.Contains("40", Assert.Single(l_Answerer.Seen));
                l_Comment.Dispose();
            }
        }

        [Fact]
        public void PrintCommentKeepsAmpersandAndBracketsAfterOK()
        {
            // The application directory is created first because OK stores the texts before they
            // are read back.
            EBS20MGlobals.Globals.CreateApplicationDirectory();
            PrintComment l_Comment = new PrintComment();
            l_Comment.SystemLanguage = Sprache.deutsch;
            l_Comment.XMLPathAndFileName = ModuleViewTests.XMLPathAndFileName;
            l_Comment.IconPath = NeedfulThings.SystemInfo.CurrentDirectory + "\\Icons";
            // '&', '<' and '>' have a special meaning in markup; after the round trip both texts
            // must come back unchanged.
            l_Comment.Header = "Kessel & Pumpe <1>";
            l_Comment.UserText = "a < b & c";
            // OK stores the texts and reads them back for the print
            typeof(PrintComment).GetMethod("b_OK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(l_Comment, new object[] { null, EventArgs.Empty });
            Assert.Equal("Kessel & Pumpe <1>", l_Comment.Header);
            Assert.Equal("a < b & c", l_Comment.UserText);
            l_Comment.Dispose();
        }

        [Fact]
        public void PrintedRecordListLongerThanAPageEndsAfterItsLastRow()
        {
            DataGridView l_List = new DataGridView();
            // Without the new-row placeholder the list holds exactly 120 rows.
            l_List.AllowUserToAddRows = false;
            l_List.Columns.Add("Modul", "Modul");
            for (int i = 0; i < 120; i++)
                l_List.Rows.Add("Modul " + i);
            // the fields that the print helper's constructor sets before its preview renders pages
            Type l_Type = typeof(DataViewer.PrintHelper);
            // No constructor runs, so no preview opens. Every field the page handler reads has to
            // be set below, or it stays null or zero.
            object l_Helper = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(l_Type);
            Action<string, object> Set = (n, v) => l_Type.GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(l_Helper, v);
            Set("priv_RecordDataGridView", l_List);
            Set("priv_ValueDataGridView", new DataGridView());
            Set("priv_PrintRecordList", true);
            Set("ft_Font", l_List.Font);
            Set("str_UserText", "");
            Set("str_Header", "");
            Set("priv_i32_ActualValueColumn", 1);
            Set("UpdatePageCount", true);
            Set("DocumentPage", Enum.ToObject(l_Type.GetNestedType("Page", BindingFlags.NonPublic), 2));
            // BeginPrint runs once before the first page, as a print job calls it.
            l_Type.GetMethod("PrintDocument_BeginPrint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(l_Helper, new object[] { null, new System.Drawing.Printing.PrintEventArgs() });
            MethodInfo l_PrintPage = l_Type.GetMethod("Document_PrintPage", BindingFlags.Instance | BindingFlags.NonPublic);
            using (Bitmap l_Paper = new Bitmap(850, 1100))
            using (Graphics l_Graphics = Graphics.FromImage(l_Paper))
            {
                System.Drawing.Printing.PrintPageEventArgs l_Page;
                int l_Pages = 0;
                do
                {
                    // New event arguments for every page, on one Graphics: 750 by 1000 margins on
                    // 850 by 1100 paper.
                    l_Page = new System.Drawing.Printing.PrintPageEventArgs(l_Graphics, new Rectangle(50, 50, 750, 1000), new Rectangle(0, 0, 850, 1100), new System.Drawing.Printing.PageSettings());
                    l_PrintPage.Invoke(l_Helper, new object[] { null, l_Page });
                    l_Pages++;
                } while (l_Page.HasMorePages && l_Pages < 20);
                Assert.False(l_Page.Cancel);
                Assert.False(l_Page.HasMorePages);
                // 120 rows must take more than one page and no more than eight.
                Assert.InRange(l_Pages, 2, 8);
            }
        }

        [Fact]
        public void ModuleOverviewAndDatabaseInformationShowTheRecordedModules()
        {
            DateTime[] l_Times;
            cl_Tag[] l_Tags;
            string l_File = RecordTwoModules(out l_Times, out l_Tags);
            // the current values the recording leaves at the modules: one does not answer
            l_Tags[0].ModuleProperties.ErrorCode = -23;
            l_Tags[1].ModuleProperties.FloatValue = 23.5;

            // As HM_AnsichtTabellenAnsicht_Click opens the overview
            ModulÜbersicht2 l_Overview = new ModulÜbersicht2();
            l_Overview.SystemLanguage = Sprache.deutsch;
            l_Overview.IconPathAndFileName = NeedfulThings.SystemInfo.CurrentDirectory + "\\Icons\\";
            l_Overview.XMLPathAndFileName = ModuleViewTests.XMLPathAndFileName;
            l_Overview.MyTag = l_Tags;
            l_Overview.Show();
            DataGridView l_Rows = Field<DataGridView>(l_Overview, "dgv_Module");
            // The value is compared with '.' turned into ',', so it matches under either decimal
            // separator.
            Assert.Equal(new object[] { "Modul 5", "", "Modul 6", "23,5" }, new object[] { l_Rows.Rows[0].Cells[0].Value, l_Rows.Rows[0].Cells[5].Value, l_Rows.Rows[1].Cells[0].Value, l_Rows.Rows[1].Cells[5].Value.ToString().Replace(".", ",") });
            l_Overview.Close();

            // As HM_DateiInformationen_Click opens the database information
            DatabaseManager l_Manager = new DatabaseManager(false);
            l_Manager.XMLPathAndFileName = ModuleViewTests.XMLPathAndFileName;
            l_Manager.SystemLanguage = Sprache.deutsch;
            // Setting the path fills the tree viewer's information text, which is read right
            // after.
            l_Manager.DataBasePathAndFileName = l_File;
            string l_Info = Field<RichTextBox>(Field<DataBaseTreeViewer>(l_Manager, "dataBaseTreeViewer"), "rtb_SelectedInformation").Text;
            Assert.Contains("Anzahl der Sensoren: 2", l_Info);
            // Two recordings, one for each module.
            Assert.Contains("Anzahl der Aufzeichnungen: 2", l_Info);
            l_Manager.Dispose();
        }
    }
}
