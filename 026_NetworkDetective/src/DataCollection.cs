using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Utility;

namespace NetworkDetective
{
    /// <summary>
    /// The network collector (NDC, Run: the computers of Active Directory and of IP ranges, written
    /// to &lt;outbase&gt;.ndf) and the local-computer collector (LDC, RunLocal: this computer and
    /// its files, written to &lt;localname&gt;.cdf). Both write an SQLite database (SQLiteOutput)
    /// that is zipped into the result file with the run's log. State is static, as the GUIs and
    /// the console programs read and set it while a run goes on; a local run's folder and database are its thread's own.
    /// </summary>
    public static partial class DataCollection
    {
        public static string version = NetworkDetective.Version.version;
        public static string protocol = "2.0";

        // run state
        public static List<string> argList = new List<string>();
        public static string cwd = "";
        public static string workdir { get { return localWorkdir ?? networkWorkdir; } set { networkWorkdir = value; } }
        private static string networkWorkdir = "";
        public static string guid = "";
        public static DateTime runDate = DateTime.Now;
        public static bool wrapItUp = false;
        public static bool cancelCollection = false;
        public static bool allDone = false;
        public static bool silent = false;
        public static Process _guiProcess = null;
        // Each area's last status, written to status-ndc.txt in the work folder, where the appliance agent reads it.
        public static CollectionStatus collectionStatus = new CollectionStatus();
        public static SQLiteOutput ndfSql { get { return localSql ?? networkSql; } set { networkSql = value; } }
        private static SQLiteOutput networkSql = null;
        // A local run keeps its folder and database on its own thread, as a network run may go on beside it.
        [ThreadStatic] private static string localWorkdir;
        [ThreadStatic] private static SQLiteOutput localSql;
        public static NdLog mainLog = null;
        public static NdLog localLog = null;
        private static readonly object logLock = new object();

        // credentials
        public static string credsUser = "";
        public static string credsPwd = "";
        public static string credsDomain = "";
        public static string credsUserFq = "";
        public static Dictionary<string, string> wmiCreds = new Dictionary<string, string>();

        // Active Directory
        public static string adDc = "";
        public static string adError = "";
        public static List<string> adComputers = new List<string>();
        public static bool adComputersFinished = false;
        public static bool skipAd = false;
        public static bool skipAdComputers = false;
        public static List<WantedDomain> wantedDomains = new List<WantedDomain>();
        public static bool ouTest = false;
        public static string ouresults = "";

        // network
        public static List<string> ipRangeList = new List<string>();
        public static int ipCount = 0;
        public static List<string> localIpList = new List<string>();
        public static string localComputerName = "";
        public static int netThreads = 20;
        public static int computerThreads = 10;
        public static int computerTimeout = 30;
        public static bool skipScanHost = false;
        public static bool applianceRun = false;
        public static bool withPush = false;
        public static bool forPrirabex = false;
        public static bool getEventLogs = true;
        public static bool getUpdates = true;

        // MBSA
        public static int mbsaThreads = 0;
        public static string mbsaUser = "";
        public static string mbsaPwd = "";

        // internet
        public static bool getInternet = true;
        public static bool getSpeedChecks = true;
        public static string ndtServers = "";
        public static int ndtTimeout = 10;

        // local run and file scans
        public static string localRunOutbase = "";
        public static string cdfStatusFile = "cdf-status.txt";
        public static List<Regex> hipaaUrlRegexs = new List<Regex>();
        public static int convertMaxMb = 250;
        public static int convertTimeoutMins = 5;
        public static int pdfTimeoutMins = 5;
        public static long fileContentSideExcludeOverBytes = 100L * 1024 * 1024;
        public static List<WindowsUpdate> localWindowsUpdates = null;
        public static List<WindowsUpdateHistory> localWindowsUpdatesHistory = null;

        public static string GetVersion()
        {
            return version;
        }

        /// <summary>The base name of a local run's files: the computer's name and its MAC address.</summary>
        public static string GetLocalRunOutbase()
        {
            string outbase = Environment.MachineName;
            try
            {
                string mac = MyUtility.GetMacAddress();
                if (!string.IsNullOrEmpty(mac)) outbase += "-" + mac;
            }
            catch { }
            return outbase;
        }

        /// <summary>Adds the arguments of a parameter file (one argument a line) to argList.</summary>
        public static void LoadParamFile(string pfile, ref List<string> argList)
        {
            if (!File.Exists(pfile)) return;
            try
            {
                foreach (string line in File.ReadAllLines(pfile))
                {
                    if (line.Trim() != "") argList.Add(line.Trim());
                }
            }
            catch { }
        }

        /// <summary>Settings that the network and the local run share, from the command line.</summary>
        public static void SetCommonGlobals(string[] args)
        {
            List<string> list = MyUtility.DecodeArgs(args);
            SetCommonGlobals(list);
        }

