/*
 * Runs one EASYBUS transmit to a device on a background thread. PortSettings stores the port, baud
 * rate and converter type. StartProcessInBackground checks these, stores the address and command,
 * clears the result fields and starts the BackgroundWorker. DoWork opens the port, may read the ID
 * number first, sends the command, may read the status word, then closes the port, storing the
 * error code, timings and results in fields. Completion is signalled twice: IsProcessStillRunning
 * is set at the end of DoWork, and then RunWorkerCompleted updates the flags and raises
 * evh_ProcessFinished with this instance as sender.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading;
using ErrorLogging;
using NeedfulThings;

namespace EASYBUSFunctions
{
    public class EBTransmitInBackground
    {
        #region Dll-Import

        /// <summary>
        /// Opens the COM port in the native library; every call site here treats a negative return
        /// as failure with the port left unopened.
        /// </summary>
        [DllImport("EASYB32E.dll",
           ExactSpelling = false,
           CharSet = CharSet.Auto,
           CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 EBOpenCom(
        Int16 _i16_ComPortNumber,
        Int16 _i16_BaudRate,
        Int16 _i16_PegelWandlerTyp);

        /// <summary>
        /// DoWork calls this on every path where EBOpenCom succeeded, including the exception path
        /// guarded by b_PortOpened.
        /// </summary>
        [DllImport("EASYB32E.dll",
         ExactSpelling = false,
         CharSet = CharSet.Auto,
         CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 EBCloseCom();

        /// <summary>
        /// The additional delay is held inside the native library, not in any field of this class,
        /// so the AdditionalDelay property and PortSettings work on that stored value.
        /// </summary>
        [DllImport("EASYB32E.dll",
       ExactSpelling = false,
       CharSet = CharSet.Auto,
       CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 GetAdditionalDelay();

        [DllImport("EASYB32E.dll",
          ExactSpelling = false,
          CharSet = CharSet.Auto,
          CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 SetAdditionalDelay(Int32 _i32_AdditionalDelay);

        /// <summary>
        /// Native transmit that writes its results through the three pointers; it is reached only
        /// through the managed overload further down, which pins the ref arguments first.
        /// </summary>
        [DllImport("EASYB32E.dll",
           ExactSpelling = false,
           CharSet = CharSet.Auto,
           CallingConvention = CallingConvention.StdCall)]
        private unsafe static extern Int16 EBTransmit(
          Int16 _i16_Address,
          Int16 _i16_CallingCode,
          Int16* _i16ptr_Priority,
          Double* _dblptr_Float,
          Int32* _i32ptr_Integer);

        #endregion

        //EventHandler -> eigener Eventhandler
        private event EventHandler evh_ProcessHadBeenFinished;

        //Variablen
        private BackgroundWorker bgw = null;

        /// <summary>
        /// Set at the end of DoWork and reset when a run is started, so waiting on it tells that
        /// the current run has finished.
        /// </summary>
        public ManualResetEvent IsProcessStillRunning = new ManualResetEvent(false);

        /// <summary>
        /// Set on the calling thread by StartProcessInBackground and on the completion side by
        /// RunWorkerCompleted, so ProcessFinished turns true only after IsProcessStillRunning has
        /// already been set.
        /// </summary>
        private Boolean _b_ProcessFinished = false;
        private Boolean _b_ProcessRunning = false;

        /// <summary>
        /// Per-run options copied by StartProcessInBackground before its argument checks, so a
        /// refused start still changes them.
        /// </summary>
        private Boolean _b_ReadStatusCodeImmediately = false;
        private Boolean _b_ReadIDNumberBeforeStartingAction = false;

        /// <summary>
        /// TransmitTime covers only the main EBTransmit call. TotalTime runs from before EBOpenCom
        /// to the end of DoWork, including the optional ID and status reads and the close.
        /// </summary>
        private TimeSpan _ts_TotalTime;
        private TimeSpan _ts_TransmitTime;

        /// <summary>
        /// -1 marks a setting that PortSettings has not yet supplied; the checks in
        /// StartProcessInBackground compare against it.
        /// </summary>
        private Int16 _i16_ComPort = -1;
        private Int16 _i16_BaudRate = -1;
        private Int16 _i16_PegelWandler = -1;
        private Int16 _i16_Address = -1;
        /// <summary>
        /// Cached ID number: the ID query runs only while this is still 0, so after one successful
        /// read later runs on the same instance skip it.
        /// </summary>
        private Int32 _i32_IDNumber = 0;
        /// <summary>
        /// Status word from the last StatusLesen read; it keeps its old value on runs where that
        /// read is not made.
        /// </summary>
        private UInt16 _i16_StausCode = 0;

        private EASYBUSCommands.EBTransmitFunktion _EBTC_TransmitCode = EASYBUSCommands.EBTransmitFunktion.StatusAbfragenErrorCountAbfragenUndWertLöschen;
        /// <summary>
        /// Start of the main transmit, or the time taken before EBOpenCom when the port could not
        /// be opened, the ID query failed, or an exception occurred.
        /// </summary>
        private DateTime _dt_Time = new DateTime();

        /// <summary>
        /// Result fields written by the native library through pinned pointers during DoWork and
        /// cleared by each accepted start; read them only after completion.
        /// </summary>
        public Int16 Priority = 0;
        public Double FloatValue = 0;
        public Int32 IntegerValue = 0;

        /// <summary>
        /// Last native error code; negative means failure, and DoWork sets -67 itself when it
        /// catches an exception.
        /// </summary>
        public Int16 ErrorCode = (Int16)0;

        //Konstruktor
        public EBTransmitInBackground()
        {
            //Methodenaufrufe

            InitializeComponents();

            //Eventhandler

            evh_ProcessHadBeenFinished += new EventHandler(EBTransmitInBackground_evh_ProcessHadBeenFinished);

        }

        /// <summary>
        /// Ignores the worker result that RunWorkerCompleted passed as sender and raises the public
        /// event with this instance as sender instead.
        /// </summary>
        private void EBTransmitInBackground_evh_ProcessHadBeenFinished(object sender, EventArgs e)
        {
            RaiseEvent(evh_ProcessFinished, this);
        }

        #region Subs

        private void InitializeComponents()
        {
            InitializeBackgroundWorker();

            // Port settings go back to -1, so a run cannot start until PortSettings has been
            // called.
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
            // Progress reporting must stay enabled because the EBTransmit wrapper calls
            // ReportProgress, which throws InvalidOperationException when it is disabled.
            bgw.WorkerReportsProgress = true;
            bgw.WorkerSupportsCancellation = true;

            bgw.DoWork += new DoWorkEventHandler(DoWork);
            bgw.ProgressChanged +=new ProgressChangedEventHandler(ProgressChanged);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
        }
        /// <summary>
        /// BackgroundWorker raises this after DoWork returns, on the synchronization context
        /// captured by RunWorkerAsync (for example a UI thread) when one exists.
        /// </summary>
        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled == true)
            {
            }

            else
            {
            }

            if (e.Result != null)
            {
                // e.Result is either the Int16 from EBCloseCom or ErrorCode, so the unboxing cast
                // matches. It stays null when EBOpenCom failed, and then only ErrorCode shows the
                // failure.
                if ((Int16)e.Result < 0)
                {
                }
            }

            _b_ProcessRunning = false;
            _b_ProcessFinished = true;

            // The worker result travels as sender of the private event, whose handler discards it.
            RaiseEvent(evh_ProcessHadBeenFinished, e.Result);
        }
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Taken before EBOpenCom so TotalTime and the fallback value of Time include the open.
            DateTime dt_EBOpenCom = DateTime.UtcNow;
            Boolean b_PortOpened = false;

            try
            {
                ErrorCode = EBOpenCom(_i16_ComPort, _i16_BaudRate, _i16_PegelWandler);
                // Kept separately because ErrorCode is overwritten by later transmits, but the
                // catch must still know whether the port needs closing.
                b_PortOpened = ErrorCode >= 0;

                if (ErrorCode >= 0)
                {
                    // The ID query writes into the shared Priority, FloatValue and IntegerValue
                    // fields, and the main command below overwrites them, so the ID is copied out
                    // of IntegerValue at once.
                    if (_b_ReadIDNumberBeforeStartingAction == true && _i32_IDNumber == 0)
                    {
                        _dt_Time = DateTime.UtcNow;

                        ErrorCode = EBTransmit(_i16_Address, EASYBUSCommands.EBTransmitFunktion.IDNummerAbfragen, ref Priority, ref FloatValue, ref IntegerValue);

                        if (ErrorCode >= 0)
                        {
                            _i32_IDNumber = IntegerValue;
                        }
                    }

                    //Transmit-Zeitmessung-Beginn

                    if (ErrorCode >= 0)
                    {
                        DateTime dt_EBTransmit = DateTime.UtcNow;

                        // The error code of this main command decides every later step.
                        ErrorCode = EBTransmit(_i16_Address, _EBTC_TransmitCode, ref Priority, ref FloatValue, ref IntegerValue);

                        _ts_TransmitTime = DateTime.UtcNow - dt_EBTransmit;

                        _dt_Time = dt_EBTransmit;

                        //Transmit-Zeitmessung-Ende

                        if (ErrorCode >= 0)
                        {
                            //Wurden vom Device Events festgestellt, so wird das StatusWort auch immer gleich gelesen
                            if (Priority != 0 && _b_ReadStatusCodeImmediately == true)
                            {
                                // Temporaries keep FloatValue and IntegerValue holding the main
                                // command's results; Priority is passed by reference and can be
                                // overwritten by this read.
                                Double tmp_FloatValue = 0;
                                Int32 tmp_IntegerValue = 0;

                                EBTransmit(_i16_Address, EASYBUSCommands.EBTransmitFunktion.StatusLesen, ref Priority, ref tmp_FloatValue, ref tmp_IntegerValue);

                                // Convert.ToUInt16 throws OverflowException for values outside 0
                                // to 65535; that reaches the catch below, which closes the port
                                // and reports -67.
                                _i16_StausCode = (UInt16)Convert.ToUInt16(tmp_IntegerValue);
                            }

                            // On success ErrorCode keeps the transmit result, while the worker
                            // result becomes the return value of EBCloseCom.
                            e.Result = EBCloseCom();
                        }
                        else
                        {
                            // For any failure code other than -36, FloatValue is overwritten with
                            // -999999.99999999; for -36 it keeps what the native call wrote.
                            if (ErrorCode != -36)
                            {
                                FloatValue = Convert.ToDouble(-999999.99999999);
                            }

                            e.Result = ErrorCode;

                            EBCloseCom();
                        }
                    }
                    else
                    {
                        // A failed ID query skips the main command and reports its own error code,
                        // with the same FloatValue of -999999.99999999.
                        FloatValue = Convert.ToDouble(-999999.99999999);
                        e.Result = ErrorCode;

                        EBCloseCom();
                    }

                }
                else
                {
                    // Port never opened: no close call, e.Result stays null, and ErrorCode holds
                    // the negative open code.
                    _dt_Time = dt_EBOpenCom;
                }
            }
            catch
            {
                if (b_PortOpened)
                {
                    EBCloseCom();
                }
                // Example: an OverflowException from the status conversion closes the opened port,
                // then sets ErrorCode to -67, and Time becomes the start of DoWork.
                ErrorCode = -67;
                _dt_Time = dt_EBOpenCom;
                e.Result = ErrorCode;
            }

            // Reached on every path, including after the catch.
            _ts_TotalTime = DateTime.UtcNow - dt_EBOpenCom;

            // Set last, so a thread woken by IsProcessStillRunning finds ErrorCode, timings and
            // results already written; ProcessFinished and the event follow later in
            // RunWorkerCompleted.
            IsProcessStillRunning.Set();
        }

        /// <summary>
        /// A wrapper for the original EBTransmit function, adds support for reporting the cummulative progress to a Background-Worker
        /// </summary>
        private unsafe Int16 EBTransmit(Int16 Adresse, EASYBUSCommands.EBTransmitFunktion TransmitCode, ref Int16 Priority, ref Double FloatValue, ref Int32 IntegerValue)
        {
            // Progress 0, 50 and 100 is reported around each native call; ProgressChanged is
            // empty, so these only raise the worker's events.
            bgw.ReportProgress(0);

            Int16 i16_ErrorCode = -1;

            // fixed pins the variables passed by ref, which can be fields of this object, so the
            // garbage collector cannot move them while native code writes through the pointers;
            // the pointers are valid only inside these blocks.
            fixed (Int16* i16ptr_Priority = &Priority)
            {
                fixed (Double* i16ptr_FloatValue = &FloatValue)
                {
                    fixed (Int32* i16ptr_IntegerValue = &IntegerValue)
                    {
                        bgw.ReportProgress(50);

                        // Resolves to the extern overload through its pointer parameters; the enum
                        // command is passed as its Int16 value.
                        i16_ErrorCode = EBTransmit(
                            Adresse, 
                            Convert.ToInt16(TransmitCode), 
                            i16ptr_Priority, 
                            i16ptr_FloatValue, 
                            i16ptr_IntegerValue);
                    }
                }
            }

            bgw.ReportProgress(100);

            return i16_ErrorCode;
        }

        //Raise-Events
        #region Events


        #region Eventhandling


        //Eventhandler deklarieren: begann

        #endregion
        private void RaiseEvent(EventHandler e, object o)
        {
            EventHandler handler = e;
            if (handler != null)
            {
                // Subscribers receive null instead of an EventArgs object.
                handler(o, null);
            }
        }

        //events deklarieren: begin

        //Eventhandling SubMain function
        public event EventHandler evh_ProcessFinished;

        //events deklarieren: ende
        #endregion

        #endregion

        #region MainFunctions

        public ErrorReport.ProgrammErrors StartProcessInBackground(Int16 param_i16_Address, EASYBUSCommands.EBTransmitFunktion param_EBTC_TransmitCode)
        {
            // Runs without the immediate status read and without the ID query.
            return StartProcessInBackground(param_i16_Address, param_EBTC_TransmitCode, false);
        }

        public ErrorReport.ProgrammErrors StartProcessInBackground(Int16 param_i16_Address, EASYBUSCommands.EBTransmitFunktion param_EBTC_TransmitCode, Boolean param_b_ReadStatusCodeImmedeately)
        {
            // Runs without the ID query.
            return StartProcessInBackground(param_i16_Address, param_EBTC_TransmitCode, param_b_ReadStatusCodeImmedeately, false);
        }

        public ErrorReport.ProgrammErrors StartProcessInBackground(Int16 param_i16_Address, EASYBUSCommands.EBTransmitFunktion param_EBTC_TransmitCode, Boolean param_b_ReadStatusCodeImmedeately, Boolean param_b_ReadIDNumberBeforeStartingAction)
        {
            _b_ReadStatusCodeImmediately = param_b_ReadStatusCodeImmedeately;

            _b_ReadIDNumberBeforeStartingAction = param_b_ReadIDNumberBeforeStartingAction;

            // A start is accepted only with converter type at least 0, COM port at least 1, baud
            // rate at least 4800 and address at least 0.
            if (_i16_PegelWandler > -1 &&
               _i16_ComPort > 0 &&
               _i16_BaudRate >= 4800 &&
               param_i16_Address >= 0)
            {

                _b_ProcessRunning = true;
                _b_ProcessFinished = false;

                _i16_Address = param_i16_Address;
                _EBTC_TransmitCode = param_EBTC_TransmitCode;

                // Cleared on the calling thread before the worker starts, so values from the
                // previous run are not taken as results of this one.
                Priority = 0;
                FloatValue = Convert.ToDouble(0);
                IntegerValue = 0;

                ErrorCode = 0;

                // Reset before starting so a waiter cannot see the Set from the previous run.
                // RunWorkerAsync throws InvalidOperationException while the worker is still busy,
                // after the flags and outputs above have already changed.
                IsProcessStillRunning.Reset();
                bgw.RunWorkerAsync();

                return ErrorReport.ProgrammErrors.OK;

            }
            else
            {
                //Fehlerbehandlung
                if (_i16_ComPort < 0)
                    return ErrorReport.ProgrammErrors.SchnittstellenEinstellungenNichtGesetztComPort;

                else if (_i16_PegelWandler < 0)
                    return ErrorReport.ProgrammErrors.SchnittstellenEinstellungenNichtGesetztPegelWandler;

                else if (_i16_BaudRate < 0)
                    return ErrorReport.ProgrammErrors.SchnittstellenEinstellungenNichtGesetztBaudRate;

                else if (_i16_Address < 0)
                    return ErrorReport.ProgrammErrors.EinstellungenNichtGesetztGeräteAdresse;

                else
                {
                    // Reached when no setting is still at -1, for example COM port 0 or baud rate
                    // 2400, which fail the range check but not the checks above; a negative
                    // address also ends here once an earlier run stored a valid one, since that
                    // check reads the field.
                    _b_ProcessRunning = false;
                    _b_ProcessFinished = true;

                    return ErrorReport.ProgrammErrors.BackgroundTaskKonnteNichtGestartetWerden;
                }
            }
        }

        /// <summary>
        /// Apply/Set the COM-Port-Settings for the EBTransmit-Command (the AdditionalDelay-Value is set to 0)
        /// </summary>
        /// <param name="param_i16_ComPortNumber">Non-zero positive integer denoting the COM-Port-Number</param>
        /// <param name="param_i16_BaudRate">Baudrate, for example 9600 or 19200</param>
        /// <param name="param_i16_ConverterType">Defines what converter-adapter is used</param>
        public void PortSettings(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType)
        {
            // Passes a delay of 0 to the native library, replacing any delay set before.
            PortSettings(param_i16_ComPortNumber, param_i16_BaudRate, param_i16_ConverterType, 0);
        }

        /// <summary>
        /// Apply/Set the COM-Port-Settings for the EBTransmit-Command 
        /// </summary>
        /// <param name="param_i16_ComPortNumber">Non-zero positive integer denoting the COM-Port-Number</param>
        /// <param name="param_i16_BaudRate">Baudrate, for example 9600 or 19200</param>
        /// <param name="param_i16_ConverterType">Defines what converter-adapter is used</param>
        /// <param name="param_i32_AdditionalDelay">Sets also the additional delay which is passed to the Dll</param>
        public void PortSettings(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType, Int32 param_i32_AdditionalDelay)
        {
            // Only stored here; the port is opened later, when DoWork calls EBOpenCom with these
            // values.
            _i16_BaudRate = param_i16_BaudRate;
            _i16_ComPort = param_i16_ComPortNumber;
            _i16_PegelWandler = param_i16_ConverterType;

            SetAdditionalDelay(param_i32_AdditionalDelay);
        }

        #endregion

        #region My Properties

        public Int32 AdditionalDelay
        {
            get
            {
                // Each access calls into the native library; nothing is cached here.
                return GetAdditionalDelay();
            }
            set
            {
                SetAdditionalDelay(value);
            }
        }

        public Boolean ProcessFinished
        {
            get
            {
                return _b_ProcessFinished;
            }
        }

        public Boolean ProcessRunning
        {
            get
            {
                return _b_ProcessRunning;
            }
        }

        /// <summary>
        /// Not reset between runs: when the port cannot be opened or the ID query fails, it keeps
        /// the previous run's value.
        /// </summary>
        public TimeSpan TransmitTime
        {
            get
            {
                return _ts_TransmitTime;
            }
        }

        public TimeSpan TotalTime
        {
            get
            {
                return _ts_TotalTime;
            }
        }

        public Int32 IDNumber
        {
            get
            {
                return _i32_IDNumber;
            }
        }

        /// <summary>
        /// Stored only when a start is accepted.
        /// </summary>
        public Int16 Address
        {
            get
            {
                return _i16_Address;
            }
        }

        public Int16 ComPort
        {
            get
            {
                return _i16_ComPort;
            }
        }

        public UInt16 StatusCode
        {
            get
            {
                return _i16_StausCode;
            }
        }

        public EASYBUSCommands.EBTransmitFunktion TransmitCode
        {
            get
            { return _EBTC_TransmitCode; }
        }

        public DateTime Time
        {
            get
            {
                return _dt_Time;
            }
        }

        #endregion
    }
}
