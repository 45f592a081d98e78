// Stand-in for Independentsoft.Office.Charts (not served): writes a ChartSpace as chart XML (c:chartSpace).
// Series names, categories and values are written as literals from the caches the code fills.
using System.Collections.Generic;
using System.Text;
using Independentsoft.Office.Word;
using static Independentsoft.Office.Drawing.DrawingXml;

namespace Independentsoft.Office.Charts
{
    internal static class ChartXml
    {
        private const string C = "http://schemas.openxmlformats.org/drawingml/2006/chart";

        internal static string Write(ChartSpace chart)
        {
            var sb = new StringBuilder("<c:chartSpace xmlns:c=\"" + C + "\" xmlns:a=\"" + A + "\" xmlns:r=\"" + R + "\"><c:roundedCorners val=\"0\"/><c:chart>");
            string title = Join(chart.Title?.ChartText?.StringReference);
            if (title != null)
            {
                sb.Append("<c:title><c:tx><c:rich><a:bodyPr/><a:p><a:r><a:t>" + Esc(title) + "</a:t></a:r></a:p></c:rich></c:tx><c:overlay val=\"0\"/></c:title>");
            }
            sb.Append("<c:autoTitleDeleted val=\"" + (title == null ? "1" : "0") + "\"/>");
            bool threeD = false;
            if (chart.PlotArea != null)
            {
                foreach (object c in chart.PlotArea.Charts) threeD |= c is Bar3DChart || c is Pie3DChart;
            }
            if (threeD) sb.Append("<c:view3D><c:rotX val=\"30\"/><c:rotY val=\"0\"/><c:rAngAx val=\"0\"/></c:view3D>");
            sb.Append("<c:plotArea><c:layout/>");
            if (chart.PlotArea != null)
            {
                foreach (object c in chart.PlotArea.Charts)
                {
                    if (c is BarChart bar) sb.Append(Bar("c:barChart", bar.Direction, bar.Grouping, bar.VaryColors, bar.Series, bar.FirstAxisID, bar.SecondAxisID, false));
                    else if (c is Bar3DChart bar3 ) sb.Append(Bar("c:bar3DChart", bar3.Direction, bar3.Grouping, false, bar3.Series, bar3.FirstAxisID, bar3.SecondAxisID, true));
                    else if (c is Pie3DChart pie) sb.Append(Pie(pie));
                }
                foreach (object axis in chart.PlotArea.Axes)
                {
                    if (axis is ChartCategoryAxis cat) sb.Append(CategoryAxisXml(cat));
                    else if (axis is ValueAxis val) sb.Append(ValueAxisXml(val));
                }
            }
            sb.Append("</c:plotArea>");
            if (chart.Legend != null)
            {
                sb.Append("<c:legend><c:legendPos val=\"" + (chart.Legend.Position == LegendPosition.Bottom ? "b" : "r") + "\"/>"
                    + (chart.Legend.Layout != null ? "<c:layout/>" : "") + "<c:overlay val=\"0\"/></c:legend>");
            }
            sb.Append("<c:plotVisOnly val=\"" + (chart.PlotVisibleOnly ? "1" : "0") + "\"/></c:chart></c:chartSpace>");
            return sb.ToString();
        }

        private static string Join(StringReference reference)
        {
            if (reference?.StringCache == null) return null;
            var parts = new List<string>();
            foreach (StringPoint p in reference.StringCache.StringPoints) parts.Add(p?.Value);
            return string.Join("", parts);
        }

        private static string Bar(string tag, BarDirection direction, BarGrouping grouping, bool varyColors, IEnumerable<BarChartSerie> series, int axis1, int axis2, bool threeD)
        {
            var sb = new StringBuilder("<" + tag + "><c:barDir val=\"bar\"/><c:grouping val=\"stacked\"/><c:varyColors val=\"" + (varyColors ? "1" : "0") + "\"/>");
            foreach (BarChartSerie s in series)
            {
                if (s != null) sb.Append(Serie(s.Index, s.Order, s.SeriesText, s.CategoryAxis, s.Values));
            }
            sb.Append("<c:gapWidth val=\"150\"/>");
            if (!threeD) sb.Append("<c:overlap val=\"100\"/>");
            sb.Append("<c:axId val=\"" + N(axis1) + "\"/><c:axId val=\"" + N(axis2) + "\"/>");
            if (threeD) sb.Append("<c:axId val=\"0\"/>");
            return sb.Append("</" + tag + ">").ToString();
        }

