/*
 * Records mail store files by extension alone, without reading them. HandleFile adds a
 * MyHipaaMailFile for each path whose extension is in hipaaMailExts, and Complete inserts all of
 * them into hipaaMailFiles in one transaction.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Utility;

namespace NetworkDetective.Files
{
    public class HipaaFileHandler : IFileHandler
    {
        public List<MyHipaaMailFile> hipaaMailFiles = new List<MyHipaaMailFile>();

        private CollectionParameters cp;

        private List<string> encryptedFolderNames = new List<string>();

        /// <summary>
        /// Entries include the leading dot to match Path.GetExtension, and are compared after
        /// lowercasing.
        /// </summary>
        public static List<string> hipaaMailExts = new List<string>(new string[]
        {
            ".ost", ".pst" ,".msf",".sbd"
        });

        public void Initialize(SQLiteOutput db, CollectionParameters collectionParameters)
        {
            cp = collectionParameters;
            DataCollection.LoadHipaaPatterns();
        }

        public void HandleDirectory(string directoryPath, SQLiteOutput db)
        {
        }
        public void HandleFile(string filePath, SQLiteOutput db)
        {
            string ext = Path.GetExtension(filePath).ToLower();
            if (hipaaMailExts.Contains(ext))
            {
                MyHipaaMailFile m = new MyHipaaMailFile();
                m.filename = filePath;
                // Stored without the dot.
                m.matchingExtension = ext.Replace(".", "");

                hipaaMailFiles.Add(m);
            }
        }
        /// <summary>
        /// Any exception skips the commit, so the disposed transaction keeps none of the rows. The
        /// list is not cleared here.
        /// </summary>
        public void Complete(int computerId, SQLiteOutput db)
        {
            System.Data.SQLite.SQLiteConnection conn = db.GetSqlConnection();
            using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(conn))
            using (System.Data.SQLite.SQLiteTransaction tr = conn.BeginTransaction())
            {
                try
                {
                    foreach (var m in hipaaMailFiles)
                    {
                        SQLiteOutput.ObjectToCommand(cmd, "hipaaMailFiles", m, "computerId", computerId);
                    }

                    SQLiteOutput.CommitTransaction(tr);
                    conn?.Close();
                }
                catch { }

            }
        }
    }
}
