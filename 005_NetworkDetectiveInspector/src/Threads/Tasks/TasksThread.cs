using System;
using System.IO;
using System.Threading;
using NetworkDetectiveInspector.com.evlatro.go;
using Utility;

namespace NetworkDetectiveInspector.Threads.Tasks
{
    /// <summary>
    /// Feeds the TaskManager: asks the back end for this device's next task every few seconds and
    /// queues it once. A collection that was running when the agent stopped (state\collection.txt,
    /// "id:N"), or one that the maintenance command asks to run again, is queued anew from the
    /// audit database to start from its saved state.
    /// </summary>
    public class TasksThread
    {
        public static bool forceRunLastFromState = false;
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
            log = new Log(Program.applicationPath + "\\log", "tasks.dbg");
            log.PreviousDirectory = Program.applicationPath + "\\log\\previous";
            log.LogsToKeep = Work.config.logsToKeep;
            log.Open();
            log.Write("Version: " + Version.version);
            log.Write("Device ID: " + Work.deviceId);

            forceRunLastFromState = File.Exists(Threads.CollectionRunner.CollectionRunnerThread.collectionState);
            fmit_na_ws ws = Work.GetFmitNaWs();
            while (running)
            {
                try
                {
                    if (forceRunLastFromState)
                    {
                        forceRunLastFromState = false;
                        QueueFromState();
                    }
                    if (Work.deviceId != "")
                    {
                        AgentTask next;
                        while (running && (next = ws.GetNextTask(Work.deviceId)) != null)
                        {
                            Task task = ToTask(next);
                            if (TaskManager.NeedToProcessId(task.id))
                            {
                                log.Write("Task " + task.id.ToString() + " was already received.");
                                continue;
                            }
                            log.Write("Received task " + task.id.ToString() + " (" + task.name + ").");
                            TaskManager.AddTask(task);
                            TaskManager.WriteLog();
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Write("Polling failed: " + ex.Message);
                }
                for (int i = 0; i < Math.Max(Work.config.taskPollSecs, 1) * 4 && running && !forceRunLastFromState; i++) Thread.Sleep(250);
            }
        }

        /// <summary>The back end's task as the queue holds it.</summary>
        public static Task ToTask(AgentTask t)
        {
            Task task = new Task { id = t.Id, name = (t.Name ?? "").ToLower(), siteName = t.SiteName ?? "" };
            if (t.Parameters != null) foreach (CommandParameter p in t.Parameters) task.parameters[p.Name] = p.Value ?? "";
            if (t.SiteParameters != null) foreach (CommandParameter p in t.SiteParameters) task.siteParameters[p.Name] = p.Value ?? "";
            return task;
        }

        void QueueFromState()
        {
            try
            {
                string state = File.ReadAllText(Threads.CollectionRunner.CollectionRunnerThread.collectionState).Trim();
                string id = MyUtility.GetStringAfter(state, "id:").Trim();
                Task task = Audit.GetTask(id);
                if (task == null)
                {
                    log.Write("No audit record for the collection in state (" + state + ").");
                    return;
                }
                task.startFromState = true;
                TaskManager.RemoveTask(task.id);
                log.Write("Queuing collection " + id + " (" + task.name + ") from its saved state.");
                TaskManager.AddTask(task);
            }
            catch (Exception ex)
            {
                log.Write("Run from state failed: " + ex.Message);
            }
        }
    }
}
