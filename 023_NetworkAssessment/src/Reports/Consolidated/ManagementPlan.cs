/*
 * Builds a management-plan Word document from current and, optionally, previous assessment
 * datasets, and returns it as bytes. GenerateAssessmentDocumentBytes maps the requested report
 * name to a text category and fills a shared ConsolidatedManagementPlanVariables object. It then
 * hands that object to GenerateAssessmentDocument, which writes the cover, a numbered table of
 * contents and one section per data source with current data. Each section gathers issue details
 * for the current scan, passing the previous scan's details as comparison input when previous data
 * exists. It renders them through ManagementPlanScan or ManagementPlanOldScan, which split issues
 * into High, Medium and Low tables. Heading numbers come from sectionCount on the shared object,
 * so sections must be written in the order the table of contents lists them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.style;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Consolidated.Util;

using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;

namespace NetworkAssessment.Reports.Consolidated
{
    using Survey = global::NetworkAssessment.Survey.Model.Survey;

    /// <summary>
    /// Every member shown here is static or const, so the class carries no instance state.
    /// Per-report state travels in the ConsolidatedManagementPlanVariables object that is passed
    /// from method to method.
    /// </summary>
    public class ManagementPlan
    {
        /// <summary>
        /// Localization category used for most strings in this class. Its value equals
        /// CONSOLIDATED_MANAGEMENT_PLAN_CATEGORY_NAME, so consolidated text and the generic section
        /// titles share one lookup table.
        /// </summary>
        public const string category = "ConsolidatedManagementPlan";

        /// <summary>
        /// These names are matched against passedReportName with string.Equals, which is ordinal
        /// and case-sensitive. Any other spelling falls through to the consolidated category. They
        /// also serve as fallback text when a localized name is missing.
        /// </summary>
        public const string CONSOLIDATED_MANAGEMENT_PLAN_REPORT_NAME = "Consolidated Management Plan";
        public const string CYBER_RISK_MANAGEMENT_PLAN_REPORT_NAME = "Cyber Risk Management Plan";
        public const string CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_REPORT_NAME = "Cyber Risk Management Plan Update";

        /// <summary>
        /// Text categories stored in affectedTextCategory. Beyond choosing localization tables,
        /// they decide which sections are built, whether CL data is checked, and which issue
        /// builders the network and security sections call.
        /// </summary>
        public const string CONSOLIDATED_MANAGEMENT_PLAN_CATEGORY_NAME = "ConsolidatedManagementPlan";
        public const string CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME = "CyberRiskManagementPlan";
        public const string CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_CATEGORY_NAME = "CyberRiskManagementPlanSnapshot";

        /// <summary>
        /// Entry point that returns the finished .docx as a byte array. Because
        /// GenerateAssessmentDocument catches and logs its own exceptions, a failure before saving
        /// yields an empty array rather than a thrown error. A failure inside
        /// currentNetworkScanData's style calls still propagates, since those run outside its try
        /// block.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, ExchangeAssessment2 currentExchangeDataSet, ExchangeAssessment2 previousExchangeDataSet, Survey currentIssueExceptionWorksheet, Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<Survey> currentSurveys, List<Survey> previousSurveys, NetworkAssessmentModel assessmentData, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, string passedReportName = CONSOLIDATED_MANAGEMENT_PLAN_REPORT_NAME, bool forBrivolorSnapshotReport = false, CloudData currentMsCloudData = null, CloudData previousMsCloudData = null)
        {
            // In snapshot mode every previous dataset listed below is nulled. The sections
            // therefore receive no previous-scan inputs for these sources, and the snapshot flag
            // also suppresses the Cyber Liability section later on.
            if (forBrivolorSnapshotReport)
            {
                previousNetworkScanData = null;
                previousSecurityDataSet = null;
                previousExchangeDataSet = null;
                previousIssueExceptionWorksheet = null;
                previousWiFiScans = null;
                previousOpenVasBuilder = null;
                previousSurveys = null;
            }

            // This object is shared by every later step. It carries the category, the localized
            // titles, the has*Data flags and the running sectionCount used for heading numbers.
            ConsolidatedManagementPlanVariables consolidatedManagementPlanVariables = new ConsolidatedManagementPlanVariables();
            consolidatedManagementPlanVariables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;
            // Maps the report name to a category. For example, "Cyber Risk Management Plan Update"
            // selects CyberRiskManagementPlanSnapshot, and an unrecognized name selects
            // ConsolidatedManagementPlan. A null passedReportName throws here, because Equals is
            // called on it.
            if (passedReportName.Equals(CYBER_RISK_MANAGEMENT_PLAN_REPORT_NAME))
            {
                consolidatedManagementPlanVariables.affectedTextCategory = CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME;
            }
            else if (passedReportName.Equals(CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_REPORT_NAME))
            {
                consolidatedManagementPlanVariables.affectedTextCategory = CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_CATEGORY_NAME;
            }
            else
            {
                consolidatedManagementPlanVariables.affectedTextCategory = CONSOLIDATED_MANAGEMENT_PLAN_CATEGORY_NAME;
            }
            // Consolidated titles are loaded first as defaults. The branches below overwrite them
            // only for the two cyber-risk categories, so the consolidated category keeps these
            // three values unchanged.
            consolidatedManagementPlanVariables.reportName = IL8NHelper._getstring(category, "S1", CONSOLIDATED_MANAGEMENT_PLAN_REPORT_NAME);
            consolidatedManagementPlanVariables.reportAssessment = IL8NHelper._getstring(category, "S2", "Consolidated Assessment");
            consolidatedManagementPlanVariables.moduleName = IL8NHelper._getstring(category, "S15", "CONSOLIDATED ASSESSMENT");
            if (consolidatedManagementPlanVariables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME))
            {
                consolidatedManagementPlanVariables.reportName = IL8NHelper._getstring(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME, "S1", CYBER_RISK_MANAGEMENT_PLAN_REPORT_NAME);
            }
            else if(consolidatedManagementPlanVariables.affectedTextCategory.Equals(CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_CATEGORY_NAME))
            {
                consolidatedManagementPlanVariables.reportName = IL8NHelper._getstring(CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_CATEGORY_NAME, "S1", CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_REPORT_NAME);
            }
            // Both cyber-risk categories share the assessment and module titles from the
            // CyberRiskManagementPlan table, even though their report names come from separate
            // tables.
            if (consolidatedManagementPlanVariables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME) || consolidatedManagementPlanVariables.affectedTextCategory.Equals(CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_CATEGORY_NAME))
            {
                consolidatedManagementPlanVariables.reportAssessment = IL8NHelper._getstring(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME, "S2", "Cyber Risk Assessment");
                consolidatedManagementPlanVariables.moduleName = IL8NHelper._getstring(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME, "S15", "CYBER RISK ASSESSMENT");
            }
            // The document is saved into this stream at the very end of
            // GenerateAssessmentDocument. ToArray copies whatever was written, so a run that
            // failed before saving returns zero bytes.
            MemoryStream ms = new MemoryStream();
            // The same reportStyle argument fills both the diss and reportStyle parameters. Note
            // the order: it is assigned to diss near the front and reportStyle after ms.
            GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentExchangeDataSet, previousExchangeDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, internalScans, oldInternalScans, currentSurveys, previousSurveys, assessmentData, ms, reportStyle, savedServices, reportParameterCollection, consolidatedManagementPlanVariables, currentMsCloudData, previousMsCloudData);
            return ms.ToArray();
        }

        /// <summary>
        /// Returns true for both CyberRiskManagementPlan and its snapshot variant. The network and
        /// security sections use this to choose the direct NetworkIssueUtil and SecurityIssueUtil
        /// builders over the ConsolidatedUtil ones.
        /// </summary>
        public static bool IsCyberRiskManagementOrCyberRiskManagementSnapshot(ConsolidatedManagementPlanVariables consolidatedManagementPlanVariables)
        {
            if (consolidatedManagementPlanVariables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME) || consolidatedManagementPlanVariables.affectedTextCategory.Equals(CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_CATEGORY_NAME))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the whole document into ms. The has*Data flags, computed after the cover, decide
        /// both the table-of-contents entries and which sections are generated, and both places
        /// test them in the same order.
        /// </summary>
        private static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle diss, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, ExchangeAssessment2 currentExchangeDataSet, ExchangeAssessment2 previousExchangeDataSet, Survey currentIssueExceptionWorksheet, Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<Survey> currentSurveys, List<Survey> previousSurveys, NetworkAssessmentModel assessmentData, MemoryStream ms, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedManagementPlanVariables consolidatedManagementPlanVariables, CloudData currentMsCloudData, CloudData previousMsCloudData)
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // These calls and the style assignment run before the try block. If
            // currentNetworkScanData or its reportStyle is null, the exception reaches the caller
            // instead of being logged.
            reportStyle.SetRunDateAd(currentNetworkScanData);

            currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData);

            // From here on, layout, headers and the cover use the network data's own style object.
            // The passed reportStyle is still handed to the network, BDR and CL issue builders.
            consolidatedManagementPlanVariables._reportStyle = currentNetworkScanData.reportStyle;

            try
            {
                // Forces portrait orientation on the shared style before the page size is read
                // from GetPortraitPageSize below.
                consolidatedManagementPlanVariables._reportStyle.IsLandscape = false;
                consolidatedManagementPlanVariables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil uw = new OfficeWordAPIUtil(theme);

                ChartsAndGraphs chartsandgraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;

                // A single section carries the margins and portrait page size for the whole body.
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = consolidatedManagementPlanVariables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                consolidatedManagementPlanVariables._reportStyle.SetHeadersAndFooters(doc, consolidatedManagementPlanVariables.reportName, consolidatedManagementPlanVariables.moduleName);

                // A two-entry list in the order assessment title, then report name. It is assigned
                // to the same style object just before AddCoverTable is called on it.
                consolidatedManagementPlanVariables._reportStyle.ReportName = new List<string> { consolidatedManagementPlanVariables.reportAssessment, consolidatedManagementPlanVariables.reportName };
                consolidatedManagementPlanVariables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // check each document have data to generate their table of contents
                consolidatedManagementPlanVariables.hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
                // Only the consolidated category counts OpenVAS builders, internal scans and Wi-Fi
                // scans as security data. The cyber-risk categories require the security dataset
                // itself.
                if (consolidatedManagementPlanVariables.affectedTextCategory.Equals(CONSOLIDATED_MANAGEMENT_PLAN_CATEGORY_NAME))
                {
                    consolidatedManagementPlanVariables.hasSecurityData = ConsolidatedUtil.HasCurrentSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans(currentSecurityDataSet, currentOpenVasBuilder, internalScans, currentWiFiScans);
                }
                else
                {
                    consolidatedManagementPlanVariables.hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet);
                }
                consolidatedManagementPlanVariables.hasExchangeData = ConsolidatedUtil.HasCurrentExchangeData(currentExchangeDataSet);
                consolidatedManagementPlanVariables.hasHIPAAData = ConsolidatedUtil.HasCurrentHIPAAData(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans);
                consolidatedManagementPlanVariables.hasPCIData = ConsolidatedUtil.HasCurrentPCIData(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans);
                consolidatedManagementPlanVariables.hasMsCloudData = ConsolidatedUtil.HasCurrentMsCloudData(currentMsCloudData);
                // hasCLData is assigned only for the CyberRiskManagementPlan category. The
                // snapshot and consolidated categories never set it here, and the CL section below
                // is guarded by the same category test.
                if (consolidatedManagementPlanVariables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME))
                {
                    consolidatedManagementPlanVariables.hasCLData = ConsolidatedUtil.HasCurrentCLData(currentSurveys, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder);
                }

                // The contents page is written before any section exists. Its hyperlinks point at
                // bookmark names that each section adds when it is generated later.
                TableOfContent(doc, consolidatedManagementPlanVariables.hasNetworkData, consolidatedManagementPlanVariables.hasSecurityData, consolidatedManagementPlanVariables.hasExchangeData, consolidatedManagementPlanVariables, currentSurveys);

                OfficeWordAPIUtil.AddPageBreak(doc);

                //Generate various document parts:
                //CYBER LIABILITY
                //in this line if add if condition need to change numbers in below functions its referring to number as "1 - ","2 - " etc 
                if (consolidatedManagementPlanVariables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME))
                {
                    // The CL section needs three things: the cyber-risk category, CL data, and the
                    // snapshot flag unset. TableOfContent applies the same three tests, so its
                    // entry numbering stays aligned.
                    if (consolidatedManagementPlanVariables.hasCLData)
                    {
                        if (!consolidatedManagementPlanVariables.isForSnapshotBrivolorReport)
                        {
                            // CL takes its own page break afterwards. The network section that
                            // follows does not add one before itself, because the contents page
                            // already ended with a break.
                            CLManagementPlan(doc, currentSurveys, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder, internalScans, oldInternalScans, currentWiFiScans, currentIssueExceptionWorksheet, reportStyle, previousSurveys, previousNetworkScanData, previousSecurityDataSet, previousOpenVasBuilder, previousWiFiScans, previousIssueExceptionWorksheet, savedServices, reportParameterCollection, consolidatedManagementPlanVariables);
                            OfficeWordAPIUtil.AddPageBreak(doc);
                        }
                    }
                }

                //NETWORK
                if (consolidatedManagementPlanVariables.hasNetworkData)
                {
                    NetworkManagmentPlan(doc, currentNetworkScanData, previousNetworkScanData, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentSurveys, previousSurveys, reportStyle, savedServices, reportParameterCollection, consolidatedManagementPlanVariables);
                    // The BDR section exists only within the network branch and only when the
                    // current surveys include BDR issue surveys. TableOfContent applies the same
                    // nesting.
                    if (ConsolidatedUtil.ListHasBdrIssueSurveys(currentSurveys))
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        BdrManagmentPlan(doc, currentNetworkScanData, previousNetworkScanData, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentSurveys, previousSurveys, reportStyle, savedServices, reportParameterCollection, consolidatedManagementPlanVariables);
                    }
                }
                //SECURITY
                if (consolidatedManagementPlanVariables.hasSecurityData)
                {
                    // Each section from security onward starts with a page break, so the break
                    // sits between sections and never after the last one.
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    SecurityManagmentPlan(doc, currentSecurityDataSet, reportParameterCollection, currentWiFiScans, currentOpenVasBuilder, internalScans, oldInternalScans, previousSecurityDataSet, previousWiFiScans, previousOpenVasBuilder, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentSurveys, previousSurveys, consolidatedManagementPlanVariables);
                }
                //EXCHANGE
                if (consolidatedManagementPlanVariables.hasExchangeData)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    ExchangeManagmentPlan(doc, currentExchangeDataSet, previousExchangeDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentSurveys, previousSurveys, consolidatedManagementPlanVariables, reportParameterCollection);
                }
                //HIPAA
                if (consolidatedManagementPlanVariables.hasHIPAAData)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    HIPAAManagmentPlan(doc, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, currentSurveys, previousSurveys, savedServices, consolidatedManagementPlanVariables);
                }
                //PCI
                if (consolidatedManagementPlanVariables.hasPCIData)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    PCIManagmentPlan(doc, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, currentSurveys, previousSurveys, savedServices, internalScans, oldInternalScans, consolidatedManagementPlanVariables);
                }
                //MICROSOFT CLOUD
                if (consolidatedManagementPlanVariables.hasMsCloudData)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    // The post-increment hands the current sectionCount to the cloud plan as its
                    // heading number, then advances the counter, just as the local sections do
                    // with their own headings.
                    MicrosoftCloudAssessmentReports.ManagementPlan2.MSCloudManagmentPlan(reportParameterCollection, doc, currentMsCloudData, currentSurveys, previousMsCloudData, previousSurveys, true, consolidatedManagementPlanVariables.sectionCount++);
                }

                // Runs once, after all sections are in and before saving, so it sees the final end
                // of the document.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                doc.Save(ms);
            }
            catch (Exception error)
            {
                // Any failure during layout or save is logged and swallowed. The caller receives
                // whatever reached ms, which is nothing unless Save had started.
                ReportLogger.Log("Error generating document: " + error.ToString());
            }
        }

        /// <summary>
        /// Writes one hyperlink line per section that GenerateAssessmentDocument will generate,
        /// with the same conditions in the same order. The numbering uses a local counter starting
        /// at 1 rather than sectionCount. For example, network data with BDR surveys plus Exchange
        /// data lists 1 - Network, 2 - BDR, 3 - Exchange.
        /// </summary>
        public static void TableOfContent(WordDocument doc, bool hasNetworkData, bool hasSecurityData, bool hasExchangeData, ConsolidatedManagementPlanVariables consolidatedManagementPlanVariables, List<Survey> currentSurveys)
        {

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S13", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            int cont = 1;
            if (consolidatedManagementPlanVariables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME))
            {
                if (consolidatedManagementPlanVariables.hasCLData)
                {
                    if (!consolidatedManagementPlanVariables.isForSnapshotBrivolorReport)
                    {
                        // The bookmark names passed here ("clmp", "nmp", "bdrmp" and so on) must
                        // match the names given to AddBookmark in the section methods, or the
                        // links have no target.
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("clmp", IL8NHelper._getstring(category, "S18", "Cyber Liability Management Plan"), cont.ToString() + " - ", doc);
                        cont++;
                    }
                }
            }
            if (hasNetworkData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("nmp", IL8NHelper._getstring(category, "S3", "Network Management Plan"), cont.ToString() + " - ", doc);
                cont++;
                // Uses the same ListHasBdrIssueSurveys test as the generator. The BDR entry takes
                // a number only when it is also written.
                if (ConsolidatedUtil.ListHasBdrIssueSurveys(currentSurveys))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("bdrmp", IL8NHelper._getstring(category, "S20", "BDR Management Plan"), cont.ToString() + " - ", doc);
                    cont++;
                }
            }
            if (hasSecurityData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("smp", IL8NHelper._getstring(category, "S4", "Security Management Plan"), cont.ToString() + " - ", doc);
                cont++;
            }
            if (hasExchangeData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("emp", IL8NHelper._getstring(category, "S5", "Exchange Management Plan"), cont.ToString() + " - ", doc);
                cont++;
            }
            if (consolidatedManagementPlanVariables.hasHIPAAData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("hmp", IL8NHelper._getstring(category, "S16", "HIPAA Management Plan"), cont.ToString() + " - ", doc);
                cont++;
            }
            if (consolidatedManagementPlanVariables.hasPCIData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("pmp", IL8NHelper._getstring(category, "S17", "PCI Management Plan"), cont.ToString() + " - ", doc);
                cont++;
            }
            if (consolidatedManagementPlanVariables.hasMsCloudData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("msmp", IL8NHelper._getstring(category, "S19", "Microsoft Cloud Management Plan"), cont.ToString() + " - ", doc);
                cont++;
            }
        }

        /// <summary>
        /// Renders a single-scan management plan. It writes the intro text, then groups issues by
        /// Score: above 70 is High, above 50 up to 70 is Medium, and the rest is Low. For example,
        /// 71 is High, 70 is Medium, and 50 is Low. Issues with a non-empty MitigationReason are
        /// dropped from every group.
        /// </summary>
        public static void ManagementPlanScan(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score.  To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justify, false, false, false);
            List<IssueDetail> highList = new List<IssueDetail>();
            List<IssueDetail> mediumList = new List<IssueDetail>();
            List<IssueDetail> lowList = new List<IssueDetail>();
            // A null list is treated like an empty one. All three groups stay empty and the "No
            // issues detected." paragraph is written.
            if (issueList != null)
            {
                foreach (IssueDetail issue in issueList)
                {
                    if (issue.Score > 70)
                    {
                        if (String.IsNullOrEmpty(issue.MitigationReason))
                        {
                            highList.Add(issue);
                        }
                    }
                    else if (issue.Score > 50)
                    {
                        if (String.IsNullOrEmpty(issue.MitigationReason))
                        {
                            mediumList.Add(issue);
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(issue.MitigationReason))
                        {
                            lowList.Add(issue);
                        }
                    }
                }
            }
            // Each non-empty group gets its own risk-level heading table followed by its issue
            // table. An empty group writes nothing at all, not even its heading.
            if (highList.Count > 0)
            {

                Table table = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, highList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (mediumList.Count > 0)
            {

                Table table = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, mediumList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (lowList.Count > 0)
            {

                Table table = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, lowList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            // Shown only when every issue was filtered out by its mitigation reason, or when there
            // were no issues to begin with.
            if (highList.Count + mediumList.Count + lowList.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The no-issues text is borrowed from the "Asset Detail" localization category
                // rather than this class's category.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Justify, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Comparison variant of ManagementPlanScan. When a previous list is supplied it adds a
        /// sentence naming the earlier run date and stating that fixed items are crossed out. Only
        /// issueList is tabled; oldIssueList only decides whether that sentence appears. Any
        /// crossing out comes from strikethrough already set on the current issues' runs.
        /// </summary>
        public static void ManagementPlanOldScan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, string oldAdRunDate)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score.  To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The date is bolded, italicized or underlined as CreateRun's flags dictate, and is
            // followed by a period. The three runs share one paragraph so the sentence reads
            // continuously.
            if (oldIssueList != null)
            {
                Run bodyRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S7", "This Management Plan report reflects changes to the assessment done on "));
                Run oldDateRun = OfficeWordAPIUtil.CreateRun(oldAdRunDate + ".", false, false, true);
                Run bodyRun2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S8", " Items that have been fixed or remediated are crossed out."));
                Paragraph p = new Paragraph();
                p.Add(bodyRun);
                p.Add(oldDateRun);
                p.Add(bodyRun2);
                doc.Body.Add(p);
            }
            // The grouping and output below repeat ManagementPlanScan, with the same thresholds,
            // the same mitigation filter and the same no-issues fallback.
            List<IssueDetail> highList = new List<IssueDetail>();
            List<IssueDetail> mediumList = new List<IssueDetail>();
            List<IssueDetail> lowList = new List<IssueDetail>();
            if (issueList != null)
            {
                foreach (IssueDetail issue in issueList)
                {
                    if (issue.Score > 70)
                    {
                        if (String.IsNullOrEmpty(issue.MitigationReason))
                        {
                            highList.Add(issue);
                        }
                    }
                    else if (issue.Score > 50)
                    {
                        if (String.IsNullOrEmpty(issue.MitigationReason))
                        {
                            mediumList.Add(issue);
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(issue.MitigationReason))
                        {
                            lowList.Add(issue);
                        }
                    }
                }
            }
            if (highList.Count > 0)
            {
                Table table = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, highList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (mediumList.Count > 0)
            {
                Table table = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, mediumList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (lowList.Count > 0)
            {
                Table table = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, lowList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (highList.Count + mediumList.Count + lowList.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Justify, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Appends one table for a single risk group. It sorts the caller's list in place with
        /// IssueDetailComparer and then reverses it, so rows appear in the opposite of the
        /// comparer's order. The four header cells are Risk Score, Recommendation, Severity and
        /// Probability, and they line up with columnWidths.
        /// </summary>
        private static void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList)
        {
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();

            int[] columnWidths = new int[] { 10, 60, 12, 20 };
            Table table = OfficeWordAPIUtil.BasicTable();
            Paragraph[] headerRow = { 
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Risk Score"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Recommendation"), HorizontalAlignmentType.Justify, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Severity"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Probability"), HorizontalAlignmentType.Center, true, false, false)
            };
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, columnWidths, "Center", table);
            foreach (IssueDetail issue in issueList)
            {
                // if the issue has a mitigation reason, do not add it to the
                // management plan.
                Paragraph[] rows = {
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false)
                };
                
                Run scoreRun = OfficeWordAPIUtil.CreateRun(issue.Score.ToString() ?? "", true, false, false);

                // Callers in this class pass only issues with an empty MitigationReason, so every
                // issue handed in from them produces a row.
                if (String.IsNullOrEmpty(issue.MitigationReason))
                {
                    // The score is drawn eight points above the default font size and bolded,
                    // making it the largest text in the row.
                    scoreRun = OfficeWordAPIUtil.ChangeRunFont(scoreRun, OfficeWordAPIUtil.DefaultFontSize + 8, true);
                    rows[0].Add(scoreRun);

                    rows[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false);

                    // A CFR reference, when present, leads the recommendation cell in bold and is
                    // followed by a line break.
                    if (!String.IsNullOrEmpty(issue.Cfr))
                    {
                        Run cfrRun = OfficeWordAPIUtil.CreateRun(issue.Cfr, true, false, false);
                        Run cfrBreakRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                        cfrBreakRun.Add(new Break());

                        rows[1].Add(cfrRun);
                        rows[1].Add(cfrBreakRun);
                    }

                    // Pre-formatted recommendation runs take priority. The plain Recommendation
                    // string is used only when no runs exist.
                    if (issue.RecommendationRuns != null && issue.RecommendationRuns.Count > 0)
                    {
                        foreach (Run run in issue.RecommendationRuns)
                        {
                            rows[1].Add(run);
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(issue.Recommendation))
                        {
                            rows[1].Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation));
                        }
                    }

                    // addInfoBreak adds a blank line between the recommendation and the additional
                    // information. addInfoBreak2 is a single break placed after each checklist
                    // item.
                    Run addInfoBreak = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    addInfoBreak.Add(new Break());
                    addInfoBreak.Add(new Break());

                    Run addInfoBreak2 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    addInfoBreak2.Add(new Break());

                    // The additional-information runs are read in groups of three. The first and
                    // third runs of each group are skipped, and only the middle one is printed
                    // after an indent and a box. For example, runs r0 through r5 print only r1 and
                    // r4.
                    int counter = 0;

                    if (issue.AdditionalInformationRuns != null && issue.AdditionalInformationRuns.Count > 0)
                    {
                        rows[1].Add(addInfoBreak);
                        foreach (Run run in issue.AdditionalInformationRuns)
                        {
                            Run changedRun = OfficeWordAPIUtil.ChangeRunFont(run);
                            var nonBullet = "     ";
                            Run nonbulletRun = OfficeWordAPIUtil.CreateRun(nonBullet, false, false, false);
                            Run space = OfficeWordAPIUtil.CreateRun("  ", false, false, false);
                            if (counter == 1)
                            {
                                // A middle run without strikethrough gets a checked box. A
                                // struck-through run gets an empty box instead. Both branches
                                // leave counter at 2, so the next run is skipped.
                                if (run.SingleStrikethrough == ExtendedBoolean.None)
                                {
                                    Run boxRun = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                    rows[1].Add(nonbulletRun);
                                    rows[1].Add(boxRun);
                                    rows[1].Add(space);
                                    rows[1].Add(changedRun);
                                    rows[1].Add(addInfoBreak2);

                                    counter++;
                                    continue;
                                }
                                else
                                {
                                    Run boxRun;
                                    boxRun = OfficeWordAPIUtil.BoxParagraph();
                                    rows[1].Add(nonbulletRun);
                                    rows[1].Add(boxRun);
                                    rows[1].Add(space);
                                    rows[1].Add(changedRun);
                                    rows[1].Add(addInfoBreak2);
                                }
                            }
                            else if (counter == 2)
                            {
                                // Resets the cycle, so the run after this one starts a new group
                                // of three.
                                counter = 0;
                                continue;
                            }
                            counter++;
                        }
                    }
                    else
                    {
                        // With no runs, the plain AdditionalInformation string, when present,
                        // becomes a fresh paragraph that replaces the recommendation cell built
                        // above.
                        if (!String.IsNullOrEmpty(issue.AdditionalInformation))
                        {
                            rows[1].Add(addInfoBreak);
                            rows[1] = OfficeWordAPIUtil.CreateParagraph(issue.AdditionalInformation, HorizontalAlignmentType.Justify, false, false, false);
                        }
                        else
                        {
                            rows[1].Add(addInfoBreak2);
                        }
                    }

                    // Severity and probability are shown as risk icons using the same thresholds
                    // as the score groups, through GetDescription.
                    rows[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);

                    rows[2].Add(GetDescription(issue.Severity));

                    rows[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);

                    rows[3].Add(GetDescription(issue.Probability));

                    // Adds the finished row to the table. The table is added to the document only
                    // after all rows are built.
                    OfficeWordAPIUtil.CreateRow(rows, columnWidths, table, "", 1);
                }
            }
            doc.Body.Add(table);
        }

        /// <summary>
        /// Maps a 0–100 style value to a risk icon: above 70 gives High, above 50 gives Medium, and
        /// anything else gives Low, including zero and negative values. For example, 60 yields the
        /// Medium icon.
        /// </summary>
        private static Run GetDescription(int num)
        {
            Run run = new Run();
            if (num > 70)
            {
                run = OfficeWordAPIUtil.RiskLevelLogo_High();
            }
            else if (num > 50)
            {
                run = OfficeWordAPIUtil.RiskLevelLogo_Medium();
            }
            else
            {
                run = OfficeWordAPIUtil.RiskLevelLogo_Low();
            }

            return run;
        }

        /*NETWORK*/

        private static void NetworkManagmentPlan(WordDocument doc, AssessmentData networkData, AssessmentData oldnetworkData, Survey issueExceptionSurvey, Survey oldIssueExceptionSurvey, List<Survey> currentSurveys, List<Survey> previousSurveys, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedManagementPlanVariables consolidatedManagementPlanVariables)
        {
            // Adds the bookmark targeted by the "nmp" contents link, then a numbered heading.
            // sectionCount is read and then advanced, so the next section gets the following
            // number.
            OfficeWordAPIUtil.AddBookmark("nmp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, (consolidatedManagementPlanVariables.sectionCount++) + " - " + IL8NHelper._getstring(category, "S3", "Network Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> oldIssueList = null;
            List<IssueDetail> issueList = null;

            // When previous network data exists, the previous issues are built first with no
            // comparison list. The current issues are then built with that previous list as input,
            // so both lists cover the same issue set before the comparison layout is written.
            if (ConsolidatedUtil.HasPreviousNetworkScanData(oldnetworkData))
            {
                // The cyber-risk categories call NetworkIssueUtil directly, while the consolidated
                // category goes through ConsolidatedUtil.GetNetworkIssueDetails, which also takes
                // reportStyle.
                if (IsCyberRiskManagementOrCyberRiskManagementSnapshot(consolidatedManagementPlanVariables))
                {
                    if (ConsolidatedUtil.HasPreviousNetworkScanData(oldnetworkData))
                    {
                        oldIssueList = NetworkIssueUtil.GetIssueDetails(oldnetworkData, null, null, previousSurveys, oldIssueExceptionSurvey, null, savedServices, reportParameterCollection);
                    }
                    issueList = NetworkIssueUtil.GetIssueDetails(networkData, null, oldIssueList, currentSurveys, issueExceptionSurvey, null, savedServices, reportParameterCollection);
                }
                else
                {
                    oldIssueList = ConsolidatedUtil.GetNetworkIssueDetails(oldIssueExceptionSurvey, oldnetworkData, previousSurveys, null, reportStyle, savedServices, reportParameterCollection);
                    issueList = ConsolidatedUtil.GetNetworkIssueDetails(issueExceptionSurvey, networkData, currentSurveys, oldIssueList, reportStyle, savedServices, reportParameterCollection);
                }
                // The comparison sentence shows the previous network scan's runDate, formatted by
                // ToString under the thread's current culture.
                ManagementPlanOldScan(doc, issueList, oldIssueList, oldnetworkData.runDate.ToString());
            }
            else
            {
                if (IsCyberRiskManagementOrCyberRiskManagementSnapshot(consolidatedManagementPlanVariables))
                {
                    issueList = NetworkIssueUtil.GetIssueDetails(networkData, null, null, currentSurveys, issueExceptionSurvey, null, savedServices, reportParameterCollection);
                }
                else
                {
                    issueList = ConsolidatedUtil.GetNetworkIssueDetails(issueExceptionSurvey, networkData, currentSurveys, null, reportStyle, savedServices, reportParameterCollection);
                }
                ManagementPlanScan(doc, issueList);
            }
        }

        /// <summary>
        /// Same structure as the network plan, but it draws BDR-specific issues and uses the
        /// "bdrmp" bookmark. In the else branch oldIssueList is still null, so the current issues
        /// are built without a comparison list.
        /// </summary>
        public static void BdrManagmentPlan(WordDocument doc, AssessmentData networkData, AssessmentData oldnetworkData, Survey issueExceptionSurvey, Survey oldIssueExceptionSurvey, List<Survey> currentSurveys, List<Survey> previousSurveys, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedManagementPlanVariables consolidatedManagementPlanVariables)
        {
            OfficeWordAPIUtil.AddBookmark("bdrmp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, (consolidatedManagementPlanVariables.sectionCount++) + " - " + IL8NHelper._getstring(category, "S20", "BDR Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> oldIssueList = null;
            List<IssueDetail> issueList = null;
            if (ConsolidatedUtil.HasPreviousNetworkScanData(oldnetworkData))
            {
                oldIssueList = ConsolidatedUtil.GetBdrIssueDetails(oldnetworkData, previousSurveys, null, reportParameterCollection);
                issueList = ConsolidatedUtil.GetBdrIssueDetails(networkData, currentSurveys, oldIssueList, reportParameterCollection);
                ManagementPlanOldScan(doc, issueList, oldIssueList, oldnetworkData.runDate.ToString());
            }
            else
            {
                issueList = ConsolidatedUtil.GetBdrIssueDetails(networkData, currentSurveys, oldIssueList, reportParameterCollection);
                ManagementPlanScan(doc, issueList);
            }
        }

        /*SECURITY*/

        static void SecurityManagmentPlan(WordDocument doc, SecurityAssessment securityData, Issue.ReportParameterCollection reportParameterCollection, List<WifiScan> wifiScans, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, SecurityAssessment oldSecurityData, List<WifiScan> oldWifiscans, OpenVasBuilder oldOpenVasBuilder, Survey issueExceptionSurvey, Survey oldIssueExceptionSurvey, List<Survey> currentSurveys, List<Survey> previousSurveys, ConsolidatedManagementPlanVariables consolidatedManagementPlanVariables)
        {
            // Adds the bookmark for the "smp" contents link and a numbered heading, advancing
            // sectionCount.
            OfficeWordAPIUtil.AddBookmark("smp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, (consolidatedManagementPlanVariables.sectionCount++) + " - " + IL8NHelper._getstring(category, "S4", "Security Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> oldIssueList = null;
            List<IssueDetail> issueList = null;
            bool hasPreviousSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans = false;
            // What counts as previous security data depends on the category. Cyber-risk reports
            // need the previous security dataset. Consolidated reports also accept previous
            // OpenVAS, internal or Wi-Fi scans, mirroring the current-data test in
            // GenerateAssessmentDocument.
            if (IsCyberRiskManagementOrCyberRiskManagementSnapshot(consolidatedManagementPlanVariables))
            {
                hasPreviousSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans = ConsolidatedUtil.HasPreviousSecurityData(oldSecurityData);
            }
            else
            {
                hasPreviousSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans = ConsolidatedUtil.HasPreviousSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans(oldSecurityData, oldOpenVasBuilder, oldInternalScans, oldWifiscans);
            }
            if (hasPreviousSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans)
            {
                if (IsCyberRiskManagementOrCyberRiskManagementSnapshot(consolidatedManagementPlanVariables))
                {
                    // Within the cyber-risk branch the old list is built only from a previous
                    // security dataset. Otherwise it stays null and the current issues are built
                    // without a comparison list.
                    if (ConsolidatedUtil.HasPreviousSecurityData(oldSecurityData))
                    {
                        oldIssueList = SecurityIssueUtil.GetIssueDetails(oldSecurityData, reportParameterCollection, oldWifiscans, null, previousSurveys, oldIssueExceptionSurvey, oldOpenVasBuilder, oldInternalScans);
                    }
                    issueList = SecurityIssueUtil.GetIssueDetails(securityData, reportParameterCollection, wifiScans, oldIssueList, currentSurveys, issueExceptionSurvey, openVasBuilder, internalScans);
                }
                else
                {
                    oldIssueList = ConsolidatedUtil.GetSecurityIssueDetails(oldIssueExceptionSurvey, oldSecurityData, reportParameterCollection, oldOpenVasBuilder, oldInternalScans, oldWifiscans, previousSurveys, null);
                    issueList = ConsolidatedUtil.GetSecurityIssueDetails(issueExceptionSurvey, securityData, reportParameterCollection, openVasBuilder, internalScans, wifiScans, currentSurveys, oldIssueList);
                }
                // The comparison sentence uses the previous security dataset's RunDate.
                ManagementPlanOldScan(doc, issueList, oldIssueList, oldSecurityData.RunDate.ToString());
            }
            else
            {
                if (IsCyberRiskManagementOrCyberRiskManagementSnapshot(consolidatedManagementPlanVariables))
                {
                    issueList = SecurityIssueUtil.GetIssueDetails(securityData, reportParameterCollection, wifiScans, null, currentSurveys, issueExceptionSurvey, openVasBuilder, internalScans);
                }
                else
                {
                    issueList = ConsolidatedUtil.GetSecurityIssueDetails(issueExceptionSurvey, securityData, reportParameterCollection, openVasBuilder, internalScans, wifiScans, currentSurveys, null);
                }
                ManagementPlanScan(doc, issueList);
            }
        }

        /*EXCHANGE*/
        static void ExchangeManagmentPlan(WordDocument doc, ExchangeAssessment2 exchangeData, ExchangeAssessment2 oldExchangeData, Survey issueExceptionSurvey, Survey oldIssueExceptionSurvey, List<Survey> currentSurveys, List<Survey> previousSurveys, ConsolidatedManagementPlanVariables consolidatedManagementPlanVariables, Issue.ReportParameterCollection reportParameterCollection)
        {
            // Exchange follows the same previous-then-current pattern. Its runDate is passed
            // as-is, without ToString.
            OfficeWordAPIUtil.AddBookmark("emp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, (consolidatedManagementPlanVariables.sectionCount++) + " - " + IL8NHelper._getstring(category, "S5", "Exchange Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> oldIssueList = null;
            List<IssueDetail> issueList = null;
            if (ConsolidatedUtil.HasPreviousExchangeData(oldExchangeData))
            {
                oldIssueList = ConsolidatedUtil.GetExchangeIssueDetails(oldIssueExceptionSurvey, oldExchangeData, previousSurveys, null, reportParameterCollection);
                issueList = ConsolidatedUtil.GetExchangeIssueDetails(issueExceptionSurvey, exchangeData, currentSurveys, oldIssueList, reportParameterCollection);
                ManagementPlanOldScan(doc, issueList, oldIssueList, oldExchangeData.runDate);
            }
            else
            {
                issueList = ConsolidatedUtil.GetExchangeIssueDetails(issueExceptionSurvey, exchangeData, currentSurveys, null, reportParameterCollection);
                ManagementPlanScan(doc, issueList);
            }
        }

        /*HIPAA*/
        static void HIPAAManagmentPlan(WordDocument doc, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, Survey issueExceptionSurvey, Survey oldIssueExceptionSurvey, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<Survey> currentSurveys, List<Survey> previousSurveys, string[] savedServices, ConsolidatedManagementPlanVariables consolidatedManagementPlanVariables)
        {
            // HIPAA issues combine network, security, survey, Wi-Fi and OpenVAS inputs. Previous
            // data is detected from the previous network, security, survey and Wi-Fi inputs, and
            // the date shown is the previous network scan's runDate.
            OfficeWordAPIUtil.AddBookmark("hmp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, (consolidatedManagementPlanVariables.sectionCount++) + " - " + IL8NHelper._getstring(category, "S16", "HIPAA Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> oldIssueList = null;
            List<IssueDetail> issueList = null;
            if (ConsolidatedUtil.HasPreviousHIPAAData(previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousWiFiScans))
            {
                oldIssueList = ConsolidatedUtil.GetHIPPAIssueDetails(oldIssueExceptionSurvey, previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousWiFiScans, previousOpenVasBuilder, savedServices);
                issueList = ConsolidatedUtil.GetHIPPAIssueDetails(issueExceptionSurvey, currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans, currentOpenVasBuilder, savedServices);
                ManagementPlanOldScan(doc, issueList, oldIssueList, previousNetworkScanData.runDate.ToString());
            }
            else
            {
                issueList = ConsolidatedUtil.GetHIPPAIssueDetails(issueExceptionSurvey, currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans, currentOpenVasBuilder, savedServices);
                ManagementPlanScan(doc, issueList);
            }
        }

        /*PCI*/
        static void PCIManagmentPlan(WordDocument doc, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, Survey issueExceptionSurvey, Survey oldIssueExceptionSurvey, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<Survey> currentSurveys, List<Survey> previousSurveys, string[] savedServices, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, ConsolidatedManagementPlanVariables consolidatedManagementPlanVariables)
        {
            // Adds the bookmark for the "pmp" contents link and a numbered heading, advancing
            // sectionCount.
            OfficeWordAPIUtil.AddBookmark("pmp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, (consolidatedManagementPlanVariables.sectionCount++) + " - " + IL8NHelper._getstring(category, "S17", "PCI Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> oldIssueList = null;
            List<IssueDetail> issueList = null;

            // PCI issue building takes a list of scans rather than the builder itself. Each
            // non-null builder is cast to OpenVas7Builder and its scans are copied into a list. A
            // builder of another type throws InvalidCastException, which the outer try in
            // GenerateAssessmentDocument logs.
            var currentOpenVasScans = currentOpenVasBuilder != null ? ((OpenVas7Builder)currentOpenVasBuilder).GetScans().ToList() : null;
            var previousOpenVasScans = previousOpenVasBuilder != null ? ((OpenVas7Builder)previousOpenVasBuilder).GetScans().ToList() : null;
            // Previous PCI data is tested on the network, security, survey and Wi-Fi inputs. The
            // comparison date comes from previousNetworkScanData.
            if (ConsolidatedUtil.HasPreviousPCIData(previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousWiFiScans))
            {
                oldIssueList = ConsolidatedUtil.GetPCIIssueDetails(oldIssueExceptionSurvey, previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousWiFiScans, previousOpenVasScans, savedServices, oldInternalScans);
                issueList = ConsolidatedUtil.GetPCIIssueDetails(issueExceptionSurvey, currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans, currentOpenVasScans, savedServices, internalScans);
                ManagementPlanOldScan(doc, issueList, oldIssueList, previousNetworkScanData.runDate.ToString());
            }
            else
            {
                issueList = ConsolidatedUtil.GetPCIIssueDetails(issueExceptionSurvey, currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans, currentOpenVasScans, savedServices, internalScans);
                ManagementPlanScan(doc, issueList);
            }
        }

        /// <summary>
        /// Builds the Cyber Liability plan from network and security issue lists. Previous network
        /// and security lists are built first when that data exists, then passed as comparison
        /// input to the current lists. All four lists then feed CyberInsuranceIssueUtil.
        /// </summary>
        static void CLManagementPlan(WordDocument doc, List<Survey> currentSurveys, AssessmentData currentNetworkScanData, SecurityAssessment currentSecurityDataSet, OpenVasBuilder currentOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> currentWiFiScans, Survey issueExceptionSurvey, IReportStyle reportStyle, List<Survey> previousSurveys, AssessmentData previousNetworkScanData, SecurityAssessment previousSecurityDataSet, OpenVasBuilder previousOpenVasBuilder, List<WifiScan> previousWiFiScans, Survey previousIssueExceptionSurvey, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedManagementPlanVariables consolidatedManagementPlanVariables)
        {

            List<IssueDetail> oldIssueList = null;
            List<IssueDetail> issueList = null;

            List<IssueDetail> oldNetworkIssueList = null;
            if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData))
            {
                oldNetworkIssueList = ConsolidatedUtil.GetNetworkIssueDetails(previousIssueExceptionSurvey, previousNetworkScanData, previousSurveys, null, reportStyle, savedServices, reportParameterCollection);
            }

            List<IssueDetail> oldSecurityIssueList = null;
            if (ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet))
            {
                oldSecurityIssueList = ConsolidatedUtil.GetSecurityIssueDetails(previousIssueExceptionSurvey, previousSecurityDataSet, reportParameterCollection, previousOpenVasBuilder, oldInternalScans, previousWiFiScans, previousSurveys, null);
            }

            // The current network and security lists are built whether or not previous data
            // exists. They are passed in even when their previous counterparts are null.
            List<IssueDetail> networkIssueList = ConsolidatedUtil.GetNetworkIssueDetails(issueExceptionSurvey, currentNetworkScanData, currentSurveys, oldNetworkIssueList, reportStyle, savedServices, reportParameterCollection);

            List<IssueDetail> securityIssueList = ConsolidatedUtil.GetSecurityIssueDetails(issueExceptionSurvey, currentSecurityDataSet, reportParameterCollection, currentOpenVasBuilder, internalScans, currentWiFiScans, currentSurveys, oldSecurityIssueList);


            // The bookmark and heading come after the issue lists are computed, but they still
            // precede the tables in the document, because the issue building writes nothing to
            // doc.
            OfficeWordAPIUtil.AddBookmark("clmp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, (consolidatedManagementPlanVariables.sectionCount++) + " - " + IL8NHelper._getstring(category, "S18", "Cyber Liability Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // These scan lists are computed with the same OpenVas7Builder cast as in the PCI plan,
            // so a builder of another type throws InvalidCastException here, which the outer try
            // logs.
            var currentOpenVasScans = currentOpenVasBuilder != null ? ((OpenVas7Builder)currentOpenVasBuilder).GetScans().ToList() : null;
            var previousOpenVasScans = previousOpenVasBuilder != null ? ((OpenVas7Builder)previousOpenVasBuilder).GetScans().ToList() : null;
            // Previous CL data is detected from the previous surveys, network data and security
            // data. Inside this branch the previous network scan's runDate is used for the
            // comparison sentence.
            if (ConsolidatedUtil.HasPreviousCLData(previousSurveys, previousNetworkScanData, previousSecurityDataSet))
            {
                // The previous CL issues use the previous network and security lists and no
                // comparison list. The current CL issues then receive those previous CL issues for
                // comparison.
                oldIssueList = CyberInsuranceIssueUtil.GetIssueDetails(previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousIssueExceptionSurvey, previousOpenVasBuilder, oldNetworkIssueList, oldSecurityIssueList, null);
                issueList = CyberInsuranceIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, currentSurveys, issueExceptionSurvey, currentOpenVasBuilder, networkIssueList, securityIssueList, oldIssueList);
                ManagementPlanOldScan(doc, issueList, oldIssueList, previousNetworkScanData.runDate.ToString());
            }
            else
            {
                issueList = CyberInsuranceIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, currentSurveys, issueExceptionSurvey, currentOpenVasBuilder, networkIssueList, securityIssueList, null);
                ManagementPlanScan(doc, issueList);
            }
        }
    }
}
