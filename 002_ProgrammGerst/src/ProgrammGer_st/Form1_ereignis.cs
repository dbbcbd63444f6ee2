/*
 * Event handlers for Form1. Bus-scan callbacks add each found module or bus node to
 * sp_NavigationPanel, and directly found modules also have their serial numbers stored in
 * _i32_ModuleIDNumber and logged to the open StreamWriter. When the scan finishes, that writer is
 * closed and the stored numbers are written again, sorted and with their module type, to a second
 * file. The other handlers refuse to exit while recording and switch the saved UI language. The
 * language handlers detach their own CheckedChanged subscriptions while they set menu check
 * states.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using System.Diagnostics;

using EASYBUSFunctions;
using EASYBUSCommands;
using ThreadSafeAccess;
using ErrorLogging;

using XML_Helper;

namespace ProgrammGerüst
{
    partial class Form1
    {
        #region Ereignisse des SysInit-Objekts
        /// <summary>
        /// Runs after the scan: closes the unsorted log that FoundModule wrote to, then writes the
        /// module count and one line per sorted address to a new UTF-8 file, which is overwritten
        /// (append false). Any exception, including a failed GetType or file access, is caught and
        /// written to the event log instead of reaching the caller.
        /// </summary>
        private void SysInit_evh_SysInitFinished(object sender, EventArgs e)
        {
            System.IO.StreamWriter StreamWriter_SortedSysInit = null;
            try
            {
                //Schreibt unsortierte Ausgabe von SysInit in StreamWriter
                StreamWriter.Close();

                //Sortierung in geklammertem File abspeichern
                StreamWriter_SortedSysInit = new System.IO.StreamWriter("C:\\Dokumente und Einstellungen\\All Users\\Desktop\\SortedSysInitNeu.TXT", false, System.Text.Encoding.UTF8);

                // Convert.ToInt16 on the array length throws OverflowException above 32767
                // modules; that lands in the catch below.
                StreamWriter_SortedSysInit.Write("Sysinit Beendet" + "\n" + "Modulanzahl: " + Convert.ToInt16(_i32_ModuleIDNumber.Length).ToString() + StreamWriter.NewLine);
                MessageBox.Show("Sysinit Beendet" + "\n" + "Modulanzahl: " + Convert.ToInt16(_i32_ModuleIDNumber.Length).ToString());

                // The helper returns an array that is walked in its returned order; the module
                // list itself keeps discovery order.
                int[] SortedArray = NeedfulThings.Sort.BubbleSort.SortedList(_i32_ModuleIDNumber);
                int ModuleCounter = 0;
                foreach (int ModuleAddress in SortedArray)
                {
                    // The counter is the 1-based position in sorted order, so the first written
                    // line reads "Modul Nummer 1" whatever its discovery position was.
                    ModuleCounter++;
                    string ModuleTypString = "";
                    // GetType fills the type text for the address; the empty initial value is what
                    // gets written if it leaves it unchanged.
                    EASYBUSFunctions.Functions.GetType(ModuleAddress, out ModuleTypString);
                    StreamWriter_SortedSysInit.Write("Modul Nummer " + Convert.ToInt16(ModuleCounter).ToString() + ", IDNummer: " + Conversions.GetIDNumberAsString((int)(ModuleAddress)) + ", ModulTyp: " + ModuleTypString + StreamWriter.NewLine);

                }

                // Reached only when every write succeeded; on an exception the catch logs but does
                // not close this writer.
                StreamWriter_SortedSysInit.Close();
            }
            catch (Exception ex)
            {
                // StackTrace(true) gathers file information; frame 0 is this handler, so the log
                // names it, and the line number reads 0 when no debug symbols are present.
                StackTrace trace = new StackTrace(true);
                string FunctionName = "Function: " + trace.GetFrame(0).GetMethod().ToString() + " in Line: " + trace.GetFrame(0).GetFileLineNumber().ToString();

                EventLogging.WriteEventLog(FunctionName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// No action when the process finishes.
        /// </summary>
        void SysInit_evh_ProcessFinished(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sender carries the event data as object[] with the serial number at index 0; a sender of
        /// another type gives null and the index throws, which is logged.
        /// </summary>
        private void SysInit_evh_FoundModule(object sender, EventArgs e)
        {
            try
            {
                object[] Values = sender as object[];

                string COMPort = "COM1";
                // Convert.ToUInt32 then an unchecked cast to Int32, so values above Int32.MaxValue
                // wrap, e.g. 4294967295 becomes -1.
                Int32 SerialNumber = (Int32)Convert.ToUInt32(Values[0]);

                sp_NavigationPanel.AddModule(COMPort, BusType.EASYBUS_SERIAL, (Int64)(SerialNumber), (short)251, (short)(-1), (short)(-1), false, (short)(-1), (short)(-1));

                //zur sortierung

                short NumberOfModules = (short)_i32_ModuleIDNumber.Length;
                // The array grows by one per found module: length 3 becomes 4 and the new serial
                // goes into index 3, which SysInitFinished later sorts.
                Array.Resize(ref _i32_ModuleIDNumber, NumberOfModules + 1);
                _i32_ModuleIDNumber[NumberOfModules] = (int)(SerialNumber);

                //schreibt in normale textdatei
                StreamWriter.Write("Modul Nummer " + Convert.ToInt16(_i32_ModuleIDNumber.Length).ToString() + " IDNummer: " + Conversions.GetIDNumberAsString(SerialNumber) + StreamWriter.NewLine);

                // DoEvents lets the form repaint and handle input during the scan, and Sleep(0)
                // yields the rest of the time slice.
                Application.DoEvents();
                System.Threading.Thread.Sleep(0);
            }
            catch (Exception ex)
            {
                StackTrace trace = new StackTrace(true);
                string FunctionName = "Function: " + trace.GetFrame(0).GetMethod().ToString() + " in Line: " + trace.GetFrame(0).GetFileLineNumber().ToString();

                EventLogging.WriteEventLog(FunctionName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Sender is object[] with the bus node ID at index 0; nodes go only to the panel, not into
        /// _i32_ModuleIDNumber, so they never appear in the sorted file.
        /// </summary>
        void SysInit_evh_FoundBusNode(object sender, EventArgs e)
        {
            try
            {
                object[] Values = sender as object[];

                string COMPort = "COM1";
                Int32 BusNodeID = (Int32)Convert.ToUInt32(Values[0]);

                sp_NavigationPanel.AddNode(COMPort, BusType.EASYBUS_SERIAL, (Int64)(BusNodeID), (short)4092);

                Application.DoEvents();
                System.Threading.Thread.Sleep(0);
            }
            catch (Exception ex)
            {
                StackTrace trace = new StackTrace(true);
                string FunctionName = "Function: " + trace.GetFrame(0).GetMethod().ToString() + " in Line: " + trace.GetFrame(0).GetFileLineNumber().ToString();

                EventLogging.WriteEventLog(FunctionName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Values[0] is the module serial and Values[2] the node it hangs on; index 1 is not read.
        /// These modules are also not added to the sorted list.
        /// </summary>
        void SysInit_evh_FoundModuleOnBusNode(object sender, EventArgs e)
        {
            try
            {
                object[] Values = sender as object[];

                string COMPort = "COM1";
                Int32 SerialNumber = (Int32)Convert.ToUInt32(Values[0]);
                Int32 BusNodeID = (Int32)Convert.ToUInt32(Values[2]);

                sp_NavigationPanel.AddModuleToNode(COMPort, BusType.EASYBUS_SERIAL, SerialNumber, (short)4092, BusNodeID, (short)251);

                Application.DoEvents();
                System.Threading.Thread.Sleep(0);
            }
            catch (Exception ex)
            {
                StackTrace trace = new StackTrace(true);
                string FunctionName = "Function: " + trace.GetFrame(0).GetMethod().ToString() + " in Line: " + trace.GetFrame(0).GetFileLineNumber().ToString();

                EventLogging.WriteEventLog(FunctionName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// No action for bus master, converter type or address assignment events.
        /// </summary>
        void SysInit_evh_FoundBusMaster(object sender, EventArgs e)
        {

        }

        void SysInit_evh_ChangedConverterType(object sender, EventArgs e)
        {

        }

        void SysInit_evh_AssigningModuleAddress(object sender, EventArgs e)
        {

        }
        #endregion

        #region Ereignisse des Hauptmenüs
        /// <summary>
        /// Closing is refused while a recording runs; the message gets the window title as its
        /// argument.
        /// </summary>
        private void HM_DateiBeenden_Click(object sender, EventArgs e)
        {
            if (RecordIsRunning)
            {
                ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.ApplicationClosingIsNotPossible, new string[] { this.Text });
            }
            else
            {
                this.Close();
            }
        }
        #endregion

        #region Ereignis des Application-Objekts
        /// <summary>
        /// Application exit events are handled with no action.
        /// </summary>
        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            
        }

        private void Application_ThreadExit(object sender, EventArgs e)
        {
            
        }
        #endregion

        #region Ereignisse für Sprachauswahl

        /// <summary>
        /// Adds or removes the same three CheckedChanged handlers; removal with a new delegate
        /// works because delegates compare by target and method. Two true calls without a false
        /// between would attach each handler twice.
        /// </summary>
        private void EnableLanguageClickEvents(bool param_b_TrueOrFalse)
        {
            if (param_b_TrueOrFalse)
            {
                HM_SpracheEnglisch.CheckedChanged += new EventHandler(this.HM_SpracheEnglisch_Click);
                HM_SpracheDeutsch.CheckedChanged += new EventHandler(this.HM_SpracheDeutsch_Click);
                HM_SpracheTschechisch.CheckedChanged += new EventHandler(this.HM_SpracheTschechisch_Click);
            }
            else
            {
                HM_SpracheDeutsch.CheckedChanged -= new EventHandler(this.HM_SpracheDeutsch_Click);
                HM_SpracheEnglisch.CheckedChanged -= new EventHandler(this.HM_SpracheEnglisch_Click);
                HM_SpracheTschechisch.CheckedChanged -= new EventHandler(this.HM_SpracheTschechisch_Click);
            }
        }

        /// <summary>
        /// CheckedChanged fires on both checking and unchecking, so the guard makes any event while
        /// English is already selected do nothing. Handlers are detached first so that setting
        /// Checked below does not run the other language handlers, then the choice is saved, a
        /// restart notice is shown and the handlers are reattached.
        /// </summary>
        private void HM_SpracheEnglisch_Click(object sender, EventArgs e)
        {
            // Damit direkt rein springt, wenn CheckBox aktiviert wird
            if (Settings.GeneralSettings.SystemLanguage != Sprache.English)
            {
                // Damit bei Click auf Checkbox nicht ein weiterer Click-Event aufgerufen wird
                this.EnableLanguageClickEvents(false);         

                Settings.GeneralSettings.SystemLanguage = Sprache.English;
                Settings.StoreDataInXMLFile();

                string s_TextForDialog;
                // The notice text is read from the XML label file in the newly chosen language.
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "SpracheWirdErstNachNeustartGewechselt", Sprache.English.ToString(), out s_TextForDialog);
                MessageBox.Show(s_TextForDialog);

                HM_SpracheDeutsch.Checked = false;
                HM_SpracheEnglisch.Checked = true;
                HM_SpracheTschechisch.Checked = false;

                this.EnableLanguageClickEvents(true);
            }
        }

        /// <summary>
        /// Same sequence as the English handler, for German: guard, detach, save, notice, check
        /// states, reattach.
        /// </summary>
        private void HM_SpracheDeutsch_Click(object sender, EventArgs e)
        {
            // Damit direkt rein springt, wenn CheckBox aktiviert wird
            if (Settings.GeneralSettings.SystemLanguage != Sprache.Deutsch)
            {
                // Damit bei Click auf Checkbox nicht ein weiterer Click-Event aufgerufen wird
                this.EnableLanguageClickEvents(false);  

                Settings.GeneralSettings.SystemLanguage = Sprache.Deutsch;
                Settings.StoreDataInXMLFile();

                string s_TextForDialog;
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "SpracheWirdErstNachNeustartGewechselt", Sprache.Deutsch.ToString(), out s_TextForDialog);
                MessageBox.Show(s_TextForDialog);

                HM_SpracheDeutsch.Checked = true;
                HM_SpracheEnglisch.Checked = false;
                HM_SpracheTschechisch.Checked = false;

                this.EnableLanguageClickEvents(true);
            }
        }

        /// <summary>
        /// Same sequence as the English handler, for Czech.
        /// </summary>
        private void HM_SpracheTschechisch_Click(object sender, EventArgs e)
        {
            // Damit direkt rein springt, wenn CheckBox aktiviert wird
            if (Settings.GeneralSettings.SystemLanguage != Sprache.Tschechisch)
            {
                // Damit bei Click auf Checkbox nicht ein weiterer Click-Event aufgerufen wird
                this.EnableLanguageClickEvents(false);

                Settings.GeneralSettings.SystemLanguage = Sprache.Tschechisch;
                Settings.StoreDataInXMLFile();

                string s_TextForDialog;
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "SpracheWirdErstNachNeustartGewechselt", Sprache.Tschechisch.ToString(), out s_TextForDialog);
                MessageBox.Show(s_TextForDialog);

                HM_SpracheTschechisch.Checked = true;
                HM_SpracheDeutsch.Checked = false;
                HM_SpracheEnglisch.Checked = false;

                this.EnableLanguageClickEvents(true);
            }
        }
        #endregion

        /// <summary>
        /// Repaints the form once the main menu closes.
        /// </summary>
        private void ms_MainMenu_MenuDeactivate(object sender, EventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on the disposing path; the base call runs in
            // both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
