/*
 * Builds a Word "management plan" report for a HIPAA assessment and writes it to a stream.
 * GenerateAssessmentDocument sets the thread culture, creates the document, style, headers and
 * cover page, and gets issue lists from HIPAAIssueUtil for the current scan and, when given, a
 * previous one. ManagementPlan splits the issues into high, medium and low bands by score and has
 * ManagementPlanTable render each band as a four-column table. The cell builders fill in the
 * score, the recommendation text, and severity and probability icons, and they report back through
 * a ref flag when the score should be struck out. The snapshot flag in
 * HIPAAManagementPlanVariables drops all previous data, renames the report and adds asterisk
 * markers.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;

using Independentsoft.Office;
namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    // Management Plan
    public class HIPAAManagementPlan
    {
        #region Misc Report Utility

        /// <summary>
        /// Serves as the IL8N category for every localized string here and as the fallback report
        /// name.
        /// </summary>
        public const string _category = "HIPAA Management Plan";

        /// <summary>
        /// Nothing is written to outStream if any step inside the try fails; the exception is
        /// logged and not rethrown. The calls before the try can still throw, but at that point the
        /// thread culture has not yet been changed.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData currentNetworkScanData, AssessmentData oldpreviousNetworkScanDataData
            , SecurityAssessment sa, SecurityAssessment oldSa
            , List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans
            , List<NetworkAssessment.Survey.Model.Survey> currentSurveys, List<NetworkAssessment.Survey.Model.Survey> previousSurveys
            , NetworkAssessment.Survey.Model.Survey currentIssueExceptionWorksheet, NetworkAssessment.Survey.Model.Survey previousIssueExceptionWorksheet
            , NetworkAssessment.Openvas.OpenVasBuilder currentOpenVasBuilder, NetworkAssessment.Openvas.OpenVasBuilder previousOpenVasBuilder
            , string[] savedServices, string reportName = "", bool isBaseline = false,  bool forBrivolorSnapshotReport = false)
        {
            // The run date is set on both the style passed in and the style attached to the scan
            // data, because later code may read either one.
            reportStyle.SetRunDateAd(currentNetworkScanData);
            currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData);
            // Snapshot mode ignores every "previous" input, so the report describes only the
            // current scan and never prints the "reflects changes" sentence.
            if (forBrivolorSnapshotReport)
            {
                oldpreviousNetworkScanDataData = null;
                oldSa = null;
                previousWiFiScans = null;
                previousSurveys = null;
                previousIssueExceptionWorksheet = null;
                previousOpenVasBuilder = null;
            }
            var vars = new HIPAAManagementPlanVariables();
            vars.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;

            // A caller-supplied name is kept unless snapshot mode is on; that mode always replaces
            // it with the S13 string.
            if (string.IsNullOrEmpty(reportName)) reportName = IL8N.IL8NHelper._getstring(_category, "S1", _category);
            if (vars.isForSnapshotBrivolorReport)
            {
                reportName = IL8N.IL8NHelper._getstring(_category, "S13", "HIPAA Risk Management Plan Update");
            }

            // The caller's culture is saved here and restored after the try/catch, whether or not
            // report generation succeeds.
            var orgCI = System.Threading.Thread.CurrentThread.CurrentCulture;

            vars._reportStyle = reportStyle;

            // The service detection list is built before any issue details are gathered from this
            // data.
            currentNetworkScanData.BuildDetectByServiceList(savedServices);

            try {

                // The culture comes from the scan data and falls back to en-US. It controls
                // formatting such as the short date and the score numbers written later.
                if (string.IsNullOrEmpty(currentNetworkScanData.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(currentNetworkScanData.culture);

                // Portrait orientation matches the portrait page size given to the first section.
                vars._reportStyle.IsLandscape = false;
                vars._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                var charts = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                var defaultMargins = OfficeWordAPIUtil.Margins;

                Section section1 = new Section();
                section1.PageMargins = defaultMargins;
                section1.PageSize = vars._reportStyle.GetPortraitPageSize();
                doc.Body.Section = section1;
                doc.StyleDefinitions = CreateStyles();

                //setheaders and footers
                vars._reportStyle.SetHeadersAndFooters(doc, reportName, IL8N.IL8NHelper._getstring(_category, "S2", "HIPAA ASSESSMENT"));
                //set report names for repeating headers
                vars._reportStyle.ReportName = new List<string>()
                {
                    IL8N.IL8NHelper._getstring(_category, "S3",
                        "HIPAA Assessment"),
                    reportName
                };
                vars._reportStyle.AddCoverTable(doc);

                // The page break keeps the management plan from starting on the cover page.
                AddPageBreak(doc);

                List<IssueDetail> previousIssueList = null;
                // Previous issues are computed first because the current GetIssueDetails call
                // takes them as its comparison list.
                if (oldpreviousNetworkScanDataData != null)
                {
                    previousIssueList = HIPAAIssueUtil.GetIssueDetails(oldpreviousNetworkScanDataData, oldSa, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, savedServices, vars.isForSnapshotBrivolorReport);
                }

                var issueList = HIPAAIssueUtil.GetIssueDetails(currentNetworkScanData, sa, currentWiFiScans, previousIssueList, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, savedServices, vars.isForSnapshotBrivolorReport);

                // Baseline adjustment runs only when a previous issue list exists.
                if (isBaseline && previousIssueList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, previousIssueList);
                }
                // With previous data, the older scan's run date is printed in the change notice.
                // Without it the current date is passed, but ManagementPlan does not print it
                // because oldIssueList is null.
                if (oldpreviousNetworkScanDataData != null) {
                    ManagementPlan(doc, issueList, previousIssueList, oldpreviousNetworkScanDataData.runDate, vars);
                } else {
                    ManagementPlan(doc, issueList, null, currentNetworkScanData.runDate, vars);
                }
                
                // Saving happens last, so an exception in any earlier step leaves the stream
                // unwritten.
                doc.Save(outStream);

            } catch (Exception ex)
            {
                ReportLogger.Log("Error generating report: " + ex);
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = orgCI;


        }
        #endregion

        //Pulls red/yellow/green graphic based on score
        private static Run GetDescription(int number)
        {
            Run description = new Run();

            if (number > 70)
            {
                description = RiskLevelLogo_High(); //red
            }
            else if (number > 50)
            {
                description = RiskLevelLogo_Medium(); //yellow
            }
            else
            {
                description = RiskLevelLogo_Low(); //green
            }

            return description;
        }
        /// <summary>
        /// Renders one risk band as a table with a header row and one row per issue. The list is
        /// sorted in place, so the caller's band list is reordered.
        /// </summary>
        private static void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList, HIPAAManagementPlanVariables hIPAAManagementPlanVariables)
        {
            // Reversing after the sort lists the rows in the opposite of IssueDetailComparer's
            // order.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();

            // Relative widths for the score, recommendation, severity and probability columns, in
            // that order.
            int[] cellPercents = new int[4] { 10,60, 12, 20 }; //percentages for cell sizes
            Table table = BasicTable();

            //create Header row
            Paragraph[] paraArray = new Paragraph[4]
            {
                CreateParagraph(IL8N.IL8NHelper._getstring(_category, "S4", "Risk Score"), HorizontalAlignmentType.Center, true, false, false),
                CreateParagraph(IL8N.IL8NHelper._getstring(_category, "S5", "Recommendation"), HorizontalAlignmentType.Justified, true, false, false),
                CreateParagraph(IL8N.IL8NHelper._getstring(_category, "S6", "Severity"), HorizontalAlignmentType.Center, true, false, false), //Severity
                CreateParagraph(IL8N.IL8NHelper._getstring(_category, "S7", "Probability"), HorizontalAlignmentType.Center, true, false, false) //Probability
            };

            OfficeWordAPIUtil.CreateHeaderRow(paraArray, cellPercents, "Bottom", table);

            // for each element in list, make a row
            foreach (var detail in issueList)
            {
                Paragraph[] row = new Paragraph[4];
                row[0] = ManagementPlanCellOne(detail);
                // The recommendation cell sets this flag when the issue counts as mitigated. That
                // is why the score cell is built first but struck out only after cell two has been
                // built.
                bool strikethrough = false;
                row[1] = ManagementPlanCellTwo(detail, ref strikethrough, hIPAAManagementPlanVariables);
                if (strikethrough) SetParagraphToStrikeOut(row[0]);
                row[2] = ManagementPlanCellThree(detail);
                row[3] = ManagementPlanCellFour(detail);
                OfficeWordAPIUtil.CreateRow(row, cellPercents, table);
            }

            doc.Body.Add(table);
        }
        /// <summary>
        /// Writes the heading and intro, then an optional change notice, then up to three banded
        /// tables. If there are no issues it writes a single "No issues detected" line. Bands with
        /// no issues produce no output at all.
        /// </summary>
        public static void ManagementPlan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, DateTime oldAdRunDate, HIPAAManagementPlanVariables hIPAAManagementPlanVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(_category, "S9", "Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S10", "The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority.  Fixing issues with lower Risk Scores will not lower the global Risk Score, but will reduce the global Issue Score.  To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justified);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The change notice appears only when a previous issue list was produced, which tells
            // the reader that struck-out items were fixed since oldAdRunDate.
            if (oldIssueList != null) {
                var run1 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S11", "This Management Plan report reflects changes to the assessment done on") + " " , record:false, bold:false, strikethrough: false);
                var run2 = OfficeWordAPIUtil.CreateRun(oldAdRunDate.ToShortDateString(), false, false, true);

                var run3 = OfficeWordAPIUtil.CreateRun("." + "  " + IL8N.IL8NHelper._getstring(_category, "S12", "Items that have been fixed or remediated are crossed out."), false, false, false);

                var para = new Paragraph();
                para.Add(run1);
                para.Add(run2);
                para.Add(run3);

                doc.Body.Add(para);
            }


            List<IssueDetail> issuesBasedOnScore_high = new List<IssueDetail>();
            List<IssueDetail> issuesBasedOnScore_med = new List<IssueDetail>();
            List<IssueDetail> issuesBasedOnScore_low = new List<IssueDetail>();


            // Uses the same thresholds as GetDescription: scores above 70 go to high, 51–70 to
            // medium, and the rest to low. Each band keeps issueList's order until
            // ManagementPlanTable sorts it.
            foreach (var issue in issueList)
            {
                if (issue.Score > 70) { issuesBasedOnScore_high.Add(issue); }
                else if (issue.Score > 50) { issuesBasedOnScore_med.Add(issue); }
                else { issuesBasedOnScore_low.Add(issue); }
            }

            if (issuesBasedOnScore_high.Count > 0)
            {
                // Each band gets its own header table, placed between spacer paragraphs, before
                // its issue table.
                Table table_high = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(table_high);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                ManagementPlanTable(doc, issuesBasedOnScore_high, hIPAAManagementPlanVariables);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (issuesBasedOnScore_med.Count > 0)
            {
                Table table_med = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(table_med);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                ManagementPlanTable(doc, issuesBasedOnScore_med, hIPAAManagementPlanVariables);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (issuesBasedOnScore_low.Count > 0)
            {
                Table table_low = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(table_low);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                ManagementPlanTable(doc, issuesBasedOnScore_low, hIPAAManagementPlanVariables);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // This total equals issueList.Count, so the fallback message appears only for an empty
            // issue list. The text is borrowed from the "Asset Detail" category.
            if((issuesBasedOnScore_high.Count + issuesBasedOnScore_med.Count + issuesBasedOnScore_low.Count) == 0 )
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Justified, record: false, bold: true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
                
        }
        /// <summary>
        /// The score is written in a font 8 points larger than the default, so it stands out in the
        /// first column.
        /// </summary>
        public static Paragraph ManagementPlanCellOne(IssueDetail detail)
        {
            Paragraph issue = CreateParagraph("", HorizontalAlignmentType.Center, true);
            var scoreRun = OfficeWordAPIUtil.CreateRun(detail.Score.ToString() ?? "", record: true, bold: false, strikethrough: false, fontSize: OfficeWordAPIUtil.DefaultFontSize + 8);
            issue.Add(scoreRun);
            return issue;
        }
        //Formatting for cell 2 of Management Plan
        public static Paragraph ManagementPlanCellTwo(IssueDetail detail, ref bool strikethrough, HIPAAManagementPlanVariables hIPAAManagementPlanVariables)
        {
            Paragraph info = CreateParagraph("", HorizontalAlignmentType.Justified, true);

            // A single break run instance is reused for every line break in this cell.
            Run breakRun = new Run();
            breakRun.Add(new Break());

            List<Run> runs = new List<Run>();
            // The CFR line is added only when the text contains non-whitespace characters.
            if(!String.IsNullOrWhiteSpace(detail.Cfr))
            {
                runs.Add(CfrRun(detail.Cfr));
                runs.Add(breakRun);
            }
            // Run-based recommendation content is preferred; otherwise the plain Recommendation
            // string is used.
            if (detail.Recommendation != null && detail.RecommendationRuns.Count > 0)
            {
                runs.Add(RecommendationRuns(detail.RecommendationRuns));

                runs.Add(breakRun);
            }
            else
            {
                runs.Add(Recommendation(detail.Recommendation));
                runs.Add(breakRun);
            }



            // Run-based additional information decides strikethrough inside
            // AdditionalInformationRuns. The plain-string path decides it here from
            // MitigationReason.
            if (detail.AdditionalInformationRuns != null && detail.AdditionalInformationRuns.Count > 0)
            {
                runs.Add(breakRun);
                runs.AddRange(AdditionalInformationRuns(detail.AdditionalInformationRuns, ref strikethrough, hIPAAManagementPlanVariables));
            }
            else
            {
                runs.Add(breakRun);
                var additionalInfo = detail.AdditionalInformation;
                runs.Add(AdditionalInformation(additionalInfo));

                // Any non-null reason, even an empty string, strikes out the score. The mitigation
                // text below is added only for a non-empty reason.
                if (detail.MitigationReason != null) strikethrough = true;
                if (hIPAAManagementPlanVariables.isForSnapshotBrivolorReport)
                {
                    // In snapshot mode a mitigated issue with non-empty additional info gets a
                    // trailing " *" marker.
                    if (detail.MitigationReason != null)
                    {
                        if(!String.IsNullOrEmpty(additionalInfo))
                        {
                            Run remediationRun = OfficeWordAPIUtil.CreateRun(" *", record: false, bold: false, strikethrough: false, fixedFontSize: false);
                            runs.Add(remediationRun);
                        }
                    }
                }  
            }
            if (!String.IsNullOrEmpty(detail.MitigationReason))
            {
                runs.Add(breakRun);
                runs.Add(MitigationReasonRun(detail.MitigationReason, hIPAAManagementPlanVariables));
            }

            foreach (var run in runs)
            {
                info.Add(run);
            }

            return info;
        }
        //returns CFR paragraph run
        public static Run CfrRun(string cfrText)
        {
            Run cfrRun = OfficeWordAPIUtil.CreateRun(cfrText, record: true, bold: false, strikethrough: false);
            return cfrRun;
        }
        //returns recommendation paragraph run(s)
        public static Run RecommendationRuns(List<Run> recommendation)
        {
            Run rec = OfficeWordAPIUtil.CreateRun("", record: false, bold: false, strikethrough: false);
            int length = recommendation.Count;
            foreach (Run run in recommendation)
            {
                length--;
                string text = OfficeWordAPIUtil.TextFromRun(run);
                rec.AddText(text);
                if (length > 1) { rec.AddCarriageReturn(); }
            }
            // The font is applied after all the text is added, so it covers the whole joined run.
            rec = OfficeWordAPIUtil.ChangeRunFont(rec);
            return rec;
        }
        //returns recommendation paragraph run(s)
        public static Run Recommendation(string recommendation)
        {
            Run rec = OfficeWordAPIUtil.CreateRun(recommendation, record: false, bold: false, strikethrough: false);
            return rec;
        }
        /// <summary>
        /// Reads the input in groups of three runs and renders only the middle run of each group,
        /// as a tab, a Wingdings 2 symbol, a spacer and the text, followed by a break. The symbol
        /// chosen depends on whether that middle run is struck through.
        /// </summary>
        public static List<Run> AdditionalInformationRuns(List<Run> additionalInfo, ref bool strikethrough, HIPAAManagementPlanVariables hIPAAManagementPlanVariables)
        {
            int strikethroughCount = 0;
            var tab = new Run();
            tab.AddTab();
            var wingDings1 = new Run();
            wingDings1.AddSymbol("52", "Wingdings 2");
            var wingDings2 = new Run();
            wingDings2.AddSymbol("2A", "Wingdings 2");

            var runBreak = new Run();
            runBreak.Add(new Break());

            var runSpacer = new Run();
            runSpacer.AddText("  ");

            // Position within the current group of three: 0 skips, 1 renders, and 2 skips and
            // resets to 0.
            int DesktopSymbol = 0;
            List<Run> results = new List<Run>();
            // Example with six runs: the runs at indexes 1 and 4 are rendered, and the runs at 0,
            // 2, 3 and 5 produce no output.
            foreach (var run in additionalInfo)
            {
                string text = OfficeWordAPIUtil.TextFromRun(run);
                if (DesktopSymbol == 1)
                {
                    // Middle runs that are not struck through get the first symbol and a fixed
                    // font size, and they are counted in strikethroughCount. The continue skips
                    // the increment at the bottom, because the counter was already advanced here.
                    if (run.SingleStrikethrough == ExtendedBoolean.Off)
                    {
                        results.Add(tab);
                        results.Add(wingDings1);
                        results.Add(runSpacer);
                        Run tempRun = OfficeWordAPIUtil.CreateRun(text, record: false, bold: false, strikethrough: false, fixedFontSize: true);
                        results.Add(tempRun);

                        if (hIPAAManagementPlanVariables.isForSnapshotBrivolorReport)
                        {
                            if (!String.IsNullOrEmpty(text))
                            {
                                Run remediationRun = OfficeWordAPIUtil.CreateRun(" *", record: false, bold: false, strikethrough: false, fixedFontSize: false);
                                results.Add(remediationRun);
                            }
                        }

                        results.Add(runBreak);
                        strikethroughCount++;
                        DesktopSymbol++;
                        continue;
                    }
                    else
                    {
                        results.Add(tab);
                        results.Add(wingDings2);
                        results.Add(runSpacer);
                        Run tempRun = OfficeWordAPIUtil.CreateRun(text, record: false, bold: false, strikethrough: false, fixedFontSize: false);
                        results.Add(tempRun);
                        results.Add(runBreak);
                    }
                }
                else if (DesktopSymbol == 2)
                {
                    DesktopSymbol = 0;
                    continue;
                }

                DesktopSymbol++;
            }

            // Integer division counts whole groups. For example, with six runs the count must
            // equal 2, meaning every middle run was not struck through. A seventh leftover run
            // would still give 2.
            if(strikethroughCount == additionalInfo.Count /3  ) strikethrough = true;

            return results;
        }
        //returns additional information paragraph run(s)
        public static Run AdditionalInformation(string additionalInfo)
        {
            Run add = OfficeWordAPIUtil.CreateRun(additionalInfo, record: false, bold: false, strikethrough: false);

            return add;
        }
        //returns mitigation paragraph run(s)
        public static Run MitigationReasonRun(string mitigation, HIPAAManagementPlanVariables hIPAAManagementPlanVariables)
        {
            Run mitigatation = OfficeWordAPIUtil.CreateRun("", record: false, bold: false, strikethrough: false);
            if (!hIPAAManagementPlanVariables.isForSnapshotBrivolorReport)
            {
                mitigatation.AddText(IL8N.IL8NHelper._getstring(_category, "S8", "Exception Explanation:") + " ");
                mitigatation.Add(new Break());
            }

            mitigatation.AddText(mitigation);
            mitigatation.Add(new Break());
            return mitigatation;
        }

        // Find formating for cell3
        public static Paragraph ManagementPlanCellThree(IssueDetail detail)
        {
            Paragraph issue = CreateParagraph("", HorizontalAlignmentType.Center, true);
            var descRun = GetDescription(detail.Severity);
            issue.Add(descRun);

            return issue;
        }

        // Find formating for cell4
        public static Paragraph ManagementPlanCellFour(IssueDetail detail)
        {
            Paragraph issue = CreateParagraph("", HorizontalAlignmentType.Center, true);
            var descRun = GetDescription(detail.Probability);
            issue.Add(descRun);

            return issue;
        }
    }
    /// <summary>
    /// Has a report style and a snapshot flag whose names match the members this file reads from
    /// HIPAAManagementPlanVariables; the flag starts as false.
    /// </summary>
    public class HIPAAManagementPlan2Variables
    {
        public IReportStyle _reportStyle;
        public bool isForSnapshotBrivolorReport = false;
    }
}
