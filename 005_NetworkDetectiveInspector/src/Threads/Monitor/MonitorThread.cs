/*
 * Drives compliance monitoring on its own thread. StartThread opens the log and points the plug-in
 * worker at the monitor executable. Only if that file exists and passes the version check does it
 * loop once a second until running is cleared. Each pass first applies queued enable/disable tasks
 * from the shared task list, then checks the clock. A scan runs at minute 0 of each hour, and a
 * benchmark fetch runs at minute 33 of four local hours spaced six apart. Tasks write the flag
 * state through the state worker and report Done to the web service. Scans and fetches read that
 * state to decide whether to run and which benchmark type to use.
 */
using System.Collections.Generic;
using System.Threading;
using System;
using Utility;
using NetworkDetectiveInspector.Dtos;
using NetworkDetectiveInspector.Threads.Tasks;
using NetworkDetectiveInspector.com.evlatro.go;
using Task = NetworkDetectiveInspector.Threads.Tasks.Task;

namespace NetworkDetectiveInspector.Threads.Monitor
{
    public class MonitorThread
    {
        private const string monitorProcessName = "ComplianceMonitor.exe";
        /// <summary>
        /// An enable arriving at or after this minute does not scan immediately and waits for the
        /// next top-of-hour scan.
        /// </summary>
        private const int minutesAllowedToStartImmediateScan = 54;
        /// <summary>
        /// The number of attempts SendDoneToWS makes before giving up silently.
        /// </summary>
        private const int maxTries = 3;

        /// <summary>
        /// Gives an interval of 24 / 4 = 6 hours between benchmark fetches.
        /// </summary>
        private const int benchmarkGetTimesPerDay = 4;              // How many times we get benchmark in a day
        public const int theMinuteToGetBenchmark = 33;              // Specific minute of an hour when we determin and query benchmark

        /// <summary>
        /// Local-clock hours filled once at startup, so the schedule is anchored to the hour the
        /// thread started.
        /// </summary>
        public HashSet<int> GetBenchmarkHours { get; private set; } = new HashSet<int>();

        private Thread thread;
        public bool running = true;
        /// <summary>
        /// Static, so these paths are shared across instances. They are set in StartThread before
        /// Init receives them.
        /// </summary>
        private static string monitorExe = "";
        private static string workBase = "";
        public int TimeoutMinutes { get; set; } = 30;
        /// <summary>
        /// This latch and the next one stop the one-second loop from repeating an action within the
        /// matching minute. They reset once the minute passes.
        /// </summary>
        private bool hasRunThisHour = false;
        private bool hasBenchmarkCheckThisHour = false;

        private readonly Log log;
        private readonly string baseUrl;
        private readonly string applianceId;
        private readonly IMonitorStateWorker stateWorker;
        private readonly IMonitorPlugInWorker plugInWorker;

        public MonitorThread(Log log, string applianceId, string baseUrl, IMonitorStateWorker stateWorker, IMonitorPlugInWorker plugInWorker)
        {
            this.log = log;
            this.baseUrl = baseUrl;
            this.applianceId = applianceId;
            this.stateWorker = stateWorker;
            this.plugInWorker = plugInWorker;
        }

        public virtual void SetHoursToGetBenchmark()
        {
            GetBenchmarkHours.Clear();

            // Calculate the hours to get a benchmark based on the current local time.
            var current = GetCurrentUTCTime();
            current = current.ToLocalTime();
            var hour = current.Hour;
            var interval = 24 / benchmarkGetTimesPerDay;

            for (var i = 0; i < benchmarkGetTimesPerDay; i++)
            {
                // Example: started at local hour 14, the set is 14, 20, 2 and 8, since (14 + 18) %
                // 24 = 8.
                int hourToAdd = (hour + i * interval) % 24;
                GetBenchmarkHours.Add(hourToAdd);
            }

            log.Write("Get benchmark hours are set to " + string.Join(", ", GetBenchmarkHours));
        }

        public void Stop()
        {
            try
            {
                log.Write("Asked to stop running.");
                running = false;
                // The thread is null if Start was never called.
                thread?.Abort();
            }
            catch (Exception ex)
            {
                log.Write("Error Stop: " + ex.Message);
            }
        }

        public void Start()
        {
            thread = new Thread(StartThread);
            thread.Start();
        }

