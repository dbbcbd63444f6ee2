using System;
using System.Collections;
using System.Collections.Generic;

namespace EBS20MGlobals
{
  /// <summary>
  /// Die vom Programm benutzten COM-Schnittstellen; jede Schnittstelle steht einmal in der Liste.
  /// </summary>
  public class cl_ComPortSettings : IEnumerable
  {
    public class cl_ComPort
    {
      public short ComPortNumber;

      public cl_ComPort ( short param_i16_ComPortNumber )
      {
        ComPortNumber = param_i16_ComPortNumber;
      }

      /// <summary>
      /// Name der Schnittstelle wie im Navigationsbaum, z.B. "COM3".
      /// </summary>
      public string ComPortName
      {
        get { return ( "COM" + ComPortNumber.ToString () ); }
      }
    }

    private List<cl_ComPort> priv_ComPorts = new List<cl_ComPort> ();

    public void AddComPort ( short param_i16_ComPortNumber )
    {
      if ( !priv_ComPorts.Exists ( COM => COM.ComPortNumber == param_i16_ComPortNumber ) )
        priv_ComPorts.Add ( new cl_ComPort ( param_i16_ComPortNumber ) );
    }

    public void RemoveComPort ( short param_i16_ComPortNumber )
    {
      priv_ComPorts.RemoveAll ( COM => COM.ComPortNumber == param_i16_ComPortNumber );
    }

    public IEnumerator GetEnumerator ()
    {
      return ( priv_ComPorts.GetEnumerator () );
    }
  }
}
