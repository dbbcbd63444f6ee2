/*
 * A modal dialog for the graph's axis ranges: minimum and maximum of Y, of Y2 when YAxisText names
 * two axes, and of the time axis. Callers write start values through the properties, which clamp
 * them to what each control accepts, and read them back after OK. The Auto button does not close
 * the dialog; it sets AutoRange to false and raises evh_DisableUserAxisScale so that the receiver
 * can write the automatically found limits back into the fields. Only the title, the time label
 * and the Cancel text come from the language file.
 */
namespace ModulAnsicht
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using XML_Helper;

    /// <summary>
    /// Dialog zur Skalierung der Grafik: Bereich der Y-Achse, der Y2-Achse (nur wenn zwei Achsen
    /// angezeigt werden) und der Zeitachse. Der Knopf "Auto" meldet evh_DisableUserAxisScale (Sender
    /// object[] { Dialog }); der Empfänger trägt die automatisch ermittelten Grenzen in den Dialog ein.
    /// </summary>
    public class SkalierungsAuswahl : Form
    {
        private string priv_XMLPathAndFileName;
        private EASYBUSCommands.Sprache priv_SystemLanguage;
        /// <summary>
        /// Starts true for each new dialog; only the Auto button changes it, and nothing here sets
        /// it back.
        /// </summary>
        private bool priv_b_AutoRange = true;

        private Label lbl_Y;
        private Label lbl_Y2;
        private Label lbl_Zeit;
        private NumericUpDown nud_MinY;
        private NumericUpDown nud_MaxY;
        private NumericUpDown nud_MinY2;
        private NumericUpDown nud_MaxY2;
        private DateTimePicker dtp_MinTime;
        private DateTimePicker dtp_MaxTime;
        private Button b_Auto;
        private Button b_OK;
        private Button b_Cancel;

        /// <summary>
        /// Wird vom Knopf "Auto" ausgelöst.
        /// </summary>
        public event EventHandler evh_DisableUserAxisScale;

        public SkalierungsAuswahl()
        {
            this.InitializeComponent();
        }

        public string XMLPathAndFileName
        {
            get { return this.priv_XMLPathAndFileName; }
            set
            {
                this.priv_XMLPathAndFileName = value;
                this.NameStaticLabels();
            }
        }

        public EASYBUSCommands.Sprache SystemLanguage
        {
            get { return this.priv_SystemLanguage; }
            set
            {
                this.priv_SystemLanguage = value;
                this.NameStaticLabels();
            }
        }

        /// <summary>
        /// Beschriftung der angezeigten Y-Achsen; mit zwei Einträgen wird auch die Y2-Achse angeboten.
        /// </summary>
        public string[] YAxisText
        {
            set
            {
                // An empty array leaves the names "Y" and "Y2"; with one entry the Y2 fields are
                // disabled, with two or more they are enabled and extra entries are ignored.
                this.lbl_Y.Text = (value.Length > 0) ? value[0] : "Y";
                this.lbl_Y2.Text = (value.Length > 1) ? value[1] : "Y2";
                this.nud_MinY2.Enabled = this.nud_MaxY2.Enabled = (value.Length > 1);
            }
        }

        public double MinYValue
        {
            get { return (double)this.nud_MinY.Value; }
            set { SetValue(this.nud_MinY, value); }
        }

        public double MaxYValue
        {
            get { return (double)this.nud_MaxY.Value; }
            set { SetValue(this.nud_MaxY, value); }
        }

        public double MinY2Value
        {
            get { return (double)this.nud_MinY2.Value; }
            set { SetValue(this.nud_MinY2, value); }
        }

        public double MaxY2Value
        {
            get { return (double)this.nud_MaxY2.Value; }
            set { SetValue(this.nud_MaxY2, value); }
        }

        public DateTime MinTimeValue
        {
            get { return this.dtp_MinTime.Value; }
            set { SetValue(this.dtp_MinTime, value); }
        }

        public DateTime MaxTimeValue
        {
            get { return this.dtp_MaxTime.Value; }
            set { SetValue(this.dtp_MaxTime, value); }
        }

        /// <summary>
        /// True, solange der eingetragene Bereich fest bleiben soll; der Knopf "Auto" setzt es auf false,
        /// damit die Grafik ihre Achsen wieder selbst anpasst.
        /// </summary>
        public bool AutoRange
        {
            get { return this.priv_b_AutoRange; }
        }

        private static void SetValue(NumericUpDown param_nud, double param_dbl_Value)
        {
            // NaN is skipped and the field keeps its value, because casting NaN to decimal throws
            // an OverflowException.
            if (double.IsNaN(param_dbl_Value))
            {
                return;
            }
            // Out-of-range values are clamped instead of throwing: with the limits of
            // ±1,000,000,000 from NewValueField, 2e9 becomes 1e9.
            param_nud.Value = (decimal)Math.Max((double)param_nud.Minimum, Math.Min((double)param_nud.Maximum, param_dbl_Value));
        }

        private static void SetValue(DateTimePicker param_dtp, DateTime param_dt_Value)
        {
            // DateTimePicker throws for values outside MinDate..MaxDate, so DateTime.MinValue, for
            // example, is raised to MinDate.
            if (param_dt_Value < param_dtp.MinDate)
            {
                param_dt_Value = param_dtp.MinDate;
            }
            if (param_dt_Value > param_dtp.MaxDate)
            {
                param_dt_Value = param_dtp.MaxDate;
            }
            param_dtp.Value = param_dt_Value;
        }

        private void NameStaticLabels()
        {
            // Without a language file the texts from InitializeComponent stay; the Y labels are
            // not touched here since YAxisText sets them.
            if (this.priv_XMLPathAndFileName == null)
            {
                return;
            }
            string str_Rueckgabe;
            XML_Helper_Functions.GetLabelFromXMLFile(this.priv_XMLPathAndFileName, "tsmi_DropDownMenu_Scale", this.priv_SystemLanguage.ToString(), out str_Rueckgabe);
            this.Text = str_Rueckgabe;
            XML_Helper_Functions.GetLabelFromXMLFile(this.priv_XMLPathAndFileName, "Zeit", this.priv_SystemLanguage.ToString(), out str_Rueckgabe);
            this.lbl_Zeit.Text = str_Rueckgabe;
            XML_Helper_Functions.GetLabelFromXMLFile(this.priv_XMLPathAndFileName, "Cancel", this.priv_SystemLanguage.ToString(), out str_Rueckgabe);
            this.b_Cancel.Text = str_Rueckgabe;
        }

        private void b_Auto_Click(object sender, EventArgs e)
        {
            // The flag is cleared before the event is raised, so a receiver that reads AutoRange
            // already sees false.
            this.priv_b_AutoRange = false;
            NeedfulThings.Functions.RaiseEvent(this.evh_DisableUserAxisScale, new object[] { this });
        }

        /// <summary>
        /// All four value fields share these settings: three decimal places and a range of
        /// ±1,000,000,000, which also bounds what SetValue can store.
        /// </summary>
        private NumericUpDown NewValueField(int param_i32_X, int param_i32_Y)
        {
            NumericUpDown nud = new NumericUpDown();
            nud.Location = new Point(param_i32_X, param_i32_Y);
            nud.Size = new Size(110, 20);
            nud.DecimalPlaces = 3;
            nud.Minimum = -1000000000;
            nud.Maximum = 1000000000;
            return nud;
        }

        /// <summary>
        /// The date pickers show seconds through the custom format; Auto has no DialogResult, so
        /// clicking it leaves the dialog open.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.lbl_Y = new Label { Location = new Point(12, 14), Size = new Size(150, 20), Text = "Y" };
            this.nud_MinY = this.NewValueField(170, 12);
            this.nud_MaxY = this.NewValueField(290, 12);
            this.lbl_Y2 = new Label { Location = new Point(12, 44), Size = new Size(150, 20), Text = "Y2" };
            this.nud_MinY2 = this.NewValueField(170, 42);
            this.nud_MaxY2 = this.NewValueField(290, 42);
            this.lbl_Zeit = new Label { Location = new Point(12, 74), Size = new Size(150, 20), Text = "Zeit" };
            this.dtp_MinTime = new DateTimePicker { Location = new Point(170, 72), Size = new Size(110, 20), Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm:ss" };
            this.dtp_MaxTime = new DateTimePicker { Location = new Point(290, 72), Size = new Size(110, 20), Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm:ss" };
            this.b_Auto = new Button { Location = new Point(12, 110), Size = new Size(90, 26), Text = "Auto", Name = "b_Auto" };
            this.b_Auto.Click += new EventHandler(this.b_Auto_Click);
            this.b_OK = new Button { Location = new Point(210, 110), Size = new Size(90, 26), Text = "OK", Name = "b_OK", DialogResult = DialogResult.OK };
            this.b_Cancel = new Button { Location = new Point(310, 110), Size = new Size(90, 26), Text = "Cancel", Name = "b_Cancel", DialogResult = DialogResult.Cancel };

            this.AcceptButton = this.b_OK;
            this.CancelButton = this.b_Cancel;
            this.ClientSize = new Size(412, 148);
            this.Controls.AddRange(new Control[] { this.lbl_Y, this.nud_MinY, this.nud_MaxY, this.lbl_Y2, this.nud_MinY2, this.nud_MaxY2,
                this.lbl_Zeit, this.dtp_MinTime, this.dtp_MaxTime, this.b_Auto, this.b_OK, this.b_Cancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "SkalierungsAuswahl";
            this.Text = "SkalierungsAuswahl";
            this.ResumeLayout(false);
        }
    }
}
