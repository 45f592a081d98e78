/*
 * Builds the Word tables that show how the Msba results of a network assessment differ from an
 * older assessment. AddMsbaRangesTable walks each range of the new model. For each one it writes a
 * centered heading and a four-column table (change status, computer, IP, assessment). It then adds
 * deleted rows, then added and changed rows, or a no-change row if there is nothing to show. Old
 * and new data are paired with IndexOf, so pairing depends on how MsbaRange and its entries define
 * equality. GetPortParagraph turns a port's up/down state in two scan records into a status cell.
 */
using System;
using System.Linq;
using System.Data.SQLite;

using System.Windows.Forms;
using System.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Drawing;
using Table = Independentsoft.Office.Word.Tables.Table;
using Row = Independentsoft.Office.Word.Tables.Row;
using Color = Independentsoft.Office.Word.Color;
using Utility;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Ported
{
	public partial class AssessmentDiffDocx
	{
		/// <summary>
		/// Appends one heading paragraph and one table to the document body per range in
		/// networkAssessment, in list order. An empty MsbaRanges list adds nothing.
		/// </summary>
		public static void AddMsbaRangesTable(WordDocument assessmentDoc, NetworkAssessmentModel networkAssessment, NetworkAssessmentModel oldNetworkAssessment)
		{

			// Ranges only present in oldNetworkAssessment get no table, because only the new
			// model's ranges are iterated.
			foreach (var msbaRange in networkAssessment.MsbaRanges)
			{
				var startRangeText = IL8NHelper._getstring(category, "S188", "IP Range for MBSA scan") + ": " + msbaRange.Range;
				OfficeApiUtil.AddParagraph(assessmentDoc, startRangeText, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
				// The four columns get equal width values of 25 each. The same array is passed to
				// every row so all rows line up with the header.
				var msbaTable = new Table(StandardBorderStyle.Single);
				int[] columnsWidth = new[] { 25, 25, 25, 25 };
				var headerRow = OfficeApiUtil.AddRowToTable(msbaTable, new[] { IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S101", "Computer"), "IP", IL8NHelper._getstring(category, "S102", "Assessment") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, columnsWidth);
				msbaTable.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
				msbaTable.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
				// The header row repeats at the top of each page when the table spans pages, and
				// gets the header color.
				AddTableHeadingRowRepeat(headerRow);
				OfficeApiUtil.SetRowColor(msbaTable, 0, _colorHeaderRowColor);

				// Stays false unless at least one Deleted, Added or Changed row is written. It
				// decides between the no-change row and the status-column highlight.
				var hasChanges = false;

				Independentsoft.Office.Word.Paragraph statusParagraph;
				Independentsoft.Office.Word.Paragraph computerParagraph;
				Independentsoft.Office.Word.Paragraph ipParagraph;
				Independentsoft.Office.Word.Paragraph assessmentParagraph;
				// Stays null when the range has no equal counterpart in the old model. In that
				// case the deleted pass is skipped and changed entries get no old row.
				var oldMsbaRange = (MsbaRange)null;
				if (oldNetworkAssessment.MsbaRanges.IndexOf(msbaRange) >= 0)
				{
					oldMsbaRange = oldNetworkAssessment.MsbaRanges[oldNetworkAssessment.MsbaRanges.IndexOf(msbaRange)];
				}


				//MSBA
				if (oldMsbaRange != null)
				{
					// Deleted entries are written first so they appear above the added and changed
					// rows.
					for (int i = 0; i < oldMsbaRange.Msbas.Count; i++)
					{
						var newMsba = msbaRange.Msbas[i];
						if (newMsba.DiffStatus == Diffable.DiffStatusOptions.Deleted)
						{
							// Font rule shared by every data row: an Assessment containing SEVERE
							// in any case gives red bold text, POTENTIAL gives red plain text, and
							// anything else gives black. SEVERE is tested first, so "Severe,
							// potential" ends up bold.
							var fontColor = new Color("Black");
							bool isBold = false;
							if (newMsba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
							{
								fontColor = new Color("Red");
								isBold = true;
							}
							else if (newMsba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
							{
								fontColor = new Color("Red");
								isBold = false;
							}
							// The status cell is right-aligned and keeps the default color. Only
							// the computer, IP and assessment cells take the computed font.
							statusParagraph = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"),
								HorizontalAlignmentType.Right, _defaultFontName, 22,
								false, false);
							computerParagraph = OfficeApiUtil.CreateParagraph(newMsba.Computer,
								HorizontalAlignmentType.Center, _defaultFontName, 22,
								isBold, false, fontColor);
							ipParagraph = OfficeApiUtil.CreateParagraph(newMsba.Ip,
								HorizontalAlignmentType.Center, _defaultFontName, 22,
								isBold, false, fontColor);
							assessmentParagraph = OfficeApiUtil.CreateParagraph(newMsba.Assessment,
								HorizontalAlignmentType.Center, _defaultFontName, 22,
								isBold, false, fontColor);

							OfficeApiUtil.AddRowToTable(msbaTable, new[] { statusParagraph, computerParagraph, ipParagraph, assessmentParagraph }, new[] { HorizontalAlignmentType.Right, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, columnsWidth);
							hasChanges = true;
						}
					}
				}
				// The second pass covers the new range's entries, producing Added rows and Changed
				// pairs in the order of the new list.
				for (int i = 0; i < msbaRange.Msbas.Count; i++)
				{
					var msba = msbaRange.Msbas[i];
					if (msba.DiffStatus == Diffable.DiffStatusOptions.Added)
					{
						var fontColor = new Color("Black");
						var isBold = false;
						if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
						{
							fontColor = new Color("Red");
							isBold = true;
						}
						else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
						{
							fontColor = new Color("Red");
							isBold = false;
						}
						statusParagraph = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"),
							HorizontalAlignmentType.Right, _defaultFontName, 22,
							false, false);
						computerParagraph = OfficeApiUtil.CreateParagraph(msba.Computer,
							HorizontalAlignmentType.Center, _defaultFontName, 22,
							isBold, false, fontColor);
						ipParagraph = OfficeApiUtil.CreateParagraph(msba.Ip,
							HorizontalAlignmentType.Center, _defaultFontName, 22,
							isBold, false, fontColor);
						assessmentParagraph = OfficeApiUtil.CreateParagraph(msba.Assessment,
							HorizontalAlignmentType.Center, _defaultFontName, 22,
							isBold, false, fontColor);

						OfficeApiUtil.AddRowToTable(msbaTable, new[] { statusParagraph, computerParagraph, ipParagraph, assessmentParagraph }, new[] { HorizontalAlignmentType.Right, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, columnsWidth);
						hasChanges = true;
					}

					// An entry marked Changed yields two rows: Changed-New with the current
					// values, then Changed-Old with the values from the matching old entry.
					if (msba.DiffStatus == Diffable.DiffStatusOptions.Changed)
					{
						var fontColor = new Color("Black");
						bool isBold = false;
						if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
						{
							fontColor = new Color("Red");
							isBold = true;
						}
						else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
						{
							fontColor = new Color("Red");
							isBold = false;
						}
						statusParagraph = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"),
							HorizontalAlignmentType.Right, _defaultFontName, 22,
							false, false);
						computerParagraph = OfficeApiUtil.CreateParagraph(msba.Computer,
							HorizontalAlignmentType.Center, _defaultFontName, 22,
							isBold, false, fontColor);
						ipParagraph = OfficeApiUtil.CreateParagraph(msba.Ip,
							HorizontalAlignmentType.Center, _defaultFontName, 22,
							isBold, false, fontColor);
						assessmentParagraph = OfficeApiUtil.CreateParagraph(msba.Assessment,
							HorizontalAlignmentType.Center, _defaultFontName, 22,
							isBold, false, fontColor);

						OfficeApiUtil.AddRowToTable(msbaTable,
							new[] {statusParagraph, computerParagraph, ipParagraph, assessmentParagraph},
							new[] {
								HorizontalAlignmentType.Right, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
								HorizontalAlignmentType.Center
							}, _defaultFontName, 22, false, false, columnsWidth);
						hasChanges = true;

						if (oldMsbaRange != null)
						{
							// The old entry is found by equality with the new one, so the old row
							// shows the counterpart's Computer, Ip and Assessment.
							var oldMsba = oldMsbaRange.Msbas[oldMsbaRange.Msbas.IndexOf(msba)];

							// The font for the old row is computed again from the new entry's
							// Assessment, so both rows of the pair share one style.
							fontColor = new Color("Black");
							isBold = false;
							if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
							{
								fontColor = new Color("Red");
								isBold = true;
							}
							else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
							{
								fontColor = new Color("Red");
								isBold = false;
							}
							statusParagraph = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"),
								HorizontalAlignmentType.Right, _defaultFontName, 22,
								false, false);
							computerParagraph = OfficeApiUtil.CreateParagraph(oldMsba.Computer,
								HorizontalAlignmentType.Center, _defaultFontName, 22,
								isBold, false, fontColor);
							ipParagraph = OfficeApiUtil.CreateParagraph(oldMsba.Ip,
								HorizontalAlignmentType.Center, _defaultFontName, 22,
								isBold, false, fontColor);
							assessmentParagraph = OfficeApiUtil.CreateParagraph(oldMsba.Assessment,
								HorizontalAlignmentType.Center, _defaultFontName, 22,
								isBold, false, fontColor);

							OfficeApiUtil.AddRowToTable(msbaTable,
								new[] {statusParagraph, computerParagraph, ipParagraph, assessmentParagraph},
								new[] {
									HorizontalAlignmentType.Right, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
									HorizontalAlignmentType.Center
								}, _defaultFontName, 22, false, false, columnsWidth);
							hasChanges = true;
						}
					}
				}
				// With no changes, a single no-change row spanning the four columns replaces the
				// data rows.
				if (!hasChanges)
				{
					AddNoChangeRow(msbaTable, 4);
				}
				else
				{
					// The yellow highlight is applied to the whole first column, including the
					// header cell. The header row color is then set again to restore it, so these
					// two calls must stay in this order.
					OfficeApiUtil.SetColumnColor(msbaTable, 0, System.Drawing.Color.Yellow);
					OfficeApiUtil.SetRowColor(msbaTable, 0, _colorHeaderRowColor);

				}
				// The table goes into the body after its heading paragraph, so each range appears
				// as heading then table.
				assessmentDoc.Body.Add(msbaTable);
			}
		}

		/// <summary>
		/// Returns a status cell for one port by comparing its state in the new record sr with the
		/// old record oldSr. fontColor is passed as a color name to the Word Color type.
		/// </summary>
		private static Independentsoft.Office.Word.Paragraph GetPortParagraph(ScanRecord sr, ScanRecord oldSr, string portNumber, string fontColor)
		{
			// Up in both or down in both gives an empty status. Up only in sr gives "Added", and
			// up only in oldSr gives "Deleted". For example, a port that is down now but was up
			// before yields the Deleted text.
			var portStatus = sr.IsPortUp(portNumber)
				? oldSr.IsPortUp(portNumber)
					? ""
					: IL8NHelper._getstring(category, "S48", "Added")
				: oldSr.IsPortUp(portNumber)
					? IL8NHelper._getstring(category, "S47", "Deleted")
					: "";
			// An empty status still returns a blank paragraph rather than null, so the caller can
			// always place it in a cell.
			var portParagraph = new Independentsoft.Office.Word.Paragraph();
			if (!string.IsNullOrEmpty(portStatus))
			{
				portParagraph = OfficeApiUtil.CreateParagraph(portStatus,
					 HorizontalAlignmentType.Right, _defaultFontName, 22,
					 false, false, new Color(fontColor));
			}
			return portParagraph;
		}
	}
}
