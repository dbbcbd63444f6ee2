/*
 * Models one RF1 module as an ID number, a base address restricted to 1, 11, … 91, and an array of
 * channel objects whose size is set through KanalZahl. RF1_Modul_Kanal stores a channel's
 * measuring range, display range, alarm limits and latest value as a percentage. The display
 * value, alarm flags, range flags and priority are all recomputed from that percentage on each
 * read. KanalZahl must be set before RF1_Modul_KanalInitialisieren, since initialization only
 * fills slots of the existing array. Anfrage holds a request result and makes readers wait until
 * WartetAufErgebnis is cleared, and a channel's evh_MesswertAnfordern is forwarded by the module
 * together with its ID, base address and channel number.
 */
using System;

namespace RF1Kommunikation
{
    public class Welvetor_RF1_Modul
    {

        /// <summary>
        /// Diese Klasse enthält die Parameter und Methoden für die einzelnen Kanäle des RF1-Moduls
        /// </summary>
        public class RF1_Modul_Kanal
        {

            #region Eigenschaften

            private DateTime priv_dt_ZeitpunktDesMesswertes;
            /// <summary>
            /// Holds the channel index the channel was created with.
            /// </summary>
            private short priv_i16_MessgrössenNummer;
            private double priv_dbl_MessbereichMax;
            private double priv_dbl_MessbereichMin;
            private short priv_i16_MessbereichMessart;
            private short priv_i16_MessbereichEinheit;
            private double priv_dbl_AnzeigeMax;
            private double priv_dbl_AnzeigeMin;
            private short priv_i16_AnzeigeMessart;
            private short priv_i16_AnzeigeEinheit;
            private double priv_dbl_AlarmMax;
            private double priv_dbl_AlarmMin;
            private bool priv_b_WertWurdeEingelesen;
            /// <summary>
            /// Latest value as a percentage, the basis of every derived property below. It starts
            /// at 0.
            /// </summary>
            private double priv_dbl_MesswertInProzent;
            /// <summary>
            /// Holds -23 until the first write through MesswertInProzent, then 0 or -36.
            /// </summary>
            private short priv_i16_ErrorCode;

            #endregion

            #region Konstruktoren
            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="param_i16_KanalNummer"></param>
            /// <param name="param_dbl_MessbereichMin"></param>
            /// <param name="param_dbl_MessbereichMax"></param>
            /// <param name="param_i16_MessbereichEinheit"></param>
            /// <param name="param_i16_MessbereichMessart"></param>
            /// <param name="param_dbl_AnzeigeMax"></param>
            /// <param name="param_dbl_AnzeigeMin"></param>
            /// <param name="param_i16_MnzeigeEinheit"></param>
            /// <param name="param_i16_AnzeigeMessart"></param>
            /// <param name="param_dbl_AlarmMin"></param>
            /// <param name="param_dbl_AlarmMax"></param>
            public RF1_Modul_Kanal(short param_i16_KanalNummer,
                                    double param_dbl_MessbereichMin,
                                    double param_dbl_MessbereichMax,
                                    short param_i16_MessbereichEinheit,
                                    short param_i16_MessbereichMessart,
                                    double param_dbl_AnzeigeMax,
                                    double param_dbl_AnzeigeMin,
                                    short param_i16_MnzeigeEinheit,
                                    short param_i16_AnzeigeMessart,
                                    double param_dbl_AlarmMin,
                                    double param_dbl_AlarmMax)
            {
                // In the parameter list the display maximum comes before the display minimum,
                // which is the reverse of the measuring range order.
                priv_i16_MessgrössenNummer = param_i16_KanalNummer;
                priv_dbl_AlarmMax = param_dbl_AlarmMax;
                priv_dbl_AlarmMin = param_dbl_AlarmMin;
                priv_dbl_AnzeigeMax = param_dbl_AnzeigeMax;
                priv_dbl_AnzeigeMin = param_dbl_AnzeigeMin;
                priv_i16_AnzeigeEinheit = param_i16_MnzeigeEinheit;
                priv_i16_AnzeigeMessart = param_i16_AnzeigeMessart;
                priv_dbl_MessbereichMax = param_dbl_MessbereichMax;
                priv_dbl_MessbereichMin = param_dbl_MessbereichMin;
                priv_i16_MessbereichEinheit = param_i16_MessbereichEinheit;
                priv_i16_MessbereichMessart = param_i16_MessbereichMessart;
                priv_dbl_MesswertInProzent = 0;
                // A new channel reports -23 until a value is written, so EBRead on it returns
                // zeros.
                priv_i16_ErrorCode = -23;
            }
            #endregion


