/*
 * Builds a portrait Word document for a CMMC risk treatment plan and returns it as bytes. The
 * document has a cover table, a short contents list with links to bookmarked sections, and tables
 * of issues grouped by risk score. GenerateAssessmentDocumentBytes records the snapshot flag and
 * hands a memory stream to GenerateAssessmentDocument. That method sets page layout and headers,
 * gathers level 1 to 3 issue lists through CmmcIssueUtil and passes them to CMMCManagementPlan,
 * which picks ManagementPlanOldScan when a previous issue list exists and ManagementPlanScan
 * otherwise. Both plan methods sort issues into high, medium and low buckets, split planned from
 * unplanned ones, and draw each bucket through ManagementPlanTable. The isForCmmcReportSnapshot
 * field is shared state read by the contents, the title and the planned-controls section, so it
 * must be set before any of them runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.CMMC.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

#pragma warning disable CA1416
using Independentsoft.Office;
namespace NetworkAssessment.Reports.CMMC;

public class CMMCRiskTreatmentPlan
{
    /// <summary>
    /// Both flags are recomputed from the current scan and security data on each run of
    /// GenerateAssessmentDocument, and they stay on the instance afterwards, so callers can read
    /// them once the document is built.
    /// </summary>
    public bool hasNetworkData = false, hasSecurityData = false;
    /// <summary>
    /// Localization group used for every S-numbered text key in this class. The one string looked
    /// up under another group is the shared "No issues detected" text in the plan methods.
    /// </summary>
    public const string category = "CMMCRiskTreatmentPlan";
    /// <summary>
    /// Assigned once at construction. A snapshot run overwrites it with the update title, and the
    /// new value stays on this instance for any later call.
    /// </summary>
    public string reportName = IL8NHelper._getstring(category, "S1", "CMMC Risk Treatment Plan");
    public string reportAssessment = IL8NHelper._getstring(category, "S2", "CMMC Assessment");
    public string moduleName = IL8NHelper._getstring(category, "S3", "CMMC ASSESSMENT");
    /// <summary>
    /// Assigned during generation from the current scan data's own style, not from the style
    /// argument, so all layout settings below go to that object.
    /// </summary>
    public IReportStyle _reportStyle;
    /// <summary>
    /// When true, TableOfContent and both plan methods leave out the level suffix, the second
    /// contents entry and the whole planned-controls section. GenerateAssessmentDocumentBytes sets
    /// it on every call. Code that calls the public section methods directly gets whatever value
    /// was set last.
    /// </summary>
    public bool isForCmmcReportSnapshot = false;

    /// <summary>
    /// Entry point. It stores the snapshot flag before anything reads it, builds the document into
    /// an in-memory stream and returns that stream's bytes. Errors raised inside the generation try
    /// block are logged and swallowed, so a failure before saving yields an empty array instead of
    /// an exception, and callers should check the length.
    /// </summary>
    public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle,
        AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData,
        SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet,
        Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet,
        List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans,
        OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder,
        List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys,
        NetworkAssessmentModel assessmentData, string[] savedServices, bool forCmmcReportSnapshot = false)
    {
        // This must happen before GenerateAssessmentDocument, because the title swap, the contents
        // and the plan sections all read the field.
        isForCmmcReportSnapshot = forCmmcReportSnapshot;
        MemoryStream ms = new();
        // The same style object is passed for both style parameters of the builder.
        GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData,
            currentSecurityDataSet, previousSecurityDataSet, currentIssueExceptionWorksheet,
            previousIssueExceptionWorksheet,
            currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, currentSurveys,
            previousSurveys, assessmentData, ms, reportStyle, savedServices);

        return ms.ToArray();
    }

    /// <summary>
    /// Builds the whole document in a fixed order: style and headers, cover, contents, issue
    /// sections, then saving into the given stream. The steps before the try block are not guarded,
    /// so a null current scan, or a scan without a style, throws to the caller instead of being
    /// logged.
    /// </summary>
    private void GenerateAssessmentDocument(ReportTheme theme, IReportStyle diss,
        AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData,
        SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet,
        Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet,
        List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans,
        OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder,
        List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys,
        NetworkAssessmentModel assessmentData, MemoryStream ms, IReportStyle reportStyle, string[] savedServices)
    {
        CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
        // The run date is set on both the passed style and the scan's own style, and the layout
        // calls that follow read from the scan's style.
        reportStyle.SetRunDateAd(currentNetworkScanData);
        currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData);

        _reportStyle = currentNetworkScanData.reportStyle;

        // The title is swapped here, before headers and the cover are created, so the update title
        // appears in the page headers and on the cover as well as in the contents.
        if (isForCmmcReportSnapshot)
        {
            reportName = IL8NHelper._getstring(category, "S25", "CMMC Risk Treatment Plan Update");
        }

        try
        {
            // Orientation and header padding have to be set before the page size and the headers
            // below are taken from the style.
            _reportStyle.IsLandscape = false;
            _reportStyle.HeaderPadding = 80;
            OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
            ChartsAndGraphs chartsAndGraphs = new(theme);
            // Create a new document
            WordDocument myDoc = new();
            // A single section holds the whole body, using the shared margins and the style's
            // portrait page size.
            PageMargins margins = OfficeWordAPIUtil.Margins;
            Section section = new();
            section.PageMargins = margins;
            section.PageSize = _reportStyle.GetPortraitPageSize();
            myDoc.Body.Section = section;
            myDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
            _reportStyle.SetHeadersAndFooters(myDoc, reportName, moduleName);

            // The cover shows two title lines, with the assessment label above the report name.
            _reportStyle.ReportName = new List<string> { reportAssessment, reportName };
            _reportStyle.AddCoverTable(myDoc);
            OfficeWordAPIUtil.AddPageBreak(myDoc);

            // Both flags are stored on the instance. maxlevel comes from the current surveys and
            // only changes the heading suffix in TableOfContent.
            hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
            hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet);
            int maxlevel = CMMCAssessorChecklist.CalculateMaxLevel(currentSurveys);

            TableOfContent(myDoc, hasNetworkData, hasSecurityData, maxlevel, reportName);
            OfficeWordAPIUtil.AddPageBreak(myDoc);

            // The first four lists are never assigned in this method, so every CmmcIssueUtil call
            // below receives null for them. Only the two display lists get filled.
            List<IssueDetail> currentIssueList = null;
            List<IssueDetail> previousIssueList = null;
            List<IssueDetail> previousIssueListNew = null;
            List<IssueDetail> currentIssueListNew = null;
            List<IssueDetail> previousIssueListDisplay = null;
            List<IssueDetail> currentIssueListDisplay = null;

            // This check decides the whole layout. Only the branch below creates
            // previousIssueListDisplay, and CMMCManagementPlan picks the comparison layout
            // whenever that list is non-null, even if it ends up empty.
            bool hasPreviousCMMC =
                ConsolidatedUtil.HasPreviousCMMCData(previousSurveys, previousNetworkScanData,
                    previousSecurityDataSet, previousOpenVasBuilder);
            bool hasCurrentCMMC =
                ConsolidatedUtil.HasCurrentCMMCData(currentSurveys, currentNetworkScanData, currentSecurityDataSet,
                    currentOpenVasBuilder);

            if (hasPreviousCMMC)
            {
                previousIssueListDisplay = new List<IssueDetail>();
                currentIssueListDisplay = new List<IssueDetail>();
                // The previous data is read in two passes per level, first with the flag false and
                // then with it true. This first pass reads currentSurveys alongside the previous
                // scan data, while the second pass reads previousSurveys. Only the level 1 call
                // takes savedServices.
                List<IssueDetail> issuesLevel1 =
                    CmmcIssueUtil.GetIssueDetailsLevel1(previousNetworkScanData, previousSecurityDataSet,
                        previousWiFiScans, currentSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder,
                        currentIssueList, currentIssueListNew, savedServices, null, false, isForCmmcReportSnapshot);
                List<IssueDetail> issuesLevel2 =
                    CmmcIssueUtil.GetIssueDetailsLevel2(previousNetworkScanData, previousSecurityDataSet,
                        previousWiFiScans, currentSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder,
                        currentIssueList, currentIssueListNew, null, false, isForCmmcReportSnapshot);
                List<IssueDetail> issuesLevel3 =
                    CmmcIssueUtil.GetIssueDetailsLevel3(previousNetworkScanData, previousSecurityDataSet,
                        previousWiFiScans, currentSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder,
                        currentIssueList, currentIssueListNew, null, false, isForCmmcReportSnapshot);
                // The display list holds the false-pass results of levels 1, 2 and 3, then the
                // true-pass results in the same level order.
                previousIssueListDisplay.AddRange(issuesLevel1);
                previousIssueListDisplay.AddRange(issuesLevel2);
                previousIssueListDisplay.AddRange(issuesLevel3);

                // Second, true-flag pass over the previous data. Its results are appended after
                // the first pass, not merged with it.
                List<IssueDetail> issuesLevel1New =
                    CmmcIssueUtil.GetIssueDetailsLevel1(previousNetworkScanData, previousSecurityDataSet,
                        previousWiFiScans, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder,
                        currentIssueList, currentIssueListNew, savedServices, null, true, isForCmmcReportSnapshot);
                List<IssueDetail> issuesLevel2New =
                    CmmcIssueUtil.GetIssueDetailsLevel2(previousNetworkScanData, previousSecurityDataSet,
                        previousWiFiScans, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder,
                        currentIssueList, currentIssueListNew, null, true, isForCmmcReportSnapshot);
                List<IssueDetail> issuesLevel3New =
                    CmmcIssueUtil.GetIssueDetailsLevel3(previousNetworkScanData, previousSecurityDataSet,
                        previousWiFiScans, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder,
                        currentIssueList, currentIssueListNew, null, true, isForCmmcReportSnapshot);
                previousIssueListDisplay.AddRange(issuesLevel1New);
                previousIssueListDisplay.AddRange(issuesLevel2New);
                previousIssueListDisplay.AddRange(issuesLevel3New);

                //current
                List<IssueDetail> issuesLevel1_ =
                    CmmcIssueUtil.GetIssueDetailsLevel1(currentNetworkScanData, currentSecurityDataSet,
                        currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder,
                        previousIssueList, previousIssueListNew, savedServices, previousIssueListDisplay, false,
                        isForCmmcReportSnapshot);
                // Every current-data call receives the finished previous display list, including
                // the level 1 call just above. The previous block must therefore be complete
                // before any of these calls run.
                List<IssueDetail> issuesLevel2_ =
                    CmmcIssueUtil.GetIssueDetailsLevel2(currentNetworkScanData, currentSecurityDataSet,
                        currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder,
                        previousIssueList, previousIssueListNew, previousIssueListDisplay, false,
                        isForCmmcReportSnapshot);
                List<IssueDetail> issuesLevel3_ =
                    CmmcIssueUtil.GetIssueDetailsLevel3(currentNetworkScanData, currentSecurityDataSet,
                        currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder,
                        previousIssueList, previousIssueListNew, previousIssueListDisplay, false,
                        isForCmmcReportSnapshot);
                // The current list mirrors the previous one: false-pass levels 1 to 3, then
                // true-pass levels 1 to 3.
                currentIssueListDisplay.AddRange(issuesLevel1_);
                currentIssueListDisplay.AddRange(issuesLevel2_);
                currentIssueListDisplay.AddRange(issuesLevel3_);

                List<IssueDetail> issuesLevel1New_ =
                    CmmcIssueUtil.GetIssueDetailsLevel1(currentNetworkScanData, currentSecurityDataSet,
                        currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder,
                        previousIssueList, previousIssueListNew, savedServices, previousIssueListDisplay, true,
                        isForCmmcReportSnapshot);
                List<IssueDetail> issuesLevel2New_ =
                    CmmcIssueUtil.GetIssueDetailsLevel2(currentNetworkScanData, currentSecurityDataSet,
                        currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder,
                        previousIssueList, previousIssueListNew, previousIssueListDisplay, true,
                        isForCmmcReportSnapshot);
                List<IssueDetail> issuesLevel3New_ =
                    CmmcIssueUtil.GetIssueDetailsLevel3(currentNetworkScanData, currentSecurityDataSet,
                        currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder,
                        previousIssueList, previousIssueListNew, previousIssueListDisplay, true,
                        isForCmmcReportSnapshot);
                // These true-pass current results end the list that becomes the tabulated issues
                // in either layout.
                currentIssueListDisplay.AddRange(issuesLevel1New_);
                currentIssueListDisplay.AddRange(issuesLevel2New_);
                currentIssueListDisplay.AddRange(issuesLevel3New_);
            }
            else
            {
                // With no previous data, only the current list is built. previousIssueListDisplay
                // stays null, is passed as null to every call below, and later selects
                // ManagementPlanScan.
                currentIssueListDisplay = new List<IssueDetail>();

                List<IssueDetail> issuesLevel1 =
                    CmmcIssueUtil.GetIssueDetailsLevel1(currentNetworkScanData, currentSecurityDataSet,
                        currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder,
                        previousIssueList, previousIssueListNew, savedServices, previousIssueListDisplay, false,
                        isForCmmcReportSnapshot);
                List<IssueDetail> issuesLevel2 =
                    CmmcIssueUtil.GetIssueDetailsLevel2(currentNetworkScanData, currentSecurityDataSet,
                        currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder,
                        previousIssueList, previousIssueListNew, previousIssueListDisplay, false,
                        isForCmmcReportSnapshot);
                List<IssueDetail> issuesLevel3 =
                    CmmcIssueUtil.GetIssueDetailsLevel3(currentNetworkScanData, currentSecurityDataSet,
                        currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder,
                        previousIssueList, previousIssueListNew, previousIssueListDisplay, false,
                        isForCmmcReportSnapshot);
                // Same order as the other branch, so the tables receive false-pass results before
                // true-pass ones until ManagementPlanTable re-sorts each bucket.
                currentIssueListDisplay.AddRange(issuesLevel1);
                currentIssueListDisplay.AddRange(issuesLevel2);
                currentIssueListDisplay.AddRange(issuesLevel3);

                List<IssueDetail> issuesLevel1New =
                    CmmcIssueUtil.GetIssueDetailsLevel1(currentNetworkScanData, currentSecurityDataSet,
                        currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder,
                        previousIssueList, previousIssueListNew, savedServices, previousIssueListDisplay, true,
                        isForCmmcReportSnapshot);
                List<IssueDetail> issuesLevel2New =
                    CmmcIssueUtil.GetIssueDetailsLevel2(currentNetworkScanData, currentSecurityDataSet,
                        currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder,
                        previousIssueList, previousIssueListNew, previousIssueListDisplay, true,
                        isForCmmcReportSnapshot);
                List<IssueDetail> issuesLevel3New =
                    CmmcIssueUtil.GetIssueDetailsLevel3(currentNetworkScanData, currentSecurityDataSet,
                        currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder,
                        previousIssueList, previousIssueListNew, previousIssueListDisplay, true,
                        isForCmmcReportSnapshot);
                currentIssueListDisplay.AddRange(issuesLevel1New);
                currentIssueListDisplay.AddRange(issuesLevel2New);
                currentIssueListDisplay.AddRange(issuesLevel3New);
            }

            // The previous run date is null when there is no previous scan. Only the comparison
            // layout prints it.
            CMMCManagementPlan(myDoc, previousIssueListDisplay, currentIssueListDisplay,
                previousNetworkScanData?.runDate.ToString());

            // This fixup runs after all content has been added and before saving, so it sees the
            // final body.
            OfficeWordAPIUtil.FixEndOfDocTableNewline(myDoc);

            // Saving is the last step of the try block, so any earlier exception leaves the stream
            // untouched.
            myDoc.Save(ms);
        }
        catch (Exception e)
        {
            // Any exception from the try block ends here. It is logged and not rethrown, so the
            // caller still receives the stream's current bytes.
            ReportLogger.Log("Error generating document: " + e);
        }
    }

    /// <summary>
    /// Writes the contents heading and one hyperlink per section. The links point at bookmarks that
    /// CMMCManagementPlan and the plan methods add later in the body, so the names used here and
    /// there must stay identical or the links break.
    /// </summary>
    public void TableOfContent(WordDocument doc, bool hasNetworkData, bool hasSecurityData, int maxlevel,
        string reportName)
    {
        string reportNameWithLevel = reportName;
        string level1 = IL8NHelper._getstring(category, "S16", "Level 1");
        string level2 = IL8NHelper._getstring(category, "S17", "Level 2");
        string level3 = IL8NHelper._getstring(category, "S18", "Level 3");

        // Example: with maxlevel 2 and no snapshot, the heading reads "CMMC Risk Treatment Plan
        // (Level 2)". A maxlevel outside 1 to 3, or snapshot mode, leaves the plain name.
        if (!isForCmmcReportSnapshot)
        {
            if (maxlevel == 1)
            {
                reportNameWithLevel = reportName + " (" + level1 + ")";
            }
            else if (maxlevel == 2)
            {
                reportNameWithLevel = reportName + " (" + level2 + ")";
            }
            else if (maxlevel == 3)
            {
                reportNameWithLevel = reportName + " (" + level3 + ")";
            }
        }

        // This heading is the first content after the cover page break, so the contents page
        // stands on its own before the next page break.
        OfficeWordAPIUtil.AddParagraphStyle(doc, reportNameWithLevel, "Heading 1");
        OfficeWordAPIUtil.AddEmptyParagraph(doc);
        // pageNumber is a section ordinal, not a real page number. It produces the "1 - " and "2 -
        // " prefixes that match the numbered section headings.
        var pageNumber = 1;
        OfficeWordAPIUtil.AddHyperlinkToBookmark("cmmcmp",
            IL8NHelper._getstring(category, "S7", "CMMC Risk Treatment Plan"), pageNumber + " - ", doc);
        pageNumber++;

        // The second entry is written only when the planned-controls section is written, and the
        // plan methods skip that section under the same snapshot condition.
        if (!isForCmmcReportSnapshot)
        {
            OfficeWordAPIUtil.AddHyperlinkToBookmark("PlannedIssues",
                IL8NHelper._getstring(category, "S22",
                    "CMMC Controls that the Organization Plans to Implement"), pageNumber + " - ", doc);
            pageNumber++;
        }
    }

    /// <summary>
    /// Layout used when there is no previous issue list. It writes an intro paragraph and the
    /// unplanned issues as High, Medium and Low tables. Outside snapshot mode, it then starts a
    /// second numbered section with the planned issues.
    /// </summary>
    public void ManagementPlanScan(WordDocument doc, List<IssueDetail> issueList)
    {
        OfficeWordAPIUtil.AddParagraph(doc,
            IL8NHelper._getstring(category, "S8",
                "This ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."),
            HorizontalAlignmentType.Justified);

        List<IssueDetail> highPriority = new();
        List<IssueDetail> mediumPriority = new();
        List<IssueDetail> lowPriority = new();
        List<IssueDetail> plannedHighPriority = new();
        List<IssueDetail> plannedMediumPriority = new();
        List<IssueDetail> plannedLowPriority = new();
        // A null issueList leaves all six buckets empty, so only the two fallback messages are
        // written.
        if (issueList != null)
        {
            // The loop variable is typed CmmcIssueDetail, so any element of another IssueDetail
            // type throws InvalidCastException. During generation, that exception is caught and
            // logged by GenerateAssessmentDocument.
            foreach (CmmcIssueDetail item in issueList)
            {
                // Buckets are chosen by score: above 70 is high, above 50 up to 70 is medium, and
                // 50 or below (including zero and negatives) is low. For example, 71 is high, 70
                // is medium and 50 is low.
                if (item.Score > 70)
                {
                    // Planned items go to the planned buckets whatever their mitigation reason.
                    // Unplanned items with a non-empty mitigation reason are left out of this
                    // report entirely.
                    if (item.Planned)
                    {
                        plannedHighPriority.Add(item);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(item.MitigationReason))
                        {
                            highPriority.Add(item);
                        }
                    }
                }
                else if (item.Score > 50)
                {
                    if (item.Planned)
                    {
                        plannedMediumPriority.Add(item);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(item.MitigationReason))
                        {
                            mediumPriority.Add(item);
                        }
                    }
                }
                else
                {
                    if (item.Planned)
                    {
                        plannedLowPriority.Add(item);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(item.MitigationReason))
                        {
                            lowPriority.Add(item);
                        }
                    }
                }
            }
        }

        // Each non-empty bucket gets a separate header table from RiskTableHeaders, then its issue
        // table, with empty paragraphs between them. Empty buckets produce nothing.
        if (highPriority.Count > 0)
        {
            Table highTable = OfficeWordAPIUtil.RiskTableHeaders("High");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(highTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            ManagementPlanTable(doc, highPriority);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        if (mediumPriority.Count > 0)
        {
            Table mediumTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(mediumTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            ManagementPlanTable(doc, mediumPriority);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        if (lowPriority.Count > 0)
        {
            Table lowTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(lowTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            ManagementPlanTable(doc, lowPriority);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        // The fallback message only counts the unplanned buckets, so planned items alone do not
        // suppress it.
        if (highPriority.Count + mediumPriority.Count + lowPriority.Count == 0)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".",
                HorizontalAlignmentType.Justified, false, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        // Trailing empty paragraphs from the blocks above are trimmed before the page break, so
        // they do not pile up at the end of the first section.
        OfficeWordAPIUtil.RemoveNewlinesAtEndOfDocx(doc);

        // In snapshot mode, planned items are still collected into their buckets but never
        // printed.
        if (!isForCmmcReportSnapshot)
        {
            OfficeWordAPIUtil.AddPageBreakNew(doc);
            // This bookmark name must match the "PlannedIssues" hyperlink target written by
            // TableOfContent.
            OfficeWordAPIUtil.AddBookmark("PlannedIssues", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc,
                "2 - " + IL8NHelper._getstring(category, "S22", "CMMC Controls that the Organization Plans to Implement"),
                "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The planned tables below reuse the same bucket thresholds, but with the Planned
            // header variants.
            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S23",
                    "During the assessment, the organization documented its plans to implement the necessary practices, safeguards, and mechanisms to meet the CMMC control requirements listed below."),
                HorizontalAlignmentType.Justified);

            if (plannedHighPriority.Count > 0)
            {
                Table highTable = OfficeWordAPIUtil.RiskTableHeaders("PlannedHigh");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(highTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                ManagementPlanTable(doc, plannedHighPriority);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            if (plannedMediumPriority.Count > 0)
            {
                Table mediumTable = OfficeWordAPIUtil.RiskTableHeaders("PlannedMedium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(mediumTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                ManagementPlanTable(doc, plannedMediumPriority);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            if (plannedLowPriority.Count > 0)
            {
                Table lowTable = OfficeWordAPIUtil.RiskTableHeaders("PlannedLow");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(lowTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                ManagementPlanTable(doc, plannedLowPriority);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // This message is shown when no item landed in any planned bucket, including when
            // issueList is null.
            if (plannedHighPriority.Count + plannedMediumPriority.Count + plannedLowPriority.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(category, "S24", "No Planned issues detected."),
                    HorizontalAlignmentType.Justified, false, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }
    }

    /// <summary>
    /// Comparison layout, chosen by CMMCManagementPlan when previous issues exist. Only issueList
    /// (the current issues) is bucketed and drawn. oldIssueList is only checked for null to decide
    /// whether the change notice is printed, and oldAdRunDate only fills that notice. Bucketing,
    /// tables and the planned section otherwise follow ManagementPlanScan.
    /// </summary>
    public void ManagementPlanOldScan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList,
        string oldAdRunDate)
    {
        OfficeWordAPIUtil.AddParagraph(doc,
            IL8NHelper._getstring(category, "S8",
                "This ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."),
            HorizontalAlignmentType.Justified);
        // The extra empty paragraph separates the intro from the change notice below.
        OfficeWordAPIUtil.AddEmptyParagraph(doc);

        if (oldIssueList != null)
        {
            // The notice is built from three runs so the date gets its own run flags. The period
            // added ahead of the second text closes the sentence that ends with the date.
            var p1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S9", "This report reflects changes to the assessment done on "));
            var p2 = OfficeWordAPIUtil.CreateRun(oldAdRunDate, false, false, true);
            var p3 = OfficeWordAPIUtil.CreateRun("." + IL8NHelper._getstring(category, "S10", " Items that have been fixed or remediated are crossed out."));

            Paragraph para = new();
            para.Add(p1);
            para.Add(p2);
            para.Add(p3);
            doc.Body.Add(para);
        }

        List<IssueDetail> highPriority = new();
        List<IssueDetail> mediumPriority = new();
        List<IssueDetail> lowPriority = new();
        List<IssueDetail> plannedHighPriority = new();
        List<IssueDetail> plannedMediumPriority = new();
        List<IssueDetail> plannedLowPriority = new();
        if (issueList != null)
        {
            // Same cast as in ManagementPlanScan: every element must be a CmmcIssueDetail or the
            // loop throws.
            foreach (CmmcIssueDetail item in issueList)
            {
                // Same cut points as ManagementPlanScan: above 70 high, above 50 medium, otherwise
                // low.
                if (item.Score > 70)
                {
                    if (item.Planned)
                    {
                        plannedHighPriority.Add(item);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(item.MitigationReason))
                        {
                            highPriority.Add(item);
                        }
                    }
                }
                else if (item.Score > 50)
                {
                    if (item.Planned)
                    {
                        plannedMediumPriority.Add(item);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(item.MitigationReason))
                        {
                            mediumPriority.Add(item);
                        }
                    }
                }
                else
                {
                    if (item.Planned)
                    {
                        plannedLowPriority.Add(item);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(item.MitigationReason))
                        {
                            lowPriority.Add(item);
                        }
                    }
                }
            }
        }

        if (highPriority.Count > 0)
        {
            Table highTable = OfficeWordAPIUtil.RiskTableHeaders("High");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(highTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            ManagementPlanTable(doc, highPriority);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        if (mediumPriority.Count > 0)
        {
            Table mediumTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(mediumTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            ManagementPlanTable(doc, mediumPriority);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        if (lowPriority.Count > 0)
        {
            Table lowTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(lowTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            ManagementPlanTable(doc, lowPriority);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        // As in the other layout, only unplanned buckets count toward the "No issues detected"
        // message.
        if (highPriority.Count + mediumPriority.Count + lowPriority.Count == 0)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".",
                HorizontalAlignmentType.Justified, false, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        OfficeWordAPIUtil.RemoveNewlinesAtEndOfDocx(doc);

        // Snapshot mode stops here, so the planned buckets filled above are discarded.
        if (!isForCmmcReportSnapshot)
        {
            OfficeWordAPIUtil.AddPageBreakNew(doc);
            // This bookmark must keep the name that TableOfContent links to.
            OfficeWordAPIUtil.AddBookmark("PlannedIssues", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc,
                IL8NHelper._getstring(category, "S22", "CMMC Controls that the Organization Plans to Implement"),
                "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S23",
                    "During the assessment, the organization documented its plans to implement the necessary practices, safeguards, and mechanisms to meet the CMMC control requirements listed below."),
                HorizontalAlignmentType.Justified);

            if (plannedHighPriority.Count > 0)
            {
                Table highTable = OfficeWordAPIUtil.RiskTableHeaders("PlannedHigh");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(highTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                ManagementPlanTable(doc, plannedHighPriority);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            if (plannedMediumPriority.Count > 0)
            {
                Table mediumTable = OfficeWordAPIUtil.RiskTableHeaders("PlannedMedium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(mediumTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                ManagementPlanTable(doc, plannedMediumPriority);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            if (plannedLowPriority.Count > 0)
            {
                Table lowTable = OfficeWordAPIUtil.RiskTableHeaders("PlannedLow");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(lowTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                ManagementPlanTable(doc, plannedLowPriority);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            if (plannedHighPriority.Count + plannedMediumPriority.Count + plannedLowPriority.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(category, "S24", "No Planned issues detected."),
                    HorizontalAlignmentType.Justified, false, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }
    }


    /// <summary>
    /// Draws one bucket as a four-column table of score, recommendation text, severity and
    /// probability. Sort followed by Reverse changes the caller's list in place, leaving it in the
    /// reverse of IssueDetailComparer's order.
    /// </summary>
    private void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList)
    {
        issueList.Sort(new IssueDetailComparer());
        issueList.Reverse();
        // Relative column widths, in the same order as the header cells: score, recommendation,
        // severity, probability.
        var issueTables = new[] { 10, 60, 12, 20 };
        var issuesTable = OfficeWordAPIUtil.BasicTable();

        var headerParaArray = new Paragraph[4];
        headerParaArray[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Risk Score"),
            HorizontalAlignmentType.Center, true);
        headerParaArray[1] =
            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Recommendation"),
                HorizontalAlignmentType.Justified, true);
        headerParaArray[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Severity"),
            HorizontalAlignmentType.Center, true);
        headerParaArray[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Probability"),
            HorizontalAlignmentType.Center, true);
        // The header row is added before the loop, so it stays first even when the bucket holds a
        // single item.
        OfficeWordAPIUtil.CreateHeaderRow(headerParaArray, issueTables, "Center", issuesTable);

        foreach (var item in issueList)
        {
            var itemPara = new Paragraph[4];
            itemPara[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            var scoreString = OfficeWordAPIUtil.CreateRun(item.Score.ToString() ?? "", true);
            // The score is enlarged to DefaultFontSize plus 8 only when there is no mitigation
            // reason. Unplanned items with a reason are dropped before this method, so only
            // planned items can show the smaller score.
            if (string.IsNullOrEmpty(item.MitigationReason))
            {
                scoreString = OfficeWordAPIUtil.ChangeRunFont(scoreString, OfficeWordAPIUtil.DefaultFontSize + 8, true);
            }

            itemPara[0].Add(scoreString);

            itemPara[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified);
            // A non-empty Cfr goes first, as its own run followed by a line break, ahead of the
            // recommendation.
            if (!string.IsNullOrEmpty(item.Cfr))
            {
                var cfrRun = OfficeWordAPIUtil.CreateRun(item.Cfr, true);
                Run breakLine = OfficeWordAPIUtil.CreateRun("");
                breakLine.Add(new Break());
                itemPara[1].Add(cfrRun);
                itemPara[1].Add(breakLine);
            }

            // Prebuilt recommendation runs take priority. The plain Recommendation string is used
            // only when that list is null or empty.
            if (item.RecommendationRuns is { Count: > 0 })
            {
                foreach (var run in item.RecommendationRuns)
                {
                    itemPara[1].Add(run);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(item.Recommendation))
                {
                    itemPara[1].Add(OfficeWordAPIUtil.CreateRun(item.Recommendation));
                }
            }

            // breakLine1 puts two breaks before the additional-information block. breakLine2 puts
            // a single break after each item drawn in that block.
            Run breakLine1 = OfficeWordAPIUtil.CreateRun("");
            breakLine1.Add(new Break());
            breakLine1.Add(new Break());

            Run breakLine2 = OfficeWordAPIUtil.CreateRun("");
            breakLine2.Add(new Break());
            // addCount cycles 0, 1, 2 over the additional-information runs, so only the middle run
            // of each group of three is drawn. The runs at 0 and 2 are skipped, and the counter
            // resets at 2. Example: runs a, b, c, d, e, f draw only b and e.
            int addCount = 0;
            if (item.AdditionalInformationRuns is { Count: > 0 })
            {
                itemPara[1].Add(breakLine1);
                foreach (var run in item.AdditionalInformationRuns)
                {
                    // The font change is applied before the count check, so runs at positions 0
                    // and 2 are also passed through it even though they are then skipped.
                    var runCpy = OfficeWordAPIUtil.ChangeRunFont(run);
                    var padding = OfficeWordAPIUtil.CreateRun("     ");
                    var padding2 = OfficeWordAPIUtil.CreateRun("  ");
                    if (addCount == 1)
                    {
                        // A run whose strikethrough is explicitly False gets a checked box. A
                        // struck or unset run gets an empty box. Both paths leave addCount at 2:
                        // the checked path increments it itself and continues, and the other path
                        // falls through to the shared increment.
                        if (run.SingleStrikethrough == ExtendedBoolean.False)
                        {
                            var checkBox = OfficeWordAPIUtil.BoxWithCheckParagraph();
                            itemPara[1].Add(padding);
                            itemPara[1].Add(checkBox);
                            itemPara[1].Add(padding2);
                            itemPara[1].Add(runCpy);
                            itemPara[1].Add(breakLine2);
                            addCount += 1;
                            continue;
                        }

                        var box = OfficeWordAPIUtil.BoxParagraph();
                        itemPara[1].Add(padding);
                        itemPara[1].Add(box);
                        itemPara[1].Add(padding2);
                        itemPara[1].Add(runCpy);
                        itemPara[1].Add(breakLine2);
                    }
                    else if (addCount == 2)
                    {
                        addCount = 0;
                        continue;
                    }

                    addCount += 1;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(item.AdditionalInformation))
                {
                    itemPara[1].Add(breakLine1);
                    itemPara[1] = OfficeWordAPIUtil.CreateParagraph(item.AdditionalInformation,
                        HorizontalAlignmentType.Justified);
                }
                else
                {
                    // With no additional information of either kind, a single break ends the
                    // recommendation text.
                    itemPara[1].Add(breakLine2);
                }
            }

            // A mitigation reason is appended on a new line after a bold "Exception Explanation:"
            // label.
            if (!string.IsNullOrEmpty(item.MitigationReason))
            {
                Run breakLine3 = OfficeWordAPIUtil.CreateRun("");
                breakLine3.Add(new Break());

                Run explanationPara = OfficeWordAPIUtil.CreateRun(
                    IL8NHelper._getstring(category, "S15", "Exception Explanation") + ": ", true);
                Run mitigationReason = OfficeWordAPIUtil.CreateRun(item.MitigationReason);
                itemPara[1].Add(breakLine3);
                itemPara[1].Add(explanationPara);
                itemPara[1].Add(mitigationReason);
            }

            // Severity and probability cells use GetDescription, so they share the bucket
            // thresholds. For example, 60 shows the medium marker and 71 the high one.
            itemPara[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            itemPara[2].Add(GetDescription(item.Severity));
            itemPara[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            itemPara[3].Add(GetDescription(item.Probability));

            // Each item becomes one row. The finished table is added to the body only after every
            // row exists.
            OfficeWordAPIUtil.CreateRow(itemPara, issueTables, issuesTable);
        }

        doc.Body.Add(issuesTable);
    }

    /// <summary>
    /// Maps a number to a risk-level marker run using the same cut points as the bucketing: above
    /// 70 high, above 50 medium, and anything else low, including zero and negatives.
    /// </summary>
    private Run GetDescription(int num)
    {
        Run run = new();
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
    /// Writes section 1: a bookmark, then the numbered heading, then one of the two layouts. The
    /// bookmark is placed before the heading so the contents link lands on the heading.
    /// </summary>
    private void CMMCManagementPlan(WordDocument doc, List<IssueDetail> previousCMMCIssueDetail,
        List<IssueDetail> currentCMMCIssueDetail, string rundate)
    {
        OfficeWordAPIUtil.AddBookmark("cmmcmp", doc);
        OfficeWordAPIUtil.AddParagraphStyle(doc,
            "1 -" + IL8NHelper._getstring(category, "S7", "CMMC Risk Treatment Plan"), "Heading 1");
        OfficeWordAPIUtil.AddEmptyParagraph(doc);

        // A non-null previous list, even an empty one, selects the comparison layout. The
        // arguments are passed with current issues first, so the current issues are drawn while
        // the previous ones only trigger the change notice.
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
