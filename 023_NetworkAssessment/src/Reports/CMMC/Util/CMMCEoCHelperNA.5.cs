/*
 * Builds a CMMC evidence section in a Word document from a list of OpenVas7 scans. It first writes
 * a summary table with one row per scanned host and a totals row, followed by a sentence pointing
 * to a separate detail report. When any scan reports high or medium issues, the results are staged
 * into a Survey model, one category per qualifying scan, holding topics whose tags sit at fixed
 * positions. That model is then read back, through SurveyHelper.GetCategoryWithId with the id
 * "cOpenvas", to write one small table per issue under a heading for each host. The counts
 * gathered in the first loop feed the totals row and decide whether the detail section is written
 * at all.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.CMMC.Util
{
    public partial class CMMCEoCHelperNA
    {

        /// <summary>
        /// Appends everything to doc.Body in order: summary table, reference sentence, then either
        /// a no-risk sentence or the per-issue tables. With an empty scan list the table holds only
        /// the header and a totals row showing "Total: 0", zero counts, "Low risk" and a CVSS of
        /// "0.0", and the no-risk sentence follows.
        /// </summary>
        public static void AddHipaaEvidenceVulnerabilityTableCmmc(Independentsoft.Office.Word.WordDocument doc, List<OpenVas7Scan> _scans)
        {
            // Column widths in percent, indexed in column order (host, analysis, open ports, high,
            // medium, low, false positive, CVSS); the eight values add up to 100.
            int[] percentages = { 46, 12, 10, 6, 6, 6, 6, 8 };

            Table vulnerabilityTable = OfficeWordAPIUtil.BasicTable();

            // Each header label is fetched through IL8NHelper._getstring with the section name, a
            // key and English text.
            Cell col1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Evidence of CMMC Compliance", "S907", "Host"), HorizontalAlignmentType.Center, true, false, false, percentages[0]);
            Cell col2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Evidence of CMMC Compliance", "S908", "Analysis"), HorizontalAlignmentType.Center, true, false, false, percentages[1]);
            // The Open Ports header passes 9 and the False header passes 7 directly, while the
            // data and totals rows use percentages[2] (10) and percentages[6] (6) for the same
            // columns.
            Cell col3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Evidence of CMMC Compliance", "S909", "Open Ports"), HorizontalAlignmentType.Center, true, false, false, 9);
            Cell col4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Evidence of CMMC Compliance", "S910", "High"), HorizontalAlignmentType.Center, true, false, false, percentages[3]);
            Cell col5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Evidence of CMMC Compliance", "S911", "Med"), HorizontalAlignmentType.Center, true, false, false, percentages[4]);
            Cell col6 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Evidence of CMMC Compliance", "S912", "Low"), HorizontalAlignmentType.Center, true, false, false, percentages[5]);
            Cell col7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Evidence of CMMC Compliance", "S913", "False"), HorizontalAlignmentType.Center, true, false, false, 7);
            Cell col8 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Evidence of CMMC Compliance", "S914", "CVSS"), HorizontalAlignmentType.Center, true, false, false, percentages[7]);

            Row row1 = new Row();
            row1.Add(col1);
            row1.Add(col2);
            row1.Add(col3);
            row1.Add(col4);
            row1.Add(col5);
            row1.Add(col6);
            row1.Add(col7);
            row1.Add(col8);

            // The header row is added through AddHeaderRowToTable, while host and totals rows use
            // AddRowToTable.
            OfficeWordAPIUtil.AddHeaderRowToTable(vulnerabilityTable, row1);

            // Running totals across all scans for the totals row; per-scan CVSS maxima are
            // collected so the overall maximum can be taken after the loop.
            List<double> cvssHighest = new List<double>();
            int issuesHigh = 0;
            int issuesMedium = 0;
            int issuesLow = 0;
            int issuesFalsePositive = 0;
            int totalPorts = 0;

            // One table row per scan, in list order, and every scan is also counted into the
            // totals whatever its results.
            foreach (OpenVas7Scan scan in _scans)
            {
                cvssHighest.Add(scan.cvssHighest);
                issuesHigh += scan.totalIssuesHigh;
                issuesMedium += scan.totalIssuesMedium;
                issuesLow += scan.totalIssuesLow;
                issuesFalsePositive += scan.totalIssuesFalsePositive;
                totalPorts += scan.totalPorts;
                string deviceName = scan.ip;
                if (scan.hostname != string.Empty)
                    deviceName = deviceName + " (" + scan.hostname + ")";
                Paragraph p1Device = OfficeWordAPIUtil.CreateParagraph(deviceName, HorizontalAlignmentType.Center, true, false, false);

                Paragraph nivh;
                // A non-zero high count is shown bold and red, and zero is plain.
                if (scan.totalIssuesHigh > 0)
                    nivh = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Left, true, false, false, "Red");
                else
                    nivh = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Left, false, false, false);

                Paragraph p1IssuesMedium;
                // A non-zero medium count is red but, unlike the high count, not bold.
                if (scan.totalIssuesMedium > 0)
                    p1IssuesMedium = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Left, false, false, false, "Red");
                else
                    p1IssuesMedium = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Left, false, false, false);

                Paragraph nivl = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalIssuesLow.ToString(), HorizontalAlignmentType.Left, false, false, false);

                Paragraph nivfp = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalIssuesFalsePositive.ToString(), HorizontalAlignmentType.Left, false, false, false);

                // The per-host analysis label takes the most severe non-zero count: high, then
                // medium, then low, else "No issues". For example high 0, medium 2, low 5 gives
                // "Medium risk" in red.
                Paragraph nivdnr;
                if (scan.totalIssuesHigh > 0)
                    nivdnr = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Evidence of CMMC Compliance", "S918", "High risk"), HorizontalAlignmentType.Center, true, false, false, "Red");
                else if (scan.totalIssuesMedium > 0)
                    nivdnr = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Evidence of CMMC Compliance", "S917", "Medium risk"), HorizontalAlignmentType.Center, false, false, false, "Red");
                else if (scan.totalIssuesLow > 0)
                    nivdnr = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Evidence of CMMC Compliance", "S916", "Low risk"), HorizontalAlignmentType.Center, false, false, false);
                else
                    nivdnr = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Evidence of CMMC Compliance", "S915", "No issues"), HorizontalAlignmentType.Center, false, false, false);

                Paragraph p1TotalPorts = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalPorts.ToString(), HorizontalAlignmentType.Left, false, false, false);

                // The highest CVSS is written with one decimal, so 5 becomes "5.0" and 9.8 stays
                // "9.8".
                Paragraph nCVSS = OfficeWordAPIUtil.CreateParagraph(scan.cvssHighest.ToString("0.0"), HorizontalAlignmentType.Left, false, false, false);

                // Cells are built in the same order as the header, each taking its width from the
                // matching percentages entry.
                Cell host = OfficeWordAPIUtil.CreateCell(p1Device, percentages[0]);
                Cell nivdnrCell = OfficeWordAPIUtil.CreateCell(nivdnr, percentages[1]);
                Cell totalPortsCell = OfficeWordAPIUtil.CreateCell(p1TotalPorts, percentages[2]);
                Cell highRisk = OfficeWordAPIUtil.CreateCell(nivh, percentages[3]);
                Cell mediumRisk = OfficeWordAPIUtil.CreateCell(p1IssuesMedium, percentages[4]);
                Cell lowRisk = OfficeWordAPIUtil.CreateCell(nivl, percentages[5]);
                Cell falsePositive = OfficeWordAPIUtil.CreateCell(nivfp, percentages[6]);
                Cell cvssValue = OfficeWordAPIUtil.CreateCell(nCVSS, percentages[7]);

                Row row = new Row();
                row.Add(host);
                row.Add(nivdnrCell);
                row.Add(totalPortsCell);
                row.Add(highRisk);
                row.Add(mediumRisk);
                row.Add(lowRisk);
                row.Add(falsePositive);
                row.Add(cvssValue);
                OfficeWordAPIUtil.AddRowToTable(vulnerabilityTable, row, 1);
            }

            // Font size is applied once the host rows are in, and again at the end after the
            // totals row has been added.
            OfficeWordAPIUtil.SetTableFontSize(vulnerabilityTable, 18);
            // The totals label has no "No issues" branch: with no high and no medium issues across
            // all scans it reads "Low risk" even when the low total is also zero.
            Paragraph DNR;
            if (issuesHigh > 0)
                DNR = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Evidence of CMMC Compliance", "S918", "High risk"), HorizontalAlignmentType.Center, true, false, false, "Red");
            else if (issuesMedium > 0)
                DNR = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Evidence of CMMC Compliance", "S917", "Medium risk"), HorizontalAlignmentType.Center, false, false, false, "Red");
            else
                DNR = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Evidence of CMMC Compliance", "S916", "Low risk"), HorizontalAlignmentType.Center, false, false, false);

            // The totals row's first cell shows the number of scans, for example three scans give
            // "Total: 3" with the English text.
            string total = IL8NHelper._getstring("Evidence of CMMC Compliance", "S1094", "Total: ") + _scans.Count.ToString();
            Paragraph p3Total = OfficeWordAPIUtil.CreateParagraph(total, HorizontalAlignmentType.Center, false, false, false);

            Paragraph row3IssuesHigh;
            if (issuesHigh > 0)
                row3IssuesHigh = OfficeWordAPIUtil.CreateParagraph(string.Empty + issuesHigh.ToString(), HorizontalAlignmentType.Left, true, false, false, "Red");
            else
                row3IssuesHigh = OfficeWordAPIUtil.CreateParagraph(string.Empty + issuesHigh.ToString(), HorizontalAlignmentType.Left, false, false, false);

            Paragraph row3IssuesMedium;
            // Unlike the per-host medium cell, the total medium count is both bold and red when
            // non-zero.
            if (issuesMedium > 0)
                row3IssuesMedium = OfficeWordAPIUtil.CreateParagraph(string.Empty + issuesMedium.ToString(), HorizontalAlignmentType.Left, true, false, false, "Red");
            else
                row3IssuesMedium = OfficeWordAPIUtil.CreateParagraph(string.Empty + issuesMedium.ToString(), HorizontalAlignmentType.Left, false, false, false);

            Paragraph row3IssuesLow = OfficeWordAPIUtil.CreateParagraph(string.Empty + issuesLow.ToString(), HorizontalAlignmentType.Left, false, false, false);
            Paragraph row3FalsePositives = OfficeWordAPIUtil.CreateParagraph(string.Empty + issuesFalsePositive.ToString(), HorizontalAlignmentType.Left, false, false, false);
            Paragraph row3TotalPorts = OfficeWordAPIUtil.CreateParagraph(string.Empty + totalPorts.ToString(), HorizontalAlignmentType.Left, false, false, false);

            // Enumerable.Max throws on an empty sequence, so "0.0" is kept as the default when
            // there are no scans. With scan maxima 5.0, 9.8 and 0.0 the result is "9.8".
            string cvssHighestOutOfAll = "0.0";
            if (cvssHighest.Count > 0)
            {
                cvssHighestOutOfAll = cvssHighest.Max().ToString("0.0");
            }

            Paragraph row3CVSSHighest = OfficeWordAPIUtil.CreateParagraph(cvssHighestOutOfAll, HorizontalAlignmentType.Left, false, false, false);

            // The totals row reuses the same widths so its cells line up under the header and host
            // rows.
            Cell row3Cell1 = OfficeWordAPIUtil.CreateCell(p3Total, percentages[0]);
            Cell row3Cell2 = OfficeWordAPIUtil.CreateCell(DNR, percentages[1]);
            Cell row3Cell3 = OfficeWordAPIUtil.CreateCell(row3TotalPorts, percentages[2]);
            Cell row3Cell4 = OfficeWordAPIUtil.CreateCell(row3IssuesHigh, percentages[3]);
            Cell row3Cell5 = OfficeWordAPIUtil.CreateCell(row3IssuesMedium, percentages[4]);
            Cell row3Cell6 = OfficeWordAPIUtil.CreateCell(row3IssuesLow, percentages[5]);
            Cell row3Cell7 = OfficeWordAPIUtil.CreateCell(row3FalsePositives, percentages[6]);
            Cell row3Cell8 = OfficeWordAPIUtil.CreateCell(row3CVSSHighest, percentages[7]);

            Row row3 = new Row();
            row3.Add(row3Cell1);
            row3.Add(row3Cell2);
            row3.Add(row3Cell3);
            row3.Add(row3Cell4);
            row3.Add(row3Cell5);
            row3.Add(row3Cell6);
            row3.Add(row3Cell7);
            row3.Add(row3Cell8);
            OfficeWordAPIUtil.AddRowToTable(vulnerabilityTable, row3, 1);

            // Applied again here after the totals row has been added to the table.
            OfficeWordAPIUtil.SetTableFontSize(vulnerabilityTable, 18);
            doc.Body.Add(vulnerabilityTable);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The reference sentence is handed to GetSpecialFormattingParagraphAddPeriod as four
            // lists: the sentence pieces, the report name on its own, the pieces again with a
            // closing period on the last one, and a list holding one empty string.
            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                new List<string>() {
                    IL8NHelper._getstring("Evidence of CMMC Compliance", "S919", "See the "),
                    IL8NHelper._getstring("Evidence of CMMC Compliance", "S920", "CMMC External Vulnerability Scan Detail by Issue Report"),
                    IL8NHelper._getstring("Evidence of CMMC Compliance", "S921", " for complete results")},
                new List<string>() { IL8NHelper._getstring("Evidence of CMMC Compliance", "S920", "CMMC External Vulnerability Scan Detail by Issue Report") },
                new List<string>() {
                IL8NHelper._getstring("Evidence of CMMC Compliance", "S919", "See the "),
                IL8NHelper._getstring("Evidence of CMMC Compliance", "S920", "CMMC External Vulnerability Scan Detail by Issue Report"),
                IL8NHelper._getstring("Evidence of CMMC Compliance", "S921", " for complete results.")
                }, new List<string>() { "" }));
            AddEmptyPara(doc);

            AddEmptyPara(doc);
            // The detail section depends only on the totals: it is written when any scan has at
            // least one high or medium issue.
            if (issuesHigh == 0 && issuesMedium == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Evidence of CMMC Compliance", "S1096", "No high or medium risks were identified."), HorizontalAlignmentType.Center, false, false, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Evidence of CMMC Compliance", "S1097", "The following external vulnerability issues were detected."), HorizontalAlignmentType.Center, false, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc);

                Color gray = Color.FromArgb(34, 34, 34);
                Independentsoft.Office.Word.Color white2 = new Independentsoft.Office.Word.Color("White");
                Independentsoft.Office.Word.Color gray2 = new Independentsoft.Office.Word.Color(gray);
                Independentsoft.Office.Word.Color gray3 = new Independentsoft.Office.Word.Color(Color.FromArgb(204, 204, 204));
                Color risksRed = Color.FromArgb(220, 28, 36);
                Color orange = Color.FromArgb(241, 120, 36);
                Color green = Color.FromArgb(115, 144, 122);
                Color col2Color = Color.FromArgb(213, 213, 213);
                Color col3Color = Color.FromArgb(252, 252, 252);

                // A fresh Survey model stages the detail data; each qualifying scan becomes a
                // category with Id "cOpenvas" and a name that includes the scan IP.
                NetworkAssessment.Survey.Model.Survey surveyModel = new NetworkAssessment.Survey.Model.Survey();
                foreach (OpenVas7Scan scan in _scans)
                {
                    // Only scans with high or medium issues get a category, so hosts with only low
                    // or no issues get no detail tables.
                    if (scan.totalIssuesHigh > 0 || scan.totalIssuesMedium > 0)
                    {
                        int contextCounter = 1;
                        var category3 = new NetworkAssessment.Survey.Model.Category()
                        {
                            Enabled = true,
                            Name = "External Vulnerability Scan - " + scan.ip,
                            Id = "cOpenvas"
                        };
                        foreach (OpenVas7Nvt nvt in scan.nvtList)
                        {

                            // The filter is at NVT level: an NVT qualifies by its own high or
                            // medium count, and then every one of its results becomes a topic,
                            // whatever that result's severity.
                            if (nvt.issuesHigh > 0 || nvt.issuesMedium > 0)
                            {
                                foreach (OpenVas7Result result in nvt.resultList)
                                { // show all issues for any host with high or medium issues.
                                    // The topic name has the form "NVT: <name> (OID: <oid>)" and
                                    // is stored again as tag 3.
                                    string name = "NVT: " + nvt.nvtName + " (OID: " + nvt.nvtOid + ")";
                                    var topic = new NetworkAssessment.Survey.Model.Topic()
                                    {
                                        Name = name,   // <---- tags[3] below
                                        Id = "SE_OPENVAS" + contextCounter.ToString(),
                                        Instructions = "Explain why upon further investigation you believe the vulnerability is not applicable or a false positive."
                                    };

                                    // Tag order is a contract with the reader loop below, which
                                    // takes values by index 0 to 6 (IP, hostname, severity, name,
                                    // summary, port, CVSS). Changing the order or dropping an
                                    // entry would shift or skip fields in the output.
                                    topic.Tags = new List<string>() {
                            scan.ip, // <--------------------------------------------------------------------[0]
                            scan.hostname,// <--------------------------------------------------------------------[1]
                            result.severity, // <--------------------------------------------------------------[2]
                            name, // <-------------------------------------------------------------------------[3]
                            result.summary, // <----------------------------------------------------------------[4]
                            string.Empty + nvt.port.ToString(), // <--------------------------------------------[5]
                            string.Empty + result.cvss.ToString()}; // <-----------------------------------------[6]

                                    category3.Topics.Add(topic);
                                }
                            }

                        }

                        // A qualifying scan can still end up with no topics if none of its NVTs
                        // pass the NVT-level check, and such empty categories are left out of the
                        // model.
                        if (category3.Topics.Count > 0)
                        {
                            surveyModel.Categories.Add(category3);
                        }

                        contextCounter = contextCounter + 1;
                    }
                }


                // Categories are read back by their "cOpenvas" id; nameAdded and counter are reset
                // for each one so each host gets its own heading and spacing.
                foreach (NetworkAssessment.Survey.Model.Category cat in SurveyHelper.GetCategoryWithId(surveyModel, "cOpenvas"))
                {
                    bool nameAdded = false;
                    int counter = 0;
                    foreach (NetworkAssessment.Survey.Model.Topic t in cat.Topics)
                    {
                        // The reader needs at least seven tags because it indexes up to Tags[6];
                        // topics built above always carry exactly seven.
                        if (t.Tags.Count > 6)
                        {
                            string host = t.Tags[0]; // IP
                            string hostname = t.Tags[1];// hostname, could be empty
                            string response = t.Tags[2];// severity
                            string vuln = t.Tags[3];
                            string overview = t.Tags[4];// overview, could be empty
                            string issue = t.Tags[5];// port, could be empty
                            string cvss = t.Tags[6];// cvss score, could be empty

                            // The host heading is written once per category, taken from the first
                            // topic's IP and hostname tags, before that host's first issue table.
                            if (nameAdded == false)
                            {
                                OfficeWordAPIUtil.AddParagraph(doc, host + " (" + hostname + ")", HorizontalAlignmentType.Center, true, false, false);
                                nameAdded = true;
                            }


                            // Each issue gets its own table: a first row of three cells at
                            // 15/70/15 percent (risk logo, severity with CVSS and NVT name, port),
                            // then an overview row and an optional findings row.
                            Table issueTable = OfficeWordAPIUtil.BasicTable();

                            Row row = new Row();
                            Cell cell1 = new Cell();
                            cell1.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 15);
                            cell1.VerticalAlignment = VerticalAlignmentType.Center;
                            cell1.BottomBorder = new BottomBorder(StandardBorderStyle.Double);
                            Cell cell2 = new Cell();
                            cell2.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 70);
                            cell2.BottomBorder = new BottomBorder(StandardBorderStyle.Double);
                            Cell cell3 = new Cell();
                            cell3.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 15);
                            cell3.VerticalAlignment = VerticalAlignmentType.Center;
                            cell3.BottomBorder = new BottomBorder(StandardBorderStyle.Double);

                            // The middle cell's first paragraph reads like "High (CVSS: 9.8)" with
                            // the severity in bold, followed by a newline run.
                            Run run2 = OfficeWordAPIUtil.CreateRun(response, true, false, false);
                            Run run222 = OfficeWordAPIUtil.CreateRun(" (CVSS: " + cvss + ")", false, false, false);
                            Run run22 = OfficeWordAPIUtil.CreateRun("\n", false, false, false);
                            // Between consecutive issue tables of the same host, a small 8-point
                            // paragraph is written first as a spacer; the host's first table gets
                            // none.
                            if (counter != 0)
                            {
                                Paragraph smallP = new Paragraph();
                                smallP.ParagraphMarkRunProperties.FontSize = 8;
                                doc.Body.Add(smallP);

                            }

                            Paragraph htmlPara1 = new Paragraph();
                            htmlPara1.Add(run2);
                            htmlPara1.Add(run222);
                            htmlPara1.Add(run22);
                            cell2.Add(htmlPara1);

                            Paragraph htmlPara22 = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, false, false, false);
                            Paragraph htmlPara2 = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Left, false, false, false);
                            Paragraph htmlPara3 = new Paragraph();


                            // The NVT name sits centered under the severity line in the middle
                            // cell, and the port goes on its own in the right cell.
                            Run run12 = OfficeWordAPIUtil.CreateRun(vuln, false, false, false);
                            htmlPara22.Add(run12);
                            cell2.Add(htmlPara22);

                            Run run1 = OfficeWordAPIUtil.CreateRun(issue, false, false, false);
                            htmlPara2.Add(run1);
                            cell3.Add(htmlPara2);

                            // A risk logo run is fetched only for the exact strings "High",
                            // "Medium" or "Low"; any other severity leaves the left cell with an
                            // empty run.
                            Run run3 = new Run();
                            if (response == "High" || response == "Medium" || response == "Low")
                            {
                                run3 = OfficeWordAPIUtil.GetRiskLogo(response);
                            }

                            htmlPara3.Add(run3);
                            htmlPara3.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                            cell1.Add(htmlPara3);

                            // The first row is added here while still empty; its three cells are
                            // only added further down, after the overview and findings rows have
                            // been put into the table.
                            OfficeWordAPIUtil.AddRowToTable(issueTable, row);

                            // The overview spans all three columns of the first row through
                            // GridSpan 3.
                            Cell cell4 = OfficeWordAPIUtil.CreateCell(overview, HorizontalAlignmentType.Center, false, false, false, 100);
                            cell4.GridSpan = 3;

                            Row row2 = new Row();
                            row2.Add(cell4);
                            OfficeWordAPIUtil.AddRowToTable(issueTable, row2);

                            // The findings row, with an italic "Findings: " label and the topic
                            // note, is only added when the note is neither null nor empty.
                            if (!string.IsNullOrEmpty(t.Note))
                            {
                                Paragraph htmlPara221 = new Paragraph();
                                Run run122 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Evidence of CMMC Compliance", "S1095", "Findings: "), false, true, false);
                                Run run1221 = OfficeWordAPIUtil.CreateRun(t.Note, false, false, false);
                                htmlPara221.Add(run122);
                                htmlPara221.Add(run1221);

                                Cell cell5 = OfficeWordAPIUtil.CreateCell(htmlPara221, 100);
                                cell5.GridSpan = 3;

                                Row findingsRow = new Row();
                                findingsRow.Add(cell5);
                                OfficeWordAPIUtil.AddRowToTable(issueTable, findingsRow);
                            }


                            row.Add(cell1);
                            row.Add(cell2);
                            row.Add(cell3);
                            // Cell shading follows the severity string, compared case-sensitively.
                            // High, Medium and Low shade the port cell by that name. "False
                            // Positive" passes an empty name for both side cells, and "Log" passes
                            // "disabled". Any other value leaves the cells unshaded.
                            if (response == "High" || response == "Medium" || response == "Low")
                            {
                                OfficeWordAPIUtil.ColorCell(cell3, response, "white");
                            }
                            else if (response == "False Positive")
                            {
                                OfficeWordAPIUtil.ColorCell(cell1, string.Empty, "white");
                                OfficeWordAPIUtil.ColorCell(cell3, string.Empty, "white");
                            }
                            else if (response == "Log")
                            {
                                OfficeWordAPIUtil.ColorCell(cell1, "disabled", "white");
                                OfficeWordAPIUtil.ColorCell(cell3, "disabled", "white");
                            }


                            // Font size is set after all rows are in; the table is then appended,
                            // followed by two empty paragraphs before the next issue.
                            OfficeWordAPIUtil.SetTableFontSize(issueTable, 18);
                            doc.Body.Add(issueTable);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                            // Counting the tables written for this host is what triggers the
                            // spacer paragraph before the next one.
                            counter = counter + 1;


                        }
                    }
                }
            }
        }
    }
}
