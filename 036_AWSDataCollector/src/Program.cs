/*
 * Entry point of the collector. -v and -vf only print the version. Otherwise Main parses the
 * settings and can redirect console output to files. With -chkpid it only reports whether the
 * recorded process is still running. Without it, Main writes a PID file, starts logging, deletes
 * earlier outputs, runs the scan, closes the log and adds the log and parameter files to the .aws
 * zip.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using Utility;
using Utility.CmdlineArgs;

namespace AWSDataCollector
{
    class Program
    {
        private static bool consoleredirect = false;
        private static string redirectStdOut = "";
        private static string redirectStdErr = "";
        /// <summary>
        /// Kept in the work directory; written by a normal run and read back by -chkpid.
        /// </summary>
        private static string pidFile = "awsclouddc-pid.txt";

        static void Main(string[] args)
        {
            // Arguments go through StdinAppendToArgs before any option is checked.
            args = CmdlineArgParser.StdinAppendToArgs(args.ToArray());

            // Mainly for AWS
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Version requests return before the configuration is parsed, so they work even
            // without a valid -workdir.
            if (MyUtility.ArgHave(args, "-v"))
            {
                Console.WriteLine(Version.version);
            }
            else
            if (MyUtility.ArgHave(args, "-vf"))
            {
                Console.WriteLine("version: " + Version.version);
            }
            else
            {
                AWSConfig config = new AWSConfig();
                config.ParseCommandLine(args);

                StreamWriter stdoutsw = null;
                StreamWriter stderrsw = null;

                //redirected to file
                if (MyUtility.ArgHave(args, "-consoleredirect"))
                {
                    consoleredirect = true;
                    try
                    {
                        redirectStdOut = config.workdir + "\\" + "awsclouddc-stdout.txt";
                        redirectStdErr = config.workdir + "\\" + "awsclouddc-stderr.txt";
                        stdoutsw = new StreamWriter(redirectStdOut);
                        // AutoFlush puts each console write into the file immediately; if a writer
                        // cannot be created, the exception is ignored.
                        stdoutsw.AutoFlush = true;
                        Console.SetOut(stdoutsw);
                        stderrsw = new StreamWriter(redirectStdErr);
                        stderrsw.AutoFlush = true;
                        Console.SetError(stderrsw);
                    }
                    catch (Exception)
                    {
                    }
                }


                if (MyUtility.ArgHave(args, "-chkpid"))
                {
                    // The status check neither rewrites the PID file nor starts a scan.
                    CheckPid(config);
                }
                else
                {
                    // create pid file.
                    try
                    {
                        Process process = Process.GetCurrentProcess();

                        // Failure to write the PID file is ignored; -chkpid will then report that
                        // it is not running.
                        File.WriteAllText(config.workdir + "\\" + pidFile, process.Id.ToString() ?? "");

                    }
                    catch
                    {
                    }

                    // We can't do anything here until we find out where we are supposed to send the logs.
                    Logger.Init(config);

                    // setup outputs
                    MyUtility.FileDelete(config.dbnameAws);
                    MyUtility.FileDelete(config.bundleLogAws);
                    MyUtility.FileDelete(config.zipAws);

                    MyUtility.FileDelete(config.discoveryLogAws);

                    MyUtility.FileDelete(Path.Combine(config.workdir, config.outbase) + ".log");
                    MyUtility.FileDelete(Path.Combine(config.workdir, config.outbase) + ".aws");

                    AWSScanHelper.RunScan(config);

                    Logger.Write("Collection completed.");
                    // The log is closed before AddExtraFilesToBundles copies the log file into the
                    // zip.
                    Logger.Close();

                    AddExtraFilesToBundles(config);
                }
            }
        }

        /// <summary>
        /// Each file is added in its own try, so a failure with the log file does not stop the
        /// parameter file from being added.
        /// </summary>
        private static void AddExtraFilesToBundles(AWSConfig config)
        {
            Logger.Write("Collection completed.");

            // Add the log file
            try
            {
                Utility.Zip.AddFileToZip(config.zipAws, config.logfile, "");
            }
            catch
            {

            }

            // add the parm file if there is one.
            try
            {
                if (config.pfile != "")
                {
                    Utility.Zip.AddFileToZip(config.zipAws, config.pfile, "");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// With append false the file is replaced by msg; otherwise msg is added at the end. Write
        /// errors are ignored.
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
            }
        }

        public static void BuildBundleLog(string buildlog, string msg)
        {
            BuildBundleLog(buildlog, msg, true);
        }

        private static void CheckPid(AWSConfig config)
        {
            try
            {
                if (!File.Exists(config.workdir + "\\" + pidFile))
                {
                    Console.WriteLine("Not running. PID file not found.");
                    return;
                }
                // The file is expected to hold only the numeric process id written by a normal
                // run.
                string content = File.ReadAllText(config.workdir + "\\" + pidFile).Trim();
                int PID = -1;
                if (!Int32.TryParse(content, out PID))
                {
                    Console.WriteLine("Not running. PID file could not be parsed.");
                    return;
                }
                // Throws when no process has that id, which the catch reports as "Not running."
                // followed by the exception message.
                Process process = Process.GetProcessById(PID);

                // A reused id belonging to another program is reported as a different exe.
                if (ProcessCheck.IsExe(process, "awsclouddc"))
                {
                    Console.WriteLine("Running.");
                }
                else
                {
                    Console.WriteLine("Not running. PID is a different exe.");
                }
            }
            catch (Exception x)
            {
                Console.WriteLine("Not running. " + x.Message);
            }
        }
    }
}
