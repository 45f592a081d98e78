/*
 * Runs up to three collections (network, local computer and security) on background threads and
 * waits for them to finish, using only static state. Each entry point sets the shared static
 * fields, creates new thread objects and starts only the collections it wants. The thread bodies
 * take no arguments and read those fields, so the fields must be set before a thread starts.
 * GetCollectionStatus reads thread liveness under a lock on the shared status object. The
 * command-line entry points poll it once a second until no thread is alive, then call
 * StopEverything. The run-file path then zips the outputs, and the special-case path logs which
 * data files it found and zips the data files in the work directory.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Utility;
using NetworkDetective;

using SecurityDetective;

using System.IO;
using System.Management;
using System.DirectoryServices;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Net.NetworkInformation;
using System.Net.Mail;

using Microsoft.SqlServer.Management.Smo;
using System.Timers;

namespace DataCollectorGui
{
    public static class CollectionManager
    {

        /// <summary>
        /// Argument lists passed to the network and security collectors. Each list is cleared and
        /// refilled before its thread starts, because the thread body reads the list directly.
        /// </summary>
        private static List<string> ndfFlags = new List<string>();
        private static List<string> sdfFlags = new List<string>();

        /// <summary>
        /// Options read by the thread bodies. They keep their values between calls, so a value set
        /// by one entry point stays until another entry point overwrites it; for example, fromPush
        /// is only ever set to true.
        /// </summary>
        private static string runFile = "";
        private static string comment = "";
        private static bool forBdr = false;
        private static bool forHipaa = false;
        private static bool forHipaaDeep = false;
        private static bool forPii = false;
        private static bool fromPush = false;
        private static string pciScanType = "";
        private static string gdprScanType = "";
		private static string brivoLorHipaaScanType = "";
		private static string brivoLorScanType = "";
		private static bool forNda = false;

        /// <summary>
        /// Holds the wanted and running flags and is also the lock object. Entry points set the
        /// wanted flags, and the timer refreshes the running flags.
        /// </summary>
        private static CollectionStatus collectionStatus = new CollectionStatus();

        /// <summary>
        /// These stay null until an entry point creates them. GetCollectionStatus dereferences all
        /// three without a null check, so one of the start methods must run first.
        /// </summary>
        private static Thread ndcThread = null;
        private static Thread ldcThread = null;
        private static Thread sdcThread = null;

        /// <summary>
        /// Fires every second on a thread-pool thread to refresh the running flags.
        /// </summary>
        private static System.Timers.Timer statusTimer = null;

        private static void statusTimer_Tick(object sender, EventArgs e)
        {
            SetCollectionStatus();
        }

        private static void SetCollectionStatus()
        {
            // Locking on the status object keeps this refresh from interleaving with a snapshot
            // taken in GetCollectionStatus.
            lock (collectionStatus)
            {
                // Any exception is swallowed, so a tick never throws from the timer thread.
                try
                {
                    collectionStatus.ldcRunning = ldcThread.IsAlive;
                    collectionStatus.ndcRunning = ndcThread.IsAlive;
                    collectionStatus.sdcRunning = sdcThread.IsAlive;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns a separate copy so the caller never touches the shared object outside the lock.
        /// It reads IsAlive directly instead of the timer's cached flags. A thread that was never
        /// started reports not alive, so an unwanted collection counts as finished.
        /// </summary>
        public static CollectionStatus GetCollectionStatus()
        {
            CollectionStatus c = new CollectionStatus();

            lock (collectionStatus)
            {
                c.ldcRunning = ldcThread.IsAlive;
                c.ndcRunning = ndcThread.IsAlive;
                c.sdcRunning = sdcThread.IsAlive;

                c.ndcWanted = collectionStatus.ndcWanted;
                c.ldcWanted = collectionStatus.ldcWanted;
                c.sdcWanted = collectionStatus.sdcWanted;

                // When all three threads have ended, the periodic refresh stops; the next start
                // method creates a new timer.
                if (!(ndcThread.IsAlive) && !(ldcThread.IsAlive) && !(sdcThread.IsAlive))
                {
                    statusTimer.Stop();
                }
            }

            return c;
        }

        public static void StartCollectionsFromCmdLine(String[] args)
        {
            StartCollectionsFromCmdLine(args, false, false);
        }

        /// <summary>
        /// In this method, forHipaa refers to the parameter, not the static field of the same name.
        /// </summary>
        public static void StartCollectionsFromCmdLine(String[] args, bool forHipaa, bool forPci)
        {
            // The executable's folder becomes the working directory that every collector thread
            // receives.
            NdSettings.cwd = Path.GetDirectoryName(Application.ExecutablePath);

            // -v prints the version and returns before any other option is looked at.
            if (MyUtility.ArgHave(args, "-v"))
            {
                Console.WriteLine(Version.version);

                return; // done here.
            }

            // The FIPS options (-encrypt2, falling back to -enc2) are checked before the plain
            // ones. If encryption throws, encstr is left unchanged, so the input text is printed
            // as given.
            string encstr = MyUtility.ArgGetString(args, "-encrypt2", "");
            if (encstr == "") encstr = MyUtility.ArgGetString(args, "-enc2", "");
            if (encstr != "")
            {
                try
                {
                    encstr = EncryptionUtil.EncryptFIPS(encstr);
                }
                catch { }

                Console.WriteLine(encstr);
                return; // done here.
            }
            
            // Reached only when neither FIPS option is present; it works the same way but uses
            // Encrypt.
            encstr = MyUtility.ArgGetString(args, "-encrypt", "");
            if (encstr == "") encstr = MyUtility.ArgGetString(args, "-enc", "");
            if (encstr != "")
            {
                try
                {
                    encstr = EncryptionUtil.Encrypt(encstr);
                }
                catch { }

                Console.WriteLine(encstr);
                return; // done here.
            }

            // -f is the fallback for -file. A missing name or a file that does not exist prints a
            // message and returns without starting anything.
            string runFileName = MyUtility.ArgGetString(args, "-file", "");
            if (runFileName == "") runFileName = MyUtility.ArgGetString(args, "-f", "");

            if (runFileName == "")
            {
                Console.WriteLine("Missing -file <runfile> parameter.");
                return;
            }

            if (!File.Exists(runFileName))
            {
                Console.WriteLine("Run file '" + runFileName + "' does not exist.");
                return;
            }

            // All scan options from here on come from the decoded lines of the run file, not from
            // args.
            string[] rf = File.ReadAllLines(runFileName);

            List<string> newArgs = MyUtility.DecodeArgs(new List<string>(rf));

            // Scan types are matched by substring after lowercasing. For example, "ndc,sdc" sets
            // runNdc and runSdc but not runLdc, and "sdcnet" alone sets both runNdc and runSdc
            // because it also contains "sdc".
            string runScanType = MyUtility.ArgGetString(newArgs, "-scantype", "").ToLower();
            bool runNdc = runScanType.Contains("ndc") || runScanType.Contains("sdcnet");
            bool runLdc = runScanType.Contains("ldc");
            bool runSdc = runScanType.Contains("sdc");
            string runComment = MyUtility.ArgGetString(newArgs, "-comment", "");
            string runOutbase = MyUtility.ArgGetString(newArgs, "-outbase", "");
            string outfolder = MyUtility.ArgGetString(newArgs, "-outdir", "");
            // This base name is used by FinalZipAndCopy to locate the local .cdf, .sdf and .wdf
            // files.
            string outbase = NetworkDetective.DataCollection.GetLocalRunOutbase();

            // These options are written straight into the static fields, which StartCollections
            // then receives back as arguments.
            forHipaaDeep = MyUtility.ArgHave(newArgs, "-hipaadeep");
            forPii = MyUtility.ArgHave(newArgs, "-pii");

            // Without -outbase, the archive is named "NetworkDetective-" followed by the current
            // date as eight digits, year then month then day.
            if (runOutbase == "")
            {
                string dt = string.Format("{0:yyyyMMdd}", DateTime.Now);

                runOutbase = "NetworkDetective-" + dt;
            }
            // pciScanType passes the static field's current value back in. The empty GDPR and
            // brivo arguments reset those fields, so FinalZipAndCopy later receives empty strings
            // for them.
            StartCollections(runNdc, runLdc, runSdc, runFileName, runComment, forHipaa, pciScanType, forHipaaDeep, false, false, forPii, "", "", "");

            // Blocks the caller, checking once a second, until no collection thread is alive.
            while (true)
            {
                CollectionStatus cs = GetCollectionStatus();

                if (!cs.ndcRunning && !cs.ldcRunning && !cs.sdcRunning)
                {
                    FinalZipAndCopy(outfolder, runOutbase, outbase, runNdc, runLdc, runSdc,
                        forHipaa, pciScanType, gdprScanType, brivoLorHipaaScanType, brivoLorScanType);

                    // Threads that have ended do not restart, so every IsAlive check in
                    // StopEverything is false here.
                    StopEverything();

                    return;
                }
                else
                {
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Overload that passes false for BDR.
        /// </summary>
        public static void StartCollections(bool runNdc, bool runLdc, bool runSdc,
            string runFileName, string runComment, bool runForHipaa, string runPciScanType,
            bool runForHipaaDeep)
        {
            StartCollections(runNdc, runLdc, runSdc, runFileName, runComment, runForHipaa, runPciScanType,
                runForHipaaDeep, false);
        }

        /// <summary>
        /// Overload that passes false for PCI and PII and empty strings for the three scan types.
        /// </summary>
        public static void StartCollections(bool runNdc, bool runLdc, bool runSdc,
            string runFileName, string runComment, bool runForHipaa, string runPciScanType,
            bool runForHipaaDeep, bool runForBdr)
        {
            StartCollections(runNdc, runLdc, runSdc, runFileName, runComment, runForHipaa, runPciScanType,
                runForHipaaDeep, runForBdr, false, false, "", "", "");
        }

        /// <summary>
        /// Threads and the timer are created first, and all options are copied into the static
        /// fields before any Start call, so each thread body sees this run's values. Every call
        /// replaces the previous thread and timer objects.
        /// </summary>
        public static void StartCollections(bool runNdc, bool runLdc, bool runSdc,
            string runFileName, string runComment, bool runForHipaa, string runPciScanType,
            bool runForHipaaDeep, bool runForBdr, bool runForPci, bool runForPii,
            string runGdprScanType, string runBrivoLorHipaaScanType, string runBrivoLorScanType)
        {
            ndcThread = new Thread(new ThreadStart(StartNdcCollection));
            ndcThread.IsBackground = true;

            ldcThread = new Thread(new ThreadStart(StartLdcCollection));
            ldcThread.IsBackground = true;

            sdcThread = new Thread(new ThreadStart(StartSdcCollection));
            sdcThread.IsBackground = true;

            statusTimer = new System.Timers.Timer(1000);
            statusTimer.Elapsed += statusTimer_Tick;
            statusTimer.AutoReset = true;

            runFile = runFileName;
            comment = runComment;
            forHipaa = runForHipaa;
            forHipaaDeep = runForHipaaDeep;
            forBdr = runForBdr;
            pciScanType = runPciScanType;
            gdprScanType = runGdprScanType;
			brivoLorHipaaScanType = runBrivoLorHipaaScanType;
			brivoLorScanType = runBrivoLorScanType;
            forPii = runForPii;

            collectionStatus.ndcWanted = runNdc;
            collectionStatus.ldcWanted = runLdc;
            collectionStatus.sdcWanted = runSdc;

            if (collectionStatus.ndcWanted)
            {
                // The network collector receives "-file <runfile>" and reads the same run file
                // itself.
                ndfFlags.Clear();
                ndfFlags.Add("-file");
                ndfFlags.Add(runFile);

                ndcThread.Start();
            }

            if (collectionStatus.ldcWanted)
            {
                ldcThread.Start();
            }

            if (collectionStatus.sdcWanted)
            {
                // The security collector gets the same "-file <runfile>" pair.
                sdfFlags.Clear();
                sdfFlags.Add("-file");
                sdfFlags.Add(runFile);

                sdcThread.Start();
            }

            // Refreshes the flags right away so the first status read reflects the started threads
            // without waiting a full second.
            SetCollectionStatus();

            statusTimer.Enabled = true;
            statusTimer.Start();
        }

        /// <summary>
        /// Exceptions are printed to the console, so a failed network collection simply ends its
        /// thread, and the poll then sees it as finished.
        /// </summary>
        private static void StartNdcCollection()
        {
            try
            {
                NetworkDetective.DataCollection.Run(ndfFlags, NdSettings.cwd, false);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Every setting comes from the static fields, which is why those fields must be assigned
        /// before this thread starts.
        /// </summary>
        private static void StartLdcCollection()
        {
            NetworkDetective.DataCollection.RunLocal(NdSettings.cwd, NdSettings.workDir, "", comment,
                forHipaa, pciScanType, fromPush, forHipaaDeep, forBdr, false, forPii, forNda, gdprScanType, brivoLorHipaaScanType, brivoLorScanType);
        }

        private static void StartSdcCollection()
        {
            SecurityDetective.DataCollection.Run(sdfFlags, NdSettings.cwd);
        }

        /// <summary>
        /// For each thread that exists and is alive, this asks the collector library to stop (the
        /// local collector has no such call) and then aborts the thread. Every failure is
        /// swallowed.
        /// </summary>
        public static void StopEverything()
        {
            try
            {
                if ((ndcThread != null) && ndcThread.IsAlive)
                {
                    NetworkDetective.DataCollection.StopEverything();
                    try
                    {
                        ndcThread.Abort();
                    }
                    catch
                    {
                    }
                }

                if ((ldcThread != null) && ldcThread.IsAlive)
                {
                    try
                    {
                        ldcThread.Abort();
                    }
                    catch
                    {
                    }
                }
                
                if ((sdcThread != null) && sdcThread.IsAlive)
                {
                    SecurityDetective.DataCollection.StopEverything();
                    try
                    {
                        sdcThread.Abort();
                    }
                    catch
                    {
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends an extension unless the name already ends with it, ignoring case: .hdf for
        /// HIPAA, .pcd for PCI "deep", .pci for "quick" or "net", and .zip otherwise. For example,
        /// outfolder "out", outbase "Scan" and PCI "quick" give "out\Scan.pci".
        /// </summary>
        public static void FinalZipAndCopy(string outfolder, string outbase, string localname,
            bool ndc, bool ldc, bool sdc, bool forHipaa, string runPciScanType,
            string runGdprScanType, string runBrivoLorHipaaScanType, string runBrivoLorScanType)
        {
            string netname = "";
            List<string> zipNames = new List<string>();

            string finalzip = outfolder + "\\" + outbase;

            if (forHipaa)
            {
                if (!finalzip.ToLower().EndsWith(".hdf")) finalzip += ".hdf";
            }
            else if (runPciScanType == "deep" || runPciScanType == "quick" ||
                runPciScanType == "net")
            {
                if (runPciScanType == "deep")
                {
                    if (!finalzip.ToLower().EndsWith(".pcd")) finalzip += ".pcd";
                }
				else
                {
                    if (!finalzip.ToLower().EndsWith(".pci")) finalzip += ".pci";
                }
            }
            else
            {
                if (!finalzip.ToLower().EndsWith(".zip")) finalzip += ".zip";
            }

            // Every branch above guarantees a four-character extension, so cutting four characters
            // swaps it. For example, "out\Scan.pci" becomes "out\Scan.ndf".
            netname = finalzip.Substring(0, finalzip.Length - 4) + ".ndf";

            zipNames.Clear();
            if (ndc) zipNames.Add(netname);
            // Local output files are named from localname, not from the archive name.
            if (ldc) zipNames.Add(localname + ".cdf");
            if (sdc)
            {
                zipNames.Add(localname + ".sdf");
                zipNames.Add(localname + ".wdf");
            }

            Zip.Compress(finalzip, zipNames, "ziptmp");

            // Only the network file is deleted after compressing; the local .cdf, .sdf and .wdf
            // files remain.
            MyUtility.FileDelete(netname);
        }

        /// <summary>
        /// Detector mode takes options from args directly, without a run file. It always wants the
        /// local and security collections and never the network one; its network thread is created
        /// but never started, so it always reports not alive.
        /// </summary>
        public static void StartCollectionsFromCmdLineForDetector(String[] args)
        {
            NdSettings.cwd = Path.GetDirectoryName(Application.ExecutablePath);

            ndcThread = new Thread(new ThreadStart(StartNdcCollection));
            ndcThread.IsBackground = true;

            ldcThread = new Thread(new ThreadStart(StartLdcCollection));
            ldcThread.IsBackground = true;

            sdcThread = new Thread(new ThreadStart(StartSdcCollection));
            sdcThread.IsBackground = true;

            statusTimer = new System.Timers.Timer(1000);
            statusTimer.Elapsed += statusTimer_Tick;
            statusTimer.AutoReset = true;

            collectionStatus.ldcWanted = true;
            collectionStatus.sdcWanted = true;

            // Read before either thread starts, so both the local and the security collector see
            // it.
            forNda = MyUtility.ArgHave(args, "-fornda");

            if (collectionStatus.ldcWanted)
            {
                pciScanType = MyUtility.ArgGetString(args, "-pci", "");
                gdprScanType = MyUtility.ArgGetString(args, "-gdpr", "");
                forHipaa = MyUtility.ArgHave(args, "-hipaa");
                forHipaaDeep = MyUtility.ArgHave(args, "-hipaadeep");
                forPii = MyUtility.ArgHave(args, "-pii");

                // -hipaadeep implies -hipaa.
                if (forHipaaDeep)
                {
                    forHipaa = true;
                }

                ldcThread.Start();
            }

            if (collectionStatus.sdcWanted)
            {
                sdfFlags.Clear();
                // -skipsdf and -customurls options go first, followed by the fixed flags.
                AddAdvancedSdfFlags(sdfFlags, args);

                sdfFlags.Add("-common");
                sdfFlags.Add("-nozip");
                sdfFlags.Add("-logins");
                if (forNda)
                {
                    sdfFlags.Add("-fornda");
                }

                string scanID = MyUtility.ArgGetString(args, "-abdsscanid", "");
                string siteKey = MyUtility.ArgGetString(args, "-abdssitekey", "");

                // Both the scan ID and the site key must be present; if only one is given, neither
                // is passed.
                if (siteKey != "" && scanID != "")
                {
                    sdfFlags.Add("-abdsscanid");
                    sdfFlags.Add(scanID);
                    sdfFlags.Add("-abdssitekey");
                    sdfFlags.Add(siteKey);
                }

                sdcThread.Start();
            }

            // Blocks until both collections have ended.
            while (true)
            {
                CollectionStatus cs = GetCollectionStatus();

                if (!cs.ndcRunning && !cs.ldcRunning && !cs.sdcRunning)
                {
                    StopEverything();
                    break;
                }
                else
                {
                    Thread.Sleep(1000);
                }
            }

            statusTimer.Enabled = true;
            statusTimer.Start();
        }

        /// <summary>
        /// Like detector mode, but the network collection is not started here, options may come
        /// from a run file, output goes to a work directory, and progress is written to a log named
        /// after specialCase.
        /// </summary>
        public static void StartCollectionsFromCmdLineForSpecialCase(String[] args, string specialCase)
        {
            NdSettings.cwd = Path.GetDirectoryName(Application.ExecutablePath);

            // -workdir defaults to the executable's folder.
            List<string> newArgs = MyUtility.DecodeArgs(args);

            NdSettings.workDir = MyUtility.ArgGetString(newArgs, "-workdir", NdSettings.cwd);

            Log specialLog = new Utility.Log(NdSettings.workDir, specialCase, "log");
            specialLog.LogsToKeep = 0;
            specialLog.Open();
            specialLog.Write("Version: " + Version.version);

            // Delete all existing data files.

            List<string> datafileExts = new List<string>();
            // These extensions are used both for removing old data files and for choosing which
            // files to zip.
            datafileExts.Add(".cdf");
            datafileExts.Add(".sdf");
            datafileExts.Add(".wdf");
            datafileExts.Add(".ldf");

            // The zip path is computed before the scans run.
            string localrunZip = NdSettings.workDir + "\\" + NetworkDetective.DataCollection.GetLocalRunOutbase() + ".zip";


            string runFileName = MyUtility.ArgGetString(newArgs, "-file", "");
            if (runFileName == "") runFileName = MyUtility.ArgGetString(newArgs, "-f", "");
            if (runFileName != "")
            {
                // A run-file name without ':' is treated as relative to workDir. Once the file's
                // parameters are loaded, args is replaced so later option checks see them. Without
                // a run file, args stays the original undecoded array.
                if (NdSettings.workDir != "" && !runFileName.Contains(":")) runFileName = NdSettings.workDir + "\\" + runFileName;
                NetworkDetective.DataCollection.LoadParamFile(runFileName, ref newArgs);
                args = newArgs.ToArray();
            }

            forNda = MyUtility.ArgHave(args, "-fornda");

            specialLog.Write("Removing any previous data files...");
            try
            {
                // Old data files are removed from the executable's folder, and failures are
                // ignored.
                MyUtility.RemoveFilesWithExtension(NdSettings.cwd, datafileExts);
            }
            catch
            {
            }

            ndcThread = new Thread(new ThreadStart(StartNdcCollection));
            ndcThread.IsBackground = true;

            ldcThread = new Thread(new ThreadStart(StartLdcCollection));
            ldcThread.IsBackground = true;

            sdcThread = new Thread(new ThreadStart(StartSdcCollection));
            sdcThread.IsBackground = true;

            statusTimer = new System.Timers.Timer(1000);
            statusTimer.Elapsed += statusTimer_Tick;
            statusTimer.AutoReset = true;

            // Each collection runs unless its -skip option is present.
            collectionStatus.ldcWanted = MyUtility.ArgHave(args, "-skipcomputer") == false;
            collectionStatus.sdcWanted = MyUtility.ArgHave(args, "-skipsecurity") == false;

            // Set before the local thread starts, so that collection reads true.
            fromPush = true;

            if (collectionStatus.ldcWanted)
            {
                specialLog.Write("Computer Scan: Yes");

                pciScanType = MyUtility.ArgGetString(args, "-pci", "");
                gdprScanType = MyUtility.ArgGetString(args, "-gdpr", "");
                forHipaa = MyUtility.ArgHave(args, "-hipaa");
                forHipaaDeep = MyUtility.ArgHave(args, "-hipaadeep");
                forPii = MyUtility.ArgHave(args, "-pii");
                // Unlike detector mode, this path also reads -bdr.
                forBdr = MyUtility.ArgHave(args, "-bdr");

                if (forHipaaDeep)
                {
                    forHipaa = true;
                }

                ldcThread.Start();
            }
            else
            {
                specialLog.Write("Computer Scan: No");
            }

            if (collectionStatus.sdcWanted)
            {
                specialLog.Write("Security Scan: Yes");

                sdfFlags.Clear();
                AddAdvancedSdfFlags(sdfFlags, args);

                sdfFlags.Add("-common");
                sdfFlags.Add("-nozip");
                sdfFlags.Add("-logins");
                sdfFlags.Add("-workdir");
                // The security collector writes to the same work directory that is later zipped.
                sdfFlags.Add(NdSettings.workDir);
                if (forNda)
                {
                    sdfFlags.Add("-fornda");
                }

                sdcThread.Start();
            }
            else
            {
                specialLog.Write("Security Scan: No");
            }

            specialLog.Write("Waiting for data scans to complete...");

            while (true)
            {
                CollectionStatus cs = GetCollectionStatus();

                if (!cs.ndcRunning && !cs.ldcRunning && !cs.sdcRunning)
                {
                    StopEverything();
                    break;
                }
                else
                {
                    Thread.Sleep(1000);
                }
            }

            statusTimer.Enabled = true;
            statusTimer.Start();

            // Waits a further five seconds before checking the work directory for output.
            Thread.Sleep(5000);

            specialLog.Write("Data scan finished.");

            // These checks only write to the log and do not change what happens next.
            if (collectionStatus.ldcWanted)
            {
                if (!HaveFileWithExt("*.cdf"))
                {
                    specialLog.Write("CDF request, but NOT found.");
                }
                else
                {
                    specialLog.Write("CDF request, and was found.");
                }
            }
            if (collectionStatus.sdcWanted)
            {
                if (!HaveFileWithExt("*.sdf"))
                {
                    specialLog.Write("SDF request, but NOT found.");
                }
                else
                {
                    specialLog.Write("SDF request, and was found.");
                }
            }

            // Unless -nozip is given, every file in workDir with one of the data extensions is
            // zipped, except pushtool.log. A failure is written to the log instead of being
            // thrown.
            if (!MyUtility.ArgHave(args, "-nozip"))
            {
                specialLog.Write("Creating zip bundle of all collected data files...");

                // Get the data data collection files.
                try
                {
                    List<string> excludeFiles = new List<string>();
                    excludeFiles.Add(NdSettings.workDir + "\\pushtool.log");

                    Zip.CompressFilesWithExtensions(localrunZip, NdSettings.workDir, datafileExts, excludeFiles);

                    specialLog.Write("Zip bundle created.");
                }
                catch (Exception ex)
                {
                    specialLog.Write(ex.ToString());
                }
            }
            else
            {
                specialLog.Write("No zip option (-nozip) was specified. Skipping zip.");
            }

            specialLog.Close();
        }

        /// <summary>
        /// Returns true as soon as one match exists in workDir. Any error, such as a missing
        /// directory, gives false.
        /// </summary>
        private static bool HaveFileWithExt(string ext)
        {
            try
            {
                string[] files = System.IO.Directory.GetFiles(NdSettings.workDir, ext);
                foreach (string f in files)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Exceptions from fetching Windows updates are swallowed.
        /// </summary>
        public static void StartGetWindowsUpdates()
        {
            try
            {
                NetworkDetective.DataCollection.GetWindowsUpdates();
            }
            catch { }
        }

        public static void SetCommonGlobals(string[] args)
        {
            NetworkDetective.DataCollection.SetCommonGlobals(args);
        }

        /// <summary>
        /// Each argument beginning with "-skipsdf" is copied as is, then -customurls is added with
        /// its value if one is given. An exception stops the loop, but flags already added stay in
        /// the list.
        /// </summary>
        public static void AddAdvancedSdfFlags(List<string> sdfFlags, string[] args)
        {
            try
            {
                foreach (string a in args)
                {
                    if (a.StartsWith("-skipsdf"))
                    {
                        sdfFlags.Add(a);
                    }
                }
				
				string customUrls = MyUtility.ArgGetString(args, "-customurls", "");
				
				if (customUrls != "")
				{
					sdfFlags.Add("-customurls");
					sdfFlags.Add(customUrls);
				}
            }
            catch { }
        }
    }
}
