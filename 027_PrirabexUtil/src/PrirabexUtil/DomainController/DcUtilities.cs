/*
 * Uses WMI to tell whether the local machine is a domain controller, and uses LDAP through
 * System.DirectoryServices to list the domains found in the forest configuration and the OUs and
 * containers in each. Every LDAP path is built by GetDirectoryEntry, which adds credentials only
 * when both user and password are given. The GetDomainsAndOus overloads all lead to the full
 * version. That version binds rootDSE, finds the configuration naming context and searches it for
 * NetBIOS-named partitions. For each one it creates a DcDomain and fills its ouList through
 * GetOUsAndContainers. Trace messages go to debugList, and some methods swallow errors while
 * others rethrow them.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Management;

namespace PrirabexUtil.DomainController
{
    public static class DcUtilities
    {
        /// <summary>
        /// Returns true only when WMI reports DomainRole 4 or 5, the backup and primary domain
        /// controller roles. If the query fails or exceeds its 10-second timeout, dcType stays
        /// empty and the result is false.
        /// </summary>
        public static bool CheckIfDomainController()
        {
            String dcType = "";
            try
            {
                ManagementObjectCollection searchResultEnum;
                ManagementObjectSearcher search = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_ComputerSystem");
                search.Options.Timeout = new TimeSpan(0, 0, 10);
                searchResultEnum = search.Get();

                foreach (ManagementObject mo in searchResultEnum)
                {
                    // Each instance overwrites dcType, so when there is more than one, the last
                    // instance decides.
                    dcType = mo["DomainRole"].ToString();
                }
            }
            catch
            {
                //Do nothing
            }

            if (dcType == "4" || dcType == "5")
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Joins the dnsroot of every NetBIOS-named configuration partition with commas, with no
        /// leading or trailing comma, and returns "" when nothing matches.
        /// </summary>
        public static string GetDomains(string user, string pwd)
        {
            string domains = "";
            try
            {
                DirectoryEntry rootDSE = new DirectoryEntry("LDAP://rootDSE");
                String configNC = (string)rootDSE.Properties["configurationNamingContext"].Value;
                DirectoryEntry entry = null;
                // If either value is empty, the bind uses the current security context; the given
                // credentials are used only when both are non-empty.
                if (user == "" || pwd == "")
                {
                    entry = new DirectoryEntry("LDAP://" + configNC);
                }
                else
                {
                    entry = new DirectoryEntry("LDAP://" + configNC, user, pwd, AuthenticationTypes.Secure);
                }
                DirectorySearcher searcher = new DirectorySearcher(entry);
                searcher.Filter = "(NETBIOSName=*)";
                searcher.PropertiesToLoad.Add("dnsroot");
                searcher.PropertiesToLoad.Add("ncname");

                SearchResultCollection results = searcher.FindAll();
                foreach (SearchResult res in results)
                {
                    if (domains == "")
                        domains = res.Properties["dnsroot"][0].ToString();
                    else
                        domains = domains + "," + res.Properties["dnsroot"][0].ToString();
                }
                searcher.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return domains;
        }

        public static DirectoryEntry GetDirectoryEntry(string path, string dc, string user, string pwd)
        {
            DirectoryEntry entry = null;
            try
            {
                string ldapServer = "LDAP://";
                if (!String.IsNullOrEmpty(dc))
                    ldapServer += dc + "/";
                if (path.ToLower().StartsWith("ldap://"))
                    ldapServer += path.Substring(7);
                else
                    ldapServer += path;
                if (ldapServer.EndsWith("/"))
                    ldapServer =  ldapServer.Substring(0, ldapServer.Length - 1);

                entry = new DirectoryEntry(ldapServer);
                if (!String.IsNullOrEmpty(user) && !String.IsNullOrEmpty(pwd))
                {
                    entry.Username = user;
                    entry.Password = pwd;
                    entry.AuthenticationType = AuthenticationTypes.Secure;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return entry;
        }

        /// <summary>
        /// Throws away both the trace and usersDomain.
        /// </summary>
        public static List<DcDomain> GetDomainsAndOus(string user, string pwd, string dc, bool firstLevelOnly, bool includeAdv)
        {
            List<string> debugList = new List<string>();
            return GetDomainsAndOus(user, pwd, dc, firstLevelOnly, includeAdv, ref debugList);
        }

        /// <summary>
        /// Keeps the trace but throws away usersDomain.
        /// </summary>
        public static List<DcDomain> GetDomainsAndOus(string user, string pwd, string dc, bool firstLevelOnly, bool includeAdv, ref List<string> debugList)
        {
            string usersDomain = "";
            return GetDomainsAndOus(user, pwd, dc, firstLevelOnly, includeAdv, out usersDomain, ref debugList);
        }

        /// <summary>
        /// Keeps usersDomain but throws away the trace.
        /// </summary>
        public static List<DcDomain> GetDomainsAndOus(string user, string pwd, string dc, bool firstLevelOnly, bool includeAdv, out string usersDomain)
        {
            List<string> debugList = new List<string>();
            return GetDomainsAndOus(user, pwd, dc, firstLevelOnly, includeAdv, out usersDomain, ref debugList);
        }

        public static List<DcDomain> GetDomainsAndOus(string user, string pwd, string dc, bool firstLevelOnly, bool includeAdv, out string usersDomain, ref List<string> debugList)
        {
            // The caller's list is replaced, not appended to, so anything it held before the call
            // is not in the list the caller gets back.
            debugList = new List<string>();
            List<DcDomain> domainList = new List<DcDomain>();
            usersDomain = "";
            try
            {
                string ldapConfigNC = "";
                debugList.Add("DC: " + dc);

                DirectoryEntry rootDSE;
                // Without a dc, the configuration NC comes from rootDSE. With a dc, it is built
                // from the server entry's distinguishedName, for example "DC=corp,DC=local" gives
                // "CN=Configuration,DC=corp,DC=local".
                if (String.IsNullOrEmpty(dc))
                {
                    debugList.Add("Getting LDAP://rootDSE");
                    rootDSE = GetDirectoryEntry("LDAP://rootDSE", "", user, pwd);
                    debugList.Add("Got it, looking for ldapConfigNC");
                    ldapConfigNC = (string)rootDSE.Properties["configurationNamingContext"].Value;
                    debugList.Add("LdapConfigNC: " + ldapConfigNC);
                }
                else
                {
                    debugList.Add("Getting rootDSE");
                    rootDSE = GetDirectoryEntry("", dc, user, pwd);
                    debugList.Add("Got it, looking for ldapConfigNC");
                    ldapConfigNC = "CN=Configuration," + (string)rootDSE.Properties["distinguishedName"].Value;
                    debugList.Add("LdapConfigNC: " + ldapConfigNC);
                }

                //LDAP to get the usersDomain
                try
                {
                    debugList.Add("Checking properties for distinguishedName");
                    System.Collections.Generic.Dictionary<string, string> tempProps = MyUtility.GetAllProperties(rootDSE.Properties, ";");
                    if (tempProps.ContainsKey("distinguishedName"))
                    {
                        debugList.Add("Got it, setting usersDomain");
                        // Turns "DC=corp,DC=local" into "corp.local". Any failure here is
                        // swallowed, and usersDomain stays "".
                        usersDomain = tempProps["distinguishedName"].Replace("DC=", string.Empty).Replace(",", ".");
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
                // Passing dc sends the configuration search to the chosen server when one is
                // given.
                DirectoryEntry entry = GetDirectoryEntry("LDAP://" + ldapConfigNC, dc, user, pwd);
                debugList.Add("Got it, setting up config search");
                DirectorySearcher configSearch = new DirectorySearcher(entry);
                configSearch.PropertiesToLoad.Add("dnsroot");
                configSearch.PropertiesToLoad.Add("ncname");

                // A failed search returns null, which is handled like zero results: both throw "No
                // Domains were found."
                SearchResultCollection results = DoFindAllBasedOnFilter(configSearch, "(NETBIOSName=*)", debugList);

                if (results == null || results.Count < 1)
                {
                    Exception ex = new Exception("No Domains were found.");
                    throw ex;
                }

                debugList.Add("Find all complete");
                debugList.Add("Find result count: " + results.Count);
                int cnt = 1;
                foreach (SearchResult res in results)
                {
                    debugList.Add("Domain Partition: " + cnt);

                    debugList.Add("Getting dnsroot");
                    // Index [0] expects dnsroot and ncname on every result; if one is missing, the
                    // exception ends the whole call.
                    string dnsroot = res.Properties["dnsroot"][0].ToString();
                    debugList.Add("Getting ncname");
                    string ncname = res.Properties["ncname"][0].ToString();

                    string ldapServerDomain = "";
                    // Without a dc, each domain is reached through its own DNS root. With a dc,
                    // every domain is queried through that one server.
                    if (String.IsNullOrEmpty(dc))
                        ldapServerDomain = "LDAP://" + dnsroot + "/" + ncname;
                    else
                        ldapServerDomain = "LDAP://" + dc + "/" + ncname;
                    debugList.Add("Using LDAP: " + ldapServerDomain);

                    DcDomain domain = new DcDomain();
                    domain.domainName = dnsroot;
                    domainList.Add(domain);

                    debugList.Add("Getting OUs and Containers");
                    // GetOUsAndContainers swallows its own errors, so a domain whose lookup fails
                    // stays in the list with an empty ouList.
                    GetOUsAndContainers(ldapServerDomain, user, pwd, domain, firstLevelOnly, includeAdv);
                    debugList.Add("Got them");
                    domain.ouList.Sort();
                    // The post-increment logs the current partition number and then advances it
                    // for the next result.
                    debugList.Add("Finished domain partition " + cnt++);
                }
                configSearch.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return domainList;
        }

        /// <summary>
        /// Adds a slash-separated path to domain.ouList for each organizationalUnit, builtinDomain
        /// or container under ldapServer. The default scope is the whole subtree, and
        /// firstLevelOnly limits it to direct children. A failing result is skipped, and a failed
        /// bind or search leaves the list as it was.
        /// </summary>
        public static void GetOUsAndContainers(string ldapServer, string user, string pwd, DcDomain domain, bool firstLevelOnly, bool includeAdv)
        {
            try
            {
                DirectoryEntry entry = GetDirectoryEntry(ldapServer, "", user, pwd);
                DirectorySearcher search = new DirectorySearcher(entry);
                search.Filter = "(|(objectClass=organizationalUnit) (objectClass=builtinDomain) (objectClass=container))";
                if (firstLevelOnly)
                    search.SearchScope = SearchScope.OneLevel;
                search.PropertiesToLoad.Add("name");
                search.PropertiesToLoad.Add("distinguishedname");
                search.PropertiesToLoad.Add("showinadvancedviewonly");
                // Setting a page size makes the search page through results, so large directories
                // are not cut off at one server reply. The client waits up to 30 minutes.
                search.PageSize = 1000;
                search.ClientTimeout = new TimeSpan(0, 30, 0);

                SearchResultCollection results = search.FindAll();

                foreach (SearchResult res in results)
                {
                    try
                    {
                        string adv = MyUtility.GetStringFromProperty(res.Properties, "showinadvancedviewonly");
                        // Entries marked advanced-view-only are skipped unless includeAdv is set.
                        // The "true" check ignores case.
                        if (!includeAdv && (adv.ToLower() == "true"))
                        {
                            continue;
                        }

                        string name = MyUtility.GetStringFromProperty(res.Properties, "distinguishedname");
                        name = MyUtility.GetStringBefore(name, ",DC");
                        // Removing the prefixes and reversing the parts gives a parent-first path:
                        // "OU=Sales,OU=East" becomes "Sales,East", then "East/Sales".
                        name = name.Replace("CN=", String.Empty);
                        name = name.Replace("OU=", String.Empty);
                        string[] tokens = name.Split(',');
                        List<string> strList = new List<string>(tokens);
                        strList.Reverse();
                        // Results whose text is empty after trimming are not added.
                        if (name != "")
                            domain.ouList.Add(String.Join("/", strList.ToArray()));

                    }
                    catch (Exception)
                    {
                    }
                }

                search.Dispose();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns a dotted name into a DN: "corp.local" gives "DC=corp,DC=local", and a single label
        /// "corp" gives "DC=corp". A null domain throws.
        /// </summary>
        public static string GetLdapStringFromDomain(string domain)
        {
            string str = "";
            string[] tokens = domain.Split('.');
            str = "DC=" + tokens[0];
            for (int i = 1; i < tokens.Length; i++)
                str = str + ",DC=" + tokens[i];

            return str;
        }

        /// <summary>
        /// Returns "" when the credentials bind, or else the error message. Input must look like
        /// "corp\svc". It splits at the first backslash, so "corp" becomes the DN "DC=corp" and
        /// "svc" is the user.
        /// </summary>
        public static string TestLdapCreds(string domainAndUser, string pwd, string dc)
        {
            try
            {
                //get LDAP and username from string
                int index = domainAndUser.IndexOf("\\");
                if (index == -1)
                    return "Username must be in the form domain\\username.";
                string domain = domainAndUser.Substring(0, index);
                string user = domainAndUser.Substring(index + 1);

                //make ldap string
                string ldap = GetLdapStringFromDomain(domain);

                DirectoryEntry entry = GetDirectoryEntry(ldap, dc, user, pwd);
                // DirectoryEntry binds lazily, so reading its properties is what actually tests
                // the credentials. Any bind error is caught below and returned as text.
                System.Collections.Generic.Dictionary<string, string> props = MyUtility.GetAllProperties(entry.Properties, ";");
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "";
        }

        /// <summary>
        /// Sets the filter on the given searcher and runs FindAll. On an exception, the message
        /// goes into debugList and null is returned, so callers must check for null.
        /// </summary>
        public static SearchResultCollection DoFindAllBasedOnFilter(DirectorySearcher configSearch, string filter, List<string> debugList)
        {
            SearchResultCollection results = null;
            try
            {
                debugList.Add("Doing a find all with filter: " + filter);
                configSearch.Filter = filter;
                results = configSearch.FindAll();
            }
            catch (Exception ex)
            {
                debugList.Add(ex.Message);
            }
            return results;
        }
    }
}
