using Ionic.Zip;
using NetworkDetectiveHelper;
using NetworkDetectiveInspector.Threads.Tasks;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Utility;

namespace NetworkDetectiveInspector.Threads.CollectionRunner.Collections.PushScan
{
    static class PushScanCollection
    {
        static string timeoutOverrideFile = "push-timeout.txt";

        // push the scan out to other computers and get their info combined
        public static void Run(Tasks.Task task, CollectionRunnerThread parentThread)
        {
            string resultFilename = "pushscan-" + task.id.ToString();

            string randomWorkFolder = Environment.CurrentDirectory + @"\tmp\pushscan";

            task.resultFile = randomWorkFolder + @"\" + resultFilename + ".zip";

            // On resume, an existing zip means the earlier run finished. Without one, the folder
            // is wiped so partial output from the interrupted run cannot mix in.
            if (task.startFromState)
            {
                if (File.Exists(task.resultFile))
                {
                    parentThread.log.Write("Result file already exists, no need to redo collection.");
                    return;
                }
                else
                {
                    parentThread.log.Write("Started from state, cleaning work folder for fresh start.");
                    MyUtility.DeleteDir(randomWorkFolder);
                    MyUtility.CreateDir(randomWorkFolder);
                }
            }

            bool hadAError = false;

            CollectionRunnerThread.StartCollectionCommonTasks(randomWorkFolder, task, parentThread.log);

            // find torlatix if it exists
            string torlatixExe = Path.Combine(Work.cwd, "collectors", "torlatix", "torlatix.exe");

            // TORLATIX is used only when it is enabled and its exe exists. Otherwise WmiDispatcher
            // runs.
            string collector = "WMIDISPATCHER";
            
            if (Version.useTorlatix)
            {
                if (File.Exists(torlatixExe))
                {
                    parentThread.log.Write("TORLATIX is enabled.");
                    collector = "TORLATIX";
                }
                else
                {
                    parentThread.log.Write("TORLATIX is enabled but missing exe. Using NDDC instead.");
                }                                
            }

            List<string> flags = new List<string>();
            if (task.parameters.ContainsKey("Flags"))
            {
                string stringFlags = task.parameters["Flags"];
                // Empty entries are kept, so "a||b" yields an empty flag between a and b.
                string[] split = stringFlags.Split('|');
                foreach (string flag in split)
                    flags.Add(flag);
            }

            parentThread.log.Write("Site Name: " + task.siteName);

            List<string> ps1Args = new List<string>();

            if (collector != "TORLATIX")
            {
                // The same override file is read again for the overall wait with "hours" as the
                // unit argument. One number therefore feeds both the per-computer limit here and
                // the whole-run limit.
                TimeSpan scanTimeout = Work.GetTimeSpanFromFile(timeoutOverrideFile, new TimeSpan(1, 0, 0), 1, 160, "minutes");

                // The cast truncates, so 90.5 minutes becomes 90.
                int scanMinutesForTimeout = (int)scanTimeout.TotalMinutes;

                int scanThreads = 50;

                string credsUser = MyUtility.ArgGetString(flags, "-credsuser", "");

                string credsPwd = MyUtility.ArgGetString(flags, "-credsepwd", "");

                string computers = MyUtility.ArgGetString(flags, "-computers", "");

                string excludes = MyUtility.ArgGetString(flags, "-excludeips", "");

                List<string> fixedWmiCreds = NdHelper.BuildWmiCredList(credsUser, credsPwd, flags);

                string scanMyComputer = "true";

                if ((Work.forEvlaTroServer || Work.forRemoteDataCollector || Work.forNetworkGlueCollector) || Work.forDiscoveryAgent)
                {
                    // Outside these modes ignoreSelf is always "true". In these modes it is "true"
                    // only when -skipscanhost was passed.
                    scanMyComputer = (flags.Contains("-skipscanhost")).ToString().ToLower();
                }


                // translate flag nd1 to nd2
                NdHelper.TranslatePushScanFlags(flags);

                flags.Add("-pushtool");
                // This takes a snapshot of the flags for the remote exeArgs. Anything added to
                // flags after this line stays local.
                string newFlags = String.Join(" ", flags.ToArray());
                parentThread.log.Write("Translated Flags: " + string.Join(" ", new string[] { newFlags }));

                List<string> targets = MyUtility.StringToList(computers, false);

                List<string> excluded = MyUtility.StringToList(excludes, false);

                // Both list files are always written, even when empty, because the command line
                // always points at them.
                File.WriteAllLines(randomWorkFolder + @"\targets.txt", targets.ToArray());

                File.WriteAllLines(randomWorkFolder + @"\excludes.txt", excluded.ToArray());


                ps1Args.Add("selfExtractingExe=NetworkDetectiveDataCollectorNoRun.exe");
                ps1Args.Add("exeToRun=nacmdline.exe");
                // The quotes keep the space-joined flag string as one argument. For example,
                // "exeArgs=-a -b -pushtool".
                ps1Args.Add($"\"exeArgs={newFlags}\"");
                ps1Args.Add("remoteExtToCollect=*.zip");
                ps1Args.Add("workerThreads=" + scanThreads.ToString());
                ps1Args.Add("ignoreSelf=" + scanMyComputer);
                ps1Args.Add("remotefoldername=NetworkDetective-" + Work.deviceId);

                ps1Args.Add("computertimeoutmins=" + scanMinutesForTimeout.ToString());
                foreach (string wmiCred in fixedWmiCreds)
                {
                    ps1Args.Add("wmiCred=" + wmiCred);
                }
            }


            // The start notice is sent only on a fresh run, so resuming does not announce the scan
            // twice.
            if (!task.startFromState)
            {
                // determine which file scans are enabled for the final message.
                List<string> filePushTypes = GetPushTypesForAdminMsg(task);

                string adminMsgEvent = string.Format("PUSH Scan (ref #{0})", task.id);
                if (filePushTypes.Count > 0)
                {
                    // For example, task 42 with CI Quick gives "PUSH Scan (ref #42, File Scan: CI
                    // Quick)".
                    adminMsgEvent = string.Format("PUSH Scan (ref #{0}, File Scan: {1})", task.id, string.Join(",", filePushTypes.ToArray()));
                }

                AdminMessages.AdminMessageWrapper(task.id.ToString(), task.siteName, task.name, "Scan Started", adminMsgEvent, parentThread.log, "");
            }

            // start process to run the collection exe
            Process process = new Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = false;
            process.StartInfo.RedirectStandardError = false;
            process.StartInfo.CreateNoWindow = true;

            if (collector == "TORLATIX")
            {
                process.StartInfo.FileName = torlatixExe;
                // TORLATIX gets the flags as they came from the task, untranslated and without
                // -pushtool. The same flags are also written again on standard input below.
                process.StartInfo.Arguments = String.Format(@"-pushonly -workdir ""{0}"" {1} -outbase {2}", randomWorkFolder, String.Join(" ", flags.ToArray()), resultFilename);                
                process.StartInfo.WorkingDirectory = @"collectors\torlatix";
            }
            else 
            {
                process.StartInfo.FileName = Path.Combine(Work.cwd, "collectors", "wmidispatcher", "WmiDispatcherCmdLine.exe");
                process.StartInfo.Arguments = "";
                process.StartInfo.WorkingDirectory = @"collectors\wmidispatcher";
            }

            // Both collectors read their full command line from standard input. Closing it after
            // the write marks the end of input.
            process.StartInfo.RedirectStandardInput = true;

            // These paths are added only after newFlags and the TORLATIX Arguments have been built.
            // They reach the collector only through standard input and never go into the remote
            // exeArgs.
            flags.Add("-workdir");
            flags.Add(String.Format("\"{0}\"", randomWorkFolder));

            flags.Add("-targets");
            flags.Add(String.Format("\"{0}\"", Path.Combine(randomWorkFolder, "targets.txt")));

            flags.Add("-excludes");
            flags.Add(String.Format("\"{0}\"", Path.Combine(randomWorkFolder, "excludes.txt")));

            // ps1Args is empty for TORLATIX, so only the workdir, targets and excludes pairs are
            // added.
            flags.AddRange(ps1Args);

            


            string commandLine = String.Join(" ", flags.ToArray());

            parentThread.log.Write("Starting PUSHSCAN collection...");
            process.Start();

            // write commandline into shell
            process.StandardInput.WriteLine(commandLine);
            process.StandardInput.Close();
            parentThread.log.Write("Waiting on PUSHSCAN to finish...");

            // wait for completion while monitoring clocktimer
            Stopwatch processTimer = new Stopwatch();
            processTimer.Start();
            TimeSpan timeout = Work.GetTimeSpanFromFile(timeoutOverrideFile, Work.defaultScanTimeout, 1, 160, "hours");
            parentThread.log.Write("Timeout Value: " + timeout.ToString());

            DateTime nextStatusUpdateAttempt = DateTime.UtcNow.AddMinutes(2);
            bool attemptStatusUpdate = false;
            int statusTimer = 0;
            bool done = false;
            string lastStatus = "";
            while (!done)
            {
                // see if the process has completed or not
                done = process.WaitForExit(1000);

                if (done)
                    continue;

                if (DateTime.UtcNow > nextStatusUpdateAttempt)
                {
                    attemptStatusUpdate = true;
                }

                // if not complete, see if its time to get status
                if ((statusTimer += 1) >= Work.config.statusUpdateSecs | attemptStatusUpdate)
                {
                    statusTimer = 0;

                    try
                    {
                        string status = GetWmiDispatcherStatus(randomWorkFolder, parentThread);
                        if (status == "")
                            status = "Running";

                        // there appears to be a race condition with wmidispatcher updating the file and getting it here.
                        // try to remove this bug by not updating status if its not complete. next status will hopefully
                        // have it
                        if (status == "Running" && lastStatus.Contains("Total"))
                        {
                            status = lastStatus;
                        }

                        if (status != lastStatus)
                        {
                            lastStatus = status;
                            parentThread.log.Write("Status has changed: " + status);
                            // A changed status is sent at once instead of waiting for the
                            // two-minute schedule.
                            attemptStatusUpdate = true;
                        }

                        if (attemptStatusUpdate)
                        {
                            parentThread.log.Write("Time to send status to backend: " + status + ", " + attemptStatusUpdate);
                            string elapsed = NetworkDetectiveInspector.Threads.CollectionRunner.CollectionRunnerThread.GetElapsedTime(processTimer);

                            status = status + " (Elapsed " + elapsed + ")";

                            // last hat for "status"
                            if (!status.ToLower().Contains("running"))
                                status = "Running. " + status;

                            parentThread.ChangeStatusAndStats(task, status);

                            // The schedule moves only after a send. Unchanged status is therefore
                            // still pushed at least every two minutes.
                            nextStatusUpdateAttempt = DateTime.UtcNow.AddMinutes(2);
                        }

                        attemptStatusUpdate = false;
                    }
                    catch { };
                }

                // On timeout the wait stops here and the result is zipped from whatever is in the
                // work folder.
                if (processTimer.Elapsed > timeout)
                {
                    Work.CancelScans(task.id);

                    CollectionRunnerThread.collectionCanceled = true;
                    CollectionRunnerThread.collectionTimedOut = true;
                    parentThread.log.Write("Scan run time has passed its allowed time. Forcing collection cancel...");
                    break;
                }
            }

            processTimer.Stop();

            // if the collection summary file exists, look for the number of scans. if its 0, the scan failed
            try
            {
                string statusFile = randomWorkFolder + @"\statusSummary.txt";

                string statusFilePrev = randomWorkFolder + @"\statusSummary-prev.txt";

                // GetWmiDispatcherStatus deletes statusSummary.txt on every poll after copying it
                // to the -prev file. If the collector exits before rewriting it, the -prev copy
                // holds the latest counts.
                if (!File.Exists(statusFile) && File.Exists(statusFilePrev))
                    statusFile = statusFilePrev;


                if ( File.Exists(statusFile))
                {
                    string s = File.ReadAllText(statusFile);
                    // Only an exact "0" marks the run as failed. A missing summary file leaves
                    // hadAError unchanged.
                    string successText = MyUtility.GetStringBetween(s, "Success:", "\n").Trim();

                    if (successText == "0")
                    {
                        parentThread.log.Write("No results found on any requested remote machines.");
                        CollectionRunnerThread.CreateFailedResultFile(parentThread.log, task, randomWorkFolder, "Unable to scan any remote computers");
                        hadAError = true;
                    }
                }
            }
            catch { }

            // This is a static flag on CollectionRunnerThread, so a cancel set outside this method
            // is handled here too.
            if (CollectionRunnerThread.collectionCanceled)
            {
                // Marker files must be written before the zip below so that they end up inside the
                // result.
                File.WriteAllText(randomWorkFolder + @"\collectionWasCanceled.txt", "COLLECTION WAS CANCELED");

                CollectionRunnerThread.CreateFailedResultFile(parentThread.log, task, randomWorkFolder, "Scan was canceled.");
                hadAError = true;

                try
                {
                    string logFile = randomWorkFolder + @"\logs\mainLog.txt";
                    if (File.Exists(logFile))
                    {
                        File.AppendAllText(logFile, "COLLECTION WAS CANCELED");
                    }
                }
                catch { }
            }

            // generic collection exit tasks
            File.WriteAllText(randomWorkFolder + @"\id.txt", task.id.ToString());

            Utility.Zip.CompressFolderWithRemovedStartingPath(task.resultFile, randomWorkFolder);

            // A failed or canceled run drops any stored admin message, so no completion notice
            // goes out.
            if (hadAError)
            {
                // since its an error, get rid of any admin message that might be stored
                task.adminMsg = null;
            }
            else
            {
                // if an admin message is wanted generate one now. its created after the zip is created, so the checksum and file
                // size will be included in the message.
                if (AdminMessages.WantScanAdminMsg(task))
                {
                    // determine which file scans are enabled for the final message.
                    List<string> filePushTypes = GetPushTypesForAdminMsg(task);


                    string adminMsgEvent = string.Format("PUSH Scan (ref #{0}): Scan completed successfully.", task.id);
                    if (filePushTypes.Count > 0)
                    {
                        adminMsgEvent = string.Format("PUSH Scan (ref #{0}, File Scan: {1}): Scan completed successfully.", task.id, string.Join(",", filePushTypes.ToArray()));
                    }

                    task.adminMsg = AdminMessages.CreateAdminMsg(randomWorkFolder + @"\admin-msg.txt", task.id.ToString(), task.siteName, task.name, "Scan Completed", adminMsgEvent);

                }
            }

            CollectionRunnerThread.SaveForSite(task, randomWorkFolder, parentThread.log);

            CollectionRunnerThread.EndCollectionWrapperGeneric(task);

            if (hadAError)
            {
                // The troubleshooting copy is taken only for errors, after the generic end tasks
                // have run.
                CollectionRunnerThread.SaveScanForTroubleshooting(task, randomWorkFolder);
            }
        }

