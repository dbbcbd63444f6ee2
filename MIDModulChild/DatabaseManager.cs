using System;
using System.Windows.Forms;
using EASYBUSCommands;

namespace MIDModulChild
{
    /// <summary>
    /// Dialog mit den Informationen einer Datenbank: er zeigt sie im DataBaseTreeViewer (Baum der
    /// Sensoren und Aufzeichnungen, Datei- und Datenbankangaben). Er liest nur; readOnly gibt an, dass
    /// das Hauptfenster gerade in die Datenbank aufzeichnet.
    /// </summary>
    public class DatabaseManager : Form
    {
        private readonly bool priv_b_ReadOnly;
        private DataBaseTreeViewer dataBaseTreeViewer;
        private Button b_OK;

        public DatabaseManager(bool param_b_ReadOnly)
        {
            this.priv_b_ReadOnly = param_b_ReadOnly;
            this.InitializeComponent();
        }

        public string XMLPathAndFileName
        {
            get { return this.dataBaseTreeViewer.XMLPathAndFileName; }
            set { this.dataBaseTreeViewer.XMLPathAndFileName = value; }
        }

        public Sprache SystemLanguage
        {
            get { return this.dataBaseTreeViewer.SystemLanguage; }
            set { this.dataBaseTreeViewer.SystemLanguage = value; }
        }

        /// <summary>
        /// Setzen öffnet die Datenbank und baut Baum und Informationen auf.
        /// </summary>
        public string DataBasePathAndFileName
        {
            get { return this.dataBaseTreeViewer.DataBasePathAndFileName; }
            set
            {
                this.dataBaseTreeViewer.priv_str_PrivOriginalFileName = value;
                this.dataBaseTreeViewer.DataBasePathAndFileName = value;
                this.Text = value;
            }
        }

        private void InitializeComponent()
        {
            this.dataBaseTreeViewer = new DataBaseTreeViewer();
            this.b_OK = new Button();
            this.SuspendLayout();
            this.dataBaseTreeViewer.Dock = DockStyle.Fill;
            this.dataBaseTreeViewer.Name = "dataBaseTreeViewer";
            this.b_OK.Dock = DockStyle.Bottom;
            this.b_OK.Name = "b_OK";
            this.b_OK.Text = "OK";
            this.b_OK.DialogResult = DialogResult.OK;
            this.AcceptButton = this.b_OK;
            this.CancelButton = this.b_OK;
            this.Controls.Add(this.dataBaseTreeViewer);
            this.Controls.Add(this.b_OK);
            this.ClientSize = new System.Drawing.Size(640, 420);
            this.Name = "DatabaseManager";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
