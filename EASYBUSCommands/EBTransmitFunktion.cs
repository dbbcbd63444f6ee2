using System;

namespace EASYBUSCommands
{
    /// <summary>
    /// Aufrufcodes für EBTransmit (Adresse, Code, Priorität, Float, Integer).
    /// Namen, unter denen die Aufrufer dieselbe Anfrage stellen, haben denselben Wert.
    /// Die Zahlen stehen ebenso im Stand-in des Bustreibers (stubs/EASYB32E/easyb32e.c).
    /// </summary>
    public enum EBTransmitFunktion
    {
        /// <summary>Messwert lesen: Float = Wert, Priorität ungleich 0 = Ereignisse im Gerät</summary>
        Messwert = 1,
        Send = 1,
        READ_MEASURING_VALUE_FLOAT = 1,
        EASY_BUS_READ_ANALOG_VALUE = 1,
        EBRead = 1,
        /// <summary>Messwert schreiben (Float)</summary>
        EBWrite = 2,
        OBJ_INT_PROCESS = 2,
        /// <summary>Statuswort lesen: Integer = Statusbits (siehe Systemstatus)</summary>
        StatusLesen = 3,
        READ_STATUS_CODE = 3,
        TransceiveString = 3,
        EBGetStatus = 3,
        EASY_BUS_RESET_LOG = 3,
        /// <summary>Messwert und Statuswort lesen: Float = Wert, Integer = Statusbits</summary>
        StatusAbfragenErrorCountAbfragenUndWertLöschen = 4,
        /// <summary>ID-Nummer lesen: Integer = ID; an einer Node schaltet Float 257/256 mit Integer 0/1 den Ausgang</summary>
        IDNummer = 5,
        IDNummerAbfragen = 5,
        RequestID = 5,
        EBGetID = 5,
        Transmitcode_Warnung_Typ_Name_Seriennummer_Abfrage = 5,
        /// <summary>Anzeige-Einheit lesen: Integer = Einheitencode</summary>
        AnzeigeMessEinheit = 6,
        GetAnzeigeMessEinheit = 6,
        READ_DISPLAY_UNIT = 6,
        EBGetPVExpo = 6,
        Transmitcode_Einheit_ermitteln = 6,
        /// <summary>Anzeige-Messart lesen: Integer = Messartcode</summary>
        AnzeigeMessArt = 7,
        GetAnzeigeMessart = 7,
        READ_DISPLAY_MEASURING_KIND = 7,
        EBGetPVMessArt = 7,
        Transmitcode_Messwert_ermitteln = 7,
        /// <summary>Dezimalpunkt der Anzeige lesen: Integer = Stellen</summary>
        AnzeigeDecimalPointPosition = 8,
        GetAnzeigeDezimalPunktPosition = 8,
        READ_DISPLAY_DECIMAL_POINT_POSITION = 8,
        EBTAnzeigeDezimalPunkt = 8,
        Transmitcode_Dezimal_Punkt_auslesen = 8,
        TransmitCode_DezimalPunktPositionEinesMesswertstrings = 8,
        /// <summary>Minimale Alarmgrenze lesen (Float)</summary>
        MinimalwertSchaltschwelle = 9,
        AlarmMinimum = 9,
        READ_ALARM_MIN = 9,
        EBGetAlarmMin = 9,
        EBTMinimalenAlarmGrenzenwert = 9,
        /// <summary>Maximale Alarmgrenze lesen (Float)</summary>
        MaximalwertSchaltschwelle = 10,
        AlarmMaximum = 10,
        READ_ALARM_MAX = 10,
        EBGetAlarmMax = 10,
        EBTMaximalenAlarmGrenzenwert = 10,
        /// <summary>Alarmverzögerung lesen: Integer = Messzyklen</summary>
        AlarmSummierverzögerung = 11,
        READ_ALARM_DELAY = 11,
        /// <summary>Untere Anzeigegrenze lesen (Float)</summary>
        AnzeigeMinimum = 12,
        EBTMinimalenAnzeigeBereichswert = 12,
        EBReadPV = 12,
        /// <summary>Adresse zur ID-Nummer (Adresse 255 bzw. 4092): Integer = ID hinein, Adresse heraus</summary>
        READ_ADDRESS = 14,
        EBBusAdrRead = 14,
        SAD_GET_OBJ_FROM_ID_DOUBLE = 14,
        /// <summary>Obere Anzeigegrenze lesen (Float)</summary>
        AnzeigeMaximum = 15,
        EBTMaximalenAnzeigeBereichswert = 15,
        EBGetPVmax = 15,
        /// <summary>Nullpunktverschiebung (Offset) lesen (Float)</summary>
        Nullpunktverschiebung = 16,
        Offset = 16,
        EBTAbsoluterOffset = 16,
        /// <summary>Steigungskorrektur (Skalierung) lesen (Float)</summary>
        Steigungskorrektur = 17,
        Skalierung = 17,
        /// <summary>Versionsnummer mal 10 lesen (Float)</summary>
        Versionsnummer = 18,
        Transmitcode_VersionsNummer_oder_AdressUmrechnen = 18,
        /// <summary>Kanalzahl: Float 1 = Einzelmodul, 0 = Kanäle an eigenen Adressen; Integer = Kanäle</summary>
        KanalZahl = 19,
        Transmitcode_Anzahl_Kanäle_ermitteln = 19,
        EBGetKanalZahl = 19,
        /// <summary>Parameter: Float = Parameternummer (0x1100, 0x1200, 0x1300, 0x1400, 0x2400 + Kanal; + 0x10000 = schreiben), Integer = Wert</summary>
        Transmitcode_Parameter_abfragen = 20,
        SlotWert = 20,
        /// <summary>Gerätespezifische Funktion: Float = Funktionscode (+ 256 = schreiben), Integer = Wert</summary>
        EBTEinCodierterManuf_Funktionscode = 21,
        /// <summary>Grenzwerte schreiben (Float)</summary>
        EBTMinimalenAlarmGrenzenwertSetzen = 22,
        EBTMaximalenAlarmGrenzenwertSetzen = 23,
        EBTMinimalenAnzeigeBereichswertSetzen = 24,
        EBTMaximalenAnzeigeBereichswertSetzen = 25,
        /// <summary>Logger starten: Integer = LoggerStartCase (0 = stoppen), Float = Verzögerung</summary>
        TransmitCode_LoggerStart = 26,
        /// <summary>Logger-Zustand lesen: Integer = LoggerState</summary>
        TransmitCode_LoggerStateRequest = 27,
        /// <summary>Belegt-Abfrage an Nodes (Adresse 4092)</summary>
        Transmitcode_busy = 28,
        /// <summary>Gruppen-Kennung nach dem Sysinit setzen: Integer = ID</summary>
        SetGroupIdChar = 29,
        /// <summary>Fernabfrage des Busmasters (Adresse 254): starten, Flags, Ergebnis (0 = fertig, Integer = Modulzahl)</summary>
        RemoteInquiry = 30,
        RemoteInquiryFlags = 31,
        RemoteInquiryResult = 32,
        /// <summary>Parametersatz</summary>
        ParameterSatz = 33,
        /// <summary>Datentyp des Messwerts: Integer 2 = Fließkommazahl</summary>
        EBGetPVDatentyp = 34,
        /// <summary>Einheit und Messart des Messbereichs</summary>
        EBGetMessExpo = 35,
        EBGetMessArt = 36,
        /// <summary>Rücksetzen (Adresse 255 = alle, 4092 = Nodes)</summary>
        Transmitcode_Rücksetzen = 0xF0
    }

