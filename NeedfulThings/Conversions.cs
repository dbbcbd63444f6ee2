/*
 * Static helpers for timestamp rounding, PT100 resistance and temperature math, a GIA20EB
 * digit-to-temperature table, bit and 16-bit sign conversions, number parsing that tolerates
 * either separator, image scaling and byte/string conversion. Timestamp rounding formats a
 * DateTime as text and parses it back. The helpers stand alone, except that each table entry
 * computes its resistance through CalculatePT100Resistance and the two public image overloads pass
 * into one private scaler. Failures in image scaling and in digit-to-temperature interpolation are
 * written to the event log through ErrorLogging.EventLogging, and a fallback value is returned
 * instead of an exception.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;

namespace NeedfulThings
{
    public static class Conversions
    {
        #region Constant for PT100-Calculation
        /// <summary>
        /// Coefficients of the PT100 model. Resistance at T ≥ 0 °C is 100 + C1·T − C2·T², and below
        /// 0 °C an extra −C3·(T − 100)·T³ term is added. Each is computed in double once, when the
        /// type is initialised, and then converted to decimal.
        /// </summary>
        private static decimal PT100C1 = System.Convert.ToDecimal(3.90802 * System.Math.Pow(10, -1));
        private static decimal PT100C2 = System.Convert.ToDecimal(5.802 * System.Math.Pow(10, -5));
        private static decimal PT100C3 = System.Convert.ToDecimal(4.2735 * System.Math.Pow(10, -10));
        #endregion
        #region Round Date-Time functions
        /// <summary>
        /// Rounds the Millisecond part to 500 MilliSeconds
        /// </summary>
        /// <param name="param_DateTime">Date-Time</param>
        /// <returns>Date-Time with Millisecond part rounded to 500 MilliSeconds</returns>
        public static DateTime RoundTo500MilliSecondsInterval(DateTime param_DateTime)
        {
            // Floors rather than rounds to the half second: 12:00:07.734 becomes 12:00:07.500 and
            // 12:00:07.499 becomes 12:00:07.000.
            string newMilliSeconds = "0000";
            if (param_DateTime.Millisecond >= 500)
                newMilliSeconds = "5000";
            // The fraction text is appended to the whole seconds and the string is parsed back.
            // The result therefore has DateTimeKind.Unspecified whatever the input's Kind, and it
            // relies on DateTime.Parse reading the formatted text under the current culture.
            DateTime dateTimeToReturn = DateTime.Parse(string.Format("{0:yyyy-MM-dd HH:mm:ss}.{1}", param_DateTime, newMilliSeconds));
            return dateTimeToReturn;
        }
        /// <summary>
        /// Rounds the Minute and MilliSeconds part to even Seconds
        /// </summary>
        /// <param name="param_DateTime">Date-Time</param>
        /// <returns>Date-Time with Second part rounded to even Seconds</returns>
        public static DateTime RoundToSecondsInterval(DateTime param_DateTime)
        {
            // Rounds half up on the millisecond: 07.600 s gives 08 and 07.499 s gives 07.
            int seconds = param_DateTime.Second;
            if (param_DateTime.Millisecond >= 500)
                seconds = seconds + 1;
            // Clamping instead of carrying keeps the value inside the same minute, so 12:00:59.700
            // yields 12:00:59 rather than 12:01:00. Date, hour and minute are copied unchanged by
            // the format string.
            if (seconds >= 60)
                seconds = 59;
            string dateTimeString = string.Format("{0:yyyy-MM-dd HH:mm}:{1:00}.0000", param_DateTime, seconds);
            DateTime dateTimeToReturn = DateTime.Parse(dateTimeString);
            return dateTimeToReturn;
        }
        /// <summary>
        /// Rounds the Minute and MilliSeconds part to Five Seconds
        /// </summary>
        /// <param name="param_DateTime">Date-Time</param>
        /// <returns>Date-Time with Second part rounded to Five Seconds</returns>
        public static DateTime RoundToFiveSecondsInterval(DateTime param_DateTime)
        {
            int seconds = param_DateTime.Second;
            if (param_DateTime.Millisecond >= 500)
                seconds = seconds + 1;
            if (seconds >= 60)
                seconds = 59;
            // The second is first rounded to the nearest whole second and clamped at 59, then
            // integer division floors it to a multiple of five. So 14.600 s gives 15, 14.400 s
            // gives 14 and then 10, and 59.700 s is clamped to 59 and becomes 55.
            seconds = 5 * (seconds/5);

            string dateTimeString = string.Format("{0:yyyy-MM-dd HH:mm}:{1:00}.0000", param_DateTime, seconds);
            DateTime dateTimeToReturn = DateTime.Parse(dateTimeString);
            return dateTimeToReturn;
        }
        /// <summary>
        /// Rounds the Second and Milliseconds part to ten seconds
        /// </summary>
        /// <param name="param_DateTime">Date-Time</param>
        /// <returns>Date-Time with Second part rounded to even Seconds</returns>
        public static DateTime RoundTo10SecondsInterval(DateTime param_DateTime)
        {
            // Milliseconds play no part here. Only the units digit of the second decides, rounding
            // half up: 45 s gives 4 + 1 = 5 tens.
            int rest = 0;
            int seconds = param_DateTime.Second;
            if (param_DateTime.Second % 10 >= 5)
                rest = 1;
            seconds = (seconds / 10)+ rest;
            // Six tens would mean 60 seconds, so 55–59 s is held at 5 tens and stays in the same
            // minute: 57 s becomes 50.
            if (seconds >= 6)
                seconds = 5;
            // {1} is a single unpadded digit from 0 to 5 followed by a literal 0, giving seconds
            // 00 to 50.
            string dateTimeString = string.Format("{0:yyyy-MM-dd HH:mm}:{1}0.0000", param_DateTime, seconds);
            DateTime dateTimeToReturn = DateTime.Parse(dateTimeString);
            return dateTimeToReturn;
        }
        /// <summary>
        /// Rounds the Hour and Second part to even Minutes
        /// </summary>
        /// <param name="param_DateTime">Date-Time</param>
        /// <returns>Date-Time with Minute part rounded to even Minutes</returns>
        public static DateTime RoundToMinutesInterval(DateTime param_DateTime)
        {
            // Seconds of 30 or more round the minute up; milliseconds are ignored.
            int minutes = param_DateTime.Minute;
            if (param_DateTime.Second >= 30)
                minutes++;
            // Clamped rather than carried into the next hour: 10:59:45 becomes 10:59:00.
            if (minutes >= 60)
                minutes = 59;
            string dateTimeString = string.Format("{0:yyyy-MM-dd HH}:{1:00}:00.0000", param_DateTime, minutes);
            DateTime dateTimeToReturn = DateTime.Parse(dateTimeString);
            return dateTimeToReturn;
        }
        /// <summary>
        /// Keeps only the tenths digit of the second and drops the rest: 12:00:07.734 becomes
        /// 12:00:07.700. As with the rounding helpers, the trip through text leaves the result with
        /// DateTimeKind.Unspecified.
        /// </summary>
        public static DateTime Make500MilliSecondsInterval(DateTime param_DateTime)
        {
            string newDateTimeString = string.Format("{0:yyyy-MM-dd HH:mm:ss.f}000", param_DateTime);
            DateTime newDateTime = DateTime.Parse(newDateTimeString);
            return newDateTime;
        }
        #endregion
        #region Conversion Method to EASYBus
        /// <summary>
        /// Formatiert von DecimalPointSeperator abhaengige Wert fuer DigitalWert 
        /// auf bestimmten Anzahl an Stellen nach dem DecimalPointSeperator mit anhaengige Nullen auf
        /// </summary>
        /// <param name="ref_str_DigitalValue">auzufueller wert</param>
        /// <param name="param_i16_DecimalPointPosition">Anzahl der Stellen nach dem DecimalPointSeperator</param>
        /// <returns></returns>
        public static string FormatDigitalValueToEASYBus(string ref_str_DigitalValue, short param_i16_DecimalPointPosition)
        {
            string str = ref_str_DigitalValue;
            double testConvert = Convert.ToDouble(str);

            // Without a separator, the separator and the full count of zeros are appended. With a
            // dot as separator, "12" with 2 becomes "12.00", and with 0 it becomes "12." with
            // nothing after the separator.
            if (!str.Contains(SystemInfo.DecimalPointSeperator))
            {
                string str3 = "";
                for (short i = 0; i < param_i16_DecimalPointPosition; i++)
                    str3 += "0";
                str = str + SystemInfo.DecimalPointSeperator + str3;
            }
            else
            {
                string str4 = str;
                // The text is split at the first separator into the integer part (str) and the
                // fraction (str4), and the fraction is padded and rejoined. "3.5" with 3 becomes
                // "3.500", while "3.14159" with 2 stays as it is, because digits are never cut.
                int startIndex = str.IndexOf(SystemInfo.DecimalPointSeperator);
                int num3 = str.Length - startIndex;
                str4 = str.Remove(0, startIndex + 1);
                str = str.Remove(startIndex, num3);
                while (str4.Length < param_i16_DecimalPointPosition)
                    str4 = str4 + "0";
                str = str + SystemInfo.DecimalPointSeperator + str4;
            }
            return str;
        }
        #endregion
        #region private Structs, Classes, ENUMs for GIA20EB Conversion
        // Structure for GIA20EB_PT100Lineariesierung
        public class GIA20EB_PT100Linearisierung
        {
            #region private Structure for PT100Wertepaare
            /// <summary>
            /// One calibration point: a device digit value paired with a temperature, plus two
            /// values derived from that temperature at construction.
            /// </summary>
            public class PT100WertePaare
            {
                #region private members
                private short i16_Digit = 0;
                private short i16_NormWert = 0;
                private double dbl_TemperaturWert = 0;
                private double dbl_WiderstandsWert = 0d;
                #endregion
                #region constructors
                public PT100WertePaare(short param_i16_Digit, double param_dbl_TemperaturWert)
                {
                    i16_Digit = param_i16_Digit;
                    // NormWert is the temperature in twentieths of a degree, so 30.0 °C gives 600
                    // and −200.0 °C gives −4000. Convert.ToInt16 rounds to the nearest integer and
                    // throws outside the short range.
                    i16_NormWert = Convert.ToInt16(param_dbl_TemperaturWert * 20);
                    dbl_TemperaturWert = param_dbl_TemperaturWert;
                    // The lookups below read only Digit, NormWert and TemperaturWert; this
                    // resistance is carried along with each pair.
                    dbl_WiderstandsWert = CalculatePT100Resistance(dbl_TemperaturWert);
                }
                #endregion
                #region Properties
                public short Digit { get { return i16_Digit; } }
                public short NormWert { get { return i16_NormWert; } }
                public double TemperaturWert { get { return dbl_TemperaturWert; } }
                public double WiderstandsWert { get { return dbl_WiderstandsWert; } }
                #endregion
            }
            #endregion
            #region members
            /// <summary>
            /// The calibration table. Both lookups walk it from the start and assume temperatures
            /// and digits both ascend, an order that the sequence of AddWertePaar calls in the
            /// constructor provides.
            /// </summary>
            public PT100WertePaare[] WerteTabelle;
            #endregion
            #region Constructors
            public GIA20EB_PT100Linearisierung()
            {
                // Starts empty so AddWertePaar can grow it. The pairs must stay sorted ascending,
                // because interpolation takes the first entry not below the input as the upper
                // neighbour.
                WerteTabelle = new PT100WertePaare[0];
                // Die Wertepaare aus Tabelle gemaess Dokument PT100Linearisierung_20k.XLS
                AddWertePaar(-4615, -200.0);
                AddWertePaar(-3889, -170.0);
                AddWertePaar(-3085, -136.0);
                AddWertePaar(-2273, -101.0);
                AddWertePaar(-1453, -65.0);
                AddWertePaar(-644, -29.0);
                AddWertePaar(0, 0.0);
                AddWertePaar(662, 30.0);
                AddWertePaar(1426, 65.0);
                AddWertePaar(2181, 100.0);
                AddWertePaar(2929, 135.0);
                AddWertePaar(3669, 170.0);
                AddWertePaar(4401, 205.0);
                AddWertePaar(5637, 265.0);
                AddWertePaar(7049, 335.0);
                AddWertePaar(8526, 410.0);
                AddWertePaar(10022, 488.0);
                AddWertePaar(11571, 571.0);
                AddWertePaar(13000, 650.0);
                AddWertePaar(13146, 658.0);
                AddWertePaar(14757, 750.0);
                AddWertePaar(16446, 850.0);
            }
            #endregion
            #region public Methods
            public void AddWertePaar(short param_i16_Digit, double param_dbl_TemperaturWert)
            {
                // Array.Resize copies the whole array into a new one of length + 1 on every call,
                // so construction rebuilds it 22 times. A new pair must be added in its sorted
                // position or both lookups pick wrong neighbours.
                int currentSize = this.WerteTabelle.Length;
                Array.Resize(ref WerteTabelle, currentSize + 1);
                WerteTabelle[currentSize] = new PT100WertePaare(param_i16_Digit, param_dbl_TemperaturWert);
            }
            /// <summary>
            /// berechnet aus der Temperatur im Bereich -200°C bis +850°C den Digitalwert
            /// </summary>
            /// <param name="param_dbl_TemperaturWert"></param>
            /// <returns></returns>
            public int GetDigitValueFromTemperature(double param_dbl_TemperaturWert)
            {
                // An exact temperature match returns that entry's digit unchanged; otherwise the
                // digit is interpolated linearly between the two neighbouring entries.
                decimal decDigitValueToReturn = -99999;
                bool bFound = false;
                int T1 = 0;
                int T2 = 0;
                foreach (PT100WertePaare PT100_WertePaar in WerteTabelle)
                {
                    if (PT100_WertePaar.TemperaturWert == param_dbl_TemperaturWert)
                    {
                        decDigitValueToReturn = PT100_WertePaar.Digit;
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    // T1 counts the entries below the input. At the first entry not below it, T2
                    // becomes that index and T1 the one before. For 50.0 °C eight entries lie
                    // below, so T2 = 8 (65 °C) and T1 = 7 (30 °C).
                    foreach (PT100WertePaare PT100_WertePaar in WerteTabelle)
                    {
                        if (PT100_WertePaar.TemperaturWert < param_dbl_TemperaturWert)
                        {
                            T1++;
                        }
                        else
                        {
                            T2 = T1;
                            T1--;
                            break;
                        }
                    }
                    #region Formel nach Dokument PT100Linearisierung_20k.xls
                    // Both neighbours must exist, so the input has to lie strictly between the
                    // first and last table temperatures (−200 and 850 °C). Otherwise T1 or T2
                    // points outside the array and the indexing throws, and this method has no
                    // catch.
                    decimal decD2DigitMinusD1Digit = Convert.ToDecimal(WerteTabelle[T2].Digit - WerteTabelle[T1].Digit);
                    decimal decD2NormWertMinusD1NormWert = Convert.ToDecimal(WerteTabelle[T2].NormWert - WerteTabelle[T1].NormWert);
                    decimal decDigitValueToNormValue = Convert.ToDecimal(param_dbl_TemperaturWert * 20) - WerteTabelle[T1].NormWert;
                    // Worked for 50.0 °C: digit span 1426 − 662 = 764, norm span 1300 − 600 = 700
                    // and offset 1000 − 600 = 400, so 764 / 700 × 400 + 662 ≈ 1098.57, returned as
                    // 1099.
                    decimal decDigitValue = (decD2DigitMinusD1Digit / decD2NormWertMinusD1NormWert) * decDigitValueToNormValue + WerteTabelle[T1].Digit;
                    decDigitValueToReturn = decDigitValue;
                    #endregion
                }
                // Math.Round on decimal rounds an exact .5 to the even integer.
                return Convert.ToInt32(Math.Round(decDigitValueToReturn,0));
            }
            public double GetTemperatureFromDigitValue(int param_i32_DigitValue)
            {
                // Mirrors GetDigitValueFromTemperature with the roles swapped. An exact digit
                // match returns the table temperature; otherwise NormWert is interpolated from the
                // digit and multiplied by 0.05 to get degrees.
                decimal decTemperatureValueToReturn = -99999;
                bool bFound = false;
                int T1 = 0;
                int T2 = 0;
                foreach (PT100WertePaare PT100_WertePaar in WerteTabelle)
                {
                    if (PT100_WertePaar.Digit == param_i32_DigitValue)
                    {
                        decTemperatureValueToReturn = Convert.ToDecimal(PT100_WertePaar.TemperaturWert);
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    // Same neighbour search as above, on Digit: for 1099 eight entries lie below,
                    // so T1 = 7 (digit 662) and T2 = 8 (digit 1426).
                    foreach (PT100WertePaare PT100_WertePaar in WerteTabelle)
                    {
                        if (PT100_WertePaar.Digit < param_i32_DigitValue)
                        {
                            T1++;
                        }
                        else
                        {
                            T2 = T1;
                            T1--;
                            break;
                        }
                    }
                    #region Formel nach Dokument PT100Linearisierung_20k.xls
                    // A digit outside the table makes the indexing throw. The exception is logged
                    // and the method returns the initial −99999 instead of throwing.
                    try
                    {
                        decimal decD2DigitMinusD1Digit = Convert.ToDecimal(WerteTabelle[T2].Digit - WerteTabelle[T1].Digit);
                        decimal decD2NormWertMinusD1NormWert = Convert.ToDecimal(WerteTabelle[T2].NormWert - WerteTabelle[T1].NormWert);
                        decimal decDigitValueToNormValue = (param_i32_DigitValue - WerteTabelle[T1].Digit);
                        // Worked for 1099: 700 / 764 × (1099 − 662) + 600 ≈ 1000.39 in NormWert,
                        // and × 0.05 gives 50.020 °C after rounding to three places.
                        decimal decDigitValue = (decD2NormWertMinusD1NormWert / decD2DigitMinusD1Digit) * decDigitValueToNormValue + WerteTabelle[T1].NormWert;
                        decTemperatureValueToReturn = decDigitValue * Convert.ToDecimal(0.05);
                    }
                    catch (Exception exc)
                    {
                        // Frame 0 of a StackTrace created here is this method itself. Its line
                        // number reads 0 when no debug symbols are available.
                        System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace(true);
                        string LoggingDescriptionString = "Function: " + StackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + StackTrace.GetFrame(0).GetFileLineNumber();
                        ErrorLogging.EventLogging.WriteEventLog(LoggingDescriptionString + " failed...\n",
                                                                    System.Reflection.Assembly.GetExecutingAssembly(),
                                                                    exc, System.Diagnostics.EventLogEntryType.Error);
                    }
                    #endregion
                }
                return Math.Round(Convert.ToDouble(decTemperatureValueToReturn),3);
            }
            #endregion
        }
        #endregion
        #region Bit operations with ENUM
        /// <summary>
        /// Bit0 is 0, and every other member BitN holds 1 shifted left by N − 1, counting A to F as
        /// 10 to 15: Bit2 = 2, BitA = 512, BitF = 16384. This is the same 1-based numbering as the
        /// ushort IsBitSet.
        /// </summary>
        public enum BIT
        {
            Bit0 = 0,
            Bit1 = 1,
            Bit2 = 1 << 1,
            Bit3 = 1 << 2,
            Bit4 = 1 << 3,
            Bit5 = 1 << 4,
            Bit6 = 1 << 5,
            Bit7 = 1 << 6,
            Bit8 = 1 << 7,
            Bit9 = 1 << 8,
            BitA = 1 << 9,
            BitB = 1 << 10,
            BitC = 1 << 11,
            BitD = 1 << 12,
            BitE = 1 << 13,
            BitF = 1 << 14
        }
        /// <summary>
        /// Testet ob ein Bit (0-15) im Value gesetzt ist
        /// </summary>
        /// <param name="param_i32_Value">Eine Folge von Bits</param>
        /// <param name="param_i16_BitNumber">Nummer des Bits (0-31)</param>
        /// <returns>false = Bit ist nicht gesetzt; true = Bit ist gesetzt</returns>
        public static bool IsBitSet(int param_i32_Value, short param_i16_BitNumber)
        {
            // Bit numbers count from 0 here: IsBitSet(0x0A, (short)1) tests mask 2 and returns
            // true. A plain integer literal as the second argument binds to this overload rather
            // than the ushort one, because C# prefers the signed target.
            int n = new int();
            n = 0;
            n |= 1;
            n <<= param_i16_BitNumber;
            if ((param_i32_Value & n) > 0) return true;
            return false;
        }
        /// <summary>
        /// Testet ob ein Bit (0-15) im Value gesetzt ist
        /// </summary>
        /// <param name="param_i32_Value">Eine Folge von Bits</param>
        /// <param name="param_ui16_BitNumber">Nummer des Bits (1-16)</param>
        /// <returns>false = Bit ist nicht gesetzt; true = Bit ist gesetzt</returns>
        public static bool IsBitSet(int param_i32_Value, ushort param_ui16_BitNumber)
        {
            int n = new int();
            n = 0;
            n |= 1;
            // Bit numbers count from 1 here, so IsBitSet(0x0A, (ushort)2) also tests mask 2. A bit
            // number of 0 gives a shift of −1, which C# masks to 31, so the mask is negative and
            // the result is always false.
            n <<= param_ui16_BitNumber - 1;
            if ((param_i32_Value & n) > 0) return true;
            return false;
        }
        /// <summary>
        /// Konvertiert int auf ENUM
        /// </summary>
        /// <typeparam name="TypeOfEnum"></typeparam>
        /// <param name="Number"></param>
        /// <returns></returns>
        public static TypeOfEnum NumToEnum<TypeOfEnum>(int Number)
        {
            // Enum.ToObject accepts any number, defined or not: NumToEnum<BIT>(3) returns a BIT
            // holding 3, which matches no named member.
            return (TypeOfEnum)Enum.ToObject(typeof(TypeOfEnum), Number);
        }
        /// <summary>
        /// Konvertiert UInt16 auf Int16
        /// </summary>
        /// <param name="param_UInt16">der zu konvertierende UInt16 Wert</param>
        /// <returns>Short</returns>
        public static short ConvertFromUInt16(UInt16 param_UInt16)
        {
            int tmp = param_UInt16;
            // Reads the 16 bits as two's complement: when bit 15 (32768) is set, the value is
            // moved down by 65536, so 65535 becomes −1 and 32768 becomes −32768.
            if ((tmp & 32768) == 32768)
            {
                tmp = (65536) - tmp;
                tmp = (-1) * tmp;
            }
            return (short)tmp;
        }
        /// <summary>
        /// Konvertiert Int16 auf Uint16
        /// </summary>
        /// <param name="param_Int16">der zu konvertierende Int16 Wert</param>
        /// <returns>UInt16</returns>
        public static UInt16 ConvertFromInt16(short param_Int16)
        {
            int tmp = param_Int16;
            // The inverse of ConvertFromUInt16: negatives are moved up by 65536, so −1 becomes
            // 65535 and −32768 becomes 32768.
            if (tmp < 0)
            {
                tmp = (65536) + tmp;
            }
            return (ushort)tmp;
        }
        /// <summary>
        /// Konvertiert den uebergebenen String in einen Double Value.
        /// Dabei wird fuer das gesetzte Dezimaltrennzeichen die Konvertierung vorgenommen.
        /// Wenn die Konvertierung fehlschlaegt wird versucht, mit Komma- und PunktTrennzeichen 
        /// die Konvertierung vorzunehmen.
        /// </summary>
        /// <param name="param_Value">Zu konvertierender String</param>
        /// <returns>Rueckgabewert - Double</returns>
        public static double ConvertStringToDouble(string str_param_Value)
        {
            double dblValueToReturn = 0;
            // falls in Country/Language das Dezimal keine Komma (,) ist dann Komma Punkt ersetzen
            if (SystemInfo.DecimalPointSeperator == ".")
                str_param_Value = str_param_Value.Replace(",", ".");
            try
            {
                dblValueToReturn = Convert.ToDouble(str_param_Value);
            }
            catch
            {
                // neuer Versuch mit anderen Komma-Trennzeichen
                try
                {
                    // The retry swaps separators. If any dot is present, all dots become commas;
                    // otherwise all commas become dots. The text is then parsed once more.
                    if (str_param_Value.Contains("."))
                        str_param_Value = str_param_Value.Replace(".",",");
                    else
                        str_param_Value = str_param_Value.Replace(",",".");
                    dblValueToReturn = Convert.ToDouble(str_param_Value);
                }
                catch (Exception exc)
                {
                    // The message carries the text after the swap, not the caller's original, and
                    // the second parse failure is kept as the inner exception.
                    throw new Exception("Converting string to double can not be done!\n" +
                                        "Value:" + str_param_Value, exc);
                }
            }
            return dblValueToReturn;
        }
        #endregion
        #region Conversion PT100 <==> Temperature
        public static double CalculatePT100Temperature(double param_dbl_Resistance)
        {
            decimal decValueToReturn = Convert.ToDecimal(-9999.99);
            // From 100 Ω up, the quadratic branch of CalculatePT100Resistance is solved for T,
            // taking the smaller root C1/(2·C2) − √(C1²/(4·C2²) − (R − 100)/C2). For example,
            // 138.5 Ω gives back 100 °C.
            if (param_dbl_Resistance >= 100)
            {
                decimal PT100C1_DividedBy2C2 = PT100C1 / (2 * PT100C2);
                decimal PT100C1SquarredDividedBy4C2Squarred = Convert.ToDecimal(Math.Pow(Convert.ToDouble(PT100C1), 2) / (4 * Math.Pow(Convert.ToDouble(PT100C2), 2)));
                decimal InSquareBrackets = Convert.ToDecimal(Convert.ToDecimal(param_dbl_Resistance-100) / (PT100C2));
                // If the term under the root turns negative, Math.Sqrt returns NaN and
                // Convert.ToDecimal throws an OverflowException, which this method does not catch.
                decValueToReturn = PT100C1_DividedBy2C2 - Convert.ToDecimal(Math.Sqrt(Convert.ToDouble(PT100C1SquarredDividedBy4C2Squarred - InSquareBrackets)));
            }
            else
            {
                // Below 100 Ω a fifth-order polynomial in R is evaluated instead, with each term
                // converted to decimal before summing.
                decValueToReturn = Convert.ToDecimal(1.597 * Math.Pow(10, -10) * Math.Pow(param_dbl_Resistance, 5)) 
                                 - Convert.ToDecimal(2.951 * Math.Pow(10, -8) * Math.Pow(param_dbl_Resistance, 4))
                                 - Convert.ToDecimal(4.784 * Math.Pow(10, -6) * Math.Pow(param_dbl_Resistance, 3))
                                 + Convert.ToDecimal(2.613 * Math.Pow(10, -3) * Math.Pow(param_dbl_Resistance, 2))
                                 + Convert.ToDecimal(2.219) * Convert.ToDecimal(param_dbl_Resistance)
                                 - Convert.ToDecimal(241.9);
            }
            // Rounded to three decimals, with an exact .5 going to the even digit.
            return Convert.ToDouble(Math.Round(decValueToReturn,3));
        }
        public static double CalculatePT100Resistance(double param_dbl_Temperature)
        {
            decimal decValueToReturn = Convert.ToDecimal(-9999.99);
            // From 0 °C up: R = 100 + C1·T − C2·T², so 100 °C gives 100 + 39.0802 − 0.5802 =
            // 138.50 Ω.
            if (param_dbl_Temperature >= 0)
            {
                decValueToReturn = ((-1) * PT100C2 * Convert.ToDecimal(Math.Pow(param_dbl_Temperature, 2)))
                                  + (PT100C1 * Convert.ToDecimal(param_dbl_Temperature)) 
                                  + (100);
            }
            else
            {
                // Below 0 °C the same quadratic gets the extra term −C3·(T − 100)·T³.
                decValueToReturn = ((-1) * PT100C3 * ((Convert.ToDecimal(param_dbl_Temperature)-100) * Convert.ToDecimal(Math.Pow(param_dbl_Temperature, 3))))
                                  - (PT100C2 * Convert.ToDecimal(Math.Pow(param_dbl_Temperature, 2))) 
                                  + (PT100C1 * Convert.ToDecimal(param_dbl_Temperature)) 
                                  + (100);
            }
            return Convert.ToDouble(Math.Round(decValueToReturn,2));
        }
        #endregion
        #region Image Operations
        /// <summary>
        /// Skalliert ein Image auf die angegebenen Hoehe (proportional zur Hoehe).
        /// </summary>
        /// <param name="param_ImageIncoming">eingehendes Image-Object</param>
        /// <param name="param_i32_Height">die Hoehe auf die skalliert werden soll</param>
        /// <returns>skalliertest Image</returns>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image param_ImageIncoming, int param_i32_Height)
        {
            try
            {
                // One factor taken from the requested height is applied to both axes, keeping the
                // aspect ratio. A 200×100 image asked for height 50 gets factor 0.5 and becomes
                // 100×50.
                double intScalingFactor = System.Convert.ToDouble(param_i32_Height)/param_ImageIncoming.Height;
                return ResizeImage(param_ImageIncoming, intScalingFactor, intScalingFactor);
            }
            catch (System.Exception exc)
            {
                System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace(true);
                string LoggingDescriptionString = "Function: " + StackTrace.GetFrame(0).GetMethod().ToString() +
                                                  "in File: " + StackTrace.GetFrame(0).GetFileName() +
                                                  " in Line: " + StackTrace.GetFrame(0).GetFileLineNumber();
                ErrorLogging.EventLogging.WriteEventLog(LoggingDescriptionString + " failed...\n",
                                                            System.Reflection.Assembly.GetExecutingAssembly(),
                                                            exc, System.Diagnostics.EventLogEntryType.Error);
            }
            // After any logged failure the incoming object itself is returned unscaled, so a null
            // image comes back as null.
            return param_ImageIncoming;
        }
        /// <summary>
        /// Skalliert ein Image auf die angegebenen Hoehe und Breite.
        /// </summary>
        /// <param name="param_ImageIncoming">The param_ image incoming.</param>
        /// <param name="param_i32_Height">The param_i32_ height.</param>
        /// <param name="param_i32_Width">The param_i32_ width.</param>
        /// <returns>skalliertest Image</returns>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image param_ImageIncoming, int param_i32_Height, int param_i32_Width)
        {
            try
            {
                // Height comes before width in this signature, while the Bitmap constructor takes
                // width first. Callers must keep that order.
                double intScalingFactorHeight = System.Convert.ToDouble(param_i32_Height) / param_ImageIncoming.Height;
                double intScalingFactorWidth = System.Convert.ToDouble(param_i32_Width) / param_ImageIncoming.Width;
                return ResizeImage(param_ImageIncoming, intScalingFactorHeight, intScalingFactorWidth);
            }
            catch (System.Exception exc)
            {
                System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace(true);
                string LoggingDescriptionString = "Function: " + StackTrace.GetFrame(0).GetMethod().ToString() +
                                                  "in File: " + StackTrace.GetFrame(0).GetFileName() +
                                                  " in Line: " + StackTrace.GetFrame(0).GetFileLineNumber();
                ErrorLogging.EventLogging.WriteEventLog(LoggingDescriptionString + " failed...\n",
                                                            System.Reflection.Assembly.GetExecutingAssembly(),
                                                            exc, System.Diagnostics.EventLogEntryType.Error);
            }
            return param_ImageIncoming;
        }
        /// <summary>
        /// Skalliert ein Image auf die angegebenen Hoehe und Breite.
        /// </summary>
        /// <param name="param_ImageIncoming"></param>
        /// <param name="param_dbl_ScalingFactorHeight"></param>
        /// <param name="param_dbl_ScalingFactorWidth"></param>
        /// <returns>skalliertest Image</returns>
        private static System.Drawing.Image ResizeImage(System.Drawing.Image param_ImageIncoming, double param_dbl_ScalingFactorHeight, double param_dbl_ScalingFactorWidth)
        {
            try
            {
                // Convert.ToInt32 rounds an exact .5 to even, so a height of 101 scaled by 0.5
                // becomes 50.
                int newHeight = System.Convert.ToInt32(param_ImageIncoming.Height * param_dbl_ScalingFactorHeight);
                int newWidth = System.Convert.ToInt32(param_ImageIncoming.Width * param_dbl_ScalingFactorWidth);

                // The Bitmap constructor draws the source into a new image of the given size. The
                // input is not disposed, so the caller owns both images. A zero size throws and
                // ends in the logged fallback below.
                return new System.Drawing.Bitmap(param_ImageIncoming, newWidth, newHeight);
            }
            catch (System.Exception exc)
            {
                System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace(true);
                string LoggingDescriptionString = "Function: " + StackTrace.GetFrame(0).GetMethod().ToString() +
                                                  "in File: " + StackTrace.GetFrame(0).GetFileName() +
                                                  " in Line: " + StackTrace.GetFrame(0).GetFileLineNumber();
                ErrorLogging.EventLogging.WriteEventLog(LoggingDescriptionString + " failed...\n",
                                                            System.Reflection.Assembly.GetExecutingAssembly(),
                                                            exc, System.Diagnostics.EventLogEntryType.Error);
            }
            return param_ImageIncoming;
        }
        #endregion
        #region ASCII Efun Conversions
        /// <summary>
        /// ASCII bytes to string extraction 
        /// </summary>
        /// <param name="param_Byte">ASCII Bytes</param>
        /// <returns>Returns a string composed from from an ASCII Byte array</returns>
        public static string GetStringFromASCIIBytes(byte[] param_Byte)
        {
            // Decodes as UTF-8, then removes every NUL character wherever it sits: {0x41, 0x42,
            // 0x00, 0x00} gives "AB".
            string worker = Encoding.UTF8.GetString(param_Byte, 0, param_Byte.Length);
            return worker.Replace("\0", "");
        }
        /// <summary>
        /// ASCII 16bit value to string extraction 
        /// </summary>
        /// <param name="param_i16_ASCIIBytes">ASCII Bytes</param>
        /// <returns>Returns a string composed from from an ASCII 16bit value</returns>
        public static string GetStringFromASCIIValue(short param_i16_ASCIIBytes)
        {
            // 2 bytes aufnehmen
            byte[] Worker = new byte[2];
            // das hoeherwertige bit abschneiden 0000 0001 = 255
            Worker[0] = (byte)(param_i16_ASCIIBytes & 0xff);
            // das niederwerteige bit abschneiden 1111 1111 0000 0000 = 65280 also rechtsbuendig
            Worker[1] = (byte)((param_i16_ASCIIBytes & 0xff00) >> 8);
            // Byte 0 is the low byte, so 0x4241 yields "AB", and a zero high byte vanishes with
            // the NUL removal.
            return Conversions.GetStringFromASCIIBytes(Worker);
        }
        /// <summary>
        /// ASCII 16bit value to string extraction 
        /// </summary>
        /// <param name="param_i32_ASCIIBytes">ASCII Bytes</param>
        /// <returns>Returns a string composed from from an ASCII 32bit value</returns>
        public static string GetStringFromASCIIValue(int param_i32_ASCIIBytes)
        {
            // 4 bytes aufnehmen
            byte[] Worker = new byte[4];
            // das hoeherwertige bit abschneiden 0000 0001 = 255
            Worker[0] = (byte)(param_i32_ASCIIBytes & 0xff);
            // das niederwerteige langsam voranschreitend bit abschneiden 1111 1111 0000 0000 = 65280 also rechtsbuendig
            Worker[1] = (byte)((param_i32_ASCIIBytes & 0xff00) >> 8);
            // 0xff000000 is a uint constant, so this masking happens in long arithmetic and still
            // keeps the top byte when the value is negative. For example, 0x00434241 yields "ABC".
            Worker[2] = (byte)((param_i32_ASCIIBytes & 0xff0000) >> 16);
            Worker[3] = (byte)((param_i32_ASCIIBytes & 0xff000000) >> 24);
            return Conversions.GetStringFromASCIIBytes(Worker);
        }
        /// <summary>
        /// String to ASCII string conversion
        /// </summary>
        /// <param name="param_str_TextToConvert">The 8-bit unsigned integer.</param>
        /// <returns>Returns string as ASCII string</returns>
        public static byte[] GetASCIIByteFromString(string param_str_TextToConvert)
        {
            // Null and empty text both give a two-byte array of zeros, which
            // GetStringFromASCIIBytes turns back into an empty string.
            if (param_str_TextToConvert != null && param_str_TextToConvert != String.Empty)
            {
                // Encoding.ASCII writes one byte per character and replaces any character above
                // 127 with '?'.
                byte[] utf8Bytes = System.Text.Encoding.ASCII.GetBytes(param_str_TextToConvert);
                return utf8Bytes;
            }
            byte[] TextAsBytes = new Byte[2];
            return TextAsBytes;
        }
        #endregion
    }
}
