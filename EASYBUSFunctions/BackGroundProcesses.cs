using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Reflection;
using ErrorLogging;
using EASYBUSCommands;

namespace EASYBUSFunctions
{
    #region Methods & Properties
    /// <summary>
    /// Static container that only groups the nested worker classes and report types; it has no
    /// fields or state of its own.
    /// </summary>
    public static class BackGroundProcesses
    {
        #region ProgressReport
        /// <summary>
        /// Progress stages, backed by short and grouped in tens per stage (port, bus master,
        /// modules, nodes), with start at 0, finish at 1000 and error at -1000.
        /// SystemInitialisation.ProgressChanged acts on StartedSysInitInBackGround,
        /// SerchingModules, FoundNewModule and ErrorOccured and ignores the others.
        /// </summary>
        public enum ProgressReportValues : short
        {
            FinishedSysInitInBackGround =  1000,
            StartedSysInitInBackGround  =     0,
            OpenedComPort               =    10,
            ClosedComPort               =    11,
            SearchingEASYBusMaster      =    20,
            FoundEASYBusMaster          =    21,
            SerchingModules             =    30,
            FoundNewModule              =    31,
            FoundAllModules             =    32,
            SerchingNodes               =    40,
            FoundNewNode                =    41,
            FoundAllNodes               =    42,
            ErrorOccured                = -1000
        };

        /// <summary>
        /// Carrier handed from SystemInitialisation.DoWork to ReportProgress as UserState and cast
        /// back in ProgressChanged; only Progress, MessageText, ID, Address and ComPortNumber are
        /// filled in by the shown code.
        /// </summary>
        private class ProgressReport
        {
            public ProgressReportValues Progress;
            public TreeNode tn_TreeNode;
            /// <summary>
            /// For SerchingModules this holds the module count as text, which ProgressChanged
            /// parses back with Convert.ToInt16, so it must stay a plain integer string.
            /// </summary>
            public string MessageText;
            public short ComPortNumber;
            public int ID;
            public short Address;
            public ProgressReport()
            {
                tn_TreeNode = new TreeNode();
            }
        }

        /// <summary>
        /// Snapshot sent as sender with evh_ProgressUpdate; SystemInitialisation keeps a single
        /// instance and changes its fields between raises, so a subscriber that keeps the reference
        /// sees later values too.
        /// </summary>
        public class cl_StatusReport
        {
            public ProgressBarStyle Style;
            public ProgressReportValues Progress;
            /// <summary>
            /// Upper end of the progress scale. SystemInitialisation replaces the default 100 with
            /// the module count, and Percentage then holds a 0-based module index on that scale
            /// rather than a 0 to 100 figure: with 5 modules EndValue is 5 and the module at
            /// address 3 reports Percentage 2.
            /// </summary>
            public short EndValue;           
            public short Percentage;
            public string ProgressText;
            public short ErrorCode;
            public string MessageBoxText;
            public string MessageBoxCaption;

            /// <summary>
            /// Defaults give an empty, non-error report: progress 0 of 100, empty texts and
            /// ErrorCode 0.
            /// </summary>
            public cl_StatusReport()
            {
                Style           = ProgressBarStyle.Blocks;
                Style           = ProgressBarStyle.Continuous;
                EndValue        = 100;
                Percentage      = 0;
                ProgressText    = "";
                ErrorCode       = 0;
                MessageBoxCaption   = "";
                MessageBoxText      = "";
            }
        }
        #endregion

        #region SystemInitialisation

        /// <summary>
        /// Opens the given COM port with the chosen converter type, runs
        /// Functions.CompleteSystemInit, closes the port, and forwards the module, node, address
        /// and progress events that Functions raises during that run. Errors raise one of three
        /// specific events and are kept in Error; evh_Finished carries the final code from the UI
        /// side.
        /// </summary>
        public class CompleteSystemInitialisation
        {
            /// <summary>
            /// Background Worker
            /// </summary>
            private BackgroundWorker bgw;

            /// <summary>
            /// Zuletzt erkannter Fehlercode
            /// </summary>
            private short priv_i16_ErrorCode;
            
            /// <summary>
            /// Pegelwandlertyp, der StartProcessInBackground übergeben wurde
            /// </summary>
            private Pegelwandler priv_PegelwandlerType;

            /// <summary>
            /// ComPortnummer, die StartProcessInBackground übergeben wurde
            /// </summary>
            private short priv_i16_ComPortNumber;

            /// <summary>
            /// SearchAddress, die StartProcessInBackground übergeben wurde
            /// </summary>
            private short priv_i16_SearchAddress;


            /// <summary>
            /// Proezess wurde abgeschlossen
            /// </summary>
            private bool priv_b_ProcessFinished;

            /// <summary>
            /// Proezess wird ausgeführt
            /// </summary>
            private bool priv_b_ProcessRunning;

            /// <summary>
            /// All events carry their data in sender as an object array passed through
            /// NeedfulThings.Functions.RaiseEvent. Forwarded bus events run on whichever thread
            /// Functions raises them on during DoWork, so a handler that touches controls has to
            /// marshal to the UI thread itself.
            /// </summary>
            public event EventHandler evh_ProgressUpdate;
            public event EventHandler evh_FoundModule;
            public event EventHandler evh_FoundNode;
            public event EventHandler evh_FoundModuleOnNode;
            public event EventHandler evh_AdresseGeändert;


            public event EventHandler evh_FehlerBeimComPortÖffnen;
            public event EventHandler evh_FehlerBeimComPortSchliessen;
            public event EventHandler evh_FehlerInSystemInitialisierung;
            public event EventHandler evh_DLLProgressChanged;
            public event EventHandler evh_Finished;
            
            /// <summary>
            /// sender as object[] yields null when Functions passes a sender of another type, and
            /// that null is what is then forwarded.
            /// </summary>
            private void Functions_evh_FoundNode(object sender, EventArgs e)
            {
                NeedfulThings.Functions.RaiseEvent(evh_FoundNode, sender as object[]);
            }

            private void Functions_evh_FoundModuleOnNode(object sender, EventArgs e)
            {
                NeedfulThings.Functions.RaiseEvent(evh_FoundModuleOnNode, sender as object[]);
            }

            private void Functions_evh_FoundModule(object sender, EventArgs e)
            {
                NeedfulThings.Functions.RaiseEvent(evh_FoundModule, sender as object[]);
            }

