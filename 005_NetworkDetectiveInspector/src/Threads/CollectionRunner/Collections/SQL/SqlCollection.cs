/*
 * Runs one SQL server data collection by launching the ssdc.exe collector, waiting for it, and
 * packaging what it leaves in the tmp\sqldc work folder. Run turns the task's pipe-separated Flags
 * into an argument list, adds output and auth flags, and sends the joined line to the collector on
 * standard input. While it waits it polls about once per second, pushes a heartbeat status to the
 * backend and enforces Work.defaultScanTimeout. Afterwards it reads connectionresult.txt for a
 * failure, zips the expected output files plus a marker file, saves the zip for the site and can
 * record an admin message. It reads and sets the static collectionCanceled and collectionTimedOut
 * flags on CollectionRunnerThread, which decide the marker file and the admin message.
 */
using NetworkDetectiveInspector.Threads.Tasks;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Utility;

namespace NetworkDetectiveInspector.Threads.CollectionRunner.Collections.SQL
{
    static class SqlCollection
    {
        /// <summary>
        /// Does all its work on the calling thread and returns only after the collector has exited
        /// or the time limit was hit. Any exception inside the main try block is logged and skips
        /// the remaining steps, including the zip, the site save and EndCollectionWrapperGeneric.
        /// </summary>
        public static void Run(Task task, CollectionRunnerThread parentThread)
        {
            //
            // Setup  
            //
            string collectionPrefix = "sqlscan-" + task.id.ToString();
            // Built from the process current directory, not from Work.cwd where the collector
            // executable lives.
            string workdir = Environment.CurrentDirectory + @"\tmp\sqldc";

            // Started before setup, so the elapsed time shown in status updates and compared with
            // the timeout includes StartCollectionCommonTasks and the start message.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            List<string> flagList = new List<string>();

            if (task.parameters.ContainsKey("Flags"))
            {
                string args = task.parameters["Flags"];
                // Flags is one pipe-separated string and each piece becomes its own argument
                // token, e.g. "-server|db01" gives "-server" and "db01"; doubled pipes yield empty
                // tokens, because Split keeps empty entries.
                string[] flags = args.Split('|');

                foreach (string token in flags)
                {
                    flagList.Add(token);
                }
            }

            // Appended after the task's own flags, so the output base name sqlscan-<id> and SQL
            // authentication are always passed; the .ddf and .zip paths below use this same
            // prefix.
            flagList.Add("-outbase");
            flagList.Add(collectionPrefix);

            flagList.Add("-auth");
            flagList.Add("sql");

            CollectionRunnerThread.StartCollectionCommonTasks(workdir, task, parentThread.log);

            // Skipped when the task is flagged startFromState, so a resumed run does not announce
            // a second start.
            if (!(task.startFromState == true))
            {
                //
                // Print admin msg for scan started
                //
                if (AdminMessages.WantScanAdminMsg(task))
                {
                    string subject = string.Format("Sql Scan Collection (ref #{0})", task.id);
                    AdminMessages.AdminMessageWrapper(task.id.ToString() ?? "", task.siteName, "ssdc", "Scan Started", subject, parentThread.log, "");
                }
            }

            //
            // Get collection data
            //
            string ddfoutpath = workdir + "\\" + collectionPrefix + ".ddf";
            // SaveForSite and EndCollectionWrapperGeneric receive the task after this path has
            // been set.
            task.resultFile = workdir + "\\" + collectionPrefix + ".zip";

            //
            // Run collection
            //
            parentThread.log.Write("Configuring SSDC for collection...");
            parentThread.log.Write("Site Name: " + task.siteName);

            // Used only in the log line below; when there is no -server flag the log shows an
            // empty name.
            string srv = MyUtility.ArgGetString(flagList, "-server", "");

            try
            {
                parentThread.log.Write("Starting SQL collection to " + srv + "...");

                Process process = new Process();
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = false;
                process.StartInfo.RedirectStandardError = false;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.FileName = Path.Combine(Work.cwd, "collectors", "sqldc", "ssdc.exe");
                // Arguments stay empty because the whole flag line is written to standard input
                // after Start, and that needs the input redirect to be enabled before Start.
                process.StartInfo.Arguments = "";

                process.StartInfo.WorkingDirectory = Work.cwd + @"\collectors\sqldc";
                process.StartInfo.RedirectStandardInput = true;

                
                flagList.Add("-workdir");
                // Quoted because the flags are later joined with spaces and the path may contain
                // spaces; the other tokens get no quoting.
                flagList.Add(string.Format("\"{0}\"", workdir));

                flagList.Add("-testfile");
                // connectionresult.txt is the file that the check after the wait reads from the
                // work folder.
                flagList.Add("connectionresult.txt");

                

                string eff_args = string.Join(" ", flagList.ToArray());

                parentThread.log.Write("Starting SSDC collection...");
                process.Start();
                // Sends all flags as one line, then closes the stream so the collector sees end of
                // input.
                process.StandardInput.WriteLine(eff_args);
                process.StandardInput.Close();

                //
                // Wait for scan to finish. Allow scan to be canceled by another thread.
                //
                parentThread.log.Write("Waiting on SSDC to finish...");
                // statusUpdateElapsed counts loop passes, each at most one second because
                // WaitForExit returns as soon as the process ends; statusChangeMsgTimeout forces a
                // backend update at least every two minutes.
                int statusUpdateElapsed = 0;
                bool schedulerRunning = true;
                TimeSpan scanTimeout = Work.defaultScanTimeout;
                DateTime statusChangeMsgTimeout = DateTime.UtcNow.AddMinutes(2);
                bool statusChanged = false;
                string laststatus = "";

                while (schedulerRunning)
                {
                    // The loop body still runs once after the process exits, so the last pass can
                    // still push a status or hit the timeout check before the loop ends.
                    schedulerRunning = !process.WaitForExit(1000);

                    if (DateTime.UtcNow > statusChangeMsgTimeout)
                    {
                        statusChanged = true;
                    }

                    // Uses equality rather than >=, so the counter fires exactly when it reaches
                    // statusUpdateSecs and then resets; a setting of zero or less never matches,
                    // which leaves only the two-minute heartbeat.
                    if (((++statusUpdateElapsed) == Work.config.statusUpdateSecs) || statusChanged)
                    {
                        statusUpdateElapsed = 0;

                        {
                            // The status text is fixed, so it differs from laststatus only on the
                            // first update; after that, pushes come only from the heartbeat, about
                            // two minutes after each previous push.
                            string line = "running";

                            string status = line;

                            if (status != laststatus)
                            {
                                laststatus = status;
                                parentThread.log.Write("Status: " + status);
                                statusChanged = true;
                            }

                            //
                            //If the status changes update the backend.
                            //
                            if (statusChanged)
                            {
                                string elapsedTime = CollectionRunnerThread.GetElapsedTime(stopwatch);

                                string s = status + " (Elapsed " + elapsedTime + ")";
                                parentThread.ChangeStatusAndStats(task, s);

                                statusChangeMsgTimeout = DateTime.UtcNow.AddMinutes(2);
                            }

                            // Cleared after every update pass, so a heartbeat causes exactly one
                            // push.
                            statusChanged = false;
                        }
                    }

                    //
                    // If scan runs longer than time in config, throw cancel command
                    //
                    if (stopwatch.Elapsed > scanTimeout)
                    {
                        // The break leaves the loop without waiting further for the collector;
                        // both static flags are set so that the marker and the admin message below
                        // treat this run as a timed-out cancel.
                        Work.CancelScans(task.id);
                        CollectionRunnerThread.collectionCanceled = true;
                        CollectionRunnerThread.collectionTimedOut = true;
                        parentThread.log.Write("Scan run time has passed its allowed time. Forcing collection cancel...");
                        break;
                    }
                }

                //
                // Check connectionresult.txt and log FAILED status
                //
                try
                {
                    if (File.Exists(workdir + @"\connectionresult.txt"))
                    {
                        string[] cResult_lines = File.ReadAllLines(workdir + @"\connectionresult.txt");
                        // The first line holds the outcome and the remaining lines are joined as
                        // the reason. An empty file makes [0] throw, and the empty catch absorbs
                        // that like any other read error, so the run goes on to packaging.
                        if (cResult_lines[0].Contains("FAILED"))
                        {
                            string cResult_reason = "";
                            for (int k = 1; k < cResult_lines.Length; k++)
                            {
                                cResult_reason += cResult_lines[k] + Environment.NewLine;
                            }
                            cResult_reason = cResult_reason.Trim();  // last new lines removed
                            parentThread.log.Write("Scan failed:" + Environment.NewLine + cResult_reason);
                            // Records the reason as an issue against this task id under the
                            // sqlscan category.
                            Audit.AddIssue(task.id.ToString() ?? "", "sqlscan", cResult_reason);
                        }
                    }
                }
                catch { }

                // A fixed list of expected collector outputs in the work folder, including the
                // .ddf named from -outbase.
                List<string> toZip = new List<string>();
                toZip.Add(ddfoutpath);
                toZip.Add(workdir + "\\errorEvents.log");
                toZip.Add(workdir + "\\info.log");
                toZip.Add(workdir + "\\statusEvents.log");
                toZip.Add(workdir + "\\connectionresult.txt");
                toZip.Add(workdir + "\\collection.txt");
                toZip.Add(workdir + @"\nda-id.txt");
                //
                // If canceled or no results, flag the result with a marker file
                //
                if (CollectionRunnerThread.collectionCanceled)
                {
                    File.WriteAllText(workdir + "\\collectionWasCanceled.txt", "COLLECTION WAS CANCELED");
                    toZip.Add(workdir + "\\collectionWasCanceled.txt");
                }
                else if (!File.Exists(ddfoutpath))
                {
                    File.WriteAllText(workdir + "\\noResultsFound.txt", "NO RESULTS WERE FOUND");
                    toZip.Add(workdir + "\\noResultsFound.txt");
                }

                //
                // Zip result
                //
                Utility.Zip.Compress(task.resultFile, toZip, workdir + @"\ziptmp");

                //
                // Save zip to site folder
                //
                CollectionRunnerThread.SaveForSite(task, workdir, parentThread.log);

                //
                // Output admin message for scan result
                //
                if (AdminMessages.WantScanAdminMsg(task))
                {
                    // Timed out is tested first because a timeout also sets collectionCanceled;
                    // with the order reversed, every timeout would be reported as a plain cancel.
                    if (CollectionRunnerThread.collectionTimedOut == true)
                    {
                        task.adminMsg = AdminMessages.CreateAdminMsg(workdir + @"\admin-msg.txt", task.id.ToString() ?? "", task.siteName, "ssdc", "Scan Failed",
                            "Sql Scan Collection (ref #" + task.id.ToString() + "): Scan run time has passed its allowed time and was cancelled.");
                    }
                    else if (CollectionRunnerThread.collectionCanceled == true)
                    {
                        task.adminMsg = AdminMessages.CreateAdminMsg(workdir + @"\admin-msg.txt", task.id.ToString() ?? "", task.siteName, "ssdc", "Scan Failed",
                            "Sql Scan Collection (ref #" + task.id.ToString() + "): Scan was cancelled.");
                    }
                    else
                    {
                        task.adminMsg = AdminMessages.CreateAdminMsg(workdir + @"\admin-msg.txt", task.id.ToString() ?? "", task.siteName, "ssdc", "Scan Completed",
                            "Sql Scan Collection (ref #" + task.id.ToString() + "): Scan completed successfully.");
                    }
                }

                CollectionRunnerThread.EndCollectionWrapperGeneric(task);

                parentThread.log.Write("SSDC finished.");
            }
            catch (Exception e)
            {
                parentThread.log.Write(e.ToString());
            }

            stopwatch.Stop();
        }
    }
}
