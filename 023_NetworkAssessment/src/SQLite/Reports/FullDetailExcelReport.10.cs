/*
 * Builds three Excel worksheets for an Azure AD assessment workbook: subscribed SKUs, cloud-only
 * groups and on-premises synced groups. Each method writes localized headers in row 1 and has a
 * MicrosoftCloudReportHelperNA populate method fill one dictionary per column. Values are placed
 * by dictionary key, so each key keeps one row across every column. The method then applies
 * alternating row formats, wraps long text, caps column widths at 105, sets an AutoFilter and adds
 * the sheet to the book. When every dictionary it checks comes back empty, a one-cell "table is
 * not available" sheet is added instead.
 */
using Independentsoft.Office.Spreadsheet;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.SQLite.Reports
{
	public partial class FullDetailExcelReport
	{
		/// <summary>
		/// Adds the subscribed SKU sheet. The Service Plans column holds a newline-joined list per
		/// SKU, so this method also counts lines to set each row's height.
		/// </summary>
		public static void CloudSubscribedSKUs(Workbook book, CloudData cloudData)
		{
			string category = "Azure AD Assessment Excel Export";
			Worksheet sheet = new Worksheet();

			sheet.Name = IL8N.IL8NHelper._getstring(FullDetailExcelReport.category, "S471", "Azure AD Subscribed SKUs");

			// Cell indexers here take the column first and the row second, so these calls fill row
			// 1 across columns A to H.
			sheet[1, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S57", "SKU Part Number"));
			sheet[2, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S58", "Capability Status"));
			sheet[3, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S59", "Consumed Units"));
			sheet[4, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S60", "Prepaid Units Enabled"));
			sheet[5, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S61", "Prepaid Units Suspended"));
			sheet[6, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S62", "Prepaid Units Warning"));
			sheet[7, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S63", "Service Plans"));
			sheet[8, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S64", "Applies To"));

			// Each column's width starts at its header length and only grows as longer values are
			// seen.
			var length = 8;
			var columnWidthArray = new int[length]; for (int i = 1; i <= length; i++)
			{
				columnWidthArray[i - 1] = sheet[i, 1].Value.Length;
				sheet[i, 1].Format = _formatHeader;
			}

			// Slot 6 stays an empty placeholder. The Service Plans column is filled from
			// servicePlans instead, and the layout loop below switches on index 6 to read it.
			Dictionary<string, string>[] arrays = new Dictionary<string, string>[8] 
			{
				new Dictionary<string, string>(), new Dictionary<string, string>(),
				new Dictionary<string, string>(), new Dictionary<string, string>(),
				new Dictionary<string, string>(), new Dictionary<string, string>(),
				new Dictionary<string, string>(), new Dictionary<string, string>()
			};

			Dictionary<string, List<string>> servicePlans = new Dictionary<string, List<string>>();

			MicrosoftCloudReportHelperNA.PopulateSubscribedSKUsTable(cloudData,
				ref arrays[0], ref arrays[1],
				ref arrays[2], ref arrays[3],
				ref arrays[4], ref arrays[5],
				ref servicePlans, ref arrays[7]);

			// Slot 6 is left out of the emptiness test because the populate call is never given
			// it.
			bool hasContent = true;

			if (servicePlans.Count == 0 &&
				arrays[0].Count == 0 && arrays[1].Count == 0 && arrays[2].Count == 0 && arrays[3].Count == 0 && arrays[4].Count == 0 && arrays[5].Count == 0 && arrays[7].Count == 0)
			{
				hasContent = false;
			}

			if (hasContent)
			{
				// Maps each record key to the row it was first written on. A key met again in a
				// later column lands in that same row, even if the dictionaries differ in order or
				// size.
				Dictionary<string, int> userLocationForReference = new Dictionary<string, int>();

				// Holds one line counter per row, indexed by row number minus one. Index 0 is the
				// header and is fixed at one line. Data rows start at zero and gain one per
				// service plan, so a SKU with 3 plans ends at 3. The array size relies on
				// arrays[0] holding a key for every SKU.
				int[] maxLines = new int[arrays[0].Count + 1];
				maxLines[0] = 1;

				int column = 1;
				int row = 2;
				for (int i = 0; i < arrays.Length; i++)
				{
					// Row restarts at 2 for each column. It still advances for keys already
					// placed, so after the last column it is one past the number of entries in
					// that column's dictionary.
					row = 2;
					int colPos = 0;

					if (i != 6)
					{
						foreach (KeyValuePair<string, string> kvp in arrays[i])
						{
							if (userLocationForReference.TryGetValue(kvp.Key, out colPos))
							{
								sheet[column, colPos] = new Cell(kvp.Value);
							}
							else
							{
								userLocationForReference.Add(kvp.Key, row);
								sheet[column, row] = new Cell(kvp.Value);
							}
							row++;
						}
					}
					else
					{
						foreach (KeyValuePair<string, List<string>> kvp in servicePlans)
						{
							if (userLocationForReference.TryGetValue(kvp.Key, out colPos))
							{
								// Joins the plans with newlines and leaves out the separator after
								// any value equal to the list's last one. For plans A, B, C the
								// cell reads three lines.
								string formatContent = "";
								foreach (string val in kvp.Value)
								{
									formatContent += val;
									if (!val.Equals(kvp.Value.Last()))
									{
										formatContent += Environment.NewLine;
									}
									maxLines[colPos - 1]++;
									// Widens the Service Plans column to the longest single plan
									// plus one, because the joined text is far longer than any
									// line it shows.
									if (val.Length > columnWidthArray[column - 1]) columnWidthArray[column - 1] = val.Length + 1;
								}
								sheet[column, colPos] = new Cell(formatContent);
							}
							else
							{
								userLocationForReference.Add(kvp.Key, row);
								string formatContent = "";
								foreach (string val in kvp.Value)
								{
									formatContent += val;
									if (!val.Equals(kvp.Value.Last()))
									{
										formatContent += Environment.NewLine;
									}
									maxLines[row - 1]++;
									if (val.Length > columnWidthArray[column - 1]) columnWidthArray[column - 1] = val.Length + 1;
								}
								sheet[column, row] = new Cell(formatContent);
							}

							row++;
						}
					}
					column++;
				}

				double maxValue = 105;

				// Styling pass over every data row and every written column. Blanks become a
				// single space so the cell can carry a format. Even rows get the alternate format
				// and odd rows the left format.
				for (int i = 2; i < row; i++)
				{
					int cellMaxFormatLength = 0;
					for (int j = 1; j < column; j++)
					{
						if (string.IsNullOrEmpty(sheet[j, i].Value))
							sheet[j, i] = new Cell(" ");

						if (i % 2 == 0)
						{
							sheet[j, i].Format = _formatAlt;
						}
						else
						{
							sheet[j, i].Format = _formatLeft;
						}

						// Column 7 is skipped here because its width was already set from
						// individual plan lengths, not from the multi-line text.
						if (j != 7 && sheet[j, i].Value.Length > columnWidthArray[j - 1] && sheet[j, i].Value != null)
							columnWidthArray[j - 1] = sheet[j, i].Value.Length;

						// Text longer than 105 characters wraps and is top-aligned. Through
						// cellMaxFormatLength, a later cell in the same row wraps only if it is
						// longer than the last one wrapped.
						if (j != 7 && sheet[j, i].Value.Length > maxValue && sheet[j, i].Value.Length > cellMaxFormatLength)
						{
							sheet[j, i].Format.ApplyAlignment = true;
							sheet[j, i].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
							sheet[j, i].Format.Alignment.WrapText = true;
							sheet[j, i].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
							cellMaxFormatLength = sheet[j, i].Value.Length;
						}

						// Service Plans cells over 105 characters wrap too, without changing
						// vertical alignment.
						if (j == 7 && sheet[j, i].Value.Length > maxValue && sheet[j, i].Value.Length > cellMaxFormatLength)
						{
							sheet[j, i].Format.ApplyAlignment = true;
							sheet[j, i].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
							sheet[j, i].Format.Alignment.WrapText = true;
							cellMaxFormatLength = sheet[j, i].Value.Length;
						}
					}
				}

				// Widths over 105 are capped at 105, and others get 7 extra. A 14-character header
				// such as "Consumed Units" gives width 21.
				column = 0;
				foreach (int width in columnWidthArray)
				{
					Column c = new Column();
					c.FirstColumn = column + 1;
					c.LastColumn = column + 1;
					if (width > maxValue)
					{
						c.Width = maxValue;
					}
					else
					{
						c.Width = width + 7;
					}
					sheet.Columns.Add(c);
					column++;
				}

				// Rows are walked in the sheet's row order and get 15 height units per counted
				// line, so a 3-plan row is 45 high and the header 15. After the loop, row equals
				// the number of rows, which sets the AutoFilter's last row.
				row = 0;
				foreach (Row r in sheet.Rows)
				{
					r.Height = maxLines[row] * 15;
					r.HasCustomHeight = true;
					row++;
				}

				sheet.AutoFilter = new AutoFilter("A1:H" + row.ToString());
			}
			else
			{
				// A fresh sheet replaces the one holding the headers, so only the message cell is
				// written.
				sheet = new Worksheet();
				sheet.Name = IL8N.IL8NHelper._getstring(FullDetailExcelReport.category, "S471", "Azure AD Subscribed SKUs");
				sheet[1, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S56", "Subscribed SKUs") + IL8N.IL8NHelper._getstring(category, "S103", " Table is not available."));
				sheet[1, 1].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
				sheet[1, 1].Format.Font = FullDetailExcelReport._fontMissingContent;
			}

			book.Sheets.Add(sheet);
		}

		/// <summary>
		/// Adds the cloud-only groups sheet with seven plain-text columns, one dictionary per
		/// column.
		/// </summary>
		public static void CloudGroupsCloudOnly(Workbook book, CloudData cloudData)
		{
			string category = "Azure AD Assessment Excel Export";
			Worksheet sheet = new Worksheet();

			sheet.Name = IL8N.IL8NHelper._getstring(FullDetailExcelReport.category, "S472", "Groups - Cloud Only");

			sheet[1, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S66", "Display Name "));
			sheet[2, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S67", "Description"));
			sheet[3, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S68", "Mail"));
			sheet[4, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S69", "Mail Enabled"));
			sheet[5, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S70", "Mail Nickname"));
			sheet[6, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S71", "Security Enabled"));
			sheet[7, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S72", "Visibility"));

			var length = 7;
			var columnWidthArray = new int[length];
			// The dictionaries are created in the same loop that records header widths, one per
			// header column.
			Dictionary<string, string>[] arrays = new Dictionary<string, string>[length];

			for (int i = 1; i <= length; i++)
			{
				columnWidthArray[i - 1] = sheet[i, 1].Value.Length;
				arrays[i - 1] = new Dictionary<string, string>();
				sheet[i, 1].Format = _formatHeader;
			}


			MicrosoftCloudReportHelperNA.PopulateGroupsCloudOnlyTable(cloudData,
				ref arrays[0], ref arrays[1],
				ref arrays[2], ref arrays[3],
				ref arrays[4], ref arrays[5],
				ref arrays[6]);
			
			bool hasContent = true;

			if (arrays[0].Count == 0 && arrays[1].Count == 0 && arrays[2].Count == 0 && arrays[3].Count == 0 && arrays[4].Count == 0 && arrays[5].Count == 0 && arrays[6].Count == 0)
			{
				hasContent = false;
			}
			if (hasContent)
			{
				Dictionary<string, int> userLocationForReference = new Dictionary<string, int>();

				int column = 1;
				int row = 2;

				foreach (Dictionary<string, string> array in arrays)
				{
					row = 2;
					// Each value's length widens its column as it is placed, so widths are known
					// before the styling pass.
					foreach (KeyValuePair<string, string> kvp in array)
					{
						int col = 0;
						if (userLocationForReference.TryGetValue(kvp.Key, out col))
						{
							sheet[column, col] = new Cell(kvp.Value);
							if (columnWidthArray[column - 1] < kvp.Value.Length) columnWidthArray[column - 1] = kvp.Value.Length;
						}
						else
						{
							userLocationForReference.Add(kvp.Key, row);
							sheet[column, row] = new Cell(kvp.Value);
							if (columnWidthArray[column - 1] < kvp.Value.Length) columnWidthArray[column - 1] = kvp.Value.Length;
						}
						
						row++;
					}
					column++;

				}

				double maxValue = 105;

				// Row is one past the last row written for the final column, Visibility, and every
				// row before it is styled. Missing cells get empty text so they can carry the row
				// format.
				for (int i = 2; i < row; i++)
				{
					int cellMaxFormatLength = 0;
					for (int j = 1; j < column; j++)
					{
						if (sheet[j, i] == null)
							sheet[j, i] = new Cell("");

						if (i % 2 == 0)
						{
							sheet[j, i].Format = _formatAlt;
						}
						else
						{
							sheet[j, i].Format = _formatLeft;
						}

						// Any cell longer than 105 characters wraps. A later cell in the same row
						// wraps only if it is longer still.
						if (sheet[j, i].Value.Length > maxValue && sheet[j, i].Value.Length > cellMaxFormatLength)
						{
							sheet[j, i].Format.ApplyAlignment = true;
							sheet[j, i].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
							sheet[j, i].Format.Alignment.WrapText = true;
							cellMaxFormatLength = sheet[j, i].Value.Length;
						}
					}
				}

				// The filter covers A1 through column G, down to row, which is one past the last
				// Visibility entry.
				sheet.AutoFilter = new AutoFilter("A1:G" + row.ToString());

				column = 0;

				foreach (int width in columnWidthArray)
				{
					Column c = new Column();
					c.FirstColumn = column + 1;
					c.LastColumn = column + 1;
					if (width > maxValue)
					{
						c.Width = maxValue;
					}
					else
					{
						c.Width = width + 7;
					}
					sheet.Columns.Add(c);
					column++;
				}
			}
			else
			{
				sheet = new Worksheet();
				sheet.Name = IL8N.IL8NHelper._getstring(category, "S65", "Groups - Cloud Only");
				sheet[1, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S65", "Groups - Cloud Only") + IL8N.IL8NHelper._getstring(category, "S103", " Table is not available."));
				sheet[1, 1].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
				sheet[1, 1].Format.Font = FullDetailExcelReport._fontMissingContent;
			}

			book.Sheets.Add(sheet);
		}

		/// <summary>
		/// Adds the on-premises synced groups sheet. reportStyle turns Last Synced values into
		/// formatted dates with time zone conversion.
		/// </summary>
		public static void CloudGroupsOnPremiseSynced(Workbook book, CloudData cloudData, style.IReportStyle reportStyle)
		{
			string category = "Azure AD Assessment Excel Export";
			Worksheet sheet = new Worksheet();

			sheet.Name = IL8N.IL8NHelper._getstring(FullDetailExcelReport.category, "S473", "Groups - On Premise Synced");

			sheet[1, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S74", "Display Name"));
			sheet[2, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S75", "Description"));
			sheet[3, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S76", "Mail"));
			sheet[4, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S77", "Mail Enabled"));
			sheet[5, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S78", "Mail Nickname"));
			sheet[6, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S79", "Security Enabled"));
			sheet[7, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S80", "On Premise Domain (NetBIOS Name)"));
			sheet[8, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S81", "Sync Enabled"));
			sheet[9, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S82", "Last Synced"));

			var length = 9;
			// Ten dictionaries feed nine columns, because slot 7 is filled by the populate call
			// but never written to the sheet.
			var columnWidthArray = new int[length]; Dictionary<string, string>[] arrays = new Dictionary<string, string>[10];

			for (int i = 1; i <= length; i++)
			{
				columnWidthArray[i - 1] = sheet[i, 1].Value.Length;
				sheet[i, 1].Format = _formatHeader;
				arrays[i - 1] = new Dictionary<string, string>();
			}

			// Slot 9 lies beyond the header loop, so it is created separately before the populate
			// call.
			arrays[9] = new Dictionary<string, string>();

			MicrosoftCloudReportHelperNA.PopulateGroupsOnPremiseSyncTable(cloudData,
				ref arrays[0], ref arrays[1],
				ref arrays[2], ref arrays[3],
				ref arrays[4], ref arrays[5],
				ref arrays[6], ref arrays[7],
				ref arrays[8], ref arrays[9]);

			bool hasContent = true;

			if (arrays[0].Count == 0 && arrays[1].Count == 0 && arrays[2].Count == 0 && arrays[3].Count == 0 && arrays[4].Count == 0 && arrays[5].Count == 0 && arrays[6].Count == 0 && arrays[7].Count == 0 && arrays[8].Count == 0 && arrays[9].Count == 0)
			{
				hasContent = false;
			}
			if (hasContent)
			{
				Dictionary<string, int> userLocationForReference = new Dictionary<string, int>();

				int column = 1;
				int row = 2;

				for (int i = 0; i < 10; i++)
				{
					row = 2;
					// Index 7 is skipped without advancing column, so slots 8 and 9 land in
					// columns 8 and 9 (Sync Enabled and Last Synced).
					if (i != 7)
					{
						foreach (KeyValuePair<string, string> kvp in arrays[i])
						{
							int col = 0;
							if (userLocationForReference.TryGetValue(kvp.Key, out col))
							{
								// Date conversion is chosen by comparing the header cell to the
								// literal "Last Synced". It applies only when the header text is
								// exactly that string.
								if (sheet[column, 1].Value == "Last Synced")
								{
									sheet[column, col] = new Cell(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(kvp.Value));
								}
								else sheet[column, col] = new Cell(kvp.Value);

								// The width uses the length of the raw value, not the converted
								// date text.
								if (columnWidthArray[column - 1] < kvp.Value.Length) columnWidthArray[column - 1] = kvp.Value.Length;
							}
							else
							{
								userLocationForReference.Add(kvp.Key, row);
								if (sheet[column, 1].Value == "Last Synced")
								{
									sheet[column, row] = new Cell(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(kvp.Value));
								}
								else sheet[column, row] = new Cell(kvp.Value);

								if (columnWidthArray[column - 1] < kvp.Value.Length) columnWidthArray[column - 1] = kvp.Value.Length;
							}
							row++;
						}
						column++;
					}
				}


				double maxValue = 105;

				// Same styling pass as the other sheets: missing cells are filled, rows alternate
				// formats, and text over 105 characters wraps.
				for (int i = 2; i < row; i++)
				{
					int cellMaxFormatLength = 0;
					for (int j = 1; j < column; j++)
					{
						if (sheet[j, i] == null)
							sheet[j, i] = new Cell("");
						if (i % 2 == 0)
						{
							sheet[j, i].Format = _formatAlt;
						}
						else
							sheet[j, i].Format = _formatLeft;

						if (sheet[j, i].Value.Length > maxValue && sheet[j, i].Value.Length > cellMaxFormatLength)
						{
							sheet[j, i].Format.ApplyAlignment = true;
							sheet[j, i].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
							sheet[j, i].Format.Alignment.WrapText = true;
							cellMaxFormatLength = sheet[j, i].Value.Length;
						}
					}
				}
				
				column = 0;
				foreach (int width in columnWidthArray)
				{
					Column c = new Column();
					c.FirstColumn = column + 1;
					c.LastColumn = column + 1;
					if (width > maxValue)
					{
						c.Width = maxValue;
					}
					else
					{
						c.Width = width + 7;
					}
					sheet.Columns.Add(c);
					column++;
				}
				sheet.AutoFilter = new AutoFilter("A1:I" + row.ToString());
			}
			else
			{
				sheet = new Worksheet();
				sheet.Name = IL8N.IL8NHelper._getstring(category, "S73", "Groups - On Premise Synced");
				sheet[1, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S73", "Groups - On Premise Synced") + IL8N.IL8NHelper._getstring(category, "S103", " Table is not available."));
				sheet[1, 1].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
				sheet[1, 1].Format.Font = FullDetailExcelReport._fontMissingContent;
			}

			book.Sheets.Add(sheet);
		}


	}
}
