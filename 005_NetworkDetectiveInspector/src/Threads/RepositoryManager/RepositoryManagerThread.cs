/*
 * Runs a background loop that keeps the C: drive above 1 GiB of free space. When space runs low,
 * it deletes the oldest report and alert folders from the repository. Start creates the thread
 * that runs StartThread, which opens its own log and then calls DoWork every 600 ms while running
 * stays true. Stop clears that flag and aborts the thread. An exception from any pass is logged
 * and the loop carries on.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Threading;

namespace NetworkDetectiveInspector.Threads.RepositoryManager
{
    public class RepositoryManagerThread
    {

        Thread thread;
        Utility.Log log;
        bool running = true;

        /// <summary>
        /// 1024 × 1024 × 1024 = 1,073,741,824 bytes, the free-space threshold.
        /// </summary>
        static long gigInBytes = 1024 * 1024 * 1024;

        /// <summary>
        /// Exceptions from Abort, or from a thread that was never started, are swallowed.
        /// </summary>
        public void Stop()
        {
            try
            {
                running = false;
                thread.Abort();
            }
            catch { }
        }

        public void Start()
        {
            thread = new Thread(new ThreadStart(StartThread));
            thread.Start();
        }

        public void StartThread()
        {
            // The log is created on the worker thread before the loop, because DoWork writes to it
            // on every cleanup.
            log = new Utility.Log(Program.applicationPath + @"\log", "repositoryManager.dbg");
            log.PreviousDirectory = Program.applicationPath + @"\log\previous";
            log.LogsToKeep = Work.config.logsToKeep;
            log.Open();
            log.Write("Version: " + Version.version);
            log.Write("Device ID: " + Work.deviceId);
            log.Write("Entering main flow...");
  
            while (running)
            {
                try
                {
                    DoWork();
                }
                catch (Exception ex)
                {
                    log.Write("Exception: " + ex.Message);
                }
                // Sets the interval between free-space checks.
                Thread.Sleep(600);
            }
        } 

        void DoWork()
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo d in allDrives)
            {
                if (d.IsReady)
                {
                    // Only the ready drive named "C:\" is examined, whatever drive holds
                    // Work.repositoryBase.
                    if (d.Name == "C:\\")
                    {
                        if (d.TotalFreeSpace < gigInBytes)
                        {
                            log.Write("Free bytes " + d.TotalFreeSpace.ToString() + " < threshold of " + gigInBytes.ToString() + ", cleaning repository...");


                            List<MyFolder> repoFolders = new List<MyFolder>();

                            // Build a list of all reports and alerts folders in the repository
                            foreach(string clientDir in Directory.GetDirectories(Work.repositoryBase))
                            {
                                foreach(string reportsOrAlertsDir in Directory.GetDirectories(clientDir))
                                {
                                    // The expected layout is repositoryBase/<client>/<...alerts or
                                    // ...reports>/<subfolder>. EndsWith also matches a folder name
                                    // such as "oldreports".
                                    if(reportsOrAlertsDir.EndsWith("alerts") || reportsOrAlertsDir.EndsWith("reports"))
                                    {
                                        foreach(string subFolder in Directory.GetDirectories(reportsOrAlertsDir))
                                        {
                                            // A subfolder that cannot be read is skipped, so one
                                            // bad entry does not stop the scan.
                                            try
                                            {
                                                DirectoryInfo fileInfo = new DirectoryInfo(subFolder);
                                                MyFolder folderObject = new MyFolder();
                                                folderObject.path = subFolder;
                                                folderObject.epochTime = GetEpochTime(fileInfo.LastWriteTimeUtc);
                                                repoFolders.Add(folderObject);
                                            }
                                            catch { }
                                        }
                                    }
                                }
                            }

                            // Sort list of folders
                            MyFolderComparer comparer = new MyFolderComparer();
                            // Sorting is ascending by last write time, then by path, so index 0 is
                            // the oldest folder.
                            repoFolders.Sort(comparer);

                            // Remove oldest folder
                            if(repoFolders.Count > 0)
                            {
                                log.Write("Removing oldest folder: " + repoFolders[0].path);
                                Utility.MyUtility.DeleteDir(repoFolders[0].path);
                                // The recursive call re-reads free space after each deletion. It
                                // keeps deleting one folder at a time until space reaches the
                                // threshold or no folders remain.
                                DoWork();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns whole seconds since 1970-01-01, truncated to int. A time 90.7 seconds after
        /// midnight that day gives 90. The Kind of dt is not taken into account.
        /// </summary>
        public static int GetEpochTime(DateTime dt)
        {
            return (int)(dt - new DateTime(1970, 1, 1)).TotalSeconds;
        }
    }


    public class MyFolder
    {
        public int epochTime = 0;
        public string path = "";
    }

    class MyFolderComparer : IComparer<MyFolder>
    {
        /// <summary>
        /// Returns the difference of epoch times: x=100 and y=40 give 60, so y sorts first. Equal
        /// times fall back to String.Compare on the paths. A null argument throws inside the try
        /// and is reported as 0 (equal).
        /// </summary>
        public int Compare(MyFolder x, MyFolder y)
        {
            try
            {
                if (x.epochTime != y.epochTime) return x.epochTime - y.epochTime;
                return String.Compare(x.path, y.path);
            }
            catch { }
            return 0;
        }
    }
}
