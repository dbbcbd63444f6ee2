/*
 * Runs a short exchange with one bus module on a BackgroundWorker and reports the result through
 * one public event. PortSettings stores the port, baud rate and converter type.
 * StartProcessInBackground checks them, records the serial number and starts DoWork. DoWork opens
 * the port, sends the serial number to get the module's address, reads the displayed value and,
 * when the returned priority is nonzero, the status code; it then closes the port and settles the
 * error code. RunWorkerCompleted stamps the end time and sets the flags, then a private event
 * relays the results to evh_ProcessFinished.
 */
using System;
using System.ComponentModel;


namespace EASYBUSFunctions
{
    public class CheckModuleInBackground
	{
        #region FEHLERVARIABLEN
        /// <summary>
        /// Returns the code DoWork settles on; before the first run it returns the field's initial
        /// value, and StartProcessInBackground does not reset it.
        /// </summary>
        public short ErrorCode
        {
            get
            {
                return _i16_ErrorCode;
            }
        }
        #endregion
        #region Konstruktor
        public CheckModuleInBackground()
        {
            InitializeComponents();
            evh_ProcessHadBeenFinished += new System.EventHandler(EBTransmitInBackground_evh_ProcessHadBeenFinished);
        }

        void EBTransmitInBackground_evh_ProcessHadBeenFinished(object sender, EventArgs e)
        {
            // The incoming sender (the worker's e.Result) is ignored. The new sender is an object
            // array in the order serial number, COM port, displayed value, status code, error code
            // and transfer duration, and the EventArgs argument is null.
            RaiseEvent(evh_ProcessFinished, new object[] { _i32_SerienNummer, _i16_ComPort, _dbl_AnzeigeWert, _i32_StatusCode, _i16_ErrorCode, ÜbertragungsDauer });
        }

        /// <summary>
        /// The worker is created once and reused for every run. The -1 port settings fail the check
        /// in StartProcessInBackground until PortSettings is called.
        /// </summary>
        private void InitializeComponents()
        {
            InitializeBackgroundWorker();
            _b_ProcessFinished = false;
            _b_ProcessRunning = false;
            _i16_ComPort = -1;
            _i16_BaudRate = -1;
            _i16_PegelWandler = -1;
            _i16_Adresse = 255;
        }

        #endregion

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

        void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The end stamp is taken here, not in DoWork, so ÜbertragungsDauer also counts the
            // wait before this callback; ToUniversalTime leaves a UTC value unchanged.
            _dt_ZeitpunktEnde = DateTime.UtcNow.ToUniversalTime();

            _b_ProcessRunning = false;
            _b_ProcessFinished = true;

            RaiseEvent(evh_ProcessHadBeenFinished, e.Result);
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            short i16_ErrorCode = 0;
            Boolean b_PortOpened = false;
            _dt_ZeitpunktStart = DateTime.UtcNow;
            try
            {
                i16_ErrorCode = EASYBUSFunctions.Functions.OpenCom(_i16_ComPort, _i16_BaudRate, _i16_PegelWandler);
                b_PortOpened = i16_ErrorCode >= 0;
                if (i16_ErrorCode >= 0)
                {
                    _i32_IntegerValue = _i32_SerienNummer;
                    i16_ErrorCode = EASYBUSFunctions.Functions.Transmit(_i16_Adresse, EASYBUSCommands.EBTransmitFunktion.READ_ADDRESS, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
                    if (i16_ErrorCode >= 0)
                    {
                        // Convert.ToInt16 throws OverflowException for a reply outside the short
                        // range, which ends in the catch block with -67; the address read here is
                        // used for every later request.
                        _i16_Adresse = Convert.ToInt16(_i32_IntegerValue);
                        _dbl_FloatValue = 0;
                        _i32_IntegerValue = 0;

                        i16_ErrorCode = EASYBUSFunctions.Functions.Transmit(_i16_Adresse, EASYBUSCommands.EBTransmitFunktion.READ_MEASURING_VALUE_FLOAT, ref _i16_Priority, ref _dbl_AnzeigeWert, ref _i32_IntegerValue);
                        if (i16_ErrorCode >= 0)
                        {
                            // The priority written back by the measuring-value request decides
                            // whether the status is read; when it is zero, StatusCode keeps the
                            // previous run's value.
                            if (_i16_Priority != 0)
                            {
                                // read status 
                                _dbl_FloatValue = 0;
                                _i32_IntegerValue = 0;

                                // The status result goes to the local code, so a failure is
                                // restored after the close.
                                i16_ErrorCode = EASYBUSFunctions.Functions.Transmit(_i16_Adresse, EASYBUSCommands.EBTransmitFunktion.READ_STATUS_CODE, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_StatusCode);
                            }
                        }
                    }
                    // Example: a failed measuring read returns -4, which is stored here. The close
                    // then overwrites _i16_ErrorCode, and the check after the close block puts -4
                    // back. When every step succeeds, the close result is kept.
                    if (i16_ErrorCode < 0)
                    {
                        _i16_ErrorCode = i16_ErrorCode;
                    }
                    _i16_ErrorCode = EASYBUSFunctions.Functions.CloseCom(_i16_ComPort);
                }
                if (i16_ErrorCode < 0)
                {
                    _i16_ErrorCode = i16_ErrorCode;
                }
                e.Result = _i16_ErrorCode;
            }
            catch
            {
                // b_PortOpened is only set after OpenCom returns, so an exception thrown by
                // OpenCom itself skips the close.
                if (b_PortOpened)
                {
                    EASYBUSFunctions.Functions.CloseCom(_i16_ComPort);
                }
                _i16_ErrorCode = -67;

                e.Result = _i16_ErrorCode;
            }
        }

