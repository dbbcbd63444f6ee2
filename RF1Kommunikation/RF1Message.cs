using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO.Ports;
using NeedfulThings;
using EASYBUSCommands;

namespace RF1Kommunikation
{
    /// <summary>
    /// Kommandos, welche ein EASY-DI-Sensor versteht und bearbeiten kann:<BR></BR>
    /// Microcontroller (RF1-Tranceiver) -> Server PC;  0x80 - 0x9F
    /// Server PC -> Microcontroller (RF1-Tranceiver);  0xA0 - 0xBF
    /// Bidirektional;  0xC0 - 0xDF
    /// Markercode Received;  0xE0 - 0xFF = Received
    /// </summary>
    public enum Kommando : int
    {
        /// <summary>
        /// Der Sensor hat erkannt, dass ein ungültiger Access Point verwendet worden ist, <BR></BR>
        /// und fordert nun neue Access Point Information an, welche zwischen PC und Sensor ausgetauscht werden. <BR></BR>
        /// Q:<BR></BR>
        /// Q+A:<BR></BR>
        /// A:N/A
        /// </summary>
        SensorFordertNeuenAccessPointAn = 0x81,
        /// <summary>
        /// Messwert anfordern <BR></BR>
        /// Q:ExMeasQ<BR></BR>
        /// Q+A:<BR></BR>
        /// A:ExMeasA
        /// </summary>
        MesswertAnfordern = 0xB0,
        /// <summary>
        /// Mess- und Schaltparameter setzen <BR></BR>
        /// Q:ExWriteMeasAndSwitchQ <BR></BR>
        /// Q+A:<BR></BR>
        /// A:ExWriteMeasAndSwitchA
        /// </summary>
        MessUndSchaltParameterSchreiben = 0xB1,
        /// <summary>
        /// Mess- und Schaltparameter lesen <BR></BR>
        /// Q:ExReadMeasAndSwitchQ <BR></BR>
        /// Q+A:ExReadMeasAndSwitchQA<BR></BR>
        /// A:ExReadMeasAndSwitchA
        /// </summary>
        MessUndSchaltParameterLesen = 0xB2,
        /// <summary>
        /// Der Sensor hat von einem Interrupt geweckt, welcher einen Messwert überschreitet.
        /// Der zurückgelesene Messwert befindet sich im Bereich "Daten"
        /// Q:<BR></BR>
        /// Q+A:<BR></BR>
        /// A:ExResetInterrupt
        /// </summary>
        InterruptZurücksetzen = 0xB3,
        /// <summary>
        /// Neuer Access Point wird zugewiesen.
        /// Q:ExAccPointSMAssignQ<BR></BR>
        /// Q+A:<BR></BR>
        /// A:ExAccPointSMAssignA
        /// </summary>
        NeuenAccessPointZuWeisen = 0xB4,
        /// <summary>
        /// Der Sensor hat von einem Interrupt geweckt, welcher einen Grenzwert überschritten hat und sendet automatisch seinen aktuellen Messwert.
        /// Berich: Datenbyte 2 & 3: Messwert
        /// Q:<BR></BR>
        /// Q+A:<BR></BR>
        /// A:ExInterruptMeasInf
        /// </summary>
        SensorInterruptAlarmOderDeltaÜberschreitung = 0x89,
        /// <summary>
        /// Der Sensor sendet einen neuen Messwert, da ein Gesamtinterrupt aufgetreten ist
        /// </summary>
        SensorMesswert = 0x86,
        /// <summary>
        /// Der Sensor bestätigt den Empfang der Messung
        /// </summary>
        SensorBestätigtMessUndSchaltParameterSchreiben = 0xC5,
        /// <summary>
        /// Der Sensor sendet einen neuen Messwert, da ein Gesamtinterrupt aufgetreten ist
        /// </summary>
        SensorMessUndSchaltParameter = 0xC6,
        /// <summary>
        /// Der Sensor empfängt einen neuen Access Point
        /// </summary>
        SensorBestätigtNeuenAccessPoint = 0xEB,
        /// <summary>
        /// In der Datanbyte 1 & 2 sind die Differenzwerte enthalten
        /// </summary>
        SensorDeltaWert = 0x87,
        /// <summary>
        /// Der PC bestätigt den Sensor-Interrupt in der Wartezeit
        /// </summary>
        SensorInterruptQuittierung = 0xA7,
        /// <summary>
        /// Der PC Teilt dem Sensor die Änderung der Delta-Werte Differenzwerte in den Datanbytes mit
        /// </summary>
        DeltaWertAnfordern = 0xA8,
    }

    /// <summary>
    /// One frame on the wire is: start byte 0xCC, 4-byte source address, 4-byte destination
    /// address, length byte, payload beginning with the command byte, 16 padding bytes, checksum.
    /// An instance is either built up for sending or filled in place by
    /// NachrichtVonSchnittstelleAbholen. Parameter properties act only for the commands listed in
    /// their switch. Any other command reads as 0 or false and ignores writes.
    /// </summary>
    public class RF1Message
    {
        private DateTime priv_dt_ÜbertragungsBeginn;
        private DateTime priv_dt_ÜbertragungsEnde;
        
        private byte priv_b_StartFrame;
        private byte[] priv_b_QuellAdresse;
        private byte[] priv_b_ZielAdresse;
        private byte[] priv_b_NutzDaten;
        private byte[] priv_b_PaddingBytes;
        private byte priv_b_NutzDatenLänge;
        private byte priv_b_Prüfsumme;
        private Kommando priv_Kommando;

        #region public byte PrüfsummeBerechnen( byte[] param_b_ByteBlock )
        /// <summary>
        /// Liest den Int Wert vom Aufzählungstyp TypeOfEnum
        /// </summary>
        /// <typeparam name="TypeOfEnum">Der Aufzählungstyp (ENUM), welche von Number zurückgegeben werden soll</typeparam>
        /// <param name="Number">Zahl, welche von TypeOfEnum zurückgegeben werden soll</param>
        /// <returns>Wert vom Aufzählungstz TypeOfEnum</returns>
        private TypeOfEnum NumToEnum<TypeOfEnum>(int Number)
        {
            // Enum.ToObject accepts numbers that match no named member, so an unknown command byte
            // comes back as an unnamed Kommando value. The property getters then fall into their
            // default branches and return 0, false or an empty TimeSpan.
            return (TypeOfEnum)Enum.ToObject(typeof(TypeOfEnum), Number);
        }