            /// <summary>
            /// Wires the worker a single time per instance; creating several instances gives
            /// independent workers, but they share the static Functions events while running.
            /// </summary>
            public CompleteSystemInitialisation()
            {
                this.InitializeComponents();
            }

            /// <summary>
            /// Komponenten und Variablen Initialisieren
            /// </summary>
            private void InitializeComponents()
            {
                this.InitializeBackgroundWorker();
                // Error starts at 0 and is not reset by StartProcessInBackground, so a negative
                // code from an earlier run stays in place unless a caller writes Error.
                this.priv_i16_ErrorCode = 0;
                this.priv_b_ProcessFinished = false;
                this.priv_b_ProcessRunning = false;
                // Das Eventhandling wird nur eingeschaltet wenn die Funktion wirklich ausgelöst wird. 
                // Ansonsten müßten wir immer das gleiche Handling haben
            }

            /// <summary>
            /// Background Worker Initialisieren
            /// </summary>
            private void InitializeBackgroundWorker()
            {
                // WorkerReportsProgress allows ReportProgress and WorkerSupportsCancellation
                // allows CancelAsync; without the first, ReportProgress would throw
                // InvalidOperationException.
                this.bgw = new BackgroundWorker();
                this.bgw.WorkerReportsProgress = true;
                this.bgw.WorkerSupportsCancellation = true;

                this.bgw.DoWork += new DoWorkEventHandler(this.DoWork);
                this.bgw.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
                this.bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
            }



            /// <summary>
            /// Called after DoWork returns, on the thread that started the worker when that thread
            /// has a synchronization context, as a WinForms UI thread does; evh_Finished is
            /// therefore raised on that thread.
            /// </summary>
            private void RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
            {
                // Wurde der Prozess abgebrochen?
                if (e.Cancelled)
                { 
                    // beim Abbruch nix tun!
                    return;
                }

                // Systeminitialisierung wurde abgeschlossen
                try
                { 
                    // Teste ob noch Fehlercode angekommen ist
                    if (e.Result != null && Convert.ToInt16(e.Result) < 0)
                    {
                        // Only negative results overwrite the stored code; DoWork always returns
                        // priv_i16_ErrorCode, so a result of 0 leaves an earlier negative value in
                        // place.
                        this.priv_i16_ErrorCode = Convert.ToInt16(e.Result);
                    }
                    priv_b_ProcessRunning = false;
                    priv_b_ProcessFinished = true;
                    // The finish event passes the boxed short from DoWork, 0 or a negative code.
                    // Any exception from the conversion or from an evh_Finished handler is dropped
                    // by the empty catch, and the flags may then remain unchanged.
                    NeedfulThings.Functions.RaiseEvent(this.evh_Finished, new object[] { e.Result });
                }
                catch
                { }
            }


            /// <summary>
            /// Wird aufgerufen, falls der Fortschritt sich ändert.
            /// </summary> 
            private void ProgressChanged(Object sender, ProgressChangedEventArgs e)
            {
            }

