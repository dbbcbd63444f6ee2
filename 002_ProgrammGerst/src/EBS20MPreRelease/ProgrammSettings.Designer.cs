namespace EBS20MPreRelease
{
    partial class ProgrammSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tc_Settings = new System.Windows.Forms.TabControl();
            this.tp_SecuritySettings = new System.Windows.Forms.TabPage();
            this.tlp_SecuritySettings = new System.Windows.Forms.TableLayoutPanel();
            this.cb_EBBOutSupport = new System.Windows.Forms.CheckBox();
            this.cb_UseAuthentification = new System.Windows.Forms.CheckBox();
            this.cb_UseSameTableAfterRestart = new System.Windows.Forms.CheckBox();
            this.cb_StoreUserActionsInDatabase = new System.Windows.Forms.CheckBox();
            this.cb_UseAlarmHorn = new System.Windows.Forms.CheckBox();
            this.cb_ShowProcessLoad = new System.Windows.Forms.CheckBox();
            this.tp_ExportSettings = new System.Windows.Forms.TabPage();
            this.tlp_ExportSettings = new System.Windows.Forms.TableLayoutPanel();
            this.ls_RowSeperator = new System.Windows.Forms.Label();
            this.ls_StringSeperator = new System.Windows.Forms.Label();
            this.cb_DataReduction = new System.Windows.Forms.CheckBox();
            this.tb_RowSeperator = new System.Windows.Forms.TextBox();
            this.tb_StringSeperator = new System.Windows.Forms.TextBox();
            this.cb_UseWindowsTimeFormat = new System.Windows.Forms.CheckBox();
            this.l_TimeFormatExample = new System.Windows.Forms.Label();
            this.tlp_Settings = new System.Windows.Forms.TableLayoutPanel();
            this.b_OK = new System.Windows.Forms.Button();
            this.tc_Settings.SuspendLayout();
            this.tp_SecuritySettings.SuspendLayout();
            this.tlp_SecuritySettings.SuspendLayout();
            this.tp_ExportSettings.SuspendLayout();
            this.tlp_ExportSettings.SuspendLayout();
            this.tlp_Settings.SuspendLayout();
            this.SuspendLayout();
            // 
            // tc_Settings
            // 
            this.tlp_Settings.SetColumnSpan(this.tc_Settings, 2);
            this.tc_Settings.Controls.Add(this.tp_SecuritySettings);
            this.tc_Settings.Controls.Add(this.tp_ExportSettings);
            this.tc_Settings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_Settings.Location = new System.Drawing.Point(3, 3);
            this.tc_Settings.Name = "tc_Settings";
            this.tc_Settings.SelectedIndex = 0;
            this.tc_Settings.Size = new System.Drawing.Size(250, 217);
            this.tc_Settings.TabIndex = 0;
            this.tc_Settings.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tc_Settings_KeyDown);
            // 
            // tp_SecuritySettings
            // 
            this.tp_SecuritySettings.Controls.Add(this.tlp_SecuritySettings);
            this.tp_SecuritySettings.Location = new System.Drawing.Point(4, 22);
            this.tp_SecuritySettings.Name = "tp_SecuritySettings";
            this.tp_SecuritySettings.Padding = new System.Windows.Forms.Padding(3);
            this.tp_SecuritySettings.Size = new System.Drawing.Size(242, 191);
            this.tp_SecuritySettings.TabIndex = 0;
            this.tp_SecuritySettings.Text = "tp_SecuritySettings";
            this.tp_SecuritySettings.UseVisualStyleBackColor = true;
            // 
            // tlp_SecuritySettings
            // 
            this.tlp_SecuritySettings.ColumnCount = 2;
            this.tlp_SecuritySettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_SecuritySettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_SecuritySettings.Controls.Add(this.cb_EBBOutSupport, 0, 2);
            this.tlp_SecuritySettings.Controls.Add(this.cb_UseAuthentification, 0, 0);
            this.tlp_SecuritySettings.Controls.Add(this.cb_UseSameTableAfterRestart, 0, 3);
            this.tlp_SecuritySettings.Controls.Add(this.cb_StoreUserActionsInDatabase, 0, 4);
            this.tlp_SecuritySettings.Controls.Add(this.cb_UseAlarmHorn, 0, 1);
            this.tlp_SecuritySettings.Controls.Add(this.cb_ShowProcessLoad, 0, 5);
            this.tlp_SecuritySettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_SecuritySettings.Location = new System.Drawing.Point(3, 3);
            this.tlp_SecuritySettings.Name = "tlp_SecuritySettings";
            this.tlp_SecuritySettings.RowCount = 10;
            this.tlp_SecuritySettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_SecuritySettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_SecuritySettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_SecuritySettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_SecuritySettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_SecuritySettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_SecuritySettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_SecuritySettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_SecuritySettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_SecuritySettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_SecuritySettings.Size = new System.Drawing.Size(236, 185);
            this.tlp_SecuritySettings.TabIndex = 0;
            // 
            // cb_EBBOutSupport
            // 
            this.cb_EBBOutSupport.AutoSize = true;
            this.tlp_SecuritySettings.SetColumnSpan(this.cb_EBBOutSupport, 2);
            this.cb_EBBOutSupport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_EBBOutSupport.Location = new System.Drawing.Point(3, 53);
            this.cb_EBBOutSupport.Name = "cb_EBBOutSupport";
            this.cb_EBBOutSupport.Size = new System.Drawing.Size(230, 19);
            this.cb_EBBOutSupport.TabIndex = 5;
            this.cb_EBBOutSupport.Text = "cb_EBBOutSupport";
            this.cb_EBBOutSupport.UseVisualStyleBackColor = true;
            this.cb_EBBOutSupport.Visible = false;
            // 
            // cb_UseAuthentification
            // 
            this.cb_UseAuthentification.AutoSize = true;
            this.tlp_SecuritySettings.SetColumnSpan(this.cb_UseAuthentification, 2);
            this.cb_UseAuthentification.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_UseAuthentification.Location = new System.Drawing.Point(3, 3);
            this.cb_UseAuthentification.Name = "cb_UseAuthentification";
            this.cb_UseAuthentification.Size = new System.Drawing.Size(230, 19);
            this.cb_UseAuthentification.TabIndex = 0;
            this.cb_UseAuthentification.Text = "cb_UseAuthentification";
            this.cb_UseAuthentification.UseVisualStyleBackColor = true;
            this.cb_UseAuthentification.CheckedChanged += new System.EventHandler(this.cb_UseAuthentification_CheckedChanged);
            // 
            // cb_UseSameTableAfterRestart
            // 
            this.cb_UseSameTableAfterRestart.AutoSize = true;
            this.tlp_SecuritySettings.SetColumnSpan(this.cb_UseSameTableAfterRestart, 2);
            this.cb_UseSameTableAfterRestart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_UseSameTableAfterRestart.Location = new System.Drawing.Point(3, 78);
            this.cb_UseSameTableAfterRestart.Name = "cb_UseSameTableAfterRestart";
            this.cb_UseSameTableAfterRestart.Size = new System.Drawing.Size(230, 19);
            this.cb_UseSameTableAfterRestart.TabIndex = 1;
            this.cb_UseSameTableAfterRestart.Text = "cb_UseSameTableAfterRestart";
            this.cb_UseSameTableAfterRestart.UseVisualStyleBackColor = true;
            this.cb_UseSameTableAfterRestart.Visible = false;
            this.cb_UseSameTableAfterRestart.CheckedChanged += new System.EventHandler(this.cb_UseSameTableAfterRestart_CheckedChanged);
            // 
            // cb_StoreUserActionsInDatabase
            // 
            this.cb_StoreUserActionsInDatabase.AutoSize = true;
            this.tlp_SecuritySettings.SetColumnSpan(this.cb_StoreUserActionsInDatabase, 2);
            this.cb_StoreUserActionsInDatabase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_StoreUserActionsInDatabase.Location = new System.Drawing.Point(3, 103);
            this.cb_StoreUserActionsInDatabase.Name = "cb_StoreUserActionsInDatabase";
            this.cb_StoreUserActionsInDatabase.Size = new System.Drawing.Size(230, 19);
            this.cb_StoreUserActionsInDatabase.TabIndex = 2;
            this.cb_StoreUserActionsInDatabase.Text = "cb_StoreUserActionsInDatabase";
            this.cb_StoreUserActionsInDatabase.UseVisualStyleBackColor = true;
            this.cb_StoreUserActionsInDatabase.Visible = false;
            this.cb_StoreUserActionsInDatabase.CheckedChanged += new System.EventHandler(this.cb_StoreUserActionsInDatabase_CheckedChanged);
            // 
            // cb_UseAlarmHorn
            // 
            this.cb_UseAlarmHorn.AutoSize = true;
            this.tlp_SecuritySettings.SetColumnSpan(this.cb_UseAlarmHorn, 2);
            this.cb_UseAlarmHorn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_UseAlarmHorn.Location = new System.Drawing.Point(3, 28);
            this.cb_UseAlarmHorn.Name = "cb_UseAlarmHorn";
            this.cb_UseAlarmHorn.Size = new System.Drawing.Size(230, 19);
            this.cb_UseAlarmHorn.TabIndex = 3;
            this.cb_UseAlarmHorn.Text = "cb_UseAlarmHorn";
            this.cb_UseAlarmHorn.UseVisualStyleBackColor = true;
            // 
            // cb_ShowProcessLoad
            // 
            this.cb_ShowProcessLoad.AutoSize = true;
            this.tlp_SecuritySettings.SetColumnSpan(this.cb_ShowProcessLoad, 2);
            this.cb_ShowProcessLoad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_ShowProcessLoad.Location = new System.Drawing.Point(3, 128);
            this.cb_ShowProcessLoad.Name = "cb_ShowProcessLoad";
            this.cb_ShowProcessLoad.Size = new System.Drawing.Size(230, 19);
            this.cb_ShowProcessLoad.TabIndex = 4;
            this.cb_ShowProcessLoad.Text = "cb_ShowProcessLoad";
            this.cb_ShowProcessLoad.UseVisualStyleBackColor = true;
            // 
            // tp_ExportSettings
            // 
            this.tp_ExportSettings.Controls.Add(this.tlp_ExportSettings);
            this.tp_ExportSettings.Location = new System.Drawing.Point(4, 22);
            this.tp_ExportSettings.Name = "tp_ExportSettings";
            this.tp_ExportSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tp_ExportSettings.Size = new System.Drawing.Size(242, 191);
            this.tp_ExportSettings.TabIndex = 1;
            this.tp_ExportSettings.Text = "tp_ExportSettings";
            this.tp_ExportSettings.UseVisualStyleBackColor = true;
            // 
            // tlp_ExportSettings
            // 
            this.tlp_ExportSettings.ColumnCount = 2;
            this.tlp_ExportSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 79.23729F));
            this.tlp_ExportSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.76271F));
            this.tlp_ExportSettings.Controls.Add(this.ls_RowSeperator, 0, 0);
            this.tlp_ExportSettings.Controls.Add(this.ls_StringSeperator, 0, 1);
            this.tlp_ExportSettings.Controls.Add(this.cb_DataReduction, 0, 2);
            this.tlp_ExportSettings.Controls.Add(this.tb_RowSeperator, 1, 0);
            this.tlp_ExportSettings.Controls.Add(this.tb_StringSeperator, 1, 1);
            this.tlp_ExportSettings.Controls.Add(this.cb_UseWindowsTimeFormat, 0, 3);
            this.tlp_ExportSettings.Controls.Add(this.l_TimeFormatExample, 0, 4);
            this.tlp_ExportSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_ExportSettings.Location = new System.Drawing.Point(3, 3);
            this.tlp_ExportSettings.Name = "tlp_ExportSettings";
            this.tlp_ExportSettings.RowCount = 10;
            this.tlp_ExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_ExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_ExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_ExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_ExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_ExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_ExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_ExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_ExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_ExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlp_ExportSettings.Size = new System.Drawing.Size(236, 185);
            this.tlp_ExportSettings.TabIndex = 1;
            // 
            // ls_RowSeperator
            // 
            this.ls_RowSeperator.AutoSize = true;
            this.ls_RowSeperator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_RowSeperator.Location = new System.Drawing.Point(3, 0);
            this.ls_RowSeperator.Name = "ls_RowSeperator";
            this.ls_RowSeperator.Size = new System.Drawing.Size(181, 25);
            this.ls_RowSeperator.TabIndex = 0;
            this.ls_RowSeperator.Text = "ls_RowSeperator";
            this.ls_RowSeperator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ls_StringSeperator
            // 
            this.ls_StringSeperator.AutoSize = true;
            this.ls_StringSeperator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ls_StringSeperator.Location = new System.Drawing.Point(3, 25);
            this.ls_StringSeperator.Name = "ls_StringSeperator";
            this.ls_StringSeperator.Size = new System.Drawing.Size(181, 25);
            this.ls_StringSeperator.TabIndex = 1;
            this.ls_StringSeperator.Text = "ls_StringSeperator";
            this.ls_StringSeperator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_DataReduction
            // 
            this.cb_DataReduction.AutoSize = true;
            this.tlp_ExportSettings.SetColumnSpan(this.cb_DataReduction, 2);
            this.cb_DataReduction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_DataReduction.Location = new System.Drawing.Point(3, 53);
            this.cb_DataReduction.Name = "cb_DataReduction";
            this.cb_DataReduction.Size = new System.Drawing.Size(230, 19);
            this.cb_DataReduction.TabIndex = 3;
            this.cb_DataReduction.Text = "cb_DataReduction";
            this.cb_DataReduction.UseVisualStyleBackColor = true;
            this.cb_DataReduction.CheckedChanged += new System.EventHandler(this.cb_DataReduction_CheckedChanged);
            // 
            // tb_RowSeperator
            // 
            this.tb_RowSeperator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_RowSeperator.Location = new System.Drawing.Point(190, 3);
            this.tb_RowSeperator.Name = "tb_RowSeperator";
            this.tb_RowSeperator.Size = new System.Drawing.Size(43, 20);
            this.tb_RowSeperator.TabIndex = 4;
            this.tb_RowSeperator.Text = ",";
            this.tb_RowSeperator.TextChanged += new System.EventHandler(this.tb_RowSeperator_TextChanged);
            // 
            // tb_StringSeperator
            // 
            this.tb_StringSeperator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_StringSeperator.Location = new System.Drawing.Point(190, 28);
            this.tb_StringSeperator.Name = "tb_StringSeperator";
            this.tb_StringSeperator.Size = new System.Drawing.Size(43, 20);
            this.tb_StringSeperator.TabIndex = 5;
            this.tb_StringSeperator.Text = "\"";
            this.tb_StringSeperator.TextChanged += new System.EventHandler(this.tb_StringSeperator_TextChanged);
            // 
            // cb_UseWindowsTimeFormat
            // 
            this.cb_UseWindowsTimeFormat.AutoSize = true;
            this.tlp_ExportSettings.SetColumnSpan(this.cb_UseWindowsTimeFormat, 2);
            this.cb_UseWindowsTimeFormat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_UseWindowsTimeFormat.Location = new System.Drawing.Point(3, 78);
            this.cb_UseWindowsTimeFormat.Name = "cb_UseWindowsTimeFormat";
            this.cb_UseWindowsTimeFormat.Size = new System.Drawing.Size(230, 19);
            this.cb_UseWindowsTimeFormat.TabIndex = 6;
            this.cb_UseWindowsTimeFormat.Text = "cb_UseWindowsTimeFormat";
            this.cb_UseWindowsTimeFormat.UseVisualStyleBackColor = true;
            this.cb_UseWindowsTimeFormat.CheckedChanged += new System.EventHandler(this.cb_UseWindowsTimeFormat_CheckedChanged);
            // 
            // l_TimeFormatExample
            // 
            this.l_TimeFormatExample.AutoSize = true;
            this.l_TimeFormatExample.Location = new System.Drawing.Point(3, 100);
            this.l_TimeFormatExample.Name = "l_TimeFormatExample";
            this.l_TimeFormatExample.Size = new System.Drawing.Size(110, 13);
            this.l_TimeFormatExample.TabIndex = 7;
            this.l_TimeFormatExample.Text = "l_TimeFormatExample";
            // 
            // tlp_Settings
            // 
            this.tlp_Settings.ColumnCount = 2;
            this.tlp_Settings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_Settings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_Settings.Controls.Add(this.b_OK, 1, 1);
            this.tlp_Settings.Controls.Add(this.tc_Settings, 0, 0);
            this.tlp_Settings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_Settings.Location = new System.Drawing.Point(0, 0);
            this.tlp_Settings.Name = "tlp_Settings";
            this.tlp_Settings.RowCount = 2;
            this.tlp_Settings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_Settings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlp_Settings.Size = new System.Drawing.Size(256, 251);
            this.tlp_Settings.TabIndex = 1;
            // 
            // b_OK
            // 
            this.b_OK.Dock = System.Windows.Forms.DockStyle.Right;
            this.b_OK.Location = new System.Drawing.Point(178, 226);
            this.b_OK.Name = "b_OK";
            this.b_OK.Size = new System.Drawing.Size(75, 22);
            this.b_OK.TabIndex = 1;
            this.b_OK.Text = "OK";
            this.b_OK.UseVisualStyleBackColor = true;
            this.b_OK.Click += new System.EventHandler(this.b_OK_Click);
            // 
            // ProgrammSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(256, 251);
            this.Controls.Add(this.tlp_Settings);
            this.Name = "ProgrammSettings";
            this.Text = "ProgrammSettings";
            this.tc_Settings.ResumeLayout(false);
            this.tp_SecuritySettings.ResumeLayout(false);
            this.tlp_SecuritySettings.ResumeLayout(false);
            this.tlp_SecuritySettings.PerformLayout();
            this.tp_ExportSettings.ResumeLayout(false);
            this.tlp_ExportSettings.ResumeLayout(false);
            this.tlp_ExportSettings.PerformLayout();
            this.tlp_Settings.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tc_Settings;
        private System.Windows.Forms.TabPage tp_SecuritySettings;
        private System.Windows.Forms.TabPage tp_ExportSettings;
        private System.Windows.Forms.TableLayoutPanel tlp_ExportSettings;
        private System.Windows.Forms.Label ls_RowSeperator;
        private System.Windows.Forms.Label ls_StringSeperator;
        private System.Windows.Forms.CheckBox cb_DataReduction;
        private System.Windows.Forms.TextBox tb_RowSeperator;
        private System.Windows.Forms.TextBox tb_StringSeperator;

        private System.Windows.Forms.TableLayoutPanel tlp_Settings;
        private System.Windows.Forms.Button b_OK;
        private System.Windows.Forms.TableLayoutPanel tlp_SecuritySettings;
        private System.Windows.Forms.CheckBox cb_UseAuthentification;
        private System.Windows.Forms.CheckBox cb_UseSameTableAfterRestart;
        private System.Windows.Forms.CheckBox cb_StoreUserActionsInDatabase;
        private System.Windows.Forms.CheckBox cb_UseAlarmHorn;
        private System.Windows.Forms.CheckBox cb_UseWindowsTimeFormat;
        private System.Windows.Forms.Label l_TimeFormatExample;
        private System.Windows.Forms.CheckBox cb_ShowProcessLoad;
        private System.Windows.Forms.CheckBox cb_EBBOutSupport;
    }
}