            #region Eigenschaften
            public DateTime ZeitpunktDesMesswertes
            {
                get { return priv_dt_ZeitpunktDesMesswertes; }
            }

            /// <summary>
            /// Eigenschaft: MessgrössenNummer
            /// Funktion hier die Kanalnummer.
            /// </summary>
            public short MessgrössenNummer
            {
                get { return priv_i16_MessgrössenNummer; }
            }

            public double MessbereichMax
            {
                get { return priv_dbl_MessbereichMax; }
            }

            public double MessbereichMin
            {
                get { return priv_dbl_MessbereichMin; }
            }

            public bool MessbereichUnterschritten
            {
                // The display value is AnzeigeMax * percent / 100 - AnzeigeMin, rounded to two
                // places (the same formula as AnzeigeWert), compared here with MessbereichMin. For
                // example, AnzeigeMax 100, AnzeigeMin 0 and 25 % give 25.
                get { return (Math.Round(AnzeigeMax * (priv_dbl_MesswertInProzent / 100) - AnzeigeMin, 2) < priv_dbl_MessbereichMin); }

            }

            /// <summary>
            /// Like the underrange check, this compares against MessbereichMax, not AnzeigeMax.
            /// With AnzeigeMin &gt;= 0 the value can exceed AnzeigeMax only when the stored
            /// percentage is above 100.
            /// </summary>
            public bool MessbereichÜberschritten
            {
                get { return (Math.Round(AnzeigeMax * (priv_dbl_MesswertInProzent / 100) - AnzeigeMin, 2) > priv_dbl_MessbereichMax); }
            }
            public short MessbereichMessart
            {
                get { return priv_i16_MessbereichMessart; }
            }
            public short MessbereichEinheit
            {
                get { return priv_i16_MessbereichEinheit; }
            }
            public double AnzeigeMax
            {
                get { return priv_dbl_AnzeigeMax; }

            }
            public double AnzeigeMin
            {
                get { return priv_dbl_AnzeigeMin; }
            }
            public short AnzeigeMessart
            {
                get { return priv_i16_AnzeigeMessart; }
            }


            public short AnzeigeEinheit
            {
                get { return priv_i16_AnzeigeEinheit; }
            }

            public double AlarmMax
            {
                get { return priv_dbl_AlarmMax; }
            }

            public double AlarmMin
            {
                get { return priv_dbl_AlarmMin; }
            }