        /// <summary>
        /// Liest ein Nutzdatenbyte; liefert 0, wenn der Index ausserhalb der empfangenen Nutzdaten liegt
        /// </summary>
        /// <param name="param_i32_Index">Index im Nutzdatenbereich</param>
        /// <returns>Nutzdatenbyte oder 0</returns>
        private byte NutzDatenByte(int param_i32_Index)
        {
            // A missing or out-of-range payload byte returns 0, so getters on a short or empty
            // received payload yield 0 instead of throwing. The setters index the payload directly
            // and throw IndexOutOfRangeException if it is too short.
            if (priv_b_NutzDaten != null && param_i32_Index >= 0 && param_i32_Index < priv_b_NutzDaten.Length)
                return priv_b_NutzDaten[param_i32_Index];
            return 0;
        }
        /// <summary>
        /// Prüfsummenberechnung 
        /// </summary>
        /// <param name="param_b_ByteBlock">Byte Array</param>
        /// <returns>Prüfsumme</returns>
        public static byte PrüfsummeBerechnen(byte[] param_b_ByteBlock)
        {
            // The last element is excluded because it is the checksum slot itself. The byte sum
            // wraps modulo 256 and its two's complement is returned, so all bytes including the
            // checksum add up to 0 modulo 256. Example: the other bytes sum to 0x1F4, kept as
            // 0xF4; ~0xF4 + 1 gives 0x0C, and 0xF4 + 0x0C = 0x100. An empty array gives 0, and a
            // null array throws.
            byte result = 0;

            for (short i = 0; i < param_b_ByteBlock.Length - 1; i++)
            {
                result += param_b_ByteBlock[i];
            }

            // Hintere Byte Invertieren und 1 addieren
            return (byte)((~result) + 1);
        }

        #endregion public byte PrüfsummeBerechnen( byte[] param_b_ByteBlock )

        #region public byte Kommando
        /// <summary>
        /// Das Kommando der RF1-Message.
        /// </summary>
        public Kommando Kommando
        {
            get
            {
                if (priv_b_NutzDaten != null && priv_b_NutzDaten.Length > 0)
                    try
                    {
                        // For a received frame, payload byte 0 is the command and takes precedence
                        // over the value last assigned. priv_Kommando is returned only while the
                        // payload is empty, for example after a frame whose length byte was 17 or
                        // less.
                        return NumToEnum<Kommando>(priv_b_NutzDaten[0]);
                    }
                    catch (Exception) { }
                return priv_Kommando;
            }

            set
            {
                priv_Kommando = value;
                // The payload size is taken only from this switch, so each command needs its own
                // case here.
                switch (priv_Kommando)
                {
                    #region DatenByteLängen
                    case Kommando.DeltaWertAnfordern:        // Deltawert anfordern
                    case Kommando.SensorBestätigtNeuenAccessPoint:                   // Bestätigung neuer Access Point
                    case Kommando.SensorInterruptQuittierung:                        // Sensorinterrupt quittieren
                        priv_b_NutzDatenLänge = 1;
                        break;

                    case Kommando.MesswertAnfordern:
                    case (Kommando.MessUndSchaltParameterLesen):
                    case Kommando.NeuenAccessPointZuWeisen:                          // Neuen Access Point zuweisen
                        priv_b_NutzDatenLänge = 2;
                        break;

                    case Kommando.InterruptZurücksetzen:
                    case Kommando.SensorDeltaWert:
                        priv_b_NutzDatenLänge = 3;
                        break;
                        
                    //Uplink (Sensor -> PC)
                    case Kommando.SensorInterruptAlarmOderDeltaÜberschreitung:
                    case Kommando.SensorMesswert:                        //Normaler Messwert
                        priv_b_NutzDatenLänge = 3;
                        break;

                    case Kommando.SensorFordertNeuenAccessPointAn:                   // Sensor fordert neuen Access Point an
                    case Kommando.MessUndSchaltParameterSchreiben:                  // Paket zum Setzen der MessUndSchaltdaten, welche die aktuellen Werte ersetzen. Paket besteht aus 10 Bytedaten.
                    case Kommando.SensorMessUndSchaltParameter:                      // Sensor liest die gespeicherten MessUndSchaltdaten aus
                    case Kommando.SensorBestätigtMessUndSchaltParameterSchreiben:     // Bestätigung Paket MesswertUndSchaltparameter schreiben
                        // 13-byte parameter payload: [0] command, [1] measurand number, [2] alarm
                        // active, [3..4] alarm, [5..6] hysteresis, [7] alarm kind, [8] delta
                        // active, [9..10] delta, [11..12] measurement cycle. Two-byte values are
                        // stored low byte first.
                        priv_b_NutzDatenLänge = 13;
                        break;
                    #endregion
                }

                // Assigning the command always allocates a new, zeroed payload, so every parameter
                // written earlier is lost. Set Kommando first and the parameter properties after
                // it. On a new message the payload is still null, so DatenByteBlock and every
                // property setter fail until Kommando has been assigned once.
                priv_b_NutzDaten = new byte[priv_b_NutzDatenLänge];
                priv_b_NutzDaten[0] = (byte)priv_Kommando;

                // From here on the length byte counts payload plus padding plus one more byte, not
                // the payload alone. With 16 padding bytes, MesswertAnfordern gives 2 + 16 + 1 =
                // 19 and the 13-byte parameter commands give 30. NachrichtVonSchnittstelleAbholen
                // subtracts the same 17, so both places must change together.
                priv_b_NutzDatenLänge += (byte)(priv_b_PaddingBytes.Length + 1);
            }
        }
        #endregion public byte Kommando

        // Variablen zur Kommunikation
        private int priv_i32_TransmissionWaitTime = 200;

        #region Spezifische Kommandos

        /// <summary>
        /// Erstellt eine neue RF1-Message
        /// </summary>
        public RF1Message()
        {
            InitializeComponents();
        }
        
