/*
 * Builds a HIPAA risk analysis Word document from the current assessment data and writes it to a
 * caller-supplied stream. GenerateAssessmentDocument sets the thread culture, prepares a portrait
 * page, headers, footers and cover, and then adds a table of contents and up to three sections:
 * Overview, Risk Score and Issues Summary. Each section is shown or hidden by the optional custom
 * report template. The same inclusion tests drive both the contents entries and the section
 * bodies, so their numbering and bookmark names must stay in step. A HIPAARiskAnalysis2Variables
 * instance carries the template, the style and the snapshot flag to every section method. The
 * issue list is computed once and shared by the two issue sections.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Hyperlinks;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Images;
using Independentsoft.Office.Word.Headers;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export.Visio;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;
using System.Drawing;
using System;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using System.Web;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Util;
using System.IO;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Openvas;
using Independentsoft.Office;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    /// <summary>
    /// Stateless report builder: all per-run state lives in the HIPAARiskAnalysis2Variables object
    /// created in GenerateAssessmentDocument and passed down, so concurrent calls share only the
    /// thread culture of their own thread and the statics of the helper classes.
    /// </summary>
    public class HIPAARiskAnalysis2
    {
        /// <summary>
        /// Serves both as the localization category for every IL8NHelper lookup in this class and
        /// as the default header and cover title.
        /// </summary>
        public const string _category = "HIPAA Risk Analysis";

        /// <summary>
        /// This generates a Microsoft Word Risk Analysis report and saves it to a stream
        /// </summary>
        /// <param name="data">The current network scan data</param>
        /// <param name="previousNetworkScanData">The network scan data from the previous assessment</param>
        /// <param name="sa">The security assessment for the current network scan</param>
        /// <param name="previousSecurityDataSet">The security assessment for the previous network scan</param>
        /// <param name="wifiScans">The current wireless scans</param>
        /// <param name="previousWiFiScans">The wireless scans from the previous assessment</param>
        /// <param name="currentSurveys">The current surveys</param>
        /// <param name="previousSurveys">The surveys from the previous assessment</param>
        /// <param name="issueExceptionWorksheet">The issue exception worksheet for the current assessment</param>
        /// <param name="previousIssueExceptionWorksheet">The issue exception worksheet from the previous assessment</param>
        /// <param name="currentOpenVasBuilder">The OpenVas scan data for the current assessment</param>
        /// <param name="previousOpenVasBuilder">The OpenVAS scan data from the previous assessment</param>
        /// <param name="outStream">The stream for the final report</param>
        /// <param name="theme">The report color theme</param>
        /// <param name="reportStyle">The report style used for generating the final report</param>
        /// <param name="savedServices">The domains selected by which to filter the results in the report</param>
        /// <param name="forBrivolorSnapshotReport">Whether the report being generated is an Brivolor snapshot report</param>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream,
            AssessmentData data, AssessmentData previousNetworkScanData,
            SecurityAssessment sa, SecurityAssessment previousSecurityDataSet,
            List<WifiScan> wifiScans, List<WifiScan> previousWiFiScans,
            List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys,
            Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet,
            OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder,
            string[] savedServices, // ReportTable.ALL or all the selected domains
            bool forBrivolorSnapshotReport = false,
            CustomReportTemplate passedCustomReportTemplate = null)
        {
            reportStyle.SetRunDateAd(data); // In case data was loaded from file, need to set report style ad
            data.reportStyle.SetRunDateAd(data); // In case data was loaded from file, need to set report style ad

            // A snapshot report is built from current data only, so every previous-assessment
            // input is dropped here before anything else can read it.
            if (forBrivolorSnapshotReport)
            {
                previousNetworkScanData = null;
                previousSecurityDataSet = null;
                previousWiFiScans = null;
                previousSurveys = null;
                previousIssueExceptionWorksheet = null;
                previousOpenVasBuilder = null;
            }

            // Shared state for the section methods: the custom template decides which sections and
            // texts appear, and the style is the same object the caller passed in, so changes made
            // to it below are visible to the caller after the call.
            HIPAARiskAnalysis2Variables hIPAARiskAnalysis2Variables = new HIPAARiskAnalysis2Variables();
            hIPAARiskAnalysis2Variables.customReportTemplate = passedCustomReportTemplate;
            hIPAARiskAnalysis2Variables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;

            // Saved before the try block so the caller's culture can be put back at the end
            // whatever happens inside.
            System.Globalization.CultureInfo oldCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;

            hIPAARiskAnalysis2Variables._reportStyle = reportStyle;

            // Runs before any section reads data, so every issue and count in the report is
            // limited to the services in savedServices.
            data.BuildDetectByServiceList(savedServices);

            try
            {
                



                // An empty or null culture falls back to en-US. An unknown culture name makes the
                // CultureInfo constructor throw, which the catch below logs, and no document is
                // saved.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // These writes change the caller's style object. They must precede the headers,
                // footers and cover, which are laid out from it.
                hIPAARiskAnalysis2Variables._reportStyle.IsLandscape = false;
                hIPAARiskAnalysis2Variables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                // One section holds the whole document. Margins come from a shared static, and the
                // size is the style's portrait size, matching IsLandscape being forced to false
                // above.
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section1 = new Independentsoft.Office.Word.Sections.Section();
                section1.PageMargins = margins;
                section1.PageSize = hIPAARiskAnalysis2Variables._reportStyle.GetPortraitPageSize();                              // Page size A4 or 8.5" x 11"
                doc.Body.Section = section1;

                // Paragraphs added later refer to styles such as "Heading 1" by name, so the style
                // definitions are installed before any content.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Both branches pass this empty footer text.
                string reportFooterText = "";
                // The snapshot branch uses fixed localized titles and ignores the custom template
                // for header and cover. The other branch lets the template override each of the
                // four texts.
                if (forBrivolorSnapshotReport)
                {
                    hIPAARiskAnalysis2Variables._reportStyle.SetHeadersAndFootersReportModernization(doc, 
                        IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S24", "HIPAA Risk Analysis Update"), 
                        IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S2", "HIPAA ASSESSMENT"), 
                        reportStyle, theme, reportFooterText);
                    // ReportName is ordered assessment text first, title second in both branches.
                    // AddCoverTable below reads it.
                    hIPAARiskAnalysis2Variables._reportStyle.ReportName = new List<string> 
                    { IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S3", "HIPAA Assessment"), 
                        IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S24", "HIPAA Risk Analysis Update")
                    };
                }
                else
                {
                    // Apply custom report template changes here to the footer/header/coverpage

                    string headerTitle = IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S1", HIPAARiskAnalysis2._category);
                    string headerAssessment = IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S2", "HIPAA ASSESSMENT");

                    string coverPageTitle = IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S1", HIPAARiskAnalysis2._category);
                    string coverPageAssessment = IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S3", "HIPAA Assessment");

                    // Each template lookup gets the same localized string as its fallback, so the
                    // values assigned just above are replaced here, and the final text comes from
                    // these calls.
                    headerTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(hIPAARiskAnalysis2Variables.customReportTemplate, "Header Title", IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S1", HIPAARiskAnalysis2._category));
                    headerAssessment = CustomReportHelperNA.GetCustomOrOriginalSectionText(hIPAARiskAnalysis2Variables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S2", "HIPAA ASSESSMENT"));

                    coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(hIPAARiskAnalysis2Variables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S1", HIPAARiskAnalysis2._category));
                    coverPageAssessment = CustomReportHelperNA.GetCustomOrOriginalSectionText(hIPAARiskAnalysis2Variables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S3", "HIPAA Assessment"));

                    hIPAARiskAnalysis2Variables._reportStyle.SetHeadersAndFootersReportModernization(doc, headerTitle, headerAssessment, 
                        reportStyle, theme, reportFooterText);
                    hIPAARiskAnalysis2Variables._reportStyle.ReportName = new List<string> { coverPageAssessment, coverPageTitle };
                }

                // Order matters: cover, page break, the contents heading and its links, then a
                // page break so the first section starts on a new page.
                hIPAARiskAnalysis2Variables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(HIPAARiskAnalysis2._category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The contents links point at the bookmarks "Overview", "RiskScore" and
                // "IssueSummary" added below. A renamed bookmark needs the same rename in
                // TableOfContents.
                TableOfContents(doc, hIPAARiskAnalysis2Variables);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Section numbers count only the sections actually included. If the template drops
                // Overview, Risk Score becomes 1 and Issues Summary 2, which matches the numbering
                // TableOfContents computes independently.
                int sectionCount = 1;

                if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysis2Variables.customReportTemplate, "Overview"))
                {
                    // The bookmark goes in before the section heading so the contents link lands
                    // on the heading itself.
                    OfficeWordAPIUtil.AddBookmark("Overview", doc);
                    Overview(doc, hIPAARiskAnalysis2Variables, sectionCount);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    sectionCount++;
                }

                // Only get the issue details if we need to include the Risk Score or Issues Summary sections
                bool includeRiskScore = CustomReportHelperNA.IncludeSection(hIPAARiskAnalysis2Variables.customReportTemplate, "Risk Score");
                bool includeIssuesSummary = CustomReportHelperNA.IncludeSection(hIPAARiskAnalysis2Variables.customReportTemplate, "Issues Summary");
                // Stays null when both issue sections are excluded. RiskScore and IssuesSummary
                // are called only under the same flags, so they always receive the computed list.
                List<IssueDetail> issueList = null;
                if (includeRiskScore || includeIssuesSummary)
                {
                    // Only current-assessment inputs are passed, with null in the fourth position,
                    // and the snapshot flag is forwarded so issue selection can differ for
                    // snapshot reports.
                    issueList = HIPAAIssueUtil.GetIssueDetails(data, sa, wifiScans, null, currentSurveys,
                        issueExceptionWorksheet, currentOpenVasBuilder, savedServices, hIPAARiskAnalysis2Variables.isForSnapshotBrivolorReport);
                }

                if (includeRiskScore)
                {
                    OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
                    RiskScore(doc, issueList, forBrivolorSnapshotReport, sectionCount, hIPAARiskAnalysis2Variables);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    sectionCount++;
                }

                // The last section adds no page break, so no blank page follows it.
                if (includeIssuesSummary)
                {
                    OfficeWordAPIUtil.AddBookmark("IssueSummary", doc);
                    IssuesSummary(doc, issueList, hIPAARiskAnalysis2Variables, sectionCount);
                }

                // Save the newly constructed document
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the caller gets no error. If Save
                // itself failed, whatever it had already written stays in outStream.
                ReportLogger.Log("Error generating document: " + e);
            }

            // Runs after the catch, so the thread culture is restored whether generation finished
            // or was logged as failed.
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCultureInfo;
        }

        /// <summary>
        /// Writes one link per included section, in the same order and under the same template
        /// tests as GenerateAssessmentDocument, so each entry's number equals that section's
        /// sectionCount. The modernized layout receives the number as an int, while the legacy
        /// layout receives it as a text prefix such as "2 - ".
        /// </summary>
        private static void TableOfContents(WordDocument doc, HIPAARiskAnalysis2Variables hIPAARiskAnalysis2Variables)
        {
            // Both branches produce the same three entries and differ only in the helper that lays
            // out the link.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                int count = 1;
                if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysis2Variables.customReportTemplate, "Overview"))
                {
                    // The entry title uses the template's section title when present, falling back
                    // to the localized default, the same lookup Overview uses for its heading, so
                    // entry and heading match.
                    string overviewTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(hIPAARiskAnalysis2Variables.customReportTemplate,
                        "Overview", IL8NHelper._getstring(_category, "S5", "Overview"));

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Overview", overviewTitle, count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysis2Variables.customReportTemplate, "Risk Score"))
                {
                    string riskScoreTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(hIPAARiskAnalysis2Variables.customReportTemplate,
                        "Risk Score", IL8NHelper._getstring(_category, "S6", "Risk Score"));

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", riskScoreTitle, count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysis2Variables.customReportTemplate, "Issues Summary"))
                {
                    string issuesSummaryTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(hIPAARiskAnalysis2Variables.customReportTemplate,
                        "Issues Summary", IL8NHelper._getstring(_category, "S19", "Issues Summary"));

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueSummary", issuesSummaryTitle, count, doc);
                    count++;
                }
            }
            else
            {
                int count = 1;
                if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysis2Variables.customReportTemplate, "Overview"))
                {
                    string overviewTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(hIPAARiskAnalysis2Variables.customReportTemplate,
                        "Overview", IL8NHelper._getstring(_category, "S5", "Overview"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", overviewTitle, count + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysis2Variables.customReportTemplate, "Risk Score"))
                {
                    string riskScoreTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(hIPAARiskAnalysis2Variables.customReportTemplate,
                        "Risk Score", IL8NHelper._getstring(_category, "S6", "Risk Score"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", riskScoreTitle, count + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysis2Variables.customReportTemplate, "Issues Summary"))
                {
                    string issuesSummaryTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(hIPAARiskAnalysis2Variables.customReportTemplate,
                        "Issues Summary", IL8NHelper._getstring(_category, "S19", "Issues Summary"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", issuesSummaryTitle, count + " - ", doc);
                    count++;
                }
            }
        }

        /// <summary>
        /// Default body for the Overview section: three localized paragraphs joined by blank lines
        /// (two newlines each). Overview passes it to AddParagraphPreserveNewlines, which keeps
        /// those breaks.
        /// </summary>
        public static string GetOverviewBeforeBulletsOriginalString()
        {
            string result = "";
            result += IL8NHelper._getstring(_category, "S8", "Risk management, required by the HIPAA Security Rule, includes the implementation of security measures to reduce risk to reasonable and appropriate levels to, among other things, ensure the confidentiality, availability and integrity of ePHI and protect against any reasonably anticipated threats, hazards, or disclosures of ePHI not permitted or required under HIPAA.");
            result += Environment.NewLine;
            result += Environment.NewLine;
            result += IL8NHelper._getstring(_category, "S9", "After a Risk Analysis the next step in the risk management process is to develop and implement a Risk Management Plan. The purpose of a Risk Management Plan is to provide structure for the evaluation, prioritization, and implementation of risk-reducing measures and controls.");
            result += Environment.NewLine;
            result += Environment.NewLine;
            result += IL8NHelper._getstring(_category, "S10", "Risk prioritization and mitigation decisions will be determined by answering which controls and measures should be implemented and the priority in which they should be addressed based upon their \"risk score.\"  The implementation components of the plan include:");
            return result;
        }

        /// <summary>
        /// Default bullet text: three localized items separated by single newlines, the form
        /// Overview passes to the newline-separated bullet helper.
        /// </summary>
        public static string GetOverviewBulletsOriginalString()
        {
            string result = "";
            result += IL8NHelper._getstring(_category, "S11", "Risk score (threat and vulnerability combinations) assigned to a particular issue being addressed;");
            result += Environment.NewLine;
            result += IL8NHelper._getstring(_category, "S12", "Recommendation(s) of measures and controls selected to reduce the risk of an issue;");
            result += Environment.NewLine;
            result += IL8NHelper._getstring(_category, "S13", "Ongoing evaluation and monitoring of the risk mitigation measures.");
            return result;
        }

        /// <summary>
        /// Writes the Overview heading and then three blocks, the main text, the bullet list and
        /// the closing text. Each block is governed by its own template entry and uses either the
        /// template's text or the built-in default.
        /// </summary>
        public static void Overview(WordDocument doc, HIPAARiskAnalysis2Variables hIPAARiskAnalysis2Variables, int count)
        {
            string overviewTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(hIPAARiskAnalysis2Variables.customReportTemplate,
                "Overview", IL8NHelper._getstring(_category, "S5", "Overview"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, overviewTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            string overviewBeforeBulletsText = GetOverviewBeforeBulletsOriginalString();
            string overviewBulletsText = GetOverviewBulletsOriginalString();
            // The closing text is built up front so it can serve as the template fallback below.
            string overviewContinuedText = IL8NHelper._getstring(_category, "S14", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels.");

            // GenerateAssessmentDocument calls this method only when "Overview" is included, so
            // this test passes on that path. It still guards the main text when the method is
            // called from elsewhere.
            if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysis2Variables.customReportTemplate, "Overview"))
            {
                // When the template text differs, the template lookup supplies the text, with the
                // built-in paragraphs as its fallback. Otherwise the built-in text is written
                // directly.
                if (CustomReportHelperNA.SectionTextCustomDifferent(hIPAARiskAnalysis2Variables.customReportTemplate, "Overview"))
                {
                    string overviewText = CustomReportHelperNA.GetCustomOrOriginalSectionText(hIPAARiskAnalysis2Variables.customReportTemplate,
                        "Overview", overviewBeforeBulletsText);
                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, overviewText, HorizontalAlignmentType.Justify);
                }
                else
                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, overviewBeforeBulletsText, HorizontalAlignmentType.Justify);
            }

            // Bullets are independent of the main text: a template can hide the bullets while
            // keeping the paragraphs above, or the reverse.
            if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysis2Variables.customReportTemplate, "Overview Bullet Points"))
            {
                if (CustomReportHelperNA.SectionTextCustomDifferent(hIPAARiskAnalysis2Variables.customReportTemplate, "Overview Bullet Points"))
                {
                    string overviewBulletText = CustomReportHelperNA.GetCustomOrOriginalSectionText(hIPAARiskAnalysis2Variables.customReportTemplate,
                        "Overview Bullet Points", overviewBulletsText);
                    // The empty paragraph separates the bullets from the text above and is written
                    // only when the bullets are.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddBulletPointParagraphsNewLineSeparated(doc, overviewBulletText);
                }
                else
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddBulletPointParagraphsNewLineSeparated(doc, overviewBulletsText);
                }
            }

            if (CustomReportHelperNA.IncludeSection(hIPAARiskAnalysis2Variables.customReportTemplate, "Overview Continued"))
            {
                // Custom closing text may hold line breaks, so it goes through the
                // newline-preserving helper. The built-in text is a single paragraph and uses
                // plain AddParagraph.
                if (CustomReportHelperNA.SectionTextCustomDifferent(hIPAARiskAnalysis2Variables.customReportTemplate, "Overview Continued"))
                {
                    string overviewContinueText = CustomReportHelperNA.GetCustomOrOriginalSectionText(hIPAARiskAnalysis2Variables.customReportTemplate,
                        "Overview Continued", overviewContinuedText);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, overviewContinueText, HorizontalAlignmentType.Justify);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, overviewContinuedText, HorizontalAlignmentType.Justify);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }
        }

        /// <summary>
        /// Writes the Risk Score heading and intro, a risk meter image for one score, and follow-up
        /// text that depends on whether issues exist and whether this is a snapshot report.
        /// </summary>
        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, bool forBrivolorSnapshotReport, int count,
            HIPAARiskAnalysis2Variables hIPAARiskAnalysis2Variables)
        {
            string sectionTitle = "";
            string sectionText = "";

            // Fills sectionTitle and sectionText from the template's "Risk Score" entry, or from
            // the two localized defaults.
            CustomReportHelperNA.GetSectionTitleAndText(hIPAARiskAnalysis2Variables.customReportTemplate, ref sectionTitle, ref sectionText,
                "Risk Score", IL8NHelper._getstring(_category, "S15", "Risk Score"),
                IL8NHelper._getstring(_category, "S16", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues. The score is risk associated with the highest risk issue."));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, sectionText, HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // A one-element list, because the meter helper takes a list of scores.
            List<int> riskScore = new List<int>();
            string whatsNextStringEnding = "";
            // With no issues the meter is drawn at 1 and whatsNextStringEnding stays empty, so the
            // paragraph added after the meter is blank. With issues, the score comes from
            // Issue.CalculateRiskScore over the whole list.
            if (issueList.Count > 0)
            {
                if (forBrivolorSnapshotReport)
                {
                    // The snapshot text sends the reader to the management plan update report
                    // instead of the management plan. The trailing space applies in both cases.
                    whatsNextStringEnding = IL8NHelper._getstring(_category, "S25", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the HIPAA Management Plan Update report.") + " ";
                }
                else
                {
                    whatsNextStringEnding = IL8NHelper._getstring(_category, "S17", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.") + " ";
                }
                riskScore.Add(Issue.CalculateRiskScore(issueList));
            }
            else
            {
                riskScore.Add(1);
            }

            bool risk_meter = OfficeWordAPIUtil.Risk_Meter;

            // Two static flags select which meter image style is drawn.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, riskScore, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, whatsNextStringEnding, HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Snapshot reports point to a full assessment for details on the score, while full
            // reports point to the compliance evidence. Both add a trailing space.
            if (forBrivolorSnapshotReport)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S26", "If additional information is needed on how the risk score was determined, please perform a full HIPAA assessment and consult the Evidence of Compliance report produced from the assessment.") + " ", HorizontalAlignmentType.Justify);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S18", "If additional information is needed, please consult the Evidence of HIPAA Compliance.") + " ", HorizontalAlignmentType.Justify);
            }
        }

        /// <summary>
        /// Writes the Issues Summary heading and intro. When issues exist, it also adds a weighted
        /// issue bar chart in the style's chart quality, a line explaining the weighted score, and
        /// a legend table built from the same grouped issues.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, HIPAARiskAnalysis2Variables hIPAARiskAnalysis2Variables, int count)
        {
            string sectionTitle = "";
            string sectionText = "";

            CustomReportHelperNA.GetSectionTitleAndText(hIPAARiskAnalysis2Variables.customReportTemplate, ref sectionTitle, ref sectionText,
                "Issues Summary", IL8NHelper._getstring(_category, "S19", "Issues Summary"),
                IL8NHelper._getstring(_category, "S20", "This section contains a summary of issues detected during the HIPAA Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances."));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, sectionText, HorizontalAlignmentType.Justify);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // With an empty list only the heading and intro appear. No chart, formula line or
            // legend is added.
            if (issueList.Count > 0)
            {
                List<IssueDetail> issueDetail = new List<IssueDetail>();
                issueDetail = null; //Set it to null to include all issues if they have a value don't include that issue.

                // The same settings object is given to whichever chart variant is drawn below.
                ExtraChartSettingsReportModernization extraChartSettingsReportModernization = new ExtraChartSettingsReportModernization(true, false, false);

                // Groups the issues into a sorted map keyed by an int, and the chart and the
                // legend table are both drawn from it. The null second argument is the exclusion
                // list described above.
                SortedDictionary<int, List<IssueObj>> riskList = IssueUtil.GetIssueList(issueList, issueDetail);
                // The branches are exclusive. A chart quality other than these three adds no
                // chart, yet the formula line and legend below are still written.
                if (hIPAARiskAnalysis2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap riskChart = ChartsAndGraphs.IssueBarGraph(riskList, IL8NHelper._getstring(_category, "S21", "Overall Weighted Issue Score"), extraChartSettingsReportModernization);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(riskChart, HorizontalAlignmentType.Justify));
                    // Each bitmap is disposed once its paragraph has been added to the body.
                    riskChart.Dispose();
                }
                else if (hIPAARiskAnalysis2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    // Standard2D and Transparent3D call the same helper and differ only in the
                    // boolean passed here, false for 2D and true for 3D, and both use the style's
                    // alpha value.
                    var riskChart = ChartsAndGraphs.IssueBarGraphBigger(riskList, IL8NHelper._getstring(_category, "S21", "Overall Weighted Issue Score"),
                        false, new ChartSettings(hIPAARiskAnalysis2Variables._reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                    // The image is placed at width 640 and a third of the bitmap's height. For
                    // example, a bitmap 1200 pixels tall is placed 400 high.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(riskChart, 640, riskChart.Height / 3, HorizontalAlignmentType.Justify));
                    riskChart.Dispose();
                }
                else if (hIPAARiskAnalysis2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    var riskChart = ChartsAndGraphs.IssueBarGraphBigger(riskList, IL8NHelper._getstring(_category, "S21", "Overall Weighted Issue Score"),
                        true, new ChartSettings(hIPAARiskAnalysis2Variables._reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(riskChart, 640, riskChart.Height / 3, HorizontalAlignmentType.Justify));
                    riskChart.Dispose();

                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The label run and the formula run share one left-aligned paragraph. The label's
                // trailing space separates it from the formula, and only the label run is created
                // with the extra true flag.
                Independentsoft.Office.Word.Run odd = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S22", "Weighted Score:") + " ", true, false, false);
                Independentsoft.Office.Word.Run even = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S23", "Risk Score x Number of Incidents = Total points: Total percent (%)"));
                Independentsoft.Office.Word.Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                par.Add(odd);
                par.Add(even);
                doc.Body.Add(par);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The legend receives the same grouped issues, the same 3D test and a
                // ChartSettings built from the same alpha as the chart, so its entries and colours
                // line up with the chart above.
                ReportModernUtil.IssueGraphLegendTableReportModernization(riskList, doc,
                    hIPAARiskAnalysis2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D,
                    new ChartSettings(hIPAARiskAnalysis2Variables._reportStyle.GetAlphaValue()));
            }
        }
    }
}
