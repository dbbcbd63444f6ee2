using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EASYBUSCommands;
using static EBS20MGlobals.EASYBUSNavigationPanel;

namespace MIDModulChild
{
    partial class DataViewer
    {
        private IContainer components;
        private ToolStripButton tbb_SaveGraphToFile;
        private ToolStripButton tbb_ExportDiagramToExcelFile;
        private OpenFileDialog OpenFileDialog;
        private cl_ModulAnsicht.GraphAnzeige graphAnzeige1;
        private SaveFileDialog SaveFileDialog;
        private ToolStrip ts_GraphEdit;
        private ToolStripButton tbb_CenterCursor;
        private ToolStripButton tbb_ShowSymbols;
        private ToolStripButton tbb_ShowGrid;
        private ToolStripButton tbb_SaveGraphViewToPicture;
        private ToolStripButton tbb_ExportGraphViewToCSV;
        private ToolStripButton tbb_DatenbankLaden;
        private ToolStripButton tbb_DatenbankGraphErzeugen;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tssl_DataBase;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton tbb_Drucken;
        private PrintPreviewDialog printPreviewDialog1;
        private DataBaseTreeViewer dataBaseTreeViewer1;
        private TabControl tabControl1;
        private TabPage tp_AufzeichnungsAuswahl;
        private TabPage tp_KurveErzeugen;
        private ToolStripProgressBar tspb_ProgressBar;
        private TabPage tp_TabelleErzeugen;
        private DataGridView dgv_Tabelle;
        private ToolStripButton tbb_ShowLegend;
        private TableLayoutPanel tableLayoutPanel1;
        private DataGridView dgv_RecordList;
        private ToolStripStatusLabel tssl_TimeToFinish;
        private string privstrDataBaseName;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent(string instrDataBaseName)
        {
            privstrDataBaseName = instrDataBaseName;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DataViewer));
            this.OpenFileDialog = new OpenFileDialog();
            this.SaveFileDialog = new SaveFileDialog();
            this.ts_GraphEdit = new ToolStrip();
            this.tbb_DatenbankLaden = new ToolStripButton();
            this.tbb_DatenbankGraphErzeugen = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tbb_CenterCursor = new ToolStripButton();
            this.tbb_ShowSymbols = new ToolStripButton();
            this.tbb_ShowGrid = new ToolStripButton();
            this.tbb_ShowLegend = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.tbb_SaveGraphViewToPicture = new ToolStripButton();
            this.tbb_ExportGraphViewToCSV = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.tbb_Drucken = new ToolStripButton();
            this.statusStrip1 = new StatusStrip();
            this.tssl_DataBase = new ToolStripStatusLabel();
            this.tspb_ProgressBar = new ToolStripProgressBar();
            this.tssl_TimeToFinish = new ToolStripStatusLabel();
            this.printPreviewDialog1 = new PrintPreviewDialog();
            this.tabControl1 = new TabControl();
            this.tp_AufzeichnungsAuswahl = new TabPage();
            this.dataBaseTreeViewer1 = new DataBaseTreeViewer();
            this.tp_KurveErzeugen = new TabPage();
            this.graphAnzeige1 = new cl_ModulAnsicht.GraphAnzeige(privstrDataBaseName);
            this.tp_TabelleErzeugen = new TabPage();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.dgv_RecordList = new DataGridView();
            this.dgv_Tabelle = new DataGridView();
            this.ts_GraphEdit.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tp_AufzeichnungsAuswahl.SuspendLayout();
            this.tp_KurveErzeugen.SuspendLayout();
            this.tp_TabelleErzeugen.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.dgv_RecordList)).BeginInit();
            ((ISupportInitialize)(this.dgv_Tabelle)).BeginInit();
            this.SuspendLayout();
            // 
            // OpenFileDialog
            // 
            this.OpenFileDialog.DefaultExt = "db3";
            this.OpenFileDialog.FileName = "openFileDialog1";
            this.OpenFileDialog.Filter = "SQLite Database | *.db3";
            // 
            // ts_GraphEdit
            // 
            this.ts_GraphEdit.ImageScalingSize = new Size(32, 26);
            this.ts_GraphEdit.Items.AddRange(new ToolStripItem[] {
                this.tbb_DatenbankLaden,
                this.tbb_DatenbankGraphErzeugen,
                this.toolStripSeparator1,
                this.tbb_CenterCursor,
                this.tbb_ShowSymbols,
                this.tbb_ShowGrid,
                this.tbb_ShowLegend,
                this.toolStripSeparator2,
                this.tbb_SaveGraphViewToPicture,
                this.tbb_ExportGraphViewToCSV,
                this.toolStripSeparator3,
                this.tbb_Drucken});
            this.ts_GraphEdit.Location = new Point(0, 0);
            this.ts_GraphEdit.Name = "ts_GraphEdit";
            this.ts_GraphEdit.Size = new Size(1016, 25);
            this.ts_GraphEdit.TabIndex = 4;
            this.ts_GraphEdit.Text = "toolStrip1";
            // 
            // tbb_DatenbankLaden
            // 
            this.tbb_DatenbankLaden.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbb_DatenbankLaden.ImageScaling = ToolStripItemImageScaling.None;
            this.tbb_DatenbankLaden.ImageTransparentColor = Color.Magenta;
            this.tbb_DatenbankLaden.Name = "tbb_DatenbankLaden";
            this.tbb_DatenbankLaden.Size = new Size(23, 22);
            this.tbb_DatenbankLaden.Text = "tbb_DatenbankLaden";
            this.tbb_DatenbankLaden.Click += new System.EventHandler(this.tbb_DatenbankLaden_Click);
            // 
            // tbb_DatenbankGraphErzeugen
            // 
            this.tbb_DatenbankGraphErzeugen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbb_DatenbankGraphErzeugen.Enabled = false;
            this.tbb_DatenbankGraphErzeugen.ImageScaling = ToolStripItemImageScaling.None;
            this.tbb_DatenbankGraphErzeugen.ImageTransparentColor = Color.Magenta;
            this.tbb_DatenbankGraphErzeugen.Name = "tbb_DatenbankGraphErzeugen";
            this.tbb_DatenbankGraphErzeugen.Size = new Size(23, 22);
            this.tbb_DatenbankGraphErzeugen.Text = "tbb_DatenbankGraphErzeugen";
            this.tbb_DatenbankGraphErzeugen.Click += new System.EventHandler(this.tbb_DatenbankGraphErzeugen_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // tbb_CenterCursor
            // 
            this.tbb_CenterCursor.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbb_CenterCursor.ImageScaling = ToolStripItemImageScaling.None;
            this.tbb_CenterCursor.ImageTransparentColor = Color.Magenta;
            this.tbb_CenterCursor.Name = "tbb_CenterCursor";
            this.tbb_CenterCursor.Size = new Size(23, 22);
            this.tbb_CenterCursor.Text = "tbb_CenterCursor";
            this.tbb_CenterCursor.Click += new System.EventHandler(this.tbb_CenterCursor_Click);
            // 
            // tbb_ShowSymbols
            // 
            this.tbb_ShowSymbols.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbb_ShowSymbols.ImageScaling = ToolStripItemImageScaling.None;
            this.tbb_ShowSymbols.ImageTransparentColor = Color.Magenta;
            this.tbb_ShowSymbols.Name = "tbb_ShowSymbols";
            this.tbb_ShowSymbols.Size = new Size(23, 22);
            this.tbb_ShowSymbols.Text = "tbb_ShowSymbols";
            this.tbb_ShowSymbols.Click += new System.EventHandler(this.tbb_ShowSymbols_Click);
            // 
            // tbb_ShowGrid
            // 
            this.tbb_ShowGrid.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbb_ShowGrid.ImageScaling = ToolStripItemImageScaling.None;
            this.tbb_ShowGrid.ImageTransparentColor = Color.Magenta;
            this.tbb_ShowGrid.Name = "tbb_ShowGrid";
            this.tbb_ShowGrid.Size = new Size(23, 22);
            this.tbb_ShowGrid.Text = "tbb_ShowGrid";
            this.tbb_ShowGrid.Click += new System.EventHandler(this.tbb_ShowGrid_Click);
            // 
            // tbb_ShowLegend
            // 
            this.tbb_ShowLegend.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbb_ShowLegend.ImageScaling = ToolStripItemImageScaling.None;
            this.tbb_ShowLegend.ImageTransparentColor = Color.Magenta;
            this.tbb_ShowLegend.Name = "tbb_ShowLegend";
            this.tbb_ShowLegend.Size = new Size(23, 22);
            this.tbb_ShowLegend.Text = "toolStripButton1";
            this.tbb_ShowLegend.Click += new System.EventHandler(this.tbb_ShowLegend_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // tbb_SaveGraphViewToPicture
            // 
            this.tbb_SaveGraphViewToPicture.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbb_SaveGraphViewToPicture.ImageScaling = ToolStripItemImageScaling.None;
            this.tbb_SaveGraphViewToPicture.ImageTransparentColor = Color.Magenta;
            this.tbb_SaveGraphViewToPicture.Name = "tbb_SaveGraphViewToPicture";
            this.tbb_SaveGraphViewToPicture.Size = new Size(23, 22);
            this.tbb_SaveGraphViewToPicture.Text = "tbb_SaveGraphViewToPicture";
            this.tbb_SaveGraphViewToPicture.Click += new System.EventHandler(this.tbb_SaveGraphViewToPicture_Click);
            // 
            // tbb_ExportGraphViewToCSV
            // 
            this.tbb_ExportGraphViewToCSV.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbb_ExportGraphViewToCSV.ImageScaling = ToolStripItemImageScaling.None;
            this.tbb_ExportGraphViewToCSV.ImageTransparentColor = Color.Magenta;
            this.tbb_ExportGraphViewToCSV.Name = "tbb_ExportGraphViewToCSV";
            this.tbb_ExportGraphViewToCSV.Size = new Size(23, 22);
            this.tbb_ExportGraphViewToCSV.Text = "toolStripButton1";
            this.tbb_ExportGraphViewToCSV.Click += new System.EventHandler(this.tbb_ExportGraphViewToCSV_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // tbb_Drucken
            // 
            this.tbb_Drucken.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbb_Drucken.ImageScaling = ToolStripItemImageScaling.None;
            this.tbb_Drucken.ImageTransparentColor = Color.Magenta;
            this.tbb_Drucken.Name = "tbb_Drucken";
            this.tbb_Drucken.Size = new Size(23, 22);
            this.tbb_Drucken.Text = "tbb_Drucken";
            this.tbb_Drucken.Click += new System.EventHandler(this.tbb_Drucken_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
                this.tssl_DataBase,
                this.tspb_ProgressBar,
                this.tssl_TimeToFinish});
            this.statusStrip1.Location = new Point(0, 544);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(1016, 22);
            this.statusStrip1.TabIndex = 6;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tssl_DataBase
            // 
            this.tssl_DataBase.Name = "tssl_DataBase";
            this.tssl_DataBase.Size = new Size(75, 17);
            this.tssl_DataBase.Text = "tssl_DataBase";
            // 
            // tspb_ProgressBar
            // 
            this.tspb_ProgressBar.Name = "tspb_ProgressBar";
            this.tspb_ProgressBar.Size = new Size(300, 16);
            this.tspb_ProgressBar.Visible = false;
            // 
            // tssl_TimeToFinish
            // 
            this.tssl_TimeToFinish.Name = "tssl_TimeToFinish";
            this.tssl_TimeToFinish.Size = new Size(109, 17);
            this.tssl_TimeToFinish.Text = "toolStripStatusLabel1";
            this.tssl_TimeToFinish.Visible = false;
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new Size(0, 0);
            this.printPreviewDialog1.AutoScrollMinSize = new Size(0, 0);
            this.printPreviewDialog1.ClientSize = new Size(400, 300);
            this.printPreviewDialog1.Enabled = true;
            this.printPreviewDialog1.Icon = ((Icon)(resources.GetObject("printPreviewDialog1.Icon")));
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.Visible = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tp_AufzeichnungsAuswahl);
            this.tabControl1.Controls.Add(this.tp_KurveErzeugen);
            this.tabControl1.Controls.Add(this.tp_TabelleErzeugen);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new Point(0, 25);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(1016, 519);
            this.tabControl1.TabIndex = 7;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tp_AufzeichnungsAuswahl
            // 
            this.tp_AufzeichnungsAuswahl.Controls.Add(this.dataBaseTreeViewer1);
            this.tp_AufzeichnungsAuswahl.Location = new Point(4, 22);
            this.tp_AufzeichnungsAuswahl.Name = "tp_AufzeichnungsAuswahl";
            this.tp_AufzeichnungsAuswahl.Padding = new Padding(3);
            this.tp_AufzeichnungsAuswahl.Size = new Size(1008, 493);
            this.tp_AufzeichnungsAuswahl.TabIndex = 0;
            this.tp_AufzeichnungsAuswahl.Text = "Aufzeichnung auswählen";
            this.tp_AufzeichnungsAuswahl.UseVisualStyleBackColor = true;
            // 
            // dataBaseTreeViewer1
            // 
            this.dataBaseTreeViewer1.Dock = DockStyle.Fill;
            this.dataBaseTreeViewer1.Location = new Point(3, 3);
            this.dataBaseTreeViewer1.Name = "dataBaseTreeViewer1";
            this.dataBaseTreeViewer1.Size = new Size(1002, 487);
            this.dataBaseTreeViewer1.SystemLanguage = Sprache.deutsch;
            this.dataBaseTreeViewer1.TabIndex = 5;
            this.dataBaseTreeViewer1.SelectionChanged += new System.EventHandler(this.dataBaseTreeViewer1_SelectionChanged);
            // 
            // tp_KurveErzeugen
            // 
            this.tp_KurveErzeugen.Controls.Add(this.graphAnzeige1);
            this.tp_KurveErzeugen.Location = new Point(4, 22);
            this.tp_KurveErzeugen.Name = "tp_KurveErzeugen";
            this.tp_KurveErzeugen.Padding = new Padding(3);
            this.tp_KurveErzeugen.Size = new Size(1008, 493);
            this.tp_KurveErzeugen.TabIndex = 1;
            this.tp_KurveErzeugen.Text = "Kurve erzeugen";
            this.tp_KurveErzeugen.UseVisualStyleBackColor = true;
            // 
            // graphAnzeige1
            // 
            this.graphAnzeige1.Dock = DockStyle.Fill;
            this.graphAnzeige1.Location = new Point(3, 3);
            this.graphAnzeige1.MDIChildWindowsIsAcitvated = false;
            this.graphAnzeige1.ModuleTag = ((cl_Tag)(resources.GetObject("graphAnzeige1.ModuleTag")));
            this.graphAnzeige1.Name = "graphAnzeige1";
            this.graphAnzeige1.Size = new Size(1002, 487);
            this.graphAnzeige1.SystemLanguage = Sprache.deutsch;
            this.graphAnzeige1.TabIndex = 4;
            this.graphAnzeige1.TimerUpdateInterval = 2000;
            this.graphAnzeige1.XMLPathAndFileName = "\\XML\\HauptMenü.XML";
            // 
            // tp_TabelleErzeugen
            // 
            this.tp_TabelleErzeugen.Controls.Add(this.tableLayoutPanel1);
            this.tp_TabelleErzeugen.Location = new Point(4, 22);
            this.tp_TabelleErzeugen.Name = "tp_TabelleErzeugen";
            this.tp_TabelleErzeugen.Padding = new Padding(3);
            this.tp_TabelleErzeugen.Size = new Size(1008, 493);
            this.tp_TabelleErzeugen.TabIndex = 2;
            this.tp_TabelleErzeugen.Text = "Tabelle erzeugen";
            this.tp_TabelleErzeugen.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.dgv_RecordList, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dgv_Tabelle, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 65F));
            this.tableLayoutPanel1.Size = new Size(1002, 487);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // dgv_RecordList
            // 
            this.dgv_RecordList.AllowUserToAddRows = false;
            this.dgv_RecordList.AllowUserToDeleteRows = false;
            this.dgv_RecordList.AllowUserToOrderColumns = true;
            this.dgv_RecordList.AllowUserToResizeRows = false;
            this.dgv_RecordList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_RecordList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dgv_RecordList.Dock = DockStyle.Fill;
            this.dgv_RecordList.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dgv_RecordList.Location = new Point(3, 3);
            this.dgv_RecordList.MultiSelect = false;
            this.dgv_RecordList.Name = "dgv_RecordList";
            this.dgv_RecordList.ReadOnly = true;
            this.dgv_RecordList.RowHeadersWidth = 5;
            this.dgv_RecordList.ShowCellToolTips = false;
            this.dgv_RecordList.ShowEditingIcon = false;
            this.dgv_RecordList.Size = new Size(996, 164);
            this.dgv_RecordList.TabIndex = 1;
            // 
            // dgv_Tabelle
            // 
            this.dgv_Tabelle.AllowUserToAddRows = false;
            this.dgv_Tabelle.AllowUserToDeleteRows = false;
            this.dgv_Tabelle.AllowUserToOrderColumns = true;
            this.dgv_Tabelle.AllowUserToResizeRows = false;
            this.dgv_Tabelle.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_Tabelle.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dgv_Tabelle.Dock = DockStyle.Fill;
            this.dgv_Tabelle.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dgv_Tabelle.Location = new Point(3, 173);
            this.dgv_Tabelle.MultiSelect = false;
            this.dgv_Tabelle.Name = "dgv_Tabelle";
            this.dgv_Tabelle.ReadOnly = true;
            this.dgv_Tabelle.RowHeadersWidth = 5;
            this.dgv_Tabelle.ShowCellToolTips = false;
            this.dgv_Tabelle.ShowEditingIcon = false;
            this.dgv_Tabelle.Size = new Size(996, 311);
            this.dgv_Tabelle.TabIndex = 0;
            // 
            // DataViewer
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1016, 566);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.ts_GraphEdit);
            this.Name = "DataViewer";
            this.Text = "DataViewer";
            this.FormClosed += new FormClosedEventHandler(this.DataViewer_FormClosed);
            this.ts_GraphEdit.ResumeLayout(false);
            this.ts_GraphEdit.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tp_AufzeichnungsAuswahl.ResumeLayout(false);
            this.tp_KurveErzeugen.ResumeLayout(false);
            this.tp_TabelleErzeugen.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)(this.dgv_RecordList)).EndInit();
            ((ISupportInitialize)(this.dgv_Tabelle)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
