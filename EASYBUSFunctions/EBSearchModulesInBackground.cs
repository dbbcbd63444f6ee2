/*
 * Scans an EASYBUS serial bus for attached modules on a BackgroundWorker thread and reports each
 * find through public events. The caller first sets port, baud rate, converter type and an
 * optional delay through PortSettings. It then calls StartProcessInBackground, which checks those
 * values, resets IsProcessStillRunning and starts DoWork. DoWork probes bus addresses one after
 * another with the Functions transmit calls, reads identity and display data from each module that
 * answers, and hands object arrays to ReportProgress, which ProgressChanged forwards as the sender
 * of evh_FoundModule. At the end DoWork closes the port and sets IsProcessStillRunning, and
 * RunWorkerCompleted updates the status flags and raises evh_ProcessFinished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using EASYBUSCommands;

using System.Windows.Forms;
using System.Threading;
using NeedfulThings;
using ErrorLogging;

namespace EASYBUSFunctions
{
    /// <summary>
    /// This class can be used to search all attached EASYBUS modules 
    /// over a selected ComPort and selected Baud-Rate and the Converter type.
    /// The operating class can select if the masters are visible or not
    /// and if all modules shall be added to the list or only those, attached after
    /// the first master. (parameter ShowInactiveModules)
    /// </summary>
    public class EBSearchModulesInBackground
    {
        /// <summary>
        /// Single worker created once in the constructor and reused by every
        /// StartProcessInBackground call; its DoWork runs on a pool thread while ProgressChanged
        /// and RunWorkerCompleted run on the starting thread's synchronization context when it has
        /// one.
        /// </summary>
        private BackgroundWorker bgw;
        // This value is true, when all was done
        private bool _b_ProcessFinished;
        // This value is true, when the backgroundWorker is busy (false, when ready)
        private bool _b_ProcessRunning;
        /// <summary>
        /// Zero-point value read from the last module handled in the first DoWork branch, reported
        /// at index 12 of the module array.
        /// </summary>
        private double _dbl_Offset;
        /// <summary>
        /// Slope value read alongside _dbl_Offset and reported at index 13 of the module array.
        /// </summary>
        private double _dbl_Scale;
        /// <summary>
        /// Duration of the last DoWork run, measured in UTC from its first line to just before the
        /// final progress report.
        /// </summary>
        private TimeSpan _ts_TotalTime;
        private TimeSpan _ts_TransmitTime;
        /// <summary>
        /// Holds the UTC start time of a run that could not open the port or that ended in the
        /// catch block; successful runs leave it unchanged.
        /// </summary>
        private DateTime _dt_Time;

        /// <summary>
        /// Reset by StartProcessInBackground and set at the end of DoWork, so another thread can
        /// block on it until a scan has finished.
        /// </summary>
        public ManualResetEvent IsProcessStillRunning = new ManualResetEvent(false);
        /// <summary>
        /// Internal completion event; the constructor subscribes a handler that re-raises it as the
        /// public evh_ProcessFinished with this instance as sender.
        /// </summary>
        private event EventHandler evh_ProcessHadBeenFinished;



        #region variables for ProcessFinshed Events

        // This value is true, when an EB3000 was found
        private bool _b_EB3000Found = false;
        // This value counts the EB3000 nodes found
        private short _i16_EB3000Nodes = 0;
        // This value is true, when an EB2000 was found
        private bool _b_EB2000Found = false;
        // This value is true, when an EBUW232A was found
        private bool _b_EBUS232AFound = false;

        #endregion

        // this parameter shows if new told to read the current status straight after reading the ID number (true = yes)
        private bool _b_ReadStatusCodeImmediately = false;
        // this parameter shows if the ID number shall be read before starting an action (true = yes)
        private bool _b_ReadIDNumberBeforeStartingAction = false;


        /// <summary>
        /// A value of -1 means "not set"; StartProcessInBackground refuses to start while the port
        /// number is below 1.
        /// </summary>
        private short _i16_ComPort = -1;
        /// <summary>
        /// Configured baud rate; DoWork may switch it to 3840 for handheld devices and restores the
        /// stored value before it returns.
        /// </summary>
        private short _i16_BaudRate = -1;
        /// <summary>
        /// Converter type passed as the third OpenCom argument; 8 also turns on _b_Handmessgeräte
        /// in PortSettings, and DoWork may switch it to 7 temporarily.
        /// </summary>
        private short _i16_PegelWandler = -1;
        /// <summary>
        /// True only when PortSettings received converter type 8; it selects the 3840/7 opening,
        /// the -34 retry and the address step of 10 in DoWork.
        /// </summary>
        private bool _b_Handmessgeräte = false;
        private short _i16_Address = -1;
        /// <summary>
        /// Receives by reference the ID number of the address currently probed in DoWork and is
        /// reported at index 2 of each module array.
        /// </summary>
        private int _i32_IDNumber = 0;
        /// <summary>
        /// Channel count; DoWork overwrites it from the KanalZahl reply per module, while
        /// CheckForEB3000Nodes only adds to it, so its value carries over between nodes.
        /// </summary>
        private short _i16_Kanalzahl = 0;

        /// <summary>
        /// The display fields start at -1 but DoWork sets them to 0 or to the read value before
        /// each report.
        /// </summary>
        private short _i16_AnzeigeDecimalPointPosition = -1;
        private short _i16_AnzeigeMessArt = -1;
        private short _i16_AnzeigeMessEinheit = -1;
        private short _i16_VersionNumber = -1;
        /// <summary>
        /// Alarm thresholds are only refreshed in the first DoWork branch; the per-channel branch
        /// reports whatever values are already stored here.
        /// </summary>
        private double _dbl_MaxAlarm = 0d;
        private double _dbl_MinAlarm = 0d;
        private short _i16_AlarmDelay = 0;
        /// <summary>
        /// Reported at index 5: true after a successful channel-count read with reply value 1,
        /// false on reply value 0 or error -38.
        /// </summary>
        private bool _b_SteigendeIDNummern = false;

        /// <summary>
        /// Passed by reference to every transmit call as the priority argument; the node loops
        /// reset it to 0 before each send.
        /// </summary>
        private short _i16_Priority = 0;
        /// <summary>
        /// This Value is to read and write float values to the class
        /// </summary>
        private double _dbl_FloatValue = 0d;
        /// <summary>
        /// This Value is to read and write Integer values to the class
        /// </summary>
        private Int32 _i32_IntegerValue = 0;
        /// <summary>
        /// This value holds the status code
        /// </summary>
        private UInt16 _i16_StausCode = 0;

        /// <summary>
        /// Current bus address probed by DoWork; it starts at 1 and steps by 1, or by 10 for
        /// handheld devices.
        /// </summary>
        private short ModuleCounter = 1;
        /// <summary>
        /// Extra delay handed to SetAdditionalDelayTime after an OpenCom, but only when it is
        /// greater than zero.
        /// </summary>
        private Int32 priv_i32_AdditionalDelay = 0;

        /// <summary>
        /// This value contains the error code of the last call
        /// </summary>
        public short ErrorCode = 0;

        /// <summary>
        /// Builds the worker, sets the port fields to "not set" and links the internal completion
        /// event to the public one, so an instance is ready for PortSettings and
        /// StartProcessInBackground.
        /// </summary>
        public EBSearchModulesInBackground()
            : base()
        {
            this.InitializeComponents();
            this.evh_ProcessHadBeenFinished += new EventHandler(EBSearchModulesInBackground_evh_ProcessHadBeenFinished);
        }

        /// <summary>
        /// Receives the worker result as sender, ignores it, and raises evh_ProcessFinished with
        /// this instance as sender and null event arguments.
        /// </summary>
        void EBSearchModulesInBackground_evh_ProcessHadBeenFinished(object sender, EventArgs e)
        {
            this.RaiseEvent(evh_ProcessFinished, this);
        }

        /// <summary>
        /// Puts the instance into the not-started state: both status flags false and port, baud
        /// rate, converter and address at -1, which StartProcessInBackground treats as missing
        /// settings.
        /// </summary>
        private void InitializeComponents()
        {
            this.InitializeBackgroundWorker();
            this._b_ProcessFinished = false;
            this._b_ProcessRunning = false;
            this._i16_ComPort = -1;
            this._i16_BaudRate = -1;
            this._i16_PegelWandler = -1;
            this._i16_Address = -1;
        }

        /// <summary>
        /// initialisierung des Hintergrundscanners. Bei jedem Durchlauf wird eine neue 
        /// Instanz des Backgroundworkers instanziiert.
        /// </summary>
        private void InitializeBackgroundWorker()
        {
            // Progress reporting must stay enabled because every find reaches the caller only
            // through ReportProgress.
            this.bgw = new System.ComponentModel.BackgroundWorker();
            this.bgw.WorkerReportsProgress = true;
            this.bgw.WorkerSupportsCancellation = true;
            this.bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DoWork);
            this.bgw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.ProgressChanged);
            this.bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
        }

        /// <summary>
        /// Runs after DoWork returns; the result is forwarded as sender of the internal event,
        /// whose handler drops it, so subscribers read the outcome from ErrorCode instead.
        /// </summary>
        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this._b_ProcessRunning = false;
            this._b_ProcessFinished = true;
            RaiseEvent(evh_ProcessHadBeenFinished, e.Result);
            
        }

        /// <summary>
        /// Forwards each progress object array unchanged as the sender of evh_FoundModule; the
        /// arrays come in several lengths (2, 4, 6 or 14 items), so handlers must check the length
        /// before they read fields.
        /// </summary>
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                this.RaiseEvent(this.evh_FoundModule, e.UserState);
            }
        }

        /// <summary>
        /// Reopens the port first with converter 1 and then with the configured converter, applying
        /// the extra delay after each opening; ErrorCode ends up with the result of the last
        /// OpenCom.
        /// </summary>
        private void CheckForMasterModules()
        {
            this.ErrorCode = Functions.CloseCom(this._i16_ComPort);
            this.ErrorCode = Functions.OpenCom(this._i16_ComPort, this._i16_BaudRate, 1);
            if (this.priv_i32_AdditionalDelay > 0)
            {
                Functions.SetAdditionalDelayTime(this.priv_i32_AdditionalDelay);
            }
            this.ErrorCode = Functions.CloseCom(this._i16_ComPort);
            this.ErrorCode = Functions.OpenCom(this._i16_ComPort, this._i16_BaudRate, this._i16_PegelWandler);
            if (this.priv_i32_AdditionalDelay > 0)
            {
                Functions.SetAdditionalDelayTime(this.priv_i32_AdditionalDelay);
            }
            
        }

        /// <summary>
        /// Sends two ID-number writes (float 257 with integer 0, then float 256 with integer 1) to
        /// each of nodes 1 to 14 over converter 1, then reopens with the configured converter. It
        /// returns the node counter, which is never reset here, so it includes nodes counted by
        /// earlier calls.
        /// </summary>
        private short DisableEB3000Function(bool param_b_SearchAllNodes)
        {
            this.ErrorCode = Functions.CloseCom(this._i16_ComPort);
            this.ErrorCode = Functions.OpenCom(this._i16_ComPort, this._i16_BaudRate, 1);
            for (short i = 1; i <= 14; i++)
            {
                this._i16_Priority = 0;
                this._i32_IntegerValue = 0;
                this._dbl_FloatValue = 257d;                
                // Node address is the index in the high byte with 0xFC in the low byte, e.g. i = 1
                // gives 0x01FC = 508 and i = 14 gives 0x0EFC = 3836.
                ErrorCode = Functions.Transmit((short)(i<<8 | 0xFC), EASYBUSCommands.EBTransmitFunktion.IDNummer, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
                if (ErrorCode >= 0)
                {
                    this._i16_Priority = 0;
                    this._i32_IntegerValue = 1;
                    this._dbl_FloatValue = 256d;
                    ErrorCode = Functions.Transmit((short)(i << 8 | 0xFC), EASYBUSCommands.EBTransmitFunktion.IDNummer, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
                    // Abschalten war erfolgreich
                    this._b_EB3000Found = true;
                    // Counted only when the first send succeeded; the result of the second send is
                    // not checked, but it decides the break test below.
                    this._i16_EB3000Nodes++;
                }
                // Without the search-all flag the first node that fails ends the loop, so nodes
                // after a gap are not visited.
                if ((ErrorCode < 0) && (!param_b_SearchAllNodes))
                {
                    break;
                }
            }
            ErrorCode = Functions.CloseCom(this._i16_ComPort);
            this.ErrorCode = Functions.OpenCom(this._i16_ComPort, this._i16_BaudRate, this._i16_PegelWandler);
            return this._i16_EB3000Nodes;
        }

        /// <summary>
        /// Same two-step sequence as DisableEB3000Function but sends integer 1 in the first write,
        /// and applies the extra delay after the converter-1 opening only.
        /// </summary>
        private short EnableEB3000Function(bool param_b_SearchAllNodes)
        {
            this.ErrorCode = Functions.CloseCom(this._i16_ComPort);
            this.ErrorCode = Functions.OpenCom(this._i16_ComPort, this._i16_BaudRate, 1);
            if (this.priv_i32_AdditionalDelay > 0)
            {
                Functions.SetAdditionalDelayTime(this.priv_i32_AdditionalDelay);
            }
            for (short i = 1; i <= 14; i++)
            {
                this._i16_Priority = 0;
                this._i32_IntegerValue = 1;
                this._dbl_FloatValue = 257d;
                // Uses the same address formula as the disable loop, so i = 3 targets 0x03FC =
                // 1020.
                ErrorCode = Functions.Transmit((short)(i<<8 | (int)0xFC), EASYBUSCommands.EBTransmitFunktion.IDNummer,
                    ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
                if (ErrorCode >= 0)
                {
                    this._i16_Priority = 0;
                    this._i32_IntegerValue = 1;
                    this._dbl_FloatValue = 256d;
                    ErrorCode = Functions.Transmit((short)(i << 8 | (int)0xFC), EASYBUSCommands.EBTransmitFunktion.IDNummer,
                        ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
                    // Einschalten war erfolgreich
                    this._b_EB3000Found = true;
                    this._i16_EB3000Nodes++;
                }
                if ((ErrorCode < 0) && (!param_b_SearchAllNodes))
                {
                    break;
                }
            }
            // Leaves the port open with the configured converter, so a later caller does not have
            // to reopen it.
            ErrorCode = Functions.CloseCom(this._i16_ComPort);
            this.ErrorCode = Functions.OpenCom(this._i16_ComPort, this._i16_BaudRate, this._i16_PegelWandler);
            return this._i16_EB3000Nodes;
        }

        /// <summary>
        /// Probes nodes 1 to 14 over converter 1 and, for each node that answers, reads its name
        /// and up to 20 slots. Each answering node produces two progress reports, and the port is
        /// closed at the end without reopening.
        /// </summary>
        private short CheckForEB3000Nodes()
        {
            // Opens without closing first, unlike the enable and disable helpers.
            this.ErrorCode = Functions.OpenCom(this._i16_ComPort, this._i16_BaudRate, 1);
            if (this.priv_i32_AdditionalDelay > 0)
            {
                Functions.SetAdditionalDelayTime(this.priv_i32_AdditionalDelay);
            }
            // Receives the node's own ID, reported at index 2 of the node array, kept apart from
            // _i32_IntegerValue, which receives the channel IDs.
            Int32 _tmp32 = 0;
            short _i16_j = 0;
            // One array instance serves all nodes: it is cleared slot by slot and refilled for
            // every node, and the same object is placed in each node report.
            Int32[] _i32_ChannelIDs = new Int32[20];
            for (short i = 1; i <= 14; i++)
            {
                short _tmpAddr = (short)(i << 8 | 0xFC);
                ErrorCode = Functions.Transmit(_tmpAddr, EASYBUSCommands.EBTransmitFunktion.IDNummer,
                    ref _i16_Priority, ref _dbl_FloatValue, ref _tmp32);
                if (ErrorCode >= 0)
                {
                    this._b_EB3000Found = true;
                    this._i16_EB3000Nodes++;
                    // Early two-item report (port, node address) so listeners see the node before
                    // its slots are read.
                    this.bgw.ReportProgress((Int32)i, new object[] { this._i16_ComPort, _tmpAddr });
                    string _str_ModuleName = "";
                    // Passed by reference as the buffer length for the name read; it is reset to
                    // 17 for every node.
                    short _i16_MaxLength = 17;
                    ErrorCode = Functions.TransmitString(_tmpAddr, EBTransmitStringFunktion.Name,
                        ref _i16_Priority, ref _str_ModuleName, ref _i16_MaxLength);
                    if (_str_ModuleName != null)
                    {
                        // Strips NUL and tab characters so the reported name holds only the
                        // visible text.
                        _str_ModuleName = _str_ModuleName.Replace("\0", "").Replace("\t", "");
                    }
                    for (_i16_j = 0; _i16_j < 20; _i16_j++)
                    {
                        _i32_ChannelIDs[_i16_j] = 0;
                        _i32_ChannelIDs[_i16_j] = 0;
                        // The float argument selects the slot: 9216 plus the slot index, so slots
                        // 0 to 19 use 9216 to 9235.
                        _dbl_FloatValue = 9216 + _i16_j;
                        Int32 _i32_SlotValue = 0;
                        ErrorCode = Functions.Transmit(_tmpAddr, EASYBUSCommands.EBTransmitFunktion.SlotWert,
                            ref _i16_Priority, ref _dbl_FloatValue, ref _i32_SlotValue);
                        // A slot counts only when the read succeeded and the reply is not 255; the
                        // reply is then used as the bus address for the channel's ID-number read.
                        if ((ErrorCode >= 0) && (_i32_SlotValue != 255))
                        {
                            // Counts across all nodes, e.g. 3 used slots on node 1 and 2 on node 2
                            // report 3 and then 5.
                            this._i16_Kanalzahl++;
                            ErrorCode = Functions.Transmit((short)_i32_SlotValue, EASYBUSCommands.EBTransmitFunktion.IDNummer,
                                ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
                            if (ErrorCode >= 0)
                            {
                                _i32_ChannelIDs[_i16_j] = _i32_IntegerValue;
                            }
                        }
                    }
                    // Six-item report: port, node address, node ID, name, channel count and the
                    // 20-entry channel-ID array, with 0 for empty or unreadable slots.
                    this.bgw.ReportProgress((Int32)i, new object[] { this._i16_ComPort, _tmpAddr, _tmp32, _str_ModuleName, this._i16_Kanalzahl, _i32_ChannelIDs });

                }

            }
            ErrorCode = Functions.CloseCom(this._i16_ComPort);
            return this._i16_EB3000Nodes;

        }
        /// <summary>
        /// Do work contains all the functions, which shall be run parallel in the backgroundtask.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // UTC start time used for _ts_TotalTime and, on failure, for _dt_Time.
            DateTime _dt_Now = DateTime.UtcNow;
            bool _b_SocketErrorOccured = false;
            // Saves the configured baud rate and converter because the handheld path overwrites
            // them; both are restored after the try block.
            short _i16_StoredBaudRate = this._i16_BaudRate;
            short _i16_StoredPegelWandler = this._i16_PegelWandler;

            // Gelöst, ich verwende hier keinen absoluten Pfad mehr
            // um die Version der Anwendung auszulesen, sondern suche in dieser Anwendung (DoWork)
            // nach der relevanten EntryAssembly-.dll-Datei

            System.Reflection.Assembly _ass_WinCatAssembly = System.Reflection.Assembly.GetEntryAssembly();
            // CompanyName of the first module file of the entry assembly later decides whether the
            // ID filter is applied.
            System.Reflection.Module[] _as_Module = _ass_WinCatAssembly.GetModules();
            System.Diagnostics.FileVersionInfo _fv_InfoArchivGetData = System.Diagnostics.FileVersionInfo.GetVersionInfo(_as_Module[0].FullyQualifiedName);

            try
            {
                // Sleep(0) only yields the rest of the time slice before the port is opened.
                System.Threading.Thread.Sleep(0);
                // COM-Port öffnen
                if ((this._b_Handmessgeräte == true) && (this._i16_PegelWandler == 8))
                {
                    // Handheld devices on converter 8 are opened at 3840 with converter 7 instead
                    // of the configured values.
                    this.ErrorCode = Functions.OpenCom(this._i16_ComPort, 3840, 7);
                }
                else
                {
                    this.ErrorCode = Functions.OpenCom(this._i16_ComPort, this._i16_BaudRate, this._i16_PegelWandler);
                }
                if (this.priv_i32_AdditionalDelay > 0)
                {
                    Functions.SetAdditionalDelayTime(this.priv_i32_AdditionalDelay);
                }
                // COM-Port lies sich öffnen
                if (this.ErrorCode >= 0)
                {
                    // Address loop ends when ErrorCode turns negative, when _b_StopSearch is set,
                    // or when an exception leaves the try block.
                    this.ModuleCounter = 1;
                    // Go in the loop as long as there is no error and the backgroundtask is not cancelled
                    while ((ErrorCode >= 0) && (e.Cancel != true))
                    {
                        // Two-item report (port, address) sent before the address is probed, so
                        // listeners can show scan progress.
                        this.bgw.ReportProgress((Int32)ModuleCounter, new object[] { this._i16_ComPort, ModuleCounter });

                        // Schleife zum Einlesen der Daten
                        int _i = 0;
                        // Stays true unless the ID read fails; when true, ErrorCode is cleared
                        // after the inner loop so the next address is probed.
                        bool _b_ResetErrorCode = true;
                        bool _b_StopSearch = false;
                        // Inner loop repeats the probe of one address only on the -26 to -23 retry
                        // path; every other outcome leaves it with break or throw.
                        while (true)
                        {
                            ErrorCode = Functions.Transmit(ModuleCounter, EBTransmitFunktion.IDNummer, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IDNumber);
                            if (this._b_Handmessgeräte == true)
                            {
                                // For handheld devices, error -34 triggers one reopen with the
                                // current settings, a 2.5 second wait and a second ID read.
                                if (ErrorCode == -34)
                                {
                                    Functions.CloseCom(this._i16_ComPort);
                                    this.ErrorCode = Functions.OpenCom(this._i16_ComPort, this._i16_BaudRate, this._i16_PegelWandler);
                                    System.Threading.Thread.Sleep(2500);
                                    ErrorCode = Functions.Transmit(ModuleCounter, EBTransmitFunktion.IDNummer, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IDNumber);
                                }
                                else if (ErrorCode == 0)
                                {
                                    // A successful handheld answer moves the fields to 3840/7, so
                                    // later reopenings in this run use them until the saved values
                                    // are restored.
                                    this._i16_BaudRate = 3840;
                                    this._i16_PegelWandler = 7;
                                }
                            }

                            /*
                             * Despite of errors (beside of IDNumber not accepted) the loop 
                             * shall be terminated
                             */
                            if (_fv_InfoArchivGetData.CompanyName.Contains("KOBOLD"))
                            {
                                // Nur Module mit ID-Nummern 0x5xxxxxxx oder 0x6xxxxxxx akzeptieren
                                if ((0x60000000 != (0xF0000000 & _i32_IDNumber))&&(0x50000000 != (0xF0000000 & _i32_IDNumber))) 
                                {
                                    // other ID number
                                    ErrorCode = -23;
                                }
                            }

                            
                            // Any failed ID read, including the -23 set by the filter above, ends
                            // the inner loop with the reset flag false, so the outer loop stops
                            // unless the handheld step below clears -23.
                            if (ErrorCode < 0)
                            {
                                // goto next entry
                                _b_ResetErrorCode = false;
                                break;
                            }

                            // falls alles geklappt hätte, dann Daten lesen
                            _b_SocketErrorOccured = true;
                            // read Modulename
                            string _str_ModuleName = "";
                            // Name buffer length for the first name read; the master branch below
                            // discards this name and reads it again with 512.
                            short _i16_MaxLength = 17;
                            ErrorCode = Functions.TransmitString(ModuleCounter, EBTransmitStringFunktion.Name,
                                ref _i16_Priority, ref _str_ModuleName, ref _i16_MaxLength);
                            if (_str_ModuleName != null)
                            {
                                _str_ModuleName = _str_ModuleName.Replace("\0", "").Replace("\t", "");
                            }
                            // read Channel count value first
                            ErrorCode = Functions.Transmit(ModuleCounter, EBTransmitFunktion.KanalZahl,
                                ref this._i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                            // The reply arrives as an integer and is narrowed to short for the
                            // channel count.
                            this._i16_Kanalzahl = (short)this._i32_IntegerValue;
                            // Fehler beim Lesen der Kanalzahl (also im Regelfall ein Master) 
                            // dann normal weiter lesen
                            this._b_SteigendeIDNummern = true;
                            // First branch handles error -38 or a successful reply whose float
                            // value is 1, and reports one module record; a successful reply with
                            // float value 0 goes to the per-channel branch.
                            if ((ErrorCode == -38) || ((this._dbl_FloatValue == 1) && (ErrorCode >= 0)))
                            {
                                if (ErrorCode < 0)
                                {
                                    this._b_SteigendeIDNummern = false;
                                    this._i16_Kanalzahl = 0;
                                }

                                // The name is cleared and all display values are zeroed so a
                                // failed read reports 0 instead of data from the previous module.
                                _str_ModuleName = "";
                                this._i16_AnzeigeMessEinheit = 0;
                                this._i16_AnzeigeMessArt = 0;
                                this._i16_AnzeigeDecimalPointPosition = 0;
                                this._dbl_MaxAlarm = 0;
                                this._dbl_MinAlarm = 0;

                                this._i16_VersionNumber = 0;
                                this._dbl_Offset = 0;
                                this._dbl_Scale = 0;

                                ErrorCode = Functions.Transmit(ModuleCounter, EBTransmitFunktion.AnzeigeMessEinheit,
                                    ref this._i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                                if (ErrorCode >= 0)
                                {
                                    // Convert.ToUInt16 throws OverflowException for values outside
                                    // 0 to 65535; the outer catch then ends the scan with -47.
                                    this._i16_AnzeigeMessEinheit = (short)Convert.ToUInt16(this._i32_IntegerValue);
                                }
                                // read AnzeigeMessArt
                                ErrorCode = Functions.Transmit(ModuleCounter, EBTransmitFunktion.AnzeigeMessArt,
                                    ref this._i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                                if (ErrorCode >= 0)
                                {
                                    this._i16_AnzeigeMessArt = Convert.ToInt16(this._i32_IntegerValue);
                                }

                                // read AnzeigeDecimalPointPosition
                                ErrorCode = Functions.Transmit(ModuleCounter, EBTransmitFunktion.AnzeigeDecimalPointPosition,
                                    ref this._i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                                if (ErrorCode >= 0)
                                {
                                    this._i16_AnzeigeDecimalPointPosition = Convert.ToInt16(this._i32_IntegerValue);
                                }

                                // reat Max Alarm
                                ErrorCode = Functions.Transmit(ModuleCounter, EBTransmitFunktion.MaximalwertSchaltschwelle,
                                    ref this._i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                                if (ErrorCode >= 0)
                                {
                                    this._dbl_MaxAlarm = this._dbl_FloatValue;
                                }
           
                                // read Min Alarm
                                ErrorCode = Functions.Transmit(ModuleCounter, EBTransmitFunktion.MinimalwertSchaltschwelle,
                                    ref this._i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                                if (ErrorCode >= 0)
                                {
                                    this._dbl_MinAlarm = this._dbl_FloatValue;
                                }
                                // read versionNumber

                                ErrorCode = Functions.Transmit(ModuleCounter, EBTransmitFunktion.Versionsnummer,
                                    ref this._i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                                if (ErrorCode >= 0)
                                {
                                    this._i16_VersionNumber = (Int16)this._dbl_FloatValue;
                                }
                                // read Offset
                                ErrorCode = Functions.Transmit(ModuleCounter, EBTransmitFunktion.Nullpunktverschiebung,
                                    ref this._i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                                if (ErrorCode >= 0)
                                {
                                    this._dbl_Offset = this._dbl_FloatValue;
                                }
                                // read Scale
                                ErrorCode = Functions.Transmit(ModuleCounter, EBTransmitFunktion.Steigungskorrektur,
                                    ref this._i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                                if (ErrorCode >= 0)
                                {
                                    this._dbl_Scale = this._dbl_FloatValue;
                                }
                                // Handheld devices keep the empty name; other modules get a second
                                // name read with a 512-character buffer.
                                if (this._b_Handmessgeräte == false)
                                {
                                    short _tmp_MaxLength = 512;
                                    string _str_tmpModuleType = "";
                                    ErrorCode = Functions.TransmitString(this.ModuleCounter, EBTransmitStringFunktion.Name,
                                        ref _i16_Priority, ref _str_tmpModuleType, ref _tmp_MaxLength);
                                    if (ErrorCode == (Int16)EASYBUSErrors.NoError)
                                    {
                                        if (1 <= _tmp_MaxLength)
                                        {
                                            // Remove with one argument keeps only the characters
                                            // before that index, e.g. a returned length of 5 on
                                            // "ABCDE\0\0" gives "ABCDE".
                                            _str_ModuleName = _str_tmpModuleType.Remove((int)_tmp_MaxLength);
                                        }
                                    }
                                }

                                // Fourteen-item module report: port, address, ID number, name,
                                // channel count, the rising-ID flag, AnzeigeMessEinheit,
                                // AnzeigeMessArt, AnzeigeDecimalPointPosition, max alarm, min
                                // alarm, version, offset and scale.
                                this.bgw.ReportProgress((Int32)ModuleCounter, new object[] { this._i16_ComPort, ModuleCounter, this._i32_IDNumber,
                                    _str_ModuleName, this._i16_Kanalzahl, this._b_SteigendeIDNummern, this._i16_AnzeigeMessEinheit,
                                    this._i16_AnzeigeMessArt, this._i16_AnzeigeDecimalPointPosition, this._dbl_MaxAlarm, this._dbl_MinAlarm,
                                    this._i16_VersionNumber, this._dbl_Offset, this._dbl_Scale});
                                // Leaves the inner loop with the reset flag still true, so
                                // ErrorCode is cleared and the next address is probed.
                                break;
                            }
                            else if (ErrorCode >= 0)
                            {
                                // Only a float reply of 0 creates per-channel records; any other
                                // value apart from 1 leaves the inner loop without a report.
                                if (this._dbl_FloatValue == 0)
                                {
                                    this._b_SteigendeIDNummern = false;
                                    // weitere Module den Kanalzahlen entsprechend einlesen - 
                                    // negatives Vorzeichen zeigt eine Folge EB3000- Eingabekarte an
                                    for (int j = 0; j < this._i16_Kanalzahl; j++)
                                    {
                                        // Restored for every channel, so only the channel with j =
                                        // 0 reports the true channel count.
                                        short _i16_tmpKanalzahl = this._i16_Kanalzahl;
                                        // Display data for channel j is read from address
                                        // ModuleCounter + j, e.g. channels 0 to 2 of a module at
                                        // address 4 are read from 4, 5 and 6.
                                        ErrorCode = Functions.Transmit((short)(ModuleCounter + j), EBTransmitFunktion.AnzeigeMessArt,
                                            ref _i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                                        if (ErrorCode >= 0)
                                        {
                                            this._i16_AnzeigeMessArt = Convert.ToInt16(this._i32_IntegerValue);
                                        }
                                        // read AnzeigeMessEinheit
                                        ErrorCode = Functions.Transmit((short)(ModuleCounter + j), EBTransmitFunktion.AnzeigeMessEinheit,
                                            ref _i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                                        if (ErrorCode >= 0)
                                        {
                                            this._i16_AnzeigeMessEinheit = Convert.ToInt16(this._i32_IntegerValue);
                                        }
                                        // read AnzeigeDecimalPointPosition
                                        ErrorCode = Functions.Transmit((short)(ModuleCounter + j), EBTransmitFunktion.AnzeigeDecimalPointPosition,
                                            ref _i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                                        if (ErrorCode >= 0)
                                        {
                                            this._i16_AnzeigeDecimalPointPosition = Convert.ToInt16(this._i32_IntegerValue);
                                        }

                                        // Negatives Vorzeichen eingeben
                                        if (j != 0)
                                        {
                                            // Later channels report minus their index: a module
                                            // with 3 channels reports 3, -1 and -2, which
                                            // listeners can use to group them.
                                            _i16_tmpKanalzahl = (Int16)(-1 * j);
                                        }

                                        // read versionNumber
                                        ErrorCode = Functions.Transmit(ModuleCounter, EBTransmitFunktion.Versionsnummer,
                                            ref _i16_Priority, ref this._dbl_FloatValue, ref this._i32_IntegerValue);
                                        if (ErrorCode >= 0)
                                        {
                                            this._i16_VersionNumber = (Int16)this._dbl_FloatValue;
                                        }
                                        // One fourteen-item report per channel, with ID, name,
                                        // alarms, offset and scale taken from the fields as they
                                        // stand.
                                        this.bgw.ReportProgress((Int32)(ModuleCounter + j), new object[] { this._i16_ComPort, (short)(ModuleCounter + j), this._i32_IDNumber,
                                            _str_ModuleName, _i16_tmpKanalzahl, this._b_SteigendeIDNummern, this._i16_AnzeigeMessEinheit,
                                            this._i16_AnzeigeMessArt, this._i16_AnzeigeDecimalPointPosition, this._dbl_MaxAlarm, this._dbl_MinAlarm,
                                            this._i16_VersionNumber, this._dbl_Offset, this._dbl_Scale});
                                    }
                                }
                                // The outer loop then moves on by one address (or by 10 for
                                // handheld devices), whatever the channel count was.
                                break;
                            }
                            else if ((ErrorCode == -26) ||
                                    (ErrorCode == -25) ||
                                    (ErrorCode == -24) ||
                                    (ErrorCode == -23))
                            {
                                // Errors -26 to -23 on the channel-count read allow up to two
                                // recovery attempts per address; a third such error stops the
                                // whole scan.
                                if (_i < 2)
                                {

                                        // Probes address 508, which is (1 << 8) | 0xFC, the first
                                        // node address used by the node helpers.
                                        ErrorCode = Functions.Transmit(508, EBTransmitFunktion.IDNummer,
                                                ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
                                        if (ErrorCode < 0)
                                        {
                                            // No answer there ends the inner loop with the reset
                                            // flag true, so the error is cleared and the scan goes
                                            // on with the next address.
                                            break;
                                        }
                                        else
                                        {
                                            
                                            this.ErrorCode = Functions.CloseCom(this._i16_ComPort);
                                            // Reopens with converter 1 and repeats the ID read of
                                            // the same address; later probes in this run keep
                                            // using converter 1.
                                            this.ErrorCode = Functions.OpenCom(this._i16_ComPort, this._i16_BaudRate, (short)1);
                                            if (this.priv_i32_AdditionalDelay > 0)
                                            {
                                                Functions.SetAdditionalDelayTime(this.priv_i32_AdditionalDelay);
                                            }
                                            _i++;
                                        }
                                    
                                }
                                else
                                {
                                    // The outer loop checks this flag right after the inner loop
                                    // and ends the scan with the current negative ErrorCode.
                                    _b_StopSearch = true;
                                    break;
                                }
                            }
                            else
                            {
                                // The catch below turns this exception into error -47, so the text
                                // is not passed on to the caller.
                                throw new Exception("An unhandled Error occured\nIn serching modules in Background\nRead Channel Count\nEASYBus Error-Code: " + ErrorCode.ToString());
                            }
                        }

                        if (_b_StopSearch)
                        {
                            break;
                        }

                        // Only a failed ID read keeps the error, which then ends the outer loop
                        // through its condition.
                        if (_b_ResetErrorCode)
                        {
                            ErrorCode = (Int16)EASYBUSErrors.NoError;
                        }
                        
                        // next module-address
                        if (this._b_Handmessgeräte == true)
                        {
                            // Handheld devices are probed at addresses 1, 11, 21 and so on up to
                            // 91; moving from 91 to 101 skips the -23 reset, so a -23 there ends
                            // the scan.
                            ModuleCounter += 10;
                            if (ModuleCounter <= 91)
                            {
                                // Within that range an address that fails with -23 is treated as
                                // empty, and the scan goes on with the next step.
                                if (ErrorCode == -23)
                                {
                                    ErrorCode = (short)EASYBUSErrors.NoError;
                                }
                            }
                        }
                        else
                        {
                            ModuleCounter ++;
                        }
                    }
                }
                else
                {
                    // The port could not be opened; ErrorCode stays negative, and the code after
                    // the try block returns it as the result.
                    this._dt_Time = _dt_Now;
                }
            }
            catch
            {
                // Any exception in the scan, including conversion overflows and the one thrown
                // above, is reported as -47 with the run's start time.
                this.ErrorCode = -47;
                this._dt_Time = _dt_Now;
                e.Result = this.ErrorCode;
            }
            // Restores the settings the handheld path may have changed, so the next run starts
            // from what PortSettings set.
            this._i16_BaudRate = _i16_StoredBaudRate;
            this._i16_PegelWandler = _i16_StoredPegelWandler;

            if (ErrorCode < 0)
            {
                // A scan that ends with -23 after at least one successful ID read counts as
                // success, because the search simply ran past the last module.
                if ((_b_SocketErrorOccured == true) && (ErrorCode == -23))
                {
                    ErrorCode = (short)EASYBUSErrors.NoError;
                }
                e.Result = this.ErrorCode;
                // On error the port is closed, but the close result is ignored so the error code
                // stays in the result.
                Functions.CloseCom(_i16_ComPort);
            }
            else
            {
                // On success the close result becomes the final ErrorCode and the worker result.
                this.ErrorCode = (Int16)Functions.CloseCom(this._i16_ComPort);
                e.Result = this.ErrorCode;
            }
            this._ts_TotalTime = DateTime.UtcNow - _dt_Now;
            // Final four-item report with progress 100: port, ModuleCounter minus 2, final
            // ErrorCode and total time; listeners can tell it apart from module reports by its
            // length.
            this.bgw.ReportProgress(100, new object[] { this._i16_ComPort, (short)(ModuleCounter - 2), ErrorCode, _ts_TotalTime });

            // The event is set at the end of every run that reaches this line and is never reset
            // here. StartProcessInBackground resets it before each start.
            this.IsProcessStillRunning.Set();
        }

        /// <summary>
        /// Copies the delegate to a local variable so a subscriber removed on another thread after
        /// the null check cannot cause a null call; it passes o as sender and null event arguments.
        /// </summary>
        private void RaiseEvent(EventHandler e, object o)
        {
            EventHandler temp = e;
            if (temp != null)
            {
                temp(o, null);
            }
        }

        #region Event Variables
        // Bind all Functions to this event to search a special value
        public event EventHandler evh_ProcessFinished;

        /// <summary>
        /// This event raises even again, whenever a module was found on this bus
        /// </summary>
        public event EventHandler evh_FoundModule;
        /// <summary>
        /// Wurde eine EB3000 (Eingabekarte) gefunden?
        /// </summary>
        public event EventHandler evh_FoundEB3000;
        /// <summary>
        /// Wurde ein EB2000 (Schnittstelle) gefunden?
        /// </summary>
        public event EventHandler evh_FoundEB2000;
        /// <summary>
        /// Wurde ein EBUW232A (Schnittstelle) gefunden?
        /// </summary>
        public event EventHandler evh_FoundEBUW232A;

        #endregion

        #region communication functions
        /// <summary>
        /// Use these function to start the search for EASYBUS-modules
        /// </summary>
        public ErrorReport.ProgrammErrors StartProcessInBackground()
        {
            // Starts only with converter 0 or higher, port 1 or higher and baud 4800 or higher;
            // for example port 3, baud 9600 and converter 1 starts the worker.
            if ((this._i16_PegelWandler > -1) && (this._i16_ComPort > 0) && (this._i16_BaudRate >= 4800))
            {
                this._b_ProcessRunning = true;
                this._b_ProcessFinished = false;
                ErrorCode = 0;

                // Reset before the worker starts, so a thread waiting on the event blocks until
                // DoWork sets it at the end of this run.
                this.IsProcessStillRunning.Reset();
                // BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the worker
                // is still busy, so callers should wait for the previous run to finish before
                // calling again.
                this.bgw.RunWorkerAsync();
                return ErrorReport.ProgrammErrors.OK;
            }
            else
            {
                // The else chain only names settings that are still negative, so port 0 or baud
                // 2400 reaches the last branch and returns
                // BackgroundTaskKonnteNichtGestartetWerden.
                if (this._i16_ComPort < 0)
                {
                    return ErrorReport.ProgrammErrors.SchnittstellenEinstellungenNichtGesetztComPort;
                }
                else if (this._i16_PegelWandler < 0)
                {
                    return ErrorReport.ProgrammErrors.SchnittstellenEinstellungenNichtGesetztPegelWandler;
                }
                else if (this._i16_BaudRate < 0)
                {
                    return ErrorReport.ProgrammErrors.SchnittstellenEinstellungenNichtGesetztBaudRate;
                }
                else
                {
                    // Only this branch changes the status flags; the earlier missing-setting
                    // branches leave them as they were.
                    this._b_ProcessRunning = false;
                    this._b_ProcessFinished = true;
                    return ErrorReport.ProgrammErrors.BackgroundTaskKonnteNichtGestartetWerden;
                }
            }
        }
        #endregion

        #region Port Settings
        public void PortSettings(short param_i16_ComPortNumber, short param_i16_BaudRate, 
            short param_i16_ConverterType)
        {
            // Same as the four-argument overload with no extra delay.
            this.PortSettings(param_i16_ComPortNumber, param_i16_BaudRate, param_i16_ConverterType, 0);
        }

        public void PortSettings(short param_i16_ComPortNumber, short param_i16_BaudRate,
            short param_i16_ConverterType, Int32 param_i32_AdditionalDelay)
        {
            // The values are stored without checks; StartProcessInBackground validates them, and
            // DoWork reads them directly, so they should not change during a scan.
            this._i16_BaudRate = param_i16_BaudRate;
            this._i16_ComPort = param_i16_ComPortNumber;
            this._i16_PegelWandler = param_i16_ConverterType;
            // wenn ein Handmessgerät angeschlossen ist, dann braucht es je nach Legacy-Einstellung
            // speziell importiert zu werden
            this._b_Handmessgeräte = (param_i16_ConverterType == 8);
            // Zero or less means no SetAdditionalDelayTime call after opening the port.
            this.priv_i32_AdditionalDelay = param_i32_AdditionalDelay;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Return true if the Background-Process has finished (background thread is not longer running)
        /// </summary>
        public bool ProcessFinished
        {
            get
            {
                // Set by RunWorkerCompleted, or by a start attempt that failed in the last
                // validation branch; reset when a start succeeds.
                return this._b_ProcessFinished;
            }
        }
        /// <summary>
        /// Returns information about the current state of the background worker.
        /// </summary>
        public bool ProcessRunning
        {
            get
            {
                // True from a successful StartProcessInBackground until RunWorkerCompleted runs on
                // the starting thread's context.
                return this._b_ProcessRunning;
            }
        }
        /// <summary>
        /// get the time used to transmit the data
        /// </summary>
        public TimeSpan TransmitTime
        {
            get
            {
                return this._ts_TransmitTime;
            }
        }
        /// <summary>
        /// get the time used to transmit
        /// </summary>
        public TimeSpan TotalTime
        {
            get
            {
                // Written on the worker thread at the end of DoWork, so it holds the latest run's
                // duration once ProcessFinished is true.
                return this._ts_TotalTime;
            }
        }

        /// <summary>
        /// returns the value assigned to ComPort
        /// </summary>
        public Int16 ComPort
        {
            get
            {
                // Returns -1 until PortSettings has been called.
                return this._i16_ComPort;
            }
        }
            

        public DateTime Time
        {
            get
            {
                // Start time of the last run that failed to open the port or ended in the catch
                // block.
                return this._dt_Time;
            }
        }



        #endregion

    }
}
