/*
 * Drives the main window from the application's Idle event. The first pass that gets through
 * creating the controls does the set-up: icon, evaluation expiry, first-start file cleanup,
 * version-dependent menu visibility, database selection, timers and navigation panel events. Later
 * passes, while not expired, sound an alarm for module error codes, hand buffered measured values
 * to the module child windows and flush queued text messages. A timer starts a background read of
 * the newest database values, and its finished handler appends the results to MeasuredValues under
 * measuredValuesLock. The idle pass empties that buffer under the same lock and then sets
 * wh_WaitUntilValuesAreUpdated, so the timer may start the next read. Application_Idle detaches
 * itself on entry and reattaches in finally, so the DoEvents calls inside it cannot run it again
 * while it is still working.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Media;
using System.Reflection;
using System.Windows.Forms;
using NeedfulThings;

namespace ProgrammGerüst {
partial class Form1 : Form {
    /// <summary>
    /// Shared by the idle pass, which reads and then nulls MeasuredValues, and by the background
    /// finished handler, which grows it; both must hold this lock when they touch the array.
    /// </summary>
    private readonly object measuredValuesLock = new object();

    #region Idle methode
    /// <summary>
    /// Idle methode
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Application_Idle(object sender, EventArgs e) {
        // Built lazily inside the alarm check, so it is created at most once per call and only
        // when a module reports an error.
        Action act_playAlarmSoundOnError = null;

        #region Initialize Chart
        // Any exception escaping the inner blocks is logged here; the finally below still
        // reattaches the handler, so one failed pass does not stop later idle passes.
        try {
            // Detached first because the Application.DoEvents calls below pump messages and could
            // otherwise raise Idle and enter this method again while the pass is still running.
            Application.Idle -= Application_Idle;

            try {
                // Initialize Chart control in background because of the slow loading times
                if (b_C1ChartInitialized == false) {
                    // The flag is set before the start, so the background chart build is attempted
                    // only once per process, even if starting it throws.
                    b_C1ChartInitialized = true;

                    Buildc1chartInBackground _b_C1Chart = new Buildc1chartInBackground();
                    _b_C1Chart.StartProcessInBackground();
                    // Pumps pending messages so the window stays responsive while the background
                    // work begins.
                    Application.DoEvents();
                }
                #endregion Initialize Chart

                // Set-up runs inside the Idle handler so the main window can appear before the
                // slow work. A set-up that fails before the components are created is attempted
                // again on the next idle pass; a later failure is not repeated.
                if (Initialized == false) {
                    // All paths are relative to the current directory, with a trailing backslash
                    // so file names can be appended directly.
                    str_XMLPath = SystemInfo.CurrentDirectory + "\\XML\\";
                    str_XMLName = "HauptMenü.XML";
                    str_IconPath = SystemInfo.CurrentDirectory + "\\Icons\\";

                    #region Set Correct Icon
                    try {
                        // The assembly name selects the window icon. Any name other than the three
                        // listed turns on the time limit, which makes this run an evaluation copy.
                        // If loading a known icon throws, the exception is logged and the time
                        // limit is left unchanged.
                        if (Assembly.GetExecutingAssembly().GetName().Name == "EBS 20M") {
                            Icon = new Icon(IconPath + "EBS20MLogo.ico");
                        }
                        else if (Assembly.GetExecutingAssembly().GetName().Name == "EBS 60M") {
                            Icon = new Icon(IconPath + "EBS60MLogo.ico");
                        }
                        else if (Assembly.GetExecutingAssembly().GetName().Name == "BUS-S20M") {
                            Icon = new Icon(IconPath + "BUS-S20M.ico");
                        }
                        else
                            ZeitBegrenzungAktiv = true;
                    }
                    catch (Exception ex) {
                        StackTrace st = new StackTrace(true);
                        // Frame 0 of a StackTrace built with file information is the current
                        // method. File name and line number come from debug symbols and can be
                        // empty when no symbols are present. The same logging pattern is used in
                        // every catch in this file.
                        ErrorLogging.EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex);
                    }
                    #endregion Set Correct Icon

                    // Publishes the evaluation state to the shared globals so other parts of the
                    // program see the same flag.
                    EBS20MGlobals.Globals.EvaluationCopy = ZeitBegrenzungAktiv;

                    if (ZeitBegrenzungAktiv) {
                        // Example: an expiry 3 days ahead gives TotalDays 3, below 7, so
                        // WillExpireSoon is set. At or past the expiry the minute difference is
                        // zero or negative, so Expired is set too. An expired copy therefore also
                        // counts as expiring soon.
                        if ((ExpirationDate - DateTime.UtcNow).TotalDays < 7) {
                            WillExpireSoon = true;
                        }
                        if ((ExpirationDate - DateTime.UtcNow).TotalMinutes <= 0) {
                            Expired = true;
                        }
                    }

                    // On the first start three settings and list files under ApplicationPath are
                    // deleted, if the folder and the files exist. The finally clears the
                    // first-start flag even when a delete fails, so this cleanup is not attempted
                    // on the next start.
                    if (IsFirstStart) {
                        try {
                            if (Directory.Exists(EBS20MGlobals.Globals.ApplicationPath)) {
                                if (File.Exists(EBS20MGlobals.Globals.ApplicationPath + "Modules.lst"))
                                    File.Delete(EBS20MGlobals.Globals.ApplicationPath + "Modules.lst");

                                if (File.Exists(EBS20MGlobals.Globals.ApplicationPath + "ModuleWindows.lst"))
                                    File.Delete(EBS20MGlobals.Globals.ApplicationPath + "ModuleWindows.lst");

                                if (File.Exists(EBS20MGlobals.Globals.ApplicationPath + "EBS20M.set"))
                                    File.Delete(EBS20MGlobals.Globals.ApplicationPath + "EBS20M.set");
                            }
                        }
                        catch (Exception ex) {
                            StackTrace st = new StackTrace(true);
                            ErrorLogging.EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex);
                        }
                        finally {
                            SetFirstStartFlagInXMLFile(false);
                        }
                    }

                    // Tells the catch below whether InitializeComponent has finished; see the
                    // comment above the set-up block for what follows from it.
                    bool componentsCreated = false;
                    try {
                        SoundAlarm = false;
                        ModuleTags = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[0];
                        ComPorts = new EBS20MGlobals.cl_ComPortSettings();

                        // Calculate the time that is needed to initlialize the main window
                        DateTime startTimeSpan = DateTime.UtcNow;

                        // Needed for designsupport in the IDE. Otherwise you'll get a message "... internal compiler error"
                        // Dont't remove it.
                        InitializeComponent();
                        // From here on, any exception still marks set-up as done in the catch, so
                        // InitializeComponent does not run a second time on the next idle pass.
                        componentsCreated = true;

                        // Title and form name both follow the assembly name; version and
                        // evaluation suffixes are appended to the title further down.
                        this.Text = Assembly.GetExecutingAssembly().GetName().Name;
                        this.Name = Assembly.GetExecutingAssembly().GetName().Name;

                        this.SystemLanguage = Settings.GeneralSettings.SystemLanguage;

                        #region Set Correct Icon
                        // Assigned again after InitializeComponent has run. Unlike the first
                        // block, an unknown name does not change the time limit here, and a failed
                        // icon load falls through to the set-up catch.
                        if (Assembly.GetExecutingAssembly().GetName().Name == "EBS 20M") {
                            Icon = new Icon(IconPath + "EBS20MLogo.ico");
                        }
                        else if (Assembly.GetExecutingAssembly().GetName().Name == "EBS 60M") {
                            Icon = new Icon(IconPath + "EBS60MLogo.ico");
                        }
                        else if (Assembly.GetExecutingAssembly().GetName().Name == "BUS-S20M") {
                            Icon = new Icon(IconPath + "BUS-S20M.ico");
                        }
                        #endregion Set Correct Icon

                        // Stores the name, size and position of the first control in
                        // toolStripPanel2 in a settings object kept in the panel's Tag. The panel
                        // must hold at least one control; otherwise the index throws and set-up
                        // ends in the catch after the controls exist.
                        cl_ToolStripPanelSettings sett = new cl_ToolStripPanelSettings();

                        #region Workaround for trouble after Winows Update to .NET 3.5.1
                        sett.Add(toolStripPanel2.Controls[0].Name, toolStripPanel2.Controls[0].Width, toolStripPanel2.Controls[0].Height);
                        sett[0].X = toolStripPanel2.Controls[0].Left;
                        sett[0].Y = toolStripPanel2.Controls[0].Top;

                        toolStripPanel2.Tag = sett;
                        #endregion Workaround for trouble after Winows Update to .NET 3.5.1

                        // Calculate the time that is needed to initlialize the main window
                        TimeSpan TimeSpan = DateTime.UtcNow - startTimeSpan;
                        // Frame 0 here is Application_Idle itself. The variable is reused by the
                        // inner catch further down.
                        StackTrace st = new StackTrace(true);

                        // Logs, as a success audit, the milliseconds between just before
                        // InitializeComponent and this point.
                        ErrorLogging.EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " Time was:" + TimeSpan.TotalMilliseconds.ToString() + " mSec\n", Assembly.GetExecutingAssembly(), EventLogEntryType.SuccessAudit);

                        // Initialize all labels and so on
                        InitializeComponents();

                        #region Show or hide main program components
                        HM_AnsichtNavigationsPanelAnzeigen.Checked = Settings.GeneralSettings.ModulAnsichtAktiv;
                        panel1.Width = Settings.GeneralSettings.ModulAnsichtBreite;
                        #endregion Show or hide main program components

                        FileVersionInfo FileVersionInfos = SystemInfo.GetFileInfoFromMainProgramm();

                        if (FileVersionInfos.FilePrivatePart > 0) {                // Test build
                            this.Text += " Beta Version!";

                            if (ZeitBegrenzungAktiv) {
                                // The ".ffff" fraction is removed from the shared date-time
                                // format, so the expiry in the title has no sub-second digits.
                                this.Text += " Evaluation will expire on " + ExpirationDate.ToString(SystemInfo.GetDateTimeFormat.Replace(".ffff", ""));
                            }

                            // b_Debug is only consulted in beta builds. Without it, the bug-report
                            // items and populate buttons keep the visibility the designer gave
                            // them.
                            if (b_Debug) {
                                HM_ReportABugViaFile.Visible = true;
                                HM_ReportABugViaInternet.Visible = false;
                                b_PopulateDataGrid.Visible = true;
                                b_PopulateChart.Visible = true;
                            }
                            Application.DoEvents();
                        }
                        else if (FileVersionInfos.FilePrivatePart == 0 && FileVersionInfos.FileBuildPart > 0) { // Internal release
                            // Internal builds offer only the internet bug report and hide both
                            // populate buttons.
                            this.Text += " interne Testversion nur zur internen Verwendung!";
                            HM_ReportABugViaFile.Visible = false;
                            HM_ReportABugViaInternet.Visible = true;

                            b_PopulateDataGrid.Visible = false;
                            b_PopulateChart.Visible = false;
                            Application.DoEvents();
                        }
                        else {
                            // Release builds hide both bug-report entries and both populate
                            // buttons.
                            HM_ReportABugViaFile.Visible = false;
                            HM_ReportABugViaInternet.Visible = false;

                            b_PopulateDataGrid.Visible = false;
                            b_PopulateChart.Visible = false;
                            Application.DoEvents();
                        }

                        // Double-clicks on computer and COM port nodes of the navigation panel are
                        // routed to this form's handlers.
                        sp_NavigationPanel.evh_ComputerDoubleClicked += new EventHandler(sp_NavigationPanel_evh_ComputerDoubleClicked);
                        sp_NavigationPanel.evh_ComPortDoubleClicked += new EventHandler(sp_NavigationPanel_evh_ComPortDoubleClicked);
                        Application.DoEvents();

                        // A set break flag means the previous run was interrupted. In that case
                        // the status strip shows the localized "ProgrammWurdeUnterbrochen" label
                        // from the menu XML instead of the balloon tool tips.
                        if (!IsBrokenFlagSetInXMLFile)
                            ShowUserBalloonToolTips();
                        else {
                            string text;
                            XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "ProgrammWurdeUnterbrochen", SystemLanguage.ToString(), out text);
                            tssl_Info.Text = text;
                            tssl_Info.Visible = true;
                        }

                        // The reader whose finished event fills MeasuredValues; the measuring
                        // timer starts it.
                        GetLastMeasuringValueBackgroundWorker = new DataBaseConnection.GetLastMeasuringValueInBackground();
                        GetLastMeasuringValueBackgroundWorker.evh_ProcessFinished += new EventHandler(GetLastMeasuringValueBackgroundWorker_evh_ProcessFinished);

                        // The first tick comes after one second; the tick handler then shortens
                        // the interval.
                        _MeasuringTimer.Interval = 1000;
                        _MeasuringTimer.Tick += new EventHandler(_MeasuringTimer_Tick);
                        _MeasuringTimer.Start();
                        Application.DoEvents();

                        UniversalDataBaseConnection.UniversalDataBaseConnection universalConnection = new UniversalDataBaseConnection.UniversalDataBaseConnection();
                        string str = universalConnection.GetType().ToString();
                        Application.DoEvents();
                        // Size and location are restored from the window preferences, then the
                        // window is maximized. Each step writes an information entry to the event
                        // log.
                        this.Size = Settings.WindowPreferences.Size;
                        ErrorLogging.EventLogging.WriteEventLog("Initializing size", EventLogEntryType.Information);
                        this.Location = Settings.WindowPreferences.Location;
                        ErrorLogging.EventLogging.WriteEventLog("Initializing Location", EventLogEntryType.Information);
                        this.WindowState = FormWindowState.Maximized;
                        ErrorLogging.EventLogging.WriteEventLog("Initializing WindowsState", EventLogEntryType.Information);
                        ErrorLogging.EventLogging.WriteEventLog("Initializing Visible", EventLogEntryType.Information);

                        // Removing a COM port node deletes it from ComPorts; adding one refreshes
                        // the tool tips in assisted mode.
                        sp_NavigationPanel.evh_ComPortRemoved += new EventHandler(sp_NavigationPanel_evh_ComPortRemoved);
                        sp_NavigationPanel.evhComPortAdded += new EventHandler(sp_NavigationPanel_evh_ComPortAdded);

                        // DataBaseName is empty - no directory now how to open a database and close the program
                        // DataBase name wasn't empty but the file was deleted. In this case one has to be able to create a new one
                        if (priv_str_DataBaseName == null || !System.IO.File.Exists(priv_str_DataBaseName)) {
                            // If no valid database is set then force the user to select or create a new one
                            while (!System.IO.File.Exists(priv_str_DataBaseName))
                                HM_DateiNeu_Click(null, null);
                        }
                        else {
                            // Assigned through the property, then the database-type selection
                            // handler is called directly so the data table and grid are loaded for
                            // this file.
                            DataBaseName = priv_str_DataBaseName;

                            // Update the Datatable and the datagrid
                            cb_EinstellungenDatenbankTypAuswählen_SelectedIndexChanged(cb_EinstellungenDatenbankTypAuswählen, null);
                        }
                        // The navigation panel receives the module limit of this form.
                        if (sp_NavigationPanel != null)
                            sp_NavigationPanel.MaximumModuleCount = MaximumModuleCount;

                        try {
                            // After an interrupted run, a null value is written for every used
                            // module before a new recording starts. This marks the gap in the
                            // data.
                            // An expired evaluation copy starts no recording: it could not be
                            // closed while recording.
                            if (IsBrokenFlagSetInXMLFile && !Expired) {
                                #region Create a new database if the old one could not be found and add values.
                                // Both branches write the gap values and start a new recording.
                                // The first one, like the start-up check above, first reopens the
                                // new-file dialog until a database file exists.
                                if (!System.IO.File.Exists(priv_str_DataBaseName)) {
                                    while (!System.IO.File.Exists(priv_str_DataBaseName))
                                        HM_DateiNeu_Click(null, null);

                                    // The null values are written for the modules in use before
                                    // NeueAufzeichnungStarten, so the gap comes before the new
                                    // data.
                                    DatenSammler.AddNullValueInDatabase(sp_NavigationPanel.GetUsedModuleTags());
                                    NeueAufzeichnungStarten(false);
                                }
                                else {
                                    DatenSammler.AddNullValueInDatabase(sp_NavigationPanel.GetUsedModuleTags());
                                    NeueAufzeichnungStarten(false);
                                }
                                #endregion Create a new database if the old one could not be found and add values.
                            }
                        }
                        catch (Exception ex) {
                            st = new StackTrace(true);
                            ErrorLogging.EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex);
                        }

                        // The subscribed handler is empty, so activating a child window does
                        // nothing here.
                        MdiChildActivate += new EventHandler(Form1_MdiChildActivate);
                        // Settings are loaded from XML again at this point, after the reads above.
                        // The garbage file list is taken from the freshly loaded values.
                        Settings.LoadDataFromXMLFile();
                        priv_ArrayOfFilesToDelete = Settings.GeneralSettings.GarbageFiles;

                        // The garbage removal timer is created only once, thanks to the null
                        // check, and only when files are waiting. It ticks every 5 seconds.
                        if (priv_ArrayOfFilesToDelete.Count > 0 && priv_tmr_GarbageRemoval == null) {
                            priv_tmr_GarbageRemoval = new Timer();
                            priv_tmr_GarbageRemoval.Interval = 5000;
                            priv_tmr_GarbageRemoval.Tick += new EventHandler(priv_tmr_GarbageRemoval_Tick);
                            priv_tmr_GarbageRemoval.Start();
                        }
                        // Reached only when the whole set-up ran without an exception.
                        Initialized = true;
                    }
                    catch (Exception ex) {
                        if (componentsCreated)
                            Initialized = true;
                        StackTrace st = new StackTrace(true);
                        ErrorLogging.EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex);
                    }

                    // Runs after every set-up attempt, failed or not. When no break flag was
                    // found, this is in addition to the call made during set-up.
                    ShowUserBalloonToolTips();
                }
                else if (Expired == false) {
                    try {
                        #region Alarmhorn
                        // The alarm is checked at most every 3.5 seconds after the last alarm.
                        // Example: an alarm at 0 s suppresses the checks in the passes at 2 s and
                        // 3 s; the pass at 4 s checks again. The time is only updated when a
                        // module has an error, so without errors every pass checks.
                        if (Settings.GeneralSettings.UseAlarmHorn) {
                            TimeSpan TimeSpan = DateTime.UtcNow - privdtLastAlarmCheck;
                            if (TimeSpan.TotalSeconds > 3.5) {
                                foreach (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tag in sp_NavigationPanel.GetUsedModuleTags()) {
                                    // The first module whose ErrorCode differs from OK triggers
                                    // the alarm, and the break ends the loop, so a pass sounds at
                                    // most one alarm.
                                    if (tag.ModuleProperties.ErrorCode != ((byte)eEASYBUSGlobals.eErrorCodes.OK)) {
                                        privdtLastAlarmCheck = DateTime.UtcNow;

                                        #region Alarm sounden + - 
                                        if (act_playAlarmSoundOnError == null) {
                                            // Sends this window an app-command message with
                                            // APPCOMMAND_VOLUME_FULL, beeps with the arrays {3000}
                                            // and {750}, waits 800 ms, then plays the system Hand
                                            // sound.
                                            act_playAlarmSoundOnError = new Action(() => {
                                                // Lauter ------------------------------------------------------------
                                                SendMessageW(this.Handle, WM_APPCOMMAND, this.Handle, (IntPtr)APPCOMMAND_VOLUME_FULL);

                                                int[] frequencies1 = { 3000 };
                                                int[] frequencies2 = { 750 };

                                                Functions.Beep(frequencies1, frequencies2);
                                                System.Threading.Thread.Sleep(800);

                                                SystemSounds.Hand.Play();
                                            });
                                        }

                                        // BeginInvoke queues the sound onto this form's UI thread
                                        // to run after the current pass returns. The Sleep inside
                                        // it then holds that thread for 800 ms.
                                        this.BeginInvoke(act_playAlarmSoundOnError);
                                        #endregion Alarm sounden + - 
                                        break;
                                    }
                                }
                            }
                        }
                        #endregion Alarmhorn

                        // The tick handler is detached while values are delivered, so no new read
                        // can start in the middle. The finally below reattaches it, whatever
                        // happens in between.
                        _MeasuringTimer.Tick -= new EventHandler(_MeasuringTimer_Tick);

                        if (MeasuredValues != null) {
                            lock (measuredValuesLock) {
                                try {
                                    // Each value goes to every open MDIModulAnischt child whose
                                    // module index and recording index match the value's own. A
                                    // value with no matching child is dropped when the buffer is
                                    // cleared.
                                    foreach (EBS20MGlobals.cl_MeasuredValues measuredValue in MeasuredValues) {
                                        if (MdiChildren.Length > 0) {
                                            foreach (Form form in MdiChildren) {
                                                // Each child has its own try, so a failing window
                                                // does not stop delivery to the others.
                                                try {
                                                    if (form is MIDModulChild.MDIModulAnischt) {
                                                        MIDModulChild.MDIModulAnischt frm = form as MIDModulChild.MDIModulAnischt;

                                                        if (measuredValue.ModulIndex == frm.ModuleTag.ModuleProperties.ModuleIndexInDatabase && measuredValue.AufzeichnungsIndex == frm.ModuleTag.ModuleProperties.AufzeichnungsIndexInDatabase)
                                                            frm.UpdateValues(measuredValue);
                                                    }
                                                }
                                                catch (Exception ex) {
                                                    StackTrace st = new StackTrace(true);
                                                    ErrorLogging.EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex) {
                                    StackTrace st = new StackTrace(true);
                                    ErrorLogging.EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex);
                                }
                                // The buffer is set to null inside the shared lock. The background
                                // handler then allocates a fresh array on its next result instead
                                // of appending to values already shown.
                                MeasuredValues = null;
                            }
                        }

                        // Set after every delivery, even when the buffer was empty. The timer
                        // waits on this signal before it starts the next background read.
                        wh_WaitUntilValuesAreUpdated.Set();

                        try {
                            // Queued messages are appended to the status box with line breaks
                            // turned into tabs and "--" removed. For example "A\n--B" becomes
                            // "A\tB". Null entries are skipped. The array is then replaced with an
                            // empty one inside the same lock.
                            lock (this.textMessagesLock) {
                                if (TextMessages.Length > 0) {
                                    foreach (string message in TextMessages) {
                                        try {
                                            if (message != null) {
                                                ThreadSafeAccess.ThreadSafeAccess.AppendText(rtb_ErrorAndStatusMessages, message.Replace("\n", "\t").Replace("--", ""));
                                            }
                                            else if (TextMessages.Length == 1) {
                                                ThreadSafeAccess.ThreadSafeAccess.AppendText(rtb_ErrorAndStatusMessages, TextMessages[0].Replace("\n", "\t").Replace("--", ""));
                                            }
                                        }
                                        catch (Exception ex) {
                                            StackTrace st = new StackTrace(true);
                                            ErrorLogging.EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex);
                                        }
                                    }
                                    TextMessages = new string[0];
                                }
                            }
                        }
                        catch (Exception ex) {
                            StackTrace st = new StackTrace(true);
                            ErrorLogging.EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex);
                        }
                    }
                    catch (Exception ex) {
                        StackTrace st = new StackTrace(true);
                        ErrorLogging.EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex);
                    }
                    finally {
                        _MeasuringTimer.Tick += new EventHandler(_MeasuringTimer_Tick);
                    }
                }
            }
            catch (Exception ex) {
                StackTrace st = new StackTrace(true);
                ErrorLogging.EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex);
            }

            // The expiry is checked again on every pass, so a copy that expires while running is
            // noticed. Once expired, a message is shown and the form is closed and disposed.
            if (ZeitBegrenzungAktiv) {
                if ((ExpirationDate - DateTime.UtcNow).TotalDays < 7) {
                    WillExpireSoon = true;
                }
                if ((ExpirationDate - DateTime.UtcNow).TotalMinutes <= 0) {
                    Expired = true;
                }
                if (Expired) {
                    EASYBUSFunctions.ErrorReport.ShowMessageBox("DateExpired");
                    this.Close();
                    this.Dispose();
                }
                // The remaining time is rounded to one decimal, for example 3.46 days gives 3.5.
                // It is turned into text with the current culture, and the warning is shown only
                // when the rounded value is above zero. For example, 0.04 days rounds to 0 and
                // shows nothing.
                if (WillExpireSoon) {
                    WillExpireSoon = false;

                    TimeSpan TimeSpan = (ExpirationDate - DateTime.UtcNow);

                    // Display value without seconds and milliseconds
                    double Days = Math.Round(TimeSpan.TotalDays, 1);

                    string strWozAngabeDays = Convert.ToString(Days);

                    if (Days > 0) {
                        EASYBUSFunctions.ErrorReport.ShowMessageBox("DateWillExpire", strWozAngabeDays);
                    }
                }
            }
        }
        catch (Exception ex) {
            StackTrace st = new StackTrace(true);
            ErrorLogging.EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n", Assembly.GetExecutingAssembly(), ex);
        }
        finally {
            // Reattached in every case, so the next idle pass runs this method again.
            Application.Idle += Application_Idle;
        }
    }
    #endregion Idle methode

    /// <summary>
    /// Subscribed in set-up; it has no body.
    /// </summary>
    void Form1_MdiChildActivate(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// In assisted mode, adding a COM port shows the tool tips again.
    /// </summary>
    void sp_NavigationPanel_evh_ComPortAdded(object sender, EventArgs e)
    {
        if( bAssistedMode )
            this.ShowUserBalloonToolTips( );
    }

    /// <summary>
    /// Remove Comport from settings
    /// </summary>
    /// <param name="sender">A tag with the Comport number and a TreeNode to get the index from</param>
    /// <param name="e"></param>
    void sp_NavigationPanel_evh_ComPortRemoved(object sender, EventArgs e)
    {
        // The sender is an object array whose first element is the removed TreeNode.
        object[] args = sender as object[];

        TreeNode Node = args[0] as TreeNode;

        try {
            // The first three characters of the node name are dropped and the rest is parsed as
            // the port number. For example, "abc12" gives 12. A null node or a name that does not
            // parse ends up in the catch, and no port is removed.
            short Comport = Convert.ToInt16( Node.Name.Remove( 0, 3 ) );

            ComPorts.RemoveComPort( Comport );
        }
        catch( Exception ex ) {
            StackTrace st = new StackTrace( true );
            ErrorLogging.EventLogging.WriteEventLog( "Function: " + st.GetFrame( 0 ).GetMethod( ) + "in File: " + st.GetFrame( 0 ).GetFileName( ) + " in Line: " + st.GetFrame( 0 ).GetFileLineNumber( ).ToString( ) + " failed...\n", Assembly.GetExecutingAssembly( ), ex );
        }
    }

    /// <summary>
    /// The sender is an object array: [0] whether data arrived, [1] the value array, [2] the table
    /// index reached, [3] the row limit. Values are only taken when the index differs from the
    /// stored one, so the same batch is not appended twice. For example, stored 120 and received
    /// 120 is ignored; received 135 is stored and appended.
    /// </summary>
    void GetLastMeasuringValueBackgroundWorker_evh_ProcessFinished(object sender, EventArgs e)
    {
        try {
            if( sender != null ) {
                object[] args = sender as object[];

                bool bDataReceived = Convert.ToBoolean( args[0] );

                EBS20MGlobals.cl_MeasuredValues[] RecData;

                if( bDataReceived ) {
                    RecData = args[1] as EBS20MGlobals.cl_MeasuredValues[];

                    if( RecData != null )
                        if( MesswertenTabellenIndex != Convert.ToInt64( args[2] ) ) {
                            MesswertenTabellenIndex = Convert.ToInt64( args[2] );
                            RowLimit = Convert.ToInt32( args[3] );

                            #region Multiple Datatransfer

                            // An empty array is created under the lock when the idle loop has
                            // drained the buffer.
                            
                            lock(measuredValuesLock)
                            {
                                // After the idle pass has nulled the buffer, the next batch starts
                                // in a new, empty array.
                                if(this.MeasuredValues == null)
                                    this.MeasuredValues = new EBS20MGlobals.cl_MeasuredValues[0];

                                ThreadSafeAccess.ThreadSafeAccess.ChangeChangeToolStripStatusLabelText(this.statusStrip1, this.tssl_DataBaseValues, string.Format("Received {0} values on {1}", RecData.Length, DateTime.UtcNow.ToString( NeedfulThings.SystemInfo.GetTimeFormat )));

                                // The new batch goes after the entries not yet shown. For example,
                                // 4 buffered and 3 received gives 7 entries, with the new ones at
                                // positions 4 to 6.
                                int OldLength = this.MeasuredValues.Length;
                                System.Array.Resize( ref this.MeasuredValues, MeasuredValues.Length + RecData.Length );
                                System.Array.Copy( RecData, 0, this.MeasuredValues, OldLength, RecData.Length );
                            }
                            
                            #endregion Multiple Datatransfer
                            // Holds only the most recent batch, whereas MeasuredValues collects
                            // every batch until the idle pass empties it.
                            LastMeasuredValue = RecData;

                            // The open module overview shows the values the recording keeps at the modules
                            if( ModulÜbersicht != null && ModulÜbersicht.Visible )
                                ModulÜbersicht.MyTag = sp_NavigationPanel.GetUsedModuleTags( );
                        }
                }
            }
        }
        catch( Exception ex ) {
            StackTrace st = new StackTrace( true );
            ErrorLogging.EventLogging.WriteEventLog( "Function: " + st.GetFrame( 0 ).GetMethod( ) + "in File: " + st.GetFrame( 0 ).GetFileName( ) + " in Line: " + st.GetFrame( 0 ).GetFileLineNumber( ).ToString( ) + " failed...\n", Assembly.GetExecutingAssembly( ), ex );
        }
    }

    /// <summary>
    /// Acts only while a recording runs, or once after a stop to read the last values; that flag is
    /// cleared at once. The handler is detached while it works and reattached in finally.
    /// </summary>
    void _MeasuringTimer_Tick(object sender, EventArgs e)
    {
        if( this.RecordIsRunning || this.RecordWasStoppedGetLastValues ) {
            try {
                this.RecordWasStoppedGetLastValues = false;

                this._MeasuringTimer.Tick -= new EventHandler( this._MeasuringTimer_Tick );
                
                // Waits up to 25 ms for the signal the idle pass sets after delivering values.
                // Without the signal, this tick starts no read.
                bool First = wh_WaitUntilValuesAreUpdated.WaitOne( 25 );

                if( First ) {
                    // A reader that is still busy is not started again; the next tick tries once
                    // more.
                    bool Busy = this.GetLastMeasuringValueBackgroundWorker.IsBusy;

                    // Reads the values stored since the last read of the recorded modules; its
                    // evh_ProcessFinished hands them to MeasuredValues for the module views.
                    if( !Busy )
                        this.GetLastMeasuringValueBackgroundWorker.StartProcessInBackground( this.sp_NavigationPanel.GetUsedModuleTags( ), MesswertenTabellenIndex, this.DataBaseName, RowLimit );
                }
            }
            catch( Exception ex ) {
                StackTrace st = new StackTrace( true );
                ErrorLogging.EventLogging.WriteEventLog( "Function: " + st.GetFrame( 0 ).GetMethod( ) + "in File: " + st.GetFrame( 0 ).GetFileName( ) + " in Line: " + st.GetFrame( 0 ).GetFileLineNumber( ).ToString( ) + " failed...\n", Assembly.GetExecutingAssembly( ), ex );
            }
            finally {
                this._MeasuringTimer.Tick += new EventHandler( this._MeasuringTimer_Tick );
                // BigMul(1, 999) is 999, and dividing by 3.0 and casting gives 333. So after the
                // first active tick the timer runs every 333 ms instead of every 1000 ms.
                int delay = ((int) (System.Math.BigMul( 1, 999 ) / 3.0));

                this._MeasuringTimer.Interval = delay;
            }
        }
    }
}
}
