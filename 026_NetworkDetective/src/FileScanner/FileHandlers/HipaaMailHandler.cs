/*
 * Records mail store files, chosen by extension alone, and writes them to the hipaaMailFiles table
 * in Complete. The handler never reads file contents. WantFileStream always returns false, so the
 * streaming methods are never used.
 */
using Newtonsoft.Json.Linq;
using NPOI.XSSF.Streaming.Values;
using System;
using System.Collections.Generic;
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
using System.IO;
using System.Linq;
using HtmlAgilityPack;
using System.Security.Principal;

namespace NetworkDetective.FileScanner.FileHandlers
{
    public class HipaaMailHandler : IFileScannerHandler
    {
        /// <summary>
        /// Extensions are compared lowercased and without the leading dot.
        /// </summary>
        public static List<string> fileExts = new() { "ost", "pst", "msf", "sbd" };
        public List<MyHipaaMailFile> hipaaMailFiles = new();
        private List<string> encryptedFolderNames = new List<string>();

        private CollectionParameters cp;
        private SQLiteOutput db;

        /// <summary>
        /// Only adds this handler's extensions to the master list. The collection parameters are
        /// stored but not read anywhere in this handler.
        /// </summary>
        public void Initialize(SQLiteOutput outputDb, CollectionParameters collectionParameters, List<string> masterFileExts, List<string> masterStreamExts)
        {
            db = outputDb;
            cp = collectionParameters;
            MyUtility.AddToUniqueList(masterFileExts, fileExts);
        }
        public void HandleDirectory(string directoryPath)
        {
        }
        /// <summary>
        /// Checks the extension again, so a path handed in without going through WantFile is still
        /// filtered.
        /// </summary>
        public void HandleFile(string filePath)
        {
            string ext = Path.GetExtension(filePath).ToLower().Replace(".", "");
            if (fileExts.Contains(ext))
            {
                var myHipaaMailFile = new MyHipaaMailFile();
                myHipaaMailFile.filename = filePath;
                myHipaaMailFile.matchingExtension = ext.Replace(".", "");
                this.hipaaMailFiles.Add(myHipaaMailFile);
            }
        }
        /// <summary>
        /// Any exception from FileInfo, such as an invalid path, makes the file unwanted.
        /// </summary>
        public bool WantFile(string filePath)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(filePath);
                return fileExts.Contains(fileInfo.Extension.ToLower().Replace(".", ""));
            }
            catch { }
            return false;
        }
        public bool WantFileStream(string filePath)
        {
            return false;
        }
        public void HandleFileLineFromStream(string lowerLine, string[] lowerWords, int currentIndex)
        {
        }
        public void FinishFileFromStream(string filePath)
        {
        }
        /// <summary>
        /// Runs even when the list is empty and then just commits an empty transaction.
        /// ObjectToCommand builds each row from the object and adds computerId = 1. Any exception
        /// skips the rest of the rows, the commit and the close.
        /// </summary>
        public void Complete()
        {
            var sqlite_conn = db.GetSqlConnection();
            using (var cmd = new SQLiteCommand(sqlite_conn))
            {
                using (var tra = sqlite_conn.BeginTransaction())
                {
                    try
                    {
                        foreach (var thisFile in this.hipaaMailFiles)
                        {
                            SQLiteOutput.ObjectToCommand(cmd, "hipaaMailFiles", thisFile, "computerId", 1);
                        }
                        SQLiteOutput.CommitTransaction(tra, 10);
                        sqlite_conn?.Close();
                    }
                    catch { }
                }
            }
        }
        public void Reset()
        {
        }
    }
}
