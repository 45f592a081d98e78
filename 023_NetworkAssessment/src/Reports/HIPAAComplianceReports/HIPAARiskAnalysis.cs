/*
 * Builds the HIPAA risk analysis report as a portrait Word document from the current assessment
 * data and saves it to the given stream. GenerateAssessmentDocument sets the thread culture and
 * page style, writes the headers, cover and a table of contents, and then calls Overview,
 * RiskScore and IssuesSummary in that order. Each section appears only when the custom report
 * template includes it. Per-run settings travel to the section methods in a
 * HIPAARiskAnalysisVariables instance, and one issue list is built once and shared by the risk
 * score and issues summary sections. Errors while building are logged rather than thrown, and the
 * original culture is restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Survey;
using System.IO;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using static NetworkAssessment.style.IReportStyle;
using NetworkAssessment.SQLite.Data;
using MindFusion.Diagramming.Export;
using MindFusion.Common;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    /// <summary>
    /// Carries the per-run settings that GenerateAssessmentDocument fills in and the section
    /// methods read: the report style, the snapshot flag and the optional custom report template.
    /// </summary>
    public class HIPAARiskAnalysisVariables
    {
        public IReportStyle _reportStyle = null;
        public bool isForSnapshotBrivolorReport = false;
        public CustomReportTemplate customReportTemplate = null;
    }

    public class HIPAARiskAnalysis
    {
        public const string _category = "HIPAA Risk Analysis";
        /// <summary>
        /// Output order is cover, table of contents, Overview, Risk Score, Issues Summary. The same
        /// section names ("Overview", "Risk Score", "Issues Summary") drive the table of contents,
        /// the bookmarks and the section calls, so all three places must change together.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, System.IO.Stream outStream, AssessmentData data,
            AssessmentData previousNetworkScanData, SecurityAssessment sa, SecurityAssessment previousSecurityDataSet, List<WifiScan> wifiScans, List<WifiScan> previousWiFiScans,
                            List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet,
                                Openvas.OpenVasBuilder currentOpenVasBuilder, Openvas.OpenVasBuilder previousOpenVasBuilder, string[] savedServices,
                                    bool forBrivolorSnapshotReport = false, CustomReportTemplate passedCustomReportTemplate = null)
        {

            // The run date is set on both the style passed in and the data's own reportStyle.
            reportStyle.SetRunDateAd(data);
            data.reportStyle.SetRunDateAd(data);

            if (forBrivolorSnapshotReport)
            {
                previousNetworkScanData = null;
                previousSecurityDataSet = null;
                previousWiFiScans = null;
                previousSurveys = null;
                previousIssueExceptionWorksheet = null;
                previousOpenVasBuilder = null;
            }

            HIPAARiskAnalysisVariables ovs = new HIPAARiskAnalysisVariables();
            ovs.customReportTemplate = passedCustomReportTemplate;
            ovs.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;

            // Saved here and written back after the try/catch, so the caller's culture returns
            // even when generation fails and the error is only logged.
            var origCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            ovs._reportStyle = reportStyle;
            // Runs before the try block, so an exception here reaches the caller directly, before
            // the culture has been changed.
            data.BuildDetectByServiceList(savedServices);
            try
            {
                // A null or empty culture falls back to en-US. Otherwise data.culture must be a
                // valid culture name; an invalid one makes CultureInfo throw, the catch logs it,
                // and no document is saved.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
                // Forces portrait with a header padding of 80 before the headers are built, in
                // line with the portrait page size applied to the section just below.
                ovs._reportStyle.IsLandscape = false;
                ovs._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil word = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cg = new ChartsAndGraphs(theme);
                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();

                PageMargins pageMargins = OfficeWordAPIUtil.Margins;

                var sectionSettings = new Independentsoft.Office.Word.Sections.Section();
                sectionSettings.PageMargins = pageMargins;
                sectionSettings.PageSize = ovs._reportStyle.GetPortraitPageSize();
                doc.Body.Section = sectionSettings;

                // The style definitions are attached before any paragraph uses the "Heading 1"
                // style.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Snapshot mode uses fixed localized texts (S24 and S2 for the header, S3 and S24
                // for the report name) and never consults the custom template. Other runs let the
                // template supply each of the four header and cover texts.
                if (forBrivolorSnapshotReport)
                {
                    ovs._reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(_category, "S24", "HIPAA Risk Analysis Update"), IL8NHelper._getstring(_category, "S2", "HIPAA ASSESSMENT"));
                    ovs._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(_category, "S3", "HIPAA Assessment"), IL8NHelper._getstring(_category, "S24", "HIPAA Risk Analysis Update") };
                }
                else
                {
                    string hat = IL8NHelper._getstring(_category, "S1", _category);
                    string hatText = IL8NHelper._getstring(_category, "S2", "HIPAA ASSESSMENT");


                    string ct = IL8NHelper._getstring(_category, "S1", _category);
                    string ctText = IL8NHelper._getstring(_category, "S3", "HIPAA Assessment");

                    // Each call passes the localized default as the original text, so the
                    // template's "Header Title", "Header Assessment Text", "Cover Page Title" and
                    // "Cover Page Assessment Text" sections can replace it.
                    hat = CustomReportHelperNA.GetCustomOrOriginalSectionText(ovs.customReportTemplate, "Header Title", IL8NHelper._getstring(_category, "S1", _category));
                    hatText = CustomReportHelperNA.GetCustomOrOriginalSectionText(ovs.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(_category, "S2", "HIPAA ASSESSMENT"));

                    ct = CustomReportHelperNA.GetCustomOrOriginalSectionText(ovs.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(_category, "S1", _category));
                    ctText = CustomReportHelperNA.GetCustomOrOriginalSectionText(ovs.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(_category, "S3", "HIPAA Assessment"));

                    ovs._reportStyle.SetHeadersAndFooters(doc, hat, hatText);
                    // ReportName lists the assessment text first and the title second, the same
                    // order as in the snapshot branch.
                    ovs._reportStyle.ReportName = new List<string> { ctText, ct };
                }

                // The cover table is added after the headers and ReportName have been set on the
                // style.
                ovs._reportStyle.AddCoverTable(doc);

                // page 2 - table of contents
                OfficeWordAPIUtil.AddPageBreak(doc);

                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Table of Contents
                int i = 1;
                // Entries are numbered by i only for included sections. For example, if the
                // template drops Overview, Risk Score is listed as "1 - " and Issues Summary as "2
                // - ". The bookmark names passed here must match the AddBookmark calls further
                // down.
                if (CustomReportHelperNA.IncludeSection(ovs.customReportTemplate, "Overview"))
                {
                    string overviewTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(ovs.customReportTemplate, "Overview", IL8NHelper._getstring(_category, "S5", "Overview"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", overviewTitle, i + " - ", doc);
                    i++;
                }

                if (CustomReportHelperNA.IncludeSection(ovs.customReportTemplate, "Risk Score"))
                {
                    string issueScoreTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(ovs.customReportTemplate, "Risk Score", IL8NHelper._getstring(_category, "S6", "Risk Score"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", issueScoreTitle, i + " - ", doc);
                    i++;
                }

                if (CustomReportHelperNA.IncludeSection(ovs.customReportTemplate, "Issues Summary"))
                {
                    string issuesSummaryTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(ovs.customReportTemplate, "Issues Summary", IL8NHelper._getstring(_category, "S19", "Issues Summary"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", issuesSummaryTitle, i + " - ", doc);
                    i++;
                }

                OfficeWordAPIUtil.AddPageBreak(doc);

                // Starts at 1 and rises after each section that is written; its current value is
                // passed to each section method.
                int count = 1;

                // Overview
                if (CustomReportHelperNA.IncludeSection(ovs.customReportTemplate, "Overview"))
                {
                    OfficeWordAPIUtil.AddBookmark("Overview", doc, null, null);
                    Overview(doc, ovs, count);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    count++;
                }

                // These flags are read once. The issue list is built only when at least one of
                // these two sections is written; otherwise it stays null, and neither method that
                // reads it is called.
                bool includeRiskScore = CustomReportHelperNA.IncludeSection(ovs.customReportTemplate, "Risk Score");
                bool includeIssuesSummary = CustomReportHelperNA.IncludeSection(ovs.customReportTemplate, "Issues Summary");

                List<IssueDetail> issueList = null;
                if (includeRiskScore || includeIssuesSummary)
                    issueList = HIPAAIssueUtil.GetIssueDetails(data, sa, wifiScans, null, currentSurveys, issueExceptionWorksheet, currentOpenVasBuilder, savedServices, ovs.isForSnapshotBrivolorReport);

                if (includeRiskScore)
                {
                    OfficeWordAPIUtil.AddBookmark("RiskScore", doc, null, null);
                    RiskScore(doc, issueList, forBrivolorSnapshotReport, count, ovs);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    count++;
                }

                // No page break follows the last section; trailing breaks are trimmed below in any
                // case.
                if (includeIssuesSummary)
                {
                    OfficeWordAPIUtil.AddBookmark("IssueSummary", doc, null, null);
                    IssuesSummary(doc, issueList, ovs, count);
                }

                // Trailing page breaks or newlines are removed first, and then the end-of-document
                // table newline is adjusted. Both happen just before saving.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // Reached only if every earlier step succeeded. If any step throws, the catch logs
                // the error and Save is skipped, so the caller sees no exception.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error generating document: " + e.ToString());
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = origCulture;
        }

        /// <summary>
        /// Joins the S8, S9 and S10 texts with a blank line between each pair. The result is the
        /// default Overview text that a custom template can replace.
        /// </summary>
        public static string GetOverviewBeforeBulletsOriginalString()
        {
            string retStr = "";
            retStr += IL8NHelper._getstring(_category, "S8", "Risk management, required by the HIPAA Security Rule, includes the implementation of security measures to reduce risk to reasonable and appropriate levels to, among other things, ensure the confidentiality, availability and integrity of ePHI and protect against any reasonably anticipated threats, hazards, or disclosures of ePHI not permitted or required under HIPAA.");
            retStr += Environment.NewLine;
            retStr += Environment.NewLine;
            retStr += IL8NHelper._getstring(_category, "S9", "After a Risk Analysis the next step in the risk management process is to develop and implement a Risk Management Plan. The purpose of a Risk Management Plan is to provide structure for the evaluation, prioritization, and implementation of risk-reducing measures and controls.");
            retStr += Environment.NewLine;
            retStr += Environment.NewLine;
            retStr += IL8NHelper._getstring(_category, "S10", "Risk prioritization and mitigation decisions will be determined by answering which controls and measures should be implemented and the priority in which they should be addressed based upon their \"risk score.\"  The implementation components of the plan include:");
            return retStr;
        }

        /// <summary>
        /// Joins the three bullet texts (S11, S12, S13) with single newlines, so the
        /// newline-separated bullet writer turns them into three bullet paragraphs.
        /// </summary>
        public static string GetOverviewBulletsOriginalString()
        {
            string retStr = "";
            retStr += IL8NHelper._getstring(_category, "S11", "Risk score (threat and vulnerability combinations) assigned to a particular issue being addressed;");
            retStr += Environment.NewLine;
            retStr += IL8NHelper._getstring(_category, "S12", "Recommendation(s) of measures and controls selected to reduce the risk of an issue;");
            retStr += Environment.NewLine;
            retStr += IL8NHelper._getstring(_category, "S13", "Ongoing evaluation and monitoring of the risk mitigation measures.");
            return retStr;
        }

        /// <summary>
        /// Writes the Overview heading followed by three parts, each switched on by its own
        /// template section: "Overview", "Overview Bullet Points" and "Overview Continued". For
        /// each part, text that differs from the original comes from the template; otherwise the
        /// built-in string is written.
        /// </summary>
        public static void Overview(Independentsoft.Office.Word.WordDocument doc, HIPAARiskAnalysisVariables hIPAARiskAnalysisVariables, int count)
        {
            string overviewTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(hIPAARiskAnalysisVariables.customReportTemplate, "Overview", IL8NHelper._getstring(_category, "S5", "Overview"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, overviewTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            string overviewOriginalStr1 = GetOverviewBeforeBulletsOriginalString();
            string overviewOriginalStrBullets = GetOverviewBulletsOriginalString();
            string overviewOriginalStr2 = IL8NHelper._getstring(_category, "S14", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels.");

            if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysisVariables.customReportTemplate, "Overview"))
            {
                if (CustomReportHelperNA.SectionTextCustomDifferent(hIPAARiskAnalysisVariables.customReportTemplate, "Overview"))
                {
                    string overviewText = CustomReportHelperNA.GetCustomOrOriginalSectionText(hIPAARiskAnalysisVariables.customReportTemplate, "Overview", overviewOriginalStr1);
                    // AddParagraphPreserveNewlines keeps the blank lines between the three joined
                    // default paragraphs, and between any lines in custom text.
                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, overviewText, Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, overviewOriginalStr1, Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
                }
            }

            if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysisVariables.customReportTemplate, "Overview Bullet Points"))
            {
                if (CustomReportHelperNA.SectionTextCustomDifferent(hIPAARiskAnalysisVariables.customReportTemplate, "Overview Bullet Points"))
                {
                    string overviewText = CustomReportHelperNA.GetCustomOrOriginalSectionText(hIPAARiskAnalysisVariables.customReportTemplate, "Overview Bullet Points", overviewOriginalStrBullets);
                    // An empty paragraph separates the bullets from the text above, on both
                    // branches.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    OfficeWordAPIUtil.AddBulletPointParagraphsNewLineSeparated(doc, overviewText);

                }
                else
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    OfficeWordAPIUtil.AddBulletPointParagraphsNewLineSeparated(doc, overviewOriginalStrBullets);
                }
            }

            if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysisVariables.customReportTemplate, "Overview Continued"))
            {
                if (CustomReportHelperNA.SectionTextCustomDifferent(hIPAARiskAnalysisVariables.customReportTemplate, "Overview Continued"))
                {
                    string overviewText = CustomReportHelperNA.GetCustomOrOriginalSectionText(hIPAARiskAnalysisVariables.customReportTemplate, "Overview Continued", overviewOriginalStr2);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, overviewText, Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // Custom continued text goes through AddParagraphPreserveNewlines so its line
                    // breaks survive. The default S14 text contains no newlines and uses plain
                    // AddParagraph.
                    OfficeWordAPIUtil.AddParagraph(doc, overviewOriginalStr2, Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }
        }

        /// <summary>
        /// Writes the heading and description, a risk meter image, a findings sentence, and a
        /// closing note whose wording depends on snapshot mode. issueList must be non-null because
        /// Count is read.
        /// </summary>
        public static void RiskScore(Independentsoft.Office.Word.WordDocument doc, List<IssueDetail> issueList, bool forBrivolorSnapshotReport, int count, HIPAARiskAnalysisVariables hIPAARiskAnalysisVariables)
        {
            string issueScoreTitle = "";
            string issueScoreText = "";
            // Fills the title and text through ref parameters from the "Risk Score" template
            // section, using the S15 and S16 strings as defaults.
            CustomReportHelperNA.GetSectionTitleAndText(hIPAARiskAnalysisVariables.customReportTemplate,
                ref issueScoreTitle, ref issueScoreText,
                "Risk Score",
                IL8NHelper._getstring(_category, "S15", "Risk Score"),
                IL8NHelper._getstring(_category, "S16", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues. The score is risk associated with the highest risk issue."));

            OfficeWordAPIUtil.AddParagraphStyle(doc, issueScoreTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, issueScoreText, Independentsoft.Office.Word.HorizontalAlignmentType.Justify);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<int> issueCount = new List<int>();
            string risk_test = "";
            // With at least one issue, the meter shows Issue.CalculateRiskScore over the list and
            // a findings sentence is chosen. With no issues, the meter gets the value 1 and
            // risk_test stays "", so the paragraph written after the meter is empty.
            if (issueList.Count > 0)
            {
                if (forBrivolorSnapshotReport)
                {
                    risk_test = IL8NHelper._getstring(_category, "S25", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the HIPAA Management Plan Update report.") + " ";
                }
                else
                {
                    risk_test = IL8NHelper._getstring(_category, "S17", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.") + " ";
                }
                issueCount.Add(Issue.CalculateRiskScore(issueList));
            }
            else
            {
                issueCount.Add(1);
            }

            // The meter receives a single-element list; both risk meter resources from
            // OfficeWordAPIUtil are passed along.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, issueCount, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, risk_test, Independentsoft.Office.Word.HorizontalAlignmentType.Justify);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Snapshot reports point to a full assessment for details, and other reports point to
            // the Evidence of HIPAA Compliance. Both notes end with an added space.
            if (forBrivolorSnapshotReport)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S26", "If additional information is needed on how the risk score was determined, please perform a full HIPAA assessment and consult the Evidence of Compliance report produced from the assessment.") + " ", Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S18", "If additional information is needed, please consult the Evidence of HIPAA Compliance.") + " ", Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            }
        }

        /// <summary>
        /// Writes the heading and description. When issues exist, it groups them through IssueUtil
        /// into a SortedDictionary keyed by int, then adds a chart chosen by chart quality, a
        /// weighted-score explanation line and a legend table. An empty list produces only the
        /// heading and text, and issueList must be non-null.
        /// </summary>
        public static void IssuesSummary(Independentsoft.Office.Word.WordDocument doc, List<IssueDetail> issueList, HIPAARiskAnalysisVariables hIPAARiskAnalysisVariables, int count)
        {
            string issueListTitle = "";
            string issueListText = "";
            CustomReportHelperNA.GetSectionTitleAndText(hIPAARiskAnalysisVariables.customReportTemplate,
                ref issueListTitle, ref issueListText,
                "Issues Summary",
                IL8NHelper._getstring(_category, "S19", "Issues Summary"),
              IL8NHelper._getstring(_category, "S20", "This section contains a summary of issues detected during the HIPAA Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances."));

            OfficeWordAPIUtil.AddParagraphStyle(doc, issueListTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, issueListText, Independentsoft.Office.Word.HorizontalAlignmentType.Justify);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (issueList.Count > 0)
            {
                List<IssueDetail> issueExceptionIgnoreList = new List<IssueDetail>();

                issueExceptionIgnoreList = null;

                SortedDictionary<int, List<IssueObj>> issueDict = IssueUtil.GetIssueList(issueList, issueExceptionIgnoreList);

                // Only Legacy, Standard2D and Transparent3D produce a chart. For any other value
                // no image is added, but the score line and legend are still written.
                if (hIPAARiskAnalysisVariables._reportStyle.GetChartQuality() == ChartQuality.Legacy)
                {
                    // The bitmap is turned into a paragraph before Dispose is called, so the
                    // conversion must finish using it first.
                    System.Drawing.Bitmap reportImage = ChartsAndGraphs.IssueBarGraph(issueDict, IL8NHelper._getstring(_category, "S21", "Overall Weighted Issue Score"), null);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(reportImage, Independentsoft.Office.Word.HorizontalAlignmentType.Justify));
                    reportImage.Dispose();
                }
                else if (hIPAARiskAnalysisVariables._reportStyle.GetChartQuality() == ChartQuality.Standard2D)
                {
                    System.Drawing.Bitmap reportImage2 = ChartsAndGraphs.IssueBarGraphBigger(issueDict, IL8NHelper._getstring(_category, "S21", "Overall Weighted Issue Score"), false, new ChartSettings(hIPAARiskAnalysisVariables._reportStyle.GetAlphaValue()), null);
                    // Scaled to a width of 640 and a third of the bitmap height. For example, a
                    // 1920×900 bitmap is placed at 640×300.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(reportImage2, 640, reportImage2.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Justify));
                    reportImage2.Dispose();
                }
                else if (hIPAARiskAnalysisVariables._reportStyle.GetChartQuality() == ChartQuality.Transparent3D)
                {
                    // Same as Standard2D except that the third argument is true. The legend call
                    // below also passes true only for Transparent3D.
                    System.Drawing.Bitmap reportImage2 = ChartsAndGraphs.IssueBarGraphBigger(issueDict, IL8NHelper._getstring(_category, "S21", "Overall Weighted Issue Score"), true, new ChartSettings(hIPAARiskAnalysisVariables._reportStyle.GetAlphaValue()), null);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(reportImage2, 640, reportImage2.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Justify));
                    reportImage2.Dispose();
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The label run and the formula run differ only in their first flag. They are
                // placed side by side in one left-aligned paragraph.
                Independentsoft.Office.Word.Run runIssueScore = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S22", "Weighted Score:") + " ", true, false, false);
                Independentsoft.Office.Word.Run runGrade = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S23", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false, false, false);

                Independentsoft.Office.Word.Paragraph issueScoreParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left);
                issueScoreParagraph.Add(runIssueScore);
                issueScoreParagraph.Add(runGrade);
                doc.Body.Add(issueScoreParagraph);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The legend table is built from the same issueDict as the chart, so its rows line
                // up with the bars.
                ChartsAndGraphs.IssueGraphLegendTable(issueDict, doc, hIPAARiskAnalysisVariables._reportStyle.GetChartQuality() == ChartQuality.Transparent3D, new ChartSettings(hIPAARiskAnalysisVariables._reportStyle.GetAlphaValue()));
            }
        }
    }
}
