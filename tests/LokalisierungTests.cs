/*
 * Checks the Lokalisierung lookups. Texts looked up by numeric code or by enum member come back in
 * German whatever culture Sprache is set to, and unknown codes fall back to fixed German texts.
 * Status code 0x8003 yields three texts joined by " | ", and a module type or measuring kind
 * yields an icon. xUnit makes a new instance for each test and calls Dispose after it, so each
 * test gets the thread cultures back.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using Xunit;
using Lok = Lokalisierung.Lokalisierung;

namespace ProgrammGeruest.Tests
{
    public class LokalisierungTests : IDisposable
    {
        // Sprache sets the cultures of the calling thread; each test gives them back.
        private readonly CultureInfo m_UICulture = Thread.CurrentThread.CurrentUICulture;
        private readonly CultureInfo m_Culture = Thread.CurrentThread.CurrentCulture;

        public void Dispose()
        {
            Thread.CurrentThread.CurrentUICulture = m_UICulture;
            Thread.CurrentThread.CurrentCulture = m_Culture;
        }

        [Fact]
        public void TextsByCodeAreGermanInEveryLanguage()
        {
            // Both cultures must give the same German strings, so a lookup that followed the UI
            // culture would fail on the fr-FR pass.
            foreach (string l_Sprache in new[] { "de-DE", "fr-FR" })
            {
                Lok.Sprache = new CultureInfo(l_Sprache);
                Assert.Equal("Relative Luftfeuchtigkeit", Lok.Messarten.GetString(10L));
                Assert.Equal("°C", Lok.Einheiten.GetString(1L));
                Assert.Equal("Port nicht bereit", Lok.FehlerMeldungen.GetText(3L));
                Assert.Equal("Min-Alarm | Max-Alarm | Batterie schwach", Lok.SystemStatus.GetText(0x8003));
            }
            // These run with fr-FR still set by the last pass of the loop; the fallback texts are
            // German as well.
            Assert.Equal("Unbekannt", Lok.Messarten.GetString(3L));
            Assert.Equal("Unbekannter EASYBus-Fehlercode", Lok.FehlerMeldungen.GetText(3000L));
            Assert.Equal("OK", Lok.SystemStatus.GetText(0));
        }

        [Fact]
        public void ModuleTypeAndMeasuringKindGiveAnIcon()
        {
            // The test only checks a width of 16 on the icon for this module type; the using
            // blocks dispose each image.
            using (Image l_Icon = Lok.Images.IconVonModulTyp(0x2534567))
                Assert.Equal(16, l_Icon.Width);
            // Höhe has no icon of its own and takes the Füllstand icon.
            using (Image l_Icon = Lok.Messarten.Icon(Lok.Messarten._enum.Höhe))
                Assert.NotNull(l_Icon);
        }

        [Fact]
        public void ErrorTextByMemberComesFromTexte()
        {
            Lok.Sprache = new CultureInfo("fr-FR");
            Assert.Equal("Kann keine Warteschlangen einrichten", Lok.FehlerMeldungen.GetText(Lok.FehlerMeldungen._enum.KannKeineWarteschlAngenEinrichten));
            Assert.Equal("Unbekannter EASYBus-Fehlercode", Lok.FehlerMeldungen.GetText((Lok.FehlerMeldungen._enum)3000));
        }
    }
}
