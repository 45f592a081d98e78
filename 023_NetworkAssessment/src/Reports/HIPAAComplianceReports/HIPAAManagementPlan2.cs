/*
 * Builds a HIPAA management plan as a Word document and saves it to the given stream.
 * GenerateAssessmentDocument switches the thread culture and sets up the page, headers and cover.
 * It then collects issue details for the current assessment, and for the previous one when that is
 * supplied, and passes them to ManagementPlan. ManagementPlan splits the issues by Score into
 * High, Medium and Low tables, and ManagementPlanTable fills one row per issue through the four
 * cell builders. A HIPAAManagementPlan2Variables instance carries the report style and the
 * snapshot flag from the entry point down to the cell builders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Run = Independentsoft.Office.Word.Run;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    /// <summary>
    /// Stateless static report builder; all per-report state travels in the
    /// HIPAAManagementPlan2Variables passed down from GenerateAssessmentDocument.
    /// </summary>
    public class HIPAAManagementPlan2
    {
        /// <summary>
        /// Localization category passed to almost every IL8NHelper lookup here; the "No issues
        /// detected" text is the exception and reads from "Asset Detail".
        /// </summary>
        public const string _category = "HIPAA Management Plan";

        /// <summary>
        /// Writes the finished document to outStream only when every step succeeds; on an exception
        /// the error is logged and nothing is saved, so callers may receive an untouched stream.
        /// </summary>
        public static void GenerateAssessmentDocument(
            ReportTheme theme,
            IReportStyle reportStyle,
            Stream outStream,
            AssessmentData currentNetworkScanData,
            AssessmentData oldpreviousNetworkScanDataData,
            SecurityAssessment sa,
            SecurityAssessment oldSa,
            List<WifiScan> currentWiFiScans,
            List<WifiScan> previousWiFiScans,
            List<Survey.Model.Survey> currentSurveys,
            List<Survey.Model.Survey> previousSurveys,
            Survey.Model.Survey currentIssueExceptionWorksheet,
            Survey.Model.Survey previousIssueExceptionWorksheet,
            OpenVasBuilder currentOpenVasBuilder,
            OpenVasBuilder previousOpenVasBuilder,
            string[] savedServices,
            string reportName = "",
            bool isBaseline = false,
            bool forBrivolorSnapshotReport = false)
        {
            reportStyle.SetRunDateAd(currentNetworkScanData, false);
            currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData, false);

            // In snapshot mode every previous-assessment input is dropped, so oldIssues stays null
            // below, no comparison paragraph is written and ManagementPlan is given the current
            // run date.
            if (forBrivolorSnapshotReport)
            {
                //don't use the lkg in the snapshot report
                oldpreviousNetworkScanDataData = null;
                oldSa = null;
                previousWiFiScans = null;
                previousSurveys = null;
                previousIssueExceptionWorksheet = null;
                previousOpenVasBuilder = null;
            }

            HIPAAManagementPlan2Variables v = new HIPAAManagementPlan2Variables();
            v.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;
            // An empty or null reportName falls back to the localized default, but snapshot mode
            // then replaces any name, including one the caller supplied.
            if (string.IsNullOrEmpty(reportName))
                reportName = IL8NHelper._getstring(_category, "S1", _category);

            if (v.isForSnapshotBrivolorReport)
            {
                reportName = IL8NHelper._getstring(_category, "S13", "HIPAA Risk Management Plan Update");
            }

            // Saved here so that the culture switched below can be restored after generation,
            // whether or not it succeeded.
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
            v._reportStyle = reportStyle;

            // The current scan is prepared from savedServices before any issue details are
            // computed from it further down.
            currentNetworkScanData.BuildDetectByServiceList(savedServices);

            try
            {
                // Dates and numbers written into the document follow the scan's own culture, or
                // en-US when the scan records none.
                if (String.IsNullOrEmpty(currentNetworkScanData.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(currentNetworkScanData.culture);

                // Portrait layout and the header padding are set on the style before it supplies
                // the page size and the headers and footers.
                v._reportStyle.IsLandscape = false;
                v._reportStyle.HeaderPadding = 80;

                var apiutil = new OfficeWordAPIUtil(theme);
                var chartsandgraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                PageMargins margin = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margin;
                section.PageSize = v._reportStyle.GetPortraitPageSize();

                doc.Body.Section = section;

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                v._reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, IL8NHelper._getstring(_category, "S2", "HIPAA ASSESSMENT"), reportStyle, theme, "");

                // The two-entry name list is stored on the style object before the cover table is
                // added to the document.
                v._reportStyle.ReportName =
                    new List<string>
                        {IL8NHelper._getstring(_category, "S3", "HIPAA Assessment"), reportName};
                v._reportStyle.AddCoverTable(doc);


                OfficeWordAPIUtil.AddPageBreak(doc);


                // Remains null when there is no previous assessment; that null value is what
                // selects the single-report layout in ManagementPlan.
                List<IssueDetail> oldIssues = null;

                if (oldpreviousNetworkScanDataData != null)
                {
                    oldIssues = HIPAAIssueUtil.GetIssueDetails(oldpreviousNetworkScanDataData, oldSa, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, savedServices, v.isForSnapshotBrivolorReport);
                }

                // The previous issue list, or null, is passed in as well, so the current issue
                // details are built with the earlier results available.
                List<IssueDetail> issueList = HIPAAIssueUtil.GetIssueDetails(currentNetworkScanData, sa, currentWiFiScans, oldIssues, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, savedServices, v.isForSnapshotBrivolorReport);
                //if it's a baseline and there are issues in the last known good, then adjust the new report to disregard previous issues
                if (isBaseline && oldIssues != null)
                {
                    // Only reached for baseline runs that have previous issues; the current list
                    // is adjusted against them in place.
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssues);
                }
                                       
                // When a previous scan exists, the comparison paragraph shows that scan's run
                // date; otherwise the current date is passed and goes unused because the old list
                // is null.
                if (oldpreviousNetworkScanDataData != null)
                {
                    ManagementPlan(doc, issueList, oldIssues, oldpreviousNetworkScanDataData.runDate,
                        v);

                }
                else
                {
                    ManagementPlan(doc, issueList, null, currentNetworkScanData.runDate, v);
                }

                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller receives no error signal
                // from this method.
                ReportLogger.Log("Error generating report: " + ex);
            }
            // Runs after both the success and the failure path, returning the thread to the
            // culture it had on entry.
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Maps a 0–100 style value to a risk-level logo run: above 70 gives High, 51–70 gives
        /// Medium and anything lower gives Low, so 71 is High, 70 is Medium and 50 is Low.
        /// </summary>
        private static Independentsoft.Office.Word.Run GetDescription(int number)
        {
            Independentsoft.Office.Word.Run paragraph = new Run();
            if (number > 70)
            {
                paragraph = OfficeWordAPIUtil.RiskLevelLogo_High();
            }
            else if (number > 50)
            {
                paragraph = OfficeWordAPIUtil.RiskLevelLogo_Medium();
            }
            else
            {
                paragraph = OfficeWordAPIUtil.RiskLevelLogo_Low();
            }
            return paragraph;
        }

        private static void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList, HIPAAManagementPlan2Variables v)
        {
            // Sorts the list it receives in place and then reverses it, so rows appear in the
            // opposite of IssueDetailComparer's order; ManagementPlan passes freshly built band
            // lists, so the caller's issueList keeps its order.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();

            //row panel
            int[] columnWidthOutlook = { 17, 50, 15, 18 };

            // The four column widths 17/50/15/18 add up to 100 and line up with the header and
            // cell arrays in the order score, recommendation, severity, probability.
            var tbl = ReportModernUtil.BasicTableReportModernization();

            var headers = new[]
                {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S4", "Risk Score"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S5", "Recommendation"), HorizontalAlignmentType.Left, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S6", "Severity"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S7", "Probability"), HorizontalAlignmentType.Center, true, false, false)
                };

            
            ReportModernUtil.CreateHeaderRowReportModernization(headers, columnWidthOutlook, "Bottom", tbl, true);
            

            foreach (IssueDetail issueDetail in issueList)
            {
                // Reset for each issue; ManagementPlanCellTwo sets it when the issue counts as
                // remediated or excepted.
                bool strikethrough = false;

                var cells = new[]
                    {ManagementPlanCellOne(issueDetail),
                    ManagementPlanCellTwo(issueDetail, ref strikethrough, v),
                    ManagementPlanCellThree(issueDetail),
                    ManagementPlanCellFour(issueDetail)
                };

                // Only the score cell is struck out; the recommendation cell marks remediation
                // itself through check symbols or asterisks.
                if (strikethrough) OfficeWordAPIUtil.SetParagraphToStrikeOut(cells[0]);

                ReportModernUtil.CreateRowReportModernization(cells, columnWidthOutlook, tbl);
            }
            doc.Body.Add(tbl);
        }

        /// <summary>
        /// Scores above 70 go to High, 51–70 to Medium and the rest to Low, using the same
        /// thresholds as GetDescription; a band with no issues is skipped entirely, so it gets
        /// neither a header nor a table.
        /// </summary>
        public static void ManagementPlan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, DateTime oldAdRunDate, HIPAAManagementPlan2Variables v)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S9", "Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(_category, "S10",
                    "The Management Plan ranks individual issues based upon their potential risk to the network while " +
                    "providing guidance on which issues to address by priority.  Fixing issues with lower Risk " +
                    "Scores will not lower the global Risk Score, but will reduce the global Issue Score.  To mitigate global risk and " +
                    "improve the health of the network, address issues with higher Risk Scores first."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // The comparison paragraph appears only when a previous issue list exists, and it
            // tells the reader that crossed-out rows are fixed or remediated.
            if (oldIssueList != null)
            {
                Run runOne = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S11", "This Management Plan report reflects changes to the assessment done on") + " ");
                Run runTwo = OfficeWordAPIUtil.CreateRun(oldAdRunDate.ToShortDateString(), false, false, true);
                Run runThree = OfficeWordAPIUtil.CreateRun("." + "  " + IL8NHelper._getstring(_category, "S12", "Items that have been fixed or remediated are crossed out."));
                Paragraph para = new Paragraph();
                para.Add(runOne);
                para.Add(runTwo);
                para.Add(runThree);
                doc.Body.Add(para);
            }

            List<IssueDetail> highIssues = new List<IssueDetail>();
            List<IssueDetail> mediumIssues = new List<IssueDetail>();
            List<IssueDetail> lowIssues = new List<IssueDetail>();

            foreach (IssueDetail issue in issueList)
            {
                if (issue.Score > 70)
                {
                    highIssues.Add(issue);
                }
                else if (issue.Score > 50)
                {
                    mediumIssues.Add(issue);
                }
                else
                {
                    lowIssues.Add(issue);
                }

            }

            // Each band emits a spacer, its risk header table, another spacer, the issue table and
            // a closing spacer, in that order.
            if (highIssues.Count > 0)
            {
                Table mpTable = OfficeWordAPIUtil.RiskTableHeaders("High");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(mpTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, highIssues, v);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (mediumIssues.Count > 0)
            {
                Table mpTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(mpTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, mediumIssues, v);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (lowIssues.Count > 0)
            {
                Table mpTable = OfficeWordAPIUtil.RiskTableHeaders("Low");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(mpTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, lowIssues, v);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // Only reached when issueList is empty, in which case a single "No issues detected."
            // line replaces all three tables.
            if ((highIssues.Count + mediumIssues.Count + lowIssues.Count) == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        public static Paragraph ManagementPlanCellOne(IssueDetail detail)
        {
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            // The score is rendered bold at eight points above the default font size, so it stands
            // out as the dominant figure in its row.
            Run myRun = OfficeWordAPIUtil.CreateRun(detail.Score + "", true, false, false, OfficeWordAPIUtil.DefaultFontSize + 8);

            paragraph.Add(myRun);
            return paragraph;
        }

        /// <summary>
        /// Builds the recommendation cell from top to bottom: a bold CFR line when present, the
        /// recommendation, a blank line, the additional information and finally any mitigation
        /// reason; strikethrough is reported back to the caller through the ref flag.
        /// </summary>
        public static Paragraph ManagementPlanCellTwo(IssueDetail detail, ref bool strikethrough, HIPAAManagementPlan2Variables v)
        {
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
            Run myBreak = new Run();
            myBreak.Add(new Break());

            List<Run> textRuns = new List<Run>();

            // Whitespace-only CFR text is treated the same as missing, so no empty bold line is
            // added.
            if (!string.IsNullOrWhiteSpace(detail.Cfr))
            {
                textRuns.Add(CfrRun(detail.Cfr));
                textRuns.Add(myBreak);
            }

            //if there are ol runs, set it instead
            if (detail.Recommendation != null && detail.RecommendationRuns.Count > 0)
            {
                // The structured runs are merged into a single run rather than the plain
                // Recommendation string being used.
                textRuns.Add(RecommendationRuns(detail.RecommendationRuns));
                textRuns.Add(myBreak);
            }
            else
            {
                textRuns.Add(Recommendation(detail.Recommendation));
                textRuns.Add(myBreak);
            }

            // Structured additional information decides strikethrough from its own struck items;
            // the plain-text path instead sets it whenever a mitigation reason object exists.
            if (detail.AdditionalInformationRuns != null && detail.AdditionalInformationRuns.Count > 0)
            {
                textRuns.Add(myBreak);
                textRuns.AddRange(AdditionalInformationRuns(detail.AdditionalInformationRuns, ref strikethrough, v));
            }
            else
            {
                textRuns.Add(myBreak);
                var additionalInformation = detail.AdditionalInformation;
                textRuns.Add(AdditionalInformation(additionalInformation));
                if (detail.MitigationReason != null) strikethrough = true;

                // In snapshot mode an excepted issue that has additional information gets a
                // trailing " *" marker after that text.
                if (v.isForSnapshotBrivolorReport)
                {
                    if (detail.MitigationReason != null)
                    {
                        if (!string.IsNullOrEmpty(additionalInformation))
                        {
                            Run asteriskRun = OfficeWordAPIUtil.CreateRun(" *", false, false, false, false);
                            textRuns.Add(asteriskRun);
                        }

                    }
                }
            }

            // An empty mitigation string adds nothing here, although a non-null empty one has
            // already set strikethrough in the plain branch.
            if (!string.IsNullOrEmpty(detail.MitigationReason))
            {
                textRuns.Add(myBreak);
                textRuns.Add(MitigationReasonRun(detail.MitigationReason, v));
            }

            foreach (Run run in textRuns)
            {
                paragraph.Add(run);
            }

            return paragraph;
        }

        public static Run CfrRun(string cfrText)
        {
            Run infoRun = OfficeWordAPIUtil.CreateRun(cfrText, true);
            return infoRun;
        }

        /// <summary>
        /// Concatenates the text of every run into one run and then applies the font change; a
        /// carriage return follows each piece except the last two, so three runs give a return only
        /// after the first.
        /// </summary>
        public static Run RecommendationRuns(List<Run> recommendation)
        {
            Run recoRun = OfficeWordAPIUtil.CreateRun("", false);
            int recoRunCount = recommendation.Count;

            foreach (Run run in recommendation)
            {
                recoRunCount--;
                string newText = OfficeWordAPIUtil.TextFromRun(run);
                recoRun.AddText(newText);

                if (recoRunCount > 1)
                {
                    recoRun.AddCarriageReturn();
                }
            }
            recoRun = OfficeWordAPIUtil.ChangeRunFont(recoRun);
            return recoRun;
        }

        public static Run Recommendation(string recommendation)
        {
            Run recoRun = OfficeWordAPIUtil.CreateRun(recommendation, false);
            return recoRun;
        }

        /// <summary>
        /// Treats the input as groups of three runs and renders only the middle run of each, as a
        /// tabbed line with a symbol; struck runs get checkedSymbolRun, struck-out text and, in
        /// snapshot mode, a " *" marker.
        /// </summary>
        public static List<Run> AdditionalInformationRuns(List<Run> additionalInfo, ref bool strikethrough, HIPAAManagementPlan2Variables v)
        {
            int numberOfStrikeThroughs = 0;
            //create runs to add to the paragraph
            Run containerTabRun = new Run();
            containerTabRun.AddTab();

            Run checkedSymbolRun = new Run();
            checkedSymbolRun.AddSymbol("52", "Wingdings 2");

            Run uncheckedSymbolRun = new Run();
            uncheckedSymbolRun.AddSymbol("2A", "Wingdings 2");

            Run carriageReturn = new Run();
            carriageReturn.Add(new Break());

            Run doubleSpaceRun = new Run();
            doubleSpaceRun.AddText("  ");

            // The counter cycles 0, 1, 2, so only positions 1, 4, 7 and so on are rendered, while
            // positions 0 and 2 of each group are skipped.
            int counter = 0;
            List<Run> myRuns = new List<Run>();

            foreach (Run run in additionalInfo)
            {
                string newText = OfficeWordAPIUtil.TextFromRun(run);
                // The source run's SingleStrikethrough decides which symbol is used and whether
                // this item counts toward the row being struck out.
                if (counter == 1)
                {
                    if (run.SingleStrikethrough == ExtendedBoolean.True)
                    {
                        myRuns.Add(containerTabRun);
                        myRuns.Add(checkedSymbolRun);
                        myRuns.Add(doubleSpaceRun); // needs spacing between symbol and text

                        Run myNewRun = OfficeWordAPIUtil.CreateRun(newText, false, false, false, true);
                        myRuns.Add(myNewRun);
                        if (v.isForSnapshotBrivolorReport)
                        {
                            if (!string.IsNullOrEmpty(newText))
                            {
                                Run asteriskRun = OfficeWordAPIUtil.CreateRun(" *", false, false, false, false);
                                myRuns.Add(asteriskRun);
                            }
                        }
                        myRuns.Add(carriageReturn);
                        numberOfStrikeThroughs++;
                    }
                    else
                    {
                        myRuns.Add(containerTabRun);
                        myRuns.Add(uncheckedSymbolRun);
                        myRuns.Add(doubleSpaceRun);// needs spacing between symbol and text
                        Run myNewRun = OfficeWordAPIUtil.CreateRun(newText, false, false, false, false);
                        myRuns.Add(myNewRun);
                        myRuns.Add(carriageReturn);
                    }
                }
                else if (counter == 2)
                {
                    // Resets without incrementing, so the next run starts a new group at position
                    // 0.
                    counter = 0;
                    continue;
                }
                counter++;
            }

            // Integer division by three gives the number of groups; with six runs, both middle
            // items must be struck for the whole row to be marked.
            if (numberOfStrikeThroughs == (additionalInfo.Count() / 3)) strikethrough = true;

            return myRuns;
        }

        public static Run AdditionalInformation(string additionalInfo)
        {
            Run infoRun = OfficeWordAPIUtil.CreateRun(additionalInfo);
            return infoRun;
        }

        /// <summary>
        /// Outside snapshot mode the text is preceded by a localized "Exception Explanation:" label
        /// on its own line; both modes end with a line break.
        /// </summary>
        public static Run MitigationReasonRun(string mitigation, HIPAAManagementPlan2Variables v)
        {
            Run mitigationRun = OfficeWordAPIUtil.CreateRun("");

            if (!v.isForSnapshotBrivolorReport)
            {
                mitigationRun.AddText(IL8NHelper._getstring(_category, "S8", "Exception Explanation:") + " ");
                mitigationRun.Add(new Break());
            }
            mitigationRun.AddText(mitigation);
            mitigationRun.Add(new Break());
            return mitigationRun;
        }

        /// <summary>
        /// The severity column reuses the same above-70 and above-50 logo thresholds that
        /// GetDescription applies to any number.
        /// </summary>
        public static Paragraph ManagementPlanCellThree(IssueDetail detail)
        {
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            Run myDescription = GetDescription(detail.Severity);

            paragraph.Add(myDescription);
            return paragraph;
        }

        /// <summary>
        /// The probability column works the same way as severity, but reads the issue's Probability
        /// value.
        /// </summary>
        public static Paragraph ManagementPlanCellFour(IssueDetail detail)
        {
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            Run myDescription = GetDescription(detail.Probability);

            paragraph.Add(myDescription);
            return paragraph;
        }
    }
}
