namespace eEASYBUSGlobals
{
    /// <summary>
    /// Fehlercode, den ein Modul mit seinem letzten Messwert meldet; 0 = kein Fehler.
    /// </summary>
    public enum eErrorCodes : byte
    {
        OK = 0
    }
}
