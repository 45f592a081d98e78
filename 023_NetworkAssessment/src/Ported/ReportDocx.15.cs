/*
 * Builds Word tables for a network assessment report using Independentsoft's Word API, with static
 * colours, fonts and sizes shared by the report methods. AddSharedPrinters writes a domain heading
 * and a two-row header, then one or more rows per share. Each trustee's numeric access mask
 * becomes Full Control, Change and Read cells. AddSecurityGroupsTable lists each group beside its
 * enabled and disabled members, which GetUserForGroup gathers by merging the group's member list
 * with domain users whose group list names the group. Both tables shade alternate entries and mark
 * their header rows to repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System.Xml.Linq;
using System.IO;
using System.Drawing;
using System.Text.RegularExpressions;
using Independentsoft.Office;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.IL8N;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Ported
{
    public partial class ReportDocx
    {

        /// <summary>
        /// Category passed first to every IL8NHelper._getstring call here, together with a string
        /// key and the English fallback text used for the heading or phrase.
        /// </summary>
        private static String category = "FullDetailReport";


        /// <summary>
        /// WordprocessingML main namespace URI, kept as an XNamespace so element names can be built
        /// with System.Xml.Linq.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// Fill for even-numbered entries. AddSharedPrinters applies it per cell, and
        /// AddSecurityGroupsTable uses the same RGB value written inline.
        /// </summary>
        public static Color _colorAlternateRowColor = Color.FromArgb(255, 255, 220);
        /// <summary>
        /// Fill for the single header row of the security group table.
        /// </summary>
        public static Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);
        public static Color _disabledGray = Color.FromArgb(180, 180, 180);
        /// <summary>
        /// Hex form of the same colour as _colorAlternateRowColor: 255, 255, 220 is FF, FF, DC.
        /// </summary>
        public static String alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        /// <summary>
        /// Hex colour given to the domain heading paragraph in AddSharedPrinters.
        /// </summary>
        public static String domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static String _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static Bitmap imageSc = NetworkAssessment.Properties.Resources.seccenter;
        public static Bitmap imageSv = NetworkAssessment.Properties.Resources.wservices2;
        public static int tableFontSize = 20;

        /// <summary>
        /// Access-entry kinds by numeric value. AddSharedPrinters compares Trustee.AceType as a
        /// string with "0", the AccessAllowed value.
        /// </summary>
        [Flags]
        enum AceType
        {
            AccessAllowed = 0x0,
            AccessDenied = 0x1,
            Audit = 0x2
        }

        /// <summary>
        /// Inheritance bits of an access entry; each member is a distinct single bit.
        /// </summary>
        [Flags]
        enum AceFlags
        {
            ObjectInheritAce = 0x1,
            ContainerInheritAce = 0x2,
            NoPropagateInheritAce = 0x4,
            InheritOnlyAce = 0x8,
            InheritedAce = 0x10
        }

        /// <summary>
        /// Access-right bits. Because the enum carries [Flags], Enum.Format with "g" lists the name
        /// of every set bit, separated by commas, when all set bits have names here.
        /// </summary>
        [Flags]
        enum Mask : uint
        {
            FileReadData = 0x00000001,
            FileWriteData = 0x00000002,
            FileAppendData = 0x00000004,
            FileReadEA = 0x00000008,
            FileWriteEA = 0x00000010,
            FileExecute = 0x00000020,
            FileDeleteChild = 0x00000040,
            FileReadAttributes = 0x00000080,
            FileWriteAttributes = 0x00000100,

            Delete = 0x00010000,
            ReadControl = 0x00020000,
            WriteDac = 0x00040000,
            WriteOwner = 0x00080000,
            Synchronize = 0x00100000,
            AccessSystemSecurity = 0x01000000,
            MaximumAllowed = 0x02000000,
            GenericAll = 0x10000000,
            GenericExecute = 0x20000000,
            GenericWrite = 0x40000000,
            GenericRead = 0x80000000
        }

        /// <summary>
        /// Appends a heading and a share-permission table to the document body, and returns the
        /// same table. Columns are share name (with path), trustee, and Full Control, Change and
        /// Read. headingRowColor fills both header rows.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddSharedPrinters(WordDocument assessmentDoc, String domain, List<Share> list, bool firstTable,
            int headingFontSize, int fontSize, Color headingRowColor)
        {

            // A spacer paragraph separates this table from one written by an earlier call; the
            // first table gets none.
            if (!firstTable)
            {
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            }
            OfficeApiUtil.AddParagraph(assessmentDoc, domain, HorizontalAlignmentType.Center, _defaultFontName, headingFontSize, false, true, new Independentsoft.Office.Word.Color(domianHeadingColor));

            Independentsoft.Office.Word.Tables.Table dnsTable = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.SingleLine);
            // Relative widths of the five columns. The heading cells below pass their own widths
            // instead.
            int[] cellWidthSharesSummary = { 38, 35, 9, 9, 9 };
            dnsTable.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            dnsTable.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            dnsTable.Width = new Width(TableWidthUnit.Percent, 100);

            //-------------------------------
            // Add column headings
            //-------------------------------
            Row titleRow = new Row();
            // The third heading cell spans the three permission columns through GridSpan 3, with
            // width 27, which is 9 + 9 + 9 of the sub-columns.
            Cell permissionCellHeading1 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S371", "Shared Printer"),
                    HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, 38);
            Cell permissionCellHeading2 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S372", "User/Group"),
                    HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, 35);
            Cell permissionCellHeading3 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S373", "Share Permissions"),
                    HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, 27);
            permissionCellHeading3.GridSpan = 3;
            permissionCellHeading1.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            permissionCellHeading2.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            permissionCellHeading3.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);

            titleRow.Add(permissionCellHeading1);
            titleRow.Add(permissionCellHeading2);
            titleRow.Add(permissionCellHeading3);

            // Second header row: the first two cells stay empty and set MergeCellType.None, while
            // the three permission labels each start a merge with Restart.
            Row subTitleRow = new Row();
            Cell MemberCellHeading1 = OfficeApiUtil.CreateCell("",
                    HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, 33);
            Cell MemberCellHeading2 = OfficeApiUtil.CreateCell("",
                    HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, 30);
            Cell MemberCellHeading3 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S374", "Full Control"),
                    HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, 9);
            Cell MemberCellHeading4 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S375", "Change"),
                    HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, 9);
            Cell MemberCellHeading5 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S376", "Read"),
                    HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, 9);

            MemberCellHeading1.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
            MemberCellHeading2.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
            MemberCellHeading3.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            MemberCellHeading4.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            MemberCellHeading5.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);


            subTitleRow.Add(MemberCellHeading1);
            subTitleRow.Add(MemberCellHeading2);
            subTitleRow.Add(MemberCellHeading3);
            subTitleRow.Add(MemberCellHeading4);
            subTitleRow.Add(MemberCellHeading5);

            // Both header rows are flagged to repeat at the top of each page the table continues
            // onto.
            AddTableHeadingRowRepeat(titleRow);
            AddTableHeadingRowRepeat(subTitleRow);

            dnsTable.Add(titleRow);
            dnsTable.Add(subTitleRow);

            AddTableHeadingRowRepeat(titleRow);

            // Rows 0 and 1 are the two header rows added just above. They must be in the table
            // before these calls.
            OfficeApiUtil.SetRowColor(dnsTable, 0, headingRowColor);
            OfficeApiUtil.SetRowColor(dnsTable, 1, headingRowColor);

            // Counts shares, not rows, so every row of one share gets the same shading. With
            // shares A, B and C, all of B's trustee rows are shaded and none of A's or C's are.
            int count = 0;

            foreach(Share share in list)
            {
                count++;
                // A share with no trustees still gets one row, showing its name and path with four
                // empty cells.
                if (share.TrusteeList.Count == 0)
                {
                    Row row = new Row();
                    Cell[] cellArray = new Cell[5];
                    for (int i = 0; i < cellArray.Length; i++) cellArray[i] = new Cell();
                    
                    cellArray[0].Add(OfficeApiUtil.CreateParagraph(share.Name,
                            HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false));
                    // The path goes in a second paragraph at size 16, below the name, and only
                    // when it is not the empty string.
                    if(share.Path != "")
                    {
                        cellArray[0].Add(OfficeApiUtil.CreateParagraph("(" + share.Path + ")",
                            HorizontalAlignmentType.Center, _defaultFontName, 16, false, false));
                    }

                    cellArray[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);

                    cellArray[1].Add(OfficeApiUtil.CreateParagraph("",
                            HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false));

                    cellArray[2].Add(OfficeApiUtil.CreateParagraph("",
                            HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false));
                    cellArray[3].Add(OfficeApiUtil.CreateParagraph("",
                            HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false));
                    cellArray[4].Add(OfficeApiUtil.CreateParagraph("",
                            HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false));

                    cellArray[1].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    cellArray[2].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    cellArray[3].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    cellArray[4].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);


                    for (int i = 0; i < cellArray.Length; i++)
                    {
                        row.Add(cellArray[i]);
                        if (count % 2 == 0)
                            OfficeApiUtil.SetCellShade(cellArray[i], _colorAlternateRowColor);
                    }
                    dnsTable.Add(row);
                }
                else
                {
                    // One row per trustee. Only the first row carries the share name.
                    for (int i = 0; i < share.TrusteeList.Count; i++)
                    {
                        Trustee trustee = share.TrusteeList[i];
                        Row row = new Row();
                        Cell[] cellArray = new Cell[5];
                        for (int j = 0; j < cellArray.Length; j++) cellArray[j] = new Cell();

                        // The first trustee row starts the column-0 merge with Restart. Later rows
                        // leave column 0 empty and set MergeCellType.None instead.
                        if (i == 0)
                        {
                            cellArray[0].Add(OfficeApiUtil.CreateParagraph(share.Name,
                            HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false));
                            if (share.Path != "")
                            {
                                cellArray[0].Add(OfficeApiUtil.CreateParagraph("(" + share.Path + ")",
                                    HorizontalAlignmentType.Center, _defaultFontName, 16, false, false));
                            }
                            cellArray[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                        }
                        else
                        {
                            cellArray[0].Add(OfficeApiUtil.CreateParagraph("",
                            HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false));
                            cellArray[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                        }

                        cellArray[1].Add(OfficeApiUtil.CreateParagraph(trustee.Name,
                            HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false));


                        // A mask that fails to parse leaves result at 0. Formatting 0 gives "0", a
                        // single item, so all three permission cells show "n/a".
                        uint result = 0;
                        uint.TryParse(trustee.AccessMask, out result);
                        // Format yields names such as "FileReadData, FileWriteData" when every set
                        // bit has a Mask member. If any set bit has no member, it yields the
                        // decimal number instead, and all three cells become "n/a".
                        String permissions = Enum.Format(typeof(Mask), result, "g");
                        // Spaces are removed before splitting so that each item matches a member
                        // name exactly in the Contains checks below.
                        List<String> permissionList = permissions.Replace(" ", string.Empty).Split(',').ToList();

                        // Full Control is detected by name count alone. For example, 0x1F01FF sets
                        // the nine low file bits plus Delete, ReadControl, WriteDac, WriteOwner
                        // and Synchronize, which is 14 names.
                        if (permissionList.Count == 14) // Full Control?
                        {
                            // An AceType of "0" (AccessAllowed) shows "true". Any other type that
                            // carries the right, such as a denied entry, shows "false".
                            if (trustee.AceType == "0")
                                cellArray[2].Add(GetYesNoNaParagraph("true"));
                            else
                                cellArray[2].Add(GetYesNoNaParagraph("false"));
                        }
                        else
                        {
                            cellArray[2].Add(GetYesNoNaParagraph("n/a"));
                        }

                        // Change is inferred from the FileWriteData bit alone, so a Full Control
                        // mask also shows a value here.
                        if (permissionList.Contains("FileWriteData")) // Full Control or Change?
                        {
                            if (trustee.AceType == "0")
                                cellArray[3].Add(GetYesNoNaParagraph("true"));
                            else
                                cellArray[3].Add(GetYesNoNaParagraph("false"));
                        }
                        else
                        {
                            cellArray[3].Add(GetYesNoNaParagraph("n/a"));
                        }

                        // Read is inferred from the FileReadData bit, which the Full Control and
                        // Change cases above also set.
                        if (permissionList.Contains("FileReadData")) // Full Control, Change, or Read?
                        {
                            if (trustee.AceType == "0")
                                cellArray[4].Add(GetYesNoNaParagraph("true"));
                            else
                                cellArray[4].Add(GetYesNoNaParagraph("false"));
                        }
                        else
                        {
                            cellArray[4].Add(GetYesNoNaParagraph("n/a"));
                        }

                        cellArray[1].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                        cellArray[2].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                        cellArray[3].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                        cellArray[4].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);


                        for (int j = 0; j < cellArray.Length; j++)
                        {
                            row.Add(cellArray[j]);
                            // count was raised once at the top of this share's iteration, so
                            // shares 2, 4, 6 and so on are shaded.
                            if (count % 2 == 0)
                            {
                                OfficeApiUtil.SetCellShade(cellArray[j], _colorAlternateRowColor);
                            }
                        }
                        dnsTable.Add(row);
                    }
                }
            }
            // The table goes into the body only after all rows are built. The caller gets the same
            // instance back.
            assessmentDoc.Body.Add(dnsTable);
            return dnsTable;
        }

        /// <summary>
        /// Writes the security group table for one domain, or a notice when it has no groups. In
        /// summary mode, it then adds a line saying how many groups the full report adds.
        /// </summary>
        public static void AddSecurityGroupsTable(WordDocument assessmentDoc, bool onlySummary, Domain domain)
        {
            // Any exception is written to the console and ends the method. If it happens before
            // the body add, the partly built table is never placed in the document.
            try
            {

                if (domain.Groups.Count > 0)
                {
                    Independentsoft.Office.Word.Tables.Table groupTable = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.SingleLine);
                    int[] cellWidthHeadings = { 35, 65 };

                    Independentsoft.Office.Word.Tables.Row groupHeading = OfficeApiUtil.AddRowToTable(groupTable,
                        new String[] { IL8NHelper._getstring(category, "S181", "Group Name"), IL8NHelper._getstring(category, "S182", "Members") },
                        HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, cellWidthHeadings);
                    groupTable.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
                    groupTable.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
                    AddTableHeadingRowRepeat(groupHeading);
                    OfficeApiUtil.SetRowColor(groupTable, 0, _colorHeaderRowColor);
                    // The number of groups listed comes from GetMaxRows, and groups are taken from
                    // index 0 in list order.
                    int numRows = GetMaxRows(onlySummary, domain.Groups.Count);
                    // Starts at 1 because table row 0 is the heading, so count equals the table
                    // index of the row being added.
                    int count = 1;
                    for (int i = 0; i < numRows; i++)
                    {
                        Group g = domain.Groups[i];
                        StringBuilder sbe = new StringBuilder();
                        StringBuilder sbd = new StringBuilder();
                        int e = 0;
                        int d = 0;
                        List<User> users = GetUserForGroup(domain, g);
                        foreach (User user in users)
                        {
                            // Any Enabled value that is not "disabled" after lower-casing counts
                            // as enabled. This includes the placeholder "enabled" that
                            // GetUserForGroup gives members it cannot match to a domain user.
                            if (user == null || user.Enabled.ToLower() != "disabled")
                            {
                                e++;
                                // Names are joined with ", ", giving "Ann, Bob, Carl", with no
                                // separator before the first name.
                                if (sbe.Length > 0)
                                {
                                    sbe.Append(", ");
                                }
                                sbe.Append(user.DisplayName);
                            }
                            else
                            {
                                d++;
                                if (sbd.Length > 0)
                                {
                                    sbd.Append(", ");
                                }
                                sbd.Append(user.DisplayName);
                            }
                        }

                        Cell xg = new Cell();
                        Cell xg2 = new Cell();
                        Paragraph paraG = new Paragraph();
                        xg.Add(OfficeApiUtil.CreateParagraph(g.Name, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        // Second line of the name cell, built as "(domain/ou/group)" from the
                        // domain name, the group's Ou and its name.
                        xg.Add(OfficeApiUtil.CreateParagraph("(" + domain.Name + "/" + g.Ou + "/" + g.Name + ")", HorizontalAlignmentType.Center, _defaultFontName, 20, false, true));

                        int total = e + d;
                        // For 3 enabled and 1 disabled members with the fallback texts, this reads
                        // "4 Total: 3 Enabled, 1 Disabled".
                        String totalPhrase = total + " " + IL8NHelper._getstring(category, "S123", "Total") + ": " + e + " " + IL8NHelper._getstring(category, "S175", "Enabled") + ", " + d + " " + IL8NHelper._getstring(category, "S183", "Disabled");
                        xg.Add(OfficeApiUtil.CreateParagraph(totalPhrase, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));

                        // A group with no members still gets a paragraph in the members cell,
                        // holding one empty run.
                        if (sbd.Length == 0 && sbe.Length == 0)
                        {
                            Independentsoft.Office.Word.Paragraph groupUsersText2 = new Paragraph();
                            Independentsoft.Office.Word.Run groupUsersRun2 = OfficeApiUtil.CreateRun("", _defaultFontName, 22, false, false);
                            groupUsersText2.Add(groupUsersRun2);
                            xg2.Add(groupUsersText2);
                        }
                        else
                        {
                            if (sbe.Length > 0)
                            {
                                Paragraph groupUsersText1 = new Paragraph();
                                // The ": " is inserted at the front of the list so that the run
                                // reads "Enabled" followed by ": Ann, Bob". The label itself is a
                                // separate run.
                                sbe.Insert(0, ": ");
                                Run groupUsersRun = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S175", "Enabled"), _defaultFontName, 20, true, false);
                                Run groupUsersRun2 = OfficeApiUtil.CreateRun(sbe.ToString(), _defaultFontName, 20, false, false);

                                groupUsersText1.Add(groupUsersRun);
                                groupUsersText1.Add(groupUsersRun2);
                                xg2.Add(groupUsersText1);
                            }
                            if (sbd.Length > 0)
                            {
                                Paragraph groupUsersText1 = new Paragraph();
                                sbd.Insert(0, ": ");
                                Run groupUsersRun = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S183", "Disabled"), _defaultFontName, 20, true, false);
                                Run groupUsersRun2 = OfficeApiUtil.CreateRun(sbd.ToString(), _defaultFontName, 20, false, false);

                                groupUsersText1.Add(groupUsersRun);
                                groupUsersText1.Add(groupUsersRun2);
                                xg2.Add(groupUsersText1);
                            }
                        }
                        xg.Add(paraG);
                        Independentsoft.Office.Word.Tables.Row groupR = new Independentsoft.Office.Word.Tables.Row();
                        groupR.Add(xg);
                        groupR.Add(xg2);
                        groupTable.Add(groupR);
                        // Even counts, meaning the second, fourth and later groups, get the
                        // alternate fill on the row just added at that index.
                        if (count % 2 == 0)
                        {
                            OfficeApiUtil.SetRowColor(groupTable, count, Color.FromArgb(255, 255, 220));
                        }
                        count++;
                    }
                    
                    assessmentDoc.Body.Add(groupTable);

                    if (onlySummary)
                    {
                        // For example, with 30 groups and 10 listed, the line reports 20
                        // additional groups.
                        int numRemain = domain.Groups.Count - numRows;
                        OfficeApiUtil.AddParagraph(assessmentDoc, numRemain + " " + IL8NHelper._getstring(category, "S139", "additional Group") + HasS(numRemain) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
                    }
                }
                else
                {
                    OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S142", "No Security Groups were found."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Returns a group's members as User objects. Known members resolve to domain users,
        /// unknown ones become placeholder users, and domain users whose group list names the group
        /// are added. The result is sorted with UserDisplayNameComparer.
        /// </summary>
        public static List<User> GetUserForGroup(Domain domain, Group group)
        {
            // usernames holds lower-cased user names already added. Only the second loop consults
            // it to skip duplicates.
            List<User> users = new List<User>();
            List<String> usernames = new List<String>();
            foreach (User member in group.Members)
            {
                // Members are matched to domain users by display name, not by user name.
                User u = GetDomainUser(domain, member.DisplayName);
                if (u != null)
                {
                    users.Add(u);
                    usernames.Add(u.UserName.ToLower());
                }
                else
                {   // External user?
                    // An unmatched member becomes a placeholder whose display name and user name
                    // are both the member's display name. It is marked "enabled", so it is counted
                    // with the enabled members.
                    u = new User();
                    u.DisplayName = member.DisplayName;
                    u.UserName = member.DisplayName;
                    u.Enabled = "enabled";
                    users.Add(u);
                    usernames.Add(u.UserName.ToLower());
                }
            }
            // Lower-cased once here. The Contains check below is exact, so it only matches group
            // list entries stored in lower case.
            String groupName = group.Name.ToLower();
            try
            {
                foreach (User u in domain.Users)
                {
                    String name = u.UserName.ToLower();
                    if (u.GroupList.Contains(groupName))
                    {
                        // A user already added from group.Members is not added a second time here.
                        // Repeats within group.Members itself are not filtered by the first loop.
                        if (!usernames.Contains(name))
                        {
                            usernames.Add(name);
                            users.Add(u);
                        }
                    }
                }
            }
            catch { /* ignore */ }

            // The list is sorted after both sources are merged, so placeholder and domain users
            // end up in one ordering.
            UserDisplayNameComparer comparer = new UserDisplayNameComparer();
            users.Sort(comparer);
            return users;
        }

    }
}
