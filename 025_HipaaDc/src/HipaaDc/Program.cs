/*
 * Runs a local collector and a security collector in parallel on background threads, then bundles
 * their files into one .hdf package. Main first parses the arguments into static fields, because
 * both thread entry points and BuildPackage read those fields rather than taking parameters. Main
 * polls the threads until neither is alive, so BuildPackage runs only after both collectors have
 * returned. The -v and -vf options print the version and skip collection entirely.
 */
using NetworkDetective;
using System;
using System.Collections.Generic;
using System.Threading;
using Utility;
using System.IO;

namespace HipaaDc
{
    class Program
    {
        /// <summary>
        /// Directory of the running executable; both collectors receive it as their working base.
        /// </summary>
        static string cwd = "";

        /// <summary>
        /// Shared base file name, set in Main before the threads start and used to name the
        /// collected files and the final package.
        /// </summary>
        static string outbase = "";
        static string outdir = "";
        static string comment = "";
        static bool fromPush = false;
        static bool forHipaaDeep = false;

        static Thread ldcThread;
        static Thread sdcThread;

        static void Main(string[] args)
        {
            cwd = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

            List<string> argsList = MyUtility.DecodeArgs(args);

            if (MyUtility.ArgHave(argsList, "-v"))
                Console.WriteLine(NetworkDetective.Version.version);
            else if (MyUtility.ArgHave(argsList, "-vf"))
                Console.WriteLine("version: " + NetworkDetective.Version.version);
            else
            {
                fromPush = MyUtility.ArgHave(argsList, "-frompush");
                outbase = MyUtility.ArgGetString(argsList, "-outbase", "");
                outdir = MyUtility.ArgGetString(argsList, "-outdir", "");
                if (MyUtility.ArgHave(argsList, "-hipaadeep") || MyUtility.ArgHave(argsList, "-deep"))
                    forHipaaDeep = true;

                // Without -outdir the default output folder is created here, because BuildPackage
                // then writes into output\ by default.
                if (outdir == "")
                    MyUtility.CreateDir("output");
                comment = MyUtility.ArgGetString(argsList, "-comment", comment);

                // An empty outbase is filled in before either thread starts, so both collectors
                // and BuildPackage use the same name.
                if(outbase == "")
                    outbase = NetworkDetective.DataCollection.GetLocalRunOutbase();

                // The raw args, not the decoded list, are handed to DataCollection.
                DataCollection.argList = new List<string>(args);

                Console.WriteLine("Local data collection thread started.");
                ldcThread = new Thread(StartLdcCollection);
                // A background thread does not keep the process alive on its own; the polling loop
                // below is what makes Main wait for it.
                ldcThread.IsBackground = true;
                ldcThread.Start();

                Console.WriteLine("Security data collection thread started.");
                sdcThread = new Thread(StartSdcCollection);
                sdcThread.IsBackground = true;
                sdcThread.Start();

                Console.WriteLine("Waiting on both threads to finish...");
                Thread.Sleep(2000);

                // The flags make each finished message print only once; a thread that ends during
                // the last sleep is reported after the loop instead.
                bool ldcfin = false;
                bool sdcfin = false;
                while (ldcThread.IsAlive || sdcThread.IsAlive)
                {
                    if (!ldcThread.IsAlive && !ldcfin)
                    {
                        ldcfin = true;
                        Console.WriteLine("Local data collection thread finished.");
                        if (!sdcfin)
                            Console.WriteLine("Waiting on security thread to finish...");
                    }
                    if (!sdcThread.IsAlive && !sdcfin)
                    {
                        sdcfin = true;
                        Console.WriteLine("Security data collection thread finished.");
                        if (!ldcfin)
                            Console.WriteLine("Waiting on local data collection thread to finish...");
                    }
                    Thread.Sleep(500);
                }

                if(!ldcfin)
                    Console.WriteLine("Local data collection thread finished.");
                if (!sdcfin)
                    Console.WriteLine("Security data collection thread finished.");

                BuildPackage();
                Console.WriteLine("Collection finished.");
            }
        }

        private static void StartLdcCollection()
        {
            NetworkDetective.DataCollection.RunLocal(cwd, "", outbase, comment, true, "",
                fromPush, forHipaaDeep, false);
        }

        private static void StartSdcCollection()
        {
            List<string> argsForSdc = new List<string>();
            argsForSdc.Add("-testports");
            argsForSdc.Add("-testurls");
            argsForSdc.Add("-wifi");
            argsForSdc.Add("-policies");
            argsForSdc.Add("-screensaver");
            argsForSdc.Add("-usb");

            argsForSdc.Add("-nozip");

            // Passing outbase as -sdfbase gives the security collector the same base name that
            // BuildPackage uses for the .sdf entry.
            argsForSdc.Add("-sdfbase");
            argsForSdc.Add(outbase);

            if (fromPush)
                argsForSdc.Add("-frompush");

            SecurityDetective.DataCollection.Run(argsForSdc, cwd);
        }

        private static void BuildPackage()
        {
            Console.WriteLine("Generating final collection package.");

            List<string> filesToZip = new List<string>();
            // The three data files take the outbase prefix, while scan-date.txt is listed by its
            // fixed name.
            filesToZip.Add(outbase + ".cdf");
            filesToZip.Add(outbase + ".sdf");
            filesToZip.Add(outbase + ".wdf");
            filesToZip.Add("scan-date.txt");

            // With outbase "scan1" this gives output\scan1.hdf, or out\scan1.hdf when -outdir is
            // out.
            string final = "output\\" + outbase + ".hdf";
            if (outdir != "")
                final = outdir + "\\" + outbase + ".hdf";

            Zip.Compress(final, filesToZip, "ziptmp");
        }
    }
}
