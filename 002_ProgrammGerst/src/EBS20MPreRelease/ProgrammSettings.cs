/*
 * Settings dialog that edits a cl_EBS20MSettings object in place: assigning Settings copies its
 * CSV, security and general values into the designer's controls, and each control's change handler
 * writes the new value straight back into that same object, so nothing is committed on OK and the
 * caller reads the edited values through Settings. Captions and tooltips come from an XML label
 * file in the chosen language, and switching authentication on or off requires a PasswordCheck
 * dialog to return OK. A key press on the tab control with a particular modifier combination
 * reveals hidden checkboxes and turns on the EBBOut option.
 */
using System;
using System.Windows.Forms;

using EBS20MGlobals;
using EASYBUSCommands;
using XML_Helper;
using NeedfulThings;

namespace EBS20MPreRelease
{
    public partial class ProgrammSettings : Form
    {
        /// <summary>
        /// Receives the same value as priv_Settings in the Settings setter; nothing else in this
        /// class reads it.
        /// </summary>
        cl_EBS20MSettings priv_old_Settings;
        cl_EBS20MSettings priv_Settings;

        /// <summary>
        /// Language whose name, via ToString, selects the label variant in the XML file.
        /// </summary>
        Sprache ecs_Language;
        /// <summary>
        /// Path of the XML label file; while it is null, NameStaticLabels does nothing.
        /// </summary>
        string XMLPathAndFileName;

        /// <summary>
        /// Holds up to five key strings; AddNewPressedKeyString replaces it with an empty array
        /// each time it fills.
        /// </summary>
        private string[] priv_str_ArrayPressedKeys = new string[5];
        private int priv_i32_PressedKeyIndex;

