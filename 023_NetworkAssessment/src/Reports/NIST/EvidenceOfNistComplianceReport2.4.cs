/*
 * Renders OpenVAS scan results into a Word document in two stages: a summary table with one row
 * per scanned host and a closing totals row, then a per-finding detail section when any high or
 * medium issue exists. Running totals are kept while the scans are walked, so the totals row and
 * the decision to write details both depend on that first loop finishing. For the details, each
 * qualifying result is first gathered into an in-memory Survey as a Topic whose Tags list carries
 * its fields in a fixed order. Those topics are then read back by category id, and each becomes a
 * small three-column table. OfficeWordAPIUtil.ReportModernizationEnabled chooses between two table
 * builders that produce the same cell content.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.ServiceModel;

namespace NetworkAssessment.Reports.NIST
{
    public partial class EvidenceOfNistComplianceReport2
    {
        /// <summary>
        /// Creates a table that holds data for all the OpenVAS scans that were completed.
        /// Added for Evidence of NIST Compliance Report.
        /// </summary>
        public void AddHipaaEvidenceVulnerabilityTable(WordDocument doc, List<OpenVas7Scan> _scans)
        {
            // Column widths for the eight summary columns, in the order Host, Analysis, Open
            // Ports, High, Med, Low, False, CVSS; they add up to 100 (34+13+10+8+8+8+10+9). Every
            // header, body and totals cell indexes this array by the same position, so adding or
            // reordering a column means changing all three row builders together.
            int[] _columns = { 34, 13, 10, 8, 8, 8, 10, 9 };
            // This one table receives the header row, one row per scan and the totals row, and it
            // is attached to the document body only after all of them are in place.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            Cell cellHost = OfficeWordAPIUtil.CreateCell("Host", HorizontalAlignmentType.Center, true, false, false, _columns[0], string.Empty);
            Cell cellAnalysis = OfficeWordAPIUtil.CreateCell("Analysis", HorizontalAlignmentType.Center, true, false, false, _columns[1], string.Empty);
            Cell cellOpenPorts = OfficeWordAPIUtil.CreateCell("Open Ports", HorizontalAlignmentType.Center, true, false, false, _columns[2], string.Empty);
            Cell cellHigh = OfficeWordAPIUtil.CreateCell("High", HorizontalAlignmentType.Center, true, false, false, _columns[3], string.Empty);
            Cell cellMed = OfficeWordAPIUtil.CreateCell("Med", HorizontalAlignmentType.Center, true, false, false, _columns[4], string.Empty);
            Cell cellLow = OfficeWordAPIUtil.CreateCell("Low", HorizontalAlignmentType.Center, true, false, false, _columns[5], string.Empty);
            Cell cellFalse = OfficeWordAPIUtil.CreateCell("False", HorizontalAlignmentType.Center, true, false, false, _columns[6], string.Empty);
            Cell cellCVSS = OfficeWordAPIUtil.CreateCell("CVSS", HorizontalAlignmentType.Center, true, false, false, _columns[7], string.Empty);
            Row headerRow = new Row();
            headerRow.Add(cellHost);
            headerRow.Add(cellAnalysis);
            headerRow.Add(cellOpenPorts);
            headerRow.Add(cellHigh);
            headerRow.Add(cellMed);
            headerRow.Add(cellLow);
            headerRow.Add(cellFalse);
            headerRow.Add(cellCVSS);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1);
            // Running aggregates for the totals row; cvssList keeps each host's highest CVSS so
            // the totals row can show the maximum across hosts rather than a sum.
            List<double> cvssList = new List<double>();
            int totalHigh = 0;
            int totalMed = 0;
            int totalLow = 0;
            int totalFalse = 0;
            int totalPorts = 0;
            // A single pass both accumulates the totals and emits one body row per scan, in list
            // order. A null list throws NullReferenceException here; an empty list goes straight
            // to the totals row.
            foreach (OpenVas7Scan scan in _scans)
            {
                cvssList.Add(scan.cvssHighest);
                totalHigh = totalHigh + scan.totalIssuesHigh;
                totalMed = totalMed + scan.totalIssuesMedium;
                totalLow = totalLow + scan.totalIssuesLow;
                totalFalse = totalFalse + scan.totalIssuesFalsePositive;
                totalPorts = totalPorts + scan.totalPorts;
                string host = scan.ip;
                // The hostname is appended in parentheses only when it differs from the empty
                // string, so a host shows as its IP followed by "(hostname)", or as the bare IP.
                if (scan.hostname != string.Empty)
                    host = host + " (" + scan.hostname + ")";
                Paragraph paraHost = OfficeWordAPIUtil.CreateParagraph(host, HorizontalAlignmentType.Center, true, false, false);
                Paragraph paraHigh;
                // A nonzero high count is shown bold and red and a zero count plain; medium counts
                // below are red but not bold, while low and false-positive counts are always
                // plain.
                if (scan.totalIssuesHigh > 0)
                    paraHigh = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Right, true, false, false, "Red");
                else
                    paraHigh = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Right, false, false, false);
                Paragraph paraMed;
                if (scan.totalIssuesMedium > 0)
                    paraMed = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Right, false, false, false, "Red");
                else
                    paraMed = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Right, false, false, false);
                Paragraph paraLow = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalIssuesLow.ToString(), HorizontalAlignmentType.Right, false, false, false);
                Paragraph paraFalse = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalIssuesFalsePositive.ToString(), HorizontalAlignmentType.Right, false, false, false);
                Paragraph paraResult;
                // The label names the worst level present, checked in the order high, medium, low:
                // for example 0 high, 2 medium and 5 low gives "Medium risk" in red, and all three
                // at zero gives "No issues". False positives never affect the label.
                if (scan.totalIssuesHigh > 0)
                    paraResult = OfficeWordAPIUtil.CreateParagraph("High risk", HorizontalAlignmentType.Center, true, false, false, "Red");
                else if (scan.totalIssuesMedium > 0)
                    paraResult = OfficeWordAPIUtil.CreateParagraph("Medium risk", HorizontalAlignmentType.Center, false, false, false, "Red");
                else if (scan.totalIssuesLow > 0)
                    paraResult = OfficeWordAPIUtil.CreateParagraph("Low risk", HorizontalAlignmentType.Center, false, false, false);
                else
                    paraResult = OfficeWordAPIUtil.CreateParagraph("No issues", HorizontalAlignmentType.Center, false, false, false);
                Paragraph paraOpenPorts = OfficeWordAPIUtil.CreateParagraph(string.Empty + scan.totalPorts.ToString(), HorizontalAlignmentType.Right, false, false, false);
                // The host's highest CVSS is printed with one decimal, so 5 prints as "5.0" and
                // 9.8 as "9.8".
                Paragraph paraCVSS = OfficeWordAPIUtil.CreateParagraph(scan.cvssHighest.ToString("0.0"), HorizontalAlignmentType.Right, false, false, false);
                // Each body cell reuses the header width at the same index so the columns line up.
                Cell cellHost2 = OfficeWordAPIUtil.CreateCell(paraHost, _columns[0]);
                Cell cellAnalysis2 = OfficeWordAPIUtil.CreateCell(paraResult, _columns[1]);
                Cell cellOpenPorts2 = OfficeWordAPIUtil.CreateCell(paraOpenPorts, _columns[2]);
                Cell cellHigh2 = OfficeWordAPIUtil.CreateCell(paraHigh, _columns[3]);
                Cell cellMed2 = OfficeWordAPIUtil.CreateCell(paraMed, _columns[4]);
                Cell cellLow2 = OfficeWordAPIUtil.CreateCell(paraLow, _columns[5]);
                Cell cellFalse2 = OfficeWordAPIUtil.CreateCell(paraFalse, _columns[6]);
                Cell cellCVSS2 = OfficeWordAPIUtil.CreateCell(paraCVSS, _columns[7]);
                Row row = new Row();
                row.Add(cellHost2);
                row.Add(cellAnalysis2);
                row.Add(cellOpenPorts2);
                row.Add(cellHigh2);
                row.Add(cellMed2);
                row.Add(cellLow2);
                row.Add(cellFalse2);
                row.Add(cellCVSS2);
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            // The font size is set over the rows present so far, and it is set again after the
            // totals row is added so that row gets the same size.
            OfficeWordAPIUtil.SetTableFontSize(table, 18);
            // The overall label comes from the summed counts: any high gives "High risk",
            // otherwise any medium gives "Medium risk", otherwise "Low risk". This row has no "No
            // issues" case, so an empty list still reads "Low risk". Example: hosts with (2 high,
            // 1 medium) and (0 high, 3 medium) total 2 high and 4 medium, giving "High risk".
            Paragraph paraResultTotal;
            if (totalHigh > 0)
                paraResultTotal = OfficeWordAPIUtil.CreateParagraph("High risk", HorizontalAlignmentType.Center, true, false, false, "Red");
            else if (totalMed > 0)
                paraResultTotal = OfficeWordAPIUtil.CreateParagraph("Medium risk", HorizontalAlignmentType.Center, false, false, false, "Red");
            else
                paraResultTotal = OfficeWordAPIUtil.CreateParagraph("Low risk", HorizontalAlignmentType.Center, false, false, false);
            // The Host column of the totals row shows the number of scans, e.g. "Total: 3", not a
            // list of hosts.
            string hosts = "Total: " + _scans.Count.ToString();
            Paragraph paraTotal = OfficeWordAPIUtil.CreateParagraph(hosts, HorizontalAlignmentType.Center, false, false, false);
            Paragraph paraHighTotal;
            if (totalHigh > 0)
                paraHighTotal = OfficeWordAPIUtil.CreateParagraph(string.Empty + totalHigh.ToString(), HorizontalAlignmentType.Right, true, false, false, "Red");
            else
                paraHighTotal = OfficeWordAPIUtil.CreateParagraph(string.Empty + totalHigh.ToString(), HorizontalAlignmentType.Right, false, false, false);
            // In the totals row a nonzero medium count is bold as well as red, unlike in the
            // per-host rows.
            Paragraph paraMedTotal;
            if (totalMed > 0)
                paraMedTotal = OfficeWordAPIUtil.CreateParagraph(string.Empty + totalMed.ToString(), HorizontalAlignmentType.Right, true, false, false, "Red");
            else
                paraMedTotal = OfficeWordAPIUtil.CreateParagraph(string.Empty + totalMed.ToString(), HorizontalAlignmentType.Right, false, false, false);
            Paragraph paraLowTotal = OfficeWordAPIUtil.CreateParagraph(string.Empty + totalLow.ToString(), HorizontalAlignmentType.Right, false, false, false);
            Paragraph paraFalseTotal = OfficeWordAPIUtil.CreateParagraph(string.Empty + totalFalse.ToString(), HorizontalAlignmentType.Right, false, false, false);
            Paragraph paraTotalPorts = OfficeWordAPIUtil.CreateParagraph(string.Empty + totalPorts.ToString(), HorizontalAlignmentType.Right, false, false, false);
            // Enumerable.Max throws InvalidOperationException on an empty sequence, so the "0.0"
            // default covers an empty scan list. Otherwise this is the largest per-host highest
            // CVSS: 5.0, 9.8 and 7.2 give "9.8".
            string cvssHigh = "0.0";
            if (cvssList.Count > 0)
            {
                cvssHigh = cvssList.Max().ToString("0.0");
            }
            Paragraph paraCVSSTotal = OfficeWordAPIUtil.CreateParagraph(cvssHigh, HorizontalAlignmentType.Right, false, false, false);
            Cell cellHostTotal = OfficeWordAPIUtil.CreateCell(paraTotal, _columns[0]);
            Cell cellAnalysisTotal = OfficeWordAPIUtil.CreateCell(paraResultTotal, _columns[1]);
            Cell cellOpenPortsTotal = OfficeWordAPIUtil.CreateCell(paraTotalPorts, _columns[2]);
            Cell cellHighTotal = OfficeWordAPIUtil.CreateCell(paraHighTotal, _columns[3]);
            Cell cellMedTotal = OfficeWordAPIUtil.CreateCell(paraMedTotal, _columns[4]);
            Cell cellLowTotal = OfficeWordAPIUtil.CreateCell(paraLowTotal, _columns[5]);
            Cell cellFalseTotal = OfficeWordAPIUtil.CreateCell(paraFalseTotal, _columns[6]);
            Cell cellCVSSTotal = OfficeWordAPIUtil.CreateCell(paraCVSSTotal, _columns[7]);
            Row rowTotal = new Row();
            rowTotal.Add(cellHostTotal);
            rowTotal.Add(cellAnalysisTotal);
            rowTotal.Add(cellOpenPortsTotal);
            rowTotal.Add(cellHighTotal);
            rowTotal.Add(cellMedTotal);
            rowTotal.Add(cellLowTotal);
            rowTotal.Add(cellFalseTotal);
            rowTotal.Add(cellCVSSTotal);
            // The totals row is added last so it sits below every host row.
            ReportModernUtil.AddRowToTableReportModernization(table, rowTotal, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            OfficeWordAPIUtil.SetTableFontSize(table, 18);
            doc.Body.Add(table);
            // One empty paragraph separates the summary table from the reference sentence, and two
            // more follow that sentence before either the detail heading or the no-risk sentence.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The reference sentence is built from three localized pieces, each looked up by key
            // with its English text passed alongside. The report title also appears on its own in
            // the second list, as the piece GetSpecialFormattingParagraphAddPeriod handles
            // separately.
            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>() { IL8NHelper._getstring(category, "S293", "See the "), IL8NHelper._getstring(category, "S153", "NIST CSF External Vulnerability Scan Detail by Issue Report"), IL8NHelper._getstring(category, "S398", " for complete results") },
                               new List<string>() { IL8NHelper._getstring(category, "S153", "NIST CSF External Vulnerability Scan Detail by Issue Report") },
                               new List<string>() { IL8NHelper._getstring(category, "S293", "See the "), IL8NHelper._getstring(category, "S153", "NIST CSF External Vulnerability Scan Detail by Issue Report"), IL8NHelper._getstring(category, "S398", " for complete results") },
                               new List<string>() { "" }, null));
            AddEmptyPara(doc);
            AddEmptyPara(doc);
            // Whether details are written depends only on the totals: at least one high or medium
            // issue across all hosts writes them, otherwise one centered sentence stands in their
            // place. Low and false-positive counts alone never trigger details.
            if (totalHigh == 0 && totalMed == 0)
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S39900", "No high or medium risks were identified."), HorizontalAlignmentType.Center, false, false, false);
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S399", "The following external vulnerability issues were detected."), HorizontalAlignmentType.Center, false, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                System.Drawing.Color dark = System.Drawing.Color.FromArgb(34, 34, 34);
                Independentsoft.Office.Word.Color white = new Independentsoft.Office.Word.Color("White");
                Independentsoft.Office.Word.Color darkWord = new Independentsoft.Office.Word.Color(dark);
                Independentsoft.Office.Word.Color borderColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(204, 204, 204));
                System.Drawing.Color high = System.Drawing.Color.FromArgb(220, 28, 36);
                System.Drawing.Color med = System.Drawing.Color.FromArgb(241, 120, 36);
                System.Drawing.Color low = System.Drawing.Color.FromArgb(115, 144, 122);
                System.Drawing.Color disabled = System.Drawing.Color.FromArgb(213, 213, 213);
                System.Drawing.Color done = System.Drawing.Color.FromArgb(252, 252, 252);
                // A fresh in-memory Survey serves only to group findings into per-host categories
                // and topics before rendering; nothing here loads or saves it.
                Survey.Model.Survey _survey = new Survey.Model.Survey();
                foreach (OpenVas7Scan scan in _scans)
                {
                    // Only hosts with at least one high or medium issue get a category. Its name
                    // carries the host IP, and every such category shares the id "cOpenvas", which
                    // is how they are found again below.
                    if (scan.totalIssuesHigh > 0 || scan.totalIssuesMedium > 0)
                    {
                        int suffix = 1;
                        Category category = new Category()
                        {
                            Enabled = true,
                            Name = "External Vulnerability Scan - " + scan.ip,
                            Id = "cOpenvas"
                        };
                        // NVTs are visited in the order of the scan's nvtList, and topics are
                        // added in that order, which becomes the order of the finding tables for
                        // the host.
                        foreach (OpenVas7Nvt element in scan.nvtList)
                        {
                            // An NVT qualifies when it has any high or medium issue, and then
                            // every result in its resultList becomes a topic, whatever that
                            // result's own severity. This is why the rendering below also handles
                            // Low, Log and False Positive risks.
                            if (element.issuesHigh > 0 || element.issuesMedium > 0)
                            {
                                foreach (OpenVas7Result result in element.resultList)
                                {
                                    // The heading text combines the NVT name and OID; it is stored
                                    // both as the topic name and as tag 3.
                                    string nvtName = "NVT: " + element.nvtName + " (OID: " + element.nvtOid + ")";
                                    Topic topic = new Topic()
                                    {
                                        Name = nvtName,
                                        Id = "SE_OPENVAS" + suffix.ToString(),
                                        Instructions = "Explain why upon further investigation you believe the vulnerability is not applicable or a false positive."
                                    };
                                    // Tags are positional and read back by index below: 0 IP, 1
                                    // hostname, 2 severity, 3 NVT heading, 4 summary, 5 port, 6
                                    // CVSS. Port and CVSS are turned into strings here, so their
                                    // text is whatever ToString gives. Changing this order
                                    // requires changing the reads below to match.
                                    topic.Tags = new List<string>() { scan.ip, scan.hostname, result.severity, nvtName, result.summary, string.Empty + element.port.ToString(), string.Empty + result.cvss.ToString() };
                                    category.Topics.Add(topic);
                                }
                            }
                        }
                        if (category.Topics.Count > 0) //Only add category if there's content to show
                        {
                            _survey.Categories.Add(category);
                        }
                        suffix++;
                    }
                }
                // Categories are read back from the survey through SurveyHelper by the shared id;
                // each one is a single host, and its topics are that host's findings in the order
                // they were added.
                foreach (Category _category in SurveyHelper.GetCategoryWithId(_survey, "cOpenvas"))
                {
                    // Both values reset per category. firstIteration makes the host heading appear
                    // once, before the host's first finding table. index counts rendered tables so
                    // that no spacer paragraph is written before the first table of each host.
                    bool firstIteration = true;
                    int index = 0;
                    foreach (Topic _topic in _category.Topics)
                    {
                        // A topic needs at least seven tags because indices 0 through 6 are read.
                        // A topic with fewer is skipped entirely: no heading, table or spacer, and
                        // index does not advance.
                        if (_topic.Tags.Count > 6)
                        {
                            string host = _topic.Tags[0];
                            string hostname = _topic.Tags[1];
                            string risk = _topic.Tags[2];
                            string nvtName = _topic.Tags[3];
                            string summary = _topic.Tags[4];
                            string port = _topic.Tags[5];
                            string cvss = _topic.Tags[6];
                            // The heading is tied to the first rendered topic rather than to the
                            // category, so a host whose topics are all skipped gets no heading.
                            if (firstIteration)
                            {
                                OfficeWordAPIUtil.AddParagraph(doc, host + " (" + hostname + ")", HorizontalAlignmentType.Center, true, false, false);
                                firstIteration = false;
                            }
                            // Both branches build the same three-column finding table: a risk logo
                            // cell, a text cell and a port cell at 15, 70 and 15 percent. The
                            // modernized branch builds it through ReportModernUtil, and the basic
                            // branch through OfficeWordAPIUtil with no bottom border on the
                            // top-row cells.
                            if (OfficeWordAPIUtil.ReportModernizationEnabled)
                            {
                                //BASIC TABLE
                                Table _table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                                //ROW
                                Row _row = new Row();
                                // The left cell holds the risk logo, the middle one holds the
                                // risk, CVSS and NVT heading, and the right one holds the port;
                                // the percentage widths sum to 100.
                                Cell cell0 = new Cell();
                                cell0.Width = new Width(TableWidthUnit.Pct, 15);
                                cell0.VerticalAlignment = VerticalAlignmentType.Center;
                                Cell cell1 = new Cell();
                                cell1.Width = new Width(TableWidthUnit.Pct, 70);
                                Cell cell2 = new Cell();
                                cell2.Width = new Width(TableWidthUnit.Pct, 15);
                                cell2.VerticalAlignment = VerticalAlignmentType.Center;
                                // The risk word is bold, followed by the CVSS in parentheses and a
                                // newline run, e.g. "High (CVSS: 7.5)", with the NVT heading below
                                // it in its own centered paragraph.
                                Run run0 = OfficeWordAPIUtil.CreateRun(risk, true);
                                Run run1 = OfficeWordAPIUtil.CreateRun(" (CVSS: " + cvss + ")");
                                Run run2 = OfficeWordAPIUtil.CreateRun("\n");
                                if (index != 0) //to leave a line-break before this table only applies on tables after first table
                                {
                                    Paragraph paragraph2 = new Paragraph();
                                    paragraph2.ParagraphMarkRunProperties.FontSize = 8;
                                    doc.Body.Add(paragraph2);
                                }
                                Paragraph paragraph = new Paragraph();
                                paragraph.Add(run0);
                                paragraph.Add(run1);
                                paragraph.Add(run2);
                                cell1.Add(paragraph);
                                // paragraph0 carries the NVT heading in the middle cell and
                                // paragraph1 the right-aligned port in the right cell; both start
                                // empty and get their text as added runs.
                                Paragraph paragraph0 = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, false, false, false);
                                Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Right, false, false, false);
                                Paragraph paragraph3 = new Paragraph();
                                Run run3 = OfficeWordAPIUtil.CreateRun(nvtName);
                                paragraph0.Add(run3);
                                cell1.Add(paragraph0);
                                Run run4 = OfficeWordAPIUtil.CreateRun(port);
                                paragraph1.Add(run4);
                                cell2.Add(paragraph1);
                                // The logo cell holds an empty run unless the risk is exactly
                                // High, Medium or Low, so Log and False Positive findings show no
                                // logo.
                                Run run5 = new Run();
                                if (risk == "High" || risk == "Medium" || risk == "Low")
                                {
                                    run5 = OfficeWordAPIUtil.GetRiskLogo(risk);
                                }
                                paragraph3.Add(run5);
                                paragraph3.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                                cell0.Add(paragraph3);
                                _row.Add(cell0);
                                _row.Add(cell1);
                                _row.Add(cell2);
                                // The first row, already filled with all three cells, is added as
                                // the table's header row; the summary row and the optional
                                // findings row are added after it.
                                ReportModernUtil.AddHeaderRowToTableReportModernization(_table, _row, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);
                                // The summary row is one full-width cell spanning all three
                                // columns through GridSpan 3.
                                Cell cell3 = OfficeWordAPIUtil.CreateCell(summary, HorizontalAlignmentType.Center, false, false, false, 100, string.Empty);
                                cell3.GridSpan = 3;
                                Row _row_two = new Row();
                                _row_two.Add(cell3);
                                ReportModernUtil.AddRowToTableReportModernization(_table, _row_two, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                                // A row labelled "Findings: " followed by the topic's note is
                                // added only when that note is non-empty.
                                if (!string.IsNullOrEmpty(_topic.Note))
                                {
                                    Paragraph paragraph4 = new Paragraph();
                                    Run run6 = OfficeWordAPIUtil.CreateRun("Findings: ", false, true, false);
                                    Run run7 = OfficeWordAPIUtil.CreateRun(_topic.Note);
                                    paragraph4.Add(run6);
                                    paragraph4.Add(run7);
                                    Cell cell4 = OfficeWordAPIUtil.CreateCell(paragraph4, 100);
                                    cell4.GridSpan = 3;
                                    Row _row_three = new Row();
                                    _row_three.Add(cell4);
                                    ReportModernUtil.AddRowToTableReportModernization(_table, _row_three, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                                }
                                // Cell coloring keys off the exact, case-sensitive risk text.
                                // High, Medium and Low pass the risk name to ColorCell for the
                                // port cell only. False Positive passes an empty color name for
                                // both the logo and port cells, and Log passes "disabled" for
                                // both. Any other severity string leaves the cells as built.
                                if (risk == "High" || risk == "Medium" || risk == "Low")
                                {
                                    OfficeWordAPIUtil.ColorCell(cell2, risk, "white");
                                }
                                else if (risk == "False Positive")
                                {
                                    OfficeWordAPIUtil.ColorCell(cell0, string.Empty, "white");
                                    OfficeWordAPIUtil.ColorCell(cell2, string.Empty, "white");
                                }
                                else if (risk == "Log")
                                {
                                    OfficeWordAPIUtil.ColorCell(cell0, "disabled", "white");
                                    OfficeWordAPIUtil.ColorCell(cell2, "disabled", "white");
                                }
                                // The font size is applied after every row is in place, and the
                                // table then goes straight into the body after the heading or
                                // spacer written above.
                                OfficeWordAPIUtil.SetTableFontSize(_table, 18);
                                doc.Body.Add(_table);
                            }
                            else
                            {
                                // The basic layout fills the same cells as the modernized one, but
                                // each top-row cell has its bottom border set to NIL.
                                Table _table = OfficeWordAPIUtil.BasicTable();
                                //ROW
                                Row _row = new Row();
                                Cell cell0 = new Cell();
                                cell0.Width = new Width(TableWidthUnit.Pct, 15);
                                cell0.VerticalAlignment = VerticalAlignmentType.Center;
                                cell0.BottomBorder = new BottomBorder(StandardBorderStyle.NIL);
                                Cell cell1 = new Cell();
                                cell1.Width = new Width(TableWidthUnit.Pct, 70);
                                cell1.BottomBorder = new BottomBorder(StandardBorderStyle.NIL);
                                Cell cell2 = new Cell();
                                cell2.Width = new Width(TableWidthUnit.Pct, 15);
                                cell2.VerticalAlignment = VerticalAlignmentType.Center;
                                cell2.BottomBorder = new BottomBorder(StandardBorderStyle.NIL);
                                Run run0 = OfficeWordAPIUtil.CreateRun(risk, true);
                                Run run1 = OfficeWordAPIUtil.CreateRun(" (CVSS: " + cvss + ")");
                                Run run2 = OfficeWordAPIUtil.CreateRun("\n");
                                if (index != 0) //to leave a line-break before this table only applies on tables after first table
                                {
                                    Paragraph paragraph2 = new Paragraph();
                                    paragraph2.ParagraphMarkRunProperties.FontSize = 8;
                                    doc.Body.Add(paragraph2);
                                }
                                Paragraph paragraph = new Paragraph();
                                paragraph.Add(run0);
                                paragraph.Add(run1);
                                paragraph.Add(run2);
                                cell1.Add(paragraph);
                                Paragraph paragraph0 = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, false, false, false);
                                Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Right, false, false, false);
                                Paragraph paragraph3 = new Paragraph();
                                Run run3 = OfficeWordAPIUtil.CreateRun(nvtName);
                                paragraph0.Add(run3);
                                cell1.Add(paragraph0);
                                Run run4 = OfficeWordAPIUtil.CreateRun(port);
                                paragraph1.Add(run4);
                                cell2.Add(paragraph1);
                                Run run5 = new Run();
                                if (risk == "High" || risk == "Medium" || risk == "Low")
                                {
                                    run5 = OfficeWordAPIUtil.GetRiskLogo(risk);
                                }
                                paragraph3.Add(run5);
                                paragraph3.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                                cell0.Add(paragraph3);
                                // In this branch the top row is added to the table while still
                                // empty, before the summary and findings rows; its three cells are
                                // added to it further down.
                                OfficeWordAPIUtil.AddRowToTable(_table, _row);
                                Cell cell3 = OfficeWordAPIUtil.CreateCell(summary, HorizontalAlignmentType.Center, false, false, false, 100, string.Empty);
                                cell3.GridSpan = 3;
                                Row _row_two = new Row();
                                _row_two.Add(cell3);
                                OfficeWordAPIUtil.AddRowToTable(_table, _row_two);
                                if (!string.IsNullOrEmpty(_topic.Note))
                                {
                                    Paragraph paragraph4 = new Paragraph();
                                    Run run6 = OfficeWordAPIUtil.CreateRun("Findings: ", false, true, false);
                                    Run run7 = OfficeWordAPIUtil.CreateRun(_topic.Note);
                                    paragraph4.Add(run6);
                                    paragraph4.Add(run7);
                                    Cell cell4 = OfficeWordAPIUtil.CreateCell(paragraph4, 100);
                                    cell4.GridSpan = 3;
                                    Row _row_three = new Row();
                                    _row_three.Add(cell4);
                                    OfficeWordAPIUtil.AddRowToTable(_table, _row_three);
                                }
                                // Cells are added here to the top row that was placed in the table
                                // earlier, after the lower rows were appended.
                                _row.Add(cell0);
                                _row.Add(cell1);
                                _row.Add(cell2);
                                if (risk == "High" || risk == "Medium" || risk == "Low")
                                {
                                    OfficeWordAPIUtil.ColorCell(cell2, risk, "white");
                                }
                                else if (risk == "False Positive")
                                {
                                    OfficeWordAPIUtil.ColorCell(cell0, string.Empty, "white");
                                    OfficeWordAPIUtil.ColorCell(cell2, string.Empty, "white");
                                }
                                else if (risk == "Log")
                                {
                                    OfficeWordAPIUtil.ColorCell(cell0, "disabled", "white");
                                    OfficeWordAPIUtil.ColorCell(cell2, "disabled", "white");
                                }
                                OfficeWordAPIUtil.SetTableFontSize(_table, 18);
                                doc.Body.Add(_table);
                            }
                            // Two empty paragraphs follow every finding table in both layouts;
                            // index advances only for topics that were actually rendered.
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                            index++;
                        }
                    }
                }
            }
        }
    }
}
