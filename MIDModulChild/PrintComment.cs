/*
 * Collects print options from the user (a header line, free text, a logo, a record list, a graph
 * legend and a measuring table) and keeps them in an XML file between runs. Callers set
 * SystemLanguage first. They then set XMLPathAndFileName, which labels the controls from a
 * language file. Last comes IconPath, which loads the default logo and the saved choices; setting
 * XMLPathAndFileName after IconPath would overwrite the loaded texts with placeholders. OK writes
 * every choice back to the file, reloads it and ends the dialog with DialogResult.OK. The caller
 * then reads the Print flags and the Header, UserText and UserLogo values.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using EBS20MGlobals;
using EASYBUSCommands;
using EASYBUSFunctions;
using ErrorLogging;
using XML_Helper;

namespace MIDModulChild
{
    public partial class PrintComment : Form
    {
        /// <summary>
        /// Settings file shared by the save and load methods. SaveSettingsToFile writes it only
        /// when Globals.ApplicationPath already existed at the start of that call.
        /// </summary>
        private string SystemFileName = Globals.ApplicationPath + @"\Settings.prn";
        #region Listenvariablen
        #region Private Felder
        private string _XMLPathAndFileName = null;
        private string _IconPath = null;
        /// <summary>
        /// Passed through ToString as the language key of each label lookup in NameStaticLabels, so
        /// it must be set before XMLPathAndFileName.
        /// </summary>
        private Sprache _SystemLanguage;
        /// <summary>Die Tag-Variable für alle Schalter auf dem Modul und deren
        /// Zustände. (z.B. EBS20MVariables.cl_Tag prop_t)
        /// </summary>
        private EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] priv_ModuleTags = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[0];
        /// <summary>
        /// Custom logo path. It stays null until an existing file is assigned through UserLogoPath;
        /// until then the getter falls back to the default icon.
        /// </summary>
        private string priv_str_UserLogoPath = null;
        #endregion

        #region Eigenschaften (Properties)
        public Sprache SystemLanguage
        {
            get
            {
                return this._SystemLanguage;
            }

            set
            {
                this._SystemLanguage = value;
            }
        }

        public string XMLPathAndFileName
        {
            get
            {
                // On the first read without an earlier valid set, the path is fixed to
                // XML\HauptMenü.XML under the current directory. Later reads return that same
                // string even if the current directory changes.
                if (_XMLPathAndFileName == null)
                {
                    _XMLPathAndFileName = NeedfulThings.SystemInfo.CurrentDirectory + @"\XML\HauptMenü.XML";
                }
                return _XMLPathAndFileName;
            }
            set
            {
                // A path to a missing file is dropped without notice and the captions keep their
                // old text. An existing file is stored and the captions are rebuilt from it at
                // once.
                if (File.Exists(value))
                {
                    _XMLPathAndFileName = value;
                    // NameStaticLabels also resets both text boxes to placeholders, so this setter
                    // has to run before IconPath loads the saved texts.
                    NameStaticLabels();
                }
            }
        }

        public string IconPath
        {
            get
            {
                // Same default scheme as the XML path: the Icons folder under the current
                // directory, fixed on first read.
                if (_IconPath == null)
                {
                    _IconPath = NeedfulThings.SystemInfo.CurrentDirectory + @"\Icons";
                }
                return _IconPath;
            }
            set
            {
                // Setting IconPath is what loads the saved choices. A directory that does not
                // exist is ignored without notice. GE_ICON.png must exist in the directory, or
                // the image load throws out of this setter before the settings are read. The images
                // are read through File.OpenRead: Image.FromFile takes the "\\" separators
                // literally under Mono, File.OpenRead maps them (MONO_IOMAP).
                if (Directory.Exists(value))
                {
                    _IconPath = value;
                    this.pb_UserLogo.BackgroundImageLayout = ImageLayout.Zoom;
                    this.pb_UserLogo.BackgroundImage = Image.FromStream(File.OpenRead(value + "\\GE_ICON.png"));
                    // The stored choices appear in the dialog only after IconPath has been set to
                    // an existing directory. A saved logo replaces the default image that was just
                    // set.
                    this.GetLastSettingsFromFile();

                }
            }
        }

        /// <summary>Ein Tag (EASYBUSNavigationPanel.cl_Tag[]) für den AufgabenbereichKnopf</summary>
        public EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] ModuleTags
        {
            set { this.priv_ModuleTags = value; }
        }

        public bool PrintHeader
        {
            get { return this.cb_Header.Checked; }
        }

        public string Header
        {
            get
            {
                // An empty header box yields a fixed default of two fields separated by a tab
                // instead of an empty string, so a saved file never holds an empty HeaderText.
                if (this.rtb_Header.Text != null && this.rtb_Header.Text != "")
                {
                    return this.rtb_Header.Text;
                }
                return "DORTAREN electronic GmbH\tEBS 20 M";
            }
            set { this.rtb_Header.Text = value; }
        }
        public bool PrintUserText
        {
            get { return this.cb_UserText.Checked; }
        }

        public string UserText
        {
            get { return this.rtb_UserText.Text; }
            set { this.rtb_UserText.Text = value; }
        }
        public bool PrintUserLogo
        {
            get { return false; }
        }

        public string UserLogoPath
        {
            get
            {
                // File.Exists is false for null, so the getter falls back to GE_ICON.png in
                // IconPath when no custom logo was chosen or its file was removed. For example, if
                // the chosen logo file is deleted, the next save writes the default icon path.
                if (File.Exists(this.priv_str_UserLogoPath))
                {
                    return this.priv_str_UserLogoPath;
                }
                return this.IconPath + "\\GE_ICON.png";
            }
            set
            {
                // Paths to missing files are ignored and the previous value stays in place.
                if (File.Exists(value))
                {
                    this.priv_str_UserLogoPath = value;
                }
            }

        }
        public Image UserLogo
        {
            get
            {
                // Loads the default icon only when the picture box has no image yet, as happens
                // when IconPath was never set. File.OpenRead throws here if the icon file is
                // absent.
                if (this.pb_UserLogo.BackgroundImage == null)
                {
                    this.pb_UserLogo.BackgroundImage = Image.FromStream(File.OpenRead(this.IconPath + "\\GE_ICON.png"));
                }
                return this.pb_UserLogo.BackgroundImage;
            }
            set
            {
                if (value.Width > 99 || value.Height > 99)
                {
                    if (value.Width > 99)
                    {
                        Math.Round(99f / value.Width, 2);
                    }
                }
                this.pb_UserLogo.BackgroundImage = value;
            }
        }

        public bool Print_MeasuringTable
        {
            get { return cb_MeasuringTable.Checked; }
        }

        public bool PrintRecordList
        {
            get { return cb_RecordList.Checked; }
        }

        public bool PrintGraphLegend
        {
            get { return cb_ShowGraphLegend.Checked; }
        }




        #endregion
        #region Konstruktoren
        /// <summary>
        /// Builds the controls only. Captions, saved settings and the default logo arrive later
        /// through XMLPathAndFileName and IconPath.
        /// </summary>
        public PrintComment()
            : base()
        {
            InitializeComponent();
        }
        #endregion
        #endregion
        #region Hilfsmethoden

        /// <summary>
        /// Reads Settings.prn and pushes its values into the controls, doing nothing when the
        /// application directory or the file is missing. The root element must start with
        /// PrinterSettings. Each child is handled by its name, and unknown names are skipped.
        /// </summary>
        private bool GetLastSettingsFromFile()
        {
            try
            {
                if (Directory.Exists(Globals.ApplicationPath) && File.Exists(SystemFileName))
                {
                    try
                    {
                        XmlDocument xDoc = new XmlDocument();
                        xDoc.Load(SystemFileName);
                        // Only ChildNodes[0] is checked. The file written by SaveSettingsToFile
                        // has no XML declaration, so its first node is the PrinterSettings root.
                        if (xDoc.ChildNodes[0].Name.StartsWith("PrinterSettings"))
                        {
                            foreach (XmlNode item in xDoc.ChildNodes[0].ChildNodes)
                            {
                                // A failure on one child node is logged and the loop goes on with
                                // the next node, so a bad UserLogo entry does not lose the
                                // Settings element. Inside Settings, one value Convert.ToBoolean
                                // cannot parse ends that whole element, and the checkboxes after
                                // it keep their current state.
                                try
                                {
                                    if (item.Name == "HeaderText")
                                    {
                                        // Goes through the Header setter, so the text box shows
                                        // exactly the stored text, including the default header
                                        // when that is what was saved.
                                        this.Header = Convert.ToString(item.InnerText);
                                    }
                                    else if (item.Name == "UserText")
                                    {
                                        this.UserText = Convert.ToString(item.InnerText);
                                    }
                                    else if (item.Name == "UserLogo")
                                    {
                                        string strLogo = Convert.ToString(item.InnerText);
                                        // A logo path whose file no longer exists leaves the
                                        // current logo and path unchanged.
                                        if (File.Exists(strLogo))
                                        {
                                            this.UserLogoPath = strLogo;
                                            Image tmpImg = Image.FromStream(File.OpenRead(strLogo));
                                            // The form keeps the clone, and the image read from
                                            // the file is disposed right after.
                                            this.UserLogo = (Image)tmpImg.Clone();
                                            tmpImg.Dispose();
                                        }
                                    }
                                    else if (item.Name == "Settings")
                                    {
                                        foreach (XmlAttribute xAtt in item.Attributes)
                                        {
                                            // Attribute names are the checkbox control names, as
                                            // SaveSettingsToFile writes them, so renaming a
                                            // checkbox in the designer makes older files stop
                                            // matching it. Values are bool text such as "True" or
                                            // "False".
                                            if (xAtt.Name == cb_Header.Name)
                                            {
                                                this.cb_Header.Checked = Convert.ToBoolean(xAtt.Value);
                                            }
                                            else if (xAtt.Name == this.cb_UserLogo.Name)
                                            {
                                                this.cb_UserLogo.Checked = Convert.ToBoolean(xAtt.Value);
                                            }
                                            else if (xAtt.Name == this.cb_UserText.Name)
                                            {
                                                this.cb_UserText.Checked = Convert.ToBoolean(xAtt.Value);
                                            }
                                            else if (xAtt.Name == this.cb_RecordList.Name)
                                            {
                                                this.cb_RecordList.Checked = Convert.ToBoolean(xAtt.Value);
                                            }
                                            else if (xAtt.Name == this.cb_MeasuringTable.Name)
                                            {
                                                this.cb_MeasuringTable.Checked = Convert.ToBoolean(xAtt.Value);
                                            }
                                            else if (xAtt.Name == this.cb_ShowGraphLegend.Name)
                                            {
                                                this.cb_ShowGraphLegend.Checked = Convert.ToBoolean(xAtt.Value);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Frame 0 is this method, so the log names it and gives the
                                    // line of this catch block. The exception passed along carries
                                    // the place where it was thrown.
                                    StackTrace st = new StackTrace(true);
                                    string str_Text = "Function: " + st.GetFrame(0).GetMethod().ToString() + "in File: " + st.GetFrame(0).GetFileName() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                                    ErrorLogging.EventLogging.WriteEventLog(str_Text + " failed...\n",
                                           System.Reflection.Assembly.GetExecutingAssembly(),
                                            ex, EventLogEntryType.Error);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reached when the file cannot be parsed, for example an empty file left
                        // by File.Create in SaveSettingsToFile. The controls then keep their
                        // current values.
                        StackTrace st = new StackTrace(true);
                        string str_Text = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                        ErrorLogging.EventLogging.WriteEventLog(str_Text + " failed...\n",
                               System.Reflection.Assembly.GetExecutingAssembly(),
                                ex, EventLogEntryType.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(true);
                string str_Text = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_Text + " failed...\n",
                       System.Reflection.Assembly.GetExecutingAssembly(),
                        ex, EventLogEntryType.Error);
            }
            return false;
        }

        /// <summary>
        /// Writes all current choices to Settings.prn, replacing its whole content, and then
        /// reloads them. When the application directory is missing it is only created, and the
        /// method returns false without writing; the next call then writes the file. Returns true
        /// only after the save and the reload.
        /// </summary>
        private bool SaveSettingsToFile()
        {
            try
            {
                if (Directory.Exists(Globals.ApplicationPath) == false)
                {
                    Globals.CreateApplicationDirectory();
                }
                else
                {
                    if (File.Exists(SystemFileName) == false)
                    {
                        // Creates an empty file and closes the handle at once, so it is not held
                        // open while xDoc.Save writes to the same path.
                        FileStream tmpfuck = File.Create(SystemFileName);
                        tmpfuck.Close();
                        tmpfuck.Dispose();
                    }
                    try
                    {
                        XmlDocument xDoc = new XmlDocument();
                        // Resulting shape: PrinterSettings holds HeaderText, UserText and
                        // UserLogo, each with an empty Type attribute and its value as text. Then
                        // comes Settings, with one attribute per checkbox, for example
                        // cb_Header="True". The loader matches exactly these element and attribute
                        // names.
                        XmlNode xMenu = xDoc.CreateElement("PrinterSettings");
                        XmlNode xElement = xDoc.CreateElement("HeaderText");
                        XmlAttribute xAtt = xDoc.CreateAttribute("Type");
                        xElement.InnerText = this.Header;
                        xElement.Attributes.Append(xAtt);
                        xMenu.AppendChild(xElement);
                        xElement = xDoc.CreateElement("UserText");
                        xAtt = xDoc.CreateAttribute("Type");
                        xElement.InnerText = this.UserText;
                        xElement.Attributes.Append(xAtt);
                        xMenu.AppendChild(xElement);
                        xElement = xDoc.CreateElement("UserLogo");
                        xAtt = xDoc.CreateAttribute("Type");
                        // UserLogoPath never returns null. Without a custom logo it writes the
                        // default GE_ICON.png path, which the loader later reads back as an
                        // existing file.
                        xElement.InnerText = this.UserLogoPath;
                        xElement.Attributes.Append(xAtt);
                        xMenu.AppendChild(xElement);
                        xElement = xDoc.CreateElement("Settings");
                        xAtt = xDoc.CreateAttribute(this.cb_Header.Name);
                        xAtt.InnerText = this.cb_Header.Checked.ToString();
                        xElement.Attributes.Append(xAtt);
                        xAtt = xDoc.CreateAttribute(this.cb_UserLogo.Name);
                        xAtt.InnerText = this.cb_UserLogo.Checked.ToString();
                        xElement.Attributes.Append(xAtt);
                        xAtt = xDoc.CreateAttribute(this.cb_UserText.Name);
                        xAtt.InnerText = this.cb_UserText.Checked.ToString();
                        xElement.Attributes.Append(xAtt);
                        xAtt = xDoc.CreateAttribute(this.cb_RecordList.Name);
                        xAtt.InnerText = this.cb_RecordList.Checked.ToString();
                        xElement.Attributes.Append(xAtt);
                        xAtt = xDoc.CreateAttribute(this.cb_MeasuringTable.Name);
                        xAtt.InnerText = this.cb_MeasuringTable.Checked.ToString();
                        xElement.Attributes.Append(xAtt);
                        xAtt = xDoc.CreateAttribute(this.cb_ShowGraphLegend.Name);
                        xAtt.InnerText = this.cb_ShowGraphLegend.Checked.ToString();
                        xElement.Attributes.Append(xAtt);
                        xElement.InnerText = "Settings";
                        xMenu.AppendChild(xElement);
                        xDoc.AppendChild(xMenu);
                        xDoc.Save(SystemFileName);
                        // The reload puts the stored values back into the controls, so fallbacks
                        // become visible: an empty header box is saved as the default header and
                        // shows that text after the reload.
                        GetLastSettingsFromFile();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        StackTrace st = new StackTrace(true);
                        string str_Text = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                        ErrorLogging.EventLogging.WriteEventLog(str_Text + " failed...\n",
                               System.Reflection.Assembly.GetExecutingAssembly(),
                                ex, EventLogEntryType.Error);
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(true);
                string str_Text = "Function: " + st.GetFrame(0).GetMethod().ToString() + " in Line: " + st.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_Text + " failed...\n",
                       System.Reflection.Assembly.GetExecutingAssembly(),
                        ex, EventLogEntryType.Error);
            }
            return false;

        }
        #endregion

        #region Eventhandler
        /// <summary>
        /// Save failures are only logged, and the dialog still ends with OK.
        /// </summary>
        private void b_OK_Click(object sender, EventArgs e)
        {
            SaveSettingsToFile();
            // Setting DialogResult on a form shown with ShowDialog closes it.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs when the "..." button is clicked. The filter lists nine formats as
        /// description|pattern pairs, and the dialog opens in C:\. On OK with an existing file, the
        /// image becomes the logo and its path is stored, so the next save records it.
        /// </summary>
        private void pb_UserLogo_Click(object sender, EventArgs e)
        {
            string _Filter = "Bitmap-Bilddatei (*.BMP)|*.BMP|Extended Metafile-Bilddatei (*.EMF)|*.EMF|Excangeable Image-Bilddatei (*.EXIF)|*.EXIF|Graphics Interchange-Bilddatei (*.GIF)|*.GIF|Windows Symbol-Bilddatei (*.ICO)|*.ICO|Joint Photographics Expert Group-Bilddatei (*.JPG)|*.JPG|W3C Portable Network Graphics-Bilddatei (*.PNG)|*.PNG|Tag Image File-Bilddatei (*.TIF)|*.TIF|Windows Metafile-Bilddatei (*.WMF)|*.WMF";
            ofd_UserLogo.Filter = _Filter;
            ofd_UserLogo.InitialDirectory = @"C:\";
            if (ofd_UserLogo.ShowDialog() == DialogResult.OK && System.IO.File.Exists(ofd_UserLogo.FileName))
            {
                this.pb_UserLogo.BackgroundImage = Image.FromFile(ofd_UserLogo.FileName);
                this.UserLogoPath = ofd_UserLogo.FileName;
                this.UserLogo = this.pb_UserLogo.BackgroundImage;
            }
        }
        #endregion

        /// <summary>
        /// Fills the control captions from the label file in XMLPathAndFileName for SystemLanguage.
        /// Each lookup must assign str through its out parameter before that caption is set. Both
        /// text boxes are reset to "- - -", which replaces any header or user text loaded earlier.
        /// The OK caption is fixed and not looked up.
        /// </summary>
        private void NameStaticLabels()
        {
            this.rtb_Header.Text = "- - -";
            this.rtb_UserText.Text = "- - -";

            this.b_OK.Text = "OK";
            string str = null;

            XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "Cancel", this.SystemLanguage.ToString(), out str);
            this.b_Abbrechen.Text = str;

            XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "Header", this.SystemLanguage.ToString(), out str);
            this.cb_Header.Text = str;

            XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "MeasuringTable", this.SystemLanguage.ToString(), out str);
            this.cb_MeasuringTable.Text = str;

            XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "RecordList", this.SystemLanguage.ToString(), out str);
            this.cb_RecordList.Text = str;

            XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "ShowGraphLegend", this.SystemLanguage.ToString(), out str);
            this.cb_ShowGraphLegend.Text = str;

            XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "UserLogo", this.SystemLanguage.ToString(), out str);
            this.cb_UserLogo.Text = str;

            XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "UserText", this.SystemLanguage.ToString(), out str);
            this.cb_UserText.Text = str;

        }

        /// <summary>
        /// Caps typed header input. A key is refused by clearing KeyChar when the text already
        /// holds the limit. Backspace gets one extra character of headroom: at 40 characters
        /// a letter is refused but backspace still passes. Only keyboard input is checked; text set
        /// through Header is not limited.
        /// </summary>
        private void rtb_Header_KeyPress(object sender, KeyPressEventArgs e)
        {
            RichTextBox rtb = sender as RichTextBox;
            short tmpShort = 40;
            if (e.KeyChar.ToString() == "\b")
            {
                tmpShort = 41;
            }
            if (rtb.Text.Length >= tmpShort)
            {
                ErrorReport.ShowMessageBox("TextLengthExceeded", new string[] { "40" });
                e.KeyChar = '\0';
            }

        }

    }
}
