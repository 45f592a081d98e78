/*
 * Builds a PCI risk profile Word document and saves it to a stream: a cover, a table of contents,
 * fixed overview text, a risk meter and an issue summary chart with a legend.
 * GenerateAssessmentDocument stores the style in the static _reportStyle and switches the thread
 * culture. It gathers OpenVAS scans for the current assessment and, when present, the previous
 * one, and turns each into a sorted issue list. It then calls Overview, RiskScore and
 * IssuesSummary in document order, each after its matching bookmark, and saves. IssuesSummary
 * reads _reportStyle, so it relies on GenerateAssessmentDocument having set it first. Errors
 * inside the try are logged rather than thrown, and the original culture is restored afterwards.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using NetworkAssessment.style;
using Hyperlink = Independentsoft.Office.Word.Hyperlink;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Run = Independentsoft.Office.Word.Run;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public class PCIRiskProfile2
    {
        // Will build risk profile. 
        // It will create a roadmap for addressing any issues found. It will set priorities
        // and track progress

        static string category = "PCI Risk Profile";
        /// <summary>
        /// Assigned at the start of each GenerateAssessmentDocument call and read later by
        /// IssuesSummary. Being static, it is one slot shared by every generation running in the
        /// process.
        /// </summary>
        private static IReportStyle _reportStyle;

        public static Dictionary<string, System.Drawing.Color> osColors = new Dictionary<string, System.Drawing.Color>();

        public static int id = 1;
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");

        public static string _defaultFontName = "Calibri";


        // each paragraph folows one another, this number is used to add
        // space between sections for readability
        public static int _spacesBetweenSections = 3;

        // red, in image of risk meter
        public static System.Drawing.Color _customRed = System.Drawing.Color.FromArgb(226, 41, 38);

        // green, in image of risk meter
        public static System.Drawing.Color _customGreen = System.Drawing.Color.FromArgb(8, 117, 67);

        // yellow, in image of risk meter
        public static System.Drawing.Color _customYellow = System.Drawing.Color.FromArgb(232, 223, 94);

        // accepts the data from an exisitng project  
        // will create the report using that data.

        public static void GenerateAssessmentDocument(
            ReportTheme theme,
            IReportStyle reportStyle,
            Stream outStream,
            AssessmentData data,
            SecurityAssessment sa,
            List<Survey.Model.Survey> newSurveys,
            List<WifiScan> wifiScans,
            AssessmentData oldData,
            SecurityAssessment oldSa,
            List<Survey.Model.Survey> oldSurveys,
            List<WifiScan> oldWifiScans,
            Survey.Model.Survey newIssueExceptionWorksheet,
            Survey.Model.Survey oldIssueExceptionWorksheet,
            string[] savedServices,
            List<OpenVas7Scan> internalScans,
            List<OpenVas7Scan> oldInternalScans,
            string reportName = "PCI Risk Profile",
            bool isBaseline = false)
        {
            reportName = IL8N.IL8NHelper._getstring(category, "S28", "PCI Risk Profile");

            // Captured before any change so that the last statement can put the thread back the
            // way the caller had it.
            System.Globalization.CultureInfo originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // This call sits outside the try, so an exception here reaches the caller directly,
            // and it happens before the culture is changed, so no restore is needed.
            data.BuildDetectByServiceList(savedServices);

            try { 
                // A null or empty data.culture falls back to "en-US"; a value such as "de-DE" is
                // used as given. Culture-sensitive formatting done on this thread while the report
                // is built follows this setting.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Orientation and header padding are set on the shared style before the page size
                // and the headers are built from it.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs graphUtil = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
                Section sec = new Independentsoft.Office.Word.Sections.Section();
                sec.PageMargins = margins;

                // The page size comes from the style's portrait size, which matches the
                // IsLandscape = false setting made above.
                sec.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = sec;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, IL8N.IL8NHelper._getstring(category, "S1", "PCI ASSESSMENT"), reportStyle, theme);

                // The two cover title lines come from keys S28 and S29 and must be set before
                // AddCoverTable builds the cover.
                _reportStyle.ReportName = new List<string>()
            {
                IL8N.IL8NHelper._getstring(category, "S28", reportName),
                IL8N.IL8NHelper._getstring(category, "S29", "PCI Assessment")
            };
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);


                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S2", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // Both branches link to the same three bookmarks. The modern variant gets the
                // position numbers 1 to 3, while the legacy one gets localized prefix strings such
                // as "1 - ". The bookmark names must match those added later before each section,
                // or the links have no target.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Overview", IL8N.IL8NHelper._getstring(category, "S3", "Overview"),
                       1, doc);
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", IL8N.IL8NHelper._getstring(category, "S5", "Risk Score"),
                        2, doc);
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueSummary", IL8N.IL8NHelper._getstring(category, "S7", "Issue Summary"), 3, doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", IL8N.IL8NHelper._getstring(category, "S3", "Overview"),
                        IL8N.IL8NHelper._getstring(category, "S4", "1 - "), doc);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8N.IL8NHelper._getstring(category, "S5", "Risk Score"),
                        IL8N.IL8NHelper._getstring(category, "S6", "2 - "), doc);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", IL8N.IL8NHelper._getstring(category, "S7", "Issue Summary"), IL8N.IL8NHelper._getstring(category, "S8", "3 - "), doc);
                }

                OfficeWordAPIUtil.AddPageBreak(doc);

                OfficeWordAPIUtil.AddBookmark("Overview", doc);
                Overview(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // ovbList stays null when data has no OpenVasBuilder or when HasScans is false;
                // the ?. operator carries the null through instead of calling GetScans.
                OpenVas7Builder ovBuilder = null;
                List<OpenVas7Scan> ovbList = null;
                if (data != null)
                {
                    if (data.OpenVasBuilder != null)
                    {
                        ovBuilder = (data.OpenVasBuilder.HasScans() ? (OpenVas7Builder)data.OpenVasBuilder : null);
                        ovbList = ovBuilder?.GetScans().ToList();
                    }
                }

                // The previous assessment's scans are gathered the same way, into separate
                // variables, so they never mix with the current scans.
                OpenVas7Builder oldOvBuilder = null;
                List<OpenVas7Scan> oldOvbList = null;
                List<IssueDetail> oldIssueList = null;
                if (oldData != null)
                {
                    if (oldData.OpenVasBuilder != null)
                    {
                        oldOvBuilder = (oldData.OpenVasBuilder.HasScans() ? (OpenVas7Builder)oldData.OpenVasBuilder : null);
                        oldOvbList = oldOvBuilder?.GetScans().ToList();
                    }
                }

                // Generate Old List of Issues
              
                if (oldData != null)
                {
                    // The old issue list is built only when oldData is supplied. Otherwise it
                    // stays null, and RiskScore and IssuesSummary treat that as having no earlier
                    // result to compare against.
                    oldIssueList = PCIRiskAnalysis.GetIssueDetails(oldData, oldSa, oldSurveys, oldWifiScans, oldOvbList, oldIssueExceptionWorksheet, savedServices, oldInternalScans);
                    // Sorting with IssueDetailComparer and then reversing leaves the list in
                    // descending comparer order, with the items the comparer ranks last at the
                    // front.
                    oldIssueList.Sort(new IssueDetailComparer());
                    oldIssueList.Reverse();
                }
                // Generate New List of Issues
                List<IssueDetail> issueList = PCIRiskAnalysis.GetIssueDetails(data, sa, newSurveys, wifiScans, ovbList, newIssueExceptionWorksheet, savedServices, internalScans);
                // This is the same sort-then-reverse ordering used for the old list, so both lists
                // are ordered alike for the comparisons below.
                issueList.Sort(new IssueDetailComparer());
                issueList.Reverse();
                // Baseline reports don't report new issues, compute any new adjustments to new issues to get a correct risk score
                // between both reports
                if (isBaseline && oldIssueList != null)
                {
                    // Runs only for baseline reports that have an earlier list. It changes
                    // issueList in place before any scoring, so the meter and the summary chart
                    // both use the adjusted issues.
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }


                // Each bookmark is added immediately before its section heading, which is where
                // the table-of-contents links jump to.
                OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
                RiskScore(doc, issueList, oldIssueList);
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("IssueSummary", doc);
                IssuesSummary(doc, issueList, oldIssueList, isBaseline);
                // Saving is the last step inside the try. An exception raised before this point
                // means nothing is written to outStream by this method.
                doc.Save(outStream);

            }
            catch (Exception ex) {
                // The exception is logged and swallowed, so the caller gets no error signal beyond
                // the log entry.
                ReportLogger.Log("Error generating document: " + ex.ToString());
            }

            // This line is reached both after a successful save and after a logged failure,
            // because the catch does not rethrow.
            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
        }


        /*
         * OVERVIEW
         */

        public static void Overview(WordDocument doc)
        {
            // The overview is fixed localized text and does not depend on any assessment data.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S9", "Overview"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S10", "Risk management, a component of the PCI assessment process, includes the implementation of security measures to reduce risk to reasonable and appropriate levels to, among other things, ensure the confidentiality, availability and integrity of PAN and PIN data and protect against any reasonably anticipated threats, hazards, or disclosures not permitted or required."),
                HorizontalAlignmentType.Justify, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S11", "After a Risk Analysis the next step in the risk management process is to develop and implement a Risk Management Plan. The purpose of a Risk Management Plan is to provide structure for the evaluation, prioritization, and implementation of risk-reducing measures and controls."),
               HorizontalAlignmentType.Justify, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S12", "Risk prioritization and mitigation decisions will be determined by answering which controls and measures should be implemented and the priority in which they should be addressed based upon their \"risk score.\"  The implementation components of the plan include:"),
               HorizontalAlignmentType.Justify, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The Paragraph and Run created here are replaced by the values returned from
            // CreateRun and BulletPointParagraph; only the returned bullet paragraph is added to
            // the body.
            Paragraph p = new Paragraph();
            Run r = new Run();
            r = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S13", "Risk score (threat and vulnerability combinations) assigned to a particular issue being addressed;"), false, false);
            p = OfficeWordAPIUtil.BulletPointParagraph(r);
            doc.Body.Add(p);

            p = new Paragraph();
            r = new Run();
            r = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S14", "Recommendation(s) of measures and controls selected to reduce the risk of an issue;"), false, false);
            p = OfficeWordAPIUtil.BulletPointParagraph(r);
            doc.Body.Add(p);

            p = new Paragraph();
            r = new Run();
            r = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S15", "Ongoing evaluation and monitoring of the risk mitigation measures."), false, false);
            p = OfficeWordAPIUtil.BulletPointParagraph(r);
            doc.Body.Add(p);

            /* Extra Note */

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S16", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."),
               HorizontalAlignmentType.Justify, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /*
         * RISK SCORE
         */

        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S17", "Risk Score"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Two localized sentences, S18 and S31, are joined with a single space into one
            // justified paragraph.
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S18", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.") + " " + IL8N.IL8NHelper._getstring(category, "S31", "The score is risk associated with the highest risk issue."),
                HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The current score is computed from the already ordered, and possibly
            // baseline-adjusted, issue list.
            int newRiskScore = Issue.CalculateRiskScore(issueList);
            List<int> scores = new List<int>();
            string note = "";
            // The warning note and the current score are used only when the score is above zero.
            // For example, a score of 0 leaves the note empty and adds nothing to scores.
            if (newRiskScore > 0)
            {
                note = IL8N.IL8NHelper._getstring(category, "S19", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.  ");
                scores.Add(newRiskScore);
            }
            // The old score is appended after the current one. With a current score of 72 and an
            // old score of 55, scores is [72, 55]. With a current score of 0, it is just [55].
            if (oldIssueList != null)
            {
                int oldRiskScore = Issue.CalculateRiskScore(oldIssueList);
                scores.Add(oldRiskScore);
            }
            var Risk_Meter = OfficeWordAPIUtil.Risk_Meter;
            // Both meter images are handed over, and the drawing utility places one meter into the
            // document from the collected scores.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, scores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // When the score is zero the note is empty, so this adds an empty justified paragraph.
            OfficeWordAPIUtil.AddParagraph(doc, note,
                HorizontalAlignmentType.Justify, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S20", "If additional information is needed, please consult the Evidence of PCI Compliance. "),
                HorizontalAlignmentType.Justify, false, false, false);
        }

        /*
         * ISSUE SUMMARY
         */

        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, bool isBaseline)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S21", "Issues Summary"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Uses the same condition as the baseline adjustment in GenerateAssessmentDocument, so
            // the text about excluding new issues appears only when that adjustment actually ran.
            if (isBaseline && oldIssueList != null)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S22", "This section contains a summary of issues detected during the PCI Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.  Baseline reports do not include new issues that may have arisen since the previous scan."),
                    HorizontalAlignmentType.Justify, false, false, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S23", "This section contains a summary of issues detected during the PCI Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances."),
                    HorizontalAlignmentType.Justify, false, false, false);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            int issueScore = Issue.CalculateRiskScore(issueList);
            // Combines current and old issues into a dictionary keyed by integer and sorted in
            // ascending key order. The chart and the legend below are both drawn from it.
            System.Collections.Generic.SortedDictionary<int, List<IssueObj>> dict = IssueUtil.GetIssueList(issueList, oldIssueList);

            ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(
                true, true, true,
                -1);

            // Exactly one of the three chart styles is drawn. Any other chart quality adds no
            // chart, although the caption and the legend are still added.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // The legacy graph is placed at its own size, and the bitmap is disposed once its
                // image has been put into a paragraph.
                Bitmap b = ChartsAndGraphs.IssueBarGraph(dict, IL8N.IL8NHelper._getstring(category, "S30", "Overall Weighted Issue Score"), extraChartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(b, HorizontalAlignmentType.Justify));
                b.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap b = ChartsAndGraphs.IssueBarGraphBigger(dict, IL8N.IL8NHelper._getstring(category, "S30", "Overall Weighted Issue Score"),
                    false, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                // The image is scaled to a width of 640 and a third of the bitmap's height; a
                // bitmap 900 pixels tall is placed 300 high.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(b, 640, b.Height / 3, HorizontalAlignmentType.Justify));
                b.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Same call as the Standard2D branch except for the true flag, which the 3D
                // transparent style passes and the 2D style does not.
                Bitmap b = ChartsAndGraphs.IssueBarGraphBigger(dict, IL8N.IL8NHelper._getstring(category, "S30", "Overall Weighted Issue Score"),
                    true, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(b, 640, b.Height / 3, HorizontalAlignmentType.Justify));
                b.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The caption pairs a bold "Weighted Score:" label with the plain formula text, both
            // in one centered paragraph.
            Run r = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S26", "Weighted Score: "), true, false, false);
            Run r2 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S27", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false, false, false);
            Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
            p.Add(r);
            p.Add(r2);
            doc.Body.Add(p);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The legend is built from the same dictionary as the chart and uses the 3D flag only
            // when the style is Transparent3D, so its look matches whichever chart was drawn.
            ReportModernUtil.IssueGraphLegendTableReportModernization(dict, doc, _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(_reportStyle.GetAlphaValue()));
        }
    }
}
