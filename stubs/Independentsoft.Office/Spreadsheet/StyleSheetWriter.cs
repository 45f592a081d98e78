// Stand-in for Independentsoft.Office.Spreadsheet (not served): gathers the cell formats of a workbook into one
// stylesheet (styles.xml). Equal fonts, fills, borders and formats are written once and shared by index.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Independentsoft.Office.Spreadsheet.Styles;
using static Independentsoft.Office.Drawing.DrawingXml;

namespace Independentsoft.Office.Spreadsheet
{
    internal sealed class StyleSheetWriter
    {
        private readonly List<string> fonts = new List<string> { "<font><sz val=\"11\"/><name val=\"Calibri\"/><family val=\"2\"/></font>" };
        private readonly List<string> fills = new List<string> { "<fill><patternFill patternType=\"none\"/></fill>", "<fill><patternFill patternType=\"gray125\"/></fill>" };
        private readonly List<string> borders = new List<string> { "<border><left/><right/><top/><bottom/><diagonal/></border>" };
        private readonly List<string> cellXfs = new List<string> { "<xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\"/>" };
        private readonly List<string> styleXfs = new List<string> { "<xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\"/>" };
        private readonly SortedDictionary<int, string> numFmts = new SortedDictionary<int, string>();
        private readonly Dictionary<string, int> index = new Dictionary<string, int>();
        private readonly Dictionary<CellFormat, int> known = new Dictionary<CellFormat, int>();
        private readonly Dictionary<CellFormat, int> knownDates = new Dictionary<CellFormat, int>();
        private int dateXf;

        internal StyleSheetWriter(IEnumerable<MasterCellFormat> masters)
        {
            foreach (MasterCellFormat m in masters)
            {
                if (m == null) continue;
                int numFmt = 0;
                if (m.NumberFormat != null)
                {
                    numFmt = m.NumberFormat.ID;
                    if (numFmt >= 164 && m.NumberFormat.Code != null) numFmts[numFmt] = m.NumberFormat.Code;
                }
                int border = m.ApplyBorder ? Border(m.Border) : 0;
                styleXfs.Add("<xf numFmtId=\"" + numFmt + "\" fontId=\"" + Font(m.Font) + "\" fillId=\"" + Fill(m.Fill) + "\" borderId=\"" + border + "\""
                    + (m.ApplyBorder ? " applyBorder=\"1\"" : "") + (m.Alignment != null ? " applyAlignment=\"1\">" + Alignment(m.Alignment) + "</xf>" : "/>"));
            }
        }

        internal static string Argb(System.Drawing.Color color)
        {
            return "FF" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }

        private static int Add(List<string> list, Dictionary<string, int> index, string prefix, string xml)
        {
            if (index.TryGetValue(prefix + xml, out int i)) return i;
            i = list.Count;
            list.Add(xml);
            index[prefix + xml] = i;
            return i;
        }

        private int Font(Font f)
        {
            if (f == null) return 0;
            var sb = new StringBuilder("<font>");
            if (f.Bold) sb.Append("<b/>");
            if (f.Italic) sb.Append("<i/>");
            if (f.StrikeThrough) sb.Append("<strike/>");
            if (f.Underline != null) sb.Append("<u/>");
            sb.Append("<sz val=\"" + (f.Size > 0 ? f.Size : 11).ToString(CultureInfo.InvariantCulture) + "\"/>");
            if (f.Color != null && !f.Color.Color.IsEmpty) sb.Append("<color rgb=\"" + Argb(f.Color.Color) + "\"/>");
            sb.Append("<name val=\"" + Esc(string.IsNullOrEmpty(f.Name) ? "Calibri" : f.Name) + "\"/>");
            if (f.Family > 0) sb.Append("<family val=\"" + f.Family + "\"/>");
            return Add(fonts, index, "font", sb.Append("</font>").ToString());
        }

        private int Fill(Fill f)
        {
            PatternFill p = f?.Pattern;
            if (p == null) return 0;
            var sb = new StringBuilder("<fill><patternFill patternType=\"solid\">");
            if (p.ForegroundColor != null && !p.ForegroundColor.Color.IsEmpty) sb.Append("<fgColor rgb=\"" + Argb(p.ForegroundColor.Color) + "\"/>");
            if (p.BackgroundColor != null && !p.BackgroundColor.Color.IsEmpty) sb.Append("<bgColor rgb=\"" + Argb(p.BackgroundColor.Color) + "\"/>");
            return Add(fills, index, "fill", sb.Append("</patternFill></fill>").ToString());
        }

