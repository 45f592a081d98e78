/*
 * Builds two Word tables for a network assessment report from collected printer data, using the
 * Independentsoft Word API through the OfficeWordAPIUtil and ReportModernUtil helpers. Each method
 * follows the same sequence. It adds a spacing paragraph when the table is not the first, then a
 * Heading 4 with the domain name, then header rows and one row per data item. Finally it appends
 * the table to the document body and returns it. AddPrintersTable lists printers in five columns
 * and, in summary mode, limits the rows and adds a note with the count left out. AddSharedPrinters
 * lists shared printers with one row per trustee, merging the share name cell down across that
 * share's rows and marking the permission columns with check or X marks. Header texts come from
 * IL8N.IL8NHelper._getstring with a key and an English fallback.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Footers;
using Independentsoft.Office.Word.Drawing;
using NetworkAssessment;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using MindFusion.Gauges.WinForms;
using MindFusion.Gauges;
using System.Text.RegularExpressions;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {


        #region Large Network Assessment App Reports


        /// <summary>
        /// Writes one domain's printers as a five-column table, optionally cut down to a summary,
        /// and returns the table after it has already been added to the document body.
        /// </summary>
        public static Table AddPrintersTable(WordDocument assessmentDoc, bool onlySummary, string domainName, List<SqlPrinter> printerList, bool firstTable, PageChunkManager pcm)
        {
            // An empty paragraph is inserted only between tables, so the first domain's heading is
            // not preceded by a blank line.
            if (!firstTable)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 4");

            Table table = ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

            // Five equal column widths that add up to 100; the same array sizes both the header
            // row and every data row.
            int[] widthArray = { 20, 20, 20, 20, 20 };
            Paragraph[] rowOneParagraphs = new Paragraph[] {
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category,"S40","IP Address"), HorizontalAlignmentType.Center, true, false,false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category,"S41","Printer Name"), HorizontalAlignmentType.Center, true, false,false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category,"S42","Accessed From"), HorizontalAlignmentType.Center, true, false,false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category,"S43","Location"), HorizontalAlignmentType.Center, true, false,false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category,"S43","Location"), HorizontalAlignmentType.Center, true, false,false)
            };

            // Create first row using paragraphs above.
            ReportModernUtil.CreateHeaderRowReportModernization(rowOneParagraphs, widthArray, "", table, true, false, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);


            int count = 0;
            // GetMaxRows decides how many printers are shown; the loop indexes printerList
            // directly, so the value it returns must not exceed printerList.Count or the indexer
            // throws.
            int maxRows = GetMaxRows(onlySummary, printerList.Count);

            for (int i = 0; i < maxRows; i++)
            {
                SqlPrinter printer = printerList[i];
                // Each row will have five columns.
                String strIPAddress = "";

                // A null or empty IP is written as an empty string rather than passed to the
                // paragraph builder.
                if (!string.IsNullOrEmpty(printer.ip))
                {
                    strIPAddress = printer.ip;
                }

                Paragraph[] rowParagraphs = new Paragraph[] {

                    OfficeWordAPIUtil.CreateParagraph(strIPAddress,HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(printer.Name,HorizontalAlignmentType.Center,false),
                    OfficeWordAPIUtil.CreateParagraph(printer.hostname,HorizontalAlignmentType.Center,false),
                    OfficeWordAPIUtil.CreateParagraph(printer.location,HorizontalAlignmentType.Center,false),
                    OfficeWordAPIUtil.CreateParagraph(printer.comment,HorizontalAlignmentType.Center,false)
                };
                // Populate the row using the paragraphs created above.
                ReportModernUtil.CreateRowReportModernization(rowParagraphs, widthArray, table, "1", 1);
                count++;
            }
            // Text size is applied once after all rows exist, so it covers the header and every
            // data row.
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
            // The note is written whenever onlySummary is true, even when nothing was cut and the
            // count is 0.
            if (onlySummary)
            {
                // Number of printers left out of the table, e.g. 30 printers with maxRows 10 gives
                // 20, written as "20 additional Printer" followed by HasS(20) and the full-report
                // text.
                int value = printerList.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, value.ToString() + " " + IL8N.IL8NHelper._getstring(category,"S45","additional Printer") + HasS(value) + " " + IL8N.IL8NHelper._getstring(category,"S46","with Full Report."), HorizontalAlignmentType.Center, false, true);
            }
            return table;
        }

		/// <summary>
		/// Writes one domain's shared printers as a table with a two-row header and one row per
		/// trustee, merging the share name vertically across that share's trustee rows, and returns
		/// the table after adding it to the body.
		/// </summary>
		public static Table AddSharedPrinters(WordDocument assessmentDoc, string domain, List<global::NetworkAssessment.Share> list, bool firstTable, PageChunkManager pcm)
                 {
                    if (!firstTable)
			{
				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
			}


			OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domain, "Heading 4");

			Table table = ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

			// Widths for share, user/group and the three permission columns; the three 9s match
			// the 27 given to the spanning header cell.
			int[] widthArray = { 38, 35, 9, 9, 9 };

			var headerRowOne = new Row();

			Cell headerC1R1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S285", "Shared Printer"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 38, "center");
			Cell headerC2R1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S286", "User/Group"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 35, "center");
			// The permission header is one cell spanning the three permission columns, so the
			// first header row has three cells while the second has five.
			Cell headerC3R1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S287", "Share Permissions"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 27, "center");
			headerC3R1.GridSpan = 3;

			// Each first-row header cell starts a vertical merge; the second row decides which of
			// them continue downward.
			headerC1R1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);
			headerC2R1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);
			headerC3R1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);

			headerRowOne.Add(headerC1R1);
			headerRowOne.Add(headerC2R1);
			headerRowOne.Add(headerC3R1);

			var headerRowTwo = new Row();

			Cell headerRTc1R2 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 38, "");
			Cell headerRTc2R2 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 30, "");
			Cell headerRTc3R2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S288", "Full Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 9, "");
			Cell headerRTc4R2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S289", "Change"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 9, "");
			Cell headerRTc5R2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S290", "Read"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 9, "");



			// Continue merges the share and user/group headers with the cells above so they span
			// both header rows, while the three permission headers start fresh cells under the
			// spanning "Share Permissions" cell.
			headerRTc1R2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
			headerRTc2R2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
			headerRTc3R2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);
			headerRTc4R2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);
			headerRTc5R2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);

			headerRowTwo.Add(headerRTc1R2);
			headerRowTwo.Add(headerRTc2R2);
			headerRowTwo.Add(headerRTc3R2);
			headerRowTwo.Add(headerRTc4R2);
			headerRowTwo.Add(headerRTc5R2);

			

			// Both header rows are added in order, row one before row two, which the Continue
			// merges in row two rely on.
			ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRowOne, 0, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);
			ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRowTwo, 0, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);



			int count = 0;
			foreach (global::NetworkAssessment.Share printer in list)
			{
				count++;
				// A share with no trustees still gets one row showing its name, and path if any,
				// with blank user and permission cells.
				if (printer.TrusteeList.Count == 0)
				{
					var row = new Row();

					var cells = new Cell[5];

					for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();


					cells[0].Add(OfficeWordAPIUtil.CreateParagraph(printer.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
					// The path, when not empty, is shown in parentheses on a second line under the
					// share name.
					if (printer.Path != "")
					{
						cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + printer.Path + ")", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
					}

					cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);

					cells[1].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
					cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
					cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
					cells[4].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));

					cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);
					cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);
					cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);
					cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);

					for (int i = 0; i < cells.Length; i++)
					{
						row.Add(cells[i]);
					}

					ReportModernUtil.AddRowToTableReportModernization(table, row, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
				}
				else
				{
					for (int i = 0; i < printer.TrusteeList.Count; i++)
					{
						Trustee t = printer.TrusteeList[i];
						var row = new Row();

						var cells = new Cell[5];

						for (int j = 0; j < cells.Length; j++) cells[j] = new Cell();

						// Only the first trustee row carries the share name; later rows hold an
						// empty paragraph marked Continue, so Word merges them into the name cell
						// above.
						if (i == 0)
						{
							cells[0].Add(OfficeWordAPIUtil.CreateParagraph(printer.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
							if (printer.Path != "")
							{
								cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + printer.Path + ")", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
							}
							cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);
						}
						else
						{
							cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
							cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
						}

						cells[1].Add(OfficeWordAPIUtil.CreateParagraph(t.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));

						// If AccessMask is not a valid unsigned number, TryParse leaves num at 0
						// and the row is built from that value.
						uint num = 0;
						uint.TryParse(t.AccessMask, out num);
						// The numeric mask is formatted with the "g" specifier as the names of the
						// HDITEM.Mask enum, comma separated when several values match.
						string access = Enum.Format(typeof(NetworkDetectiveHelper.ListViewExtensions.HDITEM.Mask), num, "g");

						// Spaces are removed before splitting so each entry is a bare name that
						// the Contains checks below can match exactly.
						List<string> lst = access.Replace(" ", string.Empty).Split(',').ToList();


						// Full Control is marked only when the formatted mask yields exactly 14
						// names; any other count leaves that cell blank.
						if (lst.Count == 14)
						{

							// AceType "0" gives a check mark, and any other value gives an X mark;
							// the same rule is used for all three permission columns.
							if (t.AceType == "0")
								cells[2].Add(OfficeWordAPIUtil.Check_Mark());
							else
								cells[2].Add(OfficeWordAPIUtil.X_Mark());

						}
						else
						{
							cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
						}

						// Change is marked when the names include FileWriteData, and Read below
						// when they include FileReadData, each independently of the other columns.
						if (lst.Contains("FileWriteData"))
						{
							if (t.AceType == "0")
								cells[3].Add(OfficeWordAPIUtil.Check_Mark());
							else
								cells[3].Add(OfficeWordAPIUtil.X_Mark());
						}
						else
						{
							cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
						}

						if (lst.Contains("FileReadData"))
						{
							if (t.AceType == "0")
								cells[4].Add(OfficeWordAPIUtil.Check_Mark());
							else
								cells[4].Add(OfficeWordAPIUtil.X_Mark());
						}
						else
						{
							cells[4].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
						}

						cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);
						cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);
						cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);
						cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.First);


						for (int j = 0; j < cells.Length; j++)
						{
							row.Add(cells[j]);
						}

						ReportModernUtil.AddRowToTableReportModernization(table, row, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
						// Font size is changed on the three permission cells of trustee rows only,
						// after the row is added; the no-trustee row keeps its default size.
						OfficeWordAPIUtil.ChangeCellFontSize(cells[2], 28);
						OfficeWordAPIUtil.ChangeCellFontSize(cells[3], 28);
						OfficeWordAPIUtil.ChangeCellFontSize(cells[4], 28);
					}
				}
			}
			// The finished table is added to the body here and also returned to the caller.
			assessmentDoc.Body.Add(table);
			return table;

		}
              #endregion Large Network Assessment App Reports

    }
}
