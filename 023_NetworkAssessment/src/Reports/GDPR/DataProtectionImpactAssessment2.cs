/*
 * Builds the GDPR Data Protection Impact Assessment as a Word document with a cover, a table of
 * contents, overview text, a risk-score meter and an issue-summary chart with a legend.
 * GenerateAssessmentDocumentBytes wraps GenerateAssessmentDocument with a memory stream and a
 * DataProtectionImpactAssessmentVariables object. That object carries the snapshot flag and report
 * style through every section, which use it to choose wording and chart settings.
 * GetGDPRIssueDetails builds the issue list once by testing each GDPRIssueDetailType value with
 * Issue.HasIssue, and both the score and summary sections read that same list. Sections append to
 * the document body in call order, and the bookmark names linked in SetToC must match the ones the
 * section methods add.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Openvas.OpenVas7;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using NetworkAssessment.SQLite.Data;
using Utility;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Customization;


namespace NetworkAssessment.Reports.GDPR
{
    public class DataProtectionImpactAssessment2
    {
        /// <summary>
        /// Key under which every string in this class is looked up by IL8NHelper, together with a
        /// string id and an English fallback.
        /// </summary>
        private const string category = "DataProtectionImpactAssessment";

        /// <summary>
        /// Issue types left out of the BrivoLor snapshot report. They are only skipped when the
        /// snapshot flag is set, and every other report evaluates all of them.
        /// </summary>
        private static List<Issue.GDPRIssueDetailType> brivolorSnapshotReportIssueBlacklist = new List<Issue.GDPRIssueDetailType>()
        {
            Issue.GDPRIssueDetailType.NoncomplianceWithPrinciples,
            Issue.GDPRIssueDetailType.DesPersonalDataPP,
            Issue.GDPRIssueDetailType.DesPersonalDataIsMin,
            Issue.GDPRIssueDetailType.DesPersonalDataIsCon,
            Issue.GDPRIssueDetailType.DesPersonalDataHow,
            Issue.GDPRIssueDetailType.CollectionMinorsNo,
            Issue.GDPRIssueDetailType.SpecialPersonalDataExpCon,
            Issue.GDPRIssueDetailType.PrivacyPolicyMissing,
            Issue.GDPRIssueDetailType.DesignatedEURep,
            Issue.GDPRIssueDetailType.InfoOfProcessor,
            Issue.GDPRIssueDetailType.DataProtection,
            Issue.GDPRIssueDetailType.PolicyLastReview,
            Issue.GDPRIssueDetailType.ContacrAuthorities,
            Issue.GDPRIssueDetailType.SpecialInterestGroups,
            Issue.GDPRIssueDetailType.ProjectManagement,
            Issue.GDPRIssueDetailType.MDM,
            Issue.GDPRIssueDetailType.Teleworking,
            Issue.GDPRIssueDetailType.BackgroundCheck,
            Issue.GDPRIssueDetailType.InadequateTerm,
            Issue.GDPRIssueDetailType.LackSecurityTranining,
            Issue.GDPRIssueDetailType.LackOffBoarding,
            Issue.GDPRIssueDetailType.UnauthorizedAsset,
            Issue.GDPRIssueDetailType.UnownedAsset,
            Issue.GDPRIssueDetailType.LackLabelingProcess,
            Issue.GDPRIssueDetailType.LackBestPractices,
            Issue.GDPRIssueDetailType.UnauthorizedUser,
            Issue.GDPRIssueDetailType.LackBestPracticesSourceCode,
            Issue.GDPRIssueDetailType.Cryptographic,
            Issue.GDPRIssueDetailType.WalkThrought,
            Issue.GDPRIssueDetailType.LackOperatingProcedures,
            Issue.GDPRIssueDetailType.LackIncidentManagement,
            Issue.GDPRIssueDetailType.LaskContinuityPlan,
            Issue.GDPRIssueDetailType.InformationProcessingFacilities,
            Issue.GDPRIssueDetailType.MissingPortJustification,
            Issue.GDPRIssueDetailType.SecurityFeaturesNotDocumented,
            Issue.GDPRIssueDetailType.FormerEmployeeWithEnabledAccount,
            Issue.GDPRIssueDetailType.VendorNotInUse,
            Issue.GDPRIssueDetailType.FormerVendorWithEnabledAccount,
            Issue.GDPRIssueDetailType.PotentialFormerVendorWithEnabledAccount,
            Issue.GDPRIssueDetailType.ThirdPartyManagementResponsibilitiesNotDefined,
            Issue.GDPRIssueDetailType.ThirdPartySecurityProceduresNotDefined,
            Issue.GDPRIssueDetailType.LackOfBackupPolicy,
            Issue.GDPRIssueDetailType.MissingProvisionDeprovisionProcedure,
            Issue.GDPRIssueDetailType.SecuringApplications,
            Issue.GDPRIssueDetailType.PotentialTerminatedUsers
        };
        
        /// <summary>
        /// Returns the finished document as bytes. GenerateAssessmentDocument logs exceptions
        /// instead of rethrowing, so if one is thrown before the save, the stream stays empty and
        /// this returns an empty array rather than failing.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<NetworkAssessment.Survey.Model.Survey> survey, string[] savedServices, bool forBrivolorSnapshotReport = false)
        {

            // Per-call state lives in this object rather than in static fields, so each call
            // carries its own snapshot flag and style.
            DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables = new DataProtectionImpactAssessmentVariables();
            dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;

            MemoryStream memoryStream = new MemoryStream();
            // Must be set before generation, because the document code reads _reportStyle
            // throughout; a null style would throw inside the try, be logged, and leave no output.
            dataProtectionImpactAssessmentVariables._reportStyle = reportStyle;
            GenerateAssessmentDocument(theme, reportStyle, data, securityData, internalScanList, externalScansList, survey, memoryStream, savedServices, dataProtectionImpactAssessmentVariables);
            // ToArray copies the whole buffer regardless of the stream's current position after
            // the save.
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Writes the complete report to outStream. The thread culture is switched to the data's
        /// culture for the duration and restored afterwards, also after an exception, because the
        /// catch only logs. Callers therefore get no exception and must treat an empty stream as a
        /// failure.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle,
            AssessmentData data, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<NetworkAssessment.Survey.Model.Survey> surveys,
            Stream outStream, string[] savedServices, DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables)
        {
            // The run date is set on both the passed style and the style held by the data, since
            // the two references may point to different objects.
            reportStyle.SetRunDateAd(data);
            data.reportStyle.SetRunDateAd(data);

            // Saved so that the caller's culture can be put back at the end of the method.
            var currentCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // A null or empty culture falls back to en-US; an unknown culture name makes
                // CultureInfo throw, which the catch below logs, and then no document is saved.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US"); 
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture); 

                // Forced to portrait so that it matches the portrait page size given to the
                // section below.
                dataProtectionImpactAssessmentVariables._reportStyle.IsLandscape = false;

                //Use this to add padding between the report title and header.
                dataProtectionImpactAssessmentVariables._reportStyle.HeaderPadding = 80;


                
                OfficeWordAPIUtil _util = new OfficeWordAPIUtil(theme);


                ChartsAndGraphs _chart = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();

                //Set margins
                PageMargins docMargins = OfficeWordAPIUtil.Margins;

                // One section carries the margins and the portrait page size for the whole body.
                Section docSection = new Section();
                docSection.PageMargins = docMargins;
                docSection.PageSize = dataProtectionImpactAssessmentVariables._reportStyle.GetPortraitPageSize();


                doc.Body.Section = docSection;

                // The style definitions are replaced before any content is added, so the "Heading
                // 1" paragraphs added later resolve against these styles.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // The snapshot variant uses the "Update" title (S25) in both the header and
                // ReportName; otherwise S2 is used. ReportName holds the assessment name first and
                // the document title second.
                if (dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport)
                {
                    dataProtectionImpactAssessmentVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S25", "Data Protection Impact Assessment Update"), IL8NHelper._getstring(category, "S18", "GDPR ASSESSMENT"), reportStyle, theme);
                    dataProtectionImpactAssessmentVariables._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "GDPR Assessment"), IL8NHelper._getstring(category, "S25", "Data Protection Impact Assessment Update")};
                }
                else
                {
                    dataProtectionImpactAssessmentVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S2", "Data Protection Impact Assessment"), IL8NHelper._getstring(category, "S18", "GDPR ASSESSMENT"), reportStyle, theme);
                    dataProtectionImpactAssessmentVariables._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "GDPR Assessment"), IL8NHelper._getstring(category, "S2", "Data Protection Impact Assessment")};
                }
                
                // The cover comes first in the body, followed by the table of contents, overview,
                // risk score and issue summary, each separated by a page break.
                dataProtectionImpactAssessmentVariables._reportStyle.AddCoverTable(doc);

                //Add Page Break
                OfficeWordAPIUtil.AddPageBreak(doc);


               //Create document contents             
               SetToC(doc);

                //Add Page Break
                OfficeWordAPIUtil.AddPageBreak(doc);

                Overview(doc);

                //Add Page Break
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Computed once so that the risk score and the issue summary both describe exactly
                // the same set of issues; the snapshot flag filters the list here.
                List<NetworkAssessment.Util.IssueDetail> issueDetailList = GetGDPRIssueDetails(surveys, securityData, data, internalScanList, externalScansList, reportStyle, savedServices, dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport);
                RiskScore(doc, issueDetailList, dataProtectionImpactAssessmentVariables);

                //Add Page Break
                OfficeWordAPIUtil.AddPageBreak(doc);

                IssuesSummary(doc, issueDetailList,dataProtectionImpactAssessmentVariables);
               

                //Save the document now that it should be completed.
                doc.Save(outStream);

            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so execution continues to the culture
                // restore and the caller sees no error.
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }

            // Runs after both the normal and the exception path, because the catch does not
            // rethrow.
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        #region Doc Body Functions
        /// <summary>
        /// Table Of Contents (using interactive bookmark created in OfficeWordAPIUtil.AddHyperlinkToBookmark)
        /// </summary>
        /// <param name="doc"></param>
        public static void SetToC(WordDocument doc)
        {
            // The three entries below use the same bookmark names ("Overview", "RiskScore",
            // "IssueSummary") and the same numbers 1 to 3 as the headings added by the section
            // methods; changing one side breaks the links.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            
            //Create report using original functions if report modernization is not enabled
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
#pragma warning disable CS0618 // Type or member is obsolete
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Overview", IL8NHelper._getstring(category, "S4", "Overview"), 1, doc, null, null);
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", IL8NHelper._getstring(category, "S5", "Risk Score"), 2, doc, null, null);
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueSummary", IL8NHelper._getstring(category, "S6", "Issue Summary"), 3, doc, null, null);
#pragma warning restore CS0618 // Type or member is obsolete
            }
            else
            {
                //Overview
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", IL8NHelper._getstring(category, "S4", "Overview"), 1 + " - ", doc);


                //Risk Score
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S5", "Risk Score"), 2 + " - ", doc);


                //Issue Summary            
                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", IL8NHelper._getstring(category, "S6", "Issue Summary"), 3 + " - ", doc);


            }

                   }

        /// <summary>
        /// Writes section 1, which is fixed localized text. The bookmark is added before the
        /// heading so that the table-of-contents link lands on the heading.
        /// </summary>
        public static void Overview (WordDocument doc)
        {
            OfficeWordAPIUtil.AddBookmark("Overview", doc); //Have to put a bookmark for the table of contents here.
            OfficeWordAPIUtil.AddParagraphStyle(doc, 1 + " - " + IL8NHelper._getstring(category, "S4", "Overview"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Two localized strings are joined with a single space into one justified paragraph,
            // so each translation can change independently.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "Risk management, a component of the assessment process, includes the implementation of security measures to reduce risk to reasonable and appropriate levels to, among other things, ensure the confidentiality, availability and integrity of data and protect against any reasonably anticipated threats, hazards, or disclosures not permitted or required.") + " " +
                IL8NHelper._getstring(category, "S8", "This document provides a risk analysis with an emphasis on the protection of personal data.")
                , HorizontalAlignmentType.JUSTIFY);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "After performing the risk analysis, the next step in the risk management process is to develop and implement a Risk Treatment Plan. ") + " " +
                IL8NHelper._getstring(category, "S23", "The purpose of a Risk Treatment Plan is to provide structure for the evaluation, prioritisation, and implementation of risk-reducing measures and controls."), HorizontalAlignmentType.JUSTIFY);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S24", "Risk prioritisation and mitigation decisions will be determined by answering which controls and measures should be implemented and the priority in which they should be addressed based upon their \"risk score\". The implementation components of the plan include:"), HorizontalAlignmentType.JUSTIFY);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Three list items that name the parts of the treatment plan, each added as its own
            // list paragraph.
            OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S10", "Risk score (threat and vulnerability combinations) assigned to a particular issue being addressed."));
            OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S11", "Recommendation(s) of measures and controls selected to reduce the risk of an issue."));
            OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S12", "Ongoing evaluation and monitoring of the risk mitigation measures."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."), HorizontalAlignmentType.JUSTIFY);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Writes section 2. The score from Issue.CalculateRiskScore is cleared to 0 when the list
        /// is empty or the score is exactly 1. Only a positive score is put in the list given to
        /// the risk meter and selects the comment text. Examples: no issues gives 0, an empty meter
        /// list and an empty comment paragraph; a score of 1 behaves the same way; a score of 72
        /// gives the list [72] and comment S15, or S27 for the snapshot report.
        /// </summary>
        public static void RiskScore (WordDocument doc, List<NetworkAssessment.Util.IssueDetail> issueList, DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables)
        {
            OfficeWordAPIUtil.AddBookmark("RiskScore", doc); //Have to put a bookmark for the table of contents here.
            OfficeWordAPIUtil.AddParagraphStyle(doc, 2 + " - " + IL8NHelper._getstring(category, "S5", "Risk Score"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "The Risk Score is a value from 0 to 100, where 100 represents significant risk potential.") + " " +
                IL8NHelper._getstring(category, "S19", "The score is based on the issues with the highest risk identified during the assessment."), HorizontalAlignmentType.JUSTIFY);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            int riskScore = Issue.CalculateRiskScore(issueList);

            List<int> l = new List<int>();
            var commentStr = "";


            // The empty-list check and the score-of-1 check are separate: a non-empty list whose
            // computed score is 1 is also reported as 0.
            if ((issueList.Count == 0) || riskScore==1)//No issue or one issue
            {
                riskScore = 0;
            }
            // A zero or negative score leaves commentStr empty and l empty, so the meter receives
            // no value and the paragraph at 286 has no text.
            if (riskScore > 0)//one or more issues
            {
                if(dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport)
                {
                    commentStr = IL8NHelper._getstring(category, "S27", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Risk Treatment Plan Update report.");
                }
                else
                {
                    commentStr = IL8NHelper._getstring(category, "S15", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Risk Treatment Plan.");
                }
                l.Add(riskScore);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            bool ri = OfficeWordAPIUtil.Risk_Meter;
            // The meter draws whatever values l holds (none or one here); both Risk_Meter flags
            // are forwarded as they are.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, l, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, commentStr, HorizontalAlignmentType.JUSTIFY);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The closing note points snapshot readers to a full GDPR assessment, while other
            // readers get the shorter Evidence of Compliance reference.
            if (dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S26", "If additional information is needed on how the Risk Score was determined, please perform a full GDPR assessment and consult the Evidence of Compliance report produced from the assessment."), HorizontalAlignmentType.JUSTIFY);

            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S16", "If additional information is needed on how the Risk Score was determined, please consult the Evidence of Compliance."), HorizontalAlignmentType.JUSTIFY);
            }
        }

        /// <summary>
        /// Writes section 3. Issues are grouped by IssueUtil.GetIssueList into an int-keyed sorted
        /// dictionary, which feeds both the bar chart and the legend table. The chart type follows
        /// the style's chart quality; any other quality value adds no chart, but the formula line
        /// and the legend are still written.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<NetworkAssessment.Util.IssueDetail> issueList, DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables)
        {
            OfficeWordAPIUtil.AddBookmark("IssueSummary", doc); //Have to put a bookmark for the table of contents here.
            OfficeWordAPIUtil.AddParagraphStyle(doc, 3 + " - " + IL8NHelper._getstring(category, "S6", "Issues Summary"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S17", "This section contains a summary of issues detected during the assessment process, and is based on industry-wide best practises for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment. An Overall Issue score of zero (0) means no issues were detected in the environment. It may not always be possible to achieve a zero score in all environments due to specific circumstances."), HorizontalAlignmentType.JUSTIFY);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            SortedDictionary<int, List<IssueObj>> issueCategoriesList = IssueUtil.GetIssueList(issueList);

            // The same chartSettings instance goes to the 2D/3D charts and to the legend table at
            // 346, so both use the style's alpha value.
            ChartSettings chartSettings = new ChartSettings(dataProtectionImpactAssessmentVariables._reportStyle.GetAlphaValue());
            ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);



            //Make it chartQuality dependent
            if (dataProtectionImpactAssessmentVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // The legacy chart is inserted at its own size, and the bitmap is disposed right
                // after its paragraph is built.
                Bitmap g = ChartsAndGraphs.IssueBarGraph(issueCategoriesList, IL8NHelper._getstring(category, "S20", "Overall Weighted Issue Score"), extraChartSettings);

                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(g, HorizontalAlignmentType.JUSTIFY));
                g.Dispose(); //Free up the resources.              
            }
            else if (dataProtectionImpactAssessmentVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap bitmap2D = ChartsAndGraphs.IssueBarGraphBigger(issueCategoriesList, IL8NHelper._getstring(category, "S20", "Overall Weighted Issue Score"), false, chartSettings, extraChartSettings);
                // Scaled to width 640 and one third of the bitmap's height, using integer
                // division; for example, a bitmap 1000 pixels high is placed at a height of 333.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap2D, 640, bitmap2D.Height / 3, HorizontalAlignmentType.JUSTIFY));
                bitmap2D.Dispose(); //Free up the resources.              
            }
            else if (dataProtectionImpactAssessmentVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Same as the 2D case with the 3D flag set to true; the scaling rule is identical.
                Bitmap bitmap3D = ChartsAndGraphs.IssueBarGraphBigger(issueCategoriesList, IL8NHelper._getstring(category, "S20", "Overall Weighted Issue Score") , true, chartSettings, extraChartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap3D, 640, bitmap3D.Height / 3, HorizontalAlignmentType.JUSTIFY));
                bitmap3D.Dispose(); //Free up the resources.              
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Two runs with different formatting flags share one paragraph, so the label and the
            // formula appear on a single line.
            Run runScore = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S21", "Weighted Score: "), true, false, false);
            Run runScoreFormula = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S22", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false, false, false);
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("");
            paragraph.Add(runScore);
            paragraph.Add(runScoreFormula);
            doc.Body.Add(paragraph);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The legend receives true for its transparency flag only when the chart quality is
            // Transparent3D, so it matches the chart drawn above.
            ReportModernUtil.IssueGraphLegendTableReportModernization(issueCategoriesList, doc, dataProtectionImpactAssessmentVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, chartSettings);
            
        }
        #endregion
        #region General Functions
        /// <summary>
        /// Tests each GDPRIssueDetailType value and returns details only for those Issue.HasIssue
        /// reports as present. When the snapshot flag is set, types on the blacklist are skipped
        /// before testing. The result follows the enum's value order and is empty if no issue is
        /// found.
        /// </summary>
        public static List<NetworkAssessment.Util.IssueDetail> GetGDPRIssueDetails(List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment securityData, AssessmentData data, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, IReportStyle reportStyle, string[] savedServices, bool forBrivolorSnapshotReport = false)
        {
            List<NetworkAssessment.Util.IssueDetail> issueDetails = new List<NetworkAssessment.Util.IssueDetail>();         

            // A single survey helper serves all checks; it is passed by reference, so a HasIssue
            // call may replace it for later iterations.
            GDPRSurveyHelper surveyHelper = new GDPRSurveyHelper(surveys, securityData, data, internalScanList, externalScansList, forBrivolorSnapshotReport);
         
             
            // Enum.GetValues returns the members sorted by their underlying value, which sets the
            // order of the returned list.
            Array brivolorVar = Enum.GetValues(typeof(Issue.GDPRIssueDetailType));
            foreach (Issue.GDPRIssueDetailType brivolor in brivolorVar)
            {
                if (forBrivolorSnapshotReport)
                {
                    // The blacklist is consulted only for the snapshot report; every other report
                    // tests all types.
                    if (brivolorSnapshotReportIssueBlacklist .Contains(brivolor))
                    {
                        //For BrivoLor Snapshot report certain issues are not included
                        continue;
                    }
                }
                // A fresh detail is created for each type so that nothing carries over between
                // checks. Because it is passed by reference, the object added is whatever HasIssue
                // leaves in the variable.
                NetworkAssessment.Util.GDPRIssueDetail issueDetail = new NetworkAssessment.Util.GDPRIssueDetail();
                issueDetail.IssueType = brivolor;
               
                if(Issue.HasIssue(ref issueDetail, ref surveyHelper, reportStyle, savedServices, forBrivolorSnapshotReport))
                    issueDetails.Add(issueDetail);
            }
         
            return issueDetails;
        }
        #endregion
    }

}