            public bool MinAlarmUnterschritten
            {
                // Uses the same derived value as AnzeigeWert but without its out-of-range
                // handling, compared against the alarm limits. Priority repeats these two tests.
                get { return (Math.Round(AnzeigeMax * (priv_dbl_MesswertInProzent / 100) - AnzeigeMin, 2) < priv_dbl_AlarmMin); }
            }
            public bool MaxAlarmÜberschritten
            {
                get { return (Math.Round(AnzeigeMax * (priv_dbl_MesswertInProzent / 100) - AnzeigeMin, 2) > priv_dbl_AlarmMax); }
            }
            public double MesswertInProzent
            {
                get
                {
                    return priv_dbl_MesswertInProzent;
                }
                // Writing a value clears ErrorCode first, then sets -36 for anything above 100 or
                // below 0. The value itself is stored in every case, so the derived flags still
                // use it; for example, 150 is stored and yields -36.
                set
                {
                    //Error löschen
                    priv_i16_ErrorCode = 0;
                    priv_dbl_MesswertInProzent = value;
                    priv_b_WertWurdeEingelesen = false;
                    if (value > 100)
                    {
                        //Fehler setzen
                        priv_i16_ErrorCode = -36;
                        // Returning early only skips the below-zero test, which cannot apply to a
                        // value above 100.
                        return;
                    }
                    if (value < 0)
                    {
                        //Fehler setzen
                        priv_i16_ErrorCode = -36;
                    }
                }
            }

            public short ErrorCode
            {
                get { return priv_i16_ErrorCode; }
                // The public setter lets callers overwrite the error directly. The next
                // MesswertInProzent write resets it.
                set { priv_i16_ErrorCode = value; }
            }
            #endregion


            /// <summary>
            /// Each channel's event gets the module's forwarder as a handler in
            /// RF1_Modul_KanalInitialisieren.
            /// </summary>
            public event EventHandler evh_MesswertAnfordern;


            /// <summary>
            /// Property:AnzeigeWert
            /// </summary>
            public double AnzeigeWert
            {
                // Reading this property has a side effect. Outside 0..100 it sets ErrorCode to -36
                // and returns a fixed marker instead of the computed value, with one marker for
                // below 0 and another for above 100. Inside the range, AnzeigeMax 200, AnzeigeMin
                // 0 and 12.5 % give 25.
                get
                {
                    if (priv_dbl_MesswertInProzent < 0)
                    {
                        priv_i16_ErrorCode = -36;
                        return 16353;
                    }
                    if (priv_dbl_MesswertInProzent>100)
                    {
                        priv_i16_ErrorCode = -36;
                        return 16352;
                    }
                    return Math.Round(AnzeigeMax * (priv_dbl_MesswertInProzent / 100) - AnzeigeMin, 2);
                }

            }

            /// <summary>
            /// Eigenschaft:Prioritiy
            /// </summary>
            public short Priority
            {
                get
                {
                    // Returns 1 when the derived value is above AlarmMax or below AlarmMin, and 0
                    // otherwise; a value equal to a limit gives 0. For example, AlarmMax 30,
                    // AnzeigeMax 100, AnzeigeMin 0 and 40 % give 40 > 30, so the priority is 1.
                    // ErrorCode is not touched here.
                    if ((Math.Round((AnzeigeMax * (priv_dbl_MesswertInProzent / 100) - AnzeigeMin), 2)) > priv_dbl_AlarmMax)
                        return 1;
                    if ((Math.Round((AnzeigeMax * (priv_dbl_MesswertInProzent / 100) - AnzeigeMin), 2)) < priv_dbl_AlarmMin)
                        return 1;

                    return 0;
                }
            }

            /// <summary>
            /// Diese Klasse stellt Anfrageklasse dar
            /// </summary>
            public class Anfrage
            {
                private short priv_i16_Priority;
                private short priv_i16_FehlerCode;
                private int priv_i32_IntegerValue;
                private double priv_dbl_FloatValue;
                /// <summary>
                /// While this is true, every value getter blocks the calling thread.
                /// </summary>
                private bool priv_b_WartetAufErgebnis;

                /// <summary>
                /// Eigenschaft: Priority
                /// </summary>
                public short Priority
                {
                    get
                    {
                        // Sleep(0) gives up the rest of the time slice. The loop ends only after
                        // another thread sets WartetAufErgebnis to false, so that thread must
                        // clear it before the result is read.
                        while (priv_b_WartetAufErgebnis)
                        {
                            System.Threading.Thread.Sleep(0);
                        }
                        return priv_i16_Priority;
                    }
                }

