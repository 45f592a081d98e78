/*
 * Handles the maintenance command: Run reads the "task" parameter, picks one handler and leaves
 * the reply in cmd.result, cmd.errorList or an upload. Some handlers build zip bundles in memory
 * from the repository, state folder, audit database or alert folders and send them through
 * CommandRunnerThread.UploadData or the log-transfer client. Others toggle marker files for the
 * update channel, web-service location and optional features, or set static flags such as
 * Work.restartMainService, Work.reboot and TasksThread.forceRunLastFromState. The "get" and
 * "remove" tasks first download a '|' separated path list keyed by the command id, then map each
 * path onto Work.repositoryBase before reading or deleting it. The rest report on the device: SMTP
 * test sends, external IP, network and domain details, SNMP queries and backup-server checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    public static class Maintenance
    {

        /// <summary>
        /// Dispatches on the "task" parameter; a missing task is treated as "" and produces the
        /// listing. Only the setupdate and setws families match by prefix, so their handlers see
        /// the full task text to pick a variant. An exception that escapes a handler is added to
        /// cmd.errorList instead of cmd.result; many handlers catch their own errors and write them
        /// to cmd.result instead.
        /// </summary>
        public static void Run(Cmd cmd, Utility.Log log, int threadId)
        {
            try
            {
                string task = "";
                if (cmd.parameters.ContainsKey("task"))
                {
                    task = cmd.parameters["task"]; 
                }

                if (task == "" || task == "list") //no task, list
                {
                    SendListBytes(cmd, log);
                }
                else if (task == "get") //get
                {
                    SendGetBytes(cmd, log);
                }
                else if (task == "remove") //remove
                {
                    // Remove runs first and the listing is built afterwards, so the listing
                    // uploaded as the reply already reflects the deletions.
                    ProcessRemoveRequest(cmd, log);
                    SendListBytes(cmd, log);
                }
                else if (task == "getaudit") //getaudit
                {
                    ProcessGetAuditRequest(cmd, log);
                }
                else if (task.StartsWith("setupdate"))
                {
                    SetUpdate(cmd, log, task);
                }
                else if (task.StartsWith("setws"))
                {
                    SetWs(cmd, log, task);
                }
                else if (task == "testsmtp")
                {
                    TestSmtp(cmd, log);
                }
                else if (task == "whatsmyip")
                {
                    WhatsMyIp(cmd, log);
                }
                else if (task == "getlastscan")
                {
                    GetLastScan(cmd, log);
                }
                else if (task == "deprovision")
                {
                    Deprovision(cmd, log);
                }
                else if (task == "sendparams")
                {
                    cmd.result = "NDA devices do not use send params.";
                }
                else if (task == "testscanhosts")
                {
                    cmd.result = "Windows based NDA devices do not use scan hosts.";
                }
                else if (task == "cleanscanhosts")
                {
                    cmd.result = "Windows based NDA devices do not use scan hosts.";
                }
                else if (task == "glueinfo")
                {
                    ProcessGlueInfo(cmd, log);
                }
                else if (task == "testunitrends")
                {
                    TestUnitrends(cmd, log);
                }
                else if (task == "userftdc")
                {
                    UseTorlaTix(cmd, log);
                }
                else if (task == "usegvm10")
                {
                    UseGvm10(cmd, log);
                }
                else if (task == "snmp")
                {
                    Snmp(cmd, log);
                }
                else if (task == "getalertbundle")
                {
                    GetAlertBundle(cmd, log, threadId);
                }
                else if (task == "runlastscan")
                {
                    RunLastScan(cmd, log);
                }
                else if (task == "clearall")
                {
                    ClearAll(cmd, log);
                }
                else if (task == "cancelscan")
                {
                    // cancelscan only logs and writes an empty cancelscan.txt in the working
                    // directory; the file's presence is the signal, and this method does not stop
                    // anything itself.
                    log.Write("Cancel scan received.");
                    cmd.result = "Cancel scan received.";
                    File.WriteAllText("cancelscan.txt", "");
                }
                else if (task == "restartms")
                {
                    RestartMainService(cmd, log);
                }
                else if (task == "restartus")
                {
                    RestartUpdaterService(cmd, log);
                }
                else if (task == "reboot")
                {
                    Reboot(cmd, log);
                }
                else if (task == "clearfilecache")
                {
                    ClearFileCache(cmd, log);
                }
                else
                {
                    // Any task not matched above, such as a misspelled one, is logged and echoed
                    // back rather than thrown, so errorList stays empty.
                    log.Write("Unknown maintenance task: " + task);
                    cmd.result = "Unknown maintenance task: " + task;
                }
            }
            catch (Exception ex)
            {
                cmd.errorList.Add(ex.Message);
            }
        }

        /// <summary>
        /// Zips the repository listing together with the files in state\ivul-map and uploads the
        /// bundle. daysBack comes from a "daysback" entry in the '|' separated "args" parameter and
        /// stays -1 when args or the entry is missing. It affects the log text here and is passed
        /// unchanged to GetMaintenanceList.
        /// </summary>
        private static void SendListBytes(Cmd cmd, Utility.Log log)
        {
            int daysBack = -1;
            string args = "";
            if (cmd.parameters.ContainsKey("args"))
            {
                args = cmd.parameters["args"];
                daysBack = Utility.MyUtility.ArgGetInt(args.Split('|'), "daysback", -1);
            }

            if (daysBack == -1)
            {
                log.Write("Creating LIST zip bundle...");
            } else
            {
                log.Write("Creating LIST zip bundle for " + daysBack.ToString() + " day(s) back...");
            }

            MemoryStream msZip = new MemoryStream();
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                // GetMaintenanceList also prunes state\ivul-map through CleanupIvulStateFiles, and
                // it runs before the folder is enumerated below. Only map files matching an .ivul
                // entry in this listing are therefore still there to be zipped.
                string fileList = GetMaintenanceList(daysBack);
                byte[] b = Utility.MyUtility.GetBytesAscii(fileList);
                MemoryStream ms = new MemoryStream(b);
                zip.AddEntry("maintenance-listing.txt", ms);

                if (Directory.Exists(Path.Combine(".","state","ivul-map")))
                {
                    foreach (string file in Directory.GetFiles(Path.Combine(".", "state", "ivul-map")))
                    {
                        zip.AddFile(file);
                    }
                }
                
                // The archive is written to msZip inside the using block, so the bytes are
                // complete before ToArray below even though the ZipFile is disposed afterwards.
                zip.Save(msZip);
            }
            byte[] bytes = msZip.ToArray();
            string httpResult = CommandRunnerThread.UploadData(bytes, cmd.id, log);
            // An empty reply from UploadData marks the upload as the answer and suppresses the
            // normal result message; any other text is passed back as the command's result.
            if (httpResult == "")
            {
                cmd.skipSendingResults = true;
            }
            else
            {
                cmd.result = httpResult;
            }
        }

        //return listing for this repository (site)
        public static string GetMaintenanceList(int daysBack)
        {
            try
            {
                List<string> files = new List<string>();
                files.Add("FILE PATH | FILE BYTES | LAST ACCESS TIME");

                GetLogs.GetDirectroyListing(Work.repositoryBase, ref files, daysBack, true);

                // Cleanup works from the listing just built, so it must come after the directory
                // walk; it changes only files on disk, not the lines returned.
                CleanupIvulStateFiles(files);

                return string.Join(Environment.NewLine, files.ToArray());
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Downloads the list of requested paths for this command by calling GetScan with the
        /// command id. The returned bytes are read as UTF-8 and split on '|', so "a|b|c" yields
        /// three entries. A null byte array sets cmd.result and returns an empty list, and any
        /// exception is logged and also returns an empty list. Callers use the empty list to mean
        /// "do nothing".
        /// </summary>
        private static List<string> GetCmdFileList(Cmd cmd, Utility.Log log)
        {
            List<string> result = new List<string>();
            try
            {
                log.Write("Downloading list of wanted files...");
                Byte[] bytes = null;
                string deviceId = cmd.id.ToString() ?? "";
                string id = deviceId;
                NetworkDetectiveInspector.ScanTransferService.ScanTransferClient scanClient = new ScanTransferService.ScanTransferClient();
                scanClient.GetScan(ref id, ref bytes);
                if (bytes != null)
                {
                    log.Write("Wanted Files:");
                    string zipFileList = System.Text.Encoding.UTF8.GetString(bytes);
                    string[] zipFileListArray = zipFileList.Split('|');
                    result = new List<string>(zipFileListArray);
                    zipFileListArray = null;
                    foreach (string line in result)
                    {
                        log.Write("  " + line);
                    }
                }
                else
                {
                    cmd.result = "No bytes downloaded for list of wanted reports.";
                    log.Write(cmd.result);
                }
            }
            catch (Exception ex)
            {
                log.Write("Error getting file list. " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Zips each requested repository path and uploads the archive. When GetCmdFileList returns
        /// nothing, no zip is built and no upload happens, so cmd.result holds whatever
        /// GetCmdFileList left there.
        /// </summary>
        private static void SendGetBytes(Cmd cmd, Utility.Log log)
        {
            List<string> zipFiles = GetCmdFileList(cmd, log);
            if (zipFiles.Count > 0)
            {
                log.Write("Creating zip bundle...");
                MemoryStream msZip = new MemoryStream();
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {

                    foreach (string file in zipFiles)
                    {
                        try
                        {
                            //dont bundle stuff if it has .. in it
                            if (file.Contains(".."))
                            {
                                continue;
                            }
                            // The requested path is rebased onto the local repository: its first
                            // (repositoryBase.Length - 3) characters are dropped and the rest is
                            // appended to Work.repositoryBase. With a 12-character base, for
                            // example, the first 9 characters of the requested path are discarded.
                            string localFile = Work.repositoryBase + file.Substring(Work.repositoryBase.Length - 3);
                            if (Directory.Exists(localFile))
                            {
                                DirectoryInfo di = new DirectoryInfo(localFile);
                                string zippath = GetZipPath(localFile);
                                // A directory is stored under its parent's path plus its own name,
                                // so its contents keep the folder level in the archive.
                                zip.AddDirectory(localFile, zippath + @"\" + di.Name);
                            }
                            else if (File.Exists(localFile))
                            {
                                string zippath = GetZipPath(localFile);
                                zip.AddFile(localFile, zippath);
                            }
                            else
                            {
                                // Missing paths are only logged. The bundle is still built and
                                // uploaded from whatever did exist, and an exception on one entry
                                // is logged and skips just that entry.
                                log.Write("Missing File: " + localFile);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Write("Exception: " + ex.Message);
                        }
                    }
                    MemoryStream zipms = new MemoryStream();
                    zip.Save(zipms);
                    byte[] bytes = zipms.ToArray();

                    string httpResult = CommandRunnerThread.UploadData(bytes, cmd.id, log);
                    if (httpResult == "")
                    {
                        cmd.skipSendingResults = true;
                    }
                    else
                    {
                        cmd.result = httpResult;
                    }
                }
            }
        }

        /// <summary>
        /// Drops the last backslash-separated segment and rejoins the rest with backslashes.
        /// "C:\repo\site\a.zip" becomes "C:\repo\site". A path with no backslash comes back
        /// unchanged, since parts[0] is the whole string and the loop does not run.
        /// </summary>
        private static string GetZipPath(string path)
        {
            //remove last part of path
            string zippath = path;
            string[] parts = zippath.Split('\\');
            zippath = parts[0];
            for (int i = 1; i < parts.Length - 1; i++)
            {
                zippath = zippath + "\\" + parts[i];
            }
            return zippath;
        }

        /// <summary>
        /// Deletes the requested repository paths after the same ".." filter and rebasing as
        /// SendGetBytes. When the list is empty nothing is touched. Every failure is swallowed per
        /// entry, so one locked file does not stop the rest.
        /// </summary>
        private static void ProcessRemoveRequest(Cmd cmd, Utility.Log log)
        {
            List<string> remoteFilesWanted = GetCmdFileList(cmd, log);
            if (remoteFilesWanted.Count > 0)
            {
                log.Write("Removing requested files...");
                foreach (string file in remoteFilesWanted)
                {
                    try
                    {
                        //dont delete stuff if it has .. in it
                        if (file.Contains(".."))
                        {
                            continue;
                        }
                        string localFile = Work.repositoryBase + file.Substring(Work.repositoryBase.Length - 3);
                        // A request that maps to the repository root itself is compared without
                        // case and without the base's final character. For that case only the
                        // subdirectories under the root are deleted; the root folder and any files
                        // directly in it stay.
                        if(localFile.ToLower() == Work.repositoryBase.Substring(0,Work.repositoryBase.Length-1).ToLower())
                        {
                            string[] subdirList = Directory.GetDirectories(localFile);
                            foreach (string subdir in subdirList)
                            {
                                try
                                {
                                    Directory.Delete(subdir, true);
                                }
                                catch { }
                            }
                        }
                        else if (Directory.Exists(localFile))
                        {
                            // Directories are removed recursively. A path that is neither a
                            // directory nor a file is skipped silently, unlike SendGetBytes, which
                            // logs it.
                            Directory.Delete(localFile, true);
                        }
                        else if (File.Exists(localFile))
                        {
                            File.Delete(localFile);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Works out which ivul-map files are still referenced and deletes the rest. Each listing
        /// line containing ".ivul" is cut at the first '|'. The file name of that path has ".ivul"
        /// replaced with ".txt" and is added once to the wanted set. For example, "C:\r\s\x.ivul |
        /// 10 | ..." keeps state\ivul-map\x.txt. Any file in state\ivul-map whose name is not in
        /// the set is deleted. Errors are swallowed so listing still succeeds.
        /// </summary>
        private static void CleanupIvulStateFiles(List<string> files)
        {
            try
            {
                List<string> wanted = new List<string>();
                foreach (string file in files)
                {
                    if (file.Contains(".ivul"))
                    {
                        string[] parts = file.Split('|');
                        FileInfo fi = new FileInfo(parts[0].Trim());
                        Utility.MyUtility.AddToUniqueList(wanted, fi.Name.Replace(".ivul", ".txt"));
                    }
                }

                if (Directory.Exists(Path.Combine(".", "state", "ivul-map")))
                {
                    foreach (string file in Directory.GetFiles(Path.Combine(".", "state", "ivul-map")))
                    {
                        FileInfo fi = new FileInfo(file);
                        if (!wanted.Contains(fi.Name))
                        {
                            Utility.MyUtility.FileDelete(file);
                        }
                    }
                }
            }
            catch { }   
        }

        /// <summary>
        /// Uploads a zip holding exactly one entry: audit.s3db if present, otherwise main.s3db,
        /// otherwise an error.txt with a message. Paths are relative to the working directory, and
        /// an upload happens in every branch.
        /// </summary>
        private static void ProcessGetAuditRequest(Cmd cmd, Utility.Log log)
        {
            log.Write("Creating AUDIT zip bundle...");

            MemoryStream msZip = new MemoryStream();
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                if(File.Exists("audit.s3db"))
                {
                    zip.AddFile("audit.s3db");
                }
                else if(File.Exists("main.s3db"))
                {
                    zip.AddFile("main.s3db");
                }
                else
                {
                    string message = "Missing audit.s3db.";
                    byte[] b = Utility.MyUtility.GetBytesAscii(message);
                    MemoryStream ms = new MemoryStream(b);
                    zip.AddEntry("error.txt", ms);
                }
                zip.Save(msZip);
            }
            byte[] bytes = msZip.ToArray();

            string httpResult = CommandRunnerThread.UploadData(bytes, cmd.id, log);
            if (httpResult == "")
            {
                cmd.skipSendingResults = true;
            }
            else
            {
                cmd.result = httpResult;
            }
        }

        /// <summary>
        /// Selects the update channel by leaving at most one of four empty marker files. Each known
        /// variant deletes the other three and creates its own. Any other setupdate* text,
        /// including plain "setupdate", deletes all four. The reply is the current info string, so
        /// it shows the effect of the change.
        /// </summary>
        private static void SetUpdate(Cmd cmd, Utility.Log log, string task)
        {
            if (task == "setupdatealpha")
            {
                Utility.MyUtility.FileDelete(Version.betaFile);
                Utility.MyUtility.FileDelete(Version.internalFile);
                Utility.MyUtility.FileDelete(Version.supportFile);
                File.WriteAllText(Version.alphaFile, "");
            } else if (task == "setupdatebeta")
            {
                Utility.MyUtility.FileDelete(Version.alphaFile);
                Utility.MyUtility.FileDelete(Version.internalFile);
                Utility.MyUtility.FileDelete(Version.supportFile);
                File.WriteAllText(Version.betaFile, "");
            }
            else if (task == "setupdateinternal")
            {
                Utility.MyUtility.FileDelete(Version.alphaFile);
                Utility.MyUtility.FileDelete(Version.betaFile);
                Utility.MyUtility.FileDelete(Version.supportFile);
                File.WriteAllText(Version.internalFile, "");
            }
            else if (task == "setupdatesupport")
            {
                Utility.MyUtility.FileDelete(Version.alphaFile);
                Utility.MyUtility.FileDelete(Version.internalFile);
                Utility.MyUtility.FileDelete(Version.betaFile);
                File.WriteAllText(Version.supportFile, "");
            }
            else
            {
                Utility.MyUtility.FileDelete(Version.alphaFile);
                Utility.MyUtility.FileDelete(Version.betaFile);
                Utility.MyUtility.FileDelete(Version.internalFile);
                Utility.MyUtility.FileDelete(Version.supportFile);
            }

            cmd.result = Info.GetInfoString();
        }

        /// <summary>
        /// Sends three test emails, labelled alert, report and admin, with subjects ending 1/3, 2/3
        /// and 3/3, using SMTP settings taken from the '|' separated args. When args is absent,
        /// email stays "" and the method returns with an error before anything is sent. The port
        /// defaults to 25 and the subject defaults to one naming Work.deviceId.
        /// </summary>
        private static void TestSmtp(Cmd cmd, Utility.Log log)
        {
            try
            {
                SmtpSettings smtp = new SmtpSettings();
                string email = "";
                string from = "notify@mailer.example";
                string fromName = "";
                string subject = "";
                List<string> toList = new List<string>();
                List<string> ccList = new List<string>();
                List<string> bccList = new List<string>();
                List<string> args = new List<string>();
                if (cmd.parameters.ContainsKey("args"))
                {
                    args = new List<string>(cmd.parameters["args"].Split('|'));
                    email = Utility.MyUtility.ArgGetString(args, "-emailto", "");
                    subject = Utility.MyUtility.ArgGetString(args, "-emailsubject", "NetworkDetective SMTP Test (" + Work.deviceId + ")");

                    smtp.useCustom = Utility.MyUtility.ArgHave(args, "-usecustom");
                    smtp.server = Utility.MyUtility.ArgGetString(args, "-server", "");
                    smtp.port = Utility.MyUtility.ArgGetInt(args, "-port", 25);
                    smtp.security = Utility.MyUtility.ArgGetString(args, "-security", "");
                    smtp.username = Utility.MyUtility.ArgGetString(args, "-user", "");
                    string pwd = Utility.MyUtility.ArgGetString(args, "-pwd", "");
                    // The password arrives encrypted and is decrypted only when supplied;
                    // otherwise smtp.password keeps the value SmtpSettings starts with.
                    if (pwd != "")
                    {
                        //from UI
                        smtp.password = Utility.EncryptionUtil.DecryptFIPS(pwd);
                    }
                }

                if (email == "")
                {
                    cmd.result = "Error. No TO EMAIL was specified.";
                    return;
                }
                // The raw -emailto text is normalised into the recipient list here; the cc and bcc
                // lists stay empty for all three sends.
                toList = Utility.MyUtility.CleanupEmailToList(email);

                string body = "If you received this email, then your SMTP settings for the Network Detective Appliance '" + Work.deviceId + "' are configured properly.";

                cmd.result = "Alert email test result:" + Environment.NewLine;
                try
                {
                    // Each sender address defaults to the one used by the previous send. If only
                    // -alertfrom is given, the report and admin mails reuse it; if none is given,
                    // the initial default in from is used for all three. The display name does not
                    // carry over and falls back to "".
                    from = Utility.MyUtility.ArgGetString(args, "-alertfrom", from);
                    fromName = Utility.MyUtility.ArgGetString(args, "-alertfromname", "");
                    cmd.result += SmtpHelper.SendEmailWrapper(from, toList, ccList, bccList, subject + " 1/3", body, null, null, "", smtp, null, 1, 1000, fromName);
                }
                catch (Exception ex)
                {
                    cmd.result = "FAILED: " + ex.Message;
                }

                cmd.result += Environment.NewLine + Environment.NewLine;
                cmd.result += "Report email test result:" + Environment.NewLine;
                try
                {
                    from = Utility.MyUtility.ArgGetString(args, "-reportfrom", from);
                    fromName = Utility.MyUtility.ArgGetString(args, "-reportfromname", "");
                    cmd.result += SmtpHelper.SendEmailWrapper(from, toList, ccList, bccList, subject + " 2/3", body, null, null, "", smtp, null, 1, 1000, fromName);
                }
                catch (Exception ex)
                {
                    cmd.result = "FAILED: " + ex.Message;
                }

                cmd.result += Environment.NewLine + Environment.NewLine;
                cmd.result += "Admin email test result:" + Environment.NewLine;
                try
                {
                    from = Utility.MyUtility.ArgGetString(args, "-adminnoticefrom", from);
                    fromName = Utility.MyUtility.ArgGetString(args, "-adminnoticefromname", "");
                    cmd.result += SmtpHelper.SendEmailWrapper(from, toList, ccList, bccList, subject + " 3/3", body, null, null, "", smtp, null, 1, 1000, fromName);
                }
                catch (Exception ex)
                {
                    cmd.result = "FAILED: " + ex.Message;
                }
            }
            catch (Exception ex)
            {
                cmd.result = "FAILED: " + ex.Message;
            }
        }

        /// <summary>
        /// Asks the web service returned by Work.GetFmitNaWs for the address it sees the request
        /// coming from. An empty answer becomes a readable message, and an exception is reported
        /// with a "FAILED:" prefix.
        /// </summary>
        private static void WhatsMyIp(Cmd cmd, Utility.Log log)
        {
            try
            {
                NetworkDetectiveInspector.com.evlatro.go.fmit_na_ws naWs = Work.GetFmitNaWs();
                string ip = naWs.GetRequestorIp();

                if (ip != "")
                {
                    cmd.result = ip;
                }
                else
                {
                    cmd.result = "Unable to determine the external IP Address.";
                }
            }
            catch (Exception ex)
            {
                cmd.result = "FAILED: " + ex.Message;
            }
        }

        /// <summary>
        /// Prepares the device for removal. It optionally uninstalls the Windows product key, then
        /// disables the recovery settings and start-up of both services and stops the updater,
        /// recording each step as a result line. It finally sets Work.deprovision and returns all
        /// lines joined by newlines.
        /// </summary>
        private static void Deprovision(Cmd cmd, Utility.Log log)
        {
            try
            {
                //
                // Un-install our windows key and disable updater/pc so they don't try to restore it
                //
                List<string> result = new List<string>();
                // The product key is left alone when any of the four Work.for* modes is set;
                // result then starts empty.
                if (!Work.forEvlaTroServer && !Work.forRemoteDataCollector && !Work.forNetworkGlueCollector && !Work.forDiscoveryAgent)
                {
                    result = UninstallWindowsKey();
                }

                try  //if this "fails" we dont care we can still continue with tool removal
                {
                    // deprovision.txt is written at this point, so it holds only the key-uninstall
                    // lines and none of the service steps that follow.
                    File.WriteAllLines(Work.cwd + "\\deprovision.txt", result.ToArray());
                }
                catch { }

                //This disables recovery options
                //A sc failure alone will not restart the service, it only restores the service state after restoring file and registry changes
                //There is still attempts to write the sc failure command so this will still remove any settings that were not disabled
                try
                {
                    // Recovery options are disabled before the services are disabled and stopped.
                    // The comments above tie this to keeping recovery from restoring the service
                    // state. A throw at any step skips the remaining steps and records the
                    // exception instead.
                    log.Write("Disabling updater recovery settings...");
                    result.Add("Disabling updater recovery settings...");
                    Utility.MyUtility.DisableServiceRecoveryOptions(Work.updaterServiceName);
                    result.Add("Done.");

                    log.Write("Disabling our recovery settings...");
                    result.Add("Disabling our recovery settings...");
                    Utility.MyUtility.DisableServiceRecoveryOptions(Work.mainServiceName);
                    result.Add("Done.");

                    //No ill effect, just wasted time if it's already disabled
                    log.Write("Disabling updater...");
                    result.Add("Disabling updater...");
                    Utility.MyUtility.EnableService(Work.updaterServiceName, false);
                    result.Add("Done.");
                    log.Write("Disabling ourself...");
                    result.Add("Disabling ourself...");
                    Utility.MyUtility.EnableService(Work.mainServiceName, false);
                    result.Add("Done.");

                    log.Write("Turning off the updater...");
                    result.Add("Turning off the updater...");
                    // The updater is stopped with a 5000 timeout; the main service is disabled but
                    // not stopped here.
                    var resultx = Utility.MyUtility.ServiceStop(Work.updaterServiceName, 5000);
                    result.Add("Done.");
                }
                catch (Exception exx)
                {
                    result.Add("Deprovision Exception: " + exx.Message);
                }

                result.Add("Deprovision completed.");
                // The flag is set whether or not the service steps above threw.
                Work.deprovision = true;

                cmd.result = string.Join(System.Environment.NewLine, result.ToArray());
            }
            catch (Exception ex)
            {
                cmd.result = "FAILED: " + ex.Message;
            }
        }

        /// <summary>
        /// Runs slmgr.vbs through cscript twice and returns a log of both runs. The first run
        /// (/dlv) prints license details, and the text between "Activation ID:" and the next
        /// newline is taken as the id. An empty id ends the method with a "Failed" line and no
        /// second run. Otherwise /upk is run with that id, and its output is recorded as is and
        /// followed by a success line. Any exception adds a failure line with its message.
        /// </summary>
        public static List<string> UninstallWindowsKey()
        {
            List<string> result = new List<string>();
            try
            {
                result.Add("UTC Date: " + System.DateTime.UtcNow.ToString());
                string activationID = "";
                result.Add(System.Environment.NewLine);
                result.Add("Running slmgr to get license information...");
                using (System.Diagnostics.Process p = new System.Diagnostics.Process())
                {
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.FileName = "cscript.exe";
                    p.StartInfo.Arguments = "c:\\windows\\system32\\slmgr.vbs /dlv";
                    p.StartInfo.Verb = "runas";
                    p.Start();
                    // Standard output is read to the end before the process object is disposed,
                    // which waits for the script to finish writing; standard error is not
                    // redirected.
                    string output = p.StandardOutput.ReadToEnd().Trim();
                    result.Add(output);
                    result.Add(System.Environment.NewLine);
                    result.Add("Getting Activation ID...");
                    activationID = Utility.MyUtility.GetStringBetween(output, "Activation ID:", "\n").Trim();
                    result.Add("Activation ID: " + activationID);
                }

                if (activationID == "")
                {
                    result.Add(System.Environment.NewLine);
                    result.Add("Final Result: Failed. Could not get Activation ID.");
                    return result;
                }

                result.Add(System.Environment.NewLine);
                result.Add("Running slmgr to uninstall Activation ID...");
                using (System.Diagnostics.Process p = new System.Diagnostics.Process())
                {
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.FileName = "cscript.exe";
                    p.StartInfo.Arguments = "c:\\windows\\system32\\slmgr.vbs /upk " + activationID;
                    p.StartInfo.Verb = "runas";
                    p.Start();
                    string output = p.StandardOutput.ReadToEnd().Trim();
                    result.Add(output);
                    result.Add(System.Environment.NewLine);
                    result.Add("Final Result: Success.");
                    return result;
                }
            }
            catch (Exception ex)
            {
                result.Add(System.Environment.NewLine);
                result.Add("Final Result: Failed. " + ex.Message);
                return result;
            }
        }

        //this is to make sure the name on disk matches the name in database
        public static string GetZipFileNameFromFolder(string dir)
        {
            try
            {
                string[] zipFiles = Directory.GetFiles(dir, "*.zip");
                foreach (string fileName in zipFiles)
                {
                    return fileName;
                }
                return "";  //no .zip files found
            }
            catch { }
            return ""; //could not find it
        }

        /// <summary>
        /// Zips tmp\&lt;type&gt;, where type is the lower-cased "args" parameter, and uploads it
        /// through the log-transfer service under Work.deviceId. A missing folder means that scan
        /// type never ran. The zip name includes the command id, so concurrent requests do not
        /// share a file.
        /// </summary>
        private static void GetLastScan(Cmd cmd, Utility.Log log)
        {
            try
            {
                string type = cmd.parameters["args"].ToLower();
                string scandir = "tmp\\" + type;
                if (!Directory.Exists(scandir))
                {
                    cmd.result = "Scan type '" + type + "' was never run.";
                    return;
                }
                string file = "tmp\\" + Work.deviceId + "-lastscan-" + type + "-" + cmd.id.ToString() + ".zip";
                Utility.Zip.CompressFolder(file, scandir, true);
                // RemovePath is given the forward-slash form "tmp/<type>" while the folder was
                // named with backslashes.
                Utility.Zip.RemovePath(file, "tmp/" + type);
                if (!File.Exists(file))
                {
                    cmd.result = "No zip file found for given scan type (" + type + ").";
                }
                else
                {
                    //Send it to the log-transfer service
                    byte[] buffer = File.ReadAllBytes(file);
                    NetworkDetectiveInspector.LogTransferService.LogTransferClient transferClient = Work.GetLogTransferClient();
                    transferClient.PutLog(Work.deviceId, buffer);
                    cmd.result = "Zip uploaded.";
                }
                // The temporary zip is deleted after both the upload and the "not found" branch.
                // An exception thrown before this line skips the delete and reports the exception
                // text as the result.
                Utility.MyUtility.FileDelete(file);
            }
            catch (Exception ex)
            {
                cmd.result = ex.Message;
            }
        }

        //this is tied in to the NetworkGlueAgent
        //dont refactor this... the agent is directly expecting this text format so if you improve this
        //be sure to update the agent and add some backwards compatibility... if there is any
        private static void ProcessGlueInfo(Cmd cmd, Utility.Log log)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("computername=" + System.Environment.MachineName.ToUpper());

                List<Utility.Network.IpData> ipList = Utility.Network.NetUtilities.GetIpDataForLocalMachine();
                foreach (Utility.Network.IpData ipData in ipList)
                {
                    if (ipData.iprange == null)
                    {
                        continue;
                    }
                    if (ipData.iprange.Start.ToString().StartsWith("169.254.") || ipData.iprange.Start.ToString().StartsWith("127.0.0"))
                    {
                        continue;
                    }
                    sb.AppendLine(string.Format("ip={0},{1},{2}-{3}", ipData.ip, ipData.netmask, ipData.iprange.Start, ipData.iprange.End));
                }

                string domain = "";
                string workgroup = "";
                try
                {
                    System.Management.ManagementScope mScope = new System.Management.ManagementScope();
                    System.Management.ObjectQuery oQuery = new System.Management.ObjectQuery("select domain,workgroup from Win32_ComputerSystem");

                    System.Management.ManagementObjectSearcher mSearcher = new System.Management.ManagementObjectSearcher(mScope, oQuery);
                    //ManagementObjectSearcher.ctor takes an options so set connection options on the options object. 
                    //e.g. specify Credentials and Timeout are connection options.
                    mSearcher.Options.Timeout = new TimeSpan(0, 0, 30);
                    System.Management.ManagementObjectCollection mCollection = mSearcher.Get();
                    // Win32_ComputerSystem normally returns one object. If several came back, the
                    // last one's values would be kept, and a failure on one object leaves the
                    // earlier values.
                    foreach (System.Management.ManagementObject mObject in mCollection)
                    {
                        try
                        {
                            domain = Utility.MyUtility.GetProperty(mObject, "Domain", "").ToLower();
                            workgroup = Utility.MyUtility.GetProperty(mObject, "Workgroup", "");
                        }
                        catch { }
                    }
                }
                catch { }
                // domain and workgroup lines are always emitted, with empty values when the query
                // failed.
                sb.AppendLine(string.Format("domain={0}", domain));
                sb.AppendLine(string.Format("workgroup={0}", workgroup));

                try
                {
                    // main.cfg is appended verbatim after trimming, so its own lines become part
                    // of this key=value output.
                    string c = System.IO.File.ReadAllText("main.cfg").Trim();
                    sb.AppendLine(c);
                }
                catch { }

                try
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{3AA0C710-C4DF-4C02-84F5-DF8AFCF76631}");
                    if (key != null)
                    {
                        object x = key.GetValue("InstallDate");
                        if (x != null)
                        {
                            string y = x.ToString();
                            if (!string.IsNullOrEmpty(y))
                            {
                                sb.AppendLine(string.Format("installdate={0}", y));
                            }
                        }
                    }
                }
                catch { }

                cmd.result = sb.ToString();
            }
            catch (Exception ex)
            {
                cmd.result = "Error: " + ex.ToString();
            }
        }

        /// <summary>
        /// Checks each backup server listed under "-unitrends" in the args. Each entry has the form
        /// user@url=encryptedPassword. The reply has one line per distinct server:
        /// "user|||url|||Success", or "user|||url|||Failed. message|||full error" with line breaks
        /// flattened to spaces. An exception in one entry is logged and the next entry is still
        /// tried.
        /// </summary>
        public static void TestUnitrends(Cmd cmd, Utility.Log log)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                List<string> cachedList = new List<string>();
                List<string> cmdArgs = new List<string>(cmd.parameters["args"].Split('|'));
                List<string> unitrendsList = Utility.MyUtility.ArgGetList(cmdArgs, "-unitrends");
                NetworkDetectiveInspector.Unitrends.UnitrendsCollection ud = new Unitrends.UnitrendsCollection();
                ud.ServerHelpers = new List<UnitrendsUtil.UnitrendsHelper>();

                foreach (string line in unitrendsList)
                {
                    try
                    {
                        //read encrypted pw and decrypt it
                        string enc = Utility.MyUtility.GetStringAfter(line, "=");
                        string cred = Utility.MyUtility.GetStringBefore(line, "=");

                        string[] puParts = cred.Split('@');
                        string user = puParts[0];
                        string url = puParts[puParts.Length - 1];

                        //in case the email address has a @
                        if (puParts.Length > 2)
                        {
                            user = puParts[0];
                            for (int i = 1; i < puParts.Length - 1; i++)
                            {
                                user = user + "@";
                                user = user + puParts[i];
                            }
                        }

                        // The duplicate key is url + user + encrypted text, so the same login
                        // listed twice is queried once; a repeat contributes only the blank line
                        // added after each entry.
                        string credSet = url + user + enc;
                        if (!cachedList.Contains(credSet)) //dont process duplicates
                        {
                            sb.Append(string.Format("{0}|||{1}|||", user, url));
                            log.Write("Getting Unitrends Backup data from server (" + user + "@" + url + ")...");
                            // The password is decrypted only when the helper is built; the key and
                            // the logged text use the encrypted form or no password.
                            UnitrendsUtil.UnitrendsHelper h = new UnitrendsUtil.UnitrendsHelper(user, Utility.EncryptionUtil.DecryptFIPS(enc), url);

                            cachedList.Add(credSet);
                            ud.ServerHelpers.Add(h);
                            h.GetBackups();
                            if (h.LastErrorFull == "")
                            {
                                log.Write("Success.");
                                sb.AppendLine("Success");
                            }
                            else
                            {
                                log.Write("Failed. " + h.LastErrorFull.Trim());
                                //used by scan host testing
                                sb.Append("Failed. " + h.LastErrorMessage.Replace("\r", "").Replace("\n", " ").Trim());
                                sb.AppendLine("|||" + h.LastErrorFull.Replace("\r", "").Replace("\n", " ").Trim());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Write(ex.ToString());
                    }
                    sb.AppendLine();
                }
                cmd.result = sb.ToString();
            }
            catch (Exception ex)
            {
                log.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Sets the TORLATIX feature both on disk and in memory. Args are split on '|' and
        /// lower-cased. Any piece equal to "yes" or "true" creates the empty marker file and sets
        /// Version.useTorlatix; anything else, including empty args, deletes the file and clears
        /// the flag. A missing "args" key throws and is only logged, leaving cmd.result unset.
        /// </summary>
        public static void UseTorlaTix(Cmd cmd, Utility.Log log)
        {
            try
            {
                List<string> cmdArgs = new List<string>(cmd.parameters["args"].Split('|')).ConvertAll(d => d.ToLower());
                if (cmdArgs.Contains("yes") || cmdArgs.Contains("true"))
                {
                    File.WriteAllText(Version.torlatixFile, "");
                    cmd.result = "TORLATIX has been enabled.";
                    Work.LogWrapper(cmd.result);
                    Version.useTorlatix = true;
                }
                else
                {
                    Utility.MyUtility.FileDelete(Version.torlatixFile);
                    cmd.result = "TORLATIX has been disabled.";
                    Work.LogWrapper(cmd.result);
                    Version.useTorlatix = false;
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Same on/off rule as UseTorlaTix, applied to the GVM10 marker file and Version.useGvm10:
        /// "yes" or "true" in any case enables, anything else disables.
        /// </summary>
        public static void UseGvm10(Cmd cmd, Utility.Log log)
        {
            try
            {
                List<string> cmdArgs = new List<string>(cmd.parameters["args"].Split('|')).ConvertAll(d => d.ToLower());
                if (cmdArgs.Contains("yes") || cmdArgs.Contains("true"))
                {
                    File.WriteAllText(Version.gvm10File, "");
                    cmd.result = "GVM10 has been enabled.";
                    Work.LogWrapper(cmd.result);
                    Version.useGvm10 = true;
                }
                else
                {
                    Utility.MyUtility.FileDelete(Version.gvm10File);
                    cmd.result = "GVM10 has been disabled.";
                    Work.LogWrapper(cmd.result);
                    Version.useGvm10 = false;
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Runs an SNMP query with the lower-cased args. If the helper reports parse errors, they
        /// are listed and no query runs. Otherwise -method "get" does a get and any other value, or
        /// none, does a walk. Each returned pair is printed as "key = value" on its own line.
        /// </summary>
        public static void Snmp(Cmd cmd, Utility.Log log)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                List<string> cmdArgs = new List<string>(cmd.parameters["args"].Split('|')).ConvertAll(d => d.ToLower());

                PelmevanSnmp.PelmevanSnmpHelper snmpHelper = new PelmevanSnmp.PelmevanSnmpHelper(cmdArgs, false);
                if (snmpHelper.parseErrors.Count > 0)
                {
                    sb.AppendLine("Invalid command line options. Correct the following:");
                    foreach(string line in snmpHelper.parseErrors)
                    {
                        sb.AppendLine("  " + line);
                    }
                }
                else
                {
                    string method = Utility.MyUtility.ArgGetString(cmdArgs, "-method" , "walk");
                    if (method == "get")
                    {
                        snmpHelper.SnmpGet(); 
                    } else
                    {
                        snmpHelper.SnmpWalk();
                    }

                    foreach (var _item in snmpHelper.data)
                    {
                        sb.AppendLine(string.Format("{0} = {1}", _item.Key, _item.Value));
                    }
                }

                cmd.result = sb.ToString();
            }
            catch (Exception ex)
            {
                log.Write(ex.ToString());
                cmd.result = ex.ToString();
            }
        }

        /// <summary>
        /// Adds the name of every folder directly under the repository to siteList and sets
        /// newestSite to the one with the latest UTC write time. lastWrite starts at DateTime's
        /// default value, so the first folder always wins unless a later one is newer. On a tie the
        /// earlier folder is kept. With no folders newestSite keeps its incoming value.
        /// </summary>
        public static void GetSitesFromRepository(ref string newestSite, List<string> siteList)
        {
            //
            //Use the newest "site" as default site (if no site specified)
            //
            try
            {
                DateTime lastWrite = new DateTime();
                foreach (string subdir in Directory.GetDirectories(Work.repositoryBase))
                {
                    DirectoryInfo di = new DirectoryInfo(subdir);
                    siteList.Add(di.Name);
                    if (di.LastWriteTimeUtc > lastWrite)
                    {
                        newestSite = di.Name;
                        lastWrite = di.LastWriteTimeUtc;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Collects up to lastHowMany alert folders for a site, newest first. Only folders under
        /// &lt;site&gt;\alerts whose names parse as integers are kept, sorted numerically. Folders
        /// "3", "12", "7" and "x" with lastHowMany 2 give 12 then 7. The count check runs after
        /// each add, so a value of 0 or less still returns one folder. A duplicate numeric name
        /// such as "07" next to "7" throws on Add, and the catch then leaves dirList empty.
        /// </summary>
        public static void GetLastAlertFoldersForSiteFromRepository(string site, List<string> dirList, int lastHowMany)
        {
            try
            {
                string subfolder = Path.Combine(Work.repositoryBase, site) + @"\alerts";
                if (!Directory.Exists(subfolder))
                {
                    return;
                }
                SortedDictionary<int, string> numSortedAlertDirs = new SortedDictionary<int, string>();
                foreach (String dir in Directory.GetDirectories(subfolder))
                {
                    DirectoryInfo di = new DirectoryInfo(dir);
                    int numDirName = 0;
                    if (int.TryParse(di.Name, out numDirName))
                    {
                        numSortedAlertDirs.Add(numDirName, dir);
                    }
                }

                int countx = 0;
                foreach (string dir in numSortedAlertDirs.Values.Reverse())
                {
                    dirList.Add(dir);

                    if (++countx >= lastHowMany)
                    {
                        break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Uploads a zip of the latest alert folders for a site, plus the previous daily or weekly
        /// alerting scan folders. Args (all optional keys in '|' separated args): count defaults to
        /// 10, site to the newest repository site, and type to "daily". The tmp path built here is
        /// only deleted, before and after the work.
        /// </summary>
        public static void GetAlertBundle(Cmd cmd, Utility.Log log, int threadId)
        {
            string file = "tmp\\" + Work.deviceId + "-alertbundle-" + cmd.id.ToString() + ".zip";
            try
            {
                //site="" will default to newest site
                //count=10 is default
                List<string> args = new List<string>(cmd.parameters["args"].Split('|'));
                int alertCount = Utility.MyUtility.ArgGetInt(args, "count", 10);
                string site = Utility.MyUtility.ArgGetString(args, "site", "");
                string type = Utility.MyUtility.ArgGetString(args, "type", "daily");

                string newestSite = "";
                List<string> siteList = new List<string>();
                GetSitesFromRepository(ref newestSite, siteList);

                //use site specified
                if (site != "")
                {
                    string sitedir = Path.Combine(Work.repositoryBase, site);
                    //in repo
                    if (!Directory.Exists(sitedir))
                    {
                        cmd.result = "Requested site '" + site + "' not found in repository.";
                        return;
                    }
                    //with alerts
                    if (!Directory.Exists(sitedir + @"\alerts"))
                    {
                        cmd.result = "Requested site '" + site + "' has no alerts in repository.";
                        return;
                    }
                    newestSite = site;
                }

                if (newestSite == "")
                {
                    cmd.result = "No sites found in repository.";
                    return;
                }

                List<string> lastAlertDirs = new List<string>();
                GetLastAlertFoldersForSiteFromRepository(newestSite, lastAlertDirs, alertCount);

                if (lastAlertDirs.Count < 1)
                {
                    cmd.result = "No alerts found in repository for site '" + newestSite + "'.";
                    return;
                }

                //zip and upload it
                log.Write("Creating zip bundle...");

                Utility.MyUtility.FileDelete(file, 2000);
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    foreach (string dir in lastAlertDirs)
                    {
                        try
                        {
                            // The archive folder name is the first segment after "\alerts\", which
                            // is the numeric alert folder. For "C:\repo\siteA\alerts\42" it is
                            // "42", so the drive and site path are not stored.
                            string zipfolder = Utility.MyUtility.GetStringAfter(dir, @"\alerts\"); //skips leading drive letter
                            string[] zipfolderparts = zipfolder.Split('\\');
                            zipfolder = zipfolderparts[0];
                            zip.AddDirectory(dir, zipfolder);
                        }
                        catch (Exception ex)
                        {
                            log.Write("Exception: " + ex.Message);
                        }
                    }

                    // "no scans" skips the scan folders. "weekly" adds the two weekly folders, and
                    // any other type value is treated as daily. Each folder is added only if it
                    // exists.
                    if (type != "no scans")
                    {
                        string siteFolder = Path.Combine(Work.repositoryBase, newestSite) + @"\scans";
                        if (type == "weekly")
                        {
                            string prevFolder = "previous-alerting-weekly";
                            string prevFolderPath = Path.Combine(siteFolder, prevFolder);
                            if (Directory.Exists(prevFolderPath))
                            {
                                zip.AddDirectory(prevFolderPath, prevFolder);
                            }
                            prevFolder = "previous-alerting-weekly2";
                            prevFolderPath = Path.Combine(siteFolder, prevFolder);
                            if (Directory.Exists(prevFolderPath))
                            {
                                zip.AddDirectory(prevFolderPath, prevFolder);
                            }
                        }
                        else //daily
                        {
                            string prevFolder = "previous-alerting-daily";
                            string prevFolderPath = Path.Combine(siteFolder, prevFolder);
                            if (Directory.Exists(prevFolderPath))
                            {
                                zip.AddDirectory(prevFolderPath, prevFolder);
                            }
                            prevFolder = "previous-alerting-daily2";
                            prevFolderPath = Path.Combine(siteFolder, prevFolder);
                            if (Directory.Exists(prevFolderPath))
                            {
                                zip.AddDirectory(prevFolderPath, prevFolder);
                            }
                        }
                    }

                    MemoryStream msZip = new MemoryStream();
                    zip.Save(msZip);
                    byte[] bytes = msZip.ToArray();
                    NetworkDetectiveInspector.LogTransferService.LogTransferClient transferClient = Work.GetLogTransferClient();
                    // The bundle goes to the log-transfer service under Work.deviceId, not through
                    // UploadData, so the reply is the fixed "uploaded" text.
                    transferClient.PutLog(Work.deviceId, bytes);
                    cmd.result = "Alert bundle (" + type + ") uploaded.";
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.ToString());
                cmd.result = ex.ToString();
            }
            Utility.MyUtility.FileDelete(file);
        }

        /// <summary>
        /// Re-runs the last collection of a given type. It copies tmp\&lt;type&gt;\collection.txt
        /// into state\collection.txt, deletes the tmp folder and sets forceRunLastFromState so the
        /// tasks thread picks it up. It refuses when the folder or file is missing, or while
        /// CollectionRunnerThread.scanRunning is non-empty.
        /// </summary>
        private static void RunLastScan(Cmd cmd, Utility.Log log)
        {
            try
            {
                string type = cmd.parameters["args"].ToLower();
                string scandir = System.IO.Path.Combine("tmp", type);
                if (!Directory.Exists(scandir))
                {
                    cmd.result = "Scan type '" + type + "' was never run.";
                    return;
                }
                string srcFile = System.IO.Path.Combine(scandir, "collection.txt");
                if (!File.Exists(srcFile))
                {
                    cmd.result = "Collection file was not found.";
                    return;
                }
                if (NetworkDetectiveInspector.Threads.CollectionRunner.CollectionRunnerThread.scanRunning != "")
                {
                    cmd.result = "A scan is currently in progress. Request denied.";
                    return;
                }

                //make sure state folder exists... then copy the file and trigger it to run
                Utility.MyUtility.CopyFile(srcFile, @"state\collection.txt");
                // The scan folder is removed after the copy, so a later getlastscan or runlastscan
                // for this type reports that it was never run until a new scan recreates it.
                Utility.MyUtility.DeleteDir(scandir, 2000);
                NetworkDetectiveInspector.Threads.Tasks.TasksThread.forceRunLastFromState = true;

                cmd.result = "Run last scan (" + type + ") has been initiated.";
            }
            catch (Exception ex)
            {
                cmd.result = ex.Message;
            }
        }

        /// <summary>
        /// Deletes every *.config file directly in folder and returns how many delete calls
        /// returned without throwing. A missing folder makes GetFiles throw, which is swallowed and
        /// returns 0.
        /// </summary>
        private static int ClearConfigFolder(string folder)
        {
            int deleted = 0;
            try
            {
                
                foreach (string file in Directory.GetFiles(folder, "*.config"))
                {
                    
                    try
                    {
                        Utility.MyUtility.FileDelete(file);
                        deleted += 1;
                    }
                    catch { }
                }
            }
            catch { }
            return deleted;
        }

        /// <summary>
        /// Empties the alerter and reporter queue folders of their .config files and reports one
        /// count per folder.
        /// </summary>
        private static void ClearAll(Cmd cmd, Utility.Log log)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                int filesDeleted = ClearConfigFolder(@"tmp\alerter\queue");
                sb.AppendLine("Alert Configs Cleared: " + filesDeleted.ToString());

                filesDeleted = ClearConfigFolder(@"tmp\reporter\queue");
                sb.AppendLine("Report Configs Cleared: " + filesDeleted.ToString());

                cmd.result = sb.ToString();
            }
            catch (Exception ex)
            {
                cmd.result = ex.Message;
            }
        }

        /// <summary>
        /// Only sets Work.restartMainService and replies; this method does not restart anything
        /// itself.
        /// </summary>
        public static void RestartMainService(Cmd cmd, Utility.Log log)
        {
            try
            {
                log.Write("Main Service restart received.");
                cmd.result = "Main Service restart received.";
                Work.restartMainService = true;
            }
            catch (Exception ex)
            {
                cmd.result = ex.Message;
            }
        }

        /// <summary>
        /// Stops the updater service, waits two seconds, then starts it, each with a 5000 timeout.
        /// The reply text is the same whatever ServiceStop and ServiceStart return; only an
        /// exception changes it.
        /// </summary>
        public static void RestartUpdaterService(Cmd cmd, Utility.Log log)
        {
            try
            {
                string result = Utility.MyUtility.ServiceStop(Work.updaterServiceName, 5000);
                System.Threading.Thread.Sleep(2000);
                result = Utility.MyUtility.ServiceStart(Work.updaterServiceName, 5000);
                log.Write("Updater Service restart received.");
                cmd.result = "Updater Service restart received.";
            }
            catch (Exception ex)
            {
                cmd.result = ex.Message;
            }
        }

        //reboots the device once your jobs are finished
        public static void Reboot(Cmd cmd, Utility.Log log)
        {
            try
            {
                log.Write("Reboot rquest received.");
                cmd.result = "Reboot rquest received.";
                Work.reboot = true;
            }
            catch (Exception ex)
            {
                cmd.result = ex.Message;
            }
        }

        /// <summary>
        /// Reports version and update settings from Work.GetStatusUpdateInfo as newline-separated
        /// lines, then sets AutoUpdaterThread.forceCheck. The report therefore reflects the state
        /// before that check runs. "Update Data Only" is always printed as True.
        /// </summary>
        public static void CheckUpToDate(Cmd cmd, Utility.Log log)
        {
            UpdateInfo updateInfo = new UpdateInfo();
            Work.GetStatusUpdateInfo(updateInfo);
            cmd.result = "Appliance Version: " + updateInfo.applianceVersion + Environment.NewLine;
            cmd.result += "Available Version: " + updateInfo.availableVersion + Environment.NewLine;
            cmd.result += "Up-to-date: " + updateInfo.upToDate + Environment.NewLine;
            cmd.result += "Auto Update Enabled: " + updateInfo.autoUpdateEnabled + Environment.NewLine;
            cmd.result += "Update Site: " + updateInfo.updateSite + Environment.NewLine;
            cmd.result += "Update Data Only: " + true;

            NetworkDetectiveInspector.Threads.AutoUpdater.AutoUpdaterThread.forceCheck = true;
        }

        public static void ClearFileCache(Cmd cmd, Utility.Log log)
        {
            // The reply reports the row count returned by Audit.ClearFileCache.
            int rows = NetworkDetectiveInspector.Audit.ClearFileCache();
            cmd.result = "File cache cleared in database (rows: " + rows.ToString() + ").";
        }

        /// <summary>
        /// "setwsinternal" creates the empty internalWsFile marker; any other setws* text deletes
        /// it. Either way Work.restartMainService is set, and the reply is the restart message.
        /// </summary>
        private static void SetWs(Cmd cmd, Utility.Log log, string task)
        {
            if (task == "setwsinternal")
            {
                File.WriteAllText(Version.internalWsFile, "");
            }
            else
            {                
                Utility.MyUtility.FileDelete(Version.internalWsFile);
            }

            cmd.result = Info.GetInfoString();
            log.Write("WS location changed. Restarting the Main Service.");
            cmd.result = "WS location changed. Restarting the Main Service.";
            Work.restartMainService = true;
        }
    }
}
