/*
 * Builds a HIPAA risk profile as a Word document and writes it to a caller-supplied stream.
 * GenerateAssessmentDocument sets the thread culture and prepares the shared static _reportStyle.
 * It then adds a cover page and a three-entry table of contents linked to bookmarks. Next it adds
 * the static Overview text and derives issue lists from the current and, if present, previous
 * assessment data. Those lists feed RiskScore, which draws a risk meter, and IssuesSummary, which
 * adds a weighted bar chart and legend, before the document is saved. IssuesSummary reads the
 * static _reportStyle, so it relies on GenerateAssessmentDocument having assigned it first.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Offsets;
using Independentsoft.Office.Word.Positions;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.TableOfContentsElements;
using LumenWorks.Framework.IO.Csv;
using MindFusion.Charting;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    /// <summary>
    /// All members are static, so state such as _reportStyle is shared by every report generated
    /// through this class rather than held per document.
    /// </summary>
    public class HIPAARiskProfile2
    {
        public static Dictionary<string, System.Drawing.Color> osColors = new Dictionary<string, System.Drawing.Color>();

        /// <summary>
        /// Category key passed to every IL8NHelper._getstring lookup, together with a string id
        /// (S1, S2, ...) and the English fallback text.
        /// </summary>
        private static string category = "HIPAA Risk Profile";

        /// <summary>
        /// Assigned at the start of GenerateAssessmentDocument and read later by IssuesSummary for
        /// chart quality and alpha settings.
        /// </summary>
        static IReportStyle _reportStyle;
        public static int id = 1;

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 3;
        public static bool _endpointSecurityMissingAll = false;
        public static bool _endpointSecurityMissingSome = false;
        public static int _endpointSecurityMissingCount = 0;

        public static System.Drawing.Color _customRed = System.Drawing.Color.FromArgb(226, 41, 38);
        public static System.Drawing.Color _customGreen = System.Drawing.Color.FromArgb(8, 117, 67);
        public static System.Drawing.Color _customYellow = System.Drawing.Color.FromArgb(232, 223, 94);

        public struct myDisk
        {
            public string computer;
            public string drive;
            public double avail;
            public double used;
            public double total;
            public double pctUsed;
            public double pctFree;
        }

        /// <summary>
        /// Sorts disks by total size, largest first, because d2 is compared to d1; a 500 total
        /// sorts ahead of a 250 total.
        /// </summary>
        public static Comparison<myDisk> sortTotal = delegate(myDisk d1, myDisk d2)
        {
            return d2.total.CompareTo(d1.total);
        };

        /// <summary>
        /// Sorts disks by percentage used, highest first, using the same reversed comparison.
        /// </summary>
        public static Comparison<myDisk> sortPctUsed = delegate (myDisk d1, myDisk d2)
        {
            return d2.pctUsed.CompareTo(d1.pctUsed);
        };

        /// <summary>
        /// Sorts disks by available space, most free first, using the same reversed comparison.
        /// </summary>
        public static Comparison<myDisk> sortFreeSpace = delegate (myDisk d1, myDisk d2)
        {
            return d2.avail.CompareTo(d1.avail);
        };

        /// <summary>
        /// The section order is fixed: cover, table of contents, Overview, RiskScore, then
        /// IssuesSummary. Each section is added at a bookmark whose name matches a
        /// table-of-contents hyperlink. oldData, oldSa and the other previous-scan arguments only
        /// matter when oldData is non-null.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, AssessmentData oldData, SecurityAssessment sa, SecurityAssessment oldSa, List<WifiScan> wifiScans, List<WifiScan> oldWifiScans, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, Openvas.OpenVasBuilder currentOpenVasBuilder, Openvas.OpenVasBuilder previousOpenVasBuilder, string[] savedServices, string reportName = "HIPAA Risk Profile", bool isBaseline = false)
        {
            // Captured so the caller's culture can be put back after the try/catch, whether or not
            // generation succeeded inside it.
            System.Globalization.CultureInfo prevCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            data.BuildDetectByServiceList(savedServices);

            try
            {
                // An empty or null culture on the data falls back to en-US. Otherwise the data's
                // own culture name is used, which affects culture-sensitive formatting done while
                // the document is built.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // These settings mutate the shared style object and must precede the header,
                // footer and cover setup that follows.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil officeUtil = new OfficeWordAPIUtil(theme);

                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section sect = new Section();
                sect.PageMargins = margins;
                sect.PageSize = _reportStyle.GetPortraitPageSize();

                doc.Body.Section = sect;

                // Styles are installed before any paragraph that references a style name such as
                // "Heading 1" is added.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, IL8NHelper._getstring(category, "S1", "HIPAA ASSESSMENT"), reportStyle, theme, "");

                // ReportName holds two entries, the localized assessment title and the caller's
                // report name, and is assigned before AddCoverTable runs.
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S2", "HIPAA Assessment"), reportName };

                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                //Table of Contents
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The modern path passes the entry number as an integer, while the legacy path
                // prefixes the text with "1 - ", "2 - " and so on. In both paths the bookmark
                // names must match the AddBookmark calls below, or the links lead nowhere.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Overview", IL8NHelper._getstring(category, "S4", "Overview"), 1, doc, null, null);
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", IL8NHelper._getstring(category, "S5", "Risk Score"), 2, doc, null, null);
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueSummary", IL8NHelper._getstring(category, "S6", "Issue Summary"), 3, doc, null, null);
                }
                else
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", IL8NHelper._getstring(category, "S4", "Overview"), "1 - ", doc);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S5", "Risk Score"), "2 - ", doc);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", IL8NHelper._getstring(category, "S6", "Issue Summary"), "3 - ", doc);
                }

                OfficeWordAPIUtil.AddPageBreak(doc);

                OfficeWordAPIUtil.AddBookmark(@"Overview", doc, null, null);
                Overview(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);


                // Stays null when there is no previous data; RiskScore then shows a single score
                // and IssuesSummary uses the non-baseline wording.
                List<IssueDetail> oldIssueList = null;

                if (oldData != null)
                {
                    // The previous issue list is built first and receives null for its own prior
                    // list, since nothing older is compared against it.
                    oldIssueList = HIPAAIssueUtil.GetIssueDetails(oldData, oldSa, oldWifiScans, null, previousSurveys, oldIssueExceptionWorksheet, previousOpenVasBuilder, savedServices, false);
                }

                // The current issue list receives oldIssueList, so it is built only after the
                // previous list exists.
                List<IssueDetail> issueList = HIPAAIssueUtil.GetIssueDetails(data, sa, wifiScans, oldIssueList, currentSurveys, issueExceptionWorksheet, currentOpenVasBuilder, savedServices, false);

                // Baseline adjustment needs both the baseline flag and a previous issue list; with
                // no previous data it is skipped even if isBaseline is true.
                if (isBaseline && oldIssueList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }

                // RiskScore and IssuesSummary receive the same issueList, so both sections reflect
                // any baseline adjustment made above.
                OfficeWordAPIUtil.AddBookmark(@"RiskScore", doc, null, null);
                RiskScore(doc, issueList, oldIssueList);
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark(@"IssueSummary", doc, null, null);
                IssuesSummary(doc, issueList, oldIssueList, isBaseline);

                // Saving happens only if every section completed. An exception anywhere above
                // skips the save and goes to the catch.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the caller gets no error signal
                // beyond the log entry.
                ReportLogger.Log("Error generating document: " + e);
            }

            // Restores the culture captured at entry, after both the success and the
            // logged-failure paths.
            Thread.CurrentThread.CurrentCulture = prevCulture;
        }

        /// <summary>
        /// Adds fixed, localized explanatory text only; it reads no assessment data. It should
        /// follow the "Overview" bookmark so the table-of-contents link lands on this heading.
        /// </summary>
        public static void Overview(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Overview"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7","Risk management, required by the HIPAA Security Rule, includes the implementation of security measures to reduce risk to reasonable and appropriate levels to, among other things, ensure the confidentiality, availability and integrity of ePHI and protect against any reasonably anticipated threats, hazards, or disclosures of ePHI not permitted or required under HIPAA."), HorizontalAlignmentType.Justify, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "After a Risk Analysis the next step in the risk management process is to develop and implement a Risk Management Plan. The purpose of a Risk Management Plan is to provide structure for the evaluation, prioritization, and implementation of risk-reducing measures and controls."), HorizontalAlignmentType.Justify, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "Risk prioritization and mitigation decisions will be determined by answering which controls and measures should be implemented and the priority in which they should be addressed based upon their \"risk score.\"  The implementation components of the plan include:"), HorizontalAlignmentType.Justify, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Each of the three bullets is built as a single run wrapped by BulletPointParagraph
            // and appended to the body in the order shown.
            Paragraph bulletPointPara = new Paragraph();
            Run bulletPointRun = new Run();
            bulletPointRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S10", "Risk score (threat and vulnerability combinations) assigned to a particular issue being addressed;"), false, false, false);
            bulletPointPara = OfficeWordAPIUtil.BulletPointParagraph(bulletPointRun);
            doc.Body.Add(bulletPointPara);

            bulletPointPara = new Paragraph();
            bulletPointRun = new Run();
            bulletPointRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S11", "Recommendation(s) of measures and controls selected to reduce the risk of an issue;"), false, false, false);
            bulletPointPara = OfficeWordAPIUtil.BulletPointParagraph(bulletPointRun);
            doc.Body.Add(bulletPointPara);

            bulletPointPara = new Paragraph();
            bulletPointRun = new Run();
            bulletPointRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S12", "Ongoing evaluation and monitoring of the risk mitigation measures."), false, false, false);
            bulletPointPara = OfficeWordAPIUtil.BulletPointParagraph(bulletPointRun);
            doc.Body.Add(bulletPointPara);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Closing paragraph followed by a trailing empty paragraph before the caller inserts
            // the page break.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Adds the risk-score heading, explanatory text and a risk meter image. The meter shows
        /// the current score and, when previous issues are supplied, the previous score for
        /// comparison.
        /// </summary>
        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S5", "Risk Score"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.") + " " + IL8NHelper._getstring(category, "S23", "The score is risk associated with the highest risk issue."), HorizontalAlignmentType.Justify, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // CalculateRiskScore never returns less than 1, so totalScore is always positive here.
            // The description and the current score are therefore always added.
            int totalScore = CalculateRiskScore(issueList);

            // Holds the current score first and then the previous score, if any. For example, 72
            // now and 85 before gives [72, 85]; with no previous list it is [72].
            List<int> scoreList = new List<int>();
            string description = "";

            if (totalScore > 0)
            {
                description = IL8NHelper._getstring(category, "S15", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.");
                scoreList.Add(totalScore);
            }

            if (oldIssueList != null)
            {
                int oldTotalScore = CalculateRiskScore(oldIssueList);
                scoreList.Add(oldTotalScore);
            }

            bool risk_Meter = OfficeWordAPIUtil.Risk_Meter;

            // Both meter style flags are passed through unchanged, and RiskMeterUtil chooses how
            // to draw from them.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, scoreList, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Written after the meter, so the explanatory sentence appears below the image.
            OfficeWordAPIUtil.AddParagraph(doc, description, HorizontalAlignmentType.Justify, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S16", "If additional information is needed, please consult the Evidence of HIPAA Compliance."), HorizontalAlignmentType.Justify, false, false, false);
        }

        /// <summary>
        /// Returns the highest Score among issues whose MitigationReason is null or empty, never
        /// going below 1. For example, scores 40 (with a mitigation reason), 25 and 10 yield 25. An
        /// empty list, or one where every issue has a mitigation reason, yields 1. A null list
        /// throws when the foreach starts.
        /// </summary>
        public static int CalculateRiskScore(List<IssueDetail> issueList)
        {
            int maxScore = 1;

            foreach (IssueDetail issueDetail in issueList)
            {
                // Issues that carry any mitigation reason are excluded from the maximum entirely.
                if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
                    continue;

                if (issueDetail.Score > maxScore)
                    maxScore = issueDetail.Score;
            }

            return maxScore;
        }

        /// <summary>
        /// Adds the weighted issue section: an intro paragraph, a bar chart drawn in the report's
        /// chart quality, a formula line and a legend table. The chart and the legend are built
        /// from the same summary.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, bool isBaseline)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S6", "Issues Summary"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The baseline wording adds a sentence noting that new issues are excluded. It is used
            // only when the baseline adjustment was actually possible, meaning a previous list
            // exists.
            if (isBaseline && oldIssueList != null)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S17", "This section contains a summary of issues detected during the Network Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.  Baseline reports do not include new issues that may have arisen since the previous scan."), HorizontalAlignmentType.Justify, false, false, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S18", "This section contains a summary of issues detected during the Network Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances."), HorizontalAlignmentType.Justify, false, false, false);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            int totalScore = Issue.CalculateRiskScore(issueList);

            // Groups current issues, together with the previous list, into a dictionary sorted by
            // integer key. Both the chart and the legend table below read this same object, so
            // they stay consistent.
            SortedDictionary<int, List<IssueObj>> riskScoreSummary = IssueUtil.GetIssueList(issueList, oldIssueList);

            ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);

            // Exactly one chart variant is added, based on chart quality. If the quality matches
            // none of the three branches, no chart appears but the legend is still written.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap graph = ChartsAndGraphs.IssueBarGraph(riskScoreSummary, IL8NHelper._getstring(category, "S19", "Overall Weighted Issue Score"), null);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(graph, HorizontalAlignmentType.Justify));
                // The bitmap is disposed once the paragraph has been built from it.
                graph.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                // Standard2D and Transparent3D share IssueBarGraphBigger and differ only in the
                // boolean, false here and true below. Both use the style's alpha value.
                Bitmap graph = ChartsAndGraphs.IssueBarGraphBigger(riskScoreSummary, IL8NHelper._getstring(category, "S19", "Overall Weighted Issue Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                // Scaled to 640 wide and a third of the bitmap height; for example, a
                // 900-pixel-high bitmap is placed at 300.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(graph, 640, graph.Height / 3, HorizontalAlignmentType.Justify));
                graph.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap graph = ChartsAndGraphs.IssueBarGraphBigger(riskScoreSummary, IL8NHelper._getstring(category, "S19", "Overall Weighted Issue Score"), true, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(graph, 640, graph.Height / 3, HorizontalAlignmentType.Justify));
                graph.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The label and the formula are separate runs, created with different flags, and
            // joined into one left-aligned paragraph below.
            Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S20", "Weighted Score:") + " ", true, false, false);
            Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S21", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false, false, false);

            Paragraph totalScoreParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
            totalScoreParagraph.Add(run1);
            totalScoreParagraph.Add(run2);
            doc.Body.Add(totalScoreParagraph);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The 3D flag passed to the legend matches the Transparent3D branch above, so the
            // legend's appearance follows the chosen chart quality.
            ReportModernUtil.IssueGraphLegendTableReportModernization(riskScoreSummary, doc, _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(_reportStyle.GetAlphaValue()));
        }
    }
}
