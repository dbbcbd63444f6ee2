/*
 * Starts and stops measurement recordings from the main window and handles a few MDI layout menu
 * items. Starting makes sure a database file exists, rebuilds the collector and value arrays,
 * optionally asks for confirmation, and closes the single-module child windows. It then queries
 * each used module on a COM port for its alarm limits, display settings, offset and scale, writing
 * them into the module tags while a progress bar runs. If the status of the last bus call is
 * acceptable, GetModulesForNewRecording groups the tags per used port and creates the ServiceTest
 * collecting service, which sets RecordIsRunning. Stopping, behind an optional password dialog,
 * closes that service, re-enables the navigation panel context menus and clears the broken flag
 * that starting set.
 */
namespace ProgrammGerüst
{
    using EASYBUSFunctions;
    using EBS20MGlobals;
    using static EBS20MGlobals.EASYBUSNavigationPanel;
    using ErrorLogging;
    using MIDModulChild;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using XML_Helper;

    public partial class Form1 : Form
    {
        // Methods
        private void NeueAufzeichnungStarten(bool AskStartQuestion)
        {
            // Holds localized labels read from the XML file. As a local it hides the form's own
            // Text property, so assigning it anywhere in this method never changes the window
            // caption.
            string Text;
            // Without a database file the new-file handler is called once. If it ends without
            // creating one, no recording is started.
            if (!File.Exists(DataBaseName))
            {
                HM_DateiNeu_Click(null, null);
                if (!File.Exists(DataBaseName))
                {
                    return;
                }
            }

            // The start is logged with the database path before RecordIsRunning is checked, so the
            // entry is written even when a recording is already running and the start is then
            // refused.
            EventLogging.WriteEventLog(string.Format("Start new Recording\r\n{0}", DataBaseName),
                Assembly.GetExecutingAssembly(),
                EventLogEntryType.Information);

            // Funktion wird von DateiÖffnen und Aufzeichnung Starten gemeinsam genutzt. Deswegen der BoolParameter
            // Wenn er True ist wird er vorher gefragt ob er eine neue Aufzeichnung starten will
            // der StartButton in der Toolbar und der im Menu müssen ohne Frage funktionieren

            bool AufzeichnungStarten = false;

            // Status of the most recent port-open or bus call. It is carried across all modules in
            // the loop, and its final value decides whether the service is created. It starts at
            // 0, so when no module touches a port the decision passes.
            short Schnittstelloeffnen = 0;

            // A second start while recording only shows a message and leaves the running
            // recording's state untouched.
            if (!RecordIsRunning)
            {
                //Alle Variablenarrays leeren
                DatenSammler = new DataCollector.DataBase(DatenSammler.DataBaseType, DataBaseName);
                // The collector is rebuilt with its previous database type and the current file
                // name, and the three value arrays are emptied to length zero. This happens before
                // the used-module check and before the user answers the start question, so
                // declining still leaves them reset.
                DatenDammlerDienst = new DataCollector.Service[0];
                MeasuredValues = new cl_MeasuredValues[0];
                LastMeasuredValue = new cl_MeasuredValues[0];

                // Tags are saved here before the module reads, and saved again after the reads
                // have written alarm limits, display settings, offset and scale into them.
                sp_NavigationPanel.SaveModuleTags();
                if (sp_NavigationPanel.IsModuleUsedForRecording)
                {
                    // With AskStartQuestion set, only a Yes answer starts the recording; any other
                    // result leaves AufzeichnungStarten false, and the code goes straight to
                    // saving tags, refreshing the panel and signalling the wait handle.
                    if (AskStartQuestion)
                    {
                        if (EASYBUSFunctions.ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.StartRecording) == DialogResult.Yes)
                        {
                            AufzeichnungStarten = true;
                        }
                    }
                    else
                    {
                        AufzeichnungStarten = true;
                    }

                    if (AufzeichnungStarten)
                    {
                        //Child Fenster schließen wenn Module in Betrieb gehen
                        foreach (Form frmform in MdiChildren)
                        {
                            // Matching is by the full type-name string, so only that exact class
                            // is closed and derived types are not. Closing inside the loop is
                            // possible because MdiChildren returns a new array rather than a live
                            // collection.
                            if (frmform.GetType().ToString() == "MIDModulChild.MDIModulAnischt")
                            {
                                MDIModulAnischt frmDetail = (MDIModulAnischt)frmform;
                                frmDetail.Close();
                            }
                        }

                        GetMinimalCycleTimeFromModuleSettings();

                        // The array walked by the module loop. Its length, null entries included,
                        // is the divisor for the progress percentage.
                        EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] TagsToUse = sp_NavigationPanel.GetUsedModuleTags();
                        try
                        {
                            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "AufzeichnungWirdGestartet", SystemLanguage.ToString(), out Text);
                            // Disabling the form blocks mouse and keyboard input while
                            // Application.DoEvents pumps messages during the serial reads, so no
                            // menu or toolbar button can re-enter this method mid-loop. The
                            // finally block turns it back on in every outcome.
                            Enabled = false;
                            tssl_Info.Text = Text;
                            tssl_Info.Visible = true;
                            tssl_DataBaseInfo.Visible = false;
                            tssp_ProgressBar.Visible = true; //Progressbar Einschauen

                            tssp_ProgressBar.Style = ProgressBarStyle.Continuous;
                            tssp_ProgressBar.Value = 0;

                            tssp_CPULoad.Visible = false;
                            tssl_DataBaseValues.Visible = false;
                            tssl_CPULastUndUpdateZyklus.Visible = false;
                            int AnzahlModule = TagsToUse.Length;
                            int AnzahlBearbeiteteModule = 0;

                            // Lets the status strip repaint with the label and empty progress bar
                            // before the first port is opened.
                            Application.DoEvents();

                            for (int i = 0; i < TagsToUse.Length; i++)
                            {
                                // Null entries are skipped without being counted, so they still
                                // add to the divisor. With 4 entries of which one is null, the bar
                                // stops at 50 percent.
                                if (TagsToUse[i] != null)
                                {
                                    cl_Tag CurrentTag = TagsToUse[i];
                                    if (CurrentTag != null)
                                    {

                                        #region init module und getset Functions

                                        // Scratch outputs shared by every Transmit call of this
                                        // module. They are reset to 0 per module, but each read
                                        // overwrites them, so its result has to be copied into the
                                        // tag before the next call.
                                        short NichtBenoetigt = 0;
                                        int i_NichtBenoetigt = 0;
                                        double d_NichtBenoetigt = 0.0;

                                        try
                                        {
                                            // Only modules flagged for recording and sitting on a
                                            // port whose name contains "COM" are queried; all
                                            // other tags fall straight through to the progress
                                            // update.
                                            if (CurrentTag.ModuleProperties.UseModuleInRecording && CurrentTag.ModuleProperties.PortName.Contains("COM"))
                                            {
                                                // Port settings are looked up by the module's port
                                                // number; when none are found the module is skipped
                                                // without a message.
                                                ComPortContextMenuSettings TagsToUseSettings = sp_NavigationPanel.GetUsedComPortSettings(CurrentTag.ModuleProperties.PortNumber);
                                                if (TagsToUseSettings != null)
                                                {
                                                    #region RF1 oder nicht RF1

                                                    // Non-RF1 ports go through the Functions calls
                                                    // below; RF1 ports use a separate RF1Kommunikation
                                                    // object with the same read sequence.
                                                    if (TagsToUseSettings.RF1 == false)
                                                    {
                                                        if (TagsToUseSettings.GMH == true)
                                                        {
                                                            // GMH ports are first opened with the fixed
                                                            // arguments 3840 and 7 instead of the configured
                                                            // baud rate and converter. The configured pair is
                                                            // tried only if the first read returns -34.
                                                            Schnittstelloeffnen = Functions.OpenCom(CurrentTag.ModuleProperties.PortNumber, 3840, 7);
                                                        }
                                                        else
                                                        {
                                                            Schnittstelloeffnen = Functions.OpenCom(CurrentTag.ModuleProperties.PortNumber, TagsToUseSettings.BaudRate, Convert.ToInt16(TagsToUseSettings.ConverterType));
                                                        }

                                                        // A negative open status closes the port again,
                                                        // shows a localized message and breaks out of the
                                                        // whole module loop. The status stays negative, so
                                                        // the check after the loop does not start the
                                                        // recording.
                                                        if (Schnittstelloeffnen < 0)
                                                        {
                                                            Functions.CloseCom(CurrentTag.ModuleProperties.PortNumber);
                                                            string port;
                                                            string ComportFehlschlag;
                                                            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "SelectComPort", SystemLanguage.ToString(), out port);
                                                            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "AufzeichnungKonnteNichtGestartetWerden", SystemLanguage.ToString(), out Text);
                                                            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "AufzeichnungKonnteNichtGestartetWerdenFehlerMeldung", SystemLanguage.ToString(), out ComportFehlschlag);
                                                            string d_ErrorMessage = Functions.GetErrorMessage(Schnittstelloeffnen, d_NichtBenoetigt, (Int16)SystemLanguage);
                                                            // The message label is filled with the
                                                            // "SelectComPort" label as its first placeholder and
                                                            // the text from GetErrorMessage as its second.
                                                            ComportFehlschlag = string.Format(ComportFehlschlag, port, d_ErrorMessage);
                                                            MessageBox.Show(ComportFehlschlag, Text);
                                                            break;
                                                        }


                                                        #region GetSetFunctionsViaEASYBUS

                                                        // The settings reads run only for EASYBus or GMH
                                                        // ports; for any other non-RF1 setting the port is
                                                        // opened and the module gets no values here.
                                                        if (TagsToUseSettings.EASYBus || TagsToUseSettings.GMH)
                                                        {
                                                            // The extra delay from the port settings is applied
                                                            // before the first transmit on this port.
                                                            Functions.SetAdditionalDelayTime(TagsToUseSettings.AdditionalDelay);

                                                            // The measured-value read acts as a probe: its
                                                            // status decides whether the module answers at all
                                                            // before any settings are read.
                                                            Schnittstelloeffnen = Functions.Transmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.Messwert, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                            if (TagsToUseSettings.GMH == true)
                                                            {
                                                                //invalide Antwort beim GMH002, Baudrate bekannt, deshalb setzen
                                                                if (Schnittstelloeffnen == -34)
                                                                {
                                                                    // Retry after -34: close, reopen with the configured
                                                                    // baud rate and converter, and read again. The
                                                                    // status of this second read goes on to the check
                                                                    // below.
                                                                    Schnittstelloeffnen = Functions.CloseCom(CurrentTag.ModuleProperties.PortNumber);
                                                                    Schnittstelloeffnen = Functions.OpenCom(CurrentTag.ModuleProperties.PortNumber, TagsToUseSettings.BaudRate, Convert.ToInt16(TagsToUseSettings.ConverterType));
                                                                    Schnittstelloeffnen = Functions.Transmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.Messwert, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                                }
                                                                else if (Schnittstelloeffnen == 0)
                                                                {
                                                                    // A successful first read with the fixed opening
                                                                    // arguments writes baud 3840 and converter GMH50
                                                                    // into the port settings, replacing the configured
                                                                    // pair.
                                                                    TagsToUseSettings.BaudRate = 3840;
                                                                    TagsToUseSettings.ConverterType = EASYBUSCommands.Pegelwandler.GMH50;
                                                                }
                                                            }

                                                            // Statuses -38, -36 and -44 are let through like
                                                            // success, and the settings reads still run. Any
                                                            // other negative status closes the port, shows a
                                                            // message built like the COM-port one but with the
                                                            // "SeekModules" label, and leaves the loop.
                                                            if (Schnittstelloeffnen < 0 && Schnittstelloeffnen != -38 && Schnittstelloeffnen != -36 && Schnittstelloeffnen != -44)
                                                            {
                                                                Functions.CloseCom(CurrentTag.ModuleProperties.PortNumber);
                                                                string SeekModules;
                                                                string ModulFehlschlag;
                                                                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "SeekModules", SystemLanguage.ToString(), out SeekModules);
                                                                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "AufzeichnungKonnteNichtGestartetWerden", SystemLanguage.ToString(), out Text);
                                                                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "AufzeichnungKonnteNichtGestartetWerdenFehlerMeldung", SystemLanguage.ToString(), out ModulFehlschlag);
                                                                string ModulErrorMessage = Functions.GetErrorMessage(Schnittstelloeffnen, d_NichtBenoetigt, (Int16)SystemLanguage);
                                                                ModulFehlschlag = string.Format(ModulFehlschlag, SeekModules, ModulErrorMessage);
                                                                MessageBox.Show(ModulFehlschlag, Text);
                                                                break;
                                                            }

                                                            // Each double read follows one pattern: a negative
                                                            // status replaces the value with -999999.999999
                                                            // before it is stored. This way a failed read never
                                                            // leaves the previous read's number in the tag. If
                                                            // AlarmMaximum fails after AlarmMinimum returned
                                                            // 20.5, MaxAlarm becomes -999999.999999, not 20.5.
                                                            Schnittstelloeffnen = Functions.Transmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.AlarmMinimum, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                            if (Schnittstelloeffnen < 0)
                                                            {
                                                                d_NichtBenoetigt = -999999.999999;
                                                            }

                                                            CurrentTag.ModuleProperties.MinAlarm = d_NichtBenoetigt;

                                                            Schnittstelloeffnen = Functions.Transmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.AlarmMaximum, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                            if (Schnittstelloeffnen < 0)
                                                            {
                                                                d_NichtBenoetigt = -999999.999999;
                                                            }

                                                            CurrentTag.ModuleProperties.MaxAlarm = d_NichtBenoetigt;

                                                            Schnittstelloeffnen = Functions.Transmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.AlarmSummierverzögerung, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                            // Integer reads are stored without a status check.
                                                            // The int is cast to Int16 in an unchecked context,
                                                            // so a value above 32767 wraps; 40000, for example,
                                                            // becomes -25536.
                                                            CurrentTag.ModuleProperties.AlarmDelay = (Int16)i_NichtBenoetigt;

                                                            Schnittstelloeffnen = Functions.Transmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.GetAnzeigeMessart, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                            CurrentTag.ModuleProperties.AnzeigeMessArt = (Int16)i_NichtBenoetigt;

                                                            Schnittstelloeffnen = Functions.Transmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.GetAnzeigeMessEinheit, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                            CurrentTag.ModuleProperties.AnzeigeMessEinheit = (Int16)i_NichtBenoetigt;

                                                            Schnittstelloeffnen = Functions.Transmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.GetAnzeigeDezimalPunktPosition, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                            CurrentTag.ModuleProperties.AnzeigeDecimalPointPosition = (Int16)i_NichtBenoetigt;

                                                            // Pumps messages halfway through the reads so the
                                                            // window keeps repainting during the serial traffic.
                                                            Application.DoEvents();

                                                            Schnittstelloeffnen = Functions.Transmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.AnzeigeMinimum, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                            if (Schnittstelloeffnen < 0)
                                                            {
                                                                d_NichtBenoetigt = -999999.999999;
                                                            }

                                                            CurrentTag.ModuleProperties.MinDisplayRange = d_NichtBenoetigt;

                                                            Schnittstelloeffnen = Functions.Transmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.AnzeigeMaximum, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                            if (Schnittstelloeffnen < 0)
                                                            {
                                                                d_NichtBenoetigt = -999999.999999;
                                                            }

                                                            CurrentTag.ModuleProperties.MaxDisplayRange = d_NichtBenoetigt;

                                                            Schnittstelloeffnen = Functions.Transmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.Offset, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                            if (Schnittstelloeffnen < 0)
                                                            {
                                                                d_NichtBenoetigt = -999999.999999;
                                                            }

                                                            CurrentTag.ModuleProperties._Offset = d_NichtBenoetigt;

                                                            Schnittstelloeffnen = Functions.Transmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.Skalierung, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                            if (Schnittstelloeffnen < 0)
                                                            {
                                                                d_NichtBenoetigt = -999999.999999;
                                                            }

                                                            CurrentTag.ModuleProperties._Scale = d_NichtBenoetigt;

                                                            // The buffer is pre-filled with 20 NUL characters to
                                                            // match BufferLength, and both go by reference to
                                                            // TransmitString.
                                                            Int16 BufferLength = 20;

                                                            string sData = new string('\0', BufferLength);

                                                            Schnittstelloeffnen = Functions.TransmitString(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitStringFunktion.BaudrateSpeichern_20Bytes, ref NichtBenoetigt, ref sData, ref BufferLength);

                                                            // The port is closed after each module. The status
                                                            // assigned here is CloseCom's result, so for this
                                                            // branch the value that reaches the start decision
                                                            // is the close status, not the status of any read.
                                                            Schnittstelloeffnen = Functions.CloseCom(CurrentTag.ModuleProperties.PortNumber);
                                                        }
                                                        #endregion
                                                    }
                                                    else if (TagsToUseSettings.RF1 == true)
                                                    {
                                                        // A new RF1 object is created for every RF1 module,
                                                        // built from VerzeichnisPfadUndDateiName.
                                                        RF1Kommunikation.RF1 rf1com = new RF1Kommunikation.RF1(VerzeichnisPfadUndDateiName);

                                                        // The tag's port number is copied into the settings
                                                        // object before opening, so the open call below uses
                                                        // the module's own port.
                                                        TagsToUseSettings.PortNumber = CurrentTag.ModuleProperties.PortNumber;
                                                        Schnittstelloeffnen = rf1com.EBOpenCom(TagsToUseSettings.PortNumber, TagsToUseSettings.BaudRate, Convert.ToInt16(TagsToUseSettings.ConverterType));

                                                        // Sysinit runs after the port is open and before any
                                                        // module read.
                                                        Schnittstelloeffnen = rf1com.Sysinit();

                                                        // Ds ist für RF1 nicht mehr so wichtig denn die RF1 Werte werden nur bei aufzeichnungsstart ausgelesen
                                                        // und danach nur noch die SendeListe so ist es nicht mehr wichtig hier die Auflösung auszulesen
                                                        // der Wert wird momentan nur auf der Maximum Maske angezeigt, ob da der vergleich mit dem eingestell Wert stimmt?
                                                        Schnittstelloeffnen = rf1com.EBTransmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.AlarmMinimum, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                        // Same sentinel pattern as in the EASYBus branch: a
                                                        // failed double read stores -999999.999999.
                                                        if (Schnittstelloeffnen < 0)
                                                        {
                                                            d_NichtBenoetigt = -999999.999999;
                                                        }

                                                        CurrentTag.ModuleProperties.MinAlarm = d_NichtBenoetigt;

                                                        Schnittstelloeffnen = rf1com.EBTransmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.AlarmMaximum, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                        if (Schnittstelloeffnen < 0)
                                                        {
                                                            d_NichtBenoetigt = -999999.999999;
                                                        }

                                                        CurrentTag.ModuleProperties.MaxAlarm = d_NichtBenoetigt;

                                                        Schnittstelloeffnen = rf1com.EBTransmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.AlarmSummierverzögerung, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                        CurrentTag.ModuleProperties.AlarmDelay = (Int16)i_NichtBenoetigt;

                                                        Schnittstelloeffnen = rf1com.EBTransmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.GetAnzeigeMessart, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                        CurrentTag.ModuleProperties.AnzeigeMessArt = (Int16)i_NichtBenoetigt;

                                                        Schnittstelloeffnen = rf1com.EBTransmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.GetAnzeigeMessEinheit, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                        CurrentTag.ModuleProperties.AnzeigeMessEinheit = (Int16)i_NichtBenoetigt;

                                                        Schnittstelloeffnen = rf1com.EBTransmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.GetAnzeigeDezimalPunktPosition, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                        CurrentTag.ModuleProperties.AnzeigeDecimalPointPosition = (Int16)i_NichtBenoetigt;

                                                        Schnittstelloeffnen = rf1com.EBTransmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.AnzeigeMinimum, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                        if (Schnittstelloeffnen < 0)
                                                        {
                                                            d_NichtBenoetigt = -999999.999999;
                                                        }

                                                        CurrentTag.ModuleProperties.MinDisplayRange = d_NichtBenoetigt;

                                                        Schnittstelloeffnen = rf1com.EBTransmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.AnzeigeMaximum, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                        if (Schnittstelloeffnen < 0)
                                                        {
                                                            d_NichtBenoetigt = -999999.999999;
                                                        }

                                                        CurrentTag.ModuleProperties.MaxDisplayRange = d_NichtBenoetigt;

                                                        Schnittstelloeffnen = rf1com.EBTransmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.Offset, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                        if (Schnittstelloeffnen < 0)
                                                        {
                                                            d_NichtBenoetigt = -999999.999999;
                                                        }

                                                        CurrentTag.ModuleProperties._Offset = d_NichtBenoetigt;

                                                        Schnittstelloeffnen = rf1com.EBTransmit(CurrentTag.ModuleProperties.Address, EASYBUSCommands.EBTransmitFunktion.Skalierung, ref NichtBenoetigt, ref d_NichtBenoetigt, ref i_NichtBenoetigt);
                                                        if (Schnittstelloeffnen < 0)
                                                        {
                                                            d_NichtBenoetigt = -999999.999999;
                                                        }

                                                        // EBCloseCom's return value is not assigned, so in
                                                        // this branch the status of the scaling read is what
                                                        // carries on to the start decision.
                                                        rf1com.EBCloseCom();
                                                    }

                                                    #endregion
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Frame 0 of a freshly created StackTrace is this
                                            // method itself, not the code that threw. The
                                            // exception object handed to the log carries the real
                                            // origin. After logging, the loop continues with the
                                            // next module.
                                            StackTrace stackTrace = new StackTrace(true);
                                            string Fehlermeldung = "Function: " + stackTrace.GetFrame(0).GetMethod() + "in File: " + stackTrace.GetFrame(0).GetFileName() +
                                                                   " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();

                                            EventLogging.WriteEventLog(Fehlermeldung + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);

                                        }

                                        #endregion

                                        // The percentage counts modules handled before this one,
                                        // because the counter is incremented afterwards; with 4
                                        // tags the bar shows 0, 25, 50 and 75. Multiplying by
                                        // 100.0 forces floating-point division. AnzahlModule
                                        // cannot be zero here, because the loop body only runs
                                        // when TagsToUse has entries.
                                        int ProzentWert = Convert.ToInt32(100.0 * AnzahlBearbeiteteModule / AnzahlModule);

                                        // Keeps the value within the progress bar's default 0 to
                                        // 100 range; setting Value above Maximum would throw
                                        // ArgumentOutOfRangeException.
                                        if (ProzentWert > 100) ProzentWert = 100;

                                        tssp_ProgressBar.Value = ProzentWert;
                                        AnzahlBearbeiteteModule++;

                                        Application.DoEvents();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            StackTrace stackTrace = new StackTrace(true);
                            string Fehlermeldung = "Function: " + stackTrace.GetFrame(0).GetMethod() + "in File: " + stackTrace.GetFrame(0).GetFileName() +
                                                   " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();
                            EventLogging.WriteEventLog(Fehlermeldung + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                        }
                        finally
                        {
                            // Restores the status strip whether the loop finished, broke out or
                            // threw. The CPU items follow the ShowCPULoad setting again, while the
                            // database-values label stays hidden.
                            Enabled = true;
                            tssl_DataBaseInfo.Visible = true;
                            tssp_ProgressBar.Visible = false;
                            tssl_Info.Visible = false;
                            tssp_CPULoad.Visible = Settings.GeneralSettings.ShowCPULoad;
                            tssl_DataBaseValues.Visible = false;
                            tssl_CPULastUndUpdateZyklus.Visible = Settings.GeneralSettings.ShowCPULoad;
                        }

                        // The start goes ahead on a non-negative last status or on -38. After an
                        // exception in the loop, the status is whatever was assigned last before
                        // it.
                        if (Schnittstelloeffnen >= 0 || Schnittstelloeffnen == -38)
                        {
                            // The measured-value table index is reset to 0 before the service for
                            // the new recording is created.
                            MesswertenTabellenIndex = 0L;
                            // AskStartQuestion is passed on as the service's new-recording flag.
                            // When this returns false, the status text and broken flag stay
                            // unchanged.
                            if (GetModulesForNewRecording(AskStartQuestion))
                            {
                                // This local string hides the RecordIsRunning member inside the
                                // block; it holds only the localized label.
                                string RecordIsRunning;
                                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "RecordIsRunning", SystemLanguage.ToString(), out RecordIsRunning);

                                tssl_Info.Text = "";
                                tssl_Info.Visible = false;
                                tssl_DataBaseInfo.Text = DatenSammler.DataBaseType.ToString() + " " + DataBaseName + ": " + RecordIsRunning;
                                // The broken flag stays true for as long as the recording runs;
                                // AktuelleAufzeichnungStoppen sets it back to false.
                                SetBrokenFlagInXMLFile(true);

                                //Messwerte an die Unterformen übergeben
                                foreach (Form Unterformen in MdiChildren)
                                {
                                    // Only the first ModulÜbersicht2 child receives the fresh tag
                                    // array; the break skips any further ones.
                                    if (Unterformen is ModulÜbersicht2)
                                    {
                                        ModulÜbersicht2 modulÜbersicht2 = Unterformen as ModulÜbersicht2;
                                        modulÜbersicht2.MyTag = sp_NavigationPanel.GetUsedModuleTags();
                                        break;
                                    }
                                }
                            }


                        }
                    }