        /// <summary>
        /// The handlers below dereference Settings without null checks, so it must be assigned
        /// before the user can change any control.
        /// </summary>
        public cl_EBS20MSettings Settings
        {
            get
            {
                return priv_Settings;
            }
            set
            {
                priv_Settings = value;

                priv_old_Settings = value;

                // Handlers are detached while the controls are filled, because setting Checked or
                // Text raises the change events; otherwise each would write back into the
                // settings, and cb_UseAuthentification_CheckedChanged could open the password
                // dialog during loading.
                UnregisterEvents();

                tb_StringSeperator.Text = priv_Settings.CSV.TextSeperator;
                tb_RowSeperator.Text = priv_Settings.CSV.SeperatorString;
                cb_DataReduction.Checked = priv_Settings.CSV.DataReduction;

                cb_UseAuthentification.Checked = Settings.Security.UseAuthentification;
                cb_UseSameTableAfterRestart.Checked = Settings.Security.UseSameTableNumberAfterRestart;
                cb_StoreUserActionsInDatabase.Checked = Settings.Security.StoreUserActionsInDatabase;

                cb_UseAlarmHorn.Checked = Settings.GeneralSettings.UseAlarmHorn;
                cb_ShowProcessLoad.Checked = Settings.GeneralSettings.ShowCPULoad;


                cb_UseWindowsTimeFormat.Checked = Settings.CSV.UseWindowsTimeFormat;

                // The EBBOut checkbox is shown only when EnableEBBOutSupport is set; otherwise it
                // is forced unchecked and hidden, whatever EBBOutSupport holds.
                if (Settings.GeneralSettings.EnableEBBOutSupport == true)
                {
                    cb_EBBOutSupport.Checked = Settings.GeneralSettings.EBBOutSupport;
                    cb_EBBOutSupport.Visible = true;
                }
                else
                {
                    cb_EBBOutSupport.Checked = false;
                    cb_EBBOutSupport.Visible = false;
                }

                // With the Windows time format the example shows the current UTC time as an OLE
                // Automation date, a day count with fraction; otherwise the system format with
                // ".ffff" removed is used, so a format like "HH:mm:ss.ffff" shows as "HH:mm:ss".
                if (cb_UseWindowsTimeFormat.Checked == true)
                    l_TimeFormatExample.Text = DateTime.UtcNow.ToOADate().ToString();
                else
                    l_TimeFormatExample.Text = DateTime.UtcNow.ToString(SystemInfo.GetDateTimeFormat.Replace(".ffff", ""));

                // Reattached only after all controls hold the loaded values, so later changes come
                // from the user or from the key handler.
                RegisterEvents();
            }
        }
        /// <summary>
        /// Each handler removed here must match one in RegisterEvents; a handler left attached
        /// would fire during the Settings setter and during the revert in
        /// cb_UseAuthentification_CheckedChanged.
        /// </summary>
        private void UnregisterEvents()
        {
            this.cb_DataReduction.CheckedChanged -= new System.EventHandler(this.cb_DataReduction_CheckedChanged);
            this.tb_RowSeperator.TextChanged -= new System.EventHandler(this.tb_RowSeperator_TextChanged);
            this.tb_StringSeperator.TextChanged -= new System.EventHandler(this.tb_StringSeperator_TextChanged);
            this.cb_StoreUserActionsInDatabase.CheckedChanged -= new System.EventHandler(this.cb_StoreUserActionsInDatabase_CheckedChanged);
            this.cb_UseSameTableAfterRestart.CheckedChanged -= new System.EventHandler(this.cb_UseSameTableAfterRestart_CheckedChanged);
            this.cb_UseAuthentification.CheckedChanged -= new System.EventHandler(this.cb_UseAuthentification_CheckedChanged);
            this.cb_UseAlarmHorn.CheckedChanged -= new System.EventHandler(this.cb_UseAlarmHorn_CheckedChanged);
            this.cb_UseWindowsTimeFormat.CheckedChanged -= new System.EventHandler(this.cb_UseWindowsTimeFormat_CheckedChanged);
            this.cb_ShowProcessLoad.CheckedChanged -= new System.EventHandler(this.cb_ShowProcessLoad_CheckedChanged);
            this.cb_EBBOutSupport.CheckedChanged -= new System.EventHandler(this.cb_EBBOutSupport_CheckedChanged);
        }
        private void RegisterEvents()
        {
            this.cb_DataReduction.CheckedChanged += new System.EventHandler(this.cb_DataReduction_CheckedChanged);
            this.tb_RowSeperator.TextChanged += new System.EventHandler(this.tb_RowSeperator_TextChanged);
            this.tb_StringSeperator.TextChanged += new System.EventHandler(this.tb_StringSeperator_TextChanged);
            this.cb_StoreUserActionsInDatabase.CheckedChanged += new System.EventHandler(this.cb_StoreUserActionsInDatabase_CheckedChanged);
            this.cb_UseSameTableAfterRestart.CheckedChanged += new System.EventHandler(this.cb_UseSameTableAfterRestart_CheckedChanged);
            this.cb_UseAuthentification.CheckedChanged += new System.EventHandler(this.cb_UseAuthentification_CheckedChanged);
            this.cb_UseAlarmHorn.CheckedChanged += new System.EventHandler(this.cb_UseAlarmHorn_CheckedChanged);
            this.cb_UseWindowsTimeFormat.CheckedChanged += new System.EventHandler(this.cb_UseWindowsTimeFormat_CheckedChanged);
            this.cb_ShowProcessLoad.CheckedChanged += new System.EventHandler(this.cb_ShowProcessLoad_CheckedChanged);
            this.cb_EBBOutSupport.CheckedChanged += new System.EventHandler(this.cb_EBBOutSupport_CheckedChanged);
        }

        /// <summary>
        /// Setting the language relabels the form at once, so XMLFile has to be set first for the
        /// labels to load.
        /// </summary>
        public Sprache SystemLanguage
        {
            get
            {
                return ecs_Language;
            }
            set
            {
                ecs_Language = value;

                NameStaticLabels();
            }
        }

        public string XMLFile
        {
            set
            {
                XMLPathAndFileName = value;
            }
        }

        private void InitializeComponents()
        {
        }

