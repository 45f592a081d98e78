// Stand-in for Independentsoft.Office.Word (not served): the enumerations the callers use, with every spelling
// they use (extra spellings are aliases of one value).
namespace Independentsoft.Office.Word
{
    public enum HorizontalAlignmentType
    {
        Left, LEFT = Left, left = Left, Start = Left,
        Center, CENTER = Center, center = Center, Centered = Center,
        Right, RIGHT = Right, right = Right,
        Justify, JUSTIFY = Justify, Justified = Justify, Both = Justify
    }

    /// <summary>Paragraph alignment (second spelling used by a few callers).</summary>
    public enum ParagraphAlignment { Left, Center, Justified }

    /// <summary>Vertical position of run text.</summary>
    public enum VerticalAlignment
    {
        Superscript, SuperScript = Superscript, superScript = Superscript,
        Subscript
    }

    /// <summary>Vertical alignment of a table cell's content.</summary>
    public enum VerticalAlignmentType
    {
        Top,
        Center, CENTER = Center,
        Bottom, BOTTOM = Bottom,
        BOTH
    }

    /// <summary>Vertical alignment of characters on a line.</summary>
    public enum VerticalTextAlignment
    {
        Top,
        Center,
        Bottom, BOTTOM = Bottom
    }

    public enum StandardBorderStyle
    {
        Single, SINGLE, SingleLine, SINGLELINEBORDER, Single_Width3_4pt, Single2Px, Single1pt, Single2Point, SingleColor,
        SingleTable, Single4PtBlue, Single_Thick, BasicBlackThinLines, BasicThinLines, BasicThinLine, Basic, BlackSolid,
        Solid1, Solid4, SolidBorderWithShading, Box, BorderAllGrid, BorderApaSingle, BorderStyle2, BoldLine1, Grid, SmallGrid,
        MediumGrid, TableGrid, TableGrid1, TableNormal, Grid1Light_Accent1, Grid2Accent2, GridAccent5, Grid4_Accent1,
        Grid5DarkAccent4, GridTable1LightAccent1, GridTable2Accent1BorderStyle6, GridTable4Accent3, GridTableLight,
        DocGridLines2Accent1, Plain4_Accent1, Tbl_Grid_Blue, Table_Grid_Accent_1, LightShadingAccent1, LightShadingAccent1_Bottom_Top,
        LightGridAccent5, TableLightListAccent1, AllHorizontalBorder, CustomColor2, Thick2Emphasis,
        Double, Double1, DoubleLine, DoubleTextFlow, DoubleOutset, DoubleWave, DoubleThickLineWithThinLineBetween, Triple,
        None, NoBorder, NIL, Nil, NilBorder,
        Dotted, DottedDash, DotDash, Dashed, Dash, DashedHeavy, CouponCutoutDashes, DashDotStroked_3pt45space_4pt45pxLine,
        Thick, Thick_thin_small_gap, Thick_line_small_gap, ThickThinMediumGap_3Pt, ThinThickMediumGap3, ThinThickMedGap,
        SINGLE_THICK_LARGE_GAP, Inset, Threed, OutsetThin, BtlrOutset
    }

    public enum UnderlinePattern { Single, Double }

    public enum UnderlineType { Single }

    public enum LineSpacingRule
    {
        Auto,
        Exact, Exactly = Exact,
        Multiple
    }

    public enum HeightRule
    {
        Auto,
        AtLeast, Minimum = AtLeast, Min = AtLeast,
        Exact, Exactly = Exact, EXACTLY = Exact
    }

    public enum BreakType { Page, TextWrapping, Line }

    public enum NumberingFormat { Bullet }

    public enum ProofStateType { None, Clean }

    public enum TextDirection
    {
        Horizontal, LeftToRightTopToBottom = Horizontal,
        LeftToRight180,
        FromTopRightToBottomLeft
    }

    public enum ThemeColor { Hyperlink, Background1 }

    public enum PageOrientation { Portrait, Landscape }

    public enum TabLeaderCharacter { Dot }

    public enum TabType { Right }

    public enum ComplexFieldCharacterType { Start, Separator, End }
}
