using System;
using EASYBUSCommands;
using System.ComponentModel;

namespace EASYBUSFunctions
{

    /// <summary>
    /// EBTransmit ohne Dialogfenster im Hintergrund ausführen
    /// die gelesenen Daten werden unter .Priority, .FloatValue, .IntegerValue oder .ErrorCode abgelegt
    /// </summary>
    public class EBTransmitStringInBackground
    {
        /// <summary>
        /// EBTransmit ohne Dialogfenster im Hintergrund ausführen
        /// </summary>
        private BackgroundWorker bgw = null;
        /// <summary>
        /// Unlike EBTransmitInBackgroundII this class raises no finished event; callers have to
        /// poll ProcessFinished.
        /// </summary>
        private Boolean _b_ProcessFinished = false;
        private Boolean _b_ProcessRunning = false;

        //Schnittstelle vorbesetzen
        private Int16 _i16_ComPort = -1;
        private Int16 _i16_BaudRate = -1;
        private Int16 _i16_PegelWandler = -1;
        private Int16 _i16_Address = -1;
        private EBTransmitStringFunktion _EBTC_TransmitCode = EBTransmitStringFunktion.EASY_BUS_WRITE_STRING;

        //die einzelnen Schnittstellenvariablen
        public Int16 Priority = 0;
        public string StringToTransmit = "";
        public Int16 StringLength = 0;
        public Int16 ErrorCode = 0;
        /// <summary>
        /// Overwritten in DoWork with the moment the port was opened.
        /// </summary>
        public DateTime Time = System.DateTime.UtcNow;


        public EBTransmitStringInBackground()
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

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled == true)
            {
            }
            else
            {
            }

            // e.Result stays null when the port could not be opened, so the cast is guarded.
            if (e.Result != null)
            {
                if ((Int16)e.Result < 0)
                {
                }
            }
            _b_ProcessRunning = false;
            _b_ProcessFinished = true;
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
            // An exception is reported as -67 in ErrorCode and e.Result, as EBTransmitInBackground
            // does.
            try
            {
                //ComPort öffnen
                ErrorCode = Functions.OpenCom(_i16_ComPort, _i16_BaudRate, _i16_PegelWandler);
                if (ErrorCode >= 0)
                {
                    Time = System.DateTime.UtcNow;
                    //Telegramm senden
                    ErrorCode = Functions.TransmitString(_i16_Address, _EBTC_TransmitCode, ref Priority, ref StringToTransmit, ref StringLength);
                    // ErrorCode holds the result of TransmitString here.
                    if (ErrorCode >= 0)
                    {
                        //ComPort schließen
                        e.Result = Functions.CloseCom(_i16_ComPort);
                    }
                    else
                    {
                        e.Result = ErrorCode;
                        //ComPort schließen:
                        Functions.CloseCom(_i16_ComPort);
                    }
                }
            }
            catch
            {
                ErrorCode = -67;
                e.Result = ErrorCode;
            }
        }


        private void RaiseEvent(EventHandler e, object o)
        {
            //ist dieser Event nicht mit einer 'Methode' verknpft, dann wird er ohne diese Abfrage einen Fehler hervorrufen
            if ((e != null))
            {
                e(o, null);
            }
        }

        /// <summary>
        /// startet die Übertragung im Background.
        /// </summary>
        /// <param name="param_i16_Address">Adresse des angesprochenen Gerätes</param>
        /// <param name="param_EBTC_TransmitCode">TransmitCode (lesen, schreiben,...)</param>
        /// <param name="param_str_StringToTransmit">String der übertragen werden soll oder in den die EB-Bibliothek die
        /// am Gerät vorhandenen String zurückliefert.
        /// Priority als 0 vorbesetzt
        /// </param>
        /// <remarks></remarks>
        public ErrorReport.ProgrammErrors StartProcessInBackground(Int16 param_i16_Address, EBTransmitStringFunktion param_EBTC_TransmitCode, string param_str_StringToTransmit)
        {
            // The address is stored before validation, so a rejected call still changes Address
            // for the next attempt.
            _i16_Address = param_i16_Address;

            _b_ProcessRunning = false;
            _b_ProcessFinished = false;
            // Here any rate of 4800 or more passes, unlike the exact 4800 check of
            // EBTransmitInBackgroundII; & evaluates every condition.
            if (_i16_PegelWandler > -1 &
                _i16_ComPort > 0 &
                _i16_BaudRate >= 4800 &
                _i16_Address >= 0)
            {
                _b_ProcessRunning = true;
                _b_ProcessFinished = false;

                _EBTC_TransmitCode = param_EBTC_TransmitCode;
                // Priority and ErrorCode are reset before each run so values left over from the
                // last transfer are not read as new results.
                Priority = 0;
                StringToTransmit = param_str_StringToTransmit;
                ErrorCode = 0;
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
                else if (_i16_Address < 0)
                {
                    return ErrorReport.ProgrammErrors.EinstellungenNichtGesetztGeräteAdresse;
                }
                else
                {
                    return ErrorReport.ProgrammErrors.BackgroundTaskKonnteNichtGestartetWerden;
                }
            }
        }

        /// <summary>
        /// Sts die Schnittstellenparameter zum EASY-Bus-Interface
        /// </summary>
        /// <param name="param_i16_ComPortNumber">COM-Port an dem das Easy-Bus-Interface angeschlossen ist</param>
        /// <param name="param_i16_BaudRate">Für die Kommunikation verwendeter Datendurchsatz in bit/sec</param>
        /// <param name="param_i16_ConverterType">Pegelwandlerart (RS232 oder TTL) Ist bis dato immer 0</param>
        /// <remarks></remarks>
        public void PortSettings(short param_i16_ComPortNumber, short param_i16_BaudRate, short param_i16_ConverterType)
        {
            // Only stores the values; validation is deferred to StartProcessInBackground, and no
            // delay is set in the DLL here.
            _i16_BaudRate = param_i16_BaudRate;
            _i16_ComPort = param_i16_ComPortNumber;
            _i16_PegelWandler = param_i16_ConverterType;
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
    }
}
