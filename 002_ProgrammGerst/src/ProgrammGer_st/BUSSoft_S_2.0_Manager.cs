/*
 * Handles the main MDI form's reactions to module and child-window events in a recording
 * application. A double-click on a module in the navigation panel opens a per-module child window,
 * restores its saved layout, and wires handlers that move the child's toolstrip into the shared
 * toolStripPanel2. Other handlers save that layout again when the child closes. Event handlers for
 * cycle-time overruns, module ID changes and bus errors build localized text lines and append them
 * to the shared TextMessages array under textMessagesLock. Every handler receives its data as an
 * object[] passed in sender, with a fixed meaning per index, and most failures are written to the
 * event log instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Chart;
using DataCollector;
using EASYBUSCommands;
using EASYBUSFunctions;
using EBS20MGlobals;
using static EBS20MGlobals.EASYBUSNavigationPanel;
using ErrorLogging;
using MIDModulChild;
using NeedfulThings;
using SideNavigationPanel;
using XML_Helper;
using Functions = EASYBUSFunctions.Functions;
using Conversions = EASYBUSFunctions.Conversions;

namespace ProgrammGerüst
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Guards every resize-and-append of TextMessages in this file, so two handlers on
        /// different threads cannot both grow the array from the same length and overwrite each
        /// other's message.
        /// </summary>
        private readonly object textMessagesLock = new object();

        #region Event functions

        /// <summary>
        /// Opens a new child window for the double-clicked module, but only while RecordIsRunning.
        /// sender is an object[] whose index 0 is a shortcut flag and index 1 is the module's
        /// TreeNode. Outside recording only a message box is shown, and a module excluded from
        /// recording gets its own message box.
        /// </summary>
        void sp_NavigationPanel_evh_ModuleDoubleClicked(object sender, EventArgs e)
        {
            try
            {
                if (RecordIsRunning)
                {
                    if (priv_EnhancedErrorLogging == true)
                    {
                        EventLogging.WriteEventLog("Received Event: private void sp_NavigationPanel_evh_ModuleDoubleClicked(object sender, EventArgs e)", Assembly.GetExecutingAssembly(), EventLogEntryType.Information);
                    }

                    // args[0] = shortcutkey_Pressed
                    // args[1] = ModuleTag - World

                    object[] args = (object[])sender;

                    // A value of 0 leaves every check below passing but opens nothing, so the
                    // double-click is silently ignored.
                    int shortcutkey_Pressed = Convert.ToInt32(args[0]);
                    TreeNode tn_World = (TreeNode)args[1];
                    
                    if (tn_World != null)
                    {
                        // The node's Tag must be a cl_Tag; any other type makes the cast throw,
                        // and the outer catch logs it.
                        cl_Tag mItem_Tag = (cl_Tag)tn_World.Tag;
                        if (mItem_Tag != null)
                        {
                            if (mItem_Tag.ModuleProperties.UseModuleInRecording == true)
                            {
                                if (shortcutkey_Pressed != 0)
                                {
                                    try
                                    {
                                        MDIModulAnischt childForm = new MDIModulAnischt(mItem_Tag, DataBaseName);
                                        
                                        childForm.MdiParent = this;
                                        childForm.XMLPathAndFileName = XMLPath + XMLName;
                                        childForm.SystemLanguage = this.SystemLanguage;
                                        childForm.Settings = this.Settings;
                                        // Every handler attached here is detached again in
                                        // _MDIModulAnsicht_FormClosing. Keep both lists in step,
                                        // or a closed child keeps delegates into this form.
                                        childForm.evh_FormActivated += new EventHandler(this._MDIModulAnsicht_evh_FormActivated);
                                        childForm.evh_FormDeactivated += new EventHandler(this._MDIModulAnsicht_evh_FormDeactivated);
                                        //-------------------------------
                                        // show and hide diagram menu in specific Form
                                        childForm.evh_HideDiagramMenu += new EventHandler(this._MDIModulAnsicht_evh_HideDiagramMenu);
                                        childForm.evh_ShowDiagramMenu += new EventHandler(this._MDIModulAnsicht_evh_ShowDiagramMenu);

                                        childForm.FormClosing += new FormClosingEventHandler(this._MDIModulAnsicht_FormClosing);

                                        // -999999.999999 is compared exactly as the "no alarm"
                                        // value. It is passed to the child as that literal text,
                                        // not formatted with the module's decimal point position,
                                        // so the child can recognize it.
                                        if (mItem_Tag.ModuleProperties.MaxAlarm != -999999.999999)
                                        {
                                          childForm.SetMaxAlarm(Conversions.GetMeasuringValueAsString(mItem_Tag.ModuleProperties.MaxAlarm, mItem_Tag.ModuleProperties.AnzeigeDecimalPointPosition));
                                        }
                                        else
                                        {
                                            childForm.SetMaxAlarm("-999999.999999");
                                        }

                                        if (mItem_Tag.ModuleProperties.MinAlarm != -999999.999999)
                                        {
                                            childForm.SetMinAlarm(Conversions.GetMeasuringValueAsString(mItem_Tag.ModuleProperties.MinAlarm, mItem_Tag.ModuleProperties.AnzeigeDecimalPointPosition));
                                        }
                                        else
                                        {
                                            childForm.SetMinAlarm("-999999.999999");
                                        }
                                        
                                        // Main is the fallback tab; the local is overwritten by
                                        // the out argument of GetMDIModulAnischtWindowPreferences
                                        // below.
                                        Globals.Pages ActiveTabPage = Globals.Pages.Main;
                                        childForm.ActiveTabPage = Globals.Pages.Main;
                                        // Polls every 50 ms on the UI thread until the child
                                        // clears Initializing; nothing else on this form runs
                                        // meanwhile.
                                        do
                                        {
                                            Thread.Sleep(50);
                                        } while (childForm.Initializing);
                                        
                                        
                                        // bereich Skalierung
                                        double dblYAchsenSkalierungMin = -1999;
                                        // Default Y-axis range of -1999 to 9999. Both are passed
                                        // as out arguments below, so the call overwrites them, and
                                        // they reach the child only when that call returns true.
                                        double dblYAchsenSkalierungMax = 9999;

                                        // Reads the layout stored under the module's database
                                        // index; _MDIModulAnsicht_FormClosing writes it back
                                        // through SetMDIModulAnischtWindowPreferences when the
                                        // child closes.
                                        if (GetMDIModulAnischtWindowPreferences(out Point winPosition,
                                                                                    out Size winSize,
                                                                                    out FormWindowState winState,
                                                                                    mItem_Tag.ModuleProperties.ModuleIndexInDatabase,
                                                                                    out ActiveTabPage,
                                                                                    out dblYAchsenSkalierungMin,
                                                                                    out dblYAchsenSkalierungMax))
                                        {
                                            // Got last customer window settings from 
                                            // Databank
                                            childForm.Show();

                                            // Location and size are applied before WindowState, so
                                            // a restored Normal window keeps its saved bounds even
                                            // when the saved state is minimized or maximized.
                                            childForm.Location = winPosition;
                                            childForm.Size = winSize;
                                            childForm.WindowState = winState;

                                            childForm.dblYAchsenSkalierungMin = dblYAchsenSkalierungMin;
                                            childForm.dblYAchsenSkalierungMax = dblYAchsenSkalierungMax;
                                        }
                                        else
                                        {
                                            // maybe first MDIModulAnischt
                                            childForm.Show();
                                        }

                                        // Main was already selected before the window was shown,
                                        // so only a different saved tab needs switching.
                                        if (ActiveTabPage != Globals.Pages.Main)
                                        {
                                            childForm.ActiveTabPage = ActiveTabPage;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Frame 0 of a new StackTrace is this method itself, so
                                        // the logged file and line mark where the trace was built.
                                        // The exception passed alongside carries the real throw
                                        // location.
                                        System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                                        string message = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                                        EventLogging.WriteEventLog(message + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                                    }
                                }  // ----- If shortcutkey_pressed
                            }
                            else
                            {
                                // Modul is removed from recording
                                ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.ModulNichtInAufnahmeDoppelklick, new string[] { mItem_Tag.ModuleProperties.ModuleName });
                            }
                        }
                    }
                }
                else
                {
                    // Double-clicking a module while no recording runs shows only this message.
                    ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.MessageIfRecordMode);
                }
            }
            catch(Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string message = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(message + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        #endregion

        /// <summary>
        /// Empty handler.
        /// </summary>
        private void sc_Navigationspanel_Modulansichten_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Empty handler.
        /// </summary>
        private void sp_NavigationPanel_Scroll(object sender, ScrollEventArgs e)
        {
        }
        
        #region Event Handler
        
        /// <summary>
        /// args[0] is the child's ToolStrip. Removing it on deactivation undoes the Add in
        /// _MDIModulAnsicht_evh_FormActivated, so only the active child's toolstrip stays in the
        /// shared panel.
        /// </summary>
        void _MDIModulAnsicht_evh_FormDeactivated(object sender, EventArgs e)
        {
            object[] args = (object[])sender;
            ToolStrip childMDIToolStrip = (ToolStrip)args[0];
            this.toolStripPanel2.Controls.Remove(childMDIToolStrip);
        }

        /// <summary>
        /// Same removal as on deactivation, triggered when the child hides its diagram menu.
        /// </summary>
        void _MDIModulAnsicht_evh_HideDiagramMenu(object sender, EventArgs e)
        {
            object[] args = (object[])sender;
            ToolStrip childMDIToolStrip = (ToolStrip)args[0];
            this.toolStripPanel2.Controls.Remove(childMDIToolStrip);
        }

        /// <summary>
        /// Saves the closing child's layout, detaches the handlers attached at opening, and
        /// disposes the form. Senders that are not MDIModulAnischt are ignored.
        /// </summary>
        void _MDIModulAnsicht_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (sender is MDIModulAnischt)
            {
                MDIModulAnischt form = (MDIModulAnischt)sender;

                // Stored under the module's database index, so reopening the same module in
                // sp_NavigationPanel_evh_ModuleDoubleClicked restores this position, size, state,
                // tab and Y-axis range.
                SetMDIModulAnischtWindowPreferences(form.Location, form.Size, form.WindowState,
                    form.ModuleTag.ModuleProperties.ModuleIndexInDatabase, form.ActiveTabPage,
                    form.dblYAchsenSkalierungMin, form.dblYAchsenSkalierungMax);

                // A new delegate with the same target and method compares equal to the attached
                // one, so -= with a fresh EventHandler detaches it.
                form.evh_FormActivated -= new EventHandler(this._MDIModulAnsicht_evh_FormActivated);
                form.evh_FormDeactivated -= new EventHandler(this._MDIModulAnsicht_evh_FormDeactivated);
                // show and hide diagram menu in specific Form
                form.evh_HideDiagramMenu -= new EventHandler(this._MDIModulAnsicht_evh_HideDiagramMenu);
                form.evh_ShowDiagramMenu -= new EventHandler(this._MDIModulAnsicht_evh_ShowDiagramMenu);
                form.FormClosing -= new FormClosingEventHandler(this._MDIModulAnsicht_FormClosing);
                form.Dispose();
            }
        }

        /// <summary>
        /// args[0] is the child's ToolStrip, args[1] its cl_Tag and args[2] a stored toolstrip
        /// position.
        /// </summary>
        void _MDIModulAnsicht_evh_FormActivated(object sender, EventArgs e)
        {
            object[] args = (object[])sender;

            this.toolStripPanel2.Controls.Add((ToolStrip)args[0]);

            // The control just added is the last in the collection, which is why index Count - 1
            // addresses it.
            int lastControl = this.toolStripPanel2.Controls.Count - 1;
            this.toolStripPanel2.Controls[lastControl].Dock = DockStyle.None;
            this.toolStripPanel2.Controls[lastControl].Visible = true;
            // An empty point (0,0) means no stored position, so the panel's own placement is kept.
            if (!((Point)args[2]).IsEmpty) this.toolStripPanel2.Controls[lastControl].Location = (Point)args[2];

            if (args[1].ToString().Length > 9)
            {
                Conversions.GetIDNumberFromString(args[1].ToString().Remove(9));
                }
            else
            {
                Conversions.GetIDNumberFromString(args[1].ToString());
            }
            
            // Marks the activated child's module in the navigation panel; args[1] must be a cl_Tag
            // or this cast throws.
            sp_NavigationPanel.HighlightModule((cl_Tag)args[1]);
        }

        /// <summary>
        /// Shows the child's diagram toolstrip after removing any other toolstrip named
        /// "ts_GraphEdit", so the panel holds one diagram menu at a time.
        /// </summary>
        void _MDIModulAnsicht_evh_ShowDiagramMenu(object sender, EventArgs e)
        {
            try
            {
                object[] args = (object[])sender;

                ToolStrip ts = args[0] as ToolStrip;
                
                foreach (Control item in this.toolStripPanel2.Controls)
                {
                    // The incoming ToolStrip itself is skipped, so a child re-sending its own menu
                    // does not remove it here.
                    if ((item.Name == "ts_GraphEdit") && (item != ts))
                    {
                        this.toolStripPanel2.Controls.Remove(item);
                    }
                }

                this.toolStripPanel2.Controls.Add((ToolStrip)args[0]);

                int lastControl = this.toolStripPanel2.Controls.Count - 1;
                this.toolStripPanel2.Controls[lastControl].Dock = DockStyle.None;
                this.toolStripPanel2.Controls[lastControl].Visible = true;
                if (!((Point)args[2]).IsEmpty) this.toolStripPanel2.Controls[lastControl].Location = (Point)args[2];
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string message = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(message + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// This function is called, if Error is found at
        /// testing cycles
        /// </summary>
        void CycleTimeNotComplied(object sender, EventArgs e)
        {
            // args[0] is the module's cl_Tag and args[1] the late measurement. The localized
            // "ZyklusZeitNichtEingehalten" label has its placeholders %/String1/% to %/String7/%
            // replaced, and the result is appended to TextMessages.
            string newErrorMessage = "";
            try
            {
                object[] args = (object[])sender;
                cl_Tag mItem_Tag = (cl_Tag)args[0];
                cl_Measurment currMeasurement = (cl_Measurment)args[1];
                string newLine = "";

                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "ZyklusZeitNichtEingehalten", this.SystemLanguage.ToString(), out newLine);
                // Cycle and overrun times are rounded to whole numbers, e.g. 250.6 becomes "251".
                newLine = newLine.Replace("%/String1/%", mItem_Tag.ModuleProperties.CycleTime.ToString("0"));
                newLine = newLine.Replace("%/String2/%", mItem_Tag.ModuleProperties.OverrunTime.ToString("0"));
                newLine = newLine.Replace("%/String3/%", mItem_Tag.ModuleProperties.ModuleType.ToString());
                newLine = newLine.Replace("%/String4/%", mItem_Tag.ModuleProperties.ModuleName);
                newLine = newLine.Replace("%/String5/%", Conversions.GetIDNumberAsString((int)mItem_Tag.ModuleProperties.IDNumber));
                // The address is zero-padded to three digits, e.g. 7 becomes "007".
                newLine = newLine.Replace("%/String6/%", mItem_Tag.ModuleProperties.Address.ToString("000"));
                // The query time is converted to local time. Removing ".ffff" from the format
                // pattern drops fractional seconds, e.g. "HH:mm:ss.ffff" becomes "HH:mm:ss".
                newLine = newLine.Replace("%/String7/%", currMeasurement.QueryTime.ToLocalTime().ToString(SystemInfo.GetDateTimeFormat.Replace(".ffff", "")));
                
                newErrorMessage = newLine;
                // A negative error code adds the localized "Error" label and the code, e.g. "
                // Error: -5".
                if (currMeasurement.ErrorCode < 0)
                {
                    XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "Error", this.SystemLanguage.ToString(), out newLine);
                    newErrorMessage += " " + newLine + ": " + currMeasurement.ErrorCode;
                }
                
                lock (this.textMessagesLock)
                {
                    // Grows the array by exactly one slot per message. A null TextMessages makes
                    // this throw, and the catch below only logs it, so the message is lost.
                    Array.Resize<string>(ref this.TextMessages, this.TextMessages.Length + 1);
                    this.TextMessages[this.TextMessages.Length - 1] = newErrorMessage;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string message = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(message + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// sender is an object[] holding the old module ID text, the old ID as a number, the COM
        /// port number and the new ID. The change is reported at once in a message box, and an
        /// entry is appended to TextMessages.
        /// </summary>
        void ModulIDChanged(object sender, EventArgs e)
        {
            string newErrorMessage = "";
            string OldModulIDNr, OldIDAsInt, ComPort, NewModulIDNr;
            
            try
            {
                object[] args = (object[])sender;
                //0= OldModulIDNr
                //1= OldModulIDAsInt
                //2= COM-Port
                //3= NewIDNr

                OldIDAsInt = Conversions.GetIDNumberAsString(Convert.ToInt32(args[1]));
                // The port number gets a "COM" prefix, e.g. 3 becomes "COM3".
                ComPort = "COM" + args[2];
                NewModulIDNr = Conversions.GetIDNumberAsString(Convert.ToInt32(args[3]));
                
                OldModulIDNr = args[0].ToString();
                
                lock (this.textMessagesLock)
                {

                    {
                        newErrorMessage = "";
                        // The message box is modal and shown inside the lock, so other handlers
                        // appending to TextMessages wait until it is closed.
                        ErrorReport.ShowMessageBox("IDNummerIstGeändert", OldIDAsInt.ToString(), ComPort, NewModulIDNr.ToString(), OldModulIDNr);
                    }

                    // newErrorMessage is still empty here, so the entry appended is an empty
                    // string.
                    Array.Resize<string>(ref this.TextMessages, this.TextMessages.Length + 1);
                    this.TextMessages[this.TextMessages.Length - 1] = newErrorMessage;
                }
                // Repaints the navigation panel so it shows the new ID; each DoEvents lets the
                // pending paint messages run before the next step.
                this.sp_NavigationPanel.Refresh(); 
                Application.DoEvents();
                this.sp_NavigationPanel.Update();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string message = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(message + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }
        
        /// <summary>
        /// This function is called, after an error is sent by the EASYBUS.dll
        /// </summary>
        void EASYBusErrorOccured(object sender, EventArgs e)
        {
            // sender is an object[] holding the cl_Tag, the error code, the measured value and the
            // query time in UTC. The reads below sit outside the try, so a bad entry (e.g. a code
            // outside the Int16 range) throws to the caller instead of being logged.
            string newErrorMessage = "";

                object[] args = (object[])sender;
                // as yields null for a non-cl_Tag entry. The first property access inside the try
                // then throws, the exception is logged, and no message is appended.
                cl_Tag mItem_Tag = args[0] as cl_Tag;
                string newLine = "";
                Int16 Module_ErrorCode = Convert.ToInt16(args[1]);
                double Module_Value = Convert.ToDouble(args[2]);
                DateTime Module_QueryTmImUTC = Convert.ToDateTime(args[3]);
            try
            {
                DateTime Module_QueryTm = Module_QueryTmImUTC.ToLocalTime();

                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "FehlerAufgetreten", this.SystemLanguage.ToString(), out newLine);
                newLine = newLine.Replace("%/String1/%", Module_ErrorCode.ToString());
                // Localized text for the error code and value, with the language passed as its
                // numeric value.
                newLine = newLine.Replace("%/String2/%", Functions.GetErrorMessage(Module_ErrorCode, Module_Value, (short)this.SystemLanguage));
                newLine = newLine.Replace("%/String3/%", mItem_Tag.ModuleProperties.ModuleType.ToString());
                newLine = newLine.Replace("%/String4/%", mItem_Tag.ModuleProperties.ModuleName);
                newLine = newLine.Replace("%/String5/%", Conversions.GetIDNumberAsString((int)mItem_Tag.ModuleProperties.IDNumber));
                newLine = newLine.Replace("%/String6/%", mItem_Tag.ModuleProperties.Address.ToString("000"));
                // Module_QueryTm is already local, and ToLocalTime on a Local-kind DateTime
                // returns it unchanged, so the time is not shifted twice.
                newLine = newLine.Replace("%/String7/%", Module_QueryTm.ToLocalTime().ToString(SystemInfo.GetDateTimeFormat.Replace(".ffff", "")));

                newErrorMessage = newLine;
                lock (this.textMessagesLock)
                {
                    Array.Resize<string>(ref this.TextMessages, this.TextMessages.Length + 1);
                    this.TextMessages[this.TextMessages.Length - 1] = newErrorMessage;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string message = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(message + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }

        }

        #endregion

        #region HM_Einstellungen
        

        /// <summary>
        /// Empty handler.
        /// </summary>
        private void HM_EinstellungenModuleAuswaehlen_Click(object sender, EventArgs e)
        {

        }

        #endregion

        void GetModuleProperties_evh_ProcessFinished(object sender, EventArgs e)
        {
            GetModuleProperties s = (GetModuleProperties)sender;
        }

        /// <summary>
        /// Opens and closes COM1 at 4800 baud, then starts a background "ParameterSatz" transfer on
        /// port 1 with the same settings.
        /// </summary>
        private void HM_EinstellungenCOMPort_Click(object sender, EventArgs e)
        {
            Functions.OpenCom(1, 4800, 6);
            Functions.CloseCom(1);
            EBTransmitInBackgroundII backgroundTransmitCOM1_Parameter = new EBTransmitInBackgroundII();
            backgroundTransmitCOM1_Parameter.PortSettings(1, 4800, 6);

            backgroundTransmitCOM1_Parameter.StartProcessInBackground(1, EBTransmitFunktion.ParameterSatz);

            // Spins without sleeping on the UI thread until the transfer reports finished. The
            // progress bar is switched to marquee only afterwards.
            do
            {
            } while (backgroundTransmitCOM1_Parameter.ProcessFinished == false);
            this.tssp_ProgressBar.Style = ProgressBarStyle.Marquee;
        }

        #region Hilfemenü

        /// <summary>
        /// Builds and shows the program and DLL version text. Extra diagnostics appear only when
        /// the main program's file version marks a release candidate.
        /// </summary>
        private void HM_HelpQuestionMark_Click(object sender, EventArgs e)
        {
            try
            {
                bool showCompanyName = true;
                // ## Programm/dll versionen als Messagebox anzeigen
                bool ifReleaseVersion;
                System.Reflection.Assembly mainAssembly = System.Reflection.Assembly.GetEntryAssembly();
                System.Reflection.Module[] AssemblyModules = mainAssembly.GetModules();
                ifReleaseVersion = true;
                FileVersionInfo viMainProgrammVersionInfo = FileVersionInfo.GetVersionInfo(AssemblyModules[0].FullyQualifiedName);
                // A match on this company name sets showCompanyName to false. That hides the
                // System32 DLL line and any DLL whose name contains both "EASYB" and "EBS20".
                if (viMainProgrammVersionInfo.CompanyName.Contains("BELSAVIA Ixvaza GmbH"))
                {
                    showCompanyName = false;
                }


                try
                {
                    // Saves and then reloads the module tags; a failure is only logged and the
                    // version box is still shown.
                    sp_NavigationPanel.SaveModuleTags();
                    sp_NavigationPanel.GetModuleTags();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                    string message = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                    EventLogging.WriteEventLog(message + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
                }

                string MyFileVersionmsg = "";

                viMainProgrammVersionInfo = SystemInfo.GetFileInfoFromMainProgramm();
                MyFileVersionmsg = this.Text + " V" + viMainProgrammVersionInfo.FileMajorPart + "." + viMainProgrammVersionInfo.FileMinorPart;
                if (viMainProgrammVersionInfo.FilePrivatePart > 0)
                {
                    MyFileVersionmsg += "RC\t" + viMainProgrammVersionInfo.FileBuildPart + "." + viMainProgrammVersionInfo.FilePrivatePart;
                    ifReleaseVersion = false;

                    #region --- DLL files ---
                    // Only DLLs directly in the current directory are listed, each with its full
                    // four-part version and with the directory prefix removed from its name.
                    string[] files = Directory.GetFiles(SystemInfo.CurrentDirectory, "*.dll", SearchOption.TopDirectoryOnly);
                    foreach (string file in files)
                    {
                        FileVersionInfo AssemblyInformation = FileVersionInfo.GetVersionInfo(file);

                        if (AssemblyInformation != null)
                        {
                            // Skips a DLL only when showCompanyName is false and its file name
                            // contains both markers; otherwise every DLL is listed.
                            if (!(showCompanyName == false && AssemblyInformation.FileName.Contains("EASYB") && AssemblyInformation.FileName.Contains("EBS20")))
                            {
                                MyFileVersionmsg += "\n";
                                MyFileVersionmsg += AssemblyInformation.FileName.Replace(SystemInfo.CurrentDirectory + @"\", "") + " V";
                                MyFileVersionmsg += AssemblyInformation.FileMajorPart + "." + AssemblyInformation.FileMinorPart + "." + AssemblyInformation.FileBuildPart + "." + AssemblyInformation.FilePrivatePart;
                            }
                        }
                    }
                    #endregion
                }


                // 32bit Dll
                if ((showCompanyName == true) && (File.Exists(SystemInfo.DirectoryPath.System32 + @"\EASYB32E.dll") == true))
                {
                    viMainProgrammVersionInfo = FileVersionInfo.GetVersionInfo(SystemInfo.DirectoryPath.System32 + @"\EASYB32E.dll");
                    if (viMainProgrammVersionInfo.FilePrivatePart > 0)
                    {
                        MyFileVersionmsg += "\n";
                        MyFileVersionmsg += viMainProgrammVersionInfo.FileName.Replace(SystemInfo.CurrentDirectory + @"\", "") + " V";
                        MyFileVersionmsg += viMainProgrammVersionInfo.FileMajorPart + "." + viMainProgrammVersionInfo.FileMinorPart + "." + viMainProgrammVersionInfo.FileBuildPart + " Beta " + viMainProgrammVersionInfo.FilePrivatePart;
                    }
                    else
                    {
                        MyFileVersionmsg += "\n";
                        MyFileVersionmsg += viMainProgrammVersionInfo.FileName.Replace(SystemInfo.CurrentDirectory + @"\", "") + " V";
                        MyFileVersionmsg += viMainProgrammVersionInfo.FileMajorPart + "." + viMainProgrammVersionInfo.FileMinorPart + "." + viMainProgrammVersionInfo.FileBuildPart;
                    }
                }



                // For non-release builds, adds the host name, the host's first IP address, fixed
                // notes, paths and the GUID. An empty address list throws, and the outer catch
                // then logs it without showing the box.
                if (ifReleaseVersion == false)
                {
                    string hostName = Dns.GetHostName(); // Retrive the Name of HOST
                    IPHostEntry myIP = Dns.GetHostEntry(hostName);
                    MyFileVersionmsg += "\nHostName: " + hostName + "   IP:" + myIP.AddressList[0].ToString().Replace("{", "").Replace("}", "") + "\n";
                    MyFileVersionmsg += "\n\n--------------------------------------------------\nUpcoming changes:\n";
                    MyFileVersionmsg += "- Language:\n";
                    MyFileVersionmsg += " \to fr in future release\n";
                    MyFileVersionmsg += "- Database:\n";
                    MyFileVersionmsg += " \to Actual no support of useraccounts\n";

                    MyFileVersionmsg += "Application Path: " + Globals.ApplicationPath.ToString() + "\n";
                    MyFileVersionmsg += "System32: " + SystemInfo.DirectoryPath.System32.ToString() + "\n";
                    
                    MyFileVersionmsg += "GUID: " + Globals.GUID.ToString() + "\n";
                    MyFileVersionmsg += "---------------------------------------------------------------------------------\n";
                }

                System.Windows.Forms.MessageBox.Show(MyFileVersionmsg, "Info", System.Windows.Forms.MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                string message = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + "\tin Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(message + " failed...\n", Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
        }
        #endregion
        #region HM_Einstellungen
        
        /// <summary>
        /// Tests the database connection by having the data collector create all tables it needs.
        /// </summary>
        private void HM_EinstellungenDatenbankVerbindungTesten_Click(object sender, EventArgs e)
        {
            this.DatenSammler.EstablishAllNeededTables();
        }

        #endregion
        
       
        /// <summary>
        /// Gets the pure TimeSpan from all Modules, which are part of the
        /// Recording. 
       /// </summary>
        private void GetMinimalCycleTimeFromModuleSettings()
        {
            // Starts at TimeSpan.MaxValue, so the result stays MaxValue when no module takes part
            // in recording.
            privtsMinimalCycleTime = TimeSpan.MaxValue;

            TimeSpan dummyTS;

            // Module Prüfen
            foreach (cl_Tag item in this.sp_NavigationPanel.GetUsedModuleTags())
            {
                // Each module is checked in its own try; an exception from one tag is swallowed so
                // the scan continues with the next.
                try
                {
                    if (item != null)
                    {
                        if (item.ModuleProperties != null)
                        {
                            if (item.ModuleProperties.UseModuleInRecording == true)
                            {
                                // CycleTime is read as milliseconds at 10,000 ticks each, e.g. 250
                                // gives 2,500,000 ticks = 0.25 s. The cast to long drops any
                                // fraction of a tick.
                                dummyTS = new TimeSpan((long)(10000 * item.ModuleProperties.CycleTime));
                                if (dummyTS < privtsMinimalCycleTime)
                                {
                                    privtsMinimalCycleTime = dummyTS;
                                }
                            }
                        }
                        
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
