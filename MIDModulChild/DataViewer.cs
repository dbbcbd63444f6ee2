/*
 * Form for viewing a recorded SQLite database: the user opens a .db3 file, selects recorded
 * modules in dataBaseTreeViewer1 and sees them as a chart in graphAnzeige1 and as a table in
 * dgv_Tabelle, with a module summary in dgv_RecordList. OpenFile works on a temporary copy while a
 * recording is running. Switching to the chart or table tab calls
 * tbb_DatenbankGraphErzeugen_Click, whose background query feeds the chart in
 * DataBase_evh_GotDataSet; that handler starts a second query whose result fills both grids from
 * worker threads that hand the work to the UI thread. Printing and CSV export read the filled
 * grids.
 */
using DataCollector;
using EASYBUSCommands;
using EASYBUSFunctions;
using EBS20MGlobals;
using static EBS20MGlobals.EASYBUSNavigationPanel;
using ErrorLogging;
using ManagedEASYBus.Properties;
using NeedfulThings;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ThreadSafeAccess;
using XML_Helper;

namespace MIDModulChild
{
    public partial class DataViewer : Form
    {
        /// <summary>
        /// Set when the tree viewer reports a non-empty selection. While false,
        /// tabControl1_SelectedIndexChanged sends the user back to the first tab and the graph
        /// button stays disabled.
        /// </summary>
        private bool priv_b_MesskurveKannErzeugtWerden = false;
        /// <summary>
        /// Must be assigned by the owner before data is loaded or exported: DataBase_evh_GotDataSet
        /// and the CSV export read Settings.CSV, and a null value ends those handlers in their
        /// catch blocks.
        /// </summary>
        private cl_EBS20MSettings priv_Settings;
        
        public cl_EBS20MSettings Settings
        {
            get { return priv_Settings; }
            set { priv_Settings = value; }
        }

        private string _XMLPathAndFileName = null;
        private string _IconPath = null;
        private Sprache privSystemLanguage;
        private string _CSV_SeperatorCharacter = null;
        private DataSet _ds_CSVExportAndTableView;
        /// <summary>
        /// Timer created in DataBase_evh_GotDataSet and stopped and disposed in
        /// DataBase_evh_GotSQLiteCSVExportDataSet.
        /// </summary>
        private System.Windows.Forms.Timer priv_tmr_RemainingTimeUpdate;
        private DataTable priv_ModuleDataTable;
        #region Properties

        public Sprache SystemLanguage
        {
            get { return privSystemLanguage; }
            // Stores the value, passes it to the chart and tree viewer when they exist (both are
            // null while the constructor runs before InitializeComponent) and switches the current
            // thread's culture.
            set
            {
                privSystemLanguage = value;
                if (graphAnzeige1 != null)
                {
                    graphAnzeige1.SystemLanguage = privSystemLanguage;
                }

                if (dataBaseTreeViewer1 != null)
                {
                    dataBaseTreeViewer1.SystemLanguage = privSystemLanguage;
                }

                //change the thread culture info according to the
                //system language
                var newCulture = CultureInfo.GetCultureInfo("de-DE");
                // Maps the language to a culture; englisch and any value not listed map to en-GB.
                // The culture decides how numbers and dates are formatted on this thread, for
                // example the decimal separator of OLE date values in the CSV export.
                switch (SystemLanguage)
                {
                    case Sprache.englisch:
                    default:
                        newCulture = CultureInfo.GetCultureInfo("en-GB");
                        break;
                    case Sprache.französisch:
                        newCulture = CultureInfo.GetCultureInfo("fr-FR");
                        break;
                    case Sprache.deutsch:
                        newCulture = CultureInfo.GetCultureInfo("de-DE");
                        break;
                    case Sprache.italienisch:
                        newCulture = CultureInfo.GetCultureInfo("it-IT");
                        break;
                    case Sprache.tschechisch:
                        newCulture = CultureInfo.GetCultureInfo("cs-CZ");
                        break;
                }
                Thread.CurrentThread.CurrentCulture = newCulture;
                Thread.CurrentThread.CurrentUICulture = newCulture;
                // Resources.Culture makes resource lookups use the same language as the thread.
                Resources.Culture = newCulture;
            }
        }

        public string XMLPathAndFileName
        {
            get
            {
                // Defaults to XML\HauptMenü.XML under SystemInfo.CurrentDirectory while no
                // accepted path has been set.
                if (_XMLPathAndFileName == null)
                {
                    _XMLPathAndFileName = SystemInfo.CurrentDirectory +
                                          "\\XML\\HauptMenü.XML";
                }
                return _XMLPathAndFileName;
            }
            set
            {
                // Paths to files that do not exist are dropped without error. An accepted path
                // goes to the child controls and the static labels are reread; in the constructor
                // this runs before the controls exist, so only the form's Name and Text are set
                // then.
                if (File.Exists(value))
                {
                    _XMLPathAndFileName = value;
                    if (graphAnzeige1 != null)
                    {
                        graphAnzeige1.XMLPathAndFileName =
                            XMLPathAndFileName;
                    }

                    if (dataBaseTreeViewer1 != null)
                    {
                        dataBaseTreeViewer1.XMLPathAndFileName =
                            XMLPathAndFileName;
                    }

                    NameStaticLabels();
                }
            }
        }

        /// <summary>
        /// Folder holding the toolbar icons; defaults to Icons under SystemInfo.CurrentDirectory,
        /// and a folder that does not exist is ignored on set.
        /// </summary>
        public string IconPath
        {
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
                if (Directory.Exists(value))
                {
                    _IconPath = value;
                }
            }
        }

        private string DataBasePathAndFileName
        {
            get { return str_DataBasePathAndFileName; }
            set
            {
                // Unlike the other path properties, setting a file that does not exist throws. On
                // success the status label shows the new path. The constructor writes the backing
                // field directly, so that first value is not checked.
                if (File.Exists(value))
                {
                    str_DataBasePathAndFileName = value;
                    tssl_DataBase.Text = DataBasePathAndFileName;
                }
                else
                {
                    throw new Exception(
                        String.Format(
                            "The File {0} does not exist!",value));
                }
            }
        }

        private string CSV_SeperatorCharacter
        {
            get
            {
                if (_CSV_SeperatorCharacter == null)
                {
                    _CSV_SeperatorCharacter = ";\t";
                }
                return _CSV_SeperatorCharacter;
            }
            set { _CSV_SeperatorCharacter = value; }
        }

        #endregion

        #region Variablen

        #region internal and private Variablen

        /// <summary>
        /// Tags of the modules chosen for the last chart; starts empty and is replaced in
        /// tbb_DatenbankGraphErzeugen_Click. Printing and the module summary table read it.
        /// </summary>
        private cl_Tag[] priv_ModuleTags = new cl_Tag[0];
        /// <summary>
        /// Starting database path: a file named after the MAC address in braces, colons replaced by
        /// dashes, in the personal folder; the constructor overwrites it with its argument.
        /// </summary>
        private string str_DataBasePathAndFileName = SystemInfo.DirectoryPath.Personal +
                                                     "\\{" +
                                                     Networking.GetMACAddress()
                                                              .Replace(":", "-")
                                                     + "}.db3";

        /// <summary>
        /// True means the next visit to the chart or table tab reloads the data. It starts true, is
        /// set again by the tree viewer's evh_RefreshNeeded event and is cleared once a reload has
        /// started.
        /// </summary>
        private bool priv_b_RefreshNeeded = true;
        #endregion

        #region private Flags

        /// <summary>
        /// Whether a recording is still writing to the database; OpenFile uses it to choose between
        /// a temporary copy and opening the picked file directly.
        /// </summary>
        private bool privbRecordIsRunning = true;

        #endregion


        #region private Variablen

