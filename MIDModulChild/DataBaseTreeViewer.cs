/*
 * Shows a SQLite measurement database as a three-level checkbox tree in a WinForms user control.
 * The root node holds the database file name, its children are sensors and their children are
 * records. Setting DataBasePathAndFileName loads the localized labels, fills the info box with
 * file and drive details and rebuilds the tree, while SystemLanguage and XMLPathAndFileName only
 * reload the labels. Checking or selecting a node parses sensor and record indices out of node
 * names, stores them in cl_Tag objects on the nodes, and writes details to the info box through
 * shared sensor fields. GetSelectedModules turns the checked nodes into a cl_Tag array,
 * SelectionChanged and evh_RefreshNeeded report check changes, and most errors are written to the
 * event log and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using ThreadSafeAccess;
using DataCollector;
using XML_Helper;
using NeedfulThings;
using ErrorLogging;
using EASYBUSFunctions;
using Conversions = EASYBUSFunctions.Conversions;
using EASYBUSCommands;
using System.Reflection;
using UniversalDataBaseConnection;
using EBS20MGlobals;
using static EBS20MGlobals.EASYBUSNavigationPanel;

namespace MIDModulChild
{
    public partial class DataBaseTreeViewer : UserControl
    {

        #region Events

        /// <summary>
        /// Raised from the finally block of treeView1_AfterCheck after every check change; the
        /// argument array passed to NeedfulThings.Functions.RaiseEvent holds the number of checked
        /// record entries.
        /// </summary>
        public event EventHandler SelectionChanged;

        public cl_Tag[] GetSelectedModules()
        {
            // Passing false leaves out whole-sensor entries, so the result holds only checked
            // records; treeView1_AfterCheck uses its length as the selection count.
            return GetSelectedModules(false);
        }

        /// <summary>
        /// Walks the sensor nodes under the root and builds one cl_Tag per checked record; with
        /// param_b_GetAllModules true it also adds whole-sensor entries whose record index is -1.
        /// Records under an unchecked sensor are never reached, which treeView1_AfterCheck avoids
        /// by checking the parent of any checked record. The root node must already exist: Nodes[0]
        /// throws on an empty tree and this outer loop has no try. Example: a checked sensor with
        /// three checked records gives three entries, or four when param_b_GetAllModules is true.
        /// </summary>
        public cl_Tag[] GetSelectedModules(Boolean param_b_GetAllModules)
        {
            // Starts empty and grows by exactly one slot per entry through Array.Resize, so the
            // returned length equals the number of entries added.
            cl_Tag[] returntag = new cl_Tag[0];
            Int16 i16_Count1 = 0;
            // Only the sensor level, the children of the root, is scanned here; records are
            // reached through each sensor's own Nodes.
            for (i16_Count1 = 0; i16_Count1 < tv_DataBaseInfo.Nodes[0].Nodes.Count; i16_Count1 += 1)
            {
                if (tv_DataBaseInfo.Nodes[0].Nodes[i16_Count1].Checked == true)
                {
                    // A checked sensor with records is handled record by record; a checked sensor
                    // with no records falls to the else branch and is reported only when all
                    // modules are requested.
                    if (tv_DataBaseInfo.Nodes[0].Nodes[i16_Count1].Nodes.Count > 0)
                    {
                        string key;
                        // The sensor index sits in the node Name after the localized SensorIndex
                        // label, so the same label must be read in the current language or the
                        // Replace below removes nothing.
                        XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                                 "SensorIndex",
                                                                 SystemLanguage.ToString(),
                                                                 out key);
                        key += ": ";
                        Int64 mIndex = new Int64();
                        // Strips every occurrence of the label plus ": " and keeps the text up to
                        // the first space. With a label L, the name "L: 12 rest" becomes "12
                        // rest", then "12", then 12. A name without a space makes Remove(-1) throw
                        // here, outside any try.
                        string text = tv_DataBaseInfo.Nodes[0].Nodes[i16_Count1].Name.Replace(key, "");
                        text = text.Remove(text.IndexOf(" "));
                        mIndex = System.Convert.ToInt64(text);
                        // Stays true only while every record of this sensor is checked; one
                        // unchecked record clears it, and it decides below whether a whole-sensor
                        // entry is added.
                        Boolean b_necesseryToAddLine = true;
                        for (Int16 i16_Count2 = 0;
                             i16_Count2 <
                             tv_DataBaseInfo.Nodes[0].Nodes[i16_Count1].Nodes.Count;
                             i16_Count2 += 1)
                        {
                            // A failure on one record is logged and the loop moves on, so one bad
                            // node does not drop the remaining records of the sensor.
                            try
                            {
                                // Unchecked records add nothing to the array, but they do affect
                                // the whole-sensor entry through the else branch.
                                if (tv_DataBaseInfo.Nodes[0].Nodes[i16_Count1].Nodes[i16_Count2].Checked)
                                {
                                    // Reuses key for the RecordIndex label, overwriting the
                                    // SensorIndex label read above.
                                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                                             "RecordIndex",
                                                                             SystemLanguage.ToString(),
                                                                             out key);
                                    key += ": ";
                                    Int64 aIndex = new Int64();
                                    // Record indices are parsed from Text up to the first ": ".
                                    // With a RecordIndex label R, "R: 7: rest" becomes "7: rest",
                                    // then "7". Nodes built by AddModulesFromDataBaseToTreeView
                                    // use one string for both Name and Text, so this matches the
                                    // Name parse in GetRecordInformationFromTreeNode.
                                    text =
                                        tv_DataBaseInfo.Nodes[0].Nodes[i16_Count1].Nodes[i16_Count2].Text.Replace(
                                            key, "");
                                    text = text.Remove(text.IndexOf(": "));
                                    aIndex = System.Convert.ToInt64(text);

                                    // The slot is added before the tag exists, so both branches
                                    // below must fill it.
                                    System.Array.Resize(ref returntag, returntag.Length + 1);
                                    // A node without a tag gets a fresh cl_Tag holding only the
                                    // two parsed indices. A node that has a tag is returned as
                                    // that same object with its record index overwritten, so the
                                    // change is also visible on the tree node.
                                    if (
                                        (tv_DataBaseInfo.Nodes[0].Nodes[i16_Count1].Nodes[i16_Count2].Tag == null))
                                    {
                                        returntag[returntag.Length - 1] = new cl_Tag();
                                        returntag[returntag.Length - 1].ModuleProperties.ModuleIndexInDatabase =
                                            mIndex;
                                        returntag[returntag.Length - 1].ModuleProperties.
                                            AufzeichnungsIndexInDatabase =
                                            aIndex;
                                    }
                                    else
                                    {
                                        ((cl_Tag)
                                         tv_DataBaseInfo.Nodes[0].Nodes[i16_Count1].Nodes[i16_Count2].Tag).
                                            ModuleProperties.AufzeichnungsIndexInDatabase =
                                            aIndex;
                                        returntag[returntag.Length - 1] =
                                            (cl_Tag)
                                            tv_DataBaseInfo.Nodes[0].Nodes[i16_Count1].Nodes[i16_Count2].Tag;
                                    }
                                    //get infos from Database
                                    try
                                    {
                                        // tag holds the same reference as the new slot;
                                        // GetModuleTagFromDatabase receives it by ref and fills
                                        // the object from the database.
                                        cl_Tag tag = returntag[returntag.Length - 1];
                                        // A new DataBase object for the SQLite file is created for
                                        // every checked record and replaces the shared DataBase
                                        // field that the tree and info handlers also use.
                                        DataBase =
                                            new DataCollector.DataBase(
                                            DataBaseType.SQLite,
                                                DataBasePathAndFileName);

                                        DataBase.GetModuleTagFromDatabase(
                                            ref tag);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Frame 0 of a new StackTrace is the current method, so
                                        // the log names this method and the position where the
                                        // trace was taken; that position reads 0 when no debug
                                        // symbols are available. The entry stays in the array with
                                        // whatever data it held before the database call.
                                        StackTrace _stackTrace = new StackTrace(true);
                                        string _str_Meldung = "Function: " +
                                                              _stackTrace.GetFrame(0).GetMethod().ToString() +
                                                              " in Line: " +
                                                              _stackTrace.GetFrame(0).GetFileLineNumber();

                                        EventLogging.WriteEventLog(
                                            _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(),
                                            ex,
                                            EventLogEntryType.Error);
                                    }
                                }
                                else
                                {
                                    // One unchecked record is enough to suppress the whole-sensor
                                    // entry below.
                                    b_necesseryToAddLine = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Logged per record; the loop continues with the next record of
                                // the same sensor.
                                StackTrace _stackTrace = new StackTrace(true);
                                string _str_Meldung = "Function: " +
                                                      _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                                      _stackTrace.GetFrame(0).GetFileLineNumber();

                                EventLogging.WriteEventLog(
                                    _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                                    EventLogEntryType.Error);
                            }
                        }

                        // Example: three records, all checked, give three record entries plus this
                        // one with record index -1; if one is unchecked, only the two checked
                        // records are returned.
                        if (param_b_GetAllModules == true)
                        {
                            if ((b_necesseryToAddLine == true))
                            {
                                // Appended after the sensor's record entries, so a whole-sensor
                                // entry always follows the records it covers.
                                System.Array.Resize(ref returntag, returntag.Length + 1);
                                returntag[returntag.Length - 1] = new cl_Tag();
                                returntag[returntag.Length - 1].ModuleProperties.ModuleIndexInDatabase = mIndex;
                                returntag[returntag.Length - 1].ModuleProperties.AufzeichnungsIndexInDatabase = -1;
                            }
                        }
                    }
                    else
                    {
                        // A checked sensor with no record children is reported as a whole-sensor
                        // entry only in the all-modules mode; otherwise it contributes nothing.
                        if (param_b_GetAllModules == true)
                        {
                            //get Sensorindex
                            string key;
                            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                                     "SensorIndex",
                                                                     SystemLanguage.ToString(),
                                                                     out key);
                            key += ": ";
                            // Same SensorIndex parse as in the branch above; the parsed value is
                            // stored below as the module index.
                            string text = tv_DataBaseInfo.Nodes[0].Nodes[i16_Count1].Name.Replace(key, "");
                            text = text.Remove(text.IndexOf(" "));
                            Int64 aIndex = System.Convert.ToInt64(text);
                            System.Array.Resize(ref returntag, returntag.Length + 1);
                            returntag[returntag.Length - 1] = new cl_Tag();
                            // Record index -1 marks an entry that refers to no single record,
                            // matching the marker used in the branch above.
                            returntag[returntag.Length - 1].ModuleProperties.ModuleIndexInDatabase = aIndex;
                            returntag[returntag.Length - 1].ModuleProperties.AufzeichnungsIndexInDatabase = -1;
                        }
                    }
                }
            }
            // Returns an empty array, never null, when nothing is checked.
            return returntag;
        }

        #endregion
        #region Constructor / Destructor, Variables, Properties

        #region String-Deklarationen

        /// <summary>
        /// Localized label texts that NameStaticLabels reads from the XML file; they are
        /// concatenated into the info box texts and stay null until NameStaticLabels has read them.
        /// </summary>
        private string priv_str_Modul;
        private string priv_str_An;
        private string priv_str_ComSchnittstelle;
        private string priv_str_Messung;
        private string priv_str_AnzahlDerMesswerte;
        private string priv_str_ZeitpunktDerErstenMessung;
        private string priv_str_ZeitpunktDerLetztenMessung;
        private string priv_str_GewählteLöschen;
        private string priv_str_Informationen;
        private string priv_str_LetzterLesezugriff;
        private string priv_str_LetzterSchreibzugriff;
        private string priv_str_Dateigrösse;
        private string priv_str_AnzahlVorhandenerSensoren;
        private string priv_str_AnzahlVorhandenerAufzeichnungen;
        private string priv_str_GespeicherteDatensätze;
        private string priv_str_Verzeichnis;
        private string priv_str_DateiName;

        #endregion
        #region Long-Deklarationen

        /// <summary>
        /// Sensor ID number written by GetSensorInformationFromTreeNode through
        /// DataBase.GetSensorInformation; it belongs to whichever sensor was looked up last.
        /// </summary>
        private Int64 priv_i64_IDNummer;

        #endregion
        #region Integer-Deklarationen

        /// <summary>
        /// Address, port and measurement type and unit of the sensor looked up last, filled by
        /// GetSensorInformationFromTreeNode and read by treeView1_AfterSelect and the DataBase_evh
        /// handlers to build the info text.
        /// </summary>
        private int priv_i32_Address;
        private int priv_i32_ComPortNumber;
        private int priv_i32_MessArt;
        private int priv_i32_MessEinheit;

        #endregion
        #region Long-Deklarationen

        /// <summary>
        /// Counters shown in the info text; priv_i64_AnzahlDerMesswerte is set by
        /// DataBase_evh_AnzahlDerMesswerteEingegangen from the event sender.
        /// </summary>
        private Int64 priv_i64_ValueCount;
        private Int64 priv_i64_AnzahlDerAufzeichnungen;
        private Int64 priv_i64_AnzahlDerMesswerte;

        #endregion
        #region Date-Deklarationen

        /// <summary>
        /// First and last measurement times shown in the info text; priv_dt_ErsterMesswert is set
        /// by DataBase_evh_StartzeitEingegangen from the event sender.
        /// </summary>
        private DateTime priv_dt_ErsterMesswert;
        private DateTime priv_dt_LetzterMesswert;

        #endregion
        #region Sonstige Deklarationen

        /// <summary>
        /// When not empty, its file name rather than the database file name becomes the root node
        /// text; it is read only when the tree is rebuilt, so it must be set before
        /// DataBasePathAndFileName or UpdateTreeView.
        /// </summary>
        public string priv_str_PrivOriginalFileName = "";
        /// <summary>
        /// Shared database handle; AddModulesFromDataBaseToTreeView and GetSelectedModules each
        /// replace it with a new instance, and the node handlers use whichever instance was
        /// assigned last.
        /// </summary>
        private DataBase DataBase;
        #endregion

        #region Properties

        /// <summary>
        /// The language also selects the SensorIndex and RecordIndex labels used to parse node
        /// names, and the texts produced by the EASYBUSFunctions lookups.
        /// </summary>
        public EASYBUSCommands.Sprache SystemLanguage
        {
            get { return _SystemLanguage; }
            set
            {
                // Stored before NameStaticLabels runs, because every lookup there reads
                // SystemLanguage.
                _SystemLanguage = value;
                NameStaticLabels();
            }
        }

        /// <summary>Path and Filename of the ModulXTyp.XML File</summary>
        public string XMLPathAndFileName
        {
            // Falls back to XML\HauptMenü.XML below SystemInfo.CurrentDirectory the first time it
            // is read without having been set, and keeps that value afterwards.
            get
            {
                if (_XMLPathAndFileName == null)
                {
                    _XMLPathAndFileName = SystemInfo.CurrentDirectory +
                                          "\\XML\\HauptMenü.XML";
                }
                return _XMLPathAndFileName;
            }
            set
            {
                // Paths that do not exist are ignored without error, leaving the previous or
                // default file in use; an accepted path reloads all labels at once.
                if (System.IO.File.Exists(value) == true)
                {
                    _XMLPathAndFileName = value;
                    NameStaticLabels();
                }
            }
        }

        /// <summary>Path for the Icons</summary>
        public string IconPath
        {
            // Same lazy fallback as XMLPathAndFileName, here to an Icons folder below
            // SystemInfo.CurrentDirectory.
            get
            {
                if (_IconPath == null)
                {
                    _IconPath = SystemInfo.CurrentDirectory + "\\Icons";
                }
                return _IconPath;
            }
            set
            {
                // Nonexistent folders are ignored without error, keeping the previous value.
                if (Directory.Exists(value) == true)
                {
                    _IconPath = value;
                }
            }
        }

        private string _XMLPathAndFileName;

        private string _IconPath;

        private EASYBUSCommands.Sprache _SystemLanguage;

        #endregion properties

        /// <summary>
        /// Exceptions during setup are logged and swallowed, so the control is created even if the
        /// labels could not be read.
        /// </summary>
        public DataBaseTreeViewer()
        {
            try
            {
                // The designer method must run first, because NameStaticLabels writes into
                // ls_SelectedInformation; no database path is set yet, so InitializeComponents
                // only loads the labels.
                InitializeComponent();
                InitializeComponents();
            }
            catch (Exception ex)
            {
                StackTrace _stackTrace = new StackTrace(true);
                string _str_Meldung = "Function: " +
                                      _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                      _stackTrace.GetFrame(0).GetFileLineNumber();

                EventLogging.WriteEventLog(
                    _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                    EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Setting an existing file stores it, reloads the labels, fills the info box and rebuilds
        /// the tree, in that order. Null is ignored, and a missing file is only logged, leaving the
        /// previous path and tree in place. Setting the same path again repeats the whole reload.
        /// </summary>
        public string DataBasePathAndFileName
        {
            get { return str_DataBasePathAndFileName; }
            set
            {
                try
                {
                    if (value != null)
                    {
                        // Every non-null value is logged before the existence check, including
                        // paths that are then rejected.
                        EventLogging.WriteEventLog(
                                        string.Format("Databaseviewer file {0} selected"
                                                      , value)
                                                      , Assembly.GetExecutingAssembly()
                                        , EventLogEntryType.Information);

                        if (File.Exists(value))
                        {
                            // Stored before InitializeComponents and UpdateTreeView, because both
                            // read the path through the getter.
                            str_DataBasePathAndFileName = value;
                            InitializeComponents();
                            EventLogging.WriteEventLog(
                                        string.Format("Databaseviewer initialized"
                                                      , DataBasePathAndFileName)
                                                      , Assembly.GetExecutingAssembly()
                                        , EventLogEntryType.SuccessAudit);
                            // Runs only after the file exists, so the tree is never rebuilt for a
                            // rejected path.
                            UpdateTreeView();
                        }
                        else
                        {
                            EventLogging.WriteEventLog(
                                        string.Format("Databaseviewer file {0} does not exist!"
                                                      , value)
                                                      , Assembly.GetExecutingAssembly()
                                        , EventLogEntryType.Error);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the reload is logged and swallowed; the path may already be
                    // stored even when the tree was not rebuilt.
                    StackTrace _stackTrace = new StackTrace(true);
                    string _str_Meldung = "Function: " +
                                          _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                          _stackTrace.GetFrame(0).GetFileLineNumber();

                    EventLogging.WriteEventLog(
                        _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                        EventLogEntryType.Error);
                }
            }
        }

        /// <summary>
        /// Backing field; null until a path to an existing file is accepted, which
        /// InitializeComponents uses to skip the file info text.
        /// </summary>
        private string str_DataBasePathAndFileName;

        #endregion Constructor / Destructor, Variables, Properties
        #region public methods

        /// <summary>
        /// Raised at the very start of treeView1_AfterCheck, before any parent or child check
        /// states are adjusted, with the original sender and event args.
        /// </summary>
        public event EventHandler evh_RefreshNeeded;

        public void UpdateTreeView()
        {
            // Rebuilds the whole tree from the current database file; checks and tags on the old
            // nodes are discarded.
            AddModulesFromDataBaseToTreeView();
        }

        #endregion public methods
        #region private methods

        #region formatting

        /// <summary>
        /// Loads the labels and, once a database path exists, the file info text; called from the
        /// constructor and from the DataBasePathAndFileName setter.
        /// </summary>
        private void InitializeComponents()
        {
            try
            {
                // Labels go first, because GetInfoText prefixes every line with them.
                NameStaticLabels();
                if (DataBasePathAndFileName != null)
                {
                    AddInfoText();
                }
            }
            catch (Exception ex)
            {
                StackTrace _stackTrace = new StackTrace(true);
                string _str_Meldung = "Function: " +
                                      _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                      _stackTrace.GetFrame(0).GetFileLineNumber();

                EventLogging.WriteEventLog(
                    _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                    EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// this function renames the controls
        /// </summary>
        private void NameStaticLabels()
        {
            // Each lookup reads one key in the current SystemLanguage into its field. The block
            // shares one try, so if one lookup throws, the later fields keep their previous values
            // and the group label is not updated.
            try
            {
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "Modul",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_Modul);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "An",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_An);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "ComSchnittstelle",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_ComSchnittstelle);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "Messung",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_Messung);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "AnzahlDerMesswerte",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_AnzahlDerMesswerte);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "ZeitpunktDerErstenMessung",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_ZeitpunktDerErstenMessung);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "ZeitpunktDerLetztenMessung",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_ZeitpunktDerLetztenMessung);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "Informationen",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_Informationen);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "LetzterLesezugriff",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_LetzterLesezugriff);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "LetzterSchreibzugriff",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_LetzterSchreibzugriff);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "Dateigrösse",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_Dateigrösse);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "AnzahlVorhandenerSensoren",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_AnzahlVorhandenerSensoren);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "AnzahlVorhandenerAufzeichnungen",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_AnzahlVorhandenerAufzeichnungen);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "GespeicherteDatensätze",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_GespeicherteDatensätze);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "Verzeichnis",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_Verzeichnis);
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "DateiName",
                                                         SystemLanguage.ToString(),
                                                         out priv_str_DateiName);
                // Only the group label is shown directly; the other texts are used later when the
                // info strings are built.
                ls_SelectedInformation.Text = priv_str_Informationen;

            }
            catch (Exception ex)
            {
                StackTrace _stackTrace = new StackTrace(true);
                string _str_Meldung = "Function: " +
                                      _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                      _stackTrace.GetFrame(0).GetFileLineNumber();

                EventLogging.WriteEventLog(
                    _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                    EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// returns a string containing the basic informations about the selected database
        /// </summary>
        /// <returns></returns>
        private string GetInfoText()
        {
            // Stays empty when no drive matches or an exception occurs, and the caller then shows
            // an empty box.
            string returnString = "";
            try
            {
                FileInfo DataFileInfo = new FileInfo(DataBasePathAndFileName);
                // The drive is found by comparing the path root, such as "D:\" for
                // "D:\Data\file.db", with each DriveInfo.Name; a root with no matching drive entry
                // leaves the result empty.
                String rootFolder = Directory.GetDirectoryRoot(DataBasePathAndFileName);
                DriveInfo[] drives = DriveInfo.GetDrives();
                foreach (DriveInfo d in drives)
                {
                    if (d.Name == rootFolder)
                    {
                        double TotalFreeSpace_MB = Math.Round(d.TotalFreeSpace / 1048576.0, 2);
                        double TotalSpace_MB = Math.Round(d.TotalSize / 1048576.0, 2);
                        double DateiGroesse = Math.Round(DataFileInfo.Length / 1048576.0, 2);
                        // Lines are joined with "\n" and each begins with its localized label
                        // followed by ": ".
                        returnString = (priv_str_Verzeichnis + ": " + DataFileInfo.Directory);
                        returnString += "\n" + priv_str_DateiName + ": " + DataFileInfo.Name;
                        // Access and write times use the format string from
                        // SystemInfo.GetDateTimeFormat.
                        returnString += "\n" + priv_str_LetzterLesezugriff + ": " +
                                        DataFileInfo.LastAccessTime.ToString(SystemInfo.GetDateTimeFormat);
                        returnString += "\n" + priv_str_LetzterSchreibzugriff + ": " +
                                        DataFileInfo.LastWriteTime.ToString(SystemInfo.GetDateTimeFormat);
                        // Size in megabytes with at most one decimal: 3670016 bytes is 3.5 and
                        // shows "3.5 MB", while 1048576 bytes shows "1 MB".
                        returnString += "\n" + priv_str_Dateigrösse + ": " +
                                        (((double)(DataFileInfo.Length / 1048576.0)).ToString("0.#") +
                                         " MB");
                        // Sensor and record counts come from
                        // DataCollector.DataBase.DataBaseConnection, not from the DataBase field
                        // of this control.
                        returnString += "\n" + priv_str_AnzahlVorhandenerSensoren + ": " +
                                        DataCollector.DataBase.DataBaseConnection.GetSensorCount();
                        returnString += "\n" + priv_str_AnzahlVorhandenerAufzeichnungen + ": " +
                                        DataCollector.DataBase.DataBaseConnection.GetRecordCount();
                        // Stops at the first matching drive.
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                StackTrace _stackTrace = new StackTrace(true);
                string _str_Meldung = "Function: " +
                                      _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                      _stackTrace.GetFrame(0).GetFileLineNumber();

                EventLogging.WriteEventLog(
                    _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                    EventLogEntryType.Error);
            }
            return returnString;
        }

        /// <summary>
        /// adds the information to the info textbox
        /// </summary>
        private void AddInfoText()
        {
            try
            {
                // Replaces the box content with the file summary; an empty summary clears the box.
                this.rtb_SelectedInformation.Text = GetInfoText();
            }
            catch (Exception ex)
            {
                StackTrace _stackTrace = new StackTrace(true);
                string _str_Meldung = "Function: " +
                                      _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                      _stackTrace.GetFrame(0).GetFileLineNumber();

                EventLogging.WriteEventLog(
                    _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                    EventLogEntryType.Error);
            }
        }

        #endregion formatting

        #region treeview handling

        /// <summary>
        /// adds all modules from a database as subnodes to the treeview
        /// </summary>
        private void AddModulesFromDataBaseToTreeView()
        {
            //open database
            try
            {
                // Each step is logged at Information or SuccessAudit level, so the event log shows
                // how far loading got.
                EventLogging.WriteEventLog(
                                        string.Format("Try to open Database {0}"
                                                      , DataBasePathAndFileName)
                                                      , Assembly.GetExecutingAssembly()
                                                      , EventLogEntryType.Information);

                // A failure here is logged and the field keeps its previous value, so the null
                // check below depends on what was assigned before.
                DataBase = new DataBase(DataBaseType.SQLite, DataBasePathAndFileName);

                EventLogging.WriteEventLog(
                                        string.Format("Opened Database {0} successfully"
                                                      , DataBasePathAndFileName)
                                                      , Assembly.GetExecutingAssembly()
                                        , EventLogEntryType.SuccessAudit);
            }
            catch (Exception ex)
            {
                StackTrace _stackTrace = new StackTrace(true);
                string _str_Meldung = "Function: " +
                                      _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                      _stackTrace.GetFrame(0).GetFileLineNumber();

                EventLogging.WriteEventLog(
                    _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(),
                    ex, EventLogEntryType.Error);
            }
            // The tree is left untouched when no DataBase instance exists.
            if ((this.DataBase != null))
            {
                try
                {
                    // Pre-filled placeholder; GetSensorNames replaces it through its out
                    // parameter.
                    string[] str_SensorNames = new string[2] { "", "" };
                    try
                    {
                        EventLogging.WriteEventLog(
                        string.Format("Search for Sensornames in Database {0}", DataBasePathAndFileName)
                                                      , Assembly.GetExecutingAssembly()
                        , EventLogEntryType.Information);
                        Int64 i64_SensorCount = 0;
                        try
                        {
                            // The returned count is used only in the log message below; the loop
                            // runs over the length of the returned array.
                            i64_SensorCount = this.DataBase.GetSensorNames(out str_SensorNames);
                        }
                        catch (Exception ex)
                        {
                            // This message names the database call directly instead of reading the
                            // method from the stack frame.
                            StackTrace _stackTrace = new StackTrace(true);
                            string _str_Meldung = "Function: DataBase.GetSensorNames in Line: " +
                                                  _stackTrace.GetFrame(0).GetFileLineNumber();

                            EventLogging.WriteEventLog(
                                _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                                EventLogEntryType.Error);
                        }
                        EventLogging.WriteEventLog(
                                        string.Format("Found {0} sensors in {1}"
                                                      , i64_SensorCount,
                                                      DataBasePathAndFileName)
                                                      , Assembly.GetExecutingAssembly()
                                        , EventLogEntryType.SuccessAudit);
                        // The old tree is removed only after the sensor names have been fetched.
                        tv_DataBaseInfo.Nodes.Clear();
                        FileInfo DataFileInfo;
                        // The root node key is always "NodeDataBaseName"; its text is the file
                        // name of priv_str_PrivOriginalFileName when that is set, otherwise that
                        // of the database file.
                        if (priv_str_PrivOriginalFileName == "")
                        {
                            DataFileInfo = new FileInfo(DataBasePathAndFileName);
                            tv_DataBaseInfo.Nodes.Add("NodeDataBaseName", DataFileInfo.Name);
                        }
                        else
                        {
                            DataFileInfo = new FileInfo(priv_str_PrivOriginalFileName);
                            tv_DataBaseInfo.Nodes.Add("NodeDataBaseName", DataFileInfo.Name);
                        }

                        // Called right after the root is added, while it is still the last node,
                        // passing the native handles of the tree and of that node.
                        NeedfulThings.Functions.RemoveCheckBoxFromTreeNode(tv_DataBaseInfo.Handle,
                                                                           tv_DataBaseInfo.Nodes[
                                                                               tv_DataBaseInfo.Nodes.Count - 1].Handle);
                        // A null or empty name list leaves only the root node.
                        if (str_SensorNames != null)
                        {
                            if (str_SensorNames.Length > 0)
                            {
                                for (short i16_Count = 0; i16_Count < str_SensorNames.Length; i16_Count += 1)
                                {
                                    // Each sensor node uses the sensor name as both key and text;
                                    // the key is what GetSensorInformationFromTreeNode and
                                    // GetSelectedModules later parse.
                                    tv_DataBaseInfo.Nodes[tv_DataBaseInfo.Nodes.Count - 1].Nodes.Add(
                                        str_SensorNames[i16_Count], str_SensorNames[i16_Count]);
                                    //get Sensorindex
                                    string str_Key = "";
                                    try
                                    {
                                        XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                                                 "SensorIndex",
                                                                                 SystemLanguage.ToString(),
                                                                                 out str_Key);
                                    }
                                    catch (Exception ex)
                                    {
                                        StackTrace _stackTrace = new StackTrace(true);
                                        string _str_Meldung = "SensorIndex not found in File! Function: " +
                                                              _stackTrace.GetFrame(0).GetMethod().ToString() +
                                                              " in Line: " +
                                                              _stackTrace.GetFrame(0).GetFileLineNumber();

                                        EventLogging.WriteEventLog(
                                            _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(),
                                            ex,
                                            EventLogEntryType.Error);
                                    }

                                    str_Key += ": ";
                                    // Same index parse as in GetSelectedModules. A failure here is
                                    // not caught by the record try below but by the outer one,
                                    // which ends the whole build after logging and leaves a
                                    // partial tree that is not expanded.
                                    string text = str_SensorNames[i16_Count].Replace(str_Key, "");
                                    text = text.Remove(text.IndexOf(" "));
                                    Int64 idIndex = Convert.ToInt64(text);
                                    try
                                    {
                                        string[] str_MeasurmentNames = new string[1];
                                        // Records of this sensor are added under the sensor node
                                        // added last, which is the one created in this iteration.
                                        DataBase.GetRecords(idIndex, out str_MeasurmentNames);
                                        for (short i16_Count2 = 0; i16_Count2 < str_MeasurmentNames.Length; i16_Count2 += 1)
                                        {
                                            // Both branches add the record under the current
                                            // sensor in the same way; only a last record whose
                                            // name contains "---" gets its own try, so its failure
                                            // is logged with its own message.
                                            if (str_MeasurmentNames[i16_Count2].Contains("---") && i16_Count2 == str_MeasurmentNames.Length - 1)
                                            {
                                                try
                                                {
                                                    tv_DataBaseInfo.Nodes[tv_DataBaseInfo.Nodes.Count - 1].Nodes[
                                                        tv_DataBaseInfo.Nodes[tv_DataBaseInfo.Nodes.Count - 1].Nodes.
                                                            Count - 1].Nodes.Add(str_MeasurmentNames[i16_Count2],
                                                                                 str_MeasurmentNames[i16_Count2]);
                                                }
                                                catch (Exception ex)
                                                {
                                                    StackTrace _stackTrace = new StackTrace(true);
                                                    string _str_Meldung = "Could Not Add Node! Function: " +
                                                                          _stackTrace.GetFrame(0).GetMethod().ToString() +
                                                                          " in Line: " +
                                                                          _stackTrace.GetFrame(0).GetFileLineNumber();

                                                    EventLogging.WriteEventLog(
                                                        _str_Meldung + " failed...\n",
                                                        Assembly.GetExecutingAssembly(),
                                                        ex,
                                                        EventLogEntryType.Error);
                                                }
                                            }
                                            else
                                            {
                                                // A failure adding this node leaves the record loop
                                                // through the catch below, so the remaining records
                                                // of this sensor are skipped.
                                                tv_DataBaseInfo.Nodes[tv_DataBaseInfo.Nodes.Count - 1].Nodes[
                                                    tv_DataBaseInfo.Nodes[tv_DataBaseInfo.Nodes.Count - 1].Nodes.
                                                        Count - 1].Nodes.Add(str_MeasurmentNames[i16_Count2],
                                                                             str_MeasurmentNames[i16_Count2]);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure fetching or adding records stops only this
                                        // sensor's records; the next sensor is still processed.
                                        StackTrace _stackTrace = new StackTrace(true);
                                        string _str_Meldung = "Gould not get Record from database Function: " +
                                                              _stackTrace.GetFrame(0).GetMethod().ToString() +
                                                              " in Line: " +
                                                              _stackTrace.GetFrame(0).GetFileLineNumber();

                                        EventLogging.WriteEventLog(
                                            _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(),
                                            ex,
                                            EventLogEntryType.Error);
                                    }
                                }
                            }
                        }
                        // Expands all levels, so every record is visible after loading.
                        tv_DataBaseInfo.ExpandAll();
                    }
                    catch (Exception ex)
                    {
                        StackTrace _stackTrace = new StackTrace(true);
                        string _str_Meldung = "Function: " +
                                              _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                              _stackTrace.GetFrame(0).GetFileLineNumber();

                        EventLogging.WriteEventLog(
                            _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                            EventLogEntryType.Error);
                    }
                }
                catch (Exception ex)
                {
                    StackTrace _stackTrace = new StackTrace(true);
                    string _str_Meldung = "Function: " +
                                          _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                          _stackTrace.GetFrame(0).GetFileLineNumber();

                    EventLogging.WriteEventLog(
                        _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                        EventLogEntryType.Error);
                }
            }
            else
            {
                // Reached only when no DataBase instance has ever been assigned.
                EventLogging.WriteEventLog("No Database Selected!", Assembly.GetExecutingAssembly(),
                                           EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// this event is raised if a checkbox is checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // evh_RefreshNeeded is raised before the handler is detached, so listeners see the
            // change before parent and child states are synced.
            NeedfulThings.Functions.RaiseEvent(evh_RefreshNeeded, new object[] { sender, e });
            try
            {
                try
                {
                    //remove checked event for better performance
                    this.tv_DataBaseInfo.AfterCheck -= new TreeViewEventHandler(treeView1_AfterCheck);
                    // Get the current node.
                    TreeNode current = (TreeNode)e.Node;
                    //if a child node is selected
                    if (current.Level >= 2)
                    {
                        //get all the informations
                        GetRecordInformationFromTreeNode(current);

                        //check if the parent node checked property is the same as the childs
                        //and if not
                        if (current.Parent.Checked != current.Checked)
                        {
                            //The Child checked property is not identical to the Parent checked property
                            //if the child is to be unselected
                            if (current.Checked == false)
                            {
                                // Unchecking a record leaves the sensor checked while any sibling
                                // is still checked. Example: records A and B checked, uncheck A,
                                // and B keeps the sensor checked; uncheck B too, and the sensor is
                                // unchecked. The handler is detached, so this parent change does
                                // not cascade back to the records.
                                Boolean someChildStillChecked = false;
                                foreach (TreeNode node in current.Parent.Nodes)
                                {
                                    if (node.Checked)
                                    {
                                        someChildStillChecked = true;
                                        break;
                                    }
                                }
                                //if all childnodes are unchecked then uncheck parentnode
                                current.Parent.Checked = someChildStillChecked;
                            }
                            //if not
                            else
                            {
                                //check parent node
                                if (current.Parent.Checked == false)
                                {
                                    // Checking a record checks its sensor, so GetSelectedModules,
                                    // which only looks below checked sensors, will find it.
                                    current.Parent.Checked = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Loads the sensor's details into the shared fields and into its tag,
                        // which the loop below copies into each changed record.
                        GetSensorInformationFromTreeNode(current);

                        // Only records whose state differs are changed, each getting a fresh tag
                        // copied field by field from the sensor's tag; a sensor without a tag
                        // makes the cast yield null and the loop ends in the catch below.
                        foreach (TreeNode _tn in current.Nodes)
                        {
                            if (_tn.Checked != current.Checked)
                            {
                                _tn.Checked = current.Checked;
                                _tn.Tag = new cl_Tag();
                                ((cl_Tag)_tn.Tag).ModuleProperties.AufzeichnungsIndexInDatabase =
                                    ((cl_Tag)current.Tag).ModuleProperties.AufzeichnungsIndexInDatabase;
                                ((cl_Tag)_tn.Tag).ModuleProperties.ModuleIndexInDatabase =
                                    ((cl_Tag)current.Tag).ModuleProperties.ModuleIndexInDatabase;
                                ((cl_Tag)_tn.Tag).ModuleProperties.Address =
                                    ((cl_Tag)current.Tag).ModuleProperties.Address;
                                ((cl_Tag)_tn.Tag).ModuleProperties.ChannelNumber =
                                    ((cl_Tag)current.Tag).ModuleProperties.ChannelNumber;
                                ((cl_Tag)_tn.Tag).ModuleProperties.AnzeigeMessArt =
                                    ((cl_Tag)current.Tag).ModuleProperties.AnzeigeMessArt;
                                ((cl_Tag)_tn.Tag).ModuleProperties.AnzeigeMessEinheit =
                                    ((cl_Tag)current.Tag).ModuleProperties.AnzeigeMessEinheit;
                                ((cl_Tag)_tn.Tag).ModuleProperties.IDNumber =
                                    ((cl_Tag)current.Tag).ModuleProperties.IDNumber;
                                // The record now has a tag, so GetRecordInformationFromTreeNode
                                // replaces it with one holding only the indices parsed from the
                                // sensor and record names.
                                GetRecordInformationFromTreeNode(_tn);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure stops the syncing where it was; states already changed are kept.
                    StackTrace _stackTrace = new StackTrace(true);
                    string _str_Meldung = "Function: " +
                                          _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                          _stackTrace.GetFrame(0).GetFileLineNumber();

                    EventLogging.WriteEventLog(
                        _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                        EventLogEntryType.Error);
                }
            }
            finally
            {
                //add checked event
                this.tv_DataBaseInfo.AfterCheck += new TreeViewEventHandler(treeView1_AfterCheck);
                // Reattached in finally, so later clicks are still handled after an exception;
                // SelectionChanged receives only the count of checked records, because the
                // no-argument overload leaves out whole-sensor entries.
                NeedfulThings.Functions.RaiseEvent(SelectionChanged, new object[] { GetSelectedModules().Length });
            }
        }

        /// <summary>
        /// gets the required Information from the treenode
        /// because the information is not in the tag
        /// </summary>
        /// <param name="param_TreeNode"></param>
        private void GetSensorInformationFromTreeNode(TreeNode param_TreeNode)
        {
            // Parses the sensor index from the node Name, asks the database for that sensor's ID
            // number, address, port, measurement type and unit, and keeps them in the shared
            // fields for the info text. For nodes at level 1 or deeper it also writes them into
            // the node's cl_Tag, narrowing the int values to short. A name without a space or a
            // missing DataBase instance ends in the catch before the tag is touched.
            try
            {
                string key;
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "SensorIndex",
                                                         SystemLanguage.ToString(), out key);
                key += ": ";
                string text = param_TreeNode.Name.Replace(key, "");
                text = text.Remove(text.IndexOf(" "));
                Int64 aIndex = System.Convert.ToInt64(text);

                // Overwrites the shared fields, so the info handlers always show the sensor looked
                // up last.
                DataBase.GetSensorInformation(aIndex, out priv_i64_IDNummer,
                                              out priv_i32_Address,
                                              out priv_i32_ComPortNumber, out priv_i32_MessArt,
                                              out priv_i32_MessEinheit);
                if (param_TreeNode.Level >= 1)
                {
                    // A new tag starts with record index -1, the same marker GetSelectedModules
                    // uses for whole-sensor entries; an existing tag keeps its record index and
                    // only the sensor fields are refreshed.
                    if (param_TreeNode.Tag == null)
                    {
                        param_TreeNode.Tag = new cl_Tag();
                        ((cl_Tag)param_TreeNode.Tag).ModuleProperties.AufzeichnungsIndexInDatabase = -1;
                    }
                    ((cl_Tag)param_TreeNode.Tag).ModuleProperties.ModuleIndexInDatabase = aIndex;
                    ((cl_Tag)param_TreeNode.Tag).ModuleProperties.Address = (short)priv_i32_Address;
                    ((cl_Tag)param_TreeNode.Tag).ModuleProperties.ChannelNumber =
                        (short)priv_i32_ComPortNumber;
                    ((cl_Tag)param_TreeNode.Tag).ModuleProperties.AnzeigeMessArt = (short)priv_i32_MessArt;
                    ((cl_Tag)param_TreeNode.Tag).ModuleProperties.AnzeigeMessEinheit =
                        (short)priv_i32_MessEinheit;
                    ((cl_Tag)param_TreeNode.Tag).ModuleProperties.IDNumber = priv_i64_IDNummer;
                }
            }
            catch (Exception ex)
            {
                StackTrace _stackTrace = new StackTrace(true);
                string _str_Meldung = "Function: " +
                                      _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                      _stackTrace.GetFrame(0).GetFileLineNumber();

                EventLogging.WriteEventLog(
                    _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                    EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// event which is raised if all starttimes have arrived
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataBase_evh_StartzeitEingegangen(object sender, EventArgs e)
        {
            // Rebuilds the sensor info text after the first-measurement time arrives as element 0
            // of an object array passed as sender; it also detaches
            // DataBase_evh_AnzahlDerMesswerteEingegangen from the current DataBase. A sender that
            // is not an object[] makes objects null, and the access then throws into the catch.
            try
            {
                DataBase.evh_AnzahlDerMesswerteEingegangen -=
                    DataBase_evh_AnzahlDerMesswerteEingegangen;
                object[] objects = sender as object[];
                // Convert.ToDateTime turns a null element into DateTime.MinValue instead of
                // throwing.
                priv_dt_ErsterMesswert = System.Convert.ToDateTime(objects[0]);
                string sensortype;
                // The 64-bit ID number is narrowed to int for the type name and ID string lookups.
                EASYBUSFunctions.Functions.GetType((int)priv_i64_IDNummer, out sensortype);
                string _mString = priv_str_Modul + " ID: " +
                                  Conversions.GetIDNumberAsString((int)priv_i64_IDNummer) + ", " +
                                  sensortype + " " + priv_str_An + " " +
                                  priv_str_ComSchnittstelle + " " + priv_i32_ComPortNumber +
                                  "\n";
                _mString += priv_str_Messung + ": " +
                            EASYBUSFunctions.Functions.GetMeasurmentString((short)priv_i32_MessArt, SystemLanguage) + " [" +
                            EASYBUSFunctions.Functions.GetUnitString((short)priv_i32_MessEinheit, SystemLanguage) +
                            "]\n";
                _mString += priv_str_AnzahlVorhandenerAufzeichnungen + ": " +
                            priv_i64_AnzahlDerAufzeichnungen + "\n";
                _mString += priv_str_AnzahlDerMesswerte + ": " + priv_i64_AnzahlDerMesswerte + "\n";
                // If the format from SystemInfo.GetDateTimeFormat contains ".ffff", that part is
                // removed so fractions of seconds are not shown.
                _mString += priv_str_ZeitpunktDerErstenMessung + ": " +
                            priv_dt_ErsterMesswert.ToString(SystemInfo.GetDateTimeFormat
                                                         .Replace(".ffff", "")) + "\n";
                _mString += priv_str_ZeitpunktDerLetztenMessung + ": " +
                            priv_dt_LetzterMesswert.ToString(SystemInfo.GetDateTimeFormat
                                                          .Replace(".ffff", "")) + "\n";
                // Replaces the whole box content, not appending to it.
                this.rtb_SelectedInformation.Text = _mString;
            }
            catch (Exception ex)
            {
                StackTrace _stackTrace = new StackTrace(true);
                string _str_Meldung = "Function: " +
                                      _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                      _stackTrace.GetFrame(0).GetFileLineNumber();

                EventLogging.WriteEventLog(
                    _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                    EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// event which is raised if the number of values arrives
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataBase_evh_AnzahlDerMesswerteEingegangen(object sender, EventArgs e)
        {
            // Builds the same text as DataBase_evh_StartzeitEingegangen but stores element 0 of
            // the sender array as the measurement count; it detaches itself from the current
            // DataBase, so each subscription handles one event.
            try
            {
                DataBase.evh_AnzahlDerMesswerteEingegangen -=
                    DataBase_evh_AnzahlDerMesswerteEingegangen;
                object[] objects = sender as object[];
                // Convert.ToInt64 turns a null element into 0 and throws on text that is not a
                // number.
                priv_i64_AnzahlDerMesswerte = System.Convert.ToInt64(objects[0]);
                string sensortype;
                EASYBUSFunctions.Functions.GetType((int)priv_i64_IDNummer, out sensortype);
                string _mString = priv_str_Modul + " ID: " +
                                  Conversions.GetIDNumberAsString((int)priv_i64_IDNummer) + ", " +
                                  sensortype + " " + priv_str_An + " " +
                                  priv_str_ComSchnittstelle + " " + priv_i32_ComPortNumber +
                                  "\n";
                _mString += priv_str_Messung + ": " +
                            EASYBUSFunctions.Functions.GetMeasurmentString((short)priv_i32_MessArt, SystemLanguage) + " [" +
                            EASYBUSFunctions.Functions.GetUnitString((short)priv_i32_MessEinheit, SystemLanguage) +
                            "]\n";
                _mString += priv_str_AnzahlVorhandenerAufzeichnungen + ": " +
                            priv_i64_AnzahlDerAufzeichnungen + "\n";
                _mString += priv_str_AnzahlDerMesswerte + ": " + priv_i64_AnzahlDerMesswerte + "\n";
                _mString += priv_str_ZeitpunktDerErstenMessung + ": " +
                            priv_dt_ErsterMesswert.ToString(SystemInfo.GetDateTimeFormat
                                                         .Replace(".ffff", "")) + "\n";
                _mString += priv_str_ZeitpunktDerLetztenMessung + ": " +
                            priv_dt_LetzterMesswert.ToString(SystemInfo.GetDateTimeFormat
                                                          .Replace(".ffff", "")) + "\n";
                this.rtb_SelectedInformation.Text = _mString;
            }
            catch (Exception ex)
            {
                StackTrace _stackTrace = new StackTrace(true);
                string _str_Meldung = "Function: " +
                                      _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                      _stackTrace.GetFrame(0).GetFileLineNumber();

                EventLogging.WriteEventLog(
                    _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                    EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// gets information from the database for this actual node
        /// </summary>
        private void GetRecordInformationFromTreeNode(TreeNode param_TreeNode)
        {
            // Replaces the tag of a record node with a new cl_Tag. The module index comes from the
            // parent's Name and the record index from the node's own Name, both parsed as in
            // GetSelectedModules; a root or sensor node has no parsable parent name and ends in
            // the catch.
            try
            {

                string key;
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "SensorIndex",
                                                         SystemLanguage.ToString(),
                                                         out key);
                key += ": ";
                string text = param_TreeNode.Parent.Name.Replace(key, "");
                text = text.Remove(text.IndexOf(" "));
                Int64 mIndex = System.Convert.ToInt64(text);

                // Reuses key for the RecordIndex label after the sensor index has been parsed.
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                         "RecordIndex",
                                                         SystemLanguage.ToString(),
                                                         out key);
                key += ": ";
                text = param_TreeNode.Name.Replace(key, "");
                text = text.Remove(text.IndexOf(": "));
                Int64 aIndex = System.Convert.ToInt64(text);

                cl_Tag tag = new cl_Tag();

                // An untagged record under a tagged sensor copies record index, module index, ID,
                // address and port number from the sensor tag, so its record index is -1 when
                // GetSensorInformationFromTreeNode created that tag. Any other record gets only
                // the two parsed indices. Example: parent "L: 4 x" and node "R: 7: y" with no tags
                // give module 4, record 7.
                if ((param_TreeNode.Tag == null))
                {
                    if (param_TreeNode.Parent.Tag != null)
                    {
                        tag.ModuleProperties.AufzeichnungsIndexInDatabase =
                            ((cl_Tag)param_TreeNode.Parent.Tag).ModuleProperties.AufzeichnungsIndexInDatabase;
                        tag.ModuleProperties.ModuleIndexInDatabase =
                            ((cl_Tag)param_TreeNode.Parent.Tag).ModuleProperties.ModuleIndexInDatabase;
                        tag.ModuleProperties.IDNumber =
                            ((cl_Tag)param_TreeNode.Parent.Tag).ModuleProperties.IDNumber;
                        tag.ModuleProperties.Address =
                            ((cl_Tag)param_TreeNode.Parent.Tag).ModuleProperties.Address;
                        tag.ModuleProperties.PortNumber =
                            ((cl_Tag)param_TreeNode.Parent.Tag).ModuleProperties.PortNumber;
                    }
                    else
                    {
                        tag.ModuleProperties.AufzeichnungsIndexInDatabase = aIndex;
                        tag.ModuleProperties.ModuleIndexInDatabase = mIndex;
                    }
                }
                else
                {
                    tag.ModuleProperties.AufzeichnungsIndexInDatabase = aIndex;
                    tag.ModuleProperties.ModuleIndexInDatabase = mIndex;
                }
                // The old tag object is dropped, so fields set on it earlier, such as those copied
                // in treeView1_AfterCheck, are not kept.
                param_TreeNode.Tag = tag;
            }
            catch (Exception ex)
            {
                StackTrace _stackTrace = new StackTrace(true);
                string _str_Meldung = "Function: " +
                                      _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                      _stackTrace.GetFrame(0).GetFileLineNumber();

                EventLogging.WriteEventLog(
                    _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                    EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// event which is raised if a different treenode is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Shows details for the newly selected node: the file summary for the root, sensor
            // details for a sensor, and the parent sensor's details for a record. The handler
            // detaches itself while it runs and reattaches in finally, so it cannot re-enter
            // during the update.
            try
            {
                this.tv_DataBaseInfo.AfterSelect -= treeView1_AfterSelect;
                TreeNode current = (TreeNode)e.Node;
                string str_Meldung = "";
                // Cleared so the += below starts from an empty box.
                this.rtb_SelectedInformation.Clear();
                if (current.Level == 0)
                {
                    str_Meldung = GetInfoText();
                }
                else if (current.Level == 1)
                {
                    // Loads the sensor details into the shared fields and the tag before they are
                    // formatted.
                    GetSensorInformationFromTreeNode(current);
                    string sensortype;
                    EASYBUSFunctions.Functions.GetType((int)priv_i64_IDNummer, out sensortype);
                    // The assignment appends to the cleared box and copies the result into
                    // str_Meldung; the final assignment after the branches then overwrites the box
                    // with the full text.
                    str_Meldung = this.rtb_SelectedInformation.Text += priv_str_Modul + " ID: " +
                                                         Conversions.GetIDNumberAsString(
                                                             (int)priv_i64_IDNummer) + ", " + sensortype + " " +
                                                         priv_str_An + " " +
                                                         priv_str_ComSchnittstelle + " " +
                                                         priv_i32_ComPortNumber +
                                                         "\n";
                    str_Meldung += priv_str_Messung + ": " +
                                   EASYBUSFunctions.Functions.GetMeasurmentString((short)priv_i32_MessArt, SystemLanguage) + " [" +
                                   EASYBUSFunctions.Functions.GetUnitString((short)priv_i32_MessEinheit, SystemLanguage) + "]\n";
                }
                else if (current.Level > 1)
                {
                    // For a record, the sensor details shown come from its parent;
                    // GetRecordInformationFromTreeNode only refreshes the record's tag and adds
                    // nothing to the text.
                    GetSensorInformationFromTreeNode(current.Parent);
                    GetRecordInformationFromTreeNode(current);

                    string sensortype;
                    EASYBUSFunctions.Functions.GetType((int)priv_i64_IDNummer, out sensortype);
                    str_Meldung = this.rtb_SelectedInformation.Text += priv_str_Modul + " ID: " +
                                                         Conversions.GetIDNumberAsString(
                                                             (int)priv_i64_IDNummer) + ", " + sensortype + " " +
                                                         priv_str_An + " " +
                                                         priv_str_ComSchnittstelle + " " +
                                                         priv_i32_ComPortNumber +
                                                         "\n";
                    str_Meldung += priv_str_Messung + ": " +
                                   EASYBUSFunctions.Functions.GetMeasurmentString((short)priv_i32_MessArt, SystemLanguage) + " [" +
                                   EASYBUSFunctions.Functions.GetUnitString((short)priv_i32_MessEinheit, SystemLanguage) + "]\n";
                }
                // Overwrites the box with the text built above, which is empty for the root when
                // GetInfoText found no drive.
                this.rtb_SelectedInformation.Text = str_Meldung;
            }
            catch (Exception ex)
            {
                StackTrace _stackTrace = new StackTrace(true);
                string _str_Meldung = "Function: " +
                                      _stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " +
                                      _stackTrace.GetFrame(0).GetFileLineNumber();

                EventLogging.WriteEventLog(
                    _str_Meldung + " failed...\n", Assembly.GetExecutingAssembly(), ex,
                    EventLogEntryType.Error);
            }
            finally
            {
                // Reattached only if the tree field still exists.
                if (this.tv_DataBaseInfo != null)
                {
                    this.tv_DataBaseInfo.AfterSelect += treeView1_AfterSelect;
                }
            }
        }

        #endregion treeview handling

        #endregion private methods
    }
}
