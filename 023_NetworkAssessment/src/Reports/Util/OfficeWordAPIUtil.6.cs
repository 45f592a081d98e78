/*
 * Builds Word content with the Independentsoft library for the report generators: it creates
 * formatted runs and paragraphs, appends them to a WordDocument's body, trims trailing blank or
 * page-break paragraphs, and starts new pages or new chunk documents. Paragraph helpers build on
 * CreateParagraph and CreateRun, which give each run the default font name and size, and then
 * change size, colour, shading or indentation on the returned objects in place. Trimming
 * recognises removable paragraphs by comparing their ToString output with freshly built templates,
 * and AddEmptyParagraph and AddPageBreak build their paragraphs the same way as those templates.
 * Chunking helpers take the document by ref; once the paragraph-and-row count reaches
 * PageChunkManager.ChunkSize they save it and point the caller's variable at a new document.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.VulScan;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Table = Independentsoft.Office.Word.Tables.Table;
using Underline = Independentsoft.Office.Word.Underline;

namespace NetworkAssessment.Reports.Util
{
    public partial class OfficeWordAPIUtil
    {
        /// <summary>
        /// Builds one run through the four-flag CreateRun, wraps it in a paragraph with the given
        /// alignment, then sets the run's size. fontsize goes to the run unchanged, whereas the
        /// AddParagraph(int fontsize, ...) overloads double theirs first, so 20 here matches 10
        /// there.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph CreateParagraph(int fontsize, string text, Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignmentType, bool bold = false, bool italic = false, bool underline = false)
        {
            Run run = CreateRun(text, bold, italic, underline);
            Independentsoft.Office.Word.Paragraph paragraph = new Independentsoft.Office.Word.Paragraph
            {
                HorizontalTextAlignment = horizontalAlignmentType
            };
            paragraph.Add(run);
            // ChangeParagraphFontSize edits the runs in place and returns the same paragraph, so
            // the reassignment keeps the same object.
            paragraph = ChangeParagraphFontSize(paragraph, fontsize);
            return paragraph;
        }

        /// <summary>
        /// The string goes straight into Color without the SetColor lookup used by most other
        /// colour helpers, so it must already be a value Color accepts.
        /// </summary>
        public static RunContentColor GetIndependentsoftOfficeWordRunContentColor(string color)
        {
            return new RunContentColor(new Independentsoft.Office.Word.Color(color));
        }

        /// <summary>
        /// The parameters after underline carry the flag names of other report versions: horizontalAlignment,
        /// alignParagraph and align replace alignment, center centres, paragraphAlignmentJustified justifies;
        /// textColor and resultCustomStyle are SetColor keys; foldIn drops, spacingAfter adds space after the paragraph.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph AddParagraph(WordDocument doc, string text, Independentsoft.Office.Word.HorizontalAlignmentType alignment = Independentsoft.Office.Word.HorizontalAlignmentType.Left, bool bold = false, bool italic = false, bool underline = false,
            Independentsoft.Office.Word.HorizontalAlignmentType? horizontalAlignment = null, Independentsoft.Office.Word.HorizontalAlignmentType? alignParagraph = null, Independentsoft.Office.Word.HorizontalAlignmentType? align = null,
            bool center = false, bool paragraphAlignmentJustified = false, bool italics = false, bool isItalics = false, bool isBold = false, bool isUnderlined = false, bool record = false,
            string textColor = null, string resultCustomStyle = null, bool foldIn = false, bool spacingAfter = false)
        {
            // Alignment precedence: the first non-null of horizontalAlignment, alignParagraph and
            // align wins; otherwise center beats paragraphAlignmentJustified, and only when both
            // are false does alignment apply. For example align = Right with center = true gives
            // Right, and center plus paragraphAlignmentJustified gives Center.
            Independentsoft.Office.Word.HorizontalAlignmentType a = horizontalAlignment ?? alignParagraph ?? align ?? (center ? Independentsoft.Office.Word.HorizontalAlignmentType.Center
                : paragraphAlignmentJustified ? Independentsoft.Office.Word.HorizontalAlignmentType.Justified : alignment);
            // Each style is on if any of its aliases is set, and record counts as bold. textColor
            // wins over resultCustomStyle when both are given; with neither, null goes on to
            // CreateParagraph's color parameter.
            Independentsoft.Office.Word.Paragraph pg = CreateParagraph(text, a, bold || isBold || record, italic || italics || isItalics, underline || isUnderlined, color: textColor ?? resultCustomStyle);
            // foldIn alone sets After to 0, replacing any spacing the paragraph had; spacingAfter
            // sets 240 twentieths of a point, which is 12 points, and wins if both are set.
            if (foldIn || spacingAfter)
                pg.Spacing = new Spacing() { After = spacingAfter ? 240 : 0 };
            // The paragraph is already in the body when returned, so changes the caller makes to
            // it still show in the document.
            doc.Body.Add(pg);
            return pg;
        }

        /// <summary>
        /// Binds to the many-flag overload above with italic and underline off and discards the
        /// paragraph it returns; the overloads with a leftindent or a color string need arguments
        /// this call does not pass.
        /// </summary>
        public static void AddParagraph(WordDocument doc, string text, Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignmentType, bool isBold)
        {
            AddParagraph(doc, text, horizontalAlignmentType, isBold, false, false);
        }

        /// <summary>
        /// Splits only on Environment.NewLine, so a bare "\n" on a system whose NewLine is "\r\n"
        /// stays inside one paragraph. StringSplitOptions.None keeps empty pieces, so on such a
        /// system "a\r\n\r\nb" gives three paragraphs, the middle one empty. Each piece gets the
        /// same alignment and flags.
        /// </summary>
        public static void AddParagraphPreserveNewlines(WordDocument doc, string text, Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType.Left, bool bold = false, bool italic = false, bool underline = false)
        {
            string[] lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            foreach(string line in lines)
            {
                Independentsoft.Office.Word.Paragraph pg = CreateParagraph(line, horizontalAlignmentType, bold, italic, underline);
                doc.Body.Add(pg);
            }
        }

        /// <summary>
        /// Pops trailing body elements while their string form equals one of three templates: a
        /// paragraph holding a single page-break run, the same with page-break spacing applied, and
        /// an empty paragraph. The loop stops at the first element that differs or is not a
        /// paragraph, so tables and paragraphs with text are never removed. Every exception,
        /// including the out-of-range index on an empty body or after everything has been removed,
        /// is caught and ignored, leaving the body as trimmed so far.
        /// </summary>
        public static void RemovePageBreaksOrNewlinesAtEndOfDocx(WordDocument doc)
        {
            try
            {
                //standard page break
                Independentsoft.Office.Word.Paragraph pb1 = new Independentsoft.Office.Word.Paragraph();
                Run pb1r = new Run();
                pb1r.AddBreak(BreakType.Page);
                pb1.Add(pb1r);
                string sPb1 = pb1.ToString();

                //special page break used instead of standard page break
                Independentsoft.Office.Word.Paragraph pb2 = new Independentsoft.Office.Word.Paragraph();
                Run pb2r = new Run();
                pb2r.AddBreak(BreakType.Page);
                pb2.Add(pb2r);
                // SetPageBreakParagraphSpacing is the same call AddPageBreak makes, so this
                // template is built like the paragraphs it adds.
                OfficeWordAPIUtil.SetPageBreakParagraphSpacing(pb2);
                string sPb2 = pb2.ToString();

                //newline type 1
                Independentsoft.Office.Word.Paragraph newL1 = new Independentsoft.Office.Word.Paragraph();
                // Built like the bare paragraph AddEmptyParagraph(doc) adds; the empty lines of
                // the formatted AddEmptyParagraph hold an empty run and are built differently.
                string sNewl1 = newL1.ToString();

                // Content[Count - 1] throws on an empty body, which the catch below absorbs.
                string lastElement = doc.Body.Content[doc.Body.Content.Count - 1].ToString();
                while (lastElement == sPb1 || lastElement == sNewl1 || lastElement == sPb2)
                {
                    doc.Body.Content.RemoveAt(doc.Body.Content.Count - 1);
                    // Only the newly exposed last element is checked; if it is a table or other
                    // non-paragraph, the loop ends without comparing it.
                    if (!(doc.Body.Content[doc.Body.Content.Count - 1] is Independentsoft.Office.Word.Paragraph))
                        break;
                    lastElement = doc.Body.Content[doc.Body.Content.Count - 1].ToString();
                }
            }
            catch (Exception ex)
            {
                ;
            }
        }

        /// <summary>
        /// Same loop as RemovePageBreaksOrNewlinesAtEndOfDocx but with only the empty-paragraph
        /// template, so trailing page breaks stay. Example: a body ending text, page break, empty,
        /// empty loses the two empty paragraphs and keeps the break.
        /// </summary>
        public static void RemoveNewlinesAtEndOfDocx(WordDocument doc)
        {
            try
            {
                //newline type 1
                Independentsoft.Office.Word.Paragraph newL1 = new Independentsoft.Office.Word.Paragraph();
                string sNewl1 = newL1.ToString();

                string lastElement = doc.Body.Content[doc.Body.Content.Count - 1].ToString();
                while (lastElement == sNewl1)
                {
                    doc.Body.Content.RemoveAt(doc.Body.Content.Count - 1);
                    if (!(doc.Body.Content[doc.Body.Content.Count - 1] is Independentsoft.Office.Word.Paragraph))
                        break;
                    lastElement = doc.Body.Content[doc.Body.Content.Count - 1].ToString();
                }
            }
            catch (Exception ex)
            {
                ;
            }
        }

        /// <summary>
        /// A new Indentation object replaces any the paragraph had, so only Left is set; leftindent
        /// is passed unchanged in the library's indentation units.
        /// </summary>
        public static void AddParagraph(WordDocument doc, string text, Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline, int leftindent)
        {
            Independentsoft.Office.Word.Paragraph pg = CreateParagraph(text, horizontalAlignmentType, bold, italic, underline);
            pg.Indentation = new Independentsoft.Office.Word.Indentation();
            pg.Indentation.Left = leftindent;

            doc.Body.Add(pg);
        }

        /// <summary>
        /// The colour is applied after CreateParagraph, so it overrides whatever colour the
        /// directly held runs had.
        /// </summary>
        public static void AddParagraphRed(WordDocument doc, string text, Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType.Left, bool bold = false, bool italic = false, bool underline = false)
        {
            Independentsoft.Office.Word.Paragraph pg = CreateParagraph(text, horizontalAlignmentType, bold, italic, underline);
            ChangeParagraphTextColor(pg, new RunContentColor(SetColor("red")));
            doc.Body.Add(pg);
        }

        /// <summary>
        /// Same as AddParagraphRed except the colour comes from SetColor with the key "ccw".
        /// </summary>
        public static void AddParagraphCCW(WordDocument doc, string text, Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic = false, bool underline = false)
        {
            Independentsoft.Office.Word.Paragraph pg = CreateParagraph(text, horizontalAlignmentType, bold, italic, underline);
            ChangeParagraphTextColor(pg, new RunContentColor(SetColor("ccw")));
            doc.Body.Add(pg);
        }

        /// <summary>
        /// The size is doubled before it reaches the run, so fontsize 11 becomes a run FontSize of
        /// 22.
        /// </summary>
        public static void AddParagraph(int fontsize, WordDocument doc, string text, Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignmentType, bool bold = false, bool italic = false, bool underline = false)
        {
            Independentsoft.Office.Word.Paragraph pg = CreateParagraph(text, horizontalAlignmentType, bold, italic, underline);
            ChangeParagraphFontSize(pg, fontsize * 2);
            doc.Body.Add(pg);
        }

        /// <summary>
        /// textcolor goes straight into Color, not through SetColor. The shading uses the solid
        /// pattern, so its pattern colour, bgcolor, covers the paragraph's whole background.
        /// </summary>
        public static void AddParagraph(int fontsize, string textcolor, string bgcolor, WordDocument doc, string text, Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline)
        {
            Independentsoft.Office.Word.Paragraph pg = CreateParagraph(text, horizontalAlignmentType, bold, italic, underline);
            ChangeParagraphFontSize(pg, fontsize * 2);
            ChangeParagraphTextColor(pg, new RunContentColor(new Independentsoft.Office.Word.Color(textcolor)));

            Shading btdstart = new Shading(ShadingPattern.Solid);
            btdstart.PatternColor = new Independentsoft.Office.Word.Color(bgcolor);
            pg.Shading = btdstart;

            doc.Body.Add(pg);
        }

        /// <summary>
        /// Same as the coloured, shaded AddParagraph, plus PageBreakBefore, so the paragraph itself
        /// opens a new page; no separate break paragraph is added, so the trimming helpers find
        /// none here to remove.
        /// </summary>
        public static void AddPageBreakParagraph(int fontsize, string textcolor, string bgcolor, WordDocument doc, string text, Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline)
        {
            Independentsoft.Office.Word.Paragraph pg = CreateParagraph(text, horizontalAlignmentType, bold, italic, underline);
            ChangeParagraphFontSize(pg, fontsize * 2);
            ChangeParagraphTextColor(pg, new RunContentColor(new Independentsoft.Office.Word.Color(textcolor)));

            Shading btdstart = new Shading(ShadingPattern.Solid);
            btdstart.PatternColor = new Independentsoft.Office.Word.Color(bgcolor);
            pg.Shading = btdstart;

            pg.PageBreakBefore = Independentsoft.Office.ExtendedBoolean.True;

            doc.Body.Add(pg);
        }

        /// <summary>
        /// Like the coloured, shaded overload, with a new Indentation carrying both leftindent and
        /// rightindent, replacing any indentation the paragraph had.
        /// </summary>
        public static void AddParagraph(int fontsize, string textcolor, string bgcolor, WordDocument doc, string text, Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline, int leftindent, int rightindent)
        {
            Independentsoft.Office.Word.Paragraph pg = CreateParagraph(text, horizontalAlignmentType, bold, italic, underline);
            ChangeParagraphFontSize(pg, fontsize * 2);
            ChangeParagraphTextColor(pg, new RunContentColor(new Independentsoft.Office.Word.Color(textcolor)));

            Shading btdstart = new Shading(ShadingPattern.Solid);
            btdstart.PatternColor = new Independentsoft.Office.Word.Color(bgcolor);
            pg.Shading = btdstart;

            Independentsoft.Office.Word.Indentation ind1 = new Independentsoft.Office.Word.Indentation();
            ind1.Left = leftindent;
            ind1.Right = rightindent;
            pg.Indentation = ind1;

            doc.Body.Add(pg);
        }

        /// <summary>
        /// Sets FontSize on every run directly in the paragraph and on every run inside each
        /// Hyperlink, then returns the same paragraph, so callers may ignore the return value.
        /// Other content types are left as they are. A hyperlink's content must be runs only,
        /// because the typed foreach casts each element to Run.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph ChangeParagraphFontSize(Independentsoft.Office.Word.Paragraph paragraph, int fontSize)
        {
            Independentsoft.Office.Word.Paragraph pgNew = new Independentsoft.Office.Word.Paragraph();
            foreach (object o in paragraph.Content)
            {
                if (o is Run)
                {
                    Run run = (Run)o;
                    run.FontSize = fontSize;
                }
                if (o is Hyperlink)
                {
                    Hyperlink hl = (Hyperlink)o;
                    foreach (Run run in hl.Content)
                    {
                        run.FontSize = fontSize;
                    }
                }
            }
            return paragraph;
        }

        /// <summary>
        /// Unlike ChangeParagraphFontSize and ChangeParagraphFont, this only recolours runs that
        /// sit directly in the paragraph; runs inside hyperlinks keep their colour.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph ChangeParagraphTextColor(Independentsoft.Office.Word.Paragraph paragraph, RunContentColor color)
        {
            Independentsoft.Office.Word.Paragraph pgNew = new Independentsoft.Office.Word.Paragraph();
            foreach (object o in paragraph.Content)
            {
                if (o is Run)
                {
                    Run run = (Run)o;
                    run.Color = color;
                }
            }
            return paragraph;
        }

        /// <summary>
        /// Sets only AsciiFont; HighAnsiFont keeps the default CreateRun gave it, so characters
        /// outside the ASCII range still use the default font. Runs inside hyperlinks change too.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph ChangeParagraphFont(Independentsoft.Office.Word.Paragraph paragraph, string font)
        {
            Independentsoft.Office.Word.Paragraph pgNew = new Independentsoft.Office.Word.Paragraph();
            foreach (object o in paragraph.Content)
            {
                if (o is Run)
                {
                    Run run = (Run)o;
                    run.AsciiFont = font;
                }
                if (o is Hyperlink)
                {
                    Hyperlink hl = (Hyperlink)o;
                    foreach (Run run in hl.Content)
                    {
                        run.AsciiFont = font;
                    }
                }
            }
            return paragraph;
        }

        /// <summary>
        /// Draws a horizontal rule as a one-row, one-cell table: the cell's paragraph has zero
        /// spacing before and after and an exact line height of one twentieth of a point, so the
        /// row almost vanishes and the cell's thick bottom border is what shows. BasicTable
        /// supplies the table itself.
        /// </summary>
        public static Table GetHorizontalGrayLineSpacerTable()
        {
            Table t = OfficeWordAPIUtil.BasicTable();

            Row r = new Independentsoft.Office.Word.Tables.Row();
            Cell c = new Independentsoft.Office.Word.Tables.Cell();
            Independentsoft.Office.Word.Paragraph p = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Spacing spacing = new Independentsoft.Office.Word.Spacing();
            spacing.Before = 0;
            spacing.After = 0;
            spacing.LineRule = LineSpacingRule.Exactly;
            spacing.Line = 1; // 1/20 of a point
            p.Spacing = spacing;
            c.Add(p);
            r.Add(c);
            t.Add(r);

            c.BottomBorder = new BottomBorder(StandardBorderStyle.Single_Thick);
            c.BottomBorder.Width = 8; //8/8 of a point
            c.BottomBorder.Color = VulScanExecutiveSummaryReport.IOWC_GRAYSPACER;

            return t;
        }

        /// <summary>
        /// An empty paragraph carrying the spacing that SetPageBreakParagraphSpacing gives
        /// page-break paragraphs, but with no break run.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph GetOnePixelVerticalParagraph()
        {
            Independentsoft.Office.Word.Paragraph p = new Independentsoft.Office.Word.Paragraph();
            SetPageBreakParagraphSpacing(p);
            return p;
        }

        /// <summary>
        /// Solid pattern with bgcolor as pattern colour fills the paragraph background; any earlier
        /// shading is replaced. Color takes the string directly, not via SetColor.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph ChangeParagraphShadingColor(Independentsoft.Office.Word.Paragraph paragraph, string bgcolor)
        {
            Shading btdstart = new Shading(ShadingPattern.Solid);
            btdstart.PatternColor = new Independentsoft.Office.Word.Color(bgcolor);
            paragraph.Shading = btdstart;
            return paragraph;
        }

        /// <summary>
        /// Same solid shading as ChangeParagraphShadingColor, but on a single run, so only that
        /// run's text background is filled.
        /// </summary>
        public static Independentsoft.Office.Word.Run ChangeRunShadingColor(Independentsoft.Office.Word.Run r, string bgcolor)
        {
            Shading btdstart = new Shading(ShadingPattern.Solid);
            btdstart.PatternColor = new Independentsoft.Office.Word.Color(bgcolor);
            r.Shading = btdstart;
            return r;
        }

        /// <summary>
        /// Resizes runs in every paragraph of the cell, including runs in hyperlinks, and returns
        /// the same cell. The typed foreach casts each cell element to Paragraph, so the cell must
        /// hold only paragraphs; a nested table in it would fail the cast.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Cell ChangeCellFontSize(Independentsoft.Office.Word.Tables.Cell cell, int fontSize)
        {
            foreach (Independentsoft.Office.Word.Paragraph p in cell.Content)
            {
                foreach (object o in p.Content)
                {
                    if (o is Run)
                    {
                        Run run = (Run)o;
                        run.FontSize = fontSize;
                    }
                    if (o is Hyperlink)
                    {
                        Hyperlink hl = (Hyperlink)o;
                        foreach (Run run in hl.Content)
                        {
                            run.FontSize = fontSize;
                        }
                    }
                }
            }
            return cell;
        }

        /// <summary>
        /// align replaces alignment and italics sets italic; caps writes the text in capitals.
        /// </summary>
        public static void AddParagraph(WordDocument doc, string text, string color, Independentsoft.Office.Word.HorizontalAlignmentType alignment = Independentsoft.Office.Word.HorizontalAlignmentType.Left, bool bold = false, bool italic = false, bool underline = false,
            Independentsoft.Office.Word.HorizontalAlignmentType? align = null, bool italics = false, bool caps = false)
        {
            // Binds to the overload taking a color string, so color goes through SetColor. caps
            // uses ToUpper, which follows the current culture.
            AddParagraph(doc, caps ? text.ToUpper() : text, align ?? alignment, bold, italic || italics, underline, color);
        }

        /// <summary>
        /// color_print keeps the paragraph with the next one, as the keepNext of the sibling reports.
        /// </summary>
        public static void AddParagraph(WordDocument doc, string text, Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignmentType, string color, bool isBold = false, bool italic = false, bool underline = false, bool color_print = false)
        {
            // Binds to the same SetColor overload, passing color_print as keepNext; the returned
            // paragraph is discarded.
            AddParagraph(doc, text, horizontalAlignmentType, isBold, italic, underline, color, color_print);
        }

        /// <summary>
        /// Unlike the other overloads, this one sets the colour through `SetColor`. `keepNext`
        /// keeps the paragraph on the same page as the following one; createBookmark puts a bookmark
        /// named by SurveyResults.GetBookmarkId(text) before it.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph AddParagraph(WordDocument doc, string text, Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline, string color, bool keepNext = false, bool createBookmark = false)
        {
            if (createBookmark)
                AddSafeBookmark(text, doc);
            // The run and paragraph are built here directly: the run keeps CreateRun's default
            // font and size and takes the colour SetColor returns.
            Run run = CreateRun(text, bold, italic, underline);
            Independentsoft.Office.Word.Color c = SetColor(color);
            run.Color = new RunContentColor(c);
            Independentsoft.Office.Word.Paragraph pg = new Independentsoft.Office.Word.Paragraph();
            pg.Add(run);
            pg.HorizontalTextAlignment = horizontalAlignmentType;
            // KeepNext is only ever set to True here; with keepNext false the property is left as
            // the new paragraph has it.
            if (keepNext)
                pg.KeepNext = Independentsoft.Office.ExtendedBoolean.True;
            doc.Body.Add(pg);
            return pg;
        }

        /// <summary>
        /// Naming isBold makes this bind to the many-flag overload; without it the call would pick
        /// this same four-parameter method and recurse, and the five-bool overload's fifth
        /// parameter is strikeOut, not isBold.
        /// </summary>
        public static Run CreateRun(string text, bool bold, bool italic, bool underline) => CreateRun(text, bold, italic, underline, isBold: false);

        /// <summary>
        /// Every run gets the default font size and name for both ASCII and high-ANSI text, so
        /// mixed text renders in one font. The flags after underline are the names other report
        /// versions use for bold (prop and justBold as in their sibling reports) and underline.
        /// </summary>
        public static Run CreateRun(string text, bool bold = false, bool italic = false, bool underline = false, bool isBold = false, bool justBold = false, bool prop = false,
            bool addUnderlineStyle = false, bool underlined = false, bool text_bold = false, bool text_italic = false, bool text_underline = false)
        {
            // Merges the alias flags, so prop = true with bold = false still gives a bold run; the
            // flags only switch formatting on, never off.
            bold |= isBold || justBold || prop || text_bold;
            italic |= text_italic;
            underline |= addUnderlineStyle || underlined || text_underline;
            Run run = new Run();
            run.AddText(text);
            // Default size and font are applied to every run; callers change the size afterwards
            // when they need another.
            run.FontSize = OfficeWordAPIUtil.DefaultFontSize;
            run.AsciiFont = OfficeWordAPIUtil.DefaultFontName;
            run.HighAnsiFont = OfficeWordAPIUtil.DefaultFontName;
            if (bold)
                run.Bold = ExtendedBoolean.True;
            if (italic)
                run.Italic = ExtendedBoolean.True;
            if (underline)
                run.Underline = new Underline(UnderlinePattern.Single);
            return run;
        }

        /// <summary>
        /// Puts howManyBreaks Break elements, built without a break type, ahead of the text inside
        /// the same run, so the text starts that many lines lower; zero or a negative count adds
        /// none. Formatting otherwise matches CreateRun.
        /// </summary>
        public static Run CreateBreakThenRun(int howManyBreaks, string text, bool bold, bool italic, bool underline)
        {
            Run run = new Run();
            if (howManyBreaks > 0)
            {
                for (int i = 0; i < howManyBreaks; i++)
                {
                    run.Add(new Break());
                }
            }
            run.AddText(text);
            run.FontSize = OfficeWordAPIUtil.DefaultFontSize;
            run.AsciiFont = OfficeWordAPIUtil.DefaultFontName;
            run.HighAnsiFont = OfficeWordAPIUtil.DefaultFontName;
            if (bold)
                run.Bold = ExtendedBoolean.True;
            if (italic)
                run.Italic = ExtendedBoolean.True;
            if (underline)
                run.Underline = new Underline(UnderlinePattern.Single);
            return run;
        }

        /// <summary>
        /// record emphasises the run in bold, as its sibling report does; fontSize (half-points) sizes it
        /// unless fixedFontSize keeps the default size.
        /// </summary>
        public static Run CreateRun(string text, bool record, bool bold, bool strikethrough, int fontSize = 0, bool fixedFontSize = false)
        {
            // Five arguments ending in a bool bind to the strikeOut overload, so strikethrough
            // becomes a single strikethrough and record and bold merge into its bold flag.
            // Example: fontSize 28 with fixedFontSize false sets 28; fontSize 0 leaves the
            // default. Among the overloads here, a five-argument call ending in an int binds to
            // the fontsize overload instead, so this one is reached with six arguments or named
            // ones.
            Run run = CreateRun(text, record || bold, false, false, strikethrough);
            if (fontSize > 0 && !fixedFontSize)
                run.FontSize = fontSize;
            return run;
        }

        /// <summary>
        /// Builds the run through the four-flag CreateRun and adds a single strikethrough on top.
        /// </summary>
        public static Run CreateRun(string text, bool bold, bool italic, bool underline, bool strikeOut)
        {
            Run run = CreateRun(text, bold, italic, underline);
            if (strikeOut)
                run.SingleStrikethrough = ExtendedBoolean.True;
            return run;
        }

        /// <summary>
        /// Uses fontsize exactly as given, without doubling and without the default size, while
        /// still applying the default font names.
        /// </summary>
        public static Run CreateRun(string text, bool bold, bool italic, bool underline, int fontsize)
        {
            Run run = new Run();
            run.AddText(text);
            run.FontSize = fontsize;
            run.AsciiFont = OfficeWordAPIUtil.DefaultFontName;
            run.HighAnsiFont = OfficeWordAPIUtil.DefaultFontName;
            if (bold)
                run.Bold = ExtendedBoolean.True;
            if (italic)
                run.Italic = ExtendedBoolean.True;
            if (underline)
                run.Underline = new Underline(UnderlinePattern.Single);
            return run;
        }

        /// <summary>
        /// colorName and text_color name the colour like color; the other flags are the bold, italic
        /// and underline names of other report versions (prop is bold, as in the sibling reports).
        /// </summary>
        public static Run CreateRunColor(string text, bool bold = false, bool italic = false, bool underline = false, string color = "",
            string colorName = null, string text_color = null, bool isBold = false, bool prop = false, bool text_bold = false, bool text_italic = false, bool text_underline = false)
        {
            // The colour name is taken from colorName, then text_color, then color; the first
            // non-null wins, so a null colorName with text_color "red" uses "red". The colour is
            // set after CreateRun, replacing whatever the run had.
            Independentsoft.Office.Word.Color c = SetColor(colorName ?? text_color ?? color);
            Run run = CreateRun(text, bold || isBold || prop || text_bold, italic || text_italic, underline || text_underline);
            run.Color = new RunContentColor(c);
            return run;
        }

        /// <summary>
        /// Recolours an existing run in place and returns the same run.
        /// </summary>
        public static Run CreateRunColor(Run run, string color)
        {
            Independentsoft.Office.Word.Color c = SetColor(color);
            run.Color = new RunContentColor(c);
            return run;
        }

        /// <summary>
        /// Same as CreateRunColor with a single strikethrough added when strikeOut is true.
        /// </summary>
        public static Run CreateRunColor(string text, bool bold, bool italic, bool underline, string color, bool strikeOut)
        {
            Independentsoft.Office.Word.Color c = SetColor(color);
            Run run = CreateRun(text, bold, italic, underline);
            if (strikeOut)
                run.SingleStrikethrough = ExtendedBoolean.True;
            run.Color = new RunContentColor(c);
            return run;
        }

        /// <summary>
        /// Resets size and both font names to the defaults; bold, italic, underline and colour are
        /// left alone.
        /// </summary>
        public static Run ChangeRunFont(Run run)
        {
            run.FontSize = OfficeWordAPIUtil.DefaultFontSize;
            run.AsciiFont = OfficeWordAPIUtil.DefaultFontName;
            run.HighAnsiFont = OfficeWordAPIUtil.DefaultFontName;
            return run;
        }

        /// <summary>
        /// keepFont true changes only the size; false also restores the default font names.
        /// </summary>
        public static Run ChangeRunFont(Run run, int newSize, bool keepFont)
        {
            run.FontSize = newSize;
            if (!keepFont)
            {
                run.AsciiFont = OfficeWordAPIUtil.DefaultFontName;
                run.HighAnsiFont = OfficeWordAPIUtil.DefaultFontName;
            }
            return run;
        }

        /// <summary>
        /// Builds a fresh run from text with the given size and default fonts; no bold, italic or
        /// colour is applied.
        /// </summary>
        public static Run ChangeRunFont(string text, int newSize)
        {
            Run run = new Run();
            run.AddText(text);
            run.FontSize = newSize;
            run.AsciiFont = OfficeWordAPIUtil.DefaultFontName;
            run.HighAnsiFont = OfficeWordAPIUtil.DefaultFontName;
            return run;
        }

        /// <summary>
        /// Returns the value of the last Text element with a non-null value, not a concatenation: a
        /// run holding Text "a", a Break and Text "b" yields "b". A run with no such Text yields
        /// the empty string.
        /// </summary>
        public static string TextFromRun(Run run)
        {
            string text = "";
            foreach (IContentElement ice in run.GetContentElements())
            {
                string s = ice.GetType().ToString();
                if (ice is Text)
                {
                    Text t = (Text)ice;
                    if (t.Value == null)
                        continue; // probably an Image, or some other implementation that we don't handle
                    text = t.Value;
                }
            }
            return text;
        }

        /// <summary>
        /// Same rule as TextFromRun, over the elements the cell's GetContentElements returns, so a
        /// cell with several text pieces yields only the last.
        /// </summary>
        public static string TextFromCell(Cell cell)
        {
            string text = "";
            foreach (IContentElement ice in cell.GetContentElements())
            {
                string s = ice.GetType().ToString();
                if (ice is Text)
                {
                    Text t = (Text)ice;
                    if (t.Value == null)
                        continue; // probably an Image, or some other implementation that we don't handle
                    text = t.Value;
                }
            }
            return text;
        }

        /// <summary>
        /// Appends a run in the default font and size to an existing paragraph, after whatever it
        /// already holds.
        /// </summary>
        public static void AddRun(Independentsoft.Office.Word.Paragraph paragraph, string text, bool bold = false, bool italic = false, bool underline = false)
        {
            Run run = CreateRun(text, bold, italic, underline);
            paragraph.Add(run);
        }

        /// <summary>
        /// Builds runs reading as an English list: ", " between items and " and " before the last,
        /// with only the items underlined. ["A","B","C"] gives A, ", ", B, " and ", C; two items
        /// give A, " and ", B; one item gives just that item, and an empty list gives no runs.
        /// </summary>
        public static List<Run> GetRunsForItems(List<string> itemList, bool underline)
        {
            List<Run> runList = new List<Run>();
            for (int i = 0; i < itemList.Count; i++)
            {
                string item = itemList[i];
                if (i == 0)
                {
                    Run r = OfficeWordAPIUtil.CreateRun(item, false, false, underline);
                    runList.Add(r);
                }
                else if (i == itemList.Count - 1)
                {
                    Run r2 = OfficeWordAPIUtil.CreateRun(" and ", false, false, false);
                    runList.Add(r2);
                    Run r1 = OfficeWordAPIUtil.CreateRun(item, false, false, underline);
                    runList.Add(r1);
                }
                else
                {
                    Run r3 = OfficeWordAPIUtil.CreateRun(", ", false, false, false);
                    runList.Add(r3);
                    Run r1 = OfficeWordAPIUtil.CreateRun(item, false, false, underline);
                    runList.Add(r1);
                }
            }
            return runList;
        }

        /// <summary>
        /// Adds a bare paragraph, built the same way as the empty template the trimming helpers
        /// compare against.
        /// </summary>
        public static void AddEmptyParagraph(WordDocument doc)
        {
            Independentsoft.Office.Word.Paragraph p = new Independentsoft.Office.Word.Paragraph();
            doc.Body.Add(p);
        }

        /// <summary>
        /// Each empty line holds an empty run in the given formatting, so the line takes its height.
        /// </summary>
        public static void AddEmptyParagraph(WordDocument doc, int times, bool bold, bool italic, string color = null)
        {
            // times of zero or less adds nothing. The run is empty but carries bold, italic and,
            // when color is given, the SetColor colour.
            for (int i = 0; i < times; i++)
            {
                Independentsoft.Office.Word.Paragraph p = new Independentsoft.Office.Word.Paragraph();
                p.Add(string.IsNullOrEmpty(color) ? CreateRun("", bold, italic, false) : CreateRunColor("", bold, italic, false, color));
                doc.Body.Add(p);
            }
        }

        /// <summary>
        /// empties, lineBreaks, size and count are other reports' names for times.
        /// </summary>
        public static void AddEmptyParagraph(WordDocument doc, int times = 1, int? empties = null, int? lineBreaks = null, int? size = null, int? count = null)
        {
            // The first non-null alias wins over times, in the order empties, lineBreaks, size,
            // count; for example (doc, 2, size: 5) adds five bare paragraphs. A plain
            // AddEmptyParagraph(doc) binds to the one-paragraph overload instead.
            times = empties ?? lineBreaks ?? size ?? count ?? times;
            for (int i = 0; i < times; i++)
                AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Does nothing when LastElementIsEndOfSection reports true. Otherwise adds a paragraph
        /// holding one page-break run with the page-break spacing, built like the template
        /// RemovePageBreaksOrNewlinesAtEndOfDocx compares against.
        /// </summary>
        public static void AddPageBreak(WordDocument doc)
        {
            if (OfficeWordAPIUtil.LastElementIsEndOfSection(doc))
                return;

            Independentsoft.Office.Word.Paragraph pgbrk = new Independentsoft.Office.Word.Paragraph();
            Run run = new Run();
            run.AddBreak(BreakType.Page);
            pgbrk.Add(run);
            OfficeWordAPIUtil.SetPageBreakParagraphSpacing(pgbrk);
            doc.Body.Add(pgbrk);
        }

        public static void AddPageBreakUnused(WordDocument doc)
        {
        }

        /// <summary>
        /// Rather than adding a separate break paragraph, strips trailing empty and page-break
        /// paragraphs, then appends a page-break run to whatever paragraph now ends the body. When
        /// the body is empty or ends with a non-paragraph such as a table, it falls back to
        /// AddPageBreak. The end-of-section check runs before trimming.
        /// </summary>
        public static void AddPageBreakNew(WordDocument doc)
        {
            if (OfficeWordAPIUtil.LastElementIsEndOfSection(doc))
                return;

            bool pageBreakAdded = false;
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            if (doc.Body.Content.Count > 0)
            {
                if (doc.Body.Content[doc.Body.Content.Count - 1] is Independentsoft.Office.Word.Paragraph)
                {
                    Run run = new Run();
                    run.AddBreak(BreakType.Page);
                    Independentsoft.Office.Word.Paragraph par = (Independentsoft.Office.Word.Paragraph)doc.Body.Content[doc.Body.Content.Count - 1];
                    par.Add(run);

                    // Removing and re-adding puts the same paragraph back as the last element, so
                    // the body order is unchanged.
                    doc.Body.Content.RemoveAt(doc.Body.Content.Count - 1);
                    doc.Body.Add(par);

                    pageBreakAdded = true;
                }
            }
            if (!pageBreakAdded)
            {
                AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Same as AddPageBreakNew, except the paragraph receiving the break also gets
        /// SetPageBreakParagraphSpacing; this applies to whatever paragraph ends the body after
        /// trimming, whether it has text or not, so its spacing changes too.
        /// </summary>
        public static void AddPageBreakNewWithSetPageBreakParagraphSpacingEmptyLastParaOnly(WordDocument doc)
        {
            if (OfficeWordAPIUtil.LastElementIsEndOfSection(doc))
                return;

            bool pageBreakAdded = false;
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            if (doc.Body.Content.Count > 0)
            {
                if (doc.Body.Content[doc.Body.Content.Count - 1] is Independentsoft.Office.Word.Paragraph)
                {
                    Run run = new Run();
                    run.AddBreak(BreakType.Page);
                    Independentsoft.Office.Word.Paragraph par = (Independentsoft.Office.Word.Paragraph)doc.Body.Content[doc.Body.Content.Count - 1];
                    par.Add(run);
                    OfficeWordAPIUtil.SetPageBreakParagraphSpacing(par);

                    doc.Body.Content.RemoveAt(doc.Body.Content.Count - 1);
                    doc.Body.Add(par);

                    pageBreakAdded = true;
                }
            }
            if (!pageBreakAdded)
            {
                AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Trims trailing empty and page-break paragraphs first, so the body ends with exactly one
        /// bare empty paragraph after its last other content; a body ending text, empty, page break
        /// ends text, empty.
        /// </summary>
        public static void AddEmptyParaNew(WordDocument doc)
        {
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Same as AddEmptyParaNew but leaves two bare empty paragraphs at the end.
        /// </summary>
        public static void AddTwoEmptyParaNew(WordDocument doc)
        {
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Only acts once GetParagraphsCountAndAllTablesRowCount reaches pcm.ChunkSize; below that
        /// it adds nothing. At the limit the current document is saved first, then the caller's
        /// variable, passed by ref, is pointed at a new document given the old page size, footer,
        /// header, first-page header and style definitions.
        /// </summary>
        public static void AddChunk(ref WordDocument doc, PageChunkManager pcm)
        {
            int paraCount = GetParagraphsCountAndAllTablesRowCount(doc);
            if (paraCount >= pcm.ChunkSize)
            {
                pcm.SaveChunk(doc);
                WordDocument wdnew = new WordDocument();
                Independentsoft.Office.Word.Sections.PageSize pgs = doc.Body.Section.PageSize;
                wdnew.Body.Section.PageSize = pgs;
                wdnew.Body.Footer = doc.Body.Footer;
                wdnew.Body.Header = doc.Body.Header;
                wdnew.Body.FirstPageHeader = doc.Body.Header; //needed for functional "ChunkTitle (n/n)" labels
                wdnew.Body.FirstPageHeader.Type = Independentsoft.Office.Word.HeaderFooter.HeaderFooterType.Default;
                wdnew.StyleDefinitions = doc.StyleDefinitions;
                doc = null;
                doc = wdnew;
            }
        }

        //instead of checking every count, check every (numberth) count
        public static void AddChunkIfNumberth(ref WordDocument doc, PageChunkManager pcm, int count, int numberth, bool isLast, ref bool wroteNewDocx, int lastChunkNumber, String reportName, String moduleName, IReportStyle _reportStyle, ReportTheme theme)
        {
            // Uses the non-short-circuit |, so count % numberth is evaluated even when isLast is
            // true, and numberth must not be zero. With numberth 50, counts 50, 100 and 150 fire,
            // and any count fires when isLast is set.
            if (count % numberth == 0 | isLast)
            {
                // Example: report "Scan" at chunk 2 of 5 gives "Scan (2/5)"; a lone chunk, 1 of 1,
                // keeps the bare name.
                String chunkedName = reportName + " (" + pcm.ChunkNumber.ToString() + "/" + lastChunkNumber.ToString() + ")"; // set the name folder name 
                bool firstAndLastChunkCheck = false;
                if (pcm.ChunkNumber == 1 && lastChunkNumber == 1) //if there is only 1 page chunk, don't number it
                {
                    firstAndLastChunkCheck = true;
                    chunkedName = reportName;
                }

                // With modernisation on, a lone chunk passes an empty label and the others pass
                // the numbered name; the legacy path always passes chunkedName, which is the bare
                // name for a lone chunk.
                if (ReportModernizationEnabled)
                {
                    if (firstAndLastChunkCheck)
                    {
                        _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, moduleName, _reportStyle, theme, "");    //set docx header and footer
                    }
                    else
                    {
                        _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, moduleName, _reportStyle, theme, chunkedName);    //set docx header and footer
                    }
                }
                else
                {
                    _reportStyle.SetHeadersAndFooters(doc, chunkedName, moduleName);    //set docx header and footer
                }

                // From the second chunk on, the header is set to the default type and cloned as
                // the first-page header, so each chunk's first page carries the same header as the
                // rest.
                if (pcm.ChunkNumber >= 2)
                {
                    doc.Body.Header.Type = Independentsoft.Office.Word.HeaderFooter.HeaderFooterType.Default;           //standard header
                    doc.Body.FirstPageHeader = doc.Body.Header.Clone();                                                 //first page header
                    doc.Body.FirstPageHeader.Type = Independentsoft.Office.Word.HeaderFooter.HeaderFooterType.Default;  //first page header
                }

                // The old document is saved before anything is replaced. The label is rebuilt
                // below from pcm.ChunkNumber read again, so any change SaveChunk makes to the
                // number shows in the next document's headers, while firstAndLastChunkCheck still
                // reflects the number from before saving.
                pcm.SaveChunk(doc);

                //init new doc
                chunkedName = reportName + " (" + pcm.ChunkNumber.ToString() + "/" + lastChunkNumber.ToString() + ")"; // set the name folder name 
                // The new document gets the old page size, footer and styles, then headers from
                // the report style; unlike the saved one it always gets the default header type
                // and a cloned first-page header. It replaces the caller's document through the
                // ref parameter even on the last call, and wroteNewDocx tells the caller the swap
                // happened.
                WordDocument wdnew = new WordDocument();
                Independentsoft.Office.Word.Sections.PageSize pgs = doc.Body.Section.PageSize;
                wdnew.Body.Section.PageSize = pgs;
                wdnew.Body.Footer = doc.Body.Footer;
                wdnew.StyleDefinitions = doc.StyleDefinitions;
                if (ReportModernizationEnabled)
                {
                    if (firstAndLastChunkCheck)
                    {
                        _reportStyle.SetHeadersAndFootersReportModernization(wdnew, reportName, moduleName, _reportStyle, theme, "");    //set docx header and footer
                    }
                    else
                    {
                        _reportStyle.SetHeadersAndFootersReportModernization(wdnew, reportName, moduleName, _reportStyle, theme, chunkedName);    //set docx header and footer
                    }
                }
                else
                {
                    _reportStyle.SetHeadersAndFooters(wdnew, chunkedName, moduleName);    //set docx header and footer
                }
                wdnew.Body.Header.Type = Independentsoft.Office.Word.HeaderFooter.HeaderFooterType.Default;           //standard header
                wdnew.Body.FirstPageHeader = wdnew.Body.Header.Clone();                                                 //first page header
                wdnew.Body.FirstPageHeader.Type = Independentsoft.Office.Word.HeaderFooter.HeaderFooterType.Default;    //first page header
                doc = null;
                doc = wdnew;
                wroteNewDocx = true;
            }
        }

        /// <summary>
        /// Without a chunk manager this is AddPageBreak. With one, reaching ChunkSize saves the
        /// document and swaps in pcm.GetNewDocument(doc) without adding any break; below the limit
        /// it adds the same break paragraph as AddPageBreak but skips its end-of-section check.
        /// </summary>
        public static void AddChunkablePageBreak(ref WordDocument doc, PageChunkManager pcm)
        {
            if (pcm == null)
            {
                AddPageBreak(doc);
            }
            else
            {
                int paraCount = GetParagraphsCountAndAllTablesRowCount(doc);
                if (paraCount >= pcm.ChunkSize)
                {
                    pcm.SaveChunk(doc);
                    WordDocument wdnew = pcm.GetNewDocument(doc);
                    doc = null;
                    doc = wdnew;
                }
                else
                {
                    Independentsoft.Office.Word.Paragraph pgbrk = new Independentsoft.Office.Word.Paragraph();
                    Run run = new Run();
                    run.AddBreak(BreakType.Page);
                    pgbrk.Add(run); // must have spacing before, for some reason
                    OfficeWordAPIUtil.SetPageBreakParagraphSpacing(pgbrk);
                    doc.Body.Add(pgbrk);
                }
            }
        }

        /// <summary>
        /// Same pattern as AddChunkablePageBreak: a null pcm adds a bare paragraph via
        /// AddEmptyParagraph; at the limit the document is saved and replaced by one built like
        /// AddChunk's, with no empty paragraph added; below it AddEmptyPara is called.
        /// </summary>
        public static void AddChunkableEmptyPara(ref WordDocument doc, PageChunkManager pcm)
        {
            if (pcm == null)
            {
                AddEmptyParagraph(doc);
            }
            else
            {
                int paraCount = GetParagraphsCountAndAllTablesRowCount(doc);
                if (paraCount >= pcm.ChunkSize)
                {
                    pcm.SaveChunk(doc);
                    WordDocument wdnew = new WordDocument();
                    Independentsoft.Office.Word.Sections.PageSize pgs = doc.Body.Section.PageSize;
                    wdnew.Body.Section.PageSize = pgs;
                    wdnew.Body.Footer = doc.Body.Footer;
                    wdnew.Body.Header = doc.Body.Header;
                    wdnew.Body.FirstPageHeader = doc.Body.Header; //needed for functional "ChunkTitle (n/n)" labels
                    wdnew.Body.FirstPageHeader.Type = Independentsoft.Office.Word.HeaderFooter.HeaderFooterType.Default;
                    wdnew.StyleDefinitions = doc.StyleDefinitions;
                    doc = null;
                    doc = wdnew;
                }
                else
                {
                    AddEmptyPara(doc);
                }
            }
        }

        /// <summary>
        /// Sums the content count of each table GetTables returns, which for tables built here are
        /// their rows; a document without tables gives 0.
        /// </summary>
        public static int GetAllTablesTotalRowCount(WordDocument doc)
        {
            Table[] tables = doc.GetTables();
            int rowCount = 0;
            foreach (Table t in tables)
            {
                rowCount += t.Content.Count;
            }
            return rowCount;
        }
    }
}