        /// <summary>
        /// Asks the collector for a fresh summary and waits for it. The current summary is moved to
        /// the -prev copy, dumpstatus.txt is created as the request, and the new file is polled for
        /// up to 30 tries. Any exception, or no file within those tries, returns "Running".
        /// </summary>
        private static string GetWmiDispatcherStatus(string workdir, CollectionRunnerThread parentThread)
        {
            string status = "Running";

            string collectionSummaryFile = workdir + @"\statusSummary.txt";

            string collectionSummaryFilePrev = workdir + @"\statusSummary-prev.txt";

            try
            {
                // make a copy of the previous one in case nddc is updating it this instance.
                Utility.MyUtility.CopyFile(collectionSummaryFile, collectionSummaryFilePrev);

                // delete the old file if it exists
                Utility.MyUtility.FileDelete(collectionSummaryFile);

                //create dumpstatus.txt, if it doesn't exist
                if (!File.Exists(workdir + @"\dumpstatus.txt"))
                {
                    File.WriteAllText(workdir + @"\dumpstatus.txt", "");
                }

                for (int i = 0; i < 30; i++)
                {
                    // see if the file exists now (it should soon after nddc runs). if its there, get its status
                    if (File.Exists(collectionSummaryFile))
                    {
                        // give time for nddc to finish writing it (its the holdup. it will compete with it if it reads it too soon
                        Thread.Sleep(2000);

                        string rawSummary = File.ReadAllText(collectionSummaryFile);

                        string computers = MyUtility.GetStringBetween(rawSummary, "Computers:", "\n").Trim();
                        string success = MyUtility.GetStringBetween(rawSummary, "Success:", "\n").Trim();
                        string failed = MyUtility.GetStringBetween(rawSummary, "Failed:", "\n").Trim();
                        string remaining = MyUtility.GetStringBetween(rawSummary, "Remaining:", "\n").Trim();

                        // ex. Total: 463, Success: 12, Failed : 452, Remaining: 1
                        status = "Total: " + computers + ", Success: " + success + ", Failed : " + failed + ", Remaining: " + remaining;
                        break;
                    }
                    else
                    {
                        // if after 30 seconds it doesn't exist, just leave the running status as it was.
                        Thread.Sleep(1000);
                    }
                }
            }
            catch (Exception)
            {
                // leave status as running
            }

            return status;
        }

