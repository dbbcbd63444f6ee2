using System;
using System.ComponentModel;

using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;

using ErrorLogging;
using EASYBUSCommands;
using NeedfulThings;
using EBS20MGlobals;
using EASYBUSFunctions;
using Functions = EASYBUSFunctions.Functions;
using Conversions = NeedfulThings.Conversions;

namespace DataCollector
{
    /// <summary>
    /// Polls every configured module on one serial port. A Windows Forms timer does the querying,
    /// while a BackgroundWorker stays blocked until cancellation is requested. Readings and errors
    /// are passed on through the events.
    /// </summary>
    public class Service
    {

        #region DeclarationArea
        //BackgrounderCollectionWorker bewirkt im Hintergrund die Messwertaufnahme
        private BackgroundWorker bgw;

        #region Private Atributes
        private bool _b_IsComPortOpen;
        private bool _b_ProcessFinished;
        private bool _b_ProcessRunning;

        /// <summary>
        /// The value -1 marks the port settings as not configured. StartProcessInBackground checks
        /// these fields to pick the error it returns.
        /// </summary>
        private double priv_dbl_MinimalQueryingTime = 0.5;
        private Int16 priv_i16_ComPort = -1;
        private Int16 priv_i16_BaudRate = -1;
        private Int16 priv_i16_PegelWandler = -1;
        private Int16 priv_i16_Address = -1;
        private int priv_i32_StausCode = 0;
        double _dbl_MaximumTimeDeviation;
        DateTime _dt_Time;
        private bool _b_PortIsCorrectlyInitialized = false;
        private EASYBUSNavigationPanel.cl_Tag[] priv_ModuleSettings = null;

        private bool _b_ReadInIDNumber;
        private Int16 _i16_MeasuringCounter = new Int16();

        private bool priv_b_Handmessgerät = false;

        private bool FirstRun = true;

        /// <summary>
        /// AutoResetEvent: one Set releases the single WaitOne in DoWork and then resets itself.
        /// </summary>
        EventWaitHandle ewh_CancelBackgroundTask = new AutoResetEvent(false);
        EventWaitHandle ewh_WaitForTimerTick = new ManualResetEvent(false);
        #endregion

        //Hilfsobjekt wird benötigt für Timer Events
        Label _lbl_Dummy = new Label();
        //Timer zu Messwertaufnahme 
        System.Windows.Forms.Timer _tmr_Mearuring = new System.Windows.Forms.Timer();

        #endregion

        #region Human Code
        /// <summary>
        /// /// <summary>
        /// ///   Constructor of Service Object, calls the InitializeComponent()
        /// ///   method, which resets all internal variables 
        /// ///   and opens a new background worker instance.
        /// </summary>
        /// </summary>
        public Service()
        {
            //Konstructor; calls inner routine to initialize memberveriables
            InitializeComponents();
        }

        ///  <summary>
        ///   Method to reinitialize all atributes and variables, as well as open a
        ///   new background worker instance.
        ///  </summary>
        private void InitializeComponents()
        {
            //Initilisation of background worker instance
            InitializeBackgroundWorker();

            //Flag bools are reseted
            _b_ProcessFinished = false;
            _b_ProcessRunning = false;

            //all port settings are reseted, so the object is not configured to start its job
            priv_i16_ComPort = -1;
            priv_i16_BaudRate = -1;
            priv_i16_PegelWandler = -1;
            priv_i16_Address = -1;

        }

        ///  <summary>
        ///   Method to initialize the background worker; the processing steps of this background
        ///   worker instance is defined in the higher order routines:
        ///   - DoWork()             => the real code to be executed
        ///   - ProgressChanged()    => optional, to pass progress changes to caller
        ///   - RunWorkerCompleted() => forwards finishing information to caller object
        ///  </summary>
        private void InitializeBackgroundWorker()
        {

            bgw = new BackgroundWorker();
            bgw.WorkerReportsProgress = true;
            bgw.WorkerSupportsCancellation = true;
            bgw.DoWork += new DoWorkEventHandler(DoWork);
            bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);

        }

