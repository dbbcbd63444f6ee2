/*
 * Holds program-wide static settings and helpers. GUID and ModuleCount both test the entry
 * assembly's name for the same three substrings in the same order to pick a product.
 * ApplicationPath builds a per-product data folder from GUID and tries to create it on every read.
 * Image keys are picked by a chain of lookups that moves on while the result is still "?". Module
 * and record identifiers are made by chaining MD5 sums over concatenated fields, and directory
 * failures are written to the event log rather than thrown.
 */
using System;
using NeedfulThings;


namespace EBS20MGlobals
{
  public static class Globals
  {


    private static string priv_str_EBS20GUID =
      "{D07B2BEE-AF82-4A29-80EE-D47B2E9F26DB}";

    private static string priv_str_EBS60GUID =
      "{D07B2EEE-AF82-4A29-80EE-D47B2E9F26BD}";

    private static string priv_str_BUSS20MGUID =
      "{D07B3DEE-AF82-4A29-80EE-D47B2E9F26BD}";

    private static string priv_str_EvaluationGUID =
      "{D07B2BEE-FFFF-FFFF-FFFF-D47B2E9F26BD}";

    /// <summary>
    /// Backing field for EvaluationCopy. It starts true, so any code that reads it before it is set
    /// treats the program as an evaluation copy.
    /// </summary>
    public static bool priv_b_EvalutaionCopy = true;

    #region PagesIdentification

    /// <summary>
    /// Page identifiers stored as short, with None (-1) meaning no page. The later names are
    /// aliases, so for example Pages.Display == Pages.Main == 0, and ToString on such a value may
    /// return any of the aliased names.
    /// </summary>
    public enum Pages : short
    {
      None = -1,
      GrossAnzeige = 0,
      GraphAnzeige = 1,
      TabellenAnzeige = 2,
      TachometerAnzeige = 3,

      // Namen, unter denen die Aufrufer dieselben Seiten ansprechen
      Main = GrossAnzeige,
      Display = GrossAnzeige,
      Diagramm = GraphAnzeige,
      Table = TabellenAnzeige,
      Chart = TachometerAnzeige,
      TachoAnzeige = TachometerAnzeige
    };

    #endregion


    #region Property

    public static bool EvaluationCopy
    {
      get
      {
        return (priv_b_EvalutaionCopy);
      }
      set
      {
        // The value is written only when it changes, and no notification is raised either way.
        if (priv_b_EvalutaionCopy != value)
        {
          priv_b_EvalutaionCopy = value;
        }
      }
    }

    public static string GUID
    {
      get
      {
        // The first matching substring wins. A name containing none of them, such as a test host,
        // gets the evaluation GUID.
        if (System.Reflection.Assembly.GetEntryAssembly().GetName().Name.Contains("EBS 20M"))
        {
          return (priv_str_EBS20GUID);
        }
        if (System.Reflection.Assembly.GetEntryAssembly().GetName().Name.Contains("EBS 60M"))
        {
          return (priv_str_EBS60GUID);
        }
        if (System.Reflection.Assembly.GetEntryAssembly().GetName().Name.Contains("BUS-S20M"))
        {
          return (priv_str_BUSS20MGUID);
        }

        return (priv_str_EvaluationGUID);
      }
    }

    public static Int16 ModuleCount
    {
      get
      {
        // An entry assembly whose name matches no product keeps the default of 5 modules. EBS 20M
        // and BUS-S20M both give 20, and EBS 60M gives 60.
        Int16 mi16_Count = 5;
        if (System.Reflection.Assembly.GetEntryAssembly().GetName().Name.Contains("EBS 20M"))
        {
          mi16_Count = 20;
        }
        else if (System.Reflection.Assembly.GetEntryAssembly().GetName().Name.Contains("EBS 60M"))
        {
          mi16_Count = 60;
        }
        else if (System.Reflection.Assembly.GetEntryAssembly().GetName().Name.Contains("BUS-S20M"))
        {
          mi16_Count = 20;
        }

        return (mi16_Count);
      }
    }

    public static string ApplicationPath
    {
      get
      {
        // The path always ends with a backslash, for example "<LocalAppData>\{GUID}\", so callers
        // can append a file name directly.
        string mstr_Path = NeedfulThings.SystemInfo.DirectoryPath.LocalApplicationData + "\\" + GUID + "\\";

        // When creation fails, the error is logged and the path is still returned, so callers must
        // cope with a folder that may not exist.
        if ( !System.IO.Directory.Exists ( mstr_Path ) )
        {
          try
          {
            System.IO.Directory.CreateDirectory ( mstr_Path );
          }
          catch ( Exception ex )
          {
            // Frame 0 of a new StackTrace is the current method, so the log entry names this
            // getter. The line number is filled in only when debug symbols are available.
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace ( true );

            string mstr_StackDetails = "Function: " + st.GetFrame ( 0 ).GetMethod ().ToString () + " in Line: " + st.GetFrame ( 0 ).GetFileLineNumber ().ToString ();
            ErrorLogging.EventLogging.WriteEventLog ( mstr_StackDetails + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly (), ex, System.Diagnostics.EventLogEntryType.Error );
          }
        }

        return (mstr_Path);
      }
    }

