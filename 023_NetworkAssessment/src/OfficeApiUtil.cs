using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Color = System.Drawing.Color;
namespace NetworkAssessment
{
    /// <summary>
    /// Extension methods on WordDocument, Cell and Table sit beside plain static overloads with
    /// near-identical parameter lists. C# picks the overload from exact argument types, so an int
    /// or float font size, a Word Color or a string colour, or one extra bool can send a call to a
    /// different builder with different sentinel and colour handling. Check which overload a call
    /// binds to before changing one.
    /// </summary>
    public static class OfficeApiUtil
    {

        /// <summary>
        /// Colour of the link run in the AddHyperlinkToBookmark overload that takes the
        /// WordDocument first. The field is public and mutable, so reassigning it changes every
        /// link built through that overload afterwards, in every document.
        /// </summary>
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        /// <summary>
        /// Font used when the first AddParagraph overload gets a null fontName, and for both runs
        /// of the WordDocument-first AddHyperlinkToBookmark. Changing it changes the font of those
        /// paragraphs for all later callers.
        /// </summary>
        public static string DefaultFontName = "Calibri";
        /// <summary>
        /// Applied by the AddParagraph overload whose object parameter red is boolean true.
        /// </summary>
        public static Independentsoft.Office.Word.Color redRunColor = new Independentsoft.Office.Word.Color("Red");
        /// <summary>
        /// Fallback colour in the blue-flag GetParagraph, used only when blue is set and no
        /// explicit colour was passed.
        /// </summary>
        public static Independentsoft.Office.Word.Color blueRunColor = new Independentsoft.Office.Word.Color("Blue");

        #region AddParagraph, GetParagraph, CreateParagraph

        /// <summary>fontName null takes DefaultFontName; color null keeps the default text colour.</summary>
        public static void AddParagraph(this WordDocument doc, string text, HorizontalAlignmentType horizontalAlignmentType,
            string fontName = null, int fontSize = 22, bool bold = false, Independentsoft.Office.Word.Color color = null, bool italics = false, bool underline = false)
        {
            // This seven-argument CreateParagraph does not look for the checkmark sentinel, so
            // text such as "!!checkmark-True!!" is printed literally when added through this
            // overload.
            Paragraph paragraph = CreateParagraph(text, horizontalAlignmentType, fontName ?? DefaultFontName, fontSize, bold, italics, underline);
            // The colour goes on after the run exists and recolours every direct run of the
            // paragraph. A null colour leaves the run without a colour of its own, so the style or
            // document default shows through.
            if (color != null) SetParagraphTextColor(paragraph, color);
            doc.Body.Add(paragraph);
        }

        public static void AddParagraph(this WordDocument doc, string text, HorizontalAlignmentType horizontalAlignmentType,
            string fontName, float fontSize, bool bold, bool italic, bool underline)
        {
            // The cast truncates the size, for example 10.5f becomes 10. With an int size and
            // three bools the call binds to the plain bold/italic/underline overload further down,
            // not back to this one.
            AddParagraph(doc, text, horizontalAlignmentType, fontName, (int)fontSize, bold, italic, underline);
        }

        /// <summary>A field heading stays on the page of the paragraph after it.</summary>
        public static void AddParagraph(this WordDocument doc, string text, HorizontalAlignmentType horizontalAlignmentType,
            string fontName, float fontSize, bool bBold, bool bFieldHeading = false, Independentsoft.Office.Word.Color color = null)
        {
            // The six-argument CreateParagraph handles the checkmark sentinel and never
            // underlines. bBold is passed as bold and italic is fixed to false.
            Paragraph paragraph = CreateParagraph(text, horizontalAlignmentType, fontName, (int)fontSize, bBold, false);
            if (color != null) SetParagraphTextColor(paragraph, color);
            // KeepNext makes Word keep this paragraph on the same page as the paragraph after it,
            // so a field heading is not left alone at the bottom of a page.
            if (bFieldHeading) paragraph.KeepNext = ExtendedBoolean.True;
            doc.Body.Add(paragraph);
        }

        /// <summary>red is true for the red run colour or a colour of its own; otherwise blue gives blue text.</summary>
        public static void AddParagraph(this WordDocument doc, string text, HorizontalAlignmentType horizontalAlignmentType,
            string fontName, int fontSize, bool blue, bool bold, object red = null)
        {
            // red may be a Word Color, used as it is; a boxed true, which gives the shared red
            // colour; or anything else, including false or null, which leaves the choice to the
            // blue flag. Example: red=true with blue=true gives red text, because GetParagraph
            // falls back to blue only when no colour arrives.
            Independentsoft.Office.Word.Color color = red as Independentsoft.Office.Word.Color ?? (red is true ? redRunColor : null);
            doc.Body.Add(GetParagraph(text, horizontalAlignmentType, fontName, fontSize, blue, bold, color));
        }

        public static void AddParagraph(this WordDocument doc, string text, HorizontalAlignmentType horizontalAlignmentType,
            bool bold, bool italic, bool underline, string color, bool keepNext = false)
        {
            // Forwards unchanged to the Reports.Util helper of the same name, which decides how
            // the string colour and keepNext are applied.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, horizontalAlignmentType, bold, italic, underline, color, keepNext);
        }

        public static void SetParagraphTextColor(Paragraph p, Independentsoft.Office.Word.Color textColor)
        {
            // Only runs that are direct children of the paragraph change. Runs wrapped inside a
            // hyperlink or another container keep their colour.
            foreach (var run in p.Content.OfType<Independentsoft.Office.Word.Run>())
                run.Color = new RunContentColor(textColor);
        }

        public static void AddParagraph(this WordDocument doc, string text, HorizontalAlignmentType horizontalAlignmentType,
            string fontName, int fontSize, bool bold, bool italic, bool underline)
        {
            // Goes through the seven-argument CreateParagraph: underline is honoured but the
            // checkmark sentinel is not recognised.
            Paragraph paragraph = CreateParagraph(text, horizontalAlignmentType, fontName, fontSize, bold, italic, underline);
            doc.Body.Add(paragraph);
        }

        public static void AddParagraph(this WordDocument doc, string text, HorizontalAlignmentType horizontalAlignmentType,
            string fontName, int fontSize, bool bold, bool italic, bool underline, bool keepNext)
        {
            // Same construction as the overload above. When keepNext is set, Word also keeps this
            // paragraph on the page of the one that follows it.
            Paragraph paragraph = CreateParagraph(text, horizontalAlignmentType, fontName, fontSize, bold, italic, underline);
            if (keepNext)
            {
                paragraph.KeepNext = ExtendedBoolean.True;
            }
            doc.Body.Add(paragraph);
        }

        public static void AddParagraph(this WordDocument doc, string text, HorizontalAlignmentType horizontalAlignmentType,
            string fontName, int fontSize, bool bold, bool italic)
        {
            // Six arguments bind to the sentinel-aware CreateParagraph. There "!!checkmark-True!!"
            // becomes a centred checkmark glyph, and any other "!!checkmark-" text becomes an
            // empty centred run.
            Paragraph paragraph = CreateParagraph(text, horizontalAlignmentType,
                fontName, fontSize, bold, italic);
            doc.Body.Add(paragraph);
        }

        /// <summary>
        /// Returns a run holding one Wingdings symbol element. Only bold is applied; the run gets
        /// no font size of its own, so fontSize has no effect on it.
        /// </summary>
        public static Independentsoft.Office.Word.Run CreateDot(int fontSize, bool bold)
        {
            Independentsoft.Office.Word.Run paragraphRun = new Independentsoft.Office.Word.Run();
            // A Symbol element picks its glyph by character code inside the named symbol font, not
            // by text, so the code and the font name have to change together.
            Independentsoft.Office.Word.Symbol symbol = new Independentsoft.Office.Word.Symbol { Character = "6C", Font = "Wingdings" };
            paragraphRun.Add(symbol);
            if (bold) paragraphRun.Bold = ExtendedBoolean.True;
            return paragraphRun;
        }

        public static Independentsoft.Office.Word.Run CreateSectionSign(string font)
        {
            Independentsoft.Office.Word.Run paragraphRun = new Independentsoft.Office.Word.Run();
            // The font comes from the caller, so the same character code can draw a different
            // glyph depending on the font passed in.
            Independentsoft.Office.Word.Symbol symbol = new Independentsoft.Office.Word.Symbol { Character = "A7", Font = font };
            paragraphRun.Add(symbol);
            return paragraphRun;
        }

        /// <summary>
        /// Returns a Wingdings glyph run with an explicit size and optional bold. color is handed
        /// to the Word Color constructor, and an empty string skips colouring so the run inherits
        /// its colour.
        /// </summary>
        public static Independentsoft.Office.Word.Run CreateCheckmark(int fontSize, bool bold, string color)
        {
            Independentsoft.Office.Word.Run paragraphRun = new Independentsoft.Office.Word.Run();
            Independentsoft.Office.Word.Symbol symbol = new Independentsoft.Office.Word.Symbol { Character = "F0FC", Font = "Wingdings" };
            paragraphRun.Add(symbol);
            paragraphRun.FontSize = fontSize;
            if (bold) paragraphRun.Bold = ExtendedBoolean.True;
            // Only the exact empty string skips colouring. The two-argument wrapper passes "" to
            // get an uncoloured glyph.
            if (color != "") paragraphRun.Color = new RunContentColor(new Independentsoft.Office.Word.Color(color));

            return paragraphRun;
        }

        /// <summary>
        /// Wraps the checkmark run in a new paragraph without setting alignment.
        /// CreateCellWithCheckmark centres it afterwards.
        /// </summary>
        public static Paragraph GetCheckmarkParagraph(int fontSize, bool bold, string color)
        {
            Paragraph paragraph = new Paragraph();
            Independentsoft.Office.Word.Run run = CreateCheckmark(fontSize, bold, color);
            paragraph.Add(run);
            return paragraph;
        }
        /// <summary>
        /// Same shape as the checkmark paragraph, but the glyph comes from CreateX, which also sets
        /// the run's ASCII and high-ANSI fonts.
        /// </summary>
        public static Paragraph GetXParagraph(int fontSize, bool bold, string color)
        {
            Paragraph paragraph = new Paragraph();
            Independentsoft.Office.Word.Run run = CreateX(fontSize, bold, color);
            paragraph.Add(run);
            return paragraph;
        }

        public static Independentsoft.Office.Word.Run CreateCheckmark(int fontSize, bool bold)
        {

            return CreateCheckmark(fontSize, bold, "");
        }

        /// <summary>
        /// Size is fixed at 32 and bold is forced off, whatever fontSize and bold the caller
        /// passes, so every checked box has the same look.
        /// </summary>
        public static Independentsoft.Office.Word.Run CreateCheckedCheckBox(int fontSize, bool bold)
        {
            Independentsoft.Office.Word.Run paragraphRun = new Independentsoft.Office.Word.Run();
            Independentsoft.Office.Word.Symbol symbol = new Independentsoft.Office.Word.Symbol { Character = "00FE", Font = "Wingdings" };
            paragraphRun.Add(symbol);
            paragraphRun.FontSize = 32;
            paragraphRun.Bold = ExtendedBoolean.False;

            return paragraphRun;
        }

        /// <summary>
        /// Size is fixed at 32 as in the checked variant, but bold is honoured here. AddSymbol
        /// builds the symbol element on the run directly instead of through a separate Symbol
        /// object.
        /// </summary>
        public static Independentsoft.Office.Word.Run CreateCheckbox(int fontSize, bool bold)
        {
            Independentsoft.Office.Word.Run paragraphRun = new Independentsoft.Office.Word.Run();
            paragraphRun.AddSymbol("00A8", "Wingdings");
            paragraphRun.FontSize = 32;
            if (bold) paragraphRun.Bold = ExtendedBoolean.True;
            return paragraphRun;
        }
        public static Independentsoft.Office.Word.Run CreateX(int fontSize, bool bold)
        {

            return CreateX(fontSize, bold, "");
        }

        /// <summary>
        /// Returns a Wingdings glyph run at the given size, with the run's own font also set to
        /// Wingdings. color follows the same empty-string rule as CreateCheckmark.
        /// </summary>
        public static Independentsoft.Office.Word.Run CreateX(int fontSize, bool bold, string color)
        {
            Independentsoft.Office.Word.Run paragraphRun = new Independentsoft.Office.Word.Run();
            Independentsoft.Office.Word.Symbol symbol = new Independentsoft.Office.Word.Symbol { Character = "FB", Font = "Wingdings" };
            paragraphRun.Add(symbol);
            paragraphRun.FontSize = fontSize;
            // Setting the run's ASCII and high-ANSI fonts as well as the symbol's font keeps the
            // whole run in the glyph's font.
            paragraphRun.AsciiFont = "Wingdings";
            paragraphRun.HighAnsiFont = "Wingdings";
            if (bold) paragraphRun.Bold = ExtendedBoolean.True;
            if (color != "") paragraphRun.Color = new RunContentColor(new Independentsoft.Office.Word.Color(color));

            return paragraphRun;
        }


        /// <summary>
        /// Builds through the basic CreateRun, adds a single underline when asked, and then always
        /// assigns a colour built from runColor.
        /// </summary>
        public static Independentsoft.Office.Word.Run CreateRun(string text, string fontName, int fontSize,
    bool bold, bool italic, bool underline, Independentsoft.Office.Word.Color runColor)
        {
            Independentsoft.Office.Word.Run paragraphRun = CreateRun(text, fontName, fontSize, bold, italic);
            if (underline)
            {
                paragraphRun.Underline =
                new Underline(UnderlinePattern.Single);
            }
            paragraphRun.Color = new RunContentColor(runColor);

            return paragraphRun;
        }

