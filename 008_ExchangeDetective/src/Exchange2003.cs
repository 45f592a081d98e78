/*
 * Collects inventory data from an Exchange server and its Active Directory domain and writes it as
 * plain text files under an "edf" folder. GetData drives the run: it stores the connection
 * settings in static fields, rebuilds the folder tree, and calls TestConnection, which sets the
 * shared WMI scope and LDAP search root. It then runs each collector in a fixed order. The user
 * pass fills a name-to-file-number map that the mailbox pass reads, and the user, mailbox and
 * group passes gather policy GUIDs that the policy pass then resolves. Progress is sent to an
 * optional GUI process as "STEP:" and "EDC1:"/"EDC2:" messages, and a fatal connection error is
 * written to an error file.
 */
using System;
using System.DirectoryServices;
using System.Management;
using System.IO;
using System.Collections.Generic;
using Utility;
using System.Diagnostics;
using System.Threading;


namespace ExchangeDetective
{
    /// <summary>
    /// All state is static, so only one collection run at a time fits in this class; a second
    /// GetData call reuses the user map and policy list left by the first.
    /// </summary>
    public static class Exchange2003
    {
        /// <summary>
        /// LDAP root of the domain, set by TestConnection with the caller's credentials and used as
        /// the search root by the user and distribution group searches.
        /// </summary>
        public static DirectoryEntry domainSearchRoot;

        /// <summary>
        /// Set by GetData; every collector writes to it, so none of them may run before GetData has
        /// assigned it.
        /// </summary>
        private static Log log;

        #region Tunable Parameters

        /// <summary>
        ///  machine name of the Exchange server to connect to.
        /// </summary>
        public static string computer = "";

        /// <summary>
        ///  admin account to connect to WMI and other APIs on the server.
        /// </summary>
        public static string user = "";

        /// <summary>
        ///  password for the admin account to connect to WMI and other APIs on the server.
        /// </summary>
        public static string pwd = "";
        /// <summary>
        /// NetBIOS-style prefix for WMI user names without a backslash, and the host part of the
        /// LDAP path built in GetData and TestConnection.
        /// </summary>
        public static string domain = "";
        /// <summary>
        /// Used as seconds for WMI connect and query timeouts; the LDAP test in TestConnection
        /// passes this value to the minutes slot of its TimeSpan.
        /// </summary>
        public static int wmiTimeoutSecs = 60;

        /// <summary>
        ///  domainLdapServer string for LDAP)
        /// </summary>
        public static string domainLdapServer = "";

        /// <summary>
        /// Distinct policy GUID strings collected from msexchpoliciesincluded values during the
        /// user, mailbox and group passes; GetPolicies walks it in insertion order, so it must run
        /// after those passes.
        /// </summary>
        private static List<string> policyGuids = new List<string>();

        /// <summary>
        /// Stores the global scope after successfully connecting.
        /// It is shared between the functions that query information from Exchange
        /// using WMI APIs.
        /// </summary>
        private static ManagementScope exscope = null;

        // Temp variables used to connect to Exchange server.
        private static Dictionary<string, string> userIdMapping = new Dictionary<string, string>();
        #endregion Tunable Parameters


        //======================================================
        //======================================================
        // Start of each Exchange object type function
        // 1. Retreive the information
        // 2. Write it to the proper file
        // 3. Generate debug log
        //======================================================
        //======================================================


        public static Process guiProcess = null;

