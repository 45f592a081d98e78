/*
 * Runs the directory discovery through AzureGraphUtil.AzureGraphHelper and packs its output into a
 * bundle. RunScan opens the discovery log in the shared static field, then blocks until
 * InitiateMicrosoftCloudScan finishes. That method signs in with the client secret, sends progress
 * messages into the same log, and copies the in-memory SQLite result to the ADF database file
 * under the shared password. BuildZip packs that database with the discovery log, the database
 * error log, the scan date file and any options file into the ADF bundle. RunScan must come first,
 * because the scan and the progress handler write to the log it opens.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

using System.Threading;
using System.Threading.Tasks;

using Utility;

namespace MSCloudDataCollector
{
    public static class ADFScanHelper
    {
        /// <summary>
        /// Opened by RunScan and used by the scan, the progress handler and BuildZip's outer error
        /// handler; it is null until RunScan runs.
        /// </summary>
        private static Log log;

        public static void RunScan(AzureConfig config)
        {
            try
            {
                Logger.Write("Performing ADF discovery...");

                log = new Log(config.discoveryLogAdf);
                log.Open();

                // Blocks the caller until the async scan completes; GetResult rethrows anything
                // that escapes the scan directly instead of wrapping it in AggregateException.
                Task.Run(() => InitiateMicrosoftCloudScan(config)).GetAwaiter().GetResult();

                Logger.Write("Discovery completed.");
            }
            catch (Exception e)
            {
                Logger.Write("EXCEPTION - ADFScanHelper: " + e.ToString());
            }
        }

        public static async Task InitiateMicrosoftCloudScan(AzureConfig config)
        {
            try
            {
                string TenantId = config.msCloudTenantId;
                string ClientId = config.msCloudClientId;
                string ClientSecret = config.msCloudClientSecret;
                bool UseGCCUrls = config.useGCCUrls;

                using (AzureGraphUtil.AzureGraphHelper agh = new AzureGraphUtil.AzureGraphHelper(UseGCCUrls))
                {
                    // Both endpoints are set to the single -graphbaseurl value after the helper
                    // has been built from the GCC flag.
                    agh.GraphBaseUrl = agh.LoginBaseUrl = config.graphBaseUrl;
                    log.Write("Attempting login...");

                    // .Result blocks on the sign-in. On failure the collected error strings are
                    // logged and the method returns before the completion line is written.
                    bool connectTask = Task.Run(async () => await agh.ConnectWithClientSecret(TenantId, ClientId, ClientSecret)).Result;
                    if (connectTask == false)
                    {
                        log.Write("FAILED. Error Items:");
                        foreach (var s in agh.Errors)
                            log.Write("  " + s);
                        return;
                    }

                    log.Write("Performing ADF discovery...");

                    var cts = new CancellationTokenSource();
                    // Each progress string from the collection is passed to P_ProgressChanged1 and
                    // written to the discovery log.
                    Progress<string> p = new Progress<string>(P_ProgressChanged1);

                    var result = await agh.CollectDataWithResultAsync(p, cts.Token).ConfigureAwait(false);

                    if (result != null && result.MemDB != null)
                    {
                        log.Write("Writing database from memory to disk...");
                        // This connection string has neither FailIfMissing nor Password, so
                        // opening it creates an unencrypted file for the backup to fill before the
                        // password is applied.
                        string cs = "Data Source=" + config.dbnameAdf + ";" + DBHelper.extraDbParamsNoFailNoPwd;
                        var diskdb = new SQLiteConnection(cs);
                        diskdb.Open();
                        // A page count of -1 copies the whole in-memory database in one step into
                        // the disk file's main schema.
                        result.MemDB.BackupDatabase(diskdb, "main", "main", -1, null, 0);
                        // Encrypts the file with the same password that DBHelper.extraDbParams
                        // carries, so it can be opened with those parameters.
                        diskdb.ChangePassword(DBHelper.dbpwd);
                        diskdb.Close();
                    }
                    else
                        log.Write("ISSUE: Bad results.");
                }
            }
            catch (Exception ex)
            {
                log.Write("EXCEPTION - InitiateMicrosoftCloudScan - " + ex.ToString());
            }

            log.Write("Discovery completed.");
        }

        public static void BuildZip(AzureConfig config)
        {
            try
            {
                try
                {
                    // append=false starts a fresh bundle log for this run.
                    Program.BuildBundleLog(config.bundleLogAdf, "Start of bundle build...", false);

                    List<string> files = new List<string>();
                    files.Add(config.dbnameAdf);
                    files.Add(config.discoveryLogAdf);
                    files.Add(System.IO.Path.Combine(config.workdir, "databaseErrors.log"));
                    files.Add(System.IO.Path.Combine(config.workdir, "scan-date.txt"));
                    // The options file is bundled only when -file or -f was given.
                    if (config.pfile != "") files.Add(config.pfile);

                    Program.BuildBundleLog(config.bundleLogAdf, "Compressing bundle build...");

                    Zip.Compress(config.zipAdf, files);

                    Program.BuildBundleLog(config.bundleLogAdf, "Complete.");
                }
                catch (Exception ex)
                {
                    Program.BuildBundleLog(config.bundleLogAdf, "ERROR: " + ex.Message);
                }
            }
            catch (Exception e)
            {
                log.Write("EXCEPTION - BuildZip - ADZF: " + e.ToString());
            }
        }

        /// <summary>
        /// Logging failures are swallowed so that a bad progress write cannot fault the collection.
        /// </summary>
        private static void P_ProgressChanged1(string e)
        {
            try
            {
                log.Write("Progress: " + e);
            }
            catch (Exception)
            {
                // do nothing
            }
        }
    }
}
