/*
 * Hosts one module's measurement view as an MDI child form around a uc_ModulAnsicht control.
 * Measured values, alarm strings and limit strings go unchanged to that control, and toolbar
 * buttons switch its pages. When the control reports that its graph, table or large display has
 * been shown or hidden, the form sets which edit buttons are visible and raises events that pass
 * the diagram toolbar out. Activation and deactivation raise events carrying the view toolbar and
 * its saved position. Export buttons save the graph as a picture, an XML file or a CSV file, or
 * build an Excel XML workbook from a DataSet, all through one shared SaveFileDialog; most methods
 * log exceptions to the event log instead of throwing them.
 */
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using ErrorLogging;
using NeedfulThings;
using C1.Win.C1Chart;
using EASYBUSFunctions;
using EBS20MGlobals;
using static EBS20MGlobals.EASYBUSNavigationPanel;
using static EBS20MGlobals.Globals;
using EASYBUSCommands;
using cl_ModulAnsicht;

namespace MIDModulChild
{
    public partial class MDIModulAnischt : Form
    {
        /// <summary>
        /// Set to true again at the start of the constructor and to false once the constructor
        /// ends, even after a logged exception. It is public, so callers can also change it.
        /// </summary>
        public bool b_Initializing = true;
        /// <summary>
        /// Combines this form's flag with the hosted control's flag.
        /// </summary>
        public bool Initializing
        {
            get
            {
                // Yields true only while both flags are true. For example, once the constructor
                // has cleared b_Initializing, the result is false even if the control still
                // reports that it is initializing.
                if (b_Initializing && ma_ModulAnsicht.Initializing)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Assigned from outside the form. The CSV export reads its separator, text separator, data
        /// reduction and time format options, so it must be set before that button is used.
        /// </summary>
        private cl_EBS20MSettings priv_Settings;
        /// <summary>
        /// The Property holds all the settings which a User has made.
        /// </summary>
        public EBS20MGlobals.cl_EBS20MSettings Settings
        {
            get { return priv_Settings; }
            set { priv_Settings = value; }
        }
        /// <summary>
        /// This Bool Value determines if the PCSpeaker should beep, when there is an Event
        /// </summary>
        private bool b_UsePCSpeaker = false; 

        /// <summary>
        /// Latch for UpdateValues, so the view toolbar is made visible only once, on the first
        /// value that arrives.
        /// </summary>
        private bool b_ReceivedValue = false;

        /// <summary>
        /// Starts as an empty tag, so the field holds an object before the constructor assigns the
        /// real one. The setter can still replace it with null.
        /// </summary>
        private cl_Tag priv_Tag = new cl_Tag();
        /// <summary>
        /// This Property is used to Store the Databaseinformation for the Devices, Records, Times and ModuleInformation
        /// </summary>
        public cl_Tag ModuleTag
        {
            get
            {
                // Null comes back only when null was assigned through the setter.
                if (priv_Tag != null)
                    return priv_Tag;
                else
                    return null;
            }
            set
            {
                // The field is stored first because SetFormName reads the tag back through the
                // getter. The control receives the same reference, so the form and the control
                // always work on one tag.
                priv_Tag = value;
                ma_ModulAnsicht.ModuleTag = value;
                this.SetFormName();
                this.SetForIcon();
            }
        }
        #region ActiveTabPage
        public EBS20MGlobals.Globals.Pages ActiveTabPage
        {
            get
            {
                // Pass-through. The active page is held only by the control, so reading this
                // property always reflects the control's current state.
                return ma_ModulAnsicht.ActiveTabPage;
            }
            set
            {
                ma_ModulAnsicht.ActiveTabPage = value;
            }
        }
        #endregion

        #region SetFormName
        /// <summary>
        /// Sets Name to the module's full identification. Name is also the default file name in the
        /// picture, Excel and CSV save dialogs. For example, identification "A" with module name
        /// "B" gives the caption "A - B". An empty module name gives just "A". A null tag leaves
        /// both Name and Text unchanged.
        /// </summary>
        private void SetFormName()
        {
            if (ModuleTag != null)
            {
                base.Name = ModuleTag.ModuleProperties.GetFullIdentification();
                if (ModuleTag.ModuleProperties.ModuleName != "")
                {
                    this.Text = Name + " - " + ModuleTag.ModuleProperties.ModuleName;
                }
                else
                    this.Text = Name;
            }
        }
        #endregion
        #region SetForIcon
        private void SetForIcon()
        {
        }
        #endregion

        /// <summary>
        /// When true, the constructor writes extra Information and SuccessAudit entries around
        /// initialization. With its initial value of false, those entries are skipped.
        /// </summary>
        private bool priv_EnhancedErrorLogging = false;

        private Sprache priv_SystemLanguage;
        /// <summary>
        /// This Enumeration holds the Language Setting in german or english
        /// </summary>
        public Sprache SystemLanguage
        {
            get
            {
                return priv_SystemLanguage;
            }
            set
            {
                // Only a real change reloads the toolbar texts and icons, so assigning the current
                // language again does nothing.
                if (priv_SystemLanguage != value)
                {
                    priv_SystemLanguage = value;
                    // The strip captions and icons come from the XML menu file and the icon
                    // folder, looked up by the language name that the enum's ToString yields.
                    // Reading the two path properties here also makes their backing fields
                    // absolute.
                    MenuOperations.SetToolBarMenuNames(ref ts_GraphEdit, XMLPathAndFileName, IconPathAndFileName, this.SystemLanguage.ToString());
                    MenuOperations.SetToolBarMenuNames(ref ts_MDIModulAnsichtToolBar, XMLPathAndFileName, IconPathAndFileName, this.SystemLanguage.ToString());
                    // The hosted control gets the new language after both toolbars have been
                    // relabelled.
                    ma_ModulAnsicht.Language = priv_SystemLanguage;
                }
            }
        }

        /// <summary>
        /// Lower bound in milliseconds for the control's timer interval. Any shorter computed
        /// interval is raised to this value.
        /// </summary>
        private int MinimalUpdateTime = 333;
        /* This Defaul Value ist taken from a Stoppuhrtimebase in Milliseconds */
        private int priv_i16_UpdateTime = 1;
        /// <summary>
        /// This Property is used to Set the needed Timertime for the Edit GUI , in case of a Stoppuhr the Time Base is set by the Device
        /// </summary>
        public int UpdateInterval
        {
            get
            {
                return priv_i16_UpdateTime;
            }
            set
            {
                // The multiplier is stored as given, and only the derived timer interval is
                // clamped. ModuleTag must be set first, because the next line reads its CycleTime.
                priv_i16_UpdateTime = value;
                // The interval is the module's cycle time multiplied by this value and is used as
                // milliseconds. For example, 100 × 2 = 200 is raised to 333, while 500 × 3 = 1500
                // is kept.
                int i16_TimeOutInMilliSeconds = Convert.ToInt32(ModuleTag.ModuleProperties.CycleTime * priv_i16_UpdateTime);
                if (i16_TimeOutInMilliSeconds < MinimalUpdateTime)
                    i16_TimeOutInMilliSeconds = MinimalUpdateTime;
                ma_ModulAnsicht.TimerUpdateInterval = i16_TimeOutInMilliSeconds;
            }
        }

        /// <summary>
        /// A relative default. The first read of IconPathAndFileName turns it into an absolute path
        /// under the application directory.
        /// </summary>
        private string str_IconPath = "Icons\\";
        /// <summary>
        /// This Property is used to Search the Icons in the File System
        /// If the String is not Complete, the Applications Folder is taken as Reference
        /// </summary>
        public string IconPathAndFileName
        {
            get
            {
                // Only a rooted path (C:\... on Windows, /... here) counts as absolute; anything else is prefixed with
                // the application directory. The getter stores the result, so the prefix is added
                // once and later reads return the stored absolute path.
                if (!Path.IsPathRooted(str_IconPath))
                    str_IconPath = SystemInfo.CurrentDirectory + @"\" + str_IconPath;
                return str_IconPath;
            }
            set
            {
                // The setter applies the same rule as the getter, so after any assignment the
                // field holds an absolute path.
                if (!Path.IsPathRooted(value))
                {
                    str_IconPath = SystemInfo.CurrentDirectory + @"\" + value;
                }
                else
                    str_IconPath = value;
            }
        }
        /// <summary>
        /// This Property is used to transport the XML Path and File Name
        /// </summary>
        private string str_XMLPath = @"XML\HauptMenü.XML";
        /// <summary>
        /// This Property is used to Search the XML Document in the File System
        /// If the String is not Complete, the Applications Folder is taken as Reference
        /// </summary>
        public string XMLPathAndFileName
        {
            get
            {
                // Unlike the icon path, resolving this path also pushes it into the control's
                // XMLFile. The control therefore gets the absolute menu file path on the first
                // read that resolves it; later reads return the stored value without pushing it
                // again.
                if (!Path.IsPathRooted(str_XMLPath))
                {
                    str_XMLPath = SystemInfo.CurrentDirectory + @"\" + str_XMLPath;
                    ma_ModulAnsicht.XMLFile = str_XMLPath;
                }
                return str_XMLPath;
            }
            set
            {
                // A relative value is resolved against the application directory, for example
                // "XML\a.xml" becomes the current directory + "\XML\a.xml". A rooted value is
                // stored unchanged.
                if (!Path.IsPathRooted(value))
                {
                    str_XMLPath = SystemInfo.CurrentDirectory + @"\" + value;
                }
                else
                    str_XMLPath = value;
                // The setter forwards to the control on every assignment, whether the value was
                // rooted or not.
                ma_ModulAnsicht.XMLFile = str_XMLPath;
            }
        }

        /// <summary>
        /// This Procedure is called, when the Child gets initialized
        /// </summary>
        private void InitializeComponents()
        {
            // Called once from the constructor. Each += adds another handler, so a second call
            // would make every handler run twice per event. A failure partway through leaves the
            // later handlers unsubscribed.
            try
            {
                // The toolbar must be set up before the main menu. InitializeToolBar reads the
                // path properties, which makes str_XMLPath and str_IconPath absolute, and
                // InitializeMainMenu then passes those fields directly.
                this.InitializeToolBar();
                InitializeMainMenu();
                // These three events come from the hosted control. They decide which edit buttons
                // are visible and whether the diagram toolbar is requested or released.
                ma_ModulAnsicht.evh_GrapAnzeigeVisibleChanged += new EventHandler(ModulAnsicht_evh_GrapAnzeigeVisibleChanged);
                ma_ModulAnsicht.evh_TabellenAnzeigeVisibleChanged += new EventHandler(ma_ModulAnsicht_evh_TabellenAnzeigeVisibleChanged);
                ma_ModulAnsicht.evh_GrossAnzeigeVisibleChanged += new EventHandler(ma_ModulAnsicht_evh_GrossAnzeigeVisibleChanged);
                tbb_DisplayView.Click += new EventHandler(tbb_DisplayView_Click);
                tbb_DiagrammView.Click += new EventHandler(tbb_DiagrammView_Click);
                tbb_TableView.Click += new EventHandler(tbb_TableView_Click);
                tbb_ShowGrid.Click += new EventHandler(tbb_ShowGrid_Click);
                tbb_ShowSymbols.Click += new EventHandler(tbb_ShowSymbols_Click);
                // Activation and deactivation raise evh_FormActivated and evh_FormDeactivated,
                // which carry the view toolbar and its position.
                Deactivate += new EventHandler(MDIModulAnischt_Deactivate);
                Activated += new EventHandler(MDIModulAnischt_Activated);
                this.VisibleChanged += new EventHandler(MDIModulAnischt_VisibleChanged);
                FormClosing += new FormClosingEventHandler(MDIModulAnischt_FormClosing);
                this.ResizeEnd += new EventHandler(MDIModulAnischt_ResizeEnd);
                tbb_ShowLegend.Click += new EventHandler(tbb_ShowLegend_Click);
                tbb_QuestionView.Click += new EventHandler(tbb_QuestionView_Click);
                tbb_CenterCursor.Click += new EventHandler(tbb_CenterCursor_Click);
                tbb_ExportDiagramToExcelFile.Click += new EventHandler(tbb_ExportDiagramToExcelFile_Click);
                tbb_SaveGraphToFile.Click += new EventHandler(tbb_SaveGraphToFile_Click);
                tbb_SaveGraphViewToPicture.Click += new EventHandler(tbb_SaveGraphViewToPicture_Click);
                tbb_ExportGraphViewToCSV.Click += new EventHandler(tbb_ExportGraphViewToCSV_Click);
                tbb_TachoView.Click += new EventHandler(tbb_TachoView_Click);
                // The tacho button starts hidden. No code in this form makes it visible again.
                tbb_TachoView.Visible = false;
            }
            catch (Exception RaisedException)
            {
                // StackTrace(true) at frame 0 names the current method. The line number is filled
                // in only when debug symbols are available and is 0 otherwise. The exception is
                // then logged with this assembly and swallowed, so the caller continues normally.
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Shows or hides the diagram edit buttons together. The Excel and CSV export buttons are
        /// hidden whatever the argument is.
        /// </summary>
        private void ShowGraphIcons(bool param_GraphIconsVisible)
        {
            tbb_CenterCursor.Visible = param_GraphIconsVisible;
            tbb_ExportDiagramToExcelFile.Visible = false;
            tbb_ExportGraphViewToCSV.Visible = false;
            tbb_SaveGraphToFile.Visible = param_GraphIconsVisible;
            tbb_SaveGraphViewToPicture.Visible = param_GraphIconsVisible;
            tbb_ShowGrid.Visible = param_GraphIconsVisible;
            tbb_ShowLegend.Visible = param_GraphIconsVisible;
            tbb_ShowSymbols.Visible = param_GraphIconsVisible;
        }

        /// <summary>
        /// Only the CSV export button follows the argument, and every other graph button is hidden.
        /// ShowTableIcons(false) therefore hides every button in ts_GraphEdit and leaves only its
        /// separator.
        /// </summary>
        private void ShowTableIcons(bool param_GraphIconsVisible)
        {
            tbb_CenterCursor.Visible = false;
            tbb_ExportDiagramToExcelFile.Visible = false;
            tbb_ExportGraphViewToCSV.Visible = param_GraphIconsVisible;
            tbb_SaveGraphToFile.Visible = false;
            tbb_SaveGraphViewToPicture.Visible = false;
            tbb_ShowGrid.Visible = false;
            tbb_ShowLegend.Visible = false;
            tbb_ShowSymbols.Visible = false;
        }

        /// <summary>
        /// Expects sender to be an object[] holding the table at index 0. Any other sender turns
        /// the cast into null, the Visible read then throws, and the exception is caught and
        /// logged.
        /// </summary>
        void ma_ModulAnsicht_evh_TabellenAnzeigeVisibleChanged(object sender, EventArgs e)
        {
            try
            {
                TabellenAnzeige t = (sender as object[])[0] as TabellenAnzeige;
                if (t.Visible)
                {
                    // The order matters because both calls set the CSV button.
                    // ShowGraphIcons(false) hides it, and ShowTableIcons(true), running later,
                    // shows it again.
                    this.ShowGraphIcons(false);
                    this.ShowTableIcons(true);
                    String str_Measurment;
                    // Builds the caption "kind [unit]" in the current language. For example, kind
                    // K and unit U give "K [U]".
                    str_Measurment = EASYBUSFunctions.Functions.GetMeasurmentString(priv_Tag.ModuleProperties.AnzeigeMessArt, priv_SystemLanguage);
                    str_Measurment += " [" + EASYBUSFunctions.Functions.GetUnitString(priv_Tag.ModuleProperties.AnzeigeMessEinheit, priv_SystemLanguage) + "]";
                    // Payload order is edit strip, caption, saved strip position, tag, measurement
                    // caption and this form, so a receiver can tell which child made the request.
                    NeedfulThings.Functions.RaiseEvent(evh_ShowDiagramMenu, new Object[] { ts_GraphEdit, this.Text, pt_GraphEditLocation, priv_Tag, str_Measurment, this });
                }
                else
                {
                    this.ShowTableIcons(false);
                    // The hide payload keeps the same first slots but puts null in the caption
                    // slot and carries no tag or measurement.
                    NeedfulThings.Functions.RaiseEvent(evh_HideDiagramMenu, new Object[] { ts_GraphEdit, null, pt_GraphEditLocation, this });
                }
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// Mirrors the table handler for the graph page, again with an object[] sender holding the
        /// graph at index 0.
        /// </summary>
        void ModulAnsicht_evh_GrapAnzeigeVisibleChanged(object sender, EventArgs e)
        {
            try
            {
                GraphAnzeige g = (sender as object[])[0] as GraphAnzeige;
                if (g.Visible)
                {
                    // ShowTableIcons(false) runs first and hides the CSV button, and
                    // ShowGraphIcons(true) keeps it hidden, so the graph page never shows CSV
                    // export.
                    this.ShowTableIcons(false);
                    this.ShowGraphIcons(true);
                    String str_Measurment;
                    str_Measurment = EASYBUSFunctions.Functions.GetMeasurmentString(priv_Tag.ModuleProperties.AnzeigeMessArt, priv_SystemLanguage);
                    str_Measurment += " [" + EASYBUSFunctions.Functions.GetUnitString(priv_Tag.ModuleProperties.AnzeigeMessEinheit, priv_SystemLanguage) + "]";
                    NeedfulThings.Functions.RaiseEvent(evh_ShowDiagramMenu, new Object[] { ts_GraphEdit, this.Text, pt_GraphEditLocation, priv_Tag, str_Measurment, this });
                }
                else
                {
                    // Hiding the graph hides its buttons but leaves the CSV button as the last
                    // call left it.
                    this.ShowGraphIcons(false);
                    NeedfulThings.Functions.RaiseEvent(evh_HideDiagramMenu, new Object[] { ts_GraphEdit, null, pt_GraphEditLocation, this });
                }
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// Any visibility change of the large display, shown or hidden, ends with the graph buttons
        /// hidden and a request to hide the diagram toolbar. When it is shown, the CSV button is
        /// hidden as well.
        /// </summary>
        void ma_ModulAnsicht_evh_GrossAnzeigeVisibleChanged(object sender, EventArgs e)
        {
            try
            {
                GrossAnzeige g = (sender as object[])[0] as GrossAnzeige;
                if (g.Visible)
                {
                    this.ShowTableIcons(false);
                    this.ShowGraphIcons(false);
                }
                this.ShowGraphIcons(false);
                NeedfulThings.Functions.RaiseEvent(evh_HideDiagramMenu, new Object[] { ts_GraphEdit, null, pt_GraphEditLocation, this });
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// This procedure Initializes the MainMenu
        /// </summary>
        private void InitializeMainMenu()
        {
            try
            {
                string str_Error;
                // Uses the raw path fields, which are already absolute when InitializeToolBar has
                // run before this method, as the constructor's call order ensures.
                MenuOperations.SetMainMenuNames(ref ms_MDIModulAnsichtMainMenu, this.str_XMLPath, this.str_IconPath, this.SystemLanguage.ToString(), out str_Error);
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }
        private void InitializeToolBar()
        {
            try
            {
                // Passing the properties instead of the fields resolves both paths to absolute
                // form and hands the XML path to the control before either strip is labelled.
                MenuOperations.SetToolBarMenuNames(ref ts_MDIModulAnsichtToolBar, this.XMLPathAndFileName,this.IconPathAndFileName, this.SystemLanguage.ToString());
                // The raw fields are already absolute here, because evaluating the arguments on
                // the previous line ran both path getters.
                MenuOperations.SetToolBarMenuNames(ref ts_GraphEdit, this.str_XMLPath, this.str_IconPath, this.SystemLanguage.ToString());
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// This Procedure is Called, when the event enters of the class that initialized 
        /// this instance of the childwindow
        /// </summary>
        /// <param name="MeasuredValue"></param>
        public void UpdateValues(cl_MeasuredValues MeasuredValue)
        {
            try
            {
                TimeSpan TimeConsumingOnCPU = Process.GetCurrentProcess().TotalProcessorTime;
                int i32_countThreads = Process.GetCurrentProcess().Threads.Count;
                bool b_Responding = Process.GetCurrentProcess().Responding;
                // Only values whose module index and record index both match this form's tag reach
                // the control. For example, a tag with module 3 and record 7 takes a value (3, 7)
                // and ignores (3, 8).
                if (MeasuredValue.ModulIndex == priv_Tag.ModuleProperties.ModuleIndexInDatabase &&
                    MeasuredValue.AufzeichnungsIndex == priv_Tag.ModuleProperties.AufzeichnungsIndexInDatabase)
                {
                    if (ma_ModulAnsicht != null) ma_ModulAnsicht.UpdateMeasuringValue(MeasuredValue);
                }
                // The first call makes the view toolbar visible whether or not its value matched
                // the filter. The flag stops later calls from setting it again.
                if (!b_ReceivedValue)
                {
                    b_ReceivedValue = true;
                    ts_MDIModulAnsichtToolBar.Visible = true;
                }
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// This Event notifies the MainForm.cs that the second must ask
        /// the Display for the Measuring Value
        /// </summary>
        public event EventHandler evh_ReadMeasuringValue;
        /// <summary>
        /// This Procedure is Called, when the event enters of the class that initialized 
        /// this instance of the childwindow
        /// </summary>
        /// <param name="param_str_AnzeigeWert"></param>
        public void SetActualValue(string param_str_AnzeigeWert)
        {
            try
            {
                // Pass-through to the control. An exception from the control is logged here
                // instead of reaching the caller.
                ma_ModulAnsicht.SetActualValue(param_str_AnzeigeWert);
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// Same pattern as SetActualValue: the alarm string goes unchanged to the control, and
        /// failures are only logged.
        /// </summary>
        public void SetMinAlarm(string param_str_MinAlarm)
        {
            try
            {
                ma_ModulAnsicht.SetMinAlarm(param_str_MinAlarm);
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }

        }

        public void SetMaxAlarm(string param_str_MaxAlarm)
        {
            try
            {
                ma_ModulAnsicht.SetMaxAlarm(param_str_MaxAlarm);
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }

        }

        /// <summary>
        /// The limit setters below follow the same pattern and pass the string through unchanged.
        /// </summary>
        public void SetMinValue(string param_str_MinValue)
        {
            try
            {
                ma_ModulAnsicht.SetMinValue(param_str_MinValue);
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }

        }

        public void SetMaxValue(string param_str_MaxValue)
        {
            try
            {
                ma_ModulAnsicht.SetMaxValue(param_str_MaxValue);
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }

        }
        /// <summary>
        /// The unit string is forwarded as given, so any formatting of it is up to the control.
        /// </summary>
        public void SetDisplayUnit(string param_str_DisplayUnit)
        {
            try
            {
                ma_ModulAnsicht.SetDisplayUnit(param_str_DisplayUnit);
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }


        #region The Constructor Of this class
        public MDIModulAnischt(cl_Tag param_ModuleTag, String instrDataBaseName)
        {
            // Marks the form as initializing before any control exists. The flag is cleared at the
            // end of the constructor.
            b_Initializing = true;
            if (priv_EnhancedErrorLogging) EventLogging.WriteEventLog("MDIModulAnischt() Initializing...", Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
            try
            {
                // Only InitializeComponent and the tag assignment are timed. For example, a 250 ms
                // span is logged as "Time was:250 mSec" with type SuccessAudit.
                DateTime CurrentTime = DateTime.UtcNow;
                #region InitializeComponents
                // Must run first. It creates ma_ModulAnsicht, passing the database name into the
                // control's constructor, and later lines and the tag setter use that control.
                this.InitializeComponent(instrDataBaseName);
                // A null tag keeps the empty default tag from the field initializer. The ModuleTag
                // setter already hands the tag to the control, and the second assignment repeats
                // the same reference.
                if (param_ModuleTag != null) { this.ModuleTag = param_ModuleTag; ma_ModulAnsicht.ModuleTag = param_ModuleTag; }
                TimeSpan UsedTime = DateTime.UtcNow - CurrentTime;
                StackTrace myStackTrace = new StackTrace(true);
                // Unlike the catch blocks, this trace also records the source file name of frame
                // 0.
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + myStackTrace.GetFrame(0).GetFileName() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " Time was:" + UsedTime.TotalMilliseconds.ToString() + " mSec\n", Assembly.GetExecutingAssembly(), EventLogEntryType.SuccessAudit);
                // Wires all handlers once the controls exist. SetFormName and SetForIcon then run
                // again, whether or not a tag was passed.
                this.InitializeComponents();
                SetFormName();
                SetForIcon();
                if (priv_EnhancedErrorLogging) EventLogging.WriteEventLog("MDIModulAnischt() Initializing finished...", Assembly.GetExecutingAssembly(), EventLogEntryType.SuccessAudit);
                #endregion
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
            // Reached also after a logged exception, so Initializing can report false even when
            // construction failed.
            b_Initializing = false;
        }
        #endregion

        private void MDIModulAnischt_ResizeEnd(object sender, EventArgs e)
        {
            // Layout is recalculated only when the user finishes resizing, not on every
            // intermediate size.
            ResizeComponent();
        }

        /// <summary>
        /// Public so other code can trigger the same panel layout as a finished resize.
        /// </summary>
        public void ResizeComponent()
        {
            this.ma_ModulAnsicht.ResizePanels();
        }

        private void MDIModulAnischt_Activated(object sender, EventArgs e)
        {
            SystemLanguage = priv_SystemLanguage;
            // Payload order is view toolbar, tag and saved toolbar position. The position is the
            // one captured at the last deactivation, or (0,0) before the first one.
            NeedfulThings.Functions.RaiseEvent(evh_FormActivated, new Object[] { ts_MDIModulAnsichtToolBar, ModuleTag, pt_ModulAnsichtToolBarLocation });
            // Requests the diagram toolbar only when the Diagramm or Table page is active, here
            // with an empty measurement caption. Other pages raise no request on activation.
            if (ma_ModulAnsicht.ActiveTabPage == Pages.Diagramm)
                NeedfulThings.Functions.RaiseEvent(evh_ShowDiagramMenu, new Object[] { ts_GraphEdit, this.Text, pt_GraphEditLocation, priv_Tag, "", this });
            else if (ma_ModulAnsicht.ActiveTabPage == Pages.Table)
                NeedfulThings.Functions.RaiseEvent(evh_ShowDiagramMenu, new Object[] { ts_GraphEdit, this.Text, pt_GraphEditLocation, priv_Tag, "", this });
            // The control learns that its window is active only after the toolbar events have been
            // raised.
            ma_ModulAnsicht.MDIChildWindowsIsAcitvated = true;
        }
        public event EventHandler evh_FormActivated;
        public event EventHandler evh_FormDeactivated;
        public event EventHandler evh_ShowDiagramMenu;
        public event EventHandler evh_HideDiagramMenu;

        /// <summary>
        /// Exposes the positions captured by RemoveToolStripMenues, which are (0,0) until the form
        /// has been deactivated or closed once.
        /// </summary>
        public Point GraphEditLocation { get { return pt_GraphEditLocation; } }
        public Point ModulAnsichtToolBarLocation { get { return pt_ModulAnsichtToolBarLocation; } }

        private Point pt_GraphEditLocation;
        private Point pt_ModulAnsichtToolBarLocation;

        private void RemoveToolStripMenues()
        {
            try
            {
                // The positions are read before the events are raised, so they record where the
                // strips were when this form gave them up.
                pt_GraphEditLocation = ts_GraphEdit.Location;
                pt_ModulAnsichtToolBarLocation = ts_MDIModulAnsichtToolBar.Location;
                // The deactivation payload holds the view toolbar, its position and this form.
                NeedfulThings.Functions.RaiseEvent(evh_FormDeactivated, new Object[] { ts_MDIModulAnsichtToolBar, pt_ModulAnsichtToolBarLocation, this });
                // This hide payload holds the strip, its position and this form, without the
                // caption slot used by the visibility handlers.
                NeedfulThings.Functions.RaiseEvent(evh_HideDiagramMenu, new Object[] { ts_GraphEdit, pt_GraphEditLocation, this });
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }

        private void MDIModulAnischt_Deactivate(object sender, EventArgs e)
        {
            try
            {
                // The toolbars are released before the control is told that its window is
                // inactive.
                RemoveToolStripMenues();
                if (ma_ModulAnsicht != null) ma_ModulAnsicht.MDIChildWindowsIsAcitvated = false;
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }

        private void MDIModulAnischt_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Cancel is cleared for every close reason, so the MDI parent and the application
                // can close. The toolbars and the control are released here only for a user close.
                e.Cancel = false;
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = false;
                    // The order is: release the strips, remove the control's event subscriptions,
                    // then dispose the control. After this, the field still refers to the disposed
                    // control.
                    RemoveToolStripMenues();
                    ma_ModulAnsicht.UnregisterEvents();
                    ma_ModulAnsicht.Dispose();
                }
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }

        void tbb_DiagrammView_Click(object sender, EventArgs e)
        {
            // Only the page is switched here. The control's visibility events then update the edit
            // buttons through the handlers above.
            ma_ModulAnsicht.SetTabPage(Pages.Diagramm);
        }

        void tbb_DisplayView_Click(object sender, EventArgs e)
        {
            ma_ModulAnsicht.SetTabPage(Pages.Display);
        }

        void tbb_TableView_Click(object sender, EventArgs e)
        {
            // The table and tacho page switches make the error button visible. The other switches
            // leave its visibility as it is.
            ma_ModulAnsicht.SetTabPage(Pages.Table);
            tbb_ErrorView.Visible = true;
        }

        void tbb_TachoView_Click(object sender, EventArgs e)
        {
            ma_ModulAnsicht.SetTabPage(Pages.Chart);
            tbb_ErrorView.Visible = true;
        }

        void tbb_QuestionView_Click(object sender, EventArgs e)
        {
        }

        void MDIModulAnischt_VisibleChanged(object sender, EventArgs e)
        {
            // Panels are laid out again whenever the form is shown or hidden.
            ma_ModulAnsicht.ResizePanels();
        }


        void toolStripButton4_Click(object sender, EventArgs e)
        {
            ma_ModulAnsicht.IncreaseLabel();
        }


        void toolStripButton5_Click(object sender, EventArgs e)
        {
            ma_ModulAnsicht.DisplayMeasuringValueOnly();
        }

        public void ShowPanel()
        {
            // Shows the form itself, not a panel of the control.
            this.Visible = true;
        }

        public void HidePanel()
        {
            this.Visible = false;
        }

        public void IncreaseLabelSize()
        {
            // Public counterpart of toolStripButton4_Click, with the same effect on the control.
            ma_ModulAnsicht.IncreaseLabel();
        }

        void tbb_ShowGrid_Click(object sender, EventArgs e)
        {
            // Toggles the gridlines and passes the current symbol state unchanged, so only one
            // setting changes. For example, grid on with symbols off becomes (false, false).
            this.ma_ModulAnsicht.ChangeDiagrammStyle(!this.ma_ModulAnsicht.ShowGridlines, this.ma_ModulAnsicht.ShowSymbols);
        }

        void tbb_ShowSymbols_Click(object sender, EventArgs e)
        {
            // Toggles symbols and keeps the gridline state, mirroring the grid button.
            this.ma_ModulAnsicht.ChangeDiagrammStyle(this.ma_ModulAnsicht.ShowGridlines, !this.ma_ModulAnsicht.ShowSymbols);
        }

        void tbb_CenterCursor_Click(object sender, EventArgs e)
        {
            this.ma_ModulAnsicht.AddAndCenterCursor();
        }

        void tbb_SaveGraphViewToPicture_Click(object sender, EventArgs e)
        {
            // Seven filter entries. SaveFileDialog.FilterIndex counts them from 1, and the switch
            // below uses the same numbering.
            string filter = "Bitmap (*.BMP)|*.BMP"
                                + "|Extended Metafile (*.EMF)|*.EMF"
                                + "|Graphics Interchange (*.GIF)|*.GIF"
                                + "|Joint Photographics Expert Group (*.JPG)|*.JPG"
                                + "|W3C Portable Network Graphics (*.PNG)|*.PNG"
                                + "|Tag Image File (*.TIF)|*.TIF"
                                + "|Windows Metafile (*.WMF)|*.WMF";
            string FileEnding = "";
            SaveFileDialog.SupportMultiDottedExtensions = true;
            SaveFileDialog.Filter = filter;
            // Index 6 preselects the TIF entry when the dialog opens.
            SaveFileDialog.FilterIndex = 6;
            // Defaults to the form's Name, the module identification set by SetFormName.
            SaveFileDialog.FileName = Name.ToString();
            DialogResult result = SaveFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                // PNG is preset, and the default branch also uses PNG for any index outside 1 to
                // 7.
                System.Drawing.Imaging.ImageFormat imageFormat = System.Drawing.Imaging.ImageFormat.Png;
                string fileName = SaveFileDialog.FileName;
                switch (SaveFileDialog.FilterIndex)
                {
                    case 1:
                        imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                        FileEnding = ".BMP";
                        break;
                    case 2:
                        imageFormat = System.Drawing.Imaging.ImageFormat.Emf;
                        FileEnding = ".EMF";
                        break;
                    case 3:
                        imageFormat = System.Drawing.Imaging.ImageFormat.Gif;
                        FileEnding = ".GIF";
                        break;
                    case 4:
                        imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                        FileEnding = ".JPG";
                        break;
                    case 5:
                        imageFormat = System.Drawing.Imaging.ImageFormat.Png;
                        FileEnding = ".PNG";
                        break;
                    case 6:
                        imageFormat = System.Drawing.Imaging.ImageFormat.Tiff;
                        FileEnding = ".TIF";
                        break;
                    case 7:
                        imageFormat = System.Drawing.Imaging.ImageFormat.Wmf;
                        FileEnding = ".WMF";
                        break;
                    default:
                        imageFormat = System.Drawing.Imaging.ImageFormat.Png;
                        FileEnding = ".PNG";
                        break;
                }
                // A case-sensitive substring test anywhere in the path. For example, "chart" with
                // index 5 becomes "chart.PNG", while "chart.PNG" is left as it is.
                if (!fileName.Contains(FileEnding))
                    fileName += FileEnding;
                this.ma_ModulAnsicht.SaveGraphViewAsPicture(fileName, imageFormat);
            }
        }

        void tbb_SaveGraphToFile_Click(object sender, EventArgs e)
        {
            // Only the filter is set here. FilterIndex and FileName keep whatever the last use of
            // the shared dialog left.
            string filter = "XML-Datei (*.XML)|*.XML";
            SaveFileDialog.Filter = filter;
            DialogResult result = SaveFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                string fileName = SaveFileDialog.FileName;
                // The chosen name is passed as it is. No extension is appended here, unlike in the
                // picture export.
                this.ma_ModulAnsicht.SaveGraphToFile(fileName);
            }
        }

        void tbb_ExportDiagramToExcelFile_Click(object sender, EventArgs e)
        {
            // Subscribes the workbook builder before raising the data-set request. The builder
            // removes itself when it runs, so each subscription leads to at most one build.
            evh_DataSourceTableUpdated += new EventHandler(_evh_BuildExcelTable);
            NeedfulThings.Functions.RaiseEvent(evh_UpdateDataSetForTableView, new Object[] { this, ModuleTag.ModuleProperties.ModuleIndexInDatabase, ModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase });
        }
        
        /// <summary>
        /// This Event is called to inform the main Application to update the Dataset for Tableview
        /// </summary>
        public event EventHandler evh_UpdateDataSetForTableView;
        private event EventHandler evh_DataSourceTableUpdated;
        /// <summary>
        /// This Event is called by the main Application, when the Dataset is refreshed
        /// </summary>
        private void MA_ModulAnsicht_evh_UpdateDataSetForTableView(object sender, EventArgs e)
        {
            // Raises the same request as the Excel button, with this form, the module index and
            // the record index.
            NeedfulThings.Functions.RaiseEvent(evh_UpdateDataSetForTableView, new Object[] { this, ModuleTag.ModuleProperties.ModuleIndexInDatabase, ModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase });
        }
        private void _evh_BuildExcelTable(object sender, EventArgs e)
        {
            // Unsubscribes first, so this builder runs once per subscription. A new delegate for
            // the same instance and method counts as equal, which is why the removal works.
            evh_DataSourceTableUpdated -= new EventHandler(_evh_BuildExcelTable);
            // Expects sender to be an object[] with the DataSet at index 0. Only the first table
            // of that DataSet is exported.
            object[] DataSource = (object[])sender;
            DataSet DataSet = (DataSet)DataSource[0];
            DataTable Tabelle = DataSet.Tables[0];
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.ConformanceLevel = ConformanceLevel.Document;
            writerSettings.NewLineChars = "\r\n";
            writerSettings.IndentChars = "\t";
            writerSettings.Indent = true;
            writerSettings.Encoding = System.Text.Encoding.UTF8;
            // The workbook is written to the file the user chooses in the save dialog.
            SaveFileDialog.Filter = "XML-Datei (*.XML)|*.XML";
            SaveFileDialog.FilterIndex = 1;
            SaveFileDialog.FileName = Name.ToString();
            if (SaveFileDialog.ShowDialog() != DialogResult.OK)
                return;
            // XmlTextWriter opens the chosen path for writing, and an existing file there is
            // overwritten. Exceptions in this method are not caught.
            XmlTextWriter XMLFile = new XmlTextWriter(SaveFileDialog.FileName, System.Text.Encoding.UTF8);
            XMLFile.Formatting = System.Xml.Formatting.Indented;
            XMLFile.Indentation = 1;
            XMLFile.IndentChar = '\t';
            XMLFile.WriteStartDocument();

            // The mso-application processing instruction marks the file as Excel spreadsheet XML,
            // which lets Windows open it with Excel.
            XMLFile.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");

            // Root Workbook element. The default namespace and the ss, x and o prefixes declared
            // here are used by the elements and attributes written below.
            XMLFile.WriteStartElement("Workbook");

            XMLFile.WriteAttributeString("xmlns", "c", null, "urn:schemas-microsoft-com:office:component:spreadsheet");
            XMLFile.WriteAttributeString("xmlns", "html", null, "http://www.w3.org/TR/REC-html40");
            XMLFile.WriteAttributeString("xmlns", "o", null, "urn:schemas-microsoft-com:office:office");
            XMLFile.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            XMLFile.WriteAttributeString("xmlns", "urn:schemas-microsoft-com:office:spreadsheet");
            XMLFile.WriteAttributeString("xmlns", "x2", null, "http://schemas.microsoft.com/office/excel/2003/xml");
            XMLFile.WriteAttributeString("xmlns", "ss", null, "urn:schemas-microsoft-com:office:spreadsheet");
            XMLFile.WriteAttributeString("xmlns", "x", null, "urn:schemas-microsoft-com:office:excel");

            // Document settings with a small colour palette of two indexed entries.
            XMLFile.WriteStartElement("OfficeDocumentSettings");

            XMLFile.WriteAttributeString("xmlns", "urn:schemas-microsoft-com:office:office");

            XMLFile.WriteStartElement("Colors");

            XMLFile.WriteStartElement("Color");

            XMLFile.WriteElementString("Index", "3");
            XMLFile.WriteElementString("RGB", "#c0c0c0");
            XMLFile.WriteEndElement();

            XMLFile.WriteStartElement("Color");

            XMLFile.WriteElementString("Index", "4");
            XMLFile.WriteElementString("RGB", "#ff0000");
            XMLFile.WriteEndElement();
            XMLFile.WriteEndElement();
            XMLFile.WriteEndElement();
            // Fixed window and protection settings for the workbook.
            XMLFile.WriteStartElement("ExcelWorkbook");

            XMLFile.WriteAttributeString("xmlns", "urn:schemas-microsoft-com:office:excel");
            XMLFile.WriteElementString("WindowHeight", "9000");
            XMLFile.WriteElementString("WindowWidth", "13860");
            XMLFile.WriteElementString("WindowTopX", "240");
            XMLFile.WriteElementString("WindowTopY", "75");
            XMLFile.WriteElementString("ProtectStructure", "False");
            XMLFile.WriteElementString("ProtectWindows", "False");

            XMLFile.WriteEndElement();

            // Style definitions. Cells written below refer to "ce1" for dates and "ce2" for
            // numbers, and the table uses "ta1".
            XMLFile.WriteStartElement("Styles");

            XMLFile.WriteStartElement("Style");

            XMLFile.WriteAttributeString("ss", "ID", null, "Default");
            XMLFile.WriteAttributeString("ss", "Name", null, "Default");
            XMLFile.WriteEndElement();

            XMLFile.WriteStartElement("Style");

            XMLFile.WriteAttributeString("ss", "ID", null, "Result");
            XMLFile.WriteAttributeString("ss", "Name", null, "Result");

            XMLFile.WriteStartElement("Font");

            XMLFile.WriteAttributeString("ss", "Bold", null, "1");
            XMLFile.WriteAttributeString("ss", "Italic", null, "1");
            XMLFile.WriteAttributeString("ss", "Underline", null, "Single");
            XMLFile.WriteEndElement();

            XMLFile.WriteStartElement("NumberFormat");

            XMLFile.WriteAttributeString("ss", "Format", null, "Fixed");
            XMLFile.WriteEndElement();

            XMLFile.WriteEndElement();

            XMLFile.WriteStartElement("Style");

            XMLFile.WriteAttributeString("ss", "ID", null, "Result2");
            XMLFile.WriteAttributeString("ss", "Name", null, "Result2");


            XMLFile.WriteStartElement("Font");

            XMLFile.WriteAttributeString("ss", "Bold", null, "1");
            XMLFile.WriteAttributeString("ss", "Italic", null, "1");
            XMLFile.WriteAttributeString("ss", "Underline", null, "Single");
            XMLFile.WriteEndElement();

            XMLFile.WriteStartElement("NumberFormat");

            XMLFile.WriteAttributeString("ss", "Format", null, "General");
            XMLFile.WriteEndElement();

            XMLFile.WriteEndElement();

            XMLFile.WriteStartElement("Style");

            XMLFile.WriteAttributeString("ss", "ID", null, "Heading");
            XMLFile.WriteAttributeString("ss", "Name", null, "Heading");


            XMLFile.WriteStartElement("Alignment");

            XMLFile.WriteAttributeString("ss", "Horizontal", null, "Center");
            XMLFile.WriteEndElement();

            XMLFile.WriteStartElement("Font");

            XMLFile.WriteAttributeString("ss", "Bold", null, "1");
            XMLFile.WriteAttributeString("ss", "Italic", null, "1");
            XMLFile.WriteAttributeString("ss", "Size", null, "16");
            XMLFile.WriteEndElement();

            XMLFile.WriteEndElement();

            XMLFile.WriteStartElement("Style");

            XMLFile.WriteAttributeString("ss", "ID", null, "Heading1");
            XMLFile.WriteAttributeString("ss", "Name", null, "Heading1");


            XMLFile.WriteStartElement("Alignment");

            XMLFile.WriteAttributeString("ss", "Horizontal", null, "Center");
            XMLFile.WriteAttributeString("ss", "Rotate", null, "90");
            XMLFile.WriteEndElement();

            XMLFile.WriteStartElement("Font");

            XMLFile.WriteAttributeString("ss", "Bold", null, "1");
            XMLFile.WriteAttributeString("ss", "Italic", null, "1");
            XMLFile.WriteAttributeString("ss", "Size", null, "16");
            XMLFile.WriteEndElement();

            XMLFile.WriteEndElement();
            XMLFile.WriteStartElement("Style");

            XMLFile.WriteAttributeString("ss", "ID", null, "co1");
            XMLFile.WriteEndElement();


            XMLFile.WriteStartElement("Style");

            XMLFile.WriteAttributeString("ss", "ID", null, "co2");
            XMLFile.WriteEndElement();


            XMLFile.WriteStartElement("Style");

            XMLFile.WriteAttributeString("ss", "ID", null, "ta1");
            XMLFile.WriteEndElement();

            XMLFile.WriteStartElement("Style");

            XMLFile.WriteAttributeString("ss", "ID", null, "ce1");



            // "ce1" gives date cells the General Date number format.
            XMLFile.WriteStartElement("NumberFormat");

            XMLFile.WriteAttributeString("ss", "Format", null, "General Date");
            XMLFile.WriteEndElement();

            XMLFile.WriteEndElement();

            XMLFile.WriteStartElement("Style");

            XMLFile.WriteAttributeString("ss", "ID", null, "ce2");

            // "ce2" gives number cells the General format.
            XMLFile.WriteStartElement("NumberFormat");

            XMLFile.WriteAttributeString("ss", "Format", null, "General");
            XMLFile.WriteEndElement();

            XMLFile.WriteEndElement();

            XMLFile.WriteEndElement();

            XMLFile.WriteStartElement("ss:Worksheet");

            // The worksheet is named after the exported DataTable.
            XMLFile.WriteAttributeString("ss", "Name", null, Tabelle.TableName.ToString());

            XMLFile.WriteStartElement("Table");

            XMLFile.WriteAttributeString("ss", "StyleID", null, "ta1");


            // Only the first two columns get fixed widths, and any further columns use Excel's
            // default width.
            XMLFile.WriteStartElement("Column");

            XMLFile.WriteAttributeString("ss", "Width", null, "142");

            XMLFile.WriteEndElement();


            XMLFile.WriteStartElement("Column");

            XMLFile.WriteAttributeString("ss", "Width", null, "120");
            XMLFile.WriteEndElement();

            // Header row with a fixed height of 13 and auto-fit turned off. It holds one String
            // cell per DataTable column, in column order.
            XMLFile.WriteStartElement("Row");

            XMLFile.WriteAttributeString("ss", "Height", null, "13");
            XMLFile.WriteAttributeString("ss", "AutoFitHeight", null, "0");

            foreach (DataColumn Spalte in Tabelle.Columns)
            {
                XMLFile.WriteStartElement("Cell");


                XMLFile.WriteStartElement("Data");

                XMLFile.WriteAttributeString("ss", "Type", null, "String");

                XMLFile.WriteValue(Spalte.ColumnName.ToString());
                XMLFile.WriteEndElement();
                XMLFile.WriteEndElement();
            }

            XMLFile.WriteEndElement();

            // One Row per DataRow, with its cells in the same column order as the header.
            foreach (DataRow Zeile in Tabelle.Rows)
            {
                XMLFile.WriteStartElement("Row");

                XMLFile.WriteAttributeString("ss", "Height", null, "13");
                foreach (DataColumn Spalte in Tabelle.Columns)
                {
                    // Only DateTime and Double values produce a cell with data. Any other value,
                    // including DBNull, writes an empty Cell, so later cells keep their columns.
                    if (Zeile[Spalte.ColumnName.ToString()].GetType().FullName == "System.DateTime")
                    {
                        // Unboxed directly because the runtime type was just checked to be
                        // DateTime.
                        DateTime dt_Datum = (DateTime)Zeile[Spalte.ColumnName];
                        XMLFile.WriteStartElement("Cell");

                        XMLFile.WriteAttributeString("ss", "StyleID", null, "ce1");
                        XMLFile.WriteStartElement("Data");





                        // The type name comes from the runtime type, which in this branch is
                        // "DateTime", the data type name that SpreadsheetML uses for dates.
                        XMLFile.WriteAttributeString("ss", "Type", null, Zeile[Spalte.ColumnName.ToString()].GetType().Name);
                        // Writes year-month-day, a "T", then the time with three fractional second
                        // digits, the text form SpreadsheetML expects for DateTime data.
                        XMLFile.WriteValue(dt_Datum.ToString("yyyy-MM-ddTHH:mm:ss.fff"));


                        XMLFile.WriteEndElement();
                        XMLFile.WriteEndElement();
                    }
                    else if (Zeile[Spalte.ColumnName.ToString()].GetType().FullName == "System.Double")
                    {
                        // Converted from the boxed Double so it can be formatted with the current
                        // culture.
                        Double Wert = Convert.ToDouble(Zeile[Spalte.ColumnName.ToString()]);

                        XMLFile.WriteStartElement("Cell");

                        XMLFile.WriteAttributeString("ss", "StyleID", null, "ce2");
                        XMLFile.WriteStartElement("Data");



                        XMLFile.WriteAttributeString("ss", "Type", null, "Number");
                        // ToString uses the current culture, and the comma is then swapped for a
                        // dot. For example, "12,5" under a comma culture becomes "12.5".
                        XMLFile.WriteValue(Wert.ToString().Replace(",", "."));


                        XMLFile.WriteEndElement();
                        XMLFile.WriteEndElement();
                    }
                    else
                    {
                        // An empty Cell keeps the position, so the next cell still lines up with
                        // its header column.
                        XMLFile.WriteStartElement("Cell");
                        XMLFile.WriteEndElement();
                    }
                }
                XMLFile.WriteEndElement();
            }
            XMLFile.WriteEndElement();

            // WorksheetOptions is written inside the still open Worksheet. Close then ends the
            // Worksheet and Workbook elements left open.
            XMLFile.WriteStartElement("x:WorksheetOptions");
            XMLFile.WriteEndElement();
            XMLFile.Flush();
            // Close also closes the underlying file stream.
            XMLFile.Close();
        }

        void tbb_ExportGraphViewToCSV_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog.Filter = @"Comma Seperated Values (*.CSV)|*.CSV";
                SaveFileDialog.FilterIndex = 1;
                SaveFileDialog.FileName = Name.ToString();
                DialogResult result = SaveFileDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // Keeps the last three characters of the chosen path. For example, "run.csv"
                    // gives "csv", which is accepted case-insensitively, while "run.txt" writes
                    // nothing.
                    string ExportType = SaveFileDialog.FileName.Remove(0, SaveFileDialog.FileName.Length - 3);
                    if (string.Equals(ExportType, "CSV", StringComparison.OrdinalIgnoreCase))
                    {
                        // The converter takes its language and menu file from this form, so its
                        // texts match the form's current language.
                        GraphAnzeige.ExportGraphDataToCSV ConverterForGraphData = new GraphAnzeige.ExportGraphDataToCSV();
                        ConverterForGraphData.SystemLanguage = SystemLanguage;
                        ConverterForGraphData.XMLPathAndFileName = this.XMLPathAndFileName;
                        Object DataSet;
                        // The control hands out its DataSet as an object, and the cast on the next
                        // line expects a DataSet.
                        ma_ModulAnsicht.GetDataSet(out DataSet);
                        // Needs Settings and ModuleTag to be set. A null in either throws, and the
                        // exception is caught and logged below.
                        ConverterForGraphData.StartProgressInBackground((DataSet)DataSet, SaveFileDialog.FileName, Settings.CSV.SeperatorString, Settings.CSV.TextSeperator, Settings.CSV.DataReduction, ModuleTag.ModuleProperties.AnzeigeDecimalPointPosition, SystemLanguage, ModuleTag, Settings.CSV.UseWindowsTimeFormat);
                    }
                }
            }
            catch (Exception RaisedException)
            {
                StackTrace myStackTrace = new StackTrace(true);
                String str_Tracer = "Function: " + myStackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + myStackTrace.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(str_Tracer + " failed...\n", Assembly.GetExecutingAssembly(), RaisedException, EventLogEntryType.Error);
            }
        }

        void tbb_ShowLegend_Click(object sender, EventArgs e)
        {
            // Toggles the legend based on what the control reports as currently visible.
            ma_ModulAnsicht.ShowLegendInformation(!this.ma_ModulAnsicht.IsLegendVisible);
        }

        /// <summary>
        /// This Property is taken to be able to set the Y Axis to a fix size.
        /// The Value can be changed at runtime while call change the diagram automatically
        /// </summary>
        public double dblYAchsenSkalierungMin
        {
            // Pass-through to the control. The lower Y-axis limit is stored there, not in this
            // form.
            get { return ma_ModulAnsicht.dblYAchsenSkalierungMin; }
            set { ma_ModulAnsicht.dblYAchsenSkalierungMin = value; }
        }
        /// <summary>
        /// This Property is taken to be able to set the Y Axis to a fix size.
        /// The Value can be changed at runtime while call change the diagram automatically
        /// </summary>
        public double dblYAchsenSkalierungMax
        {
            // Pass-through for the upper Y-axis limit, paired with dblYAchsenSkalierungMin.
            get { return ma_ModulAnsicht.dblYAchsenSkalierungMax; }
            set { ma_ModulAnsicht.dblYAchsenSkalierungMax =  value; }
        }
    }
}
