/*
 * Scans files for personal data using country-specific checks and name lists, and collects
 * findings per file until Complete stores them. Initialize loads the static exclusion and name
 * lists, then builds one GdprScanCheck per country-specific file-scan setting. HandleFile routes
 * each file by extension: Word, Excel and PDF files are converted into the shared cp.tmpTxtFile,
 * and each suitable zip entry is moved to cp.tmpZipFile and passed back into HandleFile. Each text
 * stream is split per line into lowercase words that go to every check and to name tracking. The
 * results land in gdprFiles under the reported file name, and Complete writes them to SQLite and
 * then empties the dictionary.
 */
using Ionic.Zip;
using NetworkDetectiveHelper.FileScanner;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Utility;

namespace NetworkDetective.Files
{
    public class GdprDeepFileHandler : IFileHandler
    {
        /// <summary>
        /// Findings are keyed by the reported file name: the disk path, or "archive@entry" for zip
        /// entries. The checks and AnalyzeNames fill it across HandleFile calls, and Complete
        /// empties it.
        /// </summary>
        public Dictionary<string, GdprFile> gdprFiles = new Dictionary<string, GdprFile>();
        public List<string> gdprExcludeFolders = new List<string>();

        private CollectionParameters cp;
        private List<GdprScanCheck> gdprScanChecks = new List<GdprScanCheck>();
        /// <summary>
        /// This cap is used by name tracking and AnalyzeNames, and is passed to each check's
        /// AnalyzeData.
        /// </summary>
        public int maxMatches = 25;

        /// <summary>
        /// Filters zip entries only. doc and xls are not listed, so inside an archive only docx and
        /// xlsx Office files are scanned.
        /// </summary>
        private List<string> wantedExts = new List<string>() { "txt", "xml", "docx", "xlsx", "pdf", "zip" };

        /// <summary>
        /// The static lists are loaded before the checks are built. Each kept setting is cloned so
        /// its check holds its own copy, a setting that fails to clone is skipped, and checks are
        /// initialized only once all are collected.
        /// </summary>
        public void Initialize(SQLiteOutput db, CollectionParameters collectionParameters)
        {
            cp = collectionParameters;

            LoadGdprNumberExcludes();
            LoadGdprNameFiles();

            foreach ( var s in FileScannerHelper.fileScanSettingsList)
            {
                try
                {
                    // Settings without a country do not become checks.
                    if (s.country == "")
                        continue;

                    GdprScanCheck g = new GdprScanCheck();
                    g.fileScanSetting = (FileScanSetting)s.Clone();
                    gdprScanChecks.Add(g);
                }
                catch
                {

                }
            }

            foreach ( var g in gdprScanChecks)
            {
                g.Initialize();
            }
            
        }

        public void HandleDirectory(string directoryPath, SQLiteOutput db)
        {
        }
        /// <summary>
        /// An empty realFileName tells the overload that filePath is the real file, so findings are
        /// reported under filePath itself.
        /// </summary>
        public void HandleFile(string filePath, SQLiteOutput db)
        {
            try
            {
                HandleFile(filePath, "");
            }
            catch
            {
            }
        }

