/*
 * Holds a process-wide queue of pending tasks keyed by id and hands them to worker threads.
 * AddTask stores a clone of each new task and records its id. GetNextTask removes the lowest-id
 * task whose name matches, or any collection-type task when asked for "collection", and returns
 * another clone, so callers never share the queued object. Within this class the queue and the
 * requested-id list are only touched under a lock on tasks. WriteLog must run once before
 * GetNextTask, because it creates the log that GetNextTask writes to.
 */
using NetworkDetectiveInspector.Threads.CollectionRunner;
using System.Collections.Generic;

namespace NetworkDetectiveInspector.Threads.Tasks
{
    /// <summary>
    /// A unit of work with a name, string parameters and result fields. Clone copies both
    /// dictionaries entry by entry, so a clone can change its parameters on its own. The
    /// parentThread reference is shared between the original and the clone.
    /// </summary>
    public class Task : System.ICloneable
    {
        public int id = -1;
        public string name = "";
        public Dictionary<string, string> parameters = new Dictionary<string, string>();
        public Dictionary<string, string> siteParameters = new Dictionary<string, string>();
        public bool success = false;
        public string errMsg = "";
        public string resultFile = "";
        public string resultFileForConnector = "";
        /// <summary>
        /// Reads the "-jobkey" argument from the "|"-separated Flags parameter, and gives "" when
        /// Flags is missing or blank.
        /// </summary>
        public string JobKey
        {
            get
            {
                string jobKey = "";
                string flags = GetParameter("Flags");
                if (!string.IsNullOrWhiteSpace(flags))
                {
                    string[] args = flags.Split('|');
                    jobKey = Utility.MyUtility.ArgGetString(args, "-jobkey", "");
                }
                return jobKey;
            }
        }
        public bool startFromState = false;
        public CollectionRunnerThread parentThread;
        public string siteName = "";
        public AdminMsg adminMsg = null;
        public bool forSds = false;
        public bool forPrescan = false;
        public bool forDetector = false;
        public int detectorLevel = -1;
        public bool forItGlue = false;
        public bool scanTimeoutEnabled = false;

        object System.ICloneable.Clone()
        {
            Task task = new Task();
            task.id = id;
            task.name = name;
            task.success = success;
            task.errMsg = errMsg;
            task.resultFile = resultFile;
            task.resultFileForConnector = resultFileForConnector;
            task.startFromState = startFromState;
            task.parentThread = parentThread;
            task.siteName = siteName;
            task.forDetector = forDetector;
            task.forSds = forSds;
            task.detectorLevel = detectorLevel;
            task.forItGlue = forItGlue;
            task.scanTimeoutEnabled = scanTimeoutEnabled;

            task.parameters = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> entry in parameters)
            {
                task.parameters.Add(entry.Key, entry.Value);
            }
            
            task.siteParameters = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> entry in siteParameters)
            {
                task.siteParameters.Add(entry.Key, entry.Value);
            }

            // The clone gets a new, separate AdminMsg instance rather than the source's, and stays
            // null when the source has none.
            if (adminMsg != null)
            {
                task.adminMsg = new AdminMsg();
            }

