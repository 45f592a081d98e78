/*
 * Writes a CMMC vulnerability-scan evidence section into a Word document from a list of OpenVAS
 * scan results. The method first builds an eight-column summary table with one row per scanned
 * host and a footer row of totals, then adds a sentence that points to the detailed issue report.
 * When any host has high or medium issues, it copies those findings into an in-memory survey
 * model, with one category per host and one topic per result. It then reads that model back and
 * writes a small three-column table for each finding under a heading for each host. All visible
 * labels go through IL8NHelper lookups keyed by string codes, with the English text as the
 * fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Openvas.OpenVas7;
using WordUtil = NetworkAssessment.Reports.Util.OfficeWordAPIUtil;

namespace NetworkAssessment.Reports.CMMC.Util
{
    /// <summary>
    /// Evidence of CMMC Compliance Helper Class
    /// </summary>
    public partial class CMMCEoCHelperNA
    {

        /// <summary>
        /// Content goes into doc.Body in the order it is built: summary table, report pointer,
        /// verdict sentence, then the per-finding tables. The scan list is walked twice, once for
        /// the summary rows and totals and again for the detail tables. An empty list still
        /// produces a header row and a footer showing "Total: 0", "Low risk" and a CVSS of 0.0,
        /// followed by the no-risk sentence.
        /// </summary>
        public static void AddHipaaEvidenceVulnerabilityTableCmmcReportModernization(WordDocument doc, List<OpenVas7Scan> _scans)
        {
            // Host, Analysis, Open Ports, High, Med, Low, False Pos, CVSS
            int[] widths = { 36, 13, 10, 8, 8, 8, 9, 8 };
            // Holds each scan's highest CVSS so the footer can show the maximum across all hosts.
            List<double> cvssList = new List<double>();

            // The same table receives the header row, every host row and the footer row before it
            // is added to the body.
            var table = ReportModernUtil.BasicTableReportModernization(WordUtil.ReportModernizationTableType);

            // Header cells are bold and centred. The widths array follows the header column order
            // and adds up to 100; host and footer rows reuse it by the same index so the columns
            // line up.
            Cell c0 = WordUtil.CreateCell(IL8NHelper._getstring(category, "S907", "Host"), HorizontalAlignmentType.Center, true, false, false, widths[0]);
             Cell c1 = WordUtil.CreateCell(IL8NHelper._getstring(category, "S908", "Analysis"), HorizontalAlignmentType.Center, true, false, false, widths[1]);
             Cell c2 = WordUtil.CreateCell(IL8NHelper._getstring(category, "S909", "Open Ports"), HorizontalAlignmentType.Center, true, false, false, widths[2]);
             Cell c3 = WordUtil.CreateCell(IL8NHelper._getstring(category, "S910", "High"), HorizontalAlignmentType.Center, true, false, false, widths[3]);
             Cell c4 = WordUtil.CreateCell(IL8NHelper._getstring(category, "S911", "Med"), HorizontalAlignmentType.Center, true, false, false, widths[4]);
             Cell c5 = WordUtil.CreateCell(IL8NHelper._getstring(category, "S912", "Low"), HorizontalAlignmentType.Center, true, false, false, widths[5]);
             Cell c6 = WordUtil.CreateCell(IL8NHelper._getstring(category, "S913", "False"), HorizontalAlignmentType.Center, true, false, false, widths[6]);
             Cell c7 = WordUtil.CreateCell(IL8NHelper._getstring(category, "S914", "CVSS"), HorizontalAlignmentType.Center, true, false, false, widths[7]);
            
            // This cell order defines the column order that the host and footer rows must repeat.
            Row r0 = new Row();
            r0.Add(c0);
            r0.Add(c1);
             r0.Add(c2);
             r0.Add(c3);
             r0.Add(c4);
             r0.Add(c5);
             r0.Add(c6);
             r0.Add(c7);
             
             // The header is added with row argument 0 and with column widths; host and footer
             // rows pass 1 and use the default for widths.
             ReportModernUtil.AddHeaderRowToTableReportModernization(table, r0, 0, WordUtil.ReportModernizationTableType, addColWidths: true);

             // These running totals across all scans feed the footer row and the later choice
             // between the verdict sentences.
             int issueSumHigh = 0;
             int issueSumMed = 0;
             int issueSumLow = 0;
             int issueSumFalsePositive = 0;
             int totalPortsAllScans = 0;
            foreach (var _scan in _scans)
            {
                // Each scan adds its counts to the totals before its own row is built, so the
                // footer always reflects every scan in the list.
                cvssList.Add(_scan.cvssHighest);
                 issueSumHigh += _scan.totalIssuesHigh;
                 issueSumMed += _scan.totalIssuesMedium;
                 issueSumLow += _scan.totalIssuesLow;
                 issueSumFalsePositive += _scan.totalIssuesFalsePositive;
                 totalPortsAllScans += _scan.totalPorts;

                 // The host label is the IP alone, or the IP followed by the hostname in
                 // parentheses when the hostname is not the empty string.
                 string ip = _scan.ip;
                 if (_scan.hostname != string.Empty)
                     ip = ip + " (" + _scan.hostname + ")";
                Paragraph p0 = WordUtil.CreateParagraph(ip, HorizontalAlignmentType.Center, true, false, false);
                 Paragraph p1;
                 // A nonzero high count is shown bold and red. A nonzero medium count is red but
                 // not bold. Low and false-positive counts always use plain text.
                 if (_scan.totalIssuesHigh > 0)
                     p1 = WordUtil.CreateParagraph(string.Empty + _scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Left, true, false, false, "Red");
                 else
                     p1 = WordUtil.CreateParagraph(string.Empty + _scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Left, false, false, false);
                 Paragraph p2;
                 if (_scan.totalIssuesMedium > 0)
                     p2 = WordUtil.CreateParagraph(string.Empty + _scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Left, false, false, false, "Red");
                 else
                     p2 = WordUtil.CreateParagraph(string.Empty + _scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Left, false, false, false);

                Paragraph p3 = WordUtil.CreateParagraph(string.Empty + _scan.totalIssuesLow.ToString(), HorizontalAlignmentType.Left, false, false, false);
                Paragraph p4 = WordUtil.CreateParagraph(string.Empty + _scan.totalIssuesFalsePositive.ToString(), HorizontalAlignmentType.Left, false, false, false);
                Paragraph p5;
                // The verdict takes the worst nonzero severity. For example, high 0, medium 2 and
                // low 5 gives "Medium risk" in red. A host with all three counts at zero gets "No
                // issues". The low and no-issue cases use the shorter overload with no bold or
                // colour arguments.
                if (_scan.totalIssuesHigh > 0)
                    p5 = WordUtil.CreateParagraph(IL8NHelper._getstring(category, "S918", "High risk"), HorizontalAlignmentType.Center, true, false, false, "Red");
                else if (_scan.totalIssuesMedium > 0)
                    p5 = WordUtil.CreateParagraph(IL8NHelper._getstring(category, "S917", "Medium risk"), HorizontalAlignmentType.Center, false, false, false, "Red");
                else if (_scan.totalIssuesLow > 0)
                    p5 = WordUtil.CreateParagraph(IL8NHelper._getstring(category, "S916", "Low risk"), HorizontalAlignmentType.Center);
                else
                    p5 = WordUtil.CreateParagraph(IL8NHelper._getstring(category, "S915", "No issues"), HorizontalAlignmentType.Center);

                Paragraph p6 = WordUtil.CreateParagraph(string.Empty + _scan.totalPorts.ToString(), HorizontalAlignmentType.Left, false, false, false);
                // Formats the CVSS with one decimal place using the current culture's separator,
                // so 9 becomes "9.0".
                Paragraph p7 = WordUtil.CreateParagraph(_scan.cvssHighest.ToString("0.0"), HorizontalAlignmentType.Left, false, false, false);

                // The paragraphs were created in a different order from the columns. This cell
                // order maps them to the header: p5 is Analysis and p6 is Open Ports.
                Cell cell0 = WordUtil.CreateCell(p0, widths[0]);                                // Host
                 Cell cell1 = WordUtil.CreateCell(p5, widths[1]);                                // Analysis
                 Cell cell2 = WordUtil.CreateCell(p6, widths[2]);                                // Open Ports
                 Cell cell3 = WordUtil.CreateCell(p1, widths[3]);                                // High
                 Cell cell4 = WordUtil.CreateCell(p2, widths[4]);                                // Med
                Cell cell5 = WordUtil.CreateCell(p3, widths[5]);                                // Low
                Cell cell6 = WordUtil.CreateCell(p4, widths[6]);                                // False positive
                Cell cell7 = WordUtil.CreateCell(p7, widths[7]);                                // CVSS

                Row detailRow = new Row();
                detailRow.Add(cell0);
                detailRow.Add(cell1);
                 detailRow.Add(cell2);
                 detailRow.Add(cell3);
                 detailRow.Add(cell4);
                 detailRow.Add(cell5);
                 detailRow.Add(cell6);
                 detailRow.Add(cell7);
                 ReportModernUtil.AddRowToTableReportModernization(table, detailRow, 1, WordUtil.ReportModernizationTableType);
            }
            // Sets the font size once all host rows are in the table. It is set again after the
            // footer row is added.
            WordUtil.SetTableFontSize(table, 16);

             // Create footer summation row
             Paragraph ep0;
             // Unlike the host rows, the footer has no "No issues" branch. Totals with no high or
             // medium issues show "Low risk" even when the low total is zero too.
             if (issueSumHigh > 0)
                 ep0 = WordUtil.CreateParagraph(IL8NHelper._getstring(category, "S918", "High risk"), HorizontalAlignmentType.Center, true, false, false, "Red");
             else if (issueSumMed > 0)
                 ep0 = WordUtil.CreateParagraph(IL8NHelper._getstring(category, "S917", "Medium risk"), HorizontalAlignmentType.Center, false, false, false, "Red");
             else
                 ep0 = WordUtil.CreateParagraph(IL8NHelper._getstring(category, "S916", "Low risk"), HorizontalAlignmentType.Center, false, false, false);

             // The Host column of the footer holds the label followed by the number of scans. For
             // example, three scans give "Total: 3".
             string total = (IL8NHelper._getstring(category, "S1094", "Total: ") + _scans.Count.ToString());
             Paragraph ep1 = WordUtil.CreateParagraph(total, HorizontalAlignmentType.Center, false, false, false);
             Paragraph ep2;
             if (issueSumHigh > 0)
                 ep2 = WordUtil.CreateParagraph(string.Empty + issueSumHigh.ToString(), HorizontalAlignmentType.Left, true, false, false, "Red");
             else
                 ep2 = WordUtil.CreateParagraph(string.Empty + issueSumHigh.ToString(), HorizontalAlignmentType.Left, false, false, false);

             Paragraph ep3;
             // A nonzero medium total in the footer is bold as well as red, while in the host rows
             // it is only red.
             if (issueSumMed > 0)
                ep3 = WordUtil.CreateParagraph(string.Empty + issueSumMed.ToString(), HorizontalAlignmentType.Left, true, false, false, "Red");
             else
                ep3 = WordUtil.CreateParagraph(string.Empty + issueSumMed.ToString(), HorizontalAlignmentType.Left, false, false, false);

             Paragraph ep4 = WordUtil.CreateParagraph(string.Empty + issueSumLow.ToString(), HorizontalAlignmentType.Left, false, false, false);
             Paragraph ep6 = WordUtil.CreateParagraph(string.Empty + issueSumFalsePositive.ToString(), HorizontalAlignmentType.Left, false, false, false);
             Paragraph ep7 = WordUtil.CreateParagraph(string.Empty + totalPortsAllScans.ToString(), HorizontalAlignmentType.Left, false, false, false);

             // Enumerable.Max throws on an empty sequence, so the "0.0" default covers an empty
             // scan list. Per-scan values of 5.0 and 7.5 give "7.5".
             string maxCvss = "0.0";
             if (cvssList.Count > 0)
             {
                 maxCvss = cvssList.Max().ToString("0.0");
             }

             Paragraph ep8 = WordUtil.CreateParagraph(maxCvss, HorizontalAlignmentType.Left, false, false, false);

             // The ecell variable numbers do not follow the column order; the trailing comments
             // and the order in which cells are added to the footer row do.
             Cell ecell0 = WordUtil.CreateCell(ep1, widths[0]);                          // Host
             Cell ecell1 = WordUtil.CreateCell(ep0, widths[1]);                          // Analysis
             Cell ecell6 = WordUtil.CreateCell(ep7, widths[2]);                          // Open Ports
             Cell ecell2 = WordUtil.CreateCell(ep2, widths[3]);                          // High
             Cell ecell3 = WordUtil.CreateCell(ep3, widths[4]);                          // Med
             Cell ecell4 = WordUtil.CreateCell(ep4, widths[5]);                          // Low
             Cell ecell5 = WordUtil.CreateCell(ep6, widths[6]);                          // False positive
             Cell ecell7 = WordUtil.CreateCell(ep8, widths[7]);                          // CVSS

            Row footerRow = new Row();
            footerRow.Add(ecell0);
            footerRow.Add(ecell1);
            footerRow.Add(ecell6);
            footerRow.Add(ecell2);
            footerRow.Add(ecell3);
            footerRow.Add(ecell4);
            footerRow.Add(ecell5);
            footerRow.Add(ecell7);
            ReportModernUtil.AddRowToTableReportModernization(table, footerRow, 1, WordUtil.ReportModernizationTableType);

            WordUtil.SetTableFontSize(table, 16);
            // The table is added to the body only after the footer row, so it appears complete and
            // ahead of the report pointer.
            doc.Body.Add(table);
             // End create footer

             WordUtil.AddEmptyParagraph(doc);
            
            // See the CMMC External Vulnerability Scan Detail by Issue Report for complete results.
             doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>()
             {
                 IL8NHelper._getstring(category, "S919", "See the "),
                 IL8NHelper._getstring(category, "S920", "CMMC External Vulnerability Scan Detail by Issue Report"), 
                 IL8NHelper._getstring(category, "S921", " for complete results"),
             },
            new List<string>()
             {
                 IL8NHelper._getstring(category, "S920", "CMMC External Vulnerability Scan Detail by Issue Report"), 
             },
            new List<string>()
             {
                 IL8NHelper._getstring(category, "S919", "See the "),
                 IL8NHelper._getstring(category, "S920", "CMMC External Vulnerability Scan Detail by Issue Report"), 
                 IL8NHelper._getstring(category, "S921", " for complete results."),
             },
            new List<string>()
             {
                 "",
             }));

            // Two empty paragraphs separate the report pointer from the verdict sentence that
            // follows.
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            // The choice uses the totals across all scans. Low and false-positive counts alone
            // never trigger the detail listing.
            if (issueSumHigh == 0 && issueSumMed == 0)
            {
                //"No high or medium risks were identified.";
                WordUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S1096", "No high or medium risks were identified."), HorizontalAlignmentType.Center);
            }
            else
            {
                //The following external vulnerability issues were detected.
                WordUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S1097", "The following external vulnerability issues were detected."), HorizontalAlignmentType.Center);
                // Separates the introductory sentence from the first host heading.
                OfficeApiUtil.AddEmptyParagraph(doc);

                // The survey model is only an in-memory container that carries the findings into
                // the rendering loop below.
                NetworkAssessment.Survey.Model.Survey openvasSurvey = new NetworkAssessment.Survey.Model.Survey();
                foreach (var _scan in _scans )
                {
                    // Only hosts with at least one high or medium issue get a category.
                    if (_scan.totalIssuesHigh > 0 || _scan.totalIssuesMedium > 0)
                    {
                        // The counter feeds the topic Ids. It is declared inside this block, so it
                        // restarts at 1 for each scan.
                        int iii = 1;
                        // Every host category gets the same Id "cOpenvas", which is the value the
                        // lookup after this loop asks for.
                        NetworkAssessment.Survey.Model.Category openvasIPCategory = new NetworkAssessment.Survey.Model.Category() { Enabled = true, Name = "External Vulnerability Scan - " + _scan.ip, Id = "cOpenvas" };
                        foreach (OpenVas7Nvt nvt in _scan.nvtList)
                         {
                            // Only high and medium issues are listed.
                            if (nvt.issuesHigh > 0 || nvt.issuesMedium > 0)
                            {
                                // Every result of a qualifying NVT becomes a topic. The results
                                // themselves are not filtered by their own severity.
                                foreach (OpenVas7Result result in nvt.resultList)
                                {
                                    string openvasTopicName = "NVT: " + nvt.nvtName + " (OID: " + nvt.nvtOid + ")";
                                    NetworkAssessment.Survey.Model.Topic openvasTopic = new NetworkAssessment.Survey.Model.Topic() { Name = openvasTopicName, Id = "SE_OPENVAS" + iii, Instructions = "Explain why upon further investigation you believe the vulnerability is not applicable or a false positive." };
                                    // The tag order is positional: IP, hostname, severity, NVT
                                    // title, summary, port, CVSS. The rendering loop reads them
                                    // back by index. Port and CVSS use the default ToString here,
                                    // not the one-decimal format of the summary table.
                                    openvasTopic.Tags = new List<string>() { _scan.ip, _scan.hostname, result.severity, openvasTopicName, result.summary, string.Empty + nvt.port.ToString(), string.Empty + result.cvss.ToString() };
                                    openvasIPCategory.Topics.Add(openvasTopic);
                                }
                            }
                         }

                        // A host whose NVTs produce no topics is left out of the survey entirely.
                        if (openvasIPCategory.Topics.Count > 0)
                        {
                            openvasSurvey.Categories.Add(openvasIPCategory);
                        }
                        iii++;
                    }
                }

                    // Retrieves the categories for Id "cOpenvas" from the survey; each one is
                    // rendered as one host section.
                    var openvasCats = NetworkAssessment.Survey.Util.SurveyHelper.GetCategoryWithId(openvasSurvey, "cOpenvas");
                    foreach (NetworkAssessment.Survey.Model.Category cat2 in openvasCats)
                    {
                        // Per-host state: wroteName makes the heading appear once, before the
                        // first finding, and topicIndex controls the spacer between findings.
                        bool wroteName = false;
                        int topicIndex = 0;
                        foreach (NetworkAssessment.Survey.Model.Topic t in cat2.Topics)
                        {
                            // Reading indexes 0 to 6 needs at least seven tags. Every topic built
                            // above has exactly seven.
                            if (t.Tags.Count > 6)
                            {
                                string ip = t.Tags[0];
                                string hostname = t.Tags[1];
                                // Index 2 holds the result's severity, which selects the risk logo
                                // and the cell colours further down.
                                string analysis = t.Tags[2];
                                string nvt = t.Tags[3];
                                string sum = t.Tags[4];
                                string port = t.Tags[5];
                                string cvss = t.Tags[6];

                                if (wroteName == false)
                                {
                                     // The heading is bold and centred and always adds the
                                     // hostname in parentheses, even when the hostname is empty.
                                     WordUtil.AddParagraph(doc, ip + " (" + hostname + ")", HorizontalAlignmentType.Center, true);
                                    wroteName = true;
                                }

                                // Each finding gets its own table. The first row has three cells
                                // at 15, 70 and 15 percent. Below it come a summary row spanning
                                // all three columns and, when there is a note, a findings row.
                                Table devTable = ReportModernUtil.BasicTableReportModernization(WordUtil.ReportModernizationTableType);
                                 Row devRow = new Row();

                                 Cell cell0 = new Cell();
                                 cell0.Width = new Width(TableWidthUnit.Pct, 15);
                                 cell0.VerticalAlignment = VerticalAlignmentType.Center;
                                 cell0.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                                 Cell cell1 = new Cell();
                                 cell1.Width = new Width(TableWidthUnit.Pct, 70);
                                 cell1.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                                 Cell cell2 = new Cell();
                                 cell2.Width = new Width(TableWidthUnit.Pct, 15);
                                 cell2.VerticalAlignment = VerticalAlignmentType.Center;
                                 cell2.BottomBorder = new BottomBorder(StandardBorderStyle.Single);

                                 // The middle cell starts with the severity in bold, then the CVSS
                                 // in parentheses and a line break. The NVT title paragraph is
                                 // added beneath them later.
                                 Run rAnalysis = WordUtil.CreateRun(analysis, true, false, false);
                                 Run rCVSS = WordUtil.CreateRun(" (CVSS: " + cvss + ")", false, false, false);
                                
                                Run rBrk = WordUtil.CreateRun("\n", false, false, false);
                                Paragraph pan3 = new Paragraph();
                                 pan3.Add(rAnalysis);
                                 pan3.Add(rCVSS);
                                 pan3.Add(rBrk);
                                 cell1.Add(pan3);
                                Paragraph p2 = WordUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, false, false, false);
                                Paragraph p3 = WordUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Left, false, false, false);

                                // Every finding after a host's first one gets a small empty
                                // paragraph before its table. It is added to the body now, ahead
                                // of this finding's table, so it falls between two consecutive
                                // tables.
                                if (topicIndex != 0)
                                {
                                    Paragraph xtra = new Paragraph();
                                    xtra.ParagraphMarkRunProperties.FontSize = 8;
                                    doc.Body.Add(xtra);
                                }

                                 Run rNvtData = WordUtil.CreateRun(nvt, false, false, false);
                                 p2.Add(rNvtData);
                                 cell1.Add(p2);
                                Run rPortData = WordUtil.CreateRun(port, false, false, false);
                                 p3.Add(rPortData);
                                 cell2.Add(p3);

                                // A risk logo is used only for High, Medium and Low. Any other
                                // severity leaves an empty run, so the first cell holds an empty
                                // right-aligned paragraph.
                                Run r15 = new Run();
                                 if (analysis == "High" || analysis == "Medium" || analysis == "Low")
                                {
                                     r15 = WordUtil.GetRiskLogo(analysis);
                                }

                                Paragraph pan4 = new Paragraph();
                                 pan4.Add(r15);
                                 pan4.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                                 cell0.Add(pan4);

                                 // devRow is added to the table here while it has no cells yet.
                                 // Its three cells are added to this same Row object further down.
                                 ReportModernUtil.AddRowToTableReportModernization(devTable, devRow, 1, WordUtil.ReportModernizationTableType, addColWidths: false);

                                 // The summary cell spans the three grid columns of the first row,
                                 // at width 100.
                                 Cell summaryCell = WordUtil.CreateCell(sum, HorizontalAlignmentType.Center, false, false, false, 100, string.Empty);
                                 summaryCell.GridSpan = 3;
                                 Row r1 = new Row();
                                 r1.Add(summaryCell);
                                 ReportModernUtil.AddRowToTableReportModernization(devTable, r1, 0, WordUtil.ReportModernizationTableType, addColWidths: false);

                                // A findings row is added only when the topic's note is neither
                                // null nor empty, with the label in italics ahead of the note
                                // text.
                                if (!string.IsNullOrEmpty(t.Note))
                                {
                                    Paragraph pNote = new Paragraph();
                                    Run rnotelabel = WordUtil.CreateRun(IL8NHelper._getstring(category, "S1095", "Findings: "), false, true, false);
                                    Run rNote = WordUtil.CreateRun(t.Note, false, false, false);
                                    pNote.Add(rnotelabel);
                                    pNote.Add(rNote);

                                    Cell noteCell = WordUtil.CreateCell(pNote, 100);
                                    noteCell.GridSpan = 3;
                                    Row r2 = new Row();
                                    r2.Add(noteCell);
                                     ReportModernUtil.AddRowToTableReportModernization(devTable, r2, 0, WordUtil.ReportModernizationTableType, addColWidths: false);
                                }

                                 devRow.Add(cell0);
                                 devRow.Add(cell1);
                                 devRow.Add(cell2);
                                // High, Medium and Low colour only the port cell by severity name.
                                // False Positive colours both outer cells with an empty name. Log
                                // marks them "disabled". Any other severity leaves the cells
                                // uncoloured. "white" is passed as the second colour argument in
                                // each case.
                                if (analysis == "High" || analysis == "Medium" || analysis == "Low")
                                {
                                     WordUtil.ColorCell(cell2, analysis, "white");
                                }
                                else if (analysis == "False Positive")
                                {
                                     WordUtil.ColorCell(cell0, string.Empty, "white");
                                     WordUtil.ColorCell(cell2, string.Empty, "white");
                                }
                                else if (analysis == "Log")
                                {
                                     WordUtil.ColorCell(cell0, "disabled", "white");
                                     WordUtil.ColorCell(cell2, "disabled", "white");
                                }

                                 // Finding tables use font size 18, larger than the 16 used for
                                 // the summary table.
                                 WordUtil.SetTableFontSize(devTable, 18);
                                 doc.Body.Add(devTable);
                                 // Two empty paragraphs follow each finding table. They sit before
                                 // the next host's heading or the next finding's spacer.
                                 WordUtil.AddEmptyParagraph(doc, 2);
                                topicIndex++;
                            }
                        }
                    }
            }
         }
    }
}
