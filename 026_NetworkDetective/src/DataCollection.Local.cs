using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Management;
using NetworkDetective.FileScanner;
using NetworkDetective.Files;
using Utility;

namespace NetworkDetective
{
    public static partial class DataCollection
    {
        /// <summary>The local run as the GDPR collector starts it: the GDPR scan type after forBdr.</summary>
        public static void RunLocal(string _cwd, string workDir, string outbase, string comment, bool forHipaa, string pciScanType,
            bool fromPush, bool forHipaaDeep, bool forBdr, string gdprScanType)
        {
            RunLocal(_cwd, workDir, outbase, comment, forHipaa, pciScanType, fromPush, forHipaaDeep, forBdr, false, false, false, gdprScanType);
        }

        /// <summary>
        /// Collects this computer (LDC): its system data, logon events and updates, and the file
        /// scans the run asks for (HIPAA, PCI, PII, GDPR, encryption, cloud services), into
        /// &lt;outbase&gt;.s3db; then writes scan-date.txt and zips the database and the log into
        /// &lt;outbase&gt;.cdf in the work folder (workDir, or cwd when it is empty). A scan type of
        /// "deep" (pciScanType, gdprScanType) or forHipaaDeep runs the full disk scan.
        /// </summary>
        public static void RunLocal(string _cwd, string workDir, string outbase, string comment, bool forHipaa, string pciScanType,
            bool fromPush, bool forHipaaDeep, bool forBdr, bool forPci = false, bool forPii = false, bool forNda = false,
            string gdprScanType = "", string brivoLorHipaaScanType = "", string brivoLorScanType = "", bool skipPdfs = false,
            bool skipZips = false, int pdfTimeoutMins = 5, CyberScanSettings cyberScanSettings = null, bool runEncryptionScan = false)
        {
            ResetRun(_cwd);
            localWorkdir = workDir != "" ? workDir : _cwd;
            MyUtility.CreateDir(workdir);
            localRunOutbase = outbase != "" ? outbase : GetLocalRunOutbase();
            DataCollection.pdfTimeoutMins = pdfTimeoutMins > 0 ? pdfTimeoutMins : 5;
            if (cyberScanSettings == null) cyberScanSettings = new CyberScanSettings();
            SetCommonGlobals(argList);

            string dbFile = Path.Combine(workdir, localRunOutbase + ".s3db");
            string cdfFile = Path.Combine(workdir, localRunOutbase + ".cdf");
            cdfStatusFile = Path.Combine(workdir, "cdf-status.txt");
            MyUtility.FileDelete(dbFile);
            MyUtility.FileDelete(cdfFile);
            MyUtility.FileDelete(Path.Combine(workdir, "scan-date.txt"));

            localLog = new NdLog(workdir, "ldc", "log");
            localLog.Open();
            WriteToLocalLog("Version: " + version);
            WriteToLocalLog("Local data collection of " + Environment.MachineName + " started.");
            ComputerSecurityScanStatus.UpdateStatus("Collecting local computer data...");

            try
            {
                localSql = new SQLiteOutput(dbFile);
                string scanType = "cdf";
                if (forHipaa) scanType += ",hipaa" + (forHipaaDeep ? "deep" : "");
                if (pciScanType != "" || forPci) scanType += ",pci" + pciScanType;
                if (gdprScanType != "") scanType += ",gdpr" + gdprScanType;
                WriteCollectionDetails(scanType, comment);
                ndfSql.CollectionDetail("fromPush", fromPush.ToString());

                ComputerWorker local = new ComputerWorker(Environment.MachineName, true);
                local.cdfRun = true;
                local.cdfCulture = CultureInfo.CurrentCulture.Name;
                local.hipaaRun = forHipaa;
                local.piiRun = forPii;
                local.pciScanType = forPci && pciScanType == "" ? "deep" : pciScanType;
                local.gdprScanType = gdprScanType;
                local.GetData();
                if (getUpdates)
                {
                    if (localWindowsUpdates == null) GetWindowsUpdates();
                    if (localWindowsUpdates != null) local.windowsUpdates.AddRange(localWindowsUpdates);
                    if (localWindowsUpdatesHistory != null) local.windowsUpdatesHistory.AddRange(localWindowsUpdatesHistory);
                }
                SmClientSettings smClientSettings = new SmClientSettings();
                smClientSettings.Parse(argList);
                if (smClientSettings.forSmcScan) SmClientCollector.GetData(smClientSettings, ref local.smClientProducts);
                int computerId = ndfSql.ComputerToDatabase(local);
                WriteToLocalLog("Local computer written (id " + computerId + ").");

                if (!cancelCollection)
                {
                    CollectionParameters cp = new CollectionParameters();
                    cp.CdfRun = true;
                    cp.HipaaRun = forHipaa;
                    cp.HipaaRunDeep = forHipaaDeep;
                    cp.PciRun = pciScanType != "" || forPci;
                    cp.PciRunDeep = pciScanType == "deep" || forPci;
                    cp.PiiRun = forPii;
                    cp.GdprRun = gdprScanType != "";
                    cp.GdprRunDeep = gdprScanType == "deep";
                    cp.BdfRun = forBdr;
                    cp.EncryptedFileRun = runEncryptionScan;
                    cp.ItGlueRunBook = forNda;
                    cp.SkipPdfs = skipPdfs;
                    cp.SkipZips = skipZips;
                    cp.LimitedDeepScan = cyberScanSettings.limitedDeepScan;
                    if (cyberScanSettings.skipDeepScan) cp.SetSkipDeepScan();
                    cp.oldFileScanner = MyUtility.ArgHave(argList, "-oldfilescanner");
                    EndUserInititatedScanSettings euiSettings = new EndUserInititatedScanSettings();
                    euiSettings.Parse(argList);
                    cp.EndUserInitiatedScan = euiSettings.forEnduserInitiatedScan;
                    RunFileScans(cp, computerId, cyberScanSettings.forCyberScan);
                }
            }
            catch (Exception e)
            {
                WriteToLocalLog("Local data collection: " + e.ToString());
            }

            WrapUpLocal(dbFile, cdfFile);
        }

