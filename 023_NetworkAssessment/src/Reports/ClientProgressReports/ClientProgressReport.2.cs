/*
 * Builds a client progress report as a Word document from a date-ordered list of assessments and
 * saves it into a stream the caller supplies. GenerateAssessmentDocument first sets up the
 * portrait page, styles, headers and cover page. It then writes a fixed run of top-level sections:
 * executive summary, report card, changes and trends, technical findings and external
 * vulnerabilities. ClientProgressReportHelperNA gates each section and subsection against the
 * optional template and supplies custom or default titles and texts. Most sections compare the
 * last two assessments or plot every assessment over time, then embed the charts as paragraphs.
 * Any exception is caught and its message printed, and the stream is then left unsaved.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NIST;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.ClientProgressReports;

namespace NetworkAssessment.Reports.ClientProgressReports {
		public partial class ClientProgressReport {
        /// <summary>
        /// The list must hold at least two assessments, ordered oldest to newest. The last is read
        /// as the current assessment and the one before it as the previous one, and the first and
        /// last dates bound every time axis. savedServices is only passed on to the coverage
        /// helpers and the debug output. ms receives the document only if every step below
        /// succeeds. When the debug flag is set, test output for all assessments is appended after
        /// the report content.
        /// </summary>
        public static void GenerateAssessmentDocument(bool DEBUG_CPR_ASSESSMENT_OUTPUT_IN_REPORT, ReportTheme theme, IReportStyle reportStyle,
            List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted,
            string[] savedServices, MemoryStream ms, ClientProgressReportTemplate passedClientProgressReportTemplate = null) {
            // cprv carries the template and style for this call, and the section checks below read
            // the template from it rather than from the parameter.
            var cprv = new ClientProgressReportVariables();
            cprv.clientProgressReportTemplate = passedClientProgressReportTemplate;

            // The style is stored on cprv and also used directly through reportStyle below; both
            // refer to the same object, so later changes through either name are seen by both.
            cprv._reportStyle = reportStyle;

            var chartTimeIntervalLongDatePattern = reportStyle.GetDateFormatStringWithTimeNoSeconds();
            // The style's plain date format is used for the date captions under the grade
            // distribution charts and for the axis labels of the high vs. low risk chart.
            var datePatternToReplaceDate = reportStyle.DateFormat;
            var existingCurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            try {
                // Portrait layout and a header padding of 80 are set on the caller's style object
                // before headers, cover and page size are built from it, so the change stays on
                // that object after the call returns.
                reportStyle.IsLandscape = false;
                reportStyle.HeaderPadding = 80;

                // These two helper instances are built from the theme, but the calls below go
                // through the static members of the same classes.
                var officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                var chartsAndGraphs = new ChartsAndGraphs(theme);

                var wordDocument = new WordDocument();
                
                // A new section takes the shared margins and the style's portrait page size and
                // becomes the body's section, so all later content is laid out on that page
                // geometry.
                var margins = OfficeWordAPIUtil.Margins;
                var section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = reportStyle.GetPortraitPageSize();
                wordDocument.Body.Section = section;

                // Style definitions are installed on the document before any heading, paragraph or
                // table is added, and the list style is then created on the same document.
                wordDocument.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(wordDocument);

                var headerTitle = IL8NHelper._getstring(category, "S89", "Client Progress Report");
                var headerAssessmentText = IL8NHelper._getstring(category, "S90", "PROGRESS REPORTING");
                var coverPageTitle = IL8NHelper._getstring(category, "S89", "Client Progress Report");
                var coverPageAssessmentText = IL8NHelper._getstring(category, "S91", "Progress Reporting");

                // Each of the four header and cover strings goes through the template lookup,
                // which is given the section name and the IL8NHelper default as the fallback. The
                // result replaces the value assigned a few lines above.
                headerTitle = ClientProgressReportHelperNA.GetCustomOrOriginalSectionText(cprv.clientProgressReportTemplate, "Header Title", IL8NHelper._getstring(category, "S89", "Client Progress Report"));
                headerAssessmentText = ClientProgressReportHelperNA.GetCustomOrOriginalSectionText(cprv.clientProgressReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S90", "PROGRESS REPORTING"));
                coverPageTitle = ClientProgressReportHelperNA.GetCustomOrOriginalSectionText(cprv.clientProgressReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S89", "Client Progress Report"));
                coverPageAssessmentText = ClientProgressReportHelperNA.GetCustomOrOriginalSectionText(cprv.clientProgressReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S91", "Progress Reporting"));

                // The header title is set before the cover is built. ReportName is read by
                // AddCoverTable as a two-item list, with the assessment text first and the title
                // second.
                cprv._reportStyle.SetHeadersAndFooters(wordDocument, headerTitle, "");
                cprv._reportStyle.ReportName = new List<string> { coverPageAssessmentText, coverPageTitle };
                cprv._reportStyle.AddCoverTable(wordDocument);

                // The break after the cover makes the first printed section start on a fresh page.
                // Later top-level sections rely on needsPageBreakBeforeNextSection for their
                // breaks instead.
                OfficeWordAPIUtil.AddPageBreak(wordDocument);

                // Both lookups index from the end of the list. With fewer than two assessments,
                // indexing throws ArgumentOutOfRangeException. The outer catch then handles it,
                // and nothing is written to ms.
                var currentClientProgressAssessment = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 1];
                var previousClientProgressAssessment = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 2];
                
                // The time frame spans from the first assessment's date to the last, which assumes
                // the list is sorted ascending. The monthly default interval derived from it is
                // shared by the grade trend charts and the user and computer growth chart.
                var timeFrameRangeStart = clientProgressAssessmentsFilteredSorted[0].AssessmentDateCreated;
                var timeFrameRangeEnd = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 1].AssessmentDateCreated;
                var chartTimeIntervalMinutes = (timeFrameRangeEnd - timeFrameRangeStart).TotalMinutes;
                ChartsAndGraphs.ChartDateTimeInterval chartDateTimeInterval = ChartsAndGraphs.GetChartDateTimeIntervalMonthlyDefault(timeFrameRangeStart, timeFrameRangeEnd);

                // The flag stays false until a top-level section has written its heading. The
                // first section printed after the cover therefore gets no extra break, and each
                // later top-level section starts on a new page.
                bool needsPageBreakBeforeNextSection = false;


                // Score breakdown, grade distribution, grade trend, improvements and addressed
                // issues are all nested inside this block. Excluding Executive Summary therefore
                // drops all of them, even if the template includes them.
                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Executive Summary")) {
                    var paraLine1 = IL8NHelper._getstring(category, "S2",
                        "As part of our ongoing services to ensure the health of your business IT, we regularly scan the environment collecting large amounts of data. We use the data to perform network and security assessments to evaluate both overall health of the network as well as individual computers. ");
                    var paraLine2 = IL8NHelper._getstring(category, "S3",
                        "Computers are given a letter grade ('A' through 'F'). Below is the current and previous computer security score breakdown of the IT environment.");
                    // The two default paragraphs are joined by a blank line. This text is only the
                    // fallback passed to GetSectionTitleAndText when the template has no custom
                    // text.
                    var tempText = paraLine1 + Environment.NewLine + Environment.NewLine + paraLine2;

                    var executiveSummaryTitle = "";
                    var executiveSummaryText = "";
                    // The two ref strings start empty and are filled by the helper with the
                    // template's title and text for the section, or with the given defaults.
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref executiveSummaryTitle, ref executiveSummaryText, "Executive Summary", IL8NHelper._getstring(category, "S1", "Executive Summary"), tempText);
                    AddH1(wordDocument, executiveSummaryTitle);
                    AddTwoEmptyParaNew(wordDocument);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, executiveSummaryText);

                    // Set right after the executive summary heading, so Report Card or any later
                    // top-level section opens on a new page.
                    needsPageBreakBeforeNextSection = true;


                    // The three subsection flags are read once and reused, both to decide whether
                    // grades are counted and whether each subsection is written.
                    var includeSecurityScoreBreakdown = ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Security Score Breakdown");
                    var includeCurrentSecurityGradeDistribution = ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Current Security Grade Distribution");
                    var includeSecurityGradeCurrentTrendHighRisk = ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Security Grade Trend - High Risk Computers");
                    var currentReportCardScoresHistogram = new List<int>();
                    var previousReportCardScoresHistogram = new List<int>();

                    var currentReportCardScoresDict = new Dictionary<string, int>();
                    var previousReportCardScoresDict = new Dictionary<string, int>();

                    // Decimal holds the counts so the subtraction and the one-tenth threshold in
                    // the score breakdown stay in decimal arithmetic. Every value stays 0 when
                    // neither of the first two subsections is included.
                    Decimal currentA = 0;
                    Decimal currentBad = 0;
                    Decimal currentTotal = 0;
                    Decimal currentMicroAverage = 0;

                    Decimal previousA = 0;
                    Decimal previousBad = 0;

                    // Grades are counted only when the score breakdown or the current distribution
                    // needs them. The trend section does its own counting over all assessments.
                    if (includeSecurityScoreBreakdown || includeCurrentSecurityGradeDistribution) {
                        // Seeding exactly these four keys fixes which grades are counted and their
                        // order. Any GradeOverall value other than A, B, C or F fails the
                        // ContainsKey test and is skipped.
                        currentReportCardScoresDict["A"] = 0;
                        currentReportCardScoresDict["B"] = 0;
                        currentReportCardScoresDict["C"] = 0;
                        currentReportCardScoresDict["F"] = 0;

                        foreach (var currentReportCardScore in currentClientProgressAssessment.DomainComputersList) {
                            if (!currentReportCardScoresDict.ContainsKey(currentReportCardScore.ClientProgressComputer.GradeOverall))
                                continue;
                            currentReportCardScoresDict[currentReportCardScore.ClientProgressComputer.GradeOverall]++;
                        }
                        // The histogram is taken from Values and is later paired with the labels
                        // A, B, C and F. It therefore relies on the values coming back in the
                        // order the keys were seeded.
                        currentReportCardScoresHistogram = currentReportCardScoresDict.Values.ToList();

                        previousReportCardScoresDict["A"] = 0;
                        previousReportCardScoresDict["B"] = 0;
                        previousReportCardScoresDict["C"] = 0;
                        previousReportCardScoresDict["F"] = 0;
                        // The previous assessment is counted the same way, so both histograms have
                        // four entries in the same order.
                        foreach (var previousReportCardScore in previousClientProgressAssessment.DomainComputersList) {
                            if (!previousReportCardScoresDict.ContainsKey(previousReportCardScore.ClientProgressComputer.GradeOverall))
                                continue;
                            previousReportCardScoresDict[previousReportCardScore.ClientProgressComputer.GradeOverall]++;
                        }
                        previousReportCardScoresHistogram = previousReportCardScoresDict.Values.ToList();



                        // currentA holds the low-risk total (A plus B) and currentBad the
                        // high-risk total (C plus F). For example, 12 A, 8 B, 6 C and 4 F give
                        // currentA = 20 and currentBad = 10.
                        currentA = currentReportCardScoresDict["A"] + currentReportCardScoresDict["B"];
                        currentBad = currentReportCardScoresDict["C"] + currentReportCardScoresDict["F"];

                        previousA = previousReportCardScoresDict["A"] + previousReportCardScoresDict["B"];
                        previousBad = previousReportCardScoresDict["C"] + previousReportCardScoresDict["F"];

                        // The total covers only computers graded A to F, and the threshold is one
                        // tenth of it. A total of 30 gives a threshold of 3.
                        currentTotal = currentA + currentBad;
                        currentMicroAverage = currentTotal / 10;
                    }
                    // The breakdown writes at most two sentences in one paragraph: first a rise in
                    // low-risk computers, then a rise in high-risk computers. A fall or no change
                    // in either count adds no sentence.
                    if (includeSecurityScoreBreakdown) {
                        var acPara = new Paragraph();
                        var hasAcPara = false;
                        // A change larger than the threshold counts as significant. With a
                        // threshold of 3 and currentA 20: previousA 16 gives a difference of 4, so
                        // significant; previousA 18 gives a plain increase; previousA 21 gives no
                        // sentence.
                        if (currentA - previousA > currentMicroAverage) {
                            // The helper joins the segment list into one paragraph and adds a
                            // period. The second and fourth lists name the segments it formats
                            // specially, and the third list is passed empty. The counts are turned
                            // into text with "" +.
                            acPara = EvidenceOfNistComplianceReport.GetSpecialFormattingParagraphAddPeriod(
                                new List<string> {IL8NHelper._getstring(category, "S108", "There has been a "),
                                                    IL8NHelper._getstring(category, "S109", "significant increase"),
                                                    IL8NHelper._getstring(category, "S110", " in the number of "),
                                                    IL8NHelper._getstring(category, "S111", "low risk"),
                                                    IL8NHelper._getstring(category, "S112", " computers from "),
                                                    "" + previousA,
                                                    IL8NHelper._getstring(category, "S114", " to "),
                                                    "" + currentA },
                                new List<string> { IL8NHelper._getstring(category, "S111", "low risk") },
                                new List<string>(),
                                new List<string> { IL8NHelper._getstring(category, "S109", "significant increase") }
                            );
                            // hasAcPara records that a low-risk sentence exists. This decides the
                            // "also" wording and the joining space in the high-risk sentence.
                            hasAcPara = true;
                        } else if (currentA > previousA) {
                            acPara = EvidenceOfNistComplianceReport.GetSpecialFormattingParagraphAddPeriod(
                                new List<string> {IL8NHelper._getstring(category, "S117", "There has been an "),
                                                    IL8NHelper._getstring(category, "S118", "increase"),
                                                    IL8NHelper._getstring(category, "S119", " in the number of "),
                                                    IL8NHelper._getstring(category, "S120", "low risk"),
                                                    IL8NHelper._getstring(category, "S121", " computers from "),
                                                    "" + previousA,
                                                    IL8NHelper._getstring(category, "S123", " to "),
                                                    "" + currentA },
                                new List<string> { IL8NHelper._getstring(category, "S120", "low risk") },
                                new List<string>(),
                                new List<string> { IL8NHelper._getstring(category, "S118", "increase") }
                            );
                            hasAcPara = true;
                        }
                        var bcPara = new Paragraph();
                        // The high-risk count uses the same threshold. With a threshold of 3,
                        // previousBad 5 and currentBad 9 give a difference of 4 and the "increased
                        // significantly" wording; previousBad 7 gives the plain "increased"
                        // wording.
                        if (currentBad - previousBad > currentMicroAverage) {
                            var curList = new List<string> { IL8NHelper._getstring(category, "S126", "The number of "),
                                                    IL8NHelper._getstring(category, "S127", "high-risk"),
                                                    IL8NHelper._getstring(category, "S12800", " computers has "),
                                                    IL8NHelper._getstring(category, "S129", "increased significantly"),
                                                    IL8NHelper._getstring(category, "S130", " from "),
                                                    "" + previousBad,
                                                    IL8NHelper._getstring(category, "S132", " to "),
                                                    "" + currentBad };
                            // When a low-risk sentence precedes this one, the segment at index 2
                            // (" computers has ") is swapped for the "also" variant. The highlight
                            // lists refer to other segments, so they still match.
                            if (hasAcPara) {
                                curList[2] = IL8NHelper._getstring(category, "S128", " computers has also ");
                            }
                            bcPara = EvidenceOfNistComplianceReport.GetSpecialFormattingParagraphAddPeriod(
                                curList,
                                new List<string> { IL8NHelper._getstring(category, "S127", "high-risk") },
                                new List<string>(),
                                new List<string> { IL8NHelper._getstring(category, "S129", "increased significantly") }
                            );
                        } else if (currentBad > previousBad) {
                            // This is the plain-increase branch. It follows the same layout, with
                            // its own IL8NHelper keys and the same "also" swap at index 2.
                            var curList = new List<string> { IL8NHelper._getstring(category, "S135", "The number of "),
                                                    IL8NHelper._getstring(category, "S136", "high-risk"),
                                                    IL8NHelper._getstring(category, "S13700", " computers has "),
                                                    IL8NHelper._getstring(category, "S138", "increased"),
                                                    IL8NHelper._getstring(category, "S139", " from "),
                                                    "" + previousBad,
                                                    IL8NHelper._getstring(category, "S141", " to "),
                                                    "" + currentBad };
                            if (hasAcPara) {
                                curList[2] = IL8NHelper._getstring(category, "S137", " computers has also ");
                            }
                            bcPara = EvidenceOfNistComplianceReport.GetSpecialFormattingParagraphAddPeriod(
                                curList,
                                new List<string> { IL8NHelper._getstring(category, "S136", "high-risk") },
                                new List<string>(),
                                new List<string> { IL8NHelper._getstring(category, "S138", "increased") }
                            );
                        }
                        // The runs of both sentences are copied into one paragraph, with a single
                        // space run between them only when both exist. If neither sentence was
                        // built, no paragraph is added.
                        var combinedPara = new Paragraph();
                        if (acPara.Content.Count > 0) {
                            foreach (var run in acPara.Content) {
                                combinedPara.Content.Add(run);
                            }
                        }
                        if (bcPara.Content.Count > 0) {
                            if (hasAcPara) {
                                combinedPara.Content.Add(new Run(" "));
                            }
                            foreach (var run in bcPara.Content) {
                                combinedPara.Content.Add(run);
                            }
                        }

                        if (combinedPara.Content.Count > 0) {
                            wordDocument.Body.Add(combinedPara);
                        }
                    } // end security score analysis



                    // These two empty paragraphs are added whenever the executive summary is
                    // present, even if the score breakdown was excluded.
                    AddTwoEmptyParaNew(wordDocument);

                    // The current and previous grade distributions are shown as two charts side by
                    // side in a one-row table. The section text follows the table.
                    if (includeCurrentSecurityGradeDistribution) {
                        var currentScoreTitle = "";
                        var existingTextTotal = "";
                        // The section text returned here is written under the charts, not under a
                        // heading. No separate heading is added for this subsection; its title is
                        // used as the chart title.
                        ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref currentScoreTitle, ref existingTextTotal, "Current Security Grade Distribution",
                            IL8NHelper._getstring(category, "S43", "Current Security Grade Distribution"),
                            IL8NHelper._getstring(category, "S4", "Our goal is \"peak performance\" of all your computers. To objectively measure how well we are doing, we try to increase the number of computers receiving an 'A' grade over time. Certain factors, like the introduction of new systems, failed updates, or misconfigurations can cause issues and lower scores."));

                        // Only the title is resolved for the previous distribution. It is looked
                        // up under its own section name, so it can be customised separately.
                        var previousScoreTitle = ClientProgressReportHelperNA.GetCustomOrOriginalSectionTitle(cprv.clientProgressReportTemplate, "Previous Security Grade Distribution",
                            IL8NHelper._getstring(category, "S95", "Previous Security Grade Distribution"));

                        List<string> labelsABCF = new List<string> {
                                    "A",
                                    "B",
                                    "C",
                                    "F"
                                };

                        // The current chart plots the four counts of the current histogram against
                        // the labels A, B, C and F. Its caption is the current assessment's date
                        // in the style's date format.
                        var imagePie1 = currentScoreTitle;
                        AddTwoEmptyParaNew(wordDocument);
                        var imagePie1Title = imagePie1;
                        var imagePie1Data = currentReportCardScoresHistogram;
                        var imagePie1Labels = labelsABCF;
                        var imagePie1DrawLabels = true;
                        var imagePie1ChartSettings = new ChartSettings(reportStyle.GetAlphaValue());
                        var imagePie1IsPdf = false;
                        var imagePie1BackgroundGradient = true;

                        var imagePie1DateCreatedString = currentClientProgressAssessment.AssessmentDateCreated.ToString(datePatternToReplaceDate);
                        if (imagePie1DateCreatedString == null) { imagePie1DateCreatedString = ""; }

                        var imagePie1Bitmap = ChartsAndGraphs.BarChartVerticalBarChartBigger(imagePie1Title, imagePie1Data, imagePie1Labels, imagePie1DrawLabels, imagePie1ChartSettings, imagePie1IsPdf, imagePie1BackgroundGradient, imagePie1DateCreatedString);



                        // The previous chart uses the same settings with the previous histogram
                        // and the previous assessment's date.
                        var imagePie2 = previousScoreTitle;
                        var imagePie2Title = imagePie2;
                        var imagePie2Data = previousReportCardScoresHistogram;
                        var imagePie2Labels = labelsABCF;
                        var imagePie2DrawLabels = true;
                        var imagePie2ChartSettings = new ChartSettings(reportStyle.GetAlphaValue());
                        var imagePie2IsPdf = false;
                        var imagePie2BackgroundGradient = true;

                        var imagePie2DateCreatedString = previousClientProgressAssessment.AssessmentDateCreated.ToString(datePatternToReplaceDate);
                        if (imagePie2DateCreatedString == null) { imagePie2DateCreatedString = ""; }

                        var imagePie2Bitmap = ChartsAndGraphs.BarChartVerticalBarChartBigger(imagePie2Title, imagePie2Data, imagePie2Labels, imagePie2DrawLabels, imagePie2ChartSettings, imagePie2IsPdf, imagePie2BackgroundGradient, imagePie2DateCreatedString);

                        var paraAlignmentRight = OfficeWordAPIUtil.HorizontalAlignment.right;
                        var paraAlignmentLeft = OfficeWordAPIUtil.HorizontalAlignment.left;

                        // Each image is scaled to half the portrait grid width and to a third of
                        // its bitmap height. The previous chart is right-aligned and the current
                        // chart left-aligned.
                        var pBitmap = ChartsAndGraphs.GetParagraphFromImage(imagePie2Bitmap, OfficeWordAPIUtil.DocGridRestrictionDimensionsPortraitWidth / 2, imagePie2Bitmap.Height / 3, paraAlignmentRight);
                        var pBitmap2 = ChartsAndGraphs.GetParagraphFromImage(imagePie1Bitmap, OfficeWordAPIUtil.DocGridRestrictionDimensionsPortraitWidth / 2, imagePie1Bitmap.Height / 3, paraAlignmentLeft);

                        // The left 50% cell holds the current chart and the right 50% cell holds
                        // the previous chart, so the row reads current and then previous.
                        var cell1 = OfficeWordAPIUtil.CreateCell(pBitmap2, 50);
                        var cell2 = OfficeWordAPIUtil.CreateCell(pBitmap, 50);

                        var row = new Row();
                        row.Add(cell1);
                        row.Add(cell2);

                        var oneRowTable = OfficeWordAPIUtil.BasicTable();
                        oneRowTable.Add(row);

                        wordDocument.Body.Add(oneRowTable);

                        // The bitmaps are disposed only after the table that references them has
                        // been added to the body.
                        imagePie1Bitmap.Dispose();
                        imagePie2Bitmap.Dispose();

                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, existingTextTotal);
                        AddEmptyPara(wordDocument);
                    }   // end current score bar chart






                    // The trend counts grades for every assessment in the list, not just the last
                    // two, and plots them as two line charts sharing the monthly interval.
                    if (includeSecurityGradeCurrentTrendHighRisk) {
                        var securityGradeCurrentTrendHighRiskTitle = "";
                        var securityGradeCurrentTrendHighRiskText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref securityGradeCurrentTrendHighRiskTitle, ref securityGradeCurrentTrendHighRiskText, "Security Grade Trend - High Risk Computers",
                            IL8NHelper._getstring(category, "S97", "Security Grade Trend - High Risk Computers"),
                            "");

                        var lineChartCountsBadgeLabelNameData = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
                        var lineChartCountsBadgeLabelNameDataGoodGrade = new SortedDictionary<string, SortedDictionary<DateTime, int>>();

                        var totalgoodAssessments = new SortedDictionary<DateTime, int>();
                        var totalBadAssessments = new SortedDictionary<DateTime, int>();

                        var real_cGrade = new SortedDictionary<DateTime, int>();
                        var real_fGrade = new SortedDictionary<DateTime, int>();

                        // Any exception while counting one assessment is swallowed, so that
                        // assessment adds no point to any of the four series. The rest of the
                        // assessments are still processed.
                        foreach (var clientProgressAssessment in clientProgressAssessmentsFilteredSorted) {
                            try {
                                // The counts are seeded and filtered the same way as in the
                                // breakdown above, so grades outside A, B, C and F are ignored.
                                var assessmentsCounts = new Dictionary<string, int>();

                                assessmentsCounts["A"] = 0;
                                assessmentsCounts["B"] = 0;
                                assessmentsCounts["C"] = 0;
                                assessmentsCounts["F"] = 0;

                                foreach (var clientProgressDomainComputer in clientProgressAssessment.DomainComputersList) {
                                    if (!assessmentsCounts.ContainsKey(clientProgressDomainComputer.ClientProgressComputer.GradeOverall))
                                        continue;
                                    assessmentsCounts[clientProgressDomainComputer.ClientProgressComputer.GradeOverall]++;
                                }

                                // The series are keyed by assessment date. If two assessments
                                // share a date, the first one's counts are kept and later ones are
                                // skipped. totalgoodAssessments gets the A count, real_cGrade the
                                // B count, real_fGrade the C count and totalBadAssessments the F
                                // count.
                                if (!totalgoodAssessments.ContainsKey(clientProgressAssessment.AssessmentDateCreated))
                                    totalgoodAssessments.Add(clientProgressAssessment.AssessmentDateCreated, assessmentsCounts["A"]);
                                if (!real_cGrade.ContainsKey(clientProgressAssessment.AssessmentDateCreated))
                                    real_cGrade.Add(clientProgressAssessment.AssessmentDateCreated, assessmentsCounts["B"]);
                                if (!real_fGrade.ContainsKey(clientProgressAssessment.AssessmentDateCreated))
                                    real_fGrade.Add(clientProgressAssessment.AssessmentDateCreated, assessmentsCounts["C"]);
                                if (!totalBadAssessments.ContainsKey(clientProgressAssessment.AssessmentDateCreated))
                                    totalBadAssessments.Add(clientProgressAssessment.AssessmentDateCreated, assessmentsCounts["F"]);
                            } catch (Exception) {
                            }
                        }

                        // The outer keys become legend labels. The first chart plots the A and B
                        // series and the second plots the C and F series.
                        lineChartCountsBadgeLabelNameData.Add("A", totalgoodAssessments);
                        lineChartCountsBadgeLabelNameData.Add("B", real_cGrade);

                        lineChartCountsBadgeLabelNameDataGoodGrade.Add("C", real_fGrade);
                        lineChartCountsBadgeLabelNameDataGoodGrade.Add("F", totalBadAssessments);


                        // The two chart titles are resolved under their own section names, so the
                        // template can rename either chart.
                        var securityGradeCurrentTrendLowRiskTitle = ClientProgressReportHelperNA.GetCustomOrOriginalSectionTitle(cprv.clientProgressReportTemplate, "Security Grade Trend - Low Risk Computers", IL8NHelper._getstring(category, "S96", "Security Grade Trend - Low Risk Computers"));
                        var securityGradeCurrentTrendHighRiskTitle2 = ClientProgressReportHelperNA.GetCustomOrOriginalSectionTitle(cprv.clientProgressReportTemplate, "Security Grade Trend - High Risk Computers", IL8NHelper._getstring(category, "S97", "Security Grade Trend - High Risk Computers"));

                        AddTwoEmptyParaNew(wordDocument);
                        // Both line charts use the interval computed from the first and last
                        // assessment dates and the style's alpha value.
                        var imageForPdf1 = ChartsAndGraphs.GetBackupLineChartBiggerLines10xThickMMMyyXAxisInterval30Days(reportStyle, chartDateTimeInterval, lineChartCountsBadgeLabelNameData, securityGradeCurrentTrendLowRiskTitle, new ChartSettings(reportStyle.GetAlphaValue()), true, true);
                        var imageForPdf2 = ChartsAndGraphs.GetBackupLineChartBiggerLines10xThickMMMyyXAxisInterval30Days(reportStyle, chartDateTimeInterval, lineChartCountsBadgeLabelNameDataGoodGrade, securityGradeCurrentTrendHighRiskTitle2, new ChartSettings(reportStyle.GetAlphaValue()), true, true);

                        var paraAlignmentRight = OfficeWordAPIUtil.HorizontalAlignment.right;
                        var paraAlignmentLeft = OfficeWordAPIUtil.HorizontalAlignment.left;

                        // Each trend image is scaled to half the portrait width at a fixed height
                        // of 210. The low-risk chart sits left-aligned in the left cell and the
                        // high-risk chart right-aligned in the right cell.
                        var pBitmap = ChartsAndGraphs.GetParagraphFromImage(imageForPdf1, OfficeWordAPIUtil.DocGridRestrictionDimensionsPortraitWidth / 2, 210, paraAlignmentLeft);
                        var pBitmap2 = ChartsAndGraphs.GetParagraphFromImage(imageForPdf2, OfficeWordAPIUtil.DocGridRestrictionDimensionsPortraitWidth / 2, 210, paraAlignmentRight);
                        var cell1 = OfficeWordAPIUtil.CreateCell(pBitmap, 50);
                        var cell2 = OfficeWordAPIUtil.CreateCell(pBitmap2, 50);

                        var row = new Row();
                        row.Add(cell1);
                        row.Add(cell2);

                        var oneRowTable = OfficeWordAPIUtil.BasicTable();
                        oneRowTable.Add(row);

                        wordDocument.Body.Add(oneRowTable);

                        // Both images are released only after the table holding them is in the
                        // body.
                        imageForPdf1.Dispose();
                        imageForPdf2.Dispose();


                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, securityGradeCurrentTrendHighRiskText);
                    }

                    // This subsection writes only a heading and text, with no data.
                    if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Improvements over the Last Reporting Period")) {
                        var improvementsOverTheLastReportingPeriodTitle = "";
                        var improvementsOverTheLastReportingPeriodText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref improvementsOverTheLastReportingPeriodTitle, ref improvementsOverTheLastReportingPeriodText, "Improvements over the Last Reporting Period",
                            IL8NHelper._getstring(category, "S5", "Improvements over the Last Reporting Period"),
                            IL8NHelper._getstring(category, "S6", "On an ongoing basis we proactively identify potential IT issues before they can impact the performance and availability of your computer network and, consequently, your business as well. Since the last assessment, several security issues were found and remediated. Below is a summary of the addressed issues."));
                        // A page break comes first when a chart subsection above may have filled
                        // the page. Otherwise two empty paragraphs separate it from the preceding
                        // text.
                        if (!includeCurrentSecurityGradeDistribution && !includeSecurityGradeCurrentTrendHighRisk) {
                            AddTwoEmptyParaNew(wordDocument);
                        } else {
                            OfficeWordAPIUtil.AddPageBreakNew(wordDocument);
                        }
                        AddH2(wordDocument, improvementsOverTheLastReportingPeriodTitle);
                        AddEmptyPara(wordDocument);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, improvementsOverTheLastReportingPeriodText);
                    }

                    if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Addressed Security Issues")) {
                        var addressedSecurityIssuesTitle = "";
                        var addressedSecurityIssuesText = "";
                        ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref addressedSecurityIssuesTitle, ref addressedSecurityIssuesText, "Addressed Security Issues",
                            IL8NHelper._getstring(category, "S48", "Addressed Security Issues"),
                            "");

                        // changesDict counts, for each improvement string, how many current
                        // computers show that improvement against their previous record. If two
                        // computers each return the same string, its value is 2.
                        var changesDict = new Dictionary<string, double>();
                        foreach (var currentReportCardScoreAN in currentClientProgressAssessment.DomainComputersList) {
                            // Each current computer is matched to its record in the previous
                            // assessment. Computers with no previous match are skipped and add
                            // nothing to the counts.
                            ClientProgressDomainComputer previousReportCardScoreAN = GetPreviousClientProgressDomainComputer(currentReportCardScoreAN, previousClientProgressAssessment, currentClientProgressAssessment);
                            if (currentReportCardScoreAN != null && previousReportCardScoreAN != null) {
                                var currentDifferences = GetReportCardScoreImprovementsStringForAddressedSecurityIssues(previousReportCardScoreAN, currentReportCardScoreAN);
                                // Each returned string adds one to its own key, so one computer
                                // can raise several keys at once.
                                foreach (var key in currentDifferences) {
                                    if (!changesDict.ContainsKey(key))
                                        changesDict[key] = 0;
                                    changesDict[key] += 1;
                                }
                            }
                        }

                        var computerCountText = IL8NHelper._getstring(category, "S35", "# Computers");
                        var categoryLabels = new List<string> {
                            computerCountText
                        };

                        // The bar chart appears only when at least one improvement was counted.
                        // Otherwise the text "No Changes Detected." is written, followed by the
                        // section text on a new line.
                        if (changesDict.Count > 0) {
                            AddTwoEmptyParaNew(wordDocument);
                            var chartTitle = addressedSecurityIssuesTitle;
                            var chart3DData = changesDict.Keys.ToArray();
                            var chart3DValues = changesDict.Values.ToArray();
                            var chart3DChartTitle = chartTitle;
                            var chart3DCategoryLabels = categoryLabels;
                            var chart3DIsPdf = false;
                            var chart3DDrawLabels = true;
                            var chart3DChartSettings = new ChartSettings(reportStyle.GetAlphaValue());
                            // The improvement strings become the bars and their counts the bar
                            // heights, under the single category label "# Computers".
                            var imageChart3D = ChartsAndGraphs.AddressedSecurityIssues3DBarChart(chart3DData, chart3DValues, chart3DChartTitle, "", chart3DCategoryLabels, chart3DIsPdf, chart3DDrawLabels, chart3DChartSettings, null);
                            // The chart is scaled to a third of its bitmap width and height and
                            // centered.
                            wordDocument.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(imageChart3D, imageChart3D.Width / 3, imageChart3D.Height / 3, OfficeWordAPIUtil.HorizontalAlignment.center));
                            imageChart3D.Dispose();

                            OfficeWordAPIUtil.AddSectionTextIfNotNullEmpty(wordDocument, addressedSecurityIssuesText);
                        } else {
                            AddEmptyParaNew(wordDocument);
                            OfficeWordAPIUtil.AddParagraph(wordDocument, IL8NHelper._getstring(category, "S150", "No Changes Detected."), OfficeWordAPIUtil.HorizontalAlignment.left, false, true, false);
                            OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(wordDocument, addressedSecurityIssuesText);
                        }
                    }
                }   // end Executive Summary

            // The Report Card
            if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Report Card")) {
                // Report Card is a top-level section that does not depend on the executive
                // summary.
                var reportCardTitle = "";
                var reportCardText = "";
                ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref reportCardTitle, ref reportCardText, "Report Card",
                    IL8NHelper._getstring(category, "S7", "Report Card"),
                    IL8NHelper._getstring(category, "S8", "Devices discovered on the network are assigned an overall score, as well as a specific score for each of the assessment categories detailed below. The scores are represented as color-coded letter grades ('A' through 'F'). Where there is not enough information to determine a grade, a gray box with \"N/A\" is displayed. The rubric at the end of this report lists the criteria used to determine the grade for each category. * Note that because the overall grade is a composite of available grades, it may be skewed in cases where all security data could not be gathered."));
                // A break is inserted only when an earlier top-level section was printed. The flag
                // is then set so the following top-level section also starts on a new page.
                if (needsPageBreakBeforeNextSection) {
                    OfficeWordAPIUtil.AddPageBreakNew(wordDocument);
                }
                needsPageBreakBeforeNextSection = true;
                AddH1(wordDocument, reportCardTitle);
                AddTwoEmptyParaNew(wordDocument);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, reportCardText);


                // For each assessment, this subsection charts the percentage of low-risk computers
                // (A or B) against the percentage of all others.
                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "High vs. Low Risk Computers")) {
                    var reportCardHighVsLowRiskComputersTitle = "";
                    var reportCardHighVsLowRiskComputersText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref reportCardHighVsLowRiskComputersTitle, ref reportCardHighVsLowRiskComputersText, "High vs. Low Risk Computers",
                        IL8NHelper._getstring(category, "S49", "High vs. Low Risk Computers"),
                        "");

                    // a-b vs c-f computers by percent: % low risk / % high risk

                    var dates = new List<DateTime>();
                    var currentGoodGradePercentArray = new List<Decimal>();
                    var currentBadGradePercentArray = new List<Decimal>();

                    foreach (var clientProgressAssessment in clientProgressAssessmentsFilteredSorted) {

                        var dictOfGradesForAssessment = new List<ClientProgressDomainComputer>();
                        var dictOfBadGradesForAssessment = new List<ClientProgressDomainComputer>();

                        foreach (var clientProgressDomainComputer in clientProgressAssessment.DomainComputersList) {
                            // Here every grade other than A or B counts as high risk, including
                            // values outside A to F. The counting above ignores such values
                            // instead.
                            if (clientProgressDomainComputer.ClientProgressComputer.GradeOverall.Equals("A") || clientProgressDomainComputer.ClientProgressComputer.GradeOverall.Equals("B")) {
                                dictOfGradesForAssessment.Add(clientProgressDomainComputer);
                            } else {
                                dictOfBadGradesForAssessment.Add(clientProgressDomainComputer);
                            }
                        }

                        // dates
                        var date = clientProgressAssessment.AssessmentDateCreated;
                        dates.Add(date);

                        // get percents of good and bad computers
                        var goodPercent = 100 * (decimal)dictOfGradesForAssessment.Count / (decimal)clientProgressAssessment.DomainComputersList.Count;
                        var badPercent = 100 * (decimal)dictOfBadGradesForAssessment.Count / (decimal)clientProgressAssessment.DomainComputersList.Count;

                        // add to array
                        currentGoodGradePercentArray.Add(goodPercent);
                        currentBadGradePercentArray.Add(badPercent);
                    }

                    // Label legend
                    var labelsAB = new List<string> {
                                    "% " + IL8NHelper._getstring(category, "S50", "Low Risk - A or B"),
                                    "% " + IL8NHelper._getstring(category, "S51", "High Risk - C or worse")
                                };

                    // The dates and the two percentage arrays are parallel: the same index refers
                    // to the same assessment.
                    var datesFoundInFilter = dates.ToArray();
                    var currentGoodGradePercentArray1 = currentGoodGradePercentArray.ToArray();

                    var currentGoodGradePercentArray2 = currentBadGradePercentArray.ToArray();

                    var imageTitle = reportCardHighVsLowRiskComputersTitle;

                    AddTwoEmptyParaNew(wordDocument);
                    // The chart receives the dates, both percentage series, the legend labels and
                    // the style's date format for the axis labels.
                    var clusterGraphImage = ChartsAndGraphs.HighVsLowRisk3DClusteredGraph(datesFoundInFilter, currentGoodGradePercentArray1, currentGoodGradePercentArray2, imageTitle, "", labelsAB, false, true, new ChartSettings(reportStyle.GetAlphaValue()), datePatternToReplaceDate);                        
                    // The image is scaled to the full portrait width and to a third of its bitmap
                    // height.
                    wordDocument.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(clusterGraphImage, OfficeWordAPIUtil.DocGridRestrictionDimensionsPortraitWidth, clusterGraphImage.Height / 3, OfficeWordAPIUtil.HorizontalAlignment.left));
                    clusterGraphImage.Dispose();

                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, reportCardHighVsLowRiskComputersText);
                }

                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Top 10 High Risk Computers")) {
                    var top10HighRiskComputersTitle = "";
                    var top10HighRiskComputersText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref top10HighRiskComputersTitle, ref top10HighRiskComputersText, "Top 10 High Risk Computers",
                        IL8NHelper._getstring(category, "S9", "Top 10 High Risk Computers"),
                        "");

                    AddTwoEmptyParaNew(wordDocument);
                    // This subsection writes a heading and text, then a grade table of the current
                    // assessment's computers.
                    AddH2(wordDocument, top10HighRiskComputersTitle);
                    AddEmptyPara(wordDocument);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, top10HighRiskComputersText);

                    // The current computers are copied and sorted ascending by
                    // GetGradeNumericalAverage, so the lowest averages come first.
                    var domainComputerList2 = new List<ClientProgressDomainComputer>();
                    domainComputerList2.AddRange(currentClientProgressAssessment.DomainComputersList);
                    domainComputerList2 = domainComputerList2.OrderBy(o => GetGradeNumericalAverage(o)).ToList();

                    // The table takes at most ten computers, or every computer when there are
                    // fewer than ten.
                    var domainComputerListCount = 10;
                    if (domainComputerList2.Count < 10) {
                        domainComputerListCount = domainComputerList2.Count;
                    }
                    var domainComputerList2ParticularCount = domainComputerList2.Take(domainComputerListCount).ToList();
                    wordDocument.Body.Add(GetReportCardGradesTableForComputers(domainComputerList2ParticularCount));
                }
            }   // end Report Card

            // Changes and Trends follows the same page-break rule as the other top-level sections.
            if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Changes and Trends")) {
                var changesAndTrendsTitle = "";
                var changesAndTrendsText = "";
                ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref changesAndTrendsTitle, ref changesAndTrendsText, "Changes and Trends",
                    IL8NHelper._getstring(category, "S10", "Changes and Trends"),
                    "");

                if (needsPageBreakBeforeNextSection) {
                    OfficeWordAPIUtil.AddPageBreakNew(wordDocument);
                }
                needsPageBreakBeforeNextSection = true;
                AddH1(wordDocument, changesAndTrendsTitle);
                AddTwoEmptyParaNew(wordDocument);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, changesAndTrendsText);

                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "User and Computer Growth")) {
                    var userComputerGrowthTitle = "";
                    var userComputerGrowthText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref userComputerGrowthTitle, ref userComputerGrowthText, "User and Computer Growth",
                        IL8NHelper._getstring(category, "S52", "User and Computer Growth"),
                        "");

                    // The growth chart plots two series per assessment date: active computers and
                    // enabled users.
                    var lineChartCountsBadgeLabelNameData = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
                    var activeComputerCounts = new SortedDictionary<DateTime, int>();
                    var activeUserCounts = new SortedDictionary<DateTime, int>();

                    foreach (var clientProgressAssessment in clientProgressAssessmentsFilteredSorted) {
                        // The active computer list comes from the assessment's scan data, called
                        // with the argument 0.
                        var listActiveComputers = clientProgressAssessment.CurrentNetworkScanData.GetActiveComputers(0);

                        var allUsers = new List<User>();
                        // Users are gathered domain by domain. Only the enabled list is kept and
                        // the disabled list is discarded. The scan's runDate is passed to the sort
                        // helper.
                        foreach (var currentDomain in clientProgressAssessment.CurrentNetworkScanData.GetDomains()) {
                            var currentEnabled = new List<User>();
                            var currentDisabled = new List<User>();
                            clientProgressAssessment.CurrentNetworkScanData.GetSortedUsersForDomain(currentDomain.id, ref currentEnabled, ref currentDisabled, clientProgressAssessment.CurrentNetworkScanData.runDate, false);
                            allUsers.AddRange(currentEnabled);
                        }

                        // Add throws on a repeated key, so every assessment in the list needs a
                        // distinct AssessmentDateCreated. A duplicate aborts the whole report
                        // through the outer catch.
                        activeUserCounts.Add(clientProgressAssessment.AssessmentDateCreated, allUsers.Count);
                        activeComputerCounts.Add(clientProgressAssessment.AssessmentDateCreated, listActiveComputers.Count);
                    }
                    // The series names become the legend labels, and each value is the date-keyed
                    // series.
                    lineChartCountsBadgeLabelNameData.Add(IL8NHelper._getstring(category, "S53", "Total Active Computers"), activeComputerCounts);
                    lineChartCountsBadgeLabelNameData.Add(IL8NHelper._getstring(category, "S54", "Total Active Users"), activeUserCounts);

                    var userAndComputerGrowthTitle2 = userComputerGrowthTitle;
                    AddTwoEmptyParaNew(wordDocument);
                    // The line chart shares the monthly interval, then is scaled to the full
                    // portrait width and a third of its bitmap height and centered.
                    var imageForBand1Alt = ChartsAndGraphs.UserAndComputerGrowthLineChart2D(lineChartCountsBadgeLabelNameData, userAndComputerGrowthTitle2, new ChartSettings(reportStyle.GetAlphaValue()), chartDateTimeInterval);
                    wordDocument.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(imageForBand1Alt, OfficeWordAPIUtil.DocGridRestrictionDimensionsPortraitWidth, imageForBand1Alt.Height / 3, OfficeWordAPIUtil.HorizontalAlignment.center));
                    imageForBand1Alt.Dispose();

                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, userComputerGrowthText);
                }

                // The anti-virus subsection writes only a heading and explanatory text. The
                // coverage chart is a separate subsection below.
                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Anti-virus & Anti-spyware")) {
                    var avAsTitle = "";
                    var avAsText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref avAsTitle, ref avAsText, "Anti-virus & Anti-spyware",
                        IL8NHelper._getstring(category, "S144", "Anti-virus & Anti-spyware"),
                        IL8NHelper._getstring(category, "S145", "Maintaining maximum anti-virus and anti-spyware coverage is one of the best practices for ensuring a secure and available IT infrastructure. Over time, we track coverage based on which systems have anti-virus and anti-spyware to ensure maximum coverage and minimize risk through coverage gaps."));

                    AddTwoEmptyParaNew(wordDocument);
                    AddH2(wordDocument, avAsTitle);
                    AddEmptyPara(wordDocument);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, avAsText);
                }   // end Anti-virus & Anti-spyware section

                // The coverage chart is drawn into a memory stream, inserted from that stream, and
                // the stream is disposed when the using block ends.
                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Anti-virus & Anti-spyware Coverage")) {
                    var avAsCoverageTitle = "";
                    var avAsCoverageText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref avAsCoverageTitle, ref avAsCoverageText, "Anti-virus & Anti-spyware Coverage",
                        IL8NHelper._getstring(category, "S56", "Anti-virus & Anti-spyware Coverage"),
                        "");


                    AddEmptyPara(wordDocument);
                    using (var chartDataStream = new MemoryStream()) {
                        var areaChartTitle = avAsCoverageTitle;
                        var percentages = new List<KeyValuePair<DateTime, decimal>>();
                        var coveredText = IL8NHelper._getstring(category, "S57", "Covered");
                        var notCoveredText = IL8NHelper._getstring(category, "S58", "Not Covered");


                        // The coverage percentages are computed per date from all assessments,
                        // with savedServices passed on to the helper.
                        percentages = GetAntivirusCoveragePercentages(clientProgressAssessmentsFilteredSorted, savedServices);
                        // An empty result adds no chart and no spacing, but the section text is
                        // still written after the using block.
                        if (percentages.Count > 0) {
                            AddTwoEmptyParaNew(wordDocument);
                            // The area chart is drawn with the covered and not-covered labels,
                            // then placed at the full portrait width and a fixed height of 200.
                            OtherCharts.GetAreaChartImage(areaChartTitle, percentages, coveredText, notCoveredText, chartDataStream, reportStyle);
                            wordDocument.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(chartDataStream, OfficeWordAPIUtil.DocGridRestrictionDimensionsPortraitWidth, 200, OfficeWordAPIUtil.HorizontalAlignment.left));
                        }
                    }
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, avAsCoverageText);
                }   // end Anti-virus & Anti-spyware Coverage section

                // The backup subsection writes only a heading and text.
                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Backup")) {
                    var backupTitle = "";
                    var backupText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref backupTitle, ref backupText, "Backup",
                        IL8NHelper._getstring(category, "S146", "Backup"),
                        IL8NHelper._getstring(category, "S147", "In the event of an irreparable issue on any computer, the ability to recover is dependent on having proper backups. Some systems should be backed up regularly due to criticality. It is not always necessary to backup all systems but ensuring maximum coverage of local backup agents is one way to mitigate recovery risks."));
                    AddTwoEmptyParaNew(wordDocument);
                    AddH2(wordDocument, backupTitle);
                    AddEmptyPara(wordDocument);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, backupText);
                }   // end Backup section

                // Backup coverage follows the same stream-and-area-chart pattern as anti-virus
                // coverage, with percentages from GetBackupCoveragePercentages.
                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Backup Coverage")) {
                    var backupCoverageTitle = "";
                    var backupCoverageText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref backupCoverageTitle, ref backupCoverageText, "Backup Coverage",
                        IL8NHelper._getstring(category, "S59", "Backup Coverage"),
                        "");


                    AddEmptyPara(wordDocument);
                    using (var chartDataStream = new MemoryStream()) {
                        var areaChartTitle = backupCoverageTitle;
                        var percentages = new List<KeyValuePair<DateTime, decimal>>();
                        var coveredText = IL8NHelper._getstring(category, "S57", "Covered");
                        var notCoveredText = IL8NHelper._getstring(category, "S58", "Not Covered");


                        percentages = GetBackupCoveragePercentages(clientProgressAssessmentsFilteredSorted, savedServices);
                        if (percentages.Count > 0) {
                            AddTwoEmptyParaNew(wordDocument);
                            OtherCharts.GetAreaChartImage(areaChartTitle, percentages, coveredText, notCoveredText, chartDataStream, reportStyle);
                            wordDocument.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(chartDataStream, OfficeWordAPIUtil.DocGridRestrictionDimensionsPortraitWidth, 200, OfficeWordAPIUtil.HorizontalAlignment.left));
                        }
                    }
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, backupCoverageText);
                }   // end Backup Coverage section

                // The patch subsection writes only a heading and text.
                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Security Patch & Service Packs")) {
                    var securityPatchAndServicePacksTitle = "";
                    var securityPatchAndServicePacksText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref securityPatchAndServicePacksTitle, ref securityPatchAndServicePacksText, "Security Patch & Service Packs",
                        IL8NHelper._getstring(category, "S148", "Security Patch & Service Packs"),
                        IL8NHelper._getstring(category, "S149", "Proper patch management is a critical component of ensuring the security and availability of your servers and workstations. The chart below tracks the percentage of systems that have had all critical security patches and service packs installed."));

                    AddTwoEmptyParaNew(wordDocument);
                    AddH2(wordDocument, securityPatchAndServicePacksTitle);
                    AddEmptyPara(wordDocument);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, securityPatchAndServicePacksText);
                }   // end Security Patch & Service Packs section

                // Patch coverage follows the same area-chart pattern, with percentages from
                // GetPatchCoveragePercentages.
                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Security Patch & Service Pack Coverage")) {
                    var securityPatchAndServicePackCoverageTitle = "";
                    var securityPatchAndServicePackCoverageText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref securityPatchAndServicePackCoverageTitle, ref securityPatchAndServicePackCoverageText, "Security Patch & Service Pack Coverage",
                        IL8NHelper._getstring(category, "S61", "Security Patch & Service Pack Coverage"),
                        "");

                    AddEmptyPara(wordDocument);
                    using (var chartDataStream = new MemoryStream()) {
                        var areaChartTitle = securityPatchAndServicePackCoverageTitle;
                        var percentages = new List<KeyValuePair<DateTime, decimal>>();
                        var coveredText = IL8NHelper._getstring(category, "S57", "Covered");
                        var notCoveredText = IL8NHelper._getstring(category, "S58", "Not Covered");

                        percentages = GetPatchCoveragePercentages(clientProgressAssessmentsFilteredSorted, savedServices);
                        if (percentages.Count > 0) {
                            AddTwoEmptyParaNew(wordDocument);
                            OtherCharts.GetAreaChartImage(areaChartTitle, percentages, coveredText, notCoveredText, chartDataStream, reportStyle);
                            wordDocument.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(chartDataStream, OfficeWordAPIUtil.DocGridRestrictionDimensionsPortraitWidth, 200, OfficeWordAPIUtil.HorizontalAlignment.left));
                        }
                    }
                    // Unlike the other coverage sections, this text is added without the trailing
                    // newline variant.
                    OfficeWordAPIUtil.AddSectionTextIfNotNullEmpty(wordDocument, securityPatchAndServicePackCoverageText);
                }   // end Patch Coverage section
            }

            // Technical Findings sets the page-break flag like the other top-level sections.
            if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Technical Findings")) {
                var technicalFindingsTitle = "";
                var technicalFindingsText = "";
                ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref technicalFindingsTitle, ref technicalFindingsText, "Technical Findings",
                    IL8NHelper._getstring(category, "S12", "Technical Findings"),
                    "");

                if (needsPageBreakBeforeNextSection) {
                    OfficeWordAPIUtil.AddPageBreakNew(wordDocument);
                }
                needsPageBreakBeforeNextSection = true;
                AddH1(wordDocument, technicalFindingsTitle);
                AddTwoEmptyParaNew(wordDocument);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, technicalFindingsText);
                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Score Card Improvement Detail")) {
                    var scoreCardImprovementDetailTitle = "";
                    var scoreCardImprovementDetailText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref scoreCardImprovementDetailTitle, ref scoreCardImprovementDetailText, "Score Card Improvement Detail",
                        IL8NHelper._getstring(category, "S13", "Score Card Improvement Detail"),
                        "");


                    // The table is built before deciding whether to print anything. Heading, text
                    // and table are added only when the table holds more than one element;
                    // otherwise this subsection is dropped entirely.
                    var scoreCardImprovementDetailTable = GetScoreCardImprovementDetailTable(wordDocument, clientProgressAssessmentsFilteredSorted);
                    if (scoreCardImprovementDetailTable.Content.Count > 1) {
                        AddTwoEmptyParaNew(wordDocument);
                        AddH2(wordDocument, scoreCardImprovementDetailTitle);
                        AddEmptyPara(wordDocument);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, scoreCardImprovementDetailText);
                        wordDocument.Body.Add(scoreCardImprovementDetailTable);
                        AddEmptyPara(wordDocument);
                    }
                }

                // This subsection lists computers added and removed between assessments.
                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Added and Removed Computers")) {
                    var addedAndRemovedComputersTitle = "";
                    var addedAndRemovedComputersText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref addedAndRemovedComputersTitle, ref addedAndRemovedComputersText, "Added and Removed Computers",
                        IL8NHelper._getstring(category, "S28", "Added and Removed Computers"),
                        "");
                    AddTwoEmptyParaNew(wordDocument);
                    AddH2(wordDocument, addedAndRemovedComputersTitle);
                    AddEmptyPara(wordDocument);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, addedAndRemovedComputersText);
                    var typeOsKvpComputerNamesAddedDict = new Dictionary<KeyValuePair<string, string>, List<string>>();
                    var typeOsKvpComputerNamesRemovedDict = new Dictionary<KeyValuePair<string, string>, List<string>>();


                    // The helper fills both dictionaries. Each one maps a pair of strings to a
                    // list of computer names, for added and removed computers respectively.
                    PopulateAddedRemovedTypeOsKvpComputerNamesDict(wordDocument, clientProgressAssessmentsFilteredSorted, ref typeOsKvpComputerNamesAddedDict, ref typeOsKvpComputerNamesRemovedDict);
                    // The two counts are taken from the filled dictionaries.
                    var addedCount = GetAddedOrRemovedComputersCount(typeOsKvpComputerNamesAddedDict);
                    var removedCount = GetAddedOrRemovedComputersCount(typeOsKvpComputerNamesRemovedDict);

                    // The count sentence is always written, even when the count is 0. The table of
                    // added computers follows only when the count is positive.
                    AddPara(wordDocument, addedCount + IL8NHelper._getstring(category, "S76", " computers were added since the last assessment."));
                    AddEmptyPara(wordDocument);
                    if (addedCount > 0) {
                        wordDocument.Body.Add(GetAddedOrRemovedComputersTable(wordDocument, typeOsKvpComputerNamesAddedDict));
                        AddEmptyPara(wordDocument);
                    }

                    // Removed computers follow the same pattern: a sentence always, and a table
                    // only for a positive count.
                    AddPara(wordDocument, removedCount + IL8NHelper._getstring(category, "S77", " computers were removed since the last assessment."));
                    AddEmptyPara(wordDocument);
                    if (removedCount > 0) {
                        wordDocument.Body.Add(GetAddedOrRemovedComputersTable(wordDocument, typeOsKvpComputerNamesRemovedDict));
                        AddEmptyPara(wordDocument);
                    }
                }

                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Application Changes")) {
                    var applicationChangesTitle = "";
                    var applicationChangesText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref applicationChangesTitle, ref applicationChangesText, "Application Changes",
                        IL8NHelper._getstring(category, "S29", "Application Changes"),
                        "");

                    // Three subsection flags are read here. When all three are off, nothing at all
                    // is written for Application Changes, including its heading.
                    var ShouldDisplayTop5ApplicationsChanges = ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Top 5 Applications Changes (# Computers Affected)");
                    var shouldDisplayApplicationChanges = ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Application Changes Breakdown");
                    var ShouldDisplayApplicationChangesTable = ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Application Changes Table");

                    if (ShouldDisplayTop5ApplicationsChanges || shouldDisplayApplicationChanges || ShouldDisplayApplicationChangesTable) {
                        var hasChanges = false;
                        var applicationChangesApplicationsFoundText = new List<string>();
                        var applicationChangesNameTotalChangesDictText = new Dictionary<string, int>();
                        var applicationChangesFoundNameChangedText = new List<string>();

                        var apps = new List<ApplicationData>();
                        decimal totalComparedComputers = 0;
                        // The helper fills the application list and the number of computers that
                        // were compared. Both are used by the table below.
                        PopulateApplicationChangesAppDataListAndTotalComparedComputers(wordDocument, clientProgressAssessmentsFilteredSorted, ref apps, ref totalComparedComputers);

                        // These are counts of applications with at least one installed, updated or
                        // removed computer, not counts of computers. One application can add to
                        // more than one of the three counts.
                        var installedCount = 0;
                        foreach (var application in apps) {
                            if (application.InstalledComputers.Count > 0) {
                                installedCount++;
                                hasChanges = true;
                            }
                        }
                        var updatedCount = 0;
                        foreach (var application in apps) {
                            if (application.UpdatedComputers.Count > 0) {
                                updatedCount++;
                                hasChanges = true;
                            }
                        }
                        var removedCount = 0;
                        foreach (var application in apps) {
                            if (application.RemovedComputers.Count > 0) {
                                removedCount++;
                                hasChanges = true;
                            }
                        }
                        
                        if (apps != null) {
                            if (apps.Count > 0) {
                                // Applications are sorted by total affected computers (installed
                                // plus removed plus updated), highest first, with ties broken by
                                // name.
                                var orderedApps = apps.OrderByDescending(o => o.InstalledComputers.Count + o.RemovedComputers.Count + o.UpdatedComputers.Count).ThenBy(n => n.Name).ToList();


                                // At most five applications are taken for the chart, or all of
                                // them when there are fewer.
                                var chartAppsToTake = 5;
                                if (apps.Count < 5) {
                                    chartAppsToTake = orderedApps.Count;
                                }
                                for (var i = 0; i < chartAppsToTake; i++) {
                                    var topTenApp = orderedApps[i];
                                    var count = topTenApp.InstalledComputers.Count + topTenApp.RemovedComputers.Count + topTenApp.UpdatedComputers.Count;
                                    // The chart data key combines the count with the application's
                                    // name/version string. A separate label list holds "Name
                                    // (count)". The bare names are kept for the changes table.
                                    applicationChangesNameTotalChangesDictText.Add(count + " " + GetApplicationDataNameVersionString(topTenApp), count);
                                    applicationChangesFoundNameChangedText.Add(topTenApp.Name + " (" + count + ")");
                                    applicationChangesApplicationsFoundText.Add(topTenApp.Name);
                                }
                            }
                        }

                        // The heading and subsections appear only when some application changed.
                        // In that case a page break always comes first.
                        if (hasChanges) {
                            OfficeWordAPIUtil.AddPageBreakNew(wordDocument);
                            AddH2(wordDocument, applicationChangesTitle);
                            OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(wordDocument, applicationChangesText);

                            if (ShouldDisplayTop5ApplicationsChanges) {
                                var top5ApplicationsChangesTitle = "";
                                var top5ApplicationsChangesText = "";
                                ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref top5ApplicationsChangesTitle, ref top5ApplicationsChangesText, "Top 5 Applications Changes (# Computers Affected)",
                                    IL8NHelper._getstring(category, "S40", "Top 5 Applications Changes (# Computers Affected)"),
                                    "");
                                var imageTitle = top5ApplicationsChangesTitle;
                                var pieChartBiggerNameDataKeyDict = applicationChangesNameTotalChangesDictText;
                                AddTwoEmptyParaNew(wordDocument);
                                if (apps != null) {
                                    if (apps.Count > 0) {
                                        var pieChartBiggerTitle = imageTitle;
                                        var pieChartBiggerDrawLabels = true;
                                        var pieChartBiggerChartSettings = new ChartSettings(reportStyle.GetAlphaValue());
                                        var tempLabelList1 = applicationChangesFoundNameChangedText;

                                        // The pie chart uses the top-application dictionary and
                                        // label list, then is scaled to the full portrait width at
                                        // a height of 250.
                                        var imageTopFiveApps = ChartsAndGraphs.PieChartBiggerApplicationChanges(pieChartBiggerNameDataKeyDict, pieChartBiggerTitle, pieChartBiggerDrawLabels, pieChartBiggerChartSettings, tempLabelList1);
                                        wordDocument.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(imageTopFiveApps, OfficeWordAPIUtil.DocGridRestrictionDimensionsPortraitWidth, 250, OfficeWordAPIUtil.HorizontalAlignment.left));
                                        imageTopFiveApps.Dispose();
                                    }
                                }
                                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, top5ApplicationsChangesText);
                            }
                            // The three counts from above are written as separate sentences with
                            // empty paragraphs between them.
                            if (shouldDisplayApplicationChanges) {
                                AddEmptyPara(wordDocument);
                                AddPara(wordDocument, installedCount + IL8NHelper._getstring(category, "S30", " applications were installed since the previous assessment."));
                                AddEmptyPara(wordDocument);

                                AddPara(wordDocument, updatedCount + IL8NHelper._getstring(category, "S31", " applications were updated since the previous assessment."));
                                AddEmptyPara(wordDocument);

                                AddPara(wordDocument, removedCount + IL8NHelper._getstring(category, "S32", " applications were removed since the previous assessment."));
                            }
                            if (ShouldDisplayApplicationChangesTable) {
                                AddEmptyPara(wordDocument);
                                AddEmptyPara(wordDocument);
                                // The table receives every application, the compared computer
                                // total and the top application names.
                                wordDocument.Body.Add(GetApplicationChangesTable(wordDocument, apps, totalComparedComputers, applicationChangesApplicationsFoundText));
                            }
                        }
                    }
                }
            }

            // The vulnerability block is written only when the current assessment carries an
            // OpenVAS builder. Older assessments' scan data is not used.
            if (currentClientProgressAssessment.CurrentOpenVasBuilder != null) {
                if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "External Vulnerabilities Details")) {
                    var VulnerabilitiesDetailsTitle = "";
                    var VulnerabilitiesDetailsText = "";
                    ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref VulnerabilitiesDetailsTitle, ref VulnerabilitiesDetailsText, "External Vulnerabilities Details",
                        IL8NHelper._getstring(category, "S41", "External Vulnerabilities Details"),
                        IL8NHelper._getstring(category, "S42", "Security threats to your computer network are an ongoing problem that get worse (not better) over time. Hackers invent new ways to try to exploit your business daily. That's why we take a proactive approach to security and perform continuing vulnerability scans using Common Vulnerability Scoring System (CVSS) which is a recognized industry standard for assessing the severity of computer system security vulnerabilities. CVSS assigns severity scores to vulnerabilities, allowing us to prioritize responses and resources according to threat. Scores range from 0 to 10, with 10 being the most severe. Here's what we uncovered since the last report and what we've done to defeat the bad guys from destroying your business."));

                    // A page break is added only when an earlier top-level section was printed.
                    if (needsPageBreakBeforeNextSection) {
                        OfficeWordAPIUtil.AddPageBreakNew(wordDocument);
                    }
                    needsPageBreakBeforeNextSection = true;

                    AddH1(wordDocument, VulnerabilitiesDetailsTitle);
                    AddTwoEmptyParaNew(wordDocument);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, VulnerabilitiesDetailsText);

                    if (currentClientProgressAssessment.CurrentOpenVasBuilder == null) {
                        AddParaItalics(wordDocument, IL8NHelper._getstring(category, "S94", "External Vulnerabilities Scan Data not available in most recent selected assessment."));
                    } else {
                        if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "External Vulnerabilities Summary Table")) {
                            AddEmptyPara(wordDocument);
                            // A separate new WordDocument is handed to the summary-hosts helper,
                            // and only the element it returns is added to this report.
                            var pdfDocument = new WordDocument();


                            // The builder is cast to OpenVas7Builder, and its scans are passed to
                            // the helper as an array.
                            var extVulSummaryDataTag = (OpenVas7Builder)currentClientProgressAssessment.CurrentOpenVasBuilder;
                            var extVulSummaryDataTagBuilder = extVulSummaryDataTag.GetScans();
                            var mergedEducationalEtc = VulnerbilityScanDetailReport.AddSummaryHostsTable(pdfDocument, extVulSummaryDataTagBuilder.ToArray(), true, "", "");

                            wordDocument.Body.Add(mergedEducationalEtc);
                        }

                        if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "External Vulnerabilities by Severity")) {
                            var vulnerabilitiesBySeverityTitle = "";
                            var vulnerabilitiesBySeverityText = "";
                            ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref vulnerabilitiesBySeverityTitle, ref vulnerabilitiesBySeverityText, "External Vulnerabilities by Severity",
                    IL8NHelper._getstring(category, "S93", "External Vulnerabilities by Severity"),
                        "");

                            AddTwoEmptyParaNew(wordDocument);
                            // ExtVulData is built from the current builder, and GetSummaryPieChart
                            // adds the severity chart straight into the document.
                            var extVulData = new ExtVulData(currentClientProgressAssessment.CurrentOpenVasBuilder);
                            var imageTitle = vulnerabilitiesBySeverityTitle;

                            GetSummaryPieChart(wordDocument, reportStyle, extVulData, imageTitle, new ChartSettings(reportStyle.GetAlphaValue()));

                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, vulnerabilitiesBySeverityText);
                        }   // end VulnerabilitiesBySeverity section

                        if (ClientProgressReportHelperNA.IncludeSection(cprv.clientProgressReportTemplate, "Top 5 External Vulnerabilities Found")) {
                            var extVulTop5TableCurrentAssessmentTitle = "";
                            var extVulTop5TableCurrentAssessmentText = "";

                            ClientProgressReportHelperNA.GetSectionTitleAndText(cprv.clientProgressReportTemplate, ref extVulTop5TableCurrentAssessmentTitle, ref extVulTop5TableCurrentAssessmentText, "Top 5 External Vulnerabilities Found",
                                IL8NHelper._getstring(category, "S71", "Top 5 External Vulnerabilities Found"),
                                "");

                            AddTwoEmptyParaNew(wordDocument);
                            AddH2(wordDocument, extVulTop5TableCurrentAssessmentTitle);
                            AddEmptyPara(wordDocument);
                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, extVulTop5TableCurrentAssessmentText);

                            // The top five vulnerability table is built from the current builder
                            // alone and styled with reportStyle.
                            wordDocument.Body.Add(GetExtVulTop5TableCurrentAssessment(wordDocument, currentClientProgressAssessment.CurrentOpenVasBuilder, reportStyle));
                        }
                    }
                }
            }
            // Trailing page breaks and newlines are trimmed before the debug output, so any debug
            // pages still follow a page break of their own.
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(wordDocument);


            if (DEBUG_CPR_ASSESSMENT_OUTPUT_IN_REPORT) {
                OfficeWordAPIUtil.AddPageBreakNew(wordDocument);
                // The test output covers every assessment and the saved services and is appended
                // after the report content.
                TestOutputAll(wordDocument, clientProgressAssessmentsFilteredSorted, savedServices);
            }


            // The document is saved only after every section has been built without an exception.
            wordDocument.Save(ms);
            }   // end big try
            catch (Exception ex) {
                // On any failure only the message is written to the console. ms is left as it was,
                // and the caller receives no exception.
                Console.WriteLine(ex.Message);
            }
        }   // end Create report
    }   // end class ClientProgressReport
}   // end package
