/*
 * Builds the Word style set for generated documents: three custom heading paragraph styles plus
 * document-wide run and paragraph defaults. CreateStyles calls CreateStyleWithBackground for the
 * shaded first heading and CreateStyle for the two bordered ones. It then fills in the defaults
 * from the shared colour and font fields and assigns the finished set to the document's
 * StyleDefinitions.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Styles;

namespace NetworkAssessment
{
    static class StandardStyles
    {
        public static void CreateStyles(WordDocument doc)
        {
            //Change Heading1 default style
            Independentsoft.Office.Word.Styles.StyleDefinitions styleDefinition = new Independentsoft.Office.Word.Styles.StyleDefinitions();
            //Define Heading1 style
            Independentsoft.Office.Word.Styles.Style style_Heading1 = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, System.Drawing.Color.LightGray);
            // Heading11 is shaded light gray with black text at 32 half-points, which is 16pt.
            styleDefinition.Styles.Add(style_Heading1);

            // Sizes are in half-points: this style is 10pt and Heading31 is 12pt, so Heading21
            // comes out smaller than Heading31.
            Independentsoft.Office.Word.Styles.Style style_Heading2 = CreateStyle("Heading21", 20, _black);
            styleDefinition.Styles.Add(style_Heading2);

            Independentsoft.Office.Word.Styles.Style style_Heading3 = CreateStyle("Heading31", 24, _black);
            styleDefinition.Styles.Add(style_Heading3);
            
            // The defaults apply to any run or paragraph without its own setting: RGB 89,89,89
            // text, Calibri for ASCII text and no space after paragraphs.
            styleDefinition.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
            styleDefinition.DefaultProperties.RunProperties.FontSize = 20; //10pt
            styleDefinition.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            styleDefinition.DefaultProperties.ParagraphProperties.Spacing = new Spacing(){ After = 0 };
            // Assigned last, so the document receives the finished set with all three styles and
            // the defaults.
            doc.StyleDefinitions = styleDefinition;
        }

        /// <summary>
        /// These are shared static values that CreateStyles reads, so changing them before the call
        /// changes the styles it builds.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);

        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Bordered paragraph style with a single bottom rule in the text colour. The rule is 4
        /// eighths of a point wide and sits 2 points below the text. The fonts are theme major-font
        /// references, not a named face.
        /// </summary>
        public static Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor)
        {
            Independentsoft.Office.Word.Styles.Style style = new Independentsoft.Office.Word.Styles.Style();
            style.ID = name;
            style.Name = name;
            style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
            style.Primary = Independentsoft.Office.ExtendedBoolean.False;
            style.UserInterfacePriority = 9;
            BottomBorder bottomBorder = new BottomBorder(StandardBorderStyle.Single);
            bottomBorder.Space = 2;
            bottomBorder.Width = 4;
            bottomBorder.Color = runColor;
            style.ParagraphProperties.BottomBorder = bottomBorder;
            style.ParagraphProperties.IgnoreSpace = Independentsoft.Office.ExtendedBoolean.False;
            // After is in twentieths of a point, so 200 is 10pt. A Line value of 240 with the Auto
            // rule is single spacing.
            Spacing spacing = new Spacing();
            spacing.After = 200;
            spacing.LineRule = LineSpacingRule.Auto;
            spacing.Line = 240;
            style.ParagraphProperties.Spacing = spacing;
            style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorEastAsia;
            style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBiDii;
            // Character spacing is 5 twentieths of a point, and kerning applies from 14pt (28
            // half-points) up.
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);
            return style;
        }

        /// <summary>
        /// Same settings as CreateStyle, but with clear-pattern shading in backgroundColor in place
        /// of a bottom border.
        /// </summary>
        public static Style CreateStyleWithBackground(string name, int fontSize, string fontName, Independentsoft.Office.Word.Color runColor, System.Drawing.Color backgroundColor)
        {
            Independentsoft.Office.Word.Styles.Style style = new Independentsoft.Office.Word.Styles.Style();
            style.ID = name;
            style.Name = name;
            style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
            style.Primary = Independentsoft.Office.ExtendedBoolean.False;
            style.UserInterfacePriority = 9;
            style.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear) { BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor) };
            Spacing spacing = new Spacing();
            spacing.After = 200;
            spacing.LineRule = LineSpacingRule.Auto;
            spacing.Line = 240;
            style.ParagraphProperties.Spacing = spacing;
            style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorEastAsia;
            style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBiDii;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);
            return style;
        }
    }
}
