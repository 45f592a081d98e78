/*
 * Builds the VulScan executive summary as a Word document and hands it back in a memory stream.
 * GenerateDocumentStream calls GenerateDocument, which stores the style in _reportStyle and sets
 * up a portrait section, styles, headers and a cover. It then adds the introduction page. After
 * that it writes either the full set of data pages or a single "no data" page, depending on
 * HasVulScanExecutiveSummaryData. The page builders are static and append to the same
 * WordDocument, so the order of calls is the order of pages. The count and percent helpers and
 * GetHighestSeverity are plain static functions over integer counts.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms.DataVisualization.Charting;
using Row = Independentsoft.Office.Word.Tables.Row;

namespace NetworkAssessment.Reports.VulScan
{
    public partial class VulScanExecutiveSummaryReport
    {
        public const string TOP_VULNERABILITY_FINDINGS_LONGEST_ISSUE_STRING_BEFORE_DOWNSIZING = "Missing Critical  Security Patch – 2025-09 Cumulative Update for Microsoft server operating system version 21H2 for x64-based";
        public const int TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE = 23;
        public const int TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED = 21;

        public const int VULNERABILITIES_TABLE_ROW_HEIGHT_LETTER = 845;
        public const int VULNERABILITIES_TABLE_ROW_HEIGHT_A4 = 910;
        public const int VULNERABILITIES_TABLE_HEADER_HEIGHT = 440;

        public const int MOST_RECENT_SCANS_ADDITIONAL_HEIGHT_LETTER = 199;
        public const int MOST_RECENT_SCANS_ADDITIONAL_HEIGHT_A4 = 180;

        public const double LETTER_TO_A4_HEIGHT_CONVERSION = 1.0771604938271604;

        public const string ROBOTO_FONT = "Roboto";
        public const string ROBOTO_MEDIUM_FONT = "Roboto Medium";
        public const string SEGOEUISYMBOL_FONT = "Segoe UI Symbol";

        /// <summary>
        /// Hex colour palette, grouped by name into severity backgrounds, severity header text,
        /// overall-risk rectangles, pie slices and scope colours (internal, external, agents).
        /// </summary>
        public const string HEX_GRAY = "#626D7A";
        public const string HEX_GRAYSPACER = "#E5E5E5";
        public const string HEX_BORDERWARNING = "#D97008";
        public const string HEX_BGCRITICAL = "#FFD2CC";
        public const string HEX_BGHIGH = "#FFEDEB";
        public const string HEX_BGMEDIUM = "#FFF4E5";
        public const string HEX_BGLOW = "#FFF7D6";
        public const string HEX_SEVERITYHEADERCRITICAL = "#5C0F06";
        public const string HEX_SEVERITYHEADERHIGH = "#811508";
        public const string HEX_SEVERITYHEADERMEDIUM = "#974F0C";
        public const string HEX_SEVERITYHEADERLOW = "#7F5F01";
        public const string HEX_OVERALLRISKROUNDEDRECTANGLECRITICAL = "#811508";
        public const string HEX_OVERALLRISKROUNDEDRECTANGLEHIGH = "#D44431";
        public const string HEX_OVERALLRISKROUNDEDRECTANGLEMEDIUM = "#D97008";
        public const string HEX_OVERALLRISKROUNDEDRECTANGLELOW = "#E2B203";
        public const string HEX_REDDANGER = "#F3523E";
        public const string HEX_GREENDANGER = "#33CC39";
        public const string HEX_PIECRITICAL = "#811508";
        public const string HEX_PIEHIGH = "#F3523E";
        public const string HEX_PIEMEDIUM = "#F18D13";
        public const string HEX_PIELOW = "#FFCF33";
        public const string HEX_INTERNALGREEN = "#4ECBC4";
        public const string HEX_EXTERNALBLUE = "#609CFC";
        public const string HEX_AGENTSGRAY = "#B2B8FF";
        public const string COLORED_CIRCLE_CHARACTER = "•";
        public const string HEX_SEVERITYBARGRAY = "#D8DCE0";
        public const string HEX_TOPVULNERABILITIESNUMBERGRAY = "#A5ADB7";

        /// <summary>
        /// Category key for every localized string lookup in this file; each text call passes it
        /// together with a key such as "S3".
        /// </summary>
        public const string category = "VulScan Executive Summary Report";


        /// <summary>
        /// Set from the reportStyle argument at the start of each GenerateDocument call, so it
        /// always refers to the style of the latest generation.
        /// </summary>
        private IReportStyle _reportStyle = null;

        /// <summary>
        /// RGB text colours shared by the static page builders; black is used for body text and
        /// values, gray for row labels.
        /// </summary>
        public static RunContentColor RCC_BLACK = new RunContentColor(0, 0, 0);
        public static RunContentColor RCC_GRAY = new RunContentColor(77, 77, 77);
        public static RunContentColor RCC_LIGHTPURPLE = new RunContentColor(104, 24, 255);



        /// <summary>
        /// The caller gets a stream positioned at its start, ready to be read or copied, and owns
        /// its disposal.
        /// </summary>
        public MemoryStream GenerateDocumentStream(ReportTheme theme, IReportStyle reportStyle, VulScanExecutiveSummaryReportVariables reportData)
        {
            MemoryStream ms = new MemoryStream();
            GenerateDocument(ms, theme, reportStyle, reportData);
            // Saving leaves the position at the end of the written bytes; without this rewind a
            // reader would see an empty stream.
            ms.Position = 0;
            return ms;
        }


        /// <summary>
        /// Checks from the most severe level down and returns the first level whose count is at
        /// least 1. For example, (low 5, medium 0, high 2, critical 0) gives High. The low count is
        /// not read: Low is the fallback, so all-zero counts also give Low.
        /// </summary>
        public static Severity GetHighestSeverity(int low, int medium, int high, int critical)
        {
            if (critical >= 1)
                return Severity.Critical;
            else if (high >= 1)
                return Severity.High;
            else if (medium >= 1)
                return Severity.Medium;
            return Severity.Low;
        }



        /// <summary>
        /// Formats "count (percent%)" with the percent rounded to a whole number by F0. For
        /// example, 1 vulnerable of 3 scanned gives 33.33, shown as "1 (33%)".
        /// </summary>
        public static string GetVulnerableDevicesCountAndPercentString(int vulnerableDevices, int devicesScanned)
        {
            // Zero devices scanned would make the division below produce infinity or NaN, so a
            // fixed 0% is shown instead, alongside the raw count.
            if (devicesScanned == 0)
            {
                return string.Format("{0} (0%)", vulnerableDevices);
            }
            double percentAsDouble = (double)vulnerableDevices / (double)devicesScanned * 100.0;
            return string.Format("{0} ({1:F0}%)", vulnerableDevices, percentAsDouble);
        }
        /// <summary>
        /// Same formula as the vulnerable variant, applied to secure devices. For example, 2 of 3
        /// gives 66.67, shown as "2 (67%)"; zero scanned gives "2 (0%)".
        /// </summary>
        public static string GetSecureDevicesCountAndPercentString(int secureDevices, int devicesScanned)
        {
            if (devicesScanned == 0)
            {
                return string.Format("{0} (0%)", secureDevices);
            }
            double percentAsDouble = (double)secureDevices / (double)devicesScanned * 100.0;
            return string.Format("{0} ({1:F0}%)", secureDevices, percentAsDouble);
        }



        /// <summary>
        /// Assembles the whole document in page order (cover, introduction, then either the data
        /// pages or the no-data page), clears the proofing marks and writes the result into ms.
        /// </summary>
        private void GenerateDocument(MemoryStream ms, ReportTheme theme, IReportStyle reportStyle, VulScanExecutiveSummaryReportVariables reportData)
        {
            // Captured so the thread culture can be put back once the document has been saved.
            CultureInfo priorCulture = Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;


            // Localized report title, used both as the header text and as the second line of the
            // cover's report name.
            string overallStatusString = IL8NHelper._getstring(category, "S1", "Executive Summary Report");


            // Set before any of the style's layout calls below, so they all run in portrait mode.
            _reportStyle.IsLandscape = false;
            OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
            ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);


            WordDocument doc = new WordDocument();



            PageMargins pMargins = OfficeWordAPIUtil.Margins;
            // Margins come from the shared utility and the page size from the style, so Letter or
            // A4 follows whatever the style returns.
            Section sec = new Section() { PageMargins = pMargins, PageSize = _reportStyle.GetPortraitPageSize() };
            doc.Body.Section = sec;
            doc.StyleDefinitions = OfficeWordAPIUtil.CreateStylesVulScanExecutiveSummary();


            // Set before the headers and footers are built in the next call.
            _reportStyle.HeaderPadding = 80;

            _reportStyle.SetHeadersAndFootersVulScanExecutiveSummary(doc, overallStatusString, reportStyle, theme, "");


            // The name lines and run date are assigned just before the cover table is added.
            _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S2", "VULSCAN"), overallStatusString };
            _reportStyle.RunDate = reportData.CreatedOnDateString;

            _reportStyle.AddCoverTable(doc);

            // The introduction always gets its own page, with or without scan data.
            OfficeWordAPIUtil.AddPageBreak(doc);

            AddIntroductionPage(ref doc, reportData);

            OfficeWordAPIUtil.AddPageBreak(doc);

            // A single empty trend list is enough to switch the whole body to the no-data message.
            if (HasVulScanExecutiveSummaryData(reportData))
            {
                OutputWithData(ref doc, reportData, reportStyle);
            }
            else
            {
                OutputWithNoData(ref doc);
            }



            doc.Settings.HideGrammaticalErrors = 0;
            doc.Settings.HideSpellingErrors = 0;       // Without this, we'll get the annoying slightly-greyed-and-wiggly spelling and grammar badges
            // Marks both checks as not run, in addition to the two hide flags above.
            doc.Settings.ProofState = new Independentsoft.Office.Word.ProofState()
            {
                GrammaticalCheckingState = ProofStateType.None,
                SpellCheckingState = ProofStateType.None,
            };

            // Writes the finished package into the caller's stream; GenerateDocumentStream rewinds
            // it afterwards.
            doc.Save(ms);


            Thread.CurrentThread.CurrentCulture = priorCulture;
        }


        /// <summary>
        /// Returns true only when vars is non-null and all four trend date lists (weekly and
        /// monthly, over-time and new-versus-resolved) are non-null and non-empty. Any other case,
        /// including a null vars, returns false.
        /// </summary>
        public static bool HasVulScanExecutiveSummaryData(VulScanExecutiveSummaryReportVariables vars)
        {
            if (vars != null &&
                       vars.VulnerabilitiesOverTimeWeeklyDates != null &&
                       vars.VulnerabilitiesOverTimeWeeklyDates.Count != 0 &&
                       vars.NewVsResolvedWeeklyDates != null &&
                       vars.NewVsResolvedWeeklyDates.Count != 0 &&
                       vars.VulnerabilitiesOverTimeMonthlyDates != null &&
                       vars.VulnerabilitiesOverTimeMonthlyDates.Count != 0 &&
                       vars.NewVsResolvedMonthlyDates != null &&
                       vars.NewVsResolvedMonthlyDates.Count != 0)
            {

                return true;
            }
            return false;
        }



        /// <summary>
        /// Fallback body: a centred heading and two explanatory paragraphs with 400 line spacing,
        /// separated by empty paragraphs.
        /// </summary>
        public static void OutputWithNoData(ref WordDocument doc)
        {

            Paragraph p17 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S129", "No Scan Data Available"), HorizontalAlignmentType.Center, false, false, false, RCC_BLACK, 28, ROBOTO_MEDIUM_FONT);
            doc.Body.Add(p17);
            OfficeWordAPIUtil.AddEmptyPara(doc);

            Paragraph p18 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S130", "No vulnerability scan data is available for the selected reporting period. Please ensure that scans were completed during the selected timeframe."), HorizontalAlignmentType.Center, false, false, false, RCC_BLACK, 22, ROBOTO_FONT);
            OfficeWordAPIUtil.SetParagraphLineSpacing(p18, 400);
            doc.Body.Add(p18);
            OfficeWordAPIUtil.AddEmptyPara(doc);

            Paragraph p19 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S130000", "The Executive Summary Report also relies on Monthly Trending data. Data for the previous month becomes available on the second day of each month after 2:00 AM Eastern Time. If the report is generated before this time, please try again once the updated data is available."), HorizontalAlignmentType.Center, false, false, false, RCC_BLACK, 22, ROBOTO_FONT);
            OfficeWordAPIUtil.SetParagraphLineSpacing(p19, 400);
            doc.Body.Add(p19);
        }


        /// <summary>
        /// Adds the four core pages in a fixed order, separated by page breaks, and then up to two
        /// appendix pages. Each appendix brings its own leading page break only when it is added,
        /// so a report without appendices does not end on a blank page.
        /// </summary>
        private static void OutputWithData(ref WordDocument doc, VulScanExecutiveSummaryReportVariables reportData, IReportStyle reportStyle)
        {

            // reportData is known to be non-null here, because this method is reached only after
            // HasVulScanExecutiveSummaryData returned true.
            AddVulnerabilityCoverageSummaryPage(ref doc, reportData, reportStyle);

            OfficeWordAPIUtil.AddPageBreak(doc);

            AddDetailedVulnerabilityCoverageFirstPage(ref doc, reportData, reportStyle);

            OfficeWordAPIUtil.AddPageBreak(doc);

            AddVulnerabilityDetectionOverTimeWeeklyPage(ref doc, reportData, reportStyle);

            OfficeWordAPIUtil.AddPageBreak(doc);

            AddVulnerabilityDetectionOverTimeMonthlyPage(ref doc, reportData, reportStyle);

            // Called after the last core page and again after each appendix, so it always runs on
            // the page that currently ends the document.
            OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);


            // The appendix is added if either top-five list has at least one entry.
            if (HasTopFiveVulnerabilitiesOrTopFiveKnownExploitedVulnerabilities(reportData))
            {
                OfficeWordAPIUtil.AddPageBreak(doc);
                AddAppendixTopVulnerabilityFindingsPage(ref doc, reportData, reportStyle);
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
            }

            // The scans appendix appears when at least one internal or external recent scan
            // exists.
            if (HasRecentInternalOrExternalScans(reportData))
            {
                OfficeWordAPIUtil.AddPageBreak(doc);
                AddAppendixMostRecentScansPage(ref doc, reportData, reportStyle);
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
            }

        }


        /// <summary>
        /// reportData must be non-null. The only caller in this file guarantees that through the
        /// earlier data check. A null list counts the same as an empty one.
        /// </summary>
        public static bool HasTopFiveVulnerabilitiesOrTopFiveKnownExploitedVulnerabilities(VulScanExecutiveSummaryReportVariables reportData)
        {
            return (reportData.TopFiveVulnerabilities != null && reportData.TopFiveVulnerabilities.Count > 0) ||
                (reportData.TopFiveKnownExploitedVulnerabilities != null && reportData.TopFiveKnownExploitedVulnerabilities.Count > 0);
        }



        /// <summary>
        /// Same null-or-empty rule as the top-five check; either scan list alone is enough to
        /// return true.
        /// </summary>
        public static bool HasRecentInternalOrExternalScans(VulScanExecutiveSummaryReportVariables reportData)
        {
            return
                (reportData.MostRecentInternalScans != null && reportData.MostRecentInternalScans.Count > 0) ||
                (reportData.MostRecentExternalScans != null && reportData.MostRecentExternalScans.Count > 0);
        }



        /// <summary>
        /// The optional details block comes first, then the "Introduction" heading and three
        /// centred paragraphs at size 22 with 400 line spacing.
        /// </summary>
        public static void AddIntroductionPage(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {

            AddIntroductionPageOutputVariableValues(ref doc, vars);



            Paragraph p_ = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S84", "Introduction"), HorizontalAlignmentType.Center, false, false, false, RCC_BLACK, 28, ROBOTO_MEDIUM_FONT);
            doc.Body.Add(p_);
            OfficeWordAPIUtil.AddEmptyPara(doc);

            Paragraph p1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S85", "The Executive Summary Report provides a high-level overview of your organization's vulnerability landscape. It is designed to present the scope of exposure, evaluate the effectiveness of vulnerability management efforts, and identify areas that require immediate attention."), HorizontalAlignmentType.Center, false, false, false, RCC_BLACK, 22, ROBOTO_FONT);
            OfficeWordAPIUtil.SetParagraphLineSpacing(p1, 400);
            doc.Body.Add(p1);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            // Two empty paragraphs between body paragraphs give wider gaps than the single one
            // after the heading.
            OfficeWordAPIUtil.AddEmptyPara(doc);


            // The hyphens in this text are passed through ReplaceHyphenWithEmDash before the
            // paragraph is built.
            Paragraph p2 = OfficeWordAPIUtil.CreateParagraph(OfficeWordAPIUtil.ReplaceHyphenWithEmDash(IL8NHelper._getstring(category, "S86", "This report consolidates key security indicators-including risk level, scan activity, vulnerability distribution, and remediation progress-into an accessible and visual format. It highlights the most impactful risks affecting your environment and tracks vulnerability trends over time.")), HorizontalAlignmentType.Center, false, false, false, RCC_BLACK, 22, ROBOTO_FONT);
            OfficeWordAPIUtil.SetParagraphLineSpacing(p2, 400);
            doc.Body.Add(p2);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);


            Paragraph p3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S87", "The primary goal of the Executive Summary Report is to enable informed, strategic decision-making by presenting the most critical aspects of your vulnerability assessment in a concise and actionable manner."), HorizontalAlignmentType.Center, false, false, false, RCC_BLACK, 22, ROBOTO_FONT);
            OfficeWordAPIUtil.SetParagraphLineSpacing(p3, 400);
            doc.Body.Add(p3);
        }


        /// <summary>
        /// Writes a "Details" heading and up to three label/value rows: created-on date, report
        /// range and site. Each row is written only when its string is non-empty. If all three
        /// strings are null or empty, nothing is written, not even the heading. A null vars also
        /// writes nothing.
        /// </summary>
        public static void AddIntroductionPageOutputVariableValues(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            if (vars == null)
                return;

            var hasCreatedOnDateString = (!string.IsNullOrEmpty(vars.CreatedOnDateString));
            var hasMonthToMonthString = (!string.IsNullOrEmpty(vars.MonthToMonthString));
            var hasSiteString = (!string.IsNullOrEmpty(vars.SiteString));

            // The heading is written only when at least one row will follow it.
            if (hasCreatedOnDateString || hasMonthToMonthString || hasSiteString)
            {
                Paragraph p1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S3", "Details"), HorizontalAlignmentType.Center, false, false, false, RCC_BLACK, 28, ROBOTO_MEDIUM_FONT);
                doc.Body.Add(p1);
                OfficeWordAPIUtil.AddEmptyPara(doc);

                if (hasCreatedOnDateString)
                {
                    // Each row is its own one-row table split 22% for the label and 78% for the
                    // value, spanning the full width.
                    Table t1 = OfficeWordAPIUtil.BasicTable(); t1.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100); t1.Alignment = HorizontalAlignmentType.Left;
                    Row r1 = new Row();
                    Cell c1 = new Cell(); c1.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 22);
                    Cell c2 = new Cell(); c2.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 78);
                    r1.Add(c1);
                    r1.Add(c2);
                    t1.Add(r1);
                    // The table is added to the body before its cells are filled; the cells are
                    // filled through the c1 and c2 references afterwards.
                    doc.Body.Add(t1);

                    Paragraph p3 = new Paragraph();
                    p3.VerticalTextAlignment = VerticalTextAlignment.Center;
                    var r3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S4", "Created on"), false, false, false, RCC_GRAY, 22, ROBOTO_FONT);
                    p3.Add(r3);
                    c1.Add(p3);

                    Paragraph p4 = new Paragraph();
                    p4.VerticalTextAlignment = VerticalTextAlignment.Center;
                    var r4 = OfficeWordAPIUtil.CreateRun(vars.CreatedOnDateString, false, false, false, RCC_BLACK, 22, ROBOTO_MEDIUM_FONT);
                    p4.Add(r4);
                    c2.Add(p4);

                    // Keeps a paragraph between this table and the next row's table, so that Word
                    // does not join the two tables.
                    OfficeWordAPIUtil.AddEmptyPara(doc);
                }

                // Same layout as the created-on row, with the "Report Range" label and the
                // month-to-month string.
                if (hasMonthToMonthString)
                {
                    Table t1 = OfficeWordAPIUtil.BasicTable(); t1.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100); t1.Alignment = HorizontalAlignmentType.Left;
                    Row r1 = new Row();
                    Cell c1 = new Cell(); c1.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 22);
                    Cell c2 = new Cell(); c2.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 78);
                    r1.Add(c1);
                    r1.Add(c2);
                    t1.Add(r1);
                    doc.Body.Add(t1);

                    Paragraph p3 = new Paragraph();
                    p3.VerticalTextAlignment = VerticalTextAlignment.Center;
                    var r3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S125", "Report Range"), false, false, false, RCC_GRAY, 22, ROBOTO_FONT);
                    p3.Add(r3);
                    c1.Add(p3);

                    Paragraph p4 = new Paragraph();
                    p4.VerticalTextAlignment = VerticalTextAlignment.Center;
                    var r4 = OfficeWordAPIUtil.CreateRun(vars.MonthToMonthString, false, false, false, RCC_BLACK, 22, ROBOTO_MEDIUM_FONT);
                    p4.Add(r4);
                    c2.Add(p4);

                    OfficeWordAPIUtil.AddEmptyPara(doc);
                }

                // Same layout again for the site row.
                if (hasSiteString)
                {
                    Table t1 = OfficeWordAPIUtil.BasicTable(); t1.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100); t1.Alignment = HorizontalAlignmentType.Left;
                    Row r1 = new Row();
                    Cell c1 = new Cell(); c1.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 22);
                    Cell c2 = new Cell(); c2.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 78);
                    r1.Add(c1);
                    r1.Add(c2);
                    t1.Add(r1);
                    doc.Body.Add(t1);

                    Paragraph p3 = new Paragraph();
                    p3.VerticalTextAlignment = VerticalTextAlignment.Center;
                    var r3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S126", "Site"), false, false, false, RCC_GRAY, 22, ROBOTO_FONT);
                    p3.Add(r3);
                    c1.Add(p3);

                    Paragraph p4 = new Paragraph();
                    p4.VerticalTextAlignment = VerticalTextAlignment.Center;
                    var r4 = OfficeWordAPIUtil.CreateRun(vars.SiteString, false, false, false, RCC_BLACK, 22, ROBOTO_MEDIUM_FONT);
                    p4.Add(r4);
                    c2.Add(p4);

                    OfficeWordAPIUtil.AddEmptyPara(doc);
                }

                // Adds extra space between the last details row and the Introduction heading that
                // follows.
                OfficeWordAPIUtil.AddEmptyPara(doc);
            }
        }


        /// <summary>
        /// Builds a details and summary page from tab-aligned runs instead of tables. There is no
        /// null check on vars here, so it must be non-null; null strings inside it are passed
        /// straight to CreateRun.
        /// </summary>
        public static void AddDetailsSummaryPage(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);

            Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S3", "Details"), HorizontalAlignmentType.Center, false, false, false, RCC_LIGHTPURPLE, 32, ROBOTO_FONT);
            doc.Body.Add(p);
            OfficeWordAPIUtil.AddEmptyPara(doc);

            Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S4", "Created on"), false, false, false, RCC_GRAY, 26, ROBOTO_FONT);
            // Two tabs after "Created on" and three after the shorter "Sites" label are meant to
            // line the values up under each other.
            Run r2 = OfficeWordAPIUtil.CreateRun("\t\t", false, false, false, RCC_GRAY, 26, ROBOTO_FONT);
            Run r3 = OfficeWordAPIUtil.CreateRun(vars.CreatedOnDateString, false, false, false, RCC_BLACK, 26, ROBOTO_FONT);

            Paragraph p1 = new Paragraph();
            p1.Add(r1);
            p1.Add(r2);
            p1.Add(r3);
            doc.Body.Add(p1);
            OfficeWordAPIUtil.AddEmptyPara(doc);

            Run r4 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S5", "Sites"), false, false, false, RCC_GRAY, 26, ROBOTO_FONT);
            Run r5 = OfficeWordAPIUtil.CreateRun("\t\t\t", false, false, false, RCC_GRAY, 26, ROBOTO_FONT);
            Run r6 = OfficeWordAPIUtil.CreateRun(vars.SiteString, false, false, false, RCC_BLACK, 26, ROBOTO_FONT);

            Paragraph p2 = new Paragraph();
            p2.Add(r4);
            p2.Add(r5);
            p2.Add(r6);
            doc.Body.Add(p2);
            OfficeWordAPIUtil.AddEmptyPara(doc);

            Run r7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S6", "Devices"), false, false, false, RCC_GRAY, 26, ROBOTO_FONT);
            Run r8 = OfficeWordAPIUtil.CreateRun(vars.DevicesString, false, false, false, RCC_BLACK, 26, ROBOTO_FONT);

            Paragraph p3 = new Paragraph();
            p3.Add(r7);
            // The Devices row reuses the two-tab run r2 that was created for the Created on row.
            p3.Add(r2);
            p3.Add(r8);
            doc.Body.Add(p3);

            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);

            Paragraph p4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "Summary"), HorizontalAlignmentType.Center, false, false, false, RCC_LIGHTPURPLE, 32, ROBOTO_FONT);
            doc.Body.Add(p4);

            OfficeWordAPIUtil.AddEmptyPara(doc);

            // Fixed summary text at size 20, smaller than the size 26 used for the detail rows.
            Paragraph p5 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "An executive summary should summarize the key points of the report. It should restate the purpose of the report, highlight the major points of the report, and describe any results, conclusions, or recommendations from the report. It should include enough information so the reader can understand what is discussed in the full report, without having to read it."), HorizontalAlignmentType.Center, false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            doc.Body.Add(p5);
        }

    }

}
