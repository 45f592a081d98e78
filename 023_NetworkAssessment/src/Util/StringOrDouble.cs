/*
 * Writes a row of mixed text and number cells into a worksheet. Each StringOrDouble marks through
 * IsString which of its two values counts. AddToSheet places one cell per element from left to
 * right starting at startColumn, so three items from column 2 fill columns 2, 3 and 4. Text is
 * trimmed, null becomes empty, and two marker strings become either an empty cell or a check-mark
 * cell.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using System;

namespace NetworkAssessment.Util
{
  //Sigh....We're using a class because we want to add either a string or double without having an object, thats the point of this
  public class StringOrDouble
  {
    public string StringValue = null;
    public double DoubleValue = 0;
    public bool IsString = false;

    public StringOrDouble(string stringValue, double doubleValue, bool isString)
    {
      this.StringValue = stringValue;
      this.DoubleValue = doubleValue;
      this.IsString = isString;
    }
    /// <summary>
    /// Uses one format for all text cells and one for all number cells; startColumn has no default
    /// in this overload.
    /// </summary>
    public static void AddToSheet(ref Worksheet sheet, int row, StringOrDouble[] contents, CellFormat stringFormat, CellFormat doubleFormat, CellFormat wingDingsFormat, int startColumn)
    {
      int col = startColumn;
      for (int i = 0; i < contents.Length; i++)
      {
        if (contents[i].IsString)
        {
          var val = contents[i].StringValue;
          if (val == null)
            val = "";
          // Trimming happens before the newline test, so a trailing newline on its own does not
          // produce a rich-text cell.
          val = val.Trim();
          // Text that still contains Environment.NewLine is stored as inline rich text instead of
          // a plain value.
          if (val.Contains(Environment.NewLine))
          {
            Cell cell = new Cell();
            cell.RichTextInline = new RichTextInline()
            {
              Text = new Text(val, true)
            };
            cell.Format = stringFormat;
            sheet[col++, row] = cell;
          }
          else
          {
            Cell cell = new Cell(val);
            cell.Format = stringFormat;
            // The markers are checked after the text format has been set. The false marker leaves
            // an empty cell in the text format, while the true marker switches to wingDingsFormat
            // and a single fixed character.
            if (val == "!!checkmark-False!!")
              cell.Value = "";
            else if (val == "!!checkmark-True!!")
            {
              cell.Format = wingDingsFormat;
              cell.Value = "\uF0FC";
            }
            sheet[col++, row] = cell;
          }
        }
        else
        {
          Cell cell = new Cell(contents[i].DoubleValue);
          cell.Format = doubleFormat;
          sheet[col++, row] = cell;
        }
      }
    }
    /// <summary>
    /// Takes one format per element, so formats needs at least contents.Length entries or the
    /// indexing throws; formats[i] follows the element index, not the column. The true marker still
    /// replaces the element's format. startColumn defaults to 1 here.
    /// </summary>
    public static void AddToSheet(ref Worksheet sheet, int row, StringOrDouble[] contents, CellFormat[] formats, CellFormat wingDingsFormat, int startColumn = 1)
    {
      int col = startColumn;
      for (int i = 0; i < contents.Length; i++)
      {
        if (contents[i].IsString)
        {
          var val = contents[i].StringValue;
          if (val == null)
            val = "";
          val = val.Trim();
          if (val.Contains(Environment.NewLine))
          {
            Cell cell = new Cell();
            cell.RichTextInline = new RichTextInline()
            {
              Text = new Text(val, true)
            };
            cell.Format = formats[i];
            sheet[col++, row] = cell;
          }
          else
          {
            Cell cell = new Cell(val);
            cell.Format = formats[i];
            if (val == "!!checkmark-False!!")
              cell.Value = "";
            else if (val == "!!checkmark-True!!")
            {
              cell.Format = wingDingsFormat;
              cell.Value = "\uF0FC";
            }
            sheet[col++, row] = cell;
          }
        }
        else
        {
          Cell cell = new Cell(contents[i].DoubleValue);
          cell.Format = formats[i];
          sheet[col++, row] = cell;
        }
      }
    }
  }

}