        /// <summary>
        /// Each call reads the captions and tooltips for the current language from the XML file and
        /// creates a new ToolTip that holds them.
        /// </summary>
        private void NameStaticLabels()
        {
            string temp_StaticLabel;

            // In the constructor the path is still null, so the designer's placeholder texts stay
            // until XMLFile and then SystemLanguage are set.
            if(XMLPathAndFileName != null)
            {
                XML_Helper_Functions.GetLabelFromXMLFile( XMLPathAndFileName, "UseSameTableAfterProgrammRestart", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.cb_UseSameTableAfterRestart.Text = temp_StaticLabel;

                XML_Helper_Functions.GetLabelFromXMLFile( XMLPathAndFileName, "StoreUserActionsInDataBase", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.cb_StoreUserActionsInDatabase.Text = temp_StaticLabel;

                XML_Helper_Functions.GetLabelFromXMLFile( XMLPathAndFileName, "UseAuthentification", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.cb_UseAuthentification.Text = temp_StaticLabel;

                XML_Helper_Functions.GetLabelFromXMLFile( XMLPathAndFileName, "DataReduction", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.cb_DataReduction.Text = temp_StaticLabel;

                XML_Helper_Functions.GetLabelFromXMLFile( XMLPathAndFileName, "ColumnSeperator", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.ls_RowSeperator.Text = temp_StaticLabel;

                XML_Helper_Functions.GetLabelFromXMLFile( XMLPathAndFileName, "StringSeperator", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.ls_StringSeperator.Text = temp_StaticLabel;
                
                XML_Helper_Functions.GetLabelFromXMLFile( XMLPathAndFileName, "UseAlarmHorn", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.cb_UseAlarmHorn.Text = temp_StaticLabel;

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "WindowsTimeFormat", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.cb_UseWindowsTimeFormat.Text = temp_StaticLabel;

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ShowProcessLoad", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.cb_ShowProcessLoad.Text = temp_StaticLabel;

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "EnableEBBOutSupport", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.cb_EBBOutSupport.Text = temp_StaticLabel;

                ToolTip MyToolTipp = new ToolTip();

                // Delays are in milliseconds: a tip stays 5 s, appears after 1 s, and 0.5 s passes
                // when moving between controls.
                MyToolTipp.AutoPopDelay = 5000;
                MyToolTipp.InitialDelay = 1000;
                MyToolTipp.ReshowDelay = 500;
                MyToolTipp.ShowAlways = true; // Display a ToolTip even if the parent form is inactive.

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ToolTipUseSameTableAfterProgrammRestart", this.SystemLanguage.ToString(), out temp_StaticLabel);
                MyToolTipp.SetToolTip(cb_UseSameTableAfterRestart, temp_StaticLabel);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ToolTipStoreUserActionsInDataBase", this.SystemLanguage.ToString(), out temp_StaticLabel);
                MyToolTipp.SetToolTip(cb_StoreUserActionsInDatabase, temp_StaticLabel);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ToolTipUseAuthentification", this.SystemLanguage.ToString(), out temp_StaticLabel);
                MyToolTipp.SetToolTip(cb_UseAuthentification, temp_StaticLabel);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ToolTipDataReduction", this.SystemLanguage.ToString(), out temp_StaticLabel);
                MyToolTipp.SetToolTip(cb_DataReduction, temp_StaticLabel);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ToolTipRowSeperator", this.SystemLanguage.ToString(), out temp_StaticLabel);
                // The row separator tip goes on both the text box and its label, so hovering
                // either shows it; the string separator below is handled the same way.
                MyToolTipp.SetToolTip(tb_RowSeperator, temp_StaticLabel);
                MyToolTipp.SetToolTip(ls_RowSeperator, temp_StaticLabel);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ToolTipStringSeperator", this.SystemLanguage.ToString(), out temp_StaticLabel);
                MyToolTipp.SetToolTip(tb_StringSeperator, temp_StaticLabel);
                MyToolTipp.SetToolTip(ls_StringSeperator, temp_StaticLabel);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ToolTipUseAlarmHorn", this.SystemLanguage.ToString(), out temp_StaticLabel);
                MyToolTipp.SetToolTip(cb_UseAlarmHorn, temp_StaticLabel);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ShowProcessLoadToolTip", this.SystemLanguage.ToString(), out temp_StaticLabel);
                MyToolTipp.SetToolTip(cb_ShowProcessLoad, temp_StaticLabel);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "EnableEBBOutSupportToolTip", this.SystemLanguage.ToString(), out temp_StaticLabel);
                MyToolTipp.SetToolTip(cb_EBBOutSupport, temp_StaticLabel);

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "FileExport", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.tp_ExportSettings.Text = temp_StaticLabel;

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "SecuritySettings", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.tp_SecuritySettings.Text = temp_StaticLabel;

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ProgrammSettings", this.SystemLanguage.ToString(), out temp_StaticLabel);
                this.Text = temp_StaticLabel;
                              
            }
        }


        #region init
        /// <summary>
        /// Settings is not assigned here, so the checkbox is still unchecked when the example label
        /// is filled and the formatted branch applies.
        /// </summary>
        public ProgrammSettings()
        {
            InitializeComponent();
            InitializeComponents();
            
            NameStaticLabels();

            if (cb_UseWindowsTimeFormat.Checked == true)
                l_TimeFormatExample.Text = DateTime.UtcNow.ToOADate().ToString();
            else
                l_TimeFormatExample.Text = DateTime.UtcNow.ToString(SystemInfo.GetDateTimeFormat);
        }
        #endregion init

        /// <summary>
        /// Each keystroke stores the box's current text, so an emptied box leaves an empty
        /// separator in the settings.
        /// </summary>
        private void tb_RowSeperator_TextChanged(object sender, EventArgs e)
        {
            Settings.CSV.SeperatorString = this.tb_RowSeperator.Text;
        }

        private void tb_StringSeperator_TextChanged(object sender, EventArgs e)
        {
            Settings.CSV.TextSeperator = this.tb_StringSeperator.Text;
        }

        private void cb_DataReduction_CheckedChanged(object sender, EventArgs e)
        {
            Settings.CSV.DataReduction = this.cb_DataReduction.Checked;
        }

        private void cb_UseAlarmHorn_CheckedChanged(object sender, EventArgs e)
        {
            Settings.GeneralSettings.UseAlarmHorn = this.cb_UseAlarmHorn.Checked;
        }

        private void cb_ShowProcessLoad_CheckedChanged(object sender, EventArgs e)
        {
            Settings.GeneralSettings.ShowCPULoad = this.cb_ShowProcessLoad.Checked;
        }

        /// <summary>
        /// Setting DialogResult closes a form shown with ShowDialog; the edits already sit in
        /// Settings, so the caller needs no further step to keep them.
        /// </summary>
        private void b_OK_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Compares the stored setting with the new checkbox state: a change in either direction
        /// needs the password dialog, and a cancelled dialog restores both the checkbox and the
        /// setting to the old state.
        /// </summary>
        private void cb_UseAuthentification_CheckedChanged(object sender, EventArgs e)
        {
            bool SaveSettings;

            // Detached so that resetting Checked on a cancelled dialog does not re-enter this
            // handler and open a second password dialog.
            UnregisterEvents();
            
            SaveSettings = true;

            // Nur wenn der gegenteilige Zustand vorhanden ist wird der Dialog angezeigt
            if( Settings.Security.UseAuthentification == true && this.cb_UseAuthentification.Checked == false ) // gewollte Deaktivierung
            {
                PasswordCheck MyPasswordCheck = new PasswordCheck(SystemLanguage, XMLPathAndFileName);
                DialogResult MyPWdResult;
                MyPWdResult = MyPasswordCheck.ShowDialog();
                if (MyPWdResult == DialogResult.OK)
                {
                }
                else
                {
                    // Cancelled disable: for example stored true, box unchecked, dialog not OK, so
                    // the box is rechecked and the setting stays true.
                    SaveSettings = false;
                    this.cb_UseAuthentification.Checked = true;
                    Settings.Security.UseAuthentification = true;
                }
            }
            else if (Settings.Security.UseAuthentification == false && this.cb_UseAuthentification.Checked) // gewollte Aktivierung
            {
                PasswordCheck MyPasswordCheck = new PasswordCheck(SystemLanguage, XMLPathAndFileName);
                DialogResult MyPWdResult;
                MyPWdResult = MyPasswordCheck.ShowDialog();
                if (MyPWdResult == DialogResult.OK)
                {
                }
                else
                {
                    SaveSettings = false;
                    this.cb_UseAuthentification.Checked = false;
                    Settings.Security.UseAuthentification = false;
                }
            }

            // Im Erfolgsfall.
            if (SaveSettings == true)
            {
                // Reached when the dialog returned OK, or when box and setting already agreed, in
                // which case the same value is written again.
                Settings.Security.UseAuthentification = this.cb_UseAuthentification.Checked;
            }

            RegisterEvents();
        }

        private void cb_UseSameTableAfterRestart_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Security.UseSameTableNumberAfterRestart = this.cb_UseSameTableAfterRestart.Checked;
        }

        private void cb_StoreUserActionsInDatabase_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Security.StoreUserActionsInDatabase = this.cb_StoreUserActionsInDatabase.Checked;
        }

        private void cb_UseWindowsTimeFormat_CheckedChanged(object sender, EventArgs e)
        {
            Settings.CSV.UseWindowsTimeFormat = this.cb_UseWindowsTimeFormat.Checked;

            if (cb_UseWindowsTimeFormat.Checked == true)
                l_TimeFormatExample.Text = DateTime.UtcNow.ToOADate().ToString();
            else
                l_TimeFormatExample.Text = DateTime.UtcNow.ToString(SystemInfo.GetDateTimeFormat);
        }

        /// <summary>
        /// While EnableEBBOutSupport is false, any change is overridden: the stored value becomes
        /// false and the box is hidden again.
        /// </summary>
        private void cb_EBBOutSupport_CheckedChanged(object sender, EventArgs e)
        {
            if (Settings.GeneralSettings.EnableEBBOutSupport == true)
            {
                Settings.GeneralSettings.EBBOutSupport = this.cb_EBBOutSupport.Checked;
            }
            else
            {
                Settings.GeneralSettings.EBBOutSupport = false;
                this.cb_EBBOutSupport.Visible = false;
            }
        }

        /// <summary>
        /// Stores the key at the current index and advances; when the fifth slot is filled the
        /// index returns to 0 and a new empty array replaces the old one, so entries never wrap
        /// over older ones.
        /// </summary>
        private void AddNewPressedKeyString(string param_str_PressedKey)
        {
            priv_str_ArrayPressedKeys[priv_i32_PressedKeyIndex] = param_str_PressedKey;
            priv_i32_PressedKeyIndex++;

            if (priv_i32_PressedKeyIndex >= priv_str_ArrayPressedKeys.Length)
            {
                priv_i32_PressedKeyIndex = 0;
                priv_str_ArrayPressedKeys = new string[5];
            }
        }

        /// <summary>
        /// Only fires while the tab control has focus.
        /// </summary>
        private void tc_Settings_KeyDown(object sender, KeyEventArgs e)
        {
            // True when an odd number of modifiers is held: exactly one of Shift, Alt or Control,
            // or all three. With no modifier, (true == true) == false gives false, so a plain A
            // does nothing.
            if ((e.Shift == e.Alt) == e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.A:
                        {
                            cb_DataReduction.Visible = true;
                            cb_EBBOutSupport.Visible = true;
                            cb_ShowProcessLoad.Visible = true;
                            cb_UseAlarmHorn.Visible = true;
                            cb_UseAuthentification.Visible = true;
                            cb_UseSameTableAfterRestart.Visible = true;
                            cb_UseWindowsTimeFormat.Visible = true;

                            // Enabling EBBOut support here makes later changes to cb_EBBOutSupport
                            // be stored instead of being forced to false and hidden by its
                            // handler.
                            this.Settings.GeneralSettings.EnableEBBOutSupport = true;

                            break;
                        }
                }
            }
        }
    }
}
