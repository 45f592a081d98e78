/*
 * Turns report figures and secure-score data into Word document content. Two static builders each
 * return a one-row, full-width Word table in which every cell stacks a large value, its title and
 * an "as of" line, with blank paragraphs as spacers. PopulateSecureScoreData reads the newest
 * secure-score row and the newest positive all-tenant average from the SQLite database and hands
 * them back through ref parameters. FixControlScoreRecommendations turns recommendation HTML into
 * plain text. It uses one of two cleanup paths, chosen by whether the control name is in
 * FixControlScoreRecommendationsNewLogicIds, and both paths apply the class's typoCorrections
 * pairs.
 */
using Independentsoft.Office.Word;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Globalization;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Builds a one-row, 100%-wide table of three bordered 32% boxes, each followed except the
        /// last by a 2% empty cell. Within each box the paragraphs run top to bottom as blank,
        /// value, title, blank, as-of text, blank.
        /// </summary>
        public static Table GetSpecialBigOneRowThreeColTable(string col1Title, string col1Value, string col1AsOfDateText, string col2Title, string col2Value, string col2AsOfDateText, string col3Title, string col3Value, string col3AsOfDateText)
        {
            Table tbl = new Table();
            //Create row 1
            Row row1 = new Row();
            // Each cell is built inside its own try block. If a step throws before row1.Add, that
            // cell is left out of the row and building carries on with the next cell.
            try
            {

                //Create cell
                Cell cell1 = new Cell();
                // This empty centered paragraph is the spacer. The same p1 instance is added to
                // the cell again after the title and after the as-of line.
                Independentsoft.Office.Word.Run r1 = new Independentsoft.Office.Word.Run();
                r1.AddText("");
                Paragraph p1 = new Paragraph();
                p1.Add(r1);
                p1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell1.Add(p1);

                Independentsoft.Office.Word.Run r2 = new Independentsoft.Office.Word.Run();
                // Only the value is null-coalesced to an empty string. The title and as-of text
                // are passed to AddText as given.
                r2.AddText(col1Value ?? "");
                // The value is set at three times the default size so it dominates the box. The
                // title and as-of runs keep the default size.
                r2.FontSize = OfficeWordAPIUtil.DefaultFontSize * 3;
                Paragraph p2 = new Paragraph();
                p2.Add(r2);
                p2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell1.Add(p2);
                Independentsoft.Office.Word.Run r3 = new Independentsoft.Office.Word.Run();
                r3.AddText(col1Title);
                Paragraph p3 = new Paragraph();
                p3.Add(r3);
                p3.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell1.Add(p3);
                cell1.Add(p1);
                // Italic - not italic for "as of" for eye catch 
                Independentsoft.Office.Word.Run ru1 = new Independentsoft.Office.Word.Run();
                ru1.Italic = Independentsoft.Office.ExtendedBoolean.False;
                ru1.AddText(col1AsOfDateText);
                Paragraph pu1 = new Paragraph();
                pu1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                pu1.Add(ru1);
                cell1.Add(pu1);
                cell1.Add(p1);
                // Width budget: 32 + 2 + 32 + 2 + 32 = 100 percent, which matches the table width
                // set at the end. Changing one box means rebalancing the others or the gutters.
                cell1.Width = new Width(TableWidthUnit.Percentage, 32);
                // Each cell gets its own new border objects on all four sides, all in the same
                // thick-line-small-gap style. The same pattern repeats for the other two boxes.
                RightBorder rightBorder = new RightBorder();
                rightBorder.Style = StandardBorderStyle.Thick_line_small_gap;
                cell1.RightBorder = rightBorder;
                LeftBorder leftBorder = new LeftBorder();
                leftBorder.Style = StandardBorderStyle.Thick_line_small_gap;
                cell1.LeftBorder = leftBorder;
                BottomBorder bottomBorder = new BottomBorder();
                bottomBorder.Style = StandardBorderStyle.Thick_line_small_gap;
                cell1.BottomBorder = bottomBorder;
                TopBorder topBorder = new TopBorder();
                topBorder.Style = StandardBorderStyle.Thick_line_small_gap;
                cell1.TopBorder = topBorder;
               
                row1.Add(cell1);
                // This unbordered 2% cell acts as a gutter, so the thick borders of neighbouring
                // boxes do not touch.
                Cell cell1a = new Cell();
                cell1a.Width = new Width(TableWidthUnit.Percentage, 2);
                row1.Add(cell1a);
            }
            catch (Exception ex)
            {
                
            }


            // The second box repeats the first one's layout, width, borders and trailing gutter,
            // using the col2 arguments.
            try
            {
                //Create cell
                Cell cell2 = new Cell();
                Independentsoft.Office.Word.Run r2_1 = new Independentsoft.Office.Word.Run();
                r2_1.AddText("");
                Paragraph p2_1 = new Paragraph();
                p2_1.Add(r2_1);
                p2_1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell2.Add(p2_1);

                Independentsoft.Office.Word.Run r2_2 = new Independentsoft.Office.Word.Run();
                r2_2.AddText(col2Value ?? "");
                r2_2.FontSize = OfficeWordAPIUtil.DefaultFontSize * 3;
                Paragraph p2_2 = new Paragraph();
                p2_2.Add(r2_2);
                p2_2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell2.Add(p2_2);
                Independentsoft.Office.Word.Run r3_2 = new Independentsoft.Office.Word.Run();
                r3_2.AddText(col2Title);
                Paragraph p3_2 = new Paragraph();
                p3_2.Add(r3_2);
                p3_2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell2.Add(p3_2);
                cell2.Add(p2_1);
                // Italic - not italic for "as of" for eye catch 
                Independentsoft.Office.Word.Run ru2_1 = new Independentsoft.Office.Word.Run();
                ru2_1.Italic = Independentsoft.Office.ExtendedBoolean.False;
                ru2_1.AddText(col2AsOfDateText);
                Paragraph pu2_1 = new Paragraph();
                pu2_1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                pu2_1.Add(ru2_1);
                cell2.Add(pu2_1);
                cell2.Add(p2_1);
                cell2.Width = new Width(TableWidthUnit.Percentage, 32);

                RightBorder rightBorder = new RightBorder();
                rightBorder.Style = StandardBorderStyle.Thick_line_small_gap;
                cell2.RightBorder = rightBorder;
                LeftBorder leftBorder = new LeftBorder();
                leftBorder.Style = StandardBorderStyle.Thick_line_small_gap;
                cell2.LeftBorder = leftBorder;
                BottomBorder bottomBorder = new BottomBorder();
                bottomBorder.Style = StandardBorderStyle.Thick_line_small_gap;
                cell2.BottomBorder = bottomBorder;
                TopBorder topBorder = new TopBorder();
                topBorder.Style = StandardBorderStyle.Thick_line_small_gap;
                cell2.TopBorder = topBorder;

                row1.Add(cell2);
                Cell cell2a = new Cell();
                cell2a.Width = new Width(TableWidthUnit.Percentage, 2);
                row1.Add(cell2a);
            }
            catch (Exception ex)
            {

            }


            // The third box has no gutter after it, so the row ends on its border. It is also the
            // only box here given per-cell margin overrides.
            try
            {
                //Create cell
                Cell cell3 = new Cell();
                Independentsoft.Office.Word.Run r3_1 = new Independentsoft.Office.Word.Run();
                r3_1.AddText("");
                Paragraph p3_1 = new Paragraph();
                p3_1.Add(r3_1);
                p3_1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell3.Add(p3_1);

                Independentsoft.Office.Word.Run r3_2 = new Independentsoft.Office.Word.Run();
                r3_2.AddText(col3Value ?? "");
                r3_2.FontSize = OfficeWordAPIUtil.DefaultFontSize * 3;
                Paragraph p3_2 = new Paragraph();
                p3_2.Add(r3_2);
                p3_2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell3.Add(p3_2);
                Independentsoft.Office.Word.Run r3_3 = new Independentsoft.Office.Word.Run();
                r3_3.AddText(col3Title);
                Paragraph p3_3 = new Paragraph();
                p3_3.Add(r3_3);
                p3_3.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell3.Add(p3_3);
                cell3.Add(p3_1);
                // Italic - not italic for "as of" for eye catch 
                Independentsoft.Office.Word.Run ru3_1 = new Independentsoft.Office.Word.Run();
                ru3_1.Italic = Independentsoft.Office.ExtendedBoolean.False;
                ru3_1.AddText(col3AsOfDateText);
                Paragraph pu3_1 = new Paragraph();
                pu3_1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                pu3_1.Add(ru3_1);
                cell3.Add(pu3_1);
                cell3.Width = new Width(TableWidthUnit.Percentage, 32);
                cell3.Add(p3_1);

                RightBorder rightBorder = new RightBorder();
                rightBorder.Style = StandardBorderStyle.Thick_line_small_gap;
                cell3.RightBorder = rightBorder;
                LeftBorder leftBorder = new LeftBorder();
                leftBorder.Style = StandardBorderStyle.Thick_line_small_gap;
                cell3.LeftBorder = leftBorder;
                BottomBorder bottomBorder = new BottomBorder();
                bottomBorder.Style = StandardBorderStyle.Thick_line_small_gap;
                cell3.BottomBorder = bottomBorder;
                TopBorder topBorder = new TopBorder();
                topBorder.Style = StandardBorderStyle.Thick_line_small_gap;
                cell3.TopBorder = topBorder;
                // These 10-point top and bottom overrides equal the table-wide cell margins set
                // after the row is added, so this cell gets the same spacing as the others.
                cell3.TopMarginException = new Width(TableWidthUnit.Point, 10);
                cell3.BottomMarginException = new Width(TableWidthUnit.Point, 10);
                row1.Add(cell3);
            }
            catch (Exception ex)
            {

            }


            // The row is added after all three try blocks, so the returned table always has
            // exactly one row, even if some cells were dropped.
            tbl.Add(row1);

            // These are table-level defaults of 10 points above and below cell content, with the
            // table stretched to the full available width.
            tbl.CellBottomMargin = new Width(TableWidthUnit.Point, 10);
            tbl.CellTopMargin = new Width(TableWidthUnit.Point, 10);
            tbl.Width = new Width(TableWidthUnit.Percentage, 100);
            return tbl;
        }

        /// <summary>
        /// A four-column variant built from equal 25% cells (4 × 25 = 100) with no borders and no
        /// gutter cells. Columns 2 and 4 add a second, smaller value line (ValueB) between the main
        /// value and the title.
        /// </summary>
        public static Table GetSpecialBigOneRowFourColTable(string col1Title, string col1Value, string col1AsOfDateText, string col2Title, string col2Value, string col2ValueB, string col2AsOfDateText, string col3Title, string col3Value, string col3AsOfDateText, string col4Title, string col4Value, string col4ValueB, string col4AsOfDateText)
        {
            Table tbl = new Table();
            //Create row 1
            Row row1 = new Row();
            // As in the three-column table, a failure while building a cell drops only that cell,
            // and the row is still added at the end.
            try
            {

                //Create cell
                Cell cell1 = new Cell();
                Independentsoft.Office.Word.Run r1 = new Independentsoft.Office.Word.Run();
                r1.AddText("");
                Paragraph p1 = new Paragraph();
                p1.Add(r1);
                p1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell1.Add(p1);

                Independentsoft.Office.Word.Run r2 = new Independentsoft.Office.Word.Run();
                r2.AddText(col1Value ?? "");
                r2.FontSize = OfficeWordAPIUtil.DefaultFontSize * 3;
                Paragraph p2 = new Paragraph();
                p2.Add(r2);
                p2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell1.Add(p2);
                Independentsoft.Office.Word.Run r3 = new Independentsoft.Office.Word.Run();
                r3.AddText(col1Title);
                Paragraph p3 = new Paragraph();
                p3.Add(r3);
                p3.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell1.Add(p3);
                cell1.Add(p1);
                // Italic - not italic for "as of" for eye catch 
                Independentsoft.Office.Word.Run ru1 = new Independentsoft.Office.Word.Run();
                ru1.Italic = Independentsoft.Office.ExtendedBoolean.False;
                ru1.AddText(col1AsOfDateText);
                Paragraph pu1 = new Paragraph();
                pu1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                pu1.Add(ru1);
                cell1.Add(pu1);
                cell1.Add(p1);
                // Unlike the three-column boxes, no borders are set here. The cells rely on
                // whatever the table's default borders are.
                cell1.Width = new Width(TableWidthUnit.Percentage, 25);
                row1.Add(cell1);
            }
            catch (Exception ex)
            {

            }

            try
            {
                //Create cell
                Cell cell2 = new Cell();
                Independentsoft.Office.Word.Run r2_1 = new Independentsoft.Office.Word.Run();
                r2_1.AddText("");
                Paragraph p2_1 = new Paragraph();
                p2_1.Add(r2_1);
                p2_1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell2.Add(p2_1);

                Independentsoft.Office.Word.Run r2_2 = new Independentsoft.Office.Word.Run();
                r2_2.AddText(col2Value ?? "");
                r2_2.FontSize = OfficeWordAPIUtil.DefaultFontSize * 3;
                Paragraph p2_2 = new Paragraph();
                p2_2.Add(r2_2);
                p2_2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell2.Add(p2_2);

                Independentsoft.Office.Word.Run r2_3 = new Independentsoft.Office.Word.Run();
                // The secondary value is null-coalesced like the main value.
                r2_3.AddText(col2ValueB ?? "");
                // This evaluates as (DefaultFontSize * 3) / 2, half the main value's size. For a
                // default of 20 that gives 60 for the value and 30 for this line.
                r2_3.FontSize = OfficeWordAPIUtil.DefaultFontSize * 3/2;
                Paragraph p2_3 = new Paragraph();
                p2_3.Add(r2_3);
                p2_3.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell2.Add(p2_3);

                Independentsoft.Office.Word.Run r3_2 = new Independentsoft.Office.Word.Run();
                r3_2.AddText(col2Title);
                Paragraph p3_2 = new Paragraph();
                p3_2.Add(r3_2);
                p3_2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell2.Add(p3_2);
                cell2.Add(p2_1);
                // Italic - not italic for "as of" for eye catch 
                Independentsoft.Office.Word.Run ru2_1 = new Independentsoft.Office.Word.Run();
                ru2_1.Italic = Independentsoft.Office.ExtendedBoolean.False;
                ru2_1.AddText(col2AsOfDateText);
                Paragraph pu2_1 = new Paragraph();
                pu2_1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                pu2_1.Add(ru2_1);
                cell2.Add(pu2_1);
                cell2.Add(p2_1);
                cell2.Width = new Width(TableWidthUnit.Percentage, 25);
                row1.Add(cell2);
            }
            catch (Exception ex)
            {

            }


            try
            {
                //Create cell
                Cell cell3 = new Cell();
                Independentsoft.Office.Word.Run r3_1 = new Independentsoft.Office.Word.Run();
                r3_1.AddText("");
                Paragraph p3_1 = new Paragraph();
                p3_1.Add(r3_1);
                p3_1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell3.Add(p3_1);

                Independentsoft.Office.Word.Run r3_2 = new Independentsoft.Office.Word.Run();
                r3_2.AddText(col3Value ?? "");
                r3_2.FontSize = OfficeWordAPIUtil.DefaultFontSize * 3;
                Paragraph p3_2 = new Paragraph();
                p3_2.Add(r3_2);
                p3_2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell3.Add(p3_2);
                Independentsoft.Office.Word.Run r3_3 = new Independentsoft.Office.Word.Run();
                r3_3.AddText(col3Title);
                Paragraph p3_3 = new Paragraph();
                p3_3.Add(r3_3);
                p3_3.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell3.Add(p3_3);
                cell3.Add(p3_1);
                // Italic - not italic for "as of" for eye catch 
                Independentsoft.Office.Word.Run ru3_1 = new Independentsoft.Office.Word.Run();
                ru3_1.Italic = Independentsoft.Office.ExtendedBoolean.False;
                ru3_1.AddText(col3AsOfDateText);
                Paragraph pu3_1 = new Paragraph();
                pu3_1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                pu3_1.Add(ru3_1);
                cell3.Add(pu3_1);
                cell3.Width = new Width(TableWidthUnit.Percentage, 25);
                cell3.Add(p3_1);
                // Only the third and fourth cells set margin overrides. They use the same 10
                // points as the table-wide margins.
                cell3.TopMarginException = new Width(TableWidthUnit.Point, 10);
                cell3.BottomMarginException = new Width(TableWidthUnit.Point, 10);
                row1.Add(cell3);
            }
            catch (Exception ex)
            {

            }


            try
            {
                //Create cell
                Cell cell4 = new Cell();
                Independentsoft.Office.Word.Run r4_1 = new Independentsoft.Office.Word.Run();
                r4_1.AddText("");
                Paragraph p4_1 = new Paragraph();
                p4_1.Add(r4_1);
                p4_1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell4.Add(p4_1);

                Independentsoft.Office.Word.Run r4_2 = new Independentsoft.Office.Word.Run();
                r4_2.AddText(col4Value ?? "");
                r4_2.FontSize = OfficeWordAPIUtil.DefaultFontSize * 3;
                Paragraph p4_2 = new Paragraph();
                p4_2.Add(r4_2);
                p4_2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell4.Add(p4_2);

                Independentsoft.Office.Word.Run r4_3 = new Independentsoft.Office.Word.Run();
                r4_3.AddText(col4ValueB ?? "");
                // The same half-size secondary line as column 2, for col4ValueB.
                r4_3.FontSize = OfficeWordAPIUtil.DefaultFontSize * 3 / 2;
                Paragraph p4_3 = new Paragraph();
                p4_3.Add(r4_3);
                p4_3.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell4.Add(p4_3);

                Independentsoft.Office.Word.Run r4_3_a = new Independentsoft.Office.Word.Run();
                r4_3_a.AddText(col4Title);
                Paragraph p4_3_a = new Paragraph();
                p4_3_a.Add(r4_3_a);
                p4_3_a.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                cell4.Add(p4_3_a);
                cell4.Add(p4_1);
                // Italic - not italic for "as of" for eye catch 
                Independentsoft.Office.Word.Run ru4_1 = new Independentsoft.Office.Word.Run();
                ru4_1.Italic = Independentsoft.Office.ExtendedBoolean.False;
                ru4_1.AddText(col4AsOfDateText);
                Paragraph pu4_1 = new Paragraph();
                pu4_1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                pu4_1.Add(ru4_1);
                cell4.Add(pu4_1);
                cell4.Width = new Width(TableWidthUnit.Percentage, 25);
                cell4.Add(p4_1);
                cell4.TopMarginException = new Width(TableWidthUnit.Point, 10);
                cell4.BottomMarginException = new Width(TableWidthUnit.Point, 10);
                row1.Add(cell4);
            }
            catch (Exception ex)
            {

            }


            tbl.Add(row1);

            tbl.CellBottomMargin = new Width(TableWidthUnit.Point, 10);
            tbl.CellTopMargin = new Width(TableWidthUnit.Point, 10);
            tbl.Width = new Width(TableWidthUnit.Percentage, 100);
            return tbl;
        }

        /// <summary>
        /// Fills cScoreNow and cScoreMax from the newest securescore row and cScoreAvg from the
        /// newest positive all-tenant average. Because the values come back through ref, any value
        /// the method does not reach keeps whatever the caller passed in.
        /// </summary>
        public static void PopulateSecureScoreData(CloudData data, ref double cScoreNow, ref double cScoreMax, ref double cScoreAvg)
        {
            var i = System.Globalization.CultureInfo.CreateSpecificCulture(data.culture);
            string scoreId = "";
            bool bSucceeded = true;
            DataTable scoreResults = new DataTable();
            // Ordering by id descending with limit 1 returns the most recent score row, so the
            // loop body runs at most once.
            string error = data.db.GetDataTable("select * from securescore order by id desc limit 1", ref scoreResults);
            foreach (DataRow dr in scoreResults.Rows)
            {
                scoreId = SQLiteDatabase.GetStringFromDataRow(dr, "id");
                // With an empty result, neither assignment runs and the caller's values survive
                // unchanged.
                cScoreNow = SQLiteDatabase.GetDoubleFromDataRow(dr, "CurrentScore");
                cScoreMax = SQLiteDatabase.GetDoubleFromDataRow(dr, "MaxScore");

            }
            bool comparisonFailed = true;
            // The average is looked up only when a score row was found. With no score row,
            // cScoreAvg is left untouched rather than zeroed.
            if (!string.IsNullOrEmpty(scoreId))
            {
                DataTable results = new DataTable();
                // The average query is not filtered by scoreId. It takes the row with the highest
                // parentid among AllTenants rows whose AverageScore is above zero.
                string error2 = data.db.GetDataTable("select * from averagecomparativescores where basis = 'AllTenants' and AverageScore>0 order by parentid desc limit 1", ref results);
                // When an average row exists, its value is used. With none, cScoreAvg is
                // explicitly set to 0.0.
                if (results.Rows.Count > 0)
                {
                    cScoreAvg = SQLiteDatabase.GetDoubleFromDataRow(results.Rows[0], "AverageScore");

                }
                else
                    cScoreAvg = 0.0;
            }
            
        }

        /// <summary>
        /// Converts a control's recommendation HTML into plain sentence text. Controls listed in
        /// FixControlScoreRecommendationsNewLogicIds go through the first path, which keeps link
        /// URLs. All other controls go through the second path, which keeps link text only and
        /// flattens bullet lists. Both paths then apply typoCorrections and trim the result.
        /// </summary>
        public static string FixControlScoreRecommendations(string controlName, string text)
        {
	        // The first path keeps each link's URL inline and turns every other tag into a space.
	        if(FixControlScoreRecommendationsNewLogicIds.Contains(controlName)) {
		        // Any opening tag carrying href="..." is replaced by its URL plus a space, and the
		        // next line turns the closing tag into a space. For example, `See <a
		        // href="P">docs</a>.` becomes `See P docs .` here, and the later " ." fix makes it
		        // `See P docs.`.
		        text = System.Text.RegularExpressions.Regex.Replace(text, "<[^>]+href=\"([^\"]+)\"[^>]*>", "$1 ");
		        text = System.Text.RegularExpressions.Regex.Replace(text, "<[^>]+>", " ");
		        text = text.Replace("&nbsp;", " ");
		        // Two non-overlapping passes reduce runs of two to four spaces to one. A run of
		        // five spaces ends as two, because 5 becomes 3 and then 2.
		        text = text.Replace("  ", " ");
		        text = text.Replace("  ", " ");
		        // Spaces left before punctuation by the tag-to-space replacements are removed
		        // here.
		        text = text.Replace(" .", ".");
		        text = text.Replace(" ,", ",");
		        // The pairs are applied in enumeration order, so a later pair sees the text as
		        // already changed by earlier pairs.
		        foreach(KeyValuePair<string,string> kvp in typoCorrections) {
			        text = text.Replace(kvp.Key, kvp.Value);
		        }
		        text = text.Trim();
	        } else { 
                            // The second path starts with the two HtmlUtil line-break helpers.
                            // They run before any tag regex touches the text.
                            text = global::NetworkAssessment.Util.HtmlUtil.GetStringAfterReplacingHtmlBrWithEmpty(text);
                            text = global::NetworkAssessment.Util.HtmlUtil.GetStringAfterReplacingHtmlBrSpaceSlashWithEmpty(text);

                            // This keeps only the link text. For example, `<a href="P">docs</a>`
                            // becomes `docs`. Because `.` does not cross newlines, a match is
                            // confined to one line.
                            text = System.Text.RegularExpressions.Regex.Replace(text, "(<a\\s*href=\".*\">)(.*)(</a>)", "$2");
                            if (text.Contains("<ul>"))
                            {
                                // The list items are flattened into one sentence. For the content
                                // `<li>A</li><li>B</li>`, removing `<li>` leaves `A</li>B</li>`,
                                // splitting on `</li>` with empty pieces dropped gives ["A","B"],
                                // and joining gives "A, B".
                                string ul = Utility.GetStringBetween(text, "<ul>", "</ul>").Replace("<li>", "");
                                string[] list = ul.Split(new string[] { "</li>" }, StringSplitOptions.RemoveEmptyEntries);
                                ul = String.Join(", ", list);
                                // The joined items replace the whole list, followed by ". " so the
                                // text after the list reads as a new sentence.
                                text = Utility.GetStringBefore(text, "<ul>") + ul + ". " + Utility.GetStringAfter(text, "</ul>");
                            }
                            // This replaces with a space every closing tag, plus opening tags that
                            // have no attributes or only attributes whose quoted values are word
                            // characters, including self-closing forms. For example, `<p>`,
                            // `<br/>`, `<span class="x">` and `</p>` all match, but `<div
                            // style="a:b">` does not.
                            text = System.Text.RegularExpressions.Regex.Replace(text, @"(<\w*(\s+[^>]+=\""{1,2}\w+\""{1,2})*\/?>)|(<\/\w+>)", " ");
                            // Unlike the first path, non-breaking space entities are removed
                            // outright here rather than turned into spaces.
                            text = text.Replace("&nbsp;", "");
                            text = text.Replace("&ldquo;", "\"");
                            text = text.Replace("&rdquo;", "\"");
                            text = text.Replace("&amp;", "&");
                            text = text.Replace("&lt", "<");
                            text = text.Replace("&gt", ">");
                            text = text.Replace("&rsquo;", "'");
                            // The form followed by a space is replaced before the bare form, so
                            // the space after an opening single quote is consumed too. Reversing
                            // these two lines would leave that space behind.
                            text = text.Replace("&lsquo; ", "'");
                            text = text.Replace("&lsquo;", "'");
                            text = text.Replace("&bull;", "");
                            // The typo corrections run before whitespace is collapsed, so their
                            // keys see the text with its original spacing.
                            foreach (KeyValuePair<string, string> kvp in typoCorrections)
                            {
                                text = text.Replace(kvp.Key, kvp.Value);
                            }

                            // All whitespace runs, including newlines and tabs left by the
                            // replacements above, collapse to a single space. This gives one line
                            // of text.
                            text = System.Text.RegularExpressions.Regex.Replace(text, @"\s+", " ");
                            text = global::NetworkAssessment.Util.HtmlUtil.GetStringAfterFixingSpaceColon(text);
                            // Trimming last removes any space left at either end by the tag
                            // replacements.
                            text = text.Trim();
	        }
	        return text;
        }
    }
}
