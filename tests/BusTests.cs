using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using EASYBUSCommands;
using EASYBUSFunctions;
using Xunit;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// The bus functions of 004 with the command enums (017), the label reader (018) and the
    /// driver stand-in stubs/EASYB32E.
    /// </summary>
    public class BusTests : IDisposable
    {
        private static readonly string s_Labels = Path.Combine(Path.GetDirectoryName(typeof(BusTests).Assembly.Location), "Data", "Labels.XML");
        private readonly CultureInfo m_Culture = Thread.CurrentThread.CurrentCulture;

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = m_Culture;
            ErrorReport.XMLPathAndFileName = null;
            ErrorReport.LanguageNameInEnglish = Sprache.Deutsch.ToString();
        }

        [Fact]
        public void IDNumberAndMeasuringValueAreFormattedForTheTree()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("fff fffe9", Conversions.GetIDNumberAsString(-23));
            Assert.Equal("025 12345", Conversions.GetIDNumberAsString(0x2512345));
            Assert.Equal(0x2512345, Conversions.GetIDNumberFromString("025 12345"));
            Assert.Equal("21.46", Conversions.GetMeasuringValueAsString(21.456, 2));
            Assert.Equal("TF", Conversions.GetImageKeyFromIDNumber(0x2512345));
        }

        [Fact]
        public void LabelIsReadInTheLanguageOfAnySpelling()
        {
            string l_Text;
            Assert.True(XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(s_Labels, "SeekModules", Sprache.English.ToString(), out l_Text));
            Assert.Equal("Search modules", l_Text);
            Assert.True(XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(s_Labels, "SeekModules", Sprache.German.ToString(), out l_Text));
            Assert.Equal("Module suchen", l_Text);
        }

        [Fact]
        public void ErrorReportShowsTheMessageOfTheLabelFile()
        {
            ErrorReport.XMLPathAndFileName = s_Labels;
            using (DialogAnswerer l_Answerer = new DialogAnswerer(DialogResult.Yes))
            {
                ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.SystemNichtKorrektKonnteAdresseNichtZuweisen, "5", "025 12345");
                Assert.Equal(DialogResult.Yes, ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.StartRecording));
                Assert.Equal(new[] { "Systemstart|Adresse 5 für Modul 025 12345 nicht vergeben.", "Aufzeichnung|Aufzeichnung starten?" }, l_Answerer.Seen);
            }
        }
    }
}
