using System;
using System.Windows.Forms;
using EASYBUSCommands;

namespace EASYBUSFunctions
{
    /// <summary>
    /// Merkt sich den letzten Fehlercode und zeigt Fehler- und Hinweismeldungen an. Text,
    /// Überschrift, Symbol und Schaltflächen stehen in der Sprachdatei (XMLPathAndFileName)
    /// unter ProgramErrorMessages bzw. ProgramMessages, mit dem Namen des Enum-Eintrags als Name.
    /// </summary>
    public static class ErrorReport
    {
        /// <summary>
        /// Programmfehler. Negative Fehlercodes des Busses (-1 bis -16535) werden ebenfalls in
        /// diesen Typ umgewandelt; ihr Text kommt vom Bustreiber. Eigene Programmfehler liegen
        /// unter -16535, ihr Text kommt allein aus der Sprachdatei.
        /// </summary>
        public enum ProgrammErrors
        {
            OK = 0,
            NoProgrammError = 0,
            NoErrorOccured = 0,
            NO_ERROR = 0,
            NO_PROBLEM = 0,
            ER_NoError = 0,
            StateOK = 0,
            no_error = 0,
            kein_Fehler = 0,
            SuccessfullyFinished = 0,
            ERR_SensorDB_WasOpened_Correctly = 0,

            SchnittstellenEinstellungenNichtGesetztComPort = -20001,
            SchnittstellenEinstellungenNichtGesetztPegelWandler = -20002,
            SchnittstellenEinstellungenNichtGesetztBaudRate = -20003,
            EinstellungenNichtGesetztGeräteAdresse = -20004,
            BackgroundTaskKonnteNichtGestartetWerden = -20005,
            FunktionsLibraryFehlerBeimAufrufDerEASYBUSDLLFunktionen = -20006,
            SystemNichtKorrektKonnteAdresseNichtZuweisen = -20007,
            SystemNichtKorrektKonnteIDNummerNichtZurücklesen = -20008,
            EB2000SysteminintialisierungZuVieleModuleAngeschlossen = -20009,
            XMLFileNichtVorhanden = -20010,
            XMLFileHatDasFalscheFormat = -20011,
            KonnteMenüEintragNichtFinden = -20012,
            KonnteXMLFileNichtÖffnen = -20013,
            DLLNichtExistent = -20014,
            DLLVersionZuAlt = -20015,
            ErrMessageEeprom = -20016,
            ErrMessageEmpty = -20017,
            MaximumSensorCountExceeded = -20018,

            GeneralDataBaseError = -20101,
            GeneralDataBaseStoringIssue = -20102,
            ERROR_DataBaseType_NotSupported = -20103,
            ERROR_NO_DATABASE = -20104,
            ERROR_Unspecific_DataBaseConnection = -20105,
            Error_DatabaseIsNotInitialized = -20106,
            Error_DatabaseOperationFailed = -20107,
            Error_SQLExecNonQueryFailed = -20108,
            datensatz_existiert = -20109,
            prg_ERROR_DataBaseCouldntBeOpened = -20110,
            prg_ERROR_DataBaseIsntSelected = -20111
        }

        /// <summary>
        /// Hinweise und Rückfragen des Programms.
        /// </summary>
        public enum ProgramMessages
        {
            ApplicationClosingIsNotPossible = 1,
            AufzeichnungLäuftAnwendungKannNichtBeendetWerden = 2,
            MessageIfRecordMode = 3,
            ModulNichtInAufnahmeDoppelklick = 4,
            ModulÜbersichtNurBeiLaufenderAufzeichnung = 5,
            NoModulInList = 6,
            ReallyWantToStopRecord = 7,
            RecordIsRunning = 8,
            RecordIsntRunning = 9,
            StartRecording = 10
        }

        private static Int32 priv_i32_ErrorCode = 0;
        private static string priv_str_XMLPathAndFileName = null;

        /// <summary>
        /// Die Sprachdatei (Vorgabe: HauptMenü.XML im Ordner SystemInformation.XML_Path).
        /// </summary>
        public static string XMLPathAndFileName
        {
            get
            {
                if (priv_str_XMLPathAndFileName == null)
                {
                    priv_str_XMLPathAndFileName = EASYBUSCommands.SystemInformation.XML_Path + "HauptMenü.XML";
                }
                return priv_str_XMLPathAndFileName;
            }
            set { priv_str_XMLPathAndFileName = value; }
        }

