/*
 * Renders a printout of the data viewer's chart, module list and measuring-value table and shows
 * it in a modal print preview. The constructor stores the caller's options, grids and images, then
 * GeneratePrintPage attaches BeginPrint, PrintPage and EndPrint to one PrintDocument and opens the
 * preview. Document_PrintPage works as a state machine over Page: the chart page comes first, then
 * the record list and then the value table, each only when enabled. Row, column and position
 * fields carry progress from one PrintPage call to the next. Every page gets a footer with print
 * time, database name, user, machine, MAC address and an MD5 value, plus a localized page counter.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EASYBUSCommands;
using ErrorLogging;
using NeedfulThings;
using XML_Helper;
using EBS20MGlobals;
using static EBS20MGlobals.EASYBUSNavigationPanel;

namespace MIDModulChild
{
    public partial class DataViewer
    {
        /// <summary>
        /// Created by DataViewer for each print request. It reads the two DataGridViews handed to
        /// it while pages are rendered, so their content at that moment is what gets printed.
        /// </summary>
        public class PrintHelper
        {
            #region private und public Variablen

            /// <summary>
            /// Backing field for XMLPathAndFileName; the getter fills it with a default on first
            /// read, and it is used to look up the localized 'Page' and 'of' footer labels.
            /// </summary>
            private string _XMLPathAndFileName;
            private Sprache _SystemLanguage;
            private string str_Header;
            private string str_UserText;
            private string priv_DataBaseName;
            private Image img_UserLogo;
            /// <summary>
            /// Chart image to print; PrintChartImage replaces it with a rotated image when its
            /// orientation does not match the page, and that rotated image is what later passes
            /// see.
            /// </summary>
            private Image img_Graph;
            private PrintDocument PrintDocument;
            private PrintPreviewDialog PrintPreviewDialog;
            /// <summary>
            /// Font for the footer, page counter and user text; its family is also used for the
            /// 14-point bold header.
            /// </summary>
            private Font ft_Font;

            /// <summary>
            /// Margins taken from the printable area on the first page of each rendering pass; the
            /// worked example in Document_PrintPage shows how they are derived.
            /// </summary>
            private int _i32_RechterRand = 0;
            private int _i32_LinkerRand = 0;
            private int _i32_ObererRand = 0;
            private int _i32_UntererRand = 0;

            /// <summary>
            /// Drawing box inside the margins, computed together with the margins. Width and Height
            /// are the usable extent, Left, Top, Right and Bottom its edges; layout, page-break
            /// checks and footer placement all read these values.
            /// </summary>
            private int _i32_Width = 0;
            private int _i32_Height = 0;
            private int _i32_Left = 0;
            private int _i32_Top = 0;
            private int _i32_Right = 0;
            private int _i32_Bottom = 0;
            /// <summary>
            /// Time printed in the footer. BeginPrint refreshes it, so a preview followed by a
            /// print from the preview carries the later time.
            /// </summary>
            private DateTime _dt_PrintDateTime = DateTime.UtcNow;

            /// <summary>
            /// Options chosen by the caller. RecordList and MeasuringTable decide which pages
            /// follow the chart; the other four only switch extra content on or off.
            /// </summary>
            private bool priv_PrintHeader;
            private bool priv_PrintUserText;
            private bool priv_PrintUserLogo;
            private bool priv_PrintRecordList;
            private bool priv_PrintGraphLegend;
            private bool priv_PrintMeasuringTable;

            /// <summary>
            /// Page number within the current rendering pass. BeginPrint sets it to 0 and
            /// Document_PrintPage increments it before drawing, so the first page prints as 1 and a
            /// value of 0 marks the first call of a pass.
            /// </summary>
            private short PageNumber = 0;

            /// <summary>
            /// Total shown after 'of'. It grows by one per page only while UpdatePageCount is true,
            /// which holds during the first pass; later passes print the total reached in that
            /// pass.
            /// </summary>
            private short TotalPageCount = 0;

            /// <summary>
            /// Index of the next record-list row to print, carried across pages; BeginPrint resets
            /// it to 0.
            /// </summary>
            private int priv_i32_ModuleTagCounter = 0;
            /// <summary>
            /// Vertical drawing position on the current page. Zero is a marker meaning the page has
            /// not been laid out yet: the table branches only draw when they find it at 0, and
            /// every page break sets it back to 0.
            /// </summary>
            private int priv_i32_ModuleTagTopPosition = 0;
            /// <summary>
            /// Row and column where the measuring table resumes. Column 0 of the value grid is
            /// printed at the left of every slice as a key column, so value columns start at 1;
            /// priv_i32_MaxValueColumn holds the last column that fitted on the current slice.
            /// </summary>
            private int priv_i32_ActualValueRow = 0;
            private int priv_i32_ActualValueColumn = 1;
            private int priv_i32_MaxValueColumn = 1;

            /// <summary>
            /// Grids owned by the DataViewer form; each PrintPage call reads their current rows,
            /// columns, sizes and values.
            /// </summary>
            private DataGridView priv_ValueDataGridView;
            private DataGridView priv_RecordDataGridView;
            private cl_Tag[] ModuleTags;
            private DataTable ModuleDataTable;

            /// <summary>
            /// Which kind of page the next PrintPage call draws. It starts as Chart, the enum's
            /// zero value, and is set back to Chart on the first page of every pass after the
            /// first.
            /// </summary>
            private Page DocumentPage;
            /// <summary>
            /// True until the first EndPrint. While true, TotalPageCount is counted and the first
            /// page of a pass does not rewind DocumentPage and the table cursors.
            /// </summary>
            private bool UpdatePageCount = true;

            /// <summary>
            /// Set when a PrintPage call ends with no more pages, normally or after an exception;
            /// EndPrint reads it for runs that are not previews.
            /// </summary>
            private bool _b_FinishedPrinting;
            /// <summary>
            /// gibt den Speicherort der XML Datei zurück
            /// wenn die Property noch keine Adresse hatte
            /// dann wird die letzte geöffnete zurückgegeben
            /// </summary>
            public string XMLPathAndFileName
            {
                // Falls back to XML\HauptMenü.XML under SystemInfo.CurrentDirectory while no
                // accepted path has been set.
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
                    // A path to a file that does not exist is ignored without error, leaving the
                    // previous or default value in place.
                    if (System.IO.File.Exists(value))
                    {
                        _XMLPathAndFileName = value;
                    }
                }
            }

            /// <summary>
            /// Setzt die zu verwendende Sprachanzeige
            /// oder gibt die aktuell verwendete weiter
            /// </summary>
            public Sprache SystemLanguage
            {
                get { return _SystemLanguage; }
                set { _SystemLanguage = value; }
            }

            #endregion

            #region Konstruktoren

            /// <summary>
            /// All the work happens during construction: options are stored, the preview dialog and
            /// document are created, and GeneratePrintPage blocks in ShowDialog until the user
            /// closes the preview. When the constructor returns, previewing and any printing
            /// started from the preview are over.
            /// </summary>
            public PrintHelper(string param_str_Header, 
                               string param_str_UserText,
                               Image param_img_Chart, 
                               Image param_img_UserLogo, 
                               cl_Tag[] param_Tags, 
                               Font param_Font, 
                               Sprache param_SystemLanguage,
                               DataGridView param_RecordDataGridView,
                               DataGridView param_ValueDataGridView,
                               string param_str_DataBaseName, 
                               string param_str_XMLPathAndFileName,
                               bool param_PrintHeader,
                               bool param_PrintUserText,
                               bool param_PrintUserLogo,
                               bool param_PrintRecordList,
                               bool param_PrintGraphLegend,
                               bool param_PrintMeasuringTable)
            {
                try
                {
                    priv_PrintGraphLegend = param_PrintGraphLegend;
                    priv_PrintHeader = param_PrintHeader;
                    priv_PrintMeasuringTable = param_PrintMeasuringTable;
                    priv_PrintRecordList = param_PrintRecordList;
                    priv_PrintUserLogo = param_PrintUserLogo;
                    priv_PrintUserText = param_PrintUserText;
                    priv_DataBaseName = param_str_DataBaseName;
                    priv_ValueDataGridView = param_ValueDataGridView;
                    priv_RecordDataGridView = param_RecordDataGridView;
                    SystemLanguage = param_SystemLanguage;
                    img_UserLogo = param_img_UserLogo;
                    // Goes through the property setter, so a path to a file that does not exist
                    // leaves the default XML path in use.
                    XMLPathAndFileName = param_str_XMLPathAndFileName;
                    ModuleTags = param_Tags;

                    // TopLevel makes the preview its own top-level window.
                    PrintPreviewDialog = new PrintPreviewDialog();
                    PrintPreviewDialog.TopLevel = true;
                    PrintDocument = new PrintDocument();
                    // Called last, after every option field is set, because rendering starts
                    // inside this call and reads them.
                    GeneratePrintPage(param_str_Header, param_str_UserText, 
                                      param_img_Chart, param_img_UserLogo, 
                                      param_Tags, param_Font);
                }
                catch (Exception ex)
                {
                    // Failures are only logged to the event log with the method and line taken
                    // from the current stack frame; the constructor does not rethrow, and the same
                    // pattern is used by every handler in this class.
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

            #region private

            /// <summary>
            /// Page kinds in the order they are reached: Chart first, RecordList when enabled,
            /// MeasuringTable last. Order comes from the transitions in Document_PrintPage, not
            /// from these numeric values.
            /// </summary>
            private enum Page
            {
                Chart = 0,
                MeasuringTable = 1,
                RecordList = 2
            }

            /// <summary>
            /// Copies the content arguments into fields (some were set already by the constructor),
            /// names the document after the database, attaches the three print events and shows the
            /// preview modally.
            /// </summary>
            private void GeneratePrintPage(string param_str_Header, 
                                           string param_str_UserText,
                                           Image param_img_Chart, 
                                           Image param_img_UserLogo,
                                           cl_Tag[] param_Tags, 
                                           Font param_Font)
            {
                try
                {
                    str_Header = param_str_Header;
                    str_UserText = param_str_UserText;
                    ModuleTags = param_Tags;
                    img_UserLogo = param_img_UserLogo;
                    img_Graph = param_img_Chart;

                    ft_Font = param_Font;

                    // The document name is the job name the print system shows; DataViewer passes
                    // the picked database file name here.
                    PrintDocument.DocumentName = priv_DataBaseName;

                    // Only the constructor calls this method, so each handler is attached once per
                    // instance.
                    PrintDocument.PrintPage += Document_PrintPage;
                    PrintDocument.EndPrint += PrintDocument_EndPrint;

                    PrintDocument.BeginPrint += PrintDocument_BeginPrint;
                    // Counting starts at zero; the first rendering pass fills it in page by page.
                    TotalPageCount = 0;

                    PrintPreviewDialog.Document = PrintDocument;
                    // Showing the preview makes its control render the document, which runs
                    // BeginPrint, PrintPage for every page and EndPrint.
                    PrintPreviewDialog.ShowDialog();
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
                    // On failure the preview control is hidden, the document detached, and the
                    // dialog closed and disposed, so this dialog is not used again.
                    PrintPreviewDialog.PrintPreviewControl.Visible = false;
                    PrintPreviewDialog.Document = null;
                    PrintPreviewDialog.Close();
                    PrintPreviewDialog.Dispose();
                }
            }

            /// <summary>
            /// Runs at the start of every rendering pass, the preview as well as any print started
            /// from it, and rewinds the per-pass state. The table cursors and DocumentPage are not
            /// reset here; Document_PrintPage rewinds them on the first page of passes after the
            /// first.
            /// </summary>
            private void PrintDocument_BeginPrint(object sender, 
                                                  PrintEventArgs e)
            {
                try
                {
                    _b_FinishedPrinting = false;
                    PageNumber = 0;
                    priv_i32_ModuleTagCounter = 0;
                    priv_i32_ModuleTagTopPosition = 0;
                    _dt_PrintDateTime = DateTime.UtcNow;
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
            /// Runs after every pass. For a real print, where the controller is not a preview
            /// controller, that did not reach its last page, Cancel is set on the end event.
            /// Clearing UpdatePageCount here freezes TotalPageCount at the value from the first
            /// pass.
            /// </summary>
            private void PrintDocument_EndPrint(object sender, PrintEventArgs e)
            {
                try
                {
                    if (!PrintDocument.PrintController.IsPreview &&
                        !_b_FinishedPrinting)
                    {
                        e.Cancel = true;
                    }
                    UpdatePageCount = false;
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
            /// Draws img_Graph on the current page, scaled to fit between header and footer and
            /// centered horizontally. The two correction arguments are the header and footer text
            /// heights measured in Document_PrintPage; they reduce the height left for the image.
            /// </summary>
            private void PrintChartImage(PrintPageEventArgs e,  
                                         int param_i32_TopCorrection, 
                                         int param_i32_BottomCorrection)
            {
                try
                {
                    Boolean _b_ShouldBePortrait = false;

                    // The page counts as portrait when the usable height is at least the usable
                    // width, using the box computed in Document_PrintPage.
                    if (_i32_Height >= _i32_Width) { _b_ShouldBePortrait = true; }

                    if (_b_ShouldBePortrait)
                    {
                        // Portrait page with a landscape image: the image is turned by 270 degrees
                        // so its long side runs down the page.
                        if (img_Graph.Height < img_Graph.Width)
                        {
                                try
                                {
                                    // The rotated result replaces img_Graph, so later passes find
                                    // the orientation already matching and do not rotate again.
                                    img_Graph = ImageConversions.RotateImage
                                        (img_Graph, 
                                    RotateFlipType.Rotate270FlipNone);
                                }
                                catch (Exception ex)
                                {
                                    // A failed rotation is logged and drawing continues with the
                                    // unrotated image.
                                    var trace = new StackTrace(true);
                                    var error =
                                        "Function: " +
                                        trace.GetFrame(0).GetMethod().ToString() +
                                        " in Line: " +
                                        trace.GetFrame(0).GetFileLineNumber();
                                    EventLogging.
                                        WriteEventLog(error + " failed...\n",
                                                      Assembly.
                                                          GetExecutingAssembly(),
                                                      ex, EventLogEntryType.Error);
                                }
                        }
                    }
                    else
                    {
                        // Landscape page with a portrait or square image: the same 270-degree turn
                        // is applied.
                        if (img_Graph.Height >= img_Graph.Width)
                        {
                            try
                            {
                                img_Graph = ImageConversions.RotateImage(img_Graph, 
                                    RotateFlipType.Rotate270FlipNone);
                            }
                            catch (Exception ex)
                            {
                                var trace = new StackTrace(true);
                                var error = "Function: " +
                                            trace.GetFrame(0).GetMethod().ToString() +
                                            " in Line: " +
                                            trace.GetFrame(0).GetFileLineNumber();
                                EventLogging.
                                    WriteEventLog(error + " failed...\n",
                                                  Assembly.
                                                      GetExecutingAssembly(),
                                                  ex, EventLogEntryType.Error);
                            }
                        }
                    }
                    
                    // Scale fits the image height into the usable height minus header, footer and
                    // a fixed 55-unit allowance, rounded to two decimals. Example: usable height
                    // 1000, header 30, footer 60 and an image 1200 pixels high give
                    // (1000-30-60-55)/1200 = 0.7125, rounded to 0.71.
                    var d_Scale = Math.Round((_i32_Height -
                                              param_i32_TopCorrection -
                                              param_i32_BottomCorrection -
                                              55) *
                                             1.00/img_Graph.Height,2);
                    // When the page is narrower than the image in pixels, the scale is recomputed
                    // from the width alone with the same 55-unit allowance; it replaces the
                    // height-based scale. In the example, a usable width of 800 and an image 600
                    // wide keep 0.71.
                    if ((_i32_Width < img_Graph.Width))
                    {
                        d_Scale = Math.Round((_i32_Width - 55) * 
                                1.00/img_Graph.Width, 2);
                    }

                    // Continuing the example, 0.71 turns the 1200 by 600 image into 852 by 426
                    // units.
                    var i32_ImageHeight = (int) Math.Round(d_Scale*img_Graph.Height, 0);
                    var i32_ImageWidth = (int) Math.Round(d_Scale*img_Graph.Width, 0);

                    // Offset centers the scaled image in the usable width: (800-426)/2 = 187 in
                    // the example.
                    var i32_Offset = (int) Math.Round((Math.Abs(_i32_Width - i32_ImageWidth) * 1.00) / 2.00, 0);

                    // Top edge sits 15 units below the header: _i32_Top plus the header height
                    // plus 15.
                    var rect = new Rectangle(i32_Offset,
                                             _i32_Top +
                                             param_i32_TopCorrection + 15,
                                             i32_ImageWidth,
                                             i32_ImageHeight);
                    // Source rectangle covers the whole image in pixels, so DrawImage scales all
                    // of it into rect.
                    var rectNew = new Rectangle(0, 0, img_Graph.Width,
                                                img_Graph.Height);

                    e.Graphics.DrawImage(img_Graph, rect, rectNew,
                                         GraphicsUnit.Pixel);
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
            /// Called by PrintDocument once per page until HasMorePages is left false. Each call
            /// draws footer, page counter, optional header and logo, then one page of whatever
            /// DocumentPage names, and through HasMorePages and DocumentPage decides what the next
            /// call draws. State between calls lives in fields, not in the event arguments.
            /// </summary>
            private void Document_PrintPage(object sender, 
                                            PrintPageEventArgs e)
            {
                // Defaults to no further page, so any early return ends the document; branches set
                // it to true only when they leave work for another page.
                e.HasMorePages = false;

                try
                {
                    /*
                     * Abbruchmöglichkeit bei der Ausgabe
                     */
                    if (e.Cancel)
                    {
                        e.HasMorePages = false;
                        e.Cancel = true;
                        return;
                    }

                    /*
                     * wenn die Seitennummer 0 ist dann berechne einmalig 
                     * die Gesamtgröße der zu bedruckenden Seite und
                     * setze diese nicht mehr neu.
                     * Außerdem ist es wichtig die Startdarstellung der 
                     * Messkurve als erstes durchzuführen
                     */

                    var pageSettings = e.PageSettings;
                    // Mono leaves PrintableArea empty; there the whole page is the printable area.
                    RectangleF printableArea = pageSettings.PrintableArea.IsEmpty ? (RectangleF)e.PageBounds : pageSettings.PrintableArea;
                    // The drawing box is derived once per pass. Right minus Width equals Left and
                    // Bottom minus Height equals Top, so the four margins become the left and top
                    // offsets of the printable area. Example: printable area at (12,12) sized 803
                    // by 1145 gives margins of 12, width 779, height 1121, Left 12, Top 24, Right
                    // 791 and Bottom 1121.
                    if (PageNumber == 0)
                    {
                        _i32_RechterRand = (int) (printableArea.Right -
                                                  printableArea.Width);
                        _i32_LinkerRand = (int) printableArea.Left;
                        _i32_ObererRand = (int) printableArea.Top;
                        _i32_UntererRand = (int) (printableArea.Bottom -
                                                  printableArea.Height);
                        _i32_Width = (int) (printableArea.Width -
                                            _i32_RechterRand - _i32_LinkerRand);
                        _i32_Height = (int) (printableArea.Height -
                                             _i32_ObererRand - _i32_UntererRand);
                        _i32_Left = (int) printableArea.Left;
                        _i32_Top = (int) printableArea.Top +
                                   _i32_ObererRand;
                        _i32_Right = _i32_Width + _i32_LinkerRand;
                        _i32_Bottom = _i32_Height + _i32_ObererRand - _i32_UntererRand;
                    }

                    // From the second pass on, the first page rewinds the page kind and table
                    // cursors so the document starts again with the chart; on the first pass these
                    // fields still hold their initial values.
                    if (PageNumber==0 && !UpdatePageCount)
                    {
                        DocumentPage= Page.Chart;
                        priv_i32_ModuleTagTopPosition = 0;
                        priv_i32_ActualValueRow = 0;
                        priv_i32_ActualValueColumn = 1;
                    }

                    // Incremented before drawing, so the first page shows 1.
                    PageNumber++;

                    if (UpdatePageCount)
                    {
                        TotalPageCount++;
                    }

                    /*
                     * unten am Fuße Datum, Datenbank, Benutzer,
                     * Rechner und Prüfsumme
                     */

                    string _strTop =
                        _dt_PrintDateTime.ToString(SystemInfo.GetDateTimeFormat.Replace(".ffff", "") ) + "\n";
                    

                    // The footer has four lines: the print time in the SystemInfo format with
                    // '.ffff' removed, the database name, user, machine and MAC address joined by
                    // ' - ', and the MD5 sum of those first three lines.
                    _strTop = _strTop + priv_DataBaseName + "\n";
                    _strTop = _strTop + Networking.GetLoggedInUserName() + " - ";
                    _strTop = _strTop + Networking.GetMachineName() + " - ";
                    _strTop = _strTop + Networking.GetMACAddress() + "\n";
                    // The hash covers the text including its newlines, so the same time, database,
                    // user, machine and MAC address always give the same fourth line.
                    var _strMD5Sum = Security.CalculateMD5Sum(_strTop);
                    _strTop = _strTop + _strMD5Sum;

                    // Footer is right-aligned at _i32_Right and ends 5 units above _i32_Bottom;
                    // its measured height is later passed to PrintChartImage as the bottom
                    // correction.
                    SizeF _BottomSize = e.Graphics.MeasureString(_strTop, ft_Font);
                    var _BottomTextPos =
                        new PointF(
                            _i32_Right - _BottomSize.Width,
                            _i32_Bottom - _BottomSize.Height - 5);

                    /*
                     * wenn der Printvorgang abgebrochen wurde 
                     * dann hier Function verlassen
                     */
                    if (e.Cancel) return;

                    e.Graphics.DrawString(_strTop, ft_Font, Brushes.Blue,
                                          _BottomTextPos);

                    /*
                     * untenlinks die Seite::n wird gedruckt
                     */
                    string _strOfPage;

                    string strPage;
                    // The Boolean results of both label lookups are ignored; the counter uses
                    // whatever text the helper leaves in the out arguments.
                    if (XML_Helper_Functions.GetLabelFromXMLFile
                            (XMLPathAndFileName,
                             "Page",
                             SystemLanguage.ToString(),
                             out strPage))
                    {
                    }

                    string strOf;
                    if (XML_Helper_Functions.GetLabelFromXMLFile
                            (XMLPathAndFileName,
                             "of",
                             SystemLanguage.ToString(),
                             out strOf))
                    {
                    }

                    // Builds text such as 'Page 3 of 5' from the localized words and the two
                    // counters.
                    _strOfPage = strPage + " " + PageNumber + " " +
                                 strOf + " " + TotalPageCount;

                    SizeF _of_TotalPage_Size = e.Graphics.MeasureString(_strOfPage,
                                                                        ft_Font);

                    // Page counter sits at the bottom-left, 5 units in from _i32_Left and 5 units
                    // above _i32_Bottom.
                    var _of_TotalPage_TextPos =
                        new PointF(_i32_Left + 5,
                                   _i32_Bottom - _of_TotalPage_Size.Height -
                                   5);
                    e.Graphics.DrawString(_strOfPage, ft_Font, Brushes.Blue,
                                          _of_TotalPage_TextPos);

                    /*
                     * drucke erst einmal die Kopfzeile, falls gewünscht
                     */

                    var _HeaderFont = new Font(ft_Font.FontFamily, 14F,
                                               FontStyle.Bold);

                    // Header size and position stay zero when no header is printed, so every later
                    // offset that adds _HeaderSize.Height adds nothing.
                    var _HeaderSize = new SizeF(0, 0);
                    var _HeaderPos = new PointF(0, 0);

                    if (priv_PrintHeader)
                    {
                        _HeaderSize =
                            e.Graphics.MeasureString(str_Header + "\n", _HeaderFont);
                        // Centered by half the difference between usable width and text width, 2
                        // units below _i32_Top.
                        _HeaderPos = new PointF((_i32_Width - _HeaderSize.Width)/2,
                                                _i32_Top + 2);
                        e.Graphics.DrawString(str_Header + "\n", _HeaderFont,
                                              Brushes.Blue, _HeaderPos);
                    }

                    /*
                     * wenn die Ausgabe abgebrochen wird dann 
                     * verlasse die Function hier
                     */
                    if (e.Cancel) return;

                    /*
                     * wenn gewünscht, dann drucke hier das Userlogo
                     */

                    if (priv_PrintUserLogo)
                    {
                       // The logo is scaled to 50 units high with its width kept in proportion by
                       // integer arithmetic: a 200 by 80 pixel logo becomes 125 by 50. It sits in
                       // the top-right corner, 2 units in from _i32_Right and 2 below _i32_Top.
                       var width = 50*img_UserLogo.Width/img_UserLogo.Height;
                        var _UserLogoRect =
                            new Rectangle(_i32_Right - width - 2, _i32_Top + 2,
                                          width, 50);

                        /*
                         * das Rechteck in welches der Bitmap zu drucken ist
                         */
                        var userLogoRect = new Rectangle
                            (0, 0,img_UserLogo.Width,img_UserLogo.Height);

                        e.Graphics.DrawImage(img_UserLogo, _UserLogoRect,userLogoRect,
                                             GraphicsUnit.Pixel);
                    }

                    /*
                     * die Darstellung der eigentlichen Graphik
                     * wird hier ausgeführt
                     */
                    switch (DocumentPage)
                    {
                        // Chart page: draws the image, then picks the next page kind. The record
                        // list takes precedence over the measuring table; with neither enabled
                        // HasMorePages stays false and the document is one page long.
                        case Page.Chart:
                            {
                                if (e.Cancel)
                                    return;
                                e.HasMorePages = false;
                                PrintChartImage(e, (int) _HeaderSize.Height,
                                                (int) _BottomSize.Height);

                                // Zero marks the following table page as not yet laid out.
                                priv_i32_ModuleTagTopPosition = 0;

                                if (priv_PrintRecordList)
                                {
                                    DocumentPage = Page.RecordList;
                                    e.HasMorePages = true;
                                }
                                else if (priv_PrintMeasuringTable)
                                {
                                    DocumentPage = Page.MeasuringTable;
                                    e.HasMorePages = true;
                                }
                            }
                            break;

                        // Measuring-table pages print the value grid in vertical slices: all rows
                        // for the columns that fit the width, then, on new pages, all rows for the
                        // next group of columns. Column 0 is repeated at the left of every slice.
                        case Page.MeasuringTable:
                            {
                                if (e.Cancel)
                                    return;
                                e.HasMorePages = false;

                                // Start position below the header: _i32_Top plus header height
                                // plus 25; with Top 24 and a header 22 high this is 71.
                                if (priv_i32_ModuleTagTopPosition == 0)
                                {
                                    priv_i32_ModuleTagTopPosition =
                                        _i32_Top + (int) _HeaderSize.Height + 25;

                                    /*
                                     * auf den Seiten 1 und 2 muss bei Bedarf noch
                                     * die aktuelle Nutzererklärung gedruckt werden
                                     */
                                    if (PageNumber <= 2)
                                    {
                                        var _strTextSize = new SizeF(0, 0);
                                        var _strTextPos = new PointF(0, 0);

                                        // On pages 1 and 2 the user text, when enabled, is drawn
                                        // at the left edge 25 units below the start position. Page
                                        // 1 is always the chart, so this only takes effect when a
                                        // table page is page 2.
                                        if (priv_PrintUserText)
                                        {
                                            _strTextSize = e.Graphics.MeasureString
                                                (str_UserText, ft_Font);
                                            _strTextPos =
                                                new PointF(_i32_Left,
                                                           priv_i32_ModuleTagTopPosition +
                                                           25);
                                            e.Graphics.DrawString(str_UserText,
                                                                  ft_Font,
                                                                  Brushes.Blue,
                                                                  _strTextPos);
                                        }


                                        // The position moves down by 50 plus the measured height
                                        // of the user text whether or not the text was drawn.
                                        priv_i32_ModuleTagTopPosition =
                                            priv_i32_ModuleTagTopPosition + 50 +
                                            (Convert.ToInt32
                                                (e.Graphics.MeasureString
                                                    (str_UserText, ft_Font).Height));
                                    }

                                    /*
                                     * hier kommt das eigentliche Drucken 
                                     * der Messwerttabelle
                                     */
                                    if (priv_PrintMeasuringTable)
                                    {
                                        // Header row: x starts at _i32_Left, and the row height
                                        // starts at the grid's column header height and is then
                                        // adjusted to the measured text.
                                        var _i32_ColumnPosition = _i32_Left;
                                        var _i32_RowHeight =
                                            priv_ValueDataGridView.ColumnHeadersHeight;

                                        for (int _i = priv_i32_ActualValueColumn;
                                             _i < priv_ValueDataGridView.Columns.Count;
                                             _i++)
                                        {
                                            // Cancellation is checked before each column here and
                                            // before each row below, so a cancelled job stops
                                            // part-way through a page.
                                            if (e.Cancel)
                                                return;
                                            // The first pass of the loop also prints the header of
                                            // key column 0 ahead of the slice's first value
                                            // column.
                                            if (_i == priv_i32_ActualValueColumn)
                                            {
                                                /*
                                                 * drucke es erst einmal das erste Feld 
                                                 * in der ersten Spangeseite aus
                                                 */
                                                int _i32_DataGridColumnWidth =
                                                    priv_ValueDataGridView.Columns[0
                                                        ].Width;

                                                String _strHeader = priv_ValueDataGridView.Columns[0
                                                    ].HeaderText;

                                                // A column narrower than its header text is widened
                                                // to the text width plus the grid's left and right
                                                // margins.
                                                if (_i32_DataGridColumnWidth <
                                                    (int)
                                                    e.Graphics.MeasureString
                                                        (_strHeader,
                                                         priv_ValueDataGridView.
                                                             Font).Width)
                                                {
                                                    _i32_DataGridColumnWidth =
                                                        (int)
                                                        e.Graphics.MeasureString
                                                            (_strHeader,
                                                             priv_ValueDataGridView.
                                                                 Font).Width +
                                                        priv_ValueDataGridView.Margin.Left +
                                                        priv_ValueDataGridView.Margin.Right;
                                                }

                                                int _i32_centerXpos =
                                                    _i32_ColumnPosition +
                                                    Convert.ToInt32(
                                                        ((_i32_DataGridColumnWidth -
                                                          Convert.ToInt32(e.Graphics.
                                                                              MeasureString
                                                                              (_strHeader,
                                                                               priv_ValueDataGridView.
                                                                                   Font).
                                                                              Width))/2));

                                                e.Graphics.DrawString(_strHeader,
                                                                      priv_ValueDataGridView.
                                                                          Font,
                                                                      Brushes.
                                                                          Blue,
                                                                      new PointF
                                                                          (_i32_centerXpos,
                                                                           priv_i32_ModuleTagTopPosition));

                                                // x advances by the widened width, so the first
                                                // value header starts right after the key column.
                                                _i32_ColumnPosition =
                                                    _i32_ColumnPosition +
                                                    _i32_DataGridColumnWidth;

                                                // Row height is pulled toward the text height:
                                                // raised when smaller than the text, lowered when
                                                // more than 10 units larger, in both cases to text
                                                // height plus top and bottom margins.
                                                if (_i32_RowHeight <
                                                    e.Graphics.MeasureString
                                                        (_strHeader,
                                                         priv_ValueDataGridView.
                                                             Font).Height)
                                                {
                                                    _i32_RowHeight =
                                                        (int)
                                                        e.Graphics.MeasureString
                                                            (_strHeader,
                                                             priv_ValueDataGridView.
                                                                 Font).Height;
                                                    _i32_RowHeight = _i32_RowHeight +
                                                                     priv_ValueDataGridView.Margin.Top +
                                                                     priv_ValueDataGridView.Margin.Bottom;
                                                }
                                                else if (_i32_RowHeight >
                                                         e.Graphics.MeasureString
                                                             (_strHeader,
                                                              priv_ValueDataGridView.
                                                                  Font).Height + 10)
                                                {
                                                    _i32_RowHeight =
                                                        (int)
                                                        e.Graphics.MeasureString
                                                            (_strHeader,
                                                             priv_ValueDataGridView.
                                                                 Font).Height;
                                                    _i32_RowHeight = _i32_RowHeight +
                                                                     priv_ValueDataGridView.Margin.Top +
                                                                     priv_ValueDataGridView.Margin.Bottom;
                                                }
                                            }

                                            /*
                                             * drucke die erste Zeile aus
                                             */
                                            int _i32_ColumnWidth =
                                                priv_ValueDataGridView.Columns[_i].
                                                    Width + priv_ValueDataGridView.Margin.
                                                                Left;

                                            // Value columns use the grid column width plus the
                                            // left margin, widened to the header text when that is
                                            // wider.
                                            String _strHeaderName = priv_ValueDataGridView.Columns[_i
                                                ].HeaderText;

                                            if (_i32_ColumnWidth <
                                                (int)
                                                e.Graphics.MeasureString
                                                    (_strHeaderName,
                                                     priv_ValueDataGridView.
                                                         Font).Width)
                                            {
                                                _i32_ColumnWidth =
                                                    (int)
                                                    e.Graphics.MeasureString
                                                        (_strHeaderName,
                                                         priv_ValueDataGridView.
                                                             Font).Width +
                                                    priv_ValueDataGridView.Margin.Left +
                                                    priv_ValueDataGridView.
                                                                Margin.Right;
                                            }

                                            // A column whose right edge would pass _i32_Width - 75
                                            // ends the slice; with a usable width of 779 the limit
                                            // is 704. That column then opens the next slice.
                                            if (_i32_ColumnPosition + _i32_ColumnWidth >
                                                _i32_Width - 75)
                                            {
                                                break;
                                            }

                                            // Last column that fitted; the row loop below and the
                                            // slice hand-over both read it.
                                            priv_i32_MaxValueColumn = _i;

                                            int _i32_centerPos =
                                                _i32_ColumnPosition +
                                                Convert.ToInt32(
                                                    ((_i32_ColumnWidth -
                                                      Convert.ToInt32(e.Graphics.
                                                                          MeasureString
                                                                          (_strHeaderName,
                                                                           priv_ValueDataGridView.
                                                                               Font).
                                                                          Width))/2));

                                            e.Graphics.DrawString(_strHeaderName,
                                                                  priv_ValueDataGridView.
                                                                      Font,
                                                                  Brushes.Blue,
                                                                  new PointF(
                                                                      _i32_centerPos,
                                                                      priv_i32_ModuleTagTopPosition)
                                                );

                                            _i32_ColumnPosition =
                                                _i32_ColumnPosition +
                                                _i32_ColumnWidth;

                                            if (_i32_RowHeight <
                                                e.Graphics.MeasureString
                                                    (_strHeaderName,
                                                     priv_ValueDataGridView.
                                                         Font).Height)
                                            {
                                                _i32_RowHeight =
                                                    (int)
                                                    e.Graphics.MeasureString
                                                        (_strHeaderName,
                                                         priv_ValueDataGridView.
                                                             Font).Height;
                                                _i32_RowHeight = _i32_RowHeight +
                                                                 priv_ValueDataGridView.Margin.Top +
                                                                 priv_ValueDataGridView.Margin.Bottom;
                                            }
                                        }
                                        // After the header row the position moves down by the
                                        // adjusted height and a rule is drawn from the slice's
                                        // right edge back to _i32_Left.
                                        priv_i32_ModuleTagTopPosition =
                                            priv_i32_ModuleTagTopPosition + _i32_RowHeight;

                                        e.Graphics.DrawLine(
                                            new Pen(Brushes.Black, 1),
                                            new Point(_i32_ColumnPosition,
                                                      priv_i32_ModuleTagTopPosition),
                                            new Point(_i32_Left,
                                                      priv_i32_ModuleTagTopPosition));

                                        // Rows resume at priv_i32_ActualValueRow, which a page
                                        // break on the previous page may have advanced.
                                        for (int _i = priv_i32_ActualValueRow;
                                             _i < priv_ValueDataGridView.Rows.Count;
                                             _i++)
                                        {
                                            if (e.Cancel)
                                                return;
                                            /*
                                             * drucke die erste Zeile aus
                                             */
                                            _i32_ColumnPosition = _i32_Left;
                                            // Each row starts at the grid's own row height and
                                            // grows when a cell's text is taller.
                                            _i32_RowHeight =
                                                priv_ValueDataGridView.Rows[_i].Height;

                                            for (int _x = priv_i32_ActualValueColumn;
                                                 _x <= priv_i32_MaxValueColumn;
                                                 _x++)
                                            {
                                                // As in the header row, the key cell of column 0
                                                // comes first: its formatted value is drawn
                                                // left-aligned at the column start and vertically
                                                // centered.
                                                if (_x == priv_i32_ActualValueColumn)
                                                {
                                                    int _i32_priColumnWidth =
                                                        priv_ValueDataGridView.
                                                        Columns[0].Width;

                                                    String _strName = priv_ValueDataGridView.
                                                        Rows[_i].Cells[0].
                                                        FormattedValue.ToString();

                                                    // The key column width follows the same header-based
                                                    // rule as the header row, so key cells line up under
                                                    // their header.
                                                    if (_i32_priColumnWidth <
                                                        (int)
                                                        e.Graphics.MeasureString
                                                            (
                                                                priv_ValueDataGridView.
                                                                    Columns[0].
                                                                    HeaderText,
                                                                priv_ValueDataGridView.
                                                                    Font).Width)
                                                    {
                                                        _i32_priColumnWidth = (int)
                                                            e.Graphics.
                                                              MeasureString
                                                               (priv_ValueDataGridView.
                                                                   Columns[0].
                                                                   HeaderText,
                                                                priv_ValueDataGridView.
                                                                    Font).Width +
                                                            priv_ValueDataGridView.Margin.
                                                                        Left +
                                                            priv_ValueDataGridView.
                                                                        Margin.Right;
                                                    }

                                                    int _i32_var_nameX =
                                                        _i32_ColumnPosition;
                                                    // Vertical centering: top position plus half of row
                                                    // height minus text height; a 30-unit row with
                                                    // 14-unit text puts the text 8 units down.
                                                    int _i32_varRowHeight =
                                                        priv_i32_ModuleTagTopPosition +
                                                        Convert.ToInt32(
                                                            ((_i32_RowHeight -
                                                              Convert.ToInt32(
                                                                  e.Graphics.
                                                                      MeasureString(_strName,
                                                                                    priv_ValueDataGridView.
                                                                                        Font).
                                                                      Height))/2));

                                                    e.Graphics.DrawString(_strName,
                                                                          priv_ValueDataGridView.
                                                                              Font,
                                                                          Brushes.
                                                                              Black,
                                                                          new PointF
                                                                              (_i32_var_nameX,
                                                                               _i32_varRowHeight));

                                                    if (_i32_RowHeight <
                                                        e.Graphics.MeasureString
                                                            (_strName,
                                                             priv_ValueDataGridView.
                                                                 Font).Height)
                                                    {
                                                        _i32_RowHeight =
                                                            (int)
                                                            e.Graphics.MeasureString
                                                                (_strName,
                                                                 priv_ValueDataGridView.
                                                                     Font).Height;
                                                        _i32_RowHeight = _i32_RowHeight +
                                                                         priv_ValueDataGridView.Margin.Top +
                                                                         priv_ValueDataGridView.Margin.Bottom;
                                                    }
                                                    // x moves past the key column by that same width, so
                                                    // values line up with the header row.
                                                    _i32_ColumnPosition =
                                                        _i32_ColumnPosition +
                                                        _i32_priColumnWidth;
                                                }

                                                /*
                                                 * drucke die erste Spalte aus
                                                 */
                                                int _i32_ValueColumnWidth =
                                                    priv_ValueDataGridView.
                                                        Columns[_x].Width + priv_ValueDataGridView.Margin.Left;
                                                if (_i32_ValueColumnWidth <
                                                    (int)
                                                    e.Graphics.MeasureString
                                                        (priv_ValueDataGridView.Columns[_x].HeaderText,
                                                         priv_ValueDataGridView.Font).Width)
                                                {
                                                    _i32_ValueColumnWidth =
                                                        (int)
                                                        e.Graphics.MeasureString
                                                            (priv_ValueDataGridView.Columns[_x].HeaderText,
                                                             priv_ValueDataGridView.Font).Width +
                                                        priv_ValueDataGridView.Margin.Left +
                                                        priv_ValueDataGridView.Margin.Right;
                                                }
                                                // Value cells are read through Value.ToString(). In
                                                // virtual mode reading Value raises the grid's
                                                // CellValueNeeded handler, which supplies the
                                                // DataTable value; a null value throws and the outer
                                                // catch ends the job.
                                                String _strValue =
                                                    priv_ValueDataGridView.
                                                        Rows[_i].Cells[_x].Value.
                                                        ToString();

                                                // Values are centered horizontally in their column
                                                // width, using the same width rule as their header.
                                                int _i32_var_ValueX =
                                                    _i32_ColumnPosition +
                                                    
                                                        Convert.ToInt32(
                                                            ((_i32_ValueColumnWidth -
                                                              Convert.ToInt32(e.Graphics.
                                                                MeasureString
                                                                (_strValue,
                                                                 priv_ValueDataGridView.
                                                                     Font).Width))/
                                                             2));

                                                int _i32_var_valueRowHeight =
                                                    priv_i32_ModuleTagTopPosition +
                                                    Convert.ToInt32(
                                                        ((_i32_RowHeight -
                                                          Convert.ToInt32(
                                                              e.Graphics.
                                                                  MeasureString(
                                                                      _strValue,
                                                                      priv_ValueDataGridView.
                                                                          Font).
                                                                  Height))/2));

                                                e.Graphics.DrawString(_strValue,
                                                                      priv_ValueDataGridView.
                                                                          Font,
                                                                      Brushes.Black,
                                                                      new PointF(
                                                                          _i32_var_ValueX,
                                                                          _i32_var_valueRowHeight));

                                                // A value taller than the row raises the row height
                                                // to the text height plus top and bottom margins.
                                                if (_i32_RowHeight <
                                                    e.Graphics.MeasureString
                                                        (_strValue,
                                                         priv_ValueDataGridView.
                                                             Font).Height)
                                                {
                                                    _i32_RowHeight =
                                                        (int)
                                                        e.Graphics.MeasureString
                                                            (_strValue,
                                                             priv_ValueDataGridView.
                                                                 Font).Height;
                                                    _i32_RowHeight = _i32_RowHeight +
                                                                     priv_ValueDataGridView.Margin.Top +
                                                                     priv_ValueDataGridView.Margin.Bottom;
                                                }
                                                _i32_ColumnPosition =
                                                    _i32_ColumnPosition +
                                                    _i32_ValueColumnWidth;
                                            }


                                            // Each row advances the position by its final height
                                            // and is underlined across the slice.
                                            priv_i32_ModuleTagTopPosition =
                                                priv_i32_ModuleTagTopPosition + _i32_RowHeight;

                                            e.Graphics.DrawLine(
                                                new Pen(Brushes.Black, 1),
                                                new Point(
                                                    _i32_ColumnPosition,
                                                    priv_i32_ModuleTagTopPosition),
                                                new Point(_i32_Left,
                                                          priv_i32_ModuleTagTopPosition));

                                            // Page break once the position passes 100 units above
                                            // the bottom edge. The index of the next row is kept in
                                            // priv_i32_ActualValueRow, and the next page continues
                                            // from there.
                                            if (priv_i32_ModuleTagTopPosition >
                                                _i32_Bottom - 100
                                                && priv_ValueDataGridView.Rows.Count > _i + 1)
                                            {
                                                priv_i32_ModuleTagTopPosition = 0;
                                                priv_i32_ActualValueRow = _i + 1;
                                                e.HasMorePages = true;
                                                break;
                                            }
                                        }
                                        // Reached when the slice's rows are exhausted without a
                                        // page break. If columns remain, the next page starts a
                                        // new slice at row 0 with the first unprinted column, so
                                        // if columns 1 to 5 fitted the next slice begins at column
                                        // 6; otherwise the table and the document end.
                                        if(!e.HasMorePages)
                                        {
                                            if (priv_i32_MaxValueColumn + 1 < priv_ValueDataGridView.Columns.Count)
                                            {
                                                priv_i32_ModuleTagTopPosition = 0;
                                                priv_i32_ActualValueRow = 0;
                                                priv_i32_ActualValueColumn = priv_i32_MaxValueColumn + 1;
                                                e.HasMorePages = true;
                                            }
                                            else
                                            {
                                                /*
                                                 * es ist fertig soweit
                                                 */
                                                e.HasMorePages = false;
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        // Record-list pages print the module grid row by row, repeating all column
                        // headers on every page, without splitting into column slices.
                        case Page.RecordList:
                            {
                                if (e.Cancel)
                                    return;
                                

                                /* 
                                 * Druck der Aufzeichnungsliste
                                 */
                                e.HasMorePages = false;
                                if (priv_i32_ModuleTagTopPosition == 0)
                                {
                                    // Same start position and page-2 user text rule as the
                                    // measuring table.
                                    priv_i32_ModuleTagTopPosition =
                                        _i32_Top + (int) _HeaderSize.Height + 25;

                                    //auf den Seiten 1 und 2 muss bei Bedarf noch
                                    //die aktuelle Nutzererklärung gedruckt werden

                                    if (PageNumber <= 2)
                                    {
                                        var _strTextSize = new SizeF(0, 0);
                                        var _strTextPos = new PointF(0, 0);

                                        if (priv_PrintUserText)
                                        {
                                            _strTextSize = e.Graphics.MeasureString
                                                    (str_UserText, ft_Font);
                                            _strTextPos =
                                                new PointF(_i32_Left,
                                                           priv_i32_ModuleTagTopPosition +
                                                           25);

                                            e.Graphics.DrawString(str_UserText,
                                                                  ft_Font,
                                                                  Brushes.Blue,
                                                                  _strTextPos);
                                        }
                                        priv_i32_ModuleTagTopPosition =
                                            priv_i32_ModuleTagTopPosition + 50 +
                                            (Convert.ToInt32
                                                (e.Graphics.MeasureString
                                                    (str_UserText, ft_Font).Height));
                                    }

                                    if (priv_PrintRecordList)
                                    {
                                        #region Text ins Modul DataGrid einfügen

                                        int _i32_ColumnPosition = _i32_Left;
                                        String _str_name;
                                        int _i32_ColumnWidth;
                                        int _i32_titleCenterX;


                                        // Header cells are centered in the grid's own column
                                        // widths, without widening to fit the text.
                                        for (int _i = 0;
                                             _i < priv_RecordDataGridView.Columns.Count;
                                             _i++)
                                        {
                                            if (e.Cancel)
                                                return;
                                            _i32_ColumnWidth =
                                                priv_RecordDataGridView.Columns[_i].
                                                    Width;
                                            _str_name = priv_RecordDataGridView.Columns[_i].
                                                             HeaderText;
                                            _i32_titleCenterX = _i32_ColumnPosition +
                                                                Convert.ToInt32(
                                                                    ((_i32_ColumnWidth -
                                                                      Convert.ToInt32(
                                                                          e.
                                                                              Graphics.
                                                                              MeasureString
                                                                              (_str_name,
                                                                               priv_RecordDataGridView.
                                                                                   Font).
                                                                              Width))/
                                                                     2));

                                            e.Graphics.DrawString(_str_name,
                                                                  priv_RecordDataGridView.
                                                                      Font,
                                                                  Brushes.Blue,
                                                                  new PointF(
                                                                      _i32_titleCenterX,
                                                                      priv_i32_ModuleTagTopPosition)
                                                );

                                            _i32_ColumnPosition =
                                                _i32_ColumnPosition + _i32_ColumnWidth;
                                        }
                                        /*
                                         * zieht eine Line von den Columnbuttons zum rechten Rand
                                         */
                                        e.Graphics.DrawLine(
                                            new Pen(Brushes.Black, 1),
                                            new Point(_i32_ColumnPosition,
                                                      priv_i32_ModuleTagTopPosition),
                                            new Point(_i32_Left,
                                                      priv_i32_ModuleTagTopPosition));


                                        /*
                                         * die Kopfzeile muss neu angepaßt werden, weil 
                                         * es sonst zu unschönen Überschreibungen kommt
                                         */

                                        priv_i32_ModuleTagTopPosition =
                                            priv_i32_ModuleTagTopPosition +
                                            priv_RecordDataGridView.Rows[
                                                priv_RecordDataGridView.Rows[0].Index].Height;

                                        /*
                                         * fügt die Reihen im DataGrid in das Dokument
                                         */

                                        for (int i = priv_i32_ModuleTagCounter;
                                             i < priv_RecordDataGridView.Rows.Count;
                                             i++)
                                        {
                                            // Rows resume at priv_i32_ModuleTagCounter. Every row,
                                            // and the header row above, takes the height of row 0,
                                            // so the grid needs at least one row; with an empty
                                            // grid Rows[0] throws and the outer catch cancels the
                                            // job.
                                            _i32_ColumnPosition = _i32_Left;

                                            int _i32_RowHeight =
                                                priv_RecordDataGridView.Rows[
                                                    priv_RecordDataGridView.Rows[0].Index].Height;


                                            for (int j = 0;
                                                 j < priv_RecordDataGridView.Columns.Count;
                                                 j++)
                                            {
                                                
                                                if (e.Cancel)
                                                    return;
                                                _i32_ColumnWidth =
                                                    priv_RecordDataGridView.Columns[j].
                                                        Width;

                                                // Cells are read through Value.ToString() and
                                                // centered both ways in their cell.
                                                String _str_rowTitle = priv_RecordDataGridView.Rows[i].
                                                    Cells[j].Value.ToString();

                                                int _i32_centerXpos =
                                                    _i32_ColumnPosition +
                                                    Convert.ToInt32(
                                                        ((_i32_ColumnWidth -
                                                          Convert.ToInt32(e.Graphics.
                                                                              MeasureString
                                                                              (
                                                                                  _str_rowTitle,
                                                                                  priv_RecordDataGridView.
                                                                                      Font).
                                                                              Width))/
                                                         2));
                                                int _i32_centerYpos =
                                                    priv_i32_ModuleTagTopPosition +
                                                    Convert.ToInt32(
                                                        ((_i32_RowHeight -
                                                          Convert.ToInt32(e.Graphics.
                                                                              MeasureString
                                                                              (
                                                                                  _str_rowTitle,
                                                                                  priv_RecordDataGridView.
                                                                                      Font).
                                                                              Height))/
                                                         2));

                                                e.Graphics.DrawString(_str_rowTitle,
                                                                      priv_RecordDataGridView.
                                                                          Font,
                                                                      Brushes.Black,
                                                                      new PointF(
                                                                          _i32_centerXpos,
                                                                          _i32_centerYpos));
                                                _i32_ColumnPosition =
                                                    _i32_ColumnPosition + _i32_ColumnWidth;
                                            }

                                            e.Graphics.DrawLine(
                                                new Pen(Brushes.Black, 1),
                                                new Point(_i32_ColumnPosition,
                                                          priv_i32_ModuleTagTopPosition),
                                                new Point(_i32_Left,
                                                          priv_i32_ModuleTagTopPosition));

                                            priv_i32_ModuleTagTopPosition =
                                                priv_i32_ModuleTagTopPosition + _i32_RowHeight;

                                            // Break once the position passes 100 units above the
                                            // bottom; the next page continues with row i + 1.
                                            if (priv_i32_ModuleTagTopPosition >
                                                _i32_Bottom - 100)
                                            {
                                                priv_i32_ModuleTagTopPosition = 0;
                                                priv_i32_ModuleTagCounter = i + 1;
                                                e.HasMorePages = true;
                                                break;
                                            }
                                        }

                                        #endregion
                                    }
                                }
                                // With the list complete and no page break pending, the measuring
                                // table follows on the next page when it is enabled; otherwise the
                                // document ends here.
                                if (!e.HasMorePages && priv_PrintMeasuringTable)
                                {
                                    /*
                                     * Die Datenliste wurde soeben gedruckt, nun muß deshalb vielleicht auch noch
                                     * die eigentliche Messwerttabelle gedruckt weden.
                                     */
                                    priv_i32_ModuleTagTopPosition = 0;
                                    DocumentPage = Page.MeasuringTable;
                                    e.HasMorePages = true;
                                }
                            }
                            break;

                    }
                }
                catch (Exception ex)
                {
                    // Any exception while drawing a page is logged, and the job is cancelled and
                    // ended.
                    var trace = new StackTrace(true);
                    var error = "Function: " +
                                trace.GetFrame(0).GetMethod().ToString() +
                                " in Line: " +
                                trace.GetFrame(0).GetFileLineNumber();
                    EventLogging.WriteEventLog(error + " failed...\n",
                                               Assembly.GetExecutingAssembly(),
                                               ex, EventLogEntryType.Error);
                    e.Cancel = true;
                    e.HasMorePages = false;
                }
       
                // Marks the pass complete for EndPrint, including when the catch above ended it.
                if (!e.HasMorePages)
                {
                    _b_FinishedPrinting = true;
                }
            }

            #endregion
        }
    }
}
