/*
 * Shows a computer root, its serial port nodes and the module nodes under them in an owner-drawn
 * TreeView, where each node's Tag holds a cl_Tag with port settings or module properties. The
 * constructor builds three shared context menus (computer, port, module) through
 * InitializeComponents and InitializeContextMenues. Each menu's Opening handler binds it to a
 * node, through the menu's Tag or the static SelectedTreeNode, and loads that node's settings into
 * the shared controls; click and leave handlers write them back. Public Add, Change and Get
 * methods find nodes by unique name with Nodes.Find, and serialization stores the top-level nodes.
 */
using System; // Funktionalitäten stehen in nahezu allen Programmen zur Verfügung
using System.Drawing; // Funktionalitäten für die Verwendung von Grafiken
using System.Collections; // Funktionalitäten für Hashtables, ArrayLists etc.
using System.Diagnostics; // Funktionalitäten für Ereignisprotokolle
using System.IO; // Funktionalitäten für die Verwendung von Streams
using System.Windows.Forms; // Funktionalitäten für Elemente der graphischen Oberfläche
using System.Xml; // Funktionalitäten für die Verwendung von XML
using System.Xml.Serialization; // Funktionalitäten für die XML-Serialisierung
using System.Runtime.Serialization;

// Eigene erweiterte Klassen:
using EASYBUSCommands;
using ErrorLogging; // Protokollierung von Ereignissen und Fehlern
using NeedfulThings;
using EBS20MGlobals;
using EASYBUSFunctions;
using EingabeFelder;
using XML_Helper;

namespace SideNavigationPanel
{
    #region EASYBUSNavigationPanel

    // Herkunft der Klasse:
    // von einfacher TreeView abgeleitet.

    /// <summary>
    /// SelfDefinedTreeViewClass - This class inherits the standard TreeView but adds additional functionalities which help finish the development and maintenance this component fast and vice versa.
    /// </summary>
    [Serializable()]
    public class EASYBUSNavigationPanel : TreeView, ISerializable
    {
        #region ----- Konstanten -----

        /// <summary>
        /// Offset in pixels that cms_Opened subtracts from the mouse position.
        /// </summary>
        const short _i16_Distance = 8;

        #endregion ------------------------------

        #region ----- Felder -----

        /// <summary>
        /// Read only when the port menu is built, which happens from the constructor.
        /// </summary>
        bool                        _b_UseTLogg     =   false;
        /// <summary>
        /// Same as _b_UseTLogg: the RF1 entry is added to the port menu only when this is true at
        /// build time.
        /// </summary>
        bool                        _b_UseRF1       =   false;
        /// <summary>
        /// While true, module menus lock "use in recording" and the cycle time box.
        /// </summary>
        bool                        _b_RecordIsRunning;
        /// <summary>
        /// When true, the menu-building steps, the port search start and the search result handler
        /// write extra information entries to the event log. No member of this class assigns it, so
        /// it stays at its default false and those entries are not written.
        /// </summary>
        bool                        priv_EnhancedErrorLogging;
        /// <summary>
        /// Set through DisableComPortContextMenu. While true, cms_COMEinstellungen_Opening cancels
        /// the port menu before it appears, so no device type, converter or delay can be changed
        /// from any port node.
        /// </summary>
        bool                        b_DisableComPortContextMenu;
        /// <summary>
        /// Set through DisableComputerContextMenu. While true, cms_Computer_Opening cancels the
        /// computer menu, which also means no background port search is started, because the search
        /// is only triggered from that Opening handler.
        /// </summary>
        bool                        b_DisableComputerContextMenu;

        /// <summary>
        /// Menu attached to the computer root node by AddComputer and by the deserializing
        /// constructor. Opening it starts a background port search, and the result later fills the
        /// ComPorts submenu through SearchComPortsInBackgroundTask_evh_ProcessFinished.
        /// </summary>
        System.Windows.Forms.ContextMenuStrip           cms_Computer;
        System.Windows.Forms.ToolStripMenuItem          cms_Computer_ComPorts;
        /// <summary>
        /// One menu item per port found by the last search. The array is replaced by an empty one
        /// each time a result arrives, then grown one entry at a time by AddComputerMenuStrip and
        /// finally added to the submenu in one AddRange.
        /// </summary>
        System.Windows.Forms.ToolStripMenuItem[]        cms_Computer_ComPorts_COMX;
        /// <summary>
        /// A single menu instance serves every port node. The node it is currently working on is
        /// stored in its Tag by cms_COMEinstellungen_Opening, and every port menu click handler
        /// reads that Tag back, so handlers only make sense after the menu has been opened on a
        /// port.
        /// </summary>
        System.Windows.Forms.ContextMenuStrip           cms_COMEinstellungen;
        /// <summary>
        /// The four device-type items act as one radio group: each click handler checks its own
        /// item and clears the other three. Their Checked states are what
        /// SaveCOMPortContextMenuSettings copies into the port node's ComPortContextMenuSettings.
        /// </summary>
        System.Windows.Forms.ToolStripMenuItem          cms_chb_EASYBusGeräte;
        System.Windows.Forms.ToolStripMenuItem          cms_chb_GMHHandmessgeräte;
        System.Windows.Forms.ToolStripMenuItem          cms_chb_TLogg;
        System.Windows.Forms.ToolStripMenuItem          cms_chb_WelvetorRF1;
        System.Windows.Forms.ToolStripMenuItem          cms_BusUndSchnittstellenEinstellungen;
        /// <summary>
        /// Converter choice inside the bus settings submenu. Only the selected index is stored,
        /// translated to a Pegelwandler value by GetConverterTypeFromSelectedIndex, so the visible
        /// entry text never reaches the node's settings.
        /// </summary>
        System.Windows.Forms.ToolStripComboBox          cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler;
        System.Windows.Forms.ToolStripMenuItem          cms_ModuleSuchen;
        System.Windows.Forms.ToolStripMenuItem          cms_SchnittstelleNichtVerwenden;
        System.Windows.Forms.ToolStripSeparator         cms_Trennlinie1;
        System.Windows.Forms.ToolStripSeparator         cms_Trennlinie2;
        /// <summary>
        /// Box for the additional delay in milliseconds, restricted to digits. Its text is parsed
        /// as Int16 whenever SaveCOMPortContextMenuSettings runs, and it is filled back from the
        /// settings when a port menu opens.
        /// </summary>
        EingabeFelder.ExtendedToolStripTextBox          etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay;
        /// <summary>
        /// Shared menu for every module node. cms_Modul_Opening binds it to the selected node and
        /// LoadModuleContextMenuSettings puts that node's recording flag and cycle time into the
        /// controls below.
        /// </summary>
        System.Windows.Forms.ContextMenuStrip           cms_Modul;
        System.Windows.Forms.ToolStripMenuItem          cms_UseInRecording;
        System.Windows.Forms.ToolStripMenuItem          cms_AddModuleView;
        /// <summary>
        /// Cycle time box of the module menu. The user types a number with an optional unit;
        /// cmtb_ModuleCycleTime_LostFocus converts it to whole milliseconds, rounds it to a
        /// multiple of 500 ms and stores it in the selected module's tag.
        /// </summary>
        System.Windows.Forms.ToolStripTextBox           cmtb_ModuleCycleTime;

        /// <summary>
        /// Image list filled by AddImagesToImageList, which then assigns it to the TreeView's
        /// ImageList. The constructor and InitializeComponents each create a new empty list here,
        /// so the field does not always hold the list the tree is showing.
        /// </summary>
        public ImageList StrukturImageList;

        #endregion -------------------------------

        #region ----- Properties -----

        /// <summary>
        /// Cached count of modules flagged UseModuleInRecording.
        /// </summary>
        private short priv_i16_SelectedModules;
        /// <summary>
        /// Property SelectedModules
        /// </summary>
        /// <returns>Gibt die aktuell ausgewählten Module zurück</returns>
        public short SelectedModules
        {
            // Reading this property also recounts, so the value always matches the current tree.
            get
            {
                // The cached field is overwritten by the recount, so any drift caused by the
                // increments and decrements in SaveModuleContextMenuSettings is corrected whenever
                // this property is read.
                IsModuleCountExceeded();
                return (this.priv_i16_SelectedModules);
            }
        }

        /// <summary>
        /// Recounts the recording modules and reports whether no further module may be added.
        /// </summary>
        private bool IsModuleCountExceeded()
        {
            // The result is computed after the recount, so callers get both a fresh
            // priv_i16_SelectedModules and the limit test in one call.
            bool bIsModuleCountExceeded = false;

            // Erstmal neu zählen:
            priv_i16_SelectedModules = 0;
            // Walks computer root, then ports, then the nodes under each port. A node whose Name
            // contains the container suffix is not counted itself; only its children are. Example:
            // a port with one flagged plain module and a container with two flagged children
            // counts 3. The casts are unchecked, so there must be a root node and every visited
            // node needs a cl_Tag with ModuleProperties.
            foreach (TreeNode tn0 in Nodes[0].Nodes)
            {
                    foreach (TreeNode tn1 in tn0.Nodes)
                    {
                        // Container detection relies only on the node Name containing
                        // str_ContainerModule, which AddContainerModule appends when it creates
                        // the container node.
                        if (tn1.Name.Contains(str_ContainerModule))
                        {
                            foreach (TreeNode tn2 in tn1.Nodes)
                            {
                                if (((EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn2.Tag).ModuleProperties.UseModuleInRecording)
                                {
                                    priv_i16_SelectedModules++;
                                }
                            }
                        }
                        else
                        {
                            if (((EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn1.Tag).ModuleProperties.UseModuleInRecording)
                            {
                                priv_i16_SelectedModules++;
                            }
                        }
                    }
            }

            // Uses >= because the test runs before a new module is added.
            if (priv_i16_SelectedModules >= priv_i16_MaximumModuleCount)
            {
                // With the default limit of 20, a count of 20 already reports exceeded, so at most
                // 20 modules can be switched on through the menu.
                bIsModuleCountExceeded = true;
            }

            return (bIsModuleCountExceeded);
        }

        /// <summary>
        /// Limit read by IsModuleCountExceeded and SaveModuleContextMenuSettings; the backing field
        /// defaults to 20. The setter accepts any short value without checks, so 0 or a negative
        /// limit makes every new addition count as exceeded.
        /// </summary>
        public short MaximumModuleCount
        {
            get
            {
                return (this.priv_i16_MaximumModuleCount);
            }
            set
            {
                priv_i16_MaximumModuleCount = value;
            }
        }

        /// <summary>
        /// Setting the path or the language relabels the menus at once.
        /// </summary>
        private string priv_XMLPathAndFileName;
        /// <summary>
        /// Path of the XML label file used by every GetLabelFromXMLFile call in this class,
        /// including paint and tooltip code. Setting it to null makes NameStaticLabels skip
        /// relabelling, so the menus keep their placeholder texts.
        /// </summary>
        public string XMLPathAndFileName
        {
            get
            {
                return (priv_XMLPathAndFileName);
            }
            set
            {
                priv_XMLPathAndFileName = value;
                NameStaticLabels();
            }
        }

        /// <summary>
        /// Current user interface language. Its ToString() result is passed as the language key to
        /// every label lookup, so the enum member names must match the language keys in the label
        /// file.
        /// </summary>
        private Sprache priv_SystenLanguage;
        public Sprache SystemLanguage
        {
            get
            {
                return (priv_SystenLanguage);
            }
            set
            {
                priv_SystenLanguage = value;
                NameStaticLabels();
            }
        }

        /// <summary>
        /// Loads every visible menu label from the XML label file in the current language.
        /// </summary>
        private void NameStaticLabels()
        {
            // Without a label file nothing is relabelled. The menus must already exist at this
            // point, which holds because the constructor builds them before any property can be
            // set.
            if (XMLPathAndFileName != null)
            {
                string Label;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, this.cms_BusUndSchnittstellenEinstellungen.Name, SystemLanguage.ToString(), out Label);
                this.cms_BusUndSchnittstellenEinstellungen.Text = Label;

                // The version info of the entry assembly selects the label set.
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
                // Reads the version info of the first module of the entry assembly. Its
                // CompanyName decides which label keys are used for the two standard device-type
                // items; the other labels do not depend on it.
                System.Reflection.Module[] modules = assembly.GetModules();
                System.Diagnostics.FileVersionInfo vi = System.Diagnostics.FileVersionInfo.GetVersionInfo(modules[0].FullyQualifiedName);
                // A match on one specific company string swaps in alternative label keys for the
                // EASYBus item and the handheld device item; otherwise the items' own Names are
                // used as keys.
                if (vi.CompanyName.Contains("Example Instruments Ltd"))
                {
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "cms_chb_KOBUSGeräte", SystemLanguage.ToString(), out Label);
                    this.cms_chb_EASYBusGeräte.Text = Label;
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "cms_chb_BELSAVIAHandmessgeräte", SystemLanguage.ToString(), out Label);
                    this.cms_chb_GMHHandmessgeräte.Text = Label;
                }
                else
                {
                    // Use the defaults
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, this.cms_chb_EASYBusGeräte.Name, SystemLanguage.ToString(), out Label);
                    this.cms_chb_EASYBusGeräte.Text = Label;
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, this.cms_chb_GMHHandmessgeräte.Name, SystemLanguage.ToString(), out Label);
                    this.cms_chb_GMHHandmessgeräte.Text = Label;
                }

