/*
 * Builds the landscape Word (.docx) share permission report from a NetworkAssessmentModel, with a
 * cover page, table of contents, one section per domain and a final section for non-domain
 * computers. GenerateAssessmentDocument sets the thread culture, stores the report style in a
 * static field and lays out the page. It then calls AddTableOfContents, which writes hyperlinks
 * and fills the static nonAdComputerList that the later non-domain section reads, so that call
 * must come first. For each computer with shares it writes a bookmark, a numbered heading and two
 * tables: share (SMB) permissions per trustee and file-system ACL entries per identity. The style
 * helpers define the Heading11/21/31 paragraph styles that the body text refers to by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Independentsoft.Office.Word; //from independentsoft.de for .docx reporting
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office; //from independentsoft.de for .docx reporting
using System.IO;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports;

using NetworkAssessment;
using System.Drawing;
using System.Text.RegularExpressions;
using NetworkAssessment.IL8N;
using System.Resources;

namespace NetworkAssessment.Ported
{
    public class ReportSharePermission
    {
        /// <summary>
        /// Resource category for every IL8NHelper._getstring lookup in this class. Keys S1 to S28
        /// are looked up here, and each call carries the English text to fall back on.
        /// </summary>
        private static string category = "Share Permission Report";
        /// <summary>
        /// The standard WordprocessingML namespace URI for OOXML documents.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// Hex form of the same color as _colorAlternateRowColor: FF, FF, DC are 255, 255, 220.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        /// <summary>
        /// Font size for the two table captions; AddParagraph receives it together with
        /// domianHeadingColor.
        /// </summary>
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";
        /// <summary>
        /// When false, AddBookmark writes nothing, but AddHyperlinkToBookmark still writes links,
        /// which then have no target to jump to.
        /// </summary>
        public static bool withHyperLinks = true;
        public static string[] printerExcludes = new string[] { "xps", "document image", "snagit", "fax" };
        /// <summary>
        /// Shared static list. AddTableOfContents appends to it from the scan records, and
        /// GenerateAssessmentDocument reads it afterwards to write the non-domain section.
        /// </summary>
        public static List<Computer> nonAdComputerList = new List<Computer>();
        /// <summary>
        /// Set at the start of every GenerateAssessmentDocument call and used by the rest of that
        /// call for page size, headers and the cover table.
        /// </summary>
        private static global::NetworkAssessment.style.IReportStyle _reportStyle = null;
        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        /// <summary>
        /// Light yellow shading for cells of odd-numbered shares, so rows alternate in colour share
        /// by share rather than row by row.
        /// </summary>
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        /// <summary>
        /// Light grey fill for the header rows of both permission tables.
        /// </summary>
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Default run colour for all body text; CreateStyles sets it in the document defaults.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        /// <summary>
        /// Grey used for the placeholder row when a computer has no listed shares.
        /// </summary>
        public static Independentsoft.Office.Word.Color _disabled = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));

        /// <summary>
        /// Writes the report into a new MemoryStream and returns its contents. Because
        /// GenerateAssessmentDocument catches its own exceptions, a failure before doc.Save leaves
        /// the stream unwritten, and the caller gets an empty array instead of an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(global::NetworkAssessment.style.IReportStyle reportStyle, NetworkAssessmentModel data, bool onlySummary)
        {
            MemoryStream stream = new MemoryStream();
            ReportSharePermission.GenerateAssessmentDocument(reportStyle, stream, data, onlySummary);

            return stream.ToArray();
        }


        public static void GenerateAssessmentDocument(global::NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data, bool onlySummary)
        {
            // Saves the caller's culture so it can be restored at the end, after the report has
            // been formatted under the report's own culture.
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                // An empty or null data.Culture falls back to en-US. Otherwise the given culture
                // name is used, and an unknown name throws, which the catch below swallows.
                if (string.IsNullOrEmpty(data.Culture))
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                }
                else
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);
                }

                // Null or empty PreparedBy/PreparedFor become empty strings, so later code that
                // uses them sees a string and not null.
                if (string.IsNullOrEmpty(_reportStyle.PreparedBy))
                {
                    _reportStyle.PreparedBy = "";
                }
                if (string.IsNullOrEmpty(_reportStyle.PreparedFor))
                {
                    _reportStyle.PreparedFor = "";
                }


                // The report is always landscape, and HeaderPadding is fixed to 151 whatever the
                // passed style held. These are set before SetHeadersAndFooters and AddCoverTable
                // read the style.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;


                WordDocument doc = new WordDocument();

                // One section holds the shared margins and the style's landscape page size for the
                // whole body.
                PageMargins pageMargin = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = pageMargin;
                section.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;

			    // Defines Heading11 and the other styles that AddParagraph refers to by name.
			    CreateStyles(doc);

                // The first title string goes to the header/footer. ReportName below holds the two
                // cover-page lines, and AddCoverTable reads it afterwards.
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S2", "Share Permission Report"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Share Permission Report") };
			    _reportStyle.AddCoverTable(doc);

                // The cover ends with a page break, so the table of contents starts on a new page.
                OfficeApiUtil.AddPageBreak(doc);                

                if (data != null)
                {
                    // --- BEGIN SHARES SECTION ---
                    if (data.HaveSharesDetails)
                    {
                        // Must run before the non-domain section below, because it is what fills
                        // nonAdComputerList from data.ScanRecords.
                        AddTableOfContents(doc, data);

                        // One-based section number. It goes up for every domain, including domains
                        // with no computers that have shares, and after the loop it numbers the
                        // non-domain section.
                        int domainCounter = 1;

                        foreach (Domain d in data.Domains)
                        {
                            OfficeApiUtil.AddPageBreak(doc);

                            // Bookmark name is the localized "Domain", a hyphen and the domain
                            // name. A TOC link reaches it only when its anchor is exactly the same
                            // string.
                            AddBookmark(IL8NHelper._getstring(category, "S4", "Domain") + "-" + d.Name, doc);

                            OfficeApiUtil.AddParagraph(doc, domainCounter + " - " + IL8NHelper._getstring(category, "S5", "Shares for Domain") + ": " + d.Name, "Heading11", _defaultFontName);
                            
                            AddSectionDescription(IL8NHelper._getstring(category, "S6", "Each subsection details the share and file system permissions granted to each user account within the above domain."), doc); 
                            OfficeApiUtil.AddEmptyParagraph(doc, 1); 

                            // The list is deduplicated by computer name, sorted by name and
                            // limited to computers with at least one share (see
                            // GetComputersWithShares).
                            List<Computer> computersWithSharesList = GetComputersWithShares(d.Computers);
                            int ctrComputer = 1;
                            foreach (Computer computer in computersWithSharesList)
                            {
                                // No page break before the first computer, so it shares a page
                                // with the domain heading and description.
                                if (ctrComputer != 1) 
                                {
                                    OfficeApiUtil.AddPageBreak(doc);
                                }                                

                                // Name is "domain-computer", the same string AddTableOfContents
                                // builds for the computer link.
                                AddBookmark(d.Name + "-" + computer.Name, doc);
                                // Subsection heading such as "2.3 - SERVER01" for the third
                                // computer of the second domain.
                                OfficeApiUtil.AddParagraph(doc, domainCounter + "." + ctrComputer + " - " + computer.Name, "Heading11", _defaultFontName);
                                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                                

                                // Share-level permissions come first, then the file-system ACL
                                // table, with an empty paragraph between them.
                                AddSharePermissionsTableForComputer(doc, computer); 
                                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                                AddShareFileSystemPermissionsTableForComputer(doc, computer);

                                ctrComputer++;
                            }

                            domainCounter++;
                        }

                        // Output shares for the computers we have identified as Non domain-joined
                        if (nonAdComputerList.Count > 0)
                        {
                            OfficeApiUtil.AddPageBreak(doc);
                            AddBookmark(IL8NHelper._getstring(category, "S7", "DomainNoDomain"), doc);
                            OfficeApiUtil.AddParagraph(doc, domainCounter + " - " + SecuritySharePermissionReport2.GetSharesForOtherEndpointsString(), "Heading11", _defaultFontName);
                            AddSectionDescription(IL8NHelper._getstring(category, "S9", "Each subsection details the share and file system permissions granted to each user account."), doc);
                            OfficeApiUtil.AddEmptyParagraph(doc, 1);

                            int computersWithSharesCounter = 1;

                            foreach (Computer shareComputer in nonAdComputerList)
                            {
                                // Computers without shares are skipped and do not advance the
                                // counter, so the first written computer gets no page break before
                                // it.
                                if (shareComputer.Shares.Count < 1)
                                {
                                    continue;
                                }

                                if (computersWithSharesCounter != 1)
                                {
                                    OfficeApiUtil.AddPageBreak(doc);
                                }

                                AddBookmark(IL8NHelper._getstring(category, "S10", "NoDomain") + "-" + shareComputer.Name, doc);

                                // Heading is the section number, a dot and the computer name, e.g.
                                // "3.SERVER01", with no subsection number.
                                OfficeApiUtil.AddParagraph(doc, domainCounter + "." + shareComputer.Name, "Heading11", _defaultFontName);
                                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                                // This section writes only the share-permission table, not the
                                // file-system table.
                                AddSharePermissionsTableForComputer(doc, shareComputer); // share permissions
                                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                                computersWithSharesCounter++;
                            }
                        }

                    }
                    // --- END SHARES SECTION ---
                }
                

                // Writes the finished document to the caller's stream. It is the last step in the
                // try block, so nothing is written if any earlier step throws.
                doc.Save(outStream); // save the file out to the handle                
            }
            catch (Exception exc)
            {
                // Exceptions are written to the console and not rethrown, so callers cannot tell a
                // failed report from a good one.
                Console.WriteLine(exc.ToString());
            }

            // Runs after both normal completion and a caught exception, so the caller's culture is
            // always restored.
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
        }

        /// <summary>
        /// Inserts a named, empty bookmark: start and end are added one after the other at the
        /// current end of the body. It marks the place where the next heading begins, for the TOC
        /// hyperlinks to target.
        /// </summary>
        public static void AddBookmark(string bookmarkName, WordDocument document)
        {
            if (!withHyperLinks)
            {
                return;
            }

            // The ID comes from the name's hash, made non-negative; start and end must carry the
            // same ID to form one bookmark.
            long bookmarkID = Math.Abs(bookmarkName.GetHashCode());

            BookmarkStart bookmarkStart = new BookmarkStart();
            bookmarkStart.Name = bookmarkName;
            bookmarkStart.ID = bookmarkID;
            document.Body.Add(bookmarkStart);

            BookmarkEnd bookmarkEnd = new BookmarkEnd();
            bookmarkEnd.ID = bookmarkID;

            document.Body.Add(bookmarkEnd);
        }

        /// <summary>
        /// Writes one TOC line as a single paragraph: a plain run with nonHyperlinkText (the number
        /// prefix, e.g. "1.2 - "), then a blue hyperlink whose anchor is bookmarkId. The link works
        /// only if a bookmark with exactly that name exists.
        /// </summary>
        public static void AddHyperlinkToBookmark(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document)
        {
            Paragraph screenshotParagraph = new Paragraph();
            // Zero space after the paragraph keeps consecutive TOC lines tight.
            screenshotParagraph.Spacing = new Spacing
            {
                After = 0
            };

            Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
            Text text = new Text(nonHyperlinkText);
            // PreserveSpace keeps the leading spaces that indent computer entries under their
            // domain.
            text.PreserveSpace = true;
            run.Add(text);
            run.AsciiFont = _defaultFontName;
            run.FontSize = 22;
            screenshotParagraph.Add(run);

            Independentsoft.Office.Word.Run hyperlinkRun = new Independentsoft.Office.Word.Run();
            Hyperlink hyperlink = new Hyperlink();
            // History off, so following the link is not recorded as a visited link.
            hyperlink.History = ExtendedBoolean.False;
            hyperlink.Anchor = bookmarkId;
            // Tooltip reads the localized "Jump to" followed by the link text.
            hyperlink.ToolTip = IL8NHelper._getstring(category, "S27", "Jump to") + " " + hyperlinkText;

            RunProperties runProperties = new RunProperties();
            Text text2 = new Text(hyperlinkText);
            hyperlinkRun.Color = new RunContentColor(hyperLinkColor);
            hyperlinkRun.Add(text2);
            hyperlinkRun.AsciiFont = _defaultFontName;
            hyperlinkRun.FontSize = 22;
            hyperlink.Add(hyperlinkRun);

            screenshotParagraph.Add(hyperlink);
            document.Body.Add(screenshotParagraph);
        }

        /// <summary>
        /// Wraps a left-aligned description paragraph in one empty paragraph above and one below.
        /// </summary>
        public static void AddSectionDescription(string text, WordDocument doc)
        {
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            OfficeApiUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Only the exact string "-1073741824" becomes the localized "Clustered Disk"; every other
        /// value, including other numbers, is returned unchanged.
        /// </summary>
        public static string MapDiskType(string type)
        {
            if (type == "-1073741824")
                return IL8NHelper._getstring(category, "S13", "Clustered Disk");

            return type;
        }

        /// <summary>
        /// Builds the share-level permission table for one computer and appends it to the body.
        /// Each share with trustees gets one row per trustee, and its name and type cells are
        /// vertically merged across those rows. Shares whose type contains "special" in any case
        /// are left out.
        /// </summary>
        public static void AddSharePermissionsTableForComputer(WordDocument assessmentDoc, Computer computer)
        {
            int cellFontSize = 20;

            // Caption above the table, written as a paragraph in domianHeadingSize and
            // domianHeadingColor.
            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S14", "Permissions for Share"), HorizontalAlignmentType.Left, _defaultFontName, domianHeadingSize, false, true, new Independentsoft.Office.Word.Color(domianHeadingColor));

            Table table = new Table(StandardBorderStyle.SingleLine);
            // The six widths sum to 100. The "Share Permissions" header cell below is given 27,
            // the total of the three 9s it spans.
            int[] columnWidth = { 33, 10, 30, 9, 9, 9 }; // 100%
            
            // Cell margins are 50 dxa (twentieths of a point), i.e. 2.5 pt on each side.
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            table.Width = new Width(TableWidthUnit.Pct, 100);

            Row headerRow1 = new Row();

            Cell headerCell1 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Share"), HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, columnWidth[0]);
            Cell headerCell2 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Share Type"), HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, columnWidth[1]);
            Cell headerCell3 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S17", "User/Group"), HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, columnWidth[2]);
            // Spans the Full Control, Change and Read columns of the second header row, so the
            // first header row has four cells and the second has six.
            Cell headerCell4 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Share Permissions"), HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, 27);
            headerCell4.GridSpan = 3; //span three columns

            // The first three header cells restart a vertical merge that the blank cells of the
            // second header row continue, so Share, Share Type and User/Group each fill both
            // header rows.
            headerCell1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            headerCell2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            headerCell3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            headerCell4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            headerRow1.Add(headerCell1);
            headerRow1.Add(headerCell2);
            headerRow1.Add(headerCell3);
            headerRow1.Add(headerCell4);

            Row headerRow2 = new Row();

            Cell headerCell5 = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, columnWidth[0]);
            Cell headerCell6 = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, columnWidth[1]);
            Cell headerCell7 = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, columnWidth[2]);
            Cell headerCell8 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Full Control"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, 9);
            Cell headerCell9 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Change"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, 9);
            Cell headerCell10 = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Read"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, 9);

            // Continue merges these blank cells into the cells above. The three permission
            // headings restart their own merges, so they stay as separate cells.
            headerCell5.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            headerCell6.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            headerCell7.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            headerCell8.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            headerCell9.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            headerCell10.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            headerRow2.Add(headerCell5);
            headerRow2.Add(headerCell6);
            headerRow2.Add(headerCell7);
            headerRow2.Add(headerCell8);
            headerRow2.Add(headerCell9);
            headerRow2.Add(headerCell10);

            // See AddTableHeadingRowRepeat: it sets Header to False, so these rows are not marked
            // as repeating header rows.
            AddTableHeadingRowRepeat(headerRow1);
            AddTableHeadingRowRepeat(headerRow2);

            table.Add(headerRow1);
            table.Add(headerRow2);
            AddTableHeadingRowRepeat(headerRow1);

            // Row indexes 0 and 1 refer to the two header rows, so both must be added to the table
            // before these calls.
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            OfficeApiUtil.SetRowColor(table, 1, _colorHeaderRowColor);

            int shareCounter = 0;

            foreach (Share share in computer.Shares)
            {
                // Shares with "special" in their type are skipped before shareCounter goes up, so
                // they neither add rows nor shift the shading.
                if (share.Type.ToLower().Contains("special")) 
                    continue;

                // Counts the shares that are written. Odd counts (1st, 3rd, ...) get shaded cells,
                // so all rows of one share have the same shading.
                shareCounter++;

                // A share with no trustees still gets one row, with its name, path and type and
                // four blank cells.
                if (share.TrusteeList.Count == 0)
                {
                    Row contentRow = new Row();

                    Cell[] contentCells = new Cell[6];
                    for (int i = 0; i < contentCells.Length; i++)
                        contentCells[i] = new Cell();

                    string shareType = MapDiskType(share.Type);                                        
                    contentCells[0].Add(OfficeApiUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));

                    if (share.Path != "")
                    {
                        // The path is written as a smaller (size 16) second paragraph in brackets
                        // under the share name.
                        contentCells[0].Add(OfficeApiUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                    }

                    contentCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);


                    contentCells[1].Add(OfficeApiUtil.CreateParagraph(shareType, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                    contentCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    contentCells[2].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                    contentCells[3].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                    contentCells[4].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                    contentCells[5].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));



                    contentCells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    contentCells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    contentCells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    contentCells[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);


                    for (int i = 0; i < contentCells.Length; i++)
                    {
                        contentRow.Add(contentCells[i]);

                        if (shareCounter % 2 == 1)
                        {
                            OfficeApiUtil.SetCellShade(contentCells[i], _colorAlternateRowColor);
                        }
                    }


                    table.Add(contentRow);
                }
                else
                {
                    // One row per trustee. Only row 0 carries the share name and type, which later
                    // rows continue as a vertical merge.
                    for (int i = 0; i < share.TrusteeList.Count; i++)
                    {
                        Trustee trustee = share.TrusteeList[i];

                        Row contentRow = new Row();

                        Cell[] contentCells = new Cell[6];
                        for (int cell = 0; cell < contentCells.Length; cell++)
                            contentCells[cell] = new Cell();


                        // Row 0 restarts the merge in the first two columns, and each later
                        // trustee row continues it, so the share name cell spans all of the
                        // share's trustee rows.
                        if (i == 0)
                        {
                            string shareType = MapDiskType(share.Type);
                            

                            contentCells[0].Add(OfficeApiUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                            if (share.Path != "")
                            {
                                contentCells[0].Add(OfficeApiUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                            }
                            contentCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                            contentCells[1].Add(OfficeApiUtil.CreateParagraph(shareType, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                            contentCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        }
                        else
                        {
                            contentCells[0].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                            contentCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);

                            contentCells[1].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                            contentCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }

                        contentCells[2].Add(OfficeApiUtil.CreateParagraph(trustee.Name, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                        
                        // A mask that does not parse as an unsigned integer is left at 0, which
                        // matches none of the checks below, so all three permission cells come out
                        // blank.
                        uint aceVal = 0;
                        UInt32.TryParse(trustee.AccessMask, out aceVal);

                        // For this [Flags] enum, the "g" format lists the set flag names separated
                        // by commas. If the value has bits that no member names, it returns the
                        // plain number instead. Example: "1179817" is 0x1200A9 and gives
                        // "FileReadData, FileReadEA, FileExecute, FileReadAttributes, ReadControl,
                        // Synchronize".
                        string permStr = Enum.Format(typeof(Mask), aceVal, "g");
                        // Spaces are removed before splitting, so the list holds bare names that
                        // can be matched exactly, e.g. "FileReadData".
                        List<string> accessMasks = permStr.Replace(" ", string.Empty).Split(',').ToList();

                        // Full Control needs exactly 14 names. Those are the nine file-specific
                        // flags plus the five standard rights Delete to Synchronize, e.g. mask
                        // 2032127 (0x1F01FF). Any other count, including a numeric fallback string
                        // (one entry), leaves the cell blank.
                        if (accessMasks.Count == 14)
                        {
                            // The AceType string "0" gives a green checkmark; any other AceType
                            // gives a red X.
                            if (trustee.AceType == "0")
                                contentCells[3].Add(GetYesNoNaParagraph("true"));
                            else contentCells[3].Add(GetYesNoNaParagraph("false"));
                        }
                        else
                        {
                            contentCells[3].Add(GetYesNoNaParagraph("n/a"));
                        }

                        // Change is decided only by the FileWriteData bit, and Read below only by
                        // FileReadData. With the 1179817 example above, Change is blank and Read
                        // is marked.
                        if (accessMasks.Contains("FileWriteData"))
                        {
                            if (trustee.AceType == "0")
                                contentCells[4].Add(GetYesNoNaParagraph("true"));
                            else contentCells[4].Add(GetYesNoNaParagraph("false"));
                        }
                        else
                        {
                            contentCells[4].Add(GetYesNoNaParagraph("n/a"));
                        }

                        if (accessMasks.Contains("FileReadData"))
                        {
                            if (trustee.AceType == "0")
                                contentCells[5].Add(GetYesNoNaParagraph("true"));
                            else contentCells[5].Add(GetYesNoNaParagraph("false"));
                        }
                        else
                        {
                            contentCells[5].Add(GetYesNoNaParagraph("n/a"));
                        }

                        contentCells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        contentCells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        contentCells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        contentCells[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                        for (int writeCell = 0; writeCell < contentCells.Length; writeCell++)
                        {
                            contentRow.Add(contentCells[writeCell]);

                            if (shareCounter % 2 == 1)
                            {
                                OfficeApiUtil.SetCellShade(contentCells[writeCell], _colorAlternateRowColor);
                            }
                        }

                        table.Add(contentRow);
                    }
                }
            }

            

            // If every share was skipped or the computer has none, one full-width row spanning all
            // six columns says that no shares with user/group permissions exist.
            if (shareCounter == 0)
            {
                Cell contentCell2 = new Cell();
                Row contentRow2 = new Row();

                

                contentCell2.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "No shares containing user/group permissions"), HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, true, _disabled));
                contentCell2.GridSpan = 6; //span six columns
                contentRow2.Add(contentCell2);
                table.Add(contentRow2);
            }

            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Builds the file-system ACL table for one computer: one row per FolderSecurity entry of
        /// each share, with the share name written only on that share's first row. Unlike the
        /// share-permission table, shares of every type are included and there is no placeholder
        /// row.
        /// </summary>
        public static void AddShareFileSystemPermissionsTableForComputer(WordDocument assessmentDoc, Computer computer)
        {
            int cellFontSize = 20;

            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S22", "File System Permissions for Share"), HorizontalAlignmentType.Left, _defaultFontName, domianHeadingSize, false, true, new Independentsoft.Office.Word.Color(domianHeadingColor));           

            Table table = new Table(StandardBorderStyle.SingleLine);
            // Five columns for Share, Share Type, User/Group, File System Permissions and Type;
            // the widths sum to 99.
            int[] columnWidth = { 33, 10, 26, 24, 6 };
                                    

            // AddRowToTable adds the header row to the table and returns it, so row index 0 below
            // is this header.
            Row headerRow = OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S15", "Share"), IL8NHelper._getstring(category, "S16", "Share Type"), IL8NHelper._getstring(category, "S17", "User/Group"), IL8NHelper._getstring(category, "S23", "File System Permissions"), IL8NHelper._getstring(category, "S24", "Type") },
                HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, columnWidth);

            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            table.Width = new Width(TableWidthUnit.Pct, 100);

            AddTableHeadingRowRepeat(headerRow);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);


            int shareCounter = 0;

            foreach (Share share in computer.Shares)
            {
                // Goes up for every share, even one with no FolderSecurity entries. Such a share
                // writes no rows but still flips the shading for the next share.
                shareCounter++;

                for (int i = 0; i < share.FolderSecurityList.Count; i++)
                {
                    FolderSecurity folderSecurity = share.FolderSecurityList[i];

                    Row contentRow = new Row();

                    Cell[] contentCells = new Cell[5];
                    for (int cell = 0; cell < contentCells.Length; cell++)
                        contentCells[cell] = new Cell();
 

                    // As in the share table, the first entry of a share restarts the name cell
                    // merge and later entries continue it.
                    if (i == 0)
                    {
                        string shareType = MapDiskType(share.Type);

                        contentCells[0].Add(OfficeApiUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                        if (share.Path != "")
                        {
                            contentCells[0].Add(OfficeApiUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                        }
                        contentCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                        contentCells[1].Add(OfficeApiUtil.CreateParagraph(shareType, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                    }
                    else
                    {
                        contentCells[0].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                        contentCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);

                        contentCells[1].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                        contentCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }
                    
                    contentCells[2].Add(OfficeApiUtil.CreateParagraph(folderSecurity.Identity, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                    string permissions = folderSecurity.Rights;

                    // Rights starting with "-" or a digit are numeric, not named rights, and are
                    // shown as the localized "Special" followed by the raw value, e.g. "123"
                    // becomes "Special (123)". The empty check prevents Substring from failing on
                    // an empty string.
                    if (permissions != "")
                    {
                        string s = permissions.Substring(0, 1);
                        int num = 0;
                        if ((s == "-") || int.TryParse(s, out num))
                            permissions = IL8NHelper._getstring(category, "S25", "Special") + " (" + folderSecurity.Rights + ")";
                    }

                    contentCells[3].Add(OfficeApiUtil.CreateParagraph(permissions, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false));
                    // A Type starting with "d" in either case, such as "Deny", is shown in red;
                    // every other Type is shown in dark green.
                    if (folderSecurity.Type.ToLower().StartsWith("d"))
                    {
                        contentCells[4].Add(OfficeApiUtil.CreateParagraph(folderSecurity.Type, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false, new Independentsoft.Office.Word.Color("Red")));
                    }
                    else
                    {
                        contentCells[4].Add(OfficeApiUtil.CreateParagraph(folderSecurity.Type, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize, false, false, new Independentsoft.Office.Word.Color("DarkGreen")));
                    }

                    
                    for (int writeCell = 0; writeCell < contentCells.Length; writeCell++)
                    {
                        contentRow.Add(contentCells[writeCell]);

                        if (shareCounter % 2 == 1)
                        {
                            OfficeApiUtil.SetCellShade(contentCells[writeCell], _colorAlternateRowColor);
                        }
                    }


                    table.Add(contentRow);
                }

            }

            assessmentDoc.Body.Add(table);
            
        }

        /// <summary>
        /// Writes the table of contents and, as a side effect, fills nonAdComputerList from the
        /// scan records. Domains are numbered only if they have computers with shares. The
        /// non-domain heading link takes the next number after the last listed domain.
        /// </summary>
        public static void AddTableOfContents(WordDocument doc, NetworkAssessmentModel data)
        {
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S26", "Table of Contents"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            int domainCount = 1;

            foreach (Domain d in data.Domains)
            {
                List<Computer> computersWithSharesList = GetComputersWithShares(d.Computers);

                // Domains with no computers that have shares are left out of the TOC and do not
                // take a number, while the body numbers every domain.
                if (computersWithSharesList.Count < 1)
                    continue;

                // The anchor is the literal "Domain-" plus the domain name. It resolves only if it
                // equals the bookmark name GenerateAssessmentDocument built from the localized
                // "Domain" string.
                AddHyperlinkToBookmark("Domain-" + d.Name, IL8NHelper._getstring(category, "S5", "Shares for Domain") + ": " + d.Name, domainCount + " - ", doc);

                int compSubsectionCtr = 1;
                foreach (Computer computer in computersWithSharesList)
                {
                    // Leading spaces indent the computer entries under their domain, e.g. "
                    // 1.2 - SERVER01".
                    AddHyperlinkToBookmark(d.Name + "-" + computer.Name, computer.Name, "              " + domainCount + "." + compSubsectionCtr + " - ", doc);
                    compSubsectionCtr++;
                } 

                domainCount++;
            }

            for (int recNdx = 0; recNdx < data.ScanRecords.Count; recNdx++)
            {
                ScanRecord curScanRecord = (ScanRecord)data.ScanRecords[recNdx];
                // A record is added only if it has a WindowsComputer, its NonAd value is not
                // exactly the string "False", and OsVersionFromRegistry is not empty. Every other
                // record is skipped.
                if (((curScanRecord.WindowsComputer == null) || (curScanRecord.NonAd == "False")) || string.IsNullOrEmpty(curScanRecord.WindowsComputer.OsVersionFromRegistry))
                {
                    continue;
                }
                else nonAdComputerList.Add(curScanRecord.WindowsComputer);
            }

            // Goes through the same dedupe, sort and has-shares filter as the domains, so the TOC
            // lists each non-domain name once even if nonAdComputerList holds it more than once.
            List<Computer> computersWithSharesList2 = GetComputersWithShares(nonAdComputerList);
            if (computersWithSharesList2.Count > 0)
            {
                AddHyperlinkToBookmark("NoDomain", SecuritySharePermissionReport2.GetSharesForOtherEndpointsString(), domainCount + " - ", doc);

                int compSubsectionCtr = 1;
                foreach (Computer computer in computersWithSharesList2)
                {
                    AddHyperlinkToBookmark("NoDomain-" + computer.Name, computer.Name, "               " + domainCount + "." + compSubsectionCtr + " - ", doc);
                    compSubsectionCtr++;
                }
            }



        }

        /// <summary>
        /// Removes duplicate computer names (the first occurrence wins), sorts the names with the
        /// default string comparer, and keeps only computers with at least one share. The comparer
        /// is culture-sensitive, so the order follows the culture set in
        /// GenerateAssessmentDocument.
        /// </summary>
        public static List<Computer> GetComputersWithShares(List<Computer> computerList)
        {
            List<Computer> computers = new List<Computer>();

            Dictionary<string, Computer> compDictionary = new Dictionary<string, Computer>();
            foreach (Computer c in computerList)
            {
                if (!compDictionary.ContainsKey(c.Name))
                    compDictionary.Add(c.Name, c);
            }

            // Sorting the keys, not the input list, gives a stable name order independent of scan
            // order.
            List<string> models = new List<string>();
            foreach (string key in compDictionary.Keys)
                models.Add(key);
            models.Sort();
            for (int i = 0; i < models.Count; i++)
            {
                // Any exception for one computer, for example a null Shares list, drops that
                // computer silently and moves on to the next.
                try
                {
                    string model = models[i];
                    Computer model2 = (Computer)compDictionary[model];
                    if (model2.Shares.Count > 0)
                    {
                        computers.Add(model2);
                    }
                }
                catch { }
            }            

            return computers;
        }

        #region Document Styling
        /// <summary>
        /// Replaces the document's style definitions with three paragraph styles and document-wide
        /// defaults. The IDs "Heading11", "Heading21" and "Heading31" must match the style names
        /// passed to OfficeApiUtil.AddParagraph.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {
            StyleDefinitions styleDefinitions = new StyleDefinitions();
            // Font sizes are given in half-points, as in OOXML, so 32 gives a 16 pt heading on a
            // light grey background.
            Style headingStyle = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, System.Drawing.Color.LightGray);
            styleDefinitions.Styles.Add(headingStyle);
            Style heading2Style = CreateStyleWithBackground("Heading21", 20, _defaultFontName, _black, System.Drawing.Color.LightGray);
            styleDefinitions.Styles.Add(heading2Style);

            Style heading3Style = CreateStyle("Heading31", 16, _black);
            styleDefinitions.Styles.Add(heading3Style);

            // Default run properties: gray65 colour, size 20 (10 pt), the default ASCII font, and
            // no space after paragraphs unless a style sets it.
            styleDefinitions.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
            styleDefinitions.DefaultProperties.RunProperties.FontSize = 20;
            styleDefinitions.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            styleDefinitions.DefaultProperties.ParagraphProperties.Spacing = new Spacing
            {
                After = 0
            };
            doc.StyleDefinitions = styleDefinitions;
        }

        /// <summary>
        /// Builds a paragraph style with a thin bottom border in the run colour, 200 twips of space
        /// after, and single line spacing (240 with the Auto rule). Theme major fonts are set for
        /// all scripts, and the ASCII font is then set explicitly to _defaultFontName, which takes
        /// precedence for ASCII text.
        /// </summary>
        public static Independentsoft.Office.Word.Styles.Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor)
        {
            Independentsoft.Office.Word.Styles.Style heading1Style = new Independentsoft.Office.Word.Styles.Style();
            heading1Style.ID = name;
            heading1Style.Name = name;
            heading1Style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
            heading1Style.Primary = ExtendedBoolean.False;
            heading1Style.UserInterfacePriority = 9;

            BottomBorder bottomBorder = new BottomBorder(StandardBorderStyle.SingleLine);
            bottomBorder.Space = 2;
            bottomBorder.Width = 4;
            bottomBorder.Color = runColor;
            heading1Style.ParagraphProperties.BottomBorder = bottomBorder;
            heading1Style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            Spacing spacing = new Spacing();
            spacing.After = 200;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;
            heading1Style.ParagraphProperties.Spacing = spacing;

            heading1Style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            heading1Style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorEastAsia;
            heading1Style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            heading1Style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBidirectional;
            heading1Style.RunProperties.Spacing = 5;
            heading1Style.RunProperties.FontKern = 28;
            heading1Style.RunProperties.FontSize = fontSize;
            heading1Style.RunProperties.ComplexScriptFontSize = fontSize;
            heading1Style.RunProperties.Bold = ExtendedBoolean.False;
            heading1Style.RunProperties.Color = new RunContentColor(runColor);
            heading1Style.RunProperties.Fonts.AsciiFont = _defaultFontName;
            return heading1Style;
        }



        /// <summary>
        /// Same spacing and theme fonts as CreateStyle, but with a clear-pattern background shading
        /// instead of a bottom border, and no explicit ASCII font set.
        /// </summary>
        public static Independentsoft.Office.Word.Styles.Style CreateStyleWithBackground(string name, int fontSize, string fontName, Independentsoft.Office.Word.Color runColor, System.Drawing.Color backgroundColor)
        {
            Independentsoft.Office.Word.Styles.Style heading1Style = new Independentsoft.Office.Word.Styles.Style();
            heading1Style.ID = name;
            heading1Style.Name = name;
            heading1Style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
            heading1Style.Primary = ExtendedBoolean.False;
            heading1Style.UserInterfacePriority = 9;

            heading1Style.ParagraphProperties.Shading = new Shading(Independentsoft.Office.Word.ShadingPattern.Clear);
            heading1Style.ParagraphProperties.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor);

            Spacing spacing = new Spacing();
            spacing.After = 200;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;
            heading1Style.ParagraphProperties.Spacing = spacing;

            heading1Style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            heading1Style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorEastAsia;
            heading1Style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            heading1Style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBidirectional;
            heading1Style.RunProperties.Spacing = 5;
            heading1Style.RunProperties.FontKern = 28;
            heading1Style.RunProperties.FontSize = fontSize;
            heading1Style.RunProperties.ComplexScriptFontSize = fontSize;
            heading1Style.RunProperties.Bold = ExtendedBoolean.False;
            heading1Style.RunProperties.Color = new RunContentColor(runColor);
            return heading1Style;
        }

        /// <summary>
        /// Sets the row's Header flag to False, so Word does not treat the row as a repeating
        /// header row on later pages.
        /// </summary>
        public static void AddTableHeadingRowRepeat(Row row)
        {
            row.Header = ExtendedBoolean.False;
        }
        #endregion

        /// <summary>
        /// Turns "true", "false" or "n/a" (any case) into a centered cell paragraph. "n/a" gives an
        /// empty paragraph, "true" gives the literal token text "!!checkmark-True!!" in dark green
        /// at size 28, and any other value gives a red X run from OfficeApiUtil.CreateX.
        /// </summary>
        public static Paragraph GetYesNoNaParagraph(string val)
        {
            Paragraph result = null;
            bool falseImageNameExists = true;
            if (falseImageNameExists)
            {
                if (val.ToLower() == "n/a")
                {
                    result = OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                }

                else if (val.ToLower() == "true")
                {
	                result = OfficeApiUtil.CreateParagraph("!!checkmark-True!!", HorizontalAlignmentType.Center, _defaultFontName, 28, true, false, new Independentsoft.Office.Word.Color("DarkGreen"));
                }

                else
                {
                    result = new Paragraph();
                    
                    Run runX = OfficeApiUtil.CreateX(28, true);
                    runX.Color = new RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                    result.Add(runX); //Manually add x to picture
                    result.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                }
            }
            return result;
        }

        /// <summary>
        /// Access-mask bits for the share ACEs. The share table matches these member names as text
        /// after Enum.Format, so renaming "FileReadData" or "FileWriteData", or adding or removing
        /// members, changes which permission cells are marked and how many names a full mask
        /// yields.
        /// </summary>
        [Flags]
        enum Mask : uint
        {
            FileReadData = 0x00000001,      // file & pipe
            FileWriteData = 0x00000002,      // file & pipe
            FileAppendData = 0x00000004,      // file          
            FileReadEA = 0x00000008,      // file & directory
            FileWriteEA = 0x00000010,      // file & directory
            FileExecute = 0x00000020,      // file
            FileDeleteChild = 0x00000040,      // directory
            FileReadAttributes = 0x00000080,      // all
            FileWriteAttributes = 0x00000100,      // all

            Delete = 0x00010000,
            ReadControl = 0x00020000,
            WriteDac = 0x00040000,
            WriteOwner = 0x00080000,
            Synchronize = 0x00100000,

            AccessSystemSecurity = 0x01000000, // AccessSystemAcl access type
            MaximumAllowed = 0x2000000,     // MaximumAllowed access type

            GenericAll = 0x10000000,
            GenericExecute = 0x20000000,
            GenericWrite = 0x40000000,
            GenericRead = 0x80000000,
            
        }

        /// <summary>
        /// The share table compares trustee.AceType with the string "0" directly and does not go
        /// through this enum.
        /// </summary>
        [Flags]
        enum AceType : int
        {
            AccessAllowed = 0x0,
            AccessDenied = 0x1,
            Audit = 0x2,            
        }

        [Flags]
        enum AceFlags : int
        {
            ObjectInheritAce = 0x01,
            ContainerInheritAce = 0x02,
            NoPropagateInheritAce = 0x04,
            InheritOnlyAce = 0x08,
            InheritedAce = 0x10

        }
    }
}
