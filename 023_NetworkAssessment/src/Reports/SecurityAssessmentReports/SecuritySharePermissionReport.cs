/*
 * Builds a landscape Word document that lists, for each computer with network shares, who holds
 * share-level permissions and file-system permissions on each share, and saves it to a stream.
 * GenerateAssessmentDocument sets the thread culture, applies the style, adds headers and the
 * cover page, and then checks the shares table. If there are rows, it writes a table of contents,
 * one section per domain that has share computers, and a final section for computers with no
 * domain. Inside each section, every computer gets two tables: the share permission table and the
 * file system permission table. A section counter passed by ref runs across both section writers,
 * so the numbering continues from domain sections into the no-domain section.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Protection;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Structured;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static NetworkAssessment.SQLite.Data.AssessmentData;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports;
using ITGlueUtil;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Static report builder with no instance state; every member is static and works on the
    /// WordDocument passed to it.
    /// </summary>
    public class SecuritySharePermissionReport
    {
        /// <summary>
        /// Category key passed to IL8NHelper._getstring for this report's localized strings; the
        /// hard-coded text in each call is the fallback.
        /// </summary>
        private static string category = "SharePermissionReport";

        /// <summary>
        /// Writes the whole report into an in-memory stream and returns its bytes. Errors during
        /// generation are caught inside GenerateAssessmentDocument, so a failed build can return a
        /// short or empty array rather than throw.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, int reportType = 0)
        {
            MemoryStream docStream = new MemoryStream();

            GenerateAssessmentDocument(theme, data, docStream, reportType);

            return docStream.ToArray();
        }

        /// <summary>
        /// Runs the full build in a fixed order: culture, style settings, document and section
        /// setup, headers and cover, then either the share sections or a "No entries." notice. The
        /// thread culture is changed for the build and restored at the end. Because the catch only
        /// writes to the console, the culture is restored even after a failure, but outStream may
        /// then hold nothing.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, AssessmentData data, Stream outStream, int reportType = 0)
        {
            // Kept so the thread culture can be put back after the report is built, whatever
            // culture the assessment data asked for.
            var origCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // The style object is changed below (PreparedBy, landscape, padding, ReportName), so
            // those changes stay on data.reportStyle after this method returns.
            var style = data.reportStyle;

            var alternateRowColor = style.GetAlternateRowColor();

            try
            {
                // An empty or null data.culture falls back to en-US. Otherwise the culture name is
                // passed straight to CultureInfo, and an unknown name throws into the catch below.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Turns a null PreparedBy or PreparedFor into an empty string, so later code that
                // reads these values gets text rather than null.
                if (string.IsNullOrEmpty(style.PreparedBy))
                    style.PreparedBy = "";
                if (string.IsNullOrEmpty(style.PreparedFor))
                    style.PreparedFor = "";

                // The report is landscape. The page size set on the section below comes from the
                // style's landscape size, which matches this flag.
                style.IsLandscape = true;
                style.HeaderPadding = 151;

                OfficeWordAPIUtil officeWord = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                // The document gets one section that carries the shared margins and the landscape
                // page size, plus the standard style definitions. These are needed before headings
                // such as "Heading 1" are added.
                WordDocument assessmentDoc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = style.GetLandscapePageSize();
                assessmentDoc.Body.Section = section;
                assessmentDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // reportType 0 gives security assessment headers and report name, and 1 gives
                // HIPAA wording in the footer and the first report-name line. Any other value sets
                // neither, so the headers and ReportName are left as they were.
                if (reportType == 0)
                {
                    style.SetHeadersAndFooters(assessmentDoc, IL8NHelper._getstring(category, "S2", "Share Permission Report"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));
                    style.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Share Permission Report") };
                }
                else if (reportType == 1)
                {
                    style.SetHeadersAndFooters(assessmentDoc, IL8NHelper._getstring(category, "S2", "Share Permission Report"), IL8NHelper._getstring("HIPAA Risk Analysis", "S2", "HIPAA ASSESSMENT"));
                    style.ReportName = new List<string>() { IL8NHelper._getstring("HIPAA Risk Analysis", "S3", "HIPAA Assessment"), IL8NHelper._getstring(category, "S2", "Share Permission Report") };
                }
                // The cover table is added after ReportName is set, and is followed by a page
                // break so the report body starts on a new page.
                style.AddCoverTable(assessmentDoc);
                OfficeWordAPIUtil.AddPageBreakNew(assessmentDoc);

                int countShares = 0;
                // Counts every row in the shares table (the filter is empty). This single count
                // decides between the full report and the "No entries." page.
                data.db.GetCountFromTable("shares", "", ref countShares);

                if (countShares > 0)
                {
                    // The table of contents comes before the section content and is followed by
                    // its own page break.
                    AddTableOfContents(assessmentDoc, data, reportType);
                    OfficeWordAPIUtil.AddPageBreakNew(assessmentDoc);

                    System.Collections.Generic.List<SqlDomain> domainList = data.GetDomains();
                    // Section number shared by both section writers through ref. Each writer adds
                    // one only for a section it actually prints. For example, two domains with
                    // share computers become sections 1 and 2, and the no-domain section then
                    // becomes 3.
                    int count = 1;

                    OutputDomainComputersShares(theme, data, ref assessmentDoc, domainList, ref count);
                    OutputNoDomainComputersShares(theme, data, ref assessmentDoc, ref count, reportType);
                }

                // With no shares, five empty paragraphs push the centered "No entries." text down
                // the page instead of printing it at the top.
                if (countShares == 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                    OfficeWordAPIUtil.AddParagraph(
                        assessmentDoc,
                        IL8NHelper._getstring("Survey Results Docx New", "S54", "No entries."),
                        HorizontalAlignmentType.Center, false, false, false);
                }

                // Trailing page breaks or blank lines are removed before saving, so the document
                // does not end on an empty page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(assessmentDoc);
                assessmentDoc.Save(outStream);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = origCulture;
        }

        /// <summary>
        /// Adds a "Table of Contents" Heading 1 and hands the domain list and a fresh counter
        /// starting at 1 to SecuritySharePermissionReport2 to write the entries. That counter is
        /// separate from the one used for the body sections.
        /// </summary>
        public static void AddTableOfContents(WordDocument doc, AssessmentData data, int reportType)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S26", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            List<SqlDomain> domainList = data.GetDomains();
            int count = 1;

            SecuritySharePermissionReport2.AddTableOfContentsNonmodernized(doc, data, domainList, ref count, reportType);
        }

        /// <summary>
        /// Adds a Heading 3 and a table with one or more rows per share: share name and path,
        /// mapped share type, trustee name, and marks for Full Control, Change and Read. Shares
        /// whose type contains "special" (any case) are skipped. If no share is printed, a note
        /// follows the table, which then holds only its header.
        /// </summary>
        public static void AddSharePermissionsTableForComputer(WordDocument assessmentDoc, AssessmentData data, int computerId, string computerName)
        {
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S14", "Permissions for Share"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            Table permsTable = OfficeWordAPIUtil.BasicTable();

            // Column widths as percentages, 33+10+28+9+9+9 = 100. The header cells below pass the
            // same values directly.
            int[] widths = { 33, 10, 28, 9, 9, 9 };

            // Single white bottom border, given to the spanning "Share Permissions" header cell
            // once both header rows are built.
            BottomBorder BSGA = new BottomBorder();
            BSGA.Style = StandardBorderStyle.Single;
            BSGA.Color = OfficeWordAPIUtil.WhiteTextColor;

            // The first header row has four cells. Share, Share Type and User/Group each start a
            // vertical merge, and "Share Permissions" spans three grid columns (GridSpan 3) above
            // the three permission columns.
            Row row1 = new Row();
            Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Share"), HorizontalAlignmentType.Center, true, false, false, 33, "center");
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Share Type"), HorizontalAlignmentType.Center, true, false, false, 10, "center");
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "User/Group"), HorizontalAlignmentType.Center, true, false, false, 28, "center");
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Share Permissions"), HorizontalAlignmentType.Left, true, false, false, 9, "center");
            cell4.GridSpan = 3;

            cell1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            row1.Add(cell1);
            row1.Add(cell2);
            row1.Add(cell3);
            row1.Add(cell4);

            // The second header row continues the vertical merge of the first three columns, so
            // those labels fill two rows. The three permission labels sit under the spanning cell.
            Row row2 = new Row();
            Cell cell5 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 33, "center");
            Cell cell6 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 10, "center");
            Cell cell7 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 28, "center");
            Cell cell8 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Full Control"), HorizontalAlignmentType.Left, false, false, false, 9, "center");
            Cell cell9 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Change"), HorizontalAlignmentType.Left, false, false, false, 9, "center");
            Cell cell10 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Read"), HorizontalAlignmentType.Left, false, false, false, 9, "center");

            cell5.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            cell6.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            cell7.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);

            row2.Add(cell5);
            row2.Add(cell6);
            row2.Add(cell7);
            row2.Add(cell8);
            row2.Add(cell9);
            row2.Add(cell10);

            // Both rows are added as header rows in this order. The second row has six cells,
            // matching the three columns plus the three columns covered by the span.
            OfficeWordAPIUtil.AddHeaderRowToTable(permsTable, row1, 0);
            OfficeWordAPIUtil.AddHeaderRowToTable(permsTable, row2, 0);

            cell4.BottomBorder = BSGA;

            var shares = data.GetSharesForComputer(computerId);
            // Counts the shares actually printed, leaving out special shares. It decides whether
            // the "No shares containing user/group permissions" note is added after the table.
            var s = 0;
            foreach (Share share in shares)
            {
                if (share.Type.ToLower().Contains("special"))
                    continue;
                s++;

                // Name shown for the share, built by SecuritySharePermissionReport2 from the share
                // name and the computer name.
                string shareName = SecuritySharePermissionReport2.GetShareName(share.Name, computerName);
                // A share with no trustees still gets one row: name, optional path in parentheses,
                // and mapped type, with the user and permission cells left blank.
                if (share.TrusteeList.Count == 0)
                {
                    //output the row with blank user
                    Row rowNoTrustee = new Row();
                    Cell[] shareCells = new Cell[6];

                    for (int i = 0; i < shareCells.Length; i++)
                        shareCells[i] = new Cell();

                    var typeMapped = SecuritySharePermissionReport2.MapDiskType(share.Type);

                    shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph(shareName, HorizontalAlignmentType.Center, false, false, false));
                    // The path line is added only when Path is not an empty string. For a path
                    // such as C:\Data, the cell shows the share name on one line and "(C:\Data)"
                    // under it.
                    if (share.Path != "")
                    {
                        shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, false, false, false));
                    }


                    shareCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    shareCells[1].Add(OfficeWordAPIUtil.CreateParagraph(typeMapped, HorizontalAlignmentType.Center, false, false, false));
                    shareCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    shareCells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    shareCells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    shareCells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    shareCells[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    shareCells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    shareCells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    shareCells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    shareCells[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    for (int i = 0; i < shareCells.Length; i++)
                    {
                        rowNoTrustee.Add(shareCells[i]);

                    }

                    OfficeWordAPIUtil.AddRowToTable(permsTable, rowNoTrustee);
                }
                else
                {
                    // One row per trustee. Trustees that NdHelper.IsSystemUser reports as system
                    // users are skipped and produce no row.
                    for (int z = 0; z < share.TrusteeList.Count; z++)
                    {
                        Trustee trustee = share.TrusteeList[z];

                        if (NdHelper.IsSystemUser(trustee.Name, ""))
                            continue;

                        Row r = new Row();
                        Cell[] shareCells = new Cell[6];

                        for (int i = 0; i < shareCells.Length; i++)
                            shareCells[i] = new Cell();

                        // Only the row for the trustee at index 0 shows the share name, path and
                        // type, and it starts a vertical merge. Rows for later trustees continue
                        // that merge, so the share cells span all of that share's trustee rows.
                        if (z == 0)
                        {
                            string mappedType = SecuritySharePermissionReport2.MapDiskType(share.Type);
                            shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph(shareName, HorizontalAlignmentType.Center, false, false, false));
                            if (share.Path != "")
                            {
                                shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, false, false, false));
                            }
                            shareCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                            shareCells[1].Add(OfficeWordAPIUtil.CreateParagraph(mappedType, HorizontalAlignmentType.Center, false, false, false));
                            shareCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        }
                        else
                        {
                            shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            shareCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            shareCells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            shareCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }
                        shareCells[2].Add(OfficeWordAPIUtil.CreateParagraph(trustee.Name, HorizontalAlignmentType.Center, false, false, false));

                        // A missing or non-numeric AccessMask leaves mask at 0, because TryParse
                        // sets its output to 0 when it fails.
                        UInt32 mask = 0;
                        UInt32.TryParse(trustee.AccessMask, out mask);

                        // Formats the mask against SecuritySharePermissionReport2.Mask with the
                        // "g" format. The text is then stripped of spaces and split on commas into
                        // a list of right names, which the three permission columns test.
                        string maskString = Enum.Format(typeof(SecuritySharePermissionReport2.Mask), mask, "g");

                        List<string> possibleRights = maskString.Replace(" ", string.Empty).Split(',').ToList();

                        for (int i = 0; i < shareCells.Length; i++)
                        {
                            r.Add(shareCells[i]);
                        }

                        // The row is added to the table before its permission cells are filled.
                        // The marks are added to the same cell objects held in shareCells
                        // afterwards.
                        OfficeWordAPIUtil.AddRowToTable(permsTable, r, 1);

                        // Full Control is marked only when the formatted mask yields exactly 14
                        // names. Then AceType "0" gives a true mark and any other AceType a false
                        // mark. Any other name count gives "n/a".
                        if (possibleRights.Count == 14)
                        {
                            if (trustee.AceType == "0")
                                shareCells[3].Add(OfficeWordAPIUtil.GetMark("true"));
                            else
                                shareCells[3].Add(OfficeWordAPIUtil.GetMark("false"));
                        }
                        else
                        {
                            shareCells[3].Add(OfficeWordAPIUtil.GetMark("n/a"));
                        }

                        // The Change column looks for the "FileWriteData" name, and the Read
                        // column below looks for "FileReadData". Each uses the same AceType rule
                        // as Full Control, and shows "n/a" when its name is absent.
                        if (possibleRights.Contains("FileWriteData"))
                        {
                            if (trustee.AceType == "0")
                                shareCells[4].Add(OfficeWordAPIUtil.GetMark("true"));
                            else
                                shareCells[4].Add(OfficeWordAPIUtil.GetMark("false"));
                        }
                        else
                        {
                            shareCells[4].Add(OfficeWordAPIUtil.GetMark("n/a"));
                        }

                        if (possibleRights.Contains("FileReadData"))
                        {
                            if (trustee.AceType == "0")
                                shareCells[5].Add(OfficeWordAPIUtil.GetMark("true"));
                            else
                                shareCells[5].Add(OfficeWordAPIUtil.GetMark("false"));
                        }
                        else
                        {
                            shareCells[5].Add(OfficeWordAPIUtil.GetMark("n/a"));
                        }
                    }

                    // The table style is applied after each share that has trustees. The header
                    // row count of 2 matches the two header rows added above.
                    OfficeWordAPIUtil.ApplyTableStyle(permsTable, 2, true, 0);
                }
            }
            // Table text is resized once, after all rows are added, and the table is then added to
            // the document body.
            OfficeWordAPIUtil.TableTextSize(permsTable);
            assessmentDoc.Body.Add(permsTable);

            if (s == 0)
            {
                // Shown below the table when every share was special or there were none at all. It
                // uses table text styling and the default table font size.
                var noPermsPar = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "No shares containing user/group permissions"), HorizontalAlignmentType.Center, false, true, false, "tabletext");
                OfficeWordAPIUtil.ChangeParagraphFontSize(noPermsPar, OfficeWordAPIUtil.DefaultTableFontSize);
                assessmentDoc.Body.Add(noPermsPar);
            }
        }

        /// <summary>
        /// Adds a Heading 3 and a five-column table of file system access entries per share: share,
        /// type, identity, rights, and entry type. Unlike the share permission table, special
        /// shares are not skipped here. Identities given as SIDs are turned into user or group
        /// names, and rows are shaded for every other share.
        /// </summary>
        public static void AddShareFileSystemPermissionsTableForComputer(WordDocument assessmentDoc, AssessmentData data, int computerId, string computerName, string domain)
        {
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S22", "File System Permissions for Share"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table permsTable = OfficeWordAPIUtil.BasicTable();

            // Widths for the five columns (33, 10, 26, 24, 6), passed to CreateHeaderRow together
            // with the header paragraphs.
            int[] widths = { 33, 10, 26, 24, 6 };

            //header strings
            Paragraph[] BSGHeader = new Paragraph[5];

            BSGHeader[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S15", "Share"), HorizontalAlignmentType.Center, true, false, false);
            BSGHeader[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Share Type"), HorizontalAlignmentType.Center, true, false, false);
            BSGHeader[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "User/Group"), HorizontalAlignmentType.Center, true, false, false);
            BSGHeader[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "File System Permissions"), HorizontalAlignmentType.Center, true, false, false);
            BSGHeader[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Type"), HorizontalAlignmentType.Center, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(BSGHeader, widths, "", permsTable);

            var shares = data.GetSharesForComputer(computerId);
            // Counts every share, including ones without folder security entries. Its parity
            // decides shading, so rows of the 2nd, 4th, and later even-numbered shares are shaded.
            int count = 0;
            foreach (Share share in shares)
            {
                count++;
                string shareName = SecuritySharePermissionReport2.GetShareName(share.Name, computerName);

                // A share with no folder security entries gets one row with name, optional path
                // and type, and blank identity, rights and type cells. This row is never shaded.
                if (share.FolderSecurityList.Count == 0)
                {
                    //output the row with blank user
                    Row rowNoTrustee = new Row();
                    Cell[] shareCells = new Cell[5];

                    for (int i = 0; i < shareCells.Length; i++)
                        shareCells[i] = new Cell();

                    var typeMapped = SecuritySharePermissionReport2.MapDiskType(share.Type);

                    shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph(shareName, HorizontalAlignmentType.Center, false, false, false));

                    if (share.Path != "")
                    {
                        shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, false, false, false));
                    }

                    shareCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    shareCells[1].Add(OfficeWordAPIUtil.CreateParagraph(typeMapped, HorizontalAlignmentType.Center, false, false, false));
                    shareCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    shareCells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    shareCells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    shareCells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    shareCells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    shareCells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    shareCells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    for (int i = 0; i < shareCells.Length; i++)
                    {
                        rowNoTrustee.Add(shareCells[i]);
                    }

                    OfficeWordAPIUtil.AddRowToTable(permsTable, rowNoTrustee, 1);
                }
                else
                {
                    // One row per folder security entry. Entries whose Identity is a system user
                    // are skipped.
                    for (int z = 0; z < share.FolderSecurityList.Count; z++)
                    {
                        FolderSecurity folderSec = share.FolderSecurityList[z];
                        if (NdHelper.IsSystemUser(folderSec.Identity, ""))
                            continue;

                        Row r = new Row();
                        Cell[] shareCells = new Cell[5];

                        for (int i = 0; i < shareCells.Length; i++)
                            shareCells[i] = new Cell();

                        // As in the share permission table, the entry at index 0 writes the share
                        // name, path and type and starts a vertical merge. Later entries add empty
                        // continuation cells.
                        if (z == 0)
                        {
                            string mappedType = SecuritySharePermissionReport2.MapDiskType(share.Type);
                            shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph(shareName, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            if (share.Path != "")
                            {
                                shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                            shareCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                            shareCells[1].Add(OfficeWordAPIUtil.CreateParagraph(mappedType, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            shareCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        }
                        else
                        {
                            shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph(null, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            shareCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            shareCells[1].Add(OfficeWordAPIUtil.CreateParagraph(null, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            shareCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }


                        string identity = folderSec.Identity;
                        // An identity starting with "S-" is treated as a SID. It is looked up as a
                        // user first (DisplayName), then as a group (Name), and prefixed with
                        // "domain\" when domain is not empty. For example, a SID for group "Sales"
                        // with domain "CORP" prints "CORP\Sales". A SID that matches neither is
                        // printed as is.
                        if (folderSec.Identity.StartsWith("S-"))
                        {
                            User user = data.GetUserBySid(folderSec.Identity);
                            if (user != null)
                            {
                                identity = user.DisplayName;
                                if (domain != "")
                                {
                                    identity = domain + "\\" + identity;
                                }
                            }
                            else
                            {
                                Group group = data.GetGroupBySid(folderSec.Identity);
                                if (group != null)
                                {
                                    identity = group.Name;
                                    if (domain != "")
                                    {
                                        identity = domain + "\\" + identity;
                                    }
                                }
                            }
                        }

                        shareCells[2].Add(OfficeWordAPIUtil.CreateParagraph(identity, HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                        // Rights whose first character is "-" or a digit are shown as "Special ("
                        // + the raw value + ")". For example, "268435456" becomes "Special
                        // (268435456)", while a named right such as "FullControl" is printed
                        // unchanged. An empty string skips the check, so Substring never runs on
                        // it.
                        string rights = folderSec.Rights;
                        if (rights != "")
                        {
                            string s = rights.Substring(0, 1);
                            int number = 0;
                            if (s == "-" || int.TryParse(s, out number))
                                rights = IL8NHelper._getstring(category, "S25", "Special") + " (" + folderSec.Rights + ")";
                        }
                        shareCells[3].Add(OfficeWordAPIUtil.CreateParagraph(rights, HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                        Run run = OfficeWordAPIUtil.CreateRun("", false, false, false);

                        // The entry type text is colored by its first letter, ignoring case. A
                        // type starting with "d" (for example "Deny") is red, and any other (for
                        // example "Allow") is green.
                        if (folderSec.Type.ToLower().StartsWith("d"))
                        {
                            run = OfficeWordAPIUtil.CreateRunColor(folderSec.Type, false, false, false, "red");
                            Paragraph tmpP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                            tmpP.Add(run);
                            shareCells[4].Add(tmpP);
                        }
                        else
                        {
                            run = OfficeWordAPIUtil.CreateRunColor(folderSec.Type, false, false, false, "green");
                            Paragraph tmpP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                            tmpP.Add(run);
                            shareCells[4].Add(tmpP);
                        }

                        // Every cell of the row is shaded when the current share number is even,
                        // so the shading changes from one share's block of rows to the next.
                        for (int i = 0; i < shareCells.Length; i++)
                        {
                            r.Add(shareCells[i]);

                            if ((count % 2) == 0)
                            {
                                OfficeWordAPIUtil.SetCellShade(shareCells[i]);
                            }
                        }

                        // A single right border is set on the share name cell, which separates it
                        // from the type column.
                        shareCells[0].RightBorder = new RightBorder(StandardBorderStyle.Single);
                        OfficeWordAPIUtil.AddRowToTable(permsTable, r);
                    }

                    // The style is applied after each share with entries, with one header row,
                    // since CreateHeaderRow added a single row.
                    OfficeWordAPIUtil.ApplyTableStyle(permsTable, 1, true, 0);
                }
            }

            OfficeWordAPIUtil.TableTextSize(permsTable);
            assessmentDoc.Body.Add(permsTable);
        }

        /// <summary>
        /// Writes one numbered Heading 1 section per domain that has computers with shares, then
        /// one numbered Heading 2 subsection per computer holding both permission tables. Domains
        /// without such computers are skipped and do not use up a number. count is advanced by ref
        /// so the no-domain section continues the numbering.
        /// </summary>
        public static void OutputDomainComputersShares(ReportTheme theme, AssessmentData data, ref WordDocument doc, List<SqlDomain> domainList, ref int count)
        {
            foreach (SqlDomain sqlDomain in domainList)
            {
                Dictionary<int, string> shareComputers = data.GetComputersWithShares(sqlDomain.id);
                if (shareComputers.Count < 1)
                    continue;

                // A page break goes before every section except number 1. That first section
                // directly follows the table-of-contents page break.
                if (count != 1)
                    OfficeWordAPIUtil.AddPageBreakNew(doc);

                // Bookmark name is the localized "Domain" text followed by the section number, for
                // example "Domain2", next to the heading "2 - Shares for Domain: <name>".
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S4", "Domain") + count.ToString(), doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + IL8NHelper._getstring(category, "S5", "Shares for Domain") + ": " + sqlDomain.Name, "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "Each subsection details the share and file system permissions granted to each user account within the above domain."), HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int compCount = 1;

                foreach (KeyValuePair<int, string> shareComputer in shareComputers)
                {
                    // Each computer subsection is bookmarked as "<domain name>-<computer name>".
                    // The first computer gets a plain Heading 2, and later computers get a heading
                    // added through AddPageBreakH2Real, numbered as section.computer, for example
                    // "2.3 - <computer>".
                    OfficeWordAPIUtil.AddBookmark(sqlDomain.Name + "-" + shareComputer.Value, doc, null, null);
                    if (compCount == 1)
                    {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + compCount.ToString() + " - " + shareComputer.Value, "Heading 2");
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddPageBreakH2Real(doc, count.ToString() + "." + compCount.ToString() + " - " + shareComputer.Value);
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    AddSharePermissionsTableForComputer(doc, data, shareComputer.Key, shareComputer.Value);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                    // The domain prefix for resolved SIDs is the domain's ShortName, or its name
                    // when ShortName is empty.
                    var domain = sqlDomain.ShortName;
                    if (domain == "")
                    {
                        domain = sqlDomain.name;
                    }
                    AddShareFileSystemPermissionsTableForComputer(doc, data, shareComputer.Key, shareComputer.Value, domain);

                    compCount++;
                }

                count++;
            }
        }

        /// <summary>
        /// Writes the final section for computers returned by GetComputersWithShares(-1), with the
        /// same per-computer layout as the domain sections. No domain prefix is passed, so resolved
        /// SIDs print without "domain\". The heading text depends on reportType through
        /// SecuritySharePermissionReport2. The section is written, and count advanced, only when at
        /// least one such computer exists.
        /// </summary>
        public static void OutputNoDomainComputersShares(ReportTheme theme, AssessmentData data, ref WordDocument doc, ref int count, int reportType)
        {
            Dictionary<int, string> shareComputersNoDomain = data.GetComputersWithShares(-1);
            if (shareComputersNoDomain.Count > 0)
            {

                // Adds a page break unless this is the first section printed, which happens when
                // no domain had share computers.
                if (count != 1)
                    OfficeWordAPIUtil.AddPageBreakNew(doc);

                OfficeWordAPIUtil.AddBookmark("NoDomain", doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + SecuritySharePermissionReport2.GetStringSharesForNoDomainOrSharesForOtherEndpoints(reportType), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddParagraph(doc, SecuritySharePermissionReport2.GetSharesForOtherEndpointsSectionText(), HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int compCount = 1;

                foreach (KeyValuePair<int, string> shareComputer in shareComputersNoDomain)
                {
                    // Computers in this section are bookmarked by computer name alone, and the
                    // section itself by "NoDomain".
                    OfficeWordAPIUtil.AddBookmark(shareComputer.Value, doc, null, null);
                    if (compCount == 1)
                    {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + compCount.ToString() + " - " + shareComputer.Value, "Heading 2");
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddPageBreakH2Real(doc, count.ToString() + "." + compCount.ToString() + " - " + shareComputer.Value);
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    AddSharePermissionsTableForComputer(doc, data, shareComputer.Key, shareComputer.Value);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                    // Unlike the domain sections, two empty paragraphs follow the file system
                    // table, so they separate one computer's tables from the next computer's
                    // heading.
                    AddShareFileSystemPermissionsTableForComputer(doc, data, shareComputer.Key, shareComputer.Value, "");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                    compCount++;
                }

                count++;
            }
        }
    }
}
