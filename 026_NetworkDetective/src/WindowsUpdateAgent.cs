/*
 * Queries the Windows Update Agent through its COM API and reads Windows Update policy from the
 * registry, turning search results, history and settings into plain objects. Each public entry
 * point on the static class builds an update session, either locally by CLSID or on a named host
 * by ProgID. It then hands the session to the shared GetUpdates or GetHistory, which run a
 * searcher and copy each COM update or history entry into a WindowsUpdate or WindowsUpdateHistory.
 * The static offlineCabFile is shared state read by GetUpdates, so it has to be set before a
 * search to redirect that search to a local scan package. WindowsUpdateConfiguration fills all its
 * properties in its constructor from the AutoUpdate COM object and the registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WUApiLib;
using System.Management;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace NetworkDetective
{
    /// <summary>
    /// Handles connections to the Windows Update Agent and extracts useful information
    /// </summary>
    static class WindowsUpdateAgent
    {
        /// <summary>
        /// Path of an offline scan package. While it is non-empty and names an existing file, every
        /// GetUpdates call searches that package instead of the default service; left empty, or
        /// pointing at a missing file, the normal search runs.
        /// </summary>
        public static string offlineCabFile = "";
        
        /*
         * Gets a List of matching Windows updates from a remote host.
         */

        // http://stackoverflow.com/questions/5596559/c-sharp-windows-update-agents-using-remote-server
        public static List<WindowsUpdate> GetUpdatesFromRemoteHost(string hostname, string searchCriteria)
        {
            // Passing the host name makes the ProgID lookup resolve the session class on that
            // machine, so the activated session and its search run there rather than locally.
            Type updateSessionType = Type.GetTypeFromProgID("Microsoft.Update.Session", hostname);
            UpdateSession updateSession = (UpdateSession)Activator.CreateInstance(updateSessionType);
            
            return GetUpdates(updateSession, searchCriteria);
        }

        /*
         * Gets the updates (installed and not installed).
         */

        public static List<WindowsUpdate> GetUpdates(string searchCriteria)
        {
            //http://msdn.microsoft.com/en-us/library/windows/desktop/aa386099(v=vs.85).aspx
            UpdateSession UpdateSession = (UpdateSession)Activator.CreateInstance(Type.GetTypeFromCLSID(new System.Guid("4CB43D7F-7EEE-4906-8698-60DA1C38F2FE")));
            // Same path as the other local entry points: a fresh session activated by CLSID, then
            // the shared search with the caller's criteria string passed through unchanged.
            return GetUpdates(UpdateSession, searchCriteria);
        }

        public static List<WindowsUpdate> GetAvailableUpdates()
        {
            UpdateSession UpdateSession = (UpdateSession)Activator.CreateInstance(Type.GetTypeFromCLSID(new System.Guid("4CB43D7F-7EEE-4906-8698-60DA1C38F2FE")));
            // IsInstalled=0 restricts the search to updates not yet installed; GetInstalledUpdates
            // uses IsInstalled=1 for the opposite set.
            return GetUpdates(UpdateSession, "IsInstalled=0");
        }

        public static List<WindowsUpdate> GetInstalledUpdates()
        {
            UpdateSession UpdateSession = (UpdateSession)Activator.CreateInstance(Type.GetTypeFromCLSID(new System.Guid("4CB43D7F-7EEE-4906-8698-60DA1C38F2FE")));
            return GetUpdates(UpdateSession, "IsInstalled=1");
        }

        public static List<WindowsUpdateHistory> GetUpdateHistory()
        {
            UpdateSession UpdateSession = (UpdateSession)Activator.CreateInstance(Type.GetTypeFromCLSID(new System.Guid("4CB43D7F-7EEE-4906-8698-60DA1C38F2FE")));
            // History takes no criteria; GetHistory reads the agent's whole operation log.
            return GetHistory(UpdateSession);
        }

        /*
         * Gets the updates using a specific Windows Update Agent session.
         */

        public static List<WindowsUpdate> GetUpdates(UpdateSession updateSession, string searchCriteria)
        {

            // Each search builds a new list, and nothing is cached between calls.
            List<WindowsUpdate> results = new List<WindowsUpdate>();

            IUpdateSearcher updateSearcher = updateSession.CreateUpdateSearcher();
            updateSearcher.Online = true;

            ISearchResult searchResult;
            // An empty path skips this block, and so does a path to a file that does not exist,
            // with no error raised; the search below then runs with the searcher's default server
            // selection.
            if (offlineCabFile != "") //offline updates catalog is available at https://catalog.update.microsoft.com/v7/site/Search.aspx
            {
                if (System.IO.File.Exists(offlineCabFile))
                {
                    UpdateServiceManager mgr = (UpdateServiceManager)Activator.CreateInstance(Type.GetTypeFromCLSID(new System.Guid("F8D253D9-89A4-4DAA-87B6-1168369F0B21")));
                    // The package is registered as a scan service on every call that reaches here,
                    // and the returned ServiceID is what ties the searcher to this package.
                    IUpdateService service = ((IUpdateServiceManager2)mgr).AddScanPackageService("Offline Sync Service", offlineCabFile, 0);
                    updateSearcher.Online = true; // REQUIRED to avoid error while doing Search(), Set Online briefly. seems odd.
                    // ssOthers together with ServiceID points the search at the registered package
                    // rather than the default update server.
                    updateSearcher.ServerSelection = ServerSelection.ssOthers;
                    updateSearcher.ServiceID = service.ServiceID;

                }
            }
                // Errors from the search itself are not caught here and reach the caller; only the
                // per-update conversion errors below are swallowed.
                searchResult = updateSearcher.Search(searchCriteria); 
            foreach (WUApiLib.IUpdate update in searchResult.Updates)
            {
                // Any exception while reading one update's properties drops just that update, so
                // one bad entry does not end the loop.
                try {
                    // Convert the category collection into a string array
                    var categories = new List<string>();
                    // The indexed loop with its own try lets one unreadable category be skipped
                    // while the rest are kept; the names are later joined with commas, so
                    // categories A and B become "A,B".
                    for (int i = 0; i < update.Categories.Count; i++)
                    {
                        try {
                            categories.Add(update.Categories[i].Name);
                        }
                        catch {
                        }
                    }

                    // Enum values such as Type and RebootBehavior are stored by their name
                    // strings, and LastDeploymentChangeTime by its default ToString form, which
                    // follows the current culture.
                    var windowsUpdate = new WindowsUpdate()
                    {
                        title = update.Title,
                        type = update.Type.ToString() ?? "",
                        updateID = update.Identity.UpdateID,                     
                        categories = String.Join(",", categories.ToArray()),
                        isHidden = update.IsHidden,
                        isMandatory = update.IsMandatory,
                        rebootBehavior = update.InstallationBehavior.RebootBehavior.ToString() ?? "",
                        lastDeploymentChangeTime = update.LastDeploymentChangeTime.ToString() ?? ""
                    };
                    // msrcSeverity is assigned only when the agent reports one, so updates without
                    // a severity keep the field's default.
                    if (update.MsrcSeverity != null)
                    {
                        windowsUpdate.msrcSeverity = update.MsrcSeverity;
                    }
                    results.Add(windowsUpdate);
                }
                catch {

                }
            }

            // When nothing was found, or every update failed to convert, callers get a single
            // placeholder titled "<was checked>" instead of an empty list, so a count of one does
            // not prove that any update exists.
            if (results.Count < 1)
            {
                results.Add(new WindowsUpdate()
                        {
                            title = "<was checked>",
                            type = "",
                            updateID = "",                     
                            categories = "",
                            msrcSeverity = "",
                            isHidden = false,
                            isMandatory = false,
                            rebootBehavior = ""
                        });
            }

            return results;
        }

        /*
         * Gets a List of security updates.
         */

        public static List <String> GetSecurityUpdates()
        {
            List<string> list = new List<string>();
            return list;
        }

        private static List<WindowsUpdateHistory> GetHistory(UpdateSession UpdateSession)
        {
            List<WindowsUpdateHistory> results = new List<WindowsUpdateHistory>();

            IUpdateSearcher updateSearcher = UpdateSession.CreateUpdateSearcher();
            updateSearcher.Online = true;

            // The whole history is counted first, and entries are requested from index 0 up to
            // that count, so every stored entry is read in one query.
            int max = updateSearcher.GetTotalHistoryCount();
            IUpdateHistoryEntryCollection HistoryEntryCollection = updateSearcher.QueryHistory(0, max);

            // track result codes for each update - don't count "abort" in results, if there is a success
            Dictionary<string, List<string>> resultCatalog = new Dictionary<string, List<string>>();

            // resultCatalog maps a lower-cased title to the result codes already kept for it, and
            // an entry is skipped only when its title already has that exact code. For example,
            // entries for "Update X" reading Failed, Succeeded, Succeeded keep the first two and
            // drop the third, so which one survives depends on the order the collection returns
            // them in.
            foreach (IUpdateHistoryEntry history in HistoryEntryCollection)
            {
                // A null title makes ToLower throw, and the catch below then drops that entry.
                try {

                    // The result code is compared by its enum name string, the same form stored in
                    // the catalog and on the output object.
                    var resultcode = history.ResultCode.ToString();

                    // The Update Agent stores a complete list of historic update operations
                    // This includes failures that were later succeeded
                    // We just want successes.

                    if (resultCatalog.ContainsKey(history.Title.ToLower()))
                    {
                        bool droptitle = false;
                        foreach (string result in resultCatalog[history.Title.ToLower()])
                        {
                            if (result == resultcode)
                            {
                                droptitle = true; // this result already stored;
                                break;
                            }
                        }
                        if (droptitle)
                        {
                            continue;
                        }
                    }
                
                    var newhistory = new WindowsUpdateHistory();
                    newhistory.installDate = history.Date.ToString() ?? "";

                    newhistory.operation = history.Operation.ToString();
                    newhistory.resultCode = resultcode;
                    newhistory.title = history.Title;
                    newhistory.updateID = history.UpdateIdentity.UpdateID;

                    // Save the fact we've stored this one already so we don't store it again.
                    // NOTE: Title not updateID seems to be the index in this object (odd, I know)
                    string index = newhistory.title.ToLower(); 
                    // Keys are lower-cased titles, so titles that differ only in case share one
                    // list of result codes.
                    if (!resultCatalog.ContainsKey(index))
                    {
                        resultCatalog.Add(index, new List<string>());
                    }
                    resultCatalog[index].Add(resultcode);
                    
                    // store the new object
                    results.Add(newhistory);
                }
                catch {

                }
            }
            return results;
        }

        /// <summary>
        /// The constructor performs all the registry and COM reads, so any exception from those
        /// reads surfaces from this call.
        /// </summary>
        internal static WindowsUpdateConfiguration GetConfiguration()
        {
            WindowsUpdateConfiguration results = new WindowsUpdateConfiguration();
            return results;
        }
    }

    /// <summary>
    /// Windows update agent configuration object (parameters that control windows update)
    /// </summary>
    public class WindowsUpdateConfiguration
    {
        public string LastTimeUpdatesChecked { get; set; }

        public string LastTimeUpdatesInstalled { get; set; }

        public bool IsPendingRebootForUpdates { get; set; }

        /// <summary>
        /// If <code>false</code> - autoupdate is DISABLED for this computer. We determine it if <code>HKLM\SOFTWARE\Policies\Microsoft\Windows\WindowsUpdate\AU\NoAutoUpdate == 1</code> 
        /// </summary>
        public bool NoAutoUpdate { get; set; }

        /// <summary>
        /// 1 - NO reboot if loggedon user. <code>HKLM\SOFTWARE\Policies\Microsoft\Windows\WindowsUpdate\AU\NoAutoRebootWithLoggedOnUsers</code> 
        /// </summary>
        public bool NoAutoRebootWithLoggedOnUsers { get; set; }

        /// <summary>
        /// <code>HKLM\SOFTWARE\Policies\Microsoft\Windows\WindowsUpdate\AU\RebootRelaunchTimeout</code>
        /// <remarks>
        /// The period between the reminder messages (Your computer will restart because of installation of updates...)
        /// </remarks> 
        /// </summary>
        public int RebootRelaunchTimeout { get; set; }

        /// <summary>
        /// <code>HKLM\SOFTWARE\Policies\Microsoft\Windows\WindowsUpdate\AU\RebootWarningTimeoutEnabled</code>
        /// </summary>
        public bool RebootRelaunchTimeoutEnabled { get; set; }
            

        public WindowsUpdateConfiguration()
        {
            // Each of these two calls activates its own AutoUpdate COM object.
            LastTimeUpdatesChecked = GetTimeOfLastSuccessfullCheckUpdates();
            LastTimeUpdatesInstalled = GetTimeOfLastSuccessfullInstallUpdates();
            IsPendingRebootForUpdates = GetIsPendingRebootForUpdates();
            // Order matters here. NoAutoUpdate is read first and, when set, forces
            // NoAutoRebootWithLoggedOnUsers and RebootRelaunchTimeoutEnabled to false without
            // reading them. RebootRelaunchTimeout is read only when the warning timeout is
            // enabled; for example, NoAutoUpdate=1 gives false, false and a timeout of -1.
            NoAutoUpdate = GetAUBoolValueByKey("NoAutoUpdate");
            NoAutoRebootWithLoggedOnUsers = !NoAutoUpdate ? GetAUBoolValueByKey("NoAutoRebootWithLoggedOnUsers") : false;
            RebootRelaunchTimeoutEnabled = !NoAutoUpdate ? GetAUBoolValueByKey("RebootWarningTimeoutEnabled") : false;
            RebootRelaunchTimeout = RebootRelaunchTimeoutEnabled ? GetRebootRelaunchTimeout() : -1;
        }

        private int GetRebootRelaunchTimeout()
        {
            // This opens HKLM through the remote-registry API, but for the local machine's own
            // name. The method returns -1 when the AU key or the value is missing or the value is
            // not an int.
            using (RegistryKey baseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, System.Environment.MachineName))
            {
                using (RegistryKey auKey = baseKey.OpenSubKey(@"SOFTWARE\Policies\Microsoft\Windows\WindowsUpdate\AU"))
                {
                    int keyvalue = -1;
                    if (auKey != null)
                    {
                        object value = auKey.GetValue("RebootRelaunchTimeout");
                        if (value is int)
                        {
                            keyvalue = (int)value;
                        }
                    }
                    return keyvalue;
                }
            }
        }

        /// <summary>
        /// A flag counts as set only when its value is an int exactly equal to 1; a missing key or
        /// value, 0, 2 or the string "1" all give false.
        /// </summary>
        private bool GetAUBoolValueByKey(string keyName)
        {
            using (RegistryKey baseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, System.Environment.MachineName))
            {
                using (RegistryKey auKey = baseKey.OpenSubKey(@"SOFTWARE\Policies\Microsoft\Windows\WindowsUpdate\AU"))
                {
                    bool keyvalue = false;
                    if (auKey != null)
                    {
                        object value = auKey.GetValue(keyName);
                        keyvalue = value is int && (int)value == 1;
                    }
                    return keyvalue;
                }
            }
        }

        private static string GetTimeOfLastSuccessfullCheckUpdates()
        {
            Type t = Type.GetTypeFromProgID("Microsoft.Update.AutoUpdate");
            // Late binding through dynamic resolves Results and its date at run time, and the
            // assignment then converts the result to DateTime.
            dynamic service = Activator.CreateInstance(t);
            DateTime lastSearchTime = service.Results.LastSearchSuccessDate;

            return DatetimeToFormattedString(lastSearchTime);
        }

        private static string GetTimeOfLastSuccessfullInstallUpdates()
        {
            Type t = Type.GetTypeFromProgID("Microsoft.Update.AutoUpdate");
            dynamic service = Activator.CreateInstance(t);
            DateTime lastInstallationSuccessDate = service.Results.LastInstallationSuccessDate;

            return DatetimeToFormattedString(lastInstallationSuccessDate);
        }

        private static string DatetimeToFormattedString(DateTime dt)
        {
            // The format uses a 24-hour clock with no time zone or fractional seconds:
            // year-month-day, then T, then the time.
            return dt.ToString("yyyy-MM-ddTHH:mm:ss");
        }

        private bool GetIsPendingRebootForUpdates()
        {
            using (RegistryKey baseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, System.Environment.MachineName))
            {
                using (RegistryKey auKey = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate"))
                {
                    bool keyvalue = false;
                    if (auKey != null)
                    {
                        var subkeys = auKey.GetSubKeyNames().ToList();
                        // List.Contains compares exactly, so only these two spellings of the
                        // subkey name are recognised. The subkey's presence alone means a reboot
                        // is pending; its contents are not read.
                        if (subkeys.Contains("RebootRequired") || subkeys.Contains("rebootrequired"))
                        {
                            keyvalue = true;
                        }
                    }
                    return keyvalue;
                }
            }
        }
    }
}
