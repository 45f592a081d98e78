/*
 * Builds the summary part of a Word vulnerability report from an array of OpenVAS 7 host scans. It
 * adds a severity pie chart, a per-host issue table whose host names link to bookmarks, a top-CVSS
 * bar chart, and paged bar charts of detected operating systems and of issue counts per NVT. Each
 * chart is drawn by a MindFusion control onto a bitmap twice the requested size, saved as PNG and
 * placed in the document as a picture at the requested size. GetTotals must run on the same scans
 * before AddSummary, because the pie chart, the table's totals row and the choice of which charts
 * to draw read the static totals and haveIssues it sets. All of this state lives in static fields
 * and stays in place until GetTotals runs again.
 */
using Autofac;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.style;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

using Color = Independentsoft.Office.Word.Color;
using Drawing = System.Drawing;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Table = Independentsoft.Office.Word.Tables.Table;

using Independentsoft.Office;
namespace NetworkAssessment
{
    public class ReportOpenVas7
    {
        /// <summary>
        /// Every IL8NHelper._getstring call here passes this value first, followed by a string id
        /// such as "S20" and the English text used as the default.
        /// </summary>
        private static string category = "VulnerabilityScanDetailReport2";//not localized, languages must match this

        public static string alternateRowColor = "FFFFDC";
        public static string domianHeadingSize = "28";
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string[] printerExcludes = { "xps", "document image", "snagit", "fax" };

        public static string _defaultFontName = "Calibri";
        public static Color _gray65 = new Color(Drawing.Color.FromArgb(89, 89, 89));
        public static Color _black = new Color(Drawing.Color.Black);
        public static Color hyperLinkColor = new Color("Blue");

        public static int _spacesBetweenSections = 5;

        public static int maxToGraph = 25;
        /// <summary>
        /// Set only by GetTotals. AddSummary reads it to decide whether to draw the pie chart and
        /// the top-CVSS chart.
        /// </summary>
        public static bool haveIssues = false;

        /// <summary>
        /// GetGenericChart cuts longer bar labels to this many characters and adds "...", so a
        /// 60-character NVT name is shown as 50 characters plus the dots.
        /// </summary>
        public static int maxNvtNameLen = 50;

        /// <summary>
        /// Returns a paragraph holding a plain run with nonHyperlinkText, followed by a hyperlink
        /// run showing hyperlinkText. The hyperlink uses Anchor, so it jumps to a bookmark with
        /// that name inside the document rather than to an external address. AddSummaryHostsTable
        /// calls it with an empty plain text, so only the link is visible.
        /// </summary>
        public static Paragraph GetHyperlinkToBookmarkParagraph(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document)
        {
            Paragraph paragraph = new Paragraph();
            // No space after the paragraph, which keeps table rows that hold this paragraph as
            // tight as the other cells.
            paragraph.Spacing = new Spacing() { After = 0 };
            //Add non hyperlinked text
            Run run1 = new Run();
            // PreserveSpace keeps leading and trailing spaces in nonHyperlinkText, which would
            // otherwise be collapsed.
            Text text1 = new Text(nonHyperlinkText) { PreserveSpace = true };
            run1.Add(text1);
            paragraph.Add(run1);

            //Add Hyperlink
            Run hyperlinkRun = new Run();
            // The tooltip is the localized "Jump to" followed by the link text, for example "Jump
            // to ip (hostname)".
            Hyperlink hyperlink = new Hyperlink { History = ExtendedBoolean.False, Anchor = bookmarkId, ToolTip = IL8NHelper._getstring(category, "S8", "Jump to") + " " + hyperlinkText };

            RunProperties runProperties2 = new RunProperties();
            Text text2 = new Text(hyperlinkText);

            // Only the hyperlink run gets the blue colour, size and Calibri font; the plain run
            // keeps the paragraph's default formatting.
            hyperlinkRun.Color = new RunContentColor(hyperLinkColor);
            hyperlinkRun.Add(text2);
            hyperlinkRun.FontSize = 18;
            hyperlinkRun.AsciiFont = _defaultFontName;
            hyperlinkRun.HighAnsiFont = _defaultFontName;
            hyperlink.Add(hyperlinkRun);
            paragraph.Add(hyperlink);

            return paragraph;
        }

