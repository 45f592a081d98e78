// Stand-in for Independentsoft.Office.Spreadsheet (not served): writes a workbook as SpreadsheetML.
// DocumentFormat.OpenXml makes the package, parts and relationships; the part XML is written here. The cell
// formats of all sheets go into one stylesheet (StyleSheetWriter), the strings into the shared string table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Independentsoft.Office.Spreadsheet.Drawing;
using static Independentsoft.Office.Drawing.DrawingXml;

namespace Independentsoft.Office.Spreadsheet
{
    internal sealed class WorkbookWriter
    {
        private const string S = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

        private readonly StyleSheetWriter styles;
        private readonly Dictionary<string, int> strings = new Dictionary<string, int>();
        private readonly List<string> stringList = new List<string>();
        private readonly HashSet<long> tableIds = new HashSet<long>();
        private readonly HashSet<string> tableNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private int stringCount;

        private WorkbookWriter(Workbook workbook)
        {
            styles = new StyleSheetWriter(workbook.Styles.MasterCellFormats);
        }

        internal static void Write(Workbook workbook, Stream stream)
        {
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                new WorkbookWriter(workbook).WriteAll(workbook, doc);
            }
        }

        private void WriteAll(Workbook workbook, SpreadsheetDocument doc)
        {
            WorkbookPart wb = doc.AddWorkbookPart();
            var sheets = new StringBuilder();
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var worksheets = workbook.Sheets.OfType<Worksheet>().ToList();
            if (worksheets.Count == 0) worksheets.Add(new Worksheet());
            int number = 0;
            foreach (Worksheet sheet in worksheets)
            {
                number++;
                WorksheetPart part = wb.AddNewPart<WorksheetPart>();
                WriteSheet(sheet, part);
                string name = SheetName(sheet.Name, number, names);
                sheets.Append("<sheet name=\"" + Esc(name) + "\" sheetId=\"" + number + "\" r:id=\"" + wb.GetIdOfPart(part) + "\"/>");
            }

            Put(wb.AddNewPart<WorkbookStylesPart>(), styles.ToXml());
            Put(wb.AddNewPart<ThemePart>(), Presentation.PresentationWriter.Theme);
            if (stringList.Count > 0)
            {
                var sst = new StringBuilder("<sst xmlns=\"" + S + "\" count=\"" + stringCount + "\" uniqueCount=\"" + stringList.Count + "\">");
                foreach (string s in stringList) sst.Append("<si><t xml:space=\"preserve\">" + Esc(s) + "</t></si>");
                Put(wb.AddNewPart<SharedStringTablePart>(), sst.Append("</sst>").ToString());
            }
            Put(wb, "<workbook xmlns=\"" + S + "\" xmlns:r=\"" + R + "\"><bookViews><workbookView/></bookViews><sheets>" + sheets
                + "</sheets><calcPr calcId=\"191029\" fullCalcOnLoad=\"1\"/></workbook>");
        }

        /// <summary>A sheet name as a workbook allows it: no []:*?/\, at most 31 characters, unique.</summary>
        private static string SheetName(string name, int number, HashSet<string> used)
        {
            string clean = new string((name ?? "").Where(c => "[]:*?/\\".IndexOf(c) < 0 && c >= 0x20).ToArray()).Trim('\'');
            if (clean.Length == 0) clean = "Sheet" + number;
            if (clean.Length > 31) clean = clean.Substring(0, 31);
            string unique = clean;
            for (int i = 2; used.Contains(unique); i++)
            {
                string suffix = "(" + i + ")";
                unique = (clean.Length + suffix.Length > 31 ? clean.Substring(0, 31 - suffix.Length) : clean) + suffix;
            }
            used.Add(unique);
            return unique;
        }

        private static void Put(OpenXmlPart part, string xml)
        {
            using (Stream s = part.GetStream(FileMode.Create, FileAccess.Write))
            using (var w = new StreamWriter(s, new UTF8Encoding(false)))
            {
                w.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
                w.Write(xml);
            }
        }

        private int StringIndex(string value)
        {
            stringCount++;
            if (!strings.TryGetValue(value, out int index))
            {
                index = stringList.Count;
                strings[value] = index;
                stringList.Add(value);
            }
            return index;
        }

