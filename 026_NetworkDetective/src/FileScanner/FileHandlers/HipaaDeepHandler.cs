/*
 * Collects files that may hold medical imaging data and stores them in the output SQLite database.
 * Files whose extension is in the imaging list are recorded as soon as HandleFile sees them. Text
 * files are read line by line through HandleFileLineFromStream, which fills three match buckets in
 * a shared dictionary. FinishFileFromStream then keeps a file only when the content bucket is
 * non-empty. WantFile or WantFileStream must run first for each file because they reset that
 * dictionary, and Complete writes everything collected once the scan is over.
 */
using Newtonsoft.Json.Linq;
using NPOI.XSSF.Streaming.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Utility;
using System.Data.SQLite;
using SQLiteHelper;
using HtmlAgilityPack;
using System.IO.Compression;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Xml.XPath;
using System.DirectoryServices;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Management;
using System.IO;
using HtmlAgilityPack;
using System.Security.Principal;

namespace NetworkDetective.FileScanner.FileHandlers
{
    /// <summary>
    /// Keeps per-file match state in instance fields, so one instance handles one file at a time in
    /// the order want, lines, finish.
    /// </summary>
    class HipaaDeepHandler : IFileScannerHandler
    {
        private CollectionParameters cp;
        private SQLiteOutput db;
        /// <summary>
        /// Filled by HandleFile and FinishFileFromStream and read only by Complete, which inserts
        /// one row per entry.
        /// </summary>
        private List<MyHipaaMedicalFile> hipaaMedicalFiles = new();
        public static List<string> fileExts = new() { "nii", "nii.gz", "gii", "brik", "head", "mgh", "mgz", "sdm", "mnc", "cbf", "ebf", "cbfx", "ebfx" };

        /// <summary>
        /// The three key lists are static, so every instance shares them, and each Load method
        /// replaces them with a new list.
        /// </summary>
        public static List<string> hipaaContentsKeys = new();
        public static List<string> hipaaTermsWholeWordKeys = new();
        public static List<string> hipaaTermsStartsWithKeys = new();

        private string currentFilePath = "";
        private bool hasMatchingExtension = false;
        private bool hasMatchContents = false;
        /// <summary>
        /// Holds the buckets "CONTENTS", "WHOLEWORDTERMS" and "STARTSWITHTERMS" for the file being
        /// streamed; the indexers in HandleFileLineFromStream need all three keys to be present.
        /// </summary>
        private Dictionary<string, List<string>> contentTermDictionary = new();
        public List<string> streamExts = new();

        /// <summary>
        /// Registers this handler's extensions in the shared master lists, with duplicates skipped
        /// by AddToUniqueList, and then reloads the three key lists from disk.
        /// </summary>
        public void Initialize(SQLiteOutput outputDb, CollectionParameters collectionParameters, List<string> masterFileExts, List<string> masterStreamExts)
        {
            db = outputDb;
            cp = collectionParameters;
            FileScannerEngine.LoadDefaultStreamExtensions(this.streamExts);
            MyUtility.AddToUniqueList(masterStreamExts, this.streamExts);
            MyUtility.AddToUniqueList(masterFileExts, fileExts);

            LoadHipaaContentsPatterns();
            LoadHipaaTermsWholeWords();
            LoadHipaaTermsStartsWith();
        }
        /// <summary>
        /// Reads hipaaContentsPatterns.txt by a relative path, so it resolves against the process's
        /// current directory, not baseDir. Each line is lowercased and trimmed, blank lines are
        /// skipped and repeats are kept once. A missing file leaves the list empty, so no content
        /// can ever match.
        /// </summary>
        public static void LoadHipaaContentsPatterns()
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            string baseDir = currentDomain.BaseDirectory;
            hipaaContentsKeys = new List<string>();

            if (!File.Exists("hipaaContentsPatterns.txt")) { return; /*the file does not exist*/}

