namespace cl_ModulAnsicht
{
    using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Threading;

using EASYBUSCommands;
using EBS20MGlobals;
using static EBS20MGlobals.EASYBUSNavigationPanel;
using NeedfulThings;

using ModulAnsicht;


    /// <summary> 
    /// This Class is used to view measured values as measured value graphic, actual value and/or values as
    /// table.
    /// </summary>
    public class uc_ModulAnsicht : UserControl
    {
        /// <summary>
        /// This must match the number of cases handled in the TabPageIndex setter, because indexes
        /// at or above it wrap to 0.
        /// </summary>
        private const short TabPageCount = 4;
        /*********************************************************************
         *  Variables
         * */
        /// <summary>
        /// Stores the complete path and file name of the currently opened *.xml file. This file has a
        /// structure passed as LINQ-Data.
        /// </summary>
        private string XMLPathAndFileName;
        private Sprache SystemLanguage;

        /*********************************************************************
         * Methods and Functions
         * */

        /// <summary>
        /// This Method is used to unregister all Events registered by this class.
        /// </summary>
        public void UnregisterEvents()
        {
            // Only the graph, large and table views are unregistered here.
            GraphAnzeige.UnregisterEvents();
            GrossAnzeige.UnregisterEvents();
            TabellenAnzeige.UnregisterEvents();
        }

        /// <summary>
        /// This Property stores the structure of this view in LINQ-Data. This file has to be
        /// interchanged always when instantiating this object, because unless then the support of languages
        /// is not possible.
        /// </summary>
        public string XMLFile
        {
            // The path is passed on at once to the graph, large and table views. The dial view
            // receives it only in InitializeComponents.
            set
            {
                XMLPathAndFileName = value;
                GraphAnzeige.XMLPathAndFileName = XMLPathAndFileName;
                GrossAnzeige.XMLPathAndFileName = XMLPathAndFileName;
                TabellenAnzeige.XMLPathAndFileName = XMLPathAndFileName;
            }
        }

        /// <summary>
        /// This Property is the Language Event of the class.
        /// </summary>
        public Sprache Language
        {
            // The language is passed on at once to the graph, large and table views. The dial view
            // receives it only in InitializeComponents.
            set
            {
                SystemLanguage = value;
                GraphAnzeige.SystemLanguage = SystemLanguage;
                GrossAnzeige.SystemLanguage = SystemLanguage;
                TabellenAnzeige.SystemLanguage = SystemLanguage;
            }
        }

        /// <summary>
        /// This Public variable tells if the initialization of the _ucModulAnsicht_ has succeeded or
        /// not.
        /// </summary>
        public bool Initializing;

        /// <summary>
        /// This Event is used to tell any subscriber that a MDI-Child Window was activated and that
        /// the METERS must be repainted.
        /// </summary>
        private event EventHandler evh_MDIChildWasAcitvated;
        /// <summary>
        /// This Event is used to tell any subscriber that the MDI-Child Window was deactivated. In
        /// this case the METERS must not be repainted.
        /// </summary>
        private event EventHandler evh_MDIChildWasDeactivated;

