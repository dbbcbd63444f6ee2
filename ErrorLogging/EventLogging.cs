/*
 * Writes text entries to the Windows event log. The source name comes from the entry assembly's
 * file name, and the log name comes from EventLogSourceName or the entry assembly's company name.
 * RegisterApplication checks that the log exists and creates the source if needed, and it sets the
 * shared enabled flag. Any failure there turns logging off and shows a message box. The assembly
 * and exception overloads of WriteEventLog build a text with the caption, module name, messages
 * and stack traces of the whole inner exception chain. They pass it to the string overload, which
 * writes the entry. Each write is skipped while the flag is false, and errors are shown in message
 * boxes instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Security.AccessControl;

namespace ErrorLogging
{
    /// <summary>
    /// The enabled flag starts true, so writes are tried even if RegisterApplication was never
    /// called. RegisterApplication clears it first and sets it again only when the log exists and
    /// the source is present or has been created.
    /// </summary>
    public static class EventLogging
    {
        // If Eventlogging can not be done we hear this
        static private bool priv_b_EventLoggingIsEnabled = true;

        // This is the name of the eventlog source
        // You can show it under SystemSteuerung->Verwaltung->Eventan
        private static String EventLogSource
        {
            get
            {
                // The source name is recomputed on every read from the file version info of the
                // entry assembly's first module.
                Assembly a = Assembly.GetEntryAssembly();
                Module[] Modules = a.GetModules();
                System.Diagnostics.FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Modules[0].FullyQualifiedName);

                // The last four characters are dropped, so "Tool.exe" becomes "Tool". A name
                // shorter than four characters makes Remove throw ArgumentOutOfRangeException.
                return fvi.OriginalFilename.Remove(
                       fvi.OriginalFilename.Length - 4);
            }
        }

        // This is the name of the eventlog protocol file
        // You can show it under SystemSteuerung->Verwaltung->Eventan->AppName
        private static String EventLogProtocol
        {
            get
            {
                String st_eventlog = "";

                // A set EventLogSourceName is used only when it has at least five characters, so
                // "App" gives an empty log name and does not fall back. Only null falls back to
                // the company name.
                if (EventLogSourceName != null)
                {
                    if (EventLogSourceName.Length >= 5)
                    {
                        st_eventlog = EventLogSourceName;
                    }
                }
                else
                {
                    Assembly a = Assembly.GetEntryAssembly();
                    Module[] Modules = a.GetModules();
                    System.Diagnostics.FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Modules[0].FullyQualifiedName);
                    st_eventlog = fvi.CompanyName;
                }

                return st_eventlog;

            }
        }
        /// <summary>
        /// The host sets this before RegisterApplication to choose the log name. Null means the
        /// entry assembly's company name is used.
        /// </summary>
        public static string EventLogSourceName = null;


        /// <summary>
        /// Set the needed eventlog informations and check access to the eventlog file.
        /// </summary>
        public static void RegisterApplication()
        {
            string l_Message;

            try
            {
                // Check, if we ready registered us before
                priv_b_EventLoggingIsEnabled = false;

                // If the log does not exist, no source is created and the flag stays false without
                // any message.
                if (EventLog.Exists(EventLogProtocol))
                {
                    if (EventLog.SourceExists(EventLogSource) == false)    // <== Hierbei werden die Rechte gebraucht
                    {
                        // The source is tied to the existing log on the local machine, written as
                        // ".".
                        EventLog.CreateEventSource(EventLogSource, EventLogProtocol, ".");  // <== Hierbei werden die Rechte gebraucht
                    }

                    priv_b_EventLoggingIsEnabled = true;
                }
            }
            catch (System.Security.SecurityException e)
            {
                // We have no permission for this registry function
                priv_b_EventLoggingIsEnabled = false;

                // The message names the source and the log that were tried, followed by the error
                // text. Its caption is the manifest module name of this library's assembly.
                l_Message = "Quelle: " + EventLogSource + "\nProtokoll: " + EventLogProtocol + "\n" + e.Message;

                MessageBox.Show(l_Message, System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name.ToString());
            }
            catch (Exception e) 
            {
                // Some other errors occured
                priv_b_EventLoggingIsEnabled = false;

                l_Message = "Quelle: " + EventLogSource + "\nProtokoll: " + EventLogProtocol + "\n" + e.Message;
                MessageBox.Show(l_Message, System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name.ToString());
            }
        }

        /// <summary>
        /// Write an eventlog entry with informations about assembly and eventlog type
        /// </summary>
        /// <param name="param_str_EventLogCaption"></param>
        /// <param name="param_Assembly"></param>
        /// <param name="param_elt_EventLogType"></param>
        public static void WriteEventLog(String param_str_EventLogCaption,
                                         System.Reflection.Assembly param_Assembly,
                                         EventLogEntryType param_elt_EventLogType)
        {
            try
            {
                // Without an exception, only the caption and the module name are written.
                if (priv_b_EventLoggingIsEnabled == true)
                {
                    // The cast to Exception selects the four-parameter overload instead of leaving
                    // a null argument to overload resolution.
                    WriteEventLog(param_str_EventLogCaption, param_Assembly, (Exception)null, param_elt_EventLogType);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "EventLog");
            }
        }

        /// <summary>
        /// Write an eventlog entry with informations about assembly and exception as an error
        /// </summary>
        public static void WriteEventLog(String param_str_EventLogCaption,
                                         System.Reflection.Assembly param_Assembly,
                                         Exception param_exc)
        {
            // Callers that pass no entry type get Error.
            WriteEventLog(param_str_EventLogCaption, param_Assembly, param_exc, EventLogEntryType.Error);
        }

        /// <summary>
        /// Write an eventlog entry with informations about assembly, exception and eventlog type
        /// </summary>
        /// <param name="param_str_EventLogCaption"></param>
        /// <param name="param_Assembly"></param>
        /// <param name="param_exc"></param>
        /// <param name="param_elt_EventLogType"></param>
        public static void WriteEventLog(String param_str_EventLogCaption,
                                         System.Reflection.Assembly param_Assembly,
                                         Exception param_exc,
                                         EventLogEntryType param_elt_EventLogType)
        {
            try
            {
                if (priv_b_EventLoggingIsEnabled == true)
                {
                    // For caption "MainException:" from module "App.exe", the text starts
                    // "MainException:\nFrom:App.exe\n" and then the exception message and stack
                    // trace follow.
                    String l_str_Message = param_str_EventLogCaption + "\nFrom:"
                                      + param_Assembly.ManifestModule.Name.ToString() + "\n";

                    if (param_exc != null)
                    {
                        l_str_Message = l_str_Message
                                     + "Exception:\n"
                                     + param_exc.Message.ToString() + "\nStack Trace:\n"
                                     + param_exc.StackTrace.ToString();

                        // Inner exceptions are numbered from 1, going from the outermost to the
                        // innermost.
                        short l_int_Count = 1;

                        Exception l_exc_InnerException = param_exc.InnerException;

                        // The loop follows InnerException until null. When A wraps B and B wraps
                        // C, the text holds A's details and then "InnerException #1" for B and
                        // "InnerException #2" for C.
                        while (l_exc_InnerException != null)
                        {
                            l_str_Message = l_str_Message
                                         + "\n InnerException #" + l_int_Count.ToString() + ":\n"
                                         + l_exc_InnerException.Message.ToString() + "\nStack Trace:\n"
                                         + l_exc_InnerException.StackTrace.ToString();

                            l_int_Count++;

                            l_exc_InnerException = l_exc_InnerException.InnerException;
                        }
                    }

                    // The finished text goes to the string overload, which checks the enabled flag
                    // again before writing.
                    WriteEventLog(l_str_Message, param_elt_EventLogType);
                }
            }
            catch (Exception exc)
            {
                // Any error while building or writing the entry is shown to the user and is not
                // passed to the caller.
                MessageBox.Show(exc.Message, "EventLog");
            }
        }

        // Write the string to the eventlog
        public static void WriteEventLog(String param_str_EventLogMessage,
                                         EventLogEntryType param_elt_EventLogType)
        {
            // Create a new event log handler.
            EventLog l_EventLogHandler;
            string l_Message;

            try
            {

                if (priv_b_EventLoggingIsEnabled == true)
                {
                    // Put message to the eventlog!
                    l_EventLogHandler = new EventLog(EventLogProtocol, ".", EventLogSource);

                    l_EventLogHandler.Source = EventLogSource;
                    l_EventLogHandler.Log = EventLogProtocol;
                    l_EventLogHandler.MachineName = ".";
                    l_EventLogHandler.BeginInit();
                    // Every entry is written with event ID 0. Only the message text and the entry
                    // type differ between entries.
                    l_EventLogHandler.WriteEntry(param_str_EventLogMessage, param_elt_EventLogType, 0);
                    l_EventLogHandler.EndInit();
                    // Close releases the handle after each entry, so a new EventLog object is
                    // created for every write.
                    l_EventLogHandler.Close();
                }
            }
            catch (System.Security.SecurityException e)
            {
                // After the source and log names and the error, the message lists every log on the
                // local machine with its display name, so the user can compare them with the log
                // name that was tried.
                l_Message = "Quelle: " + EventLogSource + "\nProtokoll: " + EventLogProtocol + "\n" + e.Message;

                foreach (EventLog El in EventLog.GetEventLogs("."))
                {
                    // Liste möglicher Logfiles!
                    l_Message = l_Message + "" + "\nLogfile: " + El.Log.ToString() + " DisplayedName: " + El.LogDisplayName;
                }

                MessageBox.Show(l_Message, System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name.ToString());
            }
            catch (Exception e)
            {
                // Other errors produce the same report as the SecurityException case, including
                // the list of local logs.
                l_Message = "Quelle: " + EventLogSource + "\nProtokoll: " + EventLogProtocol + "\n" + e.Message;

                foreach (EventLog El in EventLog.GetEventLogs("."))
                {
                    // Liste möglicher Logfiles!
                    l_Message = l_Message + "" + "\nLogfile: " + El.Log.ToString() + " DisplayedName: " + El.LogDisplayName;
                }

                MessageBox.Show(l_Message, System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name.ToString());
            }
        }
    }
}
