/*
 * Builds a Word "health report" for a security assessment and writes it to a stream.
 * GenerateAssessmentDocument is the entry point; GenerateAssessmentDocumentBytes wraps it to
 * return bytes. It gathers the current issues and, when earlier assessment data is supplied, the
 * previous issues too. It then emits, in order, a cover page, a table of contents, an overall
 * health score with chart, an optional resolved-issues section and the unresolved-issues tables.
 * The health score is the sum of IssueUtil.GetRemainingUnMitigated over an issue list. The section
 * methods read the shared _reportStyle field, so it must be assigned first, as
 * GenerateAssessmentDocument does at its start.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Numbering;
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
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using wordParagraph = Independentsoft.Office.Word.Paragraph;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class SecurityClientHealthReport
    {
        /// <summary>
        /// Every IL8NHelper lookup in this class passes this value as the category, together with a
        /// string key and an English fallback.
        /// </summary>
        public const string category = "ReportSummary";
        /// <summary>
        /// Assigned at the start of GenerateAssessmentDocument and read later by OverallHealth and
        /// ResolvedIssues (DateFormat, GetChartQuality, GetAlphaValue). Calling those public
        /// methods on a fresh instance before it is set would dereference null.
        /// </summary>
        public IReportStyle _reportStyle;

        /// <summary>
        /// Runs the full generation into an in-memory stream with no cover image path and returns
        /// the bytes written. Generation errors are logged and swallowed inside
        /// GenerateAssessmentDocument, so a failure yields whatever was written before it, possibly
        /// an empty array, rather than an exception.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, bool makeReadOnly, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, OpenVas7Scan[] scans, string reportName = "Health Report", bool isBaseline = false)
        {
            MemoryStream memStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, memStream, data, reportParameterCollection, makeReadOnly, string.Empty, openVasBuilder, internalScans, oldInternalScans, wifiScans, surveyIssues, issueExceptionWorksheet, oldData, oldOpenVasBuilder, oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet, scans, reportName, isBaseline);
            // ToArray copies the whole buffer regardless of the stream position left by doc.Save.
            return memStream.ToArray();
        }

        /// <summary>
        /// The order of the body steps matters: bookmarks are added just before their sections, so
        /// the TOC hyperlinks land on the right headings. The TOC's isCompare flag must match
        /// whether the resolved section is emitted.
        /// </summary>
        public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, bool makeReadOnly, string coverImagePath, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, OpenVas7Scan[] scans, string reportName = "Health Report",  bool isBaseline = false)
        {
            // The thread culture is changed below for date and number formatting. The original is
            // kept so it can be restored after the try/catch, on both success and logged failure.
            var origculture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                var t = DateTime.Now.Ticks;
                // An empty or null data.Culture falls back to en-US. Otherwise the culture name
                // from the data is used, and an invalid name throws into the catch below.
                if (string.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);

                // The report is always portrait with a header padding of 80, overriding whatever
                // the shared style held before.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil office = new OfficeWordAPIUtil(theme);
                var charts = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                //Set margins
                PageMargins margins = OfficeWordAPIUtil.Margins;
                // One section carries the margins and the style's portrait page size for the whole
                // body.
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Only the two default English names are swapped for localized text. Any other
                // reportName passed in is used verbatim in the header and on the cover.
                if (reportName == "Health Report")
                {
                    reportName = IL8NHelper._getstring(category, "S142", "Health Report");
                }

                if (reportName == "Baseline Health Report")
                {
                    reportName = IL8NHelper._getstring(category, "S164", "Baseline Health Report");
                }
                //Set document header and footers
                _reportStyle.SetHeadersAndFooters(doc, reportName, IL8NHelper._getstring(category, "S169", "SECURITY ASSESSMENT"));
                // ReportName is set after the headers and before AddCoverTable, so the cover table
                // is built from this two-line title list.
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S171", "Security Assessment"), reportName };
                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // The current issues come from the assessment, OpenVAS builder, internal scans,
                // wifi scans and exception worksheet. Survey issues are appended when supplied.
                var issueList = SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(data, reportParameterCollection, openVasBuilder, internalScans, wifiScans, issueExceptionWorksheet, null);
                if (surveyIssues != null)
                {
                    issueList.AddRange(surveyIssues);
                }

                List<IssueDetail> oldIssueList = null;
                // A previous issue list is built only when oldData and its ad member are both
                // non-null. Otherwise oldIssueList stays null, which removes the Resolved Issues
                // section and its TOC entry and drops the comparison sentence in OverallHealth.
                if (oldData != null && oldData.ad != null)
                {
                    oldIssueList = SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(oldData, reportParameterCollection, oldOpenVasBuilder, oldInternalScans, oldWifiScans, oldIssueExceptionWorksheet, null);
                    if (oldSurveyIssues != null)
                    {
                        oldIssueList.AddRange(oldSurveyIssues);
                    }
                }

                // Baseline adjustment of the current list against the previous list happens only
                // for baseline reports that have previous data. It must run before any section
                // reads issueList.
                if (isBaseline && oldIssueList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }

                // Passing oldIssueList != null keeps the TOC entries in step with the conditional
                // ResolvedIssues call below.
                TableOfContent(doc, oldIssueList != null);

                OfficeWordAPIUtil.AddPageBreak(doc);
                // The bookmark names "RiskScore", "ResolvedIssues" and "UnresolvedIssues" must
                // match the names TableOfContent links to.
                OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
                OverallHealth(doc, issueList, oldIssueList, data, oldData);

                OfficeWordAPIUtil.AddPageBreak(doc);
                if (oldIssueList != null)
                {
                    OfficeWordAPIUtil.AddBookmark("ResolvedIssues", doc);
                    ResolvedIssues(doc, issueList, oldIssueList, data, oldData);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }
                
                OfficeWordAPIUtil.AddBookmark("UnresolvedIssues", doc);
                UnresolvedIssues(doc, issueList);

                // Saving happens only if every section finished; an exception anywhere above skips
                // it.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so callers see a normal return even
                // when no document was written.
                ReportLogger.Log("Error generating document: " + e);
            }
            // Restoring here rather than in the try block means the caller's culture is put back
            // on both paths.
            System.Threading.Thread.CurrentThread.CurrentCulture = origculture;
        }



        /// <summary>
        /// Writes the TOC heading and one hyperlink per section bookmark. Each link is prefixed
        /// with a page number that assumes every section fits on one page: Overall Health is 1,
        /// Resolved Issues is 2, and Unresolved Issues is 3 when comparing or 2 otherwise.
        /// </summary>
        public void TableOfContent(WordDocument doc, bool isCompare)
        {
            int page = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S139", "Table of Contents"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S143", "Overall Health"), page + " - ", doc);
            page += 1;
            if (isCompare)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ResolvedIssues", IL8NHelper._getstring(category, "S144", "Resolved Issues"), page + " - ", doc);
                page += 1;
            }
            OfficeWordAPIUtil.AddHyperlinkToBookmark("UnresolvedIssues", IL8NHelper._getstring(category, "S145", "Unresolved Issues"), page + " - ", doc);
            // The counter is not read after this increment.
            page += 1;
        }

        /// <summary>
        /// Writes the health score explanation, a sentence on the scan dates and the change in
        /// score, and a bar chart. oldIssueList and olddata may be null, in which case only the
        /// current run date is reported.
        /// </summary>
        public void OverallHealth(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, SecurityAssessment data, SecurityAssessment olddata)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S143", "Overall Health"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            //Overview text goes here...
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S163", "The overall risk to the environment is measured by the number of issues detected. An ideal environment would have a Health Score of 0 (indicating no risks found).  The higher the score, the more likely a security, availability, or performance related incident will occur."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Health score of the current run: the remaining unmitigated counts summed across all
            // issues, for example issues with 3, 0 and 2 remaining give 5.
            var totalissuescount = issueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
            var previousdata = new List<int> { };

            string overallHealthString = IL8NHelper._getstring(category, "S160", "The most recent scan was performed");
            overallHealthString += " " + data.RunDate.ToString(_reportStyle.DateFormat);
            // -1 marks "no previous data"; a real summed count is never negative, so the >= 0 test
            // below distinguishes the cases.
            int oldIssueListCount = -1;
            if (oldIssueList != null && olddata != null)
            {                
                overallHealthString += ".  " + IL8NHelper._getstring(category, "S159", "The previous scan was performed");
                overallHealthString += " " + olddata.RunDate.ToString(_reportStyle.DateFormat) + ".";
                oldIssueListCount = oldIssueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
                previousdata.Add(oldIssueListCount);
            }

            if (oldIssueListCount >= 0)
            {
                // Higher score means worse. With old 12 and new 15, changed is 3 and the text
                // reads "declined by 3 points"; with a change of 1 the singular "point" is used.
                if (oldIssueListCount < totalissuescount)
                {
                    var changed = totalissuescount - oldIssueListCount;
                    overallHealthString += " " + IL8NHelper._getstring(category, "S158", "The overall Health Score of the environment has declined by") + " " + changed.ToString() + " " + ((changed > 1) ? IL8NHelper._getstring(category, "S156", "points") : IL8NHelper._getstring(category, "S174", "point")) + ".";
                }
                else if (oldIssueListCount >= totalissuescount)
                {
                    // Equal scores produce the "remains the same" sentence; otherwise, for example
                    // old 15 and new 14, it reads "improved by 1 point".
                    if (oldIssueListCount - totalissuescount == 0)
                        overallHealthString += " " + IL8NHelper._getstring(category, "S165", "The overall Health Score of the environment remains the same as the previous period.");
                    else
                    {
                        var changed = oldIssueListCount - totalissuescount;
                        overallHealthString += " " + IL8NHelper._getstring(category, "S157", "The overall Health Score of the environment has improved by") + " " + changed.ToString() + " " + ((changed > 1) ? IL8NHelper._getstring(category, "S156", "points") : IL8NHelper._getstring(category, "S174", "point")) + ".";
                    }
                    // This extra empty paragraph is added only in the unchanged or improved
                    // branch, ahead of the summary paragraph written below.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

            //Add the overall scans text here
            OfficeWordAPIUtil.AddParagraph(doc, overallHealthString, HorizontalAlignmentType.Justify, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Legacy and Standard2D draw the same chart with the 3D flag off, and Transparent3D
            // sets it on. Any other quality value adds no chart. The image is scaled to width 640
            // and a third of its height, then disposed once its paragraph has been built.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var issbmchart = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issbmchart, 640, issbmchart.Height / 3, HorizontalAlignmentType.Justify));
                issbmchart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var issbmchart = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issbmchart, 640, issbmchart.Height / 3, HorizontalAlignmentType.Justify));
                issbmchart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var issbmchart = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), true, new NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issbmchart, 640, issbmchart.Height / 3, HorizontalAlignmentType.Justify));
                issbmchart.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Lists issues whose remaining count dropped since the previous run. It needs olddata for
        /// the date sentence and is only called when previous data exists.
        /// </summary>
        public void ResolvedIssues(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, SecurityAssessment data, SecurityAssessment olddata)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S144", "Resolved Issues"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Maps IssueCodeId to the current remaining count. A duplicate IssueCodeId in
            // issueList makes ToDictionary throw, which ends generation through the outer catch.
            var newissuesCounts = issueList.ToDictionary(iss => iss.IssueCodeId, iss => IssueUtil.GetRemainingUnMitigated(iss));
            // An old issue counts as resolved when its old remaining count exceeds the current
            // one, with an absent code treated as 0. For example, old 5 and current 2 qualifies,
            // and so does old 4 with the code now gone.
            var resolvedissues = oldIssueList.Where(iss => IssueUtil.GetRemainingUnMitigated(iss) > (newissuesCounts.ContainsKey(iss.IssueCodeId) ? newissuesCounts[iss.IssueCodeId] : 0)).ToList();

            // Total resolved is the sum of per-issue drops, so the example above contributes 3 + 4
            // = 7.
            int resolvedcount = resolvedissues.Select(issue =>
            {
                var newcount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                var oldcount = IssueUtil.GetRemainingUnMitigated(issue);
                return oldcount - newcount;
            }).Sum();

            string resolvedissuess;
            // Wording switches on the total: "No issues were", "One issue was" or "N issues were",
            // followed by the date range.
            if (resolvedcount == 0)
                resolvedissuess = IL8NHelper._getstring(category, "S166", "No issues were") + " ";
            else if (resolvedcount == 1)
                resolvedissuess = IL8NHelper._getstring(category, "S167", "One issue was") + " ";
            else
                resolvedissuess = resolvedcount.ToString() + " " + IL8NHelper._getstring(category, "S168", "issues were") + " ";

            resolvedissuess += IL8NHelper._getstring(category, "S162", "resolved between ") + " " + olddata.RunDate.ToString(_reportStyle.DateFormat) + " " + IL8NHelper._getstring(category, "S151", "and") + " " + data.RunDate.ToString(_reportStyle.DateFormat) + ".";

            OfficeWordAPIUtil.AddParagraph(doc, resolvedissuess, HorizontalAlignmentType.Justify, false, false, false);

            // With nothing resolved, only the sentence is written and the risk groups are skipped.
            if (resolvedcount == 0) return;
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Risk groups come from Score: above 70 is high, above 50 up to 70 is medium, and 50
            // or below is low. Every issue lands in exactly one group.
            var highrisk = resolvedissues.Where(iss => iss.Score > 70).ToList();
            var mediumrisk = resolvedissues.Where(iss => iss.Score <= 70 && iss.Score > 50).ToList();
            var lowrisk = resolvedissues.Where(iss => iss.Score <= 50).ToList();

            if (highrisk.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S150", "High Risk"), HorizontalAlignmentType.Justify, false, false, true);
                foreach (var iss in highrisk)
                {
                    var newcount = newissuesCounts.ContainsKey(iss.IssueCodeId) ? newissuesCounts[iss.IssueCodeId] : 0;
                    var oldcount = IssueUtil.GetRemainingUnMitigated(iss);

                    // Each resolved issue becomes a left-indented bullet line such as "Weak
                    // passwords (3 resolved)", where the number is the old count minus the current
                    // count.
                    wordParagraph sectionPar = new wordParagraph();
                    sectionPar.Indentation = new Indentation();
                    sectionPar.Indentation.Left = 360;
                    sectionPar.Add(OfficeWordAPIUtil.GetBulletRun());
                    sectionPar.Add(new Run(" " + iss.Title + " (" + (oldcount - newcount).ToString() + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(sectionPar);
                }
            }
            if (mediumrisk.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S149", "Medium Risk"), HorizontalAlignmentType.Justify, false, false, true);
                foreach (var iss in mediumrisk)
                {
                    var newcount = newissuesCounts.ContainsKey(iss.IssueCodeId) ? newissuesCounts[iss.IssueCodeId] : 0;
                    var oldcount = IssueUtil.GetRemainingUnMitigated(iss);

                    wordParagraph sectionPar = new wordParagraph();
                    sectionPar.Indentation = new Indentation();
                    sectionPar.Indentation.Left = 360;
                    sectionPar.Add(OfficeWordAPIUtil.GetBulletRun());
                    sectionPar.Add(new Run(" " + iss.Title + " (" + (oldcount - newcount).ToString() + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(sectionPar);
                }
            }
            if (lowrisk.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S148", "Low Risk"), HorizontalAlignmentType.Justify, false, false, true);
                foreach (var iss in lowrisk)
                {
                    var newcount = newissuesCounts.ContainsKey(iss.IssueCodeId) ? newissuesCounts[iss.IssueCodeId] : 0;
                    var oldcount = IssueUtil.GetRemainingUnMitigated(iss);

                    wordParagraph sectionPar = new wordParagraph();
                    sectionPar.Indentation = new Indentation();
                    sectionPar.Indentation.Left = 360;
                    sectionPar.Add(OfficeWordAPIUtil.GetBulletRun());
                    sectionPar.Add(new Run(" " + iss.Title + " (" + (oldcount - newcount).ToString() + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(sectionPar);
                }
            }


        }

        /// <summary>
        /// Writes one risk table per group (High, Medium, Low) with a header table, then an issues
        /// table. Groups are split by the same Score thresholds as ResolvedIssues.
        /// </summary>
        public void UnresolvedIssues(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S145", "Unresolved Issues"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            List<IssueDetail> highrisk = issueList.Where(iss => iss.Score > 70).ToList();
            List<IssueDetail> mediumrisk = issueList.Where(iss => iss.Score <= 70 && iss.Score > 50).ToList();
            List<IssueDetail> lowrisk = issueList.Where(iss => iss.Score <= 50).ToList();

            // The per-group sums decide whether a table is drawn. A group whose issues all have
            // zero remaining gets no table, even though it has entries.
            int remainingUnMitigatedHigh = highrisk.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
            int remainingUnMitigatedMedium = mediumrisk.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
            int remainingUnMitigatedLow = lowrisk.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();

            // Each table block is surrounded by empty paragraphs for spacing. The header table
            // comes from RiskTableHeaders with the group name.
            if (remainingUnMitigatedHigh > 0)
            {
                var table = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                IssuesTable(doc, highrisk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (remainingUnMitigatedMedium > 0)
            {
                var table = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                IssuesTable(doc, mediumrisk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (remainingUnMitigatedLow > 0)
            {
                var table = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                IssuesTable(doc, lowrisk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // When all three sums are zero, no tables were written and a single "No issues
            // detected." line is shown instead.
            if (remainingUnMitigatedHigh + remainingUnMitigatedMedium + remainingUnMitigatedLow == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S147", "No issues detected") + ".", HorizontalAlignmentType.Justify, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Builds a single-column table with one row per issue that still has a remaining count.
        /// The list passed in is sorted and reversed in place; the callers pass freshly built group
        /// lists, so the full issue list is not reordered.
        /// </summary>
        private static void IssuesTable(WordDocument doc, List<IssueDetail> issueList)
        {
            // Reversing after the sort puts issues in the opposite of the comparer's order.
            issueList.Sort(new NetworkAssessment.Util.IssueDetailComparer());
            issueList.Reverse();

            Table issuelisttable = OfficeWordAPIUtil.BasicTable();

            Independentsoft.Office.Word.Paragraph[] issueHeaderParagraph =
                new Independentsoft.Office.Word.Paragraph[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S146", "Risk Factors"), HorizontalAlignmentType.Justify, true, false, false) };

            // The single header cell spans 100 width units, matching the one-column rows added
            // below.
            OfficeWordAPIUtil.CreateHeaderRow(issueHeaderParagraph, new int[] { 100 }, "Center", issuelisttable);

            foreach (IssueDetail issue in issueList)
            {

                // The row's count is the issue's remaining unmitigated number in whichever group
                // is being drawn. Issues at 0 are skipped, so a group table can have fewer rows
                // than issues.
                int remainingUnMitigatedmedium = IssueUtil.GetRemainingUnMitigated(issue);
                if (remainingUnMitigatedmedium == 0)
                {
                    continue;
                }

                //Generate the row for the issue table
                Independentsoft.Office.Word.Paragraph[] issueParagraph =
                    new Independentsoft.Office.Word.Paragraph[] {
                        OfficeWordAPIUtil.CreateParagraph(issue.Title, HorizontalAlignmentType.Justify, true, true, false)
                };
                // Two consecutive break runs end the current line and leave one blank line,
                // separating the bold title from the issue text. The same pattern separates every
                // later block in the cell.
                Run breakRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                breakRun.Add(new Independentsoft.Office.Word.Break());
                issueParagraph[0].Add(breakRun);
                breakRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                breakRun.Add(new Independentsoft.Office.Word.Break());
                issueParagraph[0].Add(breakRun);
                issueParagraph[0].Add(OfficeWordAPIUtil.CreateRun(issue.Issue, false, false, false));
                breakRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                breakRun.Add(new Independentsoft.Office.Word.Break());
                issueParagraph[0].Add(breakRun);
                breakRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                breakRun.Add(new Independentsoft.Office.Word.Break());
                issueParagraph[0].Add(breakRun);
                // The bold, italic "Recommendation:" label is always written; the recommendation
                // text follows only when it is non-empty.
                issueParagraph[0].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S140", "Recommendation") + ": ", true, true, false));
                if (!string.IsNullOrEmpty(issue.Recommendation))
                {
                    issueParagraph[0].Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation, false, false, false));
                }
                breakRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                breakRun.Add(new Independentsoft.Office.Word.Break());
                issueParagraph[0].Add(breakRun);
                breakRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                breakRun.Add(new Independentsoft.Office.Word.Break());
                issueParagraph[0].Add(breakRun);
                // "Number Affected" shows the same remaining count used to skip empty issues, so
                // it is always at least 1 here.
                issueParagraph[0].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S141", "Number Affected") + ": ", true, false, false));
                issueParagraph[0].Add(OfficeWordAPIUtil.CreateRun(remainingUnMitigatedmedium + "", false, false, false));
                breakRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                breakRun.Add(new Independentsoft.Office.Word.Break());
                issueParagraph[0].Add(breakRun);

                // All the title, issue, recommendation and count runs sit in one paragraph, so
                // each issue occupies a single cell spanning the full table width.
                OfficeWordAPIUtil.CreateRow(issueParagraph, new int[] { 100 }, issuelisttable, "", -1);
            }
            // The table is appended to the body only after all rows are built, so it appears after
            // the header table and spacing added by UnresolvedIssues.
            doc.Body.Add(issuelisttable);
        }
    }
}
