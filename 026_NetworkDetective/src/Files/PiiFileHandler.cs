/*
 * Scans files for likely US personal data (Social Security numbers, dates of birth, driver's
 * license numbers and nine-digit bank routing numbers) and stores the matches in a SQLite table.
 * Initialize builds the per-state license patterns and an empty result map. HandleFile then picks
 * a reader by extension: text is read directly, Word, Excel and PDF go through a temp text file,
 * and zip entries are extracted one at a time. All text reaches GetPossiblePiiTerms, which
 * extracts a category only near one of its keywords. Complete inserts the accumulated findings in
 * one transaction. Errors are swallowed throughout.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.DirectoryServices.ActiveDirectory;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Text;
using System.Text.RegularExpressions;
using Utility;

namespace NetworkDetective.Files
{
    /// <summary>
    /// Initialize must run before HandleFile. The regex table, result map and collection parameters
    /// it sets are used by the scan, and a missing one makes the scan fail inside a catch with
    /// nothing recorded.
    /// </summary>
    public class PiiFileHandler : IFileHandler
    {
        /// <summary>
        /// Extensions, lowercase and without the dot, whose files are skipped before any reading.
        /// HandleFile lowercases the extension before comparing against this list.
        /// </summary>
        private List<string> piiDocExcludeExts = new List<string>()
        {
            "jpg",
            "gif",
            "iso",
            "png",
            "exe",
            "cab",
            "msi",
            "dll",
            "pst",
            "ost",
            "sys",
            "yuvx",
            "wmv",
            "avi",
            "vdi",
            "js",
            "bin",
            "mp3",
            "mp4",
            "mov",
            "arf",
            "flv",
            "swf",
            "m2p",
            "mpg",
            "f4v",
            "mpeg",
            "vhd",
            "vhdx",
            "mts"
        };
        /// <summary>
        /// Trigger phrases per category, matched against the lowercased line by GetPhraseIndex.
        /// GetDl also compares the token before a candidate against dlKeywords.
        /// </summary>
        private List<string> dobKeywords = new List<string>() { "dob", "d.o.b.", "date of birth", "birth date" };
        private List<string> ssnKeywords = new List<string>() { "ssn", "social security number", "ss number", "social security account", "social security account number" };
        private List<string> dlKeywords = new List<string>() { "dl number", "drivers license #", "drivers license", "dl #", "dl#", "driver license", "dl no." };
        private List<string> achKeywords = new List<string>() { "bank account", "bank acct", "acct no", "account number" };
        /// <summary>
        /// Token lengths each extractor accepts. GetPossiblePiiTerms uses them as a quick gate, so
        /// an extractor runs only when the line has a token of a fitting length. For SSN, 9 is bare
        /// digits and 11 is the ddd-dd-dddd form.
        /// </summary>
        private List<int> ssnLengths = new List<int>() { 9, 11 };
        private List<int> dobLengths = new List<int>() { 8, 10 };
        private List<int> achLengths = new List<int>() { 9 };
        /// <summary>
        /// Tokens outside 7 to 16 characters are never tried against the state patterns, even where
        /// a pattern accepts shorter numbers.
        /// </summary>
        private List<int> dlLengths = new List<int>() { 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
        /// <summary>
        /// Maps a two-letter code to an anchored regex for its license format. It is filled in
        /// Initialize and is null until then.
        /// </summary>
        private Dictionary<string, string> stateRegexCodes;
        /// <summary>
        /// Findings keyed first by reported path (the real path, or zipPath@entryName for zip
        /// entries) and then by category (SSN, DOB, DL or ACH). Each list is free of duplicates.
        /// Only files with at least one finding are added, and Complete reads this map.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<string>>> scanResults;
        private CollectionParameters cp;
        private DateTime startTime = DateTime.Now;
        private DateTime endTime = DateTime.Now;

        /// <summary>
        /// Stores the parameters, resets the start time and creates fresh regex and result maps, so
        /// calling it again discards earlier findings. The db argument is not used here; the table
        /// is created in Complete.
        /// </summary>
        public void Initialize(SQLiteOutput db, CollectionParameters collectionParameters)
        {
            cp = collectionParameters;
            startTime = DateTime.Now;
            stateRegexCodes = new Dictionary<string, string>();
            scanResults = new Dictionary<string, Dictionary<string, List<string>>>();
            stateRegexCodes.Add("AL", "^[0-9]{1,7}$");
            stateRegexCodes.Add("AK", "^[0-9]{1,7}$");
            stateRegexCodes.Add("AZ", "(^[A-Z]{1}[0-9]{1,8}$)|(^[A-Z]{2}[0-9]{2,5}$)|(^[0-9]{9}$)");
            stateRegexCodes.Add("AR", "^[0-9]{4,9}$");
            stateRegexCodes.Add("CA", "^[A-Z]{1}[0-9]{7}$");
            stateRegexCodes.Add("CO", "(^[0-9]{9}$)|(^[A-Z]{1}[0-9]{3,6}$)|(^[A-Z]{2}[0-9]{2,5}$)");
            stateRegexCodes.Add("CT", "^[0-9]{9}$");
            stateRegexCodes.Add("DE", "^[0-9]{1,7}$");
            stateRegexCodes.Add("DC", "(^[0-9]{7}$)|(^[0-9]{9}$)");
            stateRegexCodes.Add("FL", "^[A-Z]{1}[0-9]{12}$");
            stateRegexCodes.Add("GA", "^[0-9]{7,9}$");
            stateRegexCodes.Add("GU", "^[A-Z]{1}[0-9]{14}$");
            stateRegexCodes.Add("HI", "(^[A-Z]{1}[0-9]{8}$)|(^[0-9]{9}$)");
            stateRegexCodes.Add("ID", "(^[A-Z]{2}[0-9]{6}[A-Z]{1}$)|(^[0-9]{9}$)");
            stateRegexCodes.Add("IL", "^[A-Z]{1}[0-9]{11,12}$");
            stateRegexCodes.Add("IN", "(^[A-Z]{1}[0-9]{9}$)|(^[0-9]{9,10}$)");
            stateRegexCodes.Add("IA", "^([0-9]{9}|([0-9]{3}[A-Z]{2}[0-9]{4}))$");
            stateRegexCodes.Add("KS", "(^([A-Z]{1}[0-9]{1}){2}[A-Z]{1}$)|(^[A-Z]{1}[0-9]{8}$)|(^[0-9]{9}$)");
            stateRegexCodes.Add("KY", "(^[A-Z]{1}[0-9]{8,9}$)|(^[0-9]{9}$)");
            stateRegexCodes.Add("LA", "^[0-9]{1,9}$");
            stateRegexCodes.Add("ME", "(^[0-9]{7,8}$)|(^[0-9]{7}[A-Z]{1}$)");
            stateRegexCodes.Add("MD", "^[A-Z]{1}[0-9]{12}$");
            stateRegexCodes.Add("MA", "(^[A-Z]{1}[0-9]{8}$)|(^[0-9]{9}$)");
            stateRegexCodes.Add("MI", "(^[A-Z]{1}[0-9]{10}$)|(^[A-Z]{1}[0-9]{12}$)");
            stateRegexCodes.Add("MN", "^[A-Z]{1}[0-9]{12}$");
            stateRegexCodes.Add("MS", "^[0-9]{9}$");
            stateRegexCodes.Add("MO", "(^[A-Z]{1}[0-9]{5,9}$)|(^[A-Z]{1}[0-9]{6}[R]{1}$)|(^[0-9]{8}[A-Z]{2}$)|(^[0-9]{9}[A-Z]{1}$)|(^[0-9]{9}$)");
            stateRegexCodes.Add("MT", "(^[A-Z]{1}[0-9]{8}$)|(^[0-9]{13}$)|(^[0-9]{9}$)|(^[0-9]{14}$)");
            stateRegexCodes.Add("NE", "^[0-9]{1,7}$");
            stateRegexCodes.Add("NV", "(^[0-9]{9,10}$)|(^[0-9]{12}$)|(^[X]{1}[0-9]{8}$)");
            stateRegexCodes.Add("NH", "^[0-9]{2}[A-Z]{3}[0-9]{5}$");
            stateRegexCodes.Add("NJ", "^[A-Z]{1}[0-9]{14}$");
            stateRegexCodes.Add("NM", "^[0-9]{8,9}$");
            stateRegexCodes.Add("NY", "(^[A-Z]{1}[0-9]{7}$)|(^[A-Z]{1}[0-9]{18}$)|(^[0-9]{8}$)|(^[0-9]{9}$)|(^[0-9]{16}$)|(^[A-Z]{8}$)");
            stateRegexCodes.Add("NC", "^[0-9]{1,12}$");
            stateRegexCodes.Add("ND", "^[0-9]{1,12}$");
            stateRegexCodes.Add("OH", "(^[A-Z]{1}[0-9]{4,8}$)|(^[A-Z]{2}[0-9]{3,7}$)|(^[0-9]{8}$)");
            stateRegexCodes.Add("OK", "(^[A-Z]{1}[0-9]{9}$)|(^[0-9]{9}$)");
            stateRegexCodes.Add("OR", "^[0-9]{1,9}$");
            stateRegexCodes.Add("PA", "^[0-9]{8}$");
            stateRegexCodes.Add("PR", "(^[0-9]{9}$)|(^[0-9]{5,7}$)");
            stateRegexCodes.Add("RI", "^([0-9]{7}$)|(^[A-Z]{1}[0-9]{6}$)");
            stateRegexCodes.Add("SC", "^[0-9]{5,11}$");
            stateRegexCodes.Add("SD", "(^[0-9]{6,10}$)|(^[0-9]{12}$)");
            stateRegexCodes.Add("TN", "^[0-9]{7,9}$");
            stateRegexCodes.Add("TX", "^[0-9]{7,8}$");
            stateRegexCodes.Add("UT", "^[0-9]{4,10}$");
            stateRegexCodes.Add("VT", "(^[0-9]{8}$)|(^[0-9]{7}[A]$)");
            stateRegexCodes.Add("VA", "(^[A-Z]{1}[0-9]{8,11}$)|(^[0-9]{9}$)");
            // The lookahead fixes the total length at 12. It is followed by one to seven letters
            // and then letters, digits or asterisks. GetDl also tries this pattern alone for
            // 12-character tokens that fail its digit test.
            stateRegexCodes.Add("WA", "^(?=.{12}$)[A-Z]{1,7}[A-Z0-9\\*]{4,11}$");
            stateRegexCodes.Add("WV", "(^[0-9]{7}$)|(^[A-Z]{1,2}[0-9]{5,6}$)");
            stateRegexCodes.Add("WI", "^[A-Z]{1}[0-9]{13}$");
            stateRegexCodes.Add("WY", "^[0-9]{9,10}$");
        }

        /// <summary>
        /// Extensions a zip entry must have to be extracted. Unlike the dispatch in HandleFile, doc
        /// and xls entries are not listed, so they are skipped.
        /// </summary>
        private List<string> wantedExts = new List<string>()
        {
            "txt",
            "xml",
            "docx",
            "xlsx",
            "pdf",
            "zip"
        };

        /// <summary>
        /// Looks for a piiFiles table in sqlite_master. Any query error counts as absent, which
        /// makes Complete try to create the table.
        /// </summary>
        private bool ContainsPiiTable(SQLiteOutput db)
        {
            bool res = false;
            try
            {
                string tableExists = "SELECT name FROM sqlite_master WHERE type='table' AND name='piiFiles';";
                using (System.Data.DataTable dt = db.GetDataTable(tableExists))
                {
                    if (dt.Rows.Count > 0)
                    {
                        return true;
                    }
                }
            }
            catch (System.Exception)
            {

            }
            return res;
        }

        /// <summary>
        /// Schema: an integer id key, the computer id, the reported file name, the category label
        /// and the matched text. Errors, such as the table already existing, are ignored.
        /// </summary>
        private void CreatePiiTable(SQLiteOutput db)
        {
            try
            {
                StringBuilder tableSql = new StringBuilder();
                tableSql.Append("CREATE TABLE piiFiles (id INTEGER PRIMARY KEY NOT NULL,");
                tableSql.Append("computerId INTEGER NOT NULL,");
                tableSql.Append("filename TEXT,");
                tableSql.Append("piiType TEXT,");
                tableSql.Append("pii TEXT);");

                db.ExecuteNonQuery(tableSql.ToString());
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Writes every collected finding to piiFiles, one row per finding, then closes the
        /// connection taken from db. It belongs after all HandleFile calls. scanResults is not
        /// cleared here, so a second call would insert the same rows again.
        /// </summary>
        public void Complete(int computerId, SQLiteOutput db)
        {
            endTime = DateTime.Now;
            TimeSpan tsScanTime = new TimeSpan(endTime.Ticks - startTime.Ticks);

            if (!ContainsPiiTable(db))
            {
                CreatePiiTable(db);
            }

            SQLiteConnection conn = db.GetSqlConnection();
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                // One transaction wraps all inserts so they commit together. A failing insert is
                // skipped by its own catch, and the rest still commit.
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    foreach (string filePath in scanResults.Keys)
                    {
                        var piiTermResults = scanResults[filePath];
                        foreach (string type in piiTermResults.Keys)
                        {
                            var findings = piiTermResults[type];
                            if (findings.Count > 0)
                            {
                                foreach (string finding in findings)
                                {
                                    string insert = "insert into piifiles ( computerId,filename,piiType, pii) values " +
                                        "( @computerId, @filename, @piiType, @pii);";

                                    try
                                    {
                                        // The same command is reused for every row. Clearing the
                                        // parameters first keeps the previous finding's values out
                                        // of the next insert.
                                        cmd.CommandText = insert;
                                        cmd.Parameters.Clear();
                                        cmd.Parameters.AddWithValue("@computerId", computerId.ToString());
                                        cmd.Parameters.AddWithValue("@filename", filePath);
                                        cmd.Parameters.AddWithValue("@piiType", type);
                                        cmd.Parameters.AddWithValue("@pii", finding);
                                        cmd.ExecuteNonQuery();
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                }
                            }
                        }
                    }

                    SQLiteOutput.CommitTransaction(transaction, 10);
                }
            }

            if (conn != null)
            {
                conn.Close();
            }
        }
        public void HandleDirectory(string directoryPath, SQLiteOutput db)
        {
        }

        /// <summary>
        /// IFileHandler entry point. The db argument is unused, and the empty real name marks a
        /// top-level file, which is the only case in which zips are opened.
        /// </summary>
        public void HandleFile(string filePath, SQLiteOutput db)
        {
            HandleFile(filePath, "");
        }

        /// <summary>
        /// Shared path for top-level files and extracted zip entries. filePath is what gets opened.
        /// When realFileName is not empty, it supplies both the extension that picks the reader and
        /// the name findings are reported under. Any exception ends the file with no findings.
        /// </summary>
        public void HandleFile(string filePath, string realFileName)
        {
            try
            {
                FileInfo fi = new FileInfo(filePath);
                // Files larger than the collection-wide byte limit are skipped before any reading.
                if (fi.Length > DataCollection.fileContentSideExcludeOverBytes)
                {
                    return;
                }

                string directoryPath = Path.GetDirectoryName(filePath).ToLower();
                string ext = "";
                if (string.IsNullOrEmpty(realFileName))
                {
                    // For C:\a\report.TXT this gives txt. A file without an extension gives an
                    // empty string, which matches no branch below.
                    ext = fi.Extension.ToLower().Replace(".", "");
                }
                else
                {
                    //use original filename with extension check
                    int lastPeriodIndex = realFileName.LastIndexOf(".");
                    // With no dot, LastIndexOf returns -1 and the whole name becomes the
                    // extension; README gives readme.
                    ext = realFileName.Substring(lastPeriodIndex + 1).ToLower();
                }

                if (piiDocExcludeExts.Contains(ext))
                {
                    return;
                }

				// Don't check contents of executables!
				if(directoryPath.StartsWith(@"c:\windows\installer") && ext == "msp")
				{
					return;
				}

				// Dispatch by extension: txt and xml are read directly, Office and PDF files are
				// converted to text first, and zips are opened only when cp.SkipZips is false.
				// Anything else is ignored.
				if (ext == "txt" || ext == "xml")
                {
                    CheckForPiiInPlainTextFile(filePath, realFileName);
                }
                else if (ext == "docx" || ext == "doc")
                {
                    CheckForPiiInWordFile(filePath, realFileName);
                }
                else if (ext == "xlsx" || ext == "xls")
                {
                    CheckForPiiInExcelFile(filePath, realFileName);
                }
                else if (ext == "zip" && !cp.SkipZips)
                {
                    //Everything is there's an original file.  we are not going to look inside the 
                    //files we find inside zipps.
                    if (realFileName == "")
                    {
                        // Entries taken from a zip arrive with a real name, so this check keeps a
                        // zip inside a zip from being opened.
                        CheckForPiiInZipFile(filePath);
                    }
                }
                else if (ext == "pdf" && !cp.SkipPdfs)
                {
                    // PDFs are skipped when cp.SkipPdfs is set.
                    CheckForPiiInPdfFile(filePath, realFileName);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Opens the file as text and hands it to CheckForPiiInStream. realFileName is passed
        /// through and decides the key under which findings are stored.
        /// </summary>
        private void CheckForPiiInPlainTextFile(string filePath, string realFileName)
        {
            try
            {
                using (StreamReader sr = File.OpenText(filePath))
                {
                    CheckForPiiInStream(sr, filePath, realFileName);
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Converts the document into the shared temp text file cp.tmpTxtFile and scans that file.
        /// Findings are reported under the real name, or under the original path when there is
        /// none, never under the temp path. The temp file is deleted before the conversion and
        /// again afterwards, even if conversion or scanning failed.
        /// </summary>
        private void CheckForPiiInWordFile(string filePath, string realFileName)
        {
            try
            {
                MyUtility.FileDelete(cp.tmpTxtFile);
                OfficeHelper.WordToText(filePath, cp.tmpTxtFile);
                if(!string.IsNullOrEmpty(realFileName))
                {
                    filePath = realFileName;
                }
                CheckForPiiInPlainTextFile(cp.tmpTxtFile, filePath);
            }
            catch
            {
            }
            MyUtility.FileDelete(cp.tmpTxtFile);
        }

        /// <summary>
        /// Same flow as the Word path, using the Excel converter.
        /// </summary>
        private void CheckForPiiInExcelFile(string filePath, string realFileName)
        {
            try
            {
                MyUtility.FileDelete(cp.tmpTxtFile);
                OfficeHelper.ExcelToText(filePath, cp.tmpTxtFile);
                if (!string.IsNullOrEmpty(realFileName))
                {
                    filePath = realFileName;
                }
                CheckForPiiInPlainTextFile(cp.tmpTxtFile, filePath);
            }
            catch
            {
            }
            MyUtility.FileDelete(cp.tmpTxtFile);
        }

        /// <summary>
        /// Runs the term search and records the result only if some category found something, keyed
        /// by realFileName when one is given. A second file with the same key makes Add throw; the
        /// throw is caught, so the first result for that key is kept.
        /// </summary>
        private void CheckForPiiInStream(StreamReader sr, string filePath, string realFileName)
        {
            try
            {
                if (!string.IsNullOrEmpty(realFileName))
                {
                    filePath = realFileName;
                }

               var results = GetPossiblePiiTerms(sr, filePath);

                bool hasResults = false;
                foreach (List<string> l in results.Values)
                {
                    if (l.Count > 0)
                    {
                        hasResults = true;
                    }
                }
                if (hasResults)
                {
                    try
                    {
                        scanResults.Add(filePath, results);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Reads line by line with a running character offset, currentIndex, that sums line lengths
        /// without their line breaks. Each line's keyword hits are stored as absolute offsets and
        /// kept for the whole file. A category's extractor runs on a line only when a hit of that
        /// category lies within the proximity window and some token has a length the extractor
        /// accepts. Returns the four lists keyed SSN, DOB, DL and ACH, or an empty map for a null
        /// reader.
        /// </summary>
        private Dictionary<string, List<string>> GetPossiblePiiTerms(StreamReader sr, string filePath)
        {
            Dictionary<string, List<string>> retVal = new Dictionary<string, List<string>>();
            if (sr == null)
            {
                return retVal;
            }

            retVal.Add("SSN", new List<string>());
            retVal.Add("DOB", new List<string>());
            retVal.Add("DL", new List<string>());
            retVal.Add("ACH", new List<string>());

            // Hyphen and slash are not delimiters, so values like 123-45-6789 and 01/02/2000 stay
            // whole, while text containing dots is split apart.
            char[] delimeters = new char[] { '\n', ',', '.', ' ', '\t', ':', '<', '>' };

            List<int> dlKeywordIndex = new List<int>();
            List<int> dobKeywordIndex = new List<int>();
            List<int> achKeywordIndex = new List<int>();
            List<int> ssnKeywordIndex = new List<int>();
            string _sLine;
            int currentIndex = 0;

            while ((_sLine = sr.ReadLine()) != null)
            {
                string _sLineLower = _sLine.ToLower();
                string[] lineWords = _sLineLower.Split(delimeters, StringSplitOptions.RemoveEmptyEntries);
                var lineWordLengths = GetTokenLengths(lineWords);

                // Hits are recorded before the checks below, so a keyword on the same line as a
                // value counts.
                dlKeywordIndex.AddRange(GetPhraseIndex(lineWords, dlKeywords, _sLineLower, currentIndex));
                ssnKeywordIndex.AddRange(GetPhraseIndex(lineWords, ssnKeywords, _sLineLower, currentIndex));
                dobKeywordIndex.AddRange(GetPhraseIndex(lineWords, dobKeywords, _sLineLower, currentIndex));
                achKeywordIndex.AddRange(GetPhraseIndex(lineWords, achKeywords, _sLineLower, currentIndex));

                // Example: ssn at offset 40 on the first line gives hit 40. A later line starting
                // at offset 1020 is 980 away and gets checked; one starting at 1040 is 1000 away
                // and does not.
                if (WithinProximityWindow(ssnKeywordIndex, currentIndex, filePath) && lineWordLengths.Intersect(ssnLengths).Count() > 0)
                {
                    AddNewPii(retVal["SSN"], GetSsn(lineWords));
                }

                if (WithinProximityWindow(dobKeywordIndex, currentIndex, filePath) && lineWordLengths.Intersect(dobLengths).Count() > 0)
                {
                    AddNewPii(retVal["DOB"], GetDob(lineWords));
                }

                if (WithinProximityWindow(dlKeywordIndex, currentIndex, filePath) && lineWordLengths.Intersect(dlLengths).Count() > 0)
                {
                    AddNewPii(retVal["DL"], GetDl(lineWords));
                }

                if (WithinProximityWindow(achKeywordIndex, currentIndex, filePath) && lineWordLengths.Intersect(achLengths).Count() > 0)
                {
                    AddNewPii(retVal["ACH"], GetAch(lineWords));
                }

                // The offset grows by the line length only. Hit positions in GetPhraseIndex are
                // measured the same way, so the two stay comparable.
                currentIndex += _sLineLower.Length;
            }

            return retVal;
        }

        /// <summary>
        /// True when any recorded hit is less than 1000 characters from the start of the current
        /// line, in either direction. It is also true whenever the scanner helper says to skip the
        /// proximity check for this path. The parameter holds hits for whichever category the
        /// caller passes, not only SSN.
        /// </summary>
        private bool WithinProximityWindow(List<int> ssnKeywordIndex, int currentIndex, string filePath)
        {
            if(NetworkDetectiveHelper.FileScanner.FileScannerHelper.SkipProximityCheck(filePath))
            {
                return true;
            }
            bool retVal = false;
            foreach(var k in ssnKeywordIndex)
            {
                //1000 characters is a pretty big window but there are sql insert statements with this much chars in a line
                if(Math.Abs(currentIndex-k) < 1000)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Appends new values not already present, which keeps each category list free of
        /// duplicates. A null list on either side does nothing.
        /// </summary>
        private void AddNewPii(List<string> currentPiiList, List<string> newPiiList)
        {
            if (currentPiiList == null || newPiiList == null)
            {
                return;
            }

            foreach (var n in newPiiList)
            {
                if (!currentPiiList.Contains(n))
                {
                    currentPiiList.Add(n);
                }
            }
        }

        /// <summary>
        /// For each phrase, returns the offset of its last occurrence in the line plus the line's
        /// start offset, so there is at most one hit per phrase per line. Phrases with a space
        /// after their first character match as substrings. Other phrases must also equal a whole
        /// token, so ssn counts in "my ssn is" but not inside "lessnotes".
        /// </summary>
        private List<int> GetPhraseIndex(string[] words, List<string> phrases, string _sLineLower, int currentIndex)
        {
            List<int> retVal = new List<int>();
            foreach (var k in phrases)
            {
                int lastIndex = _sLineLower.LastIndexOf(k);
                if (k.IndexOf(' ') > 0)
                {
                    if (lastIndex >= 0)
                    {
                        retVal.Add(currentIndex + lastIndex);
                    }
                }
                else
                {
                    if (words.Contains(k))
                    {
                        if (lastIndex >= 0)
                        {
                            retVal.Add(currentIndex + lastIndex);
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Considers only a token that directly follows a token equal to one of dlKeywords and has
        /// 7 to 16 characters. If the five characters before its last one are digits, the token is
        /// tried against every state pattern and reported with all matching codes; 1234567 matches
        /// the seven-digit patterns such as AL and AK and is stored followed by the comma-joined
        /// codes in parentheses. Otherwise a 12-character token is tried against the WA pattern
        /// alone.
        /// </summary>
        private List<string> GetDl(string[] words)
        {
            List<string> retVal = new List<string>();
            string previousWord = String.Empty;
            foreach (var currentWord in words)
            {
                if (dlKeywords.Contains(previousWord))
                {
                    if (dlLengths.Contains(currentWord.Length))
                    {
                        // A length of at least 7 keeps Length - 6 a valid start. For 1234567 this
                        // checks 23456.
                        if (currentWord.Substring(currentWord.Length - 6, 5).All(c => c >= '0' && c <= '9'))
                        {
                            bool match = false;
                            List<string> states = new List<string>();
                            foreach (var state in stateRegexCodes.Keys)
                            {
                                if (Regex.Match(currentWord, stateRegexCodes[state]).Success)
                                {
                                    match = true;
                                    states.Add(state);
                                }
                            }

                            if (match)
                            {
                                string stateMessage = string.Join(",", states.ToArray());

                                retVal.Add(currentWord + " (" + stateMessage + ")");
                            }
                        }
                        else if (currentWord.Length == 12)
                        {
                            if (Regex.Match(currentWord, stateRegexCodes["WA"]).Success)
                            {
                                retVal.Add(currentWord + " (WA)");
                            }
                        }
                    }
                }
                previousWord = currentWord.ToLower();
            }

            return retVal;
        }

        /// <summary>
        /// Returns tokens of length 8 or 10 that parse exactly under one of the listed orders with
        /// slash or dash separators, for example 1/2/2000 (M/d/yyyy) or 2000-01-02 (yyyy-MM-dd). A
        /// nine-character date such as 1/15/2000 is dropped by the length check before parsing. The
        /// invariant culture keeps parsing independent of the machine's locale.
        /// </summary>
        private List<string> GetDob(string[] words)
        {
            List<string> retVal = new List<string>();
            string[] dateFormats = new string[]
                {
                    "M/d/yyyy","M-d-yyyy",
                    "MM/dd/yyyy","MM-dd-yyyy",
                    "M/dd/yyyy","M-dd-yyyy",
                    "d/M/yyyy","d-M-yyyy",
                    "dd/MM/yyyy","dd-MM-yyyy",
                    "dd/M/yyyy","dd-M-yyyy",
                    "yyyy/M/d","yyyy-M-d",
                    "yyyy/MM/d","yyyy-MM-d",
                    "yyyy/MM/dd","yyyy-MM-dd"
                };
            foreach (var word in words)
            {
                if (dobLengths.Contains(word.Length))
                {
                    DateTime d = DateTime.Now;
                    if (DateTime.TryParseExact(word, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    {
                        retVal.Add(word);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Keeps nine-digit tokens whose first two digits fall in 01-12, 21-32 or 72-80 and that
        /// pass the ABA checksum. The checksum is 3 times the sum of digits 1, 4 and 7, plus 7
        /// times the sum of digits 2, 5 and 8, plus the sum of digits 3, 6 and 9; the total must be
        /// a multiple of 10. Example: 120000003 gives 3*1 + 7*2 + 3 = 20, so it is kept.
        /// </summary>
        private List<string> GetAch(string[] words)
        {
            List<string> retVal = new List<string>();
            foreach (var word in words)
            {
                if (achLengths.Contains(word.Length))
                {
                    if (word.All(c => c >= '0' && c <= '9'))
                    {
                        // Holds the first two digits as a number, for example 12 for 120000003.
                        int routingFirstDigit = Convert.ToInt32(word.Substring(0, 2));
                        if ((routingFirstDigit >= 01 && routingFirstDigit <= 12) || (routingFirstDigit >= 21 && routingFirstDigit <= 32) || (routingFirstDigit >= 72 && routingFirstDigit <= 80))
                        {
                            //Is a real aba number
                            int d1 = word[0] - '0';
                            int d2 = word[1] - '0';
                            int d3 = word[2] - '0';
                            int d4 = word[3] - '0';
                            int d5 = word[4] - '0';
                            int d6 = word[5] - '0';
                            int d7 = word[6] - '0';
                            int d8 = word[7] - '0';
                            int d9 = word[8] - '0';
                            int sum1 = d1 + d4 + d7;
                            int sum2 = d2 + d5 + d8;
                            int sum3 = d3 + d6 + d9;

                            if ((3 * sum1 + 7 * (sum2) + (sum3)) % 10 == 0)
                            {
                                retVal.Add(word);
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Keeps nine-digit tokens and 11-character tokens shaped ddd-dd-dddd. No further test is
        /// made on the digits.
        /// </summary>
        private List<string> GetSsn(string[] words)
        {
            List<string> retVal = new List<string>();
            foreach (var word in words)
            {
                if (ssnLengths.Contains(word.Length))
                {
                    if (word.Length == 9)
                    {
                        if (word.All(c => c >= '0' && c <= '9'))
                        {
                            retVal.Add(word);
                        }
                    }
                    else if (word.Length == 11)
                    {
                        if (word[3] == '-' && word[6] == '-')
                        {
                            if (word.Substring(0, 3).All(c => c >= '0' && c <= '9')
                                &&
                                word.Substring(4, 2).All(c => c >= '0' && c <= '9')
                                &&
                                word.Substring(7, 4).All(c => c >= '0' && c <= '9'))
                            {
                                retVal.Add(word);
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        // a function named GetTokenLengths that takes in an array of strings
        // and returns a list of lengths of the tokens in the array
        private List<int> GetTokenLengths(string[] tokens)
        {
            // create a list to store the lengths
            List<int> retVal = new List<int>();
            // loop through each token in the array
            foreach (var token in tokens)
            {
                // if the length of the token is not already in the list, add it
                if (!retVal.Contains(token.Length))
                {
                    retVal.Add(token.Length);
                }
            }
            // return the list of lengths
            return retVal;
        }

        /// <summary>
        /// Walks the entries of a zip. Each eligible entry is extracted to cp.tmpFolder, moved to
        /// the fixed path cp.tmpZipFile and scanned through HandleFile with the real name
        /// zipPath@entryName. An entry is eligible when its uncompressed size is within the limit,
        /// its extension is in wantedExts and its path stays inside the temp folder. Each entry's
        /// errors are caught separately, so one bad entry does not end the loop.
        /// </summary>
        private void CheckForPiiInZipFile(string filePath)
        {
            try
            {
                using (ZipFile zip = new ZipFile(filePath))
                {
                    zip.UseZip64WhenSaving = Zip64Option.AsNecessary;

                    foreach (ZipEntry entry in zip)
                    {
                        try
                        {
                            if (entry.UncompressedSize > DataCollection.fileContentSideExcludeOverBytes)
                            {
                                continue;
                            }
                            int lastPeriodIndex = entry.FileName.LastIndexOf(".");
                            string ext = entry.FileName.Substring(lastPeriodIndex + 1).ToLower();

                            if(!wantedExts.Contains(ext))
                            {
                                continue;
                            }

                            if (!IsInsideFolder(cp.tmpFolder, entry.FileName))
                            {
                                continue;
                            }

                            // MoveTo fails when the destination exists, so the previous copy is
                            // removed first.
                            MyUtility.FileDelete(cp.tmpZipFile);

                            entry.Extract(cp.tmpFolder);
                            string expandedFilePath = cp.tmpFolder + @"\" + entry.FileName;
                            FileInfo fi = new FileInfo(expandedFilePath);
                            fi.MoveTo(cp.tmpZipFile);
                            string realfilename = filePath + "@" + entry.FileName;

                            HandleFile(cp.tmpZipFile, realfilename);

                            MyUtility.FileDelete(cp.tmpZipFile);
                        }
                        catch
                        {
                        }

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves the entry name against the folder and checks that the result still starts with
        /// the folder's full path. The trailing separator is added so that C:\tmp2\x does not count
        /// as inside C:\tmp, and an empty folder means the current directory. Example: with C:\tmp,
        /// a\b.txt resolves to C:\tmp\a\b.txt and passes, while ..\x.txt resolves to C:\x.txt and
        /// fails.
        /// </summary>
        private static bool IsInsideFolder(string folder, string entryName)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            string target = Path.GetFullPath(Path.Combine(baseFull, entryName));
            return target.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same temp-file flow as the Word path, using the PDF converter.
        /// </summary>
        private void CheckForPiiInPdfFile(string filePath, string realFileName)
        {
            try
            {
                MyUtility.FileDelete(cp.tmpTxtFile);
                PdfHelper.PdfToText(filePath, cp.tmpTxtFile);
                if (!string.IsNullOrEmpty(realFileName))
                {
                    filePath = realFileName;
                }
                CheckForPiiInPlainTextFile(cp.tmpTxtFile, filePath);
            }
            catch
            {
            }
            MyUtility.FileDelete(cp.tmpTxtFile);
        }
    }
}
