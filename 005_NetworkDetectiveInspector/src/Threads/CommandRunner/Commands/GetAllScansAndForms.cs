/*
 * Packs the files of a site's current and previous-reporting scan folders into one in-memory zip,
 * under the entry folders current and previous, and uploads it for the command's id. All of this
 * runs under Work.repositoryLock, so other commands taking that lock cannot change the folders
 * mid-bundle. The id returned by the upload becomes the result. When the returned id is empty,
 * result sending is skipped instead.
 */
using System;
using System.Linq;
using System.IO;
using Ionic.Zip;
using Utility;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    public static class GetAllScansAndForms
    {
        public static void Run(Cmd cmd, Log log, string threadId)
        {
            try
            {
                string scanId = cmd.id.ToString();
                
                log.Write("Waiting on repository lock...");
                lock (Work.repositoryLock)
                {
                    log.Write("Got repository lock.");

                    log.Write("Creating zip bundle...");
                    string tmpZipFile = "tmp\\getallscansandforms-" + threadId+ ".zip";
                    if (File.Exists(tmpZipFile))
                    {
                        MyUtility.FileDelete(tmpZipFile);
                        System.Threading.Thread.Sleep(2000);
                    }

                    string siteName = "";
                    if (cmd.parameters.ContainsKey("sitename")) siteName = cmd.parameters["sitename"];

                    // Both folders are built by plain concatenation with the site name, and both
                    // must pass the repository check before any file is read.
                    string currentFolder = Work.repositoryBase + siteName + @"\scans\current";
                    string previousFolder = Work.repositoryBase + siteName + @"\scans\previous-reporting";
                    if (!IsInsideRepository(currentFolder) || !IsInsideRepository(previousFolder))
                    {
                        throw new ArgumentException("Invalid site name: " + siteName);
                    }

                    using (ZipFile zip = new ZipFile())
                    {
                        //scans in current folder
                        if (Directory.Exists(currentFolder))
                        {
                            // Only top-level files are added, and subfolders are not walked. A
                            // file that cannot be added is logged and skipped, so the rest still
                            // go in.
                            foreach (string file in Directory.GetFiles(currentFolder))
                            {
                                try
                                {
                                    zip.AddFile(file, "current");
                                }
                                catch (Exception ex)
                                {
                                    log.Write("Exception: " + ex.Message);
                                }
                            }
                        }

                        //scans in previous-reporting folder
                        if (Directory.Exists(previousFolder))
                        {
                            foreach (string file in Directory.GetFiles(previousFolder))
                            {
                                try
                                {
                                    // Files from previous-reporting go under the entry folder
                                    // previous, so a file with the same name in both folders gives
                                    // two distinct archive entries.
                                    zip.AddFile(file, "previous");
                                }
                                catch (Exception ex)
                                {
                                    log.Write("Exception: " + ex.Message);
                                }
                            }
                        }

                        // The whole archive is held in memory as one byte array for the upload.
                        MemoryStream ms = new MemoryStream();
                        zip.Save(ms);
                        byte[] uploadbytes = ms.ToArray();

                        string scanIdSent = CommandRunnerThread.UploadData(uploadbytes, cmd.id, log);
                        // An empty string from UploadData leads to no result being sent at all
                        // rather than an empty result.
                        if (scanIdSent == "")
                        {
                            
                            cmd.skipSendingResults = true;
                        }
                        else
                        {
                            cmd.result = scanIdSent;
                        }


                    }
                        
                }

            }
            catch (Exception ex)
            {
                // Errors also reach errorList, which WorkerThread turns into the final result
                // text.
                cmd.result = ex.Message;
                cmd.errorList.Add(ex.Message);
            }
        }

        /// <summary>
        /// Same prefix test as in FileToInspector, but it trims forward slashes as well and appends
        /// the platform's directory separator.
        /// </summary>
        private static bool IsInsideRepository(string folder)
        {
            string baseFolder = Path.GetFullPath(Work.repositoryBase + @"\").TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(folder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            return target.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }
    }
}