        /// <summary>
        /// Main function that gets called by the console command line program to perform the data gathering.
        /// </summary>
        /// <param name="_computer"></param>
        /// <param name="_user"></param>
        /// <param name="_pwd"></param>
        /// <param name="_domain"></param>
        /// <param name="_log"></param>
        /// <returns>Empty on success or an error reason.</returns>
        public static string GetData(string _computer, string _user, string _pwd, string _domain, Log _log, string _errLogName, int _wmiTimeoutSecs, int guipid)
        {
            // Copies the arguments into the static fields that the collectors read, so this must
            // happen before any of them runs.
            computer = _computer;
            user = _user;
            pwd = _pwd;
            domain = _domain;
            log = _log;
            errLogName = _errLogName;
            wmiTimeoutSecs = _wmiTimeoutSecs;

            domainLdapServer = "LDAP://" + domain;

            // Runs after errLogName is assigned, so an error file from an earlier run is emptied
            // before any new failure can be recorded.
            WriteError(""); // Erase any old error file
            log.Write("Start of GetData.");
            // A non-positive id means no GUI. If the process lookup throws, for example because
            // the process has exited, guiProcess stays null.
            if (guipid > 0)
            {
                try
                {
                    guiProcess = Process.GetProcessById(guipid);
                }
                catch { }
            }

            try
            {
                MyUtility.SendMessageToGUI(guiProcess, "STEP:1");
                MyUtility.SendMessageToGUI(guiProcess, "EDC1:Connecting to Exchange on " + computer);
                MyUtility.SendMessageToGUI(guiProcess, "EDC2:Testing WMI and LDAP connections...");

                // ============================================
                // Setup folders
                // ============================================
                log.Write("Creating folders...");

                // Delete if exists
                MyUtility.DeleteDir("edf");   // edf means Exchange Detective Files

                // The earlier DeleteDir means every run starts with empty output folders, so files
                // from a previous run cannot mix with this one.
                MyUtility.CreateDir("edf");
                MyUtility.CreateDir(Path.Combine("edf", "logs"), 0);
                MyUtility.CreateDir(Path.Combine("edf", "users"), 0);
                MyUtility.CreateDir(Path.Combine("edf", "mailboxes"), 0);
                MyUtility.CreateDir(Path.Combine("edf", "logons"), 0);
                MyUtility.CreateDir(Path.Combine("edf", "policies"), 0);
                MyUtility.CreateDir(Path.Combine("edf", "distributiongroups"), 0);
                MyUtility.CreateDir(Path.Combine("edf", "publicfolders"));

                log.Write("Done.");

                // ============================================
                // Test WMI connection
                // ============================================
                log.Write("Testing WMI connection to " + computer + "...");
                // TestConnection also sets exscope and domainSearchRoot; the collectors below
                // depend on both, so this call must come before them.
                string testStatus = TestConnection(computer, user, pwd, domain, wmiTimeoutSecs);
                if (testStatus != "")
                {
                    log.Write("Failed. " + testStatus);
                    WriteError(testStatus);
                    // The only path that returns a non-empty string. Exceptions thrown later are
                    // logged by the outer catch, and the method still returns "".
                    return testStatus;
                }

                MyUtility.SendMessageToGUI(guiProcess, "STEP:2");
                MyUtility.SendMessageToGUI(guiProcess, "EDC1:Collecting Mailbox Users");
                MyUtility.SendMessageToGUI(guiProcess, "EDC2:Getting All Users...");
                // Must run first: it fills userIdMapping, which GetMailboxes uses to match each
                // mailbox to its user's file number.
                GetMailboxUsers();  // mailboxes
                // now we know per Exchange mailbox GUIDs in the Exchange_Mailbox.
                GetMailboxes();
                // Must follow the mailbox pass, which reuses the same WMI scope.
                GetLogonInformation();  // must be after mailboxes.

                MyUtility.SendMessageToGUI(guiProcess, "STEP:3");
                MyUtility.SendMessageToGUI(guiProcess, "EDC1:EDC1:Collecting Distribution Groups");
                MyUtility.SendMessageToGUI(guiProcess, "EDC2:Getting All Distribution Groups...");
                GetDistributionGroups(); // distribution groups

                MyUtility.SendMessageToGUI(guiProcess, "STEP:4");
                MyUtility.SendMessageToGUI(guiProcess, "EDC1:Collecting Retention Policy Information");
                MyUtility.SendMessageToGUI(guiProcess, "EDC2:Getting All Retention Policies...");

                // Resolves the GUIDs gathered by the user, mailbox and group passes above; running
                // it earlier would find an empty list and write nothing.
                GetPolicies();

                MyUtility.SendMessageToGUI(guiProcess, "STEP:5");
                MyUtility.SendMessageToGUI(guiProcess, "EDC1:Collect Exchange Server Information");
                MyUtility.SendMessageToGUI(guiProcess, "EDC2:Getting All Exchange Server Information...");


                GetExchangeServerInformation();

                MyUtility.SendMessageToGUI(guiProcess, "STEP:6");
                MyUtility.SendMessageToGUI(guiProcess, "EDC1:Collecting Public Folders");
                MyUtility.SendMessageToGUI(guiProcess, "EDC2:Getting All Collecting Public Folders...");

                GetPublicFolders();

                MyUtility.SendMessageToGUI(guiProcess, "STEP:7");
                MyUtility.SendMessageToGUI(guiProcess, "EDC1:Collection finish. Generating final output file.");
                MyUtility.SendMessageToGUI(guiProcess, "EDC2:Please wait while the final output file is generated.");
            }
            catch (Exception e)
            {
                // Any exception that escapes a collector ends the remaining steps, but GetData
                // still returns success.
                log.Write(e.ToString());
            }

            log.Write("End of GetData.");
            return ""; // All done.
        }


