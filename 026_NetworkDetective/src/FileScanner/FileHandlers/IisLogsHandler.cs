/*
 * Finds IIS log files that contain many distinct routable IP addresses and records them in the
 * webServerLogs table. Initialize runs Get-IISLogLocation.ps1, when it exists, to learn the log
 * directories. WantFile accepts only .log files under those directories. HandleFile scans each
 * accepted file until it has found enough distinct addresses, and Complete writes the files that
 * reached that count.
 */
using Newtonsoft.Json.Linq;
using NPOI.XSSF.Streaming.Values;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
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
using System.Text.RegularExpressions;
using System.IO;
using NetworkDetectiveHelper;
using NetworkDetectiveHelper.Util;
using Ionic.Zip;
using System.Security.Authentication;

namespace NetworkDetective.FileScanner.FileHandlers
{
    class IisLogsHandler : IFileScannerHandler
    {
        public List<string> fileExts = new() { "log" };
        /// <summary>
        /// logDirs holds lowercased directory paths that always end with a backslash, so a prefix
        /// test cannot match a sibling folder with a longer name.
        /// </summary>
        List<string> iisLogFolders = new List<string>();
        private List<string> logDirs = new List<string>();
        private List<string> ignoreIpList = new List<string>();

        Dictionary<string, string> logFiles = new Dictionary<string, string>();
        Regex ipRegex = new Regex(@"\b(\d|[1-9]\d|1\d\d|2[0-4]\d|25[0-5])\.(\d|[1-9]\d|1\d\d|2[0-4]\d|25[0-5])\.(\d|[1-9]\d|1\d\d|2[0-4]\d|25[0-5])\.(\d|[1-9]\d|1\d\d|2[0-4]\d|25[0-5])\b");
        /// <summary>
        /// A file is recorded only once this many distinct addresses have been found in it.
        /// </summary>
        int uniqueIpThreshold = 10;

        private CollectionParameters cp;
        private SQLiteOutput db;
        string currentFilePath = "";
        private Dictionary<string, int> nameToOffsetMapping = new Dictionary<string, int>();

