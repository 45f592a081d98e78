/*
 * Packages one site's alert and admin-message folders from the repository into a zip and uploads
 * it for a notifications command. Run reads the lastid and sitename parameters and rejects a
 * missing site name or one that resolves outside the repository folder. It then calls
 * BuildZipForSingleSite, uploads the bytes under the device id and deletes the zip. CopyIdFolders
 * does the selection: it walks ID folders in reverse enumeration order and stops at the first one
 * it does not want, with the mode chosen by lastId. BuildZipForAll applies the same selection to
 * every site's alerts folder. Paths are formed by appending to Work.repositoryBase, so it has to
 * end with a separator.
 */
using System;
using System.Linq;
using System.IO;
using Utility;
using NetworkDetectiveHelper;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class GetNotifications
    {
        public static void Run(Cmd cmd, string threadId, Log log)
        {
            try
            {
                var tmpFolder = Path.GetFullPath(@"tmp\getnotifications-" + threadId);
                var zipFile = Path.GetFullPath(@"tmp\" + Work.deviceId + "-Notifications-" + cmd.id.ToString() + ".zip");
                try
                {
                    // A missing or unparseable lastid falls back to 0, which selects folders
                    // written in the last 30 days; -1 selects everything.
                    var lastId = 0;
                    if (cmd.parameters.ContainsKey("lastid"))
                    {
                        var sLastId = cmd.parameters["lastid"].Trim();
                        if (!int.TryParse(sLastId, out lastId))
                        {
                            lastId = 0;
                        }
                    }

                    var siteName = "";
                    if (cmd.parameters.ContainsKey("sitename"))
                    {
                        siteName = cmd.parameters["sitename"].Trim();
                    }

                    // Both checks set cmd.result and return from Run directly, so neither the
                    // upload nor the zip cleanup below runs and nothing is added to errorList.
                    if (siteName == "")
                    {
                        log.Write("Missing parameter SiteName.");
                        cmd.result = "Missing parameter SiteName.";
                        return;
                    }

                    // Rejects names such as "..\other" that would resolve outside the repository.
                    if (!IsSiteFolderInRepository(siteName))
                    {
                        log.Write("Invalid parameter SiteName.");
                        cmd.result = "Invalid parameter SiteName.";
                        return;
                    }

                    log.Write("Last ID: " + lastId.ToString());
                    log.Write("Gathering data and building zip...");

                    // The builder swallows its errors; if no zip results, ReadAllBytes throws and
                    // the message goes to errorList.
                    BuildZipForSingleSite(zipFile, tmpFolder, lastId, log, siteName);

                    var bytes = File.ReadAllBytes(zipFile);
                    log.Write("Bytes to upload: " + bytes.Length.ToString());
                    var client = Work.GetLogTransferClient();
                    client.PutLog(Work.deviceId, bytes);
                    log.Write("Upload complete.");

                    cmd.result = "Notifications uploaded.";
                }
                catch (Exception ex)
                {
                    cmd.errorList.Add(ex.Message);
                }

                try
                {
                    if (File.Exists(zipFile))
                    {
                        MyUtility.FileDelete(zipFile);
                    }
                }
                catch { }

                cmd.result = "Success";
            }
            catch (Exception ex)
            {
                cmd.errorList.Add(ex.Message);
            }
        }

        /// <summary>
        /// Resolves the repository base and base + siteName to full paths and requires the site
        /// path to be strictly longer and to start with the base plus a separator, ignoring case.
        /// With base "C:\repo\", "acme" gives "C:\repo\acme", so it passes; "..\x" gives "C:\x" and
        /// an empty name gives "C:\repo", so both fail.
        /// </summary>
        private static bool IsSiteFolderInRepository(string siteName)
        {
            var repoBase = string.IsNullOrEmpty(Work.repositoryBase) ? "." : Work.repositoryBase;
            var baseFull = Path.GetFullPath(repoBase).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            var siteFull = Path.GetFullPath(Work.repositoryBase + siteName).TrimEnd('\\', '/');
            return siteFull.Length > baseFull.Length && siteFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies the files of selected ID folders under srcFolder into tmpFolder. lastId -1 takes
        /// all folders; 0 takes folders whose last write time is within 30 days (UTC); a positive
        /// value takes folders whose name parses as an integer greater than lastId. The loop stops
        /// at the first folder not wanted, so it only works when the reversed order puts the newest
        /// IDs first. With lastId 100 and folders 98 to 103, it copies 103, 102 and 101, then stops
        /// at 100. A non-numeric name also stops it.
        /// </summary>
        public static void CopyIdFolders(string srcFolder, string tmpFolder, int lastId, Log log, string siteName)
        {
            try
            {
                if (!Directory.Exists(tmpFolder))
                {
                    MyUtility.CreateDir(tmpFolder, 2000);
                }

                var cutoff = DateTime.UtcNow.Subtract(new TimeSpan(30, 0, 0, 0));

                var alertIdFolders = Directory.GetDirectories(srcFolder).Reverse().ToList();
                foreach (var alertIdFolder in alertIdFolders)
                {
                    try
                    {
                        log.Write("    Alert: " + alertIdFolder);
                        var want = false;
                        if (lastId == -1)
                        {
                            want = true;
                        }
                        else
                        {
                            var alertIdDi = new DirectoryInfo(alertIdFolder);
                            if (lastId == 0)
                            {
                                if (alertIdDi.LastWriteTimeUtc >= cutoff)
                                {
                                    want = true;
                                }
                            }
                            else
                            {
                                var inum = -1;
                                if (int.TryParse(alertIdDi.Name, out inum))
                                {
                                    log.Write("      AID: " + inum.ToString());
                                    if (inum > lastId)
                                    {
                                        want = true;
                                    }
                                }
                            }
                        }

                        if (want)
                        {
                            log.Write("      Want: TRUE");
                            // Removes repositoryBase without its final separator from the path,
                            // which keeps the leading separator, so "C:\repo\acme\alerts\101"
                            // lands in tmpFolder + "\acme\alerts\101"; this is why the single-site
                            // zip is taken from tmpFolder\siteName.
                            var destPath = tmpFolder + alertIdFolder.Replace(Work.repositoryBase.Substring(0, Work.repositoryBase.Length - 1), "");
                            MyUtility.CreateDir(destPath, 2000);
                            var files = Directory.GetFiles(alertIdFolder);
                            // Only files directly inside the ID folder are copied; nested folders
                            // are not.
                            foreach (var file in files)
                            {
                                var fi = new FileInfo(file);
                                MyUtility.CopyFile(file, destPath + @"\" + fi.Name);
                            }
                        }
                        else
                        {
                            log.Write("      Want: FALSE");
                            break;
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Clears the staging folder, copies the selected alerts and then admin messages (both end
        /// up under tmpFolder\siteName), and zips that site folder. Errors are swallowed, and the
        /// staging folder is deleted in every case.
        /// </summary>
        public static void BuildZipForSingleSite(string zipFile, string tmpFolder, int lastId, Log log, string siteName)
        {
            try
            {
                if (Directory.Exists(tmpFolder))
                {
                    Directory.Delete(tmpFolder, true);
                }
                
                log.Write("  Site: " + siteName);

                var siteFolder = Work.repositoryBase + siteName + @"\alerts";
                CopyIdFolders(siteFolder, tmpFolder, lastId, log, siteName);

                var siteAdminMsgFolder = Work.repositoryBase + siteName + @"\admin-msgs";
                CopyIdFolders(siteAdminMsgFolder, tmpFolder, lastId, log, siteName);

                var zipSourceFolder = tmpFolder + @"\" + siteName;
                Zip.CompressFolder(zipFile, tmpFolder, zipSourceFolder);
            }
            catch (Exception)
            {
            }
            
            try
            {
                if (Directory.Exists(tmpFolder))
                {
                    MyUtility.DeleteDir(tmpFolder);
                }
            }
            catch { }
        }

        /// <summary>
        /// Does the same selection as CopyIdFolders inline for each site under the repository, but
        /// only for alerts folders, and zips the whole staging folder. Errors are swallowed, and
        /// the staging folder is deleted afterwards.
        /// </summary>
        public static void BuildZipForAll(string zipFile, string tmpFolder, int lastId, Log log)
        {
            try
            {
                if (Directory.Exists(tmpFolder))
                {
                    Directory.Delete(tmpFolder, true);
                }

                // START: Gather all data

                var sitesFolder = Work.repositoryBase;
                // select folder names under sites folder
                // select only the most recent alert id folders

                var cutoff = DateTime.UtcNow.Subtract(new TimeSpan(30, 0, 0, 0));

                var siteFolders = Directory.GetDirectories(sitesFolder);
                foreach (var siteFolder in siteFolders)
                {
                    try
                    {
                        // Each site has its own try, so a site without an alerts folder throws at
                        // GetDirectories and is skipped while the other sites continue.
                        var siteDi = new DirectoryInfo(siteFolder);
                        log.Write("  Site: " + siteDi.Name);

                        var alertsFolder = siteFolder + @"\alerts";
                        var alertIdFolders = Directory.GetDirectories(alertsFolder).Reverse().ToList();
                        foreach (var alertIdFolder in alertIdFolders)
                        {
                            try
                            {
                                log.Write("    Alert: " + alertIdFolder);
                                var want = false;
                                if (lastId == -1)
                                {
                                    want = true;
                                }
                                else
                                {
                                    var alertIdDi = new DirectoryInfo(alertIdFolder);
                                    if (lastId == 0)
                                    {
                                        if (alertIdDi.LastWriteTimeUtc >= cutoff)
                                        {
                                            want = true;
                                        }
                                    }
                                    else
                                    {
                                        var inum = -1;
                                        if(int.TryParse(alertIdDi.Name, out inum))
                                        {
                                            log.Write("      AID: " + inum.ToString());
                                            if (inum > lastId)
                                            {
                                                want = true;
                                            }
                                        }
                                    }
                                }

                                if (want)
                                {
                                    log.Write("      Want: TRUE");
                                    var destPath = tmpFolder + alertIdFolder.Replace(Work.repositoryBase.Substring(0, Work.repositoryBase.Length - 1), "");
                                    MyUtility.CreateDir(destPath, 2000);
                                    var files = Directory.GetFiles(alertIdFolder);
                                    foreach (var file in files)
                                    {
                                        var fi = new FileInfo(file);
                                        MyUtility.CopyFile(file, destPath + @"\" + fi.Name);
                                    }
                                }
                                else
                                {
                                    log.Write("      Want: FALSE");
                                    // Leaves only this site's alert loop; the next site is still
                                    // processed.
                                    break;
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                }

                // END: Gather all data

                Zip.CompressFolder(zipFile, tmpFolder, true);
            }
            catch (Exception)
            {
            }
            
            try
            {
                if (Directory.Exists(tmpFolder))
                {
                    MyUtility.DeleteDir(tmpFolder);
                }
            }
            catch { }
        }
    }
}
