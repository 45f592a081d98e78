/*
 * Runs up to three data collections on background threads: a network collection (NDC), a local
 * computer collection (LDC) and a security collection (SDC). Each entry point fills shared static
 * fields and flag lists, creates fresh threads and then starts the ones that are wanted. The
 * thread bodies read those statics when they begin, so every option must be assigned before the
 * matching Start call. Callers learn progress by polling GetCollectionStatus, which reads the live
 * thread state; a one-second timer also refreshes a shared status object under a lock. When
 * polling shows every thread has ended, the command-line paths bundle the result files into an
 * archive, log the outcome, or copy files out.
 */
using DataCollectorGuiV2.Wizard;
using NetworkDetective;
using SecurityDetective;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows.Forms;

namespace DataCollectorGuiV2
{
    /// <summary>
    /// Holds two flags per collection type: whether the user asked for it and whether its thread is
    /// currently alive.
    /// </summary>
    public class CollectionStatus
    {
        /// <summary>
        /// The running flags come from Thread.IsAlive, so a collection whose thread was never
        /// started reads as not running, the same as one that has finished.
        /// </summary>
        public bool ndcRunning = false;             // true when collecting NDC
        public bool ldcRunning = false;             // true when collecting LDC
        public bool sdcRunning = false;             // true when collecting SDC
        /// <summary>
        /// The wanted flags are set by the entry points before any thread starts;
        /// GetCollectionStatus copies them into each snapshot it returns.
        /// </summary>
        public bool ndcWanted = false;              // true when user wants to collect NDC
        public bool ldcWanted = false;              // true when user wants to collect LDC
        public bool sdcWanted = false;              // true when user wants to collect SDC
    }

    /// <summary>
    /// Every member is static, so only one set of collections and options exists per process, and
    /// each start call overwrites the previous run's threads and settings.
    /// </summary>
    public static class CollectionManager
    {
        /// <summary>
        /// Stays null unless StartCollectionsFromCmdLineForSpecialCase has run; StartLdcCollection
        /// passes whatever it holds to RunLocal.
        /// </summary>
        private static CyberScanSettings cyberScanSettings = null;
        /// <summary>
        /// The NDC thread reads this list when it starts, so StartCollections fills it before
        /// calling ndcThread.Start.
        /// </summary>
        private static System.Collections.Generic.List<string> ndfFlags = new System.Collections.Generic.List<string>();
        /// <summary>
        /// The SDC thread reads this list; each entry point clears it before refilling so flags
        /// from an earlier run do not carry over.
        /// </summary>
        private static System.Collections.Generic.List<string> sdfFlags = new System.Collections.Generic.List<string>();

        //-----------------------------------------------------------------------------------
        private static System.Threading.Thread ndcThread;
        /// <summary>
        /// These thread fields are replaced by every start method; GetCollectionStatus dereferences
        /// all three, so it may only be called after a start method has assigned them.
        /// </summary>
        private static System.Threading.Thread ldcThread;
        private static System.Threading.Thread sdcThread;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
        /// SetCollectionStatus locks the shared status object.
        /// </summary>
        private static System.Timers.Timer statusTimer;
        //-----------------------------------------------------------------------------------
        private static string runFile = "";
        /// <summary>
        /// The fields from here down carry options to StartLdcCollection, which copies them once
        /// when its thread begins.
        /// </summary>
        private static string comment = "";
        private static bool forBdr = false;
        private static bool forHipaa = false;
        private static bool forHipaaDeep = false;
        private static bool forPii = false;
        /// <summary>
        /// Only the special-case path assigns this, and only to true; no shown code sets it back to
        /// false.
        /// </summary>
        private static bool fromPush = false;
        private static string pciScanType = "";
        private static string gdprScanType = "";
        private static string brivoLorHipaaScanType = "";
        private static string brivoLorScanType = "";

        /// <summary>
        /// Assigned only in StartCollectionsFromCmdLineForSpecialCase, so the GUI and run-file
        /// paths pass "" or whatever an earlier special-case call left.
        /// </summary>
        private static string outbase = "";

        private static bool forNda = false;
        private static bool skipPdfs = false;
        private static bool skipZips = false;
        /// <summary>
        /// Default of five minutes. The special-case path may store -1 here when -pdftimeout is
        /// absent, and the run-file path clamps the value to 1..60.
        /// </summary>
        private static int pdfTimeoutMins = 5;
        private static bool RunEncryptionScan = false;

        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------

        //===================================================================================
        //   S t a t u s T i m e r _ T i c k 
        //-----------------------------------------------------------------------------------
        private static void statusTimer_Tick(object sender, EventArgs e)
        {
            // Runs on the timer's worker thread about once a second while the timer is enabled.
            SetCollectionStatus();
        } // end statusTimer_Tick
        //===================================================================================


        //===================================================================================
        //   S e t C o l l e c t i o n S t a t u s
        //-----------------------------------------------------------------------------------
        private static void SetCollectionStatus()
        {
            // Use lock() to avoid an exception due to multiple threads accessing the stream.

            lock (collectionStatus)
            {
                // If no start method has assigned the thread fields yet, the resulting
                // NullReferenceException is swallowed and the status is left unchanged.
                try
                {
                    // Only the running flags are refreshed here; the wanted flags keep the values
                    // the entry point stored.
                    collectionStatus.ldcRunning = ldcThread.IsAlive;
                    collectionStatus.ndcRunning = ndcThread.IsAlive;
                    collectionStatus.sdcRunning = sdcThread.IsAlive;
                }
                catch
                {
                }
            } // lock
        } // end SetCollectionStatus
        //===================================================================================

