using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// Turns the message loop as Application.Run turns it.
    /// </summary>
    public static class ProgramLoop
    {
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

        /// <summary>
        /// Turns the message loop until the condition holds, at most the given seconds; then asserts it.
        /// </summary>
        public static void WaitFor(Func<bool> param_Done, int param_i32_Seconds = 20)
        {
            DateTime l_End = DateTime.Now.AddSeconds(param_i32_Seconds);
            while (!param_Done() && DateTime.Now < l_End)
                Run(50);
            Xunit.Assert.True(param_Done());
        }
    }
}