                // Most items use their own Name as the label key, so renaming a menu item also
                // changes which XML entry it reads. The keys below that are string literals do not
                // follow item renames.
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, this.cms_COMEinstellungen.Name, SystemLanguage.ToString(), out Label);
                this.cms_COMEinstellungen.Text = Label;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, this.cms_Computer_ComPorts.Name, SystemLanguage.ToString(), out Label);
                this.cms_Computer_ComPorts.Text = Label;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, this.cms_Computer.Name, SystemLanguage.ToString(), out Label);
                this.cms_Computer.Text = Label;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, this.cms_Modul.Name, SystemLanguage.ToString(), out Label);
                this.cms_Modul.Text = Label;
                // The module search item reads the fixed key "SeekModules" rather than its Name,
                // and the add-view item also uses a literal key.
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "SeekModules", SystemLanguage.ToString(), out Label);
                this.cms_ModuleSuchen.Text = Label;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, this.cms_SchnittstelleNichtVerwenden.Name, SystemLanguage.ToString(), out Label);
                this.cms_SchnittstelleNichtVerwenden.Text = Label;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, this.cms_UseInRecording.Name, SystemLanguage.ToString(), out Label);
                this.cms_UseInRecording.Text = Label;
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "cms_ModulAnsichtHinzufügenNeueModulAnsicht", SystemLanguage.ToString(), out Label);
                this.cms_AddModuleView.Text = Label;

                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "AdditionalDelay", SystemLanguage.ToString(), out Label);
                // The unit is appended here rather than read from the label file.
                this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.Description = Label + " [ms]";
                // Relabelling resets the additional delay box to 0.
                this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.Text = "0"; // Default
                // The delay box gets its description, default text and tooltip from here; its
                // tooltip key is separate from its description key.
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "AdditionalDelayToolTip", SystemLanguage.ToString(), out Label);
                this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.ToolTipText = Label;
            }
        }

        /// <summary>
        /// Read by the module menu, the module menu paint handler and DrawNode. While true,
        /// recorded modules are marked with a red dot instead of the check image, and the module
        /// menu locks its recording toggle and cycle time box.
        /// </summary>
        public bool IsRecordRunning
        {
            get
            {
                return (this._b_RecordIsRunning);
            }
            set
            {
                this._b_RecordIsRunning = value;
            }
        }

        #endregion ------------------------------

        #region ----- Events -----

        /// <summary>
        /// Raised from cms_UseInRecording_Click through Globals.RaiseEvent with the module node and
        /// its cl_Tag as parameters, after the node's recording flag has been saved.
        /// </summary>
        public event EventHandler evh_IncludeModuleInActualRecord;

        /// <summary>
        /// Shows the node's own context menu at the current cursor position.
        /// </summary>
        public void RaiseNodeMouseClickEvent(TreeNode param_TreeNode)
        {
            // The node must have a ContextMenuStrip; for a port node whose menu was removed during
            // a running search, ContextMenuStrip is null and this call throws.
            param_TreeNode.ContextMenuStrip.Show(MousePosition.X, MousePosition.Y);
        }

        /// <summary>
        /// Selects the clicked node before the base handler runs, so menu Opening handlers that
        /// read SelectedNode see this node.
        /// </summary>
        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // GetNodeAt with the event's coordinates is preferred.
                TreeNode tn = this.GetNodeAt(e.X, e.Y);
                if (tn != null)
                {
                    this.SelectNode(tn);
                }
                else
                {
                    this.SelectNode(e.Node);
                    tn = e.Node;
                }

                // Stored in static fields.
                SelectedTreeNode = tn;
                // The static fields are read later by cms_UseInRecording_Click and
                // cmtb_ModuleCycleTime_LostFocus to know which module to change, and by
                // cms_Modul_Opening when SelectedNode is null.
                SelectedTreeNodeFullPath = tn.FullPath;

                // Only names of the form "COM" plus up to three more characters are port nodes;
                // for example "COM12" has length 5.
                if (tn.Name.Substring(0, 3) == "COM" && tn.Name.Length <= (3 + 3)) // Einstellungen für ComPorts und nicht auf Module anwenden.
                {

                    // Prevent to Turn OFF Context Menu if necessery
                    this.RealignProgressBars();

                    // A visible progress bar named "ProgressBar" plus the port name marks a search
                    // running on that port.
                    bool b_walked = false;
                    // Scans the panel's child controls by full type name and exact name, so only
                    // the bar for this port counts; other control types and bars of other ports
                    // are skipped.
                    foreach (var cn in this.Controls)
                    {
                        if ((cn.GetType().ToString() == "System.Windows.Forms.ProgressBar") && (((ProgressBar)cn).Name == "ProgressBar" + tn.Name))
                        {
                            ProgressBar pb = (ProgressBar)cn;
                            if (pb.Visible == true)
                            {
                                b_walked = true;
                            }
                        }
                    }

                    // While the bar for this port is visible, the node loses its menu, so no port
                    // settings change while a search runs on it. Otherwise the shared port menu is
                    // reattached, which restores it after the search bar is hidden or removed.
                    if (b_walked == true)
                    {
                        tn.ContextMenuStrip = null;
                    }
                    else
                    {
                        tn.ContextMenuStrip = this.cms_COMEinstellungen;
                    }
                }

                // The base call raises NodeMouseClick, handled by
                // EASYBUSNavigationPanel_NodeMouseClick, only after selection, static fields and
                // the port menu have been set up.
                base.OnNodeMouseClick(e);
            }
            catch (Exception ex)
            {
                // Every catch block in this class uses the same pattern.
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                // Frame 0 of a freshly created stack trace is the method containing this catch, so
                // the text names where the error was caught. File name and line number need debug
                // symbols; without them they come back as null and 0.
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                // The new exception carries the original as InnerException and appends the
                // executing assembly's full name, so callers see a generic Exception type.
                throw (new Exception(text + " failed...\n" + System.Reflection.Assembly.GetExecutingAssembly().FullName.ToString(), ex));
            }
        }

        /// <summary>
        /// Mono opens a node's context menu (WM_CONTEXTMENU, point in screen coordinates) before it
        /// raises the node click; Windows clicks the node first. The node under the mouse is clicked
        /// here first, so that the menus' Opening handlers work on it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Only WM_CONTEXTMENU is intercepted; every message, this one included, still goes on
            // to base.WndProc afterwards, so the normal menu display is not suppressed.
            if (m.Msg == 0x007B) // WM_CONTEXTMENU
            {
                // The Point(int) constructor takes x from the low 16 bits and y from the high 16
                // bits of LParam, which is how WM_CONTEXTMENU packs the screen position;
                // PointToClient then converts it to tree coordinates.
                Point pt = this.PointToClient(new Point(m.LParam.ToInt32()));
                TreeNode tn = this.GetNodeAt(pt);
                if (tn != null)
                {
                    // A synthetic right click with click count 1 is sent through OnNodeMouseClick,
                    // so the node is selected and its menu reattached before base.WndProc displays
                    // that menu.
                    this.OnNodeMouseClick(new TreeNodeMouseClickEventArgs(tn, MouseButtons.Right, 1, pt.X, pt.Y));
                }
            }
            base.WndProc(ref m);
        }

        // Use this function to call an event in EASYBUSNavigationPanel class
        public static void RaiseEvent(EventHandler e, Object o)
        {
            // The delegate is read once into a local before the null check, so the same list is
            // tested and invoked. Handlers receive o as sender and null as EventArgs, so they must
            // not dereference e.
            EventHandler a = e;
            if (a != null)
            {
                a(o, null);
            }
        }

        // Wird von der Laufzeitumgebung beim Initialisieren der Komponente aufgerufen
        // um Eigenschaften für die Komponente festzulegen.
        private void InitializeContextMenues()
        {
            // Each call adds another subscription and builds new menus that replace the menu
            // fields; DeleteAll reaches this method again through InitializeComponents.
            this.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.EASYBUSNavigationPanel_NodeMouseClick);

            if (this.priv_EnhancedErrorLogging)
            {
                EventLogging.WriteEventLog("Initializing Context Menues", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
            }

            try
            {
                // INITIALIZE CONTEXT MENUE
                InitializeComputerContextMenuStrip();
                // Each builder creates its own menu objects and items; all three must have run
                // before the event wiring below, which dereferences those fields.
                InitializeCOMPortContextMenuStrip();
                InitializeModuleContextMenuStrip();

                // MOUSELEAVE on contextmenuitem to close contextmenue
                cms_COMEinstellungen.MouseLeave += new System.EventHandler(this.MouseLeave);
                cms_Modul.MouseLeave += new System.EventHandler(this.MouseLeave);
                // Both the ComPorts item and its dropdown close the chain on leave, so leaving
                // either the item or its open submenu is handled.
                cms_Computer_ComPorts.MouseLeave += new System.EventHandler(this.MouseLeave);
                cms_Computer_ComPorts.DropDown.MouseLeave += new System.EventHandler(this.MouseLeave);
                cms_BusUndSchnittstellenEinstellungen.DropDown.MouseLeave += new System.EventHandler(this.MouseLeave);

                // Events on contextmenue-contextmenuitem
                cms_Computer_ComPorts.DropDown.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.evf_ContextMenue_Closing);
                // The same Closing handler is attached to every menu and dropdown, so clicking a
                // checkbox item in any of them leaves that menu open.
                cms_COMEinstellungen.Closing += new ToolStripDropDownClosingEventHandler(this.evf_ContextMenue_Closing);
                cms_Modul.Closing += new ToolStripDropDownClosingEventHandler(this.evf_ContextMenue_Closing);
                cms_Computer.Closing += new ToolStripDropDownClosingEventHandler(this.evf_ContextMenue_Closing);
                cms_BusUndSchnittstellenEinstellungen.DropDown.Closing += new ToolStripDropDownClosingEventHandler(this.evf_ContextMenue_Closing);

                // Events on contextmenuitem-contextmenuitem-item
                cms_Modul.Opened += new System.EventHandler(this.cms_Opened);
                // cms_Opened runs after the menu is shown and repositions it next to the cursor;
                // cms_Modul_Opening also moves the module menu, but Opened comes later, so the
                // position set in cms_Opened is the one that stays.
                cms_Computer.Opened += new System.EventHandler(this.cms_Opened);
                cms_COMEinstellungen.Opened += new System.EventHandler(this.cms_Opened);

                if (this.priv_EnhancedErrorLogging)
                {
                    EventLogging.WriteEventLog("Initializing Context Menues Done", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                throw (new Exception(text + " failed...\n" + System.Reflection.Assembly.GetExecutingAssembly().FullName.ToString(), ex));
            }
        }

        void EASYBUSNavigationPanel_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Reassigning SelectedNode to itself keeps the current selection after the base click
            // handling.
            this.SelectedNode = this.SelectedNode;
        }

        /// <summary>
        /// Returns true when the point lies on the given menu object or any of its visible
        /// dropdowns, searched recursively.
        /// </summary>
        bool IsObjectSelected(System.Object param_o_Object, Point param_pt_MousePosition)
        {
            bool b_IsObjectSelected = false;

            if (param_o_Object is ContextMenuStrip)
            {
                ContextMenuStrip cms = (ContextMenuStrip)param_o_Object;
                if (cms.Visible)
                {
                    // A 1x1 rectangle at the cursor serves as a containment test. Only when the
                    // strip itself does not contain the point are its items checked, and the loop
                    // stops at the first item that reports a hit.
                    if (!cms.Bounds.IntersectsWith(new System.Drawing.Rectangle(param_pt_MousePosition.X, param_pt_MousePosition.Y, 1, 1)))
                    {
                        foreach (var v in cms.Items)
                        {
                            if (b_IsObjectSelected)
                            {
                                break;
                            }
                            b_IsObjectSelected = this.IsObjectSelected(v, param_pt_MousePosition);
                        }
                    }
                    else
                    {
                        b_IsObjectSelected = true;
                    }
                }
            }
            else if (param_o_Object is ToolStripMenuItem)
            {
                ToolStripMenuItem tsmi = (ToolStripMenuItem)param_o_Object;
                if (tsmi.Visible)
                {
                    // Uses Owner bounds because a ToolStripItem's own Bounds are relative to its
                    // strip, not to the screen.
                    if (!tsmi.Owner.Bounds.IntersectsWith(new System.Drawing.Rectangle(param_pt_MousePosition.X, param_pt_MousePosition.Y, 1, 1)))
                    {
                        // A menu item the cursor is not over and that has no dropdown items ends
                        // this branch with false.
                        if (tsmi.DropDownItems.Count > 0)
                        {
                            foreach (var v in tsmi.DropDownItems)
                            {
                                if (b_IsObjectSelected)
                                {
                                    break;
                                }
                                b_IsObjectSelected = this.IsObjectSelected(v, param_pt_MousePosition);
                            }
                        }
                    }
                    else
                    {
                        b_IsObjectSelected = true;
                    }
                }
            }
            else if (param_o_Object is ToolStripDropDownMenu)
            {
                ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)param_o_Object;
                if (tsddm.Visible)
                {
                    if (!tsddm.Bounds.IntersectsWith(new System.Drawing.Rectangle(param_pt_MousePosition.X, param_pt_MousePosition.Y, 1, 1)))
                    {
                        if (tsddm.Items.Count > 0)
                        {
                            foreach (var v in tsddm.Items)
                            {
                                if (b_IsObjectSelected)
                                {
                                    break;
                                }
                                b_IsObjectSelected = this.IsObjectSelected(v, param_pt_MousePosition);
                            }
                        }
                    }
                    else
                    {
                        b_IsObjectSelected = true;
                    }
                }
            }
            else if (param_o_Object is ToolStripSeparator)
            {

            }
            else if (param_o_Object is ToolStripComboBox)
            {
                // Separators are never a hit. A combo box counts as a hit when the strip it
                // currently sits on contains the point, since its own bounds are relative to that
                // strip.
                ToolStripComboBox tscb = (ToolStripComboBox)param_o_Object;
                if (tscb.Visible)
                {
                    // A combo box counts only by its parent strip's bounds.
                    if (tscb.GetCurrentParent().Bounds.IntersectsWith(new System.Drawing.Rectangle(param_pt_MousePosition.X, param_pt_MousePosition.Y, 1, 1)))
                    {
                        b_IsObjectSelected = true;
                    }
                }
            }

            // Objects of any type not tested above return false.
            return (b_IsObjectSelected);
        }

        /// <summary>
        /// Closes a menu and walks up through OwnerItem and GetCurrentParent until a
        /// ContextMenuStrip is closed.
        /// </summary>
        bool CloseMenu(System.Object param_o_MenuItem)
        {
            bool b_MenuWasClosed = false;

            if (param_o_MenuItem is ContextMenuStrip)
            {
                ContextMenuStrip cms = (ContextMenuStrip)param_o_MenuItem;
                // CloseCalled is not one of the reasons the Closing handler cancels, so this close
                // goes through.
                cms.Close(ToolStripDropDownCloseReason.CloseCalled);
                b_MenuWasClosed = true;
            }
            else if (param_o_MenuItem is ToolStripDropDownMenu)
            {
                ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)param_o_MenuItem;
                tsddm.Close();
                // After closing a dropdown, recursion continues with the item that owns it, then
                // with that item's parent strip, until a ContextMenuStrip is reached and closed.
                b_MenuWasClosed = this.CloseMenu(tsddm.OwnerItem);
            }
            else if (param_o_MenuItem is ToolStripDropDownItem)
            {
                ToolStripDropDownItem tsddi = (ToolStripDropDownItem)param_o_MenuItem;
                // GetCurrentParent can return null for an item that is not on a strip; null
                // matches none of the type tests, so the walk stops and false is returned.
                b_MenuWasClosed = this.CloseMenu(tsddi.GetCurrentParent());
            }

            // True only if the walk ended at a ContextMenuStrip and closed it.
            return (b_MenuWasClosed);
        }

        /// <summary>
        /// MouseLeave handler: closes the menu chain unless the cursor has moved onto another open
        /// part of the same chain.
        /// </summary>
        void MouseLeave(object sender, EventArgs e)
        {
            Point pt_MousePosition = Control.MousePosition;
            pt_MousePosition = new Point(pt_MousePosition.X, Control.MousePosition.Y);
            // Control.MousePosition is in screen coordinates, matching the screen bounds of the
            // top-level dropdowns that IsObjectSelected tests.
            bool b_ObjectSelected = IsObjectSelected(sender, pt_MousePosition);
            if (b_ObjectSelected == false)
            {
                // The sender is the object whose MouseLeave fired, so closing starts there and
                // climbs to the root context menu.
                CloseMenu(sender);
            }
        }

        /// <summary>
        /// Keeps menus open when an item is clicked.
        /// </summary>
        void evf_ContextMenue_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            Point ConMenuRec = Control.MousePosition;
            Point pt_MousePosition = new Point(ConMenuRec.X, Control.MousePosition.Y);

            // Only ItemClicked is cancelled. AppClicked is allowed explicitly, and any other
            // reason, such as CloseCalled or Keyboard, keeps the default and the menu closes.
            if (e.CloseReason == System.Windows.Forms.ToolStripDropDownCloseReason.ItemClicked)
            {
                // Der User will, dass das Schnellmenue bestehen bleibt.
                e.Cancel = true;
                return;
            }
            else if (e.CloseReason == System.Windows.Forms.ToolStripDropDownCloseReason.AppClicked)
            {
                // Finalisiere die Schließung. Schließe das Menue wirklich.
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Toggles a port in the tree from the computer menu.
        /// </summary>
        void Clicked_cms_Computer_ComPorts_COMX(object sender, EventArgs e)
        {
            // With CheckOnClick, the item's Checked state is already toggled when Click is raised,
            // so false here means the user has just unticked this port.
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;

            if (tsmi.Checked == false)
            {
                // Precondition: a node named like the item text exists. Find returns an empty
                // array otherwise, and indexing it throws. The progress bar is removed before the
                // node so no bar is left without its node.
                TreeNode[] tn = this.Nodes.Find(tsmi.Text, true);
                this.RemoveProgressBar(tsmi.Text);
                tn[0].Remove();
            }
            else
            {
                // AddComPort does nothing for a name already in the tree; evhComPortAdded is then
                // raised with the port name in a one-element object array.
                TreeNode[] tn = this.Nodes.Find(tsmi.Text, true);
                if (tn != null)
                {
                    this.AddComPort(tsmi.Text);
                    NeedfulThings.Functions.RaiseEvent(this.evhComPortAdded, new object[] { tsmi.Text });
                }
            }

        }

        /// <summary>
        /// Builds the computer menu with one "ComPorts" submenu.
        /// </summary>
        private void InitializeComputerContextMenuStrip()
        {
            // The port item array starts empty; items are only created once a search result
            // arrives.
            this.cms_Computer = new System.Windows.Forms.ContextMenuStrip();
            this.cms_Computer_ComPorts = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_Computer_ComPorts_COMX = new System.Windows.Forms.ToolStripMenuItem[0];
            this.cms_Computer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cms_Computer_ComPorts});
            this.cms_Computer.Name = "cms_Computer";
            this.cms_Computer.Size = new System.Drawing.Size(153, 48);
            // Opening this menu triggers a new port search each time, so the submenu is rebuilt
            // from the latest result rather than kept from an earlier one.
            this.cms_Computer.Opening += new System.ComponentModel.CancelEventHandler(this.cms_Computer_Opening);
            // 
            // cms_Computer_ComPorts
            // 
            this.cms_Computer_ComPorts.Name = "cms_Computer_ComPorts";
            this.cms_Computer_ComPorts.Size = new System.Drawing.Size(152, 22);
            this.cms_Computer_ComPorts.Text = "ComPorts";

        }

        /// <summary>
        /// Grows the port item array by one and appends an entry for the given port name.
        /// </summary>
        private void AddComputerMenuStrip(string ComPortNameAndNumber)
        {
            // Each call copies the array into one that is one element longer and fills the new
            // last slot. The items are only created here; the search result handler adds the whole
            // array to the submenu afterwards.
            Array.Resize(ref cms_Computer_ComPorts_COMX, cms_Computer_ComPorts_COMX.Length + 1); // Increment array by one field...
            cms_Computer_ComPorts_COMX[cms_Computer_ComPorts_COMX.Length - 1] = new System.Windows.Forms.ToolStripMenuItem(ComPortNameAndNumber);
            cms_Computer_ComPorts_COMX[cms_Computer_ComPorts_COMX.Length - 1].Click += new System.EventHandler(this.Clicked_cms_Computer_ComPorts_COMX);
            // CheckOnClick flips Checked before Clicked_cms_Computer_ComPorts_COMX reads it, which
            // is how that handler tells adding from removing.
            cms_Computer_ComPorts_COMX[cms_Computer_ComPorts_COMX.Length - 1].CheckOnClick = true;
            // Name gets a prefix, for example cms_Computer_ComPorts_COM3, while Text stays the
            // bare port name, which the click handler uses to find and create the port node.
            cms_Computer_ComPorts_COMX[cms_Computer_ComPorts_COMX.Length - 1].Name = "cms_Computer_ComPorts_" + ComPortNameAndNumber;
            cms_Computer_ComPorts_COMX[cms_Computer_ComPorts_COMX.Length - 1].Size = new System.Drawing.Size(152, 22);
        }

        #region ----- EVENTS -----

        /// <summary>
        /// Process on opening of contextmenue.
        /// Moves the contextmenue to the current mouse position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        void cms_Opened(object sender, EventArgs e)
        {
            // Positions the opened menu so the cursor sits _i16_Distance pixels inside it.
            Point ptContextMenuePosition = Control.MousePosition;
            Point P = new Point(ptContextMenuePosition.X, Control.MousePosition.Y);
            ((ContextMenuStrip)sender).Left = P.X - _i16_Distance;
            ((ContextMenuStrip)sender).Top = P.Y - _i16_Distance;
        }

        /// <summary>
        /// Starts a background search for COM ports each time the computer menu opens.
        /// </summary>
        void cms_Computer_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The disable flag is checked first, so while it is set no search starts and the
                // menu stays closed.
                if (this.b_DisableComputerContextMenu)
                {
                    e.Cancel = true;
                }
                else
                {
                    if (this.priv_EnhancedErrorLogging)
                    {
                        EventLogging.WriteEventLog("Searching ComPorts In Background", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                    }
                    // A new task object and a new subscription are created for every opening. The
                    // result arrives in SearchComPortsInBackgroundTask_evh_ProcessFinished, whose
                    // sender carries the found port numbers.
                    EASYBUSFunctions.SearchComPortsInBackground backgroundtask = new SearchComPortsInBackground();
                    backgroundtask.evh_ProcessFinished += new System.EventHandler(this.SearchComPortsInBackgroundTask_evh_ProcessFinished);

                    if (this.priv_EnhancedErrorLogging)
                    {
                        EventLogging.WriteEventLog("Starting Background Task", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                    }
                    backgroundtask.StartProcessInBackground();
                    if (this.priv_EnhancedErrorLogging)
                    {
                        EventLogging.WriteEventLog("Searching ComPorts In Background done", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                    }
                }
            }
            catch (Exception exc)
            {
                EventLogging.WriteEventLog("Opening Computer's ComPorts failed...", System.Reflection.Assembly.GetExecutingAssembly(), exc, EventLogEntryType.Error);
                // Errors are logged and rethrown wrapped, which propagates out of the Opening
                // event handler.
                throw (new Exception("Opening Computer's ComPorts failed...", exc));
            }
        }

        /// <summary>
        /// Closes the port menu with AppClicked, which the Closing handler lets through.
        /// </summary>
        void cms_ModuleSuchen_Click(object sender, EventArgs e)
        {
            // Nachschauen, ob Aufrufe von einem Menue kamen / ein Menue im Aufrufweg
            // war und das Menu schließen
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
                if (tsmi.GetCurrentParent() is ContextMenuStrip)
                {
                    ContextMenuStrip cms = (ContextMenuStrip)tsmi.GetCurrentParent();
                    cms.Close(ToolStripDropDownCloseReason.AppClicked);
                }
            }

            // Tag is set in cms_COMEinstellungen_Opening.
            TreeNode tionsmenue_parentnode = (TreeNode)this.cms_COMEinstellungen.Tag;
            // The bound port node is passed as sender of evh_SearchModulesOnComPort. If the port
            // menu was never opened its Tag is null and no event is raised.
            if (tionsmenue_parentnode != null)
            {
                EASYBUSNavigationPanel.RaiseEvent(this.evh_SearchModulesOnComPort, tionsmenue_parentnode);
            }
        }

        /// <summary>
        /// The four device-type entries act as radio buttons: each handler clears the other three.
        /// </summary>
        public void cms_chb_EASYBusGeräte_Click(object sender, EventArgs e)
        {
            // The bound node comes from the menu Tag set when the menu opened; each of the four
            // device-type handlers relies on it being set.
            TreeNode tn = (TreeNode)this.cms_COMEinstellungen.Tag;

            this.cms_chb_TLogg.Checked = false;
            this.cms_chb_WelvetorRF1.Checked = false;
            this.cms_chb_GMHHandmessgeräte.Checked = false;
            this.cms_chb_EASYBusGeräte.Checked = true;

            // Choosing this type enables module search and the bus settings submenu; the converter
            // box is shown only for this type.
            this.cms_ModuleSuchen.Enabled = true;
            this.cms_BusUndSchnittstellenEinstellungen.Enabled = true;
            this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.Visible = true;

            // SaveCOMPortContextMenuSettings snapshots all four checks, the converter index and
            // the delay, so the node's stored settings follow the menu state right after the
            // click.
            this.SaveCOMPortContextMenuSettings(ref tn);
        }

        void cms_chb_GMHHandmessgeräte_Click(object sender, EventArgs e)
        {
            TreeNode tn = (TreeNode)this.cms_COMEinstellungen.Tag;

            this.cms_chb_TLogg.Checked = false;
            this.cms_chb_WelvetorRF1.Checked = false;
            this.cms_chb_GMHHandmessgeräte.Checked = true;
            this.cms_chb_EASYBusGeräte.Checked = false;

            this.cms_ModuleSuchen.Enabled = true;
            this.cms_BusUndSchnittstellenEinstellungen.Enabled = true;
            // Handheld devices keep bus settings enabled but hide the converter box, so only the
            // delay can be edited for them.
            this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.Visible = false;

            this.SaveCOMPortContextMenuSettings(ref tn);
        }

        void cms_chb_WelvetorRF1_Click(object sender, EventArgs e)
        {
            TreeNode tn = (TreeNode)this.cms_COMEinstellungen.Tag;

            this.cms_chb_TLogg.Checked = false;
            this.cms_chb_WelvetorRF1.Checked = true;
            this.cms_chb_GMHHandmessgeräte.Checked = false;
            this.cms_chb_EASYBusGeräte.Checked = false;

            this.cms_ModuleSuchen.Enabled = true;
            // RF1 and T-Logg have no bus settings, so the bus settings submenu is disabled for
            // them.
            this.cms_BusUndSchnittstellenEinstellungen.Enabled = false;
            this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.Visible = false;

            this.SaveCOMPortContextMenuSettings(ref tn);
        }

        void cms_chb_TLogg_Click(object sender, EventArgs e)
        {
            TreeNode tn = (TreeNode)this.cms_COMEinstellungen.Tag;

            this.cms_chb_TLogg.Checked = true;
            this.cms_chb_WelvetorRF1.Checked = false;
            this.cms_chb_GMHHandmessgeräte.Checked = false;
            this.cms_chb_EASYBusGeräte.Checked = false;

            // T-Logg, like RF1, keeps module search enabled but disables the bus settings submenu.
            this.cms_ModuleSuchen.Enabled = true;
            this.cms_BusUndSchnittstellenEinstellungen.Enabled = false;
            this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.Visible = false;

            this.SaveCOMPortContextMenuSettings(ref tn);
        }

        /// <summary>
        /// Writes the chosen converter into the settings object in the port node's Tag.
        /// </summary>
        void cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler also runs when LoadCOMPortContextMenuSettings or the private
            // SaveCOMPortContextMenuSettings set SelectedIndex; only the public overload detaches
            // it while setting the index.
            ToolStripComboBox tscb = sender as ToolStripComboBox;

            TreeNode tn = (TreeNode)this.cms_COMEinstellungen.Tag;
            // Requires the bound port node to carry a cl_Tag whose MenuSettings.Content is an
            // object array holding the port settings at index 0, as the Save methods store them.
            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = tn.Tag as EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;
            EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings settings = ((Object[])nodetag.MenuSettings.Content)[0] as EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings;

            // SaveCOMPortContextMenuSettings then replaces this settings object with a new one
            // built from the same combo index, so the stored converter ends up the same.
            settings.ConverterType = GetConverterTypeFromSelectedIndex(tscb.SelectedIndex);

            this.SaveCOMPortContextMenuSettings(ref tn);
        }

        /// <summary>
        /// Saves the delay when focus leaves the box, then closes its submenu.
        /// </summary>
        void etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay_TextBoxLeave(object sender, EventArgs e)
        {
            // Saving happens before the submenu closes, so the typed delay is stored even though
            // the box disappears with its dropdown.
            TreeNode tn = (TreeNode)this.cms_COMEinstellungen.Tag;
            this.SaveCOMPortContextMenuSettings(ref tn);

            ToolStripDropDownMenu Current = this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.GetCurrentParent() as ToolStripDropDownMenu;
            Current.Close();
        }

        /// <summary>
        /// Removes the port node from the root collection and raises evh_ComPortRemoved with it.
        /// </summary>
        void cms_SchnittstelleNichtVerwenden_Click(object sender, EventArgs e)
        {
            // The port node is detached from whatever collection holds it. Its Tag and settings
            // stay on the detached node, which is then handed to the event subscribers.
            TreeNode tn = (TreeNode)this.cms_COMEinstellungen.Tag;
            // the port hangs under the computer node; Mono's Nodes.Remove removes root nodes only
            tn.Remove();
            EventHandler evf_ComPortRemoved = this.evh_ComPortRemoved;
            NeedfulThings.Functions.RaiseEvent(evf_ComPortRemoved, new object[] { tn });
        }

        /// <summary>
        /// Both events are raised through NeedfulThings.Functions.RaiseEvent with a one-element
        /// object array: the removed node for evh_ComPortRemoved, the added port name for
        /// evhComPortAdded.
        /// </summary>
        public event EventHandler evh_ComPortRemoved;
        public event EventHandler evhComPortAdded;

        #endregion ----- EVENTS -----

        /// <summary>
        /// Builds the port settings menu.
        /// </summary>
        private void InitializeCOMPortContextMenuStrip()
        {
            // The company name from the entry assembly's version info selects which converter list
            // is loaded into the combo box below.
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
            System.Reflection.Module[] modules = assembly.GetModules();
            System.Diagnostics.FileVersionInfo vi = System.Diagnostics.FileVersionInfo.GetVersionInfo(modules[0].FullyQualifiedName);

            this.cms_COMEinstellungen = new System.Windows.Forms.ContextMenuStrip();
            this.cms_BusUndSchnittstellenEinstellungen = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler = new System.Windows.Forms.ToolStripComboBox();
            this.cms_chb_GMHHandmessgeräte = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_chb_EASYBusGeräte = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_chb_TLogg = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_chb_WelvetorRF1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_ModuleSuchen = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_SchnittstelleNichtVerwenden = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_Trennlinie1 = new System.Windows.Forms.ToolStripSeparator();
            this.cms_Trennlinie2 = new System.Windows.Forms.ToolStripSeparator();
            this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay = new EingabeFelder.ExtendedToolStripTextBox();

            // Opening binds the menu to the selected node and loads that node's settings before
            // the menu appears.
            this.cms_COMEinstellungen.Opening += new System.ComponentModel.CancelEventHandler(this.cms_COMEinstellungen_Opening);
            this.cms_COMEinstellungen.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
           {
               this.cms_chb_EASYBusGeräte,
               this.cms_chb_GMHHandmessgeräte
           });

            // Item order is fixed: the two standard device types, then the optional T-Logg and RF1
            // items, then a separator, bus settings, the remove-port item, another separator and
            // module search.
            if (this._b_UseTLogg == true)
            {
                this.cms_COMEinstellungen.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
                {
                    this.cms_chb_TLogg 
                });
            }
            if (this._b_UseRF1 == true)
            {
                this.cms_COMEinstellungen.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
                {
                    this.cms_chb_WelvetorRF1
                });
            }

           this.cms_COMEinstellungen.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
           {
               this.cms_Trennlinie1,
               this.cms_BusUndSchnittstellenEinstellungen,
               this.cms_SchnittstelleNichtVerwenden,
               this.cms_Trennlinie2,
               this.cms_ModuleSuchen
           });

            this.cms_COMEinstellungen.Name = "cms_COMEinstellungen";
            this.cms_COMEinstellungen.Size = new System.Drawing.Size(227, 136);

            // 
            // cms_BusUndSchnittstellenEinstellungen
            // 
            this.cms_BusUndSchnittstellenEinstellungen.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler,
                this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay
            });

            this.cms_BusUndSchnittstellenEinstellungen.Name = "cms_BusUndSchnittstellenEinstellungen";
            this.cms_BusUndSchnittstellenEinstellungen.Size = new System.Drawing.Size(226, 22);
            this.cms_BusUndSchnittstellenEinstellungen.Text = "cms_BusUndSchnittstellenEinstellungen";
            this.cms_BusUndSchnittstellenEinstellungen.Enabled = true;

            // 
            // cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler
            // 
            this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.Visible = false;

            // 
            // cms_chb_GMHHandmessgeräte
            // 
            this.cms_chb_GMHHandmessgeräte.Checked = false;
            
            this.cms_chb_GMHHandmessgeräte.Name = "cms_chb_GMHHandmessgeräte";
            this.cms_chb_GMHHandmessgeräte.Size = new System.Drawing.Size(226, 22);
            this.cms_chb_GMHHandmessgeräte.Text = "cms_chb_GMHHandmessgeräte";
            this.cms_chb_GMHHandmessgeräte.Click += new System.EventHandler(this.cms_chb_GMHHandmessgeräte_Click);

            // 
            // cms_chb_EASYBusGeräte
            // 
            this.cms_chb_EASYBusGeräte.Checked = false;
            
            this.cms_chb_EASYBusGeräte.Name = "cms_chb_EASYBusGeräte";
            this.cms_chb_EASYBusGeräte.Size = new System.Drawing.Size(226, 22);
            this.cms_chb_EASYBusGeräte.Text = "cms_chb_EASYBusGeräte";
            this.cms_chb_EASYBusGeräte.Click += new System.EventHandler(this.cms_chb_EASYBusGeräte_Click);
            
            // 
            // cms_chb_TLogg
            // 
            this.cms_chb_TLogg.Checked = false;

            this.cms_chb_TLogg.Name = "cms_chb_TLogg";
            this.cms_chb_TLogg.Size = new System.Drawing.Size(226, 22);
            this.cms_chb_TLogg.Text = "cms_chb_TLogg";
            this.cms_chb_TLogg.Click += new System.EventHandler(this.cms_chb_TLogg_Click);

            // 
            // cms_chb_WelvetorRF1
            // 
            this.cms_chb_WelvetorRF1.Checked = false;

            this.cms_chb_WelvetorRF1.Name = "cms_chb_WelvetorRF1";
            this.cms_chb_WelvetorRF1.Size = new System.Drawing.Size(226, 22);
            this.cms_chb_WelvetorRF1.Text = "cms_chb_WelvetorRF1";
            this.cms_chb_WelvetorRF1.Click += new System.EventHandler(this.cms_chb_WelvetorRF1_Click);

            // 
            // cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler
            // 
            this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.Name = "cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler";
            // Both lists are positional: only the index is stored, and
            // GetConverterTypeFromSelectedIndex maps the same index to the same converter type
            // whichever list was loaded.
            this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.Size = new System.Drawing.Size(162, 22);
            // Converter lists differ by the company name in the entry assembly's version info.
            if (vi.CompanyName.Contains("Example Instruments Ltd"))
            {
                this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.Items.AddRange(new object[] { "BUS-W", "BUS-DAG 30B0", "BUS-DAG 20B0" });
            }
            else
            {
                this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.Items.AddRange(new object[] { "EBW 1, 3, 64, 240", "EB 3000", "EB 2000", "EBW 64 E" });
            }
            // Set before the SelectedIndexChanged handler is attached.
            this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.SelectedIndex = 0;
            this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.SelectedIndexChanged += new System.EventHandler(this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler_SelectedIndexChanged);

            // 
            // etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay
            // 
            this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.Name = "etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay";
            this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.Size = new System.Drawing.Size(150, 21);
            // Visibility flags are set false then true.
            this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.TextBoxVisible = false;
            this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.CheckBoxVisible = false;
            this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.DescriptionTextVisible = false;
            this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.TextBoxVisible = true;
            this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.DescriptionTextVisible = true;
            this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.Visible = true;
            // Only digits can be typed, so a delay entered through the menu is never negative; the
            // public SaveCOMPortContextMenuSettings overload takes any short value.
            this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.AllowedCharacters = "0123456789";
            // The delay is saved when focus leaves the box, not on each keystroke, so typing alone
            // does not change the stored settings.
            this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.TextBoxLeave += new EventHandler(this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay_TextBoxLeave);
            
            // 
            // cms_ModuleSuchen
            // 
            this.cms_ModuleSuchen.Name = "cms_ModuleSuchen";
            this.cms_ModuleSuchen.Size = new System.Drawing.Size(226, 22);
            this.cms_ModuleSuchen.Text = "cms_ModuleSuchen";
            this.cms_ModuleSuchen.Enabled = true;
            this.cms_ModuleSuchen.Click += new System.EventHandler(this.cms_ModuleSuchen_Click);

            // 
            // cms_SchnittstelleNichtVerwenden
            // 
            this.cms_SchnittstelleNichtVerwenden.Name = "cms_SchnittstelleNichtVerwenden";
            this.cms_SchnittstelleNichtVerwenden.Size = new System.Drawing.Size(226, 22);
            this.cms_SchnittstelleNichtVerwenden.Text = "cms_SchnittstelleNichtVerwenden";
            this.cms_SchnittstelleNichtVerwenden.Click += new System.EventHandler(this.cms_SchnittstelleNichtVerwenden_Click);
        }

        /// <summary>
        /// Maps a stored converter type to a combo box index.
        /// </summary>
        private int GetSelectedIndexFromConverterType(Pegelwandler param_Pegelwandler)
        {
            // Indices are positions in the combo list. BUS_DAG, BUS_UNIV, BUS_DAG2B0 and unknown
            // values all give 0, so a round trip through GetConverterTypeFromSelectedIndex turns a
            // stored BUS_DAG or BUS_UNIV into BUS_DAG2B0.
            int i32_SelectedIndex = 0;
            Pegelwandler t = param_Pegelwandler;
            switch (t)
            {
                case Pegelwandler.BUS_W:
                    i32_SelectedIndex = 2;
                    break;

                case Pegelwandler.EB_2000:
                    i32_SelectedIndex = 1;
                    break;

                case Pegelwandler.BUS_DAG:
                case Pegelwandler.BUS_UNIV:
                    i32_SelectedIndex = 0;
                    break;

                case Pegelwandler.BUS_DAG2B0:
                    i32_SelectedIndex = 0;
                    break;

                case Pegelwandler.Welvetor_RF1:
                    i32_SelectedIndex = 3;
                    break;

                case Pegelwandler.GMH:
                    i32_SelectedIndex = 4;
                    break;

                default:
                    i32_SelectedIndex = 0;
                    break;
            }

            return i32_SelectedIndex;

        }

        /// <summary>
        /// Maps a combo box index to a converter type.
        /// </summary>
        private Pegelwandler GetConverterTypeFromSelectedIndex(int param_i32_SelectedIndex)
        {
            // Index 0 and any unlisted index, including -1 for an empty selection, give
            // BUS_DAG2B0.
            Pegelwandler ConverterType = Pegelwandler.BUS_DAG2B0;

            int selectedIndex = param_i32_SelectedIndex;
            switch (selectedIndex)
            {
                case 4: // GMH
                    ConverterType = Pegelwandler.GMH;
                    break;

                case 2:
                    ConverterType = Pegelwandler.BUS_W;
                    break;

                case 1:
                    ConverterType = Pegelwandler.EB_2000;
                    break;

                case 3:
                    ConverterType = Pegelwandler.Welvetor_RF1;
                    break;

                case 0:
                default:
                    ConverterType = Pegelwandler.BUS_DAG2B0;
                    break;
            }
            return ConverterType;
        }

        /// <summary>
        /// Sets the port node's tooltip to the label of its device type.
        /// </summary>
        private void UpdateToolTipForCOMPortContextMenuSettings(ref TreeNode ref_TreeNode)
        {
            // Toptipps für Kontextmenue aktualisieren

            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = ((EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)ref_TreeNode.Tag);
            // Assumes the port settings are stored at MenuSettings.Content[0], as both Save
            // methods put them.
            EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings a = ((EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings)((Object[])nodetag.MenuSettings.Content)[0]);
            nodetag.ToolTip.Name = "COMPort";
            // A fresh one-element array replaces any earlier tooltip content on every call, and
            // the ToolTip name is set to "COMPort", which BuildToolTipTextForNodes switches on.
            nodetag.ToolTip.Content = new Object[1];
            String BelsaviaHermgeräte = "";
            String EasyBusGeräte = "";

            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
            System.Reflection.Module[] modules = assembly.GetModules();
            System.Diagnostics.FileVersionInfo vi = System.Diagnostics.FileVersionInfo.GetVersionInfo(modules[0].FullyQualifiedName);
            // The label keys follow the same company test as NameStaticLabels, so the tooltip
            // shows the same wording as the device-type item that is checked.
            if (vi.CompanyName.Contains("Example Instruments Ltd"))
            {
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "cms_chb_KOBUSGeräte", SystemLanguage.ToString(), out EasyBusGeräte);
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "cms_chb_BELSAVIAHandmessgeräte", SystemLanguage.ToString(), out BelsaviaHermgeräte);
            }
            else
            {
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "cms_chb_EASYBusGeräte", SystemLanguage.ToString(), out EasyBusGeräte);
                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "cms_chb_GMHHandmessgeräte", SystemLanguage.ToString(), out BelsaviaHermgeräte);
            }

            // GMH wins over EASYBus if both are set. A port with only T-Logg or RF1 set, or with
            // nothing set, gets the fixed German not-configured message.
            if (a.GMH)
            {
                ((Object[])nodetag.ToolTip.Content)[0] = BelsaviaHermgeräte;
            }
            else if (a.EASYBus)
            {
                ((Object[])nodetag.ToolTip.Content)[0] = EasyBusGeräte;
            }
            else
            {
                ((Object[])nodetag.ToolTip.Content)[0] = "Noch keine Einstellung vorgenommen!";
            }
        }

        /// <summary>
        /// Restores a port's settings from stored values.
        /// </summary>
        public void SaveCOMPortContextMenuSettings(bool param_b_EASYBus, bool param_b_GMH, bool param_b_TLogg, bool param_b_RF1, short param_i16_AdditionalDelay, short param_i16_ConverterType, string param_str_ComPortNameAndNumber, short param_i16_BaudRate)
        {
            // Used when restoring a saved configuration: it creates the port node if needed,
            // pushes the values into the shared menu controls, then stores them in the node's tag.
            try
            {
                {
                    this.AddComPort(param_str_ComPortNameAndNumber);
                    TreeNode[] t1 = this.Nodes.Find(param_str_ComPortNameAndNumber, true);
                    // Find searches the whole tree, so if more than one node carries the port
                    // name, nothing is stored and the call returns without an error.
                    if (t1.Length == 1)
                    {
                        this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.Text = param_i16_AdditionalDelay.ToString();

                        // NumToEnum turns the stored short into a Pegelwandler value before it is
                        // mapped to a combo index.
                        Pegelwandler PW = NeedfulThings.Conversions.NumToEnum<Pegelwandler>(param_i16_ConverterType);
                        // The handler is detached while the index is set programmatically.
                        this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.SelectedIndexChanged -= new EventHandler(this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler_SelectedIndexChanged);
                        this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.SelectedIndex = GetSelectedIndexFromConverterType(PW);
                        this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.SelectedIndexChanged +=new EventHandler(this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler_SelectedIndexChanged);

                        // The checks are set directly rather than through the click handlers, so
                        // no radio exclusion and no save runs here; the given flags are stored
                        // exactly as passed.
                        this.cms_chb_EASYBusGeräte.Checked = param_b_EASYBus;
                        this.cms_chb_GMHHandmessgeräte.Checked = param_b_GMH;
                        this.cms_chb_TLogg.Checked = param_b_TLogg;
                        this.cms_chb_WelvetorRF1.Checked = param_b_RF1;

                        EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = null;
                        // An existing tag is reused so fields outside MenuSettings survive; a new
                        // tag gets the MenuSettings name and array here.
                        if (t1[0].Tag != null)
                        {
                            nodetag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)t1[0].Tag;
                        }
                        if (nodetag == null)
                        {
                            nodetag = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag();
                            nodetag.MenuSettings.Name = "COMPortContextMenuSettings";
                            nodetag.MenuSettings.Content = new Object[1];
                        }

                        // The settings object is built from the parameters, not from the controls,
                        // so BaudRate and the exact ConverterType are kept even though the menu
                        // cannot represent them.
                        EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings a = new EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings();
                        
                        a.EASYBus = param_b_EASYBus;
                        a.GMH = param_b_GMH;
                        a.TLogg = param_b_TLogg;
                        a.RF1 = param_b_RF1;
                        a.AdditionalDelay = param_i16_AdditionalDelay;
                        a.ConverterType = PW;
                        a.BaudRate = param_i16_BaudRate;

                        ((Object[])nodetag.MenuSettings.Content)[0] = a;
                        t1[0].Tag = nodetag;

                        // The tag keeps the stored settings as given (the menu has no baud rate and
                        // one entry for several converters); the tooltip follows them, then they
                        // are loaded into the controls.
                        this.UpdateToolTipForCOMPortContextMenuSettings(ref t1[0]);
                        this.LoadCOMPortContextMenuSettings(ref t1[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                throw (new Exception(text + " failed...\n" + System.Reflection.Assembly.GetExecutingAssembly().FullName.ToString(), ex));
            }
        }

        /// <summary>
        /// Writes the current port menu state into the node's Tag, creating the tag if absent.
        /// </summary>
        private void SaveCOMPortContextMenuSettings(ref TreeNode ref_TreeNode)
        {
            // A node without a tag is a port never configured. The shared controls are reset to
            // defaults first, so the snapshot below stores an unconfigured state rather than
            // whatever the previously shown port left in the menu.
            if (ref_TreeNode.Tag == null)
            {
                this.cms_ModuleSuchen.Enabled = false;
                this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.Visible = false;
                this.cms_chb_EASYBusGeräte.Checked = false;
                this.cms_chb_GMHHandmessgeräte.Checked = false;
                this.cms_chb_TLogg.Checked = false;
                this.cms_chb_WelvetorRF1.Checked = false;

                // Standardinitialisierung von Comboboxen nach Ansicht des Contextmenues.
                this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.SelectedIndex = 0;

                this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.Text = "0";
            }

            EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings a = new EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings();
            a.EASYBus = this.cms_chb_EASYBusGeräte.Checked;
            a.GMH = this.cms_chb_GMHHandmessgeräte.Checked;
            a.TLogg = this.cms_chb_TLogg.Checked;
            a.RF1 = this.cms_chb_WelvetorRF1.Checked;
            // The converter type is derived from the combo index, so converter types without their
            // own index collapse to the type of the index they map to.
            a.ConverterType = GetConverterTypeFromSelectedIndex(this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.SelectedIndex);
            // An empty box or a delay beyond Int16, such as 40000, gives 0, the box's default.
            Int16 i16_AdditionalDelay;
            Int16.TryParse(this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.Text, out i16_AdditionalDelay);
            a.AdditionalDelay = i16_AdditionalDelay;
            
            // An existing cl_Tag is reused but its MenuSettings are replaced by this snapshot;
            // BaudRate is not set on the snapshot, so it is left at the settings class's default.
            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)ref_TreeNode.Tag;
            if (nodetag == null)
            {
                nodetag = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag();
            }
            nodetag.MenuSettings.Name = "COMPortContextMenuSettings";
            nodetag.MenuSettings.Content = new Object[1];
            ((Object[])nodetag.MenuSettings.Content)[0] = a;
            ref_TreeNode.Tag = nodetag;

            this.UpdateToolTipForCOMPortContextMenuSettings(ref ref_TreeNode);
        }

        /// <summary>
        /// Puts a port node's stored settings into the shared menu controls.
        /// </summary>
        private void LoadCOMPortContextMenuSettings(ref TreeNode ref_TreeNode)
        {
            try
            {
                // All controls are reset first so nothing from the previously shown port remains;
                // RF1 is not reset here but is assigned from the settings further down.
                this.cms_ModuleSuchen.Enabled = false;
                this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.Visible = false;
                this.cms_chb_EASYBusGeräte.Checked = false;
                this.cms_chb_GMHHandmessgeräte.Checked = false;
                this.cms_chb_TLogg.Checked = false;

                this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.Text = "0";

                // A node without a tag gets one by saving the just-reset controls, so its stored
                // state starts as unconfigured.
                if (ref_TreeNode != null)
                {
                    if (ref_TreeNode.Tag != null)
                    {
                        EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = ((EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)ref_TreeNode.Tag);
                        EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings a = ((EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings)((Object[])nodetag.MenuSettings.Content)[0]);

                        this.cms_chb_EASYBusGeräte.Checked = a.EASYBus;
                        // Only an EASYBus port shows the converter box and restores its index.
                        // Setting SelectedIndex fires the change handler, which saves to the node
                        // held in the port menu's Tag.
                        if (this.cms_chb_EASYBusGeräte.Checked == true)
                        {
                            this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.Visible = true;
                            // The converter index is only restored for EASYBus ports.
                            this.cms_cb_BusUndSchnittstellenEinstellungen_Pegelwandler.SelectedIndex = GetSelectedIndexFromConverterType(a.ConverterType);
                        }
                        this.cms_chb_GMHHandmessgeräte.Checked = a.GMH;
                        // Module search is enabled when any of the four device types is set; with
                        // none set it stays disabled.
                        if ((this.cms_chb_EASYBusGeräte.Checked == true) || (this.cms_chb_GMHHandmessgeräte.Checked == true))
                        {
                            this.cms_ModuleSuchen.Enabled = true;
                        }
                        this.cms_chb_TLogg.Checked = a.TLogg;
                        if (this.cms_chb_TLogg.Checked == true)
                        {
                            this.cms_ModuleSuchen.Enabled = true;
                        }
                        this.cms_chb_WelvetorRF1.Checked = a.RF1;
                        if (this.cms_chb_WelvetorRF1.Checked == true)
                        {
                            this.cms_ModuleSuchen.Enabled = true;
                        }

                        this.etstb_BusUndSchnittstellenEinstellungen_AdditionalDelay.Text = a.AdditionalDelay.ToString();
                    }
                    else
                    {
                        this.SaveCOMPortContextMenuSettings(ref ref_TreeNode);
                    }
                }
                // Runs outside the null check, so a null node reaches
                // UpdateToolTipForCOMPortContextMenuSettings and the catch rethrows.
                this.UpdateToolTipForCOMPortContextMenuSettings(ref ref_TreeNode);
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                throw (new Exception(text + " failed...\n" + System.Reflection.Assembly.GetExecutingAssembly().FullName.ToString(), ex));
            }
        }

        /// <summary>
        /// Binds the shared port menu to the selected node through the menu's Tag, then loads that
        /// node's settings.
        /// </summary>
        void cms_COMEinstellungen_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.b_DisableComPortContextMenu)
            {
                e.Cancel = true;
            }
            else
            {
                // SelectedNode is this port, because OnNodeMouseClick has selected it before the
                // menu opens, including the Mono path through WndProc.
                TreeNode tn = this.SelectedNode;

                ((ContextMenuStrip)sender).Tag = tn;
                this.LoadCOMPortContextMenuSettings(ref tn);
            }
        }

        /// <summary>
        /// Applies the "use in recording" check to the selected module and raises
        /// evh_IncludeModuleInActualRecord with the node and its tag.
        /// </summary>
        void cms_UseInRecording_Click(object sender, EventArgs e)
        {
            try
            {
                // With CheckOnClick, the item is already toggled when Click runs, so its Checked
                // state is the requested new value.
                bool b_UseInRecordValue = false;
                // The static SelectedTreeNode, set by OnNodeMouseClick, is the module being
                // changed.
                TreeNode tn = SelectedTreeNode;

                ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
                if (tsmi != null)
                {
                    b_UseInRecordValue = tsmi.Checked;
                }

                // Only adding is blocked at the limit; unchecking always goes through.
                if (IsModuleCountExceeded() && (b_UseInRecordValue != false))
                {
                    // The message gets the limit as its only argument. The item's check is not
                    // reverted here and the node is not saved, but the next opening of the menu
                    // reloads the check from the tag.
                    ErrorReport.ProgrammErrors e_ProgrammidentifierCode = ErrorReport.ProgrammErrors.MaximumSensorCountExceeded;
                    String[] s_messageparts = { this.priv_i16_MaximumModuleCount.ToString() };
                    ErrorReport.ShowMessageBox(e_ProgrammidentifierCode, s_messageparts);
                }
                else
                {
                    if (tn != null)
                    {
                        // Saving updates the node flag, the cached count and the container flag
                        // before the event, so subscribers see the new state.
                        this.SaveModuleContextMenuSettings(ref tn);
                        EventHandler e_UseModuleInActualRecord = this.evh_IncludeModuleInActualRecord;
                        EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn.Tag;
                        object[] parameters = { tn, nodetag };
                        // Raised through Globals.RaiseEvent with the node and its tag as
                        // parameters.
                        Globals.RaiseEvent(e_UseModuleInActualRecord, parameters);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged but not rethrown, so enabling the add-view item and the
                // Refresh below still run.
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }

            // "Add module view" is offered only during a running record and only for a module in
            // the recording.
            if (this._b_RecordIsRunning)
            {
                if (this.cms_UseInRecording.Checked)
                {
                    this.cms_AddModuleView.Enabled = true;
                }
                else
                {
                    this.cms_AddModuleView.Enabled = false;
                }
            }
            else
            {
                this.cms_AddModuleView.Enabled = false;
            }

            // Refresh repaints the tree, so DrawNode shows or hides the recording marker right
            // away.
            this.Refresh();
        }

        /// <summary>
        /// Raises evh_ModuleClicked with a null parameter array, so the event carries no module.
        /// </summary>
        void cms_AddModuleView_Click(object sender, EventArgs e)
        {
            NeedfulThings.Functions.RaiseEvent(this.evh_ModuleClicked, (object[])null);
        }

        public event EventHandler evh_ModuleClicked;

        /// <summary>
        /// Builds the module menu: a recording check, a cycle time box and "add module view".
        /// </summary>
        private void InitializeModuleContextMenuStrip()
        {
            // Item order: recording toggle, cycle time box, add view.
            this.cms_Modul = new System.Windows.Forms.ContextMenuStrip();
            this.cms_UseInRecording = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_AddModuleView = new System.Windows.Forms.ToolStripMenuItem();
            this.cmtb_ModuleCycleTime = new ToolStripTextBox();

            this.cms_Modul.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cms_UseInRecording,
            this.cmtb_ModuleCycleTime,
            this.cms_AddModuleView});
            this.cms_Modul.Name = "cms_Modul";
            this.cms_Modul.Size = new System.Drawing.Size(221, 71);
            // 
            // cms_UseInRecording
            // 
            this.cms_UseInRecording.Name = "cms_UseInRecording";
            this.cms_UseInRecording.Size = new System.Drawing.Size(185, 22);
            this.cms_UseInRecording.Text = "cms_UseInRecording";
            this.cms_UseInRecording.CheckOnClick = true;
            this.cms_UseInRecording.Checked = false;
            this.cms_UseInRecording.Click += new System.EventHandler(this.cms_UseInRecording_Click);
            // 
            // cms_AddModuleView
            // 
            this.cms_AddModuleView.Name = "cms_AddModuleView";
            this.cms_AddModuleView.Size = new System.Drawing.Size(185, 22);
            this.cms_AddModuleView.Text = "cms_AddModuleView";
            this.cms_AddModuleView.CheckOnClick = false;
            this.cms_AddModuleView.Checked = false;
            this.cms_AddModuleView.Click += new System.EventHandler(this.cms_AddModuleView_Click);


            this.cmtb_ModuleCycleTime.Name = "cmtb_ModuleCycleTime";
            this.cmtb_ModuleCycleTime.Size = new System.Drawing.Size(50, 21);
            // Usually replaced by LoadModuleContextMenuSettings when the menu opens on a node with
            // a tag.
            this.cmtb_ModuleCycleTime.Text = "2500";
            
            #region ----- EVENTS ------

            this.cms_Modul.Opening += new System.ComponentModel.CancelEventHandler(this.cms_Modul_Opening);
            // Paint draws the localized cycle time label next to the box, since a ToolStripTextBox
            // has no caption of its own.
            this.cms_Modul.Paint += new PaintEventHandler(this.cms_Modul_Paint);
            this.cmtb_ModuleCycleTime.TextChanged += new EventHandler(this.cmtb_ModuleCycleTime_TextChanged);
            this.cmtb_ModuleCycleTime.Leave += new EventHandler(this.cmtb_ModuleCycleTime_Leave);
            // Parsing and saving of the cycle time run on LostFocus.
            this.cmtb_ModuleCycleTime.LostFocus += new EventHandler(this.cmtb_ModuleCycleTime_LostFocus);
            this.cmtb_ModuleCycleTime.KeyPress += new KeyPressEventHandler(this.cmtb_ModuleCycleTime_KeyPress);

            #endregion ----- EVENTS ------
        }

        /// <summary>
        /// Draws the localized "cycle time" label just right of the text box, 3 px gap.
        /// </summary>
        void cms_Modul_Paint(object sender, PaintEventArgs e)
        {
            String CycleTime;
            // The label lookup and a new font run on every paint of the module menu.
            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Zykluszeit", SystemLanguage.ToString(), out CycleTime);

            Font myFont = new Font(this.cmtb_ModuleCycleTime.Font, FontStyle.Regular);

            // The label's vertical position centres the font height on the box: a box at Y 10 with
            // height 21 and a font 13 px high gives 10 + (21 - 13) / 2 = 14.
            float left = this.cmtb_ModuleCycleTime.Bounds.Left + this.cmtb_ModuleCycleTime.Bounds.Width + 3;
            Brush b = new SolidBrush(Color.FromKnownColor(KnownColor.Black));
            // Grey text matches the disabled cycle time box while a record runs.
            if (this._b_RecordIsRunning)
            {
                b = new SolidBrush(Color.FromKnownColor(KnownColor.GrayText));
            }
            e.Graphics.MeasureString(CycleTime, myFont);
            e.Graphics.DrawString(CycleTime, myFont, b, new PointF(left, (this.cmtb_ModuleCycleTime.Bounds.Y + (this.cmtb_ModuleCycleTime.Bounds.Height - myFont.Height) / 2)));
        }

        /// <summary>
        /// Filters typing in the cycle time box.
        /// </summary>
        void cmtb_ModuleCycleTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Plus and minus are swapped for a line feed before the checks below, which then treat
            // it like any other non-digit.
            if ((e.KeyChar == '-') || (e.KeyChar == '+'))
            {
                e.KeyChar = '\n';
            }

            // Enter is marked handled and goes no further; parsing happens only when focus leaves
            // the box.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                return;
            }

            // Backspace (8) passes through unchanged, so editing is possible.
            if (e.KeyChar == 8)
            {
                return;
            }

            ToolStripTextBox tstb = sender as ToolStripTextBox;

            string allowedChars = "0123456789";
            // On the first key that is not a digit, space or decimal separator in a box without a
            // space, a space is appended before the key is inserted, so typing 25s gives "25 s". A
            // further space typed when one already exists is turned into a line feed, keeping a
            // single separator.
            if (allowedChars.Contains(e.KeyChar.ToString()) == false)
            {
                if (tstb.Text.Contains(" ") == false)
                {
                    if (e.KeyChar.ToString() != " ")
                    {
                        if (e.KeyChar.ToString() != SystemInfo.DecimalPointSeperator)
                        {
                            tstb.Text += " ";
                            tstb.SelectionStart = tstb.Text.Length;
                        }
                    }
                }
                else if (e.KeyChar.ToString() == " ")
                {
                    e.KeyChar = '\n';
                }
            }
        }

        /// <summary>
        /// Parses the cycle time box into milliseconds, rounds it, and stores it in the selected
        /// module's tag and all of its children.
        /// </summary>
        void cmtb_ModuleCycleTime_LostFocus(object sender, EventArgs e)
        {
            TimeSpan interval;
            TimeSpan new_interval;

            // Process to create timespan for spesific time period
            ToolStripTextBox tstb = (ToolStripTextBox)sender;
            // The text applies to whichever module was last clicked, taken from the static
            // SelectedTreeNode.
            TreeNode tn = SelectedTreeNode;
            // Throws before the try block if no module is selected or its tag is missing.
            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn.Tag;
            String text = "";

            try
            {
                tstb.Text = tstb.Text.Trim();
                String txt = ((ToolStripTextBox)sender).Text;
                // An empty box falls back to 2.5 s and the user is told.
                if (txt == null || txt == "")
                {
                    ((ToolStripTextBox)sender).Text = "2" + SystemInfo.DecimalPointSeperator + "5 s";
                    txt = ((ToolStripTextBox)sender).Text;
                    String s_programmidentifierCode = "ZyklusZeitWurdeGeändert";
                    String[] strings1 = { "0 ms", "2,5 ms" };
                    ErrorReport.ShowMessageBox(s_programmidentifierCode, strings1);
                }


                // Example with "." as the system separator: "2.5min" has no space; the loop passes
                // 2, skips ".", passes 5, then inserts a space before m and stops, giving "2.5
                // min".
                text = tstb.Text;
                // Without a space, one is inserted before the first character that is neither a
                // digit nor the decimal separator.
                if (text.Contains(" ") == false)
                {
                    // wir fügen je nach Ziffer
                    // ein Leerzeichen zwischen Zahl und Text ein.

                    // Geht von vorn nach hinten durch..
                    for (int CheckIterator = 0; CheckIterator < text.Length; CheckIterator++)
                    {
                        String character = text[CheckIterator].ToString();
                        if (character != SystemInfo.DecimalPointSeperator)
                        {
                            bool b_convwork = false;
                            try
                            {
                                // Convert.ToInt32 on a one-character string throws for anything
                                // but a digit, which is how the first unit character is detected.
                                Convert.ToInt32(character);
                            }
                            catch
                            {
                                text = text.Insert(CheckIterator, " ");
                                b_convwork = true;
                            }

                            if (b_convwork)
                            {
                                break;
                            }
                        }
                    }

                    tstb.Text = text;
                }

                Double multiplicator = 1.0;
                // Order matters: plain Contains is used.
                if (text.Contains("ms") ||
                    text.Contains("MS") ||
                    text.Contains("msek") ||
                    text.Contains("MSek") ||
                    text.Contains("mSekunde") ||
                    text.Contains("msec") ||
                    text.Contains("MSec") ||
                    text.Contains("mSecond"))
                {
                    multiplicator = 1.0000;
                }
                else if (text.Contains("h") ||
                         text.Contains("std") ||
                         text.Contains("Stunde") ||
                         text.Contains("hour"))
                {
                    // Example: "2 h" matches none of the millisecond patterns, then matches h and
                    // gives 2 x 3600000 = 7200000 ms.
                    multiplicator = 3600000.0000;
                }
                else if (text.Contains("m") ||
                         text.Contains("M") ||
                         text.Contains("min") ||
                         text.Contains("Min") ||
                         text.Contains("minute") ||
                         text.Contains("Minute"))
                {
                    // "3 min" contains neither "ms" nor h, so it lands here: 3 x 60000 = 180000
                    // ms. The second spellings contain no m, so seconds do not reach this branch.
                    multiplicator = 60000.0000;
                }
                // "Sekunde" and "second" hold a d, so their "ek"/"ec" keeps them from counting
                // as days.
                else if (!text.Contains("ek") && !text.Contains("ec") &&
                         (text.Contains("d") ||
                         text.Contains("D") ||
                         text.Contains("t") ||
                         text.Contains("T") ||
                         text.Contains("Tag") ||
                         text.Contains("tag") ||
                         text.Contains("day") ||
                         text.Contains("Day")))
                {
                    // "1 Tag" gives 86400000 ms, which the range check below accepts; "30 d" gives
                    // 2592000000, exceeds Int32 and falls back to 2500 ms.
                    multiplicator = 86400000.0000;
                }
                else if (text.Contains("s") ||
                         text.Contains("S") ||
                         text.Contains("sek") ||
                         text.Contains("Sek") ||
                         text.Contains("Sekunde") ||
                         text.Contains("sec") ||
                         text.Contains("Sec") ||
                         text.Contains("Second"))
                {
                    // "2.5 s" contains no d or t, so it reaches this branch: 2.5 x 1000 = 2500 ms.
                    multiplicator = 1000.0000;
                }
                else
                {
                    // No unit found: everything after the first space is cut and " ms" appended.
                    if (tstb.Text.Contains(" "))
                    {
                        // Example: "250 xy" has no unit letter, so it becomes "250" and then "250
                        // ms" with factor 1.
                        tstb.Text = tstb.Text.Remove(tstb.Text.IndexOf(" "));
                    }
                    tstb.Text += " ms";
                    multiplicator = 1.0000;
                }

                string number;
                try
                {
                    // Throws when no space is present, which leads to the 2.5 s fallback.
                    number = tstb.Text.Remove(tstb.Text.IndexOf(" "));
                }
                catch (Exception)
                {
                    String s_programmidentifierCode = "ZyklusZeitWurdeGeändert";
                    String[] strings1 = { ((ToolStripTextBox)sender).Text, "2,5 s" };
                    ErrorReport.ShowMessageBox(s_programmidentifierCode, strings1);
                    ((ToolStripTextBox)sender).Text = "2" + SystemInfo.DecimalPointSeperator + "5 s";
                    txt = ((ToolStripTextBox)sender).Text;
                    number = "2500";
                }

                // Both separators are replaced with the system one, so "2.5" and "2,5" parse the
                // same under either culture.
                number = number.Replace(".", SystemInfo.DecimalPointSeperator);
                number = number.Replace(",", SystemInfo.DecimalPointSeperator);

                Double interval_in_Ms = Convert.ToDouble(number) * multiplicator;
                // Values beyond Int32 milliseconds, about 24.8 days, fall back to 2500 ms.
                try
                {
                    Convert.ToInt32(interval_in_Ms);
                }
                catch (Exception)
                {
                    String s_programmidentifierCode = "ZyklusZeitWurdeGeändert";
                    String[] strings1 = { ((ToolStripTextBox)sender).Text, "2,5 s" };
                    ErrorReport.ShowMessageBox(s_programmidentifierCode, strings1);
                    ((ToolStripTextBox)sender).Text = "2" + SystemInfo.DecimalPointSeperator + "5 s";
                    txt = ((ToolStripTextBox)sender).Text;
                    interval_in_Ms = 2500;
                    number = "2500";
                }

                // Convert.ToInt32 rounds to the nearest even integer on halves, so 2500.5 ms
                // becomes 2500.
                interval = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(interval_in_Ms));
                new_interval = interval;
                double new_interval_in_Ms = new_interval.TotalMilliseconds;
                // Rounds by the millisecond part of the second, 0 to 999.
                if (new_interval.Milliseconds != 500)
                {
                    // Rundung ad hoc auf volle 500 mS - Werte
                    if (new_interval.Milliseconds < 500)
                    {
                        // Example: 2300 ms has a millisecond part of 300 and rounds down to 2000;
                        // 300 ms rounds down to 0 and is raised to the 500 ms minimum.
                        new_interval_in_Ms = new_interval_in_Ms - new_interval.Milliseconds;
                        if (new_interval_in_Ms < 500)
                        {
                            new_interval_in_Ms = 500;
                        }
                    }
                    else
                    {
                        // Example: 2700 ms rounds up to 3000 and 2500 ms is kept; only the
                        // millisecond part is considered, so 61700 ms becomes 62000.
                        new_interval_in_Ms = new_interval_in_Ms + (1000 - new_interval.Milliseconds);
                    }
                }

                try
                {
                    Convert.ToInt32(new_interval_in_Ms);
                }
                catch (Exception)
                {
                    String s_programmidentifierCode = "ZyklusZeitWurdeGeändert";
                    String[] strings1 = { ((ToolStripTextBox)sender).Text, "2,5 ms" };
                    ErrorReport.ShowMessageBox(s_programmidentifierCode, strings1);
                    ((ToolStripTextBox)sender).Text = "2" + SystemInfo.DecimalPointSeperator + "5 ms";
                    txt = ((ToolStripTextBox)sender).Text;
                    interval_in_Ms = 2500;
                    number = "2500";
                }

                new_interval = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(new_interval_in_Ms));

                // Stored as whole milliseconds in the module tag; the box text is not rewritten
                // here.
                nodetag.ModuleProperties.CycleTime = Convert.ToInt32(new_interval.TotalMilliseconds);

                // Save also writes the recording flag from the menu check and, for a container,
                // copies the stored CycleTime to its children.
                this.SaveModuleContextMenuSettings(ref tn);

                text = "";

                // Formats the typed interval in its largest unit above 1, to two decimals.
                if (interval.TotalDays > 1)
                    text = Convert.ToString(Math.Round(interval.TotalDays, 2)) + " d";
                else if (interval.TotalHours > 1)
                    text = Convert.ToString(Math.Round(interval.TotalHours, 2)) + " h";
                else if (interval.TotalMinutes > 1)
                    text = Convert.ToString(Math.Round(interval.TotalMinutes, 2)) + " min";
                else if (interval.TotalSeconds > 1)
                    text = Convert.ToString(Math.Round(interval.TotalSeconds, 2)) + " s";
                else if (interval.TotalMilliseconds > 1)
                    text = Convert.ToString(Math.Round(interval.TotalMilliseconds, 2)) + " ms";

                // text1 formats the rounded value the same way, but shows milliseconds without
                // decimals.
                String text1 = "";

                if (new_interval.TotalDays > 1)
                    text1 = Convert.ToString(Math.Round(new_interval.TotalDays, 2)) + " d";
                else if (new_interval.TotalHours > 1)
                    text1 = Convert.ToString(Math.Round(new_interval.TotalHours, 2)) + " h";
                else if (new_interval.TotalMinutes > 1)
                    text1 = Convert.ToString(Math.Round(new_interval.TotalMinutes, 2)) + " min";
                else if (new_interval.TotalSeconds > 1)
                    text1 = Convert.ToString(Math.Round(new_interval.TotalSeconds, 2)) + " s";
                else if (new_interval.TotalMilliseconds > 1)
                    text1 = Convert.ToString(Math.Round(new_interval.TotalMilliseconds, 0)) + " ms";

                // Example: typed "2.3 s" gives text "2.3 s" and text1 "2 s", so the user is told
                // of the change and text takes the rounded form.
                if (text != text1)
                {
                    String s_programmidentifierCode = "ZyklusZeitWurdeGeändert";
                    String[] strings1 = { ((ToolStripTextBox)sender).Text, text1 };
                    ErrorReport.ShowMessageBox(s_programmidentifierCode, strings1);
                    text = text1;
                    interval = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(nodetag.ModuleProperties.CycleTime));
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text_1 = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text_1 + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }

            //
            // to display a tooltip with actual time to user
            // this command will also be executed if the user 
            // has clicked on the checkbox.
            //
            System.Windows.Forms.ToolTip balloon = new System.Windows.Forms.ToolTip();
            // A new ToolTip object is created on every LostFocus.
            balloon.IsBalloon = true;
            balloon.UseAnimation = true;
            balloon.UseFading = true;
            balloon.ToolTipIcon = ToolTipIcon.Info;

            balloon.ToolTipTitle = "";
            balloon.ShowAlways = true;

            String toolTipTitle = "";
            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Zykluszeit", SystemLanguage.ToString(), out toolTipTitle);

            string toolTipText = "";
            // Rebuilds the text from the stored value.
            TimeSpan toolTipInterval = new TimeSpan(0, 0, 0, 0, (int)(nodetag.ModuleProperties.CycleTime));
            // The tests use a strict "> 1", so exactly 1000 ms shows as "1000 ms" here, while
            // LoadModuleContextMenuSettings would show "1 s".
            if (toolTipInterval.TotalDays > 1)
            {
                double conv = Math.Round(toolTipInterval.TotalDays, 2);
                toolTipText = conv.ToString() + " d";
            }
            else if (toolTipInterval.TotalHours > 1)
            {
                double conv = Math.Round(toolTipInterval.TotalHours, 2);
                toolTipText = conv.ToString() + " h";
            }
            else if (toolTipInterval.TotalMinutes > 1)
            {
                double conv = Math.Round(toolTipInterval.TotalMinutes, 2);
                toolTipText = conv.ToString() + " min";
            }
            else if (toolTipInterval.TotalSeconds > 1)
            {
                double conv = Math.Round(toolTipInterval.TotalSeconds, 2);
                toolTipText = conv.ToString() + " s";
            }
            else if (toolTipInterval.TotalMilliseconds > 1)
            {
                double conv = Math.Round(toolTipInterval.TotalMilliseconds, 2);
                toolTipText = conv.ToString() + " ms";
            }

            // The balloon appears only when the formatted stored value differs from the last shown
            // text; its message gives the stored value in milliseconds.
            if (toolTipText != text)
            {
                String s_programmidentifierCode = "ZyklusZeitWurdeGeändert";
                String[] strings1 = { text, toolTipText };
                ErrorReport.ShowMessageBox(s_programmidentifierCode, strings1);

                String message = toolTipTitle + ": " + nodetag.ModuleProperties.CycleTime + " ms";

                int leftProperty = tstb.Owner.Left;
                int topProperty = tstb.Owner.Top;
                // The position is taken from the menu's screen location converted to this panel's
                // client coordinates.
                Point toolTipLocationProperty = PointToClient(new Point(leftProperty, topProperty));

                // The delay amount, in milliseconds (1.5 seconds)
                const int delay = 1500;
                balloon.ToolTipTitle = toolTipTitle;
                balloon.SetToolTip(this.Parent, message);
                balloon.Show(message, this.Parent, toolTipLocationProperty, delay);
            }

            // A container's children take the container's cycle time, and the container is saved
            // again.
            if (tn.Nodes.Count > 0)
            {
                // Each child must carry a cl_Tag; children take the container's stored value.
                foreach (TreeNode s in tn.Nodes)
                {
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag s_nodetag = s.Tag as EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;
                    s_nodetag.ModuleProperties.CycleTime = nodetag.ModuleProperties.CycleTime;
                }
                this.SaveModuleContextMenuSettings(ref tn);
            }
        }

        void cmtb_ModuleCycleTime_Leave(object sender, EventArgs e)
        {
        }

        void cmtb_ModuleCycleTime_TextChanged(object sender, EventArgs e)
        {
            return;
        }

        /// <summary>
        /// Binds the module menu to the selected node, falling back to the last clicked node.
        /// </summary>
        void cms_Modul_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Falls back to the static SelectedTreeNode when no node is selected; with neither
            // set, the menu opens unbound and unchanged.
            Point ptContextMenuePosition = Control.MousePosition;
            TreeNode tn = this.SelectedNode;
            if (tn == null)
            {
                tn = SelectedTreeNode;
            }
            if (tn != null)
            {
                ((ContextMenuStrip)sender).Tag = tn;
                // Loading runs before the menu shows, so checks and enabled states are already
                // right when it appears.
                this.LoadModuleContextMenuSettings(ref tn);
                ((ContextMenuStrip)sender).Left = ptContextMenuePosition.X + 150;
                ((ContextMenuStrip)sender).Top = ptContextMenuePosition.Y + 150;
            }
        }

        private void UpdateToolTipForModuleContextMenuSettings(ref TreeNode ref_TreeNode)
        {
        }

        /// <summary>
        /// Writes "use in recording" from the menu into the node's tag.
        /// </summary>
        private void SaveModuleContextMenuSettings(ref TreeNode ref_TreeNode)
        {
            // A node without a cl_Tag is left untouched, since "as" returns null for other tag
            // types.
            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = ref_TreeNode.Tag as EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;

            if (nodetag != null)
            {
                if (nodetag.ModuleProperties == null)
                {
                    nodetag.ModuleProperties = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag.cl_ModuleProperties();
                }

                // The node's own flag always follows the menu check, whatever the limit.
                nodetag.ModuleProperties.UseModuleInRecording = this.cms_UseInRecording.Checked;

                // CycleTime is set directly ins CycleTime Textbox

                double CycleTime = nodetag.ModuleProperties.CycleTime;

                if (ref_TreeNode.Nodes.Count > 0)
                {
                    foreach (TreeNode childnode in ref_TreeNode.Nodes)
                    {
                        // For a container, each child is changed only while the cached count is
                        // below the limit when checking, or always when unchecking; the count
                        // moves by one per changed child and never goes below 0. Example: limit
                        // 20, count 19, three children: the first child is set and the count
                        // becomes 20, the other two stay unchanged.
                        if (((this.priv_i16_SelectedModules < this.priv_i16_MaximumModuleCount) && (this.cms_UseInRecording.Checked)) || (this.cms_UseInRecording.Checked == false))
                        {
                            ((EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)childnode.Tag).ModuleProperties.UseModuleInRecording = this.cms_UseInRecording.Checked;
                            ((EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)childnode.Tag).ModuleProperties.CycleTime = CycleTime;
                            if (this.cms_UseInRecording.Checked)
                            {
                                this.priv_i16_SelectedModules++;
                            }
                            else
                            {
                                this.priv_i16_SelectedModules--;
                                if (this.priv_i16_SelectedModules < 0)
                                {
                                    this.priv_i16_SelectedModules = 0;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A plain module moves the cached count by exactly one without testing the
                    // limit; cms_UseInRecording_Click has tested it before calling.
                    if (this.cms_UseInRecording.Checked)
                    {
                        this.priv_i16_SelectedModules++;
                    }
                    else
                    {
                        this.priv_i16_SelectedModules--;
                        if (this.priv_i16_SelectedModules < 0)
                        {
                            this.priv_i16_SelectedModules = 0;
                        }
                    }
                }
                // A container stays flagged as long as any of its children is.
                if (ref_TreeNode.Parent.Name.Contains(this.str_ContainerModule))
                {
                    // The parent counts as a container because its Name holds str_ContainerModule;
                    // its flag is recomputed from all siblings, so unchecking the last flagged
                    // child clears it.
                    Boolean ShouldModul = false;
                    foreach (TreeNode childnode in ref_TreeNode.Parent.Nodes)
                    {
                        if (((EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)childnode.Tag).ModuleProperties.UseModuleInRecording)
                        {
                            ShouldModul = true;
                            break;
                        }
                    }
                    ((EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)ref_TreeNode.Parent.Tag).ModuleProperties.UseModuleInRecording = ShouldModul;
                }
            }
        }

        /// <summary>
        /// Fills the module menu from a node.
        /// </summary>
        private void LoadModuleContextMenuSettings(ref TreeNode ref_TreeNode)
        {
            try
            {
                // A node without a tag goes to SaveModuleContextMenuSettings, which leaves a node
                // without a cl_Tag unchanged.
                if (ref_TreeNode.Tag != null)
                {
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)(ref_TreeNode.Tag);

                    bool CycleTimesAreEqual = true;
                    double CycleTime = nodetag.ModuleProperties.CycleTime;

                    if (ref_TreeNode.Nodes.Count > 0)
                    {
                        // For a container the first child's time is the reference; the box shows a
                        // value only when every tagged child matches it.
                        CycleTime = ((EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)(ref_TreeNode.Nodes[0].Tag)).ModuleProperties.CycleTime;
                        foreach (TreeNode childnode in ref_TreeNode.Nodes)
                        {
                            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ChildNodeTag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)(childnode.Tag);
                            if (ChildNodeTag != null)
                            {
                                if (ChildNodeTag.ModuleProperties.CycleTime != CycleTime)
                                {
                                    CycleTimesAreEqual = false;
                                }
                            }
                        }
                    }

                    if (CycleTimesAreEqual)
                    {
                        // Shows the value in its largest unit of at least 1, to two decimals.
                        TimeSpan new_interval = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(CycleTime));

                        string plaintext = "";
                        string ShortLabel = "";
                        // Uses ">= 1", unlike the "> 1" in LostFocus, so 60000 ms shows as "1 m",
                        // and m parses back as minutes in LostFocus.
                        if (new_interval.TotalDays >= 1)
                        {
                            plaintext = Convert.ToString(Math.Round(new_interval.TotalDays, 2));
                            ShortLabel = "d"; // save as english label
                        }
                        else if (new_interval.TotalHours >= 1)
                        {
                            plaintext = Convert.ToString(Math.Round(new_interval.TotalHours, 2));
                            ShortLabel = "h";
                        }
                        else if (new_interval.TotalMinutes >= 1)
                        {
                            plaintext = Convert.ToString(Math.Round(new_interval.TotalMinutes, 2));
                            ShortLabel = "m"; // save as english minutes
                        }
                        else if (new_interval.TotalSeconds >= 1)
                        {
                            plaintext = Convert.ToString(Math.Round(new_interval.TotalSeconds, 2));
                            ShortLabel = "s";
                        }
                        else if (new_interval.TotalMilliseconds >= 1)
                        {
                            plaintext = Convert.ToString(Math.Round(new_interval.TotalMilliseconds, 2));
                            ShortLabel = "ms";
                        }

                        // With a cycle time below 1 ms, no branch matches and the box shows a
                        // single space.
                        cmtb_ModuleCycleTime.Text = plaintext + " " + ShortLabel;
                    }
                    else
                    {
                        // Children with differing times leave the box empty; leaving it empty
                        // makes LostFocus apply the 2.5 s default.
                        cmtb_ModuleCycleTime.Text = "";
                    }


                    #region Set Options in Dropdown
                    if (nodetag.ModuleProperties.UseModuleInRecording)
                    {
                        this.cms_UseInRecording.Checked = true;
                    }
                    else
                    {
                        this.cms_UseInRecording.Checked = false;
                    }

                    // During a record the recording check and cycle time are locked, and add-view
                    // is enabled only for modules in the recording.
                    if (this._b_RecordIsRunning)
                    {
                        this.cms_UseInRecording.Enabled = false;
                        this.cmtb_ModuleCycleTime.Enabled = false;
                        if (this.cms_UseInRecording.Checked)
                        {
                            this.cms_AddModuleView.Enabled = true;
                        }
                        else
                        {
                            this.cms_AddModuleView.Enabled = false;
                        }
                    }
                    else
                    {
                        this.cms_UseInRecording.Enabled = true;
                        this.cmtb_ModuleCycleTime.Enabled = true;
                        this.cms_AddModuleView.Enabled = false;
                    }
                    #endregion
                }
                else
                {
                    this.SaveModuleContextMenuSettings(ref ref_TreeNode);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only; the menu still opens.
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Raised by cms_ModuleSuchen_Click with the bound port node as sender and null arguments,
        /// through the static RaiseEvent.
        /// </summary>
        public event EventHandler evh_SearchModulesOnComPort;
        #endregion ----- EVENTS -----

#region ----- Konstruktoren -----

    /// <summary>
    /// Constructor
    /// </summary>
    public EASYBUSNavigationPanel()
    {
        // The constructor writes a timing entry to the event log on every construction.
        try
        {
            // The flags are reset before InitializeComponents builds the port menu, which reads
            // them.
            this._b_UseTLogg = false;
            this._b_UseRF1 = false;

            // Say the TreeView is allowed to setup a scrollbar if the content is larger than the current size
            this.Scrollable = true;
            this.ShowNodeToolTips = true;

            DateTime begin = DateTime.UtcNow;
            // InitializeComponents clears the nodes, loads icons if the image folder exists and
            // builds all three menus; it has to run before any setter that relabels menus.
            this.InitializeComponents();
            TimeSpan TI = DateTime.UtcNow.Subtract(begin);
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
            string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
            EventLogging.WriteEventLog(text + " Time was:" + TI.TotalMilliseconds.ToString() + " mSec\n", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.SuccessAudit);

            // Replaces the list InitializeComponents just filled; ImageList still holds the filled
            // one, so node icons keep working.
            this.StrukturImageList = new ImageList();

            // DrawMode need to be set for Drawing PictureElements in TreeView
            this.DrawMode = TreeViewDrawMode.OwnerDrawAll;

            #region ----- EVENTS -----
            // OwnerDrawAll leaves all node painting to EASYBUSNavigationPanel_DrawNode.
            this.DrawNode += new DrawTreeNodeEventHandler(this.EASYBUSNavigationPanel_DrawNode);
            #endregion ----- EVENTS -----

            this.IsRecordRunning = false;
        }
        catch (Exception ex)
        {
            // Constructor errors are only logged, so a panel can exist whose menus were not built.
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
            string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
            EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
        }
    }

    /// <summary>
    /// Deserializing constructor used for loading serialized binary data
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public EASYBUSNavigationPanel(SerializationInfo info, StreamingContext context) : this()
    {
        try
        {
            // this() has already built empty menus; every serialized value that is a TreeNode is
            // added as a top-level node.
            SerializationInfoEnumerator en = info.GetEnumerator();
            while (en.MoveNext())
            {
                TreeNode node = info.GetValue(en.Name, en.ObjectType) as TreeNode;
                if (node != null)
                    this.Nodes.Add(node);
            }

            // INITIALIZE CONTEXT MENUE
            if (Nodes[0] != null)
            {
                // Nodes[0] throws when nothing was restored; the catch only logs. Menus are not
                // serialized, so they are reattached by level: root, ports, modules and module
                // children.
                Nodes[0].ContextMenuStrip = this.cms_Computer;

                if (Nodes[0].Nodes != null)
                {
                    foreach (TreeNode tn_Com in Nodes[0].Nodes)
                    {
                        tn_Com.ContextMenuStrip = this.cms_COMEinstellungen;

                        foreach (TreeNode tn_Module in tn_Com.Nodes)
                        {
                            tn_Module.ContextMenuStrip = this.cms_Modul;
                            // Loops over tn_Com.Nodes again, not tn_Module.Nodes, so assignments
                            // repeat once per module.
                            foreach (TreeNode tn_ModuleBranch in tn_Com.Nodes)
                            {
                                tn_ModuleBranch.ContextMenuStrip = this.cms_Modul;
                                foreach (TreeNode tn_ModuleBranchChannel in tn_ModuleBranch.Nodes)
                                {
                                    tn_ModuleBranchChannel.ContextMenuStrip = this.cms_Modul;
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
            string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
            EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
        }
    }

    #region Serialization and Deserialization methods

    /// <summary>
    /// Writes each top-level node under its FullPath.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        try
        {
            // Only top-level nodes are written, keyed by FullPath; their children travel inside
            // each TreeNode's own serialization. AddValue rejects duplicate names, so two roots
            // with the same text cannot both be written.
            foreach (TreeNode node in this.Nodes)
            {
                info.AddValue(node.FullPath, node);
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
            string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
            EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
        }
    }

    /// <summary>
    /// Delegates to the formatter, which calls GetObjectData for this panel.
    /// </summary>
    public void Serialize(Stream stream, IFormatter formatter)
    {
        try {
            // Serialize the object
            formatter.Serialize(stream, this);
        }
        catch (Exception ex)
        {
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
            string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
            EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            throw (new Exception(text + " failed...\n" + System.Reflection.Assembly.GetExecutingAssembly().FullName.ToString(), ex));
        }

    }

    /// <summary>
    /// Copies cloned nodes from a deserialized panel into this one.
    /// </summary>
    public void Deserialize(Stream stream, IFormatter formatter)
    {
        // The deserialized panel is temporary; its nodes are cloned because a node already in one
        // tree cannot be added to another. Existing nodes stay, so loading into a filled panel
        // appends.
        try
        {
            // Deserialize the Object. Buildintype need not be cast.  Only use
            // As or cast when using a custom type
            EASYBUSNavigationPanel c = formatter.Deserialize(stream) as EASYBUSNavigationPanel;

            if (c != null)
            {
                foreach (TreeNode node in c.Nodes)
                {
                    this.Nodes.Add(node.Clone() as TreeNode);
                }
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
            string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
            EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
        }
    }

    #endregion
        #endregion ------------------------------

        #region ----- Methoden -----

        /// <summary>
        /// DrawNode - This function updates every node in list to draw modifications and additions on TreeView.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EASYBUSNavigationPanel_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Remove EventHandling even this function is maybe called in a loop
            this.DrawNode -= new DrawTreeNodeEventHandler(this.EASYBUSNavigationPanel_DrawNode);

            // Drawing runs between the detach and the reattach; any exception is caught, so the
            // handler is always reattached.
            try
            {
                Brush brush = new SolidBrush(Color.Black);
                Font font = this.Font;

                // text starts as the node text and is replaced for module nodes below.
                String text = e.Node.Text;

                // Progress bars only follow visibility while a COM node is being drawn.
                if (e.Node.Name.Substring(0, 3) == "COM")
                {
                    // Drawing any COM node updates all bars: its own bar follows the node's
                    // visibility, and every other bar follows the visibility of the node it is
                    // named after.
                    foreach (var cn in this.Controls)
                    {
                        if (((Control)cn).Name.Contains("ProgressBar" + e.Node.Name))
                        {
                            if (e.Node.IsVisible == true)
                            {
                                ((Control)cn).Visible = true;
                                this.RealignProgressBars();
                            }
                            else
                            {
                                if (((Control)cn).Visible == true)
                                {
                                    ((Control)cn).Visible = false;
                                }
                            }
                        }
                        else if (((Control)cn).Name.Contains("ProgressBar"))
                        {
                            // The bar name without "ProgressBar" is the port node name, for
                            // example ProgressBarCOM3 gives COM3.
                            TreeNode[] ProgressParent = this.Nodes.Find(((Control)cn).Name.Replace("ProgressBar", ""), true);

                            if (ProgressParent[0].IsVisible == true)
                            {
                                if (((Control)cn).Visible == false)
                                {
                                    ((Control)cn).Visible = true;
                                    // RealignProgressBars repositions every bar from the current
                                    // node bounds after one becomes visible.
                                    this.RealignProgressBars();
                                }
                            }
                            else
                            {
                                if (((Control)cn).Visible == true)
                                {
                                    ((Control)cn).Visible = false;
                                }
                            }
                        }
                    }
                }

                #region draw Additional Information 
                // Level 2 and deeper are modules, since root is 0 and ports are 1.
                if (e.Node.Level >= 2)
                {
                    if (e.Node.Tag != null)
                    {
                        if (e.Node.Tag is EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)
                        {
                            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)e.Node.Tag;
                            // Containers show the type and child count; a container with four
                            // channels shows the module type followed by " (4)".
                            if (e.Node.Name.Contains(this.str_ContainerModule) == true)
                            {
                                String ModuleType = tag.ModuleProperties.ModuleType;
                                text = ModuleType + " (" + e.Node.Nodes.Count.ToString() + ")";
                            }
                            else
                            {
                                // Addressed modules show ID and module name on two lines;
                                // non-addressed ones show ID and address.
                                if (tag.ModuleProperties.BusType == EASYBUSCommands.BusType.EASYBusAddressed)
                                {
                                    text = EASYBUSFunctions.Conversions.GetIDNumberAsString((Int32)tag.ModuleProperties.IDNumber);
                                    text = text + "\n" + tag.ModuleProperties.ModuleName;
                                }
                                else if (tag.ModuleProperties.BusType == EASYBUSCommands.BusType.EASYBusNonAddressed)
                                {
                                    text = EASYBUSFunctions.Conversions.GetIDNumberAsString((Int32)tag.ModuleProperties.IDNumber);
                                    text = text + "\n" + tag.ModuleProperties.Address.ToString();
                                }
                                else if (tag.ModuleProperties.BusType == EASYBUSCommands.BusType.Humidity)
                                {
                                    // Humidity entries at level 3 or deeper are channels inside a
                                    // container and show ID and address; at level 2 the type is
                                    // put in front.
                                    if (e.Node.Level >= 3)
                                    {
                                        text = EASYBUSFunctions.Conversions.GetIDNumberAsString((Int32)tag.ModuleProperties.IDNumber);
                                        text = text + "\n" + tag.ModuleProperties.Address.ToString();
                                    }
                                    else
                                    {
                                        String ModuleType = tag.ModuleProperties.ModuleType;
                                        text = ModuleType + "\n" + EASYBUSFunctions.Conversions.GetIDNumberAsString((Int32)tag.ModuleProperties.IDNumber) + " " + tag.ModuleProperties.Address.ToString();
                                    }
                                }
                                else
                                {
                                    // Other bus types show the raw ID number.
                                    Int64 i64toString = tag.ModuleProperties.IDNumber;
                                    text = i64toString.ToString();
                                }
                            }

                            // The marker depends on IsRecordRunning: a red dot while recording,
                            // the check image otherwise.
                            if (this.IsRecordRunning)
                            {
                                if (tag.ModuleProperties.UseModuleInRecording)
                                {
                                    // The red dot sits left of the node text; its diameter is a
                                    // third of the row height.
                                    e.Graphics.FillEllipse(Brushes.Red, new Rectangle(e.Bounds.Left - e.Bounds.Height / 3 - 2 - 3, e.Bounds.Top + e.Bounds.Height - e.Bounds.Height / 3 - 2 - 3, e.Bounds.Height / 3, e.Bounds.Height / 3));
                                }
                            }
                            else
                            {
                                if (tag.ModuleProperties.UseModuleInRecording)
                                {
                                    Pen CheckMarkCol = new Pen(Brushes.Red, 2);

                                    // Loads the check image from disk on every draw of a recorded
                                    // module while no record runs.
                                    Image CheckMarkImg = ImageFromFile(SystemInfo.CurrentDirectory + "\\" + this.ImagePath + "\\checked.png");
                                    // The image is drawn 30 px left of the node bounds, in the
                                    // indentation area.
                                    e.Graphics.DrawImage(CheckMarkImg, new Rectangle(e.Bounds.Left - 30, e.Bounds.Top, 30, 30));
                                }
                            }
                        }
                    }
                }
                #endregion
                
                // Look at the background of the line
                switch (e.State)
                {
                    // e.State is matched exactly, so combined flags not listed, such as Selected
                    // with Hot, fall to the default blue brush.
                    case TreeNodeStates.Checked:
                        brush = new SolidBrush(Color.Turquoise);
                        break;
                    case TreeNodeStates.Grayed:
                        brush = new SolidBrush(Color.WhiteSmoke);
                        break;
                    case TreeNodeStates.Focused | TreeNodeStates.Selected:
                        brush = new SolidBrush(Color.White);
                        break;
                    case TreeNodeStates.Marked:
                        brush = new SolidBrush(Color.White);
                        break;
                    case TreeNodeStates.Selected:
                        brush = new SolidBrush(Color.White);
                        break;
                    default:
                        brush = new SolidBrush(Color.Blue);
                        break;
                }

                // Up to now do thinks only with a single node
                SizeF PixelForText = e.Graphics.MeasureString(text, font);

                // Nodes not yet laid out have empty bounds and are skipped.
                if (e.Node.Bounds != new Rectangle(0, 0, 0, 0))
                {
                    // Centres the text vertically in the node bounds.
                    int TextYLocation = Convert.ToInt32((((double)e.Node.Bounds.Top)) + (double)(e.Node.Bounds.Height / 2) - PixelForText.Height / 2);

                    // Selected nodes get a dark-blue box at least as large as the text; other
                    // nodes only clear their bounds to white before the text is drawn.
                    if (e.Node.IsSelected)
                    {
                        int Rwidth   = e.Node.Bounds.Width;
                        if (Rwidth < PixelForText.Width)
                            Rwidth = (int)PixelForText.Width;

                        int Rheight  = e.Node.Bounds.Height;
                        if (Rheight < PixelForText.Height)
                            Rheight = (int)PixelForText.Height;

                        Rectangle NodeRectangle = new Rectangle(e.Node.Bounds.X, e.Node.Bounds.Y, Rwidth, Rheight);

                        e.Graphics.FillRectangle(new SolidBrush(Color.DarkBlue), NodeRectangle);
                    }
                    else
                    {
                        e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds);
                    }

                    e.Graphics.DrawString(text, font, brush, ((float)e.Node.Bounds.X), TextYLocation);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }

            // Reactivate EventHandling forced by systemenvironment
            this.DrawNode += new DrawTreeNodeEventHandler(this.EASYBUSNavigationPanel_DrawNode);
        }

        /// <summary>
        /// This function loads the needed images for the TreeView.
        /// </summary>
        private void InitializeComponents()
        {
            // Nodes are cleared and a new image list is made on each call, so DeleteAll resets the
            // whole tree and rebuilds the menus.
            try
            {
                // Clear Tree If it would be used
                this.Nodes.Clear();
                this.ReleaseEventHandlers();
                this.StrukturImageList = new ImageList();
                    
                    // Define ImageContainer - Default-Size is 16x16 Pixels. Is set in Constructor of TreeView!
                    if (System.IO.Directory.Exists(this.ImagePath))
                    {
                        // Icon size follows TreeViewSettings.LargeIcons: 30 px or 20 px square.
                        if (this.TreeViewSettings.LargeIcons == true)
                        {
                            this.AddImagesToImageList(this.LargeIcons, this.LargeIcons);
                        }
                        else
                        {
                            this.AddImagesToImageList(this.NormalIcons, this.NormalIcons);
                        }
                    }

                    this.AllowDrop = true;

                    // Add used EventHandlers
                    this.AddEventHandlers();

                // Initialize Contextmenue with entservinding elements
                this.InitializeContextMenues();
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                throw (new Exception(text + " failed...\n" + System.Reflection.Assembly.GetExecutingAssembly().FullName.ToString(), ex));
            }
        }

        /// <summary>
        /// Falls back to "\\Icons" if the stored path does not exist.
        /// </summary>
        public string ImagePath
        {
            // Directory.Exists on a relative path is resolved against the process's current
            // directory.
            get
            {
                try
                {
                    if (System.IO.Directory.Exists(this.str_ImagePath) == false)
                    {
                        this.str_ImagePath = "\\Icons";
                    }
                    return (this.str_ImagePath);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                    string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                    EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                    return ("");
                }
            }
            set
            {
                try
                {
                    // The setter reads ImagePath first, which may rewrite the stored path; the new
                    // value is kept only if its folder exists, and then the icons are added to the
                    // current list again.
                    if ((this.ImagePath != "") && System.IO.Directory.Exists(value))
                    {
                        this.str_ImagePath = value;
                        if (this.TreeViewSettings.LargeIcons == true)
                        {
                            this.AddImagesToImageList(this.LargeIcons, this.LargeIcons);
                        }
                        else
                        {
                            this.AddImagesToImageList(this.NormalIcons, this.NormalIcons);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                    string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                    EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                }
            }
        }

        public void ExpandAllNodes()
        {
            try
            {
                this.ExpandAll();
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Expands the root and returns true only when no node with this name exists yet; otherwise
        /// it does nothing.
        /// </summary>
        public bool Expand(string ComPortNameAndNumber)
        {
            // Needs the root Nodes[0]; without it the catch logs and false is returned.
            try
            {
                bool b_Expanded = false;
                if (this.Nodes.Find(ComPortNameAndNumber, true).Length == 0)
                {
                    this.Nodes[0].Expand();
                    b_Expanded = true;
                }
                return (b_Expanded);
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                return (false);
            }
        }

        /// <summary>
        /// Adds a port node under the root unless a node with this name exists anywhere in the
        /// tree.
        /// </summary>
        public short AddComPort(string ComPortNameAndNumber)
        {
            try
            {
                // Find searches the whole tree, so any node with this name, at any level, blocks
                // adding the port.
                if (this.Nodes.Find(ComPortNameAndNumber, true).Length == 0)
                {
                    try
                    {
                        string strImageKey;
                        strImageKey = "COMPORT";
                        // Add node to structure
                        this.Nodes[0].Nodes.Add(ComPortNameAndNumber, ComPortNameAndNumber, strImageKey, strImageKey);

                        // Expand this node
                        this.ExpandAll();

                        // The node is found again by name to attach the shared port menu.
                        TreeNode[] tn_ComNode = this.Nodes.Find(ComPortNameAndNumber, true);
                        tn_ComNode[0].ContextMenuStrip = this.cms_COMEinstellungen;

                        // Returns the number of top-level nodes, normally 1, not the port count;
                        // -1 means nothing was added or an error was logged.
                        return ((short)this.Nodes.Count);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                        string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                        EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                        throw (new Exception(text + " failed...\n" + System.Reflection.Assembly.GetExecutingAssembly().FullName.ToString(), ex));
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
            return ((short)(-1));
        }

        /// <summary>
        /// AddModule - This function adds a module to a given node with all his properties.
        /// </summary>
        /// <param name="ComPortNameAndNumber"></param>
        /// <param name="BusType"></param>
        /// <param name="ModuleIDNumber"></param>
        /// <param name="ModuleAddress"></param>
        /// <param name="VersionNumber"></param>
        /// <param name="ChannelCount"></param>
        /// <param name="SteigendeIDNummern"></param>
        /// <param name="AnzeigeMessArt"></param>
        /// <param name="AnzeigeMessEinheit"></param>
        /// <returns></returns>
        public short AddModule(string ComPortNameAndNumber, EASYBUSCommands.BusType BusType, Int64 ModuleIDNumber, Int16 ModuleAddress, Int16 VersionNumber, Int16 ChannelCount, Boolean SteigendeIDNummern, Int16 AnzeigeMessArt, Int16 AnzeigeMessEinheit)
        {
            // Ensures the port exists first; the module name is the unique node name built from
            // port, bus type, ID and address.
            this.AddComPort(ComPortNameAndNumber);
            string ModuleName = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(ComPortNameAndNumber, BusType, ModuleIDNumber, ModuleAddress);
            TreeNode[] nodes = this.Nodes.Find(ComPortNameAndNumber, true);

            if (nodes.Length == 1)
            {
                // An existing module with the same unique name makes the call return -1 without
                // changes.
                if (nodes[0].Nodes.Find(ModuleName, true).Length == 0)
                {
                    string imagekey, modulebranchtype;

                    String settype; int typestate = EASYBUSFunctions.Functions.GetType((int)ModuleIDNumber, out settype);
                    // Channel number -1 marks a whole module, so BuildNodeText produces the module
                    // label rather than a channel label.
                    string plaintext = BuildNodeText(BusType, ModuleIDNumber, ModuleAddress, -1);
                    imagekey = Globals.GetImageKey(BusType, ModuleIDNumber, -1);
                    modulebranchtype = imagekey;

                    // Add node to structure
                    nodes[0].Nodes.Add(ModuleName, plaintext, imagekey, modulebranchtype);
                    TreeNode[] node = nodes[0].Nodes.Find(ModuleName, true);
                    if (node.Length == 1)
                    {
                        EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag();
                        nodetag.ToolTip.Name = "Module";
                        nodetag.ToolTip.Content = new object[] { ModuleIDNumber, settype, ModuleAddress };
                        nodetag.ModuleProperties.BusType = BusType;
                        // The port number is the name without "COM": "COM12" gives 12.
                        nodetag.ModuleProperties.PortNumber = Convert.ToInt16(ComPortNameAndNumber.Replace("COM", ""));
                        nodetag.ModuleProperties.IDNumber = ModuleIDNumber;
                        nodetag.ModuleProperties.Address = ModuleAddress;
                        nodetag.ModuleProperties.VersionNumber = VersionNumber;
                        nodetag.ModuleProperties.AnzeigeMessArt = AnzeigeMessArt;
                        nodetag.ModuleProperties.AnzeigeMessEinheit = AnzeigeMessEinheit;
                        nodetag.ModuleProperties.RisingIDNumbers = SteigendeIDNummern;
                        nodetag.ModuleProperties.PortNumber = Convert.ToInt16(ComPortNameAndNumber.Replace("COM", ""));
                        nodetag.ModuleProperties.ChannelCount = ChannelCount;
                        // The icon key is chosen again from the filled tag, which can be more
                        // specific than the key from bus type and ID alone.
                        imagekey = Globals.GetImageKey(nodetag);
                        this.ChangeIcon(ModuleName, imagekey);
                        node[0].Tag = nodetag;
                        // INITIALIZE CONTEXT MENUE
                        node[0].ContextMenuStrip = this.cms_Modul;



                        nodes[0].ExpandAll();
                        this.BuildToolTipTextForNodes(ref node[0]);
                        
                        // Returns the port's child count after the add.
                        return ((short)nodes[0].Nodes.Count);
                    }
                }
            }
            return((short)(-1));
        }

        private string BuildNodeText(EASYBUSCommands.BusType param_bt_BusType, Int64 param_i64_ModuleIDNumber, Int16 param_i16_ModuleAddress, Int16 param_i16_ChannelNumber)
        {
            // Shorthand for a non-container label.
            return (this.BuildNodeText(param_bt_BusType, param_i64_ModuleIDNumber, param_i16_ModuleAddress, param_i16_ChannelNumber, false));
        }

        /// <summary>
        /// Builds a node label from the view settings.
        /// </summary>
        private string BuildNodeText(EASYBUSCommands.BusType param_bt_BusType, Int64 param_i64_ModuleIDNumber, Int16 param_i16_ModuleAddress, Int16 param_i16_ChannelNumber, bool param_b_IsContainer)
        {
            string text = "";

            // For EASYBus types the label parts are type, ID and address in brackets, joined with
            // " - " and each governed by the view settings; addressed modules always show their
            // ID.
            if (!param_b_IsContainer)
            {
                if ((param_bt_BusType == BusType.EASYBusAddressed) ||
                    (param_bt_BusType == BusType.EASYBusNonAddressed))
                {
                    if (this.EASYBUSNavigationPanelViewSettings.ShowType == true)
                    {
                        // The type is shown only for whole modules, where the channel number is 0
                        // or less.
                        if (param_i16_ChannelNumber <= 0)
                        {
                            if ((param_bt_BusType == BusType.EASYBusAddressed) ||
                                (param_bt_BusType == BusType.EASYBusNonAddressed))
                            {
                                string Type = ""; Int32 typestate = EASYBUSFunctions.Functions.GetType((int)param_i64_ModuleIDNumber, out Type);
                                if (typestate >= 0)
                                {
                                    text = text + Type;
                                }
                            }
                        }
                    }
                    if ((this.EASYBUSNavigationPanelViewSettings.ShowIDNumber == true) ||
                        (param_bt_BusType == BusType.EASYBusAddressed))
                    {
                        // Non-addressed channels, with a channel number of 0 or more, skip the ID
                        // and show their address instead.
                        if ((param_bt_BusType != BusType.EASYBusNonAddressed) ||
                            (param_i16_ChannelNumber < 0)
                            )
                        {
                            if ((param_bt_BusType == BusType.EASYBusAddressed) ||
                                (param_bt_BusType == BusType.EASYBusNonAddressed))
                            {
                                if (text != "")
                                {
                                    text = text + " - ";
                                }
                                text = text + EASYBUSFunctions.Conversions.GetIDNumberAsString((Int32)param_i64_ModuleIDNumber);
                            }
                        }
                    }
                    if (((this.EASYBUSNavigationPanelViewSettings.ShowAddress == true) ||
                         ((param_bt_BusType == BusType.EASYBusNonAddressed) && (param_i16_ChannelNumber >= 0))) &&
                        ((param_bt_BusType == BusType.EASYBusAddressed) ||
                         (param_bt_BusType == BusType.EASYBusNonAddressed)))
                    {
                        if (text != "")
                        {
                            text = text + " - ";
                        }
                        // Example with default view settings (type and ID on, address off): an
                        // addressed module gives "Type - ID"; a non-addressed channel 3 at address
                        // 5 gives "(5)".
                        text = text + "(" + param_i16_ModuleAddress.ToString() + ")";
                    }
                }
                else
                {
                    // Humidity entries: a fixed RF1 label with the address replaces the ID label
                    // when addresses are shown or for a channel; other bus types leave the text
                    // empty.
                    if (this.EASYBUSNavigationPanelViewSettings.ShowIDNumber == true)
                    {
                        if ((param_bt_BusType != BusType.Humidity) ||
                            (param_i16_ChannelNumber < 0)
                            )
                        {
                            if (param_bt_BusType == BusType.Humidity)
                            {
                                text = "Welvetor RF1" + " - " + EASYBUSFunctions.Conversions.GetIDNumberAsString((Int32)param_i64_ModuleIDNumber);
                            }
                        }
                    }
                    if (((this.EASYBUSNavigationPanelViewSettings.ShowAddress == true) ||
                         ((param_bt_BusType == BusType.Humidity) && (param_i16_ChannelNumber >= 0))) &&
                        (param_bt_BusType == BusType.Humidity))
                    {
                        text = "RF1" + " (" + param_i16_ModuleAddress.ToString() + ")";
                    }
                }
            }
            else // param_b_IsContainer
            {
                // Container labels ignore the view settings: type and ID for non-addressed, type
                // only for addressed.
                string Type = "";
                Int32 typestate = EASYBUSFunctions.Functions.GetType((int)param_i64_ModuleIDNumber, out Type);

                if (param_bt_BusType == BusType.EASYBusNonAddressed)
                {
                    text = text + Type + " - " + EASYBUSFunctions.Conversions.GetIDNumberAsString((Int32)param_i64_ModuleIDNumber);
                }
                else if (param_bt_BusType == BusType.EASYBusAddressed)
                {
                    text += Type;
                }
                else if (param_bt_BusType == BusType.Humidity)
                {
                    text = "Welvetor RF1" + " - " + EASYBUSFunctions.Conversions.GetIDNumberAsString((Int32)param_i64_ModuleIDNumber);
                }
            }

            return text;
        }

        /// <summary>
        /// AddModulToContainerModule - This function appends a module to a device which is a CompactModul
        /// </summary>
        /// <param name="ComPortNameAndNumber"></param>
        /// <param name="BusType"></param>
        /// <param name="ContainerModuleID"></param>
        /// <param name="ModuleIDNumber"></param>
        /// <returns></returns>
        public short AddModuleToContainerModule(string ComPortNameAndNumber, EASYBUSCommands.BusType BusType, Int64 ContainerModuleID, Int64 ModuleIDNumber, Int16 ChannelNumber)
        {
            // Moves an existing module node from directly under the port into its container, then
            // relabels it as a channel.
            TreeNode[] t_ComPortNode = this.Nodes.Find(ComPortNameAndNumber, true);

            if (t_ComPortNode.Length == 1)
            {
                TreeNode[] t_ContainerModuleNode = null;
                TreeNode[] t_ModulNode = null;
                
                if (BusType == BusType.EASYBusAddressed)
                {
                    t_ContainerModuleNode = t_ComPortNode[0].Nodes.Find(ComPortNameAndNumber + "_" + ContainerModuleID.ToString() + this.str_ContainerModule, true);
                    t_ModulNode = t_ComPortNode[0].Nodes.Find(ComPortNameAndNumber + "_" + ModuleIDNumber.ToString(), true);
                }
                else if (BusType == BusType.EASYBusNonAddressed)
                {
                    // For non-addressed buses the container is named after its lowest ID and the
                    // moved node after its highest: ID 105 with channel 3 gives lowest 103 and
                    // highest 105.
                    Int16 LowestModuleIDNumber = (Int16)(ModuleIDNumber - (ChannelNumber - 1));
                    Int16 HighestModuleIDNumber = (Int16)(LowestModuleIDNumber + (ChannelNumber - 1));

                    String ModuleName = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(ComPortNameAndNumber, BusType, ContainerModuleID, LowestModuleIDNumber);
                    t_ContainerModuleNode = t_ComPortNode[0].Nodes.Find(ModuleName + this.str_ContainerModule, true);

                    ModuleName = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(ComPortNameAndNumber, BusType, ContainerModuleID, HighestModuleIDNumber);
                    t_ModulNode = t_ComPortNode[0].Nodes.Find(ModuleName, true);
                }
                else if (BusType == BusType.Humidity)
                {
                    Int16 LowestModuleAddress = (Int16)(ModuleIDNumber - (ChannelNumber - 1));
                    Int16 HighestModuleAddress = (Int16)(LowestModuleAddress + (ChannelNumber - 1));

                    String ModuleName = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(ComPortNameAndNumber, BusType, ContainerModuleID, LowestModuleAddress);
                    t_ContainerModuleNode = t_ComPortNode[0].Nodes.Find(ModuleName + this.str_ContainerModule, true);

                    ModuleName = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(ComPortNameAndNumber, BusType, ContainerModuleID, HighestModuleAddress);
                    t_ModulNode = t_ComPortNode[0].Nodes.Find(ModuleName, true);
                }

                // Both lookups must have found a node; an empty result throws here, and this
                // method does not catch it.
                t_ComPortNode[0].Nodes.Remove(t_ModulNode[0]);
                t_ContainerModuleNode[0].Nodes.Add(t_ModulNode[0]);

                // The icon key uses the container ID and the channel number.
                string imagekey = Globals.GetImageKey(BusType, ContainerModuleID, ChannelNumber);

                t_ModulNode[0].SelectedImageKey = imagekey;
                t_ModulNode[0].ImageKey         = imagekey;

                t_ModulNode[0].Text = this.BuildNodeText(BusType, ModuleIDNumber, ChannelNumber, ChannelNumber);

                this.ExpandAll();

                // Returns the number of nodes left directly under the port.
                return ((short)t_ComPortNode[0].Nodes.Count);
            }
            return ((short)(-1));
        }

        /// <summary>
        /// AddContainerModule - This function adds a module to a given node with all his properties.
        /// </summary>
        /// <param name="ComPortNameAndNumber"></param>
        /// <param name="BusType"></param>
        /// <param name="ModuleIDNumber"></param>
        /// <param name="ModuleAddress"></param>
        /// <param name="VersionNumber"></param>
        /// <param name="ChannelCount"></param>
        /// <param name="SteigendeIDNummern"></param>
        /// <param name="AnzeigeMessArt"></param>
        /// <param name="AnzeigeMessEinheit"></param>
        /// <returns></returns>
        public short AddContainerModule(string ComPortNameAndNumber, EASYBUSCommands.BusType BusType, Int64 ModuleIDNumber, Int16 ModuleAddress, Int16 VersionNumber, Int16 ChannelCount, Boolean SteigendeIDNummern, Int16 AnzeigeMessArt, Int16 AnzeigeMessEinheit)
        {
            // Creates the container node, named with the str_ContainerModule suffix, then adds the
            // module itself via AddModule and moves it into the container as channel 1.
            this.AddComPort(ComPortNameAndNumber);
            String ModuleName = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(ComPortNameAndNumber, BusType, ModuleIDNumber, ModuleAddress);
            TreeNode[] nodes = this.Nodes.Find(ComPortNameAndNumber, true);

            if (nodes.Length == 1)
            {
                // A container with this name already in place makes the call do nothing.
                if ((nodes[0].Nodes.Find(ModuleName + this.str_ContainerModule, true)).Length == 0)
                {
                    string settype;
                    string plaintext = BuildNodeText(BusType, ModuleIDNumber, ModuleAddress, ChannelCount, true);
                    Int32 typestate = EASYBUSFunctions.Functions.GetType((int)ModuleIDNumber, out settype);

                    {
                        string imagekey = Globals.GetImageKey(BusType, ModuleIDNumber, -1);
                        // With no image key for the ID, the key is taken from the display unit
                        // code.
                        if (imagekey == "")
                        {
                                imagekey = EASYBUSFunctions.Conversions.GetImageKeyFromUnitCode(AnzeigeMessEinheit);
                        }
                        nodes[0].Nodes.Add(ModuleName + this.str_ContainerModule, plaintext, imagekey, imagekey);

                        TreeNode[] node = nodes[0].Nodes.Find(ModuleName + this.str_ContainerModule, true);

                        if (node.Length == 1)
                        {
                            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag();
                            nodetag.ToolTip.Name = "Module";
                            nodetag.ToolTip.Content = new object[] { ModuleIDNumber, settype, ModuleAddress };
                            nodetag.ModuleProperties.BusType = BusType;
                            nodetag.ModuleProperties.IDNumber = ModuleIDNumber;
                            nodetag.ModuleProperties.Address = ModuleAddress;
                            nodetag.ModuleProperties.AnzeigeMessArt = AnzeigeMessArt;
                            nodetag.ModuleProperties.AnzeigeMessEinheit = AnzeigeMessEinheit;
                            nodetag.ModuleProperties.RisingIDNumbers = SteigendeIDNummern;
                            nodetag.ModuleProperties.ChannelCount = ChannelCount;
                            nodetag.ModuleProperties.PortNumber = Convert.ToInt16(ComPortNameAndNumber.Replace("COM", ""));
                            node[0].Tag = nodetag;
                            node[0].ContextMenuStrip = this.cms_Modul;
                            imagekey = Globals.GetImageKey(nodetag);
                            this.ChangeIcon(ModuleName + this.str_ContainerModule, imagekey);
                        }
                        EASYBUSFunctions.Functions.GetType((int)ModuleIDNumber, out settype);

                        // AddModule puts the module under the port with the same unique name but
                        // without the suffix; AddModuleToContainerModule then finds both by name.
                        this.AddModule(ComPortNameAndNumber, BusType, ModuleIDNumber, ModuleAddress, VersionNumber, ChannelCount, SteigendeIDNummern, AnzeigeMessArt, AnzeigeMessEinheit);

                        if (BusType == BusType.EASYBusAddressed)
                        {
                            // Addressed modules pass their ID as both container and module ID;
                            // non-addressed and humidity pass the address as module ID, with
                            // channel 1 so lowest and highest both equal it.
                            this.AddModuleToContainerModule(ComPortNameAndNumber, BusType, ModuleIDNumber, ModuleIDNumber, 1);
                        }
                        else if (BusType == BusType.EASYBusNonAddressed)
                        {
                            this.AddModuleToContainerModule(ComPortNameAndNumber, BusType, ModuleIDNumber, ModuleAddress, 1);
                        }
                        else if (BusType == BusType.Humidity)
                        {
                            this.AddModuleToContainerModule(ComPortNameAndNumber, BusType, ModuleIDNumber, ModuleAddress, 1);
                        }

                        nodes[0].ExpandAll();
                    }
                }
            }
            return ((short)(-1));
        }

        /// <summary>
        /// AddNode - This function adds a parent node to a structure of sensors and modules.
        /// </summary>
        /// <param name="ComPortNameAndNumber"></param>
        /// <param name="BusType"></param>
        /// <param name="ModuleIDNumber"></param>
        /// <param name="ModuleAddress"></param>
        /// <returns></returns>
        public short AddNode(string ComPortNameAndNumber, EASYBUSCommands.BusType BusType, Int64 ModuleIDNumber, Int16 ModuleAddress)
        {
            // Adds a bare node under the port with label and icon, but no Tag and no context menu.
            String ModuleName = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(ComPortNameAndNumber, BusType, ModuleIDNumber, ModuleAddress);
            TreeNode[] nodes = this.Nodes.Find(ComPortNameAndNumber, true);
            
            if (nodes.Length == 1)
            {
                if (nodes[0].Nodes.Find(ModuleName, true).Length == 0)
                {
                    string settype;
                    string imagekey = Globals.GetImageKey(BusType, ModuleIDNumber, -1);
                    EASYBUSFunctions.Functions.GetType((int)ModuleIDNumber, out settype);
                    string plaintext = BuildNodeText(BusType, ModuleIDNumber, ModuleAddress, (short)(-1));
                    nodes[0].Nodes.Add(ModuleName, plaintext, imagekey, imagekey);
                    

                    // Computer Name
                    nodes[0].ExpandAll();
                    // Returns the top-level node count on success.
                    return ((short)this.Nodes.Count);
                }
            }
            return ((short)(-1));
        }

        /// <summary>
        /// Adds the single computer root.
        /// </summary>
        public short AddComputer(string param_str_MACAddress, string param_str_ComputerName, string param_str_IPAdress, string param_str_DomainName, string param_str_UserName)
        {
            // Only one root is allowed: with any top-level node present, -1 is returned. The node
            // name is "Computer_MAC_Address" plus the MAC, which OnAfterCollapse looks for.
            if ((this.Nodes.Count <= 0) &&
                (this.Nodes.Find(param_str_MACAddress, true).Length == 0))
            {
                string imagekey = "COMPUTER";
                this.Nodes.Add("Computer_MAC_Address" + param_str_MACAddress, param_str_ComputerName, imagekey, imagekey);

                TreeNode[] tn = this.Nodes.Find("Computer_MAC_Address" + param_str_MACAddress, true);
                EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag();
                nodetag.ToolTip.Name = "Computer";
                // The five strings become the root's tooltip lines, in this order, through
                // BuildToolTipTextForNodes.
                nodetag.ToolTip.Content = new object[] { param_str_MACAddress, param_str_ComputerName, param_str_IPAdress, param_str_DomainName, param_str_UserName };
                tn[0].Tag = nodetag;
                this.BuildToolTipTextForNodes(ref tn[0]);
                // INITIALIZE CONTEXT MENUE
                tn[0].ContextMenuStrip = this.cms_Computer;
                return ((short)this.Nodes.Count);
            }
            return ((short)(-1));
        }

        #region ----- Coordinate Instructions -----

        /// <summary>
        /// GetNodePosition - This function answers the top-left-edge-position of a penned string
        /// </summary>
        /// <param name="param_str_NodeName"></param>
        /// <returns>x,y-coordinate as new point</returns>
        public Point GetNodePosition(string param_str_NodeName)
        {
            // Returns (0,0) when no ImageList is set or the name is not unique. Otherwise x is the
            // node's left bound minus half the icon width and y its top plus half the icon height:
            // a 20 px icon at (40, 18) gives (30, 28).
            if (this.ImageList != null)
            {
                Point TextCoordinates = new Point();
                TreeNode[] tna_SelectedNode = this.Nodes.Find(param_str_NodeName, true);

                if (tna_SelectedNode.Length == 1)
                {
                    this.GetNodeAt(tna_SelectedNode[0].Bounds.X, tna_SelectedNode[0].Bounds.Y);

                    int TextYCoordinates = tna_SelectedNode[0].Bounds.Y + System.Convert.ToInt32((double)(this.ImageList.ImageSize.Height / 2));

                    int TextXCoordinates = tna_SelectedNode[0].Bounds.X - System.Convert.ToInt32((double)(this.ImageList.ImageSize.Width / 2));
                    TextCoordinates = new Point(TextXCoordinates, TextYCoordinates);
                }
                return (TextCoordinates);
            }
            return (new Point());
        }

        #endregion

        #region ----- New Developed Network Instructions -----

        /// <summary>
        /// Receives the port search result as a short[] in sender.
        /// </summary>
        private void SearchComPortsInBackgroundTask_evh_ProcessFinished(object sender, EventArgs e)
        {
            // The sender is cast to the list of port numbers; a null sender is logged and
            // rethrown.
            try
            {
                if (sender != null)
                {
                    if (this.priv_EnhancedErrorLogging)
                    {
                        EventLogging.WriteEventLog("Searching Computer's ComPorts done...\nGot following object:\n" + sender.ToString(), System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.SuccessAudit);
                    }

                    if (this.cms_Computer_ComPorts != null)
                    {
                        this.cms_Computer_ComPorts.DropDownItems.Clear();

                        // The item array is reset together with the submenu, so entries from the
                        // previous search are not added twice.
                        this.cms_Computer_ComPorts_COMX = new System.Windows.Forms.ToolStripMenuItem[0];
                        short[] ComPorts = (short[])sender;

                        if (this.priv_EnhancedErrorLogging)
                        {
                            EventLogging.WriteEventLog("Searching Computer's ComPorts done...\nfound: " + ComPorts.Length.ToString() + "ComPorts\n", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.SuccessAudit);
                        }

                        // Each number n becomes an item "COMn"; for example {1, 3} gives COM1 and
                        // COM3.
                        foreach (short ComPortValue in ComPorts)
                        {
                            if (this.priv_EnhancedErrorLogging)
                            {
                                EventLogging.WriteEventLog("Adding ComPorts to menue: " + ComPortValue.ToString() + "ComPorts\n", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.SuccessAudit);
                            }
                            this.AddComputerMenuStrip("COM" + ComPortValue.ToString());
                        }
                        this.cms_Computer_ComPorts.DropDownItems.AddRange(this.cms_Computer_ComPorts_COMX);

                        // Ports already in the tree are shown checked, so unticking one removes it
                        // through Clicked_cms_Computer_ComPorts_COMX.
                        foreach (var obj in this.cms_Computer_ComPorts.DropDownItems)
                        {
                            if (obj is ToolStripMenuItem)
                            {
                                ToolStripMenuItem tsmi = (ToolStripMenuItem)obj;

                                if (this.Nodes.Find(tsmi.Text, true).Length > 0)
                                {
                                    tsmi.Checked = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        EventLogging.WriteEventLog("Searching Computer's ComPorts failed...\nMenue is not existing\n", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
                        throw (new Exception("Searching Computer's ComPorts failed...\nMenue is not existing\n" + System.Reflection.Assembly.GetExecutingAssembly()));
                    }
                }
                else
                {
                    EventLogging.WriteEventLog("Searching Computer's ComPorts failed...\nNo ComPorts existing\n", System.Reflection.Assembly.GetExecutingAssembly(), EventLogEntryType.Error);
                    throw (new Exception("Searching Computer's ComPorts failed...\nNo ComPorts existing\n" + System.Reflection.Assembly.GetExecutingAssembly()));
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                throw (new Exception(text + " failed...\n" + System.Reflection.Assembly.GetExecutingAssembly().FullName.ToString(), ex));
            }
        }

        /// <summary>
        /// OnNodeMouseHover - This function handles the Hover event of a node to answer a tool tip.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNodeMouseHover(TreeNodeMouseHoverEventArgs e)
        {
            // The tooltip text is rebuilt on every hover before the base handler, so it reflects
            // the current tags.
            TreeNode tn = e.Node;
            this.BuildToolTipTextForNodes(ref tn);
            this.Update();
            base.OnNodeMouseHover(e);
            this.Update();
        }

        /// <summary>
        /// Sets a node's tooltip from its tag type: Computer, COMPort, or module as the default.
        /// </summary>
        private void BuildToolTipTextForNodes(ref TreeNode tn)
        {
            if (tn != null)
            {
                try
                {
                    String BelsaviaHermgerät = ""; String EasyBusgeräte = "";

                    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
                    System.Reflection.Module[] modules = assembly.GetModules();
                    System.Diagnostics.FileVersionInfo vi = System.Diagnostics.FileVersionInfo.GetVersionInfo(modules[0].FullyQualifiedName);
                    if (vi.CompanyName.Contains("Example Instruments Ltd"))
                    {
                        XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "cms_chb_KOBUSGeräte", SystemLanguage.ToString(), out BelsaviaHermgerät);
                        XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "cms_chb_BELSAVIAHandmessgeräte", SystemLanguage.ToString(), out EasyBusgeräte);
                    }
                    else
                    {
                        XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "cms_chb_EASYBusGeräte", SystemLanguage.ToString(), out BelsaviaHermgerät);
                        XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "cms_chb_GMHHandmessgeräte", SystemLanguage.ToString(), out EasyBusgeräte);
                    }
                    
                    
                    // Tests Text, not Name.
                    if ((tn.Text.Substring(0, 3) == "COM") && (tn.Tag == null))
                    {
                        // A port node without a tag gets a default settings tag first, which also
                        // resets the shared port menu controls.
                        this.SaveCOMPortContextMenuSettings(ref tn);
                    }
                    tn.ToolTipText = "";
                    if (tn.Tag != null)
                    {
                        if (tn.Tag is EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)
                        {
                            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn.Tag;
                            if (nodetag.ToolTip != null)
                            {
                                int i = 0;
                                switch (nodetag.ToolTip.Name)
                                {
                                    // Computer: the tooltip is "Computer" followed by each stored
                                    // string on its own line.
                                    case "Computer":
                                        {
                                            Object[] tieArray = (Object[])nodetag.ToolTip.Content;
                                            tn.ToolTipText = nodetag.ToolTip.Name; // "Computer";
                                            String IP = Networking.GetIPAddress();
                                            String MAC = Networking.GetMACAddress();
                                            foreach (Object tieObject in tieArray)
                                            {
                                                Object tieObjectValue = tieObject;
                                                tn.ToolTipText += "\n" + Convert.ToString(tieObjectValue);
                                                i++;
                                            }
                                            break;
                                        }

                                    // COMPort: the child count, then a device label chosen from
                                    // the first child's bus type; humidity and other types add
                                    // nothing.
                                    case "COMPort":
                                        {
                                            // Update content / body
                                            tn.ToolTipText = tn.Nodes.Count.ToString() + " ";

                                            if (tn.Nodes.Count > 0)
                                            {
                                                nodetag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn.Nodes[0].Tag;
                                                if (nodetag != null)
                                                {
                                                    switch (nodetag.ModuleProperties.BusType)
                                                    {
                                                        case EASYBUSCommands.BusType.EASYBusNonAddressed:
                                                            {
                                                                tn.ToolTipText += EasyBusgeräte;
                                                            }
                                                            break;
                                                        case EASYBUSCommands.BusType.EASYBusAddressed:
                                                            {
                                                                tn.ToolTipText += BelsaviaHermgerät;
                                                            }
                                                            break;
                                                    }
                                                }
                                            }
                                            break;
                                        }

                                    case "Module":
                                    default:
                                        {
                                            // Module and default case: a node with children is
                                            // treated as a container and shows type, port and
                                            // channel count.
                                            String ModulTyp = "";
                                            String IDNummer = "";
                                            String text = "";
                                            // A node with children is shown as a container: type,
                                            // port and channel count.
                                            if (tn.Nodes.Count >= 1)
                                            {
                                                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ModulTyp", SystemLanguage.ToString(), out ModulTyp);
                                                tn.ToolTipText = ModulTyp + ": " + nodetag.ModuleProperties.ModuleType + "\r\n" +
                                                                 nodetag.ModuleProperties.PortName + " " + nodetag.ModuleProperties.PortNumber + "\r\n";

                                                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ChannelCount", SystemLanguage.ToString(), out ModulTyp);
                                                tn.ToolTipText += ModulTyp + " " + tn.Nodes.Count.ToString();
                                            }
                                            else
                                            {
                                                // Addressed modules list ID, type, name and port;
                                                // non-addressed ones omit the name; other bus types
                                                // start with an empty tooltip.
                                                if (nodetag.ModuleProperties.BusType == BusType.EASYBusAddressed)
                                                {
                                                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "IDNummer", SystemLanguage.ToString(), out IDNummer);
                                                    tn.ToolTipText = IDNummer + ": " + EASYBUSFunctions.Conversions.GetIDNumberAsString((Int32)nodetag.ModuleProperties.IDNumber) + "\r\n";
                                                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ModulTyp", SystemLanguage.ToString(), out IDNummer);
                                                    tn.ToolTipText += IDNummer + ": " + nodetag.ModuleProperties.ModuleType + "\r\n";
                                                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ModulBezeichner", SystemLanguage.ToString(), out IDNummer);
                                                    tn.ToolTipText += IDNummer + ": " + nodetag.ModuleProperties.ModuleName + "\r\n";
                                                    tn.ToolTipText += nodetag.ModuleProperties.PortName + " " + nodetag.ModuleProperties.PortNumber;
                                                }
                                                else if (nodetag.ModuleProperties.BusType == BusType.EASYBusNonAddressed)
                                                {
                                                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "IDNummer", SystemLanguage.ToString(), out IDNummer);
                                                    tn.ToolTipText = IDNummer + ": " + EASYBUSFunctions.Conversions.GetIDNumberAsString((Int32)nodetag.ModuleProperties.IDNumber) + "\r\n";
                                                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ModulTyp", SystemLanguage.ToString(), out IDNummer);
                                                    tn.ToolTipText += IDNummer + ": " + nodetag.ModuleProperties.ModuleType + "\r\n";
                                                    tn.ToolTipText += nodetag.ModuleProperties.PortName + " " + nodetag.ModuleProperties.PortNumber;
                                                }

                                                // Display type and unit lines are added only for
                                                // positive codes.
                                                if ((nodetag.ModuleProperties.AnzeigeMessArt != 0) &&
                                                    (nodetag.ModuleProperties.AnzeigeMessArt > 0))
                                                {
                                                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "AnzeigeMessart", SystemLanguage.ToString(), out text);
                                                    tn.ToolTipText += "\r\n" + text + ": ";
                                                    text = EASYBUSFunctions.Functions.GetMeasurmentString(nodetag.ModuleProperties.AnzeigeMessArt, SystemLanguage);
                                                    tn.ToolTipText += text;
                                                }

                                                if ((nodetag.ModuleProperties.AnzeigeMessEinheit != 0) &&
                                                    (nodetag.ModuleProperties.AnzeigeMessEinheit > 0))
                                                {
                                                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "AnzeigeEinheit", SystemLanguage.ToString(), out text);
                                                    tn.ToolTipText += "\r\n" + text + ": ";
                                                    text = EASYBUSFunctions.Functions.GetUnitString(nodetag.ModuleProperties.AnzeigeMessEinheit, SystemLanguage);
                                                    tn.ToolTipText += text;
                                                }

                                                // Database indices appear only once both are set to
                                                // non-negative values.
                                                if ((nodetag.ModuleProperties.AufzeichnungsIndexInDatabase >= 0) &&
                                                    (nodetag.ModuleProperties.ModuleIndexInDatabase >= 0))
                                                {
                                                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "RecordIndex", SystemLanguage.ToString(), out text);
                                                    tn.ToolTipText += "\r\n" + text + ": " + nodetag.ModuleProperties.AufzeichnungsIndexInDatabase.ToString() + "\r\n";
                                                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "SensorIndex", SystemLanguage.ToString(), out text);
                                                    tn.ToolTipText += text + ": " + nodetag.ModuleProperties.ModuleIndexInDatabase.ToString();
                                                }
                                            }
                                            break;
                                        }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                    string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                    EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                }
            }
            // Clear (erase) say everything is prepared and is displayed
            this.Refresh();
        }

        /// <summary>
        /// Moves a module node under another node.
        /// </summary>
        public short AddModuleToNode(string param_str_ComPortNameAndNumber, EASYBUSCommands.BusType param_bt_BusType, int NodeID, short NodeAddress, int ModuleIDNumber, short ModuleAddress)
        {
            try
            {
                // Moves a module under another node, both found by unique name; if the module name
                // is not found, a node named by its ID number alone is tried.
                String NodeName = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(param_str_ComPortNameAndNumber, param_bt_BusType, NodeID, NodeAddress);
                String ModuleName = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(param_str_ComPortNameAndNumber, param_bt_BusType, ModuleIDNumber, ModuleAddress);
                TreeNode[] tn_NodeNode = this.Nodes.Find(NodeName, true);
                TreeNode[] tn_ModulNode = this.Nodes.Find(ModuleName, true);
                if (tn_ModulNode.Length <= 0)
                {
                    // If the container Module isant in the tree yet.. 
                    tn_ModulNode = this.Nodes.Find(ModuleIDNumber.ToString(), true);
                }
                if (tn_ModulNode.Length > 0)
                {
                    // Nodes.Remove on the root collection only detaches top-level nodes.
                    this.Nodes.Remove(tn_ModulNode[0]);
                    // tn_NodeNode must be non-empty; otherwise indexing it throws and the catch
                    // returns -1.
                    tn_NodeNode[0].Nodes.Add(tn_ModulNode[0]);
                    this.ExpandAll();
                }
                // Returns the top-level node count.
                return((short)this.Nodes.Count);
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                return ((short)(-1));
            }
        }
        #endregion ------------------------------

        #region ----- View Settings -----

        /// <summary>
        /// ViewSettingsRecommended - This function applies the recommeded settings for a special port / part of the component.
        /// </summary>
        /// <param name="param_str_ComPortName"></param>
        public void ViewSettingsRecommended(string param_str_ComPortName)
        {
            // Changes only TreeViewSettings.
            TreeViewSettings.LargeIcons = true;
            // BuildNodeText reads EASYBUSNavigationPanelViewSettings, not TreeViewSettings, so
            // labels are unaffected; LargeIcons takes effect when icons are next loaded.
            TreeViewSettings.Seperator = " - ";
            TreeViewSettings.ShowAddresses = false;
            TreeViewSettings.ShowDesignator = true;
            TreeViewSettings.ShowIDNumbers = true;
            TreeViewSettings.ShowType = false;
        }

        /// <summary>
        /// ViewSettingsDetailed - This function applies the detailed settings for a special port / part of the component.
        /// </summary>
        /// <param name="param_str_ComPortName"></param>
        public void ViewSettingsDetailed(string param_str_ComPortName)
        {
            // Detailed: small icons and every label part switched on.
            TreeViewSettings.LargeIcons = false;
            TreeViewSettings.Seperator = " - ";
            TreeViewSettings.ShowAddresses = true;
            TreeViewSettings.ShowDesignator = true;
            TreeViewSettings.ShowIDNumbers = true;
            TreeViewSettings.ShowType = true;
        }

        #endregion ------------------------------

        #region ----- EventHandling -----

        /// <summary>
        /// AddEventHandlers - This function adds the event handlers hold in this object.
        /// </summary>
        private void AddEventHandlers()
        {
        }

        /// <summary>
        /// ReleaseEventHandlers - This function releases the event handlers hold in this object.
        /// </summary>
        private void ReleaseEventHandlers()
        {
        }

        #endregion ------------------------------

        #region ----- Image List -----

        // Image.FromFile takes the "\\" separators of these paths literally under Mono; File.OpenRead maps them (MONO_IOMAP)
        private static Image ImageFromFile(string param_str_PathAndFileName)
        {
            // The stream stays open for the image's lifetime, which Image.FromStream requires.
            return (Image.FromStream(File.OpenRead(param_str_PathAndFileName)));
        }

        // This function add a image to the image list
        private void AddImagesToImageList(int param_int_ImageWidth, int param_int_ImageHeight)
        {
            // Adds onto the existing list, so calling this twice on one list fails on duplicate
            // keys.
            if (System.IO.Directory.Exists(this.ImagePath))
            {
                // Images load in a fixed order; a missing file throws, is logged and rethrown, and
                // ImageList is then not assigned.
                try
                {
                    // set the color depth of the image list
                    this.StrukturImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;

                    // size the images to fit the checkboxes
                    Size mysize = new Size();
                    // Both callers pass the same value for width and height, giving square icons.
                    mysize.Height = param_int_ImageHeight;
                    mysize.Width = param_int_ImageWidth;
                    this.StrukturImageList.ImageSize = mysize;

                    //Add the images to the image list
                    this.StrukturImageList.Images.Add("?", ImageFromFile(this.ImagePath + "\\" + "Unknown.PNG"));
                    this.StrukturImageList.Images.Add("T", ImageFromFile(this.ImagePath + "\\" + "T.png"));
                    this.StrukturImageList.Images.Add("F", ImageFromFile(this.ImagePath + "\\" + "F.png"));
                    this.StrukturImageList.Images.Add("D", ImageFromFile(this.ImagePath + "\\" + "D.png"));
                    this.StrukturImageList.Images.Add("TF", ImageFromFile(this.ImagePath + "\\" + "TF.png"));
                    this.StrukturImageList.Images.Add("TFD", ImageFromFile(this.ImagePath + "\\" + "TFD.png"));
                    this.StrukturImageList.Images.Add("NORMSIGNAL", ImageFromFile(this.ImagePath + "\\" + "Normsignal.png")); //Normsignal.png
                    this.StrukturImageList.Images.Add("REDOX", ImageFromFile(this.ImagePath + "\\" + "Leitfähigkeit.png")); //Leitfähigkeit.png
                    this.StrukturImageList.Images.Add("COMPUTER", ImageFromFile(this.ImagePath + "\\" + "Computer.png"));
                    this.StrukturImageList.Images.Add("EB2000", ImageFromFile(this.ImagePath + "\\" + "EB2000.png")); //EB2000.png
                    this.StrukturImageList.Images.Add("COMPORT", ImageFromFile(this.ImagePath + "\\" + "ComPort.png"));
                    this.StrukturImageList.Images.Add("CONVERTER", ImageFromFile(this.ImagePath + "\\" + "PegelWandler.png"));
                    this.StrukturImageList.Images.Add("SWITCH", ImageFromFile(this.ImagePath + "\\" + "SchaltModul.png"));
                    this.StrukturImageList.Images.Add("REGLER", ImageFromFile(this.ImagePath + "\\" + "Regler.png"));
                    this.StrukturImageList.Images.Add("EB3000", ImageFromFile(this.ImagePath + "\\" + "EB3000.png"));
                    this.StrukturImageList.Images.Add("EBUW", ImageFromFile(this.ImagePath + "\\" + "EBUW.png"));

                    this.StrukturImageList.Images.Add("Selected?", ImageFromFile(this.ImagePath + "\\" + "Unknown.PNG"));
                    this.StrukturImageList.Images.Add("SelectedT", ImageFromFile(this.ImagePath + "\\" + "T.png"));
                    this.StrukturImageList.Images.Add("SelectedF", ImageFromFile(this.ImagePath + "\\" + "F.png"));
                    this.StrukturImageList.Images.Add("SelectedD", ImageFromFile(this.ImagePath + "\\" + "D.png"));
                    this.StrukturImageList.Images.Add("SelectedTF", ImageFromFile(this.ImagePath + "\\" + "TF.png"));
                    this.StrukturImageList.Images.Add("SelectedTFD", ImageFromFile(this.ImagePath + "\\" + "TFD.png"));
                    this.StrukturImageList.Images.Add("SelectedNORMSIGNAL", ImageFromFile(this.ImagePath + "\\" + "Normsignal.png")); //Normsignal.png
                    this.StrukturImageList.Images.Add("SelectedREDOX", ImageFromFile(this.ImagePath + "\\" + "Leitfähigkeit.png")); //Leitfähigkeit.png
                    this.StrukturImageList.Images.Add("SelectedEB2000", ImageFromFile(this.ImagePath + "\\" + "EB2000.png")); //EB2000.png
                    this.StrukturImageList.Images.Add("SelectedCOMPORT", ImageFromFile(this.ImagePath + "\\" + "ComPort.png"));
                    this.StrukturImageList.Images.Add("SelectedCONVERTER", ImageFromFile(this.ImagePath + "\\" + "PegelWandler.png"));
                    this.StrukturImageList.Images.Add("SelectedSWITCH", ImageFromFile(this.ImagePath + "\\" + "SchaltModul.png"));
                    this.StrukturImageList.Images.Add("SelectedREGLER", ImageFromFile(this.ImagePath + "\\" + "Regler.png"));
                    this.StrukturImageList.Images.Add("SelectedEB3000", ImageFromFile(this.ImagePath + "\\" + "EB3000.png"));
                    this.StrukturImageList.Images.Add("SelectedEBUW", ImageFromFile(this.ImagePath + "\\" + "EBUW.png"));
                    this.StrukturImageList.Images.Add("CheckedItem", ImageFromFile(this.ImagePath + "\\" + "checked.png"));
                    // Assigning here makes the tree use this list; later lists stored in
                    // StrukturImageList are not shown until assigned.
                    this.ImageList = this.StrukturImageList;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                    string text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                    EventLogging.WriteEventLog(text + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                    throw (new Exception(text + " failed...\n" + System.Reflection.Assembly.GetExecutingAssembly().FullName.ToString(), ex));
                }
            }
        }
        #endregion ------------------------------

        #region ----- Data Management -----

        /// <summary>
        /// DeleteAll - This function clears treeview and fires up InitializeComponents
        /// </summary>
        public void DeleteAll()
        {
            // Clears every node and rebuilds the menus; the static selection fields and the cached
            // module count are not reset.
            this.InitializeComponents();
        }

        /// <summary>
        /// ChangeName - This function is mainly used to change the module identification shown in TreeView
        /// </summary>
        /// <param name="param_str_UniqueNodeName"></param>
        /// <param name="param_str_ModuleIdentification"></param>
        /// <returns></returns>

        public bool ChangeName(string param_str_UniqueNodeName, string param_str_ModuleIdentification)
        {
            // All Change methods share one shape: find by unique name, require exactly one match
            // with a tag, cast it and assign; any failure returns false.
            TreeNode[] tn = this.Nodes.Find(param_str_UniqueNodeName, true);
            if ((tn.Length == 1) && (tn[0].Tag != null))
            {
                try
                {
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn[0].Tag;

                    // A null identification keeps the current name.
                    if (param_str_ModuleIdentification != null)
                    {
                        tag.ModuleProperties.ModuleName = param_str_ModuleIdentification;
                    }
                    else
                    {
                        tag.ModuleProperties.ModuleName = tag.ModuleProperties.ModuleName;
                    }
                }
                catch
                {
                    return (false);
                }
            }
            else
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// ChangeDisplayUnit - This function changed the display value
        /// </summary>
        /// <param name="param_str_UniqueNodeName"></param>
        /// <param name="param_i16_DisplayUnitCode"></param>
        /// <returns></returns>
        public bool ChangeDisplayUnit(string param_str_UniqueNodeName, Int16 param_i16_DisplayUnitCode)
        {
            TreeNode[] tn = this.Nodes.Find(param_str_UniqueNodeName, true);
            if ((tn.Length == 1) && (tn[0].Tag != null))
            {
                try
                {
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn[0].Tag;

                    tag.ModuleProperties.AnzeigeMessEinheit = param_i16_DisplayUnitCode;
                }
                catch
                {
                    return (false);
                }
            }
            else
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// ChangeProperties - This function changed the display properties of the module - wrong name
        /// </summary>
        /// <param name="param_str_UniqueNodeName"></param>
        /// <param name="param_i16_MeasuringUnitCode"></param>
        /// <param name="param_i16_MeasuringCode"></param>
        /// <param name="param_i16_DecimalPointPosition"></param>
        /// <param name="param_dbl_MaxAlarm"></param>
        /// <param name="param_dbl_MinAlarm"></param>
        /// <returns></returns>
        public bool ChangeProperties(string param_str_UniqueNodeName, Int16 param_i16_MeasuringUnitCode, Int16 param_i16_MeasuringCode, Int16 param_i16_DecimalPointPosition, Double param_dbl_MaxAlarm, Double param_dbl_MinAlarm)
        {
            TreeNode[] tn = this.Nodes.Find(param_str_UniqueNodeName, true);
            if ((tn.Length == 1) && (tn[0].Tag != null))
            {
                try
                {
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn[0].Tag;

                    // Sets display unit, measurement type, decimal point and alarm limits in one
                    // step; the node label and tooltip are not rebuilt here.
                    tag.ModuleProperties.AnzeigeMessEinheit     = param_i16_MeasuringUnitCode;
                    tag.ModuleProperties.AnzeigeMessArt         = param_i16_MeasuringCode;
                    tag.ModuleProperties.AnzeigeDecimalPointPosition    = param_i16_DecimalPointPosition;
                    tag.ModuleProperties.MaxAlarm              = param_dbl_MaxAlarm;
                    tag.ModuleProperties.MinAlarm              = param_dbl_MinAlarm;
                }
                catch
                {
                    return (false);
                }
            }
            else
            {
                return (false);
            }
            return (true);
        }

        #region ItemChanges

        /// <summary>
        /// ChangeAddress - This function changes the logic address used to communicate with the module
        /// </summary>
        /// <param name="param_i16_ComPortNummer"></param>
        /// <param name="param_i32_SerienNummer"></param>
        /// <param name="param_i16_NeueAdresse"></param>
        /// <returns></returns>
        public bool ChangeAddress(Int16 param_i16_ComPortNummer, Int32 param_i32_SerienNummer, Int16 param_i16_NeueAdresse)
        {
            // Builds the unique name for an addressed module from port number and serial number;
            // port 3 gives the port name COM3.
            String ModuleName = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName("COM" + param_i16_ComPortNummer.ToString(), BusType.EASYBusAddressed, param_i32_SerienNummer);

            return (this.ChangeAddress(ModuleName, param_i16_NeueAdresse));
        }

        /// <summary>
        /// ChangeAddress - This function changes the logic address used to communicate with the module
        /// </summary>
        /// <param name="param_str_UniqueNodeName"></param>
        /// <param name="param_i16_NewAddress"></param>
        /// <returns></returns>
        public bool ChangeAddress(string param_str_UniqueNodeName, Int16 param_i16_NewAddress)
        {
            // die Seriennummer kann nicht verändert werden
            TreeNode[] tn2 = this.Nodes.Find(param_str_UniqueNodeName, true);
            if ((tn2.Length == 1) && (tn2[0].Tag != null))
            {
                try
                {
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn2[0].Tag;
                    // Only the tag's address changes; the node Name and label are left as they
                    // were.
                    tag.ModuleProperties.Address = param_i16_NewAddress;
                }
                catch
                {
                    return (false);
                }
            }
            else
            {
                return (false);
            }
            return (true);
        }

        public bool ChangeIcon(String param_str_UniqueNodeName, String param_str_ImageKey)
        {
            // Sets normal and selected image to the same key; returns false unless exactly one
            // node matches.
            TreeNode[] selectednode = this.Nodes.Find(param_str_UniqueNodeName, true);
            if (selectednode.Length == 1)
            {
                selectednode[0].SelectedImageKey = param_str_ImageKey;
                selectednode[0].ImageKey = param_str_ImageKey;
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// ChangeModuleIndexInDataBase - This function is used to change the record index of a module within this component
        /// </summary>
        /// <param name="param_str_UniqueNodeName"></param>
        /// <param name="param_i64_ModuleIndexInDataBase"></param>
        /// <returns></returns>
        public bool ChangeModuleIndexInDataBase(string param_str_UniqueNodeName, Int64 param_i64_ModuleIndexInDataBase)
        {
            TreeNode[] tn = this.Nodes.Find(param_str_UniqueNodeName, true);
            if ((tn.Length == 1) && (tn[0].Tag != null))
            {
                try
                {
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn[0].Tag;

                    tag.ModuleProperties.ModuleIndexInDatabase = param_i64_ModuleIndexInDataBase;
                }
                catch
                {
                    return (false);
                }
            }
            else
            {
                return (false);
            }
            return (true);
        }
        /// <summary>
        /// ChangeAufzeichnungsIndexInDataBase - This function is used to change the record index of a module within this component
        /// </summary>
        /// <param name="param_str_UniqueNodeName"></param>
        /// <param name="param_i64_AufzeichnungsIndexInDataBase"></param>
        /// <returns></returns>
        public bool ChangeAufzeichnungsIndexInDataBase(string param_str_UniqueNodeName, Int64 param_i64_AufzeichnungsIndexInDataBase)
        {
            TreeNode[] tn = this.Nodes.Find(param_str_UniqueNodeName, true);
            if ((tn.Length == 1) && (tn[0].Tag != null))
            {
                try
                {
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn[0].Tag;

                    tag.ModuleProperties.AufzeichnungsIndexInDatabase = param_i64_AufzeichnungsIndexInDataBase;
                }
                catch
                {
                    return (false);
                }
            }
            else
            {
                return (false);
            }
            return (true);
        }

        #endregion ------------------------------

        #region ItemProperties

        /// <summary>
        /// ChangeRecordSettingsInDataBase - This function sets the use of a module in the actual record and also sets the cycletime. This property i.e. can be used for flexibility in utilization of memory capacity within the used database.
        /// </summary>
        /// <param name="param_str_UniqueNodeName"></param>
        /// <param name="param_b_UseModuleInRecording"></param>
        /// <param name="param_dbl_CycleTime"></param>
        /// <param name="param_i16_ShowMDIWindow"></param>
        /// <returns></returns>
        public bool ChangeRecordSettingsInDataBase(string param_str_UniqueNodeName, Boolean param_b_UseModuleInRecording, double param_dbl_CycleTime, Int16 param_i16_ShowMDIWindow)
        {
            TreeNode[] tn = this.Nodes.Find(param_str_UniqueNodeName, true);
            if ((tn.Length == 1) && (tn[0].Tag != null))
            {
                try
                {
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn[0].Tag;
                    // Writes the flags directly, without the limit check or the cached count
                    // update done by the module menu.
                    tag.ModuleProperties.UseModuleInRecording = param_b_UseModuleInRecording;
                    tag.ModuleProperties.CycleTime = param_dbl_CycleTime;
                    tag.ModuleProperties.ShowMDIWindow = param_i16_ShowMDIWindow;
                }
                catch
                {
                    return (false);
                }
            }
            else
            {
                return (false);
            }
            return (true);
        }

        #endregion ------------------------------

        /// <summary>
        /// ChangeModuleTag - This function changes all properties of a module to a new global object.
        /// </summary>
        /// <param name="param_Tag"></param>
        /// <returns></returns>
        public bool ChangeModuleTag(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag param_Tag)
        {
            // Overwritten on the next line; only the BuildUniqueNodeName result is used.
            string tempADR = param_Tag.ModuleProperties.PortName + param_Tag.ModuleProperties.PortNumber.ToString() + "_Address" + param_Tag.ModuleProperties.Address.ToString() + "_" + param_Tag.ModuleProperties.IDNumber.ToString();
            tempADR = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(param_Tag.ModuleProperties.GetPortNameAndNumber(), param_Tag.ModuleProperties.BusType, param_Tag.ModuleProperties.IDNumber, param_Tag.ModuleProperties.Address);
            TreeNode[] tn2 = this.Nodes.Find(tempADR, true);
            if ((tn2.Length == 1) && (tn2[0].Tag != null))
            {
                try
                {
                    // The whole tag is replaced by the caller's object, so the node now shares
                    // that instance with the caller.
                    tn2[0].Tag = param_Tag;
                    // A flagged module with channels also flags its parent; the parent is never
                    // unflagged here.
                    if ((param_Tag.ModuleProperties.ChannelCount > 0) && (param_Tag.ModuleProperties.UseModuleInRecording == true))
                    {
                        EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ParentTag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn2[0].Parent.Tag;
                        if (ParentTag.ModuleProperties.UseModuleInRecording == false)
                            ParentTag.ModuleProperties.UseModuleInRecording = true;
                    }
                }
                catch
                {
                    return (false);
                }
            }
            else
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// SelectModule - This function answers the information if the module is selected or not. The information will be used to change the representing button in MainMDIWindow.
        /// </summary>
        /// <param name="param_Tag"></param>
        /// <returns></returns>
        public bool SelectModule(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag param_Tag)
        {
            string Node = param_Tag.ModuleProperties.PortName + param_Tag.ModuleProperties.PortNumber.ToString() + "_Address" + param_Tag.ModuleProperties.Address.ToString() + "_" + param_Tag.ModuleProperties.IDNumber.ToString();
            Node = EBS20MGlobals.EASYBUSNavigationPanel.BuildUniqueNodeName(param_Tag.ModuleProperties.GetPortNameAndNumber(), param_Tag.ModuleProperties.BusType, param_Tag.ModuleProperties.IDNumber, param_Tag.ModuleProperties.Address);
            // Selection uses the same unique name as ChangeModuleTag.
            return (this.SelectNode(Node));
        }

        /// <summary>
        /// SelectNode - This function is called within the component to set the selection and reset from a module from outside of component.
        /// </summary>
        /// <param name="param_string_NodeName"></param>
        public bool SelectNode(string param_string_NodeName)
        {
            bool selectionmade = false;
            TreeNode[] selectednodes = this.Nodes.Find(param_string_NodeName, true);
            // Selects only when exactly one node has that name.
            if (selectednodes.Length == 1)
                selectionmade = this.SelectNode(selectednodes[0]);
            return(selectionmade);
        }

        /// <summary>
        /// SelectNode - This function is called within this component and has no front-end-option to set the selection on module from the outside.
        /// </summary>
        /// <param name="param_TreeNode"></param>
        public bool SelectNode(TreeNode param_TreeNode)
        {
            bool selectionmade = false;
            if (this.Nodes.Find(param_TreeNode.Name, true) != null)
            {
                this.SelectedNode = param_TreeNode;
                // HideSelection false keeps the highlight when the panel loses focus.
                this.HideSelection = false;
                selectionmade = true;
            }
            return(selectionmade);
        }

        /// <summary>
        /// AddProgressBar - This function is used to add a ProgressBar to indicate if a large process is in progress.
        /// </summary>
        /// <param name="ComPortNameAndNumber"></param>
        public void AddProgressBar(string ComPortNameAndNumber)
        {
            // One bar per port, named "ProgressBar" plus the port name; a second call for the same
            // port does nothing.
            bool IsAlreadyPresent = false;
            foreach(var cn in this.Controls)
            {
                if (((Control)cn).Name == "ProgressBar" + ComPortNameAndNumber)
                {
                    IsAlreadyPresent = true;
                }
            }

            if (IsAlreadyPresent == false)
            {
                ProgressBar progres = new ProgressBar();
                progres.Style = ProgressBarStyle.Marquee;
                ProgressBar progressBar1 = new ProgressBar();
                progressBar1.Style = ProgressBarStyle.Marquee;
                progressBar1.Name = "ProgressBar" + ComPortNameAndNumber;
                // A 100 x 15 marquee bar, placed by RealignProgressBars to the right of the port
                // node.
                progressBar1.Height = 15;
                progressBar1.Width = 100;
                
                this.Controls.Add(progressBar1);

                this.RealignProgressBars();
            }
        }

        /// <summary>
        /// RemoveProgressBar - This function is used to remove a progressbar for a COM-Port.
        /// </summary>
        /// <param name="ComPortNameAndNumber"></param>
        public void RemoveProgressBar(string ComPortNameAndNumber)
        {
            // i ends as the bar's position among the child controls, or as the control count when
            // none matched.
            int i = 0;
            foreach (var cn in this.Controls)
            {
                if (((Control)cn).Name == "ProgressBar" + ComPortNameAndNumber)
                {
                    this.Controls.Remove((Control)cn);
                    break;
                }
                i++;
            }

            if (this.Controls.Count > 0)
            {
                this.SystemArrayRemove(ref this.pbArray, i);
            }
        }

        /// <summary>
        /// Returns a copy of the array without the element at the index, shorter by one.
        /// </summary>
        private void SystemArrayRemove<ArrayType>(ref ArrayType[] ref_SourceArray, int param_i32_Index)
        {
            // An empty array is returned unchanged.
            if ((ref_SourceArray.Length - 1) >= 0)
            {
                ArrayType[] resultArray = new ArrayType[0];

                Array.Resize(ref resultArray, (ref_SourceArray.Length - 1));

                int RIndex = 0, LIndex = 0; // initialize indices

                foreach (ArrayType v in ref_SourceArray)
                {
                    if (RIndex != param_i32_Index)
                    {
                        resultArray[RIndex] = ref_SourceArray[LIndex];
                        RIndex = RIndex + 1; // Unique Value found..
                    }
                    LIndex++; // Count up previous search results..
                }

                ref_SourceArray = resultArray;
            }
        }

        /// <summary>
        /// Returns a copy without every element equal by reference to the value.
        /// </summary>
        public void Remove(ref ProgressBar[] ref_o_Source, ProgressBar param_o_Value)
        {
            ProgressBar[] resultArray = new ProgressBar[0];

            Array.Resize(ref resultArray, (ref_o_Source.Length - 1));

            short RIndex = 0, LIndex = 0; // initialize indices

            // The comparison is by reference, since both operands are typed as object.
            foreach (Object v in ref_o_Source)
            {
                if (v != param_o_Value)
                {
                    resultArray[RIndex] = ref_o_Source[LIndex];
                    RIndex++; // Unique Value found..
                }
                LIndex++; // Count up previous search results..
            }

            ref_o_Source = resultArray;
        }

        /// <summary>
        /// RealignProgressBars - This function adjusts the progressbar to its com port node position.
        /// </summary>
        public void RealignProgressBars()
        {
            // Each bar is centred vertically on its port node and placed 8 px right of it: a node
            // at Y 40 with height 20 and a 15 px bar gives Top 40 + 10 - 7 = 43. Every bar needs a
            // matching node.
            foreach (Control c in this.Controls)
            {
                if (c.Name.Contains("ProgressBar"))
                {
                    string cname = c.Name.Replace("ProgressBar", "");
                    TreeNode[] Nodes = this.Nodes.Find(cname, true);
                    int cHeightHalf = c.Bounds.Height / 2;
                    int NodeHeightHalf = Nodes[0].Bounds.Height / 2;
                    c.Top = (Nodes[0].Bounds.Y + NodeHeightHalf) - cHeightHalf;
                    c.Left = (Nodes[0].Bounds.Right) + 8;
                }
            }
        }

        /// <summary>
        /// Collapsing the computer root hides all port bars, since their nodes are no longer
        /// visible.
        /// </summary>
        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            // Only collapses with Action Collapse hide the bars; DrawNode shows them again when
            // their nodes are visible.
            if (e.Action == TreeViewAction.Collapse)
            {
                if (e.Node.Name.Contains("Computer_MAC_Address"))
                {
                    foreach (Control c in this.Controls)
                    {
                        if (c.Name.Contains("ProgressBarCOM"))
                        {
                            c.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DisableComPortContextMenu - This function disables the contextmenu if the user doesnt have permissions to do so.
        /// </summary>
        /// <param name="param_b_TrueOrFalse"></param>
        /// <returns></returns>
        public bool DisableComPortContextMenu(bool param_b_TrueOrFalse)
        {
            // Returns the value just stored.
            this.b_DisableComPortContextMenu = param_b_TrueOrFalse;

            return (this.b_DisableComPortContextMenu);
        }

        /// <summary>
        /// DisableComputerContextMenu - This function disables the contextmenu if the user doesnt have permissions to do so.
        /// </summary>
        /// <param name="param_b_TrueOrFalse"></param>
        /// <returns></returns>
        public bool DisableComputerContextMenu(bool param_b_TrueOrFalse)
        {
            this.b_DisableComputerContextMenu = param_b_TrueOrFalse;

            return (this.b_DisableComputerContextMenu);
        }

        /// <summary>
        /// GetUsedComPorSettings - This function answers all settings saved in objects.
        /// </summary>
        /// <param name="param_i16_ComPortNumber"></param>
        /// <param name="out_ComPortSetting"></param>
        /// <returns></returns>
        public EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings[] GetUsedComPortSettings(Int16 param_i16_ComPortNumber, out EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings out_ComPortSetting)
        {
            // Collects settings from every direct child of the root whose name starts with "COM",
            // in tree order; each such node must have a port settings tag. The port matching the
            // number is also returned through out; -1 matches none.
            EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings[] ComPortSettings = new EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings[0];
            out_ComPortSetting = null;

            if (this.Nodes.Count > 0 && this.Nodes[0] != null)
            {
                if (this.Nodes[0].Nodes != null)
                {
                    foreach (TreeNode tn in this.Nodes[0].Nodes)
                    {
                        if (tn.Name.Substring(0, 3) == "COM")
                        {
                            Array.Resize(ref ComPortSettings, ComPortSettings.Length + 1);
                            
                            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag nodetag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn.Tag;
                            ComPortSettings[ComPortSettings.Length - 1] = ((EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings)((Object[])nodetag.MenuSettings.Content)[0]);

                            // An exact name match, so 1 matches COM1 but not COM10.
                            if (tn.Name == "COM" + param_i16_ComPortNumber.ToString())
                            {
                                out_ComPortSetting = ComPortSettings[ComPortSettings.Length - 1];
                            }
                        }
                    }
                }
            }

            return (ComPortSettings);
        }

        /// <summary>
        /// GetUserComPortSettings - This function answers all settings saved in objects.
        /// </summary>
        /// <param name="param_i16_ComPortNumber"></param>
        /// <returns></returns>
        public EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings GetUsedComPortSettings(Int16 param_i16_ComPortNumber)
        {
            EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings ComPortSetting;
            this.GetUsedComPortSettings(param_i16_ComPortNumber, out ComPortSetting);
            return (ComPortSetting);
        }

        /// <summary>
        /// GetUserComPortSettings - This function answers all settings saved in objects.
        /// </summary>
        /// <returns></returns>
        public EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings[] GetUsedComPortSettings()
        {
            EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings ComPortSetting;
            // -1 selects no port, so only the array is of interest.
            return (this.GetUsedComPortSettings(-1, out ComPortSetting));
        }

        /// <summary>
        /// GetUserComPorts - This function answers all com ports in use.
        /// </summary>
        /// <returns></returns>
        public short[] GetUsedComPorts()
        {
            // Port numbers come from the names: COM12 gives 12; the order follows the tree.
            short[] UsedComPorts = new short[0];

            if (this.Nodes.Count > 0)
            {
                if (this.Nodes[0] != null)
                {
                    if (this.Nodes[0].Nodes != null)
                    {
                        foreach (TreeNode tn in this.Nodes[0].Nodes)
                        {
                            if (tn.Name.Substring(0, 3) == "COM")
                            {
                                Array.Resize(ref UsedComPorts, UsedComPorts.Length + 1);
                                UsedComPorts[UsedComPorts.Length - 1] = Convert.ToInt16(tn.Name.Replace("COM", ""));
                            }
                        }
                    }
                }
            }

            return (UsedComPorts);
        }

		#endregion ------------------------------

        #region ----- Klassenvariablen & -felder -----

        /// <summary>
        /// Static, so shared by all panels.
        /// </summary>
        private static TreeNode SelectedTreeNode = null;
        private static String SelectedTreeNodeFullPath = "Test";

        [Serializable()]
        public class cl_EASYBUSNavigationPanelViewSettings
        {
            /// <summary>
            /// Defaults used by BuildNodeText: ID and type on, address off.
            /// </summary>
            public Boolean ShowIDNumber;
            public Boolean ShowAddress;
            public Boolean ShowType;
            public Boolean ShowName;
            public Boolean ShowLargeIcons;

            public cl_EASYBUSNavigationPanelViewSettings()
            {
                this.ShowAddress = false;
                this.ShowIDNumber = true;
                this.ShowLargeIcons = true;
                this.ShowName = false;
                this.ShowType = true;
            }
        }

        /// <summary>
        /// TreeViewSetting - this class is used to set several display properties of the modules. This is something which is UserSettings specific and not developer specific
        /// </summary>
        [Serializable()]
        public class cl_TreeViewSettings
        {
            private bool b_ShowIDNumbers;
            private bool b_ShowAddresses;
            private bool b_ShowDesignator;
            private bool b_ShowType;
            private bool b_LargeIcons;
            private String str_Seperator;

            public bool ShowIDNumbers
            {
                get
                {
                    return (this.b_ShowIDNumbers);
                }
                set
                {
                    this.b_ShowIDNumbers = value;
                }
            }

            public bool ShowAddresses
            {
                get
                {
                    return (this.b_ShowAddresses);
                }
                set
                {
                    this.b_ShowAddresses = value;
                }
            }

            public bool ShowDesignator
            {
                get
                {
                    return (this.b_ShowDesignator);
                }
                set
                {
                    this.b_ShowDesignator = value;
                }
            }

            public bool ShowType
            {
                get
                {
                    return (this.b_ShowType);
                }
                set
                {
                    this.b_ShowType = value;
                }
            }

            /// <summary>
            /// LargeIcons picks the icon size whenever icons are loaded.
            /// </summary>
            public bool LargeIcons
            {
                get
                {
                    return (this.b_LargeIcons);
                }
                set
                {
                    this.b_LargeIcons = value;
                }
            }

            public String Seperator
            {
                get
                {
                    return (this.str_Seperator);
                }
                set
                {
                    // Null is ignored, so the separator is never null.
                    if (value != null)
                    {
                        this.str_Seperator = value;
                    }
                }
            }

            public cl_TreeViewSettings()
            {
                this.b_ShowIDNumbers = true;
                this.b_ShowAddresses = true;
                this.b_ShowDesignator = true;
                this.b_ShowType = true;
                this.b_LargeIcons = true;
                this.str_Seperator = " - ";
            }
        }

		#endregion ------------------------------

        /// <summary>
        /// Field initializers run before the constructor body, so InitializeComponents can already
        /// read TreeViewSettings.LargeIcons.
        /// </summary>
        private cl_TreeViewSettings TreeViewSettings = new cl_TreeViewSettings();
        private EASYBUSNavigationPanel.cl_EASYBUSNavigationPanelViewSettings EASYBUSNavigationPanelViewSettings = new EASYBUSNavigationPanel.cl_EASYBUSNavigationPanelViewSettings();

        /// <summary>
        /// Never read in the code shown.
        /// </summary>
        private String _str_AllowedChars = "";

        /// <summary>
        /// Default limit of 20 recording modules; changed through MaximumModuleCount.
        /// </summary>
        private short priv_i16_MaximumModuleCount = 20;

        /// <summary>
        /// Suffix that turns a module's node name into its container's name.
        /// </summary>
        String str_ContainerModule = " ContainerModule";

        /// <summary>
        /// This property holds Path to Iconstorage
        /// </summary>
        String str_ImagePath = "Icons";

        /// <summary>
        /// Icon edge lengths in pixels for normal and large icons.
        /// </summary>
        int NormalIcons = 20;
        int LargeIcons = 30;
        ProgressBar[] pbArray = new ProgressBar[0];

        public enum ViewSettings : short
        {
            Minimal = 0,
            Recommended = 1,
            Detailed = 2,
            UserDefined = 10
        }

        #endregion ----- Konstruktoren -----
    }

    #endregion
}