        private void RaiseEvent(EventHandler e, object o)
        {
            if (e != null)
                e(o, null);
        }

        private event EventHandler evh_ProcessHadBeenFinished;

        public event EventHandler evh_ProcessFinished;

         

        /// <summary>
        /// Example: port 3, 9600 baud and converter 0 start the worker and return true. Port 0
        /// returns false and marks the process finished, and evh_ProcessFinished is not raised.
        /// RunWorkerAsync throws InvalidOperationException while a previous run is still busy.
        /// </summary>
        public bool StartProcessInBackground(int in_i32_SerienNummer)
        {
            if (_i16_PegelWandler > -1 && _i16_ComPort > 0 && _i16_BaudRate >= 4800)
            {
                _b_ProcessRunning = true;
                _b_ProcessFinished = false;
                _i16_Adresse = 255;
                _i32_SerienNummer = in_i32_SerienNummer;
                bgw.RunWorkerAsync();
                return true;
            }
            else
            {
                _b_ProcessRunning = false;
                _b_ProcessFinished = true;
                return false;
            }
        }
        #endregion
        #region PROPERTIES

        public void PortSettings(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType)
        {
            _i16_BaudRate = param_i16_BaudRate;
            _i16_ComPort = param_i16_ComPortNumber;
            _i16_PegelWandler = param_i16_ConverterType;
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

        public double AnzeigeWert
        {
            get
            {
                return _dbl_AnzeigeWert;
            }
        }
        public int StatusCode
        {
            get
            {
                return _i32_StatusCode;
            }
        }
        /// <summary>
        /// The start comes from DoWork and the end from RunWorkerCompleted, so before any run both
        /// are default and the result is zero. During a run the end still holds the previous run's
        /// stamp.
        /// </summary>
        public TimeSpan ÜbertragungsDauer
        {
            get
            {
                return _dt_ZeitpunktEnde - _dt_ZeitpunktStart;
            }
        }
        #endregion
        #region SPEICHERVARIABLEN

        private BackgroundWorker bgw;

        private bool _b_ProcessFinished;
        private bool _b_ProcessRunning;
        private double _dbl_FloatValue;
        private double _dbl_AnzeigeWert;
        private int _i32_StatusCode;
        private short _i16_ErrorCode = -23;
        private short _i16_Priority;
        private short _i16_DecimalPointPosition;
        private int _i32_IntegerValue;
        private short _i16_ComPort = -1;
        private short _i16_BaudRate = -1;
        private short _i16_PegelWandler = -1;
       
        private DateTime _dt_ZeitpunktStart;
        private DateTime _dt_ZeitpunktEnde;
        private int _i32_SerienNummer = 0;
        private short _i16_Adresse = -1;

        #endregion
	}
}
