// Stand-in for the MindFusion.Charting option enums (not served), written from 023's calls. 023 uses many
// spellings of each option; every spelling it uses is here, as an alias of the option it means. 0 means "not set".
using System;

namespace MindFusion.Charting
{
    /// <summary>What an axis labels; None hides the labels, every other kind shows them.</summary>
    public enum AxisLabelType
    {
        None = 1,
        Auto, Automatic = Auto, AutoScale = Auto, General = Auto, Normal = Auto,
        Value, Values = Value, AxisValue = Value, Numeric = Value, Numbers = Value, NumberWithUnits = Value,
        CustomNumber19 = Value, AxisCoordinates = Value, Fixed = Value, Delta = Value, VariableInterval = Value,
        Y = Value, Axis = Value, Segment = Value, Sparse = Value, DateTime = Value,
        Custom, Label = Custom, Labels = Custom, LabelList = Custom, YLabels = Custom, Data = Custom, Series = Custom,
        OuterLabels = Custom, Template = Custom, Text = Custom, Name = Custom, Strings = Custom, User = Custom
    }

    /// <summary>What the labels on bars and pie slices show; None shows none.</summary>
    public enum LabelType
    {
        None = 1,
        Value, Values = Value, Data = Value, ValueLabels = Value, AxisScale = Value, Point = Value, Fixed = Value,
        Percentage,
        Custom, User = Custom, CustomItemLabels = Custom, Text = Custom, CustomText = Custom, Series = Custom,
        Categories = Custom, Labels = Custom
    }

    /// <summary>How axis values are read; DateTime values are shown as dates.</summary>
    public enum DataFormat
    {
        Number = 1, Decimal = Number, Single = Number, Numeric_Double = Number, Numeric = Number, Integer = Number,
        General = Number, Linear = Number, Percentage = Number, SignedDecimal = Number, Float = Number, Sum = Number,
        Average = Number, MinMax = Number, NumericAuto = Number, Normal = Number, Automatic = Number, Values = Number,
        Double = Number, Auto = Number, Discrete = Number, Markers = Number, YearTick = Number,
        String, Text = String, Custom = String, Custom_Item_Labels = String, CategoryValues = String,
        DateTime
    }

    public enum DateTimeFormat
    {
        CustomFormat = 1, Custom = CustomFormat,
        HourMinute, HourAndMinute = HourMinute,
        YearMonth, MonthYear
    }

    /// <summary>3D kinds are drawn with a depth face of Depth3D.</summary>
    public enum BarType
    {
        Bar = 1, Rectangle = Bar, Column = Bar, Solid = Bar, GradientVertical = Bar, Patterned_Bars = Bar,
        ClusterWithOverlaps = Bar, NoLine = Bar, Pareto = Bar, SingleLine = Bar, Clustered_Bars = Bar, Seriated = Bar,
        Stick = Bar, Overlapped = Bar, Cluster = Bar, Double = Bar, PercentStacked = Bar, Stacked = Bar,
        LargeVertical = Bar,
        Bar3D, Bar3d = Bar3D, Column3D = Bar3D, Cylinder = Bar3D, Cylinder3D = Bar3D, Quader = Bar3D,
        Rectangle3D = Bar3D, Patterned_Bars_3D = Bar3D, Clustered_Bars_3D = Bar3D, Cube = Bar3D, HorizCone = Bar3D,
        ThinCone = Bar3D, _30LargeVerticalCylinder = Bar3D, Paraboloid = Bar3D
    }

    /// <summary>Stacked kinds put the series of one category on top of each other, the rest side by side.</summary>
    public enum BarSeriesLayout
    {
        Clustered = 1, Grouping = Clustered, Multiple = Clustered, Clustered_Mode = Clustered, Cluster = Clustered,
        ClusteredInRow = Clustered,
        Stacked, Total = Stacked, StackedInRow = Stacked, SideBySideStacked = Stacked,
        Overlap
    }

    public enum Position
    {
        Right = 1, Top, Bottom, Left, West = Left
    }

    /// <summary>The frame drawn around a legend or label.</summary>
    public enum Border
    {
        Rectangle = 1, Solid = Rectangle, Line = Rectangle, Flat = Rectangle, All = Rectangle, FlatBorder = Rectangle,
        Weighted = Rectangle, All_Borders = Rectangle, Standard = Rectangle, Raised = Rectangle, Panel = Rectangle,
        Rounded
    }

    public enum PieType
    {
        D2 = 1, Pie = D2, Standart = D2, Color2D = D2, Pie2D = D2, Convex = D2,
        Pie3D, D3 = Pie3D, ThreeD = Pie3D, Color3D = Pie3D, Cylinder = Pie3D,
        Donut, Doughnut = Donut, Ring = Donut
    }

