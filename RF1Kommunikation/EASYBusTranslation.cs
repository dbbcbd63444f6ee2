/*
 * Loads a list of RF1 modules and their channel settings from an XML file and then answers
 * bus-style requests against them by bus address. EBSysinit, also reached through
 * EBSearchAdresses, rebuilds the module array and gives each module a base address from its
 * position in the file: the first module gets 1, the second 11, and so on. A channel's address is
 * its module's base plus its channel index. EBTransmit splits an incoming address back into base
 * and channel, finds the matching channel object, reads or writes its values and returns 0 or a
 * negative code such as -23, -36, -38 or -47. Until EBSysinit has counted at least one module, the
 * lookups and EBTransmit report that nothing is present. Channels read completely during loading
 * are also announced through evh_FoundModule.
 */
using System;
using NeedfulThings;
using EASYBUSCommands;
using System.Xml;
using System.IO;

namespace RF1Kommunikation
{
    /// <summary>
    /// Translationklasse des RF1-Moduls, die zwischen EBStart und der ModuleLogik vermittelt.
    /// Diese Klasse ist hinsichtlich der Rückgabewerte, Globalvariablen, Argumente der EBTransmit-funtion an das EBStartSys angelehnt und wandelt diese
    /// auf das RF1-spezifische Protokoll um.
    /// </summary>
    public class EASYBusTranslation
    {
        #region globale Variablen

        /// <summary>
        /// Default location of the module list: RF1.XML under SystemInfo.DirectoryPath.Personal.
        /// EBSysinit reads from whatever path is stored here at the moment it runs.
        /// </summary>
        private string priv_str_VerzeichnisPfadUndDateiName = SystemInfo.DirectoryPath.Personal + @"\RF1.XML";
        /// <summary>
        /// Number of modules counted by the last EBSysinit. Every lookup below treats 0 as "no
        /// modules loaded", even when the array exists.
        /// </summary>
        private short priv_i16_VorhandeneModule;
        /// <summary>
        /// Modules in file order. Index i was given base address i*10+1 (kept only up to 91), and
        /// EBReadID uses the index directly as the module number.
        /// </summary>
        private Welvetor_RF1_Modul[] priv_RF1Module;
        /// <summary>
        /// Passed unchanged as the first element of every evh_FoundModule payload. It stays -1
        /// until a caller sets it.
        /// </summary>
        public short ComPortNumber = -1;


        /// <summary>
        /// Pfad und Name der XML-Datei; wird nur übernommen, wenn die Datei existiert
        /// </summary>
        public string VerzeichnisPfadUndDateiName
        {
            get { return priv_str_VerzeichnisPfadUndDateiName; }
            set
            {
                // A path to a file that does not exist is silently ignored, so the previous path
                // stays in effect and no error is reported.
                if (File.Exists(value))
                {
                    priv_str_VerzeichnisPfadUndDateiName = value;
                }
            }
        }


