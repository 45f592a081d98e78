/*
 * Runs a background worker that polls a task queue for collection tasks, runs each one to
 * completion and then uploads its result file. Start creates the thread, and StartThread opens the
 * log and the shared web-service client ws. EnterFlow then loops: it waits out any Windows update
 * run, records the task id in a state file and hands the task to DispatchCollection.
 * DispatchCollection picks a collection class by task name, builds a placeholder archive when no
 * result file appears, and calls UploadScan, which picks an upload route from the Work mode flags
 * and may follow it with a scan-uploaded event and a connector upload. Static fields such as
 * collectionCanceled, scanRunning and finishedTaskIds hold state for the current and finished
 * tasks, and static helpers let collection classes prepare work folders, copy results into the
 * site repository and record audit notes.
 */
using System;
using System.Threading;
using System.Net;
using System.IO;
using System.Linq;
using Utility;
using System.Collections.Generic;
using System.Globalization;
using System.Security;

using System.ServiceModel;

using System.Diagnostics;
using NetworkDetectiveInspector.Threads.Tasks;

using NetworkDetectiveInspector.Threads.CollectionRunner.Collections.PushScan;
using NetworkDetectiveInspector.Threads.CollectionRunner.Collections.SQL;
using NetworkDetectiveInspector.Threads.CollectionRunner.Collections.Exchange;

using NetworkDetectiveInspector.Threads.CollectionRunner.Collections.AWS;
using System.Management;
using System.Timers;

namespace NetworkDetectiveInspector.Threads.CollectionRunner
{
    /// <summary>
    /// Tasks run one at a time on the single thread that Start creates. The static fields below are
    /// shared across instances and with the collection classes that receive this object as a
    /// parameter.
    /// </summary>
    public class CollectionRunnerThread
    {
        /// <summary>
        /// Assigned by Start and used by Stop; it is null until Start has run.
        /// </summary>
        private Thread thread;

        /// <summary>
        /// Created on the worker thread in StartThread, so it stays null until that thread has
        /// begun. Collection classes and the helpers in this class write through it.
        /// </summary>
        public Log log;

        /// <summary>
        /// Read at the top of each pass of the EnterFlow loop. Clearing it alone ends the loop only
        /// at the next check, after the current task and the one-second pause.
        /// </summary>
        public bool running = true;

        /// <summary>
        /// Clears the loop flag and also aborts the worker, so a collection in progress is
        /// interrupted rather than allowed to finish. Any exception here is swallowed, so the
        /// caller gets no sign of failure.
        /// </summary>
        public void Stop() {
            try
            {
                log.Write("Asked to stop running.");
                running = false;
                thread.Abort();
            }
            catch
            { 
            }
        }

        /// <summary>
        /// StartThread runs on the new thread, so the log, the ws client and the main loop are all
        /// set up there, not on the calling thread.
        /// </summary>
        public void Start() {
            thread = new Thread(new ThreadStart(StartThread));
            thread.Start();
        }

        /// <summary>
        /// Web-service client shared by the static upload and status helpers. It is assigned once
        /// in StartThread, so static callers such as ProcessAwsUploadIfRequested depend on that
        /// having run first.
        /// </summary>
        private static NetworkDetectiveInspector.com.evlatro.go.fmit_na_ws ws = null;

        public void StartThread() {

            // Log files go under the application's log folder, and older logs are moved to
            // log\previous, keeping the number set in the config.
            log = new Log(Program.applicationPath + "\\log", "collectionrunner.dbg");
            log.PreviousDirectory = Program.applicationPath + "\\log\\previous";
            log.LogsToKeep = Work.config.logsToKeep;
            log.Open();
            log.Write("Version: "+Version.version);

            // Assigned before EnterFlow starts, so every status change and connector lookup made
            // from the loop has a client.
            ws = Work.GetFmitNaWs();

            log.Write("Device ID: " + Work.deviceId);
            log.Write("Entering main flow...");
            EnterFlow();

        }

