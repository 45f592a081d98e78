using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Net;
using System.Threading;
using Utility;
using Utility.Network;

namespace WmiDispatcher
{
    /// <summary>
    /// Pushes the collector to each target and brings its results back into workdir: port 135,
    /// WMI connect (each wmiCred in turn, else the current account), copy the self-extracting exe to
    /// ADMIN$\remotefoldername, extract it, start exeToRun, poll it until it ends or
    /// computertimeoutmins pass (then kill it), collect remoteExtToCollect from remoteDataFolder and
    /// remove the remote folder. Each target ends with a status line in logs\mainLog.txt;
    /// statusSummary.txt is written whenever dumpstatus.txt appears in workdir, and at the end.
    /// </summary>
    public class Dispatcher
    {
        DispatcherSettings settings;
        string workdir;
        Log log;
        public List<WmiComputer> computers = new List<WmiComputer>();
        Queue<WmiComputer> queue = new Queue<WmiComputer>();
        public int pollSecs = 10;

        public Dispatcher(DispatcherSettings settings, string workdir)
        {
            this.settings = settings;
            this.workdir = workdir;
        }

        public void Run(List<string> targets, List<string> excludes)
        {
            Directory.CreateDirectory(Path.Combine(workdir, "logs"));
            log = new Log(Path.Combine(workdir, "logs"), "mainLog.txt");
            log.Open();
            log.Write("Dispatching " + settings.exeToRun + " " + settings.exeArgs);

            BuildComputerList(targets, excludes);
            log.Write("Computers: " + computers.Count);
            foreach (WmiComputer c in computers)
                queue.Enqueue(c);

            List<Thread> workers = new List<Thread>();
            for (int i = 0; i < Math.Max(1, Math.Min(settings.workerThreads, computers.Count)); i++)
            {
                Thread t = new Thread(Work);
                t.IsBackground = true;
                t.Start();
                workers.Add(t);
            }

            string dumpFile = Path.Combine(workdir, "dumpstatus.txt");
            bool running = true;
            while (running)
            {
                running = workers.Exists(t => t.IsAlive);
                if (File.Exists(dumpFile))
                {
                    MyUtility.FileDelete(dumpFile);
                    WriteStatusSummary();
                }
                if (running)
                    Thread.Sleep(500);
            }

            WriteStatusSummary();
            log.Write("Done.");
            log.Close();
        }

        void BuildComputerList(List<string> targets, List<string> excludes)
        {
            List<string> skip = new List<string>();
            foreach (string e in ExpandTargets(excludes))
                skip.Add(e.ToLower());
            if (settings.ignoreSelf)
            {
                skip.Add(Environment.MachineName.ToLower());
                skip.Add("localhost");
                skip.Add("127.0.0.1");
                skip.AddRange(NetUtilities.GetLocalIPAddresses());
            }

            foreach (string t in ExpandTargets(targets))
            {
                if (skip.Contains(t.ToLower()))
                    continue;

                WmiComputer c = new WmiComputer();
                c.Reset();
                c.name = t;
                c.ip = t;
                c.id = computers.Count;
                computers.Add(c);
            }
        }

