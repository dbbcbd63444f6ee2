/*
 * Shows the modules of a recording as read-only grid rows and rebuilds the whole table whenever
 * the label file, the language or the module array changes. Column captions and the window title
 * are looked up in the XML label file in the current language. Each row shows the module name, ID,
 * type, address, the measurement type with its unit, and either the value with its status text or,
 * on an error code, only the error text.
 */
using System;
using System.Data;
using System.Windows.Forms;
using EASYBUSCommands;
using static EBS20MGlobals.EASYBUSNavigationPanel;
using XML_Helper;

namespace MIDModulChild
{
    /// <summary>
    /// MDI-Fenster mit der Tabelle der Module der laufenden Aufzeichnung: Bezeichnung, ID-Nummer,
    /// Typ, Adresse, Messart mit Einheit und der letzte Messwert mit Zeit und Status. Das Hauptfenster
    /// übergibt die Module über MyTag, nach jedem Lesen der Messwerte neu.
    /// </summary>
    public class ModulÜbersicht2 : Form
    {
        private string priv_str_XMLPathAndFileName;
        private string priv_str_IconPathAndFileName;
        private Sprache priv_SystemLanguage;
        /// <summary>
        /// Starts as an empty array, so a FillTable run before MyTag is set yields a table with
        /// column headers only.
        /// </summary>
        private cl_Tag[] priv_MyTag = new cl_Tag[0];
        private DataGridView dgv_Module;

        public ModulÜbersicht2()
        {
            this.InitializeComponent();
        }

        public string XMLPathAndFileName
        {
            get { return this.priv_str_XMLPathAndFileName; }
            set
            {
                this.priv_str_XMLPathAndFileName = value;
                // Every setter here rebuilds the table, so setting the path and then the language
                // builds it twice.
                this.FillTable();
            }
        }

        public Sprache SystemLanguage
        {
            get { return this.priv_SystemLanguage; }
            set
            {
                this.priv_SystemLanguage = value;
                this.FillTable();
            }
        }

        public string IconPathAndFileName
        {
            get { return this.priv_str_IconPathAndFileName; }
            set { this.priv_str_IconPathAndFileName = value; }
        }

        /// <summary>
        /// Die Module der Aufzeichnung; jedes Setzen baut die Tabelle neu auf.
        /// </summary>
        public cl_Tag[] MyTag
        {
            get { return this.priv_MyTag; }
            set
            {
                // Null is turned into an empty array so FillTable can loop without a null check on
                // the array.
                this.priv_MyTag = value ?? new cl_Tag[0];
                this.FillTable();
            }
        }

        /// <summary>
        /// Without a label file the key itself is the caption; with one, the out parameter replaces
        /// the key with whatever the XML lookup returns.
        /// </summary>
        private string GetLabel(string param_str_Key)
        {
            string str_Label = param_str_Key;
            if (this.priv_str_XMLPathAndFileName != null)
            {
                XML_Helper_Functions.GetLabelFromXMLFile(this.priv_str_XMLPathAndFileName, param_str_Key, this.priv_SystemLanguage.ToString(), out str_Label);
            }
            return str_Label;
        }

        private void FillTable()
        {
            DataTable dt_Module = new DataTable();
            // The order of these keys must match the order of the values passed to Rows.Add below.
            foreach (string str_Key in new string[] { "ModulBezeichner", "IDNummer", "ModulTyp", "Adresse", "AnzeigeMessart", "Messwert", "Status" })
            {
                dt_Module.Columns.Add(this.GetLabel(str_Key));
            }
            foreach (cl_Tag tag in this.priv_MyTag)
            {
                // Null entries in the array are skipped instead of producing an empty row.
                if (tag == null)
                {
                    continue;
                }
                cl_Tag.cl_ModuleProperties mp = tag.ModuleProperties;
                string str_Messart = EASYBUSFunctions.Functions.GetMeasurmentString(mp.AnzeigeMessArt, this.priv_SystemLanguage);
                string str_Einheit = EASYBUSFunctions.Functions.GetUnitString(mp.AnzeigeMessEinheit, this.priv_SystemLanguage);
                string str_Wert = "";
                string str_Status = "";
                // Der aktuelle Wert, den die Aufzeichnung am Modul ablegt
                if (mp.ErrorCode != 0)
                {
                    // On an error the value cell stays empty; FloatValue is passed along because,
                    // for the NaN code, the value selects which special value's text is shown.
                    str_Status = ManagedEASYBus.EASYBusFehlerMeldungen.SprachAusgabe.Texte((ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen)mp.ErrorCode, mp.FloatValue);
                }
                else
                {
                    str_Wert = EASYBUSFunctions.Conversions.GetMeasuringValueAsString(mp.FloatValue, mp.AnzeigeDecimalPointPosition);
                    // Status bits are only turned into text when there is no error and at least
                    // one bit is set.
                    if (mp.StatusCode != 0)
                    {
                        str_Status = ManagedEASYBus.EASYBusStatusFlags.SprachAusgabe.Texte(mp.StatusCode);
                    }
                }
                // The unit is appended in brackets only when it is not empty, e.g. type "X" with
                // unit "Y" gives "X [Y]".
                dt_Module.Rows.Add(mp.ModuleName,
                                   EASYBUSFunctions.Conversions.GetIDNumberAsString((int)mp.IDNumber),
                                   mp.ModuleType,
                                   mp.Address.ToString(),
                                   (str_Einheit != "") ? str_Messart + " [" + str_Einheit + "]" : str_Messart,
                                   str_Wert,
                                   str_Status);
            }
            // A new DataTable replaces the data source on each run, so the grid's columns are
            // regenerated with the current captions.
            this.dgv_Module.DataSource = dt_Module;
            this.Text = this.GetLabel("Modul");
        }

        private void InitializeComponent()
        {
            this.dgv_Module = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Module)).BeginInit();
            this.SuspendLayout();
            this.dgv_Module.Dock = DockStyle.Fill;
            this.dgv_Module.Name = "dgv_Module";
            this.dgv_Module.ReadOnly = true;
            this.dgv_Module.AllowUserToAddRows = false;
            this.dgv_Module.AllowUserToDeleteRows = false;
            this.dgv_Module.RowHeadersVisible = false;
            this.dgv_Module.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.Controls.Add(this.dgv_Module);
            this.ClientSize = new System.Drawing.Size(700, 250);
            this.Name = "ModulÜbersicht2";
            this.ShowIcon = false;
            this.Text = "ModulÜbersicht";
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Module)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
