using System;

namespace EBS20MGlobals
{
  /// <summary>
  /// Ein Messergebnis eines Moduls: wird vom DataCollector.Service beim Abfragen angelegt,
  /// mit StoreMeasuringResult gefüllt und mit evh_ReceivedMeasuringValue weitergereicht.
  /// </summary>
  public class cl_Measurment
  {
    private Int64 priv_i64_IDNumber;
    private Int16 priv_i16_Address;
    private Int16 priv_i16_ComPort;

    private Int16 priv_i16_ErrorCode;
    private int priv_i32_FuncState;
    private double priv_dbl_FloatValue;
    private ushort priv_u16_StatusCode;
    private DateTime priv_dt_QueryTime;

    public cl_Measurment ( Int64 param_i64_IDNumber, Int16 param_i16_Address, Int16 param_i16_ComPort )
    {
      priv_i64_IDNumber = param_i64_IDNumber;
      priv_i16_Address = param_i16_Address;
      priv_i16_ComPort = param_i16_ComPort;
    }

    /// <summary>
    /// Übernimmt das Ergebnis der Abfrage; die Zeit ist die (UTC-)Zeit der Abfrage.
    /// </summary>
    public void StoreMeasuringResult ( Int16 param_i16_ErrorCode, int param_i32_FuncState, double param_dbl_Value, ushort param_u16_SystemStatus, DateTime param_dt_Time )
    {
      priv_i16_ErrorCode = param_i16_ErrorCode;
      priv_i32_FuncState = param_i32_FuncState;
      priv_dbl_FloatValue = param_dbl_Value;
      priv_u16_StatusCode = param_u16_SystemStatus;
      priv_dt_QueryTime = param_dt_Time;
    }

    public DateTime QueryTime
    {
      get { return ( priv_dt_QueryTime ); }
    }

    /// <summary>
    /// Fehlercode des Treibers, negativ bei einem Fehler.
    /// </summary>
    public Int16 ErrorCode
    {
      get { return ( priv_i16_ErrorCode ); }
    }

    public double FloatValue
    {
      get { return ( priv_dbl_FloatValue ); }
    }

    public ushort StatusCode
    {
      get { return ( priv_u16_StatusCode ); }
    }
  }
}
