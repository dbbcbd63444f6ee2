/*
 * Scans a serial bus on a BackgroundWorker: it opens the configured COM port, discovers bus nodes,
 * then main-level modules, then the modules behind each node, and closes the port at the end.
 * StartProcessInBackground stores the port, baud and converter settings in fields that DoWork
 * reads on the worker thread, resets IsProcessStillRunning and starts the worker. During each
 * discovery call, one of three private handlers is attached to the static
 * Functions.evh_FoundModule and forwards every found ID through the matching public event. The
 * per-node handler also reads a node ID field that DoWork sets just before the call. DoWork's
 * Int16 result reaches RunWorkerCompleted, which updates the state flags and raises
 * evh_ProcessFinished and evh_SysInitFinished.
 */
using System;
using System.Diagnostics;

using System.Threading;
using System.Reflection;
using System.IO;

using System.ComponentModel;
using System.Windows.Forms;

using NeedfulThings;

namespace EASYBUSFunctions
{
    public class CompleteSysInit
    {
        /// <summary>
        /// Private relay event. The constructor attaches a handler that re-raises it as the public
        /// evh_ProcessFinished, so raising it in RunWorkerCompleted reaches outside subscribers.
        /// </summary>
        private event EventHandler evh_ProcessHadBeenFinished;

        /// <summary>
        /// Created once in InitializeComponents and reused for every run, so a new start has to
        /// wait until the previous run has completed.
        /// </summary>
        private BackgroundWorker bgw;

        /// <summary>
        /// Set by StartProcessInBackground and RunWorkerCompleted; between a successful start and
        /// completion, running is true and finished is false.
        /// </summary>
        private Boolean priv_b_ProcessFinished;
        private Boolean priv_b_ProcessRunning;

        // Default value is -1
        private Int16 priv_i16_ComPort = -1;
        // Default value is -1
        private Int16 priv_i16_BaudRate = -1;
        // Default value is -1
        private Int16 priv_i16_PegelWandler = -1;

        /// <summary>
        /// DoWork writes this just before each per-node Sysinit call, and
        /// Functions_evh_FoundModuleOnBusNode reads it, so each reported module is tagged with the
        /// node being scanned.
        /// </summary>
        private Int32 priv_i32_ActualNodeIDNumber = 0;

        /// <summary>
        /// Reset to 0 by each successful start; the run's result code goes out through
        /// evh_SysInitFinished, not through this field.
        /// </summary>
        public Int16 ErrorCode = 0;

        /// <summary>
        /// Elapsed time of the last DoWork run, measured from its start until after the port is
        /// closed.
        /// </summary>
        private System.TimeSpan priv_ts_TotalTime;
        private System.TimeSpan priv_ts_TransmitTime;

        private System.DateTime priv_dt_Time;

        /// <summary>
        /// Non-signalled from a successful start until the end of DoWork, so a caller can block on
        /// it with WaitOne; it is set on the worker thread before RunWorkerCompleted runs, so
        /// ProcessFinished can still read false right after the wait returns.
        /// </summary>
        public ManualResetEvent IsProcessStillRunning = new ManualResetEvent(false);

        public CompleteSysInit()
        {
            InitializeComponents();

            this.evh_ProcessHadBeenFinished += new EventHandler(EBSysInitInBackground_evh_ProcessHadBeenFinished);
        }

        private void EBSysInitInBackground_evh_ProcessHadBeenFinished(Object sender, EventArgs e)
        {
            // Passes this instance rather than the worker result; subscribers read the outcome
            // through the properties, while the code itself goes out through evh_SysInitFinished.
            NeedfulThings.Functions.RaiseEvent(this.evh_ProcessFinished, new Object[] { this });
        }

