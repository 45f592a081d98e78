/*
 * Writes the report section for PCI DSS requirement 2.1 (vendor default passwords) into a Word
 * document. AddReportSection adds a bookmark, a heading and a bordered requirement block, then
 * calls AddDefaultPwdTestTables with a failure counter passed by reference. That method takes the
 * scan records from the assessment data and sorts them into network devices and printers by
 * counting matching rows in the printers table. It builds one table for each group that has
 * records, through AddDefaultPwdTestTable. Each failed row adds one to the shared counter, and
 * AddReportSection uses the final count to choose between a red remediation paragraph and a
 * compliance paragraph.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Data;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// Holds no state; every member is static and writes straight into the WordDocument passed in,
    /// so the order of calls is the order of content in the document.
    /// </summary>
    public static class DssSection2_1
    {
        public static void
        AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad)
        {
            // The bookmark name and the heading both read 2.2.1, while the bordered block below
            // cites requirement 2.1.
            OfficeApiUtil.AddBookmark("Section2.2.1", doc);
            OfficeApiUtil.
            AddParagraph(doc, "2.2.1\tAlways change vendor-supplied defaults and remove or disable unnecessary default accounts", "Heading31", PciEvidence._defaultFontName);

            // The requirement text, an empty spacer paragraph and the guidance text are gathered
            // first and then written together as one bordered block.
            List<Independentsoft.Office.Word.Paragraph> borderedTextParagraphs = new List<Independentsoft.Office.Word.Paragraph>();
            Independentsoft.Office.Word.Paragraph borderedRequirementParagraph = OfficeApiUtil.GetPCiDssRequirementParagraph("2.1", "Always change vendor-supplied defaults and remove or disable unnecessary default accounts before installing a system on the network.", PciEvidence._defaultFontName, 22);
            Independentsoft.Office.Word.Paragraph borderedGuide1Paragraph = OfficeApiUtil.GetParagraph("This applies to ALL default passwords, including but not limited to those used by operating systems, software that provides security services, application and system accounts, point-of-sale " + "(POS) terminals, payment applications, Simple Network Management Protocol (SNMP) community strings, etc.).", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22);
            borderedTextParagraphs.Add(borderedRequirementParagraph);
            borderedTextParagraphs.Add(new Independentsoft.Office.Word.Paragraph());
            borderedTextParagraphs.Add(borderedGuide1Paragraph);
            OfficeApiUtil.AddBorderedTextBlock(doc, borderedTextParagraphs);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // Starts at zero and the table builders raise it once per failed test row. A value of
            // zero after both tables selects the compliance paragraph below, and that includes the
            // case where there are no scan records at all.
            int failedPwdTestCount = 0;
            AddDefaultPwdTestTables(doc, ad, ref failedPwdTestCount);
            if (failedPwdTestCount > 0)
            {
                OfficeApiUtil.AddParagraph(doc, "One or more system components contain Login accounts and/or passwords using vendor-supplied defaults. Remediate these issues immediately to prevent security vulnerabilities that can enable malicious individuals to access one more system components within the Cardholder Data Environment.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true, OfficeApiUtil.redRunColor);
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, "The system component(s) default user accounts and system parameters have been disabled or removed in compliance with this requirement.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, false);
            }
        }

        public static void
        AddDefaultPwdTestTables(WordDocument doc, SQLite.Data.AssessmentData ad, ref int failedPwdTestCount)
        {
            // Each record returned by GetDefaultPwdTestsIpAndHostnameOnly lands in exactly one of
            // these two lists.
            List<SQLite.Data.SqlScanRecord> networkI_hList = new List<Data.SqlScanRecord>();
            List<SQLite.Data.SqlScanRecord> printersList = new List<Data.SqlScanRecord>();
            List<SQLite.Data.SqlScanRecord> allI_hDevicesList = ad.GetDefaultPwdTestsIpAndHostnameOnly();
            foreach (SQLite.Data.SqlScanRecord scanRecord in allI_hDevicesList)
            {
                int count = 0;
                // A record counts as a printer when at least one printers row carries its
                // scanRecordId; a count of zero makes it a network device. Example: a record with
                // id 7 and two printers rows goes to printersList.
                ad.db.GetCountFromTable("printers", "scanRecordId = " + scanRecord.id.ToString(), ref count);
                if (count == 0)
                {
                    networkI_hList.Add(scanRecord);
                }
                else
                {
                    printersList.Add(scanRecord);
                }
            }
            // An empty group produces no title and no table. Network devices always come before
            // printers, and both tables add to the same failure counter.
            if (networkI_hList.Count > 0)
            {
                AddDefaultPwdTestTable(doc, ad, networkI_hList, "Network Devices", ref failedPwdTestCount);
            }
            if (printersList.Count > 0)
            {
                AddDefaultPwdTestTable(doc, ad, printersList, "Printers", ref failedPwdTestCount);
            }
        }

        /// <summary>
        /// Writes a titled four-column table with one row per scan record. It reads that record's
        /// default-password test from defaultPwdTests and adds one to failedPwdTestCount for each
        /// failed result.
        /// </summary>
        public static void
        AddDefaultPwdTestTable(WordDocument doc, SQLite.Data.AssessmentData ad, List<SQLite.Data.SqlScanRecord> list, string tableTitle, ref int failedPwdTestCount)
        {
            OfficeApiUtil.
            AddParagraph(doc, tableTitle, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true);
            Table table = new Table(StandardBorderStyle.BlackSolid);
            table.Width = new Width(TableWidthUnit.Percent, 100);
            table.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            table.Layout = TableLayout.Fixed;
            // The width is split into four equal shares, and the same array is used for every data
            // row so the columns line up with the heading.
            int[] cellWidths = { 25, 25, 25, 25 };
            Row firstRow = OfficeApiUtil.
            AddRowToTable(table, new string[] { "IP Address", "System Component Name", "Details", "Login with Vendor Defaults Passed/Failed"}, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false, cellWidths);
            OfficeApiUtil.
            AddTableHeadingRowRepeat(firstRow);

            HorizontalAlignmentType[] cellAligns = new HorizontalAlignmentType[] { HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified };
            string[] rowFonts = new string[] { PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName };
            int[] fontSizes = new int[] { 22, 22, 22, 22 };
            bool[] boldFont = new bool[] { true, false, false, false };
            bool[] italicFont = new bool[] { false, false, false, false };

            foreach (SQLite.Data.SqlScanRecord sr in list)
            {
                DataTable dt = new DataTable();
                ad.db.GetDataTable("select * from defaultPwdTests where scanRecordId = " + sr.id.ToString(), ref dt);
                // Only the first matching test row is read, so the code expects at least one
                // defaultPwdTests row per scan record; any extra rows for the same record are
                // ignored.
                DataRow dr = dt.Rows[0];
                string result = SQLite.Data.SqliteHelper.GetStringFromDataRow(dr, "result");
                string protocol = SQLite.Data.SqliteHelper.GetStringFromDataRow(dr, "protocol");
                string user = SQLite.Data.SqliteHelper.GetStringFromDataRow(dr, "user");
                string pwd = SQLite.Data.SqliteHelper.GetStringFromDataRow(dr, "pwd");

                Independentsoft.Office.Word.Paragraph ipParagraph = OfficeApiUtil.CreateParagraph(sr.Ip, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false);
                Independentsoft.Office.Word.Paragraph hostnameParagraph = OfficeApiUtil.CreateParagraph(sr.hostname, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false);
                // Both cells start as empty paragraphs, so a passed row or a row with no protocol
                // still supplies four cells to AddRowToTable.
                Independentsoft.Office.Word.Paragraph detailsParagraph = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Paragraph resultParagraph = new Independentsoft.Office.Word.Paragraph();
                // The comparison ignores case, so Failed or FAILED also count as failures; any
                // other value, including an empty string, is reported as Passed.
                if (result.ToLower() == "failed")
                {
                    failedPwdTestCount += 1;
                    if (protocol != "")
                    {
                        detailsParagraph = OfficeApiUtil.CreateParagraph("Protocol: " + protocol.ToUpper(), HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false);
                    }
                    resultParagraph = OfficeApiUtil.CreateParagraph("Failed", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false, OfficeApiUtil.redRunColor);
                }
                else
                {
                    resultParagraph = OfficeApiUtil.CreateParagraph("Passed", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false);
                }
                Row row = OfficeApiUtil.AddRowToTable(table, new Independentsoft.Office.Word.Paragraph[] { ipParagraph, hostnameParagraph, detailsParagraph, resultParagraph }, cellAligns, PciEvidence._defaultFontName, 22, false, false, cellWidths);
                // User and password lines can only be appended once AddRowToTable has built the
                // cells, so the failed check runs again here. Cell index 2 is the Details column,
                // and these lines go below the protocol line.
                if (result.ToLower() == "failed")
                {
                    Cell personnelRoleIdCell = (Cell)row.Content[2];
                    // Empty user or password values are left out, so a failed test with no
                    // protocol, user or pwd leaves the Details cell blank.
                    if (user != "")
                    {
                        personnelRoleIdCell.Add(OfficeApiUtil.CreateParagraph("User: " + user, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false));
                    }
                    if (pwd != "")
                    {
                        personnelRoleIdCell.Add(OfficeApiUtil.CreateParagraph("Pwd: " + pwd, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false));
                    }
                }
            }
            // The table is styled and added to the body only after all rows exist, so it appears
            // directly after the title paragraph written at the start.
            PciEvidence.ApplyBlueTableStyle(table);
            doc.Body.Add(table);
            OfficeApiUtil.AddEmptyParagraph(doc);
        }

    } // END OF CLASS - DssSection2_1
}
