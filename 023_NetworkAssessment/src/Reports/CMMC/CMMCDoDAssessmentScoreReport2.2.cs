/*
 * Builds the Word tables and paragraphs for the DoD assessment score report.
 * GetFastDictTableDod2Col makes two-column label/value tables whose cell styling comes from
 * parallel lists of style tokens. GetFastDictDod4ColTable makes a per-family table from plan rows,
 * with a blue header, status-coloured rows and a totals row of deducted points. Both builders send
 * every finished row through AddColoredRowToDodLeftRightColTable, which sets spacing, margins and
 * borders before appending the row. Status labels come from IL8NHelper lookups with English
 * fallbacks, and the four-column table matches cell text against those same getters to choose
 * colours.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.CMMC;
using NetworkAssessment.Reports.Util;
using Ionic.Zlib;
using System.Linq;

namespace NetworkAssessment.Reports.CMMC
{
	public partial class CMMCDoDAssessmentScoreReport2
	{
		/// <summary>
		/// Returns true for any maxlevel of 3 or more, so 3 and 5 give true, while 2, 0 and
		/// negative values give false.
		/// </summary>
		public bool HasLevel3(int maxlevel)
		{
			if (maxlevel >= 3)
				return true;
			else
				return false;
		}

  /// <summary>
  /// Of two alternative plan rows, appends only the one with the lower ResultDodPointValue, so
  /// exactly one row is added per call. For example, a not-implemented row at -5 and a planned row
  /// at -3 adds the -5 row. On a tie the not-implemented row is added.
  /// </summary>
  public static void AddNotImplementedPlannedRow(ref List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> rowlist, CMMCCUIPlanofActionandMilestonesReport.PlanRow prNotImplemented, CMMCCUIPlanofActionandMilestonesReport.PlanRow prPlanned)
  {
   if(prNotImplemented.ResultDodPointValue < prPlanned.ResultDodPointValue)
   {
    rowlist.Add(prNotImplemented);
   }
   else if (prPlanned.ResultDodPointValue < prNotImplemented.ResultDodPointValue)
   {
    rowlist.Add(prPlanned);
   }
   else if(prNotImplemented.ResultDodPointValue == prPlanned.ResultDodPointValue)
   {
    // include Not Implemented rows over Planned rows, just in case
    rowlist.Add(prNotImplemented);
   }
  }


  #region row string constants
  /// <summary>
  /// Each status getter does a fresh IL8NHelper lookup with an English fallback, and the colour
  /// branches below compare cell text to these results, so labels and colouring stay in step.
  /// </summary>
  public static string implementedString() { return IL8NHelper._getstring(category, "S84", "Implemented"); }
  /// <summary>
  /// Same lookup as implementedString with a trailing "*", so the two labels differ only by that
  /// star and are matched as separate strings below.
  /// </summary>
  public static string implementedStarString() { return IL8NHelper._getstring(category, "S84", "Implemented") + "*"; }
  public static string partiallyImplementedString() { return IL8NHelper._getstring(category, "S219", "Partially Implemented"); }
  public static string notImplementedString() { return IL8NHelper._getstring(category, "S85", "Not Implemented"); }
  public static string plannedString() { return IL8NHelper._getstring(category, "S86", "Planned"); }
  public static string notApplicableString() { return IL8NHelper._getstring(category, "S87", "Not Applicable"); }
  #endregion

  /// <summary>
  /// The three lists are parallel: entry i of the colours and aligns lists styles row i of
  /// leftAndRightColKvps, so both must be at least as long as it or indexing throws. The table
  /// width is the sum of the two widths in percent, e.g. 30 + 70 gives 100.
  /// </summary>
  public static Table GetFastDictTableDod2Col(int leftColWidth, int rightColWidth, List<KeyValuePair<string, string>> leftAndRightColKvps, List<KeyValuePair<string, string>> leftAndRightColKvpsColors, List<KeyValuePair<Independentsoft.Office.Word.HorizontalAlignmentType, Independentsoft.Office.Word.HorizontalAlignmentType>> leftAndRightColKvpsAligns)
  {
   var table = Reports.Util.OfficeWordAPIUtil.BasicTable();
   table.Width = new Width(TableWidthUnit.Pct, (leftColWidth + rightColWidth));
   // With no rows the table is returned empty, but its width is already set.
   if (leftAndRightColKvps.Count == 0) { return table; }

   int[] colwidths = new int[] { leftColWidth, rightColWidth };

   for (int i = 0; i < leftAndRightColKvps.Count; i++)
   {
    var item = leftAndRightColKvps[i];
    var itemcolors = leftAndRightColKvpsColors[i];
    var itemaligns = leftAndRightColKvpsAligns[i];

    Independentsoft.Office.Word.Tables.Row ioRow = new Independentsoft.Office.Word.Tables.Row();

    // left col
    string leftstring = item.Key;
    string rightstring = item.Value;

    Paragraph leftpara = null;
    Cell leftCell = null;
        
    // Left text is created bold and left-aligned, but the next line replaces that alignment with
    // the row's own Key alignment.
    leftpara = Reports.Util.OfficeWordAPIUtil.CreateParagraph(leftstring, HorizontalAlignmentType.Left, true, false, false);
    leftpara.HorizontalTextAlignment = itemaligns.Key;
    leftCell = Reports.Util.OfficeWordAPIUtil.CreateCell(leftpara, colwidths[0]);

    // The Key of the colour pair is compared against named style tokens in order, and the first
    // match wins. A value that matches none of them reaches the final else, where it is used
    // directly as a shade hex with white text.
    if(itemcolors.Key.Equals(WHITEBG_BLACKTEXT))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(leftCell, "black");
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(leftCell, false);
    }
    else if(itemcolors.Key.Equals(BLUEHEX_WHITETEXT_BOLD_VCENTER))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(leftCell, "white");
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(leftCell, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(leftCell, blueHex);
     leftCell.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if (itemcolors.Key.Equals(GREENBG_GREENTEXT_BOLD))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(leftCell, iowColorDarkGreen);
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(leftCell, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(leftCell, greenHighlightHex);
     leftCell.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if (itemcolors.Key.Equals(REDBG_REDTEXT_BOLD))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(leftCell, "red");
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(leftCell, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(leftCell, redHighlightHex);
     leftCell.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if (itemcolors.Key.Equals(ORANGEBG_BROWNTEXT_BOLD))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(leftCell, iowColorBrownForOrange);
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(leftCell, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(leftCell, orangeHighlightHex);
     leftCell.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if (itemcolors.Key.Equals(YELLOWBG_BROWNTEXT_BOLD))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(leftCell, iowColorBrown);
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(leftCell, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(leftCell, yellowHighlightHex);
     leftCell.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if(itemcolors.Key.Equals(GRAYBG_BLACKTEXT_BOLD))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(leftCell, "black");
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(leftCell, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(leftCell, grayHighlightHex);
     leftCell.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else
    {
     // Fallback for unknown left tokens: white text on the given shade, with no boldness or
     // vertical alignment set here.
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(leftCell, "white");
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(leftCell, itemcolors.Key);
    }
    
    ioRow.Add(leftCell);
    
    // right col
    Paragraph rightpara = null;
    Cell rightCell = null;

    // Right text starts non-bold and black. The token branches below only change colour, weight,
    // shade or alignment.
    rightpara = Reports.Util.OfficeWordAPIUtil.CreateParagraph(rightstring, HorizontalAlignmentType.Left, false, false, false);
    rightpara.HorizontalTextAlignment = itemaligns.Value;
    rightCell = Reports.Util.OfficeWordAPIUtil.CreateCell(rightpara, colwidths[1]);
    Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rightCell, "black");
        
    // currentint stays 0 unless the Value token contains "CALCULATE_NUMERIC" and the text parses
    // as an int. Parse failures are swallowed, so text like "N/A" counts as 0 and is never marked
    // negative, while "-14" gives -14.
    int currentint = 0;
    if (itemcolors.Value.Contains("CALCULATE_NUMERIC"))
    {
     try
     {
      currentint = int.Parse(rightstring);
     }
     catch (Exception) { }
    }

    // The three numeric tokens differ only in how a negative number is shown: red text, red bold
    // text, or a red highlight shade with black text. All three centre the cell vertically
    // whatever the value.
    if (itemcolors.Value.Equals(CALCULATE_NUMERIC_HEX_VCENTER))
    {
     if(currentint < 0)
     {
      Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rightCell, "red");
     }
     rightCell.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if (itemcolors.Value.Equals(CALCULATE_NUMERIC_HEX_BOLD_IF_RED_VCENTER))
    {
     if (currentint < 0)
     {
      Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rightCell, "red");
      Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(rightCell, true);
     }
     rightCell.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if (itemcolors.Value.Equals(CALCULATE_NUMERIC_HEX_HIGHLIGHT_IF_RED_VCENTER))
    {
     if (currentint < 0)
     {
      Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(rightCell, redHighlightHex);
     }
     rightCell.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if(itemcolors.Value.Equals(BOLD_BLACK_VCENTER))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rightCell, "black");
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(rightCell, true);
     rightCell.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if (itemcolors.Value.Equals(BLUEHEX_WHITETEXT_BOLD_VCENTER))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rightCell, "white");
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(rightCell, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(rightCell, blueHex);
     rightCell.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if (itemcolors.Value.Equals(LIGHTBLUEHEX_WHITETEXT_BOLD_VCENTER))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rightCell, "white");
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(rightCell, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(rightCell, lightBlueHex);
     rightCell.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if(itemcolors.Key.Equals(WHITEBG_BLACKTEXT))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(leftCell, "black");
    }
    else
    {
     // explicit hex
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(rightCell, itemcolors.Value);
     // Any other Value token is taken as a hex shade for the right cell.
     rightCell.VerticalAlignment = VerticalAlignmentType.Center;
    }

    ioRow.Add(rightCell);

    // use new method for this to remove extra paragraph spacing
    AddColoredRowToDodLeftRightColTable(table, ioRow);
   }

   return table;
  }


  // Use this instead of AddColoredRow to remove extra paragraph spacing (AddColoredRow styles all cells, causing extra bumps, and we don't want that)
  // For best results use with GetFastDictTableDod2Col in the DoD Assessment Report, but use extreme caution on Notes on Page.
  public static Independentsoft.Office.Word.Tables.Row AddColoredRowToDodLeftRightColTable(Table table, Independentsoft.Office.Word.Tables.Row row)
  {
   // Every cell in the row gets new paragraph spacing, left and right margin exceptions, and
   // single black borders on all four sides. The row is then appended to the table and returned.
   // Only cells already in the row are styled, so call this after the row is complete.
   Color borderColor = new Color(System.Drawing.Color.Black);

   // One value serves as the paragraph spacing before and after and as the left and right cell
   // margin width.
   int padding = 113;

   // remove bumps on left and right cols
   foreach (Cell cell in row.Content)
   {
    foreach(Paragraph cellpara in cell.Content)
    {
     // A new Spacing object replaces whatever spacing the paragraph had, then both sides are set.
     cellpara.Spacing = new Spacing();
     cellpara.Spacing.Before = padding;
     cellpara.Spacing.After = padding;
    }
    cell.LeftMarginException = new Width(TableWidthUnit.Point, padding);
    cell.RightMarginException = new Width(TableWidthUnit.Point, padding);

    cell.TopBorder = new TopBorder(StandardBorderStyle.Single);
    cell.TopBorder.Color = borderColor;
    cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
    cell.LeftBorder.Color = borderColor;
    cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
    cell.BottomBorder.Color = borderColor;
    cell.RightBorder = new RightBorder(StandardBorderStyle.Single);
    cell.RightBorder.Color = borderColor;
   }

   // Rows are appended in call order, so table row order follows the order of calls.
   table.Add(row);

   return row;
  }

  /// <summary>
  /// Builds one table for a list of plan rows: a header row, one row per plan row in list order,
  /// and a totals row. An empty list returns an empty full-width table with no header or totals.
  /// </summary>
  public static Table GetFastDictDod4ColTable(List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> prs)
  {
   var table = Reports.Util.OfficeWordAPIUtil.BasicTable();
   // The column widths used below are 39, 13, 9 and 39, which add up to this 100 percent table
   // width.
   table.Width = new Width(TableWidthUnit.Pct, 100);
   if (prs.Count == 0) { return table; }

   // header row

   int[] colwidths = new int[] { 39, 13, 9, 39 };

   Paragraph[] colparas = new Paragraph[4];
   // Header labels come from localized lookups with English fallbacks for the four columns.
   colparas[0] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S89", "Security Requirement"), HorizontalAlignmentType.Center, true, false, false);
   colparas[1] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S90", "Control Implementation Status"), HorizontalAlignmentType.Center, true, false, false);
   colparas[2] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S91", "Control Point Value Deducted"), HorizontalAlignmentType.Center, true, false, false);
   colparas[3] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S92", "Comments (DoD Supplied Guidance)"), HorizontalAlignmentType.Center, true, false, false);

   Independentsoft.Office.Word.Tables.Row headrow = new Independentsoft.Office.Word.Tables.Row();
 
   Cell colcell = null;
   // Each header cell is bold white text on blueHex, centred vertically.
   for(int i = 0; i < colparas.Length; i++)
   {
    var item = colparas[i];
    colcell = Reports.Util.OfficeWordAPIUtil.CreateCell(item, colwidths[i]);
    Reports.Util.OfficeWordAPIUtil.SetCellTextColor(colcell, "white");
    Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(colcell, true);
    Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(colcell, blueHex);
    colcell.VerticalAlignment = VerticalAlignmentType.Center;
    headrow.Add(colcell);
   }

   headrow.Header = Independentsoft.Office.ExtendedBoolean.False;
   // The header row goes through the same spacing and border helper as the content rows.
   AddColoredRowToDodLeftRightColTable(table, headrow);

   // content rows
   foreach(var item in prs)
   {
    Independentsoft.Office.Word.Tables.Row ioRow = new Independentsoft.Office.Word.Tables.Row();

    // colB Control Number
    string cpcparan = item.ColBControlNumber;
    // colC Control Implementation Status
    string colCImplStatus = item.ColCControlImplementationStatus;
    // calculated "ResultDodPointValue"
    string currentrow = item.ResultDodPointValue.ToString();
    // colD DoD Comments String Value
    string stringColDDodComment = item.DodComment;

    // Maps the plan report's status strings to this report's labels. A status that matches none of
    // them passes through unchanged and later gets no colouring. For N/A rows the points cell
    // shows the NA string instead of the number.
    if(colCImplStatus.Equals(CMMCCUIPlanofActionandMilestonesReport.yesString()))
    {
     colCImplStatus = implementedString();
    }
    else if(colCImplStatus.Equals(CMMCCUIPlanofActionandMilestonesReport.yesWCcwString()))
    {
     colCImplStatus = implementedStarString();
    }
    else if(colCImplStatus.Equals(CMMCCUIPlanofActionandMilestonesReport.noString()))
    {
     colCImplStatus = notImplementedString();
    }
    else if(colCImplStatus.Equals(CMMCCUIPlanofActionandMilestonesReport.NAString()))
    {
     colCImplStatus = notApplicableString();
     currentrow = CMMCCUIPlanofActionandMilestonesReport.NAString();
    }
    else if(colCImplStatus.Equals(CMMCCUIPlanofActionandMilestonesReport.plannedString()))
    {
     colCImplStatus = plannedString();
    }

    Paragraph ioPara = null;
    Cell rioCell = null;
    
    string hardcode = cpcparan;
    string hardcode1 = hardcode;
    string hardcode2 = "";
    // The control number is split at its first colon. Text up to and including the colon is bold,
    // and the rest follows as a separate run in the same paragraph. For example, "AC.1: Limit
    // access" becomes bold "AC.1:" followed by " Limit access". Text without a colon is one
    // non-bold paragraph.
    if(cpcparan.Contains(":"))
    {
     int idx = hardcode1.IndexOf(':');
     hardcode1 = hardcode.Substring(0, idx + 1);
     hardcode2 = hardcode.Substring(idx + 1);

     ioPara = Reports.Util.OfficeWordAPIUtil.CreateParagraph(hardcode1, HorizontalAlignmentType.Left, true, false, false);
     // The second run is created without setting bold.
     Run secondhardcode = new Run(hardcode2);
     ioPara.Add(secondhardcode);
    }
    else
    {
     ioPara = Reports.Util.OfficeWordAPIUtil.CreateParagraph(cpcparan, HorizontalAlignmentType.Left, false, false, false);
    }
    
    rioCell = Reports.Util.OfficeWordAPIUtil.CreateCell(ioPara, colwidths[0]);
    Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rioCell, "black");
    ioRow.Add(rioCell);

    // The status column text is the mapped label, bold and centred.
    string colDescString = colCImplStatus;
    Paragraph ioPara2 = null;
    Cell rioCell2 = null;
    ioPara2 = Reports.Util.OfficeWordAPIUtil.CreateParagraph(colDescString, HorizontalAlignmentType.Center, true, false, false);
    rioCell2 = Reports.Util.OfficeWordAPIUtil.CreateCell(ioPara2, colwidths[1]);

    // Colouring by label: implemented and implemented-star are green, not implemented is red,
    // partially implemented is orange with brown text, planned is yellow with brown text, and not
    // applicable is grey with black text. Any other text gets no shade or vertical centring.
    if(colDescString.Equals(implementedString()))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rioCell2, iowColorDarkGreen);
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(rioCell2, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(rioCell2, greenHighlightHex);
     rioCell2.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if(colDescString.Equals(implementedStarString()))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rioCell2, iowColorDarkGreen);
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(rioCell2, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(rioCell2, greenHighlightHex);
     rioCell2.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if (colDescString.Equals(notImplementedString()))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rioCell2, "red");
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(rioCell2, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(rioCell2, redHighlightHex);
     rioCell2.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if(colDescString.Equals(partiallyImplementedString()))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rioCell2, iowColorBrownForOrange);
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(rioCell2, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(rioCell2, orangeHighlightHex);
     rioCell2.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if (colDescString.Equals(plannedString()))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rioCell2, iowColorBrown);
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(rioCell2, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(rioCell2, yellowHighlightHex);
     rioCell2.VerticalAlignment = VerticalAlignmentType.Center;
    }
    else if (colDescString.Equals(notApplicableString()))
    {
     Reports.Util.OfficeWordAPIUtil.SetCellTextColor(rioCell2, "black");
     Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(rioCell2, true);
     Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(rioCell2, grayHighlightHex);
     rioCell2.VerticalAlignment = VerticalAlignmentType.Center;
    }

    ioRow.Add(rioCell2);

    // The points cell shows ResultDodPointValue as text, or the NA string for not-applicable rows.
    string stringPointValue = currentrow;

    Paragraph ioPara3 = null;
    Cell rioCell3 = null;
    ioPara3 = Reports.Util.OfficeWordAPIUtil.CreateParagraph(stringPointValue, HorizontalAlignmentType.Center, false, false, false);
    rioCell3 = Reports.Util.OfficeWordAPIUtil.CreateCell(ioPara3, colwidths[2]);
    // The points cell is centred vertically. The comments cell added next is left-aligned and
    // keeps default vertical alignment.
    rioCell3.VerticalAlignment = VerticalAlignmentType.Center;
    ioRow.Add(rioCell3);
    
    Paragraph ioPara4 = null;
    Cell rioCell4 = null;
    ioPara4 = Reports.Util.OfficeWordAPIUtil.CreateParagraph(stringColDDodComment, HorizontalAlignmentType.Left, false, false, false);
    rioCell4 = Reports.Util.OfficeWordAPIUtil.CreateCell(ioPara4, colwidths[3]);
    ioRow.Add(rioCell4);

    // new helper to remove extra spacing
    AddColoredRowToDodLeftRightColTable(table, ioRow);
   }

   Independentsoft.Office.Word.Tables.Row lastRow = new Independentsoft.Office.Word.Tables.Row();

   // The total adds ResultDodPointValue over every row, including N/A rows whose cell shows text
   // instead of the number. For example, rows of -5, -3 and 0 give "-8".
   int pointsSum = 0;
   foreach (var item in prs)
   {
    pointsSum += item.ResultDodPointValue;
   }

   // totals row
   string footerstring = IL8NHelper._getstring(category, "S93", "Total Points to be Deducted for this Control Family");
   // The middle and last footer cells are empty, so the blue band spans the row with the label in
   // the first cell and the total in the third.
   string footermiddle = "";
   string footerend = pointsSum.ToString();
   string footerdescend = "";

   Paragraph footerone = null;
   Cell footeroneCell = null;
   // Only the label cell is created bold. All four footer cells are then set to white bold text on
   // blueHex.
   footerone = Reports.Util.OfficeWordAPIUtil.CreateParagraph(footerstring, HorizontalAlignmentType.Center, true, false, false);
   footeroneCell = Reports.Util.OfficeWordAPIUtil.CreateCell(footerone, colwidths[0]);
   Reports.Util.OfficeWordAPIUtil.SetCellTextColor(footeroneCell, "white");
   Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(footeroneCell, true);
   Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(footeroneCell, blueHex);
   footeroneCell.VerticalAlignment = VerticalAlignmentType.Center;
   lastRow.Add(footeroneCell);

   Paragraph footertwo = null;
   Cell footertwoCell = null;
   footertwo = Reports.Util.OfficeWordAPIUtil.CreateParagraph(footermiddle, HorizontalAlignmentType.Center, true, false, false);
   footertwoCell = Reports.Util.OfficeWordAPIUtil.CreateCell(footertwo, colwidths[1]);
   Reports.Util.OfficeWordAPIUtil.SetCellTextColor(footertwoCell, "white");
   Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(footertwoCell, true);
   Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(footertwoCell, blueHex);
   footertwoCell.VerticalAlignment = VerticalAlignmentType.Center;
   lastRow.Add(footertwoCell);

   Paragraph footerthree = null;
   Cell footerthreeCell = null;
   footerthree = Reports.Util.OfficeWordAPIUtil.CreateParagraph(footerend, HorizontalAlignmentType.Center, false, false, false);
   footerthreeCell = Reports.Util.OfficeWordAPIUtil.CreateCell(footerthree, colwidths[2]);
   Reports.Util.OfficeWordAPIUtil.SetCellTextColor(footerthreeCell, "white");
   Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(footerthreeCell, true);
   Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(footerthreeCell, blueHex);
   footerthreeCell.VerticalAlignment = VerticalAlignmentType.Center;
   lastRow.Add(footerthreeCell);

   Paragraph footerfour = null;
   Cell footerfourCell = null;

   footerfour = Reports.Util.OfficeWordAPIUtil.CreateParagraph(footerdescend, HorizontalAlignmentType.Left, false, false, false);

   footerfourCell = Reports.Util.OfficeWordAPIUtil.CreateCell(footerfour, colwidths[3]);
   Reports.Util.OfficeWordAPIUtil.SetCellTextColor(footerfourCell, "white");
   Reports.Util.OfficeWordAPIUtil.SetCellTextBoldness(footerfourCell, true);
   Reports.Util.OfficeWordAPIUtil.SetCellShadeHex(footerfourCell, blueHex);
   footerfourCell.VerticalAlignment = VerticalAlignmentType.Center;
   lastRow.Add(footerfourCell);

   // The totals row uses the same helper, so it gets the same spacing and borders as the rest of
   // the table.
   AddColoredRowToDodLeftRightColTable(table, lastRow);

   return table;
  }

  /// <summary>
  /// Checks the raw ColC status of each plan row, before any label mapping, for the yesWCcw string.
  /// If any row matches, adds one empty paragraph and then the CCW paragraph, only once however
  /// many rows match. An empty list adds nothing.
  /// </summary>
  public static void AddSeeCCWIfHasYesWCCW(WordDocument doc, List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> prs)
  {
   bool hasyeswccw = false;
   foreach(var item in prs)
   {
    if(item.ColCControlImplementationStatus.Equals(CMMCCUIPlanofActionandMilestonesReport.yesWCcwString()))
    {
     hasyeswccw = true;
    }
   }

   if(hasyeswccw)
   {
    AddEmptyPara(doc);
    Util.CMMCEoCHelperNA.AddParaSeeCCW(doc);
   }
  }

  /// <summary>
  /// Builds one paragraph with a run per string in allRuns. Formatting lists are matched by text
  /// equality through Contains, so every run with the same text gets the same formatting. For
  /// example, allRuns ["See ", "Table 1"] with underlineRuns ["Table 1"] underlines only the second
  /// run. Null formatting lists are skipped.
  /// </summary>
  public static Paragraph GetSpecialFormattingParagraphAddPeriod(List<string> allRuns, List<string> underlineRuns = null, List<string> italicRuns = null, List<string> boldRuns = null, string textColor = null, bool addPeriod = true)
  {
   Color fontcolor = null;
   RunContentColor color = null;
   // The colour is converted once, and that one RunContentColor is assigned to every run. A null
   // or empty textColor leaves run colours unset.
   if (!string.IsNullOrEmpty(textColor))
   {
    fontcolor = OfficeWordAPIUtil.SetColor(textColor);
    color = new RunContentColor(fontcolor);
   }

   Paragraph retpara = new Paragraph();

   foreach (string item in allRuns)
   {
    Run run = new Run(item);
    if (underlineRuns != null)
    {
     if (underlineRuns.Contains(item))
     {
      run.Underline = singleUnderline;
     }
    }

    if (italicRuns != null)
    {
     if (italicRuns.Contains(item))
     {
      run.Italic = italicOn;
     }
    }

    if (boldRuns != null)
    {
     if (boldRuns.Contains(item))
     {
      run.Bold = italicOn;
     }
    }

    if (!string.IsNullOrEmpty(textColor))
    {
     run.Color = color;
    }

    retpara.Add(run);
   }

   // The period run is appended after all other runs only when addPeriod is true, which is the
   // default.
   if (addPeriod)
   {
    retpara.Add(periodRun);
   }

   return retpara;
  }

  #region addPara
  /// <summary>
  /// AddBM receives the heading text before the paragraph with the "Heading 1" style is added.
  /// AddH2 follows the same order with "Heading 2".
  /// </summary>
  public static void AddH1(WordDocument doc, string text)
  {
   AddBM(doc, text);//new H1 will be referenced by the next h1 in the ToC
   OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
  }

  public static void AddH2(WordDocument doc, string text)
  {
   AddBM(doc, text);//new H2 will be referenced by the next h2 in the ToC
   OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
  }

  /// <summary>
  /// AddPara and AddParaUnderline both add a left-aligned paragraph and differ only in the last
  /// flag, which is true in the underline variant.
  /// </summary>
  public static void AddPara(WordDocument doc, string text)
  {
   OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
  }
  public static void AddParaUnderline(WordDocument doc, string text)
  {
   OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, true);
  }
  #endregion
 }
}
