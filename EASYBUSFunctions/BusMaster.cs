using System;
using EASYBUSCommands;

namespace EASYBUSFunctions
{
    /// <summary>
    /// Arten von Busmastern, die die Masterabfrage (Adresse 254, Code 254) erkennt.
    /// </summary>
    public enum BusMasterType
    {
        EB2000,
        EB2000USB,
        EB300021,
        EB3000V20
    }

    /// <summary>
    /// Ein gefundener Busmaster und seine Einstellungen.
    /// </summary>
    public class BusMaster
    {
        public string Name;
        public double ProductRevision = 0;
        /// <summary>
        /// Pegelwandler des Masters; die EB2000-Master hängen am RS232-TTL-Wandler.
        /// </summary>
        public Pegelwandler ConverterType;
        /// <summary>
        /// true, wenn der Port mit ConverterType statt dem gewählten Wandler geöffnet werden soll.
        /// </summary>
        public bool OverwriteConverterType = false;
        public int AdditionalDelay = 0;
        /// <summary>
        /// Nur die EB2000-Master kennen die Fernabfrage (RemoteInquiry).
        /// </summary>
        public bool SupportsRemoteInquiry;
        public bool IsBusCapable = true;

        public BusMaster(BusMasterType param_Type)
        {
            Name = param_Type.ToString();
            bool l_b_EB2000 = (param_Type == BusMasterType.EB2000) || (param_Type == BusMasterType.EB2000USB);
            ConverterType = l_b_EB2000 ? Pegelwandler.RS232PegelwandlerV24_TTL : Pegelwandler.ElectronicUni;
            SupportsRemoteInquiry = l_b_EB2000;
        }
    }

    /// <summary>
    /// Ein beim Systemstart gefundenes Modul.
    /// </summary>
    public class cl_ModuleFound
    {
        public short Address;
        public int IDNumber;
        public short Error;
        public bool IsModule;
        public short ComPortNumber;
        public string ModuleName;
    }

    /// <summary>
    /// Ergebnis einer Busfunktion ohne Fehler.
    /// </summary>
    public enum Passive_Error
    {
        OhneFehler = 0
    }

    /// <summary>
    /// Ergebnis einer Busanfrage ohne Fehler.
    /// </summary>
    public enum EASYBUSErrors
    {
        NoError = 0
    }

    /// <summary>
    /// Konstanten des 14-Bit-Zahlenformats des Busses.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Versatz der Zahl im 14-Bit-Feld, damit negative Werte darstellbar sind.
        /// </summary>
        public const Int32 BIT11 = 2048;
    }
}
