/*
 * Queries Active Directory through WMI and LDAP. It checks whether the local machine is a domain
 * controller, lists the domains recorded in the configuration partition, and gathers each domain's
 * OUs and containers as slash-separated paths. GetDirectoryEntry builds the LDAP bindings used by
 * the other methods, adding an optional DC host, credentials and LDAPS. Each GetDomainsAndOus
 * overload funnels into the last one. That method reads the configuration naming context from the
 * root DSE, searches it for entries with a NETBIOSName, and calls GetOUsAndContainers for each
 * one, logging every step into debugList.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Management;

namespace Utility.DomainController
{
    public static class DcUtilities
    {
        public static bool CheckIfDomainController()
        {
            string role = "";

            try
            {
                ManagementObjectSearcher search = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_ComputerSystem");
                // The WMI query gives up after 10 seconds instead of hanging.
                search.Options.Timeout = new System.TimeSpan(0, 0, 10);
                // Each returned object overwrites role, so the last one wins.
                foreach (ManagementObject obj in search.Get())
                    role = obj["DomainRole"].ToString();
            }
            catch { }

            // DomainRole 4 and 5 are the backup and primary domain controller roles. A failed
            // query leaves role empty, which gives false.
            if (role == "4" || role == "5")
                return true;
            return false;
        }

        public static string GetDomains(string user, string pwd)
        {
            string result = "";
            try
            {
                DirectoryEntry rootDSE = new DirectoryEntry("LDAP://rootDSE");
                string configNC = (string)rootDSE.Properties["configurationNamingContext"].Value;
                DirectoryEntry ent = null;
                // Credentials are used only when both are non-empty; otherwise the bind runs as
                // the current user.
                if (user == "" || pwd == "")
                {
                    ent = new DirectoryEntry("LDAP://" + configNC);
                }
                else
                {
                    ent = new DirectoryEntry("LDAP://" + configNC, user, pwd, AuthenticationTypes.Secure);
                }
                DirectorySearcher config = new DirectorySearcher(ent);
                config.Filter = "(NETBIOSName=*)";
                config.PropertiesToLoad.Add("dnsroot");
                config.PropertiesToLoad.Add("ncname");
                SearchResultCollection domains = config.FindAll();
                foreach (SearchResult domain in domains)
                {
                    // This builds a comma-separated list such as corp.com,child.corp.com.
                    if (result == "")
                        result = domain.Properties["dnsroot"][0].ToString();
                    else
                        result += "," + domain.Properties["dnsroot"][0].ToString();
                }
                config.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public static DirectoryEntry GetDirectoryEntry(string path, string dc, string user, string pwd, bool useLdaps)
        {
            DirectoryEntry de = null;
            try
            {
                string ldap = "LDAP://";
                if (!String.IsNullOrEmpty(dc))
                    ldap += dc + "/";
                if (path.ToLower().StartsWith("ldap://"))
                    ldap += path.Substring(7);
                else
                    ldap += path;
                if (ldap.EndsWith("/"))
                    ldap = ldap.Substring(0, ldap.Length - 1);
                if(useLdaps)
                {
                    ldap = ldap.ToLower().Replace("ldap://", "ldaps://");
                }
                de = new DirectoryEntry(ldap);
                if (!String.IsNullOrEmpty(user) && !String.IsNullOrEmpty(pwd))
                {
                    // A down-level name such as CORP\alice is rewritten as alice@CORP.
                    if (user.Contains("\\"))
                    {
                        string domain = MyUtility.GetStringBefore(user, "\\").Trim();
                        string domainUser = MyUtility.GetStringAfter(user, "\\").Trim();
                        user = string.Format("{0}@{1}", domainUser, domain);
                    }
                    de.Username = user;
                    de.Password = pwd;
                    de.AuthenticationType = AuthenticationTypes.Secure;
                }
                if (useLdaps)
                {
                    System.Windows.Forms.MessageBox.Show("LDAPS: " + ldap);
                    // This replaces the Secure value set above and also applies when no
                    // credentials were given.
                    de.AuthenticationType = AuthenticationTypes.Secure | AuthenticationTypes.Encryption;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return de;
        }
        /// <summary>
        /// This overload supplies a throwaway debug list.
        /// </summary>
        public static List<DcDomain> GetDomainsAndOus(string user, string pwd, string dc, bool firstLevelOnly, bool includeAdv, bool useLdaps = false)
        {
            List<string> debugList = new List<string>();

            return GetDomainsAndOus(user, pwd, dc, firstLevelOnly, includeAdv, ref debugList, useLdaps);
        }
        public static List<DcDomain> GetDomainsAndOus(string user, string pwd, string dc, bool firstLevelOnly, bool includeAdv, ref List<string> debugList, bool useLdaps = false)
        {
            string usersDomain = "";
            // This overload discards the user's domain.
            return GetDomainsAndOus(user, pwd, dc, firstLevelOnly, includeAdv, out usersDomain, ref debugList, useLdaps);
        }

        public static List<DcDomain> GetDomainsAndOus(string user, string pwd, string dc, bool firstLevelOnly, bool includeAdv, out string usersDomain, bool useLdaps = false)
        {
            List<string> debugList = new List<string>();
            // This overload discards the debug log.
            return GetDomainsAndOus(user, pwd, dc, firstLevelOnly, includeAdv, out usersDomain, ref debugList, useLdaps);
        }
        public static List<DcDomain> GetDomainsAndOus(string user, string pwd, string dc, bool firstLevelOnly, bool includeAdv, out string usersDomain, ref List<string> debugList, bool useLdaps = false)
        {
            // The caller's list is replaced rather than appended to, so earlier entries are
            // dropped.
            debugList = new List<string>();
            List<DcDomain> rtnVal = new List<DcDomain>();
            usersDomain = "";

            try
            {
                string ldapConfigNC = "";
                debugList.Add("DC: " + dc);
                debugList.Add("LDAPS: " + useLdaps.ToString());

                DirectoryEntry rootDse;
                if (String.IsNullOrEmpty(dc))  //USing default DC
                {
                    debugList.Add("Getting LDAP://rootDSE");
                    rootDse = GetDirectoryEntry("LDAP://rootDSE", "", user, pwd, useLdaps);
                    debugList.Add("Got it, looking for ldapConfigNC");
                    ldapConfigNC = (string)rootDse.Properties["configurationNamingContext"].Value;
                    debugList.Add("LdapConfigNC: " + ldapConfigNC);
                }
                else //User selected a DC
                {
                    debugList.Add("Getting rootDSE");
                    rootDse = GetDirectoryEntry("", dc, user, pwd, useLdaps);
                    debugList.Add("Got it, looking for ldapConfigNC");
                    // Mono reads the server's root DSE for a path with no object name, where ADSI binds to the domain.
                    ldapConfigNC = "CN=Configuration," + (string)(rootDse.Properties["distinguishedName"].Value ?? rootDse.Properties["defaultNamingContext"].Value);
                    debugList.Add("LdapConfigNC: " + ldapConfigNC);
                }
                try
                {
                    debugList.Add("Checking properties for distinguishedName");
                    var props = MyUtility.GetAllProperties(rootDse.Properties, ";");
                    if (props.ContainsKey("distinguishedName"))
                    {
                        debugList.Add("Got it, setting usersDomain");
                        // Example: DC=corp,DC=com becomes corp,com and then corp.com. If the
                        // property is missing or reading it throws, usersDomain stays empty.
                        usersDomain = props["distinguishedName"].Replace("DC=", string.Empty).Replace(",", ".");
                        debugList.Add("usersDomain: " + usersDomain);
                    }
                    else
                    {
                        debugList.Add("Could not find distinguishedName.");
                    }
                }
                catch
                {
                }

                debugList.Add("Getting LDAP://" + ldapConfigNC);
                DirectoryEntry ent = GetDirectoryEntry("LDAP://" + ldapConfigNC, dc, user, pwd, useLdaps);
                debugList.Add("Got it, setting up config search");
                DirectorySearcher configSearch = new DirectorySearcher(ent);
                configSearch.PropertiesToLoad.Add("dnsroot");
                configSearch.PropertiesToLoad.Add("ncname");

                // A failed search comes back as null, so the check below treats it the same as
                // finding no domains.
                var domains = DoFindAllBasedOnFilter(configSearch, "(NETBIOSName=*)", debugList);

                if (domains == null || domains.Count < 1)
                {
                    var ex = new Exception("No Domains were found.");
                    throw ex;
                }

                debugList.Add("Find all complete");
                debugList.Add("Find result count: " + domains.Count.ToString());

                // The counter is used only for the debug text and is advanced by the
                // post-increment at the end of each pass.
                int domainPartition = 1;
                foreach (SearchResult domain in domains)
                {
                    debugList.Add("Domain Partition: " + domainPartition.ToString());
                    debugList.Add("Getting dnsroot");
                    string domainDnsRoot = domain.Properties["dnsroot"][0].ToString();
                    debugList.Add("Getting ncname");
                    string domainNcName = domain.Properties["ncname"][0].ToString();
                    string ldap = "";
                    if (String.IsNullOrEmpty(dc))
                        ldap = "LDAP://" + domainDnsRoot + "/" + domainNcName;
                    else
                        ldap = "LDAP://" + dc + "/" + domainNcName;
                    debugList.Add("Using LDAP: " + ldap);
                    DcDomain dcDomain = new DcDomain();
                    dcDomain.domainName = domainDnsRoot;
                    // The domain is added before it is filled. GetOUsAndContainers swallows its
                    // errors, so a domain can come back with an empty or partial ouList.
                    rtnVal.Add(dcDomain);
                    debugList.Add("Getting OUs and Containers");
                    GetOUsAndContainers(ldap, user, pwd, dcDomain, firstLevelOnly, includeAdv, useLdaps);
                    debugList.Add("Got them");
                    // Paths are sorted with the default string comparer.
                    dcDomain.ouList.Sort();
                    debugList.Add("Finished domain partition " + domainPartition++);
                }
                // The searcher is disposed only when the loop finishes without throwing.
                configSearch.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return rtnVal;
        }

        /// <summary>
        /// Fills domain.ouList with each matching object's path, ordered from the top down and
        /// joined with slashes. All errors are swallowed, so the caller gets whatever was gathered
        /// before a failure.
        /// </summary>
        public static void GetOUsAndContainers(string ldapServer, string user, string pwd, DcDomain domain, bool firstLevelOnly, bool includeAdv, bool useLdaps)
        {
            try
            {
                DirectoryEntry ent = GetDirectoryEntry(ldapServer, "", user, pwd, useLdaps);
                DirectorySearcher ouSearch = new DirectorySearcher(ent);
                ouSearch.Filter = "(|(objectClass=organizationalUnit)(objectClass=builtinDomain)(objectClass=container))"; //more friendly
                // OneLevel keeps only direct children of the naming context; otherwise the
                // searcher's default subtree scope is used.
                if (firstLevelOnly)
                    ouSearch.SearchScope = SearchScope.OneLevel;
                ouSearch.PropertiesToLoad.Add("name");
                ouSearch.PropertiesToLoad.Add("distinguishedname");
                ouSearch.PropertiesToLoad.Add("showinadvancedviewonly");

                //paging
                ouSearch.PageSize = 1000;
                // Setting a page size makes the search return results in pages, so large
                // directories are read in full.
                ouSearch.ClientTimeout = new TimeSpan(0, 30, 0); //30 Minutes

                SearchResultCollection ouResults = ouSearch.FindAll();

                foreach (SearchResult ou in ouResults)
                {
                    try
                    {
                        string isAdv = MyUtility.GetStringFromProperty(ou.Properties, "showinadvancedviewonly");
                        // Items whose flag string lowercases to true are skipped unless includeAdv
                        // is set.
                        if (!includeAdv && isAdv.ToLower() == "true")
                        {
                            //do not include advanced item in the domain
                            continue;
                        }

                        string ldapName = MyUtility.GetStringFromProperty(ou.Properties, "distinguishedname");

                        // Example: OU=Sales,OU=East,DC=corp,DC=com keeps the part before ,DC,
                        // becomes Sales,East, and is reversed and joined to East/Sales.
                        ldapName = MyUtility.GetStringBefore(ldapName, ",DC");
                        ldapName = ldapName.Replace("CN=", string.Empty);
                        ldapName = ldapName.Replace("OU=", string.Empty);

                        string[] names = ldapName.Split(',');
                        List<string> ourNames = new List<string>(names);
                        ourNames.Reverse();

                        // An empty name, which comes from the domain root itself, is not added.
                        if (ldapName != "")
                            domain.ouList.Add(String.Join("/", ourNames.ToArray()));
                    }
                    catch
                    {
                        //go on!
                    }
                }

                //Clean up...
                ouSearch.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Example: corp.com becomes DC=corp,DC=com, and a single label such as CORP becomes
        /// DC=CORP.
        /// </summary>
        public static string GetLdapStringFromDomain(string domain)
        {
            string result = "";
            string[] domains = domain.Split('.');
            result = "DC=" + domains[0];
            for (int x = 1; x < domains.Length; x++)
            {
                result += ",DC=" + domains[x];
            }
            return result;
        }

        /// <summary>
        /// Returns an empty string when the bind succeeds, or a message describing why it failed.
        /// </summary>
        public static string TestLdapCreds(string domainAndUser, string pwd, string dc, bool useLdaps)
        {
            try
            {
                int index = domainAndUser.IndexOf("\\");
                if (index == -1)
                    return "Username must be in the form domain\\username.";

                string domain = domainAndUser.Substring(0, index);
                string user = domainAndUser.Substring(index + 1);
                // Example: corp\alice gives the path DC=corp and the user alice. The bare user
                // name is passed on, so GetDirectoryEntry does no name rewrite.
                string usersDomain = GetLdapStringFromDomain(domain);

                DirectoryEntry ent = GetDirectoryEntry(usersDomain, dc, user, pwd, useLdaps);
                // DirectoryEntry binds lazily, so reading its properties is what forces the
                // credential check; the result itself is unused.
                var props = MyUtility.GetAllProperties(ent.Properties, ";");
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "";
        }

        /// <summary>
        /// Sets the filter on the caller's searcher, so the change persists after the call.
        /// Failures are logged to debugList and returned as null rather than thrown.
        /// </summary>
        public static SearchResultCollection DoFindAllBasedOnFilter(DirectorySearcher configSearch, string filter, List<string> debugList)
        {
            SearchResultCollection results;

            try
            {
                debugList.Add("Doing a find all with filter: " + filter);
                configSearch.Filter = filter;
                results = configSearch.FindAll();
            }
            catch (Exception ex)
            {
                debugList.Add(ex.Message);
                results = null;
            }
            return results;
        }

    }
}
