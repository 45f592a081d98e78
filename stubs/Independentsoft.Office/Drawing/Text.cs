// Stand-in for Independentsoft.Office.Drawing (not served): DrawingML colours, fills, text paragraphs and runs,
// and the table cell border lines.
using System.Collections.ObjectModel;

namespace Independentsoft.Office.Drawing
{
    /// <summary>A DrawingML colour: preset (a:prstClr), hex RGB (a:srgbClr) or scheme (a:schemeClr).</summary>
    public abstract class ColorChoice
    {
        internal abstract string ToXml();
    }

    public enum PresetColorValue
    {
        White,
        Black,
        Gray
    }

    public class PresetColor : ColorChoice
    {
        public PresetColorValue Value { get; set; }

        internal override string ToXml()
        {
            string name = Value == PresetColorValue.White ? "white" : Value == PresetColorValue.Gray ? "gray" : "black";
            return "<a:prstClr val=\"" + name + "\"/>";
        }
    }

    /// <summary>An RGB colour given as hex ("RRGGBB", "#RRGGBB" or "AARRGGBB").</summary>
    public class RgbHexColor : ColorChoice
    {
        public string Value { get; set; }

        internal static string Hex(string value)
        {
            string v = (value ?? "000000").Trim().TrimStart('#');
            if (v.Length > 6) v = v.Substring(v.Length - 6);
            return v.PadLeft(6, '0').ToUpperInvariant();
        }

        internal override string ToXml()
        {
            return "<a:srgbClr val=\"" + Hex(Value) + "\"/>";
        }
    }

    public enum SchemeColorValue
    {
        Black,
        Accent1
    }

    public class SchemeColor : ColorChoice
    {
        public SchemeColorValue Value { get; set; }

        internal override string ToXml()
        {
            return "<a:schemeClr val=\"" + (Value == SchemeColorValue.Accent1 ? "accent1" : "tx1") + "\"/>";
        }
    }

    /// <summary>A solid fill (a:solidFill).</summary>
    public class SolidFill
    {
        public ColorChoice ColorChoice { get; set; }

        internal string ToXml()
        {
            return "<a:solidFill>" + (ColorChoice != null ? ColorChoice.ToXml() : "<a:prstClr val=\"black\"/>") + "</a:solidFill>";
        }
    }

    public enum TextAlignmentType
    {
        None,
        Left,
        Center,
        Right,
        Justified
    }

    /// <summary>Outline level of a text paragraph (a:pPr lvl): the numbered spellings name the same level.</summary>
    public enum TextIndentLevelType
    {
        Level2 = 2,
        Indent2 = Level2,
        Type2 = Level2,
        LevelTwo = Level2,
        Level3 = 3,
        ThreeLevel = Level3,
        TextLevel3 = Level3,
        Type3 = Level3,
        Level4 = 4,
        Indent4 = Level4,
        FourLevel = Level4,
        IndentLevel4 = Level4
    }

    public enum TextStrikeType
    {
        Single = 1,
        SingleStrike = Single,
        Type1 = Single
    }

    /// <summary>A run of text with its formatting (a:r).</summary>
    public class TextRun
    {
        private Word.TextUnderlineType? underline;

        public TextRun()
        {
        }

        public TextRun(string text)
        {
            Text = text;
        }

        internal string Text { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public int FontSize { get; set; }

        public TextStrikeType Strike { get; set; }

        public Word.TextUnderlineType Underline
        {
            get { return underline ?? Word.TextUnderlineType.None; }
            set { underline = value; }
        }

        public SolidFill SolidFill { get; set; }

        public Word.LatinFont LatinFont { get; set; }
    }

    /// <summary>A paragraph of a text body (a:p).</summary>
    public class TextParagraph
    {
        public Collection<TextRun> Content { get; } = new Collection<TextRun>();

        public TextAlignmentType Alignment { get; set; }

        public TextIndentLevelType Level { get; set; }

        /// <summary>Left margin in EMUs (marL).</summary>
        public int LeftMargin { get; set; }

        /// <summary>First-line indent in EMUs (indent); negative for a hanging indent.</summary>
        public int Indent { get; set; }
    }

    /// <summary>A table cell border line (a:lnL, a:lnR, a:lnT, a:lnB).</summary>
    public abstract class BorderLine
    {
        public Unit LineWidth { get; set; }

        public SolidFill SolidFill { get; set; }
    }

    public class LeftBorderLine : BorderLine
    {
    }

    public class RightBorderLine : BorderLine
    {
    }

    public class TopBorderLine : BorderLine
    {
    }

    public class BottomBorderLine : BorderLine
    {
    }
}
