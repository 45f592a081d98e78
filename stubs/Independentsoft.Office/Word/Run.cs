// Stand-in for Independentsoft.Office.Word (not served): a run of text and what it holds, written as w:r.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using DocumentFormat.OpenXml;
using Independentsoft.Office.Word.Fonts;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word
{
    /// <summary>Something a run can hold: text, a break, a tab, a symbol, a drawing, a field character, ...</summary>
    public interface IRunContent : IContentElement
    {
    }

    public class RunContentCollection : Collection<IRunContent>
    {
    }

    /// <summary>Font names and theme fonts of a run (w:rFonts).</summary>
    public class RunFonts
    {
        internal ThemeFont? asciiTheme, hAnsiTheme, eastAsiaTheme, csTheme;

        public string AsciiFont { get; set; }
        public string HighAnsiFont { get; set; }
        public ThemeFont AsciiThemeFont { get => asciiTheme ?? ThemeFont.None; set => asciiTheme = value; }
        public ThemeFont HighAnsiThemeFont { get => hAnsiTheme ?? ThemeFont.None; set => hAnsiTheme = value; }
        public ThemeFont EastAsiaThemeFont { get => eastAsiaTheme ?? ThemeFont.None; set => eastAsiaTheme = value; }
        public ThemeFont ComplexScriptThemeFont { get => csTheme ?? ThemeFont.None; set => csTheme = value; }

        internal bool IsEmpty => AsciiFont == null && HighAnsiFont == null && asciiTheme == null && hAnsiTheme == null
            && eastAsiaTheme == null && csTheme == null;

        internal W.RunFonts ToXml()
        {
            var f = new W.RunFonts();
            if (AsciiFont != null) f.Ascii = AsciiFont;
            if (HighAnsiFont != null) f.HighAnsi = HighAnsiFont;
            if (AsciiFont != null && HighAnsiFont == null) f.HighAnsi = AsciiFont;
            if (AsciiFont != null) f.ComplexScript = AsciiFont;
            if (Theme(asciiTheme) != null) f.AsciiTheme = new EnumValue<W.ThemeFontValues>(new W.ThemeFontValues(Theme(asciiTheme)));
            if (Theme(hAnsiTheme) != null) f.HighAnsiTheme = new EnumValue<W.ThemeFontValues>(new W.ThemeFontValues(Theme(hAnsiTheme)));
            if (Theme(eastAsiaTheme) != null) f.EastAsiaTheme = new EnumValue<W.ThemeFontValues>(new W.ThemeFontValues(Theme(eastAsiaTheme)));
            if (Theme(csTheme) != null) f.ComplexScriptTheme = new EnumValue<W.ThemeFontValues>(new W.ThemeFontValues(Theme(csTheme)));
            return f;
        }

        private static string Theme(ThemeFont? t)
        {
            if (t == null || t == ThemeFont.None) return null;
            // By value: the aliased names don't round-trip through ToString, and OOXML spells the high ANSI slots "hAnsi".
            return new[] { "majorAscii", "majorHAnsi", "majorEastAsia", "majorBidi", "minorAscii", "minorHAnsi", "minorEastAsia", "minorBidi" }[(int)t.Value - 1];
        }
    }

    /// <summary>Character formatting (w:rPr), used by runs, styles and document defaults.</summary>
    public class RunProperties
    {
        internal float? size;
        internal int? csSize, kern, spacing;
        internal ExtendedBoolean bold, italic, strike, caps, noProof;
        internal VerticalAlignment? vertAlign;
        internal HighlightColor highlight;
        internal Border border;
        internal Shading shading;
        internal string style;
        internal W.RunProperties Original;

        public RunFonts Fonts { get; } = new RunFonts();
        public int FontSize { get => (int)(size ?? 0); set => size = value; }
        public int ComplexScriptFontSize { get => csSize ?? 0; set => csSize = value; }
        public int FontKern { get => kern ?? 0; set => kern = value; }
        public int Spacing { get => spacing ?? 0; set => spacing = value; }
        public RunContentColor Color { get; set; }
        public ExtendedBoolean Bold { get => bold; set => bold = value; }
        public ExtendedBoolean Italic { get => italic; set => italic = value; }
        public Underline Underline { get; set; }

        internal RunProperties Clone()
        {
            var r = (RunProperties)MemberwiseClone();
            return r;
        }

        internal W.RunProperties ToXml(WordWriter w)
        {
            var p = Original != null ? w.CloneFrom(Original, null) : new W.RunProperties();
            if (!string.IsNullOrEmpty(style)) p.RunStyle = new W.RunStyle { Val = style };
            if (!Fonts.IsEmpty) p.RunFonts = Fonts.ToXml();
            if (bold != ExtendedBoolean.Undefined) { p.Bold = Xml.Toggle<W.Bold>(bold); p.BoldComplexScript = Xml.Toggle<W.BoldComplexScript>(bold); }
            if (italic != ExtendedBoolean.Undefined) { p.Italic = Xml.Toggle<W.Italic>(italic); p.ItalicComplexScript = Xml.Toggle<W.ItalicComplexScript>(italic); }
            if (caps != ExtendedBoolean.Undefined) p.Caps = Xml.Toggle<W.Caps>(caps);
            if (strike != ExtendedBoolean.Undefined) p.Strike = Xml.Toggle<W.Strike>(strike);
            if (noProof != ExtendedBoolean.Undefined) p.NoProof = Xml.Toggle<W.NoProof>(noProof);
            if (Color != null) p.Color = Color.ToXml();
            if (spacing.HasValue) p.Spacing = new W.Spacing { Val = spacing.Value };
            if (kern.HasValue) p.Kern = new W.Kern { Val = (uint)kern.Value };
            if (size.HasValue) p.FontSize = new W.FontSize { Val = HalfPoints(size.Value) };
            if (csSize.HasValue) p.FontSizeComplexScript = new W.FontSizeComplexScript { Val = csSize.Value.ToString(CultureInfo.InvariantCulture) };
            else if (size.HasValue) p.FontSizeComplexScript = new W.FontSizeComplexScript { Val = HalfPoints(size.Value) };
            if (highlight != null) p.Highlight = highlight.ToXml();
            if (Underline != null) p.Underline = Underline.ToXml();
            if (border != null) p.Border = border.ToXml<W.Border>();
            if (shading != null) p.Shading = shading.ToXml();
            if (vertAlign.HasValue)
                p.VerticalTextAlignment = new W.VerticalTextAlignment
                {
                    Val = vertAlign == VerticalAlignment.Subscript ? W.VerticalPositionValues.Subscript : W.VerticalPositionValues.Superscript
                };
            return p;
        }

        private static string HalfPoints(float size) => ((int)System.Math.Round(size)).ToString(CultureInfo.InvariantCulture);

        internal static RunProperties Read(W.RunProperties p)
        {
            var r = new RunProperties { Original = p };
            if (p == null) return r;
            r.bold = Xml.ReadToggle(p.Bold);
            r.italic = Xml.ReadToggle(p.Italic);
            r.strike = Xml.ReadToggle(p.Strike);
            r.style = p.RunStyle?.Val;
            if (p.FontSize?.Val != null && float.TryParse(p.FontSize.Val.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float sz)) r.size = sz;
            if (p.Color?.Val != null && p.Color.Val.Value != "auto") r.Color = new RunContentColor(new Color(p.Color.Val.Value));
            if (p.RunFonts != null)
            {
                r.Fonts.AsciiFont = p.RunFonts.Ascii?.Value;
                r.Fonts.HighAnsiFont = p.RunFonts.HighAnsi?.Value;
            }
            return r;
        }
    }

    public class Run : IContentElement
    {
        internal RunProperties Props = new RunProperties();

        public Run()
        {
        }

        public Run(string text)
        {
            AddText(text);
        }

        public RunContentCollection Content { get; } = new RunContentCollection();

        public RunFonts Fonts => Props.Fonts;
        public RunContentColor Color { get => Props.Color; set => Props.Color = value; }
        public ExtendedBoolean Bold { get => Props.bold; set => Props.bold = value; }
        public ExtendedBoolean Italic { get => Props.italic; set => Props.italic = value; }
        public ExtendedBoolean SingleStrikethrough { get => Props.strike; set => Props.strike = value; }
        public ExtendedBoolean CapitalLetters { get => Props.caps; set => Props.caps = value; }
        public ExtendedBoolean NoProof { get => Props.noProof; set => Props.noProof = value; }
        public Underline Underline { get => Props.Underline; set => Props.Underline = value; }
        public float FontSize { get => Props.size ?? 0; set => Props.size = value; }
        public int ComplexScriptFontSize { get => Props.csSize ?? 0; set => Props.csSize = value; }
        public string AsciiFont { get => Props.Fonts.AsciiFont; set => Props.Fonts.AsciiFont = value; }
        public string HighAnsiFont { get => Props.Fonts.HighAnsiFont; set => Props.Fonts.HighAnsiFont = value; }
        public HighlightColor HighlightColor { get => Props.highlight; set => Props.highlight = value; }
        public Border Border { get => Props.border; set => Props.border = value; }
        public Shading Shading { get => Props.shading; set => Props.shading = value; }
        public string StyleName { get => Props.style; set => Props.style = value; }
        public VerticalAlignment VerticalAlignment { get => Props.vertAlign ?? VerticalAlignment.Superscript; set => Props.vertAlign = value; }

        public void Add(IRunContent content)
        {
            Content.Add(content);
        }

        /// <summary>Takes over what another run holds (a run cannot hold a run).</summary>
        public void Add(Run run)
        {
            foreach (IRunContent c in run.Content) Content.Add(c);
        }

        public void AddText(string text)
        {
            Content.Add(new Text(text));
        }

        public void AddBreak()
        {
            Content.Add(new Break());
        }

        public void AddBreak(BreakType type)
        {
            Content.Add(new Break { Type = type });
        }

        public void AddCarriageReturn()
        {
            Content.Add(new Break { CarriageReturn = true });
        }

        public void AddTab()
        {
            Content.Add(new Tab());
        }

        public void AddSymbol(string character, string font)
        {
            Content.Add(new Symbol(character, font));
        }

        public IList<IContentElement> GetContentElements() => Tree.Flatten(Content);

        internal Run CloneRun()
        {
            var r = new Run { Props = Props.Clone() };
            foreach (IRunContent c in Content) r.Content.Add(c);
            return r;
        }

        internal W.Run ToXml(WordWriter w)
        {
            var r = new W.Run();
            W.RunProperties rPr = Props.ToXml(w);
            if (rPr.HasChildren) r.Append(rPr);
            foreach (IRunContent c in Content)
            {
                OpenXmlElement e = Tree.RunContentXml(c, w);
                if (e != null) r.Append(e);
            }
            return r;
        }
    }

    public class Text : IRunContent
    {
        public Text()
        {
            Value = "";
        }

        public Text(string text)
        {
            Value = text ?? "";
        }

        public string Value { get; set; }

        public bool PreserveSpace { get; set; }

        public IList<IContentElement> GetContentElements() => new List<IContentElement>();

        internal OpenXmlElement ToXml()
        {
            // Spaces at either end are kept, as a reader would expect of the text given.
            return new W.Text(Value ?? "") { Space = SpaceProcessingModeValues.Preserve };
        }
    }

    public class Break : IRunContent
    {
        internal BreakType? Type;
        internal bool CarriageReturn;

        public IList<IContentElement> GetContentElements() => new List<IContentElement>();

        internal OpenXmlElement ToXml()
        {
            if (CarriageReturn) return new W.CarriageReturn();
            var br = new W.Break();
            if (Type == BreakType.Page) br.Type = W.BreakValues.Page;
            else if (Type == BreakType.TextWrapping) br.Type = W.BreakValues.TextWrapping;
            return br;
        }
    }

    /// <summary>A tab character in a run, or a tab stop in Paragraph.Tabs.</summary>
    public class Tab : IRunContent
    {
        internal TabLeaderCharacter? leader;
        internal TabType? type;

        public TabLeaderCharacter Leader { get => leader ?? TabLeaderCharacter.Dot; set => leader = value; }
        public int Position { get; set; }
        public TabType Type { get => type ?? TabType.Right; set => type = value; }

        public IList<IContentElement> GetContentElements() => new List<IContentElement>();

        internal W.TabStop ToStop()
        {
            var t = new W.TabStop { Position = Position, Val = type == TabType.Right ? W.TabStopValues.Right : W.TabStopValues.Left };
            if (leader == TabLeaderCharacter.Dot) t.Leader = W.TabStopLeaderCharValues.Dot;
            return t;
        }
    }

    /// <summary>A character of a symbol font (w:sym).</summary>
    public class Symbol : IRunContent
    {
        public Symbol()
        {
        }

        public Symbol(string character, string font)
        {
            Character = character;
            Font = font;
        }

        public string Character { get; set; }
        public string Font { get; set; }

        public IList<IContentElement> GetContentElements() => new List<IContentElement>();

        internal OpenXmlElement ToXml() => new W.SymbolChar { Font = Font, Char = Character };
    }

    /// <summary>A complex field character: begin, separate or end (w:fldChar).</summary>
    public class ComplexField : IRunContent
    {
        internal ComplexFieldCharacterType Type;

        public ComplexField()
        {
        }

        public ComplexField(ComplexFieldCharacterType type)
        {
            Type = type;
        }

        public IList<IContentElement> GetContentElements() => new List<IContentElement>();

        internal OpenXmlElement ToXml()
        {
            var t = Type == ComplexFieldCharacterType.Start ? W.FieldCharValues.Begin
                : Type == ComplexFieldCharacterType.Separator ? W.FieldCharValues.Separate : W.FieldCharValues.End;
            return new W.FieldChar { FieldCharType = t };
        }
    }

    /// <summary>A page-number reference to a bookmark (PAGEREF).</summary>
    public class PageReference
    {
        public string Value { get; set; }
    }

    /// <summary>The instruction of a complex field (w:instrText): a page reference, or a table of contents.</summary>
    public class FieldCode : IRunContent
    {
        internal string Instruction;

        public FieldCode()
        {
            Instruction = "";
        }

        public FieldCode(PageReference reference)
        {
            Instruction = " PAGEREF " + reference?.Value + " \\h ";
        }

        /// <summary>Any other field object given stands for a table of contents (headings 1-3, as hyperlinks).</summary>
        public FieldCode(object tableOfContents)
        {
            Instruction = tableOfContents is PageReference p ? " PAGEREF " + p.Value + " \\h " : " TOC \\o \"1-3\" \\h \\z \\u ";
        }

        public IList<IContentElement> GetContentElements() => new List<IContentElement>();

        internal OpenXmlElement ToXml() => new W.FieldCode(Instruction) { Space = SpaceProcessingModeValues.Preserve };
    }
}
