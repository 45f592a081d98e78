/*
 * Turns a list of OpenVAS 5 scan results into report content: Word tables for HIPAA evidence and
 * full-detail reports, Excel summary and detail worksheets, a two-column PowerPoint table, and
 * survey categories for security exceptions. Every output walks the same _scans list, reading each
 * scan's resultHigh, resultMedium and resultLow counts, its portList and its resultList. Each host
 * is ranked by its worst finding (high, then medium, then low), and that rank picks the label,
 * color and format of its row. Where totals appear, they are summed in the same pass that writes
 * the rows. Labels come from IL8N._getstring with a category, a key and an English fallback.
 */
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports;
using NetworkAssessment.Survey.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using DrawingTables = Independentsoft.Office.Drawing.Tables;
using Offset = Independentsoft.Office.Drawing.Offset;
using Extents = Independentsoft.Office.Drawing.Extents;
using RgbHexColor = Independentsoft.Office.Drawing.RgbHexColor;
using SolidFill = Independentsoft.Office.Drawing.SolidFill;
using TextAlignmentType = Independentsoft.Office.Drawing.TextAlignmentType;
using GroupShape = Independentsoft.Office.Presentation.Drawing.GroupShape;
using GraphicFrame = Independentsoft.Office.Presentation.Drawing.GraphicFrame;
using Transform2D = Independentsoft.Office.Presentation.Drawing.Transform2D;
using Unit = Independentsoft.Office.Unit;
using UnitType = Independentsoft.Office.UnitType;
using Workbook = Independentsoft.Office.Spreadsheet.Workbook;
using Worksheet = Independentsoft.Office.Spreadsheet.Worksheet;
using MergedCell = Independentsoft.Office.Spreadsheet.MergedCell;
using CellFormat = Independentsoft.Office.Spreadsheet.Styles.CellFormat;

namespace NetworkAssessment.Openvas {
    using IL8N = NetworkAssessment.IL8N.IL8NHelper;

    /// <summary>
    /// Holds only the scan list; every override reads it again on each call, so results reflect the
    /// list's contents at that moment.
    /// </summary>
    public class OpenVas5Builder : OpenVasBuilder {
        /// <summary>
        /// Category names passed as the first argument of IL8N._getstring, so each report looks up
        /// its labels in its own string section; the third argument is the English fallback.
        /// </summary>
        private static string FullDetailReportCategory = "Full Detail Report";
        private static string FullDetailExcelReportCategory = "FullDetailExcelReport";
        private static string SecurityAssessmentPowerPointCategory = "SecurityAssessmentPowerPoint";

        /// <summary>
        /// The caller's list instance, not a copy, so later changes to that list show up in the
        /// next report.
        /// </summary>
        protected List<OpenVas5Scan> _scans;

        /// <summary>
        /// Stores the list and passes an array of it to ReportOpenVas5.GetTotals; a null list
        /// throws here because ToArray is called on it.
        /// </summary>
        public OpenVas5Builder(List<OpenVas5Scan> scans) {
            _scans = scans;
            ReportOpenVas5.GetTotals(_scans.ToArray());
        }

        /// <summary>
        /// Returns the stored list itself, so callers that edit it change what every report method
        /// sees.
        /// </summary>
        public List<OpenVas5Scan> GetScans() {
            return _scans;
        }

        /// <summary>
        /// True only when the list exists and holds at least one scan; both Excel methods return
        /// early when it is false.
        /// </summary>
        public override bool HasScans() {
            return _scans != null && _scans.Count > 0;
        }

        /// <summary>
        /// A null list gives 0 instead of throwing.
        /// </summary>
        public override int GetScanCount() {
            int count = 0;
            if (_scans != null) {
                count = _scans.Count;
            }
            return count;
        }

        /// <summary>
        /// Sums the per-scan high counts; for two scans with 3 and 0 highs this returns 3, and an
        /// empty list gives 0.
        /// </summary>
        public override int GetTotalHighCount() {
            int highTotal = 0;
            foreach (OpenVas5Scan scan in _scans) {
                highTotal += scan.resultHigh;
            }
            return highTotal;
        }

        /// <summary>
        /// Same sum as the high total, over resultMedium.
        /// </summary>
        public override int GetTotalMediumCount() {
            int medTotal = 0;
            foreach (OpenVas5Scan scan in _scans) {
                medTotal += scan.resultMedium;
            }
            return medTotal;
        }