        /// <summary>
        /// Get the list of users and print each of their properties
        /// </summary>
        private static void GetMailboxes()
        {
            // Writes one file per WMI Exchange_Mailbox object to edf/mailboxes, named after the
            // matching user's number so both files pair up. For example, a mailbox whose display
            // name lowercases to "jane doe" is written to the same "00003.dat" name that
            // GetMailboxUsers gave user "jane doe".
            log.Write("Mailboxes: START.");

            try
            {
                // Get the collection of users
                ObjectQuery query = new ObjectQuery("SELECT * FROM Exchange_Mailbox");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(exscope, query);
                searcher.Options.Timeout = new TimeSpan(0, 0, wmiTimeoutSecs);
                ManagementObjectCollection queryCollection = searcher.Get();

                // Enumerate the collection.
                foreach (ManagementObject mb in queryCollection)
                {
                    try
                    {
                        // A mailbox with no display name, or one whose lowercased name was not
                        // recorded by the user pass, is skipped and produces no file.
                        string uid = MyUtility.GetProperty(mb, "MailboxDisplayName", "");
                        if (uid == "") continue;
                        if (!userIdMapping.ContainsKey(uid.ToLower())) continue;
                        string userNo = userIdMapping[uid.ToLower()];
                        Dictionary<string, string> obj = MyUtility.GetAllProperties(mb);
                        string filename = Path.Combine("edf", "mailboxes", userNo);
                        WriteToDisk(filename, obj);

                        // Policies are taken from the WMI object here, in addition to the AD
                        // objects read in the other passes.
                        AddPolicies(mb);
                    }
                    catch { }
                }

            }
            catch (Exception e) { log.Write("Mailboxes: "+ e.ToString(), 0, true, true ); }

            log.Write("Mailboxes: FINISHED.");

        }

        /// <summary>
        /// Formats each entry as a "Key: Value" line in dictionary order and overwrites the target
        /// file. A write failure is logged, not thrown, and the return value is always "".
        /// </summary>
        private static string WriteToDisk(string filename, Dictionary<string, string> obj)
        {
            string output = "";
            try
            {
                foreach (KeyValuePair<string, string> kvp in obj)
                    output += kvp.Key + ": " + kvp.Value + Environment.NewLine;
                File.WriteAllText(filename, output);

            }
            catch (Exception e)
            {
                log.Write(e.ToString());
            }
            return "";
        }


