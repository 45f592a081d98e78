/*
 * Validates the discovery options, then runs one discovery into a SQLite file. RunDiscovery makes
 * sure the database file and its folder exist, builds a connection string, and creates a fresh
 * logger and store, wiring the store into every storage slot of the discovery service. It creates
 * the schema and clears the rows for the credentials' unique key before discovery starts. Token
 * cancellation is forwarded to the service through OnCancel.
 */
using AzureDiscovery.SQLiteStore.Internals;
using System;
using System.Data.SQLite;
using System.IO;
using System.Threading;

namespace AzureDiscovery.SQLiteStore
{
    public class SQLiteAzureDiscoveryFacade
    {
        private readonly DiscoveryOptions _options;
        private AzureDiscoveryService _service;
        /// <summary>
        /// Static, so a DbConnectionParams value given to one facade replaces the parameters for
        /// every facade created later in the process.
        /// </summary>
        private static string _dbConnectionParams = "Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;";

        public SQLiteAzureDiscoveryFacade(DiscoveryOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            _options = options;

            // Each missing or whitespace-only setting throws ArgumentNullException naming that
            // property, checked in this order.
            if (string.IsNullOrWhiteSpace(_options.LogDirectoryPath))
                throw new ArgumentNullException(nameof(_options.LogDirectoryPath));
            if (string.IsNullOrWhiteSpace(_options.LogFileNamePrefix))
                throw new ArgumentNullException(nameof(_options.LogFileNamePrefix));
            if (string.IsNullOrWhiteSpace(_options.SQListDBFullPath))
                throw new ArgumentNullException(nameof(_options.SQListDBFullPath));
            if (_options.AzureCredentials == null)
                throw new ArgumentNullException(nameof(_options.AzureCredentials));
            if (string.IsNullOrWhiteSpace(_options.AzureCredentials.ClientId))
                throw new ArgumentNullException(nameof(_options.AzureCredentials.ClientId));
            if (string.IsNullOrWhiteSpace(_options.AzureCredentials.ClientSecret))
                throw new ArgumentNullException(nameof(_options.AzureCredentials.ClientSecret));
            if (string.IsNullOrWhiteSpace(_options.AzureCredentials.TenantId))
                throw new ArgumentNullException(nameof(_options.AzureCredentials.TenantId));

            if (!String.IsNullOrWhiteSpace(_options.DbConnectionParams))
                _dbConnectionParams = _options.DbConnectionParams;
        }

        /// <summary>
        /// Discovery Azure resources in Subscription via Azure config credentials
        /// </summary>
        public void RunDiscovery()
        {
            RunDiscovery(CancellationToken.None);
        }

        public void RunDiscovery(CancellationToken cancellationToken)
        {
            TryCreateDatabaseFile();
            // A database path of C:\data\az.db gives "Data Source = C:\data\az.db; " followed by
            // the parameter string.
            var connectionParams = $"Data Source = {_options.SQListDBFullPath}; {_dbConnectionParams}";

            var logger = new Logger(_options.LogDirectoryPath, _options.LogFileNamePrefix, _options.MaxSizeOfLogFolderBytes, _options.LogFileAppendDate, _options.LogFileCreateNew);
            var storage = new SQLiteAzureEntitiesStore(connectionParams, logger);
            _service = new AzureDiscoveryService(logger, storage, storage, storage, storage, storage, storage, storage);

            var azureEntityKey = _service.GenerateUniqueKey(_options.AzureCredentials);
            storage.TryCreateDBSchema();
            storage.ClearTableData(azureEntityKey);

            // If the token is already cancelled, Register runs OnCancel at once, before discovery
            // starts; the registration is disposed when the synchronous run returns.
            using (var tokenRegistration = cancellationToken.Register(() => OnCancel()))
            {
                _service.RunDiscovery(_options.AzureCredentials);
            }
        }

        /// <summary>
        /// Requires an earlier RunDiscovery call, which assigns the service that this call forwards
        /// to.
        /// </summary>
        public void OnCancel()
        {
            _service.OnCancel();
        }

        private void TryCreateDatabaseFile()
        {
            var dbFile = new FileInfo(_options.SQListDBFullPath);
            if (!dbFile.Directory.Exists)
                Directory.CreateDirectory(dbFile.DirectoryName);

            // An existing file is left as it is; only a missing one is created, empty.
            if (!dbFile.Exists)
                SQLiteConnection.CreateFile(_options.SQListDBFullPath);
        }
    }
}
