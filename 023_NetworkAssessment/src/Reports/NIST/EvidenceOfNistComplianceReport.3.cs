/*
 * Writes two evidence sections into a Word document using the OfficeWordAPIUtil helpers, with
 * every user-visible phrase looked up through IL8NHelper._getstring by key under the shared
 * category. The static anti-virus method turns two host lists into red count sentences, each
 * followed by its hosts, and on every path ends with a reference to the Risk Treatment Plan. The
 * vulnerability method builds a per-scan summary table with a totals row from OpenVAS scan
 * objects. When any high or medium issue exists, it stores each result of the affected NVTs as a
 * survey topic whose Tags hold the fields by position. It then reads those tags back by index to
 * write one small three-column table per result, grouped under a host heading.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System;
using System.Collections.Generic;
using System.Linq;

using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite;
using NetworkAssessment.IL8N;
using Color = System.Drawing.Color;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.NIST
{
    using System.Drawing;

    public partial class EvidenceOfNistComplianceReport
    {

        public static void ProtectionAgainstMaliciousSoftwareAvOutputNist(WordDocument doc, AssessmentData ad, List<string> notDetected, List<string> missingAv)
        {
            // Local copy of the class-level category, passed as the first argument of every
            // _getstring lookup in this method; each lookup pairs a key with the English text that
            // goes with it.
            string category = EvidenceOfNistComplianceReport.category;
            // "No issues found." appears only when both lists are empty; if either list has
            // entries the else branch runs, and each non-empty list gets its own block,
            // notDetected first, so both blocks can appear together.
            if (notDetected.Count == 0 && missingAv.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S887", "No issues found."), HorizontalAlignmentType.Left);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            else
            {
                if (notDetected.Count > 0)
                {
                    Paragraph paragraph = new Paragraph();
                    // The sentence is built from three red runs so that the count in the middle
                    // can be given a different flag combination (its fourth flag is true) from the
                    // text around it.
                    Run obj = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S888", "Automated detection was unable to be completed on "), true, false, false, "red");
                    Run run = new Run();
                    // A count above 1 picks the plural key S889 and otherwise the singular S891;
                    // the count is at least 1 inside this block, so 3 hosts read "3 computers" and
                    // 1 host reads "1 computer".
                    if (notDetected.Count > 1)
                        run = OfficeWordAPIUtil.CreateRunColor(notDetected.Count.ToString() + IL8NHelper._getstring(category, "S889", " computers"), true, false, true, "red");
                    else
                        run = OfficeWordAPIUtil.CreateRunColor(notDetected.Count.ToString() + IL8NHelper._getstring(category, "S891", " computer"), true, false, true, "red");
                    Run run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S893", ". The computers should be investigated to assure proper anti-virus detection."), true, false, false, "red");
                    paragraph.Add(obj);
                    paragraph.Add(run);
                    paragraph.Add(run2);
                    doc.Body.Add(paragraph);
                    // An empty paragraph separates the sentence from the host list; each host then
                    // gets a level-0 list paragraph in list order, and duplicates are printed as
                    // given.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (string host in notDetected)
                    {
                        OfficeWordAPIUtil.AddListParagraph(doc, host, 0, false, "");
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                // This run holding a line break is created whenever the else branch runs, but it
                // is attached only to the missing-anti-virus sentence, where it ends that
                // paragraph before its host list.
                Run run3 = new Run();
                run3.Add(new Break());
                if (missingAv.Count > 0)
                {
                    Paragraph paragraph2 = new Paragraph();
                    Run obj2 = new Run();
                    Run run4 = new Run();
                    // Within the Count > 0 guard, this == 1 test splits the same way as the > 1
                    // test above. The noun reuses keys S891 and S889 so it matches the first
                    // sentence, and the verb phrase switches between S892 and S890.
                    if (missingAv.Count == 1)
                    {
                        obj2 = OfficeWordAPIUtil.CreateRunColor(missingAv.Count.ToString() + IL8NHelper._getstring(category, "S891", " computer"), true, false, true, "red");
                        run4 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S892", " was detected as having no anti-virus."), true, false, false, "red");
                    }
                    else
                    {
                        obj2 = OfficeWordAPIUtil.CreateRunColor(missingAv.Count.ToString() + IL8NHelper._getstring(category, "S889", " computers"), true, false, true, "red");
                        run4 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S890", " were detected as having no anti-virus."), true, false, false, "red");
                    }
                    paragraph2.Add(obj2);
                    paragraph2.Add(run4);
                    paragraph2.Add(run3);
                    doc.Body.Add(paragraph2);
                    // Unlike the first block, no empty paragraph comes before or after this host
                    // list; the spacing that follows comes from AddEmptyPara below.
                    foreach (string host in missingAv)
                    {
                        OfficeWordAPIUtil.AddListParagraph(doc, host, 0, false, "");
                    }
                }
            }
            // This runs on every path, including the "No issues found." case, so the Risk
            // Treatment Plan reference is always appended.
            AddEmptyPara(doc);
            // Keys S42 and S11 are looked up separately for each list, so the lists carry
            // identical text; the plan title appears in the full sentence lists and again on its
            // own in the second list.
            doc.Body.Add(
                GetSpecialFormattingParagraphAddPeriod(
                    new List<string>
                    {
                                IL8NHelper._getstring(EvidenceOfNistComplianceReport.category, "S42", "The issue is noted in the "),
                                IL8NHelper._getstring(EvidenceOfNistComplianceReport.category, "S11", "Risk Treatment Plan")
                    },
                    new List<string> { IL8NHelper._getstring(EvidenceOfNistComplianceReport.category, "S11", "Risk Treatment Plan") },
                    new List<string>
                    {
                                IL8NHelper._getstring(EvidenceOfNistComplianceReport.category, "S42", "The issue is noted in the "),
                                IL8NHelper._getstring(EvidenceOfNistComplianceReport.category, "S11", "Risk Treatment Plan")
                    },
                    new List<string> { "" },
                    null));
        }

        /// <summary>
        /// Writes a summary table with one row per scan in input order plus a totals row, then a
        /// reference to the detail report. It adds per-result detail tables unless the high and
        /// medium totals are both zero. An empty scan list gives a header, a totals row reading
        /// "Total: 0", "Low risk" and "0.0", and then the no-high-or-medium message.
        /// </summary>
        public void AddHipaaEvidenceVulnerabilityTable(WordDocument doc, List<OpenVas7Scan> _scans)
        {
            // Relative widths for the columns Host, Analysis, Open Ports, High, Med, Low, False
            // and CVSS, in that order; they add up to 100, and the data and totals rows index them
            // by column position.
            int[] cellWidths = new int[] { 46, 12, 10, 6, 6, 6, 6, 8 };

            Table table = OfficeWordAPIUtil.BasicTable();
            Cell objMergedCells = OfficeWordAPIUtil.CreateCell("Host", HorizontalAlignmentType.Left, true, false, false, cellWidths[0], string.Empty);
            Cell cell = OfficeWordAPIUtil.CreateCell("Analysis", HorizontalAlignmentType.Left, true, false, false, cellWidths[1], string.Empty);
            Cell cell2 = OfficeWordAPIUtil.CreateCell("Open Ports", HorizontalAlignmentType.Left, true, false, false, 9, string.Empty);
            Cell cell3 = OfficeWordAPIUtil.CreateCell("High", HorizontalAlignmentType.Left, true, false, false, cellWidths[3], string.Empty);
            Cell cell4 = OfficeWordAPIUtil.CreateCell("Med", HorizontalAlignmentType.Left, true, false, false, cellWidths[4], string.Empty);
            Cell cell5 = OfficeWordAPIUtil.CreateCell("Low", HorizontalAlignmentType.Left, true, false, false, cellWidths[5], string.Empty);
            Cell cell6 = OfficeWordAPIUtil.CreateCell("False", HorizontalAlignmentType.Left, true, false, false, 7, string.Empty);
            Cell cell7 = OfficeWordAPIUtil.CreateCell("CVSS", HorizontalAlignmentType.Left, true, false, false, cellWidths[7], string.Empty);
            Row row = new Row();
            row.Add(objMergedCells);
            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);
            row.Add(cell5);
            row.Add(cell6);
            row.Add(cell7);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, row, 0);
            // Running totals over all scans: num counts high issues, num2 medium, num3 low, num4
            // false positives and num5 ports; list collects each scan's highest CVSS so the totals
            // row can show the overall maximum.
            List<double> list = new List<double>();
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 0;
            int num5 = 0;
            foreach (OpenVas7Scan _scan in _scans)
            {
                list.Add(_scan.cvssHighest);
                num += _scan.totalIssuesHigh;
                num2 += _scan.totalIssuesMedium;
                num3 += _scan.totalIssuesLow;
                num4 += _scan.totalIssuesFalsePositive;
                num5 += _scan.totalPorts;
                string str = _scan.ip;
                // Only an exact empty string skips the suffix; any other hostname, including null,
                // is appended in parentheses, giving "ip (hostname)" or "ip ()".
                if (_scan.hostname != string.Empty)
                    str = str + " (" + _scan.hostname + ")";
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(str, HorizontalAlignmentType.Left, true, false, false);
                // Nonzero high counts are bold red and nonzero medium counts are red but not bold;
                // low and false-positive counts are always plain.
                Paragraph paragraph2 = _scan.totalIssuesHigh <= 0 ? OfficeWordAPIUtil.CreateParagraph(string.Empty + _scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Right, false, false, false) : OfficeWordAPIUtil.CreateParagraph(string.Empty + _scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Right, true, false, false, "Red");
                Paragraph paragraph3 = _scan.totalIssuesMedium <= 0 ? OfficeWordAPIUtil.CreateParagraph(string.Empty + _scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Right, false, false, false) : OfficeWordAPIUtil.CreateParagraph(string.Empty + _scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Right, false, false, false, "Red");
                Paragraph paragraph4 = OfficeWordAPIUtil.CreateParagraph(string.Empty + _scan.totalIssuesLow.ToString(), HorizontalAlignmentType.Right, false, false, false);
                Paragraph paragraph5 = OfficeWordAPIUtil.CreateParagraph(string.Empty + _scan.totalIssuesFalsePositive.ToString(), HorizontalAlignmentType.Right, false, false, false);
                // The analysis label follows the most severe nonzero count: any high gives bold
                // red "High risk", else any medium gives red "Medium risk", else any low gives
                // "Low risk", else "No issues". For example 0 high, 2 medium and 5 low gives
                // "Medium risk"; false positives never affect it.
                Paragraph paragraph6 = _scan.totalIssuesHigh <= 0 ? (_scan.totalIssuesMedium <= 0 ? (_scan.totalIssuesLow <= 0 ? OfficeWordAPIUtil.CreateParagraph("No issues", HorizontalAlignmentType.Left, false, false, false) : OfficeWordAPIUtil.CreateParagraph("Low risk", HorizontalAlignmentType.Left, false, false, false)) : OfficeWordAPIUtil.CreateParagraph("Medium risk", HorizontalAlignmentType.Left, false, false, false, "Red")) : OfficeWordAPIUtil.CreateParagraph("High risk", HorizontalAlignmentType.Left, true, false, false, "Red");
                Paragraph paragraph7 = OfficeWordAPIUtil.CreateParagraph(string.Empty + _scan.totalPorts.ToString(), HorizontalAlignmentType.Right, false, false, false);
                // The highest CVSS is printed with one decimal place, so 7.5 shows as "7.5" and 5
                // as "5.0".
                Paragraph obj = OfficeWordAPIUtil.CreateParagraph(_scan.cvssHighest.ToString("0.0"), HorizontalAlignmentType.Right, false, false, false);
                // Cells go into the row in header column order, so paragraph6 (analysis) is second
                // and paragraph7 (ports) is third, even though they were built after the count
                // paragraphs.
                Cell cell8 = OfficeWordAPIUtil.CreateCell(paragraph, cellWidths[0]);
                Cell cell9 = OfficeWordAPIUtil.CreateCell(paragraph6, cellWidths[1]);
                Cell cell10 = OfficeWordAPIUtil.CreateCell(paragraph7, cellWidths[2]);
                Cell cell11 = OfficeWordAPIUtil.CreateCell(paragraph2, cellWidths[3]);
                Cell cell12 = OfficeWordAPIUtil.CreateCell(paragraph3, cellWidths[4]);
                Cell cell13 = OfficeWordAPIUtil.CreateCell(paragraph4, cellWidths[5]);
                Cell cell14 = OfficeWordAPIUtil.CreateCell(paragraph5, cellWidths[6]);
                Cell cell15 = OfficeWordAPIUtil.CreateCell(obj, cellWidths[7]);
                Row row2 = new Row();
                row2.Add(cell8);
                row2.Add(cell9);
                row2.Add(cell10);
                row2.Add(cell11);
                row2.Add(cell12);
                row2.Add(cell13);
                row2.Add(cell14);
                row2.Add(cell15);
                OfficeWordAPIUtil.AddRowToTable(table, row2, 1);
            }
            // The font size is set here over the data rows and set again below, after the totals
            // row has been added.
            OfficeWordAPIUtil.SetTableFontSize(table, 18);
            // The totals analysis has no "No issues" case: with zero high and zero medium totals
            // it reads "Low risk" even when every count is zero, and a nonzero medium total is
            // bold red, unlike the per-row medium label.
            Paragraph paragraph8 = num <= 0 ? (num2 <= 0 ? OfficeWordAPIUtil.CreateParagraph("Low risk", HorizontalAlignmentType.Left, false, false, false) : OfficeWordAPIUtil.CreateParagraph("Medium risk", HorizontalAlignmentType.Left, false, false, false, "Red")) : OfficeWordAPIUtil.CreateParagraph("High risk", HorizontalAlignmentType.Left, true, false, false, "Red");
            // The label counts scans, including scans with no issues; 4 scans give "Total: 4".
            string text = "Total: " + _scans.Count;
            Paragraph obj2 = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Left, false, false, false);
            Paragraph paragraph9 = num <= 0 ? OfficeWordAPIUtil.CreateParagraph(string.Empty + num, HorizontalAlignmentType.Right, false, false, false) : OfficeWordAPIUtil.CreateParagraph(string.Empty + num, HorizontalAlignmentType.Right, true, false, false, "Red");
            Paragraph paragraph10 = num2 <= 0 ? OfficeWordAPIUtil.CreateParagraph(string.Empty + num2, HorizontalAlignmentType.Right, false, false, false) : OfficeWordAPIUtil.CreateParagraph(string.Empty + num2, HorizontalAlignmentType.Right, true, false, false, "Red");
            Paragraph paragraph11 = OfficeWordAPIUtil.CreateParagraph(string.Empty + num3, HorizontalAlignmentType.Right, false, false, false);
            Paragraph paragraph12 = OfficeWordAPIUtil.CreateParagraph(string.Empty + num4, HorizontalAlignmentType.Right, false, false, false);
            Paragraph paragraph13 = OfficeWordAPIUtil.CreateParagraph(string.Empty + num5, HorizontalAlignmentType.Right, false, false, false);
            // Enumerable.Max throws on an empty sequence, so "0.0" stays when there are no scans;
            // otherwise it takes the largest per-scan maximum, so 4.3, 9.8 and 0.0 give "9.8".
            string text2 = "0.0";
            if (list.Count > 0)
                text2 = list.Max().ToString("0.0");
            Paragraph obj3 = OfficeWordAPIUtil.CreateParagraph(text2, HorizontalAlignmentType.Right, false, false, false);
            // The totals cells follow the same column order as the header, with the ports total
            // third and the CVSS maximum last.
            Cell objMergedCells2 = OfficeWordAPIUtil.CreateCell(obj2, cellWidths[0]);
            Cell cell16 = OfficeWordAPIUtil.CreateCell(paragraph8, cellWidths[1]);
            Cell cell17 = OfficeWordAPIUtil.CreateCell(paragraph13, cellWidths[2]);
            Cell cell18 = OfficeWordAPIUtil.CreateCell(paragraph9, cellWidths[3]);
            Cell cell19 = OfficeWordAPIUtil.CreateCell(paragraph10, cellWidths[4]);
            Cell cell20 = OfficeWordAPIUtil.CreateCell(paragraph11, cellWidths[5]);
            Cell cell21 = OfficeWordAPIUtil.CreateCell(paragraph12, cellWidths[6]);
            Cell cell22 = OfficeWordAPIUtil.CreateCell(obj3, cellWidths[7]);
            Row row3 = new Row();
            row3.Add(objMergedCells2);
            row3.Add(cell16);
            row3.Add(cell17);
            row3.Add(cell18);
            row3.Add(cell19);
            row3.Add(cell20);
            row3.Add(cell21);
            row3.Add(cell22);
            OfficeWordAPIUtil.AddRowToTable(table, row3, 1);
            OfficeWordAPIUtil.SetTableFontSize(table, 18);
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The detail report title (S153) appears both inside the full sentence lists and alone
            // in the second list, so the same key is looked up in each.
            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>
        {
            IL8NHelper._getstring(category, "S293", "See the "),
            IL8NHelper._getstring(category, "S153", "NIST CSF External Vulnerability Scan Detail by Issue Report"),
            IL8NHelper._getstring(category, "S398", " for complete results")
        }, new List<string> { IL8NHelper._getstring(category, "S153", "NIST CSF External Vulnerability Scan Detail by Issue Report") }, new List<string>
        {
            IL8NHelper._getstring(category, "S293", "See the "),
            IL8NHelper._getstring(category, "S153", "NIST CSF External Vulnerability Scan Detail by Issue Report"),
            IL8NHelper._getstring(category, "S398", " for complete results")
        }, new List<string> { "" }, null));
            AddEmptyPara(doc);
            AddEmptyPara(doc);
            // When there are no high or medium totals, only a closing sentence is added and the
            // method returns before building any survey or detail tables, so low-only findings get
            // no per-result detail.
            if (num == 0 && num2 == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S39900", "No high or medium risks were identified."), HorizontalAlignmentType.Left);
                return;
            }
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S399", "The following external vulnerability issues were detected."), HorizontalAlignmentType.Left);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            // A local Survey is used only as a container: it groups per-result topics under one
            // category per affected scan so that they can be fetched again below through
            // SurveyHelper.
            NetworkAssessment.Survey.Model.Survey survey = new NetworkAssessment.Survey.Model.Survey();
            foreach (OpenVas7Scan _scan2 in _scans)
            {
                // Scans with only low or false-positive issues add no category and get no host
                // heading below.
                if (_scan2.totalIssuesHigh > 0 || _scan2.totalIssuesMedium > 0)
                {
                    int topicNumber = 1;
                    // Every category shares the Id "cOpenvas", which is the id looked up below;
                    // the scan's IP goes only into the name.
                    Category category2 = new Category
                    {
                        Enabled = true,
                        Name = "External Vulnerability Scan - " + _scan2.ip,
                        Id = "cOpenvas"
                    };
                    foreach (OpenVas7Nvt nvt in _scan2.nvtList)
                    {
                        // The filter uses NVT totals, so once an NVT has any high or medium issue,
                        // every one of its results becomes a topic whatever that result's own
                        // severity; the rendering below therefore also meets values such as Low,
                        // Log or False Positive.
                        if (nvt.issuesHigh <= 0 && nvt.issuesMedium <= 0)
                            continue;
                        foreach (OpenVas7Result result in nvt.resultList)
                        {
                            string text3 = "NVT: " + nvt.nvtName + " (OID: " + nvt.nvtOid + ")";
                            Topic topic = new Topic
                            {
                                Name = text3,
                                Id = "SE_OPENVAS" + topicNumber.ToString(),
                                Instructions = "Explain why upon further investigation you believe the vulnerability is not applicable or a false positive."
                            };
                            // The tag order is what the rendering loop reads back by index: 0 IP,
                            // 1 hostname, 2 severity, 3 NVT label, 4 summary, 5 port, 6 CVSS. The
                            // list always has seven entries.
                            topic.Tags = new List<string>
                            {
                                _scan2.ip,
                                _scan2.hostname,
                                result.severity,
                                text3,
                                result.summary,
                                string.Empty + nvt.port.ToString(),
                                string.Empty + result.cvss.ToString()
                            };
                            category2.Topics.Add(topic);
                        }
                    }
                    // A category whose NVT loop added no topics is left out of the survey.
                    if (category2.Topics.Count > 0)
                        survey.Categories.Add(category2);
                }
            }

            // Categories are selected by the shared "cOpenvas" id; each one produces a host
            // heading followed by one table per topic.
            foreach (Category category3 in SurveyHelper.GetCategoryWithId(survey, "cOpenvas"))
            {
                // flag prints the host heading only once per category, before its first table;
                // tableCount starts at zero for each category so that no spacer appears before
                // that first table.
                bool flag = false;
                int tableCount = 0;
                foreach (Topic topic2 in category3.Topics)
                {
                    // Indices 0 to 6 require seven tags; the topics built above always have seven,
                    // and any shorter tag list is skipped instead of throwing.
                    if (topic2.Tags.Count <= 6)
                        continue;
                    string text4 = topic2.Tags[0];
                    string text5 = topic2.Tags[1];
                    string text6 = topic2.Tags[2];
                    string text7 = topic2.Tags[3];
                    string text8 = topic2.Tags[4];
                    string text9 = topic2.Tags[5];
                    string text10 = topic2.Tags[6];
                    if (!flag)
                    {
                        // The bold heading reads "ip (hostname)"; an empty hostname gives "ip ()".
                        OfficeWordAPIUtil.AddParagraph(doc, text4 + " (" + text5 + ")", HorizontalAlignmentType.Left, true);
                        flag = true;
                    }
                    // Each result gets its own table: a first row with a 15% logo cell, a 70% text
                    // cell and a 15% port cell, then a summary row spanning all three, then an
                    // optional findings row.
                    Table table2 = OfficeWordAPIUtil.BasicTable();
                    Row row4 = new Row();
                    Cell cell23 = new Cell();
                    cell23.Width = new Width(TableWidthUnit.Pct, 15);
                    cell23.VerticalAlignment = VerticalAlignmentType.Center;
                    cell23.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    Cell cell24 = new Cell();
                    cell24.Width = new Width(TableWidthUnit.Pct, 70);
                    cell24.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    Cell cell25 = new Cell();
                    cell25.Width = new Width(TableWidthUnit.Pct, 15);
                    cell25.VerticalAlignment = VerticalAlignmentType.Center;
                    cell25.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    Run obj4 = OfficeWordAPIUtil.CreateRun(text6, true, false, false);
                    Run run5 = OfficeWordAPIUtil.CreateRun(" (CVSS: " + text10 + ")", false, false, false);
                    // The content cell's first paragraph is the bold severity, then " (CVSS: x)"
                    // with the tag text, then a newline run.
                    Run obj5 = OfficeWordAPIUtil.CreateRun("\n", false, false, false);
                    // A size-8 empty paragraph separates consecutive tables of the same host; it
                    // is left out before the first table in each category.
                    if (tableCount != 0)
                    {
                        Paragraph paragraph14 = new Paragraph();
                        paragraph14.ParagraphMarkRunProperties.FontSize = 8;
                        doc.Body.Add(paragraph14);
                    }
                    Paragraph paragraph15 = new Paragraph();
                    paragraph15.Add(obj4);
                    paragraph15.Add(run5);
                    paragraph15.Add(obj5);
                    cell24.Add(paragraph15);
                    Paragraph paragraph16 = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Left, false, false, false);
                    Paragraph paragraph17 = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Right, false, false, false);
                    Paragraph paragraph18 = new Paragraph();
                    Run obj6 = OfficeWordAPIUtil.CreateRun(text7, false, false, false);
                    paragraph16.Add(obj6);
                    cell24.Add(paragraph16);
                    Run obj7 = OfficeWordAPIUtil.CreateRun(text9, false, false, false);
                    paragraph17.Add(obj7);
                    cell25.Add(paragraph17);
                    Run obj8 = new Run();
                    // Only these three severities get an image from GetRiskLogo; any other value
                    // leaves an empty run, so the logo cell still receives a centered paragraph.
                    if (text6 == "High" || text6 == "Medium" || text6 == "Low")
                        obj8 = OfficeWordAPIUtil.GetRiskLogo(text6);
                    paragraph18.Add(obj8);
                    paragraph18.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    cell23.Add(paragraph18);
                    // row4 is added to table2 here while it is still empty, ahead of the summary
                    // and findings rows; its three cells are attached to the same Row object
                    // further down.
                    OfficeWordAPIUtil.AddRowToTable(table2, row4);
                    Cell cell26 = OfficeWordAPIUtil.CreateCell(text8, HorizontalAlignmentType.Left, false, false, false, 100, string.Empty);
                    // GridSpan 3 makes the summary cell span the three cells of the first row.
                    cell26.GridSpan = 3;
                    Row row5 = new Row();
                    row5.Add(cell26);
                    OfficeWordAPIUtil.AddRowToTable(table2, row5);
                    // The findings row, with an italic-flagged "Findings: " label followed by the
                    // note, is added only when the topic's Note has text.
                    if (!string.IsNullOrEmpty(topic2.Note))
                    {
                        Paragraph paragraph19 = new Paragraph();
                        Run obj9 = OfficeWordAPIUtil.CreateRun("Findings: ", false, true, false);
                        Run run6 = OfficeWordAPIUtil.CreateRun(topic2.Note, false, false, false);
                        paragraph19.Add(obj9);
                        paragraph19.Add(run6);
                        Cell cell27 = OfficeWordAPIUtil.CreateCell(paragraph19, 100);
                        cell27.GridSpan = 3;
                        Row row6 = new Row();
                        row6.Add(cell27);
                        OfficeWordAPIUtil.AddRowToTable(table2, row6);
                    }
                    row4.Add(cell23);
                    row4.Add(cell24);
                    row4.Add(cell25);
                    // Shading is keyed on the exact severity text. High, Medium and Low shade the
                    // port cell using the severity name. "False Positive" shades the logo and port
                    // cells with an empty name, and "Log" shades them with "disabled". Any other
                    // value leaves the cells unshaded.
                    if (text6 == "High" || text6 == "Medium" || text6 == "Low")
                        OfficeWordAPIUtil.ColorCell(cell25, text6, "white");
                    else if (text6 == "False Positive")
                    {
                        OfficeWordAPIUtil.ColorCell(cell23, string.Empty, "white");
                        OfficeWordAPIUtil.ColorCell(cell25, string.Empty, "white");
                    }
                    else if (text6 == "Log")
                    {
                        OfficeWordAPIUtil.ColorCell(cell23, "disabled", "white");
                        OfficeWordAPIUtil.ColorCell(cell25, "disabled", "white");
                    }
                    OfficeWordAPIUtil.SetTableFontSize(table2, 18);
                    doc.Body.Add(table2);
                    // Two empty paragraphs follow every table; when the next table belongs to the
                    // same host, the size-8 spacer is added before it as well.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    tableCount++;
                }
            }
        }
    }
}
