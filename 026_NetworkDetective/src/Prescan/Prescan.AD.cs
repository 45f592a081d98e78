/*
 * Collects the Active Directory inventory into the SQLite database and also provides WMI
 * connection helpers. GetData reads the configuration partition through rootDSE to list the
 * forest's domains and skips any domain not in the wanted-domain list. For each remaining domain
 * it inserts a domains row, points the shared current-domain fields at it, and runs GetComputers
 * and GetUsers on two background threads; these search LDAP, pass each distinguished name through
 * the OU filter and insert ad_computers and ad_users rows. Only after both threads end does it
 * store the counts and move on, because the threads read the shared fields while running. It then
 * starts Prescan.numOfThreads AdLookupThread workers and waits on their done events, while
 * GetNextId hands out unresolved ad_computers rows one at a time under a lock; GetData sets db, so
 * it must run before GetNextId.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Management;
using System.IO;
using System.Data;
using System.Threading;

using SQLiteHelper;
using Utility;
using NetworkDetectiveHelper;

namespace NetworkDetective.Prescan
{
    /// <summary>
    /// All members are static, so every caller shares one set of counters, current-domain fields,
    /// OU list and worker list.
    /// </summary>
    public static class ActiveDirectory
    {
        /// <summary>
        /// Assigned at the start of GetData and used by the search threads and GetNextId; it stays
        /// null until GetData runs.
        /// </summary>
        public static SQLiteDatabase db = null;
        /// <summary>
        /// Per-domain tallies, reset before each domain's search threads start; userCount and
        /// filteredUsers are written by the users thread, the other two by the computers thread,
        /// and GetData reads them only after both threads have ended.
        /// </summary>
        private static int userCount = 0;
        private static int computerCount = 0;
        private static int filteredComputers = 0;
        private static int filteredUsers = 0;
        /// <summary>
        /// Filled by GetData and never cleared, so StopEverything stops every worker started by any
        /// call.
        /// </summary>
        private static System.Collections.Generic.List<AdLookupThread> _threadPool = new System.Collections.Generic.List<AdLookupThread>();
        /// <summary>
        /// Serialises GetNextId so that selecting the next unresolved row and the update that
        /// claims it act as one step, and two callers never receive the same id.
        /// </summary>
        private static object dbLock = new object();
        /// <summary>
        /// The LDAP path the search threads connect to; it is set for each domain before those
        /// threads start.
        /// </summary>
        public static string currentDomainLdapServer;
        public static MyDomain currentDomain;
        public static string currentNcName;
        public static DirectoryContext currentContext;
        private static List<MyDomain> domainList;
        private static readonly object ouLock = new object();

        // This is an addition to support OU filter
        private static string finalStatus = "Completed.";
        /// <summary>
        /// Replaced by the matched domain's OU list while domains are enumerated; while it is
        /// empty, WantedOu accepts every object.
        /// </summary>
        private static List<string> wantedOuList = new List<string>();

        // Make some things global for cleanup if cancel is pressed
        private static string currentDomainShortName = "";
        private static string adUser = "";
        private static string adPwd = "";
        private static string adDc = "";
        private static System.Threading.Thread computersThread = null;
        private static System.Threading.Thread usersThread = null;
        /// <summary>
        /// Counts the domains inserted so far and is used both in the where clause of the count
        /// update and as domain_id for user and computer rows; GetData never resets it.
        /// </summary>
        private static int currentDomainId = 0;
        /// <summary>
        /// Set by GetNextId once no unresolved rows remain, after which GetNextId returns -1 at
        /// once; GetData clears it before starting the workers.
        /// </summary>
        private static bool idsDone = false;

        /// <summary>
        /// Runs the whole AD prescan synchronously: domain enumeration and the per-domain searches
        /// inside one try, then the lookup workers, which start even when the try failed part way.
        /// After the wait loop exits, whether by completion or cancel, it sets adComputersFinished.
        /// </summary>
        public static void GetData()
        {
            db = Prescan.sql.GetSQLiteDatabase();

            // Reset so that an error from an earlier call is not reported again.
            DataCollection.adError = "";
            finalStatus = "Completed.";
            domainList = new List<MyDomain>();
            DataCollection.adComputers = new List<string>();

            try
            {
                adUser = DataCollection.credsUser;
                adPwd = DataCollection.credsPwd;
                adDc = DataCollection.adDc;

                // This is an addition to support OU filter
                if (DataCollection.wantedDomains.Count > 0)
                {
                    string logstr = "AD: List of Wanted Domains and OUs:";
                    foreach (WantedDomain wantedDomain in DataCollection.wantedDomains)
                    {
                        logstr += Environment.NewLine + "   " + wantedDomain.domainName;
                        foreach (string ou in wantedDomain.ouList)
                        {
                            logstr += Environment.NewLine + "      " + ou;
                        }
                        DataCollection.WriteToMainLog(logstr);
                    }
                }

                if (String.IsNullOrEmpty(adDc))
                {
                    DataCollection.WriteToMainLog("AD: Getting domains...");
                }
                else
                {
                    DataCollection.WriteToMainLog("AD: Getting domains (" + adDc + ")...");
                }

                // Get all the current forest domain names.
                // Leave this alone. This goes directly to a DC; it's not supposed to translate to a DC.
                string adConfigurationString = "";
                // Binds to rootDSE through adDc and reads configurationNamingContext, the DN of
                // the configuration partition that holds the domain cross-references searched
                // below.
                DirectoryEntry rootDSE = Utility.MyUtility.GetDirectoryEntry("LDAP://rootDSE", adDc, DataCollection.credsUserFq, adPwd);
                adConfigurationString = (string)rootDSE.Properties["configurationNamingContext"].Value;

                DirectoryEntry partitionsEntry = Utility.MyUtility.GetDirectoryEntry(adConfigurationString, adDc, DataCollection.credsUserFq, adPwd);
                DirectorySearcher partitionSearcher = new DirectorySearcher(partitionsEntry);

                // The filter keeps entries that have a NETBIOS name, which in the configuration
                // partition are the domain cross-references; for each one, dnsroot is the DNS
                // name, ncname the naming context DN and name the short name.
                partitionSearcher.Filter = "(NETBIOSName=*)";
                partitionSearcher.PropertiesToLoad.Add("dnsroot");
                partitionSearcher.PropertiesToLoad.Add("ncname");
                partitionSearcher.PropertiesToLoad.Add("name");
                SearchResultCollection results = partitionSearcher.FindAll();

                foreach (SearchResult result in results)
                {
                    // Create the LDAP server name based on the full domain
                    // This allows accounts on other domains (child domains sometimes)
                    string LDAPServer = result.Properties["dnsroot"][0].ToString();
                    string domainNcName = result.Properties["ncname"][0].ToString();
                    // A domain controller given (-addc) answers for its domain, as DcUtilities asks it.
                    string adServer = "LDAP://" + (String.IsNullOrEmpty(adDc) ? LDAPServer : adDc) + "/" + domainNcName;
                    string domainShortName = result.Properties["name"][0].ToString();

                    DataCollection.WriteToMainLog("AD: Found domain '" + LDAPServer + "'.");
                    DataCollection.WriteToMainLog("AD: LDAP Server: '" + adServer + "'.");

                    // This is an addition to support OU filter
                    if (DataCollection.wantedDomains.Count > 0)
                    {
                        // Only the DNS name is lowercased, so a wanted domain matches only when
                        // its stored domainName is lowercase, e.g. "corp.local"; the matching
                        // entry's OU list then becomes wantedOuList for this domain's searches.
                        bool skip = true;
                        foreach (WantedDomain wantedDomain in DataCollection.wantedDomains)
                        {
                            if (LDAPServer.ToLower() == wantedDomain.domainName)
                            {
                                wantedOuList = wantedDomain.ouList;
                                skip = false;
                                break;
                            }
                        }

                        if (skip)
                        {
                            DataCollection.WriteToMainLog("AD: This domain is not in our wanted list. Skipping.");
                            continue;
                        }
                    }

                    // Incremented only for domains that pass the filter, once for each insert into
                    // domains.
                    currentDomainId++;

                    Dictionary<string, string> values = new Dictionary<string, string>();
                    values.Add("full_name", LDAPServer.ToLower());
                    values.Add("short_name", domainShortName.ToLower());
                    Prescan.InsertRowWrapper(db, "domains", values);

                    // Reset here because the search threads only ever increment these counters.
                    computerCount = 0;
                    userCount = 0;
                    filteredComputers = 0;
                    filteredUsers = 0;

                    DataCollection.StatusWrapper("AD:" + domainShortName + ": Connecting to domain...");

                    // The search threads read these fields when they connect, so they must be set
                    // before the threads start.
                    currentDomainLdapServer = adServer;
                    currentNcName = domainNcName;
                    currentDomainShortName = domainShortName;

                    // Explicit credentials are used only when both user and password are
                    // non-empty. Otherwise the process identity is used. Mono has no
                    // DirectoryContext; it is only logged.
                    try
                    {
                    if ((adUser != "") && (adPwd != ""))
                    {
                        currentContext = new DirectoryContext(DirectoryContextType.Domain, LDAPServer, adUser, adPwd);
                    }
                    else
                    {
                        currentContext = new DirectoryContext(DirectoryContextType.Domain, LDAPServer);
                    }

                    DataCollection.WriteToMainLog("AD: Current Directory Context: " + currentContext.Name);
                    }
                    catch (NotImplementedException) { }

                    DataCollection.StatusWrapper("AD: " + domainShortName + ": Getting wanted objects...");

                    DataCollection.WriteToMainLog("AD: Getting computers...");
                    // Both searches run in parallel as background threads, so they do not keep the
                    // process alive; GetData polls once a second until both have ended.
                    computersThread = new System.Threading.Thread(GetComputers);
                    computersThread.IsBackground = true;
                    computersThread.Start();

                    DataCollection.WriteToMainLog("AD: Getting users...");
                    usersThread = new System.Threading.Thread(GetUsers);
                    usersThread.IsBackground = true;
                    usersThread.Start();

                    // Waiting here keeps the next domain from overwriting currentDomainLdapServer
                    // and currentDomainId while a search is still using them; the wait has no
                    // timeout and does not check Prescan.cancel.
                    while (computersThread.IsAlive)
                        System.Threading.Thread.Sleep(1000);
                    while (usersThread.IsAlive)
                        System.Threading.Thread.Sleep(1000);

                    DataCollection.WriteToMainLog("AD: Computer Count: " + computerCount.ToString());
                    DataCollection.WriteToMainLog("AD: User Count: " + userCount.ToString());
                    DataCollection.WriteToMainLog("AD: Filtered Computers: " + filteredComputers.ToString());
                    DataCollection.WriteToMainLog("AD: Filtered Users: " + filteredUsers.ToString());

                    values.Clear();
                    values.Add("computer_count", computerCount.ToString() ?? "");
                    values.Add("user_count", userCount.ToString() ?? "");
                    values.Add("filtered_computers", filteredComputers.ToString() ?? "");
                    values.Add("filtered_users", filteredUsers.ToString() ?? "");
                    // Fills in the counts on the row inserted above, selected by the running
                    // domain id.
                    Prescan.UpdateRowsWrapper(db, "domains", values, "id = " + currentDomainId.ToString());

                } // End foreach domain

                partitionSearcher.Dispose();

            } // End of try

            catch (Exception ee)
            {
                string additionalInfo = String.Format("User = {0}, DC = {1}", adUser, adDc);
                // Any exception from enumeration, context creation or the waits lands here and
                // abandons the remaining domains; the lookup workers below still start.
                Prescan.AddIssue("Active Directory", ee.Message.Trim(), additionalInfo);
                DataCollection.WriteToMainLog("AD: Exception - " + ee.ToString());
                finalStatus = "FAILED. " + ee.Message.Trim();

                // Gives adError a shorter text based on the message: a message containing
                // "incorrect" becomes the credentials text, one containing "not operational"
                // becomes the DC text, and anything else is passed through trimmed.
                if (ee.Message.Contains("incorrect"))
                {
                    DataCollection.adError = "Invalid Active Directory username and password";
                }
                else if (ee.Message.Contains("not operational"))
                {
                    DataCollection.adError = "Unable to communicate with Domain Controller";
                }
                else
                {
                    DataCollection.adError = ee.Message.Trim();
                }
            }

            DataCollection.WriteToMainLog("AD: Starting lookup threads...");

            // Create X threads to lookup all the computer host names in the ad_computers table.
            // Whoever gets to it first does it.
            idsDone = false;
            // Holds one done event per worker; WaitAll below returns true only once every worker
            // has set its event.
            ManualResetEvent[] resetEvents = new ManualResetEvent[Prescan.numOfThreads];
            for (int i = 0; i < Prescan.numOfThreads; i++)
            {
                AdLookupThread f = new AdLookupThread(i + 1);
                resetEvents[i] = f.DoneEvent;

                Thread t = new Thread(f.DoWork);
                t.IsBackground = true;
                t.Start();

                _threadPool.Add(f);
            }

            DataCollection.WriteToMainLog("AD: Waiting on all threads to complete...");

            // Wait till all threads are done.
            while (true)
            {
                WaitHandle[] eventArray = resetEvents;
                // The one-second timeout lets the loop check Prescan.cancel between waits instead
                // of blocking until all workers finish.
                bool yeah = WaitHandle.WaitAll(eventArray, 1000);
                if (yeah)
                {
                    break;
                }
                else
                {
                    // On cancel each worker is told to stop, and the loop exits without waiting
                    // for them to end; a failure while stopping one worker does not keep the rest
                    // from being stopped.
                    if (Prescan.cancel)
                    {
                        for (int i = 0; i < Prescan.numOfThreads; i++)
                        {
                            try
                            {
                                AdLookupThread f = _threadPool[i];
                                f.StopWork();
                            }
                            catch
                            {
                            }
                        }
                        break;
                    }
                }
            }

            DataCollection.WriteToMainLog("AD: Complete.");
            // Set both on normal completion and after a cancel.
            DataCollection.adComputersFinished = true;
        } // end GetData method


        // Bare string is not tested as 'wanted'
        public static bool WantedOu(string stringToParse, string type)
        {
            // Delegates with a comma as the delimiter.
            return WantedOu(stringToParse, ',', type);
        } // end WantedOu

        /// <summary>
        /// Turns a lowercase DN fragment into a slash path from the top down: lowercase "cn=" and
        /// "ou=" prefixes are dropped, and the parts are split on commas, reversed and joined.
        /// Example: "cn=pc1,ou=laptops,ou=sales" becomes "pc1,laptops,sales", then
        /// "sales/laptops/pc1". An empty input returns "", and a null input throws inside the try
        /// and also returns "".
        /// </summary>
        public static string OuToPath(string ou)
        {
            string path = "";

            try
            {
                path = ou.Replace("cn=", String.Empty);
                path = path.Replace("ou=", String.Empty);
                if (ou == "") return "";

                string[] split = path.Split(',');
                List<string> arr = new List<string>(split);
                arr.Reverse();
                path = string.Join("/", arr.ToArray());
            }
            catch { }

            return path;
        }

        // Bare string is not tested as 'wanted'
        // Check to see if the string contains any of our wanted ous
        public static bool WantedOu(string stringToParse, char delim, string type)
        {
            // With no OU list every DN is wanted and nothing is logged. Otherwise the lock
            // serialises calls from the two search threads, which also serialises their appends to
            // the OU results file.
            if (wantedOuList.Count > 0)
            {
                lock (ouLock)
                {
                    // delim and type appear only in this log line; the parsing below always cuts
                    // at "," and ",dc".
                    string logLine = "dn=" + stringToParse + "\tdelim=" + delim + "\ttype=" + type;

                    // might be one and the same depending on the domain name and the users/computers ou
                    // ou1 = first ou
                    // ou2 = 'guaranteed' ou

                    string ou1 = "";
                    // First attempt: lowercase the DN, take the part before ",dc" through
                    // MyUtility.GetStringBefore and turn it into a path, which still ends with the
                    // object's own name.
                    ou1 = MyUtility.GetStringBefore(stringToParse.ToLower(), ",dc");
                    ou1 = OuToPath(ou1);
                    logLine += "\tou=" + ou1;

                    // ou1 may not for sure be an ou so we will see if ou2 matches our wanted list.
                    foreach (string name in wantedOuList)
                    {
                        // The trailing slash makes a wanted name match only whole path segments:
                        // with "sales" wanted, "sales/laptops/pc1" matches by prefix and "sales"
                        // matches exactly, but "salesforce/pc1" does not. The comparison is
                        // case-sensitive against a lowercased path, so wanted names must be
                        // lowercase to match.
                        string ouFix = name + "/";

                        if (ou1.StartsWith(ouFix) || ou1 == name)
                        {
                            logLine += "\tmatch=" + name;
                            OuTestOutput(logLine, true);
                            return true;
                        }
                    }

                    string ou2 = "";
                    // Second attempt, on the text MyUtility.GetStringBetween returns between ","
                    // and ",dc", checked by the same rules; a DN that fails both attempts is
                    // logged as unwanted.
                    ou2 = MyUtility.GetStringBetween(stringToParse.ToLower(), ",", ",dc");
                    ou2 = OuToPath(ou2);

                    foreach (string name in wantedOuList)
                    {
                        string ouFix = name + "/";
                        if (ou2.StartsWith(ouFix) || ou2 == name)
                        {
                            logLine += "\tmatch=" + name;
                            OuTestOutput(logLine, true);
                            return true;
                        }
                    }

                    OuTestOutput(logLine, false);
                    return false;
                }
            }
            else
                return true;
        } // end WantedOu


        // Logs what the OU filter is doing.
        public static void OuTestOutput(string output, bool wanted)
        {
            // Appends one tab-separated line such as "wanted=True" followed by the dn, delim, type
            // and ou fields to the file named by DataCollection.ouresults. An empty path turns
            // logging off, and any I/O error is ignored.
            try
            {
                if (DataCollection.ouresults != "")
                {
                    File.AppendAllText(DataCollection.ouresults, "wanted=" + wanted.ToString() + "\t" + output + Environment.NewLine);
                }
            }
            catch { }
        }


        // Get the ConnectionOptions object to use for a WMI scope object
        public static ConnectionOptions GetConnectionOptionsForWmi(bool forceSkipCreds, string user, string pwd)
        {
            // Builds options with impersonation, packet privacy and privileges enabled.
            // Credentials are added only when user is non-empty and forceSkipCreds is false;
            // otherwise the connection uses the current process identity.
            ConnectionOptions co = new ConnectionOptions();
            co.Impersonation = System.Management.ImpersonationLevel.Impersonate;
            co.EnablePrivileges = true; // needed for setting time
            co.Authentication = AuthenticationLevel.PacketPrivacy;

            if ((user != "") && (forceSkipCreds == false))
            {
                co.Username = user;
                co.Password = pwd;
            }

            return co;
        }

        /// <summary>
        /// Tries the current identity only when no WMI credentials are cached. Otherwise it tries
        /// each cached user/password pair in the dictionary's enumeration order, stops at the first
        /// success and writes that pair back through user and pwd. If every attempt fails, user and
        /// pwd are left untouched, false is returned, and ms and co hold the last attempt. Each
        /// attempt adds a "Testing" line and a result line to logEntries.
        /// </summary>
        public static bool GetWmiScopeWrapper(string path, ref ManagementScope ms, ref ConnectionOptions co, List<string> logEntries, ref string user, ref string pwd)
        {
            string errStr = "";
            bool success = false;

            if (DataCollection.wmiCreds.Count < 1)
            {
                logEntries.Add("Testing WMI with current user...");

                // Use the currently logged in user.
                success = GetWmiScope(path, ref ms, ref co, ref errStr, "", "");
                if (success == false)
                {
                    logEntries.Add("Failed. " + errStr);
                }
                else
                {
                    logEntries.Add("Success.");
                }
            }
            else
            {
                // Loop through all the cached creds looking for success.
                foreach (KeyValuePair<string, string> kvp in DataCollection.wmiCreds)
                {
                    logEntries.Add("Testing WMI with user " + kvp.Key + "...");

                    // Cleared before each attempt so a failure line shows only that credential's
                    // error.
                    errStr = "";
                    success = GetWmiScope(path, ref ms, ref co, ref errStr, kvp.Key, kvp.Value);
                    if (success == false)
                    {
                        logEntries.Add("Failed. " + errStr);
                    }
                    else
                    {
                        logEntries.Add("Success.");

                        // Return the creds used by reference
                        user = kvp.Key; 
                        pwd = kvp.Value;
                        break;
                    }
                }
            }
            return success;
        }


        // Get the WMI scope object for further requests
        public static bool GetWmiScope(string path, ref ManagementScope ms, ref ConnectionOptions co, ref string errMsg, string user, string pwd)
        {
            // Returns true once Connect succeeds. A first failure whose message contains "for
            // local connections", the error WMI raises when credentials are passed for the local
            // machine, triggers one retry without credentials; any other failure returns false
            // with its message in errMsg.
            bool retry = false;
            bool success = false;
            errMsg = "";

            try
            {
                co = GetConnectionOptionsForWmi(false, user, pwd);
                ms = new ManagementScope(path, co);
                ms.Connect();
                success = true;
            }
            catch (Exception e)
            {
                if (e.Message.ToLower().Contains("for local connections"))
                    retry = true;
                else
                    errMsg = e.Message;
            }

            // If local host wmi, just retry without creds
            if (retry)
            {
                try
                {
                    co = GetConnectionOptionsForWmi(true, user, pwd);
                    ms = new ManagementScope(path, co);
                    ms.Connect();
                    success = true;
                }
                catch (Exception e)
                {
                    // If the retry succeeds, errMsg stays empty; if it fails, errMsg carries this
                    // prefixed message.
                    errMsg = "After retrying without creds since on local machine, error: " + e.Message;
                }
            }

            return success;
        }

        /// <summary>
        /// Codes 97 to 122 are 'a' to 'z', so users are fetched in 26 separate searches by the
        /// first letter of the name, plus one more for names that start with none of them. Each
        /// search catches its own errors, so a failing letter does not stop the rest.
        /// </summary>
        private static void GetUsers()
        {
            for (int i = 97; i <= 122; i++)
            {
                char c = (char)i;
                DataCollection.WriteToMainLog("AD: GetUsers - Starting with '" + c + "'...");
                GetUsersWithStartingWith(c + "");
            }

            // we also need to process those without a letter from a-z
            DataCollection.WriteToMainLog("AD: GetUsers - Starting with 'noletter'...");
            GetUsersWithStartingWith("noletter");

            DataCollection.WriteToMainLog("AD: Users thread finished.");
        }

        /// <summary>
        /// Searches the domain GetData set in currentDomainLdapServer at the moment of the call.
        /// </summary>
        private static void GetUsersWithStartingWith(string startingWith)
        {
            try
            {
                // Connect to our current domain.
                DirectoryEntry domEntry = Utility.MyUtility.GetDirectoryEntry(currentDomainLdapServer, "", DataCollection.credsUserFq, adPwd);
                DirectorySearcher dirSearcher = new DirectorySearcher(domEntry);

                if (startingWith != "noletter")
                {
                    // Example for "b": "(&(objectClass=user)(!(objectClass=computer))(name=b*))".
                    dirSearcher.Filter = "(&(objectClass=user)(!(objectClass=computer))(name=" + startingWith + "*))";
                }
                else
                {
                    // Built as this prefix plus "(!(name=a*))" through "(!(name=z*))" and a final
                    // ")", which closes the "(&" opened here.
                    dirSearcher.Filter = "(&(objectClass=user)(!(objectClass=computer))";
                    for (int i = 97; i <= 122; i++)
                    {
                        char c = (char)i;
                        dirSearcher.Filter += "(!(name=" + c + "*))";
                    }
                    dirSearcher.Filter += ")";
                }

                dirSearcher.PropertiesToLoad.Add("name");
                dirSearcher.PropertiesToLoad.Add("distinguishedname");
                // Setting a page size turns on paged results, so result sets larger than one
                // server page still come back in full; the client waits up to 30 minutes.
                dirSearcher.PageSize = 1000;
                dirSearcher.ClientTimeout = new TimeSpan(0, 30, 0);
                try
                {
                // Sorting by name is requested where supported; on Mono the
                // NotImplementedException is ignored and results come back unsorted.
                dirSearcher.Sort.PropertyName = "name";
                }
                catch (NotImplementedException) { } // Mono sorts nothing
                Dictionary<string, string> values = new Dictionary<string, string>();

                SearchResultCollection results = dirSearcher.FindAll();

                foreach (SearchResult result in results)
                {
                    string name = MyUtility.GetStringFromProperty(result.Properties, "name");
                    // The krbtgt account is dropped without being counted as filtered.
                    if (name == "krbtgt")
                    { }
                    else
                    {
                        string dn = MyUtility.GetStringFromProperty(result.Properties, "distinguishedname");

                        // Objects outside the wanted OUs are only counted; kept ones are stored
                        // with the running domain id and a lowercased name.
                        if (!WantedOu(dn, "User"))
                        {
                            filteredUsers++;
                            continue;
                        }

                        values.Clear();
                        values.Add("domain_id", currentDomainId.ToString() ?? "");
                        values.Add("name", name.ToLower());
                        Prescan.InsertRowWrapper(db, "ad_users", values);
                        userCount++;
                    }// end if
                } // end foreach

                dirSearcher.Dispose();
            } // end try
            catch (Exception ex)
            {
                // Logs the error and returns, and the loop in GetUsers carries on with the next
                // letter.
                DataCollection.WriteToMainLog("AD: GetUsers (" + startingWith + "): " + ex.ToString());
            } // end catch
        }

        /// <summary>
        /// Runs one search for all computer objects of the current domain, excluding managed and
        /// group managed service accounts, with the same paging, sorting, krbtgt and OU handling as
        /// the user search. Errors are logged, and the finished line is written either way.
        /// </summary>
        private static void GetComputers()
        {
            try
            {
                DirectoryEntry domEntry = Utility.MyUtility.GetDirectoryEntry(currentDomainLdapServer, "", DataCollection.credsUserFq, adPwd);
                DirectorySearcher dirSearcher = new DirectorySearcher(domEntry);
                dirSearcher.Filter = "(&(objectClass=computer)(!(objectClass=msDS-GroupManagedServiceAccount))(!(objectClass=msDS-ManagedServiceAccount)))";

                dirSearcher.PropertiesToLoad.Add("name");
                dirSearcher.PropertiesToLoad.Add("distinguishedname");
                dirSearcher.PageSize = 1000;
                dirSearcher.ClientTimeout = new TimeSpan(0, 30, 0);
                try
                {
                dirSearcher.Sort.PropertyName = "name";
                }
                catch (NotImplementedException) { } // Mono sorts nothing
                Dictionary<string, string> values = new Dictionary<string, string>();

                SearchResultCollection results = dirSearcher.FindAll();

                foreach (SearchResult result in results)
                {
                    string name = MyUtility.GetStringFromProperty(result.Properties, "name");

                    if (name == "krbtgt")
                    { }
                    else
                    {
                        string dn = MyUtility.GetStringFromProperty(result.Properties, "distinguishedname");

                        if (!WantedOu(dn, "Computer"))
                        {
                            filteredComputers++;
                            continue;
                        }

                        values.Clear();
                        values.Add("domain_id", currentDomainId.ToString() ?? "");
                        values.Add("name", name.ToLower());
                        Prescan.InsertRowWrapper(db, "ad_computers", values);
                        computerCount++;
                    } // end if
                } // end foreach
                dirSearcher.Dispose();
            } // end try
            catch (Exception ex)
            {
                DataCollection.WriteToMainLog("AD: GetComputers: " + ex.ToString());
            } // end catch
            DataCollection.WriteToMainLog("AD: Computers thread finished.");
        } // end GetComputers

        /// <summary>
        /// Hands out the lowest-id ad_computers row whose ips is null and claims it by setting ips
        /// to "" with a "Resolving hostname..." note, so the next select skips it. Returns -1 when
        /// cancelled, when idsDone is set, or when no such row remains (which sets idsDone); the
        /// row id on success; and 0 when the claim update fails 20 times or an exception is thrown.
        /// Select and update each retry up to 20 times, one second apart, while dbLock is held, so
        /// other callers can wait nearly 40 seconds.
        /// </summary>
        public static int GetNextId(ref string computerName)
        {
            int selected = -1;
            int numAffected = -1;

            try
            {

                if (Prescan.cancel || idsDone)
                {
                    return -1;
                }

                if (idsDone == false)
                {
                    lock (dbLock)
                    {
                        for (int retry = 0; retry < 20; retry++)
                        {
                            if (retry != 0)
                                Thread.Sleep(1000);

                            // Get the next ID.
                            DataTable results = new DataTable();
                            string query = "select id, name from ad_computers where ips is null order by id limit 1 ";
                            string ret = db.GetDataTable(query, ref results);
                            // A non-empty return from GetDataTable is an error text, and the
                            // select is retried.
                            if (ret != "")
                            {
                                // on error...
                                continue;
                            }
                            if (results.Rows.Count == 0)
                            {
                                // if no results, we are done...
                                idsDone = true;
                                return -1;
                            }

                            // computerName is written only here, so on -1 or 0 it keeps the
                            // caller's value.
                            computerName = SqliteHelper.GetStringFromDataRow(results.Rows[0], "name", true);
                            selected = SqliteHelper.GetIntFromDataRow(results.Rows[0], "id");
                            break;
                        } // end outer for loop

                        // Mark it as taken.
                        for (int retry2 = 0; retry2 < 20; retry2++)
                        {
                            if (retry2 != 0)
                                Thread.Sleep(1000);

                            Dictionary<string, string> values = new Dictionary<string, string>();
                            // An empty ips is not null, which is what takes the row out of the
                            // select above.
                            values.Add("ips", "");
                            values.Add("notes", "Resolving hostname...");
                            string ret = db.UpdateRows("ad_computers", values, "id = " + selected.ToString(), ref numAffected);

                            if (ret != "")
                            {
                                continue;
                            }

                            return selected;
                        } // end for
                    } // end lock
                } // end if
            } // end try
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Stops every lookup worker, then passes both search threads to
        /// DataCollection.CleanThreadAbort. A failure while stopping one worker is ignored so the
        /// rest are still stopped, and any other exception is swallowed.
        /// </summary>
        public static void StopEverything()
        {
            // Abort our threads
            try
            {
                foreach (AdLookupThread f in _threadPool)
                {
                    try
                    {
                        f.StopWork();
                    }
                    catch { }
                }
                DataCollection.CleanThreadAbort(computersThread);
                DataCollection.CleanThreadAbort(usersThread);
            }
            catch
            {
            }
        }
    } // end class
} // end namespace
