using System.Collections.Generic;

namespace NetworkDetective.FileScanner
{
    /// <summary>
    /// A check of the file scanner engine. Initialize adds the extensions it wants to the engine's
    /// lists of whole files (WantFile/HandleFile) and of files read as text lines
    /// (WantFileStream/HandleFileLineFromStream/FinishFileFromStream); Complete writes the results.
    /// </summary>
    public interface IFileScannerHandler
    {
        void Initialize(SQLiteOutput outputDb, CollectionParameters collectionParameters, List<string> masterFileExts, List<string> masterStreamExts);
        void Reset();
        bool WantFile(string filePath);
        bool WantFileStream(string filePath);
        void HandleDirectory(string directoryPath);
        void HandleFile(string filePath);
        void HandleFileLineFromStream(string lowerLine, string[] lowerWords, int currentIndex);
        void FinishFileFromStream(string filePath);
        void Complete();
    }
}
