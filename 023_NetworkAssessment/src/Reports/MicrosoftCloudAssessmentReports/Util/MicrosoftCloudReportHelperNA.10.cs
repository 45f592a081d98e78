using Autofac;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.Model;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
  /// <summary>
  /// Utilities for MicrosoftCloudAssessmentReports
  /// </summary>
  public partial class MicrosoftCloudReportHelperNA
  {
    /// <summary>
    /// Create a table given the specised inputs
    /// </summary>
    /// <param name="headerTitlesAndWidthsKvps">A list of KVP's: Key = Column name, Value = Column width</param>
    /// <param name="dataRowsListOfListStrings">A list of list of column data</param>
    /// <param name="firstCellRightBlackBorder">If true, the first column will have a black right border</param>
    /// <param name="colorHyperlinkText">If true, any text containing 'http' should be colored teal- along with the white removal of all other borders</param>
    /// <returns></returns>
    public static Table GetFastTableOutlookReportSpecial(List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps, List<List<string>> dataRowsListOfListStrings, bool firstCellRightBlackBorder = false, bool colorHyperlinkText = false, bool secondCellRightBlackBorder = false, bool alwaysIncludeAllColumns = false, List<HorizontalAlignmentType> overrideAlignment = null, List<Color> overrideBackColors = null, Dictionary<int, Color> indexesAndRightBorderColorsDict = null, List<HorizontalAlignmentType> overrideContentAlignment = null, Dictionary<int, Color> indexesAndAllBorderColorsDict = null)
    {
      // Header colour plus the two shades passed to AddRowToTable for the data rows.
      Color BasicTableBackgroundColor = new Color("4472C4");
      Color BasicTableBackgroundColorShade2 = new Color("B4C6E7");
      Color BasicTableBackgroundColorShade3 = new Color("D9E2F3");
      Table result = OfficeWordAPIUtil.BasicTable();
      if (dataRowsListOfListStrings.Count == 0)
        return result;
      // Columns that are empty in every row are dropped. The column count is taken from the first
      // row, so every row should have that many cells.
      List<int> indexesToKeep = GetTableColumnIndexesToKeep(dataRowsListOfListStrings);
      if (alwaysIncludeAllColumns)
      {
        // With alwaysIncludeAllColumns, empty columns are kept, still counted from the first row.
        indexesToKeep.Clear();
        if (dataRowsListOfListStrings.Count > 0)
        {
          for (int i = 0; i < dataRowsListOfListStrings[0].Count; i++)
          {
            indexesToKeep.Add(i);
          }
        }
      }
      // No column survived the filtering, so the table is returned with no header row.
      if (indexesToKeep.Count == 0)
      {
        return result;
      }
      List<KeyValuePair<string, int>> adjustedHeaderColumnWidthsKvpsFiltered = new List<KeyValuePair<string, int>>();
      for (int i = 0; i < headerTitlesAndWidthsKvps.Count; i++)
      {
        // Headers are filtered by the same indexes as the data, so header i and data cell i stay
        // on the same column.
        if (indexesToKeep.Contains(i))
        {
          KeyValuePair<string, int> kph = headerTitlesAndWidthsKvps[i];
          adjustedHeaderColumnWidthsKvpsFiltered.Add(kph);
        }
      }
      List<List<string>> filteredDataRows = new List<List<string>>();
      foreach (List<string> origDataRowList in dataRowsListOfListStrings)
      {
        List<string> filteredDataRow = new List<string>();
        for (int i = 0; i < origDataRowList.Count; i++)
        {
          if (indexesToKeep.Contains(i))
          {
            filteredDataRow.Add(origDataRowList[i]);
          }
        }
        filteredDataRows.Add(filteredDataRow);
      }
      // Widths are rescaled to percentages that add up to 100, so they are proportions rather than
      // absolute widths.
      List<KeyValuePair<string, int>> headerTitlesAndWidthsKvpsFiltered = GetAdjustedRemainingHeaderColumnWidths(adjustedHeaderColumnWidthsKvpsFiltered);
      Paragraph[] toAddHeaderParagraphs = new Paragraph[headerTitlesAndWidthsKvpsFiltered.Count];
      for (int i = 0; i < headerTitlesAndWidthsKvpsFiltered.Count; i++)
      {
        if (i == 0)
        {
          toAddHeaderParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(headerTitlesAndWidthsKvpsFiltered[i].Key, HorizontalAlignmentType.Center, true);
        }
        else
        {
          toAddHeaderParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(headerTitlesAndWidthsKvpsFiltered[i].Key, HorizontalAlignmentType.Left, true);
        }
        if (overrideAlignment != null)
        {
          // overrideAlignment is indexed by the filtered column position, so it needs at least as
          // many entries as the columns left after filtering.
          toAddHeaderParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(headerTitlesAndWidthsKvpsFiltered[i].Key, overrideAlignment[i], true);
        }
      }
      int[] adjustedHeaderColumnWidths = new int[headerTitlesAndWidthsKvpsFiltered.Count];
      for (int i = 0; i < headerTitlesAndWidthsKvpsFiltered.Count; i++)
      {
        adjustedHeaderColumnWidths[i] = headerTitlesAndWidthsKvpsFiltered[i].Value;
      }
      OfficeWordAPIUtil.CreateHeaderRow(toAddHeaderParagraphs, adjustedHeaderColumnWidths, "center", result, BasicTableBackgroundColor);
      for (int rowI = 0; rowI < filteredDataRows.Count; rowI++)
      {
        List<string> dataRowStrings = filteredDataRows[rowI];
        Row newRow = new Row();
        for (int colI = 0; colI < dataRowStrings.Count; colI++)
        {
          string dataString = dataRowStrings[colI];
          string cleanedString = "";
          string percString = "";
          // A value such as "12 (%40)" is split into "12" and "(%40)", which are shown as two
          // centred bold paragraphs in one cell.
          if (dataString.Contains(" (%"))
          {
            string[] bits = dataString.Split(new string[1] { " (%" }, StringSplitOptions.None);
            if (bits.Length > 1)
            {
              cleanedString = bits[0];
              percString = "(%" + bits[1];
            }
          }
          Paragraph paragraph = null;
          Independentsoft.Office.Word.Tables.Cell newCell = null;
          if (colI == 0)
          {
            paragraph = OfficeWordAPIUtil.CreateParagraph(dataString, HorizontalAlignmentType.Center, true);
          }
          else
          {
            paragraph = OfficeWordAPIUtil.CreateParagraph(dataString, HorizontalAlignmentType.Left);
          }
          if (overrideAlignment != null)
          {
            paragraph = OfficeWordAPIUtil.CreateParagraph(dataString, overrideAlignment[colI]);
          }
          if (overrideContentAlignment != null)
          {
            paragraph = OfficeWordAPIUtil.CreateParagraph(dataString, overrideContentAlignment[colI]);
          }
          // colI indexes the filtered header widths, so a row with more cells than the filtered
          // header would go past the end of the array.
          newCell = OfficeWordAPIUtil.CreateCell(paragraph, adjustedHeaderColumnWidths[colI]);
          if (!string.IsNullOrEmpty(cleanedString))
          {
            Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph(cleanedString, HorizontalAlignmentType.Center, true);
            Paragraph paragraph2 = OfficeWordAPIUtil.CreateParagraph(percString, HorizontalAlignmentType.Center, true);
            // The split cell replaces the plain one built above, so the alignment overrides have
            // no effect on percentage values.
            newCell = OfficeWordAPIUtil.CreateCell(paragraph1, adjustedHeaderColumnWidths[colI]);
            newCell.Add(paragraph2);
          }
          if (colI != 0)
          {
            newCell.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Center;
          }
          if (colI == 0)
          {
            if (firstCellRightBlackBorder)
            {
              RightBorder rightBorder = new RightBorder();
              rightBorder.Style = StandardBorderStyle.Double;
              rightBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
              newCell.RightBorder = rightBorder;
            }
            // First-column text is white.
            OfficeWordAPIUtil.ColorCellText(newCell, OfficeWordAPIUtil.WhiteTextColor);
          }
          if (colI == 1)
          {
            if (secondCellRightBlackBorder)
            {
              RightBorder rightBorder = new RightBorder();
              rightBorder.Style = StandardBorderStyle.Double;
              rightBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
              newCell.RightBorder = rightBorder;
            }
          }
          if (indexesAndRightBorderColorsDict != null)
          {
            if (indexesAndRightBorderColorsDict.ContainsKey(colI))
            {
              RightBorder rightBorder = new RightBorder();
              rightBorder.Style = StandardBorderStyle.Double;
              rightBorder.Color = indexesAndRightBorderColorsDict[colI];
              newCell.RightBorder = rightBorder;
            }
          }
          if (indexesAndAllBorderColorsDict != null)
          {
            if (indexesAndAllBorderColorsDict.ContainsKey(colI))
            {
              {
                TopBorder topBorder = new TopBorder();
                topBorder.Style = StandardBorderStyle.Double;
                topBorder.Color = indexesAndAllBorderColorsDict[colI];
                newCell.TopBorder = topBorder;
              }
              {
                RightBorder rightBorder = new RightBorder();
                rightBorder.Style = StandardBorderStyle.Double;
                rightBorder.Color = indexesAndAllBorderColorsDict[colI];
                newCell.RightBorder = rightBorder;
              }
              {
                BottomBorder bottomBorder = new BottomBorder();
                bottomBorder.Style = StandardBorderStyle.Double;
                bottomBorder.Color = indexesAndAllBorderColorsDict[colI];
                newCell.BottomBorder = bottomBorder;
              }
              {
                LeftBorder leftBorder = new LeftBorder();
                leftBorder.Style = StandardBorderStyle.Double;
                leftBorder.Color = indexesAndAllBorderColorsDict[colI];
                newCell.LeftBorder = leftBorder;
              }
            }
          }
          {
            RightBorder rightBorder = new RightBorder();
            rightBorder.Style = StandardBorderStyle.Double;
            rightBorder.Color = OfficeWordAPIUtil.WhiteTextColor;
            newCell.RightBorder = rightBorder;
          }
          {
            TopBorder topBorder = new TopBorder();
            topBorder.Style = StandardBorderStyle.Double;
            topBorder.Color = OfficeWordAPIUtil.WhiteTextColor;
            newCell.TopBorder = topBorder;
          }
          {
            LeftBorder leftBorder = new LeftBorder();
            leftBorder.Style = StandardBorderStyle.Double;
            leftBorder.Color = OfficeWordAPIUtil.WhiteTextColor;
            newCell.LeftBorder = leftBorder;
          }
          {
            BottomBorder bottomBorder = new BottomBorder();
            bottomBorder.Style = StandardBorderStyle.Double;
            bottomBorder.Color = OfficeWordAPIUtil.WhiteTextColor;
            newCell.BottomBorder = bottomBorder;
          }
          if (colorHyperlinkText)
          {
            // Compared in lower case, so "HTTP..." and "Http..." are coloured as well.
            if (dataString.ToLower().StartsWith("http"))
            {
              OfficeWordAPIUtil.ColorCellText(newCell, OfficeWordAPIUtil.HyperLinkColor);
            }
          }
          newRow.Add(newCell);
        }
        OfficeWordAPIUtil.AddRowToTable(result, newRow, BasicTableBackgroundColor, BasicTableBackgroundColorShade2, BasicTableBackgroundColorShade3);
      }
      // One text size is applied to the whole table once all rows are added.
      OfficeWordAPIUtil.TableTextSize(result, 28);
      return result;
    }
    /// <summary>
    /// In the control scores table, if a score is zero, make that red. In the case where a category title has no
    /// corresponding details, remove it. In the case where a score has been removed, make it a subheader, black box.
    /// </summary>
    /// <param name="table"></param>
    /// <returns></returns>
    public static Table ReprocessTableForControlScores(WordDocument doc, Table table, List<string> categories)
    {
      // An empty table has no header row to look for the score column in.
      if (table.Content.Count == 0) return table;
      // Finding the score column, just in case it's not where it always is. Let's default to 2 out of prudence.
      Row header = table.Content[0] as Row;
      int scoreCol = 2;
      // If several header cells read "Score", the last one wins. If none does, column 2 is used.
      for (int c = 0; c < header.Content.Count; c++) { if (OfficeWordAPIUtil.TextFromCell(header.Content[c] as Cell) == "Score") scoreCol = c; }
      foreach (Row r in table.Content)
      {
        bool foundSubheaderCategoryAndNothingElse = false;
        for (int c = 0; c < r.Content.Count; c++)
        {
          // A score of exactly "0" colours the whole row red, not only that cell.
          if (OfficeWordAPIUtil.TextFromCell(r.Content[c] as Cell) == "0" && c == scoreCol) OfficeWordAPIUtil.SetRowTextColor(r, "red");
          // The order matters. A category in column 0 sets the flag, and any later non-blank cell
          // clears it, so only rows holding nothing but the category title become subheaders.
          if (foundSubheaderCategoryAndNothingElse && !string.IsNullOrWhiteSpace(OfficeWordAPIUtil.TextFromCell(r.Content[c] as Cell))) foundSubheaderCategoryAndNothingElse = false;
          if (categories.Contains(OfficeWordAPIUtil.TextFromCell(r.Content[c] as Cell)) && c == 0) 
          { 
            foundSubheaderCategoryAndNothingElse = true;
          }
        }
        if(foundSubheaderCategoryAndNothingElse)
        {
          // The subheader row is recoloured, and the border on its first cell is removed so it
          // reads as one block.
          OfficeWordAPIUtil.SetRowColor(r, "ccw", "white");
          (r.Content[0] as Cell).RightBorder = null;
        }
      }
      return table;
    }
    /// <summary>
    /// The MC_ReportModel stores this information as 'true' or 'false'. We might as well return yes/no
    /// </summary>
    /// <param name="origString"></param>
    /// <returns></returns>
    public static string GetYesNoInsteadOfTrueFalse(string origString)
    {
      // The match ignores case. Any other text comes back unchanged. A null argument throws when
      // ToLower is called on it.
      if (origString.ToLower().Equals("true"))
      {
        return GetYesString();
      }
      else if (origString.ToLower().Equals("false"))
      {
        return GetNoString();
      }
      return origString;
    }
    /// <summary>
    /// For tables, we want them to be 100% of page width, so we need to find the remaining width
    /// </summary>
    /// <param name="headerTitlesAndWidthsKvpsFiltered"></param>
    /// <returns></returns>
    public static List<KeyValuePair<string, int>> GetAdjustedRemainingHeaderColumnWidths(List<KeyValuePair<string, int>> headerTitlesAndWidthsKvpsFiltered)
    {
      List<KeyValuePair<string, int>> result = new List<KeyValuePair<string, int>>();

      // Decimal is used so that the division below is not integer division.
      decimal totalWidth = 0;
      foreach (KeyValuePair<string, int> kph in headerTitlesAndWidthsKvpsFiltered)
      {
        totalWidth += kph.Value;
      }
      //Table widths are treated as percentages of the total,
      //not as the net page width.
      //So each of the percentages of the total page width need to add up to 100.

      foreach (KeyValuePair<string, int> kph in headerTitlesAndWidthsKvpsFiltered)
      {
        // The value is truncated, not rounded. Widths 1,1,1 give 33,33,33, and the leftover 1 goes
        // to the first column, which gives 34,33,33.
        decimal actualWidthOnPage = ((decimal)kph.Value / (decimal)totalWidth) * 100;
        int int32_ActualWidthOnPage = (int)(actualWidthOnPage);
        result.Add(new KeyValuePair<string, int>(kph.Key, int32_ActualWidthOnPage));
      }
      // Now check the total: it needs to be 100, to account for all page width.
      int pointsNotCalculated = 0;
      foreach (KeyValuePair<string, int> kph in result) { pointsNotCalculated += kph.Value; }
      // Because each share is truncated, the sum is never above 100, so leftover is zero or more.
      int leftOverPoints = 100 - pointsNotCalculated;
      if(leftOverPoints>0)
      {
        // An empty header list gives an empty result, with nothing to add the leftover to.
        if (result.Count > 0)
        {
          result[0] = new KeyValuePair<string, int>(result[0].Key, result[0].Value + leftOverPoints);
        }
      }
      return result;
    }
    //finds the empty columns, regardless of header text;
    public static List<int> GetTableColumnIndexesMissingData<T>(List<List<T>> dataRowsListOfListStrings)
    {
      List<int> result = new List<int>();
      //key = column index, value= number of failed matches
      Dictionary<int, int> colIndexToMismatchNumber = new Dictionary<int, int>();
      // Counters are created only for the first row's columns. A longer later row would index a
      // key that does not exist.
      if (dataRowsListOfListStrings.Count > 0)
      {
        int numColumns = dataRowsListOfListStrings[0].Count;
        for (int i = 0; i < numColumns; i++)
        {
          colIndexToMismatchNumber.Add(i, 0);
        }
      }
      foreach (List<T> aList in dataRowsListOfListStrings)
      {
        for (int i = 0; i < aList.Count; i++)
        {
          // Null, or a value whose ToString is empty, counts as missing. Whitespace counts as
          // data.
          if (aList[i] == null || aList[i].ToString().Length == 0)//mark data as missing.
          {
            ++(colIndexToMismatchNumber[i]);
          }
        }
      }
      //check to see if data is missing in all rows
      foreach (KeyValuePair<int, int> kph in colIndexToMismatchNumber)
      {
        // A column is reported only when it is missing in every row. An empty list gives no
        // columns.
        if (kph.Value == dataRowsListOfListStrings.Count)
        {
          result.Add(kph.Key);//contains data exclusively missing
        }
      }
      return result;
    }
    //uses the value from GetTableColumnIndexesMissingData
    //This function finds the columns to keep, specifically as the inverse set of the GetTableColumnIndexesMissingData
    public static List<int> GetTableColumnIndexesToKeep<T>(List<List<T>> dataRowsListOfListStrings)
    {
      // The kept columns are the complement of the fully empty ones, in ascending index order.
      List<int> indexesToDrop = GetTableColumnIndexesMissingData(dataRowsListOfListStrings);
      List<int> result = new List<int>();
      if (dataRowsListOfListStrings.Count > 0)
      {
        int numColumns = dataRowsListOfListStrings[0].Count;
        for (int i = 0; i < numColumns; i++)
        {
          if (!indexesToDrop.Contains(i))
          {
            result.Add(i);
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Retrieves a sufffix for the current value - e.g. MB is Megabytes, KB is Kilobytes etc.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="maxValue"></param>
    /// <param name="decimalPlaces"></param>
    /// <returns></returns>
    public static string SizeSuffix(Int64 value, int maxValue = 1000, int decimalPlaces = 1)
    {
      // Example: 1536 gives mag 1 and 1.5, shown as "1.5" with the suffix at index 1.
      if (decimalPlaces < 0) { throw new ArgumentOutOfRangeException("decimalPlaces"); }
      // A negative value is formatted from its magnitude with the default maxValue and decimal
      // places.
      if (value < 0) { return "-" + SizeSuffix(-value, 1000, 1); }
      if (value == 0) { return string.Format("{0:n" + decimalPlaces + "} bytes", 0); }
      // mag is 0 for bytes, 1 for KB, 2, for MB, etc.
      int mag = (int)Math.Log(value, 1024);
      decimal adjustedSize = (decimal)value / (1L << (mag * 10));
      // make adjustment when the value is large enough that
      // it would round up to 1000 or more
      if (Math.Round(adjustedSize, decimalPlaces) >= maxValue)
      {
        mag += 1;
        adjustedSize /= 1024;
      }
      return String.Format("{0:n" + decimalPlaces + "} {1}", adjustedSize, SizeSuffixes[mag]);

    }
    /// <summary>
    /// Same magnitude logic as SizeSuffix, but only the suffix text is returned.
    /// </summary>
    public static string GetSizeSuffixString(long value, int maxValue = 1000, int decimalPlaces = 1)
    {
      if (decimalPlaces < 0) { throw new ArgumentOutOfRangeException("decimalPlaces"); }
      if (value < 0) { return "-" + SizeSuffix(-value, 1000, 1); }
      if (value == 0) { return string.Format("{0:n" + decimalPlaces + "} bytes", 0); }
      // mag is 0 for bytes, 1 for KB, 2, for MB, etc.
      int mag = (int)Math.Log(value, 1024);
      decimal adjustedSize = (decimal)value / (1L << (mag * 10));
      // make adjustment when the value is large enough that
      // it would round up to 1000 or more
      if (Math.Round(adjustedSize, decimalPlaces) >= maxValue)
      {
        mag += 1;
        adjustedSize /= 1024;
      }
      return SizeSuffixes[mag].ToString();
    }
    public static decimal GetDivideByToConvertToSuffixValue(string suffix)
    {

      // This is the inverse of the suffix lookup: the suffix at index i maps to 1024^i. An unknown
      // suffix gives 1, which leaves a value unchanged when it is divided by it.
      for (int i = 0; i < SizeSuffixes.Length; i++)
      {
        string suff = SizeSuffixes[i];
        if (suffix.Equals(suff))
        {
          if (i == 0)
          {
            return decimal.One;
          }
          else
          {
            decimal dem = decimal.One;
            dem = (decimal)Math.Pow(1024, i);
            return dem;
          }
        }
      }
      return decimal.One;
    }
    public static MicrosoftCloudControlScoreDetail GetControlScoreDetail(CloudData data, string controlName)
    {
      MicrosoftCloudControlScoreDetail result = new MicrosoftCloudControlScoreDetail();
      System.Data.DataTable countWifiPassed = new System.Data.DataTable();
      // Only scores from the highest parentid, the latest set, are read. Single quotes in
      // controlName are doubled so they stay inside the SQL literal.
      var sql = @"select spct.value as scoreinpercent, ad.value as countval,adt.value as total, c.description as description, c.score as score, sscp.title as title,sscp.remediation as remediation from controlscores c 
 left join (select * from additionaldata where label='SecureScores' and name='count') ad on ad.parentid=c.id 
 left join (select * from additionaldata where label='SecureScores' and name='total') adt on adt.parentid=c.id 
 left join (select * from additionaldata where label='SecureScores' and name='scoreInPercentage') spct on spct.parentid=c.id 
 left join SecureScoreControlProfile sscp on sscp.id=c.ControlName 
 where c.parentid=" +
 "(select distinct parentid from controlscores order by parentid desc limit 1) and " +
 " c.ControlName = '" + (controlName ?? "").Replace("'", "''") + "'";
      // Only the first matching row is used.
      var resultQuery = data.db.GetDataTable(sql, ref countWifiPassed);
      if (countWifiPassed.Rows.Count > 0)
      {
        DataRow dr = countWifiPassed.Rows[0];
        try
        {
          int parseResult;
          int? currentCount = null;
          // A count or total that is missing or not numeric stays null, and then the percentage
          // check below is skipped.
          string countValString = global::NetworkAssessment.SQLite.Data.SQLiteDatabase.GetStringFromDataRow(dr, "countval");
          if (!string.IsNullOrEmpty(countValString))
          {
            if (int.TryParse(countValString, out parseResult))
            {
              currentCount = parseResult;//[XC-1616]
            }
          }
          string totalValString = global::NetworkAssessment.SQLite.Data.SQLiteDatabase.GetStringFromDataRow(dr, "total");
          if (!string.IsNullOrEmpty(totalValString))
          {
            if (int.TryParse(totalValString, out parseResult))
            {
              result.Total = parseResult;//[XC-1616]
            }
          }
          result.Affected = currentCount;
          //This code section attempts to re-perform the percentages applying to a certain control
          //example: 34/60 = 56.(666...)
          // Finally, the result (56.6667) is checked against the recorded precentages, which should be 56.67%.  
          //  Because they match to 2 decimal places, this code can establish that 34 is the count of rows possessing the failure.
          //  If even one of the percentage calculations don't precisely add up, the code can't ascertain the count of failing rows.  
          if (currentCount != null && result.Total != null)
          {
            // -1 is how this value is returned when it is absent, so it is tested before the
            // percentage comparison.
            double secureScorePercentageInThisCategory = global::NetworkAssessment.SQLite.Data.SQLiteDatabase.GetDoubleFromDataRow(dr, "scoreinpercent");//e.g 56.67
            if (!secureScorePercentageInThisCategory.Equals(-1))
            {
              double calcPerc = ((double)currentCount.Value / (double)result.Total.Value) * 100;//e.g 56.(666...)
              // The tolerance is plus or minus 1 percentage point. With 34 of 60 against a
              // recorded 56.67, the check passes and Affected becomes 60 - 34 = 26. Otherwise
              // Affected stays as the raw count.
              if (calcPerc < secureScorePercentageInThisCategory + 1 && calcPerc > secureScorePercentageInThisCategory - 1)
              {
                result.Affected = result.Total - currentCount;
              }
            }
            else
            {
              //BEGIN: Super Hack - issue with the device disk encryption secure score: when the value is -1/-1 the affected and
              //total values have been flipped. The value in AdditionalData Total is -1, and the value in Additional Count is infact
              //Total. This seems to result in the Software Updates score seemingly being wrong
              result.Affected = result.Total - currentCount;
              //END: Super Hack
            }
          }
          // The score is rounded to the nearest int. -1 means no score and becomes null.
          result.Score = (int)Math.Round(SQLiteDatabase.GetDoubleFromDataRow(dr, "score"));
          if (result.Score == -1)
          {
            result.Score = null;
          }
          result.Title = SQLiteDatabase.GetStringFromDataRow(dr, "title");
          string desc = SQLiteDatabase.GetStringFromDataRow(dr, "description");
          //Remove HTML Elements and Microsoft Typos
          desc = StripHtmlFromControlScoresDescriptions(desc);
          result.Description = desc;
          string rem = SQLiteDatabase.GetStringFromDataRow(dr, "remediation");
          rem = StripHtmlFromControlScoresDescriptions(rem);
          result.Remediation = rem;

        }
        catch (Exception e)
        {

        }
      }
      return result;
    }
    /// <summary>
    /// This function solely converts html lists to text lists
    /// </summary>
    /// <param name="html"></param>
    /// <returns></returns>
    private static string ConvertHtmlListToText(string html)
    {
      // .* is greedy and Singleline lets it span lines, so one match runs from the first <ul> to
      // the last </ul>, including anything between separate lists.
      html = Regex.Replace(html, @"<ul>(.*)<\/ul>", match =>
      {
        string list = match.Groups[1].Value;
        return " " + ConvertHtmlListItemsToText(list);
      }, RegexOptions.Singleline);

      html = Regex.Replace(html, @"<ol>(.*)<\/ol>", match =>
      {
        string olList = match.Groups[1].Value;
        return " " + ConvertHtmlListItemsToText(olList);
      }, RegexOptions.Singleline);
      return html;
    }
    /// <summary>
    /// This function solely removes html elements
    /// </summary>
    /// <param name="html"></param>
    /// <returns></returns>
    private static string ConvertHtmlListItemsToText(string html)
    {
      // Items are joined with ", ". Empty pieces between </li> tags are dropped, so no doubled
      // commas come from them.
      html = Regex.Replace(html, @"<li>", "");
      html = String.Join(", ", html.Split(new string[] { "</li>" }, StringSplitOptions.RemoveEmptyEntries));
      html = Regex.Replace(html, @"<br\s*\/>o", ", ");
      return html;
    }
        /// <summary>
        /// This function removes html elements and tidies the resulting text
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string StripHtmlFromControlScoresDescriptions(string text)
        {
            // This loop looks for <a href=""></a>, which is how hyperlinks are denoted in the description.
            // It converts them to either "matchtext (href)" if the match doesn't equal the url, or just the url if the match is the url.
            text = System.Text.RegularExpressions.Regex.Replace(text, @"<a\s*href=""([^""]*?)""[^>]*>(.*?)<\/a>", (System.Text.RegularExpressions.Match m) =>
            {
                // Example: <a href="x">Docs</a> becomes "Docs (x)". A link whose text equals its
                // href becomes just the url.
                return (m.Groups[1].Value != m.Groups[2].Value) ? (m.Groups[2].Value + " (" + m.Groups[1].Value + ")") : m.Groups[1].Value;
            }, System.Text.RegularExpressions.RegexOptions.Singleline);
            // Lists are converted before the general tag strip, which would otherwise remove <li>
            // without adding separators.
            text = ConvertHtmlListToText(text);
            // Line and paragraph tags become spaces before tags are removed, so words on each side
            // do not run together.
            text = System.Text.RegularExpressions.Regex.Replace(text, @"<br[^>]*>|<p[^>]*>", " ");
            text = System.Text.RegularExpressions.Regex.Replace(text, @"<[^>]+>", "");
            text = text.Replace("&bull;", "");
            // Entities are decoded only after tags are stripped, so a decoded "<" is not taken for
            // the start of a tag.
            text = System.Web.HttpUtility.HtmlDecode(text);
            foreach (KeyValuePair<string, string> typo in typoCorrections)
            {
                text = text.Replace(typo.Key, typo.Value);
            }
            text = Issue.ReplaceIllegalChars(text.Trim());
            // A punctuation mark followed by stray commas, such as ". ," produced by the list
            // joins, is reduced to the mark and a space.
            text = System.Text.RegularExpressions.Regex.Replace(text, @"([.,;:])(\s*,)+", "$1 ");
            text = System.Text.RegularExpressions.Regex.Replace(text, @"\s+", " ");
            // Space before punctuation is removed after whitespace has been collapsed, which gives
            // "word." rather than "word .".
            text = System.Text.RegularExpressions.Regex.Replace(text, @"\s+([.,;:])", "$1");
            text = text.Trim();
            // In most of the secure score remediations and explanations, web links reference "we", "our", and "us" - referring to Microsoft.
            // The generated document should avoid first-person perspective, so in these cases 
            // we replace them with "Microsoft" and related terms falling in line with the document flow.
            text = System.Text.RegularExpressions.Regex.Replace(text, @"\bwe\b", "Microsoft services", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            text = System.Text.RegularExpressions.Regex.Replace(text, @"\bour\b", "Microsoft's", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // The captured character keeps whatever came before "us". A hyphen before it blocks
            // the match. The ^us branch handles "us" at the start of the text.
            text = System.Text.RegularExpressions.Regex.Replace(text, @"([^-])\bus\b|^us", "$1Microsoft", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return text;
        }
    /// <summary>
    /// Takes the day count, and retrieves data from the CloudData cache based on it.  In the report, we now use 1 day and 7 day variations for this data.  For 7+ day searches, we show 7 rows of data.  1 day searches show 1 hour of data, so
    /// 24 rows of data.  This function retrieves all the data, specific to the requested dayCount and shoves it into a List of OneDriveUsageDetailValueSets.  These values come from the reports table,
    /// and the JSON is converted into POCOs in the List of DataRow returned from data.db.GetDataTable()
    /// </summary>
    /// <param name="data"></param>
    /// <param name="dayCount"></param>
    /// <returns></returns>
    public static List<OneDriveUsageDetailValueSet> GetOneDriveDaysListData(CloudData data, DayCount dayCount)
    {
      List<OneDriveUsageDetailValueSet> result = new List<OneDriveUsageDetailValueSet>();
      // data.culture must be a name that CreateSpecificCulture accepts, or it throws here, outside
      // the try.
      CultureInfo culture = CultureInfo.CreateSpecificCulture(data.culture);

      try
      {
        DataTable apLocationCounts = new DataTable();
        // The report name carries the enum's numeric value, for example OneDriveUsageDetailD7.
        var apLocationCountsResult = data.db.GetDataTable($"select data from reports where name = 'OneDriveUsageDetailD{(int)dayCount}'", ref apLocationCounts);
        foreach (DataRow dr in apLocationCounts.Rows)
        {
          // Each stored row is parsed on its own. A row that fails adds nothing from the item
          // where it failed onward, and later rows still load.
          try
          {
            string valString = global::NetworkAssessment.SQLite.Data.SQLiteDatabase.GetStringFromDataRow(dr, "data");
            JArray o = JArray.Parse(valString);
            foreach (JToken root in o)
            {
              OneDriveUsageDetailValueSet nut = new OneDriveUsageDetailValueSet();
              nut.reportRefreshDate = (string)root["reportRefreshDate"];
              nut.siteUrl = (string)root["siteUrl"];
              nut.ownerDisplayName = (string)root["ownerDisplayName"];
              nut.ownerPrincipalName = (string)root["ownerPrincipalName"];
              nut.isDeleted = (bool)root["isDeleted"];
              nut.lastActivityDate = (string)root["lastActivityDate"];
              nut.fileCount = (long)root["fileCount"];
              nut.activeFileCount = (long)root["activeFileCount"];
              // Two spellings of the byte keys are accepted. The "(byte)" form is tried first, and
              // the other is used only when it is absent.
              nut.storageUsedInBytes = root["storageUsed(byte)"] != null ? (long)root["storageUsed(byte)"] : (long)root["storageUsedInBytes"];
              nut.storageAllocatedInBytes = root["storageAllocated(byte)"] != null ? (long)root["storageAllocated(byte)"] : (long)root["storageAllocatedInBytes"]; 
              nut.reportPeriod = (string)root["reportPeriod"];
              result.Add(nut);
            }
          }
          catch (Exception e)
          {

          }
          
        }
      }
      catch (Exception e)
      {

      }
      return result;
    }
  }
}