        /// <summary>
        /// Path of the file the user picked, which differs from DataBasePathAndFileName when a copy
        /// was made; it is shown in the status strip, used as print job name and passed to the tree
        /// viewer.
        /// </summary>
        private string priv_str_PrivOriginalFileName = "";
        #endregion

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Order matters: XML path and language are set before InitializeComponent, so their
        /// setters find no child controls and only store values; InitializeComponent passes the
        /// database path to the chart's constructor, and InitializeComponents then pushes language
        /// and XML path into the chart. The open dialog appears at once through
        /// tbb_DatenbankLaden_Click, and the form stays hidden when the user cancels it.
        /// </summary>
        public DataViewer(string param_str_XMLPathAndFileName,
                                        Sprache param_SystemLanguage,
                                        string param_str_DataBasePathAndFileName,
                                        bool inbRecordIsRunning)
        {
            try
            {
                this.privbRecordIsRunning = inbRecordIsRunning;
                str_DataBasePathAndFileName = param_str_DataBasePathAndFileName;
                this.Visible = false;
                XMLPathAndFileName = param_str_XMLPathAndFileName;
                SystemLanguage = param_SystemLanguage;
                InitializeComponent(str_DataBasePathAndFileName);
                InitializeComponents();
                tbb_DatenbankLaden_Click(null,null);
                ShowGraphEditingIcons(false);
                dataBaseTreeViewer1.evh_RefreshNeeded += new EventHandler(dataBaseTreeViewer1_evh_RefreshNeeded);
                // Runs again now that the tab pages exist, so their titles are localized too.
                NameStaticLabels();
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

    
        #endregion

        #region private Funktionen

        /// <summary>
        /// Any refresh signalled by the tree viewer marks the data for reloading on the next switch
        /// to the chart or table tab.
        /// </summary>
        void dataBaseTreeViewer1_evh_RefreshNeeded(object sender, EventArgs e)
        {
            priv_b_RefreshNeeded = true;
        }

        /// <summary>
        /// Removes the table tab until export data arrives (DataBase_evh_GotSQLiteCSVExportDataSet
        /// adds it back), localizes the toolbar and hides the progress bar.
        /// </summary>
        private void InitializeComponents()
        {
            try
            {
                tabControl1.Controls.Remove(tp_TabelleErzeugen);
                graphAnzeige1.SystemLanguage = SystemLanguage;
                graphAnzeige1.XMLPathAndFileName = XMLPathAndFileName;

                InitializeToolBar();
                ShowProgressBar(false);
                tssl_DataBase.Visible = false;
                // The label gets the path but stays hidden until OpenFile accepts a file.
                tssl_DataBase.Text = DataBasePathAndFileName;
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Titles come from the XML label file in the current language. The check on
        /// tp_AufzeichnungsAuswahl stands for all three tab pages, which InitializeComponent
        /// creates together.
        /// </summary>
        private void NameStaticLabels()
        {
            try
            {
                string outstrLabel;

                if (tp_AufzeichnungsAuswahl != null)
                {
                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, 
                                                            "Records",
                                                            SystemLanguage.ToString(),
                                                            out outstrLabel);
                    tp_AufzeichnungsAuswahl.Text = outstrLabel;

                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                            "tp_Table",
                                                            SystemLanguage.ToString(),
                                                            out outstrLabel);
                    tp_TabelleErzeugen.Text = outstrLabel;

                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                            "tp_Chart",
                                                            SystemLanguage.ToString(),
                                                            out outstrLabel);
                    tp_KurveErzeugen.Text = outstrLabel;
                }

                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, 
                                                        "Dataviewer",
                                                        SystemLanguage.ToString(), 
                                                        out outstrLabel);

                // The form's Name is set to the same localized title as its Text.
                Name = outstrLabel;
                Text = outstrLabel;
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Shows the open dialog and, when a file is accepted, makes it the current database and
        /// returns true; cancel, a failed permission check, a missing documents folder or an
        /// exception all return false. The title starts as an English text and takes the localized
        /// label when the lookup succeeds.
        /// </summary>
        public bool OpenFile()
        {
            try
            {
                //the OpenFileDialog.Title
                string strOpenFileDialogTitle = @"Open an existing Database";
                try
                {
                    //get the right language for the directory selection 
                    //form our XMLFile
                    XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, 
                                                            "OpenExistingDatabase",
                                                            SystemLanguage.ToString(), 
                                                            out strOpenFileDialogTitle);
                }
                catch (Exception ex)
                {
                    var trace = new StackTrace(true);
                    var error =
                        String.Format("LabelEinlesen Function: {0} in Line: {1}",
                                      trace.GetFrame(0).GetMethod().ToString(),
                                      trace.GetFrame(0).
                                          GetFileLineNumber());
                    EventLogging.WriteEventLog(error + " failed...\n",
                                               Assembly.GetExecutingAssembly(),
                                               ex, EventLogEntryType.Error);
                }

                #region Dateidialog Einstellungen setzen

                try
                {
                    OpenFileDialog.Title = strOpenFileDialogTitle;
                    OpenFileDialog.CheckFileExists = true;
                    OpenFileDialog.CheckPathExists = true;
                    OpenFileDialog.ShowHelp = false;
                    OpenFileDialog.Multiselect = false;
                    OpenFileDialog.ShowReadOnly = false;
                    OpenFileDialog.ValidateNames = true;
                    OpenFileDialog.DereferenceLinks = true;
                    OpenFileDialog.SupportMultiDottedExtensions = true;
                    // Both the starting folder and the preselected name come from the current
                    // database path.
                    OpenFileDialog.InitialDirectory = DataBasePathAndFileName;
                    OpenFileDialog.FileName = DataBasePathAndFileName;
                    OpenFileDialog.RestoreDirectory = false;
                    // Only .db3 files are listed.
                    OpenFileDialog.Filter = "SQLite Database | *.db3";
                }
                catch (Exception ex)
                {
                    var trace = new StackTrace(true);
                    var error =
                        String.Format("Initializing OpenFileDialog Function: {0} in Line: {1}",
                                      trace.GetFrame(0).GetMethod().ToString(),
                                      trace.GetFrame(0).
                                          GetFileLineNumber());
                    EventLogging.WriteEventLog(error + " failed...\n",
                                               Assembly.GetExecutingAssembly(),
                                               ex, EventLogEntryType.Error);
                }

                #endregion

                #region show the Open Dialog

                // Continues only on OK and when the file still exists after the dialog has closed.
                if (OpenFileDialog.ShowDialog() == DialogResult.OK &&
                    File.Exists(OpenFileDialog.FileName))
                {
                    try
                    {
                        var m_file_read_permission = new FileIOPermission(
                            FileIOPermissionAccess.Read, OpenFileDialog.FileName);

                        // Code-access check for read permission on the picked file; when it is not
                        // granted the method falls through to return false.
                        if ((SecurityManager.IsGranted(
                            m_file_read_permission)))
                        {
                            string outstrReadWrite;
                            // While a recording runs, the file is copied to db3_Temp under the
                            // documents folder and the copy becomes the database in use, while the
                            // status strip and priv_str_PrivOriginalFileName keep the picked name.
                            // The copy is named after the current UTC time as a Windows file time,
                            // a count of 100-nanosecond intervals, plus '.db3', so each open
                            // creates a new file.
                            if (privbRecordIsRunning)
                            {
                                /*
                                 * wenn ein Record noch läuft
                                 */
                                outstrReadWrite = DateTime.UtcNow.ToFileTime() +
                                                  ".db3";

                                // If the documents folder does not exist no copy is made and the
                                // method ends with false.
                                if (Directory.Exists(
                                    SystemInfo.DirectoryPath.MyDocuments))
                                {
                                    var tempPathAndFileName
                                        = SystemInfo.DirectoryPath.MyDocuments + @"\db3_Temp\" +
                                          outstrReadWrite;
                                    try
                                    {
                                        if (!Directory.Exists(
                                            SystemInfo.DirectoryPath.MyDocuments + @"\db3_Temp"))
                                        {
                                            Directory.CreateDirectory(
                                                SystemInfo.DirectoryPath.MyDocuments + @"\db3_Temp");
                                        }

                                        // The copy is made only when full access to the target
                                        // path is granted; otherwise a message names the path and
                                        // false is returned.
                                        var m_file_write_permission =
                                            new FileIOPermission(FileIOPermissionAccess.AllAccess,
                                                                 tempPathAndFileName);
                                        if (SecurityManager.IsGranted(m_file_write_permission))
                                        {
                                            File.Copy(OpenFileDialog.FileName,
                                                      tempPathAndFileName);

                                            // The setter checks that the copy exists and writes
                                            // its path into the status label; the lines below
                                            // overwrite the label with the picked name.
                                            DataBasePathAndFileName
                                                = tempPathAndFileName;

                                            priv_str_PrivOriginalFileName
                                                = OpenFileDialog.FileName;
                                            tssl_DataBase.Text = OpenFileDialog.FileName;
                                            tssl_DataBase.Visible = true;
                                            return true;
                                        }

                                        var outstr =
                                            String.Format("No access to file or directory: {0}!",
                                                          tempPathAndFileName);
                                        MessageBox.Show(outstr,
                                                        "File access error!");
                                        return false;
                                    }
                                    catch (Exception ex)
                                    {
                                        var trace = new StackTrace(true);
                                        var error = "Function: " +
                                                    trace.GetFrame(0).GetMethod().ToString() +
                                                    " in Line: " +
                                                    trace.GetFrame(0).GetFileLineNumber();
                                        EventLogging.WriteEventLog
                                            (error + " failed...\n",
                                             Assembly.GetExecutingAssembly(),
                                             ex, EventLogEntryType.Error);
                                    }
                                }
                            }
                            else
                            /*
                             * wenn kein Record mehr läuft
                             */
                            {
                                // With no recording running the picked file is used in place.
                                DataBasePathAndFileName = OpenFileDialog.FileName;

                                priv_str_PrivOriginalFileName = OpenFileDialog.FileName;
                                tssl_DataBase.Text = OpenFileDialog.FileName;
                                tssl_DataBase.Visible = true;
                                return true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var trace = new StackTrace(true);
                        var error =
                            String.Format("Make A Copy of original file Function: {0} in Line: {1}",
                                          trace.GetFrame(0).GetMethod().ToString(),
                                          trace.GetFrame(0).
                                              GetFileLineNumber());
                        EventLogging.WriteEventLog(error + " failed...\n",
                                                   Assembly.GetExecutingAssembly(),
                                                   ex, EventLogEntryType.Error);
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
            return false;
        }

        /// <summary>
        /// Reopens a database and clears the current chart when a file was accepted.
        /// </summary>
        private void b_Open_Click(object sender,
                                  EventArgs e)
        {
            try
            {
                if (OpenFile())
                {
                    graphAnzeige1.RemoveGraph();
                }
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        private void cb_AufzeichnungAuswahl_SelectedIndexChanged(object sender,
                                                                 EventArgs e)
        {
            
        }

        /// <summary>
        /// Toggles gridlines and passes the symbol setting unchanged; tbb_ShowSymbols_Click does
        /// the reverse.
        /// </summary>
        private void tbb_ShowGrid_Click(object sender, EventArgs e)
        {
            try
            {
                graphAnzeige1.ChangeDiagrammStyle(
                    !graphAnzeige1.ShowGridlines,
                    graphAnzeige1.ShowSymbols);
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Toggles the legend from its current visibility.
        /// </summary>
        private void tbb_ShowLegend_Click(object sender, EventArgs e)
        {
            try
            {
                graphAnzeige1.ShowLegendInformation(!graphAnzeige1.IsLegendVisible);
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        private void tbb_ShowSymbols_Click(object sender, EventArgs e)
        {
            try
            {
                graphAnzeige1.ChangeDiagrammStyle(
                    graphAnzeige1.ShowGridlines,
                    !graphAnzeige1.ShowSymbols);
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Asks the chart to add a cursor and center it.
        /// </summary>
        private void tbb_CenterCursor_Click(object sender, EventArgs e)
        {
            try
            {
                graphAnzeige1.AddAndCenterCursor();
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Saves the chart view as an image. The format comes from the last three characters of the
        /// chosen name, compared case-sensitively: 'chart.JPG' yields JPEG, while an ending that
        /// matches no case, such as 'chart.jpg', is saved as PNG.
        /// </summary>
        private void tbb_SaveGraphViewToPicture_Click(object sender, EventArgs e)
        {
            const string _strFilter =
                @"Bitmap-Bilddatei (*.BMP)|*.BMP|Extended Metafile-Bilddatei (*.EMF)|*.EMF|Excangeable Image-Bilddatei (*.EXIF)|*.EXIF|Graphics Interchange-Bilddatei (*.GIF)|*.GIF|Windows Symbol-Bilddatei (*.ICO)|*.ICO|Joint Photographics Expert Group-Bilddatei (*.JPG)|*.JPG|W3C Portable Network Graphics-Bilddatei (*.PNG)|*.PNG|Tag Image File-Bilddatei (*.TIF)|*.TIF|Windows Metafile-Bilddatei (*.WMF)|*.WMF";
            SaveFileDialog.Filter = _strFilter;
            DialogResult _result = SaveFileDialog.ShowDialog();
            if (_result == DialogResult.OK)
            {
                            ImageFormat _imageformat=ImageFormat.Png;
                            String _str = SaveFileDialog.FileName;

                            // Remove(0, Length - 3) keeps only the last three characters of the
                            // full path.
                            switch (SaveFileDialog.FileName.Remove(0, SaveFileDialog.FileName.Length - 3))
                            {
                                case  "BMP":
                                        _imageformat = ImageFormat.Bmp;
                                        break;
                                case "EMF":
                                        _imageformat = ImageFormat.Emf;
                                        break;
                                case "EXIF":
                                        _imageformat = ImageFormat.Exif;
                                        break;
                                case "GIF":
                                        _imageformat = ImageFormat.Gif;
                                        break;
                                case "ICO":
                                        _imageformat = ImageFormat.Icon;
                                        break;
                                case "JPG":
                                        _imageformat = ImageFormat.Jpeg;
                                        break;
                                case "TIF":
                                        _imageformat = ImageFormat.Tiff;
                                        break;
                                case "WMF":
                                        _imageformat = ImageFormat.Wmf;
                                        break;
                                default:
                                    _imageformat = ImageFormat.Png;
                                        break;
                            }
                            graphAnzeige1.SaveGraphViewAsPicture(_str, 
                                                                _imageformat);
                           
            }
        }

        /// <summary>
        /// Writes the chart to an XML file chosen by the user; cancelling the dialog does nothing.
        /// </summary>
        private void tbb_SaveGraphToFile_Click(object sender, EventArgs e)
        {
            const string _strFilter =
                @"XML-Datei (*.XML)|*.XML";
            SaveFileDialog.Filter = _strFilter;
            DialogResult _result = SaveFileDialog.ShowDialog();
            if (_result == DialogResult.OK)
            {
                var _str = SaveFileDialog.FileName;
                graphAnzeige1.SaveGraphToFile(_str);
            }
        }

        private void tbb_ExportDiagramToExcelFile_Click(object sender,
                                                        EventArgs e)
        {
        }

        /// <summary>
        /// Sets the toolbar texts and icons for the current language from the XML file and the icon
        /// folder; the strip is handed to the helper by reference.
        /// </summary>
        private void InitializeToolBar()
        {
            try
            {
                MenuOperations.SetToolBarMenuNames(ref ts_GraphEdit,
                                                  XMLPathAndFileName,
                                                  IconPath,
                                                  SystemLanguage.ToString());
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Exports the value table to CSV. The chart must report a dataset through GetDataSet
        /// before the dialog is shown, while the file content is taken from dgv_Tabelle: a header
        /// block, then one line per grid row, every field followed by Settings.CSV.SeperatorString,
        /// the last one included.
        /// </summary>
        private void tbb_ExportGraphViewToCSV_Click(object sender, EventArgs e)
        {
            try
            {
                object _ds;

                 if (graphAnzeige1.GetDataSet(out _ds))
                {
                    const string strFilter = @"Comma Seperated Values (*.CSV)|*.CSV";
                    SaveFileDialog.Filter = strFilter;
                    DialogResult _result = SaveFileDialog.ShowDialog();
                    if (_result == DialogResult.OK)
                    {
                        try
                        {
                            // An existing file of that name is deleted before writing.
                            if (File.Exists(SaveFileDialog.FileName))
                            {
                                File.Delete(SaveFileDialog.FileName);
                            }
                            // Only names ending in 'CSV' or 'csv' are written; any other ending
                            // writes nothing.
                            switch (SaveFileDialog.FileName.Remove(0, SaveFileDialog.FileName.Length - 3))
                            {
                                case "CSV":
                                case "csv":
                                {
                                    var exportGraphDataToCSV_Thread = new cl_ModulAnsicht.GraphAnzeige.ExportGraphDataToCSV();
                                    exportGraphDataToCSV_Thread.XMLPathAndFileName = XMLPathAndFileName;

                                    exportGraphDataToCSV_Thread.
                                        evh_ProgressChanged +=
                                        ExportGraphDataToCSV_evh_ProgressChanged;
                                    exportGraphDataToCSV_Thread.
                                        evh_ProcessFinished +=
                                        ExportGraphDataToCSV_evh_ProcessFinished;

                                   var ds = (DataSet) _ds;
                                    cl_Tag tag;

                                    if (graphAnzeige1.ModuleTag == null)
                                    {
                                        tag = priv_ModuleTags[0];
                                    }
                                    else if (graphAnzeige1.ModuleTag.ModuleProperties.PortNumber <= 0)
                                    {
                                        tag = priv_ModuleTags[0];
                                    }
                                    else
                                    {
                                        tag = graphAnzeige1.ModuleTag;
                                    }


                                    // The file is written as UTF-8 with append off.
                                    using (StreamWriter _swriter =
                                        new StreamWriter(SaveFileDialog.FileName,
                                                         false,
                                                         Encoding.UTF8))
                                    {
                                        // Header texts may contain '\r\n'; each pass of the loop
                                        // below writes the next line of every header, so
                                        // multi-line headers become several header rows. Example
                                        // with ';' as separator: headers 'Zeit' and 'Temp\r\n[°C]'
                                        // produce 'Zeit;Temp;' and then ';[°C];'.
                                        String[] _sColHeader =
                                            new String[dgv_Tabelle.Columns.Count];
                                        
                                        for (int i = 0;
                                             i < dgv_Tabelle.Columns.Count;
                                             i++)
                                        {
                                            _sColHeader[i] =
                                                dgv_Tabelle.Columns[i].
                                                    HeaderText;
                                        }
                                        bool more = false;

                                        while (true)
                                        {
                                            for (int i = 0;
                                                 i < _sColHeader.Length;
                                                 i++)
                                            {
                                                var blubb =
                                                    _sColHeader[i];
                                                // The header still has another line: its first line
                                                // is written and stripped, and another pass is
                                                // requested.
                                                if (blubb.Contains("\r\n"))
                                                {
                                                    more = true;
                                                    blubb =
                                                        _sColHeader[i].Remove
                                                            (
                                                                _sColHeader[i].
                                                                    IndexOf
                                                                    ("\r\n"));
                                                    _sColHeader[i] =
                                                        _sColHeader[i].Replace(
                                                            blubb + "\r\n",
                                                            "");
                                                }
                                                else
                                                {
                                                    // Last line of this header: it is written and the
                                                    // header emptied. Once a header is empty, Replace
                                                    // with an empty search string throws, the empty
                                                    // catch absorbs it, and an empty field is written.
                                                    try
                                                    {
                                                        _sColHeader[i] =
                                                            _sColHeader[i].
                                                                Replace(blubb,
                                                                        "");
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }

                                                _swriter.Write(blubb);

                                                _swriter.Write(Settings.CSV.
                                                                   SeperatorString);
                                            }
                                            if (more)
                                            {
                                                more = false;
                                                _swriter.Write(_swriter.NewLine);
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }

                                        // Ends the last header row.
                                        _swriter.Write(_swriter.NewLine);

                                        for (int _i = 0;
                                             _i < dgv_Tabelle.Rows.Count;
                                             _i++)
                                        {
                                            for (int _j = 0;
                                                 _j < dgv_Tabelle.Columns.Count;
                                                 _j++)
                                            {
                                                String _strOut = "";

                                                // In virtual mode reading Value raises
                                                // dgv_Tabelle_CellValueNeeded, so cell values come
                                                // from the DataTable held in the grid's Tag.
                                                var obj =
                                                    dgv_Tabelle.Rows[_i].Cells[_j].
                                                        Value;

                                                // DateTime cells use the SystemInfo format with one
                                                // fractional digit ('.ffff' becomes '.f') or, when
                                                // UseWindowsTimeFormat is set, the OLE Automation
                                                // date number, days as a double with the time of day
                                                // in the fraction (.5 is noon), written with the
                                                // current culture's decimal separator.
                                                if (obj.GetType() ==
                                                    DateTime.UtcNow.GetType())
                                                {
                                                    if (!Settings.CSV.UseWindowsTimeFormat)
                                                    {
                                                        _strOut =
                                                            Convert.ToDateTime
                                                                (
                                                                    obj).ToString
                                                                (SystemInfo.GetDateTimeFormat.Replace
                                                                    (".ffff",
                                                                     ".f"));
                                                    }
                                                    else
                                                    {
                                                        _strOut =
                                                            Convert.ToDateTime(obj
                                                                ).ToOADate().ToString();
                                                    }
                                                }
                                                else
                                                {
                                                    // Other values are written with ToString; a null
                                                    // cell makes GetType throw, which ends the export in
                                                    // the catch below with a message.
                                                    _strOut = obj.ToString();
                                                }
                                                _swriter.Write(_strOut);
                                                _swriter.Write(Settings.CSV.SeperatorString);
                                            }

                                            _swriter.Write(_swriter.NewLine);
                                        }


                                        _swriter.Close();
                                    }
                                }
                                    break;
                                case "TST":
                                {
                                }
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            var trace = new StackTrace(true);
                            var error =
                                String.Format("Function: {0} in Line: {1}",
                                              trace.GetFrame(0).GetMethod().
                                                  ToString(),
                                              trace.GetFrame(0).
                                                  GetFileLineNumber());
                            EventLogging.WriteEventLog(error + " failed...\n",
                                                       Assembly.GetExecutingAssembly(),
                                                       ex, EventLogEntryType.Error);
                            // Failures are logged and shown with the save dialog's title as
                            // caption.
                            MessageBox.Show(this,
                                            ex.Message,
                                            SaveFileDialog.Title,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Asterisk,
                                            MessageBoxDefaultButton.Button1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        private void ShowProgressBar(bool param_b_TrueOrFalse)
        {
            if (param_b_TrueOrFalse)
            {
                tspb_ProgressBar.Visible = true;
            }
            else
            {
                tspb_ProgressBar.Visible = false;
            }
        }

        private void ExportGraphDataToCSV_evh_ProcessFinished(object sender, EventArgs e)
        {
            // Hides the progress bar when the export reports completion.
            ShowProgressBar(false);
        }

        /// <summary>
        /// The sender carries the percentage at index 0; a value outside the bar's range makes the
        /// Value setter throw, which is logged.
        /// </summary>
        private void ExportGraphDataToCSV_evh_ProgressChanged(object sender, EventArgs e)
        {
            try
            {
                int i32_ProggressPercent = Convert.ToInt16((sender as Object[])[0]);
                tspb_ProgressBar.Value = i32_ProggressPercent;
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }
       
        /// <summary>
        /// Behandlungsroutine für den Button SchreiberGraphErzeugen
        /// lädt alle Timecoded Datasets (also Schreiberdaten) aus 
        /// der Datenbank.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbb_DatenbankGraphErzeugen_Click(object sender,
                                                      EventArgs e)
        {
            // With no module selected nothing happens. Otherwise the old graph is removed, the
            // selected tags become priv_ModuleTags, and a new DataBase object per call runs the
            // query in the background; results come back through DataBase_evh_GotDataSet and
            // DataBase_evh_UpdateModuleTag.
            try
            {
                /*
                * hole die ausgewählten Module aus dem 
                * DatabaseTreeViewer
                */
                cl_Tag[] tags = dataBaseTreeViewer1.GetSelectedModules();

                /*
                 * wenn auch welche ausgewählt wurden dann 
                 * frage die Datenbank ab
                 */
                if (tags.Length > 0)
                {
                    /*
                     * entferne den aktuellen graphen
                     */
                    graphAnzeige1.RemoveGraph();

                    /*
                     * Zähle die Anzahl der ausgewählten
                     */
                    int _i32_TagCount = tags.Length;
                    
                    /*
                     * lade alle ausgewählten Module in den lokalen
                     * TagPuffer
                     */
                    priv_ModuleTags = tags;


                    /*
                     * Lade alle TimedCoded DataSets
                     */
                    

                    var _db = new DataBase(UniversalDataBaseConnection.
                                               DataBaseType.SQLite,
                                           DataBasePathAndFileName);
                    // Handlers are attached before the query starts, so events raised by it reach
                    // this form.
                    _db.evh_GotDataSet += DataBase_evh_GotDataSet;
                    _db.evh_UpdateModuleTag += DataBase_evh_UpdateModuleTag;
                    _db.GetSQLiteDataInBackground(tags);                   
                }
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Copies the module properties carried at index 0 of the sender array onto every selected
        /// tag with the same recording index and module index in the database.
        /// </summary>
        private void DataBase_evh_UpdateModuleTag(object sender, 
                                                  EventArgs e)
        {
            try
            {
                var _tag = (sender as Object[])[0] as cl_Tag;
                
                foreach (var tag in dataBaseTreeViewer1.GetSelectedModules())
                {
                    if (tag.ModuleProperties.AufzeichnungsIndexInDatabase == 
                            _tag.ModuleProperties.AufzeichnungsIndexInDatabase
                        &&
                            tag.ModuleProperties.ModuleIndexInDatabase == 
                            _tag.ModuleProperties.ModuleIndexInDatabase)
                    {
                        tag.ModuleProperties = _tag.ModuleProperties;
                    }
                    
                }
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Receives the chart data: the sender is an object array with the dataset at index 2. It
        /// builds unit and index arrays from the current selection, hands the data to the chart,
        /// starts the export query for the table, and sets up progress display and toolbar for the
        /// current tab.
        /// </summary>
        private void DataBase_evh_GotDataSet(object sender, EventArgs e)
        {
            try
            {
                // One-second timer that lives until DataBase_evh_GotSQLiteCSVExportDataSet stops
                // and disposes it.
                priv_tmr_RemainingTimeUpdate = new System.Windows.Forms.Timer();
                priv_tmr_RemainingTimeUpdate.Tick +=priv_tmr_RemainingTimeUpdate_Tick;
                priv_tmr_RemainingTimeUpdate.Interval = 1000;
                priv_tmr_RemainingTimeUpdate.Start();

                //holen alle ausgewählten Tags in eigenen Puffer
                cl_Tag[] tags;
                // The selection is read again from the tree viewer here.
                tags = dataBaseTreeViewer1.GetSelectedModules();
                if (tags.Length > 0)
                {
                    //hole alle Daten in einzelne Arrays
                    var _ThreadStartData = sender as object[];
                    var _ds = _ThreadStartData[2] as DataSet;

                    var var_su8_EinheitenArray = new string[0];
                    var moduleIndices = new long[0];
                    var recordIndices = new long[0];

                    // Units are kept once each in order of first appearance, while module and
                    // record indices get one entry per tag: units A, B, A give a unit array of A,
                    // B and index arrays of length 3.
                    foreach (var _tag in tags)
                    {
                        if (Array.IndexOf(var_su8_EinheitenArray,
                                          _tag.ModuleProperties.
                                              AnzeigeMessEinheit.ToString()) <
                            0)
                        {
                            Array.Resize(ref var_su8_EinheitenArray,
                                         var_su8_EinheitenArray.Length +
                                         1);
                            var_su8_EinheitenArray[
                                var_su8_EinheitenArray.Length - 1] =
                                _tag.ModuleProperties.AnzeigeMessEinheit.ToString
                                    ();
                        }

                        Array.Resize(ref moduleIndices, moduleIndices.Length + 1);
                        moduleIndices[moduleIndices.Length - 1] =
                            _tag.ModuleProperties.ModuleIndexInDatabase;

                        Array.Resize(ref recordIndices, recordIndices.Length + 1);
                        recordIndices[recordIndices.Length - 1] =
                            _tag.ModuleProperties.AufzeichnungsIndexInDatabase;
                    }
                    // The chart receives the dataset together with the selected tags and the
                    // distinct units.
                    graphAnzeige1.AddDataSource(_ds, tags,
                                                var_su8_EinheitenArray);
                    _ds_CSVExportAndTableView = _ds;

                    var _db = new DataBase(UniversalDataBaseConnection.DataBaseType.SQLite, DataBasePathAndFileName);
                    _db.evh_ProcessPercentageChanged += DataBase_evh_ProcessPercentageChanged;
                    _db.evh_GotSQLiteCSVExportDataSet += DataBase_evh_GotSQLiteCSVExportDataSet;
                    // Second background query for the table, reduced by
                    // Settings.CSV.DataReduction; its progress goes to
                    // DataBase_evh_ProcessPercentageChanged and its result to
                    // DataBase_evh_GotSQLiteCSVExportDataSet.
                    _db.GetExportDataSetInBackground(moduleIndices, recordIndices, SystemLanguage, Settings.CSV.DataReduction, true);

                    dgv_RecordList.Visible = true;
                    dgv_Tabelle.Visible = true;
                    dataBaseTreeViewer1.Enabled = true;
                    // The progress bar switches to continuous mode at 0 for this query, replacing
                    // the marquee that the tab change started.
                    if(tspb_ProgressBar != null)
                    {
                        tspb_ProgressBar.Visible = true;
                        tspb_ProgressBar.Style = ProgressBarStyle.Continuous;
                        tspb_ProgressBar.Value = 0;
                        //change the TimeToFinish texts
                        ThreadSafeAccess.ThreadSafeAccess.ChangeChangeToolStripStatusLabelText(statusStrip1, tssl_TimeToFinish, "");
                        tssl_TimeToFinish.Visible = true;
                    }                    
                    // The toolbar follows the current tab: chart tools on the chart tab; on the
                    // table tab only print, CSV export and their separator.
                    if (tabControl1.SelectedTab.Name == tp_KurveErzeugen.Name)
                    {
                        ShowGraphEditingIcons(true);
                    }
                    else if (tabControl1.SelectedTab.Name == tp_TabelleErzeugen.Name)
                    {
                        ShowGraphEditingIcons(false);
                        tbb_Drucken.Visible = true;
                        tbb_ExportGraphViewToCSV.Visible = true;
                        toolStripSeparator3.Visible = true;
                        tbb_DatenbankLaden.Visible = false;
                    }
                    graphAnzeige1.Visible = true;
                }
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Sender array: index 0 is the percentage, index 1 the expected finish time, which is
        /// stored. The bar is updated through the ThreadSafeAccess helper rather than directly.
        /// </summary>
        private void DataBase_evh_ProcessPercentageChanged(object sender, 
                                                           EventArgs e)
        {
            try
            {
                var objects = sender as Object[];
                var i32_ProcessPercentage = Convert.ToInt32(objects[0]);
                priv_dt_ProcessFinishedOn = Convert.ToDateTime(objects[1]);
                ThreadSafeAccess.ThreadSafeAccess.ChangeProgressBar(statusStrip1,
                                                                    tspb_ProgressBar,
                                                                    i32_ProcessPercentage);
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        private DateTime priv_dt_ProcessFinishedOn = DateTime.UtcNow;
        private void priv_tmr_RemainingTimeUpdate_Tick(object sender, 
                                                       EventArgs e)
        {
        }

        /// <summary>
        /// Receives the table data, the dataset at index 0 of the sender array. The table tab is
        /// added back, both grids are filled from worker threads, and the timer from
        /// DataBase_evh_GotDataSet is released. The three lines after the catch run in every case,
        /// so the tree viewer is re-enabled and the progress bar hidden even when a step fails.
        /// </summary>
        private void DataBase_evh_GotSQLiteCSVExportDataSet(object sender, 
                                                            EventArgs e)
        {
            try
            {
                tssl_TimeToFinish.Visible = false;
                tableLayoutPanel1.Visible = true;
                dgv_Tabelle.Visible = true;
                // Re-adds the table tab removed by InitializeComponents or by the tab-change
                // handler.
                tabControl1.Controls.Add(tp_TabelleErzeugen);


                object[] objects = sender as object[];

                var _ds = objects[0] as DataSet;

                // Only the first table of the dataset is shown.
                FillValueDataGridView(_ds.Tables[0]);


                // The module grid is built from priv_ModuleTags on its own thread.
                FillModuleDataGridView();


                // Expects the timer created in DataBase_evh_GotDataSet; a null timer throws here
                // and skips to the catch.
                priv_tmr_RemainingTimeUpdate.Tick -= priv_tmr_RemainingTimeUpdate_Tick;
                priv_tmr_RemainingTimeUpdate.Interval = 1000;
                priv_tmr_RemainingTimeUpdate.Stop();
                priv_tmr_RemainingTimeUpdate.Dispose();
                priv_tmr_RemainingTimeUpdate = null;
                tabControl1.Update();
                dgv_RecordList.Visible = true;
                dgv_Tabelle.Visible = true;
                dataBaseTreeViewer1.Enabled = true;
                tspb_ProgressBar.Visible = false;
                tspb_ProgressBar.Style = ProgressBarStyle.Marquee;
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);                
            }

            dgv_RecordList.Visible = true;
            dataBaseTreeViewer1.Enabled = true;
            tspb_ProgressBar.Visible = false;
        }

        private void tbb_DatenbankLaden_Click(object sender, EventArgs e)
        {
            try
            {
                // The selection state is cleared first, so the graph button stays disabled until
                // the tree viewer reports a new selection.
                priv_b_MesskurveKannErzeugtWerden = false;
                tbb_DatenbankGraphErzeugen.Enabled = false;
                if (OpenFile())
                {
                    graphAnzeige1.RemoveGraph();
                    // The chart and tree viewer get the database in use, which is the temporary
                    // copy when one was made; the tree viewer also gets the picked name. A
                    // cancelled dialog hides the form.
                    graphAnzeige1.DataBaseName = DataBasePathAndFileName;
                    dataBaseTreeViewer1.SystemLanguage = SystemLanguage;
                    dataBaseTreeViewer1.XMLPathAndFileName = XMLPathAndFileName;
                    dataBaseTreeViewer1.DataBasePathAndFileName =
                            DataBasePathAndFileName;
                    dataBaseTreeViewer1.priv_str_PrivOriginalFileName =
                        priv_str_PrivOriginalFileName;
                    Visible = true;
                }
                else
                {
                    Visible = false;
                }
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Printing: PrintComment asks for header, user text, logo and which parts to print; on OK
        /// a PrintHelper renders them and shows its preview inside its constructor, so the dialog
        /// is closed only after the preview has been closed.
        /// </summary>
        private void tbb_Drucken_Click(object sender, EventArgs e)
        {
            try
            {
                /*Zuerst den Graph in ein Image umrechnen */
                int i32_Höhe = 1200;
                // Height 1200 and width 0 go by reference into GetGraphImage, which may change
                // them.
                int i32_Breite = 0;

                PrintComment Header = new PrintComment();
                Header.SystemLanguage = SystemLanguage;
                Header.XMLPathAndFileName = XMLPathAndFileName;
                Header.IconPath = IconPath;
                Header.ModuleTags = priv_ModuleTags;

                
                var result = DialogResult.None;
                // A failure while showing the dialog is logged and leaves result at None, so
                // nothing is printed.
                try
                {
                    result = Header.ShowDialog();
                }
                catch (Exception ex)
                {
                    var trace = new StackTrace(true);
                    var error = "Function: " +
                                trace.GetFrame(0).GetMethod().ToString() +
                                " in Line: " +
                                trace.GetFrame(0).GetFileLineNumber();
                    EventLogging.WriteEventLog(error + " failed...\n",
                                               Assembly.GetExecutingAssembly(),
                                               ex, EventLogEntryType.Error);
                }

                if (result == DialogResult.OK)
                {
                    // The picked file's name, not a temporary copy, becomes the print job name;
                    // the grids are passed as they are, so the printout reflects their current
                    // content.
                    PrintHelper printHelper =
                        new PrintHelper(Header.Header,
                                        Header.UserText,
                                        graphAnzeige1.GetGraphImage(
                                            ref  i32_Höhe,
                                            ref  i32_Breite,
                                            Header.PrintGraphLegend),
                                        Header.UserLogo,
                                        priv_ModuleTags,
                                        Font,
                                        SystemLanguage,
                                        dgv_RecordList,
                                        dgv_Tabelle,
                                        priv_str_PrivOriginalFileName,
                                        XMLPathAndFileName,
                                        Header.PrintHeader,
                                        Header.PrintUserText,
                                        Header.PrintUserLogo,
                                        Header.PrintRecordList,
                                        Header.PrintGraphLegend,
                                        Header.Print_MeasuringTable);
                    Header.Close();
                    Header.Dispose();
                    Header = null;
                }
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        private void dataBaseTreeViewer1_SelectionChanged(object sender,
                                                          EventArgs e)
        {
            try
            {
                // The sender array holds the number of selected modules at index 0. Flag and
                // button are cleared first, so a null sender or a failed conversion leaves them
                // disabled.
                priv_b_MesskurveKannErzeugtWerden = false;
                tbb_DatenbankGraphErzeugen.Enabled = false;
                var _objects = sender as Object[];
                if (_objects != null && Convert.ToInt32(_objects[0]) > 0)
                {
                    priv_b_MesskurveKannErzeugtWerden = true;
                    tbb_DatenbankGraphErzeugen.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                var trace = new StackTrace(true);
                var error = "Function: " +
                            trace.GetFrame(0).GetMethod().ToString() +
                            " in Line: " +
                            trace.GetFrame(0).GetFileLineNumber();
                EventLogging.WriteEventLog(error + " failed...\n",
                                           Assembly.GetExecutingAssembly(),
                                           ex, EventLogEntryType.Error);
            }
        }

        private delegate void UpdateModuleDataGridViewCallback(DataTable indtValues);

        /// <summary>
        /// Builds the module summary: nine text columns named by localized labels and one row per
        /// non-null tag in priv_ModuleTags. DataTable.Columns.Add throws on a name already present,
        /// so the labels must differ; an empty label gets a generated column name.
        /// </summary>
        private void FillModuleDataTable(out DataTable outdtValues)
        {
            outdtValues = new DataTable();

            var strLabel = "";

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                     "ModulBezeichner",
                                                     SystemLanguage.ToString(),
                                                     out strLabel);

            outdtValues.Columns.Add(strLabel);

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                     "IDNummer",
                                                     SystemLanguage.ToString(),
                                                     out strLabel);

            outdtValues.Columns.Add(strLabel);

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                     "Schnittstelle",
                                                     SystemLanguage.ToString(),
                                                     out strLabel);

            outdtValues.Columns.Add(strLabel);

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                     "Aufzeichnungsindex",
                                                     SystemLanguage.ToString(),
                                                     out strLabel);

            outdtValues.Columns.Add(strLabel);

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                     "ModulTyp",
                                                     SystemLanguage.ToString(),
                                                     out strLabel);

            outdtValues.Columns.Add(strLabel);

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                     "Adresse",
                                                     SystemLanguage.ToString(),
                                                     out strLabel);

            outdtValues.Columns.Add(strLabel);

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                     "AnzeigeMessart",
                                                     SystemLanguage.ToString(),
                                                     out strLabel);

            outdtValues.Columns.Add(strLabel);

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                     "MinAlarm",
                                                     SystemLanguage.ToString(),
                                                     out strLabel);

            outdtValues.Columns.Add(strLabel);

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                     "MaxAlarm",
                                                     SystemLanguage.ToString(),
                                                     out strLabel);

            outdtValues.Columns.Add(strLabel);
            /*
                * durchsuche den Tagpuffer nach Sensoren
                * und schreibe die Sensoren mit dem gewählten
                * Indizes in die DataGridView
                */
            for (int i = 0; i < priv_ModuleTags.Length; i++)
            {
                if (priv_ModuleTags[i] != null)
                {
                    var _strModuleBezeichnung = "";
                    var _strModulTyp = "";
                    var _strMinAlarm = "";
                    var _strMaxAlarm = "";

                    // The module type text is derived from the ID number; unit and measurement
                    // type come back localized.
                    EASYBUSFunctions.Functions.GetType((int) priv_ModuleTags[i].ModuleProperties.IDNumber, out _strModulTyp);
                    var _strMessEinheit =
                        EASYBUSFunctions.Functions.GetUnitString(
                            priv_ModuleTags[i].ModuleProperties.AnzeigeMessEinheit,SystemLanguage);
                    var _strMessart =
                        EASYBUSFunctions.Functions.GetMeasurmentString(
                            priv_ModuleTags[i].ModuleProperties.AnzeigeMessArt,
                            SystemLanguage);

                    var _strModulAdresse =
                        priv_ModuleTags[i].ModuleProperties.Address.ToString();
                    var _strModulIDNummer =
                        EASYBUSFunctions.Conversions.GetIDNumberAsString(
                            (int) priv_ModuleTags[i].ModuleProperties.IDNumber);
                    var _strModulSchnittstelle =
                        priv_ModuleTags[i].ModuleProperties.PortName +
                        priv_ModuleTags[i].ModuleProperties.PortNumber.
                            ToString();
                    var _strAufzeichnungsindex =
                        priv_ModuleTags[i].ModuleProperties.
                            AufzeichnungsIndexInDatabase.ToString();

                    // A non-empty module name gets a trailing space.
                    if (priv_ModuleTags[i].ModuleProperties.ModuleName != "")
                    {
                        _strModuleBezeichnung =
                            priv_ModuleTags[i].ModuleProperties.ModuleName +
                            " ";
                    }
                    // A known unit is appended in brackets to the measurement type, e.g.
                    // 'Temperatur [°C]'; an empty or '?' unit is blanked so it does not appear in
                    // the alarm texts either.
                    if (_strMessEinheit != "" && _strMessEinheit != "?")
                    {
                        _strMessart = _strMessart + " [" + _strMessEinheit +
                                      "]";
                    }
                    else
                    {
                        _strMessEinheit = "";
                    }

                    // Alarm texts are filled only when either alarm differs from -999999.999999;
                    // then both are written, so MinAlarm -10 and MaxAlarm 50 with unit °C give
                    // '-10 °C' and '50 °C'.
                    if (priv_ModuleTags[i].ModuleProperties.MinAlarm !=
                        -999999.999999 ||
                        priv_ModuleTags[i].ModuleProperties.MaxAlarm !=
                        -999999.999999)
                    {
                        _strMaxAlarm = _strMaxAlarm +
                                       priv_ModuleTags[i].ModuleProperties.
                                           MaxAlarm + " " + _strMessEinheit;
                        _strMinAlarm = _strMinAlarm +
                                       priv_ModuleTags[i].ModuleProperties.
                                           MinAlarm + " " + _strMessEinheit;
                    }

                    // Order must match the nine columns added above.
                    var values = new object[]
                        {
                            _strModuleBezeichnung,
                            _strModulIDNummer,
                            _strModulSchnittstelle,
                            _strAufzeichnungsindex,
                            _strModulTyp,
                            _strModulAdresse,
                            _strMessart,
                            _strMinAlarm,
                            _strMaxAlarm
                        };
                    outdtValues.Rows.Add(values);
                }
            }
        }

        /// <summary>
        /// First called on a worker thread: BeginInvoke queues this same method on the UI thread
        /// and returns at once, and the second call, on the UI thread, binds the table. The minimum
        /// widths apply to the columns present before binding.
        /// </summary>
        private void UpdateModuleDataGridView(DataTable indtValues)
        {
            if (dgv_RecordList.InvokeRequired)
            {

                var callback = new UpdateModuleDataGridViewCallback(UpdateModuleDataGridView);
                dgv_RecordList.BeginInvoke(callback, indtValues);
                return;
            }

            dgv_RecordList.AutoSize = true;
            for (int i = 0; i < dgv_RecordList.Columns.Count; i++)
            {
                dgv_RecordList.Columns[i].MinimumWidth = 2;
            }
            // Binding the DataTable creates the grid's columns from its nine columns.
            dgv_RecordList.DataSource = indtValues;
        }

        private void FillModuleDataGridViewThreadFunction()
        {
            DataTable outdtValues;

            FillModuleDataTable(out outdtValues);
            // Builds the table on the worker thread, then hands it to the UI thread.
            UpdateModuleDataGridView(outdtValues);
        }

        /// <summary>
        /// Builds the summary off the UI thread; a new Thread is a foreground thread by default, so
        /// it keeps the process alive until it ends.
        /// </summary>
        private void FillModuleDataGridView()
        {
            ThreadStart _tStart = FillModuleDataGridViewThreadFunction;
            var _t = new Thread(_tStart);
            _t.Start();
        }

        /// <summary>
        /// Switches the value grid to virtual mode: the DataTable is kept in Tag, cells are fetched
        /// on demand by dgv_Tabelle_CellValueNeeded, and only the row and column counts come from
        /// the table. It runs after ChangeValueDataGridViewHeaders, which removes the previous
        /// handler, so the handler is attached once per load.
        /// </summary>
        private void PrepareVirtualModeValueDataGridView(DataTable indtValues)
        {
            dgv_Tabelle.AllowUserToAddRows = false;
            dgv_Tabelle.AllowUserToDeleteRows = false;
            // turn off the editing of existing rows
            dgv_Tabelle.AllowUserToOrderColumns = false;
            dgv_Tabelle.AllowUserToResizeColumns = true;
            dgv_Tabelle.AllowUserToResizeRows = false;
            // With automatic sizing off the grid does not measure every row, which in virtual mode
            // would request every cell value.
            dgv_Tabelle.AutoSize = false;
            dgv_Tabelle.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dgv_Tabelle.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;

            dgv_Tabelle.ReadOnly = true;

            // turn on virtual mode
            dgv_Tabelle.VirtualMode = true;

            //turn off copy paste operation

            dgv_Tabelle.AllowDrop = false;

            // change the default style for alternating
            var alternatingStyle = new DataGridViewCellStyle();
            alternatingStyle.ForeColor = Color.Black;
            alternatingStyle.BackColor = Color.LightBlue;
            dgv_Tabelle.AlternatingRowsDefaultCellStyle = alternatingStyle;

            dgv_Tabelle.Tag = indtValues;

            /* löst das Event wo um den aktuellen Wert des Gitterfeldes gebeten wird */
            dgv_Tabelle.CellValueNeeded += dgv_Tabelle_CellValueNeeded;

            dgv_Tabelle.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            
            /* 
                    * setze die Anzahl der Spalten im DataGridView mittels der 
                    * Anzahl der Spalten in der geholten Tabelle
                    */
            dgv_Tabelle.ColumnCount = indtValues.Columns.Count;

            /*
                     * setze die Anzahl der Reihen im DataGridView mittels der 
                     * Anzahl der Reihen in der geholten Tabelle
                     */
            dgv_Tabelle.RowCount = indtValues.Rows.Count;
        }

        /// <summary>
        /// Supplies each cell on demand from the DataTable in Tag; requests outside the table leave
        /// Value unset.
        /// </summary>
        private void dgv_Tabelle_CellValueNeeded(object sender,
                                                 DataGridViewCellValueEventArgs e
            )
        {
            var _indtValues = dgv_Tabelle.Tag as DataTable;
            if (e.RowIndex < _indtValues.Rows.Count &&
                e.ColumnIndex < _indtValues.Columns.Count)
            {
                e.Value = _indtValues.Rows[e.RowIndex].ItemArray[e.ColumnIndex];
            }
        }

        /// <summary>
        /// Adds one text column per table column, named by its caption and typed by its data type,
        /// after detaching the handler and Tag of a previous table. For DateTime columns the format
        /// with one fractional digit is assigned to column 0's style.
        /// </summary>
        private void ChangeValueDataGridViewHeaders(DataTable indtValues)
        {

            if (dgv_Tabelle.Tag != null)
            {
                dgv_Tabelle.CellValueNeeded -= dgv_Tabelle_CellValueNeeded;
                dgv_Tabelle.Tag = null;
            }

            for (int i = 0; i < indtValues.Columns.Count; i++)
            {
                dgv_Tabelle.Columns.Add(new DataGridViewTextBoxColumn());
                dgv_Tabelle.Columns[i].Name = indtValues.Columns[i].Caption;
                dgv_Tabelle.Columns[i].ValueType = indtValues.Columns[i].DataType;
                dgv_Tabelle.Columns[i].MinimumWidth = 2;
                if(dgv_Tabelle.Columns[i].ValueType == typeof(DateTime))
                {
                    dgv_Tabelle.Columns[0].DefaultCellStyle.Format = SystemInfo.GetDateTimeFormat.Replace(".ffff", ".f");
                }
            }
            // Header height grows to fit multi-line header texts.
            dgv_Tabelle.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }

        private delegate void UpdateValueDataGridViewCallback(DataTable indtValues);

        /// <summary>
        /// Marshals to the UI thread, then rebuilds the grid with a wait cursor and the progress
        /// bar shown; the status label's text is saved and restored around the rebuild.
        /// </summary>
        private void UpdateValueDataGridView(DataTable indtValues)
        {
            if (dgv_Tabelle.InvokeRequired)
            {
                var callback = new UpdateValueDataGridViewCallback(UpdateValueDataGridView);
                dgv_Tabelle.BeginInvoke(callback, indtValues);
                return;
            }

            tspb_ProgressBar.Style = ProgressBarStyle.Continuous;
            var _str = tssl_DataBase.Text;
            Cursor = Cursors.WaitCursor;
            tspb_ProgressBar.Visible = true;
            ChangeValueDataGridViewHeaders(indtValues);
            PrepareVirtualModeValueDataGridView(indtValues);

            var label = "";
            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName,
                                                     "Zeit",
                                                     SystemLanguage.ToString(),
                                                     out label);
            // Column 0 is labelled with the localized 'Zeit' text, treating it as the time column.
            dgv_Tabelle.Columns[0].HeaderText = label;

            dgv_Tabelle.AutoSize = false;
            tspb_ProgressBar.Visible = false;
            Cursor = Cursors.Default;
            tssl_DataBase.Text = _str;
        }

        private void FillValueDataGridViewThreadFunction(DataTable indtValues)
        {
            UpdateValueDataGridView(indtValues);
        }

        /// <summary>
        /// The lowest-priority worker thread only forwards to UpdateValueDataGridView, which queues
        /// the actual work on the UI thread.
        /// </summary>
        private void FillValueDataGridView(DataTable indtValues)
        {
            var _t = new Thread(() => FillValueDataGridViewThreadFunction(indtValues));
            _t.Priority = ThreadPriority.Lowest;
            _t.Start();
        }

        /// <summary>
        /// Guards the chart and table tabs. Without a selection the control returns to the first
        /// tab with this handler detached, so the forced change does not run it again, and a
        /// message is shown. With a pending refresh the table tab is removed, the tree, grids and
        /// chart are disabled or hidden, and tbb_DatenbankGraphErzeugen_Click reloads; the query
        /// handlers restore them later.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGraphEditingIcons(false);
            var _tabsender = sender as TabControl;
            if (_tabsender.SelectedTab.Name == tp_KurveErzeugen.Name |
                _tabsender.SelectedTab.Name == tp_TabelleErzeugen.Name)
            {
                if (!priv_b_MesskurveKannErzeugtWerden)
                {
                    tabControl1.SelectedIndexChanged -= tabControl1_SelectedIndexChanged;
                    _tabsender.SelectedIndex = 0;
                    tabControl1.SelectedIndexChanged += tabControl1_SelectedIndexChanged;
                    ErrorReport.ShowMessageBox("ZuerstModuleZumAnzeigenAuswählen");
                }
                else if (priv_b_RefreshNeeded)
                {
                    tabControl1.Controls.Remove(tp_TabelleErzeugen);
                    tspb_ProgressBar.Visible = true;
                    tspb_ProgressBar.Style = ProgressBarStyle.Marquee;
                    dataBaseTreeViewer1.Enabled = false;
                    dgv_RecordList.Visible = false;
                    dgv_Tabelle.Visible = false;
                    graphAnzeige1.Visible = false;
                    // Calls the graph button's handler directly, whatever the button's enabled
                    // state.
                    tbb_DatenbankGraphErzeugen_Click(sender, e);
                    priv_b_RefreshNeeded = false;
                }
                // The chart tab gets chart tools and the table tab table tools; on the first tab
                // all editing tools stay hidden from the first line of this method.
                if (_tabsender.SelectedTab.Name == tp_KurveErzeugen.Name)
                {
                    ShowGraphEditingIcons(true);
                }
                else if (_tabsender.SelectedTab.Name == tp_TabelleErzeugen.Name)
                {
                    ShowTableEditingIcons(true);
                }
            }
        }

        /// <summary>
        /// With true, shows the chart tools and hides the load button; with false, the reverse. The
        /// graph button, CSV export and first separator are hidden either way.
        /// </summary>
        private void ShowGraphEditingIcons(bool param_b_TrueOrFalse)
        {
            tbb_DatenbankGraphErzeugen.Visible = false;
            tbb_CenterCursor.Visible = param_b_TrueOrFalse;
            tbb_Drucken.Visible = param_b_TrueOrFalse;
            tbb_ExportGraphViewToCSV.Visible = false;
            tbb_SaveGraphViewToPicture.Visible = param_b_TrueOrFalse;
            tbb_ShowGrid.Visible = param_b_TrueOrFalse;
            tbb_ShowSymbols.Visible = param_b_TrueOrFalse;
            toolStripSeparator1.Visible = false;
            toolStripSeparator2.Visible = param_b_TrueOrFalse;
            toolStripSeparator3.Visible = param_b_TrueOrFalse;
            tbb_DatenbankLaden.Visible = !param_b_TrueOrFalse;
            tbb_ShowLegend.Visible = param_b_TrueOrFalse;
        }

        /// <summary>
        /// Table variant: print, CSV export and two separators follow the argument, the load button
        /// takes the opposite, and chart-only tools are always hidden.
        /// </summary>
        private void ShowTableEditingIcons(bool param_b_TrueOrFalse)
        {
            tbb_DatenbankGraphErzeugen.Visible = false;
            tbb_CenterCursor.Visible = false;
            tbb_Drucken.Visible = param_b_TrueOrFalse;
            tbb_ExportGraphViewToCSV.Visible = param_b_TrueOrFalse;
            tbb_SaveGraphViewToPicture.Visible = false;
            tbb_ShowGrid.Visible = false;
            tbb_ShowSymbols.Visible = false;
            toolStripSeparator1.Visible = false;
            toolStripSeparator2.Visible = param_b_TrueOrFalse;
            toolStripSeparator3.Visible = param_b_TrueOrFalse;
            tbb_DatenbankLaden.Visible = !param_b_TrueOrFalse;
            tbb_ShowLegend.Visible = false;
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised after the form closes, only while the database file in use, possibly the
        /// temporary copy, still exists; the path is handed to RaiseEvent in an object array.
        /// </summary>
        public event EventHandler evh_FormClosed;

        private void DataViewer_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (File.Exists(DataBasePathAndFileName))
            {
                NeedfulThings.Functions.RaiseEvent(evh_FormClosed, new object[] { DataBasePathAndFileName });
            }
        }

        #endregion
    }


}
