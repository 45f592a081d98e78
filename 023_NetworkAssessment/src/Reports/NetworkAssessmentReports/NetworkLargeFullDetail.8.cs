/*
 * Builds two parts of the full-detail Word report: a patch issue table with one or more rows per
 * computer, and a security-and-backup section with one table per domain plus one for computers
 * outside any domain. AddPatchRangesTable turns each Msba entry's issues into rows. It uses
 * GetOverallCritical to choose how the computer's IP and name are styled, and merges those two
 * cells down across that computer's rows. AddSecurityAndBackupSection first gathers the ids of
 * computers marked "Verified Inactive" in a survey worksheet. It then filters each domain's
 * computers by those ids and by Computer.Include, and hands table building to
 * AddSecurityAndBackupTable. After each table it calls AddNAInfoString, which adds a legend
 * paragraph when the table shows the localized N/A text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Utility.Profiling;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail
    {
        /// <summary>
        /// Writes a five-column table (IP, computer name, issue, result, assessment) with one row
        /// for each issue that has a Score. The table is styled and placed through the
        /// PageChunkManager. When data.onlySummary is set, a paragraph follows it that counts the
        /// entries left for the full report.
        /// </summary>
        public static void AddPatchRangesTable(ref WordDocument assessmentDoc, AssessmentData data,
            List<Msba> list, bool isHipaa, PageChunkManager pcm)
        {
            var currTable = OfficeWordAPIUtil.BasicTable();
            // Holds one width per header; both arrays must stay at five entries to match the five
            // cells of each row.
            var colWidths = new[]{10,15,25,25,25};
            
            var headers = new Paragraph[5];
            headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S154", "IP Address"), HorizontalAlignmentType.Center, true, false, false);
            headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S162", "Computer Name"), HorizontalAlignmentType.Center, true, false, false);
            headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S387", "Issue"), HorizontalAlignmentType.Center, true, false, false);
            headers[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S331", "Result"), HorizontalAlignmentType.Center, true, false, false);
            headers[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S386", "Assessment"), HorizontalAlignmentType.Center, true, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(headers, colWidths, "", currTable);

            // Counts every issue of every entry, including issues with a null Score and entries
            // with none, and passes that total with onlySummary to GetMaxRows.
            int sizeOfData = 0;
            foreach (Msba tmp in list)
                sizeOfData += tmp.IssueList.Count;
            
            var rows = ComplianceHelper.GetMaxRows(data.onlySummary, sizeOfData);
            
            var currentCountOfRow = 0;
            var count = 0;
            foreach (Msba item in list)
            {
                // Entries without issues produce no rows and are not counted.
                if (item.IssueList.Count < 1) continue;

                // Computed once per computer from all of its issues; it decides the styling of the
                // IP and name cells on the computer's first row.
                var overall = GetOverallCritical(item.IssueList);

                for (var i = 0; i < item.IssueList.Count; i++)
                {
                    var x = item.IssueList[i];
                    // Issues without a Score produce no row at all.
                    if (x.Score == null) continue;

                    var row = new Row();
                    var ipCell = new Cell();
                    var computerNameCell = new Cell();
                    var issueCell = new Cell();
                    var resultCell = new Cell();
                    var riskCell = new Cell();
                    row.Add(ipCell);
                    row.Add(computerNameCell);
                    row.Add(issueCell);
                    row.Add(resultCell);
                    row.Add(riskCell);
                    
                    OfficeWordAPIUtil.AddRowToTable(currTable, row, 1);

                    // create a flag that holds whether or not to create a row for ip and computer name
                    bool rowCreated = true;
                    // Only the computer's first issue row carries the IP and name text; later rows
                    // only continue the merged cells.
                    if (i == 0)
                    {
                        // overall has only non-critical failures
                        if (overall == 1)
                        {
                            // HIPAA reports use the neutral "tabletext" style rather than red, and
                            // non-critical failures leave the IP and name in regular weight.
                            if (isHipaa)
                            {
                                computerNameCell.Add(OfficeWordAPIUtil.CreateParagraph(item.Computer.ToUpper(), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                                ipCell.Add(OfficeWordAPIUtil.CreateParagraph(item.Ip, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                            else
                            {
                                computerNameCell.Add(OfficeWordAPIUtil.CreateParagraph(item.Computer.ToUpper(), HorizontalAlignmentType.Center, false, false, false, "red"));
                                ipCell.Add(OfficeWordAPIUtil.CreateParagraph(item.Ip, HorizontalAlignmentType.Center, false, false, false, "red"));
                            }
                        }
                        else if (overall == 2)
                        {
                            // A critical failure (overall 2) makes the IP and name bold, red
                            // unless the report is HIPAA.
                            if (isHipaa)
                            {
                                computerNameCell.Add(OfficeWordAPIUtil.CreateParagraph(item.Computer.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                                ipCell.Add(OfficeWordAPIUtil.CreateParagraph(item.Ip, HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                            }
                            else
                            {
                                computerNameCell.Add(OfficeWordAPIUtil.CreateParagraph(item.Computer.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "red"));
                                ipCell.Add(OfficeWordAPIUtil.CreateParagraph(item.Ip, HorizontalAlignmentType.Center, true, false, false, "red"));
                            }
                        }
                        else
                        {
                            // With no failures (overall 0), the IP and name are bold in
                            // "tabletext", whether or not the report is HIPAA.
                            computerNameCell.Add(OfficeWordAPIUtil.CreateParagraph(item.Computer.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                            ipCell.Add(OfficeWordAPIUtil.CreateParagraph(item.Ip, HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                        }
                    }
                    else
                    {
                        // means we should not create a new row for ip and computer name
                        rowCreated = false;
                        // Rows after the first get empty paragraphs, because their cells are
                        // covered by the vertical merge started above.
                        computerNameCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        ipCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    }
                    
                    // Restart opens a vertical merge and Continue joins the row to it. For a
                    // computer with three scored issues, the first row restarts and the next two
                    // continue, so the IP and name show once across all three rows.
                    computerNameCell.VerticallyMergedCell = new VerticallyMergedCell(rowCreated ? MergeCellType.Restart : MergeCellType.Continue);
                    ipCell.VerticallyMergedCell = new VerticallyMergedCell(rowCreated ? MergeCellType.Restart : MergeCellType.Continue);

                    // This match is case-sensitive, unlike GetOverallCritical, which lowercases
                    // the score first.
                    if (x.Score.IndexOf("Failed") >= 0)
                    {
                        var isBold = false;
                        // Critical failures are bold. A score containing both "Failed" and
                        // "non-critical" stays regular weight.
                        if (x.Score.IndexOf("non-critical") < 0) isBold = true;

                        if (isHipaa)
                        {
                            // HIPAA overrides both the bold and the red, so every failed row looks
                            // the same.
                            isBold = false;
                            issueCell.Add(OfficeWordAPIUtil.CreateParagraph(x.Issue, HorizontalAlignmentType.Center, isBold, false, false, "tabletext"));
                            resultCell.Add(OfficeWordAPIUtil.CreateParagraph(x.Score, HorizontalAlignmentType.Center, isBold, false, false, "tabletext"));
                            // The Assessment column shows the issue's Result, while the Result
                            // column shows its Score.
                            riskCell.Add(OfficeWordAPIUtil.CreateParagraph(x.Result, HorizontalAlignmentType.Center, isBold, false, false, "tabletext"));
                        }
                        else
                        {
                            issueCell.Add(OfficeWordAPIUtil.CreateParagraph(x.Issue, HorizontalAlignmentType.Center, isBold, false, false, "red"));
                            resultCell.Add(OfficeWordAPIUtil.CreateParagraph(x.Score, HorizontalAlignmentType.Center, isBold, false, false, "red"));
                            riskCell.Add(OfficeWordAPIUtil.CreateParagraph(x.Result, HorizontalAlignmentType.Center, isBold, false, false, "red"));
                        }
                    }
                    else
                    {
                        // Rows that did not fail are always plain "tabletext", whatever the report
                        // type.
                        issueCell.Add(OfficeWordAPIUtil.CreateParagraph(x.Issue, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        resultCell.Add(OfficeWordAPIUtil.CreateParagraph(x.Score, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        riskCell.Add(OfficeWordAPIUtil.CreateParagraph(x.Result, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }

                    currentCountOfRow++;

                    if (currentCountOfRow > rows) continue;
                }

                count++;
            }

            // apply table style
            OfficeWordAPIUtil.ApplyTableStyle(currTable, 1, true, 0);
            OfficeWordAPIUtil.TableTextSize( currTable);

            // Inserts the finished table through the PageChunkManager, which decides how it is
            // laid out on the page.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, currTable);

            if (data.onlySummary)
            {
                // Subtracts rows from the number of entries. For example, 12 entries and rows of
                // 10 give "2 additional Patch row…", with HasS choosing the ending from num.
                var num = list.Count - rows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    num + " " + 
                    IL8NHelper._getstring("Full Detail Report", "S389", "additional Patch row") +
                    ComplianceHelper.HasS(num, Survey.Model.Survey.InFormModule.NA) + " " +
                    IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                    HorizontalAlignmentType.Center, false, true, false);
            }

            Profiler.Trace("End");
        }

        /// <summary>
        /// Returns 2 if any scored issue failed without being marked non-critical, 1 if the only
        /// failures are non-critical, and 0 otherwise. Issues with a null Score are ignored. For
        /// scores "Passed", "Failed (non-critical)", "Failed", the result becomes 1 at the second
        /// entry and returns 2 at the third.
        /// </summary>
        public static int GetOverallCritical(List<MbsaIssue> list)
        {
            int foundFailed = 0;
            foreach (MbsaIssue issue in list)
            {
                if (issue.Score == null) continue;

                // Lowercasing makes "Failed", "FAILED" and "failed" all count as failures.
                if (issue.Score.ToLower().IndexOf("failed") >= 0)
                {
                    if (issue.Score.ToLower().IndexOf("non-critical") >= 0)
                    {
                        foundFailed = 1;
                    }
                    else
                    {
                        // Returns at once, since no later issue can raise the result above 2.
                        return 2;
                    }

                }
            }


            return foundFailed;
        }


        /// <summary>
        /// Produces one security-and-backup table per domain that has computers left after
        /// filtering, then one more for domainless computers. Each table is also followed by its
        /// N/A legend when needed. Returns the tables in the order they were added.
        /// </summary>
        public static List<Table> AddSecurityAndBackupSection(ref WordDocument assessmentDoc, AssessmentData data,
            Survey.Model.Survey inactiveComputerIdentificationWorksheet,
            bool isHipaa, string[] savedServices, PageChunkManager pcm,
            NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            var securityTables = new List<Table>();

            // Holds the ids of computers confirmed inactive. They are removed from every domain's
            // list and from the domainless list.
            var inactiveCompIds = new List<int>();
            if (inactiveComputerIdentificationWorksheet != null)
            {
                // Tabular worksheets keep one computer per table row; other worksheets keep one
                // computer per "ICI_1000" topic.
                var config = SurveyHelper.IsSurveyTabular(inactiveComputerIdentificationWorksheet);
                if (config)
                {
                    foreach (var topic in SurveyHelper.GetTopicsWithStyle(inactiveComputerIdentificationWorksheet,
                                 SurveyHelper.TopicStyle.Table))
                    {
                        // Reads row responses for each table-style topic, passing 5 to
                        // GetRowsWithResponse.
                        foreach (var rowResponse in SurveyHelper.GetRowsWithResponse(topic, 5))
                        {
                            // Only the exact response "Verified Inactive" marks a computer as
                            // inactive; any other value, including different casing, is ignored.
                            if (!string.IsNullOrEmpty(rowResponse.Response) &&
                                rowResponse.Response == "Verified Inactive")
                            {
                                if (rowResponse.Row.Tags.Count > 0)
                                {
                                    try
                                    {
                                        // The first tag holds the computer id. A tag that won't
                                        // convert throws, and the empty catch just skips that row.
                                        // Contains keeps each id only once.
                                        var id = Convert.ToInt32(rowResponse.Row.Tags[0]);
                                        if (!inactiveCompIds.Contains(id))
                                        {
                                            inactiveCompIds.Add(id);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reads every topic with id "ICI_1000", each carrying its own response and
                    // tags.
                    foreach (var inactiveComputerTopic in
                             SurveyHelper.GetTopicWithId(inactiveComputerIdentificationWorksheet, "ICI_1000"))
                    {
                        if (!string.IsNullOrEmpty(inactiveComputerTopic.Response) &&
                            inactiveComputerTopic.Response == "Verified Inactive")
                        {
                            if (inactiveComputerTopic.Tags.Count > 0)
                            {
                                try
                                {
                                    var id = Convert.ToInt32(inactiveComputerTopic.Tags[0]);
                                    if (!inactiveCompIds.Contains(id))
                                    {
                                        inactiveCompIds.Add(id);
                                    }
                                }
                                catch (Exception e)
                                {
                                }
                            }
                        }
                    }
                }
            }

            // Builds the detect-by-service list from savedServices before any table is made; it is
            // cleared again once all tables are done.
            data.BuildDetectByServiceList(savedServices);

            // Tells AddSecurityAndBackupTable whether it is producing the first table of the
            // section.
            var first = true;

            foreach (var domain in data.domains)
            {
                var computerData = data.GetSortedComputersDataForDomainWithCache(domain.id);
                // Names are collected first and removed after the loops, so the collection is not
                // changed while it is being enumerated.
                var computersToBeRemoved = new List<string>();
                foreach (string computerName in computerData.Keys)
                {
                    var currComputer = computerData[computerName];

                    // Computers that fail Include for the assessment's run date are left out.
                    if (!currComputer.Include(data.runDate))
                    {
                        computersToBeRemoved.Add(computerName);
                    }
                }
                // Checks every inactive id against every computer, so a computer can be listed
                // twice when it is both excluded and inactive.
                foreach (var id in inactiveCompIds)
                {
                    foreach (KeyValuePair<string, Computer> computerX in computerData)
                    {
                        if (computerX.Value.Id == id)
                        {
                            computersToBeRemoved.Add(computerX.Key);
                        }
                    }
                }
                foreach (string computerName in computersToBeRemoved)
                {
                    computerData.Remove(computerName);
                }

                if (computerData.Count > 0)
                {
                    var securityAndBackupTable =
                        AddSecurityAndBackupTable(ref assessmentDoc, data, domain.name.ToUpper(), computerData, first,
                            inactiveCompIds, isHipaa, savedServices, pcm);
                    if (securityAndBackupTable != null)
                    {
                        securityTables.Add(securityAndBackupTable);
                        AddNAInfoString(ref assessmentDoc, securityAndBackupTable);
                    }
                    // Cleared once any domain had computers, even if AddSecurityAndBackupTable
                    // returned null.
                    first = false;
                }
            }

            // Domain id -1 selects computers without a domain. Any exception here is logged, and
            // the tables already built are still returned.
            try
            {
                var computerData =
                    data.GetSortedComputersDataForDomainWithCache(-1);
                var computersToBeRemoved = new List<string>();
                foreach (string computerName in computerData.Keys)
                {
                    var currComputer = computerData[computerName];

                    if (!currComputer.Include(data.runDate))
                    {
                        computersToBeRemoved.Add(computerName);
                    }
                }
                foreach (var id in inactiveCompIds)
                {
                    foreach (KeyValuePair<string, Computer> computerX in computerData)
                    {
                        if (computerX.Value.Id == id)
                        {
                            computersToBeRemoved.Add(computerX.Key);
                        }
                    }
                }
                foreach (string computerName in computersToBeRemoved)
                {
                    computerData.Remove(computerName);
                }

                if (computerData.Count > 0)
                {
                    // The table heading reads either "other" or "no domain", as chosen by the
                    // NetworkLargeFullDetail2 helpers from the passed variables.
                    var securityAndBackupTable = AddSecurityAndBackupTable(ref assessmentDoc, data,
                        NetworkLargeFullDetail2.GetOtherOrNoDomainString(
                            NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables)),
                        computerData, first, inactiveCompIds, isHipaa, savedServices, pcm);
                    if (securityAndBackupTable != null)
                    {
                        securityTables.Add(securityAndBackupTable);
                        AddNAInfoString(ref assessmentDoc, securityAndBackupTable);
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error adding section: " + e);
            }

            // Clears the list built at the start, so it does not carry into later sections.
            data.detectByServiceList.Clear();

            Profiler.Trace("End");

            return securityTables;
        }

        /// <summary>
        /// Scans the table for a cell whose first run text equals the localized N/A string,
        /// checking only the fourth and seventh cells of each row. If one is found, it appends an
        /// empty paragraph and an explanatory N/A line after the table.
        /// </summary>
        public static void AddNAInfoString(ref WordDocument doc, Table thetable)
        {
            var flagAdd = false;
            var file = @"Full Detail Report";
            foreach (Row tableRow in thetable.Content)
            {
                // Once a match is found, the remaining rows are skipped.
                if (flagAdd) continue;
                if (tableRow.Content.Count > 3)
                {
                    // The casts expect the cell's first content to be a Paragraph and that
                    // paragraph's first content to be a Run. Other layouts throw, and only that
                    // first run is examined.
                    var cell = (Cell)tableRow.Content[3];
                    var paragraph = (Paragraph)cell.Content[0];
                    var run = (Run)paragraph.Content[0];

                    foreach (var iy in run.GetContentElements())
                    {
                        var type = iy.GetType().ToString();
                        if (iy is Text)
                        {
                            var text = (Text)iy;
                            var value = text.Value;
                            // Compares exactly against the localized S492 text, so surrounding
                            // spaces or extra words in the cell prevent a match.
                            if (value.Equals(IL8NHelper._getstring(file, "S492", "N/A")))
                            {
                                flagAdd = true;
                                break;
                            }
                        }
                    }
                }
                
                if (flagAdd) continue;
                // The seventh column is checked only in rows with more than six cells.
                if (tableRow.Content.Count > 6)
                {
                    var cell = (Cell)tableRow.Content[6];
                    var paragraph = (Paragraph)cell.Content[0];
                    var run = (Run)paragraph.Content[0];

                    foreach (var iy in run.GetContentElements())
                    {
                        var type = iy.GetType().ToString();
                        if (iy is Text)
                        {
                            var text = (Text)iy;
                            var value = text.Value;
                            if (value.Equals(IL8NHelper._getstring(file, "S492", "N/A")))
                            {
                                flagAdd = true;
                                break;
                            }
                        }
                    }
                }
                
            }

            // The legend is added at most once per table, however many cells show N/A.
            if (flagAdd)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Full Detail Report", "S493", "N/A - No information available."),
                    HorizontalAlignmentType.Center, false, false, false);
            }
            
            Profiler.Trace("End");
        }
    }
}
