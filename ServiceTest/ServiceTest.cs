using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using EBS20MGlobals;
using ErrorLogging;
using static EBS20MGlobals.EASYBUSNavigationPanel;

namespace ServiceTest
{
    /// <summary>
    /// Die Aufzeichnung: fragt je benutzter Schnittstelle die Module mit einem DataCollector.Service
    /// ab und legt jeden empfangenen Messwert unter dem Modul- und Aufzeichnungsindex in der
    /// Datenbank ab (Tabelle Messwerten). Fehler und nicht eingehaltene Zykluszeiten gehen über die
    /// Events an das Hauptfenster.
    /// </summary>
    public class ServiceTest
    {
        #region Variablen

        // Zeitstempel des Hauptfensters, auf das Raster der kleinsten Zykluszeit gerundet (UTC)
        private static DateTime priv_dt_GlobalTimeStamp;

        private bool priv_b_UseExactTimeStamp;
        private bool priv_b_EnableEBBOutSupport;
        private string priv_str_RF1VerzeichnisPfadUndDateiName;

        private DataCollector.DataBase priv_DataBase;
        private DataCollector.Service[] priv_Services = new DataCollector.Service[0];
        private cl_Tag[] priv_RecordedTags = new cl_Tag[0];

        #endregion

        #region Events

        /// <summary>object[]{cl_Tag, cl_Measurment}</summary>
        public event EventHandler evh_CycleTimeNotComplied;
        /// <summary>object[]{alte ID als Text, alte ID, COM-Port, neue ID}</summary>
        public event EventHandler evh_ModulIDChanged;
        /// <summary>object[]{cl_Tag, Int16 Fehlercode, double Wert, DateTime Abfragezeit (UTC)}</summary>
        public event EventHandler evh_EASYBusErrorOccured;

        #endregion

