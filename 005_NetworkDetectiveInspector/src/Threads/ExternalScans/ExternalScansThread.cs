using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Utility;

namespace NetworkDetectiveInspector.Threads.ExternalScans
{
    /// <summary>
    /// Collects the results of external vulnerability scans that retrieveexternalscan requested
    /// (tmp\externalscans\queue\&lt;id&gt;.config): once the back end holds the scan's results under
    /// the request id, they are stored in the site's current scans, an admin message says so, and
    /// the request leaves the queue.
    /// </summary>
    public class ExternalScansThread
    {
        public static object externalScansLocker = new object();
        public static string queueFolder = "tmp\\externalscans\\queue";
        public static int pollSecs = 60;
        public bool running = true;
        private Thread thread;
        private Log log;

        public void Start()
        {
            thread = new Thread(StartThread);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            running = false;
            log?.Write("Asked to stop running.");
        }

        public void StartThread()
        {
            log = new Log(Program.applicationPath + "\\log", "externalscans.dbg");
            log.PreviousDirectory = Program.applicationPath + "\\log\\previous";
            log.LogsToKeep = Work.config.logsToKeep;
            log.Open();
            log.Write("Version: " + Version.version);
            while (running)
            {
                try
                {
                    lock (externalScansLocker)
                    {
                        if (Directory.Exists(queueFolder))
                        {
                            foreach (string file in Directory.GetFiles(queueFolder, "*.config")) CheckRequest(file);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Write(ex.Message);
                }
                for (int i = 0; i < pollSecs * 4 && running; i++) Thread.Sleep(250);
            }
        }

        void CheckRequest(string file)
        {
            Dictionary<string, string> request = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) request[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
            string id = MyUtility.GetValueFromDictionary(request, "id", "");
            string site = MyUtility.GetValueFromDictionary(request, "sitename", "");
            try
            {
                byte[] results = null;
                string scanId = id;
                new ScanTransferService.ScanTransferClient().GetScan(ref scanId, ref results);
                if (results == null || results.Length == 0) return;

                string folder = Work.repositoryBase + site + @"\scans\current";
                MyUtility.CreateDir(folder);
                string guid = MyUtility.GetValueFromDictionary(request, "extvulnguid", id);
                File.WriteAllBytes(folder + @"\externalscan-" + guid + ".zip", results);
                log.Write("External scan " + id + " stored for site " + site + ".");
                AdminMessages.AdminMessageWrapper(id, site, "ovas", "Scan Completed", "External Vulnerability Scan (ref #" + id + ") results received.", log, MyUtility.GetValueFromDictionary(request, "accountid", ""));
                MyUtility.FileDelete(file);
            }
            catch (Exception ex)
            {
                log.Write("External scan " + id + " not ready: " + ex.Message);
            }
        }
    }
}
