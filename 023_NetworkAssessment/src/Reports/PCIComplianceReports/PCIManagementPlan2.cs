/*
 * Builds a PCI management plan Word document and saves it to the caller's stream.
 * GenerateAssessmentDocument sets the thread culture from the assessment and lays out the page,
 * headers and cover. It then runs GetIssueDetails on the previous assessment, if there is one, and
 * on the current one, handing the old issues to the second call so each new issue can be compared
 * with its earlier state. ManagementPlan receives the current issues, leaves out any that carry an
 * exception note, and sorts the rest into High, Medium and Low bands by Score. ManagementPlanTable
 * then writes one table for each band that has issues.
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
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Category = NetworkAssessment.Survey.Model.Category;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using NetworkAssessment.style;
using Table = Independentsoft.Office.Word.Tables.Table;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public class PCIManagementPlan2
    {
        /// <summary>
        /// This field is static, so every call to GenerateAssessmentDocument overwrites it, and all
        /// concurrent or later calls share the same instance.
        /// </summary>
        private static IReportStyle _reportStyle;
        /// <summary>
        /// This section name is the lookup category for every localized string in this class except
        /// the "No issues detected" text.
        /// </summary>
        static string category = "PCI Management Plan";
        /// <summary>
        /// Both old* parameters and the old survey issues may be null when there is no earlier
        /// assessment. In that case the report covers only the current data and prints no
        /// comparison sentence.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, 
            Stream outStream,
                                                     AssessmentData data, SecurityAssessment sa,
                                                     List<WifiScan> wifiScans, List<OpenVas7Scan> 
                                                     externalScans,
                                                     AssessmentData oldData, SecurityAssessment oldSa, 
                                                     List<WifiScan> oldWifiScans, List<OpenVas7Scan> 
                                                     externalScansOld,
                                                     List<IssueDetail> newSurveyIssues, List<IssueDetail> oldSurveyIssues,
                                                     Survey.Model.Survey newIssueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet,
                                                     List<Survey.Model.Survey> newSurveys, List<Survey.Model.Survey> oldSurveys, string[] savedServices,
                                                     List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, string reportName = "PCI Management Plan", bool isBaseline = false)
        {
            // The title always comes from the localized S17 string, so the reportName argument is
            // replaced. The result then serves as the fallback text for the S15 lookups below.
            reportName = IL8NHelper._getstring(category, "S17", "PCI Management Plan");
            // The culture is saved here and restored after the try/catch, so the thread's
            // formatting returns to normal whether generation succeeds or an error is logged.
            var previousCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // This runs before the try block, so an exception thrown here reaches the caller
            // instead of being logged.
            data.BuildDetectByServiceList(savedServices);
            try
            {
                // The assessment's own culture drives number and date formatting in the document,
                // including the ToShortDateString call in ManagementPlan. When no culture is
                // stored, en-US is used.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                // These style settings must be in place before the page size and the headers and
                // footers are built from _reportStyle below.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;

                var reportHelper = new OfficeWordAPIUtil(theme);
                var reportGen = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                var margins = OfficeWordAPIUtil.Margins;
                Section portraitSection = new Section();
                portraitSection.PageMargins = margins;
                portraitSection.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = portraitSection;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                // The headers and footers need the style definitions from the previous line
                // already attached to the document.
                _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S15", reportName), IL8NHelper._getstring(category, "S1", "PCI ASSESSMENT"), reportStyle,
                     theme,"");

                // The two strings set here become the cover lines drawn by AddCoverTable, which is
                // why this assignment has to come first.
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S16", "PCI Assessment"), IL8NHelper._getstring(category, "S15", reportName) };
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                List<IssueDetail> oldIssueList = null;
                if (oldData != null)
                {
                    // The old issues are built with no earlier list of their own, so they are not
                    // compared against anything further back.
                    oldIssueList = GetIssueDetails(oldData, oldSa, oldWifiScans, externalScansOld, oldSurveys, null, oldIssueExceptionWorksheet, savedServices, oldInternalScans);
                    if (oldSurveyIssues != null)
                    {
                        // Survey issues are appended after the scan-based issues. Because they
                        // then go into the old list, GetIssueDetails casts each of them to
                        // PciIssueDetail when it builds the lookup map.
                        oldIssueList.AddRange(oldSurveyIssues);
                    }
                }
                // Each new issue can find its old counterpart here through the PciIssueType map
                // built inside GetIssueDetails.
                var issueList = GetIssueDetails(data, sa, wifiScans, externalScans, newSurveys, oldIssueList, newIssueExceptionWorksheet, savedServices, internalScans);
                if (newSurveyIssues != null)
                {
                    issueList.AddRange(newSurveyIssues);
                }
                if (isBaseline && oldIssueList != null)
                {
                    // The baseline adjustment only runs when a baseline was requested and an old
                    // issue list actually exists. With no old data this step is skipped.
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }
                if (oldData != null)
                {
                    // Passing the old run date makes the comparison sentence in ManagementPlan
                    // name the date of the earlier assessment.
                    ManagementPlan(doc, issueList, oldIssueList, oldData.runDate);
                }
                else
                {
                    // The old list is null on this path, so ManagementPlan never prints this date.
                    ManagementPlan(doc, issueList, null, data.runDate);
                }               
                // The document is written to the stream only if every step before this one
                // succeeded.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the caller is not told about the
                // failure. On failure the stream may hold no document.
                ReportLogger.Log("Error generating document: " + e);
            }
            Thread.CurrentThread.CurrentCulture = previousCulture;
        }
        /// <summary>
        /// This method returns one detail for each PCI issue type that Issue.HasIssue reports as
        /// present. Exception notes are attached and old details are looked up before each check.
        /// The list is returned in reverse of the IssueDetailComparer order.
        /// </summary>
        private static List<IssueDetail> GetIssueDetails(AssessmentData data, SecurityAssessment sa, List<WifiScan> wifiScans, List<OpenVas7Scan> externalScans, List<Survey.Model.Survey> surveys, List<IssueDetail> oldIssueList, Survey.Model.Survey issueExceptionWorksheet, string[] savedServices, List<OpenVas7Scan> internalScans)
        {
            List<IssueDetail> issueList = new List<IssueDetail>();
            // This map goes from a worksheet tag to its exception note. A tag matches an issue
            // when it equals the name of a PciIssueType member.
            var issueExceptions = new Dictionary<string, string>();
            if (issueExceptionWorksheet != null)
            {
                foreach (Category c in issueExceptionWorksheet.Categories)
                {
                    // Only topics in the "PCI Compliance" category can supply exceptions. Every
                    // other category in the worksheet is ignored.
                    if (c.Name == "PCI Compliance")
                    {
                        foreach (Topic t in c.Topics)
                        {
                            // A topic counts only if it has at least one tag and a non-empty note.
                            // Only its first tag is used as the key.
                            if (t.Tags.Count() > 0 && !string.IsNullOrEmpty(t.GetNote()))
                            {
                                var tag = t.Tags[0];
                                // When several topics share a first tag, the note from the
                                // earliest topic is kept.
                                if (!issueExceptions.ContainsKey(tag))
                                {
                                    issueExceptions.Add(tag, t.GetNote());
                                }
                            }
                        }
                    }
                }
            }

            // Convert IssueDetail list from an old assessment to a map with with PciIssueTypes as keys
            // so that when analyzing issues in a new assessment, we can quickly look up status from the old assessment
            var oldIssueListMap = new Dictionary<Issue.PciIssueType, PciIssueDetail>();
            if (oldIssueList != null)
            {
                // The foreach casts each element to PciIssueDetail. When two old details share a
                // type, the first one is the one that stays in the map.
                foreach (PciIssueDetail issueDetail in oldIssueList)
                {
                    if (!oldIssueListMap.ContainsKey(issueDetail.IssueType))
                    {
                        oldIssueListMap.Add(issueDetail.IssueType, issueDetail);
                    }
                }
            }

            // Iterate PCI enumerated issues type and add them to issueList if one is found in the network assessment data
            foreach (Issue.PciIssueType enumVal in Enum.GetValues(typeof(Issue.PciIssueType)))
            {
                // A fresh detail is created for every enum member. Any exception note is set
                // before HasIssue runs, so HasIssue can see it.
                var issueDetail = new PciIssueDetail();
                issueDetail.IssueType = enumVal;
                if (issueExceptions.ContainsKey(issueDetail.IssueType.ToString()))
                {
                    issueDetail.MitigationReason = issueExceptions[issueDetail.IssueType.ToString()];
                }
                PciIssueDetail oldIssueDetail = null;
                if (oldIssueListMap.ContainsKey(issueDetail.IssueType))
                {
                    oldIssueDetail = oldIssueListMap[issueDetail.IssueType];
                }
                // HasIssue takes the detail by ref and may fill it in or replace it. The detail is
                // kept only when the call returns true.
                if (Issue.HasIssue(ref issueDetail, data, sa, wifiScans, externalScans, surveys, 
                    oldIssueDetail, savedServices, internalScans))
                {
                    issueList.Add(issueDetail);
                }
            }
            // Sort issues by score
            issueList.Sort(new IssueDetailComparer());
            // List.Sort orders items ascending by the comparer, so reversing the list puts the
            // entries the comparer ranks highest first.
            issueList.Reverse();

            return issueList;
        }
        /// <summary>
        /// This maps a 0–100 style value to a risk icon. Above 70 gives High and above 50 gives
        /// Medium, so 71 is High, 70 and 51 are Medium, and 50 is Low.
        /// </summary>
        private static Run GetDescription(int number)
        {
            // The empty Run is always replaced by one of the three branches below.
            Run desc = new Run();
            if (number > 70)
            {
                desc = OfficeWordAPIUtil.RiskLevelLogo_High();
            }
            else if (number > 50)
            {
                desc = OfficeWordAPIUtil.RiskLevelLogo_Medium();
            }
            else
            {
                desc = OfficeWordAPIUtil.RiskLevelLogo_Low();
            }
            return desc;
        }
       
        /// <summary>
        /// This writes one four-column table for the given issues. Each row holds the score, the
        /// recommendation text, and icons for severity and probability.
        /// </summary>
        private static  void ManagementPlanTable(WordDocument doc, List<PciIssueDetail> issueList)
        {
           
            // The list is sorted in place and reversed. That gives descending
            // PciIssueDetailComparer order inside each band, independent of the order
            // GetIssueDetails produced.
            issueList.Sort(new PciIssueDetailComparer());
            issueList.Reverse();
           
            // The four widths follow the header order of score, recommendation, severity and
            // probability, and they sum to 100.
            var colWidths = new[] { 14, 50, 16, 20 };
            var issueTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            var headerRowParagraphs1 = new Paragraph[]
               {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S2", "Risk Score"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S3", "Recommendation"), HorizontalAlignmentType.Justify, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "Severity"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "Probability"), HorizontalAlignmentType.Center, true, false, false)
                    };
            ReportModernUtil.CreateHeaderRowReportModernization(headerRowParagraphs1, colWidths, "Bottom", issueTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
            // Issues are split by whether they carry an exception note, and only the unmitigated
            // list is written as rows below.
            var unmitigatedIssueList = new List<PciIssueDetail>();
            var mitigatedIssueList = new List<PciIssueDetail>();
            foreach (var issueDetail in issueList)
            {
                if (!String.IsNullOrEmpty(issueDetail.MitigationReason))
                {
                    mitigatedIssueList.Add(issueDetail);
                } else
                {
                    unmitigatedIssueList.Add(issueDetail);
                }
            }
            foreach (var issueDetail in unmitigatedIssueList)
            {
                var  rowParagraphs1 = new Paragraph[4];
                rowParagraphs1[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                // The score is printed in bold and then enlarged by 8 over the default font size.
                Run score = OfficeWordAPIUtil.CreateRun(issueDetail.Score.ToString() ?? "", true,
                    false, false);
                if (!String.IsNullOrEmpty(issueDetail.MitigationReason))
                {
                    score.SingleStrikethrough = ExtendedBoolean.True;
                }
                score = OfficeWordAPIUtil.ChangeRunFont(score,
                                OfficeWordAPIUtil.DefaultFontSize + 8, true);

                rowParagraphs1[0].Add(score);
                rowParagraphs1[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false);

                // Recommendations
                if (!String.IsNullOrEmpty(issueDetail.Cfr))
                {
                    var title = OfficeWordAPIUtil.CreateRun(issueDetail.Cfr, true, false, false);
                    Run newLine = new Run();
                    newLine.Add(new Break());
                    rowParagraphs1[1].Add(title);
                    rowParagraphs1[1].Add(newLine);
                }

                // Prebuilt recommendation runs take priority over the plain Recommendation string.
                // The string is used only when no runs exist.
                if (issueDetail.RecommendationRuns != null && issueDetail.RecommendationRuns.Count > 0)
                {
                    foreach (var run in issueDetail.RecommendationRuns)
                    {

                        var r = OfficeWordAPIUtil.ChangeRunFont(run);
                        rowParagraphs1[1].Add(run);
                    }
                }
                else
                {
                    if (!String.IsNullOrEmpty(issueDetail.Recommendation))
                    {
                        rowParagraphs1[1].Add(OfficeWordAPIUtil.CreateRun(issueDetail.Recommendation, false, false, false));
                    }
                }
                // The double break separates the recommendation from the additional information.
                // The single break closes each checklist line or an empty section.
                Run newLines = new Run();
                newLines.Add(new Break());
                newLines.Add(new Break());
                Run bottomBreak = new Run();
                bottomBreak.Add(new Break());

                // This counter walks the additional-information runs in groups of three. Only the
                // second run of each group is drawn.
                int lines = 0;

                // A trace of the counter: with six runs, runs 1 and 4 advance it from 0 to 1 and
                // are not drawn. Runs 2 and 5 are drawn at 1 and advance it to 2. Runs 3 and 6
                // reset it to 0 and are skipped.
                if (issueDetail.AdditionalInformationRuns != null && issueDetail.AdditionalInformationRuns.Count > 0)
                {
                    rowParagraphs1[1].Add(newLines);
                    foreach (var run in issueDetail.AdditionalInformationRuns)
                    {
                        var  nr = OfficeWordAPIUtil.ChangeRunFont(run);
                        Run tabLine = OfficeWordAPIUtil.CreateRun("     ", false, false, false);
                        Run doubleLine = OfficeWordAPIUtil.CreateRun("  ", false, false, false);
                        if (lines == 1)
                        {
                            // A struck-through run is shown with a checked box. Any other run gets
                            // an empty box.
                            if (run.SingleStrikethrough == ExtendedBoolean.True)
                            {
                                
                                var nextLine = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                rowParagraphs1[1].Add(tabLine);
                                rowParagraphs1[1].Add(nextLine);
                                rowParagraphs1[1].Add(doubleLine);
                                rowParagraphs1[1].Add(nr);
                                rowParagraphs1[1].Add(bottomBreak);
                                // The checked branch increments the counter here and jumps ahead.
                                // The unchecked branch reaches the same increment by falling
                                // through to the end of the loop.
                                lines++;
                                continue;
                            }
                            else
                            {
                                var nextLine = OfficeWordAPIUtil.BoxParagraph();
                                rowParagraphs1[1].Add(tabLine);
                                rowParagraphs1[1].Add(nextLine);
                                rowParagraphs1[1].Add(doubleLine);
                                rowParagraphs1[1].Add(nr);
                                rowParagraphs1[1].Add(bottomBreak);
                            }
                        }
                        else if (lines == 2)
                        {
                            lines = 0; //once checked or boxed, 3rd item in list is the hyperlink, so move on
                            continue;
                        }
                        lines++;
                    }
                }
                else
                {
                    // Without runs, the plain AdditionalInformation string is used after a double
                    // break. When that is empty too, a single break ends the cell.
                    if (!String.IsNullOrEmpty(issueDetail.AdditionalInformation))
                    {
                        rowParagraphs1[1].Add(newLines);
                        rowParagraphs1[1].Add(OfficeWordAPIUtil.CreateRun(issueDetail.AdditionalInformation, false, false, false));
                    }
                    else
                    {
                        rowParagraphs1[1].Add(bottomBreak);
                    }
                }               

                // If an issue has an exception note, the localized label and the note are added at
                // the end of the recommendation cell.
                if (!String.IsNullOrEmpty(issueDetail.MitigationReason))
                {
                    Run newLine = new Run();
                    newLine.Add(new Break());
                    Run excp =
                        OfficeWordAPIUtil.CreateRun(
                            IL8NHelper._getstring(category, "S7", "Exception Explanation: "), true, false, false);
                    Run mr =
                        OfficeWordAPIUtil.CreateRun(issueDetail.MitigationReason, false, false,
                                                    false);
                    rowParagraphs1[1].Add(newLine);
                    rowParagraphs1[1].Add(excp);
                    rowParagraphs1[1].Add(mr);
                }

                rowParagraphs1[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center,
                       true, false, false);
                // Severity and probability each go through GetDescription, so they use the same
                // 70/50 thresholds as the score bands.
                rowParagraphs1[2].Add(GetDescription(issueDetail.Severity));

                rowParagraphs1[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center,
                       true, false, false);
                rowParagraphs1[3].Add(GetDescription(issueDetail.Probability));

                // Each row is added with the same column widths as the header so the columns line
                // up.
                ReportModernUtil.CreateRowReportModernization(rowParagraphs1, colWidths, issueTable, "", 1);
            }

            doc.Body.Add(issueTable);

        }
        /// <summary>
        /// oldAdRunDate is printed only when oldIssueList is not null. Otherwise the date is never
        /// shown.
        /// </summary>
        public static void ManagementPlan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, DateTime oldAdRunDate)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S8", "Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority.  Fixing issues with lower Risk Scores will not lower the global Risk Score, but will reduce the global Issue Score.  To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The comparison sentence is written only when there is an old assessment. It is built
            // from three runs so that the date between them can be formatted differently.
            if (oldIssueList != null)
            {
                Run breakdown = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S10", "This Management Plan report reflects changes to the assessment done on "), false, false, false);
                // The short date format follows the thread culture that GenerateAssessmentDocument
                // set from the assessment.
                Run date = OfficeWordAPIUtil.CreateRun(oldAdRunDate.ToShortDateString(), false, false, true);
                Run restOfBreakdown = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S11", ".  Items that have been fixed or remediated are crossed out."), false, false, false);
                Paragraph list1feedback = new Paragraph();
                list1feedback.Add(breakdown);
                list1feedback.Add(date);
                list1feedback.Add(restOfBreakdown);                
                doc.Body.Add(list1feedback);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Scores use the same thresholds as GetDescription. For example, 85 goes to High, 60
            // to Medium and 50 to Low.
            var highRiskIssues = new List<PciIssueDetail>();
            var mediumRiskIssues = new List<PciIssueDetail>();
            var lowRiskIssues = new List<PciIssueDetail>();
            // The foreach casts each issue to PciIssueDetail. An issue with a non-empty
            // MitigationReason goes into no band, so it never appears in any table.
            foreach (PciIssueDetail issueDetail in issueList)
            {
                if (issueDetail.Score > 70)
                {
                    if (String.IsNullOrEmpty(issueDetail.MitigationReason)) {
                        highRiskIssues.Add(issueDetail);
                    }
                }
                else if (issueDetail.Score > 50)
                {
                    if (String.IsNullOrEmpty(issueDetail.MitigationReason)) {
                        mediumRiskIssues.Add(issueDetail);
                    }
                }
                else
                {
                    if (String.IsNullOrEmpty(issueDetail.MitigationReason)) {
                        lowRiskIssues.Add(issueDetail);
                    }
                }
            }
            // Each band gets a heading and a table only when it has at least one issue. Empty
            // bands are left out entirely.
            if (highRiskIssues.Count > 0)
            {
                var topic1 = OfficeWordAPIUtil.RiskTableHeaders(IL8NHelper._getstring(category, "S12", "High"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                doc.Body.Add(topic1);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, highRiskIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }

            if (mediumRiskIssues.Count > 0)
            {
                var topic2 = OfficeWordAPIUtil.RiskTableHeaders(IL8NHelper._getstring(category, "S13", "Medium"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                doc.Body.Add(topic2);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, mediumRiskIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (lowRiskIssues.Count > 0)
            {
                var topic3 = OfficeWordAPIUtil.RiskTableHeaders(IL8NHelper._getstring(category, "S14", "Low"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                doc.Body.Add(topic3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, lowRiskIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // If every issue was mitigated, or there were none, all three bands are empty. In that
            // case a single "No issues detected" line is written from the Asset Detail strings.
            if (highRiskIssues.Count + mediumRiskIssues.Count + lowRiskIssues.Count == 0)
            {
                
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Justify, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }
    }
}
