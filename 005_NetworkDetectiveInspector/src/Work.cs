using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using NetworkDetectiveInspector.com.evlatro.go;
using NetworkDetectiveInspector.RobotParameters;
using NetworkDetectiveInspector.Threads.AutoUpdater;
using NetworkDetectiveInspector.Threads.CollectionRunner;
using NetworkDetectiveInspector.Threads.CommandRunner;
using NetworkDetectiveInspector.Threads.ExternalScans;
using NetworkDetectiveInspector.Threads.Locator;
using NetworkDetectiveInspector.Threads.Monitor;
using NetworkDetectiveInspector.Threads.Reporter;
using NetworkDetectiveInspector.Threads.RepositoryManager;
using NetworkDetectiveInspector.Threads.Tasks;
using NetworkDetectiveInspector.Threads.WebServiceConnector;
using NetworkDetectiveInspector.Threads.WindowsActivation;
using NetworkDetectiveInspector.Tools;
using Utility;
using GalneLin.Logger;

namespace NetworkDetectiveInspector
{
    /// <summary>Settings read from main.cfg.</summary>
    public class WorkConfig
    {
        public int logsToKeep = 5;
        public int statusUpdateSecs = 60;
        public int daysBeforeAutoUpdate = 7;
        public string connectorId = "";
        public int taskPollSecs = 5;
    }

    /// <summary>
    /// The agent: loads main.cfg (device id, back end, mode), registers the device when it has a
    /// registration code but no id, starts every worker thread and reports status to the back end
    /// until stopped. Also the home of the agent-wide state the threads share.
    /// </summary>
    public class Work
    {
        public static string cwd = Program.applicationPath;
        public static string repositoryBase = cwd + @"\repository\";
        public static string updaterBase = cwd + @"\..\updater\";
        public static string rfshareBase = @"c:\rfshare\";
        public static string accessibleIpsFile = cwd + @"\state\accessible-ips.txt";
        public static string proxyFile = cwd + @"\" + Utility.Network.Proxy.settingsFile;
        public static string configFile = cwd + @"\main.cfg";

        public static string deviceId = "";
        public static string deviceIdOverride = "";
        public static string registrationCodeOverride = "";
        public static bool forFarmOverride = false;
        public static string accountId = "";

        public static List<string> scanFileExts = new List<string> { ".ndf", ".hdf", ".pci", ".pcd", ".sdf", ".cdf", ".ldf", ".wdf", ".ddf", ".edf", ".adf", ".azdf", ".aws", ".zip" };
        public static List<string> betaAccountIds = new List<string>();
        public static TimeSpan defaultScanTimeout = new TimeSpan(24, 0, 0);
        public static object repositoryLock = new object();

        public static bool forDiscoveryAgent = false;
        public static bool forNetworkGlueCollector = false;
        public static bool forRemoteDataCollector = false;
        public static bool forEvlaTroServer = false;
        public static bool isReportServer = false;

        public static bool deprovision = false;
        public static bool reboot = false;
        public static bool restartMainService = false;
        public static string mainServiceName = "Network Detective Inspector";
        public static string updaterServiceName = "NDSU";

        /// <summary>Back-end host names (placeholders until main.cfg names them) and the account's cipher and domain.</summary>
        public static string wsHost = "YOUR_WS_HOST";
        public static string wcfHost = "YOUR_WCF_HOST";
        public static string wsCipher = "";
        public static string wsDomain = "";
        /// <summary>Base address of the back-end services; main.cfg "backendurl", else https://wsHost/.</summary>
        public static string backendUrl = "";
        public static caltero_na_ws calteroWs = null;

        public static WorkConfig config = new WorkConfig();

        static Log log = null;
        static AgentLogger agentLogger = null;
        static bool configLoaded = false;
        static readonly object configLock = new object();

        bool running = true;
        readonly List<Action> stoppers = new List<Action>();

