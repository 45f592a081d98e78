/*
 * Builds the shared-printer permissions table of the network asset detail report in a Word
 * document. A heading with the domain name comes first. A table follows with two header rows and,
 * for every share in the list, one row per trustee, or a single blank row when the share has none.
 * Each trustee's numeric access mask is turned into enum names, and those names decide which of
 * the Full Control, Change and Read columns get a mark. The trustee's ACE type picks a check mark
 * or an X mark. The finished table is appended to the document body and also returned to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;


using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkAssetDetailReport
    {
        /// <summary>
        /// Pass firstTable as true for the first table so that no spacer paragraph comes before it;
        /// every later call puts an empty paragraph between its table and the previous one. Shares
        /// appear in the table in list order.
        /// </summary>
        public static Table AddSharedPrinters(WordDocument assessmentDoc, string domain, List<Share> list, bool firstTable)
        {
            if (!firstTable)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }
            // Each table sits under a Heading 4 whose text is the domain string.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domain, "Heading 4");

            Table table = OfficeWordAPIUtil.BasicTable(); //don't need fancy formatting for these

            int[] widths = new int[] { 38, 35, 9, 9, 9 };

            Row header = new Row();



            // The first header row has three cells. The permissions cell's GridSpan of 3 makes it
            // cover the Full Control, Change and Read columns of the second header row, so both
            // header rows line up with the five data columns.
            Cell groupNameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S285", "Shared Printer"), HorizontalAlignmentType.Center, true, false, false, 38, "center");
            Cell UserCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S286", "User/Group"), HorizontalAlignmentType.Center, true, false, false, 35, "center");
            Cell sharePerms = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S287", "Share Permissions"), HorizontalAlignmentType.Center, true, false, false, 27, "center");
            sharePerms.GridSpan = 3;




            groupNameCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            UserCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            sharePerms.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            header.Add(groupNameCell);
            header.Add(UserCell);
            header.Add(sharePerms);

            Row sharepermRow = new Row();

            Cell emptyFillerCell = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, false, false, false, 38, "");
            Cell emptyFillerCell2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, false, false, false, 30, "");
            Cell FullControlCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S288", "Full Control"), HorizontalAlignmentType.Center, true, false, false, 9, "");
            Cell ChangeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S289", "Change"), HorizontalAlignmentType.Center, true, false, false, 9, "");
            Cell ReadCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S290", "Read"), HorizontalAlignmentType.Center, true, false, false, 9, "");

            // Continue merges these blank cells into the printer and user/group cells above, so
            // those two headings span both header rows. The three permission cells restart their
            // merge and sit under the spanning heading.
            emptyFillerCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            emptyFillerCell2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);

            FullControlCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            ChangeCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            ReadCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);


            sharepermRow.Add(emptyFillerCell);  //path blank
            sharepermRow.Add(emptyFillerCell2); //user blank
            sharepermRow.Add(FullControlCell);
            sharepermRow.Add(ChangeCell);
            sharepermRow.Add(ReadCell);

            //there are TWO header rows for this table
            OfficeWordAPIUtil.AddHeaderRowToTable(table, header, 0);
            // Both rows are added as header rows, the spanning one first; swapping the order would
            // put the permission names above their group heading.
            OfficeWordAPIUtil.AddHeaderRowToTable(table, sharepermRow, 0);

            int counter = 0;

            foreach (Share share in list)
            {
                counter++;

                // A share with no trustees still gets exactly one row. It shows the name and, when
                // Path is not empty, the path in parentheses as a second paragraph; the four other
                // columns are blank.
                if (share.TrusteeList.Count == 0) //just an empty shared printer
                {
                    Row passwordRow = new Row();

                    Cell[] dataCells = new Cell[5];
                    for (int i = 0; i < dataCells.Length; i++) dataCells[i] = new Cell();
                    dataCells[0].Add(OfficeWordAPIUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Left, false, false, false));

                    if (share.Path != "")
                    {
                        dataCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Left, false, false, false));
                    }

                    dataCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    dataCells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                    dataCells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                    dataCells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                    dataCells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

                    dataCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    dataCells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    dataCells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    dataCells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    for (int i = 0; i < dataCells.Length; i++)
                    {
                        passwordRow.Add(dataCells[i]);
                    }

                    OfficeWordAPIUtil.AddRowToTable(table, passwordRow, 1);
                }
                else
                {
                    for (int item = 0; item < share.TrusteeList.Count; item++)
                    {
                        Trustee trust = share.TrusteeList[item];
                        Row passwordRow = new Row();

                        Cell[] dataCells = new Cell[5];
                        for (int i = 0; i < dataCells.Length; i++) dataCells[i] = new Cell();

                        // Only the first trustee row carries the share name; later rows use
                        // Continue so the name cell merges downward. For a share with three
                        // trustees, row 1 restarts the merge and rows 2 and 3 continue it, so the
                        // name shows once across three rows.
                        if (item == 0)
                        {
                            dataCells[0].Add(OfficeWordAPIUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Left, false, false, false));
                            if (share.Path != "")
                            {
                                dataCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Left, false, false, false));
                            }
                            dataCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        }
                        else
                        {
                            dataCells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            dataCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }


                        dataCells[1].Add(OfficeWordAPIUtil.CreateParagraph(trust.Name, HorizontalAlignmentType.Left, false, false, false));

                        // If AccessMask is not a valid unsigned integer, TryParse leaves 0. That
                        // formats to a single entry that matches none of the checks below, so the
                        // row gets no marks.
                        uint AccessMask = 0;
                        uint.TryParse(trust.AccessMask, out AccessMask);
                        // The "g" format gives the enum member names the value maps to, separated
                        // by commas, or the number itself when it maps to none. Removing spaces
                        // and splitting on commas turns that into a list of entries.
                        string AccessMaskString = Enum.Format(typeof(NetworkDetectiveHelper.ListViewExtensions.HDITEM.Mask), AccessMask, "g");
                        var PermList = AccessMaskString.Replace(" ", string.Empty).Split(',').ToList();

                        // A mask counts as full control only when it yields exactly 14 entries;
                        // any other count leaves this column blank.
                        if (PermList.Count == 14) //full control
                        {
                            // An AceType of "0" gets a check mark and any other value gets an X
                            // mark; the same rule is used for all three permission columns.
                            if (trust.AceType == "0")
                                dataCells[2].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                dataCells[2].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            dataCells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                        }

                        // The Change column depends only on FileWriteData being in the list, and
                        // the Read column below depends only on FileReadData. These checks are
                        // independent of the full-control count, so one row can mark more than one
                        // column.
                        if (PermList.Contains("FileWriteData")) //write access
                        {
                            if (trust.AceType == "0")
                                dataCells[3].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                dataCells[3].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            dataCells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                        }

                        if (PermList.Contains("FileReadData")) //read access
                        {
                            if (trust.AceType == "0")
                                dataCells[4].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                dataCells[4].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            dataCells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                        }

                        // Every cell except a continued name cell restarts its vertical merge, so
                        // trustee names and marks never merge with the row above.
                        dataCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        dataCells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        dataCells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        dataCells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                        for (int i = 0; i < dataCells.Length; i++)
                        {
                            passwordRow.Add(dataCells[i]);
                        }
                        OfficeWordAPIUtil.AddRowToTable(table, passwordRow, 1);

                        // Only the three permission cells are set to font size 28; the name and
                        // trustee cells keep the formatting CreateParagraph gave them.
                        OfficeWordAPIUtil.ChangeCellFontSize(dataCells[2], 28);
                        OfficeWordAPIUtil.ChangeCellFontSize(dataCells[3], 28);
                        OfficeWordAPIUtil.ChangeCellFontSize(dataCells[4], 28);
                    }
                }
            }

            // The table joins the body only after all its rows are built. It is also returned, so
            // the caller can keep working with it.
            assessmentDoc.Body.Add(table);
            return table;
        }
    }
}
