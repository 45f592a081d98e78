/*
 * Runs the Exchange collector eddc.exe for one task and packages its output. Run builds the
 * collector's argument line from the task's pipe-separated Flags, the output base name and the
 * working directory, and writes that line to the process's standard input. It polls once a second
 * for exit, reports elapsed-time status, and cancels the scan once Work.defaultScanTimeout is
 * exceeded. The .edf result, the logs and the step files are then zipped and saved for the site.
 * An outcome admin message is chosen, with CheckForExchangeErrors able to turn a finished run into
 * a failure report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Utility;
using System.IO.Abstractions;

namespace NetworkDetectiveInspector.Threads.CollectionRunner.Collections.Exchange
{
    public static class EdfCollection
    {
        /// <summary>
        /// Static, so every call shares it. Run resets it to "Running" before the status loop
        /// compares against it.
        /// </summary>
        static string prevStatus = "Running";
        public static void Run(NetworkDetectiveInspector.Threads.Tasks.Task task, CollectionRunnerThread parentThread)
        {
            prevStatus = "Running";
            // For task id 42 this is "exchangescan-42", the base of both the .edf and the .zip
            // file names.
            string report = "exchangescan-" + task.id.ToString();
            string workingDirectory = Environment.CurrentDirectory + "\\tmp\\edc";


            // Timing starts before set-up, so time spent in StartCollectionCommonTasks counts
            // toward the scan timeout.
            Stopwatch commandTimer = new Stopwatch();
            commandTimer.Start();

            List<string> cmds = new List<string>();


            if (task.parameters.ContainsKey("Flags"))
            {
                string flags_raw = task.parameters["Flags"];
                // Split on '|' with no quoting. "-x|-y z" adds the tokens "-x" and "-y z", which
                // later join with single spaces.
                string[] flags = flags_raw.Split(new char[] { '|' });

                foreach (string flag in flags)
                    cmds.Add(flag);
            }

            cmds.Add("-outbase");
            cmds.Add(report);


            CollectionRunnerThread.StartCollectionCommonTasks(workingDirectory, task, parentThread.log);


            // The Scan Started message is skipped for a task resumed from saved state, so it is
            // not sent twice.
            if (!task.startFromState)
            {
                if (AdminMessages.WantScanAdminMsg(task))
                {
                    string body = String.Format("Exchange Scan Collection (ref #{0})", task.id);
                    AdminMessages.AdminMessageWrapper(task.id.ToString() ?? "", task.siteName, "eddc", "Scan Started", body, parentThread.log, "");
                }
            }


            // resultFile keeps the .edf path for the existence check and the zip list. The next
            // line leaves task.resultFile pointing at the archive.
            string resultFile = task.resultFile = workingDirectory + "\\" + report + ".edf";
            task.resultFile = workingDirectory + "\\" + report + ".zip";


            parentThread.log.Write("Site: " + task.siteName);

            try
            {

                Process process = new Process();
                process.StartInfo.UseShellExecute = false;

                process.StartInfo.RedirectStandardOutput = false;
                process.StartInfo.RedirectStandardError = false;

                process.StartInfo.CreateNoWindow = true;

                process.StartInfo.FileName = Path.Combine(Work.cwd, "collectors", "edc", "eddc.exe");
                // Empty because the whole argument line is written to standard input after
                // start-up.
                process.StartInfo.Arguments = "";
                process.StartInfo.WorkingDirectory = Work.cwd + "\\collectors\\edc";
                process.StartInfo.RedirectStandardInput = true;


                cmds.Add("-workdir");
                // The quotes keep a working directory that contains spaces as one token on the
                // collector's input line.
                cmds.Add(String.Format("\"{0}\"", workingDirectory));

                string arguments = String.Join(" ", cmds.ToArray());


                parentThread.log.Write("Starting EDC collection...");


                process.Start();
                process.StandardInput.WriteLine(arguments);
                // Closing standard input signals that the argument line is complete.
                process.StandardInput.Close();



                parentThread.log.Write("Waiting on EDC to finish...");


                int checkInterval = 0;
                bool processStillRunning = true;

                DateTime nextStatusCheckTime = DateTime.UtcNow.AddMinutes(2);

                bool update = false;

                TimeSpan defaultScanTimeout = Work.defaultScanTimeout;


                while (processStillRunning)
                {
                    // Each pass waits up to one second, so checkInterval counts roughly elapsed
                    // seconds.
                    processStillRunning = !process.WaitForExit(1000);

                    // Unlike the other collectors, this loop does not check collectionCanceled, so
                    // only process exit or the timeout below ends it.
                    if (DateTime.UtcNow > nextStatusCheckTime)
                    {
                        update = true;
                    }

                    // With statusUpdateSecs = 60, the status is pushed about once a minute;
                    // otherwise it is pushed when two minutes pass with no push. A setting of 0 or
                    // less never matches the count.
                    if (++checkInterval == Work.config.statusUpdateSecs || update)
                    {
                        checkInterval = 0;

                        string status = "";

                        // status is fixed to "Running", the same value prevStatus was reset to, so
                        // the change branch below does not fire here.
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

                            // Sends the elapsed-time status text to the parent thread for this
                            // task.
                            parentThread.ChangeStatusAndStats(task, statusModified);

                            nextStatusCheckTime = DateTime.UtcNow.AddMinutes(2);
                        }

                        update = false;

                    }

                    // Sets both flags. The zip step adds the cancel marker, and the admin message
                    // uses the timeout wording.
                    if (commandTimer.Elapsed > defaultScanTimeout)
                    {
                        Work.CancelScans(task.id);
                        CollectionRunnerThread.collectionCanceled = true;
                        CollectionRunnerThread.collectionTimedOut = true;

                        parentThread.log.Write("Scan run time has passed its allowed time. Forcing collection cancel...");

                        break;
                    }
                }

                // Also reports a cancel flagged elsewhere while this loop was waiting.
                if (CollectionRunnerThread.collectionCanceled)
                {
                    parentThread.log.Write("EDDC finished (collection canceled).");
                }
                else
                {
                    parentThread.log.Write("EDDC finished.");
                }
            }
            catch (Exception exc)
            {
                //cannot handle this
                parentThread.log.Write(exc.ToString());
            }


            try
            {
                // All expected outputs are listed whether or not they exist.
                List<string> files = new List<string>();

                files.Add(resultFile);

                files.Add(workingDirectory + "\\collection.log");

                
                files.Add(workingDirectory + "\\run.log");

                files.Add(workingDirectory + "\\step1.txt");

                files.Add(workingDirectory + "\\step2.txt");

                files.Add(workingDirectory + "\\step3.txt");

                files.Add(workingDirectory + "\\step4.txt");

                files.Add(workingDirectory + "\\step5.txt");

                files.Add(workingDirectory + "\\step6.txt");

                files.Add(workingDirectory + "\\step7.txt");

                files.Add(workingDirectory + "\\collection.txt");

                files.Add(workingDirectory + "\\nda-id.txt");

                // When the run was canceled, the no-results marker is never added, even if the
                // .edf file is missing.
                if (CollectionRunnerThread.collectionCanceled)
                {
                    File.WriteAllText(workingDirectory + "\\collectionWasCanceled.txt", "COLLECTION WAS CANCELED");
                    files.Add(workingDirectory + "\\collectionWasCanceled.txt");
                }
                else if (!File.Exists(resultFile)) //check for no result file.
                {
                    File.WriteAllText(workingDirectory + "\\noResultsFound.txt", "NO RESULTS WERE FOUND");
                    files.Add(workingDirectory + "\\noResultsFound.txt");
                }

                Zip.Compress(task.resultFile
                            ,files
                            ,workingDirectory + "\\ziptmp");



                // Runs after zipping, so the saved site copy can include the archive.
                CollectionRunnerThread.SaveForSite(task, workingDirectory, parentThread.log);


                if (AdminMessages.WantScanAdminMsg(task))
                {
                    // Checked before the cancel flag, because a timeout also sets
                    // collectionCanceled and needs its own wording.
                    if(CollectionRunnerThread.collectionTimedOut)
                    {
                        task.adminMsg = AdminMessages.CreateAdminMsg(workingDirectory + "\\" + "admin-msg.txt"
                                                      , task.id.ToString() ?? "", task.siteName
                                                      , "eddc", "Scan Failed"
                                                      , "Exchange Scan Collection (ref #" + task.id.ToString()
                                                      + "): Scan run time has passed its allowed time and was cancelled.");
                    }
                    else if (CollectionRunnerThread.collectionCanceled)
                    {
                        task.adminMsg = AdminMessages.CreateAdminMsg(workingDirectory + "\\" + "admin-msg.txt"
                                                      , task.id.ToString() ?? "", task.siteName
                                                      , "eddc", "Scan Failed"
                                                      , "Exchange Scan Collection (ref #" + task.id.ToString()
                                                      + "): Scan was cancelled.");
                    }
                    else
                    {
                        IFileSystem wrapFs = new FileSystem();
                        // Only a run that was neither canceled nor timed out reaches this check. A
                        // non-empty result replaces the success message with a failure.
                        string exchangeErrMsg = CheckForExchangeErrors(wrapFs, workingDirectory + "\\" + "collection.log");
                        if (exchangeErrMsg != "")
                        {
                            task.adminMsg = AdminMessages.CreateAdminMsg(workingDirectory + "\\" + "admin-msg.txt"
                                                          , task.id.ToString() ?? "", task.siteName
                                                          , "eddc", "Scan Failed"
                                                          , "Exchange Scan Collection (ref #" + task.id.ToString()
                                                          + "): " + exchangeErrMsg);
                        }
                        else
                        {
                            task.adminMsg = AdminMessages.CreateAdminMsg(workingDirectory + "\\" + "admin-msg.txt"
                                                          , task.id.ToString() ?? "", task.siteName
                                                          , "eddc", "Scan Completed"
                                                          , "Exchange Scan Collection (ref #" + task.id.ToString()
                                                          + "): Scan completed successfully.");
                        }
                    }



                }


                // Reached only if every step above succeeded. An exception skips it and is logged
                // below.
                CollectionRunnerThread.EndCollectionWrapperGeneric(task);


            }
            catch (Exception exc)
            {
                //cannot handle this
                parentThread.log.Write(exc.ToString());
            }

            commandTimer.Stop();

        }
        

        /// <summary>
        /// Returns an empty string when the log does not exist, cannot be read, or lacks the
        /// marker. Otherwise it returns the text after "PerformConnectionWithCertAuth : Error:" up
        /// to the next colon, trimmed. Taking an IFileSystem lets callers substitute another file
        /// system implementation.
        /// </summary>
        public static string CheckForExchangeErrors(IFileSystem fs, string logFile)
        {
            string msg = "";

            try
            {

                string data = fs.File.ReadAllText(logFile);
                if (data.Contains("PerformConnectionWithCertAuth : Error"))
                {
                    // The marker test uses "Error" without the colon, while the extraction
                    // searches for "Error:" with the colon.
                    msg = MyUtility.GetStringBetween(data, "PerformConnectionWithCertAuth : Error:", ":").Trim();
                }

            }
            catch { }
            
            return msg;
        }

        

    }
}
