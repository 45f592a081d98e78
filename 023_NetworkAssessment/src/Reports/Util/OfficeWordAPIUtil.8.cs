/*
 * Builds the small pieces of Word content that report code places into documents, using the
 * Independentsoft.Office.Word object model. Symbol helpers wrap one Wingdings, Wingdings 2 or
 * Wingdings 3 character in a run, colored and sized from the class's static members such as
 * CheckMarkGreen, XMarkRed, Stop, Go, DefaultFontSize and DefaultTableFontSize. Mark selectors
 * such as GetMark, TrueFalseCheck and NumberCheck choose between Check_Mark and X_Mark from a
 * bool, a string or a number. Link helpers put an optional plain label and a hyperlink into one
 * paragraph; the Add methods append it to the end of the WordDocument body, so the order of calls
 * sets the order in the document, while the Get and Create methods return it for the caller to
 * place.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using NetworkAssessment.IL8N;
using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Reports.Util
{
    public partial class OfficeWordAPIUtil
    {
        /// <summary>
        /// Returns an unattached run holding the Wingdings symbol F0FB in XMarkRed, so the caller
        /// must add it to a paragraph or cell itself.
        /// </summary>
        public static Independentsoft.Office.Word.Run X_MarkRunDefaultText()
        {

            Run Check_MarkRun = new Run();
            Symbol X_Mark = new Symbol();
            X_Mark.Font = "Wingdings";
            X_Mark.Character = "F0FB";

            Check_MarkRun.Add(X_Mark);
            Check_MarkRun.Color = new RunContentColor(XMarkRed);
            // Sized two units above DefaultFontSize, the same as Check_MarkRunDefaultText, so the
            // two marks match when used side by side in body text; for example a DefaultFontSize
            // of 10 gives 12.
            Check_MarkRun.FontSize = OfficeWordAPIUtil.DefaultFontSize + 2;

            return Check_MarkRun;
        }


        /// <summary>
        /// Creates a new centered paragraph through CreateParagraph with empty text and all three
        /// flags false, then appends one run with the Wingdings symbol F0FC in CheckMarkGreen. No
        /// FontSize is set, so the run takes its size from the inherited formatting. GetMark,
        /// GetMarkRed, TrueFalseCheck and NumberCheck all use this paragraph, and because each call
        /// builds a new one, callers can change its alignment or colors without affecting other
        /// marks.
        /// </summary>
        public static Paragraph Check_Mark()
        {

            Independentsoft.Office.Word.Paragraph Paragraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

            Independentsoft.Office.Word.Run Check_MarkRun = new Independentsoft.Office.Word.Run();

            Independentsoft.Office.Word.Symbol Check_Mark = new Independentsoft.Office.Word.Symbol();

            Check_Mark.Font = "Wingdings";
            Check_Mark.Character = "F0FC";

            Check_MarkRun.Add(Check_Mark);
            Check_MarkRun.Color = new RunContentColor(CheckMarkGreen);
            Paragraph.Add(Check_MarkRun);
            // Alignment is set again after the run is added, so the result is centered whatever
            // CreateParagraph does with its alignment argument.
            Paragraph.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

            return Paragraph;
        }

        /// <summary>
        /// Returns only the run, with the same F0FC symbol and CheckMarkGreen as Check_Mark but
        /// sized with DefaultTableFontSize.
        /// </summary>
        public static Independentsoft.Office.Word.Run Check_MarkRun()
        {
              
            Run Check_MarkRun = new Run();

            Symbol Check_Mark = new Symbol();

 
            Check_Mark.Font = "Wingdings";
            Check_Mark.Character = "F0FC";

            Check_MarkRun.Add(Check_Mark);
            Check_MarkRun.Color = new RunContentColor(CheckMarkGreen);
            Check_MarkRun.FontSize=OfficeWordAPIUtil.DefaultTableFontSize;

            return Check_MarkRun;
        }
        /// <summary>
        /// Same symbol and color as Check_MarkRun, but sized DefaultFontSize + 2 to match
        /// X_MarkRunDefaultText.
        /// </summary>
        public static Independentsoft.Office.Word.Run Check_MarkRunDefaultText()
        {

            Run Check_MarkRun = new Run();
            Symbol Check_Mark = new Symbol(); 
  
            Check_Mark.Font = "Wingdings";
            Check_Mark.Character = "F0FC";

            Check_MarkRun.Add(Check_Mark);
            Check_MarkRun.Color = new RunContentColor(CheckMarkGreen);
            Check_MarkRun.FontSize = OfficeWordAPIUtil.DefaultFontSize + 2;

            return Check_MarkRun;
        }


        /// <summary>
        /// Differs from Check_MarkRun only in color: the F0FC symbol is drawn in XMarkRed at
        /// DefaultTableFontSize.
        /// </summary>
        public static Independentsoft.Office.Word.Run Check_MarkRunRed()
        {

            Run Check_MarkRun = new Run();

            Symbol Check_Mark = new Symbol(); 

            Check_Mark.Font = "Wingdings";
            Check_Mark.Character = "F0FC";

            Check_MarkRun.Add(Check_Mark);
            Check_MarkRun.Color = new RunContentColor(XMarkRed);
            Check_MarkRun.FontSize = OfficeWordAPIUtil.DefaultTableFontSize;

            return Check_MarkRun;
        }
        /// <summary>
        /// Differs from Check_MarkRun only in color: the F0FC symbol uses DefaultTextColor, so it
        /// matches the surrounding text.
        /// </summary>
        public static Independentsoft.Office.Word.Run Check_MarkRunDef()
        {

            Run Check_MarkRun = new Run();

            Symbol Check_Mark = new Symbol(); 

            Check_Mark.Font = "Wingdings";
            Check_Mark.Character = "F0FC";

            Check_MarkRun.Add(Check_Mark);
            Check_MarkRun.Color = new RunContentColor(DefaultTextColor);
            Check_MarkRun.FontSize = OfficeWordAPIUtil.DefaultTableFontSize;

            return Check_MarkRun;
        }


        /// <summary>
        /// Returns Check_Mark's paragraph for true and X_Mark's for false. Both branches replace
        /// the paragraph made on the first line, so its Left alignment never reaches the caller;
        /// use GetMarkLeft when the mark must be left aligned.
        /// </summary>
        public static Paragraph GetMark(bool check)
        {
            Paragraph Paragraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);

            if (check)
            {
                Paragraph = Check_Mark();

            }
            else
            {
                Paragraph = X_Mark();

            }

            return Paragraph;
        }
        /// <summary>
        /// Takes the paragraph from GetMark and overwrites only its horizontal alignment, so the
        /// symbol, color and size stay the same as in GetMark.
        /// </summary>
        public static Paragraph GetMarkLeft(bool check)
        {
            Paragraph Paragraph = GetMark(check);

            Paragraph.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Left;
            return Paragraph;
        }
        /// <summary>
        /// Passes null for both colors, so the builders' own colors stay in place.
        /// </summary>
        public static Paragraph GetMark(string check)
        {
            return GetMark(check, null, null);
        }
        /// <summary>
        /// Maps a text value to a mark paragraph and can recolor it: "true" gives Check_Mark,
        /// "false" and "n/a" give X_Mark, and any other text gives an empty left-aligned paragraph.
        /// The result is never null.
        /// </summary>
        public static Paragraph GetMark(string check, byte[] checkColor, byte[] xColor)
        {
            Paragraph Paragraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
            // The value is lower-cased before each comparison, so "True" and "TRUE" also match;
            // check must not be null, because ToLower is called on it.
            if (check.ToLower() == "true")
            {
                Paragraph = Check_Mark();
                // The color is applied only when the array holds exactly three bytes, read as red,
                // green and blue with full opacity; for example {0, 128, 0} gives a mid green. A
                // null array, or one of any other length, leaves CheckMarkGreen.
                if (checkColor != null && checkColor.Length == 3)
                {
                    // OfType keeps only the runs placed directly in the paragraph's content, so
                    // every top-level run, including the symbol run Check_Mark adds, gets the new
                    // color.
                    foreach (Independentsoft.Office.Word.Run r in Paragraph.Content.OfType<Independentsoft.Office.Word.Run>())
                    {
                        r.Color = new RunContentColor(new Color(System.Drawing.Color.FromArgb(checkColor[0], checkColor[1], checkColor[2])));
                    }
                }

            }
            else if (check.ToLower() == "false")
            {
                Paragraph = X_Mark();
                // Uses the same three-byte rule as checkColor, applied to the runs X_Mark returns.
                if (xColor != null && xColor.Length == 3)
                {
                    foreach (Independentsoft.Office.Word.Run r in Paragraph.Content.OfType<Independentsoft.Office.Word.Run>())
                    {
                        r.Color = new RunContentColor(new Color(System.Drawing.Color.FromArgb(xColor[0], xColor[1], xColor[2])));
                    }
                }

            }
            else if (check.ToLower() == "n/a")
            {
                // "n/a" produces exactly the same mark and the same xColor override as "false", so
                // the two values look the same in the report.
                Paragraph = X_Mark();
                if (xColor != null && xColor.Length == 3)
                {
                    foreach (Independentsoft.Office.Word.Run r in Paragraph.Content.OfType<Independentsoft.Office.Word.Run>())
                    {
                        r.Color = new RunContentColor(new Color(System.Drawing.Color.FromArgb(xColor[0], xColor[1], xColor[2])));
                    }
                }

            }
            else 
            {
                // An unrecognized value, including the empty string, returns the blank paragraph
                // from CreateParagraph, so the caller still has a paragraph to insert.
                return Paragraph;
            }
           


            return Paragraph;
        }



        /// <summary>
        /// Returns Check_Mark passed through SetParagraphTextColor with the key "checkmark" when
        /// check is true. When it is false, it returns an empty left-aligned paragraph and never an
        /// X mark.
        /// </summary>
        public static Paragraph GetMarkRed(bool check)
        {
            Paragraph Paragraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);

            if (check)
            {
                Paragraph = Check_Mark();
                // Runs after Check_Mark has set CheckMarkGreen, so any color that
                // SetParagraphTextColor applies replaces that green.
                SetParagraphTextColor(Paragraph, "checkmark");
            } else
            {
                return Paragraph;
            }

            return Paragraph;
        }
        /// <summary>
        /// Builds a centered paragraph with two runs: the Wingdings 3 symbol 70 at size 10, then
        /// the number at DefaultFontSize, both in the Stop color. For example, UpArrow("5") shows
        /// the symbol followed by " 5".
        /// </summary>
        public static Paragraph UpArrow(string number)
        {
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(null, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

            Run symRun = new Run();
            Independentsoft.Office.Word.Symbol sym = new Independentsoft.Office.Word.Symbol()
            {
                Character = "70",
                Font = "Wingdings 3"
            };
            symRun.FontSize = 10;
            symRun.Add(sym);
            symRun.Color = new RunContentColor(Stop);

            Run numRun = new Run();

            numRun.FontSize = OfficeWordAPIUtil.DefaultFontSize;
            // The leading space is the only gap between the symbol and the number, because the two
            // runs are placed next to each other. A null number still gives a single space,
            // because C# string concatenation treats null as empty.
            numRun.AddText(" " + number);
            numRun.Color = new RunContentColor(Stop);
            paragraph.Add(symRun);
            paragraph.Add(numRun);

            return paragraph;
        }
        /// <summary>
        /// Same layout as UpArrow, but with Wingdings 3 symbol 71 and the Go color on both runs.
        /// </summary>
        public static Paragraph DownArrow(string number)
        {
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(null, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

            Run symRun = new Run();
            Independentsoft.Office.Word.Symbol sym = new Independentsoft.Office.Word.Symbol()
            {
                Character = "71",
                Font = "Wingdings 3"
            };
            symRun.FontSize = 10;
            symRun.Add(sym);
            symRun.Color = new RunContentColor(Go);

            Run numRun = new Run();

            numRun.FontSize = OfficeWordAPIUtil.DefaultFontSize;

            numRun.AddText(" " + number);
            numRun.Color = new RunContentColor(Go);
            paragraph.Add(symRun);
            paragraph.Add(numRun);

            return paragraph;
        }
        /// <summary>
        /// Chooses the same way as GetMark(bool): Check_Mark's paragraph for true and X_Mark's for
        /// false.
        /// </summary>
        public static Paragraph TrueFalseCheck(bool check)
        {
            Paragraph par = new Paragraph();
            if (check)
            {
                par = Check_Mark();
            }
            else
            {
                par = X_Mark();
            }

            return par;
        }
        /// <summary>
        /// Only positive numbers give Check_Mark; zero and negatives give X_Mark. For example 3
        /// gives a check mark, while 0 and -1 both give X_Mark.
        /// </summary>
        public static Paragraph NumberCheck(int number)
        {
            Paragraph par = new Paragraph();
            if (number > 0)
            {
                par = Check_Mark();
            }
            else
            {
                par = X_Mark();
            }

            return par;
        }
        /// <summary>
        /// Wraps the drawing object in a run inside a new centered paragraph and appends it to the
        /// end of doc.Body, so it appears after everything added before this call.
        /// </summary>
        public static void AddDrawingObject(WordDocument doc, DrawingObject drawingObj)
        {
            Run newRun = new Run();
            newRun.Add(drawingObj);
            
            // put the drawing object into a centered paragraph and add it to the document
            Paragraph par = new Paragraph();
            par.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            par.Add(newRun);
            doc.Body.Add(par);
        }
        /// <summary>
        /// Sets the left indentation by level: 1 gives 600, 2 gives 1200 and 3 gives 1800, so each
        /// level adds 600. Any other level, such as 0 or 4, leaves the paragraph's indentation as
        /// it was. The same paragraph instance is changed and returned, so callers may ignore the
        /// return value. Assigning a new Indentation replaces the whole object, so only Left is set
        /// afterwards.
        /// </summary>
        public static Paragraph ParagraphIndentation(Paragraph paragraph, int lvl)
        {
            Indentation myIndent = new Indentation();

            switch (lvl)
            {
                case 1:
                    myIndent.Left= 600;
                    paragraph.Indentation = myIndent;
                    break;
                case 2:
                    myIndent.Left = 1200;
                    paragraph.Indentation = myIndent;
                    break;
                case 3:
                    myIndent.Left = 1800;
                    paragraph.Indentation = myIndent;
                    break;
            }
            return paragraph;
        }
        /// <summary>
        /// Returns a bare run with the Wingdings symbol 6C and no size or color, so it takes the
        /// formatting around it. BulletPointParagraph builds the same symbol itself and does not
        /// call this method.
        /// </summary>
        public static Run GetBulletRun()
        {
            Symbol bullet = new Symbol();
            bullet.Character = "6C";
            bullet.Font = "Wingdings";

            Run bulRun = new Run();

            bulRun.Add(bullet);

            return bulRun;
        }
        /// <summary>
        /// Makes the text into a run through CreateRun with all three flags false, wraps it with
        /// BulletPointParagraph, and appends the result to the end of the body.
        /// </summary>
        public static void AddBulletPointParagraph(WordDocument doc, string bulletText)
        {
            Paragraph par = new Paragraph();
            Run parRun = new Run();


            parRun = OfficeWordAPIUtil.CreateRun(bulletText, false, false, false);

            par = OfficeWordAPIUtil.BulletPointParagraph(parRun);

            doc.Body.Add(par);
        }
        /// <summary>
        /// Adds one bullet paragraph per entry, in list order; an empty list adds nothing, and a
        /// null list throws when the foreach starts.
        /// </summary>
        public static void AddBulletPointParagraphs(WordDocument doc, List<string> bulletTexts)
        {
            foreach (string bullet in bulletTexts)
            {
                AddBulletPointParagraph(doc, bullet);
            }
        }
        public static void AddBulletPointParagraphsNewLineSeparated(WordDocument doc, string bulletTexts)
        {
            // Splits only on the exact Environment.NewLine sequence and keeps empty entries. On
            // Windows, "a\r\n\r\nb" becomes "a", "" and "b", which gives three bullets with an
            // empty middle one, and a lone "\n" is not treated as a break. Text without a newline
            // gives a single bullet, and a null string throws.
            string[] split = bulletTexts.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            foreach (string bullet in split)
            {
                AddBulletPointParagraph(doc, bullet);
            }
        }
        /// <summary>
        /// Returns a left-aligned paragraph holding, in order, the 6C Wingdings bullet run, a run
        /// of four spaces, and the caller's run. The left indentation of 200 moves the whole line,
        /// bullet included.
        /// </summary>
        public static Paragraph BulletPointParagraph(Run text)
        {
            Symbol bullet = new Symbol();
            bullet.Character = "6C";
            bullet.Font = "Wingdings";
            Paragraph par = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
            Indentation parInd = new Indentation();
            parInd.Left = 200;
            Run bulRun = new Run();
            bulRun.Add(bullet);
            Run spaceRun = new Run();
            // The four spaces are the only gap between bullet and text; there is no tab, so the
            // width of the gap depends on the font.
            spaceRun.AddText("    ");
            par.Add(bulRun);
            par.Indentation = parInd;
            par.Add(spaceRun);
     
            par.Add(text);

            return par;
        }
        /// <summary>
        /// Returns an uncolored run with the Wingdings 2 symbol 2A at size 24.
        /// </summary>
        public static Independentsoft.Office.Word.Run BoxParagraph()
        {
            Independentsoft.Office.Word.Symbol bullet = new Independentsoft.Office.Word.Symbol();

            bullet.Character = "2A";
            bullet.Font = "Wingdings 2";
            Run bulRun = new Run();
            bulRun.FontSize = 24;
            bulRun.Add(bullet);

            return bulRun;
        }
        /// <summary>
        /// Returns an uncolored run with the Wingdings 2 symbol 52 at size 19.
        /// </summary>
        public static Independentsoft.Office.Word.Run BoxWithCheckParagraph()
        {
            Independentsoft.Office.Word.Symbol bullet = new Independentsoft.Office.Word.Symbol();

            bullet.Character = "52";
            bullet.Font = "Wingdings 2";
            Run bulRun = new Run();
            bulRun.FontSize = 19;
            bulRun.Add(bullet);

            return bulRun;
        }

        /// <summary>
        /// Appends a left-aligned paragraph made of the Wingdings symbol 6E at size 19, drawn in
        /// the given color, followed by one run with three spaces and then the text. The
        /// System.Drawing color is converted through the Word Color constructor.
        /// </summary>
        public static void ColorBox(string text, System.Drawing.Color colorString, WordDocument doc)
        {
            Color rectColor = new Color(colorString);

            Independentsoft.Office.Word.Symbol bullet = new Independentsoft.Office.Word.Symbol();

            bullet.Character = "6E";
            bullet.Font = "Wingdings";
            Run bulRun = new Run();
            bulRun.FontSize = 19;
            bulRun.Add(bullet);
            bulRun.Color = new RunContentColor(rectColor);

            Run fullText = CreateRun("   " + text,false,false,false);

            Paragraph par = CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
            par.Add(bulRun);
            par.Add(fullText);

            doc.Body.Add(par);

        }

        /// <summary>
        /// Uses the same symbol, size and color as ColorBox, but the three spaces and the text are
        /// separate runs, so any setting on fullText leaves the gap run untouched.
        /// </summary>
        public static void ColorBoxStrike(string text, System.Drawing.Color colorString, WordDocument doc)
        {
            Color rectColor = new Color(colorString);

            Independentsoft.Office.Word.Symbol bullet = new Independentsoft.Office.Word.Symbol();

            bullet.Character = "6E";
            bullet.Font = "Wingdings";
            Run bulRun = new Run();
            bulRun.FontSize = 19;
            bulRun.Add(bullet);
            bulRun.Color = new RunContentColor(rectColor);

            Run space = CreateRun("   ", false, false, false);

            Run fullText = CreateRun(text, false, false, false);
            fullText.SingleStrikethrough = ExtendedBoolean.False;

            Paragraph par = CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
            par.Add(bulRun);
            par.Add(space);
            par.Add(fullText);

            doc.Body.Add(par);

        }


        /// <summary>
        /// Appends the same label-plus-link paragraph as AddHyperlinkToBookmark, except that the
        /// link run's Bold is explicitly set to ExtendedBoolean.False.
        /// </summary>
        public static void AddHyperlinkToBookmarkBoldLabel(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document)
        {
            // create the paragraph and spacing objects
            Paragraph newParagraph = new Paragraph();
            newParagraph.Spacing = new Spacing() { After = 0 };

            // create first run object
            Run run1 = new Run();

            // declare nonHyperlink 
            Text nonHyperlink = new Text(nonHyperlinkText);
            // PreserveSpace keeps the label's leading and trailing spaces when the document is
            // saved; without it a label such as "See " would lose its trailing space and run into
            // the link text.
            nonHyperlink.PreserveSpace = true;

            // set the non-hyperlink text and format
            run1.Add(nonHyperlink);

            // add non-hyperlink to paragraph
            newParagraph.Add(run1);

            // set spacing
            var newSpacing = new Spacing();
            // This spacing is assigned just before the paragraph is appended, so it replaces the
            // After = 0 set at the start. It gives 150 after the paragraph and a Line value of 240
            // with the Auto rule, which Word reads as single line spacing.
            newSpacing.After = 150;
            newSpacing.Line = 240;
            newSpacing.LineRule = LineSpacingRule.Auto;


            // create second run object
            Run run2 = new Run();

            // create hyperlink object
            Hyperlink hyperlink = new Hyperlink()
            {
                History = ExtendedBoolean.False,
                Anchor = bookmarkId,
                ToolTip = "Jump to " + hyperlinkText,
            };

            //  create hyperlink text object
            Text hyperlinkTextObj = new Text(hyperlinkText);
            //add hyperlink color
            run2.Color = new RunContentColor(OfficeWordAPIUtil.HyperLinkColor);
            // add hyperlink text to its run object
            run2.Add(hyperlinkTextObj);
            // set font to not be bold (to differentiate from non-hyperlink text, if necessary)
            run2.Bold = ExtendedBoolean.False;

            // add hyperlink Text to hyperlink run object
            hyperlink.Add(run2);
            // add hyperlink to paragraph
            newParagraph.Add(hyperlink);

            // add spacing to paragraph
            newParagraph.Spacing = newSpacing;

            // add new paragraph to document
            document.Body.Add(newParagraph);

        }


        /// <summary>
        /// Appends a paragraph made of the plain label run followed by a hyperlink whose Anchor is
        /// bookmarkId, which makes it a jump inside the same document. The link run uses
        /// HyperLinkColor, and the tooltip is the fixed English "Jump to " plus the link text. For
        /// example, nonHyperlinkText "See " and hyperlinkText "Findings" show "See Findings" with
        /// the tooltip "Jump to Findings".
        /// </summary>
        public static void AddHyperlinkToBookmark(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document )
        {
            // create the paragraph and spacing objects
            Paragraph newParagraph = new Paragraph();
            newParagraph.Spacing = new Spacing() { After = 0 };

            // create first run object
            Run run1 = new Run();

            // declare nonHyperlink 
            Text nonHyperlink = new Text(nonHyperlinkText);
            nonHyperlink.PreserveSpace = true;

            // set the non-hyperlink text and format
            run1.Add(nonHyperlink);

            // add non-hyperlink to paragraph
            newParagraph.Add(run1);

            // set spacing
            var newSpacing = new Spacing();
            newSpacing.After = 150;
            newSpacing.Line = 240;
            newSpacing.LineRule = LineSpacingRule.Auto;


            // create second run object
            Run run2 = new Run();

            // create hyperlink object
            Hyperlink hyperlink = new Hyperlink()
            {
                History = ExtendedBoolean.False,
                Anchor = bookmarkId,
                ToolTip = "Jump to " + hyperlinkText,
            };

            //  create hyperlink text object
            Text hyperlinkTextObj = new Text(hyperlinkText);
            //add hyperlink color
            run2.Color = new RunContentColor(OfficeWordAPIUtil.HyperLinkColor);
            // add hyperlink text to its run object
            run2.Add(hyperlinkTextObj);

            // add hyperlink Text to hyperlink run object
            hyperlink.Add(run2);
            // add hyperlink to paragraph
            newParagraph.Add(hyperlink);

            // add spacing to paragraph
            newParagraph.Spacing = newSpacing;

            // add new paragraph to document
            document.Body.Add(newParagraph);

        }

        /// <summary>
        /// Converts the id through SurveyResults.GetBookmarkId before creating the link, so the
        /// link resolves only if a bookmark with that same converted id exists in the document.
        /// </summary>
        public static void AddHyperlinkToSafeBookmark(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document)
        {
            string bookmarkIdLength = SurveyResults.GetBookmarkId(bookmarkId);
            AddHyperlinkToBookmark(bookmarkIdLength, hyperlinkText, nonHyperlinkText, document);
        }
        /// <summary>
        /// Uses the same label run and final spacing as the bookmark links, but the second run is
        /// plain text with no hyperlink and no link color. The paragraph is then indented by level
        /// through ParagraphIndentation.
        /// </summary>
        public static void AddPlaintextNoHyperlinkToBookmark(string hyperlinkPlaintext, string nonHyperlinkText, WordDocument document, int indent)
        {
            // create the paragraph and spacing objects
            Paragraph newParagraph = new Paragraph();
            newParagraph.Spacing = new Spacing() { After = 0 };

            // create first run object
            Run run1 = new Run();

            // declare nonHyperlink 
            Text nonHyperlink = new Text(nonHyperlinkText);
            nonHyperlink.PreserveSpace = true;

            // set the non-hyperlink text and format
            run1.Add(nonHyperlink);

            // add non-hyperlink to paragraph
            newParagraph.Add(run1);

            // set spacing
            var newSpacing = new Spacing();
            newSpacing.After = 150;
            newSpacing.Line = 240;
            newSpacing.LineRule = LineSpacingRule.Auto;


            // create second run object
            Run run2 = new Run();

            Text hyperlink = new Text(hyperlinkPlaintext);
            run2.Add(hyperlink);
            newParagraph.Add(run2);

            // MirrorIndents makes Word treat the left and right indents as inside and outside
            // margins on facing pages. The level indentation is set right after, and only levels 1
            // to 3 change it.
            newParagraph.MirrorIndents = ExtendedBoolean.True;
            ParagraphIndentation(newParagraph, indent);
            // add spacing to paragraph
            newParagraph.Spacing = newSpacing;

            // add new paragraph to document
            document.Body.Add(newParagraph);

        }

        /// <summary>
        /// Behaves like the four-argument overload, and also sets MirrorIndents and applies
        /// ParagraphIndentation with tabbedIn as the level. Levels 1 to 3 indent the paragraph by
        /// 600 per level; any other value leaves it unindented.
        /// </summary>
        public static void AddHyperlinkToBookmark(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document, int tabbedIn)
        {
            int indent = tabbedIn;
            // create the paragraph and spacing objects
            Paragraph newParagraph = new Paragraph();
            newParagraph.Spacing = new Spacing() { After = 0 };

            // create first run object
            Run run1 = new Run();

            // declare nonHyperlink 
            Text nonHyperlink = new Text(nonHyperlinkText);
            nonHyperlink.PreserveSpace = true;

            // set the non-hyperlink text and format
            run1.Add(nonHyperlink);

            // add non-hyperlink to paragraph
            newParagraph.Add(run1);

            // set spacing
            var newSpacing = new Spacing();
            newSpacing.After = 150;
            newSpacing.Line = 240;
            newSpacing.LineRule = LineSpacingRule.Auto;


            // create second run object
            Run run2 = new Run();

            // create hyperlink object
            Hyperlink hyperlink = new Hyperlink()
            {
                History = ExtendedBoolean.False,
                Anchor = bookmarkId,
                ToolTip = "Jump to " + hyperlinkText,
            };

            //  create hyperlink text object
            Text hyperlinkTextObj = new Text(hyperlinkText);
            //add hyperlink color
            run2.Color = new RunContentColor(OfficeWordAPIUtil.HyperLinkColor);
            // add hyperlink text to its run object
            run2.Add(hyperlinkTextObj);

            // add hyperlink Text to hyperlink run object
            hyperlink.Add(run2);
            // add hyperlink to paragraph
            newParagraph.Add(hyperlink);

            newParagraph.MirrorIndents = ExtendedBoolean.True;
            ParagraphIndentation(newParagraph, indent);
            // add spacing to paragraph
            newParagraph.Spacing = newSpacing;

            // add new paragraph to document
            document.Body.Add(newParagraph);

        }

        /// <summary>
        /// Applies the same GetBookmarkId conversion as the four-argument version, then passes the
        /// indent level through unchanged.
        /// </summary>
        public static void AddHyperlinkToSafeBookmark(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document, int indent)
        {
            string bookmarkIdLength = SurveyResults.GetBookmarkId(bookmarkId);
            AddHyperlinkToBookmark(bookmarkIdLength, hyperlinkText, nonHyperlinkText, document, indent);
        }

        /// <summary>
        /// Points the link into another file instead of using Anchor: Target is otherFile, then
        /// "#", then bookmarkId. For example, "Detail.docx" and "B12" give "Detail.docx#B12".
        /// Indentation and spacing follow the indented AddHyperlinkToBookmark.
        /// </summary>
        public static void AddHyperlinkToBookmarkOtherFile(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document, int indent, string otherFile)
        {
            // create the paragraph and spacing objects
            Paragraph newParagraph = new Paragraph();
            newParagraph.Spacing = new Spacing() { After = 0 };

            // create first run object
            Run run1 = new Run();

            // declare nonHyperlink 
            Text nonHyperlink = new Text(nonHyperlinkText);
            nonHyperlink.PreserveSpace = true;

            // set the non-hyperlink text and format
            run1.Add(nonHyperlink);

            // add non-hyperlink to paragraph
            newParagraph.Add(run1);

            // set spacing
            var newSpacing = new Spacing();
            newSpacing.After = 150;
            newSpacing.Line = 240;
            newSpacing.LineRule = LineSpacingRule.Auto;


            // create second run object
            Run run2 = new Run();

            Hyperlink hyperlink = new Hyperlink()
            {
                History = ExtendedBoolean.False,
                Target = otherFile + "#" + bookmarkId,
                ToolTip = "Jump to " + hyperlinkText,
            };

            //  create hyperlink text object
            Text hyperlinkTextObj = new Text(hyperlinkText);
            //add hyperlink color
            run2.Color = new RunContentColor(OfficeWordAPIUtil.HyperLinkColor);
            // add hyperlink text to its run object
            run2.Add(hyperlinkTextObj);

            // add hyperlink Text to hyperlink run object
            hyperlink.Add(run2);
            // add hyperlink to paragraph
            newParagraph.Add(hyperlink);

            newParagraph.MirrorIndents = ExtendedBoolean.True;
            ParagraphIndentation(newParagraph, indent);
            // add spacing to paragraph
            newParagraph.Spacing = newSpacing;

            // add new paragraph to document
            document.Body.Add(newParagraph);

        }
        /// <summary>
        /// Builds the label-plus-link paragraph but returns it instead of appending it, so the
        /// caller decides where it goes. No second spacing is assigned, so After stays 0. The
        /// tooltip text comes from IL8NHelper._getstring with the fixed category
        /// "VulnerabilityScanDetailReport", the key "S8" and "Jump to" as its third argument,
        /// followed by a space and the link text.
        /// </summary>
        public static Paragraph GetHyperlinkToBookmarkParagraph(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document, string categoryUnused = null)
        {
            // create the paragraph and spacing objects
            Paragraph newParagraph = new Paragraph();
            newParagraph.Spacing = new Spacing() { After = 0 };

            // create first run object
            Run run1 = new Run();

            // declare nonHyperlink 
            Text nonHyperlink = new Text(nonHyperlinkText);
            nonHyperlink.PreserveSpace = true;

            // set the non-hyperlink text and format
            run1.Add(nonHyperlink);

            // add non-hyperlink to paragraph
            newParagraph.Add(run1);


            // create second run object
            Run run2 = new Run();

            // create hyperlink object
            string category = "VulnerabilityScanDetailReport";
            Hyperlink hyperlink = new Hyperlink()
            {
                History = ExtendedBoolean.False,
                Anchor = bookmarkId,
                ToolTip = IL8NHelper._getstring(category, "S8", "Jump to") + " " + hyperlinkText,
            };

            RunProperties runProperty = new RunProperties();

            //  create hyperlink text object
            Text hyperlinkTextObj = new Text(hyperlinkText);
            //add hyperlink color
            run2.Color = new RunContentColor(OfficeWordAPIUtil.HyperLinkColor);
            // add hyperlink text to its run object
            run2.Add(hyperlinkTextObj);
            // The size and the ASCII and high-ANSI fonts are set from the class defaults so the
            // link matches body text; characters from other scripts, such as East Asian ones, keep
            // their inherited fonts.
            run2.FontSize = OfficeWordAPIUtil.DefaultFontSize;
            run2.AsciiFont = OfficeWordAPIUtil.DefaultFontName;
            run2.HighAnsiFont = OfficeWordAPIUtil.DefaultFontName;

            // add hyperlink Text to hyperlink run object
            hyperlink.Add(run2);
            // add hyperlink to paragraph
            newParagraph.Add(hyperlink);


            // return new paragraph
            return newParagraph;

        }

        /// <summary>
        /// Returns a paragraph holding only the link, with no label run, using the same colors,
        /// fonts and tooltip lookup as the longer overload.
        /// </summary>
        public static Paragraph GetHyperlinkToBookmarkParagraph(string bookmarkId, string hyperlinkText)
        {
            // create the paragraph and spacing objects
            Paragraph newParagraph = new Paragraph();
            newParagraph.Spacing = new Spacing() { After = 0 };

            // create the hyperlink run object
            Run run2 = new Run();

            //add hyperlink color
            run2.Color = new RunContentColor(OfficeWordAPIUtil.HyperLinkColor);

            // add hyperlink text to its run object
            run2.Add(new Text(hyperlinkText));
            run2.FontSize = OfficeWordAPIUtil.DefaultFontSize;
            run2.AsciiFont = OfficeWordAPIUtil.DefaultFontName;
            run2.HighAnsiFont = OfficeWordAPIUtil.DefaultFontName;
            
            string category = "VulnerabilityScanDetailReport";
            Hyperlink hyperlink = new Hyperlink()
            {
                History = ExtendedBoolean.False,
                Anchor = bookmarkId,
                ToolTip = IL8NHelper._getstring(category, "S8", "Jump to") + " " + hyperlinkText
            };

            hyperlink.Add(run2);
            newParagraph.Add(hyperlink);


            // return new paragraph
            return newParagraph;

        }


        /// <summary>
        /// Uses the URL as both the displayed text and the target.
        /// </summary>
        public static Hyperlink CreateHyperlink(string url)
        {
            return CreateHyperlink(url, url);
        }

        /// <summary>
        /// Builds an external link: Target is the URL and the single run is underlined and drawn in
        /// HyperLinkColor. The returned hyperlink is not yet in any paragraph.
        /// </summary>
        public static Hyperlink CreateHyperlink(string text, string url)
        {
           
  
            Run t = new Run(text) { Underline = new Underline(UnderlinePattern.Single) };
            Color c = OfficeWordAPIUtil.HyperLinkColor;
            t.Color = new RunContentColor(c);

            Hyperlink hyperlink = new Hyperlink() { Target = url };
            hyperlink.Add(t);
            return hyperlink;
        }

        /// <summary>
        /// Splits the text into plain runs and hyperlinks, one per URL found, keeping the original
        /// order; null or empty text returns an empty paragraph.
        /// </summary>
        public static Paragraph CreateParagraphWithHyperlinks(string text)
        {
            Paragraph paragraph = new Paragraph();

            if (string.IsNullOrEmpty(text))
            {
                return paragraph;
            }


            // Matches, case-insensitively, http or https followed by "://", one or more labels of
            // letters, digits or hyphens each ending in a dot, a final label of two or more
            // letters, and an optional path that starts with "/" and stops at whitespace, quotes,
            // angle brackets, braces, pipes, carets, parentheses or square brackets. Hosts that
            // end in digits, such as plain IP addresses, do not match and stay plain text.
            Regex hyperlinkRegex = new Regex(@"\bhttps?:\/\/(?:[a-zA-Z0-9\-]+\.)+[a-zA-Z]{2,}(?:/[^\s<>""'`{}|\^()\[\]]*)?", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // lastPosition is the index just after the previous match; the text between it and the
            // next match becomes a plain run.
            int lastPosition = 0;

            foreach (Match match in hyperlinkRegex.Matches(text))
            {
                // Skips the plain run when a URL starts the text or directly follows another URL,
                // so no empty runs are added.
                if (match.Index > lastPosition)
                {
                    // For example, in a 30-character text with a match at index 4 and length 10,
                    // characters 0 to 3 become a run, the link follows, and lastPosition becomes
                    // 14.
                    paragraph.Add(new Run(text.Substring(lastPosition, match.Index - lastPosition)));
                }

                paragraph.Add(CreateHyperlink(match.Value));
                lastPosition = match.Index + match.Length;
            }

            // Adds the text after the last match, or the whole text when nothing matched, which
            // gives a paragraph with a single plain run.
            if (lastPosition < text.Length)
            {
                paragraph.Add(new Run(text.Substring(lastPosition)));
            }



            return paragraph;
        }

        /// <summary>
        /// Same as the first GetHyperlinkToBookmarkParagraph, except the link run uses the Stop
        /// color instead of HyperLinkColor and the tooltip lookup uses the caller's category
        /// instead of a fixed one.
        /// </summary>
        public static Paragraph GetHyperlinkToBookmarkParagraphRedColor(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document, string category)
        {
            // create the paragraph and spacing objects
            Paragraph newParagraph = new Paragraph();
            newParagraph.Spacing = new Spacing() { After = 0 };

            // create first run object
            Run run1 = new Run();

            // declare nonHyperlink 
            Text nonHyperlink = new Text(nonHyperlinkText);
            nonHyperlink.PreserveSpace = true;

            // set the non-hyperlink text and format
            run1.Add(nonHyperlink);

            // add non-hyperlink to paragraph
            newParagraph.Add(run1);


            // create second run object
            Run run2 = new Run();

            // create hyperlink object
            Hyperlink hyperlink = new Hyperlink()
            {
                History = ExtendedBoolean.False,
                Anchor = bookmarkId,
                ToolTip = IL8NHelper._getstring(category, "S8", "Jump to") + " " + hyperlinkText,
            };

            RunProperties runProperty = new RunProperties();

            //  create hyperlink text object
            Text hyperlinkTextObj = new Text(hyperlinkText);
            //add hyperlink color
            run2.Color = new RunContentColor(OfficeWordAPIUtil.Stop);
            // add hyperlink text to its run object
            run2.Add(hyperlinkTextObj);
            run2.FontSize = OfficeWordAPIUtil.DefaultFontSize;
            run2.AsciiFont = OfficeWordAPIUtil.DefaultFontName;
            run2.HighAnsiFont = OfficeWordAPIUtil.DefaultFontName;

            // add hyperlink Text to hyperlink run object
            hyperlink.Add(run2);
            // add hyperlink to paragraph
            newParagraph.Add(hyperlink);


            // return new paragraph
            return newParagraph;

        }




        /// <summary>
        /// Builds a label run and a text run. The label is the IL8NHelper string for key "S124",
        /// passed "PCI DSS Requirement" as its third argument, with section and ":" appended
        /// directly; the label run is made with CreateRun's first flag true and the text run with
        /// all flags false, its text prefixed by one space. Because no separator is added, a
        /// section of " 3.4" gives "PCI DSS Requirement 3.4:", while "3.4" gives "PCI DSS
        /// Requirement3.4:".
        /// </summary>
        public static Paragraph GetPCiDssRequirementParagraph(string section, string text, string category)
        {
            Paragraph paragraph = new Paragraph();

            Run reqRun = CreateRun(IL8NHelper._getstring(category, "S124", "PCI DSS Requirement") + section + ":", true, false, false);
            Run reqText = CreateRun(" " + text, false, false, false);

            paragraph.Add(reqRun);
            paragraph.Add(reqText);

            return paragraph;
        }

    }
}
