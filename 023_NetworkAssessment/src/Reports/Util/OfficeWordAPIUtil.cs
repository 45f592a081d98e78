/*
 * Helpers that build Word documents for the reports with the Independentsoft Office library:
 * heading and list styles, paragraphs, bullet lists, tables and risk header tables. Constructing
 * an OfficeWordAPIUtil copies a ReportTheme into the static fields. CreateStyle, CreateStyles and
 * the table helpers then read those fields, so the last constructed instance sets the look for
 * every caller. A report first installs the styles from CreateStyles and the numbering from
 * CreateListStyle. It then adds paragraphs that name those styles or refer to numbering ID 1.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.VulScan;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace NetworkAssessment.Reports.Util
{
    public partial class OfficeWordAPIUtil
    {
        /// <summary>
        /// Both non-culture formats start with a space, so they can be appended directly to a date
        /// string. For 3:05:09 PM, " h:mm:ss tt" gives " 3:05:09 PM" and " h:mm tt" gives " 3:05
        /// PM". The culture variants "T" and "t" follow the current culture's long and short time
        /// patterns instead.
        /// </summary>
        public const string TimeStampFormat = " h:mm:ss tt";
        public const string CultureTimeStampFormat = "T"; // same as "h:mm:ss tt"
        public const string TimeStampFormatNoSeconds = " h:mm tt";
        public const string CultureTimeStampFormatNoSeconds = "t"; // same as "h:mm tt"
        public const string TimeStampFormatTZ = " h:mm:ss tt zzz";
        /// <summary>
        /// These are the style IDs and names that CreateStyles registers. Paragraphs refer to a
        /// style by exactly this text, so any change has to be made in both places.
        /// </summary>
        public const string HEADING_1_TEXT = "Heading 1";
        public const string HEADING_2_TEXT = "Heading 2";
        /// <summary>
        /// HEADING1 and HEADING2 are aliases with the same values. Either spelling names the same
        /// style.
        /// </summary>
        public const string HEADING1 = HEADING_1_TEXT;
        public const string HEADING2 = HEADING_2_TEXT;
        public const string HEADING3 = "Heading 3";
        // SetColor keys.
        public const string ccwColorString = "ccw";
        public const string redColorString = "red";
        public const string blackTextString = "black";
        /// <summary>
        /// Width in pixels of an image that fills the text width of a portrait page, as the full-width
        /// charts are placed (640).
        /// </summary>
        public const int DocGridRestrictionDimensionsPortraitWidth = 640;

        /// <summary>
        /// Paragraph alignments under the lower-case names some reports use.
        /// </summary>
        public static class HorizontalAlignment
        {
            public const HorizontalAlignmentType left = HorizontalAlignmentType.Left;
            public const HorizontalAlignmentType center = HorizontalAlignmentType.Center;
            public const HorizontalAlignmentType right = HorizontalAlignmentType.Right;
        }

        /// <summary>
        /// Delegates to the NIST compliance report's NumDots with the same arguments, including the
        /// -1 defaults for the two optional counts.
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1) => NIST.EvidenceOfNistComplianceReport2.NumDots(count, count2, count3);

        /// <summary>
        /// Ends a section of a modernised report: the rest goes on a new page.
        /// </summary>
        public static void ReportModernizationHelperSectionEnd_NewPage(WordDocument doc) => AddPageBreakNew(doc);
        public const int POINTS_PER_INCH = 1440;

        // Gloabal Customization Variables
        public static string ThemeName;
        /// <summary>
        /// Every field in this block is assigned only in SetTheme, which runs from either
        /// constructor. Until an instance has been created, the fields keep their default values of
        /// null, zero or false. Because they are static, one report's theme replaces another's.
        /// </summary>
        public static string DefaultFontName;
        public static int DefaultFontSize;
        public static Color DefaultTextColor;
        public static int Header1Size;
        public static int Header2Size;
        public static int Header3Size;
        public static int Header4Size;
        public static bool HeaderBottomBorder;
        public static bool HeaderBorder;
        /// <summary>
        /// Both risk meter flags are copied from the theme's UseNewRiskMeter and
        /// UseNewRiskMeter2020 settings. Nothing here reads them.
        /// </summary>
        public static bool Risk_Meter;
        public static bool Risk_Meter2020;
        /// <summary>
        /// The modernised-report settings are stored as given by the theme. The colour values are
        /// strings, not Color objects.
        /// </summary>
        public static bool ReportModernizationEnabled;
        public static string ReportModernizationTableType;
        public static string ReportModernizationPrimaryColor;
        public static string ReportModernizationSecondaryColor;
        public static string ReportModernizationSecondaryColorLighter;
        public static string ReportModernizationTertiaryColor;
        public static string ReportModernizationHighlightColor;
        public static string ReportModernizationThemeOriginalName;
        public static int DefaultTableFontSize;
        public static Color TableHeaderBackgroundColor;
        public static Color TableHeaderTextColor;
        public static Color TableRowColor;
        public static Color TableAtlRowColor;
        public static Color TableRowTextColor;

        /// <summary>
        /// RiskTableHeaders fills its header rows with these colours. The planned variants reuse
        /// the same three colours as the unplanned ones.
        /// </summary>
        public static Color CriticalRiskColor;
        public static Color HighRiskColor;
        public static Color MediumRiskColor;
        public static Color LowRiskColor;
        public static Color Stop;
        public static Color Go;
        public static Color Disabled;
        // Software Chart Color
        public static Color TitleColor;
        public static Color SubTitleColor;
        public static Color XAxisColor;
        public static Color YAxisColor;
        public static Color OutlineColor;
        /// <summary>
        /// These chart palettes hold whatever lists the theme's palette properties return.
        /// </summary>
        public static List<System.Drawing.Color> gChartColor;
        public static List<System.Drawing.Color> gTopFiveColor;
        public static List<System.Drawing.Color> gTwoColor;

        public const double LETTER_TO_A4_HORIZONTAL_SCALEFACTOR = 0.9636752136752137;
        public const double LETTER_TO_A4_VERTICAL_SCALEFACTOR = 1.0771604938271604;

        /// <summary>
        /// Passes a null theme so that SetTheme loads the theme named "Default Style".
        /// </summary>
        public OfficeWordAPIUtil()
        {
            ReportTheme theme = null;
            SetTheme(theme);
        }

        /// <summary>
        /// A null theme gives the same result as the parameterless constructor.
        /// </summary>
        public OfficeWordAPIUtil(ReportTheme theme)
        {
            SetTheme(theme);
        }

        /// <summary>
        /// Copies every theme value into the static fields, so the whole static state changes with
        /// each construction. If ThemePicker returns null for "Default Style", the first property
        /// read throws.
        /// </summary>
        private void SetTheme(ReportTheme theme)
        {
            // Default style customization values
            if (theme == null)
            {
                theme = ThemePicker.GetTheme("Default Style");
            }
            ThemeName = theme.ThemeName;
            DefaultFontName = theme.DefaultFontName;
            DefaultFontSize = theme.DefaultFontSize;
            DefaultTextColor = theme.GetDefaultTextColor();
            Header1Size = theme.Header1Size;
            Header2Size = theme.Header2Size;
            Header3Size = theme.Header3Size;
            Header4Size = theme.Header4Size;
            HeaderBottomBorder = theme.HasBottomBorder;
            HeaderBorder = theme.LineBottomBorder;
            DefaultTableFontSize = theme.DefaultTableFontSize;
            TableHeaderBackgroundColor = theme.GetTableHeaderBackgroundColor();
            TableHeaderTextColor = theme.GetTableHeaderTextColor();
            TableRowColor = theme.GetTableRowColor();
            TableAtlRowColor = theme.GetTableAtlRowColor();
            TableRowTextColor = theme.GetTableRowTextColor();
            CriticalRiskColor = theme.GetCriticalRiskColor();
            HighRiskColor = theme.GetHighRiskColor();
            MediumRiskColor = theme.GetMediumRiskColor();
            LowRiskColor = theme.GetLowRiskColor();
            Stop = theme.GetStopColor();
            Go = theme.GetGoColor();
            Disabled = theme.GetDisabledColor();
            TitleColor = theme.GetGraphTitleColor();
            SubTitleColor = theme.GetGraphSubTitleColor();
            XAxisColor = theme.GetXColor();
            YAxisColor = theme.GetYColor();
            OutlineColor = theme.GetGraphOutlineColor();
            Risk_Meter = theme.UseNewRiskMeter;
            Risk_Meter2020 = theme.UseNewRiskMeter2020;
            ReportModernizationEnabled = theme.ReportModernizationEnabled;
            ReportModernizationTableType = theme.ReportModernizationTableType;
            ReportModernizationPrimaryColor = theme.ReportModernizationPrimaryColor;
            ReportModernizationSecondaryColor = theme.ReportModernizationSecondaryColor;
            ReportModernizationSecondaryColorLighter = theme.ReportModernizationSecondaryColorLighter;
            ReportModernizationTertiaryColor = theme.ReportModernizationTertiaryColor;
            ReportModernizationHighlightColor = theme.ReportModernizationHighlightColor;
            ReportModernizationThemeOriginalName = theme.ReportModernizationThemeOriginalName;
            gChartColor = theme.ChartColorsPalette;
            gTopFiveColor = theme.ChartTopFivePalette;
            gTwoColor = theme.ChartTwoColorPalette;

            // Every construction also resets Margins.Top to 1585, which overwrites any value set
            // before the instance was created.
            Margins.Top = 1585;
		}

        /// <summary>
        /// Builds a custom paragraph style whose ID and Name are both the given name, so paragraphs
        /// can refer to it by that text. Text colour and the plain bottom border colour come from
        /// TableHeaderBackgroundColor, and the font from DefaultFontName. Those static fields must
        /// already be set by a constructor. If both border flags are true, the modern border
        /// replaces the plain one.
        /// </summary>
        public static Independentsoft.Office.Word.Styles.Style CreateStyle(string name, int size, ExtendedBoolean isBold, ExtendedBoolean isItalic, bool hasBottomBorder, bool hasReportModernizationBottomBorder = false)
        {
            Independentsoft.Office.Word.Styles.Style style = new Independentsoft.Office.Word.Styles.Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;
            style.IsCustomStyle = ExtendedBoolean.True;
            style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            // When HeaderBorder is true the border is a single line; otherwise it is the
            // CouponCutoutDashes style.
            if (hasBottomBorder)
            {
                BottomBorder bottomBorder = new BottomBorder();
                if (HeaderBorder)
                    bottomBorder = new BottomBorder(StandardBorderStyle.Single);
                else
                    bottomBorder = new BottomBorder(StandardBorderStyle.CouponCutoutDashes);
                bottomBorder.Space = 2; // 1 pt
                bottomBorder.Width = 5; // 1/8 pt
                bottomBorder.Color = TableHeaderBackgroundColor;
                style.ParagraphProperties.BottomBorder = bottomBorder;
            }
            // The modern border is a single line with Width 50, against 5 for the plain border.
            // Its colour is the theme's primary colour, or the tertiary colour when the theme is
            // the 2020 modern black theme.
            if (hasReportModernizationBottomBorder)
            {
                BottomBorder bottomBorder = new BottomBorder();
                bottomBorder = new BottomBorder(StandardBorderStyle.Single);
                bottomBorder.Space = 2; // 1 pt
                bottomBorder.Width = 50;
                bottomBorder.Color = ReportModernUtil.GetThemePrimaryColor();
                // Apply gold border like Words document 'Roboto (Basic Black)'
                if (ReportModernUtil.IsTheme2020ModernBlack())
                {
                    bottomBorder.Color = ReportModernUtil.GetThemeTertiaryColor();
                }
                style.ParagraphProperties.BottomBorder = bottomBorder;
            }
            
            // Size sets both FontSize and ComplexScriptFontSize, so runs in either script get the
            // same size.
            style.RunProperties.Spacing = 5; // 1/5 pt
            style.RunProperties.FontKern = 28; // 14 pt
            style.RunProperties.FontSize = size;
            style.RunProperties.ComplexScriptFontSize = size;
            style.RunProperties.Bold = isBold;
            style.RunProperties.Italic = isItalic;
            style.RunProperties.Color = new RunContentColor(TableHeaderBackgroundColor);
            style.RunProperties.Fonts.AsciiFont = DefaultFontName;
            return style;
        }

        /// <summary>
        /// Replaces any numbering definitions already on the document, so call it once before
        /// adding list paragraphs. The list paragraph helpers refer to numbering ID 1, which is
        /// defined here. The new definitions are returned.
        /// </summary>
        public static NumberingDefinitions CreateListStyle(WordDocument doc)
        {
            // Assigning a new NumberingDefinitions discards any list definitions the document
            // already had. List paragraphs created before this call would then point at an ID that
            // gets redefined.
            doc.NumberingDefinitions = new NumberingDefinitions();
            NumberingDefinitionInstanceCollection numberings = doc.NumberingDefinitions.Numberings;
            NumberingDefinitionInstance numbering = new NumberingDefinitionInstance();
            // The single instance ID 1 maps to abstract numbering ID 1, set on the abstract
            // definition further down. Both AddListParagraph overloads hard-code NumberingID 1 to
            // match.
            numbering.AbstractNumberingID = 1;
            numbering.ID = 1;


            // left is the first level's indent, and hanging is the step added for each deeper
            // level. The left indents come out as 720, 1440, 2160, 2880, 3600 and 4320. Each
            // level's Hanging is the literal 360, not this constant.
            const int left = 720;
            const int hanging = 720;

            int currentLeft = left;

            NumberingLevel numberingLevel1 = new NumberingLevel();
            numberingLevel1.Format = NumberingFormat.Bullet;
            numberingLevel1.Level = 0;
            // Only level 0 uses a filled circle. Levels 1 to 5 all use the letter "o" as their
            // bullet.
            numberingLevel1.Text = new NumberingLevelText("●");
            numberingLevel1.ParagraphProperties.Indentation = new Indentation();
            numberingLevel1.ParagraphProperties.Indentation.Left = currentLeft;
            numberingLevel1.ParagraphProperties.Indentation.Hanging = 360;

            currentLeft += hanging;

            NumberingLevel numberingLevel2 = new NumberingLevel();
            numberingLevel2.Format = NumberingFormat.Bullet;
            numberingLevel2.Level = 1;
            numberingLevel2.Text = new NumberingLevelText("o");
            numberingLevel2.ParagraphProperties.Indentation = new Indentation();
            numberingLevel2.ParagraphProperties.Indentation.Left = currentLeft;
            numberingLevel2.ParagraphProperties.Indentation.Hanging = 360;

            currentLeft += hanging;

            NumberingLevel numberingLevel3 = new NumberingLevel();
            numberingLevel3.Format = NumberingFormat.Bullet;
            numberingLevel3.Level = 2;
            numberingLevel3.Text = new NumberingLevelText("o");
            numberingLevel3.ParagraphProperties.Indentation = new Indentation();
            numberingLevel3.ParagraphProperties.Indentation.Left = currentLeft;
            numberingLevel3.ParagraphProperties.Indentation.Hanging = 360;

            currentLeft += hanging;

            NumberingLevel numberingLevel4 = new NumberingLevel();
            numberingLevel4.Format = NumberingFormat.Bullet;
            numberingLevel4.Level = 3;
            numberingLevel4.Text = new NumberingLevelText("o");
            numberingLevel4.ParagraphProperties.Indentation = new Indentation();
            numberingLevel4.ParagraphProperties.Indentation.Left = currentLeft;
            numberingLevel4.ParagraphProperties.Indentation.Hanging = 360;

            currentLeft += hanging;

            NumberingLevel numberingLevel5 = new NumberingLevel();
            numberingLevel5.Format = NumberingFormat.Bullet;
            numberingLevel5.Level = 4;
            numberingLevel5.Text = new NumberingLevelText("o");
            numberingLevel5.ParagraphProperties.Indentation = new Indentation();
            numberingLevel5.ParagraphProperties.Indentation.Left = currentLeft;
            numberingLevel5.ParagraphProperties.Indentation.Hanging = 360;

            currentLeft += hanging;

            NumberingLevel numberingLevel6 = new NumberingLevel();
            numberingLevel6.Format = NumberingFormat.Bullet;
            numberingLevel6.Level = 5;
            numberingLevel6.Text = new NumberingLevelText("o");
            numberingLevel6.ParagraphProperties.Indentation = new Indentation();
            numberingLevel6.ParagraphProperties.Indentation.Left = currentLeft;
            numberingLevel6.ParagraphProperties.Indentation.Hanging = 360;

            // Levels are added in order 0 to 5, so a paragraph level above 5 refers to a level
            // this definition does not have.
            AbstractNumbering abstractNumbering = new AbstractNumbering();
            abstractNumbering.Levels.Add(numberingLevel1);
            abstractNumbering.Levels.Add(numberingLevel2);
            abstractNumbering.Levels.Add(numberingLevel3);
            abstractNumbering.Levels.Add(numberingLevel4);
            abstractNumbering.Levels.Add(numberingLevel5);
            abstractNumbering.Levels.Add(numberingLevel6);
            abstractNumbering.ID = 1;
            doc.NumberingDefinitions.Numberings.Add(numbering);
            doc.NumberingDefinitions.AbstractNumberings.Add(abstractNumbering);
            return doc.NumberingDefinitions;
        }

        /// <summary>
        /// Builds the style set for the standard reports. Heading 1 gets a bottom border only when
        /// the theme's HasBottomBorder is set. Headings 2 and 4 and "Heading 1 No Bottom" are
        /// italic, and Heading 3 is bold. The document defaults take their colour, size and font
        /// from the static theme fields.
        /// </summary>
        public static StyleDefinitions CreateStyles()
        {
            StyleDefinitions styles = new StyleDefinitions();
            
            // Create header rows (text) use actual FontSize 
            Independentsoft.Office.Word.Styles.Style defaultstyle = CreateStyle("Heading 1", Header1Size, ExtendedBoolean.False, ExtendedBoolean.True, HeaderBottomBorder);
            styles.Styles.Add(defaultstyle);
            
            Independentsoft.Office.Word.Styles.Style sectionstyle22 = CreateStyle("Heading 2", Header2Size, ExtendedBoolean.False, ExtendedBoolean.True, false); // error 5
            styles.Styles.Add(sectionstyle22);
            
            Independentsoft.Office.Word.Styles.Style headstylet = CreateStyle("Heading 3", Header3Size, ExtendedBoolean.True, ExtendedBoolean.False, false); // should not have the underline error5, //error4
            // Heading 3 is based on Heading 2, and Heading 4 on Heading 3. So any property a child
            // style leaves unset is inherited along that chain.
            headstylet.ParentStyleID = "Heading 2";
            headstylet.Personal = ExtendedBoolean.False; // error 1
            headstylet.Primary = ExtendedBoolean.False; // error 3
            styles.Styles.Add(headstylet);
            
            Independentsoft.Office.Word.Styles.Style headstyleut = CreateStyle("Heading 4", Header4Size, ExtendedBoolean.True, ExtendedBoolean.True, false);  // error 4
            headstyleut.ParentStyleID = "Heading 3";
            headstyleut.Personal = ExtendedBoolean.False;
            headstyleut.Primary = ExtendedBoolean.False; // error 3
            styles.Styles.Add(headstyleut);

            // Same size and weight as Heading 1 but never bordered, whatever the theme says.
            Independentsoft.Office.Word.Styles.Style centerheading1 = CreateStyle("Heading 1 No Bottom", Header1Size, ExtendedBoolean.False, ExtendedBoolean.True, false);
            styles.Styles.Add(centerheading1);

            // Set paragraph defaults based on type
            styles.DefaultProperties.RunProperties.Color = new RunContentColor(DefaultTextColor);
            // DefaultFontSize and DefaultFontName come from the theme, so the defaults follow the
            // last theme applied.
            styles.DefaultProperties.RunProperties.FontSize = DefaultFontSize;
            styles.DefaultProperties.RunProperties.Fonts.AsciiFont = DefaultFontName;
            // Sets paragraph spacing after to 0 for every paragraph that does not set its own.
            styles.DefaultProperties.ParagraphProperties.Spacing = new Spacing() { After = 0 }; //1/5 pt

            return styles;
        }

        /// <summary>
        /// Registers the same five heading styles as CreateStyles. The defaults are fixed, though:
        /// the VulScan report's RCC_BLACK colour, font size 22 and the Roboto font, with no
        /// spacing-after default. Only the headings still follow the theme fields.
        /// </summary>
        public static StyleDefinitions CreateStylesVulScanExecutiveSummary()
        {
            StyleDefinitions styles = new StyleDefinitions();

            // Create header rows (text) use actual FontSize 
            Independentsoft.Office.Word.Styles.Style defaultstyle = CreateStyle("Heading 1", Header1Size, ExtendedBoolean.False, ExtendedBoolean.True, HeaderBottomBorder);
            styles.Styles.Add(defaultstyle);

            Independentsoft.Office.Word.Styles.Style sectionstyle22 = CreateStyle("Heading 2", Header2Size, ExtendedBoolean.False, ExtendedBoolean.True, false); // error 5
            styles.Styles.Add(sectionstyle22);

            Independentsoft.Office.Word.Styles.Style headstylet = CreateStyle("Heading 3", Header3Size, ExtendedBoolean.True, ExtendedBoolean.False, false); // should not have the underline error5, //error4
            headstylet.ParentStyleID = "Heading 2";
            headstylet.Personal = ExtendedBoolean.False; // error 1
            headstylet.Primary = ExtendedBoolean.False; // error 3
            styles.Styles.Add(headstylet);

            Independentsoft.Office.Word.Styles.Style headstyleut = CreateStyle("Heading 4", Header4Size, ExtendedBoolean.True, ExtendedBoolean.True, false);  // error 4
            headstyleut.ParentStyleID = "Heading 3";
            headstyleut.Personal = ExtendedBoolean.False;
            headstyleut.Primary = ExtendedBoolean.False; // error 3
            styles.Styles.Add(headstyleut);

            Independentsoft.Office.Word.Styles.Style centerheading1 = CreateStyle("Heading 1 No Bottom", Header1Size, ExtendedBoolean.False, ExtendedBoolean.True, false);
            styles.Styles.Add(centerheading1);

            // Set paragraph defaults based on type
            styles.DefaultProperties.RunProperties.Color = VulScanExecutiveSummaryReport.RCC_BLACK;
            // This size is a fixed number, not DefaultFontSize, so theme changes do not affect
            // body text in this report.
            styles.DefaultProperties.RunProperties.FontSize = 22;
            styles.DefaultProperties.RunProperties.Fonts.AsciiFont = "Roboto";

            return styles;
        }
        
        /// <summary>
        /// When the table holds only its header rows, appends one centred row carrying message. If
        /// message is null, noEntriesMesssge is used instead. Tables with any extra content are
        /// left unchanged.
        /// </summary>
        public static void CheckForEmptyTable(Table table, int numberOfHeaderRows, string message = null, string noEntriesMesssge = null)
        {
            // message wins when both strings are given; noEntriesMesssge is only a fallback for a
            // null message.
            message ??= noEntriesMesssge;
            // The count covers every element in Content, so it equals the header count only when
            // nothing else, such as a data row, has been added.
            if (table.Content.Count == numberOfHeaderRows)
            {
                //Add empty row:
                Row origHeaderRow = null;
                // The loop keeps overwriting the variable, so it ends holding the last Row in the
                // table. Its cell count decides the span.
                foreach (var x in table.Content)
                {
                    if (x is Row)
                    {
                        origHeaderRow = (Row)x;
                    }
                }
                if (origHeaderRow != null)
                {
                    // GridSpan set to the header's element count makes the single cell cover the
                    // full width. For example, a header with four cells gives a span of 4. With no
                    // Row in the table, nothing is added.
                    Cell newCell = CreateCell(message, HorizontalAlignmentType.Center, false, false, false, 100, "");
                    newCell.GridSpan = origHeaderRow.Content.Count;
                    Row emptyRow = new Row();
                    emptyRow.Add(newCell);
                    table.Content.Add(emptyRow);
                }
            }
        }


        /// <summary>
        /// Adds an empty paragraph and then the centred text, keeping its line breaks. A null or
        /// empty string adds nothing at all, not even the blank line.
        /// </summary>
        public static void AddNewlineSectionTextIfNotNullEmpty(WordDocument doc, string sectionText)
        {
            if(!string.IsNullOrEmpty(sectionText))
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, HorizontalAlignmentType.Center, false, false, false);
            }
        }

        /// <summary>
        /// Same as above, but the empty paragraph comes after the text.
        /// </summary>
        public static void AddSectionTextAndNewlineIfNotNullEmpty(WordDocument doc, string sectionText)
        {
            if (!string.IsNullOrEmpty(sectionText))
            {
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Adds only the centred, multi-line text, with no surrounding blank paragraphs.
        /// </summary>
        public static void AddSectionTextIfNotNullEmpty(WordDocument doc, string sectionText)
        {
            if (!string.IsNullOrEmpty(sectionText))
            {
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, HorizontalAlignmentType.Center, false, false, false);
            }
        }

        /// <summary>
        /// Surrounds the text with one empty paragraph before and one after. Nothing is added for
        /// null or empty text.
        /// </summary>
        public static void AddNewlineSectionTextNewlineIfNotNullEmpty(WordDocument doc, string sectionText)
        {
            if (!string.IsNullOrEmpty(sectionText))
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Adds a single-run paragraph in the named style. PageBreakBefore is explicitly False, so
        /// this paragraph does not start a new page.
        /// </summary>
        public static void AddPageBreakParagraphStyle(WordDocument doc, string text, string styleName)
        {
            Run content = new Run();
            content.AddText(text); //setting Run element text directly
            Paragraph paragraph1 = new Paragraph();
            paragraph1.StyleName = styleName;
            paragraph1.Add(content);
            paragraph1.PageBreakBefore = ExtendedBoolean.False; // error 6
            doc.Body.Add(paragraph1);
        }

        /// <summary>
        /// With no style given, the text becomes a Heading 1 paragraph. Any other name should match
        /// a style ID from CreateStyles.
        /// </summary>
        public static void AddParagraphStyle(WordDocument doc, string text, string styleName = HEADING_1_TEXT)
        {
            Run content = new Run();
            content.AddText(text); //setting Run element text directly
            Paragraph paragraph1 = new Paragraph();
            paragraph1.StyleName = styleName;
            paragraph1.Add(content);
            doc.Body.Add(paragraph1);
        }

        /// <summary>
        /// Builds the same styled paragraph but passes it through ParagraphIndentation with lvl
        /// before adding it to the body.
        /// </summary>
        public static void AddParagraphStyleIndentation(WordDocument doc, string text, string styleName, int lvl)
        {
            Run content = new Run();
            content.AddText(text); //setting Run element text directly
            Paragraph paragraph1 = new Paragraph();
            paragraph1.StyleName = styleName;
            paragraph1.Add(content);
            ParagraphIndentation(paragraph1, lvl);
            doc.Body.Add(paragraph1);
        }
               
        /// <summary>
        /// paragraphLevel picks the bullet level 0 to 5 set up in CreateListStyle, which must have
        /// run first. When a colour is given, the text goes into a separate coloured run, so the
        /// bold, italic and underline flags apply only to the empty base paragraph. The text_ flags and
        /// type (the level) are other reports' names; with bullet false the paragraph gets no bullet.
        /// </summary>
        public static void AddListParagraph(WordDocument document, string text, int paragraphLevel = 0,
            bool bold = false, string color = null, bool italic = false, bool underline = false, bool strikeOut = false,
            bool text_bold = false, string text_color = null, bool text_italic = false, bool text_underline = false, int? type = null, bool bullet = true)
        {
            // The text_ flags are OR-ed in, so a flag set under either name takes effect.
            bold |= text_bold;
            italic |= text_italic;
            underline |= text_underline;
            color = text_color ?? color;
            NumberingReference numberingReference1 = new NumberingReference();
            // A non-null type takes priority over paragraphLevel as the bullet level.
            numberingReference1.NumberingLevelID = type ?? paragraphLevel;
            numberingReference1.NumberingID = 1;
            Paragraph paragraph1 = null;
            Run Content  = new Run();
           
            // With no colour the text sits in the paragraph built by CreateParagraph. For example,
            // color "black" with text_color "red" becomes red, since text_color is preferred.
            if (string.IsNullOrEmpty(color))
                paragraph1 = CreateParagraph(text, HorizontalAlignmentType.Center,  bold,  italic,  underline);
            else
            {
                // The paragraph is created empty and the text is appended as a separate coloured
                // run. Only that run gets strikeOut; the other flags were applied to the empty
                // base.
                paragraph1 = CreateParagraph("", HorizontalAlignmentType.Center,  bold,  italic,  underline);
                Content = CreateRunColor(text, false, false, false, color, strikeOut);
                paragraph1.Add(Content);
            }

            // Spacing after is forced to 0 so consecutive bullets sit without gaps.
            paragraph1.Spacing = new Spacing() { After = 0 }; //1/5 pt
            // With bullet false the reference is left off, giving a plain paragraph with the same
            // spacing.
            if (bullet)
                paragraph1.NumberingReference = numberingReference1;
            document.Body.Add(paragraph1);
        }

        /// <summary>
        /// Wraps an already-built paragraph as a bullet at paragraphLevel under numbering ID 1. It
        /// replaces any existing NumberingReference and spacing on that paragraph, then appends it
        /// to the body.
        /// </summary>
        public static void AddListParagraph(WordDocument document, Independentsoft.Office.Word.Paragraph paragraph,
            int paragraphLevel = 0, string color = null)
        {
            NumberingReference numberingReference1 = new NumberingReference();
            numberingReference1.NumberingLevelID = paragraphLevel;
            numberingReference1.NumberingID = 1;
            // The colour is applied only when given; otherwise the paragraph's own colouring
            // stays.
            if (!string.IsNullOrEmpty(color))
                SetParagraphTextColor(paragraph, color);

            paragraph.Spacing = new Spacing() { After = 0 }; //1/5 pt
            paragraph.NumberingReference = numberingReference1;
            document.Body.Add(paragraph);
        }                

        /// <summary>
        /// Returns an empty, borderless table that spans the full text width with fixed column
        /// widths. Every cell gets a 10-point margin on all four sides.
        /// </summary>
        public static Table BasicTable()
        {
            Table table1 = new Table(StandardBorderStyle.None);
            table1.CellLeftMargin = new Width(TableWidthUnit.Point, 10);
            table1.CellRightMargin = new Width(TableWidthUnit.Point, 10);
            table1.CellTopMargin = new Width(TableWidthUnit.Point, 10);
            table1.CellBottomMargin = new Width(TableWidthUnit.Point, 10);
            table1.Width = new Width(TableWidthUnit.Percent, 100);
            table1.Layout = TableLayout.FixedColumnWidth;
            return table1;
        }

        public static void AddTableHeadingRowRepeat(Row row)
        {
            row.Header = ExtendedBoolean.False;
        }


        /// <summary>
        /// Returns a borderless, full-width, auto-fit table with one coloured header row for the
        /// risk level. Matching is exact and case sensitive against "High", "Medium", "Low" and
        /// their "Planned" forms. Any other value returns a table with no rows. A null riskLevel
        /// throws, because Equals is called on it.
        /// </summary>
        public static Table RiskTableHeaders(string riskLevel)
        {
            Paragraph[] paragraphs = new Paragraph[2];
            Row row=new Row();
            // The two header paragraphs go into cells with width values 10 and 90, in that order.
            int[] cellwidth = new int[] { 10, 90 }; //Riks, Risk Description
            Table table1 = new Table(StandardBorderStyle.None); //Just Empty other wise all coloumns shows grayscale
            table1.CellLeftMargin = new Width(TableWidthUnit.Point, 0);
            table1.CellRightMargin = new Width(TableWidthUnit.Point, 0);
            table1.CellTopMargin = new Width(TableWidthUnit.Point, 0);
            table1.CellBottomMargin = new Width(TableWidthUnit.Point, 0);
            table1.Width = new Width(TableWidthUnit.Percent, 100);
            table1.Layout = TableLayout.AutoFit;

            // Each branch replaces the placeholder array and row declared above. Only the matching
            // branch adds a row.
            if (riskLevel.Equals("High"))
            {
                paragraphs = HighRisk_Header();
                row = CreateCenterAlignmentRow(paragraphs, cellwidth, HighRiskColor, WhiteTextColor);
                table1.Add(row);
            }
            else if (riskLevel.Equals("Medium"))
            {
                paragraphs = MediumRisk_Header();
                row = CreateCenterAlignmentRow(paragraphs, cellwidth, MediumRiskColor, WhiteTextColor);
                table1.Add(row);
            }
            else if (riskLevel.Equals("Low"))
            {
                paragraphs = LowRisk_Header();
                row = CreateCenterAlignmentRow(paragraphs, cellwidth, LowRiskColor, WhiteTextColor); 
                table1.Add(row);
            }
            else if (riskLevel.Equals("PlannedHigh"))
            {
                // Planned levels use different header text but the same colour as the unplanned
                // level of the same name.
                paragraphs = Planned_HighRisk_Header();
                row = CreateCenterAlignmentRow(paragraphs, cellwidth, HighRiskColor, WhiteTextColor);
                table1.Add(row);
            }
            else if (riskLevel.Equals("PlannedMedium"))
            {
                paragraphs = Planned_MediumRisk_Header();
                row = CreateCenterAlignmentRow(paragraphs, cellwidth, MediumRiskColor, WhiteTextColor);
                table1.Add(row);
            }
            else if (riskLevel.Equals("PlannedLow"))
            {
                paragraphs = Planned_LowRisk_Header();
                row = CreateCenterAlignmentRow(paragraphs, cellwidth, LowRiskColor, WhiteTextColor);
                table1.Add(row);
            }

            // The table holds at most one row, so callers add their data rows after this header.
            return table1;
        }

        /// <summary>
        /// Walks every row, cell and paragraph and resizes each paragraph. Anything that is not a
        /// Row, Cell or Paragraph is skipped, so tables nested inside cells keep their sizes.
        /// </summary>
        public static void SetTableFontSize(Table table, int fontSize)
        {
            foreach (var r in table.Content)
            {
                Row row = r as Row;
                if (row == null)
                    continue;
                foreach (var c in row.Content)
                {
                    Cell cell = c as Cell;
                    if (cell == null)
                        continue;
                    // Only top-level paragraphs of each cell are visited.
                    foreach (var p in cell.Content)
                    {
                        Paragraph paragraph = p as Paragraph;
                        if (paragraph == null)
                            continue;
                        ChangeParagraphFontSize(paragraph, fontSize);
                    }
                }
            }
        }

        /// <summary>
        /// Finds paragraphs that contain a check-mark or X-mark run and resizes the whole
        /// paragraph, including any other runs in it. The table is changed in place, and the same
        /// instance is returned.
        /// </summary>
        public static Table Change_CheckMark_XMark_FontSize(Table table, int fontSize)
        {
            Run check = Check_MarkRun();
            Run Xmark = X_MarkRun();
            Run resetrun = Check_MarkRunRed();
            Run resetrundef = Check_MarkRunDef();
            // The typed foreach loops cast each element. So every element must be a Row, Cell,
            // Paragraph or Run, or an InvalidCastException is thrown.
            foreach (Row r in table.Content)
            {
                foreach (Cell c in r.Content)
                {
                    foreach (Paragraph p in c.Content)
                    {
                        foreach (Run nText in p.Content)
                        {
                            // Runs are matched by comparing ToString output with four freshly
                            // built reference runs: check, X, red check and default check. A run
                            // that differs in any way that ToString shows is not matched.
                            if (nText.ToString() == check.ToString() || nText.ToString() == Xmark.ToString() ||
                                nText.ToString() == resetrun.ToString() || nText.ToString() == resetrundef.ToString())
                            {
                                ChangeParagraphFontSize(p, fontSize);
                            }
                        }
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Vertically centres every cell and returns the same table. The casts require every
        /// Content element to be a Row and every row element to be a Cell.
        /// </summary>
        public static Table TableAlignment(Table table)
        {
            foreach (Row r in table.Content)
            {
                foreach (Cell c in r.Content)
                {
                    c.VerticalAlignment = VerticalAlignmentType.Center;
                }
            }
            return table;
        }

        /// <summary>
        /// Gives every cell of the row 50-point top, 150-point bottom and 100-point left and right
        /// margins. It also draws thin white borders on all four sides. The row is then appended to
        /// the table and returned.
        /// </summary>
        public static Row AddColoredRowToMicrosoftCloudLeftRightColTable(Table table, Row row)
        {
            // Despite the variable name, the colour stored here is System.Drawing.Color.White.
            Color atmosBlue = new Color(System.Drawing.Color.White);
            foreach (Cell c in row.Content)
            {
                c.TopMarginException = new Width(TableWidthUnit.Point, 50);
                c.BottomMarginException = new Width(TableWidthUnit.Point, 150);
                c.RightMarginException = new Width(TableWidthUnit.Point, 100);
                c.LeftMarginException = new Width(TableWidthUnit.Point, 100);
                c.TopBorder = new TopBorder(StandardBorderStyle.BasicThinLines);
                c.TopBorder.Color = atmosBlue;
                c.LeftBorder = new LeftBorder(StandardBorderStyle.BasicThinLines);
                c.LeftBorder.Color = atmosBlue;
                c.BottomBorder = new BottomBorder(StandardBorderStyle.BasicThinLines);
                c.BottomBorder.Color = atmosBlue;
                c.RightBorder = new RightBorder(StandardBorderStyle.BasicThinLines);
                c.RightBorder.Color = atmosBlue;
            }

            // Cells are styled before the row is added, so the row goes in already formatted.
            table.Add(row);
            return row;
        }

        /// <summary>
        /// Sets a 50-point margin on every side of each cell and adds no borders or shading. The
        /// row is then appended and returned.
        /// </summary>
        public static Row AddRowToTableNoShading(Table table, Row row)
        {
            int rowCount = table.Content.Count - 1; // index of last row just added

            // Every element of row.Content must be a Cell, since the loop casts each one.
            foreach (Cell c in row.Content)
            {
                c.TopMarginException = new Width(TableWidthUnit.Point, 50);
                c.BottomMarginException = new Width(TableWidthUnit.Point, 50);
                c.RightMarginException = new Width(TableWidthUnit.Point, 50);
                c.LeftMarginException = new Width(TableWidthUnit.Point, 50);
            }

            table.Add(row);
            return row;
        }
    }
}