        #region private void InitializeComponents()
        /// <summary>
        /// Initialisiert die Komponente/Klasse (SensorEASY Paket)
        /// </summary>
        private void InitializeComponents()
        {
            KryptCode TmpKryptCode = new KryptCode();

            // The creation time becomes the send timestamp in the padding, and DatenByteBlock does
            // not refresh it.
            TmpKryptCode.DateTime = System.DateTime.UtcNow;

            // Class initialisieren/Variablen setzen
            priv_b_QuellAdresse = new byte[4];
            priv_b_ZielAdresse = new byte[4];
            priv_b_PaddingBytes = new byte[16];
            // Padding layout: bytes 0-2 are zero on outgoing messages and carry signal strength,
            // battery voltage and processor temperature on received ones. Bytes 3-10 hold the
            // eight timestamp bytes from KryptCode, and bytes 11-15 are 0xFF. The bound i <= 2 +
            // length places exactly eight bytes, at indices 3 to 10.
            for (short i = 0; i < priv_b_PaddingBytes.Length; i++)
            {
                if (i <= 2)
                    priv_b_PaddingBytes[i] = 0;
                else if (i <= 2 + TmpKryptCode.ByteArray.Length)
                    priv_b_PaddingBytes[i] = TmpKryptCode.ByteArray[i - 3];
                else
                    priv_b_PaddingBytes[i] = 0xFF;
            }

            // This sets the default command only; the payload stays null until Kommando is
            // assigned.
            priv_Kommando = Kommando.MesswertAnfordern;

            // This is the same marker value the receiver searches for in
            // NachrichtVonSchnittstelleAbholen.
            priv_b_StartFrame = 0xCC;
        }
        #endregion private void InitializeComponents()

        #region public DateTime SendeZeitpunkt
        /// <summary>
        /// Gibt die Zeit in UTC vom PaddingByte zurück
        /// </summary>
        public DateTime SendeZeitpunkt
        {
            get
            {
                KryptCode TmpKryptCode = new KryptCode();

                //// Es werden nun die Bytes von 3 bis 10 in ein neues Byte Array kopiert
                byte[] b_datum = new byte[8];
                // The timestamp bytes sit at padding indices 3 to 10, as written by
                // InitializeComponents.
                Array.Copy(priv_b_PaddingBytes, 3, b_datum, 0, b_datum.Length);
                // ByteArray returns the overlay bytes in reverse memory order, but its setter
                // takes them in memory order. The copied bytes must therefore be reversed once to
                // restore the stored value; without this the timestamp would come back
                // byte-swapped.
                Array.Reverse(b_datum);

                TmpKryptCode.ByteArray = b_datum;
                // KryptCode converts to local time on read, so the result is local time even
                // though UtcNow was stored.
                return TmpKryptCode.DateTime;
            }
        }
        #endregion public DateTime SendeZeitpunkt

        #region public byte MessgrössenNummer
        /// <summary>
        /// Gibt die Messgrössen Nummer zurück <BR></BR>
        /// Q+A Paket<BR></BR>
        /// </summary>
        /// <returns></returns>
        public byte MessgrössenNummer
        {
            get
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MesswertAnfordern:
                    case Kommando.MessUndSchaltParameterSchreiben:
                    case Kommando.MessUndSchaltParameterLesen:
                    case Kommando.SensorInterruptAlarmOderDeltaÜberschreitung:
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.SensorMessUndSchaltParameter:
                    case Kommando.SensorMesswert:
                        // Byte 1 directly follows the command byte in every listed payload.
                        return NutzDatenByte(1);

                    default:
                        return 0;
                }
            }

