/*
 * Walks folders on the local disks, hands each folder and file to a set of scanning handlers, and
 * then lets each handler store its findings. The constructor picks handlers from the collection
 * flags, sets temp paths and builds a lower-cased list of folder prefixes to skip. A scan creates
 * the temp folder, calls Initialize on each handler, runs the recursive DirectorySearch from one
 * or more roots and then deletes the temp folder. Complete must be called afterwards so that each
 * handler writes its results. DataCollection.cancelCollection is polled throughout, so a cancel
 * stops the walk early.
 */
using Ionic;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;

namespace NetworkDetective.Files
{
    public class FileCollector
    {
        public CollectionParameters CollectionParameters { get; set; }
        public SQLiteOutput SqlDb { get; set; }
        public string StatusFile { get; set; }
        /// <summary>
        /// Handlers in the order they are called for each folder and file; filled only in the
        /// constructor.
        /// </summary>
        private List<IFileHandler> fileHandlers = new List<IFileHandler>();
        /// <summary>
        /// Lower-cased path prefixes; a folder whose lower-cased path starts with any of them is
        /// skipped along with all its subfolders.
        /// </summary>
        private List<string> skipFoldersStartingWithList = new List<string>();



        public FileCollector(CollectionParameters cp, SQLiteOutput db)
        {
            this.CollectionParameters = cp;
            this.SqlDb = db;

            // Each collector gets its own temp folder named by a new GUID under the system temp
            // path, with tmp.dat and tmp.txt inside; these paths live on the parameters that
            // Initialize later hands to every handler.
            this.CollectionParameters.tmpFolder = Path.GetTempPath() + Guid.NewGuid().ToString();
            this.CollectionParameters.tmpZipFile = this.CollectionParameters.tmpFolder + "\\tmp.dat";
            this.CollectionParameters.tmpTxtFile = this.CollectionParameters.tmpFolder + "\\tmp.txt";

            if (cp.HipaaRun)
            {
                fileHandlers.Add(new HipaaFileHandler());
                fileHandlers.Add(new HipaaUrlHandler());
            }

            if (cp.HipaaRunDeep)
            {
                fileHandlers.Add(new HipaaDeepFileHandler());
            }

            if (cp.PiiRun)
            {
                this.fileHandlers.Add(new PiiFileHandler());
            }

            if (cp.PciRunDeep)
            {
                this.fileHandlers.Add(new PciDeepFileHandler());
            }

            if (cp.CdfRun)
            {
                this.fileHandlers.Add(new CloudFileHandler());
            }

            if (cp.GdprRunDeep)
            {
                fileHandlers.Add(new IisLogsFileHandler());
                fileHandlers.Add(new GdprDeepFileHandler());
            }

            // EncryptionFileHandler is added only once, even when both flags are set.
            if (cp.HipaaRun || cp.GdprRunDeep)
            {
                fileHandlers.Add(new EncryptionFileHandler());
            }

            // The program's own folder, and the work directory below, are kept out of the scan.
            Utility.MyUtility.AddToUniqueList(skipFoldersStartingWithList, Path.GetDirectoryName(Application.ExecutablePath));

            // Without a work directory the status file is a bare name, so it is written relative
            // to the current directory.
            StatusFile = "file-scan-status.txt";
            if (DataCollection.workdir != "")
            {
                StatusFile = DataCollection.workdir + "\\file-scan-status.txt";
                Utility.MyUtility.AddToUniqueList(skipFoldersStartingWithList, DataCollection.workdir);
            }

            if (cp.SkipWindowsFolder)
            {
                var systemDir = Environment.GetFolderPath(Environment.SpecialFolder.System);
                // The Windows folder is taken as the parent of the System folder, so
                // C:\Windows\System32 gives c:\windows and also c:\windows.old; an empty System
                // path leaves it empty and nothing is added.
                var windowsDir = systemDir != "" ? System.IO.Directory.GetParent(systemDir).FullName.ToLower() : "";
                if (windowsDir != null && windowsDir != "")
                {
                    Utility.MyUtility.AddToUniqueList(skipFoldersStartingWithList, windowsDir);
                    Utility.MyUtility.AddToUniqueList(skipFoldersStartingWithList, windowsDir + ".old");
                }
            }

            if (cp.SkipProgramFilesFolder)
            {
                var programFilesDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles).ToLower();
                if (programFilesDir != null && programFilesDir != "")
                {
                    Utility.MyUtility.AddToUniqueList(skipFoldersStartingWithList, programFilesDir);
                    // For example c:\program files and c:\program files (x86) are both added.
                    Utility.MyUtility.AddToUniqueList(skipFoldersStartingWithList, programFilesDir + " (x86)");
                }
            }

