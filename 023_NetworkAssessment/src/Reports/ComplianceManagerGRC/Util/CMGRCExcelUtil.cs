using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Reports.ComplianceManagerGRC.Models;
using System.Drawing;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class CMGRCExcelUtil
    {
        #region Section Headings and Content Styles

        /// <summary>
        /// Returns a light blue New CM/GRC product border style, which is light blue in color and thin.
        /// </summary>
        public Independentsoft.Office.Spreadsheet.Styles.Border GetCmGrcBorder()
        {
            Independentsoft.Office.Spreadsheet.Styles.Border border = new Independentsoft.Office.Spreadsheet.Styles.Border(new BorderColor(ColorTranslator.FromHtml("#8EA9DB")), BorderStyle.Thin);
            return border;
        }
        /// <summary>
        /// Returns a TableHeadingBlueCmGrcBorder for CM/GRC style table headings.
        /// </summary>
        public Independentsoft.Office.Spreadsheet.Styles.CellFormat GetCmGrcBlueHeaderCellFormat()
        {
            Independentsoft.Office.Spreadsheet.Styles.Border border = GetCmGrcBorder();
            Independentsoft.Office.Spreadsheet.Styles.CellFormat cellFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat()
            {
                Font = new Independentsoft.Office.Spreadsheet.Font() 
                {
                    Color = new DataBarColor(Color.White),
                    Bold = true
                },
                Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder() 
                {
                    Top = border,
                    Bottom = border
                },
                Fill = new Fill() 
                {
                    Pattern = new PatternFill() 
                    {
                        Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                        ForegroundColor = new ForegroundColor(ColorTranslator.FromHtml("#4472C4"))
                    }
                }
            };
            return cellFormat;
        }

        /// <summary>
        /// Returns a Row Style with a Top and Bottom border, using New CM/GRC product style.
        /// </summary>
        public Independentsoft.Office.Spreadsheet.Styles.CellFormat GetCmGrcRowFormatNoForegroundColor()
        {
            Independentsoft.Office.Spreadsheet.Styles.Border border = GetCmGrcBorder();
            Independentsoft.Office.Spreadsheet.Styles.CellFormat cellFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat()
            {
                Alignment = new CellAlignment() 
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                },
                Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder() 
                {
                    Top = border,
                    Bottom = border
                }
            };
            return cellFormat;
        }

        /// <summary>
        /// Returns a Row Style with a Top and Bottom border, using New CM/GRC product style.
        /// Will wrap the text, be top aligned and left aligned horizontal.
        /// </summary>
        public Independentsoft.Office.Spreadsheet.Styles.CellFormat GetCmGrcRowNumberFormatNoForegroundColor()
        {
            Independentsoft.Office.Spreadsheet.Styles.Border border = GetCmGrcBorder();
            Independentsoft.Office.Spreadsheet.Styles.CellFormat cellFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat()
            {
                Alignment = new CellAlignment()
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                },
                Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder()
                {
                    Top = border,
                    Bottom = border
                }
            };
            cellFormat.NumberFormatID = 1;
            return cellFormat;
        }

        /// <summary>
        /// Returns a Row Style with a Top and Bottom border, using New CM/GRC product style.
        /// Sets the text to red and bold.  Top aligned, left horizontal aligned.
        /// Sets the Number Format to be an Integer NumberFormat, so that values are clean.
        /// </summary>
        public Independentsoft.Office.Spreadsheet.Styles.CellFormat GetCmGrcRowNumberFormatRedBoldCmGrcBorder()
        {
            Independentsoft.Office.Spreadsheet.Styles.Border border = GetCmGrcBorder();
            Independentsoft.Office.Spreadsheet.Styles.CellFormat cellFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat()
            {
                Alignment = new CellAlignment()
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                },
                Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder()
                {
                    Top = border,
                    Bottom = border
                }
            };
            cellFormat.Font = new Independentsoft.Office.Spreadsheet.Font();
            cellFormat.Font.Bold = true;
            cellFormat.Font.Color = new DataBarColor(System.Drawing.Color.Red);
            cellFormat.ApplyFont = true;
            cellFormat.NumberFormatID = 1;
            return cellFormat;
        }

        /// <summary>
        /// Returns a Row Style with a Top and Bottom border, using New CM/GRC product style.
        /// Sets the text to red.  Top aligned, left horizontal aligned.
        /// Sets the Number Format to be an Integer NumberFormat, so that values are clean.
        /// </summary>
        public Independentsoft.Office.Spreadsheet.Styles.CellFormat GetCmGrcRowNumberFormatRedCmGrcBorder()
        {
            Independentsoft.Office.Spreadsheet.Styles.Border border = GetCmGrcBorder();
            Independentsoft.Office.Spreadsheet.Styles.CellFormat cellFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat()
            {
                Alignment = new CellAlignment()
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                },
                Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder()
                {
                    Top = border,
                    Bottom = border
                }
            };
            cellFormat.Font = new Independentsoft.Office.Spreadsheet.Font();
            cellFormat.Font.Color = new DataBarColor(System.Drawing.Color.Red);
            cellFormat.ApplyFont = true;
            cellFormat.NumberFormatID = 1;
            return cellFormat;
        }

        /// <summary>
        /// Returns a Section heading Cell format for CM/GRC product sty.
        /// </summary>
        public Independentsoft.Office.Spreadsheet.Styles.CellFormat GetSectionHeadingFormat()
        {
            Independentsoft.Office.Spreadsheet.Font font = new Independentsoft.Office.Spreadsheet.Font();
            font.Size = 14;
            font.Bold = true;

            Independentsoft.Office.Spreadsheet.Styles.CellFormat cellFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            cellFormat.Font = font;
            cellFormat.ApplyFont = true;
            return cellFormat;
        }

        /// <summary>
        /// Adds a Cell with text and Cell style to the sheet at the next col number and the row number given.
        /// Increments col before placing the cell.
        /// </summary>
        public void AddFormattedStringCellToCurrentRow(string text, Independentsoft.Office.Spreadsheet.Styles.CellFormat cellformat, ref Independentsoft.Office.Spreadsheet.Worksheet sheet, ref int col, int row)
        {
            Independentsoft.Office.Spreadsheet.Cell cell = new Independentsoft.Office.Spreadsheet.Cell(text);
            cell.Format = cellformat;
            sheet[++col, row] = cell;
        }

        /// <summary>
        /// Adds a Cell with integer number and Cell style to the sheet at the next col number and the row number given.
        /// Increments col before placing the cell.
        /// </summary>
        public void AddFormattedIntCellToCurrentRow(int number, Independentsoft.Office.Spreadsheet.Styles.CellFormat cellformat, ref Independentsoft.Office.Spreadsheet.Worksheet sheet, ref int col, int row)
        {
            Independentsoft.Office.Spreadsheet.Cell cell = new Independentsoft.Office.Spreadsheet.Cell(number);
            cell.Format = cellformat;
            sheet[++col, row] = cell;
        }

        /// <summary>
        /// If the Book does not already contain a MasterCellFormat with a NumberFormat ID of 1, as well as a Code/Format of "0", the method will add this
        /// format to the book.  Then users can use this Number Format for applying Number Formatting to cells/cellformats which will
        /// make the numbers appear clean, as opposed to embedding units within the pure numbers i.e. "3 value" and "7 value" will appear
        /// as "3" and "7" when formatted.
        /// </summary>
        public void BookStylesMasterCellFormatsAddIntegerNumberFormatId1(ref Independentsoft.Office.Spreadsheet.Workbook book)
        {
            Independentsoft.Office.Spreadsheet.Styles.MasterCellFormat integerCellFormat = new Independentsoft.Office.Spreadsheet.Styles.MasterCellFormat();
            integerCellFormat.NumberFormat = new Independentsoft.Office.Spreadsheet.Styles.NumberFormat(1, "0");

            bool containsIntegerNumberFormatCellFormat = false;
            foreach (var format in book.Styles.MasterCellFormats)
            {
                if (format != null && format.NumberFormat != null && format.NumberFormat.Code != null)
                {
                    if (format.NumberFormat.Code == integerCellFormat.NumberFormat.Code)
                    {
                        containsIntegerNumberFormatCellFormat = true;
                        break;
                    }
                }
            }
            if (!containsIntegerNumberFormatCellFormat)
            {
                book.Styles.MasterCellFormats.Add(integerCellFormat);
            }
        }

        /// <summary>
        /// Returns a Row Style with a Top and Bottom border, using New CM/GRC product style.
        /// Sets the text to red and bold.  Top aligned, left horizontal aligned.
        /// </summary>
        public Independentsoft.Office.Spreadsheet.Styles.CellFormat GetCmGrcRowFormatRedBoldCmGrcBorder()
        {
            Independentsoft.Office.Spreadsheet.Styles.Border border = GetCmGrcBorder();
            Independentsoft.Office.Spreadsheet.Styles.CellFormat cellFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat()
            {
                Alignment = new CellAlignment()
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                },
                Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder()
                {
                    Top = border,
                    Bottom = border
                }
            };
            cellFormat.Font = new Independentsoft.Office.Spreadsheet.Font();
            cellFormat.Font.Bold = true;
            cellFormat.Font.Color = new DataBarColor(System.Drawing.Color.Red);
            cellFormat.ApplyFont = true;
            return cellFormat;
        }

        /// <summary>
        /// Returns a Row Style with a Top and Bottom border, using New CM/GRC product style.
        /// Sets the text to red.  Top aligned, left horizontal aligned.
        /// </summary>
        public Independentsoft.Office.Spreadsheet.Styles.CellFormat GetCmGrcRowFormatRedCmGrcBorder()
        {
            Independentsoft.Office.Spreadsheet.Styles.Border border = GetCmGrcBorder();
            Independentsoft.Office.Spreadsheet.Styles.CellFormat cellFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat()
            {
                Alignment = new CellAlignment()
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                },
                Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder()
                {
                    Top = border,
                    Bottom = border
                }
            };
            cellFormat.Font = new Independentsoft.Office.Spreadsheet.Font();
            cellFormat.Font.Color = new DataBarColor(System.Drawing.Color.Red);
            cellFormat.ApplyFont = true;
            return cellFormat;
        }

        /// <summary>
        /// Returns a Row Style with a Top and Bottom border, using New CM/GRC product style.
        /// Sets the text to bold.  Top aligned, left horizontal aligned.
        /// </summary>
        public Independentsoft.Office.Spreadsheet.Styles.CellFormat GetCmGrcRowFormatBoldCmGrcBorder()
        {
            Independentsoft.Office.Spreadsheet.Styles.Border border = GetCmGrcBorder();
            Independentsoft.Office.Spreadsheet.Styles.CellFormat cellFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat()
            {
                Alignment = new CellAlignment()
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                },
                Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder()
                {
                    Top = border,
                    Bottom = border
                }
            };
            cellFormat.Font = new Independentsoft.Office.Spreadsheet.Font();
            cellFormat.Font.Bold = true;
            cellFormat.ApplyFont = true;
            return cellFormat;
        }
        #endregion Section Headings and Content Styles
    }
}