        /// <summary>
        /// Name des Sprach-Elements der Texte (Sprache.ToString()).
        /// </summary>
        public static string LanguageNameInEnglish = Sprache.Deutsch.ToString();

        /// <summary>
        /// Der zuletzt gemeldete Fehlercode.
        /// </summary>
        public static Int32 GetErrorCode
        {
            get { return priv_i32_ErrorCode; }
        }

        /// <summary>
        /// Merkt sich den Fehlercode; er entscheidet, ob eine Meldung den Text des Bustreibers voranstellt.
        /// </summary>
        public static void SetErrorCode(ProgrammErrors param_pe_ErrorCode, Double param_dbl_Value, string param_str_HappenedIn)
        {
            priv_i32_ErrorCode = (Int32)param_pe_ErrorCode;
        }

        /// <summary>
        /// Zeigt die Fehlermeldung; die Texte ersetzen der Reihe nach %/String1/%, %/String2/% ...
        /// </summary>
        public static DialogResult ShowMessageBox(ProgrammErrors param_pe_ErrorCode, params string[] param_str_Values)
        {
            SetErrorCode(param_pe_ErrorCode, 0, "");
            string l_str_Text, l_str_Caption;
            MessageBoxIcon l_Icon;
            MessageBoxButtons l_Buttons;
            myXMLFunctions.GetProgramErrorMessageText(XMLPathAndFileName, param_pe_ErrorCode, "", LanguageNameInEnglish, out l_str_Text, out l_str_Caption, out l_Icon, out l_Buttons, param_str_Values);
            return Show(l_str_Text ?? param_pe_ErrorCode.ToString(), l_str_Caption, l_Buttons, l_Icon);
        }

        /// <summary>
        /// Zeigt den Hinweis und gibt die Antwort des Benutzers zurück.
        /// </summary>
        public static DialogResult ShowMessageBox(ProgramMessages param_pm_Message, params string[] param_str_Values)
        {
            string l_str_Text, l_str_Caption;
            MessageBoxIcon l_Icon;
            MessageBoxButtons l_Buttons;
            myXMLFunctions.GetProgramMessageText(XMLPathAndFileName, param_pm_Message, LanguageNameInEnglish, out l_str_Text, out l_str_Caption, out l_Icon, out l_Buttons, param_str_Values);
            return Show(l_str_Text ?? param_pm_Message.ToString(), l_str_Caption, l_Buttons, l_Icon);
        }

        /// <summary>
        /// Zeigt die Meldung dieses Namens, ein Hinweis oder eine Fehlermeldung.
        /// </summary>
        public static DialogResult ShowMessageBox(string param_str_Name, params string[] param_str_Values)
        {
            string l_str_Text, l_str_Caption;
            MessageBoxIcon l_Icon;
            MessageBoxButtons l_Buttons;
            myXMLFunctions.GetMessageText(XMLPathAndFileName, param_str_Name, LanguageNameInEnglish, out l_str_Text, out l_str_Caption, out l_Icon, out l_Buttons, param_str_Values);
            return Show(l_str_Text ?? param_str_Name, l_str_Caption, l_Buttons, l_Icon);
        }

        /// <summary>
        /// Zeigt einen Fehler des Busses mit dem Text des Bustreibers zum Code und Wert; die
        /// Überschrift nennt den Code und den Befehl.
        /// </summary>
        public static DialogResult ShowMessageBox(Int16 param_i16_ErrorCode, Double param_dbl_Value, string param_str_CommandName, Sprache param_Language)
        {
            SetErrorCode(NeedfulThings.Conversions.NumToEnum<ProgrammErrors>(param_i16_ErrorCode), param_dbl_Value, param_str_CommandName);
            string l_str_Caption;
            myXMLFunctions.GetLabelFromXMLFile(XMLPathAndFileName, "Error", param_Language.ToString(), out l_str_Caption);
            string l_str_Text = EasyBusFehlerMeldungen.GetEasybusFehlermeldung(param_i16_ErrorCode, param_dbl_Value, param_Language.ToString());
            return Show(l_str_Text, (l_str_Caption + " " + param_i16_ErrorCode.ToString() + " " + param_str_CommandName).Trim(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        private static DialogResult Show(string param_str_Text, string param_str_Caption, MessageBoxButtons param_Buttons, MessageBoxIcon param_Icon)
        {
            return MessageBox.Show(param_str_Text, param_str_Caption ?? "", param_Buttons, param_Icon);
        }
    }
}