        /// <summary>
        /// rowIndex counts from 0 over table.Content, so 0 is the first row added. Each row and
        /// each of its items is cast directly to Row and Cell, so any other content at those places
        /// throws InvalidCastException.
        /// </summary>
        private static void SetRowColor(Table table, int rowIndex, Drawing.Color rowColor)
        {
            var tr = (Row)table.Content[rowIndex];

            foreach (var c in tr.Content)
            {
                var cell = (Cell)c;
                SetCellShade(cell, rowColor);
            }
        }

        /// <summary>
        /// The Clear pattern lets the background colour fill the whole cell with no pattern drawn
        /// on top of it.
        /// </summary>
        private static void SetCellShade(Cell cell, Drawing.Color cellColor)
        {
            var s = ShadingPattern.Clear;
            var sh = new Shading(s);
            sh.BackgroundColor = new Color(cellColor);
            cell.Shading = sh;
        }

        /// <summary>
        /// Encodes the image as PNG in memory and passes the bytes to Graphics.GetPicture along
        /// with width and height, which set the displayed size. The chart methods draw at twice
        /// these sizes, so each picture is shown at half its pixel dimensions. The drawing sits in
        /// a single run inside a new paragraph that the caller adds to the body.
        /// </summary>
        private static Paragraph GetParagraphFromImage(System.Drawing.Image bmp, int width, int height)
        {
            Paragraph paragraph = new Paragraph();

            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Png);

            byte[] b = ms.ToArray();
            var drawingObject = Graphics.GetPicture(b, width, height);

            // add each picture to the same paragraph
            Run run = new Run();

            run.Add(drawingObject);

            paragraph.Add(run);
            return paragraph;
        }

        /// <summary>
        /// Reads the static totals, so GetTotals must have run first. A severity gets a slice only
        /// when its total is above zero, and each kept severity appends to all four lists at once
        /// so that colour, value, legend label and outer label stay aligned by index. For example,
        /// high 3, medium 0, low 5 and false positive 1 give [FP 1, Low 5, High 3], which the
        /// reversal turns into [High 3, Low 5, FP 1]. When every total is zero the lists are empty,
        /// which is why AddSummary calls this only when haveIssues is true.
        /// </summary>
        public static Drawing.Image GetSummaryPieChart(int width, int height)
        {
            List<Drawing.Color> colors = new List<Drawing.Color>();

            // Doubled size: AddSummary asks for 600x200, so the chart and bitmap are 1200x400 and
            // GetParagraphFromImage scales the picture back to 600x200.
            int w = width * 2;
            int h = height * 2;
            PieChart chart = new MindFusion.Charting.WinForms.PieChart();
            chart.Size = new System.Drawing.Size(w, h);
            chart.PieType = PieType.Pie3D;
            chart.BackColor = System.Drawing.Color.White;
            chart.LegendWidth = 200;
            chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.KeepOriginal;
            List<int> datas = new List<int>();
            List<string> labels = new List<string>();
            List<string> valueLabels = new List<string>();

            if (totalFalsePositive > 0)
            {
                colors.Add(FalsePositiveColor);
                datas.Add(totalFalsePositive);
                labels.Add(IL8NHelper._getstring(category, "S19", "False Positive"));
                valueLabels.Add(totalFalsePositive.ToString());
            }

            if (totalLow > 0)
            {
                colors.Add(LowColor);
                datas.Add(totalLow);
                labels.Add(IL8NHelper._getstring(category, "S20", "Low"));
                valueLabels.Add(totalLow.ToString());
            }

            if (totalMedium > 0)
            {
                colors.Add(MediumColor);
                datas.Add(totalMedium);
                labels.Add(IL8NHelper._getstring(category, "S21", "Medium"));
                valueLabels.Add(totalMedium.ToString());
            }

            if (totalHigh > 0)
            {
                colors.Add(HighColor);
                datas.Add(totalHigh);
                labels.Add(IL8NHelper._getstring(category, "S22", "High"));
                valueLabels.Add(totalHigh.ToString());
            }

            // All four lists must be reversed together. Reversing only some of them would pair
            // slices with the wrong colours or labels.
            valueLabels.Reverse();
            datas.Reverse();
            labels.Reverse();
            colors.Reverse();

            chart.Data = datas;

            chart.LegendLabels = labels;

            // One brush per kept slice, in the same order as datas.
            var brushes = new MindFusion.Drawing.BrushCollection();
            foreach (var color in colors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(color));
            }

