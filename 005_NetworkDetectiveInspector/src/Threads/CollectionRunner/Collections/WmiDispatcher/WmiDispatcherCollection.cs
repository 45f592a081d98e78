/*
 * Drives the WMI dispatcher tool, which pushes a collector to remote computers and gathers their
 * output files. Run writes settings.txt, targets.txt and excludes.txt for one dispatchType in its
 * work folder, starts WmiDispatcherCmdLine.exe with those paths, polls it once per second under a
 * time limit, then zips the whole folder and saves it for the site. RunForDetector instead builds
 * one token list that embeds a local scan command line plus dispatcher settings, and
 * WmiRunForDetector sends that list on standard input and waits without a limit. Both waits ask
 * GetWmiDispatcherStatus for progress counts and push them to the backend. MaskSecretArgs hides
 * password values in logged arguments.
 */
using NetworkDetectiveHelper;
using NetworkDetectiveInspector.Threads.Tasks;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Utility;

namespace NetworkDetectiveInspector.Threads.CollectionRunner.Collections.WmiDispatcher
{
    static class WmiDispatcherCollection
    {
        /// <summary>
        /// dispatchType selects both the work folder tmp\&lt;dispatchType&gt; and the settings
        /// block below; a value that matches none of the known push types still runs, with only the
        /// common settings lines.
        /// </summary>
        public static void Run(Task task, CollectionRunnerThread parentThread, string dispatchType)
        {
            string collectionPrefix = dispatchType + "-" + task.id.ToString();
            // One folder per dispatch type, so a resumed task finds the settings and targets files
            // written by its earlier run.
            string workdir = Environment.CurrentDirectory + @"\tmp\" + dispatchType;

            CollectionRunnerThread.StartCollectionCommonTasks(workdir, task, parentThread.log);

            List<string> flagList = new List<string>();

            if (task.parameters.ContainsKey("Flags"))
            {
                string args = task.parameters["Flags"];
                string[] flags = args.Split('|');

                foreach (string token in flags)
                {
                    flagList.Add(token);
                }
            }

            // Outside the listed modes the dispatcher is always told to skip the local host;
            // inside them, only an exact "-skipscanhost" token does. bool.ToString gives "True" or
            // "False", which is lowered to match the other settings values.
            string ignoreSelf = "true";

            if ((Work.forEvlaTroServer == true ||
                        Work.forRemoteDataCollector == true ||
                        Work.forNetworkGlueCollector == true) ||
                        Work.forDiscoveryAgent == true)
            {
                ignoreSelf = flagList.Contains("-skipscanhost").ToString().ToLower();
            }

            //
            // If this is the first time running, create wmidispatcher settings.
            //
            if (!(task.startFromState == true &&
                   File.Exists(workdir + @"\settings.txt")) ||
                !File.Exists(workdir + @"\targets.txt"))

            {
                int threadCount = 50;

                string credsUser = MyUtility.ArgGetString(flagList, "-credsuser", "");
                // The password flag is spelled -credsepwd, the same spelling MaskSecretArgs looks
                // for when hiding values.
                string credsPwd = MyUtility.ArgGetString(flagList, "-credsepwd", "");
                string computers = MyUtility.ArgGetString(flagList, "-computers", "");
                string excludeips = MyUtility.ArgGetString(flagList, "-excludeips", "");

                // Each returned entry becomes its own wmiCred= line after the type-specific block.
                List<string> wmiCredsList = NdHelper.BuildWmiCredList(credsUser, credsPwd, flagList);
                List<string> targetsList = MyUtility.StringToList(computers);
                List<string> excludeList = MyUtility.StringToList(excludeips);

                // settings.txt is a list of key=value lines, and this line is common to every
                // dispatch type.
                string settings = "selfExtractingExe=NetworkDetectiveDataCollectorNoRun.exe" + Environment.NewLine;

                // Each branch names the remote executable, its arguments, the file patterns to
                // collect back and, for some types, the remote folder that holds them; the deep
                // HIPAA and PCI variants also raise the per-computer timeout to 180 minutes.
                if (dispatchType == "pushcdf")
                {
                    settings += "exeToRun=nddc.exe" + Environment.NewLine;
                    settings += "exeArgs=-local -silent -nondf" + Environment.NewLine;
                    settings += "remoteExtToCollect=*.cdf" + Environment.NewLine;
                    settings += "remoteDataFolder=cdf" + Environment.NewLine;
                }
                else if (dispatchType == "pushsdf")
                {
                    // With -logins the sdf push also passes -logins to sddc.exe; *.ldf is in the
                    // collect pattern either way.
                    bool logins = MyUtility.ArgGetBool(flagList, "-logins", false);

                    settings += "exeToRun=sddc.exe" + Environment.NewLine;

                    if (logins)
                        settings += "exeArgs=-common -nozip -logins" + Environment.NewLine;
                    else
                        settings += "exeArgs=-common -nozip" + Environment.NewLine;

                    settings += "remoteExtToCollect=*.sdf,*.wdf,*.ldf" + Environment.NewLine;
                }
                else if (dispatchType == "pushldf")
                {

                    settings += "exeToRun=sddc.exe" + Environment.NewLine;
                    settings += "exeArgs=-logins" + Environment.NewLine;
                    settings += "remoteExtToCollect=*.ldf" + Environment.NewLine;

                }
                else if (dispatchType == "pushhdf")
                {
                    settings += "exeToRun=hipaadc.exe" + Environment.NewLine;
                    settings += "remoteExtToCollect=*.hdf" + Environment.NewLine;
                    settings += "remoteDataFolder=output" + Environment.NewLine;
                }
                else if (dispatchType == "pushhdfdeep")
                {
                    settings += "exeToRun=hipaadc.exe" + Environment.NewLine;
                    settings += "exeArgs=-hipaadeep" + Environment.NewLine;
                    settings += "remoteExtToCollect=*.hdf" + Environment.NewLine;
                    settings += "remoteDataFolder=output" + Environment.NewLine;
                    settings += "computertimeoutmins=180" + Environment.NewLine;
                }
                else if (dispatchType == "pushpciquick")
                {
                    settings += "exeToRun=pcidc.exe" + Environment.NewLine;
                    settings += "remoteExtToCollect=*.pci" + Environment.NewLine;
                    settings += "remoteDataFolder=output" + Environment.NewLine;
                }
                else if (dispatchType == "pushpcideep")
                {
                    settings += "exeToRun=pcidc.exe" + Environment.NewLine;
                    settings += "exeArgs=-deep" + Environment.NewLine;
                    settings += "remoteExtToCollect=*.pcd" + Environment.NewLine;
                    settings += "remoteDataFolder=output" + Environment.NewLine;
                    settings += "computertimeoutmins=180" + Environment.NewLine;
                }

                // Always 50 worker threads; no flag changes this.
                settings += "workerThreads=" + threadCount.ToString() + Environment.NewLine;
                settings += "ignoreSelf=" + ignoreSelf + Environment.NewLine;
                // The remote folder name carries this device's id.
                settings += "remotefoldername=NetworkDetective-" + Work.deviceId + Environment.NewLine;

                foreach (var wmiCred in wmiCredsList)
                {
                    settings += "wmiCred=" + wmiCred + Environment.NewLine;
                }

                // excludes.txt is written even when its list is empty, because the dispatcher is
                // always pointed at it below.
                File.WriteAllText(workdir + @"\settings.txt", settings);
                File.WriteAllLines(workdir + @"\targets.txt", targetsList.ToArray());
                File.WriteAllLines(workdir + @"\excludes.txt", excludeList.ToArray());

                System.Threading.Thread.Sleep(2000);
            }

            parentThread.log.Write("Site Name: " + task.siteName);
            task.resultFile = workdir + "\\" + collectionPrefix + ".zip";

            Process process = new Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = false;
            process.StartInfo.RedirectStandardError = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.FileName = Path.Combine(Work.cwd, "collectors", "wmidispatcher", "WmiDispatcherCmdLine.exe");
            // The file paths go on the command line, each one quoted because the work folder may
            // contain spaces.
            process.StartInfo.Arguments = "-settings \"" + workdir + "\\settings.txt\" -targets \"" + workdir + "\\targets.txt\" -workdir \"" + workdir + "\" -excludes \"" + workdir + "\\excludes.txt\"";
            process.StartInfo.WorkingDirectory = "collectors\\wmidispatcher";
            process.Start();

            //
            // Wait for scan to finish. Allow scan to be canceled by another thread.
            //

            Stopwatch stopwatch = new Stopwatch();
            // Timing starts after the process starts, so the timeout covers only the dispatcher
            // run and not the settings setup.
            stopwatch.Start();

            TimeSpan scanTimeout = Work.defaultScanTimeout;
            DateTime statusChangeMsgTimeout = DateTime.UtcNow.AddMinutes(2);
            bool statusChanged = false;
            int statusUpdateElapsed = 0;
            bool schedulerRunning = true;
            string laststatus = "";

            while (schedulerRunning)
            {
                // The loop is left as soon as the process exits, so no final status is pushed for
                // a finished run.
                schedulerRunning = !process.WaitForExit(1000);

                if (schedulerRunning == false)
                {
                    break;
                }

                if (DateTime.UtcNow > statusChangeMsgTimeout)
                {
                    statusChanged = true;
                }

                // Counts loop passes, not seconds: a pass that calls GetWmiDispatcherStatus can
                // block for about half a minute, so the real time between updates can be much
                // longer than statusUpdateSecs.
                if ((++statusUpdateElapsed) >= Work.config.statusUpdateSecs || statusChanged)
                {
                    statusUpdateElapsed = 0;

                    // Errors while reading status are swallowed so the wait keeps going; the
                    // timeout check below still runs.
                    try
                    {
                        //
                        // Determine status from WMI script or process
                        //

                        string status = GetWmiDispatcherStatus(workdir, parentThread);

                        if (status == "") status = "Running";

                        // GetWmiDispatcherStatus falls back to "Running" when no summary appears
                        // in time; keeping the last "Total: ..." line stops the reported status
                        // from flipping back and forth.
                        if (status == "Running" && laststatus.Contains("Total"))
                        {
                            status = laststatus;
                        }

                        if (status != laststatus)
                        {
                            laststatus = status;
                            parentThread.log.Write("Status has changed: " + status);
                            statusChanged = true;
                        }

                        //
                        //If the status changes update the backend.
                        //
                        if (statusChanged)
                        {
                            parentThread.log.Write("Time to send status to backend: " + status + ", " + statusChanged.ToString());

                            string elapsedTime = CollectionRunnerThread.GetElapsedTime(stopwatch);

                            string s = status + " (Elapsed " + elapsedTime + ")";
                            // Count lines lack the word running, so they get a prefix, e.g.
                            // "Running. Total: 12, Success: 5, Failed : 1, Remaining: 6 (Elapsed
                            // ...)".
                            if (!s.ToLower().Contains("running")) s = "Running. " + s;
                            parentThread.ChangeStatusAndStats(task, s);

                            statusChangeMsgTimeout = DateTime.UtcNow.AddMinutes(2);
                        }

                        // Reset after each update pass, whether or not a push happened.
                        statusChanged = false;
                    }
                    catch { }
                }

                //
                // If scan runs longer than time in config, throw cancel command
                //
                if (stopwatch.Elapsed > scanTimeout)
                {
                    Work.CancelScans(task.id);
                    CollectionRunnerThread.collectionCanceled = true;
                    CollectionRunnerThread.collectionTimedOut = true;
                    parentThread.log.Write("Scan run time has passed its allowed time. Forcing collection cancel...");
                    break;
                }
            }

            stopwatch.Stop();

            //
            // If canceled, flag the collection as canceled
            //
            if (CollectionRunnerThread.collectionCanceled)
            {
                File.WriteAllText(workdir + "\\collectionWasCanceled.txt", "COLLECTION WAS CANCELED");

                try
                {
                    if (File.Exists(workdir + "\\logs\\mainLog.txt"))
                    {
                        File.AppendAllText(workdir + "\\logs\\mainLog.txt", "COLLECTION WAS CANCELED");
                    }
                } catch { }
            }

            // Records the task id inside the folder that is zipped.
            File.WriteAllText(workdir + "\\id.txt", task.id.ToString() ?? "");

            //
            // Zip result
            //
            Utility.Zip.CompressFolderWithRemovedStartingPath(task.resultFile, workdir);


            //
            // Save zip to site folder
            //
            CollectionRunnerThread.SaveForSite(task, workdir, parentThread.log);
            // Run has no catch around its steps, so an exception anywhere before this skips the
            // zip, the save and this call, and propagates to the caller.
            CollectionRunnerThread.EndCollectionWrapperGeneric(task);

        }

