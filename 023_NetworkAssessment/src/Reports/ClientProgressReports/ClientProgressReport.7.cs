/*
 * Builds a Word table of the five most frequent external vulnerability findings in the current
 * assessment's OpenVAS results. Issues are grouped by their summary text, and the groups are
 * ranked by occurrence count, then by the CVSS of each group's last issue, then by summary. Each
 * of the top groups becomes one row listing its scanned IPs, distinct ports, description and
 * solution, CVSS, risk and count. Cells are built with OfficeWordAPIUtil, and each row is colored
 * through GetExtVulSeverityColor from the severity of its group's last issue.
 */
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.style;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Border = Independentsoft.Office.Word.Border;
using ISection = Independentsoft.Office.Word.ISection;
using StandardBorderStyle = Independentsoft.Office.Word.StandardBorderStyle;
using Row = Independentsoft.Office.Word.Tables.Row;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using RightBorder = Independentsoft.Office.Word.RightBorder;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Run = Independentsoft.Office.Word.Run;
using NetworkAssessment.Reports.Util;
using LumenWorks.Framework.IO.Csv;

namespace NetworkAssessment.Reports.ClientProgressReports {
    public partial class ClientProgressReport {


        /// <summary>
        /// Returns a table with a header row and at most five data rows; when no issues are found,
        /// the table holds only the header row.
        /// </summary>
        public static Table GetExtVulTop5TableCurrentAssessment(Independentsoft.Office.Word.WordDocument doc, OpenVasBuilder cpaCurrentOpenVasBuilder, IReportStyle reportStyle) {

            // Keys are issue summaries; each list keeps issues in the order
            // GetExtVulSecurityIssues returned them, so Last() below means the last-listed issue
            // of that summary.
            var cvssDict = new Dictionary<string, List<ExtVulSecurityIssue>>();

            List<ExtVulSecurityIssue> extVulIssuesList = ExtVulSecurityIssue.GetExtVulSecurityIssues(cpaCurrentOpenVasBuilder);

            foreach (var extVulSecIssue in extVulIssuesList) {

                // Grouping uses the exact Summary string, so summaries that differ in case or
                // spacing form separate groups.
                if (cvssDict.ContainsKey(extVulSecIssue.Summary)) {
                    cvssDict[extVulSecIssue.Summary].Add(extVulSecIssue);
                } else {
                    cvssDict.Add(extVulSecIssue.Summary, new List<ExtVulSecurityIssue> { extVulSecIssue });
                }

            }

            // The dictionary is copied into a list of pairs so the groups can be sorted and
            // indexed.
            var outer = new List<KeyValuePair<String, List<ExtVulSecurityIssue>>>();

            foreach (var cvssKeyValuePair in cvssDict) {
                outer.Add(new KeyValuePair<string, List<ExtVulSecurityIssue>>(cvssKeyValuePair.Key, cvssKeyValuePair.Value));
            }

            // Example: groups A with 3 issues and last CVSS 7.5, B with 3 issues and last CVSS
            // 9.8, and C with 1 issue sort as B, A, C; a tie on both count and CVSS falls back to
            // ascending summary.
            outer = outer.OrderByDescending(o => o.Value.Count).ThenByDescending(n => n.Value.Last().CVSS).ThenBy(n => n.Value.Last().Summary).ToList();       

            var outer5 = new List<KeyValuePair<String, List<ExtVulSecurityIssue>>>();
            var Count = 5;

            // Clamps the row count, so 3 groups yield 3 rows and 8 groups yield 5.
            if (outer.Count < 5) {
                Count = outer.Count;
            }

            for (int i = 0; i < Count; i++) {
               outer5.Add(outer[i]);
            }

            Table table = OfficeWordAPIUtil.BasicTable();
            // One width per column in twips; the same array sizes the header and the data cells,
            // so index i must stay aligned with column i.
            int[] tableColumnWidths = { 18, 10, 45, 9, 9, 9 };
            Paragraph[] tableHeaderTexts = new Paragraph[6];

            tableHeaderTexts[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S88", "IP Address"), HorizontalAlignmentType.Center, true);
            tableHeaderTexts[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S81", "Port"), HorizontalAlignmentType.Left, true);
            tableHeaderTexts[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S82", "External Vulnerability Description"), HorizontalAlignmentType.Left, true);
            tableHeaderTexts[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S83", "CVSS Score"), HorizontalAlignmentType.Left, true);
            tableHeaderTexts[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S84", "Risk Factor"), HorizontalAlignmentType.Left, true);
            tableHeaderTexts[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S85", "Count"), HorizontalAlignmentType.Left, true);
            OfficeWordAPIUtil.CreateHeaderRow(tableHeaderTexts, tableColumnWidths, @"center", table);

            foreach (var cvssKeyValuePair in outer5) {

                var r = new Row();

                // The host cell gets one paragraph per issue in the group, so an IP is repeated
                // for each occurrence, and its thick right border uses the header background
                // color.
                var hostCell = new Cell();
                hostCell.Width = new Width(TableWidthUnit.Twips, tableColumnWidths[0]);
                RightBorder rb = new RightBorder();
                rb.Style = StandardBorderStyle.Thick;
                rb.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor; 
                hostCell.RightBorder = rb;

                foreach (var extVulSecIssue in cvssKeyValuePair.Value) {
                    var ip = extVulSecIssue.ScanIp;
                    hostCell.Add(OfficeWordAPIUtil.CreateParagraph(ip, HorizontalAlignmentType.Center, false));
                }

                // Removes duplicate ports while keeping first-seen order; for example, ports 443,
                // 80, 443 become "443, 80".
                var tempList = new List<string>();

                foreach (var extVulSecurityIssue in cvssKeyValuePair.Value) {
                    if (!tempList.Contains(extVulSecurityIssue.NvtPortDisplay)) {
                        tempList.Add(extVulSecurityIssue.NvtPortDisplay);
                    }
                }

                var port = string.Join(", ", tempList);
                var extVulPort = OfficeWordAPIUtil.CreateParagraph(port, HorizontalAlignmentType.Left, false);

                var portCell = OfficeWordAPIUtil.CreateCell(extVulPort, tableColumnWidths[1]);

                var extVulDescCell = new Cell();
                extVulDescCell.Width = new Width(TableWidthUnit.Twips, tableColumnWidths[2]);
                var extVulDescParagraph1 = new Paragraph();

                // The label runs are set to non-bold, and the summary key follows in its own run.
                var t1Run = new Run("Vulnerability: ");
                t1Run.Bold = Independentsoft.Office.ExtendedBoolean.False;

                var t2Run = new Run(cvssKeyValuePair.Key);

                extVulDescParagraph1.Add(t1Run);
                extVulDescParagraph1.Add(t2Run);

                var extVulDescParagraph2 = new Paragraph();

                var t3Run = new Run("Solution: ");
                t3Run.Bold = Independentsoft.Office.ExtendedBoolean.False;

                // Solution, CVSS and severity all come from the group's last issue, so when issues
                // sharing a summary differ in these fields, only the last issue's values are
                // shown.
                var t4Run = new Run(cvssKeyValuePair.Value.Last().Solution);

                extVulDescParagraph2.Add(t3Run);
                extVulDescParagraph2.Add(t4Run);

                extVulDescCell.Add(extVulDescParagraph1);
                extVulDescCell.Add(extVulDescParagraph2);

                double cvss = cvssKeyValuePair.Value.Last().CVSS;
                
                // Concatenating with "" formats the double in the current culture, so 7.5 may
                // appear as "7,5" under a comma-decimal culture.
                var cvssParagraph = OfficeWordAPIUtil.CreateParagraph(cvss + "", HorizontalAlignmentType.Left, false);

                var cvssCell = OfficeWordAPIUtil.CreateCell(cvssParagraph, tableColumnWidths[3]);

                var severity = cvssKeyValuePair.Value.Last().Severity;

                var severityParagraph = OfficeWordAPIUtil.CreateParagraph(severity, HorizontalAlignmentType.Left, false);

                var severityCell = OfficeWordAPIUtil.CreateCell(severityParagraph, tableColumnWidths[4]);

                var countParagraph = OfficeWordAPIUtil.CreateParagraph(cvssKeyValuePair.Value.Count + "", HorizontalAlignmentType.Left, false);

                var countCell = OfficeWordAPIUtil.CreateCell(countParagraph, tableColumnWidths[5]);

                // Cells are added in the same order as the header columns; reordering them would
                // misalign the data with the headers and widths.
                r.Add(hostCell);
                r.Add(portCell);
                r.Add(extVulDescCell);
                r.Add(cvssCell);
                r.Add(severityCell);
                r.Add(countCell);

                // The severity string picks the color that is passed with the row.
                OfficeWordAPIUtil.AddRowToTableOverrideIndex4BackColorWhiteText(table, r, GetExtVulSeverityColor(severity));

            }

            // Called once after every row has been added, so it runs over the complete table.
            OfficeWordAPIUtil.TableTextSize(table);

            return table;
        }

    }
}
