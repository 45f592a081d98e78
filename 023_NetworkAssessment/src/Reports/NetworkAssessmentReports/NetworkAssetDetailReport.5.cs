/*
 * Builds the security section of a per-computer Word report as a table, plus small helpers for
 * coloring tables and tidying whitespace. AddSecurityCenterTableOld takes a Computer and adds
 * either that table or a "None Detected" paragraph to the document body. The table has two header
 * rows over ten columns: the computer name, three antivirus columns, three antispyware columns and
 * three firewall columns. It then has one data row per product index. Vertical merges hold the
 * name, and any group that runs out of entries, as one block spanning all data rows. The static
 * font name, localization category and the two icon bitmaps are shared state that every generated
 * cell reads.
 */
using System;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using System.Drawing;
using System.Drawing.Imaging;
using MindFusion.Diagramming.Export.Visio;
using Independentsoft.Office.Drawing;
using Microsoft.Win32;
using RectangleShape = Independentsoft.Office.Drawing.RectangleShape;
using Color = Independentsoft.Office.Word.Color;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Run = Independentsoft.Office.Word.Run;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using System.Linq;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	public partial class NetworkAssetDetailReport
	{
		/// <summary>
		/// Localization category passed to every IL8NHelper._getstring call here, together with a
		/// string key and the fallback text shown when no translation is found.
		/// </summary>
		static string category = "AssessmentDetailReport";

		/// <summary>
		/// Font applied to the data-row paragraphs and to the "None Detected" paragraph.
		/// </summary>
		public static string _defaultFontName = "Calibri (Body)";
		/// <summary>
		/// Icon placed beside a product name when the product's from field is "sc"; it starts as
		/// null and is only read in this code.
		/// </summary>
		public static Bitmap imageSc = null;
		/// <summary>
		/// Icon used for any product whose from field is not "sc"; such products also get a blank
		/// gray Current cell instead of a check or X.
		/// </summary>
		public static System.Drawing.Bitmap imageSv = null;

        
        /// <summary>
        /// Header row 1 spans Name, then three groups of three columns (GridSpan 3), which lines up
        /// with the ten cells of header row 2 and of each data row. In data rows, each group's
        /// Restart cell on one row followed by Continue cells below forms a single tall cell.
        /// Example: 1 antivirus and 3 antispyware products give three rows. The antivirus cells of
        /// row 0 then stretch over rows 1 and 2, as do the name and firewall cells.
        /// </summary>
        public static void AddSecurityCenterTableOld(WordDocument assessmentDoc, Computer computer)
        {
            // Size value passed to every data-cell paragraph builder; the header paragraphs use
            // their own sizing from OfficeWordAPIUtil.
            int textSize = 18;

            // Add the Security Center table
            Table secCenterTable = OfficeWordAPIUtil.BasicTable();

            // Add header row of the table.
            Row SecCenterHRow1 = new Independentsoft.Office.Word.Tables.Row();
            // Allowing the row to split lets a tall header row break across pages instead of
            // moving whole to the next page.
            SecCenterHRow1.CantSplit = ExtendedBoolean.False;

            // Computer name
            Cell secCenterCell1_1 = new Cell();
            // Restart here pairs with the Continue on the first cell of header row 2, so "Computer
            // Name" fills both header rows.
            secCenterCell1_1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell1_1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Computer Name"), HorizontalAlignmentType.Center, true, false, false));
            // The four header-row-1 widths add up to 100 percent: 12 + 33 + 33 + 22.
            secCenterCell1_1.Width = new Width(TableWidthUnit.Percent, 12);
            secCenterCell1_1.GridSpan = 0;

            // Antivirus
            Cell secCenterCell1_2 = new Cell();
            secCenterCell1_2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell1_2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S101", "Antivirus"), HorizontalAlignmentType.Center, true, false, false));
            secCenterCell1_2.Width = new Width(TableWidthUnit.Percent, 33);
            // Spans three grid columns, matching the Name, On and Current cells placed under it in
            // row 2.
            secCenterCell1_2.GridSpan = 3;

            // Antispyware
            Cell secCenterCell1_3 = new Cell();
            secCenterCell1_3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell1_3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S102", "Antispyware"), HorizontalAlignmentType.Center, true, false, false));
            secCenterCell1_3.Width = new Width(TableWidthUnit.Percent, 33);
            secCenterCell1_3.GridSpan = 3;

            // Windows Firewall
            Cell secCenterCell1_4 = new Cell();
            secCenterCell1_4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell1_4.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S103", "Windows Firewall"), HorizontalAlignmentType.Center, true, false, false));
            secCenterCell1_4.Width = new Width(TableWidthUnit.Percent, 22);
            secCenterCell1_4.GridSpan = 3;

            // Cell order must match the column order used in row 2 and in the data rows, because
            // the border pass below selects cells by index.
            SecCenterHRow1.Add(secCenterCell1_1);
            SecCenterHRow1.Add(secCenterCell1_2);
            SecCenterHRow1.Add(secCenterCell1_3);
            SecCenterHRow1.Add(secCenterCell1_4);


            // The second header row carries the sub-column labels; its first cell only continues
            // the merged "Computer Name" cell from row 1.
            Row SecCenterHRow2 = new Row();
            SecCenterHRow2.CantSplit = ExtendedBoolean.False;

            Cell secCenterCell2_1 = new Cell();
            // Continue merges this cell into the Restart cell above it, so its empty paragraph
            // never shows as separate text.
            secCenterCell2_1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            secCenterCell2_1.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            secCenterCell2_1.Width = new Width(TableWidthUnit.Percent, 10);

            // Antivirus
            Cell secCenterCell2_2 = new Cell();
            secCenterCell2_2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell2_2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S104", "Name"), HorizontalAlignmentType.Center, false, false, false));
            secCenterCell2_2.Width = new Width(TableWidthUnit.Percent, 19);

            Cell secCenterCell2_3 = new Cell();
            secCenterCell2_3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell2_3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S105", "On"), HorizontalAlignmentType.Center, false, false, false));
            secCenterCell2_3.Width = new Width(TableWidthUnit.Percent, 6);

            Cell secCenterCell2_4 = new Cell();
            secCenterCell2_4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell2_4.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S106", "Current"), HorizontalAlignmentType.Center, false, false, false));
            secCenterCell2_4.Width = new Width(TableWidthUnit.Percent, 8);

            // Antispyware
            Cell secCenterCell2_5 = new Cell();
            secCenterCell2_5.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell2_5.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S104", "Name"), HorizontalAlignmentType.Center, false, false, false));
            secCenterCell2_5.Width = new Width(TableWidthUnit.Percent, 19);

            Cell secCenterCell2_6 = new Cell();
            secCenterCell2_6.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell2_6.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S105", "On"), HorizontalAlignmentType.Center, false, false, false));
            secCenterCell2_6.Width = new Width(TableWidthUnit.Percent, 6);

            Cell secCenterCell2_7 = new Cell();
            secCenterCell2_7.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell2_7.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S106", "Current"), HorizontalAlignmentType.Center, false, false, false));
            secCenterCell2_7.Width = new Width(TableWidthUnit.Percent, 8);

            // Windows Firewall
            Cell secCenterCell2_8 = new Cell();
            secCenterCell2_8.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell2_8.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "Domain"), HorizontalAlignmentType.Center, false, false, false));
            secCenterCell2_8.Width = new Width(TableWidthUnit.Percent, 8);

            Cell secCenterCell2_9 = new Cell();
            secCenterCell2_9.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell2_9.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S107", "Private"), HorizontalAlignmentType.Center, false, false, false));
            secCenterCell2_9.Width = new Width(TableWidthUnit.Percent, 7);

            Cell secCenterCell2_10 = new Cell();
            secCenterCell2_10.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secCenterCell2_10.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S108", "Public"), HorizontalAlignmentType.Center, false, false, false));
            secCenterCell2_10.Width = new Width(TableWidthUnit.Percent, 7);

            // Ten cells, the same count as each data row; the border pass relies on this count to
            // tell it apart from the four-cell first header row.
            SecCenterHRow2.Add(secCenterCell2_1);
            SecCenterHRow2.Add(secCenterCell2_2);
            SecCenterHRow2.Add(secCenterCell2_3);
            SecCenterHRow2.Add(secCenterCell2_4);
            SecCenterHRow2.Add(secCenterCell2_5);
            SecCenterHRow2.Add(secCenterCell2_6);
            SecCenterHRow2.Add(secCenterCell2_7);
            SecCenterHRow2.Add(secCenterCell2_8);
            SecCenterHRow2.Add(secCenterCell2_9);
            SecCenterHRow2.Add(secCenterCell2_10);


            // Add the two heading rows to the table
            OfficeWordAPIUtil.AddHeaderRowToTable(secCenterTable, SecCenterHRow1, 3);
            // The second header row is added after the first so that the two header rows sit in
            // this order at the top of the table.
            OfficeWordAPIUtil.AddHeaderRowToTable(secCenterTable, SecCenterHRow2, 9);


            // All right, let's add the table that shows security
            int numRows = Math.Max(computer.AntiSpywareProducts.Count, computer.AntiVirusProducts.Count);
            // Row count is the longer of the two product lists, so every antivirus and antispyware
            // product gets a row and the shorter list pads with merged blanks.
            numRows = Math.Max(numRows, 0);

            // With no products at all, a single row is still made when the firewall is installed,
            // so its three settings can be shown; otherwise the loop adds no rows.
            if (numRows == 0)
            {
                // Flags on these objects are strings, so each is lower-cased and compared with
                // "true"; any other text, such as "yes", counts as off.
                if (computer.windowsFirewall.Installed.ToLower() == "true")
                    numRows = 1;
            }



            // Holds the icon chosen for the current product; it is reassigned in each product
            // branch before being used.
            System.Drawing.Image myImage = null;
            // Now add one row per antivirus/antispyware product
            int buttonSize = 14;

            // Each pass builds one data row of ten cells for product index i in both lists.
            for (int i = 0; i < numRows; i++)
            {
                Row infoRow = new Independentsoft.Office.Word.Tables.Row();
                // Fresh cells for every row; a Word table cell cannot be shared between rows.
                Cell[] cells = new Cell[10];
                for (int j = 0; j < cells.Length; j++)
                    cells[j] = new Cell();

                SecurityCenter av;
                SecurityCenter at;

                // Both stay null when index i is past the end of their list; the empty catch
                // blocks turn that out-of-range failure into "no product on this row".
                av = null;
                at = null;
                try
                {
                    av = computer.AntiVirusProducts[i];
                }
                catch
                {
                }
                try
                {
                    at = computer.AntiSpywareProducts[i];
                }
                catch
                {
                }


                #region Add Paragraphs

                // The name appears only on the first data row and starts a merge; later rows
                // continue it, so the name spans the whole block.
                if (i == 0)
                {
                    cells[0].Add(OfficeApiUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));
                    cells[0].VerticallyMergedCell = new VerticallyMergedCell( MergeCellType.Restart);
                }
                else
                {
                    // Continuation cells still get an empty paragraph, since each Word cell is
                    // given at least one paragraph.
                    cells[0].Add(OfficeApiUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));
                    cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                }


                // Blank paragraph used where a product or firewall is absent, so the On, Current
                // and setting cells stay empty but aligned like the mark cells.
                Paragraph noCheckmarkPara = new Independentsoft.Office.Word.Paragraph();
                noCheckmarkPara.Add(OfficeApiUtil.CreateRun("", _defaultFontName, textSize, false));
                noCheckmarkPara.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                noCheckmarkPara.VerticalTextAlignment = VerticalTextAlignment.Center;

                // Make the check mark
                Paragraph myCheckPara = new Independentsoft.Office.Word.Paragraph();
                
                // Green check mark run; the same paragraph is cloned into every cell that shows
                // "yes", so each cell receives its own copy.
                Run checkRun = OfficeApiUtil.CreateCheckmark(28, true);
                checkRun.Color = new RunContentColor(new Color("DarkGreen"));
                myCheckPara.Add(checkRun);
                myCheckPara.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                myCheckPara.VerticalTextAlignment = VerticalTextAlignment.Center;

                // Make the x
                Paragraph myNoPara = new Independentsoft.Office.Word.Paragraph();
                
                // Red X run, cloned into every cell that shows "no" for On, Current or a firewall
                // profile.
                Run xRun = OfficeApiUtil.CreateX(28, true);
                xRun.Color = new RunContentColor(new Color("red"));
                myNoPara.Add(xRun);
                myNoPara.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                myNoPara.VerticalTextAlignment = VerticalTextAlignment.Center;

                

                // Logic for AV
                if (av == null)
                {
                    // With no antivirus at all, row 0 shows "N/A" and blanks, and restarts a
                    // merge. When the list is shorter than the antispyware list, later rows
                    // continue the merge of whatever row 0 or the last product row started.
                    if (i == 0)
                    {
                        cells[1].Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S94", "N/A"), HorizontalAlignmentType.Center, _defaultFontName, textSize, false));
                        cells[2].Add(noCheckmarkPara.Clone());
                        cells[3].Add(noCheckmarkPara.Clone());


                        cells[1].VerticallyMergedCell = new VerticallyMergedCell( MergeCellType.Restart);
                        cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        // Empty Continue cells extend the antivirus group's cells from the row
                        // above downward, instead of leaving separate empty cells.
                        cells[1].Add(OfficeApiUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));
                        cells[2].Add(OfficeApiUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));
                        cells[3].Add(OfficeApiUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));


                        cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }
                }
                else
                {
                    // lookup image
                   
                    bool showX = false;
                    // Picks the icon by the product's source tag; only "sc" products get their
                    // up-to-date status shown, and every other source sets showX and blanks the
                    // Current column.
                    if (av.from == "sc")
                        myImage = imageSc;
                    else
                    {
                        myImage = imageSv;
                        showX = true;
                    }

                    // The product name is written beside a 14 by 14 icon, centered in the Name
                    // column.
                    cells[1].Add(OfficeApiUtil.CreateParagraphWithImage(myImage, buttonSize, buttonSize, av.Name, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));
                    // Enabled check: exactly "true" in any letter case gives the green check,
                    // anything else gives the red X.
                    cells[2].Add(av.IsEnabled.ToLower() == "true" ? myCheckPara.Clone() : myNoPara.Clone());
                    // For non-"sc" products the Current cell holds an empty gray paragraph rather
                    // than a check or X.
                    if(showX)
                        cells[3].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, textSize, false, false, new Color("gray")));
                    else
                        cells[3].Add(av.UpToDate.ToLower() == "true" ? myCheckPara.Clone() : myNoPara.Clone());
                    // A product row always restarts the merge, so blank rows beneath it merge into
                    // this product's cells.
                    cells[1].VerticallyMergedCell = new VerticallyMergedCell( MergeCellType.Restart);
                    cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                }

                // Logic for AT
                if (at == null)
                {
                    // Same padding and merge rules as the antivirus group, applied to columns 4 to
                    // 6 for the antispyware list.
                    if (i == 0)
                    {
                        cells[4].Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S94", "N/A"), HorizontalAlignmentType.Center, _defaultFontName, textSize, false));
                        cells[5].Add(noCheckmarkPara.Clone());
                        cells[6].Add(noCheckmarkPara.Clone());

                        cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        cells[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        cells[6].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        cells[4].Add(OfficeApiUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));
                        cells[5].Add(OfficeApiUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));
                        cells[6].Add(OfficeApiUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));

                        cells[4].VerticallyMergedCell = new VerticallyMergedCell( MergeCellType.Continue);
                        cells[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        cells[6].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }
                }
                else
                {
                    // lookup image
                    bool showX = false;
                    // Same source test as for antivirus: "sc" uses imageSc and shows Current, any
                    // other source uses imageSv and blanks Current.
                    if (at.from == "sc")
                        myImage = imageSc;
                    else
                    {
                        myImage = imageSv;
                        showX = true;
                    }

                    cells[4].Add(OfficeApiUtil.CreateParagraphWithImage(myImage, buttonSize, buttonSize, at.Name, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));
                    // Enabled check for the antispyware product, using the same "true" string
                    // test.
                    cells[5].Add(at.IsEnabled.ToLower() == "true" ? myCheckPara.Clone() : myNoPara.Clone());
                    
                    // When showX is set, the Current cell is a blank gray paragraph; otherwise it
                    // is a check or X from UpToDate.
                    if (showX)
                        cells[6].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, textSize, false, false, new Color("gray")));
                    else
                        cells[6].Add(at.UpToDate.ToLower() == "true" ? myCheckPara.Clone() : myNoPara.Clone());

                    cells[4].VerticallyMergedCell = new VerticallyMergedCell( MergeCellType.Restart);
                    cells[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    cells[6].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                }

                #region Logic for Windows Firewall

                // Firewall data fills only the first data row and is merged downward, because the
                // computer has one firewall however many products it lists.
                if (i == 0)
                {
                    // Windows Fire wall
                    if (computer.windowsFirewall.Installed.ToLower() == "true")
                    {
                        // Each profile flag (Domain, Private, Public) is checked on its own, so a
                        // firewall can show a mix of checks and Xs.
                        cells[7].Add(computer.windowsFirewall.DomainSettingOn.ToLower() == "true" ? myCheckPara.Clone() : myNoPara.Clone());
                        cells[8].Add(computer.windowsFirewall.PrivateSettingOn.ToLower() == "true" ? myCheckPara.Clone() : myNoPara.Clone());
                        cells[9].Add(computer.windowsFirewall.PublicSettingOn.ToLower() == "true" ? myCheckPara.Clone() : myNoPara.Clone());
                    }
                    else
                    {
                        // Firewall not installed: the three profile cells stay blank rather than
                        // showing Xs.
                        cells[7].Add(noCheckmarkPara.Clone());
                        cells[8].Add(noCheckmarkPara.Clone());
                        cells[9].Add(noCheckmarkPara.Clone());
                    }

                    cells[7].VerticallyMergedCell = new VerticallyMergedCell( MergeCellType.Restart);
                    cells[8].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    cells[9].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                }
                else
                {
                    // Later rows continue the firewall merge so the row 0 marks span the whole
                    // block.
                    cells[7].Add(OfficeApiUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));
                    cells[8].Add(OfficeApiUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));
                    cells[9].Add(OfficeApiUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center, _defaultFontName, textSize, false));

                    cells[7].VerticallyMergedCell = new VerticallyMergedCell( MergeCellType.Continue);
                    cells[8].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    cells[9].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                }
                #endregion

                #endregion

                // Cells are added in index order 0 to 9 so they line up under the header columns.
                for (int col = 0; col < cells.Length; col++)
                {
                    infoRow.Add(cells[col]);
                }
                
                // Data rows may split across a page break, like the header rows.
                infoRow.CantSplit = ExtendedBoolean.False;
                secCenterTable.Add(infoRow);
            }

			// Draw a heavy right border after each group of columns
			foreach (Row row in secCenterTable.Content)
			{
				// This pass runs over every row, header rows included, after all data rows have
				// been added.
				CellContentCollection rowCells = row.Content;
				// Header row 1 has four cells, so indexes 0, 1 and 2 end the Name, Antivirus and
				// Antispyware groups. Ten-cell rows end the same groups at 0, 3 and 6. The last
				// group, Firewall, gets no heavy border.
				int[] groupColumns = rowCells.Count == 4 ? new int[] { 0, 1, 2 } : new int[] { 0, 3, 6 };

				foreach (int col in groupColumns)
				{
					// Rows are accessed by index, so every row needs at least seven cells unless
					// it is the four-cell header row.
					Cell groupCell = (Cell)(object)rowCells[col];
					groupCell.TopBorder = new TopBorder(StandardBorderStyle.Single) { Width = 1 };
					groupCell.BottomBorder = new BottomBorder(StandardBorderStyle.Single) { Width = 1 };
					groupCell.LeftBorder = new LeftBorder(StandardBorderStyle.Single) { Width = 1 };
					// Thin borders on three sides and a right border of width 20 draw the heavy
					// line between column groups.
					groupCell.RightBorder = new RightBorder(StandardBorderStyle.Single) { Width = 20 };
				}
			}
            
            // Now, if there's data in the secCenterTable, then we add it 
            if (secCenterTable.Content.Count > 2)
            {
                // Rows beyond the two header rows exist only when the loop ran at least once, so
                // an empty result is reported as text instead of a header-only table.
                OfficeWordAPIUtil.TableTextSize(secCenterTable);

                assessmentDoc.Body.Add(secCenterTable);
            }
            else
            {
                // Fallback when no product exists and no firewall is installed; the text is
                // larger, at 20, than the table text.
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }

        }

		/// <summary>
		/// Sets the color of the column.
		/// </summary>
		/// <param name="table">The table.</param>
		/// <param name="columnIndex">Index of the column.</param>
		/// <param name="columnColor">Color of the column.</param>
		private static void SetColumnColor(Table table, int columnIndex, System.Drawing.Color columnColor)
		{
			// Loop through each row in the table.
			foreach (Row row in table.Content)
			{
				// Takes the cell at columnIndex in every row, so each row must have more than
				// columnIndex cells or the index access fails.
				Cell col = (Cell)row.Content[columnIndex]; //get column at index.
				SetCellShade(col, columnColor);
			}
		}

		/// <summary>
		/// Sets the text color of the row.
		/// </summary>
		/// <param name="table">The table.</param>
		/// <param name="rowIndex">Index of the row.</param>
		/// <param name="colorText">Color of the row.</param>
		private static void SetRowColor(Table table, int rowIndex, string colorText)
		{
			// The color name is converted once and reused for every run in the row.
			Color color= OfficeWordAPIUtil.SetColor(colorText);
			Row row = (Row)table.Content[rowIndex]; 
			// The explicit loop types cast every element, so the row may hold only cells, the
			// cells only paragraphs, and the paragraphs only runs, or the cast throws.
			foreach (Cell cell in row.Content)
			{
				foreach (Paragraph paragraph in cell.Content)
				{
					foreach (Run run in paragraph.Content)
					{
						run.Color = new RunContentColor(color);
					}
				}
			}
		}

		/// <summary>
		/// Sets the color of the cell.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <param name="cellColor">Color of the cell.</param>
		private static void SetCellShade(Cell cell, System.Drawing.Color cellColor)
		{
			// A default pattern with only a background color gives a solid fill; assigning Shading
			// replaces any earlier shading on the cell.
			ShadingPattern cellPattern = new ShadingPattern(); //add pattern to cell shading.
			Shading shade = new Shading(cellPattern);
			shade.BackgroundColor = new Color(cellColor);
			cell.Shading = shade;
		}

		public static string RemoveExtraSpaces(string s)
		{
			// Splits on spaces and tabs only and drops empty pieces, so runs of blanks collapse;
			// newlines are kept inside words. A null input throws here.
			string[] words = s.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			string newStr = string.Empty;
			foreach (string word in words)
			{
				// Each word is followed by one space. For example, "  a\tb   c" becomes "a b c "
				// with a trailing space.
				newStr = newStr + word + " ";
			}
			// Blank or whitespace-only input gives an empty string; any other input ends with a
			// single space.
			return newStr;
		}
    
    }
   
}