        /// <summary>
        /// Get the list of users and print each of their properties
        /// </summary>
        private static void GetMailboxUsers()
        {
            // Searches AD for user objects that are not computers, and writes one numbered file
            // per user that has an Exchange home server to edf/users. Each lowercased name is
            // recorded in userIdMapping so the mailbox pass can reuse its file number.
            try
            {
                log.Write("Users: START.");
                DirectorySearcher search = new DirectorySearcher(domainSearchRoot);
                search.Filter = "(&(objectClass=user)(!(objectClass=computer)))";
                // A page size makes the searcher use paged results, so the search can return more
                // entries than a single server response holds.
                search.PageSize = 1000;
                search.ClientTimeout = new TimeSpan(0, 30, 0); // 30 minutes
                try
                {
                // Sorting by name makes the file numbers follow name order where sorting is
                // supported; without it, numbers follow server order.
                search.Sort.PropertyName = "name";
                }
                catch (NotImplementedException) { } // Mono sorts nothing

                SearchResultCollection searchResultCollection = search.FindAll();
                int i = 1;
                foreach (SearchResult sr in searchResultCollection)
                {
                    try
                    {
                        string name = MyUtility.GetStringFromProperty(sr.Properties, "name").ToLower();
                        log.Write("Found user: " + name);

                        string serverName = MyUtility.GetStringFromProperty(sr.Properties, "msExchHomeServerName").ToLower();
                        // A home server value is a distinguished name and contains "=". An empty
                        // or missing value fails this test, so the user's raw properties go to a
                        // separate skipped-user file instead.
                        if (!serverName.Contains("="))
                        {
                            log.Write("Skipping user, no msExchHomeServerName property.");
                            MyUtility.LogAllProperties(sr, Path.Combine("edf", "skipped-user-properties-" + name + ".txt"));
                            // Skipping with continue also skips the i++ below, so skipped users
                            // use up no number and added users get consecutive numbers.
                            continue;
                        }

                        // If the Add below throws on a duplicate lowercased name, the empty catch
                        // drops that user, but i++ still runs and that number is left unused.
                        log.Write("Adding user.");

                        // Found an exchange server
                        string noz = string.Format("{0:D5}.dat", i);
                        // Add to the dictionary list for mailbox users later.
                        userIdMapping.Add(name.ToLower(), noz);

                        Dictionary<string, string> obj = MyUtility.GetAllProperties(sr);

                        // Adds the computed "IsMailboxEnabled" entry to the property dictionary
                        // before it is written.
                        UserSpecificTasks(sr, obj);

                        string filename = Path.Combine("edf", "users", noz);
                        WriteToDisk(filename, obj);

                        // Adds the user's policy GUIDs to policyGuids.
                        AddPolicies(sr);
                    }
                    catch { }

                    i++;
                }
            }
            catch (Exception e) { log.Write("Users: " + e.ToString(), 0, true, true); }
            log.Write("Users: FINISHED.");

        }


        /// <summary>
        /// Writes every WMI Exchange_Logon object to edf/logons as numbered files. The counter
        /// rises even when an object fails, so a failed object leaves a gap; for example, if the
        /// second object throws, the next file is "00003.dat".
        /// </summary>
        private static void GetLogonInformation()
        {
            log.Write("Logons: START.");

            try
            {
                // Get the collection of users
                ObjectQuery query = new ObjectQuery("SELECT * FROM Exchange_Logon");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(exscope, query);
                searcher.Options.Timeout = new TimeSpan(0, 0, wmiTimeoutSecs);
                ManagementObjectCollection queryCollection = searcher.Get();

                int i = 1;
                // Enumerate the collection.
                foreach (ManagementObject mb in queryCollection)
                {
                    try
                    {

                        string noz = string.Format("{0:D5}.dat", i);

                        Dictionary<string, string> obj = MyUtility.GetAllProperties(mb);
                        string filename = Path.Combine("edf", "logons", noz);
                        WriteToDisk(filename, obj);
                    }
                    catch { }
                    i++;
                }
            }
            catch (Exception e) { log.Write("Logons: " + e.ToString(), 0, true, true); }
            log.Write("Logons: FINISHED.");
        }


