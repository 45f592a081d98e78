// Stand-in for Independentsoft.Office.Word (not served): chart and slide-text settings that the callers take from
// this namespace (a chart's title and axes scaling, a slide shape's locking, bullets and fonts). They hold what
// the code sets; the chart and presentation writers of this stand-in (Charts/, Drawing/, Presentation/) read them.
namespace Independentsoft.Office.Word
{
    public enum AxisPosition { Bottom, Left }

    public enum Crosses { AutoZero }

    public enum CrossBetween { Between }

    public enum BarDirection { Bar }

    public enum BarGrouping { Stacked }

    public enum PlaceholderType { ClipArt, SliceImage, Body, SliceNumber }

    public enum TextUnderlineType { Single, None }

    /// <summary>Axis scaling of a chart (c:scaling).</summary>
    public class Scaling
    {
        public Orientation Orientation { get; set; }
    }

    /// <summary>Major gridlines of a chart axis (c:majorGridlines).</summary>
    public class MajorGridlines
    {
    }

    /// <summary>Locks of a slide shape (a:spLocks).</summary>
    public class ShapeLocking
    {
        public bool DisallowGrouping { get; set; }
    }

    /// <summary>A bullet character of a text level (a:buChar).</summary>
    public class CharacterBullet
    {
        public string Character { get; set; }
    }

    /// <summary>The Latin font of a text run (a:latin).</summary>
    public class LatinFont
    {
        public string Typeface { get; set; }
    }

    /// <summary>Formatting of one list level of a text body (a:lvlNpPr).</summary>
    public class TextLevelStyle
    {
        public CharacterBullet TextBullet { get; set; }
        public bool HangingPunctuation { get; set; }
        public int Indent { get; set; }
    }

    /// <summary>List styles of a text body (a:lstStyle).</summary>
    public class TextListStyle
    {
        public TextLevelStyle ListLevel3TextStyle { get; } = new TextLevelStyle();
        public TextLevelStyle ListLevel4TextStyle { get; } = new TextLevelStyle();
        public TextLevelStyle ListLevel5TextStyle { get; } = new TextLevelStyle();
    }
}
