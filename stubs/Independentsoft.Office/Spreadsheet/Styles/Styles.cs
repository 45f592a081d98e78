// Stand-in for Independentsoft.Office.Spreadsheet.Styles (not served): cell formats (font, fill, border, alignment,
// number format). Cells hold their format objects by reference; Workbook.Save gathers them into one stylesheet.
using System.Drawing;

namespace Independentsoft.Office.Spreadsheet.Styles
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        CenterContinuous
    }

    public enum VerticalAlignment
    {
        Default,
        None = Default,
        Top,
        Center,
        Bottom,
        Justify
    }

    public class CellAlignment
    {
        private HorizontalAlignment? horizontal;

        public HorizontalAlignment HorizontalAlignment
        {
            get { return horizontal ?? HorizontalAlignment.Left; }
            set { horizontal = value; }
        }

        public VerticalAlignment VerticalAlignment { get; set; }

        public bool WrapText { get; set; }

        internal bool HasHorizontal => horizontal.HasValue;

        internal CellAlignment Clone()
        {
            return (CellAlignment)MemberwiseClone();
        }
    }

    public enum PatternType
    {
        Solid
    }

    public class ForegroundColor
    {
        public ForegroundColor()
        {
        }

        public ForegroundColor(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class BackgroundColor
    {
        public Color Color { get; set; }
    }

    public class PatternFill
    {
        public PatternType Type { get; set; }

        public ForegroundColor ForegroundColor { get; set; }

        public BackgroundColor BackgroundColor { get; set; }

        internal PatternFill Clone()
        {
            return new PatternFill
            {
                Type = Type,
                ForegroundColor = ForegroundColor == null ? null : new ForegroundColor(ForegroundColor.Color),
                BackgroundColor = BackgroundColor == null ? null : new BackgroundColor { Color = BackgroundColor.Color }
            };
        }
    }

    public class Fill
    {
        public PatternFill Pattern { get; set; }

        internal Fill Clone()
        {
            return new Fill { Pattern = Pattern?.Clone() };
        }
    }

    public enum BorderStyle
    {
        None,
        Thin,
        Medium,
        Thick,
        Continuous
    }

    public class BorderColor
    {
        public BorderColor()
        {
            Color = Color.Black;
        }

        public BorderColor(Color color)
        {
            Color = color;
        }

        internal Color Color { get; }
    }

    /// <summary>One edge of a cell border.</summary>
    public class Border
    {
        public Border()
        {
        }

        public Border(BorderColor color, BorderStyle style)
        {
            Color = color;
            Style = style;
        }

        public BorderStyle Style { get; set; }

        public BorderColor Color { get; set; }

        internal Border Clone()
        {
            return new Border(Color, Style);
        }
    }

    public class CellBorder
    {
        public Border Left { get; set; }

        public Border Right { get; set; }

        public Border Top { get; set; }

        public Border Bottom { get; set; }

        /// <summary>A copy whose edges are copies too (edges shared by this border stay shared in the copy).</summary>
        public CellBorder Clone()
        {
            var copies = new System.Collections.Generic.Dictionary<Border, Border>();
            Border Copy(Border b)
            {
                if (b == null) return null;
                if (!copies.TryGetValue(b, out Border c)) copies[b] = c = b.Clone();
                return c;
            }
            return new CellBorder { Left = Copy(Left), Right = Copy(Right), Top = Copy(Top), Bottom = Copy(Bottom) };
        }
    }

    /// <summary>A number format: its id (numFmtId; below 164 the built-in ones) and format code.</summary>
    public class NumberFormat
    {
        public NumberFormat(int id, string code)
        {
            ID = id;
            Code = code;
        }

        internal int ID { get; }

        public string Code { get; }
    }

    /// <summary>The format of a cell (an xf of cellXfs).</summary>
    public class CellFormat
    {
        public Font Font { get; set; } = new Font();

        public Fill Fill { get; set; }

        public CellBorder Border { get; set; }

        public CellAlignment Alignment { get; set; } = new CellAlignment();

        public int NumberFormatID { get; set; }

        public bool ApplyFont { get; set; } = true;

        public bool ApplyFill { get; set; } = true;

        public bool ApplyBorder { get; set; } = true;

        public bool ApplyAlignment { get; set; } = true;

        /// <summary>A deep copy: changing the copy's font, fill, border or alignment leaves this format as it is.</summary>
        public CellFormat Clone()
        {
            var copy = (CellFormat)MemberwiseClone();
            copy.Font = Font?.Clone();
            copy.Fill = Fill?.Clone();
            copy.Border = Border?.Clone();
            copy.Alignment = Alignment?.Clone();
            return copy;
        }
    }

    /// <summary>A cell style format (an xf of cellStyleXfs), added through Workbook.Styles.MasterCellFormats.</summary>
    public class MasterCellFormat
    {
        public Font Font { get; set; }

        public Fill Fill { get; set; }

        public CellBorder Border { get; set; }

        public CellAlignment Alignment { get; set; }

        public NumberFormat NumberFormat { get; set; }

        public bool ApplyBorder { get; set; }
    }
}