        /// <summary>
        /// Prüft, ob die ModulBasisadresse vorhanden wird
        /// </summary>
        private bool IstDieModulBasisAdresseVorhanden(short param_i16_ModulBasisAdresse)
        {
            // Returns false when no modules are loaded. Otherwise it does a linear search over all
            // modules, and the first match ends it.
            if ((this.priv_i16_VorhandeneModule > 0)
                && (this.priv_RF1Module != null))
            {
                foreach (Welvetor_RF1_Modul _RF1_Module in this.priv_RF1Module)
                {
                    if (_RF1_Module.BasisAdresse == param_i16_ModulBasisAdresse)
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Prüft, ob die IDNummer vorhanden ist
        /// </summary>
        /// <param name="param_i32_IDNummer"></param>
        /// <returns></returns>
        private bool IstDieIDNummerVorhanden(int param_i32_IDNummer)
        {
            // Uses the same guard and linear scan as the base-address check, but compares ID
            // numbers.
            if ((this.priv_i16_VorhandeneModule > 0)
                && (this.priv_RF1Module != null))
            {
                foreach (Welvetor_RF1_Modul _RF1_Module in this.priv_RF1Module)
                {
                    if (_RF1_Module.IDNummer == param_i32_IDNummer)
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Sucht den zur Adresse gehörenden Kanal
        /// </summary>
        /// <param name="param_i16_Adresse"></param>
        /// <returns></returns>
        private Welvetor_RF1_Modul.RF1_Modul_Kanal ZugehörigenKanalSuchen(short param_i16_Adresse)
        {
            // The address is split into module and channel: (address / 10) * 10 + 1 gives the
            // base, and the difference is the channel index. For example, address 23 gives base 21
            // and channel 2, and address 21 gives base 21 and channel 0, the main channel.
            if ((this.priv_i16_VorhandeneModule > 0)
                    && (this.priv_RF1Module != null))
            {
                //errechne die Modulbasisadresse
                short _i16_ModulBasisAdresse = Convert.ToInt16((param_i16_Adresse / 10) * 10 + 1);
                //Kanalnummer Errechnen
                short _i16_KanalNummer = Convert.ToInt16(param_i16_Adresse - _i16_ModulBasisAdresse);

                foreach (Welvetor_RF1_Modul _RF1_Module in this.priv_RF1Module)
                {
                    // Kanal returns null for an index not below the module's channel array length,
                    // and the slot itself is null if that channel was never initialized from the
                    // XML file.
                    if (_RF1_Module.BasisAdresse == _i16_ModulBasisAdresse)
                    {
                        //wir sind hier
                        return _RF1_Module.Kanal(_i16_KanalNummer);

                    }
                }
            }
            // null means either no modules are loaded or no module has the derived base address.
            return null;
        }


        /// <summary>
        /// Sucht das Modul mit der IDNummer
        /// </summary>
        /// <param name="param_i32_IDNummer"></param>
        private Welvetor_RF1_Modul ZugehörigesModulSuchen(int param_i32_IDNummer)
        {
            // Looks up by ID number. If two modules share an ID, the one earlier in the file is
            // returned.
            if ((this.priv_i16_VorhandeneModule > 0)
                   && (this.priv_RF1Module != null))
            {
                foreach (Welvetor_RF1_Modul _RF1_Module in this.priv_RF1Module)
                {
                    if (_RF1_Module.IDNummer == param_i32_IDNummer)
                    {
                        return _RF1_Module;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Sucht das Modul zur Adresse über die Modulbasisadresse
        /// </summary>
        /// <param name="param_i16_Adresse"></param>
        private Welvetor_RF1_Modul ZugehörigesModulSuchen(short param_i16_Adresse)
        {
            // Uses the same base-address rule as ZugehörigenKanalSuchen but returns the whole
            // module, so every address from 21 to 29 leads to the module with base 21.
            if ((this.priv_i16_VorhandeneModule > 0)
                    && (this.priv_RF1Module != null))
            {
                //errechne die Modulbasisadresse
                short _i16_ModulBasisAdresse = Convert.ToInt16((param_i16_Adresse / 10) * 10 + 1);

                foreach (Welvetor_RF1_Modul _RF1_Module in this.priv_RF1Module)
                {
                    if (_RF1_Module.BasisAdresse == _i16_ModulBasisAdresse)
                    {
                        //wir sind hier
                        return _RF1_Module;

                    }
                }
            }
            return null;
        }

        #endregion



        /// <summary>
        /// Hilfsroutine zum Errechnen der Adresse aus IDNummer und Kanal
        /// </summary>
        /// <param name="param_ui32_SerienNummer"></param>
        /// <param name="param_ui16_MessKanal"></param>
        public short AdresseAusIDNummerUndKanalBerechnen(UInt32 param_ui32_SerienNummer, UInt16 param_ui16_MessKanal)
        {
            // -1 is returned when no module carries this serial number or the sum does not fit in
            // a short. Any exception is swallowed.
            short _i16_Adresse = -1;
            try
            {
                // The serial number is converted to int before the search. Values above
                // Int32.MaxValue throw and end in the -1 result.
                Welvetor_RF1_Modul _Modul = ZugehörigesModulSuchen(Convert.ToInt32(param_ui32_SerienNummer));
                // The address is base plus channel, with no check against the channel count. For
                // example, a module with base 11 and channel 3 gives 13. When no module matches,
                // _Modul is null, the member access throws, and the catch leaves -1.
                _i16_Adresse = Convert.ToInt16(_Modul.BasisAdresse + param_ui16_MessKanal);
            }
            catch (Exception)
            {
            }
            return _i16_Adresse;
        }


        /// <summary>
        /// Funktion is die gleiche wie die SearchAdresses-Funktion
        /// </summary>
        /// <returns></returns>
        public short EBSearchAdresses(short param_i16_Suchadressen)
        {

            // Behaves exactly like calling EBSysinit directly, including its return codes.
            return this.EBSysinit(param_i16_Suchadressen);

        }




        /// <summary>
        /// Returns the ID of the module at a zero-based position in file order. It returns -47 when
        /// no modules are loaded or the position is outside the array; for example, after loading
        /// three modules, 0 to 2 are valid and 3 yields -47.
        /// </summary>
        public int EBReadID(short param_i16_ModulNummer)
        {
            //Ist das Modul bereits anggemeldet?
            if (((priv_i16_VorhandeneModule > 0)
                && (priv_RF1Module != null)))
            {
                //Inhalt vorhanden
                if ((param_i16_ModulNummer >= 0) && (param_i16_ModulNummer < priv_RF1Module.Length))
                {
                    return priv_RF1Module[param_i16_ModulNummer].IDNummer;
                }
            }
            // Kein Modul bzw nicht entsprechende Besetzung mit dieser Nummer vorhanden
            return -47;
        }






        /// <summary>
        /// Raised during EBSysinit for each completely read channel, but only while a handler is
        /// attached. The sender is an object array and the event args are null; the payload is
        /// built further down.
        /// </summary>
        public event EventHandler evh_FoundModule;

        /// <summary>
        /// Funktion liest die Module aus der XML-Datei ein.
        /// Rückgabe ist die Anzahl der vorhandenen Module im Bus.
        /// </summary>
        /// <param name="param_i16_Suchadressen"></param>
        /// <returns>-47, 0, 1..254</returns>
        public short EBSysinit(short param_i16_Suchadressen)
        {
            //XML-Dateivorhanden?
            if (File.Exists(this.priv_str_VerzeichnisPfadUndDateiName))
            {
                //Werte vorher löschen
                this.priv_i16_VorhandeneModule = 0;
                // Resetting the count and array first means a load never keeps modules from an
                // earlier load. The array starts empty and grows by one element per module.
                this.priv_RF1Module = new Welvetor_RF1_Modul[priv_i16_VorhandeneModule];
                // Set to -47 by either catch block. It stays 0 when parsing finishes, and in that
                // case the module count is returned.
                short _i16_Fehler = 0;
                //#Module in der XML-Datei lesen
                try
                {
                    //Instanzieren
                    XmlReaderSettings _XMLReaderSettings = new XmlReaderSettings();
                    // Needed for the single Read below. If whitespace were kept, the node after
                    // the root's start tag would be a whitespace node without attributes, and no
                    // module would be read.
                    _XMLReaderSettings.IgnoreWhitespace = true; //Eigenschaft: Weißraum kann ignoriert werden.
                    _XMLReaderSettings.ValidationType = ValidationType.Auto; //Eigenschaft: Typ auf XML setzen

                    // Opens the file at the currently stored path. If this throws, the outer catch
                    // turns it into -47.
                    XmlReader _XmlXMLReader = XmlReader.Create(this.priv_str_VerzeichnisPfadUndDateiName, _XMLReaderSettings);
                    // Positions the reader on the WELVETOR_RF1_MODULE element. If there is none,
                    // the reader reaches end of file, the following Read returns false, and the
                    // load returns 0 modules.
                    _XmlXMLReader.ReadToFollowing("WELVETOR_RF1_MODULE");
                    try
                    {

                        //#Struktur WELVETOR_RF1_MODULE auslesen
                        if (_XmlXMLReader.Read())
                        {

                            // Tests the node reached by the single Read above, which is the first
                            // child of WELVETOR_RF1_MODULE. If that first RF1_MODUL has no
                            // attributes, the loop is skipped and 0 is returned.
                            if (_XmlXMLReader.HasAttributes)
                            {
                                //Solange der FLugwert "WELVETOR_RF1_MODULE" gültig ist...
                                while (_XmlXMLReader.IsStartElement("RF1_MODUL"))
                                {
                                    //#Struktur RF1_MODUL auslesen

                                    //vorhandene SerienNummer
                                    String _str_SerienNummer = _XmlXMLReader.GetAttribute("SerienNummer");
                                    //Kanalzahl des Moduls
                                    String _str_KanalZahl = _XmlXMLReader.GetAttribute("Kanahlzahl");

                                    //Initialisiere das RF1-Modul
                                    Array.Resize<Welvetor_RF1_Modul>(ref this.priv_RF1Module, this.priv_i16_VorhandeneModule + 1);
                                    // The serial number, parsed as int, becomes the module's ID.
                                    // The base address follows from the module's position: the
                                    // third module (count 2) gets 2*10+1 = 21.
                                    this.priv_RF1Module[priv_i16_VorhandeneModule] = new Welvetor_RF1_Modul(Convert.ToInt32(_str_SerienNummer));
                                    // The BasisAdresse setter ignores values above 91, so from the
                                    // eleventh module on (101 and up) the base stays at the
                                    // constructor's 0.
                                    this.priv_RF1Module[priv_i16_VorhandeneModule].BasisAdresse = Convert.ToInt16((this.priv_i16_VorhandeneModule * 10 + 1));
                                    // Allocates the channel array from the attribute spelled
                                    // Kanahlzahl. The setter ignores values above 9, which leaves
                                    // the empty array from the constructor, so no channel of that
                                    // module can be initialized.
                                    this.priv_RF1Module[priv_i16_VorhandeneModule].KanalZahl = Convert.ToInt16(_str_KanalZahl);

                                    // The channel index is counted here instead of being taken
                                    // from the KANAL element's Nummer attribute. It rises only for
                                    // channels whose MEASURE, DISPLAY and ALARM were all read, so
                                    // the n-th complete KANAL becomes channel n-1.
                                    short _i16_KanhlNummer = 0;
                                    //RF1-Modul auslesen
                                    _XmlXMLReader.ReadStartElement("RF1_MODUL");
                                    //Struktur Kanal
                                    while (_XmlXMLReader.IsStartElement("KANAL"))
                                    {
                                        // A KANAL element without attributes is skipped whole and
                                        // does not consume a channel index.
                                        if (_XmlXMLReader.HasAttributes)
                                        {
                                            //kanalnummer aus der XML-datei gilt hier weniger
                                            Convert.ToInt16(_XmlXMLReader.GetAttribute("Nummer"));
                                            //Kanal lesen
                                            _XmlXMLReader.ReadStartElement("KANAL");
                                            // After ReadStartElement this tests the first child of
                                            // KANAL. Only when that child has attributes is the
                                            // KANAL end tag consumed further down.
                                            if (_XmlXMLReader.HasAttributes)
                                            {
                                                //#Struktur MEASURE wird hier ausgelesen...
                                                if (_XmlXMLReader.IsStartElement("MEASURE"))
                                                {
                                                    // MEASURE, DISPLAY and ALARM must appear in this
                                                    // order. Numbers are parsed with the current
                                                    // culture's format, and an unparsable value throws,
                                                    // which aborts the whole load with -47.
                                                    double _dbl_MessbereichMin = Convert.ToDouble(_XmlXMLReader.GetAttribute("Min"));
                                                    double _dbl_MessbereichMax = Convert.ToDouble(_XmlXMLReader.GetAttribute("Max"));
                                                    short _i16_MessbereichEinheit = Convert.ToInt16(_XmlXMLReader.GetAttribute("Einheit"));
                                                    short _i16_MessbereichMessart = Convert.ToInt16(_XmlXMLReader.GetAttribute("Messart"));
                                                    //Ende des Messblocks
                                                    _XmlXMLReader.ReadStartElement("MEASURE");
                                                    // ReadEndElement requires an end tag directly after
                                                    // the start tag. MEASURE, DISPLAY and ALARM must
                                                    // therefore be written as empty opening and closing
                                                    // tag pairs, not as self-closing elements; otherwise
                                                    // an exception ends the load with -47.
                                                    _XmlXMLReader.ReadEndElement();
                                                    //#Struktur DISPLAY 
                                                    if (_XmlXMLReader.IsStartElement("DISPLAY"))
                                                    {
                                                        double _der_AnzeigeMin = Convert.ToDouble(_XmlXMLReader.GetAttribute("Min"));
                                                        double _der_AnzeigeMax = Convert.ToDouble(_XmlXMLReader.GetAttribute("Max"));
                                                        short _i16_AnzeigeEinheit = Convert.ToInt16(_XmlXMLReader.GetAttribute("Einheit"));
                                                        short _i16_AnzeigeMessart = Convert.ToInt16(_XmlXMLReader.GetAttribute("Messart"));
                                                        _XmlXMLReader.ReadStartElement("DISPLAY");
                                                        _XmlXMLReader.ReadEndElement();
                                                        //#Struktur ALARM 
                                                        if (_XmlXMLReader.IsStartElement("ALARM"))
                                                        {
                                                            double _der_AlarmMin = Convert.ToDouble(_XmlXMLReader.GetAttribute("Min"));
                                                            double _der_AlarmMax = Convert.ToDouble(_XmlXMLReader.GetAttribute("Max"));

                                                            _XmlXMLReader.ReadStartElement("ALARM");
                                                            _XmlXMLReader.ReadEndElement();

                                                            //Kanal initialisieren
                                                            this.priv_RF1Module[priv_i16_VorhandeneModule].RF1_Modul_KanalInitialisieren(_i16_KanhlNummer
                                                                                                                , _dbl_MessbereichMin
                                                                                                                , _dbl_MessbereichMax
                                                                                                                , _i16_MessbereichEinheit
                                                                                                                , _i16_MessbereichMessart
                                                                                                                , _der_AnzeigeMax
                                                                                                                , _der_AnzeigeMin
                                                                                                                , _i16_AnzeigeEinheit
                                                                                                                , _i16_AnzeigeMessart
                                                                                                                , _der_AlarmMin
                                                                                                                , _der_AlarmMax);


                                                            //für Eventhandler
                                                            Welvetor_RF1_Modul _Modul = this.priv_RF1Module[priv_i16_VorhandeneModule];
                                                            // Channels are stored whether or not anyone listens;
                                                            // only the announcement depends on an attached
                                                            // handler.
                                                            if (this.evh_FoundModule != null)
                                                            {
                                                                //Kanal bestimmen
                                                                Welvetor_RF1_Modul.RF1_Modul_Kanal _Kanal = _Modul.Kanal(_i16_KanhlNummer);
                                                                // Payload order: ComPortNumber, channel address
                                                                // (base plus index), module ID, the type name, the
                                                                // channel count, false, AnzeigeEinheit,
                                                                // AnzeigeMessart, 2, AlarmMax, AlarmMin and three
                                                                // zeros. The main channel (index 0) reports the
                                                                // count as is and every other channel reports it
                                                                // negated, e.g. 3 and -3 for a three-channel module.
                                                                if (_i16_KanhlNummer == 0)
                                                                {
                                                                    //Hauptkanal
                                                                    this.evh_FoundModule(new object[] { this.ComPortNumber, _Modul.BasisAdresse + _i16_KanhlNummer, _Modul.IDNummer, "Welvetor RF1", _Modul.KanalZahl, false, _Kanal.AnzeigeEinheit, _Kanal.AnzeigeMessart, 2, _Kanal.AlarmMax, _Kanal.AlarmMin, 0x0, 0x0, 0x0 }, null);

                                                                }
                                                                else
                                                                {
                                                                    //Nebenkanal
                                                                    this.evh_FoundModule(new object[] { this.ComPortNumber, _Modul.BasisAdresse + _i16_KanhlNummer, _Modul.IDNummer, "Welvetor RF1", _Modul.KanalZahl * -1, false, _Kanal.AnzeigeEinheit, _Kanal.AnzeigeMessart, 2, _Kanal.AlarmMax, _Kanal.AlarmMin, 0x0, 0x0, 0x0 }, null);
                                                                }
                                                            }
                                                            _i16_KanhlNummer++;

                                                        }

                                                    }

                                                }
                                                // Closes the KANAL element. It is reached only when
                                                // the first child of KANAL had attributes.
                                                _XmlXMLReader.ReadEndElement();
                                            }

                                        }
                                        else
                                        {
                                            // Skip moves past the whole element, including any
                                            // children.
                                            _XmlXMLReader.Skip();
                                        }
                                    }
                                    // The count rises once per finished RF1_MODUL and is also the
                                    // index and address basis for the next module.
                                    this.priv_i16_VorhandeneModule += 1;
                                    // Closes RF1_MODUL. The loop then tests whether the next
                                    // sibling is another RF1_MODUL.
                                    _XmlXMLReader.ReadEndElement();
                                }
                            }
                        }

                    }
                    catch (Exception)
                    {
                        // Covers any XML or conversion error during parsing. Modules finished
                        // before the error remain in the array and in the count.
                        _i16_Fehler = -47;
                    }
                    finally
                    {
                        //Instanz löschen
                        _XmlXMLReader.Close();
                    }

                }
                catch (Exception)
                {
                    // Reached when creating the settings or the reader fails, for example when the
                    // file cannot be opened.
                    _i16_Fehler = -47;
                }
                if (_i16_Fehler < 0)
                {
                    return _i16_Fehler;
                }
                else
                {
                    // A file with three complete RF1_MODUL elements returns 3.
                    return this.priv_i16_VorhandeneModule;
                }



            }
            //Datei nicht vorhanden
            return -47;

        }


        /// <summary>
        /// Prüft, ob die IDNummer oder die Adresse vorhanden ist und gibt dann eine 
        /// Aufforderung zur Kommunikation an das RF1-Modul weiter.
        /// Wandelt alle Informationen auf das RF1-Protokoll um.
        /// Falls es sich um ein RF1-Protokoll-Aufruf handelt
        /// wird zurückgemeldet ob der Vorgang erfolgreich war.
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_TransmitCode"></param>
        /// <param name="ref_i16_Priority"></param>
        /// <param name="ref_dbl_Float"></param>
        /// <param name="ref_i32_Integer"></param>
        /// <returns></returns>
        public short EBTransmit(short param_i16_Address, EBTransmitFunktion param_TransmitCode, ref short ref_i16_Priority, ref double ref_dbl_Float, ref int ref_i32_Integer)
        {
            // -0x17 equals -23, the same "not present" code used below. It remains the result when
            // a lookup inside a case finds nothing.
            short _i16_Fehler = -0x17;
            // Priority is reset for every call and filled in only for successful channel requests
            // at the end of the method.
            ref_i16_Priority = 0;
            //#Ist das Modul bereits anggemeldet?
            if (((priv_i16_VorhandeneModule > 0)
                && (priv_RF1Module != null)))
            {
                //#errechne die ModulBasisadresse
                short _i16_ModulBasisAdresse = Convert.ToInt16((param_i16_Address / 10) * 10 + 1);
                //#Kanalnummer errechnen
                short _i16_KanalNummer = Convert.ToInt16(param_i16_Address - _i16_ModulBasisAdresse);
                //Messkanal
                if (param_i16_Address == 0)
                {
                    // Address 0 would otherwise give base 1 and channel -1. Here the base used for
                    // the presence check becomes 0 instead, while ZugehörigenKanalSuchen still
                    // works from the raw address.
                    _i16_ModulBasisAdresse = 0;
                    _i16_KanalNummer = 0;
                }

                    // EBBusAdrRead is handled before any address check because it looks a module
                    // up by ID. Every other code goes through the address path in default.
                    switch (param_TransmitCode)
                {

                    #region EBBusAdrRead
                    case EBTransmitFunktion.EBBusAdrRead:
                        {
                            // ref_i32_Integer is both input and output here. On entry it holds the
                            // module ID; on success it is replaced by that module's base address,
                            // so the ID of the second module in the file gives 11.
                            if (IstDieIDNummerVorhanden(ref_i32_Integer))
                            {
                                //Modulbasisadresse holen
                                Welvetor_RF1_Modul _Modul = ZugehörigesModulSuchen(ref_i32_Integer);
                                if (_Modul != null)
                                {
                                    ref_i32_Integer = _Modul.BasisAdresse;
                                    _i16_Fehler = 0;
                                }
                            }
                            else
                            {
                                //IDNummer nicht vorhanden
                                _i16_Fehler = -23;
                            }
                        }
                        break;
                    #endregion
                    // For every other code, the module base must exist and the channel slot must
                    // be initialized. Otherwise the result stays -23.
                    default:
                        {
                            //#Basisadresse überprüfen
                            if (IstDieModulBasisAdresseVorhanden(_i16_ModulBasisAdresse))
                            {
                                //#Adresse überprüfen
                                //#ZugehörigenKanal suchen
                                Welvetor_RF1_Modul.RF1_Modul_Kanal _Kanal = ZugehörigenKanalSuchen(param_i16_Address);
                                //zugehörigen Kanal zurückgemeldet
                                if (_Kanal != null)
                                {
                                    // Codes without a case of their own return -38.
                                    switch (param_TransmitCode)
                                    {
                                        #region EBRead
                                        case EBTransmitFunktion.EBRead:
                                            //RF1-SensorAnfrage
                                            {
                                                // Locking on the channel object pairs this read with
                                                // EBWrite on the same channel, so the value and
                                                // ErrorCode come from one consistent state.
                                                lock (_Kanal)
                                                {
                                                    // AnzeigeWert is read before ErrorCode because its
                                                    // getter sets ErrorCode to -36 when the stored
                                                    // percentage is outside 0..100. The reverse order
                                                    // would return the previous code.
                                                    ref_dbl_Float = _Kanal.AnzeigeWert; //gibt den Messwert zurück
                                                    ref_i32_Integer = 0x2;//Fließkommazahl
                                                    _i16_Fehler = _Kanal.ErrorCode; //zeigt den Fehler an, wenn es einen gibt				
                                                    // Negative codes include -23 for a channel never
                                                    // written and -36 for an out-of-range value. Both
                                                    // make the outputs zero instead of returning the
                                                    // marker value.
                                                    if (_Kanal.ErrorCode < 0)
                                                    {
                                                        ref_dbl_Float = 0;//Nullwert
                                                        ref_i32_Integer = 0;//Integerwert
                                                    }

                                                }
                                            }
                                            break;
                                        #endregion
                                        #region EBWrite
                                        case EBTransmitFunktion.EBWrite:
                                            lock (_Kanal)
                                            {
                                                // The setter stores the value even outside 0..100
                                                // and sets ErrorCode to 0 or -36, which is what gets
                                                // returned. For example, writing 120 returns -36.
                                                _Kanal.MesswertInProzent = ref_dbl_Float;
                                                _i16_Fehler = _Kanal.ErrorCode;
                                            }
                                            break;
                                        #endregion
                                        #region EBGetStatus
                                        // Builds a bit set from the channel's alarm and range
                                        // flags, each combined with OR, so several conditions can
                                        // be reported at once. The flags are derived from the
                                        // stored percentage and are read without the lock used by
                                        // EBRead and EBWrite.
                                        case EBTransmitFunktion.EBGetStatus:
                                            {
                                                ref_dbl_Float = 0;//Nullwert
                                                ref_i32_Integer = 0;//Integerwert

                                                if (_Kanal.MaxAlarmÜberschritten == true)
                                                {
                                                    ref_i32_Integer |= Convert.ToInt32(SystemZustand.MaxAlerm);
                                                }
                                                if (_Kanal.MinAlarmUnterschritten == true)
                                                {
                                                    ref_i32_Integer |= Convert.ToInt32(SystemZustand.MinAlerm);
                                                }
                                                if (_Kanal.MessbereichÜberschritten == true)
                                                {
                                                    ref_i32_Integer |= Convert.ToInt32(SystemZustand.MessbereichÜberschritten);
                                                }
                                                if (_Kanal.MessbereichUnterschritten == true)
                                                {
                                                    ref_i32_Integer |= Convert.ToInt32(SystemZustand.MessbereichUnterschritten);
                                                }
                                                // The status bits are handed out even when ErrorCode
                                                // is negative. Only the priority then stays 0.
                                                _i16_Fehler = _Kanal.ErrorCode;

                                            }
                                            break;
                                        #endregion
                                        #region EBGetID
                                        case EBTransmitFunktion.EBGetID:
                                            {
                                                // The module is found by base address, so every
                                                // channel address of a module returns the same ID.
                                                Welvetor_RF1_Modul _Modul = ZugehörigesModulSuchen(param_i16_Address);
                                                if (_Modul != null)
                                                {
                                                    ref_dbl_Float = 0;//Nullwert
                                                    ref_i32_Integer = _Modul.IDNummer;
                                                    _i16_Fehler = 0;
                                                }
                                            }
                                            break;
                                        #endregion
                                        #region EBGetPVDatentyp
                                        case EBTransmitFunktion.EBGetPVDatentyp:
                                            ref_dbl_Float = 0;//Nullwert
                                            ref_i32_Integer = 0x2;//Fließkommazahl
                                            _i16_Fehler = _Kanal.ErrorCode;
                                            break;
                                        #endregion
                                        #region EBGetKanalZahl
                                        case EBTransmitFunktion.EBGetKanalZahl:
                                            {
                                                Welvetor_RF1_Modul _Modul = ZugehörigesModulSuchen(param_i16_Address);
                                                if (_Modul != null)
                                                {
                                                    // Computes base minus address. The main channel
                                                    // gives 0, which is replaced by the module's channel
                                                    // count; other channels give a negative offset, for
                                                    // example base 21 and address 23 give -2.
                                                    _i16_KanalNummer = Convert.ToInt16(_Modul.BasisAdresse - param_i16_Address);
                                                    if (_i16_KanalNummer == 0)
                                                    {
                                                        //Hauptkanal
                                                        _i16_KanalNummer = _Modul.KanalZahl;
                                                    }
                                                    ref_dbl_Float = 0;//Nullwert
                                                    ref_i32_Integer = _i16_KanalNummer;
                                                    _i16_Fehler = 0;
                                                }
                                            }
                                            break;
                                        #endregion
                                        #region EBGetAlarmMin
                                        // This case and the following configuration reads return 0
                                        // whatever the channel's ErrorCode is, unlike EBRead,
                                        // EBWrite, EBGetStatus and EBGetPVDatentyp.
                                        case EBTransmitFunktion.EBGetAlarmMin:
                                            ref_dbl_Float = _Kanal.AlarmMin;//AlarmMin
                                            ref_i32_Integer = 0;//Integerwert
                                            _i16_Fehler = 0;
                                            break;
                                        #endregion
                                        #region EBGetAlarmMax
                                        case EBTransmitFunktion.EBGetAlarmMax:
                                            ref_dbl_Float = _Kanal.AlarmMax;//AlarmMax
                                            ref_i32_Integer = 0;//Integerwert
                                            _i16_Fehler = 0;
                                            break;
                                        #endregion
                                        #region EBReadPV
                                        case EBTransmitFunktion.EBReadPV:
                                            ref_dbl_Float = _Kanal.AnzeigeMin;//AnzeigeMin
                                            ref_i32_Integer = 0;//Integerwert
                                            _i16_Fehler = 0;
                                            break;
                                        #endregion
                                        #region EBGetPVmax
                                        case EBTransmitFunktion.EBGetPVmax:
                                            ref_dbl_Float = _Kanal.AnzeigeMax;
                                            ref_i32_Integer = 0;//Integerwert
                                            _i16_Fehler = 0;
                                            break;
                                        #endregion
                                        #region EBGetPVExpo
                                        case EBTransmitFunktion.EBGetPVExpo:
                                            ref_dbl_Float = 0;
                                            ref_i32_Integer = _Kanal.AnzeigeEinheit;//Messexpo
                                            _i16_Fehler = 0;
                                            break;
                                        #endregion	
                                        #region EBGetPVMessArt
                                        case (EBTransmitFunktion.EBGetPVMessArt):
                                            ref_dbl_Float = 0;//Nullwert
                                            ref_i32_Integer = _Kanal.AnzeigeMessart;
                                            _i16_Fehler = 0;
                                            break;
                                        #endregion
                                        #region EBGetMessExpo
                                        case EBTransmitFunktion.EBGetMessExpo:
                                            ref_dbl_Float = 0;//Nullwert
                                            ref_i32_Integer = _Kanal.MessbereichEinheit;//Integerwert
                                            _i16_Fehler = 0;
                                            break;
                                        #endregion
                                        #region EBGetMessArt
                                        case EBTransmitFunktion.EBGetMessArt:
                                            ref_dbl_Float = 0;//Nullwert
                                            ref_i32_Integer = _Kanal.MessbereichMessart;//Integerwert
                                            _i16_Fehler = 0;
                                            break;
                                        #endregion
                                        default:
                                            _i16_Fehler = -38;
                                            break;
                                    }
                                    // On success the priority comes from the channel: 1 when the
                                    // display value is above AlarmMax or below AlarmMin, otherwise
                                    // 0. A failed request keeps the 0 set at the start.
                                    if (_i16_Fehler >= 0)
                                    {
                                        ref_i16_Priority = _Kanal.Priority;
                                    }
                                }

                            }
                            else
                            {
                                // No loaded module has the base derived from the address.
                                _i16_Fehler = -23;
                            }



                        }
                        break;
                }

            }
            else
            {
                // No modules are loaded: EBSysinit has not run, has failed, or found none.
                _i16_Fehler = -23;
            }

            return _i16_Fehler;

        }


    }


}
