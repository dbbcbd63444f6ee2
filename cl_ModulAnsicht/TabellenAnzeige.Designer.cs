namespace cl_ModulAnsicht
{
    partial class TabellenAnzeige
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgv_Tabelle;
        private System.Windows.Forms.ContextMenuStrip cms_Tabelle;
        private System.Windows.Forms.ToolStripMenuItem cms_SelectAll;
        private System.Windows.Forms.ToolStripMenuItem cms_CopyToClipboard;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgv_Tabelle = new System.Windows.Forms.DataGridView();
            this.cms_Tabelle = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cms_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_CopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Tabelle)).BeginInit();
            this.cms_Tabelle.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_Tabelle
            // 
            this.dgv_Tabelle.AllowUserToAddRows = false;
            this.dgv_Tabelle.AllowUserToDeleteRows = false;
            this.dgv_Tabelle.AllowUserToResizeColumns = false;
            this.dgv_Tabelle.AllowUserToResizeRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Aqua;
            this.dgv_Tabelle.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_Tabelle.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_Tabelle.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgv_Tabelle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_Tabelle.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Tabelle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Tabelle.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_Tabelle.Location = new System.Drawing.Point(0, 0);
            this.dgv_Tabelle.Name = "dgv_Tabelle";
            this.dgv_Tabelle.ReadOnly = true;
            this.dgv_Tabelle.RowHeadersVisible = false;
            this.dgv_Tabelle.Size = new System.Drawing.Size(451, 456);
            this.dgv_Tabelle.TabIndex = 0;
            // 
            // cms_Tabelle
            // 
            this.cms_Tabelle.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cms_SelectAll,
            this.cms_CopyToClipboard});
            this.cms_Tabelle.Name = "cms_Tabelle";
            this.cms_Tabelle.Size = new System.Drawing.Size(196, 48);
            // 
            // cms_SelectAll
            // 
            this.cms_SelectAll.Name = "cms_SelectAll";
            this.cms_SelectAll.Size = new System.Drawing.Size(195, 22);
            this.cms_SelectAll.Text = "cms_SelectAll";
            this.cms_SelectAll.Click += new System.EventHandler(this.cms_SelectAll_Click);
            // 
            // cms_CopyToClipboard
            // 
            this.cms_CopyToClipboard.Name = "cms_CopyToClipboard";
            this.cms_CopyToClipboard.Size = new System.Drawing.Size(195, 22);
            this.cms_CopyToClipboard.Text = "cms_CopyToClipboard";
            this.cms_CopyToClipboard.Click += new System.EventHandler(this.cms_CopyToClipboard_Click);
            // 
            // TabellenAnzeige
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgv_Tabelle);
            this.Name = "TabellenAnzeige";
            this.Size = new System.Drawing.Size(451, 456);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Tabelle)).EndInit();
            this.cms_Tabelle.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
