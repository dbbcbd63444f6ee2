/*
 * Opens MDIModulAnischt windows on a module tag and feeds them values through UpdateValues. After
 * each step it runs the message loop so timers and idle work can act, then reads the chart series,
 * table rows and large display out of the view's private controls by name. A tag comes either from
 * memory (NewModule) or from values recorded into a new SQLite file through DataBaseTests.Record.
 * Times gives whole-second UTC stamps for the fed values. The tests cover page switching by the
 * toolbar, CSV and PNG export, and data labels on chart points, which are added, renamed and
 * removed in the recording database.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Chart;
using cl_ModulAnsicht;
using EBS20MGlobals;
using MIDModulChild;
using Xunit;
using cl_Tag = EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;
using DataBaseType = UniversalDataBaseConnection.DataBaseType;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// The live module view, built as Form1 builds it on a module double-click and fed as Form1's
    /// recording loop feeds it (UpdateValues).
    /// </summary>
    public class ModuleViewTests
    {
        /// <summary>
        /// Reads a private member by name through MainWindow.Get and casts it; a member of another
        /// type throws InvalidCastException.
        /// </summary>
        internal static T Field<T>(object param_o_Object, string param_str_Name)
        {
            return (T)MainWindow.Get(param_o_Object, param_str_Name);
        }

        internal static string XMLPathAndFileName
        {
            // Built with backslashes onto the current directory, not with Path.Combine.
            get { return NeedfulThings.SystemInfo.CurrentDirectory + "\\XML\\HauptMenü.XML"; }
        }

        /// <summary>
        /// Values 20.5, 21.5, ... one second apart from the current second on.
        /// </summary>
        internal static DateTime[] Times(int param_i32_Count)
        {
            DateTime l_Now = DateTime.UtcNow;
            // Cut to the whole second. For example, 12:00:05.730 gives the stamps 12:00:05,
            // 12:00:06 and 12:00:07 for a count of 3.
            DateTime l_Start = new DateTime(l_Now.Year, l_Now.Month, l_Now.Day, l_Now.Hour, l_Now.Minute, l_Now.Second, DateTimeKind.Utc);
            DateTime[] l_Times = new DateTime[param_i32_Count];
            for (int i = 0; i < param_i32_Count; i++)
            {
                l_Times[i] = l_Start.AddSeconds(i);
            }
            return l_Times;
        }

        /// <summary>
        /// One module recorded into a new database file as the recording engine records it:
        /// registered, a record set started, the values stored and the set stopped.
        /// </summary>
        internal static cl_Tag Record(string param_str_File, int param_i32_ID, short param_i16_Address, DateTime[] param_Times)
        {
            DataCollector.DataBase l_DataBase = new DataCollector.DataBase(DataBaseType.SQLite, param_str_File);
            // The tables must exist before anything is recorded. Value i is 20.5 + i and belongs
            // to time i, so three times give 20.5, 21.5 and 22.5.
            l_DataBase.EstablishAllNeededTables();
            double[] l_Values = new double[param_Times.Length];
            for (int i = 0; i < l_Values.Length; i++)
                l_Values[i] = 20.5 + i;
            cl_Tag l_Tag = DataBaseTests.Record(l_DataBase, param_i32_ID, param_i16_Address, param_Times[0], l_Values);
            // A cycle of 1000 ms matches the one-second spacing of Times; decimal point position 1
            // shows one decimal.
            l_Tag.ModuleProperties.CycleTime = 1000;
            l_Tag.ModuleProperties.AnzeigeDecimalPointPosition = 1;
            return l_Tag;
        }

        private static cl_Tag NewModule()
        {
            // An in-memory tag with record indices 1, a 500 ms cycle and no database behind it.
            cl_Tag l_Tag = new cl_Tag();
            l_Tag.ModuleProperties.ModuleIndexInDatabase = 1;
            l_Tag.ModuleProperties.AufzeichnungsIndexInDatabase = 1;
            l_Tag.ModuleProperties.CycleTime = 500;
            l_Tag.ModuleProperties.AnzeigeDecimalPointPosition = 1;
            l_Tag.ModuleProperties.ModuleName = "Kessel";
            return l_Tag;
        }

        private static MDIModulAnischt OpenView(cl_Tag param_Tag, string param_str_DataBase)
        {
            // Path, language, settings and start page are set before Show. The 300 ms loop
            // afterwards lets the load handlers finish. NewModule tests pass null for the
            // database.
            MDIModulAnischt l_View = new MDIModulAnischt(param_Tag, param_str_DataBase);
            l_View.XMLPathAndFileName = XMLPathAndFileName;
            l_View.SystemLanguage = EASYBUSCommands.Sprache.deutsch;
            l_View.Settings = new cl_EBS20MSettings();
            l_View.ActiveTabPage = Globals.Pages.Main;
            l_View.Show();
            ProgramLoop.Run(300);
            return l_View;
        }

        private static void Feed(MDIModulAnischt param_View, DateTime[] param_Times)
        {
            for (int i = 0; i < param_Times.Length; i++)
            {
                // Each value carries the tag's module and record indices, as the recording loop
                // sets them. Feeding 20.5 + i matches the values Record stores.
                cl_MeasuredValues l_Value = new cl_MeasuredValues(param_View.ModuleTag.ModuleProperties.ModuleIndexInDatabase, param_View.ModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase);
                l_Value.Time = param_Times[i];
                l_Value.FloatValue = 20.5 + i;
                param_View.UpdateValues(l_Value);
                // 700 ms per value lets the view draw each point before the next one arrives.
                ProgramLoop.Run(700);
            }
        }

        internal static GraphAnzeige Graph(MDIModulAnischt param_View)
        {
            // The chart sits two levels down: the view holds ma_ModulAnsicht, which holds
            // GraphAnzeige.
            return Field<GraphAnzeige>(Field<uc_ModulAnsicht>(param_View, "ma_ModulAnsicht"), "GraphAnzeige");
        }

        [Fact]
        public void FedValuesShowOnThePagesTheToolbarSwitchesTo()
        {
            // The answerer catches any message box; the empty Seen at the end shows that none
            // appeared.
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.OK))
            {
                MDIModulAnischt l_View = OpenView(NewModule(), null);
                uc_ModulAnsicht l_Uc = Field<uc_ModulAnsicht>(l_View, "ma_ModulAnsicht");
                DateTime[] l_Times = Times(3);

                Field<ToolStripButton>(l_View, "tbb_DiagrammView").PerformClick();
                Feed(l_View, l_Times);
                Assert.Equal(Globals.Pages.GraphAnzeige, l_View.ActiveTabPage);
                ChartDataSeries l_Series = Field<C1Chart>(Graph(l_View), "c1c_Graph").ChartGroups[0].ChartData.SeriesList[0];
                // Read from the end of the series, because the series can hold points before the
                // fed ones.
                Assert.Equal(l_Times[2], (DateTime)l_Series.X[l_Series.Length - 1]);
                Assert.Equal(new object[] { 20.5, 21.5, 22.5 }, new object[] { l_Series.Y[l_Series.Length - 3], l_Series.Y[l_Series.Length - 2], l_Series.Y[l_Series.Length - 1] });

                Field<ToolStripButton>(l_View, "tbb_TableView").PerformClick();
                Assert.Equal(Globals.Pages.TabellenAnzeige, l_View.ActiveTabPage);
                DataTable l_Rows = Field<DataTable>(Field<TabellenAnzeige>(l_Uc, "TabellenAnzeige"), "DataTable");
                Assert.Equal(l_Times[2], (DateTime)l_Rows.Rows[l_Rows.Rows.Count - 1][0]);
                // The table holds the value as text formatted with "F1" in the current culture, so
                // the expected value is formatted the same way.
                Assert.Equal((22.5).ToString("F1"), l_Rows.Rows[l_Rows.Rows.Count - 1][1]);

                Field<ToolStripButton>(l_View, "tbb_DisplayView").PerformClick();
                Assert.Equal(Globals.Pages.GrossAnzeige, l_View.ActiveTabPage);
                Assert.Equal((22.5).ToString("F1"), Field<GrossAnzeige>(l_Uc, "GrossAnzeige").DisplayValue);
                l_View.Close();
                Assert.Empty(l_Answerer.Seen);
            }
        }

        [Fact]
        public void ChartToolbarExportsTheValuesAsCsvAndAsImage()
        {
            string l_Csv = Path.Combine(Path.GetTempPath(), "Modul_" + Guid.NewGuid().ToString("N") + ".csv");
            // Same unique name as the CSV with a .png extension, so both files can be deleted
            // together.
            string l_Png = Path.ChangeExtension(l_Csv, ".png");
            MDIModulAnischt l_View = OpenView(NewModule(), null);
            // A "|" separator is what the expected line below is built with.
            l_View.Settings.CSV.SeperatorString = "|";
            l_View.ActiveTabPage = Globals.Pages.Diagramm;
            DateTime[] l_Times = Times(2);
            Feed(l_View, l_Times);
            uc_ModulAnsicht l_Uc = Field<uc_ModulAnsicht>(l_View, "ma_ModulAnsicht");

            // What tbb_ExportGraphViewToCSV_Click does after its file dialog
            GraphAnzeige.ExportGraphDataToCSV l_Export = new GraphAnzeige.ExportGraphDataToCSV();
            l_Export.SystemLanguage = l_View.SystemLanguage;
            l_Export.XMLPathAndFileName = l_View.XMLPathAndFileName;
            object l_DataSet;
            l_Uc.GetDataSet(out l_DataSet);
            // The export runs in the background. WaitFor runs the loop until ProcessFinished is
            // set, for up to 20 seconds, and then asserts it.
            l_Export.StartProgressInBackground((DataSet)l_DataSet, l_Csv, l_View.Settings.CSV.SeperatorString, l_View.Settings.CSV.TextSeperator, l_View.Settings.CSV.DataReduction,
                l_View.ModuleTag.ModuleProperties.AnzeigeDecimalPointPosition, l_View.SystemLanguage, l_View.ModuleTag, l_View.Settings.CSV.UseWindowsTimeFormat);
            ProgramLoop.WaitFor(() => l_Export.ProcessFinished);
            string[] l_Lines = File.ReadAllLines(l_Csv);
            // The second line is the header starting with Zeit. The last line holds the last fed
            // value: its time in local time and the module's format, then 21.5.
            Assert.StartsWith("Zeit|", l_Lines[1]);
            Assert.Equal(l_Times[1].ToLocalTime().ToString(l_View.ModuleTag.ModuleProperties.ActualModuleDateTimeFormat) + "|21.5", l_Lines[l_Lines.Length - 1]);

            // What tbb_SaveGraphViewToPicture_Click does after its file dialog
            l_Uc.SaveGraphViewAsPicture(l_Png, ImageFormat.Png);
            using (Image l_Image = Image.FromFile(l_Png))
            {
                // The saved picture must have the chart's client size.
                Assert.Equal(Field<C1Chart>(Graph(l_View), "c1c_Graph").ClientSize, l_Image.Size);
            }
            l_View.Close();
            File.Delete(l_Csv);
            File.Delete(l_Png);
        }

        /// <summary>
        /// Opens the chart's context menu with the mouse at a client point, as a right click does.
        /// </summary>
        private static void OpenContextMenu(C1Chart param_Chart, ContextMenuStrip param_Menu, Point param_pnt)
        {
            // The real cursor is moved to the point and the loop is run before the menu opens, so
            // handlers that read the mouse position see this point. The menu is then shown at the
            // same client point.
            Cursor.Position = param_Chart.PointToScreen(param_pnt);
            ProgramLoop.Run(100);
            param_Menu.Show(param_Chart, param_pnt);
            ProgramLoop.Run(200);
        }

        [Fact]
        public void DataLabelOnAPointIsAddedRenamedAndRemovedInTheRecordingDataBase()
        {
            string l_File = Path.Combine(Path.GetTempPath(), "messung-" + Guid.NewGuid().ToString("N") + ".db3");
            DateTime[] l_Times = Times(3);
            MDIModulAnischt l_View = OpenView(Record(l_File, 0x1234, 5, l_Times), l_File);
            l_View.ActiveTabPage = Globals.Pages.Diagramm;
            Feed(l_View, l_Times);
            GraphAnzeige l_Graph = Graph(l_View);
            C1Chart l_Chart = Field<C1Chart>(l_Graph, "c1c_Graph");
            ContextMenuStrip l_Menu = Field<ContextMenuStrip>(l_Graph, "cms_GraphContextMenue");

            // Right click on the second value (the series starts with a copy of the first one), then "add"
            int x = 0, y = 0;
            // DataIndexToCoord gives the pixel position of point 2 of series 0. Index 2 is the
            // second fed value, because index 0 copies the first. Adding 8 on both axes allows for
            // the menu opening 8 pixels up and left of the mouse.
            l_Chart.ChartGroups[0].DataIndexToCoord(0, 2, ref x, ref y);
            OpenContextMenu(l_Chart, l_Menu, new Point(x + 8, y + 8));
            Field<ToolStripMenuItem>(l_Graph, "tsmi_DropDownMenuItem_DataLabel_Add").PerformClick();
            // The label is stored in the Messwerten row of that time, and its text contains the
            // point's value, 21.5.
            DataTable l_Labels = DataBaseTests.Query(l_File, "SELECT Zeit, DataLabel FROM Messwerten WHERE DataLabel != '';");
            Assert.Single(l_Labels.Rows);
            Assert.Equal(l_Times[1], (DateTime)l_Labels.Rows[0][0]);
            Assert.Contains("21.5", (string)l_Labels.Rows[0][1]);

            // Right click into the label (the menu opens 8 pixels up and left of the mouse), "rename",
            // new text typed into the box that opens, focus leaves it
            Point l_Label = l_Chart.ChartLabels[0].Location;
            OpenContextMenu(l_Chart, l_Menu, new Point(l_Label.X + 15, l_Label.Y + 12));
            Field<ToolStripMenuItem>(l_Graph, "tsmi_DropDownMenuItem_DataLabel_Rename").PerformClick();
            // Rename opens one RichTextBox on the chart; Single also checks that there is only
            // one.
            RichTextBox l_Box = l_Chart.Controls.OfType<RichTextBox>().Single();
            l_Box.Text = "Kessel gereinigt";
            // OnLeave is invoked by reflection to act as focus leaving the box. That stores the
            // typed text in the database, as the next assert checks.
            typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(l_Box, new object[] { EventArgs.Empty });
            Assert.Equal("Kessel gereinigt", DataBaseTests.Query(l_File, "SELECT DataLabel FROM Messwerten WHERE DataLabel != '';").Rows[0][0]);

            // Right click into the (now narrower) label, "remove"
            l_Label = l_Chart.ChartLabels[0].Location;
            OpenContextMenu(l_Chart, l_Menu, new Point(l_Label.X + 15, l_Label.Y + 12));
            Field<ToolStripMenuItem>(l_Graph, "tsmi_DropDownMenuItem_DataLabel_Remove").PerformClick();
            // The label must leave both the chart and the database.
            Assert.Equal(0, l_Chart.ChartLabels.LabelsCollection.Count);
            Assert.Empty(DataBaseTests.Query(l_File, "SELECT Zeit FROM Messwerten WHERE DataLabel != '';").Rows);
            l_View.Close();
        }
    }
}