        public void StartThread()
        {
            monitorExe = Work.cwd + "\\monitors\\" + monitorProcessName;
            workBase = Work.cwd + "\\tmp\\ComplianceMonitor";
            log.PreviousDirectory = GetApplicationPath() + "\\log\\previous";
            log.LogsToKeep = Work.config.logsToKeep;
            log.Open();

            log.Write("Version: " + Version.version);
            log.Write("Device ID: " + Work.deviceId);
            log.Write("Entering main flow...");

            var isCompliance = false;

            plugInWorker.Init(monitorExe, workBase);

            // Init runs before this check, so the worker holds the paths even when monitoring is
            // unsupported.
            if (FileExists(monitorExe))
            {
                log.Write($"This NDA supports Compliance monitor.");
                if (VersionCheck())
                {
                    SetHoursToGetBenchmark();
                    isCompliance = true;
                }
                else
                {
                    log.Write("Version check failed monitoring stopped.");
                    running = false;
                }
            }
            else
            {
                log.Write($"This NDA does not support Compliance monitor.");
                running = false;
            }

            // Both failure branches above clear running, so the loop only runs when isCompliance
            // is true.
            while (running)
            {
                try
                {
                    if (isCompliance)
                    {
                        // Tasks are processed before the clock, so an enable handled in this pass
                        // already affects the scan check that follows.
                        ProcessMonitorTasks();
                        ProcessTimeTick();
                    }
                }
                catch(Exception ex)
                {
                    log.Write($"Error StartThread: {ex.Message}");
                }

                Delay(1000);
            }
        }

        public virtual bool VersionCheck()
        {
            // Compared as an ordinal string, which orders correctly while both sides use this
            // fixed-width dotted form. Trailing output such as a newline after an equal prefix
            // still sorts as greater, so it is not rejected.
            const string supportedVersion = "2025.05.10.01";
            var monitorVersion = plugInWorker.GetVersion();
            if (string.IsNullOrEmpty(monitorVersion))
            {
                // Should not happened
                log.Write("Compliance monitor version is undefined");
                return false;
            }

            if (string.Compare(monitorVersion, supportedVersion, StringComparison.OrdinalIgnoreCase) < 0)
            {
                // There is no way back at the moment
                log.Write($"Compliance monitor version {monitorVersion} is not supported. Please update to {supportedVersion} or later.");
                return false;
            }

            log.Write($"Compliance monitor version in use is {monitorVersion}.");
            return true;
        }

        public virtual void ProcessTimeTick()
        {
            // Scans are keyed to the UTC minute, while benchmark fetches use local hours and
            // minutes.
            var now = GetCurrentUTCTime();

            TriggerScanTask(now);
            TriggerBenchmarkTask(now.ToLocalTime());
        }

        /// <summary>
        /// Example with hours {14, 20, 2, 8}: at 14:33 the first pass sets the latch and fetches,
        /// later passes that minute skip, and 14:34 clears the latch. At 15:33 the hour is not in
        /// the set, so nothing runs and the latch stays clear.
        /// </summary>
        public virtual void TriggerBenchmarkTask(DateTime now)
        {
            // Only starting benchmark checks at certain hours of the day.
            if ((now.Minute == MonitorThread.theMinuteToGetBenchmark) && !hasBenchmarkCheckThisHour)
            {
                // Only do this once per hour
                if (GetBenchmarkHours.Contains(now.Hour))
                {
                    hasBenchmarkCheckThisHour = true; // prevent multiple executions during this minute.
                    log.Write("Triggering get benchmark task for " + now.ToLongTimeString());
                    RunGetBenchmark();
                }
            }
            else if(now.Minute != MonitorThread.theMinuteToGetBenchmark)
            {
                hasBenchmarkCheckThisHour = false;
            }
        }

        /// <summary>
        /// At minute 0 the first pass scans and sets the latch. Any later minute clears it, so the
        /// next scan happens at the following hour's minute 0.
        /// </summary>
        public virtual void TriggerScanTask(DateTime now)
        {
            if ((now.Minute == 0) && (!hasRunThisHour))
            {
                // Only do this once per hour
                hasRunThisHour = true;
                log.Write($"Triggering monitoring task for {now.ToLongTimeString()}");
                RunMonitoring();
            }
            else if (now.Minute != 0)
            {
                hasRunThisHour = false;
            }
        }

        public virtual void ProcessMonitorTasks()
        {
            // these could block potentially for a bit... the tasks sorted list, but probably not an issue...
            lock (TaskManager.tasks)
            {
                // A separate list is built, so RemoveTask can delete from the dictionary inside
                // the loop without disturbing this iteration.
                var monitorTasksList = GetMonitorTasks(TaskManager.tasks, TaskManager.MonitorTaskNames);

                foreach (Task monitorTask in monitorTasksList)
                {
                    switch (monitorTask.name)
                    {
                        case "enablecmoscan":
                            EnableCMoFlag(monitorTask);
                            TaskManager.RemoveTask(monitorTask.id);
                            break;
                        case "disablecmoscan":
                            DisableCMoFlag(monitorTask);
                            TaskManager.RemoveTask(monitorTask.id);
                            break;
                    }
                }
            }
        }

