/*
 * Builds a PCI management plan as a Word document and writes it to a stream.
 * GenerateAssessmentDocument switches the thread culture to the assessment's culture and
 * configures the shared static report style, header, footer and cover. It then collects issue
 * details through GetIssueDetails, first for the optional previous assessment and then for the
 * current one, so each new issue can be compared with the old issue of the same type.
 * ManagementPlan groups the new issues that have no mitigation reason into high, medium and low
 * bands by score. It then calls ManagementPlanTable once for each band that is not empty, and that
 * method writes one table row per issue. Any exception is logged rather than rethrown, and the
 * caller's culture is restored at the end.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Util;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Reports.Customization;
using System.Linq;


namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public class PCIManagementPlan
    {
        /// <summary>
        /// Assigned at the start of each GenerateAssessmentDocument call and then set to portrait
        /// with a fixed header padding; being static, it keeps the last assigned style between
        /// calls.
        /// </summary>
        private static style.IReportStyle _reportStyle;
        /// <summary>
        /// Localization category used for the header, footer, cover names and the exception label;
        /// other lookups in this class pass the same text as a literal.
        /// </summary>
        private static string category = "PCI Management Plan";

        /// <summary>
        /// Entry point; the parameters come in current/old pairs (data, scans, surveys, exception
        /// worksheets), and every old value may be null when there is no earlier assessment to
        /// compare against.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, style.IReportStyle reportStyle, Stream outStream, SQLite.Data.AssessmentData data, SecurityAssessment sa, List<WifiScan> wifiScans, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> externalScans,
            SQLite.Data.AssessmentData oldData, SecurityAssessment oldSa, List<WifiScan> oldWifiScans, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> externalScansOld, List<IssueDetail> newSurveyIssues, List<IssueDetail> oldSurveyIssues, NetworkAssessment.Survey.Model.Survey newIssueExceptionWorksheet, NetworkAssessment.Survey.Model.Survey oldIssueExceptionWorksheet,
            List<NetworkAssessment.Survey.Model.Survey> newSurveys, List<NetworkAssessment.Survey.Model.Survey> oldSurveys, string[] savedServices, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans, List<Openvas.OpenVas7.OpenVas7Scan> oldInternalScans, string reportName = "PCI Management Plan", bool isBaseline = false)
        {
            // The reportName argument is overwritten here by the localized string, so a value
            // passed by the caller does not reach the document.
            reportName = IL8N.IL8NHelper._getstring("PCI Management Plan", "S17", "PCI Management Plan");
            // Saved so the thread culture can be put back after the try block, whether generation
            // succeeded or an exception was caught.
            var currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;

            // Runs before the try block, so an exception here propagates to the caller; the
            // culture has not been changed yet at this point.
            data.BuildDetectByServiceList(savedServices);
            try
            {

                // An empty culture string falls back to en-US; the chosen culture governs how
                // oldAdRunDate.ToShortDateString formats the date in ManagementPlan. An unknown
                // culture name throws inside the try and is only logged, so no document is saved.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Portrait orientation matches the portrait page size applied to the section
                // below.
                _reportStyle.IsLandscape = false;

                _reportStyle.HeaderPadding = 80;

                Util.OfficeWordAPIUtil util = new Util.OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // Create a new document
                var doc = new WordDocument();

                // Create section.
                var margins = OfficeWordAPIUtil.Margins;
                var section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                // Load custom styles
                doc.StyleDefinitions = Util.OfficeWordAPIUtil.CreateStyles();

                // Header text is the localized report name; footer text is the localized "PCI
                // ASSESSMENT" label.
                _reportStyle.SetHeadersAndFooters(doc, IL8N.IL8NHelper._getstring(category, "S15", reportName), IL8N.IL8NHelper._getstring(category, "S1", "PCI ASSESSMENT"));

                // Assigned on the shared style object before AddCoverTable is called on it.
                _reportStyle.ReportName = new List<string> { IL8N.IL8NHelper._getstring(category, "S16", "PCI Assessment"), IL8N.IL8NHelper._getstring(category, "S15", reportName) };

                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Get issue details for old data and new data
                List<IssueDetail> oldIssueDetailList = null;

                // The old issue list must be built before the new one, because the new call
                // receives it for per-type comparison; the old call itself gets null, so it is not
                // compared with anything further back.
                if (oldData != null)
                {
                    oldIssueDetailList = GetIssueDetails(oldData, oldSa, oldWifiScans, externalScansOld, oldSurveys, null, oldIssueExceptionWorksheet, savedServices, oldInternalScans);
                    if (oldSurveyIssues != null)
                    {
                        // Survey issues are appended after detection and sorting, so they bypass
                        // HasIssue and keep their position at the end of the list.
                        oldIssueDetailList.AddRange(oldSurveyIssues);
                    }
                }

                List<IssueDetail> newIssueDetailList = GetIssueDetails(data, sa, wifiScans, externalScans, newSurveys, oldIssueDetailList, newIssueExceptionWorksheet, savedServices, internalScans);

                if (newSurveyIssues != null)
                {
                    newIssueDetailList.AddRange(newSurveyIssues);
                }

                // Baseline adjustment needs both the flag and an earlier assessment; with
                // isBaseline set but no oldData it is skipped.
                if (isBaseline && oldIssueDetailList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(newIssueDetailList, oldIssueDetailList);
                }

                // Write management plan
                if (oldData != null)
                {
                    // With an earlier assessment, its run date feeds the "changes to the
                    // assessment done on" sentence; otherwise the current run date is passed but
                    // not printed, since oldIssueList is null.
                    ManagementPlan(doc, newIssueDetailList, oldIssueDetailList, oldData.runDate);
                }
                else
                {
                    ManagementPlan(doc, newIssueDetailList, null, data.runDate);
                }

                // Save the document to the stream
                doc.Save(outStream);

            }
            catch (Exception e)
            {
                // The error is logged and swallowed; because Save is the last step, a failure
                // before it leaves outStream without a document and the caller sees no exception.
                ReportLogger.Log("Error generating document: " + e);
            }

            // Sits outside the try so the original culture is restored after both success and a
            // caught exception.
            System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        /// <summary>
        /// Creates one PciIssueDetail per PciIssueType enum value, attaches any worksheet exception
        /// note and the matching old issue, keeps only those for which Issue.HasIssue returns true,
        /// and returns them in descending comparer order.
        /// </summary>
        private static List<IssueDetail> GetIssueDetails(SQLite.Data.AssessmentData data, SecurityAssessment sa, List<WifiScan> wifiScans, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> externalScans, List<NetworkAssessment.Survey.Model.Survey> surveys, List<IssueDetail> oldIssueList, NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet, string[] savedServices, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans)
        {
            List<IssueDetail> issueList = new List<IssueDetail>();

            // obtaining exceptions from worksheet.
            Dictionary<string, string> mitigationExceptionDictionary = new Dictionary<string, string>();
            // Only topics in a category named exactly "PCI Compliance" count; a topic needs at
            // least one tag and a non-empty note, and its first tag is the key that must equal an
            // issue type's enum name.
            if (issueExceptionWorksheet != null)
            {
                foreach (var cat in issueExceptionWorksheet.Categories)
                {
                    if (cat.Name == "PCI Compliance")
                    {
                        foreach (var topic in cat.Topics)
                        {
                            if (topic.Tags.Count() > 0 && !string.IsNullOrEmpty(topic.GetNote()))
                            {
                                var issueKey = topic.Tags[0];
                                // When several topics share a first tag, the first topic's note is
                                // kept and later ones are ignored.
                                if (!mitigationExceptionDictionary.ContainsKey(issueKey))
                                {
                                    mitigationExceptionDictionary.Add(issueKey, topic.GetNote());
                                }
                            }
                        }
                    }
                }
            }

            Dictionary<Issue.PciIssueType, PciIssueDetail> oldIssueDictionary = new Dictionary<Issue.PciIssueType, PciIssueDetail>();
            // Indexes the previous run's issues by type; if a type appears twice, the first entry
            // wins.
            if (oldIssueList != null)
            {
                foreach (var issue in oldIssueList)
                {
                    if (!oldIssueDictionary.ContainsKey((issue as PciIssueDetail).IssueType))
                    {
                        oldIssueDictionary.Add((issue as PciIssueDetail).IssueType, (issue as PciIssueDetail));
                    }
                }
            }

            // Retrieving issues
            foreach (Issue.PciIssueType issue in Enum.GetValues(typeof(Issue.PciIssueType)))
            {
                PciIssueDetail issueDetail = new PciIssueDetail();
                issueDetail.IssueType = issue;

                // Matches by enum name with the dictionary's default ordinal, case-sensitive
                // comparison, so a tag differing only in case gets no mitigation reason.
                if (mitigationExceptionDictionary.ContainsKey(issueDetail.IssueType.ToString()))
                {
                    issueDetail.MitigationReason = mitigationExceptionDictionary[issueDetail.IssueType.ToString()];
                }

                PciIssueDetail oldIssue = null;

                if (oldIssueDictionary.ContainsKey(issueDetail.IssueType))
                {
                    oldIssue = oldIssueDictionary[issueDetail.IssueType];
                }

                // issueDetail is passed by ref, so HasIssue can fill or replace it; the detail is
                // kept only when HasIssue returns true.
                if (Issue.HasIssue(ref issueDetail, data, sa, wifiScans, externalScans, surveys, oldIssue, savedServices, internalScans))
                {
                    issueList.Add(issueDetail);
                }
            }

            // Sort orders ascending by IssueDetailComparer, and Reverse then puts the item the
            // comparer ranks highest first; List.Sort is not stable, so the order among ties is
            // not fixed.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();

            return issueList;
        }

        /// <summary>
        /// Maps a 0-style score to a risk logo using the same thresholds as the banding in
        /// ManagementPlan: 71 and above gives High, 51–70 gives Medium, and 50 or below (including
        /// negatives) gives Low; for example 70 yields Medium and 71 yields High.
        /// </summary>
        private static Run GetDescription(int number)
        {
            Run retRun = new Run();
            if (number > 70)
            {
                retRun = OfficeWordAPIUtil.RiskLevelLogo_High();
            }
            else if (number > 50)
            {
                retRun = OfficeWordAPIUtil.RiskLevelLogo_Medium();
            }
            else
            {
                retRun = OfficeWordAPIUtil.RiskLevelLogo_Low();
            }
            return retRun;
        }

        /// <summary>
        /// Sorts the caller's list in place, highest first by PciIssueDetailComparer, and appends
        /// one four-column table with a header row and one row per issue that has no mitigation
        /// reason.
        /// </summary>
        private static void ManagementPlanTable(WordDocument doc, List<PciIssueDetail> issueList)
        {
            issueList.Sort(new PciIssueDetailComparer());
            issueList.Reverse();

            // Widths for the score, recommendation, severity and probability columns in that
            // order; the header row and every data row use the same array.
            int[] colWidth = new int[] { 10, 60, 12, 20 };

            // Create table and rows
            Table table = OfficeWordAPIUtil.BasicTable();

            // Create and format headers
            Paragraph[] headersText =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("PCI Management Plan", "S2", "Risk Score"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("PCI Management Plan", "S3", "Recommendation"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("PCI Management Plan", "S4", "Severity"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("PCI Management Plan", "S5", "Probability"), HorizontalAlignmentType.Center, true, false, false)
            };

            OfficeWordAPIUtil.CreateHeaderRow(headersText, colWidth, IL8N.IL8NHelper._getstring("PCI Management Plan", "S6", "Bottom"), table);


            // Rows are written only from issuesWithoutExceptions, so an issue carrying a
            // mitigation reason gets no row in this table.
            List<PciIssueDetail> issuesWithoutExceptions = new List<PciIssueDetail>();
            List<PciIssueDetail> issuesWithExceptions = new List<PciIssueDetail>();

            //Split between issues with and without exceptions
            foreach (var issue in issueList)
            {
                if (!string.IsNullOrEmpty(issue.MitigationReason))
                {
                    issuesWithExceptions.Add(issue);
                }
                else
                {
                    issuesWithoutExceptions.Add(issue); ;
                }
            }


            //Handling no exceptions issues
            foreach (PciIssueDetail issue in issuesWithoutExceptions)
            {
                // One paragraph per column in colWidth order; the severity and probability
                // paragraphs are replaced further down before the row is created.
                Paragraph[] rows = new Paragraph[]
                {
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false)
                };

                // The score is shown bold at eight points above the default font size.
                Run scoreText = OfficeWordAPIUtil.CreateRun(issue.Score.ToString() ?? "", true, false, false);
                if (!string.IsNullOrEmpty(issue.MitigationReason))
                {
                    scoreText.SingleStrikethrough = Independentsoft.Office.ExtendedBoolean.True;
                }
                scoreText = OfficeWordAPIUtil.ChangeRunFont(scoreText, OfficeWordAPIUtil.DefaultFontSize + 8, true);
                rows[0].Add(scoreText);

                // putting recommendation before additional info.
                if (!String.IsNullOrEmpty(issue.Cfr))
                {
                    // The Cfr text goes first in bold on its own line, ahead of the
                    // recommendation.
                    Run cfrText = OfficeWordAPIUtil.CreateRun(issue.Cfr, true, false, false);
                    Run breakCfrText = new Run();
                    breakCfrText.Add(new Break());
                    rows[1].Add(cfrText);
                    rows[1].Add(breakCfrText);
                }

                // Preformatted RecommendationRuns take precedence; the plain Recommendation string
                // is used only when that list is null or empty.
                if (issue.RecommendationRuns != null && issue.RecommendationRuns.Count > 0)
                {
                    foreach (var recom in issue.RecommendationRuns)
                    {
                        var phrase = OfficeWordAPIUtil.ChangeRunFont(recom);
                        rows[1].Add(recom);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(issue.Recommendation))
                    {
                        rows[1].Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation, false, false, false));
                    }
                }

                // Two breaks give a blank line between the recommendation and the additional
                // information; endRecomText is a single break, and that same Run instance is added
                // after each checklist line.
                Run divisionText = new Run();
                divisionText.Add(new Break());
                divisionText.Add(new Break());

                Run endRecomText = new Run();
                endRecomText.Add(new Break());
                // Counter cycling 0→1→2→0 over AdditionalInformationRuns, so that only the middle
                // run of each group of three is written. With six runs, for example, indexes 0 and
                // 3 are passed over at 0, indexes 1 and 4 are written at 1, and indexes 2 and 5
                // reset the counter to 0 without being written.
                int symbolChangeController = 0;

                if (issue.AdditionalInformationRuns != null && issue.AdditionalInformationRuns.Count > 0)
                {
                    rows[1].Add(divisionText);
                    foreach (var addInfo in issue.AdditionalInformationRuns)
                    {
                        var phrase = OfficeWordAPIUtil.ChangeRunFont(addInfo);
                        Run spacingText = OfficeWordAPIUtil.CreateRun("     ", false, false, false);
                        Run inBetweenSpacing = OfficeWordAPIUtil.CreateRun("  ", false, false, false);
                        if (symbolChangeController == 1)
                        {
                            // A struck-through run is drawn with a checked box and any other run
                            // with an empty box; each line is indented five spaces, has two spaces
                            // between box and text, and ends with a break.
                            if (addInfo.SingleStrikethrough == Independentsoft.Office.ExtendedBoolean.True)
                            {
                                Run boxWithCheck = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                rows[1].Add(spacingText);
                                rows[1].Add(boxWithCheck);
                                rows[1].Add(inBetweenSpacing);
                                rows[1].Add(phrase);
                                rows[1].Add(endRecomText);
                            }
                            else
                            {
                                Run boxNoCheck = OfficeWordAPIUtil.BoxParagraph();
                                rows[1].Add(spacingText);
                                rows[1].Add(boxNoCheck);
                                rows[1].Add(inBetweenSpacing);
                                rows[1].Add(phrase);
                                rows[1].Add(endRecomText);
                            }
                        }
                        else if (symbolChangeController == 2)
                        {
                            symbolChangeController = 0;
                            continue;
                        }
                        symbolChangeController = symbolChangeController + 1;
                    }
                }
                else
                {
                    // The plain AdditionalInformation text is the fallback, set off by a blank
                    // line; when there is neither form of additional text, a single break closes
                    // the cell.
                    if (!string.IsNullOrEmpty(issue.AdditionalInformation))
                    {
                        rows[1].Add(divisionText);
                        rows[1].Add(OfficeWordAPIUtil.CreateRun(issue.AdditionalInformation, false, false, false));
                    }
                    else
                    {
                        rows[1].Add(endRecomText);
                    }
                }

                if (!string.IsNullOrEmpty(issue.MitigationReason))
                {
                    Run space = new Run();
                    space.Add(new Break());
                    Run exemptionText = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S7", "Exception Explanation: "), true, false, false);
                    Run noteText = OfficeWordAPIUtil.CreateRun(issue.MitigationReason, false, false, false);
                    rows[1].Add(space);
                    rows[1].Add(exemptionText);
                    rows[1].Add(noteText);
                }

                // Severity and probability become logos through GetDescription; a severity of 65,
                // for example, gives the Medium logo.
                rows[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                rows[2].Add(GetDescription(issue.Severity));
                rows[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                rows[3].Add(GetDescription(issue.Probability));

                OfficeWordAPIUtil.CreateRow(rows, colWidth, table, "", 1);
            }

            // The table is appended only after all rows are built, so each call adds exactly one
            // table, even when it holds only the header row.
            doc.Body.Add(table);    // Add table to document body.
        }

        /// <summary>
        /// Writes the heading and the introduction, an optional note about the earlier assessment,
        /// and then one header table and issue table per non-empty risk band, in the order high,
        /// medium, low.
        /// </summary>
        public static void ManagementPlan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, DateTime oldAdRunDate)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring("PCI Management Plan", "S8", "Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring("PCI Management Plan", "S9", "The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority.  Fixing issues with lower Risk Scores will not lower the global Risk Score, but will reduce the global Issue Score.  To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The historic note appears only when an earlier issue list exists; the date is
            // formatted with the thread culture set in GenerateAssessmentDocument.
            if (oldIssueList != null)
            {
                Run historicRun1 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("PCI Management Plan", "S10", "This Management Plan report reflects changes to the assessment done on "), false, false, false);
                Run historicRun2 = OfficeWordAPIUtil.CreateRun(oldAdRunDate.ToShortDateString(), false, false, true);
                Run historicRun3 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("PCI Management Plan", "S11", ".  Items that have been fixed or remediated are crossed out."), false, false, false);

                Paragraph paragraph = new Paragraph();
                paragraph.Add(historicRun1);
                paragraph.Add(historicRun2);
                paragraph.Add(historicRun3);
                doc.Body.Add(paragraph);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<PciIssueDetail> highIssueList = new List<PciIssueDetail>();
            List<PciIssueDetail> mediumIssueList = new List<PciIssueDetail>();
            List<PciIssueDetail> lowIssueList = new List<PciIssueDetail>();
            // Each element is cast to PciIssueDetail by the foreach, so an element of any other
            // IssueDetail type throws InvalidCastException.
            foreach (PciIssueDetail tmp in issueList)
            {
                // Banding by Score: above 70 is high, 51–70 is medium, and 50 or below is low (for
                // example 85 → high, 70 → medium, 50 → low). An issue with a non-empty
                // MitigationReason is left out of every band.
                if (tmp.Score > 70)
                {
                    if (string.IsNullOrEmpty(tmp.MitigationReason))
                    {
                        highIssueList.Add(tmp);
                    }
                }
                else if (tmp.Score > 50)
                {
                    if (string.IsNullOrEmpty(tmp.MitigationReason))
                    {
                        mediumIssueList.Add(tmp);
                    }

                }
                else
                {
                    if (string.IsNullOrEmpty(tmp.MitigationReason))
                    {
                        lowIssueList.Add(tmp);
                    }
                }
            }

            // Each band that is not empty gets its localized risk header table, spacing paragraphs
            // before and after it, and then its issue table.
            if (highIssueList.Count > 0)
            {
                Table headerTable = OfficeWordAPIUtil.RiskTableHeaders(IL8N.IL8NHelper._getstring("PCI Management Plan", "S12", "High"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(headerTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                ManagementPlanTable(doc, highIssueList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (mediumIssueList.Count > 0)
            {
                Table headerTable = OfficeWordAPIUtil.RiskTableHeaders(IL8N.IL8NHelper._getstring("PCI Management Plan", "S13", "Medium"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(headerTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                ManagementPlanTable(doc, mediumIssueList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (lowIssueList.Count > 0)
            {
                Table headerTable = OfficeWordAPIUtil.RiskTableHeaders(IL8N.IL8NHelper._getstring("PCI Management Plan", "S14", "Low"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(headerTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                ManagementPlanTable(doc, lowIssueList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            // When every band is empty, including the case where all issues carry exceptions, a
            // single "No issues detected" line is written, taken from the "Asset Detail"
            // localization category.
            if (highIssueList.Count + mediumIssueList.Count + lowIssueList.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }
    }
}
