/*
 * Renders a survey model as a Word form: a cover page, then one bordered table per category with
 * enabled topics, with blank paragraphs in each row for written notes. The bytes and file entry
 * points both pass a stream to GenerateSurveyTemplateDocument. It sets up a portrait section,
 * installs the custom paragraph styles, and has the shared report style add headers, footers and a
 * cover table. It then calls AddTemplateTable between two page breaks and saves. AddTemplateTable
 * copies the survey's form type into the static InformType, which AddCategoryTable reads to pick
 * the Interview, CheckList, Survey or three-column fallback layout, and category names use the
 * Heading11 style that CreateStyles defines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Threading;

using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;

using NetworkAssessment;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Reports;

namespace NetworkAssessment.Survey.Reports
{
    using Survey = NetworkAssessment.Survey.Model.Survey;
    using Category = NetworkAssessment.Survey.Model.Category;
    using Topic = NetworkAssessment.Survey.Model.Topic;
    using Choice = NetworkAssessment.Survey.Model.Choice;
    using Color = Independentsoft.Office.Word.Color;

    public class SurveyTemplateDocx
    {

        private static string categoryResx = "Survey Template Docx";
        public static string alternateRowColor = "FFFFDC";
        public static string domianHeadingSize = "28";
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string[] printerExcludes = new string[] { "xps", "document image", "snagit", "fax" };
        public static string _defaultFontName = "Calibri";
        public static int tableFontSize = 18;
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89)); //"595959"
        public static Color _black = new Color(System.Drawing.Color.Black);
        public static Color hyperLinkColor = new Color("Blue");
        public static int _spacesBetweenSections = 5;
        /// <summary>
        /// Static and replaced on each generation call; the header padding set during generation
        /// stays on the caller's style object afterwards.
        /// </summary>
        private static IReportStyle _reportStyle = null;
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        public static System.Drawing.Color _altRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        /// <summary>
        /// Set by AddTemplateTable and read by AddCategoryTable. Because it is static, a direct
        /// AddCategoryTable call uses the form type the last AddTemplateTable left. Before any such
        /// call it is empty, which selects the three-column layout.
        /// </summary>
        public static string InformType = string.Empty;


        /// <summary>
        /// Generation catches and prints its own failures, so a failed run returns whatever reached
        /// the MemoryStream, possibly an empty array.
        /// </summary>
        public static byte[] GenerateSurveyTemplateDocumentBytes(IReportStyle reportStyle, Survey data)
        {
            //Create our MemoryStream to save our file into
            MemoryStream outStream = new MemoryStream();
            GenerateSurveyTemplateDocument(reportStyle, outStream, data);

            //Get our document as a byte[] array to return
            return outStream.ToArray();
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file, and a failed generation can leave it
        /// partial or empty because the exception never reaches this method.
        /// </summary>
        public static void GenerateSurveyTemplateDocumentFile(string fileName, IReportStyle reportStyle, Survey data)
        {
            using (FileStream outStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateSurveyTemplateDocument(reportStyle, outStream, data);
            }
        }

        public static void GenerateSurveyTemplateDocument(IReportStyle reportStyle, Stream outStream, Survey data)
        {
            _reportStyle = reportStyle;

            //Save our original culture info
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;

            // Every exception from building or saving is printed to the console and swallowed, and
            // the culture restore below runs either way.
            try
            {
                System.Random rand = new System.Random();

                WordDocument doc = new WordDocument();
                //Grab our document page margins
                Independentsoft.Office.Word.Sections.PageMargins Margins = OfficeWordAPIUtil.Margins;

                // Instantiate our section with our Margins and Page size
                Independentsoft.Office.Word.Sections.Section sec = new Independentsoft.Office.Word.Sections.Section();
                // Margins come from OfficeWordAPIUtil and the size from the report style's
                // portrait page size, so every layout below is rendered on portrait pages.
                sec.PageMargins = Margins;
                sec.PageSize = _reportStyle.GetPortraitPageSize();

                // Set our document section
                doc.Body.Section = sec;

                //Instatiate our styles
                CreateStyles(doc);

                //Setup our document headers and footers
                
                _reportStyle.HeaderPadding = 81;
                // HeaderPadding is set on the shared style before SetHeadersAndFooters runs. The
                // title is the localized "Assessment Form" plus " - " and the survey name, e.g.
                // "Assessment Form - Branch A", or the plain title when the name is null or empty.
                _reportStyle.SetHeadersAndFooters(doc,
                    IL8NHelper._getstring(categoryResx, "S1", "Assessment Form") + (!String.IsNullOrEmpty(data.Name) ? " - " + data.Name : ""),
                    IL8NHelper._getstring(categoryResx, "S2", @"NETWORK ASSESSMENT"));

                // ReportName gets two lines, the localized assessment heading and the same title
                // used in the header, and is assigned before AddCoverTable is called.
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(categoryResx, "S8", "Network Assessment"), IL8NHelper._getstring(categoryResx, "S1", "Assessment Form") + (!String.IsNullOrEmpty(data.Name) ? " - " + data.Name : "") };
                _reportStyle.AddCoverTable(doc);
                // The first page break keeps the cover table on its own page; the second follows
                // the last category table.
                OfficeApiUtil.AddPageBreak(doc);
                AddTemplateTable(doc, data);
                OfficeApiUtil.AddPageBreak(doc);

                doc.Save(outStream);
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee.ToString());
            }

            //Set the culture back to what it originally was
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Create a docx WoordDocument instance of the Survey Structure
        /// </summary>
        /// <param name="doc">WordDocument instance</param>
        /// <param name="data">Survey structure</param>
        public static void AddTemplateTable(WordDocument doc, Survey data)
        {

            // The form type is stored as its enum name, so AddCategoryTable compares strings
            // against InFormType member names.
            InformType = data.FormType.ToString();
            foreach (Category c in data.Categories)
            {
                // FindAll returns a new list, never null. A category whose topics are all
                // disabled, or that has no topics, produces no heading and no table.
                List<Topic> topicEnabledCount = c.Topics.FindAll(item => item.Enabled);

                if (topicEnabledCount != null && topicEnabledCount.Count > 0)
                
                    AddCategoryTable(doc, c);
            }
        }

        /// <summary>
        /// Add a category table to the master document
        /// </summary>
        /// <param name="doc">WordDocument instance</param>
        /// <param name="category">Category structure of the survey</param>
        public static void AddCategoryTable(WordDocument doc, Category category)
        {
            // Writes the name in Heading11, a blank paragraph, the instructions at size 22 and
            // another blank paragraph before the table. Column widths are percentages summing to
            // 100. The header row follows the form type: Interview has Topic, Instructions/Notes,
            // Responded By and Exclude?; CheckList starts with a marker column; Survey has Choices
            // third; any other type has three columns.
            OfficeApiUtil.AddParagraph(doc, category.Name, @"Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            OfficeApiUtil.AddParagraph(doc, category.Instructions, HorizontalAlignmentType.Left, @"Calibri", 22, false, true);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            Table table = new Table(StandardBorderStyle.SingleLine);
            // The table spans the full text width, and colWidths below divides that 100 percent
            // between columns.
            table.Width = new Width(TableWidthUnit.Percent, 100);

            int[] colWidths;

            if (InformType == Survey.InFormType.Interview.ToString())
            {
                colWidths = new int[] { 20, 50, 20, 10 };
                OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(categoryResx, "S7", "Topic"),
                                                        IL8NHelper._getstring(categoryResx, "S4", "Instructions/Notes"),
                                                        IL8NHelper._getstring(categoryResx, "S5", "Responded By"),
                                                        IL8NHelper._getstring(categoryResx, "S6", "Exclude?") },
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Center }, _defaultFontName, 22, true, false, colWidths);
            }
            else if (InformType == Survey.InFormType.CheckList.ToString())
            {
                colWidths = new int[] { 10, 20, 60, 10 };
                // CheckList and Survey rows use the AddRowToTable overload that also takes
                // InformType, while Interview and the fallback use the one without it. The first
                // CheckList header cell carries "!!checkmark-True!!", and topic rows carry
                // "!!checkmark".
                OfficeApiUtil.AddRowToTable(table, InformType, new string[] { "!!checkmark-True!!",
                                                        IL8NHelper._getstring(categoryResx, "S7", "Topic"),
                                                        IL8NHelper._getstring(categoryResx, "S4", "Instructions/Notes"),
                                                        IL8NHelper._getstring(categoryResx, "S6", "Exclude?") },
                         new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Center }, _defaultFontName, 22, true, false, colWidths);
            }
            else if (InformType == Survey.InFormType.Survey.ToString())
            {
                colWidths = new int[] { 20, 50, 20, 10 };
                OfficeApiUtil.AddRowToTable(
                    table, InformType, new string[] { IL8NHelper._getstring(categoryResx, "S7", "Topic"),
                                                        IL8NHelper._getstring(categoryResx, "S4", "Instructions/Notes"),
                                                        IL8NHelper._getstring(categoryResx, "S3", "Choices"),
                                                        IL8NHelper._getstring(categoryResx, "S6", "Exclude?") },
                       new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Center }, _defaultFontName, 22, true, false, colWidths);
            }
            else
            {
                // Fallback for any other form type: three columns at 20, 70 and 10 percent.
                colWidths = new int[] { 20, 70, 10 };
                OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(categoryResx, "S7", "Topic"),
                                                        IL8NHelper._getstring(categoryResx, "S4", "Instructions/Notes"),
                                                        IL8NHelper._getstring(categoryResx, "S6", "Exclude?") },
                    new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Center }, _defaultFontName, 22, true, false, colWidths);
            }

            foreach (Topic t in category.Topics)
            {
                if (!t.Enabled)
                    continue;
                
                // A null or empty Name or Note becomes an empty string, so the row cells and note
                // handling below never receive null.
                string tnote = string.Empty;
                string tname = string.Empty;

                if (!string.IsNullOrEmpty(t.Name))
                {
                    tname = t.Name;
                }
                if (!string.IsNullOrEmpty(t.Note))
                {
                    tnote = t.Note;
                }
                // Each branch builds the row with as many columns as its header, and the
                // placeholder Row is replaced by the one AddRowToTable returns.
                Row row = new Row();
                if (InformType == Survey.InFormType.Interview.ToString())
                {
                    row = OfficeApiUtil.AddRowToTable(table, new string[] { tname, "", "", "" }, 
                                                     new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Center},
                                                     _defaultFontName, 22, true, false, colWidths);
                }
                else if (InformType == Survey.InFormType.CheckList.ToString())
                {
                    row = OfficeApiUtil.AddRowToTable(table, InformType, new string[] { "!!checkmark", tname, "", "" }, 
                                                     new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Center },
                                                     _defaultFontName, 22, true, false, colWidths);
                }
                else if (InformType == Survey.InFormType.Survey.ToString())
                {
                    row = OfficeApiUtil.AddRowToTable(table, InformType, new string[] { tname, "", "", "" }, 
                                                     new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Center },
                                                     _defaultFontName, 22, true, false, colWidths);
                }
                else
                {
                    row = OfficeApiUtil.AddRowToTable(table, new string[] { tname, "", "" }, 
                                 new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Center },
                                 _defaultFontName, 22, true, false, colWidths);
                }
                // Lets a row break across pages. With instructions, notes and blank paragraphs, a
                // single row can be taller than the space left on a page.
                row.CantSplit = Independentsoft.Office.ExtendedBoolean.False;
                try
                {
                    // This is the Notes cell for the Main topic
                    Cell cell;
                    // The notes column is index 2 for CheckList, where column 0 holds the marker,
                    // and index 1 for every other layout. The text AddRowToTable put there is
                    // cleared before refilling.
                    if (InformType == Survey.InFormType.CheckList.ToString())
                        cell = (Cell)row.Content[2];
                    else
                        cell = (Cell)row.Content[1];
                    cell.Content.Clear();
                    if (!string.IsNullOrEmpty(t.Instructions))
                    {
                        // Splitting on both '\n' and '\r' with empty entries removed makes each
                        // non-empty line one paragraph, so "Check logs\r\n\r\nReview alerts" gives
                        // two. Instructions and notes are created with different flag arguments.
                        string[] instructionStrings = t.Instructions.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string para in instructionStrings)
                            cell.Content.Add(OfficeApiUtil.CreateParagraph(para, HorizontalAlignmentType.Left, _defaultFontName, 22, true, true));
                    }
                    if (!string.IsNullOrEmpty(tnote))
                    {
                        string[] noteStrings = tnote.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string para in noteStrings)
                            cell.Content.Add(OfficeApiUtil.CreateParagraph(para, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false));
                    }

                    // Four empty paragraphs are added in every case, including when both
                    // instructions and note are empty. Any exception in this block is ignored and
                    // the topic keeps whatever its cell held at that point.
                    cell.Content.Add(new Paragraph());
                    cell.Content.Add(new Paragraph());
                    cell.Content.Add(new Paragraph());
                    cell.Content.Add(new Paragraph()); //empty rows below the task for notes
                }
                catch (Exception e)
                {

                }
                // If we have Choices print them out
                if (InformType == Survey.InFormType.Survey.ToString())
                {
                    // Only the Survey layout has a choices column, at index 2. It is cleared and
                    // gets one marker paragraph per choice with a non-empty label, in list order,
                    // then five empty paragraphs, so null or empty Choices still leave blank
                    // space. Exceptions here are ignored as in the notes step.
                    try
                    {
                        Cell cell = (Cell)row.Content[2];
                        cell.Content.Clear();

                        if (t.Choices != null && t.Choices.Count > 0)
                        {
                            foreach (Choice tc in t.Choices)
                            {
                                if (!string.IsNullOrEmpty(tc.Label))
                                {
                                    cell.Content.Add(OfficeApiUtil.CreateParagraph("!!checkmark", tc.Label, HorizontalAlignmentType.Left, _defaultFontName, 22, false, true));
                                }
                            }
                        }
                        cell.Content.Add(new Paragraph());
                        cell.Content.Add(new Paragraph());
                        cell.Content.Add(new Paragraph());
                        cell.Content.Add(new Paragraph());
                        cell.Content.Add(new Paragraph());
                    }
                    catch
                    {
                    }
                }
            }
            // Sets the first column to 2880 through OfficeApiUtil. Fixed layout keeps the set
            // widths instead of resizing columns to fit their content.
            OfficeApiUtil.SetColumnWidthPoints(table, 0, 2880);
            table.Layout = TableLayout.Fixed;
            doc.Body.Add(table);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

        }

        /// <summary>
        /// Set  markup styles
        /// </summary>
        /// <param name="doc"></param>
        public static void CreateStyles(WordDocument doc)
        {
            // Replaces the document's style definitions with a new set of three paragraph styles.
            // Heading11 and Heading21 have a light gray background at sizes 32 and 20. Heading31
            // is size 16 with a bottom border. Run defaults are the 89,89,89 gray, size 20 and the
            // default font name as ASCII font, with zero spacing after paragraphs.
            StyleDefinitions style = new StyleDefinitions();
            Independentsoft.Office.Word.Styles.Style moStyle = CreateStyleWithBackground(@"Heading11", 32, _defaultFontName, _black, System.Drawing.Color.LightGray);
            style.Styles.Add(moStyle);

            Independentsoft.Office.Word.Styles.Style headingStyle = CreateStyleWithBackground(@"Heading21", 20, _defaultFontName, _black, System.Drawing.Color.LightGray);
            style.Styles.Add(headingStyle);

            Independentsoft.Office.Word.Styles.Style subHeadingStyle = CreateStyle(@"Heading31", 16, _black );
            style.Styles.Add(subHeadingStyle);
            style.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
            style.DefaultProperties.RunProperties.FontSize = 20;
            style.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            style.DefaultProperties.ParagraphProperties.Spacing = new Spacing { After = 0 };
            doc.StyleDefinitions = style;
        }

        /// <summary>
        /// Create a desired custom style withou background color
        /// </summary>
        /// <param name="name">name of the style</param>
        /// <param name="fontSize">font size as <see cref="int"/> instance</param>
        /// <param name="runColor">a <see cref="Independentsoft.Office.Word.Color"/> instance that represents the text color</param>
        /// <returns>a <see cref="Independentsoft.Office.Word.Styles.Style"/> instance</returns>
        public static Independentsoft.Office.Word.Styles.Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor)
        {
            // Builds a paragraph style with a white, theme-tinted background and a single-line
            // bottom border in the text color (width 4, space 2). It uses 200 spacing after, 240
            // line spacing with the automatic rule, theme major fonts, no bold, and the given size
            // and color.
            Independentsoft.Office.Word.Styles.Style style = new Independentsoft.Office.Word.Styles.Style();
            style.ID = name;
            style.Name = name;
            style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
            style.Primary = Independentsoft.Office.ExtendedBoolean.False;
            style.UserInterfacePriority = 9;

            style.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear);
            style.ParagraphProperties.Shading.BackgroundColor = new Color("White");
            style.ParagraphProperties.Shading.BackgroundThemeColor = ThemeColor.Background1;
            style.ParagraphProperties.Shading.BackgroundThemeColorTint = 15;

            BottomBorder border = new BottomBorder(StandardBorderStyle.SingleLine);
            border.Space = 2;
            border.Width = 4;
            border.Color = runColor;
            style.ParagraphProperties.BottomBorder = border;
            style.ParagraphProperties.IgnoreSpace = Independentsoft.Office.ExtendedBoolean.False;
            Spacing spacing = new Spacing();
            spacing.After = 200;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;
            style.ParagraphProperties.Spacing = spacing;

            style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorAscii;
            style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorComplexScript;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);

            return style;
        }

        /// <summary>
        /// Create a desired custom style with desired background color
        /// </summary>
        /// <param name="name">name of the style</param>
        /// <param name="fontSize">font size as <see cref="int"/> instance</param>
        /// <param name="runColor"> <see cref="Independentsoft.Office.Word.Color"/> instance that represents the text color</param>
        /// <param name="backgroundColor">the desired paragraph background color</param>
        /// <returns>a <see cref="Independentsoft.Office.Word.Styles.Style"/> instance</returns>
        public static Independentsoft.Office.Word.Styles.Style CreateStyleWithBackground(string name, int fontSize, string fontName, Independentsoft.Office.Word.Color runColor, System.Drawing.Color backgroundColor)
        {
            // Uses the same spacing, theme fonts, kerning and run settings as CreateStyle, but
            // shades the paragraph with backgroundColor under a clear pattern and adds no bottom
            // border.
            Independentsoft.Office.Word.Styles.Style style = new Independentsoft.Office.Word.Styles.Style();
            style.ID = name;
            style.Name = name;
            style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
            style.Primary = Independentsoft.Office.ExtendedBoolean.False;
            style.UserInterfacePriority = 9;

            style.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear) { BackgroundColor = new Color(backgroundColor) };
            Spacing spacing = new Spacing();
            spacing.After = 200;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;
            style.ParagraphProperties.Spacing = spacing;

            style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorAscii;
            style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorComplexScript;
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
