/*
 * Builds two parts of the HIPAA evidence-of-compliance Word document: section 6 (Firewall) and
 * subsection 7.1 (mailbox files on computers). Section 6 calls two other subsection writers and
 * then the external vulnerability scan subsection. That subsection pulls OpenVAS scans and renders
 * a host summary table. It then rewrites each row whose IP appears in an ExternalVulCritical or
 * ExternalVulMedium CCW issue that has a mitigation text, adding a superscript asterisk and the
 * "ccw" text color. Subsection 7.1 drops computers the identification survey marks "HAS EPHI",
 * reads file paths from the hipaaMailFiles table, and writes one row per computer. Everything is
 * appended to doc in call order, so call order sets heading and table order.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        /// <summary>
        /// Writes subsection 6.3: a bordered regulation citation, intro text, the host summary
        /// table, an optional footnote and the high/medium NVT table. When ccwIssue is null, no
        /// host row or total is marked and no footnote is written, because every flag below stays
        /// false.
        /// </summary>
        private static void ExternalVulnerabilityScan(WordDocument doc, AssessmentData ad, Openvas.OpenVasBuilder ovb, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            OfficeWordAPIUtil.AddBookmark("Firewall3", doc, null, null);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S332", "6.3 - External Vulnerability Scan"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph compliance = new Paragraph();
            // The sectional citation run is bold and the description run is plain; both go into
            // one paragraph inside the bordered block.
            Run hipaa = OfficeWordAPIUtil.CreateRun(@IL8NHelper._getstringSectional(_category, "S242", "§164.308(a)(5)(ii)(b): "), true, false, false);
            Run security = OfficeWordAPIUtil.CreateRun(@IL8NHelper._getstring(_category, "S243", "Protection from Malicious Software - Procedures for guarding against, detecting, and reporting malicious software."), false, false, false);
            compliance.Add(hipaa);
            compliance.Add(security);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { compliance });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S335", "As part of our routine procedure to ensure protection from external threats, we have conducted an external vulnerability scan. The following external IP addresses were scanned and accessed:"), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S336", "Host Summary"), HorizontalAlignmentType.Left, true, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // If ovb is not an OpenVas7Builder the cast yields null and the call throws; the
            // exception is logged and scans stays null.
            List<OpenVas7Scan> scans = null;
            try
            {
                scans = (ovb as Openvas.OpenVas7Builder).GetScans();
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error generating document: " + ex.ToString());
            }

            // The JSON round-trip builds new scan objects for the NVT table, separate from the
            // objects handed to the summary table. A null list serializes to "null" and comes back
            // as null.
            List<OpenVas7Scan> scans2 = JsonConvert.DeserializeObject<List<OpenVas7Scan>>(JsonConvert.SerializeObject(scans));
            // One superscript " *" run is created here and added to every host cell that gets
            // marked.
            Run starRun = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            starRun.VerticalAlignment = VerticalAlignment.Superscript;
            // flag6 and flag7 record whether ccwIssue contains an ExternalVulCritical or
            // ExternalVulMedium issue; they gate the per-row lookups below.
            bool flag6 = false;
            bool flag7 = false;
            if (ccwIssue != null)
            {
                flag6 = ccwIssue.Exists((HIPAAIssueUtil.HIPAACCW x) => x.issueCodeId == "ExternalVulCritical");
                flag7 = ccwIssue.Exists((HIPAAIssueUtil.HIPAACCW x) => x.issueCodeId == "ExternalVulMedium");
            }
            // Rows are read by cell index: cell 0 holds the host text, cell 2 the critical count
            // and cell 3 the medium count. Cells 0 to 6 are recolored, so each matched row must
            // have at least seven cells. The last row is treated as the totals row after the loop.
            Independentsoft.Office.Word.Tables.Table table = VulnerbilityScanDetailReport.AddSummaryHostsTable(doc, scans.ToArray(), true);
            // Running sums of the critical and medium counts of marked rows, compared with the
            // totals row once every row has been visited.
            int totalCritical = 0;
            int totalMedium = 0;
            foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
            {
                // Only the first run of the first paragraph in cell 0 is inspected; each Text
                // element in that run is checked as a host entry.
                Independentsoft.Office.Word.Tables.Cell cell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                Paragraph p1 = (Paragraph)cell.Content[0];
                Run r1 = (Run)p1.Content[0];
                foreach (var cElem in r1.GetContentElements())
                {
                    string type = cElem.GetType().ToString();
                    if (cElem is Independentsoft.Office.Word.Text)
                    {
                        Independentsoft.Office.Word.Text t = (Independentsoft.Office.Word.Text)cElem;

                        string cellText = t.Value;
                        string strA = t.Value;
                        string[] splitStrA = strA.Split();
                        if (splitStrA.Length != 0)
                        {
                            cellText = splitStrA[0];
                        }

                        if (flag6)
                        {
                            HIPAAIssueUtil.HIPAACCW hipaaccw2 = ccwIssue.Find((HIPAAIssueUtil.HIPAACCW x) => x.issueCodeId == "ExternalVulCritical");
                            bool flag8 = hipaaccw2.subItems.Exists((HIPAAIssueUtil.HIPAAMitigates x) => x.subItem.Split('/').ToList<string>().Any(z => z == " IP: " + cellText));
                            if (hipaaccw2.subItems.Find((HIPAAIssueUtil.HIPAAMitigates x) => x.subItem.Split('/').ToList<string>().Any(z => z == " IP: " + cellText)).mitigatesText != null)
                            {
                                // Cell 0 is rebuilt rather than edited: a new cell gets the
                                // original text as a bold run at table font size, then the shared
                                // asterisk, and it replaces the old cell in the row.
                                cell = new Independentsoft.Office.Word.Tables.Cell();
                                Paragraph mitip = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false);
                                Run run = OfficeWordAPIUtil.CreateRun(t.Value, true, false, false);
                                run.FontSize = OfficeWordAPIUtil.DefaultTableFontSize;
                                try
                                {
                                    // The critical count in cell 2 is added to totalCritical. A
                                    // blank or non-numeric cell throws in int.Parse and is skipped
                                    // silently, leaving the total unchanged.
                                    int c1 = 0;
                                    string intOnly1 = OfficeWordAPIUtil.TextFromCell((Independentsoft.Office.Word.Tables.Cell)row.Content[2]);
                                    c1 = int.Parse(intOnly1);
                                    totalCritical = totalCritical + c1;
                                }
                                catch (Exception)
                                {
                                }
                                mitip.Add(run);
                                mitip.Add(starRun);
                                cell.Add(mitip);
                                row.Content[0] = cell;
                                // The replacement is a new cell object, so its border is set here.
                                // Then all seven cells of the row get the "ccw" text color.
                                OfficeWordAPIUtil.AddBorderCell((Independentsoft.Office.Word.Tables.Cell)row.Content[0], -1, 1, -1, -1);
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[0], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[1], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[2], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[3], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[4], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[5], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[6], "ccw");
                            }
                        }
                        // The medium branch repeats the match against the ExternalVulMedium issue.
                        // If a host matches both issues, cell 0 is replaced a second time with a
                        // plain new Paragraph instead of CreateParagraph. The row's counts then go
                        // into both totals.
                        if (flag7)
                        {
                            HIPAAIssueUtil.HIPAACCW ccwMD = ccwIssue.Find((HIPAAIssueUtil.HIPAACCW x) => x.issueCodeId == "ExternalVulMedium");
                            bool flag9 = ccwMD.subItems.Exists((HIPAAIssueUtil.HIPAAMitigates x) => x.subItem.Split('/').ToList<string>().Any(z => z == " IP: " + cellText));
                            if (ccwMD.subItems.Find((HIPAAIssueUtil.HIPAAMitigates x) => x.subItem.Split('/').ToList<string>().Any(z => z == " IP: " + cellText)).mitigatesText != null)
                            {
                                cell = new Independentsoft.Office.Word.Tables.Cell();
                                Paragraph mitip = new Paragraph();
                                Run run = OfficeWordAPIUtil.CreateRun(t.Value, true, false, false);
                                run.FontSize = OfficeWordAPIUtil.DefaultTableFontSize;
                                try
                                {
                                    int c1 = 0;
                                    // The medium count in cell 3 is added to totalMedium; a parse
                                    // failure is ignored as in the critical branch.
                                    string intOnly1 = OfficeWordAPIUtil.TextFromCell((Independentsoft.Office.Word.Tables.Cell)row.Content[3]);
                                    c1 = int.Parse(intOnly1);
                                    totalMedium = totalMedium + c1;
                                }
                                catch (Exception)
                                {
                                }
                                mitip.Add(run);
                                mitip.Add(starRun);
                                cell.Add(mitip);
                                row.Content[0] = cell;
                                OfficeWordAPIUtil.AddBorderCell((Independentsoft.Office.Word.Tables.Cell)row.Content[0], -1, 1, -1, -1);
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[0], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[1], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[2], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[3], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[4], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[5], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[6], "ccw");
                            }
                        }
                    }
                }
            }
            if (table != null)
            {
                if (table.Content.Count > 0)
                {
                    // The last row is read as the totals row. Its medium (cell 3) and critical
                    // (cell 2) totals get an asterisk and the "ccw" color only when the total is
                    // positive and equals the sum from marked rows. For example, a critical total
                    // of 4 with marked rows summing to 4 is starred; a sum of 3 is not.
                    Independentsoft.Office.Word.Tables.Row row2 = (Independentsoft.Office.Word.Tables.Row)table.Content[table.Content.Count - 1];
                    // Each total is parsed in its own try block, so a non-numeric medium cell does
                    // not stop the critical check that follows.
                    try
                    {
                        int expected = -1;
                        string intOnly = OfficeWordAPIUtil.TextFromCell((Independentsoft.Office.Word.Tables.Cell)row2.Content[3]);
                        expected = int.Parse(intOnly);
                        if (expected > 0)
                        {
                            if (totalMedium == expected)
                            {
                                OfficeWordAPIUtil.AddAsterisk((Independentsoft.Office.Word.Tables.Cell)row2.Content[3]);
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row2.Content[3], "ccw");
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        int expected = -1;
                        string intOnly = OfficeWordAPIUtil.TextFromCell((Independentsoft.Office.Word.Tables.Cell)row2.Content[2]);
                        expected = int.Parse(intOnly);
                        if (expected > 0)
                        {
                            if (totalCritical == expected)
                            {
                                OfficeWordAPIUtil.AddAsterisk((Independentsoft.Office.Word.Tables.Cell)row2.Content[2]);
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row2.Content[2], "ccw");
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // The table is appended to the body only after all row and total edits, so the
            // rewritten cells are what appear in the document.
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // These flags are broader than flag6 and flag7: each is true when its issue has any
            // sub-item with a mitigation text, whether or not that IP matched a row in the table.
            bool exceptionThreatC = false;
            bool exceptionThreatMD = false;

            if (ccwIssue != null)
            {
                bool exists = ccwIssue.Exists((HIPAAIssueUtil.HIPAACCW x) => x.issueCodeId == "ExternalVulCritical");
                if (exists)
                {
                    exceptionThreatC = ccwIssue.Find((HIPAAIssueUtil.HIPAACCW x) => x.issueCodeId == "ExternalVulCritical").subItems.Exists((HIPAAIssueUtil.HIPAAMitigates x) => x.mitigatesText != null);
                }
                bool exists2 = ccwIssue.Exists((HIPAAIssueUtil.HIPAACCW x) => x.issueCodeId == "ExternalVulMedium");
                if (exists2)
                {
                    exceptionThreatMD = ccwIssue.Find((HIPAAIssueUtil.HIPAACCW x) => x.issueCodeId == "ExternalVulMedium").subItems.Exists((HIPAAIssueUtil.HIPAAMitigates x) => x.mitigatesText != null);
                }
            }
            // The footnote explaining the asterisk is written below the host summary table and
            // again below the NVT table, in the same "ccw" color as the marked cells.
            if ((exceptionThreatC || exceptionThreatMD))
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Left, false, false, false, "ccw", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            // The NVT table receives the copied scan list and ccwIssue, together with the HIPAA
            // module value.
            ComplianceHelper.AddHighOrMediumNvtTable(doc, scans2, false, null, ccwIssue, Survey.Model.Survey.InFormModule.HIPAA);
            if ((exceptionThreatC || exceptionThreatMD))
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Left, false, false, false, "ccw", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }
        /// <summary>
        /// Writes section 6. The three subsection calls run in this order, so the document shows
        /// access authorization, then malicious-software protection, then 6.3. Only the scan
        /// subsection receives ad and ovb; the first two receive onsiteSurvey.
        /// </summary>
        private static void Firewall(WordDocument doc, AssessmentData ad, Survey.Model.Survey onsiteSurvey, Openvas.OpenVasBuilder ovb, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            OfficeWordAPIUtil.AddBookmark("Firewall", doc, null, null);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S337", "6 - Firewall"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            AccessAuthorization(doc, onsiteSurvey, ccwIssue);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            FirewallProtectionAgainstMaliciousSoftware(doc, onsiteSurvey, ccwIssue);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            ExternalVulnerabilityScan(doc, ad, ovb, ccwIssue);
        }
        /// <summary>
        /// Writes subsection 7.1, listing mailbox files stored on computers and leaving out every
        /// computer that the identification survey marks "HAS EPHI".
        /// </summary>
        private static void ApplicationsAndDataCriticalityAnalysis(WordDocument doc, AssessmentData ad, Survey.Model.Survey computerIdentificationSurvey)
        {
            OfficeWordAPIUtil.AddBookmark("Email1", doc, null, null);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S338", "7.1 - Applications and Data Criticality Analysis"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Paragraph compliance = new Paragraph();
            Run hipaa = OfficeWordAPIUtil.CreateRun(@IL8NHelper._getstringSectional(_category, "S339", "§164.308(a)(7)(ii)(e): "), true, false, false);
            Run security = OfficeWordAPIUtil.CreateRun(@IL8NHelper._getstring(_category, "S340", "Assess the relative criticality of specific applications and data in support of other contingency plan components."), false, false, false);
            compliance.Add(hipaa);
            compliance.Add(security);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { compliance });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S341", "Email is stored locally on the following computers that were marked as not having ePHI:"));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Keys are computer ids. Only the keys are read later in this method; the stored
            // choice text is never used.
            Dictionary<int, string> excludedComputers = new Dictionary<int, string>();
            // A tabular survey holds one row per computer inside table-style topics; otherwise
            // each computer has a topic with id CI_1000. Both paths take the computer id from the
            // first tag.
            bool useTable = SurveyHelper.IsSurveyTabular(computerIdentificationSurvey);
            if (useTable)
            {
                foreach (Topic topic in SurveyHelper.GetTopicsWithStyle(computerIdentificationSurvey, SurveyHelper.TopicStyle.Table))
                {
                    foreach (var tpl in SurveyHelper.GetRowsWithResponse(topic, 5))
                    {
                        // Rows without tags are skipped. A tag that is not an integer throws in
                        // Convert.ToInt32, and the empty catch skips that row.
                        if (tpl.Row.Tags.Count < 1) continue;
                        string tag = tpl.Row.Tags[0].ToString();
                        try
                        {
                            int cid = Convert.ToInt32(tag);
                            if (!excludedComputers.ContainsKey(cid))
                            {
                                // The response is upper-cased before comparison, so "Has ePHI" in
                                // any casing excludes the computer; a null response never does.
                                if (tpl.Response != null && tpl.Response.ToUpper() == "HAS EPHI")
                                {
                                    // The value stored is the topic's selected choice, not this
                                    // row's response.
                                    excludedComputers.Add(cid, topic.GetSelectedChoice());
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            } else
            {
                foreach (Topic topic in SurveyHelper.GetTopicWithId(computerIdentificationSurvey, "CI_1000"))
                {
                    if (topic.Tags.Count < 1) continue;
                    string tag = topic.Tags[0];
                    try
                    {
                        int cid = Convert.ToInt32(tag);
                        // The first occurrence of an id wins; the ContainsKey check keeps Add from
                        // throwing on a repeated id.
                        if (!excludedComputers.ContainsKey(cid))
                        {
                            // Here the topic's own selected choice decides the exclusion, using
                            // the same case-insensitive comparison as the tabular path.
                            if (topic.GetSelectedChoice() != null && topic.GetSelectedChoice().ToUpper() == "HAS EPHI")
                            {
                                excludedComputers.Add(cid, topic.GetSelectedChoice());
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            

            // Groups file paths from hipaaMailFiles by computer id and drops rows for excluded
            // computers. A computer with no rows gets no entry here, so it gets no table row.
            Dictionary<int, List<string>> mailFiles = new Dictionary<int, List<string>>();
            DataTable table = new DataTable();
            ad.db.GetDataTable("select * from hipaaMailFiles", ref table);
            foreach (DataRow row in table.Rows)
            {
                int computerId = SQLiteDatabase.GetIntFromDataRow(row, "computerId");
                string filename = SQLiteDatabase.GetStringFromDataRow(row, "filename");
                string matchingExtension = SQLiteDatabase.GetStringFromDataRow(row, "matchingExtension");
                if (!excludedComputers.ContainsKey(computerId))
                {
                    if (!mailFiles.ContainsKey(computerId))
                    {
                        mailFiles.Add(computerId, new List<string>());
                    }
                    mailFiles[computerId].Add(filename);
                }
            }

            Independentsoft.Office.Word.Tables.Table mailTable = OfficeWordAPIUtil.BasicTable();
            int[] widths = { 23, 54, 23 };
            // The header cells use widths 23, 54 and 23, and the data cells below use the same
            // values so the columns line up.
            Independentsoft.Office.Word.Tables.Cell cel1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S342", "Computer"), HorizontalAlignmentType.Left, false, false, false, 23);
            Independentsoft.Office.Word.Tables.Cell cel2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S343", "Mailbox Files"), HorizontalAlignmentType.Left, false, false, false, 54);
            Independentsoft.Office.Word.Tables.Cell cel3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S344", "Verified No ePHI sent through Email Account"), HorizontalAlignmentType.Left, false, false, false, 23);
            Independentsoft.Office.Word.Tables.Row row3 = new Independentsoft.Office.Word.Tables.Row();
            row3.Add(cel1);
            row3.Add(cel2);
            row3.Add(cel3);
            OfficeWordAPIUtil.AddHeaderRowToTable(mailTable, row3, 0);

            foreach (int key in mailFiles.Keys)
            {
                List<string> files = mailFiles[key];
                List<Paragraph> paras = new List<Paragraph>();
                List<string> added = new List<string>();
                // Files are listed by file name only and de-duplicated by exact, case-sensitive
                // name. For example, "C:\Mail\a.pst" and "D:\Backup\a.pst" produce a single
                // "a.pst" line. A path that GetFileName rejects is dropped by the empty catch.
                foreach (string file in files)
                {
                    try
                    {
                        string fileName = Path.GetFileName(file);
                        if (added.Contains(fileName)) continue;
                        paras.Add(OfficeWordAPIUtil.CreateParagraph(fileName, HorizontalAlignmentType.Left));
                        added.Add(fileName);
                    }
                    catch (Exception)
                    {
                    }
                }
                // The computer id is looked up again. Each key of the returned dictionary becomes
                // the Computer column of its own row, and every row for that id shows the same
                // file list.
                Dictionary<string, int> computers = ad.GetComputers("id = " + key);
                foreach (string computer in computers.Keys)
                {
                    Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                    Independentsoft.Office.Word.Tables.Cell cell1 = OfficeWordAPIUtil.CreateCell(computer, HorizontalAlignmentType.Left, false, false, false, 23);
                    Independentsoft.Office.Word.Tables.Cell cell2 = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell cell3 = new Independentsoft.Office.Word.Tables.Cell();
                    foreach (Paragraph tmp in paras)
                    {
                        // The first paragraph creates the cell with width 54, and later paragraphs
                        // are appended to it. If no file name survived, cell2 stays an empty new
                        // cell.
                        if (cell2.Content.Count == 0)
                            cell2 = OfficeWordAPIUtil.CreateCell(tmp, 54);
                        else
                            cell2.Add(tmp);
                    }
                    // The verification column is written as a single space, leaving it blank under
                    // its header.
                    cell3 = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Left, false, false, false, 23);
                    row.Content.Add(cell1);
                    row.Content.Add(cell2);
                    row.Content.Add(cell3);
                    OfficeWordAPIUtil.AddRowToTable(mailTable, row, 1);
                }
            }
            // Text sizing and the no-entries call run after every data row has been added, so they
            // act on the finished table before it is appended to the body.
            OfficeWordAPIUtil.TableTextSize(mailTable);
            OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(mailTable, OfficeWordAPIUtil.DefaultTableFontSize);
            doc.Body.Add(mailTable);
        }
    }
}