    #endregion


    #region Methods

    /// <summary>
    /// Calls the handler with o as sender and null event args. A null handler, meaning no
    /// subscribers, is skipped.
    /// </summary>
    public static void RaiseEvent ( EventHandler e, object o )
    {

      if ( e != null )
        e ( o, null );

    }


    #region ImageKey

    /// <summary>
    /// Returns "?" for UnKnown, EVALUATION_BUS, any unlisted bus type, or when the lookup finds
    /// nothing. For EASY_BUS, a channel of -1 asks for the whole-module key and any other value
    /// asks for that channel's key. BUS_S_20_M ignores the channel.
    /// </summary>
    public static string GetImageKey (
        EASYBUSCommands.BusType param_BusType,
        Int64 param_i64_IDNummer,
        Int16 param_i16_ChannelNumber
      )
    {
      string mstr_ImageKey = "?";

      switch ( param_BusType )
      {

        case EASYBUSCommands.BusType.EASY_BUS:
          if ( param_i16_ChannelNumber == -1 )
          {
            mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromIDNumber ( (int) param_i64_IDNummer );
          }
          else
          {
            mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromIDNumber ( (int) param_i64_IDNummer, param_i16_ChannelNumber );
          }
          break;

        case EASYBUSCommands.BusType.BUS_S_20_M:
          mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromIDNumber ( (int) param_i64_IDNummer );
          break;

        case EASYBUSCommands.BusType.UnKnown:
          mstr_ImageKey = "?";
          break;

        case EASYBUSCommands.BusType.EVALUATION_BUS:
          mstr_ImageKey = "?";
          break;

      }

      return ( mstr_ImageKey );
    }

    /// <summary>
    /// Tries several lookups in order until one returns something other than "?". The order depends
    /// on the bus type and on whether the tag is a channel.
    /// </summary>
    public static string GetImageKey ( EASYBUSNavigationPanel.cl_Tag param_ModuleTag )
    {
      string mstr_ImageKey = "?";

      switch ( param_ModuleTag.ModuleProperties.BusType )
      {

        case EASYBUSCommands.BusType.EASY_BUS:
        case EASYBUSCommands.BusType.BUS_S_20_M:
          // For a module-level tag (channel 0 or less), the device ID is tried first, then the
          // displayed unit, then the measuring kind. For example, an unknown ID with a known unit
          // yields the unit's image.
          if ( param_ModuleTag.ModuleProperties.ChannelNumber <= 0 )
          {
            mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromIDNumber ( (int) param_ModuleTag.ModuleProperties.IDNumber );

            if ( mstr_ImageKey == "?" )
              mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromUnitCode ( param_ModuleTag.ModuleProperties.AnzeigeMessEinheit );

            if ( mstr_ImageKey == "?" )
              mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromMeasuringKind ( param_ModuleTag.ModuleProperties.AnzeigeMessArt );
          }
          else
          {
            // For a channel, the displayed unit and measuring kind come before the ID. The
            // channel-specific ID key is tried before the plain ID key.
            mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromUnitCode ( param_ModuleTag.ModuleProperties.AnzeigeMessEinheit );

            if ( mstr_ImageKey == "?" )
              mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromMeasuringKind ( param_ModuleTag.ModuleProperties.AnzeigeMessArt );

            if ( mstr_ImageKey == "?" )
              mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromIDNumber ( (int) param_ModuleTag.ModuleProperties.IDNumber, param_ModuleTag.ModuleProperties.ChannelNumber );

            if ( mstr_ImageKey == "?" )
              mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromIDNumber ( (int) param_ModuleTag.ModuleProperties.IDNumber );
          }
          break;

        case EASYBUSCommands.BusType.UnKnown:
          mstr_ImageKey = "?";
          break;

        case EASYBUSCommands.BusType.EVALUATION_BUS:
          // Evaluation-bus tags skip the channel split and try unit, then kind, then ID.
          mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromUnitCode ( param_ModuleTag.ModuleProperties.AnzeigeMessEinheit );

          if ( mstr_ImageKey == "?" )
            mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromMeasuringKind ( param_ModuleTag.ModuleProperties.AnzeigeMessArt );

          if ( mstr_ImageKey == "?" )
            mstr_ImageKey = EASYBUSFunctions.Conversions.GetImageKeyFromIDNumber ( (int) param_ModuleTag.ModuleProperties.IDNumber );

          break;

      }

      return ( mstr_ImageKey );
    }
    #endregion

