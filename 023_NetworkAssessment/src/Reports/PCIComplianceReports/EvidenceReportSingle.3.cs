/*
 * Builds two Word tables for an evidence report: one with default-password login test results per
 * scanned host, read from the defaultPwdTests database table, and one with startup applications,
 * services or listening protocols per server, taken from survey topics. Both start with a
 * four-column header row of localized strings at equal 25% widths, then add data rows. Both report
 * findings through ref flags: a failed login test, or a topic answered "NO", sets hasIssues to
 * true and areMitigated to false. Neither method ever sets them back, so a caller can collect
 * results over several calls. The password table goes straight into the document body, while the
 * function table is returned for the caller to place.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Settings;
using Independentsoft.Office.Word.Tables;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Data;
using Bullet = Independentsoft.Office.Word.Bullet;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle
    {
        /// <summary>
        /// Adds an optional heading and then a table with one row per scan record.
        /// failedPwdTestCount goes up once for each failed record, so three records with two
        /// failures turn a starting count of 0 into 2.
        /// </summary>
        public static void AddDefaultPwdTestTable(WordDocument doc, AssessmentData ad, List<SqlScanRecord> list, string tableTitle, ref int failedPwdTestCount, ref bool hasIssues, ref bool areMitigated)
        {
            string IL8NPanel = "Section2_1";

            // A null or empty title skips both the heading and the spacer paragraph after it.
            if (!string.IsNullOrEmpty(tableTitle))
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, tableTitle, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Table createdTable = OfficeWordAPIUtil.BasicTable();
            // The same widths are used for the header cells and for every data cell, so the
            // columns line up.
            int[] StandardCellPercentages = { 25, 25, 25, 25};

            Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(IL8NPanel, "S7", "IP Address"), HorizontalAlignmentType.Center, true, false, false, StandardCellPercentages[0], "center");
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(IL8NPanel, "S8", "System Component Name"), HorizontalAlignmentType.Center, true, false, false, StandardCellPercentages[1], "center");
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(IL8NPanel, "S9", "Details"), HorizontalAlignmentType.Center, true, false, false, StandardCellPercentages[2], "center");
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(IL8NPanel, "S10", "Login with Vendor Defaults Passed/Failed"), HorizontalAlignmentType.Center, true, false, false, StandardCellPercentages[3], "center");

            Row firstRow = new Row();
            firstRow.Add(cell1);
            firstRow.Add(cell2);
            firstRow.Add(cell3);
            firstRow.Add(cell4);

            Row headerRow = OfficeWordAPIUtil.AddHeaderRowToTable(createdTable, firstRow, 0);
            OfficeWordAPIUtil.RowAddMargin(firstRow);

            #region Add rows of data to the Table

            foreach (SqlScanRecord sql in list)
            {
                //check if pwd test with this scanRecord passed
                DataTable tmpTable = new DataTable();
                // The test result is looked up by the record's id, and only the first row returned
                // is read.
                ad.db.GetDataTable("select * from defaultPwdTests where scanRecordId = " + sql.id.ToString(), ref tmpTable);
                DataRow dr = tmpTable.Rows[0];

                string result = dr.GetStringFromDataRow("result");
                string protocol = dr.GetStringFromDataRow("protocol");
                string user = dr.GetStringFromDataRow("user");
                string pwd = dr.GetStringFromDataRow("pwd");

                Paragraph p1 = OfficeWordAPIUtil.CreateParagraph(sql.Ip);
                Paragraph p2 = OfficeWordAPIUtil.CreateParagraph(sql.hostname);
                // p3 and p4 start empty, so a passed test, or a failed test with no protocol,
                // leaves the Details cell blank.
                Paragraph p3 = new Paragraph();
                Paragraph p4 = new Paragraph();
                // The result is lowercased before the comparison, so "FAILED" and "Failed" both
                // count as failures. Any other value, including an empty one, is shown as passed.
                if (result.ToLower() == "failed")
                {
                    failedPwdTestCount = failedPwdTestCount + 1;
                    if (protocol != "")
                    {
                        p3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(IL8NPanel, "S11", "Protocol: ") + protocol.ToUpper());
                    }
                    p4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(IL8NPanel, "S12", "Failed"));
                    OfficeWordAPIUtil.SetParagraphTextColor(p4, "red");
                    hasIssues = true;
                    areMitigated = false;
                }
                else
                {
                    p4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(IL8NPanel, "S13", "Passed"));
                }
                Cell cellt1 = OfficeWordAPIUtil.CreateCell(p1, StandardCellPercentages[0]);
                Cell cellt2 = OfficeWordAPIUtil.CreateCell(p2, StandardCellPercentages[1]);
                Cell cellt3 = OfficeWordAPIUtil.CreateCell(p3, StandardCellPercentages[2]);
                Cell cellt4 = OfficeWordAPIUtil.CreateCell(p4, StandardCellPercentages[3]);

                Row tableRows = new Row();
                tableRows.Add(cellt1);
                tableRows.Add(cellt2);
                tableRows.Add(cellt3);
                tableRows.Add(cellt4);

                OfficeWordAPIUtil.AddRowToTable(createdTable, tableRows, 1);

                //create the df login info if the test failed:
                if (result.ToLower() == "failed")
                {
                    // The user and password lines go into the Details cell, at index 2, after the
                    // row has been added. This puts them below the protocol line. Each line is
                    // written only when its value is not empty.
                    Cell dfCell = tableRows.Content[2] as Independentsoft.Office.Word.Tables.Cell;
                    if (user != "")
                    {
                        dfCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(IL8NPanel, "S14", "User: ") + user));
                    }
                    if (pwd != "")
                    {
                        dfCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(IL8NPanel, "S15", "Pwd: ") + pwd));
                    }
                }
            }
            #endregion

            // The table is attached to the body only after all rows are filled, and one empty
            // paragraph follows it.
            doc.Body.Add(createdTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        //functionName is either: "Startup" "Service" or "Listen"
        private static Independentsoft.Office.Word.Tables.Table GetFunctionTable(Dictionary<int, Topic> functionDictionary, string functionName, Survey.Model.Survey necessaryServicesSurvey, ref bool hasIssues, ref bool areMitigated)
        {
            // GetFunctionTable builds a server table for one function kind from the
            // necessary-services survey. The third column lists that kind's entries, and the
            // fourth holds the matching answer from functionDictionary.
            string IL8NPanel = "Section2_2_2";

            Independentsoft.Office.Word.Tables.Table createdTable = OfficeWordAPIUtil.BasicTable();
            int[] StandardCellPercentages = { 25, 25, 25, 25 };

            Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(IL8NPanel, "S1", "IP Address"), HorizontalAlignmentType.Center, true, false, false, StandardCellPercentages[0], "center");
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(IL8NPanel, "S2", "Server Name"), HorizontalAlignmentType.Center, true, false, false, StandardCellPercentages[1], "center");
            // The default is a blank cell. functionName is matched case-sensitively, so a value
            // other than the three checked names leaves the third header empty.
            Cell cell3 = new Cell();
            if (functionName.Equals("Startup")) 
            { 
                cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(IL8NPanel, "S3", "Startup Applications"), HorizontalAlignmentType.Center, true, false, false, StandardCellPercentages[2], "center"); 
            }
            if (functionName.Equals("Service"))
            {
                cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(IL8NPanel, "S12", "Windows Services"), HorizontalAlignmentType.Center, true, false, false, StandardCellPercentages[2], "center");
            }
            if (functionName.Equals("Listen"))
            {
                cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(IL8NPanel, "S14", "Listening Protocols"), HorizontalAlignmentType.Center, true, false, false, StandardCellPercentages[2], "center");
            }
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(IL8NPanel, "S4", "Server Function"), HorizontalAlignmentType.Center, true, false, false, StandardCellPercentages[3], "center");

            Row firstRow = new Row();
            firstRow.Add(cell1);
            firstRow.Add(cell2);
            firstRow.Add(cell3);
            firstRow.Add(cell4);

            OfficeWordAPIUtil.AddHeaderRowToTable(createdTable, firstRow, 0);
            OfficeWordAPIUtil.RowAddMargin(firstRow);

            // Maps the id from a topic's first tag to the row built for it. Topics that share an
            // id therefore merge into one row instead of adding duplicates.
            Dictionary<int, Row> rowsById = new Dictionary<int, Row>();
            #region Add rows of data to the Table

            foreach (Category category in necessaryServicesSurvey.Categories)
            {
                foreach (Topic topic in category.Topics)
                {
                    // Topics are matched by name prefix and need at least four tags: id,
                    // parameter, server name and IP address, in that order.
                    if (topic.Name.StartsWith(functionName) && topic.Tags.Count > 3)
                    {
                        
                        try
                        {
                            // A non-numeric first tag makes Convert.ToInt32 throw. The outer catch
                            // logs it, and that topic is skipped.
                            int id = Convert.ToInt32(topic.Tags[0]);
                            string parameter = topic.Tags[1];
                            string serverName = topic.Tags[2];
                            string ipAddress = topic.Tags[3];

                            //Also check out functionDictionary to see if there is a response
                            string functionResponse = string.Empty;
                            // The Server Function column uses the functionDictionary entry with
                            // the same id, but only when that entry also has at least four tags.
                            // Otherwise the cell stays empty.
                            if(functionDictionary.ContainsKey(id))
                            {
                                Topic functionTopic = functionDictionary[id];
                                if (functionTopic.Tags.Count > 3)
                                {
                                    functionResponse = functionTopic.Response;
                                }
                            }
                            //Check if there is already a row for it, If so add the parameter to the already created row
                            if (!rowsById.ContainsKey(id))
                            {
                                Row tableServicesRow = new Row();
                                Cell ipaddressCell = new Cell();
                                Cell domainCell = new Cell();
                                Cell servicesCell = new Cell();
                                Cell smtpCell = new Cell();

                                ipaddressCell = OfficeWordAPIUtil.CreateCell(ipAddress, HorizontalAlignmentType.Center, false, false, false, StandardCellPercentages[0]);
                                domainCell = OfficeWordAPIUtil.CreateCell(serverName, HorizontalAlignmentType.Center, false, false, false, StandardCellPercentages[1]);
                                servicesCell = OfficeWordAPIUtil.CreateCell(parameter, HorizontalAlignmentType.Center, false, false, false, StandardCellPercentages[2]);
                                smtpCell = OfficeWordAPIUtil.CreateCell(functionResponse, HorizontalAlignmentType.Center, false, false, false, StandardCellPercentages[3]);

                                tableServicesRow.Add(ipaddressCell);
                                tableServicesRow.Add(domainCell);
                                tableServicesRow.Add(servicesCell);
                                tableServicesRow.Add(smtpCell);

                                OfficeWordAPIUtil.AddRowToTable(createdTable, tableServicesRow, 1);

                                // Every new row first gets the table text color. A "NO" response
                                // in any case then recolors it red and raises the flags. Only the
                                // first topic seen for an id decides this, because later topics
                                // with the same id only add text to the row.
                                OfficeWordAPIUtil.ColorRowText(tableServicesRow, "tabletext");
                                if (topic.Response.ToUpper() == "NO")
                                {
                                    OfficeWordAPIUtil.ColorRowText(tableServicesRow, "red");
                                    hasIssues = true;
                                    areMitigated = false;
                                }

                                rowsById.Add(id, tableServicesRow);

                            }
                            //Add to the parameter list to the existing row
                            else
                            {
                                // A later topic with a known id adds its parameter as a new
                                // paragraph in the third cell. The IP, server name and function
                                // response from the first topic stay as they were. A failure here
                                // is swallowed without logging.
                                Row row = rowsById[id];
                                try
                                {
                                    Independentsoft.Office.Word.Tables.Cell parameterCell = row.Content[2] as Independentsoft.Office.Word.Tables.Cell;
                                    Paragraph parameterParagraph = OfficeWordAPIUtil.CreateParagraph(parameter);
                                    parameterCell.Content.Add(parameterParagraph);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any other failure while handling a topic is logged, and the loop
                            // goes on to the next topic. Rows already added stay in the table.
                            ReportLogger.Log("Error adding cell: " + ex);
                        }
                    }
                }
            }
            #endregion
            // The table is not yet attached to any document. It is empty except for the header
            // when no topic matches.
            return createdTable;
        }
    }
}
