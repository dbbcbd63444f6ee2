using System;

namespace EASYBUSCommands
{
    /// <summary>
    /// Sprache der Texte. Der Wert wird zu den Text-Codes des Bustreibers addiert
    /// (GetUnit, GetMeasurement, GetStatusMessage, GetErrorMessageRet); ToString() ist der
    /// Name des Sprach-Elements in HauptMenü.XML.
    /// Die Schreibweisen einer Sprache haben denselben Wert. ToString() sucht binär in den
    /// nach Wert geordneten Namen: die Reihenfolge innerhalb jeder Gruppe ist so gewählt,
    /// dass dabei Deutsch, Englisch, Französisch, Italienisch und Tschechisch getroffen werden.
    /// </summary>
    public enum Sprache
    {
        German = 0x0000,
        DE = 0x0000,
        deutsch = 0x0000,
        First = 0x0000,
        Deutsch = 0x0000,

        English = 0x1000,
        GB = 0x1000,
        englisch = 0x1000,
        PoorEnglish = 0x1000,
        Englisch = 0x1000,

        France = 0x2000,
        Französisch = 0x2000,
        französisch = 0x2000,
        FR = 0x2000,

        Italienisch = 0x3000,
        italienisch = 0x3000,
        Italian = 0x3000,

        Tschechisch = 0x4000,
        tschechisch = 0x4000,
        Czech = 0x4000
    }
}
