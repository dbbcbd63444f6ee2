using System;
using EASYBUSCommands;
using System.ComponentModel;
using System.Runtime.InteropServices;




namespace EASYBUSFunctions
{
    /// <summary>
    /// EBTransmit ohne Dialogfenster im Hintergrund ausführen
    /// die gelesenen Daten werden unter .Priority, .FloatValue, .IntegerValue oder .ErrorCode abgelegt
    /// </summary>
    public class EBTransmitInBackgroundII
    {
        #region Importiere EASYB32E.dll

        /// <summary>
        /// Schnittstelle zum EasyBus öffnen
        /// </summary>
        /// <param name="_i16_ComPortNumber">ComPort an den das EASYBUS-Interface angeschlossen ist</param>
        /// <param name="_i16_BaudRate">BaudRate mit der auch das EASYBUS-Interface arbeitet</param>
        /// <param name="_i16_PegelWandlerTyp">Typ des PegelWandlers</param>
        /// <returns>i16_ErrorCode</returns>
        [DllImport("EASYB32E.dll")]
        private static extern Int16 EBOpenCom(Int16 _i16_ComPortNumber, Int16 _i16_BaudRate, Int16 _i16_PegelWandlerTyp);

        /// <summary>
        /// Schnittstelle zum EasyBus schließen
        /// </summary>
        /// <returns>i16_ErrorCode</returns>
        [DllImport("EASYB32E.dll")]
        private static extern Int16 EBCloseCom();

        /// <summary>
        /// Wartezeit auslesen, die zwischen Senden eines EASYBUS-Telegrammes
        /// und dem Empfangen der Antwort verstreicht 
        /// </summary>
        /// <returns>i32_Delay</returns>
        [DllImport("EASYB32E.dll")]
        private static extern int GetAdditionalDelay();

        /// <summary>
        /// Wartezeit einstellen, die zwischen Senden eines EASYBUS-Telegrammes
        /// und dem Empfangen der Antwort verstreicht
        /// </summary>
        /// <param name="_i32_AdditionalDelay"></param>
        /// <returns>i32_Delay</returns>
        [DllImport("EASYB32E.dll")]
        private static extern int SetAdditionalDelay(int _i32_AdditionalDelay);

        /// <summary>
        /// EASYBUS-Telegramm mit der Adresse i16_Address sowie Funktion 
        /// TransmitCode an den Bus versenden und Antwort empfangen
        /// </summary>
        /// <param name="_i16_Address">EASYBUS-Adresse des angesprochenen Gerätes</param>
        /// <param name="_i16_CallingCode">TransmitCode (lesen, schreiben,...)</param>
        /// <param name="_i16ptr_Priority">Pointer auf Priority</param>
        /// <param name="_dblptr_Float">Pointer auf Floatvalue</param>
        /// <param name="_i32ptr_Integer">Pointer auf Integerwert</param>
        /// <returns></returns>
        [DllImport("EASYB32E.dll")]
        private static extern unsafe Int16 EBTransmit(
            Int16 _i16_Address,
            Int16 _i16_CallingCode,
            Int16* _i16ptr_Priority,
            Double* _dblptr_Float,
            Int32* _i32ptr_Integer);


        #endregion

        /// <summary>
        /// EBTransmit ohne Dialogfenster im Hintergrund ausführen
        /// </summary>
        /// 
        private BackgroundWorker bgw;
        /// <summary>
        /// The two flags are set together: both false before any start, running=true/finished=false
        /// while the worker runs, then running=false/finished=true once RunWorkerCompleted has run.
        /// </summary>
        private Boolean _b_ProcessFinished = false;
        private Boolean _b_ProcessRunning = false;
        public event EventHandler evh_ProcessFinished;
        private DateTime _dt_Time;
        //Schnittstelle vorbesetzen
        private Int16 _i16_ComPort = -1;
        private Int16 _i16_BaudRate = -1;
        private Int16 _i16_PegelWandler = -1;
        private Int16 _i16_Address = -1;
        /// <summary>
        /// Receives the integer reply of the EASY_BUS_RESET_LOG call in DoWork; StatusCode converts
        /// it to UInt16, which throws OverflowException if the device wrote a negative value or one
        /// above 65535.
        /// </summary>
        private Int32 _i32_StausCode = 0;
        private Boolean _b_PortIsCorrectlyInitialized = false;
        private EBTransmitFunktion _EBTC_TransmitCode = EBTransmitFunktion.EASY_BUS_READ_ANALOG_VALUE;

