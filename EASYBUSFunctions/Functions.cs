using System;
using System.Collections.Generic;
using System.Text;
using EASYBUSCommands;
using NeedfulThings;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.Diagnostics;
using System.Windows;
using ErrorLogging;
using System.Reflection;

namespace EASYBUSFunctions
{
    /// <summary>
    /// Error Codes 
    /// OK = 0
    /// </summary>
    public class Functions
    {
        #region Delegate Callbacks für Hinzugefügter Event-Handler

        #region Variablendefinition

        delegate void SetAdresseGeaendertCallback(short param_i16_ComPortNummer, Int32 param_i32_SerienNummer, short param_i16_Adresse);

        /// <summary>
        /// Die Callback-Function, die die einzelnen Status-Messages der DLL an die EBPlus zurückgibt
        /// </summary>
        /// <param name="param_i32_StatusCode">enum DLLStatusCodes</param>
        /// <param name="param_i32_Parameter1"></param>
        /// <param name="param_i32_Parameter2"></param>
        /// <param name="param_i32_Parameter3"></param>
        /// <param name="param_i32_Parameter4"></param>
        /// <returns> void </returns>
        delegate void DLLProgressCallback(int param_i32_StatusCode, int param_i32_Parameter1, int param_i32_Parameter2, int param_i32_Parameter3, int param_i32_Parameter4);

        /// <summary>
        /// Die Callback-Function, mit der die DLL ein beim Sysinit gefundenes Modul an die EBPlus meldet
        /// </summary>
        /// <param name="IDNumber"></param>
        /// <param name="Address"></param>
        /// <returns> void </returns>
        delegate void FoundModuleWhileSysinitCallback(UInt32 IDNumber, UInt16 Address);

        /// <summary>
        /// Die Callback-Function, mit der die DLL eine beim Sysinit gefundene Node an die EBPlus meldet
        /// </summary>
        /// <param name="IDNumber"></param>
        /// <param name="Address"></param>
        /// <returns> void </returns>
        delegate void FoundNodeWhileSysinitCallback(UInt32 IDNumber, UInt16 Address);

        /// <summary>
        /// Die Callback-Function, mit der die DLL ein beim Sysinit hinter einer Node gefundenes Modul an die EBPlus meldet
        /// </summary>
        /// <param name="NodeIDNumber"></param>
        /// <param name="NodeAddress"></param>
        /// <param name="ModuleIDNumber"></param>
        /// <param name="ModuleAddress"></param>
        /// <returns> void </returns>
        delegate void FoundModuleOnNodeWhileSysinitCallback(UInt32 NodeIDNumber, UInt16 NodeAddress, UInt32 ModuleIDNumber, UInt16 ModuleAddress);

        // Keeps the delegates registered with the DLL reachable while the DLL may still call them.
        private static FoundModuleWhileSysinitCallback s_callback_ModuleFound;
        private static FoundNodeWhileSysinitCallback s_callback_NodeFound;
        private static FoundModuleOnNodeWhileSysinitCallback s_callback_ModuleOnNodeFound;
        private static DLLProgressCallback s_callback_DLLProgress;
        private static SetAdresseGeaendertCallback s_callback_AdresseGeaendert;

        /// <summary>
        /// Enum für die Systemlogging-Aktivierung 
        /// </summary>
        public enum SystemLoggingMode
        {
            /// <summary>
            /// Nur die SystemInit-Anfragen werden in der Protokoll-Datei mit protokolliert 
            /// </summary>
            SysInitOnly = 0,
            /// <summary>
            /// Normales Protokollieren, laufende System-Transmittierungen werden beim Systemlogging nicht berücksichtigt
            /// </summary>
            Normal = 1
        }

        [DllImport("EASYB32E.dll", EntryPoint = "ActivateSysInitProtocolLogging", CallingConvention = CallingConvention.StdCall)]
        static extern bool ActivateSysInitProtocolLogging(bool param_b_ActivateSytemLogging, Byte param_byte_LoggingMode, UInt32 param_ui32_Code);

        /// <summary>
        /// Interner Vergleichs-Wert, um der DLL abzufragen ob die übergebene Code-Abfolge korrekt ist.
        /// </summary>
        private const UInt32 ui32_TMPSID = 719254907;


        /// <summary>
        /// Die Komfort-Function zum Systemstart. Gibt true zurück, wenn die Anzahl der gefundenen Module größer Null ist.
        /// Die DLL durchsucht den Bus nach allen Modulen und legt Bus-Kopien für alle Module aus, die im DLL-Internen Moduldatenbank bekannt sind.
        /// </summary>
        /// <returns></returns>
        public static short CompleteSystemInit()
        {
            // Logging mode 1 means Normal. These values are passed by ref, so the query below
            // overwrites them with the driver's current settings.
            byte _b_LoggingProtocollMode = 1;
            bool _b_LoggingActivated = true;

            ProtocollLoggingMode(ref _b_LoggingActivated, ref _b_LoggingProtocollMode);

            // The reset must come before the search, and the 1200 ms pause gives the modules time
            // to restart. The reset's return value is not used.
            short _i16_ModuleCount = ModulReset();  //Im Master gibt es einen Bug, der keine Module findet, wenn man den Executable-Button direkt nach dem Starten der EB-Plus klickt. Darum erst ein Modul Reset senden
            System.Threading.Thread.Sleep(1200);
            // 255 is passed as the search address, but the overload does not forward it to the
            // driver.
            return CompleteSystemInit((short)255);
        }

        /// <summary>
        /// Diese Function führt den CompleteSystemInit ab der Adresse durch, die im Parameter übergeben wurde.
        /// </summary>
        /// <returns>
        /// Gib die Anzahl für den gefundenen Module zurück oder -47 wenn es zu einer Exception in der Funktion kam bzw. den jeweiligen gefundenen Fehler
        /// </returns>
        public static short CompleteSystemInit(short param_i16_SearchAddress)
        {
            try
            {
                // All five callbacks are registered before the search starts, so the driver can
                // report modules, nodes, progress and address changes during
                // CompleteSystemInitialisation.
                FoundModuleWhileSysinitCallback _callback_FormWhileSysinit;
                _callback_FormWhileSysinit = FoundModuleWhileSysinitCallbackFunction;
                SetModuleFoundEventCallback(_callback_FormWhileSysinit);

                FoundNodeWhileSysinitCallback _callback_FormWhileNodeSearch;
                _callback_FormWhileNodeSearch = FoundNodeWhileSysinitCallbackFunction;
                SetNodeFoundEventCallback(_callback_FormWhileNodeSearch);

                FoundModuleOnNodeWhileSysinitCallback _callback_FormWhileModuleOnNodeSearch;
                _callback_FormWhileModuleOnNodeSearch = FoundModuleOnNodeWhileSysinit;
                SetModuleFoundOnNodeEventCallback(_callback_FormWhileModuleOnNodeSearch);

                DLLProgressCallback _callback_DLLProgress;
                _callback_DLLProgress = DLLProgressCallbackFunction;
                SetDLLProgressEventCallback(_callback_DLLProgress);

                SetAdresseGeaendertCallback _callback_AdresseGeaendert;
                _callback_AdresseGeaendert = AdresseGeaendertCallbackFunction;
                SetAdresseGeaendertEventCallback(_callback_AdresseGeaendert);

                s_callback_ModuleFound = _callback_FormWhileSysinit;
                s_callback_NodeFound = _callback_FormWhileNodeSearch;
                s_callback_ModuleOnNodeFound = _callback_FormWhileModuleOnNodeSearch;
                s_callback_DLLProgress = _callback_DLLProgress;
                s_callback_AdresseGeaendert = _callback_AdresseGeaendert;

                return Functions.CompleteSystemInitialisation();
            }
            catch (Exception ex)
            {              
                // -47 is the generic failure code used throughout this class when a driver call
                // throws.
                return -47;
            }
        }