        /// <summary>
        /// Trägt die Module der Aufzeichnung in die Datenbank ein, startet je Modul einen neuen
        /// Aufzeichnungssatz (oder setzt den letzten fort) und startet die Abfrage je Schnittstelle.
        /// param_ModuleTags hält je Schnittstelle ein cl_Tag[], in der Reihenfolge von
        /// param_i16_UsedComPorts und param_ComPortSettings.
        /// </summary>
        public ServiceTest(bool param_b_UseExactTimeStamp,
                           ComPortContextMenuSettings[] param_ComPortSettings,
                           Int16[] param_i16_UsedComPorts,
                           object[] param_ModuleTags,
                           string param_str_DataBaseName,
                           bool param_b_StartNewRecording,
                           string param_str_RF1VerzeichnisPfadUndDateiName)
        {
            priv_b_UseExactTimeStamp = param_b_UseExactTimeStamp;
            priv_str_RF1VerzeichnisPfadUndDateiName = param_str_RF1VerzeichnisPfadUndDateiName;
            priv_DataBase = new DataCollector.DataBase(UniversalDataBaseConnection.DataBaseType.SQLite, param_str_DataBaseName);

            bool[] l_b_NeuerSatz = new bool[0];

            // 1. Module eintragen und Indizes holen, bevor der erste Satz in die Warteschlange geht
            for (int i = 0; i < param_i16_UsedComPorts.Length; i++)
            {
                foreach (cl_Tag l_Tag in (cl_Tag[])param_ModuleTags[i])
                {
                    if (!l_Tag.ModuleProperties.UseModuleInRecording)
                        continue;

                    cl_Tag.cl_ModuleProperties l_Modul = l_Tag.ModuleProperties;
                    // Messart und Einheit nur, wenn beide gesetzt sind (wie AddActualModulesToDatabase)
                    Int16 l_i16_Messart = (l_Modul.AnzeigeMessArt > 0 && l_Modul.AnzeigeMessEinheit > 0) ? l_Modul.AnzeigeMessArt : (Int16)0;
                    Int16 l_i16_Einheit = (l_Modul.AnzeigeMessArt > 0 && l_Modul.AnzeigeMessEinheit > 0) ? l_Modul.AnzeigeMessEinheit : (Int16)0;

                    priv_DataBase.AddModuleToDatabase(l_Modul.IDNumber, l_Modul.Address, param_i16_UsedComPorts[i],
                                                      l_i16_Messart, l_i16_Einheit, l_Modul._Offset, l_Modul._Scale);
                    l_Modul.ModuleIndexInDatabase = priv_DataBase.GetModuleIndexFromDatabase(l_Modul.IDNumber, l_Modul.Address,
                                                      param_i16_UsedComPorts[i], l_i16_Messart, l_i16_Einheit);

                    // ohne neuen Satz wird der letzte Aufzeichnungssatz des Moduls fortgesetzt
                    Array.Resize(ref l_b_NeuerSatz, l_b_NeuerSatz.Length + 1);
                    l_b_NeuerSatz[l_b_NeuerSatz.Length - 1] = param_b_StartNewRecording || l_Modul.AufzeichnungsIndexInDatabase < 0;
                    if (l_b_NeuerSatz[l_b_NeuerSatz.Length - 1])
                        l_Modul.AufzeichnungsIndexInDatabase = priv_DataBase.GetActualRecordIndexFromDatabase(l_Modul.ModuleIndexInDatabase);

                    Array.Resize(ref priv_RecordedTags, priv_RecordedTags.Length + 1);
                    priv_RecordedTags[priv_RecordedTags.Length - 1] = l_Tag;
                }
            }

            // 2. Aufzeichnungssätze starten
            DateTime l_dt_StartZeit = DateTime.UtcNow;
            for (int i = 0; i < priv_RecordedTags.Length; i++)
            {
                cl_Tag.cl_ModuleProperties l_Modul = priv_RecordedTags[i].ModuleProperties;
                if (l_b_NeuerSatz[i])
                {
                    // StartNewRecordSet liest die Datenbank selbst, nicht während der Hintergrund schreibt
                    WaitForStoredValues();
                    priv_DataBase.StartNewRecordSet(l_Modul.ModuleIndexInDatabase, l_Modul.AufzeichnungsIndexInDatabase, l_dt_StartZeit,
                                                    l_Modul.ModuleName, l_Modul.AnzeigeDecimalPointPosition, l_Modul.MaxAlarm,
                                                    l_Modul.MinAlarm, l_Modul.AlarmDelay, l_Modul.CycleTime);
                }
            }

            // 3. Abfrage je Schnittstelle mit deren Einstellungen
            for (int i = 0; i < param_i16_UsedComPorts.Length; i++)
            {
                // eine Schnittstelle ohne Modul in der Aufzeichnung wird nicht abgefragt
                if (!Array.Exists((cl_Tag[])param_ModuleTags[i], l_Tag => l_Tag.ModuleProperties.UseModuleInRecording))
                    continue;

                DataCollector.Service l_Service = new DataCollector.Service();
                l_Service.PortSettings(param_ComPortSettings[i].BaudRate, Convert.ToInt16(param_ComPortSettings[i].ConverterType),
                                       param_ComPortSettings[i].AdditionalDelay);
                l_Service.evh_ReceivedMeasuringValue += new EventHandler(Service_evh_ReceivedMeasuringValue);

                Array.Resize(ref priv_Services, priv_Services.Length + 1);
                priv_Services[priv_Services.Length - 1] = l_Service;

                EASYBUSCommands.Programmfehler l_Fehler = l_Service.StartProcessInBackground((cl_Tag[])param_ModuleTags[i]);
                if (l_Fehler != EASYBUSCommands.Programmfehler.EBUSErr_NoError)
                {
                    EventLogging.WriteEventLog("ServiceTest: COM" + param_i16_UsedComPorts[i] + " not started: " + l_Fehler.ToString(),
                                               Assembly.GetExecutingAssembly(), EventLogEntryType.Warning);
                }
            }
        }

