/*
 * Gathers diagnostic files from the working directory into one zip and uploads it for a get-logs
 * command. Run builds the zip with BuildGetLogsZip, reads it whole, sends it with the log transfer
 * client under the device id, and then deletes it. BuildGetLogsZip first writes four text
 * snapshots into the log folder so that they are copied along with it. It then stages copies of
 * logs, state, tmp text files, updater logs and databases in a per-thread folder, zips that folder
 * and removes it. Relative paths such as tmp, log and state resolve against the process's current
 * directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using Utility;
using System.Threading;
using NetworkDetectiveHelper;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class GetLogs
    {
        public static void Run(Cmd cmd, string threadId)
        {
            // The thread id keeps concurrent runs from sharing a staging folder, and the "getlogs"
            // text in the name is what CopyTmpTextFiles and GetDirectroyListing test for so the
            // staging folder is not copied into itself or listed.
            var tmpFolder = @"tmp\getlogs-" + threadId;
            // The command id in the name gives each command its own zip under tmp.
            var zipFile = Path.GetFullPath(@"tmp\" + Work.deviceId + "-logs-" + cmd.id.ToString() + ".zip");
            try
            {
                // BuildGetLogsZip swallows its own exceptions, so when it fails without producing
                // a zip, the ReadAllBytes call below throws and that message is what reaches
                // errorList; cmd.result then stays unset.
                BuildGetLogsZip(zipFile, tmpFolder);
                var bytes = File.ReadAllBytes(zipFile);
                var client = Work.GetLogTransferClient();
                client.PutLog(Work.deviceId, bytes);
                cmd.result = "Logs uploaded.";
            }
            catch (Exception ex)
            {
                cmd.errorList.Add(ex.Message);
            }

            // Runs after both success and failure so no zip is left in tmp; a failed delete is
            // ignored.
            try
            {
                if (File.Exists(zipFile))
                {
                    MyUtility.FileDelete(zipFile);
                }
            }
            catch { }
        }

        public static void BuildGetLogsZip(string zipFile, string tmpFolder)
        {
            // the full path: under Mono, MONO_IOMAP maps the backslashes of absolute folder paths only
            tmpFolder = Path.GetFullPath(tmpFolder);
            // Every step shares one try, so the first failure skips all later copies and the zip,
            // and is silently dropped.
            try
            {
                if (Directory.Exists(tmpFolder))
                {
                    // Clears anything left by an earlier run that used the same thread id.
                    Directory.Delete(tmpFolder, true);
                }

                // These snapshots must be written before the log folder is copied below; writing
                // them later would leave them out of the zip.
                var s = Work.GetDiagString();
                File.WriteAllText(@"log\getdiag.txt", s);

                s = CollectionRunner.StatsThread.GetStatsString();
                File.WriteAllText(@"log\stats.txt", s);

                s = GetProcessesString();
                File.WriteAllText(@"log\processes.txt", s);

                s = GetInspectorDirectroyListing();
                File.WriteAllText(@"log\directoryListing.txt", s);

                Directory.CreateDirectory(tmpFolder);
                Thread.Sleep(1000);

                Directory.CreateDirectory(tmpFolder + @"\log");

                // The same four flags decide both which subfolders are created here and which
                // files are copied further down, so both branches must stay in step or a copy will
                // target a missing folder.
                if (Work.forEvlaTroServer || Work.forRemoteDataCollector || Work.forNetworkGlueCollector || Work.forDiscoveryAgent)
                {
                    Directory.CreateDirectory(tmpFolder + @"\updater");
                }
                else
                {
                    Directory.CreateDirectory(tmpFolder + @"\rfshare");
                    Directory.CreateDirectory(tmpFolder + @"\InspectorUpdater");
                }

                Directory.CreateDirectory(tmpFolder + @"\tmp");
                Thread.Sleep(1000);

                CopyTmpTextFiles(tmpFolder);

                MyUtility.CopyDirectory("log", tmpFolder + @"\log");
                MyUtility.CopyDirectory("state", tmpFolder + @"\state");

                if (Work.forEvlaTroServer || Work.forRemoteDataCollector || Work.forNetworkGlueCollector || Work.forDiscoveryAgent)
                {
                    MyUtility.CopyFile(Work.updaterBase + "update.log", tmpFolder + @"\updater\update.log");
                    MyUtility.CopyFile(Work.updaterBase + "update.hmacsha512", tmpFolder + @"\updater\update.hmacsha512");
                    MyUtility.CopyFile(Work.updaterBase + @"log\main.dbg", tmpFolder + @"\updater\main.dbg");
                }
                else
                {
                    // Only .txt files directly in the rfshare folder are taken; subfolders are not
                    // searched.
                    var files = Directory.GetFiles(Path.GetFullPath(Work.rfshareBase), "*.txt");
                    foreach (var file in files)
                    {
                        var fi = new FileInfo(file);
                        MyUtility.CopyFile(file, tmpFolder + @"\rfshare\" + fi.Name);
                    }
                    MyUtility.CopyFile(@"C:\InspectorUpdater\update.log", tmpFolder + @"\InspectorUpdater\update.log");
                }

                MyUtility.CopyFile(Work.cwd + @"\audit.s3db", tmpFolder + @"\audit.s3db");
                MyUtility.CopyFile(Work.cwd + @"\main.s3db", tmpFolder + @"\main.s3db");
                MyUtility.CopyFile(Work.cwd + @"\main.cfg", tmpFolder + @"\main.cfg");

                MyUtility.CopyFile(Work.cwd + @"\changeNetworkSettings.log", tmpFolder + @"\log\changeNetworkSettings.log");

                Zip.CompressFolder(zipFile, Work.cwd, tmpFolder);
                // Applied to the finished zip with the "getlogs/" prefix, the leading part of the
                // staging folder's name.
                Zip.RemovePath(zipFile, @"getlogs/");
            }
            catch (Exception)
            {
            }
            
            try
            {
                // The staging folder is removed whether or not the zip was built.
                if (Directory.Exists(tmpFolder))
                {
                    MyUtility.DeleteDir(tmpFolder);
                }
            }
            catch { }
        }

        /// <summary>
        /// Copies files with the listed extensions from each immediate subfolder of tmp; because
        /// GetDirectories returns paths like "tmp\name", the destination becomes staging\tmp\name,
        /// which is why a tmp subfolder is created in the staging folder first.
        /// </summary>
        private static void CopyTmpTextFiles(string tmpFolder)
        {
            try
            {
                var extForCopy = new List<string>();
                extForCopy.Add(".txt");
                extForCopy.Add(".log");
                extForCopy.Add(".dbg");
                extForCopy.Add(".settings");
                extForCopy.Add(".ndp");
                extForCopy.Add(".config");
                extForCopy.Add(".cfg");
                extForCopy.Add(".xml");

                var folders = Directory.GetDirectories(@"tmp");
                foreach (var folder in folders)
                {
                    try
                    {
                        // Skips every folder whose path contains "getlogs", including staging
                        // folders of other threads.
                        if (folder.Contains(@"getlogs")) continue;
                        // Each folder has its own try, so one failing folder does not stop the
                        // others.
                        MyUtility.CopyFilesWithExtenstions(folder, tmpFolder + @"\" + folder, extForCopy);
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns a header line followed by one line per process in the current session, sorted by
        /// name, such as "svchost | 1234 | 5242880"; on failure it returns whatever was built so
        /// far, which is at least the header.
        /// </summary>
        public static string GetProcessesString()
        {
            var str = @"PROCESS NAME | PROCESS ID | RAM BYTES" + Environment.NewLine;

            try
            {
                var d = " | ";
                var procs = Process.GetProcesses();
                var procsInSession = procs.Where(x => x.SessionId == Process.GetCurrentProcess().SessionId).OrderBy(x => x.ProcessName).ToList();
                foreach (var proc in procsInSession)
                {
                    var s = proc.ProcessName + d + proc.Id.ToString() + d + proc.WorkingSet64.ToString();
                    str += s + Environment.NewLine;
                }
            }
            catch { }

            return str;
        }

        /// <summary>
        /// Lists four roots recursively; days of -1 turns off the age filter. Any failure outside
        /// the per-folder handling returns an empty string rather than a partial listing.
        /// </summary>
        public static string GetInspectorDirectroyListing()
        {
            var empty = "";

            try
            {
                var files = new List<string>();
                files.Add("FILE PATH | FILE BYTES | LAST ACCESS TIME");

                GetDirectroyListing(@".", ref files, -1, false);
                GetDirectroyListing(Work.updaterBase, ref files, -1, false);
                GetDirectroyListing(Work.repositoryBase, ref files, -1, false);
                GetDirectroyListing(@"..\3rdParty", ref files, -1, false);

                return string.Join(Environment.NewLine, files.ToArray());
            }
            catch { }

            return empty;
        }

        /// <summary>
        /// Recursively appends "full path | length | last write time" lines to files. When days is
        /// above zero, files last accessed before now minus days are skipped, unless forceScans is
        /// set and the path contains "\scans\"; with days = 7, a file last accessed ten days ago is
        /// left out.
        /// </summary>
        public static void GetDirectroyListing(string folder, ref List<string> files, int days, bool forceScans)
        {
            try
            {
                var cutoffTime = DateTime.Now.AddDays(-days);
                var d = " | ";

                foreach (var file in Directory.GetFiles(folder))
                {
                    try
                    {
                        var fi = new FileInfo(file);
                        var force = false;
                        if (forceScans && file.Contains(@"\scans\"))
                        {
                            force = true;
                        }
                        if (days > 0 && fi.LastAccessTime < cutoffTime && !force) continue;
                        // Leaves out this command's own staging files, but only when the path
                        // starts with cwd\tmp\getlogs exactly.
                        if (fi.FullName.StartsWith(Work.cwd + @"\tmp\getlogs")) continue;
                        var s = fi.FullName + d + fi.Length.ToString() + d + fi.LastWriteTime.ToString();
                        files.Add(s);
                    }
                    catch { }
                }
            }
            catch { }

            // Recursion sits in its own try, so subfolders are still visited when listing this
            // folder's files failed.
            try
            {
                foreach (var subfolder in Directory.GetDirectories(folder))
                {
                    GetDirectroyListing(subfolder, ref files, days, forceScans);
                }
            }
            catch { }
        }
    }
}