                /// <summary>
                /// Eigenschaft: Fehlercode
                /// </summary>
                public short FehlerCode
                {
                    get
                    {
                        while (priv_b_WartetAufErgebnis)
                        {
                            System.Threading.Thread.Sleep(0);
                        }
                        return priv_i16_FehlerCode;
                    }
                }

                /// <summary>
                /// Eigenschaft: IntegerValue
                /// </summary>
                public int IntegerValue
                {
                    get
                    {
                        while (priv_b_WartetAufErgebnis)
                        {
                            System.Threading.Thread.Sleep(0);
                        }
                        return priv_i32_IntegerValue;
                    }

                }

                /// <summary>
                /// Eigenaschft: FloatValue
                /// </summary>
                public double FloatValue
                {
                    get
                    {
                        while (priv_b_WartetAufErgebnis)
                        {
                            System.Threading.Thread.Sleep(0);
                        }
                        return priv_dbl_FloatValue;
                    }

                }

                /// <summary>
                /// Eigenschaft: WaitForResult
                /// </summary>
                public bool WartetAufErgebnis
                {
                    get { return priv_b_WartetAufErgebnis; }
                    set { priv_b_WartetAufErgebnis = value; }
                }
                /// <summary>
                /// Konstruktor
                /// </summary>
                public Anfrage()
                {
                    //Anfrage stellen
                    priv_b_WartetAufErgebnis = true;
                    priv_i16_Priority = 0;
                    // -0x17 equals -23, the same "not present" code used for channels.
                    priv_i16_FehlerCode = -0x17;
                    priv_i32_IntegerValue = 0;
                    priv_dbl_FloatValue = 0;

                }
            }

        }


        /// <summary>
        /// initialisiert einen vorhandnenen Sensorkanal
        /// </summary>
        /// <param name="param_i16_KanalNummer"></param>
        /// <param name="param_dbl_MessbereichMin"></param>
        /// <param name="param_dbl_MessbereichMax"></param>
        /// <param name="param_i16_MessbereichEinheit"></param>
        /// <param name="param_i16_MessbereichMessart"></param>
        /// <param name="param_dbl_AnzeigeMax"></param>
        /// <param name="param_dbl_AnzeigeMin"></param>
        /// <param name="param_i16_MnzeigeEinheit"></param>
        /// <param name="param_i16_AnzeigeMessart"></param>
        /// <param name="param_dbl_AlarmMin"></param>
        /// <param name="param_dbl_AlarmMax"></param>
        /// <returns></returns>
        public bool RF1_Modul_KanalInitialisieren(short param_i16_KanalNummer,
                                                    double param_dbl_MessbereichMin,
                                                    double param_dbl_MessbereichMax,
                                                    short param_i16_MessbereichEinheit,
                                                    short param_i16_MessbereichMessart,
                                                    double param_dbl_AnzeigeMax,
                                                    double param_dbl_AnzeigeMin,
                                                    short param_i16_MnzeigeEinheit,
                                                    short param_i16_AnzeigeMessart,
                                                    double param_dbl_AlarmMin,
                                                    double param_dbl_AlarmMax)
        {
            
            // Returns false when the channel array is missing or the index is not below its
            // length. Exceptions, including one from a negative index, also end in false.
            try
            {
                if (priv_Kanäle != null)
                {
                    if (priv_Kanäle.Length > param_i16_KanalNummer)
                    {
                        // Any channel already at this index is replaced by the new object.
                        priv_Kanäle[param_i16_KanalNummer] = new RF1_Modul_Kanal(param_i16_KanalNummer, param_dbl_MessbereichMin, param_dbl_MessbereichMax, param_i16_MessbereichEinheit, param_i16_MessbereichMessart,
                                                                                param_dbl_AnzeigeMax, param_dbl_AnzeigeMin, param_i16_MnzeigeEinheit, param_i16_AnzeigeMessart, param_dbl_AlarmMin, param_dbl_AlarmMax);

                        // Attaches the module's forwarder, so a request raised by this channel
                        // reaches the module's own evh_MesswertAnfordern.
                        priv_Kanäle[param_i16_KanalNummer].evh_MesswertAnfordern += new EventHandler(Welvetor_RF1_Modul_evh_MesswertAnfordern);
                        return true;
                    }

                }
            }
            catch (Exception)
            {
            }
            return false;
        }