        /// <summary>
        /// Read WMI status file created in child process that runs the scan.
        /// </summary>
        /// <param name="workdir"></param>
        /// <returns></returns>
        static string GetWmiDispatcherStatus(string workdir, CollectionRunnerThread parentThread)
        {
            // The value returned when no fresh summary shows up or anything throws.
            string status = "Running";
            string statusSummaryPath = workdir + @"\statusSummary.txt";
            string prevStatusSummaryPath = workdir + @"\statusSummary-prev.txt";

            try
            {
                // The old summary is moved aside first, so only a summary written after this point
                // counts; the previous copy stays in statusSummary-prev.txt.
                MyUtility.CopyFile(statusSummaryPath, prevStatusSummaryPath);
                MyUtility.FileDelete(statusSummaryPath);

                // An empty dumpstatus.txt is placed in the work folder before waiting for a new
                // summary; it is created only if not already present.
                if (!File.Exists(workdir + @"\dumpstatus.txt"))
                {
                    File.WriteAllText(workdir + @"\dumpstatus.txt", "");
                }

                // Polls up to 30 times, one second apart; once the summary is found it waits 2
                // more seconds before reading, so a call takes roughly 2 to 31 seconds.
                for (int i = 0; i < 30; i++)
                {
                    if (File.Exists(statusSummaryPath))
                    {
                        System.Threading.Thread.Sleep(2000);
                        string str = File.ReadAllText(statusSummaryPath);

                        // Each count is the trimmed text MyUtility.GetStringBetween returns
                        // between its label and "\n". The "Total" prefix of the built line is what
                        // the callers test when they keep the last counts.
                        string computers = MyUtility.GetStringBetween(str, "Computers:", "\n").Trim();
                        string success = MyUtility.GetStringBetween(str, "Success:", "\n").Trim();
                        string failed = MyUtility.GetStringBetween(str, "Failed:", "\n").Trim();
                        string remaining = MyUtility.GetStringBetween(str, "Remaining:", "\n").Trim();
                        status = "Total: " + computers + ", Success: " + success + ", Failed : " + failed + ", Remaining: " + remaining;
                        break;
                    }
                    System.Threading.Thread.Sleep(1000);
                }
            }
            catch (Exception)
            {
            }

            return status;
        }

