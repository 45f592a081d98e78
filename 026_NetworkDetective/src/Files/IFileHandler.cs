namespace NetworkDetective.Files
{
    /// <summary>
    /// A check of the old file scanner (FileCollector): it sees every directory and file of the
    /// scan and writes what it found for the computer when the scan completes.
    /// </summary>
    public interface IFileHandler
    {
        void Initialize(SQLiteOutput db, CollectionParameters collectionParameters);
        void HandleDirectory(string directoryPath, SQLiteOutput db);
        void HandleFile(string filePath, SQLiteOutput db);
        void Complete(int computerId, SQLiteOutput db);
    }
}
