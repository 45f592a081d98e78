/*
 * Builds a Word health report for a security assessment. It produces a cover page, a table of
 * contents, an overall health score with a chart, a resolved-issues section that appears only when
 * prior assessment data is supplied, and the unresolved issues grouped into High, Medium and Low
 * bands. GenerateAssessmentDocument sets the thread culture and stores the style in _reportStyle.
 * It then builds the current and previous issue lists and calls TableOfContent, OverallHealth,
 * ResolvedIssues and UnresolvedIssues in that order, with a bookmark before each section for the
 * contents links to target. Every score and count is a sum of IssueUtil.GetRemainingUnMitigated
 * over issues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Run = Independentsoft.Office.Word.Run;
using Table = Independentsoft.Office.Word.Tables.Table;


namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Holds _reportStyle between calls, so one instance carries the style of the last document it
    /// generated; OverallHealth and ResolvedIssues read date format and chart quality from it.
    /// </summary>
    public class SecurityClientHealthReport2
    {
        /// <summary>
        /// Lookup category passed to IL8NHelper for every localized string in this class; each call
        /// also carries an English fallback text.
        /// </summary>
        public const string category = "ReportSummary";
        /// <summary>
        /// Must be set before OverallHealth or ResolvedIssues run, because both dereference it for
        /// DateFormat and chart settings; GenerateAssessmentDocument assigns it as its first step.
        /// </summary>
        public IReportStyle _reportStyle;

        /// <summary>
        /// Renders into an in-memory stream and returns its bytes. Because
        /// GenerateAssessmentDocument logs and swallows exceptions, a failure before saving yields
        /// an empty array instead of an exception.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, bool makeReadOnly, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, OpenVas7Scan[] scans, string reportName = "Health Report", bool isBaseline = false)
        {
            var stream = new MemoryStream();
            // Passes an empty cover image path; all other arguments are forwarded unchanged.
            GenerateAssessmentDocument(theme, reportStyle, stream, data, reportParameterCollection, makeReadOnly, string.Empty, openVasBuilder, internalScans, oldInternalScans, wifiScans, surveyIssues, issueExceptionWorksheet, oldData, oldOpenVasBuilder, oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet, scans, reportName, isBaseline);
            byte[] documentBytes = stream.ToArray();
            return documentBytes;
        }


        /// <summary>
        /// data must be non-null, since its Culture is read inside the try block; a null there is
        /// caught and logged like any other failure. When the old data is supplied and has a
        /// non-null ad member, the report adds comparison text and a Resolved Issues section.
        /// </summary>
        public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, bool makeReadOnly, string coverImagePath, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, OpenVas7Scan[] scans, string reportName = "Health Report", bool isBaseline = false)
        {
            // The caller's culture is kept so it can be restored at the end. The restore runs
            // after both success and a caught failure, because the catch block does not rethrow.
            var tempCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                var startTicks = DateTime.Now.Ticks;
                // The chosen culture governs how RunDate and the score numbers are formatted
                // later; an empty or null data.Culture falls back to en-US.
                if (string.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);

                // The layout is forced to portrait, to match the portrait page size assigned to
                // the section below.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                var officeWordApiUtil = new OfficeWordAPIUtil(theme);
                var chartsAndGraphs = new ChartsAndGraphs(theme);
                var doc = new WordDocument();

                var pageMargins = OfficeWordAPIUtil.Margins;
                var section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Only the exact English default names are swapped for localized text. A custom
                // reportName such as "Q3 Review" passes through untouched.
                if (reportName == "Health Report")
                {
                    reportName = IL8NHelper._getstring(category, "S142", "Health Report");
                }

                if (reportName == "Baseline Health Report")
                {
                    reportName = IL8NHelper._getstring(category, "S164", "Baseline Health Report");
                }




                // Headers and footers are set before any body content is added, so every page
                // carries the report name and the assessment title.
                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, IL8NHelper._getstring(category, "S169", "SECURITY ASSESSMENT"), reportStyle, theme, "");

                // The two-line name is assigned just before the cover table is added; the
                // localized assessment title comes first, then the report name.
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S171", "Security Assessment"), reportName };
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Current issues come from the assessment, OpenVAS, internal and Wi-Fi scans,
                // filtered by the exception worksheet; survey issues are appended after it, and a
                // null survey list is skipped.
                List<IssueDetail> issueList = SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(data, reportParameterCollection, openVasBuilder, internalScans, wifiScans, issueExceptionWorksheet, null);

                if (surveyIssues != null)
                {
                    issueList.AddRange(surveyIssues);
                }

                // oldIssueList stays null unless old data with a non-null ad member exists. That
                // null is the single switch that later turns off the contents entry, the
                // previous-scan sentence, the score delta and the Resolved Issues section.
                List<IssueDetail> oldIssueList = null;
                if (oldData != null && oldData.ad != null)
                {
                    oldIssueList = SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(oldData, reportParameterCollection, oldOpenVasBuilder, oldInternalScans, oldWifiScans, oldIssueExceptionWorksheet, null);

                    if (oldSurveyIssues != null)
                    {
                        oldIssueList.AddRange(oldSurveyIssues);
                    }
                }

                // The baseline adjustment needs both lists, so it is skipped whenever no previous
                // issues were built.
                if (isBaseline && oldIssueList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }

                // isCompare is derived from the same null test that guards ResolvedIssues below,
                // so the contents entry appears exactly when that section is written.
                TableOfContent(doc, oldIssueList != null);
                OfficeWordAPIUtil.AddPageBreak(doc);
                // The bookmark names here must match the names that TableOfContent links to, or
                // the contents entries will have no target.
                OfficeWordAPIUtil.AddBookmark("RiskScore", doc, null, null);
                OverallHealth(doc, issueList, oldIssueList, data, oldData);

                OfficeWordAPIUtil.AddPageBreak(doc);

                if (oldIssueList != null)
                {
                    OfficeWordAPIUtil.AddBookmark("ResolvedIssues", doc, null, null);
                    ResolvedIssues(doc, issueList, oldIssueList, data, oldData);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                OfficeWordAPIUtil.AddBookmark("UnresolvedIssues", doc, null, null);
                UnresolvedIssues(doc, issueList);

                // Saving is the last step; an exception in any earlier section leaves outStream
                // unwritten.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Errors are only logged, so callers learn of a failure only through empty output.
                ReportLogger.Log("Error generating document: " + e.ToString());
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = tempCulture;
        }


        /// <summary>
        /// The page numbers are not measured from the layout. Each section is assumed to fill one
        /// page after a page break, giving 1 for Overall Health, then 2 for Resolved Issues when
        /// comparing, and 2 or 3 for Unresolved Issues.
        /// </summary>
        public void TableOfContent(WordDocument doc, bool isCompare)
        {
            int pageNumber = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S139", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The two branches list the same entries. The modern helper takes the page number as
            // an int, while the legacy helper receives a prefix string such as "2 - ".
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", IL8NHelper._getstring(category, "S143", "Overall Health"), pageNumber, doc, null, null);
                pageNumber++;
                if (isCompare)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ResolvedIssues", IL8NHelper._getstring(category, "S144", "Resolved Issues"), pageNumber, doc, null, null);
                    pageNumber++;
                }
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UnresolvedIssues", IL8NHelper._getstring(category, "S145", "Unresolved Issues"), pageNumber, doc, null, null);
                pageNumber++;
            }
            else
            {

                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S143", "Overall Health"), pageNumber + " - ", doc);
                pageNumber++;
                if (isCompare)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("ResolvedIssues", IL8NHelper._getstring(category, "S144", "Resolved Issues"), pageNumber + " - ", doc);
                    pageNumber++;
                }
                OfficeWordAPIUtil.AddHyperlinkToBookmark("UnresolvedIssues", IL8NHelper._getstring(category, "S145", "Unresolved Issues"), pageNumber + " - ", doc);
                pageNumber++;
            }

        }


        /// <summary>
        /// The health score is the total remaining unmitigated count across all current issues. For
        /// example, issues with 3, 0 and 5 remaining score 8, and a score of 0 means nothing is
        /// left to fix.
        /// </summary>
        public void OverallHealth(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, SecurityAssessment data, SecurityAssessment olddata)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S143", "Overall Health"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S163", "The overall risk to the environment is measured by the number of issues detected. An ideal environment would have a Health Score of 0 (indicating no risks found).  The higher the score, the more likely a security, availability, or performance related incident will occur."), HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The summary text and the comparison below are both based on this new total.
            var newIssueScoreSum = issueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();

            var issueScoreList = new List<int>();
            var DateString = IL8NHelper._getstring(category, "S160", "The most recent scan was performed");
            DateString += " " + data.RunDate.ToString(_reportStyle.DateFormat);
            // -1 marks that no previous total exists. The comparison branch runs only when the old
            // total was actually computed from both old inputs.
            int oldIssueScoreSum = -1;
            if (oldIssueList != null && olddata != null)
            {
                DateString += ".  " + IL8NHelper._getstring(category, "S159", "The previous scan was performed");
                DateString += " " + olddata.RunDate.ToString(_reportStyle.DateFormat) + ".";
                oldIssueScoreSum = oldIssueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
                issueScoreList.Add(oldIssueScoreSum);
            }
            if (oldIssueScoreSum >= 0)
            {
                // A higher new total is a decline. For example, an old total of 12 and a new total
                // of 15 gives "declined by 3 points"; a difference of exactly 1 uses the singular
                // "point".
                if (oldIssueScoreSum < newIssueScoreSum)
                {
                    int increase = newIssueScoreSum - oldIssueScoreSum;
                    DateString += " " + IL8NHelper._getstring(category, "S158", "The overall Health Score of the environment has declined by") + " " + increase.ToString() + " " + (increase > 1 ? IL8NHelper._getstring(category, "S156", "points") : IL8NHelper._getstring(category, "S174", "point")) + ".";
                }
                else if (oldIssueScoreSum >= newIssueScoreSum)
                {
                    //improvement
                    if (oldIssueScoreSum - newIssueScoreSum == 0)
                        DateString += " " + IL8NHelper._getstring(category, "S165", "The overall Health Score of the environment remains the same as the previous period.");
                    else
                    {
                        // For example, an old total of 15 and a new total of 12 gives "improved by
                        // 3 points"; an equal pair takes the "remains the same" sentence above
                        // instead.
                        int decrease = oldIssueScoreSum - newIssueScoreSum;
                        DateString += " " + IL8NHelper._getstring(category, "S157", "The overall Health Score of the environment has improved by") + " " + decrease.ToString() + " " + (decrease > 1 ? IL8NHelper._getstring(category, "S156", "points") : IL8NHelper._getstring(category, "S174", "point")) + ".";
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }
            // All sentences are emitted as one centered paragraph: the current run date, the
            // previous date when comparing, and the delta sentence.
            OfficeWordAPIUtil.AddParagraph(doc, DateString, HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            ExtraChartSettingsReportModernization chartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);



            // A chart is added only for the three listed quality levels; any other value leaves
            // the section without one. Legacy and Standard2D render identically, and only
            // Transparent3D passes true as the fourth argument.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var overallHealthBitmap = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettings);
                // The image is placed 640 wide and at one third of its pixel height, then the
                // bitmap is disposed once embedded.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(overallHealthBitmap, 640, overallHealthBitmap.Height / 3, HorizontalAlignmentType.Center));
                overallHealthBitmap.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {

                var overallHealthBitmap = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(overallHealthBitmap, 640, overallHealthBitmap.Height / 3, HorizontalAlignmentType.Center));
                overallHealthBitmap.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {

                var overallHealthBitmap = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), true, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(overallHealthBitmap, 640, overallHealthBitmap.Height / 3, HorizontalAlignmentType.Center));
                overallHealthBitmap.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Called only when a previous issue list exists, and olddata must be non-null because its
        /// RunDate goes into the summary sentence.
        /// </summary>
        public void ResolvedIssues(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, SecurityAssessment data, SecurityAssessment olddata)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S144", "Resolved Issues"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // make a dicitonary out of issues with issue code ids and their unmitigated counts ex remediated
            var newissuesCounts = issueList.ToDictionary(iss => iss.IssueCodeId, iss => IssueUtil.GetRemainingUnMitigated(iss));

            // An old issue counts as resolved when more of it remained before than now, and a code
            // missing from the current list counts as 0 now. For example, old 5 and new 2
            // qualifies, while old 2 and new 4 is excluded, so worsened issues never subtract from
            // the total.
            var resolvedIssues = oldIssueList.Where(iss => IssueUtil.GetRemainingUnMitigated(iss) > (newissuesCounts.ContainsKey(iss.IssueCodeId) ? newissuesCounts[iss.IssueCodeId] : 0)).ToList();

            // The total is the sum of per-issue reductions. For example, code A going from 5 to 2
            // adds 3, and code B going from 1 to absent adds 1, giving "4 issues were resolved".
            var newissuesCount = resolvedIssues.Select(issue =>
            {
                var newissueCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                var oldissueCount = IssueUtil.GetRemainingUnMitigated(issue);
                return oldissueCount - newissueCount;
            }
            ).Sum();

            string DescriptionString;
            // Picks the zero, singular or plural wording from the total, so a total of 1 reads
            // "One issue was".
            if (newissuesCount == 0)
                DescriptionString = IL8NHelper._getstring(category, "S166", "No issues were") + " ";
            else if (newissuesCount == 1)
                DescriptionString = IL8NHelper._getstring(category, "S167", "One issue was") + " ";
            else
                DescriptionString = newissuesCount.ToString() + " " + IL8NHelper._getstring(category, "S168", "issues were") + " ";

            DescriptionString += IL8NHelper._getstring(category, "S162", "resolved between ") + " "
                                      + olddata.RunDate.ToString(_reportStyle.DateFormat)
                                      + " " + IL8NHelper._getstring(category, "S151", "and") + " "
                                      + data.RunDate.ToString(_reportStyle.DateFormat) + ".";

            OfficeWordAPIUtil.AddParagraph(doc, DescriptionString, HorizontalAlignmentType.Center);

            // When nothing was resolved, only the sentence is written and no risk lists follow.
            if (newissuesCount == 0)
                return;
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Bands split on Score, the same thresholds UnresolvedIssues uses: above 70 is High,
            // above 50 up to 70 is Medium, and 50 or less is Low. For example, 71 is High, 70 is
            // Medium and 50 is Low.
            var issuesHigh = resolvedIssues.Where(iss => iss.Score > 70).ToList();
            var issueMedium = resolvedIssues.Where(iss => iss.Score <= 70 && iss.Score > 50).ToList();
            var issueLow = resolvedIssues.Where(iss => iss.Score <= 50).ToList();

            if (issuesHigh.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S150", "High Risk"), HorizontalAlignmentType.Center, false, false, true);
                // Each bullet repeats the per-issue reduction computed for the total, so the
                // bullet counts in all three bands add up to the number in the summary sentence.
                foreach (var issue in issuesHigh)
                {
                    var newissueCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                    var oldissueCount = IssueUtil.GetRemainingUnMitigated(issue);
                    var par = new Paragraph();
                    par.Indentation = new Indentation();
                    par.Indentation.Left = 360;
                    par.Add(OfficeWordAPIUtil.GetBulletRun());
                    par.Add(new Run((" " + issue.Title + " (" + (oldissueCount - newissueCount).ToString()) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(par);
                }
            }
            if (issueMedium.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S149", "Medium Risk"), HorizontalAlignmentType.Center, false, false, true);
                foreach (var issue in issueMedium)
                {
                    var newissueCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                    var oldissueCount = IssueUtil.GetRemainingUnMitigated(issue);
                    var par = new Paragraph();
                    par.Indentation = new Indentation();
                    par.Indentation.Left = 360;
                    par.Add(OfficeWordAPIUtil.GetBulletRun());
                    par.Add(new Run((" " + issue.Title + " (" + (oldissueCount - newissueCount).ToString()) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(par);

                }
            }
            if (issueLow.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S148", "Low Risk"), HorizontalAlignmentType.Center, false, false, true);
                foreach (var issue in issueLow)
                {
                    var newissueCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                    var oldissueCount = IssueUtil.GetRemainingUnMitigated(issue);
                    var par = new Paragraph();
                    par.Indentation = new Indentation();
                    par.Indentation.Left = 360;
                    par.Add(OfficeWordAPIUtil.GetBulletRun());
                    par.Add(new Run((" " + issue.Title + " (" + (oldissueCount - newissueCount).ToString()) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(par);
                }
            }
        }

        /// <summary>
        /// Works only on current issues; no previous data is needed. A band gets a header and table
        /// only when its summed remaining count is positive, and an all-zero total prints "No
        /// issues detected." instead.
        /// </summary>
        public void UnresolvedIssues(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S145", "Unresolved Issues"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The band lists are fresh copies made by ToList, so the in-place sort inside
            // IssuesTable does not reorder issueList itself.
            var issuesHigh = issueList.Where(iss => iss.Score > 70).ToList();
            var issueMedium = issueList.Where(iss => iss.Score <= 70 && iss.Score > 50).ToList();
            var issueLow = issueList.Where(iss => iss.Score <= 50).ToList();

            var issueCountHigh = issuesHigh.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
            var issueCountMedium = issueMedium.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
            var issueCountLow = issueLow.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();

            if (issueCountHigh > 0)
            {
                // The band label is passed as a fixed English word rather than a localized string.
                Table titleTable = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                doc.Body.Add(titleTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                IssuesTable(doc, issuesHigh);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (issueCountMedium > 0)
            {
                Table titleTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(titleTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                IssuesTable(doc, issueMedium);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (issueCountLow > 0)
            {
                Table titleTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(titleTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                IssuesTable(doc, issueLow);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (issueCountHigh + issueCountMedium + issueCountLow == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S147", "No issues detected") + ".", HorizontalAlignmentType.Center, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }



        /// <summary>
        /// Writes a one-column, full-width table with a localized header. Each issue with something
        /// remaining gets one cell holding its title, description, recommendation and affected
        /// count, separated by line breaks.
        /// </summary>
        private static void IssuesTable(WordDocument doc, List<IssueDetail> issueList)
        {
            // The sort followed by the reverse puts issues in descending order of
            // IssueDetailComparer. The sort mutates the list the caller passed in.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            ReportModernUtil.CreateHeaderRowReportModernization(new[] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S146", "Risk Factors"), HorizontalAlignmentType.Center, true, false, false) }, new[] { 100 }, "Center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (var issue in issueList)
            {
                var remaining = IssueUtil.GetRemainingUnMitigated(issue);
                // Issues with nothing remaining get no row, so a band with a positive total can
                // still show fewer rows than it has issues.
                if (remaining == 0)
                {
                    continue;
                }

                var par = new[]
                {
                    OfficeWordAPIUtil.CreateParagraph(issue.Title, HorizontalAlignmentType.Center, true, true)
                };
                // Each empty run holding a Break ends a line. Two in a row leave a blank line
                // between the title and the issue text.
                var run = OfficeWordAPIUtil.CreateRun("");
                run.Add(new Break());
                par[0].Add(run);
                run = OfficeWordAPIUtil.CreateRun("");
                run.Add(new Break());
                par[0].Add(run);
                par[0].Add(OfficeWordAPIUtil.CreateRun(issue.Issue));
                run = OfficeWordAPIUtil.CreateRun("");
                run.Add(new Break());
                par[0].Add(run);

                run = OfficeWordAPIUtil.CreateRun("");
                run.Add(new Break());
                par[0].Add(run);

                // The Recommendation label is always written, but the text after it is left off
                // when the recommendation is null or empty.
                par[0].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S140", "Recommendation") + ": ", true, true));
                if (!string.IsNullOrEmpty(issue.Recommendation))
                {
                    par[0].Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation));
                }

                run = OfficeWordAPIUtil.CreateRun("");
                run.Add(new Break());
                par[0].Add(run);

                run = OfficeWordAPIUtil.CreateRun("");
                run.Add(new Break());
                par[0].Add(run);


                // Number Affected shows the remaining unmitigated count used throughout the
                // report, which is always positive here because zero counts were skipped above.
                par[0].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S141", "Number Affected") + ": ", true, false));
                par[0].Add(OfficeWordAPIUtil.CreateRun(remaining.ToString() ?? ""));
                run = OfficeWordAPIUtil.CreateRun("");
                run.Add(new Break());
                par[0].Add(run);

                ReportModernUtil.CreateRowReportModernization(par, new[] { 100 }, table);
            }
            // The table is added to the body only after all rows are built. A band whose issues
            // were all skipped still gets a table with just its header row.
            doc.Body.Add(table);
        }
    }
}
