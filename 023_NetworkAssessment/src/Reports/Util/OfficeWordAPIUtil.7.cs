/*
 * Adds tables, with optional headings and lead-in text, to Word documents built with the
 * Independentsoft library. When a PageChunkManager is supplied, a table that would push the
 * current document past the manager's ChunkSize is split into slices spread over successive
 * documents. Size is measured as the document's paragraph count plus the row count of its tables,
 * with each new table row weighted by a factor such as its column count. When a slice does not
 * fit, the current document goes to SaveChunk and a fresh document inheriting page size, header,
 * footer and styles replaces it through the ref parameter, so callers must keep writing to the
 * document they get back. The rest of the file builds reusable pieces: an empty table copying
 * another's formatting, byte arrays from images, runs and paragraph pairs holding resource
 * pictures for risk levels and other icons, and a Wingdings mark.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.HeaderFooter;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.Util
{
    public partial class OfficeWordAPIUtil
    {
        #region Methods/Functions

        /// <summary>
        /// Gives the size measure that the chunking code compares with ChunkSize. Each paragraph
        /// counts as one, and GetAllTablesTotalRowCount adds the row total of the document's
        /// tables. A document of 12 paragraphs and one 8-row table yields 20.
        /// </summary>
        public static int GetParagraphsCountAndAllTablesRowCount(WordDocument doc)
        {
            return doc.GetParagraphs().Count() + GetAllTablesTotalRowCount(doc);
        }

        /// <summary>
        /// Weights each row of the table by its column count when chunking, so a wide table gets
        /// fewer rows per document than a narrow one. The count is the number of cells in the first
        /// content item when that item is a Row. For a null table, an empty table or a first item
        /// that is not a Row, the weight stays 1.
        /// </summary>
        public static void AddTableMultiOrSingleCountingColumns(
            ref WordDocument doc,
            PageChunkManager pcm,
            Table table)
        {
            if (pcm != null)
            {
                var columnCount = 1;
                if (table != null && table.Content.Count > 0 && table.Content[0] is Row)
                {
                    columnCount = ((Row)table.Content[0]).Content.Count;
                }

                OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, table, columnCount);
            }
            else
            {
                // Without a chunk manager nothing is measured, so the column count is not worked
                // out and the whole table goes into the body.
                doc.Body.Add((IDocumentContent)table);
            }
        }

        /// <summary>
        /// Chooses between chunked and plain insertion. When inloopElementSize is given, it
        /// replaces tableRowFactor as the per-row weight, so a call with tableRowFactor 3 and
        /// inloopElementSize 5 weights each row by 5.
        /// </summary>
        public static void docBodyAddTableMultiOrSingle(
            ref WordDocument doc,
            PageChunkManager pcm,
            Table table,
            int tableRowFactor = 1,
            int? inloopElementSize = null)
        {
            if (pcm != null)
                AddChunkableTable(ref doc, pcm, table, inloopElementSize ?? tableRowFactor);
            else
                doc.Body.Add((IDocumentContent)table);
        }

        /// <summary>
        /// Convenience overload for a single lead-in text. It wraps sectionText in a one-item array
        /// and turns off both plain-text headings and column-based weighting.
        /// </summary>
        public static void AddChunkable2NewlineH1SectionTextTable(
            ref WordDocument doc,
            PageChunkManager pcm,
            string h1Text,
            Dictionary<string, string> bookmarkidAndTargetDict,
            ref int count,
            string sectionText,
            Table table,
            bool useH2Realinstead = false,
            bool useH3instead = false)
        {
            AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, h1Text, bookmarkidAndTargetDict, ref count, new[] { sectionText }, table, useH2Realinstead, useH3instead, false, false);
        }

        /// <summary>
        /// Writes a heading, optional lead-in paragraphs and a table, raising count by one for each
        /// heading written. The heading kind is picked in the order plain text, H3, H2Real, H1, so
        /// usePlainTextInstead wins over the other flags. With a chunk manager, a table too large
        /// for the current document is split into slices, each new document repeats the heading and
        /// texts, and the ref doc ends as the last document written to.
        /// </summary>
        public static void AddChunkable2NewlineH1SectionTextTable(
            ref WordDocument doc,
            PageChunkManager pcm,
            string h1Text,
            Dictionary<string, string> bookmarkidAndTargetDict,
            ref int count,
            string[] sectionTexts,
            Table table,
            bool useH2Realinstead = false,
            bool useH3instead = false,
            bool usePlainTextInstead = false,
            bool adjustChunkingToColumnNumber = false)
        {
            // This is the per-row weight used in every size test below. It stays 1 unless chunking
            // is active and adjustChunkingToColumnNumber is set.
            int columnCount = 1;
            // Column count If function is here for the purposes of tabular data that needs to have a specialized column multiple based
            // property chunking. One example of this situation is the existing PageChunking where there exists a chunk size and prospective rows and
            // NOT columns.
            if (pcm != null && adjustChunkingToColumnNumber)
            {
                // A table whose first item is a Row with four cells gives a weight of 4, so each
                // of its rows then counts like four paragraphs in the size tests.
                if (table != null && table.Content.Count > 0 && table.Content[0] is Row)
                {
                    columnCount = ((Row)table.Content[0]).Content.Count;
                }

                // A first row with no cells would leave a weight of 0, which the divisions below
                // cannot take, so the weight is raised back to 1.
                if (columnCount < 1)
                {
                    columnCount = 1;
                }
            }

            // Without a chunk manager the heading block and the whole table go into the current
            // document, with no size test.
            if (pcm == null)
            {
                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
                if (usePlainTextInstead)
                    OfficeWordAPIUtil.AddPara(doc, h1Text);
                else if (useH3instead)
                    OfficeWordAPIUtil.AddH3(doc, h1Text, bookmarkidAndTargetDict, pcm);
                else if (useH2Realinstead)
                    OfficeWordAPIUtil.AddH2Real(doc, h1Text, bookmarkidAndTargetDict, pcm);
                else
                    OfficeWordAPIUtil.AddH1(doc, h1Text, bookmarkidAndTargetDict, pcm);
                // Assigning the pre-incremented value back to count nets a single increment of the
                // caller's counter.
                count = ++count;
                // A null array adds no lead-in. Null or empty entries are skipped, and each kept
                // text is preceded by its own empty paragraph.
                if (sectionTexts != null)
                {
                    foreach (var sectionText in sectionTexts)
                        if (!string.IsNullOrEmpty(sectionText))
                        {
                            OfficeWordAPIUtil.AddEmptyPara(doc);
                            OfficeWordAPIUtil.AddPara(doc, sectionText);
                        }
                }
                // One empty paragraph separates the heading or the last lead-in text from the
                // table.
                OfficeWordAPIUtil.AddEmptyPara(doc);
                doc.Body.Add((IDocumentContent)table);
            }
            else
            {
                // This is the size of the document before anything from this call is added.
                var paragraphCount = GetParagraphsCountAndAllTablesRowCount(doc);
                // Every content item of the table counts as a row here, header rows included.
                var tableContentCount = table.Content.Count;

                // The table is split only when the current size plus the weighted table plus an
                // allowance of 4 would exceed ChunkSize. With ChunkSize 100, a current size of 40,
                // 20 items and a weight of 3, 40 + 60 + 4 = 104 triggers the split; with 18 items
                // the total is 98, which does not.
                if (paragraphCount + tableContentCount * columnCount + 4 > pcm.ChunkSize)
                {
                    // Need to chunk the table between several documents including repeating the top header row.

                    // The part of the table content which are rows but not the header rows.
                    var rows = new List<Row>();
                    var headerRows = new List<Row>();
                    // Sorts rows into header rows, which are repeated at the top of every slice,
                    // and body rows, which are dealt out across the slices. Content that is not a
                    // Row is left out of the slices.
                    foreach (var obj in table.Content)
                    {
                        if (obj is Row)
                        {
                            var row = (Row)obj;
                            if (row.Header == ExtendedBoolean.True)
                            {
                                headerRows.Add(row);
                            }
                            else
                            {
                                rows.Add(row);
                            }
                        }
                    }

                    // The part of the table content which are rows but not the header rows.
                    int rowsCountRemaining = rows.Count;
                    // The number of rows that can be added to the first page (with h1, p and header).
                    int rowsCountFirstPage = (pcm.ChunkSize - paragraphCount) / columnCount;

                    // Ensure that at least one row is always added to a document.
                    List<int> chunkRowCounts = new List<int>();
                    // A negative room means the current document is already past ChunkSize. The
                    // first slice then takes every body row if their weighted total is under
                    // ChunkSize, or otherwise as many rows as fill one chunk. With ChunkSize 50,
                    // weight 2 and 30 rows, 60 is not under 50, so the first slice gets 25 rows.
                    if (rowsCountFirstPage < 0)
                    {
                        if (pcm.ChunkSize > rows.Count() * columnCount)
                        {
                            rowsCountFirstPage = rows.Count();
                        }
                        else
                        {
                            rowsCountFirstPage = pcm.ChunkSize / columnCount;
                        }
                    }
                    // The first slice is sized to the room left in the current document. With
                    // ChunkSize 50, a current size of 20 and weight 1, it gets (50 - 20) / 1 = 30
                    // rows, and integer division drops any remainder.
                    chunkRowCounts.Add(rowsCountFirstPage);
                    rowsCountRemaining -= rowsCountFirstPage;

                    // Rows that are able to be added to each document
                    while (rowsCountRemaining > 0)
                    {
                        // Every later slice is a full chunk of ChunkSize / weight rows, except the
                        // last, which takes what remains once its weighted size is under
                        // ChunkSize. Continuing the example with 100 body rows: 70 remain, 70 is
                        // not under 50 so a slice of 50 is taken, and the remaining 20 form the
                        // last slice. The slice sizes are 30, 50 and 20.
                        if (rowsCountRemaining * columnCount < pcm.ChunkSize)
                        {
                            chunkRowCounts.Add(rowsCountRemaining);
                            rowsCountRemaining = 0;
                        }
                        else
                        {
                            chunkRowCounts.Add(pcm.ChunkSize / columnCount);
                            rowsCountRemaining -= pcm.ChunkSize / columnCount;
                        }
                    }

                    // Calculate the total number of rows that should be added to a document.
                    List<KeyValuePair<int, int>> pageTableLineCountRanges = new List<KeyValuePair<int, int>>();
                    // Turns the slice sizes into index ranges over the body rows, with the start
                    // as Key and the inclusive end as Value. Sizes 30, 50 and 20 give 0–29, 30–79
                    // and 80–99. Starting at -1 makes the first range begin at index 0.
                    int skip = -1;
                    foreach (var rowCounts in chunkRowCounts)
                    {
                        pageTableLineCountRanges.Add(new KeyValuePair<int, int>(skip + 1, skip + rowCounts));
                        skip += rowCounts;
                    }

                    // Build the table containing the header row to start each document.
                    Table tableHeader = table.Clone();
                    // The clone keeps the original table's properties. Clearing its content and
                    // adding back only the header rows turns it into the template every slice
                    // starts from.
                    tableHeader.Content.Clear();
                    foreach (var row in headerRows)
                    {
                        tableHeader.Add(row);
                    }

                    // Build the rest of the rows slices to be inserted after the table header.
                    List<Independentsoft.Office.Word.Tables.Table> tableRest = new List<Independentsoft.Office.Word.Tables.Table>();
                    // Each pass builds one slice from a fresh clone of the header template
                    // followed by that slice's body rows.
                    for (int i = 0; i < pageTableLineCountRanges.Count; i++)
                    {
                        // The size is measured again on every pass, because earlier slices, and
                        // any switch to a new document, change what doc holds.
                        paragraphCount = GetParagraphsCountAndAllTablesRowCount(doc);
                        Table tableRestLoopTable = tableHeader.Clone();
                        // Only the range start is read, and the slice size from chunkRowCounts
                        // serves as the length. Both lists hold one entry per slice in the same
                        // order.
                        List<Row> loopTableRows = rows.GetRange(pageTableLineCountRanges[i].Key, chunkRowCounts[i]);
                        foreach (var rowLoop in loopTableRows)
                        {
                            tableRestLoopTable.Add(rowLoop);
                        }

                        // The slice joins the current document when its weighted size, less the
                        // number of header rows, still fits within ChunkSize. A slice that fits is
                        // appended with no heading before it, directly after whatever the document
                        // already holds.
                        if (paragraphCount + tableRestLoopTable.Content.Count * columnCount - headerRows.Count() <= pcm.ChunkSize)
                        {
                            doc.Body.Add((IDocumentContent)tableRestLoopTable);
                        }
                        else
                        {
                            // The full document is handed to the chunk manager before the local
                            // doc, and with it the caller's reference, is switched to a new one.
                            pcm.SaveChunk(doc);
                            var newDoc = new WordDocument();
                            // The new document takes the page size, header, footer and style
                            // definitions of the previous one, so the continuation is laid out the
                            // same way.
                            var size = doc.Body.Section.PageSize;
                            newDoc.Body.Section.PageSize = size;
                            newDoc.Body.Footer = doc.Body.Footer;
                            newDoc.Body.Header = doc.Body.Header;
                            //Set the first header to not use the different first page which would not match the chunked version.
                            newDoc.Body.FirstPageHeader = doc.Body.Header;
                            newDoc.Body.FirstPageHeader.Type = HeaderFooterType.Default;
                            newDoc.StyleDefinitions = doc.StyleDefinitions;
                            // Reassigning the ref parameter points the caller's variable at the
                            // new document, so the caller's later writes land in the last chunk.
                            doc = null;
                            doc = newDoc;

                            // A new chunk repeats the heading, the lead-in texts and one empty
                            // paragraph before its slice. It does not repeat the two leading empty
                            // paragraphs used when the table is not split.
                            if (usePlainTextInstead)
                                AddPara(doc, h1Text);
                            else if (useH3instead)
                                OfficeWordAPIUtil.AddH3(doc, h1Text, bookmarkidAndTargetDict, pcm);
                            else if (useH2Realinstead)
                                OfficeWordAPIUtil.AddH2Real(doc, h1Text, bookmarkidAndTargetDict, pcm);
                            else
                                AddH1(doc, h1Text, bookmarkidAndTargetDict, pcm);

                            // Each repeated heading also counts, so count grows by one for every
                            // new document started here.
                            count = ++count;

                            if (sectionTexts != null)
                            {
                                foreach (var sectionText in sectionTexts)
                                    if (!string.IsNullOrEmpty(sectionText))
                                    {
                                        OfficeWordAPIUtil.AddEmptyPara(doc);
                                        OfficeWordAPIUtil.AddPara(doc, sectionText);
                                    }
                            }

                            AddEmptyPara(doc);
                            doc.Body.Add((IDocumentContent)tableRestLoopTable);
                        }
                    }
                }
                else
                {
                    //It fits completely on the page so just add per usual.
                    OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
                    // This is the same heading block as the branch without a chunk manager,
                    // written when the whole table fits.
                    if (usePlainTextInstead)
                        OfficeWordAPIUtil.AddPara(doc, h1Text);
                    else if (useH3instead)
                        OfficeWordAPIUtil.AddH3(doc, h1Text, bookmarkidAndTargetDict, pcm);
                    else if (useH2Realinstead)
                        OfficeWordAPIUtil.AddH2Real(doc, h1Text, bookmarkidAndTargetDict, pcm);
                    else
                        OfficeWordAPIUtil.AddH1(doc, h1Text, bookmarkidAndTargetDict, pcm);
                    count = ++count;

                    if (sectionTexts != null)
                    {
                        foreach (var sectionText in sectionTexts)
                            if (!string.IsNullOrEmpty(sectionText))
                            {
                                OfficeWordAPIUtil.AddEmptyPara(doc);
                                OfficeWordAPIUtil.AddPara(doc, sectionText);
                            }
                    }

                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    doc.Body.Add((IDocumentContent)table);
                }
            }
        }

        /// <summary>
        /// Chunks a bare table with no heading, using the same arithmetic as the method above.
        /// tableRowFactor weights each row, the first slice fills the room left in the current
        /// document, later slices take ChunkSize / tableRowFactor rows, and the header rows open
        /// every slice. Unlike the heading version, the fit test has no extra allowance and a new
        /// document receives only the slice.
        /// </summary>
        public static void AddChunkableTable(
            ref WordDocument doc,
            PageChunkManager pcm,
            Table table,
            int tableRowFactor = 1)
        {
            var paragraphCount = GetParagraphsCountAndAllTablesRowCount(doc);
            var tableContentCount = table.Content.Count;

            // With ChunkSize 60, a current size of 45, 10 items and factor 2, 45 + 20 = 65 exceeds
            // 60, so the table is split. The first slice then takes (60 - 45) / 2 = 7 rows.
            if (paragraphCount + tableContentCount * tableRowFactor > pcm.ChunkSize)
            {
                    // Need to chunk the table between several documents including repeating the top header row.

                // The part of the table content which are rows but not the header rows.
                var rows = new List<Row>();
                var headerRows = new List<Row>();
                foreach (var obj in table.Content)
                {
                        if (obj is Row)
                        {
                            var row = (Row)obj;
                            if (row.Header == ExtendedBoolean.True)
                            {
                                headerRows.Add(row);
                            }
                            else
                            {
                                rows.Add(row);
                            }
                        }
                    }
                        
                    // The part of the table content which are rows but not the header rows.
                int rowsCountRemaining = rows.Count;
                    // The number of rows that can be added to the first page (with h1, p and header).
                int rowsCountFirstPage = (pcm.ChunkSize - paragraphCount) / tableRowFactor;

                    // Ensure that at least one row is always added to a document.
                var chunkRowCounts = new List<int>();
                // Room below zero means the document is already over the chunk size. The first
                // slice then gets all body rows when their weighted size is under ChunkSize, or
                // otherwise a full chunk.
                if (rowsCountFirstPage < 0)
                {
                    if (pcm.ChunkSize > rows.Count() * tableRowFactor)
                    {
                        rowsCountFirstPage = rows.Count();
                    }
                    else
                    {
                        rowsCountFirstPage = pcm.ChunkSize / tableRowFactor;
                    }
                }

                chunkRowCounts.Add(rowsCountFirstPage);
                rowsCountRemaining -= rowsCountFirstPage;

                    // Rows that are able to be added to each document
                while (rowsCountRemaining > 0)
                {
                    // Rows left after the first slice are dealt out in full chunks of ChunkSize /
                    // tableRowFactor until the weighted remainder is under ChunkSize. That
                    // remainder becomes the last slice.
                    if (rowsCountRemaining * tableRowFactor < pcm.ChunkSize)
                    {
                        chunkRowCounts.Add(rowsCountRemaining);
                        rowsCountRemaining = 0;
                    }
                    else
                    {
                        chunkRowCounts.Add(pcm.ChunkSize / tableRowFactor);
                        rowsCountRemaining -= pcm.ChunkSize / tableRowFactor;
                    }
                }

                    // Calculate the total number of rows that should be added to a document.
                var pageTableLineCountRanges
                    = new List<KeyValuePair<int, int>>();
                // Each range runs from one past the previous end to the previous end plus the
                // slice size. Starting at -1 puts the first start at index 0.
                int skip = -1;
                foreach (var rowCounts in chunkRowCounts)
                {
                    pageTableLineCountRanges.Add(new KeyValuePair<int, int>(skip + 1, skip + rowCounts));
                    skip += rowCounts;
                }

                    // Build the table containing the header row to start each document.
                var tableHeader = OfficeWordAPIUtil.CreateTableWithSameProperties(table);
                // The template comes from CreateTableWithSameProperties rather than a clone, so it
                // carries the copied formatting and holds only the header rows.
                foreach (var row in headerRows) tableHeader.Add(row);

                    // Build the rest of the rows slices to be inserted after the table header.
                var tableRest = new List<Table>();
                for (int i = 0; i < pageTableLineCountRanges.Count; i++)
                {
                    // The size is measured again on each pass, because the preceding slice may
                    // have grown doc or replaced it.
                    paragraphCount = GetParagraphsCountAndAllTablesRowCount(doc);
                    var tableRestLoopTable = tableHeader.Clone();
                    var loopTableRows = rows.GetRange(
                        pageTableLineCountRanges[i].Key,
                        chunkRowCounts[i]);
                    foreach (var rowLoop in loopTableRows)
                    {
                        tableRestLoopTable.Add(rowLoop);
                    }

                    // The number of header rows is subtracted once, unweighted, from the slice's
                    // weighted size before the comparison with ChunkSize.
                    if (paragraphCount + tableRestLoopTable.Content.Count * tableRowFactor - headerRows.Count() <=
                        pcm.ChunkSize)
                    {
                        doc.Body.Add((IDocumentContent)tableRestLoopTable);
                    }
                    else
                    {
                        // Saves the full chunk and starts a new document with the same page size,
                        // header, footer and styles. The caller's doc reference ends on the last
                        // document.
                        pcm.SaveChunk(doc);
                        var newDoc = new WordDocument();
                        var size = doc.Body.Section.PageSize;
                        newDoc.Body.Section.PageSize = size;
                        newDoc.Body.Footer = doc.Body.Footer;
                        newDoc.Body.Header = doc.Body.Header;
                            //Set the first header to not use the different first page which would not match the chunked version.
                        newDoc.Body.FirstPageHeader = doc.Body.Header;
                        newDoc.Body.FirstPageHeader.Type = HeaderFooterType.Default;
                        newDoc.StyleDefinitions = doc.StyleDefinitions;
                        doc = null;
                        doc = newDoc;

                        doc.Body.Add((IDocumentContent)tableRestLoopTable);
                    }
                }
            }
            else
            {
                    //It fits completely on the page so just add per usual.
                doc.Body.Add((IDocumentContent)table);
            }
        }

        /// <summary>
        /// Builds an empty table that copies another table's formatting but none of its rows. It
        /// copies cell margins, width, layout, shading, CantSplit, cell spacing, alignment, style
        /// name and the four outer borders. Margins, width, shading and borders are cloned when
        /// present, and a border missing on the source keeps whatever the None border style gave
        /// the new table. A null table throws ArgumentNullException.
        /// </summary>
        public static Table CreateTableWithSameProperties(Table table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            Table result = new Table(StandardBorderStyle.None);

            result.CellLeftMargin = table.CellLeftMargin?.Clone();
            result.CellRightMargin = table.CellRightMargin?.Clone();
            result.CellTopMargin = table.CellTopMargin?.Clone();
            result.CellBottomMargin = table.CellBottomMargin?.Clone();

            result.Width = table.Width?.Clone();
            result.Layout = table.Layout;

            if (table.Shading != null)
            {
                result.Shading = table.Shading.Clone();
            }

            result.CantSplit = table.CantSplit;
            result.CellSpacing = table.CellSpacing;
            result.Alignment = table.Alignment;

            if (table.TopBorder != null)
            {
                result.TopBorder = table.TopBorder.Clone();
            }

            if (table.BottomBorder != null)
            {
                result.BottomBorder = table.BottomBorder.Clone();
            }

            if (table.LeftBorder != null)
            {
                result.LeftBorder = table.LeftBorder.Clone();
            }

            if (table.RightBorder != null)
            {
                result.RightBorder = table.RightBorder.Clone();
            }

            result.StyleName = table.StyleName;

            return result;
        }

        /// <summary>
        /// Encodes the bitmap as PNG into a memory stream and returns that stream's buffer. The
        /// bitmap is disposed here, so the caller must not use it afterwards.
        /// </summary>
        public static byte[] BmpToBytes(System.Drawing.Bitmap bmp)
        {
            var ms = new System.IO.MemoryStream();
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            var bytes = ms.GetBuffer();
            bmp.Dispose();
            ms.Close();
            return bytes;
        }

        /// <summary>
        /// Converts an image to bytes with ImageConverter and then disposes the image, so each call
        /// needs an image the caller no longer uses. Every picture helper below passes its resource
        /// image through here before building the drawing.
        /// </summary>
        public static byte[] ImageToByte(System.Drawing.Image img)
        {
            ImageConverter converter = new ImageConverter();
            byte[] ___tempbyte = (byte[])converter.ConvertTo(img, typeof(byte[]));
            img.Dispose();
            return ___tempbyte;
        }

        #endregion

        #region OfficeCustom
        //Adds a picture run item
        public static Run RiskLevelLogo_Critical(int x, int y)
        {
            // Each picture run below follows the same steps: the resource image becomes bytes
            // through ImageToByte, the bytes and two size numbers go to Graphics.GetPicture, and
            // the returned drawing is wrapped in a new run. Here the caller supplies both numbers.
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.new_critical);
            DrawingObject drawing = Graphics.GetPicture(obj, x, y);

            run1.Add(drawing);



            return run1;
        }

        //Adds a picture run item
        public static Run RiskLevelLogo_High()
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.new_high);
            // This overload uses fixed sizes of 30 by 18; the two-argument overload below takes
            // the sizes from the caller.
            DrawingObject drawing = Graphics.GetPicture(obj, 30, 18);

            run1.Add(drawing);



            return run1;
        }

        //Adds a picture run item
        public static Run RiskLevelLogo_High(int x, int y)
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.new_high);
            DrawingObject drawing = Graphics.GetPicture(obj, x, y);

            run1.Add(drawing);



            return run1;
        }

        //Adds a picture run item
        public static Run SecurityCenter_Logo()
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.seccenter);
            // Uses the same resource and sizes as SecurityCenter_LogoDrawingObject, which returns
            // the drawing without a run.
            DrawingObject drawing = Graphics.GetPicture(obj, 15, 15);

            run1.Add(drawing);



            return run1;
        }

        //Adds a picture run item
        public static Run DarkWebPurpleIconRun()
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.dwipurpleicon);
            DrawingObject drawing = Graphics.GetPicture(obj, 16, 16);

            run1.Add(drawing);



            return run1;
        }

        /// <summary>
        /// Builds the same 16 by 16 icon run as the purple variant, from the red icon resource.
        /// </summary>
        public static Run DarkWebRedIconRun()
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.dwiredicon);
            DrawingObject drawing = Graphics.GetPicture(obj, 16, 16);

            run1.Add(drawing);



            return run1;
        }

        /// <summary>
        /// The tag picture is wider than the other icons, at 175 by 24.
        /// </summary>
        public static Run KnownExploitedVulnerabilitiesTagRun()
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.KnownExploitedVulnerabilityTag);
            DrawingObject drawing = Graphics.GetPicture(obj, 175, 24);

            run1.Add(drawing);



            return run1;
        }
        //Adds a picture run item
        public static Run InstalledServices_Logo()
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.wservices2);
            DrawingObject drawing = Graphics.GetPicture(obj,15,15);

            run1.Add(drawing);



            return run1;
        }

        //Adds a picture run item
        public static DrawingObject SecurityCenter_LogoDrawingObject()
        {
            // Returns the bare drawing instead of a run, for callers that place it in a run of
            // their own.
            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.seccenter);
            DrawingObject drawing = Graphics.GetPicture(obj, 15, 15);
            return drawing;
        }

        //Adds a picture run item
        public static DrawingObject InstalledServices_LogoDrawingObject()
        {
            // Uses the same resource and size as InstalledServices_Logo, without the wrapping run.
            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.wservices2);
            DrawingObject drawing = Graphics.GetPicture(obj, 15, 15);
            return drawing;
        }

        //Adds a picture run item
        public static Run XPPoor_Logo()
        {
            Run run1 = new Run();



            // The five XP logos share the 16 by 16 size and differ only in their resource image.
            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.xpmra_Poor);
            DrawingObject drawing = Graphics.GetPicture(obj, 16, 16);

            run1.Add(drawing);



            return run1;
        }

        //Adds a picture run item
        public static Run XPFair_Logo()
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.xpmra_Fair);
            DrawingObject drawing = Graphics.GetPicture(obj, 16, 16);

            run1.Add(drawing);



            return run1;
        }

        //Adds a picture run item
        public static Run XPGood_Logo()
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.xpmra_Good);
            DrawingObject drawing = Graphics.GetPicture(obj, 16, 16);

            run1.Add(drawing);



            return run1;
        }

        //Adds a picture run item
        public static Run XPVeryGood_Logo()
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.xpmra_Very_Good);
            DrawingObject drawing = Graphics.GetPicture(obj, 16, 16);

            run1.Add(drawing);

            return run1;
        }

        //Adds a picture run item
        public static Run XPExcellent_Logo()
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.xpmra_Excellent);
            DrawingObject drawing = Graphics.GetPicture(obj, 16, 16);

            run1.Add(drawing);



            return run1;
        }

        //Adds paragraph pair HighRisk_Header
        public static Paragraph[] HighRisk_Header()
        {
            // Returns two paragraphs: the first holds the high-risk picture at 75 by 30, and the
            // second holds the localized label in white at font size 32.
            Paragraph[] paragraphArray = new Paragraph[2];



            /*para1*/
            Run run11 = new Run();
            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.risk_high_full);
            DrawingObject drawing = Graphics.GetPicture(obj,75,30);
            run11.Add(drawing);
            
            // Both paragraphs start empty and left-aligned, and each gets its run added
            // afterwards.
            paragraphArray[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraphArray[0].Add(run11);



            /*para2*/
            Run run21 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(APIcategory, "S1", "High Risk"), false, false, false, "white");
            // The label text comes from IL8NHelper under key S1 of APIcategory, with the English
            // phrase passed as the third argument.
            run21.FontSize = 32;
            paragraphArray[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraphArray[1].Add(run21);
            
            return paragraphArray;
        }

        //Adds paragraph pair Planned_HighRisk_Header
        public static Paragraph[] Planned_HighRisk_Header()
        {
            // Uses the same picture and layout as HighRisk_Header; only the label key S4 and its
            // English text differ.
            Paragraph[] paragraphArray = new Paragraph[2];



            /*para1*/
            Run run11 = new Run();
            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.risk_high_full);
            DrawingObject drawing = Graphics.GetPicture(obj, 75, 30);
            run11.Add(drawing);

            paragraphArray[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraphArray[0].Add(run11);



            /*para2*/
            Run run21 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(APIcategory, "S4", "High Risk (Planned)"), false, false, false, "white");
            run21.FontSize = 32;
            paragraphArray[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraphArray[1].Add(run21);

            return paragraphArray;
        }

        //Adds a picture run item
        public static Run RiskLevelLogo_Medium()
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.new_medium);
            DrawingObject drawing = Graphics.GetPicture(obj, 30, 18);

            run1.Add(drawing);



            return run1;
        }

        //Adds a picture run item
        public static Run RiskLevelLogo_Medium(int x, int y)
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.new_medium);
            DrawingObject drawing = Graphics.GetPicture(obj, x, y);

            run1.Add(drawing);



            return run1;
        }

        //Adds paragraph pair MediumRisk_Header
        public static Paragraph[] MediumRisk_Header()
        {
            // Medium counterpart of HighRisk_Header, with the medium picture and label key S2.
            Paragraph[] paragraphArray = new Paragraph[2];



            /*para1*/
            Run run11 = new Run();
            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.risk_medium_full);
            DrawingObject drawing = Graphics.GetPicture(obj, 75, 30);
            run11.Add(drawing);

            paragraphArray[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraphArray[0].Add(run11);



            /*para2*/
            Run run21 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(APIcategory, "S2", "Medium Risk"), false ,false ,false,"white");
            run21.FontSize = 32;
            paragraphArray[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraphArray[1].Add(run21);
            
            return paragraphArray;
        }

        /// <summary>
        /// Planned variant of MediumRisk_Header, differing only in label key S5 and its English
        /// text.
        /// </summary>
        public static Paragraph[] Planned_MediumRisk_Header()
        {
            Paragraph[] paragraphArray = new Paragraph[2];

            /*para1*/
            Run run11 = new Run();
            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.risk_medium_full);
            DrawingObject drawing = Graphics.GetPicture(obj, 75, 30);
            run11.Add(drawing);

            paragraphArray[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraphArray[0].Add(run11);



            /*para2*/
            Run run21 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(APIcategory, "S5", "Medium Risk (Planned)"), false, false, false, "white");
            run21.FontSize = 32;
            paragraphArray[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraphArray[1].Add(run21);

            return paragraphArray;
        }

        //Adds a picture run item
        public static Run RiskLevelLogo_Low()
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.new_low);
            DrawingObject drawing = Graphics.GetPicture(obj, 30, 18);

            run1.Add(drawing);



            return run1;
        }

        //Adds a picture run item
        public static Run RiskLevelLogo_Low(int x, int y)
        {
            Run run1 = new Run();



            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.new_low);
            DrawingObject drawing = Graphics.GetPicture(obj, x, y);

            run1.Add(drawing);



            return run1;
        }

        //Adds paragraph pair LowRisk_Header
        public static Paragraph[] LowRisk_Header()
        {
            // Low counterpart of HighRisk_Header, with the low picture and label key S3.
            Paragraph[] paragraphArray = new Paragraph[2];



            /*para1*/
            Run run11 = new Run();
            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.risk_low_full);
            DrawingObject drawing = Graphics.GetPicture(obj, 75, 30);
            run11.Add(drawing);

            paragraphArray[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraphArray[0].Add(run11);



            /*para2*/
            Run run21 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(APIcategory, "S3", "Low Risk"), false, false, false, "white");
            run21.FontSize = 32;
            paragraphArray[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraphArray[1].Add(run21);

            return paragraphArray;
        }

        /// <summary>
        /// Planned variant of LowRisk_Header, with label key S6.
        /// </summary>
        public static Paragraph[] Planned_LowRisk_Header()
        {
            Paragraph[] paragraphArray = new Paragraph[2];

            /*para1*/
            Run run11 = new Run();
            byte[] obj = OfficeWordAPIUtil.ImageToByte(NetworkAssessment.Properties.Resources.risk_low_full);
            DrawingObject drawing = Graphics.GetPicture(obj, 75, 30);
            run11.Add(drawing);

            paragraphArray[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraphArray[0].Add(run11);



            /*para2*/
            Run run21 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(APIcategory, "S6", "Low Risk (Planned)"), false, false, false, "white");
            run21.FontSize = 32;
            paragraphArray[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraphArray[1].Add(run21);

            return paragraphArray;
        }

        //To determine what risk logo to use, returning the right RISK LOGO for the risk string given.
        public static Run GetRiskLogo(string riskString)
        {
            // Starts as an empty run, which is what "log" and any unmatched string return.
            Run retCol = new Run();
            // ToLower makes the match case-insensitive, so "High" and "HIGH" both pick the high
            // logo. A null riskString throws before any case is tried.
            switch (riskString.ToLower())
            {
                case "critical":
                    // Every matched case uses 60 by 30, larger than the 30 by 18 of the
                    // parameterless logo overloads.
                    retCol = RiskLevelLogo_Critical(60, 30);
                    break;
                case "high":
                    retCol = RiskLevelLogo_High(60, 30);
                    break;
                case "medium":
                    retCol = RiskLevelLogo_Medium(60, 30);
                    break;
                case "low":
                    retCol = RiskLevelLogo_Low(60, 30);
                    break;
                // "none" has no picture of its own and gets the same low logo as "low".
                case "none":
                    retCol = RiskLevelLogo_Low(60, 30);
                    break;
                case "log":
                    break;
            }
            return retCol;
        }

        /// <summary>
        /// Builds a centered paragraph holding one Wingdings symbol, given by the character code in
        /// Character, colored with XMarkRed at font size 28.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph X_Mark()
        {
            Paragraph paraForMark = CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center);
            Run runWinding = new Run();
            Symbol symXMark = new Symbol();
            symXMark.Font = "Wingdings";
            symXMark.Character = "F0FB";
            runWinding.Add(symXMark);
            runWinding.Color = new RunContentColor(XMarkRed);
            runWinding.FontSize = 28;
            paraForMark.Add(runWinding);
            paraForMark.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;
            return paraForMark;
        }

        /// <summary>
        /// Builds the same symbol and color as X_Mark, but returns it as a bare run sized with
        /// DefaultTableFontSize, to be placed inside a paragraph the caller supplies.
        /// </summary>
        public static Independentsoft.Office.Word.Run X_MarkRun()
        {
            Run runWinding = new Run();
            Symbol symXMark = new Symbol();
            symXMark.Font = "Wingdings";
            symXMark.Character = "F0FB";
            runWinding.Add(symXMark);
            runWinding.Color = new RunContentColor(XMarkRed);
            runWinding.FontSize = DefaultTableFontSize;
            return runWinding;
        }

        #endregion
    }
}
