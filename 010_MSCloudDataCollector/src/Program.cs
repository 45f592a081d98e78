/*
 * Entry point for a full collection. It parses options, optionally redirects console output,
 * records its PID and clears the previous run's outputs. It then runs the AZDF and ADF discoveries
 * in that order and packs each into its bundle. The AZDF database is created by DBHelper.Open
 * before the AZDF scan, because that scan opens the same path with FailIfMissing. After logging is
 * closed, the run log and the bundle logs are added to both bundles. -v, -vf and -chkpid are
 * separate modes that print to the console and return.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;

using Utility;

namespace MSCloudDataCollector
{
    class Program
    {
        static bool consoleredirect = false;
        static string redirectStdOut = "";
        static string redirectStdErr = "";
        static string pidFile = "msclouddc-pid.txt";

        static void Main(string[] args)
        {
            // Arguments piped on standard input are added to the command-line ones before any
            // option is checked.
            args = Utility.CmdlineArgs.CmdlineArgParser.StdinAppendToArgs(args.ToArray());

            // Forces TLS 1.2 for connections made through ServicePointManager.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            if (MyUtility.ArgHave(args, "-v"))
            {
                Console.WriteLine(Version.version);
                return;
            }

            if (MyUtility.ArgHave(args, "-vf"))
            {
                Console.WriteLine("version: " + Version.version);
                return;
            }

            AzureConfig config = new AzureConfig();
            // May end the process if -workdir does not exist.
            config.ParseCommandLine(args);

            StreamWriter stdoutWriter = null, errorWriter = null;

            if (MyUtility.ArgHave(args, "-consoleredirect"))
            {
                consoleredirect = true;
                try
                {
                    // Console output goes to files in the work directory; if creating either file
                    // fails, the rest of the redirection is skipped and the run continues.
                    redirectStdOut = config.workdir + "\\msclouddc-stdout.txt";
                    redirectStdErr = config.workdir + "\\msclouddc-stderr.txt";

                    stdoutWriter = new StreamWriter(redirectStdOut);
                    stdoutWriter.AutoFlush = true;
                    Console.SetOut(stdoutWriter);

                    errorWriter = new StreamWriter(redirectStdErr);
                    errorWriter.AutoFlush = true;
                    Console.SetError(errorWriter);
                }
                catch (Exception)
                {
                }
            }

            // -chkpid only reports whether an earlier run is alive and does not start a
            // collection; it is checked after parsing so that workdir can locate the PID file.
            if (MyUtility.ArgHave(args, "-chkpid"))
            {
                CheckPid(config);
                return;
            }

            try
            {
                Process myProcess = Process.GetCurrentProcess();
                // Records this process ID for a later -chkpid call; write errors are ignored.
                File.WriteAllText(config.workdir + "\\" + pidFile, myProcess.Id.ToString() ?? "");
            }
            catch
            {
                // Do nothing
            }

            // Ends the process here if parsing or credential decryption reported issues.
            Logger.Init(config);

            // Removes the previous run's outputs so old files cannot end up in the new bundles.
            MyUtility.FileDelete(config.dbnameAzdf);
            MyUtility.FileDelete(config.dbnameAdf);
            MyUtility.FileDelete(config.bundleLogAzdf);
            MyUtility.FileDelete(config.bundleLogAdf);
            MyUtility.FileDelete(config.zipAdf);
            MyUtility.FileDelete(config.zipAdzdf);
            MyUtility.FileDelete(config.discoveryLogAdf);
            MyUtility.FileDelete(config.discoveryLogAzdf);
            MyUtility.FileDelete(Path.Combine(config.workdir, "databaseErrors.log"));

            string scandate = config.workdir + "\\scan-date.txt";
            MyUtility.FileDelete(scandate);

            Logger.Write("Initializing database...");
            // Creates the AZDF database fresh; it must exist before AZDFScanHelper runs, because
            // discovery opens it with FailIfMissing.
            DBHelper.Open(config.dbnameAzdf);

            Logger.Write("Adding Start Details to database...");
            DBHelper.StartDetailToDatabase(config);

            Logger.Write("Running ADZF scan...");
            AZDFScanHelper.RunScan(config);

            AZDFScanHelper.BuildZip(config);

            Logger.Write("Running ADF scan...");
            ADFScanHelper.RunScan(config);

            ADFScanHelper.BuildZip(config);

            Logger.Write("Adding Finish Details to database...");

            DBHelper.FinishDetailToDatabase(config);

            Logger.Write("Closing database...");

            DBHelper.Close();

            Logger.Write("Collection completed.");

            Logger.Close();

            // Runs after the logger is closed, so the run log copied into each bundle already
            // holds its completion line.
            AddExtraLogsToBundles(config);
        }

        private static void AddExtraLogsToBundles(AzureConfig config)
        {
            Logger.Write("Collection completed.");

            try
            {
                // Each add is attempted separately, so a missing bundle or log does not stop the
                // others.
                Zip.AddFileToZip(config.zipAdzdf, config.logfile, "");
            }
            catch
            {
                // do nothing
            }

            try
            {
                Zip.AddFileToZip(config.zipAdf, config.logfile, "");
            }
            catch
            {
                // do nothing
            }

            try
            {
                Zip.AddFileToZip(config.zipAdzdf, config.bundleLogAzdf, "");
            }
            catch
            {
                // do nothing
            }

            try
            {
                Zip.AddFileToZip(config.zipAdf, config.bundleLogAdf, "");
            }
            catch
            {
                // do nothing
            }
        }

        public static void BuildBundleLog(string buildlog, string msg)
        {
            BuildBundleLog(buildlog, msg, true);
        }

        /// <summary>
        /// append=false replaces the file, starting a new bundle log. Write errors are ignored so
        /// that logging never stops a bundle build.
        /// </summary>
        public static void BuildBundleLog(string buildlog, string msg, bool append)
        {
            try
            {
                if (!append)
                {
                    File.WriteAllText(buildlog, msg + Environment.NewLine);
                }
                else
                {
                    File.AppendAllText(buildlog, msg + Environment.NewLine);
                }
            }
            catch
            {
                // Do nothing
            }
        }

        private static void CheckPid(AzureConfig config)
        {
            try
            {
                if (!File.Exists(config.workdir + "\\" + pidFile))
                {
                    Console.WriteLine("Not running. PID file not found.");
                    return;
                }

                string strPid = File.ReadAllText(config.workdir + "\\" + pidFile).Trim();
                int pid = -1;
                if (!int.TryParse(strPid, out pid))
                {
                    Console.WriteLine("Not running. PID file could not be parsed.");
                    return;
                }

                // GetProcessById throws when no such process exists; the handler then prints Not
                // running with the reason.
                Process p = Process.GetProcessById(pid);
                // A PID now used by another program is reported as a different exe instead of as
                // running.
                if (ProcessCheck.IsExe(p, "msclouddc"))
                {
                    Console.WriteLine("Running.");
                    return;
                }

                Console.WriteLine("Not running. PID is a different exe.");
            }
            catch (Exception e)
            {
                Console.WriteLine("Not running. " + e.Message);
            }
        }
    }
}
