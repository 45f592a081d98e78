/*
 * Runs one network data collection task from start to finish. It turns the task's '|'-separated
 * Flags parameter into an argument list for a collector, then picks and launches one collector
 * executable: nddc, TORLATIX or PRIRABEX. It polls that process until it exits, is cancelled or
 * times out. Afterwards it classifies failures, merges push and ABDS data, copies results into the
 * site repository and packages the result file. Run calls the other members at fixed points:
 * DoUnitrendsFlow before the launch, ProcessNdfFailures (through ProcessNdfStatusFile and
 * CheckS3dbForErrors) after it, ExtractGpoReportFile during the detector merge, ProcessAbds after
 * the end wrapper, and RemoveAbdsFilesIfOld under the repository lock. Most data moves between
 * steps as files in the work directory, alongside shared flags on CollectionRunnerThread and Work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Diagnostics;
using System.Threading;
using System.ServiceProcess;
using System.Management;
using System.Management.Automation;

using SQLiteHelper;
using NetworkDetectiveHelper;
using NetworkDetectiveHelper.Merger;
using SqliteHelper = NetworkDetectiveHelper.SqliteHelper;
using UnitrendsUtil;

using NetworkDetectiveInspector.Threads.Tasks;
using Utility;
using NetworkDetectiveInspector.Threads.CollectionRunner.Collections.WmiDispatcher;
using NetworkDetectiveInspector.com.evlatro.go;
using System.Security.Principal;
using NetworkDetectiveInspector.Abds;
using NetworkDetectiveInspector.Unitrends;
using NetworkDetectiveHelper.Util.Appliance;

namespace NetworkDetectiveInspector.Threads.CollectionRunner.Collections.NDF
{
    /// <summary>
    /// All members are static, so prevStatus is process-wide state that every call to Run reads and
    /// writes.
    /// </summary>
    static class NdfCollection
    {
        /// <summary>
        /// Holds the last status text the polling loop in Run logged. A status is logged and forced
        /// out as an update only when it differs from this value. Run resets it to "Running" at the
        /// start so that the previous task's final status cannot suppress the first change of a new
        /// task.
        /// </summary>
        static string prevStatus = "Running";
        /// <summary>
        /// Wildcard patterns for collector output files. A detector run mirrors these into the
        /// repository's current folder and adds them to its final zip. The *.unitrends entry
        /// matches the backup and restore files that DoUnitrendsFlow writes into the work
        /// directory.
        /// </summary>
        static List<string> ndfWantedExts = new List<string>() { "*.sdf", "*.wdf", "*.ldf", "*.xml", "*.rsop", "*.unitrends" };

        /// <summary>
        /// Runs synchronously and returns only after the collector has ended and all
        /// post-processing is done. It reports through task fields (resultFile, adminMsg,
        /// forDetector and others) rather than a return value. scanType selects folder and file
        /// prefix: "hipaa" gives tmp\hdc and hdscan-, "pci" gives tmp\pci and pciscan- plus "-pci
        /// detailed", and any other value keeps tmp\ndc and ndscan-. Only "network" allows the
        /// detector and prescan options.
        /// </summary>
        public static void Run(Task task, CollectionRunnerThread parentThread, string scanType)
        {
            task.detectorLevel = 1;
            prevStatus = "Running";

            // Shared text for the start, failure and completion admin messages. The prescan branch
            // below replaces it with a pre-scan wording.
            string adminMsgScanDetails = "Network Data Collection (ref #" + task.id.ToString() + ")";

            string outbase = "ndscan-" + task.id.ToString();
            string workdir = Environment.CurrentDirectory + "\\tmp\\ndc";

            string collectionCompleteDetails = "Scan completed successfully.";

            // Failure markers such as "COLLECTION WAS CANCELED" are appended to this log for
            // normal runs. Choosing TORLATIX repoints it to run.log, and prescan runs write to
            // prescan.log instead.
            string resultsLogFile = Path.Combine(workdir, "ndfRun.log");

            // This provisional path is the one in effect if the empty-Flags check below returns
            // early. Otherwise the if/else chain after the prescan check always recomputes
            // resultFile from the final workdir and outbase.
            task.resultFile = workdir + "\\" + outbase + ".ndf";

            bool skipCompleteAdminMsg = false;
            // A single timer covers the whole collection. It feeds the elapsed time in status
            // updates and the 24-hour limit check in the polling loop.
            Stopwatch totalCollectionTimer = new Stopwatch();
            totalCollectionTimer.Start();

            if (scanType == "hipaa")
            {
                outbase = "hdscan-" + task.id.ToString();
                workdir = Environment.CurrentDirectory + "\\tmp\\hdc";
            }
            else if (scanType == "pci")
            {
                outbase = "pciscan-" + task.id.ToString();
                workdir = Environment.CurrentDirectory + "\\tmp\\pci";
            }

            // forSds is used only when a failed detector scan is reported through
            // AdminMessages.FailedScan.
            bool forSds = Work.IsForSdsVersion2(task);

            List<string> flagList = new List<string>();

            if (task.parameters.ContainsKey("Flags"))
            {
                string flagsString = task.parameters["Flags"];
                // Each '|'-separated piece becomes one list entry, so an option and its value are
                // consecutive entries. For example, "-netthreads|100" gives "-netthreads" then
                // "100". This is the same layout the method uses when it appends -outbase and its
                // value below.
                string[] flags = flagsString.Split(new char[1] { '|' });
                foreach (string flag in flags)
                    flagList.Add(string.Format("{0}", flag));
            }

            // String.Split always returns at least one element. So this check fires only when the
            // Flags key is missing. An empty Flags value still yields one empty entry and the scan
            // continues.
            if (flagList.Count < 1)
            {
                CollectionRunnerThread.CreateFailedResultFile(parentThread.log, task, workdir, "Invalid config. Flags parameter is empty.");
                return;
            }

            task.forItGlue = flagList.Contains("-itglue");

            // The -filescanday value is lowercased so it can be compared with the lowercased name
            // of today's weekday, for example "monday". abdsType is not lowercased, so its later
            // substring checks are case-sensitive.
            string abdsDay = Utility.MyUtility.ArgGetString(flagList, "-filescanday", "").ToLower();
            string abdsType = Utility.MyUtility.ArgGetString(flagList, "-filescantype", "");
            // A site whose APPLIANCE_TYPE is "DET" (compared after ToUpper) turns on detector mode
            // for network scans even without the -detector flag.
            string appliancetype = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "APPLIANCE_TYPE", "").ToUpper();


            if (scanType == "network")
            {
                if (flagList.Contains("-detector") || appliancetype == "DET")
                {
                    task.forDetector = true;
                }
            }

            // The 24-hour limit applies only to detector runs that do not send scan admin
            // messages. Every other run waits for the collector with no time limit.
            task.scanTimeoutEnabled = (task.forDetector && !AdminMessages.WantScanAdminMsg(task));
            parentThread.log.Write("Scan Timeout Enabled (24 hours): " + task.scanTimeoutEnabled.ToString());

            // The prescan option overrides the folder and prefix chosen earlier. For task id 17
            // the result becomes tmp\prescan\prescan-17.zip.
            if (scanType == "network" && flagList.Contains("-prescan"))
            {
                parentThread.log.Write("Scan requested as a prescan only.");
                outbase = "prescan-" + task.id.ToString();
                workdir = Environment.CurrentDirectory + "\\tmp\\prescan";
                task.resultFile = workdir + "\\" + outbase + ".zip";
                task.forPrescan = true;
            }

            // forItGlue is checked first, so it wins over prescan and produces a .s3db result plus
            // -fornda. For task 17, a plain network scan resolves to tmp\ndc\ndscan-17.ndf.
            if (task.forItGlue)
            {
                Utility.MyUtility.AddToUniqueList(flagList, "-fornda");
                task.resultFile = workdir + "\\" + outbase + ".s3db";
            }
            else if (task.forPrescan)
            {
                task.resultFile = workdir + "\\" + outbase + ".zip";
            }
            else
            {
                task.resultFile = workdir + "\\" + outbase + ".ndf";
            }

            // When resuming from saved state, an existing result file ends Run at once, with no
            // post-processing or admin message. Otherwise the work folder is wiped and recreated
            // so that partial output from the interrupted run does not mix with the new one.
            // forItGlue runs skip both steps.
            if (task.startFromState && !task.forItGlue)
            {
                if (System.IO.File.Exists(task.resultFile))
                {
                    parentThread.log.Write("Result file already exists, no need to redo collection.");
                    return;
                }
                else
                {
                    parentThread.log.Write("Started from state, cleaning work folder for fresh start.");
                    Utility.MyUtility.DeleteDir(workdir, 2000);
                    Utility.MyUtility.CreateDir(workdir, 2000);
                }
            }

            if (task.forPrescan)
            {
                adminMsgScanDetails = "Pre-scan Collection (ref #" + task.id.ToString() + ")";
            }

            // The collector writes its database as workdir\outbase.s3db. The failure checks,
            // accessible-IP build and prescan packaging below all look for that exact name, so
            // this value must match outbase.
            flagList.Add("-outbase");
            flagList.Add(outbase);

            // -overrideapprun is added only in the standard mode, where none of the four Work
            // deployment flags is set. Scan-server mode gets -forscanserver instead, and the other
            // three modes get neither option.
            if (!Work.forEvlaTroServer && !Work.forRemoteDataCollector && !Work.forNetworkGlueCollector && !Work.forDiscoveryAgent)
            {
                flagList.Add("-overrideapprun");
            }
            else if (Work.forEvlaTroServer)
            {
                flagList.Add("-forscanserver");
            }

            // The defaults (100 network, 50 computer, 50 local-collector threads) are added only
            // when none of the four thread options is present. Supplying any one of them
            // suppresses all three defaults.
            if (!flagList.Contains("-threads") && !flagList.Contains("-mbsathreads") && !flagList.Contains("-netthreads") && !flagList.Contains("-computerthreads"))
            {
                flagList.Add("-netthreads");
                flagList.Add("100");
                flagList.Add("-computerthreads");
                flagList.Add("50");
                flagList.Add("-mbsathreads");
                flagList.Add("50");
            }

            if (scanType == "pci")
            {
                flagList.Add("-pci");
                flagList.Add("detailed");
            }

            // Read now and used only in the detector phase, where it skips the accessible-IP, push
            // and merge steps.
            bool forceNoPushFlag = flagList.Contains("-skippush");

            // Called only after workdir and resultFile are final, once the scanType, prescan and
            // forItGlue adjustments are done.
            CollectionRunnerThread.StartCollectionCommonTasks(workdir, task, parentThread.log);

            string abdsSiteKey = "";
            string abdsSiteId = "";
            string abdsScanId = "";
            // ABDS identifiers can arrive preset in task parameters. The site lookup below may
            // overwrite the site id and key, and a saved abds-add-scan.txt may overwrite the scan
            // id.
            try
            {
                abdsSiteKey = Utility.MyUtility.GetValueFromDictionary(task.parameters, "ABDSSiteKey", "").Trim();
                abdsSiteId = Utility.MyUtility.GetValueFromDictionary(task.parameters, "ABDSSiteId", "").Trim();
                abdsScanId = Utility.MyUtility.GetValueFromDictionary(task.parameters, "ABDSScanId", "").Trim();
            }
            catch { }
            // Set only when the site's base64 ALERTCONFIG decodes to PlusAlerts whose applied
            // policy list contains exactly "ABDSScan". Any decode or parse error is logged and
            // leaves it false.
            bool abdsPolicyApplied = false;
            try
            {
                if (task.siteParameters != null)
                {
                    string siteAlertConfigString = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "ALERTCONFIG", "");
                    if (siteAlertConfigString != "")
                    {
                        byte[] alertsBytes = Convert.FromBase64String(siteAlertConfigString);

                        PlusAlertSerializationManager manager = new PlusAlertSerializationManager();
                        PlusAlerts alerts = PlusAlertSerializationManager.BytesToPlusAlerts(alertsBytes);

                        foreach (string policyName in alerts.AppliedPoliciesEx)
                        {
                            try
                            {
                                if (policyName == "ABDSScan")
                                {
                                    abdsPolicyApplied = true;
                                    break;
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                parentThread.log.Write(ex.ToString());
            }

            // abdsRun means new ABDS results are wanted this time. mergeOldAbdsResults means
            // ProcessAbds should fall back to the repository's previous abds-results.txt.
            bool abdsRun = false;
            bool mergeOldAbdsResults = false;

            // Prescans never touch ABDS. A licensed site runs ABDS every time. An unlicensed site
            // runs it only when -abdsday (not -filescanday) names today. For example, "tuesday" on
            // a Wednesday leaves abdsRun false and sets mergeOldAbdsResults so previous results
            // are reused.
            if (!task.forPrescan)
            {
                //First deal with ABDS stuff
                //Okay, we need to do an ABDS api pre-flight...

                if (abdsPolicyApplied)
                {
                    if (Utility.MyUtility.GetKeyNoncase(task.siteParameters, "ABDS_Licensed").ToLower() == "true")
                    {
                        parentThread.log.Write("ABDS is licensed, forcing ABDS run.");
                        abdsRun = true;
                    }
                    else
                    {
                        string abdsDayToCheck = Utility.MyUtility.ArgGetString(flagList, "-abdsday", "").ToLower();
                        if (abdsDayToCheck == System.DateTime.Now.DayOfWeek.ToString().ToLower())
                        {
                            abdsRun = true;
                        }

                        if (!abdsRun)
                        {
                            mergeOldAbdsResults = true;
                        }
                    }
                }
            }

            if (abdsRun) //First see if we're supposed to get new ABDS data...
            {
                //If so get Abds site...                
                try
                {
                    // A saved abds-get-site.txt holds the raw response that GetAbdsSiteWrapper
                    // wrote on an earlier attempt. Parsing it with the same markers avoids calling
                    // the service again.
                    if (File.Exists(workdir + "\\abds-get-site.txt"))
                    {
                        parentThread.log.Write("ABDS Get site file already exist (usually when run from state), parsing for site id and key...");
                        string fileData = File.ReadAllText(workdir + "\\abds-get-site.txt");
                        abdsSiteId = Utility.MyUtility.GetStringBetween(fileData, "\"id\":", ",").Trim();
                        abdsSiteKey = Utility.MyUtility.GetStringBetween(fileData, "\"key\": \"", "\"").Trim();
                    }
                    else
                    {
                        parentThread.log.Write("Calling WS to get ABDS Site data...");
                        GetAbdsSiteWrapper(workdir, parentThread.log, ref abdsSiteId, ref abdsSiteKey);
                    }

                    // Only whether the key is present is logged, not its value.
                    parentThread.log.Write("ABDS Site Key: " + (abdsSiteKey != "" ? "(set)" : ""));
                    parentThread.log.Write("ABDS Site ID: " + abdsSiteId);

                    // Without both a site id and key, the ABDS part is dropped and ProcessAbds is
                    // told to merge the previous results instead.
                    if (abdsSiteKey == "" || abdsSiteId == "")
                    {
                        parentThread.log.Write("Failed to get ABDS Site Key and ID, skipping ABDS collection part of scan.");
                        abdsRun = false;
                        mergeOldAbdsResults = true;
                    }
                    else
                    {
                        // This method gets the scan id only from the ABDSScanId parameter or from
                        // a saved abds-add-scan.txt. If either holds a value, the file's id takes
                        // precedence.
                        if (File.Exists(workdir + "\\abds-add-scan.txt"))
                        {
                            parentThread.log.Write("ABDS Add Scan file already exist (usually when run from state), parsing for site id and key...");
                            string fileData = File.ReadAllText(workdir + "\\abds-add-scan.txt");
                            abdsScanId = Utility.MyUtility.GetStringBetween(fileData, "\"id\":", ",").Trim();
                        }

                        parentThread.log.Write("ABDS Scan ID: " + abdsScanId);

                        // Unlike the missing-key case above, mergeOldAbdsResults is left unchanged
                        // here.
                        if (abdsScanId == "")
                        {
                            parentThread.log.Write("Failed to get ABDS Scan ID, skipping ABDS collection part of scan.");
                            abdsRun = false;
                        }
                        else
                        {
                            // Appends the resolved ids to state\collection.txt under Work.cwd as
                            // Name:value lines. AppendAllLines adds to existing content, so
                            // repeated attempts add repeated lines.
                            List<string> stateData = new List<string>();
                            stateData.Add("ABDSSiteId:" + abdsSiteId);
                            stateData.Add("ABDSSiteKey:" + abdsSiteKey);
                            stateData.Add("ABDSScanId:" + abdsScanId);
                            File.AppendAllLines(Work.cwd + "\\state\\collection.txt", stateData.ToArray());
                        }
                    }
                }
                catch (Exception ex)
                {
                    parentThread.log.Write(ex.ToString());
                }
            }
            
            // The collector gets ABDS options only when all three identifiers are known, whether
            // they came from parameters, saved files or the site lookup.
            if (abdsSiteKey != "" && abdsSiteId != "" && abdsScanId != "")
            {
                flagList.Add("-abdssitekey");
                flagList.Add(abdsSiteKey);
                flagList.Add("-abdsscanid");
                flagList.Add(abdsScanId);
                parentThread.log.Write("ABDS flags added to list.");
            }


            // A resumed task does not send a second "Scan Started" message.
            if (!task.startFromState)
            {
                if (AdminMessages.WantScanAdminMsg(task))
                {
                    AdminMessages.AdminMessageWrapper(task.id.ToString() ?? "", task.siteName, "nddc", "Scan Started", adminMsgScanDetails, parentThread.log);
                }
            }

            // Unitrends data is fetched before the collector starts. Its .unitrends files land in
            // workdir, where the detector packaging later finds them.
            DoUnitrendsFlow(flagList, parentThread.log, workdir);

            // Becomes true here on a matching file-scan day for TORLATIX, or through the ref
            // parameter of WmiDispatcherCollection.RunForDetector. Later it chooses between
            // rotating fresh file scanner CDFs into the repository and merging the previous ones.
            bool doFileScannerStuff = false;

            // nddcPath points at prirabex.exe and is used only for the PRIRABEX collector. NDDC itself
            // runs from collectors\ndc.
            string nddcPath = Path.Combine(Work.cwd, "collectors", "prirabex", "prirabex.exe");
            string torlatixPath = Path.Combine(Work.cwd, "collectors", "torlatix", "torlatix.exe");
            // NDDC is the default. The TORLATIX and glue-collector checks below may replace it,
            // and this name also picks the executable and working folder.
            string whichNetworkCollector = "NDDC";
            List<string> extraFlags = new List<string>();

            // TORLATIX is used only when it is enabled and its exe exists. It also changes the log
            // file that failure text is appended to, from ndfRun.log to run.log.
            if (Version.useTorlatix)
            {
                if (File.Exists(torlatixPath))
                {
                    parentThread.log.Write("TORLATIX is enabled.");
                    whichNetworkCollector = "TORLATIX";
                    extraFlags.Add("-security");

                    resultsLogFile = Path.Combine(workdir, "run.log");

                    try
                    {
                        parentThread.log.Write("File Scan Day of Week: " + abdsDay, 0, true, true);
                        parentThread.log.Write("File Scan Types: " + abdsType, 0, true, true);

                        // File scan options are added only when -filescanday is set and equals
                        // today. The type string is searched for "hipaa", "pci" and "pii" as
                        // substrings. For example, "hipaa,pii" on a matching day adds -hipaadeep
                        // and -pii.
                        if (abdsDay != "")
                        {
                            if (abdsDay == DateTime.Now.DayOfWeek.ToString().ToLower()) //If day is set, and it is the day to check files, then check files
                            {
                                doFileScannerStuff = true;

                                parentThread.log.Write("It is the day of the week to do the file scan.", 0, true, true);
                                if (abdsType.Contains("hipaa"))
                                {
                                    parentThread.log.Write("File Scan Enabled for: HIPAA", 0, true, true);
                                    extraFlags.Add("-hipaadeep");
                                }
                                if (abdsType.Contains("pci"))
                                {
                                    parentThread.log.Write("File Scan Enabled for: PCI", 0, true, true);
                                    extraFlags.Add("-pci");
                                    extraFlags.Add("deep");
                                }
                                if (abdsType.Contains("pii"))
                                {
                                    parentThread.log.Write("File Scan Enabled for: PII", 0, true, true);
                                    extraFlags.Add("-pii");
                                }
                            }
                            else
                            {
                                parentThread.log.Write("It is NOT the day of the week to do the file scan.", 0, true, true);
                            }
                        }

                        // This check needs only the site key and scan id, not the site id that the
                        // shared check above requires.
                        if (abdsSiteKey != "" && abdsScanId != "")
                        {
                            extraFlags.Add("-abdssitekey");
                            extraFlags.Add(abdsSiteKey);
                            extraFlags.Add("-abdsscanid");
                            extraFlags.Add(abdsScanId);
                            parentThread.log.Write("ABDS flags added to list.");
                        }
                    }
                    catch { }
                }
                else
                {
                    parentThread.log.Write("TORLATIX is enabled but missing exe. Using NDDC instead.");
                }
            }

            // The glue collector setting overrides any TORLATIX choice made above.
            if (Work.forNetworkGlueCollector)
            {
                // -gluerun goes into extraFlags regardless of whether TORLATIX was chosen, so a
                // glue run can carry TORLATIX's extra options too.
                whichNetworkCollector = "PRIRABEX";
                extraFlags.Add("-gluerun");
            }

            parentThread.log.Write("Configuring " + whichNetworkCollector + " for collection...");
            parentThread.log.Write("Site Name: " + task.siteName);

            // Each collector runs with its own folder as the working directory. Only the nddc
            // default lives in collectors\ndc.
            string exeCwd = Work.cwd + "\\collectors\\ndc";
            string exePath = Path.Combine(Work.cwd, "collectors", "ndc", "nddc.exe");
            bool ndcUsingCreds = false;
            bool nddcRunOk = false;

            if (whichNetworkCollector == "TORLATIX")
            {
                exeCwd = Work.cwd + "\\collectors\\torlatix";
                exePath = torlatixPath;
            }
            else if (whichNetworkCollector == "PRIRABEX")
            {
                exeCwd = Work.cwd + "\\collectors\\prirabex";
                exePath = nddcPath;
            }

            // The arguments are written to standard input rather than to Arguments, which is why
            // input is redirected while output and error are not. UseShellExecute must be false
            // both for that redirection and for starting under other credentials.
            Process ndcProcess = new Process();
            ndcProcess.StartInfo.UseShellExecute = false;
            ndcProcess.StartInfo.RedirectStandardOutput = false;
            ndcProcess.StartInfo.RedirectStandardError = false;
            ndcProcess.StartInfo.CreateNoWindow = true;
            ndcProcess.StartInfo.FileName = exePath;
            ndcProcess.StartInfo.Arguments = "";
            ndcProcess.StartInfo.WorkingDirectory = exeCwd;
            ndcProcess.StartInfo.RedirectStandardInput = true;

            // -workdir and the collector-specific extraFlags come last, after the common options,
            // thread defaults and ABDS options.
            flagList.Add("-workdir");
            flagList.Add(string.Format("{0}", workdir));
            flagList.AddRange(extraFlags);

            // For potential testing bed newer prirabex that doesn't use <scanargs> in wsdisco
            if (Work.IsUsingAlphaVersionAPI())
            {
                flagList.Add("-wsinternal");
            }

            // For figuring out what args were used to start a scan...
            string ndcArgs = "";
            // Each entry is wrapped in double quotes, with embedded quotes escaped as \". For
            // example, "-outbase" and "ndscan-17" become  "-outbase" "ndscan-17".
            foreach (string flag in flagList)
            {
                string flagTmp = flag.Replace("\"", "\\\"");
                ndcArgs += string.Format(" \"{0}\"", flagTmp);
            }

            // First attempt(only once supported) attempt at running NDDC with the given AD Credentials
            try
            {
                // A user given as DOMAIN\name is split into its two parts. A later -credsdomain
                // value overrides that domain part.
                string adUsername = Utility.MyUtility.ArgGetString(flagList, "-credsuser", "");
                string adDomain = "";
                if (adUsername.Contains("\\"))
                {
                    adDomain = Utility.MyUtility.GetStringBefore(adUsername, "\\");
                    adUsername = Utility.MyUtility.GetStringAfter(adUsername, "\\");
                }

                string adPassword = Utility.MyUtility.ArgGetString(flagList, "-credsepwd", "");

                // An encrypted password from -credsepwd is decrypted with DecryptFIPS. If
                // decryption throws, the variable keeps the encrypted text.
                if (adPassword != "")
                {
                    try
                    {
                        adPassword = EncryptionUtil.DecryptFIPS(adPassword);
                    }
                    catch { }
                }

                // -credspwd is consulted only when adPassword is still empty after the
                // encrypted-password step.
                if (adPassword == "")
                    adPassword = Utility.MyUtility.ArgGetString(flagList, "-credspwd", adPassword);

                adDomain = Utility.MyUtility.ArgGetString(flagList, "-credsdomain", adDomain);

                // Without -credsuser, the collector runs under the current account, handled in the
                // block below.
                if (adUsername != "")
                {
                    ndcUsingCreds = true;

                    parentThread.log.Write("Starting " + whichNetworkCollector + " collection as provided AD user...");
                    ndcProcess.StartInfo.UserName = adUsername;
                    ndcProcess.StartInfo.Domain = adDomain;
                    // ProcessStartInfo.Password needs a SecureString, so the plain text is
                    // converted before starting.
                    ndcProcess.StartInfo.Password = CollectionRunnerThread.ConvertToSecureString(adPassword);
                    ndcProcess.Start();
                    // The single argument line is written and stdin is closed, so the collector
                    // sees end of input after reading it.
                    ndcProcess.StandardInput.WriteLine(ndcArgs);
                    ndcProcess.StandardInput.Close();

                    // Set only after Start and the stdin write both succeed. A throw leaves it
                    // false, and the block below starts the collector again without credentials.
                    nddcRunOk = true;
                }
            }
            catch (Exception ex)
            {
                parentThread.log.Write(ex.ToString());
            }

            List<string> cleanupFiles = new List<string>();

            // this script may not end once started, so monitor for "done" file, and exe finishing
            try
            {
                // The same StartInfo is reused for this start. Clearing UserName, Domain and
                // Password makes it start under the current account.
                if (!nddcRunOk) //NDDC process wasn't started with active domain user creds...
                {
                    if (ndcUsingCreds) //These means that NDDC was supposed to try and run with domain user credentials, but didn't start
                    {
                        parentThread.log.Write(whichNetworkCollector + " failed to start, trying without impersonation...");
                    }

                    ndcProcess.StartInfo.UserName = null;
                    ndcProcess.StartInfo.Domain = null;
                    ndcProcess.StartInfo.Password = null;

                    parentThread.log.Write("Starting " + whichNetworkCollector + " collection...");
                    ndcProcess.Start();
                    ndcProcess.StandardInput.WriteLine(ndcArgs);
                    ndcProcess.StandardInput.Close();
                }

                parentThread.log.Write("Waiting on " + whichNetworkCollector + " to finish...");
                // The loop exits when the process ends, when the checkpoint shows completion and
                // the process is stopped, or when the run-time limit is hit.
                int counter = 0;
                bool waiting = true;

                TimeSpan checkScanRunTimeLimit = Work.defaultScanTimeout; //Default is 24 hours
                DateTime nextStatusWrite = DateTime.UtcNow.AddMinutes(2);
                bool forceStatusUpdate = false;

                Thread.Sleep(2000); //We can use this to make sure the task gets value from EndTime right away (which is only set after the progress window gets the trigger to do so...
                string checkpointFile = Path.Combine(workdir, "checkpoint.txt");

                while (waiting)
                {
                    // WaitForExit(1000) returns true once the process has exited, so each pass
                    // blocks for at most one second before the status and timeout checks.
                    waiting = !(ndcProcess.WaitForExit(1000));

                    // Forces a status write at least every two minutes, even when the status text
                    // has not changed.
                    if (DateTime.UtcNow > nextStatusWrite)
                    {
                        forceStatusUpdate = true;
                    }

                    // counter counts loop passes of roughly one second each. With statusUpdateSecs
                    // at 30, the status file is read about every 30 seconds. A forced update also
                    // resets the counter.
                    if (++counter == Work.config.statusUpdateSecs || forceStatusUpdate)
                    {
                        counter = 0;

                        // GetNdcStatus can block for up to about 30 seconds while waiting for the
                        // status file, which lengthens that pass.
                        string ndcStatus = GetNdcStatus(workdir);
                        if (ndcStatus == "")
                            ndcStatus = "Running";

                        if (ndcStatus != prevStatus)
                        {
                            prevStatus = ndcStatus;
                            parentThread.log.Write("Status: " + ndcStatus);
                            forceStatusUpdate = true;
                        }

                        if (forceStatusUpdate)
                        {
                            string elapsedTime = CollectionRunnerThread.GetElapsedTime(totalCollectionTimer);
                            string statusText = ndcStatus + " (Elapsed " + elapsedTime + ")";
                            // Every pushed status mentions running. For example, "Scanning hosts
                            // (Elapsed …)" becomes "Running. Scanning hosts (Elapsed …)".
                            if (!statusText.ToLower().Contains("running"))
                            {
                                statusText = "Running. " + statusText;
                            }

                            parentThread.ChangeStatusAndStats(task, statusText);
                            nextStatusWrite = DateTime.UtcNow.AddMinutes(2);

                        }
                        forceStatusUpdate = false;

                        // Attempt to see if NDCC finished, even the process is still running to account for prirabex hanging
                        try
                        {
                            // Completion is checked only when both checkpoint.txt and the result
                            // file exist. If the checkpoint contains "Main 7", the process gets
                            // five seconds to exit and is then killed. If it still has not exited
                            // a second later, waiting stays true and polling continues.
                            if (File.Exists(checkpointFile) && File.Exists(task.resultFile))
                            {
                                string checkpointContents = File.ReadAllText(checkpointFile);
                                if (checkpointContents.Contains("Main 7"))
                                {
                                    waiting = !(ndcProcess.WaitForExit(5000));

                                    if (waiting)
                                    {
                                        ndcProcess.Kill();
                                        waiting = !(ndcProcess.WaitForExit(1000));
                                    }
                                }
                            }
                        }
                        catch { }
                    }

                    // With the limit enabled, the loop cancels the task, sets both
                    // CollectionRunnerThread flags and breaks without waiting for the process.
                    // ProcessNdfFailures later reads those flags to report a timeout.
                    if (task.scanTimeoutEnabled && totalCollectionTimer.Elapsed > checkScanRunTimeLimit)
                    {
                        parentThread.log.Write("Scan run time has passed its allowed time. Forcing collection cancel...");

                        Work.CancelScans(task.id);

                        // Flag to stop more scans
                        CollectionRunnerThread.collectionCanceled = true;
                        // Flag to indicate scan stopping was done by system after timeout
                        CollectionRunnerThread.collectionTimedOut = true;

                        break;
                    }
                }

                // collectionCanceled is shared on CollectionRunnerThread, so a cancellation from
                // outside this loop is reported here too.
                if (CollectionRunnerThread.collectionCanceled)
                {
                    parentThread.log.Write(whichNetworkCollector + " finished (collection canceled).");
                }
                else
                {
                    parentThread.log.Write(whichNetworkCollector + " finished.");
                }
            }
            catch (Exception ex)
            {
                // Start failures land here, for example a missing executable. The polling loop is
                // then skipped entirely.
                parentThread.log.Write(ex.ToString());

                cleanupFiles.Add(ex.Message);
            }

            // For prescan file cleanup...
            try
            {
                // A prescan's database is renamed from prescan.s3db to outbase.s3db, then the
                // listed files are zipped into the prescan .zip result.
                if (task.forPrescan)
                {
                    string ndfFilename = workdir + "\\" + outbase + ".s3db";
                    if (File.Exists(workdir + "\\prescan.s3db"))
                    {
                        File.Move(workdir + "\\prescan.s3db", ndfFilename);
                    }

                    List<string> zipFiles = new List<string>();
                    zipFiles.Add(workdir + "\\prescan.txt");
                    zipFiles.Add(ndfFilename);

                    zipFiles.Add(workdir + "\\prescan.s3db");
                    zipFiles.Add(workdir + "\\databaseErrors.log");
                    zipFiles.Add(workdir + "\\prescan.log");
                    zipFiles.Add(workdir + "\\run.ndp");
                    zipFiles.Add(workdir + "\\status-ndc.txt");
                    zipFiles.Add(workdir + "\\nddc-stderr.txt");
                    zipFiles.Add(workdir + "\\nddc-stdout.txt");
                    zipFiles.Add(workdir + "\\collection-issues.txt");
                    zipFiles.Add(workdir + "\\collection.txt");
                    zipFiles.Add(workdir + "\\nda-id.txt");
                    zipFiles.Add(workdir + "\\failed-results.txt");

                    Utility.Zip.Compress(task.resultFile, zipFiles, workdir + "\\ziptmp");                    
                }
            }
            catch (Exception ex)
            {
                parentThread.log.Write(ex.ToString());
            }

            // Moving post NDDC status file failure checks here so they can include ABDS related failures (ScanError)

            string finalStatusResults = "";
            string ndcFailedMsg = "";
            // Glue collector runs skip failure classification, so ndcFailedMsg and
            // finalStatusResults stay empty.
            if (!Work.forNetworkGlueCollector)
            {
                ProcessNdfFailures(task, workdir, ref finalStatusResults, ref ndcFailedMsg, ref skipCompleteAdminMsg, outbase, parentThread.log, adminMsgScanDetails, forSds);                
            }

            // Mainly for output file empty errors because NDDC was closed/cancelled from a reboot or other auto update function...
            // I guess if it finished, but possibly the output file didn't get finished...
            if (CollectionRunnerThread.collectionCanceled || !System.IO.File.Exists(task.resultFile))
            {
                if (CollectionRunnerThread.collectionCanceled)
                {
                    parentThread.log.Write("Collection was canceled. Zipping up what was already collected...");
                }
                else
                {
                    parentThread.log.Write("Result file not found. Zipping up what was already collected...");
                }

                // result file
                List<string> zipFiles = new List<string>();

                // Force delete result file if exists...
                if (System.IO.File.Exists(task.resultFile))
                {
                    int delTryCount = 0;
                    while (delTryCount < 5)
                    {
                        try
                        {
                            System.IO.File.Delete(task.resultFile);
                            Thread.Sleep(1000 * 2); // Wait 2 seconds for delete if immediate access re-created it somehow
                            break;
                        }
                        catch
                        {
                        }

                        Thread.Sleep(1000 * 1); // Wait 1 second to retry delete
                        delTryCount++;
                    }
                }

                // The marker file and the text in collectionCompleteDetails both flow into the zip
                // and later into the completion admin message, for example "…: Scan was canceled."
                if (CollectionRunnerThread.collectionCanceled)
                {
                    System.IO.File.WriteAllText(workdir + "\\collectionWasCanceled.txt", "COLLECTION WAS CANCELED");
                    zipFiles.Add(workdir + "\\collectionWasCanceled.txt");

                    collectionCompleteDetails = "Scan was canceled.";
                    CollectionRunnerThread.CreateFailedResultFile(parentThread.log, task, workdir, collectionCompleteDetails);

                    if (task.forPrescan)
                    {
                        System.IO.File.AppendAllText(workdir + "\\prescan.log", "COLLECTION WAS CANCELED");
                        zipFiles.Add(workdir + "\\prescan.log");
                    }
                    else
                    {
                        System.IO.File.AppendAllText(resultsLogFile, "COLLECTION WAS CANCELED");
                        zipFiles.Add(resultsLogFile);
                    }
                }
                else
                {
                    System.IO.File.WriteAllText(workdir + "\\noResultsFound.txt", "NO RESULTS WERE FOUND");
                    zipFiles.Add(workdir + "\\noResultsFound.txt");

                    collectionCompleteDetails = "No results were found.";
                    CollectionRunnerThread.CreateFailedResultFile(parentThread.log, task, workdir, collectionCompleteDetails);

                    if (task.forPrescan)
                    {
                        System.IO.File.AppendAllText(workdir + "\\prescan.log", "NO RESULTS WERE FOUND");
                        zipFiles.Add(workdir + "\\prescan.log");
                    }
                    else
                    {
                        System.IO.File.AppendAllText(resultsLogFile, "NO RESULTS WERE FOUND");
                        zipFiles.Add(resultsLogFile);
                    }
                }

                // run.ndp and databaseErrors.log are added in both cases. The outbase .s3db is
                // added either way, and prescan.txt only for prescans.
                zipFiles.Add(workdir + "\\run.ndp");
                zipFiles.Add(workdir + "\\databaseErrors.log");

                if (task.forPrescan)
                {
                    zipFiles.Add(workdir + "\\prescan.txt");
                    zipFiles.Add(workdir + "\\" + outbase + ".s3db");
                }
                else
                {
                    zipFiles.Add(workdir + "\\" + outbase + ".s3db");
                }
                zipFiles.Add(workdir + "\\collection.txt");
                zipFiles.Add(workdir + "\\nda-id.txt");
                zipFiles.Add(workdir + "\\failed-results.txt");

                // forItGlue runs get no fallback zip, so their result path stays the .s3db.
                if (!task.forItGlue)
                {
                    Utility.Zip.Compress(task.resultFile, zipFiles, workdir + "\\ziptmp");
                    parentThread.log.Write("Zip file created.");
                }
            }

            // The detector push and merge phase runs only for full detector scans. A failure
            // message from ProcessNdfFailures or the -skippush option bypasses it.
            if (task.forDetector && !task.forPrescan)
            {
                if (ndcFailedMsg != "")
                {
                    parentThread.log.Write("Skipping PUSH part of detector run due to nddc scan failure.");
                }
                else if (forceNoPushFlag)
                {
                    parentThread.log.Write("Skip PUSH was requested. Skipping PUSH part of the collection.");
                }
                else
                {
                    // Build Accessible Ips File And Add To Database - In case it isn't generated during network scan...

                    if (!System.IO.File.Exists(Work.accessibleIpsFile))
                    {
                        parentThread.log.Write("Accessible ips file does not exist, trying to create...");

                        try
                        {
                            Process makeIpsFileProcess = new Process();
                            makeIpsFileProcess.StartInfo.UseShellExecute = false;
                            makeIpsFileProcess.StartInfo.RedirectStandardOutput = false;
                            makeIpsFileProcess.StartInfo.RedirectStandardError = false;
                            makeIpsFileProcess.StartInfo.CreateNoWindow = true;
                            makeIpsFileProcess.StartInfo.FileName = Path.Combine(Work.cwd, "collectors", "ndc", "nddc.exe");
                            makeIpsFileProcess.StartInfo.Arguments = "-buildipsfile \"" + Work.accessibleIpsFile + "\" -src \"" + workdir + "\\" + outbase + ".s3db\"";
                            makeIpsFileProcess.StartInfo.WorkingDirectory = Work.cwd + "\\collectors\\ndc";
                            makeIpsFileProcess.Start();
                            makeIpsFileProcess.WaitForExit();
                            Thread.Sleep(1000 * 2); // Allows file to complete
                            parentThread.log.Write("Complete.");
                        }
                        catch (Exception ex)
                        {
                            parentThread.log.Write(ex.ToString());
                        }
                    }


                    // The copy to rfshare happens only in the standard mode, the same mode that
                    // received -overrideapprun.
                    if (!Work.forEvlaTroServer && !Work.forRemoteDataCollector && !Work.forNetworkGlueCollector && !Work.forDiscoveryAgent)
                    {
                        if (System.IO.File.Exists(Work.accessibleIpsFile))
                        {
                            parentThread.log.Write("Copying accessible ips file to rfshare...");
                            string accessibleIpsFileRfshare = Work.rfshareBase + "accessible-ips.txt";
                            Utility.MyUtility.CopyFile(Work.accessibleIpsFile, accessibleIpsFileRfshare); // so we can run our NDP Addon to build push queries offline...
                        }
                        else
                        {
                            parentThread.log.Write("Could not locate accessible ips file to move to rfshare.");
                        }
                    }

                    if (CollectionRunnerThread.collectionCanceled)
                    {
                        parentThread.log.Write("Collection was canceled, skipping PUSH part of Detector run.");
                    }
                    else
                    {
                        // The merge engine works on workdir and takes -mergeoption and
                        // -mergedomain from the flag list. An absent option comes through as an
                        // empty string.
                        string mergeOption = Utility.MyUtility.ArgGetString(flagList, "-mergeoption", "");
                        string mergeDomain = Utility.MyUtility.ArgGetString(flagList, "-mergedomain", "");
                        MergeEngine engine = new MergeEngine(workdir, mergeOption, mergeDomain);
                        engine.PasswordForStoredDatabase = SqliteHelper.dbpwd;

                        // These two works handle everything for Level 1 Detector...
                        if (whichNetworkCollector != "TORLATIX")
                        {
                            parentThread.log.Write("Start of PUSH collectors...");
                            WmiDispatcherCollection.RunForDetector(task, parentThread, ref doFileScannerStuff, abdsDay, abdsType, abdsSiteKey, abdsScanId, flagList);
                            parentThread.log.Write("End of PUSH collectors.");

                            parentThread.log.Write("Checking CDFs for GPO Report file...");
                            ExtractGpoReportFile(workdir, workdir, parentThread.log);
                            parentThread.log.Write("Complete.");

                            parentThread.log.Write("Start of MERGE process...");
                            engine.MergeNow();
                            parentThread.log.Write("Log Entries from Merger Engine:");
                            foreach (string entry in engine._logEntries)
                            {
                                parentThread.log.Write("  " + entry);
                            }
                        }
                        else
                        {
                            parentThread.log.Write("Checking CDFs for GPO Report file...");
                            ExtractGpoReportFile(workdir, Path.Combine(workdir, "merger"), parentThread.log);
                            parentThread.log.Write("Complete.");
                        }

                        // Repository folder that holds the most recent CDFs containing local file
                        // scanner data for this site.
                        string fileScannerRepoDir = Work.repositoryBase + task.siteName + "\\scans\\file-scanner-data";

                        // Fresh file scanner data replaces the whole repository folder. It is
                        // deleted, recreated, then refilled with every *.cdf from workdir.
                        if (doFileScannerStuff) //Indicates that we're supposed to check, but the merge engine found cdfs with local file scanner data...
                        {
                            parentThread.log.Write("This collection had at least one CDF with local 'File Scanner' data.");

                            parentThread.log.Write("Rotationg latest File Scanner files...");

                            if (Directory.Exists(fileScannerRepoDir))
                            {
                                Utility.MyUtility.DeleteDir(fileScannerRepoDir);
                                Thread.Sleep(2000);
                            }
                            Utility.MyUtility.CreateDir(fileScannerRepoDir, 2000);

                            List<string> filesToCopyLocal = new List<string>();
                            filesToCopyLocal.Add("*.cdf");
                            Utility.MyUtility.FileCopyFromFolder(workdir, fileScannerRepoDir, filesToCopyLocal);
                        }
                        else
                        {
                            parentThread.log.Write("This collection did not have any CDFs with local 'File Scanner' data.");

                            if (abdsDay != "") //If a day to do the file check has been set, but local cdfs didn't have data, it might mean, that they skipped the day; attempt to merge from latest...
                            {
                                // Old data is merged only when a file scan day is configured. Each
                                // merge engine log entry is echoed to the task log, so entries
                                // from MergeNow may appear again here.
                                parentThread.log.Write("File Scanner Day was set, but not for today. Merging previous File Scanner data...");
                                engine.MergeFileScannerData(fileScannerRepoDir);
                                parentThread.log.Write("Log Entries from File Scanner Merger Engine:");
                                foreach (string entry in engine._logEntries)
                                {
                                    parentThread.log.Write("  " + entry);
                                }
                            }
                            else
                            {
                                parentThread.log.Write("File Scanner Day was not set, skipping previous CDF scanner data merge.");
                            }
                        }

                        parentThread.log.Write("End of MERGE process.");
                    }
                }
            }

            // This runs before ProcessAbds and the repository copy, and receives the status file
            // text that ProcessNdfFailures collected.
            CollectionRunnerThread.EndCollectionWrapperGeneric(task, finalStatusResults);

            // For any processing after everything...
            ProcessAbds(workdir, parentThread.log, task.resultFile, abdsRun, mergeOldAbdsResults, abdsScanId, task); //If successful in abds, merge abds data

            // push data back to repository
            if (task.siteName != "" && !task.forPrescan && !Work.forNetworkGlueCollector)
            {
                try
                {
                    if (ndcFailedMsg != "")
                    {
                        parentThread.log.Write("Skipping repository copy due to incomplete collection. Ending status:" + Environment.NewLine + finalStatusResults);
                    }
                    else
                    {
                        parentThread.log.Write("Waiting on repository lock...");
                        // Work.repositoryLock serialises access to the site repository across
                        // threads.
                        lock (Work.repositoryLock)
                        {
                            parentThread.log.Write("Got repository lock.");

                            string currDir = Work.repositoryBase + task.siteName + "\\scans\\current";

                            // ABDS files older than 14 days are removed before the new ones are
                            // copied over them.
                            RemoveAbdsFilesIfOld(currDir);

                            if (task.forDetector) // Since a dfi depends on the csvs...ugh
                            {
                                parentThread.log.Write("Detector run, removing any cdfs from the repository...");
                                Utility.MyUtility.RemoveFilesWithExtension(currDir, new List<string>() { ".cdf" });
                            }

                            parentThread.log.Write("Copying scan file(s)...");

                            // create directory if it doesn't exist
                            if (!Directory.Exists(currDir))
                            {
                                Utility.MyUtility.CreateDir(currDir, 2000);
                            }

                            // The result is always stored as scan.ndf, overwriting any previous
                            // copy, whatever extension the result file has.
                            string ndfRenamed = currDir + "\\scan.ndf";
                            System.IO.File.Copy(task.resultFile, ndfRenamed, true);

                            Utility.MyUtility.CopyFile(workdir + "\\abds-results.txt", currDir + "\\abds-results.txt");
                            Utility.MyUtility.CopyFile(workdir + "\\abds-get-site.txt", currDir + "\\abds-get-site.txt");
                            Utility.MyUtility.CopyFile(workdir + "\\abds-close-scan.txt", currDir + "\\abds-close-scan.txt");
                            Utility.MyUtility.CopyFile(workdir + "\\abds-add-scan.txt", currDir + "\\abds-add-scan.txt");

                            // Files matching ndfWantedExts are deleted from the current folder
                            // before fresh copies arrive from workdir, so outputs from an earlier
                            // detector run do not linger.
                            if (task.forDetector) // Since a dfi depends on the csvs...
                            {
                                Utility.MyUtility.FileDeleteFromFolder(currDir, ndfWantedExts);
                                Utility.MyUtility.FileCopyFromFolder(workdir, currDir, ndfWantedExts);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    parentThread.log.Write(ex.ToString());
                }
            }
            else
            {
                if (task.siteName == "")
                {
                    parentThread.log.Write("No site name provided. Skipping copy to repository.");
                }
            }

            // Zip things back up for finalized results, but not prescan...
            if (task.forDetector && !task.forPrescan)
            {
                // Clears the zip staging folder, then waits two seconds before it is used again.
                Utility.MyUtility.DeleteDir(workdir + "\\ziptmp");
                Thread.Sleep(2000);

                List<string> zipFiles = new List<string>();
                zipFiles.Add(task.resultFile);

                // Only the top level of workdir is searched for each pattern.
                foreach (string ext in ndfWantedExts)
                {
                    string[] files = System.IO.Directory.GetFiles(workdir, ext);
                    foreach (var file in files)
                    {
                        try
                        {
                            zipFiles.Add(file);
                        }
                        catch { }
                    }
                }

                zipFiles.Add(workdir + "\\abds-get-site.txt");
                zipFiles.Add(workdir + "\\abds-add-scan.txt");
                zipFiles.Add(workdir + "\\abds-results.txt");
                zipFiles.Add(workdir + "\\abds-close-scan.txt");

                // The result path changes from .ndf to .zip, and the new zip contains the .ndf
                // itself.
                task.resultFile = task.resultFile.Replace(".ndf", ".zip");
                Utility.Zip.Compress(task.resultFile, zipFiles, workdir + "\\ziptmp");
            }

            // ProcessNdfFailures sets this after sending a failure message. In that case no
            // completion message is created and the work folder is saved for troubleshooting.
            if (skipCompleteAdminMsg)
            {
                task.adminMsg = null;
            }
            else
            {
                if (AdminMessages.WantScanAdminMsg(task))
                {
                    // Runs with scan admin messages get "Scan Completed" plus
                    // collectionCompleteDetails. Detector runs without them get a fixed "level 1"
                    // success message.
                    task.adminMsg = AdminMessages.CreateAdminMsg(workdir + "\\admin-msg.txt", task.id.ToString() ?? "", task.siteName, "nddc", "Scan Completed", adminMsgScanDetails + ": " + collectionCompleteDetails);
                }
                else if (task.forDetector)
                {
                    task.adminMsg = AdminMessages.CreateAdminMsg(workdir + "\\admin-msg.txt", task.id.ToString() ?? "", task.siteName, "level 1", "Scan completed successfully.", "");
                }
            }

            if (skipCompleteAdminMsg)
            {
                CollectionRunnerThread.SaveScanForTroubleshooting(task, workdir);
            }

            totalCollectionTimer.Stop();
        }

        /// <summary>
        /// Waits up to 30 seconds, polling once a second, for status-ndc.txt. When the file
        /// appears, lines mentioning "completed" or "applicable" (any case) are dropped and the
        /// rest are joined with ", ". A missing or unreadable file yields "Running". If every line
        /// is filtered out, the result is empty, which the caller also treats as "Running".
        /// </summary>
        private static string GetNdcStatus(string workdir)
        {
            string value = "Running";

            string ndfStatusFile = workdir + "\\status-ndc.txt";

            try
            {
                for (int i = 0; i < 30; i++)
                {
                    if (System.IO.File.Exists(ndfStatusFile))
                    {
                        try
                        {
                            string[] lines = System.IO.File.ReadAllLines(ndfStatusFile);
                            List<string> newLines = new List<string>();
                            foreach (var line in lines)
                            {
                                if (!line.ToLower().ToLower().Contains("completed") && !line.ToLower().ToLower().Contains("applicable"))
                                {
                                    newLines.Add(line);
                                }
                            }

                            value = String.Join(", ", newLines.ToArray());
                        }
                        catch
                        {

                        }

                        break;
                    }

                    Thread.Sleep(1000 * 1);
                }
            }
            catch { }

            return value;
        }

        /// <summary>
        /// Deletes any old gporeport.xml first, so a report from a previous run cannot survive. It
        /// then opens each *.cdf in cdfdir as a zip and writes the first non-empty gporeport.xml
        /// entry it finds to workdir. A CDF that cannot be read is skipped silently.
        /// Directory.GetFiles does not promise an order, so with several reports which one wins is
        /// not fixed.
        /// </summary>
        public static void ExtractGpoReportFile(string workdir, string cdfdir, Log log)
        {
            try
            {
                string gporeportXmlFile = workdir + "\\gporeport.xml";
                Utility.MyUtility.FileDelete(gporeportXmlFile);

                foreach (var cdfFile in Directory.GetFiles(cdfdir, "*.cdf"))
                {
                    try
                    {
                        FileInfo cdfInfo = new System.IO.FileInfo(cdfFile);

                        byte[] gporeportBytes = Utility.Zip.Read(cdfFile, "gporeport.xml");
                        if (gporeportBytes != null)
                        {
                            if (gporeportBytes.Length > 0)
                            {
                                log.Write("  GPO Report extracted from: " + cdfInfo.Name + " (" + gporeportBytes.Length.ToString() + " bytes)");
                                File.WriteAllBytes(gporeportXmlFile, gporeportBytes);

                                break; // Only the first available report is used
                            }
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Counts rows in three tables of workdir\outbase.s3db and adds a "[NO DATA]" message when
        /// all counted tables are empty. Prescans read ad_computers, ad_users and push; other runs
        /// read computers, users and scanRecords. Any exception is logged and adds no message. The
        /// second close attempt covers the case where an error skipped the first.
        /// </summary>
        public static void CheckS3dbForErrors(List<string> errorMsgs, string workdir, string outbase, Log log, Task task)
        {
            SQLiteHelper.SQLiteDatabase ndfdb = null;

            try
            {
                log.Write("Checking s3db for errors...");

                string ndfFilePath = System.IO.Path.Combine(workdir, outbase) + ".s3db";
                ndfdb = SqliteHelper.OpenDatabase(ndfFilePath);

                int computerCount = 0;
                if (task.forPrescan)
                {
                    ndfdb.GetCountFromTable("ad_computers", "", ref computerCount);
                }
                else
                {
                    ndfdb.GetCountFromTable("computers", "", ref computerCount);
                }

                int userCount = 0;
                if (task.forPrescan)
                {
                    ndfdb.GetCountFromTable("ad_users", "", ref userCount);
                }
                else
                {
                    ndfdb.GetCountFromTable("users", "", ref userCount);
                }

                int deviceCount = 0;
                if (task.forPrescan)
                {
                    ndfdb.GetCountFromTable("push", "", ref deviceCount);
                }
                else
                {
                    ndfdb.GetCountFromTable("scanRecords", "", ref deviceCount);
                }
                
                // forItGlue runs ignore the user count, so a scan that found only users still
                // fails there.
                if(task.forItGlue)
                {
                    if (computerCount < 1 && deviceCount < 1)
                    {
                        errorMsgs.Add("[NO DATA] No computers or network devices were found during the scan. This is a possible indication of a misconfiguration or network issue.");
                    }
                }
                else
                {
                    if (computerCount < 1 && userCount < 1 && deviceCount < 1)
                    {
                        errorMsgs.Add("[NO DATA] No computers, network devices, or users were found during the scan. This is a possible indication of a misconfiguration or network issue.");
                    }
                }

                ndfdb.Close();

                log.Write("Complete.");
            }
            catch (Exception ex)
            {
                log.Write(ex.ToString());
            }

            // Try to close database in case code errors...
            try
            {
                if (ndfdb != null)
                {
                    ndfdb.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Calls GetAbdsSite up to 10 times, pausing two seconds before every retry after the
        /// first. An empty response or an exception counts as a failed try. The first non-empty
        /// response is saved to abds-get-site.txt for reuse on resume. The id is the text between
        /// "id": and the next comma, trimmed, so {"id": 42, …} gives "42". If all tries fail, id
        /// and key are left empty.
        /// </summary>
        static void GetAbdsSiteWrapper(string tmpDir, Log log, ref string id, ref string key)
        {
            NetworkDetectiveInspector.com.evlatro.go.fmit_na_ws ws = Work.GetFmitNaWs();

            int maxTries = 10;

            id = "";
            key = "";

            for (int tryNum = 1; tryNum <= maxTries; tryNum++)
            {
                try
                {
                    if (tryNum != 1)
                    {
                        Thread.Sleep(1000 * 2);
                    }

                    log.Write("Try " + tryNum + " of " + maxTries + "...");

                    string result = ws.GetAbdsSite(Work.wsCipher, Work.wsDomain, Work.deviceId);
                    if (!string.IsNullOrEmpty(result))
                    {
                        log.Write("ABDS Site data received.");

                        File.WriteAllText(tmpDir + "\\abds-get-site.txt", result);

                        id = Utility.MyUtility.GetStringBetween(result, "\"id\":", ",").Trim();
                        // The key marker expects exactly one space after the colon, so a response
                        // formatted differently yields an empty key.
                        key = Utility.MyUtility.GetStringBetween(result, "\"key\": \"", "\"").Trim();

                        return;
                    }
                    else
                    {
                        log.Write("No data returned.");
                    }
                }
                catch (Exception ex)
                {
                    log.Write(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Closes the ABDS scan, polls until its state is "finished", then merges the results into
        /// ndfPath. If no new results are merged, it merges the previous abds-results.txt from the
        /// repository's current folder instead. All exceptions outside the retry loops are
        /// swallowed.
        /// </summary>
        static void ProcessAbds(string tmpDir, Log log, string ndfPath, bool abdsRun, bool mergeOldAbdsResults, string abdsScanId, Task task)
        {
            try
            {
                // abdsRun without a scan id is turned into a fallback merge of previous results.
                if(abdsRun && abdsScanId == "")
                {
                    abdsRun = false;
                    mergeOldAbdsResults = true;
                    log.Write("ABDS run was enabled today, but no results were returned.");
                }

                if (abdsRun)
                {
                    NetworkDetectiveInspector.com.evlatro.go.fmit_na_ws ws = Work.GetFmitNaWs();

                    bool timedOut = false;

                    bool isFirstRun = true;

                    mergeOldAbdsResults = true; //So we'll always attempt to see if latest run has an old result, and if so use it. Otherwise after it completes use fresh

                    log.Write("ABDS run was asked for, closing ABDS scan id...");

                    DateTime timeoutForTesting = DateTime.UtcNow.AddMinutes(30);

                    // Retries CloseAbdsScan until it returns data, waiting 2 seconds between
                    // attempts and a further 10 after an empty reply. After 30 minutes of empty
                    // replies, timedOut is set and the fetch loop is skipped.
                    while (true)
                    {
                        try
                        {
                            if (!isFirstRun)
                            {
                                Thread.Sleep(1000 * 2);
                            }
                            isFirstRun = false;

                            string result = ws.CloseAbdsScan(Work.wsCipher, Work.wsDomain, abdsScanId, Work.deviceId);
                            if (!string.IsNullOrEmpty(result))
                            {
                                log.Write(result);

                                File.WriteAllText(tmpDir + "\\abds-close-scan.txt", result);
                                
                                break;
                            }
                            else
                            {
                                if (DateTime.UtcNow > timeoutForTesting)
                                {
                                    log.Write("Timeout on closing reached.");
                                    timedOut = true;

                                    break;
                                }

                                log.Write("No data returned.");
                                Thread.Sleep(1000 * 10);
                            } 
                        }
                        catch (Exception ex)
                        {
                            log.Write(ex.ToString());
                        }
                    }

                    if (!timedOut)
                    {
                        isFirstRun = true;
                        timeoutForTesting = DateTime.UtcNow.AddMinutes(30);
                        while (true)
                        {
                            try
                            {
                                if (!isFirstRun)
                                {
                                    Thread.Sleep(1000 * 2);
                                }
                                isFirstRun = false;

                                log.Write("Getting ABDS Scan with ID " + abdsScanId + "...");
                                string result = ws.GetAbdsScan(Work.wsCipher, Work.wsDomain, abdsScanId, Work.deviceId);
                                if (!string.IsNullOrEmpty(result))
                                {
                                    log.Write(result);

                                    // The state is read as the text between "state": and the next
                                    // comma, with quotes removed. So "state": "finished", gives
                                    // finished, and the comparison is case-insensitive.
                                    string state = Utility.MyUtility.GetStringBetween(result, "\"state\":", ",").Trim().Replace("\"", "");
                                    log.Write("ABDS Scan State: " + state);

                                    if (state.ToLower() == "finished")
                                    {
                                        File.WriteAllText(tmpDir + "\\abds-results.txt", result);

                                        AbdsMergeEngine engine = new AbdsMergeEngine();
                                        engine.MergeFromString(ndfPath, result, tmpDir + "\\abds-merge", true); // Last bool just ensures no duplicate NTLM hashes just in case for SDS, ect. later

                                        // Returning here skips the fallback merge below, so
                                        // previous results are used only when fresh ones never
                                        // finished.
                                        return;
                                    }
                                }
                                else
                                {
                                    log.Write("No data returned.");
                                }

                                // After 30 minutes without a finished state, the loop gives up and
                                // the fallback merge of previous results runs.
                                if (DateTime.UtcNow > timeoutForTesting)
                                {
                                    log.Write("Timeout on closing reached.");
                                    timedOut = true;

                                    break;
                                }

                                Thread.Sleep(1000 * 10);
                            }
                            catch (Exception ex)
                            {
                                log.Write(ex.ToString());
                            }
                        }
                    }
                }

                if(mergeOldAbdsResults)
                {
                    string latestAbdsResultsFile = Work.repositoryBase + task.siteName + "\\scans\\current\\abds-results.txt";
                    log.Write("ABDS enabled, but not today or no results were returned. Merging previous ABDS results...");
                    AbdsMergeEngine engine = new AbdsMergeEngine();
                    engine.MergeFromFile(ndfPath, latestAbdsResultsFile, tmpDir + "\\abds-merge", true); // Last bool just ensures no duplicate NTLM hashes just in case for SDS, ect. later
                    log.Write("Done.");
                }
            }
            catch { }

        }

        /// <summary>
        /// Age is measured from the file's creation time in local time. A results file created 15
        /// days ago deletes all four ABDS files, while one exactly 14 days old is kept because the
        /// comparison is strict. The other three files are deleted only based on the results file's
        /// age.
        /// </summary>
        public static void RemoveAbdsFilesIfOld(string currDir)
        {
           // Remove ABDS related files if older than 14 days if bad run (maybe clearing bad files left over)

           try
           {
               if (File.Exists(currDir + "\\abds-results.txt"))
               {
                   FileInfo inf = new FileInfo(currDir + "\\abds-results.txt");

                   TimeSpan age = DateTime.Now - inf.CreationTime;
                   if (age > new TimeSpan(14, 0, 0, 0))
                   {
                       Utility.MyUtility.FileDelete(currDir + "\\abds-results.txt");
                       Utility.MyUtility.FileDelete(currDir + "\\abds-get-site.txt");
                       Utility.MyUtility.FileDelete(currDir + "\\abds-close-scan.txt");
                       Utility.MyUtility.FileDelete(currDir + "\\abds-add-scan.txt");
                   }
               }
           }
           catch { }
        }

        /// <summary>
        /// Each -unitrends entry has the form username@site=encryptedpassword, so "admin@host1=XYZ"
        /// gives user admin, site host1 and the encrypted text XYZ. Duplicate entries are detected
        /// by concatenating the three parts and are skipped. For each server, backups and restores
        /// are fetched separately and saved as site-backups.unitrends and site-restores.unitrends
        /// in workdir. A failure on one server is logged and does not stop the others.
        /// </summary>
        public static void DoUnitrendsFlow(List<string> flagList, Log log, string workdir)
        {
            try
            {
                List<string> logTexts = new List<string>();

                List<string> unitrendsList = Utility.MyUtility.ArgGetList(flagList, "-unitrends");

                UnitrendsCollection col = new UnitrendsCollection();
                col.ServerHelpers = new List<UnitrendsHelper>();

                foreach (string unitrendsServerItem in unitrendsList)
                {
                    try
                    {
                        string site = Utility.MyUtility.GetStringBetween(unitrendsServerItem, "@", "=");
                        string username = Utility.MyUtility.GetStringBefore(unitrendsServerItem, "@");
                        string encryptedpassword = Utility.MyUtility.GetStringAfter(unitrendsServerItem, "=");

                        string logText = site + username + encryptedpassword;

                        if (!logTexts.Contains(logText))
                        {
                            log.Write("Getting Unitrends Backup data from server (" + username + "@" + site+ ")...");

                            // The password is decrypted here, so a bad encrypted value throws and
                            // only this server's entry is skipped.
                            UnitrendsHelper helper = new UnitrendsHelper(username, EncryptionUtil.DecryptFIPS(encryptedpassword), site);
                            logTexts.Add(logText);
                            col.ServerHelpers.Add(helper);
                            helper.GetBackups();
                            if (helper.LastErrorFull == "")
                            {
                                log.Write("Success.");
                                File.WriteAllText(Path.Combine(workdir, site + "-backups" + ".unitrends"), helper.LastJsonObject.ToString());
                            }
                            else
                            {
                                log.Write("Failed. " + helper.LastErrorFull);
                            }

                            log.Write("Getting Unitrends Restore data from server (" + username + "@" + site + ")...");

                            helper.GetRestores();
                            if (helper.LastErrorFull == "")
                            {
                                log.Write("Success.");
                                File.WriteAllText(Path.Combine(workdir, site + "-restores" + ".unitrends"), helper.LastJsonObject.ToString());
                            }
                            else
                            {
                                log.Write("Failed. " + helper.LastErrorFull);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Write(ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the list of error messages in priority order: status file lines first; a
        /// cancellation or timeout replaces them; then a missing result file or missing .s3db.
        /// Collection issues and empty-database checks are added only while the list is still
        /// empty. If any message results, they are joined by newlines into failedMsg, recorded with
        /// Audit, sent as a failure message when applicable, and written to failed-results.txt. Run
        /// treats a non-empty failedMsg as a failed scan.
        /// </summary>
        public static void ProcessNdfFailures(Task task, string workdir, ref string statusResults, ref string failedMsg, ref bool skipCompleteAdminMsg, string outbase, Log log, string adminMsgScanDetails, bool forSds)
        {
            List<string> errorMsgs = new List<string>();
            try
            {
                ProcessNdfStatusFile(ref statusResults, workdir + "\\status-ndc.txt", workdir + "\\statusFailed.txt", errorMsgs);
            }
            catch { }

            try
            {
                // Cancellation clears any earlier status messages, so only the cancel or timeout
                // reason is reported. The wording differs for detector runs.
                if (CollectionRunnerThread.collectionCanceled)
                {
                    if (CollectionRunnerThread.collectionTimedOut)
                    {
                        if (task.forDetector)
                        {
                            errorMsgs.Clear();
                            errorMsgs.Add("Level 1 Scan did not complete within the timeout period of 24 hours and was cancelled.");
                        }
                        else
                        {
                            errorMsgs.Clear();
                            errorMsgs.Add("Scan timed out.");
                        }
                    }
                    else
                    {
                        if (task.forDetector)
                        {
                            errorMsgs.Clear();
                            errorMsgs.Add("Level 1 Scan did not complete due to being cancelled.");
                        }
                        else
                        {
                            errorMsgs.Clear();
                            errorMsgs.Add("Scan did not complete due to being cancelled.");
                        }

                    }
                }

                try
                {
                    if (errorMsgs.Count == 0 && !File.Exists(task.resultFile))
                    {
                        errorMsgs.Add("No end result status found.");
                    }
                }
                catch { }

                try
                {
                    string ndfFilePath = System.IO.Path.Combine(workdir, outbase) + ".s3db";
                    if (!File.Exists(ndfFilePath))
                    {
                        // This message is added even when other messages already exist, because a
                        // missing database is checked unconditionally.
                        errorMsgs.Add("The network scan was abruptly terminated after attempting to scan the network. This is an indication that Antivirus, Antispyware, Endpoint Detection and Response (EDR), or other third party security applications are interfering with the scanning process." + Environment.NewLine +
                            "Recommendations: 1) Need to configure network security policies and AV, AS, or EDR applications operating on the network to allow the running and self extraction of the following file: NetworkDetectiveDataCollectorNoRun.exe, 2) The following executable " + Environment.NewLine +
                            "programs used during the scanning process should not be prevented from running during network data collection: a) WmiDispatcherCmdLine.exe, b) nddc.exe, c) nacmdline.exe, d) ndt7-client.exe, e) pdfconverter.exe, and f) cmlocaldc.exe, 3) Verify that the IP addresses or IP address " + Environment.NewLine +
                            "ranges used in the Scan Settings are in dotted decimal format.");
                    }
                }
                catch { }

                try
                {
                    if (errorMsgs.Count == 0)
                    {
                        if (File.Exists(workdir + "\\collection-issues.txt"))
                        {
                            string collectionFileText = File.ReadAllText(workdir + "\\collection-issues.txt").Trim();
                            if (collectionFileText != "")
                            {
                                errorMsgs.Add(collectionFileText);
                            }
                        }
                    }
                }
                catch { }

                // For preventing final s3db not having any results like from an access violation from prirabex...
                try
                {
                    if (errorMsgs.Count == 0)
                    {
                        CheckS3dbForErrors(errorMsgs, workdir, outbase, log, task);
                    }
                }
                catch { }
            }
            catch (Exception ex)
            {
                log.Write(ex.ToString());
                failedMsg = ex.Message;
            }

            if (errorMsgs.Count > 0) // Fail...
            {
                failedMsg = String.Join(Environment.NewLine, errorMsgs.ToArray());
                try
                {
                    log.Write("Scan failed:" + failedMsg);
                    Audit.AddIssue(task.id.ToString() ?? "", "ndcscan", failedMsg);

                    if (AdminMessages.WantScanAdminMsg(task))
                    {
                        AdminMessages.AdminMessageWrapper(task.id.ToString() ?? "", task.siteName, "nddc", "Scan Failed", adminMsgScanDetails + Environment.NewLine + failedMsg, log);
                        // Setting this stops Run from creating a "Scan Completed" message after
                        // the failure message has been sent.
                        skipCompleteAdminMsg = true;
                    }
                    else if (task.forDetector)
                    {
                        AdminMessages.FailedScan(task, "[SCAN FAILED] " + failedMsg, "level 1", log, forSds);
                        skipCompleteAdminMsg = true;
                    }

                    File.WriteAllText(workdir + "\\failed-results.txt", failedMsg);
                }
                catch { }
            }
        }

        /// <summary>
        /// Stores the trimmed text of the status file in statusResults, which Run later passes to
        /// the end wrapper. Lines are checked only if errorMsgs is empty on entry. A PUSH: line
        /// with "Success: 0" but not "Computers: 0" is a push failure. Any other line containing
        /// "failed" becomes a message, with two known login and domain controller cases reworded.
        /// </summary>
        public static void ProcessNdfStatusFile(ref string statusResults, string ndfStatusFile, string pushFailedStatusFile, List<string> errorMsgs)
        {
            try
            {
                if (ndfStatusFile != "" && System.IO.File.Exists(ndfStatusFile))
                {
                    statusResults = System.IO.File.ReadAllText(ndfStatusFile).Trim();

                    if (errorMsgs.Count == 0)
                    {
                        string[] lines = statusResults.Split(new char[] { '\n' });
                        foreach (string line in lines)
                        {
                            string lineTrimmed = line.Trim();

                            if (lineTrimmed.StartsWith("PUSH:"))
                            {
                                if (lineTrimmed.Contains("Success: 0") && !lineTrimmed.Contains("Computers: 0"))
                                {
                                    errorMsgs.Add("[SCAN FAILED] No computers were returned from pushed local computer data collectors.");

                                    try
                                    {
                                        if (pushFailedStatusFile != "" && System.IO.File.Exists(pushFailedStatusFile))
                                        {
                                            errorMsgs.Add("First 5 computers that failed:");
                                            int myCount = 0;
                                            string[] fileLines = System.IO.File.ReadAllLines(pushFailedStatusFile);
                                            foreach (string fileLine in fileLines)
                                            {
                                                if (fileLine.StartsWith("#"))
                                                {
                                                    continue;
                                                }

                                                myCount++;
                                                string ip = Utility.MyUtility.GetStringBefore(fileLine, " ").Trim();
                                                string status = Utility.MyUtility.GetStringAfter(fileLine, "status:").Trim();
                                                errorMsgs.Add(ip + ":" + status);

                                                if (myCount == 5)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }
                            else if (lineTrimmed.ToLower().Contains("failed"))
                            {
                                if (lineTrimmed.ToLower().Contains("name or password is incorrect"))
                                {
                                    errorMsgs.Add("[SCAN FAILED] Invalid Domain Username/Password.");
                                }
                                else if (lineTrimmed.ToLower().Contains("server is not operational") || lineTrimmed.ToLower().Contains("with domain controller"))
                                {
                                    errorMsgs.Add("[SCAN FAILED] Unable to access the Domain Controller. The server is not operational.");
                                }
                                else
                                {
                                    errorMsgs.Add(lineTrimmed);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
