/*
 * Downloads a file for the command's id through the scan transfer client and routes it by its
 * filename parameter. Configuration files get the command and site parameters spliced in and are
 * queued as <id>.config in a tmp queue folder. Zip archives are extracted into the site's current
 * scans folder in the repository. Every write happens under Work.repositoryLock, which other
 * commands that touch the repository also take. Outcomes go back on the command object, and for
 * the two zip cases result sending is skipped.
 */
using System;
using System.Text;
using System.IO;
using NetworkDetectiveInspector.ScanTransferService;
using Utility;
using System.Web;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class FileToInspector
    {
        public static void Run(Cmd cmd, Log log, int threadId)
        {
            try
            {
                string scanId = cmd.id.ToString();
                string filename = "";
                if (cmd.parameters.ContainsKey("filename")) filename = cmd.parameters["filename"];

                string siteName = "";
                if (cmd.parameters.ContainsKey("sitename")) siteName = cmd.parameters["sitename"];

                log.Write("Downloading file...");
                byte[] b = null;
                
                ScanTransferClient stc = new ScanTransferClient();
                // GetScan takes both arguments by ref, so a copy of the id is passed and scanId,
                // which later names the queued file, keeps its value whatever the call writes
                // back.
                string scanIdCopy = scanId;
                stc.GetScan(ref scanIdCopy, ref b);

                // A null buffer means nothing was downloaded. An empty but non-null array still
                // goes through the routing below.
                if (b != null)
                {
                    

                    log.Write("Filename: " + filename);
                    log.Write("Byte Count: " + b.Length.ToString());

                    // Matching uses ToLower, so ReportSchedule.config and reportschedule.config
                    // take the same branch, but only the bare name matches, not one with a folder
                    // in front.
                    if (filename.ToLower() == "reportschedule.config")
                    {
                        log.Write("File for: Reporting");
                        
                        // The closing tag marks where the extra parameter blocks are spliced in.
                        // If the tag is absent, the config text is queued as downloaded.
                        string cfgString = AddExtraParamsToConfig(cmd, b, "</ScheduledReport>");

                        lock (Work.repositoryLock)
                        {
                            // The queue path is relative, so it resolves against the process's
                            // current directory. The folder is created on first use.
                            if (Directory.Exists(reportQueue) == false)
                            {
                                MyUtility.CreateDir(reportQueue, 2000);
                            }
                            // Naming the queued file after the command id
                            // (tmp\reporter\queue\1234.config for id 1234) means a repeated
                            // command with the same id overwrites its earlier request.
                            string queuedFile = reportQueue + @"\" + scanId + ".config";
                            
                            File.WriteAllText(queuedFile, cfgString);
                        }

                        cmd.result = "Requested";
                    }
                    else if (filename.ToLower() == "alert.config")
                    {
                        log.Write("File for: Alerting");

                        // Alert configs use their own closing tag and are queued in the alerter
                        // folder rather than the reporter one.
                        string cfgString = AddExtraParamsToConfig(cmd, b, "</PlusAlerts>");

                        lock (Work.repositoryLock)
                        {
                            if (Directory.Exists(alertQueue) == false)
                            {
                                MyUtility.CreateDir(alertQueue, 2000);
                            }
                            string queuedFile = alertQueue + @"\" + scanId + ".config";
                            File.WriteAllText(queuedFile, cfgString);
                        }

                        cmd.result = "Requested";

                    }
                    else if (filename.ToLower() == "exportticket.config" || filename.ToLower() == "exportconfiguration.config" || filename.ToLower() == "exportcontacts.config")
                    {
                        // The three export configs share one branch and use the same closing tag
                        // as report schedules.
                        log.Write("File for: Exporting");
                        
                        string cfgString = AddExtraParamsToConfig(cmd, b, "</ScheduledReport>");

                        lock (Work.repositoryLock)
                        {
                            if (Directory.Exists(exportQueue) == false)
                            {
                                MyUtility.CreateDir(exportQueue, 2000);
                            }
                            string queuedFile = exportQueue + @"\" + scanId + ".config";
                            
                            File.WriteAllText(queuedFile, cfgString);
                        }

                        cmd.result = "Requested";
                    }


                    else if (filename.ToLower() == "assessmentfiles.zip")
                    {
                        log.Write("File for: Assessment");
                        // The log lines on either side of the lock show how long this command
                        // waited for another holder of the repository lock.
                        log.Write("Waiting on repository lock...");
                        
                        lock (Work.repositoryLock)
                        {
                            log.Write("Got repository lock.");

                            try
                            {
                                // The site name is appended directly to repositoryBase. For a base
                                // of C:\repo\ and site SiteA the folder is
                                // C:\repo\SiteA\scans\current, and an empty site name gives
                                // C:\repo\scans\current.
                                string currentScansFolder = Work.repositoryBase + siteName + @"\scans\current";
                                log.Write("Current Scans Folder: " + currentScansFolder);
                                // The check runs before anything is created or extracted. A site
                                // name that resolves outside the repository throws here, and the
                                // catch below only logs it.
                                if (!IsInsideRepository(currentScansFolder))
                                {
                                    throw new ArgumentException("Invalid site name: " + siteName);
                                }
                                if (Directory.Exists(currentScansFolder) == false)
                                {
                                    MyUtility.CreateDir(currentScansFolder, 2000);
                                }

                                
                                
                                log.Write("Extracting zip file...");
                                // Unlike the sync branch, the existing folder is not deleted
                                // first, so files already there stay alongside whatever the
                                // archive brings.
                                Zip.Extract(b, currentScansFolder);
                            }
                            catch (Exception ex)
                            {
                                // Errors in this block are only logged: nothing is added to
                                // errorList, and the command still ends with results skipped.
                                log.Write(ex.Message);
                            }
                        }
                        // This is set even when extraction failed, so the backend gets no result
                        // text for this command.
                        cmd.skipSendingResults = true;
                    }
                    else if (filename.ToLower() == "syncscans.zip")
                    {
                        log.Write("File for: Sync Scans");
                        log.Write("Waiting on repository lock...");

                        lock (Work.repositoryLock)
                        {
                            log.Write("Got repository lock.");

                            try
                            {
                                string currentScansFolder = Work.repositoryBase + siteName + @"\scans\current";
                                log.Write("Current Scans Folder: " + currentScansFolder);
                                if (!IsInsideRepository(currentScansFolder))
                                {
                                    throw new ArgumentException("Invalid site name: " + siteName);
                                }
                                if (Directory.Exists(currentScansFolder))
                                {
                                    //delete the folder if it exists so our CURRENT scans can truly be synced.
                                    MyUtility.DeleteDir(currentScansFolder);
                                    // The two-second wait happens while the repository lock is
                                    // still held, so every other user of that lock is delayed as
                                    // well.
                                    System.Threading.Thread.Sleep(2000);
                                }
                                // The folder is recreated unconditionally. After the delete
                                // succeeds, it holds only what the archive extracts.
                                MyUtility.CreateDir(currentScansFolder, 2000);
                                log.Write("Extracting zip file...");
                                Zip.Extract(b, currentScansFolder);
                            }
                            catch (Exception ex)
                            {
                                log.Write(ex.Message);
                            }
                        }
                        cmd.skipSendingResults = true;
                    }

                    else
                    {
                        // Unrecognised file names end the command with this text as its result,
                        // and nothing is written.
                        cmd.result = "Not sure what the file is related to.";
                    }
                }
                else
                {
                    cmd.result = "No bytes to be downloaded.";
                }



            }
            catch (Exception ex)
            {
                // Failures outside the zip blocks both set the result text and add to errorList.
                // WorkerThread later replaces the result with the joined errors.
                cmd.result = ex.Message;
                cmd.errorList.Add(ex.Message);
            }
        }

        /// <summary>
        /// The queue folders are relative to the working directory, and reportQueue and exportQueue
        /// hold the same path.
        /// </summary>
        private static string reportQueue = @"tmp\reporter\queue";
        private static string alertQueue = @"tmp\alerter\queue";
        private static string exportQueue = @"tmp\reporter\queue";

        /// <summary>
        /// Resolves both paths with Path.GetFullPath, which collapses .. segments, and ends each
        /// with exactly one backslash before a case-insensitive prefix test. With base C:\repo,
        /// site ..\other gives C:\other\scans\current\, which fails. The trailing backslash stops
        /// C:\repo2\ from counting as inside C:\repo\.
        /// </summary>
        private static bool IsInsideRepository(string folder)
        {
            string baseFolder = Path.GetFullPath(Work.repositoryBase + @"\").TrimEnd('\\') + @"\";
            string target = Path.GetFullPath(folder).TrimEnd('\\') + @"\";
            return target.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Decodes the bytes as UTF-8, cuts the text at the first occurrence of endingHtmlTag,
        /// appends a TaskCmdParams block and a TaskSiteParams block with one element per parameter,
        /// then puts the closing tag back. Values are HTML-encoded, but keys are used unchanged as
        /// element names. If an exception occurs, the text built so far is returned as it stands.
        /// </summary>
        private static string AddExtraParamsToConfig(Cmd cmd, byte[] bytes, string endingHtmlTag)
        {
            string config = System.Text.Encoding.UTF8.GetString(bytes);
            
            try
            {
                //we want to include cmd.parameters and cmd.siteParameters (need to export it as "<TaskParams><param1>value1</param1></TaskParams>") WHERE TaskParams is the element, param1 is the name of a cmd.parameter and value1 is the value of that cmd.parameter
                int endingTagIndex = config.IndexOf(endingHtmlTag);
                // The test is > 0, so a tag that is not found (-1) or sits at index 0 leaves the
                // config untouched. For "<ScheduledReport><X/></ScheduledReport>", everything
                // before the closing tag is kept and the blocks go in just before it.
                if (endingTagIndex > 0)
                {
                    config = config.Substring(0, endingTagIndex);
                    //task cmd params
                    config = config + "  <TaskCmdParams>" + Environment.NewLine;
                    if (cmd.siteParameters != null)
                    {
                        foreach (var item in cmd.parameters)
                        {
                            config = config + "    <" + item.Key + ">" + HttpUtility.HtmlEncode(item.Value) + "</" + item.Key + ">" + Environment.NewLine;
                        }
                    }
                    config = config + "  </TaskCmdParams>" + Environment.NewLine;


                    //task site params
                    config = config + "  <TaskSiteParams>" + Environment.NewLine;
                    if (cmd.siteParameters != null)
                    {
                        foreach (var item in cmd.siteParameters)
                        {
                            // HtmlEncode escapes characters such as < and & in values, so a&b is
                            // written as a&amp;b and stays text inside the element.
                            config = config + "    <" + item.Key + ">" + HttpUtility.HtmlEncode(item.Value) + "</" + item.Key + ">" + Environment.NewLine;
                        }
                    }
                    config = config + "  </TaskSiteParams>" + Environment.NewLine;

                    // Only the closing tag is re-added. Anything that followed the first closing
                    // tag in the downloaded text is dropped.
                    config = config + endingHtmlTag;
                }
            }
            catch
            {
            }
            return config;

        }

    }
}