    /// <summary>Horizontal kinds draw lines across at the value ticks, vertical kinds at the categories, both kinds both.</summary>
    public enum GridType
    {
        Horizontal = 1, ValueAxis = Horizontal, Dotted = Horizontal, Solid = Horizontal, ZeroFlip = Horizontal,
        OppositeGrid = Horizontal, DashDotDot = Horizontal,
        Vertical, VertScale = Vertical,
        Both, GridBoth = Both, VerticalHorizontal = Both, HorizontalAndVertical = Both, Rectangle_Grid = Both,
        RadarGrid = Both
    }

    public enum Alignment
    {
        Near = 1, Center, Far
    }

    /// <summary>Ascending/Descending order pie slices by value; CounterClockwise turns the pie the other way.</summary>
    public enum SortOrder
    {
        Unsorted = 1, Ascending, Descending, ValueLabelDescending = Descending, CounterClockwise
    }

    /// <summary>Points draws the markers, Lines straight lines, Spline curves, Pillar vertical bars.</summary>
    [Flags]
    public enum LineTypes
    {
        Points = 1, Scatter = Points,
        Lines = 2, StraightLines = Lines, StraightLines3D = Lines,
        Spline = 4, SmoothSpline = Spline, StraightSpline = Spline,
        Pillar = 8
    }

    public enum LabelOrientation
    {
        Horizontal = 1
    }

    // Types that 023 names only in `using` lines (an alias or a static import).
    public class Label { }

    public static class Legend { }
}

namespace MindFusion.Charting.WinForms
{
    /// <summary>Marker shapes of LineChart points (here, not in MindFusion.Charting, where 023 also means other Shape types).</summary>
    public enum Shape
    {
        Rectangle = 1, Square = Rectangle, Cuboid = Rectangle, Tetragon = Rectangle, Cylinder = Rectangle,
        Triangle1, Cone = Triangle1,
        Diamond,
        Plus, Star2 = Plus
    }

    /// <summary>The frame around the whole chart: none, a line, or a line with a drop shadow.</summary>
    public enum BorderType
    {
        None = 1, NoBorder = None, NoFrame = None,
        SingleLine, Simple = SingleLine, Etched = SingleLine, FramedSurface = SingleLine, Round = SingleLine,
        Filled = SingleLine, Area = SingleLine, Thin = SingleLine, FlatRectangle = SingleLine, Line = SingleLine,
        Double = SingleLine, Double3D = SingleLine, Frame3D = SingleLine, Flat = SingleLine, Primary = SingleLine,
        FlatRect = SingleLine, FrameOnly = SingleLine, Inset = SingleLine, Solid3D = SingleLine, Compact = SingleLine,
        RoundExterior = SingleLine,
        DropShadow, Shadow = DropShadow
    }

    /// <summary>Accepted; the chart is always drawn to fill the rectangle it is drawn to.</summary>
    public enum ResizeType
    {
        RunTime = 1, ScaleUp = RunTime, AutoSize = RunTime, AutoSizeChart = RunTime, AutoSizeAll = RunTime,
        AdjustDiagramAndText = RunTime, DockBoth = RunTime, Fill = RunTime, NoResize = RunTime, KeepOriginal = RunTime,
        AdjustAxes = RunTime, Stretch = RunTime, ShrinkToFit = RunTime, AdjustFontSize = RunTime, Anchoring = RunTime,
        ResizeBoth = RunTime, AutoFit = RunTime, ExcludeLegend = RunTime, ResizeChart = RunTime, Scale = RunTime,
        AlwaysFill = RunTime, KeepWidthHeightRatio = RunTime, ExpandChart = RunTime, Both = RunTime, Width = RunTime,
        MaintainRatios = RunTime, None = RunTime, StayInCenter = RunTime, AdjustAxesAndText = RunTime,
        Proportional = RunTime, HorizontalVertical = RunTime, Size = RunTime, KeepTitle = RunTime,
        DynamicResize = RunTime, AccordingToWindow = RunTime
    }

    // Named only in a `using` alias in 023.
    public class TextRange { }
}

// Namespaces that 023 only names in `using` lines: each holds one internal marker so that the line compiles.
namespace MindFusion.Charting.Axes { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.CustomMarkers { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Data { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Diagramming { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Drawing { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Export { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Gdi { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Generator { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.LabelPresenters { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Labeling { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Labels { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Layers { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Primitives { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Simple { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Themes { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.VisualStyles { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.Volatile { internal static class NamespaceMarker { } }
namespace MindFusion.Charting.WinForms.Samples { internal static class NamespaceMarker { } }