    /// <summary>
    /// Aufrufcodes für EBTransmitString (Adresse, Code, Priorität, Text, Länge).
    /// </summary>
    public enum EBTransmitStringFunktion
    {
        /// <summary>Gerätebezeichnung lesen (höchstens 17 Zeichen, Länge zurück)</summary>
        Transmitcode_AnzeigeRückmelden = 1,
        Name = 1,
        READ_IDENTIFICATION = 1,
        /// <summary>Gerätebezeichnung schreiben</summary>
        Transmitcode_AnzeigeSetzen = 2,
        EASY_BUS_WRITE_STRING = 2,
        /// <summary>Baudrate speichern (20 Bytes)</summary>
        BaudrateSpeichern_20Bytes = 3
    }

    /// <summary>
    /// Aufrufcodes zur Kanalkonfiguration für EBTransmit.
    /// </summary>
    public enum Channel_configuration_settings
    {
        /// <summary>Dezimalpunkt setzen: Integer = Stellen</summary>
        DecimalPointEQ = 37
    }

    /// <summary>
    /// Bitnummern (ab 1 gezählt) im Statuswort eines Moduls. Die übrigen Bits sind die von
    /// Lokalisierung.SystemStatus (1, 2 Alarm; 3, 4 Anzeigebereich; 9, 10 Messbereich; 11 Sensor ...);
    /// bei Zählern zeigen die Bereichsbits den End- und Nullwert an.
    /// </summary>
    public enum Systemstatus
    {
        Counter_EQ_0 = 4,
        Display_OFF = 5,
        PC_Control = 6,
        LocalControl = 7,
        ChannelTime_OFF = 8,
        Counter_Reaches_Final_Value = 9,
        Counter_UnterLauf = 10,
        LookMode = 12,
        MeasureMode = 15
    }

    /// <summary>
    /// Startbedingung eines Loggers (0 = stoppen).
    /// </summary>
    public enum LoggerStartCase
    {
        Sofort = 1
    }

    /// <summary>
    /// Zustand eines Loggers, wie ihn TransmitCode_LoggerStateRequest liefert.
    /// </summary>
    public enum LoggerState
    {
        Unset = -1
    }
}