        /// <summary>
        /// realFileName is set only for zip entries, whose content sits in cp.tmpZipFile, so the
        /// extension comes from the entry name. For example, "C:\a\b.zip@docs/x.txt" gives "txt". A
        /// name with no dot yields the whole name lowercased, because LastIndexOf returns -1.
        /// </summary>
        public void HandleFile(string filePath, string realFileName)
        {
            try
            {
                FileInfo fi = new FileInfo(filePath);
                // Oversized files are skipped, and this return also skips the check reset at the
                // end of the method.
                if (fi.Length > DataCollection.fileContentSideExcludeOverBytes)
                    return;

                string ext = "";
                if (string.IsNullOrEmpty(realFileName))
                {
                    ext = fi.Extension.ToLower().Replace(".", "");
                }
                else
                {
                    int pos = realFileName.LastIndexOf(".");
                    ext = realFileName.Substring(pos + 1).ToLower();
                }

                if (ext == "txt" || ext == "xml")
                {
                    CheckForGdprInPlainTextFile(filePath, realFileName);
                }
                else if (ext == "docx" || ext == "doc")
                {
                    CheckForGdprInWordFile(filePath, realFileName);
                }
                else if (ext == "xlsx" || ext == "xls")
                {
                    CheckForGdprInExcelFile(filePath, realFileName);
                }
                else if (ext == "zip" && !cp.SkipZips)
                {
                    // Only zips on disk are opened, because zip entries always arrive with a
                    // non-empty realFileName, so nested archives are not entered.
                    if (realFileName == "")
                        CheckForGdprInZipFile(filePath);
                }
                else if (ext == "pdf" && !cp.SkipPdfs)
                {
                    CheckForGdprInPdfFile(filePath, realFileName);
                }
            }
            catch (Exception  ) { }

            // Check state is per file, so every check is reset after a dispatched scan or a caught
            // exception, before the next file is handled.
            foreach (var g in gdprScanChecks)
                g.Reset();
        }
        /// <summary>
        /// First inserts one row per collected file. Then, in a single transaction, inserts one
        /// gdprEntries row per entry, linked to its file's row id. Failures are swallowed, and
        /// gdprFiles is cleared either way.
        /// </summary>
        public void Complete(int computerId, SQLiteOutput db)
       {
            try
            {
                // When nothing was found, a "<scan ran>" row is stored so the database still shows
                // that the scan ran for this computer.
                if ( gdprFiles.Count < 1 )
                {   // add a marker
                    GdprFile gf = new GdprFile();
                    gf.filename = "<scan ran>";
                    gdprFiles.Add(gf.filename, gf);
                }


                // Row ids are kept in the dictionary's enumeration order. The second loop walks
                // the unchanged gdprFiles again, so idx pairs each file with its own id.
                List<int> gdprFileIds = new List<int>();
                foreach (var f in gdprFiles)
                {
                    int rowId = -1;
                    db.ObjectToDatabase("gdprFiles", f.Value, "computerId", computerId, ref rowId);
                    gdprFileIds.Add(rowId);
                }

                System.Data.SQLite.SQLiteConnection conn = db.GetSqlConnection();
                using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(conn))
                using (System.Data.SQLite.SQLiteTransaction tr = conn.BeginTransaction())
                {
                    int idx = 0;
                    foreach (var f in gdprFiles)
                    {
                        try
                        {
                            GdprFile gf = f.Value;
                            int rowIdDbFiles = gdprFileIds[idx++];

                            // Entries are written only for files whose row id is positive.
                            if ( rowIdDbFiles > 0 )
                            {
                                foreach ( var entry in gf.gdprEntries)
                                {
                                    try
                                    {
                                        GdprEntry ge = entry.Value;
                                        var dic = db.ObjectToDictionary(ge);
                                        dic.Add("computerId", computerId.ToString());
                                        dic.Add("GdprFileId", rowIdDbFiles.ToString());

                                        SQLiteOutput.FieldsToCommand(cmd, "gdprEntries", dic);
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch { }
                    }

                    SQLiteOutput.CommitTransaction(tr);

                    conn?.Close();
                }
            }
            catch { }

            gdprFiles.Clear();
        }
        

        /// <summary>
        /// The temp text file is deleted before conversion, so text left from an earlier file is
        /// not scanned, and again afterwards even if the scan threw. The reported name becomes
        /// realFileName when one is given, so zip entries are recorded under "archive@entry"
        /// instead of the temp path.
        /// </summary>
        private void CheckForGdprInWordFile(string filePath, string realFileName)
        {
            try
            {
                MyUtility.FileDelete(cp.tmpTxtFile);
                OfficeHelper.WordToText(filePath, cp.tmpTxtFile);
                if (!string.IsNullOrEmpty(realFileName))
                {
                    filePath = realFileName;
                }
                CheckForGdprInPlainTextFile(cp.tmpTxtFile, filePath);
            }
            catch
            {
            }
            MyUtility.FileDelete(cp.tmpTxtFile);
        }
        /// <summary>
        /// Same flow as the Word case, with ExcelToText as the converter.
        /// </summary>
        private void CheckForGdprInExcelFile(string filePath, string realFileName)
        {
            try
            {
                MyUtility.FileDelete(cp.tmpTxtFile);
                OfficeHelper.ExcelToText(filePath, cp.tmpTxtFile);
                if (!string.IsNullOrEmpty(realFileName))
                {
                    filePath = realFileName;
                }
                CheckForGdprInPlainTextFile(cp.tmpTxtFile, filePath);
            }
            catch
            {
            }
            MyUtility.FileDelete(cp.tmpTxtFile);
        }

        /// <summary>
        /// Reads filePath but passes realFileName on, so findings are keyed under the reported
        /// name. Open and read errors are swallowed.
        /// </summary>
        private void CheckForGdprInPlainTextFile(string filePath, string realFileName)
        {
            try
            {
                using (StreamReader sr = File.OpenText(filePath))
                {
                    CheckForGdprInSteam(sr, filePath, realFileName);
                }
            }
            catch
            {
            }

        }

        public static List<string> gdprNumberExcludes = new List<string>();

        /// <summary>
        /// Fills the static list from GdprNumberExcludes.txt in the working directory. Lines are
        /// lowercased and trimmed, and blank or repeated lines are dropped. If the file is missing,
        /// the list stays empty.
        /// </summary>
        public static void LoadGdprNumberExcludes()
        {
            gdprNumberExcludes.Clear();

            if (File.Exists(@"GdprNumberExcludes.txt"))
            {
                string[] lines = File.ReadAllLines(@"GdprNumberExcludes.txt");
                foreach (string l in lines)
                {
                    string newL = l.ToLower().Trim();
                    if (newL == "")
                        continue;

                    if (!gdprNumberExcludes.Contains(newL))
                    {
                        gdprNumberExcludes.Add(newL);
                    }
                }
            }
        }

        /// <summary>
        /// Returns each distinct token length in first-seen order; for example, ["ab","cd","efg"]
        /// gives [2, 3].
        /// </summary>
        private List<int> GetTokenLengths(string[] tokens)
        {
            List<int> lengths = new List<int>();

            foreach ( string token in tokens)
            {
                if ( ! lengths.Contains(token.Length))
                {
                    lengths.Add(token.Length);
                }
            }
            return lengths;
        }


        /// <summary>
        /// Reads the stream line by line and feeds each line's words and running offset to every
        /// check and to ProcessNames. Afterwards each check records its findings, then the name
        /// findings are recorded. The trigger term and name offsets are locals, so name tracking
        /// starts fresh for each file.
        /// </summary>
        private void CheckForGdprInSteam(StreamReader sr, string filePath, string realFileName)
        {
            string nameTriggerTerm = "";
            Dictionary<string, int> nameToOffsetMapping = new Dictionary<string, int>();   // to lower->offset

            try
            {
                if (!string.IsNullOrEmpty(realFileName))
                {
                    filePath = realFileName;
                }

                string line = "";
                // Splits on punctuation and angle brackets as well as whitespace, and empty pieces
                // are dropped.
                char[] delims = new char[] { '\n', ',', '.', ' ', '\t', ':', '<', '>' };
                int fileOffset = 0;

                while ((line = sr.ReadLine()) != null)
                {
                    string lineLower = line.ToLower();
                    string[] words = lineLower.Split(delims, StringSplitOptions.RemoveEmptyEntries);

                    foreach ( var g in gdprScanChecks)
                    {
                        try
                        {
                            // A check that throws misses only this line; the other checks and name
                            // tracking still see it.
                            g.ProcessLine(words, lineLower, fileOffset);                           
                        }
                        catch 
                        {
                        }
                    }


                    ProcessNames(words, lineLower, fileOffset, ref nameTriggerTerm, nameToOffsetMapping);

                    // Offsets count characters without line breaks, since ReadLine strips them.
                    // With lines "ab" and "cd", the second line starts at offset 2.
                    fileOffset += lineLower.Length;                    
                }

                // A check that sets breakOut stops the remaining checks and skips the name
                // analysis for this file.
                bool breakOut = false;
                foreach (var g in gdprScanChecks)
                {
                    try
                    {
                        g.AnalyzeData(gdprFiles, filePath, maxMatches, ref breakOut);
                        if (breakOut)
                            break;
                    }
                    catch { }
                }

                if (!breakOut)
                    AnalyzeNames(filePath, nameTriggerTerm, nameToOffsetMapping);

            }
            catch
            {
            }

            nameTriggerTerm = "";
            nameToOffsetMapping.Clear();
        }

        /// <summary>
        /// Each entry within the size limit and with a wanted extension is extracted into
        /// cp.tmpFolder, moved to cp.tmpZipFile, and scanned through HandleFile under
        /// "archive@entry". A failing entry is skipped and the rest continue.
        /// </summary>
        private void CheckForGdprInZipFile(string filePath)
        {
            try
            {
                using (ZipFile zip = new ZipFile(filePath))
                {
                    zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                    foreach (var e in zip)
                    {
                        try
                        {
                            // The limit is tested on the uncompressed size, before anything is
                            // written to disk.
                            if (e.UncompressedSize > DataCollection.fileContentSideExcludeOverBytes)
                                continue;

                            int pos = e.FileName.LastIndexOf(".");
                            string ext = e.FileName.Substring(pos + 1).ToLower();
                            if (!wantedExts.Contains(ext))
                                continue;

                            // Entries whose names resolve outside cp.tmpFolder, such as one
                            // starting with "..\", are not extracted.
                            if (!IsInsideFolder(cp.tmpFolder, e.FileName))
                                continue;

                            // The previous temp file is removed first because FileInfo.MoveTo
                            // throws when the destination already exists.
                            MyUtility.FileDelete(cp.tmpZipFile);
                            e.Extract(cp.tmpFolder);
                            string newFileName = cp.tmpFolder + "\\" + e.FileName;
                            FileInfo fi = new FileInfo(newFileName);
                            fi.MoveTo(cp.tmpZipFile);

                            string realName = filePath + "@" + e.FileName;
                            HandleFile(cp.tmpZipFile, realName);
                        }
                        catch
                        {
                        }
                    }
                    MyUtility.FileDelete(cp.tmpZipFile);
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Resolves the entry against the base folder and checks that the result still lies under
        /// it. With folder "C:\tmp", "docs/a.txt" resolves to "C:\tmp\docs\a.txt" and passes, while
        /// "..\a.txt" resolves to "C:\a.txt" and fails. The added trailing separator keeps
        /// "C:\tmpX" from matching, and an empty folder means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string folder, string entryName)
        {
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(Path.Combine(baseDir, entryName));
            return target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same flow as the Word case, with PdfHelper.PdfToText as the converter. It is only
        /// reached when cp.SkipPdfs is off.
        /// </summary>
        private void CheckForGdprInPdfFile(string filePath, string realFileName)
        {
            try
            {
                MyUtility.FileDelete(cp.tmpTxtFile);
                PdfHelper.PdfToText(filePath, cp.tmpTxtFile);
                if (!string.IsNullOrEmpty(realFileName))
                {
                    filePath = realFileName;
                }
                CheckForGdprInPlainTextFile(cp.tmpTxtFile, filePath);
            }
            catch
            {
        }
            MyUtility.FileDelete(cp.tmpTxtFile);
        }

        /// <summary>
        /// Static lists shared by all instances: name words to look for, and trigger words that
        /// must also appear before any names are recorded.
        /// </summary>
        public static List<string> nameList = new List<string>();
        public static List<string> nameTriggers = new List<string>();

        /// <summary>
        /// Reloaded on every Initialize, replacing the previous lists.
        /// </summary>
        public static void LoadGdprNameFiles()
        {
            nameList.Clear();
            nameTriggers.Clear();

            nameList = Utility.MyUtility.FileToList("file-scanner-names.txt",true);
            nameTriggers = Utility.MyUtility.FileToList("file-scanner-name-triggers.txt",true);
        }

        /// <summary>
        /// The first trigger from nameTriggers found as a whole word of a line is kept for the rest
        /// of the file. Each pass of the outer loop then maps at most one name from nameList that
        /// is a whole word of the line and not yet mapped, so one line can add up to as many names
        /// as it has words.
        /// </summary>
        private void ProcessNames(string[] words, string lineLower, int currentIndex, ref string nameTriggerTerm, Dictionary<string, int> nameToOffsetMapping)
        {
            try
            {
                List<string> wordsList = new List<string>(words);

                foreach (string w in words)
                {
                    if (nameTriggerTerm == "")
                    {
                        foreach (string checkFor in nameTriggers)
                        {
                            if (wordsList.Contains(checkFor))
                            {
                                nameTriggerTerm = checkFor;
                                break;
                            }
                        }
                    }

                    foreach (string checkFor in nameList)
                    {
                        if (wordsList.Contains(checkFor))
                        {
                            if (!nameToOffsetMapping.ContainsKey(checkFor))
                            {
                                // The offset is the name's first occurrence in the line, which may
                                // fall inside a longer word, plus the line's start offset.
                                int pos = lineLower.IndexOf(checkFor);
                                nameToOffsetMapping.Add(checkFor, pos + currentIndex);
                                break;
                            }
                        }
                    }

                    // The line stops being scanned once a trigger is known and maxMatches names
                    // are mapped. Without a trigger, the mapping keeps growing.
                    if (nameTriggerTerm != "" && nameToOffsetMapping.Count >= maxMatches)
                    {
                        break;
                    }
                }
            }
            catch
            {
            }
       }

        /// <summary>
        /// Records name findings only if a trigger term was seen and at least one name was mapped.
        /// An existing GdprFile from a check is reused; otherwise one is created with the file's
        /// times. For zip entries, the "archive@entry" name is not a file on disk, so those times
        /// are whatever FileInfo reports for a missing file.
        /// </summary>
        private void AnalyzeNames(string filePath, string nameTriggerTerm, Dictionary<string, int> nameToOffsetMapping)
        {
            try
            {
                if (nameTriggerTerm == "" || nameToOffsetMapping.Count == 0)
                {
                    return;
                }


                GdprFile gf = null;
                if (!gdprFiles.ContainsKey(filePath))
                {
                    FileInfo fi2 = new FileInfo(filePath);
                    gf = new GdprFile();
                    gf.filename = filePath;
                    gf.accessTime = fi2.LastAccessTime.ToString();
                    gf.createdTime = fi2.CreationTime.ToString();
                    gf.modifiedTime = fi2.LastWriteTime.ToString();
                    gdprFiles.Add(filePath, gf);
                }
                else
                {
                    gf = gdprFiles[filePath];
                }

                foreach (var e in nameToOffsetMapping)
                {
                    GdprEntry ge = new GdprEntry();
                    // Name findings carry an empty country and the file's single trigger term.
                    ge.country = "";
                    ge.triggerTerm = nameTriggerTerm;
                    ge.matchValue = e.Key;

                    ge.offset = e.Value;
                    gf.gdprEntries.Add(ge.offset, ge);

                    // The cap counts every entry of the file, including those a check added
                    // earlier.
                    if ( gf.gdprEntries.Count >= maxMatches )
                        break;
                }
            }
            catch
            {
            }
        }




        /// <summary>
        /// Lowercases and deduplicates the words, then drops those shorter than minWordLen and any
        /// containing a double quote or '='. With minWordLen 3, ["Main","main","x=yz","ab"] gives
        /// ["main"].
        /// </summary>
        public static string[] NarrowDownWords(string[] words, int minWordLen)
        {
            List<string> excludes = new List<string>() { "\"", "=" };
            List<string> goodWords = new List<string>();

            string[] lowerWords = words.ToList().ConvertAll(low => low.ToLower()).Distinct().ToArray();
            foreach (string w in lowerWords)
            {
                if (w.Length < minWordLen)
                    continue;

                if (excludes.Any(f => w.Contains(f)))
                    continue;

                goodWords.Add(w);
            }

            return goodWords.ToArray();
        }
    }
}
