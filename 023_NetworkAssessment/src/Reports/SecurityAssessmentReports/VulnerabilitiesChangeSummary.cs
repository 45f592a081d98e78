/*
 * Builds a Word report that compares a current and a previous set of OpenVas7Scan results and
 * saves it through a PageChunkManager. GenerateDocumentBytes sets the static reportName.
 * GenerateDocument then writes a cover page and one management plan per set, through
 * OutputManagementPlan, ManagementPlan and ManagementPlanTable, followed by the side-by-side
 * comparison sections. The plan builders fill the riskRows list of the
 * VulnerabilitiesChangeSummaryVariables passed by ref, and MergeVulRiskRows later joins both lists
 * by issue title, so both plans must be written before the merged summary table. GetTotals must
 * run first because its haveIssues flag decides which sections appear at all. Static fields such
 * as reportName and _reportStyle are shared by every call and read by the helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office.Word;
using NetworkAssessment.style;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word.Tables;
using System.Globalization;
using Vml = Independentsoft.Office.Vml;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Every member is static, so the fields below hold state that all report runs in the process
    /// share; the last assignment before a run is what that run sees.
    /// </summary>
    public class VulnerabilitiesChangeSummary
    {

        /// <summary>
        /// First argument to this report's localized string lookups; the chart labels and section
        /// headings borrowed from the scan detail report use their own category string instead.
        /// </summary>
        private static string category = "Security Vulnerabilities Summary Report";
        /// <summary>
        /// Report title read by the headers, by SummarySectionOnly and by
        /// AddNoVulnsFoundWithScanData. GenerateDocumentBytes sets it before building; a direct
        /// call to GenerateDocument keeps whatever value the previous run left here.
        /// </summary>
        public static string reportName = "";
        /// <summary>
        /// Assigned at the start of GenerateDocument and used there for page setup, headers and
        /// chart quality. GetSummaryPieChart takes a parameter with the same name, which hides this
        /// field inside that method.
        /// </summary>
        static IReportStyle _reportStyle = null;
        /// <summary>
        /// Passed to the page chunk manager after the document is saved; nothing in this class
        /// writes to it, so its entries come from callers.
        /// </summary>
        public static Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();

        /// <summary>
        /// SummarySectionOnly compares reportName against these two titles to choose the external,
        /// internal or generic "scan was performed" sentence, so they must stay the values
        /// GenerateDocumentBytes assigns.
        /// </summary>
        public static string extReportName = IL8N.IL8NHelper._getstring(category, "S45", "EXTERNAL VULNERABILITIES CHANGE SUMMARY"); 
        public static string intReportName = IL8N.IL8NHelper._getstring(category, "S46", "INTERNAL VULNERABILITIES CHANGE SUMMARY");
        
        /// <summary>
        /// Prefixes for appliance numbering. ManagementPlan uses them in the numbered appliance
        /// list, ManagementPlanTable in the node superscripts, and the host summary tables receive
        /// them too, so a tag such as C2 or P1 means the same appliance everywhere in one set.
        /// </summary>
        public static string currentSuperscriptPrefix = "C";
        public static string previousSuperscriptPrefix = "P";
        
        public const bool INSPECTOR2_OUTPUT_ENABLED = true;

        /// <summary>
        /// Chooses the title from isExternalReportSwitch before anything is built, because the
        /// headers, the cover and SummarySectionOnly all read the static reportName during
        /// GenerateDocument.
        /// </summary>
        public static byte[] GenerateDocumentBytes( PageChunkManager pcm, Customization.ReportTheme theme,IReportStyle reportStyle, OpenVas7Scan[] scans, bool isExternalReportSwitch, OpenVas7Scan[] oldscans)
        {
            if (isExternalReportSwitch)
                reportName = extReportName;
            else
                reportName = intReportName;
                        
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            GenerateDocument(pcm, theme, reportStyle, ms, scans, isExternalReportSwitch, oldscans);

            // Returns whatever the memory stream holds once GenerateDocument has returned.
            return ms.ToArray();
        }

        /// <summary>
        /// Joins the rows recorded by the two management plans, matching on exact, case-sensitive
        /// issueTitle equality. A matched pair takes title, summary and solution from the current
        /// row and scores and affected nodes from both rows; an unmatched row fills only its own
        /// side. Example: current A 9.0 and B 5.0, previous B 6.0 and C 7.5 give B (5.0 and 6.0),
        /// then A, then C; after sorting by current score the order is A, B, C.
        /// </summary>
        public static List<MergedVulRiskRow> MergeVulRiskRows(VulnerabilitiesChangeSummaryVariables currentVulnerabilitiesChangeSummaryVariables, VulnerabilitiesChangeSummaryVariables previousVulnerabilitiesChangeSummaryVariables)
        {
            List<MergedVulRiskRow> mergedVulRiskRowList = new List<MergedVulRiskRow>();

            List<VulRiskRow> currentRiskRows = currentVulnerabilitiesChangeSummaryVariables.riskRows;
            List<VulRiskRow> previousRiskRows = previousVulnerabilitiesChangeSummaryVariables.riskRows;
            
            // Titles seen in both sets; the two later passes skip these so a shared issue is not
            // listed again as current-only or previous-only.
            List<string> duplicateIssues = new List<string>();

            // in current and previous
            foreach (VulRiskRow currentVulRiskRow in currentRiskRows)
            {
                // Every matching pair adds a row. A title can be recorded more than once in one
                // set, because ManagementPlan may put the same issue into several severity tables,
                // and each such repeat yields another merged row.
                foreach (VulRiskRow previousVulRiskRow in previousRiskRows)
                {
                    if (currentVulRiskRow.issueTitle.Equals(previousVulRiskRow.issueTitle))
                    {
                        duplicateIssues.Add(currentVulRiskRow.issueTitle);
                        MergedVulRiskRow mergedVulRiskRow = new MergedVulRiskRow();
                        mergedVulRiskRow.currentCvss = currentVulRiskRow.cvss;
                        mergedVulRiskRow.previousCvss = previousVulRiskRow.cvss;
                        mergedVulRiskRow.issueTitle = currentVulRiskRow.issueTitle;
                        mergedVulRiskRow.issueSummary = currentVulRiskRow.issueSummary;
                        mergedVulRiskRow.solution = currentVulRiskRow.solution;
                        mergedVulRiskRow.currentAffectedNodesParagraph = currentVulRiskRow.affectedNodesParagraph;
                        mergedVulRiskRow.previousAffectedNodesParagraph = previousVulRiskRow.affectedNodesParagraph;
                        mergedVulRiskRow.currentAffectedNodesText = currentVulRiskRow.affectedNodesText;
                        mergedVulRiskRow.previousAffectedNodesText = previousVulRiskRow.affectedNodesText;
                        
                        mergedVulRiskRowList.Add(mergedVulRiskRow);
                    }
                }
            }

            // in current and not in previous
            foreach (VulRiskRow currentVulRiskRow in currentRiskRows)
            {
                // A current row whose title matched any previous row was already merged in the
                // first pass.
                if (duplicateIssues.Contains(currentVulRiskRow.issueTitle))
                    continue;

                MergedVulRiskRow mergedVulRiskRow = new MergedVulRiskRow();
                mergedVulRiskRow.currentCvss = currentVulRiskRow.cvss;
                mergedVulRiskRow.issueTitle = currentVulRiskRow.issueTitle;
                mergedVulRiskRow.issueSummary = currentVulRiskRow.issueSummary;
                mergedVulRiskRow.solution = currentVulRiskRow.solution;
                mergedVulRiskRow.currentAffectedNodesParagraph = currentVulRiskRow.affectedNodesParagraph;
                mergedVulRiskRow.currentAffectedNodesText = currentVulRiskRow.affectedNodesText;
                                
                mergedVulRiskRowList.Add(mergedVulRiskRow);
            }

            // in not current and in previous
            foreach (VulRiskRow previousVulRiskRow in previousRiskRows)
            {
                // Rows found only in the previous set; their current score, current nodes
                // paragraph and current nodes text are left unassigned.
                if (duplicateIssues.Contains(previousVulRiskRow.issueTitle))
                    continue;

                MergedVulRiskRow mergedVulRiskRow = new MergedVulRiskRow();
                mergedVulRiskRow.previousCvss = previousVulRiskRow.cvss;
                mergedVulRiskRow.issueTitle = previousVulRiskRow.issueTitle;
                mergedVulRiskRow.issueSummary = previousVulRiskRow.issueSummary;
                mergedVulRiskRow.solution = previousVulRiskRow.solution;
                mergedVulRiskRow.previousAffectedNodesParagraph = previousVulRiskRow.affectedNodesParagraph;
                mergedVulRiskRow.previousAffectedNodesText = previousVulRiskRow.affectedNodesText;

                mergedVulRiskRowList.Add(mergedVulRiskRow);
            }            

            // Highest current score first, ties broken by title in ordinal-agnostic default string
            // order; previous-only rows keep the default current score and so come after every row
            // whose current score is positive.
            mergedVulRiskRowList = mergedVulRiskRowList.OrderByDescending(a => a.currentCvss)
                         .ThenBy(a => a.issueTitle)
                         .ToList();

            List<MergedVulRiskRow> result = mergedVulRiskRowList;
            return result;
        }

        /// <summary>
        /// Writes the full comparison report: cover, one plan or placeholder per set, then, when
        /// either set has issues, the merged summary, host tables, severity charts, per-issue
        /// counts, OS charts, top-risk lists and one page per host. Exceptions inside the try are
        /// logged and not rethrown, so callers always see a normal return.
        /// </summary>
        public static void GenerateDocument(PageChunkManager pcm, Customization.ReportTheme theme, IReportStyle reportStyle, Stream outStream, OpenVas7Scan[] scans, bool isExternalReportSwitch, OpenVas7Scan[] oldscans)
        {
            // Saved before the try so the thread culture is restored after the try/catch, whether
            // or not building failed.
            CultureInfo prevCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            
            try
            {
                //  First we need to sort the scans so that they display correctly in the report
                List<OpenVas7Scan> sorter = new List<OpenVas7Scan>(scans);
                // Only the current set is sorted by IP; oldscans stays in input order, and the
                // previous-only host pages at the end follow that order.
                OpenVas7ScanComparerByIp scanComparer = new OpenVas7ScanComparerByIp();

                sorter.Sort(scanComparer);
                scans = sorter.ToArray();              

                // The style object is shared state; portrait mode and header padding are set on it
                // before headers and cover are built from it.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;

                // The theme is handed to the Word helper and chart helpers at construction.
                OfficeWordAPIUtil myWordDoc = new OfficeWordAPIUtil(theme);

                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // A fresh document with a single section whose margins come from the Word helper's
                // static setting.
                WordDocument doc = new WordDocument();
                Independentsoft.Office.Word.Sections.PageMargins pageMargins = OfficeWordAPIUtil.Margins;

                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = pageMargins;

                // orientationLandscape is a local false, so the portrait branch always runs and
                // landscapeStretchMultiplier stays 1, which keeps every bar chart at width 640
                // below.
                bool orientationLandscape = false;
                decimal landscapeStretchMultiplier = 1;
                if (!orientationLandscape)
                {
                    section.PageSize = _reportStyle.GetPortraitPageSize();
                }
                else
                {
                    _reportStyle.IsLandscape = true;
                    section.PageSize = _reportStyle.GetLandscapePageSize();
                    landscapeStretchMultiplier = (decimal)1.4;
                }

                // The section must be attached before styles, headers and cover are added to the
                // document.
                doc.Body.Section = section;

                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                //addHeaders
                _reportStyle.SetHeadersAndFooters(doc, reportName, IL8N.IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));
                // Two-line title list is set on the shared style just before the cover table is
                // added from that same style.
                _reportStyle.ReportName = (new List<string> { IL8N.IL8NHelper._getstring(category, "S4", "Security Assessment"), reportName });

                // The cover is followed by a page break so the first summary starts on its own
                // page.
                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // Both start empty. GetTotals fills the counts and haveIssues here, while riskRows
                // is filled later by ManagementPlanTable while each plan is written.
                VulnerabilitiesChangeSummaryVariables currentVulnerabilitiesChangeSummaryVariables = new VulnerabilitiesChangeSummaryVariables();
                VulnerabilitiesChangeSummaryVariables previousVulnerabilitiesChangeSummaryVariables = new VulnerabilitiesChangeSummaryVariables();
                
                GetTotals(scans, ref currentVulnerabilitiesChangeSummaryVariables);
                GetTotals(oldscans, ref previousVulnerabilitiesChangeSummaryVariables);
               
                bool noScansForCurrent = false;
                bool noScansForPrevious = false;

                // A null set and an empty set get different messages; both set noScansForCurrent,
                // which stops a management plan from being built for this side.
                if (scans == null)
                {
                    SummarySectionOnly(isExternalReportSwitch, doc, scans, reportName, true);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S34", "No current vulnerability data available."), HorizontalAlignmentType.Left, false, true);
                    noScansForCurrent = true;
                }

                if (scans != null)
                {
                    // An empty array counts as no scans even though GetTotals has already run on
                    // it, leaving every total at 0.
                    if (scans.Length < 1)
                    {
                        SummarySectionOnly(isExternalReportSwitch, doc, scans, reportName, true);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S35", "No current vulnerabilities detected."), HorizontalAlignmentType.Left, false, true);
                        noScansForCurrent = true;
                    }
                }

                // for current scans (vulnerability scan 1)
                if (!noScansForCurrent)
                {
                    // haveIssues is true even when only false positives were counted; such a set
                    // still goes through OutputManagementPlan, which then writes no severity table
                    // if no result scores above zero.
                    if (currentVulnerabilitiesChangeSummaryVariables.haveIssues)
                    {
                        OutputManagementPlan(scans, pcm, isExternalReportSwitch, ref doc, true, ref currentVulnerabilitiesChangeSummaryVariables, currentSuperscriptPrefix);
                    }
                    else
                    {
                        // Without issues the heading is written without the "scan was performed"
                        // sentence, because AddNoVulnsFoundWithScanData supplies its own text and
                        // the list of scanned IPs.
                        SummarySectionOnlyWithoutScanPerformedText(isExternalReportSwitch, doc, scans, reportName, true);
                        AddNoVulnsFoundWithScanData(doc, scans, reportStyle, reportName);
                    }
                }

                // for previous scans (vulnerability scan 2)
                if (oldscans == null)
                {
                    // The previous set gets the same null and empty handling, each placeholder
                    // starting on a new page.
                    OfficeWordAPIUtil.AddPageBreak(doc);

                    SummarySectionOnly(isExternalReportSwitch, doc, oldscans, reportName, false);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S36", "No previous vulnerability data available."), HorizontalAlignmentType.Left, false, true);
                    noScansForPrevious = true;
                }

                if (oldscans != null)
                {
                    if (oldscans.Length < 1)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);

                        SummarySectionOnly(isExternalReportSwitch, doc, oldscans, reportName, false);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S37", "No previous vulnerabilities detected."), HorizontalAlignmentType.Left, false, true);
                        noScansForPrevious = true;
                    }
                }

                // Only when one of the sets is missing, the proofing marks are switched to visible
                // and the proof state is marked clean.
                if(noScansForCurrent || noScansForPrevious)
                {
                    //settings
                    doc.Settings.HideGrammaticalErrors = Independentsoft.Office.ExtendedBoolean.False;
                    doc.Settings.HideSpellingErrors = Independentsoft.Office.ExtendedBoolean.False;
                    doc.Settings.ProofState = new Independentsoft.Office.Word.ProofState();
                    doc.Settings.ProofState.GrammaticalCheckingState = Independentsoft.Office.Word.ProofStateType.Clean;
                    doc.Settings.ProofState.SpellCheckingState = Independentsoft.Office.Word.ProofStateType.Clean;
                }

                // The previous plan starts on a new page and uses the P prefix, so its appliance
                // numbers stay distinct from the current plan's C numbers.
                if(!noScansForPrevious)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    if (previousVulnerabilitiesChangeSummaryVariables.haveIssues)
                    {                        
                        OutputManagementPlan(oldscans, pcm, isExternalReportSwitch, ref doc, false, ref previousVulnerabilitiesChangeSummaryVariables, previousSuperscriptPrefix);
                    }
                    else
                    {
                        SummarySectionOnlyWithoutScanPerformedText(isExternalReportSwitch, doc, oldscans, reportName, false);
                        AddNoVulnsFoundWithScanData(doc, oldscans, reportStyle, reportName);
                    }
                }

                // The comparison sections run only when at least one set has issues; otherwise the
                // document ends after the two summaries.
                if (previousVulnerabilitiesChangeSummaryVariables.haveIssues || currentVulnerabilitiesChangeSummaryVariables.haveIssues)
                {
                    // Both riskRows lists are complete here, because each plan, when there was
                    // one, was written above.
                    List<MergedVulRiskRow> mergedVulRiskRowList = MergeVulRiskRows(currentVulnerabilitiesChangeSummaryVariables, previousVulnerabilitiesChangeSummaryVariables);
                    
                    // showRecommendations is a local false, so this flat per-issue listing is
                    // never written; the merged table below is the only place the merged rows
                    // appear.
                    bool showRecommendations = false; // because this is for two sets of reports
                    if (showRecommendations)
                    {
                        foreach (MergedVulRiskRow mergedVulRiskRow in mergedVulRiskRowList)
                        {
                            // current vulns
                            OfficeWordAPIUtil.AddPara(doc, mergedVulRiskRow.currentCvss.ToString());
                            OfficeWordAPIUtil.AddPara(doc, mergedVulRiskRow.issueTitle);
                            OfficeWordAPIUtil.AddPara(doc, mergedVulRiskRow.issueSummary);
                            OfficeWordAPIUtil.AddPara(doc, mergedVulRiskRow.solution);

                            OfficeWordAPIUtil.AddPara(doc, "Current Affected Nodes");
                            doc.Body.Add(mergedVulRiskRow.currentAffectedNodesParagraph);

                            OfficeWordAPIUtil.AddPara(doc, "Previous Affected Nodes");
                            doc.Body.Add(mergedVulRiskRow.previousAffectedNodesParagraph);

                            OfficeWordAPIUtil.AddPara(doc, "Previous CVSS");
                            OfficeWordAPIUtil.AddPara(doc, mergedVulRiskRow.previousCvss.ToString());

                            OfficeWordAPIUtil.AddEmptyPara(doc);
                        }
                    }

                    // current and previous
                    String titleRiskHeader = IL8N.IL8NHelper._getstring(category, "S12", "Summary");
                    // The heading helper also starts a new page, so the merged table does not
                    // share a page with the last plan.
                    OfficeWordAPIUtil.AddPageBreakH1(doc, titleRiskHeader, "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    Table riskMgmntTable = OfficeWordAPIUtil.BasicTable();

                    // Five widths summing to 100, one per header paragraph in the order listed
                    // below.
                    int[] columnWidths = { 10, 48, 15, 16, 11 };
                    Independentsoft.Office.Word.Paragraph CVSSParagraph = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S40", "Current CVSS"), HorizontalAlignmentType.Center, true, false);
                    Independentsoft.Office.Word.Paragraph issueParagraph = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S42", "Issue"), HorizontalAlignmentType.Left, true, false);
                    Independentsoft.Office.Word.Paragraph currentNodesAffectedParagraph = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S43", "Current Nodes Affected"), HorizontalAlignmentType.Left, true, false);
                    Independentsoft.Office.Word.Paragraph previousNodesAffectedParagraph = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S44", "Previous Nodes Affected"), HorizontalAlignmentType.Left, true, false);
                    Independentsoft.Office.Word.Paragraph previousCVSSParagraph = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S41", "Previous CVSS"), HorizontalAlignmentType.Center, true, false);
          
                    Independentsoft.Office.Word.Paragraph[] headerRowDataAC = new Independentsoft.Office.Word.Paragraph[] { CVSSParagraph, issueParagraph, currentNodesAffectedParagraph, previousNodesAffectedParagraph, previousCVSSParagraph };
                    // The header row is created against riskMgmntTable; rows built afterwards are
                    // added to the same table.
                    OfficeWordAPIUtil.CreateHeaderRow(headerRowDataAC, columnWidths,"", riskMgmntTable);

                    foreach (MergedVulRiskRow mergedVulRiskRow in mergedVulRiskRowList)
                    {
                        // The score cells pass 28 as the size, like the plan tables. The two nodes
                        // columns reuse the paragraph objects built in ManagementPlanTable; for a
                        // one-sided row the other side's paragraph was never assigned by
                        // MergeVulRiskRows.
                        Independentsoft.Office.Word.Paragraph[] rowDataAC = new Independentsoft.Office.Word.Paragraph[] {
                            OfficeWordAPIUtil.CreateParagraph(28, mergedVulRiskRow.currentCvss.ToString(), HorizontalAlignmentType.Center, true, false),
                            OfficeWordAPIUtil.CreateParagraph( mergedVulRiskRow.issueTitle, HorizontalAlignmentType.Left, true, false),
                            mergedVulRiskRow.currentAffectedNodesParagraph, 
                            mergedVulRiskRow.previousAffectedNodesParagraph, 
                            OfficeWordAPIUtil.CreateParagraph(28, mergedVulRiskRow.previousCvss.ToString(), HorizontalAlignmentType.Center, true, false)
                        };

                        Independentsoft.Office.Word.Tables.Row row = OfficeWordAPIUtil.CreateRow(rowDataAC, columnWidths, riskMgmntTable, 0);

                        // Content[1] is the Issue cell; summary and solution are added under the
                        // title there instead of taking columns of their own.
                        Cell cell = (Cell)row.Content[1];
                        cell.Add(OfficeWordAPIUtil.CreateParagraph( mergedVulRiskRow.issueSummary));
                        cell.Add(OfficeWordAPIUtil.CreateParagraph( mergedVulRiskRow.solution));                        
                    }
                                        
                    // The table is added to the body only after all rows exist.
                    doc.Body.Add(riskMgmntTable);

                    OfficeWordAPIUtil.AddPageBreakH1(doc, IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S15", "Host Issue Summary"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    
                    // Passed as true to both host tables regardless of isExternalReportSwitch.
                    bool isExternalReportBool = true;

                    // current scans
                    Table head2Table = VulnerbilityScanDetailReport.AddSummaryHostsTable(doc, scans, isExternalReportBool, IL8N.IL8NHelper._getstring(category, "S9999", "Current Host Issue Summary"), currentSuperscriptPrefix);
                    
                    // The current host table is given the C prefix, the same one the current plan
                    // used for its appliance list.
                    doc.Body.Add(head2Table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                    // previous scans
                    Table prevTable = VulnerbilityScanDetailReport.AddSummaryHostsTable(doc, oldscans, isExternalReportBool, IL8N.IL8NHelper._getstring(category, "S9999", "Previous Host Issue Summary"), previousSuperscriptPrefix);

                    doc.Body.Add(prevTable);

                    #region HighVulnSeverity

                    OfficeWordAPIUtil.AddPageBreakH1(doc, IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S25", "Issues by Severity"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // current scans
                    Dictionary<string, int> chartDict = new Dictionary<string, int>();
                    // Chart data for the four severity totals from GetTotals, keyed by their
                    // localized labels.
                    chartDict.Add(IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S4", "High"), currentVulnerabilitiesChangeSummaryVariables.totalHigh);
                    chartDict.Add(IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S5", "Medium"), currentVulnerabilitiesChangeSummaryVariables.totalMedium);
                    chartDict.Add(IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S6", "Low"), currentVulnerabilitiesChangeSummaryVariables.totalLow);
                    chartDict.Add(IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S7", "False Positive"), currentVulnerabilitiesChangeSummaryVariables.totalFalsePositive);

                    string chartTitle = IL8N.IL8NHelper._getstring(category, "S9999", "Current Issues by Severity");

                    // One bar chart style is drawn per quality setting; a quality other than these
                    // three adds no bar chart. The two larger styles are scaled to width 640 and a
                    // third of the bitmap height, e.g. a 900-pixel-high bitmap gets height 300
                    // when the multiplier is 1.
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap bar = ChartsAndGraphs.VulnerabilityChart(chartDict, chartTitle);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bar, HorizontalAlignmentType.Left));
                        bar.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap barsmall = ChartsAndGraphs.VulnerabilityChartBigger(chartDict, chartTitle, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barsmall, (int)(landscapeStretchMultiplier * 640), (int)(landscapeStretchMultiplier * barsmall.Height / 3), HorizontalAlignmentType.Left));
                        barsmall.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap barsmall = ChartsAndGraphs.VulnerabilityChartBigger(chartDict, chartTitle, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barsmall, (int)(landscapeStretchMultiplier * 640), (int)(landscapeStretchMultiplier * barsmall.Height / 3), HorizontalAlignmentType.Left));
                        barsmall.Dispose();
                    }

                    // The pie for the same totals follows the bar chart; categories with a zero
                    // count are left out of the pie.
                    GetSummaryPieChart(doc, reportStyle, currentVulnerabilitiesChangeSummaryVariables);

                    // previous scans
                    Dictionary<string, int> chartDict2 = new Dictionary<string, int>();
                    // Same chart pair for the previous set, placed after the current pie so the
                    // two sets appear one after the other.
                    chartDict2.Add(IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S4", "High"), previousVulnerabilitiesChangeSummaryVariables.totalHigh);
                    chartDict2.Add(IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S5", "Medium"), previousVulnerabilitiesChangeSummaryVariables.totalMedium);
                    chartDict2.Add(IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S6", "Low"), previousVulnerabilitiesChangeSummaryVariables.totalLow);
                    chartDict2.Add(IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S7", "False Positive"), previousVulnerabilitiesChangeSummaryVariables.totalFalsePositive);

                    string chartTitle2 = IL8N.IL8NHelper._getstring(category, "S9999", "Previous Issues by Severity");

                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap bar = ChartsAndGraphs.VulnerabilityChart(chartDict2, chartTitle2);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bar, HorizontalAlignmentType.Left));
                        bar.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap barsmall = ChartsAndGraphs.VulnerabilityChartBigger(chartDict2, chartTitle2, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barsmall, (int)(landscapeStretchMultiplier * 640), (int)(landscapeStretchMultiplier * barsmall.Height / 3), HorizontalAlignmentType.Left));
                        barsmall.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap barsmall = ChartsAndGraphs.VulnerabilityChartBigger(chartDict2, chartTitle2, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barsmall, (int)(landscapeStretchMultiplier * 640), (int)(landscapeStretchMultiplier * barsmall.Height / 3), HorizontalAlignmentType.Left));
                        barsmall.Dispose();
                    }

                    // The previous pie closes the severity section before the per-issue counts
                    // start on a new page.
                    GetSummaryPieChart(doc, reportStyle, previousVulnerabilitiesChangeSummaryVariables); 
                    
                    OfficeWordAPIUtil.AddPageBreakH1(doc, IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S24", "# Issues by NVT"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // Counts High, Medium and Low results per issue name across all current hosts;
                    // each result adds one, so an issue reported on three hosts counts 3. Any
                    // other severity string is skipped. Names are used as stored, without the Trim
                    // that OutputManagementPlan applies.
                    Dictionary<string, int> currentNvtTotalDictionary = new Dictionary<string, int>();                   
                    foreach (OpenVas7Scan scan in scans)
                    {
                        foreach (OpenVas7Nvt nvt in scan.nvtList)
                        {
                            foreach (OpenVas7Result result in nvt.resultList)
                            {
                                if (result.severity != "High" && result.severity != "Medium" && result.severity != "Low")
                                {
                                    // exclude non-comformant results
                                    continue;
                                }

                                if (currentNvtTotalDictionary.ContainsKey(nvt.nvtName))
                                    currentNvtTotalDictionary[nvt.nvtName] += 1;
                                else
                                    currentNvtTotalDictionary.Add(nvt.nvtName, 1);                                
                            }
                        }
                    }

                    // Copied to a list so it can be ordered: count descending, then name
                    // ascending, so row i of the table shows the i-th most frequent current issue.
                    List<KeyValuePair<string, int>> listDict = new List<KeyValuePair<string, int>>();
                    foreach (KeyValuePair<string, int> kvp in currentNvtTotalDictionary)
                    {
                        listDict.Add(kvp);
                    }
                    listDict = listDict.OrderByDescending(o => o.Value).ThenBy(p => p.Key).ToList();

                    Dictionary<string, int> previousNvtTotalDictionary = new Dictionary<string, int>();
                    // Same count for the previous set; it is sorted the same way into listDict2.
                    foreach (OpenVas7Scan scan in oldscans)
                    {
                        foreach (OpenVas7Nvt nvt in scan.nvtList)
                        {
                            foreach (OpenVas7Result result in nvt.resultList)
                            {
                                if (result.severity != "High" && result.severity != "Medium" && result.severity != "Low")
                                {
                                    // exclude non-comformant results
                                    continue;
                                }

                                if (previousNvtTotalDictionary.ContainsKey(nvt.nvtName))
                                    previousNvtTotalDictionary[nvt.nvtName] += 1;
                                else
                                    previousNvtTotalDictionary.Add(nvt.nvtName, 1); 
                            }
                        }
                    }

                    List<KeyValuePair<string, int>> listDict2 = new List<KeyValuePair<string, int>>();
                    foreach (KeyValuePair<string, int> kvp in previousNvtTotalDictionary)
                    {
                        listDict2.Add(kvp);
                    }
                    listDict2 = listDict2.OrderByDescending(o => o.Value).ThenBy(p => p.Key).ToList();

                    // One table holds both sets side by side rather than two separate tables.
                    Table nvtTable = OfficeWordAPIUtil.BasicTable();

                    // Four widths summing to 100: issue and count for the current set, then issue
                    // and count for the previous set.
                    int[] myColumnWidths = { 42, 8, 42, 8 };          
                    
                    Independentsoft.Office.Word.Paragraph currentIssue = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S9999", "Current Issue"), HorizontalAlignmentType.Left, true, false);
                    Independentsoft.Office.Word.Paragraph currentCountRIssue = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S50", "Count"), HorizontalAlignmentType.Center, true, false);
                    
                    Independentsoft.Office.Word.Paragraph previousIssue = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S9999", "Previous Issue"), HorizontalAlignmentType.Left, true, false);
                    Independentsoft.Office.Word.Paragraph previousCountRIssue = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S50", "Count"), HorizontalAlignmentType.Center, true, false);

                    Independentsoft.Office.Word.Paragraph[] headerRowDataNVT = new Independentsoft.Office.Word.Paragraph[] { currentIssue, currentCountRIssue, previousIssue, previousCountRIssue };
                    OfficeWordAPIUtil.CreateHeaderRow(headerRowDataNVT, myColumnWidths, "", nvtTable);
                    
                    // Rows run to the longer list and the shorter side is padded with empty cells.
                    // Example: 3 current issues and 1 previous give 3 rows, rows 2 and 3 having
                    // blank previous cells. With both lists empty only the header row is written.
                    int maxSize = Math.Max(currentNvtTotalDictionary.Count, previousNvtTotalDictionary.Count);
                    int maxSizeMinusOne = maxSize - 1;

                    if (maxSize > 0)
                    {
                        for (int i = 0; i <= maxSizeMinusOne; i++)
                        {
                            Independentsoft.Office.Word.Paragraph[] rowDataNVT = new Independentsoft.Office.Word.Paragraph[] { };

                            // listDict has exactly one entry per dictionary key, so an index below
                            // the dictionary count is always in range.
                            if (i <= currentNvtTotalDictionary.Count - 1)
                                rowDataNVT = new Independentsoft.Office.Word.Paragraph[] { OfficeWordAPIUtil.CreateParagraph(listDict[i].Key, HorizontalAlignmentType.Left, false, false), OfficeWordAPIUtil.CreateParagraph("" + listDict[i].Value, HorizontalAlignmentType.Center, false, false) };
                            else
                                rowDataNVT = new Independentsoft.Office.Word.Paragraph[] { OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false), OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false) };

                            // The previous pair is appended after the current pair, giving four
                            // cells in header order.
                            if (i <= previousNvtTotalDictionary.Count - 1)
                                rowDataNVT = rowDataNVT.Concat(new Independentsoft.Office.Word.Paragraph[] { OfficeWordAPIUtil.CreateParagraph(listDict2[i].Key, HorizontalAlignmentType.Left, false, false), OfficeWordAPIUtil.CreateParagraph("" + listDict2[i].Value, HorizontalAlignmentType.Center, false, false) }).ToArray();
                            else
                                rowDataNVT = rowDataNVT.Concat(new Independentsoft.Office.Word.Paragraph[] { OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false), OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false) }).ToArray();

                            // Content[1] is the current Count cell, the last cell of the current
                            // half.
                            Independentsoft.Office.Word.Tables.Row row = OfficeWordAPIUtil.CreateRow(rowDataNVT, myColumnWidths, nvtTable, 0);
                            // border between the current and previous sides
                            Cell localCell = (Cell)row.Content[1];
                            RightBorder localCellBorder = new RightBorder();
                            localCellBorder.Style = StandardBorderStyle.Single;
                            localCellBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                            localCell.RightBorder = localCellBorder;
                        }

                    }

                    
                    doc.Body.Add(nvtTable);

                    // OS charts and top-risk lists each show the current set first, then the
                    // previous set, under one shared heading.
                    OfficeWordAPIUtil.AddPageBreakH1(doc, IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S22", "Detected Operating Systems"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    
                    VulnerbilityScanDetailReport.AddOsCharts(doc, scans, _reportStyle, IL8N.IL8NHelper._getstring(category, "S9999", "Current Detected Operating Systems"), true);


                    VulnerbilityScanDetailReport.AddOsCharts(doc, oldscans, _reportStyle, IL8N.IL8NHelper._getstring(category, "S9999", "Previous Detected Operating Systems"), true);

                    
                    OfficeWordAPIUtil.AddPageBreakH1(doc, IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S13", "Top Highest Risk"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    
                    VulnerbilityScanDetailReport.AddTopHighestRiskByCvssScore(doc, scans, _reportStyle, IL8N.IL8NHelper._getstring(category, "S9999", "Current Top Highest Risk"), true);
                    
                    VulnerbilityScanDetailReport.AddTopHighestRiskByCvssScore(doc, oldscans, _reportStyle, IL8N.IL8NHelper._getstring(category, "S9999", "Previous Top Highest Risk"), true);

                    //Build a list of IPs that are not in duplicate list and two other lists for merging.
                    List<string> currentIPsOnlyScannedList = new List<string>();
                    // An IP enters comparisonIPsScannedList once per matching pair, so a repeated
                    // IP can appear more than once; below it is only tested with Contains.
                    List<string> previousIPsOnlyScannedList = new List<string>();
                    List<string> comparisonIPsScannedList = new List<string>();
                    foreach (OpenVas7Scan item in scans)
                    {
                        foreach (OpenVas7Scan item2 in oldscans)
                        {
                            if (item.ip.Equals(item2.ip))
                            {
                                comparisonIPsScannedList.Add(item.ip);
                            }
                        }
                    }

                    // in current not previous
                    foreach (OpenVas7Scan item in scans)
                    {
                        if (!comparisonIPsScannedList.Contains(item.ip))
                        {
                            currentIPsOnlyScannedList.Add(item.ip);
                        }
                    }

                    // in previous not in current
                    foreach (OpenVas7Scan item in oldscans)
                    {
                        if (!comparisonIPsScannedList.Contains(item.ip))
                        {
                            previousIPsOnlyScannedList.Add(item.ip);
                        }
                    }

                    
                    // Host pages come in three groups: hosts in both sets in the current set's
                    // sorted IP order, then current-only hosts, then previous-only hosts in the
                    // previous set's input order.
                    foreach (OpenVas7Scan item in scans)
                    {
                        if (comparisonIPsScannedList.Contains(item.ip))
                        {
                            // If several previous scans share this IP, the loop keeps the last
                            // one. It is set by the end of the loop, because the IP could only
                            // reach comparisonIPsScannedList through a match with some previous
                            // scan.
                            OpenVas7Scan tempScanComparison = null;
                            foreach (OpenVas7Scan item2 in oldscans)
                            {
                                if (item.ip.Equals(item2.ip))
                                {
                                    tempScanComparison = item2;
                                }
                            }


                            string IPString = item.ip;
                            // The page heading shows "ip (hostname)" when a hostname is set; the
                            // plans build "ip(hostname)" without the space.
                            if (item.hostname != "")
                                IPString = IPString + " (" + item.hostname + ")";

                            OfficeWordAPIUtil.AddPageBreakH1(doc, IPString + IL8N.IL8NHelper._getstring(category, "S9999", " (in Current and Previous)"), "Heading 1");

                            // Each side's scanner id is printed only when present, tagged with
                            // which set it came from.
                            if (!string.IsNullOrEmpty(item.ndaId))
                            {
                                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(16, VulnerabilitiesSummaryReport.scannedByText() + item.ndaId + IL8N.IL8NHelper._getstring(category, "S9999", " (in Current)"), HorizontalAlignmentType.Left, false, false));
                            }

                            if (!string.IsNullOrEmpty(tempScanComparison.ndaId))
                            {

                                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(16, VulnerabilitiesSummaryReport.scannedByText() + tempScanComparison.ndaId + IL8N.IL8NHelper._getstring(category, "S9999", " (in Previous)"), HorizontalAlignmentType.Left, false, false));
                            }

                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                            // The both-sets table gets the two matching scans plus both full scan
                            // arrays.
                            VulnerbilityScanDetailReport.AddBothScanTable(doc, item, scans, tempScanComparison, oldscans);
                        }
                    }
                    // Current-only hosts get a single-set table and an untagged scanner id line.
                    foreach (OpenVas7Scan item in scans)
                    {
                        // do only in current scan
                        if (!comparisonIPsScannedList.Contains(item.ip))
                        {
                            string IPString = item.ip;
                            if (item.hostname != "")
                                IPString = IPString + " (" + item.hostname + ")";

                            OfficeWordAPIUtil.AddPageBreakH1(doc, IPString + IL8N.IL8NHelper._getstring(category, "S9999", " (in Current)"), "Heading 1");

                            if (!string.IsNullOrEmpty(item.ndaId))
                            {
                                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(16, VulnerabilitiesSummaryReport.scannedByText() + item.ndaId, HorizontalAlignmentType.Left, false, false));
                            }

                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                            VulnerbilityScanDetailReport.AddScanTable(doc, item, scans);
                        }
                    }
                    // Previous-only hosts follow the same layout, drawing on the previous scan
                    // array.
                    foreach (OpenVas7Scan item in oldscans)
                    {
                        // do only in previous scan
                        if (!comparisonIPsScannedList.Contains(item.ip))
                        {
                            string IPString = item.ip;
                            if (item.hostname != "")
                                IPString = IPString + " (" + item.hostname + ")";

                            OfficeWordAPIUtil.AddPageBreakH1(doc, IPString + IL8N.IL8NHelper._getstring(category, "S9999", " (in Previous)"), "Heading 1");

                            if (!string.IsNullOrEmpty(item.ndaId))
                            {
                                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(16, VulnerabilitiesSummaryReport.scannedByText() + item.ndaId, HorizontalAlignmentType.Left, false, false));
                            }


                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                            VulnerbilityScanDetailReport.AddScanTable(doc, item, oldscans);
                        }
                    }
                               
                    #endregion
                    
                }
                
                // Saving happens only if every step above completed without an exception.
                pcm.SaveChunk(doc);

                // Runs after SaveChunk and receives the shared static bookmark dictionary.
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
                
            }
            catch (Exception e)
            {
                // Failures are only logged; if the exception came before SaveChunk, no chunk is
                // saved for this report.
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }
            Thread.CurrentThread.CurrentCulture = prevCulture;
        }

        public static void OutputManagementPlan(OpenVas7Scan[] scans, PageChunkManager pcm, bool isExternalReportSwitch, ref WordDocument doc, bool isCurrent,
            ref VulnerabilitiesChangeSummaryVariables vulnerabilitiesChangeSummaryVariables, string superscriptPrefix)
        {

            Dictionary<string, string> dictIps = new Dictionary<string, string>();
            // all ips with issues
            //  + get issues - used for building issue information
            List<OpenVas7Nvt> issueList = new List<OpenVas7Nvt>();
            // Rebuilt per scan inside the loop; concatenatedIps only holds the entry being
            // updated.
            string ipWithIssuesOutputString = string.Empty;
            string concatenatedIps = string.Empty;

            foreach (OpenVas7Scan scan in scans)
            {
                // The IP is trimmed and a non-empty hostname is appended in parentheses with no
                // space before it.
                ipWithIssuesOutputString = scan.ip.Trim();
                if (!string.IsNullOrEmpty(scan.hostname))
                    ipWithIssuesOutputString = ipWithIssuesOutputString + "(" + scan.hostname.Trim() + ")";

                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    // The first host reporting a name creates the entry; later hosts extend it.
                    if (!dictIps.ContainsKey(nvt.nvtName.Trim()))
                    {
                        if (!string.IsNullOrEmpty(scan.ndaId))
                        {
                            dictIps.Add(nvt.nvtName.Trim(), ipWithIssuesOutputString + "@" + scan.ndaId);
                        }
                        else
                        {
                            dictIps.Add(nvt.nvtName.Trim(), ipWithIssuesOutputString);
                        }
                    }
                    else
                    {
                        concatenatedIps = dictIps[nvt.nvtName.Trim()];
                        // Substring test against the whole joined string: a host whose text
                        // already appears anywhere in it is not appended again, even when its
                        // ndaId differs.
                        if (!concatenatedIps.Contains(ipWithIssuesOutputString.Trim()))
                        {
                            if (!string.IsNullOrEmpty(scan.ndaId))
                            {
                                concatenatedIps = concatenatedIps + ", " + ipWithIssuesOutputString + "@" + scan.ndaId;
                            }
                            else
                            {
                                concatenatedIps = concatenatedIps + ", " + ipWithIssuesOutputString;
                            }
                            dictIps[nvt.nvtName.Trim()] = concatenatedIps;
                        }
                    }

                    // Only the first NVT object seen for each trimmed name is kept, so later steps
                    // read that object's results and ignore other hosts' results for the same
                    // issue.
                    bool nvtAlreadyInIssueList =  issueList.Any(item => item.nvtName.Trim() == nvt.nvtName.Trim());
                    if(!nvtAlreadyInIssueList)
                        issueList.Add(nvt);
                }
            }

            // Every name in issueList has a key in dictIps built in the same loop, which
            // ManagementPlanTable relies on when it looks up hosts by name.
            ManagementPlan(pcm, ref doc, issueList, dictIps, isExternalReportSwitch, scans, isCurrent, ref vulnerabilitiesChangeSummaryVariables, superscriptPrefix);
        }

        /// <summary>
        /// Writes the "no issues" sentence, preceded by an external or internal scan sentence when
        /// reportName equals one of the two detail-report titles, then lists each scanned IP with
        /// its run time.
        /// </summary>
        public static void AddNoVulnsFoundWithScanData(Independentsoft.Office.Word.WordDocument doc, OpenVas7Scan[] scans, IReportStyle reportStyle, string reportName)
        {
            // Add blank result
            Independentsoft.Office.Word.Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S21", "No issues were identified during the scan."), HorizontalAlignmentType.Left, false, false);

            // Append scan type text
            if (reportName.Equals( IL8N.IL8NHelper._getstring(category, "S2", "External Vulnerability Scan Detail Report")))
            {
                Independentsoft.Office.Word.Paragraph paragraph2 = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S17", "An External Vulnerability Scan was performed on the IP addresses below."), HorizontalAlignmentType.Left, false, false);
                doc.Body.Add(paragraph2);
                doc.Body.Add(paragraph);
            }
            else if (reportName.Equals( IL8N.IL8NHelper._getstring(category, "S38", "Internal Vulnerability Scan Detail Report")))
            {
                Independentsoft.Office.Word.Paragraph paragraph2 = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S18", "An Internal Vulnerability Scan was performed on the IP addresses below."), HorizontalAlignmentType.Left, false, false);
                doc.Body.Add(paragraph2);
                doc.Body.Add(paragraph);
            }
            else
            {
                doc.Body.Add(paragraph);
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // Append IP Addresses at bottom
            Independentsoft.Office.Word.Paragraph paragraph3 = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S19", "IP Addresses Scanned"), HorizontalAlignmentType.Left, true, false);
            doc.Body.Add(paragraph3);

            // Null scans and scans without an IP are skipped.
            foreach (OpenVas7Scan scan in scans)
            {
                if (scan != null)
                {
                    if (!string.IsNullOrEmpty(scan.ip))
                    {
                        string date = "";
                        // The cast or the formatting may throw, e.g. when runDate holds no value;
                        // the exception is swallowed and the IP is then written without a time.
                        try
                        {
                            System.DateTime runDate = (System.DateTime)scan.runDate;
                            date = reportStyle.GetDateFormattedWithTime(runDate.ToString());
                        }
                        catch (Exception)
                        {
                        }

                        // An empty formatted date also falls back to the bare IP.
                        if (date.Length > 0)
                        {
                            Independentsoft.Office.Word.Paragraph paragraph4 = OfficeWordAPIUtil.CreateParagraph( scan.ip +  IL8N.IL8NHelper._getstring(category, "S20", " at ") + date, HorizontalAlignmentType.Left, false, false);
                            doc.Body.Add(paragraph4);
                        }
                        else
                        {
                            Independentsoft.Office.Word.Paragraph paragraph5 = OfficeWordAPIUtil.CreateParagraph( scan.ip, HorizontalAlignmentType.Left, false, false);
                            doc.Body.Add(paragraph5);
                        }
                    }
                }
            }
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Writes a bookmarked Heading 1 for one set followed by a sentence naming the kind of
        /// scan; used when a set is missing. The bookmark is the heading text plus ".1", e.g.
        /// "Current External Vulnerabilities Summary" gets the bookmark "Current External
        /// Vulnerabilities Summary.1".
        /// </summary>
        public static void SummarySectionOnly(bool isExternalReportSwitch, Independentsoft.Office.Word.WordDocument doc, OpenVas7Scan[] scans, string reportName, bool isCurrent)
        {
            string bookmarkText = GetCurrentPreviousInternalExternalSummaryString(isExternalReportSwitch, isCurrent);
            OfficeWordAPIUtil.AddBookmark(bookmarkText + "." + 1, doc);          
            OfficeWordAPIUtil.AddParagraphStyle(doc, bookmarkText, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // After GenerateDocumentBytes reportName equals one of the two titles, so the generic
            // sentence appears only when GenerateDocument runs with some other title still set.
            if (reportName.Equals(extReportName))
            {
                Independentsoft.Office.Word.Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S22", "An External Vulnerability Scan was performed."), HorizontalAlignmentType.Left, false, false);
                doc.Body.Add(paragraph);
            }
            else if (reportName.Equals(intReportName))
            {
                Independentsoft.Office.Word.Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S23", "An Internal Vulnerability Scan was performed."), HorizontalAlignmentType.Left, false, false);
                doc.Body.Add(paragraph);
            }
            else
            {
                Independentsoft.Office.Word.Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph( IL8N.IL8NHelper._getstring(category, "S24", "A Vulnerability Scan was performed."), HorizontalAlignmentType.Left, false, false);
                doc.Body.Add(paragraph);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Same bookmarked heading without any sentence; the caller writes the body text itself.
        /// </summary>
        public static void SummarySectionOnlyWithoutScanPerformedText(bool isExternalReportSwitch, Independentsoft.Office.Word.WordDocument doc, OpenVas7Scan[] scans, string reportName, bool isCurrent)
        {
            string bookmarkText = GetCurrentPreviousInternalExternalSummaryString(isExternalReportSwitch, isCurrent);
            OfficeWordAPIUtil.AddBookmark(bookmarkText + "." + 1, doc);          
            OfficeWordAPIUtil.AddParagraphStyle(doc, bookmarkText, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Resets and then sums each scan's issue counts, counts every scan as one host and sums
        /// open ports. haveIssues is true when any of the four severity totals is positive, false
        /// positives included. Example: two scans with High 2 and 0, Low 0 and 3 give totalHigh 2,
        /// totalLow 3, totalHosts 2, haveIssues true. An empty array leaves all totals 0 and
        /// haveIssues false; a null array throws in the foreach.
        /// </summary>
        public static void GetTotals(OpenVas7Scan[] scans, ref VulnerabilitiesChangeSummaryVariables vulnerabilitiesChangeSummaryVariables)
        {
            vulnerabilitiesChangeSummaryVariables.totalHigh = 0;
            vulnerabilitiesChangeSummaryVariables.totalMedium = 0;
            vulnerabilitiesChangeSummaryVariables.totalLow = 0;
            vulnerabilitiesChangeSummaryVariables.totalFalsePositive = 0;
            vulnerabilitiesChangeSummaryVariables.totalHosts = 0;
            vulnerabilitiesChangeSummaryVariables.totalOpenPorts = 0;

            foreach (OpenVas7Scan scan in scans)
            {
                vulnerabilitiesChangeSummaryVariables.totalHigh += scan.totalIssuesHigh;
                vulnerabilitiesChangeSummaryVariables.totalMedium += scan.totalIssuesMedium;
                vulnerabilitiesChangeSummaryVariables.totalLow += scan.totalIssuesLow;
                vulnerabilitiesChangeSummaryVariables.totalFalsePositive += scan.totalIssuesFalsePositive;
                vulnerabilitiesChangeSummaryVariables.totalHosts++;
                vulnerabilitiesChangeSummaryVariables.totalOpenPorts += scan.totalPorts;
            }

            // Set containsIssues
            if ((vulnerabilitiesChangeSummaryVariables.totalHigh > 0) || (vulnerabilitiesChangeSummaryVariables.totalLow > 0) || (vulnerabilitiesChangeSummaryVariables.totalMedium > 0) || (vulnerabilitiesChangeSummaryVariables.totalFalsePositive > 0))
                vulnerabilitiesChangeSummaryVariables.haveIssues = true;
            else
                vulnerabilitiesChangeSummaryVariables.haveIssues = false;
        }

        /// <summary>
        /// Builds one severity table, issues ordered by the score of their first result, highest
        /// first; each row holds a large score cell and a cell with title, summary, solution and
        /// affected nodes. For every issue it also appends a VulRiskRow to the ref variables for
        /// MergeVulRiskRows. lstIp must hold every trimmed issue name, as OutputManagementPlan
        /// builds it.
        /// </summary>
        private static void ManagementPlanTable(PageChunkManager pcm, ref Independentsoft.Office.Word.WordDocument doc, List<OpenVas7Nvt> issueList, Dictionary<string, string> lstIp, List<string> ndaIds, 
            ref VulnerabilitiesChangeSummaryVariables vulnerabilitiesChangeSummaryVariables, string superscriptPrefix)
        {
            // Keyed by the NVT object, so an issue added to the list once per qualifying result
            // collapses to a single entry. The score stored is resultList[0].cvss, not necessarily
            // the result that placed the issue in this severity list.
            Dictionary<OpenVas7Nvt, double> cvssdict = new Dictionary<OpenVas7Nvt, double>();
            string issueSummaryText = string.Empty;
            string recommendationSolutionText = string.Empty;
            string ipsWIthIssuesText = string.Empty;

            foreach (OpenVas7Nvt oid in issueList)
            {
                if (oid.resultList[0] != null)
                {
                    if (!cvssdict.ContainsKey(oid))
                    {
                        cvssdict.Add(oid, oid.resultList[0].cvss);
                    }
                }
            }

            //DESC List
            //Sort
            List<KeyValuePair<OpenVas7Nvt, double>> myList = cvssdict.ToList();

            // Ascending sort followed by Reverse gives highest score first; e.g. 5.0, 9.8, 7.1 end
            // as 9.8, 7.1, 5.0.
            myList.Sort((firstPair, nextPair) =>
            {
                return firstPair.Value.CompareTo(nextPair.Value);
            }
            );

            myList.Reverse();

            Table riskMgmntTable = OfficeWordAPIUtil.BasicTable();

            // Two widths summing to 100, for the score and recommendation columns.
            int[] columnWidths = { 10, 90 };
            Independentsoft.Office.Word.Paragraph CVSSParagraph = OfficeWordAPIUtil.CreateParagraph("" + IL8N.IL8NHelper._getstring(category, "S8", "CVSS"), HorizontalAlignmentType.Center, true, false);
            Independentsoft.Office.Word.Paragraph issueParagraph = OfficeWordAPIUtil.CreateParagraph("" + IL8N.IL8NHelper._getstring(category, "S9", "Recommendation"), HorizontalAlignmentType.Left, true, false);
            Independentsoft.Office.Word.Paragraph[] headerRowDataAC = new Independentsoft.Office.Word.Paragraph[] { CVSSParagraph, issueParagraph};
            OfficeWordAPIUtil.CreateHeaderRow(headerRowDataAC, columnWidths, "", riskMgmntTable);

            foreach (KeyValuePair<OpenVas7Nvt, double> pair in myList)
            {
                // One VulRiskRow per table row; fields are filled as the cell text is built below.
                VulRiskRow vulRiskRow = new VulRiskRow();

                Independentsoft.Office.Word.Paragraph CVSSRunParagraph  = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false);

                // The score is concatenated into a string using the thread's current culture, so a
                // culture with a decimal comma shows 9,8 rather than 9.8.
                Independentsoft.Office.Word.Run CVSSRun = OfficeWordAPIUtil.CreateRun( "" + pair.Value, true, false);
                vulRiskRow.cvss = pair.Value;
                CVSSRun = OfficeWordAPIUtil.ChangeRunFont(CVSSRun, 28, true);
                CVSSRunParagraph.Add(CVSSRun);

               
                Independentsoft.Office.Word.Paragraph issueRowParagraph = new Independentsoft.Office.Word.Paragraph();

                // Reset for each issue so text from the previous row cannot carry over when the
                // lookups below fail.
                issueSummaryText = string.Empty;
                recommendationSolutionText = string.Empty;
                ipsWIthIssuesText = string.Empty;

                OpenVas7Nvt nvt = pair.Key;
                if (nvt != null)
                {
                    Independentsoft.Office.Word.Run issueRun = OfficeWordAPIUtil.CreateRun( nvt.nvtName, true, false);
                    vulRiskRow.issueTitle = nvt.nvtName;                  
                    
                    // The single break run is reused at every line break in this cell.
                    Independentsoft.Office.Word.Run lineBreak = new Independentsoft.Office.Word.Run();
                    lineBreak.Add(new Break());

                    issueRowParagraph.Add(issueRun);
                    issueRowParagraph.Add(lineBreak);

                    issueRowParagraph.Add(
                        OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(category, "S12", "Summary"), true, false));
                    issueRowParagraph.Add(lineBreak);

                    // Summary and solution are trimmed and newlines removed, e.g. "Outdated
                    // protocol\n version accepted" becomes "Outdated protocolversion accepted". A
                    // null field throws and is swallowed; when only the solution fails, the cell
                    // still shows the summary but the VulRiskRow gets neither field, since both
                    // are assigned after the solution line.
                    try
                    {
                        if (nvt.resultList[0] != null)
                        {
                            issueSummaryText = nvt.resultList[0].summary.Trim().Replace("\n ", "").Replace("\n", "");

                            recommendationSolutionText = nvt.resultList[0].solution.Trim().Replace("\n ", "").Replace("\n", "");
                            vulRiskRow.issueSummary = issueSummaryText; ;
                            vulRiskRow.solution = recommendationSolutionText;
                        }

                    }
                    catch (Exception)
                    {
                    }

                    // The indexer throws for a missing name; lists built by OutputManagementPlan
                    // always have a matching key.
                    if (lstIp[nvt.nvtName.Trim()] != null)
                        ipsWIthIssuesText = lstIp[nvt.nvtName.Trim()];

                    issueRowParagraph.Add(
                       OfficeWordAPIUtil.CreateRun( issueSummaryText));
                    issueRowParagraph.Add(lineBreak);
                    issueRowParagraph.Add(lineBreak);


                    issueRowParagraph.Add(
                       OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(category, "S13", "Solution"), true, false));
                    issueRowParagraph.Add(lineBreak);

                    issueRowParagraph.Add(
                        OfficeWordAPIUtil.CreateRun( recommendationSolutionText));
                    issueRowParagraph.Add(lineBreak);
                    issueRowParagraph.Add(lineBreak);
                    

                    issueRowParagraph.Add(
                       OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(category, "S14", "Affected Nodes"), true, false));                    
                    issueRowParagraph.Add(lineBreak);

                    // if we have ndaIds we add a superscript
                    if (ndaIds.Count > 0)
                    {
                        // The row's own nodes paragraph is built in step with the cell text, so
                        // the merged table can show the same nodes.
                        vulRiskRow.affectedNodesParagraph = new Independentsoft.Office.Word.Paragraph();

                        vulRiskRow.affectedNodesText = "";
                        string[] ipWithIdsArray = ipsWIthIssuesText.Split(new string[] { ", " }, StringSplitOptions.None);
                        for (int i = 0; i < ipWithIdsArray.Length; i++)
                        {
                            var ipWithIds = ipWithIdsArray[i];

                            // split on @
                            string[] ipWithIdSpilt = ipWithIds.Split('@');
                            string ip = ipWithIdSpilt[0];
                            
                            issueRowParagraph.Add(OfficeWordAPIUtil.CreateRun(ip));
                            vulRiskRow.affectedNodesParagraph.Add(OfficeWordAPIUtil.CreateRun(ip));
                            vulRiskRow.affectedNodesText += ip;

                            string ndaId = "";
                            if (ipWithIdSpilt.Length > 1)
                            {
                                ndaId = ipWithIdSpilt[1];

                                // find location of ndaId in list
                                int placeInNDAList = ndaIds.IndexOf(ndaId) + 1;
                                
                                // do superscript
                                string ndaAclSuperScriptText = superscriptPrefix + placeInNDAList;

                                // IndexOf gives -1 for an id missing from ndaIds, making the
                                // position 0; that case gets an empty superscript rather than
                                // "C0".
                                if (placeInNDAList == 0)
                                {
                                    ndaAclSuperScriptText = "";
                                }

                                // The same superscript run object goes into the table cell and
                                // into the VulRiskRow paragraph, while affectedNodesText keeps
                                // only the IPs and separators.
                                Independentsoft.Office.Word.Run ndaAggregationClientRunTextForSubText = OfficeWordAPIUtil.CreateRun(ndaAclSuperScriptText);
                                ndaAggregationClientRunTextForSubText.VerticalAlignment = VerticalAlignment.Superscript;
                                issueRowParagraph.Add(ndaAggregationClientRunTextForSubText);
                                vulRiskRow.affectedNodesParagraph.Add(ndaAggregationClientRunTextForSubText);
                            }
                            
                            // if not last entry then add ", "
                            if (i != ipWithIdsArray.Length - 1)
                            {
                                // Separators go between entries only, never after the last.
                                issueRowParagraph.Add(OfficeWordAPIUtil.CreateRun( ", "));
                                vulRiskRow.affectedNodesParagraph.Add(OfficeWordAPIUtil.CreateRun(", "));
                                vulRiskRow.affectedNodesText += ", ";
                            }
                        }


                    }
                    else
                    {
                        // Without appliance ids the joined host string goes in unchanged as one
                        // run.
                        issueRowParagraph.Add(
                           OfficeWordAPIUtil.CreateRun( ipsWIthIssuesText));

                        vulRiskRow.affectedNodesParagraph = new Independentsoft.Office.Word.Paragraph();
                        vulRiskRow.affectedNodesParagraph.Add(OfficeWordAPIUtil.CreateRun(ipsWIthIssuesText));
                        vulRiskRow.affectedNodesText = ipsWIthIssuesText;
                    }

                    issueRowParagraph.Add(lineBreak);
                }

                Independentsoft.Office.Word.Paragraph[] rowDataAC2 = new Independentsoft.Office.Word.Paragraph[] { CVSSRunParagraph, issueRowParagraph, };

                // The row is built into riskMgmntTable from the score paragraph and the issue
                // paragraph.
                Independentsoft.Office.Word.Tables.Row row2 = OfficeWordAPIUtil.CreateRow(rowDataAC2, columnWidths, riskMgmntTable, "", 1);
                // The VulRiskRow is recorded even when the NVT was null, in which case only its
                // score is set.
                vulnerabilitiesChangeSummaryVariables.riskRows.Add(vulRiskRow);
            }

            // The finished table is added through the chunk-aware helper, which also receives pcm
            // and the document by ref.
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, riskMgmntTable, 1);
        }

        /// <summary>
        /// Maps the two flags to one of four heading texts, which serve both as the Heading 1 text
        /// and as the bookmark prefix.
        /// </summary>
        public static string GetCurrentPreviousInternalExternalSummaryString(bool isExternalReportSwitch, bool isCurrent)
        {
            string returnString = "";

            if (isCurrent)
            {
                if (isExternalReportSwitch)
                {
                    returnString = IL8N.IL8NHelper._getstring(category, "S30", "Current External Vulnerabilities Summary");
                }
                else
                {
                    returnString = IL8N.IL8NHelper._getstring(category, "S32", "Current Internal Vulnerabilities Summary");
                }
            }
            else
            {
                if (isExternalReportSwitch)
                {
                    returnString = IL8N.IL8NHelper._getstring(category, "S31", "Previous External Vulnerabilities Summary");
                }
                else
                {
                    returnString = IL8N.IL8NHelper._getstring(category, "S33", "Previous Internal Vulnerabilities Summary");
                }
            }

            return returnString;
        }

        /// <summary>
        /// Writes the plan for one set: heading without a bookmark, unlike SummarySectionOnly,
        /// intro text, a numbered appliance list when ids exist, then High, Medium and Low tables
        /// in that order, each only when non-empty. Because each table appends to riskRows, that
        /// list ends up grouped by severity bucket, then ordered by score.
        /// </summary>
        public static void ManagementPlan(PageChunkManager pcm, ref Independentsoft.Office.Word.WordDocument doc, List<OpenVas7Nvt> issueList, Dictionary<string, string> lstIps, bool isExternalReportSwitch, OpenVas7Scan[] scans, bool isCurrent,
            ref VulnerabilitiesChangeSummaryVariables vulnerabilitiesChangeSummaryVariables, string superscriptPrefix)
        {
            string bookmarkText = GetCurrentPreviousInternalExternalSummaryString(isExternalReportSwitch, isCurrent);          
            OfficeWordAPIUtil.AddParagraphStyle(doc, bookmarkText, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S11", "This report ranks individual issues based upon their CVSS while providing guidance on which issues to address by priority. To mitigate global risk and improve the health of the network, address issues with higher CVSS first."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Numbered from 1 with the set's prefix, e.g. "C1. " followed by the first id;
            // ManagementPlanTable computes superscripts from this same list and order.
            List<string> ndaIds = VulnerabilitiesSummaryReport.GetNdaIds(scans);

            if (ndaIds.Count > 0)
            {

                OfficeWordAPIUtil.AddParagraph(doc, VulnerabilitiesSummaryReport.appliancesUsedText());

                for (int i = 0; i < ndaIds.Count; i++)
                {
                    int num = i + 1;
                   
                    OfficeWordAPIUtil.AddParagraph(doc, superscriptPrefix + num + ". " + ndaIds[i]);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            /* get risks - high med low */
            List<OpenVas7Nvt> highIssueList = new List<OpenVas7Nvt>();
            List<OpenVas7Nvt> mediumIssueList = new List<OpenVas7Nvt>();
            List<OpenVas7Nvt> lowIssueList = new List<OpenVas7Nvt>();

            // Buckets each result, not each issue: a score of 7 or more is High, from 4 up to 7
            // Medium, above 0 Low, and 0 or below is left out. An issue is added once per matching
            // result, so one with results 7.5 and 5.0 lands in High and Medium, and one with two
            // High results appears twice in High.
            foreach (OpenVas7Nvt item in issueList)
            {
                foreach (OpenVas7Result inner in item.resultList)
                {
                    if (inner.cvss >= 7)
                    {
                        highIssueList.Add(item);
                    }
                    else if (inner.cvss >= 4)
                    {
                        mediumIssueList.Add(item);

                    }
                    else if (inner.cvss > 0)
                    {
                        lowIssueList.Add(item);
                    }
                }
            }

            /* RISK MANAGEMENT TABLE / MANAGEMENT PLAN */
            if (highIssueList.Count > 0)
            {
                // create header
                Table tempTable = OfficeWordAPIUtil.RiskTableHeaders("High");
                // The severity banner table goes in before its issue table, separated by an empty
                // paragraph.
                doc.Body.Add(tempTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                //start the headers
                ManagementPlanTable(pcm, ref doc, highIssueList, lstIps, ndaIds, ref vulnerabilitiesChangeSummaryVariables, superscriptPrefix);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (mediumIssueList.Count > 0)
            {
                // create header
                Table tempTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                doc.Body.Add(tempTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                //start the headers
                ManagementPlanTable(pcm, ref doc, mediumIssueList, lstIps, ndaIds, ref vulnerabilitiesChangeSummaryVariables, superscriptPrefix);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (lowIssueList.Count > 0)
            {
                // create header
                Table tempTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
                doc.Body.Add(tempTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                //start the headers
                ManagementPlanTable(pcm, ref doc, lowIssueList, lstIps, ndaIds, ref vulnerabilitiesChangeSummaryVariables, superscriptPrefix);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // Called once, after the last severity table.
            OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
        }

        /// <summary>
        /// Draws a pie of the four totals, adding a slice and its colour only when the count is
        /// positive, so labels and colours stay in the same order. Output is scaled by 0.666: width
        /// 426 and, for the two larger styles, a third of the scaled height, e.g. a 900-pixel
        /// bitmap gets height 199.
        /// </summary>
        public static void GetSummaryPieChart(Independentsoft.Office.Word.WordDocument doc, IReportStyle _reportStyle, VulnerabilitiesChangeSummaryVariables vulnerabilitiesChangeSummaryVariables) 
        {
            // socket it into dictionaries to use in the function (and avoid big magic numbers with colors and positions)
            Dictionary<string, int> pieDict = new Dictionary<string, int>();
            List<System.Drawing.Color> pieColors = new List<System.Drawing.Color>();

            if (vulnerabilitiesChangeSummaryVariables.totalHigh > 0)
            {
                pieDict.Add(IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S4", "High"), vulnerabilitiesChangeSummaryVariables.totalHigh);
                pieColors.Add(OfficeWordAPIUtil.HighRiskColor.SystemColor);
            }

            if (vulnerabilitiesChangeSummaryVariables.totalMedium > 0)
            {
                pieDict.Add(IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S5", "Medium"), vulnerabilitiesChangeSummaryVariables.totalMedium);
                pieColors.Add(OfficeWordAPIUtil.MediumRiskColor.SystemColor);
            }

            if (vulnerabilitiesChangeSummaryVariables.totalLow > 0)
            {
                pieDict.Add(IL8N.IL8NHelper._getstring("Vulnerability Scan Detail", "S6", "Low"), vulnerabilitiesChangeSummaryVariables.totalLow);
                pieColors.Add(OfficeWordAPIUtil.LowRiskColor.SystemColor);
            }

            if (vulnerabilitiesChangeSummaryVariables.totalFalsePositive > 0)
            {
                pieDict.Add(IL8N.IL8NHelper._getstring(category, "S7", "False Positive"), vulnerabilitiesChangeSummaryVariables.totalFalsePositive);
                // False positives use a fixed grey rather than one of the risk colours from the
                // Word helper.
                pieColors.Add(System.Drawing.Color.FromArgb(89, 89, 89));
            }

            // Unlike the bar charts, this multiplier is a fixed local value and does not depend on
            // page orientation.
            decimal landscapeStretchMultiplier = (decimal)0.666;
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                System.Drawing.Bitmap pieChart = ChartsAndGraphs.PieChartVulnerability(pieDict, pieColors, "");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(pieChart, (int)(landscapeStretchMultiplier * 640), (int)(landscapeStretchMultiplier * pieChart.Height), HorizontalAlignmentType.Left));
                pieChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                System.Drawing.Bitmap pieChartsmall = ChartsAndGraphs.PieChartVulnerabilityBigger(pieDict, pieColors, "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(pieChartsmall, (int)(landscapeStretchMultiplier * 640), (int)(landscapeStretchMultiplier * pieChartsmall.Height / 3), HorizontalAlignmentType.Left));
                pieChartsmall.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                System.Drawing.Bitmap pieChartsmall = ChartsAndGraphs.PieChartVulnerabilityBigger(pieDict, pieColors, "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(pieChartsmall, (int)(landscapeStretchMultiplier * 640), (int)(landscapeStretchMultiplier * pieChartsmall.Height / 3), HorizontalAlignmentType.Left));
                pieChartsmall.Dispose();
            }
        }
    
    }
}
