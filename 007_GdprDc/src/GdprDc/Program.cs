/*
 * Runs a combined collection: it reads command-line switches, runs the local collection and the
 * security collection at the same time on two background threads, waits for both to end, and then
 * zips their output files into one package. Static fields carry the parsed options from Main to
 * the two thread entry points and to BuildPackage, so Main sets them all before it starts either
 * thread. Both collectors get the same outbase, which is the name the package expects on its input
 * files and gives to the zip.
 */
using NetworkDetective;
using SecurityDetective;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Utility;

namespace GdprDc
{
    class Program
    {
        /// <summary>
        /// Folder of the executable, passed to both collectors.
        /// </summary>
        private static String cwd = "";
        private static String outbase = "";
        private static String outdir = "";
        private static String comment = "";
        /// <summary>
        /// Stays "quick" unless -deep is given, and is passed to the local collection.
        /// </summary>
        private static String gdprScanType = "quick";
        private static Thread ldcThread;
        private static Thread sdcThread;
        private static bool fromPush = false;

        static void Main(string[] args)
        {
            cwd = Path.GetDirectoryName(Application.ExecutablePath);

            List<string> argList = MyUtility.DecodeArgs(args);

            // -v and -vf only print the version and run no collection.
            if (MyUtility.ArgHave(argList, "-v"))
            {
                Console.WriteLine(NetworkDetective.Version.version);
            }
            else if (MyUtility.ArgHave(argList, "-vf"))
            {
                Console.WriteLine("version: " + NetworkDetective.Version.version);
            }
            else
            {
                fromPush = MyUtility.ArgHave(argList, "-frompush");
                outbase = MyUtility.ArgGetString(argList, "-outbase", "");
                
                outdir = MyUtility.ArgGetString(argList, "-outdir", "");
                // Without -outdir, the relative "output" folder is created, because BuildPackage
                // then writes the zip there.
                if (outdir == "")
                {
                    MyUtility.CreateDir("output");
                }

                comment = MyUtility.ArgGetString(argList, "-comment", comment);

                // With no -outbase, the name comes from the local collection code, so every output
                // file and the zip still share one base name.
                if (outbase == "")
                {
                    outbase = NetworkDetective.DataCollection.GetLocalRunOutbase();
                }
                if (MyUtility.ArgHave(argList, "-deep"))
                {
                    gdprScanType = "deep";
                }

                NetworkDetective.DataCollection.argList = new List<String>(args);

                Console.WriteLine("Local data collection thread started.");
                ldcThread = new Thread(StartLdcCollection);
                // Background threads do not keep the process alive, so Main must wait for them
                // before it packages their files.
                ldcThread.IsBackground = true;
                ldcThread.Start();

                Console.WriteLine("Security data collection thread started.");
                sdcThread = new Thread(StartSdcCollection);
                sdcThread.IsBackground = true;
                sdcThread.Start();

                Console.WriteLine("Waiting on both threads to finish...");
                Thread.Sleep(2000);

                // These flags make sure each finish message is printed only once.
                bool ldcThreadFinished = false;
                bool sdcThreadFinished = false;

                // Polls every 500 ms while either thread runs, reports whichever ends first and
                // says it is waiting on the other.
                while (ldcThread.IsAlive || sdcThread.IsAlive)
                {
                    if (!ldcThread.IsAlive && !ldcThreadFinished)
                    {
                        ldcThreadFinished = true;
                        Console.WriteLine("Local data collection thread finished.");
                        if (!sdcThreadFinished)
                            Console.WriteLine("Waiting on security thread to finish...");
                    }

                    if (!sdcThread.IsAlive && !sdcThreadFinished)
                    {
                        sdcThreadFinished = true;
                        Console.WriteLine("Security data collection thread finished.");
                        if (!ldcThreadFinished)
                            Console.WriteLine("Waiting on local data collection thread to finish...");
                    }

                    Thread.Sleep(500);
                }

                // A thread that ends after its check but before the loop condition is tested
                // leaves the loop unreported, so the message is printed here.
                if (!ldcThreadFinished)
                    Console.WriteLine("Local data collection thread finished.");
                if (!sdcThreadFinished)
                    Console.WriteLine("Security data collection thread finished.");

                // Runs only after both threads have ended, so their output files are complete.
                BuildPackage();

                Console.WriteLine("Collection finished.");
            }
        }
        private static void StartLdcCollection()
        {
            // Forwards the shared outbase, comment, push flag and scan type. The other arguments
            // are fixed.
            NetworkDetective.DataCollection.RunLocal(cwd, "", outbase, comment, false, "", fromPush, false, false, gdprScanType);
        }
        private static void StartSdcCollection()
        {

            // Build arg string to run SDC
            List<string> args = new List<string>();

            args.Add("-testports");
            args.Add("-testurls");
            args.Add("-wifi");
            args.Add("-policies");
            args.Add("-screensaver");
            args.Add("-usb");
            args.Add("-nozip");
            // The security output is named from the same outbase that BuildPackage expects.
            args.Add("-sdfbase");
            args.Add(outbase);
            if (fromPush)
            {
                args.Add("-frompush");
            }

            SecurityDetective.DataCollection.Run(args, cwd);
        }
        private static void BuildPackage ()
        {
            Console.WriteLine("Generating final collection package.");

            // Bundle all of the files into a zip container
            List<String> fileList = new List<string>();
            // Paths are relative to the current directory. For example, outbase "site1" gives
            // site1.cdf, site1.sdf, site1.wdf and scan-date.txt.
            fileList.Add(outbase + ".cdf");
            fileList.Add(outbase + ".sdf");
            fileList.Add(outbase + ".wdf");
            fileList.Add("scan-date.txt");
            String zipFile = "output\\" + outbase + ".zip";
            if (gdprScanType == "deep")
            {
                zipFile = "output\\" + outbase + ".zip";
            }
            // With -outdir "D:\scans" and outbase "site1", the zip is D:\scans\site1.zip.
            // Otherwise it is output\site1.zip.
            if (outdir != "")
            {
                if (gdprScanType == "deep")
                {
                    zipFile = outdir + "\\" + outbase + ".zip";
                }
                else
                {
                    zipFile = outdir + "\\" + outbase + ".zip";
                }
            }

            Zip.Compress(zipFile, fileList, "ziptmp");
        }
    }
}
