/*
 * Background chart-building companion for Form1: starting it marks the process as running and not
 * finished, then launches the BackgroundWorker, and callers poll the two read-only flags or listen
 * for the finish event.
 */
using EBS20MGlobals;
using System.IO.Ports;
using System;
using System.Data.SQLite;
using System.Windows.Forms;

namespace ProgrammGerüst
{
    public partial class Form1 : Form
    {
        public partial class Buildc1chartInBackground
        {
            public event EventHandler evh_ProcessFinished;

            public void StartProcessInBackground()
            {
                _b_ProcessRunning = true;
                _b_ProcessFinished = false;
                // Flags are set before the worker starts, so a poll right after this call already
                // sees running. RunWorkerAsync throws InvalidOperationException if the worker is
                // still busy.
                bgw.RunWorkerAsync();
            }
            public bool ProcessFinished
            {
                get { return _b_ProcessFinished; }
            }
            public bool ProcessRunning
            {
                get { return _b_ProcessRunning; }
            }
        }

        public delegate void CallBackDelegate(UInt32 IDNUmber);
    }
}
