// Stand-in for the chart control C1.Win.C1Chart (a commercial renderer that no registry here serves):
// the chart's parts (area, axes, groups, series, labels, legend, interaction) with only the members the
// program's files use. Drawing and hit-tests are in Chart.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
    public delegate void TransformEventHandler(object sender, TransformEventArgs e);

    public delegate void ShowTooltipEventHandler(object sender, ShowTooltipEventArgs e);

    /// <summary>
    /// Empty in this stub, so handlers can neither read nor change anything through it, unlike
    /// C1Chart, whose transform arguments carry the new axis limits and a Cancel flag.
    /// </summary>
    public class TransformEventArgs : EventArgs
    {
    }

    public class ShowTooltipEventArgs : EventArgs
    {
        public ShowTooltipEventArgs(string param_str_Text)
        {
            this.TooltipText = param_str_Text;
        }

        public string TooltipText { get; set; }
    }

    #region Area and axes

    /// <summary>The chart area: the three axes and the plot area.</summary>
    public class Area
    {
        internal Area(C1Chart param_Chart)
        {
            this.AxisX = new Axis(param_Chart, 0);
            this.AxisY = new Axis(param_Chart, 1);
            this.AxisY2 = new Axis(param_Chart, 2);
            this.PlotArea = new PlotArea(param_Chart);
        }

        public Axis AxisX { get; private set; }

        public Axis AxisY { get; private set; }

        public Axis AxisY2 { get; private set; }

        public PlotArea PlotArea { get; private set; }
    }

    public class ChartArea : Area
    {
        internal ChartArea(C1Chart param_Chart) : base(param_Chart)
        {
        }
    }

    public class PlotArea
    {
        private readonly C1Chart priv_Chart;

        internal PlotArea(C1Chart param_Chart)
        {
            this.priv_Chart = param_Chart;
            this.AlarmZones = new AlarmZonesCollection();
            this.BackColor = Color.White;
        }

        public AlarmZonesCollection AlarmZones { get; private set; }

        public Color BackColor { get; set; }

        /// <summary>Size of the plot rectangle at the chart's present size.</summary>
        public Size Size
        {
            get { return (this.priv_Chart.GetLayout().Plot.Size); }
        }
    }

    /// <summary>
    /// An axis. Its full range is set by SetMinMax or the scrollbar's Min/Max, or comes from the data
    /// while AutoMin/AutoMax are on; Min and Max give the visible part of it (ScrollBar.Scale below 1 = zoomed).
    /// </summary>
    public class Axis
    {
        private readonly C1Chart priv_Chart;
        private readonly int priv_i32_Kind;
        internal double priv_dbl_Min = 0;
        internal double priv_dbl_Max = 1;

        internal Axis(C1Chart param_Chart, int param_i32_Kind)
        {
            this.priv_Chart = param_Chart;
            this.priv_i32_Kind = param_i32_Kind;
            this.Text = "";
            this.AnnoFormatString = "";
            this.AutoMin = true;
            this.AutoMax = true;
            this.Visible = (param_i32_Kind != 2);
            this.ForeColor = Color.Black;
            this.GridMajor = new ChartGridStyle();
            this.ScrollBar = new AxisScrollBar(this);
            this.ValueLabels = new ValueLabelsCollection();
        }

        public string Text { get; set; }

        public bool AutoMin { get; set; }

        public bool AutoMax { get; set; }

        public bool AutoMajor { get; set; }

        public bool AutoMinor { get; set; }

        public double UnitMajor { get; set; }

        public double UnitMinor { get; set; }

        public FormatEnum AnnoFormat { get; set; }

        public string AnnoFormatString { get; set; }

        public AnnotationMethodEnum AnnoMethod { get; set; }

        public int AnnotationRotation { get; set; }

        public TickMarksEnum TickMajor { get; set; }

        public TickMarksEnum TickMinor { get; set; }

        public TickLabelsEnum TickLabels { get; set; }

        public bool Visible { get; set; }

        public Color ForeColor { get; set; }

        public bool OnTop { get; set; }

        public ChartGridStyle GridMajor { get; private set; }

        public AxisScrollBar ScrollBar { get; private set; }

        public ValueLabelsCollection ValueLabels { get; private set; }

        public double Min
        {
            get
            {
                double dbl_Min, dbl_Max;
                this.GetVisibleRange(out dbl_Min, out dbl_Max);
                return (dbl_Min);
            }
        }

        public double Max
        {
            get
            {
                double dbl_Min, dbl_Max;
                this.GetVisibleRange(out dbl_Min, out dbl_Max);
                return (dbl_Max);
            }
        }

        /// <summary>Sets the full range (numbers or DateTime) and switches the automatic range off.</summary>
        public void SetMinMax(object param_o_Min, object param_o_Max)
        {
            this.priv_dbl_Min = ChartDataArray.ToDouble(param_o_Min);
            this.priv_dbl_Max = ChartDataArray.ToDouble(param_o_Max);
            this.AutoMin = false;
            this.AutoMax = false;
        }

        internal bool IsDateTime
        {
            get { return (this.AnnoFormat != FormatEnum.General); }
        }

        internal void GetFullRange(out double out_dbl_Min, out double out_dbl_Max)
        {
            out_dbl_Min = this.priv_dbl_Min;
            out_dbl_Max = this.priv_dbl_Max;
            if (this.AutoMin || this.AutoMax)
            {
                double dbl_DataMin, dbl_DataMax;
                if (this.priv_Chart.GetDataRange(this.priv_i32_Kind, out dbl_DataMin, out dbl_DataMax))
                {
                    if (this.AutoMin)
                    {
                        out_dbl_Min = dbl_DataMin;
                    }
                    if (this.AutoMax)
                    {
                        out_dbl_Max = dbl_DataMax;
                    }
                }
            }
        }

        internal void GetVisibleRange(out double out_dbl_Min, out double out_dbl_Max)
        {
            this.GetFullRange(out out_dbl_Min, out out_dbl_Max);
            double dbl_Full = out_dbl_Max - out_dbl_Min;
            if ((this.ScrollBar.Scale >= 1) || !(dbl_Full > 0))
            {
                return;
            }
            double dbl_Span = dbl_Full * this.ScrollBar.Scale;
            double dbl_Start = out_dbl_Min + (this.ScrollBar.Position * dbl_Full) - (dbl_Span / 2);
            dbl_Start = Math.Max(out_dbl_Min, Math.Min(dbl_Start, out_dbl_Max - dbl_Span));
            out_dbl_Min = dbl_Start;
            out_dbl_Max = dbl_Start + dbl_Span;
        }

        internal string FormatValue(double param_dbl_Value)
        {
            if (this.IsDateTime)
            {
                string str_Format = (this.AnnoFormatString == "") ? "HH:mm:ss" : this.AnnoFormatString;
                return (ValueLabel.FromOADate(param_dbl_Value).ToString(str_Format));
            }
            return (Math.Round(param_dbl_Value, 6).ToString(CultureInfo.CurrentCulture));
        }
    }

    public class ChartGridStyle
    {
        public ChartGridStyle()
        {
            this.Color = Color.LightGray;
        }

        public bool Visible { get; set; }

        public Color Color { get; set; }

        public LinePatternEnum Pattern { get; set; }
    }

    /// <summary>Scrollbar of an axis: Min/Max set the axis' full range, Scale the visible fraction of it.</summary>
    public class AxisScrollBar
    {
        private readonly Axis priv_Axis;
        private double priv_dbl_Scale = 1;

        internal AxisScrollBar(Axis param_Axis)
        {
            this.priv_Axis = param_Axis;
            this.Position = 0.5;
        }

        /// <summary>Centre of the visible part, as a fraction of the full range.</summary>
        internal double Position { get; set; }

        public double Scale
        {
            get { return (this.priv_dbl_Scale); }
            set { this.priv_dbl_Scale = Math.Max(0.01, Math.Min(1, value)); }
        }

        public double Min
        {
            get { return (this.priv_Axis.priv_dbl_Min); }
            set { this.priv_Axis.priv_dbl_Min = value; }
        }

        public double Max
        {
            get { return (this.priv_Axis.priv_dbl_Max); }
            set { this.priv_Axis.priv_dbl_Max = value; }
        }

        public bool Visible { get; set; }

        public ScrollBarAppearanceEnum Appearance { get; set; }

        public StringAlignment Alignment { get; set; }

        /// <summary>Shows the part from param_dbl_From to param_dbl_To of the full range.</summary>
        internal void ZoomTo(double param_dbl_From, double param_dbl_To)
        {
            double dbl_Min, dbl_Max;
            this.priv_Axis.GetFullRange(out dbl_Min, out dbl_Max);
            double dbl_Full = dbl_Max - dbl_Min;
            if ((dbl_Full > 0) && (param_dbl_To > param_dbl_From))
            {
                this.Scale = (param_dbl_To - param_dbl_From) / dbl_Full;
                this.Position = (((param_dbl_From + param_dbl_To) / 2) - dbl_Min) / dbl_Full;
            }
        }
    }

    public class ValueLabel
    {
        public ValueLabel()
        {
            this.Text = "";
            this.Color = Color.Black;
            this.BackColor = Color.Transparent;
            this.MarkerSize = 5;
        }

        public ValueLabelAppearanceEnum Appearance { get; set; }

        public bool GridLine { get; set; }

        public bool Moveable { get; set; }

        public int MarkerSize { get; set; }

        public Color Color { get; set; }

        public Color BackColor { get; set; }

        public double NumericValue { get; set; }

        public DateTime DateTimeValue
        {
            get { return (FromOADate(this.NumericValue)); }
            set { this.NumericValue = value.ToOADate(); }
        }

        public string Text { get; set; }

        internal static DateTime FromOADate(double param_dbl_Value)
        {
            if (double.IsNaN(param_dbl_Value) || (param_dbl_Value < -657434) || (param_dbl_Value > 2958465))
            {
                return (DateTime.MinValue);
            }
            return (DateTime.FromOADate(param_dbl_Value));
        }
    }

    public class ValueLabelsCollection : IEnumerable
    {
        private readonly List<ValueLabel> priv_lst_Labels = new List<ValueLabel>();

        public int Count
        {
            get { return (this.priv_lst_Labels.Count); }
        }

        public ValueLabel this[int param_i32_Index]
        {
            get { return (this.priv_lst_Labels[param_i32_Index]); }
        }

        public ValueLabel AddNewLabel()
        {
            ValueLabel vl = new ValueLabel();
            this.priv_lst_Labels.Add(vl);
            return (vl);
        }

        public void Add(ValueLabel param_Label)
        {
            this.priv_lst_Labels.Add(param_Label);
        }

        public void Clear()
        {
            this.priv_lst_Labels.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return (this.priv_lst_Labels.GetEnumerator());
        }
    }

    public class AlarmZone
    {
        public AlarmZone()
        {
            this.Name = "";
            this.Visible = true;
        }

        public Color BackColor { get; set; }

        public AlarmZoneShapeEnum Shape { get; set; }

        public string Name { get; set; }

        public double UpperExtent { get; set; }

        public double LowerExtent { get; set; }

        public double NearExtent { get; set; }

        public double FarExtent { get; set; }

        public bool Visible { get; set; }
    }

    public class AlarmZonesCollection : IEnumerable
    {
        private readonly List<AlarmZone> priv_lst_Zones = new List<AlarmZone>();

        public int Count
        {
            get { return (this.priv_lst_Zones.Count); }
        }

        /// <summary>The zone of that name, or null.</summary>
        public AlarmZone this[string param_str_Name]
        {
            get { return (this.priv_lst_Zones.Find(z => z.Name == param_str_Name)); }
        }

        public AlarmZone AddNewZone()
        {
            AlarmZone az = new AlarmZone();
            this.priv_lst_Zones.Add(az);
            return (az);
        }

        public void Clear()
        {
            this.priv_lst_Zones.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return (this.priv_lst_Zones.GetEnumerator());
        }
    }

    #endregion

    #region Groups and data

    /// <summary>The two chart groups: group 0 is drawn on AxisY, group 1 on AxisY2.</summary>
    public class ChartGroups
    {
        private readonly ChartGroup[] priv_arr_Groups;

        internal ChartGroups(C1Chart param_Chart)
        {
            this.priv_arr_Groups = new ChartGroup[] { new ChartGroup(param_Chart, 0), new ChartGroup(param_Chart, 1) };
        }

        public ChartGroup this[int param_i32_Index]
        {
            get { return (this.priv_arr_Groups[param_i32_Index]); }
        }

        public int Count
        {
            get { return (this.priv_arr_Groups.Length); }
        }

        public ChartGroup Group0
        {
            get { return (this.priv_arr_Groups[0]); }
        }

        public IEnumerable<ChartGroup> ChartGroupsCollection
        {
            get { return (this.priv_arr_Groups); }
        }
    }

    public class ChartGroup
    {
        private readonly C1Chart priv_Chart;

        internal ChartGroup(C1Chart param_Chart, int param_i32_Index)
        {
            this.priv_Chart = param_Chart;
            this.Index = param_i32_Index;
            this.ChartData = new ChartData(this);
        }

        internal C1Chart Chart
        {
            get { return (this.priv_Chart); }
        }

        internal int Index { get; private set; }

        public ChartData ChartData { get; private set; }

        public Chart2DTypeEnum ChartType { get; set; }

        public bool Stacked { get; set; }

        public bool ShowOutline { get; set; }

        /// <summary>Data coordinates of a client point; true when the point lies in the plot area.</summary>
        public bool CoordToDataCoord(int param_i32_X, int param_i32_Y, ref double ref_dbl_X, ref double ref_dbl_Y)
        {
            ChartLayout layout = this.priv_Chart.GetLayout();
            layout.ToData(param_i32_X, param_i32_Y, this.Index == 1, out ref_dbl_X, out ref_dbl_Y);
            return (layout.Plot.Contains(param_i32_X, param_i32_Y));
        }

        public bool CoordToDataCoord(int param_i32_X, int param_i32_Y, ref float ref_sng_X, ref float ref_sng_Y)
        {
            double dbl_X = 0, dbl_Y = 0;
            bool b_Inside = this.CoordToDataCoord(param_i32_X, param_i32_Y, ref dbl_X, ref dbl_Y);
            ref_sng_X = (float)dbl_X;
            ref_sng_Y = (float)dbl_Y;
            return (b_Inside);
        }

        /// <summary>
        /// The point of this group nearest to a client point (Nearest: straight distance, Ignored: distance along
        /// X only), with its distance in pixels. False when the group has no drawable point.
        /// </summary>
        public bool CoordToDataIndex(int param_i32_X, int param_i32_Y, CoordinateFocusEnum param_Focus, ref int ref_i32_Series, ref int ref_i32_Point, ref int ref_i32_Distance)
        {
            ChartLayout layout = this.priv_Chart.GetLayout();
            double dbl_Best = double.MaxValue;
            ref_i32_Series = -1;
            ref_i32_Point = -1;
            for (int s = 0; s < this.ChartData.SeriesList.Count; s++)
            {
                ChartDataSeries cds = this.ChartData.SeriesList[s];
                for (int p = 0; p < cds.Length; p++)
                {
                    PointF pnt;
                    if (layout.TryGetPixel(cds, p, out pnt))
                    {
                        double dbl_Dx = pnt.X - param_i32_X;
                        double dbl_Dy = (param_Focus == CoordinateFocusEnum.Nearest) ? pnt.Y - param_i32_Y : 0;
                        double dbl_Distance = Math.Sqrt((dbl_Dx * dbl_Dx) + (dbl_Dy * dbl_Dy));
                        if (dbl_Distance < dbl_Best)
                        {
                            dbl_Best = dbl_Distance;
                            ref_i32_Series = s;
                            ref_i32_Point = p;
                        }
                    }
                }
            }
            if (ref_i32_Series < 0)
            {
                return (false);
            }
            ref_i32_Distance = (int)Math.Min(int.MaxValue, Math.Round(dbl_Best));
            return (true);
        }

        /// <summary>The point of this group that lies under a client point (within 6 pixels).</summary>
        public bool CoordToSeriesIndex(int param_i32_X, int param_i32_Y, PlotElementEnum param_Element, ref int ref_i32_Series, ref int ref_i32_Point)
        {
            int i32_Series = 0, i32_Point = 0, i32_Distance = 0;
            if (this.CoordToDataIndex(param_i32_X, param_i32_Y, CoordinateFocusEnum.Nearest, ref i32_Series, ref i32_Point, ref i32_Distance) && (i32_Distance <= 6))
            {
                ref_i32_Series = i32_Series;
                ref_i32_Point = i32_Point;
                return (true);
            }
            return (false);
        }

        /// <summary>Client coordinates of a data point.</summary>
        public void DataIndexToCoord(int param_i32_Series, int param_i32_Point, ref int ref_i32_X, ref int ref_i32_Y)
        {
            ChartDataSeries cds = this.ChartData.SeriesList[param_i32_Series];
            PointF pnt = this.priv_Chart.GetLayout().ToPixel(cds.X.GetDouble(param_i32_Point), cds.Y.GetDouble(param_i32_Point), this.Index == 1);
            ref_i32_X = (int)Math.Round(pnt.X);
            ref_i32_Y = (int)Math.Round(pnt.Y);
        }
    }

    public class ChartData
    {
        internal ChartData(ChartGroup param_Group)
        {
            this.Group = param_Group;
            this.SeriesList = new ChartDataSeriesCollection(this);
            this.Hole = double.NaN;
        }

        internal ChartGroup Group { get; private set; }

        internal double Hole { get; private set; }

        public ChartDataSeriesCollection SeriesList { get; private set; }

        public ChartDataSeries this[int param_i32_Index]
        {
            get { return (this.SeriesList[param_i32_Index]); }
        }

        /// <summary>Y values equal to this value are not drawn: the line has a gap there.</summary>
        public void SetHole(double param_dbl_Hole)
        {
            this.Hole = param_dbl_Hole;
        }
    }

    public class ChartDataSeriesCollection : IEnumerable
    {
        private static readonly Color[] priv_arr_Colors = { Color.DarkBlue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple, Color.Teal, Color.Brown, Color.Magenta };
        private readonly ChartData priv_Data;
        private readonly List<ChartDataSeries> priv_lst_Series = new List<ChartDataSeries>();

        internal ChartDataSeriesCollection(ChartData param_Data)
        {
            this.priv_Data = param_Data;
        }

        public int Count
        {
            get { return (this.priv_lst_Series.Count); }
        }

        public ChartDataSeries this[int param_i32_Index]
        {
            get { return (this.priv_lst_Series[param_i32_Index]); }
        }

        /// <summary>Adds a series drawn in the next colour of the chart's palette.</summary>
        public ChartDataSeries AddNewSeries()
        {
            ChartDataSeries cds = new ChartDataSeries();
            cds.Group = this.priv_Data.Group;
            Color col = priv_arr_Colors[(this.priv_Data.Group.Chart.SeriesCount) % priv_arr_Colors.Length];
            cds.LineStyle.Color = col;
            cds.SymbolStyle.Color = col;
            this.priv_lst_Series.Add(cds);
            return (cds);
        }

        public void Clear()
        {
            this.priv_lst_Series.Clear();
        }

        public void RemoveAll()
        {
            this.priv_lst_Series.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return (this.priv_lst_Series.GetEnumerator());
        }
    }

    public class ChartDataSeries
    {
        public ChartDataSeries()
        {
            this.Label = "";
            this.TooltipText = "";
            this.TooltipTextLegend = "";
            this.X = new ChartDataArray(this);
            this.Y = new ChartDataArray(this);
            this.PointData = new PointDataArray(this);
            this.LineStyle = new ChartLineStyle();
            this.SymbolStyle = new ChartSymbolStyle();
        }

        public string Label { get; set; }

        public object Tag { get; set; }

        public ChartDataArray X { get; private set; }

        public ChartDataArray Y { get; private set; }

        public PointDataArray PointData { get; private set; }

        public PlotFilterMethodEnum PlotFilterMethod { get; set; }

        public int PlotFilter { get; set; }

        public ChartLineStyle LineStyle { get; private set; }

        public ChartSymbolStyle SymbolStyle { get; private set; }

        public string TooltipText { get; set; }

        public string TooltipTextLegend { get; set; }

        public ChartGroup Group { get; internal set; }

        /// <summary>Number of points (X and Y pairs).</summary>
        public int Length
        {
            get { return (Math.Min(this.X.Length, this.Y.Length)); }
        }

        public double MinX
        {
            get { return (this.Extent(true, true)); }
        }

        public double MaxX
        {
            get { return (this.Extent(true, false)); }
        }

        public double MinY
        {
            get { return (this.Extent(false, true)); }
        }

        public double MaxY
        {
            get { return (this.Extent(false, false)); }
        }

        internal bool IsDrawable(int param_i32_Index)
        {
            double dbl_X = this.X.GetDouble(param_i32_Index);
            double dbl_Y = this.Y.GetDouble(param_i32_Index);
            double dbl_Hole = (this.Group == null) ? double.NaN : this.Group.ChartData.Hole;
            return (!double.IsNaN(dbl_X) && !double.IsNaN(dbl_Y) && (dbl_Y != dbl_Hole));
        }

        /// <summary>Smallest or largest X (DateTime as OADate) or Y of the drawable points; 0 without any.</summary>
        private double Extent(bool param_b_X, bool param_b_Min)
        {
            double dbl_Result = double.NaN;
            for (int i = 0; i < this.Length; i++)
            {
                if (this.IsDrawable(i))
                {
                    double dbl_Value = param_b_X ? this.X.GetDouble(i) : this.Y.GetDouble(i);
                    if (double.IsNaN(dbl_Result) || (param_b_Min ? dbl_Value < dbl_Result : dbl_Value > dbl_Result))
                    {
                        dbl_Result = dbl_Value;
                    }
                }
            }
            return (double.IsNaN(dbl_Result) ? 0 : dbl_Result);
        }
    }

    /// <summary>
    /// The X or Y values of a series: added one by one, or taken from a column of the chart's DataSource
    /// (DataField "Table.Column") as soon as the field is set.
    /// </summary>
    public class ChartDataArray
    {
        private readonly ChartDataSeries priv_Series;
        private List<object> priv_lst_Values = new List<object>();
        private string priv_str_DataField = "";

        internal ChartDataArray(ChartDataSeries param_Series)
        {
            this.priv_Series = param_Series;
        }

        public object this[int param_i32_Index]
        {
            get { return (this.priv_lst_Values[param_i32_Index]); }
        }

        public int Length
        {
            get { return (this.priv_lst_Values.Count); }
        }

        public void Add(object param_o_Value)
        {
            this.priv_lst_Values.Add(param_o_Value);
        }

        public string DataField
        {
            get { return (this.priv_str_DataField); }
            set
            {
                this.priv_str_DataField = value ?? "";
                this.Bind();
            }
        }

        internal void RemoveAt(int param_i32_Index)
        {
            if (param_i32_Index < this.priv_lst_Values.Count)
            {
                this.priv_lst_Values.RemoveAt(param_i32_Index);
            }
        }

        internal void Clear()
        {
            this.priv_lst_Values.Clear();
        }

        internal double GetDouble(int param_i32_Index)
        {
            return (ToDouble(this.priv_lst_Values[param_i32_Index]));
        }

        /// <summary>Reads the bound column from the chart's DataSource (a DataSet or DataTable).</summary>
        internal void Bind()
        {
            object o_Source = ((this.priv_Series.Group == null) ? null : this.priv_Series.Group.Chart.DataSource);
            if ((this.priv_str_DataField == "") || (o_Source == null))
            {
                return;
            }
            string str_Table = "";
            string str_Column = this.priv_str_DataField;
            int i32_Dot = str_Column.LastIndexOf('.');
            if (i32_Dot >= 0)
            {
                str_Table = str_Column.Substring(0, i32_Dot);
                str_Column = str_Column.Substring(i32_Dot + 1);
            }
            DataTable dt = o_Source as DataTable;
            DataSet dsSource = o_Source as DataSet;
            if (dsSource != null)
            {
                dt = (str_Table != "" && dsSource.Tables.Contains(str_Table)) ? dsSource.Tables[str_Table] : (dsSource.Tables.Count > 0 ? dsSource.Tables[0] : null);
            }
            if ((dt == null) || !dt.Columns.Contains(str_Column))
            {
                return;
            }
            List<object> lst_Values = new List<object>(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows)
            {
                lst_Values.Add(dr[str_Column]);
            }
            this.priv_lst_Values = lst_Values;
        }

        /// <summary>A value as double: DateTime as OADate, a missing or unreadable value as NaN.</summary>
        internal static double ToDouble(object param_o_Value)
        {
            if (param_o_Value is DateTime)
            {
                return (((DateTime)param_o_Value).ToOADate());
            }
            if ((param_o_Value == null) || (param_o_Value is DBNull))
            {
                return (double.NaN);
            }
            try
            {
                return (Convert.ToDouble(param_o_Value, CultureInfo.InvariantCulture));
            }
            catch (Exception)
            {
                return (double.NaN);
            }
        }
    }

    /// <summary>The points of a series as (X, Y) pairs.</summary>
    public class PointDataArray
    {
        private readonly ChartDataSeries priv_Series;

        internal PointDataArray(ChartDataSeries param_Series)
        {
            this.priv_Series = param_Series;
        }

        public int Length
        {
            get { return (this.priv_Series.Length); }
        }

        public object this[int param_i32_Index]
        {
            get
            {
                if (param_i32_Index >= this.Length)
                {
                    throw new IndexOutOfRangeException();
                }
                return (new PointF((float)this.priv_Series.X.GetDouble(param_i32_Index), (float)this.priv_Series.Y.GetDouble(param_i32_Index)));
            }
        }

        public void RemoveAt(int param_i32_Index)
        {
            this.priv_Series.X.RemoveAt(param_i32_Index);
            this.priv_Series.Y.RemoveAt(param_i32_Index);
        }

        public void Clear()
        {
            this.priv_Series.X.Clear();
            this.priv_Series.Y.Clear();
        }
    }

    public class ChartLineStyle
    {
        public ChartLineStyle()
        {
            this.Thickness = 1;
            this.Color = Color.DarkBlue;
        }

        public LinePatternEnum Pattern { get; set; }

        public int Thickness { get; set; }

        public Color Color { get; set; }
    }

    public class ChartSymbolStyle
    {
        public SymbolShapeEnum Shape { get; set; }

        public Color Color { get; set; }
    }

    #endregion

    #region Labels

    public class ChartLabels
    {
        internal ChartLabels(C1Chart param_Chart)
        {
            this.DefaultLabelStyle = new Style();
            this.LabelsCollection = new LabelsCollection(param_Chart);
        }

        public Style DefaultLabelStyle { get; private set; }

        public LabelsCollection LabelsCollection { get; private set; }

        public Label this[int param_i32_Index]
        {
            get { return (this.LabelsCollection[param_i32_Index]); }
        }

        /// <summary>The index of the label drawn at a client point; false (index -1) when there is none.</summary>
        public bool LabelFromCoord(int param_i32_X, int param_i32_Y, ref int ref_i32_Index)
        {
            for (int i = this.LabelsCollection.Count - 1; i >= 0; i--)
            {
                Label lbl = this.LabelsCollection[i];
                if (lbl.Visible && new Rectangle(lbl.Location, lbl.Size).Contains(param_i32_X, param_i32_Y))
                {
                    ref_i32_Index = i;
                    return (true);
                }
            }
            ref_i32_Index = -1;
            return (false);
        }
    }

    public class LabelsCollection : IEnumerable
    {
        private readonly C1Chart priv_Chart;
        private readonly List<Label> priv_lst_Labels = new List<Label>();

        internal LabelsCollection(C1Chart param_Chart)
        {
            this.priv_Chart = param_Chart;
        }

        public int Count
        {
            get { return (this.priv_lst_Labels.Count); }
        }

        public Label this[int param_i32_Index]
        {
            get { return (this.priv_lst_Labels[param_i32_Index]); }
        }

        public Label AddNewLabel()
        {
            Label lbl = new Label(this.priv_Chart);
            this.priv_lst_Labels.Add(lbl);
            return (lbl);
        }

        public void Remove(Label param_Label)
        {
            this.priv_lst_Labels.Remove(param_Label);
        }

        public void Clear()
        {
            this.priv_lst_Labels.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return (this.priv_lst_Labels.GetEnumerator());
        }
    }

    /// <summary>A text box attached to a data point (group, series, point index), drawn Offset pixels above it.</summary>
    public class Label
    {
        private readonly C1Chart priv_Chart;

        internal Label(C1Chart param_Chart)
        {
            this.priv_Chart = param_Chart;
            this.AttachMethodData = new AttachMethodData();
            this.Text = "";
            this.Visible = true;
            this.Offset = 10;
        }

        public AttachMethodEnum AttachMethod { get; set; }

        public AttachMethodData AttachMethodData { get; private set; }

        public bool Connected { get; set; }

        public string Text { get; set; }

        public bool Visible { get; set; }

        public LabelCompassEnum Compass { get; set; }

        public int Offset { get; set; }

        public Point Location
        {
            get { return (this.priv_Chart.GetLabelBounds(this).Location); }
        }

        public Size Size
        {
            get { return (this.priv_Chart.GetLabelBounds(this).Size); }
        }
    }

    public class AttachMethodData
    {
        public int GroupIndex { get; set; }

        public int SeriesIndex { get; set; }

        public int PointIndex { get; set; }
    }

    public class Style
    {
        public Style()
        {
            this.BackColor = Color.White;
            this.Border = new Border();
        }

        public Font Font { get; set; }

        public Color BackColor { get; set; }

        public Border Border { get; private set; }
    }

    public class Border
    {
        public Border()
        {
            this.Color = Color.Black;
        }

        public Color Color { get; set; }

        public BorderStyleEnum BorderStyle { get; set; }
    }

    #endregion

    #region Legend, header, interaction, tooltip

    public class Legend
    {
        public Legend()
        {
            this.Text = "";
            this.Compass = CompassEnum.South;
        }

        public bool Visible { get; set; }

        public LegendOrientationEnum Orientation { get; set; }

        public CompassEnum Compass { get; set; }

        public string Text { get; set; }
    }

    public class Title
    {
        public Title()
        {
            this.Text = "";
        }

        public string Text { get; set; }

        public bool Visible { get; set; }
    }

    /// <summary>Mouse interaction: while Enabled, dragging with the "Zoom" action's button zooms its axes.</summary>
    public class Interaction
    {
        public Interaction()
        {
            this.Actions = new InteractionActions();
        }

        public bool Enabled { get; set; }

        public InteractionActions Actions { get; private set; }
    }

    public class InteractionActions
    {
        private readonly Dictionary<string, InteractionAction> priv_dic_Actions = new Dictionary<string, InteractionAction>();

        public InteractionActions()
        {
            foreach (string str_Name in new string[] { "Zoom", "Translate", "Scale", "Rotate" })
            {
                this.priv_dic_Actions[str_Name] = new InteractionAction();
            }
            this.priv_dic_Actions["Zoom"].MouseButton = MouseButtons.Left;
            this.priv_dic_Actions["Zoom"].Axis = AxisFlagEnum.AxisX | AxisFlagEnum.AxisY | AxisFlagEnum.AxisY2;
        }

        public InteractionAction this[string param_str_Name]
        {
            get { return (this.priv_dic_Actions[param_str_Name]); }
        }
    }

    public class InteractionAction
    {
        public MouseButtons MouseButton { get; set; }

        public Keys Modifier { get; set; }

        public AxisFlagEnum Axis { get; set; }
    }

    public class ChartToolTip
    {
        public SelectActionEnum SelectAction { get; set; }

        /// <summary>The kind of element under the mouse when the last tooltip was asked for.</summary>
        public PlotElementEnum PlotElement { get; internal set; }
    }

    #endregion
}
