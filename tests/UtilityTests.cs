/*
 * Runs xUnit checks against static helpers in NeedfulThings and ThreadSafeAccess, comparing each
 * result with fixed expected values. The label test needs a real window handle and a pumped
 * message loop to see a change made from another thread. The account test changes process
 * environment variables and clears them again in a finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ProgrammGeruest.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void TimeStampIsCutToTheHalfSecond()
        {
            // 499 ms lies just below the 500 ms step, so it drops to 7.000 s; one more millisecond
            // reaches 7.500 s.
            DateTime l_Time = new DateTime(2026, 12, 13, 12, 0, 7, 499);
            Assert.Equal(new DateTime(2026, 12, 13, 12, 0, 7, 0), NeedfulThings.Conversions.RoundTo500MilliSecondsInterval(l_Time));
            Assert.Equal(new DateTime(2026, 12, 13, 12, 0, 7, 500), NeedfulThings.Conversions.RoundTo500MilliSecondsInterval(l_Time.AddMilliseconds(1)));
        }

        [Fact]
        public void StackTraceOfTheLastWin32ErrorNamesItsCaller()
        {
            // The returned trace text must include this test method's name.
            Assert.Contains(nameof(StackTraceOfTheLastWin32ErrorNamesItsCaller), NeedfulThings.Win32Error.GetStackTrace());
        }

        [Fact]
        public void LabelTextIsSetFromAnotherThread()
        {
            using (Form l_Form = new Form())
            {
                Label l_Label = new Label();
                l_Form.Controls.Add(l_Label);
                // Creating the control and reading Handle makes the window exist on the test
                // thread before the worker thread touches the label.
                l_Form.CreateControl();
                IntPtr l_Handle = l_Form.Handle;
                Thread l_Thread = new Thread(() => ThreadSafeAccess.ThreadSafeAccess.ChangeLabelText(l_Label, "Messwert"));
                l_Thread.Start();
                l_Thread.Join();
                // Join can return before the new text shows, so messages are pumped for up to five
                // seconds until it appears.
                DateTime l_End = DateTime.Now.AddSeconds(5);
                while (l_Label.Text != "Messwert" && DateTime.Now < l_End)
                    Application.DoEvents();
                Assert.Equal("Messwert", l_Label.Text);
            }
        }

        [Fact]
        public void MD5SumIsTheHexDigest()
        {
            // The MD5 digest of "abc" in lowercase hex, 32 characters.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", NeedfulThings.Security.CalculateMD5Sum("abc"));
        }

        [Fact]
        public void BubbleSortGivesValuesAndIndexInAscendingOrder()
        {
            int[] l_Values = { 30, 10, 20, 10 };
            Assert.Equal(new[] { 10, 10, 20, 30 }, NeedfulThings.Sort.BubbleSort.SortedList(l_Values));
            // The two 10s sit at positions 1 and 3 and stay in that order.
            Assert.Equal(new[] { 1, 3, 2, 0 }, NeedfulThings.Sort.BubbleSort.SortedListIndex(l_Values));
        }

        [Fact]
        public void WindowsAccountCheckAcceptsOnlyTheKnownAccount()
        {
            // With both variables cleared, even the matching name and password must be rejected.
            Environment.SetEnvironmentVariable("ADVAPI32_STUB_USER", null);
            Environment.SetEnvironmentVariable("ADVAPI32_STUB_PASSWORD", null);
            Assert.False(NeedfulThings.Security.IsWindowsAccountValid("prüfer", "geheim"));
            Environment.SetEnvironmentVariable("ADVAPI32_STUB_USER", "prüfer");
            Environment.SetEnvironmentVariable("ADVAPI32_STUB_PASSWORD", "geheim");
            try
            {
                // An empty pair and a wrong password fail; only the pair matching the variables
                // passes.
                Assert.False(NeedfulThings.Security.IsWindowsAccountValid("", ""));
                Assert.False(NeedfulThings.Security.IsWindowsAccountValid("prüfer", "falsch"));
                Assert.True(NeedfulThings.Security.IsWindowsAccountValid("prüfer", "geheim"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("ADVAPI32_STUB_USER", null);
                Environment.SetEnvironmentVariable("ADVAPI32_STUB_PASSWORD", null);
            }
        }
    }
}
