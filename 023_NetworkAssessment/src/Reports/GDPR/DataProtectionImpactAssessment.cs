/*
 * Builds a GDPR Data Protection Impact Assessment as a Word document, with a cover, a table of
 * contents, fixed overview text, a risk score meter and an issue summary chart with its legend.
 * GenerateAssessmentDocumentBytes creates the per-run variables, renders into a MemoryStream
 * through GenerateAssessmentDocument and returns the bytes. GenerateAssessmentDocument switches
 * the thread culture, sets up the page and styles, and writes the sections in a fixed order. It
 * builds the issue list once through GetGDPRIssueDetails and feeds that same list to both
 * RiskScore and IssuesSummary. The snapshot flag selects the update edition, which changes titles
 * and some wording and drops blacklisted issue types.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using MindFusion.Charting;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;

using static NetworkAssessment.Issue;
namespace NetworkAssessment.Reports.GDPR
{
    /// <summary>
    /// Per-run settings handed from the entry points to the section writers, so that static methods
    /// can share the style and edition without static state.
    /// </summary>
    public class DataProtectionImpactAssessmentVariables
    {
        /// <summary>
        /// Style used by the section writers and mutated during generation (orientation, header
        /// padding, report name). GenerateAssessmentDocument dereferences it right away, so it must
        /// be set before that method is called.
        /// </summary>
        public IReportStyle _reportStyle;
        /// <summary>
        /// When true, the document becomes the update edition: it uses the S25 title, skips the
        /// issue types in the blacklist, and uses the S26 and S27 wording in the risk score
        /// section.
        /// </summary>
        public bool isForSnapshotBrivolorReport = false;
    }

    /// <summary>
    /// Static report builder: every member is static, and per-run state travels only through
    /// DataProtectionImpactAssessmentVariables and the parameters.
    /// </summary>
    public class DataProtectionImpactAssessment
    {
        /// <summary>
        /// Resource category for every IL8NHelper lookup in this class. Each call pairs it with an
        /// S-key and a default English text, so keys S1 to S27 all resolve under this one category.
        /// </summary>
        private const string category = "DataProtectionImpactAssessment";

        // Issues that should not be included in the BrivoLor Snapshot report
        private static List<GDPRIssueDetailType> brivolorSnapshotReportIssueBlacklist = new List<GDPRIssueDetailType>()
        {
            GDPRIssueDetailType.NoncomplianceWithPrinciples,
            GDPRIssueDetailType.DesPersonalDataPP,
            GDPRIssueDetailType.DesPersonalDataIsMin,
            GDPRIssueDetailType.DesPersonalDataIsCon,
            GDPRIssueDetailType.DesPersonalDataHow,
            GDPRIssueDetailType.CollectionMinorsNo,
            GDPRIssueDetailType.SpecialPersonalDataExpCon,
            GDPRIssueDetailType.PrivacyPolicyMissing,
            GDPRIssueDetailType.DesignatedEURep,
            GDPRIssueDetailType.InfoOfProcessor,
            GDPRIssueDetailType.DataProtection,
            GDPRIssueDetailType.PolicyLastReview,
            GDPRIssueDetailType.ContacrAuthorities,
            GDPRIssueDetailType.SpecialInterestGroups,
            GDPRIssueDetailType.ProjectManagement,
            GDPRIssueDetailType.MDM,
            GDPRIssueDetailType.Teleworking,
            GDPRIssueDetailType.BackgroundCheck,
            GDPRIssueDetailType.InadequateTerm,
            GDPRIssueDetailType.LackSecurityTranining,
            GDPRIssueDetailType.LackOffBoarding,
            GDPRIssueDetailType.UnauthorizedAsset,
            GDPRIssueDetailType.UnownedAsset,
            GDPRIssueDetailType.LackLabelingProcess,
            GDPRIssueDetailType.LackBestPractices,
            GDPRIssueDetailType.UnauthorizedUser,
            GDPRIssueDetailType.LackBestPracticesSourceCode,
            GDPRIssueDetailType.Cryptographic,
            GDPRIssueDetailType.WalkThrought,
            GDPRIssueDetailType.LackOperatingProcedures,
            GDPRIssueDetailType.LackIncidentManagement,
            GDPRIssueDetailType.LaskContinuityPlan,
            GDPRIssueDetailType.InformationProcessingFacilities,
            GDPRIssueDetailType.MissingPortJustification,
            GDPRIssueDetailType.SecurityFeaturesNotDocumented,
            GDPRIssueDetailType.FormerEmployeeWithEnabledAccount,
            GDPRIssueDetailType.VendorNotInUse,
            GDPRIssueDetailType.FormerVendorWithEnabledAccount,
            GDPRIssueDetailType.PotentialFormerVendorWithEnabledAccount,
            GDPRIssueDetailType.ThirdPartyManagementResponsibilitiesNotDefined,
            GDPRIssueDetailType.ThirdPartySecurityProceduresNotDefined,
            GDPRIssueDetailType.LackOfBackupPolicy,
            GDPRIssueDetailType.MissingProvisionDeprovisionProcedure,
            GDPRIssueDetailType.SecuringApplications,
            GDPRIssueDetailType.PotentialTerminatedUsers,
        };

        /// <summary>
        /// Renders the document into memory and returns its bytes. The update edition is chosen
        /// with forBrivolorSnapshotReport; errors are logged, not thrown, so an empty array can
        /// come back.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> survey, string[] savedServices, bool forBrivolorSnapshotReport = false)
        {
            // A new variables object is made for each call, so concurrent or repeated renders
            // never share the edition flag or style reference.
            DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables = new DataProtectionImpactAssessmentVariables();
            dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;

            // ToArray copies everything written to the stream, whatever its position. If
            // generation fails before Save, nothing has been written and the returned array is
            // empty.
            MemoryStream tempOut = new MemoryStream();
            // The caller's style object is stored by reference, so the later changes to
            // IsLandscape, HeaderPadding and ReportName are visible to the caller after this
            // returns.
            dataProtectionImpactAssessmentVariables._reportStyle = reportStyle;

            // The same reportStyle goes in both as a parameter and inside the variables object. In
            // this path both refer to one instance.
            DataProtectionImpactAssessment.GenerateAssessmentDocument(theme, reportStyle, data, securityData, internalScanList, externalScansList, survey, tempOut, savedServices, dataProtectionImpactAssessmentVariables);

            return tempOut.ToArray();
        }

        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> surveys, System.IO.Stream outStream, string[] savedServices, DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables)
        {
            // The run date is set on both the passed style and data.reportStyle, because these may
            // be separate objects and each may be read later. These calls sit outside the try, so
            // an exception here escapes to the caller.
            reportStyle.SetRunDateAd(data);
            data.reportStyle.SetRunDateAd(data);

            // Create a new document and style system for that document
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            // Everything that can fail after the culture switch stays inside the try. Because the
            // catch only logs, execution always reaches the culture restore below. An invalid
            // data.culture throws here and is logged, and no document is saved.
            try
            {
                // Set to specified culture
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                // The report is forced to portrait with a header padding of 80, whatever the
                // caller's style held before.
                dataProtectionImpactAssessmentVariables._reportStyle.IsLandscape = false;
                dataProtectionImpactAssessmentVariables._reportStyle.HeaderPadding = 80;

                // These helper instances are created with the theme but are not referenced again
                // in this method. The later calls go through static members of the same classes.
                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument newDoc = new WordDocument();
                // Page geometry is assigned to the single section before any content is added. The
                // page size comes from the style's portrait size, to match the IsLandscape setting
                // above.
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;

                Section newSection = new Section();
                newSection.PageMargins = pageMargins;
                newSection.PageSize = dataProtectionImpactAssessmentVariables._reportStyle.GetPortraitPageSize();
                newDoc.Body.Section = newSection;

                // Style definitions and the list style must exist before content is written. The
                // headings use "Heading 1" and Overview writes list paragraphs that depend on the
                // list style.
                newDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(newDoc);

                // Update edition: the header title and the second line of ReportName both use S25
                // in place of S2. Both are set before the cover table is added.
                if (dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport)
                {
                    dataProtectionImpactAssessmentVariables._reportStyle.SetHeadersAndFooters(newDoc, IL8NHelper._getstring(category, "S25", "Data Protection Impact Assessment Update"), IL8NHelper._getstring(category, "S18", "GDPR ASSESSMENT"));

                    dataProtectionImpactAssessmentVariables._reportStyle.ReportName = new System.Collections.Generic.List<string>()
                    {
                        IL8NHelper._getstring(category, "S1", "GDPR Assessment"),
                        IL8NHelper._getstring(category, "S25", "Data Protection Impact Assessment Update"),
                    };
                }
                else
                {
                    dataProtectionImpactAssessmentVariables._reportStyle.SetHeadersAndFooters(newDoc, IL8NHelper._getstring(category, "S2", "Data Protection Impact Assessment"), IL8NHelper._getstring(category, "S18", "GDPR ASSESSMENT"));

                    dataProtectionImpactAssessmentVariables._reportStyle.ReportName = new System.Collections.Generic.List<string>()
                    {
                        IL8NHelper._getstring(category, "S1", "GDPR Assessment"),
                        IL8NHelper._getstring(category, "S2", "Data Protection Impact Assessment"),
                    };
                }

                // Section order is cover, table of contents, overview, risk score and issue
                // summary, with page breaks between them. The numbers 1 to 3 used in SetToC match
                // the headings written by the section methods.
                dataProtectionImpactAssessmentVariables._reportStyle.AddCoverTable(newDoc);

                OfficeWordAPIUtil.AddPageBreak(newDoc);

                SetToC(newDoc);

                OfficeWordAPIUtil.AddPageBreak(newDoc);

                Overview(newDoc);

                OfficeWordAPIUtil.AddPageBreak(newDoc);

                // The issues are computed once with the caller's reportStyle and the edition flag.
                // The same list then drives both the risk meter and the issue chart, so the two
                // sections always agree.
                List<IssueDetail> issueList = GetGDPRIssueDetails(surveys, securityData, data, internalScanList, externalScansList, reportStyle, savedServices, dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport);

                RiskScore(newDoc, issueList, dataProtectionImpactAssessmentVariables);

                OfficeWordAPIUtil.AddPageBreak(newDoc);

                IssuesSummary(newDoc, issueList, dataProtectionImpactAssessmentVariables);

                // Save runs only after every earlier step succeeds. An exception anywhere above
                // skips it, and the output stream is left untouched.
                newDoc.Save(outStream);
            }
            catch (Exception ex)
            {
                // Log all exception to log file for debugging
                ReportLogger.Log("Error generating document: " + ex);
            }

            // Restores the caller's thread culture whether or not generation succeeded, so
            // localized formatting does not leak into later work on this thread.
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Writes the table of contents as hyperlinks to bookmarks. The bookmark names "Overview",
        /// "RiskScore" and "IssueSummary" must match the AddBookmark calls in the section methods,
        /// or the links have no target.
        /// </summary>
        public static void SetToC(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Bookmarks
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", IL8NHelper._getstring(category, "S4", "Overview"), 1 + " - ", doc);
            // The "2 - " and "3 - " prefixes are built by string concatenation and must stay in
            // step with the numbered headings in RiskScore and IssuesSummary.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S5", "Risk Score"), 2 + " - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", IL8NHelper._getstring(category, "S6", "Issue Summary"), 3 + " - ", doc);
        }

        /// <summary>
        /// Writes the fixed explanatory text of section 1. It uses no assessment data, so it is
        /// identical in every edition.
        /// </summary>
        public static void Overview(WordDocument doc)
        {
            // Bookmarks
            OfficeWordAPIUtil.AddBookmark("Overview", doc);
            // The bookmark is added before the heading so that the table of contents link lands at
            // the start of the section.
            OfficeWordAPIUtil.AddParagraphStyle(doc, 1 + " - " + IL8NHelper._getstring(category, "S4", "Overview"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S7", "Risk management, a component of the assessment process, includes the implementation of security measures to reduce risk to reasonable and appropriate levels to, among other things, ensure the confidentiality, availability and integrity of data and protect against any reasonably anticipated threats, hazards, or disclosures not permitted or required.") + " " +
                IL8NHelper._getstring(category, "S8", "This document provides a risk analysis with an emphasis on the protection of personal data."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S9", "After performing the risk analysis, the next step in the risk management process is to develop and implement a Risk Treatment Plan. ")  + " " +
                IL8NHelper._getstring(category, "S23", "The purpose of a Risk Treatment Plan is to provide structure for the evaluation, prioritisation, and implementation of risk-reducing measures and controls."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S24", "Risk prioritisation and mitigation decisions will be determined by answering which controls and measures should be implemented and the priority in which they should be addressed based upon their \"risk score\". The implementation components of the plan include:"));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The three list items rely on the list style that GenerateAssessmentDocument created
            // with CreateListStyle.
            OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S10", "Risk score (threat and vulnerability combinations) assigned to a particular issue being addressed."));
            OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S11", "Recommendation(s) of measures and controls selected to reduce the risk of an issue."));
            OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S12", "Ongoing evaluation and monitoring of the risk mitigation measures."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S13", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Writes section 2: it computes a single risk score from the issue list, draws the risk
        /// meter, and adds next-step text that depends on both the score and the edition.
        /// </summary>
        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables)
        {
            // Bookmarks
            OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, 2 + " - " + IL8NHelper._getstring(category, "S5", "Risk Score"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, 
                IL8NHelper._getstring(category, "S14", "The Risk Score is a value from 0 to 100, where 100 represents significant risk potential.") + " " + 
                IL8NHelper._getstring(category, "S19", "The score is based on the issues with the highest risk identified during the assessment."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Issue.CalculateRiskScore turns the whole list into one value. The score list below
            // carries it to the meter only when it is positive.
            int total_issue_score = Issue.CalculateRiskScore(issueList);
            List<int> score = new List<int>();

            string nextSteps = "";
            // An empty issue list or a computed score of exactly 1 is reported as zero. For
            // example, a calculated 1 becomes 0, so no value reaches the meter and no next-step
            // text is written. A calculated 57 stays 57 and is shown.
            if (issueList.Count == 0 || total_issue_score == 1)
            {
                total_issue_score = 0;
            }

            if (total_issue_score > 0)
            {
                // A positive score picks the next-step sentence by edition. The update edition
                // points to the Risk Treatment Plan Update report and the full edition points to
                // the Risk Treatment Plan.
                if (dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport)
                    nextSteps = IL8NHelper._getstring(category, "S27", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Risk Treatment Plan Update report.");
                else
                    nextSteps = IL8NHelper._getstring(category, "S15", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Risk Treatment Plan.");

                // The score list holds at most one value, and it stays empty when the score is
                // zero.
                score.Add(total_issue_score);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            bool risk_meter = OfficeWordAPIUtil.Risk_Meter;
            // The meter is drawn from the score list together with the two meter settings from
            // OfficeWordAPIUtil.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, score, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // When the score is zero, nextSteps keeps its initial empty value, so this paragraph
            // is written without text.
            OfficeWordAPIUtil.AddParagraph(doc, nextSteps, HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The closing note differs by edition. The update edition directs the reader to run a
            // full GDPR assessment before consulting the Evidence of Compliance report.
            if (dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S26", "If additional information is needed on how the Risk Score was determined, please perform a full GDPR assessment and consult the Evidence of Compliance report produced from the assessment."), HorizontalAlignmentType.Justify);

            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S16", "If additional information is needed on how the Risk Score was determined, please consult the Evidence of Compliance."), HorizontalAlignmentType.Justify);
            }
        }

        /// <summary>
        /// Writes section 3: an introduction, a weighted issue bar chart chosen by the style's
        /// chart quality, a formula line, and a legend table built from the same grouped issues.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables)
        {
            // Bookmarks
            OfficeWordAPIUtil.AddBookmark("IssueSummary", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, 3 + " - " + IL8NHelper._getstring(category, "S6", "Issues Summary"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S17", "This section contains a summary of issues detected during the assessment process, and is based on industry-wide best practises for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment. An Overall Issue score of zero (0) means no issues were detected in the environment. It may not always be possible to achieve a zero score in all environments due to specific circumstances."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The issue details are grouped into a SortedDictionary keyed by an int. Both the
            // chart and the legend read this one structure, so their entries match.
            SortedDictionary<int, List<IssueObj>> IssueList = IssueUtil.GetIssueList(issueList);

            // Only the Legacy, Standard2D and Transparent3D qualities produce a chart. For any
            // other value no chart is added, but the formula line and legend below are still
            // written.
            if (dataProtectionImpactAssessmentVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap image = ChartsAndGraphs.IssueBarGraph(IssueList, IL8NHelper._getstring(category, "S20", "Overall Weighted Issue Score"));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Justify));
                // The bitmap is disposed only after it has been wrapped into a paragraph and added
                // to the body.
                image.Dispose();
            }
            else if (dataProtectionImpactAssessmentVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                // Standard2D and Transparent3D share the larger graph and differ only in the 3D
                // flag passed here. Both use the alpha value from the style for transparency.
                Bitmap image = ChartsAndGraphs.IssueBarGraphBigger(IssueList, IL8NHelper._getstring(category, "S20", "Overall Weighted Issue Score"), false, new ChartSettings(dataProtectionImpactAssessmentVariables._reportStyle.GetAlphaValue()));
                // The image is placed at a width of 640 and a third of its pixel height. For
                // example, a bitmap 900 pixels high is placed 300 high.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Justify));
                image.Dispose();
            }
            else if (dataProtectionImpactAssessmentVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap image = ChartsAndGraphs.IssueBarGraphBigger(IssueList, IL8NHelper._getstring(category, "S20", "Overall Weighted Issue Score"), true, new ChartSettings(dataProtectionImpactAssessmentVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Justify));
                image.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Write out "Weighted Issue Score:   (Risk Score x Number of Incidents) = total points: total percent (%)"
            Run runWeighted = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S21", "Weighted Score: "), justBold: true);
            Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S22", "Risk Score x Number of Incidents = Total points: Total percent (%)"));
            // Builds one right-aligned paragraph from a bold label run followed by a plain run
            // that explains how the weighted score is formed.
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right);
            paragraph.Add(runWeighted);
            paragraph.Add(run);
            doc.Body.Add(paragraph);
            // The legend that follows draws its 3D look only when the chart quality is
            // Transparent3D. It gets the same alpha settings as the chart so the colours match.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Write out Issue Summary Legend
            ChartsAndGraphs.IssueGraphLegendTable(IssueList, doc, dataProtectionImpactAssessmentVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(dataProtectionImpactAssessmentVariables._reportStyle.GetAlphaValue()));
        }

        /// <summary>
        /// Convert issue data into issue detail
        /// </summary>
        /// <param name="surveys">List of surveys</param>
        /// <param name="securityData">Security Assessment Data</param>
        /// <param name="data">Assessment Data</param>
        /// <param name="internalScanList">Internal OpenVas scans</param>
        /// <param name="externalScansList">External OpenVas scans</param>
        /// <param name="forBrivolorSnapshotReport">Flag telling if report is for BrivoLor snapshot</param>
        public static List<IssueDetail> GetGDPRIssueDetails(List<Survey.Model.Survey> surveys, SecurityAssessment securityData, AssessmentData data, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, IReportStyle reportStyle, string[] savedServices, bool forBrivolorSnapshotReport = false)
        {
            List<IssueDetail> issueDetails = new List<IssueDetail>();

            // One helper is built over all the inputs and shared by reference with every
            // Issue.HasIssue call, so any state it gathers is reused across issue types.
            GDPRSurveyHelper gdprSurveyHelper = new GDPRSurveyHelper(surveys, securityData, data, internalScanList, externalScansList, forBrivolorSnapshotReport);

            // Enum.GetValues yields the enum's values in ascending numeric order. That order
            // becomes the order of the returned list.
            foreach (GDPRIssueDetailType issueType in Enum.GetValues(typeof(GDPRIssueDetailType)))
            {
                // When generating BrivoLor Snapshot report, don't add any issues
                // that are not relevant
                if (forBrivolorSnapshotReport && brivolorSnapshotReportIssueBlacklist.Contains(issueType))
                {
                    continue;
                }

                // A new detail is made for each type and passed by ref, so HasIssue can fill it in
                // or replace it before it is added.
                GDPRIssueDetail issueDetail = new GDPRIssueDetail();
                issueDetail.IssueType = issueType;

                // Only the types for which HasIssue returns true are added. If none match, the
                // list is empty and RiskScore then reports a score of zero.
                if (Issue.HasIssue(ref issueDetail, ref gdprSurveyHelper, reportStyle, savedServices, forBrivolorSnapshotReport))
                {
                    issueDetails.Add(issueDetail);
                }
            }

            return issueDetails;
        }
    }
}
