/*
 * Collects Hyper-V guest details from one host over WMI. GetData connects to the host's
 * virtualization namespace and enumerates Msvm_ComputerSystem instances. For each qualifying
 * instance it calls GetSummaryInformation, which asks the management service for a summary and
 * appends a HyperVGuest to guestList; the guest's key/value exchange items are then parsed from
 * their embedded XML and stored on that guest. The scope and virtualSystemService fields are
 * shared state: GetDataFromNamespace sets them, and GetVirtualSystemSetting and
 * GetSummaryInformation read them, so those two only work during a GetData call, which clears both
 * at the end. Lookup failures are swallowed and leave empty strings or skipped guests rather than
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Xml.XPath;

namespace NetworkDetectiveInspector
{
    public class HyperVHost
    {
        /// <summary>
        /// Management service used to invoke GetSummaryInformation. It is set for each namespace
        /// attempt, disposed there on success, and nulled by GetData.
        /// </summary>
        ManagementObject virtualSystemService = null;
        ManagementScope scope = null;
        public string hostName = "";
        /// <summary>
        /// Filled only by a successful GetSummaryInformation and never cleared here. Its Count
        /// after the first namespace attempt decides whether GetData also tries the v2 namespace.
        /// </summary>
        public List<HyperVGuest> guestList = new List<HyperVGuest>();

        public HyperVHost(string computerName)
        {
            hostName = computerName;
        }

        /// <summary>
        /// Finds the VM by name through HyperVUtility in the current scope, then follows the
        /// Msvm_SettingsDefineState association to its Msvm_VirtualSystemSettingData. It returns
        /// the first related instance, or null when none is related.
        /// </summary>
        private ManagementObject GetVirtualSystemSetting(string vmName)
        {
            ManagementObject vm = HyperVUtility.GetTargetComputer(vmName, scope);
            ManagementObjectCollection vssdEnum = vm.GetRelated("Msvm_VirtualSystemSettingData", "Msvm_SettingsDefineState", null, null, "SettingData", "ManagedElement", false, null);

            ManagementObject retVssd = null;

            foreach (ManagementObject vssd in vssdEnum)
            {
                retVssd = vssd;
                break;
            }

            return retVssd;
        }

        /// <summary>
        /// Needs scope and virtualSystemService set by GetDataFromNamespace. It passes the VM's
        /// setting-data path and a fixed list of information codes to the WMI method; only a
        /// ReturnValue of 0 builds a HyperVGuest, which is both added to guestList and returned,
        /// otherwise null comes back.
        /// </summary>
        public HyperVGuest GetSummaryInformation(string name)
        {
            HyperVGuest result = null;

            ManagementObject vssd = GetVirtualSystemSetting(name);

            //Prepare parameters:
            ManagementBaseObject pc_parames = virtualSystemService.GetMethodParameters("GetSummaryInformation");

            // The method takes an array of object paths, so a single path asks for one VM's
            // summary.
            string[] vsSettingData = new string[1] { vssd.Path.Path }; //Get current setting of the VM and send it to the Get-method

            pc_parames["SettingData"] = vsSettingData;
            //http://msdn.microsoft.com/en-us/library/hh850257(v=vs.85).aspx
            uint[] requestedInformation = new uint[16];
            // Sixteen codes fill the sixteen slots exactly; adding a code means enlarging the
            // array too, or the index runs past its end.
            int i = 0;
            requestedInformation[i++] = 0;
            requestedInformation[i++] = 1;
            requestedInformation[i++] = 2;
            requestedInformation[i++] = 3;
            requestedInformation[i++] = 4;
            requestedInformation[i++] = 100;
            requestedInformation[i++] = 101;
            requestedInformation[i++] = 102;
            requestedInformation[i++] = 103;
            requestedInformation[i++] = 104;
            requestedInformation[i++] = 105;
            requestedInformation[i++] = 106;
            requestedInformation[i++] = 109;
            requestedInformation[i++] = 110;
            requestedInformation[i++] = 111;
            requestedInformation[i++] = 112;

            pc_parames["RequestedInformation"] = requestedInformation;

            //Execute
            ManagementBaseObject pc_results = virtualSystemService.InvokeMethod("GetSummaryInformation", pc_parames, null);

            //Output:
            if ((uint)pc_results["ReturnValue"] == 0)
            {
                result = new HyperVGuest();
                ManagementBaseObject[] summaryInformation = (ManagementBaseObject[])pc_results["SummaryInformation"];
                // Each returned summary writes the same fields, so if more than one comes back the
                // last one wins. Every value passes through GetProperty and ends up as a string,
                // empty when absent.
                foreach (ManagementBaseObject si in summaryInformation)
                {
                    result.elementName = GetProperty(si, "ElementName");
                    result.name = GetProperty(si, "Name");
                    result.guestOperatingSystem = GetProperty(si, "GuestOperatingSystem");
                    result.notes = GetProperty(si, "Notes");
                    result.enabledState = GetProperty(si, "EnabledState");
                    result.uptime = GetProperty(si, "Uptime");
                    result.memoryUsage = GetProperty(si, "MemoryUsage");
                    result.memoryAvailable = GetProperty(si, "MemoryAvailable");
                    result.processorLoad = GetProperty(si, "ProcessorLoad");
                    result.creationTime = GetProperty(si, "CreationTime");
                    result.numberOfProcessors = GetProperty(si, "NumberOfProcessors");
                    result.heartbeat = GetProperty(si, "Heartbeat");
                    result.processorLoadHistory = GetProperty(si, "ProcessorLoadHistory");
                    result.healthState = GetProperty(si, "HealthState");
                    result.operationalStatus = GetProperty(si, "OperationalStatus");
                    result.statusDescriptions = GetProperty(si, "StatusDescriptions");
                }
                guestList.Add(result);

            }

            return result;
        }
        /// <summary>
        /// Returns the property's ToString text, or an empty string when the property is missing,
        /// null or throws on access.
        /// </summary>
        public static string GetProperty(ManagementObject mo, string pn)
        {
            string result = "";

            try
            {
                result = mo[pn].ToString();
            }
            catch { }

            return result;
        }
        /// <summary>
        /// Flattens array-valued properties into one comma-separated string, e.g. a ushort[] {2, 6}
        /// becomes "2, 6"; scalars use ToString. An empty array fails at index 0 and a null value
        /// fails at ToString, and both fall into the catch and give an empty string.
        /// </summary>
        public static string GetProperty(ManagementBaseObject mbo, string pn)
        {
            string result = "";

            try
            {
                if (mbo[pn] is ushort[])
                {
                    ushort[] array = (ushort[])mbo[pn];
                    result = array[0].ToString();
                    for (int i = 1; i < array.Length; i++) result += ", " + array[i].ToString();
                }
                else
                if (mbo[pn] is string[])
                {
                    string[] array = (string[])mbo[pn];
                    result = array[0];
                    for (int i = 1; i < array.Length; i++) result += ", " + array[i];
                }
                else
                {
                    result = mbo[pn].ToString();
                }

            }
            catch { }
            return result;
        }

        /// <summary>
        /// Tries the older root\virtualization namespace first and falls back to
        /// root\virtualization\v2 only when the first attempt added no guests. The shared fields
        /// are cleared afterwards, so later calls to the summary methods no longer have a
        /// connection.
        /// </summary>
        public void GetData(ConnectionOptions options)
        {
            GetDataFromNamespace(options, @"\root\virtualization");
            if (guestList.Count < 1) GetDataFromNamespace(options, @"\root\virtualization\v2");
            virtualSystemService = null;
            scope = null;
        }

        private void GetDataFromNamespace(ConnectionOptions options, string useNamespace)
        {
            try
            {

                //http://msdn.microsoft.com/en-us/library/Hh850318(v=VS.85).aspx
                scope = new ManagementScope(@"\\" + hostName + useNamespace, options);

                // The scope path is \\ plus hostName plus the namespace, e.g. host "hv01" with
                // \root\virtualization\v2 gives \\hv01\root\virtualization\v2. The service object
                // is fetched before enumeration because GetSummaryInformation invokes its methods
                // for each guest.
                virtualSystemService = HyperVUtility.GetServiceObject(scope, "Msvm_VirtualSystemManagementService");

                ObjectQuery query = new ObjectQuery("SELECT * FROM Msvm_ComputerSystem");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                // A 10-second timeout bounds the query. A timeout or connection failure lands in
                // the outer catch and leaves guestList unchanged for this namespace.
                searcher.Options.Timeout = new TimeSpan(0, 0, 10);
                ManagementObjectCollection vmCollection = searcher.Get();

                foreach (ManagementObject vm in vmCollection)
                {
                    HyperVGuest myGuestData = null;
                    //get summary
                    try
                    {
                        // Entries with no ElementName, or whose Caption lacks "virtual" in any
                        // letter case, are skipped. The continue inside this try still moves on to
                        // the next VM.
                        string elementName = GetProperty(vm, "ElementName");
                        if (elementName == "") continue;
                        string caption = GetProperty(vm, "Caption");
                        if (!caption.ToLower().Contains("virtual")) continue;

                        myGuestData = GetSummaryInformation(elementName);

                    }
                    catch { }
                    //get guest intrinsic exchange keys
                    try
                    {
                        // Exchange items are read only for guests whose summary succeeded, and
                        // only when exactly one Msvm_KvpExchangeComponent is related.
                        if (myGuestData != null)
                        {
                            ManagementObjectCollection GuestIntrinsicExchangeItemsCollective = vm.GetRelated("Msvm_KvpExchangeComponent");
                            if (GuestIntrinsicExchangeItemsCollective.Count == 1)
                            {

                                foreach (ManagementObject GuestIntrinsicExchangeItems in GuestIntrinsicExchangeItemsCollective)
                                {
                                    // Each item is a separate XML INSTANCE document; a failed
                                    // parse or a missing node skips that item only.
                                    foreach (string item in (string[])GuestIntrinsicExchangeItems["GuestIntrinsicExchangeItems"])
                                    {
                                        try
                                        {
                                            //// Load the instance xml data.
                                            XPathDocument instanceDocument = new XPathDocument(new StringReader(item));
                                            XPathNavigator instanceNavigator = instanceDocument.CreateNavigator();
                                            instanceNavigator = instanceNavigator.SelectSingleNode("/INSTANCE/PROPERTY[@NAME='Name']/VALUE[child::text()]");
                                            string resultKeyName = instanceNavigator.Value;
                                            // The XPath is absolute, so it searches from the
                                            // document root even though the navigator now sits on
                                            // the Name value node.
                                            instanceNavigator = instanceNavigator.SelectSingleNode("/INSTANCE/PROPERTY[@NAME='Data']/VALUE[child::text()]");
                                            string resultKeyValue = instanceNavigator.Value;

                                            myGuestData.guestIntrinsicExchangeItems.Add(resultKeyName, resultKeyValue);
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
                // Disposed only on the success path; GetData nulls the field afterwards either
                // way.
                virtualSystemService.Dispose();
            }
            catch { }
        }
    }

}
