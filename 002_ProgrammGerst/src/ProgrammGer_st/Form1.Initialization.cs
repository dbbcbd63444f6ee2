/*
 * Sets up the main MDI form at startup and reacts to the navigation panel's events.
 * InitializeComponents resolves the language XML and icon paths, labels menus and toolbar from
 * that XML, runs StartUp, subscribes to the panel's search, include and select events, and adds a
 * computer node built from network lookups. A COM-port search request picks a master mode from the
 * port's context-menu settings and starts either a background search or an RF1 driver. Both report
 * back through SearchModulesInBackground_evh_FoundModule, which tells its messages apart by the
 * length of the object array passed as sender and updates tree nodes and the status strip.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;
using C1.Win.C1Chart;


using NeedfulThings;
using XML_Helper;
using ErrorLogging;
using EASYBUSCommands;
using ThreadSafeAccess;
using EASYBUSFunctions;
using SideNavigationPanel;
using RF1Kommunikation;
using MIDModulChild;

using EBS20MGlobals;
using EASYBUSNavigationPanel = EBS20MGlobals.EASYBUSNavigationPanel;
using Functions = EASYBUSFunctions.Functions;

namespace ProgrammGerüst
{
    public partial class Form1 : Form
    {
        #region Methods

        #region InitializeComponents
        /// <summary>
        /// Runs once during form setup, and the order of its steps matters. NameStaticLabels and
        /// the error-report settings read XMLPath and XMLName, which are set just before them. Any
        /// exception that escapes the inner try blocks is logged, and a computer node is still
        /// added to the panel, built from fixed strings.
        /// </summary>
        private void InitializeComponents()
        {
            try
            {
                // Lets queued window messages run so the form can repaint between the slower setup
                // steps.
                Application.DoEvents();

                MouseMove += new MouseEventHandler(Form1_MouseMove);

                #region Language
                // XMLPath is filled here before NameStaticLabels runs, because NameStaticLabels
                // does nothing while XMLPath is null.
                GetIconPath();
                XMLPath = GetXMLPath();
                XMLName = ("HauptMenü.XML");

                Application.DoEvents();

                NameStaticLabels();
                #endregion Language

                #region Error reports
                // Points the error reporter at the same XML file and language name, so message
                // boxes raised later, as in the found-module handler, use them.
                ErrorReport.XMLPathAndFileName = XMLPath + XMLName;
                ErrorReport.LanguageNameInEnglish = ecs_Language.ToString();



                #endregion Error reports

                // Both menu labelling calls run before StartUp and take str_XMLPath, str_XMLName,
                // str_IconPath and ecs_Language as they stand at this point.
                InitializeMainMenu();
                InitializeToolBar();



                StartUp();

                Application.DoEvents();

                // The panel handlers are attached only after StartUp, so panel events raised while
                // StartUp runs do not reach them.
                sp_NavigationPanel.evh_SearchModulesOnComPort += sp_NavigationPanel_evh_SearchModulesOnComPort;
                sp_NavigationPanel.evh_IncludeModuleInActualRecord += sp_NavigationPanel_evh_IncludeModuleInActualRecord;
                sp_NavigationPanel.evh_ModuleSelected += sp_NavigationPanel_evh_ModuleSelected;
               
                #region Datenbank, loads all items which are defined in the corresponding XML file
                try
                {
                    // Unhooking the handler first lets the default selection be set to the first
                    // database type without running
                    // cb_EinstellungenDatenbankTypAuswählen_SelectedIndexChanged. The handler is
                    // hooked again straight after, so later user choices do reach it. If the combo
                    // box holds no items, setting index 0 throws, the exception is logged here,
                    // and setup continues.
                    cb_EinstellungenDatenbankTypAuswählen.SelectedIndexChanged -= cb_EinstellungenDatenbankTypAuswählen_SelectedIndexChanged;

                    cb_EinstellungenDatenbankTypAuswählen.SelectedIndex = 0;

                    cb_EinstellungenDatenbankTypAuswählen.SelectedIndexChanged += cb_EinstellungenDatenbankTypAuswählen_SelectedIndexChanged;
                }
                catch (Exception ex)
                {
                    // Frame 0 of a fresh StackTrace created with true is the current method, so
                    // the logged text names it together with file and line when debug symbols are
                    // available. The same pattern is repeated in every catch block of this file.
                    StackTrace CurrentStackTrace = new StackTrace(true);
                    string strErrorMessage = "Function: " + CurrentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                                             CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " + CurrentStackTrace.GetFrame(0).GetFileLineNumber() + " failed...\n";
                    EventLogging.WriteEventLog(strErrorMessage, Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                }
                #endregion Datenbank, loads all items which are defined in the corresponding XML file

                #region Get computer parameters

                // Each of the five network lookups below has its own try block. One failure only
                // replaces that single value with a fixed fallback string, and the remaining
                // lookups still run.
                string strMacAddress;

                try
                {
                    strMacAddress = Networking.GetMACAddress();
                }
                catch (Exception ex)
                {
                    StackTrace CurrentStackTrace = new StackTrace(true);
                    string strErrorMessage = "Function: " + CurrentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                                             CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " + CurrentStackTrace.GetFrame(0).GetFileLineNumber() + " failed...\n";
                    EventLogging.WriteEventLog(strErrorMessage, Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                    strMacAddress = "00-00-00-00-00-00";
                }

                string strComputerName;
                try
                {

                    strComputerName = Networking.GetMachineName();
                }
                catch (Exception ex)
                {
                    StackTrace CurrentStackTrace = new StackTrace(true);
                    string strErrorMessage = "Function: " + CurrentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                                             CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " + CurrentStackTrace.GetFrame(0).GetFileLineNumber() + " failed...\n";
                    EventLogging.WriteEventLog(strErrorMessage, Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                    strComputerName = "Unknown PC";
                }

                string strUsername;
                try
                {
                    strUsername = Networking.GetLoggedInUserName();
                }
                catch (Exception ex)
                {
                    StackTrace CurrentStackTrace = new StackTrace(true);
                    string strErrorMessage = "Function: " + CurrentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                                             CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " + CurrentStackTrace.GetFrame(0).GetFileLineNumber() + " failed...\n";
                    EventLogging.WriteEventLog(strErrorMessage, Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                    strUsername = "Unknown User";
                }

                string strDomainName;
                try
                {
                    strDomainName = Networking.GetDomainName();
                }
                catch (Exception ex)
                {
                    StackTrace CurrentStackTrace = new StackTrace(true);
                    string strErrorMessage = "Function: " + CurrentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                                             CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " + CurrentStackTrace.GetFrame(0).GetFileLineNumber() + " failed...\n";
                    EventLogging.WriteEventLog(strErrorMessage, Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                    strDomainName = "Unknown Domain";
                }

                string strIPAddress;

                try
                {
                    strIPAddress = Networking.GetIPAddress();
                }
                catch (Exception ex)
                {
                    StackTrace CurrentStackTrace = new StackTrace(true);
                    string strErrorMessage = "Function: " + CurrentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                                             CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " + CurrentStackTrace.GetFrame(0).GetFileLineNumber() + " failed...\n";
                    EventLogging.WriteEventLog(strErrorMessage, Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                    strIPAddress = "255.255.255.255";
                }

                // The five values reach the panel in this order: MAC address, computer name, IP
                // address, domain, user name. This differs from the order of the lookups above.
                sp_NavigationPanel.AddComputer(strMacAddress, strComputerName, strIPAddress, strDomainName, strUsername);

                #endregion Get computer parameters

                Application.DoEvents();
            }
            catch (Exception ex)
            {
                StackTrace CurrentStackTrace = new StackTrace(true);
                string strErrorMessage = "Function: " + CurrentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                                         CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " + CurrentStackTrace.GetFrame(0).GetFileLineNumber() + " failed...\n";
                EventLogging.WriteEventLog(strErrorMessage, Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                // Reached when something outside the inner try blocks fails, such as menu setup or
                // StartUp. It adds a computer node with the same fixed strings the individual
                // lookups fall back to.
                sp_NavigationPanel.AddComputer("00-00-00-00-00-00", "Unknown Machine", "255.255.255.255", "Unknown Domain", "Unknown User");
            }

        }
        #endregion InitializeComponents

        private void Form1_MouseMove(object sender, MouseEventArgs e)
        {
            
        }

        #region NameStaticLabels
        /// <summary>
        /// Relabels the toolbar from the XML file. It then pushes the XML path, the language and,
        /// where the form has them, the settings into every open MDI child of the three known
        /// kinds. Does nothing when XMLPath is null. The child update also needs the directory to
        /// exist on disk, while the toolbar labelling does not.
        /// </summary>
        private void NameStaticLabels()
        {
            if (XMLPath != null)
            {
                MenuOperations.SetToolBarMenuNames(ref ts_ToolBar, XMLPathAndFileName, IconPath, SystemLanguage.ToString());

                #region Set FormIntf Names in Child/MDI Forms

                if (Directory.Exists(XMLPath))
                {
                    // Set names of FormIntf components in MdiChild forms
                    foreach (Form ChildForm in MdiChildren)
                        if (ChildForm is MDIModulAnischt)
                        {
                            // MDIModulAnischt and DataViewer also receive Settings, while
                            // ModulÜbersicht2 gets only the path and language. Children of any
                            // other type are left unchanged.
                            var MDIModulDisplay = (MDIModulAnischt) ChildForm;
                            MDIModulDisplay.XMLPathAndFileName = XMLPathAndFileName;
                            MDIModulDisplay.SystemLanguage = SystemLanguage;
                            MDIModulDisplay.Settings = Settings;
                        }
                        else if (ChildForm is ModulÜbersicht2)
                        {
                            var ModuleOverviewForm = (ModulÜbersicht2) ChildForm;
                            ModuleOverviewForm.XMLPathAndFileName = XMLPathAndFileName;
                            ModuleOverviewForm.SystemLanguage = SystemLanguage;
                        }
                        else if (ChildForm is DataViewer)
                        {
                            var DataViewerForm = (DataViewer) ChildForm;
                            DataViewerForm.XMLPathAndFileName = XMLPathAndFileName;
                            DataViewerForm.SystemLanguage = SystemLanguage;
                            DataViewerForm.Settings = Settings;
                        }
                }

                #endregion Set FormIntf Names in Child/MDI Forms
            }
        }
        #endregion NameStaticLabels

        #region EVENTS From sp_NavigationPanel

        /// <summary>
        /// The panel passes an object array as sender rather than the control. Element 0 is the
        /// tree level, and element 1, read only for level 2 or deeper, is the module's tag. Every
        /// MDIModulAnischt child whose ModuleTag equals that tag is activated; for lower levels
        /// nothing happens. Cast failures are caught and logged.
        /// </summary>
        void sp_NavigationPanel_evh_ModuleSelected(object sender, EventArgs e)
        {
            try
            {
                var tmp_Object = (object[])sender;
                var tmp_Level = Convert.ToInt32(tmp_Object[0]);
                if (tmp_Level >= 2)
                {
                    var ModuleTag = (EASYBUSNavigationPanel.cl_Tag)tmp_Object[1];
                    foreach (Form ChildForm in MdiChildren)
                        if (ChildForm is MDIModulAnischt)
                        {
                            var MDIModulAnsicht = (MDIModulAnischt) ChildForm;
                            // == uses the type's equality operator; unless cl_Tag overloads it,
                            // this compares references, so the child must hold the same tag object
                            // the panel raised.
                            if (MDIModulAnsicht.ModuleTag == ModuleTag)
                                ChildForm.Activate();
                        }
                }
            }
            catch (Exception ex)
            {
                StackTrace CurrentStackTrace = new StackTrace(true);
                string strErrorMessage = "Function: " + CurrentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                                         CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " + CurrentStackTrace.GetFrame(0).GetFileLineNumber() + " failed...\n";
                EventLogging.WriteEventLog(strErrorMessage, Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Adds the tag from element 1 of the sender array to ModuleTags unless an equal tag is
        /// already there, so this handler never adds a duplicate. The extra log lines are written
        /// only when priv_EnhancedErrorLogging is set.
        /// </summary>
        private void sp_NavigationPanel_evh_IncludeModuleInActualRecord(object sender, EventArgs e)
        {
                try
                {
                    if (priv_EnhancedErrorLogging)
                        EventLogging.WriteEventLog("void sp_NavigationPanel_evh_IncludeModuleInActualRecord(object sender, EventArgs e) function started...\n", Assembly.GetExecutingAssembly(), EventLogEntryType.Information);

                    var tmp_Array = (object[])sender;
                    // A null sender skips the whole update. A sender that is not an object array
                    // throws on the cast and ends up in the catch block.
                    if (tmp_Array != null)
                    {
                        bool tmp_Exists = false;
                        var NewModuleTag = (EASYBUSNavigationPanel.cl_Tag)tmp_Array[1];

                        // With an empty array the search is skipped and tmp_Exists stays false, so
                        // the first tag is always appended.
                        if (ModuleTags.Length >= 1)
                        {
                            if (priv_EnhancedErrorLogging)
                                EventLogging.WriteEventLog("void sp_NavigationPanel_evh_IncludeModuleInActualRecord(object sender, EventArgs e) Started searching ModuleTags...\n", Assembly.GetExecutingAssembly(), EventLogEntryType.Information);

                            foreach (EASYBUSNavigationPanel.cl_Tag ModuleT in ModuleTags)
                            {
                                if (ModuleT == NewModuleTag)
                                {
                                    tmp_Exists = true;
                                    if (priv_EnhancedErrorLogging)
                                        EventLogging.WriteEventLog("void sp_NavigationPanel_evh_IncludeModuleInActualRecord(object sender, EventArgs e) ModuleTag already exists...\n", Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                                    break;
                                }
                            }

                            if (priv_EnhancedErrorLogging)
                                EventLogging.WriteEventLog("void sp_NavigationPanel_evh_IncludeModuleInActualRecord(object sender, EventArgs e) finished searching ModuleTags...\n", Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                        }

                        if (!tmp_Exists)
                        {
                            if (priv_EnhancedErrorLogging)
                                EventLogging.WriteEventLog("void sp_NavigationPanel_evh_IncludeModuleInActualRecord(object sender, EventArgs e) Adding ModuleTag...\n", Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                            // Grows the array by one and writes the tag into the new last slot.
                            // For example, with three tags NewIndex is 3 and the array becomes
                            // length 4. Array.Resize allocates a new array and copies into it, so
                            // each addition costs time in proportion to the current count.
                            int NewIndex = ModuleTags.Length;
                            Array.Resize(ref ModuleTags, ModuleTags.Length + 1);
                            ModuleTags[NewIndex] = NewModuleTag;

                            if (priv_EnhancedErrorLogging)
                                EventLogging.WriteEventLog("void sp_NavigationPanel_evh_IncludeModuleInActualRecord(object sender, EventArgs e) Added ModuleTag...\n", Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                        }

                        if (priv_EnhancedErrorLogging)
                            EventLogging.WriteEventLog("void sp_NavigationPanel_evh_IncludeModuleInActualRecord(object sender, EventArgs e) done...\n", Assembly.GetExecutingAssembly(), EventLogEntryType.SuccessAudit);
                    }


                }
                catch (Exception ex)
                {
                    StackTrace CurrentStackTrace = new StackTrace(true);
                    string strErrorMessage = "Function: " + CurrentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                                             CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " + CurrentStackTrace.GetFrame(0).GetFileLineNumber() + " failed...\n";
                    EventLogging.WriteEventLog(strErrorMessage, Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                }
        }

        /// <summary>
        /// Handles a search request for a COM-port tree node; sender is the TreeNode itself, and
        /// its Tag holds the port's context-menu settings. The port number is taken from the node
        /// name after removing "COM", so "COM3" gives 3. The node's existing children are cleared
        /// before the new search fills it.
        /// </summary>
        private void sp_NavigationPanel_evh_SearchModulesOnComPort(object sender, EventArgs e)
        {
            var tn_Selected = (TreeNode)sender;
            var ctTag = (EASYBUSNavigationPanel.cl_Tag)tn_Selected.Tag;
            // Compares only the first three characters of the node name, so only nodes named like
            // "COM…" start a search. A name shorter than three characters makes Remove throw an
            // ArgumentOutOfRangeException.
            if (tn_Selected.Name.Remove(3, tn_Selected.Name.Length - 3) == "COM")
            {
                if (tn_Selected.Nodes.Count > -1)
                    tn_Selected.Nodes.Clear();
                
                // The first element of the menu settings' Content array must be the port's
                // ComPortContextMenuSettings. Its protocol flags and converter type choose the
                // master mode below.
                var tmp_ComPortSettings = (EASYBUSNavigationPanel.ComPortContextMenuSettings)((object[])ctTag.MenuSettings.Content)[0];

                var tmp_CommunicationFunction = new EBSearchModulesInBackground();
                // Master mode starts at 8 and stays 8 for GMH or when none of the flags below is
                // set. EASYBus chooses by converter type: ElectronicForKonstantstromquelle gives
                // 7, ElectronicUni gives 1, and any other converter gives 6. TLogg gives 9. GMH is
                // checked first, so it wins when several flags are set.
                short tmp_DBUSMasterMode = 8;

                // The additional delay is cast to short, so the configured value must fit that
                // range.
                short tmp_InitializationDelay = (short)tmp_ComPortSettings.AdditionalDelay;
                if (tmp_ComPortSettings.GMH)
                    tmp_DBUSMasterMode = 8;

                else if (tmp_ComPortSettings.EASYBus)
                {
                    if (tmp_ComPortSettings.ConverterType == Pegelwandler.ElectronicForKonstantstromquelle)
                        tmp_DBUSMasterMode = 7;

                    else if (tmp_ComPortSettings.ConverterType == Pegelwandler.ElectronicUni)
                        tmp_DBUSMasterMode = 1;

                    else
                        tmp_DBUSMasterMode = 6;
                }
                else if (tmp_ComPortSettings.TLogg)
                    tmp_DBUSMasterMode = 9;

                // For ports that are not RF1, the search object gets the port number, 4800, the
                // master mode and the delay, and its found-module event is wired to the shared
                // handler. The node is selected and its progress bar shown before
                // StartProcessInBackground, so the finish message can later hide that bar by the
                // same port name.
                if (!tmp_ComPortSettings.RF1)
                {
                    tmp_CommunicationFunction.PortSettings(Convert.ToInt16(tn_Selected.Name.Replace("COM", "")), 4800, tmp_DBUSMasterMode, tmp_InitializationDelay);
                    tmp_CommunicationFunction.evh_FoundModule += SearchModulesInBackground_evh_FoundModule;
                    sp_NavigationPanel.SelectNode(tn_Selected);
                    sp_NavigationPanel.ShowProgressBar(tn_Selected.Name);
                    tmp_CommunicationFunction.StartProcessInBackground();
                }
                else
                {
                    // For RF1 ports, the driver opens and at once closes the port, then attaches
                    // the same found-module handler before Sysinit. No progress bar is shown on
                    // this path.
                    var RF1Driver = new RF1(VerzeichnisPfadUndDateiName);
                    RF1Driver.EBOpenCom(Convert.ToInt16(tn_Selected.Name.Replace("COM", "")), 4800, 8);
                    RF1Driver.EBCloseCom();
                    RF1Driver.evh_FoundModule += SearchModulesInBackground_evh_FoundModule;
                    RF1Driver.Sysinit();
                }
            }
        }
        #endregion EVENTS From sp_NavigationPanel
        

        #region InitializeMainMenu
        /// <summary>
        /// Labels the main menu from the XML file in the language held by ecs_Language; the out
        /// value the call returns is discarded.
        /// </summary>
        private void InitializeMainMenu()
        {
            MenuOperations.SetMainMenuNames(ref ms_MainMenu, str_XMLPath + str_XMLName, str_IconPath, ecs_Language.ToString(), out string _);
        }
        #endregion InitializeMainMenu

        /// <summary>
        /// Applies the same toolbar labelling as NameStaticLabels, but builds the path from
        /// str_XMLPath, str_XMLName and str_IconPath.
        /// </summary>
        private void InitializeToolBar()
        {
            MenuOperations.SetToolBarMenuNames(ref ts_ToolBar, str_XMLPath + str_XMLName, str_IconPath, ecs_Language.ToString());
        }

        private void AllComPortsChecked(object sender, EventArgs e)
        {
        }

        private void SearchedComPorts(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Makes the status-strip progress bar visible.
        /// </summary>
        private void FormHasBeenOpened(object sender, EventArgs e)
        {
            tssp_ProgressBar.Visible = true;
        }

        /// <summary>
        /// Shared callback for the background search and the RF1 driver. The sender array's length
        /// selects the message: 2 reports progress (port, address), 4 the end of a port's search, 6
        /// a converter with the addresses behind it, and 14 one module with all its parameters.
        /// Other lengths only hide the info label. A produced status text is shown at the end, and
        /// only once the form is initialized.
        /// </summary>
        private void SearchModulesInBackground_evh_FoundModule(object sender, EventArgs e)
        {
            try
            {
                string tmp_StringStatusBar = "";
                var tmp_Object = (object[])sender;
                switch (tmp_Object.Length)
                {
                    case 2:    // Search Through
                        {
                            var tmp_ComPort = Convert.ToInt16(tmp_Object[0]);
                            var tmp_Address = Convert.ToInt16(tmp_Object[1]);

                            if (XMLPathAndFileName != null)
                            {
                                // The label text carries the markers %/String1/% and %/String2/%,
                                // which are replaced by the address and the port number. When
                                // XMLPathAndFileName is null, no status text is produced.
                                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "SucheModulMitAdresseAnComPort", SystemLanguage.ToString(), out tmp_StringStatusBar);
                                tmp_StringStatusBar = tmp_StringStatusBar
                                              .Replace("%/String1/%", tmp_Address.ToString())
                                              .Replace("%/String2/%", tmp_ComPort.ToString());
                            }
                            break;
                        }
                    case 4: // Finished search for modules
                        {
                            var tmp_ComPort = Convert.ToInt16(tmp_Object[0]);
                            // Hides the progress bar shown when the search started. The bar is
                            // found by the node name, which is "COM" followed by the port number,
                            // e.g. "COM5".
                            sp_NavigationPanel.HideProgressBar("COM" + tmp_ComPort);
                            // Element 2 must be boxed as a short, because a direct unboxing cast
                            // fails for any other numeric type. Element 3 must be a TimeSpan.
                            var tmp_ErrorNumber = (short)tmp_Object[2];
                            var tmp_ElapsedTime = (TimeSpan)tmp_Object[3];

                            // Negative numbers are errors. -23 shows ErrMessageEeprom; -24, -25,
                            // -26 and -70 share ErrMessageEmpty; any other negative value is
                            // converted to a ProgrammErrors member by NumToEnum and shown. Zero
                            // and positive values show no message.
                            if (tmp_ErrorNumber < 0)
                            {
                                if (tmp_ErrorNumber == -23)
                                    ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.ErrMessageEeprom);
                                else if ((tmp_ErrorNumber == -24) || (tmp_ErrorNumber == -25) || (tmp_ErrorNumber == -26) || (tmp_ErrorNumber == -70))
                                    ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.ErrMessageEmpty);
                                else
                                    ErrorReport.ShowMessageBox(NeedfulThings.Conversions.NumToEnum<ErrorReport.ProgrammErrors>(tmp_ErrorNumber));
                            }

                            if (XMLPathAndFileName != null)
                            {
                                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "DurchsuchenVonComSchnittstelleBeendet", SystemLanguage.ToString(), out tmp_StringStatusBar);
                                tmp_StringStatusBar = tmp_StringStatusBar
                                              .Replace("%/String1/%", tmp_ComPort.ToString());
                            }

                            // In assisted mode, the user balloon tool tips are shown after each
                            // finished port search.
                            if (bAssistedMode)
                            {
                                ShowUserBalloonToolTips();
                            }

                            break;
                        }

                    // Adds a node for the converter at this port, then one module under it for
                    // each non-zero entry of the address array in element 5. siArrayIndex counts
                    // from 1 and rises for every entry, zeros included, so each module keeps its
                    // position in the array. For {0, 7, 0, 9}, modules 7 and 9 get positions 2 and
                    // 4.
                    case 6: // Found a module at the Com port 
                        {
                            var tmp_ComPort = Convert.ToInt16(tmp_Object[0]);
                            var tmp_ConverterType = Convert.ToInt16(tmp_Object[1]);
                            var tmp_NativeAddress = Convert.ToInt32(tmp_Object[2]);
                            sp_NavigationPanel.AddNode("COM" + tmp_ComPort, BusType.DBusDirect, tmp_NativeAddress, tmp_ConverterType);

                            var tmp_ModulNativAdresseInArray = (int[])tmp_Object[5];
                            short siArrayIndex = 1;

                            foreach (var tmp_int in tmp_ModulNativAdresseInArray)
                            {
                                if (tmp_int != 0)
                                    sp_NavigationPanel.AddModuleToNode("COM" + tmp_ComPort, BusType.DBusDirect, tmp_NativeAddress, tmp_ConverterType, tmp_int, siArrayIndex);
                                siArrayIndex += 1;
                            }
                            break;
                        }
                    // Elements 0 to 13 are read in a fixed order. The two database indexes are not
                    // taken from the message; they start at -1 and are written to the node with
                    // that value.
                    case 14: // Found one Module with all parameters
                        {
                            var tmp_CurrentComPort = Convert.ToInt16(tmp_Object[0]);
                            var tmp_ConverterType = Convert.ToInt16(tmp_Object[1]);
                            var tmp_NativeAddress = Convert.ToInt32(tmp_Object[2]);
                            var tmp_NameText = Convert.ToString(tmp_Object[3]);
                            var tmp_NativeID = Convert.ToInt16(tmp_Object[4]);
                            var tmp_DecPoints = Convert.ToBoolean(tmp_Object[5]);
                            var tmp_DisplayUnit = Convert.ToInt16(tmp_Object[6]);
                            var tmp_AmountMessPara = Convert.ToInt16(tmp_Object[7]);
                            var tmp_TypeRedLine = Convert.ToInt16(tmp_Object[8]);
                            var tmp_MinZyklus = Convert.ToDouble(tmp_Object[9]);
                            var tmp_MaxZyklus = Convert.ToDouble(tmp_Object[10]);
                            var tmp_IndexInDataBase = Convert.ToInt16(tmp_Object[11]);
                            long tmp_IndexInDataBaseInModules = -1;
                            long tmp_IndexInDataBaseInRecord = -1;
                            var tmp_RangeErrorUpperLimit = Convert.ToDouble(tmp_Object[12]);
                            var tmp_RangeErrorLowerLimit = Convert.ToDouble(tmp_Object[13]);

                            // Records the port in ComPorts and asks the panel for the bus type
                            // already stored for that port name. The bus type then decides how the
                            // module is added, renamed and updated.
                            ComPorts.AddComPort(tmp_CurrentComPort);
                            var ComPortName = "COM" + tmp_CurrentComPort;
                            var Bus = sp_NavigationPanel.GetBusType(ComPortName);

                            // Add module (for each BusType)
                            if (tmp_NativeID == 0 | tmp_NativeID == 1)
                            {
                                // Native IDs 0 and 1 are added as a plain module. Negative IDs
                                // take the next branch, which also links the module into a
                                // container. IDs of 2 or more are added as a container module.
                                sp_NavigationPanel.AddModule(ComPortName, Bus, tmp_NativeAddress, tmp_ConverterType, tmp_IndexInDataBase, tmp_NativeID, tmp_DecPoints, tmp_AmountMessPara, tmp_DisplayUnit);
                            }
                            else if (tmp_NativeID < 0)
                            {
                                sp_NavigationPanel.AddModule(ComPortName, Bus, tmp_NativeAddress, tmp_ConverterType, tmp_IndexInDataBase, tmp_NativeID, tmp_DecPoints, tmp_AmountMessPara, tmp_DisplayUnit);

                                switch (Bus)
                                {
                                    case BusType.DBusDirect: // DBus Direct

                                        // For DBus Direct, the ID is negated to a positive
                                        // position, so -3 gives 3. The result of
                                        // GetPreviousIDNumber for the address and that position is
                                        // passed on, together with the position raised by one,
                                        // here 4, because the assignment inside the argument list
                                        // is evaluated as the argument.
                                        short b = (short)(-1 * tmp_NativeID);
                                        int t = EASYBUSFunctions.Conversions.GetPreviousIDNumber(tmp_NativeAddress, b);
                                        sp_NavigationPanel.AddModuleToContainerModule(ComPortName, Bus, t, tmp_NativeAddress, b = (short)(b + 1));
                                        break;
                                    case BusType.DBusViaProdDBus: // DBus über DBus:
                                        {
                                            // Via a production DBus, the module's own address and
                                            // converter type are passed, again with the position
                                            // raised by one. Via 1-Wire the position is passed
                                            // unchanged (ID -3 gives 3), and address and converter
                                            // type are widened to long.
                                            short s = (short)(-1 * tmp_NativeID);
                                            int tmp_RealAddress = tmp_NativeAddress;
                                            sp_NavigationPanel.AddModuleToContainerModule(ComPortName, Bus, tmp_RealAddress, tmp_ConverterType, s = (short)(s + 1));
                                            break;
                                        }
                                    case BusType.DBusViaOneWire: // DBus über 1-Wire
                                        {
                                            short s = (short)(-1 * tmp_NativeID);
                                            int tmp_RealAddress = tmp_NativeAddress;
                                            sp_NavigationPanel.AddModuleToContainerModule(ComPortName, Bus, (long)tmp_RealAddress, (long)tmp_ConverterType, s);
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                sp_NavigationPanel.AddContainerModule(ComPortName, Bus, tmp_NativeAddress, tmp_ConverterType, tmp_IndexInDataBase, tmp_NativeID, tmp_DecPoints, tmp_AmountMessPara, tmp_DisplayUnit);
                            }

                            // The unique node name is built from port name, bus, address and
                            // converter type. Later updates therefore find the node that AddModule
                            // or AddContainerModule created with those same four values.
                            var tmp_strUniqueNodeName = EASYBUSNavigationPanel.BuildUniqueNodeName(ComPortName, Bus, tmp_NativeAddress, tmp_ConverterType);

                            // Change Name
                            if (Bus == BusType.DBusDirect)
                                sp_NavigationPanel.ChangeModuleName(tmp_strUniqueNodeName, tmp_NameText);
                            else if (Bus == BusType.DBusViaOneWire)
                                sp_NavigationPanel.ChangeModuleName(tmp_strUniqueNodeName, null);

                            // Change Properties
                            if (Bus == BusType.DBusViaProdDBus || Bus == BusType.DBusDirect)
                            {
                                // Display unit, icon and measurement properties are set only for
                                // DBus Direct and DBus via production DBus; the icon key comes
                                // from the unit code through GetImageKeyFromUnitCode. Renaming
                                // above happens only for DBus Direct, which uses the module's
                                // reported name, and for 1-Wire, which passes null.
                                sp_NavigationPanel.ChangeModuleDisplayUnit(tmp_strUniqueNodeName, tmp_DisplayUnit);
                                var tmp_Unit = EASYBUSFunctions.Conversions.GetImageKeyFromUnitCode(tmp_DisplayUnit);
                                sp_NavigationPanel.ChangeModuleIcon(tmp_strUniqueNodeName, tmp_Unit);
                                sp_NavigationPanel.ChangeProperties(tmp_strUniqueNodeName, tmp_DisplayUnit, tmp_AmountMessPara, tmp_TypeRedLine, tmp_MinZyklus, tmp_MaxZyklus);
                            }
                                    
                            // Change Index in Database
                            sp_NavigationPanel.ChangeModuleIndexInDataBase(tmp_strUniqueNodeName, tmp_IndexInDataBaseInModules);

                            // Change Index in Record
                            sp_NavigationPanel.ChangeAufzeichnungsIndexInDataBase(tmp_strUniqueNodeName, tmp_IndexInDataBaseInRecord);

                            // The status text for a found module is built only for the two DBus
                            // variants; other buses leave no status text. Functions.GetType fills
                            // the type name from the address. The five markers receive the type
                            // name, module name, ID string, converter type and port.
                            if (Bus == BusType.DBusDirect || Bus == BusType.DBusViaProdDBus)
                            {
                                var tmp_NameOfObject = "";
                                Functions.GetType(tmp_NativeAddress, out tmp_NameOfObject);

                                if (XMLPathAndFileName != null)
                                {
                                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ModulAnComSchnittstelleGefunden", SystemLanguage.ToString(), out tmp_StringStatusBar);
                                    tmp_StringStatusBar = tmp_StringStatusBar
                                        .Replace("%/String1/%", tmp_NameOfObject)
                                        .Replace("%/String2/%", tmp_NameText)
                                        .Replace("%/String3/%", EASYBUSFunctions.Conversions.GetIDNumberAsString(tmp_NativeAddress))
                                        .Replace("%/String4/%", tmp_ConverterType.ToString())
                                        .Replace("%/String5/%", tmp_CurrentComPort.ToString());
                                }
                            }
                        }
                        break;
                }

                // The info label is hidden on every message and shown again only when the form is
                // initialized and a status text was produced. The new text is set through
                // ThreadSafeAccess.ChangeStatusStripLabelText.
                tssl_Info.Visible = false;
                if (Initialized)
                {
                    if (tmp_StringStatusBar != "")
                    {
                        tssl_Info.Visible = true;
                        ThreadSafeAccess.ThreadSafeAccess.ChangeStatusStripLabelText(statusStrip1, tssl_Info, tmp_StringStatusBar);
                    }
                }
            }
            catch (Exception ex)
            {
                StackTrace CurrentStackTrace = new StackTrace(true);
                string strErrorMessage = "Function: " + CurrentStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " +
                                         CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " + CurrentStackTrace.GetFrame(0).GetFileLineNumber() + " failed...\n";
                EventLogging.WriteEventLog(strErrorMessage, Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        #region Menu Items
        private void unsichtbarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Security.IsWindowsAccountValid("demo_user", "PASSWORD_PLACEHOLDER");
        }

        /// <summary>
        /// Shows the navigation panel at a width of 250 or collapses it to 0. Only the width
        /// changes; the panel and its contents stay in place.
        /// </summary>
        private void NavigationsFeldAnzeigen(bool param_b_TrueOrFalse)
        {
            if (param_b_TrueOrFalse)
                panel1.Width = 250;
            else
                panel1.Width = 0;
        }

        private void sp_NavigationPanel_evh_CollapseModuleSelection(object sender, EventArgs e)
        {
            NavigationsFeldAnzeigen(false);
            // Keeps the menu item's check mark in step with the collapsed panel. The click handler
            // is detached around the change and reattached afterwards.
            HM_AnsichtNavigationsPanelAnzeigen.Click -= hMAnsichtNavigationsPanelAnzeigenToolStripMenuItem_Click;
            HM_AnsichtNavigationsPanelAnzeigen.Checked = false;
            HM_AnsichtNavigationsPanelAnzeigen.Click += hMAnsichtNavigationsPanelAnzeigenToolStripMenuItem_Click;
        }

        private void sp_NavigationPanel_evh_ExpandModuleSelection(object sender, EventArgs e)
        {
            NavigationsFeldAnzeigen(true);
            // Does the same as the collapse handler, but checks the menu item after expanding the
            // panel to its full width.
            HM_AnsichtNavigationsPanelAnzeigen.Click -= hMAnsichtNavigationsPanelAnzeigenToolStripMenuItem_Click;
            HM_AnsichtNavigationsPanelAnzeigen.Checked = true;
            HM_AnsichtNavigationsPanelAnzeigen.Click += hMAnsichtNavigationsPanelAnzeigenToolStripMenuItem_Click;
        }

        private void hMAnsichtNavigationsPanelAnzeigenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the menu item's Checked state at the time of the click to decide whether the
            // panel is shown; sender must be a ToolStripMenuItem.
            NavigationsFeldAnzeigen(((ToolStripMenuItem)sender).Checked);
        }

        private void splitter1_DoubleClick(object sender, EventArgs e)
        {
        }

        private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // A splitter moved to the left edge (X of 0) unchecks the panel menu item, and any
            // other position checks it. The panel width itself is not changed here.
            Splitter s = sender as Splitter;
            if (s.Location.X == 0)
                HM_AnsichtNavigationsPanelAnzeigen.Checked = false;
            else
                HM_AnsichtNavigationsPanelAnzeigen.Checked = true;
        }
        #endregion Menu Items

        #region Noch verwerten
        private void sp_NavigationPanel_evh_ComPortDoubleClicked(object sender, EventArgs e)
        {
        }

        private void sp_NavigationPanel_evh_ComputerDoubleClicked(object sender, EventArgs e)
        {
        }
        #endregion Noch verwerten
        #endregion Methods
    }
}