        /// <summary>
        /// Main loop. It polls for the next collection task about once a second and processes tasks
        /// strictly one after another. Exceptions are caught at two levels, so a failing task or
        /// poll never ends the loop.
        /// </summary>
        private void EnterFlow()
        {
            while (running == true) {
                try
                {
                    // Cleared before each poll so that a cancel or timeout flagged during one task
                    // does not carry into the next. Both flags are public static so collection
                    // code can set them while a task runs.
                    collectionCanceled = false;
                    collectionTimedOut = false;

                    Task task = TaskManager.GetNextTask("collection","collection");
                    if (task != null) {

                        try
                        {

                            // finishedTaskIds is an in-memory list, so this duplicate check only
                            // covers tasks finished since the process started.
                            if (finishedTaskIds.Contains(task.id))
                            {

                                log.Write("Task ID " + task.id + " has already been processed. Should not have been in queue again. Skipping.");

                            }
                            else {

                                // Makes sure the waiting message is logged once per task, not once
                                // every five seconds.
                                bool waitMsg = true;
                                // Blocks the task until no update script is running, checking
                                // again every 5 seconds. If the process query fails,
                                // IsWindowsUpdatesRunning returns false and the task proceeds at
                                // once.
                                while (IsWindowsUpdatesRunning()) {
                                    if (waitMsg == true) {
                                        log.Write("Windows is in the process of checking/installing updates, waiting for it to complete...");
                                        waitMsg = false;
                                    }
                                    Thread.Sleep(5000);
                                }

                                // Records the task id in the state file before the collection
                                // starts. DispatchCollection deletes the file only after the
                                // upload step, and CreateFailedResultFile copies it into
                                // placeholder archives.
                                WriteCollectionState(task);

                                DispatchCollection(task);
                            }

                        }
                        catch (Exception exIn) {
                            // Only the message is logged, without a stack trace. The loop then
                            // pauses and polls again.
                            log.Write("INNER FLOW EXCEPTION: " + exIn.Message);
                        }

                    }

                } catch (Exception ex) {
                    log.Write("FLOW EXCEPTION: " + ex.Message);
                }

                // One-second pause between polls, taken whether or not a task ran.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Reads the result file into memory, then uploads it by one of three routes chosen from
        /// the Work mode flags, retrying for up to five minutes. On success it may send a
        /// scan-uploaded event; in every case except the early return it then tries the connector
        /// upload.
        /// </summary>
        private void UploadScan(Task task) {

            byte[] scanData = null;
            int emptyResultFilesRetryCount = 0;

            // Read loop. It exits with the bytes on the first successful read, or gives up after
            // repeated failures.
            while (true) {
                try
                {

                    log.Write("Getting results...");

                    log.Write("Result File: " + task.resultFile);

                    scanData = File.ReadAllBytes(task.resultFile);

                    if (scanData != null)
                        break;
                    else
                        log.Write("Empty results, trying again in 5 seconds.");
                }
                catch (Exception ex)
                {
                    log.Write("UploadScan Exception: Failed to get results. " + ex.Message);
                }

                // Post-increment: the first failure compares 0 and logs try 1. The eleventh
                // failure compares 10 and gives up, so there are 11 read attempts with 10
                // five-second pauses between them.
                if (emptyResultFilesRetryCount++ >= 10)
                {
                    log.Write("Failed to find results. End of collection.");
                    // This early return also skips ProcessAwsUploadIfRequested. DispatchCollection
                    // still sets the status to Done again after this method returns.
                    Work.ChangeStatusAndStats(ws,log,task,"Done");
                    return;
                }
                else {
                    log.Write("Empty results (try " + emptyResultFilesRetryCount + "), trying again in 5 seconds.");
                }

                Thread.Sleep(5000);
            }

            log.Write("Success.");

            // The five-minute budget is measured from here, so it covers every upload attempt and
            // the pauses between them, but not the read loop above.
            Stopwatch swTransfer = new Stopwatch();
            swTransfer.Start();

            TimeSpan tsMaxTransferTime = new TimeSpan(0,5,0);

            String errTxt = "";
            String filenameUploaded = "";
            bool failedTransfer = false;

            while (true) {

                try
                {

                    // Reset on each attempt, so only the outcome of the latest attempt counts when
                    // the loop ends.
                    failedTransfer = false;

                    // Remote data collector and discovery agent route: the file is handed over by
                    // path, and the scanData bytes are not used here.
                    if (Work.forRemoteDataCollector || Work.forDiscoveryAgent) {
                        if (Work.forDiscoveryAgent) {
                            log.Write("Uploading results (DA)...");
                        } else {
                            log.Write("Uploading results (RDC)...");
                        }
                        // An empty connector id leaves the loop with failedTransfer still false,
                        // so the steps after the loop run as if the upload had succeeded.
                        if (Work.config.connectorId == "")
                        {
                            log.Write("Connector ID is not set, skipping upload.");
                            break;
                        }
                        else {
                                // No result value is checked. The attempt counts as a success
                                // unless this call throws.
                                NetworkDetectiveInspector.Connector.ConnectorUtil.ConenctorUploadForAgent(task.resultFile, log, task.id);
                            }
                    }
                    else if (Work.forNetworkGlueCollector) {
                        log.Write("Uploading results (GLUE)...");
                        log.Write("Bytes to upload: " + scanData.Length);
                        FileInfo fileInfo = new FileInfo(task.resultFile);
                        // The bare file name is kept for ProcessNetworkGlueEvents. On the other
                        // routes it stays empty, which makes that method return at once.
                        filenameUploaded = fileInfo.Name;
                        AwsHelper awsHelper = new AwsHelper(Work.accountId, log);
                        var response = awsHelper.UploadForNdGlue(Work.accountId, Work.deviceId, filenameUploaded, task.JobKey, scanData);   
                        
                        // An empty string from UploadForNdGlue means success; any other text is
                        // the error. A failure here sets failedTransfer, so the loop retries after
                        // the pause.
                        if (response == "")
                        {
                            log.Write("Success.");
                        }
                        else
                        {
                            log.Write("Failed. " + response);

                            failedTransfer = true;
                        }
                    }
                    else {
                        log.Write("Uploading results (with ZTC)...");
                        // Default route: the bytes go through the zone transfer service with the
                        // task id as a string. Both values are passed by ref, as the client's
                        // PutScan signature requires.
                        ZoneScanTransfer.svc.ZoneScanTransferClient ztc = Work.GetZoneScanTransferClient();
                        
                        String id = task.id.ToString();
                        log.Write("Bytes to upload (Zone Transfer): " + scanData.Length);
                        ztc.PutScan(ref id, ref scanData);
                        log.Write("Transfer successful.");

                        
                    }

                    // The admin message is sent only after a successful upload. On timeout it is
                    // sent from the block below with failure text instead.
                    if (!failedTransfer)
                    {
                        if (task.adminMsg != null)
                        {
                            AdminMessages.AdminMessageWrapper(task.adminMsg, log);
                        }
                        break;
                    }

                } catch (Exception ex) {
                    // Keeps the latest error so the timeout message can report why the last
                    // attempt failed.
                    errTxt = ex.Message;
                    log.Write("UploadScan Upload Exception: " + ex.Message);
                    if (ex.InnerException != null)
                    {
                        log.Write("UploadScan Inner Exception: " + ex.InnerException.Message);
                    }
                }

                // Checked only after an attempt that did not break out, so a success on the final
                // attempt still counts. After five minutes the admin message is rewritten with the
                // failure text and sent.
                if (swTransfer.Elapsed > tsMaxTransferTime)
                {
                    failedTransfer = true;

                    log.Write("Failed to upload scan. " + errTxt);

                    if (task.adminMsg != null)
                    {
                        task.adminMsg.msg = "Failed to upload scan.";
                        task.adminMsg.details = errTxt;
                        AdminMessages.AdminMessageWrapper(task.adminMsg, log);
                    }

                    break; // we reached our limit, exit loop
                }

                // Five-second pause before the next upload attempt.
                Thread.Sleep(5000);

            }

            if (!failedTransfer)
            {
                // Only after a successful upload. It acts only in the NetworkGlue collector mode
                // with a non-empty uploaded file name.
                ProcessNetworkGlueEvents(task, filenameUploaded);
            }

            // Runs whether or not the upload above succeeded; the instance overload decides
            // whether a connector upload applies.
            this.ProcessAwsUploadIfRequested(task);
        }


        /// <summary>
        /// Two phases, each with its own five-minute budget and 20-second retry pause. The first
        /// looks up a connector for the site through the shared ws client; the second uploads the
        /// file with that connector id.
        /// </summary>
        public static void ProcessAwsUploadIfRequested(String siteName, String fileToUpload, Log log)
        {
            // This static overload can be called directly, so it repeats the mode checks that the
            // instance overload makes before calling it.
            if (Work.forNetworkGlueCollector || Work.forDiscoveryAgent) {
                return;
            }

            String connectorId = "";
            bool haveConnectorId = false;

            Stopwatch swConnector = new Stopwatch();
            swConnector.Start();
            TimeSpan tsMaxConnectorTime = new TimeSpan(0, 5, 0);

            log.Write("Upload for Reports was selected as an option, getting connector id...");

            while (true) {
                try
                {

                    // Needs ws to have been assigned by StartThread. An exception from this call
                    // is logged, and the lookup is retried.
                    NetworkDetectiveInspector.com.evlatro.go.Connector[] connectors = ws.GetConnectorsForRobotSite(Work.deviceId, siteName);

                    // An empty list is treated as a final answer: the method returns at once with
                    // no retry and no upload.
                    if (connectors.Length < 1) {
                        log.Write("No connectors were found for our given site, skipping AWS upload.");
                        return;
                    }

                    // When the site has several connectors, only the first one listed is used; its
                    // id is trimmed before use.
                    connectorId = connectors[0].ConnectorId.Trim();
                    haveConnectorId = true;
                    break;

                }
                catch (Exception ex)
                {

                    log.Write("UploadScan AWS Exception: " + ex.Message);

                    if (ex.InnerException != null)
                        log.Write("UploadScan AWS Inner Exception: " + ex.InnerException.Message);

                }

                // After about five minutes of failed lookups, the loop ends with haveConnectorId
                // still false.
                if (swConnector.Elapsed > tsMaxConnectorTime)
                {

                    log.Write("Timed out.");

                    break;

                }

                Thread.Sleep(20000);
            }

            swConnector.Stop();

            if (!haveConnectorId)
            {
                log.Write("Failed to get a connector ID for this site.");
            }
            else {

                // The stopwatch is restarted so the upload phase gets a fresh five-minute budget.
                swConnector.Reset();
                swConnector.Start();

                // Reused from here on as the upload success flag.
                haveConnectorId = false;

                log.Write("Uploading results using connector id " + connectorId + "...");

                while (true) {

                    try
                    {

                        AwsHelper awsh = new AwsHelper(connectorId, log);
                        // UploadFile reports success with an empty string and failure with error
                        // text; errors and exceptions both lead to a retry.
                        String err = awsh.UploadFile(fileToUpload);

                        if (err == "")
                        {
                            haveConnectorId = true;
                            break;
                        }
                        else {
                            log.Write("AWS Upload Error: " + err);
                        }

                    }
                    catch (Exception ex)
                    {

                        log.Write("UploadScan AWS Exception: " + ex.Message);

                        if (ex.InnerException!=null)
                            log.Write("UploadScan AWS Inner Exception: " + ex.InnerException.Message);

                    }

                    if (swConnector.Elapsed > tsMaxConnectorTime)
                    {

                        log.Write("Timed out.");
                        break;

                    }

                    Thread.Sleep(20000);
                }

                if (!haveConnectorId)
                {
                    log.Write("Failed to upload files.");
                }
                else {
                    log.Write("Success.");
                }
            }
            
        }

        /// <summary>
        /// Applies only in the default mode and only when the task asks for upload to the reporter.
        /// The connector-specific result file is preferred when it is set; otherwise the normal
        /// result file is used.
        /// </summary>
        public void ProcessAwsUploadIfRequested(Task task) {
            if (Work.forRemoteDataCollector || Work.forNetworkGlueCollector || Work.forDiscoveryAgent) {
                return;
            }
            if (task.IsUploadToReporterSet())
            {
                String fileToUpload = task.resultFile;
                if (!String.IsNullOrEmpty(task.resultFileForConnector)) {
                    fileToUpload = task.resultFileForConnector;
                }
                ProcessAwsUploadIfRequested(task.siteName, fileToUpload, log);
            }

        }

        /// <summary>
        /// Writes the id of the current task to the state file. Any failure is ignored, so a
        /// collection goes ahead even when the state cannot be recorded.
        /// </summary>
        private void WriteCollectionState(Task task) {
            try
            {
                // For task 42 the file holds "id:42".
                String txtNewState = "id:" + task.id;
                File.WriteAllText(collectionState, txtNewState);
            }
            catch {
            }
        }

        /// <summary>
        /// Runs one task from start to end. It sets status Running and records the running task,
        /// calls the collection class chosen by name, makes sure a result file exists, uploads it,
        /// clears the state, notifies on cancel, and sets status Done.
        /// </summary>
        private void DispatchCollection(Task task)
        {
            log.Write("## START OF COLLECTION");

            try {

                log.Write("Starting collection " + task.id + " (" + task.name + ").");
                Work.ChangeStatusAndStats(ws,log,task,"Running");

                // Public static, so other code can see which task is running; both fields are
                // reset at the end of this method.
                scanRunning = task.name;
                scanRunningId = task.id;

                // In discovery agent mode only rdcscan is accepted. Any other name is logged and
                // nothing runs, so the result-file check below then builds a "No results were
                // found" archive.
                if (Work.forDiscoveryAgent) {
             
                    if (task.name == "rdcscan")
                    {
                        log.Write("Collecting RDC data...");
                        
                        Collections.RDC.RdcCollection.Run(task, this);
                    }
                    else
                    {
                        log.Write(string.Format("Invalid scan type '{0}' for device this type.",task.name));
                    }

                }
                else {

                    // Each name passes the task and this runner to a collection class; the three
                    // NDF names differ only in the profile string passed. A name that matches no
                    // branch runs nothing and gets the same placeholder archive as above.
                    if (task.name == "ndcscan")
                    {
                        log.Write("Collecting NDF data...");
                        Collections.NDF.NdfCollection.Run(task, this, "network");
                    }
                    else if (task.name == "hdcscan")
                    {
                        log.Write("Collecting HDF data...");
                        Collections.NDF.NdfCollection.Run(task, this, "hipaa");
                    }
                    else if (task.name == "pciscan")
                    {
                        log.Write("Collecting PCI data...");
                        Collections.NDF.NdfCollection.Run(task, this, "pci");
                    }
                    else if (task.name == "openvasscan")
                    {
                        log.Write("Collecting OpenVAS data...");
                        Collections.OpenVAS.OpenVasCollection.Run(task, this);
                    }
                    else if (task.name == "ndpush")
                    {
                        log.Write("Collecting Push data, determining type...");
                        // Used when the task has no Flags parameter. The Flags string is split on
                        // '|' and searched for a -pushtype argument, with pushcdf as the fallback.
                        String pushType = "pushcdf";
                        
                        if (task.parameters.ContainsKey("Flags")) {
                            List<String> flags = new List<string>(task.parameters["Flags"].Split('|'));
                            pushType = MyUtility.ArgGetString(flags, "-pushtype", "pushcdf");
                        }

                        log.Write("Push Type: " + pushType);

                        Collections.WmiDispatcher.WmiDispatcherCollection.Run(task, this,pushType);
                    }
                    else if (task.name == "pushscan")
                    {

                        log.Write("Collecting Push Scan data...");
                        PushScanCollection.Run(task, this);

                    }
                    else if (task.name == "sqlscan") {

                        log.Write("Collecting SQL data...");
                        Collections.SQL.SqlCollection.Run(task, this);

                    }
                    else if (task.name == "rdcscan")
                    {

                        Collections.RDC.RdcCollection.Run(task, this);
                    }
                    else if (task.name == "exchangescan") {
                        log.Write("Collecting Exchange data...");
                        EdfCollection.Run(task, this);
                    } else if (task.name=="mscloudscan") {
                        log.Write("Collecting MSCloud data...");
                        Collections.MSCloud.MSCloudCollection.Run(task, this);
                    } else if (task.name == "awscloudscan") {
                        log.Write("Collecting AWS data...");
                        Collections.AWS.AWSCollection.Run(task, this);
                    }

                }

            } catch (Exception ex) {
                log.Write("DispatchCollection: " + ex.ToString());
            }

            // collectionCanceled is read after the collection returns, so it reflects whatever the
            // collection code set during this task.
            if (collectionCanceled)
            {
                log.Write("Canceled collection.");
            }
            else
            {
                log.Write("Finished collection.");
            }

            try
            {
                // A missing result file gets a placeholder archive holding the log and state
                // information, so the upload below always has a file to send.
                if (!File.Exists(task.resultFile))
                {
                    log.Write("Task result file was not found. Creating default results with log information.");

                    List<String> flsToZip = new List<String>();

                    // The folder is relative to the current directory, not to
                    // Program.applicationPath.
                    string localTmp = Environment.CurrentDirectory + "\\tmp";

                    if (collectionCanceled)
                    {

                        File.WriteAllText(localTmp + "\\collectionWasCanceled.txt", "COLLECTION WAS CANCELED");
                        flsToZip.Add(localTmp + "\\collectionWasCanceled.txt");

                        // CreateFailedResultFile creates the tmp folder, writes failed-results.txt
                        // and info.txt, and zips the folder to task.resultFile before the Compress
                        // call below runs.
                        CreateFailedResultFile(log, task, localTmp, "Scan was canceled.");

                    }
                    else
                    {

                        File.WriteAllText(localTmp + "\\noResultsFound.txt", "NO RESULTS WERE FOUND");
                        flsToZip.Add(localTmp + "\\noResultsFound.txt");

                        CreateFailedResultFile(log, task, localTmp, "No results were found.");
                    }

                    // The "" concatenation turns the integer id into text.
                    File.WriteAllText(localTmp + "\\id.txt", task.id + "");

                    //anything else that may have shown up should also be saved for troubleshooting:
                    flsToZip.Add(localTmp + "\\id.txt");
                    flsToZip.Add(localTmp + "\\collection-issues.txt");
                    flsToZip.Add(localTmp + "\\failed-results.txt");

                    // Compresses the listed files into task.resultFile, using ziptmp as its
                    // working folder.
                    Utility.Zip.Compress(task.resultFile, flsToZip, localTmp + "\\ziptmp");

                    log.Write("Zip file created.");
                }

                log.Write("Uploading collection results.");
                // Steps from here to FinishTask share one empty catch, so an exception in any of
                // them skips the rest. In that case the state file stays in place and the id is
                // not added to finishedTaskIds.
                UploadScan(task);

                UpdateLocalIpAddressesMeta();

                log.Write("Removing collection state files.");                             

                MyUtility.FileDelete(collectionState);

                // Recorded only after the upload step, so EnterFlow will skip this id if the queue
                // hands it out again.
                finishedTaskIds.Add(task.id);

                Audit.FinishTask(task.id + "");

                log.Write("End of collection.");

            } catch { }

            try
            {
                // Only a canceled collection triggers the email; a timed-out collection is
                // canceled too.
                if (collectionCanceled) {
                    log.Write("Calling WS to notify of scan cancel.");
                    ws.SendCancellationEmail(task.id);
                }
            } catch (Exception ex) {
                log.Write(ex.ToString());
            }

            try
            {
                // Runs even after failures above, so the task always leaves the Running state when
                // this call succeeds.
                Work.ChangeStatusAndStats(ws,log,task,"Done");
            }
            catch (Exception ex)
            {
                log.Write(ex.ToString());
            }


            log.Write("## END OF COLLECTION");

            // These are the idle values that other code can read between tasks.
            scanRunning = "";
            scanRunningId = -1;

            try {
                // Writes an empty marker file; any error is ignored.
                File.WriteAllText(@"tmp\chkbe.txt", "");
            }
            catch { }
        }

        /// <summary>
        /// Prepares a task's work folder. A task not resumed from state gets a fresh folder: the
        /// old one is deleted, though a failed delete is ignored and old contents may stay. The
        /// folder is then created if missing.
        /// </summary>
        public static void CreateWorkDir(Log log, String workdir,bool taskFromState)
        {

            if (!taskFromState)
            {

                log.Write("Task not started from state, removing old tmp folder...");

                if (Directory.Exists(workdir))
                {
                    try
                    {

                        Directory.Delete(workdir, true);
                        log.Write("Old tmp folder removed.");
                        // Pauses after the delete before the folder is checked and created again.
                        Thread.Sleep(3000);

                    } catch { }
                }


            }

            if (!Directory.Exists(workdir)) {

                log.Write("Creating new tmp folder...");

                // Retries every 5 seconds until the folder exists, with no time limit, so the
                // method blocks until creation succeeds.
                while (true)
                {

                    if (Directory.Exists(workdir))
                        break;

                    try {

                        Directory.CreateDirectory(workdir);
                        log.Write("New tmp folder created.");
                        Thread.Sleep(3000);
                        break;

                    } catch { }

                    Thread.Sleep(5000);
                }

                // Extra pause after creation; a new folder costs at least six seconds of sleep in
                // total.
                Thread.Sleep(3000);
            }
        }

        /// <summary>
        /// Copies each character into a SecureString and makes it read-only before returning. A
        /// null password throws; an empty one gives an empty SecureString.
        /// </summary>
        public static SecureString ConvertToSecureString(string password)
        {
            if (password == null) throw new ArgumentNullException("password");

            var secureString = new SecureString();
            foreach (var c in password)
                secureString.AppendChar(c);

            secureString.MakeReadOnly();
            return secureString;
        }




        private static object collectionLock = new object();
        /// <summary>
        /// Public static: collection code sets it to request a cancel, EnterFlow clears it before
        /// each poll, and DispatchCollection, SaveForSite and EndCollectionWrapperGeneric read it.
        /// </summary>
        public static bool collectionCanceled = false;
        /// <summary>
        /// SaveForSite reads it only when collectionCanceled is also set, to decide whether a
        /// timeout message is sent.
        /// </summary>
        public static bool collectionTimedOut = false;

        /// <summary>
        /// Relative path, so it resolves against the current directory; CreateFailedResultFile
        /// copies the same path.
        /// </summary>
        public static String collectionState = "state\\collection.txt";
        public static String scanRunning = "";
        public static int scanRunningId = -1;
        private static List<int> finishedTaskIds = new List<int>();


        /// <summary>
        /// Formats a stopwatch's elapsed time without the fractional seconds. Any exception, for
        /// example when the text has no '.', makes the method return an empty string.
        /// </summary>
        public static String GetElapsedTime(Stopwatch sw) {

            try
            {

                // TimeSpan text such as "00:01:23.4567890" is cut at its last '.', giving
                // "00:01:23".
                String strr = sw.Elapsed.ToString();
                int ii = strr.ToString().LastIndexOf('.');
                strr = strr.Substring(0, ii);

                if (strr == "")
                {
                    strr = (sw.Elapsed.ToString()) ?? "";
                }

                return strr;
            }
            catch { 
            }

            return "";
        }

        /// <summary>
        /// Lists the command lines of running powershell.exe processes through WMI and returns true
        /// if any contains the update script name. A failure on one process is skipped, and a
        /// failure of the whole query returns false.
        /// </summary>
        static bool IsWindowsUpdatesRunning()
        {
            try
            { 
                String query = string.Format("select CommandLine from Win32_Process where Name='powershell.exe'");

                var searcher = new ManagementObjectSearcher(query);
                var moc = searcher.Get();
                foreach (var mo in moc)
                {
                    try {
                        // A null CommandLine concatenates as empty text, giving "[]", so processes
                        // that do not report a command line never match.
                        String t = "[" + (mo["CommandLine"]) + "]";
                        if (t.Contains("install-windows-updates.ps1")) {
                            return true;
                        }

                    }
                    catch { }
                }                
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Lets collection classes change the task status through the shared ws client and this
        /// runner's log.
        /// </summary>
        public void ChangeStatusAndStats(Task task, String status)
        {
            Work.ChangeStatusAndStats(ws, log, task, status);
        }

        public static void EndCollectionWrapperGeneric(Task task) {
            EndCollectionWrapperGeneric(task, null);
        }
        /// <summary>
        /// Writes the final audit note for a task. A canceled task gets "Canceled." and an audit
        /// issue; any other task gets "Finished.".
        /// </summary>
        public static void EndCollectionWrapperGeneric(Task task, String msg)
        {
            String finalMsg = "";

            if (collectionCanceled)
            {
                finalMsg = "Canceled.";
                Audit.AddIssue(task.id + "", task.name, "Canceled");
            }
            else {
                finalMsg = "Finished.";
            }

            // A non-empty message goes on a new line: msg "3 hosts" gives "Finished." followed by
            // "3 hosts".
            if (!String.IsNullOrEmpty(msg)) {
                finalMsg += Environment.NewLine + msg;
            }

            Audit.UpdateTaskNotes(task.id + "", finalMsg);
        }


        /// <summary>
        /// Builds a placeholder result archive for a failed or canceled task. It writes the reason
        /// and identifying info into localTmp, copies the state file, and compresses the whole
        /// folder to task.resultFile. Exceptions are logged and not rethrown.
        /// </summary>
        public static void CreateFailedResultFile(Log log, Task task, String localTmp, String failedReason) {
            
            try
            {
                MyUtility.CreateDir(localTmp, 3000);
                log.Write(failedReason + " Building default result file... ");
                
                Thread.Sleep(2000);
                File.WriteAllText(localTmp + "\\failed-results.txt", failedReason + Environment.NewLine);
                File.WriteAllText(localTmp + "\\info.txt", "Device ID: " + Work.deviceId + Environment.NewLine + "Task ID: " + task.id + Environment.NewLine + "Source: " + task.name + Environment.NewLine);
                MyUtility.CopyFile("state\\collection.txt", localTmp + "\\collection.txt");
                // Compresses the whole folder, so any other files already in localTmp also go into
                // the archive.
                Zip.CompressFolderWithRemovedStartingPath(task.resultFile, localTmp);
                log.Write("Done. ");

                // Sends the "Scan Failed" admin message only when AdminMessages.WantScanAdminMsg
                // returns true for the task; an exception from it is caught below.
                if (AdminMessages.WantScanAdminMsg(task))
                {
                    AdminMessages.AdminMessageWrapper(task.id + "", task.siteName, task.name, "Scan Failed", failedReason, log, "");
                }

            }
            catch (Exception ex)
            {
                log.Write("CreateFailedResultFile Exception: " + ex.Message);
            }

        }

        /// <summary>
        /// Returns the Flags parameter split on '|', or an empty list when there is no Flags
        /// parameter.
        /// </summary>
        public static List<String> GetFlagListFromTask(Task task)
        {
            List<String> flags = new List<string>();
            if (task.parameters.ContainsKey("Flags"))
            {
                String txt = task.parameters["Flags"];
                // Empty entries are kept: "a|b||c" gives a, b, an empty string and c.
                String[] args = txt.Split('|');
                foreach (String cName in args) {
                    flags.Add(cName);
                }
            }

            return flags;
        }

        /// <summary>
        /// Copies a task's scan files into the site's scans\current folder in the repository. Which
        /// extensions are copied, and whether archives are extracted first, depends on the work
        /// folder name.
        /// </summary>
        public static void SaveForSite(Task task, String workdir, Log log) {

            if (task == null)
                return;

            if (String.IsNullOrEmpty(task.siteName))
                return;
            
            if (Work.forRemoteDataCollector || Work.forNetworkGlueCollector || Work.forDiscoveryAgent) {
                // only detector appliances save copies of scan results, at least by default
                // NetworkGlue Collectors also do not save local results
                return;
            }

            try
            {

                // Canceled collections copy nothing. A timeout on a detector task with a set level
                // also sends a failed-scan message.
                if (collectionCanceled) {

                    log.Write("Skipping repository copy due to a canceled collection.");

                    if (collectionTimedOut) {
                        if (task.forDetector && task.detectorLevel != -1) {
                            AdminMessages.FailedScan(task, "[SCAN FAILED] Level " + task.detectorLevel + " Scan did not complete within the timeout period of 24 hours and was cancelled.", "level " + task.detectorLevel, log, task.forSds);
                        }
                    } 

                    return; 
                
                }

                log.Write("Waiting on repository lock...");
                // Work.repositoryLock keeps copies into the repository from overlapping with other
                // code that takes the same lock.
                lock (Work.repositoryLock) {

                    log.Write("Got repository lock.");

                    log.Write("Copying scan file(s)...");

                    // repositoryBase is joined directly to the site name, so it must end with a
                    // path separator.
                    String destDir = Work.repositoryBase + task.siteName + "\\scans\\current";
                    MyUtility.CreateDir(destDir, 2);

                    String extractFirst = "";

                    List<String> wantedExts = new List<String>();

                    // Checks run in order and the first match wins. A folder ending in hdf
                    // extracts .hdf archives and then copies cdf, sdf, wdf and ldf files. A folder
                    // matching no rule copies nothing, though "Copy complete." is still logged.
                    if (workdir.EndsWith("cdf"))
                    {
                        wantedExts.Add("*.cdf");
                    }
                    else if (workdir.EndsWith("sdf"))
                    {
                        wantedExts.Add("*.sdf");
                        wantedExts.Add("*.wdf");
                        wantedExts.Add("*.ldf");
                    }
                    else if (workdir.EndsWith("hdf"))
                    {
                        extractFirst = "*.hdf";
                        wantedExts.Add("*.cdf");
                        wantedExts.Add("*.sdf");
                        wantedExts.Add("*.wdf");
                        wantedExts.Add("*.ldf");
                    }
                    else if (workdir.Contains("pushpciquick"))
                    {
                        extractFirst = "*.pci";
                        wantedExts.Add("*.cdf");
                        wantedExts.Add("*.sdf");
                        wantedExts.Add("*.wdf");
                        wantedExts.Add("*.ldf");
                    }
                    else if (workdir.Contains("pushpcideep"))
                    {
                        extractFirst = "*.pcd";
                        wantedExts.Add("*.cdf");
                        wantedExts.Add("*.sdf");
                        wantedExts.Add("*.wdf");
                        wantedExts.Add("*.ldf");
                    }
                    else if (workdir.EndsWith("sqldc"))
                    {
                        wantedExts.Add("*.ddf");
                    }
                    else if (workdir.EndsWith("edc"))
                    {
                        wantedExts.Add("*.edf");
                    }
                    else if (workdir.Contains("pushscan"))
                    {
                        extractFirst = "*.zip";
                        wantedExts.Add("*.cdf");
                        wantedExts.Add("*.sdf");
                        wantedExts.Add("*.wdf");
                        wantedExts.Add("*.ldf");
                    }

                    // No archive pattern means files are copied straight from the work folder.
                    if (extractFirst == "")
                    {
                        ProcessWantedExts(wantedExts, workdir, destDir, log);
                    }
                    else
                    {
                        // Shared scratch folder, cleared before and after use. Archives that fail
                        // to extract are skipped, and the files from the rest are copied together.
                        String tmpDir = "tmp\\tmpextract";
                        if (Directory.Exists(tmpDir)) {
                            MyUtility.DeleteDir(tmpDir);
                        }
                        MyUtility.CreateDir(tmpDir, 2000);

                        foreach (String fn in Directory.GetFiles(workdir, extractFirst)) {
                            try
                            {
                                Zip.Extract(fn, tmpDir);
                            }
                            catch {
                            }
                        }

                        ProcessWantedExts(wantedExts, tmpDir, destDir, log);

                        MyUtility.DeleteDir(tmpDir);
                    }

                    log.Write("Copy complete.");
                }

            }
            catch (Exception ex)
            {

                log.Write("SaveForSite EXCEPTION: " + ex.ToString());

            }
        }

        /// <summary>
        /// For each wildcard, copies the matching files at the top of workdir into currDir,
        /// overwriting same-named files. A file that fails to copy is skipped quietly, and files
        /// with the same name overwrite one another in list order.
        /// </summary>
        public static void ProcessWantedExts(List<String> wantedExts, String workdir, String currDir, Log log)
        {

            foreach (String wantedExt in wantedExts)
            {

                foreach (String fullPathToProcess in Directory.GetFiles(workdir, wantedExt))
                {
                    try
                    {
                        FileInfo finfo = new FileInfo(fullPathToProcess);
                        log.Write("Processing: " + finfo.Name);
                        String currentPath = currDir + "\\" + finfo.Name;

                        log.Write("Copying current...");
                        File.Copy(fullPathToProcess, currentPath, true);
                        log.Write("Complete.");
                    }
                    catch
                    {
                    }
                }
            }

        }

        /// <summary>
        /// Shared setup for collection classes: it prepares the work folder, then writes the device
        /// id into nda-id.txt inside it.
        /// </summary>
        public static void StartCollectionCommonTasks(String workdir, Task task, Log log) {
            
            CreateWorkDir(log, workdir, task.startFromState);
            MyUtility.WriteAllText(workdir + "\\nda-id.txt", Work.deviceId);
        
        }


        
        /// <summary>
        /// Sends a GET to the backend's scan-uploaded service and ignores the response body.
        /// uriUsed is set by ref before the request, so the caller can log it even when the request
        /// throws; exceptions go to the caller.
        /// </summary>
        public static void ScanUploadedEvent(String accountId, String applianceId, String filename, ref String uriUsed)
        {
            using (var client = new WebClient())
            {
                client.Headers["Accept"] = "*/*";

                uriUsed = Work.GetBackendUrl("remotewcf/ScanUploadedService.svc/v1/scanuploaded/" + accountId + "/" + applianceId + "/" + filename + "?cipher=" + Work.wsCipher + "&domain=" + Work.wsDomain);

                var returnData = client.DownloadString(new Uri(uriUsed));
            }
        }

        /// <summary>
        /// Drops everything from the first '?', so "a/b?x=1" gives "a/b". The logged URI therefore
        /// leaves out the cipher and domain values; null or empty input is returned unchanged.
        /// </summary>
        private static String UriWithoutQuery(String uri)
        {
            if (String.IsNullOrEmpty(uri))
                return uri;

            int idx = uri.IndexOf('?');
            return idx < 0 ? uri : uri.Substring(0, idx);
        }

        /// <summary>
        /// Notifies the backend that a file was uploaded in NetworkGlue collector mode, retrying
        /// every 5 seconds for up to five minutes. Failures are logged and never rethrown.
        /// </summary>
        public void ProcessNetworkGlueEvents(Task task, String filename) {

            try
            {

                if (!Work.forNetworkGlueCollector || filename == "")
                {
                    return;
                }

                Stopwatch swGlueNotify = new Stopwatch();
                swGlueNotify.Start();
                TimeSpan tsMaxNotifyTime = new TimeSpan(0, 5, 0);

                String errTxt = "";
                String uriUsed = "";

                while (true)
                {

                    try
                    {
                        log.Write("Sending scan uploaded event (" + filename + ")...");
                        ScanUploadedEvent(Work.accountId, Work.deviceId, filename, ref uriUsed);
                        log.Write("  URI: " + UriWithoutQuery(uriUsed));
                        log.Write("Success.");

                        break;
                    }
                    catch (Exception ex)
                    {
                        log.Write("  URI: " + UriWithoutQuery(uriUsed));

                        errTxt = ex.Message;

                        log.Write("ProcessNetworkGlueEvents Exception: " + ex.Message);
                        if (ex.InnerException != null)
                        {
                            log.Write("ProcessNetworkGlueEvents Inner Exception: " + ex.InnerException.Message);
                        }
                    }

                    // Checked only after a failed attempt; once five minutes have passed, the last
                    // error is logged and the event is dropped.
                    if (swGlueNotify.Elapsed > tsMaxNotifyTime)
                    {
                        log.Write("Failed to send event. " + errTxt);
                        break; // we reached our limit, exit loop
                    }

                    Thread.Sleep(5000);

                }


            }
            catch (Exception ex)
            {
                log.Write("ProcessNetworkGlueEvents EXCEPTION: " + ex.Message);
            }

        }

        /// <summary>
        /// Keeps a copy of the work folder under troubleshoot\scans, named by task id, after first
        /// deleting subfolders last written more than seven days ago. Any exception ends the method
        /// quietly.
        /// </summary>
        public static void SaveScanForTroubleshooting(Task task, String workdir) {

            try
            {

            String troubleShotDir = "troubleshoot\\scans\\";

            // The cutoff is seven days before now in UTC, and it is compared with
            // LastWriteTimeUtc.
            DateTime cut = DateTime.UtcNow.Subtract(new TimeSpan(7,0,0,0));

            List<String> dirsToClean = new List<String>();

            foreach (String cdir in Directory.GetDirectories(troubleShotDir).Reverse()) {

                try
                {
                    DirectoryInfo dinfo = new DirectoryInfo(cdir);
                    if (dinfo.LastWriteTimeUtc < cut)
                    {
                        dirsToClean.Add(cdir);
                    }
                } catch {
                }

            }

            foreach (String cdirToClean in dirsToClean) {

                MyUtility.DeleteDir(cdirToClean);

            }

            // The copy goes into a folder named after the task id.
            String newDir = troubleShotDir + task.id;
            MyUtility.CopyDirectory(workdir, newDir);

            }
            catch {
            }

        }

        /// <summary>
        /// Writes collectionDetails.txt and scan-date.txt into the work folder once. If
        /// collectionDetails.txt already exists, neither file is rewritten, so the first run's time
        /// is kept.
        /// </summary>
        public static void CreateCollectionDetailsFile(String workdir)
        {

            try
            {

                String pth = Path.Combine(workdir, "collectionDetails.txt");

                if (!File.Exists(pth))
                {
                    DateTime dt = DateTime.Now;
                    // HH is the 24-hour clock, so 2:05:09 PM becomes 14:05:09. The second string
                    // is the same moment converted to UTC.
                    String txt1 = dt.ToString("yyyy-MM-dd HH:mm:ss");
                    String txt = dt.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");

                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    builder.AppendLine("machineName: " + Environment.MachineName);
                    builder.AppendLine("culture: " + System.Globalization.CultureInfo.CurrentCulture.Name);
                    builder.AppendLine("runDate: " + dt.ToString());
                    builder.AppendLine("runDateFormatted: " + txt1);
                    builder.AppendLine("runDateFormattedUtc: " + txt);
                    builder.AppendLine("timezone: " + System.TimeZoneInfo.Local.Id);

                    File.WriteAllText(pth, builder.ToString());

                    // Save the UTC time in a separate file
                    var scanDatePath = Path.Combine(workdir, "scan-date.txt");
                    // Holds only the UTC timestamp string, written on the same condition as the
                    // details file.
                    File.WriteAllText(scanDatePath, txt);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Reports the machine's current IP addresses to the web service as the IP_ADDRESSES
        /// parameter. It uses a separately created client rather than the shared ws, and failures
        /// are only logged.
        /// </summary>
        private void UpdateLocalIpAddressesMeta() {

            try
            {

                log.Write("Updating local IP Addresses meta...");

                NetworkDetectiveInspector.com.evlatro.go.fmit_na_ws ws2 = Work.GetFmitNaWs();

                List<NetworkDetectiveInspector.com.evlatro.go.CommandParameter> parms = new List<NetworkDetectiveInspector.com.evlatro.go.CommandParameter>();

                List<String> ipAddresses = MyUtility.GetAllIpAddresses();
                NetworkDetectiveInspector.com.evlatro.go.CommandParameter cp = new NetworkDetectiveInspector.com.evlatro.go.CommandParameter();
                cp.Name = "IP_ADDRESSES";
                // Addresses are joined with ';', so two addresses a and b are sent as "a;b".
                cp.Value = String.Join(";",ipAddresses);
                parms.Add(cp);

                ws2.SaveOrangeParameters(Work.deviceId, parms.ToArray());

                log.Write("Success.");
            }
            catch (Exception ex) {
                log.Write("FAILED: " + ex.Message);
            }
        
        }

        
    }
}
