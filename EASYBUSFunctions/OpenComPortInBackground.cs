/*
 * Tests on a background thread whether a COM port can be opened. StartProcessInBackground stores
 * the port number and starts the BackgroundWorker, and DoWork opens the port at 4800 baud with
 * converter type 6, closes it again and keeps the open result. RunWorkerCompleted then updates the
 * flags and raises evh_ProcessFinished. Subscribers get the outcome as the event's sender: the
 * boxed Int16 from EBOpenCom, or null when DoWork threw.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using ErrorLogging;
using NeedfulThings;

namespace EASYBUSFunctions
{
    public class OpenComPortInBackground
    {
        //Import der Nativen Funktion EBOpenCom aus der Basis-DLL EASYB32E.dll
        [DllImport("EASYB32E.dll",
           ExactSpelling = false,
           CharSet = CharSet.Auto,
           CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 EBOpenCom(
            Int16 _i16_ComPortNumber,
            Int16 _i16_BaudRate,
            Int16 _i16_PegelWandlerTyp);

        [DllImport("EASYB32E.dll",
              ExactSpelling = false,
              CharSet = CharSet.Auto,
              CallingConvention = CallingConvention.StdCall)]
        private static extern Int16 EBCloseCom();

        private BackgroundWorker bgw = null;

        private Boolean _b_ProcessFinished = false;
        private Boolean _b_ProcessRunning = false;

        /// <summary>
        /// Written by StartProcessInBackground before the worker starts and read only in DoWork.
        /// </summary>
        private Int16 ComPortNumber;

        public OpenComPortInBackground()
        {
            //Methodenaufrufe

            InitializeComponents();
        }

        #region Subs

        private void InitializeComponents()
        {
            InitializeBackgroundWorker();

            _b_ProcessFinished = false;
            _b_ProcessRunning = false;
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

            // Reading e.Result after an exception or a cancellation would itself throw, so the
            // checks come first and those cases give null.
            object o_Result = (e.Error == null && e.Cancelled == false) ? e.Result : null;

            if (o_Result != null)
            {
            }

            _b_ProcessRunning = false;
            _b_ProcessFinished = true;

            // Here the sender is the result, not this instance, and the EventArgs is null.
            RaiseEvent(evh_ProcessFinished, o_Result);
        }
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Calls the EBOpenCom with a specific ComPort-Number
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            Int16 i16_ErrorCode;

            try
            {
                // A negative value means the port could not be opened; this open result, not the
                // close result, becomes the worker result.
                i16_ErrorCode = EBOpenCom(ComPortNumber, 4800, 6);
                EBCloseCom();

                e.Result = i16_ErrorCode;

                EBCloseCom();
            }
            catch (Exception e1)
            {
                // Closing here releases the port in case EBOpenCom succeeded before the exception.
                i16_ErrorCode = EBCloseCom();
                e.Result = null;

                // Frame 0 is DoWork itself; file name and line number come from debug symbols and
                // are empty without them.
                StackTrace ST1 = new StackTrace(true);
                String s_ExceptionText = "Function: " + ST1.GetFrame(0).GetMethod().ToString() + "in File: " + ST1.GetFrame(0).GetFileName() + " in Line: " + ST1.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(s_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), e1, EventLogEntryType.Error);

                // Rethrowing makes the BackgroundWorker store the exception in e.Error, so
                // RunWorkerCompleted passes null as the result.
                throw new Exception(s_ExceptionText + " failed...\n" + Assembly.GetExecutingAssembly().FullName.ToString(), e1);
            }
        }

        //Raise-Events
        #region Events


        #region Eventhandling

        //Raise the Events
        private void RaiseEvent(EventHandler e, object o)
        {
            EventHandler handler = e;
            if (handler != null)
            {
                handler(o, null);
            }
        }

        //events deklarieren: begin

        //Eventhandling SubMain function
        public event EventHandler evh_ProcessFinished;

        //events deklarieren: ende
        #endregion

        #endregion

        #endregion

        #region MainFunctions

        public ErrorReport.ProgrammErrors StartProcessInBackground(Int16 param_i16_ComPortNumber)
        {
            // The port number is not checked; calling again while the worker is busy makes
            // RunWorkerAsync throw InvalidOperationException after the flags and port number have
            // already changed.
            _b_ProcessRunning = true;
            _b_ProcessFinished = false;

            ComPortNumber = param_i16_ComPortNumber;

            bgw.RunWorkerAsync();

            return ErrorReport.ProgrammErrors.OK;
        }

        #endregion

        #region My Properties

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

        #endregion
    }
}