        /// <summary>
        /// Get the list of users and print each of their properties
        /// </summary>
        private static void GetPublicFolders()
        {
            // Writes every WMI Exchange_PublicFolder object to edf/publicfolders, numbered the
            // same way as the logon files.
            log.Write("Public Folders: START.");
            try
            {
                // Get the collection of users
                ObjectQuery query = new ObjectQuery("SELECT * FROM Exchange_PublicFolder");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(exscope, query);
                searcher.Options.Timeout = new TimeSpan(0, 0, wmiTimeoutSecs);
                ManagementObjectCollection queryCollection = searcher.Get();
                int i = 1;
                // Enumerate the collection.
                foreach (ManagementObject mb in queryCollection)
                {
                    try
                    {

                        string noz = string.Format("{0:D5}.dat", i);

                        Dictionary<string, string> obj = MyUtility.GetAllProperties(mb);
                        string filename = Path.Combine("edf", "publicfolders", noz);
                        WriteToDisk(filename, obj);
                    }
                    catch { }
                    i++;
                }
            }
            catch (Exception e) { log.Write("Public Folders: "+ e.ToString(), 0, true, true); }
            log.Write("Public Folders: FINISHED.");
        }



        /// <summary>
        /// Writes the first Exchange_Server object that can be read to edf/ExchangeServer.dat.
        /// </summary>
        private static void GetExchangeServerInformation()
        {
            log.Write("Exchange Server: START.");
            try
            {
                // Get the collection of users
                ObjectQuery query = new ObjectQuery("SELECT * FROM Exchange_Server");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(exscope, query);
                searcher.Options.Timeout = new TimeSpan(0, 0, wmiTimeoutSecs);
                ManagementObjectCollection queryCollection = searcher.Get();

                // Enumerate the collection.
                foreach (ManagementObject mb in queryCollection)
                {
                    try
                    {
                        Dictionary<string, string> obj = MyUtility.GetAllProperties(mb);
                        string filename = Path.Combine("edf", "ExchangeServer.dat");
                        WriteToDisk(filename, obj);
                        // This break is inside the try, so an object whose properties throw falls
                        // through to the next one rather than stopping the loop.
                        break;  // only one ExchangeServer object is supposed to be created.
                    }
                    catch { }
                }
            }
            catch (Exception e) { log.Write("Exchange Server: " + e.ToString(), 0, true, true); }
            log.Write("Exchange Server: FINISHED.");
        }


        /// <summary>
        /// Get the list of users and print each of their properties
        /// </summary>
        private static void GetDistributionGroups()
        {
            // Searches AD for group objects and writes only those with a non-empty mail attribute
            // to edf/distributiongroups, collecting their policy GUIDs as it goes.
            log.Write("Distribution Groups: START.");
            try
            {
                DirectorySearcher search = new DirectorySearcher(domainSearchRoot);
                search.Filter = "(&(objectClass=group)(!(objectClass=computer)))";
                search.PageSize = 1000;
                search.ClientTimeout = new TimeSpan(0, 30, 0); // 30 minutes
                try
                {
                search.Sort.PropertyName = "name";
                }
                catch (NotImplementedException) { } // Mono sorts nothing

                SearchResultCollection searchResultCollection = search.FindAll();
                int i = 1;
                foreach (SearchResult sr in searchResultCollection)
                {
                    try
                    {
                        String mail = MyUtility.GetStringFromProperty(sr.Properties, "mail").ToLower();
                        // This continue skips the i++ below, so groups without mail use up no file
                        // number.
                        if (mail == "") continue;
                        string noz = string.Format("{0:D5}.dat", i);
                        Dictionary<string, string> obj = MyUtility.GetAllProperties(sr);
                        string filename = Path.Combine("edf", "distributiongroups", noz);
                        WriteToDisk(filename, obj);
                        AddPolicies(sr);
                    }
                    catch { }
                    i++;
                }
            }
            catch (Exception e) { log.Write("Distribution Groups: " + e.ToString(), 0, true, true); }

            log.Write("Distribution Groups: FINISHED.");
        }

