// Stand-in for Independentsoft.Office.Word (not served): the bar chart, its series, title and axes, and the slide
// text body and notes slide that the callers take from this namespace. They hold what the code sets; the chart
// and presentation writers of this stand-in (Charts/, Drawing/, Presentation/) read them.
using System.Collections.ObjectModel;
using Independentsoft.Office.Charts;

namespace Independentsoft.Office.Word
{
    public class ChartText
    {
        public StringReference StringReference { get; set; }
    }

    public class Title
    {
        public ChartText ChartText { get; set; }
    }

    public class BarChartSerie
    {
        public int Index { get; set; }
        public int Order { get; set; }
        public SeriesText SeriesText { get; set; }
        public CategoryAxis CategoryAxis { get; set; }
        public Values Values { get; set; }
    }

    public class BarChartSerieCollection : Collection<BarChartSerie>
    {
    }

    public class Bar3DChart
    {
        public BarDirection Direction { get; set; }
        public BarGrouping Grouping { get; set; }
        public int FirstAxisID { get; set; }
        public int SecondAxisID { get; set; }
        public BarChartSerieCollection Series { get; } = new BarChartSerieCollection();
    }

    public class ChartCategoryAxis
    {
        public int ID { get; set; }
        public int CrossingAxisID { get; set; }
        public Scaling Scaling { get; set; }
        public AxisPosition Position { get; set; }
        public Crosses Crosses { get; set; }
        public bool Auto { get; set; }
        public LabelAlignment LabelAlignment { get; set; }
        public int LabelOffset { get; set; }
        public TickLabelPosition TickLabelPosition { get; set; }
    }

    public class ValueAxis
    {
        public int ID { get; set; }
        public int CrossingAxisID { get; set; }
        public Scaling Scaling { get; set; }
        public AxisPosition Position { get; set; }
        public MajorGridlines MajorGridlines { get; set; }
        public NumberFormat NumberFormat { get; set; }
        public TickLabelPosition TickLabelPosition { get; set; }
        public Crosses Crosses { get; set; }
        public CrossBetween CrossBetween { get; set; }
    }

    /// <summary>The text body of a slide shape or table cell (p:txBody / a:txBody).</summary>
    public class ShapeTextBody
    {
        public Collection<Independentsoft.Office.Drawing.TextParagraph> Paragraphs { get; } = new Collection<Independentsoft.Office.Drawing.TextParagraph>();
        public TextListStyle TextListStyle { get; set; }
    }

    public class NotesSlide
    {
        public Independentsoft.Office.Drawing.CommonSlideData CommonSlideData { get; set; }
    }
}
