using System;

namespace EASYBUSCommands
{
    /// <summary>
    /// Einstellungen des laufenden Programms, die die Bus-Funktionen lesen.
    /// </summary>
    public static class SystemInformation
    {
        private static string priv_str_XML_Path = null;

        /// <summary>
        /// Ordner der Sprachdatei HauptMenü.XML, mit abschließendem Trenner
        /// (Vorgabe: der Ordner XML neben dem Programm).
        /// </summary>
        public static string XML_Path
        {
            get
            {
                if (priv_str_XML_Path == null)
                {
                    priv_str_XML_Path = NeedfulThings.SystemInfo.CurrentDirectory + "\\XML\\";
                }
                return priv_str_XML_Path;
            }
            set { priv_str_XML_Path = value; }
        }

        /// <summary>
        /// Die vom Benutzer gewählte Sprache.
        /// </summary>
        public static Sprache SystemLanguage = Sprache.Deutsch;
    }

    /// <summary>
    /// Texte der Fehlercodes des Busses.
    /// </summary>
    public static class EasyBusFehlerMeldungen
    {
        /// <summary>
        /// Liefert den Text des Fehlercodes in der Sprache, deren Name (Sprache.ToString(), z.B.
        /// "Deutsch") übergeben wird; der Text kommt vom Bustreiber. Ein unbekannter Sprachname
        /// gibt den Text in der eingestellten Systemsprache.
        /// </summary>
        public static string GetEasybusFehlermeldung(Int16 param_i16_FehlerCode, Double param_dbl_Wert, string param_str_Sprache)
        {
            Sprache l_Sprache = SystemInformation.SystemLanguage;
            if (Enum.IsDefined(typeof(Sprache), param_str_Sprache ?? ""))
            {
                l_Sprache = (Sprache)Enum.Parse(typeof(Sprache), param_str_Sprache);
            }
            return EASYBUSFunctions.Functions.GetErrorMessage(param_i16_FehlerCode, param_dbl_Wert, (Int16)l_Sprache);
        }
    }
}