        /// <summary>
        /// Runs the dispatcher with the caller's tokens plus -workdir, -targets and -excludes,
        /// passing all of them on standard input. The wait loop has no time limit and ends only
        /// when the process exits; tag appears in the pushed status text.
        /// </summary>
        static void WmiRunForDetector(Task task, CollectionRunnerThread parentThread, string workdir, string tag, List<string> settings)
        {
            Process process = new Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = false;
            process.StartInfo.RedirectStandardError = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.FileName = Path.Combine(Work.cwd, "collectors", "wmidispatcher", "WmiDispatcherCmdLine.exe");
            process.StartInfo.WorkingDirectory = "collectors\\wmidispatcher";
            process.StartInfo.RedirectStandardInput = true;

            // Appends to the list that was passed in, so the caller's list also gains these six
            // tokens.
            settings.Add("-workdir"); settings.Add(string.Format("\"{0}\"", workdir));
            settings.Add("-targets"); settings.Add(string.Format("\"{0}\"", Path.Combine(workdir, "targets.txt")));
            settings.Add("-excludes"); settings.Add(string.Format("\"{0}\"", Path.Combine(workdir, "excludes.txt")));

            string eff_args = string.Join(" ", settings.ToArray());

            process.Start();
            // Sends one space-joined line, then closes the stream so the dispatcher sees end of
            // input.
            process.StandardInput.WriteLine(eff_args);
            process.StandardInput.Close();

            //
            // Wait for scan to finish. Allow scan to be canceled by another thread.
            //

            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            DateTime statusChangeMsgTimeout = DateTime.UtcNow.AddMinutes(2);
            bool statusChanged = false;
            int statusUpdateElapsed = 0;
            bool schedulerRunning = true;
            string laststatus = "";

            while (schedulerRunning)
            {
                schedulerRunning = !process.WaitForExit(1000);

                if (schedulerRunning == false)
                {
                    break;
                }

                if (DateTime.UtcNow > statusChangeMsgTimeout)
                {
                    statusChanged = true;
                }

                if ((++statusUpdateElapsed) >= Work.config.statusUpdateSecs || statusChanged)
                {
                    statusUpdateElapsed = 0;

                    try
                    {
                        //
                        // Determine status from WMI script or process
                        //

                        string status = GetWmiDispatcherStatus(workdir, parentThread);

                        if (status == "") status = "Running";

                        if (status == "Running" && laststatus.Contains("Total"))
                        {
                            status = laststatus;
                        }

                        if (status != laststatus)
                        {
                            laststatus = status;
                            parentThread.log.Write("Status has changed: " + status);
                            statusChanged = true;
                        }

                        //
                        //If the status changes update the backend.
                        //
                        if (statusChanged)
                        {
                            parentThread.log.Write("Time to send status to backend: " + status + ", " + statusChanged.ToString());

                            string elapsedTime = CollectionRunnerThread.GetElapsedTime(stopwatch);

                            string s = status + " (Elapsed " + elapsedTime + ")";
                            // Tagged prefix, e.g. "Running (PUSH). Total: 12, Success: 5, Failed :
                            // 1, Remaining: 6 (Elapsed ...)".
                            if (!s.ToLower().Contains("running")) s = "Running (" + tag + "). " + s;
                            parentThread.ChangeStatusAndStats(task, s);

                            statusChangeMsgTimeout = DateTime.UtcNow.AddMinutes(2);
                        }

                        statusChanged = false;
                    }
                    catch { }
                }


                // Each pass waits up to one second in WaitForExit and then sleeps another second,
                // so statusUpdateSecs counts passes of about two seconds, plus any time
                // GetWmiDispatcherStatus blocks.
                System.Threading.Thread.Sleep(1000);
            }

            stopwatch.Stop();
        }

