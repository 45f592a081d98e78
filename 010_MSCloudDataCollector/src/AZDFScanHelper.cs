/*
 * Runs the Azure resource discovery through SQLiteAzureDiscoveryFacade and packs its output into a
 * bundle. RunScan maps the parsed AzureConfig onto DiscoveryOptions, pointing discovery at the
 * AZDF database path and at a log file in the work directory, and runs it synchronously. Errors go
 * to the main log and are not thrown. BuildZip packs that database with the discovery log, the
 * database error log, the scan date file and any options file into the AZDF bundle.
 */
using System;

using AzureDiscovery.Models;
using AzureDiscovery.SQLiteStore;

namespace MSCloudDataCollector
{
    public static class AZDFScanHelper
    {
        public static void RunScan(AzureConfig config)
        {
            try
            {
                Logger.Write("Setting AZDF discovery options...");

                System.IO.FileInfo fi = new System.IO.FileInfo(config.discoveryLogAzdf);
                // Strips the extension to get the log prefix; for example adzf-discovery.log
                // becomes adzf-discovery.
                string prefix = fi.Name.Replace(fi.Extension, "");

                // extraDbParams carries FailIfMissing=True and the password, so the AZDF database
                // must already exist; Program.Main creates it through DBHelper.Open before this
                // runs. An empty -azurebaseurl is passed as null for both the login and management
                // URLs, not as an empty string. The log folder limit is 20,000,000 bytes.
                var dconfig = new DiscoveryOptions()
                {
                    LogFileNamePrefix = prefix,
                    LogFileAppendDate = false, // Do not want date stamped on our filename
                    LogFileCreateNew = true,
                    LogDirectoryPath = config.workdir,
                    SQListDBFullPath = config.dbnameAzdf,
                    MaxSizeOfLogFolderBytes = 20000000,
                    DbConnectionParams = DBHelper.extraDbParams,
                    AzureCredentials = new AzureConfigModel()
                    {
                        ClientId = config.msCloudClientId,
                        ClientSecret = config.msCloudClientSecret,
                        TenantId = config.msCloudTenantId,
                        UseGCCHighURLs = config.useGCCUrls,
                        LoginBaseUrl = config.azureBaseUrl == "" ? null : config.azureBaseUrl,
                        ManagementBaseUrl = config.azureBaseUrl == "" ? null : config.azureBaseUrl
                    }
                };

                // The inner handler reports only the message for failures during discovery. The
                // outer one covers building the options, for example a log path FileInfo rejects.
                try
                {
                    Logger.Write("Performing AZDF discovery...");

                    var discovery = new SQLiteAzureDiscoveryFacade(dconfig);
                    discovery.RunDiscovery();

                    Logger.Write("Discovery completed.");
                }
                catch (Exception ex)
                {
                    Logger.Write("ERROR during collection. Message: " + ex.Message);
                }
            }
            catch (Exception e)
            {
                Logger.Write("EXCEPTION - RunScan - AZDF: " + e.ToString());
            }
        }

        public static void BuildZip(AzureConfig config)
        {
            try
            {
                try
                {
                    Program.BuildBundleLog(config.bundleLogAzdf, "Start of bundle build...", false);

                    System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();
                    files.Add(config.dbnameAzdf);
                    files.Add(config.discoveryLogAzdf);
                    files.Add(System.IO.Path.Combine(config.workdir, "databaseErrors.log"));
                    files.Add(System.IO.Path.Combine(config.workdir, "scan-date.txt"));
                    // Bundled only when an options file was named.
                    if (config.pfile != "") files.Add(config.pfile);

                    Program.BuildBundleLog(config.bundleLogAzdf, "Compressing bundle build...");

                    // The AZDF archive is outbase plus .azdf in the work directory.
                    Utility.Zip.Compress(config.zipAdzdf, files);

                    Program.BuildBundleLog(config.bundleLogAzdf, "Complete.");
                }
                catch (Exception ex)
                {
                    Program.BuildBundleLog(config.bundleLogAzdf, "ERROR: " + ex.Message);
                }
            }
            catch (Exception e)
            {
                MSCloudDataCollector.Logger.Write("EXCEPTION - BuildZip - AZDF: " + e.ToString());
            }
        }
    }
}