        /// <summary>
        /// Reads main.cfg: name=value lines, '#' or '/' starts a comment, names in any case.
        /// </summary>
        public static void LoadConfig()
        {
            lock (configLock)
            {
                configLoaded = true;
                if (!File.Exists(configFile)) return;
                foreach (string raw in File.ReadAllLines(configFile))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("#") || line.StartsWith("/")) continue;
                    int eq = line.IndexOf('=');
                    if (eq < 1) continue;
                    string name = line.Substring(0, eq).Trim().ToLower();
                    string value = line.Substring(eq + 1).Trim();
                    switch (name)
                    {
                        case "deviceid": deviceId = value.ToUpper(); break;
                        case "accountid": accountId = value; break;
                        case "wshost": wsHost = value; break;
                        case "wcfhost": wcfHost = value; break;
                        case "wscipher": wsCipher = value; break;
                        case "wsdomain": wsDomain = value; break;
                        case "backendurl": backendUrl = value; break;
                        case "connectorid": config.connectorId = value; break;
                        case "logstokeep": int.TryParse(value, out config.logsToKeep); break;
                        case "statusupdatesecs": int.TryParse(value, out config.statusUpdateSecs); break;
                        case "daysbeforeautoupdate": int.TryParse(value, out config.daysBeforeAutoUpdate); break;
                        case "taskpollsecs": int.TryParse(value, out config.taskPollSecs); break;
                        case "discoveryagent": forDiscoveryAgent = value.ToLower() == "true"; break;
                        case "networkglue": forNetworkGlueCollector = value.ToLower() == "true"; break;
                        case "pelmevanserver": forEvlaTroServer = value.ToLower() == "true"; break;
                        case "reportserver": isReportServer = value.ToLower() == "true"; break;
                        case "betaaccountids": betaAccountIds = MyUtility.StringToList(value); break;
                    }
                }
            }
        }

        /// <summary>Writes name=value into main.cfg, replacing an earlier line of that name.</summary>
        public static void SaveConfigValue(string name, string value)
        {
            lock (configLock)
            {
                List<string> lines = File.Exists(configFile) ? new List<string>(File.ReadAllLines(configFile)) : new List<string>();
                lines.RemoveAll(l => l.Trim().ToLower().StartsWith(name.ToLower() + "="));
                lines.Add(name + "=" + value);
                File.WriteAllLines(configFile, lines.ToArray());
            }
        }

        /// <summary>The address of one back-end service under the base address.</summary>
        public static string GetBackendUrl(string service)
        {
            return GetBackendUrl(service, wsHost);
        }

        /// <summary>The address of a service on a back-end host (wsHost, wcfHost): under backendurl when main.cfg sets it, else https://host/.</summary>
        public static string GetBackendUrl(string service, string host)
        {
            if (!configLoaded) LoadConfig();
            string b = backendUrl != "" ? backendUrl : "https://" + host + "/";
            return b.TrimEnd('/') + "/" + service;
        }

        public static fmit_na_ws GetFmitNaWs() => new fmit_na_ws();
        public static LogTransferService.LogTransferClient GetLogTransferClient() => new LogTransferService.LogTransferClient();
        public static ZoneScanTransfer.svc.ZoneScanTransferClient GetZoneScanTransferClient() => new ZoneScanTransfer.svc.ZoneScanTransferClient();

        public void Start()
        {
            Directory.SetCurrentDirectory(cwd);
            MyUtility.CreateDir(cwd + @"\log\previous");
            MyUtility.CreateDir(cwd + @"\state");
            MyUtility.CreateDir(cwd + @"\tmp");
            MyUtility.CreateDir(repositoryBase);
            LoadConfig();
            if (forRemoteDataCollector) mainServiceName = "NDRDC";
            if (forFarmOverride) isReportServer = true;

            log = new Log(cwd + @"\log", "main.dbg");
            log.PreviousDirectory = cwd + @"\log\previous";
            log.LogsToKeep = config.logsToKeep;
            log.Open();
            log.Write("Version: " + Version.version);

            LoadChannelFlags();
            StartAgentLogger();
            Register();
            log.Write("Device ID: " + deviceId);
            log.Write("Back end: " + GetBackendUrl(""));
            calteroWs = GetFmitNaWs();

            // The Task Scheduler is Windows's own; elsewhere its library fails in a finalizer, which takes the runtime down.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                try { TaskScheduler.ConfigureScheduledTasks(log); }
                catch (Exception ex) { log.Write("Scheduled tasks: " + ex.Message); }
            }
            else log.Write("Scheduled tasks: the Task Scheduler is not available on this system.");
            SendRobotParameters();

            StartThreads();
            Console.WriteLine("Network Detective Inspector " + Version.version + " running (device " + deviceId + ").");

            DateTime nextStatus = DateTime.UtcNow;
            while (running)
            {
                try
                {
                    if (File.Exists("cancelscan.txt"))
                    {
                        MyUtility.FileDelete("cancelscan.txt");
                        log.Write("Cancel scan requested.");
                        CancelScans(CollectionRunnerThread.scanRunningId);
                        CollectionRunnerThread.collectionCanceled = true;
                    }
                    if (DateTime.UtcNow >= nextStatus && deviceId != "")
                    {
                        nextStatus = DateTime.UtcNow.AddSeconds(Math.Max(config.statusUpdateSecs, 10));
                        SendStats(GetFmitNaWs(), log);
                    }
                }
                catch (Exception ex)
                {
                    log.Write(ex.Message);
                }
                Thread.Sleep(1000);
            }
        }

        void StartThreads()
        {
            Log monitorLog = new Log(cwd + @"\log", "monitor.dbg");
            monitorLog.PreviousDirectory = cwd + @"\log\previous";
            string baseUrl = GetBackendUrl("");

            TasksThread tasks = new TasksThread();
            CommandRunnerThread commandRunner = new CommandRunnerThread();
            CollectionRunnerThread collectionRunner = new CollectionRunnerThread();
            StatsThread stats = new StatsThread();
            AutoUpdaterThread autoUpdater = new AutoUpdaterThread();
            LocatorThread locator = new LocatorThread();
            MonitorThread monitor = new MonitorThread(monitorLog, deviceId, baseUrl, new MonitorStateWorker(monitorLog, deviceId), new MonitorPlugInWorker(monitorLog, deviceId, baseUrl));
            RepositoryManagerThread repositoryManager = new RepositoryManagerThread();
            IisConnectorThread iisConnector = new IisConnectorThread();
            WindowsActivationThread windowsActivation = new WindowsActivationThread();
            ExternalScansThread externalScans = new ExternalScansThread();
            ReporterThread reporter = new ReporterThread();

            Start("tasks", tasks.Start, tasks.Stop);
            Start("command runner", commandRunner.Start, commandRunner.Stop);
            Start("collection runner", collectionRunner.Start, collectionRunner.Stop);
            Start("stats", stats.Start, stats.Stop);
            Start("auto updater", autoUpdater.Start, autoUpdater.Stop);
            Start("locator", locator.Start, locator.Stop);
            Start("monitor", monitor.Start, monitor.Stop);
            Start("repository manager", repositoryManager.Start, repositoryManager.Stop);
            Start("iis connector", iisConnector.Start, iisConnector.Stop);
            Start("windows activation", windowsActivation.Start, windowsActivation.Stop);
            Start("external scans", externalScans.Start, externalScans.Stop);
            Start("reporter", () => reporter.Start(), reporter.Stop);
        }

        void Start(string name, Action start, Action stop)
        {
            try
            {
                start();
                stoppers.Add(stop);
                log.Write("Started thread: " + name);
            }
            catch (Exception ex)
            {
                log.Write("Failed to start thread " + name + ": " + ex.Message);
            }
        }

        public void Stop()
        {
            running = false;
            foreach (Action stop in stoppers)
            {
                try { stop(); } catch { }
            }
            log?.Write("Stopped.");
        }

        /// <summary>The channel flags in c:\rfshare (written by the maintenance command) into Version.</summary>
        static void LoadChannelFlags()
        {
            Version.useTorlatix = File.Exists(Path.GetFullPath(Version.torlatixFile)); // Mono's File.Exists maps no backslash of a relative path
            Version.useGvm10 = File.Exists(Version.gvm10File);
            Version.isFarmReportServer = File.Exists(Version.farmReportServerFile);
        }

        /// <summary>
        /// The sensitive log (task contents and the like) is written encrypted to
        /// log\sensitive.log with the public key in agentlog.key; without that key it is not kept.
        /// </summary>
        static void StartAgentLogger()
        {
            try
            {
                string keyFile = cwd + @"\agentlog.key";
                if (File.Exists(keyFile))
                {
                    agentLogger = new AgentLogger(File.ReadAllBytes(keyFile), cwd + @"\log\sensitive.log", cwd + @"\log\previous");
                    agentLogger.LogsToKeep = config.logsToKeep;
                }
            }
            catch (Exception ex)
            {
                log.Write("Agent logger: " + ex.Message);
            }
        }

        /// <summary>
        /// -deviceid sets the device id; else, without an id, -regcode registers this machine with
        /// the back end, which answers the new id. Either is saved to main.cfg.
        /// </summary>
        static void Register()
        {
            if (deviceIdOverride != "")
            {
                deviceId = deviceIdOverride.ToUpper();
                SaveConfigValue("deviceid", deviceId);
            }
            else if (deviceId == "" && registrationCodeOverride != "" && Version.useRegistration)
            {
                try
                {
                    string id = GetFmitNaWs().AddOrangeId(registrationCodeOverride, Environment.MachineName);
                    if (!string.IsNullOrEmpty(id))
                    {
                        deviceId = id.ToUpper();
                        SaveConfigValue("deviceid", deviceId);
                        log.Write("Registered as " + deviceId);
                    }
                }
                catch (Exception ex)
                {
                    log.Write("Registration failed: " + ex.Message);
                }
            }
            if (deviceId == "") log.Write("This device is not registered (no device id).");
        }

        /// <summary>The device's OS facts and its Datto RMM id as robot parameters.</summary>
        static void SendRobotParameters()
        {
            try
            {
                RobotParametersHelper helper = new RobotParametersHelper(log);
                helper.GetRobotParameterData();
                RobotParametersHelper.SendParameterToRobotParameters(deviceId, calteroWs, new CommandParameter[]
                {
                    new CommandParameter { Name = "OS_VERSION", Value = helper.osVersion },
                    new CommandParameter { Name = "OS_CONFIG", Value = helper.osConfig },
                    new CommandParameter { Name = "OS_EDITION", Value = helper.osEditionId },
                    new CommandParameter { Name = "PS_VERSION", Value = helper.psVersion },
                });
            }
            catch (Exception ex)
            {
                log.Write("Robot parameters: " + ex.Message);
            }
            MonitorDrmmHelper.GetDRMMDeviceIdAndSendToParameters(log, deviceId, GetFmitNaWs());
        }

        /// <summary>A task's status to the back end, then the device's stats.</summary>
        public static void ChangeStatusAndStats(fmit_na_ws ws, Log log, Task task, string status)
        {
            try
            {
                ws.SetInternalScanStatus(task.id, status);
            }
            catch (Exception ex)
            {
                log.Write("Status update failed: " + ex.Message);
            }
            SendStats(ws, log);
        }

        /// <summary>The device's status and load as robot parameters.</summary>
        public static void SendStats(fmit_na_ws ws, Log log)
        {
            try
            {
                Threads.StatRunner.Stats stats = new Threads.StatRunner.Stats();
                StatsThread.GetStats(ref stats, true);
                string running = CollectionRunnerThread.scanRunning;
                ws.SaveOrangeParameters(deviceId, new CommandParameter[]
                {
                    new CommandParameter { Name = "LAST_SEEN_UTC", Value = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") },
                    new CommandParameter { Name = "STATUS", Value = running == "" ? "Idle" : "Running " + running },
                    new CommandParameter { Name = "VERSION", Value = Version.version },
                    new CommandParameter { Name = "CPU_PCT", Value = stats.windowsStats.cpuPct.ToString() },
                    new CommandParameter { Name = "MEM_USED_PCT", Value = stats.windowsStats.memUsedPct.ToString() },
                });
            }
            catch (Exception ex)
            {
                log?.Write("Stats update failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Version facts: this version; the available one of the update channel (from the back
        /// end, "N/A" when unknown); the channel; auto-update.txt.
        /// </summary>
        public static void GetStatusUpdateInfo(UpdateInfo ui)
        {
            ui.applianceVersion = Version.version;
            ui.os = Environment.OSVersion.ToString();
            ui.updateSite = File.Exists(Version.alphaFile) ? "alpha" : File.Exists(Version.betaFile) ? "beta" : File.Exists(Version.internalFile) ? "internal" : File.Exists(Version.supportFile) ? "support" : "production";
            try { ui.autoUpdateEnabled = File.Exists("auto-update.txt") ? File.ReadAllText("auto-update.txt").Trim() : "False"; } catch { }
            try
            {
                ui.availableVersion = GetFmitNaWs().GetAvailableVersion(deviceId, ui.updateSite);
                if (string.IsNullOrEmpty(ui.availableVersion)) ui.availableVersion = "N/A";
            }
            catch
            {
                ui.availableVersion = "N/A";
            }
            ui.upToDate = ui.availableVersion == "N/A" ? "N/A" : (ui.availableVersion == Version.version).ToString();
        }

        /// <summary>
        /// Tries each back-end check up to tries times (the requestor-IP round trip unless
        /// skipWsRegionsTest); one result line each into ui.communication.
        /// </summary>
        public static void TestAllCommunication(UpdateInfo ui, int tries, int timeoutMs, bool toConsole, bool skipWsRegionsTest)
        {
            string report = "";
            report += Test("Web service " + GetBackendUrl("fmit_na_ws.asmx"), tries, () =>
            {
                fmit_na_ws ws = GetFmitNaWs();
                ws.Timeout = timeoutMs;
                return ws.CanConnect() ? "OK" : "refused";
            });
            if (!skipWsRegionsTest) report += Test("Requestor IP", tries, () =>
            {
                fmit_na_ws ws = GetFmitNaWs();
                ws.Timeout = timeoutMs;
                return ws.GetRequestorIp();
            });
            ui.communication = report;
            if (toConsole) Console.Write(report);
        }

        static string Test(string name, int tries, Func<string> test)
        {
            string result = "";
            for (int i = 1; i <= tries; i++)
            {
                try
                {
                    result = test();
                    break;
                }
                catch (Exception ex)
                {
                    result = "FAILED: " + ex.Message;
                }
            }
            return name + ": " + result + Environment.NewLine;
        }

        /// <summary>-testbackend: the communication checks, printed.</summary>
        public static void TestBackend(string[] args)
        {
            LoadConfig();
            Console.WriteLine("Device ID: " + deviceId);
            Console.WriteLine("Back end: " + GetBackendUrl(""));
            TestAllCommunication(new UpdateInfo(), MyUtility.ArgGetInt(args, "-tries", 1), MyUtility.ArgGetInt(args, "-timeout", 30000), true, false);
        }

        /// <summary>Diagnostics for healthcheck and getlogs.</summary>
        public static string GetDiagString()
        {
            string s = "Device ID: " + deviceId + Environment.NewLine;
            s += "Version: " + Version.version + Environment.NewLine;
            s += "Mode: " + (forRemoteDataCollector ? "RDC" : forDiscoveryAgent ? "Discovery Agent" : forNetworkGlueCollector ? "Network Glue Agent" : "Inspector") + Environment.NewLine;
            s += "Working Folder: " + cwd + Environment.NewLine;
            s += "Back End: " + GetBackendUrl("") + Environment.NewLine;
            s += "Scan Running: " + (CollectionRunnerThread.scanRunning == "" ? "none" : CollectionRunnerThread.scanRunning + " (" + CollectionRunnerThread.scanRunningId + ")") + Environment.NewLine;
            lock (TaskManager.tasks) s += "Queued Tasks: " + TaskManager.tasks.Count.ToString() + Environment.NewLine;
            try
            {
                DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(cwd)));
                s += "Free Disk: " + (drive.AvailableFreeSpace / (1024 * 1024)).ToString() + " MB" + Environment.NewLine;
            }
            catch { }
            UpdateInfo ui = new UpdateInfo();
            TestAllCommunication(ui, 1, 30000, false, true);
            s += ui.communication;
            return s;
        }

        /// <summary>
        /// Cancels task id: drops it from the queue and ends the collector programs that a running
        /// collection started.
        /// </summary>
        public static void CancelScans(int id)
        {
            LogWrapper("Cancel scans (" + id.ToString() + ").");
            TaskManager.RemoveTask(id);
            if (id != 0 && CollectionRunnerThread.scanRunningId != id) return;
            foreach (string exe in new[] { "nddc", "prirabex", "torlatix", "WmiDispatcherCmdLine", "nacmdline", "ssdc", "eddc", "msclouddc", "awsclouddc" })
            {
                try { MyUtility.KillProcessByName(exe); } catch { }
            }
        }

        /// <summary>
        /// A time span in unit ("hours" or "minutes") from the number in file; the default when
        /// the file is missing, unreadable or outside [min, max].
        /// </summary>
        public static TimeSpan GetTimeSpanFromFile(string file, TimeSpan defaultValue, int min, int max, string unit)
        {
            try
            {
                if (!File.Exists(file)) return defaultValue;
                double value;
                if (!double.TryParse(File.ReadAllText(file).Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value)) return defaultValue;
                if (value < min || value > max) return defaultValue;
                return unit == "minutes" ? TimeSpan.FromMinutes(value) : TimeSpan.FromHours(value);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static bool IsForSdsVersion2(Task task)
        {
            return Version.useSdsOverride || task.forSds;
        }

        public static bool IsUsingAlphaVersionAPI()
        {
            return File.Exists(Version.internalWsFile);
        }

        public static void LogWrapper(string s)
        {
            try { log?.Write(s); } catch { }
        }

        public static void RegisterSensitiveInfo(string source, string json)
        {
            agentLogger?.LogInfo("[" + source + "] " + json, LogAccessModifier.Private);
        }

        /// <summary>Replaces the files of dst with those of src.</summary>
        public static void UpdatePreviousFolderFiles(string src, string dst)
        {
            MyUtility.CreateDir(dst);
            foreach (string f in Directory.GetFiles(dst)) MyUtility.FileDelete(f);
            foreach (string f in Directory.GetFiles(src)) File.Copy(f, Path.Combine(dst, Path.GetFileName(f)), true);
        }
    }
}