        /// <summary>
        /// Same as the coloured variant but without a colour, so the run inherits its colour from
        /// the paragraph style or document defaults.
        /// </summary>
        public static Independentsoft.Office.Word.Run CreateRun(string text, string fontName, int fontSize,
bool bold, bool italic, bool underline)
        {
            Independentsoft.Office.Word.Run paragraphRun = CreateRun(text, fontName, fontSize, bold, italic);
            if (underline)
            {
                paragraphRun.Underline =
                new Underline(UnderlinePattern.Single);
            }

            return paragraphRun;
        }


        // This doesn't create a paragraph, but instead appends it to an existing paragraph. Go figure.
        public static void AddRun(Paragraph paragraph, string text, string fontName, int fontSize,
    bool bold, bool italic)
        {
            // The run is added at the end of the paragraph's content, after any runs already
            // there, so the order of calls is the order on the page.
            Independentsoft.Office.Word.Run paragraphRun1 = CreateRun(text, fontName, fontSize, bold, italic);
            paragraph.Add(paragraphRun1);
        }

        public static void AddRun(Paragraph paragraph, string text, string fontName, int fontSize,
    bool bold, bool italic, bool underline)
        {
            Independentsoft.Office.Word.Run paragraphRun1 = CreateRun(text, fontName, fontSize, bold, italic, underline);
            paragraph.Add(paragraphRun1);
        }

        /// <summary>
        /// The colour is set after CreateRun returns, so underline, bold, italic and colour all end
        /// up on the one run.
        /// </summary>
        public static void AddRun(Paragraph paragraph, string text, string fontName, int fontSize,
    bool bold, bool italic, bool underline, Independentsoft.Office.Word.Color color)
        {
            Independentsoft.Office.Word.Run paragraphRun1 = CreateRun(text, fontName, fontSize, bold, italic, underline);
            paragraphRun1.Color = new Independentsoft.Office.Word.RunContentColor(color);
            paragraph.Add(paragraphRun1);
        }


        public static void AddRun(Paragraph paragraph, string text, string fontName, int fontSize,
    Independentsoft.Office.Word.Color foregroundColor, bool bold = false)
        {
            // Maps a colour-first parameter order onto the eight-argument AddRun, with italic and
            // underline off.
            AddRun(paragraph, text, fontName, fontSize, bold, false, false, foregroundColor);
        }

        /// <summary>A heading run is bold when bUseBoldFontForHeading is set.</summary>
        public static Independentsoft.Office.Word.Run CreateRun(string text, string fontName, float fontSize,
            bool bBold, bool bUseBoldFontForHeading)
        {
            // Either flag makes the run bold. The float size is truncated, for example 13.9f gives
            // 13.
            return CreateRun(text, fontName, (int)fontSize, bBold || bUseBoldFontForHeading, false);
        }

        /// <summary>
        /// Core run builder that almost every other method calls: one text element, a font size,
        /// and the same font for the ASCII and high-ANSI slots. Bold and italic are written only
        /// when true, so false leaves them to be inherited rather than switching them off.
        /// </summary>
        public static Independentsoft.Office.Word.Run CreateRun(string text, string fontName, int fontSize,
            bool bold = false, bool italic = false)
        {
            Independentsoft.Office.Word.Run paragraphRun1 = new Independentsoft.Office.Word.Run();
            paragraphRun1.AddText(text);
            paragraphRun1.FontSize = fontSize;
            // Filling both the ASCII and high-ANSI slots makes accented Latin text use the same
            // font. East Asian and complex-script slots are not touched.
            paragraphRun1.AsciiFont = fontName;
            paragraphRun1.HighAnsiFont = fontName;
            if (bold) paragraphRun1.Bold = ExtendedBoolean.True;
            if (italic) paragraphRun1.Italic = ExtendedBoolean.True;
            return paragraphRun1;
        }


        /// <summary>
        /// Unlike the CreateParagraph builders, this one never checks for the checkmark sentinel,
        /// so any text is printed as it is.
        /// </summary>
        public static Paragraph GetParagraph(string text, HorizontalAlignmentType horizontalAlignmentType,
            string fontName, int fontSize = 22, bool bold = false, bool italics = false)
        {
            Independentsoft.Office.Word.Run paragraphRun1 = CreateRun(text, fontName, fontSize, bold, italics);

            Paragraph paragraph1 =
                new Paragraph();
            paragraph1.Add(paragraphRun1);

            paragraph1.HorizontalTextAlignment = horizontalAlignmentType;

            return paragraph1;
        }


        /// <summary>
        /// Colour precedence: an explicit fontColor wins, otherwise blue picks blueRunColor,
        /// otherwise the run keeps its inherited colour. Example: fontColor null and blue false
        /// skips recolouring entirely.
        /// </summary>
        public static Paragraph GetParagraph(string text, HorizontalAlignmentType horizontalAlignmentType,
            string fontName, int fontSize, bool blue, bool bold, Independentsoft.Office.Word.Color fontColor = null)
        {
            Paragraph paragraph = GetParagraph(text, horizontalAlignmentType, fontName, fontSize, bold, false);
            if (fontColor != null || blue) SetParagraphTextColor(paragraph, fontColor ?? blueRunColor);
            return paragraph;
        }

        /// <summary>
        /// Colour and KeepNext in one builder. Unlike the blue-flag GetParagraph, the colour is
        /// assigned without a null check.
        /// </summary>
        public static Paragraph GetParagraph(string text, HorizontalAlignmentType horizontalAlignmentType,
            string fontName, int fontSize, bool bold, bool italic, Independentsoft.Office.Word.Color runColor, bool keepNext)
        {

            Independentsoft.Office.Word.Run paragraphRun1 = CreateRun(text, fontName, fontSize, bold, italic);
            paragraphRun1.Color = new Independentsoft.Office.Word.RunContentColor(runColor);

            Paragraph paragraph1 =
                new Paragraph();
            paragraph1.Add(paragraphRun1);

            paragraph1.HorizontalTextAlignment = horizontalAlignmentType;
            if (keepNext) paragraph1.KeepNext = ExtendedBoolean.True;
            return paragraph1;
        }


        /// <summary>
        /// Delegates with keepNext false.
        /// </summary>
        public static void AddParagraph(this WordDocument doc, string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic, Independentsoft.Office.Word.Color runColor)
        {
            AddParagraph(doc, text, horizontalAlignmentType, fontName, fontSize, bold, italic, runColor, false);
        }

        /// <summary>
        /// Builds the coloured run and paragraph inline instead of through GetParagraph, applies
        /// alignment and optional KeepNext, and appends the paragraph to the document body.
        /// </summary>
        public static void AddParagraph(this WordDocument doc, string text, HorizontalAlignmentType horizontalAlignmentType,
            string fontName, int fontSize, bool bold, bool italic, Independentsoft.Office.Word.Color runColor, bool keepNext)
        {


            Independentsoft.Office.Word.Run paragraphRun1 = CreateRun(text, fontName, fontSize, bold, italic);
            paragraphRun1.Color = new Independentsoft.Office.Word.RunContentColor(runColor);

            Paragraph paragraph1 =
                new Paragraph();
            paragraph1.Add(paragraphRun1);

            paragraph1.HorizontalTextAlignment = horizontalAlignmentType;

            if (keepNext) paragraph1.KeepNext = ExtendedBoolean.True;

            doc.Body.Add(paragraph1);
        }
        /// <summary>
        /// Cell counterpart of the coloured AddParagraph. The new paragraph goes after whatever the
        /// cell already holds.
        /// </summary>
        public static void AddParagraph(this Cell cell, string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic, Independentsoft.Office.Word.Color runColor)
        {

            Independentsoft.Office.Word.Run paragraphRun1 = CreateRun(text, fontName, fontSize, bold, italic);
            paragraphRun1.Color = new Independentsoft.Office.Word.RunContentColor(runColor);

            Paragraph paragraph1 =
                new Paragraph();
            paragraph1.Add(paragraphRun1);

            paragraph1.HorizontalTextAlignment = horizontalAlignmentType;

            cell.Add(paragraph1);
        }


        /// <summary>
        /// All formatting comes from the named paragraph style, because the run has no direct font,
        /// size or colour. styleName is written as the paragraph's style reference and is meant to
        /// match a style ID in the document, such as Heading11, Heading21 or Heading31 from
        /// CreateStyles.
        /// </summary>
        public static void AddParagraph(this WordDocument doc, string text, string styleName)
        {
            Independentsoft.Office.Word.Run paragraphRun1 = new Independentsoft.Office.Word.Run();
            paragraphRun1.AddText(text);

            Paragraph paragraph = new Paragraph();
            paragraph.StyleName = styleName;
            paragraph.Add(paragraphRun1);

            doc.Body.Add(paragraph);
        }

        public static void AddParagraph(this WordDocument doc, string text, string styleName, string fontName)
        {
            AddParagraph(doc, text, styleName, fontName, false, false);
        }

        public static void AddParagraph(this WordDocument doc, string text, string styleName, string fontName, bool italic)
        {
            AddParagraph(doc, text, styleName, fontName, italic, false);
        }

        /// <summary>
        /// Direct font and italic override the style only where they are set. A null or empty
        /// fontName leaves the style's font in force.
        /// </summary>
        public static void AddParagraph(this WordDocument doc, string text, string styleName, string fontName, bool italic, bool keepNext)
        {
            Independentsoft.Office.Word.Run paragraphRun1 = new Independentsoft.Office.Word.Run();
            paragraphRun1.AddText(text);
            if (!string.IsNullOrEmpty(fontName))
            {
                // Set through the run's Fonts object, whereas CreateRun uses the run's AsciiFont
                // and HighAnsiFont properties.
                paragraphRun1.Fonts.AsciiFont = fontName;
                paragraphRun1.Fonts.HighAnsiFont = fontName;             
            }

            if (italic)
            {
                paragraphRun1.Italic = ExtendedBoolean.True;
            }

            Paragraph paragraph = new Paragraph();
            paragraph.StyleName = styleName;
            paragraph.Add(paragraphRun1);

            if (keepNext)
            {
                paragraph.KeepNext = ExtendedBoolean.True;
            }

            doc.Body.Add(paragraph);
        }

        /// <summary>
        /// Sentinel-unaware builder: any text, including "!!checkmark-..." values, becomes a normal
        /// formatted run, and underline is supported.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType,
string fontName, int fontSize, bool bold, bool italic, bool underline)
        {
            Independentsoft.Office.Word.Run paragraphRun1 = CreateRun(text, fontName, fontSize, bold, italic, underline);

            Paragraph paragraph1 = new Paragraph { HorizontalTextAlignment = horizontalAlignmentType };

            paragraph1.Add(paragraphRun1);
            return paragraph1;
        }


        /// <summary>
        /// Sentinel-aware builder used by most cell and row helpers. Null text is treated as empty,
        /// so a null value gives an empty run instead of an exception.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize = 22, bool bold = false, bool italic = false)
        {
            Paragraph paragraph = new Paragraph();
            if (text == null) text = string.Empty;
            Independentsoft.Office.Word.Run paragraphRun1 = null;
            // Exact match only. "!!checkmark-True!!" gives a checkmark, while "!!checkmark-true!!"
            // in lower case falls to the next branch and shows nothing.
            if (text == "!!checkmark-True!!")
            {
                paragraphRun1 = CreateCheckmark(fontSize, bold);
                paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            }
            else if (text.StartsWith("!!checkmark-"))
            {
                // Any other "!!checkmark-" value, such as "!!checkmark-False!!", gives an empty
                // run, so the cell looks blank. Sentinel paragraphs are centred whatever alignment
                // was asked for.
                paragraphRun1 = new Independentsoft.Office.Word.Run();
                paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            }
            else
            {
                paragraphRun1 = CreateRun(text, fontName, fontSize, bold, italic);
                paragraph.HorizontalTextAlignment = horizontalAlignmentType;
            }

            paragraph.Add(paragraphRun1);
            return paragraph;
        }

        /// <summary>
        /// Puts a box glyph in front of the text. A checkBox starting with "!!checkmark-True!!"
        /// gives a checked box, and exactly "!!checkmark" gives an empty box.
        /// </summary>
        public static Paragraph CreateParagraph(string checkBox, string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic)
        {
            Paragraph paragraph = new Paragraph();
            if (text == null) text = string.Empty;
            Independentsoft.Office.Word.Run paragraphRun1 = null;
            // StartsWith is used here, so a value with extra characters after "!!checkmark-True!!"
            // still counts as checked.
            if (checkBox.StartsWith("!!checkmark-True!!"))
            {
                paragraphRun1 = CreateCheckedCheckBox(fontSize, bold);
                paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            }
            else if (checkBox == "!!checkmark")
            {
                paragraphRun1 = CreateCheckbox(fontSize, bold);
                paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            }

            paragraph.Add(paragraphRun1);

            // The text run follows the glyph in the same paragraph. The caller's alignment then
            // replaces the centring set in the branches above, so the final alignment is always
            // horizontalAlignmentType.
            paragraphRun1 = CreateRun(text, fontName, fontSize, bold, italic);
            paragraph.HorizontalTextAlignment = horizontalAlignmentType;
            paragraph.Add(paragraphRun1);
            return paragraph;
        }

