using System;
using System.Collections.Generic;
using System.Management;
using System.Net;
using System.Threading;
using Utility;

namespace NetworkDetective
{
    /// <summary>
    /// Collects one computer: its addresses, its system data over WMI (operating system, computer
    /// system, BIOS, processor), its logon events and its Windows updates. The public fields are
    /// the computer's row of the computers table; the lists and dictionaries become rows of the
    /// table of the same name (SQLiteOutput.ComputerToDatabase). _localDoneEvent is set when
    /// GetData ends.
    /// </summary>
    public class ComputerWorker
    {
        public ManualResetEvent _localDoneEvent = new ManualResetEvent(false);
        private readonly string name;
        private readonly bool isLocal;

        public string ipAddresses = "";
        public string dnsEntries = "";
        public string wmiComputerName = "";
        public bool wmiWorks = false;
        public string wmiError = "";
        public string caption = "";
        public string os = "";
        public string osVersion = "";
        public string osArchitecture = "";
        public string installDate = "";
        public string windowsDir = "";
        public string systemDir = "";
        public string manufacturer = "";
        public string makeModel = "";
        public string serviceTag = "";
        public string processorName = "";
        public string ram = "";
        public string domain = "";
        public string workgroup = "";
        public string timeZoneId = "";

        // from Active Directory, when the computer was found there
        public string distinguishedName = "";
        public string lastLogonTimestamp = "";
        public int domainId = -1;

        // for the local run
        public bool cdfRun = false;
        public string cdfCulture = "";
        public bool hipaaRun = false;
        public bool piiRun = false;
        public string pciScanType = "";
        public string gdprScanType = "";

        public Dictionary<string, EventlogLogon> logonEvents = new Dictionary<string, EventlogLogon>();
        public List<WindowsUpdate> windowsUpdates = new List<WindowsUpdate>();
        public List<WindowsUpdateHistory> windowsUpdatesHistory = new List<WindowsUpdateHistory>();
        public List<EventlogClearEvent> eventlogClearEvents = new List<EventlogClearEvent>();
        public List<HyperVGuest> hyperVGuests = new List<HyperVGuest>();
        public List<SmClientCollector.SmClientProduct> smClientProducts = new List<SmClientCollector.SmClientProduct>();

        public ComputerWorker(string computerName) : this(computerName, false)
        {
        }

        public ComputerWorker(string computerName, bool local)
        {
            name = computerName;
            isLocal = local;
        }

        public string Name
        {
            get { return name; }
        }

