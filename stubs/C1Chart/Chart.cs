// Stand-in for the chart control C1.Win.C1Chart, a commercial renderer that no registry here serves.
// A plain WinForms control written from its callers (cl_ModulAnsicht GraphAnzeige.cs, 002 Form1.LastMeasuringValues.cs): it draws the
// series of chart group 0 (on AxisY) and group 1 (on AxisY2) as lines with System.Drawing, with holes as
// gaps, alarm zones, grid, value labels, data labels, legend and header; renders into bitmaps for
// GetImage/SaveImage/PrintChart; and answers the coordinate hit-tests with the same transform it draws with.
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.C1Chart
{
    /// <summary>Pixel layout of the chart at one size, and the transform between data and pixels.</summary>
    internal sealed class ChartLayout
    {
        internal Rectangle Plot;
        internal RectangleF Header;
        internal double XMin, XMax, YMin, YMax, Y2Min, Y2Max;
        internal readonly List<KeyValuePair<Rectangle, ChartDataSeries>> LegendEntries = new List<KeyValuePair<Rectangle, ChartDataSeries>>();

        internal PointF ToPixel(double param_dbl_X, double param_dbl_Y, bool param_b_Y2)
        {
            double dbl_YMin = param_b_Y2 ? this.Y2Min : this.YMin;
            double dbl_YMax = param_b_Y2 ? this.Y2Max : this.YMax;
            double dbl_Px = this.Plot.Left + ((param_dbl_X - this.XMin) / (this.XMax - this.XMin) * this.Plot.Width);
            double dbl_Py = this.Plot.Bottom - ((param_dbl_Y - dbl_YMin) / (dbl_YMax - dbl_YMin) * this.Plot.Height);
            return (new PointF(Clamp(dbl_Px), Clamp(dbl_Py)));
        }

        internal void ToData(int param_i32_X, int param_i32_Y, bool param_b_Y2, out double out_dbl_X, out double out_dbl_Y)
        {
            double dbl_YMin = param_b_Y2 ? this.Y2Min : this.YMin;
            double dbl_YMax = param_b_Y2 ? this.Y2Max : this.YMax;
            out_dbl_X = this.XMin + ((param_i32_X - this.Plot.Left) * (this.XMax - this.XMin) / this.Plot.Width);
            out_dbl_Y = dbl_YMin + ((this.Plot.Bottom - param_i32_Y) * (dbl_YMax - dbl_YMin) / this.Plot.Height);
        }

        /// <summary>Pixel of a drawable point that lies in the plot area.</summary>
        internal bool TryGetPixel(ChartDataSeries param_Series, int param_i32_Index, out PointF out_pnt)
        {
            out_pnt = PointF.Empty;
            if ((param_i32_Index < 0) || (param_i32_Index >= param_Series.Length) || !param_Series.IsDrawable(param_i32_Index))
            {
                return (false);
            }
            bool b_Y2 = (param_Series.Group != null) && (param_Series.Group.Index == 1);
            out_pnt = this.ToPixel(param_Series.X.GetDouble(param_i32_Index), param_Series.Y.GetDouble(param_i32_Index), b_Y2);
            Rectangle rect = this.Plot;
            rect.Inflate(2, 2);
            return (rect.Contains(Point.Round(out_pnt)));
        }

        private static float Clamp(double param_dbl_Value)
        {
            return ((float)Math.Max(-100000, Math.Min(100000, double.IsNaN(param_dbl_Value) ? 0 : param_dbl_Value)));
        }
    }

    public class C1Chart : Control, ISupportInitialize
    {
        private int priv_i32_UpdateDepth;
        private object priv_o_DataSource;
        private bool priv_b_Zooming;
        private Point priv_pnt_ZoomStart;
        private Rectangle priv_rect_Zoom;
        private System.Windows.Forms.ToolTip priv_tt_Tooltip;
        private string priv_str_TooltipText = "";

        public C1Chart()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            this.ChartArea = new ChartArea(this);
            this.ChartGroups = new ChartGroups(this);
            this.ChartLabels = new ChartLabels(this);
            this.Legend = new Legend();
            this.Header = new Title();
            this.Interaction = new Interaction();
            this.ToolTip = new ChartToolTip();
            this.PropBag = "";
        }

        #region Events

        /// <summary>Raised when an update block ends (EndUpdate).</summary>
        public event EventHandler ChartChanged;

        /// <summary>Raised after the mouse zoomed the axes.</summary>
        public event TransformEventHandler Transform;

        /// <summary>Raised with the series under the mouse as sender; the handler sets the text shown.</summary>
        public event ShowTooltipEventHandler ShowTooltip;

        /// <summary>Raised on every paint after the plot area has been drawn.</summary>
        public event PaintEventHandler PaintPlotArea;

        /// <summary>The stand-in draws no scrollbars, so nothing raises this event.</summary>
        public event ScrollEventHandler Scroll;

        #endregion

        #region Properties

        /// <summary>The stored layout text of the designer; the stand-in does not read it.</summary>
        public string PropBag { get; set; }

        public bool UseDoubleBuffer
        {
            get { return (this.GetStyle(ControlStyles.OptimizedDoubleBuffer)); }
            set { this.SetStyle(ControlStyles.OptimizedDoubleBuffer, value); }
        }

        /// <summary>A DataSet (or DataTable) the series' DataFields are read from; null for series filled by Add.</summary>
        public object DataSource
        {
            get { return (this.priv_o_DataSource); }
            set
            {
                this.priv_o_DataSource = value;
                foreach (ChartGroup cg in this.ChartGroups.ChartGroupsCollection)
                {
                    foreach (ChartDataSeries cds in cg.ChartData.SeriesList)
                    {
                        cds.X.Bind();
                        cds.Y.Bind();
                    }
                }
            }
        }

        public ChartArea ChartArea { get; private set; }

        public ChartGroups ChartGroups { get; private set; }

        public ChartLabels ChartLabels { get; private set; }

        public Legend Legend { get; private set; }

        public Title Header { get; private set; }

        public Interaction Interaction { get; private set; }

        public ChartToolTip ToolTip { get; private set; }

        internal int SeriesCount
        {
            get { return (this.ChartGroups[0].ChartData.SeriesList.Count + this.ChartGroups[1].ChartData.SeriesList.Count); }
        }

        #endregion

        #region Update blocks

        /// <summary>Starts an update block: no repaint is requested until the matching EndUpdate.</summary>
        public void BeginUpdate()
        {
            this.priv_i32_UpdateDepth++;
        }

        /// <summary>Ends an update block; the outermost one repaints the chart and raises ChartChanged.</summary>
        public void EndUpdate()
        {
            if (this.priv_i32_UpdateDepth > 0)
            {
                this.priv_i32_UpdateDepth--;
            }
            if (this.priv_i32_UpdateDepth == 0)
            {
                this.Invalidate();
                EventHandler evh = this.ChartChanged;
                if (evh != null)
                {
                    evh(this, EventArgs.Empty);
                }
            }
        }

        void ISupportInitialize.BeginInit()
        {
            this.BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            this.EndUpdate();
        }

        #endregion

        #region Images, files, printing

        /// <summary>The chart drawn into a bitmap of the control's size.</summary>
        public Image GetImage()
        {
            return (this.GetImage(this.CurrentSize));
        }

        /// <summary>The chart drawn into a bitmap of the given size.</summary>
        public Image GetImage(Size param_sz_Size)
        {
            if ((param_sz_Size.Width <= 0) || (param_sz_Size.Height <= 0))
            {
                param_sz_Size = this.CurrentSize;
            }
            Bitmap bmp = new Bitmap(param_sz_Size.Width, param_sz_Size.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                this.Render(g, param_sz_Size);
            }
            return (bmp);
        }

        public void SaveImage(string param_str_FileName, ImageFormat param_ImageFormat)
        {
            using (Image img = this.GetImage())
            {
                img.Save(param_str_FileName, param_ImageFormat);
            }
        }

        /// <summary>Writes the series (label and X/Y values) as XML.</summary>
        public void SaveChartToFile(string param_str_FileName)
        {
            using (XmlWriter xw = XmlWriter.Create(param_str_FileName, new XmlWriterSettings { Indent = true }))
            {
                xw.WriteStartElement("Chart");
                foreach (ChartGroup cg in this.ChartGroups.ChartGroupsCollection)
                {
                    foreach (ChartDataSeries cds in cg.ChartData.SeriesList)
                    {
                        xw.WriteStartElement("Series");
                        xw.WriteAttributeString("Group", cg.Index.ToString());
                        xw.WriteAttributeString("Label", cds.Label);
                        for (int i = 0; i < cds.Length; i++)
                        {
                            xw.WriteStartElement("Point");
                            xw.WriteAttributeString("X", Convert.ToString(cds.X[i], System.Globalization.CultureInfo.InvariantCulture));
                            xw.WriteAttributeString("Y", Convert.ToString(cds.Y[i], System.Globalization.CultureInfo.InvariantCulture));
                            xw.WriteEndElement();
                        }
                        xw.WriteEndElement();
                    }
                }
                xw.WriteEndElement();
            }
        }

        /// <summary>Shows the print preview of the chart image, scaled to the page.</summary>
        public void PrintChart(PrintScaleEnum param_Scale)
        {
            using (Image img = this.GetImage())
            using (PrintDocument pd = new PrintDocument())
            using (PrintPreviewDialog ppd = new PrintPreviewDialog())
            {
                pd.DocumentName = this.Header.Text;
                pd.PrintPage += (sender, e) =>
                {
                    Rectangle rect = e.MarginBounds;
                    double dbl_Factor = Math.Min((double)rect.Width / img.Width, (double)rect.Height / img.Height);
                    e.Graphics.DrawImage(img, rect.X, rect.Y, (int)(img.Width * dbl_Factor), (int)(img.Height * dbl_Factor));
                };
                ppd.Document = pd;
                ppd.ShowDialog(this.FindForm());
            }
        }

        #endregion

        #region Hit-tests

        /// <summary>
        /// Only a hit on a chart label is told apart here; every other point, including the plot
        /// area, legend and header, gives None. C1Chart instead reports whichever chart region lies
        /// under the point.
        /// </summary>
        public ChartRegionEnum ChartRegionFromCoord(int param_i32_X, int param_i32_Y)
        {
            int i32_Index = -1;
            return (this.ChartLabels.LabelFromCoord(param_i32_X, param_i32_Y, ref i32_Index) ? ChartRegionEnum.Labels : ChartRegionEnum.None);
        }

        private Size CurrentSize
        {
            get
            {
                Size sz = this.ClientSize;
                if ((sz.Width <= 0) || (sz.Height <= 0))
                {
                    sz = this.Size;
                }
                if ((sz.Width <= 0) || (sz.Height <= 0))
                {
                    sz = new Size(400, 300);
                }
                return (sz);
            }
        }

        /// <summary>The layout at the control's present size, as drawn on screen.</summary>
        internal ChartLayout GetLayout()
        {
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                return (this.CreateLayout(g, this.CurrentSize));
            }
        }

        internal Rectangle GetLabelBounds(Label param_Label)
        {
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                return (this.LabelBounds(g, this.CreateLayout(g, this.CurrentSize), param_Label));
            }
        }

        /// <summary>Range of the drawable data on an axis (0 = X over both groups, 1 = Y of group 0, 2 = Y of group 1).</summary>
        internal bool GetDataRange(int param_i32_Axis, out double out_dbl_Min, out double out_dbl_Max)
        {
            out_dbl_Min = double.MaxValue;
            out_dbl_Max = double.MinValue;
            foreach (ChartGroup cg in this.ChartGroups.ChartGroupsCollection)
            {
                if ((param_i32_Axis != 0) && (cg.Index != param_i32_Axis - 1))
                {
                    continue;
                }
                foreach (ChartDataSeries cds in cg.ChartData.SeriesList)
                {
                    for (int i = 0; i < cds.Length; i++)
                    {
                        if (cds.IsDrawable(i))
                        {
                            double dbl_Value = (param_i32_Axis == 0) ? cds.X.GetDouble(i) : cds.Y.GetDouble(i);
                            out_dbl_Min = Math.Min(out_dbl_Min, dbl_Value);
                            out_dbl_Max = Math.Max(out_dbl_Max, dbl_Value);
                        }
                    }
                }
            }
            return (out_dbl_Min <= out_dbl_Max);
        }

        private Rectangle LabelBounds(Graphics g, ChartLayout param_Layout, Label param_Label)
        {
            AttachMethodData amd = param_Label.AttachMethodData;
            if ((amd.GroupIndex < 0) || (amd.GroupIndex >= this.ChartGroups.Count)
                || (amd.SeriesIndex < 0) || (amd.SeriesIndex >= this.ChartGroups[amd.GroupIndex].ChartData.SeriesList.Count))
            {
                return (Rectangle.Empty);
            }
            PointF pnt;
            if (!param_Layout.TryGetPixel(this.ChartGroups[amd.GroupIndex].ChartData[amd.SeriesIndex], amd.PointIndex, out pnt))
            {
                return (Rectangle.Empty);
            }
            SizeF sz = g.MeasureString(param_Label.Text, this.LabelFont);
            int i32_Width = (int)Math.Ceiling(sz.Width) + 6;
            int i32_Height = (int)Math.Ceiling(sz.Height) + 4;
            return (new Rectangle((int)pnt.X - (i32_Width / 2), (int)pnt.Y - param_Label.Offset - i32_Height, i32_Width, i32_Height));
        }

        private Font LabelFont
        {
            get { return (this.ChartLabels.DefaultLabelStyle.Font ?? this.Font); }
        }

        #endregion

        #region Layout and drawing

        private static void Widen(ref double ref_dbl_Min, ref double ref_dbl_Max)
        {
            if (double.IsNaN(ref_dbl_Min) || double.IsNaN(ref_dbl_Max) || double.IsInfinity(ref_dbl_Min) || double.IsInfinity(ref_dbl_Max))
            {
                ref_dbl_Min = 0;
                ref_dbl_Max = 1;
            }
            if (!(ref_dbl_Max > ref_dbl_Min))
            {
                double dbl_Centre = (ref_dbl_Min + ref_dbl_Max) / 2;
                ref_dbl_Min = dbl_Centre - 0.5;
                ref_dbl_Max = dbl_Centre + 0.5;
            }
        }

        /// <summary>Rounded tick values (steps of 1, 2 or 5 times a power of ten) for about param_i32_Count ticks.</summary>
        private static List<double> Ticks(double param_dbl_Min, double param_dbl_Max, int param_i32_Count)
        {
            List<double> lst_Ticks = new List<double>();
            double dbl_Raw = (param_dbl_Max - param_dbl_Min) / Math.Max(1, param_i32_Count);
            if (!(dbl_Raw > 0))
            {
                return (lst_Ticks);
            }
            double dbl_Magnitude = Math.Pow(10, Math.Floor(Math.Log10(dbl_Raw)));
            double dbl_Norm = dbl_Raw / dbl_Magnitude;
            double dbl_Step = ((dbl_Norm <= 1) ? 1 : (dbl_Norm <= 2) ? 2 : (dbl_Norm <= 5) ? 5 : 10) * dbl_Magnitude;
            for (double v = Math.Ceiling(param_dbl_Min / dbl_Step) * dbl_Step; (v <= param_dbl_Max + (dbl_Step * 1e-9)) && (lst_Ticks.Count < 200); v += dbl_Step)
            {
                lst_Ticks.Add(Math.Abs(v) < dbl_Step * 1e-9 ? 0 : v);
            }
            return (lst_Ticks);
        }

        private List<double> AutoTicks(Axis param_Axis, double param_dbl_Min, double param_dbl_Max, int param_i32_Pixels)
        {
            if (param_Axis.AnnoMethod == AnnotationMethodEnum.ValueLabels)
            {
                return (new List<double>());
            }
            return (Ticks(param_dbl_Min, param_dbl_Max, param_i32_Pixels / 50));
        }

        private static bool IsShown(ValueLabel param_Label)
        {
            return ((param_Label.Color.A != 0) && (param_Label.MarkerSize > 0 || param_Label.Appearance == ValueLabelAppearanceEnum.MinimalHidden));
        }

        private int YAnnotationWidth(Graphics g, Axis param_Axis, double param_dbl_Min, double param_dbl_Max, int param_i32_Height)
        {
            float sng_Width = 0;
            foreach (double v in this.AutoTicks(param_Axis, param_dbl_Min, param_dbl_Max, param_i32_Height))
            {
                sng_Width = Math.Max(sng_Width, g.MeasureString(param_Axis.FormatValue(v), this.Font).Width);
            }
            foreach (ValueLabel vl in param_Axis.ValueLabels)
            {
                if (IsShown(vl))
                {
                    sng_Width = Math.Max(sng_Width, g.MeasureString(vl.Text, this.Font).Width);
                }
            }
            int i32_Title = (param_Axis.Text == "") ? 0 : (int)Math.Ceiling(g.MeasureString("Ag", this.Font).Height) + 4;
            return ((int)Math.Ceiling(sng_Width) + 8 + i32_Title);
        }

        internal ChartLayout CreateLayout(Graphics g, Size param_sz_Size)
        {
            ChartLayout layout = new ChartLayout();
            Font fnt = this.Font;
            int i32_Line = (int)Math.Ceiling(g.MeasureString("Ag", fnt).Height);
            int i32_Top = 5, i32_Left = 5, i32_Right = param_sz_Size.Width - 5, i32_Bottom = param_sz_Size.Height - 5;
            if (this.Header.Visible && (this.Header.Text != ""))
            {
                SizeF sz = g.MeasureString(this.Header.Text, fnt);
                layout.Header = new RectangleF(i32_Left, i32_Top, i32_Right - i32_Left, sz.Height);
                i32_Top += (int)Math.Ceiling(sz.Height) + 5;
            }
            if (this.Legend.Visible)
            {
                int x = 0, y = 0, i32_RowHeight = 0;
                List<KeyValuePair<string, ChartDataSeries>> lst_Entries = new List<KeyValuePair<string, ChartDataSeries>>();
                if (this.Legend.Text != "")
                {
                    lst_Entries.Add(new KeyValuePair<string, ChartDataSeries>(this.Legend.Text, null));
                }
                foreach (ChartGroup cg in this.ChartGroups.ChartGroupsCollection)
                {
                    foreach (ChartDataSeries cds in cg.ChartData.SeriesList)
                    {
                        lst_Entries.Add(new KeyValuePair<string, ChartDataSeries>(cds.Label, cds));
                    }
                }
                foreach (KeyValuePair<string, ChartDataSeries> kvp in lst_Entries)
                {
                    SizeF sz = g.MeasureString(kvp.Key, fnt);
                    int i32_Width = (int)Math.Ceiling(sz.Width) + ((kvp.Value == null) ? 10 : 34);
                    int i32_Height = Math.Max((int)Math.Ceiling(sz.Height), i32_Line);
                    if ((x > 0) && (x + i32_Width > i32_Right - i32_Left))
                    {
                        x = 0;
                        y += i32_RowHeight;
                        i32_RowHeight = 0;
                    }
                    layout.LegendEntries.Add(new KeyValuePair<Rectangle, ChartDataSeries>(new Rectangle(x, y, i32_Width, i32_Height), kvp.Value));
                    x += i32_Width;
                    i32_RowHeight = Math.Max(i32_RowHeight, i32_Height);
                }
                int i32_LegendHeight = y + i32_RowHeight;
                int i32_LegendTop = (this.Legend.Compass == CompassEnum.North) ? i32_Top : i32_Bottom - i32_LegendHeight;
                for (int i = 0; i < layout.LegendEntries.Count; i++)
                {
                    Rectangle rect = layout.LegendEntries[i].Key;
                    rect.Offset(i32_Left, i32_LegendTop);
                    layout.LegendEntries[i] = new KeyValuePair<Rectangle, ChartDataSeries>(rect, layout.LegendEntries[i].Value);
                }
                if (this.Legend.Compass == CompassEnum.North)
                {
                    i32_Top += i32_LegendHeight + 5;
                }
                else
                {
                    i32_Bottom -= i32_LegendHeight + 5;
                }
            }
            this.ChartArea.AxisX.GetVisibleRange(out layout.XMin, out layout.XMax);
            this.ChartArea.AxisY.GetVisibleRange(out layout.YMin, out layout.YMax);
            this.ChartArea.AxisY2.GetVisibleRange(out layout.Y2Min, out layout.Y2Max);
            Widen(ref layout.XMin, ref layout.XMax);
            Widen(ref layout.YMin, ref layout.YMax);
            Widen(ref layout.Y2Min, ref layout.Y2Max);
            if (this.ChartArea.AxisX.Visible)
            {
                int i32_Lines = 1;
                foreach (ValueLabel vl in this.ChartArea.AxisX.ValueLabels)
                {
                    i32_Lines = Math.Max(i32_Lines, vl.Text.Split('\n').Length);
                }
                i32_Bottom -= (i32_Lines * i32_Line) + 8 + ((this.ChartArea.AxisX.Text == "") ? 0 : i32_Line + 2);
            }
            int i32_PlotHeight = i32_Bottom - i32_Top;
            if (this.ChartArea.AxisY.Visible)
            {
                i32_Left += this.YAnnotationWidth(g, this.ChartArea.AxisY, layout.YMin, layout.YMax, i32_PlotHeight);
            }
            if (this.ChartArea.AxisY2.Visible)
            {
                i32_Right -= this.YAnnotationWidth(g, this.ChartArea.AxisY2, layout.Y2Min, layout.Y2Max, i32_PlotHeight);
            }
            layout.Plot = Rectangle.FromLTRB(i32_Left, i32_Top, Math.Max(i32_Left + 10, i32_Right), Math.Max(i32_Top + 10, i32_Bottom));
            return (layout);
        }

        private static Pen CreatePen(Color param_Color, float param_sng_Width, LinePatternEnum param_Pattern)
        {
            Pen pen = new Pen(param_Color, Math.Max(1, param_sng_Width));
            if (param_Pattern == LinePatternEnum.Dash)
            {
                pen.DashStyle = DashStyle.Dash;
            }
            else if (param_Pattern == LinePatternEnum.Long_Dash)
            {
                pen.DashPattern = new float[] { 8, 3 };
            }
            return (pen);
        }

        private void DrawSeries(Graphics g, ChartLayout param_Layout, ChartDataSeries param_Series)
        {
            List<PointF> lst_Run = new List<PointF>();
            using (Pen pen = CreatePen(param_Series.LineStyle.Color, param_Series.LineStyle.Thickness, param_Series.LineStyle.Pattern))
            using (SolidBrush br = new SolidBrush(param_Series.SymbolStyle.Color))
            {
                bool b_Y2 = param_Series.Group.Index == 1;
                for (int i = 0; i <= param_Series.Length; i++)
                {
                    if ((i < param_Series.Length) && param_Series.IsDrawable(i))
                    {
                        lst_Run.Add(param_Layout.ToPixel(param_Series.X.GetDouble(i), param_Series.Y.GetDouble(i), b_Y2));
                        continue;
                    }
                    // A hole or the end of the series closes the current run of points.
                    if (lst_Run.Count > 1)
                    {
                        g.DrawLines(pen, lst_Run.ToArray());
                    }
                    if (param_Series.SymbolStyle.Shape == SymbolShapeEnum.Circle)
                    {
                        foreach (PointF pnt in lst_Run)
                        {
                            g.FillEllipse(br, pnt.X - 3, pnt.Y - 3, 6, 6);
                        }
                    }
                    lst_Run.Clear();
                }
            }
        }

        private void DrawValueLabelLine(Graphics g, ChartLayout param_Layout, ValueLabel param_Label, int param_i32_Axis)
        {
            if (!param_Label.GridLine || !IsShown(param_Label) || (param_Label.Appearance != ValueLabelAppearanceEnum.Normal))
            {
                return;
            }
            using (Pen pen = new Pen(param_Label.Color))
            {
                if (param_i32_Axis == 0)
                {
                    float x = param_Layout.ToPixel(param_Label.NumericValue, 0, false).X;
                    g.DrawLine(pen, x, param_Layout.Plot.Top, x, param_Layout.Plot.Bottom);
                }
                else
                {
                    float y = param_Layout.ToPixel(0, param_Label.NumericValue, param_i32_Axis == 2).Y;
                    g.DrawLine(pen, param_Layout.Plot.Left, y, param_Layout.Plot.Right, y);
                }
            }
        }

        /// <summary>Draws a text at an anchor; a Normal value label gets a filled box (the cursor).</summary>
        private void DrawAnnotation(Graphics g, string param_str_Text, PointF param_pnt, StringAlignment param_Horizontal, StringAlignment param_Vertical, ValueLabel param_Label)
        {
            SizeF sz = g.MeasureString(param_str_Text, this.Font);
            float x = param_pnt.X - ((param_Horizontal == StringAlignment.Center) ? sz.Width / 2 : (param_Horizontal == StringAlignment.Far) ? sz.Width : 0);
            float y = param_pnt.Y - ((param_Vertical == StringAlignment.Center) ? sz.Height / 2 : 0);
            Color col = this.ChartArea.AxisX.ForeColor;
            if (param_Label != null)
            {
                col = param_Label.Color;
                if ((param_Label.Appearance == ValueLabelAppearanceEnum.Normal) && (param_Label.BackColor.A != 0))
                {
                    using (SolidBrush brBack = new SolidBrush(param_Label.BackColor))
                    {
                        g.FillRectangle(brBack, x, y, sz.Width, sz.Height);
                    }
                }
            }
            using (SolidBrush br = new SolidBrush(col))
            {
                g.DrawString(param_str_Text, this.Font, br, x, y);
            }
        }

        private void DrawXAxis(Graphics g, ChartLayout param_Layout, List<double> param_lst_Ticks)
        {
            Axis ax = this.ChartArea.AxisX;
            Rectangle plot = param_Layout.Plot;
            float sng_LastRight = float.MinValue;
            foreach (double v in param_lst_Ticks)
            {
                PointF pnt = new PointF(param_Layout.ToPixel(v, 0, false).X, plot.Bottom + 4);
                g.DrawLine(Pens.Gray, pnt.X, plot.Bottom, pnt.X, plot.Bottom + 3);
                this.DrawAnnotation(g, ax.FormatValue(v), pnt, StringAlignment.Center, StringAlignment.Near, null);
            }
            foreach (ValueLabel vl in ax.ValueLabels)
            {
                float x = param_Layout.ToPixel(vl.NumericValue, 0, false).X;
                if (!IsShown(vl) || (x < plot.Left - 1) || (x > plot.Right + 1))
                {
                    continue;
                }
                float sng_Width = g.MeasureString(vl.Text, this.Font).Width;
                // Time labels that would overlap the one before are left out.
                if ((vl.Appearance == ValueLabelAppearanceEnum.MinimalHidden) && (x - (sng_Width / 2) < sng_LastRight))
                {
                    continue;
                }
                g.DrawLine(Pens.Gray, x, plot.Bottom, x, plot.Bottom + 3);
                this.DrawAnnotation(g, vl.Text, new PointF(x, plot.Bottom + 4), StringAlignment.Center, StringAlignment.Near, vl);
                if (vl.Appearance == ValueLabelAppearanceEnum.MinimalHidden)
                {
                    sng_LastRight = x + (sng_Width / 2) + 4;
                }
            }
            if (ax.Text != "")
            {
                SizeF sz = g.MeasureString(ax.Text, this.Font);
                g.DrawString(ax.Text, this.Font, Brushes.Black, plot.Left + ((plot.Width - sz.Width) / 2), plot.Bottom + 8 + (this.AxisXLines() * g.MeasureString("Ag", this.Font).Height));
            }
        }

        private int AxisXLines()
        {
            int i32_Lines = 1;
            foreach (ValueLabel vl in this.ChartArea.AxisX.ValueLabels)
            {
                i32_Lines = Math.Max(i32_Lines, vl.Text.Split('\n').Length);
            }
            return (i32_Lines);
        }

        private void DrawYAxis(Graphics g, ChartLayout param_Layout, Axis param_Axis, List<double> param_lst_Ticks, bool param_b_Y2)
        {
            Rectangle plot = param_Layout.Plot;
            float sng_X = param_b_Y2 ? plot.Right + 4 : plot.Left - 4;
            StringAlignment sa = param_b_Y2 ? StringAlignment.Near : StringAlignment.Far;
            foreach (double v in param_lst_Ticks)
            {
                this.DrawAnnotation(g, param_Axis.FormatValue(v), new PointF(sng_X, param_Layout.ToPixel(0, v, param_b_Y2).Y), sa, StringAlignment.Center, null);
            }
            foreach (ValueLabel vl in param_Axis.ValueLabels)
            {
                float y = param_Layout.ToPixel(0, vl.NumericValue, param_b_Y2).Y;
                if (IsShown(vl) && (y >= plot.Top - 1) && (y <= plot.Bottom + 1))
                {
                    this.DrawAnnotation(g, vl.Text, new PointF(sng_X, y), sa, StringAlignment.Center, vl);
                }
            }
            if (param_Axis.Text != "")
            {
                SizeF sz = g.MeasureString(param_Axis.Text, this.Font);
                GraphicsState gs = g.Save();
                g.TranslateTransform(param_b_Y2 ? this.Width - 5 - sz.Height : 5, plot.Top + (plot.Height / 2));
                g.RotateTransform(param_b_Y2 ? 90 : -90);
                g.DrawString(param_Axis.Text, this.Font, Brushes.Black, -sz.Width / 2, param_b_Y2 ? -sz.Height : 0);
                g.Restore(gs);
            }
        }

        private void DrawGrid(Graphics g, ChartLayout param_Layout, Axis param_Axis, IEnumerable<double> param_Values, int param_i32_Axis)
        {
            if (!param_Axis.GridMajor.Visible || !param_Axis.Visible)
            {
                return;
            }
            using (Pen pen = CreatePen(param_Axis.GridMajor.Color, 1, param_Axis.GridMajor.Pattern))
            {
                foreach (double v in param_Values)
                {
                    PointF pnt = param_Layout.ToPixel(v, v, param_i32_Axis == 2);
                    if (param_i32_Axis == 0)
                    {
                        g.DrawLine(pen, pnt.X, param_Layout.Plot.Top, pnt.X, param_Layout.Plot.Bottom);
                    }
                    else
                    {
                        g.DrawLine(pen, param_Layout.Plot.Left, pnt.Y, param_Layout.Plot.Right, pnt.Y);
                    }
                }
            }
        }

        /// <summary>Draws the whole chart at a size and returns the layout used.</summary>
        internal ChartLayout Render(Graphics g, Size param_sz_Size)
        {
            ChartLayout layout = this.CreateLayout(g, param_sz_Size);
            Rectangle plot = layout.Plot;
            Area area = this.ChartArea;
            g.Clear(this.BackColor);
            using (SolidBrush br = new SolidBrush(area.PlotArea.BackColor))
            {
                g.FillRectangle(br, plot);
            }
            List<double> lst_XTicks = this.AutoTicks(area.AxisX, layout.XMin, layout.XMax, plot.Width);
            List<double> lst_YTicks = this.AutoTicks(area.AxisY, layout.YMin, layout.YMax, plot.Height);
            List<double> lst_Y2Ticks = this.AutoTicks(area.AxisY2, layout.Y2Min, layout.Y2Max, plot.Height);
            List<double> lst_XGrid = new List<double>(lst_XTicks);
            foreach (ValueLabel vl in area.AxisX.ValueLabels)
            {
                if (vl.Appearance == ValueLabelAppearanceEnum.MinimalHidden)
                {
                    lst_XGrid.Add(vl.NumericValue);
                }
            }

            g.SetClip(plot);
            foreach (AlarmZone az in area.PlotArea.AlarmZones)
            {
                if (az.Visible)
                {
                    PointF pnt1 = layout.ToPixel(az.NearExtent, az.UpperExtent, false);
                    PointF pnt2 = layout.ToPixel(az.FarExtent, az.LowerExtent, false);
                    using (SolidBrush br = new SolidBrush(az.BackColor))
                    {
                        g.FillRectangle(br, RectangleF.FromLTRB(Math.Min(pnt1.X, pnt2.X), Math.Min(pnt1.Y, pnt2.Y), Math.Max(pnt1.X, pnt2.X), Math.Max(pnt1.Y, pnt2.Y)));
                    }
                }
            }
            this.DrawGrid(g, layout, area.AxisX, lst_XGrid, 0);
            this.DrawGrid(g, layout, area.AxisY, lst_YTicks, 1);
            this.DrawGrid(g, layout, area.AxisY2, lst_Y2Ticks, 2);
            foreach (ChartGroup cg in this.ChartGroups.ChartGroupsCollection)
            {
                foreach (ChartDataSeries cds in cg.ChartData.SeriesList)
                {
                    this.DrawSeries(g, layout, cds);
                }
            }
            foreach (ValueLabel vl in area.AxisX.ValueLabels)
            {
                this.DrawValueLabelLine(g, layout, vl, 0);
            }
            foreach (ValueLabel vl in area.AxisY.ValueLabels)
            {
                this.DrawValueLabelLine(g, layout, vl, 1);
            }
            foreach (ValueLabel vl in area.AxisY2.ValueLabels)
            {
                this.DrawValueLabelLine(g, layout, vl, 2);
            }
            g.ResetClip();
            g.DrawRectangle(Pens.Gray, plot);

            if (area.AxisX.Visible)
            {
                this.DrawXAxis(g, layout, lst_XTicks);
            }
            if (area.AxisY.Visible)
            {
                this.DrawYAxis(g, layout, area.AxisY, lst_YTicks, false);
            }
            if (area.AxisY2.Visible)
            {
                this.DrawYAxis(g, layout, area.AxisY2, lst_Y2Ticks, true);
            }

            Style st = this.ChartLabels.DefaultLabelStyle;
            foreach (Label lbl in this.ChartLabels.LabelsCollection)
            {
                Rectangle rect = this.LabelBounds(g, layout, lbl);
                if (!lbl.Visible || rect.IsEmpty)
                {
                    continue;
                }
                if (lbl.Connected)
                {
                    g.DrawLine(Pens.Gray, rect.Left + (rect.Width / 2), rect.Bottom, rect.Left + (rect.Width / 2), rect.Bottom + lbl.Offset);
                }
                using (SolidBrush br = new SolidBrush(st.BackColor))
                using (Pen pen = CreatePen(st.Border.Color, 1, LinePatternEnum.Long_Dash))
                {
                    g.FillRectangle(br, rect);
                    g.DrawRectangle(pen, rect);
                }
                g.DrawString(lbl.Text, this.LabelFont, Brushes.Black, rect.X + 3, rect.Y + 2);
            }

            foreach (KeyValuePair<Rectangle, ChartDataSeries> kvp in layout.LegendEntries)
            {
                Rectangle rect = kvp.Key;
                if (kvp.Value == null)
                {
                    g.DrawString(this.Legend.Text, this.Font, Brushes.Black, rect.X, rect.Y);
                    continue;
                }
                using (Pen pen = CreatePen(kvp.Value.LineStyle.Color, kvp.Value.LineStyle.Thickness, kvp.Value.LineStyle.Pattern))
                {
                    g.DrawLine(pen, rect.X + 2, rect.Y + (rect.Height / 2), rect.X + 22, rect.Y + (rect.Height / 2));
                }
                g.DrawString(kvp.Value.Label, this.Font, Brushes.Black, rect.X + 26, rect.Y);
            }
            if (!layout.Header.IsEmpty)
            {
                SizeF sz = g.MeasureString(this.Header.Text, this.Font);
                g.DrawString(this.Header.Text, this.Font, Brushes.Black, layout.Header.Left + ((layout.Header.Width - sz.Width) / 2), layout.Header.Top);
            }
            return (layout);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ChartLayout layout = this.Render(e.Graphics, this.CurrentSize);
            if (this.priv_b_Zooming)
            {
                using (Pen pen = new Pen(Color.Black) { DashStyle = DashStyle.Dot })
                {
                    e.Graphics.DrawRectangle(pen, this.priv_rect_Zoom);
                }
            }
            PaintEventHandler evh = this.PaintPlotArea;
            if (evh != null)
            {
                evh(this, new PaintEventArgs(e.Graphics, layout.Plot));
            }
            base.OnPaint(e);
        }

        #endregion

        #region Mouse: zoom and tooltip

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            InteractionAction ia = this.Interaction.Actions["Zoom"];
            if (this.Interaction.Enabled && (e.Button == ia.MouseButton) && (Control.ModifierKeys == ia.Modifier))
            {
                this.priv_b_Zooming = true;
                this.priv_pnt_ZoomStart = e.Location;
                this.priv_rect_Zoom = new Rectangle(e.Location, Size.Empty);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.priv_b_Zooming)
            {
                this.priv_rect_Zoom = Rectangle.FromLTRB(Math.Min(e.X, this.priv_pnt_ZoomStart.X), Math.Min(e.Y, this.priv_pnt_ZoomStart.Y),
                    Math.Max(e.X, this.priv_pnt_ZoomStart.X), Math.Max(e.Y, this.priv_pnt_ZoomStart.Y));
                this.Invalidate();
                return;
            }
            this.UpdateTooltip(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!this.priv_b_Zooming)
            {
                return;
            }
            this.priv_b_Zooming = false;
            ChartLayout layout = this.GetLayout();
            Rectangle rect = Rectangle.Intersect(this.priv_rect_Zoom, layout.Plot);
            if ((rect.Width >= 3) && (rect.Height >= 3))
            {
                AxisFlagEnum afe = this.Interaction.Actions["Zoom"].Axis;
                double dbl_X1, dbl_X2, dbl_Y1, dbl_Y2, dbl_Y21, dbl_Y22;
                layout.ToData(rect.Left, rect.Bottom, false, out dbl_X1, out dbl_Y1);
                layout.ToData(rect.Right, rect.Top, false, out dbl_X2, out dbl_Y2);
                layout.ToData(rect.Left, rect.Bottom, true, out dbl_X1, out dbl_Y21);
                layout.ToData(rect.Right, rect.Top, true, out dbl_X2, out dbl_Y22);
                if ((afe & AxisFlagEnum.AxisX) != 0)
                {
                    this.ChartArea.AxisX.ScrollBar.ZoomTo(dbl_X1, dbl_X2);
                }
                if ((afe & AxisFlagEnum.AxisY) != 0)
                {
                    this.ChartArea.AxisY.ScrollBar.ZoomTo(dbl_Y1, dbl_Y2);
                }
                if ((afe & AxisFlagEnum.AxisY2) != 0)
                {
                    this.ChartArea.AxisY2.ScrollBar.ZoomTo(dbl_Y21, dbl_Y22);
                }
                TransformEventHandler evh = this.Transform;
                if (evh != null)
                {
                    evh(this, new TransformEventArgs());
                }
            }
            this.Invalidate();
        }

        private void UpdateTooltip(Point param_pnt)
        {
            ShowTooltipEventHandler evh = this.ShowTooltip;
            if (evh == null)
            {
                return;
            }
            string str_Text = "";
            this.ToolTip.PlotElement = PlotElementEnum.None;
            foreach (ChartGroup cg in this.ChartGroups.ChartGroupsCollection)
            {
                int i32_Series = 0, i32_Point = 0;
                if (cg.CoordToSeriesIndex(param_pnt.X, param_pnt.Y, PlotElementEnum.Points, ref i32_Series, ref i32_Point))
                {
                    this.ToolTip.PlotElement = PlotElementEnum.Points;
                    ShowTooltipEventArgs stea = new ShowTooltipEventArgs(cg.ChartData[i32_Series].TooltipText);
                    evh(cg.ChartData[i32_Series], stea);
                    str_Text = stea.TooltipText ?? "";
                    break;
                }
            }
            if (str_Text != this.priv_str_TooltipText)
            {
                this.priv_str_TooltipText = str_Text;
                if (this.priv_tt_Tooltip == null)
                {
                    this.priv_tt_Tooltip = new System.Windows.Forms.ToolTip();
                }
                this.priv_tt_Tooltip.SetToolTip(this, str_Text);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.priv_tt_Tooltip != null))
            {
                this.priv_tt_Tooltip.Dispose();
                this.priv_tt_Tooltip = null;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