        private void Functions_evh_FoundModule(object sender, EventArgs e)
        {
            try
            {
                // The discovery routine passes the found ID inside an object array as sender; if
                // sender is not an array, the as-cast yields null and the indexing below throws
                // into the catch.
                Object[] obj = sender as Object[];

                // Unboxing to UInt32 needs the element to be a boxed UInt32 exactly; any other
                // boxed type throws InvalidCastException and is logged instead of forwarded.
                NeedfulThings.Functions.RaiseEvent(this.evh_FoundModule, new Object[] { (UInt32)obj[0] });
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(true);

                String str_message = "Functions_evh_FoundModule: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

                // The exception is swallowed here, so it does not propagate back into the
                // Functions call that raised the event.
                ErrorLogging.EventLogging.WriteEventLog(str_message + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        private void Functions_evh_FoundBusNode(object sender, EventArgs e)
        {
            try
            {
                Object[] obj = sender as Object[];

                // Same unpacking as above; this handler is attached only around NodeSysinit, so
                // its IDs go out as evh_FoundBusNode.
                NeedfulThings.Functions.RaiseEvent(this.evh_FoundBusNode, new Object[] { (UInt32)obj[0] });
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(true);

                String str_message = "Functions_evh_FoundModule: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

                ErrorLogging.EventLogging.WriteEventLog(str_message + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        private void Functions_evh_FoundModuleOnBusNode(Object sender, EventArgs e)
        {
            try
            {
                Object[] obj = sender as Object[];

                // The payload is the node ID set by DoWork, the fixed 0xFFC (the same number as
                // the 4092 passed to Transmit in DoWork), the found ID and the fixed 0xFB.
                NeedfulThings.Functions.RaiseEvent(this.evh_FoundModuleOnBusNode, new Object[] { this.priv_i32_ActualNodeIDNumber, 0xFFC, (UInt32)obj[0], 0xFB});
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(true);

                String str_message = "Functions_evh_FoundModule: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();

                ErrorLogging.EventLogging.WriteEventLog(str_message + " failed...\n", Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Also puts -1 back into the three settings; StartProcessInBackground overwrites them
        /// before each run.
        /// </summary>
        private void InitializeComponents()
        {
            InitializeBackgroundWorker();

            priv_b_ProcessFinished = false;
            priv_b_ProcessRunning = false;

            priv_i16_ComPort = -1;

            priv_i16_BaudRate = -1;

            priv_i16_PegelWandler = -1;
        }

        private void InitializeBackgroundWorker()
        {
            bgw = new System.ComponentModel.BackgroundWorker();
            bgw.WorkerReportsProgress = true;
            bgw.WorkerSupportsCancellation = true;
            // DoWork runs on a pool thread; ProgressChanged and RunWorkerCompleted are raised on
            // the synchronization context current when RunWorkerAsync is called, which on a
            // WinForms UI thread is that thread.
            bgw.DoWork += new DoWorkEventHandler(DoWork);
            bgw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
        }

        /// <summary>
        /// Reading e.Result rethrows if DoWork itself threw; DoWork's catch covers its try body, so
        /// here it is the Int16 code it stored unless the close in its finally threw.
        /// </summary>
        private void RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {

            }
            else
            { 
            
            }


            // The cast holds because every value DoWork stores in e.Result is an Int16; a negative
            // value means a checked step failed.
            if (e.Result != null && (Int16)e.Result < (Int16)0)
            { }


            // The flags change before the events are raised, so handlers that read ProcessRunning
            // or ProcessFinished already see the completed state.
            priv_b_ProcessRunning = false;
            priv_b_ProcessFinished = true;


            // Raises and event for "ProcessFinished"
            NeedfulThings.Functions.RaiseEvent(this.evh_ProcessHadBeenFinished, new Object[] { e.Result });
            // Subscribers get the Int16 code: 0 when every checked step succeeded, -47 when DoWork
            // caught an exception, or another negative code from Functions.
            NeedfulThings.Functions.RaiseEvent(this.evh_SysInitFinished, new Object[] { e.Result });
        }

        private void ProgressChanged(Object sender, ProgressChangedEventArgs e)
        { 
        
        }

        /// <summary>
        /// Runs on the worker thread and uses only the settings fields written before
        /// RunWorkerAsync; all bus traffic goes through one COM session, which is reopened with
        /// converter 1 when nodes exist and closed in finally.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            Int16 i16_RetVal = 0;

            // Starts at 0 and only failing branches overwrite it, so a later successful call does
            // not clear an earlier failure code, while a later failure replaces it.
            e.Result = i16_RetVal;

            // UTC keeps the elapsed times reported below free of daylight-saving jumps.
            System.DateTime dt_Start = System.DateTime.UtcNow;

            // Tells finally whether to close the port: set after each OpenCom success, cleared
            // after a CloseCom success.
            Boolean ComPortIsAlreadOpended = false;

            try
            {

                // Type of converter
                Int32 type = 0;

                // Type of value change
                Int16 mode = 0;

                // The value
                double val = 0.0;

                // Grows by one slot per node, in the same order as ReadID's indexes.
                Int32[] i32a_NodeIDList = new Int32[0];

                // The port, baud rate and converter stored by StartProcessInBackground are opened.
                i16_RetVal = Functions.OpenCom(priv_i16_ComPort, priv_i16_BaudRate, priv_i16_PegelWandler);

                // A non-negative return means the port opened; otherwise nothing else runs and
                // OpenCom's code becomes the result.
                if (i16_RetVal >= 0)
                {
                    ComPortIsAlreadOpended = true;

                    // Raise event on searching nodes
                    NeedfulThings.Functions.RaiseEvent(this.evh_SearchingNodes, new Object[] { this.priv_i16_ComPort, (System.DateTime.UtcNow - dt_Start) });

                    // Detaching with a fresh delegate works because delegate equality compares
                    // target and method; the handler is attached only for this NodeSysinit call,
                    // so its IDs go out as evh_FoundBusNode.
                    Functions.evh_FoundModule += new EventHandler(Functions_evh_FoundBusNode);
                    // The returned count drives the ReadID loop below; zero or a negative value
                    // skips the node loop entirely.
                    Int16 num_busnodes = Functions.NodeSysinit();
                    Functions.evh_FoundModule -= new EventHandler(Functions_evh_FoundBusNode);

                    if (num_busnodes > 0)
                    {
                        for (UInt16 u16_i = 0; u16_i < num_busnodes; u16_i++)
                        {
                            Int32 i32_NodeID = Functions.ReadID((Int16)u16_i);

                            // Resizing by one and then writing at u16_i keeps the index in step:
                            // with 3 nodes the length goes 1, 2, 3 and the IDs land at 0, 1, 2.
                            Array.Resize<Int32>(ref i32a_NodeIDList, i32a_NodeIDList.Length + 1);

                            type = i32_NodeID;
                            i32a_NodeIDList[u16_i] = i32_NodeID;

                            // mode, val and type are ref arguments that Transmit can overwrite, so
                            // they are reset before each call that relies on them.
                            mode = (Int16)0;
                            val = 0.0;

                            // Hole alle "Installed Modules"
                            i16_RetVal = Functions.Transmit((Int16)3836, (EASYBUSCommands.EBTransmitFunktion)0xD, ref mode, ref val, ref type);

                            // The follow-up commands go out only when the first Transmit to this
                            // node succeeds; a failure stores its code and moves on to the next
                            // node.
                            if (i16_RetVal >= 0)
                            {
                                // Keine Notwendigkeit zu prüfen ob die Verbindung auch offen ist.

                                Application.DoEvents();
                                // Sleep(0) gives up the rest of the time slice to other ready
                                // threads.
                                Thread.Sleep(0);

                                // Das Selbe nur kann man hier weitere infos abrufen.
                                // "Set output to receive (send request to BusNode)"
                                type = 0;
                                mode = (Int16)0;
                                val = (double)256;

                                // 0xEFC is the same number as 3836; this pair sends function 160
                                // with type 0 and values 256, then 0x101.
                                i16_RetVal = Functions.Transmit((Int16)0xEFC, (EASYBUSCommands.EBTransmitFunktion)160, ref mode, ref val, ref type);

                                type = 0;
                                mode = (Int16)0;
                                val = (double)0x101;

                                i16_RetVal = Functions.Transmit((Int16)0xEFC, (EASYBUSCommands.EBTransmitFunktion)160, ref mode, ref val, ref type);


                                // Send Instruction 0xF0 (Reset Module) to Nodes 0xFF.
                                // This will cut the Voltage of the Output and the Lamps.
                                i16_RetVal = Functions.Transmit((Int16)0xFF, (EASYBUSCommands.EBTransmitFunktion)0xF0, ref mode, ref val, ref type);
                                // The nodes will then reconnect on their own.

                                // Set output to send 
                                type = 1;
                                mode = (Int16)0;
                                val = (double)256;

                                // Same pair as above but with type 1, switching the output back
                                // per the comment.
                                i16_RetVal = Functions.Transmit((Int16)3836, (EASYBUSCommands.EBTransmitFunktion)160, ref mode, ref val, ref type);

                                type = 1;
                                mode = (Int16)0;
                                val = (double)0x101;

                                i16_RetVal = Functions.Transmit((Int16)3836, (EASYBUSCommands.EBTransmitFunktion)160, ref mode, ref val, ref type);

                                type = i32a_NodeIDList[u16_i];

                                mode = 0;
                                val = (double)0;

                                // The node ID goes back into type for the closing call to 4092
                                // (0xFFC) with function 0xD.
                                i16_RetVal = Functions.Transmit((Int16)4092, (EASYBUSCommands.EBTransmitFunktion)0xD, ref mode, ref val, ref type);
                            }
                            else
                            {
                                e.Result = i16_RetVal;
                            }
                        }
                    }
                    else
                    { 

                    }

                    // Holds the main-level IDs first; per-node module IDs are appended after them
                    // further down.
                    Int32[] i32a_ModuleIDList = new Int32[0];

                    // Raise event on searching main level modules
                    NeedfulThings.Functions.RaiseEvent(this.evh_SearchingMainLevelModules, new Object[] { this.priv_i16_ComPort, (System.DateTime.UtcNow - dt_Start) });

                    Functions.evh_FoundModule += new EventHandler(Functions_evh_FoundModule);
                    // The handler attached around this call forwards each ID found as
                    // evh_FoundModule.
                    Int16 num_modules = Functions.Sysinit((Int16)(-1));
                    Functions.evh_FoundModule -= new EventHandler(Functions_evh_FoundModule);

                    if (num_modules > 0)
                    {
                        for (UInt16 n = 0; n < num_modules; n++)
                        {
                            // IDs are read right after their own Sysinit, as the per-node scans
                            // below also index ReadID from 0 after theirs.
                            Int32 i32_ModuleID = Functions.ReadID((Int16)n);

                            Array.Resize<Int32>(ref i32a_ModuleIDList, i32a_ModuleIDList.Length + 1);
                            // Index n is the new last slot because the list was empty before this
                            // loop.
                            i32a_ModuleIDList[n] = i32_ModuleID;
                        }
                    }

                    // Only when nodes were found is the port closed and reopened, with 1 instead
                    // of the stored converter value as the third OpenCom argument.
                    if (i32a_NodeIDList.Length > 0)
                    {
                        i16_RetVal = Functions.CloseCom(priv_i16_ComPort);

                        if (i16_RetVal >= 0)
                        {
                            ComPortIsAlreadOpended = false;
                        }

                        i16_RetVal = Functions.OpenCom(priv_i16_ComPort, priv_i16_BaudRate, 1);

                        if (i16_RetVal >= 0)
                        {
                            ComPortIsAlreadOpended = true;
                        }
                    }

                    // One pass per node after the reopen; with no nodes the body never runs.
                    for (UInt16 u16_i = 0; u16_i < i32a_NodeIDList.Length; u16_i++)
                    {
                        type = i32a_NodeIDList[u16_i];

                        mode = (Int16)0;
                        val = 0.0;

                        // Hole alle "Installed Modules"
                        i16_RetVal = Functions.Transmit((Int16)3836, (EASYBUSCommands.EBTransmitFunktion)0xD, ref mode, ref val, ref type);

                        if (i16_RetVal >= 0)
                        {
                            // Keine Notwendigkeit zu prüfen ob die Verbindung auch offen ist.

                            // Das Selbe nur kann man hier weitere infos abrufen.
                            // "Set output to receive (send request to BusNode)"
                            type = 0;
                            mode = (Int16)0;
                            val = (double)256;

                            i16_RetVal = Functions.Transmit((Int16)0xEFC, (EASYBUSCommands.EBTransmitFunktion)160, ref mode, ref val, ref type);

                            type = 0;
                            mode = (Int16)0;
                            val = (double)0x101;

                            i16_RetVal = Functions.Transmit((Int16)0xEFC, (EASYBUSCommands.EBTransmitFunktion)160, ref mode, ref val, ref type);
                        }
                        else
                        {
                            // The failure is recorded, but unlike in the first node loop, the
                            // module scan below still runs for this node.
                            e.Result = i16_RetVal;
                        }


                        // Raise event on searching modules on node
                        this.priv_i32_ActualNodeIDNumber = i32a_NodeIDList[u16_i];
                        NeedfulThings.Functions.RaiseEvent(this.evh_SearchingModulesOnNode, new Object[] { this.priv_i16_ComPort, (System.DateTime.UtcNow - dt_Start), i32a_NodeIDList[u16_i] });

                        // The node ID stored just above is what Functions_evh_FoundModuleOnBusNode
                        // reports, so it must be updated before this Sysinit call starts.
                        Functions.evh_FoundModule += new EventHandler(Functions_evh_FoundModuleOnBusNode);
                        Int16 num_modules_on_node = Functions.Sysinit((Int16)(-1));
                        Functions.evh_FoundModule -= new EventHandler(Functions_evh_FoundModuleOnBusNode);

                        // Modules located on node.
                        if (num_modules_on_node > 0)
                        {

                            for (UInt16 n = 0; n < num_modules_on_node; n++)
                            {
                                Int32 i32_BusNodeID = Functions.ReadID((Int16)n);

                                Array.Resize<Int32>(ref i32a_ModuleIDList, i32a_ModuleIDList.Length + 1);
                                // Writing at Length-1 is needed because the list already holds the
                                // main-level IDs: with 2 of them and 3 modules on a node, the IDs
                                // land at 2, 3, 4.
                                i32a_ModuleIDList[i32a_ModuleIDList.Length - 1] = i32_BusNodeID;
                            }
                        }
                        else
                        { 
                        
                        }

                        // Set output to send 
                        type = 1;
                        mode = (Int16)0;
                        val = (double)256;

                        // After the scan, this node's output is set back to send (type 1), then
                        // the node ID goes into the closing 4092 call, as in the first node loop.
                        i16_RetVal = Functions.Transmit((Int16)3836, (EASYBUSCommands.EBTransmitFunktion)160, ref mode, ref val, ref type);

                        type = 1;
                        mode = (Int16)0;
                        val = (double)0x101;

                        i16_RetVal = Functions.Transmit((Int16)3836, (EASYBUSCommands.EBTransmitFunktion)160, ref mode, ref val, ref type);


                        type = i32a_NodeIDList[u16_i];

                        mode = 0;
                        val = (double)0;

                        i16_RetVal = Functions.Transmit((Int16)4092, (EASYBUSCommands.EBTransmitFunktion)0xD, ref mode, ref val, ref type);

                        // DoEvents processes the Windows messages queued for the current thread,
                        // which here is the worker thread.
                        Application.DoEvents();
                        Thread.Sleep(0);
                    }

                    // Disconnect from the nodes.
                    if (num_busnodes > 0)
                    {
                        // num_busnodes > 0 matches a non-empty list, since the list gets exactly
                        // one entry per reported node.
                        for (UInt16 u16_i = 0; u16_i < i32a_NodeIDList.Length; u16_i++)
                        {
                            type = i32a_NodeIDList[u16_i];

                            mode = 0;
                            val = 0.0;

                            // Hole alle "Installed Modules"
                            i16_RetVal = Functions.Transmit((Int16)3836, (EASYBUSCommands.EBTransmitFunktion)0xD, ref mode, ref val, ref type);

                            if (i16_RetVal >= 0)
                            {
                                // Keine Notwendigkeit zu prüfen ob die Verbindung auch offen ist.

                                // Das Selbe nur kann man hier weitere infos abrufen.
                                // "Set output to receive (send request to BusNode)"
                                type = 0;
                                mode = (Int16)0;
                                val = (double)256;

                                i16_RetVal = Functions.Transmit((Int16)0xEFC, (EASYBUSCommands.EBTransmitFunktion)160, ref mode, ref val, ref type);

                                type = 0;
                                mode = (Int16)0;
                                val = (double)0x101;

                                i16_RetVal = Functions.Transmit((Int16)0xEFC, (EASYBUSCommands.EBTransmitFunktion)160, ref mode, ref val, ref type);

                                i16_RetVal = Functions.Transmit((Int16)4092, (EASYBUSCommands.EBTransmitFunktion)0xD, ref mode, ref val, ref type);
                            }
                        }
                    }
                }
                else
                {
                    e.Result = i16_RetVal;
                }
            }
            catch
            {
                // Any exception from the try body is reduced to the fixed code -47, and the run's
                // start time is kept for the Time property.
                i16_RetVal = (Int16)(-47);
                e.Result = i16_RetVal;

                this.priv_dt_Time = dt_Start;
            }
            finally
            {
                // Runs after success and after the catch alike; a failing close becomes the result
                // and overrides any earlier code.
                if (ComPortIsAlreadOpended)
                {
                    i16_RetVal = Functions.CloseCom(priv_i16_ComPort);

                    if (i16_RetVal >= 0)
                    {
                        ComPortIsAlreadOpended = false;
                    }
                    else
                    {
                        e.Result = i16_RetVal;
                    }
                }
            }

            // Measured after the close, so TotalTime includes closing the port.
            priv_ts_TotalTime = System.DateTime.UtcNow - dt_Start;

            // Set after TotalTime is stored, so a thread released by WaitOne reads the finished
            // run's time.
            IsProcessStillRunning.Set();
        }

        /// <summary>
        /// Returning OK only means the worker was started; the bus result arrives later through the
        /// events. The ref parameter is only read.
        /// </summary>
        public ErrorReport.ProgrammErrors StartProcessInBackground(Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, ref Int16 ref_i16_PegelWandler)
        {
            priv_i16_BaudRate = param_i16_BaudRate;
            priv_i16_ComPort = param_i16_ComPortNumber;
            priv_i16_PegelWandler = ref_i16_PegelWandler;

            // A start needs converter >= 0, port >= 1 and baud >= 4800; as an Int16, the baud rate
            // cannot exceed 32767.
            if (priv_i16_PegelWandler > (Int16)(-1) && priv_i16_ComPort>((Int16)0) && priv_i16_BaudRate>=4800)
            {
                priv_b_ProcessRunning = true;
                priv_b_ProcessFinished = false;
                ErrorCode = 0;

                IsProcessStillRunning.Reset();

                // RunWorkerAsync throws InvalidOperationException while the worker is still busy,
                // so callers must wait for the previous run to complete.
                bgw.RunWorkerAsync();

                return ErrorReport.ProgrammErrors.OK;
            }
            else 
            {
                // The checks run in this order: with port 3, converter 0 and baud 2400, none of
                // the three match and the generic start failure is returned; a port of 0 ends
                // there too.
                if (priv_i16_ComPort < (Int16)(0))
                {
                    return ErrorReport.ProgrammErrors.SchnittstellenEinstellungenNichtGesetztComPort;
                }
                else if (priv_i16_PegelWandler < (Int16)(0)) {
                    return ErrorReport.ProgrammErrors.SchnittstellenEinstellungenNichtGesetztPegelWandler;
                }
                else if (priv_i16_BaudRate < (Int16)(0))
                {
                    return ErrorReport.ProgrammErrors.SchnittstellenEinstellungenNichtGesetztBaudRate;
                }
                else
                {
                    // Only this failure branch marks the process as finished; the three settings
                    // errors above leave the flags as they were.
                    priv_b_ProcessRunning = false;
                    priv_b_ProcessFinished = true;

                    return ErrorReport.ProgrammErrors.BackgroundTaskKonnteNichtGestartetWerden;
                }
                
            }
        }

        public Int32 AdditionalDelay
        {
            get
            {
                return 0;
            }
            set
            { }
        }

        /// <summary>
        /// False initially and after each successful start; true once RunWorkerCompleted or the
        /// generic start-failure branch has run.
        /// </summary>
        public Boolean ProcessFinished
        {
            get
            { 
                return priv_b_ProcessFinished;
            }
        }

        public Boolean ProcessRunning
        {
            get
            {
                return priv_b_ProcessRunning;
            }
        }

        public System.TimeSpan TransmitTime
        {
            get
            {
                return this.priv_ts_TransmitTime;
            }
        }

        public System.TimeSpan TotalTime
        {
            get
            {
                return this.priv_ts_TotalTime;
            }
        }

        /// <summary>
        /// -1 until a start call stores a port, even when that call rejects the settings.
        /// </summary>
        public Int16 ComPort
        {
            get
            {
                return this.priv_i16_ComPort;
            }
        }

        /// <summary>
        /// Holds a run's start time only when DoWork caught an exception; otherwise it keeps the
        /// value from an earlier such run, or default DateTime.
        /// </summary>
        public System.DateTime Time
        {
            get
            {
                return this.priv_dt_Time;
            }
        }

        /// <summary>
        /// Payload: this instance, raised through the private finish relay.
        /// </summary>
        public event EventHandler evh_ProcessFinished;

        /// <summary>
        /// Payload: one UInt32 ID found by the main-level Sysinit.
        /// </summary>
        public event EventHandler evh_FoundModule;

        /// <summary>
        /// Payload: one UInt32 ID found during NodeSysinit.
        /// </summary>
        public event EventHandler evh_FoundBusNode;

        /// <summary>
        /// Payload: node ID, 0xFFC, the UInt32 module ID and 0xFB.
        /// </summary>
        public event EventHandler evh_FoundModuleOnBusNode;

        /// <summary>
        /// Payload: the COM port and the TimeSpan elapsed since DoWork started.
        /// </summary>
        public event EventHandler evh_SearchingNodes;

        public event EventHandler evh_SearchingMainLevelModules;

        /// <summary>
        /// Payload: the COM port, the elapsed TimeSpan and the ID of the node about to be scanned.
        /// </summary>
        public event EventHandler evh_SearchingModulesOnNode;

        /// <summary>
        /// Payload: the Int16 result code from DoWork.
        /// </summary>
        public event EventHandler evh_SysInitFinished;

        public event EventHandler evh_ChangedConverterType;

        public event EventHandler evh_AssigningNodeAddress;

        public event EventHandler evh_AssigningModuleAddress;

    }
}
