// Stand-in for Independentsoft.Office.Word.Fonts (not served): theme font slots, with every spelling the callers use.
namespace Independentsoft.Office.Word.Fonts
{
    public enum ThemeFont
    {
        None, Undefined = None, Unsupported = None,
        MajorAscii, Major = MajorAscii,
        MajorHighAnsi,
        MajorEastAsia, MajorEastAsian = MajorEastAsia,
        MajorBidi, MajorBiDii = MajorBidi, MajorBidirectional = MajorBidi, MajorComplexScript = MajorBidi,
        MinorAscii, MinorLatin = MinorAscii,
        MinorHighAnsi,
        MinorEastAsia,
        MinorBidi, MinorBidirectional = MinorBidi, MinorComplexScript = MinorBidi
    }
}
