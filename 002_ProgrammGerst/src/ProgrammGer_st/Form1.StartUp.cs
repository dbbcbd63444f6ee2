/*
 * Runs the main form's startup and keeps its small settings file. StartUp collects machine
 * identity values, each with its own fallback, then clears the message box and fills the
 * navigation panel, forwarding found-module events while module tags load. The Broken and
 * FirstStart flags live as child elements of the root of an XML settings file: the getters read
 * them and the setters create the file or element when it is missing. Other members register
 * recording modules in the database and write their indices back to the panel, switch database
 * back ends, show coach-mark balloon tips, place tool strips and count open module views. Failures
 * are written to the event log instead of being thrown.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Xml;
using NeedfulThings;
using SideNavigationPanel;
using EBS20MGlobals;
using ThreadSafeAccess;
using XML_Helper;
using MIDModulChild;

namespace ProgrammGerüst
{
    public partial class Form1 : Form
    {
        //+++++++++++++++++
        // Helper Functions
        //+++++++++++++++++
        private void StartUp()
        {
            try
            {
                #region Set Meta Data
                // The "Starting UP" Information entry is written only with enhanced logging; the
                // matching SuccessAudit entry at the end marks a startup that ran through.
                if (priv_EnhancedErrorLogging == true)
                {
                    ErrorLogging.EventLogging.WriteEventLog("Starting UP", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                }
                // Each identity value is fetched in its own try block, so one failing lookup is
                // logged and replaced by a fixed default string while the other lookups still run.
                String strMachineMACAddress;
                try { strMachineMACAddress = Networking.GetMACAddress(); }
                catch (Exception Ex) { ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error); strMachineMACAddress = "00-00-00-00-00-00"; }
                String strMachineName;
                try { strMachineName = Networking.GetMachineName(); }
                catch (Exception Ex) { ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error); strMachineName = "Unknown PC"; }
                String strLoggedInUserName;
                try { strLoggedInUserName = Networking.GetLoggedInUserName(); }
                catch (Exception Ex) { ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error); strLoggedInUserName = "Unknown User"; }
                String strLoggedInDomainName;
                try { strLoggedInDomainName = Networking.GetDomainName(); }
                catch (Exception Ex) { ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error); strLoggedInDomainName = "Unknown Domain"; }
                String strMachineIPAddress;
                try { strMachineIPAddress = Networking.GetIPAddress(); }
                catch (Exception Ex) { ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error); strMachineIPAddress = "255.255.255.255"; }
                #endregion
                #region Reset Logging Area
                // The null check lets StartUp run even if the message box has not been created.
                if (rtb_ErrorAndStatusMessages != null)
                {
                    rtb_ErrorAndStatusMessages.Clear();
                }
                #endregion
                #region SidePanel Treeview laden
                // The computer node is added first, before module tags are loaded, and it is given
                // all five identity values gathered above.
                this.sp_NavigationPanel.AddComputer(strMachineMACAddress, strMachineName, strMachineIPAddress, strLoggedInDomainName, strLoggedInUserName);
                // The handler is attached only around LoadModuleTags, so modules found during that
                // load reach SearchModulesInBackground_evh_FoundModule. Removing it afterwards
                // works because delegates for the same target and method compare equal.
                this.sp_NavigationPanel.evh_FoundModule += new EventHandler(this.SearchModulesInBackground_evh_FoundModule);
                this.sp_NavigationPanel.LoadModuleTags();
                this.sp_NavigationPanel.evh_FoundModule -= new EventHandler(this.SearchModulesInBackground_evh_FoundModule);
                if (priv_EnhancedErrorLogging == true)
                {
                    ErrorLogging.EventLogging.WriteEventLog("Starting UP", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.SuccessAudit);
                }
                #endregion
            }
            catch (Exception Ex)
            {
                // Any exception outside the per-value lookups ends StartUp here, and later steps
                // are skipped; for example, a failure in AddComputer means module tags are never
                // loaded.
                ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// Reads the Broken flag from the first child of the settings document. It yields false
        /// when the file is absent, when the node is missing (SelectSingleNode returns null, so the
        /// dereference throws and is logged), or when the text does not convert to a Boolean.
        /// </summary>
        private Boolean IsBrokenFlagSetInXMLFile
        {
            get
            {
                try
                {
                    if (File.Exists(this.ProgrammSettingsPathAndFile) == true)
                    {
                        XmlDocument XMLdoc = new XmlDocument();
                        // With no resolver, Load does not fetch external DTDs or entities that the
                        // file might reference.
                        XMLdoc.XmlResolver = null;
                        XMLdoc.Load(this.ProgrammSettingsPathAndFile);
                        // FirstChild is taken as the root element, which holds when the file was
                        // created by the setters below, because they append the root with no XML
                        // declaration before it. Convert.ToBoolean accepts "True" or "False" in
                        // any letter case, the same form Boolean.ToString writes.
                        return Convert.ToBoolean(XMLdoc.FirstChild.SelectSingleNode("Broken").InnerXml.ToString());
                    }
                }
                catch (Exception Ex)
                {
                    ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error);
                }
                // Reached when the file is missing or reading failed, so a broken state is never
                // reported from an unreadable file.
                return false;
            }
        }
        /// <summary>
        /// Reads the FirstStart flag the same way as the Broken getter, but with the opposite
        /// default: a missing file, missing node or bad value all count as a first start.
        /// </summary>
        private Boolean IsFirstStart
        {
            get
            {
                try
                {
                    if (File.Exists(this.ProgrammSettingsPathAndFile) == true)
                    {
                        XmlDocument XMLdoc = new XmlDocument();
                        XMLdoc.XmlResolver = null;
                        XMLdoc.Load(this.ProgrammSettingsPathAndFile);
                        return Convert.ToBoolean(XMLdoc.FirstChild.SelectSingleNode("FirstStart").InnerXml.ToString());
                    }
                }
                catch (Exception Ex)
                {
                    ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error);
                }
                // Returning true here means a fresh install, or a settings file that cannot be
                // read, is treated as a first start.
                return true;
            }
        }
        /// <summary>
        /// Writes the Broken flag into the settings file and returns true once the document has
        /// been saved, or false if creating, loading or saving the file threw.
        /// </summary>
        private Boolean SetBrokenFlagInXMLFile(Boolean param_b_BrokenFlag)
        {
            try
            {
                XmlDocument XMLdoc = new XmlDocument();
                XMLdoc.XmlResolver = null;
                // If no file exists yet, an empty file is created and its handle closed, and then
                // a document holding only a root element is saved, so the Load below always finds
                // a root.
                if (File.Exists(this.ProgrammSettingsPathAndFile) == false)
                {
                    FileStream myWriter = File.Create(this.ProgrammSettingsPathAndFile);
                    myWriter.Close();
                    myWriter.Dispose();
                    // The root element name gets the current UTC file time as a suffix, so each
                    // newly created file has its own root name; the getters never look at that
                    // name and only use FirstChild.
                    XmlNode DeclarationNode = XMLdoc.CreateElement("EBS_20_M_Programm_Settings_" + DateTime.UtcNow.ToFileTimeUtc().ToString());
                    XMLdoc.AppendChild(DeclarationNode);
                    XMLdoc.Save(this.ProgrammSettingsPathAndFile);
                }
                // Loading again after the create branch means both paths, new file and existing
                // file, continue with the same freshly read document.
                XMLdoc.Load(this.ProgrammSettingsPathAndFile);
                try
                {
                    // If the Broken node is missing, SelectSingleNode returns null and this
                    // assignment throws, which sends control to the catch that appends the element
                    // instead.
                    XMLdoc.FirstChild.SelectSingleNode("Broken").InnerXml = param_b_BrokenFlag.ToString();
                }
                catch
                {
                    try
                    {
                        // The element comes from GenerateXMLElement, which builds it outside this
                        // document, so ImportNode with deep copy is needed before it can be
                        // appended under the root.
                        XMLdoc.FirstChild.AppendChild(XMLdoc.ImportNode(XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("Broken", param_b_BrokenFlag), true));
                    }
                    catch (Exception Ex)
                    {
                        ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error);
                    }
                }
                XMLdoc.Save(this.ProgrammSettingsPathAndFile);
                // True is returned even when the append in the inner catch failed and was only
                // logged, as long as the save itself succeeded.
                return true;
            }
            catch (Exception Ex)
            {
                ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error);
            }
            return false;
        }
        /// <summary>
        /// Same create, load, update-or-append and save sequence as SetBrokenFlagInXMLFile, applied
        /// to the FirstStart element. Both setters read and rewrite the whole file, so calling one
        /// does not drop the other's flag.
        /// </summary>
        private Boolean SetFirstStartFlagInXMLFile(Boolean param_b_FirstStartFlag)
        {
            try
            {
                XmlDocument XMLdoc = new XmlDocument();
                XMLdoc.XmlResolver = null;
                if (File.Exists(this.ProgrammSettingsPathAndFile) == false)
                {
                    FileStream myWriter = File.Create(this.ProgrammSettingsPathAndFile);
                    myWriter.Close();
                    myWriter.Dispose();
                    XmlNode DeclarationNode = XMLdoc.CreateElement("EBS_20_M_Programm_Settings_" + DateTime.UtcNow.ToFileTimeUtc().ToString());
                    XMLdoc.AppendChild(DeclarationNode);
                    XMLdoc.Save(this.ProgrammSettingsPathAndFile);
                }
                XMLdoc.Load(this.ProgrammSettingsPathAndFile);
                try
                {
                    // A missing FirstStart node throws here on null and falls through to appending
                    // a new element.
                    XMLdoc.FirstChild.SelectSingleNode("FirstStart").InnerXml = param_b_FirstStartFlag.ToString();
                }
                catch
                {
                    try
                    {
                        XMLdoc.FirstChild.AppendChild(XMLdoc.ImportNode(XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("FirstStart", param_b_FirstStartFlag), true));
                    }
                    catch (Exception Ex)
                    {
                        ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error);
                    }
                }
                XMLdoc.Save(this.ProgrammSettingsPathAndFile);
                return true;
            }
            catch (Exception Ex)
            {
                ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error);
            }
            return false;
        }
        private void AddErrorOrStatusMessage(String param_str_Message)
        {
            this.AddErrorOrStatusMessage(param_str_Message, false);
        }
        /// <summary>
        /// Appends the text through the ThreadSafeAccess helper instead of writing to the rich text
        /// box directly. The message is appended as given, so callers add any line break they need.
        /// </summary>
        private void AddErrorOrStatusMessage(String param_str_Message, Boolean param_b_Error)
        {
            ThreadSafeAccess.ThreadSafeAccess.AppendText(this.rtb_ErrorAndStatusMessages, param_str_Message);
        }
        #region Balloon Tooltips
        /// <summary>
        /// Picks at most one coach-mark hint, checking in this order: no COM ports, then no
        /// modules, then no module tags in use. It positions the balloon at the first matching
        /// panel item. Header and text come from the language XML file for the current system
        /// language.
        /// </summary>
        public void ShowUserBalloonToolTips()
        {
            // A new ToolTip is created on every call, so each call sets up its own balloon from
            // scratch.
            ToolTip tt_CoachMark = new ToolTip();
            tt_CoachMark.IsBalloon = true;
            tt_CoachMark.UseAnimation = true;
            tt_CoachMark.UseFading = true;
            tt_CoachMark.ToolTipIcon = ToolTipIcon.Info;
            tt_CoachMark.ToolTipTitle = "";
            tt_CoachMark.ShowAlways = true;
            Boolean bShowBalloonToolTip = false;
            String strBalloonToolTipText = "";
            String strBalloonToolTipHeader = "";
            long lngBalloonToolTipXCoord = 0;
            long lngBalloonToolTipYCoord = 0;
            // The display time is in milliseconds, so the balloon stays visible for 7.5 seconds;
            // the long coordinates and time are cast to Int32 for ToolTip.Show.
            long lngBalloonToolTipTime = 7500;

            // Only this branch sets bAssistedMode to true and only the final else sets it to
            // false; the two middle branches leave its current value unchanged.
            if (this.sp_NavigationPanel.HasComPortsAttached == false)
            {
                //Hinweis: Keine Computer oder serielle Schnittstellen gefunden, bitte suchen Sie zunächst in der linken Seitennavigationsleiste welche Computer oder serielle Schnittstellen auffindbar sind...
                bAssistedMode = true;
                Point FirstComputer = this.sp_NavigationPanel.PositionOfFirstComputer;
                lngBalloonToolTipXCoord = FirstComputer.X;
                lngBalloonToolTipYCoord = FirstComputer.Y;
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "EBS_20_M_BalloonToolTip_KeinComPort", this.SystemLanguage.ToString(), out strBalloonToolTipText);
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "KeinComPort", this.SystemLanguage.ToString(), out strBalloonToolTipHeader);
                bShowBalloonToolTip = true;
            }
            else if (this.sp_NavigationPanel.HasModulesAttached == false)
            {
                // GetUsedComPorts is called before the COM port position is read; the third branch
                // uses the same order before reading the module position.
                this.sp_NavigationPanel.GetUsedComPorts();
                Point GetFirstCOMPort = this.sp_NavigationPanel.PositionOfFirstCOMPort;
                lngBalloonToolTipXCoord = GetFirstCOMPort.X;
                lngBalloonToolTipYCoord = GetFirstCOMPort.Y;
                //Hinweis: Keine EASYBUS Geräte an der ausgewählten seriellen Schnittstelle gefunden, bitte wählen Sie eine andere EASYBUS Schnittstelle aus.""
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "EBS_20_M_BalloonToolTip_KeineModule", this.SystemLanguage.ToString(), out strBalloonToolTipText);
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "KeineModule", this.SystemLanguage.ToString(), out strBalloonToolTipHeader);
                bShowBalloonToolTip = true;
            }
            else if (this.sp_NavigationPanel.GetUsedModuleTags().Length <= 0)
            {
                this.sp_NavigationPanel.GetUsedComPorts();
                Point FirstModule = this.sp_NavigationPanel.PositionOfFirstModule;
                lngBalloonToolTipXCoord = FirstModule.X;
                lngBalloonToolTipYCoord = FirstModule.Y;
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "EBS_20_M_BalloonToolTip_KeineModuleInAufzeichnung", this.SystemLanguage.ToString(), out strBalloonToolTipText);
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "KeineModuleInAufzeichnung", this.SystemLanguage.ToString(), out strBalloonToolTipHeader);
                bShowBalloonToolTip = true;
            }
            else
            {
                // With ports, modules and used module tags all present, no balloon is shown and
                // assisted mode is turned off.
                bAssistedMode = false;
            }

            if (bShowBalloonToolTip == true)
            {
                tt_CoachMark.ToolTipTitle = strBalloonToolTipHeader;
                tt_CoachMark.SetToolTip(sp_NavigationPanel, strBalloonToolTipText);
                // SetToolTip attaches the text to the navigation panel for hovering, while Show
                // displays it at once at the chosen point relative to the panel.
                tt_CoachMark.Show(strBalloonToolTipText,sp_NavigationPanel, (Int32)lngBalloonToolTipXCoord, (Int32)lngBalloonToolTipYCoord, (Int32)lngBalloonToolTipTime);
            }
        }
        #endregion

        //++++++
        // MISC
        //++++++
        private void HM_HelpSystemInformation_Click(object sender, EventArgs e)
        {
            // Shows the product name, a pre-beta notice and the product version, one per line,
            // with the form caption as the title.
            MessageBox.Show(this.ProductName.ToString()+"\n!!Pre-Beta Release!!!\n"+this.ProductVersion.ToString(),this.Text);
        }
        //Database Stuff
        private void AddActualModulesToDatabase()
        {
            // Registers every module marked for recording on every known COM port in the database,
            // then stores the database index on the matching navigation panel node. An exception
            // stops the loops, and the modules still left are not processed.
            try
            {
                foreach (cl_ComPortSettings.cl_ComPort COM in this.ComPorts)
                {
                    foreach (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag SupportedMod in this.sp_NavigationPanel.GetModuleTags(COM.ComPortName))
                    {
                        // Modules not set to UseModuleInRecording are skipped entirely and their
                        // panel nodes are left untouched.
                        if (SupportedMod.ModuleProperties.UseModuleInRecording == true)
                        {
                            //Modul zur Datenbank hinzufügen
                            Int64 i64_ModuleIndexInDatabase = -1;
                            // The display kind and unit are stored only when both are positive.
                            // For example, kind 3 with unit 0 is registered as 0 and 0, and the
                            // index lookup below then uses 0 and 0 as well, so it matches the row
                            // just added.
                            if ((SupportedMod.ModuleProperties.AnzeigeMessArt > 0) && (SupportedMod.ModuleProperties.AnzeigeMessEinheit > 0))
                            {
                                this.DatenSammler.AddModuleToDatabase(
                                    SupportedMod.ModuleProperties.IDNumber
                                    , SupportedMod.ModuleProperties.Address
                                    , COM.ComPortNumber
                                    , SupportedMod.ModuleProperties.AnzeigeMessArt
                                    , SupportedMod.ModuleProperties.AnzeigeMessEinheit
                                    , SupportedMod.ModuleProperties._Offset
                                    , SupportedMod.ModuleProperties._Scale
                                    );
                                // The index is looked up with the same five key values that were
                                // passed to AddModuleToDatabase, so that row can be found.
                                i64_ModuleIndexInDatabase = this.DatenSammler.GetModuleIndexFromDatabase(
                                    SupportedMod.ModuleProperties.IDNumber
                                    , SupportedMod.ModuleProperties.Address
                                    , COM.ComPortNumber
                                    , SupportedMod.ModuleProperties.AnzeigeMessArt
                                    , SupportedMod.ModuleProperties.AnzeigeMessEinheit);
                            }
                            else
                            {
                                this.DatenSammler.AddModuleToDatabase(
                                    SupportedMod.ModuleProperties.IDNumber
                                    , SupportedMod.ModuleProperties.Address
                                    , COM.ComPortNumber
                                    , 0
                                    , 0
                                    , SupportedMod.ModuleProperties._Offset
                                    , SupportedMod.ModuleProperties._Scale
                                    );
                                i64_ModuleIndexInDatabase = this.DatenSammler.GetModuleIndexFromDatabase(
                                    SupportedMod.ModuleProperties.IDNumber
                                    , SupportedMod.ModuleProperties.Address
                                    , COM.ComPortNumber
                                    , 0
                                    , 0);
                            }
                            //Taggen
                            EASYBUSCommands.BusType bustype = this.sp_NavigationPanel.GetBusType(COM.ComPortName);
                            // The node name is built from port name, bus type, module ID and
                            // address, the same parts that identify the module's node in the
                            // panel.
                            String strModuleUniqueNodeName = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(COM.ComPortName, bustype, SupportedMod.ModuleProperties.IDNumber, SupportedMod.ModuleProperties.Address);
                            // The index read from the database is written to that node; it stays
                            // at -1 only if the lookup call returns -1.
                            this.sp_NavigationPanel.ChangeModuleIndexInDataBase(strModuleUniqueNodeName, i64_ModuleIndexInDatabase);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// Switches the data collector to the database type chosen in the tool strip combo box. A
        /// new connection is built only when none exists yet or when the selected text differs from
        /// the current type's enum name.
        /// </summary>
        private void cb_EinstellungenDatenbankTypAuswählen_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The static XML path is set before any connection object is created below.
            UniversalDataBaseConnection.UniversalDataBaseConnection.XMLPathAndFileName = this.XMLPathAndFileName;
            UniversalDataBaseConnection.DataBaseType DataBaseType = UniversalDataBaseConnection.DataBaseType.SQLite;
            String strSelectedDataBaseType = ((ToolStripComboBox)sender).SelectedItem.ToString();
            if ((this.DatenSammler == null) || (this.DatenSammler.DataBaseType.ToString() != strSelectedDataBaseType))
            {
                switch (strSelectedDataBaseType)
                {
                    case "SQLite":
                        DataBaseType = UniversalDataBaseConnection.DataBaseType.SQLite;
                        break;
                    case "PostGreSQL":
                        DataBaseType = UniversalDataBaseConnection.DataBaseType.PostgreSQL;
                        break;
                    // Any item other than the two known names falls back to SQLite.
                    default:
                        DataBaseType = UniversalDataBaseConnection.DataBaseType.SQLite;
                        break;
                }
                String DataBaseDir = NeedfulThings.SystemInfo.CurrentDirectory;
                // Replacing DatenSammler drops the reference to the previous collector, and the
                // status label then shows the new type and database name.
                this.DatenSammler = new DataCollector.DataBase(DataBaseType, this.DataBaseName);
                this.tssl_DataBaseInfo.Visible = true;
                this.tssl_DataBaseInfo.Text = DataBaseType.ToString() + " " + this.DataBaseName;
                // The service list is reset to an empty array, so no services remain tied to the
                // replaced collector.
                this.DatenDammlerDienst = new DataCollector.Service[] { };
                // Table setup runs right after the new collector is created, so later calls such
                // as AddModuleToDatabase find their tables.
                this.DatenSammler.EstablishAllNeededTables();
            }
        }

        private void HM_HelpShortReference_Click(object sender, EventArgs e)
        {

        }

        private void hMReportABugViaInternetToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void hMReportABugToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens a fixed document path through Process.Start, which hands it to the program
            // registered for that file type.
            System.Diagnostics.Process.Start("\\\\fileserver.example\\Entwicklung\\Projekte\\G37_0_XX__EBS20M\\G37_0_XX__EBS 20 M - Verbesserungen.doc");
        }

        /// <summary>
        /// Places each tool strip added to the panel using a cl_ToolStripPanelSettings object taken
        /// from the panel's Tag, or a new one when Tag is null.
        /// </summary>
        private void toolStripPanel2_ControlAdded(object sender, ControlEventArgs e)
        {
            cl_ToolStripPanelSettings Positions;
            if (this.toolStripPanel2.Tag != null)
            {
                Positions = (cl_ToolStripPanelSettings)this.toolStripPanel2.Tag;
            }
            else
            {
                Positions = new cl_ToolStripPanelSettings();
            }
            // Only a ToolStrip added to a ToolStripPanel is handled; other controls are left where
            // they are.
            if ((sender is ToolStripPanel) && (e.Control is ToolStrip))
            {
                ToolStrip ts = (ToolStrip)e.Control;
                Positions.Add(ts.Name, ts.Width,ts.Height);
                // The strip is registered by name with its size first, then moved to the X and Y
                // that the settings object returns for that name.
                ts.Left = Positions[ts.Name].X;
                ts.Top = Positions[ts.Name].Y;
            }
        }
        /// <summary>
        /// Counts the open module view MDI children whose module has the given database index and
        /// returns the count through the out parameter. For example, three open views with two
        /// matching give a count of 2 and a result of true.
        /// </summary>
        public Boolean GetMDIModulAnsichtIndex(long param_i64_ModuleIndexInDatabase, out Int32 out_i32_NumberOfModulesAlreadyAdded)
        {
            out_i32_NumberOfModulesAlreadyAdded = 0;
            try
            {
                // Only children of type MDIModulAnischt are checked; other MDI children never
                // affect the count.
                foreach (Form MDIChild in this.MdiChildren)
                {
                    if (MDIChild is MDIModulAnischt)
                    {
                        MDIModulAnischt MDIMod = (MDIModulAnischt)MDIChild;
                        if (MDIMod.ModuleTag.ModuleProperties.ModuleIndexInDatabase == param_i64_ModuleIndexInDatabase)
                        {
                            out_i32_NumberOfModulesAlreadyAdded++;
                        }
                    }
                }
                return true;
            }
            catch (Exception Ex)
            {
                ErrorLogging.EventLogging.WriteEventLog("Function: " + new StackTrace(true).GetFrame(0).GetMethod().ToString() + "in File: " + new StackTrace(true).GetFrame(0).GetFileName() + " in Line: " + new StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), Ex, EventLogEntryType.Error);
            }
            // On an exception the method returns false and the out value keeps whatever had been
            // counted before the failure.
            return false;
        }
    }
}
