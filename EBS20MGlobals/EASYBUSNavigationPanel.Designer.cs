using System;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Resources;
using XML_Helper;
using System.Xml;
using NeedfulThings;
using EASYBUSFunctions;
using EASYBUSCommands;
using ErrorLogging;
using System.Runtime.Serialization;
using TreeViewSaver = XML_Helper.XML_Helper_Functions.TreeViewSaver;

namespace EBS20MGlobals
{
  [Serializable()]
    public static class EASYBUSNavigationPanel
    {
        #region Public fields

        // Die Zeit, um wie viel die Messwerte der einzelnen Aufzeichnungen abweichen dürfen
        // bei der Berechnung der Aufzeichnungsliste
        public static int TimeDeviation = 25;

        #endregion


        #region Public methods

        public static string BuildUniqueNodeName(string param_str_ComPortNameAndNumber, BusType param_bt_BusType, Int64 param_i64_ModuleIDNumber)
        {
           
            switch (param_bt_BusType)
            {
                case BusType.GMH:
                    {
                        throw new System.Exception("GHM modules needs an address for getting an unique name string!");
                    }
                default:
                    {
                        return BuildUniqueNodeName(param_str_ComPortNameAndNumber, param_bt_BusType, param_i64_ModuleIDNumber, -1);
                    }
            }
        }
        public static string BuildUniqueNodeName(string param_str_ComPortNameAndNumber, BusType param_bt_BusType, Int64 param_i64_ModuleIDNumber, Int16 param_i16_ModuleAddress)
        {
            string str_RetVal = "";
            switch (param_bt_BusType)
            {
                case BusType.GMH:
                    {
                        str_RetVal = param_str_ComPortNameAndNumber + "_Address" + param_i16_ModuleAddress.ToString() + "_" + param_i64_ModuleIDNumber.ToString();
                        break;
                    }
                case BusType.Modbus:
                    {
                        str_RetVal = "";
                        break;
                    }
                case BusType.RF1:
                    {
                        str_RetVal = param_str_ComPortNameAndNumber + "_Address" + param_i16_ModuleAddress.ToString() +"_"+ param_i64_ModuleIDNumber.ToString();
                        break;
                    }
                default:
                    {
                        str_RetVal = param_str_ComPortNameAndNumber + "_" + param_i64_ModuleIDNumber.ToString();
                        break;
                    }
            }
            return str_RetVal;
        }
        #endregion

        /// <summary>
        /// Klasse für den TreeViewNode, node.Tag als cl_Tag
        /// Enthält alle für den Node nötigen Konstanten und Variablen
        /// </summary>
        [Serializable()]
        public class cl_Tag
        {
            public cl_ToolTipText ToolTip = new cl_ToolTipText();
            public cl_MenuSettings MenuSettings = new cl_MenuSettings();
            public cl_ModuleProperties ModuleProperties = new cl_ModuleProperties();

            public cl_Tag()
            {
                ToolTip = new cl_ToolTipText();
                MenuSettings = new cl_MenuSettings();
                ModuleProperties = new cl_ModuleProperties();
                ModuleProperties.evh_MesauringWasStopped += new EventHandler(ModuleProperties_evh_MesauringWasStopped);
                ModuleProperties.evh_MeasuringHasToBePerformed += new EventHandler(ModuleProperties_evh_MeasuringHasToBePerformed);
            }
#region CSpezialisedEvents/Spezialisierte Events

            public event EventHandler evh_MeasuringHasToBePerformed;
            public event EventHandler evh_MesauringWasStopped;
            void ModuleProperties_evh_MeasuringHasToBePerformed(object sender, EventArgs e)
            {
                Globals.RaiseEvent(evh_MeasuringHasToBePerformed, this);
            }
            void ModuleProperties_evh_MesauringWasStopped(object sender, EventArgs e)
            {
                Globals.RaiseEvent(evh_MesauringWasStopped, this);
            }
          
      
#endregion

