// Stand-in for Independentsoft.Office.Drawing (not served): writes the DrawingML markup (a: namespace) of the
// model above; the presentation and spreadsheet writers put it into their parts.
using System.Globalization;
using System.Text;

namespace Independentsoft.Office.Drawing
{
    internal static class DrawingXml
    {
        internal const string A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        internal const string R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        /// <summary>Escapes text for XML and drops the control characters XML cannot hold.</summary>
        internal static string Esc(string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            var sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                switch (c)
                {
                    case '&': sb.Append("&amp;"); break;
                    case '<': sb.Append("&lt;"); break;
                    case '>': sb.Append("&gt;"); break;
                    case '"': sb.Append("&quot;"); break;
                    default:
                        if (c >= 0x20 || c == '\t' || c == '\n' || c == '\r') sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        internal static string N(long value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        internal static string Xfrm(string tag, Transform2D t)
        {
            long x = t?.Offset?.X ?? 0, y = t?.Offset?.Y ?? 0, cx = t?.Extents?.Width ?? 0, cy = t?.Extents?.Height ?? 0;
            return "<" + tag + "><a:off x=\"" + N(x) + "\" y=\"" + N(y) + "\"/><a:ext cx=\"" + N(cx) + "\" cy=\"" + N(cy) + "\"/></" + tag + ">";
        }

        internal static string Line(string tag, Unit width, SolidFill fill, string extra)
        {
            var sb = new StringBuilder("<" + tag);
            if (width != null) sb.Append(" w=\"" + N(Emu.Of(width)) + "\"");
            sb.Append(extra).Append('>');
            if (fill != null) sb.Append(fill.ToXml());
            return sb.Append("</" + tag + ">").ToString();
        }

        /// <summary>The children of a shape's spPr: transform, geometry, outline.</summary>
        internal static string ShapePropertiesContent(ShapeProperties sp)
        {
            if (sp == null) return "";
            var sb = new StringBuilder();
            if (sp.Transform2D != null) sb.Append(Xfrm("a:xfrm", sp.Transform2D));
            if (sp.PresetGeometry != null) sb.Append("<a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom>");
            if (sp.Outline != null)
            {
                var o = sp.Outline;
                string dash = o.PresetLineDash == PresetLineDash.Dash ? "<a:prstDash val=\"dash\"/>" : "<a:prstDash val=\"solid\"/>";
                sb.Append(Line("a:ln", o.LineWidth, o.SolidFill, " cmpd=\"sng\"").Replace("</a:ln>", dash + "</a:ln>"));
            }
            return sb.ToString();
        }

        /// <summary>The a:blip and a:stretch of a picture's blipFill.</summary>
        internal static string BlipFillContent(Picture picture, string relationshipId)
        {
            var sb = new StringBuilder("<a:blip r:embed=\"" + relationshipId + "\"/><a:stretch><a:fillRect");
            FillRectangle f = picture.Stretch?.FillRectangle;
            if (f != null)
            {
                // Offsets are percent; DrawingML counts thousandths of a percent.
                if (f.LeftOffset != 0) sb.Append(" l=\"" + N(f.LeftOffset * 1000L) + "\"");
                if (f.TopOffset != 0) sb.Append(" t=\"" + N(f.TopOffset * 1000L) + "\"");
                if (f.RightOffset != 0) sb.Append(" r=\"" + N(f.RightOffset * 1000L) + "\"");
                if (f.BottomOffset != 0) sb.Append(" b=\"" + N(f.BottomOffset * 1000L) + "\"");
            }
            return sb.Append("/></a:stretch>").ToString();
        }

        internal static string PictureLocks(Picture picture)
        {
            return picture.Locking != null && picture.Locking.DisallowAspectRatioChange ? "<a:picLocks noChangeAspect=\"1\"/>" : "";
        }

        /// <summary>Paragraphs and list style of a text body, after its bodyPr.</summary>
        internal static string TextBodyContent(Word.ShapeTextBody body)
        {
            var sb = new StringBuilder();
            sb.Append(ListStyle(body?.TextListStyle));
            int count = 0;
            if (body != null)
            {
                foreach (TextParagraph p in body.Paragraphs)
                {
                    if (p == null) continue;
                    sb.Append(Paragraph(p));
                    count++;
                }
            }
            if (count == 0) sb.Append("<a:p><a:endParaRPr lang=\"en-US\"/></a:p>");
            return sb.ToString();
        }

        private static string ListStyle(Word.TextListStyle style)
        {
            if (style == null) return "<a:lstStyle/>";
            return "<a:lstStyle>" + Level("a:lvl3pPr", style.ListLevel3TextStyle) + Level("a:lvl4pPr", style.ListLevel4TextStyle)
                + Level("a:lvl5pPr", style.ListLevel5TextStyle) + "</a:lstStyle>";
        }

        private static string Level(string tag, Word.TextLevelStyle level)
        {
            if (level == null || (level.TextBullet == null && level.Indent == 0 && !level.HangingPunctuation)) return "";
            var sb = new StringBuilder("<" + tag);
            if (level.Indent != 0) sb.Append(" indent=\"" + N(level.Indent) + "\"");
            if (level.HangingPunctuation) sb.Append(" hangingPunct=\"1\"");
            sb.Append('>');
            if (level.TextBullet != null) sb.Append("<a:buChar char=\"" + Esc(level.TextBullet.Character ?? "•") + "\"/>");
            return sb.Append("</" + tag + ">").ToString();
        }

        internal static string Paragraph(TextParagraph p)
        {
            var sb = new StringBuilder("<a:p>");
            var pPr = new StringBuilder();
            if (p.LeftMargin != 0) pPr.Append(" marL=\"" + N(p.LeftMargin) + "\"");
            if (p.Indent != 0) pPr.Append(" indent=\"" + N(p.Indent) + "\"");
            if ((int)p.Level > 1) pPr.Append(" lvl=\"" + N((int)p.Level - 1) + "\"");
            switch (p.Alignment)
            {
                case TextAlignmentType.Left: pPr.Append(" algn=\"l\""); break;
                case TextAlignmentType.Center: pPr.Append(" algn=\"ctr\""); break;
                case TextAlignmentType.Right: pPr.Append(" algn=\"r\""); break;
                case TextAlignmentType.Justified: pPr.Append(" algn=\"just\""); break;
            }
            if (pPr.Length > 0) sb.Append("<a:pPr" + pPr + "/>");
            foreach (TextRun r in p.Content)
            {
                if (r == null) continue;
                sb.Append("<a:r><a:rPr lang=\"en-US\"");
                if (r.FontSize > 0) sb.Append(" sz=\"" + N(r.FontSize * 100L) + "\"");
                if (r.Bold) sb.Append(" b=\"1\"");
                if (r.Italic) sb.Append(" i=\"1\"");
                if (r.Underline == Word.TextUnderlineType.Single) sb.Append(" u=\"sng\"");
                if (r.Strike == TextStrikeType.Single) sb.Append(" strike=\"sngStrike\"");
                sb.Append('>');
                if (r.SolidFill != null) sb.Append(r.SolidFill.ToXml());
                if (r.LatinFont != null && !string.IsNullOrEmpty(r.LatinFont.Typeface)) sb.Append("<a:latin typeface=\"" + Esc(r.LatinFont.Typeface) + "\"/>");
                sb.Append("</a:rPr><a:t>" + Esc(r.Text) + "</a:t></a:r>");
            }
            return sb.Append("</a:p>").ToString();
        }

        /// <summary>A DrawingML table (a:tbl).</summary>
        internal static string Table(Tables.Table table)
        {
            var sb = new StringBuilder("<a:tbl><a:tblPr firstRow=\"1\"" + (table.BandedRows ? " bandRow=\"1\"" : "") + "/><a:tblGrid>");
            if (table.Grid != null)
            {
                foreach (Tables.TableGridColumn c in table.Grid.Columns)
                    sb.Append("<a:gridCol w=\"" + N(Emu.Of(c?.Width)) + "\"/>");
            }
            sb.Append("</a:tblGrid>");
            foreach (Tables.Row row in table.Rows)
            {
                if (row == null) continue;
                sb.Append("<a:tr h=\"" + N(Emu.Of(row.Height)) + "\">");
                foreach (Tables.Cell cell in row.Cells)
                {
                    if (cell == null) continue;
                    sb.Append("<a:tc");
                    if (cell.GridSpan > 1) sb.Append(" gridSpan=\"" + N(cell.GridSpan) + "\"");
                    if (cell.HorizontalMerge) sb.Append(" hMerge=\"1\"");
                    sb.Append("><a:txBody><a:bodyPr/>" + TextBodyContent(cell.ShapeTextBody) + "</a:txBody><a:tcPr>");
                    if (cell.LeftBorderLine != null) sb.Append(Line("a:lnL", cell.LeftBorderLine.LineWidth, cell.LeftBorderLine.SolidFill, ""));
                    if (cell.RightBorderLine != null) sb.Append(Line("a:lnR", cell.RightBorderLine.LineWidth, cell.RightBorderLine.SolidFill, ""));
                    if (cell.TopBorderLine != null) sb.Append(Line("a:lnT", cell.TopBorderLine.LineWidth, cell.TopBorderLine.SolidFill, ""));
                    if (cell.BottomBorderLine != null) sb.Append(Line("a:lnB", cell.BottomBorderLine.LineWidth, cell.BottomBorderLine.SolidFill, ""));
                    if (cell.SolidFill != null) sb.Append(cell.SolidFill.ToXml());
                    sb.Append("</a:tcPr></a:tc>");
                }
                sb.Append("</a:tr>");
            }
            return sb.Append("</a:tbl>").ToString();
        }

        internal static string ImageContentType(string fileName)
        {
            string ext = System.IO.Path.GetExtension(fileName ?? "").ToLowerInvariant();
            switch (ext)
            {
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".gif": return "image/gif";
                case ".bmp": return "image/bmp";
                case ".tif":
                case ".tiff": return "image/tiff";
                case ".emf": return "image/x-emf";
                case ".wmf": return "image/x-wmf";
                default: return "image/png";
            }
        }
    }
}
