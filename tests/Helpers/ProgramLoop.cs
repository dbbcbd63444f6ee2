using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// Runs code as inside the program: with the test output folder as the program's folder, and
    /// with the message loop turning as Application.Run turns it.
    /// </summary>
    public static class ProgramLoop
    {
        /// <summary>
        /// The code finds XML\ and Icons\ below SystemInfo.CurrentDirectory (AppDomain.BaseDirectory),
        /// which under the test host is the host's own folder; this points it at the test output
        /// folder, where the build copies them. Mono keeps the setup behind SetupInformationNoCopy.
        /// </summary>
        public static void UseProgramDirectory()
        {
            string l_Folder = Path.GetDirectoryName(typeof(ProgramLoop).Assembly.Location) + Path.DirectorySeparatorChar;
            PropertyInfo l_Setup = typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.Instance | BindingFlags.NonPublic);
            ((AppDomainSetup)l_Setup.GetValue(AppDomain.CurrentDomain)).ApplicationBase = l_Folder;
        }

        /// <summary>
        /// Handles messages and timers for a while, raising the idle event after each pass as
        /// Application.Run does (Mono's DoEvents raises none).
        /// </summary>
        public static void Run(int param_i32_Milliseconds)
        {
            MethodInfo l_RaiseIdle = typeof(Application).GetMethod("RaiseIdle", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            DateTime l_End = DateTime.Now.AddMilliseconds(param_i32_Milliseconds);
            do
            {
                Application.DoEvents();
                l_RaiseIdle.Invoke(null, new object[] { EventArgs.Empty });
                Thread.Sleep(10);
            }
            while (DateTime.Now < l_End);
        }
    }
}
