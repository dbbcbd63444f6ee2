/*
 * Main MDI window state for a measuring application: properties that spread configuration (XML
 * label file path, language, settings, database file) to the navigation panel and to each open
 * child form of the known kinds, plus timers that feed shared global state. Most setters push
 * their value outward at once, so the order of assignment matters: XMLPath must be set before
 * XMLName, because XMLName is only accepted when the file exists under the current XMLPath. The
 * constructor loads settings from disk and restores the database path before the window is shown.
 * The status-strip fields start out null, and several setters check them so they can run then.
 * CPU-load readings adjust a shared update-interval counter that is handed to the module child
 * windows. A self-rescheduling timer publishes a rounded UTC timestamp to
 * ServiceTest.GlobalTimeStamp.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Security.Permissions;
using System.Security;
using NeedfulThings;
using C1.Win.C1Chart;
using EASYBUSCommands;
using EBS20MGlobals;
using MIDModulChild;
using ErrorLogging;
using EASYBUSFunctions;
using XML_Helper;
using DataCollector;
using ServiceTest;
using System.Data.SQLite;
using Timer = System.Windows.Forms.Timer;
using Functions = NeedfulThings.Functions;
using Conversions = NeedfulThings.Conversions;


namespace ProgrammGerüst
{
	/// <summary>
	/// Zusammenfassung für Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Win32 SendMessageW import, used together with the app-command constants below.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr SendMessageW(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
		/// <summary>
		/// App-command codes are already shifted into the high word, which is where WM_APPCOMMAND
		/// reads the command from lParam.
		/// </summary>
		private const int APPCOMMAND_VOLUME_MUTE = 0x80000;
		private const int APPCOMMAND_VOLUME_FULL = 0xA0000;
		private const int WM_APPCOMMAND = 0x319;
		/// <summary>
		/// Backing field for the configuration file path; it stays null until a file is picked or
		/// assigned.
		/// </summary>
		string priv_str_RF1VerzeichnisPfadUndDateiName;
		/// <summary>
		/// Path of the configuration XML file; the getter only returns once a file that exists on
		/// disk is known.
		/// </summary>
		public string VerzeichnisPfadUndDateiName
		{
			get
			{
				// Loops while no path is set or the stored file has vanished; cancelling the
				// dialog leaves the field unchanged, so the dialog opens again.
				while (priv_str_RF1VerzeichnisPfadUndDateiName == null || File.Exists(priv_str_RF1VerzeichnisPfadUndDateiName) == false)
				{
					OpenFileDialog z_Dialog = new OpenFileDialog();
					z_Dialog.CheckFileExists = true;
					z_Dialog.CheckPathExists = true;
					// Starts browsing in the user's personal documents folder.
					z_Dialog.InitialDirectory = SystemInfo.DirectoryPath.Personal;
					z_Dialog.Filter = "RF1-Konfiguration (*.XML)|*.XML";
					z_Dialog.Title = "Welvetor RF1";
					DialogResult z_DialogResult = z_Dialog.ShowDialog();

					if (z_DialogResult == DialogResult.OK)
					{
						// Only an OK result stores the chosen file; CheckFileExists makes the
						// dialog refuse names that do not exist.
						priv_str_RF1VerzeichnisPfadUndDateiName = z_Dialog.FileName;
					}
				}
				return priv_str_RF1VerzeichnisPfadUndDateiName;
			}
			// Paths that do not exist are silently ignored, so the previous value stays in place.
			set
			{
				if (File.Exists(value))
				{
					if (priv_str_RF1VerzeichnisPfadUndDateiName != value)
						priv_str_RF1VerzeichnisPfadUndDateiName = value;
					// The service test object gets the path only if it has already been created;
					// otherwise it receives nothing here.
					if (_st != null)
						_st.RF1VerzeichnisPfadUndDateiName = priv_str_RF1VerzeichnisPfadUndDateiName;
				}
			}
		}

		bool bAssistedMode = false;
		/// <summary>
		/// Benötigte Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip ms_MainMenu;
		private System.Windows.Forms.ToolStripMenuItem HM_Aufzeichnung;
		private System.Windows.Forms.ToolStripMenuItem HM_AufzeichnungStarten;
		private System.Windows.Forms.ToolStripMenuItem HM_AufzeichnungStoppen;
		private System.Windows.Forms.ToolStripMenuItem HM_AufzeichnungPausieren;
		private System.Windows.Forms.ToolStripMenuItem HM_Einstellungen;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenCOMPort;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenModuleAuswaehlen;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenDatenbank;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel tssl_Info;
		private System.Windows.Forms.ToolStripProgressBar tssp_ProgressBar;
		private System.Windows.Forms.ToolStripStatusLabel tssl_DataBaseInfo;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenDatenbankVerbindungTesten;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenDatenbankDatenbankLöschen;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenDatenbankDatenbankLeeren;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripComboBox cb_EinstellungenSprache;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenDrucker;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenFehlerliste;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenFehlerlisteAnzeigen;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenFehlerlisteLeeren;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenBericht;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenBerichtDiagramm;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenBerichtTabelle;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenBerichtFehlerliste;
		private System.Windows.Forms.ToolStripMenuItem HM_EinstellungenBerichtKommentare;
		private System.Windows.Forms.ToolStripMenuItem HM_Datei;
		private System.Windows.Forms.ToolStripMenuItem HM_DatenBankNeu;
		private System.Windows.Forms.ToolStripMenuItem HM_DatenBankAuswählen;
		private System.Windows.Forms.ToolStripMenuItem HM_DateiFehlerlisteDrucken;
		private System.Windows.Forms.ToolStripMenuItem HM_DatenBankInformationen;
		private System.Windows.Forms.ToolStripMenuItem HM_Hilfe;
		private System.Windows.Forms.ToolStripMenuItem HM_HelpSystemInformation;
		private System.Windows.Forms.ToolStripMenuItem HM_HelpQuestionMark;
		private System.Windows.Forms.ToolStripMenuItem HM_HelpShortReference;
		private System.Windows.Forms.ToolStripMenuItem HM_Ansicht;
		private System.Windows.Forms.ToolStripMenuItem HM_AnsichtNavigationsPanelAnzeigen;
		private System.Windows.Forms.ToolStripMenuItem HM_Fenster;
		private System.Windows.Forms.ToolStrip ts_ToolBar;
		private System.Windows.Forms.ToolStripButton tbb_NeueAufzeichnungStarten;
        private System.Windows.Forms.ToolStripButton tbb_AktuelleAufzeichnungUnterbrechen;
        private System.Windows.Forms.ToolStripButton tbb_AktuelleAufzeichnungStoppen;
		private System.Windows.Forms.ToolStripMenuItem HM_FensterUntereinander;
		private System.Windows.Forms.ToolStripMenuItem HM_FensterUnsichtbar;
		private System.Windows.Forms.ToolStripPanel toolStripPanel2;
		private SideNavigationPanel.SidePanel sp_NavigationPanel;
		private System.Windows.Forms.RichTextBox rtb_ErrorAndStatusMessages;
		private System.Windows.Forms.ToolStripComboBox cb_EinstellungenDatenbankTypAuswählen;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.Button b_PopulateChart;
		private Button b_PopulateDataGrid;
		private ToolStripMenuItem HM_ReportABugViaFile;
		private ToolStripMenuItem HM_ReportABugViaInternet;
		private Button button1;
		private OpenFileDialog OpenFileDialog;
		private SaveFileDialog SaveFileDialog;
		private ToolStripMenuItem HM_Tools;
		private ToolStripMenuItem HM_ToolsDataViewer;
		private ToolStripMenuItem HM_EinstellungenProgramm;
		private ToolStripMenuItem HM_UserManual;
		private ToolStripMenuItem HM_AnsichtTabellenAnsicht;
		private Panel panel1;
        private Splitter splitter1;
        private ToolStripMenuItem HM_DateiBeenden;
        private ToolStripMenuItem HM_Sprache;
        private ToolStripMenuItem HM_SpracheEnglisch;
        private ToolStripMenuItem HM_SpracheDeutsch;
        private ToolStripProgressBar tssp_CPULoad;
        private ToolStripStatusLabel tssl_CPULastUndUpdateZyklus;
        private ToolStripStatusLabel tssl_DataBaseValues;
        private Splitter splitter2;
        private ToolStripMenuItem HM_SpracheTschechisch;


		/// <summary>
		/// Raised through Functions.RaiseEvent with (this, new state) whenever Initialized actually
		/// changes.
		/// </summary>
		public event EventHandler evh_InitializingFinished;

		bool b_Initialized = false;
		public bool Initialized
		{
			get
			{
				return b_Initialized;
			}
			set
			{
				// Only a real change fires the event, so assigning the same value twice notifies
				// listeners once.
				if (b_Initialized != value)
				{
					b_Initialized = value;
					Functions.RaiseEvent(evh_InitializingFinished, new object[] { this, b_Initialized });
				}
			}
		}

		bool priv_b_ShowCPUWarning;
		/// <summary>
		/// Write-only trigger: assigning true hides the main window, shows a localized modal
		/// message, then shows the window again.
		/// </summary>
		bool ShowCPUWarning
		{
			set
			{
				if (priv_b_ShowCPUWarning != value)
				{
					if (value)
					{
						Visible = false;

                        string str_Text = "";
                        // The message text is looked up in the XML label file under the current
                        // language; it comes back through the out parameter.
                        XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "CPULoadCriticalCloseWindowsOrLowerCycleTime", SystemLanguage.ToString(), out str_Text);

						MessageBox.Show(str_Text, "EBS 20M", MessageBoxButtons.OK);
						// The flag is reset to false after the box closes, so every later
						// assignment of true shows the warning again.
						priv_b_ShowCPUWarning = false;

						Visible = true;
					}
				}
			}
		}

        /// <summary>
        /// Previous CPU reading and an adaptive update-interval counter, which starts at 1 and is
        /// kept between 1 and 50 below.
        /// </summary>
        short LetzteCPULastInProzent = 0;
        short UpdateIntervalIncreaseCounter = 1;
		/// <summary>
		/// Feeds a CPU load percentage into the progress bar and adjusts the children's update
		/// interval based on load and trend.
		/// </summary>
		public short CPULastInProzent
		{
			set
			{
				// A repeated identical reading skips the adjustment, but the label and the
				// last-value field below are still refreshed.
				if(tssp_CPULoad.Value != value)
				{
					tssp_CPULoad.Value = value;
					// Above 75 percent, and only while load is rising, the counter grows by one.
					// Example: last reading 70, new reading 80 raises the counter from 1 to 2, and
					// each module child gets UpdateInterval = 2.
					if(value > 75)
					{
						if(LetzteCPULastInProzent < value)
						{
							UpdateIntervalIncreaseCounter++;
							// The counter is capped at 50; only once it sits at the cap can the
							// warning fire.
							if(UpdateIntervalIncreaseCounter >= 50)
							{
								UpdateIntervalIncreaseCounter = 50;
								// The warning needs two consecutive high readings, for example
								// last 96 and now 98; last 90 and now 98 does not trigger it.
								if(LetzteCPULastInProzent >= 95 && value >= 97)
								{
									ShowCPUWarning = true;
								}
							}
							// Only MDIModulAnischt children receive the new interval; other child
							// kinds are left alone.
							foreach (Form z_ChildForm in MdiChildren)
							{
								if (z_ChildForm is MDIModulAnischt)
								{
									MDIModulAnischt z_MIDModulChild = (MDIModulAnischt)z_ChildForm;
									z_MIDModulChild.UpdateInterval = UpdateIntervalIncreaseCounter;
								}
							}
						}
					}
					else if(value <= 55)
					{
						// At or below 55 percent and falling, the counter shrinks by one with a
						// floor of 1. Readings from 56 to 75 leave the counter untouched.
						if(value < LetzteCPULastInProzent)
						{
							UpdateIntervalIncreaseCounter--;
							if(UpdateIntervalIncreaseCounter <= 0)
							{
								UpdateIntervalIncreaseCounter = 1;
							}
							foreach (Form z_ChildForm in MdiChildren)
							{
								if (z_ChildForm is MDIModulAnischt)
								{
									MDIModulAnischt z_MIDModulChild = (MDIModulAnischt)z_ChildForm;
									z_MIDModulChild.UpdateInterval = UpdateIntervalIncreaseCounter;
								}
							}
						}
					}

				}
                // Stored after the comparison so the next call compares against this reading.
                LetzteCPULastInProzent = value;
                string strTextAusXMLDatei;
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "CPULastDisplay", SystemLanguage.ToString(), out strTextAusXMLDatei);

                // The XML label is a format string: {0} is the load and {1} is the current
                // counter.
                tssl_CPULastUndUpdateZyklus.Text = String.Format(strTextAusXMLDatei, value, UpdateIntervalIncreaseCounter);

            }
		}


        /// <summary>
        /// The getter reads the global module count. Assigning any value rebuilds the window title
        /// and passes Globals.ModuleCount, not the assigned value, to the navigation panel.
        /// </summary>
        public short MaximumModuleCount
        {
            get
            {
                return EBS20MGlobals.Globals.ModuleCount;
            }
            set
            {
                // The title is reset to the executing assembly's name before any suffix is added,
                // so repeated assignments do not stack suffixes.
                this.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

                FileVersionInfo fileVersionInfo = NeedfulThings.SystemInfo.GetFileInfoFromMainProgramm();

                // A non-zero fourth (private) file version component marks the build as beta in
                // the title.
                if (fileVersionInfo.FilePrivatePart > 0)
                {
                    this.Text += " Beta Version!";
                }

                // The navigation panel may not exist yet when this runs, hence the null check.
                if (sp_NavigationPanel != null)
                {
                    sp_NavigationPanel.MaximumModuleCount = EBS20MGlobals.Globals.ModuleCount;
                }
            }
        }

        /// <summary>
        /// Write-only switch for the window's control box and its close button; reading this.Handle
        /// here forces the window handle to be created.
        /// </summary>
        bool priv_b_ShowCloseButton
        {
            set
            {
                ControlBox = value;
                if(value)
                    Functions.EnableXButton(this.Handle);
                else
                    Functions.DisableXButton(this.Handle);
            }
        }

  
		/// <summary>
		/// Reads the network MAC address as a string; a lookup failure is logged to the event log
		/// instead of being thrown.
		/// </summary>
		static string priv_str_MACAddress
		{
			get
			{
				string z_MACAddressInStringFormat = "";
				try
				{
					z_MACAddressInStringFormat = Networking.GetMACAddress();
				}
				catch (Exception ex)
				{
					StackTrace st = new StackTrace(true);
					// Frame 0 is this getter itself; the file name and line number are only filled
					// when debug symbols are available.
					string str_Error = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
					EventLogging.WriteEventLog(str_Error + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);

					// The fixed literal here is returned so callers still get a string after a
					// failed lookup.
					z_MACAddressInStringFormat = "00-00-00-00-00-00"; 
				}

				return z_MACAddressInStringFormat;
			}
		}

        string ProgrammSettingsPathAndFile
        {
            get
            {
                return priv_str_ProgramSettingsPathAndFile;
            }
            set
            {
                priv_str_ProgramSettingsPathAndFile = value;
            }
        }

        /// <summary>
        /// Both fields are read and written through the properties below; the constructor sets the
        /// initial values.
        /// </summary>
        string priv_str_DataBaseName;
        string priv_str_ProgramSettingsPathAndFile;
        /// <summary>
        /// Database file path. An existing file with full file access granted is taken, written
        /// back to settings and shown in the status bar. A missing file, once the form is
        /// initialized, hands over to the new-file menu handler instead.
        /// </summary>
        string DataBaseName
        {
            get
            {
                return priv_str_DataBaseName;
            }
            set
            {
                if (File.Exists(value))
                {
                    // Requires full file access (read, write, append, path discovery) on the file
                    // before the path is accepted.
                    FileIOPermission z_FileIOPermission = new FileIOPermission(FileIOPermissionAccess.AllAccess, value);
                    if (SecurityManager.IsGranted(z_FileIOPermission))
                    {
                        priv_str_DataBaseName = value;
                        // Settings are only rewritten and saved to XML when the path differs,
                        // which avoids a disk write on every assignment.
                        if (Settings.GeneralSettings.DataBaseNameAndPath != value)
                        {
                            Settings.GeneralSettings.DataBaseNameAndPath = value;
                            Settings.StoreDataInXMLFile();
                        }
                        // The label is null while the constructor runs, so the status text is only
                        // updated once the controls exist.
                        if (tssl_DataBaseInfo != null)
                        {
                            tssl_DataBaseInfo.Text = "";
                            // The database type prefix is shown only when a data collector exists.
                            if (DatenSammler != null)
                                tssl_DataBaseInfo.Text += DatenSammler.DataBaseType.ToString() + " ";
                            tssl_DataBaseInfo.Text += priv_str_DataBaseName;
                            tssl_DataBaseInfo.Visible = true;
                        }
                    }
                }
                else if (Initialized)
                    HM_DateiNeu_Click(null, null);
            }
        }

        EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] ModuleTags = null;
        cl_MeasuredValues[] MeasuredValues = null;
        cl_MeasuredValues[] LastMeasuredValue = null;
        cl_ComPortSettings ComPorts = null;
        cl_EBS20MSettings priv_Settings = null;
        /// <summary>
        /// Settings object shared with child windows; the value must not be null, because the
        /// setter reads its GeneralSettings right away.
        /// </summary>
        cl_EBS20MSettings Settings
        {
            get
            {
                return priv_Settings;
            }
            set
            {
                priv_Settings = value;
                // The CPU label and bar are shown or hidden together according to ShowCPULoad, and
                // only once the status strip exists.
                if (tssl_CPULastUndUpdateZyklus != null)
                {
                    if (Settings.GeneralSettings.ShowCPULoad != true)
                    {
                        tssl_CPULastUndUpdateZyklus.Visible = false;
                        tssp_CPULoad.Visible = false;
                    }
                    else
                    {
                        tssl_CPULastUndUpdateZyklus.Visible = true;
                        tssp_CPULoad.Visible = true;
                    }
                }
                // Module and data-viewer children receive the same settings instance, so later
                // changes to it are seen by them as well.
                foreach (Form z_ChildForm in MdiChildren)
                {
                    if (z_ChildForm is MDIModulAnischt)
                    {
                        MDIModulAnischt z_MIDModulChild = (MDIModulAnischt)z_ChildForm;
                        z_MIDModulChild.Settings = value;
                    }
                    else if (z_ChildForm is DataViewer)
                    {
                        DataViewer r_DataViewer = (DataViewer)z_ChildForm;
                        r_DataViewer.Settings = value;
                    }
                }
                // If the configured database file is missing, the current database name is cleared
                // rather than kept; an existing but inaccessible file leaves it as it was.
                if (File.Exists(priv_Settings.GeneralSettings.DataBaseNameAndPath))
                {
                    FileIOPermission z_FileIOPermission = new FileIOPermission(FileIOPermissionAccess.AllAccess, priv_Settings.GeneralSettings.DataBaseNameAndPath);
                    if (SecurityManager.IsGranted(z_FileIOPermission))
                    {
                        DataBaseName = priv_Settings.GeneralSettings.DataBaseNameAndPath;
                    }
                }
                else
                    priv_str_DataBaseName = null;

                // EBB output support is passed on only when the service test object has been
                // created.
                if (_st != null)
                    _st.EnableEBBOutSupport = priv_Settings.GeneralSettings.EBBOutSupport;
            }
        }

        /// <summary>
        /// Service test object; every use in this code checks it for null first.
        /// </summary>
        ServiceTest.ServiceTest _st = null;

        DataCollector.DataBase DatenSammler = null;
        DataCollector.Service[] DatenDammlerDienst = null;

        System.DateTime ExpirationDate = new DateTime(2010, 9, 1, 0, 0, 0);

        string str_XMLPath = "";
        string str_XMLName = "";
        string str_IconPath = "";
        /// <summary>
        /// Plain concatenation, which relies on XMLPath ending in a backslash, as the XMLPath
        /// setter ensures.
        /// </summary>
        string XMLPathAndFileName
        {
            get
            {
                return str_XMLPath + str_XMLName;
            }
        }
        bool priv_RecordingIsRunning = false;
        /// <summary>
        /// Setting this also updates the navigation panel, so the panel must already exist.
        /// </summary>
        bool RecordIsRunning
        {
            get
            {
                return priv_RecordingIsRunning;
            }
            set
            {
                priv_RecordingIsRunning = value;
                sp_NavigationPanel.IsRecordRunning = value;
            }
        }

        /// <summary>
        /// Goes through the XMLPath setter, so the new path is also pushed to the panel and the
        /// children.
        /// </summary>
        string GetXMLPath()
        {
            XMLPath = SystemInfo.CurrentDirectory + @"\XML";
            return XMLPath;
        }

        /// <summary>
        /// Builds the Icons folder path from the current directory; the IconPath setter adds the
        /// trailing backslash.
        /// </summary>
        string GetIconPath()
        {
            IconPath = SystemInfo.CurrentDirectory + @"\Icons";
            return IconPath;
        }

        /// <summary>
        /// Folder of the XML label files. Setting it updates the navigation panel, each known child
        /// kind and the database connection with the combined path, language and settings.
        /// </summary>
        public string XMLPath
        {
            get
            {
                return str_XMLPath;
            }
            set
            {
                // Keeps only the last character for the check. Example: "C:\App\XML" ends in "L",
                // so a backslash is appended. An empty value makes Remove throw, so callers must
                // pass a non-empty path.
                if (value.Remove(0, value.Length - 1) != @"\")
                    value += @"\";
                str_XMLPath = value;
                sp_NavigationPanel.XMLPathAndFileName = XMLPathAndFileName;
                foreach (Form z_ChildForm in MdiChildren)
                {
                    if (z_ChildForm is MDIModulAnischt)
                    {
                        MDIModulAnischt z_MIDModulChild = (MDIModulAnischt)z_ChildForm;
                        z_MIDModulChild.XMLPathAndFileName = XMLPathAndFileName;
                        z_MIDModulChild.SystemLanguage = SystemLanguage;
                        z_MIDModulChild.Settings = Settings;
                    }
                    else if (z_ChildForm is ModulÜbersicht2)
                    {
                        ModulÜbersicht2 z_ModulÜbersicht = (ModulÜbersicht2)z_ChildForm;
                        z_ModulÜbersicht.XMLPathAndFileName = XMLPathAndFileName;
                        z_ModulÜbersicht.SystemLanguage = SystemLanguage;
                    }
                    else if (z_ChildForm is DataViewer)
                    {
                        DataViewer r_DataViewer = (DataViewer)z_ChildForm;
                        r_DataViewer.XMLPathAndFileName = XMLPathAndFileName;
                        r_DataViewer.SystemLanguage = SystemLanguage;
                        r_DataViewer.Settings = Settings;
                    }
                }
                // The static database connection class also reads labels from the same XML file.
                UniversalDataBaseConnection.UniversalDataBaseConnection.XMLPathAndFileName = XMLPathAndFileName;
            }
        }

        /// <summary>
        /// File name of the XML label file inside XMLPath.
        /// </summary>
        public string XMLName
        {
            get
            {
                return str_XMLName;
            }
            set
            {
                // A name is only accepted when the file exists under the current XMLPath;
                // otherwise the old name and the child windows stay unchanged.
                if (File.Exists(XMLPath + value))
                {
                    str_XMLName = value;
                    sp_NavigationPanel.XMLPathAndFileName = XMLPathAndFileName;
                    foreach (Form z_ChildForm in MdiChildren)
                    {
                        if (z_ChildForm is MDIModulAnischt)
                        {
                            MDIModulAnischt z_MIDModulChild = (MDIModulAnischt)z_ChildForm;
                            z_MIDModulChild.XMLPathAndFileName = XMLPathAndFileName;
                            z_MIDModulChild.SystemLanguage = SystemLanguage;
                            z_MIDModulChild.Settings = Settings;
                        }
                        else if (z_ChildForm is ModulÜbersicht2)
                        {
                            ModulÜbersicht2 z_ModulÜbersicht = (ModulÜbersicht2)z_ChildForm;
                            z_ModulÜbersicht.XMLPathAndFileName = XMLPathAndFileName;
                            z_ModulÜbersicht.SystemLanguage = SystemLanguage;
                        }
                        else if (z_ChildForm is DataViewer)
                        {
                            DataViewer r_DataViewer = (DataViewer)z_ChildForm;
                            r_DataViewer.XMLPathAndFileName = XMLPathAndFileName;
                            r_DataViewer.SystemLanguage = SystemLanguage;
                            r_DataViewer.Settings = Settings;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Icon folder path, normalized to end in a backslash the same way as XMLPath.
        /// </summary>
        public string IconPath
        {
            get
            {
                return str_IconPath;
            }
            set
            {
                if (value.Remove(0, value.Length - 1) != @"\")
                    value += @"\";
                str_IconPath = value;
            }
        }

        EASYBUSCommands.Sprache ecs_Language;
        /// <summary>
        /// Language setter: pushes the language to the database connection, command layer, error
        /// report and navigation panel, updates the menu checks and switches the thread cultures.
        /// </summary>
        public EASYBUSCommands.Sprache SystemLanguage
        {
            get
            {
                return ecs_Language;
            }
            set
            {
                UniversalDataBaseConnection.UniversalDataBaseConnection.SystemLanguage = value;
                EASYBUSCommands.SystemInformation.SystemLanguage = value;
                EASYBUSFunctions.ErrorReport.LanguageNameInEnglish = value.ToString();
                ecs_Language = value;

                // The handlers are detached while the Checked flags are set in code, so these
                // programmatic changes do not fire the language click handlers again.
                HM_SpracheDeutsch.CheckedChanged -= new EventHandler(HM_SpracheDeutsch_Click);
                HM_SpracheEnglisch.CheckedChanged -= new EventHandler(HM_SpracheEnglisch_Click);
                HM_SpracheDeutsch.Checked = value == Sprache.Deutsch;
                HM_SpracheEnglisch.Checked = value == Sprache.Englisch;
                HM_SpracheDeutsch.CheckedChanged += new EventHandler(HM_SpracheDeutsch_Click);
                HM_SpracheEnglisch.CheckedChanged += new EventHandler(HM_SpracheEnglisch_Click);

                sp_NavigationPanel.SystemLanguage = SystemLanguage;

                // The initial de-DE value is overwritten by every branch of the switch below.
                CultureInfo z_CultureInfo = CultureInfo.GetCultureInfo("de-DE");
                switch (SystemLanguage)
                {
                    case Sprache.Tschechisch:
                        z_CultureInfo = CultureInfo.GetCultureInfo("cs-CZ");
                        break;
                    case Sprache.Französisch:
                        z_CultureInfo = CultureInfo.GetCultureInfo("fr-FR");
                        break;
                    case Sprache.Deutsch:
                        z_CultureInfo = CultureInfo.GetCultureInfo("de-DE");
                        break;
                    case Sprache.Italienisch:
                        z_CultureInfo = CultureInfo.GetCultureInfo("it-IT");
                        break;
                    // English and any language without its own case fall back to en-GB.
                    case Sprache.Englisch:
                    default:
                        z_CultureInfo = CultureInfo.GetCultureInfo("en-GB");
                        break;
                }
                // Only the current (UI) thread's culture changes, which affects number and date
                // formatting and resource lookup from here on.
                Thread.CurrentThread.CurrentCulture = z_CultureInfo;
                Thread.CurrentThread.CurrentUICulture = z_CultureInfo;
            }
        }

        Timer _MeasuringTimer = new Timer();
        /// <summary>
        /// AutoResetEvent created non-signalled; a single Set releases one waiting thread and then
        /// resets.
        /// </summary>
        EventWaitHandle wh_WaitUntilValuesAreUpdated = new AutoResetEvent(false);

        public Timer AssemblyLoadTimer;
        public Timer GlobalTimeStampTimer;

        int RowLimit = 500;
        long MesswertenTabellenIndex = 0;

        DateTime privdtLastAlarmCheck = DateTime.UtcNow;
        /// <summary>
        /// Minimal cycle time read by the global timestamp timer; it is TimeSpan.Zero until
        /// assigned, which makes the timer use 500 ms and whole-second rounding.
        /// </summary>
        TimeSpan privtsMinimalCycleTime;

        bool b_Debug = false;
        bool ZeitBegrenzungAktiv = false;
        bool Expired = false;
        bool WillExpireSoon = false;
        bool SoundAlarm = false;

        bool b_C1ChartInitialized = false;
        string[] TextMessages = new string[] { };

        DataBaseConnection.GetLastMeasuringValueInBackground GetLastMeasuringValueBackgroundWorker = null;

        bool RecordWasStoppedGetLastValues = false;

        Timer priv_tmr_GarbageRemoval;
        bool priv_b_DataViewerIsOpen = false;

        ArrayList priv_ArrayOfFilesToDelete = new ArrayList();
        
        bool priv_EnhancedErrorLogging = false;

        private MIDModulChild.ModulÜbersicht2 ModulÜbersicht;

        int[] _i32_ModuleIDNumber;
        StreamWriter StreamWriter = null;

		/// <summary>
		/// Starts the timestamp timer, sets a default database path, loads the stored settings,
		/// restores the database path and window placement, and registers application-level
		/// handlers.
		/// </summary>
		public Form1()
		{
			GlobalTimeStampTimer = new Timer();
			// The first tick comes after 100 ms; the tick handler then sets the real interval.
			GlobalTimeStampTimer.Interval = 100;
			GlobalTimeStampTimer.Tick += new EventHandler(GlobalTimeStampTimer_Tick);
			GlobalTimeStampTimer.Start();

			// Default database is a .db3 file named after the entry assembly in the personal
			// folder; the Settings assignment below can clear it when the configured file is
			// missing.
			priv_str_DataBaseName = SystemInfo.DirectoryPath.Personal + @"\" + System.Reflection.Assembly.GetEntryAssembly().GetName().Name + ".db3";
			priv_str_ProgramSettingsPathAndFile = EBS20MGlobals.Globals.ApplicationPath + "ProgramSettings.XML";
            

			ErrorLogging.EventLogging.RegisterApplication();
			
			Size = new Size(834, 718);

			// Runs the Settings setter before any controls exist, so its status-strip and
			// child-window steps have nothing to update.
			Settings = new cl_EBS20MSettings();
			Application.DoEvents();

			// Settings are loaded after the assignment, so the database path check is repeated
			// here with the loaded values.
			Settings.LoadDataFromXMLFile();
			if (File.Exists(Settings.GeneralSettings.DataBaseNameAndPath))
			{
				FileIOPermission z_FileIOPermission = new FileIOPermission(FileIOPermissionAccess.AllAccess, Settings.GeneralSettings.DataBaseNameAndPath);
				if (SecurityManager.IsGranted(z_FileIOPermission))
				{
					DataBaseName = Settings.GeneralSettings.DataBaseNameAndPath;
				}
			}
			else
				priv_str_DataBaseName = null;

			// DoEvents lets pending window messages run during this lengthy construction.
			Application.DoEvents();

			// Stored window size, position and state replace the hard-coded size set above.
			this.Size = Settings.WindowPreferences.Size;
			this.Location = Settings.WindowPreferences.Location;
			this.WindowState = Settings.WindowPreferences.FormWindowState;

			// Event for background working methods during an idle state
			Application.Idle += new EventHandler(Application_Idle);
			// Handlers for thread exit and application exit are attached here, once per form
			// instance.
			Application.ThreadExit += new EventHandler(Application_ThreadExit);
			Application.ApplicationExit += new EventHandler(Application_ApplicationExit);

			Application.DoEvents();
		}

        /// <summary>
        /// Publishes a UTC timestamp rounded to a grid that fits the minimal cycle time, then
        /// reschedules itself with that cycle time as its interval.
        /// </summary>
        void GlobalTimeStampTimer_Tick(object sender, EventArgs e)
        {
            DateTime dtTimeStamp = Conversions.RoundTo500MilliSecondsInterval(DateTime.UtcNow);
            // Interval in milliseconds taken from the cycle time, with a lower bound of 500 ms
            // applied below.
            int i32_Interval = (int)(((TimeSpan)privtsMinimalCycleTime).TotalMilliseconds);

            if (i32_Interval < 500)
                i32_Interval = 500;

            // Stopping before changing Interval and starting again restarts the countdown with the
            // new interval.
            GlobalTimeStampTimer.Stop();

            double d_Rest = (((TimeSpan)privtsMinimalCycleTime).TotalMilliseconds);
            d_Rest = d_Rest % 500f;

            try
            {
                // The rounding grid follows the cycle time. A fractional cycle such as 2.5 s gives
                // a 500 ms grid; whole seconds give 1 s below 5 s, 5 s below 10 s, 10 s below 60
                // s, and minutes otherwise. Example: a 30 s cycle gives a 10-second grid.
                if (((TimeSpan)privtsMinimalCycleTime).TotalSeconds % 1 < 1
                    && ((TimeSpan)privtsMinimalCycleTime).TotalSeconds % 1 != 0)
                    dtTimeStamp = Conversions.RoundTo500MilliSecondsInterval(DateTime.UtcNow);
                else if (((TimeSpan)privtsMinimalCycleTime).TotalSeconds < 5)
                    dtTimeStamp = Conversions.RoundToSecondsInterval(DateTime.UtcNow);
                else if (((TimeSpan)privtsMinimalCycleTime).TotalSeconds < 10)
                    dtTimeStamp = Conversions.RoundToFiveSecondsInterval(DateTime.UtcNow);
                else if (((TimeSpan)privtsMinimalCycleTime).TotalSeconds < 60)
                    dtTimeStamp = Conversions.RoundTo10SecondsInterval(DateTime.UtcNow);
                else
                    dtTimeStamp = Conversions.RoundToMinutesInterval(DateTime.UtcNow);
            }
            catch (Exception)
            {
            }
            
            // If rounding threw, the swallowed exception leaves the 500 ms-rounded value from the
            // start of the method, so a timestamp is still published.
            ServiceTest.ServiceTest.GlobalTimeStamp = dtTimeStamp;

            // Example: a 3 s cycle makes the next tick come in 3000 ms, while a zero cycle uses
            // 500 ms.
            GlobalTimeStampTimer.Interval = i32_Interval;
            GlobalTimeStampTimer.Start();
        }
    }
}
