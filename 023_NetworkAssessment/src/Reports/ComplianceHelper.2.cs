/*
 * Writes the high and medium risk vulnerability section of a compliance report into a Word
 * document, with one table per scanned IP and a column saying whether each finding is covered by a
 * compensating control or security exception. Label text comes from IL8NHelper under PCI, GDPR or
 * HIPAA keys, chosen by the module. Each module reads mitigation from a different source: PCI
 * matches worksheet topics by NVT name, GDPR matches worksheet topics by a name, CVSS and IP key,
 * and HIPAA matches the same key against the supplied CCW issue entries. The outcome goes back to
 * the caller through the hasIssues and areMitigated reference flags.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;

namespace NetworkAssessment.Reports
{
    public partial class ComplianceHelper
    {
        /// <summary>
        /// Neither reference flag is initialised here. hasIssues is only ever set to true, and
        /// areMitigated is updated once per listed result, so the caller's starting values are what
        /// remain when nothing is listed. When no scan reports high or medium totals, only the
        /// not-found paragraph is written.
        /// </summary>
        public static void AddHighOrMediumNvtTable(WordDocument doc, List<OpenVas7Scan> scans, bool isInternalVulnscan, List<Survey.Model.Survey> surveys, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, Survey.Model.Survey.InFormModule module, ref bool hasIssues, ref bool areMitigated)
        {
            // Nothing below changes this value, so OR-ing it into areMitigated at each high or
            // medium result always gives true.
            bool mitigates = true;
            //PCI  is 11.2.3
            string moduleType = "Section11_2_3";
            // These defaults use the PCI section keys. A module other than PCI, GDPR or HIPAA
            // keeps them, because the branches below only overwrite them for those three.
            string message = IL8NHelper._getstring(moduleType, "S16", "The following high and medium risk issues were detected. Further details and low risk issues can be found in the ");
            string message2 = IL8NHelper._getstring(moduleType, "S19", " report.  Issues that have been investigated and marked as either false positives or with compensating controls are marked non-issues with entries in the ");
            string internalParagraph = IL8NHelper._getstring(moduleType, "S17", "Internal Vulnerability Scan Detail");
            string externalParagraph = IL8NHelper._getstring(moduleType, "S18", "External Vulnerability Scan Detail");
            string ccwParagraph = IL8NHelper._getstring(moduleType, "S20", "Compensating Controls Worksheet");
            string issueHeader = IL8NHelper._getstring(moduleType, "S21", "Issue");
            string ccwHeader = IL8NHelper._getstring(moduleType, "S22", "CCW");
            string issueCvssHeader = IL8NHelper._getstring("GDPR Evidence Of Compliance", "S260", "CVSS"); //CVSS
            string issueNvtPrefix = IL8NHelper._getstring(moduleType, "S25", "NVT: ");
            string issueNvtPrefix2 = IL8NHelper._getstring(moduleType, "S26", " (OID: ");
            string issueMitigationYes = IL8NHelper._getstring(moduleType, "S27", "Yes");
            string issueMitigationNo = IL8NHelper._getstring(moduleType, "S30", "No");
            string notFoundString = IL8NHelper._getstring(moduleType, "S23", "No high or medium risks were identified. Further details of low risk issues can be found in the Vulnerability Scan Detail report.");
            string issueSeverityText = IL8NHelper._getstring(moduleType, "S28", "Severity");
            string portText = IL8NHelper._getstring(moduleType, "S29", "Port:");
            // These are empty placeholders. For HIPAA they are replaced by the matching CCW
            // entries; no other module reads them.
            HIPAAIssueUtil.HIPAACCW ccwCriticalList = new HIPAAIssueUtil.HIPAACCW();
            HIPAAIssueUtil.HIPAACCW ccwMeduimList = new HIPAAIssueUtil.HIPAACCW();
            // The PCI branch repeats the default keys, so PCI labels are the same as the defaults
            // apart from the fallback text of S16.
            if (module == Survey.Model.Survey.InFormModule.PCI)
            {
                //PCI  is 11.2.3
                moduleType = "Section11_2_3";
                message = IL8NHelper._getstring(moduleType, "S16", "The following high and medium risk issues were detected.  Further details and low risk issues can be found in the ");
                message2 = IL8NHelper._getstring(moduleType, "S19", " report.  Issues that have been investigated and marked as either false positives or with compensating controls are marked non-issues with entries in the ");
                internalParagraph = IL8NHelper._getstring(moduleType, "S17", "Internal Vulnerability Scan Detail");
                externalParagraph = IL8NHelper._getstring(moduleType, "S18", "External Vulnerability Scan Detail");
                ccwParagraph = IL8NHelper._getstring(moduleType, "S20", "Compensating Controls Worksheet");
                issueHeader = IL8NHelper._getstring(moduleType, "S21", "Issue");
                ccwHeader = IL8NHelper._getstring(moduleType, "S22", "CCW");
                issueCvssHeader = IL8NHelper._getstring("GDPR Evidence Of Compliance", "S260", "CVSS");
                issueNvtPrefix = IL8NHelper._getstring(moduleType, "S25", "NVT: ");
                issueNvtPrefix2 = IL8NHelper._getstring(moduleType, "S26", " (OID: ");
                issueMitigationYes = IL8NHelper._getstring(moduleType, "S27", "Yes");
                issueMitigationNo = IL8NHelper._getstring(moduleType, "S30", "No");
                notFoundString = IL8NHelper._getstring(moduleType, "S23", "No high or medium risks were identified. Further details of low risk issues can be found in the Vulnerability Scan Detail report.");
                issueSeverityText = IL8NHelper._getstring(moduleType, "S28", "Severity");
                portText = IL8NHelper._getstring(moduleType, "S29", "Port:");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                // GDPR labels come from the GDPR evidence section, which has its own string ids.
                moduleType = "GDPR Evidence Of Compliance";
                message = IL8NHelper._getstring(moduleType, "S253", "The following high and medium risk issues were detected. Further details and low risk issues can be found in the ");
                message2 = IL8NHelper._getstring(moduleType, "S254", " report. Issues that have been investigated and marked as either false positives or with compensating controls are marked non-issues with entries in the ");
                internalParagraph = IL8NHelper._getstring(moduleType, "S255", "Internal Vulnerability Scan Detail");
                externalParagraph = IL8NHelper._getstring(moduleType, "S256", "External Vulnerability Scan Detail");
                ccwParagraph = IL8NHelper._getstring(moduleType, "S257", "Compensating Control Worksheet");
                issueHeader = IL8NHelper._getstring(moduleType, "S258", "Issue");
                ccwHeader = IL8NHelper._getstring(moduleType, "S259", "CCW");
                issueCvssHeader = IL8NHelper._getstring(moduleType, "S260", "CVSS");
                issueNvtPrefix = IL8NHelper._getstring(moduleType, "S261", "NVT: ");
                issueNvtPrefix2 = IL8NHelper._getstring(moduleType, "S262", " (OID: ");
                issueMitigationYes = IL8NHelper._getstring(moduleType, "S207", "Yes");
                issueMitigationNo = IL8NHelper._getstring(moduleType, "S338", "No");
                notFoundString = IL8NHelper._getstring(moduleType, "S263", "No high or medium risks were identified. Further details of low risk issues can be found in the Vulnerability Scan Detail report.");
                issueSeverityText = IL8NHelper._getstring(moduleType, "S336", "Severity");
                portText = IL8NHelper._getstring(moduleType, "S337", "Port:");
            }
            else if (module == Survey.Model.Survey.InFormModule.HIPAA)
            {
                // HIPAA reuses the GDPR resource keys for most labels. Only the worksheet name and
                // the last column header come from the HIPAA policy section, so that column is
                // headed as mitigated rather than CCW.
                moduleType = "GDPR Evidence Of Compliance";
                message = IL8NHelper._getstring(moduleType, "S253", "The following high and medium risk issues were detected. Further details and low risk issues can be found in the ");
                message2 = IL8NHelper._getstring(moduleType, "S254", " report. Issues that have been investigated and marked as either false positives or with compensating controls are marked non-issues with entries in the ");
                internalParagraph = IL8NHelper._getstring(moduleType, "S255", "Internal Vulnerability Scan Detail");
                externalParagraph = IL8NHelper._getstring(moduleType, "S256", "External Vulnerability Scan Detail");
                ccwParagraph = IL8NHelper._getstring("Evidence of HIPAA Policy Compliance", "S152", "Security Exception Worksheet");// Security Exception Worksheet
                issueHeader = IL8NHelper._getstring(moduleType, "S258", "Issue");
                ccwHeader = IL8NHelper._getstring("Evidence of HIPAA Policy Compliance", "S467", "Mitigated");
                issueCvssHeader = IL8NHelper._getstring(moduleType, "S260", "CVSS");
                issueNvtPrefix = IL8NHelper._getstring(moduleType, "S261", "NVT: ");
                issueNvtPrefix2 = IL8NHelper._getstring(moduleType, "S262", " (OID: ");
                issueMitigationYes = IL8NHelper._getstring(moduleType, "S207", "Yes");
                issueMitigationNo = IL8NHelper._getstring(moduleType, "S338", "No");
                notFoundString = IL8NHelper._getstring(moduleType, "S263", "No high or medium risks were identified. Further details of low risk issues can be found in the Vulnerability Scan Detail report.");
                issueSeverityText = IL8NHelper._getstring(moduleType, "S336", "Severity");
                portText = IL8NHelper._getstring(moduleType, "S337", "Port:");
                // A null ccwIssue leaves both placeholders in place, and the row loop then skips
                // the HIPAA mitigation check, so the mitigation cell stays blank.
                if (ccwIssue != null)
                {
                    // Any exception from the lookups is swallowed. If the first lookup throws,
                    // neither list is assigned. If only the second throws, the critical entry is
                    // kept and the medium list stays the placeholder.
                    try
                    {
                        // List.Find returns the first entry with this issue code, or the type's
                        // default value when none matches.
                        ccwCriticalList = ccwIssue.Find(x => x.issueCodeId == "ExternalVulCritical");
                        ccwMeduimList = ccwIssue.Find(x => x.issueCodeId == "ExternalVulMedium");

                    }
                    catch { }
                }
            }


            // This superscript asterisk follows each "Yes" in the GDPR and HIPAA mitigation cells.
            // The same Run object is added to every such paragraph.
            Run highOrMediumParagraphRun = OfficeWordAPIUtil.CreateRun("* ", false, false, false);
            highOrMediumParagraphRun.VerticalAlignment = VerticalAlignment.Superscript;

            // Only PCI fills categoryList and only GDPR fills topicList. For HIPAA and any other
            // module both lists stay empty.
            Survey.Model.Survey survey = null;
            List<Category> categoryList = new List<Category>();
            List<Topic> topicList = new List<Topic>();
            if (module == Survey.Model.Survey.InFormModule.PCI)
            {
                //PCI  is 11.2.3
                survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                // The worksheet category is chosen by scan direction: internal or external.
                if (isInternalVulnscan)
                    categoryList = SurveyHelper.GetCategoryWithId(survey, "ccw_11_2_3_int"); //internal
                else
                    categoryList = SurveyHelper.GetCategoryWithId(survey, "ccw_11_2_3_ext"); //external
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                // GDPR keeps medium and critical worksheet answers in separate categories, and
                // this block merges them into one topic list.
                survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, GdprConstants.TITLE_COMPENSATINGWORKSHEET);

                // GetCategoryWithId is called twice: once to test the count, once to take the
                // first category's topics. A missing category gives an empty list instead of an
                // index error. Copying into a new List means the AddRange below does not touch the
                // survey's own topic collection.
                if (isInternalVulnscan)
                    topicList = new List<Topic>(SurveyHelper.GetCategoryWithId(survey, "CCW_MEDIUM INTERNAL VULNERABILITIES DETECTED").Count > 0 ? SurveyHelper.GetCategoryWithId(survey, "CCW_MEDIUM INTERNAL VULNERABILITIES DETECTED")[0].Topics : new List<Topic>());
                else
                    topicList = new List<Topic>(SurveyHelper.GetCategoryWithId(survey, "CCW_MEDIUM EXTERNAL VULNERABILITIES DETECTED").Count > 0 ? SurveyHelper.GetCategoryWithId(survey, "CCW_MEDIUM EXTERNAL VULNERABILITIES DETECTED")[0].Topics : new List<Topic>());

                // Critical answers for the same direction are appended after the medium ones, with
                // the same guard against a missing category.
                topicList.AddRange(isInternalVulnscan ? (SurveyHelper.GetCategoryWithId(survey, "CCW_CRITICAL INTERNAL VULNERABILITIES DETECTED").Count > 0 ? SurveyHelper.GetCategoryWithId(survey, "CCW_CRITICAL INTERNAL VULNERABILITIES DETECTED")[0].Topics : new List<Topic>()) : (SurveyHelper.GetCategoryWithId(survey, "CCW_CRITICAL EXTERNAL VULNERABILITIES DETECTED").Count > 0 ? SurveyHelper.GetCategoryWithId(survey, "CCW_CRITICAL EXTERNAL VULNERABILITIES DETECTED")[0].Topics : new List<Topic>()));
            }

            // Whether the table section is written depends on the scan-level totals, not on the
            // individual result severities read later.
            bool highFound = false;
            bool mediumFound = false;

            foreach (var ovscan in scans)
            {
                if (ovscan.totalIssuesHigh > 0)
                {
                    highFound = true;
                }
                if (ovscan.totalIssuesMedium > 0)
                {
                    mediumFound = true;
                }
            }
            // This is a non-short-circuit OR, but both operands are plain flags that are already
            // computed, so it behaves like ||.
            if (highFound | mediumFound)
            {
                // The intro sentence is built from five runs: the first message, the detail report
                // name for this scan direction, the second message, the worksheet name and a
                // closing full stop.
                Run r1 = OfficeWordAPIUtil.CreateRun(message, false, false, false);
                Run r2 = OfficeWordAPIUtil.CreateRun(isInternalVulnscan ? internalParagraph : externalParagraph, false, false, true);
                Run r3 = OfficeWordAPIUtil.CreateRun(message2, false, false, false);
                Run r4 = OfficeWordAPIUtil.CreateRun(ccwParagraph, false, false, true);
                Run r5 = OfficeWordAPIUtil.CreateRun(".", false, false, false);

                Paragraph p = new Paragraph();
                p.Add(r1);
                p.Add(r2);
                p.Add(r3);
                p.Add(r4);
                p.Add(r5);
                doc.Body.Add(p);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // A scan with no high or medium totals gets no heading and no table.
                foreach (var ovscan in scans)
                {
                    // A scan can have totals above zero but no result whose severity string is
                    // exactly "High" or "Medium". It still gets a heading and a table that holds
                    // only the header row.
                    if (ovscan.totalIssuesHigh > 0 || ovscan.totalIssuesMedium > 0)
                    {
                        Int32 CCW_count = 1;
                        // This is declared per scan, so it starts false for each IP's table. Once
                        // a HIPAA row sets it, it stays true for the later rows of that table.
                        bool ccw_mitigates = false;
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        // The scan's IP address becomes a Heading 3 above its table.
                        OfficeWordAPIUtil.AddParagraphStyle(doc, ovscan.ip, "Heading 3");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        Table t = OfficeWordAPIUtil.BasicTable();
                        // These are the widths of the CVSS, severity, issue and mitigation
                        // columns. They sum to 100, and the same values 10, 10, 65 and 15 are
                        // passed again when the data cells are built.
                        int[] analysisPercents = { 10, 10, 65, 15 };

                        Cell c1 = OfficeWordAPIUtil.CreateCell(issueCvssHeader, HorizontalAlignmentType.Justify, true, false, false, analysisPercents[0], "center");
                        Cell c2 = OfficeWordAPIUtil.CreateCell(issueSeverityText, HorizontalAlignmentType.Justify, true, false, false, analysisPercents[1], "center");
                        Cell c3 = OfficeWordAPIUtil.CreateCell(issueHeader, HorizontalAlignmentType.Justify, true, false, false, analysisPercents[2], "center");
                        Cell c5 = OfficeWordAPIUtil.CreateCell(ccwHeader, HorizontalAlignmentType.Justify, true, false, false, analysisPercents[3], "center");


                        Row header = new Row();
                        header.Add(c1);
                        header.Add(c2);
                        header.Add(c3);
                        header.Add(c5);
                        // The header row is added before any data rows, so it stays the first row
                        // of the table.
                        OfficeWordAPIUtil.AddHeaderRowToTable(t, header, 0);

                        foreach (var nvt in ovscan.nvtList)
                        {
                            foreach (var result in nvt.resultList)
                            {
                                // The comparison is case-sensitive on the result's severity
                                // string. Every other severity value is left out of the table.
                                if (result.severity == "High" || result.severity == "Medium")
                                {
                                    // hasIssues only ever becomes true here; nothing sets it back
                                    // to false.
                                    hasIssues = true;
                                    // Because mitigates is always true, this line sets
                                    // areMitigated to true for each listed result. The module
                                    // branch below may then clear it, so the value left after the
                                    // loops comes from the check on the last listed result, where
                                    // a check runs.
                                    areMitigated = areMitigated || mitigates;
                                    Run runa = new Run();
                                    // The severity text and the CVSS text share the colour key
                                    // "high" or "medium".
                                    if (result.severity == "High")
                                    {
                                        runa = OfficeWordAPIUtil.CreateRunColor(result.severity, true, false, false, "high");
                                    }
                                    else
                                    {
                                        runa = OfficeWordAPIUtil.CreateRunColor(result.severity, true, false, false, "medium");
                                    }
                                    Run runa1 = new Run();
                                    if (result.severity == "High")
                                        runa1 = OfficeWordAPIUtil.CreateRunColor(Convert.ToString(result.cvss), false, false, false, "high");
                                    else
                                        runa1 = OfficeWordAPIUtil.CreateRunColor(Convert.ToString(result.cvss), false, false, false, "medium");

                                    Paragraph paragrapha = new Paragraph();
                                    paragrapha.Add(runa);

                                    Paragraph paragrapha1 = new Paragraph();
                                    // Only the CVSS paragraph is centred; the severity paragraph
                                    // keeps its default alignment.
                                    paragrapha1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                    paragrapha1.Add(runa1);

                                    // The issue cell has two lines. For example, NVT "X" with OID
                                    // "1.2.3" gives "X (OID: 1.2.3)", then a text-wrapping break,
                                    // then the port label, a space and the port display.
                                    string data = nvt.nvtName + issueNvtPrefix2 + nvt.nvtOid + ")";
                                    string data2 = portText + " " + nvt.portDisplay;
                                    Paragraph paragraphb = OfficeWordAPIUtil.CreateParagraph(data, HorizontalAlignmentType.Justify, false, false, false);
                                    Run runb = new Run();
                                    runb.AddBreak(BreakType.TextWrapping);
                                    paragraphb.Add(runb);
                                    paragraphb.Add(OfficeWordAPIUtil.CreateRun(data2, false, false, false));

                                    // This cell starts empty. It stays blank for a module with no
                                    // branch below, for HIPAA with a null ccwIssue, and for PCI
                                    // when no answered topic matches.
                                    Paragraph paragraphc = new Paragraph();

                                    if (module == Survey.Model.Survey.InFormModule.GDPR)
                                    {
                                        string ccwString = "Name: " + nvt.nvtName + " / CVSS: " + result.cvss + " / IP: " + ovscan.ip;

                                        // A topic counts as a mitigation when its name matches the
                                        // key and its response is not the empty string.
                                        if (topicList.Any(x => x.Name == ccwString && x.Response != ""))
                                        {
                                            paragraphc = OfficeWordAPIUtil.CreateParagraph(issueMitigationYes, HorizontalAlignmentType.Justify, false, false, false);
                                            paragraphc.Add(highOrMediumParagraphRun);
                                            // This leaves areMitigated unchanged; only an
                                            // unmatched result alters it here.
                                            areMitigated = areMitigated && true;
                                        }
                                        else
                                        {
                                            paragraphc = OfficeWordAPIUtil.CreateParagraph(issueMitigationNo, HorizontalAlignmentType.Justify, false, false, false);
                                            // Any result without a matching answer clears the
                                            // flag.
                                            areMitigated = false;
                                        }

                                    }
                                    else if (module == Survey.Model.Survey.InFormModule.HIPAA)
                                    {
                                        if (ccwIssue != null)
                                        {
                                            // HIPAA uses the same key format as GDPR, but matches
                                            // it against CCW sub-items instead of worksheet
                                            // topics.
                                            string ccwString = "Name: " + nvt.nvtName + " / CVSS: " + result.cvss + " / IP: " + ovscan.ip;
                                            // An entry mitigates when its subItem equals the key
                                            // and it has a mitigatesText. A null subItems list
                                            // counts as no match. Either the critical entry or the
                                            // medium entry can supply the match.
                                            bool mitigates_regular = ccwCriticalList.subItems != null ? ccwCriticalList.subItems.Exists(x => x.subItem == ccwString && (x.mitigatesText != null)) : false;
                                            bool mitigates_medium = ccwMeduimList.subItems != null ? ccwMeduimList.subItems.Exists(x => x.subItem == ccwString && (x.mitigatesText != null)) : false;
                                            if (mitigates_regular || mitigates_medium)
                                            {
                                                paragraphc = OfficeWordAPIUtil.CreateParagraph(issueMitigationYes, HorizontalAlignmentType.Justify, false, false, false);
                                                paragraphc.Add(highOrMediumParagraphRun);
                                                // This marks the table so that rows get the ccw text
                                                // colour after they are added.
                                                ccw_mitigates = true;
                                                areMitigated = areMitigated && true;
                                            }
                                            else
                                            {
                                                paragraphc = OfficeWordAPIUtil.CreateParagraph(issueMitigationNo, HorizontalAlignmentType.Justify, false, false, false);
                                                areMitigated = false;
                                            }
                                        }
                                    }
                                    else if (categoryList.Count > 0)
                                    {
                                        // PCI path: the first worksheet category for the scan
                                        // direction is searched for an answered topic tagged with
                                        // this NVT.
                                        bool foundSecurityException = false;

                                        foreach (Topic t2 in categoryList[0].Topics)
                                        {
                                            if (t2 != null)
                                            {
                                                if (t2.Tags != null && t2.Tags.Count > 0)
                                                {
                                                    if (t2.Tags.Count > 0)
                                                    {
                                                        // Matching compares the topic's first tag with the
                                                        // NVT name alone, so one answered topic covers every
                                                        // result of that NVT on every IP. Each matching
                                                        // answered topic adds its own "Yes" run, so
                                                        // duplicate topics repeat the word. When nothing
                                                        // matches, no "No" is written.
                                                        if (t2.Tags[0].Equals(nvt.nvtName))
                                                        {
                                                            if (!String.IsNullOrEmpty(t2.Response))
                                                            {
                                                                paragraphc.Add(new Run(issueMitigationYes));
                                                                foundSecurityException = true;
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // areMitigated survives only if this result found an
                                        // answered topic.
                                        areMitigated = areMitigated && foundSecurityException;
                                    }


                                    // The cells go in the order CVSS, severity, issue, mitigation,
                                    // matching the header row built above.
                                    Cell c6 = OfficeWordAPIUtil.CreateCell(paragrapha1, 10);
                                    Cell c7 = OfficeWordAPIUtil.CreateCell(paragrapha, 10);
                                    Cell c8 = OfficeWordAPIUtil.CreateCell(paragraphb, 65);
                                    Cell c9 = OfficeWordAPIUtil.CreateCell(paragraphc, 15);
                                    // A heavy dashed left border in the table header colour sets
                                    // the mitigation cell apart from the finding columns.
                                    LeftBorder leftBorder2 = new LeftBorder();
                                    leftBorder2.Style = StandardBorderStyle.DashedHeavy;
                                    leftBorder2.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                                    c9.LeftBorder = leftBorder2;

                                    Row header2 = new Row();
                                    header2.Add(c6);
                                    header2.Add(c7);
                                    header2.Add(c8);
                                    header2.Add(c9);

                                    OfficeWordAPIUtil.AddRowToTable(t, header2, 1);
                                    // The colour change is applied to the row object after it has
                                    // been added to the table.
                                    if (ccw_mitigates)
                                    {
                                        OfficeWordAPIUtil.SetRowTextColor(header2, "ccw");
                                    }
                                    Color tableColor = System.Drawing.Color.White;
                                    CCW_count = CCW_count + 2;
                                }
                            }
                        }
                        // The table is appended only after every result of the scan has been
                        // processed, followed by a spacer paragraph before the next IP.
                        doc.Body.Add(t);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    }
                }
            }
            else
            {
                // This paragraph is written when no scan reports high or medium totals. No heading
                // or table is produced, and both reference flags keep the values the caller passed
                // in.
                OfficeWordAPIUtil.AddParagraph(doc, notFoundString, HorizontalAlignmentType.Justify, true, true, false);
            }
        }
    }

}