        /// <summary>
        /// Writes an eight-column host table into doc: one row per scan, then a totals row, then a
        /// closing sentence that depends on whether any high or medium issue was found.
        /// </summary>
        public override void AddHipaaEvidenceVulnerabilityTable(WordDocument doc, List<HIPAAIssueUtil.HIPAACCW> ccwIssue) {
            // Column widths as percentages, matching the widths given to the header cells; they
            // add up to 100 (46+12+10+6+6+6+6+8).
            int[] colPct = new int[] { 46, 12, 10, 6, 6, 6, 6, 8 };
            Table table = OfficeWordAPIUtil.BasicTable();
            Cell cellHost = OfficeWordAPIUtil.CreateCell("Host", HorizontalAlignmentType.Center, true, false, false, 46);
            Cell cellAnalysis = OfficeWordAPIUtil.CreateCell("Analysis", HorizontalAlignmentType.Center, true, false, false, 12);
            Cell cellPorts = OfficeWordAPIUtil.CreateCell("Open Ports", HorizontalAlignmentType.Center, true, false, false, 10);
            Cell cellHigh = OfficeWordAPIUtil.CreateCell("High", HorizontalAlignmentType.Center, true, false, false, 6);
            Cell cellMed = OfficeWordAPIUtil.CreateCell("Med", HorizontalAlignmentType.Center, true, false, false, 6);
            Cell cellLow = OfficeWordAPIUtil.CreateCell("Low", HorizontalAlignmentType.Center, true, false, false, 6);
            Cell cellFalse = OfficeWordAPIUtil.CreateCell("False", HorizontalAlignmentType.Center, true, false, false, 6);
            Cell cellCVSS = OfficeWordAPIUtil.CreateCell("CVSS", HorizontalAlignmentType.Center, true, false, false, 8);
            Row rowHeaders = new Row();
            rowHeaders.Add(cellHost);
            rowHeaders.Add(cellAnalysis);
            rowHeaders.Add(cellPorts);
            rowHeaders.Add(cellHigh);
            rowHeaders.Add(cellMed);
            rowHeaders.Add(cellLow);
            rowHeaders.Add(cellFalse);
            rowHeaders.Add(cellCVSS);
            // The header row goes in first, so data rows and the totals row follow it.
            OfficeWordAPIUtil.AddHeaderRowToTable(table, rowHeaders, 0);

            // Running totals for the final row, filled in the same loop that writes each host row.
            double cvssTotal = 0;
            int highTotal = 0;
            int medTotal = 0;
            int lowTotal = 0;
            int falseTotal = 0;
            int portTotal = 0;
            foreach (OpenVas5Scan scan in _scans) {
                // CVSS values are added across scans, so the totals row shows a sum; scans with
                // 7.5 and 4.3 give 11.8.
                cvssTotal = cvssTotal + scan.cvssTotal;
                highTotal += scan.resultHigh;
                medTotal += scan.resultMedium;
                lowTotal += scan.resultLow;
                falseTotal += scan.resultFalsePositive;
                // Port total is the sum of each scan's port list size, not a count of distinct
                // ports.
                portTotal += scan.portList.Count;
                //Host
                string ipTxt = scan.ip;
                // The hostname is appended in parentheses only when it is not the empty string,
                // giving "ip (hostname)" or the bare ip.
                if (scan.hostname != "") ipTxt += " (" + scan.hostname + ")";
                Paragraph ipText = OfficeWordAPIUtil.CreateParagraph(ipTxt, HorizontalAlignmentType.Center, true, false, false);

                //High
                Paragraph txtHigh;
                // Nonzero high counts are bold and red, nonzero medium counts red but not bold;
                // low and false-positive counts stay plain.
                if (scan.resultHigh > 0) txtHigh = OfficeWordAPIUtil.CreateParagraph(scan.resultHigh.ToString() ?? "", HorizontalAlignmentType.Right, true, false, false, "Red");
                else txtHigh = OfficeWordAPIUtil.CreateParagraph(scan.resultHigh.ToString() ?? "", HorizontalAlignmentType.Right, false, false, false);
                //Med
                Paragraph txtMed;
                if (scan.resultMedium > 0) txtMed = OfficeWordAPIUtil.CreateParagraph(scan.resultMedium.ToString() ?? "", HorizontalAlignmentType.Right, false, false, false, "Red");
                else txtMed = OfficeWordAPIUtil.CreateParagraph(scan.resultMedium.ToString() ?? "", HorizontalAlignmentType.Right, false, false, false);
                //Low
                Paragraph txtLow = OfficeWordAPIUtil.CreateParagraph(scan.resultLow.ToString() ?? "", HorizontalAlignmentType.Right, false, false, false);
                //False
                Paragraph txtFalse = OfficeWordAPIUtil.CreateParagraph(scan.resultFalsePositive.ToString() ?? "", HorizontalAlignmentType.Right, false, false, false);
                //Analysis 
                Paragraph txtAnalysis;
                // Label comes from the worst nonzero count: a scan with 0 high, 2 medium and 5 low
                // reads Medium risk, and only zero high, medium and low give No issues. False
                // positives do not affect the label.
                if (scan.resultHigh > 0) txtAnalysis = OfficeWordAPIUtil.CreateParagraph("High risk", HorizontalAlignmentType.Center, true, false, false, "Red");
                else if (scan.resultMedium > 0) txtAnalysis = OfficeWordAPIUtil.CreateParagraph("Medium risk", HorizontalAlignmentType.Center, false, false, false, "Red");
                else if (scan.resultLow > 0) txtAnalysis = OfficeWordAPIUtil.CreateParagraph("Low risk", HorizontalAlignmentType.Center, false, false, false);
                else txtAnalysis = OfficeWordAPIUtil.CreateParagraph("No issues", HorizontalAlignmentType.Center, false, false, false);
                //Ports
                Paragraph txtPorts = OfficeWordAPIUtil.CreateParagraph(scan.portList.Count.ToString() ?? "", HorizontalAlignmentType.Right, false, false, false);
                //CVSS
                Paragraph txtCVSS = OfficeWordAPIUtil.CreateParagraph(scan.cvssTotal.ToString("0.0"), HorizontalAlignmentType.Right, false, false, false);

                // Cells follow the header order (host, analysis, ports, high, med, low, false,
                // CVSS), not the order in which the paragraphs were built.
                Cell cell1 = OfficeWordAPIUtil.CreateCell(ipText, colPct[0]);
                Cell cell2 = OfficeWordAPIUtil.CreateCell(txtAnalysis, colPct[1]);
                Cell cell3 = OfficeWordAPIUtil.CreateCell(txtPorts, colPct[2]);
                Cell cell4 = OfficeWordAPIUtil.CreateCell(txtHigh, colPct[3]);
                Cell cell5 = OfficeWordAPIUtil.CreateCell(txtMed, colPct[4]);
                Cell cell6 = OfficeWordAPIUtil.CreateCell(txtLow, colPct[5]);
                Cell cell7 = OfficeWordAPIUtil.CreateCell(txtFalse, colPct[6]);
                Cell cell8 = OfficeWordAPIUtil.CreateCell(txtCVSS, colPct[7]);

                Row newRow = new Row();
                newRow.Add(cell1);
                newRow.Add(cell2);
                newRow.Add(cell3);
                newRow.Add(cell4);
                newRow.Add(cell5);
                newRow.Add(cell6);
                newRow.Add(cell7);
                newRow.Add(cell8);
                OfficeWordAPIUtil.AddRowToTable(table, newRow, 1);
            }
            // Totals row uses only three labels: with no high or medium anywhere it says Low risk,
            // even when every count is zero.
            Paragraph txtAnalysis2;
            if (highTotal > 0) txtAnalysis2 = OfficeWordAPIUtil.CreateParagraph("High risk", HorizontalAlignmentType.Center, true, false, false, "Red");
            else if (medTotal > 0) txtAnalysis2 = OfficeWordAPIUtil.CreateParagraph("Medium risk", HorizontalAlignmentType.Center, false, false, false, "Red");
            else txtAnalysis2 = OfficeWordAPIUtil.CreateParagraph("Low risk", HorizontalAlignmentType.Center, false, false, false);

            // The first cell of the totals row shows the number of scans, e.g. "Total: 4".
            string txtAmtInfo = "Total: " + _scans.Count.ToString();
            Paragraph txtAmt = OfficeWordAPIUtil.CreateParagraph(txtAmtInfo, HorizontalAlignmentType.Center, false, false, false);
            Paragraph txtHighInfo;
            // Unlike the per-host rows, a nonzero medium total is bold as well as red.
            if (highTotal > 0) txtHighInfo = OfficeWordAPIUtil.CreateParagraph(highTotal.ToString() ?? "", HorizontalAlignmentType.Right, true, false, false, "Red");
            else txtHighInfo = OfficeWordAPIUtil.CreateParagraph(highTotal.ToString() ?? "", HorizontalAlignmentType.Right, false, false, false);
            Paragraph txtMedInfo;
            if (medTotal > 0) txtMedInfo = OfficeWordAPIUtil.CreateParagraph(medTotal.ToString() ?? "", HorizontalAlignmentType.Right, true, false, false, "Red");
            else txtMedInfo = OfficeWordAPIUtil.CreateParagraph(medTotal.ToString() ?? "", HorizontalAlignmentType.Right, false, false, false);
            Paragraph txtLowInfo = OfficeWordAPIUtil.CreateParagraph(lowTotal.ToString() ?? "", HorizontalAlignmentType.Right, false, false, false);
            Paragraph txtFalseInfo = OfficeWordAPIUtil.CreateParagraph(falseTotal.ToString() ?? "", HorizontalAlignmentType.Right, false, false, false);
            Paragraph txtPortsInfo = OfficeWordAPIUtil.CreateParagraph(portTotal.ToString() ?? "", HorizontalAlignmentType.Right, false, false, false);
            string cvssTxt = cvssTotal.ToString("0.0");
            Paragraph txtCVSSInfo = OfficeWordAPIUtil.CreateParagraph(cvssTxt, HorizontalAlignmentType.Right, false, false, false);

            Cell cellInfo1 = OfficeWordAPIUtil.CreateCell(txtAmt, colPct[0]);
            Cell cellInfo2 = OfficeWordAPIUtil.CreateCell(txtAnalysis2, colPct[1]);
            Cell cellInfo3 = OfficeWordAPIUtil.CreateCell(txtPortsInfo, colPct[2]);
            Cell cellInfo4 = OfficeWordAPIUtil.CreateCell(txtHighInfo, colPct[3]);
            Cell cellInfo5 = OfficeWordAPIUtil.CreateCell(txtMedInfo, colPct[4]);
            Cell cellInfo6 = OfficeWordAPIUtil.CreateCell(txtLowInfo, colPct[5]);
            Cell cellInfo7 = OfficeWordAPIUtil.CreateCell(txtFalseInfo, colPct[6]);
            Cell cellInfo8 = OfficeWordAPIUtil.CreateCell(txtCVSSInfo, colPct[7]);

            Row infoRow = new Row();
            infoRow.Add(cellInfo1);
            infoRow.Add(cellInfo2);
            infoRow.Add(cellInfo3);
            infoRow.Add(cellInfo4);
            infoRow.Add(cellInfo5);
            infoRow.Add(cellInfo6);
            infoRow.Add(cellInfo7);
            infoRow.Add(cellInfo8);
            OfficeWordAPIUtil.AddRowToTable(table, infoRow, 1);
            // Font size is set once, after every row including the totals row is in place.
            OfficeWordAPIUtil.SetTableFontSize(table, 18);

            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // With no high or medium findings one sentence closes the table; otherwise a different
            // sentence is written, followed by a blank paragraph.
            if (highTotal == 0 && medTotal == 0) {
                OfficeWordAPIUtil.AddParagraph(doc, "No high or medium risks were identified. Further details of low risk issues can be found in the Vulnerability Scan Detail report.", HorizontalAlignmentType.Center, false, false, false);
            }
            else {
                OfficeWordAPIUtil.AddParagraph(doc, "The following high and medium issues were detected. In some cases, further investigation was performed and the risk was deemed a non-issue or false positive.", HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Builds the six-column table (host, risk, high, medium, low, ports) for the full-detail
        /// Word report. When data.onlySummary is set, ComplianceHelper.GetMaxRows caps the rows and
        /// a note counts the rest. isHipaa turns off all red and bold styling and lists every port.
        /// </summary>
        public override void AddFullDetailTable(WordDocument assessmentDoc, AssessmentData data, bool isHipaa) {
            // Add Vulnerability Section - external
            Table tableVul = OfficeWordAPIUtil.BasicTable();
            int[] colPct3 = new int[] { 36, 7, 8, 10, 7, 31 };
            Row rowHeader3 = new Row();
            Cell cellHost3 = OfficeWordAPIUtil.CreateCell(IL8N._getstring(FullDetailReportCategory, "S271", "External IP Address"), HorizontalAlignmentType.Center, true, false, false, 36);
            Cell cellRisk3 = OfficeWordAPIUtil.CreateCell(IL8N._getstring(FullDetailReportCategory, "S272", "Risk"), HorizontalAlignmentType.Left, true, false, false, 7);
            Cell cellHigh3 = OfficeWordAPIUtil.CreateCell(IL8N._getstring(FullDetailReportCategory, "S442", "High Risk"), HorizontalAlignmentType.Left, true, false, false, 8);
            Cell cellMed3 = OfficeWordAPIUtil.CreateCell(IL8N._getstring(FullDetailReportCategory, "S443", "Medium Risk"), HorizontalAlignmentType.Left, true, false, false, 10);
            Cell cellLow3 = OfficeWordAPIUtil.CreateCell(IL8N._getstring(FullDetailReportCategory, "S444", "Low Risk"), HorizontalAlignmentType.Left, true, false, false, 7);
            Cell cellDetail3 = OfficeWordAPIUtil.CreateCell(IL8N._getstring(FullDetailReportCategory, "S275", "Port and Protocol"), HorizontalAlignmentType.Center, true, false, false, 31);
            rowHeader3.Add(cellHost3);
            rowHeader3.Add(cellRisk3);
            rowHeader3.Add(cellHigh3);
            rowHeader3.Add(cellMed3);
            rowHeader3.Add(cellLow3);
            rowHeader3.Add(cellDetail3);
            OfficeWordAPIUtil.AddHeaderRowToTable(tableVul, rowHeader3, 0);

            // Row limit for this table; the loop stops once count3 reaches it.
            int maxrows3 = ComplianceHelper.GetMaxRows(data.onlySummary, _scans.Count);
            int count3 = 0;
            foreach (OpenVas5Scan scan in _scans) {
                try {
                    // Risk starts as Low and is raised by the worst nonzero count, the same
                    // ranking as the other tables but with no No issues case.
                    string risk = IL8N._getstring(FullDetailReportCategory, "S445", "Low");
                    int high = scan.resultHigh;
                    int med = scan.resultMedium;
                    int low = scan.resultLow;
                    string riskColor = "";
                    bool riskBold = false;
                    if (high > 0) {
                        risk = IL8N._getstring(FullDetailReportCategory, "S446", "High");
                        // HIPAA output stays uncolored, so riskColor stays empty and riskBold
                        // false.
                        if (!isHipaa) {
                            riskColor = "Red";
                            riskBold = true;
                        }
                    }
                    else if (med > 0) {
                        risk = IL8N._getstring(FullDetailReportCategory, "S447", "Medium");
                        if (!isHipaa) {
                            riskColor = "Red";
                        }
                    }

                    // All ports go into one paragraph as runs joined with ", "; high and medium
                    // ports are bold red unless isHipaa.
                    Paragraph portInfo = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    // notFirst starts true and turns false after the first port is written; the
                    // separator is written only while it is false, so three ports come out as "a,
                    // b, c" with no leading comma.
                    bool notFirst = true;
                    foreach (OpenVas5Port port in scan.portList) {
                        // Threat comparison ignores case. Outside HIPAA only high, medium and low
                        // ports are listed and any other threat value is left out; with isHipaa
                        // every port takes the plain-run branch whatever its threat.
                        if (port.threat.ToLower() == "high" && !isHipaa) {
                            Run portDetail = OfficeWordAPIUtil.CreateRunColor(port.name, true, false, false, "red");
                            if (!notFirst) {
                                Text space = new Text();
                                // PreserveSpace keeps the space after the comma in the Word text
                                // instead of letting it be collapsed.
                                space.PreserveSpace = true;
                                space.Value = ", ";
                                Run spacer = new Run();
                                spacer.Add(space);
                                portInfo.Add(spacer);
                            }
                            portInfo.Add(portDetail);
                            notFirst = false;
                        }
                        else if (port.threat.ToLower() == "medium" && !isHipaa) {
                            Run portDetail = OfficeWordAPIUtil.CreateRunColor(port.name, true, false, false, "red");
                            if (!notFirst) {
                                Text space = new Text();
                                space.Value = ", ";
                                space.PreserveSpace = true;
                                Run spacer = new Run();
                                spacer.Add(space);
                                portInfo.Add(spacer);
                            }
                            portInfo.Add(portDetail);
                            notFirst = false;
                        }
                        else if (port.threat.ToLower() == "low" || isHipaa) {
                            Run portDetail = OfficeWordAPIUtil.CreateRun(port.name, true, false, false);
                            if (!notFirst) {
                                Text space = new Text();
                                space.Value = ", ";
                                space.PreserveSpace = true;
                                Run spacer = new Run();
                                spacer.Add(space);
                                portInfo.Add(spacer);
                            }
                            portInfo.Add(portDetail);
                            notFirst = false;
                        }
                    }
                    string ipInfo = scan.ip;
                    if (!string.IsNullOrEmpty(scan.hostname)) ipInfo = ipInfo + " (" + scan.hostname + ")";
                    // The row is added to the table first and its six cells are filled afterwards;
                    // cell order matches the header.
                    Row rowInfo3 = new Row();
                    Cell cellHost4 = new Cell();
                    Cell cellRisk4 = new Cell();
                    Cell cellHigh4 = new Cell();
                    Cell cellMed4 = new Cell();
                    Cell cellLow4 = new Cell();
                    Cell cellDetail4 = new Cell();
                    rowInfo3.Add(cellHost4);
                    rowInfo3.Add(cellRisk4);
                    rowInfo3.Add(cellHigh4);
                    rowInfo3.Add(cellMed4);
                    rowInfo3.Add(cellLow4);
                    rowInfo3.Add(cellDetail4);
                    OfficeWordAPIUtil.AddRowToTable(tableVul, rowInfo3, 1);
                    // Every text cell of the row gets riskColor, so a high- or medium-risk host is
                    // red across the row; bold is applied only to the risk and high cells.
                    cellHost4.Add(OfficeWordAPIUtil.CreateParagraph(ipInfo, HorizontalAlignmentType.Center, false, false, false, riskColor));
                    cellRisk4.Add(OfficeWordAPIUtil.CreateParagraph(risk, HorizontalAlignmentType.Left, riskBold, false, false, riskColor));
                    cellHigh4.Add(OfficeWordAPIUtil.CreateParagraph(high.ToString(), HorizontalAlignmentType.Left, riskBold, false, false, riskColor));
                    cellMed4.Add(OfficeWordAPIUtil.CreateParagraph(med.ToString(), HorizontalAlignmentType.Left, false, false, false, riskColor));
                    cellLow4.Add(OfficeWordAPIUtil.CreateParagraph(low.ToString(), HorizontalAlignmentType.Left, false, false, false, riskColor));
                    cellDetail4.Add(portInfo);
                    OfficeWordAPIUtil.ColorCellText(cellDetail4, riskColor);

                    // Checked after the row is written: with maxrows3 = 5 the fifth row makes
                    // count3 5, which is greater than 4, so the loop ends.
                    count3++;
                    if (count3 > maxrows3 - 1) {
                        break;
                    }
                }
                catch {
                }
            }
            // Text size is set for the whole table before it is added to the body.
            OfficeWordAPIUtil.TableTextSize(tableVul);
            assessmentDoc.Body.Add(tableVul);
            // Summary mode adds a note with the number of scans left out, Count minus the limit.
            // For 8 scans and a limit of 5 it starts with 3, followed by the translated
            // "additional Result", the suffix from ComplianceHelper.HasS and "with Full Report.".
            if (data.onlySummary) {
                int remainders3 = _scans.Count - maxrows3;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, remainders3.ToString() + " " + IL8N._getstring(FullDetailReportCategory, "S276", "additional Result") + ComplianceHelper.HasS(remainders3, Survey.Model.Survey.InFormModule.NA) + " " + IL8N._getstring(FullDetailReportCategory, "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true, false);
            }
        }

        /// <summary>
        /// The report-modernization variant writes exactly the same table as AddFullDetailTable.
        /// </summary>
        public override void AddFullDetailTableReportModernization(WordDocument assessmentDoc, AssessmentData data, bool isHipaa) {
            AddFullDetailTable(assessmentDoc, data, isHipaa);
        }

        /// <summary>
        /// Creates one survey category per scan that has results and a nonzero high or medium
        /// count, with a topic for each High or Medium result asking why it is not applicable.
        /// Returns the number of qualifying scans, which also counts a scan whose category got no
        /// topics and so was not added.
        /// </summary>
        public override int AddSecurityExceptionWorksheetCategories(Survey.Model.Survey survey) {
            int count = 0;
            foreach (OpenVas5Scan scan in _scans) {
                if (scan.resultList.Count > 0 && (scan.resultHigh > 0 || scan.resultMedium > 0)) {
                    int count2 = 1;
                    Category cat = new Category();
                    cat.Enabled = true;
                    cat.Name = "External Vulnerability Scan - " + scan.ip;
                    cat.Id = "cOpenvas";
                    foreach (OpenVas5Result result in scan.resultList) {
                        // Exact, case-sensitive match here, unlike the ToLower checks on port
                        // threats; a result whose threat is lowercase "high" gets no topic.
                        if (result.threat == "High" || result.threat == "Medium") {
                            string task = "NVT: " + result.nvtName + " (OID: " + result.nvtOid + ")";
                            Topic topic = new Topic();
                            topic.Name = task;
                            topic.Id = "SE_OPENVAS" + count2.ToString();
                            topic.Instructions = "Explain why upon further investigation you believe the vulnerability is not applicable or a false positive.";
                            // Tags carry the raw finding in a fixed order: ip, hostname, threat,
                            // the NVT label, description, port and CVSS base.
                            topic.Tags = new List<string> { scan.ip, scan.hostname, result.threat, task, result.description, result.port, result.nvtCvssBase };
                            cat.Topics.Add(topic);
                        }
                    }
                    // Only categories holding at least one topic reach the survey.
                    if (cat.Topics.Count > 0) {
                        survey.Categories.Add(cat);
                    }
                    count2++;
                    count++;
                }
            }
            return count;
        }




        /// <summary>
        /// Adds a Vulnerability Summary sheet with one row per scan: host, risk, the three counts
        /// and a comma-joined port list. Rows alternate between normal and alternate formats, and
        /// the risk cell is red for medium and red bold for high.
        /// </summary>
        public override void AddFullDetailExcelVulnerabilitySummary(Workbook book, AssessmentData data) {
            if (!HasScans()) return;
            Worksheet sheet = OfficeApiXlsUtil.CreateWorksheet(IL8N._getstring(FullDetailExcelReportCategory, "S51", "Vulnerability Summary"));
            int count = 0;
            // x is the next 1-based sheet row; the header takes row 1 and scans start at row 2.
            int x = 1;
            OfficeApiXlsUtil.AddToSheet(ref sheet, x++, new string[] { IL8N._getstring(FullDetailExcelReportCategory, "S271", "External IP Address"), IL8N._getstring(FullDetailExcelReportCategory, "S272", "Risk"), IL8N._getstring(FullDetailExcelReportCategory, "S403", "High Risk"), IL8N._getstring(FullDetailExcelReportCategory, "S404", "Medium Risk"), IL8N._getstring(FullDetailExcelReportCategory, "S71", "Low"), IL8N._getstring(FullDetailExcelReportCategory, "S275", "Port and Protocol") }, FullDetailExcelReport._formatHeader);
            foreach (OpenVas5Scan scan in _scans) {
                try {
                    string risk = IL8N._getstring(FullDetailExcelReportCategory, "S71", "Low");
                    int high = scan.resultHigh;
                    int med = scan.resultMedium;
                    int low = scan.resultLow;
                    CellFormat riskFormat = FullDetailExcelReport._formatLeft;
                    CellFormat rowFormatH = FullDetailExcelReport._formatLeft;
                    if (high > 0) {
                        risk = IL8N._getstring(FullDetailExcelReportCategory, "S103", "High");
                        riskFormat = FullDetailExcelReport._formatLeftRedBold; }
                    else if (med > 0) {
                        risk = IL8N._getstring(FullDetailExcelReportCategory, "S153", "Medium");
                        riskFormat = FullDetailExcelReport._formatLeftRed;
                    }
                    // Same notFirst join as the Word table but as plain text; only ports whose
                    // threat is high, medium or low, in any case, are listed.
                    bool notFirst = true;
                    string portInfo = "";
                    foreach (OpenVas5Port port in scan.portList) {
                        if (port.threat.ToLower() == "high" || port.threat.ToLower() == "medium" || port.threat.ToLower() == "low") {
                            if (!notFirst) {
                                portInfo += ", ";
                            }
                            portInfo += port.name;
                            notFirst = false;
                        }
                    }
                    string ipInfo = scan.ip;
                    if (!string.IsNullOrEmpty(scan.hostname)) ipInfo = ipInfo + " (" + scan.hostname + ")";
                    // count++ tests the value before incrementing, so the first scan row (count 0)
                    // uses the normal format and the second (count 1) the alternate one. On
                    // alternate rows the risk format is picked again by comparing risk with the
                    // literals "High" and "Medium".
                    if (count++ % 2 == 1) {
                        rowFormatH = FullDetailExcelReport._formatAlt;
                        if (risk == "High") riskFormat = FullDetailExcelReport._formatAltRedBold;
                        else if (risk == "Medium") riskFormat = FullDetailExcelReport._formatAltRed;
                        else riskFormat = FullDetailExcelReport._formatAlt;
                    }
                    // Only the risk column gets riskFormat; the other five columns use the row
                    // format.
                    OfficeApiXlsUtil.AddToSheet(ref sheet, x++, new string[] { ipInfo, risk, high.ToString(), med.ToString(), low.ToString(), portInfo }, new CellFormat[] { rowFormatH, riskFormat, rowFormatH, rowFormatH, rowFormatH, rowFormatH, });
                }
                catch {
                }
            }
            // Widths for columns 1 to 6: host and port columns at 60, the others at 20.
            OfficeApiXlsUtil.SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6 }, new int[] { 60, 20, 20, 20, 20, 60 });
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds a Vulnerability Details sheet that lists each scan's results in a block: a merged
        /// title row, a column header row, then one row per result with threat, port and
        /// description.
        /// </summary>
        public override void AddFullDetailExcelVulnerabilityDetails(Workbook book, AssessmentData data) {
            if (!HasScans()) return;
            Worksheet sheet = OfficeApiXlsUtil.CreateWorksheet(IL8N._getstring(FullDetailExcelReportCategory, "S155", "Vulnerability Details"));
            int x = 1;
            foreach (OpenVas5Scan scan in _scans) {
                // count is reset for each scan, so banding restarts at the normal format in every
                // block.
                int count = 0;
                // Blocks after the first start two rows further down, leaving two empty rows. A
                // first scan with 3 results fills rows 1 to 5, x becomes 6, and the next block
                // starts at row 8.
                if (!(x == 1)) x += 2;
                try {
                    // The title cell spans columns A to C of the current row, e.g. A1:C1 for the
                    // first block; the merge is registered before the row is written.
                    MergedCell mergedCell15 = new MergedCell("A" + x.ToString() + ":C" + x.ToString());
                    sheet.MergedCells.Add(mergedCell15);
                    OfficeApiXlsUtil.AddToSheet(ref sheet, x++, new string[] { IL8N._getstring(FullDetailExcelReportCategory, "S152", "Security Issues and Fixes") + ": " + scan.ip, "", "" }, new CellFormat[] { FullDetailExcelReport._formatHeaderVuln, FullDetailExcelReport._formatHeaderVuln, FullDetailExcelReport._formatHeaderVuln });
                    OfficeApiXlsUtil.AddToSheet(ref sheet, x++, new string[] { IL8N._getstring(FullDetailExcelReportCategory, "S149", "Threat"), IL8N._getstring(FullDetailExcelReportCategory, "S279", "Port"), IL8N._getstring(FullDetailExcelReportCategory, "S3", "Description") }, FullDetailExcelReport._formatHeader);
                    foreach (OpenVas5Result result in scan.resultList) {
                        CellFormat rowFormat = FullDetailExcelReport._formatLeft;
                        CellFormat rowFormatH = FullDetailExcelReport._formatLeft;
                        if (count % 2 == 1) {
                            rowFormat = FullDetailExcelReport._formatAlt;
                            rowFormatH = FullDetailExcelReport._formatAlt;
                        }
                        // Severity changes only the threat cell: red bold for high, red for
                        // medium, each in the banded or normal variant of that row.
                        if (result.threat.ToLower() == "high") {
                            if (count % 2 == 1) rowFormatH = FullDetailExcelReport._formatAltRedBold;
                            else rowFormatH = FullDetailExcelReport._formatLeftRedBold;
                        }
                        else if (result.threat.ToLower() == "medium") {
                            if (count % 2 == 1) rowFormatH = FullDetailExcelReport._formatAltRed;
                            else rowFormatH = FullDetailExcelReport._formatLeftRed;
                        }
                        OfficeApiXlsUtil.AddToSheet(ref sheet, x++, new string[] { result.threat, result.port, result.description }, new CellFormat[] { rowFormatH, rowFormat, rowFormat });
                        count++;
                    }
                }
                catch {}
            }
            OfficeApiXlsUtil.SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 20, 20, 100 });
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Places a two-column PowerPoint table (host, analysis) in shapeTree at xOffset, yOffset
        /// inches. It has one row per scan and a totals row, or a single "No External Scans" row
        /// when the list is empty; resourceCount becomes the frame's ID and part of its name.
        /// </summary>
        public override void AddSecurityAssessmentPptExternalScanResultsTable(GroupShape shapeTree, int resourceCount, double xOffset, double yOffset) {
            string tableFont = "Calibri";
            DrawingTables.Table table = new DrawingTables.Table();
            table.BandedRows = true;
            table.Grid = new DrawingTables.TableGrid();
            // Column widths of 3 in and 1.03 in add up to the 4.03 in frame width.
            table.Grid.Columns.Add(new DrawingTables.TableGridColumn(new Unit(3d, UnitType.Inch)));
            table.Grid.Columns.Add(new DrawingTables.TableGridColumn(new Unit(1.03d, UnitType.Inch)));
            GraphicFrame graphicFrame = new GraphicFrame();
            graphicFrame.ID = resourceCount.ToString() ?? "";
            graphicFrame.Name = "table" + resourceCount.ToString();
            graphicFrame.GraphicObject = table;
            Unit frameW = new Unit(4.03d, UnitType.Inch);
            Unit frameH = new Unit(5.05d, UnitType.Inch);
            Unit positionX = new Unit(xOffset, UnitType.Inch);
            Unit positionY = new Unit(yOffset, UnitType.Inch);
            graphicFrame.Transform2D = new Transform2D();
            graphicFrame.Transform2D.Offset = new Offset(positionX, positionY);
            graphicFrame.Transform2D.Extents = new Extents(frameW, frameH);
            // Light gray fill, used only for the two header cells.
            RgbHexColor colorBackground = new RgbHexColor(); colorBackground.Value = "D9D9D9";

            DrawingTables.Row headerRow = OfficeWordAPIUtil.AddRowToTable(table, 25d, new string[] { IL8N._getstring(SecurityAssessmentPowerPointCategory, "S28", "Host"), IL8N._getstring(SecurityAssessmentPowerPointCategory, "S29", "Analysis") }, new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, tableFont, 11, true, false, false, "000000");
            headerRow.Cells[0].SolidFill = new SolidFill() { ColorChoice = colorBackground };
            headerRow.Cells[1].SolidFill = new SolidFill() { ColorChoice = colorBackground };

            int highTotal = 0;
            int medTotal = 0;
            int lowTotal = 0;
            foreach (OpenVas5Scan scan in _scans) {
                highTotal += scan.resultHigh;
                medTotal += scan.resultMedium;
                lowTotal += scan.resultLow;
                string ipTxt = scan.ip;
                // Hostname is appended in parentheses only when it is not the empty string.
                if (scan.hostname != "") ipTxt += " (" + scan.hostname + ")";
                // Same worst-count ranking as the Word evidence table, ending in No issues when
                // every count is zero.
                string txtAnalysis2 = string.Empty;
                if (scan.resultHigh > 0) {
                    txtAnalysis2 = IL8N._getstring(SecurityAssessmentPowerPointCategory, "S12", "High risk");
                } else if (scan.resultMedium > 0) {
                    txtAnalysis2 = IL8N._getstring(SecurityAssessmentPowerPointCategory, "S13", "Medium risk");
                }
                else if (scan.resultLow > 0) txtAnalysis2 = IL8N._getstring(SecurityAssessmentPowerPointCategory, "S14", "Low risk");
                else txtAnalysis2 = IL8N._getstring(SecurityAssessmentPowerPointCategory, "S15", "No issues");
                DrawingTables.Row row = OfficeWordAPIUtil.AddRowToTable(table, 25d, new string[] { ipTxt, txtAnalysis2 }, new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, tableFont, 11, false, false, false, "000000");
                // The analysis cell turns red when its text starts with the translated S12 or S13
                // value, i.e. on high or medium rows; low and no-issue rows keep black text.
                if (txtAnalysis2.StartsWith(IL8N._getstring(SecurityAssessmentPowerPointCategory, "S12", "High")) || txtAnalysis2.StartsWith(IL8N._getstring(SecurityAssessmentPowerPointCategory, "S13", "Medium"))) {
                    OfficeWordAPIUtil.SetCellTextColor(row.Cells[1], "FF0000");
                }
            }
            // Empty list: a placeholder row replaces the totals row. Otherwise the totals row
            // ranks the summed counts as High, Medium or Low risk, with Low risk also used when
            // every count is zero.
            if (_scans.Count() == 0) {
                OfficeWordAPIUtil.AddRowToTable(table, 25d, new string[] { IL8N._getstring(SecurityAssessmentPowerPointCategory, "S16", "No External Scans"), "" }, new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, tableFont, 11, true, false, false, "000000");
            }
            else {
                string txtAnalysis3 = string.Empty;
                if (highTotal > 0) txtAnalysis3 = IL8N._getstring(SecurityAssessmentPowerPointCategory, "S12", "High risk");
                else if (medTotal > 0) txtAnalysis3 = IL8N._getstring(SecurityAssessmentPowerPointCategory, "S13", "Medium risk");
                else txtAnalysis3 = IL8N._getstring(SecurityAssessmentPowerPointCategory, "S14", "Low risk");
                DrawingTables.Row rowTotal = OfficeWordAPIUtil.AddRowToTable(table, 25d, new string[] { IL8N._getstring(SecurityAssessmentPowerPointCategory, "S17", "Total") + ": " + _scans.Count.ToString(), txtAnalysis3 }, new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, tableFont, 11, true, false, false, "000000");
                if (txtAnalysis3.StartsWith(IL8N._getstring(SecurityAssessmentPowerPointCategory, "S12", "High")) || txtAnalysis3.StartsWith(IL8N._getstring(SecurityAssessmentPowerPointCategory, "S13", "Medium"))) {
                    OfficeWordAPIUtil.SetCellTextColor(rowTotal.Cells[1], "FF0000");
                }
            }

            // The frame is added to the shape tree last, after its table has every row.
            shapeTree.Elements.Add(graphicFrame);
        }

        public override DateTime GetOldestScanDate() {
            return DateTime.Now;
        }

        public override DateTime GetNewestScanDate() {
            return DateTime.Now;
        }
    }
}