        /// <summary>
        /// Reads msexchpoliciesincluded from an AD search result. An empty result, an empty
        /// property set or a missing value adds nothing.
        /// </summary>
        private static void AddPolicies(SearchResult sr)
        {
            if (sr == null || sr.Properties == null || sr.Properties.Count == 0) return;
            string policies = MyUtility.GetProperty(sr, "msexchpoliciesincluded", "");
            if (policies == "") return;
            AddPolicies(policies);
        }

        /// <summary>
        /// Does the same for a WMI object, so mailboxes and AD objects feed one shared list.
        /// </summary>
        private static void AddPolicies(ManagementObject mo)
        {
            if (mo == null || mo.Properties == null || mo.Properties.Count == 0) return;
            string policies = MyUtility.GetProperty(mo, "msexchpoliciesincluded", "");
            if (policies == "") return;
            AddPolicies(policies);
        }

        /// <summary>
        /// Splits a comma-separated value and appends each token not already present, keeping
        /// first-seen order. For example, "{a},{b}" then "{b},{c}" leaves {a}, {b}, {c}. Tokens are
        /// compared exactly, with no trimming or case folding.
        /// </summary>
        private static void AddPolicies(string policies)
        {
            string[] tokens = policies.Split(',');
            foreach (string token in tokens)
            {
                if (policyGuids.Contains(token) == false)
                    policyGuids.Add(token);
            }
        }

        /// <summary>
        /// Binds each collected GUID directly in AD and writes its properties to edf/policies. The
        /// counter rises even when a bind fails, so file "0000n.dat" always matches the n-th GUID
        /// in policyGuids.
        /// </summary>
        private static void GetPolicies()
        {
            log.Write("Policies: START.");
            try
            {
                int i = 1;

                foreach (string guid in policyGuids)
                {
                    try
                    {
                        string noz = string.Format("{0:D5}.dat", i);
                        // Strips braces for the LDAP GUID binding form; for example, "{1234-...}"
                        // becomes "1234-..." inside "<GUID=1234-...>".
                        string guid2 = guid.Replace("{", string.Empty).Replace("}", string.Empty);
                        log.Write("Getting Policy for GUID: " + guid2, 0, true, true);

                        DirectoryEntry myLdapConnection = new DirectoryEntry(domainLdapServer + "/<GUID=" + guid2 + ">");
                        myLdapConnection.Username = user;
                        myLdapConnection.Password = pwd;
                        myLdapConnection.AuthenticationType = AuthenticationTypes.Secure;

                        // Multi-valued properties are joined with ";", according to the separator
                        // argument passed here.
                        Dictionary<string, string> obj = MyUtility.GetAllProperties(myLdapConnection.Properties, ";");
                        string filename = Path.Combine("edf", "policies", noz);
                        WriteToDisk(filename, obj);
                    }
                    catch (Exception e) { log.Write("Policy Exception: " + e.ToString(), 0, true, true); }
                    i++;
                }
            }
            catch (Exception e) { log.Write("Policies Exception: " + e.ToString(), 0, true, true); }

            log.Write("Policies: FINISHED.");
        }



