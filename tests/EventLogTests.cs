using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

namespace ProgrammGeruest.Tests
{
    public class EventLogTests
    {
        [Fact]
        public void ErrorWithExceptionIsWrittenToTheLocalEventLog()
        {
            string l_Dir = Path.Combine(Path.GetTempPath(), "eventlog-" + Guid.NewGuid().ToString("N"));
            // Mono's event log of type "local:" writes into files under the given directory, here
            // a new temporary one.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + l_Dir);
            string l_Company = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().GetModules()[0].FullyQualifiedName).CompanyName;
            // The folder named after the entry assembly's company is made before anything is
            // logged.
            Directory.CreateDirectory(Path.Combine(l_Dir, l_Company));

            // Thrown and caught so the logged exception carries a real stack trace.
            try
            {
                throw new InvalidOperationException("Port belegt");
            }
            catch (InvalidOperationException exc)
            {
                ErrorLogging.EventLogging.WriteEventLog("Messung fehlgeschlagen", Assembly.GetExecutingAssembly(), exc);
            }

            // Every file under the directory is read, whatever name the log gives it.
            string l_Text = string.Join("\n", Array.ConvertAll(Directory.GetFiles(l_Dir, "*", SearchOption.AllDirectories), File.ReadAllText));
            Assert.Contains("Messung fehlgeschlagen", l_Text);
            Assert.Contains("Port belegt", l_Text);
            Assert.Contains("Error", l_Text);
        }
    }
}
