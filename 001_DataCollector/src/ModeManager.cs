/*
 * Runs up to three collections (ndc, ldc, sdc) on background threads and tracks them through one
 * shared status object. StartCollections records which collections are wanted, copies the run
 * settings into static fields that the thread bodies read, starts the wanted threads and starts a
 * one-second timer that refreshes the running flags. Callers poll GetCollectionStatus, which stops
 * that timer once no thread is alive. The command-line path reads the run file, starts the
 * collections, polls once a second until all have ended, then packs the outputs with
 * FinalZipAndCopy and calls StopEverything. GetCollectionStatus needs StartCollections to have
 * created the threads first.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Threading;
using Utility;
using System.IO;

namespace DataCollector
{
    /// <summary>
    /// Pairs, for each collection, whether it was requested (Wanted) with whether its thread is
    /// still alive (Running); the shared instance is guarded by locking on itself.
    /// </summary>
    public class CollectionStatus
    {
        public bool ndcRunning = false;
        public bool ldcRunning = false;
        public bool sdcRunning = false;
        public bool ndcWanted = false;
        public bool ldcWanted = false;
        public bool sdcWanted = false;
        public CollectionStatus() {
        }
    } // class CollectionStatus

    public static class CollectionManager
    {
        /// <summary>
        /// Argument lists for the ndc and sdc runs; StartCollections rebuilds each one as "-file
        /// &lt;run file&gt;" just before starting that thread.
        /// </summary>
        static List<string> ndfFlags = new List<string>();
        static List<string> sdfFlags = new List<string>();

        /// <summary>
        /// Run settings copied in by StartCollections so the thread bodies can read them;
        /// StartLdcCollection reads comment and forHipaa.
        /// </summary>
        static string runFile = "";
        static string comment = "";
        static bool forHipaa = false;

        /// <summary>
        /// Recreated on every StartCollections call; a thread for an unwanted collection is created
        /// but never started, so its IsAlive stays false and it counts as finished.
        /// </summary>
        static Thread ndcThread;
        static Thread ldcThread;
        static Thread sdcThread;

        static CollectionStatus collectionStatus = new CollectionStatus();
        /// <summary>
        /// Fires every second on a thread-pool thread, which is why SetCollectionStatus takes the
        /// lock before writing the flags.
        /// </summary>
        static System.Timers.Timer statusTimer;

        private static void statusTimer_Tick(object sender, EventArgs e)
        {
            SetCollectionStatus();
        }

        private static void SetCollectionStatus()
        {
            lock (collectionStatus)
            {
                // The threads are null until StartCollections runs; the empty catch makes a tick
                // before that a no-op instead of an unhandled exception on the timer thread.
                try
                {
                    collectionStatus.ldcRunning = ldcThread.IsAlive;
                    collectionStatus.ndcRunning = ndcThread.IsAlive;
                    collectionStatus.sdcRunning = sdcThread.IsAlive;
                }
                catch { }
            }
        } // SetCollectionStatus()

        /// <summary>
        /// Returns a new copy, so callers can read it without holding the lock. The running flags
        /// are read from IsAlive directly, not from the cached ones, so they are current even
        /// between timer ticks. Throws NullReferenceException if StartCollections has not yet
        /// created the threads.
        /// </summary>
        public static CollectionStatus GetCollectionStatus()
        {
            CollectionStatus cs = new CollectionStatus();

            lock (collectionStatus)
            {
                cs.ldcRunning = ldcThread.IsAlive;
                cs.ndcRunning = ndcThread.IsAlive;
                cs.sdcRunning = sdcThread.IsAlive;
                cs.ndcWanted = collectionStatus.ndcWanted;
                cs.ldcWanted = collectionStatus.ldcWanted;
                cs.sdcWanted = collectionStatus.sdcWanted;

                // Once every thread has ended, the refresh timer has nothing left to track, so the
                // first poll that sees this also stops it.
                if (! ndcThread.IsAlive && ! ldcThread.IsAlive && ! sdcThread.IsAlive) {
                    statusTimer.Stop();
                }
            }
            return cs;
        } // GetCollectionStatus()

        public static void StartCollectionsFromCmdLine(string[] args)
        {
            StartCollectionsFromCmdLine(args, false);
        } // StartCollectionsFromCmdLine()

        /// <summary>
        /// The local runFile and comment declared below hide the static fields of the same names;
        /// the values reach the statics only through StartCollections.
        /// </summary>
        public static void StartCollectionsFromCmdLine(string[] args, bool forHipaa)
        {
            NdSettings.cwd = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            if (Utility.MyUtility.ArgHave(args, "-v"))
            {
                Console.WriteLine(Version.version);
                return;
            }

            // -encrypt wins over -enc. If either is given, only the encrypted value is printed and
            // no collection runs; if Encrypt throws, the input is printed unchanged.
            string enc = Utility.MyUtility.ArgGetString(args, "-encrypt", "");
            if (enc == "")
                enc = Utility.MyUtility.ArgGetString(args, "-enc", "");
            if (enc != "")
            {
                try
                {
                    enc = Utility.EncryptionUtil.Encrypt(enc);
                }
                catch{}
                // write out to STDOUT
                Console.WriteLine(enc);
                return;
            }


            // -file parameter is required:
            string runFile = Utility.MyUtility.ArgGetString(args, "-file", "");
            // -f is accepted when -file is absent; an empty or nonexistent path prints a message
            // and returns before anything starts.
            if (runFile == "")
                runFile = Utility.MyUtility.ArgGetString(args, "-f", "");
            if (runFile == "")
            {
                Console.WriteLine("Missing -file <runfile> parameter.");
                return;
            }
            if (!File.Exists(runFile))
            {
                Console.WriteLine("Run file '" + runFile + "' does not exist.");
                return;
            }

            // validate the run file, we need to know scantype and outbase
            string[] lines = File.ReadAllLines(runFile);

            // the scantype could be of the form: "NdcSdcNet | Ldc"
            string scanType = Utility.MyUtility.ArgGetString(lines, "-scantype", "").ToLower();
            // Substring matches on the lowered text: for "NdcSdcNet | Ldc" the text "ndcsdcnet |
            // ldc" contains "ndc", "ldc" and "sdc" (inside "sdcnet"), so all three flags come out
            // true.
            bool runNdc = (scanType.Contains("ndc") || scanType.Contains("sdcnet"));
            bool runLdc = (scanType.Contains("ldc"));
            bool runSdc = (scanType.Contains("sdc"));

            string comment = Utility.MyUtility.ArgGetString(lines, "-comment", "");
            string outbase = Utility.MyUtility.ArgGetString(lines, "-outbase", "");
            string outfolder = Utility.MyUtility.ArgGetString(lines, "-outdir", "");
            // Base name for the local output files; FinalZipAndCopy appends .cdf, .sdf and .wdf to
            // it.
            string localname = NetworkDetective2Dll.NetworkDetective.GetLocalRunOutbase();
            if (outbase == "")
            {
                // With no -outbase, the name gets the current date as eight digits, year then
                // month then day.
                string date = string.Format("{0:yyyyMMdd}", DateTime.Now);
                outbase = "NetworkDetective-" + date;
            }

            // do the work
            StartCollections(runNdc, runLdc, runSdc, runFile, comment, forHipaa);

            // Polls once a second. If no collection was wanted, the first poll already sees
            // nothing running and goes straight to packing.
            while (true)
            {
                CollectionStatus cs = CollectionManager.GetCollectionStatus();
                if (!cs.ndcRunning && !cs.ldcRunning && !cs.sdcRunning)
                {
                    FinalZipAndCopy(outfolder, outbase, localname, runNdc, runLdc, runSdc, forHipaa);
                    StopEverything();
                    return;
                }
                Thread.Sleep(1000);
            }
        } // StartCollectionsFromCmdLine()

        /// <summary>
        /// Must run before any GetCollectionStatus call. Each call replaces the threads and the
        /// timer, but the shared status object is kept and only its Wanted flags are overwritten.
        /// </summary>
        public static void StartCollections(bool runNdc, bool runLdc, bool runSdc, 
                                                string runFileName, string runComment, bool runForHipaa)
        {
            ndcThread = new Thread(StartNdcCollection);
            ndcThread.IsBackground = true;
            ldcThread = new Thread(StartLdcCollection);
            ldcThread.IsBackground = true;
            sdcThread = new Thread(StartSdcCollection);
            sdcThread.IsBackground = true;

            statusTimer = new System.Timers.Timer(1000);
            statusTimer.Elapsed += new ElapsedEventHandler(statusTimer_Tick);
            statusTimer.AutoReset = true;

            collectionStatus.ndcWanted = runNdc;
            collectionStatus.ldcWanted = runLdc;
            collectionStatus.sdcWanted = runSdc;
            runFile = runFileName;
            comment = runComment;
            forHipaa = runForHipaa;

            // Each flag list is filled before its thread starts, because the thread body reads the
            // list as soon as it runs.
            if (collectionStatus.ndcWanted)
            {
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
                sdfFlags.Clear();
                sdfFlags.Add("-file");
                sdfFlags.Add(runFile);
                sdcThread.Start();
            }

            // Sets the running flags at once, so they do not sit stale until the first tick a
            // second later.
            SetCollectionStatus(); // initial state
            statusTimer.Enabled = true;
            statusTimer.Start();
        } // StartCollections()


        private static void StartNdcCollection()
        {
            try
            {
                NetworkDetective2Dll.NetworkDetective.Run(ndfFlags, NdSettings.cwd, false);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.ToString());
            }
        } // StartNdcCollection()

        /// <summary>
        /// Takes no flag list; it reads the comment and forHipaa statics set by StartCollections.
        /// </summary>
        private static void StartLdcCollection()
        {
            // outbase does not get used here because we let LDC compute the outbase (must match what NDC creates on the client)
            NetworkDetective2Dll.NetworkDetective.RunLocal(NdSettings.cwd, "", "", comment, forHipaa);
        } // StartLdcCollection()

        private static void StartSdcCollection()
        {
            SecurityDetectiveDll.SecurityDetective.Run(sdfFlags, NdSettings.cwd);
        } // StartSdcCollection()

        /// <summary>
        /// For each thread still alive, the ndc and sdc libraries are first asked to stop and then
        /// the thread is aborted; the ldc thread is only aborted. Every exception is swallowed, so
        /// a failure on one thread does not stop the checks on the others.
        /// </summary>
        public static void StopEverything()
        {
            try
            {
                if (ndcThread != null && ndcThread.IsAlive)
                {
                    NetworkDetective2Dll.NetworkDetective.StopEverything();
                    try
                    {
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
                    SecurityDetectiveDll.SecurityDetective.StopEverything();
                    try
                    {
                        sdcThread.Abort();
                    }
                    catch { }
                }
            }
            catch { }
        } // StopEverything()



        /// <summary>
        /// Adds .hdf (forHipaa) or .zip unless the name already ends with it, whatever its case.
        /// For example, outfolder "C:\out" and outbase "scan" give "C:\out\scan.zip", and the ndf
        /// name is "C:\out\scan.ndf".
        /// </summary>
        public static void FinalZipAndCopy(string outfolder, string outbase, string localname, 
            bool ndc, bool ldc, bool sdc, 
            bool forHipaa)
        {
            string ndf_filename = "";

            List<string> flist = new List<string>();
            string outfile = outfolder + "\\" + outbase;
            if (forHipaa)
            {
                if (!outfile.ToLower().EndsWith(".hdf"))
                    outfile += ".hdf";
            }
            else
            {
                if (!outfile.ToLower().EndsWith(".zip"))
                    outfile += ".zip";
            }
            // Both extensions are four characters long, so removing the last four always strips
            // exactly the extension added or kept above.
            ndf_filename = outfile.Substring(0, outfile.Length - 4) + ".ndf";

            flist.Clear();
            if(ndc)
                flist.Add(ndf_filename);
            if (ldc)
                flist.Add(localname + ".cdf");
            if (sdc)
                flist.Add(localname + ".sdf");
            // The .wdf file is packed on every run, whichever collections were chosen.
            flist.Add(localname + ".wdf");

            Zip.Compress(outfile, flist, "ziptmp");
            // Only the .ndf is deleted after packing; the local .cdf, .sdf and .wdf files remain
            // on disk.
            File.Delete(ndf_filename);
        }


    } // CollectionManager
}
