/*
 * Asks the native library on a background thread which COM ports exist. StartProcessInBackground
 * starts the BackgroundWorker. DoWork calls the managed SearchForComPorts overload, which pins a
 * 1024-entry buffer, lets the native function fill it and write a count, and copies that many
 * entries into a new array stored in ComPortArray. RunWorkerCompleted then raises
 * evh_ProcessFinished with that array as sender, or with null if the search threw, and
 * AvailableComPorts returns the same array afterwards.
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
    public class SearchComPortsInBackground
    {
        /// <summary>
        /// Native search that writes port numbers into the buffer and the number found into
        /// ArrayLength; the managed overload does not read its return value.
        /// </summary>
        [DllImport("EASYB32E.dll",
           ExactSpelling = false,
           CharSet = CharSet.Auto,
           CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe Int16 SearchForComPorts(
          Int16* ComPortArray,
          Int16* ArrayLength);

        private BackgroundWorker bgw = null;

        private Boolean _b_ProcessFinished = false;
        private Boolean _b_ProcessRunning = false;

        /// <summary>
        /// Replaced only by a search that reaches the copy step, so after a failed search
        /// AvailableComPorts still returns the previous list, or null before any success.
        /// </summary>
        Int16[] ComPortArray;

        public SearchComPortsInBackground()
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
            bgw.ProgressChanged +=new ProgressChangedEventHandler(ProgressChanged);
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

            // A rethrown exception from DoWork is in e.Error here, and reading e.Result then would
            // throw, so that case passes null.
            Object o_Result = (e.Error == null && !e.Cancelled) ? e.Result : null;

            if (o_Result != null)
            {
            }

            _b_ProcessRunning = false;
            _b_ProcessFinished = true;

            RaiseEvent(evh_ProcessFinished, o_Result);
        }
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // The managed overload never reads this value; it only overwrites it with the found
            // count.
            Int16 i16_ArrayLength = 512;

            try
            {
                // Passing the field as out lets the overload write the new array straight into
                // ComPortArray.
                this.SearchForComPorts(out ComPortArray, ref i16_ArrayLength);

                e.Result = ComPortArray;

            }
            catch (Exception e1)
            {
                // An exception from the search has already been logged once by the overload before
                // it reaches this catch, so it is logged twice.
                StackTrace ST1 = new StackTrace(true);
                String s_ExceptionText = "Function: " + ST1.GetFrame(0).GetMethod().ToString() + "in File: " + ST1.GetFrame(0).GetFileName() + " in Line: " + ST1.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(s_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), e1, EventLogEntryType.Error);

                // Rethrowing inside DoWork makes the BackgroundWorker put the exception in e.Error
                // of RunWorkerCompleted, which then passes null as the result.
                throw new Exception(s_ExceptionText + " failed...\n" + Assembly.GetExecutingAssembly().FullName.ToString(), e1);
            }
        }

        /// <summary>
        /// Searchs for available COM-Ports
        /// </summary>
        /// <param name="ComPortArray">Int16 array taking the found COM-Ports</param>
        /// <param name="ArrayLength">Int16 value taking the number of found COM-Ports</param>
        /// <returns>Int16-ErrorCode: always -1</returns>
        private unsafe Int16 SearchForComPorts(out Int16[] ComPortArray, ref Int16 ArrayLength)
        {
            try
            {
                Int16 i16_ErrorCode = -1;
                // The count starts at -1 and is handed to the native function by pointer; if the
                // call leaves it at -1, new Int16[-1] throws OverflowException, which the catch
                // below logs and rethrows.
                Int16[] t_ComPortArray = new Int16[1024];
                Int16 i16_ArrayLength = -1;

                // Pins the array through its first element so native code can write into it; the
                // pointer is valid only inside the fixed block.
                fixed (Int16* t_i16_ComPortArray = &t_ComPortArray[0])
                {
                    SearchForComPorts(t_i16_ComPortArray, &i16_ArrayLength);
                }

                // Example: a count of 3 gives a 3-element array holding buffer entries 0 to 2, and
                // a count of 0 gives an empty array rather than null; a count above 1024 makes
                // Array.Copy throw ArgumentException.
                ComPortArray = new Int16[i16_ArrayLength];
                Array.Copy(t_ComPortArray, 0, ComPortArray, 0, i16_ArrayLength);

                ArrayLength = i16_ArrayLength;

                return i16_ErrorCode;
            }
            catch (Exception e1)
            {
                StackTrace ST1 = new StackTrace(true);
                String s_ExceptionText = "Function: " + ST1.GetFrame(0).GetMethod().ToString() + "in File: " + ST1.GetFrame(0).GetFileName() + " in Line: " + ST1.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(s_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), e1, EventLogEntryType.Error);

                // Wraps and rethrows so the catch in DoWork logs again and rethrows, ending with
                // the exception in e.Error.
                throw new Exception(s_ExceptionText + " failed...\n" + Assembly.GetExecutingAssembly().FullName.ToString(), e1);
            }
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
        public ErrorReport.ProgrammErrors StartProcessInBackground()
        {
            // Calling again while the worker is busy makes RunWorkerAsync throw
            // InvalidOperationException after the flags have already changed.
            _b_ProcessRunning = true;
            _b_ProcessFinished = false;

            bgw.RunWorkerAsync();

            return ErrorReport.ProgrammErrors.OK;
        }

        #endregion

        #region My Properties
        public Int16[] AvailableComPorts
        {
            // Returns the same array instance that was passed as the event sender, so a change
            // made through one is seen through the other.
            get { return ComPortArray; }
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
        #endregion
    }
}
