/*
 * Downloads three test files from a base URL through an external downloader, waits, and then
 * checks which files reached the disk intact. It writes one pass or fail line for each URL. A test
 * passes when the file is absent or its SHA-256 differs from the expected value, and fails when
 * the hash matches, so a pass means something between the network and the disk blocked or changed
 * the file. Settings come from command-line options. Progress goes to a log in the work directory,
 * and the temporary download folder is recreated at the start and removed at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LordeNia
{
    class Program
    {
        /// <summary>
        /// Milliseconds to wait between the download pass and the check pass; can be changed with
        /// -delay.
        /// </summary>
        static int defaultDelay = 10000;
        /// <summary>
        /// Milliseconds passed to the downloader as -timeout; can be changed with -downloadtimeout.
        /// </summary>
        static int defaultDownloadTimeout = 60000;
        static Log log = null;
        static bool debugMode = false;

        static void Main(string[] args)
        {
            try
            {
                // -v prints the version and exits before any folder, log or results file is
                // touched.
                if (Util.ArgHave(args, "-v"))
                {
                    Console.WriteLine(Version.version);
                    System.Environment.Exit(0);
                }

                string exeDir = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                // Values that are not numbers fall back to these defaults.
                int delay = Util.ArgGetInt(args, "-delay", defaultDelay);
                int downloadTimeout = Util.ArgGetInt(args, "-downloadtimeout", defaultDownloadTimeout);
                string resultsFile = Util.ArgGetString(args, "-results", "results.txt");
                string workdir = Util.ArgGetString(args, "-workdir", exeDir);
                debugMode = Util.ArgHave(args, "-debug");
                string baseUrl = Util.ArgGetString(args, "-baseurl", "https://secure.eicar.org/");

                string tmpdir = System.IO.Path.Combine(workdir, "tmpdl");
                // A relative results name is placed under the work directory, while a rooted one
                // is kept because Path.Combine returns a rooted second path as it is. The old
                // results are deleted first, so a run that aborts leaves no stale file behind.
                resultsFile = System.IO.Path.Combine(workdir, resultsFile);
                Util.FileDelete(resultsFile, 1000);

                
                log = new Log(workdir, "lordenia", "log");
                // No copies are kept, so each run overwrites lordenia.log.
                log.LogsToKeep = 0;
                log.Open();


                WriteToLog("Version: " + Version.version);
                WriteToLog("Delay (ms): " + delay.ToString());

                // refresh the tmp download folder
                WriteToLog("Creating tmp download folder...");
                // Removing the folder and creating it again means no file from an earlier run can
                // be taken for a fresh download.
                Util.RemoveDir(tmpdir, 2000);
                Util.CreateDir(tmpdir, 2000);

                // create a list of download tests
                List<DownloadTest> tests = new List<DownloadTest>();
                tests.Add(new DownloadTest(
                     baseUrl + "eicar.com",
                     "275A021BBFB6489E54D471899F7DB9D1663FC695EC2FE2A2C4538AABF651FD0F"
                    ));

                tests.Add(new DownloadTest(
                     baseUrl + "eicar_com.zip",
                     "2546DCFFC5AD854D4DDC64FBF056871CD5A00F2471CB7A5BFD4AC23B6E9EEDAD"
                    ));

                tests.Add(new DownloadTest(
                     baseUrl + "eicarcom2.zip",
                     "E1105070BA828007508566E28A2B8D4C65D192E9EAF3B7868382B7CAE747B397"
                    ));


                string stdOut = "";
                string stdErr = "";
                // The downloader must sit next to this executable; it is started in the current
                // directory, not in workdir.
                string exe = Path.Combine(exeDir, "talrato.exe");
                string args2 = "";
                string calcSha = "";
                string fullpath = "";


                // download test files
                foreach (DownloadTest t in tests)
                {
                    try
                    {
                        WriteToLog("Downloading URL: " + t.url);
                        fullpath = Path.Combine(tmpdir, t.filename);
                        // Only the output path is quoted; the URL is inserted as it is.
                        args2 = string.Format("-url {0} -outfile \"{1}\" -timeout {2}", t.url, fullpath, downloadTimeout);

                        stdOut = Util.RunCommand(exe, args2, ref stdErr);
                        WriteToLog("STDOUT: " + stdOut);
                        WriteToLog("STDERR: " + stdErr);

                        // The download counts as a success only if standard output starts with
                        // SUCCESS, in any case; otherwise the standard error text is kept. The
                        // check pass below decides only from the file on disk.
                        if (stdOut.ToUpper().StartsWith("SUCCESS"))
                        {
                            t.downloadSuccess = true;
                        }
                        else
                        {
                            t.downloadError = stdErr;
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteToLog("Error: " + ex.Message);
                    }
                }

                
                //add a delay for malware scanners to take their time
                WriteToLog("Delaying " + delay.ToString() + " ms before checking files...");
                // Gives scanners time to remove or change the files before they are hashed.
                Thread.Sleep(delay);
                calcSha = "";

                // check the downloaded files (if any) 
                foreach (DownloadTest t in tests)
                {               
                    try
                    {
                        WriteToLog("Checking: " + t.filename);
                        fullpath = Path.Combine(tmpdir, t.filename);

                        if (File.Exists(fullpath))
                        {
                            calcSha = Util.GetSHA256Checksum(fullpath);
                            // This is an exact string comparison; GetSHA256Checksum returns
                            // uppercase hex without separators, the same form as the expected
                            // values.
                            if (calcSha == t.chksum)
                            {
                                t.finalResult = "FAILED - Checksums matched";
                                WriteToLog("  Checksums match - FAILED");
                            }
                            else
                            {
                                t.finalResult = "PASSED - File downloaded, but checksums did not match";
                                WriteToLog("  File exists, chksums do not match - PASSED");
                            }
                        }
                        else
                        {
                            // A missing file counts as a pass, whatever kept it off the disk.
                            t.finalResult = "PASSED";
                            WriteToLog("  File was not downloaded - PASSED.");
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception here, such as a file locked while it is hashed, leaves
                        // finalResult at its starting value of FAILED.
                        WriteToLog("Error: " + ex.Message);
                    }
                }

                // results file

                List<string> results = new List<string>();
                foreach (DownloadTest t in tests)
                {
                    try
                    {
                        // Writes one line per test as url|result, in the order the tests were
                        // added.
                        results.Add(string.Format("{0}|{1}", t.url, t.finalResult));
                    }
                    catch { }

                }

                File.WriteAllLines(resultsFile, results.ToArray());


                // clear the download folder
                Util.RemoveDir(tmpdir);
            }
            catch (Exception ex)
            {
                // An unhandled error is printed, and if it happens before the results are written,
                // no results file is left.
                Console.WriteLine(ex.ToString());
            }

        }

        /// <summary>
        /// Echoes to the console in debug mode; log.Write only echoes when Log.Debug is set, which
        /// stays false here, so nothing is printed twice. Logging errors are ignored.
        /// </summary>
        private static void WriteToLog(string msg)
        {
            try
            {
                if (debugMode)
                {
                    Console.WriteLine(msg);
                }
                log.Write(msg);
            }
            catch { }
        }
    }
}
