/*
 * Runs an external scan executable with the settings from SmClientSettings, waits for it up to a
 * time limit, then reads the JSON results file it leaves in the work directory and turns each
 * installed product into a SmClientProduct. GetData is the only public entry point: it opens a
 * log, checks that the executable path is set and exists, then calls RunCollection and ParseData
 * in that order, because ParseData reads the file the run produces. The static fields log and p
 * are shared by all three methods. Nested JSON classes mirror the results file for Newtonsoft
 * deserialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Management;
using Utility;
using NetworkDetectiveHelper;
using System.Diagnostics;
using Newtonsoft.Json;

namespace NetworkDetective
{
    public class SmClientCollector
    {
        /// <summary>
        /// Flattened record of one installed product, filled from the matching Executedscan and its
        /// nested installation and latest-version data.
        /// </summary>
        public class SmClientProduct
        {
            public string productId { get; set; }
            public string packageId { get; set; }
            public string version { get; set; }
            public string language { get; set; }
            public string installDate { get; set; }
            public string installLocation { get; set; }
            public string productDisplayName { get; set; }
            public string latestProductVersion { get; set; }
            public string latestLanguages { get; set; }
        }

        private static Log log;
        /// <summary>
        /// Held at class level so the finally block in GetData can still reach the process if
        /// RunCollection exits early.
        /// </summary>
        private static Process p;

        /// <summary>
        /// Failures are logged rather than thrown. If the results file is read but cannot be used,
        /// products is left as an empty list, because ParseData replaces it before reading.
        /// </summary>
        public static void GetData(SmClientSettings smClientSettings, ref List<SmClientProduct> products)
        {
            try
            {
                log = new Log(DataCollection.workdir, "smc", "log");
                log.Open();
                log.Write("Start of Log");

                // An empty path means no scan was requested, so the method returns without writing
                // anything more to the log.
                if (smClientSettings.smcExe == "")
                {
                    return;
                }

                log.Write("SmClient Exe: " + smClientSettings.smcExe);
                
                if (!File.Exists(smClientSettings.smcExe))
                {
                    log.Write("SmClient.exe does not exist. Skipping collection.");
                    return;
                }

                RunCollection(smClientSettings);
                ParseData(ref products);

                log.Write("End of Log");
            }
            catch (Exception e)
            {
                log.Write("EXCEPTION: " + e.ToString());
            }
            finally
            {
                //if we have been given a timeout, be sure we kill it
                try
                {
                    // Kills the scanner if it is still running when GetData ends, for example
                    // after an exception.
                    if (p != null)
                    {
                        if (!p.HasExited)
                        {
                            p.Kill();
                        }
                    }
                }
                catch { }
            }
        }

        private static void RunCollection(SmClientSettings smClientSettings)
        {
            log.Write("Starting collection...");

            // The scanner's work, results and log folders all sit under outDir. The JSON results
            // go straight into workdir, where ParseData looks for them.
            string outDir = Path.GetFullPath(Path.Combine(DataCollection.workdir, "smclient"));
            string scanResults = Path.GetFullPath(DataCollection.workdir);

            try
            {
                // The -c value is the same localRunOutbase that ParseData uses to build the name
                // scan_<localRunOutbase>.json.
                string parameters = string.Format("scan -i --RetryCount 5 --MillisecondsBetweenRetries 5000 -c {0} --IncludeLatestSupportedVersion --WorkDir \"{1}\\work\" --LogDir \"{1}\" --ResultsDir \"{1}\\results\" --ScanResultsDir \"{2}\"", DataCollection.localRunOutbase, outDir, scanResults);

                // Clears output from any earlier run so that stale files are not picked up.
                MyUtility.DeleteDir(outDir);
                MyUtility.CreateDir(outDir, 2000);

                p = new Process();
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = false; //forced
                p.StartInfo.RedirectStandardError = false;  //forced
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.FileName = smClientSettings.smcExe;
                p.StartInfo.Arguments = parameters;
                // Only stdin is redirected, so the feed value can be passed on the next statement
                // rather than on the command line.
                p.StartInfo.RedirectStandardInput = true;
                p.Start();

                //write the feed url to the stream..
                p.StandardInput.WriteLine(smClientSettings.smcFeed);
                
                // With the default of 60 minutes, the deadline is one hour after start, checked
                // about every 500 ms.
                DateTime timeoutDT = DateTime.UtcNow.AddMinutes(smClientSettings.smcTimeoutMins);
                
                bool done = true;
                // WaitForExit returns true once the process exits, so this loop keeps running
                // while the process is alive. Each pass checks the deadline before waiting again.
                while (done)
                {
                    if (DateTime.UtcNow > timeoutDT)
                    {
                        log.Write("SmClient timed out.");
                        try
                        {
                            p.Kill();
                        }
                        catch { }
                        break;
                    }

                    done = !p.WaitForExit(500); //half sec
                }
            }
            catch (Exception ex)
            {
                log.Write("EXECPTION: " + ex.ToString());
            }
            
            try
            {
                // Copies the scanner's own log next to this log. Any error here is ignored so that
                // a missing log cannot stop parsing.
                string src = Path.Combine(outDir, "client.log");
                string dst = Path.Combine(DataCollection.workdir, "smclient.log");
                if (File.Exists(src))
                {
                    MyUtility.CopyFile(src, dst);
                }
            }
            catch
            {

            }

            log.Write("End of collection.");
        }

        private static void ParseData(ref List<SmClientProduct> products)
        {
            // Replaces the caller's list before the file is read. A missing file or bad JSON
            // throws out to GetData's catch, which leaves this empty list behind.
            products = new List<SmClientProduct>();

            string scanResults = Path.GetFullPath(DataCollection.workdir);
            string jsonFile = Path.Combine(scanResults, "scan_" + DataCollection.localRunOutbase + ".json");
            string json = File.ReadAllText(jsonFile);

            Rootobject smJson = JsonConvert.DeserializeObject<Rootobject> (json);
            
            foreach (Executedscan scan in smJson.executedScans)
            {
                // Each scan entry has its own try, so a bad entry is dropped without losing the
                // rest.
                try
                {
                    if (scan.isInstalled == false)
                    {
                        continue;
                    }

                    SmClientProduct prod = new SmClientProduct()
                    {
                        productId = scan.productId,     //"7Zip"
                        packageId = scan.packageId,     //"7zip-setup-x64"
                    };

                    if (scan.installationInfo != null)
                    {
                        prod.version = scan.installationInfo.version;   //"18.01"
                        prod.language = scan.installationInfo.language; //"en"
                        // These fields come from the JSON as object. A null or string value casts
                        // cleanly, but any other type throws, which drops this product.
                        prod.installDate = (string)scan.installationInfo.installDate; //"20191017" or null
                        prod.installLocation = (string)scan.installationInfo.installLocation;   //"C:\\Program Files\\7-Zip" or null
                        prod.productDisplayName = scan.installationInfo.productDisplayName;   //"7Zip"
                    }

                    if (scan.latestSupportedVersion != null)
                    {
                        prod.latestProductVersion = scan.latestSupportedVersion.productVersion;    //"18.05"

                        if (scan.latestSupportedVersion.languages != null)
                        {
                            List <string> langs = new List<string>();
                            
                            if (scan.latestSupportedVersion.languages != null)
                            {
                                foreach (string lang in scan.latestSupportedVersion.languages)
                                {
                                    langs.Add(lang.ToString());
                                }
                            }

                            if (langs.Count > 0)
                            {
                                // For example, ["en","de"] becomes "en,de". An empty array leaves
                                // latestLanguages null.
                                prod.latestLanguages = string.Join(",", langs.ToArray());
                            }
                        }
                    }

                    products.Add(prod);
                }
                catch
                {

                }
            }
        }


        public class Rootobject
        {
            public Executedscan[] executedScans { get; set; }
        }

        public class Executedscan
        {
            public string productId { get; set; }
            public string feedId { get; set; }
            public bool isInstalled { get; set; }
            public string packageId { get; set; }
            public Installationinfo installationInfo { get; set; }
            public Latestsupportedversion latestSupportedVersion { get; set; }
        }

        public class Installationinfo
        {
            public string version { get; set; }
            public string language { get; set; }
            public object installDate { get; set; }
            public object installLocation { get; set; }
            public string productDisplayName { get; set; }
        }

        public class Latestsupportedversion
        {
            public bool isAvailable { get; set; }
            public string productVersion { get; set; }
            public string[] languages { get; set; }
        }
    }
}
