/*
 * Collects Hyper-V guest details from a host over WMI and keeps one HyperVGuest per virtual
 * machine in guestList. GetData reads the root\virtualization namespace and falls back to
 * root\virtualization\v2 only when that yields no guests. Each namespace pass sets the shared
 * scope and virtualSystemService fields, which the summary methods depend on, and GetData clears
 * both at the end. For each machine, summary values come from the management service's
 * GetSummaryInformation method, and key-value items come from the related
 * Msvm_KvpExchangeComponent. Errors go through LogWrapper and do not stop the remaining machines.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Xml.XPath;

namespace NetworkDetective
{
    /// <summary>
    /// An attempt to extract Hyper-V Host and guest information
    /// </summary>
    public class HyperVHost
    {
        /// <summary>
        /// Set by GetDataFromNamespace for the namespace being read and reset to null by GetData.
        /// The summary methods need both while a pass runs.
        /// </summary>
        ManagementObject virtualSystemService = null;
        ManagementScope scope = null;

        /// <summary>
        /// Together with cdfrun, this chooses the log target in LogWrapper.
        /// </summary>
        public bool localRun = false;
        public bool cdfrun = false;
        public string hostName = "";
        /// <summary>
        /// Filled across both namespace passes. Its count decides whether the v2 namespace is
        /// tried.
        /// </summary>
        public List<HyperVGuest> guestList = new List<HyperVGuest>();

        public HyperVHost(string computerName, bool isLocalRun, bool isCdfRun)
        {
            hostName = computerName;
            localRun = isLocalRun;
            cdfrun = isCdfRun;
        }

        /// <summary>
        /// Finds the VM's computer-system object through HyperVUtility in the current scope. It
        /// then follows the Msvm_SettingsDefineState association to the VM's
        /// Msvm_VirtualSystemSettingData and returns the first one found, or null when none is
        /// related.
        /// </summary>
        private ManagementObject GetVirtualSystemSetting(string vmName)
        {
            ManagementObject cs = HyperVUtility.GetTargetComputer(vmName, scope);

            ManagementObjectCollection vmsettings = cs.GetRelated(
                "Msvm_VirtualSystemSettingData",
                "Msvm_SettingsDefineState",
                null,
                null,
                "SettingData",
                "ManagedElement",
                false,
                null);

            ManagementObject ms = null;
            foreach (ManagementObject vmsetting in vmsettings)
            {
                ms = vmsetting;
                break;
            }
            return ms;
        }


        /// <summary>
        /// Asks the management service for summary values of one VM's settings and returns them as
        /// a HyperVGuest, which is also added to guestList. A non-zero ReturnValue gives null and
        /// adds nothing. It needs scope and virtualSystemService from the current namespace pass.
        /// </summary>
        public HyperVGuest GetSummaryInformation(string name)
        {
            HyperVGuest ret = null;
            ManagementObject vmsetting = GetVirtualSystemSetting(name);

            ManagementBaseObject inParams =
                virtualSystemService.GetMethodParameters("GetSummaryInformation");
            // SettingData takes an array of settings paths. Here it holds one entry, the path of
            // the VM's setting object.
            string[] sett = new string[1];
            for (int i = 0; i < sett.Length; i++)
                sett[i] = vmsetting.Path.Path;
            inParams["SettingData"] = sett;

            // Sixteen information codes are requested and fill the array exactly: j ends at 16, so
            // adding a code means growing the array.
            uint[] requestedInformation = new uint[16];
            int j = 0;
            requestedInformation[j++] = 0;
            requestedInformation[j++] = 1;
            requestedInformation[j++] = 2;
            requestedInformation[j++] = 3;
            requestedInformation[j++] = 4;
            requestedInformation[j++] = 100;
            requestedInformation[j++] = 101;
            requestedInformation[j++] = 102;
            requestedInformation[j++] = 103;
            requestedInformation[j++] = 104;
            requestedInformation[j++] = 105;
            requestedInformation[j++] = 106;
            requestedInformation[j++] = 109;
            requestedInformation[j++] = 110;
            requestedInformation[j++] = 111;
            requestedInformation[j++] = 112;
            inParams["RequestedInformation"] = requestedInformation;

            ManagementBaseObject outParams = virtualSystemService.InvokeMethod(
                "GetSummaryInformation",
                inParams,
                null);

            // If several SummaryInformation objects come back, each overwrites the same fields,
            // and the last one's values remain.
            if ((uint)outParams["ReturnValue"] == 0)
            {
                ret = new HyperVGuest();
                ManagementBaseObject[] mbo = (ManagementBaseObject[])outParams["SummaryInformation"];
                foreach (ManagementBaseObject MBPVM in mbo)
                {
                    ret.elementName = GetProperty(MBPVM, "ElementName");
                    ret.name = GetProperty(MBPVM, "Name");
                    ret.guestOperatingSystem = GetProperty(MBPVM, "GuestOperatingSystem");
                    ret.notes = GetProperty(MBPVM, "Notes");
                    ret.enabledState = GetProperty(MBPVM, "EnabledState");
                    ret.uptime = GetProperty(MBPVM, "Uptime");
                    ret.memoryUsage = GetProperty(MBPVM, "MemoryUsage");
                    ret.memoryAvailable = GetProperty(MBPVM, "MemoryAvailable");
                    ret.processorLoad = GetProperty(MBPVM, "ProcessorLoad");
                    ret.creationTime = GetProperty(MBPVM, "CreationTime");
                    ret.numberOfProcessors = GetProperty(MBPVM, "NumberOfProcessors");
                    ret.heartbeat = GetProperty(MBPVM, "Heartbeat");
                    ret.processorLoadHistory = GetProperty(MBPVM, "ProcessorLoadHistory");
                    ret.healthState = GetProperty(MBPVM, "HealthState");
                    ret.operationalStatus = GetProperty(MBPVM, "OperationalStatus");
                    ret.statusDescriptions = GetProperty(MBPVM, "StatusDescriptions");
                }
                guestList.Add(ret);
            }

            return ret;
        }

        /// <summary>
        /// Returns the property's ToString, or an empty string when reading it throws, as with a
        /// null value or an unknown name. A ManagementObject argument binds to this overload, so
        /// array values are not joined here.
        /// </summary>
        public static string GetProperty(ManagementObject mo, string pn)
        {
            string ret = "";
            try
            {
                ret = mo[pn].ToString();
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// Array-aware reader for summary objects: ushort and string arrays are joined with ', ',
        /// so ushort[]{2, 3} gives '2, 3'. An empty array throws on element 0 and yields an empty
        /// string, as does a null value.
        /// </summary>
        public static string GetProperty(ManagementBaseObject mbo, string pn)
        {
            string ret = "";
            try
            {
                if (mbo[pn] is ushort[])
                {
                    ushort[] us = (ushort[])mbo[pn];
                    ret = us[0].ToString() ?? "";
                    for (int i = 1; i < us.Length; i++)
                        ret += ", " + us[i].ToString();
                }
                else if (mbo[pn] is string[])
                {
                    string[] s = (string[])mbo[pn];
                    ret = s[0] ?? "";
                    for (int i = 1; i < s.Length; i++)
                        ret += ", " + s[i];
                }
                else
                    ret = mbo[pn].ToString();
            }
            catch
            {
            }
            return ret;
        }


        /// <summary>
        /// Reads the older namespace first and the v2 namespace only if no guest was collected,
        /// which includes the case where the first pass failed. The shared fields are cleared
        /// afterwards, so GetSummaryInformation has no scope once GetData returns.
        /// </summary>
        public void GetData(ConnectionOptions options)
        {
            GetDataFromNamespace(options, "\\root\\virtualization");
            if (guestList.Count < 1)
            {
                GetDataFromNamespace(options, "\\root\\virtualization\\v2");
            }
            virtualSystemService = null;
            scope = null;
        }

        private void GetDataFromNamespace(ConnectionOptions options, string useNamespace)
        {
            try
            {
                // The scope path is \\host plus the namespace, connected with the caller's
                // ConnectionOptions.
                scope = new ManagementScope(@"\\" + hostName + useNamespace, options);
                virtualSystemService = HyperVUtility.GetServiceObject(scope, "Msvm_VirtualSystemManagementService");
                ObjectQuery q = new ObjectQuery("SELECT * FROM Msvm_ComputerSystem");
                ManagementObjectSearcher s = new ManagementObjectSearcher(scope, q);
                // TimeSpan(0, 0, 30) limits the Msvm_ComputerSystem query to 30 seconds.
                s.Options.Timeout = new TimeSpan(0, 0, 30);
                ManagementObjectCollection mc = s.Get();

                foreach (ManagementObject mo in mc)
                {
                    HyperVGuest info = null;
                    try
                    {
                        // Entries with an empty ElementName, or a Caption without 'virtual' in any
                        // case, are skipped before the summary call.
                        string ElementName = GetProperty(mo, "ElementName");
                        if (ElementName == "")
                        {
                            continue;
                        }
                        string caption = GetProperty(mo, "Caption");
                        if (!caption.ToLower().Contains("virtual")) // "Az AD based VM"
                        {
                            continue;
                        }

                        // A failure here is logged and leaves info null, so the exchange-item step
                        // below is skipped for this machine.
                        info = GetSummaryInformation(ElementName);
                    }
                    catch (Exception e1)
                    {
                        LogWrapper(e1.ToString());
                    }

                    try
                    {
                        if (info != null)
                        {

                            // 2016 additional info
                            try
                            {
                                ManagementObjectCollection mocol = mo.GetRelated("Msvm_KvpExchangeComponent");
                                // Exchange items are read only when exactly one
                                // Msvm_KvpExchangeComponent is related. Failures in this block are
                                // swallowed without logging.
                                if (mocol.Count == 1)
                                {
                                    foreach (ManagementObject obj in mocol)
                                    {
                                        // Each item is an XML INSTANCE, and the XPath picks the
                                        // VALUE text of its Name and Data properties. The second
                                        // lookup is an absolute path, so it starts from the
                                        // document root even though the navigator sits on the Name
                                        // value.
                                        foreach (string instanceCIM_XML in (String[])obj["GuestIntrinsicExchangeItems"])
                                        {
                                            try
                                            {
                                                XPathDocument xmldoc = new XPathDocument(new System.IO.StringReader(instanceCIM_XML));
                                                XPathNavigator xpath = xmldoc.CreateNavigator();
                                                xpath = xpath.SelectSingleNode("/INSTANCE/PROPERTY[@NAME='Name']/VALUE[child::text()]");
                                                if (xpath != null)
                                                {
                                                    String name = xpath.Value;
                                                    xpath = xpath.SelectSingleNode("/INSTANCE/PROPERTY[@NAME='Data']/VALUE[child::text()]");
                                                    if (xpath != null)
                                                    {
                                                        String data = xpath.Value;
                                                        // Items whose name or data contains 'deprecated' are
                                                        // skipped. A duplicate name makes the
                                                        // SortedDictionary Add throw, which is logged and
                                                        // skips only that item.
                                                        if (name.ToLower().Contains("deprecated") || data.ToLower().Contains("deprecated"))
                                                        {
                                                            continue;
                                                        }
                                                        info.guestIntrinsicExchangeItems.Add(name, data);
                                                    }
                                                }
                                            }
                                            catch (Exception e2)
                                            {
                                                LogWrapper(e2.ToString());
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                    catch (Exception e3)
                    {
                        LogWrapper(e3.ToString());
                    }
                }
                // Disposes this pass's service object. GetData later nulls the field.
                virtualSystemService.Dispose();
            }
            catch (Exception e)
            {
                LogWrapper(e.ToString());
            }
        }

        /// <summary>
        /// Writes to the local log only when both localRun and cdfrun are true, otherwise to the
        /// main log, prefixing each message with the host name.
        /// </summary>
        public void LogWrapper(string s)
        {
            if (localRun && cdfrun)
            {
                DataCollection.WriteToLocalLog(hostName + ": " + s);
            }
            else
            {
                DataCollection.WriteToMainLog(hostName + ": " + s);
            }
        }
    }
}