        private void WriteSheet(Worksheet sheet, WorksheetPart part)
        {
            var links = new StringBuilder();
            using (Stream stream = part.GetStream(FileMode.Create, FileAccess.Write))
            using (var w = new StreamWriter(stream, new UTF8Encoding(false)))
            {
                w.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><worksheet xmlns=\"" + S + "\" xmlns:r=\"" + R + "\">");
                if (sheet.ShowRuler.HasValue) w.Write("<sheetViews><sheetView showRuler=\"" + (sheet.ShowRuler.Value ? 1 : 0) + "\" workbookViewId=\"0\"/></sheetViews>");
                if (sheet.DefaultRowHeight > 0) w.Write("<sheetFormatPr defaultRowHeight=\"" + sheet.DefaultRowHeight + "\" customHeight=\"1\"/>");
                WriteColumns(sheet, w);
                w.Write("<sheetData>");
                for (int r = 0; r < sheet.Rows.Count; r++)
                {
                    Row row = sheet.Rows[r];
                    if (row == null || (row.Cells.All(c => c == null) && !row.HasCustomHeight)) continue;
                    w.Write("<row r=\"" + (r + 1) + "\"");
                    if (row.HasCustomHeight) w.Write(" ht=\"" + row.Height.ToString(CultureInfo.InvariantCulture) + "\" customHeight=\"1\"");
                    w.Write('>');
                    for (int c = 0; c < row.Cells.Count; c++)
                    {
                        Cell cell = row.Cells[c];
                        if (cell == null) continue;
                        string reference = Worksheet.ColumnName(c + 1) + (r + 1);
                        WriteCell(cell, reference, w);
                        if (cell.Hyperlink != null) links.Append(Link(cell.Hyperlink, reference, part));
                    }
                    w.Write("</row>");
                }
                w.Write("</sheetData>");
                if (sheet.SheetProtection != null)
                {
                    w.Write("<sheetProtection" + (sheet.SheetProtection.SheetLocked ? " sheet=\"1\"" : "") + (sheet.SheetProtection.ObjectsLocked ? " objects=\"1\"" : "")
                        + (sheet.SheetProtection.ScenariosLocked ? " scenarios=\"1\"" : "") + "/>");
                }
                if (sheet.AutoFilter?.Reference != null) w.Write("<autoFilter ref=\"" + Esc(sheet.AutoFilter.Reference) + "\"/>");
                var merged = sheet.MergedCells.Where(m => m?.Reference != null).Select(m => m.Reference).Distinct().ToList();
                if (merged.Count > 0)
                {
                    w.Write("<mergeCells count=\"" + merged.Count + "\">");
                    foreach (string m in merged) w.Write("<mergeCell ref=\"" + Esc(m) + "\"/>");
                    w.Write("</mergeCells>");
                }
                if (links.Length > 0) w.Write("<hyperlinks>" + links + "</hyperlinks>");
                w.Write("<pageMargins left=\"0.7\" right=\"0.7\" top=\"0.75\" bottom=\"0.75\" header=\"0.3\" footer=\"0.3\"/>");
                PageSetupSettings page = sheet.PageSetupSettings;
                if (page.PaperSize != 0 || page.Landscape)
                {
                    w.Write("<pageSetup" + (page.PaperSize != 0 ? " paperSize=\"" + (int)page.PaperSize + "\"" : "") + (page.Landscape ? " orientation=\"landscape\"" : "") + "/>");
                }
                if (sheet.DrawingObjects != null && sheet.DrawingObjects.Anchors.Count > 0)
                {
                    DrawingsPart drawing = part.AddNewPart<DrawingsPart>();
                    WriteDrawing(sheet.DrawingObjects, drawing);
                    w.Write("<drawing r:id=\"" + part.GetIdOfPart(drawing) + "\"/>");
                }
                var tables = sheet.Tables.Where(t => t != null).ToList();
                if (tables.Count > 0)
                {
                    w.Write("<tableParts count=\"" + tables.Count + "\">");
                    foreach (Tables.Table table in tables)
                    {
                        TableDefinitionPart tablePart = part.AddNewPart<TableDefinitionPart>();
                        WriteTable(table, tablePart);
                        w.Write("<tablePart r:id=\"" + part.GetIdOfPart(tablePart) + "\"/>");
                    }
                    w.Write("</tableParts>");
                }
                w.Write("</worksheet>");
            }
        }

        /// <summary>Column widths: a later entry for a column replaces an earlier one.</summary>
        private static void WriteColumns(Worksheet sheet, StreamWriter w)
        {
            var byColumn = new SortedDictionary<int, Column>();
            foreach (Column column in sheet.Columns)
            {
                if (column == null) continue;
                int first = Math.Max(1, column.FirstColumn), last = Math.Min(16384, Math.Max(first, column.LastColumn));
                for (int i = first; i <= last; i++) byColumn[i] = column;
            }
            if (byColumn.Count == 0) return;
            w.Write("<cols>");
            var keys = byColumn.Keys.ToList();
            for (int k = 0; k < keys.Count;)
            {
                int start = keys[k];
                Column c = byColumn[start];
                int end = start;
                while (k + 1 < keys.Count && keys[k + 1] == end + 1 && byColumn[keys[k + 1]] == c)
                {
                    k++;
                    end++;
                }
                k++;
                w.Write("<col min=\"" + start + "\" max=\"" + end + "\"");
                if (c.Width > 0) w.Write(" width=\"" + Math.Min(255, c.Width).ToString(CultureInfo.InvariantCulture) + "\" customWidth=\"1\"");
                if (c.IsHidden) w.Write(" hidden=\"1\"");
                w.Write("/>");
            }
            w.Write("</cols>");
        }

        private void WriteCell(Cell cell, string reference, StreamWriter w)
        {
            int style = styles.IndexOf(cell.Format, cell.IsDate);
            string s = style > 0 ? " s=\"" + style + "\"" : "";
            if (cell.Formula != null)
            {
                string expression = (cell.Formula.Expression ?? "").TrimStart('=');
                w.Write("<c r=\"" + reference + "\"" + s + (cell.Type == CellType.FormulaString ? " t=\"str\"" : "") + "><f>" + Esc(expression) + "</f></c>");
                return;
            }
            if (cell.RichTextInline != null)
            {
                w.Write("<c r=\"" + reference + "\"" + s + " t=\"inlineStr\"><is>" + RichText(cell.RichTextInline) + "</is></c>");
                return;
            }
            if (cell.Value == null)
            {
                if (style > 0) w.Write("<c r=\"" + reference + "\"" + s + "/>");
                return;
            }
            if ((cell.Type == CellType.General || cell.Type == CellType.Number) && TryNumber(cell.Value, out double number))
            {
                w.Write("<c r=\"" + reference + "\"" + s + "><v>" + number.ToString("R", CultureInfo.InvariantCulture) + "</v></c>");
                return;
            }
            w.Write("<c r=\"" + reference + "\"" + s + " t=\"s\"><v>" + StringIndex(cell.Value) + "</v></c>");
        }

        private static bool TryNumber(string value, out double number)
        {
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                || double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number);
        }

        private static string RichText(RichTextInline rich)
        {
            var sb = new StringBuilder();
            if (rich.Runs.Count == 0)
            {
                return "<t xml:space=\"preserve\">" + Esc(rich.Text?.Value) + "</t>";
            }
            foreach (Run run in rich.Runs)
            {
                if (run == null) continue;
                sb.Append("<r>");
                if (run.Bold || (run.Color != null && !run.Color.Color.IsEmpty))
                {
                    sb.Append("<rPr>" + (run.Bold ? "<b/>" : "") + (run.Color != null && !run.Color.Color.IsEmpty ? "<color rgb=\"" + StyleSheetWriter.Argb(run.Color.Color) + "\"/>" : "") + "</rPr>");
                }
                sb.Append("<t xml:space=\"preserve\">" + Esc(run.Text?.Value) + "</t></r>");
            }
            return sb.ToString();
        }

        private static string Link(Hyperlink link, string reference, WorksheetPart part)
        {
            string tip = string.IsNullOrEmpty(link.ToolTip) ? "" : " tooltip=\"" + Esc(link.ToolTip) + "\"";
            if (link.IsExternal)
            {
                string target = link.Reference ?? link.Location;
                if (!Uri.TryCreate(target ?? "", UriKind.RelativeOrAbsolute, out Uri uri)) return "";
                HyperlinkRelationship rel = part.AddHyperlinkRelationship(uri, true);
                return "<hyperlink ref=\"" + reference + "\" r:id=\"" + rel.Id + "\"" + tip + "/>";
            }
            return "<hyperlink ref=\"" + reference + "\" location=\"" + Esc(link.Location ?? "") + "\"" + tip + "/>";
        }

        private void WriteTable(Tables.Table table, TableDefinitionPart part)
        {
            long id = table.ID;
            while (id <= 0 || tableIds.Contains(id)) id = Math.Max(1, id + 1);
            tableIds.Add(id);
            string name = TableName(table.Name ?? table.DisplayName, id);
            string display = TableName(table.DisplayName ?? table.Name, id);
            var sb = new StringBuilder("<table xmlns=\"" + S + "\" id=\"" + id + "\" name=\"" + Esc(name) + "\" displayName=\"" + Esc(display)
                + "\" ref=\"" + Esc(table.Reference ?? "A1") + "\">");
            if (table.AutoFilter?.Reference != null) sb.Append("<autoFilter ref=\"" + Esc(table.AutoFilter.Reference) + "\"/>");
            sb.Append("<tableColumns count=\"" + table.Columns.Count + "\">");
            foreach (Tables.TableColumn column in table.Columns)
            {
                sb.Append("<tableColumn id=\"" + column.ID + "\" name=\"" + Esc(column.Name) + "\"/>");
            }
            sb.Append("</tableColumns><tableStyleInfo name=\"TableStyleMedium2\" showFirstColumn=\"0\" showLastColumn=\"0\" showRowStripes=\"1\" showColumnStripes=\"0\"/></table>");
            Put(part, sb.ToString());
        }

        /// <summary>A table name as a workbook allows it: letters, digits, _ and ., not starting with a digit, unique.</summary>
        private string TableName(string name, long id)
        {
            string clean = new string((name ?? "").Select(c => char.IsLetterOrDigit(c) || c == '_' || c == '.' ? c : '_').ToArray());
            if (clean.Length == 0) clean = "Table" + id;
            if (char.IsDigit(clean[0]) || clean[0] == '.') clean = "_" + clean;
            string unique = clean;
            for (int i = 2; tableNames.Contains(unique); i++) unique = clean + "_" + i;
            tableNames.Add(unique);
            return unique;
        }

        private static string Point(string tag, AnchorPoint p)
        {
            return "<xdr:" + tag + "><xdr:col>" + (p?.Column ?? 0) + "</xdr:col><xdr:colOff>" + N(Office.Drawing.Emu.Of(p?.ColumnOffset)) + "</xdr:colOff><xdr:row>"
                + (p?.Row ?? 0) + "</xdr:row><xdr:rowOff>" + N(Office.Drawing.Emu.Of(p?.RowOffset)) + "</xdr:rowOff></xdr:" + tag + ">";
        }

        private static void WriteDrawing(DrawingObjects drawings, DrawingsPart part)
        {
            var sb = new StringBuilder("<xdr:wsDr xmlns:xdr=\"http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing\" xmlns:a=\"" + A
                + "\" xmlns:r=\"" + R + "\" xmlns:c=\"http://schemas.openxmlformats.org/drawingml/2006/chart\">");
            int id = 1;
            foreach (TwoCellAnchor anchor in drawings.Anchors)
            {
                if (anchor == null) continue;
                string element;
                if (anchor.Element is Office.Drawing.Picture picture && picture.ImageData != null)
                {
                    ImagePart image = part.AddImagePart(ImageContentType(picture.FileName));
                    using (var data = new MemoryStream(picture.ImageData)) image.FeedData(data);
                    string rid = part.GetIdOfPart(image);
                    element = "<xdr:pic><xdr:nvPicPr><xdr:cNvPr id=\"" + (++id) + "\" name=\"" + Esc(picture.Name ?? "Picture " + id) + "\"/><xdr:cNvPicPr>" + PictureLocks(picture)
                        + "</xdr:cNvPicPr></xdr:nvPicPr><xdr:blipFill>" + BlipFillContent(picture, rid) + "</xdr:blipFill><xdr:spPr>"
                        + ShapePropertiesContent(picture.ShapeProperties) + "</xdr:spPr></xdr:pic>";
                }
                else if (anchor.Element is GraphicFrame frame && frame.GraphicObject != null)
                {
                    ChartPart chart = part.AddNewPart<ChartPart>();
                    chart.ChartSpace = ((IChartSource)frame.GraphicObject).ToChartSpace();
                    if (frame.GraphicObject.ExternalData != null)
                    {
                        EmbeddedPackagePart embedded = chart.AddEmbeddedPackagePart(EmbeddedPackagePartType.Xlsx);
                        using (var data = new MemoryStream(frame.GraphicObject.ExternalData)) embedded.FeedData(data);
                        chart.ChartSpace.Append(new DocumentFormat.OpenXml.Drawing.Charts.ExternalData(new DocumentFormat.OpenXml.Drawing.Charts.AutoUpdate { Val = false })
                        { Id = chart.GetIdOfPart(embedded) });
                    }
                    var t = new Office.Drawing.Transform2D(frame.Transform2D?.Offset, frame.Transform2D?.Extents);
                    element = "<xdr:graphicFrame macro=\"\"><xdr:nvGraphicFramePr><xdr:cNvPr id=\"" + (++id) + "\" name=\"" + Esc(frame.Name ?? "Chart " + id)
                        + "\"/><xdr:cNvGraphicFramePr/></xdr:nvGraphicFramePr>" + Xfrm("xdr:xfrm", t)
                        + "<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/chart\"><c:chart r:id=\"" + part.GetIdOfPart(chart)
                        + "\"/></a:graphicData></a:graphic></xdr:graphicFrame>";
                }
                else
                {
                    continue;
                }
                sb.Append("<xdr:twoCellAnchor>" + Point("from", anchor.Start) + Point("to", anchor.End) + element + "<xdr:clientData/></xdr:twoCellAnchor>");
            }
            Put(part, sb.Append("</xdr:wsDr>").ToString());
        }
    }
}
