/*
 * Runs the Microsoft cloud collector msclouddc.exe for one task and packages its output. Run
 * builds the collector's argument line from the task's pipe-separated Flags plus the output base
 * and working directory, and writes it to the child's standard input. It resolves a timeout that
 * an override file can change, then polls once a second: it reports elapsed-time status, stops
 * waiting on a cancel, and forces a cancel on timeout. The .azdf and .adf results are then zipped
 * with the run files and saved for the site, and the admin message is built before
 * CollectionRunnerThread closes the collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Utility;

namespace NetworkDetectiveInspector.Threads.CollectionRunner.Collections.MSCloud
{

    internal static class MSCloudCollection
    {

        /// <summary>
        /// Shared by all calls. Run resets it to "Running" before each status loop.
        /// </summary>
        static string prevStatus = "Running";
        /// <summary>
        /// Relative name, resolved by Work.GetTimeSpanFromFile against whatever base it uses.
        /// </summary>
        static string timeoutOverrideFile = "mscloud-timeout.txt";
        
        public static void Run(NetworkDetectiveInspector.Threads.Tasks.Task task, CollectionRunnerThread parentThread)
        {
            prevStatus = "Running";

            // Task id 42 gives "mscloudscan-42". Both result kinds and the zip take their names
            // from this base.
            string report = "mscloudscan-" + task.id.ToString();
            string workingDirectory = Environment.CurrentDirectory + "\\tmp\\mscloudscan";


            // Started before the common set-up tasks, so set-up time counts against the timeout.
            Stopwatch commandTimer = new Stopwatch();
            commandTimer.Start();

            List<string> cmds = new List<string>();


            if (task.parameters.ContainsKey("Flags"))
            {
                string flags_raw = task.parameters["Flags"];
                // Each pipe-separated piece becomes one token. No quoting is added, so a piece
                // with spaces reaches the collector as several words.
                string[] flags = flags_raw.Split(new char[] { '|' });

                foreach (string flag in flags)
                    cmds.Add(flag);
            }

            cmds.Add("-outbase");
            cmds.Add(report);


            CollectionRunnerThread.StartCollectionCommonTasks(workingDirectory, task, parentThread.log);

            

            // Only a fresh start, not a resume from saved state, announces Scan Started.
            if (!task.startFromState)
            {
                if (AdminMessages.WantScanAdminMsg(task))
                {
                    string body = String.Format("Cloud Scan Collection (ref #{0})", task.id);
                    AdminMessages.AdminMessageWrapper(task.id.ToString() ?? "", task.siteName, "mscloud", "Scan Started", body, parentThread.log, "");
                }
            }


            // The collector may write either result type, so both paths are tracked for the zip
            // list and the no-results test.
            string resultFile_azdf = workingDirectory + "\\" + report + ".azdf";
            string resultFile_adf = workingDirectory + "\\" + report + ".adf";
            task.resultFile = workingDirectory + "\\" + report + ".zip";


            parentThread.log.Write("Site: " + task.siteName);


            try
            {

                Process process = new Process();
                process.StartInfo.UseShellExecute = false;

                process.StartInfo.RedirectStandardOutput = false;
                process.StartInfo.RedirectStandardError = false;

                process.StartInfo.CreateNoWindow = true;

                process.StartInfo.FileName = Path.Combine(Work.cwd, "collectors", "msclouddc", "msclouddc.exe");
                // Left empty because the collector reads its arguments from standard input.
                process.StartInfo.Arguments = "";
                process.StartInfo.WorkingDirectory = Work.cwd + "\\collectors\\msclouddc";
                process.StartInfo.RedirectStandardInput = true;


                cmds.Add("-workdir");
                // Quoted so that a working directory containing spaces stays one argument.
                cmds.Add(String.Format("\"{0}\"", workingDirectory));

                string arguments = String.Join(" ", cmds.ToArray());


                parentThread.log.Write("Starting MSCLOUDDC collection...");


                process.Start();
                process.StandardInput.WriteLine(arguments);
                // Closing standard input marks the end of the argument line for the collector.
                process.StandardInput.Close();



                parentThread.log.Write("Waiting on MSCLOUDDC to finish...");


                int checkInterval = 0;
                bool processStillRunning = true;

                // The override file name, the default timeout, the numbers 1 and 160, and "hours"
                // go to Work.GetTimeSpanFromFile. The span it returns is logged so the limit in
                // effect is on record.
                TimeSpan defaultScanTimeout = Work.GetTimeSpanFromFile(timeoutOverrideFile, Work.defaultScanTimeout, 1, 160, "hours");
                parentThread.log.Write("Timeout Value: " + defaultScanTimeout.ToString());
                
                DateTime nextStatusCheckTime = DateTime.UtcNow.AddMinutes(2);

                bool update = false;


                while (processStillRunning)
                {
                    // Each pass waits at most one second, so the loop ticks about once a second
                    // while the collector runs.
                    processStillRunning = !process.WaitForExit(1000);

                    if (CollectionRunnerThread.collectionCanceled)
                    {
                        //the collector handles the cancel itself
                        break;
                    }

                    if (DateTime.UtcNow > nextStatusCheckTime)
                    {
                        update = true;
                    }

                    // With statusUpdateSecs = 20, a push happens on every 20th tick; the
                    // two-minute timer also forces one. A setting of 0 or less never matches,
                    // leaving only the timer.
                    if (++checkInterval == Work.config.statusUpdateSecs || update)
                    {
                        checkInterval = 0;

                        string status = "";

                        // status always becomes "Running", equal to the reset prevStatus. Pushes
                        // come only from the tick count or the timer.
                        if (status == "")
                            status = "Running";

                        if (status != prevStatus)
                        {
                            prevStatus = status;
                            parentThread.log.Write("Status: " + status);
                            update = true;
                        }

                        if (update)
                        {
                            string currentTimer = CollectionRunnerThread.GetElapsedTime(commandTimer);
                            string statusModified = status + " (Elapsed " + currentTimer + ")";

                            if (!statusModified.ToLower().Contains("running"))
                            {
                                statusModified = "Running. " + statusModified;
                            }

                            parentThread.ChangeStatusAndStats(task, statusModified);

                            // Restarts the two-minute window after each push.
                            nextStatusCheckTime = DateTime.UtcNow.AddMinutes(2);
                        }

                        update = false;

                    }

                    // Compared against the possibly overridden timeout. Only collectionCanceled is
                    // set here, and the loop ends without waiting for the process.
                    if (commandTimer.Elapsed > defaultScanTimeout)
                    {
                        parentThread.log.Write("Scan run time has passed its allowed time. Forcing collection cancel...");

                        Work.CancelScans(task.id);
                        CollectionRunnerThread.collectionCanceled = true;

                        break;
                    }
                }

                if (CollectionRunnerThread.collectionCanceled)
                {
                    parentThread.log.Write("MSCLOUDDC finished (collection canceled).");
                }
                else
                {
                    parentThread.log.Write("MSCLOUDDC finished.");
                }
            }
            catch (Exception exc)
            {
                //cannot handle this
                parentThread.log.Write(exc.ToString());
            }


            try
            {
                // Both result paths and the run files are listed without checking whether each one
                // exists.
                List<string> files = new List<string>();

                files.Add(resultFile_azdf);

                files.Add(resultFile_adf);

                files.Add(workingDirectory + "\\run.settings");

                files.Add(workingDirectory + "\\collection.txt");

                files.Add(workingDirectory + "\\nda-id.txt");

                files.Add(workingDirectory + "\\mscloudRun.log");

                if (CollectionRunnerThread.collectionCanceled)
                {
                    File.WriteAllText(workingDirectory + "\\collectionWasCanceled.txt", "COLLECTION WAS CANCELED");
                    files.Add(workingDirectory + "\\collectionWasCanceled.txt");
                }
                else if (!File.Exists(resultFile_azdf) && !File.Exists(resultFile_adf))
                {
                    File.WriteAllText(workingDirectory + "\\noResultsFound.txt", "NO RESULTS WERE FOUND");
                    files.Add(workingDirectory + "\\noResultsFound.txt");
                }

                Zip.Compress(task.resultFile
                            , files
                            , workingDirectory + "\\ziptmp");


                CollectionRunnerThread.SaveForSite(task, workingDirectory, parentThread.log);


                if (AdminMessages.WantScanAdminMsg(task))
                {
                    
                    // The timeout wording is used only when collectionTimedOut is already set.
                    // This method's own timeout path sets only collectionCanceled, which leads to
                    // the cancel wording.
                    if (CollectionRunnerThread.collectionTimedOut)
                    {
                        task.adminMsg = AdminMessages.CreateAdminMsg(workingDirectory + "\\" + "admin-msg.txt"
                                                      , task.id.ToString() ?? "", task.siteName
                                                      , "mscloud", "Scan Failed"
                                                      , "Cloud Scan Collection (ref #" + task.id.ToString()
                                                    + "): Scan did not complete within the timeout period of 24 hours and was cancelled");
                    }
                    else if (CollectionRunnerThread.collectionCanceled)
                    {
                        task.adminMsg = AdminMessages.CreateAdminMsg(workingDirectory + "\\" + "admin-msg.txt"
                                                      , task.id.ToString() ?? "", task.siteName
                                                      , "mscloud", "Scan Failed"
                                                      , "Cloud Scan Collection (ref #" + task.id.ToString()
                                                    + "): Scan was cancelled");
                    }
                    else
                    {
                        task.adminMsg = AdminMessages.CreateAdminMsg(workingDirectory + "\\" + "admin-msg.txt"
                                                      , task.id.ToString() ?? "", task.siteName
                                                      , "mscloud", "Scan Completed"
                                                      , "Cloud Scan Collection (ref #" + task.id.ToString()
                                                    + "): Scan completed successfully.");
                    }

                }


                // Skipped if anything above throws; the catch then only logs the exception.
                CollectionRunnerThread.EndCollectionWrapperGeneric(task);


            }
            catch (Exception exc)
            {
                //cannot handle this
                parentThread.log.Write(exc.ToString());
            }

            // Reached after both try blocks, so the timer stops on every path.
            commandTimer.Stop();
        }

    }
}