        public virtual List<Task> GetMonitorTasks(SortedDictionary<int, Task> tasks, HashSet<string> monitorThreadTaskNames)
        {
            var taskList = new List<Task> { };

            foreach (Task task in tasks.Values)
            {
                // Task names are lowercased before lookup, so the set of names must hold lowercase
                // entries.
                if (monitorThreadTaskNames.Contains(task.name.ToLower()))
                {
                    taskList.Add(task);
                }
            }

            return taskList;
        }

        public virtual void EnableCMoFlag(Task task)
        {
            if (task == null)
            {
                return;
            }

            // USING MONITOR FLAG SETTINGS FROM THE STATE WORKER NOT JSON!!!
            var monitorFlag = stateWorker.GetMonitorState();

            // Stored CommandId acts as a high-water mark. Only a task with a larger id is applied,
            // and a repeated or older task is just acknowledged as Done.
            if (monitorFlag.CommandId < task.id)
            {
                SetCMoFlag(task, true);

                var now = GetCurrentUTCTime();

                // At minute 0 with no scan yet this hour, the immediate run is skipped because
                // TriggerScanTask runs it in the same pass. At minute 10 it runs now. At minute 54
                // or later it waits for the next hour.
                if ((now.Minute != 0 || hasRunThisHour) && now.Minute < minutesAllowedToStartImmediateScan)
                {
                    RunMonitoring();
                    // Stops TriggerScanTask from scanning again if this happened at minute 0. At
                    // any later minute the latch is cleared on the next tick.
                    hasRunThisHour = true;
                }
            }
            else
            {
                log.Write($"The task after {task.id} was already processed");
                SendDoneToWS(task.id);
            }
        }

        public virtual void DisableCMoFlag(Task task)
        {
            if (task == null)
            {
                return;
            }

            var monitorFlag = stateWorker.GetMonitorState();

            if (monitorFlag.CommandId < task.id)
            {
                SetCMoFlag(task, false);
                // ClearMonitorData re-reads the state and skips clearing if the flag is still on,
                // for example when saving the disabled state failed.
                ClearMonitorData();
            }
            else
            {
                log.Write($"The task after {task.id} was already processed");
                SendDoneToWS(task.id);
            }
        }

        public virtual void ClearMonitorData()
        {
            log.Write("## START CLEANING OF MONITOR DATA");

            try
            {
                var monitorFlag = stateWorker.GetMonitorState();

                if (monitorFlag.CMoFlag)
                {
                    return;
                }

                var result = plugInWorker.ClearMonitorData();

                log.Write("The task was finished with result: " + result);
            }
            catch (Exception ex)
            {
                log.Write("Cleaning monitor's data exception: " + ex.Message);
            }
        }

        public virtual void SetCMoFlag(Task task, bool cmoFlag)
        {
            log.Write("## START OF ENABLE/DISABLE MONITORING");

            try
            {
                log.Write("Starting receiving " + task.id.ToString() + " (" + task.name + ").");

                var benchmarkType = Utility.MyUtility.GetValueFromDictionary(task.parameters, "BenchmarkType", "").Trim();
                if (string.IsNullOrEmpty(benchmarkType) && task.name == "enablecmoscan")
                {
                    log.Write("benchmarkType is undefined");
                    // Returning here also skips the Done report at the end of the method, so the
                    // task is neither marked successful nor acknowledged.
                    return;
                }

                // A successful save sets the new high-water CommandId checked by EnableCMoFlag and
                // DisableCMoFlag.
                stateWorker.SetMonitorState(new MonitorFlaggerDto
                {
                    CommandId = task.id,
                    CMoFlag = cmoFlag,
                    CMoBenchmarkType = benchmarkType
                });
                log.Write("Monitoring successfully " + (cmoFlag ? "enabled" : "disabled"));
                task.success = true;
            }
            catch (Exception ex)
            {
                log.Write("Flagging monitor exception: " + ex.Message);
            }

            // Done is sent both after a save and after a save exception, but not after the early
            // return above.
            SendDoneToWS(task.id);
        }