        ///  <summary>
        ///  RunWorkerCompleted is called when the background process is completed
        ///   or cancelled;
        ///   it will forward this information by raising the DataCollectionFinished
        ///   event to the program.
        ///  </summary>
        ///  <param name="sender">
        ///  Object which instantiates this method call
        ///  </param>
        ///  <param name="e">
        ///  RunWorkerCompletedEventArgs
        ///  </param>
        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // e.Cancelled is read, but completion is reported the same way whether the work was
            // cancelled or not.
            bool bError = e.Cancelled;

            _b_ProcessRunning = false;
            _b_ProcessFinished = true;

            RaiseEvent(evh_ProcessFinished, this);
        }

        ///  <summary>
        ///   Optional Proessing Information.
        ///  </summary>
        ///  <param name="sender">
        ///   Object which call this method.
        ///  </param>
        ///  <param name="e">
        ///   ProgressChangedEventArgs
        ///  </param>
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //reserverd for further use
        }



        /// <summary>
        ///   Private procedure to open the com port according 
        ///   to class member variables;
        /// </summary>
        private Int16 OpenCom()
        {
            Int16 i16 = 0;

            // Converter type 8 means a hand-held device. It is opened at a fixed 3840 baud and
            // converter 7, whatever the configured values are, and the hand-held flag is set for
            // the query loop.
            if (priv_i16_PegelWandler == 8)
            {
                //Open da Handmessgeruet!
                i16 = EASYBUSFunctions.Functions.OpenCom(priv_i16_ComPort, 3840, 7);
                priv_b_Handmessgerät = true;
            }
            else
            {
                i16 = EASYBUSFunctions.Functions.OpenCom(priv_i16_ComPort, priv_i16_BaudRate, priv_i16_PegelWandler);
                priv_b_Handmessgerät = false;
            }

            // A negative return code means the port did not open. The flag records the state so
            // the tick handler can open the port on demand.
            if (i16 >= 0)
            {
                _b_IsComPortOpen = true;
            }
            else
            {
                _b_IsComPortOpen = false;
            }

            return i16;
        }

        private Int16 CloseCom()
        {
            Int16 i16;

            i16 = EASYBUSFunctions.Functions.CloseCom(priv_i16_ComPort);
            // The flag is only cleared when the close succeeds. A failed close leaves the port
            // counted as open.
            if (i16 >= 0)
            {
                _b_IsComPortOpen = false;
            }

            return i16;
        }

        ///  <summary>
        ///   occurs each time _tmr_Measuring is ticking;
        ///   cyctime of Timer is set to a reasonable small time
        ///   no caller intervention is designed yet.
        ///  </summary>
        ///   <param name="sender">
        ///    Timer object which call this method.
        ///   </param>
        ///  <param name="e">
        ///   EventArgs
        ///  </param>
        private void _tmr_Mearuring_Tick(object sender, EventArgs e)        
        {
            // Signals that a tick has run. DoWork resets this event after starting the timer.
            ewh_WaitForTimerTick.Set();

            #region preassigning of variables

            Int16 i16_ErrorCode = 0;
            Int16 i16_OpenComResult = 0;
            double dbl_TheFloatesValue = 0;
            int i32_TheSystemStatus = 0;

            #endregion

            //if the com port should not be open, it will be opend first, that no exception will occour
            if (!_b_IsComPortOpen)
            {
                // If opening fails, the negative code remains in i16_ErrorCode. Every module in
                // this tick then skips the transmit and stores the -999999.999999 placeholder.
                i16_ErrorCode = i16_OpenComResult = OpenCom();
            }

            try
            {
                DateTime dtmTimeMarker = Conversions.Make500MilliSecondsInterval(DateTime.UtcNow);

                //run trough all modules defined in navigation panel, which is an array
                //the order will be kept in log file!!
                foreach (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ModuleSettingsTag in priv_ModuleSettings)
                {

                    // The overflow is the time from the start of this tick to the current time,
                    // both cut to the same tenth-of-a-second grid. It is added to the timer interval, so modules
                    // later in the loop count down by more than 10 ms.
                    TimeSpan tsOverFlow = Conversions.Make500MilliSecondsInterval(DateTime.UtcNow) -
                        dtmTimeMarker;

                    ModuleSettingsTag.ModuleProperties.UpdateQueryTime((_tmr_Mearuring.Interval +
                        tsOverFlow.TotalMilliseconds));

                    // A module is only queried once its countdown reaches zero. The countdown is
                    // restarted from the rounded current time before the query, so the time the
                    // query itself takes does not move the next due time.
                    if (ModuleSettingsTag.ModuleProperties.TimeToQuery <= 0)
                    {
                        ModuleSettingsTag.ModuleProperties.ResetQueryTime(Conversions.Make500MilliSecondsInterval      
                            (DateTime.UtcNow));
                        //preassigning transmit related variables
                        Int16 i16_SecondResult = new Int16();
                        dbl_TheFloatesValue = 0;
                        int i32_FuncState = 0;
                        i32_TheSystemStatus = 0;
                        // each module starts from the port's result, not from the error of the module before
                        i16_ErrorCode = i16_OpenComResult;

                        //creating the measurement, preparing data
                        cl_Measurment clm_Measurment = new cl_Measurment(ModuleSettingsTag.ModuleProperties.IDNumber,
                            ModuleSettingsTag.ModuleProperties.Address, priv_i16_ComPort);
                        DateTime dtm_MeasuringTime = DateTime.UtcNow;

                        if (i16_ErrorCode >= 0)
                        {
                            i16_ErrorCode = Functions.Transmit(ModuleSettingsTag.ModuleProperties.Address,
                                EBTransmitFunktion.Send, ref i16_SecondResult, ref dbl_TheFloatesValue,
                                ref i32_FuncState);

                            if (priv_b_Handmessgerät == true)
                            {
                                // The check is on the code just returned by Transmit. On -34 the
                                // port is closed, reopened with the stored baud rate and converter,
                                // and the query is sent again once.
                                if (i16_ErrorCode == -34)
                                {
                                    i16_ErrorCode = EASYBUSFunctions.Functions.CloseCom(priv_i16_ComPort);
                                    i16_ErrorCode = EASYBUSFunctions.Functions.OpenCom(priv_i16_ComPort,
                                        priv_i16_BaudRate, priv_i16_PegelWandler);
                                    i16_ErrorCode = EASYBUSFunctions.Functions.Transmit(ModuleSettingsTag.ModuleProperties.Address,
                                        EBTransmitFunktion.Send, ref i16_SecondResult, ref dbl_TheFloatesValue,
                                        ref i32_FuncState);
                                }
                                else
                                    if (i16_ErrorCode == 0)
                                    {
                                        // After a successful exchange, the stored settings are
                                        // changed to the hand-held values (3840 baud, converter
                                        // 7), so any later reopen uses them.
                                        priv_i16_BaudRate = 3840;
                                        priv_i16_PegelWandler = 7;
                                    }
                                
                            }

                            if (i16_ErrorCode >= 0)
                            {
                                // The second exchange (TransceiveString) only runs when the first
                                // query succeeded and returned a non-negative second result. It
                                // fills the system status.
                                if (i16_SecondResult >= 0)
                                {
                                    double dbl_SecondRequest = 0;
                                    i16_ErrorCode = EASYBUSFunctions.Functions.Transmit
                                        (ModuleSettingsTag.ModuleProperties.Address,
                                        EBTransmitFunktion.TransceiveString, ref i16_SecondResult,
                                        ref dbl_SecondRequest, ref i32_TheSystemStatus);
                                }
                            }
                            else
                            {
                                // Error -36 keeps whatever value Transmit returned. Every other
                                // error replaces it with the -999999.999999 placeholder.
                                if (i16_ErrorCode != -36)
                                {
                                    dbl_TheFloatesValue = -999999.999999;
                                }

                                // Error report with one field per line: identification, port,
                                // address, cycle time in ms, error code, value, system status. For
                                // example, a CycleTime of 0.5 is written as 500.
                                string st_Line = ModuleSettingsTag.ModuleProperties.GetFullIdentification();    

                                st_Line = st_Line + "\n" + ModuleSettingsTag.ModuleProperties.GetPortNameAndNumber();

                                st_Line = st_Line + "\n" + ModuleSettingsTag.ModuleProperties.Address.ToString();

                                st_Line = st_Line + "\n" + ((ModuleSettingsTag.ModuleProperties.CycleTime * 1000).ToString());

                                st_Line = st_Line + "\n" + i16_ErrorCode.ToString();

                                st_Line = st_Line + "\n" + dbl_TheFloatesValue.ToString();

                                st_Line = st_Line + "\n" + i32_TheSystemStatus.ToString();
                                
                                RaiseEvent(evh_ErrorOccured, st_Line);
                            }

                        }
                        else
                        {
                            dbl_TheFloatesValue = -999999.999999;
                            i32_FuncState = 0;
                            i32_TheSystemStatus = 0;
                        }

                        // A result is stored and passed on for every module that is due, even when
                        // it failed. The status is cast to ushort, so a negative or large value
                        // wraps.
                        clm_Measurment.StoreMeasuringResult(i16_ErrorCode, i32_FuncState, dbl_TheFloatesValue,
                            (ushort)i32_TheSystemStatus, dtm_MeasuringTime);

                    
                        
                        #region passing measuring result to listeners
                        // An exception in a listener is logged and thrown again. This ends the
                        // loop, so the remaining modules are not queried in this tick and the port
                        // is not closed.
                        try
                        {
                            RaiseEvent(evh_ReceivedMeasuringValue, new object[] { clm_Measurment, ModuleSettingsTag });

                        }
                        catch (Exception ex)
                        {
                            StackTrace CurrentStackTrace = new StackTrace(true);
                            String StringBuffer = ("Function: " + CurrentStackTrace.GetFrame(0).GetMethod() + "in File: " +
                                CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " +
                                CurrentStackTrace.GetFrame(0).GetFileLineNumber());

                            //Write Log File
                            EventLogging.WriteEventLog(StringBuffer + " failed...\n",
                                Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);

                            //Forward Error Message
                            throw (new System.Exception(StringBuffer + " failed...\n" +
                                Assembly.GetExecutingAssembly().FullName.ToString(), ex));
                        }
                        #endregion
                    }



                }

            }
            catch (Exception ex)
            {
                StackTrace CurrentStackTrace = new StackTrace(true);
                String StringBuffer = ("Function: " + CurrentStackTrace.GetFrame(0).GetMethod() + "in File: " +
                    CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " +
                    CurrentStackTrace.GetFrame(0).GetFileLineNumber());

                //Write Log File
                EventLogging.WriteEventLog(StringBuffer + " failed...\n",
                    Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);

                //Forward Error Message
                throw (new System.Exception(StringBuffer + " failed...\n" +
                    Assembly.GetExecutingAssembly().FullName.ToString(), ex));

            }
            //the port is closed after each cycle, so it is never left blocked
            if (_b_IsComPortOpen)
            {
                // Only reached when no exception is thrown. After an exception the port stays open
                // until the next tick finds it open.
                CloseCom();
            }

        }

        /// <summary>
        ///   Runs the real do work doamin within a background worker;
        ///   it also take account of a cancel event to eject if the
        ///   background worker is send to cancel the duty of responsibility
        ///   of this node. Also internal class members are updated and CallBacks
        ///   to main node are provided when all duty is released.
        /// </summary>
        /// <param name="sender">
        ///  Verified Object, which call this method
        /// </param>
        /// <param name="e">
        ///  DoWorkEventArgs
        /// </param>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The port is opened with the configured settings before priv_i16_ComPort is
                // replaced by the first module's port. The module list must not be empty, or the
                // index access throws.
                EASYBUSFunctions.Functions.OpenCom(priv_i16_ComPort, priv_i16_BaudRate, priv_i16_PegelWandler);
                priv_i16_ComPort = priv_ModuleSettings[0].ModuleProperties.PortNumber;

                _tmr_Mearuring.Start();

                ewh_WaitForTimerTick.Reset();

                // Blocks the worker thread until StopBackgroundProcess signals. The polling itself
                // runs on the UI thread through the forms timer.
                ewh_CancelBackgroundTask.WaitOne();

                _tmr_Mearuring.Stop();
                _tmr_Mearuring.Enabled = false;

                e.Result = 0;  //just a thumbs up

                Int16 i16 = EASYBUSFunctions.Functions.CloseCom(priv_i16_ComPort);

            }
            catch (Exception ex)
            {
                StackTrace CurrentStackTrace = new StackTrace(true);
                String StringBuffer = ("Function: " + CurrentStackTrace.GetFrame(0).GetMethod() + "in File: " +
                    CurrentStackTrace.GetFrame(0).GetFileName() + " in Line: " +
                    CurrentStackTrace.GetFrame(0).GetFileLineNumber());

                //Write Log File
                EventLogging.WriteEventLog(StringBuffer + " failed...\n",
                    Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);

                //Forward Error Message
                throw (new System.Exception(StringBuffer + " failed...\n" +
                    Assembly.GetExecutingAssembly().FullName.ToString(), ex));
            }

            // The port is closed a second time here, and the result overwrites the public
            // ErrorCode.
            ErrorCode = EASYBUSFunctions.Functions.CloseCom(priv_i16_ComPort);

        }

        /// <summary>
        /// Returns true on every eleventh call. The counter runs 1 to 10 and resets to 0 when it
        /// passes 10.
        /// </summary>
        private bool DoIHaveToReadID()
        {
            _i16_MeasuringCounter++;

            if (_i16_MeasuringCounter > 10)
            {
                _i16_MeasuringCounter = 0;
                _b_ReadInIDNumber = true;
            }
            else
            {
                _b_ReadInIDNumber = false;
            }

            return _b_ReadInIDNumber;
        }

        /// <summary>
        ///  simply test if there are callers available
        ///  of the desired event
        /// </summary>
        /// <param name="e">
        ///  the event object of desired event
        /// </param>
        /// <param name="o">
        ///  the object argument associated with event
        /// </param>
        private void RaiseEvent(EventHandler e, object o)
        {
            // Handlers receive the payload as the sender and a null EventArgs. Measuring-value
            // listeners get an object[] of measurement and module tag.
            if (e != null)
            {
                e(o, null);
            }
        }

        #endregion

        #region EventDefinition
        public event EventHandler evh_ProcessFinished;
        public event EventHandler evh_ReceivedMeasuringValue;
        public event EventHandler evh_CycleTimeExceeded;
        public event EventHandler evh_ErrorOccured;
        public event EventHandler evh_MeasuringWasStopped;
        #endregion

        #region PublicMethods

        //test method to start background process
        public Programmfehler StartProcessInBackground(EASYBUSNavigationPanel.cl_Tag[] param_ModuleSettings)
        {
            if (_b_PortIsCorrectlyInitialized == true)
            {
                priv_ModuleSettings = param_ModuleSettings;

                foreach (EASYBUSNavigationPanel.cl_Tag tag in param_ModuleSettings)
                {
                    tag.evh_MesauringWasStopped += new EventHandler(ModuleProperties_evh_MesauringWasStopped);
                }

                _b_ProcessRunning = true;
                _b_ProcessFinished = false;

                _tmr_Mearuring.Tick -= new System.EventHandler(this._tmr_Mearuring_Tick);
                _tmr_Mearuring.Tick += new System.EventHandler(this._tmr_Mearuring_Tick);

                // Polls every 10 ms. The due time of each module is tracked separately in its
                // ModuleProperties.
                _tmr_Mearuring.Interval = 10;

                //start tmr mearuring
                _tmr_Mearuring.Enabled = true;



                bgw.RunWorkerAsync();
                return Programmfehler.EBUSErr_NoError;
            }
            else
            {
                if (priv_i16_ComPort < 0)
                {
                    return Programmfehler.EBUSErr_PortParameter;
                }
                else
                {
                    if (priv_i16_PegelWandler < 0)
                    {
                        return Programmfehler.EBUSErr_PowerType;
                    }
                    else
                    {
                        if (priv_i16_BaudRate < 0)
                        {
                            return Programmfehler.EBUSErr_PortParameter;
                        }
                        else
                        {
                            if (priv_i16_Address < 0)
                            {
                                return Programmfehler.EBUSErr_invalidAddress;
                            }
                        }
                    }
                }

                // Reached only when all the field checks pass while the port is still not marked
                // as initialized, for example when the baud rate is not 4800.
                _b_ProcessRunning = false;
                _b_ProcessFinished = true;

                return Programmfehler.EBUSErr_PortParameter;
            }
        }

        void ModuleProperties_evh_MesauringWasStopped(object sender, EventArgs e)
        {
        }

        //stops the background timing event and portunique information
        public void StopBackgroundProcess()
        {
            // CancelAsync sets CancellationPending because WorkerSupportsCancellation is true.
            // This releases the blocked DoWork.
            bgw.CancelAsync();

            if (bgw.CancellationPending)
            {
                ewh_CancelBackgroundTask.Set();
            }
        }

        //assignes portinformations to a port; if no additional parameters provides
        //it takes 0 as additional delay time per Port
        public void PortSettings(Int16 param_i16_BaudRate, Int16 param_i16_ConverterType)
        {
            PortSettings(param_i16_BaudRate, param_i16_ConverterType, 0);
        }
        public void PortSettings(Int16 param_i16_BaudRate, Int16 param_i16_ConverterType, int param_i32_AdditionalDelay)
        {
            priv_i16_BaudRate = param_i16_BaudRate;
            priv_i16_PegelWandler = param_i16_ConverterType;

            EASYBUSFunctions.Functions.SetAdditionalDelayTime(param_i32_AdditionalDelay);

            // Only 4800 baud together with a non-negative converter type is accepted. Any other
            // baud rate leaves the service unable to start.
            if (param_i16_BaudRate == 4800 && param_i16_ConverterType > -1)
            {
                _b_PortIsCorrectlyInitialized = true;
            }
            else
            {
                _b_PortIsCorrectlyInitialized = false;
            }
        }
        #endregion

        #region PublicProperties

        public int AdditionalDelay
        {
            get
            {
                return EASYBUSFunctions.Functions.GetAdditionalDelayTime();
            }

            set
            {
                EASYBUSFunctions.Functions.SetAdditionalDelayTime(value);
            }
        }

        public Boolean ProcessFinished
        {
            get
            {
                //returns bool value to caller which flags the running state of the 
                //service;
                return _b_ProcessFinished;
            }

        }

        public Boolean ProcessRunning
        {
            get
            {
                //returns bool value to caller which flags the running state of the 
                //service;
                return _b_ProcessRunning;
            }

        }


        public double MaximumTimeDeviation
        {
            get { return _dbl_MaximumTimeDeviation;}
            set { _dbl_MaximumTimeDeviation = value; }
        }
        #endregion

        #region Public Variables

        /// <summary>
        /// Set from outside the class. It is needed for the measurement because the priority is
        /// decided by the caller.
        /// </summary>
        public Int16 Priority = new Int16();   //Muss für die Messwertaufnahme benötigt werden, da die Priorität
        //außerhalb der Klasse bestimmt wird.

        public double FloatValue = 0;
        public int IntegerValue = 0;

        public short ErrorCode = 0;

        
        #endregion

    }
}
