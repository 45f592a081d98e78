/*
 * Builds a localized Word "Management Plan" report from security assessment results and returns it
 * as bytes or writes it to a stream. GenerateAssessmentDocument sets the thread culture and page
 * setup and writes the cover. It then builds the current issue list and, when previous assessment
 * data exists, a previous one, and passes both to one of the two ManagementPlan overloads.
 * ManagementPlan sorts issues without a mitigation reason into High (score above 70), Medium
 * (above 50) and Low buckets, and each bucket is drawn by ManagementPlanTable. The static
 * _reportStyle is shared by every call and is replaced at the start of each generation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NetworkAssessment.Util;
using System.Threading;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;

using Independentsoft.Office;
namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class SecurityManagementPlan
    {
        /// <summary>
        /// Assigned from the reportStyle argument at the start of GenerateAssessmentDocument,
        /// before any header, page size or cover step reads it, so a later generation replaces the
        /// style seen by an earlier one.
        /// </summary>
        private static IReportStyle _reportStyle;
        /// <summary>
        /// Category key for every IL8NHelper lookup here except the shared "No issues detected"
        /// text, which uses the "Asset Detail" category.
        /// </summary>
        private static string category = "Security Management Plan";
        /// <summary>
        /// Writes the document into a MemoryStream and returns its contents. Errors are caught and
        /// logged inside GenerateAssessmentDocument, and Save is its last step, so a failed
        /// generation returns an empty array instead of throwing.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme,IReportStyle reportStyle, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment? oldData, OpenVasBuilder? oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail>? oldSurveyIssues, Survey.Model.Survey? oldIssueExceptionWorksheet, string reportName = "Security Management Plan", bool isBaseline = false)
        {
            var stream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, stream, data, reportParameterCollection, openVasBuilder, internalScans, oldInternalScans, wifiScans, surveyIssues, issueExceptionWorksheet, oldData, oldOpenVasBuilder, oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet, reportName, isBaseline);
            return stream.ToArray();
        }

        /// <summary>
        /// Sets culture and page layout, adds headers and the cover, builds the issue lists,
        /// renders the plan and saves. The culture is restored once all of this has finished,
        /// whether the try block completed or its exception was caught and logged.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme,IReportStyle reportStyle,
            Stream outStream, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection,
            OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans,
            List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment? oldData, OpenVasBuilder? oldOpenVasBuilder, List<WifiScan> oldWifiScans,
            List<IssueDetail>? oldSurveyIssues, Survey.Model.Survey? oldIssueExceptionWorksheet, string reportName = "Security Management Plan",
            bool isBaseline = false)
        {
            
            // Saved so the caller's culture can be put back; the report culture affects date and
            // number formatting, such as Score.ToString, for the rest of this call.
            var originalCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                // An empty or null Culture falls back to "en-US". A culture name that .NET does
                // not recognise throws here, which the catch below logs, and nothing is saved to
                // the stream.
                if (string.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);
                // Portrait must be set before GetPortraitPageSize and the header setup read the
                // shared style.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                var reportBuilder = new OfficeWordAPIUtil(theme);
                var chartsAndGraphs = new ChartsAndGraphs(theme);
                var document = new WordDocument();
                var margins = OfficeWordAPIUtil.Margins;
                var section = new Section {PageMargins = margins, PageSize = _reportStyle.GetPortraitPageSize()};
                document.Body.Section = section;
                document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // Set the Header
                if (reportName == "Security Management Plan")
                {
                    // Only the default English name is swapped for its localized form; any custom
                    // reportName passed in is used as given.
                    reportName = IL8NHelper._getstring(category, "S1", "Security Management Plan");
                }
                _reportStyle.SetHeadersAndFooters(document, reportName, IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT"));
                // Two title strings for the cover, set before AddCoverTable because the cover
                // reads them from the style.
                _reportStyle.ReportName = [IL8NHelper._getstring(category, "S3", "Security Assessment"), reportName];
                _reportStyle.AddCoverTable(document);
                OfficeWordAPIUtil.AddPageBreak(document);
                List<IssueDetail> oldIssueList = null ;
                // Previous data counts only if it has a real run date. If RunDate is
                // DateTime.MinValue, oldIssueList stays null, yet the comparison overload below is
                // still chosen because oldData is non-null.
                if (oldData != null && oldData.RunDate > DateTime.MinValue)
                {
                    // Built first, with null for its own previous list, because the current list
                    // below takes this list as its last argument.
                    oldIssueList = SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(oldData, reportParameterCollection, oldOpenVasBuilder, oldInternalScans, oldWifiScans, oldIssueExceptionWorksheet, null);
                    if (oldSurveyIssues != null)
                    {
                        oldIssueList.AddRange(oldSurveyIssues);
                    }
                }

                // Receives the previous issues, possibly null, so the current list is built with
                // the earlier assessment available for comparison.
                var issueList = SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(data,
                    reportParameterCollection, openVasBuilder, internalScans, wifiScans, issueExceptionWorksheet, oldIssueList);
                if (surveyIssues != null)
                {
                    issueList.AddRange(surveyIssues);
                }

                // Runs after survey issues have been appended to both lists, so survey issues take
                // part in the baseline adjustment; it is skipped when there is no previous list.
                if (isBaseline && oldIssueList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }
                
                
                // The choice follows oldData alone. Example: oldData present with a MinValue run
                // date gives the four-argument overload with a null oldIssueList, so the "changes
                // from" paragraph is left out.
                if (oldData != null)
                {

                    ManagementPlan(document, issueList, oldIssueList, reportStyle.GetDateFormatted(oldData.RunDate));
                }
                else
                {
                    ManagementPlan(document, issueList);
                }


                // Saved only after the whole body is built; any earlier exception skips this and
                // leaves outStream untouched.
                document.Save(outStream);
            }
             catch (Exception ex)
            {
                ReportLogger.Log("Error generating document: " + ex);
            }

            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Maps a 0–100 style value to a risk logo run with the same cut-offs as the buckets: 71
        /// gives High, 70 or 51 gives Medium, 50 or below (including negatives) gives Low. The
        /// initial empty Run is always replaced.
        /// </summary>
        private static Run GetDescription(int number)
        {
            // Sets the Description in there based on the result
            var result = new Run();
            if (number > 70)
            {
                result = OfficeWordAPIUtil.RiskLevelLogo_High();
            }
            else if (number > 50)
            {
                result = OfficeWordAPIUtil.RiskLevelLogo_Medium();
            }
            else
            {
                result = OfficeWordAPIUtil.RiskLevelLogo_Low();
            }

            return result;
        }
        /// <summary>
        /// Comparison variant: writes the heading and intro and, when oldIssueList is non-null, a
        /// sentence naming the previous assessment date. Then it renders the three risk buckets, or
        /// a "No issues detected" line when every bucket is empty.
        /// </summary>
        public static void ManagementPlan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail>? oldIssueList, String oldAdRunDateFormatted)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category,"S13","Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the global Risk Score, but will reduce the Overall Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."),
                HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (oldIssueList != null)
            {
                // The sentence is split into three runs so the date between them can be formatted
                // differently from the surrounding text.
                Run runs = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S21", "This plan reflects changes from the Management Plan from the assessment on") + " ");
                Run runadRunDateFormatted = OfficeWordAPIUtil.CreateRun(oldAdRunDateFormatted, false, false, true);
                Run runsy = OfficeWordAPIUtil.CreateRun(". " + IL8NHelper._getstring(category, "S22", "Items that have been addressed are crossed out."));
                Paragraph infoparagraph = new Paragraph();
                infoparagraph.Add(runs);
                infoparagraph.Add(runadRunDateFormatted);
                infoparagraph.Add(runsy);
                doc.Body.Add(infoparagraph);
            }
            List<IssueDetail> high_risk = new List<IssueDetail>();
            List<IssueDetail> medium_risk = new List<IssueDetail>();
            List<IssueDetail> low_risk = new List<IssueDetail>();
            // Issues with a non-empty MitigationReason are dropped from every bucket. Example:
            // score 71 with no reason goes to High, and score 60 with a reason appears nowhere.
            foreach (var issue in issueList)
            {
                if (issue.Score > 70)
                {
                    if (String.IsNullOrEmpty(issue.MitigationReason))
                    {
                        high_risk.Add(issue);
                    }
                }
                else if (issue.Score > 50)
                {
                    if (String.IsNullOrEmpty(issue.MitigationReason))
                    {
                        medium_risk.Add(issue);
                    }
                }
                else
                {
                    if (String.IsNullOrEmpty(issue.MitigationReason))
                    {
                        low_risk.Add(issue);
                    }
                }

            }
            // Each non-empty bucket gets its own risk header table and issue table, padded by
            // empty paragraphs; an empty bucket adds nothing.
            if (high_risk.Count > 0)
            {
                Table riskHeadersTable1 = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(riskHeadersTable1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, high_risk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (medium_risk.Count > 0)
            {
                Table riskHeadersTable2 = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(riskHeadersTable2);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, medium_risk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (low_risk.Count > 0)
            {
                Table riskHeadersTable3 = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(riskHeadersTable3);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, low_risk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            // Also true when issues exist but all carry a mitigation reason, so that case prints
            // "No issues detected" as well.
            if (high_risk.Count + medium_risk.Count + low_risk.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".",
                    HorizontalAlignmentType.Justify, false, true, false);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Renders one bucket as a four-column table. The list is sorted in place, which changes
        /// the caller's bucket, then reversed, so the item IssueDetailComparer places last is
        /// printed first.
        /// </summary>
        private static void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList)
        {
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();
            // The widths follow the column order of the headers and of every row: score,
            // recommendation, severity, probability.
            int[] colWidths = [10, 60, 12, 20]; // 102 is to Final Size of 100
            Table table = OfficeWordAPIUtil.BasicTable();
            // Lets the table rows break across pages.
            table.CantSplit = ExtendedBoolean.False;
            Paragraph[] colHeaders = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Risk Score"), bold: true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Recommendation"),
                        HorizontalAlignmentType.Justify, bold:true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Severity"),
                        bold: true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Probability"),
                        bold: true)
            };

            OfficeWordAPIUtil.CreateHeaderRow(colHeaders, colWidths, "Center", table);

            foreach (var assessment in issueList)
            {
                Paragraph[] colvalues = new Paragraph[4];
                colvalues[0] = OfficeWordAPIUtil.CreateParagraph("", bold: true);
                // The score run is created for every issue but is used only inside the unmitigated
                // branch, enlarged 8 points above the default font size.
                Run scores = OfficeWordAPIUtil.CreateRun(assessment.Score.ToString() ?? "", true);

                // An issue with a mitigation reason produces no row at all; the table header is
                // still added.
                if (String.IsNullOrEmpty(assessment.MitigationReason))
                {

              
                    scores = OfficeWordAPIUtil.ChangeRunFont(scores, OfficeWordAPIUtil.DefaultFontSize + 8, true);
                    colvalues[0].Add(scores);
                    colvalues[1] = new Paragraph();
                    // When present, the Cfr text is shown in bold on its own line above the
                    // recommendation.
                    if (!string.IsNullOrEmpty(assessment.Cfr))
                    {
                        Run cfrs = OfficeWordAPIUtil.CreateRun(assessment.Cfr, true);
                        Run breaks = new Run();
                        breaks.Add(new Break());
                        colvalues[1].Add(cfrs);
                        colvalues[1].Add(breaks);
                    }
                    // Prebuilt recommendation runs take precedence, and the plain Recommendation
                    // string is used only when there are none.
                    if (assessment.RecommendationRuns != null && assessment.RecommendationRuns.Count > 0)
                    {
                        foreach (var run in assessment.RecommendationRuns)
                        {
                            colvalues[1].Add(run);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(assessment.Recommendation))
                        {
                            colvalues[1].Add(OfficeWordAPIUtil.CreateRun(assessment.Recommendation));
                        }
                    }


                    // breakss (two breaks) leaves a blank line before the additional information,
                    // and breaksss (one break) ends each line. The same Run objects are added to
                    // the paragraph more than once.
                    Run breakss = new Run();
                    breakss.Add(new Break());
                    breakss.Add(new Break());
                    Run breaksss = new Run();
                    breaksss.Add(new Break());
                    // y cycles 0→1→2→0 over AdditionalInformationRuns, and only runs seen while y
                    // is 1 are drawn. Example: six runs, indexes 0–5, draw only indexes 1 and 4;
                    // indexes 0 and 3 are skipped by y++, and indexes 2 and 5 reset y.
                    var y = 0;
                    if (assessment.AdditionalInformationRuns != null && assessment.AdditionalInformationRuns.Count > 0)
                    {
                        colvalues[1].Add(breakss);
                        foreach (var run in assessment.AdditionalInformationRuns)
                        {
                            // The strike test below reads the original run, while the paragraph
                            // receives the run returned by ChangeRunFont.
                            Run run1 = OfficeWordAPIUtil.ChangeRunFont(run);
                            Run runss = OfficeWordAPIUtil.CreateRun("     ");
                            Run runSymbol = OfficeWordAPIUtil.CreateRun("  ");
                            if (y == 1)
                            {
                                // An unstruck run gets a checked box, and a struck-through run
                                // gets an empty box. Both paths leave y at 2, one through the y++
                                // before continue and the other through the y++ after the if.
                                if (run.SingleStrikethrough == ExtendedBoolean.False)
                                {
                                    var box1 = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                    colvalues[1].Add(runss);
                                    colvalues[1].Add(box1);
                                    colvalues[1].Add(runSymbol);

                                    colvalues[1].Add(run1);
                                    colvalues[1].Add(breaksss);
                                    y++;
                                    continue;
                                }
                                else
                                {
                                    var box = OfficeWordAPIUtil.BoxParagraph();
                                    colvalues[1].Add(runss);
                                    colvalues[1].Add(box);
                                    colvalues[1].Add(runSymbol);
                                    colvalues[1].Add(run1);
                                    colvalues[1].Add(breaksss);
                                }
                            }
                            else if (y == 2)
                            {
                                y = 0;
                                continue;
                            }

                            y++;
                        }
                    }
                    else
                    {
                        // Plain-text fallback: a blank line and then the text, or a single break
                        // when there is no additional information either.
                        if (!string.IsNullOrEmpty(assessment.AdditionalInformation))
                        {
                            colvalues[1].Add(breakss);
                            colvalues[1].Add(OfficeWordAPIUtil.CreateRun(assessment.AdditionalInformation));
                        }
                        else
                        {
                            colvalues[1].Add(breaksss);
                        }
                    }

                    // Severity and probability are shown as risk logos using GetDescription's
                    // 70/50 cut-offs, not as numbers.
                    colvalues[2] = OfficeWordAPIUtil.CreateParagraph("", bold: true);
                    colvalues[2].Add(GetDescription(assessment.Severity));
                    colvalues[3] = OfficeWordAPIUtil.CreateParagraph("", bold: true);
                    colvalues[3].Add(GetDescription(assessment.Probability));
                    OfficeWordAPIUtil.CreateRow(colvalues, colWidths, table, "", 1);
                }

            }

            // Added after every row is built, so the whole bucket appears as one table following
            // its risk header.
            doc.Body.Add(table);
        }

        /// <summary>
        /// Variant without a previous assessment: the same bucketing and tables, with no comparison
        /// sentence. Its intro uses the same localization key S14 as the other overload, so
        /// whenever a translation for S14 exists, both overloads print the same text and only their
        /// fallback wording differs.
        /// </summary>
        public static void ManagementPlan(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category,"S13","Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "The Management Plan is a special presentation of Issues and Risk by their criticality.  The Management Plan provides guidance for which issues to address by priority.  Fixing lower issues will not affect the overall risk score, but will affect the overall issue score.  Overall risk is mitigated by fixing issues with higher risk scores first."),
                HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            List<IssueDetail> high_risk = new List<IssueDetail>();
            List<IssueDetail> medium_risk = new List<IssueDetail>();
            List<IssueDetail> low_risk = new List<IssueDetail>();
            foreach (var issue in issueList)
            {
                if (issue.Score > 70)
                {
                    if (String.IsNullOrEmpty(issue.MitigationReason))
                    {
                        high_risk.Add(issue);
                    }
                }
                else if (issue.Score > 50)
                {
                    if (String.IsNullOrEmpty(issue.MitigationReason))
                    {
                        medium_risk.Add(issue);
                    }
                }
                else
                {
                    if (String.IsNullOrEmpty(issue.MitigationReason))
                    {
                        low_risk.Add(issue);
                    }
                }

            }
            if (high_risk.Count > 0)
            {
                Table riskHeadersTable1 = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(riskHeadersTable1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, high_risk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (medium_risk.Count > 0)
            {
                Table riskHeadersTable2 = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(riskHeadersTable2);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, medium_risk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (low_risk.Count > 0)
            {
                Table riskHeadersTable3 = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(riskHeadersTable3);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, low_risk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (high_risk.Count + medium_risk.Count + low_risk.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".",
                    HorizontalAlignmentType.Justify, false, true, false);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }
    }
}