        /// <summary>
        /// Single names and addresses as they are, "a.b.c.d-e.f.g.h" and "a.b.c.d/nn" as every
        /// address they hold; repeats are dropped. Example: "10.0.0.1-10.0.0.3" gives three.
        /// </summary>
        public static List<string> ExpandTargets(List<string> entries)
        {
            List<string> result = new List<string>();
            HashSet<string> seen = new HashSet<string>();
            foreach (string entry in entries)
            {
                string e = entry.Trim();
                string from = MyUtility.GetStringBefore(e, e.Contains("/") ? "/" : "-").Trim();
                string to = MyUtility.GetStringAfter(e, e.Contains("/") ? "/" : "-").Trim();
                long start, end;
                int bits;
                if (MyUtility.IsValidIP(from) && MyUtility.IsValidIP(to))
                {
                    start = NetUtilities.IpToUint(IPAddress.Parse(from).GetAddressBytes());
                    end = NetUtilities.IpToUint(IPAddress.Parse(to).GetAddressBytes());
                }
                else if (MyUtility.IsValidIP(from) && e.Contains("/") && int.TryParse(to, out bits) && bits >= 0 && bits <= 32)
                {
                    long size = 1L << (32 - bits);
                    start = NetUtilities.IpToUint(IPAddress.Parse(from).GetAddressBytes()) / size * size;
                    end = start + size - 1;
                }
                else
                {
                    if (e != "" && seen.Add(e.ToLower()))
                        result.Add(e);
                    continue;
                }

                for (long n = start; n <= end; n++)
                {
                    string ip = new IPAddress(new byte[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }).ToString();
                    if (seen.Add(ip))
                        result.Add(ip);
                }
            }
            return result;
        }

        void Work()
        {
            while (true)
            {
                WmiComputer c;
                lock (queue)
                {
                    if (queue.Count == 0)
                        return;
                    c = queue.Dequeue();
                }

                c.running = true;
                c.startTime = DateTime.UtcNow;
                try
                {
                    ProcessComputer(c);
                }
                catch (Exception ex)
                {
                    c.status = "Failed. " + ex.Message;
                }
                c.running = false;
                c.complete = true;
                log.Write(c.name + " (" + c.ip + "): " + (c.success ? "Success. " : "") + c.status);
            }
        }

        void ProcessComputer(WmiComputer c)
        {
            string ip = "", host = "";
            MyUtility.GetIpAndHostname(c.name, ref ip, ref host, false);
            if (ip == "")
            {
                c.status = "Failed. The name could not be resolved.";
                return;
            }
            c.ip = ip;
            c.dnsChecked = true;

            PortChecker portChecker = new PortChecker(c.ip, 135, 3000, 3);
            portChecker.DoCheck();
            if (!portChecker.connected)
            {
                c.wmiAccess = "no";
                c.status = "Failed. Could not connect to port 135.";
                return;
            }

            ComputerWmiManager wmi = new ComputerWmiManager(c, settings);
            ManagementScope ms = null;
            ConnectionOptions co = null;
            string err = "";
            bool connected = false;
            List<WmiCred> creds = new List<WmiCred>(settings.wmiCreds);
            if (creds.Count == 0)
                creds.Add(new WmiCred());
            foreach (WmiCred cred in creds)
            {
                c.wmiUser = cred.user;
                c.wmiPwd = cred.pwd;
                if (connected = wmi.GetWmiScope(@"\\" + c.ip + @"\root\cimv2", ref ms, ref co, ref err))
                    break;
            }
            if (!connected)
            {
                c.wmiAccess = "no";
                c.status = "WMI failed. " + err;
                return;
            }
            c.wmiAccess = "yes";

            string adminShare = @"\\" + c.ip + @"\admin$";
            string remoteShareDir = Path.Combine(adminShare, settings.remoteFolderName);
            string remoteDir = GetWindowsDirectory(ms) + @"\" + settings.remoteFolderName;
            try
            {
                err = RemoteIO.CopyFile(Path.GetFullPath(settings.selfExtractingExe), adminShare, settings.remoteFolderName, settings.selfExtractingExe, c.wmiUser, c.wmiPwd);
            }
            catch (Exception ex)
            {
                err = ex.Message;
            }
            c.adminAccess = err == "" ? "yes" : "no";
            if (err != "")
            {
                c.status = "ADMIN$ failed. " + err;
                return;
            }

            DateTime until = DateTime.UtcNow.AddMinutes(settings.computerTimeoutMins);
            err = StartRemote(ms, "\"" + remoteDir + @"\" + settings.selfExtractingExe + "\"", remoteDir, c);
            if (err == "" && !WaitForRemoteExit(wmi, until))
                err = "Extraction did not finish.";
            c.fileExtracted = err == "" ? "yes" : "no";

            if (err == "")
            {
                err = StartRemote(ms, "\"" + remoteDir + @"\" + settings.exeToRun + "\" " + settings.exeArgs, remoteDir, c);
                if (err == "" && !WaitForRemoteExit(wmi, until))
                {
                    try { wmi.KillProcess(); } catch { }
                    err = "Timed out after " + settings.computerTimeoutMins + " minutes.";
                }
            }

            int collected = 0;
            try
            {
                string dataDir = Path.Combine(remoteShareDir, settings.remoteDataFolder);
                foreach (string ext in settings.remoteExtToCollect)
                {
                    foreach (string file in Directory.GetFiles(dataDir, ext))
                    {
                        string dst = Path.Combine(workdir, Path.GetFileName(file));
                        if (File.Exists(dst))
                            dst = Path.Combine(workdir, c.name + "_" + Path.GetFileName(file));
                        File.Copy(file, dst, true);
                        collected++;
                    }
                }
            }
            catch (Exception ex)
            {
                if (err == "") err = ex.Message;
            }
            c.dataCollected = collected.ToString();
            c.success = collected > 0;

            try
            {
                Directory.Delete(remoteShareDir, true);
                c.deleteStatus = "deleted";
            }
            catch (Exception ex)
            {
                c.deleteStatus = ex.Message;
            }

            c.status = (c.success ? collected + " file(s) collected. " : "No files collected. ") + err;
        }

