/*
 * Reports a fatal exception to the user, writes it to the event log and then ends the process.
 * ExceptionRaised shows the exception message in an error box. It then passes the exception and
 * its base exception to EventLogging.WriteEventLog with the executing assembly and the Error type,
 * so entries are written only while EventLogging has logging enabled. Finally it kills the current
 * process. GetExceptionString separately builds a text report of an exception and its direct inner
 * exception.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;

namespace ErrorLogging
{
    public static class ErrorLogging
    {
        /// <summary>
        /// Get all detail informations from an exception as one string
        /// </summary>
        /// <param name="param_exc_Exception"></param>
        /// <returns></returns>
        static private string GetExceptionString(Exception param_exc_Exception)
        {
            // The report is built by appending labelled fields, one per line, first for the given
            // exception and then for its direct inner exception.
            String l_str_Message = "";

            Exception l_exc_Exception = param_exc_Exception;

            if (l_exc_Exception != null)
            {

                string l_tr_StackTrace = l_exc_Exception.StackTrace;
                // TargetSite is the method that threw, and its declaring type supplies the
                // namespace, the full type name and the type GUID in the report.
                string l_tr_Namespace = l_exc_Exception.TargetSite.DeclaringType.Namespace;
                string l_str_Application = l_exc_Exception.TargetSite.DeclaringType.FullName;
                string l_str_ApplicationGuid = l_exc_Exception.TargetSite.DeclaringType.GUID.ToString();
                string l_str_ErrorMessage = l_exc_Exception.Message;

                l_str_Message = "Base Exception:";
                // The "In Line" label carries the whole stack trace text, not a single line
                // number.
                l_str_Message = l_str_Message + "\nIn Line: " + l_tr_StackTrace;
                l_str_Message = l_str_Message + "\nFrom Namespace: " + l_tr_Namespace;
                l_str_Message = l_str_Message + "\nIn Application: " + l_str_Application;
                l_str_Message = l_str_Message + "\nApplication GUID: " + l_str_ApplicationGuid;
                l_str_Message = l_str_Message + "\nFollowing ErrorMessage: " + l_str_ErrorMessage;
            }

            // Get the InnerException if the are one
            l_exc_Exception = param_exc_Exception.InnerException;

            // Only one level of inner exception is added, under the same "Base Exception:"
            // heading, so deeper exceptions in the chain do not appear in this report.
            if (l_exc_Exception != null)
            {
                string l_tr_StackTrace = l_exc_Exception.StackTrace;
                string l_tr_Namespace = l_exc_Exception.TargetSite.DeclaringType.Namespace;
                string l_str_Application = l_exc_Exception.TargetSite.DeclaringType.FullName;
                string l_str_ApplicationGuid = l_exc_Exception.TargetSite.DeclaringType.GUID.ToString();
                string l_str_ErrorMessage = l_exc_Exception.Message;

                l_str_Message += "\nBase Exception:";
                l_str_Message = l_str_Message + "\nIn Line: " + l_tr_StackTrace;
                l_str_Message = l_str_Message + "\nFrom Namespace: " + l_tr_Namespace;
                l_str_Message = l_str_Message + "\nIn Application: " + l_str_Application;
                l_str_Message = l_str_Message + "\nApplication GUID: " + l_str_ApplicationGuid;
                l_str_Message = l_str_Message + "\nFollowing ErrorMessage: " + l_str_ErrorMessage;
            }

            return l_str_Message;
        }

        /// <summary>
        /// Get a exception.
        /// Fill the eventlog, if eventlogging is enabled.
        /// Give a nice informations about the exception to the user.
        /// Close the application.
        /// </summary>
        /// <param name="param_exc_Exception"></param>
        static public void ExceptionRaised(Exception param_exc_Exception)
        {
            // Show the exception message to the user
            MessageBox.Show(param_exc_Exception.Message + "\nApplication will exit now",
                            "RUNTIME-ERROR",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Fill the eventlog
            Exception l_exc_Exception;

            // Fill the base exception
            l_exc_Exception = param_exc_Exception.GetBaseException();

            // Get the message text
            EventLogging.WriteEventLog("MainException:",
                                        System.Reflection.Assembly.GetExecutingAssembly(),
                                        param_exc_Exception,
                                        EventLogEntryType.Error);

            // Is here another exception condition
            if (l_exc_Exception != null)
            {
                // GetBaseException returns the innermost exception, or the exception itself when
                // it has no inner one, so a single exception is written twice, under
                // "MainException:" and "BaseException:". Each WriteEventLog call also walks the
                // whole inner chain.
                EventLogging.WriteEventLog("BaseException:",
                                            System.Reflection.Assembly.GetExecutingAssembly(),
                                            l_exc_Exception,
                                            EventLogEntryType.Error);
            }

            // Close the process
            Process l_prc_ActualProcess = Process.GetCurrentProcess();

            foreach (ProcessThread l_exc_Thread in l_prc_ActualProcess.Threads)
            {
                ProcessThread l_prc_Thread = ((ProcessThread)l_exc_Thread);
            }

            // Kill ends the current process at once, so this method does not return to its caller
            // and code after the call does not run.
            l_prc_ActualProcess.Kill();
        }
    }
}
