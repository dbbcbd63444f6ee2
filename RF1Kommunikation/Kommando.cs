namespace RF1Kommunikation
{
    /// <summary>
    /// RF1 radio command bytes. The values are protocol codes and must not be renumbered.
    /// </summary>
    public enum Kommando
    {
        /// <summary>
        /// Der Sensor fordert seinen nächste Hop vom ML8000
        /// </summary>
        SensorFordertNeuenAccessPointAn = 0x04,

        /// <summary>
        /// Der Sensor fordert nur noch und macht sonst nichts
        /// </summary>
        SensorBestätigtNeuenAccessPoint = 0xf3,

        /// <summary>
        /// Es ist gerade ein Messwert angekommen
        /// </summary>
        SensorMesswert = 0xfa,

        /// <summary>
        /// Gerade ist ein Deltawert angekommen
        /// </summary>
        SensorDeltaWert = 0xf2,

        /// <summary>
        /// Es sind gerade 2 Byte angekommen, welche die Parameter bestätigen, welche zuvor übertragen wurden.
        /// </summary>
        SensorBestätigtMessUndSchaltParameterSchreiben = 0xf9,

        /// <summary>
        /// Die Middleware übertrug gerade Parameter, der Sensor antwortet 2 Byte mit dem Zustand von den Parametern
        /// </summary>
        SensorMessUndSchaltParameter = 0xf8,

        /// <summary>
        /// Der Sensor produziert gerade einen Interrupt obwohl der Alarm nicht überschritten ist
        /// </summary>
        SensorInterruptAlarmOderDeltaÜberschreitung = 0x0a,

        /// <summary>
        /// Sensor quitiert, daß der Fehler nun behoben ist
        /// </summary>
        SensorInterruptQuittierung = 0xf4,

        /// <summary>
        /// Der Sensor bekommt von der Middleware einen neuen Access Point
        /// </summary>
        NeuenAccessPointZuWeisen = 0xc0,

        /// <summary>
        /// Es wird von der Middleware ein Messwert angefordert.
        /// </summary>
        MesswertAnfordern = 0x05,

        /// <summary>
        /// Es wird vom ML8000 ein Deltawert angefordert
        /// </summary>
        DeltaWertAnfordern = 0x0d,

        /// <summary>
        /// Es wird ein für alle Nodes gültige Mess- und Schaltparameter bereitgestellt
        /// </summary>
        MessUndSchaltParameterSchreiben = 0x06,

        /// <summary>
        /// WelveTor RF1 - Modul liest die Mess- und Schaltparameter
        /// </summary>
        MessUndSchaltParameterLesen = 0x07,

        /// <summary>
        /// Der Sensor soll den Interrupt zurücksetzen
        /// </summary>
        InterruptZurücksetzen = 0x0b
    };
}
