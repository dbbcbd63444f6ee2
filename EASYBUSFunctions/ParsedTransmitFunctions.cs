using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using EASYBUSCommands;
using NeedfulThings;
using ErrorLogging;

namespace EASYBUSFunctions
{
    /// <summary>
    /// Holds no state of its own; all state lives in the cl_sub_Commando instances the parameter
    /// objects create, and through them in each command's cl_Result, so two parameter objects never
    /// share results even when they address the same device.
    /// </summary>
    public static class ParsedTransmitFunctions
    {
        #region Definition der Resultate

        /// <summary>
        /// Klasse zum Speichern des Ergebnisses einer Transmitfunktion
        /// </summary>
        [Serializable()]
        public class cl_sub_Result : ISerializable
        {
            /// <summary>
            /// Starts a result in the not-executed state with the sentinels -22222 and
            /// -999999.999999. The parameter classes' Value getters return the same sentinels while
            /// no successful read has run. ErrorCode goes through its property here, but 0 is not
            /// negative, so no message box appears.
            /// </summary>
            public cl_sub_Result()
            {
                ErrorCode = 0;
                IntegerValue = -22222;
                FloatValue = -999999.999999;
                Priority = 0;
                WasExecuted = false;
            }

            /// <summary>
            /// Builds a result that counts as executed. ErrorCode is assigned through the property,
            /// so a negative code already raises the message box inside this constructor, using the
            /// flag and language from the field initialisers (true and Deutsch).
            /// </summary>
            public cl_sub_Result(short param_i16_ErrorCode, short param_i16_Priority, int param_i32_IntegerValue, double param_dbl_FloatValue)
            {
                ErrorCode = param_i16_ErrorCode;
                IntegerValue = param_i32_IntegerValue;
                FloatValue = param_dbl_FloatValue;
                Priority = param_i16_Priority;
                WasExecuted = true;
            }

            #region Serialisation

            /// <summary>
            /// Restores the five stored members. ShowErrorMessageBox, SystemLanguage and
            /// WasExecuted are not stored, so a restored result comes back with true, Deutsch and
            /// false. Value getters therefore show their sentinels for restored objects until a new
            /// read runs. ErrorCode is again set through its setter, so a stored negative code
            /// passes the message box check while restoring.
            /// </summary>
            private cl_sub_Result(SerializationInfo info, StreamingContext context)
            {
                Priority = info.GetInt16("Priority");
                ErrorCode = info.GetInt16("ErrorCode");
                IntegerValue = info.GetInt32("IntegerValue");
                FloatValue = info.GetDouble("FloatValue");
                CommandoName = info.GetString("CommandoName");
            }

            // ISerializable-Implementierung
            // Beachtet Klassenhierarchien, übernimmt richtige Typ-Informationen
            //
            // (*WICHTIG, falls in einer bestehenden Klassenhierarchie
            // die abgeleiteten Klassen ebenfalls Serialisiert werden sollen:
            // Bei der Serialisation info.AddValue( ... ) selbigen Klassen-Name angeben 
            // (dies gilt v.a. in der abgeleiteten Klasse bzw. nachträglich implementiert werden!) 
            // => da sonst -falls der angegebene Klassenname einfach 
            // die Basisklassen-Typenbeschreibung erhalt- falls in beiden Klassen eine Property die selben Namen hat
            // -was praktisch ohne Bedeutung ist da nur der Wert zufaellig vorhanden ist, es aber nicht der korrekte Wert ist-
            // der falsche Wert deserialisiert werden kann, d.h. es kommt zu undefinierten Zuständen, v.a. wenn der Wert ungültig wird...
            void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
                // The key names must match those read in the private deserialization constructor
                // above; renaming a key on only one side makes restoring stored objects fail with
                // a missing-member error.
                info.AddValue("Priority", Priority);

                info.AddValue("ErrorCode", ErrorCode);
                info.AddValue("IntegerValue", IntegerValue);
                info.AddValue("FloatValue", FloatValue);
                info.AddValue("CommandoName", this.CommandoName);
            }



            #endregion

            /// <summary>
            /// Enthält den Namen des Commandos in der Transmitfunktion bei der eventuell eine ErrorCode < 0 auftritt.
            /// </summary>
            public string CommandoName = "";

            /// <summary>
            /// Flag ob bei einem ErrorCode < 0 eine MessageBox ausgegeben werden soll, oder
            /// einfach nur der ErrorCode ganz still und leise an den User zurückgegeben wird...
            /// </summary>
            public bool ShowErrorMessageBox = true;

            /// <summary>
            /// Enthält die Systemsprache des angeschlossenen Systems
            /// (standardmässig Deutsch)
            /// </summary>
            public Sprache SystemLanguage = Sprache.Deutsch;

            /// <summary>
            /// Backing field for ErrorCode; only the property setter writes it, so every change of
            /// the code passes the negative-code check and may raise the message box.
            /// </summary>
            private short priv_ErrorCode;

            /// <summary>
            /// Fehlercode des aktuellen Zugriffes.
            /// Ist der Errorcode < 0 so wird eine MessageBox mit User Friendly ErrorText und ErrorCode ausgegeben.
            /// </summary>
            public short ErrorCode
            {
                get
                {
                    return priv_ErrorCode;
                }
                // The new value is stored before the check, so ErrorReport.ShowMessageBox reads
                // the new code through the getter. A box is shown for each negative assignment,
                // repeated ones included. The parameter classes therefore store the caller's flag
                // in the result before any bus call. FloatValue and CommandoName are passed as
                // they stand at that moment; after a transmission that is the reply float and the
                // "Read …" or "Write …" label.
                set
                {
                    priv_ErrorCode = value;
                    if (priv_ErrorCode < 0)
                    {
                        // Fehlermeldung auslösen
                        if (ShowErrorMessageBox)
                        {
                            ErrorReport.ShowMessageBox(ErrorCode, FloatValue, CommandoName, SystemLanguage);
                        }
                    }
                }
            }

            /// <summary>
            /// Empfangenes Prioritätssignal in der EASYBUSTransmitfunktion
            /// </summary>
            public short Priority;

            /// <summary>
            /// Empfangener Rückgabewert als Integer
            /// </summary>
            public int IntegerValue;

            /// <summary>
            /// Empfangener Rückgabewert als Double
            /// </summary>
            public double FloatValue;

            /// <summary>
            /// Flag ob der Befehl ausgeführt wurde...
            /// </summary>
            public bool WasExecuted;
        }

        /// <summary>
        /// Zusammenfassung aller Resultate eines Schreib/Lesezugriffes
        /// </summary>
        [Serializable()]
        public class cl_Result : ISerializable
        {
            /// <summary>
            /// Read and write results are separate objects, so a failed Set leaves the last read's
            /// values and error code untouched, and a failed Get leaves the last write's. Both are
            /// created in the constructor and replaced only by deserialization.
            /// </summary>
            public cl_sub_Result ResultOfReading;
            public cl_sub_Result ResultOfWriting;

            #region pseudo Properties

            /// <summary>
            /// The getter reports only the read half's flag; the setter writes both halves. As long
            /// as the flag is changed only through this property, both halves agree and one
            /// assignment governs the next Get and Set.
            /// </summary>
            public bool ShowErrorMessageBox
            {
                get
                {
                    return ResultOfReading.ShowErrorMessageBox;
                }
                set
                {
                    ResultOfReading.ShowErrorMessageBox = value;
                    ResultOfWriting.ShowErrorMessageBox = value;
                }
            }

            /// <summary>
            /// Same pattern as ShowErrorMessageBox: read from the read half, written to both, so
            /// the language passed to ErrorReport is the same for read and write errors.
            /// </summary>
            public Sprache SystemLanguage
            {
                get
                {
                    return ResultOfReading.SystemLanguage;
                }
                set
                {
                    ResultOfReading.SystemLanguage = value;
                    ResultOfWriting.SystemLanguage = value;
                }
            }
            #endregion

            /// <summary>
            /// Labels each half with its direction. For example, "MaxAlarmGrenze" yields "Read
            /// MaxAlarmGrenze" and "Write MaxAlarmGrenze"; these labels are the CommandoName handed
            /// to ErrorReport when a negative code is set.
            /// </summary>
            public cl_Result(string param_str_Commando)
            {
                ResultOfReading = new cl_sub_Result();
                ResultOfWriting = new cl_sub_Result();
                ResultOfReading.CommandoName = "Read " + param_str_Commando;
                ResultOfWriting.CommandoName = "Write " + param_str_Commando;
            }

            #region Serialisation

            /// <summary>
            /// Each half is restored by cl_sub_Result's own private deserialization constructor;
            /// the keys "Lesen" and "Schreiben" must match those written in GetObjectData below.
            /// </summary>
            private cl_Result(SerializationInfo info, StreamingContext context)
            {
                ResultOfReading = (cl_sub_Result)info.GetValue("Lesen", typeof(cl_sub_Result));
                ResultOfWriting = (cl_sub_Result)info.GetValue("Schreiben", typeof(cl_sub_Result));
            }

