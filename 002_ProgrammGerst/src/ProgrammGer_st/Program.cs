/*
 * Starts the program by running the splash screen as the main WinForms loop. While it runs, every
 * assembly the domain loads is written as a name-and-version line into the splash screen's shared
 * queue. Failures in startup or in that hook are written to the event log instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace ProgrammGerüst
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            
            try
            {
                // Subscribed before Run so that assemblies loaded while the splash screen works
                // get recorded.
                AppDomain.CurrentDomain.AssemblyLoad    += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                
                // Run blocks until the splash screen closes, so the handler is removed only after
                // the splash phase has ended.
                Application.Run(new EBS20MPreRelease.SplashScreen());

                AppDomain.CurrentDomain.AssemblyLoad -= new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);
            }
            catch (Exception e)
            {

                // With frame 0 of a trace taken here, the log names this method, its file and its
                // line, not where the exception started.
                StackTrace st = new StackTrace(true);
                string s_errorfile = "Function: " + st.GetFrame(0).GetMethod().ToString() +
                    "in File: " + st.GetFrame(0).GetFileName() +
                    " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(s_errorfile + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);

            }

        }

        /// <summary>
        /// This fuction is called when  CurrentDomain_AssemblyLoad event is fired.
        /// </summary>
        private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            try
            {
                // queue contains all the loaded assemblies.
                Queue<string> temp =  EBS20MPreRelease.SplashScreen.AssemblyLoaded;
                temp.Enqueue(args.LoadedAssembly.GetName().Name.ToString() + " V" + args.LoadedAssembly.GetName().Version.Major + "." + args.LoadedAssembly.GetName().Version.Minor + "." + args.LoadedAssembly.GetName().Version.Revision + "." + args.LoadedAssembly.GetName().Version.Build + " ");
            }
            catch (Exception e)
            {

                StackTrace st = new StackTrace(true);
                string s_errorfile = "Function: " + st.GetFrame(0).GetMethod().ToString() +
                    "in File: " + st.GetFrame(0).GetFileName() +
                    " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(s_errorfile + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), e, EventLogEntryType.Error);

            }
        }

        static void Form_VisibleChanged(object sender, EventArgs e)
        {
         
        }


    }
}