        /// <summary>
        /// Returns "" when both the WMI scope and the LDAP search work, otherwise a message
        /// starting "WMI Failed: " or "LDAP Failed: ". On success it leaves exscope and
        /// domainSearchRoot set for the collectors.
        /// </summary>
        public static string TestConnection(string _computer, string _user, string _pwd, string _domain, int _wmiTimeoutSecs)
        {
            string ErrorMsg = "";

            try
            {
                // See if we have admin rights over WMI
                ConnectionOptions connectOptions = new ConnectionOptions();
                connectOptions.Timeout = new TimeSpan(0, 0, _wmiTimeoutSecs);
                connectOptions.Impersonation = ImpersonationLevel.Impersonate;
                connectOptions.EnablePrivileges = true;
                // A user name that already has a domain part is passed through unchanged;
                // otherwise the domain is added in front, so user "admin" with domain "corp"
                // becomes "corp\admin".
                if (_user.Contains("\\"))
                    connectOptions.Username = _user;
                else
                    connectOptions.Username = _domain + "\\" + _user;
                connectOptions.Password = _pwd;

                // The Exchange WMI provider lives in the root\MicrosoftExchangeV2 namespace on the
                // target machine.
                exscope = new ManagementScope(@"\\" + _computer + @"\root\MicrosoftExchangeV2", connectOptions);
                exscope.Connect();
            }
            catch (Exception e) { ErrorMsg = e.Message.Trim(); }

            // WMI refuses explicit credentials on a connection to the local machine. When the
            // error text says so, the connection is retried with options that carry no username or
            // password.
            if (ErrorMsg.Contains("for local connection"))
            {
                ErrorMsg = "";
                try
                {
                    ConnectionOptions connectOptions = new ConnectionOptions();
                    connectOptions.Timeout = new TimeSpan(0, 0, _wmiTimeoutSecs);
                    exscope = new ManagementScope(@"\\" + _computer + @"\root\MicrosoftExchangeV2", connectOptions);
                    exscope.Connect();
                }
                catch (Exception e) { return "WMI Failed: " + e.Message.Trim(); }
            }

            // Reached with a non-empty message only when the first attempt failed for another
            // reason; a failed retry has already returned.
            if (ErrorMsg != "") return "WMI Failed: " + ErrorMsg;

            // ============================================
            // Test LDAP connection
            // ============================================
            try
            {
                string strDomain = "LDAP://" + _domain;
                // Stored in the static field even if the search below fails, but GetData stops on
                // any failure message, so the collectors never use it in that case.
                domainSearchRoot = new DirectoryEntry(strDomain);
                domainSearchRoot.Username = _user;
                domainSearchRoot.Password = _pwd;
                domainSearchRoot.AuthenticationType = AuthenticationTypes.Secure;

                DirectorySearcher search = new DirectorySearcher(domainSearchRoot);
                search.Filter = "(&(objectClass=user)(!(objectClass=computer)))";
                search.PropertiesToLoad.Add("name");
                search.PageSize = 1000;
                search.ClientTimeout = new TimeSpan(0, _wmiTimeoutSecs, 0);
                try
                {
                search.Sort.PropertyName = "name";
                }
                catch (NotImplementedException) { } // Mono sorts nothing

                // The search is run only to prove that the credentials and domain work; its
                // results are discarded.
                SearchResultCollection searchResultCollection = search.FindAll();
            }
            catch (Exception e) { return "LDAP Failed: " + e.Message.Trim(); }

            return "";
        }



        //==================================================================================
        // Active Directory User Account Flags
        // https://msdn.microsoft.com/en-us/library/aa772300(v=vs.85).aspx
        //==================================================================================
        [Flags]
        internal enum AdsUserFlags
        {
            /// <summary>
            /// The values are the userAccountControl bits; CheckAdsFlag matches them by the names
            /// that the [Flags] ToString produces.
            /// </summary>
            Script = 0x1,
            AccountDisabled = 0x2,
            HomeDirectoryRequired = 0x8,
            AccountLockedOut = 0x10,
            PasswordNotRequired = 0x20,
            PasswordCannotChange = 0x40,
            EncryptedTextPasswordAllowed = 0x80,
            TempDuplicateAccount = 0x100,
            NormalAccount = 0x200,
            InterDomainTrustAccount = 0x800,
            WorkstationTrustAccount = 0x1000,
            ServerTrustAccount = 0x2000,
            PasswordDoesNotExpire = 0x10000,
            MnsLogonAccount = 0x20000,
            SmartCardRequired = 0x40000,
            TrustedForDelegation = 0x80000,
            AccountNotDelegated = 0x100000,
            UseDesKeyOnly = 0x200000,
            DontRequirePreauth = 0x400000,
            PasswordExpired = 0x800000,
            TrustedToAuthenticateForDelegation = 0x1000000,
            NoAuthDataRequired = 0x2000000
        }