        // Use lock() to avoid any problems with threads.
        private static CollectionStatus collectionStatus = new CollectionStatus();

        /// <summary>
        /// Builds a new CollectionStatus rather than returning the shared one, so callers can read
        /// it without holding the lock. It reads IsAlive directly instead of relying on the timer's
        /// last refresh.
        /// </summary>
        public static CollectionStatus GetCollectionStatus()
        {
            CollectionStatus status = new CollectionStatus();

            lock (collectionStatus)
            {
                status.ldcRunning = ldcThread.IsAlive;
                status.ndcRunning = ndcThread.IsAlive;
                status.sdcRunning = sdcThread.IsAlive;
                status.ndcWanted = collectionStatus.ndcWanted;
                status.ldcWanted = collectionStatus.ldcWanted;
                status.sdcWanted = collectionStatus.sdcWanted;
                // Once no thread is alive, the timer is stopped, so the first poll after all
                // collections end also ends the periodic refresh.
                if (!(ndcThread.IsAlive) && !(ldcThread.IsAlive) && !(sdcThread.IsAlive))
                {
                    statusTimer.Stop();
                }
            }

            return status;
        }


        
        //-----------------------------------------------------------------------------------
        public static void StartCollections(bool runNdc, bool runLdc, bool runSdc, string runFileName, string runComment, bool runForHipaa, string runPciScanType, bool runForHipaaDeep)
        {
            // just call with the new runForBdr set to false
            StartCollections(runNdc, runLdc, runSdc, runFileName, runComment, runForHipaa, runPciScanType, runForHipaaDeep, false);
        }

        /// <summary>
        /// Forwards with PCI and PII off, empty GDPR and other scan types, PDFs and zips not
        /// skipped, a five-minute PDF timeout, encryption scan off and no extra flags.
        /// </summary>
        public static void StartCollections(bool runNdc, bool runLdc, bool runSdc, string runFileName, string runComment, bool runForHipaa, string runPciScanType, bool runForHipaaDeep, bool runForBdr)
        {
            // just call with the new runForPci set to false
            StartCollections(runNdc, runLdc, runSdc, runFileName, runComment, runForHipaa, runPciScanType, runForHipaaDeep, runForBdr, false, false, "", "", "", false, false, 5, false, null);
        }
        /// <summary>
        /// Main start routine. It builds three unstarted threads and the timer, copies the options
        /// into statics, sets the wanted flags, and starts only the wanted threads. Statics it does
        /// not set, such as outbase, fromPush, forNda and cyberScanSettings, keep earlier values.
        /// </summary>
        public static void StartCollections(bool runNdc, bool runLdc, bool runSdc, string runFileName, string runComment, bool runForHipaa, string runPciScanType, bool runForHipaaDeep, bool runForBdr, bool runForPci, bool runForPii, string runGdprScanType, string runBrivoLorHipaaScanType, 
            string runBrivoLorScanType, bool skippdfs = false, bool skipzips = false, int pdftimeout = 5, bool runEncryptionScan = false, System.Collections.Generic.List<string> allFlags = null)
        {
            // Create three threads (NDC, LDC and SDC), one for each type of collection.
            ndcThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartNdcCollection));
            // Background threads do not keep the process alive, so a collection still running when
            // the foreground code exits is ended with it.
            ndcThread.IsBackground = true;

            ldcThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartLdcCollection));
            ldcThread.IsBackground = true;

            sdcThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartSdcCollection));
            sdcThread.IsBackground = true;

            // Interval 1000 ms with AutoReset true, so Elapsed repeats until GetCollectionStatus
            // or code elsewhere stops it.
            statusTimer = new System.Timers.Timer(1000);
            statusTimer.Elapsed += new System.Timers.ElapsedEventHandler(statusTimer_Tick);
            statusTimer.AutoReset = true;


            // Copy our parameters to our members.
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
            skipPdfs = skippdfs;
            skipZips = skipzips;
            pdfTimeoutMins = pdftimeout;
            RunEncryptionScan = runEncryptionScan;

            // A thread left unstarted reports IsAlive false, so an unwanted collection counts as
            // finished in every wait loop.
            collectionStatus.ndcWanted = runNdc;
            collectionStatus.ldcWanted = runLdc;
            collectionStatus.sdcWanted = runSdc;


            // Start the collections.
            if (collectionStatus.ndcWanted)
            {
                // Clearing first stops flags from a previous run from piling up; a null allFlags
                // leaves the list empty.
                ndfFlags.Clear();
                if (allFlags != null)
                    ndfFlags.AddRange(allFlags);

                // Started only after ndfFlags is filled, because StartNdcCollection hands the list
                // to the library as soon as it runs.
                ndcThread.Start();
            }
            if (collectionStatus.ldcWanted)
            {
                ldcThread.Start();
            }
            if (collectionStatus.sdcWanted)
            {
                // SDC receives the same allFlags content as NDC, kept in its own list.
                sdfFlags.Clear();
                if (allFlags != null)
                    sdfFlags.AddRange(allFlags);

                sdcThread.Start();
            }


            // Refreshes the shared status once right away instead of waiting for the first timer
            // tick.
            SetCollectionStatus();

            statusTimer.Enabled = true;
            // Setting Enabled to true already starts a System.Timers.Timer; Start does the same
            // again.
            statusTimer.Start();
        } // end StartCollections

        
        //-----------------------------------------------------------------------------------
        private static void StartNdcCollection()
        {
            // Any exception from the NDC library is printed to the console and the thread then
            // ends normally, so waiters see NDC as finished rather than hanging.
            try
            {
                NetworkDetective.DataCollection.Run(ndfFlags, WizardData.cwd, false);
            }

            catch (System.Exception e)
            {
                System.Console.WriteLine(e.ToString());
            }
        } // end StartNdcCollection



        //-----------------------------------------------------------------------------------
        private static void StartLdcCollection()
        {
            // Copies every option into locals as the thread begins, so changes to the statics
            // after this point do not affect the run in progress.
            var currentDir = WizardData.cwd;
            var workingDir = WizardData.workDir;              // where we are writing the results
            string outbase_in = outbase;

            string comment_in = comment;
            bool forHipaa_in = forHipaa;
            string pciScanType_in = pciScanType;
            bool fromPush_in = fromPush;
            bool forHipaaDeep_in = forHipaaDeep;
            bool forBdr_in = forBdr;
            // PCI is always passed as false on this path; the PCI choice reaches RunLocal only
            // through pciScanType_in.
            bool forPci_in = false;
            bool forPii_in = forPii;
            bool forNda_in = forNda;
            string gdprScanType_in = gdprScanType;
            string brivoLorHipaaScanType_in = brivoLorHipaaScanType;
            string brivoLorScanType_in = brivoLorScanType;
            bool skipPdfs_in = skipPdfs;
            bool skipZips_in = skipZips;
            int pdfTimeoutMins_in = pdfTimeoutMins;
            bool runEncrypt = RunEncryptionScan;
            // cyberScanSettings is null here unless the special-case entry point created it.
            NetworkDetective.DataCollection.RunLocal(currentDir, workingDir, outbase_in, comment_in, forHipaa_in, pciScanType_in, fromPush_in, forHipaaDeep_in, forBdr_in, forPci_in, forPii_in, forNda_in, gdprScanType_in, brivoLorHipaaScanType_in, brivoLorScanType_in, skipPdfs_in, skipZips_in, pdfTimeoutMins_in, cyberScanSettings, runEncrypt);
        } // end StartLdcCollection



        //-----------------------------------------------------------------------------------
        private static void StartSdcCollection()
        {
            // Unlike the NDC body, this call has no try/catch around it.
            SecurityDetective.DataCollection.Run(sdfFlags, WizardData.cwd);
        } // end StartSdcCollection




        //-----------------------------------------------------------------------------------
        public static void StopEverything()
        {
            // The outer catch means a failure while checking or stopping one thread skips the
            // checks for the threads after it.
            try
            {
                // avoid an exception when stopping a thread that is already stopped.
                // If not null or not running (alive.)
                if (ndcThread != null && ndcThread.IsAlive)
                {
                    // For NDC, and below for SDC, the library is asked to stop before the thread
                    // is aborted; LDC gets only the abort.
                    NetworkDetective.DataCollection.StopEverything();
                    try
                    {
                        // Exceptions from Abort, including the case where the thread has just
                        // exited, are ignored.
                        ndcThread.Abort();
                    }
                    catch { }
                }

                if (ldcThread != null && ldcThread.IsAlive)
                {
                    try
                    {
                        ldcThread.Abort();
                    }
                    catch { }
                }

                if (sdcThread != null && sdcThread.IsAlive)
                {
                    SecurityDetective.DataCollection.StopEverything();
                    try
                    {
                        sdcThread.Abort();
                    }
                    catch { }
                }
            }
            catch { }
        } // end StopEverything



        //-----------------------------------------------------------------------------------
        public static void FinalZipAndCopy(string outfolder, string outbase, string localname, bool ndc, bool ldc, bool sdc, bool forHipaa, string runPciScanType, string runGdprScanType, string runBrivoLorHipaaScanType, string runBrivoLorScanType, bool isForCMGRC = false)
        {
            String ndf = "";                // the network detective results file
            // Base path of the archive without an extension, e.g. outfolder "C:\out" and outbase
            // "Scan" give "C:\out\Scan".
            String outzip = outfolder + @"\" + outbase;


            // always want this to be in Coordinated Universal Time (UTC) time for consistency
            //      when reporting event times at scan-time
            var scanDateTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
            // The timestamp file is written into the library's workdir and placed first in the
            // archive.
            var runDateFileName = System.IO.Path.Combine(NetworkDetective.DataCollection.workdir, "scan-date.txt");

            // WriteAllText replaces any earlier scan-date.txt.
            System.IO.File.WriteAllText(runDateFileName, scanDateTime);


            // This list will contain all of the files to go into the zip file
            var fileList = new System.Collections.Generic.List<string>();

            // Continuing the example with forHipaa set: "C:\out\Scan" becomes "C:\out\Scan.hdf".
            outzip = GetZipEnding(outzip, forHipaa, runPciScanType, isForCMGRC);

            // Drops the last four characters and adds ".ndf", so "C:\out\Scan.hdf" gives
            // "C:\out\Scan.ndf". This works because every ending GetZipEnding can add is four
            // characters long.
            ndf = outzip.Substring(0, outzip.Length - 4) + ".ndf";


            fileList.Clear();
            // The archive always contains the timestamp file, even when no collection flag is set.
            fileList.Add(runDateFileName);
            if(ndc)
                fileList.Add(ndf);
            // LDC and SDC outputs are taken by localname relative to the current directory, not
            // from outfolder.
            if(ldc)
                fileList.Add(localname + ".cdf");
            if(sdc)
            {
                // An SDC run contributes three files that share localname and differ only in
                // extension.
                fileList.Add(localname + ".sdf");
                fileList.Add(localname + ".wdf");
                fileList.Add(localname + ".ldf");
            }

            
            // Compress the files in the list.

            Utility.Zip.Compress(outzip, fileList, "ziptmp");


            // Delete the Network Detective results.
            Utility.MyUtility.FileDelete(ndf);
        } // end FinalZipAndCopy

        /// <summary>
        /// Picks the archive extension in this priority order: CMGRC gives .zip, then HIPAA gives
        /// .hdf, then PCI "deep" gives .pcd, PCI "quick" or "net" gives .pci, and anything else
        /// gives .zip.
        /// </summary>
        static string GetZipEnding(string zipfile, bool forHipaa, string runPciScanType, bool isForCMGRC)
        {
            // This branch adds ".zip" even if the name already ends in ".zip", whereas the other
            // branches skip names that already carry their ending.
            if (isForCMGRC)
            {
                zipfile += ".zip";
            }
            else if (forHipaa)
            {
                // The check ignores case, so "Scan.HDF" is left as it is.
                if (!zipfile.ToLower().EndsWith(".hdf"))
                    zipfile += ".hdf";
            }
            else if (runPciScanType == "deep" || runPciScanType == "quick" || runPciScanType == "net")
            {
                // Only the three exact lowercase strings reach here; "Deep" or "" falls through to
                // the .zip branch.
                if (runPciScanType == "deep")
                {
                    if (!zipfile.ToLower().EndsWith(".pcd"))
                        zipfile += ".pcd";
                }
                else if (runPciScanType == "quick")
                {
                    if (!zipfile.ToLower().EndsWith(".pci"))
                    {
                        zipfile += ".pci";
                    }
                }
                else
                {
                    // Zip file should end in '.pci'
                    if (!zipfile.ToLower().EndsWith(".pci"))
                        zipfile += ".pci";
                }
            }
            else
            {
                // Covers plain runs, including GDPR-only runs, since the GDPR scan type is not
                // consulted here.
                if (!zipfile.ToLower().EndsWith(".zip"))
                    zipfile += ".zip";
            }
            return zipfile;
        }

        //===================================================================================
        //   S t a r t C o l l e c t i o n s F r o m C m d L i n e F o r D e t e c t o r  
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        public static void StartCollectionsFromCmdLineForDetector(string[] args)
        {
            // Sets cwd to the executable's folder before any thread starts, because all three
            // thread bodies read WizardData.cwd.
            WizardData.cwd = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

            ndcThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartNdcCollection));
            ndcThread.IsBackground = true;

            ldcThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartLdcCollection));
            ldcThread.IsBackground = true;

            sdcThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartSdcCollection));
            sdcThread.IsBackground = true;

            statusTimer = new System.Timers.Timer(1000);
            statusTimer.Elapsed += new System.Timers.ElapsedEventHandler(statusTimer_Tick);
            statusTimer.AutoReset = true;


            // ndcWanted is not touched, so it keeps its earlier value; the NDC thread is never
            // started on this path either way.
            collectionStatus.ldcWanted = true;
            collectionStatus.sdcWanted = true;

            // Read before the LDC and SDC blocks because both use forNda: LDC through the static
            // field and SDC through its flag list.
            forNda = Utility.MyUtility.ArgHave(args, "-fornda");


            if(collectionStatus.ldcWanted)
            {
                // Only these LDC options come from args here; skip, PDF timeout, BDR and
                // encryption settings keep their current static values.
                pciScanType  = Utility.MyUtility.ArgGetString(args, "-pci", "");
                gdprScanType = Utility.MyUtility.ArgGetString(args, "-gdpr", "");
                forHipaa     = Utility.MyUtility.ArgHave(   args, "-hipaa");
                forHipaaDeep = Utility.MyUtility.ArgHave(   args, "-hipaadeep");
                forPii  =      Utility.MyUtility.ArgHave(   args, "-pii");

                // A deep HIPAA scan also counts as a HIPAA scan.
                if (forHipaaDeep)
                {
                    forHipaa = true;
                }

                ldcThread.Start();
            }


            if(collectionStatus.sdcWanted)
            {
                sdfFlags.Clear();

                // User-chosen skip and custom-URL flags go in first, then the fixed flags that
                // every SDC run on this path uses.
                AddAdvancedSdfFlags(sdfFlags, args);
                sdfFlags.Add("-common");
                sdfFlags.Add("-nozip");
                sdfFlags.Add("-logins");


                if (forNda)
                {
                    sdfFlags.Add("-fornda");
                }

                string scanId  = Utility.MyUtility.ArgGetString(args, "-abdsscanid", "");
                string siteKey = Utility.MyUtility.ArgGetString(args, "-abdssitekey", "");

                // The scan id and site key are forwarded only as a pair; if either is missing,
                // neither is added.
                if(siteKey != "" && scanId != "")
                {
                    sdfFlags.Add("-abdsscanid");
                    sdfFlags.Add(scanId);

                    sdfFlags.Add("-abdssitekey");
                    sdfFlags.Add(siteKey);
                }
                    
                
                sdcThread.Start();
            }

            // Wait for the threads to finish.
            while(true)
            {
                // This local shadows the static collectionStatus inside the loop only; it is a
                // fresh snapshot each second.
                CollectionStatus collectionStatus = GetCollectionStatus();

                if(!(collectionStatus.ndcRunning) && !(collectionStatus.ldcRunning) && !(collectionStatus.sdcRunning))
                {
                    // StopEverything is reached only when no thread is alive, so its IsAlive
                    // checks find nothing to abort.
                    StopEverything();
                    break;
                }
                else
                {
                    System.Threading.Thread.Sleep(1000);
                }
            } // while

            // GetCollectionStatus stopped the timer when the threads ended; these lines start it
            // again, so SetCollectionStatus keeps running each second after this method returns.
            statusTimer.Enabled = true;
            statusTimer.Start();
        } // end StartCollectionsFromCmdLineForDetector
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //===================================================================================





        //===================================================================================
        //   S t a r t C o l l e c t i o n s F r o m C m d L i n e F o r S p e c i a l C a s e  
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        public static void StartCollectionsFromCmdLineForSpecialCase(string[] args, string specialCase)
        {
            // A fresh settings object for each call; it is filled from the arguments later and
            // read by the LDC thread.
            cyberScanSettings = new CyberScanSettings();

            WizardData.cwd = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

            // Works on a decoded list of the arguments; the raw args are used only for logging
            // below.
            System.Collections.Generic.List<string> argList = Utility.MyUtility.DecodeArgs(args);

            // NF-1702 - if -s supplied set default log location 
            WizardData.workDir = Utility.MyUtility.ArgGetString(argList, "-workdir", WizardData.cwd);

            // With -s or -scripted, a missing work directory is created so the log and outputs
            // have somewhere to go.
            if (Utility.MyUtility.ArgHave(argList, "-s") || Utility.MyUtility.ArgHave(argList, "-scripted"))
            {
                if (!System.IO.Directory.Exists(WizardData.workDir))
                {
                    Utility.MyUtility.CreateDir(WizardData.workDir, 2000);
                }
            }


            // The log file is named after specialCase inside workDir; the zip step later adds it
            // to the bundle as specialCase plus ".log".
            Utility.Log log = new Utility.Log(WizardData.workDir, specialCase, "log");
            log.LogsToKeep = 0;
            log.Open();
            log.Write("Version: " + NetworkDetective.Version.version);
            // Logs the raw arguments; a second line below logs them again after the parameter file
            // has been merged.
            log.Write("Cmd Line Args: " + string.Join(" ", args), 0, true, true);



            // Get our vars.
            System.Collections.Generic.List<string> extensions = new System.Collections.Generic.List<string>();




            //===============================================================================
            extensions.Add(".cdf");		        // local collection file
            // This one list drives three steps: clearing old data files, choosing which files are
            // zipped, and choosing which files are copied under -nozip.
            extensions.Add(".sdf");		        // security collection file
            extensions.Add(".wdf");		        // security warez file, has to be in same folder as SDF file
            extensions.Add(".ldf");		        // security log file, has to be in same folder as SDF file
            extensions.Add(".vul");		        // vulnerability file
            //===============================================================================



            string file = Utility.MyUtility.ArgGetString(argList, "-file", "");
            // -f is accepted as a short form of -file; -file takes precedence when both are
            // present.
            if (file == "") file = Utility.MyUtility.ArgGetString(argList, "-f", "");
            if (file != "")
            {
                // A name with no colon is treated as relative to workDir, e.g. "run.txt" becomes
                // workDir + "\run.txt", while "D:\p\run.txt" is used as is.
                if(WizardData.workDir != "" &&
                    !(file.Contains(":")))
                    file = WizardData.workDir + "\\" + file;
                // argList is passed by ref, so the options in the parameter file become part of
                // the list that every later lookup reads.
                NetworkDetective.DataCollection.LoadParamFile(file, ref argList);
                argList.ToArray();
            }

            log.Write("Full Args: " + String.Join(" ", argList), 0, true, true);

            // outdir defaults to workDir, and that choice decides below whether a copy step runs.
            string outdir = Utility.MyUtility.ArgGetString(argList, "-outdir", WizardData.workDir);
            // Stored in the static field so the LDC thread and the -sdfbase flag use the same base
            // name.
            outbase = Utility.MyUtility.ArgGetString(argList, "-outbase", NetworkDetective.DataCollection.GetLocalRunOutbase());

            // Hands the merged argument list to the NetworkDetective library as a shared static.
            NetworkDetective.DataCollection.argList = argList;

            cyberScanSettings.Parse(argList.ToList());

            // The bundle is always built in workDir; -outdir only decides where it is copied
            // afterwards.
            string zip = WizardData.workDir + @"\" + outbase + ".zip";      // final zip file name

            forNda = Utility.MyUtility.ArgHave(argList, "-fornda");


            log.Write("Removing any previous data files...");
            try
            {
                // Clears old files with the listed extensions from the executable's folder, not
                // from workDir; any failure is ignored.
                Utility.MyUtility.RemoveFilesWithExtension(WizardData.cwd, extensions);
            }
            catch { }


            //-------------------------------------------------------------------------------
            //-------------------------------------------------------------------------------
            //-------------------------------------------------------------------------------
            //-------------------------------------------------------------------------------
            // Create three threads (NDC, LDC and SDC), one for each type of collection.
            ndcThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartNdcCollection));
            ndcThread.IsBackground = true;

            ldcThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartLdcCollection));
            ldcThread.IsBackground = true;

            sdcThread = new System.Threading.Thread(new System.Threading.ThreadStart(StartSdcCollection));
            sdcThread.IsBackground = true;

            statusTimer = new System.Timers.Timer(1000);
            statusTimer.Elapsed += new System.Timers.ElapsedEventHandler(statusTimer_Tick);
            statusTimer.AutoReset = true;





            //-------------------------------------------------------------------------------
            //-------------------------------------------------------------------------------
            //-------------------------------------------------------------------------------
            //-------------------------------------------------------------------------------

            collectionStatus.ldcWanted = !Utility.MyUtility.ArgHave(argList, "-skipcomputer");



            // Computer and security scans run unless their skip switch is given, and this path
            // never starts the NDC thread.
            collectionStatus.sdcWanted = !Utility.MyUtility.ArgHave(argList, "-skipsecurity");



            // Every special case other than "rdc" marks the local collection as coming from a
            // push.
            if (specialCase != "rdc")
            {
                fromPush = true;
            }





            //-------------------------------------------------------------------------------
            // Start the collections.
            if(collectionStatus.ldcWanted)
            {
                log.Write("Computer Scan: Yes");
                // These statics are read by StartLdcCollection, so they are set before
                // ldcThread.Start below.
                pciScanType  = Utility.MyUtility.ArgGetString(argList, "-pci", "");
                gdprScanType = Utility.MyUtility.ArgGetString(argList, "-gdpr", "");
                forHipaa     = Utility.MyUtility.ArgHave(   argList, "-hipaa");
                forHipaaDeep = Utility.MyUtility.ArgHave(   argList, "-hipaadeep");
                forPii       = Utility.MyUtility.ArgHave(   argList, "-pii");
                forBdr       = Utility.MyUtility.ArgHave(   argList, "-bdr");
                skipPdfs     = Utility.MyUtility.ArgHave(   argList, "-skippdfs");
                skipZips     = Utility.MyUtility.ArgHave(   argList, "-skipzips");
                RunEncryptionScan = Utility.MyUtility.ArgHave(   argList, "-driveencryption");
                // No clamping happens here, so -1 reaches RunLocal when -pdftimeout is absent.
                pdfTimeoutMins = Utility.MyUtility.ArgGetInt(argList, "-pdftimeout", -1);

                // As in the detector path, -hipaadeep also turns on HIPAA.
                if (forHipaaDeep)
                {
                    forHipaa = true;
                }


                ldcThread.Start();
            }
            else
            {
                log.Write("Computer Scan: No");
            }


            if(collectionStatus.sdcWanted)
            {
                log.Write("Security Scan: Yes");
                sdfFlags.Clear();
                // Converted to an array because AddAdvancedSdfFlags takes string[].
                AddAdvancedSdfFlags(sdfFlags, argList.ToArray());
                sdfFlags.Add("-common");
                sdfFlags.Add("-nozip");
                sdfFlags.Add("-logins");
                // Sends the same work directory to the security collection, so its files land
                // where the zip step looks for them.
                sdfFlags.Add("-workdir");
                sdfFlags.Add(WizardData.workDir);
                
                if(forNda)
                {
                    sdfFlags.Add("-fornda");
                }

                // The SDC output base name is passed on whenever outbase is non-empty, so SDC
                // files match the bundle's base name.
                if(outbase != "")
                {
                    sdfFlags.Add("-sdfbase");
                    sdfFlags.Add(outbase);
                }

                // The web-filtering setting parsed by CyberScanSettings becomes an SDC flag here.
                if(cyberScanSettings.skipWebFiltering)
                {
                    sdfFlags.Add("-skipsdfurls");
                }

                sdcThread.Start();
            }
            else
            {
                log.Write("Security Scan: No");
            }



            log.Write("Waiting for data scans to complete...");
            // Wait for the threads to finish.
            while(true)
            {
                // A per-poll snapshot that shadows the static field only inside this loop.
                CollectionStatus collectionStatus = GetCollectionStatus();

                if(!(collectionStatus.ndcRunning) && !(collectionStatus.ldcRunning) && !(collectionStatus.sdcRunning))
                {
                    StopEverything();
                    break;
                }
                else
                {
                    System.Threading.Thread.Sleep(1000);
                }
            } // while

            statusTimer.Enabled = true;
            statusTimer.Start();
            //-------------------------------------------------------------------------------

            System.Threading.Thread.Sleep(5000);
            // Logged after a fixed five-second pause that follows the end of the wait loop.
            log.Write("Data scan finished.");

            // Outside the loop this name refers to the static field again, so the wanted flags are
            // those set from -skipcomputer and -skipsecurity.
            if(collectionStatus.ldcWanted)
            {
                // A missing output is only logged; zipping and copying go ahead regardless.
                if(!HaveFileWithExt("*.cdf"))
                {
                    log.Write("CDF request, but NOT found.");
                }
                else
                {
                    log.Write("CDF request, and was found.");
                }
            }

            if(collectionStatus.sdcWanted)
            {
                if(!HaveFileWithExt("*.sdf"))
                {
                    log.Write("SDF request, but NOT found.");
                }
                else
                {
                    log.Write("SDF request, and was found.");
                }
            }




            // Without -nozip, the data files and extras are bundled; with it, the data files are
            // copied individually instead.
            if(!Utility.MyUtility.ArgHave(argList, "-nozip"))
            {
                log.Write("Creating zip bundle of all collected data files...");

                try
                {
                    //---------------------------------------------------------------
                    // add pushtool.log and the special case log to the bundle
                    System.Collections.Generic.List<string> extraFileNames = new System.Collections.Generic.List<string>();
                    // Besides the data files, the bundle takes pushtool.log, this run's log, and
                    // the scan-date and scan-type text files, all from workDir.
                    extraFileNames.Add(WizardData.workDir + "\\" + "pushtool.log");
                    extraFileNames.Add(WizardData.workDir + "\\" + specialCase + ".log");
                    //---------------------------------------------------------------


                    var runDateFileName = System.IO.Path.Combine(WizardData.workDir, "scan-date.txt");
                    var runTypeFileName = System.IO.Path.Combine(WizardData.workDir, "scan-type.txt");

                    extraFileNames.Add(runDateFileName);
                    extraFileNames.Add(runTypeFileName);

                    // zip both CDF and SDF results
                    Utility.Zip.CompressFilesWithExtensions(zip, WizardData.workDir, extensions, extraFileNames);

                    // Reached only if CompressFilesWithExtensions returned without an exception.
                    log.Write("Zip bundle created.");


                    // A plain string comparison, so "C:\x" and "C:\x\" count as different folders
                    // and the copy is attempted.
                    if (outdir != WizardData.workDir)
                        {
                            // -outdir DOES EXIST!
                            Utility.MyUtility.CopyFile(zip, outdir + @"\" + outbase + ".zip");
                            log.Write("Zip copied to outdir.");
                        }
                }
                catch (System.Exception ex)
                {
                    // Zip or copy failures are written to the log and do not stop the method,
                    // which still closes the log.
                    log.Write(ex.ToString());
                }
            }
            else
            {
                log.Write("No zip option (-nozip) was specified. Skipping zip.");

                if (outdir != WizardData.workDir)
                {
                    // Lists every file in workDir and keeps those whose extension is in the list.
                    string[] dataFiles = System.IO.Directory.GetFiles(WizardData.workDir);

                    // copy all the files with the proper extension to outdir
                    foreach (string dataFile in dataFiles)
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(dataFile);
                        // List.Contains compares strings exactly, so a file ending ".CDF" does not
                        // match ".cdf" and is not copied.
                        if (extensions.Contains(fileInfo.Extension))
                        {
                            Utility.MyUtility.CopyFile(dataFile, System.IO.Path.Combine(outdir, fileInfo.Name));
                        }
                    }

                        log.Write("Data files copied to outdir.");
                }
            }



            // close out log.
            log.Close();
        } // end StartCollectionsFromCmdLineForSpecialCase
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //===================================================================================



        //===================================================================================
        //   H a v e F i l e W i t h E x t 
        //-----------------------------------------------------------------------------------
        private static bool HaveFileWithExt(string ext)
        {
            // Searches workDir with a wildcard pattern such as "*.sdf"; a missing directory or
            // other error gives false.
            try
            {
                string [] files = System.IO.Directory.GetFiles(WizardData.workDir, ext);
                foreach (string file in files)
                {
                    // Returns on the first match, so the answer only says whether at least one
                    // file exists.
                    return true;
                }
            }
            catch { }

            return false;
        } // end HaveFileWithExt
        //===================================================================================


        //-----------------------------------------------------------------------------------
        public static void StartGetWindowsUpdates()
        {
            try
            {
                // Any exception from the library is swallowed, so callers get no indication of
                // failure.
                NetworkDetective.DataCollection.GetWindowsUpdates();
            }

            catch { }
        } // end StartGetWindowsUpdates



        //===================================================================================
        //   S e t C o m m o n G l o b a l s 
        //-----------------------------------------------------------------------------------
        public static void SetCommonGlobals(string[] args)
        {
            // Forwards the raw arguments to the NetworkDetective library's shared settings.
            NetworkDetective.DataCollection.SetCommonGlobals(args);
        } // SetCommonGlobals
        //===================================================================================





        //===================================================================================
        //   A d d A d v a n c e d S d f F l a g s 
        //-----------------------------------------------------------------------------------
        public static void AddAdvancedSdfFlags(System.Collections.Generic.List<string> sdfFlags, string[] args)
        {
            // Appends to the list it is given, not to the static sdfFlags unless that list is
            // passed. An exception, such as from a null element, ends the scan but keeps the flags
            // already added.
            try
            {
                foreach (string key in args)
                {
                    // Any argument with this prefix is copied as is, e.g. "-skipsdfurls".
                    if (key.StartsWith("-skipsdf"))
                    {
                        sdfFlags.Add(key);
                    }
                    else if (key == "-skipentertainment" ||
                        key == "-skipsocialmedia" ||
                        key == "-skipporn" ||
                        key == "-skipwarez" ||
                        key == "-skipwebmail" ||
                        key == "-skipshareware")
                    {
                        sdfFlags.Add(key);
                    }
                }

                // -customurls is forwarded with its value as a pair, and only when a value is
                // present.
                string customUrlFile = Utility.MyUtility.ArgGetString(args, "-customurls", "");
                if (customUrlFile != "")
                {
                    sdfFlags.Add("-customurls");
                    sdfFlags.Add(customUrlFile);
                }

            }
            catch { }
        } // end AddAdvancedSdfFlags
        //===================================================================================



        //===================================================================================
        //   S t a r t C o l l e c t i o n s F r o m C m d L i n e 
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        public static void StartCollectionsFromCmdLine(string[] args, bool forHipaa, bool forPci)
        {
            // cwd must be set before StartCollections, because the thread bodies read it.
            WizardData.cwd = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

            // -v prints the version and returns before any run-file handling.
            if(Utility.MyUtility.ArgHave(args, "-v"))
            {
                Console.WriteLine(NetworkDetective.Version.version);
                return;
            }

            // -encrypt2 or -enc2 prints the FIPS-encrypted form of its value and exits without
            // collecting.
            string encrypt2 = Utility.MyUtility.ArgGetString(args, "-encrypt2", "");
            if (encrypt2 == "")
                encrypt2 = Utility.MyUtility.ArgGetString(args, "-enc2", "");
            if(encrypt2 != "")
            {
                // If encryption throws, the original text is printed unchanged.
                try
                {
                    encrypt2 = Utility.EncryptionUtil.EncryptFIPS(encrypt2);
                }
                catch { }

                Console.WriteLine(encrypt2);
                return;
            }

            // -encrypt or -enc works the same way but uses the other encryption routine, and is
            // checked only when no -encrypt2 value was given.
            string encrypt = Utility.MyUtility.ArgGetString(args, "-encrypt", "");
            if (encrypt == "")
                encrypt = Utility.MyUtility.ArgGetString(args, "-enc", "");
            if(encrypt != "")
            {
                try
                {
                    encrypt = Utility.EncryptionUtil.Encrypt(encrypt);
                }
                catch {}

                Console.WriteLine(encrypt);
                return;
            }


			// A run file is required; without one, or if it does not exist, a message is printed
			// and nothing starts.
			string file = Utility.MyUtility.ArgGetString(args, "-file", "");
			if (file == "")
				file = Utility.MyUtility.ArgGetString(args, "-f", "");
			if(file == "")
            {
				Console.WriteLine("Missing -file <runfile> parameter.");
                return;
            }
            if(!System.IO.File.Exists(file))
            {
                Console.WriteLine("Run file '" + file + "' does not exist.");
                return;
            }

            string[] fileLines = System.IO.File.ReadAllLines(file);

            // The run file holds one argument per line, and every later option comes from this
            // decoded list, not from args.
            System.Collections.Generic.List<string> argList = Utility.MyUtility.DecodeArgs(new System.Collections.Generic.List<string>(fileLines));

            // Lowercased so the substring checks below ignore case.
            string scanType = Utility.MyUtility.ArgGetString(argList, "-scantype", "").ToLower();

            // Substring tests mean one value can choose several collections: "ldc,sdcnet" gives
            // ndc true (from "sdcnet"), ldc true, and sdc true because "sdcnet" also contains
            // "sdc".
            bool ndc = (scanType.Contains("ndc") || scanType.Contains("sdcnet"));
            bool ldc = scanType.Contains("ldc");
            bool sdc = scanType.Contains("sdc");
                
            // These locals shadow the static comment and outbase; the static outbase read by the
            // LDC thread is not changed on this path.
            string comment = Utility.MyUtility.ArgGetString(argList, "-comment", "");
            string outbase = Utility.MyUtility.ArgGetString(argList, "-outbase", "");

            string outfolder = Utility.MyUtility.ArgGetString(argList, "-outdir", "");
            string localname = NetworkDetective.DataCollection.GetLocalRunOutbase();

            // Unlike the other command-line paths, -hipaadeep does not set forHipaa here; HIPAA
            // comes only from the forHipaa parameter.
            forHipaaDeep = Utility.MyUtility.ArgHave(argList, "-hipaadeep");
            forPii = Utility.MyUtility.ArgHave(argList, "-pii");
            // With forPci set and no -pci value, the PCI scan type defaults to "quick", which
            // later gives the archive a .pci ending.
            pciScanType = Utility.MyUtility.ArgGetString(argList, "-pci", forPci ? "quick" : "");
            gdprScanType = Utility.MyUtility.ArgGetString(argList, "-gdpr", "");

            // With no -outbase, the name is "NetworkDetective-" followed by today's local date as
            // eight digits in year, month, day order.
            if (outbase == "")
            {
                string s = String.Format("{0:yyyyMMdd}", DateTime.Now);
                outbase = "NetworkDetective-" + s;
            }


            skipPdfs = Utility.MyUtility.ArgHave(argList, "-skippdfs");
            skipZips = Utility.MyUtility.ArgHave(argList, "-skipzips");
            // Missing gives -1, which becomes 5; 0 also becomes 5; 90 becomes 60; 30 stays 30.
            pdfTimeoutMins = Utility.MyUtility.ArgGetInt(argList, "-pdftimeout", -1);
            if (pdfTimeoutMins < 1)
                pdfTimeoutMins = 5;
            if (pdfTimeoutMins > 60)
                pdfTimeoutMins = 60;


            // The whole decoded run-file list is passed as allFlags, so NDC and SDC both get every
            // run-file option.
            StartCollections(ndc, ldc, sdc, file, comment, forHipaa, pciScanType, forHipaaDeep, false, forPci, forPii, gdprScanType, "", "", skipPdfs, skipZips, pdfTimeoutMins, false, argList);



			// Wait for the threads to finish.
			while(true)
			{
                CollectionStatus collectionStatus = GetCollectionStatus();

                if(!(collectionStatus.ndcRunning) && !(collectionStatus.ldcRunning) && !(collectionStatus.sdcRunning))
		        {
                    // Bundles the outputs only after every thread has ended, using this method's
                    // locals for outbase and outfolder.
                    FinalZipAndCopy(outfolder, outbase, localname, ndc, ldc, sdc, forHipaa, pciScanType, gdprScanType, brivoLorHipaaScanType, brivoLorScanType);
                    // Nothing is alive at this point, so StopEverything aborts nothing.
                    StopEverything();
                    break;
		        }
				else
				{
					System.Threading.Thread.Sleep(1000);
				}
			} // while
        } // end StartCollectionsFromCmdLine
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------
        //===================================================================================

    } // end class CollectionManager
} // end namespace DataCollectorGuiV2
