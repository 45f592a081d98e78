/*
 * Builds the Word sections of the technical assessment report that cover shared printers and
 * network shares. AddNetworkSharesSection walks the domains in sorted key order. It calls
 * AddNetworkSharesTable for Windows computers and AddMacOsSharedFoldersTable for macOS hosts, and
 * holds the unnamed-domain entries back until the end. AddSharedPrinterTable separately renders
 * one domain's shares, with a row per trustee and permission marks. Each writer adds its own
 * spacing and heading paragraphs to the document passed by ref, and the firstTable flag suppresses
 * the leading blank paragraph before the first table. In summary mode, rows are capped by
 * ComplianceHelper.GetMaxRows and a closing paragraph reports how many entries were left out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.TableBuilders;
using NetworkAssessment.SQLite.Data;
using Utility;
using Utility.Profiling;
using InFormModule = NetworkAssessment.Survey.Model.Survey.InFormModule;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
	public partial class TechnicalAssessment
	{
		// Technical Assessment
		public static Table AddSharedPrinterTable(ref WordDocument assessmentDoc,
								                  string domain,
								                  List<SqlShare> list,
								                  bool firstTable, int headingFontSize, int fontSize, Color headingRowColor, PageChunkManager pcm )
		{
			// Sorts the caller's list in place, so the caller sees the new order after this
			// returns.
			SqlShareComparer shareComparer = new SqlShareComparer();
			list.Sort(shareComparer);
			// Only tables after the first get a separating blank paragraph, which keeps the
			// section from starting with an extra gap.
			if (!firstTable) OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
			OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domain, "Heading 2");
			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
			Table printerTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);

			// First Row

			Row printDomainRow = new Row();

			// The first header row is 38 + 31 + 31 wide. Its third cell spans the three permission
			// columns of the second row, whose widths of 13 + 9 + 9 also add up to 31.
			Cell printDomainRowFirstCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S371", "Shared Printer"), HorizontalAlignmentType.Center, true, false, false, 38, "center");
			Cell printDomainRowSecondCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S372", "User/Group"), HorizontalAlignmentType.Center, true, false, false, 31, "center");
			Cell printDomainRowThirdCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S373", "Share Permissions"), HorizontalAlignmentType.Left, true, false, false, 31, "bottom");
			// GridSpan 3 lets this one cell sit above the Full Control, Change and Read columns of
			// the row below.
			printDomainRowThirdCell.GridSpan = 3;

			// Restart here and Continue on the matching cells of the second row merge Shared
			// Printer and User/Group down through both header rows.
			printDomainRowFirstCell.VerticallyMergedCell =new VerticallyMergedCell(MergeCellType.Restart);
			printDomainRowSecondCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
			printDomainRowThirdCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

			printDomainRow.Add(printDomainRowFirstCell);
			printDomainRow.Add( printDomainRowSecondCell );
			printDomainRow.Add( printDomainRowThirdCell );



			// Second Row

			Row printReadWriteChangeRow = new Row();

			// Placeholders for the two columns that are vertically merged into the first header
			// row; their text is hidden by the merge.
			Cell printReadWriteChangeRowFirstCell = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Center, false, false, false, 38, "");
			Cell printReadWriteChangeRowSecondCell = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Center, false, false, false, 31, "");
			Cell printReadWriteChangeRowThirdCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S374", "Full Control"), HorizontalAlignmentType.Left, false, false, false, 13, "");
			Cell printReadWriteChangeRowFourthCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S375", "Change"), HorizontalAlignmentType.Left, false, false, false, 9, "");
			Cell printReadWriteChangeRowFifthCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S376", "Read"), HorizontalAlignmentType.Left, false, false, false, 9, "");

			printReadWriteChangeRowFirstCell.VerticallyMergedCell =new VerticallyMergedCell(MergeCellType.Continue);
			printReadWriteChangeRowSecondCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
			printReadWriteChangeRowThirdCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
			printReadWriteChangeRowFourthCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
			printReadWriteChangeRowFifthCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

			printReadWriteChangeRow.Add( printReadWriteChangeRowFirstCell );
			printReadWriteChangeRow.Add( printReadWriteChangeRowSecondCell );
			printReadWriteChangeRow.Add( printReadWriteChangeRowThirdCell );
			printReadWriteChangeRow.Add( printReadWriteChangeRowFourthCell );
			printReadWriteChangeRow.Add( printReadWriteChangeRowFifthCell );

			// Add rows

			ReportModernUtil.AddHeaderRowToTableReportModernization(printerTable, printDomainRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
			ReportModernUtil.AddHeaderRowToTableReportModernization(printerTable, printReadWriteChangeRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
			// Both header rows repeat at the top of each page when the table breaks across pages.
			OfficeWordAPIUtil.AddTableHeadingRowRepeat(printDomainRow);
			OfficeWordAPIUtil.AddTableHeadingRowRepeat(printReadWriteChangeRow);

			int rowCount = 0;
			foreach (SqlShare share in list)
			{
				rowCount++;
				// A share with no trustees still gets one row, with its name and path and blank
				// permission cells.
				if (share.trusteeList.Count == 0)
				{
					Row shareRow = new Row();
					Cell[] rowCells = new Cell[5];
					for (int i = 0; i < rowCells.Length; i++)
						rowCells[i] = new Cell();
					rowCells[0].Add(OfficeWordAPIUtil.CreateParagraph(share.name, HorizontalAlignmentType.Center));
					// The path is added as a second, parenthesised line only when it is non-empty.
					if (share.path != "")
					{
						rowCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.path + ")",HorizontalAlignmentType.Center));
					}
					rowCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
					rowCells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center));
					rowCells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center));
					rowCells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center));
					rowCells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center));

					rowCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
					rowCells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
					rowCells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
					rowCells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

					for (int i = 0; i < rowCells.Length; i++)
					{
						shareRow.Add(rowCells[i]);
					}
					ReportModernUtil.AddRowToTableReportModernization(printerTable, shareRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, 10, 10, false);
				}
				else
				{
					// Each trustee gets its own row. The share name appears only in the first of
					// them, and the cells below merge into it.
					for (int i = 0; i < share.trusteeList.Count; i++)
					{
						Trustee t = share.trusteeList[i];

						Row shareRow = new Row();
						Cell[] rowCells = new Cell[5];
						for (int j = 0; j < rowCells.Length; j++)
							rowCells[j] = new Cell();
						// Row 0 restarts the vertical merge in column 0. Later rows continue it,
						// so the share-name cell spans all of the share's trustee rows.
						if (i == 0)
						{
							rowCells[0].Add(OfficeWordAPIUtil.CreateParagraph(share.name, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
							if (share.path != "")
							{
								rowCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.path + ")", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
							}
							rowCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
						}
						else
						{
							rowCells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
							rowCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
						}
						rowCells[1].Add(OfficeWordAPIUtil.CreateParagraph(t.Name, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
						uint accessmask = 0;
						// If the mask text does not parse, accessmask stays 0 and the lines below
						// format that value.
						uint.TryParse(t.AccessMask, out accessmask);
						// Enum.Format with "g" gives the Mask member names for the value,
						// separated by commas and spaces. Removing the spaces and splitting on
						// commas turns them into a list of names.
						var t1 = Enum.Format(typeof(Mask), accessmask, "g");
						List<string> rlist = t1.Replace( " ", string.Empty ).Split( ',' ).ToList();
						// Full Control is marked only when the formatted mask yields exactly 14
						// names. Any other count leaves the cell empty.
						if (rlist.Count == 14)
						{
							// An AceType of "0" draws a check mark. Any other AceType draws an X
							// mark in a column whose right is present. The Change and Read columns
							// below follow the same rule.
							if (t.AceType == "0")
								rowCells[2].Add(OfficeWordAPIUtil.Check_Mark());
							else
								rowCells[2].Add(OfficeWordAPIUtil.X_Mark());
						}
						else
						{
							rowCells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
						}
						// Change is keyed to the FileWriteData name and Read to FileReadData. A
						// mask can mark several columns at once.
						if (rlist.Contains("FileWriteData"))
						{
							if (t.AceType == "0")
								rowCells[3].Add(OfficeWordAPIUtil.Check_Mark());
							else
								rowCells[3].Add(OfficeWordAPIUtil.X_Mark());
						}
						else
						{
							rowCells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
						}
						if (rlist.Contains("FileReadData"))
						{
							if (t.AceType == "0")
								rowCells[4].Add(OfficeWordAPIUtil.Check_Mark());
							else
								rowCells[4].Add(OfficeWordAPIUtil.X_Mark());
						}
						else
						{
							rowCells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
						}

						rowCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
						rowCells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
						rowCells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
						rowCells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

						for (int j = 0; j < rowCells.Length; j++)
						{
							shareRow.Add(rowCells[j]);
						}
						ReportModernUtil.AddRowToTableReportModernization(printerTable, shareRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, 10, 10, false);
					}
				}
			}

			// The explicit table style is applied only for the alternating-rows table type, or
			// when modernization is turned off.
			if (OfficeWordAPIUtil.ReportModernizationTableType == "header color alternating rows" || !OfficeWordAPIUtil.ReportModernizationEnabled) {
				OfficeWordAPIUtil.ApplyTableStyle(printerTable, 2, false, 1);
			}

			OfficeWordAPIUtil.TableTextSize(printerTable);
			// Enlarges the check and X glyphs after TableTextSize, which otherwise sets the
			// table's text size.
			OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(printerTable, 28);
			OfficeWordAPIUtil.TableAlignment(printerTable);

			// Adds the table to the body through the page chunk manager, and also returns it to
			// the caller.
			OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, printerTable, 10);

			return printerTable;
		}

		public static void AddNetworkSharesSection(ref Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
		{
			Profiler.Trace("Start");

			// Get the network shares by domain from the assessment data
			SortedDictionary<string, List<SqlComputer>> shares = data.GetNetworkShares(false);

			// Get Dictionary of macOS shares
			Dictionary<string, Dictionary<string, List<string>>> macShares = data.GetMacShareDataByDomain();

			// Add missing entry for any macOS shares whose domain is not in the reported data
			foreach (string domain in macShares.Keys.Where(k => !shares.ContainsKey(k)))
			{
				// An empty Windows list makes macOS-only domains appear in the loop, in their
				// sorted position, while skipping their Windows table.
				shares.Add(domain, new List<SqlComputer>());
			}

			var firstTable = true;

			foreach (var kvp in shares)
			{
				string domainName = kvp.Key;
				// "No Domain" is skipped here and written after all named domains.
				if (domainName == "No Domain")
					continue;  // we want to add "No Domain" at the end if it exists.

				List<SqlComputer> list = kvp.Value;

				// Tracks whether the domain heading is still unwritten, so the macOS table repeats
				// it only when no Windows table has already printed it.
				bool domainNameUsed = true;

				if (list.Count > 0)  // Add Windows Shares table
				{
					// Named domains are shown in upper case.
					AddNetworkSharesTable(ref assessmentDoc, data, domainName.ToUpper(), list, firstTable, pcm);
					firstTable = false;
					domainNameUsed = false;
				}

				if (macShares.ContainsKey(domainName))  // Add mac Os Shared Folders Table
				{
					// An empty domain name tells AddMacOsSharedFoldersTable to skip its own
					// heading.
					AddMacOsSharedFoldersTable(ref assessmentDoc, data, domainNameUsed ? domainName.ToUpper() : "", macShares[domainName], firstTable, pcm);
					firstTable = false;
				}
			}

			// Print shares without a valid domain...
			bool noDomainNameUsed = true;

			// The label for unnamed-domain shares is localized. It is replaced by the "Scanned
			// Endpoints" text when the domains table is empty.
			string domainLabel = IL8NHelper._getstring(category, "S342", "No Domain");
			// rename if none
			if (data != null) {
				if (data.DomainsTableIsEmpty()) {
					domainLabel = IL8NHelper._getstring(category, "S495002", "Scanned Endpoints");
				}
			}

			// The raw "No Domain" key is still used for the lookup, while domainLabel is only the
			// heading text.
			if (shares.ContainsKey("No Domain"))  // Add Windows Shares table
			{
				AddNetworkSharesTable(ref assessmentDoc, data, domainLabel, shares["No Domain"], firstTable, pcm);
				firstTable = false;
				noDomainNameUsed = false;
			}

			if (macShares.ContainsKey("No Domain"))  // Add mac OS Shared folders
			{
				AddMacOsSharedFoldersTable(ref assessmentDoc, data, noDomainNameUsed ? domainLabel : "", macShares["No Domain"], firstTable, pcm);
				firstTable = false;
			}
			// If firstTable is still true at this point, no table of either kind was written and a
			// single notice is shown instead.
			if (firstTable)
			{
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S495010", "No network shares were discovered."), HorizontalAlignmentType.Center, false, true);
			}

			Profiler.Trace("End");
		}

		public static void AddNetworkSharesTable(
			ref WordDocument assessmentDoc,
			AssessmentData data,
			string domainName,
			List<SqlComputer> list,
			bool firstTable, PageChunkManager pcm)
		{
			SqlComputerComparer computerComparer = new SqlComputerComparer();
			// Sorts the caller's list in place before rows are taken, so the row cap keeps the
			// first computers in comparer order.
			list.Sort(computerComparer);
			if(!firstTable)  OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
			OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

			Table computerShareTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

			int[] columnSize = { 26, 64 };
			Paragraph[] columnNames =
			{
				OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S377", "Hosted By"), HorizontalAlignmentType.Center, true),
				OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S378", "Share UNC"), HorizontalAlignmentType.Center, true)
			};

			ReportModernUtil.CreateHeaderRowReportModernization(columnNames, columnSize, "", computerShareTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
			// rowCount starts at 1 and the loop breaks once it passes maxRows, so at most maxRows
			// rows are written.
			var maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);
			var rowCount = 1;
			var writeRows = 0;
			for (int i = 0; i < list.Count; i++)
			{
				if (rowCount > maxRows)
					break;

				SqlComputer computer = list[i];
				string shareString = "";
				// Joins the names of non-hidden-admin shares with ", ". For shares named "Docs"
				// and "Public", the cell reads "Docs, Public".
				foreach (SqlShare share in computer.networkShares)
				{
					if (share.IsHiddenAdminShare())
						continue;

					if (shareString == "")
						shareString = share.name;
					else
						shareString = shareString + ", " + share.name;
				}
				// A computer whose only shares are hidden admin shares is skipped and does not
				// count toward maxRows.
				if (string.IsNullOrEmpty(shareString))
					continue;

				Row row = new Row();

				Cell cell1 = new Cell();
				Paragraph cell1paragraph = new Paragraph();
				cell1paragraph.Add(new Run(computer.name));
				cell1.Add(cell1paragraph);

				Cell cell2 = new Cell();
				Paragraph cell2paragraph = new Paragraph();
				Run cell2run = new Run(shareString);

				cell2paragraph.Add(cell2run);
				cell2.Add(cell2paragraph);

				row.Add(cell1);
				row.Add(cell2);

				ReportModernUtil.AddRowToTableReportModernization(computerShareTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
				writeRows = writeRows + 1;
				rowCount++;
			}

			// If every computer was skipped, the table is not added and the no-shares notice is
			// written under the heading instead.
			if (writeRows > 0) {
				OfficeWordAPIUtil.TableTextSize(computerShareTable);
				OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, computerShareTable);
			} else {
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S495010", "No network shares were discovered."), HorizontalAlignmentType.Center, false, true);
			}

			if (data.onlySummary) {
				// The count of left-out entries is derived from rowCount and maxRows. HasS
				// supplies the plural suffix for the message.
				var additionalEntries = rowCount - maxRows;
				OfficeApiUtil.AddParagraph(assessmentDoc, additionalEntries + " " + IL8NHelper._getstring(category, "S379", "additional Network Share") + ComplianceHelper.HasS(additionalEntries, InFormModule.NA) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
			}
		}


		// New for MacOS domain sharing information
		public static void AddMacOsSharedFoldersTable(
			ref WordDocument doc,
			AssessmentData data,
			string domainName,
			Dictionary<string, List<string>> domainShareData,
			bool firstTable, PageChunkManager pcm
			)
		{
			Profiler.Trace("Start");
			// Only the blank separator depends on firstTable. The domain heading depends on
			// whether domainName is empty.
			if (!firstTable) OfficeWordAPIUtil.AddEmptyParagraph(doc);
			if (!string.IsNullOrEmpty(domainName))
			{
				// Add MacOS domain name paragraph
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				OfficeWordAPIUtil.AddParagraphStyle(doc, domainName, "Heading 2");
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}

			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			// The macOS subheading is always written, even when the domain heading was left out.
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S633", "MacOS Shared Folders"), "Heading 4");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			var maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, domainShareData.Count);

			// Takes the first maxRows entries in the dictionary's enumeration order, and no sort
			// is applied here. Each key becomes a host row, with its folder list joined by ", ".
			var sortedEntries = domainShareData.Take(maxRows);

			var tableBuilder = new DataTableBuilder<KeyValuePair<string, List<string>>>()
					.WithColumn(26, IL8NHelper._getstring(category, "S377", "Hosted By"), kvp => kvp.Key, HorizontalAlignmentType.Center)
					.WithColumn(64, IL8NHelper._getstring(category, "S634", "Share Directory"), kvp => string.Join(", ", kvp.Value), HorizontalAlignmentType.Center)
					.WithData(sortedEntries);
			OfficeWordAPIUtil.AddTable(doc, tableBuilder);

			if (data.onlySummary) {
				var entryCount = domainShareData.Count;
				// For example, if there are 12 hosts and maxRows is 10, the closing paragraph
				// reports 2 additional folders.
				var additionalEntries = entryCount - maxRows;
				OfficeApiUtil.AddParagraph(doc, additionalEntries + " " + IL8NHelper._getstring(category, "S635", "additional macOS Shared folder") + ComplianceHelper.HasS(additionalEntries, InFormModule.NA) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."),
					HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
			}

			Profiler.Trace("End");
		}
	}
}