        public void RunMonitoring()
        {
            try
            {
                log.Write("## CHECK THE STATE TO START OF MONITORING " + applianceId + " ");
                // Returns null when monitoring is off or settings are incomplete, which makes this
                // method log and exit without a scan.
                var benchmarkType = DetermineBenchmarkTypeForCurrentState();

                if (string.IsNullOrEmpty(benchmarkType))
                {
                    log.Write("## CHECK OF THE STATE TO START OF MONITORING FAILD NO BENCHMARK TYPE ");
                    return;
                }

                log.Write("## START OF MONITORING " + applianceId);

                var result = plugInWorker.RunMonitoring(benchmarkType);

                log.Write("Monitoring task was finished with result: " + result);
            }
            catch (Exception ex)
            {
                log.Write("Start monitor exception: " + ex.Message);
            }
        }

        public virtual void RunGetBenchmark()
        {
            try
            {
                log.Write("## CHECK THE STATE TO START OF GETTING BENCHMARK FOR " + applianceId + " ");
                var benchmarkType = DetermineBenchmarkTypeForCurrentState();

                log.Write("## START OF GETTING BENCHMARK FOR " + applianceId + " ");

                // Unlike RunMonitoring, the start line is logged before this check, so it appears
                // even when nothing runs.
                if (string.IsNullOrEmpty(benchmarkType))
                {
                    return;
                }

                var result = plugInWorker.RunGetBenchmark(benchmarkType);

                log.Write("Getting benchmark task was finished with result: " + result);
            }
            catch (Exception ex)
            {
                log.Write("Start monitor exception: " + ex.Message);
            }
        }

        public virtual string DetermineBenchmarkTypeForCurrentState()
        {
            // Each null return below is logged. The benchmark type is returned only when the flag
            // is on and the type, baseUrl and applianceId are all non-empty.
            var monitorFlag = stateWorker.GetMonitorState();

            if (!monitorFlag.CMoFlag)
            {
                log.Write($"## monitor is off for {applianceId}");
                return null;
            }

            if (string.IsNullOrEmpty(monitorFlag.CMoBenchmarkType))
            {
                log.Write("benchmarkType is undefined");
                return null;
            }

            if (string.IsNullOrEmpty(baseUrl))
            {
                log.Write("BaseUrl is undefined");
                return null;
            }
            if (string.IsNullOrEmpty(applianceId))
            {
                log.Write("ApplianceId is undefined");
                return null;
            }

            return monitorFlag.CMoBenchmarkType;
        }

        public virtual void SendDoneToWS(int taskId)
        {
            int tryNumber = 1;
            while (tryNumber <= maxTries)
            {
                try
                {
                    fmit_na_ws fmitWs = Work.GetFmitNaWs();

                    fmitWs.SetInternalScanStatus(taskId, "Done");
                    log.Write(string.Format(@"Status ""Done"" was sent to the server for task {0}", taskId));
                }
                catch (Exception ex)
                {
                    log.Write($"SendDoneToWS exception: {ex.Message} retrying {tryNumber} of {maxTries}");
                    // The delay is in milliseconds. Attempt 1 waits 1, attempt 2 waits (int)3.5 =
                    // 3, and attempt 3 waits 6, after which the loop ends.
                    int retryDelay = (int)(tryNumber + ((tryNumber - 1) * 1.5));
                    Delay(retryDelay);

                    tryNumber++;
                    continue;
                }
                // Reached only when SetInternalScanStatus did not throw, which ends the retries.
                return;
            }
        }


        /// <summary>
        /// Is the Shell Path of System.IO.File.Exists() so that we can override it correctly.
        /// Mainly a Convience function.
        /// </summary>
        /// <param name="path">The file (aka, path) to determine if it exists or not.</param>
        /// <returns>True if the file exists, false otherwise</returns>
        public virtual bool FileExists(string path) { return System.IO.File.Exists(path); }

        // This getter is so that we can override the behavior
        public virtual string GetApplicationPath() { return Program.applicationPath; }

        /// <summary>
        /// Wait the specified number of milliseconds
        /// </summary>
        /// <param name="millisecondsDelay"></param>
        public virtual void Delay(int millisecondsDelay)
        {
            // Blocks this thread for the whole delay.
            System.Threading.Tasks.Task.Delay(millisecondsDelay).Wait();
        }

        /// <summary>
        /// This is primarily to override for testing since DateTime.UTCNow is not sufficiently overridable for these tests. This is the cleanest and most obvious override path that's less confusing IMO.
        /// </summary>
        /// <returns>The current UTC date time</returns>
        public virtual DateTime GetCurrentUTCTime()
        {
            // All scheduling and immediate-scan checks read time through this method.
            return DateTime.UtcNow;
        }
    }
}
