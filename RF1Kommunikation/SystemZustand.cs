using System;

namespace RF1Kommunikation
{
    /// <summary>
    /// Bits des Statusworts (EBGetStatus), die die RF1-Übersetzung setzt, wie Lokalisierung.SystemStatus
    /// (Max-/Min-Alarm, Messbereich über-/unterschritten).
    /// </summary>
    [Flags]
    public enum SystemZustand
    {
        MaxAlerm = 0x1,
        MinAlerm = 0x2,
        MessbereichÜberschritten = 0x100,
        MessbereichUnterschritten = 0x200
    }

    /// <summary>
    /// Ergebnis beim Senden und Abholen einer RF1-Nachricht.
    /// </summary>
    public enum Fehlermeldungen
    {
        KeineMeldung = 0,
        /// <summary>Die serielle Schnittstelle ist nicht offen.</summary>
        Errorcode0xFD = 0xFD
    }
}