            public static cl_Tag FromXMLText(XmlNode param_XMLNode)
            {
                cl_Tag Tag = new cl_Tag();

                //  tag = pas_NodeTag besorgen und Eigenschaften eintragen
                try
                {
                    //  Bustyp einfügen
                    if ((string)param_XMLNode.SelectSingleNode("BusType").InnerXml == "GMH")
                    {
                        Tag.ModuleProperties.BusType = BusType.GMH;
                    }
                    else if ((string)param_XMLNode.SelectSingleNode("BusType").InnerXml == "Modbus")
                    {
                        Tag.ModuleProperties.BusType = BusType.Modbus;
                    }
                    else if ((string)param_XMLNode.SelectSingleNode("BusType").InnerXml == "RF1")
                    {
                        Tag.ModuleProperties.BusType = BusType.RF1;
                    }
                    else
                    {
                        Tag.ModuleProperties.BusType = BusType.EASYbus;
                    }
                    //  Node-Tag MODUL-Eigenschaften
                    Tag.ModuleProperties.Address = Convert.ToInt16(param_XMLNode.SelectSingleNode("Address").InnerXml);
                    Tag.ModuleProperties.IDNumber = Convert.ToInt64(param_XMLNode.SelectSingleNode("_i64_ModuleIDNumber").InnerXml.ToString());
                    Tag.ModuleProperties.VersionNumber = Convert.ToInt16(param_XMLNode.SelectSingleNode("_i16_VersionNumber").InnerXml);
                    Tag.ModuleProperties.ModuleName = Convert.ToString(param_XMLNode.SelectSingleNode("_str_ModuleName").InnerText);
                    Tag.ModuleProperties.ChannelNumber = Convert.ToInt16(param_XMLNode.SelectSingleNode("_i16_ChannelNumber").InnerXml);
                    Tag.ModuleProperties.ChannelCount = Convert.ToInt16(param_XMLNode.SelectSingleNode("_i16_ChannelCount").InnerXml);
                    Tag.ModuleProperties.RisingIDNumbers = Convert.ToBoolean(param_XMLNode.SelectSingleNode("_b_RisingIDNumbers").InnerXml);
                    Tag.ModuleProperties.StatusCode = Convert.ToInt16(param_XMLNode.SelectSingleNode("_i16_StatusCode").InnerXml);
                    Tag.ModuleProperties.ErrorCode = Convert.ToInt16(param_XMLNode.SelectSingleNode("_i16_ErrorCode").InnerXml);
                    Tag.ModuleProperties.FloatValue = Convert.ToDouble(param_XMLNode.SelectSingleNode("_dbl_FloatValue").InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                    Tag.ModuleProperties.MaxAlarm = Convert.ToDouble(param_XMLNode.SelectSingleNode("_dbl_MaxAlarm").InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                    Tag.ModuleProperties.MinAlarm = Convert.ToDouble(param_XMLNode.SelectSingleNode("_dbl_MinAlarm").InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                    Tag.ModuleProperties.AlarmDelay = Convert.ToInt16(param_XMLNode.SelectSingleNode("_i16_AlarmDelay").InnerXml);
                    // Portname ist für GHM und EASYBus fix COM
                    if ((Tag.ModuleProperties.BusType != BusType.EASYbus) && (Tag.ModuleProperties.BusType != BusType.GMH))
                    {
                        Tag.ModuleProperties.PortName = Convert.ToString(param_XMLNode.SelectSingleNode("_str_PortName").InnerXml);
                    }
                    Tag.ModuleProperties.PortNumber = Convert.ToInt16(param_XMLNode.SelectSingleNode("_str_PortNumber").InnerXml);
                    Tag.ModuleProperties.ModuleIndexInDatabase = Convert.ToInt64(param_XMLNode.SelectSingleNode("_i64_ModuleIndexInDatabase").InnerXml);
                    Tag.ModuleProperties.AufzeichnungsIndexInDatabase = Convert.ToInt64(param_XMLNode.SelectSingleNode("_i64_AufzeichnungsIndexInDatabase").InnerXml);
                    Tag.ModuleProperties._Offset = Convert.ToDouble(param_XMLNode.SelectSingleNode("_dbl_Offset").InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                    Tag.ModuleProperties._Scale = Convert.ToDouble(param_XMLNode.SelectSingleNode("_dbl_Scale").InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                    Tag.ModuleProperties.MinRange = Convert.ToDouble(param_XMLNode.SelectSingleNode("_dbl_MinRange").InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                    Tag.ModuleProperties.MaxRange = Convert.ToDouble(param_XMLNode.SelectSingleNode("_dbl_MaxRange").InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                    Tag.ModuleProperties.GeräteMessEinheit = Convert.ToInt16(param_XMLNode.SelectSingleNode("_i16_DeviceUnit").InnerXml);
                    Tag.ModuleProperties.GeräteMessArt = Convert.ToInt16(param_XMLNode.SelectSingleNode("_i16_DeviceKindOfMeasure").InnerXml);
                    Tag.ModuleProperties.MinDisplayRange = Convert.ToDouble(param_XMLNode.SelectSingleNode("_dbl_DisplayMinRange").InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                    Tag.ModuleProperties.MaxDisplayRange = Convert.ToDouble(param_XMLNode.SelectSingleNode("_dbl_DisplayMaxRange").InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                    Tag.ModuleProperties.AnzeigeDecimalPointPosition = Convert.ToInt16(param_XMLNode.SelectSingleNode("_i16_DisplayDecimalPointPosition").InnerXml);
                    Tag.ModuleProperties.AnzeigeMessEinheit = Convert.ToInt16(param_XMLNode.SelectSingleNode("_i16_DisplayUnit").InnerXml);
                    Tag.ModuleProperties.AnzeigeMessArt = Convert.ToInt16(param_XMLNode.SelectSingleNode("_i16_DisplayKindOfMeasure").InnerXml);
                    Tag.ModuleProperties.UseModuleInRecording = Convert.ToBoolean(param_XMLNode.SelectSingleNode("priv_IncludeInRecord").InnerXml);
                    Tag.ModuleProperties.CycleTime = Convert.ToDouble(param_XMLNode.SelectSingleNode("priv_CycleTime").InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    StackTrace ST = new StackTrace(true);
                    string Message = "Function, StoragePathAndFileName: " + ST.GetFrame(0).GetMethod().ToString() + "in File: " + ST.GetFrame(0).GetFileName() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
                    EventLogging.WriteEventLog(Message + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
                    Message += " failed...\n" + System.Reflection.Assembly.GetExecutingAssembly().FullName.ToString();
                    throw new Exception(Message, ex);
                }
                return Tag;
            }

            [Serializable]
            public class cl_ToolTipText
            {
                public string Name;
                public object[] Content;
                public cl_ToolTipText()
                {
                    Name = "";
                    Content = new object[1];
                }
            }
            [Serializable]
            public class cl_MenuSettings
            {
                public string Name;
                public object[] Content;
                public cl_MenuSettings()
                {
                    Name = "";
                    Content = new object[1];
                }
            }
            [Serializable]
            public class cl_ModuleProperties:ISerializable
            {

                #region Variablen/Variables
                //  Variablen

                //  IDNummer ist gleich Hardware-und Versionsnummer des Moduls
                Int64 _i64_ModuleIDNumber = -1;
                bool _b_RisingIDNumbers;
                string _str_ModuleType = "";
                Int16 _i16_ModuleAddress = -1;
                Int16 _i16_VersionNumber = -1;
                string _str_ModuleName = "";
                Int16 _i16_ChannelNumber = -1;
                Int16 _i16_ChannelCount = -1;
                Int16 _i16_StatusCode;
                Int16 _i16_ErrorCode;
                double _dbl_FloatValue;
                public EASYBUSFunctions.ParsedTransmitFunctions.cl_sub_Result ResultOfTransmit;
                double _dbl_MaxAlarm = -999999.999999;
                double _dbl_MinAlarm = -999999.999999;
                Int16 _i16_AlarmDelay = -1;
                string _str_PortName = "";
                Int16 _i16_PortNumber = -1;

                public EASYBUSFunctions.ParsedTransmitFunctions.MinAlarmGrenze MinAlarmGrenze;
                public EASYBUSFunctions.ParsedTransmitFunctions.MaxAlarmGrenze MaxAlarmGrenze;
                public EASYBUSFunctions.ParsedTransmitFunctions.Offset Offset;
                public EASYBUSFunctions.ParsedTransmitFunctions.DisplayDecimalPointPosition DisplayDecimalPointPosition;
                public EASYBUSFunctions.ParsedTransmitFunctions.MinAnzeigeBereichsGrenze MinAnzeigeBereichsGrenze;
                public EASYBUSFunctions.ParsedTransmitFunctions.MaxAnzeigeBereichsGrenze MaxAnzeigeBereichsGrenze;

                private double priv_CycleTime;
                private double priv_TimeToQuery;
                private DateTime priv_dt_LastQueryTime;
                private bool priv_IncludeInRecord;
                bool priv_CycleTimeComplied = true;
                private double priv_dbl_OverrunTime  ;
                Int64 _i64_ModuleIndexInDatabase = -1;
                Int64 _i64_AufzeichnungsIndexInDatabase = -1;
                private Int16 priv_ShowMDIWindow;

                double _dbl_Offset = -999999.999999;
                double _dbl_Scale = -999999.999999;
                double _dbl_MinRange = -999999.999999;
                double _dbl_MaxRange = -999999.999999;
                Int16 _i16_DeviceUnit = -22222;
                Int16 _i16_DeviceKindOfMeasure = -22222;
                double _dbl_DisplayMinRange = -999999.999999;
                double _dbl_DisplayMaxRange = -999999.999999;
                Int16 _i16_DisplayDecimalPointPosition = -1;
                Int16 _i16_DisplayUnit = -22222;
                Int16 _i16_DisplayKindOfMeasure = -22222;
                double dblOverRun;
                public TimeSpan Period ;
                public string Name = "";
                public EASYBUSCommands.BusType BusType = EASYBUSCommands.BusType.EASYbus;

                public event EventHandler evh_LastMeasuringChanged;
                public event EventHandler evh_MeasuringHasToBePerformed;
                public event EventHandler evh_MesauringWasStopped;

                #endregion

                private DateTime priv_dt_LastTimeOfValue;
                public double Last_dbl_MeasuringValue = 0;
                public int Last_i32_SystemStatus = 0;
                public int Last_i32_ErrorCode = 0;

                public cl_ModuleProperties()
                {
                    BusType = EASYBUSCommands.BusType.EASYbus;
                    Name = "Modul";
                    CycleTime = 2500;
                    UseModuleInRecording = false;
                    Last_dt_TimeOfValue = new DateTime(1, 1, 1, 1, 1, 1);
                    Last_dbl_MeasuringValue = 0;
                    Last_i32_SystemStatus = 0;
                    Last_i32_ErrorCode = 0;
                }
              
                #region Parametereigenschaften für Module/MODULE-Parameter-properties

                public Int16 StatusCode
                {
                    get
                    {
                        return _i16_StatusCode;
                    }
                    set { _i16_StatusCode = value; }
                }
                public Int16 ErrorCode
                {
                    get
                    {
                        return _i16_ErrorCode;
                    }
                    set { _i16_ErrorCode = value; }
                }
                public double FloatValue
                {
                    get
                    {
                        return _dbl_FloatValue;
                    }
                    set { _dbl_FloatValue = value; }
                }
                public string LastMeasuringValue(Sprache param_Sprache)
                {
                    if (_i16_ErrorCode < 0)
                    {
                        return EASYBUSFunctions.Functions.GetErrorMessage(_i16_ErrorCode, _dbl_FloatValue, (Int16)param_Sprache);
                    }
                    else
                    {
                        return EASYBUSFunctions.Conversions.GetMeasuringValueAsString(_dbl_FloatValue, _i16_DisplayDecimalPointPosition);
                    }
                }

                public string ModuleName
                {
                    get
                    {
                        string str_RetVal = "";
                        switch (this.BusType)
                        {
                            case BusType.RF1:
                                {
                                    str_RetVal = "RF1" + " - " + EASYBUSFunctions.Conversions.GetIDNumberAsString((int)_i64_ModuleIDNumber);
                                    break;
                                }
                            case BusType.Modbus:
                            case BusType.GMH:
                                {
                                    break;
                                }
                            default:
                                {
                                    str_RetVal = _str_ModuleName;
                                    break;
                                }
                        }
                        return str_RetVal;
                    }
                    set
                    {
                        _str_ModuleName = value;
                    }
                }
                public string ModuleType
                {
                    get
                    {
                        string str_RetVal = null;
                        switch (this.BusType)
                        {
                            case BusType.RF1:
                                {
                                    return "Welvetor RF1";
                                }
                            case BusType.Modbus:
                                {
                                    break;
                                }
                            default:
                                {
                                    EASYBUSFunctions.Functions.GetType((int)_i64_ModuleIDNumber, out str_RetVal);
                                    if (str_RetVal == "?")
                                        str_RetVal = "Unknown Module";
                                    break;
                                }
                        }
                        return str_RetVal;
                    }
                    set
                    {
                        switch (this.BusType)
                        {
                            case BusType.EASYbus:
                            case BusType.GMH:
                                {
                                    throw new System.Exception("Type is defined from IDNumber for GMH and EASYBus devices");
                                }
                            default:
                                {
                                    _str_ModuleType = value;
                                    break;
                                }
                        }
                    }
                }
                public Int16 Address
                {
                    get
                    {
                        Int16 i16_RetVal = 0;
                        switch (this.BusType)
                        {
                            case BusType.Modbus:
                                {
                                    break;
                                }
                            default:
                                {
                                    i16_RetVal = _i16_ModuleAddress;
                                    break;
                                }
                        }
                        return i16_RetVal;
                    }
                    set
                    {
                        _i16_ModuleAddress = value;
                        if ((_i16_VersionNumber > 0) &&
                            (_i16_ModuleAddress > 0) &&
                            (_i64_ModuleIDNumber > 0))
                        {
                            BuildModuleFunctions();
                        }

                    }
                }
                public Int64 IDNumber
                {
                    get
                    {
                        Int64 i64_RetVal = 0;
                        switch (this.BusType)
                        {
                            case BusType.Modbus:
                                {
                                    break;
                                }
                            default:
                                {
                                    i64_RetVal = _i64_ModuleIDNumber;
                                    break;
                                }
                        }
                        return i64_RetVal;
                    }
                    set
                    {
                        _i64_ModuleIDNumber = value;
                        if ((_i16_VersionNumber > 0) &&
                            (_i16_ModuleAddress > 0) &&
                            (_i64_ModuleIDNumber > 0))
                        {
                            BuildModuleFunctions();
                        }
                    }
                }
                public Int16 VersionNumber
                {
                    get
                    {
                        return _i16_VersionNumber;
                    }
                    set
                    {
                        _i16_VersionNumber = value;
                        if ((_i16_VersionNumber > 0) &&
                            (_i16_ModuleAddress > 0) &&
                            (_i64_ModuleIDNumber > 0))
                        {
                            BuildModuleFunctions();
                        }
                    }
                }
                public Int16 ChannelCount
                {
                    get
                    {
                        return _i16_ChannelCount;
                    }
                   set
                    {
                        _i16_ChannelCount = value;
                    }
                }
                public bool RisingIDNumbers
                {
                    get
                    {
                        return _b_RisingIDNumbers;
                    }
                    set
                    {
                        _b_RisingIDNumbers=value;
                    }
                }
                public string PortName
                {
                    get
                    {
                        string str_RetVal = null;
                        switch (this.BusType)
                        {
                            case BusType.Modbus:
                                {
                                    break;
                                }
                            default:
                                {
                                    str_RetVal = "COM";
                                    break;
                                }
                        }
                        return str_RetVal;
                    }
                    set
                    {
                        switch (this.BusType)
                        {
                            case BusType.EASYbus:
                            case BusType.GMH:
                                {
                                    throw new System.Exception("Portname is fixed to COM for GMH and EASYBus devices");
                                }
                            default:
                                {
                                    _str_PortName = value;
                                    break;
                                }
                        }
                    }
                }
                public Int16 PortNumber
                {
                    get
                    {
                        Int16 i16_RetVal = 0;
                        switch (this.BusType)
                        {
                            case BusType.Modbus:
                                {
                                    break;
                                }
                            default:
                                {
                                    i16_RetVal = _i16_PortNumber;
                                    break;
                                }
                        }
                        return i16_RetVal;
                    }
                    set
                    {
                        _i16_PortNumber = value;
                    }
                }
                public Int16 ChannelNumber
                {
                    get
                    {
                        Int16 i16_RetVal = 0;
                        switch (this.BusType)
                        {
                            case BusType.RF1:
                                {
                                    // 24.03.2010, ChannelNumber auf Adresse des Modules
                                    if (_i16_ChannelCount > 0)
                                    {
                                        i16_RetVal = _i16_ModuleAddress;
                                    }
                                    else
                                    {
                                        // Systemmodule haben -1 als Wert
                                        i16_RetVal = _i16_ModuleAddress;
                                    }
                                    break;
                                }
                            case BusType.Modbus :
                                {
                                    break;
                                }
                            default:
                                {
                                    i16_RetVal = _i16_ChannelNumber;
                                    break;
                                }
                        }
                        return i16_RetVal;
                    }
                    set
                    {
                        _i16_ChannelNumber = value;
                    }
                }
                public double MaxAlarm
                {
                    get
                    {
                        return _dbl_MaxAlarm;
                    }
                    set
                    {
                        _dbl_MaxAlarm = value;
                    }
                }
                public double MinAlarm
                {
                    get
                    {
                        return _dbl_MinAlarm;
                    }
                    set
                    {
                        _dbl_MinAlarm = value;
                    }
                }
                public Int16 AlarmDelay
                {
                    get
                    {
                        return _i16_AlarmDelay;
                    }
                    set
                    {
                        _i16_AlarmDelay = value;
                    }
                }
                public Int16 GeräteMessArt
                {
                    get
                    {
                        return _i16_DeviceKindOfMeasure;
                    }
                    set
                    {
                        _i16_DeviceKindOfMeasure = value;
                    }
                }
                public Int16 GeräteMessEinheit
                {
                    get
                    {
                        return _i16_DeviceUnit;
                    }
                    set
                    {
                        _i16_DeviceUnit = value;
                    }
                }
                public double MinRange
                {
                    get
                    {
                        return _dbl_MinRange;
                    }
                    set
                    {
                        _dbl_MinRange = value;
                    }
                }
                public double MaxRange
                {
                    get
                    {
                        return _dbl_MaxRange;
                    }
                    set
                    {
                        _dbl_MaxRange = value;
                    }
                }
                public Int16 AnzeigeDecimalPointPosition
                {
                    get
                    {
                        return _i16_DisplayDecimalPointPosition;
                    }
                    set
                    {
                        _i16_DisplayDecimalPointPosition = value;
                    }
                }
                public Int16 AnzeigeMessArt
                {
                    get
                    {
                        return _i16_DisplayKindOfMeasure;
                    }
                    set
                    {
                        _i16_DisplayKindOfMeasure = value;
                    }
                }
                public Int16 AnzeigeMessEinheit
                {
                    get
                    {
                        return _i16_DisplayUnit;
                    }
                    set
                    {
                        _i16_DisplayUnit = value;
                    }
                }
                public double MinDisplayRange
                {
                    get
                    {
                        return _dbl_DisplayMinRange;
                    }
                    set
                    {
                        _dbl_DisplayMinRange = value;
                    }
                }
                public double MaxDisplayRange
                {
                    get
                    {
                        return _dbl_DisplayMaxRange;
                    }
                    set
                    {
                        _dbl_DisplayMaxRange = value;
                    }
                }
                public double _Offset
                {
                    get
                    {
                        return _dbl_Offset;
                    }
                    set
                    {
                        _dbl_Offset = value;
                    }
                }
                public double _Scale
                {
                    get
                    {
                        return _dbl_Scale;
                    }
                    set
                    {
                        _dbl_Scale = value;
                    }
                }
                public string ActualModuleDateTimeFormat
                {
                    get
                    {
                        string strPattern = SystemInfo.GetDateTimeFormat;
                        try
                        {
                            double dbl_rem = 0;
                            dbl_rem = CycleTime % 1000;

                            if (dbl_rem != 0)
                            {
                                // Rest > 500 milliseconds-> nur 1/10 Milliseconds als Rest
                                //
                                if (dbl_rem >= 500)
                                {
                                    strPattern = SystemInfo.GetDateTimeFormat.Replace(".ffff", ".f");
                                }
                                if (dbl_rem < 500)
                                {
                                    // Rest < 100 Millisekunden -> Rest zweistellig anzeigen
                                    if (dbl_rem < 100)
                                    {
                                        strPattern = SystemInfo.GetDateTimeFormat.Replace(".ffff", ".ff");
                                        if (dbl_rem < 10)
                                        {
                                            strPattern = SystemInfo.GetDateTimeFormat.Replace(".ffff", ".fff");
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // modulo 60
                                dbl_rem = Convert.ToInt64(CycleTime/1000);
                                strPattern = SystemInfo.GetDateTimeFormat.Replace(".ffff", "");
                                dbl_rem = dbl_rem % 60;
                                if (dbl_rem == 0)
                                {
                                    strPattern = SystemInfo.GetDateTimeFormat.Replace(":ss.ffff", "");
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {

                            StackTrace ST = new StackTrace(true);
                            string strMessage ="Function, StoragePathAndFileName: " + ST.GetFrame(0).GetMethod().ToString() + "in File: " + ST.GetFrame(0).GetFileName() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
                            EventLogging.WriteEventLog(strMessage + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
                        }
                        return strPattern;
                    }
                }
             #endregion

                public bool QueryMeThisTime(DateTime indtCurrentTimeStamp)
                {
                        bool b_RetVal = false;
                    try
                    {
                        
                      
                        b_RetVal = true;

                        TimeSpan dtMinCycleTime = new TimeSpan((long)(TimeSpan.TicksPerMillisecond * CycleTime * 0.75));
                        TimeSpan dtActualCycleTime = indtCurrentTimeStamp - priv_dt_LastQueryTime;
                        if (dtActualCycleTime < dtMinCycleTime)
                        {
                            b_RetVal = false;
                        }

                        // 24.03.10, MaximunZeit auf CycleTime-25% + 25% = 1,25
                        dtMinCycleTime = new TimeSpan((long)(TimeSpan.TicksPerMillisecond * CycleTime * 1.25));
                        if (dtActualCycleTime > dtMinCycleTime)
                        {
                            TimeSpan dtOverruntime;
                            dblOverRun = 0;
                            dtOverruntime = dtActualCycleTime.Subtract(dtMinCycleTime);
                            dblOverRun = dtOverruntime.TotalMilliseconds;
                            priv_CycleTimeComplied = false;
                        }
                    }
                    catch
                    { }
                    return b_RetVal;

                }
                public bool CycleTimeComplied
                {
                    get
                    {
                        bool b_RetVal = false;
                        b_RetVal = priv_CycleTimeComplied;
                        priv_CycleTimeComplied = true;
                        return b_RetVal;
                    }
                }
                public bool UseModuleInRecording
                {
                    get
                    {
                        return priv_IncludeInRecord;
                    }
                    set
                    {
                        priv_IncludeInRecord = value;
                        if (priv_IncludeInRecord)
                        {

                            // 28.04.2013, DateTime.Now auf DateTime.UtcNow umgestellt
                             // 02.04.2014 Messzeitunterschiede auf 500 Millisekunden umgestellt-> alle Module in einer Spalte nach dem Start der Messung
                             //
                            DateTime tempTime = NeedfulThings.Conversions.Make500MilliSecondsInterval(DateTime.UtcNow);
                            ResetQueryTime(tempTime);
                        }
                        else
                        {
                            Globals.RaiseEvent(evh_MesauringWasStopped, this);
                        }
                    }
                }

                public double CycleTime
                {
                    get
                    {
                        return priv_CycleTime;
                    }
                    set
                    {
                        priv_CycleTime = value;
                        DateTime tempTime = NeedfulThings.Conversions.Make500MilliSecondsInterval(DateTime.UtcNow);
                        ResetQueryTime(tempTime);
                    }
                }
                private double Deviation
                {
                    get
                    {
                        double dbl_RetVal = 0;
                        dbl_RetVal = 20 * priv_CycleTime / 100;
                        if (dbl_RetVal <= 0)
                        {
                            dbl_RetVal = 50;
                        }
                        return dbl_RetVal;
                    }
                }
                private double DeviationForCycleTime
                {
                    get
                    {

                        double dbl_RetVal = 0;
                        dbl_RetVal = 5 * priv_CycleTime / 100;
                        if (dbl_RetVal <= 0)
                        {
                            dbl_RetVal = 50;
                        }
                        return dbl_RetVal;
                    }
                }
                public DateTime LastQueryTime
                {
                    get
                    {
                        return priv_dt_LastQueryTime;
                    }
                }
                public double TimeToQuery
                {
                    get
                    {
                        double d_RetVal;
                        if (priv_IncludeInRecord == true)
                        {
                            d_RetVal = priv_TimeToQuery;
                        }
                        else
                        {
                            d_RetVal = 9999;
                        }
                        return d_RetVal;
                    }
                }
                public void UpdateQueryTime(double param_dbl_MinimalQueryTime)
                {
                    double dbl_Differenz;
      
                    if (priv_IncludeInRecord == true)
                    {
                        lock (this) { priv_TimeToQuery -= param_dbl_MinimalQueryTime; }
                        if (param_dbl_MinimalQueryTime - CycleTime > 0)
                        {
                            // 09.11.2006 bisher nur +Deviation gearbeitet
                            // Einsetzdauer mal auf 20% der CycleTime setzen
                            dbl_Differenz = (CycleTime + Deviation) - param_dbl_MinimalQueryTime;
                            if (dbl_Differenz < 0)
                            {
                                // Cycletime verletzt-> Overrun eintragen
                                priv_CycleTimeComplied = false;
                                priv_dbl_OverrunTime = (param_dbl_MinimalQueryTime - CycleTime);
                            }
                        }
                    }
                }
                public double OverrunTime
                {
                    get
                    {
                        // 22.01.2011, muss so sein, falls Modul auf Aufzeichnug stellt (wie im simulierten Modus zum Testen)
                        // while das System noch im Messmode.. steht
                        priv_dbl_OverrunTime = 0;
                        return dblOverRun;
                    }
                }
                public void ResetQueryTime(DateTime indtCurrentTimeStamp)
                {
                    priv_TimeToQuery = CycleTime;
                    priv_dt_LastQueryTime = indtCurrentTimeStamp;
                }

                public Int64 ModuleIndexInDatabase
                {
                    get
                    {
                        return _i64_ModuleIndexInDatabase;
                    }
                    set
                    {
                        _i64_ModuleIndexInDatabase = value;
                    }
                }
                public Int64 AufzeichnungsIndexInDatabase
                {
                    get
                    {
                        return _i64_AufzeichnungsIndexInDatabase;
                    }
                    set
                    {
                        _i64_AufzeichnungsIndexInDatabase = value;
                    }
                }
                public string SensorListHashCode
                {
                    get
                    {
                        string str_RetVal = null;
                        if (_i64_ModuleIDNumber != -1 && _i16_ModuleAddress != -1 &&
                            _i16_PortNumber != -1 && _i16_DisplayKindOfMeasure != -1 && _i16_DisplayUnit != -1)
                        {
                            str_RetVal = Globals.GetModuleHashCode(_i64_ModuleIDNumber, _i16_ModuleAddress, _i16_PortNumber, _i16_DisplayKindOfMeasure, _i16_DisplayUnit);
                        }
                        return str_RetVal;

                    }

                }
                public string RecordListHashCode(DateTime param_dt_StartZeit)
                {
                    string str_RetVal = null;
                    if (_i64_ModuleIndexInDatabase != -1 && _i64_ModuleIndexInDatabase != -1 &&
                        _i16_PortNumber != -1 && _i16_DisplayKindOfMeasure != -1 && _i16_DisplayUnit != -1)
                    {
                        // 31.10.2006 StartZeitpunkt der Aufzeichnung beim Parmeterupdate ins Hashwert-String mit einarbeiten
                        // damit die Aufzeichnungen, falls alle während einer Messung gleichzeitig gestartet werden
                        // unterschiedliche Hashwerte bekommen.
                        // param_dt_StartZeit (wird in GetMessRecordHashCode verarbeitet)
                        str_RetVal = Globals.GetRecordHashCode(_i64_ModuleIndexInDatabase, _i64_AufzeichnungsIndexInDatabase,
                            param_dt_StartZeit, _str_ModuleName, _i16_DisplayDecimalPointPosition, _dbl_MaxAlarm, _dbl_MinAlarm,
                            _i16_AlarmDelay, SensorListHashCode);
                    }


      
                    return str_RetVal;
                }
                public short ShowMDIWindow
                {
                    get
                    {
                        return priv_ShowMDIWindow;
                    }
                    set
                    {
                        priv_ShowMDIWindow = value;
                    }
                }
                public DateTime Last_dt_TimeOfValue
                {
                    get
                    {
                        return priv_dt_LastTimeOfValue;
                    }
                    set
                    {
                        priv_dt_LastTimeOfValue = value;
                        NeedfulThings.Functions.RaiseEvent(evh_LastMeasuringChanged, new object[] { this });
                    }
                }

                public string GetFullIdentification()
                {
                    string str_RetVal = "";
                    switch (this.BusType)
                    {
                        case BusType.Modbus:
                        case BusType.RF1:
                            {
                                break;
                            }
                        case BusType.GMH:
                            {
                                str_RetVal = ModuleType + " - " + EASYBUSFunctions.Conversions.GetIDNumberAsString((int)_i64_ModuleIDNumber);
                                str_RetVal = str_RetVal + " (" + Address.ToString() + ")";
                                break;
                            }
                        default:
                            {
                                str_RetVal = ModuleType + " - " + EASYBUSFunctions.Conversions.GetIDNumberAsString((int)_i64_ModuleIDNumber);
                                break;
                            }
                    }
                    return str_RetVal;
                }

                public string GetPortNameAndNumber()
                {
                    return PortName + PortNumber.ToString();
                }

                public bool TextForSaveFile(out XmlNode out_XMLNode)
                {
                    try
                    {
                        TreeViewSaver._XMLDoc = new XmlDocument();
                        string str_NodeName = "MODUL_" + GetFullIdentification().Replace(" ", "_").Replace("(", "_").Replace(")", "_");
                        XmlNode xmlRootNode = TreeViewSaver._XMLDoc.CreateElement(str_NodeName);
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("Address", this.Address));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("BusType", this.BusType));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i64_ModuleIDNumber", this.IDNumber));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i16_VersionNumber", this.VersionNumber));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_str_ModuleType", this.ModuleType));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_str_ModuleName", this.ModuleName));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i16_ChannelNumber", this.ChannelNumber));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i16_ChannelCount", this.ChannelCount));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_b_RisingIDNumbers", this.RisingIDNumbers));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i16_StatusCode", _i16_StatusCode));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i16_ErrorCode", _i16_ErrorCode));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_dbl_FloatValue", _dbl_FloatValue));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_dbl_MaxAlarm", _dbl_MaxAlarm));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_dbl_MinAlarm", _dbl_MinAlarm));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i16_AlarmDelay", this.AlarmDelay));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_str_PortName", this.PortName));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_str_PortNumber", this.PortNumber));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i64_ModuleIndexInDatabase", this.ModuleIndexInDatabase));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i64_AufzeichnungsIndexInDatabase", this.AufzeichnungsIndexInDatabase));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_dbl_Offset", _dbl_Offset));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_dbl_Scale", _dbl_Scale));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_dbl_MinRange", _dbl_MinRange));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_dbl_MaxRange", _dbl_MaxRange));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i16_DeviceUnit", _i16_DeviceUnit));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i16_DeviceKindOfMeasure", _i16_DeviceKindOfMeasure));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_dbl_DisplayMinRange", _dbl_DisplayMinRange));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_dbl_DisplayMaxRange", _dbl_DisplayMaxRange));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i16_DisplayDecimalPointPosition", _i16_DisplayDecimalPointPosition));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i16_DisplayUnit", _i16_DisplayUnit));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("_i16_DisplayKindOfMeasure", _i16_DisplayKindOfMeasure));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("priv_IncludeInRecord", priv_IncludeInRecord));
                        xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("priv_CycleTime", priv_CycleTime));
                        TreeViewSaver._XMLDoc.AppendChild(xmlRootNode);
                        out_XMLNode = xmlRootNode;
                    }
                    catch (System.Exception ex)
                    {
                        StackTrace ST = new StackTrace(true);
                        string Message = "Function: " + ST.GetFrame(0).GetMethod().ToString() +
                        "in File: " +
                        ST.GetFrame(0).GetFileName() +
                        " in Line: " +
                        ST.GetFrame(0).GetFileLineNumber().ToString();
                        EventLogging.WriteEventLog(Message + " failed...\n",
                            System.Reflection.Assembly.GetExecutingAssembly(),
                            ex,
                            System.Diagnostics.EventLogEntryType.Error);
                        out_XMLNode = null;
                    }
                    return false;
                }

                #region Serializeable
                private cl_ModuleProperties(SerializationInfo info, StreamingContext context)
                {
                    try
                    {
                        _i64_ModuleIDNumber = info.GetInt64("IDNumber");
                        _str_ModuleType = info.GetString("ModuleType");
                        _i16_ModuleAddress = info.GetInt16("ModuleAddress");
                        _i16_VersionNumber = info.GetInt16("VersionNumber");
                        _str_ModuleName = info.GetString("ModuleName");
                        _i16_ChannelNumber = info.GetInt16("ChannelNumber");
                        _i16_StatusCode = info.GetInt16("StatusCode");
                        _i16_ErrorCode = info.GetInt16("ErrorCode");
                        _dbl_FloatValue = info.GetDouble("FloatValue");
                        _i16_DisplayKindOfMeasure = info.GetInt16("MessArt");
                        _i16_DisplayUnit = info.GetInt16("MessEinheit");
                        _dbl_MaxAlarm = info.GetDouble("MaxAlarm");
                        _dbl_MinAlarm = info.GetDouble("MinAlarm");
                        _i16_AlarmDelay = info.GetInt16("AlarmDelay");

                        _dbl_Scale = info.GetDouble("Scale");
                        _dbl_MinRange = info.GetDouble("MinRange");
                        _dbl_MaxRange = info.GetDouble("MaxRange");
                        _i16_DeviceUnit = info.GetInt16("GeräteEinheit");
                        _i16_DeviceKindOfMeasure = info.GetInt16("GeräteMessart");
                        _dbl_DisplayMinRange = info.GetDouble("AnzeigeMinRange");
                        _dbl_DisplayMaxRange = info.GetDouble("AnzeigeMaxRange");
                        _i16_DisplayUnit = info.GetInt16("MessEinheit");
                        _i16_DisplayKindOfMeasure = info.GetInt16("MessArt");

                        //  Portname ist für GHM und EASYBus fix COM
                        _str_PortName = info.GetString("PortName");
                        _i16_PortNumber = info.GetInt16("PortNumber");
                        _i64_ModuleIndexInDatabase = info.GetInt64("ModuleIndexInDataBase");
                        _i64_AufzeichnungsIndexInDatabase = info.GetInt64("AufzeichnungsIndexInDataBase");
                        Name = info.GetString("Name");
                        priv_CycleTime = info.GetDouble("CycleTime");
                        priv_TimeToQuery = info.GetDouble("TimeToQuery");
                        priv_dt_LastQueryTime = info.GetDateTime("LastQueryTime");
                        priv_IncludeInRecord = info.GetBoolean("IncluedInRecord");
                        priv_CycleTimeComplied = info.GetBoolean("CycleTimeComplied");


                        MinAlarmGrenze =
                            (EASYBUSFunctions.ParsedTransmitFunctions.MinAlarmGrenze)
                            info.GetValue("MinAlarmGrenze", typeof(EASYBUSFunctions.ParsedTransmitFunctions.MinAlarmGrenze));
                        MaxAlarmGrenze =
                            (EASYBUSFunctions.ParsedTransmitFunctions.MaxAlarmGrenze)
                            info.GetValue("MaxAlarmGrenze", typeof(EASYBUSFunctions.ParsedTransmitFunctions.MaxAlarmGrenze));

                        DisplayDecimalPointPosition =
                            (EASYBUSFunctions.ParsedTransmitFunctions.DisplayDecimalPointPosition)
                            info.GetValue("DecimalPointPosition", typeof(EASYBUSFunctions.ParsedTransmitFunctions.DisplayDecimalPointPosition));
                        Offset =
                            (EASYBUSFunctions.ParsedTransmitFunctions.Offset)
                            info.GetValue("Offset", typeof(EASYBUSFunctions.ParsedTransmitFunctions.Offset));
                        MinAnzeigeBereichsGrenze =
                            (EASYBUSFunctions.ParsedTransmitFunctions.MinAnzeigeBereichsGrenze)
                            info.GetValue("MinAnzeigeBereichsGrenze", typeof(EASYBUSFunctions.ParsedTransmitFunctions.MinAnzeigeBereichsGrenze));
                        MaxAnzeigeBereichsGrenze =
                            (EASYBUSFunctions.ParsedTransmitFunctions.MaxAnzeigeBereichsGrenze)
                            info.GetValue("MaxAnzeigeBereichsGrenze", typeof(EASYBUSFunctions.ParsedTransmitFunctions.MaxAnzeigeBereichsGrenze));

                        Last_dt_TimeOfValue = info.GetDateTime("LastDateTime");
                        Last_dbl_MeasuringValue = info.GetDouble("LastMeasuringValue");
                        Last_i32_SystemStatus = info.GetInt32("LastSystemStatus");
                        Last_i32_ErrorCode = info.GetInt32("LastErrorCode");

                        try
                        {
                            BusType = (EASYBUSCommands.BusType)info.GetValue("BusType", typeof(EASYBUSCommands.BusType));
                            _i16_ChannelCount = info.GetInt16("ChannelCount");
                            _b_RisingIDNumbers = info.GetBoolean("RisingIDNumbers");
                            _dbl_Offset = info.GetDouble("OffsetValue");
                            _i16_DisplayDecimalPointPosition = info.GetInt16("AnzeigeDecimalPointPosition");
                        }
                        catch (SerializationException)
                        {
                            // ältere Daten enthalten diese Werte nicht
                        }

                    }
                    catch (System.Exception ex)
                    {

                        StackTrace ST = new StackTrace(true);
                        string strMessage = "Function, StoragePathAndFileName: " + ST.GetFrame(0).GetMethod().ToString() + "in File: " + ST.GetFrame(0).GetFileName() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
                        EventLogging.WriteEventLog(strMessage + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
                    }

                }

                void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
                {
                    try
                    {
                        info.AddValue("IDNumber", (Int64)_i64_ModuleIDNumber);
                        info.AddValue("ModuleType", (string)_str_ModuleType);
                        info.AddValue("ModuleAddress", (Int16)_i16_ModuleAddress);
                        info.AddValue("VersionNumber", (Int16)_i16_VersionNumber);
                        info.AddValue("ModuleName", (string)_str_ModuleName);
                        info.AddValue("ChannelNumber", (Int16)_i16_ChannelNumber);
                        info.AddValue("StatusCode", (Int16)_i16_StatusCode);
                        info.AddValue("ErrorCode", (Int16)_i16_ErrorCode);
                        info.AddValue("FloatValue", (double)_dbl_FloatValue);
                        info.AddValue("MaxAlarm", (double)_dbl_MaxAlarm);
                        info.AddValue("MinAlarm", (double)_dbl_MinAlarm);
                        info.AddValue("AlarmDelay", (Int16)_i16_AlarmDelay);
                        info.AddValue("Scale", (double)_dbl_Scale);
                        info.AddValue("MinRange", (double)_dbl_MinRange);
                        info.AddValue("MaxRange", (double)_dbl_MaxRange);
                        info.AddValue("GeräteEinheit", (Int16)_i16_DeviceUnit);
                        info.AddValue("GeräteMessart", (Int16)_i16_DeviceKindOfMeasure);
                        info.AddValue("AnzeigeMinRange", (double)_dbl_DisplayMinRange);
                        info.AddValue("AnzeigeMaxRange", (double)_dbl_DisplayMaxRange);
                        info.AddValue("MessEinheit", (Int16)_i16_DisplayUnit);
                        info.AddValue("MessArt", (Int16)_i16_DisplayKindOfMeasure);
                        info.AddValue("PortName", (string)_str_PortName);
                        info.AddValue("PortNumber", (Int16)_i16_PortNumber);
                        info.AddValue("ModuleIndexInDataBase", (Int64)_i64_ModuleIndexInDatabase);
                        info.AddValue("AufzeichnungsIndexInDataBase", (Int64)_i64_AufzeichnungsIndexInDatabase);
                        info.AddValue("Name", (string)Name);
                        info.AddValue("CycleTime", (double)priv_CycleTime);
                        info.AddValue("TimeToQuery", (double)priv_TimeToQuery);

                        info.AddValue("LastQueryTime", (DateTime)priv_dt_LastQueryTime);
                        info.AddValue("IncluedInRecord", (bool)priv_IncludeInRecord);
                        info.AddValue("CycleTimeComplied", (bool)priv_CycleTimeComplied);
                        info.AddValue("DecimalPointPosition", (object)DisplayDecimalPointPosition);
                        info.AddValue("MinAlarmGrenze", (object)MinAlarmGrenze);
                        info.AddValue("MaxAlarmGrenze", (object)MaxAlarmGrenze);
                        info.AddValue("Offset", (object)Offset);

                        info.AddValue("MinAnzeigeBereichsGrenze", (object)MinAnzeigeBereichsGrenze);
                        info.AddValue("MaxAnzeigeBereichsGrenze", (object)MaxAnzeigeBereichsGrenze);
                        info.AddValue("LastDateTime", (DateTime)Last_dt_TimeOfValue);
                        info.AddValue("LastMeasuringValue", (double)Last_dbl_MeasuringValue);
                        info.AddValue("LastSystemStatus", (Int32)Last_i32_SystemStatus);
                        info.AddValue("LastErrorCode", (Int32)Last_i32_ErrorCode);
                        info.AddValue("BusType", BusType, typeof(EASYBUSCommands.BusType));
                        info.AddValue("ChannelCount", (Int16)_i16_ChannelCount);
                        info.AddValue("RisingIDNumbers", (bool)_b_RisingIDNumbers);
                        info.AddValue("OffsetValue", (double)_dbl_Offset);
                        info.AddValue("AnzeigeDecimalPointPosition", (Int16)_i16_DisplayDecimalPointPosition);
                      
                    }
                    catch (System.Exception ex)
                    {

                        StackTrace ST = new StackTrace(true);
                        string strMessage = "Function, StoragePathAndFileName: " + ST.GetFrame(0).GetMethod().ToString() + "in File: " + ST.GetFrame(0).GetFileName() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
                        EventLogging.WriteEventLog(strMessage + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, System.Diagnostics.EventLogEntryType.Error);
                    }
                }
                #endregion

                #region Supporting methods/Hilfsfunktionen

                private void BuildModuleFunctions()
                {
                    MinAlarmGrenze = new EASYBUSFunctions.ParsedTransmitFunctions.MinAlarmGrenze((int)this.IDNumber, this.Address, this.VersionNumber);
                    MaxAlarmGrenze = new EASYBUSFunctions.ParsedTransmitFunctions.MaxAlarmGrenze((int)this.IDNumber, this.Address, this.VersionNumber);
                    DisplayDecimalPointPosition = new EASYBUSFunctions.ParsedTransmitFunctions.DisplayDecimalPointPosition((int)this.IDNumber, this.Address, this.VersionNumber);
                    Offset = new EASYBUSFunctions.ParsedTransmitFunctions.Offset((int)this.IDNumber, this.Address, this.VersionNumber);
                    MinAnzeigeBereichsGrenze = new EASYBUSFunctions.ParsedTransmitFunctions.MinAnzeigeBereichsGrenze((int)this.IDNumber, this.Address, this.VersionNumber);
                    MaxAnzeigeBereichsGrenze = new EASYBUSFunctions.ParsedTransmitFunctions.MaxAnzeigeBereichsGrenze((int)this.IDNumber, this.Address, this.VersionNumber);
                }
                #endregion
            }

        }

        [Serializable()]
        public class ComPortContextMenuSettings
        {
            public bool EASYBus;
            public bool GMH;
            public bool RF1;
            public bool TLogg;
            public int AdditionalDelay;

            #region Methoden/Methods

            private EASYBUSCommands.Pegelwandler priv_ConverterType;
            public EASYBUSCommands.Pegelwandler ConverterType
            {
                get
                {
                      if (GMH)
                        return Pegelwandler.Pegelwandler_Active_Direkt;
                      else if (TLogg)
                        return Pegelwandler.Pegelwandler_TLogg;
                    else if (EASYBus)
                    {
                        return priv_ConverterType;
                    }
                    else
                    {
                        return priv_ConverterType;
                    }

                }
                set
                {
                    priv_ConverterType = value;
                }

            }

            private short priv_i16_BaudRate = 4800;
            public short BaudRate
            {
                get
                {
                    if (this.EASYBus || (this.TLogg))
                    {
                        // für EASYBus fix 4800
                        return 4800;
                    }
                    else
                    {
                        if (this.GMH)
                        {
                            // für GMH 4800 (Einzelabfragen) oder 3840 (Liveanzeigemodus)

                            return priv_i16_BaudRate;
                        }
                        else
                        {
                            // Baudrate für RF1, als zu setzende Baudrate für die Entwickler dieser Transmit-DLL
                            return priv_i16_BaudRate;
                        }
                    }

                }
                set
                {
                    if (this.EASYBus || (this.TLogg))
                    {
                        // für EASYBus fix 4800
                        priv_i16_BaudRate = 4800;
                    }
                    else
                    {
                        if (this.GMH)
                        {
                            // für GMH 4800 (Einzelabfragen) oder 3840 (Liveanzeigemodus)

                            if (value == 4800 || value == 3840)
                            {
                                priv_i16_BaudRate = value;
                            }
             
                        }
                        else
                        {
                            // Baudrate für RF1, als zu setzende Baudrate für die Entwickler dieser Transmit-DLL
                            priv_i16_BaudRate = value;
                        }

                    }

                }
            }
            #endregion
            public ComPortContextMenuSettings()
            {
               
                EASYBus = false;
                GMH = false;
                TLogg = false;
                AdditionalDelay = 0;
                ConverterType = EASYBUSCommands.Pegelwandler.Pegelwandler_Active_Reserve;
            }

            public short PortNumber;

            public bool TextForSaveFile(out XmlNode out_XMLNode,
                string ComPortNameAndNumber)
            {
                try
                {
                    // 1. InitialisierungeinesKnotenundeinesXML-DokumentenmitNamenR
                    TreeViewSaver._XMLDoc = new XmlDocument();
                    XmlNode xmlRootNode = TreeViewSaver._XMLDoc.CreateElement(ComPortNameAndNumber);
                    // 2. AnlegenderzuspeichernendenKnoten
                    // -->(QualifizierteBedingungeinzuspeichern)
                    // -->DietatsächlichenPropertiesdesAktuellenKnotensalsString
                    xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("EASYBus", this.EASYBus));
                    xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("GMH", this.GMH));
                    xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("TLogg", this.TLogg));
                    xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("AdditionalDelay", this.AdditionalDelay));
                    Int16 tempvar = Convert.ToInt16(this.ConverterType);
                    xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("ConverterType", tempvar));
                    xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("BaudRate", this.BaudRate));

                    xmlRootNode.AppendChild(TreeViewSaver.GenerateXMLElement("RF1", this.RF1));
                    TreeViewSaver._XMLDoc.AppendChild(xmlRootNode);
                    out_XMLNode = xmlRootNode;
                }
                catch (System.Exception ex)
                {
                    StackTrace ST = new StackTrace(true);
                    string Message = "Function: " + ST.GetFrame(0).GetMethod().ToString() +
                    "in File: " +
                    ST.GetFrame(0).GetFileName() +
                    " in Line: " +
                    ST.GetFrame(0).GetFileLineNumber().ToString();
                    EventLogging.WriteEventLog(Message + " failed...\n",
                        System.Reflection.Assembly.GetExecutingAssembly(),
                        ex,
                        System.Diagnostics.EventLogEntryType.Error);
                    out_XMLNode = null;
                }
                return false;
            }
        }      
    }
}
