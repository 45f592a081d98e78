/*
 * Records PDF files whose name contains "runbook" in the itGlueRunBookFiles table. Each file is
 * written as soon as HandleFile gets it, because HandleFile calls Complete right away. Complete
 * then clears the list through Reset, so each path is inserted once.
 */
using NetworkDetective.FileScanner.FileHandlers.Helper;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace NetworkDetective.FileScanner.FileHandlers
{
    class ItGlueRunBookHandler : IFileScannerHandler
    {
        private SQLiteOutput db;
        private List<string> foundRunBooks = new List<string>();
        ItGlueRunBookFileIdentifier identifier = new ItGlueRunBookFileIdentifier();

        /// <summary>
        /// Inserts every pending path in one transaction with computerId "1", then empties the
        /// list. The connection is not closed here.
        /// </summary>
        public void Complete()
        {
            SQLiteConnection sqlite_conn = db.GetSqlConnection();
            using (SQLiteTransaction trans = sqlite_conn.BeginTransaction())
            {
                using (SQLiteCommand insertCommand = sqlite_conn.CreateCommand())
                {
                    insertCommand.CommandText = "Insert into itGlueRunBookFiles (computerId, file) values (@computerId, @file)";
                    foreach (string foundRunBook in foundRunBooks)
                    {
                        insertCommand.Parameters.Clear();
                        insertCommand.Parameters.AddWithValue("@computerId", "1");
                        insertCommand.Parameters.AddWithValue("@file", foundRunBook);
                        insertCommand.ExecuteNonQuery();
                    }
                }
                trans.Commit();
            }
            Reset();
        }

        public void FinishFileFromStream(string filePath)
        {            
        }

        public void HandleDirectory(string directoryPath)
        {            
        }

        /// <summary>
        /// Writes the path straight away through Complete, whatever the identifier call returns.
        /// </summary>
        public void HandleFile(string filePath)
        {
            var test = identifier.IsITGlueBookFile(filePath);
            foundRunBooks.Add(filePath);
            Complete();
        }

        public void HandleFileLineFromStream(string lowerLine, string[] lowerWords, int currentIndex)
        {
        }

        /// <summary>
        /// Adds "pdf" to the master list directly, so the list may hold it more than once.
        /// </summary>
        public void Initialize(SQLiteOutput db, CollectionParameters cp, List<string> masterFileExts, List<string> masterStreamExts)
        {
            this.db = db;
            masterFileExts.Add("pdf");
        }
                
        public void Reset()
        {
            foundRunBooks.Clear();
        }

        /// <summary>
        /// The file must exist, have a .pdf extension and have "runbook" in its name, all compared
        /// in lowercase.
        /// </summary>
        public bool WantFile(string filePath)
        {
            if (!File.Exists(filePath)) { return false; }
            var fileInfo = new FileInfo(filePath);
            var ext = fileInfo.Extension.ToLower();
            if (ext == ".pdf")
            {
                if (fileInfo.Name.ToLower().Contains("runbook"))
                {
                    return true;
                }
            }

            return false;
        }

        public bool WantFileStream(string filePath)
        {
            return false;
        }
    }
}
