// Stand-in for Independentsoft.Office.Charts (not served): a DrawingML chart (c:chartSpace) with its plot area,
// bar and 3-D pie charts, series data caches, axes and legend. ToChartSpace builds the chart part's XML for the
// spreadsheet writer and for Word drawings.
using System.Collections.ObjectModel;

namespace Independentsoft.Office.Charts
{
    public class ChartSpace : IChartSource
    {
        public Word.Title Title { get; set; }

        public PlotArea PlotArea { get; set; }

        public Legend Legend { get; set; }

        public bool PlotVisibleOnly { get; set; }

        /// <summary>The embedded workbook with the chart's data (an .xlsx package).</summary>
        public byte[] ExternalData { get; set; }

        public string ExternalDataFileName { get; set; }

        DocumentFormat.OpenXml.Drawing.Charts.ChartSpace IChartSource.ToChartSpace()
        {
            return new DocumentFormat.OpenXml.Drawing.Charts.ChartSpace(ChartXml.Write(this));
        }
    }

    /// <summary>Manual layout of a plot area or legend; none is set, so the application lays it out (c:layout).</summary>
    public class Layout
    {
    }

    public class PlotArea
    {
        public Layout Layout { get; set; }

        /// <summary>The charts drawn in the plot area: BarChart, Word.Bar3DChart or Pie3DChart.</summary>
        public Collection<object> Charts { get; } = new Collection<object>();

        /// <summary>The axes: Word.ChartCategoryAxis and Word.ValueAxis.</summary>
        public Collection<object> Axes { get; } = new Collection<object>();
    }

    public enum LegendPosition
    {
        Right,
        Bottom
    }

    public class Legend
    {
        public LegendPosition Position { get; set; }

        public Layout Layout { get; set; }
    }

    public enum TickLabelPosition
    {
        NextTo
    }

    public enum LabelAlignment
    {
        Center
    }

    /// <summary>A 2-D bar chart (c:barChart).</summary>
    public class BarChart
    {
        public Word.BarDirection Direction { get; set; }

        public Word.BarGrouping Grouping { get; set; }

        public bool VaryColors { get; set; }

        public int FirstAxisID { get; set; }

        public int SecondAxisID { get; set; }

        public Collection<Word.BarChartSerie> Series { get; } = new Collection<Word.BarChartSerie>();
    }

    /// <summary>A 3-D pie chart (c:pie3DChart).</summary>
    public class Pie3DChart
    {
        public bool VaryColors { get; set; }

        public Collection<PieChartSerie> Series { get; } = new Collection<PieChartSerie>();
    }

    public class PieChartSerie
    {
        public int Index { get; set; }

        public int Order { get; set; }

        public SeriesText SeriesText { get; set; }

        public CategoryAxis CategoryAxis { get; set; }

        public Values Values { get; set; }
    }

    /// <summary>The series name (c:tx).</summary>
    public class SeriesText
    {
        public StringReference StringReference { get; set; }
    }

    /// <summary>The category labels of a series (c:cat).</summary>
    public class CategoryAxis
    {
        public StringReference StringReference { get; set; }
    }

    /// <summary>The values of a series (c:val).</summary>
    public class Values
    {
        public NumberReference NumberReference { get; set; }
    }

    public class StringReference
    {
        public StringCache StringCache { get; set; }
    }

    public class StringCache
    {
        public Collection<StringPoint> StringPoints { get; } = new Collection<StringPoint>();
    }

    public class StringPoint
    {
        public StringPoint(int index, string value)
        {
            Index = index;
            Value = value;
        }

        internal int Index { get; }

        internal string Value { get; }
    }

    public class NumberReference
    {
        public NumberCache NumberCache { get; set; }
    }

    public class NumberCache
    {
        public string Format { get; set; }

        public Collection<NumericPoint> NumericPoints { get; } = new Collection<NumericPoint>();
    }

    /// <summary>A value of a series; the value is written as given (invariant number text).</summary>
    public class NumericPoint
    {
        public NumericPoint(int index, string value)
        {
            Index = index;
            Value = value;
        }

        internal int Index { get; }

        internal string Value { get; }
    }

    /// <summary>Number format of an axis (c:numFmt).</summary>
    public class NumberFormat
    {
        public string Format { get; set; }

        public bool IsSourceLinked { get; set; }
    }
}
