using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace NetworkDetective.FileScanner.FileHandlers
{
    /// <summary>
    /// The cloud-service check of the file scanner engine: browser history and cookies matched
    /// against the cloud service addresses, written to the cloudUrls table.
    /// </summary>
    public class CloudHandler : HipaaUrlHandler, IFileScannerHandler
    {
        private SQLiteOutput db;

        public new void Initialize(SQLiteOutput outputDb, CollectionParameters collectionParameters, List<string> masterFileExts, List<string> masterStreamExts)
        {
            db = outputDb;
            base.Initialize(outputDb, collectionParameters, masterFileExts, masterStreamExts);
        }

        /// <summary>Reads the browser files as the HIPAA URL check does, with the cloud service patterns in place of its own.</summary>
        public new void HandleDirectory(string directoryPath)
        {
            lock (NetworkDetective.Files.CloudFileHandler.cloudUrlRegexs)
            {
                List<Regex> hipaaPatterns = hipaaUrlRegexs;
                hipaaUrlRegexs = new List<Regex>(NetworkDetective.Files.CloudFileHandler.cloudUrlRegexs);
                try { base.HandleDirectory(directoryPath); }
                finally { hipaaUrlRegexs = hipaaPatterns; }
            }
        }

        public new void Complete()
        {
            NetworkDetective.Files.CloudFileHandler.WriteUrls(hipaaUrls, 1, db);
        }
    }
}
