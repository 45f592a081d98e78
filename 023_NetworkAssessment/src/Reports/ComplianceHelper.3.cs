/*
 * Writes the high and medium risk vulnerability section of a PCI, GDPR or HIPAA compliance report
 * into a Word document. The method first resolves localized labels for the module. It then
 * collects mitigation answers: compensating-control survey topics for PCI and GDPR, or HIPAA
 * worksheet entries passed in by the caller. If any scan reports high or medium totals, it writes
 * an introductory sentence, then an IP heading and a four-column table (CVSS, severity, issue,
 * mitigation) for each such scan; otherwise it writes one no-issues paragraph. The ref flags
 * hasIssues and areMitigated carry back what the rows found.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;
using static NetworkAssessment.Survey.Model.Survey;
using Category = NetworkAssessment.Survey.Model.Category;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports
{
    /// <summary>The compliance helper.</summary>
    public partial class ComplianceHelper
    {
        /*
         * Add High or Medium Risk Issues For (PCI, GDPR, HIPAA)
         */
        public static void AddHighOrMediumNvtTableReportModernization(WordDocument doc, List<OpenVas7Scan> scans, bool isInternalVulnscan, List<Survey.Model.Survey> surveys, List<HIPAACCW> ccwIssue, InFormModule module, ref bool hasIssues, ref bool areMitigated)
        {
            // Constant used in the areMitigated updates below: OR-ing it in forces the flag to
            // true, and AND-ing it in leaves the flag unchanged.
            bool booleanTrueValue = true;

            // These defaults equal the PCI strings. The module branches below overwrite them, so
            // only a module other than PCI, GDPR or HIPAA shows these defaults. The CVSS heading
            // comes from the GDPR section key for every module.
            var sectionName = "Section11_2_3";
            var textPartOne = IL8NHelper._getstring(sectionName, "S16", "The following high and medium risk issues were detected. Further details and low risk issues can be found in the ");
            var textPartTwo = IL8NHelper._getstring(sectionName, "S19", " report.  Issues that have been investigated and marked as either false positives or with compensating controls are marked non-issues with entries in the ");
            var internalVul = IL8NHelper._getstring(sectionName, "S17", "Internal Vulnerability Scan Detail");
            var externalVul = IL8NHelper._getstring(sectionName, "S18", "External Vulnerability Scan Detail");
            var compensationControlTitle = IL8NHelper._getstring(sectionName, "S20", "Compensating Controls Worksheet");
            var issueString = IL8NHelper._getstring(sectionName, "S21", "Issue");
            var ccwString = IL8NHelper._getstring(sectionName, "S22", "CCW");
            var cvssString = IL8NHelper._getstring("GDPR Evidence Of Compliance", "S260", "CVSS");
            var nvtPartOne = IL8NHelper._getstring(sectionName, "S25", "NVT: ");
            var nvtPartTwo = IL8NHelper._getstring(sectionName, "S26", " (OID: ");
            var yes = IL8NHelper._getstring(sectionName, "S27", "Yes");
            var no = IL8NHelper._getstring(sectionName, "S30", "No");
            var noIssueString = IL8NHelper._getstring(sectionName, "S23", "No high or medium risks were identified. Further details of low risk issues can be found in the Vulnerability Scan Detail report.");
            var severityString = IL8NHelper._getstring(sectionName, "S28", "Severity");
            var portString = IL8NHelper._getstring(sectionName, "S29", "Port:");

            // Worksheet entries for the external critical and external medium codes. They keep
            // their default value unless the module is HIPAA and ccwIssue is non-null, and only
            // the HIPAA row branch reads them.
            var issueCodeIdexternalVulCritical = default(HIPAACCW);
            var issueCodeIdexternalVulMedium = default(HIPAACCW);

                // Re-resolves every label for the chosen module. PCI repeats the Section11_2_3
                // keys, and GDPR switches to the GDPR section keys.
                if (module == InFormModule.PCI)
                {
                    sectionName = "Section11_2_3";
                    textPartOne = IL8NHelper._getstring(sectionName, "S16", "The following high and medium risk issues were detected.  Further details and low risk issues can be found in the ");
                    textPartTwo = IL8NHelper._getstring(sectionName, "S19", " report.  Issues that have been investigated and marked as either false positives or with compensating controls are marked non-issues with entries in the ");
                    internalVul = IL8NHelper._getstring(sectionName, "S17", "Internal Vulnerability Scan Detail");
                    externalVul = IL8NHelper._getstring(sectionName, "S18", "External Vulnerability Scan Detail");
                    compensationControlTitle = IL8NHelper._getstring(sectionName, "S20", "Compensating Controls Worksheet");
                    issueString = IL8NHelper._getstring(sectionName, "S21", "Issue");
                    ccwString = IL8NHelper._getstring(sectionName, "S22", "CCW");
                    cvssString = IL8NHelper._getstring("GDPR Evidence Of Compliance", "S260", "CVSS");
                    nvtPartOne = IL8NHelper._getstring(sectionName, "S25", "NVT: ");
                    nvtPartTwo = IL8NHelper._getstring(sectionName, "S26", " (OID: ");
                    yes = IL8NHelper._getstring(sectionName, "S27", "Yes");
                    no = IL8NHelper._getstring(sectionName, "S30", "No");
                    noIssueString = IL8NHelper._getstring(sectionName, "S23", "No high or medium risks were identified. Further details of low risk issues can be found in the Vulnerability Scan Detail report.");
                    severityString = IL8NHelper._getstring(sectionName, "S28", "Severity");
                    portString = IL8NHelper._getstring(sectionName, "S29", "Port:");
                    
                }
                else if (module == InFormModule.GDPR)
                {
                    sectionName = "GDPR Evidence Of Compliance";
                    textPartOne = IL8NHelper._getstring(sectionName, "S253", "The following high and medium risk issues were detected. Further details and low risk issues can be found in the ");
                    textPartTwo = IL8NHelper._getstring(sectionName, "S254", " report. Issues that have been investigated and marked as either false positives or with compensating controls are marked non-issues with entries in the ");
                    internalVul = IL8NHelper._getstring(sectionName, "S255", "Internal Vulnerability Scan Detail");
                    externalVul = IL8NHelper._getstring(sectionName, "S256", "External Vulnerability Scan Detail");
                    compensationControlTitle = IL8NHelper._getstring(sectionName, "S257", "Compensating Control Worksheet");
                    issueString = IL8NHelper._getstring(sectionName, "S258", "Issue");
                    ccwString = IL8NHelper._getstring(sectionName, "S259", "CCW");
                    cvssString = IL8NHelper._getstring(sectionName, "S260", "CVSS");
                    nvtPartOne = IL8NHelper._getstring(sectionName, "S261", "NVT: ");
                    nvtPartTwo = IL8NHelper._getstring(sectionName, "S262", " (OID: ");
                    yes = IL8NHelper._getstring(sectionName, "S207", "Yes");
                    no = IL8NHelper._getstring(sectionName, "S338", "No");
                    noIssueString = IL8NHelper._getstring(sectionName, "S263", "No high or medium risks were identified. Further details of low risk issues can be found in the Vulnerability Scan Detail report.");
                    severityString = IL8NHelper._getstring(sectionName, "S336", "Severity");
                    portString = IL8NHelper._getstring(sectionName, "S337", "Port:");
            }
                else if (module == InFormModule.HIPAA)
                {
                    sectionName = "GDPR Evidence Of Compliance";
                    textPartOne = IL8NHelper._getstring(sectionName, "S253", "The following high and medium risk issues were detected. Further details and low risk issues can be found in the ");
                    textPartTwo = IL8NHelper._getstring(sectionName, "S254", " report. Issues that have been investigated and marked as either false positives or with compensating controls are marked non-issues with entries in the ");
                    internalVul = IL8NHelper._getstring(sectionName, "S255", "Internal Vulnerability Scan Detail");
                    externalVul = IL8NHelper._getstring(sectionName, "S256", "External Vulnerability Scan Detail");
                    // HIPAA reuses the GDPR keys except for the worksheet title and the last
                    // column heading. Both of those come from the HIPAA policy section, so the
                    // column reads as a mitigation flag instead of CCW.
                    compensationControlTitle = IL8NHelper._getstring("Evidence of HIPAA Policy Compliance", "S152", "Security Exception Worksheet");
                    issueString = IL8NHelper._getstring(sectionName, "S258", "Issue");
                    ccwString = IL8NHelper._getstring("Evidence of HIPAA Policy Compliance", "S467", "Mitigated");
                    cvssString = IL8NHelper._getstring(sectionName, "S260", "CVSS");
                    nvtPartOne = IL8NHelper._getstring(sectionName, "S261", "NVT: ");
                    nvtPartTwo = IL8NHelper._getstring(sectionName, "S262", " (OID: ");
                    yes = IL8NHelper._getstring(sectionName, "S207", "Yes");
                    no = IL8NHelper._getstring(sectionName, "S338", "No");
                    noIssueString = IL8NHelper._getstring(sectionName, "S263", "No high or medium risks were identified. Further details of low risk issues can be found in the Vulnerability Scan Detail report.");
                    severityString = IL8NHelper._getstring(sectionName, "S336", "Severity");
                    portString = IL8NHelper._getstring(sectionName, "S337", "Port:");

                    if (ccwIssue != null)
                    {
                        try
                        {
                            // List.Find returns the element type's default when no entry has the
                            // code. The empty catch swallows any exception from the lookups and
                            // leaves whatever values were set.
                            issueCodeIdexternalVulCritical = ccwIssue.Find(x => x.issueCodeId == "ExternalVulCritical");
                            issueCodeIdexternalVulMedium = ccwIssue.Find(x => x.issueCodeId == "ExternalVulMedium");
                        }
                        catch { }

                    }
                }

            // A single superscript asterisk run, created once and appended after each Yes in the
            // GDPR and HIPAA mitigation cells.
            Run asteriskrun = OfficeWordAPIUtil.CreateRun("* ", false, false, false);
            asteriskrun.VerticalAlignment = VerticalAlignment.Superscript;

            // Access compensation questions on survey.xml
            Survey.Model.Survey compensationControlSurvey = null;
            // Starts empty so that for modules that never fill it, the row-level check finds no
            // category and leaves the mitigation cell blank.
            List<Category> compensationControlCategory = new List<Category>();

            // Holds the GDPR worksheet topics, medium first and then critical. Their Name and
            // Response decide each GDPR mitigation cell.
            List<Topic> topicSG = new List<Topic>();

            //PCi or GDPR
            if (module == InFormModule.PCI)
            {
                // PCI answers come from the first survey carrying the compensating-controls
                // worksheet title. Internal and external scans read separate categories of that
                // survey.
                compensationControlSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, Survey.Builders.PCI.PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                if (isInternalVulnscan)
                {
                    // Access compensation questions on survey.xml for only internal vulns
                    compensationControlCategory = SurveyHelper.GetCategoryWithId(compensationControlSurvey, "ccw_11_2_3_int");
                }
                else
                {
                    // Access compensation questions on survey.xml
                    compensationControlCategory = SurveyHelper.GetCategoryWithId(compensationControlSurvey, "ccw_11_2_3_ext");
                }
            }
            else if (module == InFormModule.GDPR)
            {
                compensationControlSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, Survey.Builders.GDPR.GdprConstants.TITLE_COMPENSATINGWORKSHEET);
                if (isInternalVulnscan)
                {
                    // Each category lookup runs twice, once for the count and once for the value.
                    // Only the first matching category's topics are used, and a missing category
                    // contributes an empty list, so the AddRange below still works.
                    var topicSGMedium = SurveyHelper.GetCategoryWithId(compensationControlSurvey, "CCW_MEDIUM INTERNAL VULNERABILITIES DETECTED").Count != 0 ? SurveyHelper.GetCategoryWithId(compensationControlSurvey, "CCW_MEDIUM INTERNAL VULNERABILITIES DETECTED")[0].Topics : new List<Topic> { };
                    var topicSGCritical = SurveyHelper.GetCategoryWithId(compensationControlSurvey, "CCW_CRITICAL INTERNAL VULNERABILITIES DETECTED").Count != 0 ? SurveyHelper.GetCategoryWithId(compensationControlSurvey, "CCW_CRITICAL INTERNAL VULNERABILITIES DETECTED")[0].Topics : new List<Topic> { };
                    topicSG = new List<Topic>(topicSGMedium);
                    topicSG.AddRange(topicSGCritical);
                }
                else
                {
                    // Same merge as the internal case, using the external medium and critical
                    // categories.
                    var topicSGMedium = SurveyHelper.GetCategoryWithId(compensationControlSurvey, "CCW_MEDIUM EXTERNAL VULNERABILITIES DETECTED").Count != 0 ? SurveyHelper.GetCategoryWithId(compensationControlSurvey, "CCW_MEDIUM EXTERNAL VULNERABILITIES DETECTED")[0].Topics : new List<Topic> { };
                    var topicSGCritical = SurveyHelper.GetCategoryWithId(compensationControlSurvey, "CCW_CRITICAL EXTERNAL VULNERABILITIES DETECTED").Count != 0 ? SurveyHelper.GetCategoryWithId(compensationControlSurvey, "CCW_CRITICAL EXTERNAL VULNERABILITIES DETECTED")[0].Topics : new List<Topic> { };
                    topicSG= new List<Topic>(topicSGMedium);
                    topicSG.AddRange(topicSGCritical);
                }
            }
            

            // Check whether any scan has high or medium issues
            var vulnerabilityHigh = false;
            var vulnerabilityMedium = false;
            // This first pass only chooses between the issue tables and the single no-issues
            // paragraph. It reads the scan totals, not the individual results.
            foreach (OpenVas7Scan scan in scans)
            {
                if (scan.totalIssuesHigh > 0)
                    vulnerabilityHigh = true;
                if (scan.totalIssuesMedium > 0)
                    vulnerabilityMedium = true;
            }

            // Example: two scans with high totals 0 and 2 and medium totals 0 and 0 set
            // vulnerabilityHigh. The intro is written once, and only the second scan gets a table.
            if (vulnerabilityHigh || vulnerabilityMedium)
            {
                // The following high and medium risk issues were detected. Further details and low risk issues
                // can be found in the [Internal/ External Vulnerability Scan Detail report].  Issues that have been
                // investigated and marked as either false positives or with compensating controls are marked non-issues
                // with entries in the x.x issues worksheet.
                var runPartOne = OfficeWordAPIUtil.CreateRun(textPartOne, false, false, false);
                // Chooses the internal or external scan-detail report name to match the scan type.
                // This run and the worksheet title run differ from the plain text runs only in
                // their last flag.
                var securityExceptionIssueReport = OfficeWordAPIUtil.CreateRun(isInternalVulnscan ? internalVul : externalVul,
                    false, false, true);
                var runPartTwo = OfficeWordAPIUtil.CreateRun(textPartTwo, false, false, false);
                var compensationControlWorksheetTitle = OfficeWordAPIUtil.CreateRun(compensationControlTitle, false,
                    false, true);
                var runEnd = OfficeWordAPIUtil.CreateRun(".", false, false, false);

                
                // The sentence is built from five runs in order: lead text, report name, middle
                // text, worksheet title, closing full stop.
                Paragraph para = new Paragraph();
                para.Add(runPartOne);
                para.Add(securityExceptionIssueReport);
                para.Add(runPartTwo);
                para.Add(compensationControlWorksheetTitle);
                para.Add(runEnd);

                doc.Body.Add(para);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // For each scan create an issue: CCW table
                foreach (OpenVas7Scan scan in scans)
                {
                    // Scans with zero high and zero medium totals get no heading and no table.
                    if (scan.totalIssuesHigh > 0 || scan.totalIssuesMedium > 0)
                    {
                        var isCCWpass = false;

                        if (scan.totalIssuesHigh > 0 || scan.totalIssuesMedium > 0)
                        {
                            // Add Scan-ip heading
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            // The scan IP becomes a Heading 3 between blank paragraphs, directly
                            // above that scan's table.
                            OfficeWordAPIUtil.AddParagraphStyle(doc, scan.ip, "Heading 3");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            // A new table is created for each scan, so each IP has its own header
                            // row and data rows.
                            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                            // Both width sets add up to 100 percent: 12+18+50+20 with report
                            // modernization enabled, and 10+10+65+15 without. Indexes 0 to 3 are
                            // the CVSS, severity, issue and mitigation columns. The header cells
                            // and data cells use the same index, so the columns line up.
                            int[] columnMinWidthPercent;
                            if (OfficeWordAPIUtil.ReportModernizationEnabled)
                            {
                                columnMinWidthPercent = new int[] { 12, 18, 50, 20 };
                            }
                            else
                            {
                                columnMinWidthPercent = new int[] { 10, 10, 65, 15 };
                            }

                            // Add Column headings (Issue - CCW)
                            var cellCVSS = OfficeWordAPIUtil.CreateCell(cvssString, HorizontalAlignmentType.Left, true, false, false, columnMinWidthPercent[0], "center");
                            var cellIssueSeverity = OfficeWordAPIUtil.CreateCell(severityString, HorizontalAlignmentType.Left, true, false, false, columnMinWidthPercent[1], "center");
                            var cellIssueStringCell = OfficeWordAPIUtil.CreateCell(issueString, HorizontalAlignmentType.Left, true, false, false, columnMinWidthPercent[2], "center");
                            var cellCompensationControl = OfficeWordAPIUtil.CreateCell(ccwString, HorizontalAlignmentType.Left, true, false, false, columnMinWidthPercent[3], "center");
                            var row = new Row();
                            row.Add(cellCVSS);
                            row.Add(cellIssueSeverity);
                            row.Add(cellIssueStringCell);
                            row.Add(cellCompensationControl);


                            // The header row is inserted as row 0, and data rows below are added
                            // with index 1.
                            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType,
                                true, false, null, -1, -1, false);

                            // Loop over NVTs
                            foreach (OpenVas7Nvt nvt in scan.nvtList)
                            {
                                // Loop over Results
                                foreach (OpenVas7Result result in nvt.resultList)
                                {
                                    // Display high and medium issues
                                    if (result.severity == "High" || result.severity == "Medium")
                                    {
                                        // hasIssues is only ever set to true here, so the caller's
                                        // starting value stands when no row is written. Each high
                                        // or medium result also sets areMitigated back to true
                                        // before its row's mitigation branch ANDs in that row's
                                        // outcome.
                                        hasIssues = true;
                                        areMitigated |= booleanTrueValue;

                                        // Create severity coloured cell
                                        Run issueSeverityDataRun = new Run();
                                        // The severity and CVSS runs share a colour key, high or
                                        // medium, chosen from the same severity value. They differ
                                        // only in the first flag, which is true for severity and
                                        // false for CVSS.
                                        if (result.severity == "High")
                                        {
                                            issueSeverityDataRun = OfficeWordAPIUtil.CreateRunColor(result.severity, true, false, false, "high");
                                        }
                                        else
                                        {
                                            issueSeverityDataRun = OfficeWordAPIUtil.CreateRunColor(result.severity, true, false, false, "medium");
                                        }

                                        // Create the CVSS Coloured Cell
                                        Run cvssDataRun = new Run();
                                        if (result.severity == "High")
                                            cvssDataRun = OfficeWordAPIUtil.CreateRunColor(result.cvss.ToString(), false, false, false, "high");
                                        else
                                            cvssDataRun = OfficeWordAPIUtil.CreateRunColor(result.cvss.ToString(), false, false, false, "medium");

                                        // Create the Cell Paragraphs
                                        Paragraph severityParagraph = new Paragraph();
                                        severityParagraph.Add(issueSeverityDataRun);

                                        Paragraph cvssParagraph = new Paragraph();
                                        // Only the CVSS paragraph is centred; the severity
                                        // paragraph keeps its default alignment.
                                        cvssParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                        cvssParagraph.Add(cvssDataRun);

                                        // Add the correct NVT information
                                        string nvtTitle = nvt.nvtName + nvtPartTwo + nvt.nvtOid + ")";
                                        string port = portString + " " + nvt.portDisplay;

                                        var nvtParagraph = OfficeWordAPIUtil.CreateParagraph(nvtTitle, HorizontalAlignmentType.Left, false, false, false);
                                        Independentsoft.Office.Word.Run nvtParagraphBreak = new Run();
                                        nvtParagraphBreak.AddBreak(BreakType.TextWrapping);
                                        nvtParagraph.Add(nvtParagraphBreak);
                                        nvtParagraph.Add(OfficeWordAPIUtil.CreateRun(port, false, false, false));

                                        // Create Cell and Row
                                        Paragraph paragraph = new Paragraph();
                                        // The mitigation cell starts as an empty paragraph and
                                        // stays empty unless one of the branches below fills it.
                                        if (module == InFormModule.GDPR)
                                        {
                                            string ccwName = "Name: " + nvt.nvtName + " / CVSS: " + result.cvss + " / IP: " + scan.ip;
                                            if (topicSG.Any(x => x.Name == ccwName && x.Response != ""))
                                            {
                                                paragraph = OfficeWordAPIUtil.CreateParagraph(yes, HorizontalAlignmentType.Left, false, false, false);
                                                paragraph.Add(asteriskrun);
                                                // A Yes row leaves areMitigated as set above, while
                                                // a No row clears it for this row.
                                                areMitigated &= booleanTrueValue;
                                            }
                                            else
                                            {
                                                paragraph = OfficeWordAPIUtil.CreateParagraph(no, HorizontalAlignmentType.Left, false, false, false);
                                                areMitigated &= false;
                                            }
                                        }
                                        else if (module == InFormModule.HIPAA)
                                        {
                                            // With no HIPAA worksheet entries, the cell stays
                                            // empty and areMitigated is not changed for this row.
                                            if (ccwIssue != null)
                                            {
                                                // Uses the same key format as GDPR, matched against
                                                // the sub-items of both the external critical and
                                                // the external medium entries. A sub-item counts
                                                // only when its mitigatesText is non-null, and an
                                                // entry whose subItems is null counts as no match.
                                                string ccwName = "Name: " + nvt.nvtName + " / CVSS: " + result.cvss + " / IP: " + scan.ip;
                                                bool mitigateCriticalCheck = issueCodeIdexternalVulCritical.subItems != null ? issueCodeIdexternalVulCritical.subItems.Exists(x => x.subItem == ccwName && x.mitigatesText != null) : false;
                                                bool mitigateMediumCheck = issueCodeIdexternalVulMedium.subItems != null ? issueCodeIdexternalVulMedium.subItems.Exists(x => x.subItem == ccwName && x.mitigatesText != null) : false;

                                                if (mitigateCriticalCheck || mitigateMediumCheck)
                                                {
                                                    paragraph = OfficeWordAPIUtil.CreateParagraph(yes, HorizontalAlignmentType.Left, false, false, false);
                                                    paragraph.Add(asteriskrun);
                                                    // isCCWpass is set only in this branch, so the ccw
                                                    // row colouring at the end of the loop applies only
                                                    // in HIPAA reports.
                                                    isCCWpass = true;
                                                    areMitigated &= booleanTrueValue;
                                                }
                                                else
                                                {
                                                    paragraph = OfficeWordAPIUtil.CreateParagraph(no, HorizontalAlignmentType.Left, false, false, false);
                                                    areMitigated &= false;
                                                }
                                            }
                                        }
                                        else if (compensationControlCategory.Count > 0)
                                        {
                                            // If compensating control is found
                                            bool questionPass = false;
                                            foreach (Survey.Model.Topic topic in compensationControlCategory[0].Topics)
                                            {
                                                if (topic != null)
                                                {
                                                    if (topic.Tags != null && topic.Tags.Count > 0)
                                                    {
                                                        if (topic.Tags.Count > 0)
                                                        {
                                                            if (topic.Tags[0].Equals(nvt.nvtName))
                                                            {
                                                                if (!string.IsNullOrEmpty(topic.Response))
                                                                {
                                                                    paragraph.Add(new Run(yes));
                                                                    questionPass = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            areMitigated &= questionPass;
                                        }

                                        // The variable names do not follow the columns; issueCell
                                        // holds the CVSS paragraph and issueName holds the issue
                                        // text. The widths reuse the header percentages.
                                        var issueCell = OfficeWordAPIUtil.CreateCell(cvssParagraph, columnMinWidthPercent[0]);
                                        var issueSeverityCell = OfficeWordAPIUtil.CreateCell(severityParagraph, columnMinWidthPercent[1]);
                                        var issueName = OfficeWordAPIUtil.CreateCell(nvtParagraph, columnMinWidthPercent[2]);
                                        var compensationCell = OfficeWordAPIUtil.CreateCell(paragraph, columnMinWidthPercent[3]);
                                        // Without report modernization, the mitigation column gets
                                        // a single-line left border in the table header background
                                        // colour.
                                        if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                                        {
                                            //border split
                                            LeftBorder border = new LeftBorder();
                                            border.Style = StandardBorderStyle.Single;
                                            border.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                                            compensationCell.LeftBorder = border;
                                        }


                                        var row2 = new Row();
                                        row2.Add(issueCell);
                                        row2.Add(issueSeverityCell);
                                        row2.Add(issueName);
                                        row2.Add(compensationCell);

                                        // The row is passed to the table helper with index 1, the
                                        // same index used for every data row.
                                        ReportModernUtil.AddRowToTableReportModernization(table, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1,
                                            false, -1, "");

                                        // The ccw text colour is applied to the row after it has
                                        // been handed to the table helper.
                                        if (isCCWpass)
                                        {
                                            OfficeWordAPIUtil.SetRowTextColor(row2, "ccw");
                                        }
                                    }
                                }
                            }

                            // Add table to document
                            doc.Body.Add(table);

                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        }
                    }
                }
            }
            else
            {
                // This is reached only when no scan reports any high or medium total. hasIssues
                // and areMitigated keep the caller's values.
                OfficeWordAPIUtil.AddParagraph(doc, noIssueString, HorizontalAlignmentType.Left, true, true, false);    
            }
        }
    }
}
