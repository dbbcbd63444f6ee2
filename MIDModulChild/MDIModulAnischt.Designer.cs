namespace MIDModulChild
{
    partial class MDIModulAnischt
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip ms_MDIModulAnsichtMainMenu;
        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        cl_ModulAnsicht.uc_ModulAnsicht ma_ModulAnsicht;

        #region Vom Windows Form-Designer generierter Code

        private System.Windows.Forms.ToolStripMenuItem HM_Fenster;
        private System.Windows.Forms.ToolStripMenuItem HM_FensterNeu;
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent(string instrDataBaseName)
        {
            privstrDataBaseName = instrDataBaseName;
            this.ms_MDIModulAnsichtMainMenu = new System.Windows.Forms.MenuStrip();
            this.HM_Fenster = new System.Windows.Forms.ToolStripMenuItem();
            this.HM_FensterNeu = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_MDIModulAnsichtToolBar = new System.Windows.Forms.ToolStrip();
            this.tbb_DisplayView = new System.Windows.Forms.ToolStripButton();
            this.tbb_DiagrammView = new System.Windows.Forms.ToolStripButton();
            this.tbb_TableView = new System.Windows.Forms.ToolStripButton();
            this.tbb_TachoView = new System.Windows.Forms.ToolStripButton();
            this.tbb_ErrorView = new System.Windows.Forms.ToolStripButton();
            this.tbb_QuestionView = new System.Windows.Forms.ToolStripButton();
            this.ts_GraphEdit = new System.Windows.Forms.ToolStrip();
            this.tbb_CenterCursor = new System.Windows.Forms.ToolStripButton();
            this.tbb_ShowSymbols = new System.Windows.Forms.ToolStripButton();
            this.tbb_ShowGrid = new System.Windows.Forms.ToolStripButton();
            this.tbb_ShowLegend = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbb_SaveGraphViewToPicture = new System.Windows.Forms.ToolStripButton();
            this.tbb_ExportGraphViewToCSV = new System.Windows.Forms.ToolStripButton();
            this.tbb_SaveGraphToFile = new System.Windows.Forms.ToolStripButton();
            this.tbb_ExportDiagramToExcelFile = new System.Windows.Forms.ToolStripButton();
            this.SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.ma_ModulAnsicht = new cl_ModulAnsicht.uc_ModulAnsicht(privstrDataBaseName);
            ms_MDIModulAnsichtMainMenu.SuspendLayout();
            ts_MDIModulAnsichtToolBar.SuspendLayout();
            ts_GraphEdit.SuspendLayout();
            SuspendLayout();
            // 
            // ms_MDIModulAnsichtMainMenu
            // 
            this.ms_MDIModulAnsichtMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            HM_Fenster});
            this.ms_MDIModulAnsichtMainMenu.Location = new System.Drawing.Point(0, 0);
            this.ms_MDIModulAnsichtMainMenu.Name = "ms_MDIModulAnsichtMainMenu";
            this.ms_MDIModulAnsichtMainMenu.Size = new System.Drawing.Size(268, 24);
            this.ms_MDIModulAnsichtMainMenu.TabIndex = 0;
            this.ms_MDIModulAnsichtMainMenu.Text = "menuStrip1";
            this.ms_MDIModulAnsichtMainMenu.Visible = false;
            // 
            // HM_Fenster
            // 
            this.HM_Fenster.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            HM_FensterNeu});
            this.HM_Fenster.Name = "HM_Fenster";
            this.HM_Fenster.Size = new System.Drawing.Size(77, 20);
            this.HM_Fenster.Text = "HM_Fenster";
            this.HM_Fenster.Visible = false;
            // 
            // HM_FensterNeu
            // 
            this.HM_FensterNeu.Name = "HM_FensterNeu";
            this.HM_FensterNeu.Size = new System.Drawing.Size(162, 22);
            this.HM_FensterNeu.Text = "HM_FensterNeu";
            // 
            // ts_MDIModulAnsichtToolBar
            // 
            this.ts_MDIModulAnsichtToolBar.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ts_MDIModulAnsichtToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbb_DisplayView,
            this.tbb_DiagrammView,
            this.tbb_TableView,
            this.tbb_TachoView});
            this.ts_MDIModulAnsichtToolBar.Location = new System.Drawing.Point(0, 0);
            this.ts_MDIModulAnsichtToolBar.Name = "ts_MDIModulAnsichtToolBar";
            this.ts_MDIModulAnsichtToolBar.Size = new System.Drawing.Size(268, 25);
            this.ts_MDIModulAnsichtToolBar.TabIndex = 2;
            this.ts_MDIModulAnsichtToolBar.Text = "toolStrip1";
            this.ts_MDIModulAnsichtToolBar.Visible = false;
            // 
            // tbb_DisplayView
            // 
            this.tbb_DisplayView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_DisplayView.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbb_DisplayView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_DisplayView.Name = "tbb_DisplayView";
            this.tbb_DisplayView.Size = new System.Drawing.Size(23, 22);
            this.tbb_DisplayView.Text = "tbb_DisplayView";
            // 
            // tbb_DiagrammView
            // 
            this.tbb_DiagrammView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_DiagrammView.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbb_DiagrammView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_DiagrammView.Name = "tbb_DiagrammView";
            this.tbb_DiagrammView.Size = new System.Drawing.Size(23, 22);
            this.tbb_DiagrammView.Text = "tbb_DiagrammView";
            // 
            // tbb_TableView
            // 
            this.tbb_TableView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_TableView.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbb_TableView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_TableView.Name = "tbb_TableView";
            this.tbb_TableView.Size = new System.Drawing.Size(23, 22);
            this.tbb_TableView.Text = "tbb_TableView";
            // 
            // tbb_TachoView
            // 
            this.tbb_TachoView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_TachoView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_TachoView.Name = "tbb_TachoView";
            this.tbb_TachoView.Size = new System.Drawing.Size(23, 22);
            this.tbb_TachoView.Text = "tbb_TachoView";
            // 
            // tbb_ErrorView
            // 
            this.tbb_ErrorView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_ErrorView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_ErrorView.Name = "tbb_ErrorView";
            this.tbb_ErrorView.Size = new System.Drawing.Size(27, 27);
            this.tbb_ErrorView.Text = "tbb_ErrorView";
            // 
            // tbb_QuestionView
            // 
            this.tbb_QuestionView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_QuestionView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_QuestionView.Name = "tbb_QuestionView";
            this.tbb_QuestionView.Size = new System.Drawing.Size(27, 27);
            this.tbb_QuestionView.Text = "tbb_QuestionView";
            // 
            // ts_GraphEdit
            // 
            this.ts_GraphEdit.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ts_GraphEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbb_CenterCursor,
            this.tbb_ShowSymbols,
            this.tbb_ShowGrid,
            this.tbb_ShowLegend,
            this.toolStripSeparator1,
            this.tbb_SaveGraphViewToPicture,
            this.tbb_ExportGraphViewToCSV});
            this.ts_GraphEdit.Location = new System.Drawing.Point(0, 0);
            this.ts_GraphEdit.Name = "ts_GraphEdit";
            this.ts_GraphEdit.Size = new System.Drawing.Size(268, 25);
            this.ts_GraphEdit.TabIndex = 3;
            this.ts_GraphEdit.Text = "toolStrip1";
            this.ts_GraphEdit.Visible = false;
            // 
            // tbb_CenterCursor
            // 
            this.tbb_CenterCursor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_CenterCursor.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbb_CenterCursor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_CenterCursor.Name = "tbb_CenterCursor";
            this.tbb_CenterCursor.Size = new System.Drawing.Size(23, 22);
            this.tbb_CenterCursor.Text = "tbb_CenterCursor";
            // 
            // tbb_ShowSymbols
            // 
            this.tbb_ShowSymbols.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_ShowSymbols.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbb_ShowSymbols.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_ShowSymbols.Name = "tbb_ShowSymbols";
            this.tbb_ShowSymbols.Size = new System.Drawing.Size(23, 22);
            this.tbb_ShowSymbols.Text = "tbb_ShowSymbols";
            // 
            // tbb_ShowGrid
            // 
            this.tbb_ShowGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_ShowGrid.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbb_ShowGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_ShowGrid.Name = "tbb_ShowGrid";
            this.tbb_ShowGrid.Size = new System.Drawing.Size(23, 22);
            this.tbb_ShowGrid.Text = "tbb_ShowGrid";
            // 
            // tbb_ShowLegend
            // 
            this.tbb_ShowLegend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_ShowLegend.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbb_ShowLegend.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_ShowLegend.Name = "tbb_ShowLegend";
            this.tbb_ShowLegend.Size = new System.Drawing.Size(23, 22);
            this.tbb_ShowLegend.Text = "toolStripButton1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tbb_SaveGraphViewToPicture
            // 
            this.tbb_SaveGraphViewToPicture.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_SaveGraphViewToPicture.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbb_SaveGraphViewToPicture.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_SaveGraphViewToPicture.Name = "tbb_SaveGraphViewToPicture";
            this.tbb_SaveGraphViewToPicture.Size = new System.Drawing.Size(23, 22);
            this.tbb_SaveGraphViewToPicture.Text = "tbb_SaveGraphViewToPicture";
            // 
            // tbb_ExportGraphViewToCSV
            // 
            this.tbb_ExportGraphViewToCSV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_ExportGraphViewToCSV.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbb_ExportGraphViewToCSV.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_ExportGraphViewToCSV.Name = "tbb_ExportGraphViewToCSV";
            this.tbb_ExportGraphViewToCSV.Size = new System.Drawing.Size(23, 22);
            this.tbb_ExportGraphViewToCSV.Text = "tbb_ExportGraphViewToCSV";
            // 
            // tbb_SaveGraphToFile
            // 
            this.tbb_SaveGraphToFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_SaveGraphToFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_SaveGraphToFile.Name = "tbb_SaveGraphToFile";
            this.tbb_SaveGraphToFile.Size = new System.Drawing.Size(27, 27);
            this.tbb_SaveGraphToFile.Text = "tbb_SaveGraphToFile";
            // 
            // tbb_ExportDiagramToExcelFile
            // 
            this.tbb_ExportDiagramToExcelFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbb_ExportDiagramToExcelFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbb_ExportDiagramToExcelFile.Name = "tbb_ExportDiagramToExcelFile";
            this.tbb_ExportDiagramToExcelFile.Size = new System.Drawing.Size(27, 27);
            this.tbb_ExportDiagramToExcelFile.Text = "tbb_ExportDiagramToExcelFile";
            // 
            // ma_ModulAnsicht
            // 
            this.ma_ModulAnsicht.ActiveTabPage = EBS20MGlobals.Globals.Pages.Table;
            this.ma_ModulAnsicht.BackColor = System.Drawing.SystemColors.Control;
            this.ma_ModulAnsicht.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ma_ModulAnsicht.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ma_ModulAnsicht.dblYAchsenSkalierungMax = 0;
            this.ma_ModulAnsicht.dblYAchsenSkalierungMin = 0;
            this.ma_ModulAnsicht.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ma_ModulAnsicht.Error = false;
            this.ma_ModulAnsicht.Location = new System.Drawing.Point(0, 25);
            this.ma_ModulAnsicht.MDIChildWindowsIsAcitvated = false;
            this.ma_ModulAnsicht.ModuleTag = null;
            this.ma_ModulAnsicht.Name = "ma_ModulAnsicht";
            this.ma_ModulAnsicht.Size = new System.Drawing.Size(268, 202);
            this.ma_ModulAnsicht.TabIndex = 4;
            this.ma_ModulAnsicht.TimerUpdateInterval = 1000;
            // 
            // MDIModulAnischt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(268, 227);
            this.Controls.Add(ts_GraphEdit);
            this.Controls.Add(ma_ModulAnsicht);
            this.Controls.Add(ts_MDIModulAnsichtToolBar);
            this.Controls.Add(ms_MDIModulAnsichtMainMenu);
            this.DoubleBuffered = true;
            this.MainMenuStrip = ms_MDIModulAnsichtMainMenu;
            this.Name = "MDIModulAnischt";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "MDIModulAnischt";
            ms_MDIModulAnsichtMainMenu.ResumeLayout(false);
            ms_MDIModulAnsichtMainMenu.PerformLayout();
            ts_MDIModulAnsichtToolBar.ResumeLayout(false);
            ts_MDIModulAnsichtToolBar.PerformLayout();
            ts_GraphEdit.ResumeLayout(false);
            ts_GraphEdit.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ToolStrip ts_MDIModulAnsichtToolBar;
        private System.Windows.Forms.ToolStripButton tbb_QuestionView;
        private System.Windows.Forms.ToolStripButton tbb_DisplayView;
        private System.Windows.Forms.ToolStripButton tbb_DiagrammView;
        private System.Windows.Forms.ToolStripButton tbb_TableView;
        private System.Windows.Forms.ToolStripButton tbb_ErrorView;
        private System.Windows.Forms.ToolStrip ts_GraphEdit;
        private System.Windows.Forms.ToolStripButton tbb_ShowGrid;
        private System.Windows.Forms.ToolStripButton tbb_ShowSymbols;
        private System.Windows.Forms.ToolStripButton tbb_CenterCursor;
        private System.Windows.Forms.ToolStripButton tbb_SaveGraphViewToPicture;
        private System.Windows.Forms.ToolStripButton tbb_SaveGraphToFile;
        private System.Windows.Forms.SaveFileDialog SaveFileDialog;
        private System.Windows.Forms.ToolStripButton tbb_ExportDiagramToExcelFile;
        private System.Windows.Forms.ToolStripButton tbb_ExportGraphViewToCSV;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tbb_ShowLegend;
        private System.Windows.Forms.ToolStripButton tbb_TachoView;
        string privstrDataBaseName;
    }
}