        // get the fileish type(s) for the summary admin message. returns something like ['ci', 'nist', etc]
        private static List<string> GetPushTypesForAdminMsg(Tasks.Task task)
        {
            // Maps the lowercased SITETYPE to its label. Either -gdprdeep or -hipaadeep makes any
            // framework "Deep", so "nist" with -hipaadeep gives "NIST Deep".
            Dictionary<string, string> frameworkListP = new Dictionary<string, string>
            {
                {"hipaa","HIPAA"},
                {"cyberinsurance","CI"},
                {"nist","NIST"},
                {"cmmc","CMMC"},
                {"ukgdpr","UKGDPR"}
            };

            List<string> flags = CollectionRunnerThread.GetFlagListFromTask(task);

            List<string> pushTypes = new List<string>();

            // get the job type from the task itself
            string jobType = MyUtility.GetKeyNoncase(task.siteParameters, "SITETYPE").ToLower();

            if (frameworkListP.ContainsKey(jobType))
            {
                if (MyUtility.ArgHave(flags, "-gdprdeep") || MyUtility.ArgHave(flags, "-hipaadeep"))
                {
                    pushTypes.Add(string.Format("{0} Deep", frameworkListP[jobType]));
                }
                else
                {
                    pushTypes.Add(string.Format("{0} Quick", frameworkListP[jobType]));
                }
            }
            else
            {
                // if gdpr
                if (MyUtility.ArgHave(flags, "-gdprdeep"))
                {
                    pushTypes.Add("GDPR Deep");
                }
                else if (MyUtility.ArgHave(flags, "-gdprquick"))
                {
                    pushTypes.Add("GDPR Quick");
                }
            }

            return pushTypes;
        }
    }
}
