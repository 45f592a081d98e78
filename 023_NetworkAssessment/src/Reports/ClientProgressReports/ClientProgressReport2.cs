/*
 * Builds a Word progress report that compares a client's network assessments over time and saves
 * it into a MemoryStream supplied by the caller. GenerateAssessmentDocument runs through a fixed
 * sequence of optional sections, each switched on or off by the template through
 * ClientProgressReportHelperNA.IncludeSection. It treats the last entry of the date-sorted list as
 * the current assessment and the entry before it as the previous one. The trend charts draw on
 * every assessment in the list, while grade comparisons, added and removed computers, and
 * application changes use only those last two. The other static methods compute each section's
 * data and build its tables, sharing the static grade colors and the pctWidthShared column widths.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Consolidated;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NIST;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using Color = Independentsoft.Office.Word.Color;
using System.Threading;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util.ClientProgressReports;
using NetworkAssessment.Util;
using System.Drawing;

namespace NetworkAssessment.Reports.ClientProgressReports
{
    /// <summary>
    /// Every member is static, so the static Color fields and width array are shared by all reports
    /// built in the process; GetColorFromGrade hands out the same Color instances to every cell it
    /// colors.
    /// </summary>
    public class ClientProgressReport2
    {
        /// <summary>
        /// Resource category used with IL8NHelper._getstring for this report's strings. Each call
        /// pairs it with a key such as "S89" and an English default text, so two calls with the
        /// same key, like the header and cover titles, resolve to the same entry.
        /// </summary>
        public const string category = "ClientProgressReport";

        /// <summary>
        /// Twelve column widths in percent that add up to exactly 100, for the report card grade
        /// table. The header row takes the whole array, ComputerNameCell takes the first entry,
        /// OverallGradeCell the second, and each CreateGradeCell call receives one entry by index.
        /// </summary>
        public static int[] pctWidthShared = new int[] { 13, 7, 5, 8, 7, 8, 8, 7, 12, 8, 8, 9 };
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");
        /// <summary>
        /// Grade background colors chosen by GetColorFromGrade for score card and report card
        /// cells. gradeFColorRed and gradeCColorOrange are also returned by GetExtVulSeverityColor
        /// for High and Medium vulnerability rows.
        /// </summary>
        public static Color gradeFColorRed = new Color("FF6700");
        public static Color gradeCColorOrange = new Color("FFC000");
        public static Color gradeBColorLightGreen = new Color("A2B344");
        public static Color gradeAColorGreen = new Color("70AD47");
        /// <summary>
        /// Fallback color from GetColorFromGrade for any grade that is not exactly "A", "B", "C" or
        /// "F", such as "-" or an empty string.
        /// </summary>
        public static Color gradeNAColorLightGray = new Color("D7D7D7");
        /// <summary>
        /// Returned by GetExtVulSeverityColor only for the "Low" severity, so it appears only in
        /// the external vulnerability table.
        /// </summary>
        public static Color gradeExtVulLowGray = new Color("748F7C");

        /// <summary>
        /// Preconditions: clientProgressAssessmentsFilteredSorted must be in ascending
        /// AssessmentDateCreated order, as GetSortedClientProgressAssessments returns it, and must
        /// hold at least two entries. The whole body runs inside one try block whose handler only
        /// prints the message. Because doc.Save is the final step, any exception, including one
        /// from a list that is too short, ends the method without an error reaching the caller and
        /// without a document being written to ms.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, NetworkAssessment.Survey.Model.Survey exceptionSurvey, MemoryStream ms, ClientProgressReportTemplate passedClientProgressReportTemplate = null)
        {
            // variables carries the template and style that the rest of the method reads; template
            // is taken from here instead of from the parameter, so both references point at the
            // same object.
            ClientProgressReportVariables variables = new ClientProgressReportVariables();
            variables.clientProgressReportTemplate = passedClientProgressReportTemplate;
            variables._reportStyle = reportStyle;
            // Captured once and used to format the date labels on the grade distribution charts
            // and the high versus low risk chart.
            string dateFormat = reportStyle.DateFormat;
            try
            {
                // These settings are written onto the caller's reportStyle object, so the caller
                // sees portrait orientation and a header padding of 80 after this call returns.
                // The page size set just below comes from GetPortraitPageSize, which matches the
                // IsLandscape value set here.
                reportStyle.IsLandscape = false;
                reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                // The document has a single section: shared margins from OfficeWordAPIUtil and the
                // portrait page size of the style. Every later heading, table and chart is added
                // to this one body.
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                // Style definitions are assigned to the document before CreateListStyle runs on it
                // and before any heading is added; the headings later refer to the "Heading 1" and
                // "Heading 3" styles by name.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // May be null when the caller passes no template; it is then handed unchanged to
                // every IncludeSection, GetSectionTitleAndText and GetCustomOrOriginal call below.
                ClientProgressReportTemplate template = variables.clientProgressReportTemplate;
                // Each text is the template's custom value for the named entry when there is one,
                // otherwise the localized default. The header title and cover title share key S89,
                // so by default both read "Client Progress Report".
                string headerTitle = ClientProgressReportHelperNA.GetCustomOrOriginalSectionText(template, "Header Title", IL8NHelper._getstring(category, "S89", "Client Progress Report"));
                string coverTitle = ClientProgressReportHelperNA.GetCustomOrOriginalSectionText(template, "Cover Page Title", IL8NHelper._getstring(category, "S89", "Client Progress Report"));
                string coverAssessmentText = ClientProgressReportHelperNA.GetCustomOrOriginalSectionText(template, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S91", "Progress Reporting"));
                // Headers and footers are set first. ReportName is then filled with the assessment
                // text followed by the title, and AddCoverTable builds the cover page from it, so
                // these three calls must stay in this order.
                variables._reportStyle.SetHeadersAndFootersReportModernization(doc, headerTitle, "", reportStyle, theme, "");
                variables._reportStyle.ReportName = new List<string>() { coverAssessmentText, coverTitle };
                variables._reportStyle.AddCoverTable(doc);

                // The last entry is the current assessment and the one before it is the previous
                // assessment. With fewer than two entries, the index Count - 2 throws
                // ArgumentOutOfRangeException, which the outer handler catches.
                ClientProgressAssessment current = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 1];
                ClientProgressAssessment previous = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 2];
                // The chart interval covers the whole list from the first to the last date. It is
                // computed once and shared by the grade trend charts and the user and computer
                // growth chart, so both use the same time axis.
                DateTime firstDate = clientProgressAssessmentsFilteredSorted[0].AssessmentDateCreated;
                DateTime lastDate = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 1].AssessmentDateCreated;
                ChartsAndGraphs.ChartDateTimeInterval chartInterval = ChartsAndGraphs.GetChartDateTimeIntervalMonthlyDefault(firstDate, lastDate);

                // Everything up to the Report Card block belongs to this section: the score
                // breakdown sentences, both grade chart pairs, the improvements heading and the
                // addressed issues chart. If the template leaves out Executive Summary, all of
                // these are skipped, whatever their own settings say.
                if (ClientProgressReportHelperNA.IncludeSection(template, "Executive Summary"))
                {
                    string introText = IL8NHelper._getstring(category, "S2", "As part of our ongoing services to ensure the health of your business IT, we regularly scan the environment collecting large amounts of data. We use the data to perform network and security assessments to evaluate both overall health of the network as well as individual computers. ");
                    string gradeText = IL8NHelper._getstring(category, "S3", "Computers are given a letter grade ('A' through 'F'). Below is the current and previous computer security score breakdown of the IT environment.");
                    // The default body text is the introduction and the grade explanation,
                    // separated by one blank line made of two newlines.
                    string defaultSummaryText = introText + Environment.NewLine + Environment.NewLine + gradeText;
                    string summaryTitle = "";
                    string summaryText = "";
                    // Fills summaryTitle and summaryText through ref. Each is the template's
                    // custom value when present, otherwise the localized default title or the
                    // default text built above.
                    ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref summaryTitle, ref summaryText, "Executive Summary", IL8NHelper._getstring(category, "S1", "Executive Summary"), defaultSummaryText);
                    // Starts the section on a new page with a Heading 1 title. The two empty
                    // paragraphs that follow are spacing before the body text.
                    AddH1(doc, summaryTitle);
                    AddTwoEmptyParaNew(doc);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, summaryText);

                    // These three settings are read once because they control both whether grade
                    // counts are gathered below and how the Improvements heading is placed later
                    // on.
                    bool includeScoreBreakdown = ClientProgressReportHelperNA.IncludeSection(template, "Security Score Breakdown");
                    bool includeGradeDistribution = ClientProgressReportHelperNA.IncludeSection(template, "Current Security Grade Distribution");
                    bool includeGradeTrend = ClientProgressReportHelperNA.IncludeSection(template, "Security Grade Trend - High Risk Computers");

                    // These initial values remain when neither the score breakdown nor the grade
                    // distribution is included: empty count lists and zero risk totals. The later
                    // blocks that use them only run when one of those two settings is on.
                    List<int> currentGradeCounts = new List<int>();
                    List<int> previousGradeCounts = new List<int>();
                    Dictionary<string, int> currentGrades = new Dictionary<string, int>();
                    Dictionary<string, int> previousGrades = new Dictionary<string, int>();
                    decimal currentLowRisk = 0m;
                    decimal currentHighRisk = 0m;
                    decimal previousLowRisk = 0m;
                    decimal previousHighRisk = 0m;
                    decimal currentTotal = 0m;
                    // Ten percent of the current graded total, set in the block below. A rise in
                    // low-risk or high-risk computers counts as significant only when it is
                    // strictly greater than this value.
                    decimal significantThreshold = 0m;

                    // The non-short-circuit | is harmless here because both operands are plain
                    // bool locals with no side effects.
                    if (includeScoreBreakdown | includeGradeDistribution)
                    {
                        // Seeding exactly these four keys means only overall grades "A", "B", "C"
                        // and "F" are counted; any other value, such as "-" or empty, fails the
                        // ContainsKey check and is left out of every total. The seeding order
                        // matches the gradeLabels list used later for the distribution charts.
                        currentGrades["A"] = 0;
                        currentGrades["B"] = 0;
                        currentGrades["C"] = 0;
                        currentGrades["F"] = 0;
                        foreach (ClientProgressDomainComputer computer in current.DomainComputersList)
                        {
                            if (currentGrades.ContainsKey(computer.ClientProgressComputer.GradeOverall))
                            {
                                currentGrades[computer.ClientProgressComputer.GradeOverall]++;
                            }
                        }
                        // The counts are copied out as a list so they can be passed to the bar
                        // chart next to the four grade labels.
                        currentGradeCounts = currentGrades.Values.ToList();

                        previousGrades["A"] = 0;
                        previousGrades["B"] = 0;
                        previousGrades["C"] = 0;
                        previousGrades["F"] = 0;
                        foreach (ClientProgressDomainComputer computer in previous.DomainComputersList)
                        {
                            if (previousGrades.ContainsKey(computer.ClientProgressComputer.GradeOverall))
                            {
                                previousGrades[computer.ClientProgressComputer.GradeOverall]++;
                            }
                        }
                        previousGradeCounts = previousGrades.Values.ToList();

                        // Low risk is A plus B and high risk is C plus F, using the same four-key
                        // counts as above. For example, current counts A=6, B=4, C=3, F=2 give low
                        // 10, high 5, total 15 and a threshold of 1.5.
                        currentLowRisk = currentGrades["A"] + currentGrades["B"];
                        currentHighRisk = currentGrades["C"] + currentGrades["F"];
                        previousLowRisk = previousGrades["A"] + previousGrades["B"];
                        previousHighRisk = previousGrades["C"] + previousGrades["F"];
                        currentTotal = currentLowRisk + currentHighRisk;
                        // Worked example with a threshold of 1.5: previous low risk 8 and current
                        // 10 is a rise of 2, so the "significant increase" sentence is used.
                        // Previous 9 and current 10 is a rise of 1, so the plain "increase"
                        // sentence is used. Previous 10 or more produces no sentence.
                        significantThreshold = currentTotal / 10m;
                    }

                    if (includeScoreBreakdown)
                    {
                        Paragraph lowRiskParagraph = new Paragraph();
                        bool hasLowRiskText = false;
                        // Only rises are reported. When the low-risk count falls or stays the
                        // same, lowRiskParagraph stays empty and hasLowRiskText stays false.
                        if (currentLowRisk - previousLowRisk > significantThreshold)
                        {
                            // The first list holds the sentence pieces in reading order, including
                            // the two counts as strings. The later lists repeat some of those
                            // pieces by their exact text, which selects them for the helper's
                            // special formatting, so their keys must match the pieces in the first
                            // list.
                            lowRiskParagraph = EvidenceOfNistComplianceReport.GetSpecialFormattingParagraphAddPeriod(
                                new List<string>()
                                {
                                    IL8NHelper._getstring(category, "S108", "There has been a "),
                                    IL8NHelper._getstring(category, "S109", "significant increase"),
                                    IL8NHelper._getstring(category, "S110", " in the number of "),
                                    IL8NHelper._getstring(category, "S111", "low risk"),
                                    IL8NHelper._getstring(category, "S112", " computers from "),
                                    previousLowRisk.ToString(),
                                    IL8NHelper._getstring(category, "S114", " to "),
                                    currentLowRisk.ToString()
                                },
                                new List<string>() { IL8NHelper._getstring(category, "S111", "low risk") },
                                new List<string>(),
                                new List<string>() { IL8NHelper._getstring(category, "S109", "significant increase") },
                                "");
                            // Records that a low-risk sentence exists. The high-risk sentence then
                            // switches to its "has also" wording, and a space is placed between
                            // the two sentences when they are joined.
                            hasLowRiskText = true;
                        }
                        else if (currentLowRisk > previousLowRisk)
                        {
                            // Plain increase: the low-risk count rose by a value that is positive
                            // but not above the threshold, for example from 9 to 10 when the
                            // threshold is 1.5.
                            lowRiskParagraph = EvidenceOfNistComplianceReport.GetSpecialFormattingParagraphAddPeriod(
                                new List<string>()
                                {
                                    IL8NHelper._getstring(category, "S117", "There has been an "),
                                    IL8NHelper._getstring(category, "S118", "increase"),
                                    IL8NHelper._getstring(category, "S119", " in the number of "),
                                    IL8NHelper._getstring(category, "S120", "low risk"),
                                    IL8NHelper._getstring(category, "S121", " computers from "),
                                    previousLowRisk.ToString(),
                                    IL8NHelper._getstring(category, "S123", " to "),
                                    currentLowRisk.ToString()
                                },
                                new List<string>() { IL8NHelper._getstring(category, "S120", "low risk") },
                                new List<string>(),
                                new List<string>() { IL8NHelper._getstring(category, "S118", "increase") },
                                "");
                            hasLowRiskText = true;
                        }

                        // Built the same way as the low-risk sentence, with the same threshold. It
                        // stays empty when the high-risk count fell or did not change.
                        Paragraph highRiskParagraph = new Paragraph();
                        if (currentHighRisk - previousHighRisk > significantThreshold)
                        {
                            List<string> highRiskTexts = new List<string>()
                            {
                                IL8NHelper._getstring(category, "S126", "The number of "),
                                IL8NHelper._getstring(category, "S127", "high-risk"),
                                IL8NHelper._getstring(category, "S12800", " computers has "),
                                IL8NHelper._getstring(category, "S129", "increased significantly"),
                                IL8NHelper._getstring(category, "S130", " from "),
                                previousHighRisk.ToString(),
                                IL8NHelper._getstring(category, "S132", " to "),
                                currentHighRisk.ToString()
                            };
                            // Position 2 in the list must remain the " computers has " piece,
                            // because it is replaced here by the "has also" variant under a
                            // different resource key when a low-risk sentence comes before it.
                            if (hasLowRiskText)
                            {
                                highRiskTexts[2] = IL8NHelper._getstring(category, "S128", " computers has also ");
                            }
                            highRiskParagraph = EvidenceOfNistComplianceReport.GetSpecialFormattingParagraphAddPeriod(
                                highRiskTexts,
                                new List<string>() { IL8NHelper._getstring(category, "S127", "high-risk") },
                                new List<string>(),
                                new List<string>() { IL8NHelper._getstring(category, "S129", "increased significantly") },
                                "");
                        }
                        else if (currentHighRisk > previousHighRisk)
                        {
                            List<string> highRiskTexts = new List<string>()
                            {
                                IL8NHelper._getstring(category, "S135", "The number of "),
                                IL8NHelper._getstring(category, "S136", "high-risk"),
                                IL8NHelper._getstring(category, "S13700", " computers has "),
                                IL8NHelper._getstring(category, "S138", "increased"),
                                IL8NHelper._getstring(category, "S139", " from "),
                                previousHighRisk.ToString(),
                                IL8NHelper._getstring(category, "S141", " to "),
                                currentHighRisk.ToString()
                            };
                            // Same substitution as in the significant case, again at position 2,
                            // using key S137 instead of S13700.
                            if (hasLowRiskText)
                            {
                                highRiskTexts[2] = IL8NHelper._getstring(category, "S137", " computers has also ");
                            }
                            highRiskParagraph = EvidenceOfNistComplianceReport.GetSpecialFormattingParagraphAddPeriod(
                                highRiskTexts,
                                new List<string>() { IL8NHelper._getstring(category, "S136", "high-risk") },
                                new List<string>(),
                                new List<string>() { IL8NHelper._getstring(category, "S138", "increased") },
                                "");
                        }

                        // The runs of both sentences are copied into one paragraph so they read as
                        // a single passage. The paragraph is added to the document only when at
                        // least one sentence exists, so when neither count rose, nothing at all is
                        // shown for the breakdown.
                        Paragraph breakdownParagraph = new Paragraph();
                        if (lowRiskParagraph.Content.Count > 0)
                        {
                            foreach (Run run in lowRiskParagraph.Content)
                            {
                                breakdownParagraph.Content.Add(run);
                            }
                        }
                        if (highRiskParagraph.Content.Count > 0)
                        {
                            if (hasLowRiskText)
                            {
                                breakdownParagraph.Content.Add(new Run(" "));
                            }
                            foreach (Run run in highRiskParagraph.Content)
                            {
                                breakdownParagraph.Content.Add(run);
                            }
                        }
                        if (breakdownParagraph.Content.Count > 0)
                        {
                            doc.Body.Add(breakdownParagraph);
                        }
                    }

                    // This spacing is added even when the score breakdown is left out, so the
                    // distribution charts always follow two empty paragraphs.
                    AddTwoEmptyParaNew(doc);

                    if (includeGradeDistribution)
                    {
                        string distributionTitle = "";
                        string distributionText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref distributionTitle, ref distributionText, "Current Security Grade Distribution", IL8NHelper._getstring(category, "S43", "Current Security Grade Distribution"), IL8NHelper._getstring(category, "S4", "Our goal is \"peak performance\" of all your computers. To objectively measure how well we are doing, we try to increase the number of computers receiving an 'A' grade over time. Certain factors, like the introduction of new systems, failed updates, or misconfigurations can cause issues and lower scores."));
                        // The previous chart's title has its own template entry, separate from the
                        // current distribution title and text read just above.
                        string previousDistributionTitle = ClientProgressReportHelperNA.GetCustomOrOriginalSectionTitle(template, "Previous Security Grade Distribution", IL8NHelper._getstring(category, "S95", "Previous Security Grade Distribution"));
                        // Same order as the keys seeded in currentGrades and previousGrades, so
                        // each count lines up with its letter on the chart axis.
                        List<string> gradeLabels = new List<string>();
                        gradeLabels.Add("A");
                        gradeLabels.Add("B");
                        gradeLabels.Add("C");
                        gradeLabels.Add("F");
                        AddTwoEmptyParaNew(doc);
                        // One settings object is shared by both distribution charts so they render
                        // with the same options.
                        ExtraChartSettingsReportModernization extraSettings = new ExtraChartSettingsReportModernization(true, false, false, -1);
                        // Each chart is drawn as a Bitmap and labelled with the date of its own
                        // assessment, formatted with the style's date format.
                        Bitmap currentChart = ChartsAndGraphs.BarChartVerticalBarChartBigger(distributionTitle, currentGradeCounts, gradeLabels, true, new ChartSettings(reportStyle.GetAlphaValue()), false, true, current.AssessmentDateCreated.ToString(dateFormat), extraSettings);
                        Bitmap previousChart = ChartsAndGraphs.BarChartVerticalBarChartBigger(previousDistributionTitle, previousGradeCounts, gradeLabels, true, new ChartSettings(reportStyle.GetAlphaValue()), false, true, previous.AssessmentDateCreated.ToString(dateFormat), extraSettings);
                        // Both charts are placed 320 wide and one third of their bitmap height
                        // tall. The previous chart is right-aligned and the current chart
                        // left-aligned.
                        Paragraph previousChartParagraph = ChartsAndGraphs.GetParagraphFromImage(previousChart, 320, previousChart.Height / 3, HorizontalAlignmentType.Right);
                        Paragraph currentChartParagraph = ChartsAndGraphs.GetParagraphFromImage(currentChart, 320, currentChart.Height / 3, HorizontalAlignmentType.Left);
                        Cell previousChartCell = OfficeWordAPIUtil.CreateCell(previousChartParagraph, 50);
                        Cell currentChartCell = OfficeWordAPIUtil.CreateCell(currentChartParagraph, 50);
                        // The current chart cell is added first, so it sits on the left and the
                        // previous chart on the right, each cell at 50 percent width, in a
                        // borderless basic table.
                        Row chartRow = new Row();
                        chartRow.Add(currentChartCell);
                        chartRow.Add(previousChartCell);
                        Table chartTable = OfficeWordAPIUtil.BasicTable();
                        chartTable.Add(chartRow);
                        doc.Body.Add(chartTable);
                        // The bitmaps are disposed only after both have been turned into
                        // paragraphs.
                        currentChart.Dispose();
                        previousChart.Dispose();
                        // The section's text comes after the charts, unlike the sections that put
                        // their text before their tables.
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, distributionText);
                        AddEmptyPara(doc);
                    }

                    if (includeGradeTrend)
                    {
                        string trendTitle = "";
                        string trendText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref trendTitle, ref trendText, "Security Grade Trend - High Risk Computers", IL8NHelper._getstring(category, "S97", "Security Grade Trend - High Risk Computers"), "");
                        // Two chart inputs are built, each mapping a grade letter to a
                        // date-to-count series. Low risk holds the A and B series and high risk
                        // holds the C and F series. SortedDictionary keeps each series in
                        // ascending date order.
                        SortedDictionary<string, SortedDictionary<DateTime, int>> lowRiskSeries = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
                        SortedDictionary<string, SortedDictionary<DateTime, int>> highRiskSeries = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
                        SortedDictionary<DateTime, int> gradeACounts = new SortedDictionary<DateTime, int>();
                        SortedDictionary<DateTime, int> gradeBCounts = new SortedDictionary<DateTime, int>();
                        SortedDictionary<DateTime, int> gradeCCounts = new SortedDictionary<DateTime, int>();
                        SortedDictionary<DateTime, int> gradeFCounts = new SortedDictionary<DateTime, int>();
                        // Unlike the executive summary counts, this loop covers every assessment
                        // in the list, giving one point per assessment date.
                        foreach (ClientProgressAssessment assessment in clientProgressAssessmentsFilteredSorted)
                        {
                            // An exception while counting one assessment is swallowed and that
                            // assessment is left out of the series; the other assessments are
                            // still plotted.
                            try
                            {
                                Dictionary<string, int> gradeCounts = new Dictionary<string, int>();
                                gradeCounts["A"] = 0;
                                gradeCounts["B"] = 0;
                                gradeCounts["C"] = 0;
                                gradeCounts["F"] = 0;
                                foreach (ClientProgressDomainComputer computer in assessment.DomainComputersList)
                                {
                                    if (gradeCounts.ContainsKey(computer.ClientProgressComputer.GradeOverall))
                                    {
                                        gradeCounts[computer.ClientProgressComputer.GradeOverall]++;
                                    }
                                }
                                // AssessmentDateCreated is the series key, so when two assessments
                                // share a date, only the first one in list order supplies the
                                // counts. The ContainsKey guards keep Add from throwing on the
                                // repeated key.
                                if (!gradeACounts.ContainsKey(assessment.AssessmentDateCreated))
                                {
                                    gradeACounts.Add(assessment.AssessmentDateCreated, gradeCounts["A"]);
                                }
                                if (!gradeBCounts.ContainsKey(assessment.AssessmentDateCreated))
                                {
                                    gradeBCounts.Add(assessment.AssessmentDateCreated, gradeCounts["B"]);
                                }
                                if (!gradeCCounts.ContainsKey(assessment.AssessmentDateCreated))
                                {
                                    gradeCCounts.Add(assessment.AssessmentDateCreated, gradeCounts["C"]);
                                }
                                if (!gradeFCounts.ContainsKey(assessment.AssessmentDateCreated))
                                {
                                    gradeFCounts.Add(assessment.AssessmentDateCreated, gradeCounts["F"]);
                                }
                            }
                            catch
                            {
                            }
                        }
                        lowRiskSeries.Add("A", gradeACounts);
                        lowRiskSeries.Add("B", gradeBCounts);
                        highRiskSeries.Add("C", gradeCCounts);
                        highRiskSeries.Add("F", gradeFCounts);
                        string lowRiskTitle = ClientProgressReportHelperNA.GetCustomOrOriginalSectionTitle(template, "Security Grade Trend - Low Risk Computers", IL8NHelper._getstring(category, "S96", "Security Grade Trend - Low Risk Computers"));
                        // Reads the same template entry that supplied trendTitle above, so a
                        // custom title for this section names the high-risk chart too.
                        string highRiskTitle = ClientProgressReportHelperNA.GetCustomOrOriginalSectionTitle(template, "Security Grade Trend - High Risk Computers", IL8NHelper._getstring(category, "S97", "Security Grade Trend - High Risk Computers"));
                        AddTwoEmptyParaNew(doc);
                        // Both line charts use the chartInterval computed from the first and last
                        // assessment dates, so their time axes match.
                        Bitmap lowRiskChart = ChartsAndGraphs.GetBackupLineChartBiggerLines10xThickMMMyyXAxisInterval30Days(reportStyle, chartInterval, lowRiskSeries, lowRiskTitle, new ChartSettings(reportStyle.GetAlphaValue()), true, true);
                        Bitmap highRiskChart = ChartsAndGraphs.GetBackupLineChartBiggerLines10xThickMMMyyXAxisInterval30Days(reportStyle, chartInterval, highRiskSeries, highRiskTitle, new ChartSettings(reportStyle.GetAlphaValue()), true, true);
                        // Both charts are placed at a fixed 320 by 210 in two side-by-side 50
                        // percent cells, low risk on the left and high risk on the right.
                        Paragraph lowRiskParagraph = ChartsAndGraphs.GetParagraphFromImage(lowRiskChart, 320, 210, HorizontalAlignmentType.Left);
                        Paragraph highRiskParagraph = ChartsAndGraphs.GetParagraphFromImage(highRiskChart, 320, 210, HorizontalAlignmentType.Right);
                        Cell lowRiskCell = OfficeWordAPIUtil.CreateCell(lowRiskParagraph, 50);
                        Cell highRiskCell = OfficeWordAPIUtil.CreateCell(highRiskParagraph, 50);
                        Row chartRow = new Row();
                        chartRow.Add(lowRiskCell);
                        chartRow.Add(highRiskCell);
                        Table chartTable = OfficeWordAPIUtil.BasicTable();
                        chartTable.Add(chartRow);
                        doc.Body.Add(chartTable);
                        lowRiskChart.Dispose();
                        highRiskChart.Dispose();
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, trendText);
                    }

                    // The Improvements heading goes on a new page when either chart section was
                    // just drawn. Otherwise it follows two empty paragraphs on the same page,
                    // right after the breakdown text.
                    if (ClientProgressReportHelperNA.IncludeSection(template, "Improvements over the Last Reporting Period"))
                    {
                        string improvementsTitle = "";
                        string improvementsText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref improvementsTitle, ref improvementsText, "Improvements over the Last Reporting Period", IL8NHelper._getstring(category, "S5", "Improvements over the Last Reporting Period"), IL8NHelper._getstring(category, "S6", "On an ongoing basis we proactively identify potential IT issues before they can impact the performance and availability of your computer network and, consequently, your business as well. Since the last assessment, several security issues were found and remediated. Below is a summary of the addressed issues."));
                        if (!includeGradeDistribution && !includeGradeTrend)
                        {
                            AddTwoEmptyParaNew(doc);
                            AddH2(doc, improvementsTitle);
                        }
                        else
                        {
                            AddPageBreakH2(doc, improvementsTitle);
                        }
                        AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, improvementsText);
                    }

                    // Addressed Security Issues is a chart of how many computers improved in each
                    // grade category since the previous assessment, counting only computers found
                    // in both assessments.
                    if (ClientProgressReportHelperNA.IncludeSection(template, "Addressed Security Issues"))
                    {
                        string addressedTitle = "";
                        string addressedText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref addressedTitle, ref addressedText, "Addressed Security Issues", IL8NHelper._getstring(category, "S48", "Addressed Security Issues"), "");
                        // Maps an action label such as "Added Anti-virus" to the number of
                        // computers whose grade in that category rose. For example, two computers
                        // that both move from F to A for antivirus give "Added Anti-virus" a count
                        // of 2. Labels with no improvement never become keys.
                        Dictionary<string, double> addressedIssueCounts = new Dictionary<string, double>();
                        foreach (ClientProgressDomainComputer currentComputer in current.DomainComputersList)
                        {
                            // Finds the previous record of this computer by domain name and
                            // computer name. A computer that is new in the current assessment gets
                            // null and adds nothing.
                            ClientProgressDomainComputer previousComputer = GetPreviousClientProgressDomainComputer(currentComputer, previous, current);
                            if (currentComputer != null && previousComputer != null)
                            {
                                // Each computer adds at most one to each of the ten category
                                // labels, because the helper checks every category once.
                                foreach (string improvement in GetReportCardScoreImprovementsStringForAddressedSecurityIssues(previousComputer, currentComputer))
                                {
                                    if (!addressedIssueCounts.ContainsKey(improvement))
                                    {
                                        addressedIssueCounts[improvement] = 0d;
                                    }
                                    addressedIssueCounts[improvement]++;
                                }
                            }
                        }
                        List<string> seriesNames = new List<string>();
                        string computersLabel = IL8NHelper._getstring(category, "S35", "# Computers");
                        seriesNames.Add(computersLabel);
                        // With no improvements anywhere, the chart is replaced by a "No Changes
                        // Detected." line written with the same AddParagraph flags that
                        // AddParaItalics uses, and the section text goes after it.
                        if (addressedIssueCounts.Count > 0)
                        {
                            AddTwoEmptyParaNew(doc);
                            ExtraChartSettingsReportModernization extraSettings = new ExtraChartSettingsReportModernization(true, false, false, -1);
                            // Keys and Values are enumerated from the same dictionary, so the bar
                            // labels and bar heights stay paired in the same order.
                            Bitmap addressedChart = ChartsAndGraphs.AddressedSecurityIssues3DBarChart(addressedIssueCounts.Keys.ToArray(), addressedIssueCounts.Values.ToArray(), addressedTitle, computersLabel, null, false, true, new ChartSettings(reportStyle.GetAlphaValue()), extraSettings);
                            // The chart is scaled to one third of its bitmap size in both
                            // directions and centered.
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(addressedChart, addressedChart.Width / 3, addressedChart.Height / 3, HorizontalAlignmentType.Center));
                            addressedChart.Dispose();
                            OfficeWordAPIUtil.AddSectionTextIfNotNullEmpty(doc, addressedText);
                        }
                        else
                        {
                            AddEmptyParaNew(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S150", "No Changes Detected."), HorizontalAlignmentType.Left, false, true, false);
                            OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, addressedText);
                        }
                    }
                }

                // The Report Card section holds the high versus low risk chart and the table of
                // the ten lowest-scoring computers, under its own Heading 1 on a new page.
                if (ClientProgressReportHelperNA.IncludeSection(template, "Report Card"))
                {
                    string reportCardTitle = "";
                    string reportCardText = "";
                    // The default text describes the letter grades and the gray N/A boxes that
                    // GetColorFromGrade produces for grades other than A, B, C and F.
                    ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref reportCardTitle, ref reportCardText, "Report Card", IL8NHelper._getstring(category, "S7", "Report Card"), IL8NHelper._getstring(category, "S8", "Devices discovered on the network are assigned an overall score, as well as a specific score for each of the assessment categories detailed below. The scores are represented as color-coded letter grades ('A' through 'F'). Where there is not enough information to determine a grade, a gray box with \"N/A\" is displayed. The rubric at the end of this report lists the criteria used to determine the grade for each category. * Note that because the overall grade is a composite of available grades, it may be skewed in cases where all security data could not be gathered."));
                    AddH1(doc, reportCardTitle);
                    AddTwoEmptyParaNew(doc);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, reportCardText);

                    if (ClientProgressReportHelperNA.IncludeSection(template, "High vs. Low Risk Computers"))
                    {
                        string riskTitle = "";
                        string riskText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref riskTitle, ref riskText, "High vs. Low Risk Computers", IL8NHelper._getstring(category, "S49", "High vs. Low Risk Computers"), "");
                        // Three parallel lists, one entry per assessment in date order: its date,
                        // the percentage of low-risk computers and the percentage of high-risk
                        // computers.
                        List<DateTime> assessmentDates = new List<DateTime>();
                        List<decimal> lowRiskPercentages = new List<decimal>();
                        List<decimal> highRiskPercentages = new List<decimal>();
                        foreach (ClientProgressAssessment assessment in clientProgressAssessmentsFilteredSorted)
                        {
                            List<ClientProgressDomainComputer> lowRiskComputers = new List<ClientProgressDomainComputer>();
                            List<ClientProgressDomainComputer> highRiskComputers = new List<ClientProgressDomainComputer>();
                            foreach (ClientProgressDomainComputer computer in assessment.DomainComputersList)
                            {
                                // Here any overall grade other than "A" or "B" counts as high
                                // risk, including "-" and empty grades. This differs from the
                                // executive summary counts, which ignore grades outside A, B, C
                                // and F.
                                if (computer.ClientProgressComputer.GradeOverall.Equals("A") || computer.ClientProgressComputer.GradeOverall.Equals("B"))
                                {
                                    lowRiskComputers.Add(computer);
                                }
                                else
                                {
                                    highRiskComputers.Add(computer);
                                }
                            }
                            assessmentDates.Add(assessment.AssessmentDateCreated);
                            // Decimal arithmetic keeps the fraction. For example, 10 computers
                            // with 3 A, 2 B, 1 C, 1 F and 3 ungraded give 100 × 5 / 10 = 50
                            // percent low risk and 50 percent high risk. An assessment with no
                            // computers gets 0 for both instead of dividing by zero.
                            decimal lowRiskPercentage = assessment.DomainComputersList.Count == 0 ? 0m : 100m * lowRiskComputers.Count / assessment.DomainComputersList.Count;
                            decimal highRiskPercentage = assessment.DomainComputersList.Count == 0 ? 0m : 100m * highRiskComputers.Count / assessment.DomainComputersList.Count;
                            lowRiskPercentages.Add(lowRiskPercentage);
                            highRiskPercentages.Add(highRiskPercentage);
                        }
                        List<string> seriesNames = new List<string>();
                        seriesNames.Add("% " + IL8NHelper._getstring(category, "S50", "Low Risk - A or B"));
                        seriesNames.Add("% " + IL8NHelper._getstring(category, "S51", "High Risk - C or worse"));
                        AddTwoEmptyParaNew(doc);
                        ExtraChartSettingsReportModernization extraSettings = new ExtraChartSettingsReportModernization(true, false, false, -1);
                        // Dates, low-risk percentages and high-risk percentages are passed as
                        // parallel arrays, together with the two series names and the date format
                        // for the axis.
                        Bitmap riskChart = ChartsAndGraphs.HighVsLowRisk3DClusteredGraph(assessmentDates.ToArray(), lowRiskPercentages.ToArray(), highRiskPercentages.ToArray(), riskTitle, "", seriesNames, false, true, new ChartSettings(reportStyle.GetAlphaValue()), dateFormat, extraSettings);
                        // Placed 640 wide and one third of the bitmap height tall, left-aligned.
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(riskChart, 640, riskChart.Height / 3, HorizontalAlignmentType.Left));
                        riskChart.Dispose();
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, riskText);
                    }

                    // Lists the ten current computers with the lowest average category grade, in a
                    // full report card grade table.
                    if (ClientProgressReportHelperNA.IncludeSection(template, "Top 10 High Risk Computers"))
                    {
                        string topTitle = "";
                        string topText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref topTitle, ref topText, "Top 10 High Risk Computers", IL8NHelper._getstring(category, "S9", "Top 10 High Risk Computers"), "");
                        AddTwoEmptyParaNew(doc);
                        AddH2(doc, topTitle);
                        AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, topText);
                        // Only the current assessment is ranked; earlier assessments play no part
                        // in this table.
                        List<ClientProgressDomainComputer> sortedComputers = new List<ClientProgressDomainComputer>();
                        sortedComputers.AddRange(current.DomainComputersList);
                        // Ascending order puts the lowest averages first. A computer with no
                        // recognized category grade averages 0 and therefore sorts before every
                        // graded computer. OrderBy is stable, so ties keep their order from
                        // DomainComputersList.
                        sortedComputers = sortedComputers.OrderBy(o => GetGradeNumericalAverage(o)).ToList();
                        // Capped at ten, or at the number of computers when there are fewer. With
                        // 7 computers, all 7 are listed.
                        int topCount = 10;
                        if (sortedComputers.Count < 10)
                        {
                            topCount = sortedComputers.Count;
                        }
                        List<ClientProgressDomainComputer> topComputers = sortedComputers.Take(topCount).ToList();
                        doc.Body.Add(GetReportCardGradesTableForComputers(topComputers));
                    }
                }

                // Changes and Trends groups the growth chart and the anti-virus, backup and patch
                // coverage sections. Each subsection has its own template setting.
                if (ClientProgressReportHelperNA.IncludeSection(template, "Changes and Trends"))
                {
                    string changesTitle = "";
                    string changesText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref changesTitle, ref changesText, "Changes and Trends", IL8NHelper._getstring(category, "S10", "Changes and Trends"), "");
                    AddTwoEmptyParaNew(doc);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, changesText);

                    // Plots two lines, one point per assessment date: active computers and enabled
                    // users summed over every domain in that assessment's scan data.
                    if (ClientProgressReportHelperNA.IncludeSection(template, "User and Computer Growth"))
                    {
                        string growthTitle = "";
                        string growthText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref growthTitle, ref growthText, "User and Computer Growth", IL8NHelper._getstring(category, "S52", "User and Computer Growth"), "");
                        SortedDictionary<string, SortedDictionary<DateTime, int>> growthSeries = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
                        SortedDictionary<DateTime, int> computerCounts = new SortedDictionary<DateTime, int>();
                        SortedDictionary<DateTime, int> userCounts = new SortedDictionary<DateTime, int>();
                        // Dates are dictionary keys here and Add is used without a guard, so each
                        // assessment must have a distinct AssessmentDateCreated. A repeated date
                        // makes Add throw, which the outer handler catches and which ends the
                        // report.
                        foreach (ClientProgressAssessment assessment in clientProgressAssessmentsFilteredSorted)
                        {
                            List<Computer> activeComputers = assessment.CurrentNetworkScanData.GetActiveComputers(0);
                            List<User> activeUsers = new List<User>();
                            // Users are gathered per domain. GetSortedUsersForDomain splits each
                            // domain's users into enabled and disabled lists through ref, and only
                            // the enabled list is added to the total.
                            foreach (SqlDomain domain in assessment.CurrentNetworkScanData.GetDomains())
                            {
                                List<User> enabledUsers = new List<User>();
                                List<User> disabledUsers = new List<User>();
                                assessment.CurrentNetworkScanData.GetSortedUsersForDomain(domain.id, ref enabledUsers, ref disabledUsers, assessment.CurrentNetworkScanData.runDate, false);
                                activeUsers.AddRange(enabledUsers);
                            }
                            userCounts.Add(assessment.AssessmentDateCreated, activeUsers.Count);
                            computerCounts.Add(assessment.AssessmentDateCreated, activeComputers.Count);
                        }
                        growthSeries.Add(IL8NHelper._getstring(category, "S53", "Total Active Computers"), computerCounts);
                        growthSeries.Add(IL8NHelper._getstring(category, "S54", "Total Active Users"), userCounts);
                        AddTwoEmptyParaNew(doc);
                        // Uses the same chartInterval as the grade trend charts, so all the
                        // time-based charts cover the same range.
                        Bitmap growthChart = ChartsAndGraphs.UserAndComputerGrowthLineChart2D(growthSeries, growthTitle, new ChartSettings(reportStyle.GetAlphaValue()), chartInterval);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(growthChart, 640, growthChart.Height / 3, HorizontalAlignmentType.Center));
                        growthChart.Dispose();
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, growthText);
                    }

                    // This introduction and the coverage chart below are separate template
                    // entries, so either can appear without the other.
                    if (ClientProgressReportHelperNA.IncludeSection(template, "Anti-virus & Anti-spyware"))
                    {
                        string antivirusTitle = "";
                        string antivirusText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref antivirusTitle, ref antivirusText, "Anti-virus & Anti-spyware", IL8NHelper._getstring(category, "S144", "Anti-virus & Anti-spyware"), IL8NHelper._getstring(category, "S145", "Maintaining maximum anti-virus and anti-spyware coverage is one of the best practices for ensuring a secure and available IT infrastructure. Over time, we track coverage based on which systems have anti-virus and anti-spyware to ensure maximum coverage and minimize risk through coverage gaps."));
                        AddTwoEmptyParaNew(doc);
                        AddH2(doc, antivirusTitle);
                        AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, antivirusText);
                    }

                    if (ClientProgressReportHelperNA.IncludeSection(template, "Anti-virus & Anti-spyware Coverage"))
                    {
                        string coverageTitle = "";
                        string coverageText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref coverageTitle, ref coverageText, "Anti-virus & Anti-spyware Coverage", IL8NHelper._getstring(category, "S56", "Anti-virus & Anti-spyware Coverage"), "");
                        AddEmptyPara(doc);
                        // The area chart is written into this stream, which is read back into the
                        // document paragraph inside the using block; the stream is disposed once
                        // the chart has been placed.
                        using (MemoryStream chartStream = new MemoryStream())
                        {
                            string coveredLabel = IL8NHelper._getstring(category, "S57", "Covered");
                            string notCoveredLabel = IL8NHelper._getstring(category, "S58", "Not Covered");
                            // Produces one percentage per assessment in date order. See
                            // GetAntivirusCoveragePercentages for how a computer counts as
                            // covered.
                            List<KeyValuePair<DateTime, decimal>> coveragePercentages = GetAntivirusCoveragePercentages(clientProgressAssessmentsFilteredSorted, savedServices);
                            // The chart and its spacing are added only when there is at least one
                            // point, but the section text below is added either way.
                            if (coveragePercentages.Count > 0)
                            {
                                AddTwoEmptyParaNew(doc);
                                OtherCharts.GetAreaChartImage(coverageTitle, coveragePercentages, coveredLabel, notCoveredLabel, chartStream, reportStyle);
                                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(chartStream, 640, 200, HorizontalAlignmentType.Left));
                            }
                        }
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, coverageText);
                    }

                    // Introduction for backup, written the same way as the anti-virus
                    // introduction: spacing, Heading 3, an empty paragraph, then the text.
                    if (ClientProgressReportHelperNA.IncludeSection(template, "Backup"))
                    {
                        string backupTitle = "";
                        string backupText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref backupTitle, ref backupText, "Backup", IL8NHelper._getstring(category, "S146", "Backup"), IL8NHelper._getstring(category, "S147", "In the event of an irreparable issue on any computer, the ability to recover is dependent on having proper backups. Some systems should be backed up regularly due to criticality. It is not always necessary to backup all systems but ensuring maximum coverage of local backup agents is one way to mitigate recovery risks."));
                        AddTwoEmptyParaNew(doc);
                        AddH2(doc, backupTitle);
                        AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, backupText);
                    }

                    // Backup coverage comes from the scan data's backup issue checks, not from the
                    // grades, and uses its own list of included computers as the denominator.
                    if (ClientProgressReportHelperNA.IncludeSection(template, "Backup Coverage"))
                    {
                        string coverageTitle = "";
                        string coverageText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref coverageTitle, ref coverageText, "Backup Coverage", IL8NHelper._getstring(category, "S59", "Backup Coverage"), "");
                        AddEmptyPara(doc);
                        using (MemoryStream chartStream = new MemoryStream())
                        {
                            string coveredLabel = IL8NHelper._getstring(category, "S57", "Covered");
                            string notCoveredLabel = IL8NHelper._getstring(category, "S58", "Not Covered");
                            // savedServices is passed through to the backup checks, which use it
                            // when deciding whether backup is installed or enabled.
                            List<KeyValuePair<DateTime, decimal>> coveragePercentages = GetBackupCoveragePercentages(clientProgressAssessmentsFilteredSorted, savedServices);
                            if (coveragePercentages.Count > 0)
                            {
                                AddTwoEmptyParaNew(doc);
                                OtherCharts.GetAreaChartImage(coverageTitle, coveragePercentages, coveredLabel, notCoveredLabel, chartStream, reportStyle);
                                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(chartStream, 640, 200, HorizontalAlignmentType.Left));
                            }
                        }
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, coverageText);
                    }

                    // Introduction for patching, written the same way as the other introductions
                    // in this block.
                    if (ClientProgressReportHelperNA.IncludeSection(template, "Security Patch & Service Packs"))
                    {
                        string patchTitle = "";
                        string patchText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref patchTitle, ref patchText, "Security Patch & Service Packs", IL8NHelper._getstring(category, "S148", "Security Patch & Service Packs"), IL8NHelper._getstring(category, "S149", "Proper patch management is a critical component of ensuring the security and availability of your servers and workstations. The chart below tracks the percentage of systems that have had all critical security patches and service packs installed."));
                        AddTwoEmptyParaNew(doc);
                        AddH2(doc, patchTitle);
                        AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, patchText);
                    }

                    // Patch coverage uses the missing critical patches grade of each computer. See
                    // GetPatchCoveragePercentages for the exact rule.
                    if (ClientProgressReportHelperNA.IncludeSection(template, "Security Patch & Service Pack Coverage"))
                    {
                        string coverageTitle = "";
                        string coverageText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref coverageTitle, ref coverageText, "Security Patch & Service Pack Coverage", IL8NHelper._getstring(category, "S61", "Security Patch & Service Pack Coverage"), "");
                        AddEmptyPara(doc);
                        using (MemoryStream chartStream = new MemoryStream())
                        {
                            string coveredLabel = IL8NHelper._getstring(category, "S57", "Covered");
                            string notCoveredLabel = IL8NHelper._getstring(category, "S58", "Not Covered");
                            List<KeyValuePair<DateTime, decimal>> coveragePercentages = GetPatchCoveragePercentages(clientProgressAssessmentsFilteredSorted, savedServices);
                            if (coveragePercentages.Count > 0)
                            {
                                AddTwoEmptyParaNew(doc);
                                OtherCharts.GetAreaChartImage(coverageTitle, coveragePercentages, coveredLabel, notCoveredLabel, chartStream, reportStyle);
                                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(chartStream, 640, 200, HorizontalAlignmentType.Left));
                            }
                        }
                        // This text ends the Changes and Trends block, so it is added without the
                        // trailing newline that the other sections append.
                        OfficeWordAPIUtil.AddSectionTextIfNotNullEmpty(doc, coverageText);
                    }
                }

                // Technical Findings groups the score card improvement table, the added and
                // removed computers, and the application changes, under its own Heading 1 on a new
                // page.
                if (ClientProgressReportHelperNA.IncludeSection(template, "Technical Findings"))
                {
                    string findingsTitle = "";
                    string findingsText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref findingsTitle, ref findingsText, "Technical Findings", IL8NHelper._getstring(category, "S12", "Technical Findings"), "");
                    AddH1(doc, findingsTitle);
                    AddTwoEmptyParaNew(doc);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, findingsText);

                    // Lists computers whose overall grade improved, with their previous and
                    // current grades and the categories that improved.
                    if (ClientProgressReportHelperNA.IncludeSection(template, "Score Card Improvement Detail"))
                    {
                        string improvementTitle = "";
                        string improvementText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref improvementTitle, ref improvementText, "Score Card Improvement Detail", IL8NHelper._getstring(category, "S13", "Score Card Improvement Detail"), "");
                        // The table is built before anything is written so the section can be left
                        // out when it is empty.
                        Table improvementTable = GetScoreCardImprovementDetailTableReportModernization(doc, clientProgressAssessmentsFilteredSorted);
                        // The heading, text and table appear only when the table holds more than
                        // one entry. Otherwise the whole subsection, heading included, is left
                        // out.
                        if (improvementTable.Content.Count > 1)
                        {
                            AddTwoEmptyParaNew(doc);
                            AddH2(doc, improvementTitle);
                            AddEmptyPara(doc);
                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, improvementText);
                            doc.Body.Add(improvementTable);
                            AddEmptyPara(doc);
                        }
                    }

                    // Lists the computers that appear in only one of the last two assessments,
                    // grouped by domain role and operating system.
                    if (ClientProgressReportHelperNA.IncludeSection(template, "Added and Removed Computers"))
                    {
                        string addedRemovedTitle = "";
                        string addedRemovedText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref addedRemovedTitle, ref addedRemovedText, "Added and Removed Computers", IL8NHelper._getstring(category, "S28", "Added and Removed Computers"), "");
                        AddTwoEmptyParaNew(doc);
                        AddH2(doc, addedRemovedTitle);
                        AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, addedRemovedText);
                        // Both dictionaries are keyed by a (domain role, OS) pair and hold
                        // "DOMAIN\name" strings. They start empty and are filled in place by the
                        // call below.
                        Dictionary<KeyValuePair<string, string>, List<string>> addedComputers = new Dictionary<KeyValuePair<string, string>, List<string>>();
                        Dictionary<KeyValuePair<string, string>, List<string>> removedComputers = new Dictionary<KeyValuePair<string, string>, List<string>>();
                        PopulateAddedRemovedTypeOsKvpComputerNamesDict(doc, clientProgressAssessmentsFilteredSorted, ref addedComputers, ref removedComputers);
                        // Counts are totals of computer names across all groups, not numbers of
                        // groups.
                        int addedCount = GetAddedOrRemovedComputersCount(addedComputers);
                        int removedCount = GetAddedOrRemovedComputersCount(removedComputers);
                        AddPara(doc, addedCount.ToString() + IL8NHelper._getstring(category, "S76", " computers were added since the last assessment."));
                        AddEmptyPara(doc);
                        // The table is shown only when there is at least one added computer; the
                        // count sentence above is written even when it is zero.
                        if (addedCount > 0)
                        {
                            doc.Body.Add(GetAddedOrRemovedComputersTableReportModernization(doc, addedComputers));
                            AddEmptyPara(doc);
                        }
                        AddPara(doc, removedCount.ToString() + IL8NHelper._getstring(category, "S77", " computers were removed since the last assessment."));
                        AddEmptyPara(doc);
                        if (removedCount > 0)
                        {
                            doc.Body.Add(GetAddedOrRemovedComputersTableReportModernization(doc, removedComputers));
                            AddEmptyPara(doc);
                        }
                    }

                    // The three application subsections share one data pass, which compares
                    // installed major applications on computers present in both of the last two
                    // assessments.
                    if (ClientProgressReportHelperNA.IncludeSection(template, "Application Changes"))
                    {
                        string appChangesTitle = "";
                        string appChangesText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref appChangesTitle, ref appChangesText, "Application Changes", IL8NHelper._getstring(category, "S29", "Application Changes"), "");
                        bool includeTopApps = ClientProgressReportHelperNA.IncludeSection(template, "Top 5 Applications Changes (# Computers Affected)");
                        bool includeBreakdown = ClientProgressReportHelperNA.IncludeSection(template, "Application Changes Breakdown");
                        bool includeTable = ClientProgressReportHelperNA.IncludeSection(template, "Application Changes Table");
                        // The comparison runs only when at least one of the three subsections is
                        // included.
                        if (includeTopApps | includeBreakdown | includeTable)
                        {
                            bool hasChanges = false;
                            List<string> topApplicationNames = new List<string>();
                            Dictionary<string, int> topApplicationCounts = new Dictionary<string, int>();
                            List<string> topApplicationLabels = new List<string>();
                            List<ApplicationData> appDataList = new List<ApplicationData>();
                            decimal totalComparedComputers = 0m;
                            // After this call, appDataList holds one entry per application name
                            // that changed, sorted by name, and totalComparedComputers is the
                            // number of computers present in both assessments.
                            PopulateApplicationChangesAppDataListAndTotalComparedComputers(doc, clientProgressAssessmentsFilteredSorted, ref appDataList, ref totalComparedComputers);
                            // These counts are numbers of applications, not computers. Because the
                            // list is merged by name, an application installed on five computers
                            // adds one to installedCount.
                            int installedCount = 0;
                            foreach (ApplicationData appData in appDataList)
                            {
                                if (appData.InstalledComputers.Count > 0)
                                {
                                    installedCount++;
                                    hasChanges = true;
                                }
                            }
                            int updatedCount = 0;
                            foreach (ApplicationData appData in appDataList)
                            {
                                if (appData.UpdatedComputers.Count > 0)
                                {
                                    updatedCount++;
                                    hasChanges = true;
                                }
                            }
                            int removedCount = 0;
                            foreach (ApplicationData appData in appDataList)
                            {
                                if (appData.RemovedComputers.Count > 0)
                                {
                                    removedCount++;
                                    hasChanges = true;
                                }
                            }
                            // Ranks applications by the total number of computers installed,
                            // updated or removed, then by name. For example, App X with 4 installs
                            // and 1 removal (total 5) comes before App Y with 3 updates (total 3).
                            if (appDataList != null && appDataList.Count > 0)
                            {
                                // The sorted list is used to pick the top five; the full table
                                // further on keeps its own ordering.
                                List<ApplicationData> sortedApps = appDataList.OrderByDescending(o => o.InstalledComputers.Count + o.RemovedComputers.Count + o.UpdatedComputers.Count).ThenBy(n => n.Name).ToList();
                                int topCount = 5;
                                if (appDataList.Count < 5)
                                {
                                    topCount = sortedApps.Count;
                                }
                                for (int index = 0; index < topCount; index++)
                                {
                                    ApplicationData appData = sortedApps[index];
                                    int changeCount = appData.InstalledComputers.Count + appData.RemovedComputers.Count + appData.UpdatedComputers.Count;
                                    // The chart key puts the count before the name so it stays
                                    // unique. After the merge every entry's version is
                                    // decimal.MinusOne, so GetApplicationDataNameVersionString
                                    // gives just the name, as in "5 App X", and the label reads
                                    // "App X (5)".
                                    topApplicationCounts.Add(changeCount.ToString() + " " + GetApplicationDataNameVersionString(appData), changeCount);
                                    // Labels and names are added in the same ranked order as the
                                    // dictionary keys, so each pie slice matches its label and the
                                    // table filter matches the chart.
                                    topApplicationLabels.Add(appData.Name + " (" + changeCount.ToString() + ")");
                                    topApplicationNames.Add(appData.Name);
                                }
                            }
                            // When no application was installed, updated or removed, nothing is
                            // written for Application Changes, not even the heading.
                            if (hasChanges)
                            {
                                // The Application Changes heading always starts a new page. Its
                                // text is added before the subsections, with a newline in front.
                                AddPageBreakH2(doc, appChangesTitle);
                                OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, appChangesText);
                                if (includeTopApps)
                                {
                                    string topAppsTitle = "";
                                    string topAppsText = "";
                                    ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref topAppsTitle, ref topAppsText, "Top 5 Applications Changes (# Computers Affected)", IL8NHelper._getstring(category, "S40", "Top 5 Applications Changes (# Computers Affected)"), "");
                                    AddTwoEmptyParaNew(doc);
                                    // The pie chart is drawn only when at least one application is
                                    // ranked; its text is added either way.
                                    if (appDataList != null && appDataList.Count > 0)
                                    {
                                        Bitmap pieChart = ChartsAndGraphs.PieChartBiggerApplicationChanges(topApplicationCounts, topAppsTitle, true, new ChartSettings(reportStyle.GetAlphaValue()), topApplicationLabels);
                                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(pieChart, 640, 250, HorizontalAlignmentType.Left));
                                        pieChart.Dispose();
                                    }
                                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, topAppsText);
                                }
                                // Three sentences using the application counts from above,
                                // separated by empty paragraphs.
                                if (includeBreakdown)
                                {
                                    AddEmptyPara(doc);
                                    AddPara(doc, installedCount.ToString() + IL8NHelper._getstring(category, "S30", " applications were installed since the previous assessment."));
                                    AddEmptyPara(doc);
                                    AddPara(doc, updatedCount.ToString() + IL8NHelper._getstring(category, "S31", " applications were updated since the previous assessment."));
                                    AddEmptyPara(doc);
                                    AddPara(doc, removedCount.ToString() + IL8NHelper._getstring(category, "S32", " applications were removed since the previous assessment."));
                                }
                                // The table is limited to the top five names from the pie chart.
                                // If the ranked list were empty, the filter would be an empty
                                // list, which GetApplicationChangesTableReportModernization treats
                                // as no filter.
                                if (includeTable)
                                {
                                    AddEmptyPara(doc);
                                    AddEmptyPara(doc);
                                    doc.Body.Add(GetApplicationChangesTableReportModernization(doc, appDataList, totalComparedComputers, topApplicationNames));
                                }
                            }
                        }
                    }
                }

                // The External Vulnerabilities section is written only when the current assessment
                // carries OpenVAS scan data.
                if (current.CurrentOpenVasBuilder != null)
                {
                    if (ClientProgressReportHelperNA.IncludeSection(template, "External Vulnerabilities Details"))
                    {
                        string externalTitle = "";
                        string externalText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref externalTitle, ref externalText, "External Vulnerabilities Details", IL8NHelper._getstring(category, "S41", "External Vulnerabilities Details"), IL8NHelper._getstring(category, "S42", "Security threats to your computer network are an ongoing problem that get worse (not better) over time. Hackers invent new ways to try to exploit your business daily. That's why we take a proactive approach to security and perform continuing vulnerability scans using Common Vulnerability Scoring System (CVSS) which is a recognized industry standard for assessing the severity of computer system security vulnerabilities. CVSS assigns severity scores to vulnerabilities, allowing us to prioritize responses and resources according to threat. Scores range from 0 to 10, with 10 being the most severe. Here's what we uncovered since the last report and what we've done to defeat the bad guys from destroying your business."));
                        AddH1(doc, externalTitle);
                        AddTwoEmptyParaNew(doc);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, externalText);
                        if (current.CurrentOpenVasBuilder == null)
                        {
                            AddParaItalics(doc, IL8NHelper._getstring(category, "S94", "External Vulnerabilities Scan Data not available in most recent selected assessment."));
                        }
                        else
                        {
                            if (ClientProgressReportHelperNA.IncludeSection(template, "External Vulnerabilities Summary Table"))
                            {
                                AddEmptyPara(doc);
                                // A separate WordDocument is passed to the summary table helper,
                                // and the table it returns is added to the report body.
                                WordDocument summaryDoc = new WordDocument();
                                // The builder must actually be an OpenVas7Builder. Any other type
                                // makes this cast throw InvalidCastException, which the outer
                                // handler catches, so no report is saved.
                                OpenVas7Builder openVasBuilder = (OpenVas7Builder)current.CurrentOpenVasBuilder;
                                // Builds a hosts summary table from every scan held by the
                                // builder.
                                Table summaryTable = VulnerbilityScanDetailReport2.AddSummaryHostsTableReportModernization(true, summaryDoc, openVasBuilder.GetScans().ToArray(), true);
                                doc.Body.Add(summaryTable);
                            }
                            if (ClientProgressReportHelperNA.IncludeSection(template, "External Vulnerabilities by Severity"))
                            {
                                string severityTitle = "";
                                string severityText = "";
                                ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref severityTitle, ref severityText, "External Vulnerabilities by Severity", IL8NHelper._getstring(category, "S93", "External Vulnerabilities by Severity"), "");
                                AddTwoEmptyParaNew(doc);
                                // ExtVulData takes its severity totals from the same builder, and
                                // the pie chart below shows only the severities with a nonzero
                                // total.
                                ExtVulData extVulData = new ExtVulData(current.CurrentOpenVasBuilder);
                                GetSummaryPieChart(doc, reportStyle, extVulData, severityTitle, new ChartSettings(reportStyle.GetAlphaValue()));
                                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, severityText);
                            }
                            if (ClientProgressReportHelperNA.IncludeSection(template, "Top 5 External Vulnerabilities Found"))
                            {
                                string topVulnerabilitiesTitle = "";
                                string topVulnerabilitiesText = "";
                                ClientProgressReportHelperNA.GetSectionTitleAndText(template, ref topVulnerabilitiesTitle, ref topVulnerabilitiesText, "Top 5 External Vulnerabilities Found", IL8NHelper._getstring(category, "S71", "Top 5 External Vulnerabilities Found"), "");
                                AddTwoEmptyParaNew(doc);
                                AddH2(doc, topVulnerabilitiesTitle);
                                AddEmptyPara(doc);
                                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, topVulnerabilitiesText);
                                // Lists the five vulnerability summaries found most often in the
                                // current assessment's scan.
                                doc.Body.Add(GetExtVulTop5TableCurrentAssessmentReportModernization(doc, current.CurrentOpenVasBuilder, reportStyle));
                            }
                        }
                    }
                }

                // Trailing page breaks or empty lines left by the last section are removed so the
                // document does not end on a blank page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                // Saving is the final step, so ms receives the document only when every section
                // above completed without an exception.
                doc.Save(ms);
            }
            catch (Exception ex)
            {
                // Only the message is printed; the exception goes no further, so the caller cannot
                // tell from the return whether ms was filled.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Groups the scan's issues by summary text, ranks the groups and builds a six-column table
        /// of the first five. Each row shows every IP address in the group, the distinct ports, the
        /// vulnerability and solution text, then the CVSS score, severity and count of its last
        /// issue, with the row colored by that severity.
        /// </summary>
        public static Table GetExtVulTop5TableCurrentAssessmentReportModernization(WordDocument doc, OpenVasBuilder cpaCurrentOpenVasBuilder, IReportStyle reportStyle)
        {
            // Groups by exact Summary text; issues with the same summary are kept in scan order
            // within their group.
            Dictionary<string, List<ExtVulSecurityIssue>> issuesBySummary = new Dictionary<string, List<ExtVulSecurityIssue>>();
            List<ExtVulSecurityIssue> issues = ExtVulSecurityIssue.GetExtVulSecurityIssues(cpaCurrentOpenVasBuilder);
            foreach (ExtVulSecurityIssue issue in issues)
            {
                if (issuesBySummary.ContainsKey(issue.Summary))
                {
                    issuesBySummary[issue.Summary].Add(issue);
                }
                else
                {
                    issuesBySummary.Add(issue.Summary, new List<ExtVulSecurityIssue>() { issue });
                }
            }
            List<KeyValuePair<string, List<ExtVulSecurityIssue>>> sortedIssues = new List<KeyValuePair<string, List<ExtVulSecurityIssue>>>();
            foreach (KeyValuePair<string, List<ExtVulSecurityIssue>> pair in issuesBySummary)
            {
                sortedIssues.Add(new KeyValuePair<string, List<ExtVulSecurityIssue>>(pair.Key, pair.Value));
            }
            // Groups are ordered by issue count, highest first, then by the last issue's CVSS
            // score, highest first, then by summary. For example, two groups with 3 issues each
            // are ordered by their last issues' CVSS scores, such as 9.8 before 7.5.
            sortedIssues = sortedIssues.OrderByDescending(o => o.Value.Count).ThenByDescending(n => n.Value.Last().CVSS).ThenBy(n => n.Value.Last().Summary).ToList();
            List<KeyValuePair<string, List<ExtVulSecurityIssue>>> topIssues = new List<KeyValuePair<string, List<ExtVulSecurityIssue>>>();
            // At most five rows; with fewer groups, every group is shown.
            int topCount = 5;
            if (sortedIssues.Count < 5)
            {
                topCount = sortedIssues.Count;
            }
            for (int index = 0; index < topCount; index++)
            {
                topIssues.Add(sortedIssues[index]);
            }

            // Each column width is a percentage; the six widths add up to 100 and are reused for
            // each cell in the rows.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] widths = new int[] { 18, 10, 41, 10, 11, 10 };
            Paragraph[] headers = new Paragraph[6];
            headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S88", "IP Address"), HorizontalAlignmentType.Left, true, false, false);
            headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S81", "Port"), HorizontalAlignmentType.Center, true, false, false);
            headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S82", "External Vulnerability Description"), HorizontalAlignmentType.Center, true, false, false);
            headers[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S83", "CVSS Score"), HorizontalAlignmentType.Center, true, false, false);
            headers[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S84", "Risk Factor"), HorizontalAlignmentType.Center, true, false, false);
            headers[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S85", "Count"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headers, widths, "center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

            // Each of the ranked groups becomes one table row.
            foreach (KeyValuePair<string, List<ExtVulSecurityIssue>> pair in topIssues)
            {
                Row row = new Row();
                Cell ipCell = new Cell();
                ipCell.Width = new Width(TableWidthUnit.Percent, widths[0]);
                if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    RightBorder rightBorder = new RightBorder();
                    rightBorder.Style = StandardBorderStyle.Nil;
                    rightBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                    ipCell.RightBorder = rightBorder;
                }
                // One paragraph per issue, so the same IP address appears once for each issue it
                // has in the group.
                foreach (ExtVulSecurityIssue issue in pair.Value)
                {
                    ipCell.Add(OfficeWordAPIUtil.CreateParagraph(issue.ScanIp, HorizontalAlignmentType.Left, false, false, false));
                }

                // Ports are deduplicated in first-seen order and joined with ", ". For example,
                // issues on 443, 80 and 443 give "443, 80".
                List<string> ports = new List<string>();
                foreach (ExtVulSecurityIssue issue in pair.Value)
                {
                    if (!ports.Contains(issue.NvtPortDisplay))
                    {
                        ports.Add(issue.NvtPortDisplay);
                    }
                }
                string portsText = string.Join(", ", ports);
                Paragraph portsParagraph = OfficeWordAPIUtil.CreateParagraph(portsText, HorizontalAlignmentType.Center, false, false, false);
                Cell portsCell = OfficeWordAPIUtil.CreateCell(portsParagraph, widths[1]);

                // The description cell holds two paragraphs: the vulnerability summary, which is
                // the group key, and the solution text of the group's last issue.
                Cell descriptionCell = new Cell();
                descriptionCell.Width = new Width(TableWidthUnit.Percent, widths[2]);
                Paragraph vulnerabilityParagraph = new Paragraph();
                // These two labels are fixed English strings, not localized, and are set to
                // non-bold explicitly.
                Run vulnerabilityLabel = new Run("Vulnerability: ");
                vulnerabilityLabel.Bold = Independentsoft.Office.ExtendedBoolean.False;
                Run vulnerabilityRun = new Run(pair.Key);
                vulnerabilityParagraph.Add(vulnerabilityLabel);
                vulnerabilityParagraph.Add(vulnerabilityRun);
                Paragraph solutionParagraph = new Paragraph();
                Run solutionLabel = new Run("Solution: ");
                solutionLabel.Bold = Independentsoft.Office.ExtendedBoolean.False;
                Run solutionRun = new Run(pair.Value.Last().Solution);
                solutionParagraph.Add(solutionLabel);
                solutionParagraph.Add(solutionRun);
                descriptionCell.Add(vulnerabilityParagraph);
                descriptionCell.Add(solutionParagraph);

                // CVSS score, severity and solution all come from the last issue in the group, the
                // same issue used to break ties when sorting.
                double cvss = pair.Value.Last().CVSS;
                Paragraph cvssParagraph = OfficeWordAPIUtil.CreateParagraph(cvss.ToString(), HorizontalAlignmentType.Center, false, false, false);
                Cell cvssCell = OfficeWordAPIUtil.CreateCell(cvssParagraph, widths[3]);

                string severity = pair.Value.Last().Severity;
                Paragraph severityParagraph = OfficeWordAPIUtil.CreateParagraph(severity, HorizontalAlignmentType.Center, false, false, false);
                Cell severityCell = OfficeWordAPIUtil.CreateCell(severityParagraph, widths[4]);

                Paragraph countParagraph = OfficeWordAPIUtil.CreateParagraph(pair.Value.Count.ToString(), HorizontalAlignmentType.Center, false, false, false);
                Cell countCell = OfficeWordAPIUtil.CreateCell(countParagraph, widths[5]);

                row.Add(ipCell);
                row.Add(portsCell);
                row.Add(descriptionCell);
                row.Add(cvssCell);
                row.Add(severityCell);
                row.Add(countCell);
                // The severity cell sits at position 4 of the row, the cell this helper is given
                // the severity color for. GetExtVulSeverityColor returns null for severities other
                // than High, Medium or Low.
                ReportModernUtil.AddRowToTableOverrideIndex4BackColorWhiteTextReportModernization(table, row, GetExtVulSeverityColor(severity), OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            }
            // Text size is applied once the table is complete, so it covers every row, including
            // the header.
            OfficeWordAPIUtil.TableTextSize(table);
            return table;
        }

        /// <summary>
        /// Builds one row for each action taken on each application (installed, updated, removed),
        /// with the number of computers and its share of totalComparedComputers. Rows are ordered
        /// by computer count.
        /// </summary>
        public static Table GetApplicationChangesTableReportModernization(WordDocument assessmentDoc, List<ApplicationData> currentAndPreviousAppDataList, decimal totalComparedComputers, List<string> onlyTheseApplicationNames = null)
        {
            List<string> applicationNames = new List<string>();
            // A null or empty filter list means every application is shown.
            if (onlyTheseApplicationNames != null)
            {
                applicationNames = onlyTheseApplicationNames;
            }
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Four column widths that add up to 100 percent.
            int[] widths = new int[] { 56, 11, 16, 17 };
            Paragraph[] headers = new Paragraph[4];
            headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S33", "Major Application"), HorizontalAlignmentType.Left, true, false, false);
            headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "Action"), HorizontalAlignmentType.Center, true, false, false);
            headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "# Computers"), HorizontalAlignmentType.Center, true, false, false);
            headers[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S36", "% Computers"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headers, widths, "center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

            List<ApplicationDataTableRow> tableRows = new List<ApplicationDataTableRow>();
            foreach (ApplicationData appData in currentAndPreviousAppDataList)
            {
                // Applications outside a non-empty filter are skipped, so the table matches the
                // ranked pie chart.
                if (applicationNames.Count > 0 && !applicationNames.Contains(appData.Name))
                {
                    continue;
                }
                string nameVersion = GetApplicationDataNameVersionString(appData);
                if (appData.InstalledComputers.Count > 0)
                {
                    // Percent of compared computers, rounded to a whole number. For example, 3
                    // updated computers out of 16 compared is 18.75, shown as "19%". Since the
                    // computers counted here are a subset of the compared computers, any row drawn
                    // means the total is above zero.
                    decimal installedPercent = appData.InstalledComputers.Count / totalComparedComputers * 100m;
                    string installedPercentText = installedPercent.ToString("0") + "%";
                    tableRows.Add(new ApplicationDataTableRow(nameVersion, appData.Name, appData.Version, IL8NHelper._getstring(category, "S37", "Installed"), appData.InstalledComputers.Count, installedPercentText));
                }
                if (appData.UpdatedComputers.Count > 0)
                {
                    decimal updatedPercent = appData.UpdatedComputers.Count / totalComparedComputers * 100m;
                    string updatedPercentText = updatedPercent.ToString("0") + "%";
                    tableRows.Add(new ApplicationDataTableRow(nameVersion, appData.Name, appData.Version, IL8NHelper._getstring(category, "S38", "Updated"), appData.UpdatedComputers.Count, updatedPercentText));
                }
                if (appData.RemovedComputers.Count > 0)
                {
                    decimal removedPercent = appData.RemovedComputers.Count / totalComparedComputers * 100m;
                    string removedPercentText = removedPercent.ToString("0") + "%";
                    tableRows.Add(new ApplicationDataTableRow(nameVersion, appData.Name, appData.Version, IL8NHelper._getstring(category, "S39", "Removed"), appData.RemovedComputers.Count, removedPercentText));
                }
            }
            // Rows from all applications are ordered together by computer count, highest first,
            // then by name, so one application's installed and removed rows can be apart in the
            // table.
            tableRows = tableRows.OrderByDescending(o => o.NumberComputers).ThenBy(n => n.Name).ToList();

            foreach (ApplicationDataTableRow tableRow in tableRows)
            {
                Row row = new Row();
                Paragraph nameParagraph = OfficeWordAPIUtil.CreateParagraph(tableRow.NameVersion, HorizontalAlignmentType.Left, false, false, false);
                Paragraph actionParagraph = OfficeWordAPIUtil.CreateParagraph(tableRow.Action, HorizontalAlignmentType.Center, false, false, false);
                Paragraph countParagraph = OfficeWordAPIUtil.CreateParagraph(tableRow.NumberComputers.ToString(), HorizontalAlignmentType.Center, false, false, false);
                Paragraph percentParagraph = OfficeWordAPIUtil.CreateParagraph(tableRow.PercentComputers, HorizontalAlignmentType.Center, false, false, false);
                row.Add(OfficeWordAPIUtil.CreateCell(nameParagraph, widths[0]));
                row.Add(OfficeWordAPIUtil.CreateCell(actionParagraph, widths[1]));
                row.Add(OfficeWordAPIUtil.CreateCell(countParagraph, widths[2]));
                row.Add(OfficeWordAPIUtil.CreateCell(percentParagraph, widths[3]));
                // Rows are added through the modernization helper with the same fixed arguments
                // for every row.
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
            }
            OfficeWordAPIUtil.TableTextSize(table);
            return table;
        }

        /// <summary>
        /// One row per (domain role, OS) group: role, OS, number of computers and their names,
        /// listed in the order the dictionary enumerates its groups.
        /// </summary>
        public static Table GetAddedOrRemovedComputersTableReportModernization(WordDocument assessmentDoc, Dictionary<KeyValuePair<string, string>, List<string>> typeOsKvpKeyAndComputerNamesDict)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] widths = new int[] { 20, 35, 10, 35 };
            Paragraph[] headers = new Paragraph[4];
            headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S72", "Type"), HorizontalAlignmentType.Left, true, false, false);
            headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S73", "OS"), HorizontalAlignmentType.Center, true, false, false);
            headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S74", "Count"), HorizontalAlignmentType.Center, true, false, false);
            headers[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "Computer Name"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headers, widths, "center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);
            // The outer key pair holds the role as Key and the OS as Value; the list holds
            // "DOMAIN\name" strings.
            foreach (KeyValuePair<KeyValuePair<string, string>, List<string>> entry in typeOsKvpKeyAndComputerNamesDict)
            {
                Row row = new Row();
                Paragraph typeParagraph = OfficeWordAPIUtil.CreateParagraph(entry.Key.Key, HorizontalAlignmentType.Left, false, false, false);
                Paragraph osParagraph = OfficeWordAPIUtil.CreateParagraph(entry.Key.Value, HorizontalAlignmentType.Center, false, false, false);
                Paragraph countParagraph = OfficeWordAPIUtil.CreateParagraph(entry.Value.Count.ToString(), HorizontalAlignmentType.Center, false, false, false);
                Cell typeCell = OfficeWordAPIUtil.CreateCell(typeParagraph, widths[0]);
                Cell osCell = OfficeWordAPIUtil.CreateCell(osParagraph, widths[1]);
                Cell countCell = OfficeWordAPIUtil.CreateCell(countParagraph, widths[2]);
                Cell namesCell = new Cell();
                namesCell.Width = new Width(TableWidthUnit.Percent, widths[3]);
                // One paragraph per computer name, so the name cell grows with the group size.
                foreach (string computerName in entry.Value)
                {
                    namesCell.Add(OfficeWordAPIUtil.CreateParagraph(computerName, HorizontalAlignmentType.Left, false, false, false));
                }
                row.Add(typeCell);
                row.Add(osCell);
                row.Add(countCell);
                row.Add(namesCell);
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
            }
            OfficeWordAPIUtil.TableTextSize(table);
            return table;
        }

        /// <summary>
        /// Compares the last two assessments and adds a row for each current computer whose overall
        /// grade ranks higher than its grade in the previous assessment. Each row lists the
        /// categories that improved.
        /// </summary>
        public static Table GetScoreCardImprovementDetailTableReportModernization(WordDocument assessmentDoc, List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] widths = new int[] { 37, 20, 19, 24 };
            Paragraph[] headers = new Paragraph[4];
            headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Computer"), HorizontalAlignmentType.Left, true, false, false);
            headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S15", "Previous Grade"), HorizontalAlignmentType.Center, true, false, false);
            headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Current Grade"), HorizontalAlignmentType.Center, true, false, false);
            headers[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Improved Factors"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headers, widths, "center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);
            // Relies on the same ascending date order and minimum of two entries as
            // GenerateAssessmentDocument.
            ClientProgressAssessment current = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 1];
            ClientProgressAssessment previous = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 2];
            foreach (ClientProgressDomainComputer currentComputer in current.DomainComputersList)
            {
                // Computers that cannot be matched in the previous assessment by domain and
                // computer name are skipped, so newly added computers never appear here.
                ClientProgressDomainComputer previousComputer = GetPreviousClientProgressDomainComputer(currentComputer, previous, current);
                if (currentComputer == null || previousComputer == null)
                {
                    continue;
                }
                // Uses the grade ranks in HasReportCardScoreImproved. For example, C to A
                // qualifies, B to B and A to B do not, and F to "-" does not because both rank 1.
                if (!HasReportCardScoreImproved(previousComputer.ClientProgressComputer.GradeOverall, currentComputer.ClientProgressComputer.GradeOverall))
                {
                    continue;
                }
                Row row = new Row();
                // The computer is shown as "DOMAIN\name", using the domain's ShortName.
                Paragraph nameParagraph = OfficeWordAPIUtil.CreateParagraph(currentComputer.ClientProgressDomain.ShortName + "\\" + currentComputer.ClientProgressComputer.Name, HorizontalAlignmentType.Left, false, false, false);
                Paragraph previousGradeParagraph = OfficeWordAPIUtil.CreateParagraph(previousComputer.ClientProgressComputer.GradeOverall, HorizontalAlignmentType.Center, false, false, false);
                Paragraph currentGradeParagraph = OfficeWordAPIUtil.CreateParagraph(currentComputer.ClientProgressComputer.GradeOverall, HorizontalAlignmentType.Center, false, false, false);
                Cell nameCell = OfficeWordAPIUtil.CreateCell(nameParagraph, widths[0]);
                if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    RightBorder rightBorder = new RightBorder();
                    rightBorder.Style = StandardBorderStyle.Nil;
                    rightBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                    nameCell.RightBorder = rightBorder;
                }
                Cell previousGradeCell = OfficeWordAPIUtil.CreateCell(previousGradeParagraph, widths[1]);
                Cell currentGradeCell = OfficeWordAPIUtil.CreateCell(currentGradeParagraph, widths[2]);
                Cell factorsCell = new Cell();
                factorsCell.Width = new Width(TableWidthUnit.Percent, widths[3]);
                foreach (string improvement in GetReportCardScoreImprovementsString(previousComputer, currentComputer))
                {
                    factorsCell.Add(OfficeWordAPIUtil.CreateParagraph(improvement, HorizontalAlignmentType.Left, false, false, false));
                }
                row.Add(nameCell);
                row.Add(previousGradeCell);
                row.Add(currentGradeCell);
                row.Add(factorsCell);
                // The previous and current grade cells at positions 1 and 2 are colored by their
                // own grades through GetColorFromGrade.
                ReportModernUtil.AddRowToTableOverrideIndex1And2BackColorReportModernization(table, row, GetColorFromGrade(previousComputer.ClientProgressComputer.GradeOverall), GetColorFromGrade(currentComputer.ClientProgressComputer.GradeOverall), OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            }
            OfficeWordAPIUtil.TableTextSize(table);
            return table;
        }

        /// <summary>
        /// Removes trailing page breaks or empty lines first, so the new page started by
        /// AddPageBreakParagraphStyle does not follow an existing blank one. Then adds a bookmark
        /// named from the text before the Heading 1 paragraph.
        /// </summary>
        public static void AddH1(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            AddBM(doc, text);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, text, "Heading 1");
        }

        /// <summary>
        /// Adds a bookmark and a "Heading 3" paragraph on the current page, with no cleanup of what
        /// comes before.
        /// </summary>
        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        /// <summary>
        /// Like AddH1, but uses the "Heading 3" style, for subsections that must begin a new page.
        /// </summary>
        public static void AddPageBreakH2(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            AddBM(doc, text);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true, false);
        }

        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Adds a bookmark whose id SurveyResults.GetBookmarkId derives from the heading text; each
        /// heading helper calls it just before writing the heading.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
        }

        public static void AddEmptyParaNew(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParaNew(doc);
        }

        public static void AddTwoEmptyParaNew(WordDocument doc)
        {
            OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
        }

        /// <summary>
        /// Produces the ascending date order that GenerateAssessmentDocument needs. OrderBy is
        /// stable, so assessments with the same date keep their input order.
        /// </summary>
        public static List<ClientProgressAssessment> GetSortedClientProgressAssessments(List<ClientProgressAssessment> clientProgressAssessments)
        {
            return clientProgressAssessments.OrderBy(o => o.AssessmentDateCreated).ToList();
        }

        /// <summary>
        /// Keeps, in input order, only assessments that have both network scan data and a security
        /// data set.
        /// </summary>
        public static List<ClientProgressAssessment> GetClientProgressAssessmentsWithMinCprFiles(List<ClientProgressAssessment> clientProgressAssessments)
        {
            List<ClientProgressAssessment> result = new List<ClientProgressAssessment>();
            foreach (ClientProgressAssessment assessment in clientProgressAssessments)
            {
                if (assessment.CurrentNetworkScanData != null && assessment.CurrentSecurityDataSet != null)
                {
                    result.Add(assessment);
                }
            }
            return result;
        }

        /// <summary>
        /// One percentage per assessment, in list order. A computer counts as covered when it has a
        /// non-empty antivirus grade and neither its antivirus nor antispyware grade is "F". The
        /// denominator is every computer in the assessment, including those without an antivirus
        /// grade.
        /// </summary>
        public static List<KeyValuePair<DateTime, decimal>> GetAntivirusCoveragePercentages(List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, string[] savedServices)
        {
            List<KeyValuePair<DateTime, decimal>> result = new List<KeyValuePair<DateTime, decimal>>();
            foreach (ClientProgressAssessment assessment in clientProgressAssessmentsFilteredSorted)
            {
                decimal totalComputers = assessment.DomainComputersList.Count;
                List<int> coveredComputerIds = new List<int>();
                foreach (ClientProgressDomainComputer computer in assessment.DomainComputersList)
                {
                    // A computer with an empty antivirus grade is never counted as covered but
                    // still counts in the total.
                    if (!string.IsNullOrEmpty(computer.ClientProgressComputer.GradeAntivirus))
                    {
                        if (!computer.ClientProgressComputer.GradeAntivirus.Equals("F") && !computer.ClientProgressComputer.GradeAntispyware.Equals("F"))
                        {
                            coveredComputerIds.Add(computer.ClientProgressComputer.Id);
                        }
                    }
                }
                // For example, 8 computers, 2 with no antivirus grade and 1 with an antispyware
                // grade of "F", gives 5 / 8 × 100 = 62.5. An assessment with no computers gives 0.
                decimal percentage = totalComputers == 0m ? 0m : coveredComputerIds.Count / totalComputers * 100m;
                result.Add(new KeyValuePair<DateTime, decimal>(assessment.AssessmentDateCreated, percentage));
            }
            return result;
        }

        /// <summary>
        /// One percentage per assessment, in list order, taken from the scan data's backup checks
        /// rather than from grades. The denominator is the computers whose Include check passes for
        /// the scan's run date; covered computers are those not reported by either backup check.
        /// </summary>
        public static List<KeyValuePair<DateTime, decimal>> GetBackupCoveragePercentages(List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, string[] savedServices)
        {
            List<KeyValuePair<DateTime, decimal>> result = new List<KeyValuePair<DateTime, decimal>>();
            foreach (ClientProgressAssessment assessment in clientProgressAssessmentsFilteredSorted)
            {
                // Ids of all computers matching the filter "id > 0" are handed to both backup
                // checks, which fill the two id lists below.
                List<int> computerIds = assessment.CurrentNetworkScanData.GetComputerIds("id > 0");
                List<Computer> allComputers = assessment.CurrentNetworkScanData.GetAllComputerDetails(AssessmentData.ComputerParts.Base);
                List<int> backupNotInstalledIds = new List<int>();
                List<int> backupNotEnabledIds = new List<int>();
                // These two calls fill backupNotInstalledIds and backupNotEnabledIds in place,
                // using savedServices.
                global::NetworkAssessment.Util.Issues.General.BackupNotInstalled(assessment.CurrentNetworkScanData, computerIds, savedServices, backupNotInstalledIds);
                global::NetworkAssessment.Util.Issues.General.BackupNotEnabled(assessment.CurrentNetworkScanData, computerIds, savedServices, backupNotEnabledIds);
                List<Computer> includedComputers = new List<Computer>();
                List<Computer> uncoveredComputers = new List<Computer>();
                // Only computers whose Include check passes for the scan's run date count toward
                // the total.
                foreach (Computer computer in allComputers)
                {
                    if (computer.Include(assessment.CurrentNetworkScanData.runDate))
                    {
                        includedComputers.Add(computer);
                    }
                }
                decimal totalComputers = includedComputers.Count;
                // A computer reported by both checks is still counted once, because each included
                // computer is checked a single time.
                foreach (Computer computer in includedComputers)
                {
                    if (backupNotInstalledIds.Contains(computer.Id) || backupNotEnabledIds.Contains(computer.Id))
                    {
                        uncoveredComputers.Add(computer);
                    }
                }
                decimal uncoveredCount = uncoveredComputers.Count;
                decimal coveredCount = totalComputers - uncoveredCount;
                // For example, 20 included computers, 3 without backup installed and 2 with backup
                // not enabled, one of them in both lists, leaves 4 uncovered: 16 / 20 × 100 = 80.
                // No included computers gives 0.
                decimal percentage = totalComputers == 0m ? 0m : coveredCount / totalComputers * 100m;
                result.Add(new KeyValuePair<DateTime, decimal>(assessment.AssessmentDateCreated, percentage));
            }
            return result;
        }

        /// <summary>
        /// One percentage per assessment, in list order. A computer counts as covered when its
        /// missing critical patches grade is not "F", among those with a non-empty antivirus grade.
        /// The denominator is every computer in the assessment.
        /// </summary>
        public static List<KeyValuePair<DateTime, decimal>> GetPatchCoveragePercentages(List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, string[] savedServices)
        {
            List<KeyValuePair<DateTime, decimal>> result = new List<KeyValuePair<DateTime, decimal>>();
            foreach (ClientProgressAssessment assessment in clientProgressAssessmentsFilteredSorted)
            {
                decimal totalComputers = assessment.DomainComputersList.Count;
                List<int> coveredComputerIds = new List<int>();
                foreach (ClientProgressDomainComputer computer in assessment.DomainComputersList)
                {
                    // Computers with an empty antivirus grade are left out of the covered count
                    // but still counted in the total.
                    if (!string.IsNullOrEmpty(computer.ClientProgressComputer.GradeAntivirus))
                    {
                        if (!computer.ClientProgressComputer.GradeMissingCriticalPatches.Equals("F"))
                        {
                            coveredComputerIds.Add(computer.ClientProgressComputer.Id);
                        }
                    }
                }
                decimal percentage = totalComputers == 0m ? 0m : coveredComputerIds.Count / totalComputers * 100m;
                result.Add(new KeyValuePair<DateTime, decimal>(assessment.AssessmentDateCreated, percentage));
            }
            return result;
        }

        /// <summary>
        /// Searches the previous assessment in order and returns the first computer with the same
        /// domain name and computer name, compared with case-sensitive string equality. Returns
        /// null when currentComp is null or nothing matches.
        /// </summary>
        public static ClientProgressDomainComputer GetPreviousClientProgressDomainComputer(ClientProgressDomainComputer currentComp, ClientProgressAssessment previousAssessment, ClientProgressAssessment currentAssessment)
        {
            foreach (ClientProgressDomainComputer previousComp in previousAssessment.DomainComputersList)
            {
                // Null entries in the previous list are skipped, and a null currentComp skips
                // every entry, which makes the method return null.
                if (currentComp == null || previousComp == null)
                {
                    continue;
                }
                // Both sides need a domain, a computer and a computer name before they are
                // compared; an entry missing any of these never matches.
                if (currentComp.ClientProgressDomain != null && currentComp.ClientProgressComputer != null && currentComp.ClientProgressComputer.Name != null
                    && previousComp.ClientProgressDomain != null && previousComp.ClientProgressComputer != null && previousComp.ClientProgressComputer.Name != null)
                {
                    if (currentComp.ClientProgressDomain.Name.Equals(previousComp.ClientProgressDomain.Name)
                        && currentComp.ClientProgressComputer.Name.Equals(previousComp.ClientProgressComputer.Name))
                    {
                        return previousComp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Ranks A=4, B=3, C=2, and F or "-"=1, and reports true only when the current rank is
        /// strictly higher. For example, F to B gives true, B to B false, and F to "-" false. Null,
        /// empty or unranked grades such as "D" on either side always give false.
        /// </summary>
        public static bool HasReportCardScoreImproved(string previousScore, string currentScore)
        {
            Dictionary<string, int> gradeRanks = new Dictionary<string, int>() { { "A", 4 }, { "B", 3 }, { "C", 2 }, { "F", 1 }, { "-", 1 }, { "", 1 } };
            if (!string.IsNullOrEmpty(previousScore) && !string.IsNullOrEmpty(currentScore))
            {
                if (gradeRanks.ContainsKey(currentScore) && gradeRanks.ContainsKey(previousScore))
                {
                    if (gradeRanks[currentScore] > gradeRanks[previousScore])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the ten category grades in a fixed order and returns a label for each one whose
        /// rank rose; the list is empty when none improved. The order of labels here is the order
        /// of paragraphs in the Improved Factors cell.
        /// </summary>
        public static List<string> GetReportCardScoreImprovementsString(ClientProgressDomainComputer previousComp, ClientProgressDomainComputer currentComp)
        {
            List<string> improvements = new List<string>();
            Computer previousComputer = previousComp.ClientProgressComputer;
            Computer currentComputer = currentComp.ClientProgressComputer;
            if (HasReportCardScoreImproved(previousComputer.GradeAntivirus, currentComputer.GradeAntivirus))
            {
                improvements.Add(IL8NHelper._getstring(category, "S18", "Anti-virus"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeAntispyware, currentComputer.GradeAntispyware))
            {
                improvements.Add(IL8NHelper._getstring(category, "S19", "Anti-spyware"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeLocalFirewall, currentComputer.GradeLocalFirewall))
            {
                improvements.Add(IL8NHelper._getstring(category, "S20", "Local Firewall"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeMissingCriticalPatches, currentComputer.GradeMissingCriticalPatches))
            {
                improvements.Add(IL8NHelper._getstring(category, "S21", "Missing Critical Patches"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeInsecureListeningPorts, currentComputer.GradeInsecureListeningPorts))
            {
                improvements.Add(IL8NHelper._getstring(category, "S22", "Insecure Listening Ports"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeFailedLogins, currentComputer.GradeFailedLogins))
            {
                improvements.Add(IL8NHelper._getstring(category, "S23", "Failed Logins"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeNetworkVulnerabilities, currentComputer.GradeNetworkVulnerabilities))
            {
                improvements.Add(IL8NHelper._getstring(category, "S24", "Network Vulnerabilities"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeScreenLockTimeout, currentComputer.GradeScreenLockTimeout))
            {
                improvements.Add(IL8NHelper._getstring(category, "S25", "Screen Lock with Timeout"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeSystemAging, currentComputer.GradeSystemAging))
            {
                improvements.Add(IL8NHelper._getstring(category, "S26", "System Aging"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeSupportOs, currentComputer.GradeSupportOs))
            {
                improvements.Add(IL8NHelper._getstring(category, "S27", "Supported OS"));
            }
            return improvements;
        }

        /// <summary>
        /// Same ten checks as GetReportCardScoreImprovementsString, but worded as actions. These
        /// labels become the bar names in the Addressed Security Issues chart, so each must stay
        /// distinct to keep its own bar.
        /// </summary>
        public static List<string> GetReportCardScoreImprovementsStringForAddressedSecurityIssues(ClientProgressDomainComputer previousComp, ClientProgressDomainComputer currentComp)
        {
            List<string> improvements = new List<string>();
            Computer previousComputer = previousComp.ClientProgressComputer;
            Computer currentComputer = currentComp.ClientProgressComputer;
            if (HasReportCardScoreImproved(previousComputer.GradeAntivirus, currentComputer.GradeAntivirus))
            {
                improvements.Add(IL8NHelper._getstring(category, "S98", "Added Anti-virus"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeAntispyware, currentComputer.GradeAntispyware))
            {
                improvements.Add(IL8NHelper._getstring(category, "S99", "Added Anti-spyware"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeLocalFirewall, currentComputer.GradeLocalFirewall))
            {
                improvements.Add(IL8NHelper._getstring(category, "S100", "Enabled Local Firewall"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeMissingCriticalPatches, currentComputer.GradeMissingCriticalPatches))
            {
                improvements.Add(IL8NHelper._getstring(category, "S101", "Installed Critical Patches"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeInsecureListeningPorts, currentComputer.GradeInsecureListeningPorts))
            {
                improvements.Add(IL8NHelper._getstring(category, "S102", "Secured Listening Ports"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeFailedLogins, currentComputer.GradeFailedLogins))
            {
                improvements.Add(IL8NHelper._getstring(category, "S103", "Addressed Failed Logins"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeNetworkVulnerabilities, currentComputer.GradeNetworkVulnerabilities))
            {
                improvements.Add(IL8NHelper._getstring(category, "S104", "Corrected Network Vulnerabilities"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeScreenLockTimeout, currentComputer.GradeScreenLockTimeout))
            {
                improvements.Add(IL8NHelper._getstring(category, "S105", "Added Screen Lock w/Timeout"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeSystemAging, currentComputer.GradeSystemAging))
            {
                improvements.Add(IL8NHelper._getstring(category, "S106", "Mitigated System Aging"));
            }
            if (HasReportCardScoreImproved(previousComputer.GradeSupportOs, currentComputer.GradeSupportOs))
            {
                improvements.Add(IL8NHelper._getstring(category, "S107", "Updated to Supported OS"));
            }
            return improvements;
        }

        /// <summary>
        /// Exact, case-sensitive letter match. Every value other than "A", "B", "C" or "F" gets
        /// gradeNAColorLightGray.
        /// </summary>
        public static Color GetColorFromGrade(string gradeString)
        {
            if (gradeString.Equals("A"))
            {
                return gradeAColorGreen;
            }
            if (gradeString.Equals("B"))
            {
                return gradeBColorLightGreen;
            }
            if (gradeString.Equals("C"))
            {
                return gradeCColorOrange;
            }
            if (gradeString.Equals("F"))
            {
                return gradeFColorRed;
            }
            return gradeNAColorLightGray;
        }

        /// <summary>
        /// Same matching as the three-argument overload: first entry with equal domain name and
        /// computer name, otherwise null. The Has... helpers below use this overload.
        /// </summary>
        public static ClientProgressDomainComputer GetPreviousClientProgressDomainComputer(ClientProgressDomainComputer currentComp, ClientProgressAssessment previousAssessment)
        {
            foreach (ClientProgressDomainComputer previousComp in previousAssessment.DomainComputersList)
            {
                if (currentComp == null || previousComp == null)
                {
                    continue;
                }
                if (currentComp.ClientProgressDomain != null && currentComp.ClientProgressComputer != null && currentComp.ClientProgressComputer.Name != null
                    && previousComp.ClientProgressDomain != null && previousComp.ClientProgressComputer != null && previousComp.ClientProgressComputer.Name != null)
                {
                    if (currentComp.ClientProgressDomain.Name.Equals(previousComp.ClientProgressDomain.Name)
                        && currentComp.ClientProgressComputer.Name.Equals(previousComp.ClientProgressComputer.Name))
                    {
                        return previousComp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when this current computer also appears in the given previous assessment.
        /// PopulateAddedRemovedTypeOsKvpComputerNamesDict treats false as an added computer.
        /// </summary>
        public static bool HasCurrentComputerInPreviousAssessment(ClientProgressDomainComputer currentComp, ClientProgressAssessment previousAssessment)
        {
            return GetPreviousClientProgressDomainComputer(currentComp, previousAssessment) != null;
        }

        /// <summary>
        /// Runs the same lookup as the method above. PopulateAddedRemovedTypeOsKvpComputerNamesDict
        /// calls it with a previous computer and the current assessment, so false means that
        /// computer was removed.
        /// </summary>
        public static bool HasPreviousComputerInCurrentAssessment(ClientProgressDomainComputer currentComp, ClientProgressAssessment previousAssessment)
        {
            return GetPreviousClientProgressDomainComputer(currentComp, previousAssessment) != null;
        }

        /// <summary>
        /// Total number of computer names across all groups. For example, groups holding 2 and 3
        /// names give 5.
        /// </summary>
        public static int GetAddedOrRemovedComputersCount(Dictionary<KeyValuePair<string, string>, List<string>> typeOsKvpKeyAndComputerNamesDict)
        {
            int count = 0;
            foreach (KeyValuePair<KeyValuePair<string, string>, List<string>> entry in typeOsKvpKeyAndComputerNamesDict)
            {
                count += entry.Value.Count;
            }
            return count;
        }

        /// <summary>
        /// Fills the two ref dictionaries, which the caller passes in empty, with the computers
        /// added and removed between the last two assessments. Each computer is grouped under its
        /// (domain role, OS) pair, with its OS taken from the scan data of the assessment it
        /// belongs to.
        /// </summary>
        public static void PopulateAddedRemovedTypeOsKvpComputerNamesDict(WordDocument doc, List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, ref Dictionary<KeyValuePair<string, string>, List<string>> addedTypeOsKvpKeyAndComputerNamesDict, ref Dictionary<KeyValuePair<string, string>, List<string>> removedTypeOsKvpKeyAndComputerNamesDict)
        {
            ClientProgressAssessment current = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 1];
            ClientProgressAssessment previous = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 2];
            List<ClientProgressDomainComputer> addedComputers = new List<ClientProgressDomainComputer>();
            List<ClientProgressDomainComputer> removedComputers = new List<ClientProgressDomainComputer>();
            // Added means present in the current assessment with no domain and name match in the
            // previous one; removed is the reverse.
            foreach (ClientProgressDomainComputer computer in current.DomainComputersList)
            {
                if (!HasCurrentComputerInPreviousAssessment(computer, previous))
                {
                    addedComputers.Add(computer);
                }
            }
            foreach (ClientProgressDomainComputer computer in previous.DomainComputersList)
            {
                if (!HasPreviousComputerInCurrentAssessment(computer, current))
                {
                    removedComputers.Add(computer);
                }
            }

            // The distinct roles and OS strings are collected separately and sorted, so the groups
            // are produced in role order and then OS order.
            List<string> addedRoles = new List<string>();
            List<string> addedOses = new List<string>();
            List<string> removedRoles = new List<string>();
            List<string> removedOses = new List<string>();
            foreach (ClientProgressDomainComputer computer in addedComputers)
            {
                if (!addedRoles.Contains(computer.ClientProgressComputer.DomainRole))
                {
                    addedRoles.Add(computer.ClientProgressComputer.DomainRole);
                }
            }
            foreach (ClientProgressDomainComputer computer in addedComputers)
            {
                // An added computer's OS comes from the current scan data; a removed computer's OS
                // comes from the previous scan data, since that is the only assessment holding it.
                string os = AssessmentData.GetBestComputerOs(current.CurrentNetworkScanData, computer.ClientProgressComputer.Id);
                if (!addedOses.Contains(os))
                {
                    addedOses.Add(os);
                }
            }
            foreach (ClientProgressDomainComputer computer in removedComputers)
            {
                if (!removedRoles.Contains(computer.ClientProgressComputer.DomainRole))
                {
                    removedRoles.Add(computer.ClientProgressComputer.DomainRole);
                }
            }
            foreach (ClientProgressDomainComputer computer in removedComputers)
            {
                string os = AssessmentData.GetBestComputerOs(previous.CurrentNetworkScanData, computer.ClientProgressComputer.Id);
                if (!removedOses.Contains(os))
                {
                    removedOses.Add(os);
                }
            }
            addedRoles.Sort();
            addedOses.Sort();
            removedRoles.Sort();
            removedOses.Sort();

            // Every sorted role is paired with every sorted OS. For example, roles {Server,
            // Workstation} and OSes {OS1, OS2} give four candidate pairs. A pair gets a dictionary
            // entry only if some computer has that exact role and OS, so the other combinations
            // never appear in the table.
            List<KeyValuePair<string, string>> addedKeys = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> removedKeys = new List<KeyValuePair<string, string>>();
            foreach (string role in addedRoles)
            {
                foreach (string os in addedOses)
                {
                    KeyValuePair<string, string> key = new KeyValuePair<string, string>(role, os);
                    if (!addedKeys.Contains(key))
                    {
                        addedKeys.Add(key);
                    }
                }
            }
            foreach (string role in removedRoles)
            {
                foreach (string os in removedOses)
                {
                    KeyValuePair<string, string> key = new KeyValuePair<string, string>(role, os);
                    if (!removedKeys.Contains(key))
                    {
                        removedKeys.Add(key);
                    }
                }
            }

            // For each pair in sorted order, the matching computers are collected in list order as
            // "DOMAIN\name". The first match creates the entry and later matches are appended to
            // it.
            foreach (KeyValuePair<string, string> key in addedKeys)
            {
                foreach (ClientProgressDomainComputer computer in addedComputers)
                {
                    // The OS is looked up again here and must produce the same string as in the
                    // collection pass above for the computer to find its group.
                    string os = AssessmentData.GetBestComputerOs(current.CurrentNetworkScanData, computer.ClientProgressComputer.Id);
                    if (computer.ClientProgressComputer.DomainRole.Equals(key.Key) && os.Equals(key.Value))
                    {
                        string computerName = computer.ClientProgressDomain.ShortName + "\\" + computer.ClientProgressComputer.Name;
                        if (!addedTypeOsKvpKeyAndComputerNamesDict.ContainsKey(key))
                        {
                            addedTypeOsKvpKeyAndComputerNamesDict.Add(key, new List<string>() { computerName });
                        }
                        else
                        {
                            addedTypeOsKvpKeyAndComputerNamesDict[key].Add(computerName);
                        }
                    }
                }
            }
            foreach (KeyValuePair<string, string> key in removedKeys)
            {
                foreach (ClientProgressDomainComputer computer in removedComputers)
                {
                    string os = AssessmentData.GetBestComputerOs(previous.CurrentNetworkScanData, computer.ClientProgressComputer.Id);
                    if (computer.ClientProgressComputer.DomainRole.Equals(key.Key) && os.Equals(key.Value))
                    {
                        string computerName = computer.ClientProgressDomain.ShortName + "\\" + computer.ClientProgressComputer.Name;
                        if (!removedTypeOsKvpKeyAndComputerNamesDict.ContainsKey(key))
                        {
                            removedTypeOsKvpKeyAndComputerNamesDict.Add(key, new List<string>() { computerName });
                        }
                        else
                        {
                            removedTypeOsKvpKeyAndComputerNamesDict[key].Add(computerName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares the major applications of the last two assessments on computers present in
        /// both. It sorts each change into installed, updated or removed, then replaces the ref
        /// list with one entry per changed application name, version set to decimal.MinusOne,
        /// sorted by name. totalComputersCompared receives the number of computers compared.
        /// </summary>
        public static void PopulateApplicationChangesAppDataListAndTotalComparedComputers(WordDocument doc, List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, ref List<ApplicationData> currentAndPreviousAppDataList, ref decimal totalComputersCompared)
        {
            ClientProgressAssessment current = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 1];
            ClientProgressAssessment previous = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 2];
            // Each scan's major applications are keyed by application; each one carries its name,
            // version and the list of computers it is on.
            Dictionary<string, ApplicationAnyOs> currentApps = current.CurrentNetworkScanData.GetMajorAppsAnyOs();
            Dictionary<string, ApplicationAnyOs> previousApps = previous.CurrentNetworkScanData.GetMajorAppsAnyOs();

            // The data is inverted to computer name → list of (application name, version) pairs,
            // once for each assessment.
            Dictionary<string, List<KeyValuePair<string, decimal>>> currentComputerApps = new Dictionary<string, List<KeyValuePair<string, decimal>>>();
            Dictionary<string, List<KeyValuePair<string, decimal>>> previousComputerApps = new Dictionary<string, List<KeyValuePair<string, decimal>>>();
            foreach (KeyValuePair<string, ApplicationAnyOs> app in currentApps)
            {
                foreach (string computerName in app.Value.computerList)
                {
                    if (currentComputerApps.ContainsKey(computerName))
                    {
                        currentComputerApps[computerName].Add(new KeyValuePair<string, decimal>(app.Value.Name, app.Value.Version));
                    }
                    else
                    {
                        currentComputerApps.Add(computerName, new List<KeyValuePair<string, decimal>>() { new KeyValuePair<string, decimal>(app.Value.Name, app.Value.Version) });
                    }
                }
            }
            foreach (KeyValuePair<string, ApplicationAnyOs> app in previousApps)
            {
                foreach (string computerName in app.Value.computerList)
                {
                    if (previousComputerApps.ContainsKey(computerName))
                    {
                        previousComputerApps[computerName].Add(new KeyValuePair<string, decimal>(app.Value.Name, app.Value.Version));
                    }
                    else
                    {
                        previousComputerApps.Add(computerName, new List<KeyValuePair<string, decimal>>() { new KeyValuePair<string, decimal>(app.Value.Name, app.Value.Version) });
                    }
                }
            }

            // Computers found in only one of the two assessments are removed from both maps.
            // Afterwards both maps hold exactly the same computer names, which the later indexing
            // into the other map depends on.
            List<string> unmatchedComputers = new List<string>();
            foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> entry in previousComputerApps)
            {
                if (!currentComputerApps.ContainsKey(entry.Key))
                {
                    unmatchedComputers.Add(entry.Key);
                }
            }
            foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> entry in currentComputerApps)
            {
                if (!previousComputerApps.ContainsKey(entry.Key))
                {
                    unmatchedComputers.Add(entry.Key);
                }
            }
            foreach (string computerName in unmatchedComputers)
            {
                currentComputerApps.Remove(computerName);
                previousComputerApps.Remove(computerName);
            }

            // The denominator for the percentages in the application table: computers with major
            // applications in both assessments.
            totalComputersCompared = currentComputerApps.Count;

            // Builds one entry for each distinct (name, version) found in either assessment,
            // current ones first, so the loops below can attach computers to the entry for a given
            // version.
            foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> entry in currentComputerApps)
            {
                foreach (KeyValuePair<string, decimal> app in entry.Value)
                {
                    ApplicationData appData = new ApplicationData(app.Key, app.Value);
                    if (!ApplicationData.HasApplicationData(currentAndPreviousAppDataList, app.Key, app.Value))
                    {
                        currentAndPreviousAppDataList.Add(appData);
                    }
                }
            }
            foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> entry in previousComputerApps)
            {
                foreach (KeyValuePair<string, decimal> app in entry.Value)
                {
                    ApplicationData appData = new ApplicationData(app.Key, app.Value);
                    if (!ApplicationData.HasApplicationData(currentAndPreviousAppDataList, app.Key, app.Value))
                    {
                        currentAndPreviousAppDataList.Add(appData);
                    }
                }
            }

            // Checks each current (name, version) on a computer against that computer's previous
            // list. An exact match means nothing changed; otherwise the new version is classified
            // as an update or an installation.
            foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> entry in currentComputerApps)
            {
                string computerName = entry.Key;
                foreach (KeyValuePair<string, decimal> app in entry.Value)
                {
                    // Indexing cannot fail here because both maps were reduced to the same
                    // computer names above.
                    if (previousComputerApps[computerName].Contains(app))
                    {
                        continue;
                    }
                    // It is an update when the computer previously had the same name with a known
                    // version (not decimal.MinusOne) lower than the current one. For example, App
                    // 1.0 to 2.0 is an update. A previous version of MinusOne, or a downgrade such
                    // as 2.0 to 1.0, is counted as an installation.
                    bool isUpdate = false;
                    foreach (KeyValuePair<string, decimal> previousApp in previousComputerApps[computerName])
                    {
                        if (previousApp.Key.Equals(app.Key) && previousApp.Value != decimal.MinusOne && app.Value > previousApp.Value)
                        {
                            isUpdate = true;
                        }
                    }
                    // Updates go on the entry for the new version. The computer is added to every
                    // entry with that name and version, while installations stop at the first
                    // matching entry.
                    if (isUpdate)
                    {
                        foreach (ApplicationData appData in currentAndPreviousAppDataList)
                        {
                            if (appData.Name.Equals(app.Key) && appData.Version.Equals(app.Value))
                            {
                                appData.UpdatedComputers.Add(computerName);
                            }
                        }
                    }
                    else
                    {
                        foreach (ApplicationData appData in currentAndPreviousAppDataList)
                        {
                            if (appData.Name.Equals(app.Key) && appData.Version.Equals(app.Value))
                            {
                                appData.InstalledComputers.Add(computerName);
                                break;
                            }
                        }
                    }
                }
            }

            // Each previous (name, version) that is not on the same computer now is recorded as
            // removed on that version's entry.
            foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> entry in previousComputerApps)
            {
                string computerName = entry.Key;
                foreach (KeyValuePair<string, decimal> app in entry.Value)
                {
                    if (currentComputerApps[computerName].Contains(app))
                    {
                        continue;
                    }
                    foreach (ApplicationData appData in currentAndPreviousAppDataList)
                    {
                        if (appData.Name.Equals(app.Key) && appData.Version.Equals(app.Value))
                        {
                            appData.RemovedComputers.Add(computerName);
                            break;
                        }
                    }
                }
            }

            // An upgraded computer is taken out of the removed lists of older versions of the same
            // application, so an upgrade shows only as an update. Tracing App 1.0 to 2.0 on PC1:
            // PC1 is added to the updated list of 2.0 and the removed list of 1.0, and this pass
            // clears it from the removed list of 1.0.
            foreach (ApplicationData updatedApp in currentAndPreviousAppDataList)
            {
                foreach (string computerName in updatedApp.UpdatedComputers)
                {
                    foreach (ApplicationData olderApp in currentAndPreviousAppDataList)
                    {
                        if (olderApp.Name.Equals(updatedApp.Name) && olderApp.Version < updatedApp.Version)
                        {
                            while (olderApp.RemovedComputers.Contains(computerName))
                            {
                                olderApp.RemovedComputers.Remove(computerName);
                            }
                        }
                    }
                }
            }

            // Distinct application names in first-seen order; each one becomes a single merged
            // entry.
            List<string> applicationNames = new List<string>();
            foreach (ApplicationData appData in currentAndPreviousAppDataList)
            {
                if (!applicationNames.Contains(appData.Name))
                {
                    applicationNames.Add(appData.Name);
                }
            }

            // Merges all versions of a name into one entry by concatenating their installed,
            // updated and removed lists. An entry is created only once some version of that name
            // has a change, so names with no changes do not appear in the result.
            List<ApplicationData> mergedAppData = new List<ApplicationData>();
            foreach (string applicationName in applicationNames)
            {
                foreach (ApplicationData appData in currentAndPreviousAppDataList)
                {
                    if (!appData.Name.Equals(applicationName))
                    {
                        continue;
                    }
                    if (ApplicationData.HasApplicationDataByNameOnly(mergedAppData, applicationName))
                    {
                        ApplicationData existing = ApplicationData.GetApplicationDataByNameOnly(mergedAppData, applicationName);
                        existing.InstalledComputers.AddRange(appData.InstalledComputers);
                        existing.UpdatedComputers.AddRange(appData.UpdatedComputers);
                        existing.RemovedComputers.AddRange(appData.RemovedComputers);
                    }
                    else
                    {
                        // decimal.MinusOne marks the merged entry as having no version, which
                        // GetApplicationDataNameVersionString then leaves out of the display name.
                        ApplicationData merged = new ApplicationData(applicationName, decimal.MinusOne);
                        merged.InstalledComputers.AddRange(appData.InstalledComputers);
                        merged.UpdatedComputers.AddRange(appData.UpdatedComputers);
                        merged.RemovedComputers.AddRange(appData.RemovedComputers);
                        if (merged.InstalledComputers.Count > 0 || merged.UpdatedComputers.Count > 0 || merged.RemovedComputers.Count > 0)
                        {
                            mergedAppData.Add(merged);
                        }
                    }
                }
            }
            // The merged list is sorted by name and replaces the caller's list through ref.
            currentAndPreviousAppDataList = mergedAppData.OrderBy(o => o.Name).ToList();
        }

        /// <summary>
        /// decimal.MinusOne means no version, so only the name is returned. Any other version is
        /// appended after the localized " VERSION: " text, giving for example "App X    VERSION:
        /// 2.5".
        /// </summary>
        public static string GetApplicationDataNameVersionString(ApplicationData appd)
        {
            string nameVersion = appd.Name;
            if (appd.Version != decimal.MinusOne)
            {
                nameVersion = appd.Name + IL8NHelper._getstring(category, "S79", "    VERSION: ") + appd.Version.ToString();
            }
            return nameVersion;
        }

        /// <summary>
        /// Adds a centered pie chart of external vulnerability counts by severity, with slices only
        /// for High, Medium, Low and False Positive totals above zero.
        /// </summary>
        public static void GetSummaryPieChart(WordDocument doc, IReportStyle _reportStyle, ExtVulData extVulData, string chartTitle, ChartSettings chartSettings)
        {
            string vulnerabilityCategory = "Vulnerability Scan Detail";
            Dictionary<string, int> severityCounts = new Dictionary<string, int>();
            List<System.Drawing.Color> severityColors = new List<System.Drawing.Color>();
            // The counts and colors are added together, so slice number i always gets color number
            // i. High and Medium use the same hex values as gradeFColorRed and gradeCColorOrange.
            if (extVulData.totalHigh > 0)
            {
                severityCounts.Add(IL8NHelper._getstring(vulnerabilityCategory, "S4", "High"), extVulData.totalHigh);
                severityColors.Add(ChartsAndGraphs.GetSystemDrawingColorFromHexAndChartSettings("FF6700", chartSettings));
            }
            if (extVulData.totalMedium > 0)
            {
                severityCounts.Add(IL8NHelper._getstring(vulnerabilityCategory, "S5", "Medium"), extVulData.totalMedium);
                severityColors.Add(ChartsAndGraphs.GetSystemDrawingColorFromHexAndChartSettings("FFC000", chartSettings));
            }
            if (extVulData.totalLow > 0)
            {
                severityCounts.Add(IL8NHelper._getstring(vulnerabilityCategory, "S6", "Low"), extVulData.totalLow);
                severityColors.Add(ChartsAndGraphs.GetSystemDrawingColorFromHexAndChartSettings("92D050", chartSettings));
            }
            if (extVulData.totalFalsePositive > 0)
            {
                severityCounts.Add(IL8NHelper._getstring(vulnerabilityCategory, "S7", "False Positive"), extVulData.totalFalsePositive);
                // False Positive uses a fixed color rather than going through the chartSettings
                // conversion used for the other slices.
                severityColors.Add(System.Drawing.Color.FromArgb(89, 89, 89));
            }
            // The chartSettings parameter is used only to convert the slice colors; the chart
            // itself gets new settings built from the style's alpha value.
            Bitmap pieChart = ChartsAndGraphs.PieChartVulnerabilityBigger(severityCounts, severityColors, chartTitle, false, new ChartSettings(_reportStyle.GetAlphaValue()));
            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(pieChart, 533, 250, HorizontalAlignmentType.Center));
            pieChart.Dispose();
        }

        /// <summary>
        /// Exact, case-sensitive match on the severity text.
        /// </summary>
        public static Color GetExtVulSeverityColor(string severityString)
        {
            if (severityString.Equals("High"))
            {
                return gradeFColorRed;
            }
            if (severityString.Equals("Medium"))
            {
                return gradeCColorOrange;
            }
            if (severityString.Equals("Low"))
            {
                return gradeExtVulLowGray;
            }
            // Severities other than High, Medium and Low get null, which goes unchanged to the row
            // coloring helper in the top five table.
            return null;
        }

        /// <summary>
        /// Averages the ten category grades on the GetGradeNumber scale, ignoring ungraded ones;
        /// the overall grade is not included. For example, A, B and F with the rest ungraded give
        /// (90 + 80 + 50) / 3 ≈ 73.33. With no usable grade the result is 0, which puts the
        /// computer first in the top ten ranking.
        /// </summary>
        public static decimal GetGradeNumericalAverage(ClientProgressDomainComputer cpdc)
        {
            Computer computer = cpdc.ClientProgressComputer;
            decimal average = 0m;
            List<decimal> gradeNumbers = new List<decimal>();
            // The same ten category grades, in the same order, used by the improvement checks and
            // by the report card table.
            decimal[] grades = new decimal[]
            {
                GetGradeNumber(computer.GradeAntivirus),
                GetGradeNumber(computer.GradeAntispyware),
                GetGradeNumber(computer.GradeLocalFirewall),
                GetGradeNumber(computer.GradeMissingCriticalPatches),
                GetGradeNumber(computer.GradeInsecureListeningPorts),
                GetGradeNumber(computer.GradeFailedLogins),
                GetGradeNumber(computer.GradeNetworkVulnerabilities),
                GetGradeNumber(computer.GradeScreenLockTimeout),
                GetGradeNumber(computer.GradeSystemAging),
                GetGradeNumber(computer.GradeSupportOs)
            };
            // GetGradeNumber returns decimal.MinusOne for missing or unknown letters, so only the
            // values 50 to 90 pass this check.
            foreach (decimal grade in grades)
            {
                if (grade > decimal.MinusOne)
                {
                    gradeNumbers.Add(grade);
                }
            }
            if (gradeNumbers.Count > 0)
            {
                average = gradeNumbers.Average();
            }
            return average;
        }

        /// <summary>
        /// Maps A=90, B=80, C=70 and F=50. Null, empty or any other text gives decimal.MinusOne,
        /// meaning no grade.
        /// </summary>
        public static decimal GetGradeNumber(string gradeLetter)
        {
            if (!string.IsNullOrEmpty(gradeLetter))
            {
                if (gradeLetter.Equals("A"))
                {
                    return 90m;
                }
                if (gradeLetter.Equals("B"))
                {
                    return 80m;
                }
                if (gradeLetter.Equals("C"))
                {
                    return 70m;
                }
                if (gradeLetter.Equals("F"))
                {
                    return 50m;
                }
            }
            // Values such as "-" or "D" also end up here and are ignored by
            // GetGradeNumericalAverage.
            return decimal.MinusOne;
        }

        /// <summary>
        /// Builds a twelve-column report card table: computer name, overall grade, then the ten
        /// category grades, one row per computer in input order. Every grade cell is colored with
        /// GetColorFromGrade.
        /// </summary>
        public static Table GetReportCardGradesTableForComputers(List<ClientProgressDomainComputer> cpdcs)
        {
            Color headerBackColor = new Color(System.Drawing.Color.FromArgb(91, 155, 213));
            Color whiteColor = new Color(System.Drawing.Color.FromArgb(255, 255, 255));
            Table table = OfficeWordAPIUtil.BasicTable();
            Paragraph[] headers = new Paragraph[12];
            headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Computer"), HorizontalAlignmentType.Left, false, false, false, "", 16);
            headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S92", "Overall Grade"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Anti-virus"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            headers[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "Anti-spyware"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            headers[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Local Firewall"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            headers[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Missing Critical Patches"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            headers[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", "Insecure Listening Ports"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            headers[7] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Failed Logins"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            headers[8] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Network Vulnerabilities"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            headers[9] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "Screen Lock with Timeout"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            headers[10] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", "System Aging"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            headers[11] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S27", "Supported OS"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            // The header row takes all twelve pctWidthShared widths and is then shaded, aligned
            // and given margins by the following calls, each of which returns the row to keep
            // using.
            Row headerRow = OfficeWordAPIUtil.CreateRowNoBorder(headers, pctWidthShared, table);
            headerRow.Header = Independentsoft.Office.ExtendedBoolean.False;
            headerRow = OfficeWordAPIUtil.SetCellShadeRow(headerRow, headerBackColor, whiteColor);
            headerRow = OfficeWordAPIUtil.CreateRowWithAligment(headerRow, "center", "");
            headerRow = OfficeWordAPIUtil.RowAddMargin(headerRow);
            // The name cell is built before the try block, so exceptions from ComputerNameCell are
            // not caught in this loop.
            foreach (ClientProgressDomainComputer cpdc in cpdcs)
            {
                Row row = new Row();
                Cell nameCell = ComputerNameCell(cpdc, table);
                nameCell = OfficeWordAPIUtil.AddBorderCell(nameCell, whiteColor);
                // An exception while building a computer's grade cells is swallowed and that
                // computer's row is left out; the remaining computers are still added.
                try
                {
                    Computer computer = cpdc.ClientProgressComputer;
                    Cell antivirusCell = CreateGradeCell(computer.GradeAntivirus, pctWidthShared[0], whiteColor);
                    Cell antispywareCell = CreateGradeCell(computer.GradeAntispyware, pctWidthShared[1], whiteColor);
                    Cell firewallCell = CreateGradeCell(computer.GradeLocalFirewall, pctWidthShared[2], whiteColor);
                    Cell patchesCell = CreateGradeCell(computer.GradeMissingCriticalPatches, pctWidthShared[3], whiteColor);
                    Cell portsCell = CreateGradeCell(computer.GradeInsecureListeningPorts, pctWidthShared[4], whiteColor);
                    Cell failedLoginsCell = CreateGradeCell(computer.GradeFailedLogins, pctWidthShared[5], whiteColor);
                    Cell vulnerabilitiesCell = CreateGradeCell(computer.GradeNetworkVulnerabilities, pctWidthShared[6], whiteColor);
                    Cell screenLockCell = CreateGradeCell(computer.GradeScreenLockTimeout, pctWidthShared[7], whiteColor);
                    Cell agingCell = CreateGradeCell(computer.GradeSystemAging, pctWidthShared[8], whiteColor);
                    Cell supportedOsCell = CreateGradeCell(computer.GradeSupportOs, pctWidthShared[9], whiteColor);
                    // The overall cell first takes its colors from OverallGradeCell, then its
                    // background is set again from GetColorFromGrade, so the grade color wins.
                    Cell overallCell = OverallGradeCell(computer.GradeOverall);
                    overallCell = OfficeWordAPIUtil.AddBorderCell(overallCell, whiteColor);
                    // Cells are added in header order: name, overall grade, then the ten
                    // categories, matching the twelve header paragraphs.
                    overallCell.Shading.BackgroundColor = GetColorFromGrade(computer.GradeOverall);
                    row.Add(nameCell);
                    row.Add(overallCell);
                    row.Add(antivirusCell);
                    row.Add(antispywareCell);
                    row.Add(firewallCell);
                    row.Add(patchesCell);
                    row.Add(portsCell);
                    row.Add(failedLoginsCell);
                    row.Add(vulnerabilitiesCell);
                    row.Add(screenLockCell);
                    row.Add(agingCell);
                    row.Add(supportedOsCell);
                    table.Add(row);
                }
                catch (Exception)
                {
                }
            }
            return table;
        }

        /// <summary>
        /// Builds a score cell for one grade, gives it a border in the given color, then sets its
        /// background with GetColorFromGrade. Any grade outside A, B, C and F gets
        /// gradeNAColorLightGray.
        /// </summary>
        private static Cell CreateGradeCell(string grade, int width, Color borderColor)
        {
            Cell cell = ConsolidatedSecurityReportCardReport.CreateScoreCell(grade, width, true);
            cell = OfficeWordAPIUtil.AddBorderCell(cell, borderColor);
            cell.Shading.BackgroundColor = GetColorFromGrade(grade);
            return cell;
        }

        /// <summary>
        /// Shows "DOMAIN\name" and, after a line break, the IPv4 addresses in parentheses when
        /// there are any. The background alternates between two fixed shades depending on how many
        /// rows the table holds when the cell is built.
        /// </summary>
        public static Cell ComputerNameCell(ClientProgressDomainComputer cpdc, Table rubricTable)
        {
            Computer computer = cpdc.ClientProgressComputer;
            Color textColor = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
            Paragraph nameParagraph = OfficeWordAPIUtil.CreateParagraph(cpdc.ClientProgressDomain.ShortName + "\\" + computer.Name, HorizontalAlignmentType.Left, false, false, false, "", 14);
            Run breakRun = new Run();
            breakRun.AddBreak(BreakType.TextWrapping);
            nameParagraph.Add(breakRun);
            // Only IPv4 addresses are kept. When none remain, the parentheses are left out and
            // just the line break follows the name.
            string ipAddresses = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses);
            if (!string.IsNullOrWhiteSpace(ipAddresses))
            {
                nameParagraph.Add(OfficeWordAPIUtil.CreateRun("(" + ipAddresses + ")", false, false, false, 14));
            }
            // The parity of the table's current entry count selects the shade. Since each row is
            // added to the table only after its name cell is built, the shade alternates from one
            // row to the next.
            int rowIndex = rubricTable.Content.Count - 1;
            Color backColor;
            if (rowIndex % 2 == 0)
            {
                backColor = new Color(System.Drawing.Color.FromArgb(189, 214, 238));
            }
            else
            {
                backColor = new Color(System.Drawing.Color.FromArgb(222, 234, 246));
            }
            // Uses the first pctWidthShared width, centered vertically, with a fixed text color.
            return OfficeWordAPIUtil.CreateCellPoints(nameParagraph, pctWidthShared[0], "center", textColor, backColor);
        }

        /// <summary>
        /// Builds the overall grade cell with larger text, taking its colors from
        /// ConsolidatedSecurityReportCardReport.CellColor for the letter and passing the second
        /// color before the first to CreateCell.
        /// </summary>
        public static Cell OverallGradeCell(string letter)
        {
            List<Color> colors = ConsolidatedSecurityReportCardReport.CellColor(letter);
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(letter, HorizontalAlignmentType.Center, true, false, false, "", 18);
            // GetReportCardGradesTableForComputers overrides this cell's background afterwards, so
            // only the other color taken from CellColor affects the table.
            return OfficeWordAPIUtil.CreateCell(paragraph, pctWidthShared[1], "center", colors[1], colors[0]);
        }
    }
}
