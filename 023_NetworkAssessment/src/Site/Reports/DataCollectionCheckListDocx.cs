/*
 * Builds a Word checklist document for a site with the Independentsoft API and writes it to a
 * stream, a file or a byte array. GenerateCheckListDocument sets the page section, then installs
 * the paragraph styles and the bullet numbering definition. It then adds the title, the dates, the
 * bulleted assessment names, and the open and completed item tables, and saves. Styles and
 * numbering go in first because later paragraphs refer to style ID Heading11 and to numbering
 * instance 1. Each checklist item becomes a borderless two-row table: a checkbox beside a bold
 * label with its optional or required tag, and the description beneath it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Site.Data;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Site.Reports
{
    public class DataCollectionCheckListDocx
    {
        /// <summary>
        /// Public static fields shared by the builder methods here, so reassigning one changes
        /// every document built afterwards.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        
        /// <summary>
        /// Builds into a MemoryStream and returns its bytes. GenerateCheckListDocument catches its
        /// own exceptions, so a failure before saving gives an empty array rather than an
        /// exception.
        /// </summary>
        public static byte[] GenerateCheckListDocumentBytes(List<CheckListItem> items, string siteName, DateTime created, DateTime updated, List<string> assessmentTypeNames)
        {
            var memoryStream = new MemoryStream();
            GenerateCheckListDocument(memoryStream, items, siteName, created, updated, assessmentTypeNames);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one. The using block closes it
        /// even if the build fails, which can leave an empty file.
        /// </summary>
        public static void GenerateCheckListDocumentFile(string fileName, List<CheckListItem> items, string siteName, DateTime created, DateTime updated, List<string> assessmentTypeNames)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateCheckListDocument(fileStream, items, siteName, created, updated, assessmentTypeNames);
            }
        }

        public static void GenerateCheckListDocument(Stream outStream, List<CheckListItem> items, string siteName, DateTime created, DateTime updated, List<string> assessmentTypeNames)
        {
            var currentThreadCultureInformation = Thread.CurrentThread.CurrentCulture;
            try
            {
                WordDocument doc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                // 12240 by 15840 twips is 8.5 by 11 inches at 1440 twips per inch, portrait.
                section.PageSize = new PageSize(12240, 15840, PageOrientation.Portrait, 9);
                doc.Body.Section = section;

                // Must run before any paragraph uses the Heading11 style or numbering ID 1. Each
                // call replaces the document's style and numbering definitions outright.
                CreateStyles(doc);
                CreateListStyle(doc);

                OfficeApiUtil.AddParagraph(doc, "Data Collection Check List: " + siteName, "Heading11");
                OfficeApiUtil.AddEmptyParagraph(doc, 2);

                OfficeApiUtil.AddParagraph(doc, "Created: " + created.ToShortDateString(), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddParagraph(doc, "Updated: " + updated.ToShortDateString(), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 2);

                OfficeApiUtil.AddParagraph(doc, "You have chosen to perform the following assessments:", HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                // A null list or a null entry throws here. The catch below absorbs it, and then
                // nothing is saved.
                foreach (string assessmentName in assessmentTypeNames)
                {
                    // Names that start with General are left out of the list. StartsWith with a
                    // single string argument compares using the current culture.
                    if (assessmentName.StartsWith("General"))
                    {
                        continue;
                    }
                    // Level 0 gives the solid bullet at 720 twips. The Black string goes to the
                    // Color constructor.
                    AddListParagraph(assessmentName, 0, false, "Black", doc);
                }

                OfficeApiUtil.AddEmptyParagraph(doc, 2);
                // Open items come before completed ones. Checked alone decides the section, so
                // each item appears exactly once.
                AddOpenItems(doc, items);
                AddCompletedItems(doc, items);

                //save

                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is written to the console and not rethrown, so callers get no
                // signal and the stream may hold nothing.
                Console.WriteLine(e.ToString());
            }
            // Runs both after a normal save and after a caught exception, since the catch does not
            // rethrow.
            Thread.CurrentThread.CurrentCulture = currentThreadCultureInformation;
        }

        /// <summary>
        /// Adds one bulleted paragraph tied to numbering instance 1. paragraphLevel must be 0 to 5,
        /// the six levels CreateListStyle defines. A null or empty color uses the library's default
        /// run color.
        /// </summary>
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, WordDocument document)
        {
            Paragraph paragraph = null;
            if (string.IsNullOrEmpty(color))
            {
                paragraph = OfficeApiUtil.CreateParagraph(text, HorizontalAlignmentType.Left, _defaultFontName, 22, bold, false);
            }
            else
            {
                paragraph = OfficeApiUtil.CreateParagraph(text, HorizontalAlignmentType.Left, _defaultFontName, 22, bold, false, new Color(color));
            }
            // Zero space after keeps consecutive bullet lines tight.
            paragraph.Spacing = new Independentsoft.Office.Word.Spacing { After = 0 };
            NumberingReference numberingReference = new NumberingReference();
            numberingReference.NumberingLevelID = paragraphLevel;
            // Matches the instance ID created in CreateListStyle. Without that definition the
            // paragraph has no bullet to refer to.
            numberingReference.NumberingID = 1;
            paragraph.NumberingReference = numberingReference;
            document.Body.Add(paragraph);
        }
        /// <summary>
        /// Builds a fresh style set and assigns it to the document, replacing any earlier one.
        /// Heading11 gets a blue-gray fill, Heading21 a light gray fill, and Heading31 a bottom
        /// rule.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {
            Independentsoft.Office.Word.Styles.StyleDefinitions styles_ = new Independentsoft.Office.Word.Styles.StyleDefinitions();

            Color blueColor = new Color(System.Drawing.Color.FromArgb(54, 95, 145));
            
            Style heading11 = CreateStyleWithBackground("Heading11", 28, _defaultFontName, blueColor, System.Drawing.Color.White);
            styles_.Styles.Add(heading11);

            Style heading21 = CreateStyleWithBackground("Heading21", 20, _defaultFontName, DataCollectionCheckListDocx._black, System.Drawing.Color.LightGray);
            styles_.Styles.Add(heading21);

            Style heading31 = CreateStyle("Heading31", 16, DataCollectionCheckListDocx._black);
            styles_.Styles.Add(heading31);

            // Document-wide defaults: black text at size 20 in the default font, with no space
            // after paragraphs, unless a style or run overrides them.
            styles_.DefaultProperties.RunProperties.Color = new RunContentColor(DataCollectionCheckListDocx._black);
            styles_.DefaultProperties.RunProperties.FontSize = 20;
            styles_.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;

            styles_.DefaultProperties.ParagraphProperties.Spacing = new Independentsoft.Office.Word.Spacing { After = 0 };

            doc.StyleDefinitions = styles_;
        }
        /// <summary>
        /// Paragraph style with a single bottom border drawn in the text color. It uses the major
        /// theme fonts, but the ASCII font is then pinned to the default font name.
        /// </summary>
        public static Style CreateStyle(string name, int fontSize, Color runColor)
        {
            Style h1 = new Style();
            h1.ID = name;
            h1.Name = name;
            h1.Type = StyleType.Paragraph;
            h1.Primary = ExtendedBoolean.False;
            h1.UserInterfacePriority = 9;

            BottomBorder bottomBorder = new BottomBorder(StandardBorderStyle.Single);
            bottomBorder.Space = 2;
            bottomBorder.Width = 4;
            bottomBorder.Color = runColor;
            h1.ParagraphProperties.BottomBorder = bottomBorder;
            h1.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            h1.ParagraphProperties.Spacing = new Independentsoft.Office.Word.Spacing() { After = 200, Line = 240, LineRule = Independentsoft.Office.Word.LineSpacingRule.Auto };

            h1.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorHighAnsi;
            h1.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MajorEastAsia;
            h1.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MajorHighAnsi;
            h1.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorComplexScript;
            h1.RunProperties.Spacing = 5;
            h1.RunProperties.FontKern = 28;
            h1.RunProperties.FontSize = fontSize;
            h1.RunProperties.ComplexScriptFontSize = fontSize;
            h1.RunProperties.Bold = ExtendedBoolean.False;
            h1.RunProperties.Color = new RunContentColor(runColor);
            h1.RunProperties.Fonts.AsciiFont = _defaultFontName;

            return h1;
        }
        /// <summary>
        /// Same spacing and run settings as CreateStyle, but with a solid background fill instead
        /// of a bottom border. No explicit ASCII font is set, so the theme font applies.
        /// </summary>
        public static Style CreateStyleWithBackground(string name, int fontSize, string fontName, Color runColor, System.Drawing.Color backgroundColor)
        {
            Style h1 = new Style();
            h1.ID = name;
            h1.Name = name;
            h1.Type = StyleType.Paragraph;
            h1.Primary = ExtendedBoolean.False;
            h1.UserInterfacePriority = 9;

            // The Clear pattern shows only the background color, giving a flat fill behind the
            // whole paragraph.
            h1.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear) { BackgroundColor = new Color(backgroundColor) };
            h1.ParagraphProperties.Spacing = new Independentsoft.Office.Word.Spacing() { After = 200, Line = 240, LineRule = Independentsoft.Office.Word.LineSpacingRule.Auto };

            h1.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorHighAnsi;
            h1.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MajorEastAsia;
            h1.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MajorHighAnsi;
            h1.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorComplexScript;
            h1.RunProperties.Spacing = 5;
            h1.RunProperties.FontKern = 28;
            h1.RunProperties.FontSize = fontSize;
            h1.RunProperties.ComplexScriptFontSize = fontSize;
            h1.RunProperties.Bold = ExtendedBoolean.False;
            h1.RunProperties.Color = new RunContentColor(runColor);

            return h1;
        }

        /// <summary>
        /// Replaces the document's numbering with one instance, ID 1, that points to abstract
        /// definition 1. That abstract definition holds six bullet levels.
        /// </summary>
        public static void CreateListStyle(WordDocument doc)
        {
            doc.NumberingDefinitions = new Independentsoft.Office.Word.Numbering.NumberingDefinitions();
            Independentsoft.Office.Word.Numbering.NumberingDefinitionInstanceCollection nic = doc.NumberingDefinitions.Numberings;

            Independentsoft.Office.Word.Numbering.NumberingDefinitionInstance n1 = new Independentsoft.Office.Word.Numbering.NumberingDefinitionInstance { AbstractNumberingID = 1, ID = 1 };

            // Each level is indented 720 twips more than the one before. Level 0 sits at 720,
            // level 1 at 1440, and so on, so level 5 reaches 720 + 5 × 720 = 4320.
            int left = 720;
            int indent = 720;

            Independentsoft.Office.Word.Numbering.NumberingLevel ln0 = new Independentsoft.Office.Word.Numbering.NumberingLevel { Format = NumberingFormat.Bullet, Level = 0 };
            ln0.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("●");
            // A hanging indent of 360 puts the bullet 360 twips left of the text, so bullet and
            // text share the first line.
            ln0.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation { Left = left, Hanging = 360 };
            left += indent;

            Independentsoft.Office.Word.Numbering.NumberingLevel ln1 = new Independentsoft.Office.Word.Numbering.NumberingLevel { Format = NumberingFormat.Bullet, Level = 1 };
            ln1.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            ln1.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation { Left = left, Hanging = 360 };
            left += indent;

            Independentsoft.Office.Word.Numbering.NumberingLevel ln2 = new Independentsoft.Office.Word.Numbering.NumberingLevel { Format = NumberingFormat.Bullet, Level = 2 };
            ln2.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            ln2.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation { Left = left, Hanging = 360 };
            left += indent;

            Independentsoft.Office.Word.Numbering.NumberingLevel ln3 = new Independentsoft.Office.Word.Numbering.NumberingLevel { Format = NumberingFormat.Bullet, Level = 3 };
            ln3.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            ln3.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation { Left = left, Hanging = 360 };
            left += indent;

            Independentsoft.Office.Word.Numbering.NumberingLevel ln4 = new Independentsoft.Office.Word.Numbering.NumberingLevel { Format = NumberingFormat.Bullet, Level = 4 };
            ln4.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            ln4.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation { Left = left, Hanging = 360 };
            left += indent;

            Independentsoft.Office.Word.Numbering.NumberingLevel ln5 = new Independentsoft.Office.Word.Numbering.NumberingLevel { Format = NumberingFormat.Bullet, Level = 5 };
            ln5.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            ln5.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation { Left = left, Hanging = 360 };

            Independentsoft.Office.Word.Numbering.AbstractNumbering abn1 = new Independentsoft.Office.Word.Numbering.AbstractNumbering();
            abn1.Levels.Add(ln0);
            abn1.Levels.Add(ln1);
            abn1.Levels.Add(ln2);
            abn1.Levels.Add(ln3);
            abn1.Levels.Add(ln4);
            abn1.Levels.Add(ln5);
            abn1.ID = 1;

            // Both parts must be added. The instance only names its abstract definition through
            // AbstractNumberingID 1, and the levels live in abstract definition 1.
            doc.NumberingDefinitions.Numberings.Add(n1);
            doc.NumberingDefinitions.AbstractNumberings.Add(abn1);

        }

        /// <summary>
        /// Adds one item as a borderless, full-width table with two rows. The first row holds the
        /// checkbox and the label, the second holds a blank cell and the description. Both rows get
        /// the same cellWidths.
        /// </summary>
        private static void AddCheckListItem(WordDocument doc, CheckListItem item)
        {
            Table table = new Table(StandardBorderStyle.None);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 80);
            table.Width = new Width(TableWidthUnit.Pct, 100);
            int[] cellWidths = new int[] { 20, 80 };

            Paragraph cb = new Paragraph();
            // Checked picks a ticked or an empty checkbox, so completed items show ticked.
            if (item.Checked)
            {
                cb.Add(OfficeApiUtil.CreateCheckedCheckBox(22, false));
            }
            else
            {
                cb.Add(OfficeApiUtil.CreateCheckbox(22, false));
            }
            
            Paragraph p = new Paragraph();
            p.Add(OfficeApiUtil.CreateRun(item.Label, DataCollectionCheckListDocx._defaultFontName, 22, true, false));
            // Optional items get a plain OPTIONAL tag. All others get a bold red REQUIRED tag
            // after the bold label.
            if (item.IsOptional)
            {
                Run optionalLabel = OfficeApiUtil.CreateRun(" (OPTIONAL)", DataCollectionCheckListDocx._defaultFontName, 22, false, false);
                p.Add(optionalLabel);
            }
            else
            {
                Run optionalLabel = OfficeApiUtil.CreateRun(" (REQUIRED)", DataCollectionCheckListDocx._defaultFontName, 22, true, false);
                optionalLabel.Color = new RunContentColor(new Color(System.Drawing.Color.Red));
                p.Add(optionalLabel);
            }

            OfficeApiUtil.AddRowToTable(table, new Paragraph[] { cb, p }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, DataCollectionCheckListDocx._defaultFontName, 22, false, false, cellWidths);
            // The empty first cell lines the description up under the label rather than under the
            // checkbox.
            OfficeApiUtil.AddRowToTable(table, new string[] { "", item.Description }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, DataCollectionCheckListDocx._defaultFontName, 22, false, false, cellWidths);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the Open Items heading and then every unchecked item in list order. An empty
        /// list, or one with no unchecked items, leaves just the heading and a blank line.
        /// </summary>
        public static void AddOpenItems(WordDocument doc, List<CheckListItem> items)
        {
            Paragraph para = new Paragraph();
            
            para.Add(OfficeApiUtil.CreateRun("Open Items", _defaultFontName, 22, true, false, true));
            doc.Body.Add(para);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            foreach (CheckListItem item in items)
            {
                if (!item.Checked)
                {
                    AddCheckListItem(doc, item);
                    // A blank paragraph after each table keeps consecutive item tables apart.
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                }
            }
            
        }

        /// <summary>
        /// Mirror of AddOpenItems for checked items, so the two sections together cover the whole
        /// list.
        /// </summary>
        public static void AddCompletedItems(WordDocument doc, List<CheckListItem> items)
        {
            Paragraph para = new Paragraph();

            para.Add(OfficeApiUtil.CreateRun("Completed Items", _defaultFontName, 22, true, false, true));
            doc.Body.Add(para);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            foreach (CheckListItem item in items)
            {
                if (item.Checked)
                {
                    AddCheckListItem(doc, item);
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                }
            }

        }

    }
}
