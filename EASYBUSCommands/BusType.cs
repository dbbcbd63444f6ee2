using System;

namespace EASYBUSCommands
{
    /// <summary>
    /// Art des Busses, an dem ein Modul hängt. Die Schreibweisen eines Busses haben denselben Wert:
    /// das EASYBus-Modul direkt am Port (EASYBUS ... DBusDirect) und der RF1-Funksensor
    /// (RF1, RFID, Humidity). Beim Speichern der Baumansicht ist ToString() der Eintrag "BusType";
    /// für den RF1-Funksensor trifft die binäre Namenssuche "RF1" (siehe Sprache).
    /// </summary>
    public enum BusType
    {
        EASYBUS = 0,
        EASYbus = 0,
        EASY_BUS = 0,
        EASYBUS_SERIAL = 0,
        Standard_BUS = 0,
        EASYBusAddressed = 0,
        DBusDirect = 0,

        EASYBusNonAddressed = 1,
        DBusViaProdDBus = 2,
        DBusViaOneWire = 3,
        BUS_S_20_M = 4,
        EVALUATION_BUS = 5,
        GMH = 6,
        Modbus = 7,
        NTLogg = 8,

        RFID = 9,
        RF1 = 9,
        Humidity = 9,

        UnKnown = 10
    }

    /// <summary>
    /// Busarten der EASYBus-Module, als Werte von BusType.
    /// </summary>
    public static class BusArt
    {
        /// <summary>Adressiertes EASYBus-Modul</summary>
        public const BusType EBS_BUSART_V4 = BusType.EASYBusAddressed;
        /// <summary>Kanal an einer Node (nicht adressiert)</summary>
        public const BusType EBS_BUSART_V3 = BusType.EASYBusNonAddressed;
    }

    /// <summary>
    /// Pegelwandler (Konvertertyp), wie er EBOpenCom übergeben wird.
    /// </summary>
    public enum Pegelwandler
    {
        RS232PegelwandlerV24_TTL = 0,
        ElectronicUni = 1,
        EB_2000 = 2,
        BUS_W = 3,
        BUS_DAG = 4,
        BUS_UNIV = 5,
        BUS_DAG2B0 = 6,
        ElectronicForKonstantstromquelle = 7,
        GMH50 = 7,
        GMH = 8,
        Pegelwandler_Active_Direkt = 8,
        Pegelwandler_TLogg = 9,
        Pegelwandler_Active_Reserve = 10,
        AutomatskCOnverter = 11,
        Welvetor_RF1 = 12
    }

    /// <summary>
    /// Ergebnis beim Start der Datenerfassung im Hintergrund.
    /// </summary>
    public enum Programmfehler
    {
        EBUSErr_NoError = 0,
        EBUSErr_PortParameter = -1,
        EBUSErr_PowerType = -2,
        EBUSErr_invalidAddress = -3
    }
}