            chart.ChartBrushes = brushes;
            chart.OuterLabelType = LabelType.Values;

            chart.OuterLabels = valueLabels;
            chart.FontName = _defaultFontName;
            chart.LegendFont = chartFont;
            chart.LabelFont = chartFont;
            chart.LegendBorderMargin = 5;
            chart.RadiusLength = 150;
            chart.BorderType = BorderType.NoBorder;

            // The control is rendered onto a new bitmap and then disposed. The caller receives the
            // bitmap and owns it.
            var bmp = new Drawing.Bitmap(w, h);
            chart.DrawToBitmap(bmp, new Drawing.Rectangle(0, 0, w, h));
            chart.Dispose();
            return bmp;
        }

        /// <summary>
        /// Writes the pie chart (only when haveIssues), two empty paragraphs and the hosts table.
        /// When forSummary is false and there are issues, it then adds a top-CVSS bar chart of up
        /// to 25 hosts. The OS and NVT charts are always added last, in that order.
        /// </summary>
        public static void AddSummary(WordDocument assessmentDoc, OpenVas7Scan[] scans, bool forSummary)
        {
            if (haveIssues) assessmentDoc.Body.Add(GetParagraphFromImage(GetSummaryPieChart(600, 200), 600, 200));

            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);
            AddSummaryHostsTable(assessmentDoc, scans);
            if (!forSummary && haveIssues)
            {
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);

                Dictionary<string, double> hostHighCVSSValues = new Dictionary<string, double>();
                var scanSorter = new OpenVas7ScanComparerByCvss();
                // The sort works on a copy, so the order of the caller's array is unchanged.
                // Sorting and then reversing puts the scans that the comparer orders last at the
                // front, and only the first maxlines of them are charted.
                List<OpenVas7Scan> sl = new List<OpenVas7Scan>(scans);
                sl.Sort(scanSorter);
                sl.Reverse();

                // At most 25 bars. For example, 40 scans give 25 entries and 10 scans give 10.
                int maxlines = Math.Min(scans.Length, 25);

                for (int i = 0; i < maxlines; i++)
                {
                    // Keyed by ip, so two scans with the same ip among the first maxlines make Add
                    // throw ArgumentException.
                    hostHighCVSSValues.Add(sl[i].ip, sl[i].cvssHighest);
                }

                int chartW = 600;
                int chartH = 145;
                // The height is 145 for up to 3 bars and grows by 25 for each extra bar. For
                // example, 25 hosts give 145 + 22 * 25 = 695.
                if (hostHighCVSSValues.Count > 3)
                    chartH = chartH + ((hostHighCVSSValues.Count - 3) * 25);

                assessmentDoc.Body.Add(GetParagraphFromImage(GetTopCvssRiskBarChart(hostHighCVSSValues, chartW, chartH), chartW, chartH));
            }

            AddOsCharts(assessmentDoc, scans);
            AddPortCharts(assessmentDoc, scans);
        }

        /// <summary>
        /// Adds a centred heading and a seven-column table: a header row, one row per scan in array
        /// order, then a totals row. The column percentages add up to 100, with 52 for the host
        /// column.
        /// </summary>
        public static void AddSummaryHostsTable(WordDocument assessmentDoc, OpenVas7Scan[] scans)
        {
            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S44", "Host Issue Summary"), HorizontalAlignmentType.Center, _defaultFontName, 24, true, false);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

            var widthsPercent = new[] { 52, 10, 6, 6, 6, 6, 14 };

            Table table = new Table(StandardBorderStyle.SingleLine);
            table.VerticalInsideBorder = new VerticalInsideBorder(StandardBorderStyle.Single);
            // Inside vertical borders are single lines in a transparent colour, so columns are not
            // separated by visible lines while the outer border stays.
            table.VerticalInsideBorder.Color = new Color(Drawing.Color.Transparent);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twips, 50);

            var headerRow = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S28", "Host"),IL8NHelper._getstring(category, "S32", "Open Ports"),IL8NHelper._getstring(category, "S22", "High"),IL8NHelper._getstring(category, "S30", "Med"),IL8NHelper._getstring(category, "S20", "Low"),IL8NHelper._getstring(category, "S31", "False"), "Highest CVSS" }, new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, widthsPercent);
            // With Header false, Word does not repeat the first row at the top of each page when
            // the table spans pages.
            headerRow.Header = ExtendedBoolean.False;

            // Bookmark ids are "Toc.2." plus a counter that starts at 1 and rises by one per scan,
            // so the third scan links to "Toc.2.3". A link lands somewhere only if a bookmark with
            // that name exists elsewhere in the document.
            var rowIndex = 1;
            double highestCVSS = 0;
            foreach (var scan in scans)
            {
                // The running maximum starts at 0, so an empty scans array shows 0.0 in the totals
                // row.
                highestCVSS = Math.Max(scan.cvssHighest, highestCVSS);

                string hostName = scan.ip;
                // The hostname is added in parentheses only when it is not empty, giving "ip
                // (hostname)"; otherwise the cell shows the ip alone.
                if (scan.hostname != "")
                    hostName += " (" + scan.hostname + ")";

                string bm = "Toc.2.";
                var hostNameParagraph = GetHyperlinkToBookmarkParagraph(bm + (rowIndex++).ToString(), hostName, "", assessmentDoc);
                hostNameParagraph.ParagraphMarkRunProperties.FontSize = 18;

                Paragraph HostHigh;
                // A nonzero High count is passed the red colour with the first flag after the size
                // set. Medium below gets red with that flag false, while the totals row sets it
                // for both.
                if (scan.totalIssuesHigh > 0)
                    HostHigh = OfficeApiUtil.CreateParagraph(scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, true, false, new Color("Red"));
                else
                    HostHigh = OfficeApiUtil.CreateParagraph(scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);

                Paragraph HostMedium;
                if (scan.totalIssuesMedium > 0)
                    HostMedium = OfficeApiUtil.CreateParagraph(scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false, new Color("Red"));
                else
                    HostMedium = OfficeApiUtil.CreateParagraph(scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);

                var HostLow = OfficeApiUtil.CreateParagraph(scan.totalIssuesLow.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
                var HostFalse = OfficeApiUtil.CreateParagraph(scan.totalIssuesFalsePositive.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
                var HostPorts = OfficeApiUtil.CreateParagraph(scan.totalPorts.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
                // The "0.0" format always shows one decimal, so 7.5 becomes "7.5" and 10 becomes
                // "10.0". The decimal separator follows the current culture.
                var HostHighCVSS = OfficeApiUtil.CreateParagraph(scan.cvssHighest.ToString("0.0"), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);

                OfficeApiUtil.AddRowToTable(table, new[] { hostNameParagraph, HostPorts, HostHigh, HostMedium, HostLow, HostFalse, HostHighCVSS }, new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, widthsPercent);
            }

            // Only the host count comes from this array. The other totals are the static fields
            // from GetTotals, so this row disagrees with the host rows if GetTotals last ran on
            // different scans.
            var footer_totals = IL8NHelper._getstring(category, "S39", "Total") + ": " + scans.Length.ToString();
            Paragraph HostName2 = OfficeApiUtil.CreateParagraph(footer_totals, HorizontalAlignmentType.Center, _defaultFontName, 18, false, false);
            Paragraph HostHigh2;
            if (totalHigh > 0)
                HostHigh2 = OfficeApiUtil.CreateParagraph(totalHigh.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, true, false, new Color("Red"));
            else
                HostHigh2 = OfficeApiUtil.CreateParagraph(totalHigh.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);

            Paragraph HostMedium2;
            if (totalMedium > 0)
                HostMedium2 = OfficeApiUtil.CreateParagraph(totalMedium.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, true, false, new Color("Red"));
            else
                HostMedium2 = OfficeApiUtil.CreateParagraph(totalMedium.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);

            var HostLow2 = OfficeApiUtil.CreateParagraph(totalLow.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
            var HostFalse2 = OfficeApiUtil.CreateParagraph(totalFalsePositive.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
            var HostPorts2 = OfficeApiUtil.CreateParagraph(totalOpenPorts.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
            var HostHighCVSS2 = OfficeApiUtil.CreateParagraph(highestCVSS.ToString("0.0"), HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
            OfficeApiUtil.AddRowToTable(table, new[] { HostName2, HostPorts2, HostHigh2, HostMedium2, HostLow2, HostFalse2, HostHighCVSS2 }, new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, widthsPercent);

            // Row 0 is the header row added first, shaded light grey.
            var c = Drawing.Color.FromArgb(213, 213, 213);
            SetRowColor(table, 0, c);

            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);

            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Running sums over all scans. They are reset and filled by GetTotals, and read by the pie
        /// chart and the hosts table's totals row.
        /// </summary>
        public static int totalOpenPorts = 0;
        public static int totalHigh = 0;
        public static int totalMedium = 0;
        public static int totalLow = 0;
        public static int totalFalsePositive = 0;
        public static int totalHosts = 0;


        /// <summary>
        /// Slice colours for the pie chart, one per severity.
        /// </summary>
        public static Drawing.Color HighColor = Drawing.Color.FromArgb(203, 29, 23);
        public static Drawing.Color MediumColor = Drawing.Color.FromArgb(188, 128, 0);
        public static Drawing.Color LowColor = Drawing.Color.FromArgb(83, 157, 203);
        public static Drawing.Color LogColor = Drawing.Color.FromArgb(213, 213, 213);
        public static Drawing.Color FalsePositiveColor = Drawing.Color.FromArgb(252, 252, 252);
        public static Drawing.Color logTextColor = Drawing.Color.FromArgb(34, 34, 34);

        /// <summary>
        /// A single shared font for the pie chart legend and labels, created once with the class.
        /// </summary>
        public static Drawing.Font chartFont = new Drawing.Font(_defaultFontName, 18);

        /// <summary>
        /// Resets all six totals to zero, then adds each scan's counts. haveIssues becomes true
        /// when any of the four severity totals is above zero; open ports do not count. For
        /// example, two scans with High 1 and 0 and Low 0 and 2 give totalHigh 1, totalLow 2,
        /// totalHosts 2 and haveIssues true. An empty array leaves everything at zero and
        /// haveIssues false.
        /// </summary>
        public static void GetTotals(OpenVas7Scan[] scans)
        {
            totalHigh = 0;
            totalMedium = 0;
            totalLow = 0;
            totalFalsePositive = 0;
            totalHosts = 0;
            totalOpenPorts = 0;

            foreach (var scan in scans)
            {
                totalHigh = totalHigh + scan.totalIssuesHigh;
                totalMedium = totalMedium + scan.totalIssuesMedium;
                totalLow = totalLow + scan.totalIssuesLow;
                totalFalsePositive = totalFalsePositive + scan.totalIssuesFalsePositive;
                totalHosts = totalHosts + 1;
                totalOpenPorts = totalOpenPorts + scan.totalPorts;
            }

            if (totalHigh > 0 || totalLow > 0 || totalMedium > 0 || totalFalsePositive > 0)
                haveIssues = true;
            else
                haveIssues = false;
        }

        /// <summary>
        /// Counts hosts per cleaned OS string, sorts from most to fewest, and adds one chart for
        /// each block of 25 entries. For example, 60 distinct OS values give charts of 25, 25 and
        /// 10, and every chart after the first gets "(continued)" in its title.
        /// </summary>
        public static void AddOsCharts(WordDocument assessmentDoc, OpenVas7Scan[] scans)
        {
            var dic = new Dictionary<string, int>();
            foreach (var scan in scans)
            {
                var os = CleanUpOs(scan.osCpe);
                if (dic.ContainsKey(os))
                    dic[os]++;
                else
                    dic.Add(os, 1);
            }

            // With no scans there is nothing to chart, and sortedList[0] below would throw on an
            // empty list.
            if (dic.Count < 1)
                return;

            var sortedList = dic.OrderBy(kv => kv.Value).ToList();
            sortedList.Reverse();

            // The top count is passed as maxX to every chunk, so all continued charts share one
            // X-axis scale with the first.
            var max = sortedList[0].Value;
            var itemCount = sortedList.Count;

            // lastSkip is the start index of the next chunk and itemCount the number of entries
            // not yet charted. The loop ends once itemCount reaches zero.
            int lastSkip = 0;
            while (true)
            {
                var maxGraph = 25;
                var size = Math.Min(itemCount, maxGraph);
                if (size <= 0)
                    return;

                var portionList = new List<KeyValuePair<string, int>>(sortedList.GetRange(lastSkip, size));
                var chartW = 600;
                var chartH = 145;

                if (portionList.Count > 3)
                    chartH = chartH + ((portionList.Count - 3) * 25);

                var t = IL8NHelper._getstring(category, "S48", "Detected Operating Systems");
                if (lastSkip != 0)
                    t = t + " (" + IL8NHelper._getstring(category, "S49", "continued") + ")";

                assessmentDoc.Body.Add(GetParagraphFromImage(GetGenericChart(portionList, chartW, chartH, t, max), chartW, chartH));

                lastSkip += size;
                itemCount -= size;
            }
        }

        /// <summary>
        /// Trims the value and maps an empty result to the localized "unknown". Otherwise it
        /// applies Utility.GetStringAfter with ":" twice. An exception from either call is
        /// swallowed, keeping the string from the last call that succeeded, and that string is
        /// trimmed again.
        /// </summary>
        public static string CleanUpOs(string os)
        {
            var s = os.Trim();
            if (s == "")
                return IL8NHelper._getstring(category, "S50", "unknown");

            try
            {
                s = Utility.GetStringAfter(s, ":");
                s = Utility.GetStringAfter(s, ":");
            }
            catch
            {
            }

            return s.Trim();
        }

        /// <summary>
        /// Counts results per NVT name, with one count for each result whose severity is exactly
        /// "High", "Medium" or "Low". Any other severity string is skipped, and the comparison is
        /// case-sensitive. An NVT with 3 such results on one host and 2 on another counts 5. The
        /// sorted counts are charted in blocks of 25 like AddOsCharts, but with at most two charts.
        /// </summary>
        public static void AddPortCharts(WordDocument assessmentDoc, OpenVas7Scan[] scans)
        {
            var dic = new Dictionary<string, int>();

            foreach (var scan in scans)
            {
                foreach (var nvt in scan.nvtList)
                {
                    foreach (var result in nvt.resultList)
                    {
                        if (result.severity != "High" && result.severity != "Medium" && result.severity != "Low")
                            continue;

                        if (dic.ContainsKey(nvt.nvtName))
                            dic[nvt.nvtName]++;
                        else
                            dic.Add(nvt.nvtName, 1);
                    }
                }
            }

            if (dic.Count < 1)
                return;

            List<KeyValuePair<string, int>> sortedList = dic.OrderBy(kv => kv.Value).ToList();
            sortedList.Reverse();

            var max = sortedList[0].Value;
            var itemCount = sortedList.Count;

            int lastSkip = 0;
            // Counts the charts added, and the method stops after the second one. For example, 70
            // NVT names give charts of 25 and 25, and the remaining 20 are not charted.
            int pageBreaks = 0;
            while (true)
            {
                var maxGraph = 25;
                var size = Math.Min(itemCount, maxGraph);
                if (size <= 0)
                    return;

                var portionList = new List<KeyValuePair<string, int>>(sortedList.GetRange(lastSkip, size));
                var chartW = 600;
                var chartH = 145;

                if (portionList.Count > 3)
                    chartH = chartH + ((portionList.Count - 3) * 25);

                var t = IL8NHelper._getstring(category, "S43", "# Issues by NVT");

                if (lastSkip != 0)
                    t = t + " (" + IL8NHelper._getstring(category, "S49", "continued") + ")";

                assessmentDoc.Body.Add(GetParagraphFromImage(GetGenericChart(portionList, chartW, chartH, t, max), chartW, chartH));

                lastSkip += size;
                itemCount -= size;

                pageBreaks++;
                if (pageBreaks == 2)
                    return;
            }
        }

        /// <summary>
        /// Draws a horizontal bar chart of the items in the given order, with labels cut to
        /// maxNvtNameLen. An item with value -1 becomes an empty label and a zero bar that only
        /// adds spacing. Data and labels are reversed together, so the caller's first item, the
        /// largest count, becomes the last data point.
        /// </summary>
        private static Drawing.Image GetGenericChart(List<KeyValuePair<string, int>> items, int w, int h, string title, int maxX)
        {
            List<Drawing.Color> colors = new List<Drawing.Color>();
            colors.Add(Drawing.Color.Red);
            colors.Add(Drawing.Color.Green);
            colors.Add(Drawing.Color.Purple);
            colors.Add(Drawing.Color.LightSkyBlue);
            colors.Add(Drawing.Color.OrangeRed);
            colors.Add(Drawing.Color.DarkBlue);
            colors.Add(Drawing.Color.Orange);
            colors.Add(Drawing.Color.Crimson);
            colors.Add(Drawing.Color.Chocolate);
            colors.Add(Drawing.Color.Beige);
            colors.Add(Drawing.Color.YellowGreen);
            colors.Add(Drawing.Color.Violet);
            colors.Add(Drawing.Color.Cyan);
            colors.Add(Drawing.Color.IndianRed);
            colors.Add(Drawing.Color.LemonChiffon);
            colors.Add(Drawing.Color.LightSeaGreen);
            colors.Add(Drawing.Color.AliceBlue);
            colors.Add(Drawing.Color.Honeydew);
            colors.Add(Drawing.Color.Violet);
            colors.Add(Drawing.Color.Teal);

            var w2 = w * 2;
            var h2 = h * 2;

            BarChart chart = new BarChart();
            chart.BackColor = System.Drawing.Color.White;
            chart.BarType = BarType.Pareto;
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Sum;
            chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.NumberWithUnits;

            chart.XAxisSettings.AxisLength = 630f;
            chart.DistBtwBars = 10;
            chart.BarWidth = 40;
            chart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Average;
            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Numbers;
            chart.YAxisSettings.RotationAngle = 45;
            chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.KeepOriginal;
            chart.BorderType = BorderType.NoBorder;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Integer;

            var data = new List<double>();
            var labels = new List<string>();
            var valueLabels = new List<string>();
            int max = 0;

            foreach (var item in items)
            {
                var val = item.Value;
                max = Math.Max(max, val);
                if (val == -1)
                {
                    valueLabels.Add("");
                    labels.Add("");
                    data.Add(0);//dummy entry to space out results
                    continue;
                }

                var displayedLabel = item.Key;

                if (displayedLabel.Length > maxNvtNameLen)
                    displayedLabel = displayedLabel.Substring(0, maxNvtNameLen) + "...";

                labels.Add(displayedLabel);
                valueLabels.Add(val.ToString());
                data.Add(val);

            }

            // A positive maxX from the caller replaces the local maximum, which keeps the scale
            // equal across continued charts.
            if (maxX > 0)
                max = maxX;

            valueLabels.Reverse();
            labels.Reverse();
            data.Reverse();

            var brushes = new MindFusion.Drawing.BrushCollection();
            foreach (var color in colors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(color));
            }

            chart.ChartBrushes = brushes;

            // The axis runs to at least 5 and uses steps of 1 up to 10. For example, a top count
            // of 3 gives a 0 to 5 axis in steps of 1, and a top count of 40 gives an axis to 40
            // with the default step.
            chart.XAxisSettings.MaxValue = Math.Max(max, 5);

            if (chart.XAxisSettings.MaxValue <= 10)
                chart.XAxisSettings.AxisDelta = 1;

            chart.Data = data;
            chart.YLabels = labels;
            // The Y range is 0 to the number of bars, including any -1 spacer entries.
            chart.YAxisSettings.MaxValue = data.Count;
            chart.YAxisSettings.MinValue = 0;

            chart.Size = new System.Drawing.Size(w2, h2);
            chart.TopLabelType = LabelType.Values;
            chart.TopLabels.Add(valueLabels);
            chart.TopLabels.Add(valueLabels);
            chart.TopLabels.Add(valueLabels);
            chart.TopLabels.Add(valueLabels);
            chart.TopLabels.Add(valueLabels);
            chart.TopLabelOffset = 12;
            chart.TitleText = title;


            var smallFont = new Drawing.Font(_defaultFontName, 16);
            var bigFont = new Drawing.Font(_defaultFontName, 18);

            chart.LegendFont = smallFont;
            chart.LabelFont = smallFont;
            chart.YAxisSettings.LabelFont = smallFont;
            chart.XAxisSettings.LabelFont = smallFont;
            chart.XAxisSettings.TitleLabelFont = smallFont;
            chart.TitleFont = bigFont;

            var bmp = new Drawing.Bitmap(w2, h2);

            chart.DrawToBitmap(bmp, new Drawing.Rectangle(0, 0, w2, h2));
            chart.Dispose();
            return bmp;
        }

        static IReportStyle _reportStyle = null;
        /// <summary>
        /// Draws a single-colour horizontal bar chart with one bar per host ip, valued by its
        /// highest CVSS and labelled with one decimal. The dictionary's key order is reversed along
        /// with the values and labels. The X axis runs to at least 10, the top of the CVSS range,
        /// and is extended only when a value is above 10. Its title and subtitle are localized
        /// strings.
        /// </summary>
        private static Drawing.Image GetTopCvssRiskBarChart(Dictionary<string, double> items, int w, int h)
        {
            List<Drawing.Color> colors = new List<Drawing.Color>();
            colors.Add(Drawing.Color.Red);

            var w2 = w * 2;
            var h2 = h * 2;

            BarChart chart = new BarChart();
            chart.BackColor = System.Drawing.Color.White;
            chart.BarType = BarType.Pareto;
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Sum;
            chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.NumberWithUnits;

            chart.XAxisSettings.AxisLength = 800f;
            chart.DistBtwBars = 10;
            chart.BarWidth = 40;
            chart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Average;
            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Numbers;
            chart.YAxisSettings.RotationAngle = 45;
            chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.KeepOriginal;
            chart.BorderType = BorderType.NoBorder;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Integer;

            var data = new List<double>();
            var labels = new List<string>();
            var valueLabels = new List<string>();
            double max = 0;

            foreach (var item in items.Keys)
            {
                var val = items[item];

                labels.Add(item);
                valueLabels.Add(val.ToString("0.0"));
                data.Add(val);

                max = Math.Max(max, val);
            }

            valueLabels.Reverse();
            labels.Reverse();
            data.Reverse();

            var brushes = new MindFusion.Drawing.BrushCollection();
            foreach (var color in colors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(color));
            }

            chart.ChartBrushes = brushes;

            chart.XAxisSettings.MaxValue = Math.Max(max, 10);

            chart.Data = data;
            chart.YLabels = labels;
            chart.YAxisSettings.MaxValue = data.Count;
            chart.YAxisSettings.MinValue = 0;

            chart.Size = new System.Drawing.Size(w2, h2);
            chart.TopLabelType = LabelType.Values;
            chart.TopLabels.Add(valueLabels);
            chart.TopLabels.Add(valueLabels);
            chart.TopLabels.Add(valueLabels);
            chart.TopLabels.Add(valueLabels);
            chart.TopLabels.Add(valueLabels);
            chart.TopLabelOffset = 12;
            chart.TitleText = IL8NHelper._getstring(category, "S45", "Top Highest Risk");
            chart.SubTitleText = IL8NHelper._getstring(category, "S46", "(By CVSS Score)");

            var smallFont = new Drawing.Font(_defaultFontName, 16);
            var bigFont = new Drawing.Font(_defaultFontName, 18);

            chart.LegendFont = smallFont;
            chart.LabelFont = smallFont;
            chart.YAxisSettings.LabelFont = smallFont;
            chart.XAxisSettings.LabelFont = smallFont;
            chart.XAxisSettings.TitleLabelFont = smallFont;
            chart.TitleFont = bigFont;

            var bmp = new Drawing.Bitmap(w2, h2);

            chart.DrawToBitmap(bmp, new Drawing.Rectangle(0, 0, w2, h2));
            chart.Dispose();
            return bmp;
        }
    }
}
