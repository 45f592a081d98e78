/*
 * Builds a Word report of OpenVAS 5 scan results: a cover page, a table of contents, a summary
 * section with charts and a per-host table, and a details section with one page per host showing
 * its ports and one card per issue. GenerateDocument drives the whole flow. It sorts the scans by
 * IP, calls GetTotals to fill the static severity counters and the haveIssues flag, and then calls
 * the summary, chart and table builders, which read those statics together with the report style
 * kept in _reportStyle. The per-host and severity charts are MindFusion bar charts, drawn into
 * bitmaps at twice their placed size and embedded as PNG pictures; the pie, OS, port and top-risk
 * charts come from the ChartsAndGraphs helpers. Bookmarks named Summary.1, Details.2 and Toc.2.N
 * link the contents page and the summary host table to the host pages, so every one of these walks
 * the scans in the same sorted order. GenerateDocumentBytes and GenerateDocumentFile only choose
 * the stream the document is written to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Sections;
using System.IO;
using System.Drawing;
using NetworkAssessment.Reports.Util;
using MindFusion.Drawing;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;


namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    /// <summary>
    /// Every member is static, so the counters, the haveIssues flag and the report style are shared
    /// by all calls in the process; GenerateDocument resets the counters through GetTotals before
    /// it uses them.
    /// </summary>
    public class HIPAAOpenVas5
    {
        /// <summary>
        /// Localization category passed to every IL8NHelper._getstring call in this class; each
        /// call pairs it with a key such as "S22" and gives the English fallback as its third
        /// argument.
        /// </summary>
        private static String category = "VulnerabilityScanDetailReport";

        /// <summary>
        /// Formatting values kept as strings: the colors as six-digit hex RGB values and the
        /// heading size as a numeric string.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static string domianHeadingSize = "28";
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string[] printerExcludes = new string[] { "xps", "document image", "snagit", "fax" };
        /// <summary>
        /// Font family for every paragraph, run and chart font created here. Static field
        /// initializers run in text order, so this must stay above chartFont, which reads it.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Word color objects built from System.Drawing colors: _gray65 is RGB 89,89,89 and _black
        /// is plain black, while hyperLinkColor is built from the color name "Blue".
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static int _spacesBetweenSections = 5;

        // OpenVAS
        public static int maxToGraph = 25;
        /// <summary>
        /// Set only by GetTotals. It is true when the summed High, Medium, Low or False Positive
        /// counts are above zero, and Log results never set it. GenerateDocument and AddSummary
        /// branch on it, so it keeps the previous report's value until GetTotals runs for the
        /// current scans.
        /// </summary>
        public static bool haveIssues = false;
        /// <summary>
        /// Severity colors shared by the MindFusion chart brushes and the issue card shading in
        /// AddScanTable, so changing one here changes both. LogColor is a light gray used for Log
        /// cards, and FalsePositiveColor is almost white.
        /// </summary>
        public static Color HighColor = Color.FromArgb(203, 29, 23);
        public static Color MediumColor = Color.FromArgb(188, 128, 0);
        public static Color LowColor = Color.FromArgb(83, 157, 203);
        public static Color LogColor = Color.FromArgb(213, 213, 213);
        public static Color FalsePositiveColor = Color.FromArgb(252, 252, 252);
        /// <summary>
        /// Dark gray text color that AddScanTable applies, as graytext, to runs of results whose
        /// threat is "Log".
        /// </summary>
        public static Color logTextColor = Color.FromArgb(34, 34, 34);
        /// <summary>
        /// 18-point font in the _defaultFontName family. The port, summary and severity bar charts
        /// use it for their titles, legends and axis labels.
        /// </summary>
        public static Font chartFont = new Font(_defaultFontName, 18);

        // static counts;
        public static int totalOpenPorts = 0;
        /// <summary>
        /// Report-wide sums over all scans. GetTotals zeroes and refills them, together with
        /// totalOpenPorts. The pie chart, the severity bar charts and the footer of the summary
        /// host table read them, so they always describe whichever scan set GetTotals last
        /// processed.
        /// </summary>
        public static int totalHigh = 0;
        public static int totalMedium = 0;
        public static int totalLow = 0;
        public static int totalFalsePositive = 0;
        public static int totalHosts = 0;

        /// <summary>
        /// Style of the document being built, stored at the start of GenerateDocument. AddSummary,
        /// AddOsCharts and AddPortCharts read its alpha value for their charts, so they depend on
        /// GenerateDocument having set it first.
        /// </summary>
        private static NetworkAssessment.style.IReportStyle _reportStyle = null;

        #region Document Header
        /// <summary>
        /// generates the assessment report into a byte[]
        /// </summary>
        /// <param name="reportStyle">Cover Page Template</param>
        /// <param name="data">Xml obtained from our sensors (server sensor mainly)</param>
        /// <returns></returns>
        /// 
        public static byte[] GenerateDocumentBytes(global::NetworkAssessment.style.IReportStyle reportStyle, String reportName, NetworkAssessmentModel data, OpenVas5Scan[] scans)
        {
            // The whole document is buffered in memory and ToArray copies out the bytes written.
            // If GenerateDocument stops before Save, because there are no scans or because it
            // caught an exception, nothing was written and the returned array is empty.
            MemoryStream ms = new MemoryStream();
            HIPAAOpenVas5.GenerateDocument(reportStyle, reportName, ms, data, scans);
            return ms.ToArray();
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. GenerateDocument catches its own exceptions
        /// and returns early when there are no scans, so the file can be created and left empty
        /// without any error reaching the caller.
        /// </summary>
        public static void GenerateDocumentFile(string fileName, String reportName, global::NetworkAssessment.style.IReportStyle reportStyle, NetworkAssessmentModel data, OpenVas5Scan[] scans)
        {
            using (FileStream outStream = new FileStream(fileName, FileMode.Create))
            {
                HIPAAOpenVas5.GenerateDocument(reportStyle, reportName, outStream, data, scans);
            }
        }

        /// <summary>
        /// Writes the parts in a fixed order: the cover, then the contents page, the summary, the
        /// details chart and one page per host. Bookmark names are built from counters that must
        /// agree across these parts.
        /// </summary>
        public static void GenerateDocument(global::NetworkAssessment.style.IReportStyle reportStyle, String reportName, Stream outStream, NetworkAssessmentModel data, OpenVas5Scan[] scans)
        {
            // The current thread culture is captured on entry and written back after the try/catch
            // at the end of the method.
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
            // Stored before anything else runs, so helpers reached later in the flow can read the
            // style without receiving it as a parameter.
            _reportStyle = reportStyle;
            try
            {
                // Sorts a copy, so the caller's array keeps its order. A null scans array makes
                // the List constructor throw, and the catch below reports that to the console. The
                // IP order set here is the order used by the contents entries, the summary table
                // links and the host pages, whose bookmark numbers must line up.
                List<OpenVas5Scan> sortedScans = new List<OpenVas5Scan>(scans);
                OpenVas5ScanComparerByIp ipCompare = new OpenVas5ScanComparerByIp();
                sortedScans.Sort(ipCompare);
                scans = sortedScans.ToArray();
                // Portrait is forced before the page size is read from the style, so
                // GetPortraitPageSize and the headers match the orientation.
                _reportStyle.IsLandscape = false;
                WordDocument assessmentDoc = new WordDocument();
                // One section carries the shared margins and the portrait page size for the whole
                // body.
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                assessmentDoc.Body.Section = section;
                assessmentDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // The header padding is given to the style before it builds the headers and
                // footers, which use the localized texts S2 (the report title) and S1 (the
                // assessment label).
                _reportStyle.HeaderPadding = 81;
                _reportStyle.SetHeadersAndFooters(assessmentDoc,
                    global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "Vulnerability Scan Detail Report"),
                    global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S1", "SECURITY ASSESSMENT"));
                // A null reportName falls back to the same localized title used in the header. An
                // empty string is kept as it is.
                if (reportName == null)
                {
                    reportName = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "Vulnerability Scan Detail Report");
                }
                // The cover shows two lines: the localized "Security Assessment" label and the
                // report name.
                _reportStyle.ReportName = new List<string> {
                    global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S3", "Security Assessment"),
                    reportName };
                // The cover and the page break come before the empty-scan check, so even with no
                // scans a cover page is built in memory.
                _reportStyle.AddCoverTable(assessmentDoc);
                OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                // With no scans the method returns here, before Save, so nothing reaches
                // outStream. GenerateDocumentBytes then returns an empty array and
                // GenerateDocumentFile leaves an empty file.
                if (scans == null || scans.Length < 1)
                {
                    return;
                }
                // Must run before any haveIssues test, summary table or chart, because it resets
                // and refills the static totals for this scan set.
                GetTotals(scans);

                // Table of contents
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                // Contents numbering: 1 is Summary, 2 is Details, and each host is 2.N with
                // hostIndex counting from 1. The bookmark names produced here, "Toc.2.1",
                // "Toc.2.2" and so on, must equal the names added before each host page below and
                // the names linked from the summary host table.
                int sectionIndex = 1;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary.1", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S5", "Summary"), sectionIndex + " - ", assessmentDoc);
                sectionIndex++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Details.2", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S6", "Details"), sectionIndex + " - ", assessmentDoc);
                int hostIndex = 1;
                foreach (OpenVas5Scan scan in scans)
                {
                    string hostname = scan.ip;
                    if (scan.hostname != "") hostname += " (" + scan.hostname + ")";
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Toc." + sectionIndex + "." + hostIndex, hostname, sectionIndex + "." + hostIndex + " - ", assessmentDoc, 1);
                    hostIndex++;
                }

                // Reset so that the host pages are numbered 2.1, 2.2 and so on again, matching the
                // contents entries.
                sectionIndex = 1;
                if (scans != null && scans.Length != 0)
                {
                    // Summary
                    OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                    OfficeWordAPIUtil.AddBookmark("Summary.1", assessmentDoc, null, null);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, "1 - " + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S5", "Summary"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
                    // With issues, the summary gets an intro paragraph and the AddSummary output;
                    // forSummary is false, so the top-risk chart is included. Without issues it
                    // gets only the no-vulnerabilities message, and AddSummary's OS and port
                    // charts are not drawn.
                    if (haveIssues)
                    {
                        Paragraph intro = OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S10", "This report gives details on hosts that were tested and issues that were found. Please follow the recommended steps and procedures to mitigate these threats."), HorizontalAlignmentType.Center, false, false, false);
                        assessmentDoc.Body.Add(intro);
                        AddSummary(assessmentDoc, scans, false);
                    }
                    else
                    {
                        // Both no-issue messages use the same localized key S53 at 20-point size,
                        // centered, followed by one blank paragraph.
                        Paragraph noIssues = OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S53", "Our scan has not detected any vulnerabilities."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                        assessmentDoc.Body.Add(noIssues);
                        OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    // Details
                    OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                    OfficeWordAPIUtil.AddBookmark("Details.2", assessmentDoc, null, null);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, "2 - " + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S7", "Scan Details"), "Heading 1");
                    // AddScanDetails adds only the overall severity chart. The host pages in the
                    // loop below are written whether or not there are issues.
                    if (haveIssues)
                        AddScanDetails(assessmentDoc, scans);
                    else
                    {
                        Paragraph noIssues = OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S53", "Our scan has not detected any vulnerabilities."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                        assessmentDoc.Body.Add(noIssues);
                        OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }
                    foreach (OpenVas5Scan scan in scans)
                    {
                        // Each host page starts with a page break, except the first host when
                        // there are no issues; that host then follows the Details heading and the
                        // no-vulnerabilities message on the same page.
                        if (haveIssues || sectionIndex > 1) OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                        // Bookmark for the Nth host of the sorted list. Here sectionIndex counts
                        // hosts from 1, so the name matches the "Toc.2.N" targets built in the
                        // contents loop and in AddSummaryHostsTable.
                        OfficeWordAPIUtil.AddBookmark("Toc.2." + sectionIndex, assessmentDoc, null, null);
                        string hostname = scan.ip;
                        if (scan.hostname != "") hostname += " (" + scan.hostname + ")";
                        OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, "2." + sectionIndex + " - " + hostname, "Heading 1");
                        AddScanTable(assessmentDoc, scan);
                        sectionIndex++;
                    }
                }

                // Shows spelling and grammar marks and records both proofing states as Clean in
                // the document settings.
                assessmentDoc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
                assessmentDoc.Settings.HideSpellingErrors = ExtendedBoolean.False;
                assessmentDoc.Settings.ProofState = new ProofState
                {
                    GrammaticalCheckingState = ProofStateType.Clean,
                    SpellCheckingState = ProofStateType.Clean
                };
                // Reached only when every step above has succeeded. The finished document is
                // written to the stream in this single call.
                assessmentDoc.Save(outStream);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            // Puts back the culture captured on entry when control reaches the end of the method.
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }


        /// <summary>
        /// Returns the plural suffix: "" only when count is exactly 1, and "s" for every other
        /// value, including 0 and negatives. For example, 0 gives "s", 1 gives "" and 2 gives "s".
        /// </summary>
        private static string HasS(int count)
        {
            String retVal = "s";
            if (count == 1)
            {
                retVal = "";
            }
            return retVal;
        }

        /// <summary>
        /// Returns 0, 1 or 2 from the issue scores. A score that contains "failed" in any case
        /// counts. If that score also contains "non-critical" in exact lower case, the result
        /// becomes 1 and the scan continues; otherwise 2 is returned at once. For example,
        /// "Passed", then "Failed (non-critical)", then "Failed (critical)" moves from 0 to 1 and
        /// then returns 2. An empty list gives 0, and a null Score throws.
        /// </summary>
        public static int GetOverallCritical(List<MbsaIssue> list)
        {
            int overallcritical = 0;

            foreach (MbsaIssue issue in list)
            {
                if (issue.Score.ToLower().IndexOf("failed") >= 0) //this takes the green and the yellow out 
                {

                    if (issue.Score.IndexOf("non-critical") >= 0) overallcritical = 1;
                    else
                        return 2;
                }
            }
            return overallcritical;
        }

        /// <summary>
        /// Linear search that returns the first user whose DisplayName equals displayName by exact,
        /// case-sensitive comparison. It returns null when nothing matches, and later users with
        /// the same name are never reached.
        /// </summary>
        public static User GetDomainUser(Domain domain, string displayName)
        {
            User ret = null;
            foreach (User user in domain.Users)
            {
                if (user.DisplayName == displayName)
                {
                    ret = user;
                    break;
                }

            }
            return ret;
        }

        /// <summary>
        /// Mainly used by the AD sanitizer to get rid of junk in the middle
        /// of the string.
        /// </summary>
        /// <param name="inStr"></param>
        /// <returns></returns>
        public static string CleanUpString(string inStr)
        {
            string retStr = "";
            try
            {
                // First strip two or more spaces
                System.Text.RegularExpressions.Regex r1 = new System.Text.RegularExpressions.Regex("[ ]{2,}", System.Text.RegularExpressions.RegexOptions.None);
                // First, any run of two or more spaces becomes a single space; tabs are left
                // alone, so "a   b" becomes "a b". Next, any run of two or more characters from
                // the set CR, LF and '|' becomes Environment.NewLine. So "a\r\n\r\nb" becomes "a",
                // a newline, then "b", and a lone "\r\n" also counts as a run of two.
                retStr = r1.Replace(inStr, " ");
                // Next strip extraneous carriage returns
                retStr = System.Text.RegularExpressions.Regex.Replace(retStr, @"([\r\n|\n]{2,})", Environment.NewLine);
            }
            catch
            {
                // If either replacement throws, for example on a null input, the input is returned
                // unchanged.
                retStr = inStr;
            }

            return retStr;
        }

        /// <summary>
        /// Only the text "true", in any case, maps to the localized Yes. Any other text, including
        /// "1" or "yes", gives No, and a null val throws.
        /// </summary>
        public static string GetYesOrNo(string val)
        {
            if (val.ToLower() == "true")
                return global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S14", "Yes");
            else
                return global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "No");

        }
        #endregion

        #region helpers

        /// <summary>
        /// Left-pads one- and two-character strings with zeros to three characters. Empty strings
        /// and strings of three or more characters come back unchanged: "7" gives "007", "42" gives
        /// "042" and "192" stays "192". A null val makes Length throw, which the empty catch
        /// absorbs, so null is returned.
        /// </summary>
        public static string Make3Digits(string val)
        {
            string ret = val;
            try
            {
                if (val.Length == 1)
                    ret = "00" + val;
                else if (val.Length == 2)
                    ret = "0" + val;
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Replaces the octet value in the IP address with a three character string,
        /// left pads with zeros if need to.  Great for ordering by IP address.
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static string MakeSortableIp(string ip)
        {
            string ret = "";
            try
            {
                string[] octets = ip.Split('.');
                ret = Make3Digits(octets[0]);
                for (int ii = 1; ii < octets.Length; ii++)
                    ret += "." + Make3Digits(octets[ii]);
            }
            catch
            {
                ret = ip;
            }
            return ret;
        }

        /// <summary>
        /// Shades the cell at columnIndex in every row. Each row must have at least columnIndex + 1
        /// entries, and an entry that is not a Cell makes the cast throw.
        /// </summary>
        private static void SetColumnColor(Table table, int columnIndex, Color columnColor)
        {
            foreach (Row row in table.Content)
            {
                Cell cell = (Cell)row.Content[columnIndex];
                SetCellShade(cell, columnColor);
            }
        }

        /// <summary>
        /// Gives the cell at columnIndex in every row a percentage width. The same rule on cell
        /// counts applies.
        /// </summary>
        private static void SetColumnWidth(Table table, int columnIndex, int width)
        {
            foreach (Row row in table.Content)
            {
                Cell cell = (Cell)row.Content[columnIndex];
                cell.Width = new Width(TableWidthUnit.Pct, width);
            }
        }

        /// <summary>
        /// Shades every cell of one row. rowIndex counts from 0, the first row added, which is the
        /// header row in the tables below.
        /// </summary>
        private static void SetRowColor(Table table, int rowIndex, Color rowColor)
        {
            Row row = (Row)table.Content[rowIndex];
            foreach (Cell cell in row.Content)
            {
                SetCellShade(cell, rowColor);
            }
        }

        /// <summary>
        /// A solid pattern makes the background color fill the whole cell. Any shading the cell
        /// already had is replaced.
        /// </summary>
        private static void SetCellShade(Cell cell, Color cellColor)
        {
            ShadingPattern pattern = ShadingPattern.Solid;
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(cellColor);
            cell.Shading = shading;
        }

        /// <summary>
        /// Makes one paragraph per piece of text between '\n' characters, all with the same
        /// formatting. Any '\r' stays inside the pieces. An empty string gives one empty paragraph,
        /// and a trailing '\n' gives an empty last paragraph.
        /// </summary>
        private static List<Paragraph> ConvertNewlinesToParagraphs(string txt, HorizontalAlignmentType horizontalAlignmentType, string fontName, int fontSize, bool bold, bool italic)
        {
            List<Paragraph> paragraphList = new List<Paragraph>();
            string[] txts = txt.Split('\n');
            foreach (string str in txts)
            {
                Paragraph para = OfficeApiUtil.CreateParagraph(str, horizontalAlignmentType, fontName, fontSize, bold, italic);
                paragraphList.Add(para);
            }
            return paragraphList;
        }

        /// <summary>
        /// Builds up to three paragraphs in a fixed order, holes, then warnings, then notes, each
        /// reading "count - label" with a trailing "\n". Zero counts are skipped and only the holes
        /// line is red. For example, holes 2, warnings 0 and notes 5 give a red "2 - Security
        /// Hole(s)" followed by "5 - Security Note(s)".
        /// </summary>
        private static List<Paragraph> GetVulnerabilityHostParagraphs(VulnerabilityHost host)
        {
            List<Paragraph> ret = new List<Paragraph>();
            int notesCount = host.GetNotesCount();
            int warningCount = host.GetWarningCount();
            int holeCount = host.GetHoleCount();

            if (holeCount > 0)
            {
                Run run = OfficeWordAPIUtil.CreateRun(holeCount + " - "
                    + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S13", "Security Hole(s)") + "\n", false, false, false);
                run.Color = new RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                Paragraph para = new Paragraph();
                para.Add(run);
                ret.Add(para);
            }
            if (warningCount > 0)
            {
                Run run = OfficeWordAPIUtil.CreateRun(warningCount + " - "
                    + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Security Warning(s)") + "\n", false, false, false);
                Paragraph para = new Paragraph();
                para.Add(run);
                ret.Add(para);
            }
            if (notesCount > 0)
            {
                Run run = OfficeWordAPIUtil.CreateRun(notesCount + " - "
                    + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S18", "Security Note(s)") + "\n", false, false, false);
                Paragraph para = new Paragraph();
                para.Add(run);
                ret.Add(para);
            }

            return ret;
        }

        /// <summary>
        /// Encodes the image as PNG and passes the bytes, with width and height, to
        /// Graphics.GetPicture. The MindFusion chart builders draw at twice the size passed to
        /// them, so the bitmap holds double the pixels of the box it is placed in. The image is not
        /// disposed here.
        /// </summary>
        private static Paragraph GetParagraphFromImage(System.Drawing.Image bmp, int width, int height)
        {
            Paragraph chartPara = new Paragraph();
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            byte[] chartBytes = ms.ToArray();
            DrawingObject chartDO = Graphics.GetPicture(chartBytes, width, height);
            Run run = new Run();
            run.Add(chartDO);
            chartPara.Add(run);
            return chartPara;
        }

        /// <summary>
        /// Slices are added only for nonzero totals, in the order False Positive, Low, Medium,
        /// High. All four lists are then reversed together, so High comes first and values, labels,
        /// legend texts and colors stay aligned. For example, High 3, Medium 0, Low 5 and FP 1 give
        /// the values [3, 5, 1] labelled High, Low and False Positive. If every total is zero the
        /// lists are empty; AddSummary calls this only when haveIssues is true.
        /// </summary>
        public static void GetSummaryPieChart(WordDocument doc)
        {
            List<Independentsoft.Office.Word.Color> backgroundColors = new List<Independentsoft.Office.Word.Color>();
            List<int> sliceValues = new List<int>();
            List<string> sliceLabels = new List<string>();
            List<string> sliceLegend = new List<string>();
            if (totalFalsePositive > 0)
            {
                backgroundColors.Add(ChartsAndGraphs.Disabled);
                sliceValues.Add(totalFalsePositive);
                sliceLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S19", "False Positive"));
                sliceLegend.Add(totalFalsePositive + "");
            }
            if (totalLow > 0)
            {
                backgroundColors.Add(ChartsAndGraphs.LowRiskColor);
                sliceValues.Add(totalLow);
                sliceLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "Low"));
                sliceLegend.Add(totalLow + "");
            }
            if (totalMedium > 0)
            {
                backgroundColors.Add(ChartsAndGraphs.MediumRiskColor);
                sliceValues.Add(totalMedium);
                sliceLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S21", "Medium"));
                sliceLegend.Add(totalMedium + "");
            }
            if (totalHigh > 0)
            {
                backgroundColors.Add(ChartsAndGraphs.HighRiskColor);
                sliceValues.Add(totalHigh);
                sliceLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "High"));
                sliceLegend.Add(totalHigh + "");
            }
            sliceLegend.Reverse();
            sliceValues.Reverse();
            sliceLabels.Reverse();
            backgroundColors.Reverse();
            Bitmap pieChart = ChartsAndGraphs.PieChart(sliceValues, sliceLabels, sliceLegend, backgroundColors);
            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(pieChart, HorizontalAlignmentType.Center));
            // The bitmap is disposed once it has been turned into a paragraph and added to the
            // body.
            pieChart.Dispose();
        }

        /// <summary>
        /// Horizontal stacked bars, one per port chosen by GetPortDictionary (at most maxToGraph).
        /// Each bar is split into its High, Medium, Low and False Positive counts for this scan.
        /// </summary>
        private static Image GetPortStackedBarChart(OpenVas5Scan scan, int width, int height)
        {
            // First the colors that are going to be used 
            List<Color> backgroundColors = new List<Color> { HighColor, MediumColor, LowColor, FalsePositiveColor };
            // The chart is drawn at double width and height, and AddScanTable places it at the
            // undoubled size.
            int chartWidth = width * 2;
            int chartHeight = height * 2;
            MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();
            chart.Size = new Size(chartWidth, chartHeight);
            chart.BarType = MindFusion.Charting.BarType.Stacked;
            chart.BarSeriesLayout = BarSeriesLayout.Grouping;
            chart.Horizontal = true;
            chart.BackColor = Color.White;
            chart.ResizeType = ResizeType.RunTime;
            chart.TitleText = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S23", "Issues By Listening Port");
            chart.SubTitleText = scan.ip;
            chart.SubTitleFont = new Font(_defaultFontName, 14);
            List<List<int>> valueList = new List<List<int>>();
            List<string> xLabels = new List<string>();
            List<string> yLabels = new List<string>();
            List<string> legendLabels = new List<string>();
            MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in backgroundColors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(color));
            }
            chart.ChartBrushes = brushes;
            // Per-port counters keyed by portDisplay. Each one is seeded with 0 for every graphed
            // port, so the increments below never miss a key.
            Dictionary<string, int> high = new Dictionary<string, int>();
            Dictionary<string, int> medium = new Dictionary<string, int>();
            Dictionary<string, int> low = new Dictionary<string, int>();
            Dictionary<string, int> falsepos = new Dictionary<string, int>();
            Dictionary<string, int> total = new Dictionary<string, int>();

            Dictionary<string, int> porttable = GetPortDictionary(scan.resultList);

            foreach (KeyValuePair<string, int> kv in porttable)
            {
                string portname = kv.Key;
                high.Add(portname, 0);
                medium.Add(portname, 0);
                low.Add(portname, 0);
                falsepos.Add(portname, 0);
                total.Add(portname, 0);
            }
            // Results on ports outside the graphed set are skipped. Threat matching ignores case,
            // and "Log" or any other threat text is not counted in any series.
            foreach (OpenVas5Result result in scan.resultList)
            {
                string portname = result.portDisplay;
                if (!porttable.ContainsKey(portname)) continue;
                if (result.threat.ToUpper() == "HIGH")
                {
                    high[portname]++;
                    total[portname]++;
                }
                else if (result.threat.ToUpper() == "MEDIUM")
                {
                    medium[portname]++;
                    total[portname]++;
                }
                else if (result.threat.ToUpper() == "LOW")
                {
                    low[portname]++;
                    total[portname]++;
                }
                else if (result.threat.ToUpper() == "FALSE POSITIVE")
                {
                    falsepos[portname]++;
                    total[portname]++;
                }
            }
            // Largest per-port total. Below 10 the X axis is fixed at 0 to 10; otherwise its
            // maximum is left to the chart control.
            int maxCount = 0;
            foreach (int val in total.Values)
            {
                if (val > maxCount)
                {
                    maxCount = val;
                }
            }
            // Builds MindFusion's series text: one series per severity, with values separated by
            // commas in port order and series separated by ';'. The ';' is written only before the
            // first value of each series after the first. For example, with ports A and B, High
            // 1,0, Medium 0,2, Low 0,0 and FP 0,1 give "1,0;0,2;0,0;0,1". This series order must
            // match the brush order and the legend labels below.
            StringBuilder sb = new StringBuilder();
            int added = 0;
            added = 0;
            foreach (string portname in porttable.Keys)
            {
                if (added != 0) sb.Append(",");
                else { if (sb.Length > 0) sb.Append(";"); }
                sb.Append(high[portname]);
                added++;
            }
            added = 0;
            foreach (string portname in porttable.Keys)
            {
                if (added != 0) sb.Append(",");
                else { if (sb.Length > 0) sb.Append(";"); }
                sb.Append(medium[portname]);
                added++;
            }
            added = 0;
            foreach (string portname in porttable.Keys)
            {
                if (added != 0) sb.Append(",");
                else { if (sb.Length > 0) sb.Append(";"); }
                sb.Append(low[portname]);
                added++;
            }
            // The last pass also collects the port names as Y labels, in the same order as the
            // values.
            added = 0;
            foreach (string portname in porttable.Keys)
            {
                yLabels.Add(portname);
                if (added != 0) sb.Append(",");
                else { if (sb.Length > 0) sb.Append(";"); }
                sb.Append(falsepos[portname]);
                added++;
            }
            string mycvsv = sb.ToString();
            chart.Data = new SeriesCollection(mycvsv);
            // Legend labels are matched to series only by position: High, Medium, Low, then False
            // Positive, as in the series text.
            legendLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "High"));
            legendLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S21", "Medium"));
            legendLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "Low"));
            legendLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S19", "False Positive"));
            chart.LegendLabels = legendLabels;
            chart.LegendFont = chartFont;
            chart.LegendWidth = 200;
            chart.LegendBorderMargin = 5;
            chart.YAxisSettings.LabelType = AxisLabelType.Data;
            // The Y axis range is set to the number of ports, so each bar gets one label slot.
            chart.YAxisSettings.MaxValue = yLabels.Count;
            chart.YLabels = yLabels;
            chart.YAxisSettings.LabelFont = chartFont;
            chart.XAxisSettings.LabelFont = chartFont;
            chart.TitleFont = chartFont;
            chart.LabelFont = chartFont;
            chart.ChartMargins = new Margins(80, 0, 9, 20);
            chart.XAxisSettings.AxisLength = 550;
            chart.XAxisSettings.LabelType = AxisLabelType.AxisValue;
            chart.XAxisSettings.DataFormat = DataFormat.Decimal;
            chart.XAxisSettings.NumberFormat = NumberFormat.Decimal;
            chart.XAxisSettings.MinValue = 0;
            if (maxCount < 10) chart.XAxisSettings.MaxValue = 10;
            chart.BorderType = MindFusion.Charting.WinForms.BorderType.FramedSurface;
            // The control is drawn into a bitmap of the doubled size and then disposed; only the
            // bitmap goes back to the caller.
            Bitmap b = new Bitmap(chartWidth, chartHeight);
            chart.DrawToBitmap(b, new Rectangle(0, 0, chartWidth, chartHeight));
            chart.Dispose();
            return b;

        }

        /// <summary>
        /// Horizontal stacked bars, one per scan, each split into that host's False Positive, Low,
        /// Medium and High counts, with the hosts labelled by IP.
        /// </summary>
        private static Image GetSummaryStackedBarChart(OpenVas5Scan[] scans, int width, int height)
        {
            List<Color> backgroundColors = new List<Color> { HighColor, MediumColor, LowColor, FalsePositiveColor };
            int chartWidth = width * 2;
            int chartHeight = height * 2;
            MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();
            chart.Size = new Size(chartWidth, chartHeight);
            chart.BarType = MindFusion.Charting.BarType.Stacked;
            chart.BarSeriesLayout = BarSeriesLayout.Grouping;
            chart.Horizontal = true;
            chart.BackColor = Color.White;
            chart.LegendWidth = 200;
            chart.ResizeType = ResizeType.RunTime;
            List<List<int>> valueList = new List<List<int>>();
            List<string> xLabels = new List<string>();
            List<string> yLabels = new List<string>();
            List<string> cvssvalues = new List<string>();
            List<string> legendLabels = new List<string>();
            List<int> cvssodd = new List<int>();
            List<int> highes = new List<int>();
            List<int> mediums = new List<int>();
            List<int> lows = new List<int>();
            double maxCvssTotal = 0;
            // Insert(0, ...) places each scan in front, so every list runs in reverse scan order;
            // with scans sorted by IP, the last IP comes first. total is the count of the four
            // result kinds, not a CVSS score, and its largest value sets the end of the X axis.
            // For example, scans A with 1 High and B with 2 Low give the labels [B, A] and the
            // totals [2, 1].
            foreach (OpenVas5Scan scan in scans)
            {
                yLabels.Insert(0, scan.ip);
                highes.Insert(0, scan.resultHigh);
                mediums.Insert(0, scan.resultMedium);
                lows.Insert(0, scan.resultLow);
                cvssodd.Insert(0, scan.resultFalsePositive);
                double total = scan.resultFalsePositive + scan.resultLow + scan.resultMedium + scan.resultHigh;
                maxCvssTotal = Math.Max(maxCvssTotal, total);
                cvssvalues.Insert(0, "" + total);
            }

            // Always do this first so the data is built in order then rasterize
            StringBuilder sb = new StringBuilder();
            // The series order here is False Positive, Low, Medium, High, the reverse of the
            // per-port chart. Using the example above, this builds "0,0;2,0;0,0;0,1". The brushes
            // and legend labels below are reversed to follow the same order.
            for (int ii = 0; ii < yLabels.Count; ii++)
            {
                if (ii != 0) sb.Append(",");
                else { if (sb.Length > 0) sb.Append(";"); }
                sb.Append(cvssodd[ii]);
            }
            for (int ii = 0; ii < yLabels.Count; ii++)
            {
                if (ii != 0) sb.Append(",");
                else { if (sb.Length > 0) sb.Append(";"); }
                sb.Append(lows[ii]);
            }
            for (int ii = 0; ii < yLabels.Count; ii++)
            {
                if (ii != 0) sb.Append(",");
                else { if (sb.Length > 0) sb.Append(";"); }
                sb.Append(mediums[ii]);
            }
            for (int ii = 0; ii < yLabels.Count; ii++)
            {
                if (ii != 0) sb.Append(",");
                else { if (sb.Length > 0) sb.Append(";"); }
                sb.Append(highes[ii]);
            }
            MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
            // Reversing the colors gives FalsePositiveColor, LowColor, MediumColor, HighColor, in
            // step with the series built above.
            backgroundColors.Reverse();
            foreach (Color color in backgroundColors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(color));
            }
            chart.ChartBrushes = brushes;
            string mycvsv = sb.ToString();
            chart.Data = new SeriesCollection(mycvsv);
            legendLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "High"));
            legendLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S21", "Medium"));
            legendLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "Low"));
            legendLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S19", "False Positive"));
            // The same reversal is applied to the legend, so each label sits beside its series
            // color.
            legendLabels.Reverse();
            chart.LegendLabels = legendLabels;
            chart.LegendFont = chartFont;
            chart.LegendBorderMargin = 5;
            chart.YAxisSettings.LabelType = AxisLabelType.Data;
            chart.YAxisSettings.LabelFont = chartFont;
            chart.YLabels = yLabels;
            chart.XAxisSettings.LabelType = AxisLabelType.AxisValue;
            chart.XAxisSettings.AxisLength = 550;
            chart.XAxisSettings.NumberFormat = NumberFormat.Decimal;
            chart.XAxisSettings.AxisDelta = 1;
            chart.XAxisSettings.DataFormat = DataFormat.Decimal;
            chart.XAxisSettings.LabelFont = chartFont;
            // The X axis ends at the largest per-host count. If every host has zero issues, that
            // maximum is 0.
            chart.XAxisSettings.MaxValue = maxCvssTotal;
            chart.XAxisSettings.MinValue = 0;
            chart.ChartMargins = new Margins(80, 0, 9, 20);
            StringBuilder sb2 = new StringBuilder();
            ArrayList al = new ArrayList();
            foreach (string str in cvssvalues) al.Add(" ");
            chart.LabelFont = chartFont;
            chart.BorderType = MindFusion.Charting.WinForms.BorderType.FramedSurface;
            Bitmap b = new Bitmap(chartWidth, chartHeight);
            chart.DrawToBitmap(b, new Rectangle(0, 0, chartWidth, chartHeight));
            chart.Dispose();
            return b;
        }

        /// <summary>
        /// Vertical overlapped bars of the four report-wide totals, in the order High, Medium, Low,
        /// False Positive. Each bar has its own brush in the same order and is labelled by
        /// severity.
        /// </summary>
        public static Image GetScanDetailBarChart(int width, int height)
        {
            List<Color> backgroundColors = new List<Color> { HighColor, MediumColor, LowColor, FalsePositiveColor };
            int chartWidth = width * 2;
            int chartHeight = height * 2;
            MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();
            chart.Size = new Size(chartWidth, chartHeight);
            chart.BarType = MindFusion.Charting.BarType.Overlapped;
            chart.BackColor = Color.White;
            chart.ResizeType = ResizeType.RunTime;
            chart.BarWidth = 200;
            chart.LabelFont = chartFont;
            chart.TitleText = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S24", "Issues by Severity");
            List<int> cvss = new List<int>();
            List<string> xLabels = new List<string>();
            List<string> legends = new List<string>();
            MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in backgroundColors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(color));
            }
            chart.ChartBrushes = brushes;
            // The axis top is the largest of 10 and the four totals: totals 4, 12, 0 and 3 give
            // 12, and totals all below 10 give 10.
            int maxValue = 10;
            maxValue = Math.Max(maxValue, totalHigh);
            maxValue = Math.Max(maxValue, totalMedium);
            maxValue = Math.Max(maxValue, totalLow);
            maxValue = Math.Max(maxValue, totalFalsePositive);
            cvss.Add(totalHigh);
            cvss.Add(totalMedium);
            cvss.Add(totalLow);
            cvss.Add(totalFalsePositive);
            xLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "High"));
            xLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S21", "Medium"));
            xLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "Low"));
            xLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S19", "False Positive"));
            legends.Add("" + totalHigh);
            legends.Add("" + totalMedium);
            legends.Add("" + totalLow);
            legends.Add("" + totalFalsePositive);
            chart.Data = cvss;
            chart.XLabels = xLabels;
            chart.XAxisSettings.AxisLength = 1000;
            chart.YAxisSettings.MaxValue = maxValue;
            chart.YAxisSettings.LabelType = AxisLabelType.AxisValue;
            chart.YAxisSettings.DataFormat = DataFormat.Decimal;
            chart.YAxisSettings.NumberFormat = NumberFormat.Decimal;
            chart.YAxisSettings.AxisLength = 450;
            chart.LegendFont = chartFont;
            chart.XAxisSettings.LabelFont = chartFont;
            chart.YAxisSettings.LabelFont = chartFont;
            chart.TitleFont = chartFont;
            chart.LegendBorderMargin = 5;
            chart.BorderType = MindFusion.Charting.WinForms.BorderType.FramedSurface;
            Bitmap b = new Bitmap(chartWidth, chartHeight);
            chart.DrawToBitmap(b, new Rectangle(0, 0, chartWidth, chartHeight));
            chart.Dispose();
            return b;
        }

        /// <summary>
        /// Creates a table of discovered ports and their status n the current scan
        /// </summary>
        /// <param name="assessmentDoc"></param>
        /// <param name="scan"></param>

        public static void AddScanTable(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas5Scan scan)
        {
            // Adds one host's detail block in this order: an optional per-port chart, the host
            // summary table, the open-port table, and one card for each result that is not Log.
            // The chart starts at 610 by 145.
            int chartWidth = 610;
            int chartHeight = 145;
            bool haveCounts = false;
            bool haveChart = false;

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            if (scan.resultList.Count > 0)
            {
                // The chart grows by 25 for each port beyond 3, counting at most maxToGraph ports.
                // For example, 10 ports give 145 + 7 × 25 = 320. With maxToGraph at 25, 40 ports
                // give 145 + 22 × 25 = 695 and set haveCounts for the footnote.
                if (scan.portList.Count > 3)
                {
                    if (scan.portList.Count > maxToGraph)
                    {
                        chartHeight += (maxToGraph - 3) * 25;
                        haveCounts = true;
                    }
                    else chartHeight += (scan.portList.Count - 3) * 25;
                }
                try
                {
                    // The chart is drawn only when at least one counted severity is present.
                    // haveChart is set before the drawing starts and later decides whether issue
                    // cards are written.
                    if (scan.resultHigh > 0 || scan.resultMedium > 0 || scan.resultLow > 0 || scan.resultFalsePositive > 0)
                    {
                        haveChart = true;
                        assessmentDoc.Body.Add(GetParagraphFromImage(
                            GetPortStackedBarChart(scan, chartWidth, chartHeight), chartWidth, chartHeight));
                        if (haveCounts)
                        {
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            // The footnote's default text gives the number 25 directly, while the
                            // number beside it is the real port count, for example "* Only 25 of
                            // the 40 ports can be graphed."
                            string mystr = "* "
                                + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S25", "Only 25 of the")
                                + " " + scan.portList.Count + " "
                                + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S26", "ports can be graphed.");
                            OfficeApiUtil.AddParagraph(assessmentDoc, mystr, HorizontalAlignmentType.Center, _defaultFontName, 18, false, true);
                        }
                        OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);
                    }
                }
                catch
                {
                    // If the chart puts and error, we do not want the report to bomb.
                }
            }

            #region Table W
            OfficeApiUtil.AddParagraph(assessmentDoc, global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S27", "Host Issue Summary"), HorizontalAlignmentType.Center, _defaultFontName, 24, true, false);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
            // Eight percentage widths that add up to 100, one per column: Host, Analysis, Open
            // Ports, High, Med, Low, False and CVSS. The header row and the data row are both
            // given this array.
            int[] columnWidths = new int[] { 46, 12, 10, 6, 6, 6, 6, 8 };
            Table table1 = new Table(StandardBorderStyle.Single);
            // The vertical lines between columns are turned off and colored transparent; the
            // single outer border remains.
            table1.VerticalInsideBorder = new VerticalInsideBorder(StandardBorderStyle.None);
            table1.VerticalInsideBorder.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.Transparent);
            table1.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);

            Row row1 = OfficeApiUtil.AddRowToTable(table1,
                                        new string[] {
                                         global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S28", "Host"),
                                         global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S29", "Analysis"),
                                         global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S32", "Open Ports"),
                                         global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "High"),
                                         global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S30", "Med"),
                                         global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "Low"),
                                         global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S31", "False"),
                                         "CVSS"},
                                        new HorizontalAlignmentType[] {
                                            HorizontalAlignmentType.Center, 
                                            HorizontalAlignmentType.Center,
                                            HorizontalAlignmentType.Right, 
                                            HorizontalAlignmentType.Right, 
                                            HorizontalAlignmentType.Right,
                                            HorizontalAlignmentType.Right, 
                                            HorizontalAlignmentType.Right, 
                                            HorizontalAlignmentType.Right},
                                        _defaultFontName, 18, false, false,
                                        columnWidths);
            // The header row is explicitly not marked as a repeating header.
            row1.Header = Independentsoft.Office.ExtendedBoolean.False;


            string hostname = scan.ip;
            if (scan.hostname != "") hostname += " (" + scan.hostname + ")";
            Paragraph host = OfficeApiUtil.CreateParagraph(hostname, HorizontalAlignmentType.Center, _defaultFontName, 18, false, false);
            // The High count is bold red when above zero. The Medium count is red but not bold
            // when above zero. The Low and False counts stay plain.
            Paragraph high;
            if (scan.resultHigh > 0) high = OfficeApiUtil.CreateParagraph(scan.resultHigh + "", HorizontalAlignmentType.Right, _defaultFontName, 18, true, false, new global::Independentsoft.Office.Word.Color("Red"));
            else high = OfficeApiUtil.CreateParagraph(scan.resultHigh + "", HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
            Paragraph med;
            if (scan.resultMedium > 0) med = OfficeApiUtil.CreateParagraph(scan.resultMedium + "", HorizontalAlignmentType.Right, _defaultFontName, 18, false, false, new global::Independentsoft.Office.Word.Color("Red"));
            else med = OfficeApiUtil.CreateParagraph(scan.resultMedium + "", HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
            Paragraph low = OfficeApiUtil.CreateParagraph(scan.resultLow + "", HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
            // The variable named cvss holds the false-positive count and fills the False column.
            // The CVSS column gets cvssTotal from total below.
            Paragraph cvss = OfficeApiUtil.CreateParagraph(scan.resultFalsePositive + "", HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
            // The Analysis column shows the worst severity present: High, else Medium, else Low,
            // else "No issues". A host with only false positives therefore shows "No issues".
            Paragraph issue;
            if (scan.resultHigh > 0) issue = OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S33", "High risk"), HorizontalAlignmentType.Center, _defaultFontName, 18, true, false, new global::Independentsoft.Office.Word.Color("Red"));
            else if (scan.resultMedium > 0) issue = OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S34", "Medium risk"), HorizontalAlignmentType.Center, _defaultFontName, 18, false, false, new global::Independentsoft.Office.Word.Color("Red"));
            else if (scan.resultLow > 0) issue = OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S35", "Low risk"), HorizontalAlignmentType.Center, _defaultFontName, 18, false, false);
            else issue = OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S36", "No issues"), HorizontalAlignmentType.Center, _defaultFontName, 18, false, false);
            Paragraph opens = OfficeApiUtil.CreateParagraph(scan.portList.Count + "", HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
            // Formatted to one decimal place with the current culture's decimal separator, so 12
            // shows as "12.0".
            string strformat = scan.cvssTotal.ToString("0.0");
            Paragraph total = OfficeApiUtil.CreateParagraph(strformat + "", HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);


            // The cell order must follow the header: Host, Analysis, Open Ports, High, Med, Low,
            // False, CVSS.
            OfficeApiUtil.AddRowToTable(table1,
                                        new Paragraph[] {
                                                        host,
                                                        issue,
                                                        opens,
                                                        high,
                                                        med,
                                                        low,
                                                        cvss,
                                                        total
                                                        },
                                        new HorizontalAlignmentType[] {
                                                HorizontalAlignmentType.Center,
                                                HorizontalAlignmentType.Center,
                                                HorizontalAlignmentType.Center,
                                                HorizontalAlignmentType.Center,
                                                HorizontalAlignmentType.Center,
                                                HorizontalAlignmentType.Center,
                                                HorizontalAlignmentType.Center,
                                                HorizontalAlignmentType.Right},
                                        _defaultFontName, 18, false, false,
                                        columnWidths);

            // The header row (index 0) is shaded gray 213,213,213, and the table spans the full
            // text width. The same gray is reused for the port table header.
            Color grayb3 = Color.FromArgb(213, 213, 213);
            SetRowColor(table1, 0, grayb3);
            table1.Width = new Width(TableWidthUnit.Pct, 100);
            assessmentDoc.Body.Add(table1);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
            #endregion

            #region Table Port
            OfficeApiUtil.AddParagraph(assessmentDoc, global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S37", "Open Listening Ports"), HorizontalAlignmentType.Center, _defaultFontName, 24, true, false);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
            // The port table is built only when the scan has results, so a scan with open ports
            // but no results shows "None detected" here.
            if (scan.resultList.Count > 0)
            {
                // Seven percentage widths that add up to 100 for Service (Port), Analysis, High,
                // Med, Low, False and Total CVSS. The table itself is set to 70% of the text
                // width.
                int[] columnWidths3 = new int[] { 37, 17, 8, 8, 8, 8, 14 };
                HorizontalAlignmentType[] columnAlign = new HorizontalAlignmentType[] { HorizontalAlignmentType.Center,
                                                HorizontalAlignmentType.Center,
                                                HorizontalAlignmentType.Right,
                                                HorizontalAlignmentType.Right,
                                                HorizontalAlignmentType.Right,
                                                HorizontalAlignmentType.Right,
                                                HorizontalAlignmentType.Right};
                HorizontalAlignmentType[] columnAlignAnalysis = new HorizontalAlignmentType[] { HorizontalAlignmentType.Center,
                                                HorizontalAlignmentType.Center,
                                                HorizontalAlignmentType.Right,
                                                HorizontalAlignmentType.Right,
                                                HorizontalAlignmentType.Right,
                                                HorizontalAlignmentType.Right,
                                                HorizontalAlignmentType.Right};
                Table table3 = new Table(StandardBorderStyle.Single);
                table3.VerticalInsideBorder = new VerticalInsideBorder(StandardBorderStyle.None);
                table3.VerticalInsideBorder.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.Transparent);
                table3.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
                Row row3 = OfficeApiUtil.AddRowToTable(table3,
                                            new string[] {
                                             global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S38", "Service (Port)"),
                                             global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S29", "Analysis"),
                                             global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "High"),
                                             global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S30", "Med"),
                                             global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "Low"),
                                             global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S31", "False"),
                                             global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S39", "Total") + " CVSS"},
                                            columnAlign,
                                            _defaultFontName, 18, false, false,
                                            columnWidths3);
                row3.Header = Independentsoft.Office.ExtendedBoolean.False;
                foreach (OpenVas5Port port in scan.portList)
                {
                    Paragraph portname = OfficeApiUtil.CreateParagraph(port.portDisplay, HorizontalAlignmentType.Center, _defaultFontName, 18, false, false);
                    Run analysisRun = OfficeApiUtil.CreateRun(port.threat + " " + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S40", "risk"), _defaultFontName, 18, false, false);
                    // The analysis text is the port threat followed by the localized word "risk".
                    // Only the exact texts "High" and "Medium" turn it red; Bold is explicitly set
                    // to False for High.
                    if (port.threat == "High")
                    {
                        analysisRun.Color = new RunContentColor(new global::Independentsoft.Office.Word.Color("Red"));
                        analysisRun.Bold = global::Independentsoft.Office.ExtendedBoolean.False;
                    }
                    else if (port.threat == "Medium")
                    {
                        analysisRun.Color = new RunContentColor(new global::Independentsoft.Office.Word.Color("Red"));
                    }
                    Paragraph analysis = new Paragraph();
                    analysis.Add(analysisRun);
                    string strformat1 = port.cvssTotal.ToString("0.0");
                    Paragraph portCvss = OfficeApiUtil.CreateParagraph(strformat1, HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
                    // The High and Medium counts for a port turn red when above zero. Low and
                    // false-positive counts are plain paragraphs aligned right.
                    Run runHigh = OfficeApiUtil.CreateRun(port.issueCountHigh + "", _defaultFontName, 18, false, false);
                    if (port.issueCountHigh > 0)
                    {
                        runHigh.Color = new RunContentColor(new global::Independentsoft.Office.Word.Color("Red"));
                        runHigh.Bold = global::Independentsoft.Office.ExtendedBoolean.False;
                    }
                    Paragraph portHigh = new Paragraph();
                    portHigh.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                    portHigh.Add(runHigh);

                    Run medRun = OfficeApiUtil.CreateRun(port.issueCountMedium + "", _defaultFontName, 18, false, false);
                    if (port.issueCountMedium > 0)
                    {
                        medRun.Color = new RunContentColor(new global::Independentsoft.Office.Word.Color("Red"));
                    }
                    Paragraph portMed = new Paragraph();
                    portMed.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                    portMed.Add(medRun);
                    Paragraph portLow = OfficeApiUtil.CreateParagraph(port.issueCountLow + "", HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);
                    Paragraph falsepos = OfficeApiUtil.CreateParagraph(port.issueCountFalsePositive + "", HorizontalAlignmentType.Right, _defaultFontName, 18, false, false);

                    OfficeApiUtil.AddRowToTable(table3,
                                                new Paragraph[] {
                                                        portname,
                                                        analysis,
                                                        portHigh,
                                                        portMed,
                                                        portLow,
                                                        falsepos,
                                                        portCvss
                                               },
                                                columnAlignAnalysis,
                                                _defaultFontName, 18, false, false,
                                                columnWidths3);
                }

                SetRowColor(table3, 0, grayb3);
                table3.Width = new Width(TableWidthUnit.Pct, 70);

                assessmentDoc.Body.Add(table3);
            }
            else
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S41", "None detected"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
            #endregion

            // Issues
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
            OfficeApiUtil.AddParagraph(assessmentDoc, global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S42", "Security Issues"), HorizontalAlignmentType.Center, _defaultFontName, 24, true, false);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
            // Cards are written only when the scan has results and the chart branch ran, which
            // means at least one High, Medium, Low or False Positive count was set. Otherwise
            // "None detected" appears, even when Log results exist.
            if (scan.resultList.Count > 0 & haveChart)
            {
                global::Independentsoft.Office.Word.Color border1 = new global::Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(204, 204, 204));
                // iicount counts the cards written, so a small spacer paragraph goes before every
                // card except the first.
                int iicount = 0;
                global::Independentsoft.Office.Word.Color whitecolor = new global::Independentsoft.Office.Word.Color("White");
                global::Independentsoft.Office.Word.Color graytext = new global::Independentsoft.Office.Word.Color(logTextColor);
                foreach (OpenVas5Result result in scan.resultList)
                {
                    // Each result gets its own three-row table with a double outer border in light
                    // gray 204,204,204 and single lines inside.
                    Table table4 = new Table(StandardBorderStyle.DoubleThickLineWithThinLineBetween);
                    table4.VerticalInsideBorder = new VerticalInsideBorder(StandardBorderStyle.Single);
                    table4.HorizontalInsideBorder = new HorizontalInsideBorder(StandardBorderStyle.Single);
                    table4.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
                    table4.TopBorder.Color = border1;
                    table4.RightBorder.Color = border1;
                    table4.BottomBorder.Color = border1;
                    table4.LeftBorder.Color = border1;

                    Run runmed = OfficeApiUtil.CreateRun(result.threat, _defaultFontName, 18, true, false);
                    Run runCvss = OfficeApiUtil.CreateRun(" (CVSS: " + result.nvtCvssBase + ")", _defaultFontName, 18, false, false);
                    // Results whose threat is exactly "Log" only get their run colors set and
                    // produce no card. Every other result, including any threat text not listed
                    // below, gets a card with white text.
                    if (result.threat == "Log")
                    {
                        runmed.Color = new RunContentColor(graytext);
                        runCvss.Color = new RunContentColor(graytext);
                    }
                    else
                    {
                        runmed.Color = new RunContentColor(whitecolor);
                        runCvss.Color = new RunContentColor(whitecolor);
                        // Only need this for threats 

                        if (iicount != 0)
                        {
                            // An empty paragraph with font size 8 on its mark, used as a thin gap
                            // between consecutive cards.
                            Paragraph emptypara = new Paragraph();
                            emptypara.ParagraphMarkRunProperties.FontSize = 8;
                            assessmentDoc.Body.Add(emptypara);
                        }

                        // Top table
                        Paragraph header = new Paragraph();
                        // Card layout: row 0 has the threat in bold followed by "(CVSS: n)" on the
                        // left and the port on the right, row 1 has the NVT name and OID, and row
                        // 2 has the description.
                        header.Add(runmed);
                        header.Add(runCvss);
                        Run run1 = OfficeApiUtil.CreateRun(result.port, _defaultFontName, 18, false, false);
                        if (result.threat == "Log")
                            run1.Color = new RunContentColor(graytext);
                        else
                            run1.Color = new RunContentColor(whitecolor);

                        Paragraph par1 = new Paragraph();
                        par1.Add(run1);
                        par1.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                        // Produces text such as "NVT: name (OID: oid)" from the result's NVT
                        // fields.
                        string nvtnamestr = "NVT: " + result.nvtName + " (OID: " + result.nvtOid + ")";
                        Run run2 = OfficeApiUtil.CreateRun(nvtnamestr, _defaultFontName, 18, false, false);
                        if (result.threat == "Log")
                            run2.Color = new RunContentColor(graytext);
                        else
                            run2.Color = new RunContentColor(whitecolor);
                        Paragraph threatPara2 = new Paragraph();
                        threatPara2.Add(run2);
                        Paragraph descriptionorg = OfficeApiUtil.CreateParagraph(result.description, HorizontalAlignmentType.Center, _defaultFontName, 18, false, false);


                        OfficeApiUtil.AddRowToTable(table4,
                                                    new Paragraph[] {
                                                                header,
                                                                par1
                                                               },
                       new HorizontalAlignmentType[] {
                                                    HorizontalAlignmentType.Center,
                                                    HorizontalAlignmentType.Center},
                                                _defaultFontName, 18, false, false,
                                                new int[] { 50, 50 });

                        OfficeApiUtil.AddRowToTable(table4,
                                                    new Paragraph[] {
                                                                threatPara2
                                                               },
                       new HorizontalAlignmentType[] {
                                                    HorizontalAlignmentType.Center},
                                                _defaultFontName, 18, false, false,
                                                new int[] { 100 });

                        OfficeApiUtil.AddRowToTable(table4,
                                                    new Paragraph[] {
                                                                descriptionorg
                                                               },
                       new HorizontalAlignmentType[] {
                                                    HorizontalAlignmentType.Center},
                                                _defaultFontName, 18, false, false,
                                                new int[] { 100 });


                        // Rows 0 and 1 take the severity color chosen by exact threat text, and
                        // any other text keeps white. The description row is left unshaded.
                        Color thecolor = Color.White;
                        if (result.threat == "High") thecolor = HighColor;
                        else if (result.threat == "Medium") thecolor = MediumColor;
                        else if (result.threat == "Low") thecolor = LowColor;
                        else if (result.threat == "Log") thecolor = LogColor;
                        else if (result.threat == "False Positive") thecolor = FalsePositiveColor;
                        SetRowColor(table4, 0, thecolor);
                        SetRowColor(table4, 1, thecolor);

                        // Rows 1 and 2 each hold a single cell, which is set to span both columns
                        // of row 0.
                        OfficeApiUtil.CellGridSpan(table4, 1, 0, 2);
                        OfficeApiUtil.CellGridSpan(table4, 2, 0, 2);

                        // Padding for each card cell, passed to the helper in its own argument
                        // order: the left header cell, the right header cell, the NVT row and the
                        // description row.
                        OfficeApiUtil.CellPadding(table4, 0, 0, 50, 0, 30, 0);
                        OfficeApiUtil.CellPadding(table4, 0, 1, 0, 50, 30, 0);
                        OfficeApiUtil.CellPadding(table4, 1, 0, 50, 50, 0, 30);
                        OfficeApiUtil.CellPadding(table4, 2, 0, 50, 0, 100, 100);
                        // Each card spans the full text width and is added to the body straight
                        // after its spacer.
                        table4.Width = new Width(TableWidthUnit.Pct, 100);

                        assessmentDoc.Body.Add(table4);
                        iicount++;
                    }

                }

            }
            else
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S41", "None detected"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
        }
        #endregion

        /// <summary>
        /// The summary body, in order: the pie chart (only with issues), the host table, the
        /// top-risk chart (only when forSummary is false and there are issues), and then the OS and
        /// port charts, which are always added.
        /// </summary>
        public static void AddSummary(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas5Scan[] scans, bool forSummary)
        {
            #region General Statistics Page
            if (haveIssues)
                GetSummaryPieChart(assessmentDoc);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
            #region Table W
            AddSummaryHostsTable(assessmentDoc, scans);
            if (!forSummary)
            {
                if (haveIssues)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
                    // Takes up to 25 scans with the highest CVSS totals, by sorting with the CVSS
                    // comparer and reversing. The SortedDictionary is keyed by IP, so the chart
                    // lists those hosts in IP string order rather than by score, and two scans
                    // with the same IP would make Add throw.
                    SortedDictionary<string, double> stuff = new SortedDictionary<string, double>();
                    OpenVas5ScanComparerByCvss cvsscompare = new OpenVas5ScanComparerByCvss();
                    List<OpenVas5Scan> scanlist = new List<OpenVas5Scan>(scans);
                    scanlist.Sort(cvsscompare);
                    scanlist.Reverse();
                    // The limit of 25 is fixed here and does not follow maxToGraph.
                    int doloop = Math.Min(scans.Length, 25);
                    for (int ii = 0; ii < doloop; ii++)
                        stuff.Add(scanlist[ii].ip, scanlist[ii].cvssTotal);
                    #region Topchart
                    int chartHeigth = 145;
                    if (stuff.Count > 3)
                        chartHeigth += (stuff.Count - 3) * 25;
                    string chartTitle = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S45", "Top Highest Risk");
                    string chartSubTitle = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S46", "(By CVSS Score)");
                    // The chart settings are built from the style's alpha value, so _reportStyle
                    // must already be set by GenerateDocument.
                    System.Drawing.Bitmap topCvss = ChartsAndGraphs.BarChart(stuff, chartTitle, chartSubTitle, new ChartSettings(_reportStyle.GetAlphaValue()), null);
                    assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(topCvss, HorizontalAlignmentType.Center));
                    #endregion
                }
            }
            AddOsCharts(assessmentDoc, scans);
            AddPortCharts(assessmentDoc, scans);
            #endregion
            #endregion
        }

        /// <summary>
        /// Builds one header row, one row per scan and a footer row of totals, all using the same
        /// eight column widths as the host table in AddScanTable.
        /// </summary>
        public static void AddSummaryHostsTable(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas5Scan[] scans)
        {

            #region Headers
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S44", "Host Issue Summary"), HorizontalAlignmentType.Center, true, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            int[] columnWidths = new int[] { 46, 12, 10, 6, 6, 6, 6, 8 };
            Table table1 = OfficeWordAPIUtil.BasicTable();
            Cell cell1 = OfficeWordAPIUtil.CreateCell(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S28", "Host"), HorizontalAlignmentType.Center, true, false, false, columnWidths[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S29", "Analysis"), HorizontalAlignmentType.Center, true, false, false, columnWidths[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S32", "Open Ports"), HorizontalAlignmentType.Right, true, false, false, columnWidths[2]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "High"), HorizontalAlignmentType.Right, true, false, false, columnWidths[3]);
            Cell cell5 = OfficeWordAPIUtil.CreateCell(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S30", "Med"), HorizontalAlignmentType.Right, true, false, false, columnWidths[4]);
            Cell cell6 = OfficeWordAPIUtil.CreateCell(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "Low"), HorizontalAlignmentType.Right, true, false, false, columnWidths[5]);
            Cell cell7 = OfficeWordAPIUtil.CreateCell(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S31", "False"), HorizontalAlignmentType.Right, true, false, false, columnWidths[6]);
            Cell cell8 = OfficeWordAPIUtil.CreateCell("CVSS", HorizontalAlignmentType.Right, true, false, false, columnWidths[7]);
            Row row = new Row();
            row.Add(cell1);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);
            row.Add(cell5);
            row.Add(cell6);
            row.Add(cell7);
            row.Add(cell8);
            OfficeWordAPIUtil.AddHeaderRowToTable(table1, row, 0);
            #endregion

            // bookmarkingIndex walks the scans in the order given and links each host name to
            // "Toc.2.N". The links reach the right pages only when this array is the same sorted
            // array used for the host pages.
            int bookmarkingIndex = 1;
            double cvssTotal = 0;
            foreach (OpenVas5Scan scan in scans)
            {
                // The CVSS total for the footer is summed here, while the other footer counts come
                // from the statics set by GetTotals.
                cvssTotal += scan.cvssTotal;
                string hostname = scan.ip;
                if (scan.hostname != "") hostname += " (" + scan.hostname + ")";
                Paragraph name = OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraph("Toc.2." + (bookmarkingIndex++), hostname, "", assessmentDoc);
                Paragraph high;
                if (scan.resultHigh > 0) high = OfficeWordAPIUtil.CreateParagraph(scan.resultHigh + "", HorizontalAlignmentType.Right, true, false, false, "Red");
                else high = OfficeWordAPIUtil.CreateParagraph(scan.resultHigh + "", HorizontalAlignmentType.Right, false, false, false);
                Paragraph med;
                if (scan.resultMedium > 0) med = OfficeWordAPIUtil.CreateParagraph(scan.resultMedium + "", HorizontalAlignmentType.Right, false, false, false, "Red");
                else med = OfficeWordAPIUtil.CreateParagraph(scan.resultMedium + "", HorizontalAlignmentType.Right, false, false, false);
                Paragraph low = OfficeWordAPIUtil.CreateParagraph(scan.resultLow + "", HorizontalAlignmentType.Right, false, false, false);
                Paragraph fpos = OfficeWordAPIUtil.CreateParagraph(scan.resultFalsePositive + "", HorizontalAlignmentType.Right, false, false, false);
                Paragraph issue;
                if (scan.resultHigh > 0) issue = OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S33", "High risk"), HorizontalAlignmentType.Center, true, false, false, "Red");
                else if (scan.resultMedium > 0) issue = OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S34", "Medium risk"), HorizontalAlignmentType.Center, false, false, false, "Red");
                else if (scan.resultLow > 0) issue = OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S35", "Low risk"), HorizontalAlignmentType.Center, false, false, false);
                else issue = OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S36", "No issues"), HorizontalAlignmentType.Center, false, false, false);
                Paragraph opens = OfficeWordAPIUtil.CreateParagraph(scan.portList.Count + "", HorizontalAlignmentType.Right, false, false, false);
                Paragraph total = OfficeWordAPIUtil.CreateParagraph(scan.cvssTotal.ToString("0.0"), HorizontalAlignmentType.Right, false, false, false);


                Cell cell1b = OfficeWordAPIUtil.CreateCell(name, columnWidths[0]);
                Cell cell2b = OfficeWordAPIUtil.CreateCell(issue, columnWidths[1]);
                Cell cell3b = OfficeWordAPIUtil.CreateCell(opens, columnWidths[2]);
                Cell cell4b = OfficeWordAPIUtil.CreateCell(high, columnWidths[3]);
                Cell cell5b = OfficeWordAPIUtil.CreateCell(med, columnWidths[4]);
                Cell cell6b = OfficeWordAPIUtil.CreateCell(low, columnWidths[5]);
                Cell cell7b = OfficeWordAPIUtil.CreateCell(fpos, columnWidths[6]);
                Cell cell8b = OfficeWordAPIUtil.CreateCell(total, columnWidths[7]);
                Row row1 = new Row();
                row1.Add(cell1b);
                row1.Add(cell2b);
                row1.Add(cell3b);
                row1.Add(cell4b);
                row1.Add(cell5b);
                row1.Add(cell6b);
                row1.Add(cell7b);
                row1.Add(cell8b);
                OfficeWordAPIUtil.AddRowToTable(table1, row1, 1);
            }
            // The footer Analysis cell shows High risk, then Medium risk, or Low risk otherwise.
            // Unlike the host rows, it never shows "No issues".
            Paragraph tot1, tot2, tot3;
            if (totalHigh > 0) tot1 = OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S33", "High risk"), HorizontalAlignmentType.Center, true, false, false, "Red");
            else if (totalMedium > 0) tot1 = OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S34", "Medium risk"), HorizontalAlignmentType.Center, false, false, false, "Red");
            else tot1 = OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S35", "Low risk"), HorizontalAlignmentType.Center, false, false, false);
            // The first footer cell reads "Total: N", where N is the number of scans.
            string totcount = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S39", "Total") + ": " + scans.Length;
            Paragraph tot1b = OfficeWordAPIUtil.CreateParagraph(totcount, HorizontalAlignmentType.Center, false, false, false);

            Paragraph totHigh;
            if (totalHigh > 0) totHigh = OfficeWordAPIUtil.CreateParagraph(totalHigh + "", HorizontalAlignmentType.Right, true, false, false, "Red");
            else totHigh = OfficeWordAPIUtil.CreateParagraph(totalHigh + "", HorizontalAlignmentType.Right, false, false, false);
            // In the footer, Medium is bold red when above zero, while in the host rows Medium is
            // red but not bold.
            if (totalMedium > 0) tot2 = OfficeWordAPIUtil.CreateParagraph(totalMedium + "", HorizontalAlignmentType.Right, true, false, false, "Red");
            else tot2 = OfficeWordAPIUtil.CreateParagraph(totalMedium + "", HorizontalAlignmentType.Right, false, false, false);
            tot3 = OfficeWordAPIUtil.CreateParagraph(totalLow + "", HorizontalAlignmentType.Right, false, false, false);
            Paragraph tot4 = OfficeWordAPIUtil.CreateParagraph(totalFalsePositive + "", HorizontalAlignmentType.Right, false, false, false);
            Paragraph tot5 = OfficeWordAPIUtil.CreateParagraph(totalOpenPorts + "", HorizontalAlignmentType.Right, false, false, false);
            string cvssstr = cvssTotal.ToString("0.0");
            Paragraph tot6 = OfficeWordAPIUtil.CreateParagraph(cvssstr + "", HorizontalAlignmentType.Right, false, false, false);

            Cell cell1t = OfficeWordAPIUtil.CreateCell(tot1b, columnWidths[0]);
            Cell cell2t = OfficeWordAPIUtil.CreateCell(tot1, columnWidths[1]);
            Cell cell3t = OfficeWordAPIUtil.CreateCell(tot5, columnWidths[2]);
            Cell cell4t = OfficeWordAPIUtil.CreateCell(totHigh, columnWidths[3]);
            Cell cell5t = OfficeWordAPIUtil.CreateCell(tot2, columnWidths[4]);
            Cell cell6t = OfficeWordAPIUtil.CreateCell(tot3, columnWidths[5]);
            Cell cell7t = OfficeWordAPIUtil.CreateCell(tot4, columnWidths[6]);
            Cell cell8t = OfficeWordAPIUtil.CreateCell(tot6, columnWidths[7]);
            Row row2 = new Row();
            row2.Add(cell1t);
            row2.Add(cell2t);
            row2.Add(cell3t);
            row2.Add(cell4t);
            row2.Add(cell5t);
            row2.Add(cell6t);
            row2.Add(cell7t);
            row2.Add(cell8t);
            OfficeWordAPIUtil.AddRowToTable(table1, row2, 1);
            assessmentDoc.Body.Add(table1);

        }

        /// <summary>
        /// Adds only the overall severity chart, drawn at 1200 by 600 and placed at 600 by 300,
        /// followed by two blank paragraphs.
        /// </summary>
        public static void AddScanDetails(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas5Scan[] scans)
        {
            int chartWidth = 600;
            int chartHeight = 300;
            assessmentDoc.Body.Add(
                GetParagraphFromImage(GetScanDetailBarChartNew(chartWidth, chartHeight), chartWidth, chartHeight));
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);
        }
        /// <summary>
        /// returns a dictionary sorted by the order to graph this
        /// </summary>
        /// <param name="resultsList"></param>
        /// <returns></returns>
        public static Dictionary<string, int> GetPortDictionary(List<OpenVas5Result> resultsList)
        {

            // Chooses which ports to graph. Distinct portDisplay values are taken in severity
            // priority, High, then Medium, Low, Log and False Positive, with each pass going
            // through the list in order, until maxToGraph ports are chosen. A port is represented
            // by the first result seen for it in the earliest pass that reaches it. cnt rises with
            // every Add, so it always equals high.Count.
            Dictionary<string, OpenVas5Result> high = new Dictionary<string, OpenVas5Result>();
            int cnt = 0;
            foreach (OpenVas5Result result in resultsList)
            {
                if (result.threat.ToUpper() == "HIGH")
                {
                    if (!high.ContainsKey(result.portDisplay))
                    {
                        high.Add(result.portDisplay, result);
                        if (++cnt >= maxToGraph) break;
                    }
                }
            }
            // Each later pass runs only while slots remain, and a port already taken at a higher
            // severity is not added again. For example, with maxToGraph at 25 and 30 distinct High
            // ports, the first 25 High ports in list order are kept and no lower severity gets in.
            if (high.Count < maxToGraph)
            {
                foreach (OpenVas5Result result in resultsList)
                {
                    if (result.threat.ToUpper() == "MEDIUM")
                    {
                        if (!high.ContainsKey(result.portDisplay))
                        {
                            high.Add(result.portDisplay, result);
                            if (++cnt >= maxToGraph) break;
                        }
                    }
                }
            }
            if (high.Count < maxToGraph)
            {
                foreach (OpenVas5Result result in resultsList)
                {
                    if (result.threat.ToUpper() == "LOW")
                    {
                        if (!high.ContainsKey(result.portDisplay))
                        {
                            high.Add(result.portDisplay, result);
                            if (++cnt >= maxToGraph) break;
                        }
                    }
                }
            }
            if (high.Count < maxToGraph)
            {
                foreach (OpenVas5Result result in resultsList)
                {
                    if (result.threat.ToUpper() == "LOG")
                    {
                        if (!high.ContainsKey(result.portDisplay))
                        {
                            high.Add(result.portDisplay, result);
                            if (++cnt >= maxToGraph) break;
                        }
                    }
                }
            }
            if (high.Count < maxToGraph)
            {
                foreach (OpenVas5Result result in resultsList)
                {
                    if (result.threat.ToUpper() == "FALSE POSITIVE")
                    {
                        if (!high.ContainsKey(result.portDisplay))
                        {
                            high.Add(result.portDisplay, result);
                            if (++cnt >= maxToGraph) break;
                        }
                    }
                }
            }
            List<OpenVas5Result> fealist = new List<OpenVas5Result>();
            foreach (KeyValuePair<string, OpenVas5Result> kv in high)
                fealist.Add(kv.Value);
            // The chosen representatives are sorted with the port comparer and then reversed. The
            // returned keys follow that order, all with the value 0, and GetPortStackedBarChart
            // takes its bar order by enumerating them.
            OpenVas5ResultPortComparer orpc = new OpenVas5ResultPortComparer();
            fealist.Sort(orpc);
            fealist.Reverse();

            Dictionary<string, int> repdict = new Dictionary<string, int>();
            // A duplicate key cannot occur here, because each representative came from a distinct
            // dictionary key above.
            foreach (OpenVas5Result ovrp in fealist)
                repdict.Add(ovrp.portDisplay, 0);
            return repdict;
        }

        /// <summary>
        /// Resets and recomputes every report-wide static. For example, two scans with High 1 and
        /// 0, Low 0 and 3, and 2 and 4 ports give totalHigh 1, totalLow 3, totalOpenPorts 6,
        /// totalHosts 2 and haveIssues true. Scans whose only results are Log leave haveIssues
        /// false.
        /// </summary>
        public static void GetTotals(OpenVas5Scan[] scans)
        {
            totalHigh = 0;
            totalMedium = 0;
            totalLow = 0;
            totalFalsePositive = 0;
            totalHosts = 0;
            totalOpenPorts = 0;
            haveIssues = false;
            foreach (OpenVas5Scan scan in scans)
            {
                totalHigh += scan.resultHigh;
                totalMedium += scan.resultMedium;
                totalLow += scan.resultLow;
                totalFalsePositive += scan.resultFalsePositive;
                totalHosts++;
                totalOpenPorts += scan.portList.Count;
            }
            if (totalHigh > 0 || totalLow > 0 || totalMedium > 0 || totalFalsePositive > 0)
                haveIssues = true;
        }

        /// <summary>
        /// Horizontal clustered bars, one per severity total, with each total shown as a value
        /// label above its bar and the X axis at least 10 long.
        /// </summary>
        public static Image GetScanDetailBarChartNew(int width, int height)
        {
            List<Color> backgroundColors = new List<Color> { HighColor, MediumColor, LowColor, FalsePositiveColor };
            int chartWidth = width * 2;
            int chartHeight = height * 2;
            MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();
            chart.Size = new Size(chartWidth, chartHeight);
            chart.BarType = BarType.ClusterWithOverlaps;
            chart.Horizontal = true;
            chart.BackColor = Color.White;
            chart.ResizeType = ResizeType.RunTime;
            chart.BarWidth = 80;
            chart.TitleText = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S47", "Issues by Severity");
            // This is how we can make it look better than the API verison.
            chart.TitleOffset = 40;
            List<int> cvss = new List<int>();
            List<string> xLabels = new List<string>();
            List<string> legends = new List<string>();
            List<string> vallabels = new List<string>();

            // The axis top is the largest of 10 and the four totals, computed the same way as in
            // GetScanDetailBarChart.
            int maxValue = 10;
            maxValue = Math.Max(maxValue, totalHigh);
            maxValue = Math.Max(maxValue, totalMedium);
            maxValue = Math.Max(maxValue, totalLow);
            maxValue = Math.Max(maxValue, totalFalsePositive);
            cvss.Add(totalHigh);
            cvss.Add(totalMedium);
            cvss.Add(totalLow);
            cvss.Add(totalFalsePositive);
            vallabels.Add(totalHigh + "");
            vallabels.Add(totalMedium + "");
            vallabels.Add(totalLow + "");
            vallabels.Add(totalFalsePositive + "");

            xLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "High"));
            xLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S21", "Medium"));
            xLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "Low"));
            xLabels.Add(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S19", "False Positive"));
            legends.Add("" + totalHigh);
            legends.Add("" + totalMedium);
            legends.Add("" + totalLow);
            legends.Add("" + totalFalsePositive);
            // The four parallel lists and the colors are reversed together, so data, labels, value
            // labels and brushes stay aligned in the order False Positive, Low, Medium, High. For
            // example, totals High 2, Medium 5, Low 0 and FP 1 give the data [1, 0, 5, 2] and an
            // axis maximum of 10.
            cvss.Reverse();
            legends.Reverse();
            xLabels.Reverse();
            vallabels.Reverse();
            backgroundColors.Reverse();
            #region Process Colors
            MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in backgroundColors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(color));
            }
            chart.ChartBrushes = brushes;
            #endregion
            #region Chart the Data
            chart.Data = cvss;
            chart.XAxisSettings.DataFormat = DataFormat.Decimal;
            chart.XAxisSettings.LabelType = AxisLabelType.AxisValue;
            chart.XAxisSettings.NumberFormat = NumberFormat.Decimal;
            chart.XAxisSettings.AxisLength = 800;
            chart.XAxisSettings.MaxValue = maxValue;
            chart.YLabels = xLabels;
            chart.YAxisSettings.AxisLength = 400;
            chart.YAxisSettings.DataFormat = DataFormat.String;
            chart.YAxisSettings.LabelType = AxisLabelType.Data;
            chart.YAxisSettings.RotationAngle = 45;
            chart.TopLabelType = LabelType.Data;
            // The same value-label list object is added five times.
            chart.TopLabels.Add(vallabels);
            chart.TopLabels.Add(vallabels);
            chart.TopLabels.Add(vallabels);
            chart.TopLabels.Add(vallabels);
            chart.TopLabels.Add(vallabels);
            chart.TopLabelOffset = 12;
            #endregion
            #region Display legends 
            chart.LegendBorderMargin = 5;
            #endregion
            #region Set Margins
            chart.ChartMargins = new Margins(0, 0, 20, 0);
            #endregion
            #region Set Fonts
            // Axis and data labels use 18 points and the title uses 22 points, both in the
            // _defaultFontName family.
            Font smallFont = new Font(_defaultFontName, 18);
            Font largeFont = new Font(_defaultFontName, 22);
            chart.LabelFont = smallFont;
            chart.LabelFont = smallFont;
            chart.YAxisSettings.LabelFont = smallFont;
            chart.XAxisSettings.LabelFont = smallFont;
            chart.XAxisSettings.TitleLabelFont = smallFont;
            chart.TitleFont = largeFont;
            chart.BorderType = MindFusion.Charting.WinForms.BorderType.FramedSurface;
            #endregion
            Bitmap b = new Bitmap(chartWidth, chartHeight);
            chart.DrawToBitmap(b, new Rectangle(0, 0, chartWidth, chartHeight));
            chart.Dispose();
            return b;

        }
        /// <summary>
        /// Counts hosts per cleaned OS name, sorts the names by count from high to low, and draws
        /// one bar chart per block of up to 25 names.
        /// </summary>
        public static void AddOsCharts(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas5Scan[] scans)
        {
            Dictionary<string, int> osList = new Dictionary<string, int>();
            foreach (OpenVas5Scan scan in scans)
            {
                string rawstr = CleanUpOs(scan.bestOsText);
                if (osList.ContainsKey(rawstr)) osList[rawstr]++;
                else osList.Add(rawstr, 1);
            }
            // An empty scan array gives no OS entries, and the method returns without adding a
            // chart.
            if (osList.Count < 1) return;

            #region OrderingListBy Value
            List<KeyValuePair<string, int>> myList = osList.ToList();
            // OrderBy is stable and ascending, so after Reverse, names with equal counts come out
            // in the reverse of their first appearance.
            myList = myList.OrderBy(kv => kv.Value).ToList();
            myList.Reverse(); // We want to see version ones first
            int maxValue = myList[0].Value;

            #endregion
            int totalOs = myList.Count; // Total items in list
            int start = 0; // start the loop
            // For example, 60 distinct names give charts of 25, 25 and 10 bars, and every chart
            // after the first gets "(continued)" in its title. The height is 145 plus 25 for each
            // bar beyond 3, so 25 bars give 695. The loop ends once totalOs reaches 0.
            while (true)
            {
                int interval = 25; // How many to view in each chart
                int items = Math.Min(totalOs, interval); // So we can break in the while
                if (items <= 0) break;
                List<KeyValuePair<string, int>> newlist = new List<KeyValuePair<string, int>>(myList.GetRange(start, items));
                int chartheight = 145;
                if (newlist.Count > 3) chartheight += (newlist.Count - 3) * 25;
                string chartTitle = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S48", "Detected Operating Systems");
                if (start != 0) chartTitle += " (" + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S49", "continued") + ")";
                var dictionary = newlist.ToDictionary(x => x.Key, x => x.Value);
                System.Drawing.Bitmap stuffChart = ChartsAndGraphs.BarChart(dictionary, chartTitle, "", chartheight, new ChartSettings(_reportStyle.GetAlphaValue()), null);
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(stuffChart, HorizontalAlignmentType.Center));
                start += items;
                totalOs -= items;
            }
        }

        /// <summary>
        /// If it is passed something other than the OS Version OS we will simplify the text
        /// </summary>
        /// <param name="str"></param>
        /// <param name="startsWith"></param>
        /// <returns></returns>
        public static string GetOsString(string str, string startsWith)
        {
            // The Trim happens outside the try, so a null str throws to the caller. The prefix
            // test uses str with every " (R)" removed. On a match the prefix itself is returned;
            // otherwise the trimmed input comes back unchanged, with any " (R)" kept. For example,
            // "Windows Server 2008 (R) Standard" gives "Windows Server 2008", and "Linux 3.x"
            // tested against "Windows 7" stays "Linux 3.x".
            string retVal = str.Trim();
            try
            {
                string t1 = str.Replace(" (R)", string.Empty);
                if (t1.StartsWith(startsWith)) retVal = startsWith.Trim();
            }
            catch
            {
            }
            return retVal.Trim();
        }

        public static string CleanUpOs(string os)
        {
            // A null os throws at Trim. Empty or whitespace-only text gives the localized
            // "Unknown".
            string retVal = os.Trim(); // Default
            if (retVal == "") return global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S50", "Unknown");
            else
            {
                try
                {
                    // Removes " [possible conflict]" and then reduces the listed Windows families
                    // to their prefix, one after another; once a name is reduced, the later
                    // prefixes no longer match it. For example, "Windows 7 Professional [possible
                    // conflict]" gives "Windows 7", and "Windows 8.1 Pro" gives "Windows 8"
                    // because it starts with that prefix.
                    retVal = retVal.Replace(" [possible conflict]", string.Empty).Trim();
                    retVal = GetOsString(retVal, "Windows Server 2008");
                    retVal = GetOsString(retVal, "Windows Server 2003");
                    retVal = GetOsString(retVal, "Windows Vista");
                    retVal = GetOsString(retVal, "Windows 7");
                    retVal = GetOsString(retVal, "Windows 8");
                }
                catch
                {
                }
                return retVal.Trim();
            }
        }
        /// <summary>
        /// For each portDisplay, counts the port entries across all scans that carry it, so a port
        /// listed twice on one host counts twice. The ports are then sorted by count from high to
        /// low and drawn in at most two charts of up to 25 ports each.
        /// </summary>
        public static void AddPortCharts(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas5Scan[] scans)
        {
            Dictionary<string, int> portList = new Dictionary<string, int>();
            foreach (OpenVas5Scan scan in scans)
            {
                foreach (OpenVas5Port port in scan.portList)
                {
                    if (portList.ContainsKey(port.portDisplay)) portList[port.portDisplay]++;
                    else portList.Add(port.portDisplay, 1);
                }
            }
            if (portList.Count < 1) return;

            #region OrderingListBy Value
            List<KeyValuePair<string, int>> myList = portList.ToList();
            myList = myList.OrderBy(kv => kv.Value).ToList();
            myList.Reverse(); // We want to see version ones first
            int maxValue = myList[0].Value;

            #endregion
            int totalPorts = myList.Count; // Total items in list
            int start = 0; // start the loop
            int chartCount = 0;
            while (true)
            {
                int interval = 25; // How many to view in each chart
                int items = Math.Min(totalPorts, interval); // So we can break in the while
                if (items <= 0) break;
                List<KeyValuePair<string, int>> newlist = new List<KeyValuePair<string, int>>(myList.GetRange(start, items));
                // The height is 150 plus 20 for each bar beyond 3, so 25 bars give 590. For
                // example, 60 distinct ports give two charts of 25, and the last 10 ports are not
                // shown.
                int chartheight = 150;
                if (newlist.Count > 3) chartheight += (newlist.Count - 3) * 20;
                string chartTitle = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S43", "Top Detected Open Ports");
                if (start != 0) chartTitle += " (" + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S49", "continued") + ")";
                var dictionary = newlist.ToDictionary(x => x.Key, x => x.Value);
                System.Drawing.Bitmap topPorts = ChartsAndGraphs.BarChart(dictionary, chartTitle, "", chartheight, new ChartSettings(_reportStyle.GetAlphaValue()), null);
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(topPorts, HorizontalAlignmentType.Center));
                start += items;
                totalPorts -= items;
                // Stops after the second chart, whatever number of ports remains.
                if (++chartCount == 2) break;
            }
        }

        /// <summary>
        /// Horizontal bar chart of labelled counts, where an entry with the value -1 becomes an
        /// empty slot with a zero bar and blank labels. The three parallel lists are reversed
        /// together before charting, so they stay aligned.
        /// </summary>
        private static Image GetGenericChart(List<KeyValuePair<string, int>> items,
            int w, int h, string title, int maxX)
        {
            #region colors
            // Twenty brush colors in a fixed order; Violet appears twice.
            List<Color> backgroundColors = new List<Color> { Color.Red,
            Color.Green, Color.Purple, Color.LightSkyBlue, Color.OrangeRed,
            Color.DarkBlue, Color.Orange, Color.Crimson, Color.Chocolate,
            Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan, 
            Color.IndianRed, Color.LemonChiffon, Color.LightSeaGreen, 
            Color.AliceBlue, Color.Honeydew, Color.Violet, Color.Teal};
            #endregion
            int chartWidth = w * 2;
            int chartHeight = h * 2;
            MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();
            chart.BackColor = Color.White;
            chart.BarType = BarType.ClusterWithOverlaps;
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Decimal;
            chart.XAxisSettings.LabelType = AxisLabelType.AxisValue;
            chart.XAxisSettings.AxisLength = 800;
            chart.DistBtwBars = 10;
            chart.BarWidth = 40;
            chart.YAxisSettings.DataFormat = DataFormat.String;
            chart.YAxisSettings.LabelType = AxisLabelType.Data;
            chart.YAxisSettings.RotationAngle = 45;
            chart.ResizeType = ResizeType.RunTime;
            chart.BorderType = MindFusion.Charting.WinForms.BorderType.FramedSurface;
            chart.XAxisSettings.NumberFormat = NumberFormat.Decimal;
            List<double> cvss = new List<double>();
            List<string> xLabels = new List<string>();
            List<string> vallabels = new List<string>();
            int maxValue = 0;
            foreach (KeyValuePair<string, int> pair in items)
            {
                int myvalue = pair.Value;
                maxValue = Math.Max(maxValue, myvalue);
                if (myvalue == -1)
                {
                    vallabels.Add("");
                    xLabels.Add("");
                    cvss.Add(0);
                }
                else
                {
                    vallabels.Add(myvalue + "");
                    xLabels.Add(pair.Key);
                    cvss.Add(1.0 * myvalue);
                }
            }
            // A positive maxX replaces the computed maximum, and the axis top never goes below 10.
            // For example, the values [3, -1, 14] with maxX 0 give an axis of 14, and with maxX 20
            // they give 20.
            if (maxX > 0) maxValue = maxX;
            vallabels.Reverse();
            xLabels.Reverse();
            cvss.Reverse();

            #region Process Colors
            MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in backgroundColors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(color));
            }
            chart.ChartBrushes = brushes;
            #endregion
            chart.XAxisSettings.MaxValue = Math.Max(maxValue, 10);

            #region Chart the Data
            chart.Data = cvss;
            chart.YLabels = xLabels;
            // The Y range is the number of entries, blank ones included, so each entry gets one
            // label slot.
            chart.YAxisSettings.MaxValue = cvss.Count;
            chart.YAxisSettings.MinValue = 0;
            #endregion
            #region Set Layout
            chart.Size = new Size(chartWidth, chartHeight);
            chart.TopLabelType = LabelType.Data;
            chart.TopLabels.Add(vallabels);
            chart.TopLabels.Add(vallabels);
            chart.TopLabels.Add(vallabels);
            chart.TopLabels.Add(vallabels);
            chart.TopLabels.Add(vallabels);
            chart.TopLabelOffset = 12;
            #endregion
            #region Add Title
            chart.TitleText = title;
            #endregion
            #region Set Fonts
            Font smallFont = new Font(_defaultFontName, 16);
            Font largeFont = new Font(_defaultFontName, 18);
            chart.LegendFont = smallFont;
            chart.LabelFont = smallFont;
            chart.YAxisSettings.LabelFont = smallFont;
            chart.XAxisSettings.LabelFont = smallFont;
            chart.XAxisSettings.TitleLabelFont = smallFont;
            chart.TitleFont = largeFont;
            #endregion
            Bitmap b = new Bitmap(chartWidth, chartHeight);
            chart.DrawToBitmap(b, new Rectangle(0, 0, chartWidth, chartHeight));
            chart.Dispose();
            return b;
        }

        /// <summary>
        /// Horizontal bars, one per dictionary key in its enumeration order, reversed before
        /// charting. All bars use one red brush and are labelled with their values to one decimal
        /// place.
        /// </summary>
        private static Image GetTopCvssRiskBarChart(Dictionary<string, double> items, int w, int h)
        {
            #region colors
            List<Color> backgroundColors = new List<Color> { Color.Red};
            #endregion
            int chartWidth = w * 2;
            int chartHeight = h * 2;
            MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();
            chart.BackColor = Color.White;
            chart.BarType = BarType.ClusterWithOverlaps;
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Decimal;
            chart.XAxisSettings.LabelType = AxisLabelType.AxisValue;
            chart.XAxisSettings.AxisLength = 800;
            chart.DistBtwBars = 10;
            chart.BarWidth = 40;
            chart.YAxisSettings.DataFormat = DataFormat.String;
            chart.YAxisSettings.LabelType = AxisLabelType.Data;
            chart.YAxisSettings.RotationAngle = 45;
            chart.ResizeType = ResizeType.RunTime;
            chart.BorderType = MindFusion.Charting.WinForms.BorderType.FramedSurface;
            chart.XAxisSettings.NumberFormat = NumberFormat.Decimal;
            List<double> cvss = new List<double>();
            List<string> xLabels = new List<string>();
            List<string> vallabels = new List<string>();
            double maxValue = 0;
            foreach (string key in items.Keys)
            {
                double myvalue = items[key];
                xLabels.Add(key);
                cvss.Add(myvalue);
                maxValue = Math.Max(maxValue, myvalue);
                // Values are formatted with "0.0" in the current culture, so 7.5 shows as "7.5"
                // and 12 as "12.0".
                vallabels.Add(myvalue.ToString("0.0"));
            }
            vallabels.Reverse();
            xLabels.Reverse();
            cvss.Reverse();

            #region Process Colors
            MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in backgroundColors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(color));
            }
            chart.ChartBrushes = brushes;
            #endregion
            // The axis top is the larger of the highest value and 10, so scores such as 7.5 still
            // sit on an axis from 0 to 10.
            chart.XAxisSettings.MaxValue = Math.Max(maxValue, 10);

            #region Chart the Data
            chart.Data = cvss;
            chart.YLabels = xLabels;
            chart.YAxisSettings.MaxValue = cvss.Count;
            chart.YAxisSettings.MinValue = 0;
            #endregion
            #region Set Layout
            chart.Size = new Size(chartWidth, chartHeight);
            chart.TopLabelType = LabelType.Data;
            chart.TopLabels.Add(vallabels);
            chart.TopLabels.Add(vallabels);
            chart.TopLabels.Add(vallabels);
            chart.TopLabels.Add(vallabels);
            chart.TopLabels.Add(vallabels);
            chart.TopLabelOffset = 12;
            #endregion
            #region Add Title
            // The title and subtitle use the same localized keys, S45 and S46, as the top-risk
            // chart in AddSummary.
            chart.TitleText = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S45", "Top Highest Risk");
            chart.SubTitleText = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S46", "(By CVSS Score)");
            #endregion
            #region Set Fonts
            Font smallFont = new Font(_defaultFontName, 16);
            Font largeFont = new Font(_defaultFontName, 18);
            chart.LegendFont = smallFont;
            chart.LabelFont = smallFont;
            chart.YAxisSettings.LabelFont = smallFont;
            chart.XAxisSettings.LabelFont = smallFont;
            chart.XAxisSettings.TitleLabelFont = smallFont;
            chart.TitleFont = largeFont;
            #endregion
            Bitmap b = new Bitmap(chartWidth, chartHeight);
            chart.DrawToBitmap(b, new Rectangle(0, 0, chartWidth, chartHeight));
            chart.Dispose();
            return b;
        }

    }
}