    /// <summary>
    /// Builds a module identifier in three MD5 rounds, each hashing the previous digest together
    /// with more fields. Round one takes the ID string with the measure and unit indexes, round two
    /// adds the measurement name and bus address, and round three adds the COM port and unit name.
    /// Changing any field, the order, or the language changes every resulting hash.
    /// </summary>
    public static string GetModuleHashCode (
        Int64 param_i64_ModuleIDNumber,
        Int16 param_i16_Address,
        Int16 param_i16_ComPort,
        Int16 param_i16_DisplayKindOfMeasureIndex,
        Int16 param_i16_EinheitIndex
      )
    {
      // HashCode aus IDNummer, MeßartAnzeige und Einheit Anzeige generieren

      string mstr_IDNumber = EASYBUSFunctions.Conversions.GetIDNumberAsString ( (int) param_i64_ModuleIDNumber ) + param_i16_DisplayKindOfMeasureIndex.ToString () + param_i16_EinheitIndex.ToString ();
      // Text is fixed to German so the hash does not depend on the user interface language.
      string mstr_Messart = EASYBUSFunctions.Functions.GetMeasurmentString ( param_i16_DisplayKindOfMeasureIndex, EASYBUSCommands.Sprache.Deutsch );
      string mstr_Einheit = EASYBUSFunctions.Functions.GetUnitString ( param_i16_EinheitIndex, EASYBUSCommands.Sprache.Deutsch );

      mstr_IDNumber = Security.CalculateMD5Sum ( mstr_IDNumber );
      mstr_IDNumber = mstr_Messart + mstr_IDNumber + param_i16_Address.ToString ();
      mstr_IDNumber = Security.CalculateMD5Sum ( mstr_IDNumber );
      mstr_IDNumber = param_i16_ComPort.ToString () + mstr_IDNumber + mstr_Einheit;
      mstr_IDNumber = Security.CalculateMD5Sum ( mstr_IDNumber );

      return ( mstr_IDNumber );
    }

    /// <summary>
    /// Uses the same chaining scheme for a record. The rounds add, in turn: the indexes and start
    /// time; the module identification, decimal point and minimum alarm; the maximum alarm, delay
    /// and start date; and finally the sensor list hash.
    /// </summary>
    public static string GetRecordHashCode (
            Int64 param_i64_ModulIndexInDatabase,
            Int64 param_i64_AufzeichnungsIndexInDatabase,
            DateTime param_dt_StartZeit,
            string param_str_ModuleIdentification,
            Int16 param_i16_DecimalPointPosition,
            double param_dbl_MaxAlarm,
            double param_dbl_MinAlarm,
            Int16 param_i16_Verzögerung,
            string param_str_SensorListHashCode
        )
    {
      string mstr_HashCode = "";

      // ToLongTimeString, ToLongDateString and double.ToString format with the current culture. A
      // hash must therefore be recomputed under the same regional settings to match.
      mstr_HashCode = param_i64_AufzeichnungsIndexInDatabase.ToString () + param_i64_ModulIndexInDatabase.ToString () +
        param_dt_StartZeit.ToLongTimeString ();

      mstr_HashCode = Security.CalculateMD5Sum ( mstr_HashCode );

      mstr_HashCode = mstr_HashCode + param_str_ModuleIdentification + param_i16_DecimalPointPosition.ToString () +
        param_dbl_MinAlarm.ToString ();

      mstr_HashCode = Security.CalculateMD5Sum ( mstr_HashCode );

      mstr_HashCode = mstr_HashCode + param_dbl_MaxAlarm.ToString () + param_i16_Verzögerung.ToString () + param_dt_StartZeit.ToLongDateString ();

      mstr_HashCode = Security.CalculateMD5Sum ( mstr_HashCode );

      mstr_HashCode = mstr_HashCode + param_str_SensorListHashCode;

      mstr_HashCode = NeedfulThings.Security.CalculateMD5Sum ( mstr_HashCode );

      return ( mstr_HashCode );
    }

    /// <summary>
    /// Returns true only when this call created the folder, and false when it already existed or
    /// when an error occurred (which is logged). Reading ApplicationPath already tries to create
    /// the folder, so the Exists check normally finds it present.
    /// </summary>
    public static bool CreateApplicationDirectory ()
    {
      try
      {
        if ( !System.IO.Directory.Exists ( EBS20MGlobals.Globals.ApplicationPath ) )
        {
          System.IO.Directory.CreateDirectory ( EBS20MGlobals.Globals.ApplicationPath );
          return ( true );
        }
        return ( false );
      }
      catch ( Exception ex )
      {
        System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace ( true );

        string mstr_StackDetails = "Function: " + st.GetFrame ( 0 ).GetMethod ().ToString () + " in Line: " + st.GetFrame ( 0 ).GetFileLineNumber ().ToString ();
        ErrorLogging.EventLogging.WriteEventLog ( mstr_StackDetails + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly (), ex, System.Diagnostics.EventLogEntryType.Error );
      }
      return ( false );
    }

    #endregion

  }
}
