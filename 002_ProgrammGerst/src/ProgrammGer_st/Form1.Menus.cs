/*
 * Saves and restores the size, position, state, active tab and Y-axis limits of each module view
 * window in an XML file under the local application data folder. Each entry is keyed by the
 * module's database index together with its MDI window index. Form1_FormClosing writes these
 * values for every open module view before closing it, and GetMDIModulAnischtWindowPreferences
 * reads them back by the same keys. The menu handlers create or open the SQLite database, open the
 * data viewer, database manager, module overview and settings dialogs, and start a bus
 * initialisation. A timer that starts when a data viewer closes deletes temporary .db3 files every
 * five seconds.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Diagnostics;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;

using System.Xml;

using EASYBUSCommands;

using EASYBUSFunctions;

namespace ProgrammGerüst
{
    public partial class Form1 : Form
    {
        /*Methods*/


        private bool SetMDIModulAnischtWindowPreferences(Point param_Location, Size param_Size, FormWindowState param_WindowState, 
                                                            long param_i64_ModuleIndexInDataBase, 
                                                            EBS20MGlobals.Globals.Pages param_ActiveTabPage, 
                                                            double dblYAchsenSkalierungMin,
                                                            double dblYAchsenSkalierungMax)
        {/*Rückgabewerte*/
            /*True - Erfolgreich
             *False - Fehlgeschlagen
             */

            try
            {/*Variablen*/
                // The layout file lives in a folder named after the application GUID under the
                // local application data directory; GetMDIModulAnischtWindowPreferences builds the
                // same path, so both must change together.
                string str_PathAndFile = NeedfulThings.SystemInfo.DirectoryPath.LocalApplicationData + "\\" +
                                            EBS20MGlobals.Globals.GUID + "\\" + "ModuleWindows.lst";
                XmlDocument Document = new XmlDocument();
                int ModuleWindow;

                // Each entry is keyed by two numbers, the module's database index and the window
                // index this call writes to ModuleWindow; e.g. module 42 shown in window 3 is
                // stored with attributes "42" and "3", and both must match for an entry to be
                // updated or read.
                GetMDIModulAnsichtIndex(param_i64_ModuleIndexInDataBase, out ModuleWindow);

                /*Ist die Datei nicht vohanden, so schreibe alle Daten in die Datei*/
                if (!File.Exists(str_PathAndFile))
                {
                    // First run: the file is created empty and then fully rewritten by
                    // Document.Save below; if the GUID folder does not exist, File.Create throws,
                    // the error is logged and the method ends with false.
                    try
                    {
                        /*Datei anlegen*/
                        FileStream fileStream = File.Create(str_PathAndFile);
                        // Disposing the stream at once releases the file handle, so Document.Save
                        // can open the same file later.
                        fileStream.Dispose();

                        /*Baumstruktur aufbauen*/
                        XmlNode RootNode = Document.CreateElement("ModuleWindows");

                        // Child elements are appended in a fixed order, X, Y, Width, Height,
                        // FormWindowState, ActiveTabPage, MinYSkalierung, MaxYSkalierung, because
                        // updating and reading address them only by position 0 to 7, not by name.
                        XmlNode NewNode = Document.CreateElement("Module");

                        /*ModuleIndexInDataBase*/
                        XmlAttribute NewAttribiute = Document.CreateAttribute("ModuleIndexInDataBase");
                        NewAttribiute.InnerText = param_i64_ModuleIndexInDataBase.ToString();
                        NewNode.Attributes.Append(NewAttribiute);

                        /*ModuleIndexInMDIChildForms*/
                        NewAttribiute = Document.CreateAttribute("ModuleIndexInMDIChildForms");
                        NewAttribiute.InnerText = ModuleWindow.ToString();
                        NewNode.Attributes.Append(NewAttribiute);

                        NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.X", param_Location.X), true));
                        NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.Y", param_Location.Y), true));
                        NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.Width", param_Size.Width), true));
                        NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.Height", param_Size.Height), true));
                        // Enums are stored as their integer values, e.g. FormWindowState.Maximized
                        // as 2, and are cast back from int when read.
                        NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.FormWindowState", Convert.ToInt32(param_WindowState)), true));
                        NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.ActiveTabPage", Convert.ToInt32(param_ActiveTabPage)), true));
                        // The Y-axis limits have their own try block: if adding them fails, the
                        // error is logged and the entry is still saved with six children, which
                        // the reader treats as an entry without limits.
                        try
                        {
                            // The doubles are written with the invariant culture, so 12.5 is
                            // stored as "12.5" even on a German system, where the current culture
                            // would give "12,5"; the reader parses with the same culture.
                            NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.MinYSkalierung", dblYAchsenSkalierungMin.ToString(System.Globalization.CultureInfo.InvariantCulture)), true));
                            NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.MaxYSkalierung", dblYAchsenSkalierungMax.ToString(System.Globalization.CultureInfo.InvariantCulture)), true));
                        }
                        catch (Exception Exe)
                        {
                            StackTrace stackTrace = new StackTrace(true);
                            // Frame 0 of a trace made here is this method itself, so the log names
                            // this method and the line of the catch block, not the line that
                            // threw; without debug symbols the file name is null and is
                            // concatenated as empty.
                            string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                            ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", Assembly.GetExecutingAssembly(), Exe, System.Diagnostics.EventLogEntryType.Error);
                        }

                        RootNode.AppendChild(NewNode);
                        Document.AppendChild(RootNode);

                        // Save overwrites the empty file created above with a document holding
                        // this single entry.
                        Document.Save(str_PathAndFile);

                        return true;
                    }
                    catch (Exception Exe)
                    {
                        StackTrace stackTrace = new StackTrace(true);
                        string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                        // A failure while creating or saving the first file is only logged;
                        // control then falls through to the final return false.
                        ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", Assembly.GetExecutingAssembly(), Exe, System.Diagnostics.EventLogEntryType.Error);
                    }
                }
                else
                {/*Lade die Datei und schreibe die neuen Daten rein*/
                    // Load sits outside the inner try, so a missing or malformed file is handled
                    // by the outer catch, which also ends in false.
                    Document.Load(str_PathAndFile);

                    try
                    {
                        // If the root element ModuleWindows is missing, RootNode is null and the
                        // loop below throws, which the catch after it logs.
                        XmlNode RootNode = Document.SelectSingleNode("ModuleWindows");
                        bool bFound = false;
                        foreach (XmlNode Node in RootNode.SelectNodes("Module"))
                        {
                            // Attribute values are parsed back with Convert, so an entry lacking
                            // either attribute or holding non-numeric text throws and stops the
                            // whole update.
                            if (Node != null)
                            {
                                /*Wenn wir in dem Module sind, was gesucht wird*/
                                if ((param_i64_ModuleIndexInDataBase == Convert.ToInt64(Node.Attributes["ModuleIndexInDataBase"].InnerText)) &&
                                    (ModuleWindow == Convert.ToInt32(Node.Attributes["ModuleIndexInMDIChildForms"].InnerText)))
                                {
                                    // Existing values are overwritten by position, so the child
                                    // order must match the order used when entries are created; an
                                    // entry with fewer than six children throws here.
                                    Node.ChildNodes[0].InnerXml = param_Location.X.ToString();
                                    Node.ChildNodes[1].InnerXml = param_Location.Y.ToString();

                                    Node.ChildNodes[2].InnerXml = param_Size.Width.ToString();
                                    Node.ChildNodes[3].InnerXml = param_Size.Height.ToString();

                                    Node.ChildNodes[4].InnerXml = Convert.ToInt32(param_WindowState).ToString();

                                    Node.ChildNodes[5].InnerXml = Convert.ToInt32(param_ActiveTabPage).ToString();
                                    try
                                    {
                                        // Positions 6 and 7 exist only in entries written with
                                        // Y-axis limits; for an entry with six children this
                                        // throws, is logged, and the other values are still saved.
                                        Node.ChildNodes[6].InnerXml = dblYAchsenSkalierungMin.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                        Node.ChildNodes[7].InnerXml = dblYAchsenSkalierungMax.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch (Exception Exe)
                                    {
                                        StackTrace stackTrace = new StackTrace(true);
                                        string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                                        ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", Assembly.GetExecutingAssembly(), Exe, System.Diagnostics.EventLogEntryType.Error);
                                    }

                                    // The search stops at the first entry matching both keys, so a
                                    // duplicate further down is left untouched.
                                    bFound = true;
                                    break;
                                }
                            }
                        }

                        /*Wenn nicht vorhanden dann neu anlegen*/
                        if (!bFound)
                        {
                            // No matching entry: a new one is built with the same attributes and
                            // child order as in the first-run branch and added under the existing
                            // root.
                            XmlNode NewNode = Document.CreateElement("Module");

                            /*ModuleIndexInDataBase*/
                            XmlAttribute NewAttribiute = Document.CreateAttribute("ModuleIndexInDataBase");
                            NewAttribiute.InnerText = param_i64_ModuleIndexInDataBase.ToString();
                            NewNode.Attributes.Append(NewAttribiute);

                            /*ModuleIndexInMDIChildForms*/
                            NewAttribiute = Document.CreateAttribute("ModuleIndexInMDIChildForms");
                            NewAttribiute.InnerText = ModuleWindow.ToString();
                            NewNode.Attributes.Append(NewAttribiute);

                            NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.X", param_Location.X), true));
                            NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.Y", param_Location.Y), true));
                            NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.Width", param_Size.Width), true));
                            NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.Height", param_Size.Height), true));
                            NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.FormWindowState", Convert.ToInt32(param_WindowState)), true));
                            NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.ActiveTabPage", Convert.ToInt32(param_ActiveTabPage)), true));
                            try
                            {
                                NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.MinYSkalierung", dblYAchsenSkalierungMin.ToString(System.Globalization.CultureInfo.InvariantCulture)), true));
                                NewNode.AppendChild(Document.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.MaxYSkalierung", dblYAchsenSkalierungMax.ToString(System.Globalization.CultureInfo.InvariantCulture)), true));
                            }
                            catch (Exception Exe)
                            {
                                StackTrace stackTrace = new StackTrace(true);
                                string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                                ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", Assembly.GetExecutingAssembly(), Exe, System.Diagnostics.EventLogEntryType.Error);
                            }

                            RootNode.AppendChild(NewNode);
                            Document.AppendChild(RootNode);
                        }

                        // The whole document is written back, whether an entry was updated or
                        // added.
                        Document.Save(str_PathAndFile);

                        return true;
                    }
                    catch (Exception Exe)
                    {
                        StackTrace stackTrace = new StackTrace(true);
                        string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                        ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", Assembly.GetExecutingAssembly(), Exe, System.Diagnostics.EventLogEntryType.Error);
                    }
                }
            }
            catch (Exception Exe)
            {
                StackTrace stackTrace = new StackTrace(true);
                string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", Assembly.GetExecutingAssembly(), Exe, System.Diagnostics.EventLogEntryType.Error);
            }
            return false;
        } /*bool SetMDIModulAnischtWindowPreferences (...)*/


        /// <summary>
        /// Reads back the layout that SetMDIModulAnischtWindowPreferences stored for one module and
        /// window index; the out values start as defaults and are replaced only when a matching
        /// entry is found, so callers get usable values even when false is returned.
        /// </summary>
        private bool GetMDIModulAnischtWindowPreferences(out Point param_Location, out Size param_Size, out FormWindowState param_WindowState,
                                                            long param_i64_ModuleIndexInDataBase,
                                                            out EBS20MGlobals.Globals.Pages param_ActiveTabPage,
                                                            out double dblYAchsenSkalierungMin,
                                                            out double dblYAchsenSkalierungMax)
        {/*Rückgabewerte*/
            /*True - Einstellungen gefunden
             *False - Keine Einstellungen oder Fehler
             */
            param_Location = new Point();
            param_Size = new Size();
            param_WindowState = FormWindowState.Normal;
            param_ActiveTabPage = EBS20MGlobals.Globals.Pages.GrossAnzeige;
            // Default Y-axis limits, kept when no entry is found or the matching entry has no
            // limit children.
            dblYAchsenSkalierungMin = -1999;
            dblYAchsenSkalierungMax = 9999;

            try
            {/*Variablen*/
                string str_PathAndFile = NeedfulThings.SystemInfo.DirectoryPath.LocalApplicationData + "\\" +
                                            EBS20MGlobals.Globals.GUID + "\\" + "ModuleWindows.lst";
                XmlDocument Document = new XmlDocument();
                int ModuleWindow;

                // No file yet, e.g. on first start: return false with the defaults set above.
                if (!File.Exists(str_PathAndFile))
                    return false;

                // The window index is matched the same way as SetMDIModulAnischtWindowPreferences stores it.
                GetMDIModulAnsichtIndex(param_i64_ModuleIndexInDataBase, out ModuleWindow);

                Document.Load(str_PathAndFile);

                // Returns at the first entry whose two attributes both match; a missing root
                // element throws and ends in the catch with false.
                foreach (XmlNode Node in Document.SelectSingleNode("ModuleWindows").SelectNodes("Module"))
                {
                    if ((param_i64_ModuleIndexInDataBase == Convert.ToInt64(Node.Attributes["ModuleIndexInDataBase"].InnerText)) &&
                        (ModuleWindow == Convert.ToInt32(Node.Attributes["ModuleIndexInMDIChildForms"].InnerText)))
                    {
                        // Values are read by position 0 to 5 in the order they were written;
                        // Convert.ToInt32 turns "120" into 120, while empty or non-numeric text
                        // throws, and the method returns false with whatever out values were
                        // already set.
                        param_Location = new Point(Convert.ToInt32(Node.ChildNodes[0].InnerXml), Convert.ToInt32(Node.ChildNodes[1].InnerXml));
                        param_Size = new Size(Convert.ToInt32(Node.ChildNodes[2].InnerXml), Convert.ToInt32(Node.ChildNodes[3].InnerXml));
                        param_WindowState = (FormWindowState)Convert.ToInt32(Node.ChildNodes[4].InnerXml);
                        param_ActiveTabPage = (EBS20MGlobals.Globals.Pages)Convert.ToInt32(Node.ChildNodes[5].InnerXml);

                        // Entries written without the Y-axis limits keep the default scaling.
                        if (Node.ChildNodes.Count > 7)
                        {
                            // Parsed with the invariant culture to match how the limits are
                            // written, so "12.5" reads back as 12.5 whatever the system locale.
                            dblYAchsenSkalierungMin = Convert.ToDouble(Node.ChildNodes[6].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                            dblYAchsenSkalierungMax = Convert.ToDouble(Node.ChildNodes[7].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        return true;
                    }
                }
            }
            catch (Exception Exe)
            {
                StackTrace stackTrace = new StackTrace(true);
                string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + "in File: " + stackTrace.GetFrame(0).GetFileName() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", Assembly.GetExecutingAssembly(), Exe, System.Diagnostics.EventLogEntryType.Error);
            }
            // Reached on any exception or when no entry matches both keys.
            return false;
        } /*bool GetMDIModulAnischtWindowPreferences (...)*/


        /*EVENTs*/
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled up front, so any exception before the decision below keeps the
            // main window open, as does the catch itself.
            e.Cancel = true;

            try
            {/*Setze den StartFlag auch auf false*/
                // Runs before the recording check, so the flag is cleared even when the close is
                // then refused.
                SetFirstStartFlagInXMLFile(false);

                if (RecordIsRunning)
                {
                    e.Cancel = true;

                    // While a recording is running the close stays cancelled; the window caption
                    // is passed as the message argument.
                    ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.AufzeichnungLäuftAnwendungKannNichtBeendetWerden, new string[] { Text });
                }
                else
                {
                    e.Cancel = false;

                    /*Sichern der MDI Child Fenster Eigenschaften*/
                    sp_NavigationPanel.SaveModuleTags();

                    /*Sichern der MDI Child Fenster Eigenschaften*/
                    foreach (Form For in MdiChildren)
                    {
                        // Layout is saved for module view children only, and before the child is
                        // closed, so Location, Size and WindowState are read from the still-open
                        // form.
                        if (For is MIDModulChild.MDIModulAnischt)
                        {
                            MIDModulChild.MDIModulAnischt MDIModulChild = (MIDModulChild.MDIModulAnischt)For;

                            // The module's database index comes through the child's tag; it is the
                            // key GetMDIModulAnischtWindowPreferences later uses to restore this
                            // window.
                            var tag = MDIModulChild.ModuleTag;
                            var module = tag.ModuleProperties;
                            var ModuleIndexInDatabase = module.ModuleIndexInDatabase;
                            SetMDIModulAnischtWindowPreferences(For.Location, For.Size, For.WindowState, 
                                                                    ModuleIndexInDatabase, 
                                                                    MDIModulChild.ActiveTabPage,
                                                                    MDIModulChild.dblYAchsenSkalierungMin,
                                                                    MDIModulChild.dblYAchsenSkalierungMax);
                        }
                        else if (For is MIDModulChild.ModulÜbersicht2)
                        {
                            MIDModulChild.ModulÜbersicht2 MDIModulChild = (MIDModulChild.ModulÜbersicht2)For;
                        }

                        // Every MDI child is closed here, whatever its type.
                        For.Close();
                    }

                    /*Sichern der Daten in der INI dabei Fehlerfunktionen ausser acht lassen*/
                    Settings.WindowPreferences.Location = Location;
                    Settings.WindowPreferences.Size = Size;
                    Settings.WindowPreferences.FormWindowState = WindowState;

                    // Besides the main window values set above, the pending garbage file list and
                    // the navigation panel's visibility and width go into Settings;
                    // StoreDataInXMLFile then writes them all in one step.
                    Settings.GeneralSettings.GarbageFiles = priv_ArrayOfFilesToDelete;
                    Settings.GeneralSettings.ModulAnsichtAktiv = HM_AnsichtNavigationsPanelAnzeigen.Checked;
                    Settings.GeneralSettings.ModulAnsichtBreite = panel1.Width;
                    Settings.StoreDataInXMLFile();

                    e.Cancel = false;
                }
                
            }
            catch (Exception Exe)
            {
                StackTrace stackTrace = new StackTrace(true);
                string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() +
                                         " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), Exe, System.Diagnostics.EventLogEntryType.Error);

                // Any failure while saving leaves the application running.
                e.Cancel = true;
            }
        } /*void Form1_FormClosing(...)*/

        private void b_PopulateDataGrid_Click(object sender, EventArgs e)
        {
            foreach (Form For in MdiChildren)
            {
                // Children are matched by their full type name string, which holds only for that
                // exact class and not for types derived from it.
                if (For.GetType().ToString().Equals("MIDModulChild.MDIModulAnischt"))
                {
                    MIDModulChild.MDIModulAnischt childForm = (For as MIDModulChild.MDIModulAnischt);

                    // Each open module view's update interval rises by one per click;
                    // b_PopulateChart_Click lowers it by one, and neither checks a bound.
                    childForm.UpdateInterval += 1;
                }
            }
        }

        private void b_PopulateChart_Click(object sender, EventArgs e)
        {
            foreach (Form For in MdiChildren)
            {
                if (For.GetType().ToString().Equals("MIDModulChild.MDIModulAnischt"))
                {
                    MIDModulChild.MDIModulAnischt childForm = (For as MIDModulChild.MDIModulAnischt);

                    // Lowers the interval by one for every open module view, matched by type name
                    // as in b_PopulateDataGrid_Click.
                    childForm.UpdateInterval -= 1;
                }
            }
        }

        /// <summary>
        /// Opens a new data viewer on each click, without the single-instance flag used by
        /// HM_ToolsDataViewer_Click; TopMost keeps it above the main window.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            MIDModulChild.DataViewer SQLiteDatenAnsicht = new MIDModulChild.DataViewer(XMLPathAndFileName, SystemLanguage, priv_str_DataBaseName, RecordIsRunning);
            SQLiteDatenAnsicht.Focus();
            SQLiteDatenAnsicht.TopMost = true;
            SQLiteDatenAnsicht.Show();
        }


        /*Menü*/
        private void HM_DateiNeu_Click(object sender, EventArgs e)
        {
            // A new database can be chosen only while no recording runs; otherwise a message is
            // shown and nothing changes.
            if (!RecordIsRunning)
            {
                try
                {/*Variablen*/
                    string Text;

                    /*DatenBank zu schreiben*/
                    XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "CreateNewDatabase", SystemLanguage.ToString(), out Text);
                    // The dialog title comes from the language file, looked up by the key
                    // CreateNewDatabase in the current system language.
                    SaveFileDialog.Title = Text;
                    SaveFileDialog.CheckFileExists = false;
                    SaveFileDialog.CheckPathExists = false;
                    SaveFileDialog.ShowHelp = false;
                    // Existence checks are off because the chosen file is to be new;
                    // OverwritePrompt asks before an existing file is replaced.
                    SaveFileDialog.OverwritePrompt = true;

                    /*Wenn die Datenbasis nicht vorhanden ist den Standart Namen setzen*/
                    if (!File.Exists(DataBaseName))
                    {
                        SaveFileDialog.InitialDirectory = NeedfulThings.SystemInfo.DirectoryPath.Personal;
                        // With no current database file the proposal is the entry assembly's name
                        // plus .db3, e.g. an entry assembly named Tool gives Tool.db3 in the
                        // personal folder.
                        Text = Assembly.GetEntryAssembly().GetName().Name + ".db3";
                        SaveFileDialog.FileName = Text; 
                    }
                    else
                    {
                        SaveFileDialog.FileName = DataBaseName;
                    }

                    SaveFileDialog.RestoreDirectory = false;
                    SaveFileDialog.Filter = "SQLite Database | *.db3";

                    if (SaveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        /*Test auf Write Rechte auf Netzlaufwerk*/
                        FileIOPermission Permission = new FileIOPermission(FileIOPermissionAccess.AllAccess, SaveFileDialog.FileName);
                        // If the permission is not granted the choice is dropped without a message
                        // and the current database stays in use.
                        if (SecurityManager.IsGranted(Permission))
                        {
                            priv_str_DataBaseName = SaveFileDialog.FileName;
                            // Called with a null event argument to rerun the database type
                            // handling for the new file name before the collector is rebuilt.
                            cb_EinstellungenDatenbankTypAuswählen_SelectedIndexChanged(cb_EinstellungenDatenbankTypAuswählen, null);

                            string strWorkDirectory = NeedfulThings.SystemInfo.CurrentDirectory;

                            // DatenSammler.DataBaseType is read from the old instance before it is
                            // replaced, so DatenSammler must not be null here; the service list is
                            // reset to an empty array at the same time.
                            DatenSammler = new DataCollector.DataBase(DatenSammler.DataBaseType, SaveFileDialog.FileName);
                            DatenDammlerDienst = new DataCollector.Service[0];

                            // Creates the tables the program needs in the chosen file;
                            // DataBaseName is updated only after this returns, so an exception
                            // here leaves it at the previous file.
                            DatenSammler.EstablishAllNeededTables();

                            DataBaseName = SaveFileDialog.FileName;
                        }
                    }
                }
                catch (Exception Exe)
                {
                    StackTrace stackTrace = new StackTrace(true);
                    string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() +
                                             "in File: " + stackTrace.GetFrame(0).GetFileName() +
                                             " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                    ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), Exe, System.Diagnostics.EventLogEntryType.Error);
                }
            }
            else
            {
                // The message is selected by its key string.
                ErrorReport.ShowMessageBox("AufzeichnungLäuftDatenbankKannNichtGeändertWerden");
            }
        }

        private void HM_DateiLaden_Click(object sender, EventArgs e)
        {
            // Same guard and flow as HM_DateiNeu_Click, but for an existing file and without a try
            // block, so exceptions here are not logged by this handler.
            if (!RecordIsRunning)
            {
                /*Variablen*/
                string Text;

                /*DatenBank zu lesen*/

                XML_Helper.XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "OpenExistingDatabase", SystemLanguage.ToString(), out Text);
                OpenFileDialog.Title = Text;
                // CheckFileExists lets the dialog itself reject a name that does not exist.
                OpenFileDialog.CheckFileExists = true;
                OpenFileDialog.CheckPathExists = true;
                OpenFileDialog.ShowHelp = false;
                OpenFileDialog.Multiselect = false;
                OpenFileDialog.ShowReadOnly = false;
                OpenFileDialog.RestoreDirectory = false;
                OpenFileDialog.Filter = "SQLite Database | *.db3";
                OpenFileDialog.FileName = DataBaseName;

                if (OpenFileDialog.ShowDialog() == DialogResult.OK)
                {
                    /*Test auf ReadRechte*/
                    FileIOPermission Permission = new FileIOPermission(FileIOPermissionAccess.AllAccess, OpenFileDialog.FileName);
                    // The check requests full access to the chosen file; without it the choice is
                    // ignored without a message.
                    if (SecurityManager.IsGranted(Permission))
                    {
                        DataBaseName = OpenFileDialog.FileName;
                        // As in HM_DateiNeu_Click, the type is taken from the old collector before
                        // it is replaced, then the tables are established in the opened file.
                        DatenSammler = new DataCollector.DataBase(DatenSammler.DataBaseType, DataBaseName);
                        DatenDammlerDienst = new DataCollector.Service[0];
                        DatenSammler.EstablishAllNeededTables();
                    }
                }
            }
            else
            {
                ErrorReport.ShowMessageBox("AufzeichnungLäuftDatenbankKannNichtGeändertWerden");
            }
        }

        private void HM_DateiInformationen_Click(object sender, EventArgs e)
        {/*Wenn die Aufzeichnung läuft, dann nur lesend zugreifen*/
            // Starts read-only and is cleared only when no recording runs; during a recording the
            // manager opens read-only after the message.
            bool bReadOnly = true;
            if (RecordIsRunning)
            {
                // The error code is reset to no error before the message is shown.
                ErrorReport.SetErrorCode(ErrorReport.ProgrammErrors.kein_Fehler, 0, "");
                ErrorReport.ShowMessageBox("ReadOnlyModeKannNichtGeändertWerden");
            }
            else
            {
                bReadOnly = false;
            }

            /*Zeigen der Informationen der DatenBank*/
            MIDModulChild.DatabaseManager DataBaseManager = new MIDModulChild.DatabaseManager(bReadOnly);
            DataBaseManager.XMLPathAndFileName = XMLPathAndFileName;
            DataBaseManager.SystemLanguage = SystemLanguage;
            DataBaseManager.DataBasePathAndFileName = DataBaseName;

            // Modal, so the main window waits until the manager is closed.
            DataBaseManager.ShowDialog();
        }

        private void HM_ToolsDataViewer_Click(object sender, EventArgs e)
        {/*Läuft die Aufzeichnung, dann darf der DataViewer nur lesenden Zugriff haben*/
            // Only one viewer at a time: the flag is set after showing and cleared both by the
            // FormClosed lambda and by DataViewer_evh_FormClosed.
            if (priv_b_DataViewerIsOpen == false)
            {
                MIDModulChild.DataViewer SQLiteDatenAnsicht = new MIDModulChild.DataViewer(XMLPathAndFileName, SystemLanguage, priv_str_DataBaseName, RecordIsRunning);
                SQLiteDatenAnsicht.SystemLanguage = SystemLanguage;
                SQLiteDatenAnsicht.Settings = Settings;
                // DataViewer_evh_FormClosed expects its sender to be an object array whose first
                // element is a file name.
                SQLiteDatenAnsicht.evh_FormClosed += new EventHandler(DataViewer_evh_FormClosed);
                // The viewer is shown only if it is already visible after construction; otherwise
                // nothing is shown and the flag stays false, so the next click tries again.
                if (SQLiteDatenAnsicht.Visible)
                {
                    SQLiteDatenAnsicht.Show();
                    SQLiteDatenAnsicht.Focus();
                    priv_b_DataViewerIsOpen = true;
                    SQLiteDatenAnsicht.FormClosed += (s, a) => priv_b_DataViewerIsOpen = false;
                }
            }
        }

        private void DataViewer_evh_FormClosed(object sender, EventArgs e)
        {
            // Precondition: the sender is an object array with the file name at index 0; that name
            // and its journal name are queued for deletion.
            object[] o = sender as object[];
            string FileName = Convert.ToString(o[0]);

            // The cleanup timer is created and started on the first close only and then keeps
            // ticking every 5000 ms, i.e. every five seconds.
            if (priv_tmr_GarbageRemoval == null)
            {
                /*Erzeugen und starten Sie den Timer*/
                priv_tmr_GarbageRemoval = new System.Windows.Forms.Timer();
                priv_tmr_GarbageRemoval.Interval = 5000;
                priv_tmr_GarbageRemoval.Tick += new EventHandler(priv_tmr_GarbageRemoval_Tick);
                priv_tmr_GarbageRemoval.Start();
            }
            // Removing the handler here and adding it again below leaves exactly one Tick
            // subscription: on the first call the count goes +1, -1, +1, on later calls -1, +1.
            priv_tmr_GarbageRemoval.Tick -= new EventHandler(priv_tmr_GarbageRemoval_Tick);

            /*Datenbank*/
            if (!priv_ArrayOfFilesToDelete.Contains(FileName) == true)
            {
                // Each name is added only once, and Settings is written after each addition so the
                // list is persisted; e.g. C:\Temp\a.db3 adds C:\Temp\a.db3 and then
                // C:\Temp\a.db3-journal.
                priv_ArrayOfFilesToDelete.Add(FileName);
                Settings.GeneralSettings.GarbageFiles = priv_ArrayOfFilesToDelete;               
                Settings.StoreDataInXMLFile();
            }

            /*journal*/
            if (!priv_ArrayOfFilesToDelete.Contains(FileName + "-journal") == true)
            {
                // The -journal name covers the journal file SQLite can keep next to a database
                // file.
                priv_ArrayOfFilesToDelete.Add(FileName + "-journal");
                Settings.GeneralSettings.GarbageFiles = priv_ArrayOfFilesToDelete;
                Settings.StoreDataInXMLFile();
            }
            priv_tmr_GarbageRemoval.Tick += new EventHandler(priv_tmr_GarbageRemoval_Tick);

            // Cleared here as well as by the lambda in HM_ToolsDataViewer_Click, so either close
            // path frees the viewer slot.
            priv_b_DataViewerIsOpen = false;
        }

        /// <summary>
        /// Deletes files from the db3_Temp folder under My Documents on each tick; it works from
        /// the folder contents, not from priv_ArrayOfFilesToDelete.
        /// </summary>
        private void priv_tmr_GarbageRemoval_Tick(object sender, EventArgs e)
        {
            /*Pfad*/
            string Pfad = NeedfulThings.SystemInfo.DirectoryPath.MyDocuments + "\\" + "db3_Temp\\";

            try
            {
                /*FileArray holen*/
                string[] FileArray = System.IO.Directory.GetFiles(Pfad);

                /*Durchsuchen alles nach db3 und voher geöffnet war*/
                foreach (string s in FileArray)
                {
                    // The test is on the full path, and the folder name db3_Temp has no dot before
                    // db3, so this matches file names containing .db3, including journal files
                    // such as a.db3-journal.
                    if (s.Contains(".db3"))
                    {
                        // Each deletion has its own try, so a file still in use is logged and
                        // skipped, later files are still tried, and the skipped one is tried again
                        // on the next tick.
                        try
                        {
                            /*File löschen*/
                            File.Delete(s);

                        }
                        catch (Exception exe)
                        {
                            /*Stacktrace für Event holen*/
                            StackTrace stackTrace = new StackTrace(true);
                            string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() +
                                                    "in File: " + stackTrace.GetFrame(0).GetFileName() +
                                                    " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                            /*Eventlog erzeugen*/
                            ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exe, System.Diagnostics.EventLogEntryType.Error);
                        }
                    }
                }
            }
            catch (Exception Exe)
            {
                // A missing db3_Temp folder makes GetFiles throw; this is then logged on every
                // tick while the folder is absent.
                StackTrace stackTrace = new StackTrace(true);
                string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() +
                                         "in File: " + stackTrace.GetFrame(0).GetFileName() +
                                         " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), Exe, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        private void HM_AnsichtTabellenAnsicht_Click(object sender, EventArgs e)
        {
            try
            {
                // The module overview is offered only during a recording.
                if (RecordIsRunning)
                {
                    // A new overview is made when none exists or the previous one is hidden; a
                    // visible one is only brought to the front.
                    if ((ModulÜbersicht == null) || (ModulÜbersicht.Visible == false))
                    {
                        /*Erstellen des MDIModul*/
                        ModulÜbersicht = new MIDModulChild.ModulÜbersicht2();
                        // As an MDI child it is also closed by the loop over MdiChildren in
                        // Form1_FormClosing.
                        ModulÜbersicht.MdiParent = this;
                        ModulÜbersicht.SystemLanguage = SystemLanguage;
                        ModulÜbersicht.IconPathAndFileName = IconPath;
                        ModulÜbersicht.XMLPathAndFileName = XMLPathAndFileName;

                        /*MyTag haben muss NavigationsPanel aktiv sein*/                     
                        ModulÜbersicht.MyTag = sp_NavigationPanel.GetUsedModuleTags();

                        
                        ModulÜbersicht.Show();
                    }
                    else
                    {
                        ModulÜbersicht.Activate();
                    }
                }
                else
                {
                    ErrorReport.ShowMessageBox(ErrorReport.ProgramMessages.ModulÜbersichtNurBeiLaufenderAufzeichnung);
                }
            }
            catch (Exception Exe)
            {
                StackTrace stackTrace = new StackTrace(true);
                string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() +
                                         "in File: " + stackTrace.GetFrame(0).GetFileName() +
                                         " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), Exe, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        private void HM_EinstellungenProgramm_Click(object sender, System.EventArgs e)
        {
            EBS20MPreRelease.ProgrammSettings PreReleaseProgrammSettings = new EBS20MPreRelease.ProgrammSettings();
            PreReleaseProgrammSettings.XMLFile = XMLPathAndFileName;
            PreReleaseProgrammSettings.SystemLanguage = SystemLanguage;
            PreReleaseProgrammSettings.Settings = Settings;
            // Only on OK is the dialog's Settings object taken over and written to the XML file.
            if (PreReleaseProgrammSettings.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                /*Sichern der Daten*/
                Settings = PreReleaseProgrammSettings.Settings;
                // The stored language is kept as it is, so a language chosen in the Language menu
                // for the next start is not replaced by the one in use.
                Settings.StoreDataInXMLFile();
            }
        }

        private void HM_UserManual_Click(object sender, EventArgs e)
        {
            try
            {
                // German opens BDA_DEU.pdf, any other language BDA_ENG.pdf, both from the XMLPath
                // folder; Process.Start opens them with the program associated with PDF files.
                if (SystemLanguage == Sprache.Deutsch)
                {
                    System.Diagnostics.Process.Start(XMLPath + "\\BDA_DEU.pdf");
                }
                else
                {
                    System.Diagnostics.Process.Start(XMLPath + "\\BDA_ENG.pdf");
                }
            }
            catch (Exception Exe)
            {
                StackTrace stackTrace = new StackTrace(true);
                string strFunctionName = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() +
                                         "in File: " + stackTrace.GetFrame(0).GetFileName() +
                                         " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();

                ErrorLogging.EventLogging.WriteEventLog(strFunctionName + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), Exe, System.Diagnostics.EventLogEntryType.Error);

                // A missing file or missing PDF viewer is reported both in the event log and to
                // the user.
                MessageBox.Show(Exe.Message.ToString());
            }
        }

        private void CallBack(UInt32 IDNUmber)
        {
            // Adds one module to the navigation panel on port COM1 and the standard bus; the
            // unsigned ID is cast to int, so in an unchecked context values above 2147483647
            // become negative, e.g. 4294967295 gives -1, and the remaining numbers are passed as
            // they stand.
            sp_NavigationPanel.AddModule(/*i_CurrentCommunicationPort*/"COM1",
                                         BusType.Standard_BUS,
                                         (int)IDNUmber/*i_SerialNumber*/,
                                         251/*i16_DeviceIDNumber*/,
                                         -1/*i_CurrentChannelNumber*/,
                                         -1/*i_TransducerConfigurationNumberLocal*/,
                                         false/*bReprogrammModule*/,
                                         -1/*i16_TransducerIDNumber*/,
                                         -1/*i16_TransducerConfigNumber*/);
            // DoEvents processes pending window messages between callbacks, and Sleep(0) gives up
            // the rest of the current time slice.
            System.Windows.Forms.Application.DoEvents();
            System.Threading.Thread.Sleep(0);
        }

        private void HM_AufzeichnungPausieren_Click(object sender, System.EventArgs e)
        {
            // Clears the module ID list before the initialisation below starts filling events.
            _i32_ModuleIDNumber = new int[0];
            // The writer overwrites the file at this fixed path (append is false) in UTF-8 and is
            // kept in the StreamWriter field.
            StreamWriter = new StreamWriter("C:\\Dokumente und Einstellungen\\All Users\\Desktop\\SysInitNeu.TXT", false, System.Text.Encoding.UTF8);

            EASYBUSFunctions.CompleteSysInit CStarter = new EASYBUSFunctions.CompleteSysInit();
            // All seven events are wired before StartProcessInBackground, so notifications from
            // the background process reach their handlers from the start.
            CStarter.evh_AssigningModuleAddress += new EventHandler(SysInit_evh_AssigningModuleAddress);
            CStarter.evh_ChangedConverterType += new EventHandler(SysInit_evh_ChangedConverterType);
            CStarter.evh_FoundBusNode += new EventHandler(SysInit_evh_FoundBusNode);
            CStarter.evh_FoundModule += new EventHandler(SysInit_evh_FoundModule);
            CStarter.evh_FoundModuleOnBusNode += new EventHandler(SysInit_evh_FoundModuleOnBusNode);
            CStarter.evh_ProcessFinished += new EventHandler(SysInit_evh_ProcessFinished);
            CStarter.evh_SysInitFinished += new EventHandler(SysInit_evh_SysInitFinished);

            short num22 = 6;
            // The numbers are passed as they stand; num22 goes by ref, so the call may change its
            // value.
            CStarter.StartProcessInBackground(1, 4800, ref num22);
        }
    }
}
