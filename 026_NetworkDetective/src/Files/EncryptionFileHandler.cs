/*
 * Records signs of disk and file encryption found during a folder walk, and writes them to SQLite
 * at the end. The walker calls HandleDirectory for each folder and HandleFile for each file. These
 * two methods only append to three in-memory lists, and Complete later turns each list into rows
 * tagged with the computer id. Folders carrying the EFS attribute are also kept in a name list.
 * That list trims nested folders and makes HandleFile skip files directly inside them. Errors in
 * the checks are swallowed, so one unreadable item does not stop the walk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NetworkDetective.Files
{
    public class EncryptionFileHandler : IFileHandler
    {
        /// <summary>
        /// Findings build up here during the walk, one object per match with no de-duplication;
        /// Complete writes each list to its own table.
        /// </summary>
        public List<MyEncryptedFolder> encryptedFolders = new List<MyEncryptedFolder>();
        public List<MyEncryptedFile> encryptedFiles = new List<MyEncryptedFile>();
        public List<MyEncryptionDetected> encryptionsDetected = new List<MyEncryptionDetected>();
        /// <summary>
        /// Paths of recorded EFS folders as the caller passed them; DirectorySearch passes them
        /// lower-cased, which lets HandleFile compare its lower-cased parent folder against them.
        /// </summary>
        private List<string> encryptedFolderNames = new List<string>();
        private CollectionParameters cp;

        public void Initialize(SQLiteOutput db, CollectionParameters collectionParameters)
        {
            cp = collectionParameters;
        }

        public void HandleDirectory(string directoryPath, SQLiteOutput db)
        {
            try
            {
                FileInfo df = new FileInfo(directoryPath);
                if ((df.Attributes & FileAttributes.Encrypted) == FileAttributes.Encrypted)
                {
                    bool add = true;

                    // A folder is not added when it lies under one already recorded: with c:\data
                    // recorded, c:\data\sub starts with "c:\data\" and is dropped, while the
                    // trailing backslash keeps c:\database from matching. Since folders are
                    // visited parent first, only the topmost encrypted folder of a branch is kept.
                    foreach (string enfn in encryptedFolderNames)
                    {
                        if (directoryPath.StartsWith(enfn + "\\"))
                        {
                            add = false;
                            break;
                        }
                    }

                    if (add)
                    {
                        MyEncryptedFolder enfo = new MyEncryptedFolder();
                        enfo.path = directoryPath;
                        enfo.encryptionType = "EFS";
                        this.encryptedFolders.Add(enfo);

                        this.encryptedFolderNames.Add(directoryPath);
                    }
                }
            }
            catch { }
        }

        public void HandleFile(string filePath, SQLiteOutput db)
        {
            string extension = Path.GetExtension(filePath).ToLower();
            try
            {
                // The return leaves the whole method, so a file directly inside a recorded EFS
                // folder gets none of the checks below, not even the executable name checks. Only
                // the direct parent is compared, so a file in c:\data\sub is still checked when
                // only c:\data is recorded.
                string dirPath = Path.GetDirectoryName(filePath).ToLower();
                if (encryptedFolderNames.Contains(dirPath))
                {
                    return;
                }

                if (extension == ".jbc")
                {
                    MyEncryptedFile enfi = new MyEncryptedFile();
                    enfi.encryptionType = "BestCrypt";
                    enfi.path = filePath;
                    this.encryptedFiles.Add(enfi);
                }
            }
            catch { }

            // Each check has its own try, so a failure in one still lets the later ones run; these
            // checks match on extension alone and never open the file.
            try
            {
                if (extension == ".pgp")
                {
                    MyEncryptedFile enfi = new MyEncryptedFile();
                    enfi.encryptionType = "Symantec Disk Encryption";
                    enfi.path = filePath;
                    this.encryptedFiles.Add(enfi);
                }
            }
            catch { }

            try
            {
                if (extension == ".pgd")
                {
                    MyEncryptedFile enfi = new MyEncryptedFile();
                    enfi.encryptionType = "Symantec Disk Encryption";
                    enfi.path = filePath;
                    this.encryptedFiles.Add(enfi);
                }
            }
            catch { } 

            try
            {
                if (extension == ".dlp" || extension == ".mnt")
                {
                    // Only the first 5 bytes are read into a 10-byte buffer and the rest stay
                    // zero, so a marker must lie within those 5 bytes; FileShare.ReadWrite allows
                    // opening a file another process is writing.
                    int byteCount = 10;
                    byte[] rawChars = new byte[byteCount];
                    using (BinaryReader reader = new BinaryReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        reader.Read(rawChars, 0, 5);
                    }
                    string header = Encoding.UTF8.GetString(rawChars).ToUpper();
                    if (header.Contains("DLP") || header.Contains("DVCF"))
                    {
                        MyEncryptedFile enfi = new MyEncryptedFile();
                        enfi.encryptionType = "ESET DESlock";
                        enfi.path = filePath;
                        this.encryptedFiles.Add(enfi);
                    }
                }
            }
            catch { }

            // These tests match the end of the full path, so the file is detected by name in any
            // folder; each match adds another entry without a path and writes a log line. The
            // TrueCrypt test runs whether or not one of the first two matched.
            if (filePath.ToLower().EndsWith("sdpin.exe"))
            {
                MyEncryptionDetected end = new MyEncryptionDetected();
                end.encryptionType = "WinMagic";
                this.encryptionsDetected.Add(end);

                DataCollection.WriteToLocalLog("WinMagic encryption detected.", 0, true, true);
            }
            else if (filePath.ToLower().EndsWith("fde_srv.exe"))
            {
                MyEncryptionDetected end = new MyEncryptionDetected();
                end.encryptionType = "Pointsec PC";
                this.encryptionsDetected.Add(end);

                DataCollection.WriteToLocalLog("CheckPoint/Pointsec PC encryption detected.", 0, true, true);
            }

            if (filePath.ToLower().EndsWith("truecrypt.sys"))
            {
                MyEncryptionDetected end = new MyEncryptionDetected();
                end.encryptionType = "TrueCrypt";
                this.encryptionsDetected.Add(end);

                DataCollection.WriteToLocalLog("TrueCrypt encryption detected.", 0, true, true);
            }
        }

        public void Complete(int computerId, SQLiteOutput db)
        {
            System.Data.SQLite.SQLiteConnection conn = db.GetSqlConnection();
            using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(conn))
            {
                // All rows go through one command in one transaction; an exception before the
                // commit is swallowed, and disposing the uncommitted transaction rolls back the
                // rows added so far.
                using (System.Data.SQLite.SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    try
                    {
                        // encryptionsDetected
                        foreach (var row in encryptionsDetected)
                        {
                            // ObjectToCommand receives the table name, the row object and an extra
                            // computerId column with its value.
                            SQLiteOutput.ObjectToCommand(command, "encryptionDetected", row, "computerId", computerId);
                        }

                        // encryptedFolders
                        foreach (var row in encryptedFolders)
                        {
                            SQLiteOutput.ObjectToCommand(command, "encryptedFolders", row, "computerId", computerId);
                        }

                        // encryptedFiles
                        foreach (var row in encryptedFiles)
                        {
                            SQLiteOutput.ObjectToCommand(command, "encryptedFiles", row, "computerId", computerId);
                        }
                        SQLiteOutput.CommitTransaction(transaction, 10);
                        if (conn != null) conn.Close();
                    }
                    catch { }
                }
            }
        }

    }
}
