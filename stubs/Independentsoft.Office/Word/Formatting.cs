// Stand-in for Independentsoft.Office.Word (not served): colours, borders, shading, spacing and indentation,
// each mapped to its WordprocessingML element.
using System;
using System.Globalization;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word
{
    /// <summary>An RGB colour; written as hex "RRGGBB".</summary>
    public class Color
    {
        public Color()
        {
            SystemColor = System.Drawing.Color.Black;
        }

        public Color(System.Drawing.Color color)
        {
            SystemColor = color;
        }

        /// <summary>A colour name ("Red") or hex value ("FF0000", "#FF0000").</summary>
        public Color(string color)
        {
            SystemColor = Parse(color);
        }

        public Color(int red, int green, int blue)
        {
            SystemColor = System.Drawing.Color.FromArgb(red, green, blue);
        }

        public System.Drawing.Color SystemColor { get; set; }

        public Color Clone()
        {
            return new Color(SystemColor);
        }

        public override string ToString()
        {
            return SystemColor.R.ToString("X2") + SystemColor.G.ToString("X2") + SystemColor.B.ToString("X2");
        }

        internal static System.Drawing.Color Parse(string value)
        {
            string s = (value ?? "").Trim().TrimStart('#');
            if ((s.Length == 6 || s.Length == 8) && int.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int argb))
            {
                if (s.Length == 6) argb |= unchecked((int)0xFF000000);
                return System.Drawing.Color.FromArgb(argb);
            }
            System.Drawing.Color named = System.Drawing.Color.FromName(s);
            return named.IsKnownColor ? named : System.Drawing.Color.Black;
        }
    }

    /// <summary>The colour of run text, optionally a theme colour.</summary>
    public class RunContentColor
    {
        internal ThemeColor? Theme;

        public RunContentColor()
        {
        }

        public RunContentColor(Color color)
        {
            Color = color;
        }

        public RunContentColor(Color color, ThemeColor themeColor)
        {
            Color = color;
            Theme = themeColor;
        }

        public RunContentColor(System.Drawing.Color color) : this(new Color(color))
        {
        }

        public RunContentColor(int red, int green, int blue) : this(new Color(red, green, blue))
        {
        }

        public Color Color { get; set; }

        internal W.Color ToXml()
        {
            var c = new W.Color { Val = Color != null ? Color.ToString() : "auto" };
            if (Theme.HasValue)
                c.ThemeColor = Theme == ThemeColor.Hyperlink ? W.ThemeColorValues.Hyperlink : W.ThemeColorValues.Background1;
            return c;
        }
    }

    /// <summary>Text highlighting (one of Word's fixed highlight colours).</summary>
    public class HighlightColor
    {
        internal string Value = "none";

        public HighlightColor()
        {
        }

        private HighlightColor(string value)
        {
            Value = value;
        }

        public static HighlightColor Black => new HighlightColor("black");
        public static HighlightColor DarkGray => new HighlightColor("darkGray");
        public static HighlightColor Default => new HighlightColor("none");
        public static HighlightColor Gray25 => new HighlightColor("lightGray");
        public static HighlightColor LightGray => new HighlightColor("lightGray");
        public static HighlightColor None => new HighlightColor("none");
        public static HighlightColor Red => new HighlightColor("red");
        public static HighlightColor Undefined => new HighlightColor("none");
        public static HighlightColor White => new HighlightColor("white");
        public static HighlightColor Yellow => new HighlightColor("yellow");

        internal W.Highlight ToXml()
        {
            return new W.Highlight { Val = new EnumValue<W.HighlightColorValues>(new W.HighlightColorValues(Value)) };
        }
    }

    /// <summary>A shading pattern (w:shd/@w:val).</summary>
    public class ShadingPattern
    {
        internal string Value = "clear";

        public ShadingPattern()
        {
        }

        private ShadingPattern(string value)
        {
            Value = value;
        }

        public static ShadingPattern Clear => new ShadingPattern("clear");
        public static ShadingPattern ClearText => new ShadingPattern("clear");
        public static ShadingPattern LightHorizontal => new ShadingPattern("thinHorzStripe");
        public static ShadingPattern Nil => new ShadingPattern("nil");
        public static ShadingPattern NilShadingPattern => new ShadingPattern("nil");
        public static ShadingPattern Null => new ShadingPattern("nil");
        public static ShadingPattern None => new ShadingPattern("clear");
        public static ShadingPattern Solid => new ShadingPattern("solid");
        public static ShadingPattern value0 => new ShadingPattern("clear");
    }

    /// <summary>Background shading of a paragraph, run, cell or table.</summary>
    public class Shading
    {
        internal ThemeColor? ThemeFill;
        internal int? ThemeFillTint;

        public Shading()
        {
            Pattern = ShadingPattern.Clear;
        }

        public Shading(ShadingPattern pattern)
        {
            Pattern = pattern ?? ShadingPattern.Clear;
        }

        public Color BackgroundColor { get; set; }

        public ShadingPattern Pattern { get; set; }

        public Color PatternColor { get; set; }

        public ThemeColor BackgroundThemeColor
        {
            get => ThemeFill ?? ThemeColor.Background1;
            set => ThemeFill = value;
        }

        public int BackgroundThemeColorTint
        {
            get => ThemeFillTint ?? 0;
            set => ThemeFillTint = value;
        }

        public Shading Clone()
        {
            var s = (Shading)MemberwiseClone();
            s.BackgroundColor = BackgroundColor?.Clone();
            s.PatternColor = PatternColor?.Clone();
            return s;
        }

        internal W.Shading ToXml()
        {
            string val = (Pattern ?? ShadingPattern.Clear).Value;
            var shd = new W.Shading { Val = new EnumValue<W.ShadingPatternValues>(new W.ShadingPatternValues(val)) };
            shd.Fill = BackgroundColor != null ? BackgroundColor.ToString() : "auto";
            // A solid pattern shows its pattern colour; with none given, the background colour is what is meant.
            Color pattern = PatternColor ?? (val == "solid" ? BackgroundColor : null);
            shd.Color = pattern != null ? pattern.ToString() : "auto";
            if (ThemeFill.HasValue)
                shd.ThemeFill = ThemeFill == ThemeColor.Hyperlink ? W.ThemeColorValues.Hyperlink : W.ThemeColorValues.Background1;
            if (ThemeFillTint.HasValue)
                shd.ThemeFillTint = ThemeFillTint.Value.ToString("X2");
            return shd;
        }
    }

    /// <summary>A border line: style, colour, width (eighths of a point) and spacing (points).</summary>
    public class Border
    {
        internal StandardBorderStyle? StyleValue;
        internal int? WidthValue;
        internal int? SpaceValue;

        public Border()
        {
        }

        public Border(StandardBorderStyle style)
        {
            StyleValue = style;
        }

        public Color Color { get; set; }

        public StandardBorderStyle Style
        {
            get => StyleValue ?? StandardBorderStyle.Single;
            set => StyleValue = value;
        }

        public int Width
        {
            get => WidthValue ?? 4;
            set => WidthValue = value;
        }

        public int Space
        {
            get => SpaceValue ?? 0;
            set => SpaceValue = value;
        }

        internal T Copy<T>() where T : Border
        {
            var b = (T)MemberwiseClone();
            b.Color = Color?.Clone();
            return b;
        }

        /// <summary>Fills a border element (w:top, w:left, w:insideH, w:bdr, ...).</summary>
        internal T ToXml<T>() where T : W.BorderType, new()
        {
            var e = new T();
            e.Val = new EnumValue<W.BorderValues>(new W.BorderValues(StyleName(Style)));
            e.Size = (UInt32Value)(uint)Width;
            e.Space = (UInt32Value)(uint)Space;
            e.Color = Color != null ? Color.ToString() : "auto";
            return e;
        }

        internal static string StyleName(StandardBorderStyle style)
        {
            switch (style)
            {
                case StandardBorderStyle.None: return "none";
                case StandardBorderStyle.NoBorder:
                case StandardBorderStyle.NIL:
                case StandardBorderStyle.Nil:
                case StandardBorderStyle.NilBorder: return "nil";
                case StandardBorderStyle.Double:
                case StandardBorderStyle.Double1:
                case StandardBorderStyle.DoubleLine:
                case StandardBorderStyle.DoubleTextFlow: return "double";
                case StandardBorderStyle.DoubleWave: return "doubleWave";
                case StandardBorderStyle.DoubleThickLineWithThinLineBetween: return "thinThickThinMediumGap";
                case StandardBorderStyle.Triple: return "triple";
                case StandardBorderStyle.Dotted: return "dotted";
                case StandardBorderStyle.DottedDash:
                case StandardBorderStyle.DotDash: return "dotDash";
                case StandardBorderStyle.Dashed:
                case StandardBorderStyle.Dash: return "dashed";
                case StandardBorderStyle.DashedHeavy: return "dashSmallGap";
                case StandardBorderStyle.CouponCutoutDashes: return "couponCutoutDashes";
                case StandardBorderStyle.DashDotStroked_3pt45space_4pt45pxLine: return "dashDotStroked";
                case StandardBorderStyle.Thick:
                case StandardBorderStyle.Single_Thick: return "thick";
                case StandardBorderStyle.Thick_thin_small_gap:
                case StandardBorderStyle.Thick_line_small_gap: return "thickThinSmallGap";
                case StandardBorderStyle.ThickThinMediumGap_3Pt: return "thickThinMediumGap";
                case StandardBorderStyle.ThinThickMediumGap3:
                case StandardBorderStyle.ThinThickMedGap: return "thinThickMediumGap";
                case StandardBorderStyle.SINGLE_THICK_LARGE_GAP: return "thinThickLargeGap";
                case StandardBorderStyle.Inset: return "inset";
                case StandardBorderStyle.Threed: return "threeDEmboss";
                case StandardBorderStyle.OutsetThin:
                case StandardBorderStyle.BtlrOutset:
                case StandardBorderStyle.DoubleOutset: return "outset";
                default: return "single";
            }
        }
    }

    public class TopBorder : Border
    {
        public TopBorder() { }
        public TopBorder(StandardBorderStyle style) : base(style) { }
        public TopBorder Clone() => Copy<TopBorder>();
    }

    public class BottomBorder : Border
    {
        public BottomBorder() { }
        public BottomBorder(StandardBorderStyle style) : base(style) { }
        public BottomBorder Clone() => Copy<BottomBorder>();
    }

    public class LeftBorder : Border
    {
        public LeftBorder() { }
        public LeftBorder(StandardBorderStyle style) : base(style) { }
        public LeftBorder Clone() => Copy<LeftBorder>();
    }

    public class RightBorder : Border
    {
        public RightBorder() { }
        public RightBorder(StandardBorderStyle style) : base(style) { }
        public RightBorder Clone() => Copy<RightBorder>();
    }

    public class HorizontalInsideBorder : Border
    {
        public HorizontalInsideBorder() { }
        public HorizontalInsideBorder(StandardBorderStyle style) : base(style) { }
    }

    public class VerticalInsideBorder : Border
    {
        public VerticalInsideBorder() { }
        public VerticalInsideBorder(StandardBorderStyle style) : base(style) { }
    }

    /// <summary>Run underline.</summary>
    public class Underline
    {
        internal string Value = "single";

        public Underline()
        {
        }

        public Underline(UnderlinePattern pattern)
        {
            Value = pattern == UnderlinePattern.Double ? "double" : "single";
        }

        public Underline(UnderlineType type)
        {
        }

        public static Underline Single => new Underline(UnderlinePattern.Single);

        public static implicit operator Underline(UnderlineType type) => new Underline(type);

        internal W.Underline ToXml()
        {
            return new W.Underline { Val = new EnumValue<W.UnderlineValues>(new W.UnderlineValues(Value)) };
        }
    }

    /// <summary>Paragraph spacing in twips (Line in 240ths of a line for Auto).</summary>
    public class Spacing
    {
        internal int? before, after, line, beforeLines, afterLines;
        internal LineSpacingRule? rule;
        internal ExtendedBoolean beforeAuto;

        public int Before { get => before ?? 0; set => before = value; }
        public int After { get => after ?? 0; set => after = value; }
        public int Line { get => line ?? 240; set => line = value; }
        public int BeforeLines { get => beforeLines ?? 0; set => beforeLines = value; }
        public int AfterLines { get => afterLines ?? 0; set => afterLines = value; }
        public LineSpacingRule LineRule { get => rule ?? LineSpacingRule.Auto; set => rule = value; }
        public ExtendedBoolean BeforeAutospacing { get => beforeAuto; set => beforeAuto = value; }

        internal Spacing Copy() => (Spacing)MemberwiseClone();

        internal W.SpacingBetweenLines ToXml()
        {
            var s = new W.SpacingBetweenLines();
            if (before.HasValue) s.Before = before.Value.ToString(CultureInfo.InvariantCulture);
            if (beforeLines.HasValue) s.BeforeLines = beforeLines.Value;
            if (beforeAuto != ExtendedBoolean.Undefined) s.BeforeAutoSpacing = beforeAuto == ExtendedBoolean.True;
            if (after.HasValue) s.After = after.Value.ToString(CultureInfo.InvariantCulture);
            if (afterLines.HasValue) s.AfterLines = afterLines.Value;
            if (line.HasValue) s.Line = line.Value.ToString(CultureInfo.InvariantCulture);
            if (line.HasValue || rule.HasValue)
                s.LineRule = LineRule == LineSpacingRule.Exact ? W.LineSpacingRuleValues.Exact : W.LineSpacingRuleValues.Auto;
            return s;
        }
    }

    /// <summary>Paragraph indentation in twips.</summary>
    public class Indentation
    {
        internal int? left, right, hanging;

        public int Left { get => left ?? 0; set => left = value; }
        public int Right { get => right ?? 0; set => right = value; }
        public int Hanging { get => hanging ?? 0; set => hanging = value; }

        internal Indentation Copy() => (Indentation)MemberwiseClone();

        internal W.Indentation ToXml()
        {
            var i = new W.Indentation();
            if (left.HasValue) i.Left = left.Value.ToString(CultureInfo.InvariantCulture);
            if (right.HasValue) i.Right = right.Value.ToString(CultureInfo.InvariantCulture);
            if (hanging.HasValue) i.Hanging = hanging.Value.ToString(CultureInfo.InvariantCulture);
            return i;
        }
    }

    internal static class Xml
    {
        internal static T Toggle<T>(ExtendedBoolean b) where T : W.OnOffType, new()
        {
            if (b == ExtendedBoolean.Undefined) return null;
            var t = new T();
            if (b != ExtendedBoolean.True) t.Val = false;
            return t;
        }

        internal static ExtendedBoolean ReadToggle(W.OnOffType t)
        {
            if (t == null) return ExtendedBoolean.Undefined;
            return t.Val == null || t.Val.Value ? ExtendedBoolean.True : ExtendedBoolean.False;
        }
    }
}
