/*
 * Reads a module's display settings, alarm limits, alarm delay and identification text on a
 * BackgroundWorker through P/Invoke calls into the native bus library. PortSettings stores the
 * port, baud rate and converter type and passes a delay to the native side.
 * StartProcessInBackground checks the settings, resets ErrorCode and the wait handle, and starts
 * DoWork. DoWork opens the port, runs the reads until one fails, closes the port and signals
 * IsProcessStillRunning. RunWorkerCompleted then sets the flags and raises evh_ProcessFinished
 * with this object as sender, and the public ErrorCode field carries the settled code.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.ComponentModel;

namespace EASYBUSFunctions
{
    public class GetModuleProperties
    {
        #region Parametervariablen

        public short DisplayMeasuringKind;
        public short DisplayUnit;
        public short DisplayDecimalpointPosition;
        public double MinAlarm;
        public double MaxAlarm;
        public short AlarmDelay;
        public string Identification;

        #endregion
      
        public event EventHandler evh_ProcessFinished;

        /// <summary>
        /// Set at the end of DoWork on both the success and the error path; it is reset when a run
        /// is started.
        /// </summary>
        public ManualResetEvent IsProcessStillRunning = new ManualResetEvent(false);
        private bool _b_ReadStatusCodeImmediately = false;
        private bool _b_ReadIDNumberBeforeStartingAction = false;

        #region EASYBUS Kernfunktionen

        [DllImport("EASYB32E.dll", EntryPoint = "EBOpenCom")]
        private static extern short EBOpenCom(short _i16_ComPortNumber, short _i16_BaudRate, short _i16_PegelWandlerTyp);

        [DllImport("EASYB32E.dll", EntryPoint = "EBCloseCom")]
        private static extern short EBCloseCom();

        [DllImport("EASYB32E.dll", EntryPoint = "GetAdditionalDelay")]
        private static extern Int32 GetAdditionalDelay();

        [DllImport("EASYB32E.dll", EntryPoint = "SetAdditionalDelay")]
        private static extern Int32 SetAdditionalDelay(Int32 _i32_AdditionalDelay);

        [DllImport("EASYB32E.dll", EntryPoint = "EBTransmit")]
        private unsafe static extern short EBTransmit(short _i16_Address, short _i16_CallingCode, Int16* _i16ptr_Priority, double* _dblptr_Float, Int32* _i32ptr_Integer);

        [DllImport("EASYB32E.dll", EntryPoint = "EBTransmitString")]
        private unsafe static extern short EBTransmitString(short adr, short code, Int16* priority, byte* String, Int16* Stringlaenge);

        /// <summary>
        /// Builds a byte buffer, pins it together with the priority and length, calls the native
        /// string function and decodes the buffer. For READ_IDENTIFICATION the incoming length is
        /// ignored and replaced by 1024. For other codes, a length below 1 gives a single zero
        /// byte. Otherwise the first length−1 characters are copied and the last byte stays zero,
        /// and the string must hold at least that many characters or Substring throws.
        /// </summary>
        private unsafe short EBTransmitString(short Address, EASYBUSCommands.EBTransmitStringFunktion TransmitCode, ref short Priority, ref String StringToTransmit, ref short StringLength)
        {
            short i16_ErrorCode = -1;
            byte[] bv;

            switch (TransmitCode)
            {
                case (EASYBUSCommands.EBTransmitStringFunktion.READ_IDENTIFICATION):
                    StringLength = 1024;
                    bv = new byte[StringLength];
                    break;
                default:
                    if (StringLength < 1)
                    {
                        StringLength = 1;
                        bv = new byte[StringLength];
                        bv[0] = 0x00;
                    }
                    else
                    {
                        bv = new byte[StringLength];

                        for (short i = 0; i < StringLength - 1; i++)
                        {
                            // The cast keeps only the low byte of each character.
                            bv[i] = (byte)Convert.ToChar(StringToTransmit.Substring(i, 1));
                        }
                    }
                    break;
            }


            fixed (Int16* ptr_Priority = &Priority)
            {
                fixed (Int16* ptr_StringLength = &StringLength)
                {
                    fixed(byte* ptr_bv_String = &bv[0])
                    {
                        short i16_TransmitCode =  Convert.ToInt16(TransmitCode);

                        i16_ErrorCode = EBTransmitString(Address, Convert.ToInt16(TransmitCode), ptr_Priority, ptr_bv_String, ptr_StringLength);

                        UTF7Encoding enc = new UTF7Encoding();

                        // Only a positive native result counts as success and is turned into 0. A
                        // native 0 also returns 0 but sets the string to null, so callers that
                        // test only for a negative code take it as success.
                        if (i16_ErrorCode > 0)
                        {
                            // Decoding uses the buffer size capped at 17 bytes, not the length the
                            // native call wrote back; for example, the 1024-byte identification
                            // buffer yields a string from its first 17 bytes.
                            short i16_ArrayLength = Convert.ToInt16(bv.GetLength(0));
                            if (i16_ArrayLength > 17)
                            {
                                i16_ArrayLength = 17;
                            }
                            StringToTransmit = enc.GetString(bv, 0, i16_ArrayLength);
                            i16_ErrorCode = 0;
                        }
                        else
                        {
                            StringToTransmit = null;
                        }
                    }
                }
            }
            
            if (i16_ErrorCode < 0)
            {
                ErrorCode = i16_ErrorCode;
            }

            return i16_ErrorCode;
        }

        /// <summary>
        /// Each request first posts a progress report of 0 to the empty ProgressChanged handler. It
        /// then pins the three ref values so the native call can write its replies into the
        /// caller's variables. It leaves ErrorCode alone, so callers assign the return value
        /// themselves.
        /// </summary>
        private unsafe short EBTransmit(short Adresse, EASYBUSCommands.EBTransmitFunktion TransmitCode, ref short Priority, ref double FloatValue, ref Int32 IntegerValue)
        {
            bgw.ReportProgress(0);
            short i16_ErrorCode = -1;

            fixed (short* ptr_Priority = &Priority)
            {
                fixed (double* ptr_FloatValue = &FloatValue)
                {
                    fixed (Int32* ptr_IntegerValue = &IntegerValue)
                    {
                        i16_ErrorCode = EBTransmit(Adresse, Convert.ToInt16(TransmitCode), ptr_Priority, ptr_FloatValue, ptr_IntegerValue);
                    }
                }
            }
            return i16_ErrorCode;
        }

        #endregion

        #region ErrorCode-Behandlung

        /// <summary>
        /// Written on the worker thread during a run and read by callers afterwards;
        /// StartProcessInBackground sets it to 0 before each run.
        /// </summary>
        public Int16 ErrorCode = 0; 

       
        #endregion
        
        #region Konstruktor

        public GetModuleProperties()
        {
            InitializeComponents();
            evh_ProcessHadBeenFinished += GetModuleProperties_evh_ProcessHadBeenFinished;
        }

        void GetModuleProperties_evh_ProcessHadBeenFinished(object sender, EventArgs e)
        {
            RaiseEvent(evh_ProcessFinished, this);
        }

        private event EventHandler evh_ProcessHadBeenFinished;

        #endregion

        private void InitializeComponents()
        {
            InitializeBackgroundWorker();
            _b_ProcessFinished = false;
            _b_ProcessRunning = false;
            _i16_ComPort = -1;
            _i16_BaudRate = -1;
            _i16_PegelWandler = -1;
            // The -1 settings fail the check in StartProcessInBackground until PortSettings is
            // called; the worker is created once and reused for every run.
            _i16_Address = -1;
        }

        #region INITIALISIERUNGEN

        private void InitializeBackgroundWorker()
        {
            this.bgw = new BackgroundWorker();
            this.bgw.WorkerReportsProgress = true;
            this.bgw.WorkerSupportsCancellation = true;
            
            bgw.DoWork += DoWork;
            bgw.ProgressChanged += ProgressChanged;
            bgw.RunWorkerCompleted += RunWorkerCompleted;
        }

        #endregion
        #region Methoden


        /// <summary>
        /// DoWork has already signaled IsProcessStillRunning by the time this runs. A thread
        /// waiting on that handle can therefore wake before ProcessFinished is true and before
        /// evh_ProcessFinished is raised. This runs on the thread whose synchronization context was
        /// current at RunWorkerAsync, or on a pool thread if there was none.
        /// </summary>
        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _b_ProcessRunning = false;
            _b_ProcessFinished = true;

            RaiseEvent(evh_ProcessHadBeenFinished, this);
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// The port is closed even when the open failed or threw, and the close result is then
        /// merged into ErrorCode. e.Result stays null on a clean run; only the catch block or a
        /// failed close sets it, and RunWorkerCompleted does not read it.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            DateTime dt = DateTime.UtcNow;

            try
            {
                ErrorCode = EBOpenCom(_i16_ComPort, _i16_BaudRate, _i16_PegelWandler);
                if (ErrorCode >= 0)
                {
                    ReadModuleProperties();
                }
            }
            catch
            {
                ErrorCode = -47;
                // Time is stamped only on this path, so it holds the start of the last run that
                // threw.
                _dt_Time = dt;
                e.Result = ErrorCode;
            }

            // A successful close keeps any negative code left by a failed open or read; a failed
            // close is stored in ErrorCode and in e.Result.
            short i16_CloseCode = EBCloseCom();
            // Example: a failed read leaves -3 and the close returns 0, so -3 stays. If the close
            // returns -2, ErrorCode and e.Result both become -2. A clean run ends with the close
            // code.
            if (ErrorCode >= 0 || i16_CloseCode < 0)
            {
                ErrorCode = i16_CloseCode;
            }
            if (i16_CloseCode < 0)
            {
                e.Result = i16_CloseCode;
            }

            

            _ts_TotalTime = DateTime.UtcNow - dt;

            bgw.ReportProgress(100, new object[]{_i16_ComPort});

            this.IsProcessStillRunning.Set();
        }

        /// <summary>
        /// Sends seven requests in a fixed order and stops at the first negative code, which stays
        /// in ErrorCode. Fields filled before that failure hold new values, while the later ones
        /// keep their values from an earlier run.
        /// </summary>
        private void ReadModuleProperties()
        {
            ErrorCode = EBTransmit(_i16_Address, EASYBUSCommands.EBTransmitFunktion.READ_DISPLAY_MEASURING_KIND, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            if (ErrorCode < 0)
            {
                return;
            }
            DisplayMeasuringKind = (short)_i32_IntegerValue;

            ErrorCode = EBTransmit(_i16_Address, EASYBUSCommands.EBTransmitFunktion.READ_DISPLAY_UNIT, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            if (ErrorCode < 0)
            {
                return;
            }
            DisplayUnit = (short)_i32_IntegerValue;

            ErrorCode = EBTransmit(_i16_Address, EASYBUSCommands.EBTransmitFunktion.READ_DISPLAY_DECIMAL_POINT_POSITION, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            if (ErrorCode < 0)
            {
                return;
            }
            DisplayDecimalpointPosition = (short)_i32_IntegerValue;
            
            ErrorCode = EBTransmit(_i16_Address, EASYBUSCommands.EBTransmitFunktion.READ_ALARM_MIN, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            if (ErrorCode < 0)
            {
                return;
            }
            // The alarm limits come from the float slot, while the other numeric values come from
            // the integer slot and are cast to short.
            MinAlarm = _dbl_FloatValue;
            
            ErrorCode = EBTransmit(_i16_Address, EASYBUSCommands.EBTransmitFunktion.READ_ALARM_MAX, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            if (ErrorCode < 0)
            {
                return;
            }
            MaxAlarm = _dbl_FloatValue;

            ErrorCode = EBTransmit(_i16_Address, EASYBUSCommands.EBTransmitFunktion.READ_ALARM_DELAY, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            if (ErrorCode < 0)
            {
                return;
            }
            AlarmDelay = (short)_i32_IntegerValue;

            String s_Identification = "";
            // EBTransmitString replaces this 255 with 1024 for the identification request.
            Int16 i16_StringLength = 255;
            ErrorCode = EBTransmitString(_i16_Address, EASYBUSCommands.EBTransmitStringFunktion.READ_IDENTIFICATION, ref _i16_Priority, ref s_Identification, ref i16_StringLength);
            // A native result of 0 passes this check with a null string, so Identification becomes
            // null.
            if (ErrorCode < 0)
            {
                return;
            }
            Identification = s_Identification;
        }

        private void RaiseEvent(EventHandler e, object o)
        {
            if (e != null)
                e(o, null);
        }

        /// <summary>
        /// Starts a run only when the converter type is 0 or more, the port is above 0 and the baud
        /// rate is at least 4800. Otherwise it reports the first setting still below 0, checked in
        /// the order port, converter, baud rate. A value that is set but out of range, such as port
        /// 0 or 2400 baud, falls through to BackgroundTaskKonnteNichtGestartetWerden. That is the
        /// only failure branch that also marks the process finished.
        /// </summary>
        public ErrorReport.ProgrammErrors StartProcessInBackground(Int16 param_i16_Address)
        {
            if (_i16_PegelWandler > -1 && _i16_ComPort > 0 && _i16_BaudRate >= 4800)
            {
                _i16_Address = param_i16_Address;
                _b_ProcessRunning = true;
                _b_ProcessFinished = false;
                ErrorCode = 0;
                this.IsProcessStillRunning.Reset();
                bgw.RunWorkerAsync();
                return ErrorReport.ProgrammErrors.OK;
            }
            else
            {
                if (_i16_ComPort < 0)
                {
                    return ErrorReport.ProgrammErrors.SchnittstellenEinstellungenNichtGesetztComPort;
                }
                else if (_i16_PegelWandler < 0)
                {
                    return ErrorReport.ProgrammErrors.SchnittstellenEinstellungenNichtGesetztPegelWandler;
                }
                else if (_i16_BaudRate < 0)
                {
                    return ErrorReport.ProgrammErrors.SchnittstellenEinstellungenNichtGesetztBaudRate;
                }
                else
                {
                    _b_ProcessRunning = false;
                    _b_ProcessFinished = true;
                    return ErrorReport.ProgrammErrors.BackgroundTaskKonnteNichtGestartetWerden;
                }
            }
        }

        #endregion
        #region PROPERTIES

        public void PortSettings(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType)
        {
            // Passes a delay of 0, so this overload also clears any delay set earlier.
            PortSettings(param_i16_ComPortNumber, param_i16_BaudRate, param_i16_ConverterType, 0);
        }

        public void PortSettings(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType, Int32 param_i32_AdditionalDelay)
        {
            _i16_BaudRate = param_i16_BaudRate;
            _i16_ComPort = param_i16_ComPortNumber;
            _i16_PegelWandler = param_i16_ConverterType;
            SetAdditionalDelay(param_i32_AdditionalDelay);
        }

        /// <summary>
        /// Reads and writes go straight to the native library; the value is not stored in this
        /// object.
        /// </summary>
        public Int32 AdditionalDelay
        {
            get
            {
                return GetAdditionalDelay();
            }
            set
            {
                SetAdditionalDelay(value);
            }
        }

        public bool ProcessFinished
        {
            get
            {
                return _b_ProcessFinished;
            }
        }

        public bool ProcessRunning
        {
            get
            {
                return _b_ProcessRunning;
            }
        }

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

        public Int16 ComPort
        {
            get
            {
                return _i16_ComPort;
            }
        }

        public DateTime Time
        {
            get
            {
                return _dt_Time;
            }
        }
        #endregion
        #region SPEICHERVARIABLEN

        private BackgroundWorker bgw;

        private bool _b_ProcessFinished;
        private bool _b_ProcessRunning;
        private TimeSpan _ts_TotalTime;
        private TimeSpan _ts_TransmitTime;
        private DateTime _dt_Time;

        private Int16 _i16_ComPort = -1;
        private Int16 _i16_BaudRate = -1;
        private Int16 _i16_PegelWandler = -1;
        
        private Int16 _i16_Address = -1;
        private Int32 _i32_IDNumber = -1;
        private Int16 _i16_Priority = 0;
        private double _dbl_FloatValue = 0;
        private Int32 _i32_IntegerValue = 0;
        private UInt16 _i16_StausCode = 0;

        #endregion
    }
}