        /// <summary>
        /// Returns false when the named flag is set and true when it is not. The lookup works by
        /// name: for example, 0x202 formats as "AccountDisabled, NormalAccount", which contains
        /// "AccountDisabled", so that check returns false. A missing userAccountControl makes
        /// Convert throw, and the caller catches it.
        /// </summary>
        private static bool CheckAdsFlag(AdsUserFlags flagToCheck, DirectoryEntry user)
        {
            if (((AdsUserFlags)Convert.ToInt32(user.Properties["userAccountControl"].Value)).ToString().Contains(flagToCheck.ToString()))
                return false;
            return true;
        }

        private const int UF_DONT_EXPIRE_PASSWD = 0x10000;
        /// <summary>
        /// Computes extra per-user values from the directory entry. Only "IsMailboxEnabled" is
        /// added to props; if the entry is null or the flag read throws, it keeps its default of
        /// "true".
        /// </summary>
        private static void UserSpecificTasks(SearchResult sr, Dictionary<string, string> props)
        {
            DirectoryEntry entry = sr.GetDirectoryEntry();
            string isMailboxEnabled = "true";
            string PasswordNeverExpires = "false";
            string daysInactiveStr;

            if (entry != null)
            {
                try
                {
                    AdsUserFlags flags = (AdsUserFlags)Convert.ToInt32(entry.Properties["userAccountControl"].Value);
                    // For example, userAccountControl 0x200 (NormalAccount only) does not contain
                    // "AccountDisabled", so CheckAdsFlag returns true and the result stays "true".
                    if (CheckAdsFlag(AdsUserFlags.AccountDisabled, entry))
                        isMailboxEnabled = "true";
                    else
                        isMailboxEnabled = "false";


                    int val = Convert.ToInt32(entry.Properties["userAccountControl"][0]);
                    if (!Convert.ToBoolean(val & UF_DONT_EXPIRE_PASSWD)) PasswordNeverExpires = "true";


                }
                catch { }
            }
            daysInactiveStr = "<never>";
            // lastLogon is a Windows FILETIME (100-nanosecond ticks since 1601 UTC), which
            // FromFileTime turns into local time.
            if (sr.Properties.Contains("lastLogon"))
            {
                daysInactiveStr = DateTime.FromFileTime(Convert.ToInt64(sr.Properties["lastLogon"][0])).ToString();
            }

            string passwordChangedDate = "";
            try
            {
                if (sr.Properties.Contains("pwdLastSet"))
                {
                    passwordChangedDate = DateTime.FromFileTime(Convert.ToInt64(sr.Properties["pwdLastSet"][0])).ToString();
                }
            }
            catch { }


            // Dictionary.Add throws if GetAllProperties already produced an "IsMailboxEnabled"
            // key; that exception makes GetMailboxUsers skip the user.
            props.Add("IsMailboxEnabled", isMailboxEnabled);
        }


        /// <summary>
        /// Write error status to the main folder.
        /// </summary>
        /// <param name="errMsg"></param>
        public static void WriteError(string errMsg)
        {
            // Overwrites errLogName with the message, so an empty string leaves an empty file.
            // Write failures are silently ignored.
            try
            {
                File.WriteAllText(errLogName, errMsg);

            }
            catch { }
        }

        /// <summary>
        /// A relative path, so it is resolved against the process's current directory, like the
        /// "edf" folder.
        /// </summary>
        private static string errLogName = "errLog.log";
    }
}
