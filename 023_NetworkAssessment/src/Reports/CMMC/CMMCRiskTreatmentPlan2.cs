/*
 * Builds a CMMC risk treatment plan as a Word document and returns it as bytes.
 * GenerateAssessmentDocumentBytes sets the snapshot flag and hands a MemoryStream to
 * GenerateAssessmentDocument. That method lays out the cover page and contents, gathers level 1–3
 * CMMC issues through CmmcIssueUtil, and passes them to CMMCManagementPlan. CMMCManagementPlan
 * picks ManagementPlanOldScan when previous-assessment issues exist and ManagementPlanScan
 * otherwise; both split issues into high, medium and low buckets, separate planned from unplanned
 * ones, and render each non-empty bucket with ManagementPlanTable. Instance fields carry state
 * between these calls, chiefly isForCmmcReportSnapshot, which drops the planned-controls section
 * and its contents entry, and reportName, which the snapshot flow overwrites.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Globalization;
using System.IO;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.CMMC.Util;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Independentsoft.Office.Word.Sections;

namespace NetworkAssessment.Reports.CMMC;

public class CMMCRiskTreatmentPlan2
{
        /// <summary>
        /// Resource category for every IL8NHelper lookup in this class; each lookup also passes a
        /// key and the English fallback text.
        /// </summary>
        public const string category = "CMMCRiskTreatmentPlan";
        /// <summary>
        /// Set by GenerateAssessmentDocument from ConsolidatedUtil checks on the current data, and
        /// keeps the last run's value on this instance.
        /// </summary>
        public bool hasNetworkData = false;
        public bool hasSecurityData = false;
        /// <summary>
        /// Title used for the cover, page headers and contents. The snapshot flow replaces it with
        /// the "Update" title, and that replacement stays on this instance for any later call.
        /// </summary>
        public string reportName = IL8NHelper._getstring(category, "S1", "CMMC Risk Treatment Plan");
        public string reportAssessment = IL8NHelper._getstring(category, "S2", "CMMC Assessment");
        public string moduleName = IL8NHelper._getstring(category, "S3", "CMMC ASSESSMENT");
        /// <summary>
        /// Taken from the current network scan data during generation, not from the reportStyle
        /// argument. Later steps therefore use that object's cover, header and page size settings.
        /// </summary>
        public IReportStyle _reportStyle;
        /// <summary>
        /// Written on every GenerateAssessmentDocumentBytes call. TableOfContent,
        /// ManagementPlanScan and ManagementPlanOldScan read it to leave out the planned-controls
        /// section.
        /// </summary>
        public bool isForCmmcReportSnapshot = false;  // Flag for CMMC Report Snapshot flow

    /// <summary>
    /// Writes the whole report into a fresh MemoryStream and returns its contents. ToArray copies
    /// the full buffer whatever the stream position is, so no rewind is needed after Save. If
    /// generation fails, GenerateAssessmentDocument logs the exception and does not rethrow it. The
    /// returned array then holds whatever was written, which is empty when Save was never reached.
    /// reportStyle is passed twice: once as the style argument and once as the style handed to
    /// header setup.
    /// </summary>
    public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle,
            AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet,
            Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans,
            OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<Survey.Model.Survey> currentSurveys,
            List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, string[] savedServices, bool forCmmcReportSnapshot = false)
    {
        // Set flag for CMMC Report Snapshot
        isForCmmcReportSnapshot = forCmmcReportSnapshot;
        
        // Create a new MemoryStream
        MemoryStream ms = new MemoryStream();

        // Call GenerateAssessmentDocument and pass the MemoryStream
        GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet,
            currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, currentSurveys,
            previousSurveys, assessmentData, ms, reportStyle, savedServices);

        // Return the document as a byte array
        return ms.ToArray();
    }

    /// <summary>
    /// Lays out the document in a fixed order: run dates and page setup, cover table, page break,
    /// contents, page break, then the treatment plan, and finally the save into ms. The setup
    /// before the try block dereferences currentNetworkScanData, so a null there escapes as an
    /// exception instead of being logged.
    /// </summary>
    private void GenerateAssessmentDocument(ReportTheme theme, IReportStyle diss,
            AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet,
            Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans,
            OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<Survey.Model.Survey> currentSurveys,
            List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, MemoryStream ms, IReportStyle reportStyle, string[] savedServices)
    {
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            // Both the caller's style and the scan data's own style get the run date. Headers are
            // built with the former, while the cover and page size come from the latter.
            reportStyle.SetRunDateAd(currentNetworkScanData, false);
            currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData, false);
            _reportStyle = currentNetworkScanData.reportStyle;
            
            // Set report name for the snapshot flow
            if (isForCmmcReportSnapshot)
            {
                // This must run before headers and contents are built below, because both read
                // reportName.
                reportName = IL8NHelper._getstring(category, "S25", "CMMC Risk Treatment Plan Update");
            }
        try
        {

            // Create document and set margins
            _reportStyle.IsLandscape = false;
            // Portrait layout with a header padding of 80. The section page size below comes from
            // the same style object, so the two agree.
            _reportStyle.HeaderPadding = 80;
            OfficeWordAPIUtil officeApiUtil = new(theme);
            var charts = new ChartsAndGraphs(theme);
            // The document gets one section that uses the shared margins and the style's portrait
            // page size.
            WordDocument doc = new WordDocument();
            PageMargins margins = OfficeWordAPIUtil.Margins;
            Section section = new Section();
            section.PageMargins = margins;
            section.PageSize = _reportStyle.GetPortraitPageSize();
            doc.Body.Section = section;
            // Style definitions must exist before headings such as "Heading 1" are added by name
            // later in the document.
            doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
            _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, moduleName, reportStyle, theme, string.Empty);
            // ReportName is set just before AddCoverTable, which builds the cover from it: the
            // assessment title first, then the report title.
            _reportStyle.ReportName = new List<string>() { reportAssessment, reportName};
            _reportStyle.AddCoverTable(doc);

            OfficeWordAPIUtil.AddPageBreak(doc);

            // Both presence checks look only at current data; the previous data sets play no part
            // here.
            hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);

            hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet, null);

            // Highest CMMC level found in the current surveys. Outside snapshot mode,
            // TableOfContent uses it to add a level label to the title.
            int maxlevel = CMMCAssessorChecklist.CalculateMaxLevel(currentSurveys);
            // The contents page follows the cover and is itself followed by a page break, so the
            // plan starts on a new page.
            TableOfContent(doc, hasNetworkData, hasSecurityData, maxlevel, reportName);
            OfficeWordAPIUtil.AddPageBreak(doc);
            // All six lists start null, and adIssueList, optIssueList and their old counterparts
            // are passed as null into every CmmcIssueUtil call below. oldIssueList stays null when
            // there is no previous data, and that null later decides which plan layout is used.
            List<IssueDetail> oldAdIssueList = null;
            List<IssueDetail> oldOptIssueList = null;
            List<IssueDetail> oldIssueList = null;
            List<IssueDetail> adIssueList = null;
            List<IssueDetail> optIssueList = null;
            List<IssueDetail> scanIssueList = null;

            // ConsolidatedUtil judges previous data from the previous surveys, network scan,
            // security data and OpenVAS results; the result chooses between the comparison path
            // and the single-assessment path.
            bool IsPreviousReport = ConsolidatedUtil.HasPreviousCMMCData(previousSurveys, previousNetworkScanData, previousSecurityDataSet, previousOpenVasBuilder);
            bool IsCurrentReport = ConsolidatedUtil.HasCurrentCMMCData(currentSurveys, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder);

            // With previous data, issues are collected twice per level. First the previous
            // assessment fills oldIssueList; then the current assessment fills scanIssueList, with
            // oldIssueList passed so each current call receives the earlier findings.
            if (IsPreviousReport)
            {
                oldIssueList = new List<IssueDetail>();
                scanIssueList = new List<IssueDetail>();

                // The first previous pass uses the boolean argument false with the current
                // surveys; the second pass below uses true with the previous surveys.
                // savedServices is passed only to the level 1 calls.
                List<IssueDetail> oldIssueList1 = CmmcIssueUtil.GetIssueDetailsLevel1(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans,
                    currentSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, oldAdIssueList, oldOptIssueList, savedServices, null, false, isForCmmcReportSnapshot);
                List<IssueDetail> oldIssueList2 = CmmcIssueUtil.GetIssueDetailsLevel2(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans,
                    currentSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, oldAdIssueList, oldOptIssueList, null, false, isForCmmcReportSnapshot);

                List<IssueDetail> oldIssueList3 = CmmcIssueUtil.GetIssueDetailsLevel3(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans,
                    currentSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, oldAdIssueList, oldOptIssueList, null, false, isForCmmcReportSnapshot);

                // The list ends up ordered as levels 1–3 of the false pass, then levels 1–3 of the
                // true pass. ManagementPlanTable re-sorts each bucket later, so this order matters
                // only to the CmmcIssueUtil calls that receive the list.
                oldIssueList.AddRange(oldIssueList1);
                oldIssueList.AddRange(oldIssueList2);
                oldIssueList.AddRange(oldIssueList3);
                
                List<IssueDetail> oldAdIssueList1 = CmmcIssueUtil.GetIssueDetailsLevel1(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans, 
                    previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, oldAdIssueList, oldOptIssueList, savedServices, null, true, isForCmmcReportSnapshot);

                List<IssueDetail> oldAdIssueList2 = CmmcIssueUtil.GetIssueDetailsLevel2(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans, 
                    previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, oldAdIssueList, oldOptIssueList, null , true, isForCmmcReportSnapshot);

                List<IssueDetail> oldAdIssueList3 = CmmcIssueUtil.GetIssueDetailsLevel3(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans, 
                    previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, oldAdIssueList, oldOptIssueList, null, true, isForCmmcReportSnapshot);

                oldIssueList.AddRange(oldAdIssueList1);
                oldIssueList.AddRange(oldAdIssueList2);
                oldIssueList.AddRange(oldAdIssueList3);

                // This pass mirrors the previous one but takes the current data and worksheet, and
                // hands oldIssueList to every call.
                List<IssueDetail> scanIssueList1 = CmmcIssueUtil.GetIssueDetailsLevel1(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, 
                    currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, adIssueList, optIssueList, savedServices, oldIssueList, false, isForCmmcReportSnapshot);
                List<IssueDetail> scanIssueList2 = CmmcIssueUtil.GetIssueDetailsLevel2(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, 
                    currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, adIssueList, optIssueList, oldIssueList, false, isForCmmcReportSnapshot);

                List<IssueDetail> scanIssueList3 = CmmcIssueUtil.GetIssueDetailsLevel3(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, 
                    currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, adIssueList, optIssueList, oldIssueList, false, isForCmmcReportSnapshot);

                scanIssueList.AddRange(scanIssueList1);
                scanIssueList.AddRange(scanIssueList2);
                scanIssueList.AddRange(scanIssueList3);

                List<IssueDetail> adIssueList1 = CmmcIssueUtil.GetIssueDetailsLevel1(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, 
                    currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, adIssueList, optIssueList, savedServices, oldIssueList, true, isForCmmcReportSnapshot);
                List<IssueDetail> adIssueList2 = CmmcIssueUtil.GetIssueDetailsLevel2(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, 
                    currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, adIssueList, optIssueList, oldIssueList, true, isForCmmcReportSnapshot);

                List<IssueDetail> adIssueList3 = CmmcIssueUtil.GetIssueDetailsLevel3(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, 
                    currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, adIssueList, optIssueList, oldIssueList, true, isForCmmcReportSnapshot);

                // scanIssueList ends as one flat list: false-pass levels 1–3 followed by true-pass
                // levels 1–3.
                scanIssueList.AddRange(adIssueList1);
                scanIssueList.AddRange(adIssueList2);
                scanIssueList.AddRange(adIssueList3);
            }
            else
            {
                // Without previous data the same six calls run on current data only, each with a
                // null previous list. oldIssueList stays null, which sends CMMCManagementPlan to
                // the single-assessment layout.
                scanIssueList = new List<IssueDetail>();
                List<IssueDetail> scanIssueList1 = CmmcIssueUtil.GetIssueDetailsLevel1(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, 
                    currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, adIssueList, optIssueList, savedServices, null, false, isForCmmcReportSnapshot);
                List<IssueDetail> scanIssueList2 = CmmcIssueUtil.GetIssueDetailsLevel2(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, 
                    currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, adIssueList, optIssueList, null, false, isForCmmcReportSnapshot);

                List<IssueDetail> scanIssueList3 = CmmcIssueUtil.GetIssueDetailsLevel3(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, 
                    currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, adIssueList, optIssueList, null, false, isForCmmcReportSnapshot);
                scanIssueList.AddRange(scanIssueList1);
                scanIssueList.AddRange(scanIssueList2);
                scanIssueList.AddRange(scanIssueList3);

                List<IssueDetail> adIssueList1 = CmmcIssueUtil.GetIssueDetailsLevel1(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans,
                    currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, adIssueList, optIssueList, savedServices, null, true, isForCmmcReportSnapshot);
                List<IssueDetail> adIssueList2 = CmmcIssueUtil.GetIssueDetailsLevel2(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, 
                    currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, adIssueList, optIssueList, null, true, isForCmmcReportSnapshot);

                List<IssueDetail> adIssueList3 = CmmcIssueUtil.GetIssueDetailsLevel3(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans,
                    currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, adIssueList, optIssueList, null, true, isForCmmcReportSnapshot);

                scanIssueList.AddRange(adIssueList1);
                scanIssueList.AddRange(adIssueList2);
                scanIssueList.AddRange(adIssueList3);
            }
            // The previous run date is formatted with the thread's current culture. It is null
            // whenever previousNetworkScanData is null, even if previous survey data made
            // IsPreviousReport true.
            CMMCManagementPlan(doc, oldIssueList, scanIssueList, previousNetworkScanData != null ? previousNetworkScanData.runDate.ToString() : null);
                // Runs before Save, so its end-of-document table handling is part of the saved
                // file.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                // Saving is the last step, so an exception anywhere earlier in the try block means
                // nothing is written to ms.
                doc.Save(ms);
        }
        catch (Exception e)
        {
            // The error is only logged, not rethrown. Callers get no exception and must judge
            // success from the returned bytes.
            ReportLogger.Log("Error generating document: " + e.ToString());
        }

    }

    /// <summary>
    /// Writes the contents page: a Heading 1 title, then numbered links to the "cmmcmp" and
    /// "PlannedIssues" bookmarks. CMMCManagementPlan and the plan methods add those bookmarks later
    /// in the document.
    /// </summary>
    public void TableOfContent(WordDocument doc, bool hasNetworkData, bool hasSecurityData, int maxlevel , string reportName)
    {
        string modifiedReportName = reportName;
        string level1 = IL8NHelper._getstring(category, "S16", "Level 1");
        string level2 = IL8NHelper._getstring(category, "S17", "Level 2");
        string level3 = IL8NHelper._getstring(category, "S18", "Level 3");
        // Outside snapshot mode the level is appended in parentheses; for maxlevel 2, "CMMC Risk
        // Treatment Plan" becomes "CMMC Risk Treatment Plan (Level 2)". Any value other than 1, 2
        // or 3, such as 0, leaves the title unchanged.
        if(!isForCmmcReportSnapshot)
        {
            if (maxlevel == 1 )
            {
                modifiedReportName = reportName + " (" + level1 + ")";
            }
            else if (maxlevel == 2)
            {
                modifiedReportName = reportName + " (" + level2 + ")";
            }
            else if (maxlevel == 3)
            {
                modifiedReportName = reportName + " (" + level3 + ")";
        }

        }
        OfficeWordAPIUtil.AddParagraphStyle(doc, modifiedReportName, "Heading 1");
        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

        int index = 1;
        // Both branches add the same links. The modern branch passes the index as a number, the
        // legacy one as prefix text such as "1 - ". Indices 1 and 2 match the "1 -" and "2 - "
        // prefixes hard-coded in the section headings.
        if(OfficeWordAPIUtil.ReportModernizationEnabled)
        {
            ReportModernUtil.AddHyperlinkToBookmarkReportModernization("cmmcmp", IL8NHelper._getstring(category, "S7", "CMMC Risk Treatment Plan"), index, doc);
            index++;

            // Only add "Planned Issues" link if NOT in snapshot mode
            if (!isForCmmcReportSnapshot)
            {
                // Add link for Planned Issues section
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PlannedIssues", IL8NHelper._getstring(category, "S22", "CMMC Controls that the Organization Plans to Implement"), index, doc);
                index++;
            }
        }
        else
        {
            OfficeWordAPIUtil.AddHyperlinkToBookmark("cmmcmp", IL8NHelper._getstring(category, "S7", "CMMC Risk Treatment Plan"), index + " - ", doc);
            index++;

            // Only add "Planned Issues" link if NOT in snapshot mode
            if (!isForCmmcReportSnapshot)
            {
                // Add link for Planned Issues section
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PlannedIssues", IL8NHelper._getstring(category, "S22", "CMMC Controls that the Organization Plans to Implement"), index + " - ", doc);
                index++;
            }
        }
    }

    /// <summary>
    /// Single-assessment layout: an intro paragraph, unplanned issues grouped by risk, then,
    /// outside snapshot mode, a separate page for planned issues. The foreach casts each element to
    /// CmmcIssueDetail, so any other IssueDetail type throws InvalidCastException. A null list
    /// produces only the empty-state messages.
    /// </summary>
    public void ManagementPlanScan(WordDocument doc, List<IssueDetail> issueList)
    {
        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "This ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."));

        // Three unplanned and three planned buckets, filled in one pass that keeps input order
        // until ManagementPlanTable sorts them.
        List<IssueDetail> highIssues = new List<IssueDetail>();
        List<IssueDetail> mediumIssues = new List<IssueDetail>();
        List<IssueDetail> lowIssues = new List<IssueDetail>();
        List<IssueDetail> plannedHighIssues = new List<IssueDetail>();
        List<IssueDetail> plannedMediumIssues = new List<IssueDetail>();
        List<IssueDetail> plannedLowIssues = new List<IssueDetail>();
        
        if (issueList != null)
        {
            foreach (CmmcIssueDetail issue in issueList)
            {
                // A score above 70 is high, 51 to 70 is medium, and 50 or below is low; for
                // example, 71 is high, 70 is medium and 50 is low. Planned issues always go to a
                // planned bucket. An unplanned issue is kept only if MitigationReason is empty, so
                // an unplanned issue with an exception explanation appears in neither section.
                if (issue.Score > 70)
                {
                    if (issue.Planned)
                    {
                        plannedHighIssues.Add(issue);
                    }
                    else if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        highIssues.Add(issue);
                    }
                }
                else if (issue.Score > 50)
                {
                    if (issue.Planned)
                    {
                        plannedMediumIssues.Add(issue);
                    }
                    else if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        mediumIssues.Add(issue);
                    }
                }
                else
                {
                    if (issue.Planned)
                    {
                        plannedLowIssues.Add(issue);
                    }
                    else if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        lowIssues.Add(issue);
                    }
                }
            }
        }

        // Each non-empty bucket gets a banner table from RiskTableHeaders followed by its issue
        // table, with spacer paragraphs around them. Empty buckets add nothing.
        if (highIssues.Count > 0)
        {
            Table HighTable = OfficeWordAPIUtil.RiskTableHeaders("High");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(HighTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            ManagementPlanTable(doc, highIssues);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        if (mediumIssues.Count > 0)
        {
            Table MediumTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(MediumTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            ManagementPlanTable(doc, mediumIssues);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        if (lowIssues.Count > 0)
        {
            Table LowTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(LowTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            ManagementPlanTable(doc, lowIssues);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }
        // The empty-state message counts only unplanned buckets; planned issues are reported in
        // their own section.
        if (highIssues.Count + mediumIssues.Count + lowIssues.Count == 0)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);           
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        // Trailing newlines are trimmed here, before the planned section starts on a new page.
        OfficeWordAPIUtil.RemoveNewlinesAtEndOfDocx(doc);
        
        // Planned Issues section (NOT available in Snapshot mode)
        if (!isForCmmcReportSnapshot) 
        {
        
        // Everything from here to the end of the method is skipped in snapshot mode, including the
        // bookmark the contents link would point to. TableOfContent leaves that link out under the
        // same flag.
        OfficeWordAPIUtil.AddPageBreakNew(doc);
        
        // Add bookmark and heading for the Planned Issues section
        OfficeWordAPIUtil.AddBookmark("PlannedIssues", doc, null, null);
        // The literal "2 - " matches the second contents entry.
        OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S22", "CMMC Controls that the Organization Plans to Implement"), "Heading 1");
        OfficeWordAPIUtil.AddEmptyParagraph(doc);
        
        // Add description text
        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S23", "During the assessment, the organization documented its plans to implement the necessary practices, safeguards, and mechanisms to meet the CMMC control requirements listed below."));           
       
        // Display planned high issues
        if (plannedHighIssues.Count > 0)
        {
            // Planned banners use their own keys ("PlannedHigh", "PlannedMedium", "PlannedLow")
            // rather than the unplanned ones.
            Table plannedHighTable = OfficeWordAPIUtil.RiskTableHeaders("PlannedHigh");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(plannedHighTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            ManagementPlanTable(doc, plannedHighIssues);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        // Display planned medium issues
        if (plannedMediumIssues.Count > 0)
        {
            Table plannedMediumTable = OfficeWordAPIUtil.RiskTableHeaders("PlannedMedium");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(plannedMediumTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            ManagementPlanTable(doc, plannedMediumIssues);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        // Display planned low issues
        if (plannedLowIssues.Count > 0)
        {
            Table plannedLowTable = OfficeWordAPIUtil.RiskTableHeaders("PlannedLow");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(plannedLowTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            ManagementPlanTable(doc, plannedLowIssues);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        // If no planned issues found, show a message
        if (plannedHighIssues.Count + plannedMediumIssues.Count + plannedLowIssues.Count == 0)
        {
            // Shown only when all three planned buckets are empty.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S24", "No Planned issues detected."), HorizontalAlignmentType.Left, false, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }
    }
    }

    // Management Plan Scan from an old risk treatment plan
    public void ManagementPlanOldScan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, string oldAdRunDate)
    {
        // Comparison layout. It uses the same bucketing and sections as ManagementPlanScan,
        // preceded by a sentence naming the previous assessment's run date. issueList holds the
        // current issues and oldIssueList the previous ones; the previous list is only tested for
        // null here.
        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "This ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."));
        OfficeWordAPIUtil.AddEmptyParagraph(doc);

        // On the path from CMMCManagementPlan this list is never null, so the sentence always
        // appears there. oldAdRunDate may still be null when the previous network scan was absent.
        if (oldIssueList != null)
        {
            // Three runs form one paragraph: the lead-in text, the date with its own formatting
            // flags, and the note that crossed-out items were fixed.
            Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S9", "This report reflects changes to the assessment done on "));
            Run run2 = OfficeWordAPIUtil.CreateRun(oldAdRunDate, false, false, true);
            Run run3 = OfficeWordAPIUtil.CreateRun("." + IL8NHelper._getstring(category, "S10", " Items that have been fixed or remediated are crossed out."));
            Paragraph par1 = new Paragraph();
            par1.Add(run1);
            par1.Add(run2);
            par1.Add(run3);
            doc.Body.Add(par1);
        }

        List<IssueDetail> highIssues = new List<IssueDetail>();
        List<IssueDetail> mediumIssues = new List<IssueDetail>();
        List<IssueDetail> lowIssues = new List<IssueDetail>();
        List<IssueDetail> plannedHighIssues = new List<IssueDetail>();
        List<IssueDetail> plannedMediumIssues = new List<IssueDetail>();
        List<IssueDetail> plannedLowIssues = new List<IssueDetail>();
        if (issueList != null)
        {
            foreach (CmmcIssueDetail issue in issueList)
            {
                // Same thresholds and planned/mitigation rules as in ManagementPlanScan: above 70
                // high, above 50 medium, otherwise low.
                if (issue.Score > 70)
                {
                    if (issue.Planned)
                    {
                        plannedHighIssues.Add(issue);
                    }
                    else if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        highIssues.Add(issue);
                    }
                }
                else if (issue.Score > 50)
                {
                    if (issue.Planned)
                    {
                        plannedMediumIssues.Add(issue);
                    }
                    else if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        mediumIssues.Add(issue);
                    }
                }
                else
                {
                    if (issue.Planned)
                    {
                        plannedLowIssues.Add(issue);
                    }
                    else if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        lowIssues.Add(issue);
                    }
                }
            }
        }

        if (highIssues.Count > 0)
        {
            Table HighTable = OfficeWordAPIUtil.RiskTableHeaders("High");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(HighTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            ManagementPlanTable(doc, highIssues);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        if (mediumIssues.Count > 0)
        {
            Table MediumTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(MediumTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            ManagementPlanTable(doc, mediumIssues);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        if (lowIssues.Count > 0)
        {
            Table LowTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(LowTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            ManagementPlanTable(doc, lowIssues);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }
        // Counts only unplanned buckets, as in ManagementPlanScan.
        if (highIssues.Count + mediumIssues.Count + lowIssues.Count == 0)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        OfficeWordAPIUtil.RemoveNewlinesAtEndOfDocx(doc);
        
        // Planned Issues section (NOT available in Snapshot mode)
        if (!isForCmmcReportSnapshot) 
        {
        
        // Skipped in snapshot mode along with the bookmark, heading and planned tables that
        // follow.
        OfficeWordAPIUtil.AddPageBreakNew(doc);
        
        // Add bookmark and heading for the Planned Issues section
        OfficeWordAPIUtil.AddBookmark("PlannedIssues", doc, null, null);
        OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S22", "CMMC Controls that the Organization Plans to Implement"), "Heading 1");
        OfficeWordAPIUtil.AddEmptyParagraph(doc);
        
        // Add description text
        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S23", "During the assessment, the organization documented its plans to implement the necessary practices, safeguards, and mechanisms to meet the CMMC control requirements listed below."));           
       
        // Display planned high issues
        if (plannedHighIssues.Count > 0)
        {
            Table plannedHighTable = OfficeWordAPIUtil.RiskTableHeaders("PlannedHigh");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(plannedHighTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            ManagementPlanTable(doc, plannedHighIssues);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        // Display planned medium issues
        if (plannedMediumIssues.Count > 0)
        {
            Table plannedMediumTable = OfficeWordAPIUtil.RiskTableHeaders("PlannedMedium");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(plannedMediumTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            ManagementPlanTable(doc, plannedMediumIssues);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        // Display planned low issues
        if (plannedLowIssues.Count > 0)
        {
            Table plannedLowTable = OfficeWordAPIUtil.RiskTableHeaders("PlannedLow");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(plannedLowTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            ManagementPlanTable(doc, plannedLowIssues);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        // If no planned issues found, show a message
        if (plannedHighIssues.Count + plannedMediumIssues.Count + plannedLowIssues.Count == 0)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S24", "No Planned issues detected."), HorizontalAlignmentType.Left, false, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }
    }
    }

    /// <summary>
    /// Renders one bucket as a four-column table: score, recommendation text, severity icon and
    /// probability icon. The list is sorted in place with IssueDetailComparer and then reversed.
    /// The caller's bucket is therefore reordered, and rows come out in the opposite of the
    /// comparer's order.
    /// </summary>
    private void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList)
    {
        issueList.Sort(new IssueDetailComparer());
        issueList.Reverse();
        // Column widths for score, recommendation, severity and probability; they add up to 100.
        int[] fArray = {17, 50, 15, 18};
        Table basic = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
        Paragraph[] columns1 = new Paragraph[4];
        columns1[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Risk Score"), HorizontalAlignmentType.Center, true); 
        columns1[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Recommendation"), HorizontalAlignmentType.Left, true); 
        columns1[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Severity"), HorizontalAlignmentType.Center, true); 
        columns1[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Probability"), HorizontalAlignmentType.Center, true); 
        // The header row uses the same width array as every data row, so the columns line up.
        ReportModernUtil.CreateHeaderRowReportModernization(columns1, fArray, "Bottom", basic, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

        foreach (var issue in issueList)
        {
            Paragraph[] columns = new Paragraph[4];
            columns[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            Run runScore = OfficeWordAPIUtil.CreateRun(issue.Score.ToString()??"", true);
            // Cells are built and the row is added only in the else branch, that is, only for
            // issues whose MitigationReason is empty. The score is shown 8 points above the
            // default font size.
            if (!String.IsNullOrEmpty(issue.MitigationReason))
            {
            } else
            {
            runScore = OfficeWordAPIUtil.ChangeRunFont(runScore, OfficeWordAPIUtil.DefaultFontSize + 8, true);
            columns[0].Add(runScore);
            columns[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);

            // When a CFR reference is present it comes first, in bold, followed by a line break
            // and then the recommendation.
            if (!String.IsNullOrEmpty(issue.Cfr))
            {
                Run CFR_r = OfficeWordAPIUtil.CreateRun(issue.Cfr, true);
                //------------------------------------------------
                Run CFR_BreakRun = OfficeWordAPIUtil.CreateRun("");
                CFR_BreakRun.Add(new Break());
                //------------------------------------------------
                columns[1].Add(CFR_r);
                columns[1].Add(CFR_BreakRun);
            }

            // Pre-formatted recommendation runs take precedence; the plain Recommendation string
            // is used only when there are none.
            if (issue.RecommendationRuns != null && issue.RecommendationRuns.Count > 0)
            {
                foreach (var run in issue.RecommendationRuns)
                {
                    columns[1].Add(run);
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(issue.Recommendation))
                {
                    columns[1].Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation));
                }
            }
            //------------------------------------------------
            Run Recom_BreakRun = OfficeWordAPIUtil.CreateRun("");
            // Two breaks separate the recommendation from the additional information. The single
            // break in Info_BreakRun ends a checklist line, or stands alone when there is no extra
            // information.
            Recom_BreakRun.Add(new Break());
            Recom_BreakRun.Add(new Break());
            Run Info_BreakRun = OfficeWordAPIUtil.CreateRun("");
            Info_BreakRun.Add(new Break());
            //------------------------------------------------

            int i = 0;
            // The counter i reads additional information runs in groups of three. In each group
            // the run at position 0 is skipped, the run at 1 is shown with a box, and the run at 2
            // is skipped and resets i. For runs A, B, C, D, E, only B and E are shown.
            if (issue.AdditionalInformationRuns != null && issue.AdditionalInformationRuns.Count > 0)
            {
                columns[1].Add(Recom_BreakRun);
                foreach (var run in issue.AdditionalInformationRuns)
                {
                    Run tempRun = OfficeWordAPIUtil.ChangeRunFont(run);
                    Run spaceRun1 = OfficeWordAPIUtil.CreateRun("     ");
                    Run spaceRun2 = OfficeWordAPIUtil.CreateRun("  ");

                    if (i == 1)
                    {
                        // A run whose strikethrough is Undefined gets the checked box; a run with
                        // strikethrough set either way gets the empty box. Both paths put five
                        // spaces before the box and two after it.
                        if (run.SingleStrikethrough == ExtendedBoolean.Undefined)
                        {
                            Run boxRun = OfficeWordAPIUtil.BoxWithCheckParagraph();
                            columns[1].Add(spaceRun1);
                            columns[1].Add(boxRun);
                            columns[1].Add(spaceRun2);
                            columns[1].Add(tempRun);
                            columns[1].Add(Info_BreakRun);
                            // The checked path increments here and continues. The empty-box path
                            // reaches the shared i++ below, so both leave i at 2.
                            i++;
                            continue; //skip to next loop iteration
                        }
                        else
                        {
                            Run NotBoxRun = OfficeWordAPIUtil.BoxParagraph();
                            columns[1].Add(spaceRun1);
                            columns[1].Add(NotBoxRun);
                            columns[1].Add(spaceRun2);
                            columns[1].Add(tempRun);
                            columns[1].Add(Info_BreakRun);
                        }
                    }
                    else if (i == 2)
                    {
                        // Back to 0, so the next run starts a new group of three and is skipped.
                        i = 0;
                        continue; //skip to next loop iteration
                    }
                    i++;
                }
            }
            else
            {
            // Without runs, the plain AdditionalInformation string follows a double break. With
            // neither runs nor text, only a single break is added.
            if (!String.IsNullOrEmpty(issue.AdditionalInformation))
            {
                columns[1].Add(Recom_BreakRun);
                columns[1].Add(OfficeWordAPIUtil.CreateRun(issue.AdditionalInformation));
            }
            else
            {
                columns[1].Add(Info_BreakRun);
            }
            }
            if (!String.IsNullOrEmpty(issue.MitigationReason))
            {
            Run mitigationBr = OfficeWordAPIUtil.CreateRun("");
            mitigationBr.Add(new Break());
            Run exceptiontitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S15", "Exception Explanation") + ": ", true);
            Run exception = OfficeWordAPIUtil.CreateRun(issue.MitigationReason);
            columns[1].Add(mitigationBr);
            columns[1].Add(exceptiontitle);
            columns[1].Add(exception);
            }
            //------------------------------------------------
            columns[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            // Severity and probability become High, Medium or Low icons using the same 70/50
            // thresholds as the buckets.
            columns[2].Add(GetDescription(issue.Severity));

            columns[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            columns[3].Add(GetDescription(issue.Probability));
            // One row is added per issue, with the widths from fArray.
            ReportModernUtil.CreateRowReportModernization(columns, fArray, basic);
            }
        }
        
        // The table is added even if no data rows were created; in that case it holds only the
        // header row.
        doc.Body.Add(basic);
    }

    /// <summary>
    /// Chooses the risk icon for a number: above 70 gives high, 51 to 70 gives medium, and anything
    /// else, including zero and negative values, gives low. For example, 60 gives the medium icon.
    /// </summary>
    private Run GetDescription(int num)
    {
        Run description = new Run();
        if (num > 70)
        {
            description = OfficeWordAPIUtil.RiskLevelLogo_High();
        }
        else if (num > 50)
        {
            description = OfficeWordAPIUtil.RiskLevelLogo_Medium();
        }
        else
        {
            description = OfficeWordAPIUtil.RiskLevelLogo_Low();
        }
        return description;
    }

    /// <summary>
    /// Starts section 1 with the "cmmcmp" bookmark that the first contents link points to, then
    /// chooses the layout. A non-null previous list means a comparison against the earlier
    /// assessment; null means a single-assessment plan. ManagementPlanOldScan takes the current
    /// list first and the previous list second, the reverse of this method's parameter order.
    /// </summary>
    private void CMMCManagementPlan(WordDocument doc, List<IssueDetail> previousCMMCIssueDetail, List<IssueDetail> currentCMMCIssueDetail, string rundate)
    {
        OfficeWordAPIUtil.AddBookmark("cmmcmp" , doc, null, null);
        // The literal "1 -" matches the first contents entry.
        OfficeWordAPIUtil.AddParagraphStyle(doc, "1 -" + IL8NHelper._getstring(category, "S7", "CMMC Risk Treatment Plan"), "Heading 1");
        OfficeWordAPIUtil.AddEmptyParagraph(doc);
        
        if (previousCMMCIssueDetail != null)
        {
            ManagementPlanOldScan(doc, currentCMMCIssueDetail, previousCMMCIssueDetail, rundate);
        }
        else
        {
            ManagementPlanScan(doc, currentCMMCIssueDetail);
        }
    }
}
