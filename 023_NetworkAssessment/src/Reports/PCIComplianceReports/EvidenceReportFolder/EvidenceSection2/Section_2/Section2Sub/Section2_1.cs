/*
 * Writes the PCI DSS default-credential evidence for requirement 2.1 into a Word document.
 * AddReportSection adds a bookmark, a heading and a bordered requirement box, then calls
 * AddDefaultPwdTestTables. That method splits the default-password scan records into two groups,
 * by whether a printers row references each one, and passes each non-empty group to
 * AddDefaultPwdTestTable. AddDefaultPwdTestTable writes one four-column table per group, reads
 * each record's test result from defaultPwdTests, and updates a shared failure counter and the
 * caller's hasIssues/areMitigated flags by reference. Once the tables are written, the counter's
 * final value decides whether a red issue paragraph or a compliance paragraph closes the section.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Data;
using SqliteHelper = NetworkAssessment.SQLite.Data.SqliteHelper;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_2.Section2Sub
{
    class Section2_1
    {
        /// <summary>
        /// Category key for every IL8NHelper._getstring call in this class; the third argument of
        /// each call is the default English text.
        /// </summary>
        private static string category = "Section2_1";
        /// <summary>
        /// Category label passed with the requirement paragraph to GetPCiDssRequirementParagraph.
        /// </summary>
        private static string Maincategory = "Evidence Report";

        /// <summary>
        /// Writes the section in document order. surveys is not read here. hasIssues is only ever
        /// set to true and areMitigated only to false, either here or in the table methods, so the
        /// caller's incoming values survive only when no test failed.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            // The bookmark comes before the heading so that it marks the start of the section.
            OfficeWordAPIUtil.AddBookmark("Section2.2.1", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            //add section heading
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.2.1 - Always change vendor-supplied defaults and remove or disable unnecessary default accounts"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


            // create bordered text box with requirement and guidance pulled from the survey
            List<Paragraph> pciTextBox = new List<Paragraph>();
            Paragraph requirementParagraph = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "2.1"), IL8NHelper._getstring(category, "S3", "Always change vendor-supplied defaults and remove or disable unnecessary default accounts before installing a system on the network."), Maincategory);
            // Unlike Section2_2_1, the guidance here is a plain left-aligned paragraph and is not
            // built with GetPCiDssGuidanceParagraph.
            Paragraph guidanceParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "This applies to ALL default passwords, including but not limited to those used by operating systems, software that provides security services, application and system accounts, point-of-sale (POS) terminals, payment applications, Simple Network Management Protocol (SNMP) community strings, etc.)."), HorizontalAlignmentType.LEFT);

            pciTextBox.Add(requirementParagraph);
            // An empty paragraph separates the requirement from the guidance inside the bordered
            // block.
            pciTextBox.Add(new Paragraph());
            pciTextBox.Add(guidanceParagraph);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, pciTextBox);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //add rest of section
            int failedPwdTestCount = 0;
            // The counter starts at zero and is incremented once per failed test across both the
            // Network Devices and Printers tables, so it alone selects the summary below.
            AddDefaultPwdTestTables(doc, ad, ref failedPwdTestCount, ref hasIssues, ref areMitigated);
            // Example: two failures in Network Devices and one in Printers leave the count at 3,
            // so the red paragraph is written. Zero failures give the compliance paragraph, and
            // that includes the case with no scan records, where no table is written at all.
            if (failedPwdTestCount > 0)
            {
                Paragraph issuesParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "One or more system components contain Login accounts and/or passwords using vendor-supplied defaults. Remediate these issues immediately to prevent security vulnerabilities that can enable malicious individuals to access one more system components within the Cardholder Data Environment."), HorizontalAlignmentType.LEFT, true, true);
                OfficeWordAPIUtil.SetParagraphTextColor(issuesParagraph, "red");
                doc.Body.Add(issuesParagraph);
                // The flags are also set here, so they agree with the same count that chose the
                // red paragraph.
                hasIssues = true;
                areMitigated = false;
            }
            else
            {
                // Reached only when no test result compared equal to "failed".
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "The system component(s) default user accounts and system parameters have been disabled or removed in compliance with this requirement."), HorizontalAlignmentType.LEFT, true, false);
            }
        }

        /// <summary>
        /// Sorts the records from GetDefaultPwdTestsIpAndHostnameOnly by whether any printers row
        /// has their id as scanRecordId. A count of zero puts a record in nondevicescans; one or
        /// more puts it in devicescans.
        /// </summary>
        public static void AddDefaultPwdTestTables(WordDocument doc, AssessmentData ad, ref int failedPwdTestCount, ref bool hasIssues, ref bool areMitigated)
        {
            List<SqlScanRecord> nondevicescans = new List<SqlScanRecord>();
            List<SqlScanRecord> devicescans = new List<SqlScanRecord>();
            //check for devices
            List<SqlScanRecord> scans = ad.GetDefaultPwdTestsIpAndHostnameOnly();
            foreach (SqlScanRecord scan in scans)
            {
                // GetCountFromTable fills nrows by reference. Resetting it for each scan keeps one
                // record's count from carrying into the next.
                int nrows = 0;
                ad.db.GetCountFromTable("printers", "scanRecordId = " + scan.id.ToString(), ref nrows);
                if (nrows == 0)
                {
                    nondevicescans.Add(scan);
                }
                else
                {
                    devicescans.Add(scan);
                }
            }

            // Each table is written only when its group is non-empty, so a report with no printer
            // scans has no Printers heading. Records without a printers row come first, under the
            // unlocalized title Network Devices.
            if (nondevicescans.Count > 0)
            {
                AddDefaultPwdTestTable(doc, ad, nondevicescans, "Network Devices", ref failedPwdTestCount, ref hasIssues, ref areMitigated);
            }
            if (devicescans.Count > 0)
            {
                AddDefaultPwdTestTable(doc, ad, devicescans, "Printers", ref failedPwdTestCount, ref hasIssues, ref areMitigated);
            }
        }

        /// <summary>
        /// Overload for callers that don't track issue state. It passes throwaway locals for
        /// hasIssues and areMitigated, so only failedPwdTestCount reaches the caller.
        /// </summary>
        public static void AddDefaultPwdTestTable(WordDocument doc, AssessmentData ad, List<SqlScanRecord> list, string tableTitle, ref int failedPwdTestCount)
        {
            bool temp1 = false;
            bool temp2 = true;
            AddDefaultPwdTestTable(doc, ad, list, tableTitle, ref failedPwdTestCount, ref temp1, ref temp2);
        }

        /// <summary>
        /// Writes an optional heading, a header row and one data row per scan record, then appends
        /// the table to the body. failedPwdTestCount is never reset, so successive calls add to the
        /// same counter.
        /// </summary>
        public static void AddDefaultPwdTestTable(WordDocument doc, AssessmentData ad, List<SqlScanRecord> list, string tableTitle, ref int failedPwdTestCount, ref bool hasIssues, ref bool areMitigated)
        {
            // A null or empty title skips the heading and its spacer, and the table follows
            // directly.
            if (!String.IsNullOrEmpty(tableTitle))
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, tableTitle, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Table table = OfficeWordAPIUtil.BasicTable();

            // Four equal percentage widths. The same array sizes both header and data cells so the
            // columns line up.
            int[] columnWidths = new int[] { 25, 25, 25, 25 }; //pct

            Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "IP Address"), HorizontalAlignmentType.LEFT, true, false, false, columnWidths[0], "center");
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "System Component Name"), HorizontalAlignmentType.LEFT, true, false, false, columnWidths[1], "center");
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Details"), HorizontalAlignmentType.LEFT, true, false, false, columnWidths[2], "center");
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Login with Vendor Defaults Passed/Failed"), HorizontalAlignmentType.LEFT, true, false, false, columnWidths[3], "center");

            Row row1 = new Row();
            row1.Add(cell1);
            row1.Add(cell2);
            row1.Add(cell3);
            row1.Add(cell4);
            Row headerRow = OfficeWordAPIUtil.AddHeaderRowToTable(table, row1);
            OfficeWordAPIUtil.RowAddMargin(row1);

            foreach (SqlScanRecord pwdTest in list)
            {
                DataTable pwdTests = new DataTable();
                // Selects the defaultPwdTests rows for this scan record by building the id into
                // the SQL text. Only the first returned row is used.
                ad.db.GetDataTable("select * from defaultPwdTests where scanRecordId = " + pwdTest.id.ToString(), ref pwdTests);

                DataRow pwdTest_row = pwdTests.Rows[0];

                // Each of these strings is later compared with "", and only non-empty values are
                // printed.
                string result = SqliteHelper.GetStringFromDataRow(pwdTest_row, "result");
                string protocol = SqliteHelper.GetStringFromDataRow(pwdTest_row, "protocol");
                string user = SqliteHelper.GetStringFromDataRow(pwdTest_row, "user");
                string pwd = SqliteHelper.GetStringFromDataRow(pwdTest_row, "pwd");

                Paragraph ipParagraph = OfficeWordAPIUtil.CreateParagraph(pwdTest.Ip, HorizontalAlignmentType.LEFT);
                Paragraph hostnameParagraph = OfficeWordAPIUtil.CreateParagraph(pwdTest.hostname, HorizontalAlignmentType.LEFT);
                Paragraph detailsParagraph = new Paragraph();
                Paragraph passFailParagraph = new Paragraph();

                // result is lower-cased before the comparison, so "Failed" and "FAILED" both count
                // as failures. Any other value, including an empty one, is shown as Passed.
                if (result.ToLower() == "failed")
                {
                    failedPwdTestCount++;
                    // With no protocol, the Details cell keeps the empty paragraph created above.
                    if (protocol != "")
                    {
                        detailsParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Protocol: ") + protocol.ToUpper(), HorizontalAlignmentType.LEFT);
                    }
                    passFailParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Failed"), HorizontalAlignmentType.LEFT);
                    OfficeWordAPIUtil.SetParagraphTextColor(passFailParagraph, "red");
                    // Set for each failed row; a later passing row never clears them.
                    hasIssues = true;
                    areMitigated = false;
                }
                else
                {
                    passFailParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Passed"), HorizontalAlignmentType.LEFT);
                }

                //Create cells out of our paragraph items and get back table stuff
                Cell cell1_1 = OfficeWordAPIUtil.CreateCell(ipParagraph, columnWidths[0]);
                Cell cell2_2 = OfficeWordAPIUtil.CreateCell(hostnameParagraph, columnWidths[1]);
                Cell cell3_3 = OfficeWordAPIUtil.CreateCell(detailsParagraph, columnWidths[2]);
                Cell cell4_4 = OfficeWordAPIUtil.CreateCell(passFailParagraph, columnWidths[3]);

                //Add cells into table
                Row row1_1 = new Row();
                row1_1.Add(cell1_1);
                row1_1.Add(cell2_2);
                row1_1.Add(cell3_3);

                row1_1.Add(cell4_4);
                OfficeWordAPIUtil.AddRowToTable(table, row1_1, 1);

                // User and password lines are appended after the row is in the table. They reach
                // the Details cell through Content index 2 (the third column) and land under the
                // protocol line.
                if (result.ToLower() == "failed")
                {
                    Cell cell33q = (Cell)(row1_1.Content[2]);
                    if (user != "")
                    {
                        cell33q.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "User: ") + user, HorizontalAlignmentType.LEFT));
                    }
                    if (pwd != "")
                    {
                        cell33q.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S15", "Pwd: ") + pwd, HorizontalAlignmentType.LEFT));
                    }
                }

            }

            // The table is appended even when every row passed; the empty paragraph spaces it from
            // what follows.
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

        }
    }
}
