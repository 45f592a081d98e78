/*
 * Flags files that look medical, either by an extension in hipaaMedicalDocExts or by content
 * patterns, and keeps any matched terms with them. Initialize loads three static pattern lists
 * from text files in the working directory. HandleFile drops oversized files and excluded
 * extensions, then dispatches by extension. Text is read directly, while Word, Excel and PDF files
 * are converted into the shared cp.tmpTxtFile, and zip entries are extracted to cp.tmpZipFile and
 * fed back into HandleFile under "archive@entry" names. CheckForHipaaInSteam gathers matches
 * through GetMatchingContentsOrTerms and keeps a MyHipaaMedicalFile for each hit, and Complete
 * inserts these in one transaction.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Utility;

namespace NetworkDetective.Files
{
    public class HipaaDeepFileHandler: IFileHandler
    {
       /// <summary>
       /// Hits accumulate across HandleFile calls. Complete writes them but does not clear the
       /// list.
       /// </summary>
       private List<MyHipaaMedicalFile> hipaaMedicalFiles = new List<MyHipaaMedicalFile>();

        private CollectionParameters cp;

        /// <summary>
        /// Extensions rejected in HandleFile before any dispatch, compared without the dot.
        /// </summary>
        public static List<string> hipaaMedicalDocExcludeExts = new List<string>(new string[]
        {
            "jpg", "gif", "iso", "png", "exe", "cab", "msi", "dll", "pst", "ost", "sys", "yuvx", "wmv", "avi", "vdi", "js","bin","mp3", "mp4", "mov", "arf", "flv", "swf",
            "m2p", "mpg", "f4v", "mpeg", "vhd", "vhdx", "mts"
        });

        /// <summary>
        /// Extensions that mark a file as medical by name alone; zip entries with these extensions
        /// also pass the entry filter.
        /// </summary>
        public static List<string> hipaaMedicalDocExts = new List<string>(new string[]
       {
            "nii","nii.gz","gii","brik","head","mgh","mgz","sdm","mnc","cbf","ebf","cbfx","ebfx"
       });

        /// <summary>
        /// Content patterns: keys of exactly three characters must match a whole word, and longer
        /// keys match anywhere in a line.
        /// </summary>
        public static List<string> hipaaContentsKeys = new List<string>();

        public void Initialize(SQLiteOutput db, CollectionParameters collectionParameters)
        {
            cp = collectionParameters;
            LoadHipaaContentsPatterns();
            LoadHipaaTermsWholeWords();
            LoadHipaaTermsStartsWith();
        }


        /// <summary>
        /// Builds a new list from hipaaContentsPatterns.txt, lowercased and trimmed, with blank and
        /// repeated lines dropped. A missing file leaves the list empty. Because a new list is
        /// assigned rather than the old one cleared, code still holding the old list keeps its
        /// contents.
        /// </summary>
        public static void LoadHipaaContentsPatterns()
        {
            hipaaContentsKeys = new List<string>();

            if (File.Exists(@"hipaaContentsPatterns.txt"))
            {
                string[] lines = File.ReadAllLines(@"hipaaContentsPatterns.txt");

                foreach (string l in lines)
                {
                    string newL = l.ToLower().Trim();
                    if (newL == "")
                        continue;

                    if (!hipaaContentsKeys.Contains(newL))
                    {
                        hipaaContentsKeys.Add(newL);
                    }
                }
            }
        }

        public static List<string> hipaaTermsWholeWordKeys = new List<string>();


        /// <summary>
        /// Same loading rules, for keys that must appear as whole words.
        /// </summary>
        public static void LoadHipaaTermsWholeWords()
        {
            hipaaTermsWholeWordKeys = new List<string>();

            if (File.Exists(@"hipaaTermsWholeWords.txt"))
            {
                string[] lines = File.ReadAllLines(@"hipaaTermsWholeWords.txt");

                foreach (string l in lines)
                {
                    string newL = l.ToLower().Trim();
                    if (newL == "")
                        continue;

                    if (!hipaaTermsWholeWordKeys.Contains(newL))
                    {
                        hipaaTermsWholeWordKeys.Add(newL);
                    }
                }
            }
        }


        public static List<string> hipaaTermsStartsWithKeys = new List<string>();


        /// <summary>
        /// Same loading rules, for keys that are matched where a word begins.
        /// </summary>
        public static void LoadHipaaTermsStartsWith()
        {
            hipaaTermsStartsWithKeys = new List<string>();

            if (File.Exists(@"hippaTermsStartsWith.txt"))
            {
                string[] lines = File.ReadAllLines(@"hippaTermsStartsWith.txt");

                foreach (string l in lines)
                {
                    string newL = l.ToLower().Trim();
                    if (newL == "")
                        continue;

                    if (!hipaaTermsStartsWithKeys.Contains(newL))
                    {
                        hipaaTermsStartsWithKeys.Add(newL);
                    }
                }
            }
        }



        /// <summary>
        /// An empty realFileName means filePath is the real file.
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

        public void HandleFile(string filePath, string realFileName)
        {
            try
            {
                FileInfo fi = new FileInfo(filePath);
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

                if (hipaaMedicalDocExcludeExts.Contains(ext))
                    return;

                string dirName = Path.GetDirectoryName(filePath).ToLower();
                // Patch files under C:\Windows\Installer are skipped.
                if ((dirName.ToLower().StartsWith(@"c:\windows\installer") && ext == "msp"))
                    return;

                if (ext == "txt" || ext == "xml")
                {
                    CheckForHipaaInPlainTextFile(filePath, realFileName);
                }
                else if (ext == "docx" || ext == "doc")
                {
                    CheckForHipaaInWordFile(filePath, realFileName);
                }
                else if (ext == "xlsx" || ext == "xls")
                {
                    CheckForHipaaInExcelFile(filePath, realFileName);
                }
                else if (ext == "zip" && !cp.SkipZips)
                {
                    // Only zips on disk are opened; entries arrive with realFileName set, so
                    // nested archives are not entered.
                    if (realFileName == "")
                        CheckForHipaaInZipFile(filePath);
                }
                else if (ext == "pdf")
                {
                    // Unlike zips, PDFs have no skip switch in this handler.
                    CheckForHipaaInPdfFile(filePath, realFileName);
                }
            }
            catch (Exception ) { return; }
        }

        /// <summary>
        /// Deletes the temp text file before and after conversion, and reports zip entries under
        /// realFileName instead of the temp path.
        /// </summary>
        private void CheckForHipaaInWordFile(string filePath, string realFileName)
        {
            try
            {
                MyUtility.FileDelete(cp.tmpTxtFile);
                OfficeHelper.WordToText(filePath, cp.tmpTxtFile);
                if (!string.IsNullOrEmpty(realFileName))
                {
                    filePath = realFileName;
                }
                CheckForHipaaInPlainTextFile(cp.tmpTxtFile, filePath);
            }
            catch
            {
            }
            MyUtility.FileDelete(cp.tmpTxtFile);
        }
        /// <summary>
        /// Same flow as the Word case, with ExcelToText as the converter.
        /// </summary>
        private void CheckForHipaaInExcelFile(string filePath, string realFileName)
        {
            try
            {
                MyUtility.FileDelete(cp.tmpTxtFile);
                OfficeHelper.ExcelToText(filePath, cp.tmpTxtFile);
                if (!string.IsNullOrEmpty(realFileName))
                {
                    filePath = realFileName;
                }
                CheckForHipaaInPlainTextFile(cp.tmpTxtFile, filePath);
            }
            catch
            {
            }
            MyUtility.FileDelete(cp.tmpTxtFile);
        }

        /// <summary>
        /// Opens filePath but passes the reported name on; errors are swallowed.
        /// </summary>
        private void CheckForHipaaInPlainTextFile(string filePath, string realFileName)
        {
            try
            {
                using (StreamReader sr = File.OpenText(filePath))
                {
                    CheckForHipaaInSteam(sr, filePath, realFileName);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// The extension is taken from the reported name, so zip entries are judged by their entry
        /// name. A file is kept if its extension is medical or any content pattern matched. Terms
        /// alone never keep a file, but they are attached when it is kept.
        /// </summary>
        public void CheckForHipaaInSteam(StreamReader sr, string filePath, string realFileName)
        {
            try
            {
                if (!string.IsNullOrEmpty(realFileName))
                {
                    filePath = realFileName;
                }

                FileInfo fi = new FileInfo(filePath);

                string ext = fi.Extension.ToLower();
                ext = ext.Replace(".", "");

                bool matchedMedicalExt = false;
                bool matchedContents = false;

                if (hipaaMedicalDocExts.Contains(ext))
                {
                    matchedMedicalExt = true;
                }

                // If reading throws, tokenMatches stays an empty dictionary and matchedContents
                // stays false.
                Dictionary<string, List<string>> tokenMatches = new Dictionary<string, List<string>>();
                try
                {
                    tokenMatches = GetMatchingContentsOrTerms(sr);
                    matchedContents = tokenMatches.ContainsKey("CONTENTS") && tokenMatches["CONTENTS"].Count > 0;

                }
                catch (Exception ) 
                {

                }

                if (matchedMedicalExt || matchedContents)
                {
                    MyHipaaMedicalFile mhmf = new MyHipaaMedicalFile();
                    mhmf.Filename = filePath;
                    if (matchedMedicalExt)
                        mhmf.MatchingExtension = ext;

                    mhmf.MatchingContents = tokenMatches["CONTENTS"];

                    // add any terms found to the terms list
                    if (tokenMatches.ContainsKey("WHOLEWORDTERMS") && tokenMatches["WHOLEWORDTERMS"].Count > 0)
                    {
                        mhmf.MatchingTerms.AddRange(tokenMatches["WHOLEWORDTERMS"]);
                    }

                    if (tokenMatches.ContainsKey("STARTSWITHTERMS") && tokenMatches["STARTSWITHTERMS"].Count > 0)
                    {
                        mhmf.MatchingTerms.AddRange(tokenMatches["STARTSWITHTERMS"]);
                    }


                    hipaaMedicalFiles.Add(mhmf);
                }
            }
            catch (Exception ) { return; }
        }


        /// <summary>
        /// Returns three lists keyed "CONTENTS", "WHOLEWORDTERMS" and "STARTSWITHTERMS", filled
        /// from the rest of the stream. A key is added once per line it matches, so a key found on
        /// several lines appears several times and raises the counts stored by Complete.
        /// </summary>
        private Dictionary<string, List<string>> GetMatchingContentsOrTerms(StreamReader sr)
        {
            Dictionary<string, List<string>> matches = new Dictionary<string, List<string>>();
            matches.Add("CONTENTS", new List<string>());
            matches.Add("WHOLEWORDTERMS", new List<string>());
            matches.Add("STARTSWITHTERMS", new List<string>());

            char[] delims = new char[] { '\n', ',', '.', ' ', ':', '<', '>' };

            string line = "";

            while ((line = sr.ReadLine()) != null)
            {
                string lineLower = line.ToLower();

                // Empty pieces are kept and tab is not a delimiter. An empty piece never equals a
                // loaded key, because blank keys are dropped at load.
                string[] words = lineLower.Split(delims);

                foreach (string key in hipaaContentsKeys)
                {
                    // For example, key "abc" matches the line "x abc, y" but not "abcd".
                    if (key.Length == 3)    // match only whole words
                    {
                        if (words.Contains(key))
                        {
                            matches["CONTENTS"].Add(key);
                        }
                    }
                    else if (lineLower.IndexOf(key) >= 0)
                    {
                        matches["CONTENTS"].Add(key);
                    }
                }

                foreach (string key in hipaaTermsWholeWordKeys)
                {
                    if (words.Contains(key))
                    {
                        matches["WHOLEWORDTERMS"].Add(key);
                    }
                }

                foreach (string key in hipaaTermsStartsWithKeys)
                {
                    // The key must follow a space, so a key at the very start of a line is not
                    // found. Only its first such occurrence per line is looked at.
                    int offset = lineLower.IndexOf(" " + key);
                    if (offset >= 0)
                    {
                        string keyMatch = lineLower.Substring(offset);
                        string[] keyMatchWords = keyMatch.Split(delims);
                        if (keyMatchWords.Length > 0)
                        {
                            matches["STARTSWITHTERMS"].Add(keyMatchWords[0]);
                        }
                    }
                }
            }

            return matches;
        }



        /// <summary>
        /// Inserts one hipaaDeepMedicalFiles row per kept file in a single transaction. With no
        /// hits, nothing is written, not even a marker row.
        /// </summary>
        public void Complete(int computerId, SQLiteOutput db)
        {
            if (hipaaMedicalFiles.Count < 1)
            {
                // no data collected to note that we completed scan.				
                return;
            }

            System.Data.SQLite.SQLiteConnection conn = db.GetSqlConnection();
            using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(conn))
            using (System.Data.SQLite.SQLiteTransaction tr = conn.BeginTransaction())
            {
                foreach (MyHipaaMedicalFile f in hipaaMedicalFiles)
                {
                    try
                    {
                        // Triggers are the content matches followed by the terms, comma-joined.
                        // Contents ["a","b"] with terms ["c"] give "a,b,c"; with no contents the
                        // result starts with a comma, as in ",c".
                        System.Text.StringBuilder allTriggers = new System.Text.StringBuilder();

                        if (f.MatchingContents != null)
                            allTriggers.Append(string.Join(",", f.MatchingContents.ToArray()));

                        if (f.MatchingTerms != null && f.MatchingTerms.Count > 0)
                        {
                            allTriggers.Append(",").Append(string.Join(",", f.MatchingTerms.ToArray()));
                        }


                        string sql = "insert into hipaaDeepMedicalFiles ( computerId, filename, MatchingExtension, matchingTriggers, contentWordsCount, termWordsCount) values (@computerId, @filename, @matchingExtension, @matchingTriggers, @contentWordsCount, @termWordsCount )";
                        cmd.CommandText = sql;
                        // One command is reused for every row, so its parameters are cleared
                        // before each insert. A failing row is skipped and the others still
                        // commit.
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@computerId", computerId);
                        cmd.Parameters.AddWithValue("@filename", f.Filename ?? "");
                        cmd.Parameters.AddWithValue("@matchingExtension", f.MatchingExtension ?? "");
                        cmd.Parameters.AddWithValue("@matchingTriggers", allTriggers.ToString());
                        cmd.Parameters.AddWithValue("@contentWordsCount", f.MatchingContents.Count);
                        cmd.Parameters.AddWithValue("@termWordsCount", f.MatchingTerms.Count);
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ) { continue; }
                }

                SQLiteOutput.CommitTransaction(tr);
            }

            conn?.Close();
        }

        public void HandleDirectory(string directoryPath, SQLiteOutput db)
        {
        }

        /// <summary>
        /// Zip entry filter; medical extensions are accepted as well, as checked at the entry loop.
        /// </summary>
        private List<string> wantedExts = new List<string>() { "txt", "xml", "docx", "xlsx", "pdf","zip" };

        /// <summary>
        /// Extracts each entry within the size limit and with an accepted extension into
        /// cp.tmpFolder, moves it to cp.tmpZipFile, and scans it under "archive@entry". The temp
        /// file is deleted after each entry, and a failing entry is skipped.
        /// </summary>
        private void CheckForHipaaInZipFile(string filePath)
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
                            if (e.UncompressedSize > DataCollection.fileContentSideExcludeOverBytes)
                                continue;

                            int pos = e.FileName.LastIndexOf(".");
                            string ext = e.FileName.Substring(pos + 1).ToLower();
                            if (!wantedExts.Contains(ext) && !hipaaMedicalDocExts.Contains(ext))
                                continue;

                            if (!IsInsideFolder(cp.tmpFolder, e.FileName))
                                continue;

                            MyUtility.FileDelete(cp.tmpZipFile);
                            e.Extract(cp.tmpFolder);
                            string newFileName = cp.tmpFolder + "\\" + e.FileName;
                            FileInfo fi = new FileInfo(newFileName);
                            fi.MoveTo(cp.tmpZipFile);

                            string realName = filePath + "@" + e.FileName;
                            HandleFile(cp.tmpZipFile, realName);
                            MyUtility.FileDelete(cp.tmpZipFile);
                        }
                        catch (Exception ) {  continue; }
                    }
                }
            }
            catch (Exception ) 
            {

            }
        }


        /// <summary>
        /// The entry must resolve under cp.tmpFolder; "..\a.txt" is rejected, and the trailing
        /// separator keeps a sibling folder with a longer name from matching.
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
        /// Same flow as the Word case, with PdfHelper.PdfToText as the converter.
        /// </summary>
        private void CheckForHipaaInPdfFile(string filePath, string realFileName)
        {
            try
            {
                MyUtility.FileDelete(cp.tmpTxtFile);
                PdfHelper.PdfToText(filePath, cp.tmpTxtFile);
                if (!string.IsNullOrEmpty(realFileName))
                {
                    filePath = realFileName;
                }
                CheckForHipaaInPlainTextFile(cp.tmpTxtFile, filePath);
            }
            catch
            {
            }
            MyUtility.FileDelete(cp.tmpTxtFile);
        }

    }
}