        //die einzelnen Schnittstellenvariablen
        public Int16 Priority = 0;
        public Double FloatValue = 0.0;
        public Int32 IntegerValue = 0;
        public Int16 ErrorCode = 0;

        /// <summary>
        /// Starts with all port settings at -1, so StartProcessInBackground refuses to run until
        /// PortSettings has been called with a valid combination.
        /// </summary>
        public EBTransmitInBackgroundII()
        {
            InitializeComponents();
        }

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

        /// <summary>
        /// Runs after DoWork returns, including after the catch branch, so ProcessFinished always
        /// becomes true and evh_ProcessFinished is always raised, whether or not the transfer
        /// failed.
        /// </summary>
        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled == true)
            {
            }
            else
            {
            }

            // e.Result is only set on some paths in DoWork; it stays null when EBOpenCom returns a
            // negative code, so the null check must come before the Int16 cast.
            if (e.Result != null)
            {
                if ((Int16)e.Result < 0)
                {
                }
            }
            _b_ProcessRunning = false;
            _b_ProcessFinished = true;
            RaiseEvent(evh_ProcessFinished, this);
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// EASYB-Transmit in einem seperaten Thread starten
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Any exception from the DLL calls is caught here, so the worker never ends with
            // e.Error set; callers must read ErrorCode and FloatValue instead.
            try
            {
                //ComPort öffnen
                ErrorCode = EBOpenCom(_i16_ComPort, _i16_BaudRate, _i16_PegelWandler);
                // A negative code from EBOpenCom skips the transfer entirely, leaves e.Result null
                // and keeps the values from the previous run.
                if (ErrorCode >= 0)
                {
                    //Startzeit
                    _dt_Time = DateTime.UtcNow;
                    //Telegramm senden
                    ErrorCode = EBTransmit(_i16_Address, _EBTC_TransmitCode, ref Priority, ref FloatValue, ref IntegerValue);
                    // Only a successful read can carry a Priority flag, so clearing the log is
                    // tied to ErrorCode >= 0.
                    if (ErrorCode >= 0)
                    {
                        //Fehler im Logbuch des Reglers löschen
                        if (Priority != 0)
                        {
                            // A separate buffer keeps the reset call from overwriting FloatValue,
                            // which still holds the value just read; Priority is passed by
                            // reference though and may be changed by the reset reply.
                            Double tmp = 0.0;
                            EBTransmit(_i16_Address, EBTransmitFunktion.EASY_BUS_RESET_LOG, ref Priority, ref tmp, ref _i32_StausCode);
                        }

                        e.Result = EBCloseCom();
                    }
                    else
                    {
                        //ErrorCode -36 zeigt lediglich an, dass z.B. nach einem 10 minütigen Portscanning vom Gerät abgemeldet wurde. Dann gibt es keinen Wert zurück 
                        if (ErrorCode != -36)
                        {
                            // -999999.99999999 marks an invalid reading for callers of FloatValue;
                            // for -36 the previous value is kept as it is.
                            FloatValue = -999999.99999999;
                        }

                        e.Result = ErrorCode;
                        //ComPort schließen:
                        EBCloseCom();
                    }
                }
                else
                {
                }
            }
            catch
            {
                // Priority, FloatValue and IntegerValue are reset so that no half-written DLL
                // results remain visible after an exception.
                ErrorCode = (Int16)ErrorReport.ProgrammErrors.FunktionsLibraryFehlerBeimAufrufDerEASYBUSDLLFunktionen;
                e.Result = ErrorCode;
                Priority = 0;
                FloatValue = -999999.99999999;
                IntegerValue = 0;
            }
        }

        /// <summary>
        /// kapselt den Aufruf der EBTransmit Funktion, damit dieser zuvor den Prozessbalken erhöhen kann.
        /// </summary>
        /// <param name="Adresse">EASYBUS-Adresse des angesprochenen Gerätes</param>
        /// <param name="TransmitCode">TransmitCode (lesen, schreiben,...)</param>
        /// <param name="Priority">ByRef: Priority</param>
        /// <param name="FloatValue">ByRef: FloatValue</param>
        /// <param name="IntegerValue">ByRef: IntegerValue</param>
        private unsafe Int16 EBTransmit(Int16 Adresse, EBTransmitFunktion TransmitCode, ref Int16 Priority, ref Double FloatValue, ref Int32 IntegerValue)
        {
            // ReportProgress throws InvalidOperationException unless WorkerReportsProgress is
            // true, which InitializeBackgroundWorker sets.
            bgw.ReportProgress(0);
            // Stays -1 only if the DLL call never returns a value.
            Int16 result = -1;
            //Argumente an die EASYB32E.dll werden angepaßt
            //werte die von der dll zurückkommen müssen an dieser Stelle bereits vorbelegt werden
            fixed (Int16* pri = &Priority)
            {
                // The pinned pointers point straight at the caller's fields, so the DLL writes its
                // reply into Priority, FloatValue and IntegerValue of this instance; they are only
                // valid inside these fixed blocks.
                fixed (Double* Float = &FloatValue)
                {
                    fixed (Int32* Integer = &IntegerValue)
                    {
                        bgw.ReportProgress(50);
                        //Funktion aufrufen
                        result = EBTransmit(Adresse, System.Convert.ToInt16(TransmitCode), pri, Float, Integer);
                    }
                }
            }
            bgw.ReportProgress(100);
            return result;
        }

        private void RaiseEvent(EventHandler e, object o)
        {
            //ist dieser Event nicht mit einer 'Methode' verknpft, dann wird er ohne diese Abfrage einen Fehler hervorrufen
            if ((e != null))
            {
                // Passes null instead of EventArgs.Empty, so handlers must not dereference the
                // event arguments.
                e(o, null);
            }
        }

        /// <summary>
        /// startet die Übertragung im Background.
        /// </summary>
        /// <param name="param_i16_Address">Adresse des angesprochenen Gerätes</param>
        /// <param name="param_EBTC_TransmitCode">TransmitCode (lesen, schreiben,...)</param>
        /// <remarks></remarks>
        public ErrorReport.ProgrammErrors StartProcessInBackground(Int16 param_i16_Address, EBTransmitFunktion param_EBTC_TransmitCode)
        {
            // Only the flag set by PortSettings is checked; the address passed in is taken as is,
            // even when negative.
            if (_b_PortIsCorrectlyInitialized == true)
            {
                _b_ProcessRunning = true;
                _b_ProcessFinished = false;
                _i16_Address = param_i16_Address;
                _EBTC_TransmitCode = param_EBTC_TransmitCode;


                // RunWorkerAsync throws InvalidOperationException if the worker is still busy;
                // callers should check ProcessRunning before starting again.
                bgw.RunWorkerAsync();
                return ErrorReport.ProgrammErrors.OK;
            }
            else
            {
                // With the port not initialized the checks run in this order; because _i16_Address
                // still holds the value of the last start, a bad baud rate that is not negative,
                // such as 9600, falls through to BackgroundTaskKonnteNichtGestartetWerden.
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
                else if (_i16_Address < 0)
                {
                    return ErrorReport.ProgrammErrors.EinstellungenNichtGesetztGeräteAdresse;
                }
                else
                {
                    _b_ProcessRunning = false;
                    _b_ProcessFinished = true;
                    return ErrorReport.ProgrammErrors.BackgroundTaskKonnteNichtGestartetWerden;
                }
            }
        }

        /// <summary>
        /// Sts die Schnittstellenparameter zum EASY-Bus-Interface.
        /// ACHTUNG: Der Defaultwert für die Wartezeit zwischen verschiedenen Parallelzugriffen auf die EASYB32.DLL wird überschrieben!
        /// Diese ist jedoch nirgendwo dokumentiert. Daten beim Provider nachfragen... Ich verwende deswgen die Überladene Methode ....
        /// </summary>
        /// <param name="param_i16_ComPortNumber"></param>
        /// <param name="param_i16_BaudRate"></param>
        /// <param name="param_i16_ConverterType"></param>
        /// <remarks></remarks>
        public void PortSettings(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType)
        {
            // Passes 0 as the additional delay, so this overload also overwrites the DLL's default
            // delay.
            PortSettings(param_i16_ComPortNumber, param_i16_BaudRate, param_i16_ConverterType, 0);
        }

        /// <summary>
        /// Sts die Schnittstellenparameter zum EASY-Bus-Interface
        /// </summary>
        /// <param name="param_i16_ComPortNumber">COM-Port an dem das Easy-Bus-Interface angeschlossen ist</param>
        /// <param name="param_i16_BaudRate">Für die Kommunikation verwendeter Datendurchsatz in bit/sec</param>
        /// <param name="param_i16_ConverterType">Pegelwandlerart (RS232 oder TTL) Ist bis dato immer 0</param>
        /// <param name="param_i32_AdditionalDelay">
        /// Wartezeit zwche verschiedenen Parallelzugriffen auf die EASYB32.DLL wird überschrieben!
        /// Diese wird sonst automatisch auf den Wert von 50000 gesetzt, was bei 1000 Anfragen zu 
        /// einem Zeitversatz von 50 Sekunden führt!
        /// </param>
        /// <remarks></remarks>
        public void PortSettings(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_ConverterType, Int32 param_i32_AdditionalDelay)
        {
            _i16_BaudRate = param_i16_BaudRate;
            _i16_ComPort = param_i16_ComPortNumber;
            _i16_PegelWandler = param_i16_ConverterType;

            //Wartezeit auf wirkliche Mindestzeit herabsetzen, damit nicht unnötig Zeit bein Abfragen der Werte vergewudert wird!
            SetAdditionalDelay(param_i32_AdditionalDelay);

            // Only 4800 baud is accepted; any other rate leaves the port marked as not
            // initialized. The non-short-circuit & still evaluates all three conditions.
            if (param_i16_ComPortNumber > 0 & param_i16_BaudRate == 4800 & param_i16_ConverterType > -1)
            {
                _b_PortIsCorrectlyInitialized = true;
            }
            else
            {
                _b_PortIsCorrectlyInitialized = false;
            }
        }

        /// <summary>
        /// Wartezeit einstellen, die zwischen Senden eines EASYBUS-Telegrammes
        /// und dem Empfangen der Antwort verstreicht
        /// </summary>
        public Int32 AdditionalDelay
        {
            get
            {
                // Reads straight from the DLL, so the value is shared by every instance in the
                // process, not stored per object.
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

        public TimeSpan TotalTime
        {
            get
            {
                // Counts from the start time set in DoWork; before the first transfer _dt_Time is
                // DateTime.MinValue, which gives a very large span.
                return DateTime.UtcNow - _dt_Time;
            }
        }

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
                return Convert.ToUInt16(_i32_StausCode);
            }
        }

        public EBTransmitFunktion TransmitCode
        {
            get
            {
                return _EBTC_TransmitCode;
            }
        }

        public DateTime Time
        {
            get
            {
                return _dt_Time;
            }
        }
    }
}
