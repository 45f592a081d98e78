/*
 * Writes a long report as a series of numbered files and keeps the links between them consistent.
 * Each plain SaveChunk overload resolves the path for the current ChunkNumber through
 * GetReportEntryPath, writes the document, workbook or raw bytes, then increments ChunkNumber, so
 * the counter names the next file to be written. GetCurrentDocxName and GetCurrentDocxTarget read
 * the same counter to build cross-file link targets while a chunk is being filled. Once the chunks
 * are written, OverWriteFirstDocxWithCorrectOtherFileBookmarks rewrites the first file's links so
 * they point at those later files. The override-name and partial saves use their own names and do
 * not advance ChunkNumber.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Spreadsheet;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Hyperlink = Independentsoft.Office.Word.Hyperlink;
using Paragraph = Independentsoft.Office.Word.Paragraph;

namespace NetworkAssessment.Util
{
    public class PageChunkManager
    {
        public string ReportName { get; set; }
        /// <summary>
        /// Appended to every generated name; in the directory checks it also decides whether
        /// ReportFileName is treated as a file path or as a folder.
        /// </summary>
        public string ReportExtension { get; set; }
        public int ChunkSize { get; set; }
        public int ChunkNumber { get; set; }
        /// <summary>
        /// Separate counter that only SaveChunkPartial reads and advances.
        /// </summary>
        public int ChunkNumberPartial { get; set; }
        public int PageCount { get; set; }
        /// <summary>
        /// Base path that every chunk path is combined onto, with ReportDir as a subfolder between
        /// it and the file name; if ReportDir is rooted, Path.Combine drops ReportFileName
        /// entirely.
        /// </summary>
        public string ReportFileName { get; set; }
        public string ReportDir { get; set; }

        /// <summary>
        /// Starting at 1 gives the first save the bare report name; the empty ReportDir puts chunk
        /// files directly under ReportFileName.
        /// </summary>
        public PageChunkManager()
        {
            ChunkNumber = 1;
            ChunkNumberPartial = 1;
            PageCount = 0;
            ChunkSize = 30000;
            ReportDir = ""; //No directory specified
        }

        /// <summary>
        /// Numbering is offset by one: with ReportName "Report" and ReportExtension ".docx",
        /// ChunkNumber 1 gives "Report.docx" and ChunkNumber 3 gives "Report-2.docx".
        /// ZipEntry.CleanName then turns the result into a zip-style relative name with forward
        /// slashes.
        /// </summary>
        public string GetCurrentDocxName()
        {
            string reportNameCurrent = ReportName + ReportExtension;
            if (ChunkNumber > 1)
            {
                int idx = ChunkNumber - 1;
                reportNameCurrent = ReportName + "-" + idx + ReportExtension;
            }
            string reportNameCurrentFileNameRandRemoved = ZipEntry.CleanName(reportNameCurrent);
            return reportNameCurrentFileNameRandRemoved;
        }

        /// <summary>
        /// Resolves chunk 1's path whatever ChunkNumber is, and unlike GetReportEntryPath creates
        /// no directories, so the file must already exist for the rewrite that uses it.
        /// </summary>
        public string GetFirstDocxFilepath()
        {
            string reportName = ReportName + ReportExtension;
            string reportNameFileNameRandRemoved = ZipEntry.CleanName(reportName);
            string chunkNameDir = Path.Combine(ReportDir, reportNameFileNameRandRemoved);
            string chunckPath = Path.Combine(ReportFileName, chunkNameDir);
            return chunckPath;
        }

        /// <summary>
        /// Inside chunk 1 a link can use the bare bookmark id; from chunk 2 on it is prefixed with
        /// that chunk's file name, e.g. ChunkNumber 2 and "bm7" give "Report-1.docx#bm7". The '#'
        /// is what the first-file rewrite looks for.
        /// </summary>
        public string GetCurrentDocxTarget(string bookmarkId)
        {
            if (ChunkNumber > 1)
            {
                return GetCurrentDocxName() + '#' + bookmarkId;
            }
            return bookmarkId;
        }

        /// <summary>
        /// The path is taken before the increment, so the file written is the one for the current
        /// number.
        /// </summary>
        public virtual void SaveChunk(WordDocument doc)
        {
            string chunckPath = GetReportEntryPath();
            using (FileStream f = new FileStream(chunckPath, FileMode.Create, FileAccess.Write))
            {
                doc.Save(f);
            }
            // Incrementing only after the write means a save that throws leaves the number
            // unchanged, and the next call reuses the same file name.
            ChunkNumber++;
        }

        public virtual void SaveChunk(Workbook book)
        {
            string chunckPath = GetReportEntryPath();
            using (FileStream f = new FileStream(chunckPath, FileMode.Create, FileAccess.Write))
            {
                book.Save(f);
            }
            ChunkNumber++;
        }

        /// <summary>
        /// Uses the same naming as GetCurrentDocxName, then makes sure folders exist. If
        /// ReportFileName ends with ReportExtension, its parent folder is created; otherwise
        /// ReportFileName itself is created. Afterwards the folder of the combined path is created,
        /// which covers ReportDir and any folders inside the cleaned name.
        /// </summary>
        public string GetReportEntryPath()
        {
            string reportName = ReportName + ReportExtension;
            if (ChunkNumber > 1)
            {
                int idx = ChunkNumber - 1;
                reportName = ReportName + "-" + idx + ReportExtension;
            }
            string reportNameFileNameRandRemoved = ZipEntry.CleanName(reportName);
            string chunkNameDir = Path.Combine(ReportDir, reportNameFileNameRandRemoved);
            var reportDir = ReportFileName;
            if (ReportFileName.EndsWith(ReportExtension))
            {
                reportDir = Path.GetDirectoryName(ReportFileName);
            }
            if (!Directory.Exists(reportDir))
            {
                Directory.CreateDirectory(reportDir);
            }
            string chunckPath = Path.Combine(ReportFileName, chunkNameDir);
            string targetDir = Path.GetDirectoryName(chunckPath);
            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }
            return chunckPath;
        }

        public virtual void SaveChunk(byte[] report)
        {
            string chunckPath = GetReportEntryPath();
            File.WriteAllBytes(chunckPath, report);
            ChunkNumber++;
        }

        /// <summary>
        /// Writes a standalone file named overrideReportName plus the extension, using the same
        /// folder rules as GetReportEntryPath. ChunkNumber is set to 1 and left there, so a
        /// following plain SaveChunk writes the first chunk's name again.
        /// </summary>
        public virtual void SaveChunk(WordDocument doc, string overrideReportName)
        {
            ChunkNumber = 1;
            byte[] bytes = doc.GetBytes();
            var size = bytes.Length;
            var reportFullName = overrideReportName + ReportExtension;
            string reportNameFileNameRandRemoved = ZipEntry.CleanName(reportFullName);
            string chunkNameDir = Path.Combine(ReportDir, reportNameFileNameRandRemoved);
            var reportDir = ReportFileName;
            if (ReportFileName.EndsWith(ReportExtension))
            {
                reportDir = Path.GetDirectoryName(ReportFileName);
            }
            if (!Directory.Exists(reportDir))
            {
                Directory.CreateDirectory(reportDir);
            }
            string chunckPath = Path.Combine(ReportFileName, chunkNameDir);
            string targetDir = Path.GetDirectoryName(chunckPath);
            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }
            File.WriteAllBytes(chunckPath, bytes); //Don't increment chunk number since this is a specific report with different name
        }

        /// <summary>
        /// Workbook counterpart of the overload above, with the same reset of ChunkNumber to 1.
        /// </summary>
        public virtual void SaveChunk(Workbook book, string overrideReportName)
        {
            ChunkNumber = 1;
            byte[] bytes = book.GetBytes();
            var size = bytes.Length;
            var reportFullName = overrideReportName + ReportExtension;
            string reportNameFileNameRandRemoved = ZipEntry.CleanName(reportFullName);
            string chunkNameDir = Path.Combine(ReportDir, reportNameFileNameRandRemoved);
            var reportDir = ReportFileName;
            if (ReportFileName.EndsWith(ReportExtension))
            {
                reportDir = Path.GetDirectoryName(ReportFileName);
            }
            if (!Directory.Exists(reportDir))
            {
                Directory.CreateDirectory(reportDir);
            }
            string chunckPath = Path.Combine(ReportFileName, chunkNameDir);
            string targetDir = Path.GetDirectoryName(chunckPath);
            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }
            File.WriteAllBytes(chunckPath, bytes); //Don't increment chunk number since this is a specific report with different name
        }

        /// <summary>
        /// Serializes report with protobuf-net to ReportDir combined with ReportName plus
        /// extension. The path does not include ReportFileName, the name is not passed through
        /// CleanName, and no counter changes.
        /// </summary>
        public void SaveChunkToProtobuf<T>(T report)
        {
            string reportName = ReportName + ReportExtension;
            string reportDir = Path.Combine(ReportDir, reportName);
            string targetDir = Path.GetDirectoryName(reportDir);
            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }
            using (FileStream f = new FileStream(reportDir, FileMode.Create, FileAccess.Write))
            {
                Serializer.Serialize<T>(f, report);
            }
        }

        /// <summary>
        /// Writes ReportName + "Partial-" + ChunkNumberPartial + extension, e.g.
        /// "ReportPartial-1.docx" and then "ReportPartial-2.docx", and advances only
        /// ChunkNumberPartial. Unlike GetReportEntryPath, ReportFileName is always created as a
        /// folder.
        /// </summary>
        public void SaveChunkPartial(WordDocument doc)
        {
            byte[] bytes = doc.GetBytes();
            var size = bytes.Length;
            var reportName = ReportName + "Partial-" + ChunkNumberPartial + ReportExtension;
            string reportNameFileNameRandRemoved = ZipEntry.CleanName(reportName);
            string chunkNameDir = Path.Combine(ReportDir, reportNameFileNameRandRemoved);
            if (!Directory.Exists(ReportFileName))
            {
                Directory.CreateDirectory(ReportFileName);
            }
            string chunckPath = Path.Combine(ReportFileName, chunkNameDir);
            string targetDir = Path.GetDirectoryName(chunckPath);
            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }
            File.WriteAllBytes(chunckPath, bytes); //Don't increment chunk number since this is a specific report with different name
            ChunkNumberPartial++;
        }

        /// <summary>
        /// Runs only when ChunkNumber is above 2, which means at least two chunks have been saved.
        /// It reloads chunk 1. Each hyperlink directly inside a top-level paragraph is changed only
        /// if its Anchor is a key in bookmarkidAndTargetDict and the mapped value contains '#'. For
        /// such a link the anchor is cleared and Target is set to that value, which turns an
        /// in-document jump into a link to another chunk file. Values without '#' leave the link as
        /// it was.
        /// </summary>
        public virtual void OverWriteFirstDocxWithCorrectOtherFileBookmarks(Dictionary<string, string> bookmarkidAndTargetDict)
        {
            if (this.ChunkNumber > 2)
            {
                var chunkDocx = new WordDocument(GetFirstDocxFilepath());

                //Check the first table of contents list to see if there are any
                //Links with empty anchors and fill in their target with the target
                //from the bookmark id
                foreach (var element in chunkDocx.GetContentElements())
                {
                    var paragraph = element as Paragraph;
                    if (paragraph != null)
                    {
                        for (int i = 0; i < element.GetContentElements().Count; i++)
                        {
                            var hyperlink = element.GetContentElements()[i] as Hyperlink;
                            if (hyperlink != null)
                            {
                                var linkHyperlink = hyperlink as Hyperlink;
                                if (linkHyperlink.Anchor != null && bookmarkidAndTargetDict.ContainsKey(linkHyperlink.Anchor))
                                {
                                    if (bookmarkidAndTargetDict[linkHyperlink.Anchor].Contains("#"))
                                    {
                                        var newTarget = bookmarkidAndTargetDict[linkHyperlink.Anchor];
                                        linkHyperlink.Anchor = "";
                                        linkHyperlink.Target = newTarget;
                                        element.GetContentElements()[i] = linkHyperlink;
                                    }
                                }
                            }
                        }
                    }
                }

                // The original file is renamed to .temp before the rewrite and deleted only after
                // SaveChunk returns, so a save that fails leaves the old content in the .temp
                // file. SaveChunk increments the counter, so ChunkNumber ends at 2 whatever it was
                // before.
                File.Move(GetFirstDocxFilepath(), GetFirstDocxFilepath() + ".temp");
                //Saving doesn't need the count increments, we are only overwriting the original chunk
                ChunkNumber = 1;
                SaveChunk(chunkDocx);
                File.Delete(GetFirstDocxFilepath() + ".temp");
            }
        }

        /// <summary>
        /// Builds an empty document that takes its page size, header, footer and styles from doc,
        /// so a new chunk looks like the previous one. The first-page header is taken from doc's
        /// regular header and marked as the first-page type.
        /// </summary>
        public virtual WordDocument GetNewDocument(WordDocument doc)
        {
            WordDocument newDoc = new WordDocument();
            var pgSizeNew = doc.Body.Section.PageSize;
            newDoc.Body.Section.PageSize = pgSizeNew;
            newDoc.Body.Footer = doc.Body.Footer;
            newDoc.Body.Header = doc.Body.Header;
            newDoc.Body.FirstPageHeader = doc.Body.Header;
            newDoc.Body.FirstPageHeader.Type = Independentsoft.Office.Word.HeaderFooter.HeaderFooterType.First;
            newDoc.StyleDefinitions = doc.StyleDefinitions;
            return newDoc;
        }
    }
}
