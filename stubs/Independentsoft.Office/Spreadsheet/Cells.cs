// Stand-in for Independentsoft.Office.Spreadsheet (not served): cells, rows, columns, fonts, rich text,
// hyperlinks and the small settings of a worksheet.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Independentsoft.Office.Spreadsheet.Styles;

namespace Independentsoft.Office.Spreadsheet
{
    /// <summary>How a cell's value is stored: General and Number/Numeric write text that parses as a number as a
    /// number; the text types write a string.</summary>
    public enum CellType
    {
        General,
        Number,
        Numeric = Number,
        Text,
        SharedString,
        FormulaString
    }

    public class Cell
    {
        public Cell()
        {
            Type = CellType.SharedString;
        }

        public Cell(string value)
        {
            Value = value;
            Type = CellType.SharedString;
        }

        public Cell(int value) : this((double)value)
        {
        }

        public Cell(long value) : this((double)value)
        {
        }

        public Cell(float value) : this((double)value)
        {
        }

        public Cell(double value)
        {
            Value = value.ToString("R", CultureInfo.InvariantCulture);
            Type = CellType.Number;
        }

        /// <summary>A date, stored as its serial number and shown with the date-time format.</summary>
        public Cell(DateTime value) : this(value.ToOADate())
        {
            IsDate = true;
        }

        public string Value { get; set; }

        public CellType Type { get; set; }

        /// <summary>The cell's format; the cell keeps this object, so later changes to it show in the cell.</summary>
        public CellFormat Format { get; set; }

        public Formula Formula { get; set; }

        public RichTextInline RichTextInline { get; set; }

        public Hyperlink Hyperlink { get; set; }

        internal bool IsDate { get; private set; }

        /// <summary>A copy of the cell with a copy of its format.</summary>
        public Cell Clone()
        {
            var copy = (Cell)MemberwiseClone();
            copy.Format = Format?.Clone();
            return copy;
        }
    }

    /// <summary>A formula (without the leading "="), calculated when the workbook is opened.</summary>
    public class Formula
    {
        public Formula(string expression)
        {
            Expression = expression;
        }

        internal string Expression { get; }
    }

    public class Row
    {
        /// <summary>The cells from column A on; a null entry is an empty cell.</summary>
        public Collection<Cell> Cells { get; } = new Collection<Cell>();

        /// <summary>Height in points; used when HasCustomHeight is set.</summary>
        public double Height { get; set; }

        public bool HasCustomHeight { get; set; }
    }

    /// <summary>Width and visibility of the columns FirstColumn to LastColumn (1 is column A).</summary>
    public class Column
    {
        public Column()
        {
        }

        public Column(int firstColumn, int lastColumn)
        {
            FirstColumn = firstColumn;
            LastColumn = lastColumn;
        }

        public int FirstColumn { get; set; }

        public int LastColumn { get; set; }

        /// <summary>Width in characters.</summary>
        public double Width { get; set; }

        public bool IsHidden { get; set; }
    }

    /// <summary>A merged range such as "A1:F1".</summary>
    public class MergedCell
    {
        public MergedCell(string reference)
        {
            Reference = reference;
        }

        internal string Reference { get; }
    }

    /// <summary>A filter drop-down over a range such as "A1:C10".</summary>
    public class AutoFilter
    {
        public AutoFilter()
        {
        }

        public AutoFilter(string reference)
        {
            Reference = reference;
        }

        internal string Reference { get; }
    }

    /// <summary>A colour (of a font or a rich-text run).</summary>
    public class DataBarColor
    {
        public DataBarColor()
        {
        }

        public DataBarColor(System.Drawing.Color color)
        {
            Color = color;
        }

        public System.Drawing.Color Color { get; set; }
    }

    public enum UnderlineType
    {
        Single
    }

    public class Underline
    {
        public Underline(UnderlineType type)
        {
            Type = type;
        }

        internal UnderlineType Type { get; }
    }

    public class Font
    {
        public string Name { get; set; }

        /// <summary>Size in points; 0 keeps the default 11.</summary>
        public double Size { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool StrikeThrough { get; set; }

        public Underline Underline { get; set; }

        public DataBarColor Color { get; set; }

        public int Family { get; set; }

        internal Font Clone()
        {
            var copy = (Font)MemberwiseClone();
            copy.Color = Color == null ? null : new DataBarColor(Color.Color);
            return copy;
        }
    }

    /// <summary>Text of a rich-text cell or run; PreserveSpace keeps leading and trailing spaces.</summary>
    public class Text
    {
        public Text(string value)
        {
            Value = value;
        }

        public Text(string value, bool xmlSpacePreserve)
        {
            Value = value;
            PreserveSpace = xmlSpacePreserve;
        }

        internal string Value { get; }

        internal bool PreserveSpace { get; }
    }

    /// <summary>A formatted run of rich text.</summary>
    public class Run
    {
        public Text Text { get; set; }

        public bool Bold { get; set; }

        public DataBarColor Color { get; set; }
    }

    /// <summary>The text of a cell held in the cell itself: plain Text or formatted Runs.</summary>
    public class RichTextInline
    {
        public Text Text { get; set; }

        public Collection<Run> Runs { get; } = new Collection<Run>();
    }

    /// <summary>A link from a cell: a web address, or "#Sheet!A1" / Location for a place in the workbook.</summary>
    public class Hyperlink
    {
        public Hyperlink()
        {
        }

        public Hyperlink(string address)
        {
            if (address != null && address.StartsWith("#"))
            {
                Location = address.Substring(1);
            }
            else
            {
                Reference = address;
                IsExternal = true;
            }
        }

        /// <summary>The web address (external link).</summary>
        public string Reference { get; set; }

        /// <summary>A place in the workbook, such as "'Sheet 1'!A1".</summary>
        public string Location { get; set; }

        public bool IsExternal { get; set; }

        public string ToolTip { get; set; }
    }

    public class SheetProtection
    {
        public bool SheetLocked { get; set; }

        public bool ObjectsLocked { get; set; }

        public bool ScenariosLocked { get; set; }
    }

    public enum PaperSize
    {
        Letter = 1,
        PaperLetter = Letter,
        A4 = 9,
        A4Paper = A4
    }

    public class PageSetupSettings
    {
        public PaperSize PaperSize { get; set; }

        public Orientation Orientation { get; set; }

        internal bool Landscape => Orientation == Orientation.Landscape;
    }

    /// <summary>A drawing of a worksheet; TwoCellAnchor is one.</summary>
    public abstract class DrawingObject
    {
    }
}
