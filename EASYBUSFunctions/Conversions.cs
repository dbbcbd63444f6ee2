using System;
using Einheiten = Lokalisierung.Lokalisierung.Einheiten;
using Messarten = Lokalisierung.Lokalisierung.Messarten;

namespace EASYBUSFunctions
{
    /// <summary>
    /// Umwandlungen für die Anzeige der Module: ID-Nummer, Messwert und Bildschlüssel der Baumansicht
    /// ("?" = kein Bild).
    /// </summary>
    public static class Conversions
    {
        /// <summary>
        /// ID-Nummer als acht Hex-Ziffern mit einem Leerzeichen nach der dritten, z.B. -23 gibt "fff fffe9".
        /// </summary>
        public static string GetIDNumberAsString(int param_i32_IDNumber)
        {
            return param_i32_IDNumber.ToString("x8").Insert(3, " ");
        }

        /// <summary>
        /// Umkehrung von GetIDNumberAsString; ein Text ohne ID-Nummer (z.B. der eines Modul-Tags
        /// beim Aktivieren einer Modulansicht) ergibt 0.
        /// </summary>
        public static int GetIDNumberFromString(string param_str_IDNumber)
        {
            int i32_IDNumber;
            int.TryParse(param_str_IDNumber.Replace(" ", ""), System.Globalization.NumberStyles.HexNumber, null, out i32_IDNumber);
            return i32_IDNumber;
        }

        /// <summary>
        /// Messwert mit der Zahl der Nachkommastellen der Anzeige.
        /// </summary>
        public static string GetMeasuringValueAsString(double param_dbl_Value, short param_i16_DecimalPointPosition)
        {
            return param_dbl_Value.ToString("F" + param_i16_DecimalPointPosition.ToString());
        }

        /// <summary>
        /// Die ID-Nummer param_i16_Offset Stellen vor dieser (Module mit steigenden ID-Nummern je Kanal).
        /// </summary>
        public static int GetPreviousIDNumber(int param_i32_IDNumber, short param_i16_Offset)
        {
            return param_i32_IDNumber - param_i16_Offset;
        }

        /// <summary>
        /// Bildschlüssel nach dem Modultyp in den Bits 20..27 der ID-Nummer (wie
        /// Lokalisierung.Images.IconVonModulTyp; 0x5800000 ist eine Node).
        /// </summary>
        public static string GetImageKeyFromIDNumber(int param_i32_IDNumber)
        {
            switch (param_i32_IDNumber & 0xFF00000)
            {
                case 0x0000000:
                case 0x0200000:
                case 0x1200000:
                case 0x7700000:
                    return "T";
                case 0x2000000:
                case 0x2100000:
                case 0x2200000:
                case 0x3000000:
                    return "F";
                case 0x2300000:
                case 0x2500000:
                case 0x5200000:
                    return "TF";
                case 0x5800000:
                    return "EB3000";
                default:
                    return "?";
            }
        }

        /// <summary>
        /// Bildschlüssel eines Kanals: bei Feuchte/Temperatur-Modulen Kanal 1 "T", Kanal 2 "F", sonst "?".
        /// </summary>
        public static string GetImageKeyFromIDNumber(int param_i32_IDNumber, short param_i16_ChannelNumber)
        {
            if (GetImageKeyFromIDNumber(param_i32_IDNumber) == "TF")
            {
                if (param_i16_ChannelNumber == 1) return "T";
                if (param_i16_ChannelNumber == 2) return "F";
            }
            return "?";
        }

        /// <summary>
        /// Bildschlüssel nach dem Einheitencode (Codes wie Lokalisierung.Einheiten).
        /// </summary>
        public static string GetImageKeyFromUnitCode(short param_i16_UnitCode)
        {
            switch ((Einheiten._enum)param_i16_UnitCode)
            {
                case Einheiten._enum.Celsius:
                case Einheiten._enum.Fahrenheit:
                case Einheiten._enum.Kelvin:
                    return "T";
                case Einheiten._enum.RelativeLuftfeuchtigkeitInProzent:
                    return "F";
                case Einheiten._enum.Bar:
                case Einheiten._enum.mbar:
                case Einheiten._enum.Pascal:
                case Einheiten._enum.HektoPascal:
                case Einheiten._enum.KiloPascal:
                case Einheiten._enum.MegaPascal:
                    return "D";
                case Einheiten._enum.Ampere:
                case Einheiten._enum.MilliAmpere:
                case Einheiten._enum.Volt:
                    return "NORMSIGNAL";
                case Einheiten._enum.MilliVolt:
                case Einheiten._enum.pH:
                case Einheiten._enum.rH:
                case Einheiten._enum.MicroSiemensProCentimeter:
                case Einheiten._enum.MilliSiemensProCentimeter:
                    return "REDOX";
                default:
                    return "?";
            }
        }

        /// <summary>
        /// Bildschlüssel nach dem Messartcode (Codes wie Lokalisierung.Messarten).
        /// </summary>
        public static string GetImageKeyFromMeasuringKind(short param_i16_MeasuringKind)
        {
            switch ((Messarten._enum)param_i16_MeasuringKind)
            {
                case Messarten._enum.Temperatur:
                case Messarten._enum.DifferenzTemperatur:
                    return "T";
                case Messarten._enum.RelativeLuftfeuchtigkeit:
                case Messarten._enum.AbsoluteFeuchte:
                    return "F";
                case Messarten._enum.AbsolutDruck:
                case Messarten._enum.RelativDruck:
                case Messarten._enum.DifferenzDruck:
                    return "D";
                case Messarten._enum.Strom:
                case Messarten._enum.Spannung:
                    return "NORMSIGNAL";
                case Messarten._enum.pHWert:
                case Messarten._enum.RedoxPotential:
                case Messarten._enum.Leitfähigkeit:
                    return "REDOX";
                default:
                    return "?";
            }
        }

        /// <summary>
        /// 16-Bit-Wert als Hex-Zahl, z.B. 255 gibt "FF".
        /// </summary>
        public static string ConvertDecimalToHexNumber(Int16 param_i16_Value)
        {
            return ((UInt16)param_i16_Value).ToString("X");
        }

        /// <summary>
        /// Hex-Zahl als Wert, z.B. "FF" gibt 255.
        /// </summary>
        public static Int32 ConvertHexToDecimalNumber(string param_str_HexNumber)
        {
            return Convert.ToInt32(param_str_HexNumber, 16);
        }

        /// <summary>
        /// Siehe NeedfulThings.Conversions.ConvertFromInt16.
        /// </summary>
        public static UInt16 ConvertFromInt16(short param_Int16)
        {
            return NeedfulThings.Conversions.ConvertFromInt16(param_Int16);
        }

        /// <summary>
        /// Siehe NeedfulThings.Conversions.ConvertFromUInt16.
        /// </summary>
        public static short ConvertFromUInt16(UInt16 param_UInt16)
        {
            return NeedfulThings.Conversions.ConvertFromUInt16(param_UInt16);
        }
    }
}
