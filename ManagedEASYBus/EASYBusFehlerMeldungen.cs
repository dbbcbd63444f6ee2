using System;
using EASYBUSCommands;
using EASYBUSFunctions;

namespace ManagedEASYBus
{
    /// <summary>
    /// Fehlercodes des Busses, wie sie mit den Messwerten gespeichert werden, und ihre Texte.
    /// </summary>
    public static class EASYBusFehlerMeldungen
    {
        public enum eEASYBusFehlerMeldungen
        {
            /// <summary>Das Modul mit der ID-Nummer antwortet nicht.</summary>
            EASYBUS_ID_FEHLT = -23,
            /// <summary>Kein Messwert, sondern ein Sonderwert (der Wert sagt, welcher).</summary>
            NaN = -36
        }

        /// <summary>
        /// Sonderwerte, die statt eines Messwerts gespeichert werden (Codes wie
        /// Lokalisierung.FehlerMeldungen: Messbereich überschritten, Daten ungültig).
        /// </summary>
        public enum eEASYBusFliessPunktFehlerMeldungen
        {
            EASYBUS_MELDUNG_VALUE_OVERFLOW_IN_4_BYTE_FLOAT = 100000000,
            EASYBUS_MELDUNG_NO_VALUE_IN_4_BYTE_FLOAT = 100000019
        }

        public static class SprachAusgabe
        {
            /// <summary>
            /// Text des Fehlercodes in der Sprache von Properties.Resources.Culture.
            /// </summary>
            public static string Texte(eEASYBusFehlerMeldungen param_Fehler)
            {
                return Texte(param_Fehler, 0);
            }

            /// <summary>
            /// Text des Fehlercodes; bei NaN der Text des Sonderwerts param_dbl_Wert.
            /// </summary>
            public static string Texte(eEASYBusFehlerMeldungen param_Fehler, double param_dbl_Wert)
            {
                return Functions.GetErrorMessage((Int16)param_Fehler, param_dbl_Wert, (Int16)EASYBusStatusFlags.SprachAusgabe.Sprache());
            }
        }
    }

    /// <summary>
    /// Texte der Bits des Statusworts eines Moduls.
    /// </summary>
    public static class EASYBusStatusFlags
    {
        public static class SprachAusgabe
        {
            /// <summary>
            /// Die Texte der gesetzten Bits, je Zeile eines.
            /// </summary>
            public static string Texte(long param_i64_Status)
            {
                string l_str_Text;
                Functions.GetStatusMessage((Int32)param_i64_Status, (Int16)Sprache(), out l_str_Text);
                return l_str_Text;
            }

            /// <summary>
            /// Die Sprache von Properties.Resources.Culture, ohne sie die Systemsprache.
            /// </summary>
            internal static EASYBUSCommands.Sprache Sprache()
            {
                if (Properties.Resources.Culture == null)
                {
                    return SystemInformation.SystemLanguage;
                }
                switch (Properties.Resources.Culture.TwoLetterISOLanguageName)
                {
                    case "de": return EASYBUSCommands.Sprache.Deutsch;
                    case "fr": return EASYBUSCommands.Sprache.Französisch;
                    case "it": return EASYBUSCommands.Sprache.Italienisch;
                    case "cs": return EASYBUSCommands.Sprache.Tschechisch;
                    default: return EASYBUSCommands.Sprache.Englisch;
                }
            }
        }
    }

    /// <summary>
    /// Hilfsfunktionen für die Anzeige der Messwerte.
    /// </summary>
    public static class EASYBusHilfsFunktionen
    {
        /// <summary>
        /// Messwert mit param_i32_Stellen Nachkommastellen; siehe EASYBUSFunctions.Conversions.GetMeasuringValueAsString.
        /// </summary>
        public static string FloatAlsTextGenerieren(double param_dbl_Wert, int param_i32_Stellen)
        {
            return EASYBUSFunctions.Conversions.GetMeasuringValueAsString(param_dbl_Wert, (short)param_i32_Stellen);
        }
    }
}

namespace ManagedEASYBus.MessageChain
{
}