                    // These three calls run whenever a module is used for recording, even when the
                    // user declined, a port check failed or the service could not be created, so
                    // the wait handle is signalled in every such case.
                    sp_NavigationPanel.SaveModuleTags();
                    sp_NavigationPanel.Refresh();
                    wh_WaitUntilValuesAreUpdated.Set();
                }
                else
                {
                    // No module is marked for recording: a message is shown, followed by the
                    // balloon tips.
                    ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.NoModulInList);
                    ShowUserBalloonToolTips();
                }
            }
            else
            {
                ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.RecordIsRunning);
            }
        }

        private void tbb_NeueAufzeichnungStarten_Click(object sender, EventArgs e)
        {
            // The toolbar passes true, so the start question is shown before anything is queried.
            NeueAufzeichnungStarten(true);
        }

        private void HM_AufzeichnungStarten_Click(object sender, EventArgs e)
        {
            NeueAufzeichnungStarten(true);
            // After the start attempt the menu handler also hides the info label; on success the
            // method has already cleared its text.
            tssl_Info.Visible = false;
        }

        private void AktuelleAufzeichnungStoppen()
        {
            // When nothing is recording, stopping only shows a message and changes no state.
            if (RecordIsRunning)
            {
                string WarningTitle;
                string WarningText;
                MessageBoxIcon WarningIcon;
                MessageBoxButtons WarningButton;
                myXMLFunctions.GetProgramMessageText(XMLPath + @"\" + XMLName,
                    ErrorReport.ProgramMessages.ReallyWantToStopRecord,
                    SystemLanguage.ToString(),
                    out WarningTitle, out WarningText, out WarningIcon, out WarningButton, null);

                // The password dialog is always created but only shown when UseAuthentification is
                // set. Without it, PasswordTrue stays true and the stop goes ahead with no prompt.
                // Any dialog result other than OK ends the method silently and the recording keeps
                // running.
                EBS20MPreRelease.PasswordCheck _pc = new EBS20MPreRelease.PasswordCheck(SystemLanguage, XMLPathAndFileName);
                bool PasswordTrue = true;
                if (Settings.Security.UseAuthentification)
                {
                    if (_pc.ShowDialog() != DialogResult.OK)
                    {
                        PasswordTrue = false;
                    }
                }
                if (PasswordTrue)
                {
                    // Resets the last-values flag and gives the window its close button and
                    // maximize box back.
                    RecordWasStoppedGetLastValues = false;
                    priv_b_ShowCloseButton = true; MaximizeBox = true;


                    // RecordIsRunning is cleared before the service is closed, so code on this
                    // thread that checks the flag already sees the recording as ended when Close
                    // runs.
                    RecordIsRunning = false;
                    _st.Close();


                    // Re-enables the context menus that GetModulesForNewRecording disabled when
                    // the recording started.
                    sp_NavigationPanel.DisableComPortContextMenu(false);
                    sp_NavigationPanel.DisableComputerContextMenu(false);
                    string RecordIsStopped;
                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "RecordIsStopped", SystemLanguage.ToString(), out RecordIsStopped);
                    tssl_DataBaseInfo.Text = DatenSammler.DataBaseType.ToString() + " " + DataBaseName + ": " + RecordIsStopped;
                    sp_NavigationPanel.SaveModuleTags();
                    sp_NavigationPanel.Refresh();
                    // Clears the broken flag set at start and allows the computer to power down
                    // through EnablePowerDown.
                    SetBrokenFlagInXMLFile(false);
                    NeedfulThings.Functions.PowerSaving.EnablePowerDown();
                    return;
                }
            }
            else
            {
                ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.RecordIsntRunning);
            }
        }

        private void HM_AufzeichnungStoppen_Click(object sender, EventArgs e)
        {
            AktuelleAufzeichnungStoppen();
        }

        private void tbb_AktuelleAufzeichnungStoppen_Click(object sender, EventArgs e)
        {
            AktuelleAufzeichnungStoppen();
        }

        /// <summary>
        /// Builds one module-tag entry per used COM port, in the same order as UsedComSettings, and
        /// starts the collecting service. It returns false when an exception was logged.
        /// </summary>
        private bool GetModulesForNewRecording(bool param_b_StartNewRecording)
        {
            try
            {
                // Module[i] holds the tag set for UsedComSettings[i], looked up by the name "COM"
                // plus the number; port 3, for example, gives "COM3".
                Int16[] UsedComSettings = sp_NavigationPanel.GetUsedComPorts();
                object[] Module = new object[UsedComSettings.Length];

                Int16 Index = 0;
                foreach (Int16 UsedComPort in UsedComSettings)
                {
                    Module[Index] = sp_NavigationPanel.GetModuleTags("COM" + UsedComPort);
                    Index++;
                }

                // The service receives the exact-timestamp setting, the per-port settings, the
                // port list, the matching module array, the database file, the new-recording flag
                // and the RF1 path.
                _st = new ServiceTest.ServiceTest(Settings.GeneralSettings.UseExactTimeStamp,
                                                  sp_NavigationPanel.GetUsedComPortSettings(),
                                                  UsedComSettings,
                                                  Module, DataBaseName, param_b_StartNewRecording,
                                                  priv_str_RF1VerzeichnisPfadUndDateiName);
                // Handlers are attached after construction, so any event raised inside the
                // ServiceTest constructor itself would not reach them.
                _st.evh_CycleTimeNotComplied += CycleTimeNotComplied;
                _st.evh_ModulIDChanged += ModulIDChanged;
                _st.evh_EASYBusErrorOccured += EASYBusErrorOccured;

                _st.EnableEBBOutSupport = Settings.GeneralSettings.EBBOutSupport;

                // RecordIsRunning is set only after the service exists and its handlers are
                // attached. An exception before this line leaves it false and returns false. An
                // exception from the menu calls after it leaves it true while still returning
                // false.
                RecordIsRunning = true;

                sp_NavigationPanel.DisableComPortContextMenu(true);
                sp_NavigationPanel.DisableComputerContextMenu(true);
            }
            catch (Exception ex)
            {
                StackTrace stackTrace = new StackTrace(true);
                string Fehlermeldung = "Function: " + stackTrace.GetFrame(0).GetMethod() + "in File: " + stackTrace.GetFrame(0).GetFileName() +
                                       " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(Fehlermeldung + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                return false;
            }
            return true;

        }

        private void AddNewRecordSetInDataBase(cl_Tag.cl_ModuleProperties param_Module)
        {
            // Index, the three random values and the text stay at their zero or empty defaults for
            // both the hash calls and the new record set.
            Int16 Index = 0;
            System.Double Random1 = 0.0;
            System.Double Random2 = 0.0;
            Int16 Random3 = 0;
            String VeränderbarerText = "";
            Int16 RechnerHash = 0;
            Int16 ModulHash = 0;

            // dt feeds only the record hash. The record set itself is started with a second UtcNow
            // reading, so the two timestamps can differ by the time the hash calls take.
            System.DateTime dt = System.DateTime.UtcNow;
            EBS20MGlobals.Globals.GetModuleHashCode(param_Module.IDNumber, param_Module.Address, param_Module.PortNumber, RechnerHash, ModulHash);
            EBS20MGlobals.Globals.GetRecordHashCode(param_Module.ModuleIndexInDatabase, param_Module.AufzeichnungsIndexInDatabase,
                dt, param_Module.ModuleName, Index, Random1, Random2, Random3, VeränderbarerText);
            DatenSammler.StartNewRecordSet(param_Module.ModuleIndexInDatabase, param_Module.AufzeichnungsIndexInDatabase,
                System.DateTime.UtcNow, param_Module.ModuleName, Index, Random1, Random2, Random3, param_Module.CycleTime);
        }


        private void untereinanderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The children are tiled first, and only then is ResizeComponent called, so each
            // module view adapts to the size the layout just gave it.
            LayoutMdi(MdiLayout.TileHorizontal);

            foreach (Form Unterformen in MdiChildren)
            {
                // Same exact type-name match as when starting a recording, so only that class is
                // resized.
                if (Unterformen.GetType().ToString() == "MIDModulChild.MDIModulAnischt")
                {
                    MDIModulAnischt Singlemodul = (MDIModulAnischt)Unterformen;
                    Singlemodul.ResizeComponent();
                }
            }
        }


        private void button1_Click(object sender, EventArgs e)
        {
        }



        private void cms_COMEinstellungen_Opening(object sender, CancelEventArgs e)
        {
        }
    }
}
