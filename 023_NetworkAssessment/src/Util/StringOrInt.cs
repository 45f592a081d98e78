/*
 * Writes a row of mixed text and integer cells into a worksheet. Each StringOrInt marks through
 * IsString which of its two values counts. AddToSheet places one cell per element from left to
 * right starting at startColumn, so four items from column 1 fill columns 1 to 4. Text is trimmed,
 * null becomes empty, multi-line text becomes inline rich text, and two marker strings become
 * either an empty cell or a check-mark cell.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using System;

namespace NetworkAssessment.Util
{
    //Sigh....We're using a class because we want to add either a string or int without having an object, thats the point of this
    public class StringOrInt
    {
        public string StringValue = null;
        public int IntValue = 0;
        public bool IsString = false;

        /// <summary>
        /// The defaults make a text value: new StringOrInt("abc") counts as text, while a number
        /// needs isString set to false, e.g. new StringOrInt(null, 5, false).
        /// </summary>
        public StringOrInt(string stringValue, int intValue = 0, bool isString = true)
        {
            this.StringValue = stringValue;
            this.IntValue = intValue;
            this.IsString = isString;
        }
        /// <summary>
        /// Uses one format for every text cell and one for every integer cell. Here startColumn
        /// defaults to 1, whereas the per-element overload below requires it.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, StringOrInt[] contents, CellFormat stringFormat, CellFormat intFormat, CellFormat wingDingsFormat, int startColumn = 1)
        {
            int col = startColumn;
            for (int i = 0; i < contents.Length; i++)
            {
                if (contents[i].IsString)
                {
                    var val = contents[i].StringValue;
                    if (val == null)
                        val = "";
                    // The trim runs before the newline test, so a trailing line break alone does
                    // not trigger rich text.
                    val = val.Trim();
                    // Only text that still contains Environment.NewLine after trimming is written
                    // as inline rich text.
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
                        // The false marker becomes an empty cell in the text format; the true
                        // marker switches to wingDingsFormat and a fixed character.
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
                    Cell cell = new Cell(contents[i].IntValue);
                    cell.Format = intFormat;
                    sheet[col++, row] = cell;
                }
            }
        }
        /// <summary>
        /// formats is indexed by element position, not by column, and must hold at least
        /// contents.Length entries. A true marker replaces formats[i] with wingDingsFormat.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, StringOrInt[] contents, CellFormat[] formats, CellFormat wingDingsFormat, int startColumn)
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
                    // Integer elements take their element's format; IntValue is written even when
                    // it is the default 0.
                    Cell cell = new Cell(contents[i].IntValue);
                    cell.Format = formats[i];
                    sheet[col++, row] = cell;
                }
            }
        }
    }
}
