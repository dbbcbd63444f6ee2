/*
 * Runs a bus system initialisation off the calling thread: a BackgroundWorker opens the COM port
 * with the stored port settings, calls Functions.Sysinit and reports back through events. Callers
 * set the port first with PortSettings and then call StartProcessInBackground, which checks the
 * settings, resets IsProcessStillRunning and starts the worker. While Sysinit runs, each module
 * reported by Functions is forwarded to evh_FoundModule subscribers with a UInt32 value. When the
 * worker completes, the status flags are updated and evh_ProcessFinished is raised through an
 * internal private event. ErrorCode, the flags and the timing fields are shared between the worker
 * and the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using NeedfulThings;
using static EASYBUSFunctions.ErrorReport;
using EASYBUSCommands;

namespace EASYBUSFunctions
{
	public class EBSysInitInBackground
	{
        #region BackgroundWorker
        /// <summary>
        /// Created once in the constructor and reused for every run; a new run may only start after
        /// the previous one completed, because RunWorkerAsync throws InvalidOperationException
        /// while the worker is busy.
        /// </summary>
        private BackgroundWorker bgw;
        private bool _b_ProcessFinished = false;
        private bool _b_ProcessRunning = false;
        private TimeSpan _ts_TotalTime = new TimeSpan(0);
        private TimeSpan _ts_TransmitTime = new TimeSpan(0);
        /// <summary>
        /// Set to the start time of the run only when OpenCom fails or an exception is caught;
        /// after a successful run it keeps its earlier value, initially DateTime(0).
        /// </summary>
        private DateTime _dt_Time = new DateTime(0);
        #endregion

        /// <summary>
        /// Signalled at the end of DoWork on the worker thread, before RunWorkerCompleted runs, so
        /// a waiter released by it cannot assume evh_ProcessFinished has already been raised.
        /// </summary>
        public ManualResetEvent IsProcessStillRunning = new ManualResetEvent(false);

        private bool _b_ReadStatusCodeImmediately = false;
        private bool _b_ReadIDNumberBeforeStartingAction = false;
        /// <summary>
        /// -1 marks a setting as not yet given; StartProcessInBackground refuses to start until
        /// PortSettings has supplied usable values.
        /// </summary>
        private short _i16_ComPort = -1, _i16_BaudRate = -1, _i16_PegelWandler = -1, _i16_Address = -1;
        private int _i32_IDNumber = 0;
        private int _i32_AdditionalDelay = 0;
        private UInt16 _i16_StausCode = 0;

        /// <summary>
        /// Holds the OpenCom result, then the Sysinit result; negative values mean failure, -47
        /// means an exception was caught, and it is reset to 0 on each start.
        /// </summary>
        public short ErrorCode = 0;

        public EBSysInitInBackground() : base()
        {
            InitializeComponents();
            // Chains the internal completion event to the public evh_ProcessFinished.
            evh_ProcessHadBeenFinished += new EventHandler(EBSysInitInBackground_evh_ProcessHadBeenFinished);
        }

        void EBSysInitInBackground_evh_ProcessHadBeenFinished(object sender, EventArgs e)
        {
            // The incoming sender is e.Result, but the public event gets this instance as sender,
            // so subscribers read the outcome from ErrorCode.
            RaiseEvent(evh_ProcessFinishedEvent, this);
        }

        #region Initialisation
        private void InitializeComponents()
        {
            InitializeBackgroundWorker();

            _b_ProcessFinished = false;
            _b_ProcessRunning = false;
            _i16_ComPort = -1;
            _i16_BaudRate = -1;
            _i16_PegelWandler = -1;
            _i16_Address = -1;
        }

        private void InitializeBackgroundWorker()
        {
            bgw = new BackgroundWorker();
            bgw.WorkerReportsProgress = true;
            bgw.WorkerSupportsCancellation = true;
            bgw.DoWork += new DoWorkEventHandler(DoWork);
            bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
        }
        #endregion

        #region Background Events
        /// <summary>
        /// With a synchronization context such as the WinForms UI thread, BackgroundWorker runs
        /// this on the thread that called RunWorkerAsync.
        /// </summary>
        private void RunWorkerCompleted(object sender,
                                            RunWorkerCompletedEventArgs e)
        {
            _b_ProcessRunning = false;
            _b_ProcessFinished = true;
            RaiseEvent(evh_ProcessHadBeenFinished, e.Result);
        }

        private void ProgressChanged(object sender,
                                            ProgressChangedEventArgs e)
        {
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            DateTime dt_Timeout = DateTime.UtcNow;
            try
            {
                ErrorCode = Functions.OpenCom(_i16_ComPort, _i16_BaudRate, _i16_PegelWandler);
                if (_i32_AdditionalDelay > 0)
                {
                    // Applied after the port is opened and only for a positive delay, so the
                    // default 0 leaves the delay untouched.
                    Functions.SetAdditionalDelayTime(_i32_AdditionalDelay);
                }
                if (ErrorCode >= 0)
                {
                    // Subscribed only for the duration of Sysinit; the removal with a new delegate
                    // works because delegates compare equal by target and method.
                    Functions.evh_FoundModule += new EventHandler(Functions_evh_FoundModule);
                    ErrorCode = Functions.Sysinit((byte)0xFF);
                    Functions.evh_FoundModule -= new EventHandler(Functions_evh_FoundModule);

                    if (ErrorCode >= 0)
                    {
                        e.Result = ErrorCode;
                    }
                    else
                    {
                        e.Result = ErrorCode;
                        // On success the port stays open; it is closed only when Sysinit fails. If
                        // OpenCom fails, e.Result stays null.
                        Functions.CloseCom(_i16_ComPort);
                    }

                }  // ende if - Port wurde erfolgreich geöffnet
                else
                {
                    _dt_Time = dt_Timeout;
                }
            } // ende try
            catch
            {
                // Any exception, from opening the port or from Sysinit, ends up as -47; the port
                // is not closed on this path.
                ErrorCode = -47;
                _dt_Time = dt_Timeout;
                e.Result = ErrorCode;
            } // ende catch

            // Measured from the start of DoWork, so it includes opening the port.
            _ts_TotalTime = DateTime.UtcNow - dt_Timeout;
            // The event is set on every path and never reset here; it is reset when the next run
            // is started.
            IsProcessStillRunning.Set();

        }  // ende DoWork
        #endregion

        #region Events

        /// <summary>
        /// The local copy keeps a concurrent unsubscribe from nulling the delegate between the
        /// check and the call; handlers receive null EventArgs and must not dereference it.
        /// </summary>
        private void RaiseEvent(EventHandler param_eh_Event, object param_o_Sender)
        {
            EventHandler eh = param_eh_Event;
            if (eh != null)
            {
                eh(param_o_Sender, null);
            }
        }

        #region Event - evh_ProcessHadBeenFinished
        private event EventHandler evh_ProcessHadBeenFinished = null;
        #endregion

        #region Event - evh_ProcessFinished
        private EventHandler evh_ProcessFinishedEvent = null;

        /// <summary>
        /// Lock-free subscription: read the current list, combine, and swap it in only if the field
        /// still holds what was read; otherwise retry with the newer list.
        /// </summary>
        public event EventHandler evh_ProcessFinished
        {
            add
            {
                EventHandler eh;
                EventHandler eh2 = evh_ProcessFinishedEvent;
                do
                {
                    eh = eh2;
                    EventHandler eh3 = (EventHandler)Delegate.Combine(eh, value);
                    eh2 = Interlocked.CompareExchange(ref evh_ProcessFinishedEvent, eh3, eh);
                }
                while (eh2 != eh);
            }
            remove
            {
                EventHandler eh;
                EventHandler eh2 = evh_ProcessFinishedEvent;
                do
                {
                    eh = eh2;
                    EventHandler eh3 = (EventHandler)Delegate.Remove(eh, value);
                    eh2 = Interlocked.CompareExchange(ref evh_ProcessFinishedEvent, eh3, eh);
                }
                while (eh2 != eh);
            }
        }  // ende event - evh_ProcessFinished
        #endregion

        #region Event - evh_FoundModule
        private EventHandler evh_FoundModuleEvent = null;

        /// <summary>
        /// The sender must be an object[] whose first element is a boxed UInt32; a null sender
        /// array or another boxed type throws, and the exception is logged instead of propagated.
        /// </summary>
        private void Functions_evh_FoundModule(object sender, EventArgs e)
        {
            try
            {
                object[] o = sender as object[];
                NeedfulThings.Functions.RaiseEvent(evh_FoundModuleEvent, new object[] { (UInt32) o[0] });
            }
            catch (Exception e1)
            {
                // Frame 0 is this handler itself; file name and line number are only filled when
                // debug symbols are available.
                StackTrace Path = new StackTrace(true);
                String ProcedureName = "Functions_evh_FoundModule: " + Path.GetFrame(0).GetMethod().ToString();
                String Filename = "in File: " + Path.GetFrame(0).GetFileName();
                String Linenumber = " in Line: " + Path.GetFrame(0).GetFileLineNumber().ToString();

                ProcedureName = ProcedureName + Filename + Linenumber;
                ErrorLogging.EventLogging.WriteEventLog(ProcedureName + " failed...\n", Assembly.GetExecutingAssembly(), e1, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Same compare-exchange loop as evh_ProcessFinished, guarding evh_FoundModuleEvent.
        /// </summary>
        public event EventHandler evh_FoundModule
        {
            add
            {
                EventHandler eh;
                EventHandler eh2 = evh_FoundModuleEvent;
                do
                {
                    eh = eh2;
                    EventHandler eh3 = (EventHandler)Delegate.Combine(eh, value);
                    eh2 = Interlocked.CompareExchange(ref evh_FoundModuleEvent, eh3, eh);
                }
                while (eh2 != eh);
            }
            remove
            {
                EventHandler eh;
                EventHandler eh2 = evh_FoundModuleEvent;
                do
                {
                    eh = eh2;
                    EventHandler eh3 = (EventHandler)Delegate.Remove(eh, value);
                    eh2 = Interlocked.CompareExchange(ref evh_FoundModuleEvent, eh3, eh);
                }
                while (eh2 != eh);
            }
        }  // ende event - evh_FoundModule

        #endregion

        #endregion

        #region Aktionen
        /// <summary>
        /// Example: COM 3, baud 9600, converter 0, address 5 starts the worker. COM 0 or baud 2400
        /// pass none of the specific checks and fall to the last branch, returning
        /// BackgroundTaskKonnteNichtGestartetWerden.
        /// </summary>
        public ProgrammErrors StartProcessInBackground(short param_i16_Address, EBTransmitFunktion param_EBTC_TransmitCode, Boolean param_b_ReadStatusCodeImmedeately, Boolean param_b_ReadIDNumberBeforeStartingAction)
        {
            _b_ReadStatusCodeImmediately = param_b_ReadStatusCodeImmedeately;
            _b_ReadIDNumberBeforeStartingAction = param_b_ReadIDNumberBeforeStartingAction;

            if (_i16_PegelWandler > -1 && _i16_ComPort > 0 && _i16_BaudRate >= 4800 && param_i16_Address >= 0)
            {
                // Flags are set before RunWorkerAsync so a caller polling right after this call
                // already sees the run as active.
                _b_ProcessRunning = true;
                _b_ProcessFinished = false;
                ErrorCode = 0;
                // Reset before the start so that a waiter blocks until this run's DoWork ends, not
                // a previous one.
                IsProcessStillRunning.Reset();
                bgw.RunWorkerAsync();
                return ProgrammErrors.OK;
            }
            else
            {
                if (_i16_ComPort < 0)
                {
                    return ProgrammErrors.SchnittstellenEinstellungenNichtGesetztComPort;
                }
                else if (_i16_PegelWandler < 0)
                {
                    return ProgrammErrors.SchnittstellenEinstellungenNichtGesetztPegelWandler;
                }
                else if (_i16_BaudRate < 0)
                {
                    return ProgrammErrors.SchnittstellenEinstellungenNichtGesetztBaudRate;
                }
                else if (param_i16_Address < 0)
                {
                    return ProgrammErrors.EinstellungenNichtGesetztGeräteAdresse;
                }
                else
                {
                    _b_ProcessRunning = false;
                    _b_ProcessFinished = true;
                    return ProgrammErrors.BackgroundTaskKonnteNichtGestartetWerden;
                }
            }

        }
        #endregion

        #region 'Getter' und 'Setter'
        public void PortSettings(short param_i16_ComPortNumber, short param_i16_BaudRate, short param_i16_ConverterType)
        {
            // Delay 0 means DoWork skips SetAdditionalDelayTime.
            PortSettings(param_i16_ComPortNumber, param_i16_BaudRate, param_i16_ConverterType, 0);
        }

        public void PortSettings(short param_i16_ComPortNumber, short param_i16_BaudRate, short param_i16_ConverterType, int param_i32_AdditionalDelay)
       {
           // No checks here; the values are validated when a run is started.
           _i16_BaudRate = param_i16_BaudRate;
           _i16_ComPort = param_i16_ComPortNumber;
           _i16_PegelWandler = param_i16_ConverterType;
           _i32_AdditionalDelay = param_i32_AdditionalDelay;
       }  // end public void PortSettings(...)

        /// <summary>
        /// True after RunWorkerCompleted, or after a start refused in the last error branch.
        /// </summary>
        public Boolean ProcessFinished
        {
            get { return _b_ProcessFinished; }
        }

        public Boolean ProcessRunning
        {
            get { return _b_ProcessRunning; }
        }

        public TimeSpan TransmitTime
        {
            get { return _ts_TransmitTime; }
        }

        public TimeSpan TotalTime
        {
            // Duration of the last DoWork; zero before the first run.
            get { return _ts_TotalTime; }
        }

        public short ComPort
        {
            get { return _i16_ComPort; }
        }

        public DateTime Time
        {
            // Reflects only runs that failed to open the port or threw; see _dt_Time.
            get { return _dt_Time; }
        }
        #endregion

    }  // end class
}  // end namespace
