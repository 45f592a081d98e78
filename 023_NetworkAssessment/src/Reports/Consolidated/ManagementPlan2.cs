/*
 * Builds a consolidated management-plan Word report from current and, optionally, previous
 * assessment data, and returns it as a byte array. GenerateAssessmentDocumentBytes picks the
 * report's category and title texts from the passed report name, then hands off to
 * GenerateAssessmentDocument. That method writes a cover page and a table of contents, then one
 * section per data source that has current data: cyber liability, network, BDR, security,
 * Exchange, HIPAA, PCI and Microsoft cloud. Each section builds issue lists from the current data,
 * and from previous data when it exists, and renders them as High, Medium and Low risk tables
 * through ManagementPlan2Scan or ManagementPlan2OldScan. The shared
 * ConsolidatedManagementPlan2Variables instance holds the data-presence flags and the running
 * section number, so the TOC and the section headings stay in step.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.Util;
using System.ServiceModel.Syndication;
using NetworkAssessment.SQLite.Data;
using System.Windows.Forms;
using System.IO;
using NetworkAssessment.Survey.Model;
using static NetworkAssessment.Reports.Consolidated.Util.ConsolidatedUtil;


namespace NetworkAssessment.Reports.Consolidated
{
    /// <summary>
    /// Stateless static generator: all state for one report lives in the
    /// ConsolidatedManagementPlan2Variables instance created per call and passed down to every
    /// section method.
    /// </summary>
    public class ManagementPlan2
    {
        /// <summary>
        /// Localization category used with IL8NHelper._getstring for most of the strings in this
        /// class, whatever the report variant.
        /// </summary>
        public const string category = "ConsolidatedManagementPlan";

        /// <summary>
        /// Report names a caller can pass as passedReportName; each maps to one of the category
        /// names below by exact string comparison.
        /// </summary>
        public const string CONSOLIDATED_MANAGEMENT_PLAN_REPORT_NAME = "Consolidated Management Plan";
        public const string CYBER_RISK_MANAGEMENT_PLAN_REPORT_NAME = "Cyber Risk Management Plan";
        public const string CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_REPORT_NAME = "Cyber Risk Management Plan Update";

        /// <summary>
        /// Category names stored in affectedTextCategory; every branch in this class that differs
        /// between the consolidated and cyber risk variants compares against these three values.
        /// </summary>
        public const string CONSOLIDATED_MANAGEMENT_PLAN_CATEGORY_NAME = "ConsolidatedManagementPlan";
        public const string CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME = "CyberRiskManagementPlan";
        public const string CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_CATEGORY_NAME = "CyberRiskManagementPlanSnapshot";

        /// <summary>
        /// Entry point: resolves the report variant and texts, renders into a MemoryStream and
        /// returns its contents. If rendering fails, the exception is logged inside
        /// GenerateAssessmentDocument and the array returned here holds only what was saved before
        /// the failure, which is empty if doc.Save was never reached.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, ExchangeAssessment2 currentExchangeDataSet, ExchangeAssessment2 previousExchangeDataSet, Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, string passedReportName = CONSOLIDATED_MANAGEMENT_PLAN_REPORT_NAME, bool forBrivolorSnapshotReport = false, CloudData currentMsCloudData = null, CloudData previousMsCloudData = null)
        {
            // For the snapshot report, every previous data set except previousMsCloudData is
            // cleared here, so the HasPrevious* checks further down fail and the sections render
            // current-only tables through ManagementPlan2Scan.
            if(forBrivolorSnapshotReport)
            {
                previousNetworkScanData = null;
                previousSecurityDataSet = null;
                previousExchangeDataSet = null;
                previousIssueExceptionWorksheet = null;
                previousWiFiScans = null;
                previousOpenVasBuilder = null;
                previousSurveys = null;
            }

            // The variables object carries the category, texts, presence flags and section counter
            // through the whole render, so it must be created before any section method runs.
            ConsolidatedManagementPlan2Variables consolidatedManagementPlan2Variables = new ConsolidatedManagementPlan2Variables();
            consolidatedManagementPlan2Variables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;
            // Equals is an ordinal, case-sensitive match. Any name other than the two cyber risk
            // names, including a misspelled one, falls through to the consolidated category.
            if (passedReportName.Equals(CYBER_RISK_MANAGEMENT_PLAN_REPORT_NAME)){
                consolidatedManagementPlan2Variables.affectedTextCategory = CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME;
            }
            else if (passedReportName.Equals(CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_REPORT_NAME))
            {
                consolidatedManagementPlan2Variables.affectedTextCategory = CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_CATEGORY_NAME;
            }
            else
            {
                consolidatedManagementPlan2Variables.affectedTextCategory = CONSOLIDATED_MANAGEMENT_PLAN_CATEGORY_NAME;
            }
            // DEFAULTS
            consolidatedManagementPlan2Variables.reportName = IL8NHelper._getstring(category, "S1", CONSOLIDATED_MANAGEMENT_PLAN_REPORT_NAME);
            consolidatedManagementPlan2Variables.reportAssessment = IL8NHelper._getstring(category, "S2", "Consolidated Assessment");
            consolidatedManagementPlan2Variables.moduleName = IL8NHelper._getstring(category, "S15", "CONSOLIDATED ASSESSMENT");

            //CYBER RISK ASSESSMENT OVERRIDES
            if (consolidatedManagementPlan2Variables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME))
            {
                // The report title comes from the matching category's S1 key. Example: "Cyber Risk
                // Management Plan Update" resolves to the snapshot category and reads S1 from
                // CyberRiskManagementPlanSnapshot.
                consolidatedManagementPlan2Variables.reportName = IL8NHelper._getstring(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME, "S1", CYBER_RISK_MANAGEMENT_PLAN_REPORT_NAME);
            }
            else if (consolidatedManagementPlan2Variables.affectedTextCategory.Equals(CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_CATEGORY_NAME))
            {
                consolidatedManagementPlan2Variables.reportName = IL8NHelper._getstring(CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_CATEGORY_NAME, "S1", CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_REPORT_NAME);
            }
            //DEFAULT TEXT FOR CYBER RISKS
            if (consolidatedManagementPlan2Variables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME) || consolidatedManagementPlan2Variables.affectedTextCategory.Equals(CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_CATEGORY_NAME))
            {
                // Both cyber risk variants share the assessment label and module name from the
                // CyberRiskManagementPlan category, so the snapshot report differs from the full
                // cyber risk report only in its title text.
                consolidatedManagementPlan2Variables.reportAssessment = IL8NHelper._getstring(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME, "S2", "Cyber Risk Assessment");
                consolidatedManagementPlan2Variables.moduleName = IL8NHelper._getstring(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME, "S15", "CYBER RISK ASSESSMENT");
            }

            // The stream receives the saved document and is read back with ToArray once rendering
            // returns.
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentExchangeDataSet, previousExchangeDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, internalScans, oldInternalScans, currentSurveys, previousSurveys, assessmentData, ms, reportStyle, savedServices, reportParameterCollection, consolidatedManagementPlan2Variables, currentMsCloudData, previousMsCloudData);

            return ms.ToArray();
        }

        /// <summary>
        /// True for either cyber risk category. The section methods use it to choose the direct
        /// *IssueUtil.GetIssueDetails calls over the consolidated Get*IssueDetails helpers.
        /// </summary>
        public static bool IsCyberRiskManagementOrCyberRiskManagementSnapshot(ConsolidatedManagementPlan2Variables consolidatedManagementPlan2Variables)
        {
            if(consolidatedManagementPlan2Variables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME) || consolidatedManagementPlan2Variables.affectedTextCategory.Equals(CYBER_RISK_PROFILE_MANAGEMENT_PLAN_SNAPSHOT_CATEGORY_NAME))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Renders the whole document into ms. currentNetworkScanData is dereferenced before the
        /// try block, so it must be non-null; a null there throws to the caller instead of being
        /// logged. Any later exception is logged and the document is not saved.
        /// </summary>
        private static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle diss, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, ExchangeAssessment2 currentExchangeDataSet, ExchangeAssessment2 previousExchangeDataSet, Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, MemoryStream ms, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedManagementPlan2Variables consolidatedManagementPlan2Variables, CloudData currentMsCloudData, CloudData previousMsCloudData)
        {
            // The run date is set on both the passed style and the network data's own style,
            // because the network data's style becomes the one used for layout below.
            reportStyle.SetRunDateAd(currentNetworkScanData,false);
            currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData, false);
            // From here on, page setup, headers and the cover use _reportStyle, the style attached
            // to the current network data, not the reportStyle argument.
            consolidatedManagementPlan2Variables._reportStyle = currentNetworkScanData.reportStyle;

            try
            {

                // Forces portrait layout and a header padding of 80 before the page size is read
                // from the style and the headers are generated.
                consolidatedManagementPlan2Variables._reportStyle.IsLandscape = false;
                consolidatedManagementPlan2Variables._reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // Section, margins and page size are attached to the body before styles, headers
                // and content are added, so all content inherits the portrait setup.
                WordDocument doc = new WordDocument();

                var section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = OfficeWordAPIUtil.Margins;
                section.PageSize = consolidatedManagementPlan2Variables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                // Configure headers and styles.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                // Headers and footers show reportName and moduleName as they were resolved in
                // GenerateAssessmentDocumentBytes.
                consolidatedManagementPlan2Variables._reportStyle.SetHeadersAndFootersReportModernization(doc, consolidatedManagementPlan2Variables.reportName, consolidatedManagementPlan2Variables.moduleName, reportStyle, theme);

                // The cover table reads ReportName, so this two-line title, assessment label then
                // report name, must be set before AddCoverTable.
                consolidatedManagementPlan2Variables._reportStyle.ReportName = new List<string> { consolidatedManagementPlan2Variables.reportAssessment, consolidatedManagementPlan2Variables.reportName };
                consolidatedManagementPlan2Variables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Every presence flag is computed before TableOfContent runs, because the TOC and
                // the section rendering below must use the same flags to list the same sections in
                // the same order.
                consolidatedManagementPlan2Variables.hasNetworkData = HasCurrentNetworkScanData(currentNetworkScanData);
                if (consolidatedManagementPlan2Variables.affectedTextCategory.Equals(CONSOLIDATED_MANAGEMENT_PLAN_CATEGORY_NAME))
                {
                    // The consolidated report counts OpenVAS, internal scans and WiFi scans as
                    // security data. Both cyber risk categories count only the security data set
                    // itself.
                    consolidatedManagementPlan2Variables.hasSecurityData = HasCurrentSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans(currentSecurityDataSet, currentOpenVasBuilder, internalScans, currentWiFiScans);
                }
                else
                {
                    //Security Details OpenVas builder and so on should not be taken in to consideration since this is for CRI
                    consolidatedManagementPlan2Variables.hasSecurityData = HasCurrentSecurityData(currentSecurityDataSet);
                }
                consolidatedManagementPlan2Variables.hasExchangeData = HasCurrentExchangeData(currentExchangeDataSet);
                consolidatedManagementPlan2Variables.hasHIPAAData = HasCurrentHIPAAData(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans);
                consolidatedManagementPlan2Variables.hasPCIData = HasCurrentPCIData(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans);
                consolidatedManagementPlan2Variables.hasMsCloudData = HasCurrentMsCloudData(currentMsCloudData);
                // hasCLData is computed only for the full cyber risk category. The snapshot and
                // consolidated variants keep whatever value the variables object starts with, but
                // every use of the flag is also guarded by this category check.
                if (consolidatedManagementPlan2Variables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME))
                {
                    consolidatedManagementPlan2Variables.hasCLData = HasCurrentCLData(currentSurveys, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder);
                }

                // The TOC is written before any section, so its entries and numbering must follow
                // the same order and conditions as the section blocks below.
                TableOfContent(doc, consolidatedManagementPlan2Variables.hasNetworkData, consolidatedManagementPlan2Variables.hasSecurityData, consolidatedManagementPlan2Variables.hasExchangeData, consolidatedManagementPlan2Variables, currentSurveys);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // The cyber liability section needs all three conditions: the full cyber risk
                // category, current CL data, and not the snapshot report. Only this section adds
                // its page break after itself rather than before.
                if (consolidatedManagementPlan2Variables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME))
                {
                    if (consolidatedManagementPlan2Variables.hasCLData)
                    {
                        //We do not require CL to appear on the report under the snapshot report
                        if (!consolidatedManagementPlan2Variables.isForSnapshotBrivolorReport)
                        {
                            CLManagementPlan2(doc, currentSurveys, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder, internalScans, oldInternalScans, currentWiFiScans, currentIssueExceptionWorksheet, reportStyle, previousSurveys, previousNetworkScanData, previousSecurityDataSet, previousOpenVasBuilder, previousWiFiScans, previousIssueExceptionWorksheet, savedServices, reportParameterCollection, consolidatedManagementPlan2Variables);

                            OfficeWordAPIUtil.AddPageBreak(doc);
                        }
                    }
                }

                // The network section follows the TOC page break directly. BDR is nested here, so
                // it appears only when network data exists and the current surveys contain BDR
                // issue surveys, matching the TOC logic.
                if (consolidatedManagementPlan2Variables.hasNetworkData)
                {
                    NetworkManagmentPlan(doc, currentNetworkScanData, previousNetworkScanData, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentSurveys, previousSurveys, reportStyle, savedServices, reportParameterCollection, consolidatedManagementPlan2Variables);
                    if (ListHasBdrIssueSurveys(currentSurveys))
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        BdrManagmentPlan(doc, currentNetworkScanData, previousNetworkScanData, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentSurveys, previousSurveys, reportStyle, savedServices, reportParameterCollection, consolidatedManagementPlan2Variables);
                    }
                }

                // Each later section adds its own page break before its heading, so no trailing
                // blank page is left when later sections are skipped.
                if (consolidatedManagementPlan2Variables.hasSecurityData)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    SecurityManagmentPlan(doc, currentSecurityDataSet, reportParameterCollection, currentWiFiScans, currentOpenVasBuilder, internalScans, oldInternalScans, previousSecurityDataSet, previousWiFiScans, previousOpenVasBuilder, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentSurveys, previousSurveys, consolidatedManagementPlan2Variables);
                }

                if (consolidatedManagementPlan2Variables.hasExchangeData)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    ExchangeManagmentPlan(doc, currentExchangeDataSet, previousExchangeDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentSurveys, previousSurveys, consolidatedManagementPlan2Variables, reportParameterCollection);
                }

                if (consolidatedManagementPlan2Variables.hasHIPAAData)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    HIPAAManagmentPlan(doc, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, currentSurveys, previousSurveys, savedServices, consolidatedManagementPlan2Variables);
                }

                if (consolidatedManagementPlan2Variables.hasPCIData)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    PCIManagmentPlan(doc, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, currentSurveys, previousSurveys, savedServices, internalScans, oldInternalScans, consolidatedManagementPlan2Variables);
                }

                if(consolidatedManagementPlan2Variables.hasMsCloudData)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    // The postfix increment passes the current section number to the cloud section
                    // and then advances the counter, like the heading numbering in the other
                    // section methods.
                    MicrosoftCloudAssessmentReports.ManagementPlan2.MSCloudManagmentPlan(reportParameterCollection, doc, currentMsCloudData, currentSurveys, previousMsCloudData, previousSurveys, true, consolidatedManagementPlan2Variables.sectionCount++);
                }

                // The end-of-document table fix runs after the last section is added and before
                // saving, so it sees the final body.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                // Saving into ms is the last step inside the try. An exception in any earlier step
                // skips the save, leaving ms empty for the caller.
                doc.Save(ms);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so callers get no signal of failure
                // other than the returned bytes.
                ReportLogger.Log("Error generating document: " + ex);
            }
        }

        /// <summary>
        /// Writes the TOC heading and one bookmark hyperlink per section that
        /// GenerateAssessmentDocument will render. The bookmark names here (clmp, nmp, bdrmp, smp,
        /// emp, hmp, pmp, msmp) must match the names the section methods pass to AddBookmark.
        /// </summary>
        public static void TableOfContent(WordDocument doc, bool hasNetworkData, bool hasSecurityData, bool hasExchangeData, ConsolidatedManagementPlan2Variables consolidatedManagementPlan2Variables, List<Survey.Model.Survey> currentSurveys)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S13", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // TOC numbering starts at 1 and advances only for entries actually written. Example:
            // with network and Exchange data only, Network is entry 1 and Exchange is entry 2.
            int toc = 1;

            // The two branches list the same entries under the same conditions. The modernized
            // branch passes the number as an int, while the legacy one builds a "n - " prefix
            // string.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {

                // Same three-part condition as the cyber liability section in
                // GenerateAssessmentDocument, so the entry appears exactly when that section is
                // rendered.
                if (consolidatedManagementPlan2Variables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME))
                {
                    if (consolidatedManagementPlan2Variables.hasCLData)
                    {
                        //If the report is for the snapshot report we do not want to show this
                        if (!consolidatedManagementPlan2Variables.isForSnapshotBrivolorReport)
                        {
                            ReportModernUtil.AddHyperlinkToBookmarkReportModernization("clmp", IL8NHelper._getstring(category, "S18", "Cyber Liability Management Plan"), toc, doc);
                            toc++;
                        }
                    }
                }

                // The BDR entry sits under the network check to mirror the nesting in
                // GenerateAssessmentDocument.
                if (hasNetworkData)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("nmp", IL8NHelper._getstring(category, "S3", "Network Management Plan"), toc, doc);
                    toc++;
                    if (ListHasBdrIssueSurveys(currentSurveys))
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("bdrmp", IL8NHelper._getstring(category, "S20", "BDR Management Plan"), toc, doc);
                        toc++;
                    }
                }
                if (hasSecurityData)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("smp", IL8NHelper._getstring(category, "S4", "Security Management Plan"), toc, doc);
                    toc++;
                }
                if (hasExchangeData)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("emp", IL8NHelper._getstring(category, "S5", "Exchange Management Plan"), toc, doc);
                    toc++;
                }
                if (consolidatedManagementPlan2Variables.hasHIPAAData)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("hmp", IL8NHelper._getstring(category, "S16", "HIPAA Management Plan"), toc, doc);
                    toc++;
                }
                if (consolidatedManagementPlan2Variables.hasPCIData)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("pmp", IL8NHelper._getstring(category, "S17", "PCI Management Plan"), toc, doc);
                    toc++;
                }
                if (consolidatedManagementPlan2Variables.hasMsCloudData)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("msmp", IL8NHelper._getstring(category, "S19", "Microsoft Cloud Management Plan"), toc, doc);
                    toc++;
                }
            }
            else
            {
                // Legacy TOC path: the entries mirror the modernized branch above, and the number
                // is turned into a string prefix such as "2 - ".
                if (consolidatedManagementPlan2Variables.affectedTextCategory.Equals(CYBER_RISK_MANAGEMENT_PLAN_CATEGORY_NAME))
                {
                    if (consolidatedManagementPlan2Variables.hasCLData)
                    {
                        //If the report is for the snapshot report we do not want to show this
                        if (!consolidatedManagementPlan2Variables.isForSnapshotBrivolorReport)
                        {
                            // toc + " - " is string concatenation, so toc = 1 gives the prefix "1
                            // - ".
                            OfficeWordAPIUtil.AddHyperlinkToBookmark("clmp", IL8NHelper._getstring(category, "S18", "Cyber Liability Management Plan"), toc + " - ", doc);
                            toc++;
                        }
                    }
                }

                if (hasNetworkData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("nmp", IL8NHelper._getstring(category, "S3", "Network Management Plan"), toc + " - ", doc);
                    toc++;
                    if (ListHasBdrIssueSurveys(currentSurveys))
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("bdrmp", IL8NHelper._getstring(category, "S20", "BDR Management Plan"), toc + " - ", doc);
                        toc++;
                    }
                }
                if (hasSecurityData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("smp", IL8NHelper._getstring(category, "S4", "Security Management Plan"), toc + " - ", doc);
                    toc++;
                }
                if (hasExchangeData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("emp", IL8NHelper._getstring(category, "S5", "Exchange Management Plan"), toc + " - ", doc);
                    toc++;
                }
                if (consolidatedManagementPlan2Variables.hasHIPAAData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("hmp", IL8NHelper._getstring(category, "S16", "HIPAA Management Plan"), toc + " - ", doc);
                    toc++;
                }
                if (consolidatedManagementPlan2Variables.hasPCIData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("pmp", IL8NHelper._getstring(category, "S17", "PCI Management Plan"), toc + " - ", doc);
                    toc++;
                }
                if (consolidatedManagementPlan2Variables.hasMsCloudData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("msmp", IL8NHelper._getstring(category, "S19", "Microsoft Cloud Management Plan"), toc + " - ", doc);
                    toc++;
                }
            }
        }

        /// <summary>
        /// Renders the intro paragraph and risk tables for a section that has no previous data to
        /// compare against. A null issueList is treated as empty and results in the "No issues
        /// detected" text.
        /// </summary>
        public static void ManagementPlan2Scan(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score.  To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Left, false, false, false);

            List<IssueDetail> redIssueList = new List<IssueDetail>();
            List<IssueDetail> yellowIssueList = new List<IssueDetail>();
            List<IssueDetail> greenIssueList = new List<IssueDetail>();

            // Issues are bucketed by score: above 70 is High, 51 to 70 is Medium, and 50 or less
            // is Low. Example: 71 goes to High, 70 to Medium, 50 to Low. Any issue with a
            // non-empty MitigationReason is left out of every bucket.
            if (issueList != null)
            {
                foreach (IssueDetail issueDetail in issueList)
                {
                    if (issueDetail.Score > 70)
                    {
                        if (String.IsNullOrEmpty(issueDetail.MitigationReason))
                        {
                            redIssueList.Add(issueDetail);
                        }
                    }
                    else if (issueDetail.Score > 50)
                    {
                        if(String.IsNullOrEmpty(issueDetail.MitigationReason))
                        {
                            yellowIssueList.Add(issueDetail);
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(issueDetail.MitigationReason))
                        {
                            greenIssueList.Add(issueDetail);
                        }
                    }
                }
            }

            // Each non-empty bucket gets a header table followed by its issue table, in the fixed
            // order High, Medium, Low. Empty buckets produce nothing.
            if (redIssueList.Count > 0)
            {
                Table redRiskTable = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(redRiskTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlan2Table(doc, redIssueList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (yellowIssueList.Count > 0)
            {
                Table yellowRiskTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(yellowRiskTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlan2Table(doc, yellowIssueList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (greenIssueList.Count > 0)
            {
                Table greenRiskTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(greenRiskTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlan2Table(doc, greenIssueList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            // The "No issues detected" line is read from the "Asset Detail" category and also
            // appears when every issue was excluded for having a mitigation reason.
            if (redIssueList.Count + yellowIssueList.Count  + greenIssueList.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Same rendering as ManagementPlan2Scan, plus a comparison note when an old list exists.
        /// oldIssueList is only checked for null here; the rows rendered all come from issueList.
        /// </summary>
        public static void ManagementPlan2OldScan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, String oldAdRunDate)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score.  To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The note names the previous run date, passed in already formatted by the caller,
            // between two localized text runs, all in one paragraph.
            if (oldIssueList != null)
            {
                Run runPart1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S7", "This Management Plan report reflects changes to the assessment done on "), false, false, false);
                Run runPart2 = OfficeWordAPIUtil.CreateRun(oldAdRunDate + ".", false, false, true);
                Run runPart3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S8", " Items that have been fixed or remediated are crossed out."), false, false, false);
                Paragraph platypusDescription = new Paragraph();
                platypusDescription.Add(runPart1);
                platypusDescription.Add(runPart2);
                platypusDescription.Add(runPart3);
                doc.Body.Add(platypusDescription);
            }

            // Bucketing and table output match ManagementPlan2Scan: High above 70, Medium above
            // 50, Low otherwise, and mitigated issues are excluded.
            List<IssueDetail> redIssueList = new List<IssueDetail>();
            List<IssueDetail> yellowIssueList = new List<IssueDetail>();
            List<IssueDetail> greenIssueList = new List<IssueDetail>();

            if (issueList != null)
            {
                foreach (IssueDetail issueDetail in issueList)
                {
                    if (issueDetail.Score > 70)
                    {
                        if (String.IsNullOrEmpty(issueDetail.MitigationReason))
                        {
                            redIssueList.Add(issueDetail);
                        }
                    }
                    else if (issueDetail.Score > 50)
                    {
                        if (String.IsNullOrEmpty(issueDetail.MitigationReason))
                        {
                            yellowIssueList.Add(issueDetail);
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(issueDetail.MitigationReason))
                        {
                            greenIssueList.Add(issueDetail);
                        }
                    }
                }
            }

            if (redIssueList.Count > 0)
            {
                Table redRiskTable = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(redRiskTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlan2Table(doc, redIssueList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (yellowIssueList.Count > 0)
            {
                Table yellowRiskTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(yellowRiskTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlan2Table(doc, yellowIssueList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (greenIssueList.Count > 0)
            {
                Table greenRiskTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(greenRiskTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlan2Table(doc, greenIssueList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (redIssueList.Count + yellowIssueList.Count + greenIssueList.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Builds one four-column table (risk score, recommendation, severity, probability) for one
        /// risk bucket and appends it to the body. The sort and reverse below reorder the caller's
        /// list in place.
        /// </summary>
        private static void ManagementPlan2Table(WordDocument doc, List<IssueDetail> issueList)
        {
            // Reverse flips the comparer's ordering, so rows come out in the opposite order to the
            // one IssueDetailComparer defines.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();

            // Column widths add up to 100, with the recommendation column taking half of the
            // table.
            int[] width = { 17, 50, 15, 18 };
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] paragraphHeaders = new Paragraph[4] 
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Risk Score"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Recommendation"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Severity"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Probability"), HorizontalAlignmentType.Center, true, false, false),
            };
            // The header row is created before the loop, so a bucket always has a header even
            // though callers only pass non-empty lists.
            ReportModernUtil.CreateHeaderRowReportModernization(paragraphHeaders, width, "Center", table, true);

            foreach (IssueDetail issueDetail in issueList)
            {
                Paragraph[] tableParagraphs = new Paragraph[4];
                tableParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                // Score is drawn as a bold run and enlarged by 8 points over the default font size
                // below.
                Run tempRun = OfficeWordAPIUtil.CreateRun(issueDetail.Score.ToString() ?? "", true, false, false);

                // Rows are written only for unmitigated issues. The lists from ManagementPlan2Scan
                // and ManagementPlan2OldScan are already filtered, so every row passes this check
                // when reached from them.
                if (String.IsNullOrEmpty(issueDetail.MitigationReason))
                {
                    tempRun = OfficeWordAPIUtil.ChangeRunFont(tempRun, OfficeWordAPIUtil.DefaultFontSize + 8, true);
                    tableParagraphs[0].Add(tempRun);
                    tableParagraphs[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                    // A non-empty Cfr value is placed before the recommendation as its own run,
                    // followed by a line break.
                    if (!String.IsNullOrEmpty(issueDetail.Cfr))
                    {
                        Run tempRun2 = OfficeWordAPIUtil.CreateRun(issueDetail.Cfr, true, false, false);
                        Run tempRun3 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                        tempRun3.Add(new Break());
                        tableParagraphs[1].Add(tempRun2);
                        tableParagraphs[1].Add(tempRun3);
                    }
                    // Prebuilt RecommendationRuns take precedence; the plain Recommendation string
                    // is used only when there are no runs.
                    if (issueDetail.RecommendationRuns != null && issueDetail.RecommendationRuns.Count > 0)
                    {
                        foreach (Run template in issueDetail.RecommendationRuns)
                        {
                            tableParagraphs[1].Add(template);
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(issueDetail.Recommendation))
                        {
                            tableParagraphs[1].Add(OfficeWordAPIUtil.CreateRun(issueDetail.Recommendation, false, false, false));
                        }
                    }

                    // lineBreak (two breaks) separates the recommendation from additional
                    // information; dorsaroLineBreak (one break) ends each rendered item or the
                    // cell.
                    Run lineBreak = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    lineBreak.Add(new Break());
                    lineBreak.Add(new Break());

                    Run dorsaroLineBreak = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    dorsaroLineBreak.Add(new Break());

                    // Take additional information and set each indented on a newline
                    int j = 0;
                    if (issueDetail.AdditionalInformationRuns != null && issueDetail.AdditionalInformationRuns.Count > 0)
                    {
                        tableParagraphs[1].Add(lineBreak);
                        foreach (Run dtIssueCheckTemplate in issueDetail.AdditionalInformationRuns)
                        {
                            Run repairedTemplate = OfficeWordAPIUtil.ChangeRunFont(dtIssueCheckTemplate);
                            Run indent = OfficeWordAPIUtil.CreateRun("     ", false, false, false);
                            Run spacer = OfficeWordAPIUtil.CreateRun("  ", false, false, false);
                            // j cycles 0, 1, 2, so only runs at indexes 1, 4, 7 and so on are
                            // rendered; indexes 0 and 2 of each group of three are skipped.
                            // Example: with runs a, b, c, d, e, only b and e appear. Each rendered
                            // run gets an indent, a box, two spaces and a line break.
                            if (j == 1)
                            {
                                // A run without strikethrough gets a checked box; a struck-through
                                // run gets an empty box. Both end with j at 2, one through the
                                // increment and continue here and the other through the increment
                                // after the if.
                                if (dtIssueCheckTemplate.SingleStrikethrough == ExtendedBoolean.None)
                                {
                                    Run checkboxRun = OfficeWordAPIUtil.BoxWithCheckParagraph();

                                    tableParagraphs[1].Add(indent);
                                    tableParagraphs[1].Add(checkboxRun);
                                    tableParagraphs[1].Add(spacer);
                                    tableParagraphs[1].Add(repairedTemplate);
                                    tableParagraphs[1].Add(dorsaroLineBreak);
                                    j++;
                                    continue;
                                }
                                else
                                {
                                    Run boxRun = OfficeWordAPIUtil.BoxParagraph();

                                    tableParagraphs[1].Add(indent);
                                    tableParagraphs[1].Add(boxRun);
                                    tableParagraphs[1].Add(spacer);
                                    tableParagraphs[1].Add(repairedTemplate);
                                    tableParagraphs[1].Add(dorsaroLineBreak);
                                }
                            }
                            else if (j == 2)
                            {
                                // Resetting j here skips the third run of each group and starts
                                // the next group at 0.
                                j = 0;
                                continue;
                            }
                            j++;
                        }
                    }
                    else
                    {
                        // Used only when there are no AdditionalInformationRuns. When
                        // AdditionalInformation is empty, the cell just ends with a single line
                        // break.
                        if (!String.IsNullOrEmpty(issueDetail.AdditionalInformation))
                        {
                            tableParagraphs[1].Add(lineBreak);
                            tableParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(issueDetail.AdditionalInformation, HorizontalAlignmentType.Left, false, false, false);
                        }
                        else { tableParagraphs[1].Add(dorsaroLineBreak); };
                    }

                    // Severity and Probability are drawn as High, Medium or Low logos using the
                    // same thresholds as the risk buckets.
                    tableParagraphs[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    tableParagraphs[2].Add(GetDescription(issueDetail.Severity));
                    tableParagraphs[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    tableParagraphs[3].Add(GetDescription(issueDetail.Probability));

                    ReportModernUtil.CreateRowReportModernization(tableParagraphs, width, table, "", 1);
                }
            }
            doc.Body.Add(table);
        }

        /// <summary>
        /// Maps a value to a logo run: above 70 is High, 51 to 70 is Medium, and anything else,
        /// including zero or negative values, is Low.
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

        /// <summary>
        /// Writes the bookmarked, numbered network section. The cyber risk variants get issue
        /// details directly from NetworkIssueUtil; the consolidated variant uses the
        /// GetNetworkIssueDetails helper.
        /// </summary>
        private static void NetworkManagmentPlan(WordDocument doc, AssessmentData networkData, AssessmentData oldnetworkData, Survey.Model.Survey issueExceptionSurvey, Survey.Model.Survey oldIssueExceptionSurvey, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedManagementPlan2Variables consolidatedManagementPlan2Variables)
        {
            // The bookmark name must match the "nmp" link written by TableOfContent.
            // sectionCount++ puts the current number in the heading and then advances the counter
            // for the next section.
            OfficeWordAPIUtil.AddBookmark("nmp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, string.Format("{0} - ", consolidatedManagementPlan2Variables.sectionCount++) + IL8NHelper._getstring(category, "S3", "Network Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> issueList = null;
            List<IssueDetail> oldIssueList = null;

            // With previous scan data, the old issue list is built first and passed into the
            // current call, so the current details are built against the old run before
            // ManagementPlan2OldScan renders them.
            if (HasPreviousNetworkScanData(oldnetworkData))
            {
                if (IsCyberRiskManagementOrCyberRiskManagementSnapshot(consolidatedManagementPlan2Variables))
                {
                    if (HasPreviousNetworkScanData(oldnetworkData))
                    {
                        oldIssueList = NetworkIssueUtil.GetIssueDetails(oldnetworkData, null, null, previousSurveys, oldIssueExceptionSurvey, null, savedServices, reportParameterCollection, false);
                    }
                    issueList = NetworkIssueUtil.GetIssueDetails(networkData, null, oldIssueList, currentSurveys, issueExceptionSurvey, null, savedServices, reportParameterCollection, false);
                }
                else
                {                    
                    // Previous details get null as their own old list; only the current call is
                    // given a comparison list.
                    oldIssueList = GetNetworkIssueDetails(oldIssueExceptionSurvey, oldnetworkData, previousSurveys, null, reportStyle, savedServices, reportParameterCollection);
                    issueList = GetNetworkIssueDetails(issueExceptionSurvey, networkData, currentSurveys, oldIssueList, reportStyle, savedServices, reportParameterCollection);

                }
                // The previous network run date appears in the comparison note.
                ManagementPlan2OldScan(doc, issueList, oldIssueList, oldnetworkData.runDate.ToString());
            }
            else
            {
                // Without previous data, the current list is built with no comparison list and
                // rendered without the comparison note.
                if (IsCyberRiskManagementOrCyberRiskManagementSnapshot(consolidatedManagementPlan2Variables))
                {                    
                    issueList = NetworkIssueUtil.GetIssueDetails(networkData, null, null, currentSurveys, issueExceptionSurvey, null, savedServices, reportParameterCollection, false);
                }
                else
                {                
                    issueList = GetNetworkIssueDetails(issueExceptionSurvey, networkData, currentSurveys, null, reportStyle, savedServices, reportParameterCollection);
                }
                ManagementPlan2Scan(doc, issueList);
            }
        }

        /// <summary>
        /// BDR section, called only when network data exists and BDR issue surveys are present. It
        /// uses the previous network scan data to decide whether to render the comparison.
        /// </summary>
        public static void BdrManagmentPlan(WordDocument doc, AssessmentData networkData, AssessmentData oldnetworkData, Survey.Model.Survey issueExceptionSurvey, Survey.Model.Survey oldIssueExceptionSurvey, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedManagementPlan2Variables consolidatedManagementPlan2Variables)
        {
            OfficeWordAPIUtil.AddBookmark("bdrmp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, string.Format("{0} - ", consolidatedManagementPlan2Variables.sectionCount++) + IL8NHelper._getstring(category, "S20", "BDR Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> issueList = null;
            List<IssueDetail> oldIssueList = null;

            // The old BDR list comes from the previous network data and surveys and feeds into the
            // current list. In the else branch, oldIssueList is still null when it is passed.
            if (HasPreviousNetworkScanData(oldnetworkData))
            {
                oldIssueList = GetBdrIssueDetails(oldnetworkData, previousSurveys, null, reportParameterCollection);
                issueList = GetBdrIssueDetails(networkData, currentSurveys, oldIssueList, reportParameterCollection);
                ManagementPlan2OldScan(doc, issueList, oldIssueList, oldnetworkData.runDate.ToString());
            }
            else
            {
                issueList = GetBdrIssueDetails(networkData, currentSurveys, oldIssueList, reportParameterCollection);
                ManagementPlan2Scan(doc, issueList);
            }
        }

        /// <summary>
        /// Security section. The cyber risk variants look only at the security data set when
        /// deciding whether previous data exists, while the consolidated variant also counts
        /// OpenVAS, internal scans and WiFi scans.
        /// </summary>
        private static void SecurityManagmentPlan(WordDocument doc, SecurityAssessment securityData, Issue.ReportParameterCollection reportParameterCollection, List<WifiScan> wifiScans, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, SecurityAssessment oldSecurityData, List<WifiScan> oldWifiscans, OpenVasBuilder oldOpenVasBuilder, Survey.Model.Survey issueExceptionSurvey, Survey.Model.Survey oldIssueExceptionSurvey, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, ConsolidatedManagementPlan2Variables consolidatedManagementPlan2Variables)
        {
            OfficeWordAPIUtil.AddBookmark("smp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, string.Format("{0} - ", consolidatedManagementPlan2Variables.sectionCount++) + IL8NHelper._getstring(category, "S4", "Security Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> issueList = null;
            List<IssueDetail> oldIssueList = null;

            // The presence test for previous data follows the same category rule as
            // hasSecurityData in GenerateAssessmentDocument.
            bool hasPreviousSecurityData = false;
            if (IsCyberRiskManagementOrCyberRiskManagementSnapshot(consolidatedManagementPlan2Variables))
            {
                hasPreviousSecurityData = HasPreviousSecurityData(oldSecurityData);
            }
            else
            {
                hasPreviousSecurityData = HasPreviousSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans(oldSecurityData, oldOpenVasBuilder,oldInternalScans,oldWifiscans);
            }

            // In the comparison branch, the old list feeds the current call, just as in the
            // network section, and the note uses oldSecurityData.RunDate.
            if (hasPreviousSecurityData)
            {
                if (IsCyberRiskManagementOrCyberRiskManagementSnapshot(consolidatedManagementPlan2Variables))
                {
                    if (HasPreviousSecurityData(oldSecurityData)) 
                    {
                        oldIssueList = SecurityIssueUtil.GetIssueDetails(oldSecurityData, reportParameterCollection, oldWifiscans, null, previousSurveys, oldIssueExceptionSurvey, oldOpenVasBuilder, oldInternalScans, false, null, null);
                    }
                    issueList = SecurityIssueUtil.GetIssueDetails(securityData, reportParameterCollection, wifiScans, oldIssueList, currentSurveys, issueExceptionSurvey, openVasBuilder, internalScans, false, null, null);
                }
                else
                {     
                    oldIssueList = GetSecurityIssueDetails(oldIssueExceptionSurvey, oldSecurityData, reportParameterCollection, oldOpenVasBuilder, oldInternalScans, oldWifiscans, previousSurveys, null);
                    issueList = GetSecurityIssueDetails(issueExceptionSurvey, securityData, reportParameterCollection, openVasBuilder, internalScans, wifiScans, currentSurveys, oldIssueList);              
                }
                ManagementPlan2OldScan(doc, issueList, oldIssueList, oldSecurityData.RunDate.ToString());
            }
            else
            {
                if (IsCyberRiskManagementOrCyberRiskManagementSnapshot(consolidatedManagementPlan2Variables))
                {                
                    issueList = SecurityIssueUtil.GetIssueDetails(securityData, reportParameterCollection, wifiScans, null, currentSurveys, issueExceptionSurvey, openVasBuilder, internalScans, false, null, null);
                }
                else
                {
                    issueList = GetSecurityIssueDetails(issueExceptionSurvey, securityData, reportParameterCollection, openVasBuilder, internalScans, wifiScans, currentSurveys, null);
                }
                ManagementPlan2Scan(doc, issueList);
            }
        }

        /// <summary>
        /// Exchange section. The same comparison pattern applies; the previous run date is passed
        /// straight through without ToString.
        /// </summary>
        private static void ExchangeManagmentPlan(WordDocument doc, ExchangeAssessment2 exchangeData, ExchangeAssessment2 oldExchangeData, Survey.Model.Survey issueExceptionSurvey, Survey.Model.Survey oldIssueExceptionSurvey, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, ConsolidatedManagementPlan2Variables consolidatedManagementPlan2Variables, Issue.ReportParameterCollection reportParameterCollection)
        {
            OfficeWordAPIUtil.AddBookmark("emp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, string.Format("{0} - ", consolidatedManagementPlan2Variables.sectionCount++) + IL8NHelper._getstring(category, "S5", "Exchange Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> issueList = null;
            List<IssueDetail> oldIssueList = null;

            // With previous Exchange data, the old list is built first with no comparison list of
            // its own and then passed into the current call.
            if (HasPreviousExchangeData(oldExchangeData))
            {
                oldIssueList = GetExchangeIssueDetails(oldIssueExceptionSurvey, oldExchangeData, previousSurveys, null, reportParameterCollection);
                issueList = GetExchangeIssueDetails(issueExceptionSurvey, exchangeData, currentSurveys, oldIssueList, reportParameterCollection);
                ManagementPlan2OldScan(doc, issueList, oldIssueList, oldExchangeData.runDate);
            }
            else
            {
                issueList = GetExchangeIssueDetails(issueExceptionSurvey, exchangeData, currentSurveys, oldIssueList, reportParameterCollection);
                ManagementPlan2Scan(doc, issueList);
            }
        }

        /// <summary>
        /// HIPAA section, built from network, security, survey, WiFi and OpenVAS data. The previous
        /// lists are built independently, since the current call takes no old issue list.
        /// </summary>
        private static void HIPAAManagmentPlan(WordDocument doc, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, Survey.Model.Survey issueExceptionSurvey, Survey.Model.Survey oldIssueExceptionSurvey, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, string[] savedServices, ConsolidatedManagementPlan2Variables consolidatedManagementPlan2Variables)
        {
            OfficeWordAPIUtil.AddBookmark("hmp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, string.Format("{0} - ", consolidatedManagementPlan2Variables.sectionCount++) + IL8NHelper._getstring(category, "S16", "HIPAA Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> issueList = null;
            List<IssueDetail> oldIssueList = null;

            // Whether previous HIPAA data exists is decided from the previous network, security,
            // survey and WiFi inputs. The note's date comes from the previous network scan.
            if (HasPreviousHIPAAData(previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousWiFiScans))
            {
                oldIssueList = GetHIPPAIssueDetails(oldIssueExceptionSurvey, previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousWiFiScans, previousOpenVasBuilder, savedServices);
                issueList = GetHIPPAIssueDetails(issueExceptionSurvey, currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans, currentOpenVasBuilder, savedServices);
                ManagementPlan2OldScan(doc, issueList, oldIssueList, previousNetworkScanData.runDate.ToString());
            }
            else
            {
                issueList = GetHIPPAIssueDetails(issueExceptionSurvey, currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans, currentOpenVasBuilder, savedServices);
                ManagementPlan2Scan(doc, issueList);
            }
        }

        /// <summary>
        /// PCI section. It takes OpenVAS scans as lists, extracted from the builders, plus the
        /// internal scans.
        /// </summary>
        private static void PCIManagmentPlan(WordDocument doc, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, Survey.Model.Survey issueExceptionSurvey, Survey.Model.Survey oldIssueExceptionSurvey, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, string[] savedServices , List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, ConsolidatedManagementPlan2Variables consolidatedManagementPlan2Variables)
        {
            OfficeWordAPIUtil.AddBookmark("pmp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, string.Format("{0} - ", consolidatedManagementPlan2Variables.sectionCount++) + IL8NHelper._getstring(category, "S17", "PCI Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> issueList = null;
            List<IssueDetail> oldIssueList = null;

            // The builders are cast to OpenVas7Builder, so a non-null builder of any other type
            // throws InvalidCastException, which the catch in GenerateAssessmentDocument logs. A
            // null builder becomes a null scan list.
            List<OpenVas7Scan> openVas7ScansCurrent = currentOpenVasBuilder != null ? ((OpenVas7Builder)currentOpenVasBuilder).GetScans().ToList() : null;
            List<OpenVas7Scan> openVas7ScansPrevious = previousOpenVasBuilder != null ? ((OpenVas7Builder)previousOpenVasBuilder).GetScans().ToList() : null;

            // Old and current PCI lists are built independently and rendered with the previous
            // network run date in the comparison note.
            if (HasPreviousPCIData(previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousWiFiScans))
            {
                oldIssueList = GetPCIIssueDetails(oldIssueExceptionSurvey, previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousWiFiScans, openVas7ScansPrevious, savedServices, oldInternalScans);
                issueList = GetPCIIssueDetails(issueExceptionSurvey, currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans, openVas7ScansCurrent, savedServices, internalScans);
                ManagementPlan2OldScan(doc, issueList, oldIssueList, previousNetworkScanData.runDate.ToString());
            }
            else
            {
                issueList = GetPCIIssueDetails(issueExceptionSurvey, currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans, openVas7ScansCurrent, savedServices, internalScans);
                ManagementPlan2Scan(doc, issueList);
            }
        }
        /// <summary>
        /// Cyber liability section. It first builds network and security issue lists for the
        /// previous and current data, then passes them to CyberInsuranceIssueUtil to derive the
        /// cyber liability issues.
        /// </summary>
        private static void CLManagementPlan2(WordDocument doc, List<Survey.Model.Survey> currentSurveys, AssessmentData currentNetworkScanData, SecurityAssessment currentSecurityDataSet, OpenVasBuilder currentOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> currentWiFiScans, Survey.Model.Survey issueExceptionSurvey, IReportStyle reportStyle, List<Survey.Model.Survey> previousSurveys, AssessmentData previousNetworkScanData, SecurityAssessment previousSecurityDataSet, OpenVasBuilder previousOpenVasBuilder, List<WifiScan> previousWiFiScans, Survey.Model.Survey previousIssueExceptionSurvey, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedManagementPlan2Variables consolidatedManagementPlan2Variables)
        {
            List<IssueDetail> oldNetworkIssueList = null;
            List<IssueDetail> oldSecurityIssueList = null;

            // Previous network and security lists are built only when that previous data exists.
            // Otherwise they stay null and are passed on as null.
            if (HasPreviousNetworkScanData(previousNetworkScanData))
            {
                oldNetworkIssueList = GetNetworkIssueDetails(previousIssueExceptionSurvey, previousNetworkScanData, previousSurveys, null, reportStyle, savedServices, reportParameterCollection);
            }
            if (HasPreviousSecurityData(previousSecurityDataSet))
            {
                oldSecurityIssueList = GetSecurityIssueDetails(previousIssueExceptionSurvey, previousSecurityDataSet, reportParameterCollection, previousOpenVasBuilder, oldInternalScans, previousWiFiScans, previousSurveys, null);
            }

            // issueList holds the current network issue details, built against the previous
            // network list.
            List<IssueDetail> issueList = GetNetworkIssueDetails(issueExceptionSurvey, currentNetworkScanData, currentSurveys, oldNetworkIssueList, reportStyle, savedServices, reportParameterCollection);
            // networkIssueList holds the current security issue details, built against the
            // previous security list, despite what its name suggests.
            List<IssueDetail> networkIssueList = GetSecurityIssueDetails(issueExceptionSurvey, currentSecurityDataSet, reportParameterCollection, currentOpenVasBuilder, internalScans, currentWiFiScans, currentSurveys, oldSecurityIssueList);

            // The bookmark and heading are added only after the issue lists are computed; the
            // section number is taken and advanced here.
            OfficeWordAPIUtil.AddBookmark("clmp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, string.Format("{0} - ", consolidatedManagementPlan2Variables.sectionCount++) + IL8NHelper._getstring(category, "S18", "Cyber Liability Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> newIssueList = null;
            List<IssueDetail> oldIssueList = null;

            // With previous CL data, the old cyber liability list is derived from the previous
            // network and security lists and then passed as the comparison list for the current
            // one.
            if (HasPreviousCLData(previousSurveys, previousNetworkScanData, previousSecurityDataSet))
            {
                oldIssueList = CyberInsuranceIssueUtil.GetIssueDetails(previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousIssueExceptionSurvey, previousOpenVasBuilder, oldNetworkIssueList, oldSecurityIssueList, null);
                newIssueList = CyberInsuranceIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, currentSurveys, issueExceptionSurvey, currentOpenVasBuilder, issueList, networkIssueList, oldIssueList);
                ManagementPlan2OldScan(doc, newIssueList, oldIssueList, previousNetworkScanData.runDate.ToString());
            }
            else
            {
                // Without previous CL data, the current list is derived with no comparison list
                // and rendered without the comparison note.
                newIssueList = CyberInsuranceIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, currentSurveys, issueExceptionSurvey, currentOpenVasBuilder, issueList, networkIssueList, null);
                ManagementPlan2Scan(doc, newIssueList);
            }
        }

    }
}
