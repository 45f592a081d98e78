/*
 * Turns a list of OpenVAS 7 scan results, one OpenVas7Scan per host, into report content: Word
 * tables for HIPAA evidence and full-detail reports, Excel summary and detail worksheets, a
 * PowerPoint host table, and survey categories for security exceptions. Every output method walks
 * the shared _scans list in order and builds each row from the per-scan totals (high, medium, low
 * and false-positive issues, open ports), the port lists and the NVT results. Risk is graded the
 * same way throughout: any high issue makes a host high risk, otherwise any medium issue makes it
 * medium, otherwise low. The list is set once by a constructor, and the methods only read it and
 * write into the document, workbook, slide or survey passed in, so they can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Reports;
using System.Drawing;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports;
using System.Linq;
using Independentsoft.Office.Presentation.Drawing;
using Independentsoft.Office.Drawing.Tables;
using Independentsoft.Office.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using GraphicFrame = Independentsoft.Office.Presentation.Drawing.GraphicFrame;
using Table = Independentsoft.Office.Word.Tables.Table;
using Row = Independentsoft.Office.Word.Tables.Row;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Run = Independentsoft.Office.Word.Run;
using Text = Independentsoft.Office.Word.Text;
using Color = System.Drawing.Color;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;

namespace NetworkAssessment.Openvas
{
    /// <summary>
    /// OpenVasBuilder for OpenVAS 7 results; none of the overrides add to or remove from _scans, so
    /// one builder can feed several reports from the same data.
    /// </summary>
    public class OpenVas7Builder : OpenVasBuilder
    {
        /// <summary>
        /// Scans to report on, in the order every table lists them. The empty constructor makes it
        /// an empty list, and the other stores the caller's list itself. HasScans, GetScanCount and
        /// the scan-date methods accept null here, but the totals, table and worksheet loops
        /// iterate it directly and expect a list.
        /// </summary>
        protected List<OpenVas7Scan> _scans;

        /// <summary>
        /// Category name passed first to IL8NHelper._getstring for the Word full-detail strings;
        /// each lookup also carries a key such as S271 and an English default text.
        /// </summary>
        private static string FullDetailReportCategory = "Full Detail Report";
        /// <summary>
        /// Category for the Excel full-detail workbook strings, used the same way with its own
        /// keys.
        /// </summary>
        private static string FullDetailExcelReportCategory = "FullDetailExcelReport";
        /// <summary>
        /// Category for the PowerPoint security assessment strings.
        /// </summary>
        private static string SecurityAssessmentPowerPointCategory = "SecurityAssessmentPowerPoint";

        /// <summary>
        /// Starts with an empty list, so HasScans is false and every loop below runs zero times.
        /// </summary>
        public OpenVas7Builder()
        {
            _scans = new List<OpenVas7Scan>();
        }

        /// <summary>
        /// Stores the given list by reference rather than copying it, so scans added to that list
        /// later also appear in the reports.
        /// </summary>
        public OpenVas7Builder(List<OpenVas7Scan> scans)
        {
            _scans = scans;
        }


        /// <summary>
        /// Returns the stored list itself, so a caller that adds or removes scans changes what this
        /// builder reports.
        /// </summary>
        public List<OpenVas7Scan> GetScans()
        {
            return _scans;
        }

        /// <summary>
        /// True only when the list exists and holds at least one scan; both Excel methods return
        /// early on false and add no worksheet.
        /// </summary>
        public override bool HasScans()
        {
            bool has = false;
            if ((_scans != null) && (_scans.Count > 0))
            {
                has = true;
            }
            return has;
        }


        /// <summary>
        /// A null list counts as zero scans rather than throwing.
        /// </summary>
        public override int GetScanCount()
        {
            int count = 0;
            if (_scans != null)
            {
                count = _scans.Count;
            }
            return count;
        }

        /// <summary>
        /// Sums totalIssuesHigh over all scans; for example scans with 2, 0 and 3 high issues give
        /// 5. Unlike HasScans it does not check _scans for null.
        /// </summary>
        public override int GetTotalHighCount()
        {
            int count = 0;
            foreach (OpenVas7Scan scan in _scans)
            {
                count += scan.totalIssuesHigh;
            }
            return count;
        }

        /// <summary>
        /// Same summation for medium issues, with the same expectation of a non-null list.
        /// </summary>
        public override int GetTotalMediumCount()
        {
            int count = 0;
            foreach (OpenVas7Scan scan in _scans)
            {
                count += scan.totalIssuesMedium;
            }
            return count;
        }

        /// <summary>
        /// Builds the HIPAA evidence table: a header, one row per scan with host, risk analysis,
        /// open ports, high, medium, low and false-positive counts and highest CVSS, then a totals
        /// row, then a closing sentence chosen by whether any high or medium issue exists. ccwIssue
        /// may be null.
        /// </summary>
        public override void AddHipaaEvidenceVulnerabilityTable(WordDocument doc, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            int[] widths = { 46, 12, 10, 6, 6, 6, 6, 8 };
            // Widths are passed to each cell as plain numbers; the eight used here, 46, 12, 10 and
            // four 6s and an 8, add up to 100, and the data and totals cells repeat them.
            Table table = OfficeWordAPIUtil.BasicTable();

            // setup table header
            Cell c_host = OfficeWordAPIUtil.CreateCell("Host", HorizontalAlignmentType.Left, true, false, false, 46);
            // Header cells are bold and left aligned; the False column holds
            // totalIssuesFalsePositive and the CVSS column each scan's cvssHighest.
            Cell c_analysis = OfficeWordAPIUtil.CreateCell("Analysis", HorizontalAlignmentType.Left, true, false, false, 12);
            Cell c_ports = OfficeWordAPIUtil.CreateCell("Open Ports", HorizontalAlignmentType.Left, true, false, false, 10);
            Cell c_high = OfficeWordAPIUtil.CreateCell("High", HorizontalAlignmentType.Left, true, false, false, 6);
            Cell c_med = OfficeWordAPIUtil.CreateCell("Med", HorizontalAlignmentType.Left, true, false, false, 6);
            Cell c_low = OfficeWordAPIUtil.CreateCell("Low", HorizontalAlignmentType.Left, true, false, false, 6);
            Cell c_false = OfficeWordAPIUtil.CreateCell("False", HorizontalAlignmentType.Left, true, false, false, 6);
            Cell c_cvss = OfficeWordAPIUtil.CreateCell("CVSS", HorizontalAlignmentType.Left, true, false, false, 8);

            // create header row object
            Row header = new Independentsoft.Office.Word.Tables.Row();
            header.Add(c_host);
            header.Add(c_analysis);
            header.Add(c_ports);
            header.Add(c_high);
            header.Add(c_med);
            header.Add(c_low);
            header.Add(c_false);
            header.Add(c_cvss);
            // The header row goes in with index 0, while every data row and the totals row are
            // added later with index 1.
            OfficeWordAPIUtil.AddHeaderRowToTable(table, header, 0);


            // Try to get the highest CVSS score to add to the report
            List<double> cvssHighest = new List<double>();

            // sum up high, medium, and low counts
            int high = 0;
            // These running totals feed the totals row; they grow in the same loop that writes
            // each scan's row, so no second pass over the scans is needed.
            int medium = 0;
            int low = 0;
            int fp = 0;
            int ports = 0;

            // add data rows
            foreach (OpenVas7Scan scan in _scans)
            {
                // attempt to collect CVSS
                cvssHighest.Add(scan.cvssHighest);

                // Each scan's counts are added before its row is built, so after the loop these
                // hold sums over every scan, while cvssHighest holds one value per scan for the
                // maximum taken later.
                high += scan.totalIssuesHigh;
                medium += scan.totalIssuesMedium;
                low += scan.totalIssuesLow;
                fp += scan.totalIssuesFalsePositive;
                ports += scan.totalPorts;

                string host = scan.ip;
                if (scan.hostname != String.Empty) host += " (" + scan.hostname + ")";


                Paragraph p_host = OfficeWordAPIUtil.CreateParagraph(host, HorizontalAlignmentType.Left, true, false, false);

                Paragraph p_high;
                // A nonzero high count is shown bold and red and zero is plain; the medium cell
                // below turns red but not bold, so within a row high counts stand out more than
                // medium ones.
                if (scan.totalIssuesHigh > 0)
                    p_high = OfficeWordAPIUtil.CreateParagraph("" + scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Right, true, false, false, "Red");
                else
                    p_high = OfficeWordAPIUtil.CreateParagraph("" + scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Right, false, false, false);

                Paragraph p_med;
                if (scan.totalIssuesMedium > 0)
                    p_med = OfficeWordAPIUtil.CreateParagraph("" + scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Right, false, false, false, "Red");
                else
                    p_med = OfficeWordAPIUtil.CreateParagraph("" + scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Right, false, false, false);

                Paragraph p_low = OfficeWordAPIUtil.CreateParagraph("" + scan.totalIssuesLow.ToString(), HorizontalAlignmentType.Right, false, false, false);
                Paragraph p_fp = OfficeWordAPIUtil.CreateParagraph("" + scan.totalIssuesFalsePositive.ToString(), HorizontalAlignmentType.Right, false, false, false);

                // The analysis cell takes the worst level present: high beats medium, medium beats
                // low, and a scan with all three counts at zero reads No issues. For example 0
                // high, 2 medium and 5 low gives Medium risk in red, not bold.
                Paragraph p_analysis;
                if (scan.totalIssuesHigh > 0) p_analysis = OfficeWordAPIUtil.CreateParagraph("High risk", HorizontalAlignmentType.Left, true, false, false, "Red");
                else if (scan.totalIssuesMedium > 0) p_analysis = OfficeWordAPIUtil.CreateParagraph("Medium risk", HorizontalAlignmentType.Left, false, false, false, "Red");
                else if (scan.totalIssuesLow > 0) p_analysis = OfficeWordAPIUtil.CreateParagraph("Low risk", HorizontalAlignmentType.Left, false, false, false);
                else p_analysis = OfficeWordAPIUtil.CreateParagraph("No issues", HorizontalAlignmentType.Left, false, false, false);
                Paragraph p_ports = OfficeWordAPIUtil.CreateParagraph("" + scan.totalPorts.ToString(), HorizontalAlignmentType.Right, false, false, false);
                // The format string gives one decimal place, so 10 shows as 10.0 and 7 as 7.0; the
                // decimal mark follows the current culture.
                Paragraph p_cvss = OfficeWordAPIUtil.CreateParagraph(scan.cvssHighest.ToString("0.0"), HorizontalAlignmentType.Right, false, false, false);

                // ADD ROW 1
                Cell c_h_host = OfficeWordAPIUtil.CreateCell(p_host, 46);
                // Data cells repeat the header widths so each column lines up under its heading.
                Cell c_h_analysis = OfficeWordAPIUtil.CreateCell(p_analysis, 12);
                Cell c_h_ports = OfficeWordAPIUtil.CreateCell(p_ports, 10);
                Cell c_h_high = OfficeWordAPIUtil.CreateCell(p_high, 6);
                Cell c_h_med = OfficeWordAPIUtil.CreateCell(p_med, 6);
                Cell c_h_low = OfficeWordAPIUtil.CreateCell(p_low, 6);
                Cell c_h_fp = OfficeWordAPIUtil.CreateCell(p_fp, 6);
                Cell c_h_cvss = OfficeWordAPIUtil.CreateCell(p_cvss, 8);

                // create data row object
                Row row = new Independentsoft.Office.Word.Tables.Row();
                row.Add(c_h_host);
                row.Add(c_h_analysis);
                row.Add(c_h_ports);
                row.Add(c_h_high);
                row.Add(c_h_med);
                row.Add(c_h_low);
                row.Add(c_h_fp);
                row.Add(c_h_cvss);
                // Each scan's row is appended after the previous one, keeping the order of _scans.
                OfficeWordAPIUtil.AddRowToTable(table, row,1);
            }

            // add totals row
            OfficeWordAPIUtil.SetTableFontSize(table, 18);
            // The totals row grades the whole set: any high issue gives High risk, else any medium
            // gives Medium risk, else Low risk. Unlike per-scan rows there is no No issues case,
            // so a set with no findings at all still reads Low risk.
            Paragraph p_total;
            if (high > 0)
                p_total = OfficeWordAPIUtil.CreateParagraph("High risk", HorizontalAlignmentType.Left, true, false, false, "Red");
            else if (medium > 0)
                p_total = OfficeWordAPIUtil.CreateParagraph("Medium risk", HorizontalAlignmentType.Left, false, false, false, "Red");
            else
                p_total = OfficeWordAPIUtil.CreateParagraph("Low risk", HorizontalAlignmentType.Left, false, false, false);


            // The host column of the totals row shows the number of scans, for example Total: 3
            // for three scans.
            string totalTxt = "Total: " + _scans.Count.ToString();
            Paragraph p_ttotal = OfficeWordAPIUtil.CreateParagraph(totalTxt, HorizontalAlignmentType.Left, false, false, false);

            Paragraph p_thigh;
            if (high > 0)
                p_thigh = OfficeWordAPIUtil.CreateParagraph("" + high.ToString(), HorizontalAlignmentType.Right, true, false, false, "Red");
            else
                p_thigh = OfficeWordAPIUtil.CreateParagraph("" + high.ToString(), HorizontalAlignmentType.Right, false, false, false);

            Paragraph p_tmed;
            // In the totals row a nonzero medium count is bold as well as red, unlike the per-scan
            // medium cells, which are red only.
            if (medium > 0)
                p_tmed = OfficeWordAPIUtil.CreateParagraph("" + medium.ToString(), HorizontalAlignmentType.Right, true, false, false, "Red");
            else
                p_tmed = OfficeWordAPIUtil.CreateParagraph("" + medium.ToString(), HorizontalAlignmentType.Right, false, false, false);

            Paragraph p_tlow = OfficeWordAPIUtil.CreateParagraph("" + low.ToString(), HorizontalAlignmentType.Right, false, false, false);
            Paragraph p_tfp = OfficeWordAPIUtil.CreateParagraph("" + fp.ToString(), HorizontalAlignmentType.Right, false, false, false);
            Paragraph p_tports = OfficeWordAPIUtil.CreateParagraph("" + ports.ToString(), HorizontalAlignmentType.Right, false, false, false);

            // Max on an empty list would throw, so with no scans the highest CVSS stays 0.0;
            // otherwise it is the largest per-scan value, for example 5.0, 9.8 and 0.0 give 9.8.
            string str_cvss = "0.0";
            if (cvssHighest.Count > 0)
            {
                str_cvss = cvssHighest.Max().ToString("0.0");
            }
            Paragraph p_tcvss = OfficeWordAPIUtil.CreateParagraph(str_cvss, HorizontalAlignmentType.Right, false, false, false);

            // Totals cells reuse the header widths; the risk paragraph built above goes into the
            // analysis column and the scan count into the host column.
            Cell c_t_host = OfficeWordAPIUtil.CreateCell(p_ttotal, 46);
            Cell c_t_analysis = OfficeWordAPIUtil.CreateCell(p_total, 12);
            Cell c_t_ports = OfficeWordAPIUtil.CreateCell(p_tports, 10);
            Cell c_t_high = OfficeWordAPIUtil.CreateCell(p_thigh, 6);
            Cell c_t_med = OfficeWordAPIUtil.CreateCell(p_tmed, 6);
            Cell c_t_low = OfficeWordAPIUtil.CreateCell(p_tlow, 6);
            Cell c_t_fp = OfficeWordAPIUtil.CreateCell(p_tfp, 6);
            Cell c_t_cvss = OfficeWordAPIUtil.CreateCell(p_tcvss, 8);

            // create total row object
            Row trow = new Independentsoft.Office.Word.Tables.Row();
            trow.Add(c_t_host);
            trow.Add(c_t_analysis);
            trow.Add(c_t_ports);
            trow.Add(c_t_high);
            trow.Add(c_t_med);
            trow.Add(c_t_low);
            trow.Add(c_t_fp);
            trow.Add(c_t_cvss);
            OfficeWordAPIUtil.AddRowToTable(table, trow, 1);

            // Font size is set again after the totals row is added, since the earlier call ran
            // before that row existed.
            OfficeWordAPIUtil.SetTableFontSize(table, 18);

            // add to word document
            doc.Body.Add(table);
            // A blank paragraph separates the table from the explanatory sentence that follows.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The closing sentence depends only on the summed high and medium counts; low and
            // false-positive counts never change which text appears.
            if ((high == 0) && (medium == 0))
            {
                OfficeWordAPIUtil.AddParagraph(doc, "No high or medium risks were identified. Further details of low risk issues can be found in the Vulnerability Scan Detail report.", HorizontalAlignmentType.Left, false, false, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, "The following high and medium issues were detected. In some cases, further investigation was performed and the risk was deemed a non-issue or false positive.", HorizontalAlignmentType.Left, false, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                Color bgColor = System.Drawing.Color.FromArgb(34, 34, 34);
                Independentsoft.Office.Word.Color colorBlack = new Independentsoft.Office.Word.Color("White");
                Independentsoft.Office.Word.Color colorPurple = new Independentsoft.Office.Word.Color(bgColor);
                Independentsoft.Office.Word.Color colorOrange = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(204, 204, 204));
                Color red = System.Drawing.Color.FromArgb(220, 28, 36);
                Color orange = System.Drawing.Color.FromArgb(241, 120, 36);
                Color green = System.Drawing.Color.FromArgb(115, 144, 122);
                Color gray = System.Drawing.Color.FromArgb(213, 213, 213);
                Color lightgray = System.Drawing.Color.FromArgb(252, 252, 252);

                bool hasIssueCutLimited1 = false, hasIssueCutLimited2 = false;
                if (ccwIssue != null)
                {
                    hasIssueCutLimited1 = ccwIssue.Exists(x => x.issueCodeId == "ExternalVulCritical");
                    hasIssueCutLimited2 = ccwIssue.Exists(x => x.issueCodeId == "ExternalVulMedium");
                }
            }
        }

        /// <summary>
        /// Writes the full-detail Word table: a header and one row per scan with IP and hostname,
        /// overall risk, high, medium and low counts and a port list, capped at maxRows rows. When
        /// isHipaa is true the risk word is still computed, but rows keep the tabletext color,
        /// nothing is bold and no port is shown in red.
        /// </summary>
        public override void AddFullDetailTable(WordDocument assessmentDoc, AssessmentData data, bool isHipaa)
        {
            Table tableOpen = OfficeWordAPIUtil.BasicTable();

            int[] widthOpen = {36, 7 , 8, 10, 7, 31};
            Row headerOpen = new Row();
            // Header texts come from localized FullDetailReportCategory strings with the English
            // text as default; IP and port columns are left aligned, the count columns centered.
            Cell ip = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(FullDetailReportCategory, "S271", "External IP Address"), HorizontalAlignmentType.Left, true, false, false, 36);
            Cell severity = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(FullDetailReportCategory, "S272", "Risk"), HorizontalAlignmentType.Center, true, false, false, 7);
            Cell high = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(FullDetailReportCategory, "S442", "High Risk"), HorizontalAlignmentType.Center, true, false, false, 8);
            Cell medium = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(FullDetailReportCategory, "S443", "Medium Risk"), HorizontalAlignmentType.Center, true, false, false, 10);
            Cell low = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(FullDetailReportCategory, "S444", "Low Risk"), HorizontalAlignmentType.Center, true, false, false, 7);
            Cell ports = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(FullDetailReportCategory, "S275", "Port and Protocol"), HorizontalAlignmentType.Left, true, false, false, 31);
            headerOpen.Add(ip);
            headerOpen.Add(severity);
            headerOpen.Add(high);
            headerOpen.Add(medium);
            headerOpen.Add(low);
            headerOpen.Add(ports);
            OfficeWordAPIUtil.AddHeaderRowToTable(tableOpen, headerOpen, 0);

            // GetMaxRows decides how many scans are written, given whether only a summary is
            // wanted and how many scans exist; curRow counts written rows against it.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, _scans.Count);
            int curRow = 0;

            foreach (OpenVas7Scan scan in _scans)
            {
                try
                {
                    // calculate severity
                    string riskLevel = IL8NHelper._getstring(FullDetailReportCategory, "S445", "Low");
                    // Risk defaults to Low and is raised to High when any high issue exists, else
                    // to Medium when any medium issue exists. Outside HIPAA mode high rows become
                    // red and bold and medium rows red only; in HIPAA mode only the word changes.
                    int ipHigh = scan.totalIssuesHigh;
                    int ipMed = scan.totalIssuesMedium;
                    int ipLow = scan.totalIssuesLow;

                    string color = "tabletext";
                    bool bold = false;
                    if (ipHigh > 0)
                    {
                        riskLevel = IL8NHelper._getstring(FullDetailReportCategory, "S446", "High");
                        if (!isHipaa)
                        {
                            color = "Red";
                            bold = true;
                        }

                    }
                    else if (ipMed > 0)
                    {
                        riskLevel = IL8NHelper._getstring(FullDetailReportCategory, "S447", "Medium");
                        if (!isHipaa)
                        {
                            color = "Red";
                        }
                    }

                    // p_list collects the port runs for the last column; isFirst decides whether a
                    // comma run must precede the next port, so the list has no leading separator.
                    Paragraph p_list = OfficeWordAPIUtil.CreateParagraph(String.Empty, HorizontalAlignmentType.Left, false, false, false);
                    // let's build a port list
                    bool isFirst = true;

                    // add remaining tcp ports
                    List<int> tcpPorts = new List<int>();
                    // Copies tcpPortList without duplicates, keeping first-seen order; for example
                    // 80, 443, 80 becomes 80, 443. The UDP list below is built the same way.
                    foreach (int portTcp in scan.tcpPortList)
                    {
                        if (!tcpPorts.Contains(portTcp))
                        {
                            tcpPorts.Add(portTcp);
                        }
                    }

                    // add remaining udp ports
                    List<int> udpPorts = new List<int>();
                    foreach (int portUdp in scan.udpPortList)
                    {
                        if (!udpPorts.Contains(portUdp))
                        {
                            udpPorts.Add(portUdp);
                        }
                    }


                    // Holds every description already placed in p_list; the TCP and UDP passes
                    // below check it so a port is not listed twice.
                    List<string> highMediumPorts = new List<string>();

                    // Ports from GetPortList come first, in its order. Outside HIPAA mode a port
                    // with any high or medium finding is emitted in red, one with only low
                    // findings in the default color, and one with no findings is skipped here and
                    // can only appear later from the raw TCP or UDP lists. In HIPAA mode every
                    // port is emitted in the default color.
                    foreach (OpenVas7Port port in scan.GetPortList())
                    {
                        if ((port.HighCount > 0) && (!isHipaa))
                        {
                            Run r_a7 = OfficeWordAPIUtil.CreateRunColor(port.Description, true, false, false, "red");
                            highMediumPorts.Add(port.Description);

                            if (!isFirst)
                            {
                                // PreserveSpace keeps the trailing space of the separator, which
                                // Word would otherwise drop, so the column reads 443/tcp, 80/tcp
                                // rather than 443/tcp,80/tcp.
                                Text t_com = new Text() { PreserveSpace = true, Value = ", " };
                                Run r_comma = new Run();
                                r_comma.Add(t_com);
                                p_list.Add(r_comma);
                            }

                            p_list.Add(r_a7);
                            isFirst = false;
                        }
                        else if ((port.MediumCount > 0) && (!isHipaa))
                        {
                            Run r_a7 = OfficeWordAPIUtil.CreateRunColor(port.Description, true, false, false, "red");
                            highMediumPorts.Add(port.Description);

                            if (!isFirst)
                            {
                                Text t_com = new Text() { Value = ", ", PreserveSpace = true };
                                Run r_comma = new Run();
                                r_comma.Add(t_com);
                                p_list.Add(r_comma);
                            }
                            p_list.Add(r_a7);
                            isFirst = false;
                        }
                        else if ((port.LowCount > 0) || isHipaa)
                        {
                            Run r_a7 = OfficeWordAPIUtil.CreateRun(port.Description, true, false, false);
                            highMediumPorts.Add(port.Description);

                            if (!isFirst)
                            {
                                Text t_com = new Text() { Value = ", ", PreserveSpace = true };
                                Run r_comma = new Run();
                                r_comma.Add(t_com);
                                p_list.Add(r_comma);
                            }

                            p_list.Add(r_a7);
                            isFirst = false;
                        }
                    }

                    // add remaining tcp ports
                    List<string> morePorts = new List<string>();
                    // Any TCP port not already covered by a description is queued as a bare
                    // number/tcp entry to follow the described ports.
                    foreach (int portTcp in tcpPorts)
                    {
                        // Port descriptions from GetPortList start with "number/protocol", for
                        // example "443/tcp (https)", so a port already listed is matched by prefix.
                        if (!highMediumPorts.Exists(d => d.StartsWith(portTcp + "/tcp")))
                        {
                            morePorts.Add(portTcp + "/tcp");
                        }
                    }

                    // add remaining udp ports
                    foreach (int portUdp in udpPorts)
                    {
                        // UDP ports follow the same rule with a /udp suffix, so the final order is
                        // described ports, then remaining TCP, then remaining UDP.
                        if (!highMediumPorts.Exists(d => d.StartsWith(portUdp + "/udp")))
                        {
                            morePorts.Add(portUdp + "/udp");
                        }
                    }


                    // Example: tcpPortList 22 and 443 with GetPortList giving only 443/tcp (https)
                    // with a high finding yields the red 443/tcp (https), a comma, then a plain
                    // 22/tcp. Remaining entries get the same comma handling as the described
                    // ports.
                    foreach (string port in morePorts)
                    {
                        Run r_otherport = OfficeWordAPIUtil.CreateRun(port, true, false, false);
                        highMediumPorts.Add(port);

                        if (!isFirst)
                        {
                            Text t_com = new Text() { Value = ", ", PreserveSpace = true };
                            Run r_comma = new Run();
                            r_comma.Add(t_com);
                            p_list.Add(r_comma);
                        }

                        p_list.Add(r_otherport);
                        isFirst = false;
                    }



                    // add all ports to the doc


                    string strIp = scan.ip;

                    // The hostname is appended in parentheses only when it is neither null nor
                    // empty.
                    if (!String.IsNullOrEmpty(scan.hostname))
                        strIp = strIp + " (" + scan.hostname + ")";
                    Row r_open = new Row();
                    Cell r_open_c_ip = new Cell();
                    Cell r_open_c_risk = new Cell();
                    Cell r_open_c_hrisk = new Cell();
                    Cell r_open_c_mrisk = new Cell();
                    Cell r_open_c_lrisk = new Cell();
                    Cell r_open_c_ports = new Cell();
                    r_open.Add(r_open_c_ip);
                    r_open.Add(r_open_c_risk);
                    r_open.Add(r_open_c_hrisk);
                    r_open.Add(r_open_c_mrisk);
                    r_open.Add(r_open_c_lrisk);
                    r_open.Add(r_open_c_ports);
                    // The row is placed in the table first and its cells are filled afterwards
                    // through the same Cell objects created just above.
                    OfficeWordAPIUtil.AddRowToTable(tableOpen, r_open, 1);

                    r_open_c_ip.Add(OfficeWordAPIUtil.CreateParagraph(strIp, HorizontalAlignmentType.Left, false, false, false, color));
                    // The risk and high-count cells take the bold flag; IP, medium and low cells
                    // are never bold but share the row color.
                    r_open_c_risk.Add(OfficeWordAPIUtil.CreateParagraph(riskLevel, HorizontalAlignmentType.Center, bold, false, false, color));
                    r_open_c_hrisk.Add(OfficeWordAPIUtil.CreateParagraph(ipHigh.ToString(), HorizontalAlignmentType.Center, bold, false, false, color));
                    r_open_c_mrisk.Add(OfficeWordAPIUtil.CreateParagraph(ipMed.ToString(), HorizontalAlignmentType.Center, false, false, false, color));
                    r_open_c_lrisk.Add(OfficeWordAPIUtil.CreateParagraph(ipLow.ToString(), HorizontalAlignmentType.Center, false, false, false, color));
                    // Spelling and grammar checks are turned off for the port list, and
                    // ColorCellText then applies the row color to the whole ports cell.
                    OfficeWordAPIUtil.OmitSpellcheckGrammarCheck(p_list);
                    r_open_c_ports.Add(p_list);
                    OfficeWordAPIUtil.ColorCellText(r_open_c_ports, color);

                    // curRow counts completed rows; with maxRows 5 the loop breaks right after the
                    // fifth row, so at most maxRows scans appear. An exception anywhere in the
                    // block skips this check, so curRow does not advance for that scan and the
                    // loop moves on to the next one.
                    if (++curRow > maxRows - 1)
                    {
                        break;
                    }
                }
                catch
                {

                }
                
            }

            // Text size is applied once all rows are in, so it covers the header and every data
            // row.
            OfficeWordAPIUtil.TableTextSize(tableOpen);
            assessmentDoc.Body.Add(tableOpen);
            // In summary mode a note states how many scans were left out, _scans.Count minus
            // maxRows; for 12 scans and maxRows 10 it starts with 2 additional Result, then the
            // HasS suffix and with Full Report.
            if (data.onlySummary)
            {
                int hidden = _scans.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, hidden.ToString() + " " + IL8NHelper._getstring(FullDetailReportCategory, "S276", "additional Result") + ComplianceHelper.HasS(hidden) + " " + IL8NHelper._getstring(FullDetailReportCategory, "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);
            }
        }


        /// <summary>
        /// Produces the same table as AddFullDetailTable, with the same risk grading, port list
        /// order, row cap and summary note. Only the table creation, header and row helpers differ,
        /// going through ReportModernUtil with the modern table type, and the header widths are
        /// read from widthOpen.
        /// </summary>
        public override void AddFullDetailTableReportModernization(WordDocument assessmentDoc, AssessmentData data, bool isHipaa)
        {
            Table tableOpen = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // Six widths in header order, read by index for the header cells below; the ports
            // column is narrower and the three count columns wider than in the classic table.
            int[] widthOpen = {36, 7 , 9, 11, 9, 27};
            Row headerOpen = new Row();
            Cell ip = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(FullDetailReportCategory, "S271", "External IP Address"), HorizontalAlignmentType.Left, true, false, false, widthOpen[0]);
            Cell severity = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(FullDetailReportCategory, "S272", "Risk"), HorizontalAlignmentType.Center, true, false, false, widthOpen[1]);
            Cell high = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(FullDetailReportCategory, "S442", "High Risk"), HorizontalAlignmentType.Center, true, false, false, widthOpen[2]);
            Cell medium = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(FullDetailReportCategory, "S443", "Medium Risk"), HorizontalAlignmentType.Center, true, false, false, widthOpen[3]);
            Cell low = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(FullDetailReportCategory, "S444", "Low Risk"), HorizontalAlignmentType.Center, true, false, false, widthOpen[4]);
            Cell ports = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(FullDetailReportCategory, "S275", "Port and Protocol"), HorizontalAlignmentType.Left, true, false, false, widthOpen[5]);

            headerOpen.Add(ip);
            headerOpen.Add(severity);
            headerOpen.Add(high);
            headerOpen.Add(medium);
            headerOpen.Add(low);
            headerOpen.Add(ports);
            // The header row is added at index 0 through the modern helper, which also receives
            // the modern table type.
            ReportModernUtil.AddHeaderRowToTableReportModernization(tableOpen, headerOpen, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // Same row cap as the classic table, computed from onlySummary and the scan count.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, _scans.Count);
            int curRow = 0;

            foreach (OpenVas7Scan scan in _scans)
            {
                try
                {
                    // calculate severity
                    string riskLevel = IL8NHelper._getstring(FullDetailReportCategory, "S445", "Low");
                    int ipHigh = scan.totalIssuesHigh;
                    int ipMed = scan.totalIssuesMedium;
                    int ipLow = scan.totalIssuesLow;

                    string color = "tabletext";
                    bool bold = false;
                    // Severity and color follow the classic rules: High when any high issue
                    // exists, else Medium when any medium issue exists, and HIPAA mode keeps the
                    // tabletext color and no bold.
                    if (ipHigh > 0)
                    {
                        riskLevel = IL8NHelper._getstring(FullDetailReportCategory, "S446", "High");
                        if (!isHipaa)
                        {
                            color = "Red";
                            bold = true;
                        }

                    }
                    else if (ipMed > 0)
                    {
                        riskLevel = IL8NHelper._getstring(FullDetailReportCategory, "S447", "Medium");
                        if (!isHipaa)
                        {
                            color = "Red";
                        }
                    }

                    // The port list paragraph and isFirst flag work as in the classic table,
                    // building comma-separated runs.
                    Paragraph p_list = OfficeWordAPIUtil.CreateParagraph(String.Empty, HorizontalAlignmentType.Left, false, false, false);
                    // let's build a port list
                    bool isFirst = true;

                    // add remaining tcp ports
                    List<int> tcpPorts = new List<int>();
                    // TCP and UDP port numbers are deduplicated in first-seen order before being
                    // compared with the described ports.
                    foreach (int portTcp in scan.tcpPortList)
                    {
                        if (!tcpPorts.Contains(portTcp))
                        {
                            tcpPorts.Add(portTcp);
                        }
                    }

                    // add remaining udp ports
                    List<int> udpPorts = new List<int>();
                    foreach (int portUdp in scan.udpPortList)
                    {
                        if (!udpPorts.Contains(portUdp))
                        {
                            udpPorts.Add(portUdp);
                        }
                    }


                    List<string> highMediumPorts = new List<string>();

                    // Described ports are emitted first, in red outside HIPAA mode when they carry
                    // high or medium findings; ports with no findings wait for the TCP and UDP
                    // passes.
                    foreach (OpenVas7Port port in scan.GetPortList())
                    {
                        if ((port.HighCount > 0) && (!isHipaa))
                        {
                            Run r_a7 = OfficeWordAPIUtil.CreateRunColor(port.Description, true, false, false, "red");
                            highMediumPorts.Add(port.Description);

                            if (!isFirst)
                            {
                                Text t_com = new Text() { PreserveSpace = true, Value = ", " };
                                Run r_comma = new Run();
                                r_comma.Add(t_com);
                                p_list.Add(r_comma);
                            }

                            p_list.Add(r_a7);
                            isFirst = false;
                        }
                        else if ((port.MediumCount > 0) && (!isHipaa))
                        {
                            Run r_a7 = OfficeWordAPIUtil.CreateRunColor(port.Description, true, false, false, "red");
                            highMediumPorts.Add(port.Description);

                            if (!isFirst)
                            {
                                Text t_com = new Text() { Value = ", ", PreserveSpace = true };
                                Run r_comma = new Run();
                                r_comma.Add(t_com);
                                p_list.Add(r_comma);
                            }
                            p_list.Add(r_a7);
                            isFirst = false;
                        }
                        else if ((port.LowCount > 0) || isHipaa)
                        {
                            Run r_a7 = OfficeWordAPIUtil.CreateRun(port.Description, true, false, false);
                            highMediumPorts.Add(port.Description);

                            if (!isFirst)
                            {
                                Text t_com = new Text() { Value = ", ", PreserveSpace = true };
                                Run r_comma = new Run();
                                r_comma.Add(t_com);
                                p_list.Add(r_comma);
                            }

                            p_list.Add(r_a7);
                            isFirst = false;
                        }
                    }

                    // add remaining tcp ports
                    List<string> morePorts = new List<string>();
                    foreach (int portTcp in tcpPorts)
                    {
                        // The prefix match against descriptions such as 443/tcp (https) keeps a
                        // described port from reappearing as a bare entry.
                        if (!highMediumPorts.Exists(d => d.StartsWith(portTcp + "/tcp")))
                        {
                            morePorts.Add(portTcp + "/tcp");
                        }
                    }

                    // add remaining udp ports
                    foreach (int portUdp in udpPorts)
                    {
                        if (!highMediumPorts.Exists(d => d.StartsWith(portUdp + "/udp")))
                        {
                            morePorts.Add(portUdp + "/udp");
                        }
                    }


                    // Leftover TCP then UDP ports are appended as plain runs after a comma
                    // whenever something precedes them.
                    foreach (string port in morePorts)
                    {
                        Run r_otherport = OfficeWordAPIUtil.CreateRun(port, true, false, false);
                        highMediumPorts.Add(port);

                        if (!isFirst)
                        {
                            Text t_com = new Text() { Value = ", ", PreserveSpace = true };
                            Run r_comma = new Run();
                            r_comma.Add(t_com);
                            p_list.Add(r_comma);
                        }

                        p_list.Add(r_otherport);
                        isFirst = false;
                    }



                    // add all ports to the doc


                    string strIp = scan.ip;

                    if (!String.IsNullOrEmpty(scan.hostname))
                        strIp = strIp + " (" + scan.hostname + ")";
                    Row r_open = new Row();
                    Cell r_open_c_ip = new Cell();
                    Cell r_open_c_risk = new Cell();
                    Cell r_open_c_hrisk = new Cell();
                    Cell r_open_c_mrisk = new Cell();
                    Cell r_open_c_lrisk = new Cell();
                    Cell r_open_c_ports = new Cell();
                    r_open.Add(r_open_c_ip);
                    r_open.Add(r_open_c_risk);
                    r_open.Add(r_open_c_hrisk);
                    r_open.Add(r_open_c_mrisk);
                    r_open.Add(r_open_c_lrisk);
                    r_open.Add(r_open_c_ports);
                    // Data rows go through the modern helper with index 1 and the same table type
                    // as the header.
                    ReportModernUtil.AddRowToTableReportModernization(tableOpen, r_open, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                    r_open_c_ip.Add(OfficeWordAPIUtil.CreateParagraph(strIp, HorizontalAlignmentType.Left, false, false, false, color));
                    r_open_c_risk.Add(OfficeWordAPIUtil.CreateParagraph(riskLevel, HorizontalAlignmentType.Center, bold, false, false, color));
                    r_open_c_hrisk.Add(OfficeWordAPIUtil.CreateParagraph(ipHigh.ToString(), HorizontalAlignmentType.Center, bold, false, false, color));
                    r_open_c_mrisk.Add(OfficeWordAPIUtil.CreateParagraph(ipMed.ToString(), HorizontalAlignmentType.Center, false, false, false, color));
                    r_open_c_lrisk.Add(OfficeWordAPIUtil.CreateParagraph(ipLow.ToString(), HorizontalAlignmentType.Center, false, false, false, color));
                    OfficeWordAPIUtil.OmitSpellcheckGrammarCheck(p_list);
                    r_open_c_ports.Add(p_list);
                    OfficeWordAPIUtil.ColorCellText(r_open_c_ports, color);

                    // Same cap: the loop stops once maxRows rows have been completed, and a scan
                    // whose block throws does not count.
                    if (++curRow > maxRows - 1)
                    {
                        break;
                    }
                }
                catch
                {

                }
                
            }

            OfficeWordAPIUtil.TableTextSize(tableOpen);
            assessmentDoc.Body.Add(tableOpen);
            // Same summary note as the classic table, reporting _scans.Count minus maxRows scans
            // not shown.
            if (data.onlySummary)
            {
                int hidden = _scans.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, hidden.ToString() + " " + IL8NHelper._getstring(FullDetailReportCategory, "S276", "additional Result") + ComplianceHelper.HasS(hidden) + " " + IL8NHelper._getstring(FullDetailReportCategory, "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);
            }
        }

        /// <summary>
        /// Adds one survey category per scan that has any high or medium issue, holding one topic
        /// per result of each NVT with a high or medium issue, where the user explains why a
        /// finding is not applicable. Returns how many scans qualified, counting a qualifying scan
        /// even when it yields no topics and its category is left out.
        /// </summary>
        public override int AddSecurityExceptionWorksheetCategories(global::NetworkAssessment.Survey.Model.Survey survey)
        {
            // return value: number of scans with high or medium issues
            int retVal = 0;

            foreach (OpenVas7Scan scan in _scans)
            {
                if ((scan.totalIssuesHigh > 0) || (scan.totalIssuesMedium > 0))
                {
                    int no = 1;

                    // Every category gets the same Id, cOpenvas, and a name built from the scan
                    // IP, for example External Vulnerability Scan - 10.0.0.5.
                    global::NetworkAssessment.Survey.Model.Category cat1 = new global::NetworkAssessment.Survey.Model.Category()
                    {
                        Enabled = true,
                        Name = "External Vulnerability Scan - " + scan.ip,
                        Id = "cOpenvas",
                    };

                    foreach (OpenVas7Nvt nvt in scan.nvtList)
                    {
                        // NVTs with only low issues are skipped; for a qualifying NVT every entry
                        // of resultList becomes a topic, whatever that result's own severity.
                        if((nvt.issuesHigh > 0) || nvt.issuesMedium > 0)
                        {
                            foreach (OpenVas7Result result in nvt.resultList)
                            {
                                // The topic name joins the NVT name and its OID, in the form NVT:
                                // name (OID: oid).
                                string nvtName = "NVT: " + nvt.nvtName + " (OID: " + nvt.nvtOid + ")";

                                NetworkAssessment.Survey.Model.Topic topic1 = new NetworkAssessment.Survey.Model.Topic()
                                {
                                    Name = nvtName,
                                    Id = "SE_OPENVAS" + no.ToString(),
                                    Instructions = "Explain why upon further investigation you believe the vulnerability is not applicable or a false positive."
                                };

                                // Tags carry, in this order, the IP, hostname, result severity,
                                // the NVT label, result summary, NVT port and result CVSS.
                                topic1.Tags = new List<string> { scan.ip, scan.hostname, result.severity, nvtName, result.summary, "" + nvt.port.ToString(), "" + result.cvss.ToString() };

                                cat1.Topics.Add(topic1);
                            }
                        }
                    }

                    // A category with no topics is not added to the survey.
                    if (cat1.Topics.Count > 0)
                    {
                        survey.Categories.Add(cat1);
                    }

                    no++;
                    retVal++;
                }
            }

            
            return retVal;
            
        }





        /// <summary>
        /// Adds a Vulnerability Summary worksheet with a header row and one row per scan: IP with
        /// hostname, risk, high, medium and low counts and a comma-separated port list. Does
        /// nothing when there are no scans. Unlike the Word table there is no row cap and no HIPAA
        /// mode.
        /// </summary>
        public override void AddFullDetailExcelVulnerabilitySummary(Workbook book, AssessmentData data)
        {
            if (!HasScans()) return;
            Worksheet sheet = OfficeApiXlsUtil.CreateWorksheet(IL8NHelper._getstring(FullDetailExcelReportCategory, "S51", "Vulnerability Summary")); // "Vulnerability Summary"

            int oddCounter = 0;
            
            // Rows are 1-based; the header takes row 1 and each post-increment moves the next
            // write down one row.
            int row = 1;

            OfficeApiXlsUtil.AddToSheet(ref sheet, row++, new[] { IL8NHelper._getstring(FullDetailExcelReportCategory, "S271", "External IP Address"), IL8NHelper._getstring(FullDetailExcelReportCategory, "S272", "Risk"), IL8NHelper._getstring(FullDetailExcelReportCategory, "S403", "High Risk"), IL8NHelper._getstring(FullDetailExcelReportCategory, "S404", "Medium Risk"), IL8NHelper._getstring(FullDetailExcelReportCategory, "S71", "Low"), IL8NHelper._getstring(FullDetailExcelReportCategory, "S275", "Port and Protocol") }, FullDetailExcelReport._formatHeader);

            foreach (OpenVas7Scan scan in _scans)
            {

                try
                { 
                    // calculate severity
                    string riskLevel = IL8NHelper._getstring(FullDetailExcelReportCategory, "S71", "Low");
                    int ipHigh = scan.totalIssuesHigh;
                    int ipMed = scan.totalIssuesMedium;
                    int ipLow = scan.totalIssuesLow;

                    // format styles only the risk cell; formatComment styles the other five cells
                    // of the row.
                    CellFormat format = FullDetailExcelReport._formatLeft;
                    CellFormat formatComment = FullDetailExcelReport._formatLeft;
                    // High uses red bold, medium red, and low keeps the plain left format,
                    // following the same high-then-medium order as the Word tables.
                    if (ipHigh > 0)
                    {
                        riskLevel = IL8NHelper._getstring(FullDetailExcelReportCategory, "S103", "High"); // "High";
                        format = FullDetailExcelReport._formatLeftRedBold; ;
                    }
                    else if (ipMed > 0)
                    {
                        riskLevel = IL8NHelper._getstring(FullDetailExcelReportCategory, "S153", "Medium"); // "Medium";
                        format = FullDetailExcelReport._formatLeftRed;
                    }

                    // let's build a port list
                    bool isFirst = true;

                    // add remaining tcp ports
                    List<int> tcpPorts = new List<int>();
                    // TCP and UDP numbers are deduplicated in first-seen order, for example 80,
                    // 443, 80 becomes 80, 443.
                    foreach (int portTcp in scan.tcpPortList)
                    {
                        if (!tcpPorts.Contains(portTcp))
                        {
                            tcpPorts.Add(portTcp);
                        }
                    }

                    // add remaining udp ports
                    List<int> udpPorts = new List<int>();
                    foreach (int portUdp in scan.udpPortList)
                    {
                        if (!udpPorts.Contains(portUdp))
                        {
                            udpPorts.Add(portUdp);
                        }
                    }


                    // portList is a plain string here rather than colored runs, so every port
                    // looks the same in the sheet.
                    List<string> highMediumPorts = new List<string>();
                    string portList = string.Empty;

                    // Every port with any finding is listed in GetPortList order; a port with no
                    // findings is left to the TCP and UDP passes below, as in the Word table.
                    foreach (OpenVas7Port port in scan.GetPortList())
                    {
                        if (port.HighCount > 0 || port.MediumCount > 0 || port.LowCount > 0)
                        {
                            if (!isFirst)
                            {
                                portList += ", ";
                            }

                            portList += port.Description;
                            highMediumPorts.Add(port.Description);
                            isFirst = false;
                        }
                    }


                    // add remaining tcp ports
                    List<string> morePorts = new List<string>();
                    // Bare number/tcp and then number/udp entries are added for ports not covered
                    // by a listed description's prefix.
                    foreach (int portTcp in tcpPorts)
                    {
                        if (!highMediumPorts.Exists(d => d.StartsWith(portTcp + "/tcp")))
                        {
                            morePorts.Add(portTcp + "/tcp");
                        }
                    }

                    // add remaining udp ports
                    foreach (int portUdp in udpPorts)
                    {
                        if (!highMediumPorts.Exists(d => d.StartsWith(portUdp + "/udp")))
                        {
                            morePorts.Add(portUdp + "/udp");
                        }
                    }


                    // Remaining ports are joined with a comma and a space, after the described
                    // ones.
                    foreach (string port in morePorts)
                    {
                        highMediumPorts.Add(port);

                        if (!isFirst)
                        {
                            portList += ", ";
                        }

                        portList += port;
                        isFirst = false;
                    }


                    // add all ports to the doc


                    string strIp = scan.ip;
                    // The hostname is appended in parentheses only when it is neither null nor
                    // empty.
                    if (!string.IsNullOrEmpty(scan.hostname)) strIp = strIp + " (" + scan.hostname + ")";

                    // oddCounter is tested before it is incremented, so the first scan (0) keeps
                    // the plain formats, the second (1) gets the alternate ones, and so on.
                    if (oddCounter++ % 2 == 1)
                    {
                        formatComment = FullDetailExcelReport._formatAlt;

                        // Alternate formats are chosen by comparing riskLevel with the English
                        // words High and Medium, the defaults of the S103 and S153 lookups; any
                        // other value gets the plain alternate format.
                        if (riskLevel == "High") format = FullDetailExcelReport._formatAltRedBold; 
                        else if (riskLevel == "Medium") format = FullDetailExcelReport._formatAltRed; 
                        else format = FullDetailExcelReport._formatAlt;

                    }


                    
                    // The risk cell gets format and all other cells formatComment. An exception
                    // while building the row is swallowed, and if it is thrown before this call
                    // row is not advanced, so no blank row is left.
                    OfficeApiXlsUtil.AddToSheet(ref sheet, row++, new[]
                    {
                        strIp, riskLevel, "" + ipHigh.ToString(), "" + ipMed.ToString(),"" + ipLow.ToString(), portList
                    }, 
                    new[]
                    {
                        formatComment, format, formatComment, formatComment,formatComment, formatComment 
                    }
                    );
                }
                catch
                {

                }
                
            }


            // Columns 1 and 6, IP and ports, get 60 and the four middle columns 20, passed to
            // SetColumnWidths as given.
            OfficeApiXlsUtil.SetColumnWidths(ref sheet, new[] { 1, 2, 3, 4, 5, 6 }, new[] { 60, 20, 20, 20, 20, 60 });
            // The sheet joins the workbook only after all rows are written.
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds a Vulnerability Details worksheet: for each scan a merged title row, a column
        /// header row, and one row per NVT result with severity, NVT port and summary. Does nothing
        /// when there are no scans.
        /// </summary>
        public override void AddFullDetailExcelVulnerabilityDetails(Workbook book, AssessmentData data)
        {
            if (!HasScans()) return;
            Worksheet sheet = OfficeApiXlsUtil.CreateWorksheet(IL8NHelper._getstring(FullDetailExcelReportCategory, "S155", "Vulnerability Details")); // "Vulnerability Details"
            int row = 1;

            
            
            // Scans are written one block after another on the same sheet, sharing the row
            // counter.
            foreach (OpenVas7Scan scan in _scans)
            {
                // Shading restarts for each scan, so the first result row of every block is plain.
                int oddCounter = 0;

                // After the first scan two blank rows separate blocks; for example a first scan
                // with 3 results fills rows 1 to 5, and the second starts at row 8.
                if (row != 1) row += 2;

                try
                { 
                    // merge the header cells
                    MergedCell cells = new MergedCell("A" + row + ":C" + row);
                    // Cells A to C of the title row are merged so the title spans all three
                    // columns; three cells are still written so each gets the header format.
                    sheet.MergedCells.Add(cells);

                    OfficeApiXlsUtil.AddToSheet(ref sheet, row++, new[]
                    {
                        IL8NHelper._getstring(FullDetailExcelReportCategory, "S152", "Security Issues and Fixes") + ": " + scan.ip, string.Empty, string.Empty
                    }, 
                    new[]
                    {
                        OfficeApiXlsUtil._formatHeaderVuln, OfficeApiXlsUtil._formatHeaderVuln, OfficeApiXlsUtil._formatHeaderVuln
                    }
                    );


                    // Column header row: Threat, Port and Description, in the order the result
                    // rows use.
                    OfficeApiXlsUtil.AddToSheet(ref sheet, row++, new[] { IL8NHelper._getstring(FullDetailExcelReportCategory, "S149", "Threat"), IL8NHelper._getstring(FullDetailExcelReportCategory, "S279", "Port"), IL8NHelper._getstring(FullDetailExcelReportCategory, "S3", "Description") }, FullDetailExcelReport._formatHeader);

                    // Results are listed NVT by NVT in nvtList order, every result of each NVT,
                    // with no filtering by severity.
                    foreach (OpenVas7Nvt nvt in scan.nvtList)
                    {
                        
                        foreach(OpenVas7Result result in nvt.resultList)
                        { 

                            CellFormat format = FullDetailExcelReport._formatLeft;
                            CellFormat formatComment = FullDetailExcelReport._formatLeft;
                            // Odd-numbered result rows within a scan use the alternate shading for
                            // every cell.
                            if (oddCounter % 2 == 1)
                            {
                                formatComment = FullDetailExcelReport._formatAlt;
                                format = FullDetailExcelReport._formatAlt;
                            }

                            // Severity is compared in lower case, so High and HIGH both match;
                            // high gets red bold and medium red, each in the shading of its row,
                            // and other severities keep the plain or alternate format.
                            if (result.severity.ToLower() == "high")
                            {
                                if (oddCounter % 2 == 1)
                                    format = FullDetailExcelReport._formatAltRedBold;
                                else 
                                    format = FullDetailExcelReport._formatLeftRedBold;
                            }
                            else if (result.severity.ToLower() == "medium")
                            {
                                if (oddCounter % 2 == 1)
                                    format = FullDetailExcelReport._formatAltRed;
                                else
                                    format = FullDetailExcelReport._formatLeftRed;
                            }



                            // The severity cell gets format and the port and summary cells
                            // formatComment; the port is the NVT's port, shared by all of its
                            // results.
                            OfficeApiXlsUtil.AddToSheet(ref sheet, row++, new[] { result.severity, "" + nvt.port.ToString(), result.summary }, new[]
                            {
                                format, formatComment, formatComment
                            }
                            );
                            // The counter advances per result, not per NVT, so shading alternates
                            // row by row across NVT boundaries.
                            oddCounter++;
                        }
                    }
                }
                catch
                {

                }
            }

            // The description column is widest since it holds the summary text.
            OfficeApiXlsUtil.SetColumnWidths(ref sheet, new[] { 1, 2, 3 }, new[] { 20, 20, 100 });
            book.Sheets.Add(sheet);
        }


        /// <summary>
        /// Adds a two-column Host and Analysis table to a slide: a header row, up to nine scan
        /// rows, then a totals row, or a single placeholder row when there are no scans. The frame
        /// is placed at xOffset and yOffset in centimeters and sized 4.03 by 5.05 cm.
        /// </summary>
        public override void AddSecurityAssessmentPptExternalScanResultsTable(Independentsoft.Office.Presentation.Drawing.GroupShape shapeTree, int resourceCount, double xOffset, double yOffset)
        {
            Independentsoft.Office.Drawing.Tables.Table table = new Independentsoft.Office.Drawing.Tables.Table();
            // BandedRows asks the table style to alternate row shading.
            table.BandedRows = true;

            Independentsoft.Office.Drawing.Tables.TableGrid grid = new Independentsoft.Office.Drawing.Tables.TableGrid();
            table.Grid = grid;
            // The two column widths, 3 cm and 1.03 cm, add up to the 4.03 cm frame width set
            // below.
            grid.Columns.Add(new Independentsoft.Office.Drawing.Tables.TableGridColumn(new Independentsoft.Office.Unit(3, Independentsoft.Office.UnitType.Centimeter)));
            grid.Columns.Add(new Independentsoft.Office.Drawing.Tables.TableGridColumn(new Independentsoft.Office.Unit(1.03, Independentsoft.Office.UnitType.Centimeter)));

            GraphicFrame g_frame = new GraphicFrame();
            // Shape ID and name are derived from resourceCount, so the caller should pass a value
            // no other shape on the slide uses.
            g_frame.ID = "" + resourceCount.ToString();
            g_frame.Name = "table" + resourceCount.ToString();
            g_frame.GraphicObject = table;
            Independentsoft.Office.Unit width = new Independentsoft.Office.Unit(4.03, Independentsoft.Office.UnitType.Centimeter);
            Independentsoft.Office.Unit height = new Independentsoft.Office.Unit(5.05, Independentsoft.Office.UnitType.Centimeter);

            // these are the offsets from frontend
            Independentsoft.Office.Unit x = new Independentsoft.Office.Unit(xOffset, Independentsoft.Office.UnitType.Centimeter);
            Independentsoft.Office.Unit y = new Independentsoft.Office.Unit(yOffset, Independentsoft.Office.UnitType.Centimeter);

            g_frame.Transform2D = new Independentsoft.Office.Presentation.Drawing.Transform2D();
            g_frame.Transform2D.Offset = new Independentsoft.Office.Drawing.Offset(x, y);
            g_frame.Transform2D.Extents = new Independentsoft.Office.Drawing.Extents(width, height);

            // The header row uses height 25 and font size 11 with the tablecolor text, then
            // FillRow gives it the tablebackground fill.
            Independentsoft.Office.Drawing.Tables.Row h_host = OfficeWordAPIUtil.AddRowToTable(table, 25, new[] { IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S46", "Host"), IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S47", "Analysis") }, new[] { Independentsoft.Office.Drawing.TextAlignmentType.Left, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, true, false, false, "tablecolor");
            OfficeWordAPIUtil.FillRow(h_host, "tablebackground");


            int high = 0;
            int medium = 0;
            int low = 0;


            // add data rows (max 9)
            int c = 1;
            // c starts at 1 and the loop breaks when it reaches 10, so at most nine scan rows are
            // written. The high, medium and low sums are taken in the same loop, so they cover
            // only the scans visited before the break.
            foreach (OpenVas7Scan scan in _scans)
            {
                high += scan.totalIssuesHigh;
                medium += scan.totalIssuesMedium;
                low += scan.totalIssuesLow;

                string host = scan.ip;
                // Host text is the IP plus the hostname in parentheses unless the hostname is the
                // empty string.
                if (scan.hostname != String.Empty) host += " (" + scan.hostname + ")";

                string analysis = string.Empty;

                // Analysis takes the worst level present, with No issues when all three counts are
                // zero.
                if (scan.totalIssuesHigh > 0)
                {
                    analysis = IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S12", "High risk"); // "High risk";
                }
                else if (scan.totalIssuesMedium > 0)
                {
                    analysis = IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S13", "Medium risk"); // "Medium risk";
                }
                else if (scan.totalIssuesLow > 0)
                    analysis = IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S14", "Low risk"); // "Low risk";
                else
                    analysis = IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S15", "No issues"); // "No issues";

                Independentsoft.Office.Drawing.Tables.Row row = OfficeWordAPIUtil.AddRowToTable(table, 25,new[] { host, analysis }, new[] { Independentsoft.Office.Drawing.TextAlignmentType.Left, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
                
                // The red check looks up S12 and S13 again with the shorter defaults High and
                // Medium; with English defaults High risk starts with High, and when both lookups
                // of a key return the same localized text the prefix test also holds.
                if (analysis.StartsWith(IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S12", "High")) || analysis.StartsWith(IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S13", "Medium")))
                {
                    // Only the analysis cell, index 1, turns red; the host cell keeps tabletext.
                    OfficeWordAPIUtil.SetCellTextColorPP(row.Cells[1], "red");
                }
                c++;

                if (c == 10)
                {
                    break;
                }

            }

            // if there are no scans, add a placeholder row
            if (_scans.Count() == 0)
            {
                // With no scans a single bold placeholder row stands in for the totals row.
                OfficeWordAPIUtil.AddRowToTable(table, 25, new[] { IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S16", "No External Scans"), " " }, new[] { Independentsoft.Office.Drawing.TextAlignmentType.Left, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, true, false, false, "tabletext");
            }
            else
            {
                // add total row
                string val = string.Empty;
                // Overall grade: High risk if any counted scan has a high issue, else Medium risk
                // for any medium, else Low risk; there is no No issues case here.
                if (high > 0)
                    val = IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S12", "High risk");
                else if (medium > 0)
                    val = IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S13", "Medium risk");
                else
                    val = IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S14", "Low risk");

                // The label counts every scan in _scans, for example Total: 12, even when only
                // nine scan rows are shown.
                Independentsoft.Office.Drawing.Tables.Row row = OfficeWordAPIUtil.AddRowToTable(table, 25, new[] { IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S17", "Total") + ": " + _scans.Count.ToString(), val }, new[] { Independentsoft.Office.Drawing.TextAlignmentType.Left, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, true, false, false, "tabletext");

                if (val.StartsWith(IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S12", "High")) || val.StartsWith(IL8NHelper._getstring(SecurityAssessmentPowerPointCategory, "S13", "Medium")))
                {
                    OfficeWordAPIUtil.SetCellTextColorPP(row.Cells[1], "red");
                }
            }

            // The frame joins the slide's shape tree last, once the table is complete.
            shapeTree.Elements.Add(g_frame);
        }


        /// <summary>
        /// Returns the earliest runDate by a linear pass starting from the first scan; with no
        /// scans or a null list it returns the current local time.
        /// </summary>
        public override DateTime GetOldestScanDate()
        {
            // DateTime.Now is the default result when nothing is found, and the value kept if an
            // exception is swallowed below.
            DateTime retVal = System.DateTime.Now;
            try { 

                if ((_scans != null) && (_scans.Count > 0))
                {
                    retVal = _scans[0].runDate;
                    for (int curScan = 1; curScan < _scans.Count; curScan++)
                    {
                        if (_scans[curScan].runDate < retVal)
                        {
                            retVal = _scans[curScan].runDate;
                        }
                    }
                }
            }
            catch
            {

            }
            return retVal;
        }

        /// <summary>
        /// Mirror of GetOldestScanDate keeping the latest runDate; the same current-time default
        /// applies when there are no scans or an exception is swallowed.
        /// </summary>
        public override DateTime GetNewestScanDate()
        {
            DateTime retVal = System.DateTime.Now;
            try 
            { 
                if ((_scans != null) && (_scans.Count > 0))
                {
                    retVal = _scans[0].runDate;
                    for (int curScan = 1; curScan < _scans.Count; curScan++)
                    {
                        if (_scans[curScan].runDate > retVal)
                        {
                            retVal = _scans[curScan].runDate;
                        }
                    }
                }
            }
            catch
            {

            }
            return retVal;
        }
    }
}
