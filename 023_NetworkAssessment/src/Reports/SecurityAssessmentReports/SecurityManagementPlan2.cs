/*
 * Builds a Word security report whose body is a management plan of open issues grouped into high,
 * medium and low risk tables. GenerateAssessmentDocument sets the thread culture, prepares a
 * portrait document with styles, headers, footers and a cover table, and collects current issues
 * from the assessment data, scans and surveys. It does the same for prior data when present, so
 * that one ManagementPlan overload can add a note naming the earlier assessment date.
 * ManagementPlan splits issues into tiers by score and hands each non-empty tier to
 * ManagementPlanTable, which sorts it and writes one row per issue. The static _reportStyle is set
 * at the start of each generation and read by the steps after it.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Table = Independentsoft.Office.Word.Tables.Table;
using Run = Independentsoft.Office.Word.Run;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Util;
using NetworkAssessment.Survey;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class SecurityManagementPlan2
    {
        /// <summary>
        /// Style for the generation in progress; it is static, so every call to
        /// GenerateAssessmentDocument replaces the value that all later steps read.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Runs the full generation into an in-memory buffer and returns its contents. Failures are
        /// only logged inside GenerateAssessmentDocument, so a failure before the save yields an
        /// empty array instead of an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment data,
            Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues,
            Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet,
            string reportName = "Security Management Plan", bool isBaseline = false)
        {
            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, data, reportParameterCollection, openVasBuilder, internalScans, oldInternalScans ,wifiScans, surveyIssues, issueExceptionWorksheet,
                oldData, oldOpenVasBuilder, oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet, reportName, isBaseline);

            return outStream.ToArray();
        }

        /// <summary>
        /// Writes the finished document to outStream. The "old" arguments describe a prior
        /// assessment and may be null; they only affect which issues are compared and whether a
        /// change note is printed. The thread culture is changed for the run and put back before
        /// returning.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SecurityAssessment data,
            Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues,
            Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet,
            string reportName = "Security Management Plan", bool isBaseline = false)
        {
            // Saves the thread's formatting culture so it can be restored at the end, because the
            // report switches it to the assessment's culture.
            var currentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;


            _reportStyle = reportStyle;
            try
            {
                

                // An empty or null data.Culture falls back to en-US; otherwise the stored culture
                // name is used, so dates and numbers in the report follow the assessment's locale.
                if (string.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                // The report is portrait only, and this must be set before the header, footer and
                // page-size calls that read the style.
                _reportStyle.IsLandscape = false;

                _reportStyle.HeaderPadding = 80;

                var officeWordAPIUtil = new OfficeWordAPIUtil(theme);

                var chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                // Margins come from the shared utility, and the portrait page size comes from the
                // style just set, so both sections of layout agree with the style's orientation.
                PageMargins margins = OfficeWordAPIUtil.Margins;


                Section section1 = new Section();

                section1.PageMargins = margins;

                section1.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section1;

                // The modernized style set supplies named styles such as "Heading 1" that the
                // management plan heading relies on later.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Only the default English title is swapped for its localized text; a
                // caller-supplied custom name is used unchanged.
                if (reportName == "Security Management Plan")
                {
                    reportName = IL8N.IL8NHelper._getstring(category, "S1", "Security Management Plan");
                }

                // Headers and footers are attached before any body content, and the cover table is
                // added before a page break so the plan starts on a new page.
                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName,  IL8N.IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT"), reportStyle, theme, "");
                _reportStyle.ReportName = new List<string>() { IL8N.IL8NHelper._getstring(category, "S3", "Security Assessment"), reportName };
                //Adding the cover table first
                _reportStyle.AddCoverTable(doc);
                //Adding page break to go to table of contents
                OfficeWordAPIUtil.AddPageBreak(doc);


                // Stays null unless a prior assessment with a real run date exists; a null value
                // later suppresses baseline adjustment and the change note.
                List<IssueDetail> oldSecurityIssues = null;

                // A RunDate equal to DateTime.MinValue is treated as "no prior run", so prior data
                // that was never run adds no comparison issues.
                if (oldData != null && oldData.RunDate > DateTime.MinValue)
                {
                    // Prior issues are built without a comparison list (null last argument), and
                    // survey issues from the prior run are appended to them.
                    oldSecurityIssues = SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(oldData, reportParameterCollection, oldOpenVasBuilder, oldInternalScans, oldWifiScans, oldIssueExceptionWorksheet, null);
                    if (oldSurveyIssues != null)
                    {
                        oldSecurityIssues.AddRange(oldSurveyIssues);
                    }
                }

                // Current issues are built with the prior list passed in, which lets the issue
                // builder relate current items to earlier ones before survey issues are appended.
                List<IssueDetail> securityIssues = SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(data, reportParameterCollection, openVasBuilder, internalScans, wifiScans, issueExceptionWorksheet, oldSecurityIssues);
                if (surveyIssues != null)
                {
                    securityIssues.AddRange(surveyIssues);
                }

                // Baseline adjustment needs both the flag and a prior issue list; either one alone
                // leaves the current issues as built.
                if (isBaseline && oldSecurityIssues != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(securityIssues, oldSecurityIssues);
                }

                // The comparison overload is chosen whenever oldData is present, even if its run
                // date was MinValue; in that case the old list is null and the change note is left
                // out.
                if (oldData != null)
                {
                    ManagementPlan(doc, securityIssues, oldSecurityIssues, reportStyle.GetDateFormatted(oldData.RunDate)); 

                }
                else
                {
                    ManagementPlan(doc, securityIssues);
                }

                //Writing all data to a stream
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so callers get no signal beyond a missing
                // or empty output.
                global::NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + ex);
            }
            // Runs after both success and the catch, since every exception is caught above, so the
            // caller's culture is always restored.
            System.Threading.Thread.CurrentThread.CurrentCulture = currentUICulture;
        }


        #region Management Plan
        /// <summary>
        /// Localization category passed to every string lookup in this region, so the keys S1 to
        /// S23 resolve against this report's text set.
        /// </summary>
        private static string category = "Security Management Plan";

        /// <summary>
        /// Maps a 0–100 style number to a risk badge run with the same thresholds as the tiers: 71
        /// gives High, 70 or 51 gives Medium, 50 or below gives Low.
        /// </summary>
        private static Independentsoft.Office.Word.Run GetDescription(int number)
        {
            var description = new Independentsoft.Office.Word.Run();
            if (number > 70)
            {
                description = OfficeWordAPIUtil.RiskLevelLogo_High();
            }
            else if (number > 50)
            {
                description = OfficeWordAPIUtil.RiskLevelLogo_Medium();
            }
            else
            {
                description = OfficeWordAPIUtil.RiskLevelLogo_Low();
            }
            return description;
        }

        /// <summary>
        /// Writes the plan heading, intro and, when a prior issue list is given, a sentence naming
        /// the prior assessment date with that date in a separate run so it can be formatted on its
        /// own. Then it writes the three tier tables or a "No issues detected" line.
        /// </summary>
        public static void ManagementPlan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, string oldAdRunDateFormatted)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S13", "Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S14", "The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the global Risk Score, but will reduce the Overall Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (oldIssueList != null)
            {
                var description = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S21", "This plan reflects changes from the Management Plan from the assessment on") + " ", false, false, false);
                var date = OfficeWordAPIUtil.CreateRun(oldAdRunDateFormatted, false, false, true);
                var note = OfficeWordAPIUtil.CreateRun(". " + IL8N.IL8NHelper._getstring(category, "S22", "Items that have been addressed are crossed out."), false, false, false);
                var paragraph = new Paragraph();
                paragraph.Add(description);
                paragraph.Add(date);
                paragraph.Add(note);
                doc.Body.Add(paragraph);
            }

            // Tiers by score: above 70 is high, 51 to 70 medium, the rest low. For example 71
            // lands in high, 70 in medium and 50 in low. Issues with a non-empty MitigationReason
            // are dropped from every tier.
            List<IssueDetail> highIssueList = new List<IssueDetail>();
            List<IssueDetail> mediumIssueList = new List<IssueDetail>();
            List<IssueDetail> lowIssueList = new List<IssueDetail>();
            foreach (var issue in issueList)
            {
                if (issue.Score > 70)
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        highIssueList.Add(issue);
                    }
                }
                else if (issue.Score > 50)
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        mediumIssueList.Add(issue);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        lowIssueList.Add(issue);
                    }
                }
            }
            // Each non-empty tier gets its localized header, spacing and table in the fixed order
            // High, Medium, Low; an empty tier adds nothing at all.
            if (highIssueList.Count > 0)
            {
                var RiskTableHeader = OfficeWordAPIUtil.RiskTableHeaders("High");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                doc.Body.Add(RiskTableHeader);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                ManagementPlanTable(doc, highIssueList);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
            if (mediumIssueList.Count > 0)
            {
                var RiskTableHeader = OfficeWordAPIUtil.RiskTableHeaders("Medium");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(RiskTableHeader);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                ManagementPlanTable(doc, mediumIssueList);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
            if (lowIssueList.Count > 0)
            {
                var RiskTableHeader = OfficeWordAPIUtil.RiskTableHeaders("Low");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(RiskTableHeader);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                ManagementPlanTable(doc, lowIssueList);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
            // Reached only when every issue was filtered out or the list was empty; the message
            // text comes from the "Asset Detail" category, not this report's.
            if (highIssueList.Count + mediumIssueList.Count + lowIssueList.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }
        /// <summary>
        /// Sorts the given tier list in place and reverses it, so rows appear in the opposite of
        /// IssueDetailComparer's order and the caller's list is left in that order. Then it builds
        /// a four-column table with a header row and one row per issue.
        /// </summary>
        private static void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList)
        {
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();

            // Column widths for score, recommendation, severity and probability; they sum to 100
            // and must stay aligned with the four header and row paragraphs.
            int[] widths = new int[] { 17, 50, 15, 18 };

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Rows are allowed to break across pages, which matters because a recommendation cell
            // can hold many runs and would otherwise force large gaps.
            table.CantSplit = ExtendedBoolean.False;
            Paragraph[] riskTablePara = new Paragraph[] {
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S9", "Risk Score"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S10", "Recommendation"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true,false,false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S11", "Severity"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S12", "Probability"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false)};

            ReportModernUtil.CreateHeaderRowReportModernization(riskTablePara, widths, "Center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

            foreach (var item in issueList)
            {
                // Four placeholder cells, one per column; columns 1 to 3 are replaced below, and
                // only column 0 keeps its original paragraph.
                Paragraph[] riskContentTablePara = new Paragraph[] {
                    OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true)
                };

                // The score is shown as text and then enlarged by 8 points over the default font
                // size so it stands out in the first column.
                var number = OfficeWordAPIUtil.CreateRun(item.Score + "", true, false, false);
                if (string.IsNullOrEmpty(item.MitigationReason))
                {

                    number = OfficeWordAPIUtil.ChangeRunFont(number, OfficeWordAPIUtil.DefaultFontSize + 8, true);
                    riskContentTablePara[0].Add(number);

                    // The recommendation cell gets a plain paragraph instead of the centered
                    // placeholder, so its text takes the default alignment.
                    riskContentTablePara[1] = new Paragraph();

                    // When a Cfr value exists it comes first in bold, followed by a line break
                    // that separates it from the recommendation.
                    if (!string.IsNullOrEmpty(item.Cfr))
                    {
                        var cfrContent = OfficeWordAPIUtil.CreateRun(item.Cfr, true, false, false);
                        var breakC = new Run();
                        breakC.Add(new Independentsoft.Office.Word.Break());
                        riskContentTablePara[1].Add(cfrContent);
                        riskContentTablePara[1].Add(breakC);
                    }
                    // Pre-built recommendation runs take precedence; the plain Recommendation
                    // string is used only when there are no runs.
                    if (item.RecommendationRuns != null && item.RecommendationRuns.Count > 0)
                    {
                        foreach (var recommendation in item.RecommendationRuns)
                        {
                            riskContentTablePara[1].Add(recommendation);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(item.Recommendation))
                        {
                            var recommendation = OfficeWordAPIUtil.CreateRun(item.Recommendation);
                            riskContentTablePara[1].Add(recommendation);
                        }
                    }

                    
                    // breakA adds two line breaks to separate sections, and breakB adds one to end
                    // a line.
                    Run breakA = new Run();

                    breakA.Add(new Independentsoft.Office.Word.Break());
                    breakA.Add(new Independentsoft.Office.Word.Break());

                    Run breakB = new Run();
                    breakB.Add(new Independentsoft.Office.Word.Break());
                    int index = 0;

                    // Runs are read in groups of three using index 0, 1, 2: the one at index 1 is
                    // drawn with a checkbox and the other two are skipped. For example, five runs
                    // render positions 1 and 4. A non-struck run gets the checked box and a
                    // struck-through run gets the empty box.
                    if (item.AdditionalInformationRuns != null && item.AdditionalInformationRuns.Count > 0)
                    {
                        riskContentTablePara[1].Add(breakA);
                        foreach (var recommendation in item.AdditionalInformationRuns)
                        {
                            var run = OfficeWordAPIUtil.ChangeRunFont(recommendation);
                            Run breakC = OfficeWordAPIUtil.CreateRun("     ");
                            Run breakD = OfficeWordAPIUtil.CreateRun("  ");
                            if (index == 1)
                            {
                                // Both branches add the same indent, box, gap, run and line break
                                // and differ only in the box type; the first branch advances index
                                // itself because continue skips the shared increment.
                                if (recommendation.SingleStrikethrough == ExtendedBoolean.False)
                                {
                                    Run box = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                    riskContentTablePara[1].Add(breakC);
                                    riskContentTablePara[1].Add(box);
                                    riskContentTablePara[1].Add(breakD);
                                    riskContentTablePara[1].Add(run);
                                    riskContentTablePara[1].Add(breakB);
                                    index++;
                                    continue;
                                }
                                else
                                {
                                    Run box = OfficeWordAPIUtil.BoxParagraph();
                                    riskContentTablePara[1].Add(breakC);
                                    riskContentTablePara[1].Add(box);
                                    riskContentTablePara[1].Add(breakD);
                                    riskContentTablePara[1].Add(run);
                                    riskContentTablePara[1].Add(breakB);
                                }

                            }
                            else if (index == 2)
                            {
                                index = 0;
                                continue;
                            }
                            index++;
                        }
                    }
                    else
                    {
                        // Without additional-information runs, the plain AdditionalInformation
                        // text is used when present; otherwise a single line break closes the
                        // cell.
                        if (!string.IsNullOrEmpty(item.AdditionalInformation))
                        {
                            riskContentTablePara[1].Add(breakA);

                            riskContentTablePara[1] = OfficeWordAPIUtil.CreateParagraph(item.AdditionalInformation, Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
                        }
                        else
                        {
                            riskContentTablePara[1].Add(breakB);
                        }
                    }

                    if (!string.IsNullOrEmpty(item.MitigationReason))
                    {
                        Run BREAK = new Run();
                        BREAK.Add(new Independentsoft.Office.Word.Break());
                        var exceptionTitle = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S23", "Exception Explanation:") + " ", true, false, false);
                        var exceptionReason = OfficeWordAPIUtil.CreateRun(item.MitigationReason, false, false, false);
                        riskContentTablePara[1].Add(BREAK);
                        riskContentTablePara[1].Add(exceptionTitle);
                        riskContentTablePara[1].Add(exceptionReason);
                    }
                    // Severity and probability each get a fresh centered paragraph holding a High,
                    // Medium or Low badge from GetDescription.
                    riskContentTablePara[2] = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true);
                    riskContentTablePara[2].Add(GetDescription(item.Severity));

                    riskContentTablePara[3] = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true);
                    riskContentTablePara[3].Add(GetDescription(item.Probability));

                    // The row is added only inside the MitigationReason check, so an item with a
                    // reason produces no row here.
                    ReportModernUtil.CreateRowReportModernization(riskContentTablePara, widths, table, "", 1);

                }
            }

            // The table is appended after all rows are built, so it follows the tier header and
            // spacing that ManagementPlan added before the call.
            doc.Body.Add(table);

        }

        /// <summary>
        /// Variant for reports with no prior data. It uses a different intro text under the same
        /// S14 key, prints no change note and otherwise applies the same tiering, filtering and
        /// table layout as the comparison overload.
        /// </summary>
        public static void ManagementPlan(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S13", "Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S14", "The Management Plan is a special presentation of Issues and Risk by their criticality.  The Management Plan provides guidance for which issues to address by priority.  Fixing lower issues will not affect the overall risk score, but will affect the overall issue score.  Overall risk is mitigated by fixing issues with higher risk scores first."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            List<IssueDetail> highIssueList = new List<IssueDetail>();
            List<IssueDetail> mediumIssueList = new List<IssueDetail>();
            List<IssueDetail> lowIssueList = new List<IssueDetail>();
            // Same thresholds as the comparison overload: above 70 high, 51 to 70 medium,
            // otherwise low, with issues that have a MitigationReason excluded from every tier.
            foreach (var issue in issueList)
            {
                if (issue.Score > 70)
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        highIssueList.Add(issue);
                    }
                }
                else if (issue.Score > 50)
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        mediumIssueList.Add(issue);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        lowIssueList.Add(issue);
                    }
                }
            }
            if (highIssueList.Count > 0)
            {
                var RiskTableHeader = OfficeWordAPIUtil.RiskTableHeaders("High");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                doc.Body.Add(RiskTableHeader);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                ManagementPlanTable(doc, highIssueList);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
            if (mediumIssueList.Count > 0)
            {
                var RiskTableHeader = OfficeWordAPIUtil.RiskTableHeaders("Medium");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(RiskTableHeader);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                ManagementPlanTable(doc, mediumIssueList);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
            if (lowIssueList.Count > 0)
            {
                var RiskTableHeader = OfficeWordAPIUtil.RiskTableHeaders("Low");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(RiskTableHeader);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                ManagementPlanTable(doc, lowIssueList);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
            // All three tiers are empty, either from an empty input or because every issue carried
            // a mitigation reason, so a single italic-style "No issues detected." line replaces
            // the tables.
            if (highIssueList.Count + mediumIssueList.Count + lowIssueList.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
        }
        #endregion

    }
}
