/*
 * Builds a Word health report for an Exchange assessment and, when a previous scan is given,
 * compares the two. GenerateAssessmentDocument sets the thread culture from the data, lays out the
 * page, writes the header and cover, fills the quota dictionaries, then gathers issues. The old
 * issue list is gathered first because the current list is built against it. It then writes the
 * table of contents, overall health, resolved issues (comparison only) and unresolved issues, and
 * saves to the stream. The _reportStyle field is assigned at the start of each run and read later
 * by OverallHealth, so the section methods depend on that call order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using System.Globalization;
using System.Threading;
using NetworkAssessment.Reports.Customization;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;


namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    /// <summary>
    /// Each call to GenerateAssessmentDocument reassigns all instance state, so one instance can
    /// produce several reports in sequence but not two at once.
    /// </summary>
    public class ExchangeClientHealthReport
    {

        /// <summary>
        /// Category key passed to every IL8NHelper._getstring lookup in this class, including from
        /// the static IssuesTable.
        /// </summary>
        public const string category = "ReportSummary";
        /// <summary>
        /// Assigned at the start of GenerateAssessmentDocument and read by OverallHealth for chart
        /// quality, so OverallHealth called on its own before a run has no style to read.
        /// </summary>
        public IReportStyle _reportStyle = null;

        /// <summary>
        /// Writes the report into an in-memory stream and returns its bytes. Errors are logged
        /// inside GenerateAssessmentDocument and not rethrown, so a failure before doc.Save returns
        /// an empty array instead of throwing.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, ExchangeAssessment2 data, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, string reportName = "Health Report", bool isBaseline = false)
        {
            MemoryStream memStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, memStream, data, surveyIssues, issueExceptionWorksheet, 
                oldData, oldSurveyIssues, oldIssueExceptionWorksheet, reportName, isBaseline);
            return memStream.ToArray();
        }

        /// <summary>
        /// Filled by ExchangeReportLogic2.GetQuotaDictionaries on each run. It is replaced with a
        /// fresh dictionary first, so values never carry over between reports.
        /// </summary>
        private Dictionary<string, long> mailboxSizeDictionary = new Dictionary<string, long>();
        private Dictionary<string, long> mailboxQuotaDictionary = new Dictionary<string, long>();
        private Dictionary<string, SortedDictionary<string, string>> usersDictionary = new Dictionary<string, SortedDictionary<string, string>>();


        /// <summary>
        /// Drives the whole report in a fixed order: culture, layout, header, cached data, issue
        /// lists, then the sections. The bookmarks added before each section must match the names
        /// that TableOfContent links to.
        /// </summary>
        public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, string reportName = "Health Report", bool isBaseline = false)
        {
            //Force the report culture
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
            // Set before the try block, so the style is in place even if culture setup below
            // throws.
            _reportStyle = reportStyle;
            try
            {
                long ticksStart = DateTime.Now.Ticks;
                // An empty culture falls back to en-US. An unknown culture name throws here, which
                // the catch below logs, so no document is saved.
                if (string.IsNullOrEmpty(data.Culture)) Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);
                // Portrait is forced so it matches the portrait page size given to the section
                // just below.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                //setup
                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs graph = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();

                //add style and pagemargins
                PageMargins margins = OfficeWordAPIUtil.Margins;
                // One section holds the margins and page size for the whole body. It must be
                // attached before content is added so every page uses it.
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                #region Report Header
                // Only the exact default English names are swapped for localized text. Any other
                // caller-supplied name is printed unchanged.
                if (reportName == "Health Report") { reportName = IL8NHelper._getstring(category, "S142", "Health Report"); }

                if (reportName == "Baseline Health Report") { reportName = IL8NHelper._getstring(category, "S164", "Baseline Health Report"); }
                // Header and footer text and the cover table both come from the report style, and
                // the cover is followed by its own page break.
                _reportStyle.SetHeadersAndFooters(doc, reportName, IL8NHelper._getstring(category, "S172", "EXCHANGE ASSESSMENT"));
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S173", "Exchange Assessment"), reportName };
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);
                #endregion
                #region Cached data
                // The three fields and the local custom-group dictionary are recreated and then
                // filled by reference. They start empty on every run whatever an earlier run left
                // behind.
                mailboxSizeDictionary = new Dictionary<string, long>();
                mailboxQuotaDictionary = new Dictionary<string, long>();
                usersDictionary = new Dictionary<string, SortedDictionary<string, string>>();
                Dictionary<string, string> customGroupDictionary = new Dictionary<string, string>();
                ExchangeReportLogic2.GetQuotaDictionaries(data, ref mailboxSizeDictionary, ref mailboxQuotaDictionary, ref usersDictionary, ref customGroupDictionary);


                #endregion

                //Gather issue list
                List<IssueDetail> oldIssueList = null;
                // The previous scan's issues are computed with no older list of their own, and its
                // survey issues are appended after. The list stays null when there is no old data,
                // and that null later turns off every comparison section.
                if (oldData != null)
                {
                    oldIssueList = GetIssueDetails(oldData, oldIssueExceptionWorksheet, null);
                    if (oldSurveyIssues != null) { oldIssueList.AddRange(oldSurveyIssues); }
                }
                // The current list receives the old list so Issue.HasIssue can compare each issue
                // type with its previous counterpart. This is why the old list must be built
                // first.
                List<IssueDetail> issueList = GetIssueDetails(data, issueExceptionWorksheet, oldIssueList);
                if (surveyIssues != null) { issueList.AddRange(surveyIssues); }
                // Baseline adjustment runs only after both lists are complete, survey issues
                // included, so it sees everything that will be reported.
                if (isBaseline && oldIssueList != null) { IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList); }

                #region TableofContent
                // Passing whether an old list exists keeps the numbering in step with the sections
                // actually written. With a comparison the entries are 1 Overall Health, 2
                // Resolved, 3 Unresolved; without one they are 1 and 2.
                TableOfContent(doc, oldIssueList != null);
                OfficeWordAPIUtil.AddPageBreak(doc);
                #endregion
                #region OverallHealth
                // Bookmark names here must match the targets used in TableOfContent, or the
                // contents links have nowhere to jump.
                OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
                OverallHealth(doc, issueList, oldIssueList, data, oldData);
                OfficeWordAPIUtil.AddPageBreak(doc);
                #endregion
                #region ResolvedIssues
                // The resolved section, its bookmark and its page break appear only when a
                // previous scan was supplied.
                if (oldIssueList != null)
                {
                    OfficeWordAPIUtil.AddBookmark("ResolvedIssues", doc);
                    ResolvedIssues(doc, issueList, oldIssueList, data, oldData);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }
                #endregion
                #region UnresolvedIssues
                OfficeWordAPIUtil.AddBookmark("UnresolvedIssues", doc);
                UnresolvedIssues(doc, issueList);
                #endregion UnresolvedIssues

                // Saving is the last step inside the try, so a failure in any section leaves the
                // stream unwritten.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // All exceptions are logged and swallowed, so callers get no signal beyond an
                // empty or unwritten stream.
                ReportLogger.Log("Error generating document: " + e);
            }
            // Restores the caller's culture. It sits after the catch-all, so it runs on both
            // success and failure.
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        #region TableOfContent
        /// <summary>
        /// Writes a heading and numbered hyperlinks to the section bookmarks. The counter keeps the
        /// numbers consecutive when the Resolved entry is left out.
        /// </summary>
        public void TableOfContent(WordDocument doc, bool isCompare)
        {
            int counter = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S139", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S143", "Overall Health"), counter + " - ", doc);
            counter++;
            if (isCompare)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ResolvedIssues", IL8NHelper._getstring(category, "S144", "Resolved Issues"), counter + " - ", doc);
                counter++;
            }
            OfficeWordAPIUtil.AddHyperlinkToBookmark("UnresolvedIssues", IL8NHelper._getstring(category, "S145", "Unresolved Issues"), counter + " - ", doc);
            counter++;
        }
        #endregion

        #region Overall Health

        /// <summary>
        /// Writes the health section. The score is the total of GetRemainingUnMitigated over all
        /// issues, so 0 means nothing left unmitigated. With a previous scan, the text reports the
        /// change and the chart shows both totals.
        /// </summary>
        public void OverallHealth(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, ExchangeAssessment2 data, ExchangeAssessment2 olddata)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S143", "Overall Health"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S163", "The overall risk to the environment is measured by the number of issues detected. An ideal environment would have a Health Score of 0 (indicating no risks found).  The higher the score, the more likely a security, availability, or performance related incident will occur."), HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Current score, for example three issues with 4, 0 and 8 remaining give 12.
            int summ = issueList.Select(iss => iss.GetRemainingUnMitigated()).Sum();
            List<int> sums = new List<int>();

            string health;
            health = IL8NHelper._getstring(category, "S160", "The most recent scan was performed");
            health += " " + data.runDate;

            //Calculate compare results, if applicable
            int oldSum = -1;
            // Comparison text and the old total are produced only when both the old list and the
            // old data exist. Otherwise oldSum stays at -1.
            if (oldIssueList != null && olddata != null)
            {
                health += ".  " + IL8NHelper._getstring(category, "S159", "The previous scan was performed");
                health += " " + olddata.runDate + ".";

                oldSum = oldIssueList.Select(iss => iss.GetRemainingUnMitigated()).Sum();
                sums.Add(oldSum);
            }

            // The -1 sentinel skips all comparison wording. The branch runs only when the old
            // total is zero or more.
            if (oldSum >= 0)
            {
                // A higher current total is a decline. For example, old 10 and new 13 gives diff 3
                // and "points", while old 10 and new 11 gives diff 1 and the singular "point".
                if (oldSum < summ)
                {
                    int diff = summ - oldSum;
                    health += " " + IL8NHelper._getstring(category, "S158", "The overall Health Score of the environment has declined by") + " " + diff + " " + (diff > 1 ? IL8NHelper._getstring(category, "S156", "points") : IL8NHelper._getstring(category, "S174", "point")) + ".";
                }
                else if (oldSum >= summ)
                {
                    // Equal totals get the "remains the same" sentence. Otherwise, for example,
                    // old 15 and new 12 reports an improvement of 3 points.
                    if (oldSum - summ == 0) health += " " + IL8NHelper._getstring(category, "S165", "The overall Health Score of the environment remains the same as the previous period.");
                    else
                    {
                        int diff = oldSum - summ;
                        health += " " + IL8NHelper._getstring(category, "S157", "The overall Health Score of the environment has improved by") + " " + diff + " " + (diff > 1 ? IL8NHelper._getstring(category, "S156", "points") : IL8NHelper._getstring(category, "S174", "point")) + ".";
                    }
                    // This blank paragraph goes into the document before the health text built so
                    // far, and only in the same-or-improved case.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

            // The sentence is written only after all comparison wording has been appended.
            OfficeWordAPIUtil.AddParagraph(doc, health, HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Legacy and Standard2D draw the same chart with the 3D flag off, and Transparent3D
            // sets it on. Any other quality value adds no chart.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap issueBarChart = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()));
                // Placed at width 640 and one third of the bitmap's height, so a 900-pixel-tall
                // bitmap is scaled to 300.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueBarChart, 640, issueBarChart.Height / 3, HorizontalAlignmentType.Center));
                // The bitmap is disposed once its paragraph has been added to the body.
                issueBarChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap issueBarChart = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueBarChart, 640, issueBarChart.Height / 3, HorizontalAlignmentType.Center));
                issueBarChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap issueBarChart = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), true, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueBarChart, 640, issueBarChart.Height / 3, HorizontalAlignmentType.Center));
                issueBarChart.Dispose();
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
        #endregion

        #region ResolvedIssues

        /// <summary>
        /// Lists, by risk level, the issue types whose remaining count dropped since the previous
        /// scan, with the size of each drop. It expects a non-null old list and old data.
        /// </summary>
        public void ResolvedIssues(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, ExchangeAssessment2 data, ExchangeAssessment2 olddata)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S144", "Resolved Issues"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Maps each current issue type to its remaining count. Every entry must be an
            // ExchangeIssueDetail with a distinct IssueType, or Cast or ToDictionary throws and
            // the caller's catch logs it.
            Dictionary<Issue.ExchangeIssueType, int> newissuesCounts = issueList.Cast<ExchangeIssueDetail>().ToDictionary(iss => iss.IssueType, iss => iss.GetRemainingUnMitigated());
            // An old issue counts as resolved when its old remaining count exceeds the current
            // one, and a type now absent counts as 0. For example, old 5 and new 2 qualifies,
            // while old 2 and new 4 does not.
            List<ExchangeIssueDetail> resolvedIssues = oldIssueList.Cast<ExchangeIssueDetail>().Where(iss => iss.GetRemainingUnMitigated() > (newissuesCounts.ContainsKey(iss.IssueType) ? newissuesCounts[iss.IssueType] : 0)).ToList();
            // Total resolved is the sum of the per-type drops. For example, drops of 3 and 5 give
            // 8. Every listed item adds at least 1, so the total is 0 only when nothing qualified.
            int count = resolvedIssues.Select(issue =>
            {
                int newcount = (newissuesCounts.ContainsKey(issue.IssueType) ? newissuesCounts[issue.IssueType] : 0);
                int oldcount = issue.GetRemainingUnMitigated();
                return oldcount - newcount;
            }).Sum();

            string resolvedText;
            // Wording picks "No issues were", "One issue was" or "N issues were" from the total,
            // followed by the date range of the two scans.
            if (count == 0) resolvedText = IL8NHelper._getstring(category, "S166", "No issues were") + " ";
            else if (count == 1) resolvedText = IL8NHelper._getstring(category, "S167", "One issue was") + " ";
            else resolvedText = count + " " + IL8NHelper._getstring(category, "S168", "issues were") + " ";
            resolvedText += IL8NHelper._getstring(category, "S162", "resolved between ") + " " + olddata.runDate + " " + IL8NHelper._getstring(category, "S151", "and") + " " + data.runDate + ".";
            OfficeWordAPIUtil.AddParagraph(doc, resolvedText, HorizontalAlignmentType.Center, false, false, false);

            // With nothing resolved only the summary sentence is written, with no risk headings or
            // bullets.
            if (count == 0) return;

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Risk buckets use the same thresholds as UnresolvedIssues: above 75 is high, above 40
            // up to 75 is medium, and 40 or below is low.
            List<ExchangeIssueDetail> highRiskOld = resolvedIssues.Where(iss => iss.Severity > 75).ToList();
            List<ExchangeIssueDetail> medRiskOld = resolvedIssues.Where(iss => iss.Severity <= 75 && iss.Severity > 40).ToList();
            List<ExchangeIssueDetail> lowRiskOld = resolvedIssues.Where(iss => iss.Severity <= 40).ToList();

            if (highRiskOld.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S150", "High Risk"), HorizontalAlignmentType.Center, false, false, true);
                foreach (ExchangeIssueDetail issue in highRiskOld)
                {
                    // Recomputes the same per-type drop as the total above, so each bullet shows
                    // how many of that issue went away.
                    int newcount = (newissuesCounts.ContainsKey(issue.IssueType) ? newissuesCounts[issue.IssueType] : 0);
                    int oldcount = issue.GetRemainingUnMitigated();

                    // Each resolved item is an indented paragraph with a bullet run followed by
                    // the title and its resolved count.
                    Paragraph resolved = new Paragraph();
                    resolved.Indentation = new Indentation();
                    resolved.Indentation.Left = 360;
                    resolved.Add(OfficeWordAPIUtil.GetBulletRun());
                    resolved.Add(new Run(" " + issue.Title + " (" + (oldcount - newcount) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(resolved);
                }
            }
            if (medRiskOld.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S149", "Medium Risk"), HorizontalAlignmentType.Center, false, false, true);
                foreach (ExchangeIssueDetail issue in medRiskOld)
                {
                    int newcount = (newissuesCounts.ContainsKey(issue.IssueType) ? newissuesCounts[issue.IssueType] : 0);
                    int oldcount = issue.GetRemainingUnMitigated();

                    Paragraph resolved = new Paragraph();
                    resolved.Indentation = new Indentation();
                    resolved.Indentation.Left = 360;
                    resolved.Add(OfficeWordAPIUtil.GetBulletRun());
                    resolved.Add(new Run(" " + issue.Title + " (" + (oldcount - newcount) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(resolved);
                }
            }
            if (lowRiskOld.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S148", "Low Risk"), HorizontalAlignmentType.Center, false, false, true);
                foreach (ExchangeIssueDetail issue in lowRiskOld)
                {
                    int newcount = (newissuesCounts.ContainsKey(issue.IssueType) ? newissuesCounts[issue.IssueType] : 0);
                    int oldcount = issue.GetRemainingUnMitigated();

                    Paragraph resolved = new Paragraph();
                    resolved.Indentation = new Indentation();
                    resolved.Indentation.Left = 360;
                    resolved.Add(OfficeWordAPIUtil.GetBulletRun());
                    resolved.Add(new Run(" " + issue.Title + " (" + (oldcount - newcount) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(resolved);
                }
            }
        }

        /// <summary>
        /// Builds the issue list for one scan. It loads mitigation notes from the exception
        /// worksheet and maps previous issues by type. Then, for each value of ExchangeIssueType,
        /// Issue.HasIssue decides inclusion, so the result holds at most one entry per issue type.
        /// </summary>
        public List<IssueDetail> GetIssueDetails(ExchangeAssessment2 data, Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> oldIssueList)
        {
            List<IssueDetail> issueList = new List<IssueDetail>();

            // Maps an issue name to its mitigation note, taken from the first tag of each topic
            // that has a non-empty note. When tags repeat, the first note wins.
            Dictionary<String, String> issueCorrectionDesc = new Dictionary<string, string>();
            if (issueExceptionWorksheet != null)
            {
                // Inside this loop the local category is the worksheet Category, not the
                // string-table constant of the same name.
                foreach (Category category in issueExceptionWorksheet.Categories)
                {
                    // Only topics under the category named exactly "Exchange Assessment" supply
                    // mitigation notes.
                    if (category.Name == "Exchange Assessment")
                    {
                        foreach (Topic topic in category.Topics)
                        {
                            if (topic.Tags.Count() > 0 && !string.IsNullOrEmpty(topic.GetNote()))
                            {
                                string issueName = topic.Tags[0];
                                if (!issueCorrectionDesc.ContainsKey(issueName))
                                {
                                    issueCorrectionDesc.Add(issueName, topic.GetNote());
                                }
                            }
                        }
                    }
                }
            }
            // Previous issues keyed by type, where the first entry for a type wins. Every entry in
            // the old list, appended survey issues included, must be an ExchangeIssueDetail or
            // this loop throws an invalid cast.
            Dictionary<Issue.ExchangeIssueType, ExchangeIssueDetail> oldIssuesMap = new Dictionary<Issue.ExchangeIssueType, ExchangeIssueDetail>();
            if (oldIssueList != null)
            {
                foreach (ExchangeIssueDetail issue in oldIssueList)
                {
                    if (!oldIssuesMap.ContainsKey(issue.IssueType))
                    {
                        oldIssuesMap.Add(issue.IssueType, issue);
                    }
                }
            }
            foreach (Issue.ExchangeIssueType issueType in Enum.GetValues(typeof(Issue.ExchangeIssueType)))
            {
                ExchangeIssueDetail issue = new ExchangeIssueDetail() { IssueType = issueType };
                //Check if this issue has a mitigation reason, if so we include it in the report
                if (issueCorrectionDesc.ContainsKey(issue.IssueType.ToString()))
                {
                    issue.MitigationReason = issueCorrectionDesc[issue.IssueType.ToString()];
                }
                ExchangeIssueDetail oldIssue = null;
                if (oldIssuesMap.ContainsKey(issue.IssueType))
                {
                    oldIssue = oldIssuesMap[issue.IssueType];
                }

                // HasIssue receives the detail by reference along with the scan data and the
                // matching old issue, which may be null. Only details it accepts are returned.
                if (Issue.HasIssue(ref issue, data, oldIssue))
                {
                    issueList.Add(issue);
                }
            }
            return issueList;
        }
        #endregion

        #region UnResolvedIssues
        /// <summary>
        /// Writes one header table and one issue table for each risk bucket whose remaining counts
        /// add up to more than zero. If all three totals are zero it writes a single "No issues
        /// detected" line instead.
        /// </summary>
        public void UnresolvedIssues(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S145", "Unresolved Issues"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The thresholds match ResolvedIssues. Each ToList builds a new list, so the sorting
            // in IssuesTable does not reorder the caller's list.
            List<IssueDetail> highRisk = issueList.Where(iss => iss.Severity > 75).ToList();
            List<IssueDetail> medRisk = issueList.Where(iss => iss.Severity <= 75 && iss.Severity > 40).ToList();
            List<IssueDetail> lowRisk = issueList.Where(iss => iss.Severity <= 40).ToList();
            // A bucket whose issues all have 0 remaining is skipped entirely, header included.
            int highRiskSum = highRisk.Select(iss => iss.GetRemainingUnMitigated()).Sum();
            if (highRiskSum > 0)
            {
                Table highTable = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(highTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                IssuesTable(doc, highRisk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            int medRiskSum = medRisk.Select(iss => iss.GetRemainingUnMitigated()).Sum();
            if (medRiskSum > 0)
            {

                Table medTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(medTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                IssuesTable(doc, medRisk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            int lowRiskSum = lowRisk.Select(iss => iss.GetRemainingUnMitigated()).Sum();
            if (lowRiskSum > 0)
            {

                Table lowTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(lowTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                IssuesTable(doc, lowRisk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            // The fallback line appears only when no bucket produced a table.
            if (highRiskSum + medRiskSum + lowRiskSum == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S147", "No issues detected") + ".", HorizontalAlignmentType.Center, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Renders one bucket as a single-column table of risk factors. It sorts the given list in
        /// place with IssueDetailComparer and then reverses it, so rows come out in the comparer's
        /// descending order.
        /// </summary>
        private static void IssuesTable(WordDocument doc, List<IssueDetail> issueList)
        {
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();

            Table table1 = OfficeWordAPIUtil.BasicTable();
            OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S146", "Risk Factors"), HorizontalAlignmentType.Center, true, false, false) }, new int[] { 100 }, "Center", table1);

            foreach (IssueDetail issue in issueList)
            {
                // Issues with nothing remaining get no row, even inside a bucket whose total is
                // positive.
                int count = issue.GetRemainingUnMitigated();
                if (count == 0) continue;

                Run run;
                // The whole row is one paragraph, and the empty runs holding breaks separate its
                // parts. The parts are the title, a blank line, the issue text, a blank line, the
                // recommendation, a blank line and the affected count.
                Paragraph issueTitle = OfficeWordAPIUtil.CreateParagraph(issue.Title, HorizontalAlignmentType.Center, true, true, false);
                run = OfficeWordAPIUtil.CreateRun("", false, false, false);
                run.Add(new Break());
                issueTitle.Add(run);
                run = OfficeWordAPIUtil.CreateRun("", false, false, false);
                run.Add(new Break());
                issueTitle.Add(run);
                issueTitle.Add(OfficeWordAPIUtil.CreateRun(issue.Issue, false, false, false));
                run = OfficeWordAPIUtil.CreateRun("", false, false, false);
                run.Add(new Break());
                issueTitle.Add(run);
                run = OfficeWordAPIUtil.CreateRun("", false, false, false);
                run.Add(new Break());
                issueTitle.Add(run);
                // The Recommendation label is always written, and the text after it is added only
                // when a recommendation exists.
                issueTitle.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S140", "Recommendation") + ": ", true, true, false));

                if (!String.IsNullOrEmpty(issue.Recommendation))
                {
                    issueTitle.Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation, false, false, false));
                }
                run = OfficeWordAPIUtil.CreateRun("", false, false, false);
                run.Add(new Break());
                issueTitle.Add(run);
                run = OfficeWordAPIUtil.CreateRun("", false, false, false);
                run.Add(new Break());
                issueTitle.Add(run);

                // The number affected is the same remaining count used to skip rows above, so it
                // is always at least 1 here.
                issueTitle.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S141", "Number Affected") + ": ", true, false, false));
                issueTitle.Add(OfficeWordAPIUtil.CreateRun(count.ToString(), false, false, false));
                run = OfficeWordAPIUtil.CreateRun("", false, false, false);
                run.Add(new Break());
                issueTitle.Add(run);

                // The row spans the full width, matching the single 100 column set in the header
                // row.
                OfficeWordAPIUtil.CreateRow(new Paragraph[] { issueTitle }, new int[] { 100 }, table1, "");
            }
            // The table is added to the body only after every row has been built.
            doc.Body.Add(table1);
        }
        #endregion
    }
}
