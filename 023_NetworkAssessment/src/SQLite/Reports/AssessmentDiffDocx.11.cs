/*
 * Supplies shared formatting helpers for a Word diff report built with the Independentsoft Word
 * library. It provides colors and font defaults, a "No Change" table row, three heading paragraph
 * styles with document-wide run defaults, and a six-level bullet numbering definition with
 * paragraphs that use it. CreateStyles and CreateListStyle each assign a new definitions object to
 * the document, which replaces whatever it held before. CreateListStyle must run on a document
 * before AddListParagraph adds paragraphs, because those paragraphs refer to numbering ID 1, which
 * only CreateListStyle registers. Text shown to readers comes from _getstring, with category as
 * its first argument.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkDetectiveHelper;
using NLog;
using System;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using Utility;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Passed as the first argument to every _getstring call here, together with a string key
        /// and default text.
        /// </summary>
        static string category = "Assessment Diff Docx";

        /// <summary>
        /// Hex form of the same color as _colorAlternateRowColor: FF, FF, DC are 255, 255, 220.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";

        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        /// <summary>
        /// A light gray (217, 217, 217) for header rows.
        /// </summary>
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// A dark gray (89, 89, 89) that CreateStyles sets as the default text color for all runs.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");


        /// <summary>
        /// Adds one row holding a single cell whose GridSpan is numCols, so the "No Change" text
        /// spans that many grid columns of the table. It is centered, in Calibri at size 22, and
        /// neither bold nor italic.
        /// </summary>
        public static void AddNoChangeRow(Independentsoft.Office.Word.Tables.Table table, int numCols)
        {
            Row row = new Row();
            Independentsoft.Office.Word.Tables.Cell cell = new Independentsoft.Office.Word.Tables.Cell();
            cell.GridSpan = numCols;
            // The text is looked up under key S51 in this file's category, with "No Change" passed
            // as the default.
            cell.Add(OfficeApiUtil.CreateParagraph(_getstring(category, "S51", "No Change"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
            row.Add(cell);
            table.Add(row);
        }

        #region add styles
        /// <summary>
        /// Builds a fresh StyleDefinitions and assigns it to doc, so any styles already on the
        /// document are dropped. Heading11 (size 32) and Heading21 (size 20) get a light gray
        /// background. Heading31 (size 16) gets a black bottom border. All three use black text.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {
            StyleDefinitions styleDefinitions = new StyleDefinitions();
            //Heading1
            Style headingStyle = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, System.Drawing.Color.LightGray);
            styleDefinitions.Styles.Add(headingStyle);
            //Heading2
            Style heading2Style = CreateStyleWithBackground("Heading21", 20, _defaultFontName, _black, System.Drawing.Color.LightGray);
            styleDefinitions.Styles.Add(heading2Style);
            //Heading3
            Style heading3Style = CreateStyle("Heading31", 16, _black);
            styleDefinitions.Styles.Add(heading3Style);
            // These defaults apply to any run or paragraph that sets none of its own: gray text,
            // size 20, Calibri for ASCII text, and no space after paragraphs.
            styleDefinitions.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
            styleDefinitions.DefaultProperties.RunProperties.FontSize = 20;
            styleDefinitions.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            styleDefinitions.DefaultProperties.ParagraphProperties.Spacing = new Spacing() { After = 0 };
            doc.StyleDefinitions = styleDefinitions;
        }

        /// <summary>
        /// Makes a paragraph style with the given ID and name, marked as not primary, with UI
        /// priority 9. It draws a single bottom border in the same color as its text, so the border
        /// always matches the heading color.
        /// </summary>
        public static Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor)
        {
            Style headingStyle = new Style();
            headingStyle.ID = name;
            headingStyle.Name = name;
            headingStyle.Type = StyleType.Paragraph;
            headingStyle.Primary = Independentsoft.Office.ExtendedBoolean.False;
            headingStyle.UserInterfacePriority = 9;

            BottomBorder bottomBorder = new BottomBorder(StandardBorderStyle.Single);
            bottomBorder.Space = 2;
            bottomBorder.Width = 4;
            bottomBorder.Color = runColor;
            headingStyle.ParagraphProperties.BottomBorder = bottomBorder;
            headingStyle.ParagraphProperties.IgnoreSpace = Independentsoft.Office.ExtendedBoolean.False;

            Spacing spacing = new Spacing();
            spacing.After = 200;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;
            headingStyle.ParagraphProperties.Spacing = spacing;

            // Theme fonts cover every script, but the AsciiFont set below replaces the ASCII slot
            // with Calibri.
            headingStyle.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MinorHighAnsi;
            headingStyle.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MinorEastAsia;
            headingStyle.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MinorHighAnsi;
            headingStyle.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MinorBidirectional;
            headingStyle.RunProperties.Spacing = 5;
            headingStyle.RunProperties.FontKern = 28;
            headingStyle.RunProperties.FontSize = fontSize;
            headingStyle.RunProperties.ComplexScriptFontSize = fontSize;

            headingStyle.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
            headingStyle.RunProperties.Color = new RunContentColor(runColor);
            headingStyle.RunProperties.Fonts.AsciiFont = _defaultFontName;
            return headingStyle;
        }

        /// <summary>
        /// Same settings as CreateStyle, except it shades the paragraph background with
        /// backgroundColor using a Clear pattern instead of drawing a bottom border. It also sets
        /// no explicit AsciiFont on the run.
        /// </summary>
        public static Style CreateStyleWithBackground(string name, int fontSize, string fontName, Independentsoft.Office.Word.Color runColor, System.Drawing.Color backgroundColor)
        {
            Style headingStyle = new Style();
            headingStyle.ID = name;
            headingStyle.Name = name;
            headingStyle.Type = StyleType.Paragraph;
            headingStyle.Primary = Independentsoft.Office.ExtendedBoolean.False;
            headingStyle.UserInterfacePriority = 9;

            Shading shading = new Shading(ShadingPattern.Clear);
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor);
            headingStyle.ParagraphProperties.Shading = shading;

            Spacing spacing = new Spacing();
            spacing.After = 200;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;
            headingStyle.ParagraphProperties.Spacing = spacing;

            headingStyle.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MinorHighAnsi;
            headingStyle.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MinorEastAsia;
            headingStyle.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MinorHighAnsi;
            headingStyle.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MinorBidirectional;
            headingStyle.RunProperties.Spacing = 5;
            headingStyle.RunProperties.FontKern = 28;
            headingStyle.RunProperties.FontSize = fontSize;
            headingStyle.RunProperties.ComplexScriptFontSize = fontSize;

            headingStyle.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
            headingStyle.RunProperties.Color = new RunContentColor(runColor);
            return headingStyle;
        }

        #endregion

        #region list styles

        /// <summary>
        /// Assigns a new NumberingDefinitions to doc, replacing any earlier lists. It registers one
        /// abstract numbering (ID 1) with six bullet levels and one instance (ID 1) pointing to it.
        /// AddListParagraph references that instance.
        /// </summary>
        public static void CreateListStyle(WordDocument doc)
        {
            doc.NumberingDefinitions = new NumberingDefinitions();
            NumberingDefinitionInstanceCollection numberings = doc.NumberingDefinitions.Numberings;

            NumberingDefinitionInstance instance = new NumberingDefinitionInstance();
            instance.AbstractNumberingID = 1;
            instance.ID = 1;

            // Indents are in twips (720 = half an inch). Each level moves 720 further right, so
            // levels 0 to 5 sit at 720, 1440, 2160, 2880, 3600 and 4320.
            int currentIndent = 720;
            int indentInterval = 720;

            NumberingLevel level1 = new NumberingLevel();
            level1.Format = NumberingFormat.Bullet;
            level1.Level = 0;
            // Only level 0 uses the filled circle U+25CF. Levels 1 to 5 use a letter "o" as the
            // bullet.
            level1.Text = new NumberingLevelText("\u25cf");
            // Hanging 360 puts the bullet 360 twips left of the text start. For level 0 the bullet
            // sits at 360 and the text at 720.
            level1.ParagraphProperties.Indentation = new Indentation() { Left = currentIndent, Hanging = 360 };
            currentIndent += indentInterval;

            NumberingLevel level2 = new NumberingLevel();
            level2.Format = NumberingFormat.Bullet;
            level2.Level = 1;
            level2.Text = new NumberingLevelText("o");
            level2.ParagraphProperties.Indentation = new Indentation() { Left = currentIndent, Hanging = 360 };
            currentIndent += indentInterval;

            NumberingLevel level3 = new NumberingLevel();
            level3.Format = NumberingFormat.Bullet;
            level3.Level = 2;
            level3.Text = new NumberingLevelText("o");
            level3.ParagraphProperties.Indentation = new Indentation() { Left = currentIndent, Hanging = 360 };
            currentIndent += indentInterval;

            NumberingLevel level4 = new NumberingLevel();
            level4.Format = NumberingFormat.Bullet;
            level4.Level = 3;
            level4.Text = new NumberingLevelText("o");
            level4.ParagraphProperties.Indentation = new Indentation() { Left = currentIndent, Hanging = 360 };
            currentIndent += indentInterval;

            NumberingLevel level5 = new NumberingLevel();
            level5.Format = NumberingFormat.Bullet;
            level5.Level = 4;
            level5.Text = new NumberingLevelText("o");
            level5.ParagraphProperties.Indentation = new Indentation() { Left = currentIndent, Hanging = 360 };
            currentIndent += indentInterval;

            NumberingLevel level6 = new NumberingLevel();
            level6.Format = NumberingFormat.Bullet;
            level6.Level = 5;
            level6.Text = new NumberingLevelText("o");
            // The last level adds no further interval, since no deeper level follows.
            level6.ParagraphProperties.Indentation = new Indentation() { Left = currentIndent, Hanging = 360 };

            AbstractNumbering abstractNumbering = new AbstractNumbering();
            abstractNumbering.Levels.Add(level1);
            abstractNumbering.Levels.Add(level2);
            abstractNumbering.Levels.Add(level3);
            abstractNumbering.Levels.Add(level4);
            abstractNumbering.Levels.Add(level5);
            abstractNumbering.Levels.Add(level6);
            abstractNumbering.ID = 1;

            // Add the numbering instance and the abstract numbering to the numbering definitions
            doc.NumberingDefinitions.Numberings.Add(instance);
            doc.NumberingDefinitions.AbstractNumberings.Add(abstractNumbering);
        }

        /// <summary>
        /// Convenience overload that passes HighlightColor.None.
        /// </summary>
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, WordDocument document)
        {
            AddListParagraph(text, paragraphLevel, bold, color, HighlightColor.None, document);
        }

        /// <summary>
        /// Appends a bulleted paragraph to the end of the document body. paragraphLevel picks the
        /// bullet level, and only levels 0 to 5 are defined by CreateListStyle. Text is Calibri at
        /// size 22, bold if requested, not italic.
        /// </summary>
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, HighlightColor highlightColor, WordDocument document)
        {
            Paragraph paragraph = new Paragraph();
            Run run = OfficeApiUtil.CreateRun(text, _defaultFontName, 22, bold, false);
            // A null or empty color leaves the run without its own color, so it uses the gray
            // document default from CreateStyles. Otherwise the string is handed to the library's
            // Color constructor.
            if (!string.IsNullOrEmpty(color))
            {
                run.Color = new RunContentColor(new Independentsoft.Office.Word.Color(color));
            }
            run.HighlightColor = highlightColor;
            paragraph.Add(run);
            // Removes the space after each item, so consecutive bullets sit tight together.
            paragraph.Spacing = new Spacing() { After = 0 };
            // NumberingID 1 must match the instance ID registered in CreateListStyle.
            paragraph.NumberingReference = new NumberingReference()
            {
                NumberingLevelID = paragraphLevel,
                NumberingID = 1
            };
            document.Body.Add(paragraph);
        }

        #endregion

        #region tables

        public static void AddTableHeadingRowRepeat(Independentsoft.Office.Word.Tables.Row row)
        {
            // The header row is not repeated on each page.
            row.Header = Independentsoft.Office.ExtendedBoolean.False;
        }

        #endregion
    }
}