            return task;
        }

        /// <summary>
        /// Returns "" rather than null for a missing name, so callers can use the result without
        /// null checks.
        /// </summary>
        public string GetParameter(string pname)
        {
            try
            {
                if (parameters.ContainsKey(pname))
                {
                    return parameters[pname];
                }
            }
            catch { }
            return "";
        }

        public bool IsUploadToReporterSet()
        {
            try
            {
                string flags = GetParameter("Flags");
                // This is a plain substring test: the flag matches anywhere in the Flags text,
                // with no check on the separators around it.
                if (flags.Contains("-uploadtoreporter"))
                {
                    return true;
                }
            }
            catch { }

            return false;
        }
    }

    public static class TaskManager
    {
        /// <summary>
        /// The set is case-insensitive, so "DisableCmoScan" and "disablecmoscan" both match.
        /// </summary>
        public static HashSet<string> MonitorTaskNames { get; private set; } = new HashSet<string>(System.StringComparer.InvariantCultureIgnoreCase)
        {
            "disablecmoscan", "enablecmoscan"
        };
        /// <summary>
        /// SortedDictionary iterates in ascending id order, so GetNextTask always hands out the
        /// lowest matching id first.
        /// </summary>
        public static SortedDictionary<int, Task> tasks = new SortedDictionary<int, Task>();
        private static Utility.Log log;
        private static List<string> hideParams = new List<string>();
        public static List<string> collectionNames = new List<string>();
        /// <summary>
        /// Holds the ids accepted by AddTask. They are kept after the task is taken or removed, so
        /// NeedToProcessId still recognises them.
        /// </summary>
        public static List<int> requestedTaskIds = new List<int>();

        public static void WriteLog()
        {
            if (log == null)
            {
                // The log is created on the first call only; GetNextTask writes to this log
                // without creating it.
                log = new Utility.Log(Program.applicationPath + "\\log", "taskmanager.dbg");
                log.PreviousDirectory = Program.applicationPath + "\\log\\previous";
                log.LogsToKeep = Work.config.logsToKeep;
                log.Open();
                log.Write("Version: " + Version.version);
            }

            lock (tasks)
            {
                if (hideParams.Count == 0)
                {
                    hideParams.Add("password");
                    hideParams.Add("pwd");
                }

                // With an empty queue nothing is written, not even the header.
                if (tasks.Count == 0)
                    return;

                log.Write("Tasks: ");
                int count = 0;
                foreach (KeyValuePair<int, Task> entry in tasks)
                {
                    count++;
                    log.Write("  ID: " + entry.Value.id.ToString());
                    log.Write("    Name: " + entry.Value.name);

                    log.Write("    Site:" + entry.Value.siteName);

                    try
                    {
                        // The whole task, parameters included, is serialized to JSON and
                        // registered as sensitive under "TaskManager". If serialization fails,
                        // only that task is skipped.
                        Work.RegisterSensitiveInfo("TaskManager", Newtonsoft.Json.JsonConvert.SerializeObject(entry.Value));
                    }
                    catch { }
                }

                if (count == 0)
                {
                    log.Write("  <none>");
                }
            }
        }

        public static bool NeedToProcessId(int id)
        {
            lock (tasks)
            {
                // Caps the list: at 500 entries, the 100 entries at positions 399 to 498 are
                // dropped, which leaves 400.
                if (requestedTaskIds.Count >= 500)
                {
                    requestedTaskIds.RemoveRange(399, 100);
                }
                return requestedTaskIds.Contains(id);
            }
        }

        public static bool AddTask(Task task)
        {
            // A task whose id is still -1 or whose name is empty is rejected before the lock is
            // taken.
            if (task.id == -1 || string.IsNullOrEmpty(task.name))
                return false;

            lock (tasks)
            {
                try
                {
                    // A duplicate id is not replaced; the call returns false and the queued task
                    // stays as it was.
                    if (tasks.ContainsKey(task.id) == false)
                    {
                        // A clone is stored, so later changes the caller makes to its own object
                        // do not reach the queue.
                        Task newTask = CloneTask(task);
                        Audit.AddTask(newTask);
                        tasks.Add(newTask.id, newTask);
                        requestedTaskIds.Add(newTask.id);
                        return true;
                    }
                }
                catch { }
            }

            return false;
        }

        /// <summary>
        /// Returns null instead of throwing if cloning fails.
        /// </summary>
        public static Task CloneTask(Task task)
        {
            try
            {
                return ((System.ICloneable)task).Clone() as Task;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns null when no queued task matches.
        /// </summary>
        public static Task GetNextTask(string taskName, string threadId)
        {
            lock (tasks)
            {
                BuildCollectionNames();

                foreach (KeyValuePair<int, Task> entry in tasks)
                {
                    // Names are compared case-insensitively, using ToLower on both sides.
                    if (entry.Value.name.ToLower() == taskName.ToLower())
                    {
                        string opcode = "";
                        if (entry.Value.parameters.ContainsKey("opcode"))
                        {
                            opcode = entry.Value.parameters["opcode"];
                        }
                        log.Write("Giving command " + opcode + " (" + entry.Value.id.ToString() + ") to thread " + threadId + ".");
                        // Removing inside the foreach works only because the method returns right
                        // after, before the enumerator moves on.
                        tasks.Remove(entry.Value.id);
                        return CloneTask(entry.Value);
                    }
                    else if (taskName.ToLower() == "collection")
                    {
                        // A request for "collection" takes any task whose lower-cased name is in
                        // collectionNames. This branch does not write the log line that the
                        // exact-name branch writes.
                        if (collectionNames.Contains(entry.Value.name.ToLower()))
                        {
                            tasks.Remove(entry.Value.id);
                            return CloneTask(entry.Value);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// An unknown id is ignored, and a removed id stays in requestedTaskIds.
        /// </summary>
        public static void RemoveTask(int taskId)
        {
            lock (tasks)
            {
                try
                {
                    if (tasks.ContainsKey(taskId))
                        tasks.Remove(taskId);
                }
                catch { }
            }
        }

        private static void BuildCollectionNames()
        {
            // The list is filled once, on first use; later calls return at once.
            if (collectionNames.Count > 0)
                return;

            collectionNames.Add("ndcscan");
            collectionNames.Add("hdcscan");
            collectionNames.Add("pciscan");
            collectionNames.Add("openvasscan");
            collectionNames.Add("ndpush");
            collectionNames.Add("sqlscan");
            collectionNames.Add("pushscan");
            collectionNames.Add("rdcscan");
            collectionNames.Add("exchangescan");
            collectionNames.Add("mscloudscan");
            collectionNames.Add("awscloudscan");
        }
    }

}
