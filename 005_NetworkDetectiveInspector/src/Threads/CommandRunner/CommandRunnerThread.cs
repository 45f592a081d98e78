using System;
using System.Collections.Generic;
using System.Threading;
using Utility;

namespace NetworkDetectiveInspector.Threads.CommandRunner
{
    /// <summary>
    /// Owns the pool of WorkerThreads that take "cmd" tasks from the TaskManager, and uploads the
    /// bundles that some commands produce.
    /// </summary>
    public class CommandRunnerThread
    {
        public static int workerCount = 4;
        private readonly List<WorkerThread> workers = new List<WorkerThread>();
        private Log log;

        public void Start()
        {
            log = new Log(Program.applicationPath + "\\log", "commandrunner.dbg");
            log.PreviousDirectory = Program.applicationPath + "\\log\\previous";
            log.LogsToKeep = Work.config.logsToKeep;
            log.Open();
            log.Write("Version: " + Version.version);

            for (int i = 0; i < workerCount; i++)
            {
                WorkerThread worker = new WorkerThread(i);
                worker.myThread = new Thread(worker.DoWork);
                worker.myThread.IsBackground = true;
                worker.myThread.Start();
                workers.Add(worker);
            }
            log.Write("Started " + workerCount.ToString() + " workers.");
        }

        public void Stop()
        {
            foreach (WorkerThread worker in workers)
            {
                worker.running = false;
                worker.StopWork();
            }
            foreach (WorkerThread worker in workers)
            {
                worker.DoneEvent.WaitOne(5000);
            }
            log?.Write("Asked to stop running.");
        }

        /// <summary>
        /// Sends a command's bundle to the back end under the command's id (ScanTransfer PutScan).
        /// Returns "" on success, else the error text.
        /// </summary>
        public static string UploadData(byte[] data, int id, Log log)
        {
            try
            {
                string idStr = id.ToString();
                log.Write("Uploading " + data.Length.ToString() + " bytes for " + idStr + "...");
                ScanTransferService.ScanTransferClient client = new ScanTransferService.ScanTransferClient();
                client.PutScan(ref idStr, ref data);
                log.Write("Success");
                return "";
            }
            catch (Exception ex)
            {
                log.Write("Upload failed: " + ex.Message);
                return "Upload failed: " + ex.Message;
            }
        }
    }
}