            string[] lines = File.ReadAllLines("hipaaContentsPatterns.txt");
            foreach (string rawLine in lines)
            {
                string line = rawLine.ToLower().Trim();
                if (line == "") { continue; }
                if (!hipaaContentsKeys.Contains(line))
                {
                    hipaaContentsKeys.Add(line);
                }
            }
        }
        /// <summary>
        /// Loads keys that must equal a whole word of a line, using the same lowercase, trim and
        /// dedupe rules as the content patterns.
        /// </summary>
        public static void LoadHipaaTermsWholeWords()
        {
            hipaaTermsWholeWordKeys = new List<string>();

            if (!File.Exists("hipaaTermsWholeWords.txt")) { return; /*the file does not exist*/}

            string[] lines = File.ReadAllLines("hipaaTermsWholeWords.txt");
            foreach (string rawLine in lines)
            {
                string line = rawLine.ToLower().Trim();
                if (line == "") { continue; }
                if (!hipaaTermsWholeWordKeys.Contains(line))
                {
                    hipaaTermsWholeWordKeys.Add(line);
                }
            }
        }
        /// <summary>
        /// Loads prefix keys from hippaTermsStartsWith.txt; a missing file leaves the list empty,
        /// so no prefix matches are made.
        /// </summary>
        public static void LoadHipaaTermsStartsWith()
        {
            hipaaTermsStartsWithKeys = new List<string>();
            if (!File.Exists("hippaTermsStartsWith.txt")) { return; /*the file does not exist*/}

            string[] lines = File.ReadAllLines("hippaTermsStartsWith.txt");
            foreach (string rawLine in lines)
            {
                string line = rawLine.ToLower().Trim();
                if (line == "") { continue; }
                if (!hipaaTermsStartsWithKeys.Contains(line))
                {
                    hipaaTermsStartsWithKeys.Add(line);
                }
            }
        }
        /// <summary>
        /// Accepts only files whose extension, lowercased and without its dot, is in fileExts. It
        /// also clears the buckets, so a file left over from an earlier stream cannot carry its
        /// matches into this one. Any exception from FileInfo means the file is not wanted.
        /// </summary>
        public bool WantFile(string filePath)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(filePath);

