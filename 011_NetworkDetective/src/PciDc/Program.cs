/*
 * Runs two data collections at once and packs their results into one archive. Main reads the
 * arguments into static fields, then starts a local collection thread and a security collection
 * thread that both read those fields. It polls both threads until neither is alive, printing each
 * finish message once, and only then calls BuildPackage. BuildPackage zips files named from
 * outbase into a .pci file, or a .pcd file for a deep scan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NetworkDetective;
using SecurityDetective;
using Utility;

namespace PciDc
{
    class Program
    {
        static Thread ldcThread;
        static Thread sdcThread;

        static void Main(string[] args)
        {
            // The executable's folder is passed to both collectors as their working directory.
            cwd = Path.GetDirectoryName(Application.ExecutablePath);
            List<string> argsA = MyUtility.DecodeArgs(args);

            // -v prints the bare version and -vf prints it with a label; both exit before any
            // collection starts.
            if (MyUtility.ArgHave(argsA, "-v"))
            {
                Console.WriteLine(NetworkDetective.Version.version);
                return;
            }
            else if (MyUtility.ArgHave(argsA, "-vf"))
            {
                string version = NetworkDetective.Version.version;
                Console.WriteLine("version: " + version);
                return;
            }

            fromPush = MyUtility.ArgHave(argsA, "-frompush");
            outbase = MyUtility.ArgGetString(argsA, "-outbase", "");
            outdir = MyUtility.ArgGetString(argsA, "-outdir", "");
            // With no -outdir, the archive goes to the relative folder "output", so that folder is
            // created here.
            if (outdir == "")
            {
                MyUtility.CreateDir("output");
            }
            comment = MyUtility.ArgGetString(argsA, "-comment", comment);
            if (outbase == "")
            {
                outbase = NetworkDetective.DataCollection.GetLocalRunOutbase();
            }
            if (MyUtility.ArgHave(argsA, "-deep"))
            {
                pciScanType = "deep";
            }
            // The raw args are passed on, not the decoded list.
            NetworkDetective.DataCollection.argList = new List<string>(args);

            // All static fields must be set before the threads start, since both threads read them
            // without locking.
            Console.WriteLine("Local data collection thread started.");
            ldcThread = new Thread(new ThreadStart(StartLdcCollection));
            ldcThread.IsBackground = true;
            ldcThread.Start();

            Console.WriteLine("Security data collection thread started.");
            sdcThread = new Thread(new ThreadStart(StartSdcCollection));
            sdcThread.IsBackground = true;
            sdcThread.Start();

            Console.WriteLine("Waiting on both threads to finish...");
            // Polling starts after at least two seconds have passed.
            Thread.Sleep(2000);
            bool ldcEnded = false;
            bool sdcEnded = false;
            while (ldcThread.IsAlive || sdcThread.IsAlive)
            {
                // The flags make each finish message print only once, even though the loop checks
                // every 500 ms.
                if (!ldcThread.IsAlive && !ldcEnded)
                {
                    ldcEnded = true;
                    Console.WriteLine("Local data collection thread finished.");
                    if (!sdcEnded)
                        Console.WriteLine("Waiting on security thread to finish...");
                }
                if (!sdcThread.IsAlive && !sdcEnded)
                {
                    sdcEnded = true;
                    Console.WriteLine("Security data collection thread finished.");
                    if (!ldcEnded)
                        Console.WriteLine("Waiting on local data collection thread to finish...");
                }
                Thread.Sleep(500);
            }
            // These catch a thread that ended without the loop body seeing it, for example when
            // both finish within the first two seconds and the loop never runs.
            if (!ldcEnded)
                Console.WriteLine("Local data collection thread finished.");
            if (!sdcEnded)
                Console.WriteLine("Security data collection thread finished.");

            BuildPackage();
            Console.WriteLine("Collection finished.");
        }

        static void StartLdcCollection()
        {
            NetworkDetective.DataCollection.RunLocal(cwd, "", outbase, comment, false, pciScanType, fromPush, false, false);
        }

        static void StartSdcCollection()
        {
            List<string> args = new List<string>();
            args.Add("-testports");
            args.Add("-testurls");
            args.Add("-wifi");
            args.Add("-policies");
            args.Add("-screensaver");
            args.Add("-usb");
            args.Add("-nozip");
            // The .sdf file that BuildPackage packs is named from this same outbase.
            args.Add("-sdfbase"); args.Add(outbase);
            if (fromPush)
            {
                args.Add("-frompush");
            }

            SecurityDetective.DataCollection.Run(args, cwd);
        }

        static void BuildPackage()
        {
            Console.WriteLine("Generating final collection package.");

            List<string> fileList = new List<string>();
            fileList.Add(outbase+".cdf");
            fileList.Add(outbase+".sdf");
            fileList.Add(outbase+".wdf");
            fileList.Add("scan-date.txt");
            // Example: with outbase "ABC" and a quick scan, the archive is output\ABC.pci; with
            // -deep and -outdir "out" it becomes out\ABC.pcd.
            string zipFilename = "output\\" + outbase + ".pci";
            if (pciScanType == "deep")
                zipFilename = "output\\" + outbase + ".pcd";
            if (outdir != "")
            {
                if(pciScanType == "deep")
                    zipFilename = outdir+"\\"+outbase+".pcd";
                else
                    zipFilename = outdir + "\\" + outbase + ".pci";
            }
            // The file names are relative, so they resolve against the process's current
            // directory.
            Zip.Compress(zipFilename, fileList, "ziptmp");
        }


        static string cwd = "";
        static string outbase = "";
        static string outdir = "";
        static string comment = "";
        /// <summary>
        /// The default is "quick"; it becomes "deep" only when -deep is given.
        /// </summary>
        static string pciScanType = "quick";
        static bool fromPush = false;
    }
}