        /// <summary>
        /// Created by the KanalZahl setter. Its slots stay null until RF1_Modul_KanalInitialisieren
        /// fills them.
        /// </summary>
        private RF1_Modul_Kanal[] priv_Kanäle;

        private int priv_i32_IDNummer;
        private short priv_i16_BasisAdresse;


        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="param_i32_IDNummer">ID-Nummer</param>
        public Welvetor_RF1_Modul(int param_i32_IDNummer)
        {

            priv_i32_IDNummer = param_i32_IDNummer;
            // 0 means no base address has been assigned. It stays whenever the setter rejects a
            // value.
            priv_i16_BasisAdresse = 0;
            // Creates an empty channel array, so KanalZahl reads 0 right after construction.
            KanalZahl = 0;


        }



        /// <summary>
        /// Liefert den Kanal mit der angegebenen Kanalnummer
        /// </summary>
        /// <param name="param_i16_KanalNummer"></param>
        /// <returns></returns>
        public RF1_Modul_Kanal Kanal(short param_i16_KanalNummer)
        {
            // Returns null for an index not below the array length. The slot itself may also be
            // null if it was never initialized.
            if (priv_Kanäle != null)
            {
                if (param_i16_KanalNummer < priv_Kanäle.Length)
                {
                    return priv_Kanäle[param_i16_KanalNummer];
                }
            }
            return null;

        }


        #region Eigenschaften
        public int IDNummer
        {
            get { return priv_i32_IDNummer; }
        }

        public short BasisAdresse
        {
            get
            {
                return priv_i16_BasisAdresse;
            }
            set
            {
                // Only 1, 11, 21, … 91 are accepted. Anything else, including negative values
                // (whose remainder is never 1), is ignored without error.
                if (value <= 91)
                {
                    if ((value % 10) == 1)
                    {
                        priv_i16_BasisAdresse = value;
                    }
                }
            }
        }

        public short KanalZahl
        {
            get
            {
                // The count is the array length, including slots that were never initialized.
                if (priv_Kanäle != null)
                    return Convert.ToInt16( priv_Kanäle.Length);
                return -1;
            }
            set
            {
                // Replaces the whole array, which drops all initialized channels. Values above 9
                // are ignored.
                if (value <= 9)
                {
                    priv_Kanäle = new RF1_Modul_Kanal[value];
                }
            }
        }
        #endregion



        /// <summary>
        /// Raised by the forwarder below with ID number, base address and channel number as an
        /// object-array sender and null event args.
        /// </summary>
        public event EventHandler evh_MesswertAnfordern;

        private void Welvetor_RF1_Modul_evh_MesswertAnfordern(object sender, EventArgs e)
        {
            // The channel is expected to raise its event with an object array as sender: the
            // channel number at index 0 and a value convertible to DateTime at index 1.
            object[] _senderArray = sender as object[];
            //MessKanal
            short _i16_MessgrössenNummer = Convert.ToInt16(_senderArray[0]);

            //Zeitpunkt
            DateTime _dt_ZeitStempel = Convert.ToDateTime(_senderArray[1]);
            _dt_ZeitStempel.ToLocalTime();
            // Only ID number, base address and channel number are forwarded; the timestamp read
            // above does not appear in the new array.
            evh_MesswertAnfordern(new object[] { priv_i32_IDNummer, priv_i16_BasisAdresse, _i16_MessgrössenNummer }, null);
        }
    }
}