        static string GetWindowsDirectory(ManagementScope ms)
        {
            string dir = @"C:\Windows";
            try
            {
                foreach (ManagementObject mo in new ManagementObjectSearcher(ms, new ObjectQuery("Select WindowsDirectory from Win32_OperatingSystem")).Get())
                    dir = mo["WindowsDirectory"].ToString();
            }
            catch { }
            return dir;
        }

        /// <summary>
        /// Win32_Process.Create on the target with a hidden window; sets c.remotePid and returns ""
        /// or the error.
        /// </summary>
        static string StartRemote(ManagementScope ms, string cmd, string startDir, WmiComputer c)
        {
            try
            {
                ManagementClass startup = new ManagementClass("Win32_ProcessStartup");
                startup.Scope = ms;
                startup["ShowWindow"] = 0;

                ManagementClass process = new ManagementClass(ms, new ManagementPath("Win32_Process"), new ObjectGetOptions());
                ManagementBaseObject inParams = process.GetMethodParameters("Create");
                inParams["CommandLine"] = cmd;
                inParams["CurrentDirectory"] = startDir;
                inParams["ProcessStartupInformation"] = startup;

                ManagementBaseObject outParams = process.InvokeMethod("Create", inParams, null);
                string rc = outParams["ReturnValue"].ToString();
                if (rc != "0")
                    return "Remote command failed to start. Error code: " + rc;

                c.remotePid = (int)(uint)outParams["ProcessId"];
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// True once the remote pid is gone; a failed query counts as still running.
        /// </summary>
        bool WaitForRemoteExit(ComputerWmiManager wmi, DateTime until)
        {
            while (DateTime.UtcNow < until)
            {
                try
                {
                    ManagementObjectCollection procs = wmi.GetRemotePidsForProcessWithPid();
                    if (procs != null && procs.Count == 0)
                        return true;
                }
                catch { }
                Thread.Sleep(pollSecs * 1000);
            }
            return false;
        }

        /// <summary>
        /// The counts the inspector reads: Computers, Success, Failed (finished without success) and
        /// Remaining.
        /// </summary>
        void WriteStatusSummary()
        {
            int success = 0, failed = 0, remaining = 0;
            foreach (WmiComputer c in computers)
            {
                if (!c.complete) remaining++;
                else if (c.success) success++;
                else failed++;
            }
            File.WriteAllText(Path.Combine(workdir, "statusSummary.txt"),
                "Computers: " + computers.Count + "\r\nSuccess: " + success + "\r\nFailed: " + failed + "\r\nRemaining: " + remaining + "\r\n");
        }
    }
}
