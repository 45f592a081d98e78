/*
 * Builds a HIPAA risk profile as a Word document and saves it to a stream.
 * GenerateAssessmentDocument is the entry point: it sets the thread culture from the assessment
 * data, configures the report style, and writes the cover and a table of contents whose links
 * point at bookmarks. It builds the current issue list, plus a previous one when older data is
 * supplied, then calls Overview, RiskScore and IssuesSummary in that order. The report style is
 * kept in a static field set by the entry point and read later by IssuesSummary, so that method
 * depends on the field being assigned first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Enums;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.TableCells;
using Independentsoft.Office.Word.TableOfContents;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public class HIPAARiskProfile
    {
        /// <summary>
        /// Per-drive disk figures for one computer; the three Comparison delegates at the end of
        /// the class sort lists of these in descending order.
        /// </summary>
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
        /// Group key passed to every IL8NHelper._getstring lookup here, together with a string id
        /// and the English text used as the default.
        /// </summary>
        static string category = "HIPAA Risk Profile";
        public static Dictionary<string, System.Drawing.Color> osColors = new Dictionary<string, System.Drawing.Color>();

        public static int id = 1;

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        /// <summary>
        /// Assigned at the start of GenerateAssessmentDocument and read by IssuesSummary for chart
        /// quality and alpha, so it holds whichever style was passed last.
        /// </summary>
        static NetworkAssessment.style.IReportStyle _reportStyle;

        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 3;

        public static bool _endpointSecurityMissingAll = false;
        public static bool _endpointSecurityMissingSome = false;
        public static int _endpointSecurityMissingCount = 0;

        public static System.Drawing.Color _customRed = System.Drawing.Color.FromArgb(226, 41, 38);
        public static System.Drawing.Color _customGreen = System.Drawing.Color.FromArgb(8, 117, 67);
        public static System.Drawing.Color _customYellow = System.Drawing.Color.FromArgb(232, 223, 94);

        /// <summary>
        /// Old* arguments describe a previous assessment; a null oldData skips the comparison and
        /// the baseline adjustment. Any exception inside the try is logged and not rethrown, so the
        /// caller gets no signal apart from a stream that Save never wrote to.
        /// </summary>
        public static void GenerateAssessmentDocument(
            NetworkAssessment.Reports.Customization.ReportTheme theme,
            NetworkAssessment.style.IReportStyle reportStyle,
            Stream outStream, AssessmentData data,
            AssessmentData oldData,
            SecurityAssessment sa,
            SecurityAssessment oldSa,
            List<WifiScan> wifiScans,
            List<WifiScan> oldWifiScans,
            List<Survey.Model.Survey> currentSurveys,
            List<Survey.Model.Survey> previousSurveys,
            Survey.Model.Survey issueExceptionWorksheet,
            Survey.Model.Survey oldIssueExceptionWorksheet,
            OpenVasBuilder currentOpenVasBuilder,
            OpenVasBuilder previousOpenVasBuilder,
            string[] savedServices,
            string reportName = "HIPAA Risk Profile",
            bool isBaseline = false)
        {
            // Saved first so the culture can be restored at the end, including after an exception
            // caught below.
            CultureInfo OrigCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // Runs outside the try, so an exception here reaches the caller; the thread culture
            // has not been changed at that point.
            data.BuildDetectByServiceList(savedServices);
            try
            {
                // An empty or null culture string falls back to en-US; the choice changes number
                // and date formatting on this thread for the whole generation.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Portrait layout and header padding are set on the style before headers, footers
                // and the cover are created from it.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;

                NetworkAssessment.Reports.Util.OfficeWordAPIUtil officeWordAPIUtil = new NetworkAssessment.Reports.Util.OfficeWordAPIUtil(theme);
                NetworkAssessment.Reports.Util.ChartsAndGraphs chartsAndGraphs = new NetworkAssessment.Reports.Util.ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();

                // The whole document uses one portrait section with the shared margins.
                PageMargins margins = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();

                doc.Body.Section = section;
                doc.StyleDefinitions = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateStyles();

                _reportStyle.SetHeadersAndFooters(doc, reportName, IL8NHelper._getstring(category, "S1", "HIPAA ASSESSMENT"));
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S2", "HIPAA Assessment"), reportName };
                _reportStyle.AddCoverTable(doc);

                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);


                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // These bookmark names must match the AddBookmark calls further down, or the
                // table-of-contents links have no target; the "1 - " style prefixes number the
                // entries.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", IL8NHelper._getstring(category, "S4", "Overview"), "1 - ", doc);
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S5", "Risk Score"), "2 - ", doc);
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", IL8NHelper._getstring(category, "S6", "Issue Summary"), "3 - ", doc);


                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);

                // Each bookmark is placed immediately before its section's heading, so a link
                // jumps to the start of that section.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark("Overview", doc, null, null);
                Overview(doc);
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);

                // The previous list is built first because it is passed into the current
                // GetIssueDetails call; the previous call passes null in that position itself.
                List<IssueDetail> oldIssueList = null;
                if (oldData != null)
                {
                    oldIssueList = HIPAAIssueUtil.GetIssueDetails(oldData, oldSa, oldWifiScans, null, previousSurveys, oldIssueExceptionWorksheet, previousOpenVasBuilder, savedServices);
                }

                List<IssueDetail> issueList = HIPAAIssueUtil.GetIssueDetails(data, sa, wifiScans, oldIssueList, currentSurveys, issueExceptionWorksheet, currentOpenVasBuilder, savedServices);

                // Baseline adjustment runs only when a previous issue list exists; IssuesSummary
                // tests the same pair of conditions to pick its intro text.
                if (isBaseline && oldIssueList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }

                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark("RiskScore", doc, null, null);
                RiskScore(doc, issueList, oldIssueList);
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);

                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark("IssueSummary", doc, null, null);
                IssuesSummary(doc, issueList, oldIssueList, isBaseline);

                // Save is the last step, so a failure in any earlier step means this method writes
                // nothing to outStream.
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error generating document: " + ex);
            }

            // Runs after both the normal path and the catch block, so the caller's culture is
            // restored either way.
            System.Threading.Thread.CurrentThread.CurrentCulture = OrigCulture;
        }

        /// <summary>
        /// Writes the fixed narrative section: a heading, three justified paragraphs, three bullet
        /// items and a closing paragraph, each text looked up by id with its English default.
        /// </summary>
        public static void Overview(WordDocument doc)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Overview"), "Heading 1");
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "Risk management, required by the HIPAA Security Rule, includes the implementation of security measures to reduce risk to reasonable and appropriate levels to, among other things, ensure the confidentiality, availability and integrity of ePHI and protect against any reasonably anticipated threats, hazards, or disclosures of ePHI not permitted or required under HIPAA."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "After a Risk Analysis the next step in the risk management process is to develop and implement a Risk Management Plan. The purpose of a Risk Management Plan is to provide structure for the evaluation, prioritization, and implementation of risk-reducing measures and controls."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "Risk prioritization and mitigation decisions will be determined by answering which controls and measures should be implemented and the priority in which they should be addressed based upon their \"risk score.\"  The implementation components of the plan include:"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The Paragraph and Run created here are replaced at once by the helper results; each
            // bullet is built from a plain run (all three flags false).
            Independentsoft.Office.Word.Paragraph paragraph = new Paragraph();
            Independentsoft.Office.Word.Run r = new Independentsoft.Office.Word.Run();

            r = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S10", "Risk score (threat and vulnerability combinations) assigned to a particular issue being addressed;"), false, false, false);
            paragraph = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.BulletPointParagraph(r);
            doc.Body.Add(paragraph);

            paragraph = new Paragraph();
            r = new Independentsoft.Office.Word.Run();
            r = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S11", "Recommendation(s) of measures and controls selected to reduce the risk of an issue;"), false, false, false);
            paragraph = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.BulletPointParagraph(r);
            doc.Body.Add(paragraph);

            paragraph = new Paragraph();
            r = new Independentsoft.Office.Word.Run();
            r = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S12", "Ongoing evaluation and monitoring of the risk mitigation measures."), false, false, false);
            paragraph = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.BulletPointParagraph(r);
            doc.Body.Add(paragraph);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Writes the risk score section: an explanatory paragraph, a meter image drawn from a list
        /// of scores, the mitigation text and a pointer to further evidence.
        /// </summary>
        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S5", "Risk Score"), "Heading 1");
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.") + " " + IL8NHelper._getstring(category, "S23", "The score is risk associated with the highest risk issue."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // CalculateRiskScore never returns less than 1, so the test below always passes and
            // the current score and mitigation text are always included.
            int issueRiskScore = CalculateRiskScore(issueList);
            List<int> scores = new List<int>();

            string mitigationText = "";

            if (issueRiskScore > 0)
            {
                mitigationText = IL8NHelper._getstring(category, "S15", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.");
                scores.Add(issueRiskScore);
            }

            // The previous score is added after the current one. For example, a current score of
            // 75 and a previous score of 60 give scores [75, 60]; with no previous list, scores is
            // just [75].
            if (oldIssueList != null)
            {
                int oldIssueRiskScore = CalculateRiskScore(oldIssueList);
                scores.Add(oldIssueRiskScore);
            }

            // The meter receives the score list and two image resources from OfficeWordAPIUtil,
            // and draws one value or two depending on how many scores were collected.
            NetworkAssessment.Reports.Util.RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, scores, NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Risk_Meter, NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Risk_Meter2020);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, mitigationText, Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S16", "If additional information is needed, please consult the Evidence of HIPAA Compliance."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
        }

        /// <summary>
        /// Returns the highest Score among issues with no MitigationReason, with 1 as the floor.
        /// For example, scores 90 (mitigated), 40 and 25 give 40, and an empty list or one where
        /// every issue is mitigated gives 1. A null list throws when the foreach starts.
        /// IssuesSummary uses Issue.CalculateRiskScore instead, not this method.
        /// </summary>
        public static int CalculateRiskScore(List<IssueDetail> issueList)
        {
            int issueRiskScore = 1;
            foreach (IssueDetail issue in issueList)
            {
                // Issues with a mitigation reason are left out entirely, so a high-scoring
                // mitigated issue cannot raise the result.
                if (!string.IsNullOrEmpty(issue.MitigationReason))
                    continue;

                if (issue.Score > issueRiskScore)
                    issueRiskScore = issue.Score;
            }
            return issueRiskScore;
        }

        /// <summary>
        /// Writes the issue summary: an intro paragraph (a baseline variant when a previous list
        /// exists and isBaseline is set), a weighted bar chart chosen by chart quality, a line
        /// explaining the weighted score, and a legend table.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, bool isBaseline)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S6", "Issues Summary"), "Heading 1");
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            if (isBaseline && oldIssueList != null)
            {
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S17", "This section contains a summary of issues detected during the Network Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.  Baseline reports do not include new issues that may have arisen since the previous scan."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            }
            else
            {
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S18", "This section contains a summary of issues detected during the Network Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            }

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            int issueRiskScore = Issue.CalculateRiskScore(issueList);
            // Issues from both lists are grouped into a SortedDictionary keyed by an int, and this
            // one structure feeds both the chart and the legend table, so the two stay consistent.
            SortedDictionary<int, List<NetworkAssessment.Reports.Util.IssueObj>> issues = IssueUtil.GetIssueList(issueList, oldIssueList);

            // Only these three chart qualities produce a chart; with any other value no image is
            // added, but the weighted-score line and the legend are still written.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap issueGraph = ChartsAndGraphs.IssueBarGraph(issues, IL8NHelper._getstring(category, "S19", "Overall Weighted Issue Score"));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(issueGraph, Independentsoft.Office.Word.HorizontalAlignmentType.Justify));
                // Each bitmap is disposed once its paragraph has been added to the body, so the
                // image must already have been turned into document content by then.
                issueGraph.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap issueGraph = ChartsAndGraphs.IssueBarGraphBigger(issues, IL8NHelper._getstring(category, "S19", "Overall Weighted Issue Score"), false, new NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                // The image is placed at width 640 and one third of the bitmap's height; a
                // 1200-pixel-high chart is placed 400 high.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueGraph, 640, issueGraph.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Justify));
                issueGraph.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Same as the Standard2D branch, except the true argument requests the transparent
                // 3D rendering.
                Bitmap issueGraph = ChartsAndGraphs.IssueBarGraphBigger(issues, IL8NHelper._getstring(category, "S19", "Overall Weighted Issue Score"), true, new NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueGraph, 640, issueGraph.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Justify));
                issueGraph.Dispose();
            }

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Independentsoft.Office.Word.Run firstRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S20", "Weighted Score:") + " ", true, false, false);
            Independentsoft.Office.Word.Run secondRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S21", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false, false, false);
            // The paragraph is created with empty text and then gets two runs: a bold "Weighted
            // Score:" label followed by the formula text.
            Independentsoft.Office.Word.Paragraph paragraph = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
            paragraph.Add(firstRun);
            paragraph.Add(secondRun);
            doc.Body.Add(paragraph);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The legend table uses the transparent style only when the chart quality is
            // Transparent3D, matching the chart drawn above.
            ChartsAndGraphs.IssueGraphLegendTable(issues, doc, _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
        }

        /// <summary>
        /// Comparing d2 to d1 reverses the usual order, so larger totals come first: totals 500 and
        /// 250 sort as 500, 250. By double.CompareTo, NaN ranks below every number, so NaN totals
        /// end up last.
        /// </summary>
        public static Comparison<HIPAARiskProfile.myDisk> sortTotal = delegate(HIPAARiskProfile.myDisk d1, HIPAARiskProfile.myDisk d2)
        {
            return d2.total.CompareTo(d1.total);
        };

        /// <summary>
        /// Descending by percentage used, so the fullest drives are listed first.
        /// </summary>
        public static Comparison<HIPAARiskProfile.myDisk> sortPctUsed = delegate(HIPAARiskProfile.myDisk d1, HIPAARiskProfile.myDisk d2)
        {
            return d2.pctUsed.CompareTo(d1.pctUsed);
        };

        /// <summary>
        /// Descending by available space, so the drive with the most free space comes first.
        /// </summary>
        public static Comparison<HIPAARiskProfile.myDisk> sortFreeSpace = delegate(HIPAARiskProfile.myDisk d1, HIPAARiskProfile.myDisk d2)
        {
            return d2.avail.CompareTo(d1.avail);
        };
    }
}
