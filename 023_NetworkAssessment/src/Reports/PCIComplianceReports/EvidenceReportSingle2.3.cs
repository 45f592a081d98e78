/*
 * Builds Word tables for a PCI evidence report. AddDefaultPwdTestTables splits the
 * default-password scan records by whether any printers row points at them, then calls
 * AddDefaultPwdTestTable once for each non-empty group; that method appends a heading, a
 * four-column result table and an empty paragraph to the document body. GetFunctionTable turns
 * survey topics into a four-column table keyed by a numeric tag and returns it without adding it
 * to the document. The builders share the ref flags hasIssues and areMitigated: they only ever set
 * hasIssues to true and areMitigated to false, so the caller sets the starting values.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Text = Independentsoft.Office.Word.Text;
using Independentsoft.Office.Word.Styles;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle2
    {
        public static int id = 0;
        public static void AddDefaultPwdTestTables(WordDocument doc, AssessmentData ad, ref int failedPwdTestCount, ref bool hasIssues, ref bool areMitigated)
        {
            string section = "Section2_1";
            List<SqlScanRecord> noPrinters = new List<SqlScanRecord>();
            List<SqlScanRecord> printers = new List<SqlScanRecord>();
            // Each record carries only its id, IP and hostname; the id is the key for the printers
            // and defaultPwdTests lookups below.
            List<SqlScanRecord> list = ad.GetDefaultPwdTestsIpAndHostnameOnly();

            foreach (SqlScanRecord item in list)
            {
                int count = 0;
                // Counts the printers rows whose scanRecordId matches this record. For example, a
                // record with id 7 that has one printers row gets count 1 and goes to the Printers
                // group, while a count of 0 puts it under Network Devices.
                ad.db.GetCountFromTable("printers", "scanRecordId = " + item.id.ToString(), ref count);
                if (count == 0)
                {
                    noPrinters.Add(item);
                }
                else
                {
                    printers.Add(item);
                }
            }

            // An empty group produces no heading and no table, so an empty record list adds
            // nothing to the document.
            if (noPrinters.Count > 0)
            {
                AddDefaultPwdTestTable(doc, ad, noPrinters, "Network Devices", ref failedPwdTestCount, ref hasIssues, ref areMitigated);
            }
            if (printers.Count > 0)
            {
                AddDefaultPwdTestTable(doc, ad, printers, "Printers", ref failedPwdTestCount, ref hasIssues, ref areMitigated);
            }
        }
        /// <summary>
        /// Writes one result row per scan record, adds one to failedPwdTestCount for each failed
        /// test, and sets the issue flags. Because the counter is passed by ref, it keeps adding up
        /// across both group calls.
        /// </summary>
        public static void AddDefaultPwdTestTable(WordDocument doc, AssessmentData ad, List<SqlScanRecord> list, string tableTitle, ref int failedPwdTestCount, ref bool hasIssues, ref bool areMitigated)
        {
            string section = "Section2_1";
            // A null or empty title skips the heading and its spacer, and the table follows
            // directly.
            if (!string.IsNullOrEmpty(tableTitle))
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, tableTitle, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            Table item = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // These four equal widths are shared by the header cells and by every data cell, so
            // the columns line up.
            int[] cellWidthPercentages = new int[]{25, 25, 25, 25};

            Cell cStatus = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S7", "IP Address"), 
                HorizontalAlignmentType.Center, isHeader: true, cellWidth: cellWidthPercentages[0], verticalAlignment: "center");
            Cell cStatus2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S8", "System Component Name"), 
                HorizontalAlignmentType.Center, isHeader: true, cellWidth: cellWidthPercentages[1], verticalAlignment: "center");
            Cell cStatus3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S9", "Details"), HorizontalAlignmentType.Center, 
                isHeader: true, cellWidth: cellWidthPercentages[2], verticalAlignment: "center");
            Cell cStatus4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S10", "Login with Vendor Defaults Passed/Failed"),
                HorizontalAlignmentType.Center, isHeader: true, cellWidth: cellWidthPercentages[3], verticalAlignment: "center");
            Row row = new Row();
            row.Add(cStatus);
            row.Add(cStatus2);
            row.Add(cStatus3);
            row.Add(cStatus4);
            Independentsoft.Office.Word.Tables.Row currRow = ReportModernUtil.AddHeaderRowToTableReportModernization(item, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (SqlScanRecord s in list)
            {
                DataTable defaultPwdTestsData = new DataTable();
                // One query runs per record, and the record id is placed directly in the SQL text.
                ad.db.GetDataTable("select * from defaultPwdTests where scanRecordId = " + s.id.ToString(), ref defaultPwdTestsData);

                // Only the first matching row is read, so each record must have at least one
                // defaultPwdTests row.
                DataRow currDefaultPwdTestsData = defaultPwdTestsData.Rows[0];

                string result = SqliteHelper.GetStringFromDataRow(currDefaultPwdTestsData, "result");
                string protocol = SqliteHelper.GetStringFromDataRow(currDefaultPwdTestsData, "protocol");
                string user = SqliteHelper.GetStringFromDataRow(currDefaultPwdTestsData, "user");
                string pwd = SqliteHelper.GetStringFromDataRow(currDefaultPwdTestsData, "pwd");

                Independentsoft.Office.Word.Paragraph c1 = OfficeWordAPIUtil.CreateParagraph(s.Ip, HorizontalAlignmentType.Center, isBold: false, isItalic: false, hasBorder: false);
                Independentsoft.Office.Word.Paragraph c2 = OfficeWordAPIUtil.CreateParagraph(s.hostname, HorizontalAlignmentType.Center, isBold: false, isItalic: false, hasBorder: false);
                Independentsoft.Office.Word.Paragraph c3 = new Paragraph();
                Independentsoft.Office.Word.Paragraph c4 = new Paragraph();
                // The test compares in lowercase, so "Failed" and "FAILED" both count as failures;
                // any other result string is shown as Passed and leaves the flags unchanged.
                if (result.ToLower() == "failed")
                {
                    failedPwdTestCount++;
                    // With an empty protocol the Details cell keeps its blank paragraph. A
                    // protocol such as "ssh" is upper-cased and shows as "Protocol: SSH".
                    if (protocol != "")
                    {
                        c3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S11", "Protocol: ") + protocol.ToUpper(),
                            HorizontalAlignmentType.Center, isBold: false, isItalic: false, hasBorder: false);
                    }
                    c4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S12", "Failed"), HorizontalAlignmentType.Center,
                        isBold: false, isItalic: false, hasBorder: false);
                    OfficeWordAPIUtil.SetParagraphTextColor(c4, "red");
                    hasIssues = true;
                    areMitigated = false;
                }
                else
                {
                    c4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S13", "Passed"), HorizontalAlignmentType.Center, 
                        isBold: false, isItalic: false, hasBorder: false);
                }
                // Only the header cells set centered vertical alignment; the data cells are built
                // from the ready-made paragraphs.
                Cell cell = OfficeWordAPIUtil.CreateCell(c1, cellWidth: cellWidthPercentages[0]);
                Cell cell2 = OfficeWordAPIUtil.CreateCell(c2, cellWidth: cellWidthPercentages[1]);
                Cell cell3 = OfficeWordAPIUtil.CreateCell(c3, cellWidth: cellWidthPercentages[2]);
                Cell cell4 = OfficeWordAPIUtil.CreateCell(c4, cellWidth: cellWidthPercentages[3]);
                Row row2 = new Row();
                row2.Add(cell);
                row2.Add(cell2);
                row2.Add(cell3);
                row2.Add(cell4);
                ReportModernUtil.AddRowToTableReportModernization(item, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                // This repeats the failure test so it can append the user and password lines to
                // the Details cell (Content[2]), stacked below the protocol line. Empty values are
                // left out, so a failed row can end up with only the protocol or nothing at all.
                if (result.ToLower() == "failed")
                {
                    Cell cell5 = (Cell)row2.Content[2];
                    if (user != "")
                    {
                        cell5.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S14", "User: ") + user, HorizontalAlignmentType.Center, isBold: false, isItalic: false, hasBorder: false));
                    }
                    if (pwd != "")
                    {
                        cell5.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S15", "Pwd: ") + pwd, HorizontalAlignmentType.Center, isBold: false, isItalic: false, hasBorder: false));
                    }
                }
            }
            // The table enters the body only after all its rows are built, and one empty paragraph
            // follows to space it from the next content.
            doc.Body.Add(item);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }
        
        /// <summary>
        /// Builds a table from topics whose name starts with functionName and that have at least
        /// four tags. Topics that share the integer in Tags[0] are merged into one row, and the
        /// Server Function column is taken from functionDictionary under the same key.
        /// </summary>
        private static Table GetFunctionTable(Dictionary<int, Survey.Model.Topic> functionDictionary, string functionName, Survey.Model.Survey necessaryServicesSurvey, ref bool hasIssues, ref bool areMitigated)
        {
            string section = "Section2_2_2";

            Table item = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] array = new int[] { 25, 25, 25, 25 };
            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S1", "IP Address"), HorizontalAlignmentType.Center, isHeader: true, cellWidth: array[0], verticalAlignment: "center");
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S2", "Server Name"), HorizontalAlignmentType.Center, isHeader: true, cellWidth: array[1], verticalAlignment: "center");
            Cell cell3 = new Cell();
            // Only "Startup", "Service" and "Listen" give the third column a header. For any other
            // name it stays an empty Cell.
            if (functionName.Equals("Startup"))
            {
                cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S3", "Startup Applications"), HorizontalAlignmentType.Center, isHeader: true, cellWidth: array[2], verticalAlignment: "center");
            }
            if (functionName.Equals("Service"))
            {
                cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S12", "Windows Services"), HorizontalAlignmentType.Center, isHeader: true, cellWidth: array[2], verticalAlignment: "center");
            }
            if (functionName.Equals("Listen"))
            {
                cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S14", "Listening Protocols"), HorizontalAlignmentType.Center, isHeader: true, cellWidth: array[2], verticalAlignment: "center");
            }
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S4", "Server Function"), HorizontalAlignmentType.Center, isHeader: true, cellWidth: array[3], verticalAlignment: "center");
            Row row = new Row();
            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);
            Row currRow = ReportModernUtil.AddHeaderRowToTableReportModernization(item, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            // Maps each tag key to the row already written for it, so that later topics with the
            // same key are added to that row.
            Dictionary<int, Row> dictionary = new Dictionary<int, Row>();
            foreach (Category category in necessaryServicesSurvey.Categories)
            {
                foreach (Survey.Model.Topic topic in category.Topics)
                {
                    // Exactly four tags are needed for indexes 0 to 3 below, so a topic with three
                    // tags or fewer is skipped.
                    if (!topic.Name.StartsWith(functionName) || topic.Tags.Count <= 3)
                    {
                        continue;
                    }
                    try
                    {
                        int key = Convert.ToInt32(topic.Tags[0]);
                        string text = topic.Tags[1];
                        string text2 = topic.Tags[2];
                        string text3 = topic.Tags[3];
                        string text4 = string.Empty;
                        // The Server Function text comes from the Response of the
                        // functionDictionary topic with the same key, and only when that topic has
                        // more than three tags; otherwise the cell is left empty.
                        if (functionDictionary.ContainsKey(key))
                        {
                            Survey.Model.Topic topic2 = functionDictionary[key];
                            if (topic2.Tags.Count > 3)
                            {
                                text4 = topic2.Response;
                            }
                        }
                        // The first topic seen for a key creates the row and decides its color.
                        if (!dictionary.ContainsKey(key))
                        {
                            Row row2 = new Row();
                            Cell cell5 = new Cell();
                            Cell cell6 = new Cell();
                            Cell cell7 = new Cell();
                            Cell cell8 = new Cell();
                            cell5 = OfficeWordAPIUtil.CreateCell(text3, HorizontalAlignmentType.Center, isHeader: false, isBold: false, hasBorder: false, array[0]);
                            cell6 = OfficeWordAPIUtil.CreateCell(text2, HorizontalAlignmentType.Center, isHeader: false, isBold: false, hasBorder: false, array[1]);
                            cell7 = OfficeWordAPIUtil.CreateCell(text, HorizontalAlignmentType.Center, isHeader: false, isBold: false, hasBorder: false, array[2]);
                            cell8 = OfficeWordAPIUtil.CreateCell(text4, HorizontalAlignmentType.Center, isHeader: false, isBold: false, hasBorder: false, array[3]);
                            row2.Add(cell5);
                            row2.Add(cell6);
                            row2.Add(cell7);
                            row2.Add(cell8);
                            ReportModernUtil.AddRowToTableReportModernization(item, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                            // The default table text color is applied first, and a response of
                            // "NO" in any case then turns the whole row red and sets the issue
                            // flags.
                            OfficeWordAPIUtil.ColorRowText(row2, "tabletext");
                            if (topic.Response.ToUpper() == "NO")
                            {
                                OfficeWordAPIUtil.ColorRowText(row2, "red");
                                hasIssues = true;
                                areMitigated = false;
                            }
                            dictionary.Add(key, row2);
                        }
                        else
                        {
                            // A later topic with the same key only adds its Tags[1] text as
                            // another paragraph in the third cell; its response does not affect
                            // color or flags. Any error here is swallowed, and the outer loop
                            // continues.
                            Row row3 = dictionary[key];
                            try
                            {
                                Cell cell9 = (Cell)row3.Content[2];
                                Paragraph item2 = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Center, isBold: false, isItalic: false, hasBorder: false);
                                cell9.Content.Add(item2);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    catch (Exception value)
                    {
                        // Logs the exception and goes on to the next topic, so one bad topic does
                        // not stop the table.
                        ReportLogger.Log("Error adding cell: " + value);
                    }
                }
            }
            // The returned table is not added to any document here; the caller must place it.
            return item;
        }
    }
}
