/*
 * Holds the settings a discovery run reads: the database file path, log location and naming, Azure
 * credentials, a log folder size limit and optional SQLite connection parameters.
 */
using AzureDiscovery.Models;

namespace AzureDiscovery.SQLiteStore
{
    public class DiscoveryOptions
    {
        public string SQListDBFullPath { get; set; }
        public string LogDirectoryPath { get; set; }
        public string LogFileNamePrefix { get; set; }
        public AzureConfigModel AzureCredentials { get; set; }
        public uint MaxSizeOfLogFolderBytes { get; set; } = 10485760; // 10 MB
        public string DbConnectionParams { get; set; }

        public bool LogFileAppendDate { get; set; }
        public bool LogFileCreateNew { get; set; }

        /// <summary>
        /// Defaults put the current date into log file names and keep any existing log file.
        /// </summary>
        public DiscoveryOptions()
        {
            LogFileAppendDate = true;
            LogFileCreateNew = false;
        }
    }
}