            // ISerializable-Implementierung
            // Beachtet Klassenhierarchien, übernimmt richtige Typ-Informationen
            //
            // (*WICHTIG, falls in einer bestehenden Klassenhierarchie
            // die abgeleiteten Klassen ebenfalls Serialisiert werden sollen:
            // Bei der Serialisation info.AddValue( ... ) selbigen Klassen-Name angeben 
            // (dies gilt v.a. in der abgeleiteten Klasse bzw. nachträglich implementiert werden!) 
            // => da sonst -falls der angegebene Klassenname einfach 
            // die Basisklassen-Typenbeschreibung erhalt- falls in beiden Klassen eine Property die selben Namen hat
            // -was praktisch ohne Bedeutung ist da nur der Wert zufaellig vorhanden ist, es aber nicht der korrekte Wert ist-
            // der falsche Wert deserialisiert werden kann, d.h. es kommt zu undefinierten Zuständen, v.a. wenn der Wert ungültig wird...
            void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
                // The halves are stored as whole objects, so the formatter calls
                // cl_sub_Result.GetObjectData for each of them.
                info.AddValue("Lesen", ResultOfReading);
                info.AddValue("Schreiben", ResultOfWriting);
            }
            #endregion
        }

        #endregion

        #region Standard Transmit-Functions

        /// <summary>
        /// Reads and writes the number of decimal places on the device's display. The limit classes
        /// each hold one of these and call Get before every scaling step on firmware type
        /// 0x7900000, so its result decides how their raw integers are read. Get picks the
        /// device-specific function 5 or the standard EBTAnzeigeDezimalPunkt code by firmware type
        /// and version. Set sends function 5 plus 256 on any firmware.
        /// </summary>
        [Serializable()]
        public sealed class DisplayDecimalPointPosition
        {
            /// <summary>
            /// Last position taken from a successful Get or written by Set; Value returns it only
            /// behind the read result's checks.
            /// </summary>
            Int16 priv_Value;

            /// <summary>
            /// Letzte nicht fehlerbehaftete Anzahl der Nachkommastellen auf der LCD Anzeige...
            /// </summary>
            public Int16 Value
            {
                // Only the read half is checked. A fresh object, or one that has only been Set,
                // reports -22222 until a Get has run and left an error code of zero or more. A
                // later failed read hides the stored number again without clearing it.
                get
                {
                    if (ResultOfReading.WasExecuted)
                    {
                        if (ResultOfReading.ErrorCode >= 0)
                        {
                            return priv_Value;
                        }
                    }
                    return -22222;
                }
            }

            /// <summary>
            /// Owns the bus parameters and the cl_Result; Value, ResultOfReading and
            /// ResultOfWriting all look through it, so they change with every Get or Set on this
            /// object.
            /// </summary>
            cl_sub_Commando Commando;

            /// <summary>
            /// Creates a command without a COM port, so Get and Set transmit without calling
            /// OpenCom or CloseCom.
            /// </summary>
            public DisplayDecimalPointPosition(int param_i32_IDNumber, Int16 param_i16_Address, Int16 param_i16_VersionNumber)
            {
                Commando = new cl_sub_Commando(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber, "MinAlarmGrenze");
            }

            /// <summary>
            /// Internal overload used by MinAlarmGrenze's COM-port constructor, so that the decimal
            /// point read goes over the same port, baud rate and level converter value as the limit
            /// itself.
            /// </summary>
            internal DisplayDecimalPointPosition(int param_i32_IDNumber, Int16 param_i16_Address, Int16 param_i16_VersionNumber, Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_Pegelwandler)
            {
                Commando = new cl_sub_Commando(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber, "MinAlarmGrenze", param_i16_ComPortNumber, param_i16_BaudRate, param_i16_Pegelwandler);
            }

            /// <summary>
            /// Sends the standard code with 0.0 and 0 as request values; on success the reply's
            /// IntegerValue is cast to Int16. On a negative code the out value stays 0 and the code
            /// is returned as is.
            /// </summary>
            private Int16 GetStandardFunction(out Int16 out_i16_DecimalPointPosition)
            {
                    out_i16_DecimalPointPosition = 0;
                    // Standardtransmitfunction benutzen
                    Int16 i16_result = Commando.Get(EBTransmitFunktion.EBTAnzeigeDezimalPunkt, 0.0, 0);

                    if (i16_result >= 0)
                    {
                        out_i16_DecimalPointPosition = (Int16)Commando.Result.ResultOfReading.IntegerValue;
                    }

                    return i16_result;
            }

            /// <summary>
            /// The function code travels as the float value of EBTEinCodierterManuf_Funktionscode,
            /// with 0 as info; Get passes 5. On success the reply's IntegerValue is cast to Int16,
            /// on failure the out value stays 0.
            /// </summary>
            private Int16 GetGerätespezifischeFunktion(out Int16 out_i16_DecimalPointPosition, Int32 GerätespezifischerFunktionsCode)
            {
                out_i16_DecimalPointPosition = 0;
                // Gerätespezifische Function 
                Int16 i16_result = Commando.Get(EBTransmitFunktion.EBTEinCodierterManuf_Funktionscode, GerätespezifischerFunktionsCode, 0);

                if (i16_result >= 0)
                {
                    out_i16_DecimalPointPosition = (Int16)Commando.Result.ResultOfReading.IntegerValue;
                }

                return i16_result;
            }

            /// <summary>
            /// Uses the flag currently stored in the command's result. Because the three-argument
            /// overload stores its flag there, the last explicit choice carries over to calls of
            /// this overload; a limit class passing false leaves this object silent afterwards.
            /// </summary>
            public Int16 Get(out Int16 out_i16_DecimalPointPosition, out cl_sub_Result out_Ergebnis)
            {
                return Get(out out_i16_DecimalPointPosition, out out_Ergebnis, Commando.ShowErrorMessageBox);
            }

            /// <summary>
            /// Forwards with the stored flag, like the Get overload above; the same carry-over of
            /// the last explicit choice applies.
            /// </summary>
            public Int16 Set(ref Int16 ref_i16_DecimalPointPosition, out cl_sub_Result out_Ergebnis)
            {
                return Set(ref ref_i16_DecimalPointPosition, out out_Ergebnis, Commando.ShowErrorMessageBox);
            }

            /// <summary>
            /// Stores the flag in the command's result first, so every error code set during this
            /// call decides on the message box with it. i16_result starts at -38 and is returned
            /// unchanged if none of the branches below performs a read; the out value is then 0.
            /// </summary>
            public Int16 Get(out Int16 out_i16_DecimalPointPosition, out cl_sub_Result out_Ergebnis, bool param_b_ShowErrorMessageBox)
            {
                Commando.ShowErrorMessageBox = param_b_ShowErrorMessageBox;
                out_i16_DecimalPointPosition = 0;
                Int16 i16_result = -38;
                // Only firmware type 0x7900000 uses the device-specific path, and only for the
                // versions listed. Every other type uses the standard transmit function.
                switch(Commando.FirmwareType)
                {
                    // FirmwareType is the ID masked with 0x0FF00000 in cl_sub_Commando.IDNumber.
                    // For example, ID 0x07912345 gives 0x7900000 and takes this branch.
                    case 0x7900000:   // HART
                        {
                            switch (Commando.FirmwareVersion)
                            {
                                case 0xD:
                                    {
                                        // Gerätespezifische Function 
                                        i16_result = GetGerätespezifischeFunktion(out out_i16_DecimalPointPosition, 5);
                                    }
                                    break;
                                case 0xE:
                                    {
                                        // Gerätespezifische Function 
                                        i16_result = GetGerätespezifischeFunktion(out out_i16_DecimalPointPosition, 5);
                                    }
                                    break;
                                case 0x10:
                                    {
                                        // Gerätespezifische Function 
                                        i16_result = GetGerätespezifischeFunktion(out out_i16_DecimalPointPosition, 5);
                                    }
                                    break;
                                default:
                                    {
                                        // Versions below 0xD take the device-specific path like
                                        // 0xD, 0xE and 0x10, while versions above 0x10, for
                                        // example 0x11, use the standard code.
                                        if (Commando.FirmwareVersion < 0xD)
                                        {
                                            // Gerätespezifische Function 
                                            i16_result = GetGerätespezifischeFunktion(out out_i16_DecimalPointPosition, 5);
                                        }
                                        else if (Commando.FirmwareVersion > 0x10) 
                                        {
                                            // Standardtransmitfunction benutzen
                                            i16_result = GetStandardFunction(out out_i16_DecimalPointPosition);
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                    default:
                        {
                            // Standardtransmitfunction benutzen
                            i16_result = GetStandardFunction(out out_i16_DecimalPointPosition);
                        }
                        break;
                }
                // The read half is handed out on success and failure alike, so the caller can
                // inspect ErrorCode and CommandoName. It is the command's own object, so later
                // calls on this instance change what the caller holds.
                out_Ergebnis = Commando.Result.ResultOfReading;

                // Only a successful read updates the stored position; a failure keeps the last
                // good number, which Value then hides because the read result carries the negative
                // code.
                if (i16_result >= 0)
                {
                    priv_Value = out_i16_DecimalPointPosition;
                }
                return i16_result;
            }
            
            /// <summary>
            /// Unlike Get there is no firmware switch: function 5 with 256 added (261) goes in the
            /// float field and the new position in the integer field, on every firmware type.
            /// </summary>
            public Int16 Set(ref Int16 ref_i16_DecimalPointPosition, out cl_sub_Result out_Ergebnis, bool param_b_ShowErrorMessageBox)
            {
                Commando.ShowErrorMessageBox = param_b_ShowErrorMessageBox;
                // Gerätespezifische Function 
                Int32 f_i32_Value = ref_i16_DecimalPointPosition;
                double f_dbl_Info = 5 + 256;
                // cl_sub_Commando.Set writes the reply back into both ref locals on success and on
                // error -44. On success the position returned to the caller is the one the device
                // reported in IntegerValue, not necessarily the one sent.
                Int16 i16_result = Commando.Set(EBTransmitFunktion.EBTEinCodierterManuf_Funktionscode, ref f_dbl_Info, ref f_i32_Value);
                if (i16_result >= 0)
                {
                    ref_i16_DecimalPointPosition = (Int16)Commando.Result.ResultOfWriting.IntegerValue;
                }
                // Written on failure too, but then it holds the caller's unchanged input; Value
                // only reveals it after a successful read anyway.
                priv_Value = ref_i16_DecimalPointPosition;
                out_Ergebnis = Commando.Result.ResultOfWriting;
                return i16_result;
            }

            /// <summary>
            /// Live view of the command's read half; every Get on this object replaces its
            /// contents.
            /// </summary>
            public cl_sub_Result ResultOfReading
            {
                get
                {
                    return Commando.Result.ResultOfReading;
                }
            }

            /// <summary>
            /// Live view of the command's write half; every Set on this object replaces its
            /// contents.
            /// </summary>
            public cl_sub_Result ResultOfWriting
            {
                get
                {
                    return Commando.Result.ResultOfWriting;
                }
            }
        }

        /// <summary>
        /// Reads and writes the device's offset. On firmware type 0x7900000 it uses device-specific
        /// function 0xD with the value as an integer carrying one fixed decimal place. Any other
        /// type uses EBTAbsoluterOffset with a float. Unlike the limit classes it does not query
        /// the display decimal point position, so the factor stays ten whatever the display shows.
        /// </summary>
        [Serializable()]
        public sealed class Offset
        {
            /// <summary>
            /// Zuletzt gesetzter oder gelesener Offset
            /// </summary>
            double priv_Value;
            /// <summary>
            /// Returns the stored offset only after an executed, error-free read; otherwise it
            /// returns -999999.999999, the same sentinel a fresh cl_sub_Result starts its
            /// FloatValue with.
            /// </summary>
            public double Value
            {
                get
                {
                    if (ResultOfReading.WasExecuted)
                    {
                        if (ResultOfReading.ErrorCode >= 0)
                        {
                            return priv_Value;
                        }
                    }
                    return -999999.999999;
                }
            }

            /// <summary>
            /// Single command for both directions; its read and write halves are what Value,
            /// ResultOfReading and ResultOfWriting expose.
            /// </summary>
            cl_sub_Commando Commando;

            public Offset(int param_i32_IDNumber, Int16 param_i16_Address, Int16 param_i16_VersionNumber)
            {
                Commando = new cl_sub_Commando(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber, "MinAlarmGrenze");
            }

            /// <summary>
            /// Uses the flag last stored in the command's result, so a false passed earlier to the
            /// four-argument overload keeps boxes off here too.
            /// </summary>
            public Int16 Get(out double out_dbl_Offset, out cl_sub_Result out_Ergebnis)
            {
                return Get(out out_dbl_Offset, out out_Ergebnis, Commando.ShowErrorMessageBox);
            }

            /// <summary>
            /// Forwards with the stored flag; same carry-over rule as the Get overload above.
            /// </summary>
            public Int16 Set(ref double ref_dbl_Offset, out cl_sub_Result out_Ergebnis)
            {
                return Set(ref ref_dbl_Offset, out out_Ergebnis, Commando.ShowErrorMessageBox);
            }

            #region with ShowErrorMessageBox
            /// <summary>
            /// Stores the flag first so that any negative code set during the read decides on the
            /// message box with it. -38 stays the result only if no branch runs, which the default
            /// case rules out here.
            /// </summary>
            public Int16 Get(out double out_dbl_Offset, out cl_sub_Result out_Ergebnis, bool param_b_ShowErrorMessageBox)
            {
                Commando.ShowErrorMessageBox = param_b_ShowErrorMessageBox;
                out_dbl_Offset = 0.0;
                Int16 i16_result = -38;
                switch (Commando.FirmwareType)
                {
                    case 0x7900000:   // HART
                        {
                            // Gerätespezifische Function 
                            Int32 i32_Function = 0xD;
                            // Function 0xD is sent as the float value 13.0 with info 0; the device
                            // answers in IntegerValue.
                            i16_result = Commando.Get(EBTransmitFunktion.EBTEinCodierterManuf_Funktionscode, (double)i32_Function, 0);
                            // The reply's IntegerValue is cast to UInt16, passed through
                            // Conversions.ConvertFromUInt16 and divided by ten. For example, a
                            // converted 125 gives an offset of 12.5.
                            if (i16_result >= 0)
                            {
                                // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                                out_dbl_Offset = NeedfulThings.Conversions.ConvertFromUInt16((UInt16)(Commando.Result.ResultOfReading.IntegerValue)) / Math.Pow(10.0, (double)1);
                            }
                        }
                        break;
                    default:
                        {
                            // Standardtransmitfunction benutzen
                            i16_result = Commando.Get(EBTransmitFunktion.EBTAbsoluterOffset, 0.0, 0);
                            // The standard code returns the offset directly as a float in
                            // FloatValue, so no scaling is needed.
                            if (i16_result >= 0)
                            {
                                out_dbl_Offset = Commando.Result.ResultOfReading.FloatValue;
                            }
                        }
                        break;
                }
                out_Ergebnis = Commando.Result.ResultOfReading;

                // Overwritten after every read, with 0.0 after a failure; Value then hides that
                // 0.0 because the read half carries the negative code.
                priv_Value = out_dbl_Offset;
                return i16_result;
            }
            #endregion

            /// <summary>
            /// Stores the flag before any bus call. On firmware type 0x7900000 the ref argument is
            /// replaced by its scaled integer form before sending and is turned back only if the
            /// device confirms. For example, 12.34 becomes 123 and, when confirmed, comes back as
            /// 12.3.
            /// </summary>
            public Int16 Set(ref double ref_dbl_Offset, out cl_sub_Result out_Ergebnis, bool param_b_ShowErrorMessageBox)
            {
                Commando.ShowErrorMessageBox = param_b_ShowErrorMessageBox;
                Int16 i16_result = -38;
                switch (Commando.FirmwareType)
                {
                    // Math.Round rounds halves to the even neighbour, so 0.25 times ten is 2.5 and
                    // becomes 2, not 3.
                    case 0x7900000:   // HART
                        {
                            // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                            ref_dbl_Offset = Math.Round(ref_dbl_Offset * Math.Pow(10.0, (double)1));

                            // The rounded value is cast to Int16 and passed through
                            // Conversions.ConvertFromInt16 for the integer field. Function 0xD
                            // plus 256, that is 269, goes in the float field, the same encoding
                            // DisplayDecimalPointPosition.Set uses for function 5.
                            Int32 f_i16_Value = Conversions.ConvertFromInt16((Int16)(ref_dbl_Offset));
                            Int32 i32_Function = 0xD;
                            double dbl_Function = i32_Function + 256;
                            i16_result = Commando.Set(EBTransmitFunktion.EBTEinCodierterManuf_Funktionscode, ref dbl_Function, ref f_i16_Value);
                            if (i16_result >= 0)
                            {
                                // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                                ref_dbl_Offset = NeedfulThings.Conversions.ConvertFromUInt16((UInt16)(Commando.Result.ResultOfWriting.IntegerValue)) / Math.Pow(10.0, (double)1);
                            }
                            // out_Ergebnis must be assigned on every path, so each branch sets it
                            // to the command's write half.
                            out_Ergebnis = Commando.Result.ResultOfWriting;
                        }
                        break;
                    default:
                        {
                            // Standardtransmitfunction benutzen
                            double f_dbl_Wert = ref_dbl_Offset;
                            Int32 dbl_Info = 0;
                            i16_result = Commando.Set(EBTransmitFunktion.EBTAbsoluterOffset, ref f_dbl_Wert, ref dbl_Info);
                            if (i16_result >= 0)
                            {
                                ref_dbl_Offset = Commando.Result.ResultOfWriting.FloatValue;
                            }
                            out_Ergebnis = Commando.Result.ResultOfWriting;
                        }
                        break;
                }
                // The stored value follows only successful writes; a failed write leaves the last
                // read or written value in place.
                if (i16_result >= 0)
                {
                    priv_Value = ref_dbl_Offset;
                }
                return i16_result;
            }

            public cl_sub_Result ResultOfReading
            {
                get
                {
                    return Commando.Result.ResultOfReading;
                }
            }

            public cl_sub_Result ResultOfWriting
            {
                get
                {
                    return Commando.Result.ResultOfWriting;
                }
            }
        }

        /// <summary>
        /// Reads and writes the lower alarm limit, per channel on firmware type 0x7900000. It owns
        /// two independent commands: one for the limit and one inside DisplayDecimalPointPosition.
        /// On the device-specific path both are used in one call. Get reads the limit first and the
        /// decimal point second; Set reads the decimal point first, then scales and writes. This is
        /// the only limit class with a COM-port constructor and a Value getter that reads on
        /// demand.
        /// </summary>
        [Serializable()]
        public sealed class MinAlarmGrenze
        {
            /// <summary>
            /// Letzter gesetzter oder gelesener Wert
            /// </summary>
            double priv_Value;
            /// <summary>
            /// Unlike the other Value getters, this one can trigger a bus read. When no read has
            /// run yet and a COM port is configured, it calls Get and returns whatever that read
            /// produced, 0.0 if it failed. A read that already ran and failed yields
            /// -999999.999999, as does a fresh object without a COM port.
            /// </summary>
            public double Value
            {
                get
                {
                    if (ResultOfReading.WasExecuted)
                    {
                        if (ResultOfReading.ErrorCode >= 0)
                        {
                            return priv_Value;
                        }
                    }
                    else if (Commando.IsComPortUsed)
                    {
                        cl_sub_Result sub_Result;
                        // Channel -1 matches neither case in Get, so the default code 0xF is used.
                        // The three-argument overload applies the stored flag, so a failed read
                        // can raise a message box from inside this property getter.
                        Get(out priv_Value, -1, out sub_Result);
                        return priv_Value;
                    }
                    return -999999.999999;
                }
            }

            /// <summary>
            /// Separate command for the display's decimal point position with its own cl_Result.
            /// Its errors appear in this object's ResultOfReading only when Get copies them over.
            /// </summary>
            DisplayDecimalPointPosition DecimalPointPosition;
            cl_sub_Commando Commando;

            /// <summary>
            /// Erzeugung unter EASYBUS-Protokoll
            /// </summary>
            public MinAlarmGrenze(int param_i32_IDNumber, Int16 param_i16_Address, Int16 param_i16_VersionNumber)
            {
                DecimalPointPosition = new DisplayDecimalPointPosition(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber);
                // Both commands share ID, address and version, so the decimal point is read from
                // the same device as the limit.
                Commando = new cl_sub_Commando(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber, "MinAlarmGrenze");
            }

            /// <summary>
            /// Erzeugung unter EASYBUS-Protokoll und COM-Schnittstelle
            /// </summary>
            public MinAlarmGrenze(int param_i32_IDNumber, Int16 param_i16_Address, Int16 param_i16_VersionNumber, Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_Pegelwandler)
            {
                // Both commands get the same COM parameters; each opens and closes the port around
                // its own single transmission.
                DecimalPointPosition = new DisplayDecimalPointPosition(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber, param_i16_ComPortNumber, param_i16_BaudRate, param_i16_Pegelwandler);
                Commando = new cl_sub_Commando(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber, "MinAlarmGrenze", param_i16_ComPortNumber, param_i16_BaudRate, param_i16_Pegelwandler);
            }

            /// <param name="out_dbl_MinAlarmGrenze">Min Alarm Grenze</param>
            /// <param name="out_Ergebnis">Ergebnis Bei Fehler!</param>
            public Int16 Get(out double out_dbl_MinAlarmGrenze, Int16 param_i16_ChannelNumber, out cl_sub_Result out_Ergebnis)
            {
                // Forwards with the flag stored in the command's result, which is whatever the
                // last explicit Get or Set on this object chose.
                return Get(out out_dbl_MinAlarmGrenze, param_i16_ChannelNumber, out out_Ergebnis, Commando.ShowErrorMessageBox);
            }

            /// <param name="ref_dbl_MinAlarmGrenze">gesetzte Min Alarm Grenze</param>
            /// <param name="out_Ergebnis">Ergebnis Bei Fehler!</param>
            /// <returns>ErrorCode</returns>
            public Int16 Set(ref double ref_dbl_MinAlarmGrenze, Int16 param_i16_ChannelNumber, out cl_sub_Result out_Ergebnis)
            {
                // Forwards with the stored flag; the same carry-over rule as for Get applies.
                return this.Set(ref ref_dbl_MinAlarmGrenze, param_i16_ChannelNumber, out out_Ergebnis, Commando.ShowErrorMessageBox);
            }

            /// <summary>
            /// Momentan ist der Wertebereich 1 - 2
            /// Für EASYBUS-Com/EASYBUS-Prof HART-Addressierung:
            /// 1 - PV Measuredalarm value
            /// 2 - SV Measuredalarm value
            /// </summary>
            /// <param name="out_dbl_MinAlarmGrenze">Minimumwert der Alarmgrenze des angefragten Value</param>
            /// <param name="param_i16_ChannelNumber">Für EASYBUS-Com/EASYBUS-Prof HART-Addressierung:
            /// 1 - PV Measuredalarm value
            /// 2 - SV Measuredalarm value</param>
            /// <param name="out_Ergebnis">Ergebnis Bei Fehler!</param>
            /// <param name="param_b_ShowErrorMessageBox">Fehlermeldungsflag</param>
            /// <returns>ErrorCode</returns>
            public Int16 Get(out double out_dbl_MinAlarmGrenze, Int16 param_i16_ChannelNumber, out cl_sub_Result out_Ergebnis, bool param_b_ShowErrorMessageBox)
            {
                // Stores the flag first. On the device-specific path channel 1 selects code 0xF
                // and channel 2 selects 0x14; any other number keeps 0xF and so reads channel 1.
                // The standard path ignores the channel number.
                Commando.ShowErrorMessageBox = param_b_ShowErrorMessageBox;
                out_dbl_MinAlarmGrenze = 0.0;
                Int16 i16_result = -38;
                switch (Commando.FirmwareType)
                {
                    case 0x7900000:   // HART
                        {
                            Int32 i32_Channel = 0xF;
                            switch (param_i16_ChannelNumber)
                            {
                                case 1:     // 1 - PV Measuredalarm value
                                    {
                                        i32_Channel = 0xF;
                                    }
                                    break;
                                case 2:     // 2 - SV Measuredalarm value
                                    {
                                        i32_Channel = 0x14;
                                    }
                                    break;
                            }
                            // Gerätespezifische Function 
                            double dbl_Function = i32_Channel;
                            // The channel code is sent as the float value with info 0. The device
                            // returns the limit as a raw integer in IntegerValue, without decimal
                            // point.
                            i16_result = Commando.Get(EBTransmitFunktion.EBTEinCodierterManuf_Funktionscode, dbl_Function, 0);
                            // The raw value is useless until divided by ten to the power of the
                            // display position. For example, a converted 1234 with position 2
                            // gives 12.34, and with position 0 stays 1234.0.
                            if (i16_result >= 0)
                            {
                                // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                                // Deshalb müssen wir hier an der Schnittstelle die Anzahl der DecimalPointPosition zurückrechnen!

                                Int32 i32_Value = Conversions.ConvertFromUInt16((UInt16)(Commando.Result.ResultOfReading.IntegerValue));
                                Int16 i16_DecimalPointPosition = 0;
                                cl_sub_Result sub_Result;
                                // The decimal point position is a second, separate bus read. If it
                                // fails, its error code becomes the result of this read and the
                                // limit is left at 0.0.
                                i16_result = DecimalPointPosition.Get(out i16_DecimalPointPosition, out sub_Result, false);
                                if (i16_result >= 0)
                                {
                                    out_dbl_MinAlarmGrenze= (i32_Value / Math.Pow(10.0, (double)i16_DecimalPointPosition));
                                }
                                else
                                {
                                    // Copying the decimal point error into this command's read
                                    // half goes through the ErrorCode setter. With the flag on,
                                    // the message box therefore appears here, under this command's
                                    // name, although DecimalPointPosition.Get ran with boxes off.
                                    Commando.Result.ResultOfReading.ErrorCode = i16_result;
                                }
                            }
                            // The same live read half is returned whether the limit read, the
                            // decimal point read or neither failed; its ErrorCode tells which
                            // outcome applies.
                            out_Ergebnis = Commando.Result.ResultOfReading;
                        }
                        break;
                    default:
                        {
                            // Standardtransmitfunction benutzen
                            i16_result = Commando.Get(EBTransmitFunktion.EBTMinimalenAlarmGrenzenwert, 0.0, 0);
                            if (i16_result >= 0)
                            {
                                // The standard code delivers the limit as a float, already in
                                // display units, so no decimal point read is needed on this path.
                                out_dbl_MinAlarmGrenze = Commando.Result.ResultOfReading.FloatValue;
                            }
                            out_Ergebnis = Commando.Result.ResultOfReading;
                        }
                        break;
                }
                // Overwritten after every read, with 0.0 after a failure. Value shields callers
                // because it checks the read half's error code first.
                priv_Value = out_dbl_MinAlarmGrenze;
                return i16_result;
            }

            /// <summary>
            /// Momentan ist der Wertebereich 1 - 2!
            /// Für EASYBUS-Com/EASYBUS-Prof HART-Addressierung:
            /// 1 - PV Measuredalarm value
            /// 2 - SV Measuredalarm value
            /// </summary>
            /// <param name="ref_dbl_MinAlarmGrenze">Minimumwert der Alarmgrenze des angefragten Value</param>
            /// <param name="param_i16_ChannelNumber">Für EASYBUS-Com/EASYBUS-Prof HART-Addressierung:
            /// 1 - PV Measuredalarm value
            /// 2 - SV Measuredalarm value</param>
            /// <param name="out_Ergebnis">Ergebnis Bei Fehler!</param>
            /// <param name="param_b_ShowErrorMessageBox">Fehlermeldungsflag</param>
            /// <returns>ErrorCode</returns>
            public Int16 Set(ref double ref_dbl_MinAlarmGrenze, Int16 param_i16_ChannelNumber, out cl_sub_Result out_Ergebnis, bool param_b_ShowErrorMessageBox)
            {
                // On the device-specific path the decimal point position is read first, with the
                // caller's flag. If that fails, the write is skipped, out_Ergebnis is the decimal
                // point object's read result, and the ref argument keeps the value the caller
                // passed.
                Commando.ShowErrorMessageBox = param_b_ShowErrorMessageBox;
                Int16 i16_result = -38;
                switch (Commando.FirmwareType)
                {
                    case 0x7900000:   // HART
                        {
                            // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                            Int16 i16_SetDecimalPointPosition = 0;
                            cl_sub_Result sub_SetResult;
                            i16_result = DecimalPointPosition.Get(out i16_SetDecimalPointPosition, out sub_SetResult, param_b_ShowErrorMessageBox);
                            if (i16_result < 0)
                            {
                                out_Ergebnis = sub_SetResult;
                                break;
                            }
                            // The ref argument now holds the scaled integer form. For example, 4.5
                            // with position 1 becomes 45, and with position 0, 12.5 becomes 12
                            // because Math.Round rounds halves to even.
                            ref_dbl_MinAlarmGrenze = Math.Round(ref_dbl_MinAlarmGrenze * Math.Pow(10.0, (double)i16_SetDecimalPointPosition));

                            Int32 i32_Channel = 0xF;
                            switch (param_i16_ChannelNumber)
                            {
                                case 1:     // 1 - PV Measuredalarm value
                                    {
                                        i32_Channel = 0xF;
                                    }
                                    break;
                                case 2:     // 2 - SV Measuredalarm value
                                    {
                                        i32_Channel = 0x14;
                                    }
                                    break;
                            }

                            // Cast to Int16 and converted by Conversions.ConvertFromInt16 for the
                            // integer field. The channel code plus 256 goes in the float field, so
                            // 0xF gives 271 and 0x14 gives 276.
                            Int32 f_i16_Value = Conversions.ConvertFromInt16((Int16)(ref_dbl_MinAlarmGrenze));
                            // Gerätespezifische Function 
                            double f_dbl_Info = i32_Channel + 256;
                            i16_result = Commando.Set(EBTransmitFunktion.EBTEinCodierterManuf_Funktionscode, ref f_dbl_Info, ref f_i16_Value);
                            // The reply integer is scaled back with the same position used for
                            // sending. For example, a confirmed 45 with position 1 gives 4.5, so
                            // the caller sees the value as the device reported it.
                            if (i16_result >= 0)
                            {
                                // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                                // Deshalb müssen wir hier an der Schnittstelle die Anzahl der DecimalPointPosition zurückrechnen!
                                f_i16_Value = Conversions.ConvertFromUInt16((UInt16)(Commando.Result.ResultOfWriting.IntegerValue));
                                ref_dbl_MinAlarmGrenze = (f_i16_Value / Math.Pow(10.0, (double)i16_SetDecimalPointPosition));
                            }
                            out_Ergebnis = Commando.Result.ResultOfWriting;
                        }
                        break;
                    default:
                        {
                            // Wir benutzen das Standard-Commando!
                            double f_dbl_Wert = ref_dbl_MinAlarmGrenze;
                            Int32 dbl_Info = 0;
                            // cl_sub_Commando.Set copies the reply into f_dbl_Wert on success and
                            // on -44, but only a success passes it on into the ref argument here;
                            // on -44 the caller keeps the value it sent.
                            i16_result = Commando.Set(EBTransmitFunktion.EBTMinimalenAlarmGrenzenwertSetzen, ref f_dbl_Wert, ref dbl_Info);
                            if (i16_result >= 0)
                            {
                                ref_dbl_MinAlarmGrenze = Commando.Result.ResultOfWriting.FloatValue;
                            }
                            out_Ergebnis = Commando.Result.ResultOfWriting;
                        }
                        break;
                }
                // The stored value follows only successful writes. After a failed device-specific
                // write it keeps its previous value, even though the ref argument may already hold
                // the scaled form.
                if (i16_result >= 0)
                {
                    priv_Value = ref_dbl_MinAlarmGrenze;
                }
                return i16_result;
            }

            /// <summary>
            /// Ergebnis des letzten Lesezugriffes!
            /// </summary>
            public cl_sub_Result ResultOfReading
            {
                get
                {
                    return Commando.Result.ResultOfReading;
                }
            }

            /// <summary>
            /// Ergebnis des letzten Schreibzugriffes!
            /// </summary>
            public cl_sub_Result ResultOfWriting
            {
                get
                {
                    return Commando.Result.ResultOfWriting;
                }
            }
        }

        /// <summary>
        /// Upper alarm limit counterpart of MinAlarmGrenze. It uses channel codes 0x10 for channel
        /// 1 and 0x15 for channel 2 and the standard codes EBTMaximalenAlarmGrenzenwert and its
        /// setting variant. It has only the constructor without COM port, and its Value getter
        /// never reads on demand: without an executed, error-free read it returns -999999.999999.
        /// </summary>
        [Serializable()]
        public sealed class MaxAlarmGrenze
        {
            /// <summary>
            /// Letzter gesetzter oder gelesener Wert
            /// </summary>
            double priv_Value;
            public double Value
            {
                get
                {
                    if (ResultOfReading.WasExecuted)
                    {
                        if (ResultOfReading.ErrorCode >= 0)
                        {
                            return priv_Value;
                        }
                    }
                    return -999999.999999;
                }
            }

            // Die letzte angezeigte DecimalPointPosition auf der LCD-Anzeige-Einheit...
            DisplayDecimalPointPosition DecimalPointPosition;
            /// <summary>
            /// Owns the result halves that Value, ResultOfReading and ResultOfWriting read; the
            /// DecimalPointPosition above keeps a separate command and result.
            /// </summary>
            cl_sub_Commando Commando;

            /// <summary>
            /// Erzeugung unter EASYBUS-Protokoll
            /// </summary>
            public MaxAlarmGrenze(int param_i32_IDNumber, Int16 param_i16_Address, Int16 param_i16_VersionNumber)
            {
                DecimalPointPosition = new DisplayDecimalPointPosition(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber);
                // The name "MaxAlarmGrenze" becomes "Read MaxAlarmGrenze" and "Write
                // MaxAlarmGrenze" in error reports from this command.
                Commando = new cl_sub_Commando(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber, "MaxAlarmGrenze");
            }


            /// <summary>
            /// Forwards with the flag stored in the command's result, so the last explicit choice
            /// on this object applies.
            /// </summary>
            public Int16 Get(out double out_dbl_MaxAlarmGrenze, Int16 param_i16_ChannelNumber, out cl_sub_Result out_Ergebnis)
            {
                return Get(out out_dbl_MaxAlarmGrenze, param_i16_ChannelNumber, out out_Ergebnis, Commando.ShowErrorMessageBox);
            }

            public Int16 Set(ref double ref_dbl_MaxAlarmGrenze, Int16 param_i16_ChannelNumber, out cl_sub_Result out_Ergebnis)
            {
                return Set(ref ref_dbl_MaxAlarmGrenze, param_i16_ChannelNumber, out out_Ergebnis, Commando.ShowErrorMessageBox);
            }

            /// <param name="out_dbl_MaxAlarmGrenze">Maximumwert der Alarmgrenze des angefragten Value</param>
            /// <param name="param_i16_ChannelNumber">Für EASYBUS-Com/EASYBUS-Prof HART-Addressierung:
            /// 1 - PV Measuredalarm value
            /// 2 - SV Measuredalarm value</param>
            /// <param name="out_Ergebnis">Ergebnis Bei Fehler!</param>
            /// <param name="param_b_ShowErrorMessageBox">Fehlermeldungsflag</param>
            /// <returns>ErrorCode</returns>
            public Int16 Get(out double out_dbl_MaxAlarmGrenze, Int16 param_i16_ChannelNumber, out cl_sub_Result out_Ergebnis, bool param_b_ShowErrorMessageBox)
            {
                // Stores the flag first. Channel 2 selects code 0x15; channel 1 and every other
                // number select 0x10 on the device-specific path, and the standard path ignores
                // the channel.
                Commando.ShowErrorMessageBox = param_b_ShowErrorMessageBox;
                out_dbl_MaxAlarmGrenze = 0.0;
                Int16 i16_result = -38;
                switch (Commando.FirmwareType)
                {
                    case 0x7900000:   // HART
                        {
                            Int32 i32_Channel = 0x10;
                            switch (param_i16_ChannelNumber)
                            {
                                case 1:     // 1 - PV Measuredalarm value
                                    {
                                        i32_Channel = 0x10;
                                    }
                                    break;
                                case 2:     // 2 - SV Measuredalarm value
                                    {
                                        i32_Channel = 0x15;
                                    }
                                    break;
                            }
                            // Gerätespezifische Function 
                            double dbl_Function = i32_Channel;
                            i16_result = Commando.Get(EBTransmitFunktion.EBTEinCodierterManuf_Funktionscode, dbl_Function, 0);
                            // The decimal point is read after the limit, through the separate
                            // command with boxes off. For example, a converted 500 with position 1
                            // gives 50.0.
                            if (i16_result >= 0)
                            {
                                // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                                // Deshalb müssen wir hier an der Schnittstelle die Anzahl der DecimalPointPosition zurückrechnen!

                                Int32 i32_Value = Conversions.ConvertFromUInt16((UInt16)(Commando.Result.ResultOfReading.IntegerValue));
                                Int16 i16_DecimalPointPosition = 0;
                                cl_sub_Result sub_Result;
                                i16_result = DecimalPointPosition.Get(out i16_DecimalPointPosition, out sub_Result, false);
                                if (i16_result >= 0)
                                {
                                    out_dbl_MaxAlarmGrenze = (i32_Value / Math.Pow(10.0, (double)i16_DecimalPointPosition));
                                }
                                else
                                {
                                    // Through the ErrorCode setter, a decimal point failure raises
                                    // the message box under this command's name when the flag is
                                    // on, and it makes Value return its sentinel.
                                    Commando.Result.ResultOfReading.ErrorCode = i16_result;
                                }
                            }
                            out_Ergebnis = Commando.Result.ResultOfReading;
                        }
                        break;
                    default:
                        {
                            // Standardtransmitfunction benutzen
                            i16_result = Commando.Get(EBTransmitFunktion.EBTMaximalenAlarmGrenzenwert, 0.0, 0);
                            if (i16_result >= 0)
                            {
                                out_dbl_MaxAlarmGrenze = Commando.Result.ResultOfReading.FloatValue;
                            }
                            out_Ergebnis = Commando.Result.ResultOfReading;
                        }
                        break;
                }
                // Overwritten after every read, 0.0 after a failure; Value hides that through the
                // read half's error code.
                priv_Value = out_dbl_MaxAlarmGrenze;
                return i16_result;
            }

            /// <summary>
            /// Same order as MinAlarmGrenze.Set: decimal point read with the caller's flag,
            /// scaling, channel choice, encoded write, scaling back. A failed decimal point read
            /// returns its own read result and skips the write.
            /// </summary>
            public Int16 Set(ref double ref_dbl_MaxAlarmGrenze, Int16 param_i16_ChannelNumber, out cl_sub_Result out_Ergebnis, bool param_b_ShowErrorMessageBox)
            {
                Commando.ShowErrorMessageBox = param_b_ShowErrorMessageBox;
                Int16 i16_result = -38;
                switch (Commando.FirmwareType)
                {
                    case 0x7900000:   // HART
                        {
                            // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                            Int16 i16_SetDecimalPointPosition = 0;
                            cl_sub_Result sub_SetResult;
                            i16_result = DecimalPointPosition.Get(out i16_SetDecimalPointPosition, out sub_SetResult, param_b_ShowErrorMessageBox);
                            if (i16_result < 0)
                            {
                                out_Ergebnis = sub_SetResult;
                                break;
                            }
                            // Math.Round rounds halves to the even neighbour. For example, -2.5
                            // with position 0 becomes -2, and 3.5 becomes 4.
                            ref_dbl_MaxAlarmGrenze = Math.Round(ref_dbl_MaxAlarmGrenze * Math.Pow(10.0, (double)i16_SetDecimalPointPosition));

                            Int32 i32_Channel = 0x10;
                            switch (param_i16_ChannelNumber)
                            {
                                case 1:     // 1 - PV Measuredalarm value
                                    {
                                        i32_Channel = 0x10;
                                    }
                                    break;
                                case 2:     // 2 - SV Measuredalarm value
                                    {
                                        i32_Channel = 0x15;
                                    }
                                    break;
                            }

                            // After the Int16 cast and Conversions.ConvertFromInt16 the value goes
                            // in the integer field. 0x10 plus 256 gives 272 and 0x15 plus 256
                            // gives 277 in the float field.
                            Int32 f_i16_Value = Conversions.ConvertFromInt16((Int16)(ref_dbl_MaxAlarmGrenze));
                            // Gerätespezifische Function 
                            double f_dbl_Info = i32_Channel + 256;
                            i16_result = Commando.Set(EBTransmitFunktion.EBTEinCodierterManuf_Funktionscode, ref f_dbl_Info, ref f_i16_Value);
                            // The confirmed raw value is divided by ten to the power of the
                            // position read before the write, so a position change on the device
                            // between these two calls is not seen here.
                            if (i16_result >= 0)
                            {
                                // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                                // Deshalb müssen wir hier an der Schnittstelle die Anzahl der DecimalPointPosition zurückrechnen!
                                f_i16_Value = Conversions.ConvertFromUInt16((UInt16)(Commando.Result.ResultOfWriting.IntegerValue));
                                ref_dbl_MaxAlarmGrenze = (f_i16_Value / Math.Pow(10.0, (double)i16_SetDecimalPointPosition));
                            }
                            out_Ergebnis = Commando.Result.ResultOfWriting;
                        }
                        break;
                    default:
                        {
                            // Wir benutzen das Standard-Commando!
                            double f_dbl_Wert = ref_dbl_MaxAlarmGrenze;
                            Int32 dbl_Info = 0;
                            // The standard write sends the limit as a float with info 0; only a
                            // success copies the device's reply float into the ref argument.
                            i16_result = Commando.Set(EBTransmitFunktion.EBTMaximalenAlarmGrenzenwertSetzen, ref f_dbl_Wert, ref dbl_Info);
                            if (i16_result >= 0)
                            {
                                ref_dbl_MaxAlarmGrenze = Commando.Result.ResultOfWriting.FloatValue;
                            }
                            out_Ergebnis = Commando.Result.ResultOfWriting;
                        }
                        break;
                }
                // The stored value changes only when the write succeeded; otherwise the last good
                // value stays.
                if (i16_result >= 0)
                {
                    priv_Value = ref_dbl_MaxAlarmGrenze;
                }
                return i16_result;
            }

            /// <summary>
            /// Ergebnis des letzten Lesezugriffes!
            /// </summary>
            public cl_sub_Result ResultOfReading
            {
                get
                {
                    return Commando.Result.ResultOfReading;
                }
            }

            /// <summary>
            /// Ergebnis des letzten Schreibzugriffes!
            /// </summary>
            public cl_sub_Result ResultOfWriting
            {
                get
                {
                    return Commando.Result.ResultOfWriting;
                }
            }
        }

        /// <summary>
        /// Reads and writes the lower display range limit. It follows the same pattern as the alarm
        /// limit classes but without channels. The device-specific path uses fixed code 0x6, scaled
        /// by the display decimal point position. The standard path uses
        /// EBTMinimalenAnzeigeBereichswert and its setting variant.
        /// </summary>
        [Serializable()]
        public sealed class MinAnzeigeBereichsGrenze
        {
            /// <summary>
            /// Letzter gesetzter oder gelesener Wert
            /// </summary>
            double priv_Value;
            public double Value
            {
                get
                {
                    if (ResultOfReading.WasExecuted)
                    {
                        if (ResultOfReading.ErrorCode >= 0)
                        {
                            return priv_Value;
                        }
                    }
                    return -999999.999999;
                }
            }

            // Die letzte angezeigte DecimalPointPosition auf der LCD-Anzeige-Einheit...
            DisplayDecimalPointPosition DecimalPointPosition;
            cl_sub_Commando Commando;

            /// <summary>
            /// Erzeugung unter EASYBUS-Protokoll
            /// </summary>
            public MinAnzeigeBereichsGrenze(int param_i32_IDNumber, Int16 param_i16_Address, Int16 param_i16_VersionNumber)
            {
                // The decimal point command is built from the same ID, address and version, so it
                // addresses the same device.
                DecimalPointPosition = new DisplayDecimalPointPosition(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber);
                Commando = new cl_sub_Commando(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber, "MinAlarmGrenze");
            }


            /// <summary>
            /// Forwards with the flag stored in the command's result, the last explicit choice made
            /// on this object.
            /// </summary>
            public Int16 Get(out double out_dbl_MinAnzeigeBereichsGrenze, out cl_sub_Result out_Ergebnis)
            {
                return Get(out out_dbl_MinAnzeigeBereichsGrenze, out out_Ergebnis, Commando.ShowErrorMessageBox);
            }

            public Int16 Set(ref double ref_dbl_MinAnzeigeBereichsGrenze, out cl_sub_Result out_Ergebnis)
            {
                return Set(ref ref_dbl_MinAnzeigeBereichsGrenze, out out_Ergebnis, Commando.ShowErrorMessageBox);
            }

            /// <param name="out_dbl_MinAnzeigeBereichsGrenze">Untere Grenze des Messbereichwertes</param>
            /// <param name="out_Ergebnis">Ergebnis Bei Fehler!</param>
            /// <param name="param_b_ShowErrorMessageBox">Fehlermeldungsflag</param>
            /// <returns>ErrorCode</returns>
            public Int16 Get(out double out_dbl_MinAnzeigeBereichsGrenze, out cl_sub_Result out_Ergebnis, bool param_b_ShowErrorMessageBox)
            {
                // Stores the flag first; -38 would only be returned if no branch ran, which the
                // default case rules out.
                Commando.ShowErrorMessageBox = param_b_ShowErrorMessageBox;
                out_dbl_MinAnzeigeBereichsGrenze = 0.0;
                Int16 i16_result = -38;
                switch (Commando.FirmwareType)
                {
                    case 0x7900000:   // HART
                        {
                            // Fixed code 0x6 is sent as float 6.0 for reading; writing uses 6 plus
                            // 256, that is 262.
                            Int32 i32_Channel = 0x6;
                            // Gerätespezifische Function 
                            double dbl_Function = i32_Channel;
                            i16_result = Commando.Get(EBTransmitFunktion.EBTEinCodierterManuf_Funktionscode, dbl_Function, 0);
                            if (i16_result >= 0)
                            {
                                // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                                // Deshalb müssen wir hier an der Schnittstelle die Anzahl der DecimalPointPosition zurückrechnen!

                                Int32 i32_Value = Conversions.ConvertFromUInt16((UInt16)(Commando.Result.ResultOfReading.IntegerValue));
                                Int16 i16_DecimalPointPosition = 0;
                                cl_sub_Result sub_Result;
                                // The decimal point read runs after the limit read. If it fails,
                                // the raw limit is discarded, the out value stays 0.0 and the
                                // decimal point code becomes this read's error code.
                                i16_result = DecimalPointPosition.Get(out i16_DecimalPointPosition, out sub_Result, false);
                                if (i16_result >= 0)
                                {
                                    out_dbl_MinAnzeigeBereichsGrenze = (i32_Value / Math.Pow(10.0, (double)i16_DecimalPointPosition));
                                }
                                else
                                {
                                    // Setting the code through the property raises the box under
                                    // this command's name when the flag is on, although the
                                    // decimal point read itself ran silently.
                                    Commando.Result.ResultOfReading.ErrorCode = i16_result;
                                }
                            }
                            out_Ergebnis = Commando.Result.ResultOfReading;
                        }
                        break;
                    default:
                        {
                            // Standardtransmitfunction benutzen
                            i16_result = Commando.Get(EBTransmitFunktion.EBTMinimalenAnzeigeBereichswert, 0.0, 0);
                            if (i16_result >= 0)
                            {
                                out_dbl_MinAnzeigeBereichsGrenze = Commando.Result.ResultOfReading.FloatValue;
                            }
                            out_Ergebnis = Commando.Result.ResultOfReading;
                        }
                        break;
                }
                // Overwritten after every read, 0.0 after a failure; Value then returns its
                // sentinel because of the negative read code.
                priv_Value = out_dbl_MinAnzeigeBereichsGrenze;
                return i16_result;
            }

            /// <summary>
            /// The device-specific path needs the decimal point position before it can scale. If
            /// that read fails, out_Ergebnis is the decimal point result and no write is sent.
            /// </summary>
            public Int16 Set(ref double ref_dbl_MinAnzeigeBereichsGrenze, out cl_sub_Result out_Ergebnis, bool param_b_ShowErrorMessageBox)
            {
                Commando.ShowErrorMessageBox = param_b_ShowErrorMessageBox;
                Int16 i16_result = -38;
                switch (Commando.FirmwareType)
                {
                    case 0x7900000:   // HART
                        {
                            // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                            Int16 i16_SetDecimalPointPosition = 0;
                            cl_sub_Result sub_SetResult;
                            i16_result = DecimalPointPosition.Get(out i16_SetDecimalPointPosition, out sub_SetResult, param_b_ShowErrorMessageBox);
                            if (i16_result < 0)
                            {
                                out_Ergebnis = sub_SetResult;
                                break;
                            }
                            // For example, 10.25 with position 2 becomes 1025 in the ref argument;
                            // it is turned back into display units only after a successful write.
                            ref_dbl_MinAnzeigeBereichsGrenze = Math.Round(ref_dbl_MinAnzeigeBereichsGrenze * Math.Pow(10.0, (double)i16_SetDecimalPointPosition));

                            Int32 i32_Channel = 0x6;

                            // The Int16 cast and Conversions.ConvertFromInt16 prepare the integer
                            // field; code 0x6 plus 256 (262) goes in the float field.
                            Int32 f_i16_Value = Conversions.ConvertFromInt16((Int16)(ref_dbl_MinAnzeigeBereichsGrenze));
                            // Gerätespezifische Function 
                            double f_dbl_Info = i32_Channel + 256;
                            i16_result = Commando.Set(EBTransmitFunktion.EBTEinCodierterManuf_Funktionscode, ref f_dbl_Info, ref f_i16_Value);
                            if (i16_result >= 0)
                            {
                                // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                                // Deshalb müssen wir hier an der Schnittstelle die Anzahl der DecimalPointPosition zurückrechnen!
                                f_i16_Value = Conversions.ConvertFromUInt16((UInt16)(Commando.Result.ResultOfWriting.IntegerValue));
                                // Scaled back with the position used for sending. For example, a
                                // confirmed 1025 with position 2 gives 10.25.
                                ref_dbl_MinAnzeigeBereichsGrenze = (f_i16_Value / Math.Pow(10.0, (double)i16_SetDecimalPointPosition));
                            }
                            out_Ergebnis = Commando.Result.ResultOfWriting;
                        }
                        break;
                    default:
                        {
                            // Wir benutzen das Standard-Commando!
                            double f_dbl_Wert = ref_dbl_MinAnzeigeBereichsGrenze;
                            Int32 dbl_Info = 0;
                            // The standard write sends the float with info 0; only on success does
                            // the ref argument take the device's reply float.
                            i16_result = Commando.Set(EBTransmitFunktion.EBTMinimalenAnzeigeBereichswertSetzen, ref f_dbl_Wert, ref dbl_Info);
                            if (i16_result >= 0)
                            {
                                ref_dbl_MinAnzeigeBereichsGrenze = Commando.Result.ResultOfWriting.FloatValue;
                            }
                            out_Ergebnis = Commando.Result.ResultOfWriting;
                        }
                        break;
                }
                // The stored value changes only on success, so a failed write keeps the previous
                // value available through Value.
                if (i16_result >= 0)
                {
                    priv_Value = ref_dbl_MinAnzeigeBereichsGrenze;
                }
                return i16_result;
            }

            /// <summary>
            /// Ergebnis des letzten Lesezugriffes!
            /// </summary>
            public cl_sub_Result ResultOfReading
            {
                get
                {
                    return Commando.Result.ResultOfReading;
                }
            }

            /// <summary>
            /// Ergebnis des letzten Schreibzugriffes!
            /// </summary>
            public cl_sub_Result ResultOfWriting
            {
                get
                {
                    return Commando.Result.ResultOfWriting;
                }
            }
        }

        /// <summary>
        /// Upper display range limit counterpart of MinAnzeigeBereichsGrenze. The device-specific
        /// path uses fixed code 0x7, sent as 7.0 for reading and as 263 for writing. The standard
        /// path uses EBTMaximalenAnzeigeBereichswert and its setting variant.
        /// </summary>
        [Serializable()]
        public sealed class MaxAnzeigeBereichsGrenze
        {
            /// <summary>
            /// Letzter gesetzter oder gelesener Wert
            /// </summary>
            double priv_Value;
            public double Value
            {
                get
                {
                    if (ResultOfReading.WasExecuted)
                    {
                        if (ResultOfReading.ErrorCode >= 0)
                        {
                            return priv_Value;
                        }
                    }
                    return -999999.999999;
                }
            }

            // Die letzte angezeigte DecimalPointPosition auf der LCD-Anzeige-Einheit...
            DisplayDecimalPointPosition DecimalPointPosition;
            cl_sub_Commando Commando;

            /// <summary>
            /// Erzeugung unter EASYBUS-Protokoll
            /// </summary>
            public MaxAnzeigeBereichsGrenze(int param_i32_IDNumber, Int16 param_i16_Address, Int16 param_i16_VersionNumber)
            {
                // The decimal point command addresses the same device through the same ID, address
                // and version.
                DecimalPointPosition = new DisplayDecimalPointPosition(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber);
                Commando = new cl_sub_Commando(param_i32_IDNumber, param_i16_Address, param_i16_VersionNumber, "MinAlarmGrenze");
            }


            /// <summary>
            /// Forwards with the flag stored in the command's result.
            /// </summary>
            public Int16 Get(out double out_dbl_MaxAnzeigeBereichsGrenze, out cl_sub_Result out_Ergebnis)
            {
                return Get(out out_dbl_MaxAnzeigeBereichsGrenze, out out_Ergebnis, Commando.ShowErrorMessageBox);
            }

            public Int16 Set(ref double ref_dbl_MaxAnzeigeBereichsGrenze, out cl_sub_Result out_Ergebnis)
            {
                return Set(ref ref_dbl_MaxAnzeigeBereichsGrenze, out out_Ergebnis, Commando.ShowErrorMessageBox);
            }

            /// <summary>
            /// Stores the flag first, so both the limit read and the copied decimal point error use
            /// it for the message box.
            /// </summary>
            public Int16 Get(out double out_dbl_MaxAnzeigeBereichsGrenze, out cl_sub_Result out_Ergebnis, bool param_b_ShowErrorMessageBox)
            {
                Commando.ShowErrorMessageBox = param_b_ShowErrorMessageBox;
                out_dbl_MaxAnzeigeBereichsGrenze = 0.0;
                Int16 i16_result = -38;
                switch (Commando.FirmwareType)
                {
                    case 0x7900000:   // HART
                        {
                            Int32 i32_Channel = 0x7;
                            // Gerätespezifische Function 
                            double dbl_Function = i32_Channel;
                            i16_result = Commando.Get(EBTransmitFunktion.EBTEinCodierterManuf_Funktionscode, dbl_Function, 0);
                            // For example, a converted 2000 with decimal position 1 gives 200.0.
                            // The position is fetched after the limit through the separate command
                            // with boxes off.
                            if (i16_result >= 0)
                            {
                                // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                                // Deshalb müssen wir hier an der Schnittstelle die Anzahl der DecimalPointPosition zurückrechnen!

                                Int32 i32_Value = Conversions.ConvertFromUInt16((UInt16)(Commando.Result.ResultOfReading.IntegerValue));
                                Int16 i16_DecimalPointPosition = 0;
                                cl_sub_Result sub_Result;
                                i16_result = DecimalPointPosition.Get(out i16_DecimalPointPosition, out sub_Result, false);
                                if (i16_result >= 0)
                                {
                                    out_dbl_MaxAnzeigeBereichsGrenze = (i32_Value / Math.Pow(10.0, (double)i16_DecimalPointPosition));
                                }
                                else
                                {
                                    // Through the setter, a decimal point failure shows up in this
                                    // read half, with a message box when the flag is on.
                                    Commando.Result.ResultOfReading.ErrorCode = i16_result;
                                }
                            }
                            out_Ergebnis = Commando.Result.ResultOfReading;
                        }
                        break;
                    default:
                        {
                            // Standardtransmitfunction benutzen
                            i16_result = Commando.Get(EBTransmitFunktion.EBTMaximalenAnzeigeBereichswert, 0.0, 0);
                            if (i16_result >= 0)
                            {
                                out_dbl_MaxAnzeigeBereichsGrenze = Commando.Result.ResultOfReading.FloatValue;
                            }
                            out_Ergebnis = Commando.Result.ResultOfReading;
                        }
                        break;
                }
                // Overwritten after every read, 0.0 after a failure.
                priv_Value = out_dbl_MaxAnzeigeBereichsGrenze;
                return i16_result;
            }

            /// <summary>
            /// Decimal point read first with the caller's flag, then scaling with Math.Round, the
            /// Int16 cast and Conversions.ConvertFromInt16, then the encoded write with 0x7 plus
            /// 256.
            /// </summary>
            public Int16 Set(ref double ref_dbl_MaxAnzeigeBereichsGrenze, out cl_sub_Result out_Ergebnis, bool param_b_ShowErrorMessageBox)
            {
                Commando.ShowErrorMessageBox = param_b_ShowErrorMessageBox;
                Int16 i16_result = -38;
                switch (Commando.FirmwareType)
                {
                    case 0x7900000:   // HART
                        {
                            // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                            Int16 i16_SetDecimalPointPosition = 0;
                            cl_sub_Result sub_SetResult;
                            i16_result = DecimalPointPosition.Get(out i16_SetDecimalPointPosition, out sub_SetResult, param_b_ShowErrorMessageBox);
                            if (i16_result < 0)
                            {
                                out_Ergebnis = sub_SetResult;
                                break;
                            }
                            // For example, 99.95 with position 1 becomes about 999.5 and is
                            // rounded to the even neighbour before the Int16 cast.
                            ref_dbl_MaxAnzeigeBereichsGrenze = Math.Round(ref_dbl_MaxAnzeigeBereichsGrenze * Math.Pow(10.0, (double)i16_SetDecimalPointPosition));

                            Int32 i32_Channel = 0x7;

                            Int32 f_i16_Value = Conversions.ConvertFromInt16((Int16)(ref_dbl_MaxAnzeigeBereichsGrenze));
                            // Gerätespezifische Function 
                            double f_dbl_Info = i32_Channel + 256;
                            i16_result = Commando.Set(EBTransmitFunktion.EBTEinCodierterManuf_Funktionscode, ref f_dbl_Info, ref f_i16_Value);
                            if (i16_result >= 0)
                            {
                                // Darstellung dieses Wertes ist wie die Anzeige auf der LCD-Anzeige-Einheit...
                                // Deshalb müssen wir hier an der Schnittstelle die Anzahl der DecimalPointPosition zurückrechnen!
                                f_i16_Value = Conversions.ConvertFromUInt16((UInt16)(Commando.Result.ResultOfWriting.IntegerValue));
                                // Scaled back with the same position that was used before sending.
                                ref_dbl_MaxAnzeigeBereichsGrenze = (f_i16_Value / Math.Pow(10.0, (double)i16_SetDecimalPointPosition));
                            }
                            out_Ergebnis = Commando.Result.ResultOfWriting;
                        }
                        break;
                    default:
                        {
                            // Wir benutzen das Standard-Commando!
                            double f_dbl_Wert = ref_dbl_MaxAnzeigeBereichsGrenze;
                            Int32 dbl_Info = 0;
                            // The standard write sends the float with info 0; only a success
                            // copies the reply into the ref argument.
                            i16_result = Commando.Set(EBTransmitFunktion.EBTMaximalenAnzeigeBereichswertSetzen, ref f_dbl_Wert, ref dbl_Info);
                            if (i16_result >= 0)
                            {
                                ref_dbl_MaxAnzeigeBereichsGrenze = Commando.Result.ResultOfWriting.FloatValue;
                            }
                            out_Ergebnis = Commando.Result.ResultOfWriting;
                        }
                        break;
                }
                // The stored value changes only on success.
                if (i16_result >= 0)
                {
                    priv_Value = ref_dbl_MaxAnzeigeBereichsGrenze;
                }
                return i16_result;
            }

            /// <summary>
            /// Ergebnis des letzten Lesezugriffes!
            /// </summary>
            public cl_sub_Result ResultOfReading
            {
                get
                {
                    return Commando.Result.ResultOfReading;
                }
            }

            /// <summary>
            /// Ergebnis des letzten Schreibzugriffes!
            /// </summary>
            public cl_sub_Result ResultOfWriting
            {
                get
                {
                    return Commando.Result.ResultOfWriting;
                }
            }
        }

        /// <summary>
        /// Def der Standard EASYBUS-Format Befehle...
        /// </summary>
        [Serializable()]
        public class cl_sub_Commando : ISerializable
        {
            #region Eigenschaften

            /// <summary>
            /// Read only by GetObjectData in this class; the IDNumber setter stores the full ID
            /// here and its masked part in TypeNumber.
            /// </summary>
            int ID_Number = 0;

            /// <summary>
            /// Bausteinadresse
            /// </summary>
            Int16 Address = 0;

            /// <summary>
            /// Masked firmware type, derived only by the IDNumber setter; the parameter classes
            /// compare it with 0x7900000.
            /// </summary>
            int TypeNumber = 0;
            Int16 VersionNumber = 0;

            /// <summary>
            /// Created by both public constructors and restored by deserialization. Every pseudo
            /// property below dereferences it, so it must not be null.
            /// </summary>
            cl_Result CommandoResult;

            #region Com-Schnittstelle

            /// <summary>
            /// Port settings are used only when UseComPort is true. Only the seven-argument
            /// constructor sets it; otherwise Get and Set transmit without OpenCom or CloseCom.
            /// </summary>
            Int16 COMSchnittstelle = 1;
            Int16 PegelWandlerType = 6;
            Int16 BaudRate = 4800;
            /// <summary>
            /// Not serialized, so a deserialized command transmits without opening a port.
            /// </summary>
            bool UseComPort = false;

            #endregion

            #endregion

            #region pseudo Properties

            /// <summary>
            /// Bestimmung der Systemsprache
            /// </summary>
            public Sprache SystemLanguage
            {
                // Reads the language from cl_Result, which answers from the read half; setting
                // writes both halves.
                get
                {
                    return this.CommandoResult.SystemLanguage;
                }
                set
                {
                    this.CommandoResult.SystemLanguage = value;
                }
            }

            /// <summary>
            /// MessageBox auslösen oder keine Dialoge auslösen....
            /// </summary>
            public bool ShowErrorMessageBox
            {
                // Returns the read half's flag. The setter goes through cl_Result and writes both
                // halves, which is how a parameter class's flag reaches every error code set on
                // this command.
                get
                {
                    return this.CommandoResult.ShowErrorMessageBox;
                }
                set
                {
                    this.CommandoResult.ShowErrorMessageBox = value;
                }
            }

            /// <summary>
            /// Benutzt diese Klasse die COM-Schnittstelle zur Kommunikation?
            /// </summary>
            public bool IsComPortUsed
            {
                // Lets MinAlarmGrenze.Value decide whether an on-demand read is possible.
                get
                {
                    return UseComPort;
                }
            }

            /// <summary>
            /// Zugriff auf die Ergebnisstruktur des Commandos...(Lesen bzw. Schreiben)
            /// </summary>
            public cl_Result Result
            {
                get
                {
                    // The object returned is the command's own cl_Result; callers that keep it see
                    // every later Get and Set.
                    return this.CommandoResult;
                }
            }

            /// <summary>
            /// Write-only. The mask keeps bits 20 to 27. For example, 0x07912345 &amp; 0x0FF00000 =
            /// 0x07900000, the firmware type the parameter classes switch on; the lower 20 bits do
            /// not affect FirmwareType.
            /// </summary>
            public int IDNumber
            {
                set
                {
                    TypeNumber = value & (int)(0x0FF00000);
                    ID_Number = value;
                }
            }

            /// <summary>
            /// Versionsnummer der Firmware
            /// </summary>
            public Int16 FirmwareVersion
            {
                get
                {
                    return VersionNumber;
                }
            }

            /// <summary>
            /// Versionstype (Bedeutung siehe EASYBUSTerm.hpp Z. 265ff)
            /// </summary>
            public int FirmwareType
            {
                get
                {
                    return TypeNumber;
                }
            }

            /// <summary>
            /// Bausteinadresse
            /// </summary>
            public Int16 ModuleAddress
            {
                get
                {
                    return Address;
                }
            }

            #endregion
        
            /// <summary>
            /// Erzeugung des Commandos, International EASYBUS-Protocol....
            /// </summary>
            /// <param name="param_i32_IDNumber">IDNumber</param>
            /// <param name="param_i16_Address">nach EASYBUS-Protokoll</param>
            /// <param name="param_i16_VersionNumber">nach EASYBUS-Protokoll</param>
            /// <param name="param_str_Befehl">aktueller Befehl als Text</param>
            public cl_sub_Commando(int param_i32_IDNumber, Int16 param_i16_Address, Int16 param_i16_VersionNumber, string param_str_Befehl)
            {
                // The IDNumber assignment runs the setter, which fills both ID_Number and
                // TypeNumber.
                VersionNumber = param_i16_VersionNumber;
                IDNumber = param_i32_IDNumber;
                Address = param_i16_Address;

                // The command text becomes the "Read …" and "Write …" labels of the two result
                // halves.
                CommandoResult = new cl_Result(param_str_Befehl);
            }

            /// <summary>
            /// Erzeugung des Commandos, International EASYBUS-Protocol....
            /// </summary>
            /// <param name="param_i32_IDNumber">IDNumber</param>
            /// <param name="param_i16_Address">nach EASYBUS-Protokoll</param>
            /// <param name="param_i16_VersionNumber">nach EASYBUS-Protokoll</param>
            /// <param name="param_str_Befehl">aktueller Befehl als Text</param>
            public cl_sub_Commando(int param_i32_IDNumber, Int16 param_i16_Address, Int16 param_i16_VersionNumber, string param_str_Befehl, Int16 param_i16_ComPortNumber, Int16 param_i16_BaudRate, Int16 param_i16_Pegelwandler)
            {
                VersionNumber = param_i16_VersionNumber;
                IDNumber = param_i32_IDNumber;
                Address = param_i16_Address;

                // The result is created the same way as in the four-argument constructor, so only
                // the port handling differs between the two.
                CommandoResult = new cl_Result(param_str_Befehl);

                // From now on every Get and Set opens the port before and closes it after its own
                // single transmission.
                UseComPort = true;

                PegelWandlerType = param_i16_Pegelwandler;
                COMSchnittstelle = param_i16_ComPortNumber;
                BaudRate = param_i16_BaudRate;
            }

            /// <summary>
            /// Allgemeine Funktion für die Ausführung von EASYBUSTransmitfunctions
            /// Falls ein Fehler auftritt, ist der ErrorCode in dieser Klassen-Instanz gespeichert!
            /// </summary>
            /// <param name="param_TransmitCode">Siehe EASYBUSterm.hpp</param>
            /// <param name="param_dbl_FloatValue">Wert bzw. Funktionscode</param>
            /// <param name="param_i32_IntegerValue">Info-Feld</param>
            /// <returns>read op Errorcode</returns>
            public Int16 Get(EBTransmitFunktion param_TransmitCode, double param_dbl_FloatValue, Int32 param_i32_IntegerValue)
            {
                // Loads the request into the read half. FloatValue and IntegerValue are passed by
                // ref to Transmit, so they go out as request values (function code or value, info
                // field) and come back with the reply. WasExecuted is set before the bus call, so
                // a failed transmission still counts as executed and Value getters then show their
                // sentinels instead of stale numbers.
                CommandoResult.ResultOfReading.WasExecuted = false;

                CommandoResult.ResultOfReading.FloatValue = param_dbl_FloatValue;
                CommandoResult.ResultOfReading.IntegerValue = param_i32_IntegerValue;

                CommandoResult.ResultOfReading.WasExecuted = true;

                // Reset to 0 so that without a COM port the transmission below runs. With a port,
                // a negative OpenCom result skips the transmission and is returned, raising the
                // box when the flag is on.
                CommandoResult.ResultOfReading.ErrorCode = 0;
                if (UseComPort)
                {
                    CommandoResult.ResultOfReading.ErrorCode = Functions.OpenCom(COMSchnittstelle, BaudRate, PegelWandlerType);
                }
                if (CommandoResult.ResultOfReading.ErrorCode >= 0)	// kein Fehler
                {	
                    // Priority, FloatValue and IntegerValue are public fields, which is what
                    // allows them to be passed by ref and filled directly by Transmit.
                    CommandoResult.ResultOfReading.ErrorCode = Functions.Transmit(Address, param_TransmitCode, ref CommandoResult.ResultOfReading.Priority, ref CommandoResult.ResultOfReading.FloatValue, ref CommandoResult.ResultOfReading.IntegerValue);
                    // After a transmission error the port is closed, but CloseCom's result is
                    // dropped, so the transmission's code stays the returned error.
                    if (CommandoResult.ResultOfReading.ErrorCode < 0)	// Fehler
                    {
                        if (UseComPort)
                        {
                            Int16 Errorcode = Functions.CloseCom(COMSchnittstelle);
                        }
                    }
                    else
                    {
                        // After a successful transmission the error code becomes CloseCom's
                        // result. A close failure therefore turns a good read into an error while
                        // the reply values stay in the read half.
                        if (UseComPort)
                        {
                            CommandoResult.ResultOfReading.ErrorCode = Functions.CloseCom(COMSchnittstelle);
                        }
                    }
                }
                // Returns the code stored in the read half, the same value callers and Value
                // getters check afterwards.
                return CommandoResult.ResultOfReading.ErrorCode;
            }

            /// <summary>
            /// Allgemeine Funktion für die Ausführung von EASYBUSTransmitfunctions
            /// Falls ein Fehler auftritt, ist der ErrorCode in dieser Klassen-Instanz gespeichert!
            /// </summary>
            /// <param name="param_TransmitCode">Siehe EASYBUSterm.hpp</param>
            /// <param name="ref_dbl_FloatValue">Wert bzw. Funktionscode</param>
            /// <param name="ref_i32_IntegerValue">Info-Feld</param>
            /// <returns>write op Errorcode</returns>
            public Int16 Set(EBTransmitFunktion param_TransmitCode, ref double ref_dbl_FloatValue, ref Int32 ref_i32_IntegerValue)
            {
                // Mirrors Get for the write half: request values in, reply values out through the
                // same fields, WasExecuted set before the bus call.
                CommandoResult.ResultOfWriting.WasExecuted = false;

                CommandoResult.ResultOfWriting.FloatValue = ref_dbl_FloatValue;
                CommandoResult.ResultOfWriting.IntegerValue = ref_i32_IntegerValue;

                CommandoResult.ResultOfWriting.WasExecuted = true;

                // schreiben
                CommandoResult.ResultOfWriting.ErrorCode = 0;
                // Resetting to 0 before OpenCom means a command without a port goes straight to
                // the transmission.
                if (UseComPort)
                {
                    CommandoResult.ResultOfWriting.ErrorCode = Functions.OpenCom(COMSchnittstelle, BaudRate, PegelWandlerType);
                }
                // An OpenCom failure returns at once. CloseCom is not called on this path, and the
                // ref arguments keep their input.
                if (CommandoResult.ResultOfWriting.ErrorCode < 0)
                {
                    return CommandoResult.ResultOfWriting.ErrorCode;
                }
                // The write half's FloatValue and IntegerValue are sent by ref and overwritten
                // with the device's reply.
                CommandoResult.ResultOfWriting.ErrorCode = Functions.Transmit(Address, param_TransmitCode, ref CommandoResult.ResultOfWriting.Priority, ref CommandoResult.ResultOfWriting.FloatValue, ref CommandoResult.ResultOfWriting.IntegerValue);
                // The port is closed after the transmission whatever its outcome. CloseCom's
                // result is ignored, so unlike Get a close failure does not change the write's
                // error code.
                if (UseComPort)
                {
                    Functions.CloseCom(COMSchnittstelle);
                }
                // On success, and on -44, the ref arguments receive the values the device
                // returned. On any other error they keep what the caller sent.
                if (CommandoResult.ResultOfWriting.ErrorCode >= 0)
                {
                    ref_dbl_FloatValue = CommandoResult.ResultOfWriting.FloatValue;
                    ref_i32_IntegerValue = CommandoResult.ResultOfWriting.IntegerValue;
                }
                else if (CommandoResult.ResultOfWriting.ErrorCode == -44)   // Error_ValueOutOfRange
                {
                    // Tatsächlich gültige Werte übergeben...
                    ref_dbl_FloatValue = CommandoResult.ResultOfWriting.FloatValue;
                    ref_i32_IntegerValue = CommandoResult.ResultOfWriting.IntegerValue;
                }
                // Returns the code stored in the write half; on -44 the caller has both the code
                // and the device's values.
                return CommandoResult.ResultOfWriting.ErrorCode;
            }

            #region Serialisation

            /// <summary>
            /// Restores result, ID, address, type and version. COM settings are not stored, so
            /// UseComPort comes back false and the port fields take their initial values 1, 6 and
            /// 4800.
            /// </summary>
            private cl_sub_Commando(SerializationInfo info, StreamingContext context)
            {
                try
                {
                    // CommandoResult is restored through cl_Result's own private constructor. Key
                    // names here must match those written in GetObjectData.
                    CommandoResult = (cl_Result)info.GetValue("CommandoResult", typeof(cl_Result));
                    ID_Number = info.GetInt32("ID_Number");
                    Address = info.GetInt16("Address");
                    TypeNumber = info.GetInt32("TypeNumber");
                    VersionNumber = info.GetInt16("VersionNumber");
                }
                catch (Exception ex)
                {
                    // StackTrace(true) with frame 0 gives this constructor's method, file and line
                    // for the log text. The exception is written to the event log and rethrown
                    // wrapped with the assembly name, so a failed restore aborts instead of
                    // yielding a partly filled command.
                    StackTrace st = new StackTrace(true);
                    string LogText = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                    EventLogging.WriteEventLog(LogText + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                    throw new Exception(LogText + " failed...\n" + Assembly.GetExecutingAssembly().FullName.ToString(), ex);
                }
            }

            // ISerializable-Implementierung
            // Beachtet Klassenhierarchien, übernimmt richtige Typ-Informationen
            //
            // (*WICHTIG, falls in einer bestehenden Klassenhierarchie
            // die abgeleiteten Klassen ebenfalls Serialisiert werden sollen:
            // Bei der kompletten  Serialisation info.AddValue( ... ) selbigen Klassen-Name angeben 
            // (dies gilt v.a. in der abgeleiteten Klasse bzw. nachträglich implementiert werden!) 
            // => da sonst -falls der angegebene Klassenname einfach die Basisklassen-Typenbeschreibung erhalt 
            // und falls in beiden Klassen eine Property die selben Namen hat -was praktisch ohne Bedeutung ist da nur der Wert zufaellig vorhanden ist, es aber nicht der korrekte Wert ist- der falsche Wert deserialisiert wird (undefiniert), d.h. es kommt zu undefinierten Zuständen, v.a. wenn der Wert ungültig wird...
            void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
                try
                {
                    // TypeNumber is stored alongside ID_Number, so the restore reads it back
                    // directly instead of going through the IDNumber setter.
                    info.AddValue("CommandoResult", CommandoResult);
                    info.AddValue("ID_Number", ID_Number);
                    info.AddValue("Address", Address);
                    info.AddValue("TypeNumber", TypeNumber);
                    info.AddValue("VersionNumber", VersionNumber);
                }
                catch (Exception ex)
                {
                    // Same logging and rethrow as in the deserialization constructor;
                    // serialization stops with the wrapped exception, which carries the original
                    // as its inner exception.
                    StackTrace st = new StackTrace(true);
                    string LogText = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber();
                    EventLogging.WriteEventLog(LogText + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                    throw new Exception(LogText + " failed...\n" + Assembly.GetExecutingAssembly().FullName.ToString(), ex);
                }
            }
            #endregion
        }
        #endregion
    }
}
