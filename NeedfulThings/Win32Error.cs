using System;

namespace NeedfulThings
{
    public static class Win32Error
    {
        /// <summary>
        /// Returns the Error String Message
        /// </summary>
        /// <returns>The Last Error Message as Description</returns>
        public static string GetLastErrorMessage()
        {
            // GetLastWin32Error returns the error saved from the most recent P/Invoke call that
            // set SetLastError, so this must be called directly after that call, before any other
            // interop call.
            System.ComponentModel.Win32Exception WinErr = new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error());
            return WinErr.Message.ToString();
        }
        /// <summary>
        /// Returns the Error status code.
        /// </summary>
        /// <returns>The win32 error status code</returns>
        public static int GetLastError()
        {
            System.ComponentModel.Win32Exception WinErr = new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error());
            // ErrorCode is the HRESULT field, which for Win32Exception is a fixed E_FAIL value and
            // not the Win32 code; NativeErrorCode holds the Win32 code.
            return WinErr.NativeErrorCode;
        }
        /// <summary>
        /// Returns the StackTrace
        /// </summary>
        /// <returns>The StackTrace of the last Error</returns>
        public static string GetStackTrace()
        {
            // The Win32Exception is never thrown and has no StackTrace of its own, so the trace
            // of the caller, where the error was read, is returned.
            System.ComponentModel.Win32Exception WinErr = new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error());
            return new System.Diagnostics.StackTrace(1, true).ToString();
        }
        /// <summary>
        /// Returns the Exception
        /// </summary>
        /// <returns>The whole Exception Object from the last error</returns>
        public static Exception GetException()
        {
            System.ComponentModel.Win32Exception WinErr = new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error());
            // The inner exception is always null for a freshly built Win32Exception, and the error
            // code is not kept in the returned Exception.
            Exception Exc = new Exception(WinErr.Message, WinErr.InnerException);
            Exc.Source = WinErr.Source;
            return Exc;
        }
    }
}
