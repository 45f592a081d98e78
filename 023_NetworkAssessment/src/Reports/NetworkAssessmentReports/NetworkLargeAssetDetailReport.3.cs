/*
 * Builds a Word table listing one domain's shared printers and the permissions each user or group
 * holds on them, then appends it to the report document. A heading with the domain name comes
 * first, then a two-row header: its second row splits "Share Permissions" into Full Control,
 * Change and Read columns. Each share then gets one body row per trustee, with the trustee's
 * numeric access mask turned into check or X marks. A share with no trustees still gets one row
 * showing its name and path. The finished table is added to the document body and also returned to
 * the caller.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using Utility;
using static NetworkDetectiveHelper.ListViewExtensions;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport
    {
        /// <summary>
        /// Appends a heading and a permissions table to assessmentDoc for the shares in list, in
        /// list order. firstTable controls only the spacing before the heading.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddSharedPrinters(Independentsoft.Office.Word.WordDocument assessmentDoc, string domain, List<Share> list, bool firstTable, PageChunkManager pcm)
        {
            // When several domain tables are written one after another, each table after the first
            // gets an empty paragraph before its heading to separate it from the table above.
            if (!firstTable)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }

            // The domain name becomes a "Heading 4" paragraph, so it sits in the document just
            // above its table.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domain, "Heading 4");

            var table = OfficeWordAPIUtil.BasicTable();
            int[] widths = new int[] { 38, 35, 9, 9, 9 };

            //Build Headers Row (Row 1 of table)
            var columnHeadersRow = new Independentsoft.Office.Word.Tables.Row();
            // Header captions come from IL8NHelper._getstring with a string key and an English
            // default. The widths 38, 35 and 27 add up to 100.
            var sharedPrinterHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S285", "Shared Printer"),
           Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 38, "center");
            var userGroupHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S286", "User/Group"),
           Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 35, "center");
            // The width 27 is the three 9-wide permission columns of the next row added together,
            // because this cell spans all three.
            var sharePermissionsHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S287", "Share Permissions"),
           Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 27, "center");
            sharePermissionsHeader.GridSpan = 3; //Merges the next three columns as well

            // All three top header cells start a vertical merge region, so the row below lines up
            // under them.
            sharedPrinterHeader.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            userGroupHeader.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            sharePermissionsHeader.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);

            columnHeadersRow.Add(sharedPrinterHeader);
            columnHeadersRow.Add(userGroupHeader);
            columnHeadersRow.Add(sharePermissionsHeader);

            //Build Permissions Row (Row 2 of Table)
            var folderPermissionsRow = new Independentsoft.Office.Word.Tables.Row();
            // The two blank cells hold the space under "Shared Printer" and "User/Group" in the
            // second header row, so that the three permission captions fall under the spanned
            // "Share Permissions" cell.
            var fillerCell1 = OfficeWordAPIUtil.CreateCell("",
           Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 38, "");
            var fillerCell2 = OfficeWordAPIUtil.CreateCell("",
           Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 30, "");
            var fullControlHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S288", "Full Control"),
           Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 9, "");
            var changeHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S289", "Change"),
           Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 9, "");
            var readHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S290", "Read"),
           Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 9, "");

            fillerCell1.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.NoMerge);
            fillerCell2.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.NoMerge);
            fullControlHeader.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            changeHeader.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            readHeader.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);

            folderPermissionsRow.Add(fillerCell1);
            folderPermissionsRow.Add(fillerCell2);
            folderPermissionsRow.Add(fullControlHeader);
            folderPermissionsRow.Add(changeHeader);
            folderPermissionsRow.Add(readHeader);

            // Both header rows are added through AddHeaderRowToTable, in order, so the captions
            // row comes before the Full Control / Change / Read row.
            OfficeWordAPIUtil.AddHeaderRowToTable(table, columnHeadersRow, 0);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, folderPermissionsRow, 0);

            int rowcount = 0;
            foreach (var share in list)
            {
                rowcount++;
                // A share with no trustees would get no row from the trustee loop below, so this
                // branch writes one row with the name and path and four blank cells. The trustee
                // loop then runs zero times for this share.
                if (share.TrusteeList.Count == 0)
                {
                    var emptyPermRow = new Independentsoft.Office.Word.Tables.Row();
                    var emptyTableCells = new Independentsoft.Office.Word.Tables.Cell[5] { new Independentsoft.Office.Word.Tables.Cell(), new Independentsoft.Office.Word.Tables.Cell(),
                        new Independentsoft.Office.Word.Tables.Cell(), new Independentsoft.Office.Word.Tables.Cell(), new Independentsoft.Office.Word.Tables.Cell() };
                    emptyTableCells[0].Add(OfficeWordAPIUtil.CreateParagraph(share.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    // The path goes on a second paragraph in the same cell, in parentheses, and
                    // only when it is not the empty string.
                    if (share.Path != "")
                    {
                        emptyTableCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    }
                    emptyTableCells[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    emptyTableCells[1].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    emptyTableCells[2].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    emptyTableCells[3].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    emptyTableCells[4].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    emptyTableCells[1].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    emptyTableCells[2].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    emptyTableCells[3].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    emptyTableCells[4].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);

                    for (int i = 0; i < emptyTableCells.Length; i++)
                    {
                        emptyPermRow.Add(emptyTableCells[i]);
                    }

                    // Body rows go through AddRowToTable, unlike the two header rows.
                    OfficeWordAPIUtil.AddRowToTable(table, emptyPermRow, 1);
                }
                // Each trustee of the share gets its own row. For example, a share with three
                // trustees produces three rows, and only the first shows the share name.
                for (int i = 0; i < share.TrusteeList.Count; i++)
                {
                    var trustee = share.TrusteeList[i];
                    var permRow = new Independentsoft.Office.Word.Tables.Row();
                    var tableCells = new Independentsoft.Office.Word.Tables.Cell[5] { new Independentsoft.Office.Word.Tables.Cell(), new Independentsoft.Office.Word.Tables.Cell(),
                        new Independentsoft.Office.Word.Tables.Cell(), new Independentsoft.Office.Word.Tables.Cell(), new Independentsoft.Office.Word.Tables.Cell() };
                    // Only the first trustee row carries the share name and path; later rows for
                    // the same share leave the first cell blank.
                    if (i == 0)
                    {
                        tableCells[0].Add(OfficeWordAPIUtil.CreateParagraph(share.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                        if (share.Path != "")
                        {
                            tableCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                        }
                        tableCells[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    }
                    else
                    {
                        tableCells[0].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                        tableCells[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.NoMerge);                      
                    }
                    tableCells[1].Add(OfficeWordAPIUtil.CreateParagraph(trustee.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    // If AccessMask is missing or not a valid unsigned number, TryParse leaves
                    // rights at 0, and the marks are then decided from that zero value.
                    uint rights = 0;
                    UInt32.TryParse(trustee.AccessMask, out rights);
                    // The mask is cast to HDITEM.Mask and formatted with "g". Spaces are then
                    // removed and the text is split on commas, giving a list of the flag names set
                    // in the mask, which the checks below test.
                    string permissions = ((HDITEM.Mask)rights).ToString("g");
                    var permList = permissions.Replace(" ", string.Empty).Split(',').ToList();

                    // Full Control is marked only when the mask breaks down into exactly 14 named
                    // flags. A mask with 13 of them shows no Full Control mark, even if it still
                    // gets Change and Read marks.
                    if (permList.Count == 14)
                    {
                        // In all three permission columns, an AceType of exactly "0" gives a check
                        // mark. Any other value, including an empty string, gives an X mark, so a
                        // trustee can show X marks in the columns its mask covers.
                        if (trustee.AceType == "0") tableCells[2].Add(OfficeWordAPIUtil.Check_Mark());
                        else tableCells[2].Add(OfficeWordAPIUtil.X_Mark());
                    }
                    else
                    {
                        tableCells[2].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    }
                    // Change is marked when the FileWriteData flag is present, on its own or
                    // inside a larger set such as the 14-flag Full Control case.
                    if (permList.Contains("FileWriteData"))
                    {
                        if (trustee.AceType == "0") tableCells[3].Add(OfficeWordAPIUtil.Check_Mark());
                        else tableCells[3].Add(OfficeWordAPIUtil.X_Mark());
                    }
                    else
                    {
                        tableCells[3].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    }

                    // Read is marked when the FileReadData flag is present. A trustee with Full
                    // Control therefore also shows Change and Read marks whenever those two flags
                    // are among its 14.
                    if (permList.Contains("FileReadData"))
                    {
                        if (trustee.AceType == "0") tableCells[4].Add(OfficeWordAPIUtil.Check_Mark());
                        else tableCells[4].Add(OfficeWordAPIUtil.X_Mark());
                    }
                    else
                    {
                        tableCells[4].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    }

                    // The trustee and permission cells each start their own vertical merge region,
                    // the same as in the no-trustee row.
                    tableCells[1].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    tableCells[2].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    tableCells[3].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    tableCells[4].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);

                    for (int j = 0; j < tableCells.Length; j++)
                    {
                        permRow.Add(tableCells[j]);
                    }

                    OfficeWordAPIUtil.AddRowToTable(table, permRow, 1);
                    // The font size is set on the three mark cells after the row is added, making
                    // the check and X marks larger than the surrounding text. Blank cells get the
                    // same call.
                    OfficeWordAPIUtil.ChangeCellFontSize(tableCells[2], 28);
                    OfficeWordAPIUtil.ChangeCellFontSize(tableCells[3], 28);
                    OfficeWordAPIUtil.ChangeCellFontSize(tableCells[4], 28);
                }
            }

            // The table is added to the body only after all rows are built, so it comes right
            // after the heading written above.
            assessmentDoc.Body.Add(table);
            return table;

        }
    }
}
