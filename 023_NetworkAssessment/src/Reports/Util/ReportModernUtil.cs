/*
 * Builds Word style definitions and formatted tables and rows for the "report modernization" look,
 * using the Independentsoft Office Word library. CreateStylesReportModernization and its
 * survey-results variant each build heading styles from the per-level factories below, add a
 * borderless Heading 1 and set document-wide run and paragraph defaults. The heading factories
 * take their border colors from the theme helpers, switching from primary to tertiary when
 * IsTheme2020ModernBlack is true. BasicTableReportModernization picks cell margins, width and
 * layout from a table-type string. The two row helpers shade each cell and set per-cell margins
 * before appending the row to a table. Where OfficeWordAPIUtil.ReportModernizationEnabled is
 * checked and false, each method returns the OfficeWordAPIUtil equivalent instead.
 */
using System;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {
        /// <summary>
        /// Top and bottom cell margin, in twentieths of a point, that BasicTableReportModernization
        /// gives the default, "bottom border gray" and "header color alternating rows" table types
        /// when no override is passed.
        /// </summary>
        public const int HEADER_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION = 113;
        /// <summary>
        /// Top and bottom margin set on every cell of each row added through the issue-summary row
        /// helper, overriding the table-level margins for that row.
        /// </summary>
        public const int ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION = 101;
        public const bool UseReportModernizationRiskMeter = true;
        public const bool ReportModernizationInUse = true;

        private const int tocDataCell2Width = 80;
        /// <summary>
        /// Returns the full style set only while ReportModernizationEnabled is true; otherwise it
        /// returns whatever OfficeWordAPIUtil.CreateStyles builds, so callers can use it
        /// unconditionally.
        /// </summary>
        public static StyleDefinitions CreateStylesReportModernization()
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Styles are added one by one, each under its own name, so Word can look them up
                // by that name.
                StyleDefinitions styleDefs = new StyleDefinitions();

                //Heading 1
                Style styleHeading1 = CreateStyleH1ReportModernization("Heading 1", OfficeWordAPIUtil.Header1Size, ExtendedBoolean.False, ExtendedBoolean.True, OfficeWordAPIUtil.HeaderBottomBorder, true);
                // The H1 factory sets a fixed 70% black run color; this line replaces it with
                // h1TextColor, so only styles built through this method get that color.
                styleHeading1.RunProperties.Color = new RunContentColor(h1TextColor);
                styleDefs.Styles.Add(styleHeading1);

                //Heading 2
                Style styleHeading2 =
                   CreateStyleH2ReportModernization("Heading 2", OfficeWordAPIUtil.Header2Size,
                        ExtendedBoolean.False, ExtendedBoolean.True);
                // This Heading 2 gets the left-bar look from CreateStyleH2ReportModernization; its
                // underlined counterpart follows under a different name.
                styleDefs.Styles.Add(styleHeading2);

                //Heading 2 Line
                Style styleHeading2Line =
                   CreateStyleH2ReportModernizationBottomLine("Heading 2 Bottom Line", OfficeWordAPIUtil.Header2Size,
                        ExtendedBoolean.False, ExtendedBoolean.True, OfficeWordAPIUtil.HeaderBottomBorder, true);
                // Same size as Heading 2 but registered as "Heading 2 Bottom Line", so both
                // Heading 2 variants exist in one document and a paragraph picks one by style
                // name.
                styleDefs.Styles.Add(styleHeading2Line);

                //Heading 3
                Style styleHeading3 =
                   CreateStyleH3ReportModernization("Heading 3", OfficeWordAPIUtil.Header3Size,
                        ExtendedBoolean.False, ExtendedBoolean.True);
                styleDefs.Styles.Add(styleHeading3);

                //Heading 4
                Style styleHeading4 =
                    CreateStyleH4ReportModernization("Heading 4", OfficeWordAPIUtil.Header4Size,
                        ExtendedBoolean.False, ExtendedBoolean.True);
                styleDefs.Styles.Add(styleHeading4);

                // Built with the plain OfficeWordAPIUtil.CreateStyle and both border flags false,
                // giving a Heading 1 size without any rule under it.
                Style styleHeading1NoBottom =
                    OfficeWordAPIUtil.CreateStyle("Heading 1 No Bottom", OfficeWordAPIUtil.Header1Size,
                        ExtendedBoolean.False, ExtendedBoolean.True, false, false);
                styleDefs.Styles.Add(styleHeading1NoBottom);

                // Default Run Properties
                styleDefs.DefaultProperties.RunProperties.Color = new RunContentColor(OfficeWordAPIUtil.DefaultTextColor);
                // The defaults apply to any text whose style does not set these properties itself;
                // the heading factories set their own size and font, so these defaults mostly
                // shape body text.
                styleDefs.DefaultProperties.RunProperties.FontSize = OfficeWordAPIUtil.DefaultFontSize;
                // Only the ASCII font slot is set, so text that Word draws with another font slot
                // (such as complex script text) keeps its own font.
                styleDefs.DefaultProperties.RunProperties.Fonts.AsciiFont = OfficeWordAPIUtil.DefaultFontName;

                // Default Paragraph Properties
                styleDefs.DefaultProperties.ParagraphProperties.Spacing = new Spacing { After = 0 };
                // The returned collection holds exactly six styles: Heading 1 to 4, "Heading 2
                // Bottom Line" and "Heading 1 No Bottom".
                return styleDefs;
            }
            else
            {
                // Fallback path: the legacy style set from OfficeWordAPIUtil, with none of the
                // styles built above.
                return OfficeWordAPIUtil.CreateStyles();
            }

        }

        /// <summary>
        /// Survey results version, whose Heading 2 has a bottom line
        /// </summary>
        public static StyleDefinitions CreateStylesReportModernizationSurveyResults()
        {
            // Unlike CreateStylesReportModernization, this method does not check
            // ReportModernizationEnabled and always builds the modern styles.
            StyleDefinitions styleDefs = new StyleDefinitions();



            //Heading 1
            Style styleHeading1 = CreateStyleH1ReportModernization("Heading 1", OfficeWordAPIUtil.Header1Size, ExtendedBoolean.False, ExtendedBoolean.True, OfficeWordAPIUtil.HeaderBottomBorder, true);
            // As in the main style set, the H1 factory's 70% black color is replaced with
            // h1TextColor.
            styleHeading1.RunProperties.Color = new RunContentColor(h1TextColor);
            styleDefs.Styles.Add(styleHeading1);



            //Heading 2
            Style styleHeading2 =
               CreateStyleH2ReportModernizationBottomLine("Heading 2", OfficeWordAPIUtil.Header2Size,
                    ExtendedBoolean.False, ExtendedBoolean.True, OfficeWordAPIUtil.HeaderBottomBorder, true);
            // Here the bottom-line factory is registered under the plain name "Heading 2", so
            // every paragraph styled Heading 2 in a survey-results document gets the underline. No
            // left-bar Heading 2 is built.
            styleDefs.Styles.Add(styleHeading2);



            //Heading 3
            Style styleHeading3 =
               CreateStyleH3ReportModernization("Heading 3", OfficeWordAPIUtil.Header3Size,
                    ExtendedBoolean.False, ExtendedBoolean.True);
            // Heading 3 and 4 keep the left-bar look, so only Heading 2 differs from the main
            // style set.
            styleDefs.Styles.Add(styleHeading3);



            //Heading 4
            Style styleHeading4 =
                CreateStyleH4ReportModernization("Heading 4", OfficeWordAPIUtil.Header4Size,
                    ExtendedBoolean.False, ExtendedBoolean.True);
            styleDefs.Styles.Add(styleHeading4);



            // Same borderless Heading 1 as in the main style set.
            Style styleHeading1NoBottom =
                OfficeWordAPIUtil.CreateStyle("Heading 1 No Bottom", OfficeWordAPIUtil.Header1Size,
                    ExtendedBoolean.False, ExtendedBoolean.True, false, false);
            styleDefs.Styles.Add(styleHeading1NoBottom);



            // Default Run Properties
            styleDefs.DefaultProperties.RunProperties.Color = new RunContentColor(OfficeWordAPIUtil.DefaultTextColor);
            styleDefs.DefaultProperties.RunProperties.FontSize = OfficeWordAPIUtil.DefaultFontSize;
            // As in the main style set, only the ASCII font slot gets the default font.
            styleDefs.DefaultProperties.RunProperties.Fonts.AsciiFont = 
                OfficeWordAPIUtil.DefaultFontName;

            // Default Paragraph Properties
            styleDefs.DefaultProperties.ParagraphProperties.Spacing = new Spacing { After = 0 };



            // Returns five styles: Heading 1 to 4 and "Heading 1 No Bottom".
            return styleDefs;
        }

        /// <summary>
        /// Both border flags write to the same BottomBorder property. With both true, the second
        /// block runs last and its wider theme-colored rule replaces the thin one. With both false,
        /// the style has no bottom border.
        /// </summary>
        public static Style CreateStyleH1ReportModernization(string name, int size, 
            ExtendedBoolean isBold, ExtendedBoolean isItalic, bool hasBottomBorder, 
            bool hasReportModernizationBottomBorder = false)
        {
            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;
            style.IsCustomStyle = ExtendedBoolean.True;

            //Paragraph properties
            style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            // The thin variant is always Space 2 and Width 5 in the table header background color;
            // OfficeWordAPIUtil.HeaderBorder only chooses between a single and a thick line style.
            if (hasBottomBorder)
            {
                BottomBorder topBorder = new BottomBorder();
                if (OfficeWordAPIUtil.HeaderBorder) topBorder = new BottomBorder(StandardBorderStyle.Single);
                else topBorder = new BottomBorder(StandardBorderStyle.Thick);

                topBorder.Space = 2;
                topBorder.Width = 5;
                topBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                style.ParagraphProperties.BottomBorder = topBorder;
            }
            // The modern rule is a single line of width 75, far wider than the 5 of the block
            // above.
            if (hasReportModernizationBottomBorder)
            {
                BottomBorder topBorder = new BottomBorder();
                topBorder = new BottomBorder(StandardBorderStyle.Single);
                topBorder.Space = 2;
                topBorder.Width = 75;

                topBorder.Color =
                    GetThemePrimaryColor();

                // Under the 2020 modern black theme, the primary color set just above is replaced
                // by the tertiary color. The same switch appears in every heading factory here.
                if (IsTheme2020ModernBlack())
                {
                    topBorder.Color = GetThemeTertiaryColor();
                }

                // Assigned after the color choice, so the style keeps the final color.
                style.ParagraphProperties.BottomBorder = topBorder;
            }

            //Run properties
            style.RunProperties.Spacing = 5;
            // FontKern, Spacing and UserInterfacePriority are fixed here and do not depend on any
            // argument.
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = size;
            // The complex-script size is set to the same value, so complex-script text in a
            // heading is drawn at the same size as Latin text.
            style.RunProperties.ComplexScriptFontSize = size;
            style.RunProperties.Bold = isBold;
            style.RunProperties.Italic = isItalic;
            // A fixed 70% black constant; CreateStylesReportModernization and the survey variant
            // replace it with h1TextColor after the call.
            style.RunProperties.Color = new RunContentColor(
                BLACK_70_PERCENT_WELREDEX);
            style.RunProperties.Fonts.AsciiFont =
                OfficeWordAPIUtil.DefaultFontName;

            return style;
        }


        /// <summary>
        /// Left-bar heading style. Bold is always set true, whatever value is passed in the third
        /// parameter; italic follows the fourth.
        /// </summary>
        public static Style CreateStyleH3ReportModernization(string name, int size, 
            ExtendedBoolean isBoldUnused, ExtendedBoolean isItalic)
        {
            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;
            style.IsCustomStyle = ExtendedBoolean.True;

            //Paragraph properties
            style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            // The left border is drawn in the theme primary color, or the tertiary color under the
            // 2020 modern black theme, and is placed to the left of the indented text.
            LeftBorder leftBorder = new LeftBorder();
            leftBorder = new LeftBorder(StandardBorderStyle.Single);
            leftBorder.Width = 44;
            leftBorder.Color = GetThemePrimaryColor();

            if (IsTheme2020ModernBlack())
            {
                leftBorder.Color = GetThemeTertiaryColor();
            }

            style.ParagraphProperties.LeftBorder = leftBorder;
            style.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation();
            // The three left-bar factories shrink together by level: H2 uses border width 53 and
            // indent 442, H3 uses 44 and 425, H4 uses 38 and 410, all with border space 400.
            style.ParagraphProperties.Indentation.Left = 425;
            // Space is set through the style's border property after the assignment on the line
            // above, so it changes the same border object the style holds.
            style.ParagraphProperties.LeftBorder.Space = 400;

            //Run properties
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = size;
            style.RunProperties.ComplexScriptFontSize = size;
            style.RunProperties.Bold = ExtendedBoolean.True;
            style.RunProperties.Italic = isItalic;
            // H2, H3 and H4 all use H2TextColor, so they differ in size, bar width and indent but
            // not in color.
            style.RunProperties.Color = new RunContentColor(H2TextColor);
            style.RunProperties.Fonts.AsciiFont =
                OfficeWordAPIUtil.DefaultFontName;

            return style;
        }


        /// <summary>
        /// Same structure as the H3 factory, with a thinner bar (38) and a smaller indent (410).
        /// Bold is fixed to true here too.
        /// </summary>
        public static Style CreateStyleH4ReportModernization(string name, int size, 
            ExtendedBoolean isBoldUnused, ExtendedBoolean isItalic)
        {
            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;
            style.IsCustomStyle = ExtendedBoolean.True;

            //Paragraph properties
            style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            LeftBorder leftBorder = new LeftBorder();
            leftBorder = new LeftBorder(StandardBorderStyle.Single);
            leftBorder.Width = 38;
            leftBorder.Color = GetThemePrimaryColor();

            if (IsTheme2020ModernBlack())
            {
                leftBorder.Color = GetThemeTertiaryColor();
            }

            style.ParagraphProperties.LeftBorder = leftBorder;
            style.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation();
            // Indent of 410 against H3's 425 and H2's 442, so lower heading levels sit slightly
            // further left.
            style.ParagraphProperties.Indentation.Left = 410;
            style.ParagraphProperties.LeftBorder.Space = 400;

            //Run properties
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = size;
            style.RunProperties.ComplexScriptFontSize = size;
            style.RunProperties.Bold = ExtendedBoolean.True;
            style.RunProperties.Italic = isItalic;
            style.RunProperties.Color = new RunContentColor(H2TextColor);
            style.RunProperties.Fonts.AsciiFont =
                OfficeWordAPIUtil.DefaultFontName;

            return style;
        }


        /// <summary>
        /// Left-bar Heading 2 used by CreateStylesReportModernization: border width 53 and indent
        /// 442, the widest of the three left-bar levels.
        /// </summary>
        public static Style CreateStyleH2ReportModernization(string name, int size, 
            ExtendedBoolean isBoldUnused, ExtendedBoolean isItalic)
        {
            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;
            style.IsCustomStyle = ExtendedBoolean.True;

            //Paragraph properties
            style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            LeftBorder leftBorder = new LeftBorder();
            leftBorder = new LeftBorder(StandardBorderStyle.Single);
            leftBorder.Width = 53;
            leftBorder.Color = GetThemePrimaryColor();

            if (IsTheme2020ModernBlack())
            {
                leftBorder.Color = GetThemeTertiaryColor();
            }

            style.ParagraphProperties.LeftBorder = leftBorder;
            style.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation();
            // Border space stays 400 at every level, while only the indent and bar width change.
            style.ParagraphProperties.Indentation.Left = 442;
            style.ParagraphProperties.LeftBorder.Space = 400;

            //Run properties
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = size;
            style.RunProperties.ComplexScriptFontSize = size;
            style.RunProperties.Bold = ExtendedBoolean.True;
            style.RunProperties.Italic = isItalic;
            style.RunProperties.Color = new RunContentColor(H2TextColor);
            style.RunProperties.Fonts.AsciiFont =
                OfficeWordAPIUtil.DefaultFontName;

            return style;
        }

        /// <summary>
        /// heading2
        /// </summary>  
        public static Style CreateStyleH2ReportModernizationBottomLine(string name, int size, 
            ExtendedBoolean isBold, ExtendedBoolean isItalic, bool hasBottomBorder, 
            bool hasReportModernizationBottomBorder = false)
        {
            // Same layout as the H1 factory, but the modern rule is width 53 instead of 75,
            // matching the H2 left-bar width. Bold here follows the isBold argument, which callers
            // pass as False.
            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;
            style.IsCustomStyle = ExtendedBoolean.True;

            //Paragraph properties
            style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            // With both flags true, as both style builders pass them, this thin rule is replaced
            // by the one in the next block.
            if (hasBottomBorder)
            {
                BottomBorder topBorder = new BottomBorder();
                if (OfficeWordAPIUtil.HeaderBorder) topBorder = new BottomBorder(StandardBorderStyle.Single);
                else topBorder = new BottomBorder(StandardBorderStyle.Thick);

                topBorder.Space = 2;
                topBorder.Width = 5;
                topBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                style.ParagraphProperties.BottomBorder = topBorder;
            }
            if (hasReportModernizationBottomBorder)
            {
                BottomBorder topBorder = new BottomBorder();
                topBorder = new BottomBorder(StandardBorderStyle.Single);
                topBorder.Space = 2;
                // Width 53 gives the Heading 2 underline the same weight as the Heading 2 left
                // bar, and a thinner weight than the Heading 1 rule.
                topBorder.Width = 53;
                topBorder.Color = 
                    GetThemePrimaryColor();

                if (IsTheme2020ModernBlack())
                {
                    topBorder.Color = GetThemeTertiaryColor();
                }

                style.ParagraphProperties.BottomBorder = topBorder;
            }

            //Run properties
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = size;
            style.RunProperties.ComplexScriptFontSize = size;
            style.RunProperties.Bold = isBold;
            style.RunProperties.Italic = isItalic;
            // Unlike Heading 1, neither style builder recolors this style afterwards, so
            // bottom-line Heading 2 text stays 70% black.
            style.RunProperties.Color = new RunContentColor(
                BLACK_70_PERCENT_WELREDEX);
            style.RunProperties.Fonts.AsciiFont =
                OfficeWordAPIUtil.DefaultFontName;

            return style;
        }

        /// <summary>
        /// With the flag on, all recognized types share 150-twentieth side margins and (except
        /// "cyber insurance survey", which uses 99%) a 97% width with fixed layout. They differ
        /// mainly in top and bottom margins: 113 for the default types, 0 for issue summary and
        /// table of contents, 150 for header, 50/150 for footer, and 10 for the NIST and survey
        /// types.
        /// </summary>
        public static Table BasicTableReportModernization(string reportModernizationTableType = null,
            int overrideTopMargin = -1, int overrideBottomMargin = -1, string tableType = null, int columnfactor = -1)
        {
            // tableType is used only when reportModernizationTableType is null. An empty string is
            // not replaced and falls into the default branch below.
            reportModernizationTableType ??= tableType;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                Table table = new Table(StandardBorderStyle.None);

                // Null, empty and two named types share the default layout. A type string that
                // matches no branch leaves the new table with library defaults for margins, width
                // and layout, though columnfactor below still applies.
                if (String.IsNullOrEmpty(reportModernizationTableType) ||
                    reportModernizationTableType == "bottom border gray" ||
                    reportModernizationTableType == "header color alternating rows")
                {
                    table.CellLeftMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.CellRightMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.CellTopMargin = new Width(TableWidthUnit.Twentieths, HEADER_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                    table.CellBottomMargin = new Width(TableWidthUnit.Twentieths, HEADER_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                    table.Width = new Width(TableWidthUnit.Pct, 97);
                    table.Layout = TableLayout.Fixed;

                    // -1 means "keep 113", so 0 is a valid override that removes the margin.
                    // Overrides are honored only in this default branch and ignored for the named
                    // types below.
                    if (overrideTopMargin != -1)
                    {
                        table.CellTopMargin = new Width(TableWidthUnit.Twentieths, overrideTopMargin);
                    }
                    if (overrideBottomMargin != -1)
                    {
                        table.CellBottomMargin = new Width(TableWidthUnit.Twentieths, overrideBottomMargin);
                    }
                }
                else if (reportModernizationTableType == "issue summary")
                {
                    table.CellLeftMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.CellRightMargin = new Width(TableWidthUnit.Twentieths, 150);
                    // Zero top and bottom margins let rows sit directly against each other; the
                    // issue-summary row helper then sets a margin of 101 on each cell.
                    table.CellTopMargin = new Width(TableWidthUnit.Twentieths, 0);
                    table.CellBottomMargin = new Width(TableWidthUnit.Twentieths, 0);
                    table.Width = new Width(TableWidthUnit.Pct, 97);
                    table.Layout = TableLayout.Fixed;
                }

                else if (reportModernizationTableType == "table of contents")
                {
                    table.CellLeftMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.CellRightMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.CellTopMargin = new Width(TableWidthUnit.Twentieths, 0);
                    table.CellBottomMargin = new Width(TableWidthUnit.Twentieths, 0);
                    table.Width = new Width(TableWidthUnit.Pct, 97);
                    table.Layout = TableLayout.Fixed;
                }
                else if (reportModernizationTableType == "header")
                {
                    table.CellLeftMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.CellRightMargin = new Width(TableWidthUnit.Twentieths, 150);
                    // Header tables get equal 150 margins on all four sides.
                    table.CellTopMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.CellBottomMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.Width = new Width(TableWidthUnit.Pct, 97);
                    table.Layout = TableLayout.Fixed;
                }
                else if (reportModernizationTableType == "footer")
                {
                    table.CellLeftMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.CellRightMargin = new Width(TableWidthUnit.Twentieths, 150);
                    // The footer margins (50 top, 150 elsewhere) match those that
                    // AddRowToTableWithBackColorFooterReportModernization sets on each footer
                    // cell.
                    table.CellTopMargin = new Width(TableWidthUnit.Twentieths, 50);
                    table.CellBottomMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.Width = new Width(TableWidthUnit.Pct, 97);
                    table.Layout = TableLayout.Fixed;
                }
                else if (reportModernizationTableType == "bordered text NIST")
                {
                    table.CellLeftMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.CellRightMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.CellTopMargin = new Width(TableWidthUnit.Twentieths, 10);
                    table.CellBottomMargin = new Width(TableWidthUnit.Twentieths, 10);
                    table.Width = new Width(TableWidthUnit.Pct, 97);
                    table.Layout = TableLayout.Fixed;
                }
                else if (reportModernizationTableType == "cyber insurance survey")
                {
                    table.CellLeftMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.CellRightMargin = new Width(TableWidthUnit.Twentieths, 150);
                    table.CellTopMargin = new Width(TableWidthUnit.Twentieths, 10);
                    table.CellBottomMargin = new Width(TableWidthUnit.Twentieths, 10);
                    // The only type that is wider (99%) and centered; all other branches leave the
                    // alignment unset.
                    table.Width = new Width(TableWidthUnit.Pct, 99);
                    table.Layout = TableLayout.Fixed;
                    table.Alignment = HorizontalAlignmentType.Center;
                }

                // columnfactor sets the side cell margins in steps of 15 (10 gives the usual 150).
                if (columnfactor > 0)
                {
                    // Runs after the type branches, so it overrides their side margins for any
                    // table type. Example: columnfactor 10 gives 150, the usual value, and 4 gives
                    // 60; zero or negative keeps the branch value.
                    table.CellLeftMargin = new Width(TableWidthUnit.Twentieths, 15 * columnfactor);
                    table.CellRightMargin = new Width(TableWidthUnit.Twentieths, 15 * columnfactor);
                }
                return table;
            }
            else
            {
                // Fallback path: none of the arguments are used, and OfficeWordAPIUtil.BasicTable
                // decides the table's whole format.
                return OfficeWordAPIUtil.BasicTable();
            }
        }

        /// <summary>
        /// Colors depend on how many entries the table already holds before the row is added.
        /// Example: with one header row, countTable is 0 (even), so the first cell gets
        /// TableRowColor and the rest TableAtlRowColor. With two rows, countTable is 1, so every
        /// cell gets TableRowColor. With an empty table, -1 % 2 is -1 in C#, so the odd branch
        /// runs. This method does not check ReportModernizationEnabled.
        /// </summary>
        public static Row AddRowToTableFirstCellTableRowColorIssueSummaryReportModernization(Table table, Row row)
        {
            int countTable = table.Content.Count - 1;

            if (countTable % 2 == 0)
            {
                // ind tracks the cell position so that only cell 0 gets the other color.
                int ind = 0;
                foreach (Cell cell in row.Content)
                {            
                    ShadingPattern shading = ShadingPattern.Clear;
                    // A new Shading object is made for each cell, so each cell owns its own
                    // shading.
                    Shading shd = new Shading(shading);
                    shd.BackgroundColor = OfficeWordAPIUtil.TableAtlRowColor;
                    if(ind == 0)
                    {
                        shd.BackgroundColor = OfficeWordAPIUtil.TableRowColor;
                    }
                    cell.Shading = shd;

                    // Text is forced to black in both branches, whatever the row's shading.
                    OfficeWordAPIUtil.SetCellTextColor(cell, "black");
                    // Per-cell margin exceptions take precedence over the table's cell margins, so
                    // these rows keep 101/150 margins even in a table built with zero top and
                    // bottom margins.
                    cell.TopMarginException = new Width(TableWidthUnit.Twentieths, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                    cell.BottomMarginException = new Width(TableWidthUnit.Twentieths, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                    cell.RightMarginException = new Width(TableWidthUnit.Twentieths, 150);
                    cell.LeftMarginException = new Width(TableWidthUnit.Twentieths, 150);
                    ind++;
                }
            }
            else
            {
                // On this parity every cell, including the first, gets the same TableRowColor, so
                // rows alternate between a two-tone row and a solid row.
                foreach (Cell cell in row.Content)
                {
                    ShadingPattern shading = ShadingPattern.Clear;
                    Shading shd = new Shading(shading)
                    {
                        BackgroundColor = OfficeWordAPIUtil.TableRowColor
                    };
                    cell.Shading = shd;

                    OfficeWordAPIUtil.SetCellTextColor(cell, "black");
                    cell.TopMarginException = new Width(TableWidthUnit.Twentieths, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                    cell.BottomMarginException = new Width(TableWidthUnit.Twentieths, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                    cell.RightMarginException = new Width(TableWidthUnit.Twentieths, 150);
                    cell.LeftMarginException = new Width(TableWidthUnit.Twentieths, 150);
                }
            }

            // The row is appended only after all cells are formatted. The same Row instance is
            // returned, so a caller can keep changing it after it has been added.
            table.Add(row);
            return row;
        }

        /// <summary>
        /// Only the flag-on path uses backColor and sets the footer margins; the fallback path
        /// passes the row to OfficeWordAPIUtil.AddRowToTable and ignores backColor.
        /// </summary>
        public static Row AddRowToTableWithBackColorFooterReportModernization(Table table, Row row, Independentsoft.Office.Word.Color backColor)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Every cell in the row gets the same background color; unlike the issue-summary
                // helper, there is no alternation and no text color change.
                foreach (Cell cell in row.Content)
                {
                    ShadingPattern shading = ShadingPattern.Clear;
                    Shading shd = new Shading(shading)
                    {
                        BackgroundColor = backColor
                    };
                    cell.Shading = shd;

                    // These per-cell margins (50 top, 150 elsewhere) repeat the "footer" table
                    // type's margins, so the row keeps that spacing even in a table built with a
                    // different type.
                    cell.TopMarginException = new Width(TableWidthUnit.Twentieths, 50);
                    cell.BottomMarginException = new Width(TableWidthUnit.Twentieths, 150);
                    cell.RightMarginException = new Width(TableWidthUnit.Twentieths, 150);
                    cell.LeftMarginException = new Width(TableWidthUnit.Twentieths, 150);
                }

                // Appended after shading, as in the issue-summary helper; the same Row instance is
                // returned.
                table.Add(row);
                return row;
            }
            else
            {
                return OfficeWordAPIUtil.AddRowToTable(table, row);
            }
        }
    }
}
