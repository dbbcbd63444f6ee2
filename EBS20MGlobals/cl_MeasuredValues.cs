using System;

namespace EBS20MGlobals
{
  /// <summary>
  /// Ein Messwert aus der Tabelle Messwerten, wie ihn das Hauptfenster an die Modulansichten
  /// weitergibt; Modul und Aufzeichnung sind die Indizes in der Datenbank.
  /// </summary>
  public class cl_MeasuredValues
  {
    private Int64 priv_i64_ModulIndex;
    private Int64 priv_i64_AufzeichnungsIndex;

    public DateTime Time;
    public double FloatValue;
    public int ErrorCode;
    public int SystemStatus;

    public cl_MeasuredValues ( Int64 param_i64_ModulIndex, Int64 param_i64_AufzeichnungsIndex )
    {
      priv_i64_ModulIndex = param_i64_ModulIndex;
      priv_i64_AufzeichnungsIndex = param_i64_AufzeichnungsIndex;
    }

    public Int64 ModulIndex
    {
      get { return ( priv_i64_ModulIndex ); }
    }

    public Int64 AufzeichnungsIndex
    {
      get { return ( priv_i64_AufzeichnungsIndex ); }
    }
  }
}