        /// <summary>
        /// Funktion, die als Callback-Handler fuer die Meldung der DLL dient, ob sich die Adresse im Modulverley geaendert hat
        /// </summary>
        /// <param name="param_i16_ComPortNummer"></param>
        /// <param name="param_i32_SerienNummer"></param>
        /// <param name="param_i16_Adresse"></param>
        private static void AdresseGeaendertCallbackFunction(short param_i16_ComPortNummer, Int32 param_i32_SerienNummer, short param_i16_Adresse)
        {
            try
            {
                NeedfulThings.Functions.RaiseEvent(evh_AdresseGeändert, new object[] { param_i16_ComPortNummer, param_i32_SerienNummer, param_i16_Adresse });
            }
            catch (Exception ex)
            {
                StackTrace sting_trace = new StackTrace(true);
                string Str_ExceptionText = "Delegate Callback-Function: " + sting_trace.GetFrame(0).GetMethod().ToString() + "in File: " + sting_trace.GetFrame(0).GetFileName() + " in Line: " + sting_trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(Str_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Der Event-Handler, der aufgerufen wird, wenn die DLL dem EBPlus mitteilen will, dass sich die Adresse im Modulverley geaendert hat
        /// </summary>
        public static event EventHandler evh_AdresseGeändert;

        /// <summary>
        /// Funktion, die als Callback-Handler fuer die Meldung der DLL dient,
        /// Zeigt den Fortschritt der verschiedenen DLL aktionen an
        /// </summary>
        /// <param name="param_i32_StatusCode"></param>
        /// <param name="param_i32_Parameter1"></param>
        /// <param name="param_i32_Parameter2"></param>
        /// <param name="param_i32_Parameter3"></param>
        /// <param name="param_i32_Parameter4"></param>
        private static void DLLProgressCallbackFunction(int param_i32_StatusCode, int param_i32_Parameter1, int param_i32_Parameter2, int param_i32_Parameter3, int param_i32_Parameter4)
        {
            try
            {
                NeedfulThings.Functions.RaiseEvent(evh_DllProgress, new object[] { param_i32_StatusCode, param_i32_Parameter1, param_i32_Parameter2, param_i32_Parameter3, param_i32_Parameter4 }); 
            }
            catch (Exception ex)
            {
                StackTrace sting_trace = new StackTrace(true);
                string Str_ExceptionText = "Delegate Callback-Function: " + sting_trace.GetFrame(0).GetMethod().ToString() + "in File: " + sting_trace.GetFrame(0).GetFileName() + " in Line: " + sting_trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(Str_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Der Event-Handler, der aufgerufen wird, wenn die EBPlus vom Fortschritt einer DLL-Funktion benachrichtigt werden will
        /// </summary>
        public static event EventHandler evh_DllProgress;
        
        /// <summary>
        /// Funktion, die als Callback-Handler fuer die Meldung der DLL dient, wenn auf dem Modulbus ein Modul gefunden wurde.
        /// </summary>
        /// <param name="IDNumber"></param>
        /// <param name="Address"></param>
        private static void FoundModuleWhileSysinitCallbackFunction(UInt32 IDNumber, UInt16 Address)
        {
            try
            {
                string Modulname;
                Functions.GetType(unchecked((int)IDNumber), out Modulname);
                NeedfulThings.Functions.RaiseEvent(evh_FoundModule, new object[] { IDNumber, Address, Modulname }); 
            }
            catch (Exception ex)
            {
                StackTrace sting_trace = new StackTrace(true);
                string Str_ExceptionText = "Delegate Callback-Function: " + sting_trace.GetFrame(0).GetMethod().ToString() + "in File: " + sting_trace.GetFrame(0).GetFileName() + " in Line: " + sting_trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(Str_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }

        }

        /// <summary>
        /// Der Event-Handler, der aufgerufen wird, wenn die EBPlus von der DLL benachrichtigt werden will das ein Modul auf dem Bus gefunden wurde. 
        /// Es werden die Moduldaten direkt als Daten-Parameter von der DLL übergeben
        /// </summary>
        public static event EventHandler evh_FoundModule;

        /// <summary>
        /// Funktion, die als Callback-Handler fuer die Meldung der DLL dient, wenn auf dem Modulbus eine Node gefunden wurde
        /// </summary>
        /// <param name="IDNumber"></param>
        /// <param name="Address"></param>
        private static void FoundNodeWhileSysinitCallbackFunction(UInt32 IDNumber, UInt16 Address)
        {
            try
            {
                string Modulname;
                Functions.GetType(unchecked((int)IDNumber), out Modulname);
                NeedfulThings.Functions.RaiseEvent(evh_FoundNode, new object[] { IDNumber, Address, Modulname });
            }
            catch (Exception ex)
            {
                StackTrace sting_trace = new StackTrace(true);
                string Str_ExceptionText = "Delegate Callback-Function: " + sting_trace.GetFrame(0).GetMethod().ToString() + "in File: " + sting_trace.GetFrame(0).GetFileName() + " in Line: " + sting_trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(Str_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }

        }

        /// <summary>
        /// Der Event-Handler, der aufgerufen wird, wenn die EBPlus von der DLL benachrichtigt werden will, dass eine Node auf dem Bus gefunden wurde
        /// Es werden die Nodedaten direkt als Daten-Parameter von der DLL übergeben
        /// </summary>
        public static event EventHandler evh_FoundNode;

        /// <summary>
        /// Funktion, die als Callback-Handler fuer die Meldung der DLL dient, wenn auf dem Modulbus ein Modul hinter einer Node gefunden wurde.
        /// </summary>
        /// <param name="NodeIDNumber"></param>
        /// <param name="NodeAddress"></param>
        /// <param name="ModuleIDNumber"></param>
        /// <param name="ModuleAddress"></param>
        private static void FoundModuleOnNodeWhileSysinit(UInt32 NodeIDNumber, UInt16 NodeAddress, UInt32 ModuleIDNumber, UInt16 ModuleAddress)
        {
            try
            {
                NeedfulThings.Functions.RaiseEvent(evh_FoundModuleOnNode, new object[] { NodeIDNumber, NodeAddress, ModuleIDNumber, ModuleAddress });
            }
            catch (Exception ex)
            {
                StackTrace sting_trace = new StackTrace(true);
                string Str_ExceptionText = "Delegate Callback-Function: " + sting_trace.GetFrame(0).GetMethod().ToString() + "in File: " + sting_trace.GetFrame(0).GetFileName() + " in Line: " + sting_trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(Str_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Der Event-Handler, der aufgerufen wird, wenn die EBPlus von der DLL benachrichtigt werden will das ein Modul auf dem Bus gefunden wurde. 
        /// Es werden die Moduldaten direkt als Daten-Parameter von der DLL übergeben
        /// </summary>
        public static event EventHandler evh_FoundModuleOnNode;

        #endregion

        #endregion

        #region allgemeine Funktionen für Debug-Zwecke

        /// <summary>
        /// Die Funktion, die die entsprechenden Protokollierung-Aktivitäten für die DLL anstößt.
        /// Der erst Parameter entscheidet, ob Protokolliert wird oder nicht.
        /// Der zweite Parameter legt den Protokollierung-Umfang fest.
        /// </summary>
        /// <param name="param_b_ActivateLogging">TRUE wenn protokolliert werden soll, andernfalls false</param>
        /// <param name="param_SystemLoggingMode">enum Systemloggingmode</param>
        /// <returns>bool</returns>
        public static bool ActivateLoggingMode(Boolean param_b_ActivateLogging, SystemLoggingMode param_SystemLoggingMode)
        {
            // The driver checks ui32_TMPSID before it accepts the logging request.
            return ActivateSysInitProtocolLogging(param_b_ActivateLogging, (byte)param_SystemLoggingMode, ui32_TMPSID);          
        }

        [DllImport("EASYB32E.dll", EntryPoint = "GetProtocollLoggingMode", CallingConvention = CallingConvention.StdCall)]
        static unsafe extern bool GetProtocollLoggingMode(bool* _bptr_LoggingEnabled, byte* _ui8ptr_LoggingMode);

        /// <summary>
        /// Die Funktion, die die entsprechenden Protokollierung-Aktivitäten für die DLL abfragen kann.
        /// Der erst Parameter gibt Auskunft darüber, ob Protokolliert wird oder nicht.
        /// Der zweite Parameter gibt Auskunft über den Protokollierung-Umfang fest.
        /// </summary>
        /// <param name="ref_b_ActivateLogging">TRUE wenn protokolliert werden soll, andernfalls false</param>
        /// <param name="ref_b_LoggingMode">Aktiver Logging-Mode (Code)</param>
        /// <returns>bool</returns>
        public static unsafe bool ProtocollLoggingMode(ref bool ref_b_ActivateLogging, ref byte ref_b_LoggingMode)
        {
            try
            {
                bool _b_ActivateLogging = false;
                byte _b_LoggingMode = 0;
                // The driver writes straight into the caller's ref variables through these pinned
                // pointers. The bool return is only the driver's success flag.
                fixed (bool* _bptr_ActivateLogging = &ref_b_ActivateLogging)
                {
                    fixed (byte* _ui8ptr_LoggingMode = &ref_b_LoggingMode)
                    {
                        _b_ActivateLogging = GetProtocollLoggingMode(_bptr_ActivateLogging, _ui8ptr_LoggingMode);
                    }
                }
                return _b_ActivateLogging;
            }
            catch (Exception ex)
            {
                StackTrace sting_trace = new StackTrace(true);
                string Str_ExceptionText = "Function: " + sting_trace.GetFrame(0).GetMethod().ToString() + " in Line: " + sting_trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(Str_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                return false;
            }
        }

        #endregion

        #region globale Variablendefinition

        /// <summary>
        /// Priority, Integer and Float are shared by every call that passes them by ref. Concurrent
        /// calls overwrite each other's results.
        /// </summary>
        public static string[] _ErrorMessages = new string[5];
        static Int16 i16_ErrorCode = 0;
        static Int16 Priority = 0;
        static Int32 Integer = 0;
        static Double Float = 0;

        #endregion


        #region globale Funktionen

        /// <summary>
        /// Setting a negative value also reports it to ErrorReport, together with the current
        /// static Float as extra information. That is why callers set Float (often to 0) before
        /// they set ErrorCode.
        /// </summary>
        private static short ErrorCode
        {
            set
            {
                if(value < 0 )
                {
                     ErrorReport.SetErrorCode((ErrorReport.ProgrammErrors)NeedfulThings.Conversions.NumToEnum<ErrorReport.ProgrammErrors>((int)value), Functions.Float,"");
                }
                i16_ErrorCode = value;
            }
            get
            {
                return i16_ErrorCode;
            }
        }

        [DllImport("EASYB32E.dll", EntryPoint = "EBSysinit", CallingConvention = CallingConvention.StdCall)]
        static extern Int16 EBSysinit(Int16 _i16_Address);

        [DllImport("EASYB32E.dll", EntryPoint = "EBNodeSysinit", CallingConvention = CallingConvention.StdCall)]
        static extern Int16 EBNodeSysinit();

        [DllImport("EASYB32E.dll", EntryPoint = "EBReadID", CallingConvention = CallingConvention.StdCall)]
        extern public static Int32 EBReadID(Int16 _i16_Index);

        [DllImport("EASYB32E.dll", EntryPoint = "EBTransmit", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int16 EBTransmit(Int16 _i16_Address, Int16 _i16_CallingCode, Int16* _i16ptr_Priority, Double* _dblptr_Float, Int32* _i32ptr_Integer);

        [DllImport("EASYB32E.dll", EntryPoint = "EBReadAddress", CallingConvention = CallingConvention.StdCall)]
        static extern Int16 EBReadAddress(Int16 index);

        [DllImport("EASYB32E.dll", EntryPoint = "EBSearchAddresses", CallingConvention = CallingConvention.StdCall)]
        static extern Int16 EBSearchAddresses(Int16 mode);

        [DllImport("EASYB32E.dll", EntryPoint = "GetType", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int16 GetType( UInt32 IDNumber, byte* TypeString);

        [DllImport("EASYB32E.dll", EntryPoint = "EBTransmitString", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int16 EBTransmitString( Int16 adr, Int16 code, Int16* priority, byte* String, Int16* Stringlaenge);
        
        [DllImport("EASYB32E.dll", EntryPoint = "GetMeasurement", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe byte GetMeasurement(Int16 _i16_MeasureValue, byte* _cptr_MeasurementString);
        
        [DllImport("EASYB32E.dll", EntryPoint = "GetUnit", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe byte GetUnit( Int16 UnitValue, byte* UnitString);

        [DllImport("EASYB32E.dll", EntryPoint = "EBOpenCom", CallingConvention = CallingConvention.StdCall)]
        static extern Int16 EBOpenCom(Int16 _i16_ComPortNumber, Int16 _i16_BaudRate, Int16 _i16_PegelWandlerTyp);

        [DllImport("EASYB32E.dll", EntryPoint = "FastOpenCom", CallingConvention = CallingConvention.StdCall)]
        static extern Int16 FastOpenCom(Int16 _i16_ComPortNumber);


        [DllImport("EASYB32E.dll", EntryPoint = "EBCloseCom", CallingConvention = CallingConvention.StdCall)]
        static extern Int16 EBCloseCom();

        [DllImport("EASYB32E.dll", EntryPoint = "GetAdditionalDelay", CallingConvention = CallingConvention.StdCall)]
        static extern Int32 GetAdditionalDelay();

        [DllImport("EASYB32E.dll", EntryPoint = "SetAdditionalDelay", CallingConvention = CallingConvention.StdCall)]
        static extern Int32 SetAdditionalDelay(Int32 _i32_AdditionalDelay);

        [DllImport("EASYB32E.dll", EntryPoint = "SearchForComPorts", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int16 SearchForComPorts(Int16* ComPortArray, Int16* ArrayLength);

        [DllImport("EASYB32E.dll", EntryPoint = "GetErrorMessageRet", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe char GetErrorMessageRet(Int16 RetValue, byte* MessageString);

        [DllImport("EASYB32E.dll", EntryPoint = "GetErrorMessageFL", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe char GetErrorMessageFL(Double FKValue, byte* MessageString);

        [DllImport("EASYB32E.dll", EntryPoint = "GetStatusMessage", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int16 GetStatusMessage( Int32 StatusCode, byte* StatusMessage);

        public static string GetErrorMessage(Int16 _error, Int16 LanguageCode)
        {
            string _message;
            byte[] _str_MeasurementString = new byte[1024];
            unsafe
            {
                fixed (byte* _uint8ptr_MeasureString = &_str_MeasurementString[0])
                {
                    // The language code is added to the error number to pick the text. The
                    // returned char is the byte length of the text.
                    char _ch_MeasureStringLength = GetErrorMessageRet((Int16)(_error + LanguageCode), _uint8ptr_MeasureString);
                    UTF7Encoding ch = new UTF7Encoding();
                    _message = ch.GetString(_str_MeasurementString, 0, (int)_ch_MeasureStringLength);
                }
            }
            return _message;
        }

        /// <summary>
        /// Text zum Fehlercode in der Sprache; bei -36 (Sonderwert statt Messwert) der Text des Werts.
        /// </summary>
        public static unsafe string GetErrorMessage(Int16 _error, Double _value, Int16 LanguageCode)
        {
            if (_error != -36)
            {
                return GetErrorMessage(_error, LanguageCode);
            }
            byte[] _str_MessageString = new byte[1024];
            fixed (byte* _uint8ptr_MessageString = &_str_MessageString[0])
            {
                char _ch_MessageStringLength = GetErrorMessageFL(_value + LanguageCode, _uint8ptr_MessageString);
                return new UTF7Encoding().GetString(_str_MessageString, 0, (int)_ch_MessageStringLength);
            }
        }

        /// <summary>
        /// The driver fills a 1024-entry buffer and reports the count. Only that many entries are
        /// copied out. The return value is always -1.
        /// </summary>
        public static unsafe Int16 SearchForComPorts(out Int16[] ComPortArray, ref Int16 ArrayLength)
        {
            Int16 _i16_ReturnValue = -1;
            Int16[] _Com_PortArray = new Int16[1024];
            Int16 _Array_Length = -1;
            
            fixed (Int16* _Com_PortArray_ptr = &_Com_PortArray[0])
            {
                SearchForComPorts(_Com_PortArray_ptr, &_Array_Length);
            }
           
            ComPortArray = new Int16[_Array_Length];
            Array.Copy(_Com_PortArray, 0, ComPortArray, 0, _Array_Length);
            ArrayLength = _Array_Length;
            return _i16_ReturnValue;


        }

        /// <summary>
        ///  Funktion, die nur dann Sinn macht, wenn die EBPlus selber die BusMasterErkennung macht.
        /// </summary>
        /// <param name="out_BusMaster">Referenz für den Busmaster, die ggf. gefunden wird. Null wenn nichts gefunden wurde</param>
        /// <returns></returns>
        public static Int16 SearchEasyBusMaster(out BusMaster out_BusMaster)
        {
            out_BusMaster = null;
            // Address 254 with code 254 is the master query. Its answers land in the shared static
            // Float and Integer fields, which the code below reads.
            Int16 _i16_Ergebnis = Transmit(254, (Int16)254, ref Priority, ref Float, ref Integer);

            // -38 still carries usable version data and is also what marks some master types
            // below, so it is treated like success here.
            if ((_i16_Ergebnis == 0) || (_i16_Ergebnis == -38))
            {
                // The master reports its version in Float as tens and units. For example, 31 gives
                // major 3, minor 1 and revision 3.1, and 215 gives 21.5. The loop shifts the minor
                // part below 1 however many digits it has.
                Int16 _i16_MajorVersionNumber = (Int16)(Functions.Float / 10);
                Int16 _i16_MinorMajorVersionNumber = (Int16)(Functions.Float - ((Int16)(Functions.Float / 10) * 10));
                Double _dbl_VersionNumber = _i16_MinorMajorVersionNumber;
                while (_dbl_VersionNumber >= 1)
                {
                    _dbl_VersionNumber = _dbl_VersionNumber / 10;
                }
                _dbl_VersionNumber += _i16_MajorVersionNumber;


                switch (Integer)
                {
                    case 176:
                        {
                            // With code 176, a Float below 31 (version below 3.1) selects the
                            // older master type.
                            if (Functions.Float < 31)
                            {
                                out_BusMaster = new BusMaster(BusMasterType.EB3000V20);
                                out_BusMaster.ProductRevision = _dbl_VersionNumber;
                            }
                            else
                            {
                                out_BusMaster = new BusMaster(BusMasterType.EB300021);
                                out_BusMaster.ProductRevision = _dbl_VersionNumber;
                            }
                            break;
                        }
                    case 52:
                        {
                            // With code 52, -38 versus success is the only thing that tells the
                            // two master types apart.
                            if (_i16_Ergebnis == -38)
                            {
                                out_BusMaster = new BusMaster(BusMasterType.EB2000);
                                out_BusMaster.ProductRevision = _dbl_VersionNumber;
                            }
                            else
                            {
                                out_BusMaster = new BusMaster(BusMasterType.EB2000USB);
                                out_BusMaster.ProductRevision = _dbl_VersionNumber;
                            }
                            break;
                        }
                    default:
                        {
                            if (_i16_Ergebnis == -38)
                            {
                                out_BusMaster = new BusMaster(BusMasterType.EB3000V20);
                                out_BusMaster.ProductRevision = _dbl_VersionNumber;
                            }
                            break;
                        }
                }
            }

            // -23, -38 and every non-negative result are reported to the caller as 0, so a 0
            // return does not mean a master was found. Callers must check out_BusMaster for null.
            if ((_i16_Ergebnis == -23) || (_i16_Ergebnis == -38) || (_i16_Ergebnis >= 0))
            {
                _i16_Ergebnis = 0;
            }
            return _i16_Ergebnis;
        }

        /// <summary>
        /// Function um den AdditionalDelay des Busmasters abzufragen
        /// </summary>
        /// <returns></returns>
        public static Int32 GetAdditionalDelayTime()
        {
            return GetAdditionalDelay();
        }

        /// <summary>
        /// Function um den AdditionalDelay des Busmasters zu setzen
        /// </summary>
        /// <param name="param_i32_AdditionalDelay"></param>
        /// <returns></returns>
        public static Int32 SetAdditionalDelayTime(Int32 param_i32_AdditionalDelay)
        {
            // Values of zero or below are not sent to the driver; they are just returned
            // unchanged.
            if (param_i32_AdditionalDelay > 0)
            {
                return SetAdditionalDelay(param_i32_AdditionalDelay);
            }
            return param_i32_AdditionalDelay;
        }


        /// <summary>
        /// Function um nur die Nodes zurückzusetzen
        /// </summary>
        /// <returns></returns>
        public static Int16 KnotenReset()
        {
            // 4092 is the address used throughout this class for nodes, so this reset reaches only
            // nodes.
            return Transmit(4092, (Int16)EBTransmitFunktion.Transmitcode_Rücksetzen, ref Priority, ref Float, ref Integer);
        }

        /// <summary>
        /// Function um alle Module und Nodes resetzen
        /// </summary>
        /// <returns></returns>
        public static Int16 ModulReset()
        {
            // 0xFF is the address used to reach all modules and nodes at once.
            return ModulReset(0xFF);
        }

        /// <summary>
        /// Function um das Module bzw. die Node mit dieser Adresse zu reseten
        /// </summary>
        /// <param name="ModuleIDNumber"></param>
        /// <returns></returns>
        public static Int16 ModulReset( Int16 ModuleIDNumber)
        {
            return Transmit( ModuleIDNumber, (Int16)EBTransmitFunktion.Transmitcode_Rücksetzen, ref Priority, ref Float, ref Integer);
        }

        /// <summary>
        /// Function um eine Anforderung an ein Modul bzw. eine Node zu stellen die ein Float und Integer Ergebnis liefert
        /// </summary>
        /// <param name="Adresse"></param>
        /// <param name="TransmitCode"></param>
        /// <param name="Priority"></param>
        /// <param name="FloatValue"></param>
        /// <param name="IntegerValue"></param>
        /// <returns></returns>
        public static Int16 Transmit( Int16 Adresse, EBTransmitFunktion TransmitCode, ref Int16 Priority, ref Double FloatValue, ref Int32 IntegerValue)
        {
            return Transmit(Adresse, (Int16)TransmitCode, ref Priority, ref FloatValue, ref IntegerValue);
        }

        /// <summary>
        /// Function um eine Anforderung an ein Modul bzw. eine Node zu stellen die ein Float-Array und einen Integer-Rückgabewert liefert
        /// </summary>
        /// <param name="Adresse"></param>
        /// <param name="TransmitCode"></param>
        /// <param name="Priority"></param>
        /// <param name="FloatValue"></param>
        /// <param name="IntegerValue"></param>
        /// <returns></returns>
        public static Int16 Transmit( Int16 Adresse, EBTransmitFunktion TransmitCode, ref Int16 Priority, ref Double[] FloatValue, ref Int32 IntegerValue)
        {
            return Transmit(Adresse, (Int16)TransmitCode, ref Priority, ref FloatValue, ref IntegerValue);
        }

        /// <summary>
        ///  Function um eine Anforderung an ein Modul bzw. eine Node zu stellen die ein Float und Integer Ergebnis liefert
        /// </summary>
        /// <param name="Adresse"></param>
        /// <param name="TransmitCode"></param>
        /// <param name="Priority"></param>
        /// <param name="FloatValue"></param>
        /// <param name="IntegerValue"></param>
        /// <returns></returns>
        public static unsafe Int16 Transmit( Int16 Adresse, Int16 TransmitCode, ref Int16 Priority, ref Double FloatValue, ref Int32 IntegerValue)
        {
            Int16 _i16_ErrorResult = -1;
            // The driver writes the results through these pointers, so Priority, FloatValue and
            // IntegerValue are both inputs and outputs.
            fixed (Int16* _i16ptr_Priority = &Priority)
            {
                fixed (Double* dblptr_Float = &FloatValue)
                fixed (Int32* _i32ptr_Integer = &IntegerValue)
                {
                    _i16_ErrorResult = EBTransmit(Adresse, TransmitCode, _i16ptr_Priority, dblptr_Float, _i32ptr_Integer);
                }
            }
            if (_i16_ErrorResult < 0)
            {
                // Float is copied before ErrorCode is set, because the ErrorCode setter reports
                // Float together with the error.
                Float = FloatValue;
                ErrorCode = _i16_ErrorResult;
            }
            return _i16_ErrorResult;
        }

        /// <summary>
        /// Function um eine Anforderung an ein Modul bzw. eine Node zu stellen die ein Float-Array und einen Integer-Rückgabewert liefert
        /// </summary>
        /// <param name="Adresse"></param>
        /// <param name="TransmitCode"></param>
        /// <param name="Priority"></param>
        /// <param name="FloatValue"></param>
        /// <param name="IntegerValue"></param>
        /// <returns></returns>
        public static unsafe Int16 Transmit( Int16 Adresse, Int16 TransmitCode, ref Int16 Priority, ref Double[] FloatValue, ref Int32 IntegerValue)
        {
            Int16 _i16_ErrorResult = -1;
            
            fixed (Int16* _i16ptr_Priority = &Priority)
            {
                // The array pins its first element. The driver may write more than one double, so
                // the array must be large enough for the requested code.
                fixed (Double* dblptr_Float = FloatValue)
                fixed (Int32* _i32ptr_Integer = &IntegerValue)
                {
                    _i16_ErrorResult = EBTransmit(Adresse, TransmitCode, _i16ptr_Priority, dblptr_Float, _i32ptr_Integer); 
                }
            }
            if (_i16_ErrorResult < 0)
            {
                Float = FloatValue[0];
                ErrorCode = _i16_ErrorResult;
            }
            return _i16_ErrorResult;
        }

        /// <summary>
        /// Function um einen String aus dem Modul bzw. von der Node auszulesen.
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="TransmitCode"></param>
        /// <param name="Priority"></param>
        /// <param name="StringToTransmit"></param>
        /// <param name="StringLength"></param>
        /// <returns></returns>
        public static unsafe Int16 TransmitString( Int16 Address, EBTransmitStringFunktion TransmitCode, ref Int16 Priority, ref String StringToTransmit, ref Int16 StringLength)
        {
            Int16 _i16_ErrorResult = -1;
            byte[] _MyByteArray;

            // Reading the designator uses a fixed 1024-byte buffer. Writing copies StringLength -
            // 1 characters and leaves the last byte 0 as the terminator. An empty length becomes
            // one zero byte.
            if(TransmitCode == EBTransmitStringFunktion.Transmitcode_AnzeigeRückmelden)
            {
                StringLength = 1024;
                _MyByteArray = new byte[1024];
            }
            else
            {
               
                if (StringLength < 1)
                {
                    StringLength = 1;
                    _MyByteArray = new byte[StringLength];
                    _MyByteArray[0] = 0;
                }
                else
                {
                    _MyByteArray = new byte[StringLength];
                    for (int i = 0; i < StringLength - 1; i++)
                    {
                        // Each char is narrowed to a byte, so characters above 255 lose their high
                        // bits.
                        _MyByteArray[i] = (byte)(Convert.ToChar(StringToTransmit.Substring(i, 1)));
                    }
                }
            }
            fixed (Int16* _i16ptr_Priority = &Priority)
            {
                fixed (Int16* _i16ptr_StringLength = &StringLength)
                {
                    fixed (byte* _i8ptr_MyByteArray = &_MyByteArray[0])
                    {
                        Int16 _i16tmp_TransmitCode = (Int16)TransmitCode;
                        _i16_ErrorResult = EBTransmitString(Address, (Int16)TransmitCode, _i16ptr_Priority, _i8ptr_MyByteArray, _i16ptr_StringLength);
                        UTF7Encoding ch = new UTF7Encoding();
                        // A positive driver result means text was returned. The text is capped at
                        // 17 bytes and the result is reported as OhneFehler. Zero counts as
                        // failure and leaves the string null.
                        if (_i16_ErrorResult > 0)
                        {
                            Int16 ch16_StringLength = (Int16)_MyByteArray.GetLength(0);
                            if (ch16_StringLength > 17)
                            {
                                ch16_StringLength = 17;
                            }
                            StringToTransmit = ch.GetString(_MyByteArray, 0, ch16_StringLength);
                            _i16_ErrorResult = (Int16)Passive_Error.OhneFehler;
                        }
                        else
                        {
                            StringToTransmit = null;
                        }
                    }
                }
            }
            if (_i16_ErrorResult < 0)
            {
                Float = 0;
                ErrorCode = _i16_ErrorResult;
            }
            return _i16_ErrorResult;
        }

        /// <summary>
        /// Function um die Typenbezeichnung eines Moduls bzw. einer Node von der DLL abzufragen
        /// </summary>
        /// <param name="IDNummer"></param>
        /// <param name="TypeString"></param>
        /// <returns></returns>
        public static unsafe Int16 GetType(Int32 IDNummer, out string TypeString)
        {
            Int16 result;
            UInt32 myUintIDNumber = (UInt32)IDNummer;

            byte[] _MyByteArray;
            _MyByteArray = new byte[1024];
            fixed (byte* _cptr_TypeString = &_MyByteArray[0])
            {
               result = GetType(myUintIDNumber, _cptr_TypeString);
               UTF7Encoding ch = new UTF7Encoding();
                 // A non-negative result is the byte length of the type text. An empty text is
                 // replaced by "OEM " plus a shortened ID string.
                 if (result >= (Int16)Passive_Error.OhneFehler)
                 {
                     TypeString = ch.GetString(_MyByteArray, 0, result);
                     result = (Int16)Passive_Error.OhneFehler;
                     if (TypeString.Length < 1)
                     {
                         TypeString = "OEM " + Conversions.GetIDNumberAsString(IDNummer).Remove(3, 6) + " XXXXX";
                     }
                 }
                 else
                 {
                     TypeString = "?";
                 }
            }
            if (result < (Int16)Passive_Error.OhneFehler)
            {
                Float = 0;
                ErrorCode = result;
           }
            return result;
        }

        /// <summary>
        /// Die Function um den Namen bzw. das Kurzzeichen einer Einheit zu erfragen
        /// </summary>
        /// <param name="UnitValue"></param>
        /// <param name="UnitString"></param>
        /// <returns></returns>
        public static unsafe Int16 GetUnit(Int16 UnitValue, out string UnitString)
        {
            Int16 result;
            byte[] _MyByteArray;
            _MyByteArray = new byte[1024];
            
            fixed (byte* _cptr_UnitString = &_MyByteArray[0])
            {
                result = GetUnit(UnitValue, _cptr_UnitString);
                UTF7Encoding ch = new UTF7Encoding();
                // The driver returns the text length. Zero or below yields an empty string.
                if (result > 0)
                {
                    UnitString = ch.GetString(_MyByteArray, 0, result);
                    result = (Int16)Passive_Error.OhneFehler;
                }
                else
                {
                    UnitString = "";
                }
            }

            if (result < (Int16)Passive_Error.OhneFehler)
            {
                Float = 0;
                ErrorCode = result;
            }
            return result;
        }

        /// <summary>
        /// Get the unit code for the unit strnig submitted as param
        /// </summary>
        /// <param name="UnitValue"></param>
        /// <param name="UnitString"></param>
        /// <returns></returns>
        public static Int16 GetUnit(out Int16 UnitValue, string UnitString)
        {
            UnitValue = 0X00;
            // Tries every code from 0 up to 0x3137 until the unit text matches. This can mean many
            // driver calls, and -33 means no match was found.
            for (Int16 i = 0x00; i < 0x3138; i++)
            {
                string _str_UnitString;
                GetUnit(i, out _str_UnitString);
                if (_str_UnitString == UnitString)
                {
                    UnitValue = i;
                    return i;
                }
            }
            return -33;
        }
        /// <summary>
        /// Die Function um den Text der Statusmeldung zum als Parameter übergebenen Statuscode auszulesen
        /// </summary>
        /// <param name="StatusCode"></param>
        /// <param name="LanguageCode"></param>
        /// <param name="out_StatusMessage"></param>
        /// <returns></returns>
        public static unsafe Int16 GetStatusMessage(Int32 StatusCode, Int16 LanguageCode, out string out_StatusMessage)
        {
            Int16 _i16_ReturnValue = 0x00;
            out_StatusMessage = "";
            //prüfen, ob für die einzelnen Bits des Statuscode an sich eine Statusmeldung gibt und diese ggf. angehängen
            for(Int16 i = 0; i< 16; i++)
            {
                UInt16 _i16_BitValue =  Convert.ToUInt16(1<<i);
                if (NeedfulThings.Conversions.IsBitSet(StatusCode, i))
                {
                    if (out_StatusMessage != "")
                    {
                        out_StatusMessage = out_StatusMessage + "\r\n";
                    }
                     byte[] _MyByteArray;
                    _MyByteArray = new byte[1024];
                    fixed (byte* _StatusMessage = &_MyByteArray[0])
                    {
                        _i16_ReturnValue = GetStatusMessage(LanguageCode + i, _StatusMessage);
                        UTF7Encoding ch = new UTF7Encoding();
                        if (_i16_ReturnValue > 0)
                        {
                            out_StatusMessage = out_StatusMessage + ch.GetString(_MyByteArray, 0, _i16_ReturnValue);
                            _i16_ReturnValue = (Int16)Passive_Error.OhneFehler;
                        }
                    }
                    if (_i16_ReturnValue < (Int16)Passive_Error.OhneFehler)
                    {
                        Float = 0;
                        ErrorCode = _i16_ReturnValue;
                    }
                }
            }
            return _i16_ReturnValue;
        }

        /// <summary>
        /// Die Function um den Text der Statusmeldung zum als Parameter übergebenen Statuscode auszulesen
        /// </summary>
        /// <param name="StatusCode"></param>
        /// <param name="LanguageCode"></param>
        /// <param name="out_StatusMessage"></param>
        /// <returns></returns>
        public static Int16 GetStatusMessage(UInt16 StatusCode, Int16 LanguageCode, out string out_StatusMessage)
        {
            return GetStatusMessage((Int32)StatusCode, LanguageCode, out out_StatusMessage);
        }

        /// <summary>
        /// Überlade Function, die eine sehr detaillierte Information über den Systemstatus erstellt.
        /// </summary>
        /// <param name="SystemStatus"></param>
        /// <param name="ValidDisplayValue"></param>
        /// <param name="SystemLanguage"></param>
        /// <returns></returns>
        public static string GetStatusMessage(Int16 SystemStatus, out Boolean ValidDisplayValue, Sprache SystemLanguage)
        {
            string _Message = "";
            ValidDisplayValue = false;
            // Display_OFF and the counter bits add text only. PC_Control, LocalControl,
            // ChannelTime_OFF, LookMode and MeasureMode also mark the display value as valid.
            if (NeedfulThings.Conversions.IsBitSet(SystemStatus, (UInt16)Systemstatus.Display_OFF))
            {
                string _tmp_Message = "";
                if (GetStatusMessage((UInt16)(1 << ((UInt16)Systemstatus.Display_OFF - 1)), (Int16)SystemLanguage, out _tmp_Message) >= 0)
                {
                    _Message = _Message + _tmp_Message + "\r\n";
                }
            }
            if (NeedfulThings.Conversions.IsBitSet(SystemStatus, (UInt16)Systemstatus.PC_Control))
            {
                ValidDisplayValue = true;
                string _tmp_Message = "";
                if (GetStatusMessage((UInt16)(1 << ((UInt16)Systemstatus.PC_Control - 1)), (Int16)SystemLanguage, out _tmp_Message) >= 0)
                {
                    _Message = _Message + _tmp_Message + "\r\n";
                }
            }
            if (NeedfulThings.Conversions.IsBitSet(SystemStatus, (UInt16)Systemstatus.LocalControl))
            {
                ValidDisplayValue = true;
                string _tmp_Message = "";
                if (GetStatusMessage((UInt16)(1 << ((UInt16)Systemstatus.LocalControl - 1)), (Int16)SystemLanguage, out _tmp_Message) >= 0)
                {
                    _Message = _Message + _tmp_Message + "\r\n";
                }
            }
            if (NeedfulThings.Conversions.IsBitSet(SystemStatus, (UInt16)Systemstatus.ChannelTime_OFF))
            {
                ValidDisplayValue = true;
                string _tmp_Message = "";
                if (GetStatusMessage((UInt16)(1 << ((UInt16)Systemstatus.ChannelTime_OFF - 1)), (Int16)SystemLanguage, out _tmp_Message) >= 0)
                {
                    _Message = _Message + _tmp_Message + "\r\n";
                }
            }
            if (NeedfulThings.Conversions.IsBitSet(SystemStatus, (UInt16)Systemstatus.LookMode))
            {
                ValidDisplayValue = true;
                string _tmp_Message = "";
                if (GetStatusMessage((UInt16)(1 << ((UInt16)Systemstatus.LookMode - 1)), (Int16)SystemLanguage, out _tmp_Message) >= 0)
                {
                    _Message = _Message + _tmp_Message + "\r\n";
                }
            }
            if (NeedfulThings.Conversions.IsBitSet(SystemStatus, (UInt16)Systemstatus.MeasureMode))
            {
                ValidDisplayValue = true;
                string _tmp_Message = "";
                if (GetStatusMessage((UInt16)(1 << ((UInt16)Systemstatus.MeasureMode - 1)), (Int16)SystemLanguage, out _tmp_Message) >= 0)
                {
                    _Message = _Message + _tmp_Message + "\r\n";
                }
            }
            if (NeedfulThings.Conversions.IsBitSet(SystemStatus, (UInt16)Systemstatus.Counter_Reaches_Final_Value))
            {
                string _tmp_Message = "";
                if (GetStatusMessage((UInt16)(1 << ((UInt16)Systemstatus.Counter_Reaches_Final_Value - 1)), (Int16)SystemLanguage, out _tmp_Message) >= 0)
                {
                    _Message = _Message + _tmp_Message + "\r\n";
                }
            }
            if (NeedfulThings.Conversions.IsBitSet(SystemStatus, (UInt16)Systemstatus.Counter_EQ_0))
            {
                string _tmp_Message = "";
                if (GetStatusMessage((UInt16)(1 << ((UInt16)Systemstatus.Counter_EQ_0 - 1)), (Int16)SystemLanguage, out _tmp_Message) >= 0)
                {
                    _Message = _Message + _tmp_Message + "\r\n";
                }
            }
            if (NeedfulThings.Conversions.IsBitSet(SystemStatus, (UInt16)Systemstatus.Counter_UnterLauf))
            {
                string _tmp_Message = "";
                if (GetStatusMessage((UInt16)(1 << ((UInt16)Systemstatus.Counter_UnterLauf - 1)), (Int16)SystemLanguage, out _tmp_Message) >= 0)
                {
                    _Message = _Message + _tmp_Message + "\r\n";
                }
            }
            if (NeedfulThings.Conversions.IsBitSet(SystemStatus, (UInt16)11))
            {
                string _tmp_Message = "";
                if (GetStatusMessage((UInt16)(1 << 10), (Int16)SystemLanguage, out _tmp_Message) >= 0)
                {
                    _Message = _Message + _tmp_Message + "\r\n";
                }
            }
            return _Message;
        }

        /// <summary>
        /// Die Function um die jeweilige MessageString zur als Param uebergebenen Messcode auszulesen.
        /// </summary>
        /// <param name="MeasureValue"></param>
        /// <param name="MeasurmentString"></param>
        /// <returns></returns>
        public static unsafe Int16 GetMeasurement(Int16 MeasureValue, out string MeasurmentString)
        {
            Int16 result;
            byte[] _MyByteArray;
            _MyByteArray = new byte[1024];
          
            fixed (byte* _cptr_MeasureString = &_MyByteArray[0])
            {
                result = GetMeasurement(MeasureValue, _cptr_MeasureString);
                UTF7Encoding ch = new UTF7Encoding();
                if (result > 0)
                {
                    MeasurmentString = ch.GetString(_MyByteArray, 0, result);
                    result = (Int16)Passive_Error.OhneFehler;
                }
                else
                {
                    MeasurmentString = "";
                }
            }

            if (result < (Int16)Passive_Error.OhneFehler)
            {
                Float = 0;
                ErrorCode = result;
            }
            return result;
        }

        /// <summary>
        /// Get the Measurecode for the measure punit string submitted as param
        /// </summary>
        /// <param name="out_param_i16_MeasureValue"></param>
        /// <param name="param_str_MeasurmentString"></param>
        /// <returns></returns>
        public static Int16 GetMeasurement(out Int16 out_param_i16_MeasureValue, string param_str_MeasurmentString)
        {
            out_param_i16_MeasureValue = 0X00;
            for (Int16 i = 0x00; i < 0x3138; i++)
            {
                string _MeasurementString;
                GetMeasurement(i, out _MeasurementString);
                if (_MeasurementString == param_str_MeasurmentString)
                {
                    out_param_i16_MeasureValue = i;
                    return  i;
                }
            }
            return -33;
        }

        /// <summary>
        /// Diese überladene Funktion wird bei Modulen genutzt, die Versionstechnisch ein X.X Versionsnummer haben.
        /// </summary>
        /// <param name="IDNumber"></param>
        /// <param name="VersionNumber"></param>
        /// <returns></returns>
        public static Int16 GetVersionNumber(Int32 IDNumber, out string VersionNumber)
        {
            Double dbl_VersionNumber;
            string str_VersionNumber = "";
            Int16 _i16_ReturnValue = GetVersionNumber(IDNumber, out dbl_VersionNumber);
            // The "000.0" format pads with leading zeros, and up to three of them are removed, but
            // never one right before the separator. For example, "001.2" becomes "1.2" and "000.5"
            // becomes "0.5".
            if(_i16_ReturnValue >= (Int16)Passive_Error.OhneFehler)
            {
                str_VersionNumber = dbl_VersionNumber.ToString("000.0");
                for (Int16 i = 0x00; i < 3; i++)
                {
                    if (str_VersionNumber.Remove(1) == "0")
                    {
                        if (!(str_VersionNumber.Remove(2).Remove(0, 1) == "," || (str_VersionNumber.Remove(2).Remove(0, 1) == ".")))
                        {
                            str_VersionNumber = str_VersionNumber.Remove(0, 1);
                        }
                    }
                }
                
            }
            VersionNumber = str_VersionNumber;

            if (_i16_ReturnValue < (Int16)Passive_Error.OhneFehler)
            {
                Float = 0;
                ErrorCode = _i16_ReturnValue;
            }

            return _i16_ReturnValue;
        }

        /// <summary>
        /// VersionNumber abfragen
        /// </summary>
        /// <param name="IDNumber"></param>
        /// <param name="VersionNumber"></param>
        /// <returns></returns>
        public static unsafe Int16 GetVersionNumber(Int32 IDNumber, out Double VersionNumber)
        {
            VersionNumber = 0;
            Int16 _i16_Priority;
            // GetAddress returns a negative code if the module is not found, and the version query
            // is then skipped. On success this method returns the address, not 0.
            Int16 i16_Address = GetAddress(IDNumber);
            Int16 result = -1;
            Int16 i16_Calling = (Int16)EBTransmitFunktion.Transmitcode_VersionsNummer_oder_AdressUmrechnen;
            Int32 i32_IDNumber = IDNumber;
            if (i16_Address >= 0)
            {
                Double dbl_Float;
                result = EBTransmit(i16_Address, i16_Calling, &_i16_Priority, &dbl_Float, &i32_IDNumber);
                if (result < 0)
                {
                    return result;
                }
                else
                {
                    // The module reports its version times ten. For example, 12 becomes 1.2.
                    VersionNumber = dbl_Float / 10;
                }
            }
            return i16_Address;
        }

        #endregion


        #region Eingebettete DLL-Funktion nebst Dummys der DLL-Funktion

        /// <summary>
        /// DLL-Funktion ...
        /// </summary>
        /// <param name="Mode"></param>
        /// <returns></returns>
        public static Int16 SearchAddresses(Int16 Mode)
        {
            return EBSearchAddresses(Mode);
        }

        /// <summary>
        /// DLL-Funktion ... 
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public static Int16 ReadAddress(Int16 Index)
        {
            return EBReadAddress(Index);
        }


        /// <summary>
        /// DLL-Funktion ...
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public static Int32 ReadID(Int16 Index)
        {
            return EBReadID(Index);
        }

        [DllImport("EASYB32E.dll", EntryPoint = "SetAdresseGeaendertEventCallback", CallingConvention = CallingConvention.StdCall)]
        public static extern void SetAdresseGeaendertEventCallback(MulticastDelegate callback);

        [DllImport("EASYB32E.dll", EntryPoint = "CompleteSystemInitialisation", CallingConvention = CallingConvention.StdCall)]
        static extern Int16 CompleteSystemInitialisation();

        [DllImport("EASYB32E.dll", EntryPoint = "SetDLLProgressEventCallback", CallingConvention = CallingConvention.StdCall)]
        public static extern void SetDLLProgressEventCallback(MulticastDelegate callback);

        [DllImport("EASYB32E.dll", EntryPoint = "SetModuleFoundEventCallback", CallingConvention = CallingConvention.StdCall)]
        public static extern void SetModuleFoundEventCallback(MulticastDelegate callback);

        [DllImport("EASYB32E.dll", EntryPoint = "SetNodeFoundEventCallback", CallingConvention = CallingConvention.StdCall)]
        public static extern void SetNodeFoundEventCallback(MulticastDelegate callback);

        [DllImport("EASYB32E.dll", EntryPoint = "SetModuleFoundOnNodeEventCallback", CallingConvention = CallingConvention.StdCall)]
        public static extern void SetModuleFoundOnNodeEventCallback(MulticastDelegate callback);

        /// <summary>
        /// DLL-Funktion ...
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public static Int16 Sysinit(Int16 Index)
        {
            // Only the module-found callback is registered for this search.
            try
            {

                FoundModuleWhileSysinitCallback _callback_FormWhileSysinit;
                _callback_FormWhileSysinit = FoundModuleWhileSysinitCallbackFunction;
                SetModuleFoundEventCallback(_callback_FormWhileSysinit);

                s_callback_ModuleFound = _callback_FormWhileSysinit;
                return EBSysinit(Index);
            }
            catch (Exception ex)
            {
                StackTrace sting_trace = new StackTrace(true);
                string Str_ExceptionText = "EBSysinit-Function: " + sting_trace.GetFrame(0).GetMethod().ToString() + "in File: " + sting_trace.GetFrame(0).GetFileName() + " in Line: " + sting_trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(Str_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                
                return -47;
            }
        }

       
        /// <summary>
        /// DLL-Funktion ...
        /// </summary>
        /// <returns></returns>
        public static Int16 NodeSysinit()
        {
            try
            {
                FoundModuleWhileSysinitCallback _callback_FormWhileSysinit;
                _callback_FormWhileSysinit = FoundModuleWhileSysinitCallbackFunction;
                SetModuleFoundEventCallback(_callback_FormWhileSysinit);

                s_callback_ModuleFound = _callback_FormWhileSysinit;
                return EBNodeSysinit();
            }
            catch (Exception ex)
            {
                StackTrace sting_trace = new StackTrace(true);
                string Str_ExceptionText = "NodeSysinit-Function: " + sting_trace.GetFrame(0).GetMethod().ToString() + "in File: " + sting_trace.GetFrame(0).GetFileName() + " in Line: " + sting_trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(Str_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
 
                return - 47;
            }
        }
        #endregion

        #region abgeleitete DLL-Funktionen

        /// <summary>
        /// getAdresse() - Über SerienNummer eine Adresse ermitteln 
        /// 
        /// Hier prüfen ob es sich um ein Modul oder eine Node handelt. bei ersterem :
        /// mit Adresse 255 einbuchen. Von zweiten mit Adresse 4092 einbuchen.
        /// 
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <returns></returns>
        public static unsafe Int16 GetAddress(Int32 param_i32_IDNumber)
        {
            Int16 _i16_Priority;
            Int16 i16_Address = 255;
            Int16 i16_ReturnValue = -1;
            Int16 i16_Calling = 14;
            Int32 i32_IDNumber = param_i32_IDNumber;
            // The masked ID decides the first address tried: 4092 for one ID class and 255 for all
            // others. Code 14 is used in both cases.
            if ((param_i32_IDNumber & 267386880) == 92274688)
            {
                i16_Address = 4092;
                i16_Calling = 14;
            }
            else
            {
                i16_Address = 255;
                i16_Calling = 14;
            }
            Double dbl_Float;
            i16_ReturnValue = EBTransmit(i16_Address, i16_Calling, &_i16_Priority, &dbl_Float, &i32_IDNumber);

            // -23 from the first attempt triggers a second try at 4092. i32_IDNumber is restored
            // first because the previous call may have overwritten it.
            if (i16_ReturnValue == -23)
            {
                i16_Address = 4092;
                i16_Calling = 14;
                i32_IDNumber = param_i32_IDNumber;
                i16_ReturnValue = EBTransmit(i16_Address, i16_Calling, &_i16_Priority, &dbl_Float, &i32_IDNumber);
            }
          
            if (i16_ReturnValue < 0)
            {
                return i16_ReturnValue;
            }
            else
            {
                // On success the driver returns the found address in the integer slot that carried
                // the ID, so it is narrowed to Int16 here.
                return (Int16)i32_IDNumber;
             }
        }

        /// <summary>
        /// setAdresse() - Über die Seriennummer eine neue Adresse zuweisen
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="param_i16_Address"></param>
        /// <returns></returns>
        public static unsafe Int16 SetAddress(Int32 param_i32_IDNumber, Int16 param_i16_Address)
        {
            Int16 _i16_Priority;
            Int16 i16_Address = param_i16_Address;
            Int16 i16_ReturnValue = -1;
            Int16 i16_Calling = 13;
            Int32 i32_IDNumber = param_i32_IDNumber;
            Double dbl_Float;
            // Code 13 sends the new address together with the ID. The ID selects the module, and
            // i16_Address is the address to assign.
            i16_ReturnValue = EBTransmit(i16_Address, i16_Calling, &_i16_Priority, &dbl_Float, &i32_IDNumber);

            if (i16_ReturnValue < 0)
            {
                return i16_ReturnValue;
            }
            else
            {
                return i16_Address;
            }
        }

        /// <summary>
        /// getSerienNummer() - Über die Adresse die Seriennummer herausfinden
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <returns></returns>
        public static unsafe Int32 GetIDNumber(Int16 param_i16_Address)
        {
            Int16 _i16_Priority;
            Int16 i16_Address = param_i16_Address;
            Int16 i16_ReturnValue = -1;
            Int16 i16_Calling = (Int16)EBTransmitFunktion.Transmitcode_Warnung_Typ_Name_Seriennummer_Abfrage;
            Int32 i32_IDNumber = (Int32)0;
            Double Float;
            i16_ReturnValue = EBTransmit(i16_Address, i16_Calling, &_i16_Priority, &Float, &i32_IDNumber);

            if (i16_ReturnValue < 0)
            {
                ErrorReport.SetErrorCode((ErrorReport.ProgrammErrors)NeedfulThings.Conversions.NumToEnum<ErrorReport.ProgrammErrors>((int)i16_ReturnValue), Float, ((EBTransmitFunktion)NeedfulThings.Conversions.NumToEnum<EBTransmitFunktion>((int)i16_Calling)).ToString());
                return i16_ReturnValue;
            }
            else
            {
                return i32_IDNumber;
             }

        }

        public static Int16 GetDeviceDesignator(Int16 param_i16_Address, out string param_str_DeviceDesignator)
        {
            Int16 _i16_Priority = 0;
            Int16 i16_Address = param_i16_Address;
            Int16 i16_ReturnValue = -1;
            Int16 i16_Calling = 0;
            string Str_ConvertAddressData = "";
            i16_ReturnValue = TransmitString(i16_Address, EBTransmitStringFunktion.Transmitcode_AnzeigeRückmelden, ref _i16_Priority, ref Str_ConvertAddressData, ref i16_Calling);
            // Wenn der Wert kleiner 0 ist, dann liegt ein Fehler vor
            if (i16_ReturnValue >= 0)
            {
                param_str_DeviceDesignator = Str_ConvertAddressData?.TrimEnd('\0');
                return i16_Calling;
            }
            else
            {
                param_str_DeviceDesignator = "";
                return i16_ReturnValue;
            }
        }

        /// <summary>
        /// setDeviceDesignator - Gerätebezeichnung zuweisen
        /// 1. Aktuelle Gerätebezeichnung aus dem Modul einlesen 
        /// 2. Wenn die Bezeichnung sich geändert hat neue Bezeichnung im Modul sichern
        /// 
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_str_DeviceDesignator"></param>
        /// <returns></returns>
        public static Int16 SetDeviceDesignator(Int16 param_i16_Address, ref string param_str_DeviceDesignator)
        {
            Int16 i16_ReturnValue = -1;
            Int16 _i16_Priority = 0;
            Int16 i16_Address = param_i16_Address;
            // The length includes one byte for the terminator that TransmitString leaves at the
            // end.
            Int16 i16_Calling = (Int16)(param_str_DeviceDesignator.Length + 1);
            string Str_DeviceDesignator = "";
            i16_ReturnValue = GetDeviceDesignator(i16_Address, out Str_DeviceDesignator);
            // Wenn der Wert kleiner 0 ist, dann liegt ein Fehler vor
            if (i16_ReturnValue >= 0)
            {
                // The write happens only when the text differs from what the module already holds.
                // If the write fails, the ref string is reset to what the module reports back.
                if (Str_DeviceDesignator != param_str_DeviceDesignator)
                {
                    i16_ReturnValue = TransmitString(i16_Address, EBTransmitStringFunktion.Transmitcode_AnzeigeSetzen, ref _i16_Priority, ref param_str_DeviceDesignator, ref i16_Calling);
                    if (i16_ReturnValue < 0)
                    {
                        Int16 _back = GetDeviceDesignator(i16_Address, out Str_DeviceDesignator);
                        if (_back >= 0)
                        {
                            param_str_DeviceDesignator = Str_DeviceDesignator;
                        }
                    }
                }
            }
            return i16_ReturnValue;
        }

        /// <summary>
        /// getChannelCount - Kanalanzahl eines Moduls abfragen 
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_i16_ChannelsPerModule"></param>
        /// <param name="param_i16_AttachedChannels"></param>
        /// <returns></returns>
        public static unsafe Int16 GetChannelCount(Int16 param_i16_Address, out Int16 param_i16_ChannelsPerModule, out Int16 param_i16_AttachedChannels)
        {
            Int16 _i16_Priority = 0;
            Int16 i16_Address = param_i16_Address;
            Int16 i16_ReturnValue = -1;
            Int16 i16_Calling = (Int16)EBTransmitFunktion.Transmitcode_Anzahl_Kanäle_ermitteln;
            Int32 i32_Dummy = 0;
            param_i16_ChannelsPerModule = -1; ;
            param_i16_AttachedChannels =-1;
            Double dbl_Anzahl_Kanaele_pro_modul;
            i16_ReturnValue = EBTransmit(i16_Address, i16_Calling, &_i16_Priority, &dbl_Anzahl_Kanaele_pro_modul, &i32_Dummy);
            if (i16_ReturnValue >= 0)
            {
                // The driver returns the channels per module in Float and the attached channels in
                // the integer slot.
                param_i16_AttachedChannels = (Int16)i32_Dummy;
                param_i16_ChannelsPerModule = (Int16)dbl_Anzahl_Kanaele_pro_modul;
            }
            return i16_ReturnValue;
        }

        /// <summary>
        /// Hier soll quasi ohne Abhängigkeit der Einheitsstring zu einem Messwert ausgelesen werden. Die Funktion entspricht eigentlich
        /// getUnit mit dem unterschied, dass man nicht vorher die Messwertkonstante abfragen muss.
        /// 
        /// Soll erstmal AdResse ermitteln -> mit AdressVal Messwertkonstante abfragen und Einheitsstring zurgeben
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="UnitString"></param>
        /// <returns></returns>
        public static unsafe Int16 GetUnit(Int32 param_i32_IDNumber, out string UnitString)
        {
            Int16 _i16_Priority;
            Int16 i16_Address = GetAddress(param_i32_IDNumber);
            Int16 i16_ReturnValue = -1;
            Int16 i16_Calling = (Int16)EBTransmitFunktion.Transmitcode_Einheit_ermitteln;
            Int32 i32_IDNumber = param_i32_IDNumber;
            Double dbl_Float;
            Int16 _i16_Value = -1;
            string Einheit = "";
            UnitString = "";
            if (i16_Address >= 0)
            {
                i16_ReturnValue = EBTransmit(i16_Address, i16_Calling, &_i16_Priority, &dbl_Float, &i32_IDNumber);
                if (i16_ReturnValue >= 0)
                {
                    _i16_Value = (Int16)i32_IDNumber;
                    // The module answers with a unit code in the integer slot, and that code is
                    // then turned into text.
                    i16_ReturnValue = GetUnit(_i16_Value, out Einheit);
                    // Wenn der Wert kleiner 0 ist, dann liegt ein Fehler vor
                    if (i16_ReturnValue >= 0)
                    {
                        UnitString = Einheit;
                    }
                    return i16_ReturnValue;
                }
                else
                {
                    return i16_ReturnValue;
                }
            }
            else
            {
                return i16_Address;
            }
        }

        /// <summary>
        /// getMeasurement() - Messwertbezeichnung eines Moduls abrufen
        /// </summary>
        /// <param name="param_i32_IDNumber"></param>
        /// <param name="MeasurementString"></param>
        /// <returns></returns>
        public static unsafe Int16 GetMeasurement(Int32 param_i32_IDNumber, out string MeasurementString)
        {
            Int16 _i16_Priority;
            Int16 i16_Address = GetAddress(param_i32_IDNumber);
            Int16 i16_ReturnValue = -1;
            Int16 i16_Calling = (Int16)EBTransmitFunktion.Transmitcode_Messwert_ermitteln;
            Int32 i32_IDNumber = param_i32_IDNumber;
            Double dbl_Float;
            Int16 _i16_Value = -1;
            string Messung = "";
            MeasurementString = "";
            if (i16_Address >= 0)
            {
                i16_ReturnValue = EBTransmit(i16_Address, i16_Calling, &_i16_Priority, &dbl_Float, &i32_IDNumber);
                if (i16_ReturnValue >= 0)
                {
                    _i16_Value = (Int16)i32_IDNumber;
                    // The module answers with a measurement code in the integer slot, and that
                    // code is then turned into text.
                    i16_ReturnValue = GetMeasurement(_i16_Value, out Messung);
                    // Wenn der Wert kleiner 0 ist, dann liegt ein Fehler vor
                    if (i16_ReturnValue >= 0)
                    {
                        MeasurementString = Messung;
                    }
                    return i16_ReturnValue;
                }
                else
                {
                    return i16_ReturnValue;
                }
            }
            else
            {
                return i16_Address;
            }
        }

        /// <summary>
        /// Com-Port starten
        /// </summary>
        /// <param name="ComPortNumber"></param>
        /// <param name="BaudRate"></param>
        /// <param name="PegelWandlerTyp"></param>
        /// <returns></returns>
        public static Int16 OpenCom(Int16 ComPortNumber, Int16 BaudRate, Int16 PegelWandlerTyp)
        {
            try
            {
                Int16 _i16_ReturnValue = EBOpenCom(ComPortNumber, BaudRate, PegelWandlerTyp);
                if (_i16_ReturnValue < 0)
                {
                    Float = 0;
                    ErrorCode = _i16_ReturnValue;
                }
                return _i16_ReturnValue;
            }
            catch (Exception ex)
            {
                StackTrace sting_trace = new StackTrace(true);
                string Str_ExceptionText = "Function: " + sting_trace.GetFrame(0).GetMethod().ToString() + "in File: " + sting_trace.GetFrame(0).GetFileName() + " in Line: " + sting_trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(Str_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                // The exception is logged and then thrown again with context, unlike the
                // callbacks, which only log.
                throw new Exception(Str_ExceptionText + " failed...\n" + Assembly.GetExecutingAssembly().FullName.ToString(), ex);
            }
        }

        /// <summary>
        /// Com-Port schlieepen
        /// </summary>
        /// <param name="ComPortNumber"></param>
        /// <returns></returns>
        public static Int16 CloseCom(Int16 ComPortNumber)
        {
            try
            {
                Int16 _i16_ReturnValue = EBCloseCom();

                if (_i16_ReturnValue < 0)
                {
                     Float = 0;
                     ErrorCode = _i16_ReturnValue;
                    return _i16_ReturnValue;
                }
                else
                {
                    return _i16_ReturnValue;
                 }
            }
            catch (Exception ex)
            {
                StackTrace sting_trace = new StackTrace(true);
                string Str_ExceptionText = "Function: " + sting_trace.GetFrame(0).GetMethod().ToString() + "in File: " + sting_trace.GetFrame(0).GetFileName() + " in Line: " + sting_trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(Str_ExceptionText + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                throw new Exception(Str_ExceptionText + " failed...\n" + Assembly.GetExecutingAssembly().FullName.ToString(), ex);
            }
        }

        /// <summary>
        /// Neue Function um ein Modul abzufragen
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_i16_Channel"></param>
        /// <param name="out_dbl_TimeOut"></param>
        /// <returns></returns>
        public static Int16 EB3000GetChannelTimeOut(Int16 param_i16_Address, Int16 param_i16_Channel, out Double out_dbl_TimeOut)
        {
            out_dbl_TimeOut = 0;
            Int16 _i16_Priority = 0;
            Int32 _i32_IntegerValue = 0;
            // The parameter number is the base plus the channel. For example, channel 3 gives
            // 4867.
            Double _dbl_FloatValue = (Double)4864 + param_i16_Channel;  //0x1300
            Int16 ierg = Transmit(param_i16_Address, EBTransmitFunktion.Transmitcode_Parameter_abfragen, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            if (ierg >= 0)
            {
                ierg = EASYBusFloatAusIntErzeugen((Int16)_i32_IntegerValue, ref _dbl_FloatValue, ref _i16_Priority);
                if (ierg >= 0)
                {
                    out_dbl_TimeOut = _dbl_FloatValue;
                }
            }
            return ierg;
        }

        /// <summary>
        /// Neue Function um den AUX-Display eines EB3000-Kanals anzuzeigen
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_i16_Channel"></param>
        /// <param name="out_str_AuxDisplay"></param>
        /// <returns></returns>
        public static Int16 EB3000GetChannelAuxDisplay(Int16 param_i16_Address, Int16 param_i16_Channel, out string out_str_AuxDisplay)
        {
            out_str_AuxDisplay = "";
            Int16 _i16_Priority = 0;
            Int32 _i32_IntegerValue = 0;
            Double _dbl_FloatValue = (Double)5120 + param_i16_Channel;    //0x1400
            Int16 ierg = Transmit(param_i16_Address, EBTransmitFunktion.Transmitcode_Parameter_abfragen, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            if (ierg >= 0)
            {
                out_str_AuxDisplay = Conversions.ConvertDecimalToHexNumber((Int16)_i32_IntegerValue);
            }
            return ierg;
        } 

        /// <summary>
        /// Neue Function um ein Modul abzufragen
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_i16_Channel"></param>
        /// <param name="out_i16_LED"></param>
        /// <returns></returns>
        public static Int16 EB3000GetChannelLED(Int16 param_i16_Address, Int16 param_i16_Channel, out Int16 out_i16_LED)
        {
            out_i16_LED = 0;
            Int16 _i16_Priority = 0;
            Int32 _i32_IntegerValue = 0;
            Double _dbl_FloatValue = (Double)4352 + param_i16_Channel;   //0x1100
            Int16 ierg = Transmit(param_i16_Address, EBTransmitFunktion.Transmitcode_Parameter_abfragen, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);

            if (ierg >= 0)
            {
                out_i16_LED = (Int16)_i32_IntegerValue;
            }
            return ierg;
        }

        /// <summary>
        /// Neue Function um ein Modul abzufragen
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_i16_Channel"></param>
        /// <param name="out_dbl_DisplayTime"></param>
        /// <returns></returns>
        public static Int16 EB3000GetChannelDisplayTime(Int16 param_i16_Address, Int16 param_i16_Channel, out Double out_dbl_DisplayTime)
        {
            out_dbl_DisplayTime = 0;
            Int16 _i16_Priority = 0;
            Int32 _i32_IntegerValue = 0;
            Double _dbl_FloatValue = (Double)4608 + param_i16_Channel;  //0x1200
            Int16 ierg = Transmit(param_i16_Address, EBTransmitFunktion.Transmitcode_Parameter_abfragen, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);

            if (ierg >= 0)
            {
                EASYBusFloatAusIntErzeugen(_i32_IntegerValue, ref _dbl_FloatValue, ref _i16_Priority);
                out_dbl_DisplayTime = _dbl_FloatValue;
            }
            return ierg;
        }

        /// <summary>
        /// Neue Function um ein Modul anzusprechen
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_i16_Channel"></param>
        /// <param name="ref_dbl_TimeOut"></param>
        /// <returns></returns>
        public static Int16 EB3000SetChannelTimeOut(Int16 param_i16_Address, Int16 param_i16_Channel, ref Double ref_dbl_TimeOut)
        {
            Int16 _i16_DecimalPointPosition = 1;
            Int16 _i16_Priority = 0;
            Int16 i16_ArrayFloat = (Int16)ref_dbl_TimeOut;
            Int32 _i32_IntegerValue = EASYBusFloatInIntKodieren(ref_dbl_TimeOut, _i16_DecimalPointPosition);
            // Setting uses the read base plus 0x10000. After a successful write, the value is read
            // back so the caller sees what the module stored.
            Double _dbl_FloatValue = 70400 + param_i16_Channel; /* = 0x11300 */
            Int16 ierg = Transmit(param_i16_Address, EBTransmitFunktion.Transmitcode_Parameter_abfragen, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            if (ierg >= 0)
            {
                EASYBusFloatAusIntErzeugen((Int16)_i32_IntegerValue, ref _dbl_FloatValue, ref _i16_Priority);
                ierg = EB3000GetChannelTimeOut(param_i16_Address, param_i16_Channel, out _dbl_FloatValue);
                ref_dbl_TimeOut = _dbl_FloatValue;
            }
            return ierg;
        }

        /// <summary>
        /// Neue Function um ein Modul anzusprechen
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_i16_Channel"></param>
        /// <param name="ref_str_AuxDisplay"></param>
        /// <returns></returns>
        public static Int16 EB3000SetChannelAuxDisplay(Int16 param_i16_Address, Int16 param_i16_Channel, ref string ref_str_AuxDisplay)
        {
            Int16 _i16_Priority = 0;
            Int32 _i32_IntegerValue = Conversions.ConvertHexToDecimalNumber (ref_str_AuxDisplay);
            Double _dbl_FloatValue = (Double)70656 + param_i16_Channel;  /* = 0x11400 */
            Int16 ierg = Transmit(param_i16_Address, EBTransmitFunktion.Transmitcode_Parameter_abfragen, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);

            if (ierg >= 0)
            {
                EASYBusFloatAusIntErzeugen((Int16)_i32_IntegerValue, ref _dbl_FloatValue, ref _i16_Priority);
                ierg = EB3000GetChannelAuxDisplay(param_i16_Address, param_i16_Channel, out ref_str_AuxDisplay);
            }
            return ierg;
        }

        /// <summary>
        /// Neue Function um ein Modul anzusprechen
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_i16_Channel"></param>
        /// <param name="ref_i16_LED"></param>
        /// <returns></returns>
        public static Int16 EB3000SetChannelLED(Int16 param_i16_Address, Int16 param_i16_Channel, ref Int16 ref_i16_LED)
        {
            Int16 _i16_Priority = 0;
            Int32 _i32_IntegerValue = ref_i16_LED;
            Double _dbl_FloatValue = 69888 + param_i16_Channel;  /* = 0x11100 */
            Int16 ierg = Transmit(param_i16_Address, EBTransmitFunktion.Transmitcode_Parameter_abfragen, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            if (ierg >= 0)
            {
                EASYBusFloatAusIntErzeugen((Int16)_i32_IntegerValue, ref _dbl_FloatValue, ref _i16_Priority);
                Int16 _i16_Value = 0;
                ierg = EB3000GetChannelLED(param_i16_Address, param_i16_Channel, out _i16_Value);
                ref_i16_LED = _i16_Value;
            }
            return ierg;
        }

        /// <summary>
        /// Neue Function um ein Modul anzusprechen
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_i16_Channel"></param>
        /// <param name="ref_dbl_DisplayTime"></param>
        /// <returns></returns>
        public static Int16 EB3000SetChannelDisplayTime(Int16 param_i16_Address, Int16 param_i16_Channel, ref Double ref_dbl_DisplayTime)
        {
            Int16 _i16_Priority = 0;
            Int32 _i32_IntegerValue = EASYBusFloatInIntKodieren(ref_dbl_DisplayTime, 1);   /* Value Plus First Decimal Point */
            Double _dbl_FloatValue = (Double) 70144 + param_i16_Channel;   /* = 0x11200 */
            Int16 ierg = Transmit(param_i16_Address, EBTransmitFunktion.Transmitcode_Parameter_abfragen, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            // -44 is also accepted, and the value is still read back in that case.
            if (ierg >= 0 || ierg == -44)
            {
                EASYBusFloatAusIntErzeugen((Int16)_i32_IntegerValue, ref _dbl_FloatValue, ref _i16_Priority);
                ierg = EB3000GetChannelDisplayTime(param_i16_Address, param_i16_Channel, out _dbl_FloatValue);
                
                ref_dbl_DisplayTime = _dbl_FloatValue;
            }
            return ierg;
        }

        /// <summary>
        /// Neue Function um ein Modul anzusprechen
        /// </summary>
        /// <param name="EB3000Address"></param>
        /// <param name="out_i16_Address"></param>
        /// <param name="param_i16_Channel"></param>
        /// <returns></returns>
        public static Int16 EB3000GetChannelAddres(Int16 EB3000Address, out Int16 out_i16_Address, Int16 param_i16_Channel)
        {
            // This uses the shared static fields, so the result in Integer is only valid until the
            // next call that shares them.
            Functions.Float = (Double)9216 + param_i16_Channel;   /* = 0x2400 */
            Int16 _i16_Result = Functions.Transmit(EB3000Address, EBTransmitFunktion.Transmitcode_Parameter_abfragen, ref Priority, ref Functions.Float, ref Integer);
            out_i16_Address = (Int16)Integer;
            return _i16_Result;
        }

        /// <summary>
        /// Neue Function um ein Modul anzusprechen
        /// </summary>
        /// <param name="EB3000Address"></param>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_i16_Channel"></param>
        /// <returns></returns>
        public static Int16 EB3000SetChannelAddres(Int16 EB3000Address, Int16 param_i16_Address, Int16 param_i16_Channel)
        {
            Functions.Integer = param_i16_Address;
            Functions.Float = 74752 + param_i16_Channel;    /* = 0x12400 */
            Int16 _i16_Result = Functions.Transmit(EB3000Address, EBTransmitFunktion.Transmitcode_Parameter_abfragen, ref Functions.Priority, ref Functions.Float, ref Functions.Integer);
            return _i16_Result;
        }

        /// <summary>
        /// Abfrage ob das Modul beim Bus mit dieser Adresse auch auf einem Kanal registriert ist.
        /// </summary>
        /// <param name="EB3000Address"></param>
        /// <param name="ModuleAddress"></param>
        /// <param name="out_MemoryLocation"></param>
        /// <returns></returns>
        public static bool EB3000IsModuleRegistered(Int16 EB3000Address, Int16 ModuleAddress, out Int16 out_MemoryLocation)
        {
            // Only channels 0..25 are checked. The first error ends the search with "not
            // registered".
            for (Int16 i = 0; i < 26; i++)
            {
                Int16 i16_Address;
                // Lese die Adresse des Kanal n
                var _result = Functions.EB3000GetChannelAddres(EB3000Address, out i16_Address, i);

                if (_result >= 0)
                {
                    if (ModuleAddress == i16_Address)
                    {
                        out_MemoryLocation = i;
                        return true;
                    }
                }
                else
                {
                    // Fehler
                    break;
                }
            }
            out_MemoryLocation = -1;
            return false;
        }

        /// <summary>
        /// Erzeuge einen Integer-Wert aus einem Float-Wert der durch Masterkorrektur gewonnen wurde
        /// </summary>
        /// <param name="param_i32_Value"></param>
        /// <param name="param_i16_DecimalPointPosition"></param>
        /// <returns></returns>
        public static Int32 EASYBusFloatInIntKodieren(Int32 param_i32_Value, Int16 param_i16_DecimalPointPosition)
        {
            // Inverse of EASYBusFloatAusIntErzeugen. The value is offset by BIT11, kept to 14
            // bits, and the decimal point position goes into bits 14 and 15. For example, position
            // 1 ORs in 0x4000.
            Int32 _i32_IntValue = 0;
            Int32 _i32_MultiplyValue = 0;

            _i32_IntValue = param_i32_Value + Constants.BIT11;
            // Anything past 14 bits is cut off here, so values outside the range wrap silently.
            _i32_IntValue &= 0x3FFF;

            // Only positions 0..3 fit in the two top bits. Larger positions spill into bit 16 and
            // up.
            _i32_MultiplyValue = param_i16_DecimalPointPosition * 0x4000;

            _i32_IntValue |= _i32_MultiplyValue;

            return _i32_IntValue;
        }

        /// <summary>
        /// Scales by 10 until the text form of the number has no decimal separator, counting the
        /// steps as the decimal point position. For example, 2.5 becomes 25 with position 1. Both
        /// "." and "," are checked because ToString follows the current culture.
        /// </summary>
        public static Int32 EASYBusFloatInIntKodieren(Double param_dbl_FloatValue)
        {
            Int16 _i16_Value = 0;
            Double _dbl_values = param_dbl_FloatValue;
            Int16 _i16_DecimalPointPosition = 0;
            string _Str_Value = _dbl_values.ToString();
            while  (_Str_Value.Contains(".")|| _Str_Value.Contains(","))
            {
                _dbl_values = _dbl_values *10;
                _i16_DecimalPointPosition++;
                _Str_Value = _dbl_values.ToString();
            }
            _i16_Value = (Int16)_dbl_values;
            return EASYBusFloatInIntKodieren(_i16_Value, _i16_DecimalPointPosition);
        }

        /// <summary>
        /// Scales by 10 exactly param_i16_DecimalPointPosition times. For example, 12.3 with
        /// position 1 becomes 123. The cast to Int16 truncates any remaining fraction.
        /// </summary>
        public static Int32 EASYBusFloatInIntKodieren(Double param_dbl_FloatValue, Int16 param_i16_DecimalPointPosition)
        {
            Int16 _i16_Value = 0;
            Double _dbl_values = param_dbl_FloatValue;
            Int16 i16_DecimalPointPosition = param_i16_DecimalPointPosition;
            while (i16_DecimalPointPosition > 0)
            {
                i16_DecimalPointPosition--;
                _dbl_values = _dbl_values * 10;
            }
            _i16_Value = (Int16)_dbl_values;
            return EASYBusFloatInIntKodieren(_i16_Value, param_i16_DecimalPointPosition);
        }

        /// <summary>
        /// Erzeuge einen Float-Wert aus einem Integer-Wert für die Messungstechnik
        /// </summary>
        /// <param name="param_i32_Integer"></param>
        /// <param name="ref_param_Float"></param>
        /// <param name="ref_param_i16_DecimalPointPosition"></param>
        /// <returns></returns>
        public static Int16 EASYBusFloatAusIntErzeugen(Int32 param_i32_Integer, ref Double ref_param_Float, ref Int16 ref_param_i16_DecimalPointPosition)
        {
            // Decodes the bus integer format. The low 14 bits hold the shifted value and the top
            // two bits hold the power of ten. Raw values from 16049 to 16383 are special codes,
            // not numbers: the listed ones return -36 with the raw value passed through, and all
            // others return -41.
            Int16 _i16_Erg = -61;
            Double _dbl_FloatValue0 = param_i32_Integer & 0x3FFF;    /* Zahlenwert extrahieren */
            // Two bits, so the exponent is 0..3. For example, 0x4000 | v gives exponent 1 and the
            // result (v - BIT11) / 10.
            Int16 _i16_PowerOf10 = (Int16)((param_i32_Integer & 0xC000) >> 14);  /* 10-Potenz extrahieren  */
            if( (_dbl_FloatValue0 >= 16049) && (_dbl_FloatValue0 <= 16383))
            {
                switch ((Int16)_dbl_FloatValue0)
                {
                    default:
                        {
                            _i16_Erg = -41;
                        }
                        break;

                    case 16352:
                    case 16353:
                    case 16362:
                    case 16363:
                    case 16364:
                    case 16365:
                    case 16366:
                    case 16367:
                    case 16383:
                    case 16384:
                    case 16385:
                        {
                            ref_param_Float = _dbl_FloatValue0;
                            ref_param_i16_DecimalPointPosition = _i16_PowerOf10;
                            _i16_Erg = -36;
                        }
                        break;
                }
            }
            else
            {
                // Undoes the BIT11 offset that EASYBusFloatInIntKodieren adds, so negative values
                // survive the unsigned 14-bit field.
                Int32 _i32_Value = (Int32)(_dbl_FloatValue0 - Constants.BIT11);
                Double _dbl_FloatValue = _i32_Value;
                if (_i16_PowerOf10 > 3)
                {
                    _i16_Erg = -31;
                }
                else
                {
                    _dbl_FloatValue = (Double)(_dbl_FloatValue / (Double)System.Math.Pow(10, _i16_PowerOf10));
                    _i16_Erg = (Int16)Passive_Error.OhneFehler;
                }
                ref_param_Float = _dbl_FloatValue;
                ref_param_i16_DecimalPointPosition = _i16_PowerOf10;
            }
            return _i16_Erg;
        }


        /// <summary>
        /// Die Function, die die Buspower eines Moduls anhand seines Typstrings bestimmt
        /// </summary>
        /// <param name="param_str_Type"></param>
        /// <returns></returns>
        public static double GetBusPowerFromType( string param_str_Type)
        {
            double BusPower = 2;
            // The order of the checks matters: the first matching substring wins. For example,
            // "EBHT" has to be tested before "EBH". Types that match nothing get 2.
            if (param_str_Type.Contains("EASYLog")) { BusPower = 2; }
            else if (param_str_Type.Contains("EBG -\tCO")) { BusPower = 1; }
            else if (param_str_Type.Contains("EBHT")) { BusPower = 1.5; }
            else if (param_str_Type.Contains("EBH")) { BusPower = 1.5; }
            else if (param_str_Type.Contains("EBT")) { BusPower = 1.5; }
            else if (param_str_Type.Contains("EBN")) { BusPower = 2; }
            else if (param_str_Type.Contains("Mini")) { BusPower = 2; }
            else if (param_str_Type.Contains("GIA")) { BusPower = 1.5; }
            else if (param_str_Type.Contains("GIR")) { BusPower = 1; }
            else if (param_str_Type.Contains("EB 2")) { BusPower = 1; }
            else if (param_str_Type.Contains("EB 3")) { BusPower = 1; }
            else if (param_str_Type.Contains("EBB"))
            {
                // Inside the EBB branch, only types with "Out" or "OUT" set the value, and it is 2
                // either way.
                if (param_str_Type.Contains("Out") || param_str_Type.Contains("OUT")) { BusPower = 2; }
            }
            else if (param_str_Type.Contains("BUS-T0")) { BusPower = 1.5; }
            else if (param_str_Type.Contains("BUS-LT0")) { BusPower = 2; }
            else if (param_str_Type.Contains("BUS-LT0F")) { BusPower = 2; }
            else if (param_str_Type.Contains("BUS-TF")) { BusPower = 1.5; }
            else if (param_str_Type.Contains("BUS-LTF")) { BusPower = 2; }
            else if (param_str_Type.Contains("BUS-ADG 20B0")) { BusPower = 1; }
            else if (param_str_Type.Contains("BUS-ADG 30B0")) { BusPower = 1; }
            else if (param_str_Type.Contains("BUS-AUF")) { BusPower = 2; }
            else if (param_str_Type.Contains("BUS-L0/2")) { BusPower = 2; }
            return BusPower;
        }

        /// <summary>
        /// Function ...
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="out_i16_DecimalPointPosition"></param>
        /// <returns></returns>
        public static Int16 GetDecimalPointPosition(Int16 param_i16_Address, out Int16 out_i16_DecimalPointPosition)
        {
            Int16 _i16_Priority = 0;
            Int16 ierg;
            Int32 _i32_IntegerValue=0;
            Double _dbl_FloatValue = 0;
            out_i16_DecimalPointPosition = -1;
            ierg = Transmit(param_i16_Address, (Int16)EBTransmitFunktion.Transmitcode_Dezimal_Punkt_auslesen, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            if (ierg >= 0)
            {
                out_i16_DecimalPointPosition = (Int16)_i32_IntegerValue;
                return (Int16)_i32_IntegerValue;
            }
            else
            {
                return ierg;
            }
        }

        /// <summary>
        /// Function ...
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_i16_DecimalPointPosition"></param>
        /// <returns></returns>
        public static Int16 SetDecimalPointPosition(Int16 param_i16_Address, Int16 param_i16_DecimalPointPosition)
        {
            Int16 _i16_Priority = 0;
            Int16 ierg;
            Int32 _i32_IntegerValue = param_i16_DecimalPointPosition;
            Double _dbl_FloatValue  = 0;
            ierg = Transmit(param_i16_Address, (Int16)Channel_configuration_settings.DecimalPointEQ, ref _i16_Priority, ref _dbl_FloatValue, ref  _i32_IntegerValue);
            return ierg;
        }
     
        #endregion

        #region Speziell später abgeleitete funktionen zur Verkürzung des Codes

        /// <summary>
        /// Die Komfortfunktion, um einen Messwertstring anhand eines Messcodes und der Sprache aufzulösen.
        /// </summary>
        /// <param name="param_i16_MeasurementCode"></param>
        /// <param name="param_ebcs_Language"></param>
        /// <returns></returns>
        public static string GetMeasurmentString(Int16 param_i16_MeasurementCode, Sprache param_ebcs_Language)
        {
            string _str_MeasureString = "";
            GetMeasurement((Int16)(param_i16_MeasurementCode + (Int16)param_ebcs_Language), out _str_MeasureString);
            return _str_MeasureString;
        }

        /// <summary>
        /// Die Komfortfunktion, um einen Messcode anhand eines Messstrings zu erzeugen
        /// </summary>
        /// <param name="param_str_MeasurementString"></param>
        /// <returns></returns>
        public static Int16 GetMeasurmentCode(string param_str_MeasurementString)
        {
            string _str_MeasurmentString;
            Int16 _i16_MeasurementCode = 0;
            // Tries the plain code first, then the DE, FR and GB variants. Each language pass
            // returns the base code, and 0 means no match. The first match wins, so a text found
            // in an earlier pass hides later ones.
            for (; _i16_MeasurementCode < 255; _i16_MeasurementCode++)
            {
                if (GetMeasurement(_i16_MeasurementCode, out _str_MeasurmentString) >= 0)
                {
                    if (param_str_MeasurementString == _str_MeasurmentString)
                    {
                        return _i16_MeasurementCode;
                    }
                }
            }
            _i16_MeasurementCode = 0;
            for (; _i16_MeasurementCode < 255; _i16_MeasurementCode++)
            {
                // The language is OR-ed into the code here, while GetMeasurmentString adds it.
                if (GetMeasurement((Int16)(_i16_MeasurementCode | (Int16)Sprache.DE), out _str_MeasurmentString) >= 0)
                {
                    if (param_str_MeasurementString == _str_MeasurmentString)
                    {
                        return _i16_MeasurementCode;
                    }
                }
            }
            _i16_MeasurementCode = 0;
            for (; _i16_MeasurementCode < 255; _i16_MeasurementCode++)
            {
                if (GetMeasurement((Int16)(_i16_MeasurementCode | (Int16)Sprache.FR), out _str_MeasurmentString) >= 0)
                {
                    if (param_str_MeasurementString == _str_MeasurmentString)
                    {
                        return _i16_MeasurementCode;
                    }
                }
            }
            _i16_MeasurementCode = 0;
            for (; _i16_MeasurementCode < 255; _i16_MeasurementCode++)
            {
                if (GetMeasurement((Int16)(_i16_MeasurementCode | (Int16)Sprache.GB), out _str_MeasurmentString) >= 0)
                {
                    if (param_str_MeasurementString == _str_MeasurmentString)
                    {
                        return _i16_MeasurementCode;
                    }
                }
            }
            return 0;
        }

        public static string GetUnitString(Int16 param_i16_UnitCode, Sprache param_ebcs_Language)
        {
            string _str_UnitString = "";
            GetUnit((Int16)(param_i16_UnitCode + (Int16)param_ebcs_Language), out _str_UnitString);
            return _str_UnitString;
        }

        public static Int16 GetUnitCode(string param_str_UnitString)
        {
            string _str_UnitString;
            Int16 _i16_UnitCode = 0;
            for (; _i16_UnitCode < 255; _i16_UnitCode++)
            {
                if (GetUnit(_i16_UnitCode, out _str_UnitString) >= 0)
                {
                    if (param_str_UnitString == _str_UnitString)
                    {
                        return _i16_UnitCode;
                    }
                }
            }

            _i16_UnitCode = 0;
            for (; _i16_UnitCode < 255; _i16_UnitCode++)
            {
                if (GetUnit((Int16)(_i16_UnitCode | (Int16)Sprache.DE), out _str_UnitString) >= 0)
                {
                    if (param_str_UnitString == _str_UnitString)
                    {
                        return _i16_UnitCode;
                    }
                }
            }

            _i16_UnitCode = 0;
            for (; _i16_UnitCode < 255; _i16_UnitCode++)
            {
                if (GetUnit((Int16)(_i16_UnitCode | (Int16)Sprache.FR), out _str_UnitString) >= 0)
                {
                    if (param_str_UnitString == _str_UnitString)
                    {
                        return _i16_UnitCode;
                    }
                }
            }

            _i16_UnitCode = 0;
            for (; _i16_UnitCode < 255; _i16_UnitCode++)
            {
                if (GetUnit((Int16)(_i16_UnitCode | (Int16)Sprache.GB), out _str_UnitString) >= 0)
                {
                    if (param_str_UnitString == _str_UnitString)
                    {
                        return _i16_UnitCode;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Die Funktion, um einen LoggerGerät mit dieser Busadresse zu starten. Der LoggerStart wird sofort ausgeführt.
        /// </summary>      
        /// <param name="param_i16_Address"></param>
        /// <returns></returns>
        public static Int16 StartLogger(Int16 param_i16_Address)
        {
            Int32 _i16_IntegerValue = (Int16)LoggerStartCase.Sofort;
            Int16 _i16_Priority = 0;
            Double _dbl_FloatValue = 0;
            return Transmit(param_i16_Address, (Int16)EBTransmitFunktion.TransmitCode_LoggerStart, ref _i16_Priority, ref _dbl_FloatValue, ref _i16_IntegerValue);
        }

        /// <summary>
        /// Die Funktion, um einen LoggerGerät mit dieser Busadresse zu starten. Die Funktion zum Starten wird an die entsprechende Musterbedingung gebunden.
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_lsc_StartCaseMatch"></param>
        /// <returns></returns>
        public static Int16 StartLogger(Int16 param_i16_Address, LoggerStartCase param_lsc_StartCaseMatch)
        {
            return StartLogger(param_i16_Address, param_lsc_StartCaseMatch, 0);
        }

        /// <summary>
        /// Die Funktion, um einen LoggerGerät mit dieser Busadresse zu starten. Die Funktion zum Starten wird an die entsprechende Musterbedingung gebunden und ein Delay betätigt, um den Startvorgang zu verschieben.
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="param_lsc_StartCaseMatch"></param>
        /// <param name="param_i16_StartDelay"></param>
        /// <returns></returns>
        public static Int16 StartLogger(Int16 param_i16_Address, LoggerStartCase param_lsc_StartCaseMatch, Int16 param_i16_StartDelay)
        {
            Int32 _i16_IntegerValue = (Int16)param_lsc_StartCaseMatch;
            Int16 _i16_Priority = 0;
            Double _dbl_FloatValue = param_i16_StartDelay;
            return Transmit(param_i16_Address, (Int16)EBTransmitFunktion.TransmitCode_LoggerStart, ref _i16_Priority, ref _dbl_FloatValue, ref _i16_IntegerValue);
        }

        /// <summary>
        /// Die Funktion, um den Logger-Start auf diesem Loggergerät zu stoppen bzw. abzubrechen.
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <returns></returns>
        public static Int16 StoppLogger(Int16 param_i16_Address)
        {
            Int32 _i32_IntegerValue = 0;
            Int16 _i16_Priority = 0;
            Double _dbl_FloatValue = 0; 
            // Stopping sends the start code with integer 0.
            return Transmit(param_i16_Address, (Int16)EBTransmitFunktion.TransmitCode_LoggerStart, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
        }

        /// <summary>
        /// Die Funktion, um den Logger-Status dieses Loggergeräts abzufragen.
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <returns></returns>
        public static LoggerState LoggerState(Int16 param_i16_Address)
        {
            Int32 _i32_IntegerValue = 0;
            Int16 _i16_Priority = 0;
            Double _dbl_FloatValue = 0;
            Int16 _i16_Result = Transmit(param_i16_Address, (Int16)EBTransmitFunktion.TransmitCode_LoggerStateRequest, ref _i16_Priority, ref _dbl_FloatValue, ref _i32_IntegerValue);
            // Zero and negative results both decode the integer as a state. Only a positive result
            // gives Unset.
            if (_i16_Result <= 0)
            {
                return (LoggerState)_i32_IntegerValue;
            }
            else
            {
                return EASYBUSCommands.LoggerState.Unset;
            }
        }
        /// <summary>
        ///  Die Funktion soll bei der erweiterten Sytemini mithelfen und zur Vereinfachung der Funktion verhelfen.
        ///  Innerhalb der Funktion wird davon ausgegangen, das die Adresse im Parameter bereits vorskizziert ist. Und wird
        ///  verwendet, um die neue Adresse für das auf dem Bus von der DLL gefundene Modul.
        /// </summary>
        /// <param name="ref_i16_Address"></param>
        /// <param name="out_i32_IDNumber"></param>
        /// <returns></returns>
        public static Int16 SearchIDAndAssignAddress(ref Int16 ref_i16_Address, out Int32 out_i32_IDNumber)
        {
            // ReadID takes the address value as an index into the driver's found-module list.
            out_i32_IDNumber = ReadID(ref_i16_Address);
            // Only indices up to 238 get an address, because the incremented address must stay at
            // 239 or below. Anything above returns -47.
            if (ref_i16_Address <= 238)
            {
                ref_i16_Address += 0x1;
                // For the same ID class that GetAddress sends to 4092, the address is moved into
                // the high byte with 252 in the low byte. For example, 5 becomes (5 << 8) + 252 =
                // 1532.
                if ((out_i32_IDNumber & 267386880) == 92274688)
                {
                    if (ref_i16_Address < 508)
                    {
                        ref_i16_Address = (Int16)((ref_i16_Address << 8) + 252);
                    }
                }                
                Int16 _i16_Result = SetAddress(out_i32_IDNumber, ref_i16_Address);

                // Zero counts as failure here, because SetAddress returns the assigned address on
                // success and that is never 0 in this path.
                if (_i16_Result <= 0)
                {
                    string[] _strings = { ref_i16_Address.ToString(), Conversions.GetIDNumberAsString(out_i32_IDNumber) };
                    ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.SystemNichtKorrektKonnteAdresseNichtZuweisen, _strings);
                    return -47;
                }
                else
                {
                    // Reset so the module takes the new address, then read the ID back to confirm
                    // it answers there. Only results from -1 to -511 count as failure.
                    _i16_Result = ModulReset(ref_i16_Address);
                    Int32 _module_testArten = GetIDNumber(ref_i16_Address);
                    if ((_module_testArten < 0) && (_module_testArten > (-512)))
                    {
                        string[] _strings = { ref_i16_Address.ToString(), Conversions.GetIDNumberAsString(out_i32_IDNumber) };
                        ErrorReport.ShowMessageBox(ErrorReport.ProgrammErrors.SystemNichtKorrektKonnteIDNummerNichtZurücklesen, _strings);
                        return -47;
                    }
                    else
                    {
                        return ref_i16_Address;
                    }
                }
            }
            else
            {
                return -47;
            }
        }

        /// <summary>
        ///  Die komfort-Funktion, die zu dieser Modul-Busadresse die Dezimalpunkposition liestf
        /// </summary>
        /// <param name="param_i16_Address"></param>
        /// <param name="out_i16_DecimalPointPosition"></param>
        /// <returns></returns>
        public static Int16 GetMeasurmentDecimalPointPosition(Int16 param_i16_Address, out Int16 out_i16_DecimalPointPosition)
        {
            Functions.Priority = 0;
            Functions.Integer = 0;
            Functions.Float = (Double)0;
            // The Transmit result goes through the ErrorCode setter, so a negative result is
            // reported a second time.
            Functions.ErrorCode = Functions.Transmit(param_i16_Address, (Int16)EBTransmitFunktion.TransmitCode_DezimalPunktPositionEinesMesswertstrings, ref Priority, ref Float, ref Integer);
            out_i16_DecimalPointPosition = (Int16)Functions.Integer;
            return Functions.ErrorCode;
        }


        public enum ErrorMessages : int
        {
            OK = 0,
            ComPortCouldNotBeOpened = -3,
            EB2000AndEB3000Detected = -2000
        }

        /// <summary>
        /// Die Funktion, die feststellt, ob der Endmodulbus in Header gültig ist. Und im Bus eine Node oder ein Master mit der Adresse FF liegen.
        /// </summary>
        /// <param name="param_i16_ComPortNumber"></param>
        /// <param name="param_ecs_Language"></param>
        /// <param name="Message"></param>
        /// <returns></returns>
        public static Boolean IsBusValid(Int16 param_i16_ComPortNumber, Sprache param_ecs_Language, out Functions.ErrorMessages Message)
        {
            Message = 0;
            try
            {
                // The port is opened at 4800 baud with converter type 0. -2 leads to one close and
                // reopen, and only a positive result counts as open.
                Functions.ErrorCode = Functions.OpenCom(param_i16_ComPortNumber, 4800, 0);
                if (Functions.ErrorCode == -2)
                {
                    Functions.ErrorCode = Functions.CloseCom(param_i16_ComPortNumber);
                    Functions.ErrorCode = Functions.OpenCom(param_i16_ComPortNumber, 4800, 0);
                }
                if (Functions.ErrorCode > 0)
                {
                    BusMaster _BusMaster;
                    Functions.ErrorCode = Functions.SearchEasyBusMaster(out _BusMaster);
                    // With this converter type, a node query at 4092 is sent. Any non-negative
                    // answer means both master generations are on the bus, which is reported as
                    // invalid.
                    if ((_BusMaster != null) && (_BusMaster.ConverterType == Pegelwandler.RS232PegelwandlerV24_TTL))
                    {
                        Functions.Integer = -1;
                        Functions.Float = 0;
                        // Integer is preset to -1, so an unchanged value reads as "no node
                        // answered".
                        Functions.ErrorCode = Functions.Transmit(4092, (Int16)EBTransmitFunktion.Transmitcode_busy, ref Functions.Priority, ref Functions.Float, ref Functions.Integer);
                        CloseCom(param_i16_ComPortNumber);
                        if (Functions.ErrorCode >= 0)
                        {
                            if (Functions.Integer >= 0)
                            {
                                Message = ErrorMessages.EB2000AndEB3000Detected;
                                return false;
                            }
                        }
                    }
                    CloseCom(param_i16_ComPortNumber);
                    return true;
                }

                // Every non-positive open result ends up here, including errors from the retry.
                Message = ErrorMessages.ComPortCouldNotBeOpened;
                return false;
            }
            catch
            {
                // Exceptions return false and leave Message as 0.
                return false;

            }
        }
        #endregion
    }

}