        /// <summary>
        /// Draws only a box glyph and never the text. A CheckList form with text starting
        /// "!!checkmark-True!!" gets the checked box, every other case gets the empty box, and the
        /// paragraph is centred either way.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType, string inFormType,
string fontName, int fontSize, bool bold, bool italic)
        {
            Paragraph paragraph = new Paragraph();
            if (text == null) text = string.Empty;
            Independentsoft.Office.Word.Run paragraphRun1 = new Independentsoft.Office.Word.Run();
            // InFormType.CheckList.ToString() gives the enum member's name, so inFormType must
            // carry exactly that name, in the same case.
            if (inFormType == NetworkAssessment.Survey.Model.Survey.InFormType.CheckList.ToString() && text.StartsWith("!!checkmark-True!!"))
            {
                paragraphRun1 = CreateCheckedCheckBox(fontSize, bold);
                paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            }
            else
            {
                paragraphRun1 = CreateCheckbox(fontSize, bold);
                paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            }

            paragraph.Add(paragraphRun1);
            return paragraph;
        }

        /// <summary>
        /// Sentinel-aware like the six-argument builder but without the null guard on text. The
        /// colour goes on whichever run was chosen, including the empty run of a non-True sentinel.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic, Independentsoft.Office.Word.Color runColor)
        {
            Paragraph paragraph = new Paragraph();
            Independentsoft.Office.Word.Run paragraphRun1 = null;
            if (text == "!!checkmark-True!!")
            {
                paragraphRun1 = CreateCheckmark(fontSize, bold);
                paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            }
            else if (text.StartsWith("!!checkmark-"))
            {
                paragraphRun1 = new Independentsoft.Office.Word.Run();
                paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            }
            else
            {
                paragraphRun1 = CreateRun(text, fontName, fontSize, bold, italic);
                paragraph.HorizontalTextAlignment = horizontalAlignmentType;
            }
            // Colouring after the branch lets a checkmark made here take runColor.
            // GetYesNoNaParagraph relies on this for its green tick.
            paragraphRun1.Color = new RunContentColor(runColor);
            paragraph.Add(paragraphRun1);

            return paragraph;
        }

        /// <summary>
        /// Forwards to the Reports.Util builder with the same parameters.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline, string textColor)
        {
            return NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(text, horizontalAlignmentType, bold, italic, underline, textColor);
        }

        /// <summary>
        /// Reorders a colour-first signature into the coloured sentinel-aware builder, with italic
        /// off.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, Independentsoft.Office.Word.Color foregroundColor, bool bold = false)
        {
            return CreateParagraph(text, horizontalAlignmentType, fontName, fontSize, bold, false, foregroundColor);
        }

        /// <summary>
        /// Routes to the blue-flag GetParagraph, so there is no sentinel handling and the
        /// precedence is fontColor, then blue, then inherited.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, Independentsoft.Office.Word.Color fontColor, bool blue, bool bold)
        {
            return GetParagraph(text, horizontalAlignmentType, fontName, fontSize, blue, bold, fontColor);
        }

        /// <summary>
        /// Without a colour this goes to the six-argument builder, and with one to the
        /// seven-argument coloured builder; both handle the checkmark sentinel. Example:
        /// bBold=false, bUseBoldFontForHeading=true and size 14.5f give a bold run at size 14.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, float fontSize, bool bBold, bool bUseBoldFontForHeading, Independentsoft.Office.Word.Color textColor = null)
        {
            bool bold = bBold || bUseBoldFontForHeading;
            return textColor == null ? CreateParagraph(text, horizontalAlignmentType, fontName, (int)fontSize, bold, false)
                : CreateParagraph(text, horizontalAlignmentType, fontName, (int)fontSize, bold, false, textColor);
        }

        /// <summary>
        /// Builds a left-aligned paragraph at size 22 and ties it to numbering instance 1 at
        /// paragraphLevel. Bullet characters and indents come from CreateListStyle, which defines
        /// levels 0 to 5.
        /// </summary>
        public static void AddListParagraph(WordDocument document, string text, int paragraphLevel, string fontName, bool bold = false, string color = null)
        {
            Paragraph paragraph = null;
            // A null or empty colour name leaves the run uncoloured. Otherwise the name goes to
            // the Word Color constructor and the sentinel-aware coloured builder.
            if (string.IsNullOrEmpty(color)) paragraph = CreateParagraph(text, HorizontalAlignmentType.Left, fontName, 22, bold, false);
            else paragraph = CreateParagraph(text, HorizontalAlignmentType.Left, fontName, 22, bold, false, new Independentsoft.Office.Word.Color(color));
            
            // Zero space after each item keeps the bullets close together.
            paragraph.Spacing = new Spacing { After = 0 };
            Independentsoft.Office.Word.Numbering.NumberingReference numItem = new Independentsoft.Office.Word.Numbering.NumberingReference();
            numItem.NumberingLevelID = paragraphLevel;
            // ID 1 is the numbering instance that CreateListStyle registers. No other method here
            // creates one, so a document that never went through CreateListStyle has no definition
            // for this reference.
            numItem.NumberingID = 1;
            paragraph.NumberingReference = numItem;
            document.Body.Add(paragraph);
        }

        /// <summary>
        /// Same walk as the Word-colour overload above, but converts a System.Drawing.Color for
        /// each run. Only direct Run children of the paragraph change.
        /// </summary>
        public static void SetParagraphTextColor(Paragraph p, System.Drawing.Color textColor)
        {
            foreach (var pcontent in p.Content)
            {
                if (pcontent is Independentsoft.Office.Word.Run)
                {
                    Independentsoft.Office.Word.Run run = (Independentsoft.Office.Word.Run)pcontent;
                    run.Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color(textColor));
                }
            }
        }

        #endregion

        #region Table Creation
        /// <summary>
        /// Wraps a ready-made paragraph in a cell, adding it as built so its formatting stays as
        /// the caller made it. Width is in percentage units and shading defaults to Clear.
        /// </summary>
        public static Cell CreateCell(Paragraph paragraph, HorizontalAlignmentType horizontalAlignmentType,
            string fontName, int fontSize, bool bold = false, bool italic = false, int width = 0, ShadingPattern shadingPattern = null)
        {

            Cell topCell = new Cell();
            topCell.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, width);
            // SetCellShade later replaces this whole Shading object when a fill colour is wanted.
            topCell.Shading = new Shading(shadingPattern ?? ShadingPattern.Clear);
            topCell.Add(paragraph);

            return topCell;
        }



        /// <summary>
        /// Coloured cell holding one paragraph from the coloured sentinel-aware builder.
        /// "!!checkmark-True!!" becomes a tick in runColor, and newlines in the text are not split.
        /// </summary>
        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic, int pctWidth, ShadingPattern shadingPattern, Independentsoft.Office.Word.Color runColor)
        {
            Paragraph paragraph = CreateParagraph(text, horizontalAlignmentType, fontName, fontSize, bold, italic, runColor);

            Cell topCell = new Cell();
            topCell.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, pctWidth);
            topCell.Shading = new Shading(shadingPattern);
            topCell.Add(paragraph);

            return topCell;
        }

        /// <summary>
        /// Each Environment.NewLine-separated part becomes its own paragraph. For example "Port 80"
        /// + NewLine + "Port 443" gives a cell with two paragraphs, and each part is checked for
        /// the sentinel on its own.
        /// </summary>
        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic, int pctWidth, ShadingPattern shadingPattern)
        {
            // StringSplitOptions.None keeps empty parts, so an empty string or a doubled newline
            // still gives an empty paragraph for that line. A null text throws here.
            string[] textArray = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

            Cell topCell = new Cell();
            topCell.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, pctWidth);
            topCell.Shading = new Shading(shadingPattern);
            foreach (string line in textArray)
            {
                Paragraph paragraph = CreateParagraph(line, horizontalAlignmentType, fontName, fontSize, bold, italic);
                topCell.Add(paragraph);
            }


            return topCell;
        }


        /// <summary>
        /// Same as the shaded overload with Clear shading.
        /// </summary>
        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic, int pctWidth)
        {
            return CreateCell(text, horizontalAlignmentType, fontName, fontSize, bold, italic, pctWidth, ShadingPattern.Clear);
        }


        /// <summary>
        /// With a null colour the text takes the newline-splitting path; with a colour it takes the
        /// single-paragraph coloured path. Whether lines are split therefore depends on whether a
        /// colour was given.
        /// </summary>
        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold = false, bool italic = false, int width = 0, Independentsoft.Office.Word.Color foregroundColor = null)
        {
            return foregroundColor == null ? CreateCell(text, horizontalAlignmentType, fontName, fontSize, bold, italic, width, ShadingPattern.Clear)
                : CreateCell(text, horizontalAlignmentType, fontName, fontSize, bold, italic, width, ShadingPattern.Clear, foregroundColor);
        }

        /// <summary>
        /// Forwards to the Reports.Util cell builder, which owns the string cell-alignment
        /// handling.
        /// </summary>
        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline, int pctWidth, string cellAlignment)
        {
            return NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(text, horizontalAlignmentType, bold, italic, underline, pctWidth, cellAlignment);
        }

        /// <summary>
        /// Only a CheckList form with text starting "!!checkmark" gets box glyphs. Other form
        /// types, and checklist cells with ordinary text, use the sentinel-aware text builder,
        /// where "!!checkmark-True!!" becomes a tick, not a box.
        /// </summary>
        public static Cell CreateCell(String inFormType, string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic, int pctWidth, ShadingPattern shadingPattern)
        {
            Paragraph paragraph;
            Cell topCell = new Cell();
            topCell.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, pctWidth);
            topCell.Shading = new Shading(shadingPattern);
            if (inFormType == NetworkAssessment.Survey.Model.Survey.InFormType.CheckList.ToString() && text.StartsWith("!!checkmark"))
            {
                paragraph = CreateParagraph(text, horizontalAlignmentType, inFormType, fontName, fontSize, bold, italic);
                topCell.Add(paragraph);
            }
            else
            {
                paragraph = CreateParagraph(text, horizontalAlignmentType, fontName, fontSize, bold, italic);
                topCell.Add(paragraph);
            }


            return topCell;
        }



        /// <summary>
        /// Same as the single-paragraph text cell, but the width is in points, not percent, and the
        /// text is not split on newlines.
        /// </summary>
        public static Cell CreateCellWithPointWidth(string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic, int pointWidth, ShadingPattern shadingPattern)
        {
            Paragraph paragraph = CreateParagraph(text, horizontalAlignmentType, fontName, fontSize, bold, italic);
            Cell topCell = new Cell();
            topCell.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, pointWidth);
            topCell.Shading = new Shading(shadingPattern);
            topCell.Add(paragraph);

            return topCell;
        }

        /// <summary>
        /// Rows come from parallel arrays: contents[i] uses element i of the alignment and width
        /// arrays, so both must be at least as long as contents or the indexing throws.
        /// </summary>
        public static Row CreateRow(Paragraph[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern, VerticalAlignmentType cellVerticalAlignmentType)
        {

            Row topRow = new Row();
            int index = 0;
            foreach (var content in contents)
            {
                // Arguments are evaluated left to right, so the alignment is read at the current
                // index and the post-increment on the width then moves index to the next column.
                Cell cell1 = CreateCell(content, horizontalAlignmentTypes[index],
                    fontName, fontSize, bold, italic, pctWidth[index++], shadingPattern);
                // Every cell in the row gets the same vertical alignment.
                cell1.VerticalAlignment = cellVerticalAlignmentType;
                topRow.Add(cell1);

            }
            return topRow;
        }



        /// <summary>
        /// Each string becomes a cell coloured with runColor through the single-paragraph
        /// CreateCell, so newlines in a value stay inside one paragraph.
        /// </summary>
        public static Row CreateRow(string[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern, Independentsoft.Office.Word.Color runColor)
        {

            Row topRow = new Row();
            int index = 0;
            foreach (var content in contents)
            {
                Cell cell1 = CreateCell(content, horizontalAlignmentTypes[index],
                    fontName, fontSize, bold, italic, pctWidth[index++], shadingPattern, runColor);
                topRow.Add(cell1);

            }
            return topRow;
        }

        /// <summary>
        /// Same as the vertically aligned Paragraph[] overload, minus vertical alignment. The given
        /// paragraphs go into the cells as they are.
        /// </summary>
        public static Row CreateRow(Paragraph[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern)
        {

            Row topRow = new Row();
            int index = 0;
            foreach (var content in contents)
            {
                Cell cell1 = CreateCell(content, horizontalAlignmentTypes[index],
                    fontName, fontSize, bold, italic, pctWidth[index++], shadingPattern);
                topRow.Add(cell1);

            }
            return topRow;
        }

        /// <summary>
        /// Per-column font, size, bold and italic arrays share contents' index. Here index is
        /// advanced after each cell is added instead of inside the call.
        /// </summary>
        public static Row CreateRow(Paragraph[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string[] fontName, int[] fontSize, bool[] bold, bool[] italic, int[] pctWidth, ShadingPattern shadingPattern)
        {
            Row topRow = new Row();

            int index = 0;
            foreach (var content in contents)
            {
                Cell cell1 = CreateCell(content, horizontalAlignmentTypes[index],
                    fontName[index], fontSize[index], bold[index], italic[index], pctWidth[index], shadingPattern);
                topRow.Add(cell1);
                index++;
            }
            return topRow;
        }

        /// <summary>
        /// Each string goes through the newline-splitting CreateCell, so a value containing NewLine
        /// gives several paragraphs in its cell.
        /// </summary>
        public static Row CreateRow(string[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern)
        {
            Row topRow = new Row();

            int index = 0;
            foreach (var content in contents)
            {
                Cell cell1 = CreateCell(content, horizontalAlignmentTypes[index],
                    fontName, fontSize, bold, italic, pctWidth[index], shadingPattern);
                topRow.Add(cell1);
                index++;
            }
            return topRow;
        }

        public static Row CreateRow(string[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, Independentsoft.Office.Word.Color runColor)
        {
            Row topRow = new Row();
            // A counted loop over contents.Length. Shading is fixed to Clear and every cell gets
            // runColor.
            for (int index = 0; index < contents.Length; index++)
                topRow.Add(CreateCell(contents[index], horizontalAlignmentTypes[index], fontName, fontSize, bold, italic, pctWidth[index], ShadingPattern.Clear, runColor));
            return topRow;
        }

        /// <summary>
        /// Passes inFormType to every cell, so on a checklist form any cell whose text starts with
        /// "!!checkmark" becomes a box glyph.
        /// </summary>
        public static Row CreateRow(string inFormType, string[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern)
        {
            Row topRow = new Row();

            int index = 0;
            foreach (var content in contents)
            {
                Cell cell1 = CreateCell(inFormType, content, horizontalAlignmentTypes[index],
                    fontName, fontSize, bold, italic, pctWidth[index++], shadingPattern);
                topRow.Add(cell1);

            }
            return topRow;
        }

        /// <summary>
        /// Per-column formatting, with newline splitting inside each cell.
        /// </summary>
        public static Row CreateRow(string[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string[] fontName, int[] fontSize, bool[] bold, bool[] italic, int[] pctWidth, ShadingPattern shadingPattern)
        {
            Row topRow = new Row();

            int index = 0;
            foreach (var content in contents)
            {
                Cell cell1 = CreateCell(content, horizontalAlignmentTypes[index],
                    fontName[index], fontSize[index], bold[index], italic[index], pctWidth[index], shadingPattern);
                topRow.Add(cell1);
                index++;
            }
            return topRow;
        }



        /// <summary>
        /// One horizontal alignment and one vertical alignment for all cells, with per-column
        /// widths.
        /// </summary>
        public static Row CreateRow(string[] contents, HorizontalAlignmentType horizontalAlignmentType,
string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern, VerticalAlignmentType cellVerticalAlignmentType)
        {

            Row topRow = new Row();
            int index = 0;
            foreach (var content in contents)
            {
                Cell cell1 = CreateCell(content, horizontalAlignmentType,
                    fontName, fontSize, bold, italic, pctWidth[index++], shadingPattern);
                cell1.VerticalAlignment = cellVerticalAlignmentType;
                topRow.Add(cell1);

            }
            return topRow;
        }


        /// <summary>
        /// Truncates the float size and binds to the overload below, which turns a null shading
        /// into Clear.
        /// </summary>
        public static Row CreateRow(string[] contents, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, float fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern)
        {
            return CreateRow(contents, horizontalAlignmentType, fontName, (int)fontSize, bold, italic, pctWidth, shadingPattern);
        }

        /// <summary>
        /// A null shading pattern becomes Clear before CreateCell is called, so callers may omit
        /// it.
        /// </summary>
        public static Row CreateRow(string[] contents, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern = null)
        {

            Row topRow = new Row();
            int index = 0;
            foreach (var content in contents)
            {
                Cell cell1 = CreateCell(content, horizontalAlignmentType,
                    fontName, fontSize, bold, italic, pctWidth[index++], shadingPattern ?? ShadingPattern.Clear);
                topRow.Add(cell1);

            }
            return topRow;
        }

        /// <summary>
        /// With ignoreFirstRowColor set, column 0 is built without runColor and keeps the inherited
        /// colour. For example {"Host","Open","Closed"} in red gives "Host" uncoloured and the
        /// other two red. Column 0 also takes the newline-splitting path while the others do not.
        /// </summary>
        public static Row CreateRow(string[] contents, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern, Independentsoft.Office.Word.Color runColor,
    bool ignoreFirstRowColor)
        {

            Row topRow = new Row();
            int index = 0;
            Cell cell1 = null;

            foreach (var content in contents)
            {
                if (ignoreFirstRowColor && index == 0)
                    cell1 = CreateCell(content, horizontalAlignmentType,
                        fontName, fontSize, bold, italic, pctWidth[index++], shadingPattern);
                else cell1 = CreateCell(content, horizontalAlignmentType,
                    fontName, fontSize, bold, italic, pctWidth[index++], shadingPattern, runColor);
                topRow.Add(cell1);

            }
            return topRow;
        }



        /// <summary>
        /// Appends a row, marks it as the table's header row, and shades all of its cells with a
        /// fixed RGB grey.
        /// </summary>
        public static void AddHeaderRowToTable(Table table, string[] contents, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth)
        {
            Row row = AddRowToTable(table, contents, HorizontalAlignmentType.Left, fontName, fontSize, false, false, pctWidth, ShadingPattern.Clear);
            #region Formating
            // A header row is repeated by Word at the top of each page the table runs onto.
            row.Header = ExtendedBoolean.True;
            Color headerRowColor = Color.FromArgb(213, 213, 213); ;
            // Count - 1 points at the row appended just above, because table.Add puts it last.
            // This relies on nothing else being added to the table between the two calls.
            SetRowColor(table, table.Content.Count - 1, headerRowColor);
            #endregion
        }

        /// <summary>
        /// Extension form that builds a row with one shared alignment and appends it. The returned
        /// Row is the object now in the table, so later formatting applied to it shows up in the
        /// document.
        /// </summary>
        public static Row AddRowToTable(this Table table, string[] contents, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern = null)
        {
            Row row = CreateRow(contents, horizontalAlignmentType, fontName, fontSize, bold, italic, pctWidth, shadingPattern ?? ShadingPattern.Clear);
            table.Add(row);
            return row;
        }

        /// <summary>
        /// Fills in Clear shading. widths needs an entry for each content string, because CreateRow
        /// indexes it column by column.
        /// </summary>
        public static Row AddRowToTable(Table table, string[] contents, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool fontBold = false, bool italics = false, int[] widths = null)
        {
            return AddRowToTable(table, contents, horizontalAlignmentType, fontName, fontSize, fontBold, italics, widths, ShadingPattern.Clear);
        }

        /// <summary>Heading rows are bold when useBoldFontForHeading is set.</summary>
        public static Row AddRowToTable(Table table, string[] contents, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, float fontSize, bool bBold, bool useBoldFontForHeading, int[] widths, ShadingPattern shadingPattern = null)
        {
            // Bold if either flag is set. The float size is truncated, and a null shading is
            // turned into Clear by the overload called here.
            return AddRowToTable(table, contents, horizontalAlignmentType, fontName, (int)fontSize, bBold || useBoldFontForHeading, false, widths, shadingPattern);
        }

        /// <summary>
        /// Array-alignment form with Clear shading.
        /// </summary>
        public static Row AddRowToTable(Table table, string[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, bool fontBold = false, bool italics = false, int[] widths = null)
        {
            return AddRowToTable(table, contents, horizontalAlignmentTypes, fontName, fontSize, fontBold, italics, widths, ShadingPattern.Clear);
        }

        /// <summary>
        /// Plain text with one shared alignment and Clear shading.
        /// </summary>
        public static Row AddRowToTable(Table table, string[] contents, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, int[] width)
        {
            return AddRowToTable(table, contents, horizontalAlignmentType, fontName, fontSize, false, false, width, ShadingPattern.Clear);
        }

        /// <summary>
        /// Plain text with per-column alignment and Clear shading.
        /// </summary>
        public static Row AddRowToTable(Table table, string[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, int[] width)
        {
            return AddRowToTable(table, contents, horizontalAlignmentTypes, fontName, fontSize, false, false, width, ShadingPattern.Clear);
        }

        /// <summary>
        /// Truncates the size and leaves a null shading to the int overload, which turns it into
        /// Clear.
        /// </summary>
        public static Row AddRowToTable(Table table, string[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, float fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern = null)
        {
            return AddRowToTable(table, contents, horizontalAlignmentTypes, fontName, (int)fontSize, bold, italic, pctWidth, shadingPattern);
        }





        /// <summary>
        /// Per-column font, size, bold and italic; null shading becomes Clear.
        /// </summary>
        public static Row AddRowToTable(Table table, string[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string[] fontName, int[] fontSize, bool[] bold, bool[] italic, int[] pctWidth, ShadingPattern shadingPattern = null)
        {
            Row row = CreateRow(contents, horizontalAlignmentTypes, fontName, fontSize, bold, italic, pctWidth, shadingPattern ?? ShadingPattern.Clear);
            table.Add(row);
            return row;
        }


        /// <summary>
        /// Array-alignment extension form; null shading becomes Clear, and each value goes through
        /// the newline-splitting cell builder.
        /// </summary>
        public static Row AddRowToTable(this Table table, string[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern = null)
        {
            Row row = CreateRow(contents, horizontalAlignmentTypes, fontName, fontSize, bold, italic, pctWidth, shadingPattern ?? ShadingPattern.Clear);
            table.Add(row);
            return row;
        }

        /// <summary>
        /// Checklist-aware row: inFormType decides whether "!!checkmark" cells become box glyphs.
        /// </summary>
        public static Row AddRowToTable(Table table, String inFormType, string[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern = null)
        {
            Row row = CreateRow(inFormType, contents, horizontalAlignmentTypes, fontName, fontSize, bold, italic, pctWidth, shadingPattern ?? ShadingPattern.Clear);
            table.Add(row);
            return row;
        }


        /// <summary>
        /// Row built from ready-made paragraphs; null shading becomes Clear.
        /// </summary>
        public static Row AddRowToTable(Table table, Paragraph[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern = null)
        {
            Row row = CreateRow(contents, horizontalAlignmentTypes, fontName, fontSize, bold, italic, pctWidth, shadingPattern ?? ShadingPattern.Clear);
            table.Add(row);
            return row;
        }

        /// <summary>The extension form; a simple-name call under "using static" binds the overload above.</summary>
        public static Row AddRowToTable(this Table table, Paragraph[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth)
        {
            // Shading is fixed to Clear.
            return AddRowToTable(table, contents, horizontalAlignmentTypes, fontName, fontSize, bold, italic, pctWidth, ShadingPattern.Clear);
        }

        /// <summary>
        /// Per-column formatting for ready-made paragraphs.
        /// </summary>
        public static Row AddRowToTable(Table table, Paragraph[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
string[] fontName, int[] fontSize, bool[] bold, bool[] italic, int[] pctWidth, ShadingPattern shadingPattern = null)
        {
            Row row = CreateRow(contents, horizontalAlignmentTypes, fontName, fontSize, bold, italic, pctWidth, shadingPattern ?? ShadingPattern.Clear);
            table.Add(row);
            return row;
        }

        /// <summary>
        /// The only AddRowToTable that sets cell vertical alignment. The shading is passed through
        /// without a null check.
        /// </summary>
        public static Row AddRowToTable(Table table, Paragraph[] contents, HorizontalAlignmentType[] horizontalAlignmentTypes,
    string fontName, int fontSize, bool bold, bool italic, int[] pctWidth, ShadingPattern shadingPattern, VerticalAlignmentType cellVerticalAlignmentType)
        {
            Row row = CreateRow(contents, horizontalAlignmentTypes, fontName, fontSize, bold, italic, pctWidth, shadingPattern, cellVerticalAlignmentType);
            table.Add(row);
            return row;
        }
        #endregion

        #region Images
        /// <summary>
        /// Puts the drawing object in its own centred paragraph at the end of the body.
        /// </summary>
        public static void AddDrawingObject(WordDocument doc, DrawingObject drawingObject)
        {
            Independentsoft.Office.Word.Run paragraphRun1 = new Independentsoft.Office.Word.Run();

            paragraphRun1.Add(drawingObject);

            Paragraph paragraph = new Paragraph();

            paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            paragraph.Add(paragraphRun1);

            doc.Body.Add(paragraph);
        }
        #endregion

        #region EmptyParagraph

        /// <summary>
        /// A zero or negative count adds nothing.
        /// </summary>
        public static void AddEmptyParagraph(this WordDocument doc, int times)
        {
            for (int i = 0; i < times; i++)
                AddEmptyParagraph(doc);
        }

        /// <summary>
        /// An empty paragraph acts as a blank line in the body.
        /// </summary>
        public static void AddEmptyParagraph(this WordDocument doc)
        {
            Paragraph paragraph = new Paragraph();
            doc.Body.Add(paragraph);
        }

        /// <summary>
        /// Cell counterpart; a zero or negative count adds nothing.
        /// </summary>
        public static void AddEmptyParagraph(this Cell cell, int times)
        {
            for (int i = 0; i < times; i++)
                AddEmptyParagraph(cell);
        }

        /// <summary>
        /// Appends one empty paragraph after the cell's current content.
        /// </summary>
        public static void AddEmptyParagraph(this Cell cell)
        {
            Paragraph paragraph = new Paragraph();
            cell.Add(paragraph);
        }
        #endregion

        #region PageBreaks
        /// <summary>
        /// Counts runs among the document's content elements whose serialized XML is exactly one
        /// page break on its own. A run that holds a break plus text, or a break serialized any
        /// other way, is not counted.
        /// </summary>
        public static int GetPageBreaks(WordDocument doc)
        {
            int rtn = 0;

            foreach (var item in doc.GetContentElements())
            {
                if (item is Independentsoft.Office.Word.Run)
                {
                    Independentsoft.Office.Word.Run run = (Independentsoft.Office.Word.Run)(object)item;
                    if (run.ToString() == "<w:r><w:br w:type=\"page\"/></w:r>")
                    {
                        rtn++;
                    }
                }
            }

            return rtn;
        }

        /// <summary>
        /// Page-break step for reports split into several files. When the paragraph count reaches
        /// pcm.ChunkSize, the manager saves the current document and the caller's variable, passed
        /// by ref, is switched to a fresh document.
        /// </summary>
        public static void AddChunkablePageBreak(ref WordDocument doc, PageChunkManager pcm)
        {
            // The threshold is counted in paragraphs from GetParagraphs, not in pages or breaks.
            int count = doc.GetParagraphs().Count();
            //if adding an additional page break would put us over the top, save this chunk and start a new one
            if (count >= pcm.ChunkSize)
            {
                // Saving happens before the switch, so the manager receives the finished chunk.
                // For example, with ChunkSize 400 and 400 paragraphs, this call saves them and
                // leaves the caller holding an empty document.
                pcm.SaveChunk(doc);
                WordDocument newDoc = new WordDocument();
                // The new document gets the old one's header, footer and style definitions, so the
                // next chunk has the same page furniture and named styles.
                newDoc.Body.Footer = doc.Body.Footer;
                newDoc.Body.Header = doc.Body.Header;
                newDoc.StyleDefinitions = doc.StyleDefinitions;
                // Because doc is a ref parameter, this reassignment replaces the caller's
                // variable. No break paragraph is written in this branch; the start of the new
                // file separates the pages.
                doc = null;
                doc = newDoc;
            }
            else
            {
                //otherwise just add the break (don't bother checking for a previous break)
                Independentsoft.Office.Word.Paragraph breakParagraph = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run breakAtom = new Independentsoft.Office.Word.Run();
                breakAtom.AddBreak(BreakType.Page);
                breakParagraph.Add(breakAtom);
                doc.Body.Add(breakParagraph);
            }
        }

        /// <summary>
        /// Adds a page break as its own paragraph, without any chunk check.
        /// </summary>
        public static void AddPageBreak(WordDocument doc)
        {
            Independentsoft.Office.Word.Paragraph breakParagraph = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run breakAtom = new Independentsoft.Office.Word.Run();
            breakAtom.AddBreak(BreakType.Page);
            breakParagraph.Add(breakAtom);
            doc.Body.Add(breakParagraph);
        }

        #endregion

        /// <summary>
        /// Sets a column span on the cell at row, col. Any failure, such as an index out of range
        /// or an item that is not a Row or Cell, is swallowed and the table is left as it was.
        /// </summary>
        public static void CellGridSpan(Table table, int row, int col, int gridSpan)
        {
            try
            {
                Row aRow = (Row)table.Content[row];
                Cell aCell = (Cell)aRow.Content[col];
                // GridSpan is how many grid columns this cell covers. The other cells in the row
                // are not removed here.
                aCell.GridSpan = gridSpan;
            }

            catch
            {
            }
        }

        /// <summary>
        /// Adds a paragraph with a plain lead-in run followed by a link to a bookmark inside the
        /// document. Both runs use DefaultFontName at size 22, and the link run takes
        /// hyperLinkColor.
        /// </summary>
        public static void AddHyperlinkToBookmark(WordDocument doc, string bookmarkId,
            string hyperlinkText, string nonHyperlinkText, string fontName, int fontSize)
        {
            Paragraph p = new Paragraph();
            p.Spacing = new Spacing { After = 0 };
            Independentsoft.Office.Word.Run nonHyperLinkParagraph = new Independentsoft.Office.Word.Run();
            Text nonHyperlinkTextContent = new Text(nonHyperlinkText)
            {
                PreserveSpace = true
            };
            nonHyperLinkParagraph.Add(nonHyperlinkTextContent);
            nonHyperLinkParagraph.AsciiFont = DefaultFontName;
            nonHyperLinkParagraph.FontSize = 22;
            p.Add(nonHyperLinkParagraph);

            Independentsoft.Office.Word.Run para = new Independentsoft.Office.Word.Run();
            // Anchor names a bookmark in this document instead of a URL. It has to match a
            // BookmarkStart name, as written by AddBookmark, for the jump to land.
            Hyperlink hpl = new Hyperlink
            {
                History = ExtendedBoolean.True,
                Anchor = bookmarkId,
                ToolTip = "Jump to " + hyperlinkText
            };

            RunProperties rp = new RunProperties();
            Text t = new Text(hyperlinkText);
            para.Color = new Independentsoft.Office.Word.RunContentColor(hyperLinkColor);
            para.Add(t);
            para.AsciiFont = DefaultFontName;
            para.FontSize = 22;
            hpl.Add(para);
            p.Add(hpl);

            doc.Body.Add(p);
        }

        /// <summary>
        /// Inserts a zero-length bookmark, a start followed at once by an end with the same id,
        /// directly in the body. It marks the position between the previous and the next body
        /// element.
        /// </summary>
        public static void AddBookmark(WordDocument doc, string bookmarkId, long id)
        {
            BookmarkStart bookmarkStart = new BookmarkStart();
            bookmarkStart.Name = bookmarkId;
            bookmarkStart.ID = id;

            doc.Body.Add(bookmarkStart);

            BookmarkEnd bookmarkEnd = new BookmarkEnd();
            // The end element is paired with its start by id, not by name, so each id should be
            // used by only one bookmark in the document.
            bookmarkEnd.ID = id;

            doc.Body.Add(bookmarkEnd);
        }

        /// <summary>
        /// Same as the id overload, but the id comes from the name's string hash made non-negative;
        /// a hash of -5381 becomes 5381.
        /// </summary>
        public static void AddBookmark(string bookmarkName, WordDocument document)
        {
            BookmarkStart bookmarkStart = new BookmarkStart();
            bookmarkStart.Name = bookmarkName;
            // The same name gives the same hash within one process, but different names can share
            // a hash.
            int hashcode = bookmarkName.GetHashCode();
            if (hashcode < 0)
            {
                hashcode = 0 - hashcode;
            }
            bookmarkStart.ID = hashcode;

            document.Body.Add(bookmarkStart);

            BookmarkEnd bookmarkEnd = new BookmarkEnd();
            bookmarkEnd.ID = hashcode;

            document.Body.Add(bookmarkEnd);
        }

        public static void AddHyperlinkToBookmark(string bookmarkId,
            string hyperlinkText, string nonHyperlinkText,
            WordDocument document)
        {
            AddHyperlinkToBookmark(bookmarkId, hyperlinkText, nonHyperlinkText, document, 0);
        }

        /// <summary>
        /// A positive indention adds a left indent with a 360 hanging indent, for example 720 gives
        /// left 720 and hanging 360. Zero or a negative value leaves the paragraph unindented.
        /// </summary>
        public static void AddHyperlinkToBookmark(string bookmarkId,
    string hyperlinkText, string nonHyperlinkText,
    WordDocument document, int indention)
        {
            Paragraph p = new Paragraph();
            p.Spacing = new Spacing { After = 0 };
            if (indention > 0)
            {
                p.Indentation = new Indentation();
                p.Indentation.Left = indention;
                p.Indentation.Hanging = 360;
            }
            // The link colour is given both as a fixed value and as the Hyperlink theme colour, so
            // the theme colour is named together with an explicit value.
            Independentsoft.Office.Word.Color hyperlinkColor = new Independentsoft.Office.Word.Color("000022");

            Independentsoft.Office.Word.Run nonHyperLinkParagraph = new Independentsoft.Office.Word.Run();
            Text nonHyperlinkTextContent = new Text(nonHyperlinkText)
            {
                PreserveSpace = true
            };
            nonHyperLinkParagraph.Add(nonHyperlinkTextContent);
            // The lead-in run has no font or size of its own, unlike the WordDocument-first
            // overload, so it takes the document defaults.
            p.Add(nonHyperLinkParagraph);

            Independentsoft.Office.Word.Run para = new Independentsoft.Office.Word.Run();
            para.Color = new RunContentColor(hyperlinkColor, ThemeColor.Hyperlink);
            Hyperlink hpl = new Hyperlink
            {
                History = ExtendedBoolean.True,
                Anchor = bookmarkId,
                ToolTip = "Jump to " + hyperlinkText
            };

            Text t = new Text(hyperlinkText);
            para.Add(t);
            hpl.Add(para);
            p.Add(hpl);

            document.Body.Add(p);
        }

        /// <summary>
        /// Writes one table-of-contents line: plain lead-in text followed by a link to bookmarkId,
        /// both at the given font and size, with the link in the same theme hyperlink colour as the
        /// other bookmark links.
        /// </summary>
        public static void AddTableOfContentsLine(WordDocument doc, string nonLinkText, string linkText,
            string fontName, int fontSize,
            string bookmarkId)
        {
            Paragraph paragraph1 =
             new Paragraph();

            Independentsoft.Office.Word.Run run = null;

            run = CreateRun(nonLinkText, fontName, fontSize, false, false);
            paragraph1.HorizontalTextAlignment = HorizontalAlignmentType.Left;
            paragraph1.Add(run);


            Independentsoft.Office.Word.Color hyperlinkColor = new Independentsoft.Office.Word.Color("000022");

            Independentsoft.Office.Word.Run run1 = CreateRun(linkText, fontName, fontSize, false, false);
            run1.Color = new RunContentColor(hyperlinkColor, ThemeColor.Hyperlink);
            Hyperlink hyperlink = new Hyperlink();
            hyperlink.History = ExtendedBoolean.True;
            hyperlink.Anchor = bookmarkId;
            hyperlink.Add(run1);
            hyperlink.ToolTip = "Jump to " + linkText;
            paragraph1.Add(hyperlink);
            doc.Body.Add(paragraph1);
        }



        /// <summary>
        /// Sets per-cell margin overrides on all four sides in the library's point unit. As in
        /// CellGridSpan, a bad index or a wrong element type is swallowed and nothing changes.
        /// </summary>
        public static void CellPadding(Table table, int row, int col, int left, int right, int top, int bottom)
        {
            try
            {
                Row aRow = (Row)table.Content[row];
                Cell aCell = (Cell)aRow.Content[col];
                aCell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, left);
                aCell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, right);
                aCell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, top);
                aCell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, bottom);
            }
            catch
            {

            }
        }

        /// <summary>
        /// One paragraph per array element, through the sentinel-aware builder, each added after
        /// the cell's existing content.
        /// </summary>
        public static void AddParagraphToCell(Cell cell, string[] contents, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italics)
        {
            foreach (var content in contents)
            {
                Paragraph paragraph = CreateParagraph(content, horizontalAlignmentType,
                    fontName, fontSize, bold, italics);
                cell.Add(paragraph);
            }
        }

        /// <summary>
        /// Appends the runs from GetRunsForItems in order, which writes an English list inside an
        /// existing paragraph.
        /// </summary>
        public static void AddRunForItems(Paragraph paragraph, List<string> itemList,
            string fontName, int fontSize, bool underline)
        {
            List<Independentsoft.Office.Word.Run> runList = GetRunsForItems(itemList, fontName, fontSize, underline);

            foreach (var run in runList)
            {
                paragraph.Add(run);
            }


        }

        /// <summary>
        /// Joins items as English prose: ["a","b","c"] gives a, ", ", b, " and ", c. Two items give
        /// "a and b", one item gives just that item, and an empty list gives no runs. Only the item
        /// runs are underlined when asked; separators never are.
        /// </summary>
        public static List<Independentsoft.Office.Word.Run> GetRunsForItems(List<string> itemList,
            string fontName, int fontSize, bool underline)
        {
            List<Independentsoft.Office.Word.Run> rtn = new List<Independentsoft.Office.Word.Run>();
            for (int i = 0; i < itemList.Count; i++)
            {
                string item = itemList[i];
                if (i == 0)
                {
                    Independentsoft.Office.Word.Run run1 = CreateRun(item, fontName, fontSize, false, false, underline);
                    rtn.Add(run1);
                }
                else if (i == itemList.Count - 1)
                {
                    Independentsoft.Office.Word.Run run1 = CreateRun(" and ", fontName, fontSize, false, false, false);
                    rtn.Add(run1);
                    run1 = CreateRun(item, fontName, fontSize, false, false, underline);
                    rtn.Add(run1);
                }
                else
                {
                    Independentsoft.Office.Word.Run run1 = CreateRun(", ", fontName, fontSize, false, false, false);
                    rtn.Add(run1);
                    run1 = CreateRun(item, fontName, fontSize, false, false, underline);

                    rtn.Add(run1);
                }

            }
            return rtn;
        }

        /// <summary>
        /// Uses the image's own pixel width and height as the display size, and PNG encoding.
        /// </summary>
        public static Paragraph GetParagraphFromImage(System.Drawing.Image bmp,
            HorizontalAlignmentType horizontalAlignmentType = HorizontalAlignmentType.Center)
        {
            return GetParagraphFromImage(bmp, bmp.Width, bmp.Height, horizontalAlignmentType, ImageFormat.Png);
        }

        public static Paragraph GetParagraphFromImage(System.Drawing.Image bmp, int width, int height,
            HorizontalAlignmentType horizontalAlignmentType = HorizontalAlignmentType.Center)
        {
            return GetParagraphFromImage(bmp, width, height, horizontalAlignmentType, ImageFormat.Png);
        }

        /// <summary>
        /// Encodes the image into memory in imageFormat and hands the bytes, with the requested
        /// width and height, to Graphics.GetPicture. The displayed size comes from width and
        /// height, not from the image itself.
        /// </summary>
        public static Paragraph GetParagraphFromImage(System.Drawing.Image bmp, int width, int height,
    HorizontalAlignmentType horizontalAlignmentType, ImageFormat imageFormat)
        {
            Paragraph paragraph = new Paragraph();
            paragraph.HorizontalTextAlignment = horizontalAlignmentType;

            MemoryStream stream = new MemoryStream();
            bmp.Save(stream, imageFormat);

            stream.Flush();
            // ToArray returns the whole buffer whatever the stream position is, so no rewind is
            // needed after Save.
            byte[] bytes = stream.ToArray();
            DrawingObject drawingObject = Graphics.GetPicture(bytes, width, height);
            Independentsoft.Office.Word.Run run1 = new Independentsoft.Office.Word.Run();
            
            run1.Add(drawingObject);
            paragraph.Add(run1);

            return paragraph;
        }

        /// <summary>
        /// Left alignment and PNG encoding by default.
        /// </summary>
        public static Independentsoft.Office.Word.Run GetRunFromImage(System.Drawing.Image bmp, int width, int height)
        {
            return GetRunFromImage(bmp, width, height, HorizontalAlignmentType.Left);
        }

        /// <summary>
        /// PNG encoding by default.
        /// </summary>
        public static Independentsoft.Office.Word.Run GetRunFromImage(System.Drawing.Image bmp, int width, int height,
            HorizontalAlignmentType horizontalAlignmentType)
        {
            return GetRunFromImage(bmp, width, height, horizontalAlignmentType, ImageFormat.Png);
        }

        /// <summary>
        /// Returns the picture run on its own so a caller can place it next to text in its own
        /// paragraph.
        /// </summary>
        public static Independentsoft.Office.Word.Run GetRunFromImage(System.Drawing.Image bmp, int width, int height,
    HorizontalAlignmentType horizontalAlignmentType, ImageFormat imageFormat)
        {
            MemoryStream stream = new MemoryStream();
            bmp.Save(stream, imageFormat);

            stream.Flush();
            byte[] bytes = stream.ToArray();
            DrawingObject drawingObject = Graphics.GetPicture(bytes, width, height);
            Independentsoft.Office.Word.Run run1 = new Independentsoft.Office.Word.Run();

            run1.Add(drawingObject);

            return run1;
        }

        /// <summary>
        /// With a text colour, shades every cell of the row and recolours every run. Each cell item
        /// is cast to Paragraph and each paragraph item to Run, so the first item of another kind
        /// throws, the catch swallows it, and cells already processed stay changed.
        /// </summary>
        public static void SetRowColor(Table table, int rowIndex, Color rowColor, String textColor = null)
        {
            if (textColor == null)
            {
                // A null textColor only shades, through the overload that neither recolours text
                // nor catches errors.
                SetRowColor(table, rowIndex, rowColor);
                return;
            }
            try
            {
                Row aRow = (Row)table.Content[rowIndex];
                foreach (Cell cell in aRow.Content)
                {
                    SetCellShade(cell, rowColor);
                    foreach (var cellContent in cell.Content)
                    {
                        foreach (var paraContent in ((Paragraph)cellContent).Content)
                        {
                            ((Independentsoft.Office.Word.Run)paraContent).Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color(textColor));
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shades every cell of a row the caller already holds.
        /// </summary>
        public static void SetRowColor(Row tableRow, Color rowColor)
        {
            foreach (Cell cell in tableRow.Content)
            {
                SetCellShade(cell, rowColor);
            }

        }

        /// <summary>
        /// Extension form that finds the row by index. A bad index or a non-Row item throws, since
        /// there is no catch.
        /// </summary>
        public static void SetRowColor(this Table table, int rowIndex, Color rowColor)
        {
            Row aRow = (Row)table.Content[rowIndex];
            foreach (Cell cell in aRow.Content)
            {
                SetCellShade(cell, rowColor);
            }
        }

        /// <summary>
        /// Same as the coloured overload, with black borders.
        /// </summary>
        public static void SetRowBorders(Row row, bool hasTopBorder, bool hasRightBorder, bool hasBottomBorder, bool hasLeftBorder)
        {
            SetRowBorders(row, hasTopBorder, hasRightBorder, hasBottomBorder, hasLeftBorder, Color.Black) ;

        }

        /// <summary>
        /// Borders the row as one block, with the inner vertical edges between cells switched off.
        /// Example with three cells: cell 0 gets a left but no right edge, cell 1 neither, cell 2 a
        /// right but no left edge, and all three get top and bottom as asked. A one-cell row gets
        /// all four flags as given.
        /// </summary>
        public static void SetRowBorders(Row row, bool hasTopBorder, bool hasRightBorder, bool hasBottomBorder, bool hasLeftBorder, Color borderColor)
        {
            int rowContentCount = row.Content.Count;
            for (int i = 0; i < rowContentCount; i++)
            {
                var cell = row.Content[i];
                // Items that are not cells are skipped but still counted in rowContentCount, so
                // "first" and "last" go by raw index.
                if (cell is Cell)
                {
                    Cell cell1 = (Cell)cell;
                    if (rowContentCount > 1)
                    {
                        if (i == 0)
                            SetCellBorders(cell1, hasTopBorder, false, hasBottomBorder, hasLeftBorder, borderColor);
                        else if (i == rowContentCount - 1)
                            SetCellBorders(cell1, hasTopBorder, hasRightBorder, hasBottomBorder, false, borderColor);
                        else SetCellBorders(cell1, hasTopBorder, false, hasBottomBorder, false, borderColor);
                    }
                    else SetCellBorders(cell1, hasTopBorder, hasRightBorder, hasBottomBorder, hasLeftBorder, borderColor);
                }
            }
        }

        /// <summary>
        /// Finds the cell by column index and applies black borders; an item that is not a Cell
        /// throws on the cast.
        /// </summary>
        public static void SetCellBorders(Row row, int columnIndex, bool hasTopBorder, bool hasRightBorder, bool hasBottomBorder, bool hasLeftBorder)
        {
            Cell cell = (Cell)row.Content[columnIndex];
            SetCellBorders(cell, hasTopBorder, hasRightBorder, hasBottomBorder, hasLeftBorder, Color.Black);

        }

        /// <summary>
        /// Same as above with a chosen border colour.
        /// </summary>
        public static void SetCellBorders(Row row, int columnIndex, bool hasTopBorder, bool hasRightBorder, bool hasBottomBorder, bool hasLeftBorder, Color borderColor)
        {
            Cell cell = (Cell)row.Content[columnIndex];
            SetCellBorders(cell, hasTopBorder, hasRightBorder, hasBottomBorder, hasLeftBorder, borderColor);

        }

        /// <summary>
        /// Black borders on a cell the caller already holds.
        /// </summary>
        public static void SetCellBorders(Cell cell, bool hasTopBorder, bool hasRightBorder, bool hasBottomBorder, bool hasLeftBorder)
        {
            SetCellBorders(cell, hasTopBorder, hasRightBorder, hasBottomBorder, hasLeftBorder, Color.Black);
        }

        /// <summary>
        /// A border object is created only where it is missing, so borderColor reaches only newly
        /// created edges. An edge that already exists keeps its colour, and only its style switches
        /// between Single and None.
        /// </summary>
        public static void SetCellBorders(Cell cell, bool hasTopBorder, bool hasRightBorder, bool hasBottomBorder, bool hasLeftBorder, Color borderColor)
        {
            Independentsoft.Office.Word.Color border = new Independentsoft.Office.Word.Color(borderColor);
            if (cell.TopBorder == null)
            {
                cell.TopBorder = new TopBorder { Color = border };
            }
            if (cell.RightBorder == null)
            {
                cell.RightBorder = new RightBorder { Color = border };
            }

            if (cell.BottomBorder == null)
            {
                cell.BottomBorder = new BottomBorder { Color = border };
            }

            if (cell.LeftBorder == null)
            {
                cell.LeftBorder = new LeftBorder { Color = border };
            }

            // Disabled edges get style None instead of no border at all, so the cell explicitly
            // overrides any table-level border on that side.
            cell.TopBorder.Style = hasTopBorder ? StandardBorderStyle.Single : StandardBorderStyle.None;
            cell.RightBorder.Style = hasRightBorder ? StandardBorderStyle.Single : StandardBorderStyle.None;
            cell.BottomBorder.Style = hasBottomBorder ? StandardBorderStyle.Single : StandardBorderStyle.None;
            cell.LeftBorder.Style = hasLeftBorder ? StandardBorderStyle.Single : StandardBorderStyle.None;

        }

        public static void SetCellShade(Row row, int columnIndex, Color cellColor)
        {
            Cell cell = (Cell)row.Content[columnIndex];
            SetCellShade(cell, cellColor);
        }

        /// <summary>
        /// Replaces the cell's Shading with a Clear pattern whose background is cellColor, dropping
        /// any earlier shading.
        /// </summary>
        public static void SetCellShade(this Cell cell, Color cellColor)
        {
            ShadingPattern pattern = new ShadingPattern();
            pattern = ShadingPattern.Clear;
            Shading shading = new Shading(pattern);
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(cellColor);
            cell.Shading = shading;
        }

        /// <summary>
        /// Finds the cell by column index and recolours its text.
        /// </summary>
        public static void SetCellTextColor(Row row, int columnIndex, Color textColor)
        {
            Cell cell = (Cell)row.Content[columnIndex];
            SetCellTextColor(cell, textColor);
        }

        /// <summary>
        /// Forwards to the Reports.Util helper for string colours.
        /// </summary>
        public static void SetCellTextColor(this Cell cell, string textColor)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.SetCellTextColor(cell, textColor);
        }

        /// <summary>
        /// Recolours runs that are direct children of paragraphs lying directly in the cell. Runs
        /// inside hyperlinks or nested tables are not changed.
        /// </summary>
        public static void SetCellTextColor(Cell cell, Color textColor)
        {
            foreach (var cellContent in cell.Content)
            {
                if (cellContent is Paragraph)
                {
                    Paragraph paragraph = (Paragraph)cellContent;
                    foreach (var paraContent in paragraph.Content)
                    {
                        if (paraContent is Independentsoft.Office.Word.Run)
                        {
                            Independentsoft.Office.Word.Run run = (Independentsoft.Office.Word.Run)paraContent;
                            run.Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color(textColor));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shades the cell at columnIndex in every row. Each table item must be a Row with a Cell
        /// at that index, otherwise the cast or the index throws.
        /// </summary>
        public static void SetColumnColor(this Table table, int columnIndex, Color columnColor)
        {
            foreach (Row row in table.Content)
            {
                Cell cell = (Cell)row.Content[columnIndex];
                SetCellShade(cell, columnColor);
            }

        }

        /// <summary>
        /// Rows with fewer than columnIndex + 1 cells, such as a message row spanning the table,
        /// are skipped instead of throwing.
        /// </summary>
        public static void SetColumnWidthPoints(Table table, int columnIndex, int points)
        {
            foreach (Row row in table.Content)
            {
                if (row.Content.Count > columnIndex)
                {
                    Cell cell = (Cell)row.Content[columnIndex];
                    cell.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, points);
                }
            }
        }

        /// <summary>
        /// Matches two or more spaces in a row; CleanUpString replaces each such run with one
        /// space. The Regex is created once and shared by every call.
        /// </summary>
        private static Regex regex = new Regex("[ ]{2,}", RegexOptions.None);

        /// <summary>
        /// Builds a cell holding one link to bookmarkId in the theme hyperlink colour, with a
        /// percentage width and the given shading, and no space after the paragraph.
        /// </summary>
        public static Cell CreateCellWithHyperlink(string bookmarkId,
            string hyperlinkText, HorizontalAlignmentType horizontalAlignmentType,
            string fontName, int fontSize, bool bold, bool italic, int pctWidth,
            ShadingPattern shadingPattern)
        {


            Paragraph p = new Paragraph();
            p.Spacing = new Spacing { After = 0 };
            Independentsoft.Office.Word.Color hyperlinkColor = new Independentsoft.Office.Word.Color("000022");
            Independentsoft.Office.Word.Run para = new Independentsoft.Office.Word.Run();
            para.Color = new RunContentColor(hyperlinkColor, ThemeColor.Hyperlink);
            Hyperlink hpl = new Hyperlink();
            hpl.History = ExtendedBoolean.True;
            hpl.Anchor = bookmarkId;
            hpl.ToolTip = "Jump to " + hyperlinkText;
            RunProperties rp = new RunProperties();

            Text t = new Text(hyperlinkText);
            para.Add(t);
            hpl.Add(para);
            p.Add(hpl);

            Cell topCell = new Cell();
            topCell.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, pctWidth);
            topCell.Shading = new Shading(shadingPattern);
            topCell.Add(p);

            return topCell;
        }

        /// <summary>
        /// The image run comes first and the text or sentinel run after it, in the same paragraph.
        /// A sentinel gives a tick or an empty run beside the image, as in CreateParagraph.
        /// </summary>
        public static Paragraph CreateParagraphWithImage(System.Drawing.Image bmp, int width, int height, string text, HorizontalAlignmentType horizontalAlignmentType,
    string fontName, int fontSize, bool bold, bool italic = false)
        {
            Paragraph paragraph = new Paragraph();
            Independentsoft.Office.Word.Run paragraphRun1 = null;
            if (text == "!!checkmark-True!!")
            {
                paragraphRun1 = CreateCheckmark(fontSize, bold);
                paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            }
            else if (text.StartsWith("!!checkmark-"))
            {
                paragraphRun1 = new Independentsoft.Office.Word.Run();
                paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            }
            else
            {
                paragraphRun1 = CreateRun(text, fontName, fontSize, bold, italic);
                paragraph.HorizontalTextAlignment = horizontalAlignmentType;
            }

            // The image keeps the given width and height and is encoded as PNG; the paragraph's
            // alignment is set in the branches above.
            Independentsoft.Office.Word.Run imageRun = GetRunFromImage(bmp, width, height);

            paragraph.Add(imageRun);
            paragraph.Add(paragraphRun1);

            return paragraph;
        }

        /// <summary>
        /// Keeps only characters for which char.IsLetterOrDigit is true, which includes non-Latin
        /// letters and digits. For example "A-1 b!" becomes "A1b". A null input throws.
        /// </summary>
        public static string RemoveSpecialCharacters(string s)
        {
            string cleanedString = new string(s.ToArray()
            .Where(char.IsLetterOrDigit)
            .ToArray());
            return cleanedString;
        }



        /// <summary>
        /// Collapses repeated spaces, normalizes line breaks and removes
        /// control characters and characters that are not valid in xml.
        /// </summary>
        /// <param name="inStr"></param>
        /// <returns></returns>
        public static string CleanUpString(string inStr)
        {
            // collapse runs of spaces into a single space
            string str = "";
            // If a regex step fails, the raw input is kept so the character filter still runs.
            try
            {
                // For example "open   ports" becomes "open ports". Tabs are not matched by this
                // pattern.
                str = regex.Replace(inStr, " ");
                // remove carriage return and new line characters but replace with environment new line
                str = Regex.Replace(str, @"(\r\n)|(\n)", Environment.NewLine);
            }
            catch
            {
                str = inStr;
            }

            // Sized to the input up front; the output can only be the same length or shorter.
            StringBuilder sb = new StringBuilder(str.Length);
            // Since 0x9 falls under c <= '\x9', tabs are dropped, while line feed 0xA and carriage
            // return 0xD are kept. Worked example: "a   b\nc™" comes out as "a b", NewLine, "c".
            foreach (char c in str)
            {
                // keep line feeds and carriage returns, drop other control characters and a few symbols
                if (c <= '\x9' || (c >= '\xE' && c <= '\x1F') || c == '\xB' || c == '\xC'
                    || c == '™' || c == '®' || c == (char)0xffff)
                {
                    continue;
                }
                sb.Append(c);
            }
            sb = sb.Replace("\b", string.Empty);
            sb = sb.Replace("\f", string.Empty);
            // Trim also strips leading and trailing line breaks, so a value ending in a newline
            // loses it.
            string strOut = sb.ToString().Trim();
            // A last pass removes anything that is still outside the XML character ranges.
            return CleanInvalidXmlChars(strOut);
        }

        /// <summary>
        /// Visits every run from GetRuns and deletes characters U+000E to U+001F from each Text
        /// element in place. Other content types and null text values are left alone.
        /// </summary>
        public static void CleanDoc(WordDocument doc)
        {
            Regex r = new Regex(@"[\u000E-\u001f]");


            foreach (Independentsoft.Office.Word.Run pca in doc.GetRuns())
            {
                foreach (var content in pca.Content)
                    if (content is Independentsoft.Office.Word.Text && ((Independentsoft.Office.Word.Text)content).Value != null)
                    {
                        string s = r.Replace(((Independentsoft.Office.Word.Text)content).Value, "");
                        ((Independentsoft.Office.Word.Text)content).Value = s;
                    }
            }
        }

        /// <summary>
        /// Deletes characters outside the allowed class, which covers tab, line feed, carriage
        /// return, U+0020 to U+D7FF and U+E000 to U+FFFD. For example U+0001 and U+FFFE are
        /// removed.
        /// </summary>
        public static string CleanInvalidXmlChars(string text)
        {
            // From xml spec valid chars: 
            // #x9 | #xA | #xD | [#x20-#xD7FF] | [#xE000-#xFFFD] | [#x10000-#x10FFFF]     
            string re =
                @"[^\x09\x0A\x0D\x20-\uD7FF\uE000-\uFFFD\u10000-u10FFFF]";

            return Regex.Replace(text, re, "");
        }


        /// <summary>
        /// Scales the image to fit inside size while keeping its proportions, using the smaller of
        /// the two ratios. Example: 400x200 into 100x100 gives ratios 0.25 and 0.5, picks 0.25, and
        /// returns 100x50. Results are truncated to whole pixels, and the caller keeps ownership of
        /// the source image.
        /// </summary>
        public static Image resizeImage(Image imgToResize, Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;
            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);

            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);




            Bitmap b = new Bitmap(destWidth, destHeight);
            using (System.Drawing.Graphics g2 = System.Drawing.Graphics.FromImage(b))
            {
                // Bicubic interpolation gives a smoother result when shrinking, at some cost in
                // speed.
                g2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g2.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
                g2.Dispose();
            }
            return b;
        }

        /// <summary>
        /// Converts the name with System.Drawing.Color.FromName, so it should be a known colour
        /// name such as "Red".
        /// </summary>
        public static void SetRowTextColor(Row row, string color)
        {
            SetRowTextColor(row, System.Drawing.Color.FromName(color));
        }
        /// <summary>
        /// Each row item is cast to Cell in the foreach, so a non-cell item throws. Only direct
        /// runs of paragraphs lying directly in cells are recoloured.
        /// </summary>
        public static void SetRowTextColor(Row row, System.Drawing.Color color)
        {
            foreach (Cell cell in row.Content)
            {
                foreach (var cellContent in cell.Content)
                {
                    if (cellContent is Paragraph)
                    {
                        Paragraph paragraph = (Paragraph)cellContent;
                        foreach (var paraContent in paragraph.Content)
                        {
                            if (paraContent is Independentsoft.Office.Word.Run)
                            {
                                Independentsoft.Office.Word.Run run = (Independentsoft.Office.Word.Run)paraContent;
                                run.Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color(color));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes bold on or off explicitly, so false switches bold off even where a style would
        /// make it bold.
        /// </summary>
        public static void SetRowTextColor(Row row, System.Drawing.Color color, bool isBold)
        {
            foreach (Cell cell in row.Content)
            {
                foreach (var cellContent in cell.Content)
                {
                    if (cellContent is Paragraph)
                    {
                        Paragraph paragraph = (Paragraph)cellContent;
                        foreach (var paraContent in paragraph.Content)
                        {
                            if (paraContent is Independentsoft.Office.Word.Run)
                            {
                                Independentsoft.Office.Word.Run run = (Independentsoft.Office.Word.Run)paraContent;
                                run.Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color(color));
                                run.Bold = isBold ? ExtendedBoolean.True : ExtendedBoolean.False;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes bold on or off on every direct run in the row and leaves colours as they are.
        /// </summary>
        public static void SetRowTextBoldness(Row row, bool isBold)
        {
            foreach (Cell cell in row.Content)
            {
                foreach (var cellContent in cell.Content)
                {
                    if (cellContent is Paragraph)
                    {
                        Paragraph paragraph = (Paragraph)cellContent;
                        foreach (var paraContent in paragraph.Content)
                        {
                            if (paraContent is Independentsoft.Office.Word.Run)
                            {
                                Independentsoft.Office.Word.Run run = (Independentsoft.Office.Word.Run)paraContent;
                                run.Bold = isBold ? ExtendedBoolean.True : ExtendedBoolean.False;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Errors such as a bad column index are logged through ReportLogger instead of being
        /// thrown.
        /// </summary>
        public static void SetCellTextBoldness(Row row, int columnIndex, bool isBold)
        {
            try
            {
                Cell cell = (Cell)row.Content[columnIndex];
                foreach (var cellContent in cell.Content)
                {
                    if (cellContent is Paragraph)
                    {
                        Paragraph paragraph = (Paragraph)cellContent;
                        foreach (var paraContent in paragraph.Content)
                        {
                            if (paraContent is Independentsoft.Office.Word.Run)
                            {
                                Independentsoft.Office.Word.Run run = (Independentsoft.Office.Word.Run)paraContent;
                                run.Bold = isBold ? ExtendedBoolean.True : ExtendedBoolean.False;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error setting boldness: " + ex);
            }
        }

        public static bool IsCellBlank(Independentsoft.Office.Word.Tables.Cell cell)
        {

            bool isBlank = false;
            foreach (var cellContent in cell.Content)
            {
                if (cellContent is Paragraph)
                {
                    Paragraph paragraph = (Paragraph)cellContent;
                    foreach (var paraContent in paragraph.Content)
                    {
                        if (paraContent is Independentsoft.Office.Word.Run)
                        {
                            Independentsoft.Office.Word.Run run = (Independentsoft.Office.Word.Run)paraContent;
                        }
                    }
                }
            }
            return isBlank;
        }

        #region Template Creation
        /// <summary>
        /// Replaces the document's style definitions with three heading styles and new defaults,
        /// then calls CreateListStyle. Any styles set earlier are lost, so it belongs in document
        /// setup before styled content is added.
        /// </summary>
        public static void CreateStyles(WordDocument doc, string defaultFontName,
            Independentsoft.Office.Word.Color mainBlack, Independentsoft.Office.Word.Color mainGray)
        {

            var def = new StyleDefinitions();
            // Heading11 at size 32 and Heading21 at size 20 get a LightGray background. Heading31
            // at size 16 uses CreateStyle with its default bottom border instead of shading.
            Style currentStyle = CreateStyleWithBackground("Heading11", 32, defaultFontName, mainBlack, Color.LightGray);
            def.Styles.Add(currentStyle);

            currentStyle = CreateStyleWithBackground("Heading21", 20, defaultFontName, mainBlack, Color.LightGray);
            def.Styles.Add(currentStyle);

            currentStyle = CreateStyle("Heading31", 16, mainBlack, defaultFontName);

            def.Styles.Add(currentStyle);

            // Text without a direct colour falls back to mainGray, and text without a direct size
            // to 20.
            def.DefaultProperties.RunProperties.Color =
new RunContentColor(mainGray);

            def.DefaultProperties.RunProperties.FontSize = 20;

            def.DefaultProperties.RunProperties.Fonts.AsciiFont = defaultFontName;
           
            // Zero space after applies to any paragraph whose style or direct formatting sets no
            // spacing; the heading styles set 200 after.
            def.DefaultProperties.ParagraphProperties.Spacing = new Spacing { After = 0 };

            doc.StyleDefinitions = def;

            // Creating numbering here means AddListParagraph's reference to ID 1 resolves in any
            // document set up through this method.
            CreateListStyle(doc);
        }

        /// <summary>
        /// Replaces any numbering definitions with one abstract bullet list, ID 1, and one
        /// numbering instance, ID 1, that points at it.
        /// </summary>
        public static void CreateListStyle(WordDocument doc)
        {
            doc.NumberingDefinitions = new Independentsoft.Office.Word.Numbering.NumberingDefinitions();

            Independentsoft.Office.Word.Numbering.NumberingDefinitionInstanceCollection numberings = doc.NumberingDefinitions.Numberings;

            Independentsoft.Office.Word.Numbering.NumberingDefinitionInstance numberingBullet = new Independentsoft.Office.Word.Numbering.NumberingDefinitionInstance() { AbstractNumberingID = 1, ID = 1 };

            // i is the left indent of the current level and hanging is the step between levels;
            // each level's actual hanging indent is 360. Levels 0 to 5 get left indents 720, 1440,
            // 2160, 2880, 3600 and 4320.
            int i = 720;
            int hanging = 720;

            Independentsoft.Office.Word.Numbering.NumberingLevel level0 = new Independentsoft.Office.Word.Numbering.NumberingLevel { Format = NumberingFormat.Bullet, Level = 0 };
            // Level 0 uses the ● character as its bullet text and the deeper levels use the letter
            // "o".
            level0.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("●");
            level0.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation { Left = i, Hanging = 360 };


            i += hanging;
            Independentsoft.Office.Word.Numbering.NumberingLevel level1 = new Independentsoft.Office.Word.Numbering.NumberingLevel { Format = NumberingFormat.Bullet, Level = 1 };
            level1.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            level1.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation { Left = i, Hanging = 360 };

            i += hanging;
            Independentsoft.Office.Word.Numbering.NumberingLevel level2 = new Independentsoft.Office.Word.Numbering.NumberingLevel { Format = NumberingFormat.Bullet, Level = 2 };
            level2.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            level2.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation { Left = i, Hanging = 360 };

            i += hanging;
            Independentsoft.Office.Word.Numbering.NumberingLevel level3 = new Independentsoft.Office.Word.Numbering.NumberingLevel { Format = NumberingFormat.Bullet, Level = 3 };
            level3.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            level3.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation { Left = i, Hanging = 360 };

            i += hanging;
            Independentsoft.Office.Word.Numbering.NumberingLevel level4 = new Independentsoft.Office.Word.Numbering.NumberingLevel { Format = NumberingFormat.Bullet, Level = 4 };
            level4.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            level4.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation { Left = i, Hanging = 360 };

            i += hanging;
            Independentsoft.Office.Word.Numbering.NumberingLevel level5 = new Independentsoft.Office.Word.Numbering.NumberingLevel { Format = NumberingFormat.Bullet, Level = 5 };
            level5.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            level5.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation { Left = i, Hanging = 360 };

            // Only levels 0 to 5 are added, so an AddListParagraph level above 5 has no matching
            // level here.
            Independentsoft.Office.Word.Numbering.AbstractNumbering bulletNumbering = new Independentsoft.Office.Word.Numbering.AbstractNumbering();
            bulletNumbering.Levels.Add(level0);
            bulletNumbering.Levels.Add(level1);
            bulletNumbering.Levels.Add(level2);
            bulletNumbering.Levels.Add(level3);
            bulletNumbering.Levels.Add(level4);
            bulletNumbering.Levels.Add(level5);

            // The abstract numbering ID must equal the instance's AbstractNumberingID set above
            // for the instance to reach these levels.
            bulletNumbering.ID = 1;

            doc.NumberingDefinitions.Numberings.Add(numberingBullet);
            doc.NumberingDefinitions.AbstractNumberings.Add(bulletNumbering);

        }

        /// <summary>
        /// Same as the full overload, with the bottom border on.
        /// </summary>
        public static Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor,
            string defaultFontName)
        {
            return CreateStyle(name, fontSize, runColor, defaultFontName, true);
        }
        public static Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor,
    string defaultFontName, bool hasBottomBorder)
        {

            Style currentStyle = new Style();
            currentStyle.ID = name;
            currentStyle.Name = name;
            currentStyle.Type = StyleType.Paragraph;
            currentStyle.Primary = ExtendedBoolean.True;
            currentStyle.UserInterfacePriority = 9;
            if (hasBottomBorder)
            {
                // Space 2 and width 4 are passed to the library unchanged as the border's spacing
                // and thickness.
                BottomBorder border = new BottomBorder(StandardBorderStyle.Single);
                border.Space = 2;
                border.Width = 4;
                border.Color = runColor;
                currentStyle.ParagraphProperties.BottomBorder = border;
            }
            currentStyle.ParagraphProperties.IgnoreSpace = ExtendedBoolean.True;
            Spacing spacing = new Spacing();
            spacing.After = 200;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;
            currentStyle.ParagraphProperties.Spacing = spacing;
            currentStyle.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorHighAnsi;
            currentStyle.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MajorEastAsian;
            currentStyle.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MajorHighAnsi;
            currentStyle.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorBidirectional;
            currentStyle.RunProperties.Spacing = 5;
            currentStyle.RunProperties.FontKern = 28;
            currentStyle.RunProperties.FontSize = fontSize;
            currentStyle.RunProperties.ComplexScriptFontSize = fontSize;
            currentStyle.RunProperties.Bold = ExtendedBoolean.True;
            currentStyle.RunProperties.Color = new Independentsoft.Office.Word.RunContentColor(runColor);
            currentStyle.RunProperties.Fonts.AsciiFont = defaultFontName;


            return currentStyle;
        }

        /// <summary>
        /// Same heading settings as CreateStyle, but with a Clear-pattern background fill in
        /// backgroundColor and no border.
        /// </summary>
        public static Style CreateStyleWithBackground(string name, int fontSize, string fontName,
    Independentsoft.Office.Word.Color runColor, System.Drawing.Color backgroundColor)
        {
            Style currentStyle = new Style();
            currentStyle.ID = name;
            currentStyle.Name = name;
            currentStyle.Type = StyleType.Paragraph;
            currentStyle.Primary = ExtendedBoolean.True;
            currentStyle.UserInterfacePriority = 9;
            Shading shading = new Shading(ShadingPattern.Clear);
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor);
            currentStyle.ParagraphProperties.Shading = shading;
            Spacing spacing = new Spacing();
            spacing.After = 200;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;
            currentStyle.ParagraphProperties.Spacing = spacing;
            currentStyle.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorHighAnsi;
            currentStyle.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MajorEastAsian;
            currentStyle.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MajorHighAnsi;
            currentStyle.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorBidirectional;
            currentStyle.RunProperties.Spacing = 5;
            currentStyle.RunProperties.FontKern = 28;
            currentStyle.RunProperties.FontSize = fontSize;
            currentStyle.RunProperties.ComplexScriptFontSize = fontSize;
            currentStyle.RunProperties.Bold = ExtendedBoolean.True;
            currentStyle.RunProperties.Color = new Independentsoft.Office.Word.RunContentColor(runColor);

            return currentStyle;
        }

        /// <summary>
        /// Uses Calibri as the font.
        /// </summary>
        public static void AddSectionDescription(string text, WordDocument body)
        {
            AddSectionDescription(text, body, "Calibri");
        }

        /// <summary>
        /// Surrounds a plain size-22 paragraph with one empty paragraph before and one after; the
        /// text goes through the sentinel-aware builder.
        /// </summary>
        public static void AddSectionDescription(string text, WordDocument body, string defaultFontName)
        {
            AddEmptyParagraph(body);
            OfficeApiUtil.AddParagraph(body, text,
                HorizontalAlignmentType.Left,
                defaultFontName, 22, false, false);
            AddEmptyParagraph(body);
        }

        /// <summary>
        /// Marks the row so Word repeats it as a header on each page the table spans.
        /// </summary>
        public static void AddTableHeadingRowRepeat(Row row)
        {
            row.Header = ExtendedBoolean.True;
        }


        /// <summary>
        /// Returns the number followed by " - ", for example 7 gives "7 - " and 12 gives "12 - ".
        /// </summary>
        public static string GetSpacingForToc(int count)
        {
            if (count < 10) return count.ToString() + " - ";
            return count.ToString() + " - ";
        }
        /// <summary>
        /// Uses Calibri as the font.
        /// </summary>
        public static Paragraph GetYesNoNaParagraph(string val)
        {
            return GetYesNoNaParagraph(val, "Calibri");
        }
        /// <summary>
        /// Turns a value into a centred mark. "n/a" in any case gives a centred empty run. "true"
        /// in any case gives a bold size-28 DarkGreen tick through the coloured sentinel builder.
        /// Any other value, including "false" or "", gives a bold size-28 red X. A null val throws
        /// at ToLower.
        /// </summary>
        public static Paragraph GetYesNoNaParagraph(string val, string fontName)
        {
            Paragraph paragraph = null;
            bool useCheckbox = true;
            if (useCheckbox)
            {

                if (val.ToLower() == "n/a")
                {
                    paragraph = CreateParagraph("", (HorizontalAlignmentType.Center), fontName, 22, false, false);

                }
                else if (val.ToLower() == "true")
                {
                    paragraph = CreateParagraph("!!checkmark-True!!", (HorizontalAlignmentType.Center), fontName, 28, true, false,
                        new Independentsoft.Office.Word.Color("DarkGreen"));
                }
                else
                {
                    paragraph = new Paragraph();
                    // CreateX is called without a colour, and red is then set directly on the run.
                    Independentsoft.Office.Word.Run run = OfficeApiUtil.CreateX(28, true);
                    run.Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                    paragraph.Add(run);
                    paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                }
            }
            return paragraph;
        }

        /// <summary>
        /// Replaces all four borders of the cell with single lines of the given widths, rightWidth
        /// defaulting to 1. No colour is set, and a null cell is ignored.
        /// </summary>
        public static void AddTableCellBorder(Cell cell, int topWidth, int bottomWidth, int leftWidth, int rightWidth = 1)
        {
            if (cell == null)
            {
                return;
            }

            /** Add outside borders */
            var tableBordertop = new TopBorder
            {
                Style = StandardBorderStyle.Single,
                Width = topWidth,
            };

            var tableBorderbottom = new BottomBorder
            {
                Style = StandardBorderStyle.Single,
                Width = bottomWidth,
            };

            var tableBorderleft = new LeftBorder
            {
                Style = StandardBorderStyle.Single,
                Width = leftWidth,
            };

            var tableBorderright = new RightBorder
            {
                Style = StandardBorderStyle.Single,
                Width = rightWidth,
            };

            cell.BottomBorder = tableBorderbottom;
            cell.TopBorder = tableBordertop;
            cell.LeftBorder = tableBorderleft;
            cell.RightBorder = tableBorderright;
        }
        #endregion

        #region Key Points
        /// <summary>
        /// Puts a 15 by 15 image at the start of a paragraph, followed by text at fontSize, with no
        /// space after.
        /// </summary>
        public static Paragraph GetDecoratedParagraphWithImage(System.Drawing.Image image, string text, int fontSize)
        {
            Independentsoft.Office.Word.Run runWithText = new Independentsoft.Office.Word.Run(text)
            {
                FontSize = fontSize
            };

            // The image is shown at 15 by 15 whatever its own size, and the text run is added
            // after it in the same paragraph.
            Paragraph paragraph = GetParagraphFromImage(image, 15, 15, HorizontalAlignmentType.Left);
            paragraph.Add(runWithText);
            paragraph.Spacing = new Spacing { After = 0 };

            return paragraph;
        }

        /// <summary>
        /// Wraps the paragraphs in a single-row, single-cell bordered table of full percentage
        /// width with fixed layout and 50-unit left and right cell margins, and appends it to the
        /// body.
        /// </summary>
        public static void AddBorderedTextBlock(WordDocument doc, List<Paragraph> paragraphs)
        {

            // set up the wrapping table
            var wrappingTable = new Table(StandardBorderStyle.Single);
            int[] widths = { 100 };
            wrappingTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 50);
            wrappingTable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 50);
            wrappingTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);
            // Fixed layout stops Word from resizing the column to fit its content.
            wrappingTable.Layout = TableLayout.Fixed;

            // set up the cell and the associated row
            var cell = new Cell();
            // Paragraphs go into the cell in list order. An empty list leaves the cell with no
            // paragraph.
            foreach (Paragraph paragraph in paragraphs)
            {
                cell.Content.Add(paragraph);
            }
            var wrappingTableRow = new Row();

            // add the 1x1 grid
            wrappingTableRow.Content.Add(cell);
            wrappingTable.Content.Add(wrappingTableRow);
            doc.Body.Add(wrappingTable);
        }

        /// <summary>
        /// Same wrapper with wider padding: 100 left and right, 50 top and bottom.
        /// </summary>
        public static void AddBorderedTextBlockNist(WordDocument doc, List<Paragraph> paragraphs)
        {

            // set up the wrapping table
            var wrappingTable = new Table(StandardBorderStyle.Single);
            wrappingTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 100);
            wrappingTable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 100);
            wrappingTable.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 50);
            wrappingTable.CellBottomMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 50);
            wrappingTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);
            wrappingTable.Layout = TableLayout.Fixed;

            // set up the cell and the associated row
            var cell = new Cell();
            foreach (Paragraph paragraph in paragraphs)
            {
                cell.Content.Add(paragraph);
            }
            var wrappingTableRow = new Row();

            // add the 1x1 grid
            wrappingTableRow.Content.Add(cell);
            wrappingTable.Content.Add(wrappingTableRow);
            doc.Body.Add(wrappingTable);
        }

        /// <summary>
        /// Same wrapper and padding as the variant above: 100 left and right, 50 top and bottom.
        /// </summary>
        public static void AddBorderedTextBlockCmmc(WordDocument doc, List<Paragraph> paragraphs)
        {

            // set up the wrapping table
            var wrappingTable = new Table(StandardBorderStyle.Single);
            wrappingTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 100);
            wrappingTable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 100);
            wrappingTable.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 50);
            wrappingTable.CellBottomMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 50);
            wrappingTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);
            wrappingTable.Layout = TableLayout.Fixed;

            // set up the cell and the associated row
            var cell = new Cell();
            foreach (Paragraph paragraph in paragraphs)
            {
                cell.Content.Add(paragraph);
            }
            var wrappingTableRow = new Row();

            // add the 1x1 grid
            wrappingTableRow.Content.Add(cell);
            wrappingTable.Content.Add(wrappingTableRow);
            doc.Body.Add(wrappingTable);
        }

        /// <summary>
        /// A bold italic "PCI DSS Guidance:" label followed by the text in italic after one space.
        /// </summary>
        public static Paragraph GetPCiDssGuidanceParagraph(string text, string fontName, int fontSize = 22)
        {
            Paragraph paragraph = new Paragraph();
            Independentsoft.Office.Word.Run run1 = CreateRun("PCI DSS Guidance:", fontName, fontSize, true, true);
            Independentsoft.Office.Word.Run run2 = CreateRun(" " + text, fontName, fontSize, false, true);
            paragraph.Add(run1);
            paragraph.Add(run2);
            return paragraph;
        }

        /// <summary>
        /// Example: section "1.2" with text "Install a firewall" gives a bold "PCI DSS Requirement
        /// 1.2:" followed by " Install a firewall" in normal weight.
        /// </summary>
        public static Paragraph GetPCiDssRequirementParagraph(string section, string text, string fontName, int fontSize = 22)
        {
            Paragraph paragraph = new Paragraph();
            Independentsoft.Office.Word.Run run1 = CreateRun("PCI DSS Requirement " + section + ":", fontName, fontSize, true, false);
            Independentsoft.Office.Word.Run run2 = CreateRun(" " + text, fontName, fontSize, false, false);
            paragraph.Add(run1);
            paragraph.Add(run2);
            return paragraph;
        }

        /// <summary>
        /// Tick cell centred both horizontally, through the paragraph, and vertically, through the
        /// cell. An empty color leaves the tick uncoloured.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Cell CreateCellWithCheckmark(int fontSize, bool bold, string color)
        {

            Independentsoft.Office.Word.Tables.Cell cell = new Independentsoft.Office.Word.Tables.Cell();
            Paragraph para = OfficeApiUtil.GetCheckmarkParagraph(fontSize, bold, color);
            para.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            cell.Add(para);
            cell.VerticalAlignment = VerticalAlignmentType.Center;

            return cell;
        }

        /// <summary>
        /// Same as the tick cell, with the X glyph.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Cell CreateCellWithX(int fontSize, bool bold, string color)
        {
            Independentsoft.Office.Word.Tables.Cell cell = new Independentsoft.Office.Word.Tables.Cell();
            Paragraph para = OfficeApiUtil.GetXParagraph(fontSize, bold, color);
            para.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            cell.VerticalAlignment = VerticalAlignmentType.Center;
            cell.Add(para);

            return cell;
        }

        /// <summary>
        /// When the table holds exactly numberOfHeaderRows items, meaning no data rows, adds a row
        /// with one cell that holds message and spans as many columns as the last Row has cells.
        /// For example a four-column header gives GridSpan 4. Any other count returns with no
        /// change.
        /// </summary>
        public static void CheckForEmptyTable(Table table, int numberOfHeaderRows, string message)
        {
            string defaultFontName = "Calibri";
            if (table.Content.Count != numberOfHeaderRows)
                return;


            Row row = null;
            // The loop keeps the last Row it finds, so with several header rows the span follows
            // the final one.
            foreach (var item in table.Content)
            {
                if (item is Row)
                {
                    row = (Row)item;
                }
            }

            if (row != null)
            {
                Independentsoft.Office.Word.Tables.Cell cell = OfficeApiUtil.CreateCell(message,
                    HorizontalAlignmentType.Left,
                    defaultFontName, 22, false, false, 100, ShadingPattern.Clear);
                cell.GridSpan = row.Content.Count;
                Row row2 = new Row();
                row2.Add(cell);
                table.Content.Add(row2);
            }

        }

        /// <summary>
        /// Paints the whole bitmap with fillColor in place.
        /// </summary>
        public static void FillBmpWithColor(Bitmap image, Color fillColor)
        {
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image))
            {
                g.FillRectangle(new SolidBrush(fillColor), 0, 0, image.Width, image.Height);
            }
        }

        /// <summary>
        /// Returns an empty, bordered, full-width table with fixed layout and 50-unit left and
        /// right cell margins, the same frame AddBorderedTextBlock uses.
        /// </summary>
        public static Table GetDefaultTable()
        {
            Table table1 = new Table(StandardBorderStyle.Single);
            table1.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 50);
            table1.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 50);
            table1.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);
            table1.Layout = TableLayout.Fixed;
            return table1;
        }

        #endregion
    }
}
