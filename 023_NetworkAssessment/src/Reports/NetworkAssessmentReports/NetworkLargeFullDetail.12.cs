/*
 * Builds two parts of a Word assessment report: a table of NDT speed-test results, and for each
 * domain one or more tables of detailed computer records. The speed-test table has four columns
 * when the data uses the NDT7 format and five otherwise, the fifth being a slowest-link column.
 * Download and upload values that equal the assessment's stored speed and minimum speed are
 * coloured green and red. AddDetailedServerTable filters each domain's sorted computers by run
 * date and passes the rest to AddDetailedServerTableForDomain, which writes a heading and splits
 * the rows into tables of at most SPLIT_TABLE_AT_ROW_COUNT rows, within an overall row cap. Every
 * table is added through OfficeWordAPIUtil with the caller's PageChunkManager, and a shared
 * firstTable flag controls spacing and the fallback message for an empty section.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility.Profiling;
using static NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// This class controlls the order of the network large full detail
    /// </summary>
    public partial class NetworkLargeFullDetail
    {
        /// <summary>
        /// Writes one speed-test row per Ndt entry in list order, inside a single table, and then
        /// hands that table to the page-chunk logic. The layout depends on whether the assessment
        /// data reports the newer format; the row rules are otherwise the same in both branches.
        /// </summary>
        public static void AddSpeedtestTable(ref WordDocument assessmentDoc, AssessmentData data, List<Ndt> ndtList, PageChunkManager pcm)
        {
            // The whole table layout is chosen once for the report, not per row, so every row in
            // ndtList gets the same column set.
            if (data.HasNewNDT7SpeedTestFormat())
            {
                //new ndt7 format
                Table ndtTable = OfficeWordAPIUtil.BasicTable();
                // These four widths add up to 100, matching the four header paragraphs below; a
                // width and a header must be added or removed together.
                int[] cellWidths = { 40, 30, 15, 15 };
                Paragraph[] headerContents =
                {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S437","NDT Server"), HorizontalAlignmentType.Left, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S369","Location"), HorizontalAlignmentType.Left, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S438","Download"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S439","Upload"), HorizontalAlignmentType.Center, true, false, false)
                };

                OfficeWordAPIUtil.CreateHeaderRow(headerContents, cellWidths, "", ndtTable);


                int count = 1;
                foreach (Ndt row in ndtList)
                {
                    // Each row is guarded on its own, so a row that throws is logged and the loop
                    // continues with the next Ndt entry.
                    try
                    {
                        var tableRow = new Row();
                        var server = new Cell();
                        var location = new Cell();
                        var download = new Cell();
                        var upload = new Cell();
                        tableRow.Add(server);
                        tableRow.Add(location);
                        tableRow.Add(download);
                        tableRow.Add(upload);

                        // The row is attached to the table before its cells receive content, so a
                        // failure while filling the cells below happens after the row is already
                        // in the table.
                        OfficeWordAPIUtil.AddRowToTable(ndtTable, tableRow, 1);

                        // An empty download string marks a run with no result: the server and
                        // location are still shown, and both speed cells get empty paragraphs. A
                        // null download does not equal "" and takes the else branch.
                        if (row.download == "")
                        {
                            //ndtv1

                            server.Add(OfficeWordAPIUtil.CreateParagraph(row.server, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            location.Add(OfficeWordAPIUtil.CreateParagraph(row.location, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            download.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            upload.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        }
                        else
                        {
                            //ndtv2
                            server.Add(OfficeWordAPIUtil.CreateParagraph(row.server, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            location.Add(OfficeWordAPIUtil.CreateParagraph(row.location, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                            var greenRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                            var redRun = OfficeWordAPIUtil.CreateRun("", false, false, false);

                            Paragraph downloadPara = new Paragraph();
                            Paragraph uploadPara = new Paragraph();

                            // Colouring uses exact string equality, not a numeric comparison, so a
                            // value that differs only in formatting is shown as plain text. If
                            // downloadSpeed and downloadSpeedMin hold the same string, for example
                            // when only one test ran, this green check wins because it is tested
                            // first.
                            if (row.download == data.downloadSpeed)
                            {
                                // Only the coloured branches trim the value; the plain branch
                                // below writes row.download unchanged.
                                var toparse = row.download.Trim();

                                // The coloured run goes into a bare new paragraph, without the
                                // center alignment or "tabletext" style that the plain paragraph
                                // receives.
                                greenRun = OfficeWordAPIUtil.CreateRunColor(toparse, false, false, false, "green");
                                downloadPara.Add(greenRun);
                                download.Add(downloadPara);
                            }
                            else if (row.download == data.downloadSpeedMin)
                            {
                                var toparse = row.download.Trim();

                                redRun = OfficeWordAPIUtil.CreateRunColor(toparse, false, false, false, "red");
                                downloadPara.Add(redRun);
                                download.Add(downloadPara);
                            }
                            else
                            {
                                // Values that match neither the stored speed nor the stored
                                // minimum are centred in the table text style.
                                download.Add(OfficeWordAPIUtil.CreateParagraph(row.download, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }

                            // Upload is coloured separately from download, so one row can show a
                            // green download and a red upload.
                            if (row.upload == data.uploadSpeed)
                            {
                                var toparse = row.upload.Trim();

                                greenRun = OfficeWordAPIUtil.CreateRunColor(row.upload, false, false, false, "green");
                                uploadPara.Add(greenRun);
                                upload.Add(uploadPara);
                            }
                            else if (row.upload == data.uploadSpeedMin)
                            {
                                var toparse = row.upload.Trim();

                                redRun = OfficeWordAPIUtil.CreateRunColor(row.upload, false, false, false, "red");
                                uploadPara.Add(redRun);
                                upload.Add(uploadPara);
                            }
                            else
                            {
                                upload.Add(OfficeWordAPIUtil.CreateParagraph(row.upload, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                        }

                        count++;
                    }
                    catch (Exception e)
                    {
                        // The exception text is only logged; nothing is written into the document
                        // for the failed row.
                        ReportLogger.Log("Error adding ndt: " + e);
                    }

                }

                // Text sizing runs after the loop so it applies to the finished table, including
                // every row that was added.
                OfficeWordAPIUtil.TableTextSize(ndtTable);

                //Check the row count to see if the table should be separated
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, ndtTable);

            }
            else
            {
                //old ndt format

                Table ndtTable = OfficeWordAPIUtil.BasicTable();
                // These five widths also add up to 100; the fifth column holds the slowest-link
                // text and needs a matching fifth header.
                int[] cellWidths = { 20, 30, 10, 10, 30 };
                Paragraph[] headerContents =
                {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S437","NDT Server"), HorizontalAlignmentType.Left, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S369","Location"), HorizontalAlignmentType.Left, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S438","Download"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S439","Upload"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S440","Slowest Link in End-to-End Path"), HorizontalAlignmentType.Right, true, false, false)
                };

                OfficeWordAPIUtil.CreateHeaderRow(headerContents, cellWidths, "", ndtTable);


                int count = 1;
                foreach (Ndt row in ndtList)
                {
                    try
                    {
                        var tableRow = new Row();
                        var server = new Cell();
                        var location = new Cell();
                        var download = new Cell();
                        var upload = new Cell();
                        var slowestLink = new Cell();
                        tableRow.Add(server);
                        tableRow.Add(location);
                        tableRow.Add(download);
                        tableRow.Add(upload);
                        tableRow.Add(slowestLink);

                        OfficeWordAPIUtil.AddRowToTable(ndtTable, tableRow, 1);

                        // In the older layout, an empty download also fills the fifth column with
                        // the localized message that the NDT server was offline at the time of the
                        // run.
                        if (row.download == "")
                        {
                            //ndtv1

                            server.Add(OfficeWordAPIUtil.CreateParagraph(row.server, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            location.Add(OfficeWordAPIUtil.CreateParagraph(row.location, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            download.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            upload.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            slowestLink.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S441", "NDT server offline at time of run."), HorizontalAlignmentType.Right, false, false, false, "tabletext"));
                        }
                        else
                        {
                            //ndtv2
                            server.Add(OfficeWordAPIUtil.CreateParagraph(row.server, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            location.Add(OfficeWordAPIUtil.CreateParagraph(row.location, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                            var greenRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                            var redRun = OfficeWordAPIUtil.CreateRun("", false, false, false);

                            Paragraph downloadPara = new Paragraph();
                            Paragraph uploadPara = new Paragraph();

                            if (row.download == data.downloadSpeed)
                            {
                                var toparse = row.download.Trim();

                                greenRun = OfficeWordAPIUtil.CreateRunColor(toparse, false, false, false, "green");
                                downloadPara.Add(greenRun);
                                download.Add(downloadPara);
                            }
                            else if (row.download == data.downloadSpeedMin)
                            {
                                var toparse = row.download.Trim();

                                redRun = OfficeWordAPIUtil.CreateRunColor(toparse, false, false, false, "red");
                                downloadPara.Add(redRun);
                                download.Add(downloadPara);
                            }
                            else
                            {
                                download.Add(OfficeWordAPIUtil.CreateParagraph(row.download, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }

                            if (row.upload == data.uploadSpeed)
                            {
                                var toparse = row.upload.Trim();

                                greenRun = OfficeWordAPIUtil.CreateRunColor(row.upload, false, false, false, "green");
                                uploadPara.Add(greenRun);
                                upload.Add(uploadPara);
                            }
                            else if (row.upload == data.uploadSpeedMin)
                            {
                                var toparse = row.upload.Trim();

                                redRun = OfficeWordAPIUtil.CreateRunColor(row.upload, false, false, false, "red");
                                uploadPara.Add(redRun);
                                upload.Add(uploadPara);
                            }
                            else
                            {
                                upload.Add(OfficeWordAPIUtil.CreateParagraph(row.upload, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                            // Rows with a result show the stored slowest-link text as it is,
                            // right-aligned to match its header.
                            slowestLink.Add(OfficeWordAPIUtil.CreateParagraph(row.slowestLink, HorizontalAlignmentType.Right, false, false, false, "tabletext"));
                        }

                        count++;
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error adding ndt: " + e);
                    }

                }

                OfficeWordAPIUtil.TableTextSize(ndtTable);

                //Check the row count to see if the table should be separated
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, ndtTable);

            }


            // Both layout branches reach this trace, so it runs once per call whichever format was
            // used.
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes the detailed computer section: one block per listed domain that still has
        /// computers after filtering, then one block for computers under domain id -1. If no listed
        /// domain produced a block, a localized note saying nothing was discovered is added
        /// instead.
        /// </summary>
        public static void AddDetailedServerTable(ref WordDocument assessmentDoc, AssessmentData data, string[] savedServices, PageChunkManager pcm, IReportStyle reportStyle, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // Stays true until a listed domain writes its block; it controls the extra blank
            // paragraph before later blocks and the fallback message at the end.
            bool firstTable = true;
            // Serial keys are fetched once, keyed by computer id, and shared by every domain block
            // rather than queried per domain.
            Dictionary<int, List<ProductSerialKey>> productSerials = data.GetProductSerialKeysByComputer();

            //first loop all the listed domains
            foreach (SqlDomain domain in data.domains)
            {
                SortedDictionary<string, Computer> domainComputerDictionary = data.GetSortedComputersDataForDomainWithCache(domain.id);
                // Keys are gathered first and removed in a second loop, because removing entries
                // from a SortedDictionary while enumerating its Keys throws
                // InvalidOperationException.
                List<string> keysToRemove = new List<string>();
                foreach (string key in domainComputerDictionary.Keys)
                {
                    Computer computer = domainComputerDictionary[key];
                    // Computer.Include with the run date decides whether a computer appears;
                    // excluded computers are dropped only from this working dictionary.
                    if (!computer.Include(data.runDate))
                    {
                        keysToRemove.Add(key);
                    }
                }
                foreach (string key in keysToRemove)
                {
                    domainComputerDictionary.Remove(key);
                }
                // A domain whose computers were all excluded gets no heading and no table.
                if (domainComputerDictionary.Count > 0)
                {
                    // The domain name is upper-cased and used as the Heading 2 text of its block.
                    AddDetailedServerTableForDomain(ref assessmentDoc, data, productSerials, domain.name.ToUpper(), domainComputerDictionary, firstTable, savedServices, pcm, reportStyle);
                    firstTable = false;
                }
            }

            //loop the remaining computers and list all the network assessment fields that we do collect
            try
            {
                // Domain id -1 collects the computers that are not part of a listed domain, and
                // they are filtered by run date the same way.
                SortedDictionary<string, Computer> otherDomainComputerDictionary = data.GetSortedComputersDataForDomainWithCache(-1);
                List<string> otherKeysToRemove = new List<string>();
                foreach (string key in otherDomainComputerDictionary.Keys)
                {
                    Computer computer = otherDomainComputerDictionary[key];
                    if (!computer.Include(data.runDate))
                    {
                        otherKeysToRemove.Add(key);
                    }
                }
                foreach (string key in otherKeysToRemove)
                {
                    otherDomainComputerDictionary.Remove(key);
                }
                if (otherDomainComputerDictionary.Count > 0)
                {
                    // The heading for this block comes from GetOtherOrNoDomainString, using the
                    // rename setting held in networkLargeFullDetail2Variables.
                    AddDetailedServerTableForDomain(ref assessmentDoc, data, productSerials, GetOtherOrNoDomainString(GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), otherDomainComputerDictionary, firstTable, savedServices, pcm, reportStyle);
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error adding section: " + e);
            }
            // firstTable is only cleared inside the domain loop, so this check reflects whether
            // any listed domain wrote a block.
            if (firstTable)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S207", "No detailed information discovered."), HorizontalAlignmentType.Left, false, true, false);
            }
            Profiler.Trace("End");
        }


        /// <summary>
        /// Writes a heading followed by as many tables as needed for the given computers, in
        /// sorted-key order. Each table holds at most SPLIT_TABLE_AT_ROW_COUNT rows, and the total
        /// across all tables is limited by ComplianceHelper.GetMaxRows.
        /// </summary>
        public static void AddDetailedServerTableForDomain(ref WordDocument assessmentDoc, AssessmentData data, Dictionary<int, List<ProductSerialKey>> productSerials, string domainName,
            SortedDictionary<string, Computer> computerDictionary, bool firstTable, string[] savedServices, PageChunkManager pcm, IReportStyle reportStyle)
        {

            //Check if this is the first to avoid unnecessary whitespace 
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // One blank paragraph is always written before the heading, so the first block gets
            // one and every later block gets two.
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // The sorted dictionary is copied to a list so rows can be reached by index in key
            // order as count moves across several tables.
            var computers = computerDictionary.ToList();

            //inital function that splits the detailed server tables at a specific SPLIT_TABLE_AT_ROW_COUNT rows.
            int countLowerBound = ComplianceHelper.GetMaxRows(data.onlySummary, computers.Count);
            // count is the position in computers across all chunk tables, not within one table; it
            // is also passed to the row builder.
            int count = 0;
            // Each pass builds one table with its own header row, so a header repeats at the top
            // of every chunk.
            while (count < computers.Count)
            {
                Table detailedComputerOverviewTable = OfficeWordAPIUtil.BasicTable();
                // The five widths add up to 100, and the Analysis column takes most of the width.
                int[] cellWidths = { 11, 14, 10, 6, 59 };

                detailedComputerOverviewTable.Layout = TableLayout.FixedWidth;

                // The cap is checked before the header is built, so reaching the limit exactly at
                // a chunk boundary does not leave an empty table. For example, with a cap of 25
                // and a split size of 20, rows 0 to 19 and 20 to 24 form two tables, and then
                // count 25 stops the loop. A cap of 0 writes the heading with no table.
                if (count + 1 > countLowerBound)
                {
                    break;
                }

                Paragraph[] headerContents =
                {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S162","Computer Name"), HorizontalAlignmentType.Left, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S165","Operating System"), HorizontalAlignmentType.Left, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S203","CPU"), HorizontalAlignmentType.Left, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S204","RAM"), HorizontalAlignmentType.Left, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report","S205","Analysis"), HorizontalAlignmentType.Left, true, false, false)
                };

                OfficeWordAPIUtil.CreateHeaderRow(headerContents, cellWidths, "center", detailedComputerOverviewTable);

                int tableRow = 0;
                // Fills the current table until either every computer has been placed or this
                // table holds SPLIT_TABLE_AT_ROW_COUNT rows.
                while (count < computers.Count && tableRow < SPLIT_TABLE_AT_ROW_COUNT)
                {
                    // The same cap is checked inside the chunk, so the final table can end
                    // part-way through when the limit is reached.
                    if (count + 1 > countLowerBound)
                    {
                        break;
                    }

                    var kvp = computers[count];

                    List<ProductSerialKey> serials;
                    // A computer with no serial-key entry gets an empty list, so the row builder
                    // is never given a missing list.
                    if (productSerials.ContainsKey(kvp.Value.Id))
                    {
                        serials = productSerials[kvp.Value.Id];
                    }
                    else
                    {
                        serials = new List<ProductSerialKey>();
                    }

                    // The dictionary key and the Computer value are both passed, together with the
                    // running index count and the saved services for the analysis cell.
                    AddDetailedComputerTableRow(kvp.Key, kvp.Value, serials, detailedComputerOverviewTable, data, count, savedServices, reportStyle);



                    count++;
                    tableRow++;
                }

                // Sizing runs once the chunk is full, before the table is handed to the page-chunk
                // logic.
                OfficeWordAPIUtil.TableTextSize(detailedComputerOverviewTable);

                //Check the row count to see if the table should be separated
                OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, detailedComputerOverviewTable, 40);

            }
            //Display the additional information available if summary set to true.
            if (data.onlySummary)
            {
                // The count of omitted records is the total minus the cap, with no lower bound
                // applied; for example, 30 computers with a cap of 25 gives "5". It is followed by
                // localized text, the result of ComplianceHelper.HasS for that count, and a
                // pointer to the full report.
                int additionalData = computers.Count - countLowerBound;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, additionalData.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S206", "additional Detailed Server Record") + ComplianceHelper.HasS(additionalData, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);
            }

            // This trace runs after the summary note, or right after the tables when onlySummary
            // is false.
            Profiler.Trace("End");
        }
    }
}