        private bool priv_b_MDIChildWindowsIsActivated = false;
        /// <summary>
        /// This Property tells if any MDI-Child Windows was acitvated or deactivated. If a MDI-Child window
        /// was acitvated than raises the event to any subscriber.
        /// </summary>
        public bool MDIChildWindowsIsAcitvated
        {
            get
            {
                return priv_b_MDIChildWindowsIsActivated;
            }
            // The events are raised only when the value actually changes, so setting the same
            // value twice raises nothing.
            set
            {
                try
                {
                    if (priv_b_MDIChildWindowsIsActivated != value)
                    {
                        priv_b_MDIChildWindowsIsActivated = value;

                        if (priv_b_MDIChildWindowsIsActivated == true)
                        {
                            // Activation and deactivation use separate events. The handlers below
                            // update the graph view's flag.
                            Functions.RaiseEvent(evh_MDIChildWasAcitvated, new object[] { true });
                        }
                        else
                        {
                            Functions.RaiseEvent(evh_MDIChildWasDeactivated, new object[] { true });
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                    string Message = "Function: " + stackTrace.GetFrame(0).GetMethod() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                    ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly()
                            , e, System.Diagnostics.EventLogEntryType.Error);
                }
            }
        }

        /// <summary>
        /// This Property sets the time interval that should be used to update every started timer. The value of
        /// the Interval is stored in "ms" (milliseconds) and used to track the Time.
        /// </summary>
        public int TimerUpdateInterval
        {
            get { return GraphAnzeige.TimerUpdateInterval; }
            // This writes straight to the graph. A later ModuleTag assignment overwrites it with
            // the module's CycleTime.
            set { GraphAnzeige.TimerUpdateInterval = value; }
        }
        /// <summary>
        /// The following Event getter is used to set the current Module that will be displayed in this
        /// tab. These properties are such as the Measuring Range of the Module or Alarm settings.
        /// </summary>
        private cl_Tag priv_ModuleTag;
        /// <summary>
        /// Setting the module tag hands it to all four views. It also passes the module's alarm
        /// limits and its cycle time to the graph.
        /// </summary>
        public cl_Tag ModuleTag
        {
            get
            {
                return priv_ModuleTag;
            }
            set
            {
                // A null tag, or one without module properties, is ignored, so the current module
                // stays in place.
                if (value != null && value.ModuleProperties != null)
                {
                    try
                    {
                        // This is a reference comparison. Assigning the same tag object again does
                        // nothing, and no views are updated.
                        if (value != priv_ModuleTag)
                        {
                            priv_ModuleTag = value;
                            GraphAnzeige.ModuleTag = priv_ModuleTag;
                            GrossAnzeige.ModuleTag = priv_ModuleTag;
                            // CycleTime is converted to whole milliseconds for the graph timer.
                            GraphAnzeige.TimerUpdateInterval = Convert.ToInt32(ModuleTag.ModuleProperties.CycleTime);
                            TabellenAnzeige.ModuleTag = priv_ModuleTag;

                            TachoAnzeige.ModuleTag=priv_ModuleTag;

                            // This step has its own try, so a failure while adding the alarm
                            // limits is logged and the tag assignments above stay in effect.
                            try
                            {
                                if (priv_ModuleTag.ModuleProperties != null)
                                {
                                    GraphAnzeige.AddMinMaxAlarm(priv_ModuleTag.ModuleProperties.MinAlarm, priv_ModuleTag.ModuleProperties.MaxAlarm);
                                }

                            }
                            catch (Exception e)
                            {
                                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                                string Message = "Function: " + stackTrace.GetFrame(0).GetMethod() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                                ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e
                                        , System.Diagnostics.EventLogEntryType.Error);
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                        string Message = "Function: " + stackTrace.GetFrame(0).GetMethod() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                        ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e
                                , System.Diagnostics.EventLogEntryType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// This Event is called before the TabPage "Table View" is raised and tells all subscriber
        /// to prepare their DataSet before.
        /// </summary>
        public event EventHandler evh_UpdateDataSetForTableView;

        /// <summary>
        /// This Property stores the current activated TabPage.
        /// </summary>
        public EBS20MGlobals.Globals.Pages ActiveTabPage
        {
            // The short index is mapped onto the page enumeration, and a -1 index is passed
            // through unchanged.
            get
            {
                return Conversions.NumToEnum<EBS20MGlobals.Globals.Pages>(Convert.ToInt32(TabPageIndex));
            }
            set
            {
                // Assigning a page goes through the full page-switch logic, including wrap-around
                // and the events.
                TabPageIndex = Convert.ToInt16(value);
            }
        }

        /// <summary>
        /// -1 means no page has been chosen yet. The TabPageIndex setter never stores a negative
        /// value, so once a page is shown this field stays within 0 to TabPageCount - 1.
        /// </summary>
        private short _i16_TabPageIndex = -1;
        /// <summary>
        /// This Property stores the current displayed Tab. 
        /// </summary>
        private short TabPageIndex
        {
            get
            {
                return (_i16_TabPageIndex);
            }
            // Every page switch rebuilds the panel's children. All views are removed and hidden,
            // and only the chosen one is added back and docked to fill, so exactly one view is
            // ever a child of this control after a switch.
            set
            {
                SuspendLayout();

                try
                {
                    // Clearing first means a view that was shown before is no longer parented
                    // here. The view that stays gets re-added by its case below.
                    Controls.Clear();

                    HideAllPanels();

                    // A negative value keeps the current index, so the current page is shown
                    // again. From page 0, PreviousTabPage passes -1 and page 0 stays; it does not
                    // wrap to the last page.
                    if (value >= 0)
                    {
                        _i16_TabPageIndex = value;
                    }

                    // Values past the last page wrap to the first. From page 3, NextTabPage passes
                    // 4, which becomes 0.
                    if (value >= TabPageCount)
                    {
                        _i16_TabPageIndex = 0;
                    }

                    switch (_i16_TabPageIndex)
                    {
                        case (short)Globals.Pages.GrossAnzeige:  //--> 0

                            Controls.Add(GrossAnzeige);
                            GrossAnzeige.Visible = true;
                            GrossAnzeige.Dock = DockStyle.Fill;
                            ActiveControl = GrossAnzeige;
                            Functions.RaiseEvent(evh_GrossAnzeigeVisibleChanged, new object[] { GrossAnzeige });

                            // The graph is hidden on this page, so its active flag is cleared
                            // whatever this panel's own flag says.
                            GraphAnzeige.MDIChildWindowsIsAcitvated = false;

                            GrossAnzeige.Refresh();

                            break;

                        case (short)Globals.Pages.GraphAnzeige:	    //--> 1
                            Controls.Add(GraphAnzeige);
                            GraphAnzeige.Visible = true;
                            GraphAnzeige.Dock = DockStyle.Fill;

                            GraphAnzeige.Refresh();

                            Functions.RaiseEvent(evh_GrapAnzeigeVisibleChanged, new object[] { GraphAnzeige });

                            // The graph is only marked active when this panel itself is marked
                            // active. Showing the graph page alone does not set it.
                            if (MDIChildWindowsIsAcitvated == true)
                            {
                                GraphAnzeige.MDIChildWindowsIsAcitvated = true;
                            }

                            break;
                        case (short)Globals.Pages.TabellenAnzeige: //--> 2
                            // Subscribers are told before the table view is added and refreshed,
                            // so they can fill its DataSet before it is first painted.
                            Functions.RaiseEvent(evh_UpdateDataSetForTableView, new object[] { TabellenAnzeige });

                            Controls.Add(TabellenAnzeige);
                            TabellenAnzeige.Visible = true;
                            TabellenAnzeige.Dock = DockStyle.Fill;
                            TabellenAnzeige.Refresh();

                            // The graph is hidden on this page, so its active flag is cleared.
                            GraphAnzeige.MDIChildWindowsIsAcitvated = false;
                            Functions.RaiseEvent(evh_TabellenAnzeigeVisibleChanged, new object[] { TabellenAnzeige });

                            break;

                        case (short)Globals.Pages.TachoAnzeige: //--> 3

                            Controls.Add(TachoAnzeige);
                            TachoAnzeige.Visible = true;
                            TachoAnzeige.Dock = DockStyle.Fill;

                            TachoAnzeige.Refresh();

                            // The tag is handed to the dial view again each time its page is
                            // shown, after the refresh.
                            TachoAnzeige.ModuleTag =priv_ModuleTag;

                            break;
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                    string Message = "Function: " + stackTrace.GetFrame(0).GetMethod() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                    ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e
                            , System.Diagnostics.EventLogEntryType.Error);
                }

                // Layout resumes even when a step above threw, because the catch only logs.
                ResumeLayout();
                Refresh();

                // The large display is resized only after layout has resumed, so it works with its
                // final docked size.
                if (GrossAnzeige.Visible == true)
                {
                    GrossAnzeige.ResizePanel();
                }
            }
        }

        /// <summary>
        /// The views are null until InitializeComponent has created them, and each one is checked
        /// before it is hidden.
        /// </summary>
        private void HideAllPanels()
        {
            if (GraphAnzeige != null)
            {
                GraphAnzeige.Visible = false;
            }

            if (GrossAnzeige != null)
            {
                GrossAnzeige.Visible = false;
            }

            if (TabellenAnzeige != null)
            {
                TabellenAnzeige.Visible = false;
            }

            if (TachoAnzeige != null)
            {
                TachoAnzeige.Visible = false;
            }
        }

        /// <summary>
        /// Creates the view for the given module and initializes all displays.
        /// </summary>
        public uc_ModulAnsicht(cl_Tag param_ModuleTag, string instrDataBaseName)
        {
            // Initializing stays true for as long as the constructor runs and is cleared even when
            // initialization threw, because the catch only logs.
            Initializing = true;
            try
            {
                InitializeComponent(instrDataBaseName);

                // The tag is set before InitializeComponents, so that method can take the timer
                // interval from the module's CycleTime.
                if (param_ModuleTag != null)
                {
                    ModuleTag = param_ModuleTag;
                    GraphAnzeige.ModuleTag = ModuleTag;
                }

                // When no tag was given, the graph keeps the default interval of 1000 ms set in
                // InitializeComponent.
                InitializeComponents();

            }
            catch (Exception e)
            {
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string Message = "Function: " + stackTrace.GetFrame(0).GetMethod() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e
                        , System.Diagnostics.EventLogEntryType.Error);
            }

            Initializing = false;
        }

        /// <summary>
        /// Creates the view without a module and initializes all displays.
        /// </summary>
        public uc_ModulAnsicht(string instrDataBaseName)
        {
            try
            {
                // ModuleTag has not been assigned yet during construction, so this branch runs
                // whenever the constructor is reached.
                if (ModuleTag == null)
                {
                    InitializeComponent(instrDataBaseName);
                    InitializeComponents();
                }

            }
            catch (Exception e)
            {
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string Message = "Function: " + stackTrace.GetFrame(0).GetMethod() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e
                        , System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// This Method is used to initialize all components within the class.
        /// </summary>
        public void InitializeComponents()
        {
            try
            {
                // These handlers are attached each time this method runs, so calling it again
                // attaches them a second time.
                evh_MDIChildWasAcitvated += new EventHandler(uc_ModulAnsicht_evh_MDIChildWasAcitvated);
                evh_MDIChildWasDeactivated += new EventHandler(uc_ModulAnsicht_evh_MDIChildWasDeactivated);

                GrossAnzeige.XMLPathAndFileName = XMLPathAndFileName;
                GrossAnzeige.SystemLanguage = SystemLanguage;

                GraphAnzeige.XMLPathAndFileName = XMLPathAndFileName;
                GraphAnzeige.SystemLanguage = SystemLanguage;

                // Without a module the timer interval is left unchanged.
                if (ModuleTag != null)
                {
                    GraphAnzeige.TimerUpdateInterval = Convert.ToInt32(ModuleTag.ModuleProperties.CycleTime);
                }

                TabellenAnzeige.XMLPathAndFileName = XMLPathAndFileName;
                TabellenAnzeige.SystemLanguage = SystemLanguage;

                TachoAnzeige.XMLPathAndFileName = XMLPathAndFileName;
                TachoAnzeige.SystemLanguage = SystemLanguage;



                // Setting the field directly skips the page-switch logic. NextTabPage then moves
                // from 1 to 2, so the first page shown is the one with value 2, which the case
                // labels mark as TabellenAnzeige.
                _i16_TabPageIndex = (int)Globals.Pages.GraphAnzeige;

                // This builds the first visible page and, for that page, raises its update and
                // visibility events.
                NextTabPage();
            }
            catch (Exception e)
            {
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string Message = "Function: " + stackTrace.GetFrame(0).GetMethod() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                ErrorLogging.EventLogging.WriteEventLog(Message + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e
                        , System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// This Event is called if the Graphic-Editor window was deactivated. Then this event
        /// sets the Variable for reducing the CPU-Performance to false.
        /// </summary>
        private void uc_ModulAnsicht_evh_MDIChildWasDeactivated(object sender, EventArgs e)
        {
            GraphAnzeige.MDIChildWindowsIsAcitvated = false;
        }

        /// <summary>
        /// This Event is called if the Graphic-Editor window was activated. Then this event checks
        /// if the Graphic-View is actually visible on the Screen and raises then a Window-Event that set
        /// the Variable for reducing the CPU-Performance true.
        /// </summary>
        private void uc_ModulAnsicht_evh_MDIChildWasAcitvated(object sender, EventArgs e)
        {
            // The graph is only flagged active while it is the visible view.
            if (GraphAnzeige.Visible == true)
            {
                GraphAnzeige.MDIChildWindowsIsAcitvated = true;
            }
        }

        /// <summary>
        /// This Event is raised if _TableView_ is set to hidden or to visible.
        /// </summary>
        public event EventHandler evh_TabellenAnzeigeVisibleChanged;

        /// <summary>
        /// This Event is called if _TableView_ is set to hidden or to visible.
        /// </summary>
        private void TabellenAnzeige_VisibleChanged(object sender, EventArgs e)
        {
            // Visibility changes are not forwarded while no page is active.
            if (ActiveTabPage != EBS20MGlobals.Globals.Pages.None)
            {
                RaiseEvent(evh_TabellenAnzeigeVisibleChanged, TabellenAnzeige.Visible);
            }
        }

        /// <summary>
        /// This Method is used to raise an Event and handle it correctly.
        /// </summary>
        private void RaiseEvent(EventHandler e, object o)
        {
            // Copying the delegate to a local first means a subscriber that detaches between the
            // null check and the call cannot cause a null call.
            EventHandler handler = e;
            if (handler != null)
            {
                // Subscribers receive the value as the sender, for example the visibility bool,
                // and null event arguments.
                handler(o, null);
            }
        }

        /// <summary>
        /// This Event is called if _GraphicView_ is set to hidden or to visible.
        /// </summary>
        private void GraphAnzeige_VisibleChanged(object sender, EventArgs e)
        {
            RaiseEvent(evh_GrapAnzeigeVisibleChanged, GraphAnzeige.Visible);
        }

        /// <summary>
        /// This Event is called if _GraphicView_ is set to hidden or to visible.
        /// </summary>
        public event EventHandler evh_GrapAnzeigeVisibleChanged;

        /// <summary>
        /// This Event is called if _GrossAnzeige_ is set to hidden or to visible.
        /// </summary>
        public event EventHandler evh_GrossAnzeigeVisibleChanged;

        /// <summary>
        /// This Event is called if _GrossAnzeige_ is set to hidden or to visible.
        /// </summary>
        private void GrossAnzeige_VisibleChanged(object sender, EventArgs e)
        {
            RaiseEvent(evh_GrossAnzeigeVisibleChanged, GrossAnzeige.Visible);
        }

        /// <summary>
        /// Use this Method to switch to another TabPage.
        /// </summary>
        public void SetTabPage(Globals.Pages param_Pages)
        {
            // Pages.None is ignored and the current page stays. Any other value goes through the
            // index setter and wraps like NextTabPage.
            if (param_Pages != Globals.Pages.None)
            {
                TabPageIndex = Convert.ToInt16(param_Pages);
            }
        }

        /// <summary>
        /// Use this Method to switch to the next TabPage.
        /// </summary>
        public void NextTabPage()
        {
            // This reads the current index and writes it back plus one. The setter wraps 4 to 0.
            TabPageIndex += 1;
        }
        /// <summary>
        /// Use this Method to switch to the previous TabPage.
        /// </summary>
        public void PreviousTabPage()
        {
            // Going below 0 keeps the current page, because the setter ignores negative values.
            TabPageIndex -= 1;
        }

        /// <summary>
        /// This Method is used to Resize all components above considering the current active TabPage
        /// </summary>
        public void ResizePanels()
        {
            ResizePanels(false);
        }

        /// <summary>
        /// This Event is called to resize all panels.
        /// </summary>
        public void ResizePanels(bool param_b_TrueOrFalse)
        {
            // Passing true resizes the large display even while it is hidden. Passing false
            // resizes it only when it is visible.
            if (param_b_TrueOrFalse == true)
            {
                GrossAnzeige.ResizePanel();
            }
            else
            {
                if (GrossAnzeige.Visible == true)
                {
                    GrossAnzeige.ResizePanel();
                }
            }
        }

        /// <summary>
        /// This Event is used to switch to an Error Display
        /// </summary>
        public bool Error
        {
            get
            {
                // Only the large display's state is read back, although the setter also writes the
                // error state to the graph.
                return GrossAnzeige.ErrorState;
            }
            set
            {
                // Both the large display and the graph view get the same error state.
                GrossAnzeige.ErrorState = value;
                GraphAnzeige.Error = value;
            }
        }

        /// <summary>
        /// The following method is used to show all information that are available.
        /// </summary>
        public void DisplayAllInforamtion()
        {
            GrossAnzeige.ShowAllLabels();
        }
        /// <summary>
        /// The following method is used to show only the measured value.
        /// </summary>
        public void DisplayMeasuringValueOnly()
        {
            GrossAnzeige.ShowOnlyValueLabels();
        }
        /// <summary>
        /// The following method is used to show only selecte information about the measured value.
        /// </summary>
        public void DisplayMinimalInforamtion()
        {
            GrossAnzeige.ShowMinimalLabels();
        }

        /// <summary>
        /// The following method is used to increase the label within the display control.
        /// </summary>
        public void IncreaseLabel()
        {
            GrossAnzeige.IncreaseLabel();
        }

        /// <summary>
        /// Use this Method to set your own Value.
        /// </summary>
        public void SetActualValue(string param_str_MeasuringValue)
        {
            GrossAnzeige.DisplayValue = param_str_MeasuringValue;
        }

        /// <summary>
        /// Use this Method to set your own Display Unit.
        /// </summary>
        public void SetDisplayUnit(string param_str_DisplayUnit)
        {
            GrossAnzeige.DisplayUnit = param_str_DisplayUnit;
        }

        /// <summary>
        /// Allows you to change the style of your diagramm.
        /// </summary>
        public void ChangeDiagrammStyle(bool param_ShowGridlines, bool param_ShowSymbols)
        {
            GraphAnzeige.ChangeDiagrammStyle(param_ShowGridlines, param_ShowSymbols);
        }

        /// <summary>
        /// Adds a graphic cursor to the graphic view and so shows the value of a measuring poin selected
        /// with the cursor.
        /// </summary>
        public void AddAndCenterCursor()
        {
            GraphAnzeige.AddAndCenterCursor();
        }

        /// <summary>
        /// This Property tells whether gridlines are shown in the graphic view.
        /// </summary>
        public bool ShowGridlines
        {
            get
            {
                return GraphAnzeige.ShowGridlines;
            }
        }
        /// <summary>
        /// This Property tells whether symbols are shown in the graphic view.
        /// </summary>
        public bool ShowSymbols
        {
            get
            {
                return GraphAnzeige.ShowSymbols;
            }
        }

        /// <summary>
        /// This Method is used to set MaxAlarm
        /// </summary>
        public void SetMaxAlarm(string param_str_MaxAlarm)
        {
            GrossAnzeige.MaxAlarm = param_str_MaxAlarm;
        }

        /// <summary>
        /// This Method is used to set MinAlarm
        /// </summary>
        public void SetMinAlarm(string param_str_MinAlarm)
        {
            GrossAnzeige.MinAlarm = param_str_MinAlarm;
        }

        /// <summary>
        /// This Method is used to set MaxDisplayValue
        /// </summary>
        public void SetMaxValue(string param_str_MaxValue)
        {
            GrossAnzeige.MaxDisplay = param_str_MaxValue;
        }
        /// <summary>
        /// This Method is used to set MinDisplayValue
        /// </summary>
        public void SetMinValue(string param_str_MinValue)
        {
            GrossAnzeige.MinDisplay = param_str_MinValue;
        }
        /// <summary>
        /// This Method is called to save the graphic view of the graph as a picture for example as *.jpeg /*.png/ *.bmp.
        /// </summary>
        public void SaveGraphViewAsPicture(string param_str_PathAndFilename, System.Drawing.Imaging.ImageFormat param_ImageFormat)
        {
            GraphAnzeige.SaveGraphViewAsPicture(param_str_PathAndFilename, param_ImageFormat);
        }
        /// <summary>
        /// This Method is used in order to save all values within the curve as a file on the storage card.
        /// </summary>
        public void SaveGraphToFile(string param_str_PathAndFileName)
        {
            GraphAnzeige.SaveGraphToFile(param_str_PathAndFileName);
        }
        /// <summary>
        /// This Event is used to show or hide the legend.
        /// </summary>
        public void ShowLegendInformation(bool param_b_TrueOrFalse)
        {
            GraphAnzeige.ShowLegendInformation(param_b_TrueOrFalse);
        }

        /// <summary>
        /// This Event is used to check whether the Legend is visible or not.
        /// </summary>
        public bool IsLegendVisible
        {
            get
            {
                return GraphAnzeige.IsLegendVisible;
            }
        }

        /// <summary>
        /// This Method is used by the Main-Program to update the current measured values within
        /// the GraphicsView Window.
        /// </summary>
        public void UpdateMeasuringValue(cl_MeasuredValues Value)
        {

            try
            {
                // Wert, Fehler und Status zuerst, die Zeit zuletzt: ihr Setzen löst
                // evh_LastMeasuringChanged aus, auf das Grafik, Tabelle und Tacho warten.
                ModuleTag.ModuleProperties.Last_dbl_MeasuringValue = Value.FloatValue;
                ModuleTag.ModuleProperties.Last_i32_ErrorCode = Value.ErrorCode;
                ModuleTag.ModuleProperties.Last_i32_SystemStatus = Value.SystemStatus;
                ModuleTag.ModuleProperties.Last_dt_TimeOfValue = Value.Time;

                Error = (Value.ErrorCode != 0);
                if (Value.ErrorCode == 0)
                {
                    SetActualValue(EASYBUSFunctions.Conversions.GetMeasuringValueAsString(Value.FloatValue, ModuleTag.ModuleProperties.AnzeigeDecimalPointPosition));
                }
                else
                {
                    SetActualValue(ManagedEASYBus.EASYBusFehlerMeldungen.SprachAusgabe.Texte((ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen)Value.ErrorCode, Value.FloatValue));
                }
            }
            finally
            {
                // Sleep(0) gives up the rest of the thread's time slice to other ready threads.
                // Because it sits in finally, it runs however the try block ends.
                Thread.Sleep(0);
            }
        }

        /// <summary>
        /// This Function is used to get the current DataSet containing all MeasuringValues and Time
        /// stamps. This Dataset is used by _Table_View_ to view all Values.
        /// </summary>
        /// <param name="out_DataSet">
        /// This array contains the Dataset of _ucGraphicalView_.
        /// </param>
        public void GetDataSet(out object out_DataSet)
        {
            // The DataSet comes from the graph view, which holds the recorded values and time
            // stamps.
            GraphAnzeige.GetDataSet(out out_DataSet);
        }

        /// <summary>
        /// This Event is used to Resize displays. 
        /// </summary>
        private void uc_ModulAnsicht_SizeChanged(object sender, EventArgs e)
        {
            // The large display is resized on every size change, whether or not it is the visible
            // page.
            GrossAnzeige.ResizePanel();
        }

        /// <summary>
        /// The Y-axis range is stored only in the graph view, and InitializeComponent sets both
        /// limits to 0.
        /// </summary>
        public double dblYAchsenSkalierungMin
        {
            get { return GraphAnzeige.dblYAchsenSkalierungMin; }
            set { GraphAnzeige.dblYAchsenSkalierungMin = value; }
        }
        public double dblYAchsenSkalierungMax
        {
            get { return GraphAnzeige.dblYAchsenSkalierungMax; }
            set { GraphAnzeige.dblYAchsenSkalierungMax = value; }
        }


        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // The child views are disposed after the base control. By then Controls.Clear in the
            // page switch may have removed them from the control tree, so they are disposed here
            // directly.
            base.Dispose(disposing);

            GraphAnzeige.Dispose();
            TabellenAnzeige.Dispose();
            GrossAnzeige.Dispose();
        }

        private System.ComponentModel.IContainer components;
        private GraphAnzeige GraphAnzeige;
        private GrossAnzeige GrossAnzeige;
        private TabellenAnzeige TabellenAnzeige;
        private TachoAnzeige TachoAnzeige;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent(string instrDataBaseName)
        {
            System.ComponentModel.ComponentResourceManager TabPageResources =
                new System.ComponentModel.ComponentResourceManager(typeof(uc_ModulAnsicht));

            GraphAnzeige = new GraphAnzeige(instrDataBaseName);
            GrossAnzeige = new GrossAnzeige();
            TabellenAnzeige = new TabellenAnzeige();

            TachoAnzeige = new TachoAnzeige();

            SuspendLayout();
            // 
            // GraphAnzeige
            // 
            GraphAnzeige.dblYAchsenSkalierungMax = 0D;
            GraphAnzeige.dblYAchsenSkalierungMin = 0D;
            GraphAnzeige.Location = new System.Drawing.Point(3, 3);
            GraphAnzeige.MDIChildWindowsIsAcitvated = false;
            GraphAnzeige.ModuleTag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)(TabPageResources.GetObject("GraphAnzeige.ModuleTag"));
            GraphAnzeige.Name = "GraphAnzeige";
            GraphAnzeige.Size = new System.Drawing.Size(167, 158);
            GraphAnzeige.SystemLanguage = EASYBUSCommands.Sprache.englisch;
            GraphAnzeige.TabIndex = 0;
            GraphAnzeige.TimerUpdateInterval = 1000; // --> ON DEFINED VALUE !;
            GraphAnzeige.XMLPathAndFileName = "C:\\WINDOWS\\Microsoft.NET\\Framework\\v2.0.50727\\XML\\HauptMenü.XML";
            // 
            // GrossAnzeige
            // 
            GrossAnzeige.BackColor = System.Drawing.SystemColors.Control;
            GrossAnzeige.DisplayValue = "-1888.8";
            GrossAnzeige.ErrorState = false;
            GrossAnzeige.Location = new System.Drawing.Point(3, 167);
            GrossAnzeige.Margin = new System.Windows.Forms.Padding(0);
            GrossAnzeige.ModuleTag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)(TabPageResources.GetObject("GrossAnzeige.ModuleTag"));
            GrossAnzeige.Name = "GrossAnzeige";
            GrossAnzeige.Size = new System.Drawing.Size(167, 158);
            GrossAnzeige.SystemLanguage = EASYBUSCommands.Sprache.englisch;
            GrossAnzeige.TabIndex = 1;
            GrossAnzeige.XMLPathAndFileName = null;
            // 
            // TabellenAnzeige
            // 
            TabellenAnzeige.ChangeDateTimeFormat = "yyyy-MM-dd HH:mm:ss";
            TabellenAnzeige.Location = new System.Drawing.Point(176, 3);
            TabellenAnzeige.ModuleTag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)(TabPageResources.GetObject("TabellenAnzeige.ModuleTag"));
            TabellenAnzeige.Name = "TabellenAnzeige";
            TabellenAnzeige.Size = new System.Drawing.Size(167, 158);
            TabellenAnzeige.SystemLanguage = EASYBUSCommands.Sprache.englisch;
            TabellenAnzeige.TabIndex = 2;
            TabellenAnzeige.XMLPathAndFileName = null;
            // 
            // TachoAnzeige
            // 
            TachoAnzeige.Location = new System.Drawing.Point(176, 167);
            TachoAnzeige.ModuleTag = (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag)(TabPageResources.GetObject("TachoAnzeige.ModuleTag"));
            TachoAnzeige.Name = "TachoAnzeige";
            TachoAnzeige.Size = new System.Drawing.Size(167, 174);
            TachoAnzeige.SystemLanguage = EASYBUSCommands.Sprache.englisch;
            TachoAnzeige.TabIndex = 3;
            TachoAnzeige.XMLPathAndFileName = null;
            // 
            // uc_ModulAnsicht
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Controls.Add(TachoAnzeige);
            Controls.Add(TabellenAnzeige);
            Controls.Add(GrossAnzeige);
            Controls.Add(GraphAnzeige);
            Name = "uc_ModulAnsicht";
            Size = new System.Drawing.Size(348, 344);
            SizeChanged += new EventHandler(uc_ModulAnsicht_SizeChanged);
            ResumeLayout(false);
        }
    }
}
