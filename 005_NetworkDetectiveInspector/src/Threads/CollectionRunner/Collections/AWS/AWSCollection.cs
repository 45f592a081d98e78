/*
 * Runs the AWS cloud collector as a child process for one task and packages its output. Run builds
 * the collector's argument line from the task's pipe-separated Flags, the output base name and the
 * working directory. It runs the shared start-up steps and may send a Scan Started admin message.
 * It then starts awsclouddc.exe and writes the arguments to its standard input. A loop that ticks
 * once a second reports elapsed-time status to the parent thread and forces a cancel after
 * Work.defaultScanTimeout. The output files are then zipped into task.resultFile, saved for the
 * site, turned into an outcome admin message and closed out through CollectionRunnerThread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Utility;

namespace NetworkDetectiveInspector.Threads.CollectionRunner.Collections.AWS
{

    internal static class AWSCollection
    {

        /// <summary>
        /// Static, so it is shared across calls. Run resets it at the start so each run compares
        /// against "Running".
        /// </summary>
        static string prevStatus = "Running";

        public static void Run(NetworkDetectiveInspector.Threads.Tasks.Task task, CollectionRunnerThread parentThread)
        {

            prevStatus = "Running";


            // For task id 42 this gives "awscloudscan-42". That base names both the .aws result
            // and the .zip archive.
            string report = "awscloudscan-" + task.id.ToString();
            // The working directory hangs off the process's current directory, while the
            // collector's own folder is under Work.cwd.
            string workingDirectory = Environment.CurrentDirectory + "\\tmp\\awscloudscan";


            // Started before the common set-up tasks, so the scan timeout also counts set-up time.
            Stopwatch commandTimer = new Stopwatch();
            commandTimer.Start();

            List<string> cmds = new List<string>();


            if (task.parameters.ContainsKey("Flags"))
            {
                string flags_raw = task.parameters["Flags"];
                // Each piece between pipes becomes one token, unquoted. Flags "-a|-b x" with id 42
                // end up as: -a -b x -outbase awscloudscan-42 -workdir "<workdir>".
                string[] flags = flags_raw.Split(new char[] { '|' });

                foreach (string flag in flags)
                    cmds.Add(flag);
            }
            
            cmds.Add("-outbase");
            cmds.Add(report);
            

            CollectionRunnerThread.StartCollectionCommonTasks(workingDirectory, task, parentThread.log);

            

            // A task resumed from saved state skips the Scan Started message, so each collection
            // sends it at most once.
            if (!task.startFromState)
            {
                if (AdminMessages.WantScanAdminMsg(task))
                {
                    string body = String.Format("AWS Scan Collection (ref #{0})", task.id);
                    AdminMessages.AdminMessageWrapper(task.id.ToString() ?? "", task.siteName, "aws", "Scan Started", body, parentThread.log, "");
                }
            }


            // The raw result the collector writes here. task.resultFile is pointed at the zip,
            // which is what later steps hand on.
            string resultFile_aws = workingDirectory + "\\" + report + ".aws";
            task.resultFile = workingDirectory + "\\" + report + ".zip";


            parentThread.log.Write("Site: " + task.siteName);


            try
            {

                Process process = new Process();
                process.StartInfo.UseShellExecute = false;

                process.StartInfo.RedirectStandardOutput = false;
                process.StartInfo.RedirectStandardError = false;

                process.StartInfo.CreateNoWindow = true;

                process.StartInfo.FileName = Path.Combine(Work.cwd, "collectors", "awsclouddc", "awsclouddc.exe");
                // The command line is left empty because the arguments go to the collector through
                // standard input.
                process.StartInfo.Arguments = "";
                process.StartInfo.WorkingDirectory = Work.cwd + "\\collectors\\awsclouddc";
                process.StartInfo.RedirectStandardInput = true;


                cmds.Add("-workdir");
                // Only the working directory is quoted, so a path with spaces stays one token; the
                // flag tokens are passed as given.
                cmds.Add(String.Format("\"{0}\"", workingDirectory));

                string arguments = String.Join(" ", cmds.ToArray());


                parentThread.log.Write("Starting AWSCLOUDDC collection...");


                process.Start();
                process.StandardInput.WriteLine(arguments);
                // Closing standard input tells the collector that no more input follows.
                process.StandardInput.Close();



                parentThread.log.Write("Waiting on AWSCLOUDDC to finish...");


                int checkInterval = 0;
                bool processStillRunning = true;

                TimeSpan defaultScanTimeout = Work.defaultScanTimeout;
                
                DateTime nextStatusCheckTime = DateTime.UtcNow.AddMinutes(2);

                bool update = false;


                while (processStillRunning)
                {
                    // The one-second wait sets the loop's tick. checkInterval counts these ticks.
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

                    // With statusUpdateSecs = 30, a status push happens about every 30 ticks, or
                    // sooner once the two-minute timer passes. If the setting is 0 or less, the
                    // count never matches and only the two-minute path fires.
                    if (++checkInterval == Work.config.statusUpdateSecs || update)
                    {
                        checkInterval = 0;

                        string status = "";

                        // status always ends up "Running", matching the reset prevStatus. Pushes
                        // therefore come from the tick count or the two-minute timer, not from the
                        // change branch.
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

                            // Guarantees the pushed text contains "Running".
                            if (!statusModified.ToLower().Contains("running"))
                            {
                                statusModified = "Running. " + statusModified;
                            }

                            parentThread.ChangeStatusAndStats(task, statusModified);

                            // Each push restarts the two-minute window.
                            nextStatusCheckTime = DateTime.UtcNow.AddMinutes(2);
                        }

                        update = false;

                    }

                    // Sets only collectionCanceled and leaves the loop. After the break the code
                    // does not wait for the process to exit.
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
                    parentThread.log.Write("AWSCLOUDDC finished (collection canceled).");
                }
                else
                {
                    parentThread.log.Write("AWSCLOUDDC finished.");
                }
            }
            catch (Exception exc)
            {
                //cannot handle this
                parentThread.log.Write(exc.ToString());
            }


            try
            {
                // Every expected file is listed whether or not the collector produced it.
                List<string> files = new List<string>();

                files.Add(resultFile_aws);

                files.Add(workingDirectory + "\\run.settings");

                files.Add(workingDirectory + "\\collection.txt");

                files.Add(workingDirectory + "\\nda-id.txt");

                files.Add(workingDirectory + "\\awsCloudRun.log");
                
                // A cancel takes precedence, so the no-results marker is written only for a run
                // that finished without producing the .aws file.
                if (CollectionRunnerThread.collectionCanceled)
                {
                    File.WriteAllText(workingDirectory + "\\collectionWasCanceled.txt", "COLLECTION WAS CANCELED");
                    files.Add(workingDirectory + "\\collectionWasCanceled.txt");
                }
                else if (!File.Exists(resultFile_aws))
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
                    // Tested first, so a timeout gets its own failure text instead of the generic
                    // cancel text.
                    if (CollectionRunnerThread.collectionTimedOut)
                    {
                        task.adminMsg = AdminMessages.CreateAdminMsg(workingDirectory + "\\" + "admin-msg.txt"
                                                      , task.id.ToString() ?? "", task.siteName
                                                      , "aws", "Scan Failed"
                                                      , "AWS Scan Collection (ref #" + task.id.ToString()
                                                    + "): Scan did not complete within the timeout period of 24 hours and was cancelled");
                    }
                    else if (CollectionRunnerThread.collectionCanceled)
                    {
                        task.adminMsg = AdminMessages.CreateAdminMsg(workingDirectory + "\\" + "admin-msg.txt"
                                                      , task.id.ToString() ?? "", task.siteName
                                                      , "aws", "Scan Failed"
                                                      , "AWS Scan Collection (ref #" + task.id.ToString()
                                                    + "): Scan was cancelled");
                    }
                    else
                    {
                        task.adminMsg = AdminMessages.CreateAdminMsg(workingDirectory + "\\" + "admin-msg.txt"
                                                      , task.id.ToString() ?? "", task.siteName
                                                      , "aws", "Scan Completed"
                                                      , "AWS Scan Collection (ref #" + task.id.ToString()
                                                    + "): Scan completed successfully.");
                    }

                }


                // Runs only if zipping, saving and message creation did not throw. Otherwise the
                // catch below logs the exception instead.
                CollectionRunnerThread.EndCollectionWrapperGeneric(task);


            }
            catch (Exception exc)
            {
                //cannot handle this
                parentThread.log.Write(exc.ToString());
            }

            // Stops the timer whether or not either try block failed.
            commandTimer.Stop();
        }


    }
}
