/*
 * Builds a vulnerability scan detail report as a Word document from an array of scan results: a
 * cover page, a hyperlinked table of contents, a summary section with charts and a host table,
 * then one detail section per host. GenerateDocument drives the whole build. It sorts the scans
 * and calls GetTotals to fill the static severity totals and the haveIssues flag. It then calls
 * the summary, detail and per-host builders, which read those statics and the static _reportStyle.
 * Charts are drawn with MindFusion into bitmaps and embedded as PNG pictures. Bookmarks named
 * "Toc.2.n" tie the host sections to links elsewhere, so every loop must walk the scans in the
 * same order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using Color = Independentsoft.Office.Word.Color;
using Image = System.Drawing.Image;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Row = Independentsoft.Office.Word.Tables.Row;
using Section = Independentsoft.Office.Word.Sections.Section;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment
{
    /// <summary>
    /// All members are static and share mutable static fields. A report is built by calling
    /// GenerateDocument or GenerateDocumentBytes, which set _reportStyle and reset the totals
    /// before any helper reads them; calling the chart or table helpers on their own uses whatever
    /// values the last run left behind.
    /// </summary>
    public class ReportOpenVas5
    {
        /// <summary>
        /// Resource category passed to every IL8NHelper._getstring lookup in this class, always
        /// paired with a key such as "S2" and an English fallback text.
        /// </summary>
        private static string category = "VulnerabilityScanDetailReport";

        public static string alternateRowColor = "FFFFDC";
        public static string domianHeadingSize = "28";
        public static string domianHeadingColor = "555555";
        /// <summary>
        /// When false, AddBookmark writes nothing. AddHyperlinkToBookmark and
        /// GetHyperlinkToBookmarkParagraph do not read this flag.
        /// </summary>
        public static bool withHyperLinks = true;
        public static string[] printerExcludes = new string[] {"xps", "document image", "snagit", "fax"};
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Default text color set in CreateStyles, and the text and bottom-border color of the
        /// Heading11 style used for every section title here.
        /// </summary>
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Color _black = new Color(System.Drawing.Color.Black);
        /// <summary>
        /// Color given to the text run inside each hyperlink built by AddHyperlinkToBookmark and
        /// GetHyperlinkToBookmarkParagraph.
        /// </summary>
        public static Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static int _spacesBetweenSections = 5;
        /// <summary>
        /// Upper bound on the number of distinct ports GetPortDictionary returns for a host's
        /// stacked bar chart, and the cap AddScanTable applies when it sizes that chart's height.
        /// </summary>
        public static int maxToGraph = 25;

        /// <summary>
        /// Set by GetTotals: true when the summed High, Medium, Low or False Positive counts are
        /// above zero. Log results are not counted, so a scan with only Log results leaves it
        /// false. GenerateDocument, AddSummary and the chart builders branch on it.
        /// </summary>
        public static bool haveIssues = false;

        /// <summary>
        /// Severity colors shared by the pie chart, the severity bar chart, the per-port stacked
        /// chart and the shaded header rows of each issue table in AddScanTable. In 3D chart mode
        /// their alpha is replaced by _reportStyle.GetAlphaValue().
        /// </summary>
        public static System.Drawing.Color HighColor = System.Drawing.Color.FromArgb(203, 29, 23);
        public static System.Drawing.Color MediumColor = System.Drawing.Color.FromArgb(188, 128, 0);
        public static System.Drawing.Color LowColor = System.Drawing.Color.FromArgb(83, 157, 203);
        public static System.Drawing.Color LogColor = System.Drawing.Color.FromArgb(213, 213, 213);
        public static System.Drawing.Color FalsePositiveColor = System.Drawing.Color.FromArgb(252, 252, 252);
        public static System.Drawing.Color logTextColor = System.Drawing.Color.FromArgb(34, 34, 34);

        /// <summary>
        /// One font object shared by the pie chart and the stacked port chart for legend, label,
        /// axis and title text.
        /// </summary>
        public static System.Drawing.Font chartFont = new System.Drawing.Font(_defaultFontName, 18);
        /// <summary>
        /// Totals over all scans, reset to zero and filled by GetTotals. GetSummaryPieChart,
        /// GetScanDetailBarChartNew and the totals row of AddSummaryHostsTable read them, so
        /// GetTotals must run before any of those.
        /// </summary>
        public static int totalOpenPorts = 0;
        public static int totalHigh = 0;
        public static int totalMedium = 0;
        public static int totalLow = 0;
        public static int totalFalsePositive = 0;
        public static int totalHosts = 0;

        /// <summary>
        /// Assigned at the start of GenerateDocument. The chart builders call GetAlphaValue on it
        /// in 3D mode and the section builders call GetChartQuality on it, so it must be set before
        /// they run.
        /// </summary>
        static IReportStyle _reportStyle = null;

        /// <summary>
        /// Runs GenerateDocument against an in-memory stream and returns its contents. Because
        /// GenerateDocument swallows exceptions and returns before saving when there are no scans,
        /// the array can be empty.
        /// </summary>
        public static byte[] GenerateDocumentBytes(IReportStyle reportStyle, string reportName, NetworkAssessmentModel data, OpenVas5Scan[] scans)
        {
            MemoryStream outMemoryStream = new MemoryStream();

            GenerateDocument(reportStyle, reportName, outMemoryStream, data, scans);

            // ToArray copies the whole written buffer regardless of the stream's current position,
            // so no rewind is needed after Save.
            return outMemoryStream.ToArray();
        }

        /// <summary>
        /// Writes the complete report to outStream. The cover page is built first; after that, with
        /// at least one scan, it adds the table of contents, the summary section ("1 - ...") and
        /// the details section ("2 - ...") with one sub-section per host, then saves. The thread
        /// culture in effect on entry is put back at the end when the method runs through to its
        /// final statement.
        /// </summary>
        public static void GenerateDocument(IReportStyle reportStyle, string reportName, Stream outStream, NetworkAssessmentModel data, OpenVas5Scan[] scans)
        {
            var cultureOld = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            try
            {
                // Sorts a copy with OpenVas5ScanComparerByIp so the table of contents, the summary
                // host table and the detail sections all list hosts in one order. The "Toc.2.n"
                // links in the first two point to bookmarks in the third by position n, so that
                // shared order is what keeps every link on the right host.
                List<OpenVas5Scan> list = new List<OpenVas5Scan>(scans);
                OpenVas5ScanComparerByIp ipComparer = new OpenVas5ScanComparerByIp();
                list.Sort(ipComparer);
                scans = list.ToArray();

                // The report is portrait only: the style flag and the section's page size are both
                // set for portrait before headers and the cover table are added.
                _reportStyle.IsLandscape = false;

                var assessmentDoc = new WordDocument();
                var pageMargins = OfficeWordAPIUtil.Margins;

                var assessmentSection = new Section();
                assessmentSection.PageMargins = pageMargins;
                assessmentSection.PageSize = _reportStyle.GetPortraitPageSize();
                assessmentDoc.Body.Section = assessmentSection;

                // Defines Heading11, Heading21 and Heading31 plus the default run and paragraph
                // properties; the section titles added below refer to "Heading11" by name.
                CreateStyles(assessmentDoc);

                // Header padding is set before SetHeadersAndFooters so the style object can apply
                // it while it builds the headers.
                _reportStyle.HeaderPadding = 81;
                _reportStyle.SetHeadersAndFooters(
                    assessmentDoc, 
                    IL8NHelper._getstring(category, "S2", "Vulnerability Scan Detail Report"),
                    IL8NHelper._getstring(category, "S1",  "SECURITY ASSESSMENT")                    
                    );

                // Only a null name falls back to the localized report title; an empty string is
                // kept as given and appears on the cover as is.
                if (reportName == null) reportName = IL8NHelper._getstring(category, "S2", "Vulnerability Scan Detail Report"); 

                // Two-line report name (the "Security Assessment" label, then the report title)
                // that AddCoverTable reads when it builds the cover page.
                _reportStyle.ReportName = new List<string>
                {
                    IL8NHelper._getstring(category, "S3", "Security Assessment"),
                    reportName
                };

                _reportStyle.AddCoverTable(assessmentDoc);

                OfficeApiUtil.AddPageBreak(assessmentDoc);

                // With a null or empty scan array the method returns here, so the cover page built
                // above is never saved and nothing is written to outStream.
                if ((scans == null) || (scans.Length < 1)) return;

                // Must run before any summary or chart code, because it fills totalHigh,
                // totalMedium, totalLow, totalFalsePositive, totalOpenPorts and haveIssues, which
                // those methods read.
                GetTotals(scans);

                // Table of Contents
                OfficeApiUtil.AddParagraph(
                    assessmentDoc,
                    IL8NHelper._getstring(category, "S4", "Table of Contents"),
                    "Heading11",
                    _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                // First two table-of-contents entries: "1 - Summary" linking to the anchor
                // "Summary.1" and "2 - Details" linking to "Details.2"; the counter is 2 once the
                // second entry is written.
                int sectionCounter1 = 1;
                AddHyperlinkToBookmark("Summary." + 1, IL8NHelper._getstring(category, "S5", "Summary"), $"{sectionCounter1} - ", assessmentDoc);
                sectionCounter1++;
                AddHyperlinkToBookmark("Details." + 2, IL8NHelper._getstring(category, "S6", "Details"), $"{sectionCounter1} - ", assessmentDoc);

                int sectionCounter2 = 1;
                foreach (OpenVas5Scan scan in scans)
                {
                    string hostname = scan.ip;
                    // Host label used throughout the report: the IP alone, or "ip (hostname)" when
                    // the hostname is not an empty string.
                    if (scan.hostname != "") hostname += " (" + scan.hostname + ")";


                    // sectionCounter1 is still 2 here, so the anchors are "Toc.2.1", "Toc.2.2" and
                    // so on, matching the bookmarks written before each host heading in the detail
                    // loop below. The leading tab in the prefix indents these entries under "2 -
                    // Details".
                    AddHyperlinkToBookmark(
                        $"Toc.{sectionCounter1}.{sectionCounter2}", 
                        hostname,
                        $"\t{sectionCounter1}.{sectionCounter2} - ",
                        assessmentDoc);

                    sectionCounter2++;
                }

                // Reset so the detail loop numbers hosts 1, 2, 3 in the same order the table of
                // contents used.
                sectionCounter1 = 1;
                if (scans != null && scans.Length > 0)
                {
                    OfficeApiUtil.AddPageBreak(assessmentDoc);

                    // Summary
                    AddBookmark(IL8NHelper._getstring(category, "S5", "Summary") + "." + 1, assessmentDoc);
                    OfficeApiUtil.AddParagraph(
                        assessmentDoc,
                        "1 - " + IL8NHelper._getstring(category, "S5", "Summary"),
                        "Heading11",
                        _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);

                    // With issues, the summary shows the intro text, pie chart, host table and
                    // other charts; without issues, only the "not detected any vulnerabilities"
                    // message is shown.
                    if (haveIssues)
                    {
                        Paragraph message = OfficeApiUtil.CreateParagraph(
                            IL8NHelper._getstring(category, "S10", "This report gives details on hosts that were tested and issues that were found. Please follow the recommended steps and procedures to mitigate these threats."),
                            HorizontalAlignmentType.Center,
                            _defaultFontName,
                            20);
                        assessmentDoc.Body.Add(message);

                        // forSummary is false, so AddSummary also adds the top CVSS risk chart
                        // after the host table.
                        AddSummary(assessmentDoc, scans, false, reportStyle);
                    }
                    else
                    {
                        Paragraph message = OfficeApiUtil.CreateParagraph(
                            IL8NHelper._getstring(category, "S53", "Our scan has not detected any vulnerabilities."),
                            HorizontalAlignmentType.Center,
                            _defaultFontName,
                            20);
                        assessmentDoc.Body.Add(message);

                        OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }


                    OfficeApiUtil.AddPageBreak(assessmentDoc);

                    // Details
                    AddBookmark(IL8NHelper._getstring(category, "S6", "Details") + ".2", assessmentDoc);
                    OfficeApiUtil.AddParagraph(
                        assessmentDoc,
                        "2 - " + IL8NHelper._getstring(category, "S7", "Scan Details"),
                        "Heading11",
                        _defaultFontName);

                    // With issues the details section opens with the overall severity bar chart;
                    // otherwise it shows the same no-vulnerabilities message used in the summary.
                    if (haveIssues) AddScanDetails(assessmentDoc, scans);
                    else
                    {
                        Paragraph message = OfficeApiUtil.CreateParagraph(
                            IL8NHelper._getstring(category, "S53", "Our scan has not detected any vulnerabilities."),
                            HorizontalAlignmentType.Center,
                            _defaultFontName,
                            20);
                        assessmentDoc.Body.Add(message);

                        OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    foreach (OpenVas5Scan scan in scans)
                    {
                        // A page break precedes every host section except the first one when there
                        // are no issues, so in that case the first host follows the
                        // no-vulnerabilities message on the same page.
                        if (haveIssues || sectionCounter1 > 1) OfficeApiUtil.AddPageBreak(assessmentDoc);
                        
                        // Host n is bookmarked "Toc.2.n", the anchor targeted by both the
                        // table-of-contents entry and the host cell link in AddSummaryHostsTable.
                        AddBookmark("Toc.2." + sectionCounter1, assessmentDoc);

                        string hostname = scan.ip;
                        if (scan.hostname != "") hostname += " (" + scan.hostname + ")";                            

                        // Heading numbering "2.n - " matches the "\t2.n - " prefix used for the
                        // same host in the table of contents.
                        OfficeApiUtil.AddParagraph(assessmentDoc, "2." + sectionCounter1 + " - " + hostname, "Heading11", _defaultFontName);

                        AddScanTable(assessmentDoc, scan);

                        sectionCounter1++;
                    }
                }                                        

                // Document settings and a proof state are written just before saving; they change
                // no content.
                assessmentDoc.Settings.HideGrammaticalErrors = Independentsoft.Office.ExtendedBoolean.False;
                assessmentDoc.Settings.HideSpellingErrors = Independentsoft.Office.ExtendedBoolean.False;

                var proofState = new ProofState();
                proofState.GrammaticalCheckingState = ProofStateType.None;
                proofState.SpellCheckingState = ProofStateType.None;
                assessmentDoc.Settings.ProofState = proofState;


                // Saving is the last step inside the try, so any exception in the build skips it.
                assessmentDoc.Save(outStream);

            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            // Restores the culture captured on entry. The early return for an empty scan list and
            // the exception path both bypass nothing here except that early return, which leaves
            // the method before this line.
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureOld;
        }

        /// <summary>
        /// Writes an empty bookmark (a start immediately followed by its end) at the current end of
        /// the body, marking the place a hyperlink Anchor with the same name jumps to.
        /// </summary>
        public static void AddBookmark(string bookmarkName, WordDocument document)
        {
            // Return early if the global setting is off (e.g., when building a PDF).
            if (!withHyperLinks)
                return;

            // Create a BookmarkStart instance.
            var bookmarkStart = new BookmarkStart();
            bookmarkStart.Name = bookmarkName;
            // The numeric ID comes from the name's hash, negated when negative so it is positive;
            // for example a hash of -123 becomes 123. The start and end share this ID so they form
            // one pair.
            int bookMarkId = bookmarkName.GetHashCode();
            if (bookMarkId < 0)
            {
                bookMarkId = 0 - bookMarkId;
            }
            bookmarkStart.ID = (long)bookMarkId;
            document.Body.Add(bookmarkStart);

            // Create a BookmarkEnd instance.
            var bookmarkEnd = new BookmarkEnd();
            bookmarkEnd.ID = (long)bookMarkId;
            document.Body.Add(bookmarkEnd);
        }

        /// <summary>
        /// Appends a one-paragraph table-of-contents line: plain prefix text followed by a colored
        /// hyperlink whose Anchor is the bookmark name, with a "Jump to ..." tooltip built from the
        /// link text.
        /// </summary>
        public static void AddHyperlinkToBookmark(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document)
        {
            // Create a paragraph and adjust the paragraph spacing.
            var paragraph = new Paragraph();
            // Zero space after each paragraph keeps consecutive table-of-contents lines tight.
            paragraph.Spacing = new Independentsoft.Office.Word.Spacing
            {
                After = 0
            };

            // Create a Run for the non-hyperlink text.
            var nonHyperlinkRun = new Run();
            // PreserveSpace keeps leading tabs and the spaces in prefixes such as "\t2.1 - ",
            // which would otherwise be collapsed.
            var nonHyperlink = new Text(nonHyperlinkText)
            {
                PreserveSpace = true
            };
            nonHyperlinkRun.Add(nonHyperlink);
            paragraph.Add(nonHyperlinkRun);

            // Create a Run for the hyperlink text.
            var hyperlinkRun = new Run();
            // An internal link: Anchor holds a bookmark name rather than an address, and History
            // is turned off.
            var hyperlink = new Hyperlink()
            {
                History = Independentsoft.Office.ExtendedBoolean.False,
                Anchor = bookmarkId,
                ToolTip = $"{IL8NHelper._getstring(category,"S8", "Jump to")} {hyperlinkText}"
            };

            var hyperlinkTextElement = new Text(hyperlinkText);

            // Set the run's color.
            hyperlinkRun.Color = new Independentsoft.Office.Word.RunContentColor(hyperLinkColor);
            hyperlinkRun.Add(hyperlinkTextElement);
            // The colored run goes inside the Hyperlink element, and the hyperlink then goes into
            // the paragraph after the plain prefix run.
            hyperlink.Add(hyperlinkRun);
            paragraph.Add(hyperlink);

            // Add the completed paragraph to the document.
            document.Body.Add(paragraph);
        }

        /// <summary>
        /// Same construction as AddHyperlinkToBookmark, but it returns the paragraph instead of
        /// appending it, and it sets the link run to size 18 in the default font so it matches
        /// other table cells. AddSummaryHostsTable uses it for the clickable host column.
        /// </summary>
        public static Paragraph GetHyperlinkToBookmarkParagraph(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document)
        {
            // Create a paragraph and adjust the paragraph spacing.
            var paragraph = new Paragraph();
            paragraph.Spacing = new Independentsoft.Office.Word.Spacing
            {
                After = 0
            };

            // Create a Run for the non-hyperlink text.
            var nonHyperlinkRun = new Run();
            var nonHyperlink = new Text(nonHyperlinkText)
            {
                PreserveSpace = true
            };
            nonHyperlinkRun.Add(nonHyperlink);
            paragraph.Add(nonHyperlinkRun);

            // Create a Run for the hyperlink text.
            var hyperlinkRun = new Run();
            var hyperlink = new Hyperlink()
            {
                History = Independentsoft.Office.ExtendedBoolean.False,
                Anchor = bookmarkId,
                ToolTip = $"{IL8NHelper._getstring(category, "S8", "Jump to")} {hyperlinkText}"
            };

            var hyperlinkTextElement = new Text(hyperlinkText);

            // Set the run's color.
            hyperlinkRun.Color = new Independentsoft.Office.Word.RunContentColor(hyperLinkColor);
            // Size 18 matches the size passed for every other cell in the summary host table.
            hyperlinkRun.FontSize = 18;
            hyperlinkRun.AsciiFont = _defaultFontName;
            hyperlinkRun.HighAnsiFont = _defaultFontName;

            hyperlinkRun.Add(hyperlinkTextElement);
            hyperlink.Add(hyperlinkRun);
            paragraph.Add(hyperlink);

            // Return the completed paragraph.
            return paragraph;
        }

        /// <summary>
        /// Replaces the document's style definitions with three custom heading paragraph styles
        /// plus defaults: gray text, size 20, the default font for ASCII text and no space after
        /// paragraphs.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {

            StyleDefinitions definitions = new StyleDefinitions();

            // Heading11 is the style the section and host titles in GenerateDocument use.
            Independentsoft.Office.Word.Styles.Style style11 = CreateStyle("Heading11", 32, _gray65);
            definitions.Styles.Add(style11);

            Independentsoft.Office.Word.Styles.Style style21 = CreateStyle("Heading21", 20, _black);
            definitions.Styles.Add(style21);

            Independentsoft.Office.Word.Styles.Style style31 = CreateStyle("Heading31", 24, _black);
            definitions.Styles.Add(style31);

            definitions.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
            definitions.DefaultProperties.RunProperties.FontSize = 20;
            definitions.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            definitions.DefaultProperties.ParagraphProperties.Spacing = new Independentsoft.Office.Word.Spacing { After = 0 };

            // Assigning a new StyleDefinitions object replaces whatever styles the document had,
            // so this must run before any content that refers to these style IDs.
            doc.StyleDefinitions = definitions;
        }

        /// <summary>
        /// Builds one paragraph style whose ID and display name are both the given name. Text uses
        /// the theme's major fonts at the given size, not bold, in runColor, with a single bottom
        /// border in the same color.
        /// </summary>
        public static Independentsoft.Office.Word.Styles.Style CreateStyle(string name, int fontSize, Color runColor)
        {
            Independentsoft.Office.Word.Styles.Style style = new Independentsoft.Office.Word.Styles.Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;

            // Border under the heading paragraph, drawn in the heading's own text color.
            BottomBorder bottomBorder = new BottomBorder(StandardBorderStyle.Single);
            bottomBorder.Space = 2;
            bottomBorder.Width = 4;
            bottomBorder.Color = runColor;

            style.ParagraphProperties.BottomBorder = bottomBorder;
            style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;

            // 200 after the paragraph and a line value of 240 with the Auto rule.
            Independentsoft.Office.Word.Spacing spacing = new Independentsoft.Office.Word.Spacing();
            spacing.After = 200;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;
            style.ParagraphProperties.Spacing = spacing;

            // Theme font slots for each script type, so heading text follows the document theme
            // rather than a named font.
            style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorEastAsia;
            style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBidirectional;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);

            return style;
        }


        /// <summary>
        /// Shades every cell of one row. The table content at rowIndex must be a Row, or the cast
        /// throws; every caller passes 0 or 1 after at least that many rows have been added.
        /// </summary>
        private static void SetRowColor(Table table, int rowIndex, System.Drawing.Color rowColor)
        {
            Row row = (Row)table.Content[rowIndex];

            foreach (Cell cell in row.Content)
            {
                SetCellShade(cell, rowColor);
            }

        }

        /// <summary>
        /// Fills the cell background with the given color using a nil shading pattern, so only the
        /// background color shows.
        /// </summary>
        private static void SetCellShade(Cell cell, System.Drawing.Color cellColor)
        {
            ShadingPattern shadingPattern = ShadingPattern.NilShadingPattern;
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
            shading.BackgroundColor = new Color(cellColor);

            cell.Shading = shading;
        }

        /// <summary>
        /// Encodes the image as PNG into memory and wraps the picture built from those bytes in a
        /// run inside a new paragraph. width and height are the display size; the bitmap itself may
        /// be larger.
        /// </summary>
        private static Paragraph GetParagraphFromImage(System.Drawing.Image bmp, int width, int height)
        {
            var paragraph = new Paragraph();

            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Png);
            byte[] imageBytes = ms.ToArray();

            DrawingObject pic = Graphics.GetPicture(imageBytes, width, height);
            var run = new Run();
            run.Add(pic);
            paragraph.Add(run);

            return paragraph;
        }

        /// <summary>
        /// Draws the overall severity pie chart from the static totals, so GetTotals must have run.
        /// The chart and bitmap are twice the requested size; callers embed the result at the
        /// requested size, giving it twice the pixel density.
        /// </summary>
        public static System.Drawing.Image GetSummaryPieChart(int width, int height, bool is3D)
        {
            List<System.Drawing.Color> colors = new List<System.Drawing.Color>();

            int w = width * 2;
            int h = height * 2;

            PieChart chart = new PieChart();
            chart.Size = new System.Drawing.Size(w, h);

            if (is3D)
            {
                chart.PieType = PieType.Pie3D;
                chart.Pie3DThickness = 8;
            }
            else
            {
                chart.PieType = PieType.Pie;
            }

            chart.BackColor = System.Drawing.Color.White;
            chart.LegendWidth = 200;

            chart.ResizeType = ResizeType.AutoSize;

            List<int> vals = new List<int>();
            List<string> legendLabels = new List<string>();
            List<string> outerLabels = new List<string>();

            // A slice, its color, legend text and outer label are added only for categories with a
            // non-zero total, so the four lists always stay the same length and aligned.
            if ((totalFalsePositive) > 0)
            {
                colors.Add(FalsePositiveColor);
                vals.Add(totalFalsePositive);
                legendLabels.Add(IL8NHelper._getstring(category, "S19", "False Positive"));
                outerLabels.Add("" + totalFalsePositive);
            }

            if ((totalLow) > 0)
            {
                colors.Add(LowColor);
                vals.Add(totalLow);
                legendLabels.Add(IL8NHelper._getstring(category, "S20", "Low"));
                outerLabels.Add("" + totalLow);
            }

            if ((totalMedium) > 0)
            {
                colors.Add(MediumColor);
                vals.Add(totalMedium);
                legendLabels.Add(IL8NHelper._getstring(category, "S21", "Medium"));
                outerLabels.Add("" + totalMedium);
            }

            if ((totalHigh) > 0)
            {
                colors.Add(HighColor);
                vals.Add(totalHigh);
                legendLabels.Add(IL8NHelper._getstring(category, "S22", "High"));
                outerLabels.Add("" + totalHigh);
            }

            // The four lists are reversed together so High comes first. For example, totals High
            // 3, Medium 0, Low 5, False Positive 0 give vals [5, 3] and colors [Low, High], which
            // become [3, 5] and [High, Low].
            outerLabels.Reverse();
            vals.Reverse();
            legendLabels.Reverse();
            colors.Reverse();


            chart.Data = vals;
            chart.LegendLabels = legendLabels;

            // Brushes are added in the same order as the values, so slice i is painted with
            // colors[i].
            BrushCollection brushes = new BrushCollection();

            foreach (var color in colors)
            {

                if (is3D)
                {
                    // In 3D mode each color keeps its RGB values but takes the alpha from the
                    // report style.
                    brushes.Add(new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(_reportStyle.GetAlphaValue(), color)));
                }
                else
                {
                    brushes.Add(new MindFusion.Drawing.SolidBrush(color));
                }
            }
            chart.ChartBrushes = brushes;


            // Each slice's outer label is its count as text, as built above.
            chart.OuterLabelType = LabelType.Value;
            chart.OuterLabels = outerLabels;
            chart.FontName = _defaultFontName;

            chart.LegendFont = chartFont;
            chart.LabelFont = chartFont;

            chart.LegendBorderMargin = 5;
            chart.RadiusLength = 150;

            chart.BorderType = BorderType.Round;


            // The chart is rendered into a new bitmap and disposed; the bitmap is returned and
            // owned by the caller.
            Image bmp = new Bitmap(w, h);
            chart.DrawToBitmap((Bitmap)bmp, new System.Drawing.Rectangle(0, 0, w, h));
            chart.Dispose();
            return bmp;
        }



        /// <summary>
        /// Returns a port stacked bar chart image for a specified OpenVAS scan
        /// </summary>
        private static Image GetPortStackedBarChart(OpenVas5Scan scan, int width, int height, bool is3D)
        {
            // Color order High, Medium, Low, False Positive matches the order in which the four
            // series are written into the data string below, and the legend order.
            List<System.Drawing.Color> colors = new List<System.Drawing.Color>
            {
                HighColor,
                MediumColor,
                LowColor,
                FalsePositiveColor
            };

            int w = width * 2;
            int h = height * 2;

            var chart = new BarChart();
            chart.Size = new System.Drawing.Size(w, h);

            if (is3D)
            {
                chart.BarType = BarType.Quader;
            }
            else
            {
                chart.BarType = BarType.Bar;
            }
            // Stacked horizontal bars: one bar per port, each split into the four severity counts.
            chart.BarSeriesLayout = BarSeriesLayout.Stacked;
            chart.Horizontal = true;
            chart.BackColor = System.Drawing.Color.White;
            chart.ResizeType = ResizeType.AutoSize;

            chart.TitleText = IL8NHelper._getstring(category, "S23", "Issues By Listening Port");
            chart.SubTitleText = scan.ip;
            chart.SubTitleFont = new System.Drawing.Font(_defaultFontName, 14);

            List<string> legendLabels = new List<string>();
            List<string> labels = new List<string>();

            BrushCollection brushes = new BrushCollection();

            foreach (var color in colors)
            {
                if (is3D)
                {
                    brushes.Add(new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(_reportStyle.GetAlphaValue(), color)));
                }
                else
                {
                    brushes.Add(new MindFusion.Drawing.SolidBrush(color));
                }
            }
            chart.ChartBrushes = brushes;



            // Per-port counters for each severity and for the total, all keyed by the port display
            // text.
            Dictionary<string, int> cPortHighDictionary = new Dictionary<string, int>();
            Dictionary<string, int> cPortMediumDictionary = new Dictionary<string, int>();
            Dictionary<string, int> cPortLowDictionary = new Dictionary<string, int>();
            Dictionary<string, int> cPortFalsePositiveDictionary = new Dictionary<string, int>();
            Dictionary<string, int> cPortTotalDictionary = new Dictionary<string, int>();

            // The ports to chart, at most maxToGraph of them and already in display order; every
            // loop below walks these keys, so series values and labels line up.
            Dictionary<string, int> cPortDictionary = GetPortDictionary(scan.resultList);

            // Every chosen port starts at zero in all five counters so later increments and
            // lookups cannot miss a key.
            foreach (var kvp in cPortDictionary)
            {
                string portDisplay = kvp.Key;
                cPortHighDictionary.Add(portDisplay, 0);
                cPortMediumDictionary.Add(portDisplay, 0);
                cPortLowDictionary.Add(portDisplay, 0);
                cPortFalsePositiveDictionary.Add(portDisplay, 0);
                cPortTotalDictionary.Add(portDisplay, 0);
            }

            foreach (OpenVas5Result r in scan.resultList)
            {
                string pd = r.portDisplay;
                // Results on ports that GetPortDictionary did not select are skipped.
                if (!cPortDictionary.ContainsKey(pd)) continue;
                // Case-insensitive match. Results with any other threat, such as Log, are not
                // counted, though a Log-only port can still appear in the chart with zero-length
                // bars.
                if (r.threat.ToUpper() == "HIGH")
                {
                    cPortHighDictionary[pd]++;
                    cPortTotalDictionary[pd]++;
                }
                else if (r.threat.ToUpper() == "MEDIUM")
                {
                    cPortMediumDictionary[pd]++;
                    cPortTotalDictionary[pd]++;
                }
                else if (r.threat.ToUpper() == "LOW")
                {
                    cPortLowDictionary[pd]++;
                    cPortTotalDictionary[pd]++;
                }
                else if (r.threat.ToUpper() == "FALSE POSITIVE")
                {
                    cPortFalsePositiveDictionary[pd]++;
                    cPortTotalDictionary[pd]++;
                }
            }

            // Largest per-port total; the X axis is only forced to 10 when this is below 10,
            // otherwise the chart picks its own maximum.
            int maxTotalPerPort = 0;
            foreach (int i in cPortTotalDictionary.Values)
            {
                if (i > maxTotalPerPort) maxTotalPerPort = i;
            }


            // Builds the series text: series are separated by ";" and values within a series by
            // ",". With ports A and B, High [1, 0], Medium [0, 2] and no Low or False Positive,
            // the result is "1,0;0,2;0,0;0,0".
            StringBuilder sb = new StringBuilder();
            int count = 0;

            // First append all the high risk issues
            count = 0;
            // At the start of each series (count == 0) a ";" is written only when something is
            // already in the builder, so the first series gets no leading separator.
            foreach (var v in cPortDictionary.Keys)
            {
                if (count != 0)
                {
                    sb.Append(",");
                }
                else
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(";");
                    }
                }
                sb.Append("" + cPortHighDictionary[v]);
                count++;
            }

            // Next append all the medium risk issues
            count = 0;
            foreach (var v in cPortDictionary.Keys)
            {
                if (count != 0)
                {
                    sb.Append(",");
                }
                else
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(";");
                    }
                }
                sb.Append("" + cPortMediumDictionary[v]);
                count++;
            }

            // append low risk issues next
            count = 0;
            foreach (var v in cPortDictionary.Keys)
            {
                if (count != 0)
                {
                    sb.Append(",");
                }
                else
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(";");
                    }
                }
                sb.Append("" + cPortLowDictionary[v]);
                count++;
            }


            // Now append and keep track of the labels
            count = 0;

            // The False Positive pass also collects the port labels, in the same key order as the
            // values.
            foreach (var v in cPortDictionary.Keys)
            {
                labels.Add(v);

                if (count != 0)
                {
                    sb.Append(",");
                }
                else
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(";");
                    }
                }
                sb.Append("" + cPortFalsePositiveDictionary[v]);
                count++;
            }


            string allData = sb.ToString();


            // SeriesCollection parses the ";"- and ","-separated text into four series, one per
            // severity.
            MindFusion.Charting.SeriesCollection scol = new SeriesCollection(allData);
            chart.Data = scol;

            // Legend order matches the series order: High, Medium, Low, False Positive.
            legendLabels.Add(IL8NHelper._getstring(category, "S22", "High"));
            legendLabels.Add(IL8NHelper._getstring(category, "S21", "Medium"));
            legendLabels.Add(IL8NHelper._getstring(category, "S20", "Low"));
            legendLabels.Add(IL8NHelper._getstring(category, "S19", "False Positive"));
            chart.LegendLabels = legendLabels;

            chart.LegendFont = chartFont; 
            chart.LegendWidth = 200;
            chart.LegendBorderMargin = 5;

            chart.YAxisSettings.LabelType = AxisLabelType.Custom;
            // The Y axis runs from zero to the port count, with one custom label per port.
            chart.YAxisSettings.MaxValue = labels.Count;
            chart.YLabels = labels;
            chart.YAxisSettings.LabelFont = chartFont; 
            chart.XAxisSettings.LabelFont = chartFont; 
            chart.TitleFont = chartFont; 
            chart.LabelFont = chartFont; 
            chart.ChartMargins = new MindFusion.Charting.Margins(80, 0, 9, 20);

            chart.XAxisSettings.AxisLength = 550;
            chart.XAxisSettings.LabelType = AxisLabelType.Auto;
            chart.XAxisSettings.DataFormat = DataFormat.Integer;
            chart.XAxisSettings.NumberFormat = NumberFormat.Integer;
            chart.XAxisSettings.MinValue = 0;
            // Keeps a minimum axis length of 10, so a host with only a few issues does not get
            // bars stretched to full width.
            if (maxTotalPerPort < 10) chart.XAxisSettings.MaxValue = 10;
            chart.BorderType = BorderType.Round;


            var bmp = new Bitmap(w, h);
            chart.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, w, h));
            chart.Dispose();

            return bmp;
        }



        /// <summary>
        /// Appends one host's detail content: an optional stacked port chart, a host summary table,
        /// an open ports table and one table per non-Log issue. Chart quality and colors come from
        /// _reportStyle and the static severity colors.
        /// </summary>
        public static void AddScanTable(WordDocument assessmentDoc, OpenVas5Scan scan)
        {
            // Base chart size; the height grows with the number of ports.
            int w = 610;
            int h = 145;

            bool tooManyPorts = false;
            bool hasIssues = false;

            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

            if (scan.resultList.Count > 0)
            {
                // Each port past the third adds 25 to the height, capped at maxToGraph ports. For
                // example, 10 ports give 145 + 7 × 25 = 320; 40 ports give 145 + 22 × 25 = 695 and
                // add a note under the chart.
                if (scan.portList.Count > 3)
                {
                    if (scan.portList.Count > maxToGraph)
                    {
                        h += (maxToGraph-3) * 25;
                        tooManyPorts = true;
                    } 
                    else h += ((scan.portList.Count-3) * 25);
                }

                // Chart failures are swallowed so the tables below still render.
                try
                {
                    if ( (scan.resultHigh > 0) || (scan.resultMedium>0) || (scan.resultLow>0) || (scan.resultFalsePositive > 0))
                    {
                        // Set before the chart is built, so an exception while drawing still
                        // leaves the Security Issues section enabled.
                        hasIssues = true;
                        assessmentDoc.Body.Add(
                            GetParagraphFromImage(
                                GetPortStackedBarChart(scan, w, h, _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D), w, h
                            )
                        );

                        if (tooManyPorts)
                        {
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            // The note shows the total port count from portList next to the fixed
                            // "Only 25 of the" text.
                            string lineOfText = "* " + IL8NHelper._getstring(category, "S25", "Only 25 of the") + " " + scan.portList.Count + " " + IL8NHelper._getstring(category, "S26", "ports can be graphed.");
                            OfficeApiUtil.AddParagraph(assessmentDoc, lineOfText, HorizontalAlignmentType.Center, _defaultFontName, 18, false, true);
                        }

                        OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);
                    }
                }
                catch
                {
                    // ignored
                }
            }

            // Host Summary Table
            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S27", "Host Issue Summary"), HorizontalAlignmentType.Center, _defaultFontName, 24, true);

            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

            // Column widths for the eight columns, summing to 100; the same array is used in
            // AddSummaryHostsTable so both host tables share one layout.
            int[] hostWidths = new int[] { 46, 12, 10, 6, 6, 6, 6, 8 };

            // No outer borders; the inner vertical border is double but transparent.
            Table table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.NIL);
            table.VerticalInsideBorder = new VerticalInsideBorder(Independentsoft.Office.Word.StandardBorderStyle.Double);
            table.VerticalInsideBorder.Color = new Color(System.Drawing.Color.Transparent);

            table.CellRightMargin = new Width(TableWidthUnit.TwipsOrAuto, 50);

            // Header row in the column order Host, Analysis, Open Ports, High, Med, Low, False,
            // CVSS; the data row below supplies paragraphs in that same order.
            Row row = OfficeApiUtil.AddRowToTable(
                table,
                new string[]
                {
                        IL8NHelper._getstring(category, "S28", "Host"),
                        IL8NHelper._getstring(category, "S29", "Analysis"),
                        IL8NHelper._getstring(category, "S32", "Open Ports"),
                        IL8NHelper._getstring(category, "S22",  "High"),
                        IL8NHelper._getstring(category, "S30", "Med"),
                        IL8NHelper._getstring(category, "S20", "Low"),
                        IL8NHelper._getstring(category, "S31",  "False"),
                        "CVSS"
                },
                new HorizontalAlignmentType[]
                {
                        HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Right,
                        HorizontalAlignmentType.Right,
                        HorizontalAlignmentType.Right,
                        HorizontalAlignmentType.Right,
                        HorizontalAlignmentType.Right,
                        HorizontalAlignmentType.Right
                }, 
                _defaultFontName, 
                18, 
                false, 
                false,
                hostWidths, 
                ShadingPattern.NilShadingPattern);
            // The header row is not marked as a repeating header row.
            row.Header = ExtendedBoolean.False;

            string hostLine = scan.ip;
            if (scan.hostname != "") hostLine += " (" + scan.hostname + ")";

            Paragraph hostParagraph = OfficeApiUtil.CreateParagraph(hostLine, HorizontalAlignmentType.Center, _defaultFontName, 18);

            Paragraph risk1 = null;
            Paragraph risk2 = null;

            // The High count is red when non-zero, using the overload with the first flag set;
            // zero uses the plain paragraph.
            if (scan.resultHigh > 0)
                risk1 = OfficeApiUtil.CreateParagraph(
                    "" + scan.resultHigh, 
                    HorizontalAlignmentType.Right, 
                    _defaultFontName, 
                    18, 
                    true, 
                    false, 
                    new Color("Red"));
            else
                risk1 = OfficeApiUtil.CreateParagraph("" + scan.resultHigh, HorizontalAlignmentType.Right, _defaultFontName, 18);

            // The Medium count is red when non-zero, with both flags false.
            if (scan.resultMedium > 0)
                risk2 = OfficeApiUtil.CreateParagraph(
                    "" + scan.resultMedium, 
                    HorizontalAlignmentType.Right, 
                    _defaultFontName, 
                    18, 
                    false,
                    false, 
                    new Color("Red"));
            else
                risk2 = OfficeApiUtil.CreateParagraph("" + scan.resultMedium, HorizontalAlignmentType.Right, _defaultFontName, 18);

            Paragraph risk3 = OfficeApiUtil.CreateParagraph("" + scan.resultLow, HorizontalAlignmentType.Right, _defaultFontName, 18);
            Paragraph risk4 = OfficeApiUtil.CreateParagraph("" + scan.resultFalsePositive, HorizontalAlignmentType.Right, _defaultFontName, 18);

            Paragraph riskDetail = null;

            // The Analysis text names the highest severity with a non-zero count. For example,
            // High 0, Medium 2, Low 5 gives "Medium risk" in red; a host with only False Positive
            // results gets "No issues".
            if (scan.resultHigh > 0)
                riskDetail = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S33","High risk"), 
                    HorizontalAlignmentType.Center,
                    _defaultFontName,
                    18,
                    true,
                    false, 
                    new Color("Red"));
            else if (scan.resultMedium > 0)
                riskDetail = OfficeApiUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S34","Medium risk"), 
                    HorizontalAlignmentType.Center, 
                    _defaultFontName, 
                    18,
                    false, 
                    false, 
                    new Color("Red"));

            else if (scan.resultLow > 0)
                riskDetail = OfficeApiUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S35","Low risk"), 
                    HorizontalAlignmentType.Center, 
                    _defaultFontName, 
                    18);
            else
                riskDetail = OfficeApiUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S36","No issues"), 
                    HorizontalAlignmentType.Center, 
                    _defaultFontName, 
                    18);


            Paragraph listeningPortParagraph = OfficeApiUtil.CreateParagraph(
                "" + scan.portList.Count, 
                HorizontalAlignmentType.Right, 
                _defaultFontName, 
                18);

            // One decimal place in the current culture, so 7.46 becomes "7.5".
            string cvssFormatted = scan.cvssTotal.ToString("0.0");
            Paragraph cvssParagraph = OfficeApiUtil.CreateParagraph(cvssFormatted, HorizontalAlignmentType.Right, _defaultFontName, 18);

            // Cell paragraphs are passed in the same column order as the header row.
            OfficeApiUtil.AddRowToTable(
                table,
                new Paragraph[] {hostParagraph, riskDetail, listeningPortParagraph, risk1, risk2, risk3, risk4, cvssParagraph},
                new HorizontalAlignmentType[]
                {
                        HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Right
                }, 
                _defaultFontName, 
                18, 
                false, 
                false, 
                hostWidths, 
                ShadingPattern.NilShadingPattern);

            System.Drawing.Color darkerGray = System.Drawing.Color.FromArgb(213, 213, 213);

            // Shades the header row after both rows exist, since SetRowColor reads the row by
            // index.
            SetRowColor(table, 0, darkerGray);
            table.Width = new Width(TableWidthUnit.Percentage, 100);
            assessmentDoc.Body.Add(table);

            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);


            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S37", "Open Listening Ports"), 
                HorizontalAlignmentType.Center, _defaultFontName, 24, true);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

            // The port table is built only when the host has results, even though its rows come
            // from portList.
            if (scan.resultList.Count > 0)
            {
                // Seven column widths summing to 100 for Service, Analysis, the four counts and
                // Total CVSS.
                int[] widths = new int[] { 37, 17, 8, 8, 8, 8, 14 };

                Table portSummarytable = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.NIL);
                portSummarytable.VerticalInsideBorder = new VerticalInsideBorder(Independentsoft.Office.Word.StandardBorderStyle.Double);
                portSummarytable.VerticalInsideBorder.Color = new Color(System.Drawing.Color.Transparent);

                portSummarytable.CellRightMargin = new Width(TableWidthUnit.TwipsOrAuto, 50);

                Row row1 = OfficeApiUtil.AddRowToTable(
                    portSummarytable,
                    new string[]
                {
                        IL8NHelper._getstring(category, "S38", "Service (Port)"),
                        IL8NHelper._getstring(category, "S29", "Analysis"),
                        IL8NHelper._getstring(category, "S22", "High"),
                        IL8NHelper._getstring(category, "S30", "Med"),
                        IL8NHelper._getstring(category, "S20", "Low"),
                        IL8NHelper._getstring(category, "S31",  "False"),
                        IL8NHelper._getstring(category, "S39",  "Total") + " CVSS"
                },  
                    new HorizontalAlignmentType[]
                {
                        HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Right,
                        HorizontalAlignmentType.Right,
                        HorizontalAlignmentType.Right,
                        HorizontalAlignmentType.Right,
                        HorizontalAlignmentType.Right
                }, 
                    _defaultFontName, 
                    18, 
                    false, 
                    false,
                    widths, 
                    ShadingPattern.NilShadingPattern);
                row1.Header = ExtendedBoolean.False;

                // One row per listening port, with the threat label and counts taken from the port
                // record.
                foreach (OpenVas5Port savePort in scan.portList)
                {
                    Paragraph portParagraph1 = OfficeApiUtil.CreateParagraph(savePort.portDisplay, HorizontalAlignmentType.Center, _defaultFontName, 18);

                    Run threatRun = OfficeApiUtil.CreateRun(savePort.threat + " " + IL8NHelper._getstring(category, "S40", "risk"), _defaultFontName, 18);

                    // Exact, case-sensitive match on "High" and "Medium", which color the threat
                    // run red; other values keep the default color.
                    if (savePort.threat == "High")
                    {
                        threatRun.Color = new RunContentColor(new Color("Red"));
                        threatRun.Bold = ExtendedBoolean.False;
                    }
                    else if (savePort.threat == "Medium")
                    {
                        threatRun.Color = new RunContentColor(new Color("Red"));
                    }

                    Paragraph threatParagraph1 = new Paragraph();
                    threatParagraph1.Add(threatRun);

                    // Reuses the host-level cvssFormatted variable for the port's own total, again
                    // formatted to one decimal.
                    cvssFormatted = savePort.cvssTotal.ToString("0.0");
                    Paragraph cvssParagraph1 = OfficeApiUtil.CreateParagraph(cvssFormatted, HorizontalAlignmentType.Right, _defaultFontName, 18);

                    // The High and Medium counts are built as runs so they can turn red only when
                    // above zero, then placed in right-aligned paragraphs.
                    Run highRun = OfficeApiUtil.CreateRun("" + savePort.issueCountHigh, _defaultFontName, 18);
                    if (savePort.issueCountHigh > 0)
                    {
                        highRun.Color = new RunContentColor(new Color("Red"));
                        highRun.Bold = ExtendedBoolean.False;
                    }

                    Paragraph highParagraph1 = new Paragraph();
                    highParagraph1.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                    highParagraph1.Add(highRun);

                    Run mediumRun = OfficeApiUtil.CreateRun("" + savePort.issueCountMedium, _defaultFontName, 18);
                    if (savePort.issueCountMedium > 0)
                    {
                        mediumRun.Color = new RunContentColor(new Color("Red"));
                    }

                    Paragraph mediumParagraph1 = new Paragraph();
                    mediumParagraph1.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                    mediumParagraph1.Add(mediumRun);

                    Paragraph lowParagraph1 = OfficeApiUtil.CreateParagraph("" + savePort.issueCountLow, HorizontalAlignmentType.Right, _defaultFontName, 18);
                    Paragraph falseParagraph1 = OfficeApiUtil.CreateParagraph("" + savePort.issueCountFalsePositive, HorizontalAlignmentType.Right, _defaultFontName, 18);

                    OfficeApiUtil.AddRowToTable(
                        portSummarytable, 
                        new Paragraph[] {portParagraph1, threatParagraph1, highParagraph1, mediumParagraph1, lowParagraph1, falseParagraph1, cvssParagraph1},
                        new HorizontalAlignmentType[]
                    {
                            HorizontalAlignmentType.Center, 
                            HorizontalAlignmentType.Center, 
                            HorizontalAlignmentType.Right, 
                            HorizontalAlignmentType.Right, 
                            HorizontalAlignmentType.Right, 
                            HorizontalAlignmentType.Right, 
                            HorizontalAlignmentType.Right
                    }, 
                        _defaultFontName, 18, 
                        false, 
                        false, 
                        widths, 
                        ShadingPattern.NilShadingPattern);
                }

                SetRowColor(portSummarytable, 0, darkerGray);


                // The port table takes 70 percent of the width, unlike the full-width host table.
                portSummarytable.Width = new Width(TableWidthUnit.Percentage, 70);
                assessmentDoc.Body.Add(portSummarytable);
            }
            else
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S41", "None detected"), 
                    HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }

            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S42", "Security Issues"),
                HorizontalAlignmentType.Center, _defaultFontName, 24, true);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

            // Issue tables need both results and a non-zero severity count; hasIssues is only set
            // inside the chart block, so a host with results but no High, Medium, Low or False
            // Positive count shows "None detected".
            if ((scan.resultList.Count > 0) && (hasIssues))
            {
                Color brushLightGray = new Color(System.Drawing.Color.FromArgb(204, 204, 204));

                int countIssues = 0;

                        // Local colors for issue header text: white on the severity-colored rows,
                        // and logTextColor under the local name _black, which hides the static
                        // _black inside this block.
                        Color _white = new Independentsoft.Office.Word.Color("White");
                Color _black = new Color(logTextColor);



                // Results are written in resultList order, each as its own bordered table.
                foreach (OpenVas5Result result in scan.resultList)
                {
                    // Single outer border in light gray, no inside borders, so the three rows read
                    // as one box.
                    Table reportTable = new Table(StandardBorderStyle.Single);
                    reportTable.VerticalInsideBorder = new VerticalInsideBorder(StandardBorderStyle.NIL);
                    reportTable.HorizontalInsideBorder = new HorizontalInsideBorder(StandardBorderStyle.NIL);
                    reportTable.CellRightMargin = new Width(TableWidthUnit.TwipsOrAuto, 50);
                    reportTable.LeftBorder.Color = brushLightGray;
                    reportTable.RightBorder.Color = brushLightGray;
                    reportTable.TopBorder.Color = brushLightGray;
                    reportTable.BottomBorder.Color = brushLightGray;

                    var threatRun = OfficeApiUtil.CreateRun(result.threat, _defaultFontName, 18, true);
                    var cvssRun = OfficeApiUtil.CreateRun(" (CVSS: " + result.nvtCvssBase + ")", _defaultFontName, 18);

                    // Log results only have their run colors set and are never added to the
                    // document; only the else branch creates a table.
                    if (result.threat == "Log")
                    {
                        threatRun.Color = new RunContentColor(_black);
                        cvssRun.Color = new RunContentColor(_black);
                    }
                    else
                    {
                        threatRun.Color = new RunContentColor(_white);
                        cvssRun.Color = new RunContentColor(_white);

                        // A small empty paragraph separates consecutive issue tables; the first
                        // table gets none because countIssues is still 0.
                        if (countIssues != 0)
                        {
                            Paragraph padder = new Paragraph();
                            padder.ParagraphMarkRunProperties.FontSize = 8;
                            
                            assessmentDoc.Body.Add(padder);
                        }

                        // Row 0, left cell: the threat in a run built with the extra flag set,
                        // followed by " (CVSS: n)".
                        Paragraph headerParagraph1 = new Paragraph();
                        headerParagraph1.Add(threatRun);
                        headerParagraph1.Add(cvssRun);

                        var portRun = OfficeApiUtil.CreateRun(result.port, _defaultFontName, 18);
                        if (result.threat == "Log") portRun.Color = new RunContentColor(_black); else portRun.Color = new RunContentColor(_white); 

                        Paragraph portParagraph = new Paragraph();
                        portParagraph.Add(portRun);
                        portParagraph.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Right;

                        // Row 1 holds the NVT name and OID.
                        var nvtRun = OfficeApiUtil.CreateRun("NVT: " + result.nvtName + " (OID: " + result.nvtOid + ")", _defaultFontName, 18);
                        if (result.threat == "Log") nvtRun.Color = new RunContentColor(_black); else nvtRun.Color = new RunContentColor(_white);

                        Paragraph nvtParagraph = new Paragraph();
                        nvtParagraph.Add(nvtRun);

                        // Row 2 holds the result's description text.
                        Paragraph detailsParagraph = OfficeApiUtil.CreateParagraph(result.description, HorizontalAlignmentType.Center, _defaultFontName, 18);

                        // Row 0 has two cells of 50 percent each: threat with CVSS, and the port
                        // right-aligned.
                        OfficeApiUtil.AddRowToTable(
                            reportTable,
                            new Paragraph[] {headerParagraph1, portParagraph}, 
                            new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, 
                            _defaultFontName, 
                            18, 
                            false,
                            false,
                            new int[] {50, 50}, 
                            ShadingPattern.NilShadingPattern);

                        // Rows 1 and 2 each have a single 100 percent cell; the grid-span calls
                        // below make them cover both of row 0's columns.
                        OfficeApiUtil.AddRowToTable(
                            reportTable,
                            new[] { nvtParagraph },
                            new[] { HorizontalAlignmentType.Center },
                            _defaultFontName,
                            18, false, false,
                            new[] { 100 }, ShadingPattern.NilShadingPattern);
                        OfficeApiUtil.AddRowToTable(
                            reportTable,
                            new[] { detailsParagraph }, 
                            new[] {HorizontalAlignmentType.Center},
                            _defaultFontName,
                            18, false, false,
                            new[] { 100 }, ShadingPattern.NilShadingPattern);

                        // Header rows take the severity color; a threat value outside the five
                        // listed names leaves them white.
                        System.Drawing.Color clr = System.Drawing.Color.White;
                        if (result.threat == "High" ) clr = HighColor;
                        else if (result.threat == "Medium") clr = MediumColor;
                        else if (result.threat == "Low") clr = LowColor;
                        else if (result.threat == "Log") clr = LogColor;
                        else if (result.threat == "False Positive") clr = FalsePositiveColor;

                        // Only rows 0 and 1 are shaded, so the description row keeps the default
                        // background.
                        SetRowColor(reportTable, 0, clr);
                        SetRowColor(reportTable, 1, clr);

                        // Cell 0 of rows 1 and 2 spans two grid columns to line up with the
                        // two-cell first row.
                        OfficeApiUtil.CellGridSpan(reportTable, 1, 0, 2);
                        OfficeApiUtil.CellGridSpan(reportTable, 2, 0, 2);

                        OfficeApiUtil.CellPadding(reportTable, 0, 0, 50, 0, 30, 0);
                        OfficeApiUtil.CellPadding(reportTable, 0, 1, 0, 50, 30, 0);
                        OfficeApiUtil.CellPadding(reportTable, 1, 0, 50, 50, 0, 30);
                        OfficeApiUtil.CellPadding(reportTable, 2, 0, 50, 0, 100, 100);

                        reportTable.Width = new Width(TableWidthUnit.Percentage, 100);

                        assessmentDoc.Body.Add(reportTable);

                        // Counts only tables actually added, which is what the padding check above
                        // reads.
                        countIssues++;
                    }
                }
            }
            else
            {
                // Shown when the host has no results or no severity counts.
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S41", "None detected"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
        }

        /// <summary>
        /// Fills the summary section: pie chart, host table, then when forSummary is false the top
        /// CVSS chart, and finally the OS and port charts. The _reportStyle parameter hides the
        /// static field of the same name inside this method.
        /// </summary>
        public static void AddSummary(WordDocument assessmentDoc, OpenVas5Scan[] scans, bool forSummary, IReportStyle _reportStyle)
        {
            // The pie chart depends on the static totals, so GetTotals must already have run.
            if (haveIssues)
            {
                    assessmentDoc.Body.Add(
                        GetParagraphFromImage(
                            GetSummaryPieChart(
                                600, 
                                200, 
                                _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D), 
                            600, 
                            200
                        )
                    );
            }


            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);


            AddSummaryHostsTable(assessmentDoc, scans);




            // The top CVSS chart is skipped when forSummary is true or when there are no issues.
            if (!forSummary && haveIssues)
            {
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);

                Dictionary<string, double> items = new Dictionary<string, double>();

                OpenVas5ScanComparerByCvss cvssComparer = new OpenVas5ScanComparerByCvss();
                // Sorts a copy with the CVSS comparer, then reverses it, and takes the first
                // entries as the top risks.
                List<OpenVas5Scan> list = new List<OpenVas5Scan>(scans);
                list.Sort(cvssComparer);

                list.Reverse();
                // At most 25 hosts are charted; fewer when there are fewer scans.
                int maxItems = Math.Min(scans.Length, 25);
                for (int i = 0; i < maxItems; i++)
                {
                    // Each bar is keyed by the host IP and valued by that host's total CVSS.
                    items.Add(list[i].ip, list[i].cvssTotal);
                }


                int w = 600;
                int h = 145;
                // Same height rule as the other bar charts: 145 plus 25 per entry past the third,
                // so 10 hosts give 320.
                if (items.Count > 3) h += (items.Count - 3) * 25;

                assessmentDoc.Body.Add(
                    GetParagraphFromImage(
                        GetTopCvssRiskBarChart(items, w, h, _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D), w, h
                    )
                );
            }


           
            
            // OS charts
            AddOsCharts(assessmentDoc, scans);

            // Port Charts
            AddPortCharts(assessmentDoc, scans);


        }

        /// <summary>
        /// Adds the summary host table: a header row, one row per scan and a totals row. Host cells
        /// link to the "Toc.2.n" bookmarks, so scans must be in the order the detail loop uses.
        /// </summary>
        public static void AddSummaryHostsTable(WordDocument assessmentDoc, OpenVas5Scan[] scans)
        {
            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S44", "Host Issue Summary"), HorizontalAlignmentType.Center, _defaultFontName, 24, true);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

            int[] hostWidths = new int[] { 46, 12, 10, 6, 6, 6, 6, 8 };

            Table table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.NIL);
            table.VerticalInsideBorder = new VerticalInsideBorder(Independentsoft.Office.Word.StandardBorderStyle.Double);
            table.VerticalInsideBorder.Color = new Color(System.Drawing.Color.Transparent);

            table.CellRightMargin = new Width(TableWidthUnit.TwipsOrAuto, 50);

            Row row = OfficeApiUtil.AddRowToTable(
                table,
                new string[]
                {
                            IL8NHelper._getstring(category, "S28", "Host"),
                            IL8NHelper._getstring(category, "S29", "Analysis"),
                            IL8NHelper._getstring(category, "S32", "Open Ports"),
                            IL8NHelper._getstring(category, "S22", "High"),
                            IL8NHelper._getstring(category, "S30", "Med"),
                            IL8NHelper._getstring(category, "S20",  "Low"),
                            IL8NHelper._getstring(category, "S31",  "False"),
                            "CVSS"
                },
                new HorizontalAlignmentType[]
                {
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Right,
                            HorizontalAlignmentType.Right,
                            HorizontalAlignmentType.Right,
                            HorizontalAlignmentType.Right,
                            HorizontalAlignmentType.Right,
                            HorizontalAlignmentType.Right
                },
                _defaultFontName,
                18,
                false,
                false,
                hostWidths,
                ShadingPattern.NilShadingPattern);

            row.Header = ExtendedBoolean.False;

            // Host numbering starts at 1 to match the detail loop's sectionCounter1.
            int counter = 1;
            double cvssSum = 0;
            foreach (OpenVas5Scan scan in scans)
            {
                // Per-host CVSS totals are summed here for the totals row.
                cvssSum += scan.cvssTotal;
                string hostLine = scan.ip;
                if (scan.hostname != "") hostLine += " (" + scan.hostname + ")";
                string bookmarkId = "Toc.2.";
                // Empty prefix text, so the cell holds only the link to that host's detail
                // section.
                Paragraph hostParagraph = GetHyperlinkToBookmarkParagraph(bookmarkId + counter, hostLine, "", assessmentDoc);
                // Sets the paragraph mark size to 18 as well, so empty space in the cell matches
                // the link text.
                hostParagraph.ParagraphMarkRunProperties.FontSize = 18;
                counter++;

                Paragraph riskParagraph1 = null;
                Paragraph riskParagraph2 = null;

                // Same coloring rules as AddScanTable's host row: High and Medium counts are red
                // when non-zero.
                if (scan.resultHigh > 0)
                    riskParagraph1 = OfficeApiUtil.CreateParagraph("" + scan.resultHigh, HorizontalAlignmentType.Right, _defaultFontName, 18, true, false, new Color("Red"));
                else
                    riskParagraph1 = OfficeApiUtil.CreateParagraph("" + scan.resultHigh, HorizontalAlignmentType.Right, _defaultFontName, 18);

                if (scan.resultMedium > 0)
                    riskParagraph2 = OfficeApiUtil.CreateParagraph("" + scan.resultMedium, HorizontalAlignmentType.Right, _defaultFontName, 18, false, false, new Color("Red"));
                else
                    riskParagraph2 = OfficeApiUtil.CreateParagraph("" + scan.resultMedium, HorizontalAlignmentType.Right, _defaultFontName, 18);

                Paragraph riskParagraph3 = OfficeApiUtil.CreateParagraph("" + scan.resultLow, HorizontalAlignmentType.Right, _defaultFontName, 18);
                Paragraph riskParagraph4 = OfficeApiUtil.CreateParagraph("" + scan.resultFalsePositive, HorizontalAlignmentType.Right, _defaultFontName, 18);
                Paragraph riskDetailParagraph1 = null;

                // Same Analysis rule as AddScanTable: the highest non-zero severity is named, and
                // otherwise "No issues".
                if (scan.resultHigh > 0)
                    riskDetailParagraph1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S33", "High risk"), HorizontalAlignmentType.Center, _defaultFontName, 18, true, false, new Color("Red"));
                else if (scan.resultMedium > 0)
                    riskDetailParagraph1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "Medium risk"), HorizontalAlignmentType.Center, _defaultFontName, 18, false, false, new Color("Red"));
                else if (scan.resultLow > 0)
                    riskDetailParagraph1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "Low risk"), HorizontalAlignmentType.Center, _defaultFontName, 18);
                else
                    riskDetailParagraph1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S36", "No issues"), HorizontalAlignmentType.Center, _defaultFontName, 18);

                Paragraph listeningPortParagraph = OfficeApiUtil.CreateParagraph("" + scan.portList.Count, HorizontalAlignmentType.Right, _defaultFontName, 18);
                Paragraph cvssScoreParagraph = OfficeApiUtil.CreateParagraph(scan.cvssTotal.ToString("0.0"), HorizontalAlignmentType.Right, _defaultFontName, 18);

                OfficeApiUtil.AddRowToTable(
                    table,
                    new Paragraph[] { hostParagraph, riskDetailParagraph1, listeningPortParagraph, riskParagraph1, riskParagraph2, riskParagraph3, riskParagraph4, cvssScoreParagraph },
                    new HorizontalAlignmentType[]
                        {
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Right
                        },
                    _defaultFontName,
                    18,
                    false,
                    false,
                    hostWidths,
                    ShadingPattern.NilShadingPattern);
            }

            // The totals Analysis cell falls back to "Low risk" whenever neither the High nor the
            // Medium total is non-zero.
            Paragraph riskDetailTotalParagraph1 = null;

            if (totalHigh > 0)
                riskDetailTotalParagraph1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S33", "High risk"), HorizontalAlignmentType.Center, _defaultFontName, 18, true, false, new Color("Red"));
            else if (totalMedium > 0)
                riskDetailTotalParagraph1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "Medium risk"), HorizontalAlignmentType.Center, _defaultFontName, 18, false, false, new Color("Red"));
            else
                riskDetailTotalParagraph1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "Low risk"), HorizontalAlignmentType.Center, _defaultFontName, 18);


            // The host cell of the totals row shows "Total: " followed by the number of scans.
            string totalText = IL8NHelper._getstring(category, "S39", "Total") + ": " + scans.Length.ToString();
            Paragraph hostParagraphTotal = OfficeApiUtil.CreateParagraph(totalText, HorizontalAlignmentType.Center, _defaultFontName, 18);

            // listeningPortParagraphTotal carries the total High count and sits in the High column
            // of the totals row.
            Paragraph listeningPortParagraphTotal = null;
            if (totalHigh > 0)
                listeningPortParagraphTotal = OfficeApiUtil.CreateParagraph("" + totalHigh, HorizontalAlignmentType.Right, _defaultFontName, 18, true, false, new Color("Red"));
            else
                listeningPortParagraphTotal = OfficeApiUtil.CreateParagraph("" + totalHigh, HorizontalAlignmentType.Right, _defaultFontName, 18);

            Paragraph riskParagraphTotal1 = null;
            // The Medium total is red when non-zero, with the first flag set, unlike the per-host
            // Medium cells.
            if (totalMedium > 0)
                riskParagraphTotal1 = OfficeApiUtil.CreateParagraph("" + totalMedium, HorizontalAlignmentType.Right, _defaultFontName, 18, true, false, new Color("Red"));
            else
                riskParagraphTotal1 = OfficeApiUtil.CreateParagraph("" + totalMedium, HorizontalAlignmentType.Right, _defaultFontName, 18);


            Paragraph riskParagraphTotal2 = OfficeApiUtil.CreateParagraph("" + totalLow, HorizontalAlignmentType.Right, _defaultFontName, 18);
            Paragraph riskParagraphTotal3 = OfficeApiUtil.CreateParagraph("" + totalFalsePositive, HorizontalAlignmentType.Right, _defaultFontName, 18);

            // Open Ports total comes from GetTotals, which sums each scan's portList count.
            Paragraph openPortParagraph = OfficeApiUtil.CreateParagraph("" + totalOpenPorts, HorizontalAlignmentType.Right, _defaultFontName, 18);
            string cvssText = cvssSum.ToString("0.0");
            Paragraph cvssScoreParagraphTotal = OfficeApiUtil.CreateParagraph(cvssText, HorizontalAlignmentType.Right, _defaultFontName, 18);

            // Totals-row cells follow the header column order: host count, analysis, open ports,
            // High, Medium, Low, False, summed CVSS.
            OfficeApiUtil.AddRowToTable(
                table,
                new Paragraph[] { hostParagraphTotal, riskDetailTotalParagraph1, openPortParagraph, listeningPortParagraphTotal, riskParagraphTotal1, riskParagraphTotal2, riskParagraphTotal3, cvssScoreParagraphTotal },
                new HorizontalAlignmentType[]
                {
                    HorizontalAlignmentType.Center,
                    HorizontalAlignmentType.Center,
                    HorizontalAlignmentType.Right,
                    HorizontalAlignmentType.Right,
                    HorizontalAlignmentType.Right,
                    HorizontalAlignmentType.Right,
                    HorizontalAlignmentType.Right,
                    HorizontalAlignmentType.Right
                },
                _defaultFontName,
                18,
                false,
                false,
                hostWidths,
                ShadingPattern.NilShadingPattern);

            System.Drawing.Color darkerGray = System.Drawing.Color.FromArgb(213, 213, 213);

            // The header row is shaded only after every row is added.
            SetRowColor(table, 0, darkerGray);
            table.Width = new Width(TableWidthUnit.Percentage, 100);
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Details section intro: the overall severity bar chart embedded at 600 × 300, followed by
        /// two empty paragraphs.
        /// </summary>
        public static void AddScanDetails(WordDocument assessmentDoc, OpenVas5Scan[] scans)
        {

            int w = 600;
            int h = 300;

            assessmentDoc.Body.Add(GetParagraphFromImage(GetScanDetailBarChartNew(w, h, _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D), w, h));


            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);


        }




        /// <summary>
        /// Chooses up to maxToGraph distinct port display values for a host's chart, filling by
        /// severity priority: High ports first, then Medium, Low, Log and False Positive. Each pass
        /// scans the whole result list in order and skips ports already chosen. The ports are then
        /// ordered by OpenVas5ResultPortComparer, reversed, and returned as keys with a zero value.
        /// </summary>
        public static Dictionary<string, int> GetPortDictionary(List<OpenVas5Result> resultsList)
        {
            Dictionary<string, OpenVas5Result> portResultsDictionary = new Dictionary<string, OpenVas5Result>();

            // Counts ports added across all passes, so the cap applies to the combined total
            // rather than to each pass.
            int limit = 0;

            // high
            foreach (OpenVas5Result result in resultsList)
            {
                if (result.threat.ToUpper() == "HIGH")
                {
                    if (!portResultsDictionary.ContainsKey(result.portDisplay))
                    {
                        portResultsDictionary.Add(result.portDisplay, result);

                        // Stops the current pass once the cap is reached; the Count checks before
                        // later passes then skip them. For example, with a cap of 25, 20 High
                        // ports and 10 Medium ports give the 20 High ports plus the first 5 new
                        // Medium ports.
                        if ((++limit) >= maxToGraph) break;
                    }
                }
            }

            if (portResultsDictionary.Count < maxToGraph)
            {
                // medium
                foreach (OpenVas5Result result in resultsList)
                {
                    if (result.threat.ToUpper() == "MEDIUM")
                    {
                        if (!portResultsDictionary.ContainsKey(result.portDisplay))
                        {
                            portResultsDictionary.Add(result.portDisplay, result);

                            if ((++limit) >= maxToGraph) break;
                        }
                    }
                }
            }


            if (portResultsDictionary.Count < maxToGraph)
            {
                //low
                foreach (OpenVas5Result result in resultsList)
                {
                    if (result.threat.ToUpper() == "LOW")
                    {
                        if (!portResultsDictionary.ContainsKey(result.portDisplay))
                        {
                            portResultsDictionary.Add(result.portDisplay, result);

                            if ((++limit) >= maxToGraph) break;
                        }
                    }
                }
            }


            // Log results can claim chart slots even though GetPortStackedBarChart never counts
            // them.
            if (portResultsDictionary.Count < maxToGraph)
            {
                // log
                foreach (OpenVas5Result result in resultsList)
                {
                    if (result.threat.ToUpper() == "LOG")
                    {
                        if (!portResultsDictionary.ContainsKey(result.portDisplay))
                        {
                            portResultsDictionary.Add(result.portDisplay, result);

                            if ((++limit) >= maxToGraph) break;
                        }
                    }
                }
            }

            if (portResultsDictionary.Count < maxToGraph)
            {
                // false positive
                foreach (OpenVas5Result result in resultsList)
                {
                    if (result.threat.ToUpper() == "FALSE POSITIVE")
                    {
                        if (!portResultsDictionary.ContainsKey(result.portDisplay))
                        {
                            portResultsDictionary.Add(result.portDisplay, result);

                            if ((++limit) >= maxToGraph) break;
                        }
                    }
                }
            }


            // One representative result per chosen port, the first one found for that port in
            // priority order.
            List<OpenVas5Result> list = new List<OpenVas5Result>();

            foreach (KeyValuePair<string, OpenVas5Result> kvp in portResultsDictionary) list.Add(kvp.Value);

            OpenVas5ResultPortComparer portComparer = new OpenVas5ResultPortComparer();
            // Sorted by the port comparer and then reversed to give the final display order.
            list.Sort(portComparer);

            list.Reverse();




            // final display order
            Dictionary<string, int> resultDictionary = new Dictionary<string, int>();
            // Keys are added in display order; callers walk this dictionary's keys to line up
            // series values and axis labels.
            foreach (OpenVas5Result result in list) resultDictionary.Add(result.portDisplay, 0);


            return resultDictionary;
        }



        /// <summary>
        /// Resets every static total and haveIssues, then sums each scan's severity counts and port
        /// count. Returns the same flag it stores in haveIssues.
        /// </summary>
        public static bool GetTotals(OpenVas5Scan[] scans)
        {
            haveIssues = false;
            totalHigh = 0;
            totalMedium = 0;
            totalLow = 0;
            totalFalsePositive = 0;
            totalHosts = 0;
            totalOpenPorts = 0;

            foreach (OpenVas5Scan scan in scans)
            {
                totalHigh += scan.resultHigh;
                totalMedium += scan.resultMedium;
                totalLow += scan.resultLow;
                totalFalsePositive += scan.resultFalsePositive;
                // Counts scans, one per array entry, without checking for repeated IPs.
                totalHosts++;

                totalOpenPorts += scan.portList.Count;
            }

            // Log results do not count, so scans with only Log results leave haveIssues false.
            if ((totalHigh>0) || (totalLow>0) || (totalMedium>0) || (totalFalsePositive>0)) haveIssues = true;
            return haveIssues;
        }

       

      
        /// <summary>
        /// Draws the overall issue counts as four horizontal bars, one per severity, from the
        /// static totals. The bitmap is twice the requested size.
        /// </summary>
        public static Image GetScanDetailBarChartNew(int width, int height, bool is3D)
        {
            List<System.Drawing.Color> colors = new List<System.Drawing.Color>
            {
                HighColor,
                MediumColor,
                LowColor,
                FalsePositiveColor
            };

            int w = width * 2;
            int h = height * 2;

            var chart = new BarChart();
            chart.Size = new System.Drawing.Size(w, h);

            if (is3D)
            {
                chart.BarType = BarType.Quader;
            }
            else
            {
                chart.BarType = BarType.Bar;
            }
            chart.Horizontal = true;
            chart.BackColor = System.Drawing.Color.White;
            chart.ResizeType = ResizeType.AutoSize;
            chart.BarWidth = 80;
            chart.TitleText = IL8NHelper._getstring(category, "S47", "Issues by Severity");
            chart.TitleOffset = 40;
            List<int> vals = new List<int>();
            List<string> legendLabels = new List<string>();
            List<string> labels = new List<string>();

            // The X axis is at least 10 long. For example, totals High 3, Medium 12, Low 0, False
            // Positive 1 give an axis maximum of 12.
            int maxValue = 10;

            maxValue = Math.Max(maxValue, totalHigh);
            maxValue = Math.Max(maxValue, totalMedium);
            maxValue = Math.Max(maxValue, totalLow);
            maxValue = Math.Max(maxValue, totalFalsePositive);

            vals.Add(totalHigh);
            vals.Add(totalMedium);
            vals.Add(totalLow);
            vals.Add(totalFalsePositive);

            labels.Add("" + totalHigh);
            labels.Add("" + totalMedium);
            labels.Add("" + totalLow);
            labels.Add("" + totalFalsePositive);

            legendLabels.Add(IL8NHelper._getstring(category, "S22", "High"));
            legendLabels.Add(IL8NHelper._getstring(category, "S21", "Medium"));
            legendLabels.Add(IL8NHelper._getstring(category, "S20", "Low"));
            legendLabels.Add(IL8NHelper._getstring(category, "S19", "False Positive"));



            // Values, labels, legend labels and colors are reversed together so they stay aligned;
            // the order goes from High, Medium, Low, False Positive to False Positive, Low,
            // Medium, High.
            vals.Reverse();
            legendLabels.Reverse();
            labels.Reverse();
            colors.Reverse();




            BrushCollection brushes = new BrushCollection();

            foreach (var color in colors)
            {
                if (is3D)
                {
                    brushes.Add(new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(_reportStyle.GetAlphaValue(), color)));
                }
                else
                {
                    brushes.Add(new MindFusion.Drawing.SolidBrush(color));
                }
            }
            chart.ChartBrushes = brushes;


            chart.Data = vals;
            chart.XAxisSettings.DataFormat = DataFormat.Integer;
            chart.XAxisSettings.LabelType = AxisLabelType.Auto;
            chart.XAxisSettings.NumberFormat = NumberFormat.Integer;
            chart.XAxisSettings.AxisLength = 800;
            chart.XAxisSettings.MaxValue = maxValue;

            // The severity names become the custom Y-axis labels, rotated 45 degrees.
            chart.YLabels = legendLabels;
            chart.YAxisSettings.AxisLength = 400;
            chart.YAxisSettings.DataFormat = DataFormat.Auto;
            chart.YAxisSettings.LabelType = AxisLabelType.Custom;
            chart.YAxisSettings.RotationAngle = 45;

            // Each bar's count is written at its end as a top label.
            chart.TopLabelType = LabelType.Value;

            // The same label list is added five times to TopLabels.
            chart.TopLabels.Add(labels);
            chart.TopLabels.Add(labels);
            chart.TopLabels.Add(labels);
            chart.TopLabels.Add(labels);
            chart.TopLabels.Add(labels);

            chart.TopLabelOffset = 12;

            chart.LegendBorderMargin = 5;
            chart.ChartMargins = new MindFusion.Charting.Margins(0, 0, 20, 0);

            System.Drawing.Font font = new System.Drawing.Font(_defaultFontName, 18);
            System.Drawing.Font titlefont = new System.Drawing.Font(_defaultFontName, 22);

            chart.LabelFont = font; 
            chart.YAxisSettings.LabelFont = font; 
            chart.XAxisSettings.LabelFont = font; 
            chart.XAxisSettings.TitleLabelFont = font; 
            chart.TitleFont = titlefont;
            chart.BorderType = BorderType.Round;


            var bmp = new Bitmap(w, h);
            chart.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, w, h));
            chart.Dispose();
            return bmp;
        }

        /// <summary>
        /// Counts scans per cleaned-up OS name and draws them as horizontal bar charts of at most
        /// 25 entries each, most common first. Every chunk uses the same X-axis maximum, so bar
        /// lengths can be compared across charts.
        /// </summary>
        public static void AddOsCharts(WordDocument assessmentDoc, OpenVas5Scan[] scans)
        {
            Dictionary<string, int> cOsDictionary = new Dictionary<string, int>();

            foreach (OpenVas5Scan scan in scans)
            {
                // Names are normalized first, so variants of the same Windows release are counted
                // together.
                string os = CleanUpOs(scan.bestOsText);

                if (cOsDictionary.ContainsKey(os))
                {
                    cOsDictionary[os]++;
                }
                else
                {
                    cOsDictionary.Add(os, 1);
                }
            }

            // Returns without a chart only when there are no scans.
            if (cOsDictionary.Count < 1) return;

            // OrderBy sorts ascending and is stable; Reverse then puts the highest counts first,
            // so ties end up in reverse of their first-seen order.
            List<KeyValuePair<string, int>> myList = cOsDictionary.OrderBy(kv => kv.Value).ToList();
            myList.Reverse();

            // max value for axis
            int maxValue = myList[0].Value;

            // myList[0] holds the largest count, which was taken as the shared axis maximum just
            // above.
            int total = myList.Count;
            int start = 0;
            const int increment = 25;

            while (true)
            {
                // Chunks of 25: 60 OS names give charts of 25, 25 and 10 entries, and the loop
                // stops when total reaches 0.
                int count = Math.Min(total, increment);

                if (count <= 0) break;

                List<KeyValuePair<string, int>> smallList = new List<KeyValuePair<string, int>>(myList.GetRange(start, count));

                int w = 600;
                int h = 145;
                // Height rule as elsewhere: 145 plus 25 per entry past the third.
                if (smallList.Count > 3) h += (smallList.Count - 3) * 25;


                string title = IL8NHelper._getstring(category, "S48", "Detected Operating Systems");
                // Charts after the first get a "(continued)" suffix on the title.
                if (start != 0) title += " (" + IL8NHelper._getstring(category, "S49", "continued") + ")";


                assessmentDoc.Body.Add(
                    GetParagraphFromImage(
                        GetGenericChart(smallList, 
                            w, 
                            h, 
                            title, 
                            maxValue, 
                            _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D), w, h
                    )
                );

                start += count;
                total -= count;
            }
        }

        /// <summary>
        /// Returns startsWith, trimmed, when str with every " (R)" removed begins with it;
        /// otherwise it returns str trimmed. For example, "Windows Server (R) 2008 Standard"
        /// becomes "Windows Server 2008".
        /// </summary>
        public static string GetOsString(string str, string startsWith)
        {
            string cln = str.Trim();
            try
            {
                // The " (R)" removal only affects the prefix test; when there is no match the
                // returned text keeps any " (R)".
                string tmp = str.Replace(" (R)", string.Empty);
                if (tmp.StartsWith(startsWith)) cln = startsWith.Trim();

            }
            catch
            {
                // ignored
            }

            return cln.Trim();
        }

        /// <summary>
        /// Normalizes an OS description for grouping. Blank text becomes the localized "Unknown";
        /// otherwise " [possible conflict]" is removed and known Windows releases collapse to their
        /// short name.
        /// </summary>
        public static string CleanUpOs(string os)
        {
            string cln = os.Trim();

            // Whitespace-only text also counts as blank, since it is trimmed first.
            if (cln == "") return IL8NHelper._getstring(category, "S50", "Unknown");

            try
            {
                cln = cln.Replace(" [possible conflict]", string.Empty).Trim();

                // Applied in sequence; once the text has collapsed to one prefix, later calls
                // leave it unchanged because it does not start with their prefix.
                cln = GetOsString(cln, "Windows Server 2008");
                cln = GetOsString(cln, "Windows Server 2003");
                cln = GetOsString(cln, "Windows Vista");
                cln = GetOsString(cln, "Windows 7");
                cln = GetOsString(cln, "Windows 8");
            }
            catch
            {
                // ignored
            }
            return cln.Trim();
        }

        /// <summary>
        /// Counts, across all scans, how many hosts list each port display value, and draws the
        /// most common ports as bar charts of 25 entries each.
        /// </summary>
        public static void AddPortCharts(WordDocument assessmentDoc, OpenVas5Scan[] scans)
        {
            Dictionary<string, int> cPortDictionary = new Dictionary<string, int>();

            foreach (OpenVas5Scan scan in scans)
            {
                foreach (OpenVas5Port port in scan.portList)
                {
                    if (cPortDictionary.ContainsKey(port.portDisplay))
                    {
                        cPortDictionary[port.portDisplay]++;
                    }
                    else
                    {
                        cPortDictionary.Add(port.portDisplay, 1);
                    }
                }
            }

            // No chart is added when no scan lists any port.
            if (cPortDictionary.Count < 1) return;

            // Sorted so the most common ports come first; the first count is used as the shared
            // X-axis maximum.
            List<KeyValuePair<string, int>> myList = cPortDictionary.OrderBy(kv => kv.Value).ToList();
            myList.Reverse();

            // max value for axis
            int maxValue = myList[0].Value;

            int total = myList.Count;
            int start = 0;
            const int increment = 25;

            // Limits output to two charts, so at most 50 ports are shown; the rest are dropped.
            int counter = 0;

            while (true)
            {
                int count = Math.Min(total, increment);

                if (count <= 0) break;

                List<KeyValuePair<string, int>> smallList = new List<KeyValuePair<string, int>>(myList.GetRange(start, count));


                int w = 600;
                int h = 145;
                if (smallList.Count > 3) h += (smallList.Count - 3) * 25;


                string title = IL8NHelper._getstring(category, "S43", "Top Detected Open Ports");
                if (start != 0) title += " (" + IL8NHelper._getstring(category, "S49", "continued") + ")";

                assessmentDoc.Body.Add(
                    GetParagraphFromImage(
                        GetGenericChart(smallList, w, h, title, maxValue, _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D), w, h
                    )
                );

                start += count;
                total -= count;

                counter++;
                if (counter == 2) break;
            }
        }
        /// <summary>
        /// Draws a horizontal bar chart from label and count pairs. A count of -1 produces a blank
        /// label and a zero bar. The X axis runs to maxX when it is positive, otherwise to the
        /// largest count, and is never shorter than 10.
        /// </summary>
        private static Image GetGenericChart(List<KeyValuePair<string, int>> items, int w, int h, string title, int maxX, bool is3D)
        {
            List<System.Drawing.Color> colors = new List<System.Drawing.Color>
            {
                System.Drawing.Color.Red,
                System.Drawing.Color.Green,
                System.Drawing.Color.Purple,
                System.Drawing.Color.LightSkyBlue,
                System.Drawing.Color.OrangeRed,
                System.Drawing.Color.DarkBlue,
                System.Drawing.Color.Orange,
                System.Drawing.Color.Crimson,
                System.Drawing.Color.Chocolate,
                System.Drawing.Color.Beige,
                System.Drawing.Color.YellowGreen,
                System.Drawing.Color.Violet,
                System.Drawing.Color.Cyan,
                System.Drawing.Color.IndianRed,
                System.Drawing.Color.LemonChiffon,
                System.Drawing.Color.LightSeaGreen,
                System.Drawing.Color.AliceBlue,
                System.Drawing.Color.Honeydew,
                System.Drawing.Color.Violet,
                System.Drawing.Color.Teal

            };





            // Chart and bitmap are twice the given size; callers embed the image at w × h.
            int ww = w * 2;
            int hh = h * 2;

            var chart = new BarChart();
            chart.BackColor = System.Drawing.Color.White;
            if (is3D)
            {
                chart.BarType = BarType.Quader;
            }
            else
            {
                chart.BarType = BarType.Bar;
            }
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Integer;
            chart.XAxisSettings.LabelType = AxisLabelType.Auto;
            chart.XAxisSettings.AxisLength = 800;
            chart.DistBtwBars = 10;
            chart.BarWidth = 40;
            chart.YAxisSettings.DataFormat = DataFormat.Auto;
            chart.YAxisSettings.LabelType = AxisLabelType.Custom;
            chart.YAxisSettings.RotationAngle = 45;
            chart.ResizeType = ResizeType.AutoSize;
            chart.BorderType = BorderType.Round;
            chart.XAxisSettings.NumberFormat = NumberFormat.Integer;

            List<double> vals = new List<double>();
            List<string> labels = new List<string>();
            List<string> limitedLabels = new List<string>();

            int realMaxX = 0;

            foreach (KeyValuePair<string, int> kvp in items)
            {
                int val = kvp.Value;
                realMaxX = Math.Max(realMaxX, val);

                // -1 marks a placeholder entry: no label, no value text and a zero-length bar.
                if (val == -1)
                {
                    limitedLabels.Add("");
                    labels.Add("");
                    vals.Add(0);
                }
                else
                {
                    limitedLabels.Add("" + val);
                    labels.Add(kvp.Key);
                    vals.Add(val);
                }
            }

            // A positive maxX overrides the data maximum, which lets callers keep several charts
            // on one scale.
            if (maxX > 0) realMaxX = maxX;




            // All three lists are reversed together, so bars are drawn in the reverse of the items
            // order while labels stay matched.
            limitedLabels.Reverse();
            labels.Reverse();
            vals.Reverse();



            BrushCollection brushes = new BrushCollection();

            foreach (var color in colors)
            {
                if (is3D)
                {
                    brushes.Add(new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(_reportStyle.GetAlphaValue(), color)));
                }
                else
                {
                    brushes.Add(new MindFusion.Drawing.SolidBrush(color));
                }
            }
            chart.ChartBrushes = brushes;




            chart.XAxisSettings.MaxValue = Math.Max(realMaxX, 10);

            chart.Data = vals;
            chart.YLabels = labels;
            // One Y-axis slot per entry, placeholders included.
            chart.YAxisSettings.MaxValue = vals.Count;
            chart.YAxisSettings.MinValue = 0;
            chart.Size = new System.Drawing.Size(ww, hh);

            chart.TopLabelType = LabelType.Value;

            // The value texts are added five times as top labels, as in the severity chart.
            chart.TopLabels.Add(limitedLabels);
            chart.TopLabels.Add(limitedLabels);
            chart.TopLabels.Add(limitedLabels);
            chart.TopLabels.Add(limitedLabels);
            chart.TopLabels.Add(limitedLabels);

            chart.TopLabelOffset = 12;
            chart.TitleText = title;



            System.Drawing.Font legendFont = new System.Drawing.Font(_defaultFontName, 16);
            System.Drawing.Font titleFont = new System.Drawing.Font(_defaultFontName, 18);

            chart.LegendFont = legendFont;
            chart.LabelFont = legendFont;

            chart.YAxisSettings.LabelFont = legendFont;
            chart.XAxisSettings.LabelFont = legendFont;
            chart.XAxisSettings.TitleLabelFont = legendFont;

            chart.TitleFont = titleFont;

            var bmp = new Bitmap(ww, hh);
            chart.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, ww, hh));
            chart.Dispose();
            return bmp;
        }
        /// <summary>
        /// Draws the top CVSS hosts as red horizontal bars, one per IP key, with each value written
        /// to one decimal at the end of its bar. The X axis is at least 10 long.
        /// </summary>
        private static Image GetTopCvssRiskBarChart(Dictionary<string, double> items, int w, int h, bool is3D)
        {
            List<System.Drawing.Color> colors = new List<System.Drawing.Color>
            {
                System.Drawing.Color.Red
            };


            int ww = w * 2;
            int hh = h * 2;

            var chart = new BarChart();

            chart.BackColor = System.Drawing.Color.White;
            if (is3D)
            {
                chart.BarType = BarType.Quader;
            }
            else
            {
                chart.BarType = BarType.Bar;
            }
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Integer;
            chart.XAxisSettings.LabelType = AxisLabelType.Auto;
            chart.XAxisSettings.AxisLength = 800;
            chart.DistBtwBars = 10;
            chart.BarWidth = 40;
            chart.YAxisSettings.DataFormat = DataFormat.Auto;
            chart.YAxisSettings.LabelType = AxisLabelType.Custom;
            chart.YAxisSettings.RotationAngle = 45;
            chart.ResizeType = ResizeType.AutoSize;
            chart.BorderType = BorderType.Round;
            chart.XAxisSettings.NumberFormat = NumberFormat.Integer;

            List<double> vals = new List<double>();
            List<string> labels = new List<string>();
            List<string> limitedLabels = new List<string>();

            double maxX = 0;

            // Walks the dictionary keys, collecting the IP label, the CVSS value and the running
            // maximum.
            foreach (string key in items.Keys)
            {
                double val = items[key];
                labels.Add(key);
                vals.Add(val);

                maxX = Math.Max(maxX, val);

                // Value text uses one decimal, for example 9.25 becomes "9.3" in the current
                // culture.
                limitedLabels.Add(val.ToString("0.0"));
            }


            // Reversed together so labels, values and value texts stay aligned.
            limitedLabels.Reverse();
            labels.Reverse();
            vals.Reverse();


            BrushCollection brushes = new BrushCollection();

            foreach (var color in colors)
            {
                if (is3D)
                {
                    brushes.Add(new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(_reportStyle.GetAlphaValue(), color)));
                }
                else
                {
                    brushes.Add(new MindFusion.Drawing.SolidBrush(color));
                }
            }
            chart.ChartBrushes = brushes;



            // Axis maximum is the larger of the highest value and 10.
            chart.XAxisSettings.MaxValue = Math.Max(maxX, 10);

            chart.Data = vals;
            chart.YLabels = labels;
            chart.YAxisSettings.MaxValue = vals.Count;
            chart.YAxisSettings.MinValue = 0;
            chart.Size = new System.Drawing.Size(ww, hh);

            chart.TopLabelType = LabelType.Value;

            chart.TopLabels.Add(limitedLabels);
            chart.TopLabels.Add(limitedLabels);
            chart.TopLabels.Add(limitedLabels);
            chart.TopLabels.Add(limitedLabels);
            chart.TopLabels.Add(limitedLabels);

            chart.TopLabelOffset = 12;
            chart.TitleText = IL8NHelper._getstring(category, "S45", "Top Highest Risk");
            chart.SubTitleText = IL8NHelper._getstring(category, "S46", "(By CVSS Score)");




            System.Drawing.Font legendFont = new System.Drawing.Font(_defaultFontName, 16);
            System.Drawing.Font titleFont = new System.Drawing.Font(_defaultFontName, 18);

            chart.LegendFont = legendFont;
            chart.LabelFont = legendFont;

            chart.YAxisSettings.LabelFont = legendFont;
            chart.XAxisSettings.LabelFont = legendFont;
            chart.XAxisSettings.TitleLabelFont = legendFont;

            chart.TitleFont = titleFont;

            var bmp = new Bitmap(ww, hh);
            chart.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, ww, hh));
            chart.Dispose();
            return bmp;
        }
    }
}
