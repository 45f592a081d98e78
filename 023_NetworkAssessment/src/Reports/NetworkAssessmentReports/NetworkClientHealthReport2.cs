/*
 * Builds a Word "health report" for a network assessment and writes it to a stream or byte array.
 * GenerateAssessmentDocument drives the whole flow. It sets the thread culture, configures the
 * shared report style, builds issue lists for the current scan and, when given, a previous scan.
 * It then appends the cover, table of contents, overall health, optional resolved issues and
 * unresolved issues, in that order, to one WordDocument. A "health amount" everywhere is the sum
 * of IssueUtil.GetRemainingUnMitigated over a list of issues. Issues are bucketed by Score: above
 * 70 is High, 51 to 70 is Medium, 50 or less is Low.
 */
namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    using Independentsoft.Office.Word;
    using Independentsoft.Office.Word.Fields;
    using Independentsoft.Office.Word.Fields.Enums;
    using Independentsoft.Office.Word.Enums;
    using Independentsoft.Office.Word.Presets.TableStyles;
    using Independentsoft.Office.Word.Sections;
    using Independentsoft.Office.Word.Tables;
    using NetworkAssessment;
    using NetworkAssessment.IL8N;
    using NetworkAssessment.Reports;
    using NetworkAssessment.Reports.Customization;
    using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.SQLite.Data;
    using NetworkAssessment.style;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.Util;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;

    public class NetworkClientHealthReport2
    {
        /// <summary>
        /// Group key passed to every IL8NHelper._getstring lookup in this class, so all localized
        /// strings here come from one resource category.
        /// </summary>
        public const string category = "ReportSummary";
        public bool displaySection = true;

        /// <summary>
        /// Renders into an in-memory stream and returns its contents. GenerateAssessmentDocument
        /// catches and logs its own exceptions, so a failure before doc.Save returns an empty array
        /// rather than throwing.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle,
                                            AssessmentData data, bool makeReadOnly, global::NetworkAssessment.Survey.Model.Survey survey, List<IssueDetail> surveyIssues, global::NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet,
                                            AssessmentData oldData, global::NetworkAssessment.Survey.Model.Survey oldSurvey, List<IssueDetail> oldSurveyIssues, global::NetworkAssessment.Survey.Model.Survey oldIssueExceptionWorksheet,
                                            string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, string reportName = "Health Report", bool isBaseline = false)
        {
            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, data, makeReadOnly, survey, surveyIssues, issueExceptionWorksheet, oldData, oldSurvey, oldSurveyIssues, oldIssueExceptionWorksheet, savedServices, reportParameterCollection, reportName, isBaseline);
            return outStream.ToArray();
        }

        public int _inactiveUsers;
        public int _inactiveComputers;
        public int _webServerCount;
        public int _printerCount;
        public int _sqlServerCount;
        public int _mxRecordCount;
        public int _osSupportedCount;
        public int _osExtendedSupportCount;
        public int _osNotSupportedCount;
        public int _osUnknown;

        /// <summary>
        /// Assigned at the start of GenerateAssessmentDocument and read by OverallHealth and
        /// ResolvedIssues for DateFormat and chart quality. It must be set before those section
        /// methods are called on their own.
        /// </summary>
        public IReportStyle _reportStyle;

        public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, System.IO.Stream outStream,
                                              AssessmentData data, bool makeReadOnly, global::NetworkAssessment.Survey.Model.Survey survey, List<IssueDetail> surveyIssues, global::NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet,
                                              AssessmentData oldData, global::NetworkAssessment.Survey.Model.Survey oldSurvey, List<IssueDetail> oldSurveyIssues, global::NetworkAssessment.Survey.Model.Survey oldIssueExceptionWorksheet,
                                              string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, string reportName = "Health Report", bool isBaseline = false)
        {
            // Saved so the caller's culture is restored after the try/catch, including when
            // generation fails and the exception is swallowed.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            reportStyle.SetRunDateAd(data);
            data.reportStyle.SetRunDateAd(data);
            _reportStyle = reportStyle;
            // Builds the detect-by-service list from the saved services before any issue lists are
            // computed from this data.
            data.BuildDetectByServiceList(savedServices);
            try
            {
                long startTicks = DateTime.Now.Ticks;
                // The culture chosen here controls how run dates and counts are formatted in the
                // strings built later. An empty culture falls back to en-US. An unknown culture
                // name makes CultureInfo throw, which the catch below logs, so no document is
                // saved.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Set before the page size and headers are taken from the style, so the cover
                // section is laid out in portrait with header padding 80.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil docUtil = new OfficeWordAPIUtil(theme);

                var reportChart = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section myCoverSection = new Section();
                myCoverSection.PageMargins = margins;
                myCoverSection.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = myCoverSection;

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                // Only the exact English default names are swapped for localized text; any other
                // report name is used unchanged.
                if (reportName == "Health Report")
                {
                    reportName = IL8NHelper._getstring(category, "S142", "Health Report");
                }

                if (reportName == "Baseline Health Report")
                {
                    reportName = IL8NHelper._getstring(category, "S164", "Baseline Health Report");
                }

                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName,
                                                                     IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"),
                                                                     reportStyle, theme);
                // Two-part title: the localized assessment label, then the report name.
                _reportStyle.ReportName = new List<string>()
                                                      {IL8NHelper._getstring(category, "S3", "Network Assessment"), reportName};

                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Stays null when there is no previous data. Its nullness later decides whether
                // comparison text, the Resolved Issues section and its table-of-contents entry
                // appear.
                List<IssueDetail> oldIssuesList = null;
                if (oldData != null)
                {
                    // The previous scan's issues are built with no earlier list to compare
                    // against, and its survey issues are appended after them.
                    oldIssuesList =
                        NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(
                            oldData,
                            oldIssueExceptionWorksheet, null, savedServices, reportParameterCollection);
                    if (oldSurveyIssues != null)
                    {
                        oldIssuesList.AddRange(oldSurveyIssues);
                    }
                }

                // Current issues are computed with the previous list passed in for comparison.
                // Survey issues are appended after the generated ones.
                List<IssueDetail> issueList =
                    NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(data,
                        issueExceptionWorksheet, oldIssuesList, savedServices, reportParameterCollection);
                if (surveyIssues != null)
                {
                    issueList.AddRange(surveyIssues);
                }

                // The baseline adjustment runs only when a baseline is requested and previous
                // issues exist.
                if (isBaseline && oldIssuesList != null)
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssuesList);

                // The isCompare flag uses the same condition as the Resolved Issues block below,
                // so each table-of-contents link has a matching bookmark.
                TableOfContent(doc, survey, data, oldIssuesList != null);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Each bookmark is added just before its section heading so the table-of-contents
                // hyperlink lands on that heading.
                OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
                OverallHealth(doc, issueList, oldIssuesList, data, oldData);

                OfficeWordAPIUtil.AddPageBreak(doc);
                if (oldIssuesList != null)
                {
                    OfficeWordAPIUtil.AddBookmark("ResolvedIssues", doc);
                    ResolvedIssues(doc, issueList, oldIssuesList, data, oldData);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                OfficeWordAPIUtil.AddBookmark("UnresolvedIssues", doc);
                UnresolvedIssues(doc, issueList);

                // Saving is the last step in the try block, so nothing is written to outStream if
                // any earlier step throws.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown. Callers only see an empty or unwritten
                // stream.
                ReportLogger.Log("Error generating document: " + e);
            }

            // restore culture
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// Writes one numbered hyperlink per section bookmark. With isCompare the entries are 1
        /// Overall Health, 2 Resolved Issues, 3 Unresolved Issues; without it, Unresolved Issues
        /// becomes 2. The survey and data parameters are not read here.
        /// </summary>
        public void TableOfContent(WordDocument doc, global::NetworkAssessment.Survey.Model.Survey survey, AssessmentData data, bool isCompare)
        {
            int count = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S139", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The modernization flag picks the hyperlink helper. The legacy helper gets the number
            // as a prefix string such as "1 - ", while the modern one gets the raw number.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", IL8NHelper._getstring(category, "S143", "Overall Health"), count, doc);
                count++;
                if (isCompare)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ResolvedIssues", IL8NHelper._getstring(category, "S144", "Resolved Issues"), count, doc);
                    count++;
                }

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UnresolvedIssues", IL8NHelper._getstring(category, "S145", "Unresolved Issues"), count, doc);
                count++;
            }
            else
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore",
                    IL8NHelper._getstring(category, "S143", "Overall Health"), count + " - ", doc);
                count++;

                if (isCompare)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("ResolvedIssues",
                        IL8NHelper._getstring(category, "S144", "Resolved Issues"), count + " - ", doc);
                    count++;
                }

                OfficeWordAPIUtil.AddHyperlinkToBookmark("UnresolvedIssues",
                    IL8NHelper._getstring(category, "S145", "Unresolved Issues"), count + " - ", doc);
                count++;
            }
        }

        /// <summary>
        /// Adds the Overall Health heading, an explanation, a comparison sentence and a bar chart.
        /// A lower health amount is better: 0 means no remaining unmitigated issues.
        /// </summary>
        public void OverallHealth(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList,
                                    AssessmentData data, AssessmentData olddata)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S143", "Overall Health"),
                                                  "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S163", "The overall risk to the environment is measured by the number of issues detected. An ideal environment would have a Health Score of 0 (indicating no risks found).  The higher the score, the more likely a security, availability, or performance related incident will occur."),
                                                  HorizontalAlignmentType.Justified, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Example: three issues with 3, 0 and 5 remaining unmitigated give a health amount of
            // 8.
            int healthAmount = issueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();

            List<int> scores = new List<int>();
            string intro = IL8NHelper._getstring(category, "S160", "The most recent scan was performed");
            intro += " " + data.runDate.ToString(_reportStyle.DateFormat);
            // The value -1 means there is no previous scan. It is replaced only when both the old
            // issue list and the old data are present, which enables the comparison wording below.
            int oldHealthAmount = -1;
            if (oldIssueList != null && olddata != null)
            {
                intro += ".  " + IL8NHelper._getstring(category, "S159", "The previous scan was performed");
                intro += " " + olddata.runDate.ToString(_reportStyle.DateFormat) + ".";
                oldHealthAmount = oldIssueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
                scores.Add(oldHealthAmount);
            }

            if (oldHealthAmount >= 0)
            {
                // A higher current amount is a decline. Example: old 10, new 13 gives "declined by
                // 3 points". A difference of exactly 1 uses the singular "point".
                if (oldHealthAmount < healthAmount)
                {
                    int decline = healthAmount - oldHealthAmount;
                    intro += " " +
                             IL8NHelper._getstring(category, "S158",
                                                 "The overall Health Score of the environment has declined by") +
                             " " + decline.ToString() + " " +
                             (decline > 1
                                  ? IL8NHelper._getstring(category, "S156", "points")
                                  : IL8NHelper._getstring(category, "S174", "point")) + ".";
                }
                else if (oldHealthAmount >= healthAmount)
                {
                    // Equal totals produce the "remains the same" sentence instead of a zero-point
                    // change.
                    if (oldHealthAmount - healthAmount == 0)
                        intro += " " +
                                 IL8NHelper._getstring(category, "S165",
                                                       "The overall Health Score of the environment remains the same as the previous period.");
                    else
                    {
                        // Example: old 13, new 10 gives "improved by 3 points".
                        int improvement = oldHealthAmount - healthAmount;
                        intro += " " +
                                 IL8NHelper._getstring(category, "S157",
                                                     "The overall Health Score of the environment has improved by") +
                                 " " + improvement.ToString() + " " +
                                 (improvement > 1
                                      ? IL8NHelper._getstring(category, "S156", "points")
                                      : IL8NHelper._getstring(category, "S174", "point")) + ".";
                    }
                    // This extra blank paragraph is added only when the score did not decline, and
                    // it lands before the intro paragraph.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

            OfficeWordAPIUtil.AddParagraph(doc, intro, HorizontalAlignmentType.Justified, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Passed unchanged to the chart builder in every chart-quality branch below.
            ExtraChartSettingsReportModernization extraChartSettingsReportModernization = new ExtraChartSettingsReportModernization(true, true, true);

            // The chart is drawn only for these three chart qualities; any other value adds no
            // chart. Only Transparent3D passes true for the 3D flag. Each branch scales the bitmap
            // into a paragraph 640 wide and one third of its height, then disposes it once the
            // paragraph holds the image.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap issueSumsBitmap = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList,
                    IL8NHelper._getstring(category, "S155", "Health Score"), false,
                    new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueSumsBitmap, 640,
                                issueSumsBitmap.Height / 3, HorizontalAlignmentType.Justified));
                issueSumsBitmap.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap issueSumsBitmap = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList,
                    IL8NHelper._getstring(category, "S155", "Health Score"), false,
                    new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueSumsBitmap, 640,
                    issueSumsBitmap.Height / 3, HorizontalAlignmentType.Justified));
                issueSumsBitmap.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap issueSumsBitmap = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList,
                    IL8NHelper._getstring(category, "S155", "Health Score"), true,
                    new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueSumsBitmap, 640,
                    issueSumsBitmap.Height / 3, HorizontalAlignmentType.Justified));
                issueSumsBitmap.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Lists issues whose remaining count dropped since the previous scan. It expects non-null
        /// oldIssueList and olddata, which the caller guarantees by calling it only when a previous
        /// list was built from previous data.
        /// </summary>
        public void ResolvedIssues(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList,
                                    AssessmentData data, AssessmentData olddata)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S144", "Resolved Issues"),
                                                   "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Maps each current IssueCodeId to its remaining count. ToDictionary throws on a
            // duplicate IssueCodeId, and that exception reaches the caller's catch, so no document
            // is saved.
            Dictionary<string, int> newissuesCounts = issueList.ToDictionary(iss => iss.IssueCodeId, iss => { return IssueUtil.GetRemainingUnMitigated(iss); });
            // An old issue counts as resolved when its old remaining count exceeds the current
            // one, with 0 used when the code is absent now. Example: old 5, new 2 is resolved; old
            // 2, new 4 is not.
            List<IssueDetail> resolvedIssues = oldIssueList.Where(iss => IssueUtil.GetRemainingUnMitigated(iss) > (newissuesCounts.ContainsKey(iss.IssueCodeId) ? newissuesCounts[iss.IssueCodeId] : 0)).ToList();
            // Total resolved is the sum of per-issue drops. Example: drops of 3 and 5 give 8.
            int issuesResolved = resolvedIssues.Select(issue => { int issueCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0; int oldIssueAmount = IssueUtil.GetRemainingUnMitigated(issue); return oldIssueAmount - issueCount; }).Sum();
            string intro;
            // Chooses the "No", "One" or numeric wording from the total, then appends the date
            // range from the previous run date to the current one.
            if (issuesResolved == 0) intro = IL8NHelper._getstring(category, "S166", "No issues were") + " ";
            else if (issuesResolved == 1) intro = IL8NHelper._getstring(category, "S167", "One issues was") + " ";
            else intro = issuesResolved.ToString() + " " + IL8NHelper._getstring(category, "S168", "issues were") + " ";
            intro += IL8NHelper._getstring(category, "S162", "resolved between ") + " " + olddata.runDate.ToString(_reportStyle.DateFormat) + " " + IL8NHelper._getstring(category, "S151", "and") + " " + data.runDate.ToString(_reportStyle.DateFormat) + ".";

            OfficeWordAPIUtil.AddParagraph(doc, intro, HorizontalAlignmentType.Justified, false);

            // With nothing resolved only the sentence is shown, with no risk sub-lists.
            if (issuesResolved == 0) return;


            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Buckets use the old issue's Score with the same thresholds as the unresolved tables:
            // above 70, 51 to 70, and 50 or below.
            List<IssueDetail> highResolvedList = resolvedIssues.Where(iss => (iss.Score > 70)).ToList();
            List<IssueDetail> medResolvedList = resolvedIssues.Where(iss => (iss.Score <= 70 && iss.Score > 50)).ToList();
            List<IssueDetail> lowResolvedList = resolvedIssues.Where(iss => (iss.Score <= 50)).ToList();
            if (highResolvedList.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S150", "High Risk"),
                                                  HorizontalAlignmentType.Justified, false, false, true);

                foreach (var issue in highResolvedList)
                {
                    // Each bullet shows the drop for that issue. A code missing from the current
                    // scan counts its whole old remaining count as resolved.
                    int newissueCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                    int oldIssueAmount = IssueUtil.GetRemainingUnMitigated(issue);

                    Paragraph p = new Paragraph();
                    p.Indentation = new Indentation();
                    // Left indent of 360 twips, a quarter inch, so bullets sit under the
                    // risk-level label.
                    p.Indentation.Left = 360;
                    p.Add(OfficeWordAPIUtil.GetBulletRun());
                    p.Add(new Run(" " + issue.Title + " (" + (oldIssueAmount - newissueCount).ToString() + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(p);
                }
            }
            if (medResolvedList.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S149", "Medium Risk"),
                                                  HorizontalAlignmentType.Justified, false, false, true);
                foreach (var issue in medResolvedList)
                {
                    int newissueCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                    int oldIssueAmount = IssueUtil.GetRemainingUnMitigated(issue);
                    Paragraph p = new Paragraph();
                    p.Indentation = new Indentation();
                    p.Indentation.Left = 360;
                    p.Add(OfficeWordAPIUtil.GetBulletRun());
                    p.Add(new Run(" " + issue.Title + " (" + (oldIssueAmount - newissueCount).ToString() + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(p);
                }
            }
            if (lowResolvedList.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S148", "Low Risk"),
                                                  HorizontalAlignmentType.Justified, false, false, true);
                foreach (var issue in lowResolvedList)
                {
                    int newissueCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                    int oldIssueAmount = IssueUtil.GetRemainingUnMitigated(issue);
                    Paragraph p = new Paragraph();
                    p.Indentation = new Indentation();
                    p.Indentation.Left = 360;
                    p.Add(OfficeWordAPIUtil.GetBulletRun());
                    p.Add(new Run(" " + issue.Title + " (" + (oldIssueAmount - newissueCount).ToString() + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(p);
                }
            }
        }

        /// <summary>
        /// Emits one table per risk bucket, or a "No issues detected" line when every bucket totals
        /// zero.
        /// </summary>
        public void UnresolvedIssues(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S145", "Unresolved Issues"),
                                                  "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> highList = issueList.Where(iss => (iss.Score > 70)).ToList();
            List<IssueDetail> medList = issueList.Where(iss => (iss.Score <= 70 && iss.Score > 50)).ToList();
            List<IssueDetail> lowList = issueList.Where(iss => (iss.Score <= 50)).ToList();

            // A bucket's table is added only when its summed remaining count is above zero. A
            // bucket whose issues all have 0 remaining is skipped entirely.
            int hcnt = highList.Select(iss => { return IssueUtil.GetRemainingUnMitigated(iss); }).Sum();
            if (hcnt > 0)
            {
                // The risk-level banner table is added before the bucket's detail table built by
                // IssuesTable.
                Table highTable = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(highTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                IssuesTable(doc, highList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            int mcnt = medList.Select(iss => { return IssueUtil.GetRemainingUnMitigated(iss); }).Sum();
            if (mcnt > 0)
            {
                Table medTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(medTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                IssuesTable(doc, medList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            int lcnt = lowList.Select(iss => { return IssueUtil.GetRemainingUnMitigated(iss); }).Sum();
            if (lcnt > 0)
            {
                Table lowTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(lowTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                IssuesTable(doc, lowList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // All three totals are zero, so no table was added above and only the message is
            // shown.
            if (hcnt + mcnt + lcnt == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S147", "No issues detected") + ".",
                                                  HorizontalAlignmentType.Justified, false, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Adds one single-column table with a "Risk Factors" header and one row per issue that
        /// still has unmitigated items.
        /// </summary>
        static void IssuesTable(WordDocument doc, List<IssueDetail> issueList)
        {
            // Sorts and then reverses, giving the reverse of IssueDetailComparer order. This
            // reorders the passed list in place; here that list is a bucket copy made by ToList.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();
            Table riskTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType); ;
            var headers = new Paragraph[]
                        {OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S146", "Risk Factors"),
                                            HorizontalAlignmentType.Justified, true, false, false)};
            // The one header cell takes the full width, 100, matching the single-column rows
            // below.
            ReportModernUtil.CreateHeaderRowReportModernization(headers, new int[] { 100 }, "Center", riskTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (var issue in issueList)
            {
                int unmitigated = IssueUtil.GetRemainingUnMitigated(issue);
                // Issues with nothing remaining are left out of the table even though they are in
                // the bucket.
                if (unmitigated == 0)
                    continue;
                // Each cell holds the title, then the issue text, the recommendation and the
                // affected count. Two consecutive break runs between parts leave a blank line. An
                // empty recommendation still shows its label.
                var cells = new Paragraph[1];
                cells[0] = OfficeWordAPIUtil.CreateParagraph(issue.Title, HorizontalAlignmentType.Justified, true, true, false);
                Run breakRun = OfficeWordAPIUtil.CreateRun("");
                breakRun.Add(new Break());
                cells[0].Add(breakRun);
                breakRun = OfficeWordAPIUtil.CreateRun("");
                breakRun.Add(new Break());
                cells[0].Add(breakRun);
                cells[0].Add(OfficeWordAPIUtil.CreateRun(issue.Issue));
                breakRun = OfficeWordAPIUtil.CreateRun("");
                breakRun.Add(new Break());
                cells[0].Add(breakRun);
                breakRun = OfficeWordAPIUtil.CreateRun("");
                breakRun.Add(new Break());
                cells[0].Add(breakRun);
                cells[0].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S140", "Recommendation") + ": ", true, true, false));
                if (!string.IsNullOrEmpty(issue.Recommendation))
                {
                    cells[0].Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation));
                }
                breakRun = OfficeWordAPIUtil.CreateRun("");
                breakRun.Add(new Break());
                cells[0].Add(breakRun);
                breakRun = OfficeWordAPIUtil.CreateRun("");
                breakRun.Add(new Break());
                cells[0].Add(breakRun);
                cells[0].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S141", "Number Affected") + ": ", true, false, false));
                cells[0].Add(OfficeWordAPIUtil.CreateRun(unmitigated.ToString() ?? ""));
                breakRun = OfficeWordAPIUtil.CreateRun("");
                breakRun.Add(new Break());
                cells[0].Add(breakRun);
                ReportModernUtil.CreateRowReportModernization(cells, new int[] { 100 }, riskTable);
            }



            // The table is appended to the body only after all rows are built, so a bucket whose
            // issues all have zero remaining would still add a header-only table.
            doc.Body.Add(riskTable);
        }
    }
}