        public void GetData()
        {
            try
            {
                ResolveAddresses();

                ManagementScope scope = null;
                try
                {
                    scope = GetScope();
                    scope.Connect();
                    GetSystemData(scope);
                    wmiWorks = true;
                }
                catch (Exception e)
                {
                    wmiError = e.Message;
                    Log("WMI failed: " + e.Message);
                }

                if (wmiWorks && DataCollection.getEventLogs && !DataCollection.cancelCollection)
                {
                    try
                    {
                        EventlogsViaWmi.GetEventLogLogonEntries(scope, ref logonEvents);
                        EventlogsViaWmi.GetClearedEventLogEntriesFromSecurityLog(scope, eventlogClearEvents);
                        EventlogsViaWmi.GetClearedEventLogEntriesFromSystemLog(scope, eventlogClearEvents);
                    }
                    catch (Exception e)
                    {
                        Log("Logon events: " + e.Message);
                    }
                }

                if (wmiWorks && !DataCollection.cancelCollection)
                {
                    try
                    {
                        HyperVHost host = new HyperVHost(isLocal ? "." : name, isLocal, cdfRun);
                        host.GetData(isLocal ? new ConnectionOptions() : scope.Options);
                        hyperVGuests.AddRange(host.guestList);
                    }
                    catch (Exception e)
                    {
                        Log("Hyper-V: " + e.Message);
                    }
                }

                if (!isLocal && wmiWorks && DataCollection.getUpdates && Environment.OSVersion.Platform == PlatformID.Win32NT && !DataCollection.cancelCollection)
                {
                    try
                    {
                        windowsUpdates.AddRange(WindowsUpdateAgent.GetUpdatesFromRemoteHost(name, "IsInstalled=1"));
                    }
                    catch (Exception e)
                    {
                        Log("Windows updates: " + e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Log(e.ToString());
            }
            DataCollection.SafeSet(_localDoneEvent);
        }

        private void Log(string s)
        {
            if (isLocal) DataCollection.WriteToLocalLog("COMPUTER (" + name + "): " + s, 0, true, true);
            else DataCollection.WriteToMainLog("COMPUTER (" + name + "): " + s, 0, true, true);
        }

        /// <summary>The IPv4 addresses of the computer ("a, b") and its DNS name.</summary>
        private void ResolveAddresses()
        {
            try
            {
                if (isLocal)
                {
                    ipAddresses = string.Join(", ", MyUtility.GetAllIpAddresses().ToArray());
                    dnsEntries = Dns.GetHostName();
                    return;
                }
                IPHostEntry entry = Dns.GetHostEntry(name);
                List<string> ips = new List<string>();
                foreach (IPAddress a in entry.AddressList)
                {
                    if (a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ips.Add(a.ToString());
                }
                ipAddresses = string.Join(", ", ips.ToArray());
                dnsEntries = entry.HostName;
            }
            catch (Exception e)
            {
                Log("DNS: " + e.Message);
            }
        }

        private ManagementScope GetScope()
        {
            // This computer, named in a network run, is connected to locally: WMI refuses credentials there.
            if (isLocal || name.ToLower() == DataCollection.localComputerName || DataCollection.localIpList.Contains(name) || name == "127.0.0.1") return new ManagementScope(@"\\.\root\cimv2");
            ConnectionOptions options = new ConnectionOptions();
            options.Impersonation = ImpersonationLevel.Impersonate;
            options.Authentication = AuthenticationLevel.PacketPrivacy;
            options.Timeout = new TimeSpan(0, 1, 0);
            string user = DataCollection.credsUser;
            string pwd = DataCollection.credsPwd;
            // A credential given for this computer (-wmicreds host=user|pwd) goes first.
            string cred;
            if (DataCollection.wmiCreds.TryGetValue(name.ToLower(), out cred) && cred.Contains("|"))
            {
                user = MyUtility.GetStringBefore(cred, "|");
                pwd = MyUtility.GetStringAfter(cred, "|");
            }
            if (user != "")
            {
                options.Username = user;
                options.Password = pwd;
            }
            return new ManagementScope(@"\\" + name + @"\root\cimv2", options);
        }

        private void GetSystemData(ManagementScope scope)
        {
            foreach (ManagementObject mo in Query(scope, "SELECT Caption, Version, OSArchitecture, InstallDate, WindowsDirectory, SystemDirectory, CSName FROM Win32_OperatingSystem"))
            {
                caption = MyUtility.GetProperty(mo, "Caption", "").Trim();
                os = caption;
                osVersion = MyUtility.GetProperty(mo, "Version", "");
                osArchitecture = MyUtility.GetProperty(mo, "OSArchitecture", "");
                installDate = MyUtility.GetProperty(mo, "InstallDate", "");
                windowsDir = MyUtility.GetProperty(mo, "WindowsDirectory", "");
                systemDir = MyUtility.GetProperty(mo, "SystemDirectory", "");
                wmiComputerName = MyUtility.GetProperty(mo, "CSName", "");
            }
            foreach (ManagementObject mo in Query(scope, "SELECT Manufacturer, Model, TotalPhysicalMemory, Domain, Workgroup FROM Win32_ComputerSystem"))
            {
                manufacturer = MyUtility.GetProperty(mo, "Manufacturer", "");
                makeModel = MyUtility.GetProperty(mo, "Model", "");
                ram = MyUtility.GetProperty(mo, "TotalPhysicalMemory", "");
                domain = MyUtility.GetProperty(mo, "Domain", "");
                workgroup = MyUtility.GetProperty(mo, "Workgroup", "");
            }
            foreach (ManagementObject mo in Query(scope, "SELECT SerialNumber FROM Win32_BIOS"))
            {
                serviceTag = MyUtility.GetProperty(mo, "SerialNumber", "");
            }
            foreach (ManagementObject mo in Query(scope, "SELECT Name FROM Win32_Processor"))
            {
                processorName = MyUtility.GetProperty(mo, "Name", "").Trim();
            }
            foreach (ManagementObject mo in Query(scope, "SELECT StandardName FROM Win32_TimeZone"))
            {
                timeZoneId = MyUtility.GetProperty(mo, "StandardName", "");
            }
        }

        private static ManagementObjectCollection Query(ManagementScope scope, string wql)
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new ObjectQuery(wql));
            searcher.Options.Timeout = new TimeSpan(0, 1, 0);
            return searcher.Get();
        }
    }
}
