/*
 * Builds the multi-line status report for an info command. GetUpdateInfo fills an UpdateInfo in
 * stages: communication test, status info, external IP from the web service, appliance type from
 * WMI, role from add-on codes, local IPs, CPU and memory, and the .NET 4 release. Most stages are
 * wrapped so that a failure leaves that field unset and does not prevent the ones after it.
 * GetInfoString turns those fields, plus the Work and Version flags, into "Label: value" lines.
 * Run stores the report in cmd.result and sets the auto-updater's forceCheck flag.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Management;
using Utility;
using Utility.Network;
using NetworkDetectiveInspector.com.evlatro.go;
using Microsoft.Win32;
using System.Threading.Tasks;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class Info
    {
        /// <summary>
        /// Add-on codes are matched against the list the web service returns; GetApplianceRole
        /// picks the first match in the order inspector, detector, reporter, report server, GDPR.
        /// </summary>
        const string INSPECTOR_CODE = "INSP";
        const string DETECTOR_CODE = "DET";
        const string REPORTER_CODE = "ARG";
        const string REPORT_SERVER_CODE = "RPS";
        const string GDPR_CODE = "GDPR";
        const string VIRTUAL_APPLIANCE_CODE = "hyperv";
        const string ACTIVATED_CODE = "activated";
        const string LICENSED_CODE = "licensed";

        public static void Run(Cmd cmd)
        {
            try
            {
                cmd.result = GetInfoString();

                AutoUpdater.AutoUpdaterThread.forceCheck = true;
            }
            catch (Exception ex)
            {
                // Unlike the other commands, a failure here goes only to cmd.result, not to
                // errorList.
                cmd.result = ex.Message;
            }
        }

        public static string GetInfoString()
        {
            // Passing false means the regions test is not skipped, so this call includes the full
            // communication test.
            var ui = Info.GetUpdateInfo(false);
            var s = "Computer Name: " + Environment.MachineName + Environment.NewLine;
            s += "Appliance Type: " + ui.applianceType + Environment.NewLine;
            s += "Appliance Role: " + ui.applianceRole + Environment.NewLine;
            s += "PELMEVAN Server: " + Work.forEvlaTroServer.ToString() + Environment.NewLine;
            s += "RDC: " + Work.forRemoteDataCollector.ToString() + Environment.NewLine;
            s += "Network Glue Agent: " + Work.forNetworkGlueCollector.ToString() + Environment.NewLine;
            s += "Discovery Agent: " + Work.forDiscoveryAgent.ToString() + Environment.NewLine;
            s += "Appliance OS: " + ui.os + Environment.NewLine;
            s += "Appliance Version: " + ui.applianceVersion + Environment.NewLine;
            s += "Available Version: " + ui.availableVersion + Environment.NewLine;
            s += "Up-to-date: " + ui.upToDate + Environment.NewLine;
            s += "Auto Update Enabled: " + ui.autoUpdateEnabled + Environment.NewLine;
            s += "Update Site: " + ui.updateSite + Environment.NewLine;
            s += "Internal IP: " + ui.internalIp + Environment.NewLine;
            s += "External IP: " + ui.externalIp + Environment.NewLine;
            s += "TORLATIX Enabled: " + Version.useTorlatix.ToString() + Environment.NewLine;
            s += "GVM10 Enabled: " + Version.useGvm10.ToString() + Environment.NewLine;
            s += "CPU Info: " + ui.cpuInfo + Environment.NewLine;
            s += "MEM Info: " + ui.memInfo + Environment.NewLine;
            s += ".Net 4 Version: " + ui.dotNet4Version + Environment.NewLine;
            return s;
        }

        /// <summary>
        /// Looks only at the first Win32_ComputerSystem row: a model containing "virtual" in any
        /// case gives "Virtual", anything else "Physical". A query failure, no rows or the
        /// 30-second timeout gives "Unknown".
        /// </summary>
        public static string GetApplianceType()
        {
            try
            {
                var osQuery = @"select * from win32_computersystem";
                ManagementObjectSearcher osSearcher = new ManagementObjectSearcher(osQuery);
                osSearcher.Options.Timeout = new TimeSpan(0, 0, 30);
                ManagementObjectCollection theOs = osSearcher.Get();
                foreach (ManagementObject os in theOs)
                {
                    var model = MyUtility.GetProperty(os, "Model", "Unknown");
                    if (model.ToLower().Contains("virtual"))
                    {
                        return "Virtual";
                    }
                    else
                    {
                        return "Physical";
                    }
                }
            }
            catch { }

            return "Unknown";
        }

        /// <summary>
        /// The three Work flags are checked in order and win over the web service. Otherwise an
        /// outer task waits with no limit on an inner task that it bounds at 10 seconds, and that
        /// yields the add-on array, an exception message or "timed out". Only a string[] result is
        /// treated as an add-on list, so errors and timeouts leave "Unknown". For example,
        /// ["DET","GDPR"] gives "Cyber Hawk", and a list with none of the codes stays "Unknown".
        /// </summary>
        public static string GetApplianceRole()
        {
            var s = "Unknown";

            try
            {
                if (Work.forRemoteDataCollector)
                {
                    s = "RDC";
                }
                else if (Work.forNetworkGlueCollector)
                {
                    s = "Network Glue Agent";
                }
                else if (Work.forDiscoveryAgent)
                {
                    s = "Discovery Agent";
                }
                else
                {
                    var fmitNaWs = Work.GetFmitNaWs();
                    var timeOut = TimeSpan.FromSeconds(10);
                    var t = new Task<object>(() =>
                    {
                        var t2 = new Task<object>(() =>
                        {
                            try
                            {
                                var result = fmitNaWs.GetAddonsForAppliance("YOUR_APPLIANCE_API_KEY", "vendor.example", Work.deviceId);
                                return result;
                            }
                            catch (Exception tex)
                            {
                                return tex.Message;
                            }
                        }, TaskCreationOptions.LongRunning);
                        t2.Start();
                        if (t2.Wait(timeOut)) return t2.Result; else return "timed out";
                    });
                    t.Start();
                    t.Wait();

                    string[] addOns = null;
                    if (t.Result is string[])
                    {
                        addOns = t.Result as string[];

                        var al = new List<string>(addOns);
                        var inspector = al.Contains(INSPECTOR_CODE);
                        var detector = al.Contains(DETECTOR_CODE);
                        var reporter = al.Contains(REPORTER_CODE);
                        var reportServer = al.Contains(REPORT_SERVER_CODE);
                        var gdpr = al.Contains(GDPR_CODE);

                        if (inspector)
                        {
                            s = "Inspector";
                        }
                        else if (detector)
                        {
                            s = "Cyber Hawk";
                        }
                        else if (reporter)
                        {
                            s = "Reporter";
                        }
                        else if (reportServer)
                        {
                            s = "Reporter Server";
                        }
                        else if(gdpr)
                        {
                            s = GDPR_CODE;
                        }
                    }
                }
            }
            catch { }

            return s;
        }

        public static UpdateInfo GetUpdateInfo(bool skipWsRegionsTest)
        {
            var updateInfo = new UpdateInfo();

            try
            {
                Work.TestAllCommunication(updateInfo, 2, 30000, false, skipWsRegionsTest);
            }
            catch { }

            try
            {
                Work.GetStatusUpdateInfo(updateInfo);

                try
                {
                    var fmitNa = Work.GetFmitNaWs();
                    // This is the address the web service sees the request coming from.
                    updateInfo.externalIp = fmitNa.GetRequestorIp();
                }
                catch { }

                updateInfo.applianceType = GetApplianceType();

                updateInfo.applianceRole = GetApplianceRole();

                updateInfo.internalIp = GetLocalIpWrapper();

                GetHwInfo(updateInfo);

                try
                {
                    updateInfo.dotNet4Version = GetDotNet4Version();
                }
                catch { }
            }
            catch { }

            return updateInfo;
        }

        public static string GetLocalIpWrapper()
        {
            var newIPs = new List<string>();
            var ips = NetUtilities.GetLocalIPAddresses();
            if (ips.Count > 0)
            {
                foreach (var ip in ips)
                {
                    if (ip != "127.0.0.1" && ip != "169.254.56.1")
                    {
                        newIPs.Add(ip);
                    }
                }
            }
            return string.Join(",", newIPs.ToArray());
        }

        /// <summary>
        /// coreCount counts Win32_Processor rows, physicalCount sums their cores, and a missing
        /// logical count adds one per row; the name is that of the last row. Two rows of 8 cores
        /// and 16 logical each give "2 x name (16 cores; 32 logical)". If NumberOfCores cannot be
        /// parsed, the whole CPU block aborts and cpuInfo stays unset.
        /// </summary>
        public static void GetHwInfo(UpdateInfo ui)
        {
            try
            {
                int coreCount = 0;
                int physicalCount = 0;
                int logicalCount = 0;
                var name = "";

                foreach (var item in new System.Management.ManagementObjectSearcher("Select Name, NumberOfCores, NumberOfLogicalProcessors from Win32_Processor").Get())
                {
                    coreCount++;
                    physicalCount += int.Parse(item["NumberOfCores"].ToString());
                    try
                    {
                        logicalCount += int.Parse(item["NumberOfLogicalProcessors"].ToString());
                    }
                    catch
                    {
                        logicalCount++;
                    }
                    try
                    {
                        name = item["Name"].ToString().Trim();
                    }
                    catch
                    {
                        name = item.ToString().Trim();
                    }
                }

                ui.cpuInfo = string.Format("{0} x {1} ({2} cores; {3} logical)", coreCount, name, physicalCount, logicalCount);
            }
            catch { }

            try
            {
                Microsoft.VisualBasic.Devices.ComputerInfo ci = new Microsoft.VisualBasic.Devices.ComputerInfo();
                ulong usedMem = new ulong();
                ulong availMem = new ulong();
                ulong totMem = new ulong();
                // Integer division by 1048576 turns bytes into whole MB, so 17179869184 becomes
                // 16384; used memory is taken from the already rounded totals.
                totMem = ci.TotalPhysicalMemory / 1048576;
                availMem = ci.AvailablePhysicalMemory / 1048576;
                usedMem = totMem - availMem;
                ui.memInfo = $"{totMem} MB total; {availMem} MB avail; {usedMem} MB used";
            }
            catch { }
        }

        /// <summary>
        /// Reads Release from the 32-bit registry view of HKLM; when the key or value is missing,
        /// it returns the "not detected" message, and any exception returns "Unknown".
        /// </summary>
        public static string GetDotNet4Version()
        {
            try
            {
                using (var ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
                {
                    if (ndpKey != null && ndpKey.GetValue("Release") != null)
                    {
                        return (CheckFor45PlusVersion((int)ndpKey.GetValue("Release")));
                    }
                    else
                    {
                        return (".NET Framework Version 4.5 or later is not detected.");
                    }
                }
            }
            catch { }

            return "Unknown";
        }

        /// <summary>
        /// Tests thresholds from highest to lowest and returns the first one met: 461814 fails the
        /// 528040 test, passes 461808 and returns "4.7.2". Values below 378389 fall through to the
        /// last message.
        /// </summary>
        private static string CheckFor45PlusVersion(int releaseKey)
        {
            // Checking the version using >= keeps later releases mapped to the newest known version.

            if (releaseKey >= 528040)
                return ("4.8 or later");
            if (releaseKey >= 461808)
                return ("4.7.2");
            if (releaseKey >= 461308)
                return ("4.7.1");
            if (releaseKey >= 460798)
                return ("4.7");
            if (releaseKey >= 394802)
                return ("4.6.2");
            if (releaseKey >= 394254)
                return ("4.6.1");
            if (releaseKey >= 393295)
                return ("4.6");
            if (releaseKey >= 379893)
                return ("4.5.2");
            if (releaseKey >= 378675)
                return ("4.5.1");
            if (releaseKey >= 378389)
                return ("4.5");
            // A non-null release key should mean that 4.5 or later is installed.
            return ("No 4.5 or later version detected");
        }
    }
}
