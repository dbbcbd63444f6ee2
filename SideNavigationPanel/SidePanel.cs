/*
 * Wraps one tree control, docked to fill this WinForms UserControl, that shows the local computer
 * at the root, COM ports under it and measuring modules below the ports. Most public members pass
 * straight through to that tree, and the Add methods first move onto the UI thread with Invoke
 * when called from another thread. Tree events are re-raised as this control's own events, whose
 * sender usually carries an object[] payload. LoadModuleTags clears the tree and rebuilds it from
 * Modules.lst through the recursive ProcessNode, and SaveModuleTags writes port settings and
 * module tags back to that file. Most tree walks assume the computer is Nodes[0], with ports and
 * modules on the next two levels.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using EASYBUSCommands;
using EBS20MGlobals;
using EASYBUSFunctions;
using XML_Helper;

using ErrorLogging;
using NeedfulThings;
using Functions = NeedfulThings.Functions;
using Conversions = EASYBUSFunctions.Conversions;

namespace SideNavigationPanel
{
    /// <summary>
    /// Apart from loading, saving and printing, the control keeps only a few flags of its own
    /// (ComputerAlreadyAdded, _b_RecordIsRunning) and hands everything else to
    /// easybusNavigationPanel1. Callers reach the tree only through this class and the events it
    /// raises.
    /// </summary>
    public class SidePanel : UserControl
    {
        /// <summary>
        /// Every tree operation in this class goes through this field. InitializeComponent assigns
        /// the instance that is added to Controls and gets the AfterSelect and NodeMouseDoubleClick
        /// handlers. InitializeComponents then subscribes the remaining tree events on that same
        /// instance, so the field must hold its final value before that call.
        /// </summary>
        private EASYBUSNavigationPanel easybusNavigationPanel1 = new EASYBUSNavigationPanel();
        /// <summary>
        /// Holds the value last given to XMLPathAndFileName. The setter also copies it into the
        /// tree, so both always hold the same value after a set.
        /// </summary>
        private string priv_XMLPathAndFileName = null;
        /// <summary>
        /// Starts at Deutsch, the same value InitializeComponent gives the tree. The two stay in
        /// step only when the language is changed through SystemLanguage.
        /// </summary>
        private Sprache priv_SystenLanguage = Sprache.Deutsch;
        /// <summary>
        /// When true, the double-click handler and the COM port search callback write extra
        /// Information and SuccessAudit entries to the event log. Warning and Error entries are
        /// written whatever its value. It starts false.
        /// </summary>
        private bool priv_EnhancedErrorLogging = false;
        /// <summary>
        /// PrintModuleTags replaces this with a new PrintDocument on each call, so a handler added
        /// to an earlier document never fires again.
        /// </summary>
        private PrintDocument PrintDocument;
        /// <summary>
        /// Dispose disposes this container only when it is not null.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Read-only pass-through. The count lives in the tree, and this control keeps no copy.
        /// </summary>
        public Int16 SelectedModules
        {
            get
            {
                return easybusNavigationPanel1.SelectedModules;
            }
        }
        /// <summary>
        /// Built by plain string concatenation with no separator added, so Globals.ApplicationPath
        /// must end in a path separator. A path ending in "\Data\" gives "...\Data\Modules.lst".
        /// LoadModuleTags reads this file and SaveModuleTags overwrites it.
        /// </summary>
        private string StoragePathAndFileName
        {
            get
            {
                return EBS20MGlobals.Globals.ApplicationPath + "Modules.lst";
            }

        }

        #region ############################# public STRING XMLPathAndFileName #############################
        public string XMLPathAndFileName
        {
            set
            {
                // The backing field is written first because the next line reads the value back
                // through the getter before handing it to the tree.
                priv_XMLPathAndFileName = value;
                easybusNavigationPanel1.XMLPathAndFileName = this.XMLPathAndFileName;
                NameStaticLabels();
            }
            get
            {
                return priv_XMLPathAndFileName;
            }
        }
        #endregion ############################# public STRING XMLPathAndFileName #############################

        #region ############################ public Sprache SystemLanguage ############################
        public Sprache SystemLanguage
        {
            set
            {
                // As with XMLPathAndFileName, the field is stored before the getter is read to
                // pass the language on to the tree.
                priv_SystenLanguage = value;
                easybusNavigationPanel1.SystemLanguage = this.SystemLanguage;
                NameStaticLabels();
            }
            get
            {
                return priv_SystenLanguage;
            }
        }
        #endregion ############################ public Sprache SystemLanguage ############################

        private void NameStaticLabels()
        {
        }

        #region ########################## public event EventHandler evh_SearchModulesOnComPort ########################
        /// <summary>
        /// Re-raised from the tree event of the same name by the handler subscribed in
        /// InitializeComponents. The tree's sender is passed on unchanged as this event's sender.
        /// </summary>
        public event EventHandler evh_SearchModulesOnComPort;
        /// <summary>
        /// The delegate is copied into a local before the null test, so a handler removed by
        /// another thread between the test and the call cannot turn the call into a
        /// NullReferenceException. EventArgs is always passed as null, so handlers must take their
        /// data from the sender.
        /// </summary>
        private void RaiseEvent(EventHandler e, object o)
        {
            EventHandler handler = e;
            if (handler != null) handler(o, null);
        }
        #endregion ########################## public event EventHandler evh_SearchModulesOnComPort ########################

        /// <summary>
        /// Looks the node up by its Name key in the tree. The PositionOf... properties below use
        /// the same call with the Name of the node they find.
        /// </summary>
        public Point GetNodePosition(string param_str_NodeName)
        {
            return easybusNavigationPanel1.GetNodePosition(param_str_NodeName);
        }

        /// <summary>
        /// Starts empty. The ImagePath getter replaces it with "\\Icons" on its first read, because
        /// an empty string never names an existing folder.
        /// </summary>
        string str_ImagePath = "";
        public string ImagePath
        {
            set
            {
                if (ImagePath != "")
                {
                    // A value that does not name an existing folder is dropped without an error,
                    // and both this control and the tree keep their previous path.
                    if (Directory.Exists(value))
                    {
                        str_ImagePath = value;
                        easybusNavigationPanel1.ImagePath = value;
                    }
                }
            }
            get
            {
                try
                {
                    // Whenever the stored path is not an existing folder, the getter stores and
                    // returns "\\Icons". A read therefore changes state. PrintDocument_PrintPage
                    // prefixes the result with the current directory, so this is treated as a
                    // relative part.
                    if (!Directory.Exists(str_ImagePath))
                    {
                        str_ImagePath = "\\Icons";
                    }
                    return (str_ImagePath);
                }
                catch (Exception)
                {
                    return ("");
                }
            }
        }
        /// <summary>
        /// The order matters. InitializeComponent creates the tree, InitializeComponents subscribes
        /// to its events, and the count is set last so it replaces the 20 that InitializeComponent
        /// writes.
        /// </summary>
        public SidePanel(Int16 param_i16_MaximumModuleCount)
        {
            InitializeComponent();
            InitializeComponents();
            easybusNavigationPanel1.MaximumModuleCount = param_i16_MaximumModuleCount;
        }
        /// <summary>
        /// The parameterless form, used by designers, sets the same count of 20 that
        /// InitializeComponent already gave the tree.
        /// </summary>
        public SidePanel()
        {
            InitializeComponent();
            InitializeComponents();
            easybusNavigationPanel1.MaximumModuleCount = 20;
        }
        /// <summary>
        /// No backing field. Both accessors go to the tree, so a value the tree rejects or clamps
        /// is what the getter returns.
        /// </summary>
        public Int16 MaximumModuleCount
        {
            set
            {
                easybusNavigationPanel1.MaximumModuleCount = value;
            }
            get
            {
                return (easybusNavigationPanel1.MaximumModuleCount);
            }
        }
        /// <summary>
        /// Must run after InitializeComponent. The field initializer's tree instance is replaced
        /// there, and subscribing earlier would wire these handlers to an instance that is never
        /// shown.
        /// </summary>
        void InitializeComponents()
        {

            InitializeContextMenu();
            easybusNavigationPanel1.evh_SearchModulesOnComPort += easybusNavigationPanel1_evh_SearchModulesOnComPort;
            easybusNavigationPanel1.evh_IncludeModuleInActualRecord += easybusNavigationPanel1_evh_IncludeModuleInActualRecord;
            easybusNavigationPanel1.evh_ModuleClicked += easybusNavigationPanel1_evh_ModuleClicked;
            easybusNavigationPanel1.evh_ComPortRemoved += easybusNavigationPanel1_evh_ComPortRemoved;
            easybusNavigationPanel1.evhComPortAdded += easybusNavigationPanel1_evh_ComPortAdded;
        }

        #region ######################## public event EventHandler evhComPortRemoved ##############################
        public event EventHandler evh_ComPortRemoved;
        /// <summary>
        /// The tree's sender is cast to object[] before it is passed on. A sender of any other
        /// non-null type makes the cast throw inside the tree's event call.
        /// </summary>
        void easybusNavigationPanel1_evh_ComPortRemoved(object sender, EventArgs e)
        {
            Functions.RaiseEvent(evh_ComPortRemoved, (object[])sender);
        }
        #endregion ######################## public event EventHandler evhComPortRemoved ##############################

        #region ######################## public event EventHandler evhComPortAdded ##############################
        public event EventHandler evhComPortAdded;
        /// <summary>
        /// Same forwarding as for removed ports. The tree must raise this event with an object[]
        /// sender, or the cast throws.
        /// </summary>
        void easybusNavigationPanel1_evh_ComPortAdded(object sender, EventArgs e)
        {
            Functions.RaiseEvent(evhComPortAdded, (object[])sender);
        }
        #endregion ######################## public event EventHandler evhComPortAdded ##############################

        /// <summary>
        /// Passes nulls for both arguments. The double-click handler reads only the tree's
        /// SelectedNode and never its own parameters, so a module click from the tree runs the full
        /// double-click logic on the node that is selected at that moment.
        /// </summary>
        void easybusNavigationPanel1_evh_ModuleClicked(object sender, EventArgs e)
        {
            easybusNavigationPanel1_NodeMouseDoubleClick(null, null);
        }

        /// <summary>
        /// The sender from the tree is handed on unchanged as the payload of
        /// evh_IncludeModuleInActualRecord.
        /// </summary>
        void easybusNavigationPanel1_evh_IncludeModuleInActualRecord(object sender, EventArgs e)
        {
            EBS20MGlobals.Globals.RaiseEvent(this.evh_IncludeModuleInActualRecord, sender);
        }

        /// <summary>
        /// Forwards the tree's sender through the local RaiseEvent, so subscribers receive null
        /// EventArgs.
        /// </summary>
        void easybusNavigationPanel1_evh_SearchModulesOnComPort(object sender, EventArgs e)
        {
            RaiseEvent(this.evh_SearchModulesOnComPort, sender);
        }

        #region ############################### Delegates ###############################

        /// <summary>
        /// Each delegate copies the signature of the public Add method it calls back, so Invoke can
        /// run that method on the UI thread from an object[] of arguments. The array order in each
        /// call must match the delegate's parameter order exactly, or Invoke fails on the argument
        /// types.
        /// </summary>
        private delegate short AddComputerThreadHandleCallBack(string param_str_MACAddress, string param_str_ComputerName, string param_str_IPAdress, string param_str_DomainName, string param_str_UserName);
        private delegate short AddModuleThreadHandleCallBack(string ComPortNameAndNumber, BusType BusType, Int64 ModuleIDNumber, Int16 ModuleAddress, Int16 VersionNumber, Int16 ChannelCount, bool SteigendeIDNummern, Int16 AnzeigeMessArt, Int16 AnzeigeMessEinheit);
        private delegate short AddContainerModuleThreadHandleCallBack(string ComPortNameAndNumber, BusType BusType, Int64 ModuleIDNumber, Int16 ModuleAddress, Int16 VersionNumber, Int16 ChannelCount, bool SteigendeIDNummern, Int16 AnzeigeMessArt, Int16 AnzeigeMessEinheit);
        private delegate short AddModuleToContainerModuleThreadHandleCallBack(string ComPortNameAndNumber, BusType BusType, Int64 ContainerModuleID, Int64 ModuleIDNumber, Int16 ChannelNumber);

        private delegate short AddNodeThreadHandleCallBack(string ComPortNameAndNumber, BusType BusType, Int64 ModuleIDNumber, Int16 ModuleAddress);
        private delegate short AddModuleToNodeThreadHandleCallBack(string param_str_ComPortNameAndNumber, BusType param_bt_BusType, int NodeID, Int16 NodeAddress, int ModuleIDNumber, Int16 ModuleAddress);
        private delegate short AddComPortThreadHandleCallBack(string param_str_ComPortNameAndNumber);

        #endregion ############################### Delegates ###############################

        /// <summary>
        /// Stops AddComputer from creating the root node more than once through this class.
        /// ClearAll resets it. ProcessNode calls the tree's AddComputer directly and does not look
        /// at this flag.
        /// </summary>
        private bool ComputerAlreadyAdded = false;

        #region ############################### Add Computer to TreeView ###############################
        public Int16 AddComputer(string param_str_MACAddress, string param_str_ComputerName, string param_str_IPAdress, string param_str_DomainName, string param_str_UserName)
        {
            #region ############################ Handle Cross Thread Exception ############################
            // Invoke blocks the calling thread until the UI thread has run AddComputer again with
            // the same arguments. On the UI thread InvokeRequired is false, so the second pass
            // takes the else branch.
            if (this.InvokeRequired == true)
            {
                AddComputerThreadHandleCallBack d = new AddComputerThreadHandleCallBack(AddComputer);
                this.Invoke(d, new object[] { param_str_MACAddress, param_str_ComputerName, param_str_IPAdress, param_str_DomainName, param_str_UserName });
            }
            #endregion ####################### Handle Cross Thread Exception ##############################
            else
            {
                // The flag is set only when the tree returns a positive value. A zero or negative
                // result leaves it false, so a later call tries again.
                if (ComputerAlreadyAdded == false)
                {
                    Int16 rI16 = easybusNavigationPanel1.AddComputer(param_str_MACAddress, param_str_ComputerName, param_str_IPAdress, param_str_DomainName, param_str_UserName);
                    if (rI16 > 0) { ComputerAlreadyAdded = true; }
                }
            }
            return (-1);
        }
        #endregion ############################### Add Computer to TreeView ###############################

        #region ############################### Add Module to TreeView ###############################
        /// <summary>
        /// Adds a Module to the TreeView
        /// </summary>
        /// <param name="ComPortNameAndNumber">Name of ComPort</param>
        /// <param name="ModuleIDNumber">IDNummer als Int64</param>
        /// <param name="ModuleAddress">Address als Int16</param>
        /// <param name="VersionNumber">VersionNumber als Int16</param>
        /// <param name="ChannelCount">Anzahl der Messkanäle am Modul als Inot16</param>
        /// <param name="SteigendeIDNummern">Angabe ob IDNummern steigend sind beim Messmodul</param>
        /// <param name="AnzeigeMessArt">Art der Anzeigemessgröße als Int16</param>
        /// <param name="AnzeigeMessEinheit">Einheit der Anzeigemessgröße als Int16</param>
        /// <returns>Gibt den Index des neu angelegten UserControls im TreeView-Mutter-Control zurück</returns>
        public Int16 AddModule(string ComPortNameAndNumber,
                               BusType BusType,
                               Int64 ModuleIDNumber,
                               Int16 ModuleAddress,
                               Int16 VersionNumber,
                               Int16 ChannelCount,
                               bool SteigendeIDNummern,
                               Int16 AnzeigeMessArt,
                               Int16 AnzeigeMessEinheit)
        {
            #region ############################ Handle Cross Thread Exception ############################
            // Invoke returns the inner call's result boxed as object. The cast to Int16 unboxes
            // it, which works only because the delegate returns short, the same type.
            if (this.InvokeRequired == true)
            {
                AddModuleThreadHandleCallBack d = new AddModuleThreadHandleCallBack(AddModule);
                return ((Int16)this.Invoke(d, new object[] {ComPortNameAndNumber, 
                                             BusType, ModuleIDNumber, ModuleAddress, VersionNumber, 
                                             ChannelCount, SteigendeIDNummern, AnzeigeMessArt, AnzeigeMessEinheit }));
            }
            #endregion ####################### Handle Cross Thread Exception ##############################
            else
            {
                // The tree's result is returned unchanged. The doc comment above describes it as
                // the index of the new control within the tree.
                return (easybusNavigationPanel1.AddModule(ComPortNameAndNumber,
                                                      BusType,
                                                      ModuleIDNumber,
                                                      ModuleAddress,
                                                      VersionNumber,
                                                      ChannelCount,
                                                      SteigendeIDNummern,
                                                      AnzeigeMessArt,
                                                      AnzeigeMessEinheit));
            }
        }
        #endregion ############################### Add Module to TreeView ###############################

        #region ############################### Add ContainerModule to TreeView ###############################
        /// <summary>
        /// Adds a Module to the TreeView
        /// </summary>
        /// <param name="ComPortNameAndNumber">Name of ComPort</param>
        /// <param name="ModuleIDNumber">IDNummer als Int64</param>
        /// <param name="ModuleAddress">Address als Int16</param>
        /// <param name="VersionNumber">VersionNumber als Int16</param>
        /// <param name="ChannelCount">Anzahl der Messkanäle am Modul als Inot16</param>
        /// <param name="SteigendeIDNummern">Angabe ob IDNummern steigend sind beim Messmodul</param>
        /// <param name="AnzeigeMessArt">Art der Anzeigemessgröße als Int16</param>
        /// <param name="AnzeigeMessEinheit">Einheit der Anzeigemessgröße als Int16</param>
        /// <returns>Gibt den Index des neu angelegten UserControls im TreeView-Mutter-Control zurück</returns>
        public Int16 AddContainerModule(string ComPortNameAndNumber,
                                        BusType BusType,
                                        Int64 ModuleIDNumber,
                                        Int16 ModuleAddress,
                                        Int16 VersionNumber,
                                        Int16 ChannelCount,
                                        bool SteigendeIDNummern,
                                        Int16 AnzeigeMessArt,
                                        Int16 AnzeigeMessEinheit)
        {
            #region ############################ Handle Cross Thread Exception ############################
            // Same marshalling pattern as AddModule. The inner call runs on the UI thread and its
            // boxed short is unboxed here.
            if (this.InvokeRequired == true)
            {
                AddContainerModuleThreadHandleCallBack d = new AddContainerModuleThreadHandleCallBack(AddContainerModule);
                return ((Int16)this.Invoke(d, new object[] {ComPortNameAndNumber, 
                                             BusType, ModuleIDNumber, ModuleAddress, VersionNumber, 
                                             ChannelCount, SteigendeIDNummern, AnzeigeMessArt, AnzeigeMessEinheit }));
            }
            #endregion ####################### Handle Cross Thread Exception ##############################
            else
            {
                // Takes the same arguments as AddModule but calls the tree's container variant,
                // which yields the parent node that AddModuleToContainerModule later attaches
                // modules to by ContainerModuleID.
                return (easybusNavigationPanel1.AddContainerModule(ComPortNameAndNumber,
                                                               BusType,
                                                               ModuleIDNumber,
                                                               ModuleAddress,
                                                               VersionNumber,
                                                               ChannelCount,
                                                               SteigendeIDNummern,
                                                               AnzeigeMessArt,
                                                               AnzeigeMessEinheit));
            }
        }
        #endregion ############################### Add ContainerModule to TreeView ###############################

        #region ############################### Add Module to ContainerModule to TreeView ###############################
        public Int16 AddModuleToContainerModule(string ComPortNameAndNumber, BusType BusType,
                                                Int64 ContainerModuleID, Int64 ModuleIDNumber, Int16 ChannelNumber)
        {
            #region ############################ Handle Cross Thread Exception ############################
            // The five arguments are packed in delegate order: port, bus type, container ID,
            // module ID, channel number.
            if (this.InvokeRequired == true)
            {
                AddModuleToContainerModuleThreadHandleCallBack d = new AddModuleToContainerModuleThreadHandleCallBack(AddModuleToContainerModule);
                return ((Int16)this.Invoke(d, new object[] { ComPortNameAndNumber, BusType, ContainerModuleID, ModuleIDNumber, ChannelNumber }));
            }
            #endregion ####################### Handle Cross Thread Exception ##############################
            // Modules here are identified by Int64 IDs and a ChannelNumber, not by address as in
            // AddModuleToNode.
            return (easybusNavigationPanel1.AddModuleToContainerModule(ComPortNameAndNumber, BusType,
                                                                        ContainerModuleID, ModuleIDNumber, ChannelNumber));
        }
        #endregion ############################### Add Module to ContainerModule to TreeView ###############################

        #region ############################### Add Node to TreeView ###############################
        /// <summary>
        /// Adds a Module to the TreeView
        /// </summary>
        /// <param name="ComPortNameAndNumber">Name of ComPort</param>
        /// <param name="ModuleIDNumber">IDNummer als Int64</param>
        /// <param name="ModuleAddress">Address als Int16</param>
        /// <returns>Gibt den Index des neu angelegten UserControls im TreeView-Mutter-Control zurück</returns>
        public Int16 AddNode(string ComPortNameAndNumber, BusType BusType, Int64 ModuleIDNumber, Int16 ModuleAddress)
        {
            #region ############################ Handle Cross Thread Exception ############################
            // Marshals like the other Add methods. AddNode takes an Int64 ID, whereas
            // AddModuleToNode below takes Int32 IDs for both node and module.
            if (this.InvokeRequired == true)
            {
                AddNodeThreadHandleCallBack d = new AddNodeThreadHandleCallBack(AddNode);
                return ((Int16)this.Invoke(d, new object[] { ComPortNameAndNumber, BusType, ModuleIDNumber, ModuleAddress }));
            }
            #endregion ####################### Handle Cross Thread Exception ##############################
            return (easybusNavigationPanel1.AddNode(ComPortNameAndNumber, BusType,
                                                                ModuleIDNumber, ModuleAddress));
        }
        #endregion ############################### Add Node to TreeView ###############################

        #region ############################### Add Module to Node to TreeView ###############################
        /// <summary>
        /// Unlike the other Add methods, this one collects the result in a local and returns it
        /// from one point. Both the Invoke path and the direct path therefore give back the tree's
        /// value.
        /// </summary>
        public Int16 AddModuleToNode(string param_str_ComPortNameAndNumber, BusType param_bt_BusType,
                                                     Int32 NodeID, Int16 NodeAddress,
                                                     Int32 ModuleIDNumber, Int16 ModuleAddress)
        {
            Int16 i16Return = 0;
            #region ############################ Handle Cross Thread Exception ############################
            if (this.InvokeRequired == true)
            {
                AddModuleToNodeThreadHandleCallBack d = new AddModuleToNodeThreadHandleCallBack(AddModuleToNode);
                i16Return = (Int16)this.Invoke(d, new object[] { param_str_ComPortNameAndNumber, param_bt_BusType, NodeID, NodeAddress, ModuleIDNumber, ModuleAddress });
            }
            #endregion ####################### Handle Cross Thread Exception ##############################
            else
            {
                i16Return = easybusNavigationPanel1.AddModuleToNode(param_str_ComPortNameAndNumber, param_bt_BusType,
                                                                     NodeID, NodeAddress, ModuleIDNumber, ModuleAddress);
            }
            return (i16Return);
        }
        #endregion ############################### Add Module to Node to TreeView ###############################

        #region ############################### Add ComPort to TreeView ###############################
        public Int16 AddComPort(string ComPortNameAndNumber)
        {
            #region ############################ Handle Cross Thread Exception ############################
            // The port name is passed in the form the tree uses as a node key, such as "COM3".
            // ProcessNode and the port search callback build it the same way.
            if (this.InvokeRequired == true)
            {
                AddComPortThreadHandleCallBack d = new AddComPortThreadHandleCallBack(AddComPort);
                return ((Int16)this.Invoke(d, new object[] { ComPortNameAndNumber }));
            }
            #endregion ####################### Handle Cross Thread Exception ##############################
            return (easybusNavigationPanel1.AddComPort(ComPortNameAndNumber));
        }
        #endregion ############################### Add ComPort to TreeView ###############################

        #region ############################ private void InitializeContextMenu() ############################
        void InitializeContextMenu()
        {
        }
        #endregion ############################ private void InitializeContextMenu() ############################

        /// <summary>
        /// Unlike most events here, the sender is this SidePanel itself rather than an object[]
        /// payload, and EventArgs is null.
        /// </summary>
        private void cmsNavigationsFeldAnzeigenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RaiseEvent(evh_CollapseModuleSelection, this);
        }
        #region ############################### Highlight Module in Tree ###############################
        public bool HighlightModule(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag param_Tag)
        {
            // The tag identifies the module. Matching it to a node happens inside the tree, and
            // the tree's bool result is returned unchanged.
            return (easybusNavigationPanel1.SelectModule(param_Tag));
        }

        /// <summary>
        /// Highlights Node in Treeview by finding Name of the node
        /// implemented to select a new module in Navigation Panel from outside
        /// </summary>
        /// <param name="param_str_NodeName">Name of Node to be selected</param>
        /// <returns>True if suceeds otherwise false</returns>
        public bool SelectNode(string param_str_NodeName)
        {
            // Looks the node up by its Name key, so a caller passes the same unique name used by
            // the Change... methods below.
            return (easybusNavigationPanel1.SelectNode(param_str_NodeName));
        }

        /// <summary>
        /// Highlights TreeNode given outside of NaviPanel
        /// </summary>
        /// <param name="param_TreeNode">TreeNode to be selected in NaviPanel from outside</param>
        /// <returns></returns>
        public bool SelectNode(TreeNode param_TreeNode)
        {
            // This overload takes the TreeNode object itself, so no name lookup is needed.
            return (easybusNavigationPanel1.SelectNode(param_TreeNode));
        }
        #endregion ############################### Highlight Module in Tree ###############################

        /// <summary>
        /// Dispatches on the flag to ShowProgressBar or HideProgressBar. Both identify the port by
        /// name, so a show and its matching hide must use the same name.
        /// </summary>
        public void ProgressBar(bool param_b_ShowProgressBar, string param_str_ComPortNameAndNumber)
        {
            if (param_b_ShowProgressBar)
            {
                ShowProgressBar(param_str_ComPortNameAndNumber);
            }
            else
            {
                HideProgressBar(param_str_ComPortNameAndNumber);
            }
        }

        #region ############################### Show ProgressBar in TreeView ###############################
        public void ShowProgressBar(string param_str_ComPortNameAndNumber)
        {
            // The progress bar is attached inside the tree to the port with this name, such as
            // "COM3".
            easybusNavigationPanel1.AddProgressBar(param_str_ComPortNameAndNumber);
        }
        #endregion ############################### Show ProgressBar in TreeView ###############################

        #region ############################### Hide ProgressBar in TreeView ###############################
        public void HideProgressBar(string param_str_ComPortNameAndNumber)
        {
            // Takes the same port name given to ShowProgressBar to remove that port's bar.
            easybusNavigationPanel1.RemoveProgressBar(param_str_ComPortNameAndNumber);
        }
        #endregion ############################### Hide ProgressBar in TreeView ###############################

        #region ############################### Show / Hide Panel ###############################
        /// <summary>
        /// Shows the complete Panel
        /// </summary>
        public void ShowPanel()
        {
            // Sets Visible on this whole control, so the docked tree is shown with it.
            this.Visible = true;
        }
        /// <summary>
        /// Hides the complete Panel
        /// </summary>
        public void HidePanel()
        {
            this.Visible = false;
        }
        #endregion ############################### Show / Hide Panel ###############################

        #region ############################ Node Selected ############################

        /// <summary>
        /// Reads the tree's SelectedNode rather than e.Node. The payload is object[] { level, tag
        /// }, where level 0 is the computer, 1 a port and 2 or more a module. Any non-null Tag is
        /// cast to cl_Tag without a check, so a node tagged with another type throws
        /// InvalidCastException here. Refresh runs even when the node has no tag.
        /// </summary>
        private void easybusNavigationPanel1_AfterSelect(object sender, TreeViewEventArgs e)
        {

            TreeNode trn = easybusNavigationPanel1.SelectedNode;
            if (trn.Tag != null)
            {
                EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag cltag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)trn.Tag;
                this.RaiseEvent(this.evh_ModuleSelected, new object[] { trn.Level, cltag });
            }
            this.Refresh();
        }
        #endregion ############################ Node Selected ############################



        #region ######################### public event EventHandler evhMouseClickNode #############################
        /// <summary>
        /// Dispatches on the selected node's level. A module node (level 2 or deeper) with a cl_Tag
        /// raises evh_ModuleDoubleClicked. A childless computer node starts a background COM port
        /// search. A childless port node raises evh_ComPortDoubleClicked. Neither parameter is
        /// read, which lets evh_ModuleClicked call this with nulls. Any exception is logged and not
        /// rethrown.
        /// </summary>
        void easybusNavigationPanel1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                if (priv_EnhancedErrorLogging == true)
                {
                    EventLogging.WriteEventLog("private void easybusNavigationPanel1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) function started ...\n",
                                                Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                }

                // With nothing selected, only the warning in the else branch below is logged and
                // no event is raised.
                if (easybusNavigationPanel1.SelectedNode != null)
                {
                    TreeNode trn = easybusNavigationPanel1.SelectedNode;
                    if (priv_EnhancedErrorLogging == true)
                    {
                        EventLogging.WriteEventLog(
                            "private void easybusNavigationPanel1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)\nSelected Node:" + easybusNavigationPanel1.SelectedNode.Name.ToString(),
                                                Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                    }

                    #region ############# is node a module? - should have a tag with props if yes: #############
                    if (trn != null)
                    {
                        #region ################ if node is a Module -> raize a event so navipanel can control selection of modules ################
                        // A level 2 or deeper node with a null Tag falls through this branch
                        // without raising anything.
                        if (trn.Level >= 2)
                        {
                            if (trn.Tag != null)
                            {
                                EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag cltag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)trn.Tag;
                                if (cltag != null)
                                {
                                    if (priv_EnhancedErrorLogging == true)
                                    {
                                        EventLogging.WriteEventLog(
                                            "private void easybusNavigationPanel1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)\nRaising Event: evh_ModuleDoubleClicked\nID: " + cltag.ModuleProperties.IDNumber,
                                                Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                                    }

                                    // if container module set all combined modules to autoselect
                                    if (trn.Name.Contains(" ContainerModule"))
                                    {
                                        // Each child's Tag is cast without a check, and cltag is
                                        // reused, so the container's own tag is overwritten. A
                                        // child with a null Tag throws at ModuleProperties. The
                                        // catch below logs it, and the children after it get no
                                        // event.
                                        foreach (TreeNode subNode in trn.Nodes)
                                        {
                                            cltag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)subNode.Tag;
                                            if (cltag.ModuleProperties.UseModuleInRecording)
                                            {
                                                // A container raises one event per child that is
                                                // marked for recording, each with that child's ID
                                                // and node. A container with no such child raises
                                                // nothing.
                                                this.RaiseEvent(this.evh_ModuleDoubleClicked, new object[] { cltag.ModuleProperties.IDNumber, subNode });
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A plain module raises a single event with its own ID and
                                        // node, whatever its UseModuleInRecording flag.
                                        this.RaiseEvent(this.evh_ModuleDoubleClicked, new object[] { cltag.ModuleProperties.IDNumber, trn });
                                    }
                                    // Returning here keeps the module case away from the warning
                                    // entry written after this block. The computer and port
                                    // branches do reach that entry.
                                    return;
                                }
                            }
                        }
                        #endregion ############### if node is a Module -> raize a event so navipanel can control selection of modules ################

                        #region ########## if node is a Computer -> search for new ComPorts -> SearchComPortsInBackgroundAndAddToComputerTask ##########
                        else if (trn.Level == 0)
                        {
                            // Create into on computer only if it has no children
                            if (trn.Nodes.Count <= 0)
                            {
                                // A new search object is created on every qualifying double-click.
                                // Its finish handler is the only thing that adds the ports it
                                // finds to the tree.
                                SearchComPortsInBackground SearchComPortsInBackgroundAndAddToComputerTask =
                                            new SearchComPortsInBackground();
                                // Subscribing before StartProcessInBackground means a search that
                                // finishes quickly still reaches the handler.
                                // evh_ComputerDoubleClicked is raised as soon as the start call
                                // returns, not when the search ends.
                                SearchComPortsInBackgroundAndAddToComputerTask.evh_ProcessFinished += SearchComPortsInBackgroundAndAddToComputerTask_evh_ProcessFinished;
                                SearchComPortsInBackgroundAndAddToComputerTask.StartProcessInBackground();
                                this.RaiseEvent(evh_ComputerDoubleClicked, new object[] { trn.Name, trn.Text, trn.Tag });
                            }
                        }

                        #endregion ########## if node is a Computer -> search for new ComPorts -> SearchComPortsInBackgroundAndAddToComputerTask ##########

                        #region ### if node is a ComPort -> search for new Modules -> SearchModulesInBackgroundAndAddToComputerTask ###
                        else if (trn.Level == 1)
                        {
                            // Create modules task only if no modules
                            if (trn.Nodes.Count <= 0)
                            {
                                // The tree is asked to raise its own node-click event for this
                                // port before this control raises evh_ComPortDoubleClicked with {
                                // Name, Text, Tag }.
                                easybusNavigationPanel1.RaiseNodeMouseClickEvent(trn);
                                this.RaiseEvent(this.evh_ComPortDoubleClicked, new object[] { trn.Name, trn.Text, trn.Tag });
                            }
                        }
                        #endregion ### if node is a ComPort -> search for new Modules -> SearchModulesInBackgroundAndAddToComputerTask ###
                    }
                    #endregion ############# is node a module? - should have a tag with props if yes: #############
                    EventLogging.WriteEventLog(
                        "private void easybusNavigationPanel1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) sender == null ...\n",
                                                Assembly.GetExecutingAssembly(), EventLogEntryType.Warning);
                }
                else
                {
                    EventLogging.WriteEventLog(
                        "private void easybusNavigationPanel1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)\nNo Node Selected! ...\n",
                                        Assembly.GetExecutingAssembly(), EventLogEntryType.Warning);

                }

            }
            catch (Exception er)
            {
                // The StackTrace is created inside this catch, so frame 0 is this handler at the
                // line of that construction, not the line that threw. The throwing location is
                // kept in er, which is passed to WriteEventLog.
                StackTrace astackTrace = new StackTrace(true);
                string str = "Function: " + astackTrace.GetFrame(0).GetMethod().ToString()
                                + "in File: " + astackTrace.GetFrame(0).GetFileName()
                                + " in Line: " + astackTrace.GetFrame(0).GetFileLineNumber().ToString();

                EventLogging.WriteEventLog(str + " failed...\n",
                                                Assembly.GetExecutingAssembly(), er, EventLogEntryType.Error);
            }
        }

        #region ######################## public event EventHandler evh_ComputerDoubleClicked ##############################
        /// <summary>
        /// Payload is object[] { node Name, node Text, node Tag } of the computer node. It is
        /// raised only when that node had no children at the time of the double-click.
        /// </summary>
        public event EventHandler evh_ComputerDoubleClicked;
        #endregion ######################## public event EventHandler evh_ComputerDoubleClicked ##############################
        #region ######################## public event EventHandler evh_ComPortDoubleClicked ##############################
        /// <summary>
        /// Payload is object[] { Name, Text, Tag } of a port node that had no modules when it was
        /// double-clicked.
        /// </summary>
        public event EventHandler evh_ComPortDoubleClicked;
        #endregion ######################## public event EventHandler evh_ComPortDoubleClicked ##############################
        #region ######################## public event EventHandler evh_ModuleDoubleClicked ##############################
        /// <summary>
        /// Raizes an event in additional if a allready initialised module has been double clicked
        /// </summary>
        public event EventHandler evh_ModuleDoubleClicked;
        #endregion ######################## public event EventHandler evh_ModuleDoubleClicked ##############################
        #region ######################## public event EventHandler evh_ModuleSelected ##############################
        /// <summary>
        /// Raised from AfterSelect with object[] { tree level as int, cl_Tag } for every selected
        /// node that has a Tag, whatever its level.
        /// </summary>
        public event EventHandler evh_ModuleSelected;
        #endregion ######################## public event EventHandler evh_ModuleSelected ##############################

        #region ######################## public event EventHandler evh_IncludeModuleInActualRecord ##############################
        /// <summary>
        /// Adress: public event EventHandler evh_IncludeModuleInActualRecord
        /// Values: sender object
        /// </summary>
        public event EventHandler evh_IncludeModuleInActualRecord;
        #endregion ######################## public event EventHandler evh_IncludeModuleInActualRecord ##############################
        #region ######################## public event EventHandler evh_CollapseModuleSelection ##############################
        /// <summary>
        /// Raised with this SidePanel as sender by the menu click handler above.
        /// </summary>
        public event EventHandler evh_CollapseModuleSelection;
        #endregion ######################## public event EventHandler evh_CollapseModuleSelection ##############################
        /// <summary>
        /// The search reports the port numbers it found as an Int16[] in sender. Any other sender
        /// type, or null, is ignored. Each number becomes a node name, so { 3, 7 } adds "COM3" and
        /// "COM7".
        /// </summary>
        private void SearchComPortsInBackgroundAndAddToComputerTask_evh_ProcessFinished(object sender, EventArgs e)
        {
            if (sender != null && sender is Int16[])
            {
                if (priv_EnhancedErrorLogging == true)
                {
                    EventLogging.WriteEventLog("Searching Computer's ComPorts done...\n" + "found: " + ((Int16[])sender).Length + "ComPorts\n",
                                                Assembly.GetExecutingAssembly(), EventLogEntryType.SuccessAudit);
                }

                Int16[] found = (Int16[])sender;
                foreach (Int16 i16ComPortNummer in found)
                {
                    easybusNavigationPanel1.AddComPort("COM" + i16ComPortNummer.ToString());
                }
            }
        }

        #endregion ######################### public event EventHandler evhMouseClickNode #############################

        private int GetSelectedIDNumber()
        {
            try
            {
                TreeNode trn = easybusNavigationPanel1.SelectedNode;
                return (Conversions.GetIDNumberFromString(trn.Text.Remove(9)));
            }
            catch (Exception)
            {
                return (0);
            }
        }

        #region ############################ Get Functions ############################
        /// <summary>
        /// SaveModuleTags writes one COM_ element for each number returned here, so a port the tree
        /// does not report is not saved.
        /// </summary>
        public Int16[] GetUsedComPorts()
        {
            return (easybusNavigationPanel1.GetUsedComPorts());
        }

        #region ############################ public EASYBUS20MNavigationPanel.ComPortContextMenuSettings GetComPortSettings() ############################
        /// <summary>
        /// Returns the settings of every port the tree reports. The overload below selects one port
        /// by number.
        /// </summary>
        public EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings[] GetUsedComPortSettings()
        {
            return (easybusNavigationPanel1.GetUsedComPortSettings());
        }

        public EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings GetUsedComPortSettings(Int16 param_i16_ComPortNumber)
        {
            return (easybusNavigationPanel1.GetUsedComPortSettings(param_i16_ComPortNumber));
        }
        #endregion ############################ public EASYBUS20MNavigationPanel.ComPortContextMenuSettings GetComPortSettings() ############################

        public BusType GetBusType(string param_str_ComPortNameAndNumber)
        {
            // Find with searchAllChildren true matches the Name key at any depth. Exactly one
            // match is required, and zero matches or duplicate names fall through to the EASYBUS
            // default at the end. A match whose Tag is null throws at the MenuSettings read, which
            // lies outside the try.
            TreeNode[] searchRes = easybusNavigationPanel1.Nodes.Find(param_str_ComPortNameAndNumber, true);
            if (searchRes.Length == 1)
            {
                EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)searchRes[0].Tag;
                // Only port settings are read. They are expected as element 0 of Content cast to
                // object[], the same layout SaveModuleTags reads.
                if (tag.MenuSettings.Name == "COMPortContextMenuSettings")
                {
                    try
                    {
                        EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings csett = (EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings)((object[])tag.MenuSettings.Content)[0];
                        // The flags are tested in the order TLogg, GMH, RF1, and the first one set
                        // decides the result. A port with none of them set is EASYBUS.
                        if (csett.TLogg)
                        {
                            return (BusType.NTLogg);
                        }
                        else if (csett.GMH)
                        {
                            return (BusType.NTLogg);
                        }
                        else if (csett.RF1)
                        {
                            return (BusType.RFID);
                        }
                        else
                        {
                            return (BusType.EASYBUS);
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
            }
            return (BusType.EASYBUS);
        }
        #endregion ############################ Get Functions ############################

        #region ######################## public bool ChangeModuleName(string, string) ##############################
        /// <summary>
        /// Changes the name of the module item ina tree control
        /// </summary>
        /// <param name="param_str_UniqueNodeName">Name od TreeNode the name is wanted to be changed</param>
        /// <param name="param_str_ModuleIdentification">Unique Modul-ID the TreeNode is representing</param>
        /// <returns>True otherwise otherwise false</returns>
        public bool ChangeModuleName(string param_str_UniqueNodeName, string param_str_ModuleIdentification)
        {
            // The tree finds the node by its unique name and returns whether the rename succeeded.
            // This control keeps no copy of module names.
            return (easybusNavigationPanel1.ChangeName(param_str_UniqueNodeName, param_str_ModuleIdentification));
        }
        #endregion ######################## public bool ChangeModuleName(string, string) ##############################
        #region ######################## public bool ChangeModuleAddress(string, Int16) ##############################
        /// <summary>
        /// Changes the address of the module item ina tree control
        /// </summary>
        /// <param name="param_str_UniqueNodeName">Name od TreeNode the name is wanted to be changed</param>
        /// <param name="param_i16_NewModuleAddress">Modul-Address to identify the module to hange AddressStuff</param>
        /// <returns>True otherwise otherwise false</returns>
        public bool ChangeModuleAddress(string param_str_UniqueNodeName, Int16 param_i16_NewModuleAddress)
        {
            // This overload finds the module by unique node name. The one below finds it by port
            // number and serial number for callers that have no node name.
            return (easybusNavigationPanel1.ChangeAddress(param_str_UniqueNodeName, param_i16_NewModuleAddress));
        }
        /// <summary>
        /// Changes the address of the module item ina tree control
        /// </summary>
        /// <param name="param_i16_ComPortNummer">Number of ComPort the module is using to communicate</param>
        /// <param name="param_i32_SerienNummer">SerialNummber of Module on COMPort</param>
        /// <param name="param_i16_NeueAdresse">New address the Module is using</param>
        /// <returns>True otherwise otherwise false</returns>
        public bool ChangeModuleAddress(Int16 param_i16_ComPortNummer, Int32 param_i32_SerienNummer, Int16 param_i16_NeueAdresse)
        {
            // Identifies the module by ComPort number plus Int32 serial number and passes the new
            // address to the tree.
            return (easybusNavigationPanel1.ChangeAddress(param_i16_ComPortNummer, param_i32_SerienNummer, param_i16_NeueAdresse));
        }
        #endregion ######################## public bool ChangeModuleAddress(string, Int16) ##############################

        #region ######################## public bool ChangeModuleDisplayUnit(string, Int16) ##############################
        /// <summary>
        /// Changes the display unit of the module item ina tree control
        /// </summary>
        /// <param name="param_str_UniqueNodeName">Name od TreeNode the name is wanted to be changed</param>
        /// <param name="param_i16_DisplayUnitCode">Code of the new display unit</param>
        /// <returns>True otherwise otherwise false</returns>
        public bool ChangeModuleDisplayUnit(string param_str_UniqueNodeName, Int16 param_i16_DisplayUnitCode)
        {
            // The display unit is given as a code. Its meaning is resolved inside the tree.
            return (easybusNavigationPanel1.ChangeDisplayUnit(param_str_UniqueNodeName, param_i16_DisplayUnitCode));
        }
        #endregion ######################## public bool ChangeModuleDisplayUnit(string, Int16) ##############################

        #region ######################## public bool ChangeDisplayProperties(string, Int16, Int16, Double, Double) ##############################
        /// <summary>
        /// Changes the properties of the module setting in a tree control
        /// </summary>
        /// <param name="param_str_UniqueNodeName">Name od TreeNode the name is wanted to be changed</param>
        /// <param name="param_i16_MeasuringUnitCode">the new Einheitencode to use</param>
        /// <param name="param_i16_MeasuringCode">the new Messart to use</param>
        /// <param name="param_i16_DecimalPointPosition">the new Dezimalpunktstelle to use</param>
        /// <param name="param_dbl_MaxAlarm">the new MaximalAlarm to use</param>
        /// <param name="param_dbl_MinAlarm">the new MinimalAlarm to use</param>
        /// <returns>True otherwise otherwise false</returns>
        public bool ChangeProperties(string param_str_UniqueNodeName, Int16 param_i16_MeasuringUnitCode, Int16 param_i16_MeasuringCode,
                                            Int16 param_i16_DecimalPointPosition, double param_dbl_MaxAlarm, double param_dbl_MinAlarm)
        {
            // All six values are forwarded in one call, so unit, measuring kind, decimal position
            // and both alarm limits change together on the named node.
            return (easybusNavigationPanel1.ChangeProperties(param_str_UniqueNodeName, param_i16_MeasuringUnitCode, param_i16_MeasuringCode,
                                                                param_i16_DecimalPointPosition, param_dbl_MaxAlarm, param_dbl_MinAlarm));
        }
        #endregion ######################## public bool ChangeDisplayProperties(string, Int16, Int16, Double, Double) ##############################

        #region ######################## public bool ChangeModuleIcon(string, string) ##############################
        /// <summary>
        /// Changes the icon of the module setting in a tree control
        /// </summary>
        /// <param name="param_str_UniqueNodeName">Name od TreeNode the name is wanted to be changed</param>
        /// <param name="param_str_ImageKey">Key of the icon that should be changed to</param>
        /// <returns></returns>
        public bool ChangeModuleIcon(string param_str_UniqueNodeName, string param_str_ImageKey)
        {
            // The key must name an image already known to the tree. PrintDocument_PrintPage later
            // loads a file named after a node's ImageKey plus ".png" from ImagePath.
            return (easybusNavigationPanel1.ChangeIcon(param_str_UniqueNodeName, param_str_ImageKey));
        }
        #endregion ######################## public bool ChangeModuleIcon(string, string) ##############################

        #region ############################ public bool ChangeModuleIndexInDataBase(string, Int64) ############################
        /// <summary>
        /// Changes the database index of the module setting in a tree control
        /// </summary>
        /// <param name="param_str_UniqueNodeName">Name od TreeNode the name is wanted to be changed</param>
        /// <param name="param_i64_ModuleIndexInDataBase">Database index of the module</param>
        /// <returns></returns>
        public bool ChangeModuleIndexInDataBase(string param_str_UniqueNodeName, Int64 param_i64_ModuleIndexInDataBase)
        {
            // Stores the module's database index on the named node's settings through the tree.
            return (easybusNavigationPanel1.ChangeModuleIndexInDataBase(param_str_UniqueNodeName, param_i64_ModuleIndexInDataBase));
        }
        #endregion ############################ public bool ChangeIndexInDataBase(string, Int64) ############################

        #region ######################## public bool ChangeAufzeichnungsIndexInDataBase(string, Int64) ##############################
        /// <summary>
        /// Changes the recording database index of the module setting in a tree control
        /// </summary>
        /// <param name="param_str_UniqueNodeName">Name of TreeNode the name is wanted to be changed</param>
        /// <param name="param_i64_AufzeichnungsIndexInDataBase">Datenbank index des aufzeichnungsmoduls</param>
        /// <returns></returns>
        public bool ChangeAufzeichnungsIndexInDataBase(string param_str_UniqueNodeName, Int64 param_i64_AufzeichnungsIndexInDataBase)
        {
            // Stores the index of the recording entry, separate from the module index set by
            // ChangeModuleIndexInDataBase.
            return (easybusNavigationPanel1.ChangeAufzeichnungsIndexInDataBase(param_str_UniqueNodeName, param_i64_AufzeichnungsIndexInDataBase));
        }
        #endregion ######################## public bool ChangeAufzeichnungsIndexInDataBase(string, Int64) ##############################

        #region ######################## public bool ChangeRecordSettings(string, bool, double, double) ##############################
        /// <summary>
        /// Changes the record settings of the module setting in a tree control
        /// </summary>
        /// <param name="param_str_UniqueNodeName">Name of TreeNode the name is wanted to be changed</param>
        /// <param name="param_b_UseModuleInRecording">Should module be used to record measurement?</param>
        /// <param name="param_dbl_CycleTime">Cycletime to which the module should get measurement values</param>
        /// <param name="param_i16_ShowMDIWindow">Shoud a DisplayElement be created for this module after start of recording?</param>
        /// <returns>True otherwise otherwise false</returns>
        public bool ChangeRecordSettingsInDataBase(string param_str_UniqueNodeName, bool param_b_UseModuleInRecording,
                                                            double param_dbl_CycleTime, Int16 param_i16_ShowMDIWindow)
        {
            // The UseModuleInRecording value set here is the flag that GetUsedModuleTags,
            // IsModuleUsedForRecording and the container branch of the double-click handler test.
            return (easybusNavigationPanel1.ChangeRecordSettingsInDataBase(param_str_UniqueNodeName, param_b_UseModuleInRecording,
                                                                                param_dbl_CycleTime, param_i16_ShowMDIWindow));
        }
        #endregion ######################## public bool ChangeRecordSettings(string, bool, double, double) ##############################
        #region ######################## public bool ChangeModuleTag(cl_Tag) ##############################
        /// <summary>
        /// Replaces the tag of the module in a tree control
        /// </summary>
        /// <param name="param_Tag">cl_tag of module that should replace the current one</param>
        /// <returns>True otherwise otherwise false</returns>
        public bool ChangeModuleTag(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag param_Tag)
        {
            // ProcessNode calls this for each loaded MODUL_ element to put the stored tag onto the
            // matching node in the tree.
            return (easybusNavigationPanel1.ChangeModuleTag(param_Tag));
        }
        #endregion ######################## public bool ChangeModuleTag(cl_Tag) ##############################

        #region ############################# private void AddModulTag(ref cl_Tag[], object, bool) #############################
        /// <summary>
        /// A null or non-cl_Tag object is skipped without error. With param_b_UsedModulesOnly set,
        /// only tags whose UseModuleInRecording is true are appended. The array is passed by ref
        /// because Array.Resize allocates a new array, and the caller would otherwise keep the old,
        /// shorter one.
        /// </summary>
        private void AddModulTag(ref EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] ref_ModuleTags, object param_ModuleTagAdd, bool param_b_UsedModulesOnly)
        {
            if (param_ModuleTagAdd != null && param_ModuleTagAdd is EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)
            {
                bool okToAdd = true;
                if (param_b_UsedModulesOnly)
                {
                    okToAdd = ((EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)param_ModuleTagAdd).ModuleProperties.UseModuleInRecording;
                }
                if (okToAdd == true)
                {
                    // The array grows by one for each added tag, and the new tag goes into the
                    // last slot.
                    Array.Resize(ref ref_ModuleTags, ref_ModuleTags.Length + 1);
                    ref_ModuleTags[ref_ModuleTags.Length - 1] = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag();
                    ref_ModuleTags[ref_ModuleTags.Length - 1] = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)param_ModuleTagAdd;
                }
            }
        }

        #endregion ############################# private void AddModulTag(ref cl_Tag[], object, bool) #############################

        #region ############################# private EASYBUS20MNavigationPanel.cl_Properties[] GetModuleTags(bool) #############################
        /// <summary>
        /// Returns the Tags for all Module Nodes on the NavigationPanel
        /// </summary>
        /// <param name="param_b_UsedModulesOnly">Returns only the tags of used modules if set true, otherwise it will return all tags</param>
        /// <returns>returns cl_Tag[]</returns>
        private EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] GetModuleTags(bool param_b_UsedModulesOnly)
        {
            // Walks only the first root node and exactly two levels below it. A port holding a
            // plain module A and a container C with children C1 and C2 yields [A, C1, C2], and C's
            // own tag is left out. An empty tree gives an empty array.
            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] ModuleTags = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[0];
            try
            {
                if (easybusNavigationPanel1.Nodes.Count > 0)
                {
                    foreach (TreeNode comPortNode in easybusNavigationPanel1.Nodes[0].Nodes)
                    {
                        foreach (TreeNode moduleNode in comPortNode.Nodes)
                        {
                            // a module without sub nodes adds its own tag, otherwise the tags of its sub modules are added
                            if (moduleNode.Nodes.Count == 0)
                            {
                                AddModulTag(ref ModuleTags, moduleNode.Tag, param_b_UsedModulesOnly);
                            }
                            else
                            {
                                foreach (TreeNode subModuleNode in moduleNode.Nodes)
                                {
                                    AddModulTag(ref ModuleTags, subModuleNode.Tag, param_b_UsedModulesOnly);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception er)
            {
                StackTrace astackTrace = new StackTrace(true);
                string str = "Function: " + astackTrace.GetFrame(0).GetMethod().ToString()
                                + "in File: " + astackTrace.GetFrame(0).GetFileName()
                                + " in Line: " + astackTrace.GetFrame(0).GetFileLineNumber().ToString();

                EventLogging.WriteEventLog(str + " failed...\n",
                                                Assembly.GetExecutingAssembly(), er, EventLogEntryType.Error);
                // The error is logged and then rethrown wrapped, with the assembly name in the
                // message and the original exception as InnerException.
                throw (new Exception(str + " failed...\n" + Assembly.GetExecutingAssembly().FullName.ToString(), er));
            }
            return (ModuleTags);
        }
        #endregion ############################# private EASYBUS20MNavigationPanel.cl_Properties[] GetModuleTags(bool) #############################

        #region ########################## public EASYBUS20MExpressGlobals.EASYBUSNavigationPanel.cl_Tag[] GetUsedModuleTags() #################################
        /// <summary>
        /// Returns only tags whose UseModuleInRecording is true, collected by the fixed-depth walk
        /// above.
        /// </summary>
        public EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] GetUsedModuleTags()
        {
            return (GetModuleTags(true));
        }
        #endregion ########################## public EASYBUS20MExpressGlobals.EASYBUSNavigationPanel.cl_Tag[] GetUsedModuleTags() #################################

        #region ########################## public EASYBUS20MExpressGlobals.EASYBUSNavigationPanel.cl_Tag[] GetModuleTags() #################################
        /// <summary>
        /// The same walk without the recording filter, so every module tag below the first root is
        /// returned.
        /// </summary>
        public EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] GetModuleTags()
        {
            return (GetModuleTags(false));
        }
        #endregion ########################## public EASYBUS20MExpressGlobals.EASYBUSNavigationPanel.cl_Tag[] GetModuleTags() #################################


        #region ########################## public EASYBUS20MExpressGlobals.EASYBUSNavigationPanel.cl_Tag[] GetModuleTags(string) #################################
        /// <summary>
        /// Finds the port node by name anywhere in the tree. If there is not exactly one match the
        /// result is null, not an empty array, and callers that loop over it must allow for that.
        /// Unlike the bool overload, this path recurses to any depth and keeps only tags whose
        /// ModuleProperties.Name is "Modul".
        /// </summary>
        public EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] GetModuleTags(string param_str_PortNameAndNumber)
        {
            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] TheModuleTags = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[0];
            TreeNode[] prt = easybusNavigationPanel1.Nodes.Find(param_str_PortNameAndNumber, true);
            if (prt.Length == 1)
            {
                foreach (TreeNode node in prt[0].Nodes)
                {
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] ModuleTags = GetModuleTags(node);
                    int iOldLenght = TheModuleTags.Length;
                    // Appends by resizing to old plus new length and copying into the tail. With 2
                    // tags collected and 3 new ones, the array becomes 5 long and the new tags
                    // land at indexes 2 to 4.
                    Array.Resize(ref TheModuleTags, TheModuleTags.Length + ModuleTags.Length);
                    Array.Copy(ModuleTags, 0, TheModuleTags, iOldLenght, ModuleTags.Length);
                }
                return (TheModuleTags);
            }
            else
            {
                return (null);
            }
        }
        #endregion ########################## public EASYBUS20MExpressGlobals.EASYBUSNavigationPanel.cl_Tag[] GetModuleTags(string) #################################

        /// <summary>
        /// Recursive. A node with children contributes only what its descendants give, so
        /// containers add their leaf modules and never their own tag. A leaf contributes its tag
        /// only when ModuleProperties is set and named "Modul". The result is never null, only
        /// empty.
        /// </summary>
        private EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] GetModuleTags(TreeNode param_TreeNode)
        {
            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] TheTags = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[0];
            if (param_TreeNode.Nodes.Count > 0)
            {

                foreach (TreeNode subNode in param_TreeNode.Nodes)
                {
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] ModuleTags = GetModuleTags(subNode);
                    if (ModuleTags != null && ModuleTags.Length > 0)
                    {
                        int iOldLenght = TheTags.Length;
                        Array.Resize(ref TheTags, TheTags.Length + ModuleTags.Length);
                        Array.Copy(ModuleTags, 0, TheTags, iOldLenght, ModuleTags.Length);
                    }
                }

            }
            else
            {
                if (param_TreeNode.Tag != null)
                {
                    // Any non-null Tag on a leaf is cast to cl_Tag without a type check, so a leaf
                    // tagged with another type throws here.
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag cltag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)param_TreeNode.Tag;
                    if (cltag.ModuleProperties != null && cltag.ModuleProperties.Name == "Modul")
                    {
                        TheTags = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[1];
                        TheTags[0] = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)param_TreeNode.Tag;
                    }
                }
            }

            return (TheTags);
        }
        #region ######################## public event EventHandler evh_FoundModule ##############################
        /// <summary>
        /// Raised by ProcessNode for each MODUL_ element with a 14-element object[]. Display unit
        /// comes before measuring kind there, the reverse of the parameter order of AddModule.
        /// </summary>
        public event EventHandler evh_FoundModule;

        #endregion ######################## public event EventHandler evh_FoundModule ##############################

        #region ############################ public void ProcessNode(XmlNodeList) ############################
        /// <summary>
        /// Processes a node of a Xml-Document that was read to the memory before
        /// </summary>
        /// <param name="XMLNodes"></param>
        public void ProcessNode(XmlNodeList XMLNodes)
        {
            // Any exception ends the walk of this list and is passed on, through each recursive
            // call, to LoadModuleTags, which logs it and reports it to its caller. The entries
            // read before it stay in the tree.
            try
            {
                // These locals belong to one call, so each recursion level starts from these
                // defaults. Between COM_ elements of the same list every value is overwritten,
                // except b_SwitchTOff when child 6 cannot be read.
                bool b_UseComputerInRecording = true;
                bool b_UseComPortInRecording = false;
                bool b_UseModulesOnComPortInRecording = false;
                bool b_SwitchTOff = false;
                Int16 i16_Einheitencode = 0;
                Int16 i16_Messart = 8;

                Int16 i16Index = 1;
                Int16 i16Integer = 4800;

                // Three kinds of element are handled: COM_ elements build a port and recurse into
                // its AttachedModules, MODUL_ elements become module tags, and anything else with
                // children, such as the document's root element, is descended into.
                foreach (XmlNode nd in XMLNodes)
                {
                    if (nd.Name.StartsWith("COM_") == true)
                    {
                        #region ############## I see a COM-Port -> get all the needed data ##############
                        // The port number comes from the element name, e.g. "COM_12" → 12. A
                        // non-numeric remainder throws FormatException and ends the load.
                        i16Index = Convert.ToInt16(nd.Name.Replace("COM_", ""));
                        // The port fields are read by position, not by name. Convert.ToBoolean
                        // accepts "True" or "False" in any case and throws FormatException on
                        // other text, which ends the load.
                        b_UseComputerInRecording = Convert.ToBoolean(nd.ChildNodes[0].InnerText);
                        b_UseComPortInRecording = Convert.ToBoolean(nd.ChildNodes[1].InnerText);
                        b_UseModulesOnComPortInRecording = Convert.ToBoolean(nd.ChildNodes[2].InnerText);
                        try
                        {
                            // Child 6 is optional. If it is missing or unparsable, b_SwitchTOff
                            // keeps its earlier value: false for the first port in the list,
                            // otherwise the previous port's setting.
                            b_SwitchTOff = Convert.ToBoolean(nd.ChildNodes[6].InnerText);
                        }
                        catch (Exception)
                        {
                        }
                        // Both codes are Int16 parses. Empty or non-numeric text throws
                        // FormatException and ends the load.
                        i16_Einheitencode = Convert.ToInt16(nd.ChildNodes[3].InnerText);
                        i16_Messart = Convert.ToInt16(nd.ChildNodes[4].InnerText);
                        // This is an Int16 parse, so a stored value above 32767, e.g. 38400,
                        // throws OverflowException and ends the load.
                        i16Integer = Convert.ToInt16(nd.ChildNodes[5].InnerText);
                        #endregion ############## I see a COM-Port -> get all the needed data ##############

                        #region ############# The computer and the Port should exist if all the modules were once initialised #############
                        // The computer's identity comes from the running machine, not from the
                        // file. The tree's AddComputer is called once per COM_ element, and
                        // ComputerAlreadyAdded is neither read nor set here.
                        easybusNavigationPanel1.AddComputer(NeedfulThings.Networking.GetMACAddress(), NeedfulThings.Networking.GetMachineName(),
                                    NeedfulThings.Networking.GetIPAddress(), NeedfulThings.Networking.GetDomainName(),
                                    NeedfulThings.Networking.GetLoggedInUserName());

                        // The tree key is rebuilt by dropping the underscore, so "COM_12" becomes
                        // "COM12", the same name the settings call and SaveModuleTags use.
                        easybusNavigationPanel1.AddComPort("COM" + i16Index.ToString());
                        easybusNavigationPanel1.SaveCOMPortContextMenuSettings(b_UseComputerInRecording, b_UseComPortInRecording,
                                                                            b_UseModulesOnComPortInRecording, b_SwitchTOff,
                                                                            i16_Einheitencode,
                                                                            i16_Messart,
                                                                            "COM" + i16Index.ToString(), i16Integer);
                        #endregion ############# The computer and the Port should exist if all the modules were once initialised #############

                        #region ################# We should have all ComPort data until here, now get the modules placed on the ComPort #################
                        // The scan starts at child 5, past the fixed fields read above, and tries
                        // indexes 5 to 50. An index past the last child makes the indexer return
                        // null, and the Name access then throws, which ends the load.
                        Int16 i16Element = 5;
                        i16Element = 5;
                        for (; i16Element < 51; i16Element++)
                        {
                            // The element is found by name rather than a fixed index because the
                            // count of port fields before it may vary.
                            if (nd.ChildNodes[i16Element].Name == "AttachedModules")
                            {
                                break;  // Element already found
                            }
                        }
                        if (i16Element < 50)
                        {
                            // The children of AttachedModules go through the same ProcessNode, so
                            // MODUL_ entries there are loaded by the branch below.
                            ProcessNode(nd.ChildNodes[i16Element].ChildNodes);
                        }
                        else
                        {
                            // This ends the walk of this list and reaches LoadModuleTags' caller.
                            throw (new Exception("Modules.lst invalid!"));
                        }
                        #endregion ################# We should have all ComPort data until here, now get the modules placed on the ComPort #################
                    }
                    else if (nd.Name.StartsWith("MODUL_"))
                    {
                        #region ##################### We found a Module Tag -> Initialise module without black messages #####################
                        // The tag is built straight from the XML element. evh_FoundModule is
                        // raised before ChangeModuleTag, so handlers see the module before its
                        // stored tag is applied to the tree.
                        EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag cltg = EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag.FromXMLText(nd);
                        Functions.RaiseEvent(evh_FoundModule, new object[] {cltg.ModuleProperties.PortNumber,
                                                                    cltg.ModuleProperties.Address,
                                                                    cltg.ModuleProperties.IDNumber,
                                                                    cltg.ModuleProperties.ModuleName,
                                                                    cltg.ModuleProperties.ChannelCount,
                                                                    cltg.ModuleProperties.RisingIDNumbers,
                                                                    cltg.ModuleProperties.AnzeigeMessEinheit,
                                                                    cltg.ModuleProperties.AnzeigeMessArt,
                                                                    cltg.ModuleProperties.AnzeigeDecimalPointPosition,
                                                                    cltg.ModuleProperties.MaxAlarm,
                                                                    cltg.ModuleProperties.MinAlarm,
                                                                    cltg.ModuleProperties.VersionNumber,
                                                                    cltg.ModuleProperties._Offset,
                                                                    cltg.ModuleProperties._Scale
                                                                });
                        ChangeModuleTag(cltg);
                        #endregion ##################### We found a Module Tag -> Initialise module without black messages #####################
                    }
                    else
                    {
                        // Elements without children, and nodes such as the XML declaration, are
                        // skipped. This keeps the recursion from going past the leaves.
                        if (nd.HasChildNodes)
                        {
                            ProcessNode(nd.ChildNodes);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion ############################ public void ProcessNode(XmlNodeList) ############################

        #region ############################### public void LoadModul_Tags() ###############################
        /// <summary>
        /// Loades Module with all Settings and ComPort Settings and initialises it
        /// </summary>
        public void LoadModuleTags()
        {
            try
            {
                // A missing file is not an error. The method returns and leaves the current tree
                // as it is.
                if (System.IO.File.Exists(StoragePathAndFileName))
                {
                    // The tree is cleared before the file is parsed, so a file that exists but
                    // cannot be read or parsed still leaves the tree empty. ClearAll also resets
                    // ComputerAlreadyAdded.
                    this.ClearAll();
                    XmlDocument xmldoc = new XmlDocument();
                    // With no resolver, the document does not fetch external DTDs or entities
                    // while loading.
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(this.StoragePathAndFileName);

                    // The document's own ChildNodes are passed, so the top level holds the
                    // declaration and the root element. The root element is neither COM_ nor
                    // MODUL_, so it is descended into through the last branch of ProcessNode.
                    ProcessNode(xmldoc.ChildNodes);
                }
            }
            catch (Exception er)
            {
                StackTrace astackTrace = new StackTrace(true);
                string str = "Function: " + astackTrace.GetFrame(0).GetMethod().ToString()
                                + "in File: " + astackTrace.GetFrame(0).GetFileName()
                                + " in Line: " + astackTrace.GetFrame(0).GetFileLineNumber().ToString();

                EventLogging.WriteEventLog(str + " failed...\n",
                                                Assembly.GetExecutingAssembly(), er, EventLogEntryType.Error);
                // Reached when the file cannot be read or parsed as XML, or when ProcessNode
                // meets a bad entry; a partly processed file keeps the modules read before it.
                throw (new Exception(str + " failed...\n" + Assembly.GetExecutingAssembly().FullName.ToString(), er));
            }

        }
        #endregion ############################### public void LoadModul_Tags() ###############################

        #region ############################### public void SaveModul_Tags() ###############################
        /// <summary>
        /// saves the complete Treenode with all its children
        /// </summary>
        public void SaveModuleTags()
        {
            try
            {
                // create directory if it does not exist
                if (!Directory.Exists(Globals.ApplicationPath))
                {
                    // The folder is created before any XML is built so that Save at the end has
                    // somewhere to write.
                    Directory.CreateDirectory(Globals.ApplicationPath);
                }
                XmlDocument xmldoc = new XmlDocument();
                // The root element name gets a UTC file-time suffix, so it differs on each save.
                // The loader never checks it, because only the COM_ and MODUL_ prefixes below it
                // matter.
                XmlNode xnd_TreeView = xmldoc.CreateElement("TreeView" + DateTime.UtcNow.ToFileTimeUtc().ToString());
                foreach (Int16 i16PortNummer in GetUsedComPorts())
                {
                    // Port 3 becomes element "COM_3". ProcessNode turns this back into the number
                    // 3 by removing "COM_".
                    string sPortName = "COM_" + i16PortNummer.ToString();
                    if (easybusNavigationPanel1.Nodes[0].Nodes != null)
                    {
                        TreeNode node = easybusNavigationPanel1.Nodes[0].Nodes["COM" + i16PortNummer];
                        // A tagged port saves its own settings, read from element 0 of
                        // MenuSettings.Content. An untagged port gets new default settings (no
                        // extra delay, automatic converter, EASYBus set), so every reported port
                        // still gets an element.
                        if (node.Tag != null)
                        {
                            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag cltg = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)node.Tag;
                            EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings cpms = (EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings)((object[])cltg.MenuSettings.Content)[0];
                            XmlNode Communication;
                            cpms.TextForSaveFile(out Communication, sPortName);
                            if (Communication != null)
                            {
                                // ImportNode copies the node into xmldoc. AppendChild accepts only
                                // nodes owned by the document it is appending into.
                                xnd_TreeView.AppendChild(xmldoc.ImportNode(Communication, true));
                            }

                        }
                        else
                        {
                            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tagHelp = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag();

                            EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings cpms = new EBS20MGlobals.EASYBUSNavigationPanel.ComPortContextMenuSettings();
                            cpms.AdditionalDelay = 0;
                            cpms.ConverterType = Pegelwandler.AutomatskCOnverter;
                            cpms.EASYBus = true;
                            XmlNode Communication;
                            cpms.TextForSaveFile(out Communication, sPortName);
                            if (Communication != null)
                            {
                                xnd_TreeView.AppendChild(xmldoc.ImportNode(Communication, true));
                            }
                        }

                    }
                    // The port element is found again by its name, so TextForSaveFile must have
                    // produced an element named like sPortName. AttachedModules is appended after
                    // the port fields, where the loader's scan from child 5 looks for it.
                    xnd_TreeView.SelectSingleNode(sPortName).AppendChild(xmldoc.CreateElement("AttachedModules"));
                    // Removing the underscore gives back the tree key, "COM_3" to "COM3". That
                    // overload returns null unless exactly one node has that name.
                    foreach (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag cl in GetModuleTags(sPortName.Replace("_", "")))
                    {
                        XmlNode xnd;
                        // Each module writes its own element, which the loader later recognises by
                        // its MODUL_ name.
                        cl.ModuleProperties.TextForSaveFile(out xnd);
                        // This entry is written for every saved module, not only when
                        // priv_EnhancedErrorLogging is set.
                        EventLogging.WriteEventLog("Save TreeNode " + xnd.Name,
                                                        Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                        xnd_TreeView.SelectSingleNode(sPortName)
                            .SelectSingleNode("AttachedModules").AppendChild(xmldoc.ImportNode(xnd, true));
                    }
                }
                // The root is attached to the document only after all its children are built.
                // Because Save is the last step, a failure anywhere earlier leaves the previous
                // file on disk untouched.
                xmldoc.AppendChild(xnd_TreeView);
                xmldoc.Save(StoragePathAndFileName);
            }
            catch (Exception er)
            {
                StackTrace astackTrace = new StackTrace(true);
                string str = "Function: " + astackTrace.GetFrame(0).GetMethod().ToString()
                                + "in File: " + astackTrace.GetFrame(0).GetFileName()
                                + " in Line: " + astackTrace.GetFrame(0).GetFileLineNumber().ToString();

                EventLogging.WriteEventLog(str + " failed...\n",
                                                Assembly.GetExecutingAssembly(), er, EventLogEntryType.Error);
                throw (new Exception(str + " failed...\n" + Assembly.GetExecutingAssembly().FullName.ToString(), er));
            }

        }
        #endregion ############################### public void SaveModul_Tags() ###############################

        #region ############################ public void PrintModulTags() ############################
        /// <summary>
        /// Prints Treeview
        /// </summary>
        public void PrintModuleTags()
        {
            // Print uses the default printer settings. PrintPage never sets HasMorePages, which
            // defaults to false, so each job prints one page.
            this.PrintDocument = new PrintDocument();
            PrintDocument.PrintPage +=
              new PrintPageEventHandler(PrintDocument_PrintPage);
            PrintDocument.Print();
        }

        /// <summary>
        /// Loads an image named after a module node's ImageKey from CurrentDirectory plus
        /// ImagePath, so with the default ImagePath the file is looked up as "&lt;current
        /// directory&gt;\Icons\&lt;key&gt;.png". The text label depends on the module's BusType.
        /// Any exception is logged and not rethrown, so the page ends with whatever was drawn
        /// before it.
        /// </summary>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            try
            {
                Font printerFont = easybusNavigationPanel1.Font;

                Image img =
              Image.FromFile(NeedfulThings.SystemInfo.CurrentDirectory + ImagePath + @"\" +
                             easybusNavigationPanel1.Nodes[0].Nodes[0].Nodes[7].ImageKey + ".png");
                e.Graphics.DrawImage(img, 20, 20);

                string sPrintLable = "";

                EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag cltg = easybusNavigationPanel1.Nodes[0].Nodes[0].Nodes[7].Tag as EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;
                // EASYBUS modules print the ID string and the module name. NTLogg modules print
                // the ID string and the bus address. All other bus types print the raw IDNumber.
                if (cltg.ModuleProperties.BusType == BusType.EASYBUS)
                {
                    sPrintLable = Conversions.GetIDNumberAsString((int)cltg.ModuleProperties.IDNumber);
                    sPrintLable += "\n" + cltg.ModuleProperties.ModuleName;
                }
                else if (cltg.ModuleProperties.BusType == BusType.NTLogg)
                {
                    sPrintLable = Conversions.GetIDNumberAsString((int)cltg.ModuleProperties.IDNumber);
                    sPrintLable += "\n" + cltg.ModuleProperties.Address.ToString();
                }
                else
                {
                    sPrintLable = cltg.ModuleProperties.IDNumber.ToString();
                }



                var x = 20;
                var y = 20;
                Size size = TextRenderer.MeasureText(sPrintLable, this.Font);
                // Centres the text against the image and shifts it 5 points down. An image 64 high
                // with text 26 high gives (64 - 26) / 2 + 20 + 5 = 44.
                var secondColumn = (img.Height - size.Height) / 2 + y + 5;

                // The text starts 15 points right of the image. A 64-wide image drawn at x = 20
                // puts the text at 64 + 15 + 20 = 99.
                var width = img.Width + 15 + x;
                e.Graphics.DrawImage(img, x, y);
                e.Graphics.DrawString(sPrintLable, this.Font, Brushes.Black, width, secondColumn);
            }
            catch (Exception er)
            {
                StackTrace astackTrace = new StackTrace(true);
                string str = "Function: " + astackTrace.GetFrame(0).GetMethod().ToString()
                                + "in File: " + astackTrace.GetFrame(0).GetFileName()
                                + " in Line: " + astackTrace.GetFrame(0).GetFileLineNumber().ToString();

                EventLogging.WriteEventLog(str + " failed...\n",
                                                Assembly.GetExecutingAssembly(), er, EventLogEntryType.Error);
            }

        }
        #endregion ############################ public void PrintModulTags() ############################

        #region ############################ public void Update() ############################
        /// <summary>
        /// Updates the navigation panel and refreshes the control
        /// </summary>
        public void Update()
        {
            // The tree's Update runs first, then Refresh, which invalidates this control and its
            // child tree and repaints them at once.
            easybusNavigationPanel1.Update();

            this.Refresh();
        }
        #endregion ############################ public void Update() ############################

        #region ###################### public bool IsModuleUsedForRecord ######################
        /// <summary>
        /// Checks if at least one module in panel is used for record
        /// </summary>
        public bool IsModuleUsedForRecording
        {
            get
            {
                try
                {
                    // Walks computer, then ports, then modules. Any exception returns false,
                    // including the one HasModulesAttached throws when the tree is empty.
                    if (HasModulesAttached)
                    {
                        if (easybusNavigationPanel1.Nodes[0] != null)
                        {
                            foreach (TreeNode comNode in easybusNavigationPanel1.Nodes[0].Nodes)
                            {
                                foreach (TreeNode tn in comNode.Nodes)
                                {
                                    if (tn.Tag is EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)
                                    {
                                        var cltag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)tn.Tag;

                                        // check if module was selected
                                        if (cltag.ModuleProperties.ChannelCount == 0)
                                        {
                                            // A module with ChannelCount 0 or 1 is judged by its
                                            // own flag. Any other count is judged only by its
                                            // child nodes' flags, so a 3-channel module flagged
                                            // itself but with no flagged child gives false.
                                            if (cltag.ModuleProperties.UseModuleInRecording)
                                            {
                                                return true;
                                            }
                                        }
                                        else if (cltag.ModuleProperties.ChannelCount != 1)
                                        {
                                            // Child nodes whose Tag is not a cl_Tag are skipped.
                                            // The first flagged child ends the whole search with
                                            // true.
                                            foreach (TreeNode subNode in tn.Nodes)
                                            {
                                                if (subNode.Tag is EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)
                                                {
                                                    var cltagSub = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)subNode.Tag;
                                                    if (cltagSub.ModuleProperties.UseModuleInRecording)
                                                    {
                                                        return true;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (cltag.ModuleProperties.UseModuleInRecording)
                                            {
                                                return true;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }


                }
                catch (Exception)
                {
                }
                return false;
            }
        }
        #endregion ###################### public bool ModuleUsedForRecord ######################

        /// <summary>
        /// Local copy of the recording state, kept together with the tree's own flag by the
        /// IsRecordRunning setter.
        /// </summary>
        bool _b_RecordIsRunning = false;

        public bool IsRecordRunning
        {
            get
            {
                return _b_RecordIsRunning;
            }

            // The getter returns this control's copy, and the setter updates both that copy and
            // the tree, so the two stay equal only when the state is set through this property.
            set
            {
                _b_RecordIsRunning = value;
                easybusNavigationPanel1.IsRecordRunning = value;
            }
        }

        public Point PositionOfFirstComputer
        {
            get
            {
                // An empty tree has no root node and gives the zero point.
                if (easybusNavigationPanel1.Nodes.Count > 0)
                {
                    // Uses the root node's Name as the lookup key for GetNodePosition.
                    return easybusNavigationPanel1.GetNodePosition(easybusNavigationPanel1.Nodes[0].Name);
                }
                else
                {
                    return new Point(0, 0);
                }
            }
        }

        public Point PositionOfFirstCOMPort
        {
            get
            {
                // The check is not wrapped in a try. On an empty tree HasComPortsAttached throws
                // at Nodes[0], and that exception leaves this getter.
                if (HasComPortsAttached)
                {
                    if (easybusNavigationPanel1.Nodes[0] != null)
                    {
                        foreach (TreeNode comNode in easybusNavigationPanel1.Nodes[0].Nodes)
                        {
                            // Returns on the first pass of the loop, so only the first port in
                            // tree order is measured.
                            return easybusNavigationPanel1.GetNodePosition(comNode.Name);
                        }
                    }
                }
                return new Point(0, 0);
            }
        }

        public Point PositionOfFirstModule
        {
            get
            {
                if (HasModulesAttached)
                {
                    if (easybusNavigationPanel1.Nodes[0] != null)
                    {
                        // Ports without modules are skipped by the inner loop. The result is the
                        // first module under the first port that has any.
                        foreach (TreeNode comNode in easybusNavigationPanel1.Nodes[0].Nodes)
                        {
                            foreach (TreeNode tn in comNode.Nodes)
                            {
                                return easybusNavigationPanel1.GetNodePosition(tn.Name);
                            }
                        }
                    }
                }
                return new Point(0, 0);
            }
        }
        #region ###################### public bool DisableComPortContextMenus ######################
        /// <summary>
        /// Disables that a user can open a ComPort contextmenu and do some settings
        /// </summary>
        /// <param name="param_b_TrueOrFalse">Settings if frame should be disabled or unabled</param>
        /// <returns>If succeds otherwise false</returns>
        public bool DisableComPortContextMenu(bool param_b_TrueOrFalse)
        {
            // The tree's return value is passed back unchanged. The flag is forwarded as given.
            return (easybusNavigationPanel1.DisableComPortContextMenu(param_b_TrueOrFalse));
        }
        #endregion ###################### public bool DisableComPortContextMenus ######################
        #region ##################### public bool DisableComputerContextMenu(bool) ######################
        /// <summary>
        /// Disables that a user can open a Computer contextmenu and do some settings
        /// </summary>
        /// <param name="param_b_TrueOrFalse">Settings if frame should be disabled or unabled</param>
        /// <returns>If succeds otherwise false</returns>
        public bool DisableComputerContextMenu(bool param_b_TrueOrFalse)
        {
            // Same pass-through as for the port menu, for the computer node's context menu.
            return (easybusNavigationPanel1.DisableComputerContextMenu(param_b_TrueOrFalse));
        }

        public bool HasComPortsAttached
        {
            get
            {
                bool fComPortsAttached = false;
                // Looks only at the direct children of the first root node. An empty tree has no
                // Nodes[0], and the indexer throws ArgumentOutOfRangeException.
                if (this.easybusNavigationPanel1.Nodes[0].Nodes.Count > 0)
                {
                    fComPortsAttached = true;
                }
                return fComPortsAttached;
            }
        }

        public bool HasModulesAttached
        {
            get
            {
                bool fModulesAttached = false;
                // True as soon as one port has any child node. The break stops the scan at that
                // port.
                if (this.easybusNavigationPanel1.Nodes[0].Nodes.Count > 0)
                {
                    foreach (TreeNode node in this.easybusNavigationPanel1.Nodes[0].Nodes)
                    {
                        if (node.Nodes.Count > 0)
                        {
                            fModulesAttached = true;
                            break;
                        }
                    }
                }

                return fModulesAttached;
            }
        }
        #endregion ##################### public bool DisableComputerContextMenu(bool) ######################
        #region ######################### public bool ClearAll() ######################
        /// <summary>
        /// Clears all items in a treeview
        /// </summary>
        /// <returns></returns>
        public bool ClearAll()
        {
            // Clearing the tree also resets ComputerAlreadyAdded, so the next AddComputer creates
            // the root again. LoadModuleTags calls this before it parses the file. The result is
            // always true.
            easybusNavigationPanel1.Nodes.Clear();
            this.ComputerAlreadyAdded = false;
            return (true);
        }
        #endregion ######################### public bool ClearAll() ######################

        /// <summary>
        /// Disposes the components container only when disposing and it is not null. The base class
        /// then disposes the child controls, the tree among them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the tree, sets its defaults (20 modules, "\\Icons", Deutsch, recording off) and
        /// wires only AfterSelect and NodeMouseDoubleClick. The other tree events are subscribed by
        /// InitializeComponents, which the constructors call next. SuspendLayout and
        /// ResumeLayout(false) put off layout until the tree has been added.
        /// </summary>
        private void InitializeComponent()
        {
            this.easybusNavigationPanel1 = new EASYBUSNavigationPanel();
            this.SuspendLayout();
            easybusNavigationPanel1.AllowDrop = true;
            easybusNavigationPanel1.Dock = DockStyle.Fill;
            easybusNavigationPanel1.DrawMode = TreeViewDrawMode.OwnerDrawText;
            easybusNavigationPanel1.ImagePath = "\\Icons";
            easybusNavigationPanel1.IsRecordRunning = false;
            easybusNavigationPanel1.Location = new Point(0, 0);
            easybusNavigationPanel1.MaximumModuleCount = 20;
            easybusNavigationPanel1.Name = "easybusNavigationPanel1";
            easybusNavigationPanel1.ShowNodeToolTips = true;
            easybusNavigationPanel1.Size = new Size(390, 553);
            easybusNavigationPanel1.SystemLanguage = Sprache.Deutsch;
            easybusNavigationPanel1.TabIndex = 0;
            easybusNavigationPanel1.XMLPathAndFileName = null;
            easybusNavigationPanel1.AfterSelect += new TreeViewEventHandler(this.easybusNavigationPanel1_AfterSelect);
            easybusNavigationPanel1.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.easybusNavigationPanel1_NodeMouseDoubleClick);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImageLayout = ImageLayout.None;
            this.Controls.Add(this.easybusNavigationPanel1);
            this.Name = "SidePanel";
            this.Size = new Size(390, 553);
            this.ResumeLayout(false);
        }
    }
}
