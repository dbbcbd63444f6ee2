namespace MIDModulChild
{
    partial class PrintComment
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            this.rtb_Header = new System.Windows.Forms.RichTextBox();
            this.rtb_UserText = new System.Windows.Forms.RichTextBox();
            this.b_OK = new System.Windows.Forms.Button();
            this.b_Abbrechen = new System.Windows.Forms.Button();
            this.ofd_UserLogo = new System.Windows.Forms.OpenFileDialog();
            this.cb_Header = new System.Windows.Forms.CheckBox();
            this.cb_UserText = new System.Windows.Forms.CheckBox();
            this.cb_UserLogo = new System.Windows.Forms.CheckBox();
            this.cb_RecordList = new System.Windows.Forms.CheckBox();
            this.cb_MeasuringTable = new System.Windows.Forms.CheckBox();
            this.cb_ShowGraphLegend = new System.Windows.Forms.CheckBox();
            this.pb_UserLogo = new System.Windows.Forms.PictureBox();
            this.b_LoadImage = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pb_UserLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // rtb_Header
            // 
            this.rtb_Header.Location = new System.Drawing.Point(14, 35);
            this.rtb_Header.Multiline = false;
            this.rtb_Header.Name = "rtb_Header";
            this.rtb_Header.Size = new System.Drawing.Size(309, 18);
            this.rtb_Header.TabIndex = 0;
            this.rtb_Header.Text = "Header";
            this.rtb_Header.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rtb_Header_KeyPress);
            // 
            // rtb_UserText
            // 
            this.rtb_UserText.Location = new System.Drawing.Point(12, 82);
            this.rtb_UserText.Name = "rtb_UserText";
            this.rtb_UserText.Size = new System.Drawing.Size(311, 75);
            this.rtb_UserText.TabIndex = 1;
            this.rtb_UserText.Text = "User Defind Text";
            // 
            // b_OK
            // 
            this.b_OK.Location = new System.Drawing.Point(268, 204);
            this.b_OK.Name = "b_OK";
            this.b_OK.Size = new System.Drawing.Size(75, 22);
            this.b_OK.TabIndex = 6;
            this.b_OK.Text = "b_OK";
            this.b_OK.UseVisualStyleBackColor = true;
            this.b_OK.Click += new System.EventHandler(this.b_OK_Click);
            // 
            // b_Abbrechen
            // 
            this.b_Abbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.b_Abbrechen.Location = new System.Drawing.Point(349, 204);
            this.b_Abbrechen.Name = "b_Abbrechen";
            this.b_Abbrechen.Size = new System.Drawing.Size(75, 22);
            this.b_Abbrechen.TabIndex = 7;
            this.b_Abbrechen.Text = "b_Abbrechen";
            this.b_Abbrechen.UseVisualStyleBackColor = true;
            // 
            // cb_Header
            // 
            this.cb_Header.AutoSize = true;
            this.cb_Header.Location = new System.Drawing.Point(12, 12);
            this.cb_Header.Name = "cb_Header";
            this.cb_Header.Size = new System.Drawing.Size(79, 17);
            this.cb_Header.TabIndex = 8;
            this.cb_Header.Text = "cb_Header";
            this.cb_Header.UseVisualStyleBackColor = true;
            // 
            // cb_UserText
            // 
            this.cb_UserText.AutoSize = true;
            this.cb_UserText.Location = new System.Drawing.Point(12, 59);
            this.cb_UserText.Name = "cb_UserText";
            this.cb_UserText.Size = new System.Drawing.Size(87, 17);
            this.cb_UserText.TabIndex = 9;
            this.cb_UserText.Text = "cb_UserText";
            this.cb_UserText.UseVisualStyleBackColor = true;
            // 
            // cb_UserLogo
            // 
            this.cb_UserLogo.AutoSize = true;
            this.cb_UserLogo.Location = new System.Drawing.Point(329, 11);
            this.cb_UserLogo.Name = "cb_UserLogo";
            this.cb_UserLogo.Size = new System.Drawing.Size(90, 17);
            this.cb_UserLogo.TabIndex = 11;
            this.cb_UserLogo.Text = "cb_UserLogo";
            this.cb_UserLogo.UseVisualStyleBackColor = true;
            this.cb_UserLogo.Visible = false;
            // 
            // cb_RecordList
            // 
            this.cb_RecordList.AutoSize = true;
            this.cb_RecordList.Location = new System.Drawing.Point(12, 163);
            this.cb_RecordList.Name = "cb_RecordList";
            this.cb_RecordList.Size = new System.Drawing.Size(95, 17);
            this.cb_RecordList.TabIndex = 12;
            this.cb_RecordList.Text = "cb_RecordList";
            this.cb_RecordList.UseVisualStyleBackColor = true;
            // 
            // cb_MeasuringTable
            // 
            this.cb_MeasuringTable.AutoSize = true;
            this.cb_MeasuringTable.Location = new System.Drawing.Point(12, 209);
            this.cb_MeasuringTable.Name = "cb_MeasuringTable";
            this.cb_MeasuringTable.Size = new System.Drawing.Size(120, 17);
            this.cb_MeasuringTable.TabIndex = 13;
            this.cb_MeasuringTable.Text = "cb_MeasuringTable";
            this.cb_MeasuringTable.UseVisualStyleBackColor = true;
            // 
            // cb_ShowGraphLegend
            // 
            this.cb_ShowGraphLegend.AutoSize = true;
            this.cb_ShowGraphLegend.Location = new System.Drawing.Point(12, 186);
            this.cb_ShowGraphLegend.Name = "cb_ShowGraphLegend";
            this.cb_ShowGraphLegend.Size = new System.Drawing.Size(136, 17);
            this.cb_ShowGraphLegend.TabIndex = 14;
            this.cb_ShowGraphLegend.Text = "cb_ShowGraphLegend";
            this.cb_ShowGraphLegend.UseVisualStyleBackColor = true;
            // 
            // pb_UserLogo
            // 
            this.pb_UserLogo.Location = new System.Drawing.Point(329, 34);
            this.pb_UserLogo.Name = "pb_UserLogo";
            this.pb_UserLogo.Size = new System.Drawing.Size(95, 95);
            this.pb_UserLogo.TabIndex = 15;
            this.pb_UserLogo.TabStop = false;
            this.pb_UserLogo.Visible = false;
            // 
            // b_LoadImage
            // 
            this.b_LoadImage.Location = new System.Drawing.Point(329, 135);
            this.b_LoadImage.Name = "b_LoadImage";
            this.b_LoadImage.Size = new System.Drawing.Size(38, 22);
            this.b_LoadImage.TabIndex = 16;
            this.b_LoadImage.Text = "...";
            this.b_LoadImage.UseVisualStyleBackColor = true;
            this.b_LoadImage.Visible = false;
            this.b_LoadImage.Click += new System.EventHandler(this.pb_UserLogo_Click);
            // 
            // PrintComment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.b_Abbrechen;
            this.ClientSize = new System.Drawing.Size(431, 232);
            this.Controls.Add(this.b_LoadImage);
            this.Controls.Add(this.pb_UserLogo);
            this.Controls.Add(this.cb_ShowGraphLegend);
            this.Controls.Add(this.cb_MeasuringTable);
            this.Controls.Add(this.cb_RecordList);
            this.Controls.Add(this.cb_UserLogo);
            this.Controls.Add(this.cb_UserText);
            this.Controls.Add(this.cb_Header);
            this.Controls.Add(this.b_Abbrechen);
            this.Controls.Add(this.b_OK);
            this.Controls.Add(this.rtb_Header);
            this.Controls.Add(this.rtb_UserText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "PrintComment";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PrintComment";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pb_UserLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RichTextBox rtb_Header;
        private System.Windows.Forms.RichTextBox rtb_UserText;
        private System.Windows.Forms.Button b_OK;
        private System.Windows.Forms.Button b_Abbrechen;
        private System.Windows.Forms.OpenFileDialog ofd_UserLogo;
        private System.Windows.Forms.CheckBox cb_Header;
        private System.Windows.Forms.CheckBox cb_UserText;
        private System.Windows.Forms.CheckBox cb_UserLogo;
        private System.Windows.Forms.CheckBox cb_RecordList;
        private System.Windows.Forms.CheckBox cb_MeasuringTable;
        private System.Windows.Forms.CheckBox cb_ShowGraphLegend;
        private System.Windows.Forms.PictureBox pb_UserLogo;
        private System.Windows.Forms.Button b_LoadImage;
    }
}
