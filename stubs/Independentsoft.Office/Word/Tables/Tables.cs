// Stand-in for Independentsoft.Office.Word.Tables (not served): tables, rows, cells and widths (w:tbl, w:tr, w:tc).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word.Tables
{
    public enum TableWidthUnit
    {
        Auto, Autofit = Auto, TwipsOrAuto = Auto,
        Nil,
        Dxa, dxa = Dxa, DXA = Dxa, Twip = Dxa, Twips = Dxa, Twentieths = Dxa, Twentieth = Dxa, TWENTIETH = Dxa, Twenties = Dxa, Fixed = Dxa,
        Pct, PCT = Pct, Percent = Pct, Percentage = Pct, PERCENTAGE = Pct,
        FiftiethPercent, Fiftieth = FiftiethPercent, FiftiethsOfPercent = FiftiethPercent, FiftiethsOfAPercent = FiftiethPercent,
        FiftiethPercentage = FiftiethPercent, Fifty = FiftiethPercent, Fifietiethpercent = FiftiethPercent, FifieHundrethpercent = FiftiethPercent,
        Point, Points = Point,
        Pixel
    }

    public enum MergeCellType
    {
        None, NoMerge = None, NotMerged = None, Ignore = None, Inherit = None, Contained = None,
        Restart, Start = Restart, Beginning = Restart, Begin = Restart, First = Restart, Top = Restart, RestartMergedRange = Restart, Merge = Restart,
        Continue, Continuation = Continue, Continuous = Continue, Previous = Continue, End = Continue
    }

    public enum TableLayout
    {
        AutoFit, Autofit = AutoFit,
        Fixed, FixedWidth = Fixed, FixedColumnWidth = Fixed, CustomWidth = Fixed
    }

    /// <summary>A width: percent (Pct), fiftieths of a percent, twips (Dxa), points, pixels, auto or nil.</summary>
    public class Width
    {
        public Width()
        {
            Type = TableWidthUnit.Auto;
        }

        public Width(TableWidthUnit type, int value)
        {
            Type = type;
            Value = value;
        }

        public Width(TableWidthUnit type, float value) : this(type, (int)System.Math.Round(value))
        {
        }

        public Width(TableWidthUnit type, double value) : this(type, (int)System.Math.Round(value))
        {
        }

        public TableWidthUnit Type { get; set; }

        public int Value { get; set; }

        public Width Clone() => new Width(Type, Value);

        /// <summary>(w:type, w:w) as WordprocessingML has them.</summary>
        internal KeyValuePair<W.TableWidthUnitValues, string> Xml()
        {
            switch (Type)
            {
                case TableWidthUnit.Pct: return Pair(W.TableWidthUnitValues.Pct, Value * 50);
                case TableWidthUnit.FiftiethPercent: return Pair(W.TableWidthUnitValues.Pct, Value);
                case TableWidthUnit.Dxa: return Pair(W.TableWidthUnitValues.Dxa, Value);
                case TableWidthUnit.Point: return Pair(W.TableWidthUnitValues.Dxa, Value * 20);
                case TableWidthUnit.Pixel: return Pair(W.TableWidthUnitValues.Dxa, Value * 15);
                case TableWidthUnit.Nil: return Pair(W.TableWidthUnitValues.Nil, 0);
                default: return Pair(W.TableWidthUnitValues.Auto, 0);
            }
        }

        private static KeyValuePair<W.TableWidthUnitValues, string> Pair(W.TableWidthUnitValues t, int v)
            => new KeyValuePair<W.TableWidthUnitValues, string>(t, v.ToString(CultureInfo.InvariantCulture));

        internal T ToXml<T>() where T : W.TableWidthType, new()
        {
            var p = Xml();
            return new T { Type = p.Key, Width = p.Value };
        }

        internal T ToMargin<T>() where T : W.TableWidthType, new() => ToXml<T>();

        internal static Width Read(W.TableWidthType w)
        {
            if (w == null) return null;
            int.TryParse(w.Width?.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v);
            if (w.Type == null || w.Type.Value == W.TableWidthUnitValues.Dxa) return new Width(TableWidthUnit.Dxa, v);
            if (w.Type.Value == W.TableWidthUnitValues.Pct) return new Width(TableWidthUnit.FiftiethPercent, v);
            if (w.Type.Value == W.TableWidthUnitValues.Nil) return new Width(TableWidthUnit.Nil, 0);
            return new Width();
        }
    }

    public class VerticallyMergedCell
    {
        public VerticallyMergedCell()
        {
            Type = MergeCellType.Continue;
        }

        public VerticallyMergedCell(MergeCellType type)
        {
            Type = type;
        }

        public MergeCellType Type { get; set; }
    }

    public class RowHeight
    {
        public RowHeight()
        {
        }

        public RowHeight(HeightRule rule, int value)
        {
            HeightRule = rule;
            Value = value;
        }

        public HeightRule HeightRule { get; set; }

        /// <summary>Twips.</summary>
        public int Value { get; set; }
    }

    public class Table : IBlockElement, IDocumentContent
    {
        internal ExtendedBoolean cantSplit;
        internal W.TableProperties Original;
        internal OpenXmlPart Source;
        internal W.TableGrid OriginalGrid;
        private ContentCollection<Row> content = new ContentCollection<Row>();

        public Table()
        {
        }

        public Table(StandardBorderStyle style)
        {
            BorderStyle = style;
        }

        public ContentCollection<Row> Content => content;
        public Width Width { get; set; }
        public Width Indent { get; set; }
        public Width CellLeftMargin { get; set; }
        public Width CellRightMargin { get; set; }
        public Width CellTopMargin { get; set; }
        public Width CellBottomMargin { get; set; }
        public Width CellSpacing { get; set; }
        public TableLayout Layout { get; set; }
        public HorizontalAlignmentType Alignment { get; set; }
        public string StyleName { get; set; }
        public Shading Shading { get; set; }
        public TopBorder TopBorder { get; set; }
        public BottomBorder BottomBorder { get; set; }
        public LeftBorder LeftBorder { get; set; }
        public RightBorder RightBorder { get; set; }
        public HorizontalInsideBorder HorizontalInsideBorder { get; set; }
        public VerticalInsideBorder VerticalInsideBorder { get; set; }

        /// <summary>No row of the table breaks across pages.</summary>
        public ExtendedBoolean CantSplit { get => cantSplit; set => cantSplit = value; }

        /// <summary>Sets every border of the table (outside and inside) to one style.</summary>
        public StandardBorderStyle BorderStyle
        {
            get => TopBorder?.Style ?? StandardBorderStyle.None;
            set
            {
                TopBorder = new TopBorder(value);
                BottomBorder = new BottomBorder(value);
                LeftBorder = new LeftBorder(value);
                RightBorder = new RightBorder(value);
                HorizontalInsideBorder = new HorizontalInsideBorder(value);
                VerticalInsideBorder = new VerticalInsideBorder(value);
            }
        }

        public void Add(Row row)
        {
            content.Add(row);
        }

        public Table Clone()
        {
            var t = (Table)MemberwiseClone();
            t.content = new ContentCollection<Row>();
            foreach (Row r in content) t.content.Add(r.Clone());
            t.Width = Width?.Clone();
            return t;
        }

        public IList<IContentElement> GetContentElements() => Tree.Flatten(content);

        internal W.Table ToXml(WordWriter w)
        {
            var t = new W.Table();
            var p = Original != null ? w.CloneFrom(Original, Source) : new W.TableProperties();
            if (StyleName != null) p.TableStyle = new W.TableStyle { Val = StyleName };
            if (Width != null) p.TableWidth = Width.ToXml<W.TableWidth>();
            else if (Original == null) p.TableWidth = new W.TableWidth { Type = W.TableWidthUnitValues.Auto, Width = "0" };
            if (Alignment != HorizontalAlignmentType.Left)
                p.TableJustification = new W.TableJustification
                {
                    Val = Alignment == HorizontalAlignmentType.Center ? W.TableRowAlignmentValues.Center : W.TableRowAlignmentValues.Right
                };
            if (CellSpacing != null) p.TableCellSpacing = CellSpacing.ToXml<W.TableCellSpacing>();
            if (Indent != null) p.TableIndentation = new W.TableIndentation { Width = int.Parse(Indent.Xml().Value), Type = Indent.Xml().Key };
            if (TopBorder != null || BottomBorder != null || LeftBorder != null || RightBorder != null
                || HorizontalInsideBorder != null || VerticalInsideBorder != null)
            {
                var b = new W.TableBorders();
                if (TopBorder != null) b.TopBorder = TopBorder.ToXml<W.TopBorder>();
                if (LeftBorder != null) b.LeftBorder = LeftBorder.ToXml<W.LeftBorder>();
                if (BottomBorder != null) b.BottomBorder = BottomBorder.ToXml<W.BottomBorder>();
                if (RightBorder != null) b.RightBorder = RightBorder.ToXml<W.RightBorder>();
                if (HorizontalInsideBorder != null) b.InsideHorizontalBorder = HorizontalInsideBorder.ToXml<W.InsideHorizontalBorder>();
                if (VerticalInsideBorder != null) b.InsideVerticalBorder = VerticalInsideBorder.ToXml<W.InsideVerticalBorder>();
                p.TableBorders = b;
            }
            if (Shading != null) p.Shading = Shading.ToXml();
            if (Layout == TableLayout.Fixed) p.TableLayout = new W.TableLayout { Type = W.TableLayoutValues.Fixed };
            if (CellTopMargin != null || CellBottomMargin != null || CellLeftMargin != null || CellRightMargin != null)
            {
                var m = new W.TableCellMarginDefault();
                if (CellTopMargin != null) m.TopMargin = CellTopMargin.ToXml<W.TopMargin>();
                if (CellLeftMargin != null) m.TableCellLeftMargin = new W.TableCellLeftMargin { Width = (short)int.Parse(CellLeftMargin.Xml().Value), Type = W.TableWidthValues.Dxa };
                if (CellBottomMargin != null) m.BottomMargin = CellBottomMargin.ToXml<W.BottomMargin>();
                if (CellRightMargin != null) m.TableCellRightMargin = new W.TableCellRightMargin { Width = (short)int.Parse(CellRightMargin.Xml().Value), Type = W.TableWidthValues.Dxa };
                p.TableCellMarginDefault = m;
            }
            if (p.TableLook == null && Original == null) p.TableLook = new W.TableLook { Val = "04A0" };
            t.Append(p);
            t.Append(Grid());
            foreach (Row r in content) t.Append(r.ToXml(w, cantSplit));
            if (content.Count == 0) t.Append(new Row(new Cell()).ToXml(w, cantSplit));
            return t;
        }

        /// <summary>The grid: as many columns as the widest row spans; fixed widths where the cells give them in twips.</summary>
        private W.TableGrid Grid()
        {
            int columns = content.Count == 0 ? 1 : content.Max(r => r.Content.Sum(c => System.Math.Max(1, c.GridSpan)));
            if (OriginalGrid != null && OriginalGrid.Elements<W.GridColumn>().Count() == columns)
                return (W.TableGrid)OriginalGrid.CloneNode(true);
            var widths = new int[System.Math.Max(columns, 1)];
            foreach (Row r in content)
            {
                int i = 0;
                foreach (Cell c in r.Content)
                {
                    int span = System.Math.Max(1, c.GridSpan);
                    if (span == 1 && c.Width != null && c.Width.Xml().Key == W.TableWidthUnitValues.Dxa && widths[i] == 0)
                        widths[i] = int.Parse(c.Width.Xml().Value);
                    i += span;
                    if (i >= widths.Length) break;
                }
            }
            var g = new W.TableGrid();
            foreach (int width in widths) g.Append(new W.GridColumn { Width = (width > 0 ? width : 9360 / widths.Length).ToString(CultureInfo.InvariantCulture) });
            return g;
        }
    }

    public class Row : IContentElement
    {
        internal ExtendedBoolean header, cantSplit;
        internal W.TableRowProperties Original;
        internal OpenXmlPart Source;
        private CellContentCollection content = new CellContentCollection();

        public Row()
        {
        }

        public Row(params Cell[] cells)
        {
            foreach (Cell c in cells) content.Add(c);
        }

        public CellContentCollection Content => content;

        /// <summary>The cells of the row (the same list as Content).</summary>
        public CellContentCollection Cells => content;

        /// <summary>The row repeats at the top of each page as a header row.</summary>
        public ExtendedBoolean Header { get => header; set => header = value; }
        public ExtendedBoolean CantSplit { get => cantSplit; set => cantSplit = value; }
        public RowHeight Height { get; set; }
        public string RevisionID { get; set; }

        public void Add(Cell cell)
        {
            content.Add(cell);
        }

        public Row Clone()
        {
            var r = (Row)MemberwiseClone();
            r.content = new CellContentCollection();
            foreach (Cell c in content) r.content.Add(c.Clone());
            return r;
        }

        public IList<IContentElement> GetContentElements() => Tree.Flatten(content);

        internal W.TableRow ToXml(WordWriter w, ExtendedBoolean tableCantSplit)
        {
            var tr = new W.TableRow();
            if (RevisionID != null && System.Text.RegularExpressions.Regex.IsMatch(RevisionID, "^[0-9A-Fa-f]{8}$")) tr.RsidTableRowProperties = RevisionID;
            var p = Original != null ? w.CloneFrom(Original, Source) : new W.TableRowProperties();
            ExtendedBoolean split = cantSplit != ExtendedBoolean.Undefined ? cantSplit : tableCantSplit;
            if (split != ExtendedBoolean.Undefined) Replace(p, new W.CantSplit { Val = split == ExtendedBoolean.True ? W.OnOffOnlyValues.On : W.OnOffOnlyValues.Off });
            if (Height != null)
                Replace(p, new W.TableRowHeight
                {
                    Val = (uint)System.Math.Max(0, Height.Value),
                    HeightType = Height.HeightRule == HeightRule.Exact ? W.HeightRuleValues.Exact
                        : Height.HeightRule == HeightRule.AtLeast ? W.HeightRuleValues.AtLeast : W.HeightRuleValues.Auto
                });
            if (header != ExtendedBoolean.Undefined) Replace(p, new W.TableHeader { Val = header == ExtendedBoolean.True ? W.OnOffOnlyValues.On : W.OnOffOnlyValues.Off });
            if (p.HasChildren) tr.Append(p);
            foreach (Cell c in content) tr.Append(c.ToXml(w));
            if (content.Count == 0) tr.Append(new Cell().ToXml(w));
            return tr;
        }

        private static void Replace<T>(W.TableRowProperties p, T e) where T : OpenXmlElement
        {
            foreach (T old in p.Elements<T>().ToList()) old.Remove();
            p.Append(e);
        }
    }

    public class Cell : IContentElement
    {
        internal ExtendedBoolean fitText, noWrap;
        internal W.TableCellProperties Original;
        internal OpenXmlPart Source;
        private ContentCollection<IBlockElement> content = new ContentCollection<IBlockElement>();

        public ContentCollection<IBlockElement> Content => content;
        public Width Width { get; set; }
        public int GridSpan { get; set; }
        public VerticallyMergedCell VerticallyMergedCell { get; set; }
        public HorizontallyMergedCell HorizontallyMergedCell { get; set; }
        public VerticalAlignmentType VerticalAlignment { get; set; }
        public Shading Shading { get; set; }
        public TopBorder TopBorder { get; set; }
        public BottomBorder BottomBorder { get; set; }
        public LeftBorder LeftBorder { get; set; }
        public RightBorder RightBorder { get; set; }
        public Width TopMarginException { get; set; }
        public Width BottomMarginException { get; set; }
        public Width LeftMarginException { get; set; }
        public Width RightMarginException { get; set; }
        public TextDirection TextDirection { get; set; }
        public ExtendedBoolean FitText { get => fitText; set => fitText = value; }
        public ExtendedBoolean NoWrap { get => noWrap; set => noWrap = value; }

        public void Add(IBlockElement block)
        {
            content.Add(block);
        }

        public Cell Clone()
        {
            var c = (Cell)MemberwiseClone();
            c.content = new ContentCollection<IBlockElement>();
            foreach (IBlockElement b in content)
                c.content.Add(b is Paragraph p ? p.Clone() : b is Table t ? t.Clone() : b);
            return c;
        }

        public IList<IContentElement> GetContentElements() => Tree.Flatten(content);

        internal W.TableCell ToXml(WordWriter w)
        {
            var tc = new W.TableCell();
            var p = Original != null ? w.CloneFrom(Original, Source) : new W.TableCellProperties();
            if (Width != null) p.TableCellWidth = Width.ToXml<W.TableCellWidth>();
            if (GridSpan > 1) p.GridSpan = new W.GridSpan { Val = GridSpan };
            if (HorizontallyMergedCell != null && HorizontallyMergedCell.Type != MergeCellType.None)
                p.HorizontalMerge = new W.HorizontalMerge { Val = HorizontallyMergedCell.Type == MergeCellType.Restart ? W.MergedCellValues.Restart : W.MergedCellValues.Continue };
            if (VerticallyMergedCell != null && VerticallyMergedCell.Type != MergeCellType.None)
                p.VerticalMerge = VerticallyMergedCell.Type == MergeCellType.Restart ? new W.VerticalMerge { Val = W.MergedCellValues.Restart } : new W.VerticalMerge();
            if (TopBorder != null || BottomBorder != null || LeftBorder != null || RightBorder != null)
            {
                var b = new W.TableCellBorders();
                if (TopBorder != null) b.TopBorder = TopBorder.ToXml<W.TopBorder>();
                if (LeftBorder != null) b.LeftBorder = LeftBorder.ToXml<W.LeftBorder>();
                if (BottomBorder != null) b.BottomBorder = BottomBorder.ToXml<W.BottomBorder>();
                if (RightBorder != null) b.RightBorder = RightBorder.ToXml<W.RightBorder>();
                p.TableCellBorders = b;
            }
            if (Shading != null) p.Shading = Shading.ToXml();
            if (noWrap != ExtendedBoolean.Undefined) p.NoWrap = new W.NoWrap { Val = noWrap == ExtendedBoolean.True ? W.OnOffOnlyValues.On : W.OnOffOnlyValues.Off };
            if (TopMarginException != null || BottomMarginException != null || LeftMarginException != null || RightMarginException != null)
            {
                var m = new W.TableCellMargin();
                if (TopMarginException != null) m.TopMargin = TopMarginException.ToXml<W.TopMargin>();
                if (LeftMarginException != null) m.LeftMargin = LeftMarginException.ToXml<W.LeftMargin>();
                if (BottomMarginException != null) m.BottomMargin = BottomMarginException.ToXml<W.BottomMargin>();
                if (RightMarginException != null) m.RightMargin = RightMarginException.ToXml<W.RightMargin>();
                p.TableCellMargin = m;
            }
            if (TextDirection != TextDirection.Horizontal)
                p.TextDirection = new W.TextDirection { Val = TextDirection == TextDirection.LeftToRight180 ? W.TextDirectionValues.BottomToTopLeftToRight : W.TextDirectionValues.TopToBottomRightToLeft };
            if (fitText != ExtendedBoolean.Undefined) p.TableCellFitText = new W.TableCellFitText { Val = fitText == ExtendedBoolean.True ? W.OnOffOnlyValues.On : W.OnOffOnlyValues.Off };
            if (VerticalAlignment != VerticalAlignmentType.Top)
                p.TableCellVerticalAlignment = new W.TableCellVerticalAlignment
                {
                    Val = VerticalAlignment == VerticalAlignmentType.Center ? W.TableVerticalAlignmentValues.Center
                        : VerticalAlignment == VerticalAlignmentType.Bottom ? (EnumValue<W.TableVerticalAlignmentValues>)W.TableVerticalAlignmentValues.Bottom
                        : new EnumValue<W.TableVerticalAlignmentValues> { InnerText = "both" } // a value this SDK's enum lacks; set as text
                };
            if (p.HasChildren) tc.Append(p);
            OpenXmlElement last = null;
            foreach (OpenXmlElement e in Tree.BlocksXml(content, w)) tc.Append(last = e);
            // A cell must end with a paragraph.
            if (!(last is W.Paragraph)) tc.Append(new W.Paragraph());
            return tc;
        }
    }

    /// <summary>Named only in using aliases by the callers.</summary>
    public class TableRow { }

    /// <summary>Named only in using aliases by the callers.</summary>
    public class TableCell { }

    /// <summary>Named only in using aliases by the callers.</summary>
    public class Column { }

    /// <summary>Named only in using aliases by the callers.</summary>
    public class DataType { }

    /// <summary>Named only in using aliases by the callers.</summary>
    public class HorizontalMergeType { }

    /// <summary>Named only in using aliases by the callers.</summary>
    public class VerticalMergeType { }

    /// <summary>Named only in using aliases by the callers.</summary>
    public class Value { }
}

namespace Independentsoft.Office.Word
{
    using Independentsoft.Office.Word.Tables;

    /// <summary>The cells of a table row.</summary>
    public class CellContentCollection : ContentCollection<Cell>
    {
    }

    public class HorizontallyMergedCell
    {
        public MergeCellType Type { get; set; }
    }

    /// <summary>A table under a second name; it converts to and from Table and stands for the same table.</summary>
    public class WordTable : IBlockElement
    {
        private readonly Table table;

        public IList<IContentElement> GetContentElements() => table.GetContentElements();

        private WordTable(Table table)
        {
            this.table = table;
        }

        public static implicit operator WordTable(Table table) => table == null ? null : new WordTable(table);

        public static implicit operator Table(WordTable table) => table?.table;
    }
}