        private static string Pie(Pie3DChart pie)
        {
            var sb = new StringBuilder("<c:pie3DChart><c:varyColors val=\"" + (pie.VaryColors ? "1" : "0") + "\"/>");
            foreach (PieChartSerie s in pie.Series)
            {
                if (s != null) sb.Append(Serie(s.Index, s.Order, s.SeriesText, s.CategoryAxis, s.Values));
            }
            return sb.Append("</c:pie3DChart>").ToString();
        }

        private static readonly string[] Palette = { "4472C4", "ED7D31", "A5A5A5", "FFC000", "5B9BD5", "70AD47" };

        private static string Serie(int index, int order, SeriesText text, CategoryAxis categories, Values values)
        {
            var sb = new StringBuilder("<c:ser><c:idx val=\"" + N(index) + "\"/><c:order val=\"" + N(order) + "\"/>");
            string name = Join(text?.StringReference);
            if (name != null) sb.Append("<c:tx><c:v>" + Esc(name) + "</c:v></c:tx>");
            // Each series takes the next colour of the default office palette, as a chart without its own fills shows.
            sb.Append("<c:spPr><a:solidFill><a:srgbClr val=\"" + Palette[(index % Palette.Length + Palette.Length) % Palette.Length] + "\"/></a:solidFill></c:spPr>");
            StringCache cats = categories?.StringReference?.StringCache;
            if (cats != null)
            {
                sb.Append("<c:cat><c:strLit><c:ptCount val=\"" + N(cats.StringPoints.Count) + "\"/>");
                foreach (StringPoint p in cats.StringPoints) sb.Append("<c:pt idx=\"" + N(p.Index) + "\"><c:v>" + Esc(p.Value) + "</c:v></c:pt>");
                sb.Append("</c:strLit></c:cat>");
            }
            NumberCache nums = values?.NumberReference?.NumberCache;
            if (nums != null)
            {
                sb.Append("<c:val><c:numLit><c:formatCode>" + Esc(nums.Format ?? "General") + "</c:formatCode><c:ptCount val=\"" + N(nums.NumericPoints.Count) + "\"/>");
                foreach (NumericPoint p in nums.NumericPoints) sb.Append("<c:pt idx=\"" + N(p.Index) + "\"><c:v>" + Esc(p.Value) + "</c:v></c:pt>");
                sb.Append("</c:numLit></c:val>");
            }
            return sb.Append("</c:ser>").ToString();
        }

        private static string Scaling(Scaling scaling)
        {
            return "<c:scaling><c:orientation val=\"minMax\"/></c:scaling>";
        }

        private static string Position(AxisPosition position)
        {
            return "<c:axPos val=\"" + (position == AxisPosition.Left ? "l" : "b") + "\"/>";
        }

        private static string CategoryAxisXml(ChartCategoryAxis axis)
        {
            return "<c:catAx><c:axId val=\"" + N(axis.ID) + "\"/>" + Scaling(axis.Scaling) + "<c:delete val=\"0\"/>" + Position(axis.Position)
                + "<c:tickLblPos val=\"nextTo\"/><c:crossAx val=\"" + N(axis.CrossingAxisID) + "\"/><c:crosses val=\"autoZero\"/>"
                + "<c:auto val=\"" + (axis.Auto ? "1" : "0") + "\"/><c:lblAlgn val=\"ctr\"/><c:lblOffset val=\"" + N(axis.LabelOffset) + "\"/></c:catAx>";
        }

        private static string ValueAxisXml(ValueAxis axis)
        {
            var sb = new StringBuilder("<c:valAx><c:axId val=\"" + N(axis.ID) + "\"/>" + Scaling(axis.Scaling) + "<c:delete val=\"0\"/>" + Position(axis.Position));
            if (axis.MajorGridlines != null) sb.Append("<c:majorGridlines/>");
            if (axis.NumberFormat != null)
                sb.Append("<c:numFmt formatCode=\"" + Esc(axis.NumberFormat.Format ?? "General") + "\" sourceLinked=\"" + (axis.NumberFormat.IsSourceLinked ? "1" : "0") + "\"/>");
            sb.Append("<c:tickLblPos val=\"nextTo\"/><c:crossAx val=\"" + N(axis.CrossingAxisID) + "\"/><c:crosses val=\"autoZero\"/><c:crossBetween val=\"between\"/></c:valAx>");
            return sb.ToString();
        }
    }
}
