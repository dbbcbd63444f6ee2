// Stand-in for the chart control C1.Win.C1Chart (a commercial renderer that no registry here serves):
// the enumerations the program's files use, with the values they name.
namespace C1.Win.C1Chart
{
    using System;

    public enum AlarmZoneShapeEnum { Rectangle }

    public enum AnnotationMethodEnum { Mixed, ValueLabels }

    public enum AttachMethodEnum { DataIndex }

    [Flags]
    public enum AxisFlagEnum { AxisX = 1, AxisY = 2, AxisY2 = 4 }

    public enum BorderStyleEnum { Long_Dash }

    public enum Chart2DTypeEnum { XYPlot }

    public enum ChartRegionEnum { None, Labels }

    public enum CompassEnum { North, South }

    public enum CoordinateFocusEnum { Ignored, Nearest }

    /// <summary>General formats numbers; every other value formats the axis values as date and time.</summary>
    public enum FormatEnum { General = 0, DateTime = 1, MilliSeconds = 2 }

    public enum LabelCompassEnum { North }

    public enum LegendOrientationEnum { Auto, Horizontal }

    public enum LinePatternEnum { Solid, Dash, Long_Dash }

    public enum PlotElementEnum { None, Points }

    public enum PlotFilterMethodEnum { MaxMin }

    public enum PrintScaleEnum { PageImage }

    public enum ScrollBarAppearanceEnum { Thin }

    public enum SelectActionEnum { MouseMove }

    public enum SymbolShapeEnum { None, Circle }

    public enum TickLabelsEnum { NextToAxis }

    public enum TickMarksEnum { Outside, Inside }

    public enum ValueLabelAppearanceEnum { Normal, MinimalHidden }
}