                if (fileExts.Contains(fileInfo.Extension.ToLower().Replace(".", "")))
                {
                    currentFilePath = filePath;
                    hasMatchingExtension = true;
                    hasMatchContents = false;
                    contentTermDictionary.Clear();
                    contentTermDictionary.Add("CONTENTS", new List<string>());
                    contentTermDictionary.Add("WHOLEWORDTERMS", new List<string>());
                    contentTermDictionary.Add("STARTSWITHTERMS", new List<string>());
                    return true;
                }
            }
            catch
            { }
            return false;
        }
        /// <summary>
        /// Claims a file for line-by-line streaming when its extension is in streamExts, and starts
        /// it with three empty buckets.
        /// </summary>
        public bool WantFileStream(string filePath)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(filePath);
                if (streamExts.Contains(fileInfo.Extension.ToLower().Replace(".", "")))
                {
                    currentFilePath = filePath;
                    hasMatchingExtension = false;
                    hasMatchContents = false;
                    contentTermDictionary.Clear();
                    contentTermDictionary.Add("CONTENTS", new List<string>());
                    contentTermDictionary.Add("WHOLEWORDTERMS", new List<string>());
                    contentTermDictionary.Add("STARTSWITHTERMS", new List<string>());
                    return true;
                }
            }
            catch
            { }
            return false;
        }
        public void HandleDirectory(string directoryPath)
        {
        }
        /// <summary>
        /// Records an extension match with no content check, leaving MatchingContents and
        /// MatchingTerms as MyHipaaMedicalFile sets them.
        /// </summary>
        public void HandleFile(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            MyHipaaMedicalFile myHipaaMedicalFile = new MyHipaaMedicalFile();
            myHipaaMedicalFile.Filename = filePath;
            myHipaaMedicalFile.MatchingExtension = fileInfo.Extension.ToLower().Replace(".", "");
            this.hipaaMedicalFiles.Add(myHipaaMedicalFile);
        }
        /// <summary>
        /// Writes all rows in one transaction on the shared connection. Each insert has its own
        /// try, so a row that fails is skipped and the others are still committed. computerId is
        /// always written as 1.
        /// </summary>
        public void Complete()
        {
            if (this.hipaaMedicalFiles.Count < 1) { return; }
            var sqlite_conn = db.GetSqlConnection();
            using (var cmd = new SQLiteCommand(sqlite_conn))
            {
                using (var tra = sqlite_conn.BeginTransaction())
                {
                    foreach (var thisFile in this.hipaaMedicalFiles)
                    {
                        try
                        {
                            StringBuilder sb = new StringBuilder();
                            // Builds the trigger text; for example, contents ["abc", "xray"] and
                            // terms ["cardiology"] give "abc,xray,cardiology".
                            if (thisFile.MatchingContents != null)
                            {
                                sb.Append(string.Join(",", thisFile.MatchingContents.ToArray()));
                            }
                            if (thisFile.MatchingTerms != null && thisFile.MatchingTerms.Count > 0)
                            {
                                sb.Append(",").Append(string.Join(",", thisFile.MatchingTerms.ToArray()));
                            }
                            var query = "insert into hipaaDeepMedicalFiles ( computerId, filename, MatchingExtension, matchingTriggers, contentWordsCount, termWordsCount) values (1, @filename, @matchingExtension, @matchingTriggers, @contentWordsCount, @termWordsCount )";
                            cmd.CommandText = query;
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@filename", thisFile.Filename ?? "");
                            cmd.Parameters.AddWithValue("@matchingExtension", thisFile.MatchingExtension ?? "");
                            cmd.Parameters.AddWithValue("@matchingTriggers", sb.ToString());
                            // Counts store how many matches were added, not distinct keys, so a
                            // key found on five lines counts five.
                            cmd.Parameters.AddWithValue("@contentWordsCount", thisFile.MatchingContents.Count);
                            cmd.Parameters.AddWithValue("@termWordsCount", thisFile.MatchingTerms.Count);
                            cmd.ExecuteNonQuery();
                        }
                        catch (System.Exception ex)
                        {
                        }
                    }
                    SQLiteOutput.CommitTransaction(tra, 10);
                }
            }
            // The connection is closed and the buckets cleared only after the commit call returns.
            sqlite_conn?.Close();
            this.contentTermDictionary.Clear();
        }
        /// <summary>
        /// Called once per line of a streamed file. The caller is expected to pass a lowercased
        /// line and its words, because every key was lowercased at load time. Each line that
        /// matches adds its key again, so repeats build up across lines. Any exception ends the
        /// checks for that line only.
        /// </summary>
        public void HandleFileLineFromStream(string lowerLine, string[] lowerWords, int currentIndex)
        {
            try
            {
                foreach (string newItemToFind in hipaaContentsKeys)
                {
                    // Three-letter content keys must equal a whole word: "abc" matches the word
                    // "abc" but not "abcd". Longer keys may match anywhere in the line.
                    if (newItemToFind.Length == 3)
                    {
                        string beforeKey = newItemToFind.ToUpper();
                        if (lowerWords.Contains(newItemToFind))
                        {
                            this.contentTermDictionary["CONTENTS"].Add(newItemToFind);
                        }
                        continue;
                    }
                    else
                    {
                        if (lowerLine.IndexOf(newItemToFind) >= 0)
                        {
                            this.contentTermDictionary["CONTENTS"].Add(newItemToFind);
                        }
                    }
                }
                // Whole-word terms are recorded under the key itself.
                foreach (String wholeWordKey in hipaaTermsWholeWordKeys)
                {
                    if (lowerWords.Contains(wholeWordKey))
                    {
                        this.contentTermDictionary["WHOLEWORDTERMS"].Add(wholeWordKey);
                    }
                }
                // Prefix terms record the matched word rather than the key; for example, the key
                // "cardio" and the word "cardiology" store "cardiology".
                foreach (String startsWithKey in hipaaTermsStartsWithKeys)
                {
                    foreach (string word in lowerWords)
                    {
                        if (word.StartsWith(startsWithKey))
                        {
                            this.contentTermDictionary["STARTSWITHTERMS"].Add(word);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
        }
        /// <summary>
        /// A streamed file is kept only when at least one content pattern matched. Whole-word and
        /// prefix terms are attached to it but never keep a file on their own.
        /// </summary>
        public void FinishFileFromStream(string filePath)
        {
            hasMatchContents = this.contentTermDictionary.ContainsKey("CONTENTS") && this.contentTermDictionary["CONTENTS"].Count > 0;
            if (hasMatchContents)
            {
                var myHipaaMedicalFile = new MyHipaaMedicalFile();
                myHipaaMedicalFile.Filename = filePath;
                // This assigns the bucket's list object. WantFile and WantFileStream put new lists
                // into the dictionary after Clear, so the list stored here is not emptied by the
                // next file.
                myHipaaMedicalFile.MatchingContents = this.contentTermDictionary["CONTENTS"];
                if (this.contentTermDictionary.ContainsKey("WHOLEWORDTERMS") && this.contentTermDictionary["WHOLEWORDTERMS"].Count > 0)
                {
                    myHipaaMedicalFile.MatchingTerms.AddRange(this.contentTermDictionary["WHOLEWORDTERMS"]);
                }
                if (this.contentTermDictionary.ContainsKey("STARTSWITHTERMS") && this.contentTermDictionary["STARTSWITHTERMS"].Count > 0)
                {
                    myHipaaMedicalFile.MatchingTerms.AddRange(this.contentTermDictionary["STARTSWITHTERMS"]);
                }
                this.hipaaMedicalFiles.Add(myHipaaMedicalFile);
            }
        }

        /// <summary>
        /// Holds no per-scan state to reset; the collected files are kept until Complete.
        /// </summary>
        public void Reset()
        {
        }
    }
}
