using System.Collections.Generic;
using System.IO;
using NetworkDetective.Files;

namespace NetworkDetective.FileScanner.FileHandlers
{
    /// <summary>
    /// Runs a check of the old file scanner (an IFileHandler) inside the file scanner engine: the
    /// files with one of the check's extensions are handed to it whole, and its results are
    /// written for the local computer (id 1) when the scan completes.
    /// </summary>
    public abstract class OldFileHandlerAdapter : IFileScannerHandler
    {
        private readonly IFileHandler handler;
        private readonly List<string> wantedExts;
        private SQLiteOutput db;

        protected OldFileHandlerAdapter(IFileHandler handler, params string[] exts)
        {
            this.handler = handler;
            wantedExts = new List<string>(exts);
        }

        public void Initialize(SQLiteOutput outputDb, CollectionParameters collectionParameters, List<string> masterFileExts, List<string> masterStreamExts)
        {
            db = outputDb;
            handler.Initialize(db, collectionParameters);
            foreach (string ext in wantedExts)
            {
                if (!masterFileExts.Contains(ext)) masterFileExts.Add(ext);
            }
        }

        public void Reset() { }

        public bool WantFile(string filePath)
        {
            return wantedExts.Contains(Path.GetExtension(filePath).ToLower().Replace(".", ""));
        }

        public bool WantFileStream(string filePath) { return false; }

        public void HandleDirectory(string directoryPath) { handler.HandleDirectory(directoryPath, db); }

        public void HandleFile(string filePath) { handler.HandleFile(filePath, db); }

        public void HandleFileLineFromStream(string lowerLine, string[] lowerWords, int currentIndex) { }

        public void FinishFileFromStream(string filePath) { }

        public void Complete() { handler.Complete(1, db); }
    }
}
