/*
 * Builds two kinds of tables for the full detail Word report: a speed test table from a list of
 * Ndt results, and per-domain tables of computer details. AddSpeedtestTable picks a four- or
 * five-column layout from the assessment data's speed test format. It colours the best and worst
 * download and upload values, then hands the finished table to the page chunk manager.
 * AddDetailedServerTable walks each domain, drops computers whose Include check fails for the run
 * date, and calls AddDetailedServerTableForDomain. That method writes a heading and spreads the
 * computers over tables of at most SPLIT_TABLE_AT_ROW_COUNT rows, each with its own header row.
 * All three methods append to the same WordDocument passed by ref, so the order of calls is the
 * order in which content appears.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {

		/// <summary>
		/// Writes one row per entry of ndtList, in list order; the header and column layout depend
		/// on the data's speed test format. Extremes are found by string equality with the
		/// assessment-wide values downloadSpeed/downloadSpeedMin and uploadSpeed/uploadSpeedMin. A
		/// value is coloured only when its text matches one of them exactly.
		/// </summary>
		public static void AddSpeedtestTable(ref WordDocument assessmentDoc, SQLite.Data.AssessmentData data, List<Ndt> ndtList, PageChunkManager pcm)
        {
            // The newer format has no slowest-link column, so this branch builds four columns; the
            // else branch adds a fifth column for the slowest link text.
            if (data.HasNewNDT7SpeedTestFormat())
            {
                Independentsoft.Office.Word.Tables.Table assessmentTable = NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1);
                // Widths sum to 100, with one entry per header paragraph below; this array and the
                // paragraph array must keep the same length if a column is added or removed.
                int[] columnWidths = new int[4] { 40, 30, 15, 15 };

                Paragraph[] newDataparagraphs = new Paragraph[4];
                newDataparagraphs[0] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S437", "NDT Server"), HorizontalAlignmentType.Center, true, false, false);
                newDataparagraphs[1] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S369", "Location"), HorizontalAlignmentType.Center, true, false, false);
                newDataparagraphs[2] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S438", "Download"), HorizontalAlignmentType.Left, true, false, false);
                newDataparagraphs[3] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S439", "Upload"), HorizontalAlignmentType.Left, true, false, false);
                NetworkAssessment.Reports.Util.ReportModernUtil.CreateHeaderRowReportModernization(newDataparagraphs, columnWidths, "", assessmentTable, true, false, NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);


                int index = 1;
                foreach (Ndt speedTest in ndtList)
                {
                    // Each test is handled on its own, so one bad entry is logged and skipped
                    // while the remaining tests still get rows.
                    try
                    {
                        Independentsoft.Office.Word.Tables.Row newDataRow = new Independentsoft.Office.Word.Tables.Row();
                        Independentsoft.Office.Word.Tables.Cell system = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell location = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell download = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell upload = new Independentsoft.Office.Word.Tables.Cell();
                        // Cells are added in header order: server, location, download, upload.
                        newDataRow.Add(system);
                        newDataRow.Add(location);
                        newDataRow.Add(download);
                        newDataRow.Add(upload);
                        NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(assessmentTable, newDataRow, 1, NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

                        // An empty download marks a test with no result. Server and location are
                        // still shown, and the speed cells get empty paragraphs so the row keeps
                        // all four cells.
                        if (speedTest.download == "")
                        {
                            system.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.server, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            location.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.location, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            download.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            upload.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        }
                        else
                        {
                            system.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.server, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            location.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.location, HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                            Run execRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun("", false, false, false);
                            Run badRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun("", false, false, false);
                            Paragraph downloadNum = new Paragraph();
                            Paragraph uploadNum = new Paragraph();

                            // The maximum is checked before the minimum, so a value equal to both
                            // is green. Example: if downloadSpeed is "95.2" and downloadSpeedMin
                            // is "40.1", a test showing "95.2" is green, "40.1" is red and "60.0"
                            // is plain.
                            if (speedTest.download == data.downloadSpeed)
                            {
                                string improvedDown = speedTest.download.Trim();
                                // Coloured values go into a bare Paragraph built from a run rather
                                // than through CreateParagraph, so they are not given the
                                // tabletext style or the alignment that the plain branch passes.
                                execRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(improvedDown, false, false, false, "green");
                                downloadNum.Add(execRun);
                                download.Add(downloadNum);
                            }
                            else if (speedTest.download == data.downloadSpeedMin)
                            {
                                string worstDown = speedTest.download.Trim();
                                badRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(worstDown, false, false, false, "red");
                                downloadNum.Add(badRun);
                                download.Add(downloadNum);
                            }
                            else
                            {
                                // Values that are neither extreme use the same tabletext paragraph
                                // as the server and location cells.
                                download.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.download, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            }

                            // Upload follows the same green-before-red order against the upload
                            // extremes, independent of how the download cell was coloured.
                            if (speedTest.upload == data.uploadSpeed)
                            {
                                String improvedUp = speedTest.upload.Trim();
                                execRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(speedTest.upload, false, false, false, "green");
                                uploadNum.Add(execRun);
                                upload.Add(uploadNum);
                            }
                            else if (speedTest.upload == data.uploadSpeedMin)
                            {
                                string worstUp = speedTest.upload.Trim();
                                badRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(speedTest.upload, false, false, false, "red");
                                uploadNum.Add(badRun);
                                upload.Add(uploadNum);
                            }
                            else
                            {
                                upload.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.upload, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            }
                        }
                        index++;
                    }
                    catch (Exception ex)
                    {
                        // The full exception text goes to the report log, and continue moves
                        // straight to the next test.
                        global::NetworkAssessment.Util.ReportLogger.Log("Error adding ndt: " + ex);
                        continue;
                    }
                }

                // Text size is applied once after every row exists; the table is then placed into
                // the document through the page chunk manager.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(assessmentTable);
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, assessmentTable);
            }
            else
            {
                // Older-format results carry a slowest-link description, shown as a fifth,
                // justified column.
                Independentsoft.Office.Word.Tables.Table assessmentTable = NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1);
                // These widths also sum to 100. The fifth column's 30 is taken from the
                // four-column layout: 20 from the server column and 5 each from download and
                // upload.
                int[] columnWidths = new int[5] { 20, 30, 10, 10, 30 };

                Paragraph[] newDataparagraphs = new Paragraph[5];
                newDataparagraphs[0] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S437", "NDT Server"), HorizontalAlignmentType.Center, true, false, false);
                newDataparagraphs[1] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S369", "Location"), HorizontalAlignmentType.Center, true, false, false);
                newDataparagraphs[2] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S438", "Download"), HorizontalAlignmentType.Left, true, false, false);
                newDataparagraphs[3] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S439", "Upload"), HorizontalAlignmentType.Left, true, false, false);
                newDataparagraphs[4] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S440", "Slowest Link in End-to-End Path"), HorizontalAlignmentType.Justify, true, false, false);
                NetworkAssessment.Reports.Util.ReportModernUtil.CreateHeaderRowReportModernization(newDataparagraphs, columnWidths, "", assessmentTable, true, false, NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);


                int index = 1;
                foreach (Ndt speedTest in ndtList)
                {
                    try
                    {
                        Independentsoft.Office.Word.Tables.Row newDataRow = new Independentsoft.Office.Word.Tables.Row();
                        Independentsoft.Office.Word.Tables.Cell system = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell location = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell download = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell upload = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell slowestLink = new Independentsoft.Office.Word.Tables.Cell();
                        newDataRow.Add(system);
                        newDataRow.Add(location);
                        newDataRow.Add(download);
                        newDataRow.Add(upload);
                        newDataRow.Add(slowestLink);
                        NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(assessmentTable, newDataRow, 1, NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

                        // For a test without a result, the fifth cell gets a localised offline
                        // note instead of a slowest-link value.
                        if (speedTest.download == "")
                        {
                            system.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.server, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            location.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.location, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            download.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            upload.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            slowestLink.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S441", "NDT server offline at time of run."), HorizontalAlignmentType.Justify, false, false, false, "tabletext"));
                        }
                        else
                        {
                            system.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.server, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            location.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.location, HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                            Run execRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun("", false, false, false);
                            Run badRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun("", false, false, false);
                            Paragraph downloadNum = new Paragraph();
                            Paragraph uploadNum = new Paragraph();

                            // Same colouring rules and order as in the four-column branch.
                            if (speedTest.download == data.downloadSpeed)
                            {
                                string improvedDown = speedTest.download.Trim();
                                execRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(improvedDown, false, false, false, "green");
                                downloadNum.Add(execRun);
                                download.Add(downloadNum);
                            }
                            else if (speedTest.download == data.downloadSpeedMin)
                            {
                                string worstDown = speedTest.download.Trim();
                                badRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(worstDown, false, false, false, "red");
                                downloadNum.Add(badRun);
                                download.Add(downloadNum);
                            }
                            else
                            {
                                download.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.download, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            }

                            if (speedTest.upload == data.uploadSpeed)
                            {
                                string improvedUp = speedTest.upload.Trim();
                                execRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(speedTest.upload, false, false, false, "green");
                                uploadNum.Add(execRun);
                                upload.Add(uploadNum);
                            }
                            else if (speedTest.upload == data.uploadSpeedMin)
                            {
                                string worstUp = speedTest.upload.Trim();
                                badRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(speedTest.upload, false, false, false, "red");
                                uploadNum.Add(badRun);
                                upload.Add(uploadNum);
                            }
                            else
                            {
                                upload.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.upload, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            }
                            // Only tests that have a download result show their own slowestLink
                            // text.
                            slowestLink.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speedTest.slowestLink, HorizontalAlignmentType.Justify, false, false, false, "tabletext"));

                        }
                        index++;
                    }
                    catch (Exception ex)
                    {
                        global::NetworkAssessment.Util.ReportLogger.Log("Error adding ndt: " + ex);
                        continue;
                    }
                }

                // Same finishing steps as the four-column branch: size the text, then place the
                // table through the page chunk manager.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(assessmentTable);
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, assessmentTable);
            }


        }
        /// <summary>
        /// Writes one detailed computer section per domain that keeps at least one included
        /// computer. It then writes a section for the computers fetched with domain id -1, under a
        /// name chosen from the report variables. Product serial keys are loaded once and shared by
        /// every section.
        /// </summary>
        public static void AddDetailedServerTable(ref WordDocument assessmentDoc, SQLite.Data.AssessmentData data, string[] savedServices, PageChunkManager pcm, IReportStyle reportStyle, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
			// Cleared after the first domain section is written, so later sections get extra
			// spacing; it is read again at the end to decide on the "no information" line.
			bool firstTable = true;
			// Fetched once for the whole report; each section looks up a computer's keys by its
			// Id.
			var productSerials = data.GetProductSerialKeysByComputer();
			foreach (var domain in data.domains)
			{
				var computerDictionary = data.GetSortedComputersDataForDomainWithCache(domain.id);

				// Keys to drop are collected first and removed in a second pass, because removing
				// from a SortedDictionary while enumerating its Keys throws
				// InvalidOperationException.
				var popList = new System.Collections.Generic.List<string>();
				foreach (var cKey in computerDictionary.Keys)
				{
					Computer c = computerDictionary[cKey];
					// Include is evaluated against the assessment run date, and only computers
					// that pass stay in the section.
					if (!c.Include(data.runDate))
					{
						popList.Add(cKey);

					}
				}
				foreach (var popKey in popList)
				{
					computerDictionary.Remove(popKey);

				}
				// Domains left empty after filtering get no heading and no table.
				if (computerDictionary.Count > 0)
				{
					AddDetailedServerTableForDomain(ref assessmentDoc, data, productSerials, domain.name.ToUpper(), computerDictionary, firstTable, savedServices, pcm, reportStyle);
					firstTable = false;
				}
			}
			
            // Unlike the domain loop, the -1 bucket is guarded, so a failure here is logged and
            // the method still reaches the final check.
            try
			{
				// The -1 bucket gets the same filtering as each domain; its heading comes from
				// GetOtherOrNoDomainString, using the rename setting in the report variables.
				var computerDictionary = data.GetSortedComputersDataForDomainWithCache(-1);

				var popList = new System.Collections.Generic.List<string>();
				foreach (var cKey in computerDictionary.Keys)
				{
					Computer c = computerDictionary[cKey];
					if (!c.Include(data.runDate))
					{
						popList.Add(cKey);

					}
				}
				foreach (var popKey in popList)
				{
					computerDictionary.Remove(popKey);

				}
				if (computerDictionary.Count > 0)
				{
					AddDetailedServerTableForDomain(ref assessmentDoc, data, productSerials, GetOtherOrNoDomainString(GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), computerDictionary, firstTable, savedServices, pcm, reportStyle);
				}
			}
			catch (Exception ex)
			{
				global::NetworkAssessment.Util.ReportLogger.Log("Error adding section: " + ex);
			}
            // Reached with firstTable still true when no named domain produced a section; the -1
            // bucket call above does not change firstTable.
            if (firstTable)
            {
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(assessmentDoc, NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S207", "No detailed information discovered."), HorizontalAlignmentType.Center);
            }
        }

		/// <summary>
		/// Writes the heading for one domain, then its computers in dictionary key order, split
		/// into consecutive tables of at most SPLIT_TABLE_AT_ROW_COUNT rows that each repeat the
		/// header. The number of computers shown is capped at endRow. In summary-only mode, a
		/// closing line states how many records were left out.
		/// </summary>
		public static void AddDetailedServerTableForDomain(ref WordDocument assessmentDoc, SQLite.Data.AssessmentData data, Dictionary<int, List<ProductSerialKey>> productSerials, string domainName, System.Collections.Generic.SortedDictionary<string, Computer> computerDictionary, bool firstTable, string[] savedServices, PageChunkManager pcm, IReportStyle reportStyle)
        {

             // Sections after the first get one more blank line before the usual blank, heading,
             // blank sequence, which separates them from the previous table.
             if (!firstTable) NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            

            // Copying to a list keeps the sorted key order and gives indexed access while rows are
            // handed out across several tables.
            System.Collections.Generic.List<KeyValuePair<string, Computer>> allKeys = computerDictionary.ToList();
            // endRow is the cap on rows written for this domain, taken from
            // ComplianceHelper.GetMaxRows with the summary flag and the computer count.
            int endRow = ComplianceHelper.GetMaxRows(data.onlySummary, allKeys.Count);
            // base_index runs across all tables of this domain, so it is both the position in
            // allKeys and the running row number passed to each row.
            int base_index = 0;
            while (base_index < allKeys.Count)
            {

                Independentsoft.Office.Word.Tables.Table assessmentTable = NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1);
                // Widths sum to 100, with 54 left for the Analysis text; Fixed layout keeps these
                // widths instead of fitting them to the content.
                int[] columnWidths = new int[5] { 14, 16, 10, 6, 54 };
                assessmentTable.Layout = TableLayout.Fixed;
                // Stops once endRow computers have been written. The check comes before the
                // header, so no header-only table is added. Example: with 30 computers, endRow 10
                // and a split size of 25, the first table takes rows 0 to 9; the next pass sees
                // base_index 10 and stops here.
                if ((base_index + 1) > endRow)
                {
                    break;
                }

                Paragraph[] paragraphs = new Paragraph[5];
                paragraphs[0] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S162", "Computer Name"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[1] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S165", "Operating System"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[2] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S203", "CPU"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[3] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S204", "RAM"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[4] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S205", "Analysis"), HorizontalAlignmentType.Center, true, false, false);
                NetworkAssessment.Reports.Util.ReportModernUtil.CreateHeaderRowReportModernization(paragraphs, columnWidths, "center", assessmentTable, true, false, NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

                int row_index = 0;

                // A table ends when the domain runs out of computers or the table reaches
                // SPLIT_TABLE_AT_ROW_COUNT rows; the next outer pass then starts a fresh table
                // with its own header. Example: if the split size were 25 and 60 computers were
                // allowed, the tables would hold 25, 25 and 10 rows.
                while(base_index < allKeys.Count && row_index < SPLIT_TABLE_AT_ROW_COUNT)
                {
                    // Applies the endRow cap inside the table too, so a partly filled table also
                    // stops at the cap.
                    if ((base_index + 1) > endRow)
                    {
                        break;
                    }
                    var computerListItem = allKeys[base_index];
					List<ProductSerialKey> psklist = new List< ProductSerialKey>();

					// A computer with no entry in productSerials gets an empty list instead of a
					// failed lookup.
					if (productSerials.ContainsKey(computerListItem.Value.Id))
					{
						psklist = (List<ProductSerialKey>)productSerials[computerListItem.Value.Id];
					}
					else
					{
						psklist = new List<ProductSerialKey>();
					}
						// The row writes its own cells into assessmentTable; base_index is the
						// position across the whole domain, not within this table.
						AddDetailedComputerTableRow(computerListItem.Key, computerListItem.Value, psklist, assessmentTable, data, base_index, savedServices, reportStyle);

					base_index++;
                    row_index++;
                }

                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(assessmentTable);
                // Each split table is placed as soon as it is filled, so consecutive tables follow
                // one another directly in the document.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, assessmentTable, inloopElementSize: 40);
            }

            // In summary-only mode the section ends with a count of records not listed. Example:
            // 30 computers with endRow 10 give rest 20. The line is 20, then the localised
            // "additional Detailed Server Record" text, the ComplianceHelper.HasS result for 20,
            // and "with Full Report."
            if (data.onlySummary)
            {
                int rest = allKeys.Count - endRow;
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(assessmentDoc, rest + " " + NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S206", "additional Detailed Server Record") + ComplianceHelper.HasS(rest, NetworkAssessment.Survey.Model.Survey.InFormModule.NA) + " " + NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Center, false);
            }
        }

    }
}