            /// <summary>
            /// hiermit wird die Systeminitialisierung im Hintergrund ausgeführt
            /// 
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void DoWork(Object sender, DoWorkEventArgs e)
            {
                // Initialisierung der Module
                // - Öffnen des protokollierenden COM-Objekts
                // - Öffnen des Ports X
                // - Ausführen der Systeminitialisierung
                // - Schließen des geöffneten Ports X  


                try
                { 
                    #region "Öffnen des Protokollierenden COM-Objekts"
                    // Functions exposes static events, so the handlers are attached only for the
                    // length of this run and removed in finally; otherwise each run would add one
                    // more copy and every event would be forwarded repeatedly.
                    Functions.evh_FoundModule += new System.EventHandler(this.Functions_evh_FoundModule);
                    Functions.evh_FoundModuleOnNode += new System.EventHandler(this.Functions_evh_FoundModuleOnNode);
                    Functions.evh_FoundNode += new System.EventHandler(this.Functions_evh_FoundNode);
                    Functions.evh_DllProgress += new EventHandler(this.Functions_evh_DLLProgressChanged);
                    Functions.evh_AdresseGeändert += new EventHandler(this.Functions_evh_AdresseGeändert);


                    // Port öffnen
                    short x = Functions.OpenCom(priv_i16_ComPortNumber, 4800, Convert.ToInt16(this.priv_PegelwandlerType));

                    // x holds the OpenCom result, opened at 4800 baud with the converter type cast
                    // from the Pegelwandler enum; a negative value skips the initialisation and
                    // the close.
                    if (x >= 0)
                    {
                        #region "Ausführen der Systeminitialisierung"
                        // Systeminitialisierung ausführen
                        x = Functions.CompleteSystemInit();
                        // A failed initialisation still falls through to closing the port, so the
                        // port is released; the close result can then replace x but only a
                        // negative close result replaces the stored code.
                        if (x < 0)
                        {
                            this.FehlerInSystemInitialisierung
                                ((short)x
                                , new object[] { "CompleteSysinit", (object)priv_i16_ComPortNumber });
                            this.priv_i16_ErrorCode = x;
                        }
                        #endregion

                        // Port schliessen
                        x = Functions.CloseCom(priv_i16_ComPortNumber);
                        // Example: initialisation returns -5 and the close succeeds, so Error
                        // stays -5; if the close also fails with -3, Error becomes -3 and both
                        // error events are raised.
                        if (x < 0)
                        {
                            this.FehlerBeimComPortSchliessen
                                ((short)x
                                , new object[] { "ComPortSchliessen", (object)priv_i16_ComPortNumber });
                            this.priv_i16_ErrorCode = x;
                        }
                    }
                    else
                    {
                        // Payload order is the error code followed by an array of a step name and
                        // the port number, the same shape the other two error helpers use.
                        this.FehlerBeimComPortÖffnen
                            ((short)x
                            , new object[]{ "ComPortÖffnen",(object)priv_i16_ComPortNumber});
                        this.priv_i16_ErrorCode = x;
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // An exception skips the remaining steps, so the port may stay open; Error
                    // keeps whatever value was set before the throw.
                    ErrorLogging.ErrorLogging.ExceptionRaised(ex);
                }
                finally
                {
                    // Removing a new delegate with the same target and method detaches the one
                    // added above, because delegate equality compares target and method.
                    Functions.evh_FoundModule -= new System.EventHandler(this.Functions_evh_FoundModule);
                    Functions.evh_FoundModuleOnNode -= new System.EventHandler(this.Functions_evh_FoundModuleOnNode);
                    Functions.evh_FoundNode -= new System.EventHandler(this.Functions_evh_FoundNode);
                    Functions.evh_DllProgress -= new EventHandler(this.Functions_evh_DLLProgressChanged);
                    Functions.evh_AdresseGeändert -= new EventHandler(this.Functions_evh_AdresseGeändert);
                }

                // Runs after the try and finally on every path, so RunWorkerCompleted always
                // receives a short, never null.
                e.Result = this.priv_i16_ErrorCode;
                return;
            }


            /// <summary>
            /// The three error helpers differ only in which event they raise; each wraps the code
            /// and the step details in one two-element array as sender.
            /// </summary>
            private void FehlerBeimComPortÖffnen(short param_i16_ErrorCode, object[] ErrorInformation)
            {
                NeedfulThings.Functions.RaiseEvent(this.evh_FehlerBeimComPortÖffnen, new object[] 
                { param_i16_ErrorCode
                , ErrorInformation });
            }

            private void FehlerBeimComPortSchliessen(short param_i16_ErrorCode, object[] ErrorInformation)
            {
                NeedfulThings.Functions.RaiseEvent(this.evh_FehlerBeimComPortSchliessen, new object[] 
                { param_i16_ErrorCode
                , ErrorInformation });
            }

            private void FehlerInSystemInitialisierung(short param_i16_ErrorCode, object[] ErrorInformation)
            {
                NeedfulThings.Functions.RaiseEvent(this.evh_FehlerInSystemInitialisierung, new object[] 
                { param_i16_ErrorCode
                , ErrorInformation});
            }

            private void Functions_evh_DLLProgressChanged(object sender, EventArgs e)
            {
                NeedfulThings.Functions.RaiseEvent(this.evh_ProgressUpdate, sender as object[]);
            }

            private void Functions_evh_AdresseGeändert(object sender, EventArgs e)
            {
                NeedfulThings.Functions.RaiseEvent(this.evh_AdresseGeändert, sender as object[]);
            }

            /// <summary>
            /// Convenience overload that passes 255 as the search address.
            /// </summary>
            public void StartProcessInBackground
                (short param_i16_ComPortNumber
                ,Pegelwandler param_PegelwandlerTyp)
            {
                this.StartProcessInBackground
                    (param_i16_ComPortNumber
                    , 255
                    ,param_PegelwandlerTyp);
            }

            /// <summary>
            /// Stores the parameters in fields that DoWork reads on the worker thread, so they must
            /// be set before RunWorkerAsync starts it.
            /// </summary>
            public void StartProcessInBackground
                (short param_i16_ComPortNumber
                , short param_i16_SearchAddress
                , Pegelwandler param_PegelwandlerTyp)
            {
                this.priv_b_ProcessRunning = true;
                this.priv_b_ProcessFinished = false;
                this.priv_i16_ComPortNumber = param_i16_ComPortNumber;
                this.priv_PegelwandlerType = param_PegelwandlerTyp;
                this.priv_i16_SearchAddress = param_i16_SearchAddress;

                // Switches Functions logging on in Normal mode and sets protocol logging with mode
                // 1 before the worker starts; both calls take effect for every later Functions
                // call, not only this run.
                byte b_Mode = 1;
                bool log = true;
                EASYBUSFunctions.Functions.ActivateLoggingMode
                    ( log
                    , EASYBUSFunctions.Functions.SystemLoggingMode.Normal);
                EASYBUSFunctions.Functions.ProtocollLoggingMode(ref log, ref b_Mode);

                // Throws InvalidOperationException if the previous run is still busy; the flags
                // above are already set by then.
                this.bgw.RunWorkerAsync();
            }

            public bool ProcessFinished { get { return this.priv_b_ProcessFinished; } }
            public bool ProcessRunning { get { return this.priv_b_ProcessRunning;} }
            /// <summary>
            /// Writing Error is the only way to clear a stored negative code before a new run.
            /// </summary>
            public short Error { get { return this.priv_i16_ErrorCode;  } set { this.priv_i16_ErrorCode = value;  } }
        }
        #endregion
        #region SystemInitialisation
        /// <summary>
        /// Scans one COM port: finds the bus master, applies its delay and converter settings, runs
        /// Sysinit, then addresses each found module, checks its ID and reports it through
        /// evh_FoundNewModule and progress updates. When the converter setting is 0, the scan is
        /// instead run inside the bus master by remote inquiry and the results are read back.
        /// </summary>
        public class SystemInitialisation
        {
            /// <summary>
            /// Background Worker
            /// </summary>
            private BackgroundWorker bgw;
            /// <summary>
            /// Progress Report and Reference Variable
            /// </summary>
            private cl_StatusReport StatusReport;
            /// <summary>
            /// Enthält den letzten erkannten Fehlercode
            /// </summary>
            private short ErrorCode;

            #region Events
            public event EventHandler evh_ProgressUpdate;
            public event EventHandler evh_FoundNewModule;
            public event EventHandler evh_FoundModule;
            #endregion

            private bool _b_ProcessFinished;
            private bool _b_ProcessRunning;
            private short _i16_LastError;