            set
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MesswertAnfordern:
                    case Kommando.MessUndSchaltParameterSchreiben:
                    case Kommando.MessUndSchaltParameterLesen:
                        // Written only for outgoing requests; for other commands the value is
                        // dropped.
                        priv_b_NutzDaten[1] = value;
                        break;
                }
            }
        }
        #endregion public byte MessgrössenNummer

        #region public bool AlarmAktiv
        /// <summary>
        /// Liest/Schreibt die Werte aus dem Q+A Paket und dem Schaltparameter-Paket <BR></BR>
        /// Liest/Schreibt den Wert "Alarm Aktiv" aus dem Q+A Paket und dem Schaltparameter-Paket
        /// </summary>
        /// <returns></returns>
        public bool AlarmAktiv
        {
            get
            {
                // Read only from the sensor's replies (0xC6, 0xC5). The setter writes only
                // outgoing 0xB1 payloads, so on a locally built message this getter
                // returns false.
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.SensorMessUndSchaltParameter:
                    case Kommando.SensorBestätigtMessUndSchaltParameterSchreiben:
                        // Only exactly 0x01 counts as active; the setter writes either 0x00 or
                        // 0x01.
                        return (NutzDatenByte(2) == 0x01);

                    default:
                        return false;
                }
            }

            set
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MessUndSchaltParameterSchreiben:
                        priv_b_NutzDaten[2] = 0x00;
                        if (value)
                            priv_b_NutzDaten[2] = 0x01;
                        break;
                }
            }
        }
        #endregion

        #region public double Alarm
        /// <summary>
        /// Lese-/Schreibzugriff auf den Wert "Alarm" im Q+A Paket und im Schaltparameter-Paket
        /// </summary>
        /// <returns></returns>
        public double Alarm
        {
            get
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MessUndSchaltParameterSchreiben:
                    case Kommando.MessUndSchaltParameterLesen:
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.SensorMessUndSchaltParameter:
                    case Kommando.SensorBestätigtMessUndSchaltParameterSchreiben:

                        // Low byte at index 3 and high byte at index 4 are combined unsigned and
                        // divided by 100. For example, 0x29 and 0x09 give 0x0929 = 2345, i.e.
                        // 23.45. The range is 0 to 655.35.
                        double dbl_alarmWert = (NutzDatenByte(4) << 8);
                        dbl_alarmWert += (NutzDatenByte(3));
                        dbl_alarmWert /= 100;
                        return dbl_alarmWert;

                    default:
                        return 0;
                }
            }

            set
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MessUndSchaltParameterSchreiben:

                        // Scaled by 100 and rounded by Convert.ToInt16 (ties to even), which
                        // absorbs binary error such as 23.45 * 100 = 2344.999... A scaled result
                        // outside the Int16 range (about ±327.67) throws OverflowException. The
                        // low byte goes to index 3 and the high byte to index 4.
                        Int16 i16_TmpValue = Convert.ToInt16(value * 100);

                        //Bytes von Int16 kopieren
                        priv_b_NutzDaten[4] = (byte)(i16_TmpValue >> 8);
                        priv_b_NutzDaten[3] = (byte)(i16_TmpValue & 0xFF);
                        break;
                }
            }
        }
        #endregion public double Alarm
        
        #region public bool AlarmArt
        /// <summary>
        /// Legt fest, ob der Alarm kleiner bzw. grösser ist
        /// </summary>
        /// <returns></returns>
        public bool AlarmArt
        {
            get
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.SensorMessUndSchaltParameter:
                    case Kommando.SensorBestätigtMessUndSchaltParameterSchreiben:
                        // Only exactly 0x01 reads as true.
                        return (NutzDatenByte(7) == 0x01);

                    default:
                        return false;
                }
            }

            set
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MessUndSchaltParameterSchreiben:
                        priv_b_NutzDaten[7] = 0x00;
                        if (value)
                            priv_b_NutzDaten[7] = 0x01;
                        break;
                }
            }
        }
        #endregion public bool AlarmArt

        #region public double Hysterese
        /// <summary>
        /// Hysterese vom Alarm
        /// </summary>
        /// <returns></returns>
        public double Hysterese
        {
            get
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MessUndSchaltParameterSchreiben:
                    case Kommando.MessUndSchaltParameterLesen:
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.SensorMessUndSchaltParameter:
                    case Kommando.SensorBestätigtMessUndSchaltParameterSchreiben:

                        // Same encoding as Alarm, at bytes 5 (low) and 6 (high).
                        double dbl_alarmWert = (NutzDatenByte(6) << 8);
                        dbl_alarmWert += (NutzDatenByte(5));
                        dbl_alarmWert /= 100;
                        return dbl_alarmWert;

                    default:
                        return 0;
                }
            }

            set
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MessUndSchaltParameterSchreiben:

                        // Same scaling and Int16 range as Alarm, written to bytes 5 and 6.
                        Int16 i16_TmpValue = Convert.ToInt16(value * 100);

                        //Bytes von Int16 kopieren
                        priv_b_NutzDaten[6] = (byte)(i16_TmpValue >> 8);
                        priv_b_NutzDaten[5] = (byte)(i16_TmpValue & 0xFF);
                        break;
                }
            }
        }
        #endregion public double Hysterese

        #region public double DeltaWert
        /// <summary>
        /// Liest den Deltawert aus dem Q+A-Paket oder dem DeltaWert vom Sensor aus
        /// </summary>
        public double DeltaWert
        {
            get
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MessUndSchaltParameterSchreiben:
                    case Kommando.MessUndSchaltParameterLesen:
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.SensorMessUndSchaltParameter:
                    case Kommando.SensorBestätigtMessUndSchaltParameterSchreiben:

                        // Same encoding as Alarm, at bytes 9 (low) and 10 (high) of the parameter
                        // payload.
                        double dbl_deltaWert = (NutzDatenByte(10) << 8);
                        dbl_deltaWert += (NutzDatenByte(9));
                        dbl_deltaWert /= 100;
                        return dbl_deltaWert;

                    case Kommando.SensorDeltaWert:
                        // In SensorDeltaWert frames the value sits at bytes 1 (low) and 2 (high),
                        // right after the command byte.
                        double dbl_deltaWert2 = (NutzDatenByte(2) << 8);
                        dbl_deltaWert2 += (NutzDatenByte(1));
                        dbl_deltaWert2 /= 100;
                        return dbl_deltaWert2;

                    default:
                        return 0;
                }
            }

            set
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MessUndSchaltParameterSchreiben:

                        // Same scaling and Int16 range as Alarm, written to bytes 9 and 10.
                        Int16 i16_TmpValue = Convert.ToInt16(value * 100);

                        //Bytes von Int16 kopieren
                        priv_b_NutzDaten[10] = (byte)(i16_TmpValue >> 8);
                        priv_b_NutzDaten[9] = (byte)(i16_TmpValue & 0xFF);
                        break;
                }
            }
        }
        #endregion public double DeltaWert

        #region public bool DeltaAktiv
        /// <summary>
        /// Deltawert aktiv ja / nein
        /// </summary>
        public bool DeltaAktiv
        {
            get
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.SensorMessUndSchaltParameter:
                    case Kommando.SensorBestätigtMessUndSchaltParameterSchreiben:
                        // Only exactly 0x01 reads as true.
                        return (NutzDatenByte(8) == 0x01);

                    default:
                        return false;
                }
            }

            set
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MessUndSchaltParameterSchreiben:
                        priv_b_NutzDaten[8] = 0x00;
                        if (value)
                            priv_b_NutzDaten[8] = 0x01;
                        break;
                }
            }
        }
        #endregion DeltaAktiv

        #region public TimeSpan MessZyklus
        /// <summary>
        /// Gibt die Messzyklus des Sensors
        /// </summary>
        public TimeSpan MessZyklus
        {
            get
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MessUndSchaltParameterSchreiben:
                    case Kommando.MessUndSchaltParameterLesen:
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.SensorMessUndSchaltParameter:
                    case Kommando.SensorBestätigtMessUndSchaltParameterSchreiben:

                        // The cycle count sits at bytes 11 (low) and 12 (high). Convert.ToInt16
                        // throws OverflowException when the high byte is 0x80 or more.
                        Int16 temp_messzyklus = Convert.ToInt16(NutzDatenByte(12) << 8);
                        temp_messzyklus = Convert.ToInt16(temp_messzyklus + NutzDatenByte(11));

                        // One unit is 200 ms, so 0x012C = 300 gives 60 000 ms, i.e. one minute.
                        return new TimeSpan(0, 0, 0, 0, (temp_messzyklus * 200));

                    default:
                        return new TimeSpan();
                }
            }

            set
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.MessUndSchaltParameterSchreiben:

                        // Rounded to whole 200 ms units: 60 s gives 300, stored as 0x2C at index
                        // 11 and 0x01 at index 12. Beyond 32767 units (about 6553 s),
                        // Convert.ToInt16 throws.
                        Int16 temp_messzyklus = Convert.ToInt16(value.TotalMilliseconds / 200);

                        //Bytes von Int16 kopieren
                        priv_b_NutzDaten[12] = (byte)(temp_messzyklus >> 8);
                        priv_b_NutzDaten[11] = (byte)(temp_messzyklus & 0xFF);
                        break;
                }
            }
        }
        #endregion public TimeSpan MessZyklus

        #endregion

        #region public uint QuellAdresse
        /// <summary>
        /// Zurückgelesene oder zu setzende Quelladresse
        /// </summary>
        /// <returns></returns>
        public uint QuellAdresse
        {
            get
            {
                // Big-endian: byte 0 is most significant, so [0x01, 0x02, 0x03, 0x04] gives
                // 0x01020304.
                uint u32_Result =0;
                // Byte und Array holen
                for (short i = 0; i < priv_b_ZielAdresse.Length; i++)
                {
                    // Byte holen
                    u32_Result |= priv_b_QuellAdresse[i];
                    // solange nicht letztes Byte, umhängen in Ergebnisvariable
                    if (i < priv_b_ZielAdresse.Length - 1)
                        u32_Result <<= 8;
                }
                return u32_Result;
            }

            // Splits the value most significant byte first, matching both the getter and the order
            // sent by DatenByteBlock.
            set
            {
                // Byte setzten
                priv_b_QuellAdresse[0] = (byte)(((value) >> 24) & 0xFF);
                priv_b_QuellAdresse[1] = (byte)(((value) >> 16) & 0xFF);
                priv_b_QuellAdresse[2] = (byte)(((value) >> 8) & 0xFF);
                priv_b_QuellAdresse[3] = (byte)((value) & 0xFF);
            }
        }
        #endregion public uint QuellAdresse
       
        #region public uint ZielAdresse
        /// <summary>
        /// Zurückgelesene oder zu setzende Zieladresse
        /// </summary>
        /// <returns></returns>
        public uint ZielAdresse
        {
            get
            {
                uint u32_Result = 0;
                // Byte und Array holen
                for (short i = 0; i < priv_b_ZielAdresse.Length; i++)
                {
                    // Byte holen
                    u32_Result |= priv_b_ZielAdresse[i];
                    // solange nicht letztes Byte, umhängen in Ergebnisvariable
                    if (i < priv_b_ZielAdresse.Length - 1)
                        u32_Result <<= 8;
                }
                return u32_Result;
            }

            // Most significant byte first, as with QuellAdresse.
            set
            {
                // Byte setzten
                priv_b_ZielAdresse[0] = (byte)(((value) >> 24) & 0xFF);
                priv_b_ZielAdresse[1] = (byte)(((value) >> 16) & 0xFF);
                priv_b_ZielAdresse[2] = (byte)(((value) >> 8) & 0xFF);
                priv_b_ZielAdresse[3] = (byte)((value) & 0xFF);
            }
        }
        #endregion public uint ZielAdresse

        #region public DateTime ÜbertragungsBeginn
        /// <summary>
        /// Gibt den Zeitstempel des Anfangs der Datenübertragung zurück.<BR />
        /// Nur lesend.
        /// 
        /// </summary>
        public DateTime ÜbertragungsBeginn
        {
            get
            {
                // Stored in UTC and returned as local time.
                return priv_dt_ÜbertragungsBeginn.ToLocalTime();
            }
        }
        #endregion public DateTime ÜbertragungsBeginn

        #region public TimeSpan ÜbertragungsDauer
        /// <summary>
        /// Gibt die zeit in Millisekunden zurück, die die Datenübertragung benötigt hat.<BR />
        /// Nur lesend.
        /// </summary>
        public TimeSpan ÜbertragungsDauer
        {
            get
            {
                // Both times are converted to local time before subtracting.
                return priv_dt_ÜbertragungsEnde.ToLocalTime() - priv_dt_ÜbertragungsBeginn.ToLocalTime();
            }
        }
        #endregion public TimeSpan ÜbertragungsDauer

        #region public byte[] DatenByteBlock
        /// <summary>
        /// Erstellt das Byte, das zu übertragen ist<BR />
        /// Nur lesend.
        /// </summary>
        public byte[] DatenByteBlock
        {
            get
            {
                // Rebuilt on every read. The timestamp inside the padding is the one taken when
                // the message was constructed, not when it is sent.
                short i16_Idx = 0;

                // Besides the arrays there are three single bytes: start byte, length byte and
                // checksum. The total is payload length + 27, e.g. 29 bytes for MesswertAnfordern.
                byte[] result = new byte[priv_b_QuellAdresse.Length +
                                         priv_b_ZielAdresse.Length +
                                         priv_b_NutzDaten.Length +
                                         priv_b_PaddingBytes.Length + 3];

                result[i16_Idx] = priv_b_StartFrame;
                i16_Idx++;

                for (short i = 0; i < priv_b_QuellAdresse.Length; i++)
                {
                    result[i16_Idx] = priv_b_QuellAdresse[i];
                    i16_Idx++;
                }

                for (short i = 0; i < priv_b_QuellAdresse.Length; i++)
                {
                    result[i16_Idx] = priv_b_ZielAdresse[i];
                    i16_Idx++;
                }

                // This is the length byte as set by the Kommando setter, i.e. payload + padding +
                // 1, not the count of bytes that follow.
                result[i16_Idx] = priv_b_NutzDatenLänge;
                i16_Idx++;

                for (short i = 0; i < priv_b_NutzDaten.Length; i++)
                {
                    result[i16_Idx] = priv_b_NutzDaten[i];
                    i16_Idx++;
                }

                for (short i = 0; i < priv_b_PaddingBytes.Length; i++)
                {
                    result[i16_Idx] = priv_b_PaddingBytes[i];
                    i16_Idx++;
                }

                // The checksum slot is still 0 here and PrüfsummeBerechnen skips the last element,
                // so the checksum covers the start byte through the last padding byte.
                result[i16_Idx] = PrüfsummeBerechnen(result);

                return result;
            }
        }
        #endregion public byte[] DatenByteBlock

        #region public double SignalStärke
        /// <summary>
        /// Liest die SignalStärke aus dem Paddingbyte 0
        /// </summary>
        public double SignalStärke
        {
            // Computed as −50 − 0.3 × padding byte 0, rounded to 0.1, so byte 100 gives −80.0. On
            // an outgoing message this byte is 0, giving −50.
            get
            {
                // Sicherheitsabfrage
                if (priv_b_PaddingBytes != null && priv_b_PaddingBytes.Length >= 3)
                    return Math.Round(-50f - 0.3f * priv_b_PaddingBytes[0], 1);
                return 0;
            }
        }
        #endregion public double SignalStärke
        #region public double BatterieSpannung
        /// <summary>
        /// Liest die BatterieSpannung aus dem Paddingbyte 1
        /// </summary>
        public double BatterieSpannung
        {
            // Computed as 0.02 × padding byte 1, rounded to 0.01, so 150 gives 3.00. On an
            // outgoing message this gives 0.
            get
            {
                // Sicherheitsabfrage
                if (priv_b_PaddingBytes != null && priv_b_PaddingBytes.Length >= 3)
                    return Math.Round(0.02f * priv_b_PaddingBytes[1], 2);
                return 0;
            }
        }
        #endregion public double BatterieSpannung
        #region public double ProzessorTemperatur
        /// <summary>
        /// Liest die Temperatur des Prozessors aus
        /// </summary>
        public double ProzessorTemperatur
        {
            // Computed as 1.63 × padding byte 2 − 273, rounded to 0.1, so 180 gives 20.4. On an
            // outgoing message this gives −273.
            get
            {
                // Sicherheitsabfrage
                if (priv_b_PaddingBytes != null && priv_b_PaddingBytes.Length >= 3)
                    return Math.Round(1.63f * priv_b_PaddingBytes[2] - 273f, 1);
                return 0;
            }
        }
        #endregion public double ProzessorTemperatur

        #region public double SensorMessWert
        /// <summary>
        /// Liest den Wert aus den Dataniveaus aus. Und ist Read- & Write Zugriff.
        /// </summary>
        public double SensorMessWert
        {
            get
            {
                switch (Kommando)
                {
                    case Kommando.SensorInterruptAlarmOderDeltaÜberschreitung:
                    case Kommando.SensorMesswert:

                        // In a received reading the value is at bytes 2 (low) and 3 (high), after
                        // the measurand number at byte 1. It is divided by 100.
                        double dbl_data = (NutzDatenByte(3) << 8);
                        dbl_data += (NutzDatenByte(2));
                        dbl_data /= 100;
                        return dbl_data;
                    
                    case Kommando.SensorDeltaWert:
                        // In SensorDeltaWert frames the value is at bytes 1 (low) and 2 (high).
                        double dbl_data2 = (NutzDatenByte(2) << 8);
                        dbl_data2 += (NutzDatenByte(1));
                        dbl_data2 /= 100;
                        return dbl_data2;
                    
                    default:
                        return 0;
                }
            }

            set
            {
                switch (Kommando)
                {
                    // Q+A Paket des Messgrössen und Schaltparameter
                    case Kommando.InterruptZurücksetzen:

                        // Writes the low byte to index 1 and the high byte to index 2 of the
                        // 3-byte InterruptZurücksetzen payload.
                        Int16 i16_TmpValue = Convert.ToInt16(value * 100);

                        //Bytes von Int16 kopieren
                        priv_b_NutzDaten[2] = (byte)(i16_TmpValue >> 8);
                        priv_b_NutzDaten[1] = (byte)(i16_TmpValue & 0xFF);
                        break;
                }
            }
        }
        #endregion public double SensorMessWert
        
        #region private bool ByteVonSchnittstelleEinlesen(ref byte ref_Byte, out ushort out_ui16_BytesRead, SerialPort param_sp_SerielleSchnittstelle)
        /// <summary>
        /// Gibt ein byte von der Schnittstelle wider oder gibt false zurück, wenn kein byte von Schnittstelle gelesen werden konnte (Timeout)
        /// </summary>
        /// <param name="ref_Byte"></param>
        /// <param name="out_ui16_BytesRead"></param>
        /// <param name="param_sp_SerielleSchnittstelle"></param>
        /// <returns></returns>
        private bool ByteVonSchnittstelleEinlesen(ref byte ref_Byte, out ushort out_ui16_BytesRead, SerialPort param_sp_SerielleSchnittstelle)
        {
            // The 200 ms limit counts from entry into this method, since no byte has arrived yet.
            DateTime dt_LetztesByte = System.DateTime.UtcNow;
            // A failed read leaves 0 in ref_Byte and 0 in the count.
            ref_Byte = 0;
            out_ui16_BytesRead = 0;
            try
            {
                while (param_sp_SerielleSchnittstelle.IsOpen)
                {
                    // Überprüfen, ob irgenetwas in der Schnittstelle vorhanden ist
                    if (param_sp_SerielleSchnittstelle.BytesToRead > 0)
                    {
                        // Byte lesen
                        ref_Byte = (byte)param_sp_SerielleSchnittstelle.ReadByte();
                        dt_LetztesByte = System.DateTime.UtcNow;
                        out_ui16_BytesRead++;
                        return true;
                    }
                    // Sleep(0) only gives up the rest of the time slice, so waiting keeps a core
                    // busy rather than blocking.
                    System.Threading.Thread.Sleep(0);
                    // Überprüfen, ob irgenetwas in der Schnittstelle vorhanden ist -> zweiter Durchlauf
                    if (param_sp_SerielleSchnittstelle.BytesToRead <= 0)
                    {
                        // wenn immernoch nichts in der Schnittstelle, dann warten, einlesen versuchen
                        TimeSpan ts_Wartezeit = System.DateTime.UtcNow - dt_LetztesByte;
                        // Polls until priv_i32_TransmissionWaitTime (200 ms) has passed or a byte
                        // is waiting. A waiting byte is then read in the next pass of the outer
                        // loop.
                        while (ts_Wartezeit.TotalMilliseconds < priv_i32_TransmissionWaitTime
                                && param_sp_SerielleSchnittstelle.BytesToRead <= 0)
                        {
                            System.Threading.Thread.Sleep(0);
                            ts_Wartezeit = System.DateTime.UtcNow - dt_LetztesByte;
                        }

                        // dritter Versuch + Timeout Zeit
                        if (param_sp_SerielleSchnittstelle.BytesToRead <= 0)
                            return false;
                    }
                }

                // Schnittstelle nicht offen
                return false;
            }
            catch (Exception)
            {
                // Any exception from the port, including one from it being closed during the wait,
                // is reported as false.
                return false;
            }
        }
        #endregion private bool ByteVonSchnittstelleEinlesen(ref byte ref_Byte, out ushort out_ui16_BytesRead, SerialPort param_sp_SerielleSchnittstelle)

        #region private bool ByteVonSchnittstelleEinlesen(ref byte[] ref_ByteArray, out ushort out_ui16_BytesRead, SerialPort param_sp_SerielleSchnittstelle)
        /// <summary>
        /// Gibt ein Bytearray, welches aus der Schnittstelle gelesen worden ist. Gibt true zurück wenn erfolgreich gelesen worden ist
        /// </summary>
        /// <param name="ref_ByteArray"></param>
        /// <param name="out_ui16_BytesRead"></param>
        /// <param name="param_sp_SerielleSchnittstelle"></param>
        /// <returns></returns>
        private bool ByteVonSchnittstelleEinlesen(ref byte[] ref_ByteArray, out ushort out_ui16_BytesRead, SerialPort param_sp_SerielleSchnittstelle)
        {
            // The wait limit applies per byte. dt_LetztesByte moves with each received byte, so a
            // frame arriving slowly, with gaps under 200 ms, is still read completely.
            DateTime dt_LetztesByte = System.DateTime.UtcNow;
            // On timeout, the array keeps the bytes read so far at its front and its old content
            // behind them. out_ui16_BytesRead tells how many are new.
            out_ui16_BytesRead = 0;
            try
            {
                if (param_sp_SerielleSchnittstelle.IsOpen)
                {
                    // Daten ins Byte-Array einlesen
                    for (short i16_Idx = 0; i16_Idx < ref_ByteArray.Length; i16_Idx++)
                    {
                        // Überprüfen, ob irgenetwas in der Schnittstelle vorhanden ist
                        if (param_sp_SerielleSchnittstelle.BytesToRead > 0)
                        {
                            // Byte lesen
                            ref_ByteArray[i16_Idx] = (byte)param_sp_SerielleSchnittstelle.ReadByte();
                            dt_LetztesByte = System.DateTime.UtcNow;
                            out_ui16_BytesRead++;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(0);
                            // Überprüfen, ob irgenetwas in der Schnittstelle vorhanden ist -> zweiter Durchlauf
                            if (param_sp_SerielleSchnittstelle.BytesToRead > 0)
                            {
                                // Byte lesen
                                ref_ByteArray[i16_Idx] = (byte)param_sp_SerielleSchnittstelle.ReadByte();
                                dt_LetztesByte = System.DateTime.UtcNow;
                                out_ui16_BytesRead++;
                            }
                            else
                            {
                                // wenn immernoch nichts in der Schnittstelle, dann warten, einlesen versuchen 
                                TimeSpan ts_Wartezeit = System.DateTime.UtcNow - dt_LetztesByte;
                                while (ts_Wartezeit.TotalMilliseconds < priv_i32_TransmissionWaitTime
                                        && param_sp_SerielleSchnittstelle.BytesToRead <= 0)
                                {
                                    System.Threading.Thread.Sleep(0);
                                    ts_Wartezeit = System.DateTime.UtcNow - dt_LetztesByte;
                                }

                                // dritter Versuch + Timeout Zeit
                                if (param_sp_SerielleSchnittstelle.BytesToRead > 0)
                                {
                                    // Byte lesen
                                    ref_ByteArray[i16_Idx] = (byte)param_sp_SerielleSchnittstelle.ReadByte();
                                    dt_LetztesByte = System.DateTime.UtcNow;
                                    out_ui16_BytesRead++;
                                }
                                else
                                {
                                    // Abbruchkritierium, wenn nichts gelesen worden ist und es immer noch nothings von einlesen ist
                                    // dann abrechen
                                    return false;
                                }
                            }
                        }
                    }
                    // Reached only when every element was filled.
                    return true;
                }
                // A closed port returns false and leaves the array untouched.
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion private bool ByteVonSchnittstelleEinlesen(ref byte[] ref_ByteArray, out ushort out_ui16_BytesRead, SerialPort param_sp_SerielleSchnittstelle)

        #region public Fehlermeldungen NachrichtVonSchnittstelleAbholen(System.IO.Ports.SerialPort param_sp_SerielleSchnittstelle)
        /// <summary>
        /// Holt eine Datenmeldung, wenn sie vorhanden ist, über die serielle Schnittstelle param_sp_SerielleSchnittstelle ab. <BR />
        /// Berechtigung - ja Sicherung
        /// </summary>
        /// <param cref="param_sp_SerielleSchnittstelle">Serielle Schnittstelle</param>
        public Fehlermeldungen NachrichtVonSchnittstelleAbholen(System.IO.Ports.SerialPort param_sp_SerielleSchnittstelle)
        {
            // wenn Schnittstelle offen
            if (param_sp_SerielleSchnittstelle.IsOpen)
            {
                uint Gesexst2 = 0;
                // lese Leerzeichen von Schnittstelle - ÜbertragungsBeginn
                int i32_BytesToRead = param_sp_SerielleSchnittstelle.BytesToRead;
                ushort ui16_BytesRead = 0;
                int intBytesGelesen = 0;
                bool b_Fehler = false;
                // Nothing is read, and nothing is waited for, when BytesToRead was 0 at entry.
                try
                {
                    // wenn Bytes im Eingabepuffer stehen
                    if (i32_BytesToRead > 0)
                    {
                        // Frame zum ANfang
                        // = erstes Byte einlesen
                        priv_b_StartFrame = 0xFF;

                        //  Übetragungsbeginn
                        priv_dt_ÜbertragungsBeginn = System.DateTime.UtcNow;

                        // The start byte was preset to 0xFF so this loop runs at least once. It
                        // discards bytes until 0xCC appears or the input buffer is empty. If no
                        // 0xCC is found, the fields below keep their previous values.
                        while (priv_b_StartFrame != 0xCC && param_sp_SerielleSchnittstelle.BytesToRead > 0)
                        {
                            priv_b_StartFrame = (byte)param_sp_SerielleSchnittstelle.ReadByte();
                            Gesexst2++;
                        }
                        Gesexst2--;
                        intBytesGelesen++;

                        // nur wenn der Frame richtig gewesen passieren die folgenden Ereignisse
                        if (priv_b_StartFrame == 0xCC)
                        {
                            // Lese bis Quelladresse
                            try
                            {
                                // Addresses, payload and padding are filled in place, so their
                                // sizes on the wire come from the array lengths (4, 4, 16, and the
                                // payload size computed below). A timeout leaves a partly filled
                                // frame and is reported as an error.
                                if (!ByteVonSchnittstelleEinlesen(ref priv_b_QuellAdresse, out ui16_BytesRead, param_sp_SerielleSchnittstelle))
                                    b_Fehler = true;
                                intBytesGelesen += ui16_BytesRead;
                            }
                            catch (Exception) { }

                            // Ziel einlesen
                            try
                            {
                                if (!ByteVonSchnittstelleEinlesen(ref priv_b_ZielAdresse, out ui16_BytesRead, param_sp_SerielleSchnittstelle))
                                    b_Fehler = true;
                                intBytesGelesen += ui16_BytesRead;
                            }
                            catch (Exception) { }

                            // Datenlänge einlesen
                            try
                            {
                                // Read into the field directly, so a received message holds the
                                // raw length byte from the wire.
                                if (!ByteVonSchnittstelleEinlesen(ref priv_b_NutzDatenLänge, out ui16_BytesRead, param_sp_SerielleSchnittstelle))
                                    b_Fehler = true;
                                intBytesGelesen += ui16_BytesRead;
                            }
                            catch (Exception) { }

                           
                            // Nachricht einlesen
                            short i16_NutzDatenLänge = Convert.ToInt16(priv_b_NutzDatenLänge - (priv_b_PaddingBytes.Length + 1));
                            // The length byte counts payload + padding + 1, the inverse of the
                            // Kommando setter: 30 gives 13 payload bytes and 19 gives 2. Values of
                            // 17 or less give an empty payload, and Kommando then falls back to
                            // its last assigned value.
                            if (i16_NutzDatenLänge < 0)
                                i16_NutzDatenLänge = 0;
                            // The payload array is replaced at the size given by the length byte.
                            // Its length decides what the getters can read, and NutzDatenByte
                            // returns 0 past its end.
                            priv_b_NutzDaten = new byte[i16_NutzDatenLänge];
                            
                            try
                            {
                                if (!ByteVonSchnittstelleEinlesen(ref priv_b_NutzDaten, out ui16_BytesRead, param_sp_SerielleSchnittstelle))
                                    b_Fehler = true;
                                intBytesGelesen += ui16_BytesRead;
                            }
                            catch (Exception) { }

                            // PaddingBytes einlesen
                            try
                            {
                                // Reading into the existing 16-byte array replaces the local
                                // timestamp with the received one and fills in signal strength,
                                // battery and temperature.
                                if (!ByteVonSchnittstelleEinlesen(ref priv_b_PaddingBytes, out ui16_BytesRead, param_sp_SerielleSchnittstelle))
                                    b_Fehler = true;
                                intBytesGelesen += ui16_BytesRead;
                            }
                            catch (Exception) { }

                            // Prüfsumme einlesen
                            try
                            {
                                if (!ByteVonSchnittstelleEinlesen(ref priv_b_Prüfsumme, out ui16_BytesRead, param_sp_SerielleSchnittstelle))
                                    b_Fehler = true;
                                intBytesGelesen += ui16_BytesRead;
                            }
                            catch (Exception) { }
                        }
                        else
                            b_Fehler = true;
                    }
                }
                catch (Exception) { b_Fehler = true; }
                finally
                {
                    // Übertragungsende
                    priv_dt_ÜbertragungsEnde = System.DateTime.UtcNow;
                }
                
    
                // KeineMeldung is returned when nothing was waiting or a complete frame was read;
                // otherwise Errorcode0xFD is returned.
                return b_Fehler ? Fehlermeldungen.Errorcode0xFD : Fehlermeldungen.KeineMeldung;
            }
            // serielle Schnittstelle ist nicht offen_________________
            else
                return Fehlermeldungen.Errorcode0xFD;
        }

        #endregion

        #region public Fehlermeldungen NachrichtÜberSchnittstelleSenden(System.IO.Ports.SerialPort param_sp_SerielleSchnittstelle)
        /// <summary>
        /// Sendet eine Datenmeldung über die serielle Schnittstelle param_sp_SerielleSchnittstelle. <BR />
        /// Berechtigung - eq Sicherung
        /// </summary>
        /// <param cref="param_sp_SerielleSchnittstelle">Serielle Schnittstelle</param>
        public Fehlermeldungen NachrichtÜberSchnittstelleSenden(System.IO.Ports.SerialPort param_sp_SerielleSchnittstelle)
        {
            // Beginn der Übertragung
            priv_dt_ÜbertragungsBeginn = System.DateTime.UtcNow;
            
                //* wenn Schnittstelle nicht offen, dann Scnittstelle öffnen
                if (!param_sp_SerielleSchnittstelle.IsOpen)
                {
                    // The port is opened only when closed, and the input buffer is discarded only
                    // then. Stale bytes from before opening are dropped, while bytes waiting on an
                    // already open port remain. Exceptions from Open or Write are not caught here
                    // and reach the caller.
                    param_sp_SerielleSchnittstelle.Open();
                    param_sp_SerielleSchnittstelle.DiscardInBuffer();
                }
                
                //**** Daten senden
                param_sp_SerielleSchnittstelle.Write(DatenByteBlock,0, DatenByteBlock.Length);
                // Taken after Write returns. ÜbertragungsDauer is the difference to the start time
                // taken on entry.
                priv_dt_ÜbertragungsEnde = System.DateTime.UtcNow;

                return Fehlermeldungen.KeineMeldung;

        }

        #endregion

        /// <summary>
        /// Converts a DateTime to and from its eight raw bytes by overlaying them in memory.
        /// </summary>
        private class KryptCode
        {
            /// <summary>
            /// The DateTime and the eight byte fields share offset 0. Writing the bytes replaces
            /// the DateTime's stored value and reading them exposes it; no arithmetic conversion
            /// takes place.
            /// </summary>
            [StructLayout(LayoutKind.Explicit)]
            private struct Overlay
            {
                [FieldOffset(0)]
                public DateTime DateTime;
                [FieldOffset(0)]
                public byte Byte0;
                [FieldOffset(1)]
                public byte Byte1;
                [FieldOffset(2)]
                public byte Byte2;
                [FieldOffset(3)]
                public byte Byte3;
                [FieldOffset(4)]
                public byte Byte4;
                [FieldOffset(5)]
                public byte Byte5;
                [FieldOffset(6)]
                public byte Byte6;
                [FieldOffset(7)]
                public byte Byte7;
            }

            private Overlay priv_Overlay;

            public DateTime DateTime
            {
                get
                {
                    // Converted to local time on every read.
                    return priv_Overlay.DateTime.ToLocalTime();
                }
                set
                {
                    // Stored as UTC. A value already of kind Utc, as passed by
                    // InitializeComponents, is kept unchanged.
                    priv_Overlay.DateTime = value.ToUniversalTime();
                }
            }

            public byte[] ByteArray
            {
                get
                {
                    byte[] result = new byte[8];
                    // Reverse of memory order, so on a little-endian machine the most significant
                    // byte comes first.
                    result[0] = priv_Overlay.Byte7;
                    result[1] = priv_Overlay.Byte6;
                    result[2] = priv_Overlay.Byte5;
                    result[3] = priv_Overlay.Byte4;
                    result[4] = priv_Overlay.Byte3;
                    result[5] = priv_Overlay.Byte2;
                    result[6] = priv_Overlay.Byte1;
                    result[7] = priv_Overlay.Byte0;
                    return result;
                }
                set
                {
                    // Arrays of any other length are ignored and leave the stored value unchanged.
                    if (value.Length == 8)
                    {
                        priv_Overlay.Byte7 = value[7];
                        priv_Overlay.Byte6 = value[6];
                        priv_Overlay.Byte5 = value[5];
                        priv_Overlay.Byte4 = value[4];
                        priv_Overlay.Byte3 = value[3];
                        priv_Overlay.Byte2 = value[2];
                        priv_Overlay.Byte1 = value[1];
                        priv_Overlay.Byte0 = value[0];
                    }
                }
            }
        }
    }
}
