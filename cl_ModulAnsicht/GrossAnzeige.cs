/*
 * A user control that shows one module's current value in large type, with its unit, the module
 * name and, when set, the alarm and display limits. Whenever the value text, the label size, the
 * zoom factor or the visible labels change, ResizePanel picks a font size from the value label's
 * height, width and text length. Limits are kept as strings, and any change to them, to the
 * language file or to the language rebuilds the limit labels. Set the language before ModuleTag,
 * because the unit text is looked up in the language current at that moment.
 */
namespace cl_ModulAnsicht
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using XML_Helper;

    /// <summary>
    /// Große Anzeige des aktuellen Messwerts eines Moduls: Modulname, Wert mit Einheit, Alarm- und
    /// Anzeigegrenzen. Im Fehlerzustand wird der Wert rot hinterlegt. uc_ModulAnsicht setzt Wert und
    /// Fehlerzustand bei jedem neuen Messwert; Einheit und Grenzen kommen aus dem ModuleTag.
    /// </summary>
    public class GrossAnzeige : UserControl
    {
        /// <summary>
        /// Marks an alarm or display limit that is not set; a limit pair is shown only when neither
        /// of its two values equals it.
        /// </summary>
        private const double NichtGesetzt = -999999.999999;

        private string priv_XMLPathAndFileName;
        private EASYBUSCommands.Sprache priv_SystemLanguage;
        private EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag priv_Tag;
        private bool priv_b_ErrorState;
        private float priv_sng_LabelFactor = 1f;
        private string priv_str_MinAlarm = "";
        private string priv_str_MaxAlarm = "";
        private string priv_str_MinDisplay = "";
        private string priv_str_MaxDisplay = "";

        private Label lbl_Modul;
        private Label lbl_Wert;
        private Label lbl_Einheit;
        private Label lbl_Alarm;
        private Label lbl_Bereich;

        public GrossAnzeige()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Die Anzeige meldet sich bei keinem Ereignis an; es gibt nichts abzumelden.
        /// </summary>
        public void UnregisterEvents()
        {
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
        /// Modul der Anzeige; ein null-Wert wird ignoriert. Übernimmt Kennung, Einheit, Alarm- und Anzeigegrenzen.
        /// </summary>
        public EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ModuleTag
        {
            get { return this.priv_Tag; }
            set
            {
                if (value == null)
                {
                    return;
                }
                this.priv_Tag = value;
                EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag.cl_ModuleProperties mp = value.ModuleProperties;
                // The identification gets " - " and the module name appended only when the name is
                // not empty.
                this.lbl_Modul.Text = mp.GetFullIdentification() + ((mp.ModuleName != "") ? " - " + mp.ModuleName : "");
                this.DisplayUnit = EASYBUSFunctions.Functions.GetUnitString(mp.AnzeigeMessEinheit, this.priv_SystemLanguage);
                // Only a complete pair is taken over; if either limit is unset, the alarm strings
                // from an earlier module stay as they were. The display range below follows the
                // same rule.
                if ((mp.MinAlarm != NichtGesetzt) && (mp.MaxAlarm != NichtGesetzt))
                {
                    this.MinAlarm = mp.MinAlarm.ToString();
                    this.MaxAlarm = mp.MaxAlarm.ToString();
                }
                if ((mp.MinDisplayRange != NichtGesetzt) && (mp.MaxDisplayRange != NichtGesetzt))
                {
                    this.MinDisplay = mp.MinDisplayRange.ToString();
                    this.MaxDisplay = mp.MaxDisplayRange.ToString();
                }
            }
        }

        public string DisplayValue
        {
            get { return this.lbl_Wert.Text; }
            set
            {
                this.lbl_Wert.Text = value;
                this.ResizePanel();
            }
        }

        public string DisplayUnit
        {
            get { return this.lbl_Einheit.Text; }
            set { this.lbl_Einheit.Text = value; }
        }

        /// <summary>
        /// Im Fehlerzustand wird der Wert weiß auf rot gezeigt.
        /// </summary>
        public bool ErrorState
        {
            get { return this.priv_b_ErrorState; }
            set
            {
                this.priv_b_ErrorState = value;
                this.lbl_Wert.BackColor = value ? Color.Red : Color.Transparent;
                this.lbl_Wert.ForeColor = value ? Color.White : Color.Black;
            }
        }

        public string MinAlarm
        {
            set
            {
                this.priv_str_MinAlarm = value;
                this.NameStaticLabels();
            }
        }

        public string MaxAlarm
        {
            set
            {
                this.priv_str_MaxAlarm = value;
                this.NameStaticLabels();
            }
        }

        public string MinDisplay
        {
            set
            {
                this.priv_str_MinDisplay = value;
                this.NameStaticLabels();
            }
        }

        public string MaxDisplay
        {
            set
            {
                this.priv_str_MaxDisplay = value;
                this.NameStaticLabels();
            }
        }

        /// <summary>
        /// Zeigt Modul, Wert, Einheit, Alarm- und Anzeigegrenzen.
        /// </summary>
        public void ShowAllLabels()
        {
            this.ShowLabels(true, true, true);
        }

        /// <summary>
        /// Zeigt nur Wert und Einheit.
        /// </summary>
        public void ShowOnlyValueLabels()
        {
            this.ShowLabels(false, false, false);
        }

        /// <summary>
        /// Zeigt Modul, Wert und Einheit.
        /// </summary>
        public void ShowMinimalLabels()
        {
            this.ShowLabels(true, false, false);
        }

        /// <summary>
        /// Vergrößert den Wert um 10 %; nach dem Doppelten beginnt es wieder bei der Grundgröße.
        /// </summary>
        public void IncreaseLabel()
        {
            // The factor steps through 1, 1.1, 1.21 ... 1.949, then reaches 2.144 on the eighth
            // call; since that is at least 2, the ninth call goes back to 1.
            this.priv_sng_LabelFactor = (this.priv_sng_LabelFactor >= 2f) ? 1f : this.priv_sng_LabelFactor * 1.1f;
            this.ResizePanel();
        }

        /// <summary>
        /// Passt die Schrift des Werts an die Größe der Anzeige an.
        /// </summary>
        public void ResizePanel()
        {
            // At least four characters are assumed so that a short value like "5" is not drawn
            // enormous. Example: a label 200 px wide and 100 px high showing "123.45" gives 50
            // from the height and 200 * 1.3 / 6 ≈ 43.3 from the width, so 43.3 px at factor 1,
            // never below 8 px.
            int i32_Zeichen = Math.Max(4, this.lbl_Wert.Text.Length);
            float sng_Hoehe = this.lbl_Wert.Height * 0.5f;
            float sng_Breite = this.lbl_Wert.Width * 1.3f / i32_Zeichen;
            float sng_Groesse = Math.Max(8f, Math.Min(sng_Hoehe, sng_Breite) * this.priv_sng_LabelFactor);
            // The font is replaced only when the size moves by more than half a pixel, so small
            // resizes do not create a new Font each time.
            if (Math.Abs(this.lbl_Wert.Font.Size - sng_Groesse) > 0.5f)
            {
                this.lbl_Wert.Font = new Font(this.Font.FontFamily, sng_Groesse, FontStyle.Bold, GraphicsUnit.Pixel);
            }
        }

        private void ShowLabels(bool param_b_Modul, bool param_b_Alarm, bool param_b_Bereich)
        {
            this.lbl_Modul.Visible = param_b_Modul;
            this.lbl_Alarm.Visible = param_b_Alarm;
            this.lbl_Bereich.Visible = param_b_Bereich;
            this.ResizePanel();
        }

        private string GetLabel(string param_str_Key)
        {
            // Without a language file the key itself is shown as text; with one, the looked-up
            // text replaces it.
            string str_Rueckgabe = param_str_Key;
            if (this.priv_XMLPathAndFileName != null)
            {
                XML_Helper_Functions.GetLabelFromXMLFile(this.priv_XMLPathAndFileName, param_str_Key, this.priv_SystemLanguage.ToString(), out str_Rueckgabe);
            }
            return str_Rueckgabe;
        }

        private void NameStaticLabels()
        {
            // With limits 0 and 100 the alarm line reads "<MinAlarm text>: 0   <MaxAlarm text>:
            // 100" and the range line "0 ... 100"; a line stays empty only while both of its
            // strings are empty.
            this.lbl_Alarm.Text = (this.priv_str_MinAlarm == "" && this.priv_str_MaxAlarm == "") ? ""
                : this.GetLabel("MinAlarm") + ": " + this.priv_str_MinAlarm + "   " + this.GetLabel("MaxAlarm") + ": " + this.priv_str_MaxAlarm;
            this.lbl_Bereich.Text = (this.priv_str_MinDisplay == "" && this.priv_str_MaxDisplay == "") ? ""
                : this.priv_str_MinDisplay + " ... " + this.priv_str_MaxDisplay;
        }

        /// <summary>
        /// Keeps the font matched when docking resizes the value label, for example when the
        /// control is resized or the top or bottom labels are shown or hidden.
        /// </summary>
        private void lbl_Wert_SizeChanged(object sender, EventArgs e)
        {
            this.ResizePanel();
        }

        /// <summary>
        /// WinForms docks controls in reverse order of addition, so lbl_Modul (added last) takes
        /// the top, lbl_Alarm and then lbl_Bereich stack at the bottom, lbl_Einheit takes the right
        /// edge, and lbl_Wert, added first, fills what remains; changing the Add order changes this
        /// layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_Modul = new Label();
            this.lbl_Wert = new Label();
            this.lbl_Einheit = new Label();
            this.lbl_Alarm = new Label();
            this.lbl_Bereich = new Label();
            this.SuspendLayout();

            this.lbl_Modul.Dock = DockStyle.Top;
            this.lbl_Modul.Height = 22;
            this.lbl_Modul.Name = "lbl_Modul";
            this.lbl_Modul.TextAlign = ContentAlignment.MiddleLeft;

            this.lbl_Einheit.Dock = DockStyle.Right;
            this.lbl_Einheit.Width = 70;
            this.lbl_Einheit.Name = "lbl_Einheit";
            this.lbl_Einheit.Font = new Font(this.Font.FontFamily, 14f, FontStyle.Bold);
            this.lbl_Einheit.TextAlign = ContentAlignment.MiddleLeft;

            this.lbl_Alarm.Dock = DockStyle.Bottom;
            this.lbl_Alarm.Height = 20;
            this.lbl_Alarm.Name = "lbl_Alarm";

            this.lbl_Bereich.Dock = DockStyle.Bottom;
            this.lbl_Bereich.Height = 20;
            this.lbl_Bereich.Name = "lbl_Bereich";

            this.lbl_Wert.Dock = DockStyle.Fill;
            this.lbl_Wert.Name = "lbl_Wert";
            this.lbl_Wert.Text = "";
            this.lbl_Wert.TextAlign = ContentAlignment.MiddleRight;
            this.lbl_Wert.SizeChanged += new EventHandler(this.lbl_Wert_SizeChanged);

            this.Controls.Add(this.lbl_Wert);
            this.Controls.Add(this.lbl_Einheit);
            this.Controls.Add(this.lbl_Bereich);
            this.Controls.Add(this.lbl_Alarm);
            this.Controls.Add(this.lbl_Modul);
            this.Name = "GrossAnzeige";
            this.Size = new Size(300, 200);
            this.ResumeLayout(false);
        }
    }
}