        private static string Edge(string tag, Styles.Border b)
        {
            if (b == null || b.Style == BorderStyle.None) return "<" + tag + "/>";
            string style = b.Style == BorderStyle.Medium ? "medium" : b.Style == BorderStyle.Thick ? "thick" : "thin";
            return "<" + tag + " style=\"" + style + "\"><color rgb=\"" + Argb(b.Color?.Color ?? System.Drawing.Color.Black) + "\"/></" + tag + ">";
        }

        private int Border(CellBorder b)
        {
            if (b == null) return 0;
            return Add(borders, index, "border", "<border>" + Edge("left", b.Left) + Edge("right", b.Right) + Edge("top", b.Top) + Edge("bottom", b.Bottom) + "<diagonal/></border>");
        }

        private static string Alignment(CellAlignment a)
        {
            var sb = new StringBuilder("<alignment");
            if (a.HasHorizontal)
            {
                string h = a.HorizontalAlignment == HorizontalAlignment.Center ? "center" : a.HorizontalAlignment == HorizontalAlignment.Right ? "right"
                    : a.HorizontalAlignment == HorizontalAlignment.CenterContinuous ? "centerContinuous" : "left";
                sb.Append(" horizontal=\"" + h + "\"");
            }
            switch (a.VerticalAlignment)
            {
                case VerticalAlignment.Top: sb.Append(" vertical=\"top\""); break;
                case VerticalAlignment.Center: sb.Append(" vertical=\"center\""); break;
                case VerticalAlignment.Bottom: sb.Append(" vertical=\"bottom\""); break;
                case VerticalAlignment.Justify: sb.Append(" vertical=\"justify\""); break;
            }
            if (a.WrapText) sb.Append(" wrapText=\"1\"");
            return sb.Append("/>").ToString();
        }

        /// <summary>The cellXfs index of a format (0 for none); a date cell without a number format shows as a date.</summary>
        internal int IndexOf(CellFormat format, bool date)
        {
            if (format == null)
            {
                if (!date) return 0;
                if (dateXf == 0) dateXf = Add(cellXfs, index, "xf", "<xf numFmtId=\"22\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyNumberFormat=\"1\"/>");
                return dateXf;
            }
            Dictionary<CellFormat, int> cache = date ? knownDates : known;
            if (cache.TryGetValue(format, out int i)) return i;
            int numFmt = format.NumberFormatID != 0 ? format.NumberFormatID : date ? 22 : 0;
            int font = format.ApplyFont ? Font(format.Font) : 0;
            int fill = format.ApplyFill ? Fill(format.Fill) : 0;
            int border = format.ApplyBorder ? Border(format.Border) : 0;
            var sb = new StringBuilder("<xf numFmtId=\"" + numFmt + "\" fontId=\"" + font + "\" fillId=\"" + fill + "\" borderId=\"" + border + "\" xfId=\"0\"");
            if (numFmt != 0) sb.Append(" applyNumberFormat=\"1\"");
            if (font != 0) sb.Append(" applyFont=\"1\"");
            if (fill != 0) sb.Append(" applyFill=\"1\"");
            if (border != 0) sb.Append(" applyBorder=\"1\"");
            if (format.ApplyAlignment && format.Alignment != null) sb.Append(" applyAlignment=\"1\">" + Alignment(format.Alignment) + "</xf>");
            else sb.Append("/>");
            i = Add(cellXfs, index, "xf", sb.ToString());
            cache[format] = i;
            return i;
        }

        internal string ToXml()
        {
            var sb = new StringBuilder("<styleSheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\">");
            if (numFmts.Count > 0)
            {
                sb.Append("<numFmts count=\"" + numFmts.Count + "\">");
                foreach (var n in numFmts) sb.Append("<numFmt numFmtId=\"" + n.Key + "\" formatCode=\"" + Esc(n.Value) + "\"/>");
                sb.Append("</numFmts>");
            }
            Append(sb, "fonts", fonts);
            Append(sb, "fills", fills);
            Append(sb, "borders", borders);
            Append(sb, "cellStyleXfs", styleXfs);
            Append(sb, "cellXfs", cellXfs);
            sb.Append("<cellStyles count=\"1\"><cellStyle name=\"Normal\" xfId=\"0\" builtinId=\"0\"/></cellStyles>");
            return sb.Append("</styleSheet>").ToString();
        }

        private static void Append(StringBuilder sb, string tag, List<string> items)
        {
            sb.Append("<" + tag + " count=\"" + items.Count + "\">");
            foreach (string item in items) sb.Append(item);
            sb.Append("</" + tag + ">");
        }
    }
}