            // The drive letter is the first character of the system directory, so
            // C:\Windows\system32 gives C:\$Windows.~WS and C:\$WINDOWS.~BT.
            string cdrive = Environment.SystemDirectory != "" ? Environment.SystemDirectory.Substring(0, 1) : "";
            Utility.MyUtility.AddToUniqueList(skipFoldersStartingWithList, cdrive + @":\$Windows.~WS");
            Utility.MyUtility.AddToUniqueList(skipFoldersStartingWithList, cdrive + @":\$WINDOWS.~BT");

            // Entries added in their original case (program folder, work directory, the two drive
            // entries) are lower-cased here so that every prefix compares against the lower-cased
            // path in ShouldSkipFolder.
            skipFoldersStartingWithList = skipFoldersStartingWithList.ConvertAll(d => d.ToLower());
        }

        public bool HasFileHandlers()
        {
            if (fileHandlers == null) return false;
            return fileHandlers.Count > 0;
        }

        public void LimitedDiskScan(List<MyWmiGeneric> logicalDiskToPartitions)
        {
            if (!HasFileHandlers()) return;

            DataCollection.WriteToLocalLog("Performing limited disk scans...", 0, true, true);

            // Initialize failures are only logged; the handler stays in the list and still
            // receives HandleDirectory and HandleFile calls.
            Utility.MyUtility.CreateDir(this.CollectionParameters.tmpFolder);
            foreach (IFileHandler fh in this.fileHandlers)
            {
                try
                {
                    fh.Initialize(SqlDb, CollectionParameters);
                }
                catch (Exception e2)
                {
                    DataCollection.WriteToLocalLog("File Collection Initialization Exception : " + e2.Message + e2.StackTrace, 0, true, true);
                }
            }

            try
            {
                try
                {
                    string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    // Off Windows the application data folder has no drive letter: the user profile is searched.
                    string rootFolder = appDataFolder.IndexOf(':') == 1 ? appDataFolder.Substring(0, 2) + "\\Users" : Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    // For example, C:\Users\me\AppData\Roaming has ':' at index 1, so the walk
                    // starts at C:\Users and covers every profile on that drive.
                    DirectorySearch(rootFolder);
                }
                catch (Exception e5)
                {
                    DataCollection.WriteToLocalLog("Disk Collection Exception : " + e5.Message + e5.StackTrace, 0, true, true);
                }
            }
            finally
            {
            }

            // Exceptions from the walk are caught above, so the temp folder is removed even when
            // the search failed.
            Utility.MyUtility.DeleteDir(this.CollectionParameters.tmpFolder);
        }

        public void FullDiskScan(List<MyWmiGeneric> logicalDiskToPartitions)
        {
            if (!HasFileHandlers()) return;

            DataCollection.WriteToLocalLog("Performing full disk scans...", 0, true, true);

            Utility.MyUtility.CreateDir(this.CollectionParameters.tmpFolder);
            foreach (IFileHandler fh in this.fileHandlers)
            {
                try
                {
                    fh.Initialize(SqlDb, CollectionParameters);
                }
                catch (Exception e2)
                {
                    DataCollection.WriteToLocalLog("File Collection Initialization Exception : " + e2.Message + e2.StackTrace, 0, true, true);
                }
            }

            // A drive is skipped when it is not ready, is neither fixed nor removable, or is
            // missing from a non-empty partition list; an empty list turns that last filter off.
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                try
                {
                    try
                    {
                        DataCollection.WriteToLocalLog("Performing full disk scan of drive: " + drive.Name, 0, true, true);

                        if (!drive.IsReady)
                        {
                            DataCollection.WriteToLocalLog("Drive is not in ready status, skipping.", 0, true, true);
                            // The continue runs the empty finally and then skips the "Finished"
                            // log below, which is written only for drives that were searched or
                            // that threw.
                            continue;
                        }

                        if (drive.DriveType != DriveType.Fixed && drive.DriveType != DriveType.Removable)
                        {
                            DataCollection.WriteToLocalLog("Drive Type (" + drive.DriveType.ToString() + ") is not fixed or removable, skipping.", 0, true, true);
                            continue;
                        }

                        if (logicalDiskToPartitions.Count > 0)
                        {
                            bool foundMatch = false;
                            foreach (var partition in logicalDiskToPartitions)
                            {
                                // line looks like this: Dependent = "\\admin-pc\ROOT\cimv2:Win32_DiskPartition.DeviceID=\"Disk #2, Partition #0\"";
                                if (partition.dependent.Contains("=\"" + drive.Name.Replace("\\", "")))
                                {
                                    foundMatch = true;
                                    break;
                                }
                            }

                            if (!foundMatch)
                            {
                                DataCollection.WriteToLocalLog("Disk is not a logical disk (could be a subst disk), skipping.", 0, true, true);
                                continue;
                            }
                        }

                        DirectorySearch(drive.Name);
                    }
                    catch (Exception e5)
                    {
                        DataCollection.WriteToLocalLog("Disk Collection Exception : " + e5.Message + e5.StackTrace, 0, true, true);
                    }
                }
                finally
                {
                }

                DataCollection.WriteToLocalLog("Finished full disk scan of drive: " + drive.Name, 0, true, true);
            }