            /// <summary>
            /// Forwards module events from Functions during Sysinit; a throwing subscriber is
            /// logged instead of unwinding into Functions.Sysinit.
            /// </summary>
            private void Functions_evh_FoundModule(object sender, EventArgs e)
            {
                try
                {
                    object[] cl = sender as object[];
                    NeedfulThings.Functions.RaiseEvent(evh_FoundModule, cl );
                } 
                catch (Exception ex)
                {
                    // Frame 0 is this method; file name and line come out empty or 0 when no debug
                    // symbols are present.
                    StackTrace trace = new StackTrace(true);
                    string message = "Functions_evh_FoundModule: "
                        + trace.GetFrame(0).GetMethod() + "in File: "
                        + trace.GetFrame(0).GetFileName() + " in Line: "
                        + trace.GetFrame(0).GetFileLineNumber();
                    ErrorLogging.EventLogging.WriteEventLog((message + " failed...\n"), Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                }
            }

            /// <summary>
            /// Filled by StartProcessInBackground and read on the worker thread just before Sysinit
            /// to set the logging level.
            /// </summary>
            private bool _b_LoggingEnabled = false;
            private byte _b_LoggingMode = 0;



            /// <summary>
            /// Schnittstelle zwischen dem Backgroundworkerthema und dieser Klasse
            /// </summary>
            /// <param name="param_i16_ComPortNumber">
            /// Enthält die ComPortnummer, hier soll die SysInit ausgeführt werden
            /// </param>
            public void StartProcessInBackground(short param_i16_ComPortNumber,bool param_b_LoggingEnabled,byte param_b_LoggingMode )
            {
                this._b_LoggingEnabled = param_b_LoggingEnabled;
                this._b_LoggingMode = param_b_LoggingMode;
                this._b_ProcessRunning = true;
                this._b_ProcessFinished = false;
                // The port number travels as the worker argument and is read back with
                // Convert.ToInt16 in DoWork.
                this.bgw.RunWorkerAsync(param_i16_ComPortNumber);
            }


            public SystemInitialisation()
            {
                this.InitializeComponents();
            }

            public bool ProcessFinished { get { return this._b_ProcessFinished; } }
            public bool ProcessRunning { get { return this._b_ProcessRunning; } }
            /// <summary>
            /// Reading resets _i16_LastError to 0, then returns the stored value when it was
            /// negative and ErrorCode otherwise.
            /// </summary>
            public short LastError
            {
                get
                {
                    short tmp = _i16_LastError;
                    _i16_LastError = 0;
                    if (tmp < 0)
                        return tmp;
                    else
                        return this.ErrorCode;
                }
                set {    }
            }

            /// <summary>
            /// A negative value set here also goes through the LastError setter; DoWork uses this
            /// property for every intermediate result, so it ends up with the last call's code.
            /// </summary>
            public short Error { get { return this.ErrorCode; } set { this.ErrorCode = value; if (value < 0) LastError = value; } }
            /// <summary>
            /// Komponenten und Variablen Initialisieren
            /// </summary>
            private void InitializeComponents()
            {
                this.InitializeBackgroundWorker();
                this.ErrorCode = 0;
                this._b_ProcessFinished = false;
                this._b_ProcessRunning = false;
                // One report object for the life of this instance, reused by every ProgressChanged
                // call.
                this.StatusReport = new cl_StatusReport();
            }

            /// <summary>
            /// Background Worker Initialisieren
            /// </summary>
            private void InitializeBackgroundWorker()
            {
                this.bgw = new BackgroundWorker();
                this.bgw.WorkerReportsProgress = true;
                this.bgw.WorkerSupportsCancellation = true;

                this.bgw.DoWork += new DoWorkEventHandler(this.DoWork);
                this.bgw.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
                this.bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
            }

            /// <summary>
            /// Wird beim Abschluß der Hintergrundfunktion "Sysinit" aufgerufen.
            /// Der Wert der Funktion wird als Fehler bzw. Meldung übernommen.
            /// </summary>
            private void RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
            {
                // Wurde der Prozess abgebrochen?
                if (e.Cancelled)
                { 
                    // beim Abbruch nix tun!
                    return;
                }

                // Systeminitialisierung wurde abgeschlossen
                try
                { 
                    // Teste ob noch Fehlercode angekommen ist
                    if (e.Result != null && Convert.ToInt16(e.Result) < 0)
                    {
                        // Only negative results are copied into ErrorCode; a positive module count
                        // leaves it unchanged, and a null result is skipped by the null check.
                        this.ErrorCode = Convert.ToInt16(e.Result);
                    }
                    _b_ProcessRunning = false;
                    _b_ProcessFinished = true;
                }
                catch
                { }
            }

            /// <summary>
            /// Übernimmt den Fortschritt in den Statusbericht und meldet ihn über evh_ProgressUpdate
            /// </summary>
            private void ProgressChanged(Object sender, ProgressChangedEventArgs e)
            {
                // UserState is always the ProgressReport that DoWork passed; ReportProgress posts
                // asynchronously, so the fields read here are those of the shared object at the
                // time this handler runs.
                ProgressReport Report = (ProgressReport)e.UserState;
                ProgressReportValues r = Report.Progress;
                switch (r)
                {
                    case ProgressReportValues.StartedSysInitInBackGround:
                        // Marquee shows an indeterminate bar while the module count is still
                        // unknown.
                        StatusReport.Style      = ProgressBarStyle.Marquee;
                        RaiseEvent(evh_ProgressUpdate, StatusReport);
                        return;
                    case ProgressReportValues.SerchingModules:
                        StatusReport.Style      = ProgressBarStyle.Continuous;
                        // Example: Sysinit found 4 modules, MessageText is "4", so EndValue
                        // becomes 4 and the bar restarts at 0.
                        StatusReport.EndValue   = Convert.ToInt16(Report.MessageText);
                        StatusReport.Percentage = 0;
                        RaiseEvent(evh_ProgressUpdate, StatusReport);
                        return;
                    case ProgressReportValues.FoundNewModule:
                        // Text is the formatted ID plus the bus address in brackets, e.g. an ID at
                        // address 3 ends in " (3)"; tabs from the formatted ID are turned into
                        // spaces for single-line display.
                        StatusReport.ProgressText       = Conversions.GetIDNumberAsString(Report.ID)+ " ("+ Report.Address.ToString() + ")";
                        StatusReport.ProgressText       = StatusReport.ProgressText.Replace("\t", " ");
                        // ProgressPercentage is the 0-based module index DoWork passed to
                        // ReportProgress, not a percentage.
                        StatusReport.Percentage         = (short)e.ProgressPercentage;
                        StatusReport.Progress           = Report.Progress;
                        RaiseEvent(evh_ProgressUpdate, StatusReport);
                        return;
                    case ProgressReportValues.ErrorOccured:
                        // This case changes the report but raises no event, so subscribers see
                        // these values only with a later update.
                        StatusReport.Percentage         = 100;
                        StatusReport.ProgressText       = "-47";
                        return;
                    default:
                        {
                            return;
                        }

                }
            }

            /// <summary>
            /// hiermit wird die Systeminitialisierung im Hintergrund ausgeführt
            /// 
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void DoWork(Object sender, DoWorkEventArgs e)
            {
                // Initialisierung der Module
                // - Öffnen eines Ports
                // - Ausführen der Systeminit für den Port
                // - Schließen des geöffneten Ports


                try
                { 
                    #region Variablendeklaration
                    short i16_ComPort;
                    short x;                                        // Variable für Funktionsaufruf
                    short AnzahlModule = 0;                         // Enthält Anzahl der gefundenen Module
                    // One ProgressReport is reused for every ReportProgress call in this run.
                    ProgressReport ProgressReport = new ProgressReport();

                    BusMaster bm = null;
                    #endregion

                    #region Öffnen des Hardware COM-Ports




                    //schonmal hier darauf hinweisen welcher com port geprüft wird, da die Sysint auch 
                    //nocheinmal pro Modul eine Meldung ausgibt, wird das nicht so sehr ins Gewicht fallen.

                    
                    i16_ComPort = Convert.ToInt16(e.Argument);

                    // The first report goes out before the port is opened, so the UI switches to
                    // the marquee bar at once.
                    ProgressReport.ComPortNumber = i16_ComPort;
                    ProgressReport.Progress = ProgressReportValues.StartedSysInitInBackGround;
                    bgw.ReportProgress(1, (object)ProgressReport);

                    // Baudrate is passed as the third OpenCom argument, the same position
                    // QueryModule fills with the converter type; it stays 1 unless the bus master
                    // overrides it, and 0 selects the remote-inquiry path below.
                    short Baudrate = 1;
                    short iPort = 0;

                    // A negative Error left from an earlier run skips the whole scan; only the
                    // final CloseCom below still runs.
                    if (Error >= 0)
                    {
                        Error = Functions.OpenCom(i16_ComPort, 4800 ,1);
                        // On -2 the port is closed and opened once more; any other negative result
                        // is left as it is.
                        if(Error == -2)
                        {
                            Error = Functions.CloseCom(i16_ComPort);
                            if (Error >= 0)
                            {
                                Error = Functions.OpenCom(i16_ComPort, 4800, 1);
                            }
                        }
                        if (Error >= 0)
                        { 
                            // Suche nach Busmaster und, wenn Busmaster gefunden,
                            // weitere Settings auslesen (additional Delay und Convertertyp)
                            Error = Functions.SearchEasyBusMaster(out bm);
                            // The port is closed right after the master search so it can be
                            // reopened with the converter setting the master reports. The search
                            // result in Error is replaced by the OpenCom call below, so only bm
                            // decides the next steps.
                            Functions.CloseCom(i16_ComPort);
                            if (bm != null)
                            {
                                // Settings are read only from a found master, and only when it
                                // asks for an extra delay or a converter override.
                                if (bm.AdditionalDelay != 0 || bm.OverwriteConverterType)
                                {
                                    // The delay is set only when the master name contains this
                                    // text; its result becomes Error but is replaced by the next
                                    // OpenCom call.
                                    if (bm.Name.Contains("EBUW232A"))
                                    {
                                        Error = (short)Functions.SetAdditionalDelayTime(bm.AdditionalDelay);
                                    }
                                    if (bm.OverwriteConverterType) 
                                    {
                                        // With an override the converter type becomes the third
                                        // OpenCom argument; a type of 0 leads to the
                                        // remote-inquiry branch.
                                        Baudrate = (short)bm.ConverterType;
                                    }
                                }
                            }

                            // Reopened with the possibly changed setting; failure ends the scan
                            // with Error negative and e.Result unset.
                            Error = Functions.OpenCom(i16_ComPort, 4800, Baudrate);

                            if (Error >= 0)
                            {

                                #region "Ausführen der Initialisierung"

                                // Baudrate can be 0 only when bm was found and set that override,
                                // so bm is not null in the else branch.
                                if (Baudrate != 0)
                                {
                                    // Logging is switched to the level given to
                                    // StartProcessInBackground just before Sysinit; the byte is
                                    // mapped onto SystemLoggingMode.
                                    Functions
                                        .ActivateLoggingMode
                                        ( _b_LoggingEnabled
                                        , NeedfulThings.Conversions.NumToEnum<Functions.SystemLoggingMode>((int)_b_LoggingMode));

                                    DateTime StartTime
                                    = DateTime.UtcNow;

                                    // The handler is attached only around Sysinit so module events
                                    // raised during it are forwarded; Sysinit is called with 255
                                    // and its return value is the module count or a negative code.
                                    Functions.evh_FoundModule += new EventHandler(Functions_evh_FoundModule);
                                    // Systeminitialisierung ausführen. Der Hardware COM-Port
                                    // kann nicht übergeben werden, da er nicht als Konstante drinsteht.
                                    x = Functions.Sysinit((short)255);
                                    Functions.evh_FoundModule -= new EventHandler(Functions_evh_FoundModule);

                                    DateTime StopTime = DateTime.UtcNow;
                                    TimeSpan diff = new TimeSpan(StopTime.Ticks - StartTime.Ticks);
                                    // Logs the seconds component and the milliseconds component
                                    // joined by a comma, e.g. 2 s 345 ms is written as "SysInit:
                                    // 2,345[Sec]".
                                    ErrorLogging.EventLogging.WriteEventLog("SysInit: " + diff.Seconds + "," + diff.Milliseconds + "[Sec]", EventLogEntryType.SuccessAudit);
                                    Functions.CloseCom(i16_ComPort);

                                    // A negative Sysinit result becomes both Error and e.Result,
                                    // so RunWorkerCompleted copies it into ErrorCode.
                                    if (x < 0)
                                    {
                                        ProgressReport.Progress = ProgressReportValues.ErrorOccured;
                                        ProgressReport.MessageText = x.ToString();
                                        Error = x;
                                        e.Result = x;
                                        bgw.CancelAsync();
                                    }
                                    else
                                    {

                                        #region "Ausgabe aller gefundenen Module"

                                        // Setzen Progressreport
                                        ProgressReport.Progress = ProgressReportValues.SerchingModules;
                                        // The count is passed as text and parsed back in
                                        // ProgressChanged to set EndValue.
                                        ProgressReport.MessageText = x.ToString();
                                        bgw.ReportProgress(1, (object)ProgressReport);
                                        // With 0 modules no addressing is done and e.Result is not
                                        // set on this path.
                                        if (x > 0)
                                        {
                                            try
                                            {
                                                Error = Functions.OpenCom(i16_ComPort, 4800, Baudrate);
                                                StartTime = DateTime.UtcNow;
                                                // First pass: module index iPort gets bus address
                                                // iPort + 1 with the ID ReadID returns for that
                                                // index, e.g. 3 modules get addresses 1, 2 and 3.
                                                for (iPort = 0; iPort < x; iPort++)
                                                {
                                                    short address = 0;
                                                    //Groupidcharakter setzen
                                                    double Value = 0;
                                                    int ModuleID = Functions.ReadID(iPort);

                                                    Error = Functions.Transmit((short)(iPort + 1), EBTransmitFunktion.SetGroupIdChar, ref address, ref Value, ref ModuleID);
                                                    Thread.Sleep(0);
                                                }
                                                // Small buses get a 500 ms pause after addressing;
                                                // with more than 5 modules the second pass starts at
                                                // once.
                                                if(x <= 5)
                                                    Thread.Sleep(500);
                                                // Second pass asks each address for its ID and
                                                // compares it with the ID ReadID gives for that
                                                // index.
                                                for (iPort = 0; iPort < x; iPort++)
                                                {
                                                    Thread.Sleep(0);
                                                    short i16_Address = (short)(iPort + 1);
                                                    int i32_ID =0;
                                                    short addr =0;

                                                    
                                                    double d = 0;
                                                    int ModuleID = Functions.ReadID(iPort);
                                                    Error = Functions.Transmit(i16_Address, EBTransmitFunktion.RequestID, ref addr, ref d, ref i32_ID);

                                                    // A module counts as found when the request
                                                    // succeeded or returned -38 and the returned ID
                                                    // matches; the first failure ends the pass.
                                                    if ((Error >= 0 || Error == -38) && ModuleID == i32_ID)
                                                    {
                                                        string ModulePort = "";
                                                        Functions.GetDeviceDesignator(i16_Address,out ModulePort);
                                                        cl_ModuleFound t = new cl_ModuleFound();
                                                        t.Address = i16_Address;
                                                        t.IDNumber = i32_ID;
                                                        t.Error = Error;
                                                        t.IsModule = true;
                                                        t.ComPortNumber = i16_ComPort;
                                                        t.ModuleName = ModulePort;
                                                        try
                                                        {
                                                            // Raised on the worker thread, so subscribers get a
                                                            // cl_ModuleFound as sender and must marshal to the
                                                            // UI themselves; a throwing subscriber is logged and
                                                            // the pass continues.
                                                            RaiseEvent(evh_FoundNewModule, t);
                                                        }
                                                        catch (Exception ex)
                                                        { 
                                                            StackTrace trace = new StackTrace(true);
                                                            string message = "Raise Event Sysinit Function: "
                                                                + trace.GetFrame(0).GetMethod() + "in File: "
                                                                + trace.GetFrame(0).GetFileName() + " in Line: "
                                                                + trace.GetFrame(0).GetFileLineNumber();
                                                            ErrorLogging.EventLogging.WriteEventLog((message + " failed...\n"), Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error); 
                                                        }
                                                        // Setzen Progressreport
                                                        ProgressReport.Progress = ProgressReportValues.FoundNewModule;
                                                        ProgressReport.ID = i32_ID;
                                                        ProgressReport.Address = i16_Address;

                                                        // The loop index is sent as the progress value,
                                                        // which ProgressChanged stores as Percentage against
                                                        // EndValue.
                                                        bgw.ReportProgress((int)iPort, (object)ProgressReport);
                                                    }
                                                    else
                                                    {
                                                        // Setting x to 0 makes the result written after the
                                                        // finally 0, which replaces the error code put in
                                                        // e.Result here.
                                                        x = 0;

                                                        // Retourn Fehlercode an Backroundworker
                                                        e.Result = (object)Error;
                                                        break;
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                StackTrace trace = new StackTrace(true);
                                                string message = "Function: "
                                                    + trace.GetFrame(0).GetMethod() + "in File: "
                                                    + trace.GetFrame(0).GetFileName() + " in Line: "
                                                    + trace.GetFrame(0).GetFileLineNumber();
                                                ErrorLogging.EventLogging.WriteEventLog((message + " failed...\n"), Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error); 
                                            }
                                            finally
                                            {
                                                // The port is closed whether the pass ended
                                                // normally, by break or by an exception.
                                                Functions.CloseCom(i16_ComPort);
                                            }
                                            StopTime = DateTime.UtcNow;
                                            diff = new TimeSpan(StopTime.Ticks - StartTime.Ticks);
                                            ErrorLogging.EventLogging.WriteEventLog("Assigning Addresses: " + diff.Seconds + "," + diff.Milliseconds + "[Sec]", EventLogEntryType.SuccessAudit);

                                            // Retourn Anzahl der Module an Backworker

                                            e.Result = (object)x;
                                        }
                                        
                                        #endregion
                                    }

                                }
                                else
                                {
                                    // Remote path: the scan runs inside the bus master, addressed
                                    // as 254, and only masters that support remote inquiry and are
                                    // bus capable take it; others end with result 0.
                                    if (bm.SupportsRemoteInquiry && bm.IsBusCapable)
                                    {
                                        DateTime StartTime = DateTime.UtcNow;

                                        // SysInit im BIM-Modul ausführen
                                        DateTime StopTime = DateTime.UtcNow;
                                        TimeSpan diff = new TimeSpan(StopTime.Ticks - StartTime.Ticks);
                                        int time = diff.Seconds * 1000 + diff.Milliseconds;
                                        int address = 0;
                                        short Baudrate14 = 0;
                                        double d = 0;
                                        // Starts the remote inquiry; the next loop polls for its
                                        // result.
                                        x = Functions.Transmit((short)(254), EBTransmitFunktion.RemoteInquiry, ref Baudrate14, ref d, ref address);
                                        // Polls every 500 ms until the result call returns 0 or
                                        // 120 000 ms have passed, so at most about 240 polls; the
                                        // port is then closed either way.
                                        do
                                        {
                                            Thread.Sleep(500);
                                            x = Functions.Transmit((short)(254), EBTransmitFunktion.RemoteInquiryResult, ref Baudrate14, ref d, ref address);
                                            StopTime = DateTime.UtcNow;
                                            diff = new TimeSpan(StopTime.Ticks - StartTime.Ticks);
                                            time = (int)diff.TotalMilliseconds;
                                        }
                                        while ((x != 0) && (time < 120 * 1000));

                                        // The port is closed and reopened before the answer data
                                        // is requested; a close error ends the run with that code
                                        // in e.Result.
                                        x = Functions.CloseCom(i16_ComPort);
                                        if (x < 0)
                                        {
                                            Error = x;
                                            e.Result = Error;
                                            bgw.CancelAsync();
                                        }
                                        else
                                        {
                                            Error = Functions.OpenCom(i16_ComPort, 4800, Baudrate);
                                            if (Error < 0)
                                            {
                                                e.Result = Error;
                                                bgw.CancelAsync();
                                            }
                                            // Antwortdaten anfordern
                                            Error = Functions.Transmit((short)(254), EBTransmitFunktion.RemoteInquiryFlags, ref Baudrate14, ref d, ref address);
                                            // The flag request fills address; a negative return
                                            // ends the run with that code as the result.
                                            if (Error < 0)
                                            {
                                                e.Result = Error;
                                                bgw.CancelAsync();
                                            }
                                            else
                                            {
                                                // If either bit of 0xC000 is set in the flags, the
                                                // run ends with -47 as result and a message box;
                                                // e.g. 0x8000 or 0x4003 take this branch, 0x0003
                                                // does not.
                                                if (((short)address & 0xC000) > 0)
                                                {
                                                    e.Result = (int)-47;
                                                    ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.EB2000SysteminintialisierungZuVieleModuleAngeschlossen);
                                                    bgw.CancelAsync();
                                                }
                                                else
                                                {
                                                    // The result request returns the module count in
                                                    // address, which becomes both the count and
                                                    // e.Result, e.g. 6 gives addresses 1 to 6.
                                                    Error = Functions.Transmit((short)(254), EBTransmitFunktion.RemoteInquiryResult, ref Baudrate14, ref d, ref address);
                                                    AnzahlModule = (short)address;
                                                    e.Result = (object)(short)address;
                                                    if (AnzahlModule > 0)
                                                    {
                                                        // Each module is read by address iPort + 1; the ID
                                                        // comes from GetIDNumber rather than a bus request.
                                                        for (iPort = 0; iPort < AnzahlModule; iPort++)
                                                        {
                                                            short i16_Address = (short)(iPort + 1);
                                                            string ModulePort = "";
                                                            int i32_ID = Functions.GetIDNumber(i16_Address);
                                                            // Baudrate receives the designator call's return
                                                            // value here; it is not used for the port again in
                                                            // this branch.
                                                            Baudrate = Functions.GetDeviceDesignator(i16_Address, out ModulePort);
                                                            cl_ModuleFound t = new cl_ModuleFound();
                                                            t.Address = i16_Address;
                                                            t.IDNumber = i32_ID;
                                                            t.Error = Error;
                                                            t.IsModule = true;
                                                            t.ComPortNumber = i16_ComPort;
                                                            t.ModuleName = ModulePort;
                                                            RaiseEvent(evh_FoundNewModule, t);

                                                            // Setzen Progressreport
                                                            ProgressReport.Progress = ProgressReportValues.FoundNewModule;
                                                            ProgressReport.ID = i32_ID;
                                                            ProgressReport.Address = i16_Address;

                                                            bgw.ReportProgress((int)iPort, (object)ProgressReport);
                                                        }
                                                    }
                                                    // A close error replaces the module count in
                                                    // e.Result with the negative code.
                                                    x = Functions.CloseCom(i16_ComPort);
                                                    if (x < 0)
                                                    {
                                                        Error = x;
                                                        e.Result = Error;
                                                        bgw.CancelAsync();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A master without remote inquiry support reports 0
                                        // modules.
                                        e.Result = 0;
                                        AnzahlModule = 0;
                                    }
                                }
                                #endregion
                            }
                        }
                    }
                    #endregion
                    // Runs on every path that ends without an exception, even after the port was
                    // closed above; its result is not checked.
                    Functions.CloseCom(i16_ComPort);
                }
                catch (Exception ex)
                {
                    // An exception leaves e.Result as last set, or null, which RunWorkerCompleted
                    // skips.
                    ErrorLogging.ErrorLogging.ExceptionRaised(ex);
                }
            }

            /// <summary>
            /// Copying the delegate to a local keeps the null check and the call on the same list,
            /// even if a subscriber detaches in between; the payload goes in sender and EventArgs
            /// is null.
            /// </summary>
            private void RaiseEvent(EventHandler e, object o)
            {
                EventHandler handler = e;
                if (handler != null)
                {
                    handler(o, null);
                } 
            }
        }

        #endregion
        #region QueryModule
        /// <summary>
        /// Opens a port with given baud rate and converter, sends RequestID to one address, closes
        /// the port, and keeps the request result as Error.
        /// </summary>
        public class QueryModule
        {
            private short i16_Error;
            private bool _b_ProcessFinished;
            private bool _b_ProcessRunning;

            public QueryModule()
            {
                this.InitializeComponents();

            }


            /// <summary>
            /// Background Worker
            /// </summary>
            private BackgroundWorker bgw;

            /// <summary>
            /// Komponenten und Variablen Initialisieren
            /// </summary>
            private void InitializeComponents()
            {
                this.InitializeBackgroundWorker();
                i16_Error = 0;
                _b_ProcessFinished = false;
                _b_ProcessRunning = false;
            }

            /// <summary>
            /// Background Worker Initialisieren
            /// </summary>
            private void InitializeBackgroundWorker()
            {
                this.bgw = new BackgroundWorker();
                this.bgw.WorkerReportsProgress = true;
                this.bgw.WorkerSupportsCancellation = true;

                this.bgw.DoWork                     += new DoWorkEventHandler(this.DoWork);
                this.bgw.RunWorkerCompleted         += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
            }

            /// <summary>
            /// Wird beim Abschluß der Hintergrundfunktion aufgerufen.
            /// Der Wert der Funktion wird als Fehler bzw. Meldung übernommen.
            /// </summary>
            private void RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
            {
                // Wurde der Prozess abgebrochen?
                if (e.Cancelled)
                { 
                    // beim Abbruch nix tun!
                }

                // Abfrage wurde abgeschlossen
                if (e.Error != null)
                    ErrorLogging.ErrorLogging.ExceptionRaised(e.Error);
                else
                    i16_Error = Convert.ToInt16(e.Result);
                // Runs for every outcome, including an exception in DoWork, which is logged and
                // leaves Error at the value DoWork last wrote.
                this._b_ProcessRunning = false;
                this._b_ProcessFinished = true;
            }

            /// <summary>
            /// hiermit wird das Modul an der übergebenen Adresse im Hintergrund abgefragt
            /// 
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void DoWork(Object sender, DoWorkEventArgs e)
            {
                // Abfrage des Moduls
                // - Öffnen eines Ports
                // - Abfrage des Moduls an der Adresse
                // - Schließen des geöffneten Ports

                object[] obj            = (object[])e.Argument;
                // Indices must match the packing order in StartProcessInBackground: 0 port, 1 baud
                // rate, 2 converter, 3 address.
                short i16_PortNumber    = Convert.ToInt16(obj[0]);
                short i16_Baudrate      = Convert.ToInt16(obj[1]);
                short i16_Pegelwandler  = Convert.ToInt16(obj[2]);
                short i16_Address       = Convert.ToInt16(obj[3]);

                #region Öffnen des Hardware COM-Ports
                // Error is written here from the worker thread; RunWorkerCompleted later replaces
                // it with e.Result.
                Error = Functions.OpenCom(i16_PortNumber, i16_Baudrate, i16_Pegelwandler);
                // Same single close-and-reopen retry on -2 as in SystemInitialisation.
                if (Error == -2)
                {
                    Error = Functions.CloseCom(i16_PortNumber);
                    if (Error >= 0)
                    {
                        Error = Functions.OpenCom(i16_PortNumber, i16_Baudrate, i16_Pegelwandler);
                    }
                }
                if (Error >= 0)
                {
                    short bAddr = 0;
                    int v1 = 0;
                    double v2 = 0;
                    // The RequestID return code becomes the result; the returned ID in v1 is not
                    // passed on. The CloseCom result set into Error below is replaced by this
                    // result when the worker completes.
                    e.Result = Functions.Transmit(i16_Address, EBTransmitFunktion.RequestID, ref bAddr, ref v2, ref v1);
                    Error = Functions.CloseCom(i16_PortNumber); 
                }
                else
                { 
                    // A failed open makes the open error the result, so Error keeps the negative
                    // code after completion.
                    e.Result = Error;
                }
                #endregion
            }
            public short Error
            { 
                get 
                {
                    return i16_Error;
                }
                set 
                {
                    i16_Error = value;
                }
            }

            public bool ProcessFinished { get { return this._b_ProcessFinished; } }
            public bool ProcessRunning { get { return this._b_ProcessRunning; } }

            public void StartProcessInBackground
                (short param_i16_ComPortNumber
                ,short param_i16_Baudrate
                ,short param_i16_Pegelwandler
                ,short param_i16_Address)
            {
                // ProcessFinished is reset here, so it stays false while a run is busy.
                this._b_ProcessRunning = true;
                this._b_ProcessFinished = false;
                // The array is the only channel to DoWork, so its order must stay in step with the
                // reads there.
                object[] param = new object[4];
                param[0] = param_i16_ComPortNumber;
                param[1] = param_i16_Baudrate;
                param[2] = param_i16_Pegelwandler;
                param[3] = param_i16_Address;
                this.bgw.RunWorkerAsync(param);
            }
        }
        #endregion
        #region AssignModulesOnAddressZero
        /// <summary>
        /// Klasse für Module die ohne Adresse am Port hängen
        /// </summary>
        public class AssignModulesOnAddressZero
        {
            private short i16_Error;
            private bool _b_ProcessFinished;
            private bool _b_ProcessRunning;

            public AssignModulesOnAddressZero()
            {
                this.InitializeComponents();

            }
            /// <summary>
            /// Background Worker
            /// </summary>
            private BackgroundWorker bgw;

            /// <summary>
            /// Komponenten und Variablen Initialisieren
            /// </summary>
            private void InitializeComponents()
            {
                this.InitializeBackgroundWorker();
                i16_Error = 0;
                _b_ProcessFinished = false;
                _b_ProcessRunning = false;
            }

            /// <summary>
            /// Background Worker Initialisieren
            /// </summary>
            private void InitializeBackgroundWorker()
            {
                this.bgw = new BackgroundWorker();
                this.bgw.WorkerReportsProgress = true;
                this.bgw.WorkerSupportsCancellation = true;

                this.bgw.DoWork += new DoWorkEventHandler(this.DoWork);
                this.bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
            }

            /// <summary>
            /// Wird beim Abschluß der Hintergrundfunktion aufgerufen.
            /// Der Wert der Funktion wird als Fehler bzw. Meldung übernommen.
            /// </summary>
            private void RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
            {
                // Wurde der Prozess abgebrochen?
                if (e.Cancelled)
                {
                    // beim Abbruch nix tun!
                }

                // DoWork leaves e.Result null and Convert.ToInt16 turns null into 0, so Error
                // becomes 0 after every run.
                i16_Error = Convert.ToInt16(e.Result);
                this._b_ProcessRunning = false;
                this._b_ProcessFinished = true;
            }

            private void DoWork(Object sender, DoWorkEventArgs e)
            {
            }

            public short Error { get { return i16_Error;  } set  { i16_Error = value;  } }

            public bool ProcessFinished { get { return this._b_ProcessFinished; } }
            public bool ProcessRunning { get { return this._b_ProcessRunning; } }

            public void StartProcessInBackground
                (short param_i16_ComPortNumber
                ,short param_i16_Baudrate
                ,short param_i16_Pegelwandler
                ,short param_i16_Address)
            {
                this._b_ProcessRunning = true;
                this._b_ProcessFinished = false;
                // Same packing order as QueryModule: 0 port, 1 baud rate, 2 converter, 3 address.
                object[] param = new object[4];
                param[0] = param_i16_ComPortNumber;
                param[1] = param_i16_Baudrate;
                param[2] = param_i16_Pegelwandler;
                param[3] = param_i16_Address;
                this.bgw.RunWorkerAsync(param);
            }

            private void Check()
            {
            }
        }
        #endregion
    }
    #endregion
}
