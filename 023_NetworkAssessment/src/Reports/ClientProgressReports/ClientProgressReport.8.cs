/*
 * Builds parts of a Word client progress report using the Independentsoft Office Word API. The
 * first part is a table of the five most frequent external vulnerabilities across a set of
 * assessments. The second is a per-computer report-card grid of letter grades. Vulnerability rows
 * get their shading from GetExtVulSeverityColor, which maps a severity word to one of the shared
 * grade colors, while report-card cells get theirs from GetColorFromGrade. GetGradeNumber turns a
 * letter grade into a number, and GetGradeNumericalAverage averages those numbers for one
 * computer, skipping categories with no usable grade. Header labels are looked up through
 * IL8NHelper with the class-wide category value, falling back to the English text given in each
 * call.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting.WinForms;
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using Color = Independentsoft.Office.Word.Color;
using DocumentView = Independentsoft.Office.Word.DocumentView;
using GraphicObjectProperties = Independentsoft.Office.Word.GraphicObjectProperties;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Row = Independentsoft.Office.Word.Tables.Row;
using TableWidthUnit = Independentsoft.Office.Word.Tables.TableWidthUnit;
using TextRange = MindFusion.Charting.WinForms.TextRange;
using VerticalAlignmentType = Independentsoft.Office.Word.VerticalAlignmentType;
using WeekDay = Independentsoft.Office.WeekDay;
using Width = Independentsoft.Office.Word.Tables.Width;
using WidthUnit = Independentsoft.Office.Word.WidthUnit;
using MindFusion.Charting;
using MindFusion.Common;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Consolidated;
using MindFusion.Gauges.WinForms;

using Independentsoft.Office;
namespace NetworkAssessment.Reports.ClientProgressReports
{
    public partial class ClientProgressReport
    {

        /// <summary>
        /// Groups every external vulnerability from each assessment by its Summary text, ranks the
        /// groups, and turns the top five into a six-column table whose severity cell is shaded by
        /// risk. The order of clientProgressAssessmentsFilteredSorted matters: entries in a group
        /// keep the order they were met in, and the CVSS, severity and solution shown for a group
        /// come from its last entry. doc is written to only by the debug branches; the returned
        /// table is not inserted into it here, so the caller must place it.
        /// </summary>
        public static Table GetExtVulTop5TableAllAssessmentsUnused(WordDocument doc, List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, IReportStyle reportStyle)
        {
            // The key is the Summary string, compared exactly and case-sensitively, so two issues
            // whose summaries differ by one character form separate groups and are counted
            // separately.
            Dictionary<string, List<ExtVulSecurityIssue>> dict = new Dictionary<string, List<ExtVulSecurityIssue>>();
            // Local switch for diagnostic output; while it stays false, both debug blocks below
            // are skipped and nothing is written to doc.
            var isDebugLogOn = false;
            foreach (var cpa in clientProgressAssessmentsFilteredSorted)
            {
                var currentOpenVasBuilder = cpa.CurrentOpenVasBuilder;
                var extVulSecurityIssues = ExtVulSecurityIssue.GetExtVulSecurityIssues(currentOpenVasBuilder);
                foreach(var exvvsi in extVulSecurityIssues)
                {
                    // Appends to an existing group or starts a new one, so each list holds every
                    // occurrence of a summary across all scans, duplicates included. For example,
                    // the same issue seen on two IPs in three assessments gives a list of six.
                    if (dict.ContainsKey(exvvsi.Summary))
                    {
                        dict[exvvsi.Summary].Add(exvvsi);
                    }
                    else
                    {
                        dict.Add(exvvsi.Summary, new List<ExtVulSecurityIssue>() { exvvsi });
                    }
                }
                // When enabled, writes each raw issue of this assessment into the document as
                // labelled paragraphs, with an empty paragraph before each, so the grouping input
                // can be checked by eye.
                if (isDebugLogOn)
                {
                    foreach(var exvvsi in extVulSecurityIssues)
                    {
                        AddEmptyPara(doc);
                        AddPara(doc, "Run Date: " + exvvsi.ScanRunDate);
                        AddPara(doc, "IP Address: " + exvvsi.ScanIp);
                        AddPara(doc, "Severity: " + exvvsi.Severity);
                        AddPara(doc, "CVSS: " + exvvsi.CVSS.ToString());
                        AddPara(doc, "Port: " + exvvsi.NvtPortDisplay);
                        AddPara(doc, "Name: " + exvvsi.NvtName);
                        AddPara(doc, "OID: " + exvvsi.NvtOid);
                        AddPara(doc, "Summary: " + exvvsi.Summary);
                        AddPara(doc, "Vulnerability Detection Result: " + exvvsi.VulnerabilityDetectionResult);
                        AddPara(doc, "Impact: " + exvvsi.Impact);
                        AddPara(doc, "Solution: " + exvvsi.Solution);
                        AddPara(doc, "Vulnerability Insight: " + exvvsi.VulnerabilityInsight);
                        AddPara(doc, "Vulnerability Detection Method: " + exvvsi.VulnerabilityDetectionMethod);
                        AddPara(doc, "Product Detection Result: " + exvvsi.ProductDetectionResult);
                        AddPara(doc, "References: " + exvvsi.References);
                    }
                }
            }
            // Copies the dictionary into a list so it can be sorted; Dictionary enumeration order
            // is not defined, and the sort below makes that order irrelevant.
            var orderList = new List<KeyValuePair<string, List<ExtVulSecurityIssue>>>();
            foreach (KeyValuePair<string, List<ExtVulSecurityIssue>> entry in dict)
            {
                orderList.Add(new KeyValuePair<string, List<ExtVulSecurityIssue>>(entry.Key, entry.Value));
            }
            // Ranks by number of occurrences descending, then by the CVSS of the group's last
            // entry descending, then by that entry's Summary ascending. Example: groups X with 3
            // hits at CVSS 5.0, Y with 3 hits at 7.5 and Z with 1 hit at 10.0 sort as Y, X, Z,
            // because count outranks score. Every group is created with one entry, so Last()
            // always has an element.
            orderList = orderList.OrderByDescending(o => o.Value.Count)
                .ThenByDescending(n => n.Value.Last().CVSS)
                .ThenBy(n => n.Value.Last().Summary).ToList();
            // Debug dump of the ranked groups. For each group it writes the title, the first
            // entry's solution and the count in bold. For each later entry, only the fields that
            // differ from the first entry are written, in red bold.
            if (isDebugLogOn)
            {
                foreach (var kvp in orderList)
                {
                    AddParaBold(doc, "Vulnerability: " + kvp.Key);
                    AddParaBold(doc, "Solution: " + kvp.Value[0].Solution);
                    AddParaBold(doc, "Count: " + kvp.Value.Count);
                    for (int kvpVulListIndex = 0; kvpVulListIndex < kvp.Value.Count; kvpVulListIndex++)
                    {
                        // An empty italic paragraph acts as a separator between the entries of one
                        // group.
                        AddParaItalics(doc, "");
                        var defaultExtExtVulSecurityIssue = kvp.Value[0];
                        // The first entry is the baseline and prints nothing; each later entry is
                        // compared with it field by field using != on each value.
                        if (kvpVulListIndex > 0)
                        {
                            var kvpExtVulEntry = kvp.Value[kvpVulListIndex];
                            if (kvpExtVulEntry.ScanRunDate != defaultExtExtVulSecurityIssue.ScanRunDate)
                                AddParaRedBold(doc, "Run Date: " + kvpExtVulEntry.ScanRunDate);
                            if (kvpExtVulEntry.ScanIp != defaultExtExtVulSecurityIssue.ScanIp)
                                AddParaRedBold(doc, "IP Address: " + kvpExtVulEntry.ScanIp);
                            if (kvpExtVulEntry.Severity != defaultExtExtVulSecurityIssue.Severity)
                                AddParaRedBold(doc, "Severity: " + kvpExtVulEntry.Severity);
                            if (kvpExtVulEntry.CVSS != defaultExtExtVulSecurityIssue.CVSS)
                                AddParaRedBold(doc, "CVSS: " + kvpExtVulEntry.CVSS.ToString());
                            if (kvpExtVulEntry.NvtPortDisplay != defaultExtExtVulSecurityIssue.NvtPortDisplay)
                                AddParaRedBold(doc, "Port: " + kvpExtVulEntry.NvtPortDisplay);
                            if (kvpExtVulEntry.NvtName != defaultExtExtVulSecurityIssue.NvtName)
                                AddParaRedBold(doc, "Name: " + kvpExtVulEntry.NvtName);
                            if (kvpExtVulEntry.NvtOid != defaultExtExtVulSecurityIssue.NvtOid)
                                AddParaRedBold(doc, "OID: " + kvpExtVulEntry.NvtOid);
                            if (kvpExtVulEntry.Summary != defaultExtExtVulSecurityIssue.Summary)
                                AddParaRedBold(doc, "Summary: " + kvpExtVulEntry.Summary);
                            if (kvpExtVulEntry.VulnerabilityDetectionResult != defaultExtExtVulSecurityIssue.VulnerabilityDetectionResult)
                                AddParaRedBold(doc, "Vulnerability Detection Result: " + kvpExtVulEntry.VulnerabilityDetectionResult);
                            if (kvpExtVulEntry.Impact != defaultExtExtVulSecurityIssue.Impact)
                                AddParaRedBold(doc, "Impact: " + kvpExtVulEntry.Impact);
                            if (kvpExtVulEntry.Solution != defaultExtExtVulSecurityIssue.Solution)
                                AddParaRedBold(doc, "Solution: " + kvpExtVulEntry.Solution);
                            if (kvpExtVulEntry.VulnerabilityInsight != defaultExtExtVulSecurityIssue.VulnerabilityInsight)
                                AddParaRedBold(doc, "Vulnerability Insight: " + kvpExtVulEntry.VulnerabilityInsight);
                            if (kvpExtVulEntry.VulnerabilityDetectionMethod != defaultExtExtVulSecurityIssue.VulnerabilityDetectionMethod)
                                AddParaRedBold(doc, "Vulnerability Detection Method: " + kvpExtVulEntry.VulnerabilityDetectionMethod);
                            if (kvpExtVulEntry.ProductDetectionResult != defaultExtExtVulSecurityIssue.ProductDetectionResult)
                                AddParaRedBold(doc, "Product Detection Result: " + kvpExtVulEntry.ProductDetectionResult);
                            if (kvpExtVulEntry.References != defaultExtExtVulSecurityIssue.References)
                                AddParaRedBold(doc, "References: " + kvpExtVulEntry.References);
                        }
                    }
                }
            }
            // Keeps at most the first five ranked groups. With fewer than five groups, limit drops
            // to the group count, so three groups give three rows and an empty input gives a
            // header-only table.
            var newOrderList = new List<KeyValuePair<string, List<ExtVulSecurityIssue>>>();
            var limit = 5;
            if (orderList.Count < 5)
            {
                limit = orderList.Count;
            }
            for (var cnt = 0; cnt < limit; cnt++)
            {
                newOrderList.Add(orderList[cnt]);
            }

            var table3 = OfficeWordAPIUtil.BasicTable();
            // Column widths in percent of the table, summing to 100, in the same order as the
            // header cells and the cells added to each row; indexes 0 to 5 are reused below for
            // each data cell.
            var pctWidth = new[] { 40, 10, 20, 10, 10, 10 };
            var headerCells = new[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S80", "IP/Run Date"), HorizontalAlignmentType.Center, bold: true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S81", "Port"), HorizontalAlignmentType.Left, bold: true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S82", "External Vulnerability Description"), HorizontalAlignmentType.Left, bold: true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S83", "CVSS Score"), HorizontalAlignmentType.Left, bold: true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S84", "Risk Factor"), HorizontalAlignmentType.Left, bold: true),                
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S85", "Count"), HorizontalAlignmentType.Left, bold: true),
            };
            // The header row gets these bold labels; the cells added to each data row below must
            // follow the same order.
            OfficeWordAPIUtil.CreateHeaderRow(headerCells, pctWidth, "center", table3);

            foreach (var newOrderListEntry in newOrderList)
            {
                Row row = new Row();

                // The first column is built by hand rather than with CreateCell, so it can carry a
                // single right border in the table header color and hold several paragraphs.
                Cell computerCell = new Cell();
                computerCell.Width = new Width(TableWidthUnit.Pct, pctWidth[0]);
                RightBorder computerCellRightBorder = new RightBorder();
                computerCellRightBorder.Style = StandardBorderStyle.Single;
                computerCellRightBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                computerCell.RightBorder = computerCellRightBorder;

                // Writes one centred line per occurrence, the IP followed by the run date
                // formatted by reportStyle, so a group with four occurrences makes this cell four
                // lines tall.
                foreach (var extVulEntry in newOrderListEntry.Value)
                {
                    var computerParagraphValue = extVulEntry.ScanIp + " " + reportStyle.GetDateFormattedWithTime(extVulEntry.ScanRunDate.ToString());
                    computerCell.Add(OfficeWordAPIUtil.CreateParagraph(computerParagraphValue, HorizontalAlignmentType.Center));
                }

                // Collects each port display once, in first-seen order; for example, occurrences
                // on 443, 80, 443 give "443, 80".
                List<string> distinctPortDisplays = new List<string>();
                foreach (var vuln in newOrderListEntry.Value)
                {
                    if (!distinctPortDisplays.Contains(vuln.NvtPortDisplay))
                    {
                        distinctPortDisplays.Add(vuln.NvtPortDisplay);
                    }
                }
                var commaSeperatedPorts = String.Join(", ", distinctPortDisplays);
                var commaSeperatedPortsParagraph = OfficeWordAPIUtil.CreateParagraph(commaSeperatedPorts, HorizontalAlignmentType.Left);
                var commaSeperatedPortsCell = OfficeWordAPIUtil.CreateCell(commaSeperatedPortsParagraph, pctWidth[1]);

                // The description cell has two paragraphs: the group key after a "Vulnerability: "
                // label, then the last entry's solution after a "Solution: " label. Only the label
                // runs have Bold set explicitly (to false); the value runs carry no explicit bold
                // setting.
                Cell nameCell = new Cell();
                nameCell.Width = new Width(TableWidthUnit.Pct, pctWidth[2]);

                Paragraph paragraph = new Paragraph();
                Run run = new Run("Vulnerability: ");
                run.Bold = ExtendedBoolean.False;
                Run run2 = new Run(newOrderListEntry.Key);
                paragraph.Add(run);
                paragraph.Add(run2);

                Paragraph paragraph2 = new Paragraph();
                Run run3 = new Run("Solution: ");
                run3.Bold = ExtendedBoolean.False;
                Run run4 = new Run(newOrderListEntry.Value.Last().Solution);
                paragraph2.Add(run3);
                paragraph2.Add(run4);

                nameCell.Add(paragraph);
                nameCell.Add(paragraph2);

                // CVSS, severity and solution all come from the group's last entry, the same entry
                // used as the sort tie-breaker, so the displayed score matches the ranking.
                // cvss.ToString() uses the current culture, so the decimal separator follows the
                // machine settings.
                double cvss = newOrderListEntry.Value.Last().CVSS;
                var cvssParagraph = OfficeWordAPIUtil.CreateParagraph(cvss.ToString(), HorizontalAlignmentType.Left);
                var cvssCell = OfficeWordAPIUtil.CreateCell(cvssParagraph, pctWidth[3]);

                var severityString = newOrderListEntry.Value.Last().Severity;
                var severityParagraph = OfficeWordAPIUtil.CreateParagraph(severityString, HorizontalAlignmentType.Left);
                var severityCell = OfficeWordAPIUtil.CreateCell(severityParagraph, pctWidth[4]);

                var countParagraph = OfficeWordAPIUtil.CreateParagraph(newOrderListEntry.Value.Count.ToString(), HorizontalAlignmentType.Left);
                var countCell = OfficeWordAPIUtil.CreateCell(countParagraph, pctWidth[5]);

                // Cells are added in header order, which puts the severity cell at index 4. That
                // is the cell the helper below overrides with the severity color and white text.
                row.Add(computerCell);
                row.Add(commaSeperatedPortsCell);
                row.Add(nameCell);
                row.Add(cvssCell);
                row.Add(severityCell);
                row.Add(countCell);
                // A severity other than exactly High, Medium or Low yields a null color here.
                OfficeWordAPIUtil.AddRowToTableOverrideIndex4BackColorWhiteText(table3, row, GetExtVulSeverityColor(severityString));
            }

            // Applies the utility's text size to the whole table after all rows exist, so it
            // covers header and data rows alike.
            OfficeWordAPIUtil.TableTextSize(table3);
            
            return table3;
        }


        /// <summary>
        /// Maps a severity word to a shading color by exact, case-sensitive match: "High" gives the
        /// red grade color, "Medium" orange and "Low" gray. Any other value, such as "high" or an
        /// empty string, returns null. severityString must not be null, because Equals is called on
        /// it.
        /// </summary>
        public static Color GetExtVulSeverityColor(String severityString)
        {
            Color color = null;
            if (severityString.Equals("High"))
            {
                color = gradeFColorRed;
            }
            else if (severityString.Equals("Medium"))
            {
                color = gradeCColorOrange;
            }
            else if (severityString.Equals("Low"))
            {
                color = gradeExtVulLowGray;
            }
            return color;
        }

        /// <summary>
        /// Averages the ten category grades of one computer as numbers, leaving out categories that
        /// GetGradeNumber maps to -1. Example: grades A, B and F with the other seven empty give
        /// (90 + 80 + 50) / 3 = 73.33…, kept at full decimal precision with no rounding here. When
        /// no category yields a grade the result is 0, not -1. GradeOverall is not part of the
        /// average.
        /// </summary>
        public static decimal GetGradeNumericalAverage(ClientProgressDomainComputer cpdc)
        {
            var computer = cpdc.ClientProgressComputer;
            var ret = 0.0m;
            var gradeList = new List<decimal>();
            var antivirus = GetGradeNumber(computer.GradeAntivirus);
            var antispyware = GetGradeNumber(computer.GradeAntispyware);
            var localFirewall = GetGradeNumber(computer.GradeLocalFirewall);
            var missingCriticalPatches = GetGradeNumber(computer.GradeMissingCriticalPatches);
            var insecureListeningPorts = GetGradeNumber(computer.GradeInsecureListeningPorts);
            var failedLogins = GetGradeNumber(computer.GradeFailedLogins);
            var networkVulnerabilities = GetGradeNumber(computer.GradeNetworkVulnerabilities);
            var screenLockTimeout = GetGradeNumber(computer.GradeScreenLockTimeout);
            var systemAging = GetGradeNumber(computer.GradeSystemAging);
            var supportOs = GetGradeNumber(computer.GradeSupportOs);

            // -1 is the "no grade" marker from GetGradeNumber; every real grade is 50 or more, so
            // the > -1 test keeps all real grades and drops only the marker.
            if (antivirus > -1) { gradeList.Add(antivirus); }
            if (antispyware > -1) { gradeList.Add(antispyware); }
            if (localFirewall > -1) { gradeList.Add(localFirewall); }
            if (missingCriticalPatches > -1) { gradeList.Add(missingCriticalPatches); }
            if (insecureListeningPorts > -1) { gradeList.Add(insecureListeningPorts); }
            if (failedLogins > -1) { gradeList.Add(failedLogins); }
            if (networkVulnerabilities > -1) { gradeList.Add(networkVulnerabilities); }
            if (screenLockTimeout > -1) { gradeList.Add(screenLockTimeout); }
            if (systemAging > -1) { gradeList.Add(systemAging); }
            if (supportOs > -1) { gradeList.Add(supportOs); }

            // Guards Average(), which throws InvalidOperationException on an empty sequence.
            if (gradeList.Count > 0)
            {
                ret = gradeList.Average();
            }

            return ret;
        }

        /// <summary>
        /// Converts a letter grade to a fixed number: A is 90, B 80, C 70 and F 50. Matching is
        /// exact and case-sensitive, and there is no branch for D. So "D", "a", null, empty or any
        /// other text returns -1, which the averaging code treats as no grade.
        /// </summary>
        public static decimal GetGradeNumber(string gradeLetter)
        {
            if (!string.IsNullOrEmpty(gradeLetter))
            {
                if (gradeLetter.Equals("A"))
                {
                    return 90m;
                }
                else if (gradeLetter.Equals("B"))
                {
                    return 80m;
                }
                else if (gradeLetter.Equals("C"))
                {
                    return 70m;
                }
                else if (gradeLetter.Equals("F"))
                {
                    return 50m;
                }
            }
            return -1m;
        }

        /// <summary>
        /// Builds the report-card grid: a shaded header row, then one row per computer holding its
        /// name, its overall grade and the ten category grades, each cell colored by its grade.
        /// Column widths come from the shared pctWidthShared array.
        /// </summary>
        public static Table GetReportCardGradesTableForComputers(List<ClientProgressDomainComputer> cpdcs)
        {
            // The header fill is an RGB blue and the header text white; the same white is reused
            // as the border color of every data cell.
            var headerShadeColor = new Color(System.Drawing.Color.FromArgb(91, 155, 213));
            var headerTextColor = new Color(System.Drawing.Color.FromArgb(255, 255, 255));
            var table2 = OfficeWordAPIUtil.BasicTable();
            var headerCells = new[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Computer"), HorizontalAlignmentType.Center, false, false, false, "", 16),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S92", "Overall Grade"), HorizontalAlignmentType.Left, false, false, false, "", 16),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Anti-virus"), HorizontalAlignmentType.Left, false, false, false, "", 16),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "Anti-spyware"), HorizontalAlignmentType.Left, false, false, false, "", 16),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Local Firewall"), HorizontalAlignmentType.Left, false, false, false, "", 16),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Missing Critical Patches"), HorizontalAlignmentType.Left, false, false, false, "", 16),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", "Insecure Listening Ports"), HorizontalAlignmentType.Left, false, false, false, "", 16),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Failed Logins"), HorizontalAlignmentType.Left, false, false, false, "", 16),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Network Vulnerabilities"), HorizontalAlignmentType.Left, false, false, false, "", 16),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "Screen Lock with Timeout"), HorizontalAlignmentType.Left, false, false, false, "", 16),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", "System Aging"), HorizontalAlignmentType.Left, false, false, false, "", 16),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S27", "Supported OS"), HorizontalAlignmentType.Left, false, false, false, "", 16),
            };
            // Header labels follow the same order as the cells added to each computer row: name,
            // overall grade, then the ten categories. The helper receives table2 along with the
            // cells. The following calls then restyle the returned row: it is not marked as a
            // repeating header row, and it is shaded, centred and given margins.
            var row10h8 = OfficeWordAPIUtil.CreateRowNoBorder(headerCells, pctWidthShared, table2);
            row10h8.Header = ExtendedBoolean.False;
            row10h8 = OfficeWordAPIUtil.SetCellShadeRow(row10h8, headerShadeColor, headerTextColor);
            row10h8 = OfficeWordAPIUtil.CreateRowWithAligment(row10h8, "center", "");
            row10h8 = OfficeWordAPIUtil.RowAddMargin(row10h8);

            // Rows follow the order of cpdcs; no sorting happens here.
            foreach (var cpdc in cpdcs)
            {
                var row10 = new Row();
                var nameCell = ComputerNameCell(cpdc, table2);
                nameCell = OfficeWordAPIUtil.AddBorderCell(nameCell, headerTextColor);
                // Updated before each grade cell is built to name the step in progress.
                var tempKey = "";
                // Any exception inside this block is caught and ignored. The whole row for that
                // computer is then left out and the loop continues, so the table can have fewer
                // rows than cpdcs has items. nameCell is built before the try, so an exception
                // there is not caught.
                try
                {
                    var computer = cpdc.ClientProgressComputer;
                    tempKey = "antivirus";
                    var antivirusStr = computer.GradeAntivirus;
                    // Each category cell is made by the consolidated report's CreateScoreCell with
                    // that category's own width slot, given a white border, and shaded by
                    // GetColorFromGrade from the same letter, so a cell's text and color come from
                    // one value.
                    var antiVirus10 = ConsolidatedSecurityReportCardReport.CreateScoreCell(antivirusStr, pctWidthShared[0], true);
                    antiVirus10 = OfficeWordAPIUtil.AddBorderCell(antiVirus10, headerTextColor);
                    antiVirus10.Shading.BackgroundColor = GetColorFromGrade(antivirusStr);
                    //
                    tempKey = "antispyware";
                    var antispywareStr = computer.GradeAntispyware;
                    var antiSpyware10 = ConsolidatedSecurityReportCardReport.CreateScoreCell(antispywareStr, pctWidthShared[1], true);
                    antiSpyware10 = OfficeWordAPIUtil.AddBorderCell(antiSpyware10, headerTextColor);
                    antiSpyware10.Shading.BackgroundColor = GetColorFromGrade(antispywareStr);
                    //
                    tempKey = "localFirewall";
                    var localFirewallStr = computer.GradeLocalFirewall;
                    var localFirewall10 = ConsolidatedSecurityReportCardReport.CreateScoreCell(localFirewallStr, pctWidthShared[2], true);
                    localFirewall10 = OfficeWordAPIUtil.AddBorderCell(localFirewall10, headerTextColor);
                    localFirewall10.Shading.BackgroundColor = GetColorFromGrade(localFirewallStr);
                    //
                    tempKey = "missingCriticalPatch";
                    var missingCriticalPatchesStr = computer.GradeMissingCriticalPatches;
                    var missingCriticialPatches10 = ConsolidatedSecurityReportCardReport.CreateScoreCell(missingCriticalPatchesStr, pctWidthShared[3], true);
                    missingCriticialPatches10 = OfficeWordAPIUtil.AddBorderCell(missingCriticialPatches10, headerTextColor);
                    missingCriticialPatches10.Shading.BackgroundColor = GetColorFromGrade(missingCriticalPatchesStr);
                    //
                    tempKey = "insecureListeningPorts";
                    var insecurePortsStr = computer.GradeInsecureListeningPorts;
                    var insecurePorts10 = ConsolidatedSecurityReportCardReport.CreateScoreCell(insecurePortsStr, pctWidthShared[4], true);
                    insecurePorts10 = OfficeWordAPIUtil.AddBorderCell(insecurePorts10, headerTextColor);
                    insecurePorts10.Shading.BackgroundColor = GetColorFromGrade(insecurePortsStr);
                    //
                    tempKey = "failedLogins";
                    var failedLoginsStr = computer.GradeFailedLogins;
                    var failedLogins10 = ConsolidatedSecurityReportCardReport.CreateScoreCell(failedLoginsStr, pctWidthShared[5], true);
                    failedLogins10 = OfficeWordAPIUtil.AddBorderCell(failedLogins10, headerTextColor);
                    failedLogins10.Shading.BackgroundColor = GetColorFromGrade(failedLoginsStr);
                    //
                    tempKey = "networkVulnerabilities";
                    var networkVulnerabilitiesStr = computer.GradeNetworkVulnerabilities;
                    var networkVulnerabilities10 = ConsolidatedSecurityReportCardReport.CreateScoreCell(networkVulnerabilitiesStr, pctWidthShared[6], true);
                    networkVulnerabilities10 = OfficeWordAPIUtil.AddBorderCell(networkVulnerabilities10, headerTextColor);
                    networkVulnerabilities10.Shading.BackgroundColor = GetColorFromGrade(networkVulnerabilitiesStr);
                    //
                    tempKey = "screenLockTimeout";
                    var screenLockTimeoutStr = computer.GradeScreenLockTimeout;
                    var screenLockTimeout10 = ConsolidatedSecurityReportCardReport.CreateScoreCell(screenLockTimeoutStr, pctWidthShared[7], true);
                    screenLockTimeout10 = OfficeWordAPIUtil.AddBorderCell(screenLockTimeout10, headerTextColor);
                    screenLockTimeout10.Shading.BackgroundColor = GetColorFromGrade(screenLockTimeoutStr);
                    //                  
                    tempKey = "systemAging";
                    var systemAgingStr = computer.GradeSystemAging;
                    var systemAging10 = ConsolidatedSecurityReportCardReport.CreateScoreCell(systemAgingStr, pctWidthShared[8], true);
                    systemAging10 = OfficeWordAPIUtil.AddBorderCell(systemAging10, headerTextColor);
                    systemAging10.Shading.BackgroundColor = GetColorFromGrade(systemAgingStr);
                    //
                    tempKey = "supportOS";
                    var supportOsStr = computer.GradeSupportOs;
                    var supportOs10 = ConsolidatedSecurityReportCardReport.CreateScoreCell(supportOsStr, pctWidthShared[9], true);
                    supportOs10 = OfficeWordAPIUtil.AddBorderCell(supportOs10, headerTextColor);
                    supportOs10.Shading.BackgroundColor = GetColorFromGrade(supportOsStr);

                    // The overall grade uses OverallGradeCell instead of CreateScoreCell, but gets
                    // the same border and color steps.
                    tempKey = "overallGradeCell";
                    var overallGradeStr105 = computer.GradeOverall;
                    var overallGradeCell105 = OverallGradeCell(overallGradeStr105);
                    overallGradeCell105 = OfficeWordAPIUtil.AddBorderCell(overallGradeCell105, headerTextColor);
                    overallGradeCell105.Shading.BackgroundColor = GetColorFromGrade(overallGradeStr105);

                    // The row is assembled and added to the table only after every cell has been
                    // built, so a failure never leaves a partial row behind.
                    row10.Add(nameCell);
                    row10.Add(overallGradeCell105);
                    row10.Add(antiVirus10);
                    row10.Add(antiSpyware10);
                    row10.Add(localFirewall10);
                    row10.Add(missingCriticialPatches10);
                    row10.Add(insecurePorts10);
                    row10.Add(failedLogins10);
                    row10.Add(networkVulnerabilities10);
                    row10.Add(screenLockTimeout10);
                    row10.Add(systemAging10);
                    row10.Add(supportOs10);
                    table2.Add(row10);
                }
                catch (Exception)
                {
                }
            }

            // Returns the grid without inserting it into any document; placing it is up to the
            // caller.
            return table2;
        }

    }
}
