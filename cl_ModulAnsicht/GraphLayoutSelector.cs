/*
 * A modal dialog where the user picks the line color, the symbol color and the line width of one
 * curve. Each color is held only as the BackColor of its button: both buttons share one click
 * handler that opens a ColorDialog seeded with that color and writes the choice back, and
 * GraphColor and ShapeColor read it from there. The caller sets the texts and start values, shows
 * the dialog and reads the properties afterwards.
 */
namespace ModulAnsicht
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog zur Auswahl von Linienfarbe, Symbolfarbe und Linienbreite einer Kurve der Grafik.
    /// Die Texte setzt GraphAnzeige aus der Sprachdatei; OK übernimmt die Auswahl.
    /// </summary>
    public class GraphLayoutSelector : Form
    {
        private Button b_GraphColor;
        private Button b_ShapeColor;
        private Label lbl_LineWidth;
        private NumericUpDown nud_LineWidth;
        private Button b_OK;
        private Button b_Cancel;

        public GraphLayoutSelector()
        {
            this.InitializeComponent();
        }

        public string ChangeGraphColorButtonText
        {
            get { return this.b_GraphColor.Text; }
            set { this.b_GraphColor.Text = value; }
        }

        public string ChangeSymbolColorButtonText
        {
            get { return this.b_ShapeColor.Text; }
            set { this.b_ShapeColor.Text = value; }
        }

        public string ChangeLineWidthText
        {
            get { return this.lbl_LineWidth.Text; }
            set { this.lbl_LineWidth.Text = value; }
        }

        /// <summary>
        /// Linienfarbe; sie wird als Hintergrund ihres Knopfes gezeigt.
        /// </summary>
        public Color GraphColor
        {
            get { return this.b_GraphColor.BackColor; }
            set { this.b_GraphColor.BackColor = value; }
        }

        /// <summary>
        /// Symbolfarbe; sie wird als Hintergrund ihres Knopfes gezeigt.
        /// </summary>
        public Color ShapeColor
        {
            get { return this.b_ShapeColor.BackColor; }
            set { this.b_ShapeColor.BackColor = value; }
        }

        /// <summary>
        /// Linienbreite in Pixeln (1 bis 10).
        /// </summary>
        public decimal LineWidth
        {
            get { return this.nud_LineWidth.Value; }
            // NumericUpDown throws when Value is set outside Minimum..Maximum, so the value is
            // clamped first; with the range 1 to 10, 0 becomes 1 and 15 becomes 10.
            set { this.nud_LineWidth.Value = Math.Max(this.nud_LineWidth.Minimum, Math.Min(this.nud_LineWidth.Maximum, value)); }
        }

        private void b_Color_Click(object sender, EventArgs e)
        {
            Button b_Sender = (Button)sender;
            using (ColorDialog cd_Farbe = new ColorDialog())
            {
                cd_Farbe.Color = b_Sender.BackColor;
                // On Cancel the button keeps its color. A picked color is stored at once, even if
                // the whole dialog is later closed with Cancel, so callers check DialogResult
                // before reading GraphColor or ShapeColor.
                if (cd_Farbe.ShowDialog(this) == DialogResult.OK)
                {
                    b_Sender.BackColor = cd_Farbe.Color;
                }
            }
        }

        private void InitializeComponent()
        {
            this.b_GraphColor = new Button();
            this.b_ShapeColor = new Button();
            this.lbl_LineWidth = new Label();
            this.nud_LineWidth = new NumericUpDown();
            this.b_OK = new Button();
            this.b_Cancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.nud_LineWidth)).BeginInit();
            this.SuspendLayout();

            this.b_GraphColor.Location = new Point(12, 12);
            this.b_GraphColor.Size = new Size(200, 26);
            this.b_GraphColor.Name = "b_GraphColor";
            this.b_GraphColor.Text = "ChangeLineColor";
            this.b_GraphColor.Click += new EventHandler(this.b_Color_Click);

            this.b_ShapeColor.Location = new Point(12, 44);
            this.b_ShapeColor.Size = new Size(200, 26);
            this.b_ShapeColor.Name = "b_ShapeColor";
            this.b_ShapeColor.Text = "ChangeSymbolColor";
            this.b_ShapeColor.Click += new EventHandler(this.b_Color_Click);

            this.lbl_LineWidth.Location = new Point(12, 82);
            this.lbl_LineWidth.Size = new Size(130, 20);
            this.lbl_LineWidth.Name = "lbl_LineWidth";
            this.lbl_LineWidth.Text = "ChangeLineWidth";

            this.nud_LineWidth.Location = new Point(152, 80);
            this.nud_LineWidth.Size = new Size(60, 20);
            this.nud_LineWidth.Name = "nud_LineWidth";
            this.nud_LineWidth.Minimum = 1;
            this.nud_LineWidth.Maximum = 10;
            this.nud_LineWidth.Value = 1;

            this.b_OK.Location = new Point(12, 116);
            this.b_OK.Size = new Size(95, 26);
            this.b_OK.Name = "b_OK";
            this.b_OK.Text = "OK";
            this.b_OK.DialogResult = DialogResult.OK;

            this.b_Cancel.Location = new Point(117, 116);
            this.b_Cancel.Size = new Size(95, 26);
            this.b_Cancel.Name = "b_Cancel";
            this.b_Cancel.Text = "Cancel";
            this.b_Cancel.DialogResult = DialogResult.Cancel;

            this.AcceptButton = this.b_OK;
            this.CancelButton = this.b_Cancel;
            this.ClientSize = new Size(224, 154);
            this.Controls.AddRange(new Control[] { this.b_GraphColor, this.b_ShapeColor, this.lbl_LineWidth, this.nud_LineWidth, this.b_OK, this.b_Cancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "GraphLayoutSelector";
            this.Text = "ColorSelection";
            ((System.ComponentModel.ISupportInitialize)(this.nud_LineWidth)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