            DataCollection.WriteToLocalLog("Finished full disk scans.", 0, true, true);

            Utility.MyUtility.DeleteDir(this.CollectionParameters.tmpFolder);
        }

        private void DirectorySearch(string dir)
        {
            // An exception not handled inside, such as access denied from GetFiles or
            // GetDirectories, ends only this folder: its remaining files and subfolders are
            // dropped, and the caller moves on to the next sibling.
            try
            {
                // Cancel is checked on entry, before each handler call and before each subfolder,
                // so a cancel takes effect after at most one more handler call.
                if (DataCollection.cancelCollection) return;
                if (!System.IO.Directory.Exists(dir)) return;

                DataCollection.StatusWrapper("LDC:Checking folder " + dir);
                try
                {
                    // The status file is overwritten on every folder entered, so it holds the last
                    // folder reached; a failed write is ignored.
                    File.WriteAllText(this.StatusFile, dir);
                }
                catch { }

                string folder = dir.ToLower();
                if (folder.Contains("application data\\application data")) return; // infinite loop?

                if (folder.Contains("programdata\\microsoft\\clicktorun")) return; // infinite loop?

                if (ShouldSkipFolder(dir)) return;

                foreach (IFileHandler fh in this.fileHandlers)
                {
                    if (DataCollection.cancelCollection) return;

                    try
                    {
                        // Handlers get the lower-cased folder path, while files below are passed
                        // in the case GetFiles returns; EncryptionFileHandler relies on this when
                        // matching folder names.
                        fh.HandleDirectory(folder, this.SqlDb);
                    }
                    catch (Exception e2)
                    {
                        DataCollection.WriteToLocalLog("Handle Directory Exception : " + e2.Message + e2.StackTrace, 0, true, true);
                    }
                }

                // folders are done, now do the files
                // scan all files in the directory
                foreach (string path in System.IO.Directory.GetFiles(dir, "*.*"))
                {
                    // Each file goes through every handler before the next file is taken; one
                    // handler's exception is logged and the other handlers still run.
                    foreach (IFileHandler fh in this.fileHandlers)
                    {
                        if (DataCollection.cancelCollection) return;

                        try
                        {
                            fh.HandleFile(path, this.SqlDb);
                        }
                        catch (Exception e2)
                        {
                            DataCollection.WriteToLocalLog("Handle File Exception : " + e2.Message + e2.StackTrace, 0, true, true);
                        }
                    }
                }

                // scan the next directories in the directory
                foreach (string path in System.IO.Directory.GetDirectories(dir))
                {
                    // Subfolders are searched depth first after the folder's own files, so a
                    // parent's HandleDirectory always runs before its children's; recursion depth
                    // follows folder nesting.
                    if (DataCollection.cancelCollection) return;

                    try
                    {
                        this.DirectorySearch(path);
                    }
                    catch { }
                }
            }
            catch { }
        }

        public void Complete(int computerId)
        {
            // Run after the scans; each handler writes its own results, and one failing handler
            // does not stop the rest.
            foreach (IFileHandler fh in this.fileHandlers)
            {
                try
                {
                    fh.Complete(computerId, this.SqlDb);
                }
                catch (Exception e2)
                {
                    DataCollection.WriteToLocalLog("File Collector Complete Exception : " + e2.Message + e2.StackTrace, 0, true, true);
                }
            }
        }

        public void TestDiskScan()
        {
            // Clearing empties the handler list for this collector from here on, so later scans
            // and Complete find no handlers.
            this.fileHandlers.Clear();

            foreach (IFileHandler fh in this.fileHandlers)
            {
                try
                {
                    fh.Initialize(SqlDb, CollectionParameters);
                }
                catch (Exception e2)
                {
                    DataCollection.WriteToLocalLog("File Collection Initialization Exception : " + e2.Message + e2.StackTrace, 0, true, true);
                }
            }

            Stopwatch sw = new Stopwatch();
            var rootDir = @"c:\download\hipaa-test";
            var outputDir = @"c:\download\hipaa-deep-timings.txt";
            // The timing file is rewritten with a header, then receives one line per file and
            // handler in the form path|size in bytes|seconds.
            File.WriteAllText(outputDir, "File|Size (bytes)|Process Seconds" + Environment.NewLine);
            Utility.MyUtility.CreateDir(this.CollectionParameters.tmpFolder);
            foreach (var file in System.IO.Directory.GetFiles(rootDir, "*.*", System.IO.SearchOption.TopDirectoryOnly))
            {
                foreach (IFileHandler fh in this.fileHandlers)
                {
                    try
                    {
                        System.IO.FileInfo fi = new FileInfo(file);
                        sw.Reset();
                        sw.Start();
                        fh.HandleFile(file, this.SqlDb);
                        sw.Stop();
                        // Only HandleFile is timed; seconds are rounded to a whole number, so 1.6
                        // s is written as 2, and Math.Round's default sends a midpoint to the even
                        // neighbour, so 2.5 s also gives 2.
                        var ts = (int)Math.Round(sw.Elapsed.TotalSeconds,0);
                        File.AppendAllText(outputDir, file + "|" + fi.Length.ToString() + "|" + ts.ToString() + Environment.NewLine);
                    }
                    catch (Exception e2)
                    {
                        DataCollection.WriteToLocalLog("Handle File Exception : " + e2.Message + e2.StackTrace, 0, true, true);
                    }
                }
            }
        }

        private bool ShouldSkipFolder(string path)
        {
            try
            {
                // The names are matched in lower case; the file system is asked with the path as it is, as it may tell case apart.
                string lowerPath = path.ToLower();
                if (this.CollectionParameters.SkipRecycleBinFolder)
                {
                    // Matches a recycle bin at the root of any drive, for example d:\$recycle.bin
                    // and everything under it.
                    if (lowerPath.Contains(":\\$recycle.bin")) return true;
                }

                foreach (var folder in skipFoldersStartingWithList)
                {
                    if (lowerPath.StartsWith(folder))
                    {
                        return true;
                    }
                }

                // Reparse points such as junctions and symbolic links are skipped, so the walk
                // does not follow a link back into a folder it is already inside.
                var dirInfo = new System.IO.DirectoryInfo(path);

                if ((dirInfo.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
                {
                    return true;
                }

                // Unless SkipDoNotScan is set, a donotscan.txt file in a folder excludes that
                // folder and everything beneath it.
                if (!this.CollectionParameters.SkipDoNotScan)
                {
                    string[] doNotScanTxt = System.IO.Directory.GetFiles(path, "donotscan.txt");
                    if (doNotScanTxt.Length > 0)
                    {
                        DataCollection.WriteToLocalLog("Asked to skip folder: " + lowerPath, 0, true, true);
                        return true;
                    }
                }
            }
            catch
            {
            }

            // Any failure above, such as an unreadable folder, falls through to false, so the
            // folder is still searched and DirectorySearch handles the error.
            return false;
        }

        public void TestDiskScan(string path)
        {
            // Runs the same steps as LimitedDiskScan but from a given folder, and logs under the
            // same "limited" message.
            if (!HasFileHandlers()) return;

            DataCollection.WriteToLocalLog("Performing limited disk scans...", 0, true, true);

            Utility.MyUtility.CreateDir(this.CollectionParameters.tmpFolder);
            foreach (IFileHandler fh in this.fileHandlers)
            {
                try
                {
                    fh.Initialize(SqlDb, CollectionParameters);
                }
                catch (Exception e2)
                {
                    DataCollection.WriteToLocalLog("File Collection Initialization Exception : " + e2.Message + e2.StackTrace, 0, true, true);
                }
            }

            try
            {
                try
                {
                    DirectorySearch(path);
                }
                catch (Exception e5)
                {
                    DataCollection.WriteToLocalLog("Disk Collection Exception : " + e5.Message + e5.StackTrace, 0, true, true);
                }
            }
            finally
            {
            }

            Utility.MyUtility.DeleteDir(this.CollectionParameters.tmpFolder);
        }
    }
}