        /// <summary>
        /// Runs the detector's push scan in Work.cwd\tmp\ndc: writes targets and excludes, picks
        /// credentials, builds the local scan command line, then hands everything to
        /// WmiRunForDetector. didFileScanRun tells the caller whether today's file-scan flags were
        /// added. Exceptions are logged, not rethrown.
        /// </summary>
        public static void RunForDetector(Task task, CollectionRunnerThread parentThread, ref bool didFileScanRun, string filescanday, string filescantype, string abdsSiteKey, string abdsScanId, List<string> flagList)
        {
            string workdir = Work.cwd + @"\tmp\ndc";

            try
            {
                // Reset first, so the caller sees false if anything below throws before the
                // file-scan decision.
                didFileScanRun = false;

                string ipranges = MyUtility.ArgGetString(flagList, "-ipranges", "").Trim();
                string excludeips = MyUtility.ArgGetString(flagList, "-excludeips", "");

                List<string> targetsList = MyUtility.StringToList(ipranges);
                List<string> excludeList = MyUtility.StringToList(excludeips);

                // Targets are joined with newlines and no trailing newline; excludes.txt is
                // written even when empty, because WmiRunForDetector always passes its path.
                File.WriteAllText(workdir + @"\targets.txt", string.Join(Environment.NewLine, targetsList.ToArray()));
                File.WriteAllLines(workdir + @"\excludes.txt", excludeList.ToArray());


                //
                // Get wmi creds
                //
                List<string> wmiCred = new List<string>();
                // If fqn-creds.txt is present in the work folder, its entries replace the
                // -credsuser and -credsepwd flags entirely.
                bool isFqnCredsPresent = File.Exists(Path.Combine(workdir, "fqn-creds.txt"));
                if (isFqnCredsPresent)
                {
                    wmiCred = MyUtility.FileToList(Path.Combine(workdir, "fqn-creds.txt"));
                }
                else
                {
                    string credsUser = MyUtility.ArgGetString(flagList, "-credsuser", "");
                    string credsPwd = MyUtility.ArgGetString(flagList, "-credsepwd", "");

                    wmiCred = NdHelper.BuildWmiCredList(credsUser, credsPwd, flagList);
                }

                //
                // Run local scan
                //
                List<string> copyList = new List<string>(flagList);

                copyList.Add("-computer");
                copyList.Add("-security");

                // Runs before -detector and the file-scan flags are added, so only the caller's
                // flags plus -computer and -security go through it.
                NdHelper.TranslatePushScanFlags(copyList);

                copyList.Add("-detector");  // local scan outputs in inspector cdf folder

                //
                // File Scan Chunk
                //
                try
                {
                    // These log calls are inside the try as well, so a failure anywhere in this
                    // block only skips the file-scan flags.
                    parentThread.log.Write("File Scan Day of Week: " + filescanday,0,true,true);
                    parentThread.log.Write("File Scan Types: " + filescantype,0,true,true);
                
                if (filescanday != "")
                    {
                        // filescanday must be a lowercase English day name such as "monday",
                        // compared against the local day; DayOfWeek.ToString gives English names
                        // in any culture. An empty value skips the check.
                        if (filescanday == DateTime.Now.DayOfWeek.ToString().ToLower())
                        {
                            didFileScanRun = true;
                     
                            parentThread.log.Write("It is the day of the week to do the file scan.",0, true, true);

                            // filescantype is matched by substring, so a value like "hipaa,pci"
                            // enables both -hipaadeep and "-pci deep".
                            if (filescantype.Contains("hipaa"))
                            {
                                parentThread.log.Write("File Scan Enabled for: HIPAA",0,true,true);
                                copyList.Add("-hipaadeep");
                            }

                            if (filescantype.Contains("pci"))
                            {
                                parentThread.log.Write("File Scan Enabled for: PCI", 0, true, true);
                                copyList.Add("-pci");
                                copyList.Add("deep");
                            }

                            if (filescantype.Contains("pii"))
                            {
                                parentThread.log.Write("File Scan Enabled for: PII", 0, true, true);
                                copyList.Add("-pii");
                            }
                        }
                        else
                        {
                            parentThread.log.Write("It is NOT the day of the week to do the file scan.",0, true, true);
                        }
                  
                    }
                }
                catch { }


                // Both values are needed; if either is empty, no ABDS flags are passed.
                if (abdsSiteKey != "" && abdsScanId != "")
                {
                    copyList.Add("-abdssitekey");
                    copyList.Add(abdsSiteKey);

                    copyList.Add("-abdsscanid");
                    copyList.Add(abdsScanId);

                    parentThread.log.Write("ABDS flags added to list.");
                }

                int threadCount = 50;

                string ignoreSelf = "true";

                if ((Work.forEvlaTroServer == true ||
                    Work.forRemoteDataCollector == true ||
                    Work.forNetworkGlueCollector == true) ||
                    Work.forDiscoveryAgent == true)
                {
                    // Same self-skip rule as in Run.
                    ignoreSelf = flagList.Contains("-skipscanhost").ToString().ToLower();
                }

                try
                {
                    // Built before the dispatcher settings are appended, so exeArgs carries only
                    // the scan flags plus -nozip; the log line masks password values, while the
                    // real argument keeps them.
                    string localnddc_args = string.Join(" ", copyList.ToArray());
                    localnddc_args += " -nozip";
                    parentThread.log.Write("Local scan args: " + MaskSecretArgs(copyList) + " -nozip", 0, true, true);

                    // generate self extracting, start it from here.
                    copyList.Add("selfExtractingExe=NetworkDetectiveDataCollectorNoRun.exe");
                    copyList.Add("exeToRun=nacmdline.exe");
                    // Quoted as a single token because exeArgs contains spaces; the dispatcher
                    // receives these key=value settings mixed in among the flag tokens.
                    copyList.Add(string.Format("\"exeArgs={0}\"", localnddc_args));
                    copyList.Add("\"remoteExtToCollect=*.cdf,*.sdf,*.wdf,*.ldf\"");
                    copyList.Add("workerThreads=" + threadCount);
                    copyList.Add("ignoreSelf=" + ignoreSelf);
                    copyList.Add("remotefoldername=NetworkDetective-");

                    foreach (var wmi in wmiCred)
                    {
                        copyList.Add("wmiCred=" + wmi);
                    }

                    System.Threading.Thread.Sleep(2000);
                    // Passes the same folder as workdir, so the dispatcher reads the targets and
                    // excludes written above.
                    WmiRunForDetector(task, parentThread, Work.cwd + @"\tmp\ndc", "PUSH", copyList);
                } catch (Exception e)
                {
                    parentThread.log.Write(e.ToString());
                }
            }
            catch (Exception e)
            {
                parentThread.log.Write(e.ToString());
            }
        }

        /// <summary>
        /// Copies the list and replaces the token after each "-credsepwd" or "-wmicred" with
        /// asterisks, then skips over the replaced value. A flag in the last position has no value
        /// to mask. Matching is exact and case-sensitive. Example: ["-credsuser", "u",
        /// "-credsepwd", "p"] gives "-credsuser u -credsepwd ********".
        /// </summary>
        static string MaskSecretArgs(List<string> args)
        {
            List<string> masked = new List<string>(args);
            for (int i = 0; i < masked.Count - 1; i++)
            {
                if (masked[i] == "-credsepwd" || masked[i] == "-wmicred")
                {
                    masked[i + 1] = "********";
                    i++;
                }
            }
            return string.Join(" ", masked.ToArray());
        }
    }
}