        /// <summary>Runs the file scans of the collection parameters with the old or the new scanner.</summary>
        private static void RunFileScans(CollectionParameters cp, int computerId, bool forCyberScan)
        {
            ComputerSecurityScanStatus.UpdateStatus("Scanning files...");
            List<MyWmiGeneric> partitions = GetLogicalDiskToPartitions();
            if (cp.HipaaRun || cp.HipaaRunDeep) LoadHipaaPatterns();
            if (cp.GdprRunDeep) NetworkDetectiveHelper.FileScanner.FileScannerHelper.LoadFileScanSettings("gdpr-scan-settings.txt");
            bool fullScan = cp.IsDeepScan && !cp.LimitedDeepScan;
            try
            {
                if (cp.oldFileScanner)
                {
                    FileCollector collector = new FileCollector(cp, ndfSql);
                    if (fullScan) collector.FullDiskScan(partitions); else collector.LimitedDiskScan(partitions);
                    collector.Complete(computerId);
                }
                else
                {
                    FileScannerEngine engine = new FileScannerEngine(cp, ndfSql, computerId, false);
                    if (forCyberScan) engine.LimitedDiskScanForCyberScan(GetLocalProfiles());
                    else if (fullScan) engine.FullDiskScan(partitions);
                    else engine.LimitedDiskScan(partitions);
                }
                WriteToLocalLog("File scans finished.");
            }
            catch (Exception e)
            {
                WriteToLocalLog("File scans could not run: " + e.Message, 0, true, true);
            }
        }

        /// <summary>The user profiles of this computer (Win32_UserProfile), whose folders the cyber scan looks into.</summary>
        private static List<MyLocalProfile> GetLocalProfiles()
        {
            List<MyLocalProfile> list = new List<MyLocalProfile>();
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT SID, LocalPath FROM Win32_UserProfile WHERE Special = False"))
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    MyLocalProfile profile = new MyLocalProfile();
                    profile.sid = MyUtility.GetProperty(mo, "SID", "");
                    profile.localPath = MyUtility.GetProperty(mo, "LocalPath", "");
                    list.Add(profile);
                }
            }
            return list;
        }

        /// <summary>Which logical disk (C:, D:, ...) stands on which partition (Win32_LogicalDiskToPartition).</summary>
        private static List<MyWmiGeneric> GetLogicalDiskToPartitions()
        {
            List<MyWmiGeneric> list = new List<MyWmiGeneric>();
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDiskToPartition"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        MyWmiGeneric row = new MyWmiGeneric();
                        row.antecedent = MyUtility.GetProperty(mo, "Antecedent", "");
                        row.dependent = MyUtility.GetProperty(mo, "Dependent", "");
                        list.Add(row);
                    }
                }
            }
            catch (Exception e)
            {
                WriteToLocalLog("WMI: logical disks could not be read: " + e.Message, 0, true, true);
            }
            return list;
        }

        /// <summary>Writes scan-date.txt and zips the database and the log into the .cdf.</summary>
        private static void WrapUpLocal(string dbFile, string cdfFile)
        {
            try
            {
                WriteScanDate();
                ComputerSecurityScanStatus.UpdateStatus("Done.");
                WriteToLocalLog("Local data collection finished; writing " + cdfFile + ".");
                localLog.Close();
                Zip.Compress(cdfFile, new List<string>() { dbFile, localLog.Directory + "\\ldc.log" }, Path.Combine(workdir, "ziptmp-ldc"));
                MyUtility.FileDelete(dbFile);
            }
            catch (Exception e)
            {
                WriteToLocalLog("Local data collection: " + e.ToString());
            }
            finally
            {
                allDone = true;
                localLog.Close();
                localLog = null;
                localWorkdir = null;
                localSql = null;
            }
        }
    }
}