        #region Properties

        public static DateTime GlobalTimeStamp
        {
            set { priv_dt_GlobalTimeStamp = value; }
        }

        public bool EnableEBBOutSupport
        {
            set { priv_b_EnableEBBOutSupport = value; }
        }

        public string RF1VerzeichnisPfadUndDateiName
        {
            set { priv_str_RF1VerzeichnisPfadUndDateiName = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ein Messwert eines Moduls (object[]{cl_Measurment, cl_Tag}), im Thread des Timers.
        /// </summary>
        private void Service_evh_ReceivedMeasuringValue(object sender, EventArgs e)
        {
            try
            {
                object[] l_Args = (object[])sender;
                cl_Measurment l_Messung = (cl_Measurment)l_Args[0];
                cl_Tag l_Tag = (cl_Tag)l_Args[1];
                cl_Tag.cl_ModuleProperties l_Modul = l_Tag.ModuleProperties;

                // Ohne genauen Zeitstempel landen alle Module eines Zeitpunkts in einer Zeile
                if (!priv_b_UseExactTimeStamp)
                {
                    cl_Measurment l_Gerastert = new cl_Measurment(l_Modul.IDNumber, l_Modul.Address, l_Modul.PortNumber);
                    l_Gerastert.StoreMeasuringResult(l_Messung.ErrorCode, 0, l_Messung.FloatValue, l_Messung.StatusCode, priv_dt_GlobalTimeStamp);
                    l_Messung = l_Gerastert;
                }

                priv_DataBase.StoreValuesOfArrayInDataBase(l_Messung, l_Modul.ModuleIndexInDatabase, l_Modul.AufzeichnungsIndexInDatabase);

                // aktueller Wert am Modul (Alarm im Hauptfenster, Modulübersicht); die Modulansichten
                // bekommen ihre Werte aus der Datenbank (Form1, _MeasuringTimer)
                l_Modul.ErrorCode = l_Messung.ErrorCode;
                l_Modul.FloatValue = l_Messung.FloatValue;
                l_Modul.StatusCode = (Int16)l_Messung.StatusCode;

                if (l_Messung.ErrorCode < 0)
                    NeedfulThings.Functions.RaiseEvent(evh_EASYBusErrorOccured, new object[] { l_Tag, l_Messung.ErrorCode, l_Messung.FloatValue, l_Messung.QueryTime });

                if (!l_Modul.CycleTimeComplied)
                    NeedfulThings.Functions.RaiseEvent(evh_CycleTimeNotComplied, new object[] { l_Tag, l_Messung });
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(true);
                EventLogging.WriteEventLog("Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString() + " failed...\n",
                                           Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Beendet die Abfrage, schreibt was noch in der Warteschlange steht und trägt die Stoppzeit
        /// jedes Aufzeichnungssatzes ein.
        /// </summary>
        public void Close()
        {
            foreach (DataCollector.Service l_Service in priv_Services)
            {
                l_Service.evh_ReceivedMeasuringValue -= new EventHandler(Service_evh_ReceivedMeasuringValue);
                l_Service.StopBackgroundProcess();
            }

            WaitForStoredValues();
            priv_DataBase.StoreQueuedCommandsInDataBase();

            DateTime l_dt_StoppZeit = DateTime.UtcNow;
            foreach (cl_Tag l_Tag in priv_RecordedTags)
            {
                priv_DataBase.StopMeasuringInDataBase(l_Tag.ModuleProperties.ModuleIndexInDatabase,
                                                      l_Tag.ModuleProperties.AufzeichnungsIndexInDatabase, l_dt_StoppZeit);
            }
        }

        /// <summary>
        /// Wartet, bis der Block im Hintergrund geschrieben ist; dessen Ende kommt über den UI-Thread.
        /// </summary>
        private void WaitForStoredValues()
        {
            while (priv_DataBase.StoreValuesAsBackgroundTask.IsBusy)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        #endregion
    }
}