        /// <summary>
        /// Clears all lists so that a new scan starts fresh, and always ignores the broadcast
        /// address 255.255.255.255. The script is looked up and run from the current directory, and
        /// its standard output is read in full before WaitForExit. If the script is missing or
        /// fails, logDirs stays empty and WantFile rejects every file.
        /// </summary>
        public void Initialize(SQLiteOutput outputDb, CollectionParameters collectionParameters, List<string> masterFileExts, List<string> masterStreamExts)
        {
            db = outputDb;
            MyUtility.AddToUniqueList(masterFileExts, fileExts);
            this.cp = collectionParameters;
            iisLogFolders.Clear();
            logFiles.Clear();
            logDirs.Clear();
            ignoreIpList.Clear();
            ignoreIpList.Add("255.255.255.255");
            try
            {
                if (File.Exists("Get-IISLogLocation.ps1"))
                {
                    Process proc = new Process();
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.RedirectStandardError = true;
                    proc.StartInfo.FileName = "powershell.exe";
                    proc.StartInfo.Arguments = " -ExecutionPolicy Unrestricted .\\Get-IISLogLocation.ps1";
                    proc.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
                    proc.Start();
                    var output = proc.StandardOutput.ReadToEnd().Trim();
                    proc.WaitForExit();
                    if (output != "")
                    {
                        foreach (var line in output.Split(new char[] { '\n' }))
                        {
                            var line2 = line.Trim();
                            if (line2 == "") { continue; }

                            // The text after the first colon is treated as a log directory path.
                            if (line2.StartsWith("Server Log Dir:"))
                            {
                                var path = MyUtility.GetStringAfter(line2, ":").Trim().ToLower();
                                if (!path.EndsWith("\\")) { path += "\\"; }
                                if (!logDirs.Contains(path)) { logDirs.Add(path); }
                                continue;
                            }
                            // Website lines must split into exactly three '|' fields, and the
                            // third one is the path; for example, "site|1|d:\logs" adds
                            // "d:\logs\".
                            if (line2.StartsWith("Website:"))
                            {
                                string value = MyUtility.GetStringAfter(line2, ":").Trim();
                                string[] parts = value.Split(new char[] { '|' });
                                if (parts.Length != 3) { continue; }
                                var path = parts[2].ToLower();
                                if (!path.EndsWith("\\")) { path += "\\"; }
                                if (!logDirs.Contains(path)) { logDirs.Add(path); }
                            }
                        }
                    }
                }
            }
            catch { }
        }
        public void HandleDirectory(string directoryPath)
        {
        }
        /// <summary>
        /// Opens the file with FileShare.ReadWrite so that a log still open for writing can be
        /// read. Distinct addresses that are routable and not ignored are collected, and reading
        /// stops as soon as there are 10 of them. Only then is the file recorded, with the first
        /// address found as its evidence. Adding a path that is already present throws, and the
        /// catch drops that file.
        /// </summary>
        public void HandleFile(string filePath)
        {
            string fn = filePath.ToLower();
            try
            {
                List<string> ipAddresses = new List<string>();
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var sr = new StreamReader(fs))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        for (Match m = ipRegex.Match(line); m.Success; m = m.NextMatch())
                        {
                            if (!NetUtil.IsNonRoutableIpAddress(m.Value) && !ignoreIpList.Contains(m.Value))
                            {
                                if (!ipAddresses.Contains(m.Value))
                                {
                                    ipAddresses.Add(m.Value);
                                }
                            }
                            // This check sits inside the match loop, and the same check after it
                            // ends the line loop too, so no more of the file is read.
                            if (!(ipAddresses.Count < uniqueIpThreshold)) { break; /*break out of the loop, we found our match*/}

                        }
                        if (!(ipAddresses.Count < uniqueIpThreshold)) { break; /*break out of the loop, we found our match*/}

                    }
                }
                if (!(ipAddresses.Count < uniqueIpThreshold))
                {
                    logFiles.Add(filePath, ipAddresses[0]);
                }
            }
            catch { }
        }
        /// <summary>
        /// Each file becomes one row: the path, the first address found, the server type "iis" and
        /// the match type "ext-ip", with computerId = 1.
        /// </summary>
        public void Complete()
        {
            if (this.logFiles.Count == 0) { return;/*nothing found*/}
            var sqlite_conn = db.GetSqlConnection();
            using (var cmd = new SQLiteCommand(sqlite_conn))
            {
                using (var tra = sqlite_conn.BeginTransaction())
                {
                    try
                    {
                        foreach (var kvp in this.logFiles)
                        {
                            try
                            {
                                Dictionary<string, string> d = new Dictionary<string, string>();
                                d.Add("logfile", kvp.Key);
                                d.Add("dataFound", kvp.Value);
                                d.Add("serverType", "iis");
                                d.Add("matchType", "ext-ip");
                                SQLiteOutput.FieldsToCommand(cmd, "webServerLogs", d, "computerId", 1);
                            }
                            catch { }
                        }
                        SQLiteOutput.CommitTransaction(tra, 10);
                    }
                    catch { }
                }
            }
            sqlite_conn?.Close();
        }
        public void FinishFileFromStream(string filePath)
        {
        }
        public bool WantFileStream(string filePath)
        {
            return false;
        }
        /// <summary>
        /// Needs both the log extension and a log directory prefix. The path is lowercased for the
        /// comparison because every entry in logDirs is lowercased.
        /// </summary>
        public bool WantFile(string filePath)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(filePath);
                if (fileExts.Contains(fileInfo.Extension.ToLower().Replace(".", "")))
                {
                    foreach (string logDir in this.logDirs)
                    {
                        if (filePath.ToLower().StartsWith(logDir))
                        {
                            currentFilePath = filePath;
                            return true;
                        }
                    }
                }
            }
            catch
            { }
            return false;
        }
        public void HandleFileLineFromStream(string lowerLine, string[] lowerWords, int currentIndex)
        {
        }
        public void Reset() { }
    }
}
