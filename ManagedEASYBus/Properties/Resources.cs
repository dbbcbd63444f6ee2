using System.Globalization;

namespace ManagedEASYBus.Properties
{
    /// <summary>
    /// Ressourcen der Bus-Texte. Culture bestimmt die Sprache der Texte von
    /// EASYBusFehlerMeldungen und EASYBusStatusFlags.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Sprache der Texte; null = die Systemsprache (EASYBUSCommands.SystemInformation.SystemLanguage).
        /// </summary>
        public static CultureInfo Culture { get; set; }
    }
}