        private static void SetCommonGlobals(List<string> list)
        {
            convertMaxMb = MyUtility.ArgGetInt(list, "-convertmaxmb", convertMaxMb);
            convertTimeoutMins = MyUtility.ArgGetInt(list, "-converttimeout", convertTimeoutMins);
            int maxMb = MyUtility.ArgGetInt(list, "-filemaxmb", 0);
            if (maxMb > 0) fileContentSideExcludeOverBytes = maxMb * 1024L * 1024L;
            skipScanHost = MyUtility.ArgHave(list, "-ignorescanhost");
            applianceRun = MyUtility.ArgHave(list, "-fornda");
            withPush = MyUtility.ArgHave(list, "-push") || MyUtility.ArgHave(list, "-pushtool");
            forPrirabex = MyUtility.ArgHave(list, "-nmap");
            if (MyUtility.ArgHave(list, "-skipeventlogs") || MyUtility.ArgHave(list, "-skiplogonevents")) getEventLogs = false;
            if (MyUtility.ArgHave(list, "-skipupdates")) getUpdates = false;
            WindowsUpdateAgent.offlineCabFile = MyUtility.ArgGetString(list, "-wsusscn2", WindowsUpdateAgent.offlineCabFile);
        }

        /// <summary>Gets the local computer's installed updates and update history for the local run.</summary>
        public static void GetWindowsUpdates()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                // The agent is a Windows COM server; elsewhere creating it takes the runtime down.
                WriteToLocalLog("Windows updates: the Windows Update Agent is not available on this system.", 0, true, true);
                return;
            }
            try
            {
                WriteToLocalLog("Getting Windows updates...", 0, true, true);
                localWindowsUpdates = WindowsUpdateAgent.GetInstalledUpdates();
                localWindowsUpdatesHistory = WindowsUpdateAgent.GetUpdateHistory();
                WriteToLocalLog("Windows updates: " + localWindowsUpdates.Count + ", history entries: " + localWindowsUpdatesHistory.Count, 0, true, true);
            }
            catch (Exception e)
            {
                WriteToLocalLog("Windows updates could not be read: " + e.Message, 0, true, true);
            }
        }

        /// <summary>
        /// The NDT speed-test sites offered: the closest M-Lab server (its location as the locate
        /// service reports it, as JSON) and regions by country.
        /// </summary>
        public static List<MyNdt> GetSpeedCheckSites()
        {
            List<MyNdt> sites = new List<MyNdt>();
            MyNdt closest = new MyNdt();
            closest.region = "CLOSEST";
            closest.location = "CLOSEST";
            string result = "";
            try
            {
                if (MyUtility.GetUrl("https://locate.measurementlab.net/v2/nearest/ndt/ndt7", 5000, ref result))
                {
                    Newtonsoft.Json.Linq.JObject o = Newtonsoft.Json.Linq.JObject.Parse(result);
                    Newtonsoft.Json.Linq.JToken location = o.SelectToken("results[0].location");
                    if (location != null) closest.location = location.ToString(Newtonsoft.Json.Formatting.None);
                    Newtonsoft.Json.Linq.JToken machine = o.SelectToken("results[0].machine");
                    if (machine != null) closest.server = machine.ToString();
                }
            }
            catch { }
            sites.Add(closest);
            string[,] regions = { { "country=US", "United States" }, { "country=CA", "Canada" }, { "country=GB", "United Kingdom" },
                { "country=DE", "Germany" }, { "country=AU", "Australia" } };
            for (int i = 0; i < regions.GetLength(0); i++)
            {
                MyNdt ndt = new MyNdt();
                ndt.region = regions[i, 0];
                ndt.location = regions[i, 1];
                sites.Add(ndt);
            }
            return sites;
        }

        /// <summary>Loads the HIPAA URL patterns (hipaaUrlPatterns.txt, one regular expression a line).</summary>
        public static void LoadHipaaPatterns()
        {
            hipaaUrlRegexs.Clear();
            try
            {
                if (!File.Exists("hipaaUrlPatterns.txt")) return;
                List<string> seen = new List<string>();
                foreach (string rawLine in File.ReadAllLines("hipaaUrlPatterns.txt"))
                {
                    string line = rawLine.ToLower().Trim();
                    if (line == "" || seen.Contains(line)) continue;
                    seen.Add(line);
                    hipaaUrlRegexs.Add(new Regex(line, RegexOptions.IgnoreCase));
                }
            }
            catch (Exception e)
            {
                WriteToLocalLog("HIPAA URL patterns: " + e.Message);
            }
        }

        /// <summary>Asks the running collection to finish now with what it has.</summary>
        public static void WrapItUp()
        {
            wrapItUp = true;
            cancelCollection = true;
        }

        /// <summary>Cancels the collection and stops its workers and helper processes.</summary>
        public static void StopEverything()
        {
            cancelCollection = true;
            try { MbsaLoop.StopEverything(); } catch { }
            try { NetworkDetective.Prescan.Prescan.cancel = true; NetworkDetective.Prescan.ActiveDirectory.StopEverything(); } catch { }
            try { MyUtility.KillProcessByName("fileconvert"); } catch { }
            try { MyUtility.KillProcessByName("pdfconverter"); } catch { }
            try { MyUtility.KillProcessByName("ndt7-client"); } catch { }
        }

        /// <summary>Sends a progress line ("AREA:text") to the GUI that started the collection.</summary>
        public static void StatusWrapper(string status)
        {
            try
            {
                MyUtility.SendMessageToGUI(_guiProcess, "NDC:" + status);
                string area = MyUtility.GetStringBefore(status, ":");
                FieldInfo field = typeof(CollectionStatus).GetField(area == "AD" ? "ActiveDirectory" : area, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (field == null || localWorkdir != null) return;
                lock (collectionStatus)
                {
                    field.SetValue(collectionStatus, MyUtility.GetStringAfter(status, ":").Trim());
                    File.WriteAllLines(Path.Combine(workdir, "status-ndc.txt"), collectionStatus.GetLogLines().ToArray());
                }
            }
            catch { }
        }

        public static void SafeSet(ManualResetEvent doneEvent)
        {
            try
            {
                if (doneEvent != null) doneEvent.Set();
            }
            catch { }
        }

        public static void CleanThreadAbort(Thread t)
        {
            try
            {
                if (t != null && t.IsAlive) t.Abort();
            }
            catch { }
        }

        public static void WriteToMainLog(string s)
        {
            WriteToMainLog(s, 0, true, true);
        }

        public static void WriteToMainLog(string s, int indent, bool withNewline, bool withTimestamp)
        {
            WriteLog(mainLog, s, indent, withNewline, withTimestamp);
        }

        public static void WriteToLocalLog(string s)
        {
            WriteToLocalLog(s, 0, true, true);
        }

        public static void WriteToLocalLog(string s, int indent, bool withNewline, bool withTimestamp)
        {
            WriteLog(localLog ?? mainLog, s, indent, withNewline, withTimestamp);
        }

        private static void WriteLog(NdLog log, string s, int indent, bool withNewline, bool withTimestamp)
        {
            try
            {
                lock (logLock)
                {
                    if (log != null) log.Write(s, indent, withNewline, withTimestamp);
                    if (!silent) Console.WriteLine(s);
                }
            }
            catch { }
        }

        private static void ResetRun(string _cwd)
        {
            cwd = _cwd;
            if (cwd != "") Directory.SetCurrentDirectory(cwd);
            guid = Guid.NewGuid().ToString();
            runDate = DateTime.Now;
            wrapItUp = false;
            cancelCollection = false;
            allDone = false;
            collectionStatus.Reset();
            localComputerName = Environment.MachineName.ToLower();
            try { localIpList = MyUtility.GetAllIpAddresses(); } catch { localIpList = new List<string>(); }
            try { _guiProcess = Process.GetCurrentProcess(); } catch { }
        }

        /// <summary>Writes the details of the run that the reports read (collectionDetails).</summary>
        private static void WriteCollectionDetails(string scanType, string comment)
        {
            ndfSql.CollectionDetail("version", version);
            ndfSql.CollectionDetail("protocol", protocol);
            ndfSql.CollectionDetail("guid", guid);
            ndfSql.CollectionDetail("scanType", scanType);
            ndfSql.CollectionDetail("runDate", runDate.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"));
            ndfSql.CollectionDetail("runDateFormatted", runDate.ToString("yyyy-MM-dd HH:mm:ss"));
            ndfSql.CollectionDetail("culture", CultureInfo.CurrentCulture.Name);
            ndfSql.CollectionDetail("args", String.Join(" ", MaskedArgs(argList)));
            ndfSql.CollectionDetail("comment", comment);
            ndfSql.CollectionDetail("computerName", Environment.MachineName);
        }

        /// <summary>The arguments with the value of each password switch replaced by "*".</summary>
        public static List<string> MaskedArgs(List<string> args)
        {
            List<string> masked = new List<string>(args);
            for (int i = 0; i < masked.Count - 1; i++)
            {
                string a = masked[i].ToLower();
                if (a.StartsWith("-") && (a.Contains("pwd") || a.Contains("cred") && a != "-credsuser" && a != "-credsdomain"))
                {
                    masked[i + 1] = "*";
                    i++;
                }
            }
            return masked;
        }

        /// <summary>Writes scan-date.txt (the UTC time the collection finished) into the work folder.</summary>
        private static string WriteScanDate()
        {
            string file = Path.Combine(workdir, "scan-date.txt");
            File.WriteAllText(file, DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
            return file;
        }
    }
}
