/*
 * Builds security-assessment results from a list of per-computer records: port reachability, URL
 * tests, local and domain policy text, audit-policy CSV output and Wi-Fi scans. The two
 * BuildSummaryInfo methods call the counting methods in a fixed order. Those methods also fill the
 * public port lists and the category dictionary that the name-lookup methods read afterwards.
 * GetPolicySettingRows merges policy text from every computer into one dictionary keyed by policy
 * name. Each distinct setting in it carries the upper-cased names of the computers that report it,
 * and the consistency, password and audit reports all read that shape. The static port-name and
 * URL-category tables are shared by every instance and refilled by each constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Ionic.Zip;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections;
using NetworkAssessment.SQLite.Data;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>
    /// Holds one assessment run: computerList is the input every query walks, and the public
    /// summary fields, flags and lists are outputs. BuildSummaryInfo and BuildDiscoveryInfo write
    /// those outputs.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class SecurityAssessment : Diffable
    {
        private string culture;
        private int protocol;
        private string guid;

        public string Culture
        {
            get { return culture; }
            set { culture = value; }
        }

        public int Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        public DateTime RunDate { get; set; }

        public DateTime RunDateUtc { get; set; }

        public string RunDateTimezone { get; set; }

        public string Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        /// <summary>
        /// Returns the backing list itself, so items added or removed through this property change
        /// what every counting method sees. Assigning a new list does not reset the summary fields
        /// or the accumulated port and category lists.
        /// </summary>
        public List<ComputerSecurityAssessment> ComputerList
        {
            get { return computerList; }
            set { computerList = value; }
        }

        /// <summary>
        /// Each summary counter stays 0 until a BuildSummaryInfo overload runs. The overload
        /// overwrites the counter rather than adding to it.
        /// </summary>
        public int summaryTotalEndPoints = 0;
        public int summaryEndPointsWithProtocolLeaks = 0;
        public int summaryProtocolsLeakedByEndPoints = 0;
        public int summaryPartiallyRestrictedProtocols = 0;
        public int summaryUnrestrictedProtocols = 0;
        public int summaryPartiallyRestrictedSites = 0;
        public int summaryUnrestrictedSites = 0;
        /// <summary>
        /// Discovery flags are set by BuildDiscoveryInfo, which only turns them on. Once true, a
        /// flag stays true for the life of the instance.
        /// </summary>
        public bool testports = false;
        public bool testurls = false;
        public bool policies = false;
        public bool screensaver = false;
        public bool usb = false;
        /// <summary>
        /// Maps a raw URL category code to the number of locations that every computer reached.
        /// CountOfSiteRestriction adds to it and nothing here clears it, so a second summary run on
        /// the same instance counts the same URLs again.
        /// </summary>
        public Dictionary<string, int> unrestrictedSiteCategoryList = new Dictionary<string, int>();
        /// <summary>
        /// Filled by CountOfEndPointsWithProtocolLeaks with at most one port per computer, the
        /// first that matched. A port already present is not added twice.
        /// </summary>
        public List<int> systemProtocolLeakagePortList = new List<int>();
        /// <summary>
        /// Filled by CountOfProtocolsRestriction with each TCP port that every computer reached. A
        /// port already present is not added twice.
        /// </summary>
        public List<int> unrestrictedSystemControlPortList = new List<int>();
        public Dictionary<string, Dictionary<int, string>> passwordSettingsObjects = new Dictionary<string, Dictionary<int, string>>();
        public AssessmentData ad = null;
        private List<ComputerSecurityAssessment> computerList = new List<ComputerSecurityAssessment>();

        /// <summary>
        /// These tables are static, so every instance shares them. Each constructor clears and
        /// refills them, which also resets any entries added from outside.
        /// </summary>
        public static Dictionary<int, string> protocolCommonNames = new Dictionary<int, string>();
        public static Dictionary<string, string> urlCategories = new Dictionary<string, string>();

        /// <summary>
        /// Both loaders run before any lookup method, so GetProtocolsFrom... and GetUrlCategories
        /// can resolve names on a fresh instance.
        /// </summary>
        public SecurityAssessment() 
        {
            LoadProtocolCommonNames();
            LoadUrlCategories();
        }

        /// <summary>
        /// Fill list of common port numbers and names.
        /// </summary>
        private void LoadProtocolCommonNames()
        {
            // Clear has to come first: Dictionary.Add throws on a duplicate key, and without it
            // the second construction would fail because the shared table still holds these keys.
            protocolCommonNames.Clear();
            protocolCommonNames.Add(21, "FTP");
            protocolCommonNames.Add(25, "SMTP");
            protocolCommonNames.Add(53, "DNS");
            protocolCommonNames.Add(69, "Trivial File Transfer Protocol (TFTP)");
            protocolCommonNames.Add(80, "HTTP");
            protocolCommonNames.Add(123, "NTP");
            protocolCommonNames.Add(135, "MS RPC");
            protocolCommonNames.Add(137, "NetBIOS/IP");
            protocolCommonNames.Add(138, "NetBIOS/IP");
            protocolCommonNames.Add(139, "NetBIOS/IP");
            protocolCommonNames.Add(161, "Simple Network Management Protocol (SNMP)");
            protocolCommonNames.Add(162, "Simple Network Management Protocol (SNMP)");
            protocolCommonNames.Add(443, "HTTPS");
            protocolCommonNames.Add(445, "SMB/IP");
            protocolCommonNames.Add(514, "Syslog");
            protocolCommonNames.Add(6660, "Internet Relay Chat (IRC)");
            protocolCommonNames.Add(6661, "Internet Relay Chat (IRC)");
            protocolCommonNames.Add(6662, "Internet Relay Chat (IRC)");
            protocolCommonNames.Add(6663, "Internet Relay Chat (IRC)");
            protocolCommonNames.Add(6664, "Internet Relay Chat (IRC)");
            protocolCommonNames.Add(6665, "Internet Relay Chat (IRC)");
            protocolCommonNames.Add(6666, "Internet Relay Chat (IRC)");
            protocolCommonNames.Add(6667, "Internet Relay Chat (IRC)");
            protocolCommonNames.Add(6668, "Internet Relay Chat (IRC)");
            protocolCommonNames.Add(6669, "Internet Relay Chat (IRC)");
        }

        /// <summary>
        /// Fill list of url categories.
        /// </summary>
        static public void LoadUrlCategories()
        {
            // Clears before adding for the same reason as the port table. Because the method is
            // public and static, it can also be called without constructing an instance.
            urlCategories.Clear();
            urlCategories.Add("EN", "Entertainment");
            urlCategories.Add("PN", "Pornography");
            urlCategories.Add("SW", "Shareware");
            urlCategories.Add("SM", "Social Media");
            urlCategories.Add("WZ", "Warez");
            urlCategories.Add("WM", "Web Mail");
        }

        /// <summary>
        /// Get list of ComputerRow <computerRow> for
        /// computers that have a port listening.
        /// </summary>
        /// <param name="protocol"></param>
        /// <returns></returns>
        public List<ComputerSecurityAssessment> GetComputersWithListeningPort(string protocol)
        {
            List<ComputerSecurityAssessment> computers = new List<ComputerSecurityAssessment>();
            // Expects a "port/protocol" string. For example, "445/tcp" splits into "445" and
            // "tcp", and the method then looks for 445 in each computer's TCP list.
            string[] parsed = protocol.Split('/');
            // Input without exactly one slash, such as "445" or "1/2/3", returns an empty list
            // rather than throwing.
            if (parsed.Length != 2)
                return computers;
            string t = parsed[1].Trim();
            int p = 0;
            // The TryParse result is ignored. A port text that does not parse leaves p at 0, so
            // the method then searches for port 0.
            int.TryParse(parsed[0].Trim(), out p);
            // The protocol comparison is case-insensitive through ToUpper. Anything other than TCP
            // or UDP matches no computer and yields an empty list.
            if (t.ToUpper() == "TCP")
            {
                foreach (ComputerSecurityAssessment cl in computerList)
                {
                    if (cl.tcpPortConnected.Contains(p))
                        computers.Add(cl);
                }
            }
            else if (t.ToUpper() == "UDP")
            {
                foreach (ComputerSecurityAssessment cl in computerList)
                {
                    if (cl.udpPortConnected.Contains(p))
                        computers.Add(cl);
                }
            }
            // Computers are returned in computerList order. Each computer appears at most once,
            // because it is tested once per call.
            return computers;
        }

        /// <summary>
        /// Get list of Url <url> for
        /// all urls tested on the computers in assessment.
        /// </summary>
        /// <returns>
        /// list of Url's tested.
        /// </returns>
        public List<Url> GetAllUrlsTestedThatConnected()
        {
            // oldKeys holds first-seen locations for later sorting, and tempUrls maps each
            // location to the single merged Url that collects endpoint names.
            List<string> oldKeys = new List<string>();
            Dictionary<string, Url> tempUrls = new Dictionary<string, Url>();
            List<Url> urls = new List<Url>();
            Url newUrl = new Url();

            foreach (ComputerSecurityAssessment computer in computerList)
            {
                foreach (Url url in computer.urlList)
                {
                    // Builds a fresh Url for the first sighting of each location and copies only
                    // location and category. The per-computer objects are never modified.
                    if (!oldKeys.Contains(url.location))
                    {
                        newUrl = new Url();
                        newUrl.location = url.location;
                        newUrl.category = url.category;
                        oldKeys.Add(newUrl.location);
                        tempUrls.Add(newUrl.location, newUrl);
                    }
                    else
                        newUrl = tempUrls[url.location];

                    // The computer name is added whatever the entry's gotConnected flag says. A
                    // computer whose urlList holds the same location twice therefore appears twice
                    // in endPointList.
                    newUrl.endPointList.Add(computer.computerName);
                }
            }

            // Locations are sorted by the default string comparison, and each merged Url's
            // endpoint names are sorted before it is returned.
            oldKeys.Sort();
            foreach (string k in oldKeys)
            {
                tempUrls[k].endPointList.Sort();
                urls.Add(tempUrls[k]);
            }

            return urls;
        }

        /// <summary>
        /// Get list of Url <url> for
        /// list of urls.
        /// </summary>
        /// <returns>
        /// list of Url's.
        /// </returns>
        public List<Url> GetAllUrlsTested(bool endpointConnected)
        {
            // Merges URLs by location in the same way as GetAllUrlsTestedThatConnected, but
            // filters the endpoint names by the connection result.
            List<string> oldKeys = new List<string>();
            Dictionary<string, Url> tempUrls = new Dictionary<string, Url>();
            List<Url> urls = new List<Url>();
            Url newUrl = new Url();

            foreach (ComputerSecurityAssessment computer in computerList)
            {
                foreach (Url url in computer.urlList)
                {
                    if (!oldKeys.Contains(url.location))
                    {
                        newUrl = new Url();
                        newUrl.location = url.location;
                        newUrl.category = url.category;
                        oldKeys.Add(newUrl.location);
                        tempUrls.Add(newUrl.location, newUrl);
                    }
                    else
                        newUrl = tempUrls[url.location];

                    // Every location is still returned, but only computers whose test outcome
                    // equals endpointConnected are listed. A URL that no computer matched comes
                    // back with an empty endPointList.
                    if (endpointConnected == url.gotConnected)
                        newUrl.endPointList.Add(computer.computerName);
                }
            }

            // The output is ordered by location, with each endpoint list sorted, so repeated calls
            // on the same data give the same order.
            oldKeys.Sort();
            foreach (string k in oldKeys)
            {
                tempUrls[k].endPointList.Sort();
                urls.Add(tempUrls[k]);
            }

            return urls;
        }

        /// <summary>
        /// Count number of endpoints with at least one control 
        /// protocol connected.
        /// </summary>
        /// <param name="tcpPorts">
        /// The list of control port numbers to check for TCP.
        /// </param>
        /// <param name="udpPorts">
        /// The list of control port numbers to check for UDP.
        /// </param>
        /// <returns>
        /// Count of endpoints with at least one control protocol connected.
        /// </returns>
        public int CountOfEndPointsWithProtocolLeaks(List<int> tcpPorts, List<int> udpPorts)
        {
            int numOfEndPoints = 0;
            // Counts each computer at most once. For example, a computer reaching TCP 445 and UDP
            // 137 adds 1 to the count and records only 445, because the UDP scan is skipped once a
            // TCP port matches.
            foreach (ComputerSecurityAssessment ComputerRow in computerList)
            {
                bool tcpAvailableForComputer = false;
                foreach (int port in tcpPorts)
                {
                    if (ComputerRow.tcpPortConnected.Contains(port))
                    {
                        numOfEndPoints++;
                        tcpAvailableForComputer = true;
                        // This records ports into the shared systemProtocolLeakagePortList as a
                        // side effect. GetProtocolsFromProtocolLeakagePortList later turns that
                        // list into names, so this method must run first.
                        if (!systemProtocolLeakagePortList.Contains(port))
                            systemProtocolLeakagePortList.Add(port);
                        break;
                    }
                }
                // Skipping UDP here keeps the count per computer rather than per port. It also
                // means a computer's UDP leaks are not recorded when it already had a TCP leak.
                if (tcpAvailableForComputer)
                    continue;
                // When tcpPorts and udpPorts are both empty, no computer is counted and the result
                // is 0.
                foreach (int port in udpPorts)
                {
                    if (ComputerRow.udpPortConnected.Contains(port))
                    {
                        numOfEndPoints++;
                        if (!systemProtocolLeakagePortList.Contains(port))
                            systemProtocolLeakagePortList.Add(port);
                        break;
                    }
                }
            }
            return numOfEndPoints;
        }

        /// <summary>
        /// Count number of control protocols connected
        /// in the assessment
        /// </summary>
        /// <param name="tcpPorts">
        /// The list of control port numbers to check for TCP.
        /// </param>
        /// <param name="udpPorts">
        /// The list of control port numbers to check for UDP.
        /// </param>
        /// <returns>
        /// Count of control protocols connected.
        /// </returns>
        public int CountOfProtocolsLeakedByEndPoints(List<int> tcpPorts, List<int> udpPorts)
        {
            int numOfProtocolsLeaked = 0;
            // Counts list entries rather than distinct numbers. A port that is in both lists, such
            // as 135, can add 2, and a port listed twice in one list is counted twice.
            foreach (int port in tcpPorts)
            {
                foreach (ComputerSecurityAssessment ComputerRow in computerList)
                {
                    if (ComputerRow.tcpPortConnected.Contains(port))
                    {
                        numOfProtocolsLeaked++;
                        // break stops at the first computer reaching the port, so each list entry
                        // adds at most 1 however many computers reach it.
                        break;
                    }
                }
            }
            foreach (int port in udpPorts)
            {
                foreach (ComputerSecurityAssessment ComputerRow in computerList)
                {
                    if (ComputerRow.udpPortConnected.Contains(port))
                    {
                        numOfProtocolsLeaked++;
                        break;
                    }
                }
            }
            return numOfProtocolsLeaked;
        }

        /// <summary>
        /// Get list of protocol names from list of port numbers
        /// </summary>
        /// <returns>
        /// List of protocol names.
        /// </returns>
        public List<string> GetProtocolsFromProtocolLeakagePortList()
        {
            List<string> ret = new List<string>();
            // Returns one name per recorded port in list order. Ports missing from
            // protocolCommonNames become "Unknown", and 137 and 138 both give "NetBIOS/IP", so
            // names can repeat.
            foreach (int port in systemProtocolLeakagePortList)
            {
                if (protocolCommonNames.ContainsKey(port))
                    ret.Add(protocolCommonNames[port]);
                else
                    ret.Add("Unknown");
            }
            return ret;
        }

        /// <summary>
        /// Get list of protocol names from list of port numbers
        /// </summary>
        /// <returns>
        /// List of protocol names.
        /// </returns>
        public List<string> GetProtocolsFromControlPortList()
        {
            List<string> ret = new List<string>();
            // Works like the leakage lookup but reads the ports that CountOfProtocolsRestriction
            // found reachable from every computer.
            foreach (int port in unrestrictedSystemControlPortList)
            {
                if (protocolCommonNames.ContainsKey(port))
                    ret.Add(protocolCommonNames[port]);
                else
                    ret.Add("Unknown");
            }
            return ret;
        }

        /// <summary>
        /// Get list of url categories from list of category
        /// names
        /// </summary>
        /// <returns>
        /// List of category names.
        /// </returns>
        public List<string> GetUrlCategories()
        {
            List<string> ret = new List<string>();
            // Reads the codes that CountOfSiteRestriction collected. A code not in urlCategories,
            // including an empty or unexpected one, maps to "Unknown", unlike UrlCategoryMapping.
            foreach (string cat in unrestrictedSiteCategoryList.Keys)
            {
                if (urlCategories.ContainsKey(cat))
                {
                    ret.Add(urlCategories[cat]);
                }
                else
                {
                    ret.Add("Unknown");
                }
            }
            return ret;
        }

        /// <summary>
        /// Count number of control protocols that were
        /// restricted across all tested computers.
        /// </summary>
        /// <param name="tcpPorts">
        /// The list of control port numbers to check for TCP.
        /// </param>
        /// <param name="partiallyRestricted">
        /// Count of control protocols that were partially
        /// restricted.
        /// </param>
        /// <param name="unrestricted">
        /// Count of control protocols that were not
        /// restricted.
        /// </param>
        public void CountOfProtocolsRestriction(List<int> tcpPorts, ref int partiallyRestricted, ref int unrestricted)
        {
            // Both outputs are reset first, so the caller's previous values are discarded. Only
            // TCP reachability is tested.
            partiallyRestricted = 0;
            unrestricted = 0;
            foreach (int port in tcpPorts)
            {
                int numReachable = 0;
                foreach (ComputerSecurityAssessment ComputerRow in computerList)
                {
                    if (ComputerRow.tcpPortConnected.Contains(port))
                    {
                        numReachable++;
                    }
                }
                // With three computers, a port reached by all three counts as unrestricted, one
                // reached by one or two counts as partially restricted, and one reached by none
                // adds to neither. The Count > 0 guard stops an empty computerList from making
                // every port unrestricted, since 0 == 0.
                if (numReachable == computerList.Count
                    && computerList.Count > 0)
                {
                    unrestricted++;
                    if (!unrestrictedSystemControlPortList.Contains(port))
                        unrestrictedSystemControlPortList.Add(port);
                }
                else if (numReachable > 0)
                    partiallyRestricted++;
            }
        }

        /// <summary>
        /// Count number of url categories that were
        /// restricted across all tested computers.
        /// </summary>
        /// <param name="partiallyRestricted">
        /// Count of urls that were partially
        /// restricted.
        /// </param>
        /// <param name="unrestricted">
        /// Count of urls that were not restricted.
        /// </param>
        public void CountOfSiteRestriction(ref int partiallyRestricted, ref int unrestricted)
        {
            // Both outputs are reset first. The distinct locations come from
            // GetAllUrlsTestedThatConnected, so only locations that at least one computer tested
            // are examined.
            partiallyRestricted = 0;
            unrestricted = 0;
            List<Url> urls = GetAllUrlsTestedThatConnected();
            foreach (Url url in urls)
            {
                int numReached = 0;
                foreach (ComputerSecurityAssessment ComputerRow in computerList)
                {
                    // Only the first entry for the location in each computer's list is consulted.
                    // A computer that never tested the URL counts as not reaching it.
                    foreach(Url cl in ComputerRow.urlList)
                    {
                        if(cl.location == url.location)
                        {
                            if (cl.gotConnected)
                                numReached++;
                            break;
                        }
                    }
                }
                // For example, with four computers and a URL reached by all four, the URL is
                // unrestricted and its category count rises. If two reach it, it is partially
                // restricted; if none do, neither count changes.
                if (numReached == computerList.Count
                    && computerList.Count > 0)
                {
                    unrestricted++;
                    // Counts are keyed by the raw category code, not the display name.
                    // GetUrlCategories translates the codes later.
                    if (!unrestrictedSiteCategoryList.ContainsKey(url.category))
                        unrestrictedSiteCategoryList.Add(url.category, 0);
                    unrestrictedSiteCategoryList[url.category]++;
                }
                else if (numReached > 0)
                    partiallyRestricted++;
            }
        }

        /// <summary>
        /// Compute summary information and store it.
        /// </summary>
        /// <param name="ccw"></param>
        public void BuildSummaryInfo(Survey.Model.Survey ccw)
        {
            // Survey answers mark ports as allowed, and allowed ports are removed from every check
            // list before counting, so they never count as leaks or as unrestricted.
            summaryTotalEndPoints = computerList.Count;
            List<int> allowedProtocols = new List<int>();
            // The allowed port is the first space-separated token of each matching topic's first
            // tag. A tag such as "445 SMB" allows 445, while a tag whose first token is not a
            // number is ignored.
            foreach (Topic t in SurveyHelper.GetTopicWithId(ccw, "CCW_1_3_5_SYSLEAK"))
            {
                if (t.Tags != null && t.Tags.Count > 0)
                {
                    try
                    {
                        // A null first tag makes Split throw. The catch logs the error and moves
                        // on to the next topic, so one bad tag does not stop the summary.
                        string[] f = t.Tags[0].Split(' ');
                        int port = -1;
                        if (int.TryParse(f[0], out port))
                        {
                            if (!allowedProtocols.Contains(port))
                            {
                                allowedProtocols.Add(port);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        NetworkAssessment.Util.ReportLogger.Log("Error adding protocols: " + ex);
                    }
                }
            }
            // Second survey section, parsed the same way into the same allowed list. Here any
            // exception is dropped without logging.
            foreach (Topic t in SurveyHelper.GetTopicWithId(ccw, "CCW_1_3_5_SYSMGMT"))
            {
                if (t.Tags != null && t.Tags.Count > 0)
                {
                    try
                    {
                        string[] f = t.Tags[0].Split(' ');
                        int port = -1;
                        if (int.TryParse(f[0], out port))
                        {
                            if (!allowedProtocols.Contains(port))
                            {
                                allowedProtocols.Add(port);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Only the first matching topic is read. Any non-empty response enables browsing, and
            // if no topic matches, browsing stays disabled.
            bool allowBrowsing = false;
            foreach (Topic t in SurveyHelper.GetTopicWithId(ccw, "CCW_1_3_5_WEB"))
            {
                allowBrowsing = (!string.IsNullOrEmpty(t.Response));
                break;
            }
            // Leak ports for the first pair of counts. GetProtocolsFromProtocolLeakagePortList
            // names them through protocolCommonNames, for example 135 as "MS RPC" and 445 as
            // "SMB/IP".
            List<int> systemLeaks = new List<int>();
            systemLeaks.Add(135);
            systemLeaks.Add(137);
            systemLeaks.Add(138);
            systemLeaks.Add(139);
            systemLeaks.Add(445);
            systemLeaks.Add(6660);
            systemLeaks.Add(6661);
            systemLeaks.Add(6662);
            systemLeaks.Add(6663);
            systemLeaks.Add(6664);
            systemLeaks.Add(6665);
            systemLeaks.Add(6666);
            systemLeaks.Add(6667);
            systemLeaks.Add(6668);
            systemLeaks.Add(6669);
            // The UDP list for the same counts, passed as udpPorts. It shares several numbers with
            // the TCP list, so CountOfProtocolsLeakedByEndPoints can count such a port once per
            // list.
            List<int> sysMgmt = new List<int>();
            sysMgmt.Add(69);
            sysMgmt.Add(135);
            sysMgmt.Add(137);
            sysMgmt.Add(138);
            sysMgmt.Add(139);
            sysMgmt.Add(161);
            sysMgmt.Add(161);
            sysMgmt.Add(514);
            // List.Remove deletes only the first occurrence, so a number entered twice in a list
            // keeps one copy after one removal.
            foreach (int allowedProtocol in allowedProtocols)
            {
                systemLeaks.Remove(allowedProtocol);
                sysMgmt.Remove(allowedProtocol);
            }
            // Leak counts run before the restriction counts, and this call fills
            // systemProtocolLeakagePortList.
            summaryEndPointsWithProtocolLeaks = CountOfEndPointsWithProtocolLeaks(systemLeaks, sysMgmt);
            summaryProtocolsLeakedByEndPoints = CountOfProtocolsLeakedByEndPoints(systemLeaks, sysMgmt);
            // The list is reused for the TCP ports tested for restriction, and allowed ports are
            // stripped from it the same way.
            systemLeaks.Clear();
            systemLeaks.Add(21);
            systemLeaks.Add(25);
            systemLeaks.Add(53);
            systemLeaks.Add(80);
            systemLeaks.Add(123);
            systemLeaks.Add(443);
            foreach (int allowedProtocol in allowedProtocols)
            {
                systemLeaks.Remove(allowedProtocol);
            }
            // The ref arguments write straight into the summary fields and also fill
            // unrestrictedSystemControlPortList.
            CountOfProtocolsRestriction(systemLeaks,
                ref summaryPartiallyRestrictedProtocols,
                ref summaryUnrestrictedProtocols);
            // CountOfSiteRestriction also adds to unrestrictedSiteCategoryList, which is not
            // undone when browsing is allowed below.
            CountOfSiteRestriction(ref summaryPartiallyRestrictedSites, ref summaryUnrestrictedSites);
            // When browsing is allowed, both site counts are zeroed after being computed, so the
            // reported site restriction figures are 0.
            if (allowBrowsing)
            {
                summaryPartiallyRestrictedSites = 0;
                summaryUnrestrictedSites = 0;
            }
        }

        /// <summary>
        /// Compute summary information and store it.
        /// Use this for the network assessment reports
        /// </summary>
        public void BuildSummaryInfo()
        {
            // Same sequence as the survey-based overload, but with no allowed-port removal and no
            // browsing override, so every listed port and URL is counted.
            summaryTotalEndPoints = computerList.Count;
            List<int> systemLeaks = new List<int>();
            systemLeaks.Add(135);
            systemLeaks.Add(137);
            systemLeaks.Add(138);
            systemLeaks.Add(139);
            systemLeaks.Add(445);
            systemLeaks.Add(6660);
            systemLeaks.Add(6661);
            systemLeaks.Add(6662);
            systemLeaks.Add(6663);
            systemLeaks.Add(6664);
            systemLeaks.Add(6665);
            systemLeaks.Add(6666);
            systemLeaks.Add(6667);
            systemLeaks.Add(6668);
            systemLeaks.Add(6669);
            List<int> sysMgmt = new List<int>();
            sysMgmt.Add(69);
            sysMgmt.Add(135);
            sysMgmt.Add(137);
            sysMgmt.Add(138);
            sysMgmt.Add(139);
            sysMgmt.Add(161);
            sysMgmt.Add(161);
            sysMgmt.Add(514);
            // Order matters for the same reason as in the survey overload: each call fills a
            // public list that the name-lookup methods read later.
            summaryEndPointsWithProtocolLeaks = CountOfEndPointsWithProtocolLeaks(systemLeaks, sysMgmt);
            summaryProtocolsLeakedByEndPoints = CountOfProtocolsLeakedByEndPoints(systemLeaks, sysMgmt);
            systemLeaks.Clear();
            systemLeaks.Add(21);
            systemLeaks.Add(25);
            systemLeaks.Add(53);
            systemLeaks.Add(80);
            systemLeaks.Add(123);
            systemLeaks.Add(443);
            CountOfProtocolsRestriction(systemLeaks,
                ref summaryPartiallyRestrictedProtocols,
                ref summaryUnrestrictedProtocols);
            // Calling either BuildSummaryInfo overload twice on one instance overwrites the
            // counters but adds to unrestrictedSiteCategoryList a second time.
            CountOfSiteRestriction(ref summaryPartiallyRestrictedSites, ref summaryUnrestrictedSites);
        }

        /// <summary>
        /// Counts distinct tested locations per display category. A URL seen on several computers
        /// counts once, because GetAllUrlsTestedThatConnected has already merged locations.
        /// </summary>
        public Dictionary<string, int> GetSiteCategoryRestrictions()
        {
            List<string> categories = new List<string>();
            Dictionary<string, int> catRestr = new Dictionary<string, int>();
            List<Url> urls = GetAllUrlsTestedThatConnected();
            foreach (Url url in urls)
            {
                // The raw code is mapped to a display name first, so any unrecognised code is
                // grouped under "Entertainment".
                string category = UrlCategoryMapping(url.category);
                if (!catRestr.ContainsKey(category))
                {
                    categories.Add(category);
                    catRestr.Add(category, 0);
                }
                catRestr[category]++;
            }
            // The new dictionary is filled in name order from the sorted list. For example, two
            // Warez URLs and one Web Mail URL give entries in that order with counts 2 and 1.
            categories.Sort();
            Dictionary<string, int> ret = new Dictionary<string, int>();
            foreach (string category in categories)
                ret.Add(category, catRestr[category]);
            return ret;
        }

        /// <summary>
        /// Exact, case-sensitive comparison. "EN", any other code, lower-case codes and null all
        /// fall through to "Entertainment", unlike GetUrlCategories, which returns "Unknown" for
        /// unknown codes.
        /// </summary>
        public string UrlCategoryMapping(string cat)
        {
            if (cat == "PN")
                return "Pornography";
            else if (cat == "SW")
                return "Shareware";
            else if (cat == "SM")
                return "Social Media";
            else if (cat == "WZ")
                return "Warez";
            else if (cat == "WM")
                return "Web Mail";
            return "Entertainment";
        }

        /// <summary>
        /// Picks one representative computer per policy domain. The key is the upper-cased domain
        /// name, so differently cased spellings share one entry, and the first computer in list
        /// order wins.
        /// </summary>
        public Dictionary<string, ComputerSecurityAssessment> GetDomainsWithPolicies()
        {
            Dictionary<string, ComputerSecurityAssessment> domains = new Dictionary<string, ComputerSecurityAssessment>();
            try
            {
                foreach (ComputerSecurityAssessment cl in computerList)
                {
                    try
                    {
                        // Skips computers with an empty domain, with neither default-domain nor
                        // default-DC policy sections, or whose domain is already present. A null
                        // domain or a null section list throws here and the inner catch skips that
                        // computer.
                        if (cl.policyDomain == ""
                            || (cl.defaultDomainPolicySections.Count == 0
                            && cl.defaultDcPolicySections.Count == 0)
                            || domains.ContainsKey(cl.policyDomain.ToUpper()))
                            continue;
                        domains.Add(cl.policyDomain.ToUpper(), cl);
                    }
                    catch { }
                }
            }
            catch
            { }
            return domains;
        }

        /// <summary>
        /// Merges one computer's policy text into rows. Each line is "policy&lt;TAB&gt;setting",
        /// and rows maps a policy name to its distinct settings, each setting listing the computers
        /// that reported it.
        /// </summary>
        public void GetPolicySettingRows(string computer, string data, ref Dictionary<string, List<PolicySettingRow>> rows)
        {
            // rows is passed by ref, so a null dictionary is replaced here and the caller sees the
            // new instance. The collector methods pass one dictionary across every computer.
            if (rows == null)
                rows = new Dictionary<string, List<PolicySettingRow>>();

            try
            {
                // Removing carriage returns makes CRLF and LF input split the same way on '\n'.
                // Null data throws here, the outer catch swallows it, and rows stays unchanged.
                data = data.Replace("\r", string.Empty);
                string[] records = data.Split('\n');

                string[] lines;
                for (int r = 0; r < records.Length; r++)
                {
                    try
                    {
                        lines = records[r].Trim().Split('\t');
                        // Skips blank lines, lines without a tab, and the header line whose first
                        // field is "Policy". Fields after the second are ignored.
                        if (lines.Length < 2 || lines[0] == "Policy")
                            continue;
                        // For example, computers A and B both reporting "Minimum password
                        // length\t8" share one row with computers [A, B]. If B reports 0 instead,
                        // the key holds two rows and the policy no longer counts as consistent in
                        // GetPolicyPercentage.
                        if (rows.ContainsKey(lines[0]))
                        {
                            List<PolicySettingRow> ps = rows[lines[0]];
                            PolicySettingRow pr = null;
                            foreach (PolicySettingRow prx in ps)
                            {
                                // Settings match by exact, case-sensitive string comparison, so
                                // values that differ only in case or spacing become separate rows.
                                if (prx.setting == lines[1])
                                {
                                    pr = prx;
                                    break;
                                }
                            }
                            if (pr == null)
                            {
                                pr = new PolicySettingRow();
                                pr.policy = lines[0];
                                pr.setting = lines[1];
                                ps.Add(pr);
                            }
                            // Computer names are upper-cased. The same line repeated in one
                            // computer's text adds that computer twice to the row.
                            pr.computerList.Add(computer.ToUpper());
                        }
                        else
                        {
                            List<PolicySettingRow> list = new List<PolicySettingRow>();
                            PolicySettingRow pr = new PolicySettingRow();
                            pr.policy = lines[0];
                            pr.setting = lines[1];
                            pr.computerList.Add(computer.ToUpper());
                            list.Add(pr);
                            rows.Add(lines[0], list);
                        }
                    }
                    catch
                    {
                        // just continue to next record
                        // when the current one cannot be processed.
                    }
                }
            }
            catch
            { }

        }

        /// <summary>
        /// Adds an auditpol path: when auditpolOutput is non-empty, data is ignored and each audit
        /// category becomes a policy whose setting is the category's score text.
        /// </summary>
        public void GetPolicySettingRows(string computer, string data, ref Dictionary<string, List<PolicySettingRow>> rows, string auditpolOutput)
        {
            if (rows == null)
                rows = new Dictionary<string, List<PolicySettingRow>>();

            // With no auditpol output, the text is parsed exactly as in the three-argument
            // overload.
            if (string.IsNullOrEmpty(auditpolOutput) == true)
            {
                try
                {
                    data = data.Replace("\r", string.Empty);
                    string[] records = data.Split('\n');

                    string[] lines;
                    for (int r = 0; r < records.Length; r++)
                    {
                        try
                        {
                            lines = records[r].Trim().Split('\t');
                            if (lines.Length < 2 || lines[0] == "Policy")
                                continue;
                            if (rows.ContainsKey(lines[0]))
                            {
                                List<PolicySettingRow> ps = rows[lines[0]];
                                PolicySettingRow pr = null;
                                foreach (PolicySettingRow prx in ps)
                                {
                                    if (prx.setting == lines[1])
                                    {
                                        pr = prx;
                                        break;
                                    }
                                }
                                if (pr == null)
                                {
                                    pr = new PolicySettingRow();
                                    pr.policy = lines[0];
                                    pr.setting = lines[1];
                                    ps.Add(pr);
                                }
                                pr.computerList.Add(computer.ToUpper());
                            }
                            else
                            {
                                List<PolicySettingRow> list = new List<PolicySettingRow>();
                                PolicySettingRow pr = new PolicySettingRow();
                                pr.policy = lines[0];
                                pr.setting = lines[1];
                                pr.computerList.Add(computer.ToUpper());
                                list.Add(pr);
                                rows.Add(lines[0], list);
                            }
                        }
                        catch
                        {
                            // just continue to next record
                            // when the current one cannot be processed.
                        }
                    }
                }
                catch
                { }
            }
            else
            {
                // This always yields all nine categories, so each computer handled here adds its
                // name under all nine category keys.
                Dictionary<string, AuditComputerCategoryScoreAndCount> allCategories = GetPolicyCategoryRowsAuditPol(computer, auditpolOutput);
                foreach (KeyValuePair<string, AuditComputerCategoryScoreAndCount> c in allCategories)
                {
                    string categoryName = c.Key;
                    // The score is one of "Not Enabled", "Partially Enabled" or "Fully Enabled".
                    // Computers with the same score on a category therefore share one row.
                    string settingVal = c.Value.Score;
                    if (rows.ContainsKey(categoryName))
                    {
                        List<PolicySettingRow> ps = rows[categoryName];
                        PolicySettingRow pr = null;
                        foreach (PolicySettingRow prx in ps)
                        {
                            if (prx.setting == settingVal)
                            {
                                pr = prx;
                                break;
                            }
                        }
                        if (pr == null)
                        {
                            pr = new PolicySettingRow();
                            pr.policy = categoryName;
                            pr.setting = settingVal;
                            ps.Add(pr);
                        }
                        pr.computerList.Add(computer.ToUpper());
                    }
                    else
                    {
                        List<PolicySettingRow> list = new List<PolicySettingRow>();
                        PolicySettingRow pr = new PolicySettingRow();
                        pr.policy = categoryName;
                        pr.setting = settingVal;
                        pr.computerList.Add(computer.ToUpper());
                        list.Add(pr);
                        rows.Add(categoryName, list);
                    }
                }
            }
        }

        /// <summary>
        /// Category names used as keys in the auditpol results and matched exactly by
        /// GetCategorySubcategoriesCount.
        /// </summary>
        public const string categoryAuditSystemEvents = "Audit system events";
        public const string categoryAuditLogonEvents = "Audit logon events";
        public const string categoryAuditObjectAccess = "Audit object access";
        public const string categoryAuditPrivilegeUse = "Audit privilege use";
        public const string categoryAuditProcessTracking = "Audit process tracking";
        public const string categoryAuditPolicyChange = "Audit policy change";
        public const string categoryAuditAccountManagement = "Audit account management";
        public const string categoryAuditDirectoryServiceAccess = "Audit directory service access";
        public const string categoryAuditAccountLogonEvents = "Audit account logon events";

        /// <summary>
        /// Each list names the subcategories that GetAuditingScore looks up in one computer's
        /// parsed auditpol rows. The strings must match the Subcategory column exactly, or the
        /// lookup misses.
        /// </summary>
        public static List<string> categoryAuditSystemEventsSubcategories = new List<string>()
        {
            "Security State Change",
            "Security System Extension",
            "System Integrity",
            "IPsec Driver",
            "Other System Events"
        };

        public static List<string> categoryAuditLogonEventsSubcategories = new List<string>()
        {
            "Logon",
            "Logoff",
            "Account Lockout",
            "IPsec Main Mode",
            "IPsec Quick Mode",
            "IPsec Extended Mode",
            "Special Logon",
            "Other Logon/Logoff Events",
            "Network Policy Server",
            "User / Device Claims",
            "Group Membership"
        };

        public static List<string> categoryAuditObjectAccessSubcategories = new List<string>()
        {
            "File System",
            "Registry",
            "Kernel Object",
            "SAM",
            "Certification Services",
            "Application Generated",
            "Handle Manipulation",
            "File Share",
            "Filtering Platform Packet Drop",
            "Filtering Platform Connection",
            "Other Object Access Events",
            "Detailed File Share",
            "Removable Storage",
            "Central Policy Staging"
        };

        public static List<string> categoryAuditPrivilegeUseSubcategories = new List<string>()
        {
            "Sensitive Privilege Use",
            "Non Sensitive Privilege Use",
            "Other Privilege Use Events"
        };

        public static List<string> categoryAuditProcessTrackingSubcategories = new List<string>()
        {
            "Process Creation",
            "Process Termination",
            "DPAPI Activity",
            "RPC Events",
            "Plug and Play Events",
            "Token Right Adjusted Events"
        };

        public static List<string> categoryAuditPolicyChangeSubcategories = new List<string>()
        {
            "Audit Policy Change",
            "Authentication Policy Change",
            "Authorization Policy Change",
            "MPSSVC Rule-Level Policy Change",
            "Filtering Platform Policy Change",
            "Other Policy Change Events"
        };

        public static List<string> categoryAuditAccountManagementSubcategories = new List<string>()
        {
            "User Account Management",
            "Computer Account Management",
            "Security Group Management",
            "Distribution Group Management",
            "Application Group Management",
            "Other Account Management Events"
        };

        public static List<string> categoryAuditDirectoryServiceAccessSubcategories = new List<string>()
        {
            "Directory Service Access",
            "Directory Service Changes",
            "Directory Service Replication",
            "Detailed Directory Service Replication"
        };

        public static List<string> categoryAuditAccountLogonEventsSubcategories = new List<string>()
        {
            "Credential Validation",
            "Kerberos Service Ticket Operations",
            "Other Account Logon Events",
            "Kerberos Authentication Service"
        };

        /// <summary>
        /// Returns how many subcategories a category has, using exact, case-sensitive comparison.
        /// Any name not among the nine constants returns 0, and a null name throws.
        /// </summary>
        public static int GetCategorySubcategoriesCount(string categoryName)
        {
            int count = 0;
            if (categoryName.Equals(categoryAuditSystemEvents))
            {
                count = categoryAuditSystemEventsSubcategories.Count;
            }
            else if (categoryName.Equals(categoryAuditLogonEvents))
            {
                count = categoryAuditLogonEventsSubcategories.Count;
            }
            else if (categoryName.Equals(categoryAuditObjectAccess))
            {
                count = categoryAuditObjectAccessSubcategories.Count;
            }
            else if (categoryName.Equals(categoryAuditPrivilegeUse))
            {
                count = categoryAuditPrivilegeUseSubcategories.Count;
            }
            else if (categoryName.Equals(categoryAuditProcessTracking))
            {
                count = categoryAuditProcessTrackingSubcategories.Count;
            }
            else if (categoryName.Equals(categoryAuditPolicyChange))
            {
                count = categoryAuditPolicyChangeSubcategories.Count;
            }
            else if (categoryName.Equals(categoryAuditAccountManagement))
            {
                count = categoryAuditAccountManagementSubcategories.Count;
            }
            else if (categoryName.Equals(categoryAuditDirectoryServiceAccess))
            {
                count = categoryAuditDirectoryServiceAccessSubcategories.Count;
            }
            else if (categoryName.Equals(categoryAuditAccountLogonEvents))
            {
                count = categoryAuditAccountLogonEventsSubcategories.Count;
            }
            return count;
        }

        public Dictionary<string, AuditComputerCategoryScoreAndCount> GetPolicyCategoryRowsAuditPol(string computer, string data)
        {
            Dictionary<string, string> policyRows = new Dictionary<string, string>();
            try
            {
                data = data.Replace("\r", string.Empty);
                string[] records = data.Split('\n');
                for (int r = 0; r < records.Length; r++)
                {
                    try
                    {
                        // Skip the header output that audit pol produces
                        if (records[r].Equals("Machine Name,Policy Target,Subcategory,Subcategory GUID,Inclusion Setting,Exclusion Setting,Setting Value"))
                        {
                            continue;
                        }
                        // Fields are split on every comma with no quote handling. Surrounding
                        // whitespace is trimmed from the record first, but the header check above
                        // uses the untrimmed record.
                        string[] lines = records[r].Trim().Split(',');

                        // Skip any rows with fewer than 7 fields because it might not be
                        // a valid row for our purpose
                        if (lines.Length < 7)
                        {
                            continue;
                        }


                        // The row object only stages the fields. This method keeps just
                        // Subcategory mapped to SettingValue.
                        AuditPolRow row = new AuditPolRow();
                        row.MachineName = lines[0];
                        row.PolicyTarget = lines[1];

                        // Skip rows that have no Policy Target value because it doesn't 
                        // contain the values we need.
                        if (string.IsNullOrEmpty(row.PolicyTarget))
                        {
                            continue;
                        }

                        row.Subcategory = lines[2];
                        row.SubcategoryGuid = lines[3];
                        row.InclusionSetting = lines[4];
                        row.ExclusionSetting = lines[5];
                        row.SettingValue = lines[6];
                        // Indexer assignment lets a later row for the same subcategory replace an
                        // earlier one instead of throwing as Add would.
                        policyRows[row.Subcategory] = row.SettingValue;
                    }
                    catch
                    {
                        // just continue to next record
                        // when the current one cannot be processed.
                    }
                }
            }
            catch
            { }

            // Every category is scored against the same subcategory map. Empty or unparseable
            // output still yields nine entries, each "Not Enabled" because no subcategory is
            // found.
            Dictionary<string, AuditComputerCategoryScoreAndCount> policyRowsForComputer = new Dictionary<string, AuditComputerCategoryScoreAndCount>();
            policyRowsForComputer.Add(categoryAuditSystemEvents, GetAuditingScore(computer, policyRows, categoryAuditSystemEventsSubcategories));
            policyRowsForComputer.Add(categoryAuditLogonEvents, GetAuditingScore(computer, policyRows, categoryAuditLogonEventsSubcategories));
            policyRowsForComputer.Add(categoryAuditObjectAccess, GetAuditingScore(computer, policyRows, categoryAuditObjectAccessSubcategories));
            policyRowsForComputer.Add(categoryAuditPrivilegeUse, GetAuditingScore(computer, policyRows, categoryAuditPrivilegeUseSubcategories));
            policyRowsForComputer.Add(categoryAuditProcessTracking, GetAuditingScore(computer, policyRows, categoryAuditProcessTrackingSubcategories));
            policyRowsForComputer.Add(categoryAuditPolicyChange, GetAuditingScore(computer, policyRows, categoryAuditPolicyChangeSubcategories));
            policyRowsForComputer.Add(categoryAuditAccountManagement, GetAuditingScore(computer, policyRows, categoryAuditAccountManagementSubcategories));
            policyRowsForComputer.Add(categoryAuditDirectoryServiceAccess, GetAuditingScore(computer, policyRows, categoryAuditDirectoryServiceAccessSubcategories));
            policyRowsForComputer.Add(categoryAuditAccountLogonEvents, GetAuditingScore(computer, policyRows, categoryAuditAccountLogonEventsSubcategories));

            return policyRowsForComputer;
        }

        /// <summary>
        /// Scores one category for one computer. A setting value of "1", "2" or "3" counts as
        /// audited, and "3" also counts as fully enabled.
        /// </summary>
        public AuditComputerCategoryScoreAndCount GetAuditingScore(string computerName, Dictionary<string, string> policyRows, List<string> subcategories)
        {
            string theirScore = "";
            string s1 = "Not Enabled";
            string s2 = "Partially Enabled";
            string s3 = "Fully Enabled";

            int totSubCategoriesWAuditing = 0;
            int totSubCategories = subcategories.Count;
            int fullEnabledCategories = 0;
            foreach (string subcategory in subcategories)
            {
                try
                {
                    // A subcategory missing from policyRows makes the indexer throw
                    // KeyNotFoundException, which the empty catch swallows, so the subcategory
                    // counts as neither audited nor fully enabled.
                    if (policyRows[subcategory].Equals("1") || policyRows[subcategory].Equals("2") || policyRows[subcategory].Equals("3"))
                    {
                        totSubCategoriesWAuditing++;
                    }
                    if (policyRows[subcategory].Equals("3"))
                    {
                        fullEnabledCategories++;
                    }
                }
                catch (Exception)
                {
                }
            }
            // For example, five subcategories with values 3, 3, 1, 0 and one missing give 3
            // audited and 2 fully enabled, so the score is "Partially Enabled" with a count of 3.
            // An empty subcategory list gives "Fully Enabled", since 0 equals 0.
            if (fullEnabledCategories == totSubCategories)
                theirScore = s3;
            else if (totSubCategoriesWAuditing > 0 && fullEnabledCategories < totSubCategories)
                theirScore = s2;
            else if (totSubCategoriesWAuditing == 0)
                theirScore = s1;
            // The count passed on is the number of audited subcategories for this one computer,
            // not a number of computers.
            AuditComputerCategoryScoreAndCount score = new AuditComputerCategoryScoreAndCount(computerName, theirScore, totSubCategoriesWAuditing);
            return score;
        }

        /// <summary>
        /// Returns the raw rows in input order. Unlike GetPolicyCategoryRowsAuditPol, it keeps rows
        /// with an empty Policy Target and keeps duplicate subcategories.
        /// </summary>
        public List<AuditPolRow> GetPolicySettingRowsAuditPol(string computer, string data)
        {
            List<AuditPolRow> policyRows = new List<AuditPolRow>();
            try
            {
                data = data.Replace("\r", string.Empty);
                string[] records = data.Split('\n');
                for (int r = 0; r < records.Length; r++)
                {
                    try
                    {
                        // Skip the header output that audit pol produces
                        if (records[r].Equals("Machine Name,Policy Target,Subcategory,Subcategory GUID,Inclusion Setting,Exclusion Setting,Setting Value"))
                        {
                            continue;
                        }
                        string[] lines = records[r].Trim().Split(',');

                        // Skip any rows with fewer than 7 fields because it might not be
                        // a valid row for our purpose
                        if (lines.Length < 7)
                        {
                            continue;
                        }

                        AuditPolRow row = new AuditPolRow();
                        row.MachineName = lines[0];
                        row.PolicyTarget = lines[1];
                        row.Subcategory = lines[2];
                        row.SubcategoryGuid = lines[3];
                        row.InclusionSetting = lines[4];
                        row.ExclusionSetting = lines[5];
                        row.SettingValue = lines[6];
                        // Null data throws at Replace, the outer catch swallows it, and an empty
                        // list is returned.
                        policyRows.Add(row);
                    }
                    catch
                    {
                        // just continue to next record
                        // when the current one cannot be processed.
                    }
                }
            }
            catch
            { }
            return policyRows;
        }

        /// <summary>
        /// One auditpol CSV record. The fields follow the seven header columns in order.
        /// </summary>
        public class AuditPolRow
        {
            public string MachineName = "";
            public string PolicyTarget = "";
            public string Subcategory = "";
            public string SubcategoryGuid = "";
            public string InclusionSetting = "";
            public string ExclusionSetting = "";
            public string SettingValue = "";
        }

        public class AuditPolRowMerged
        {
            public string PolicyTarget = "";
            public string Subcategory = "";
            public string InclusionSetting = "";
            public string ExclusionSetting = "";
            public string SettingValue = "";
            public List<string> Computers = new List<string>();
        }

        /// <summary>
        /// Pairs a computer with one category's score and the number of that category's
        /// subcategories found audited on it.
        /// </summary>
        public class AuditComputerCategoryScoreAndCount
        {
            public string ComputerName = "";
            public string Score = "";
            public int HowManyHaveAuditing = 0;

            public AuditComputerCategoryScoreAndCount(string computerName, string score, int howManyHaveAuditing)
            {
                this.ComputerName = computerName;
                this.Score = score;
                this.HowManyHaveAuditing = howManyHaveAuditing;
            }
        }

        /// <summary>
        /// Merges every computer's password-policy text into one dictionary. A computer whose text
        /// fails to parse is skipped silently.
        /// </summary>
        public Dictionary<string, List<PolicySettingRow>> GetPasswordPolicyRows()
        {
            Dictionary<string, List<PolicySettingRow>> rows = new Dictionary<string, List<PolicySettingRow>>();
            foreach (ComputerSecurityAssessment row in computerList)
            {
                try
                {
                    GetPolicySettingRows(row.computerName, row.passwordPolicy, ref rows);
                }
                catch { }
            }
            return rows;
        }

        /// <summary>
        /// Same merge over account-lockout text, one shared dictionary for all computers.
        /// </summary>
        public Dictionary<string, List<PolicySettingRow>> GetAccountLockoutPolicyRows()
        {
            Dictionary<string, List<PolicySettingRow>> rows = new Dictionary<string, List<PolicySettingRow>>();
            foreach (ComputerSecurityAssessment row in computerList)
            {
                try
                {
                    GetPolicySettingRows(row.computerName, row.accountLockoutPolicy, ref rows);
                }
                catch { }
            }
            return rows;
        }

        /// <summary>
        /// Chooses the parser per computer, so one dictionary can hold text-based policy keys from
        /// some computers and audit category keys from others.
        /// </summary>
        public Dictionary<string, List<PolicySettingRow>> GetAuditPolicyRows()
        {
            Dictionary<string, List<PolicySettingRow>> rows = new Dictionary<string, List<PolicySettingRow>>();
            foreach (ComputerSecurityAssessment row in computerList)
            {
                try
                {
                    // A null entry in computerList is skipped. Without this check, reading its
                    // fields would throw and the catch would hide it anyway.
                    if (row != null)
                    {
                        // If there is no auditpol output, use the
                        // audit policy settings
                        if (string.IsNullOrEmpty(row.auditpolOutput) == true)
                        {
                            GetPolicySettingRows(row.computerName, row.auditPolicy, ref rows);
                        }
                        // Otherwise, we know that we can calculate the compliance correctly
                        // because we have an output from audit pol
                        else
                        {
                            GetPolicySettingRows(row.computerName, row.auditPolicy, ref rows, row.auditpolOutput);
                        }
                    }
                }
                catch { }
            }
            return rows;
        }

        /// <summary>
        /// Same as GetAuditPolicyRows, limited to names in onlyTheseComputers. The match ignores
        /// case under the current culture, so "pc1" selects "PC1".
        /// </summary>
        public Dictionary<string, List<PolicySettingRow>> GetAuditPolicyRowsForTheseComputers(List<string> onlyTheseComputers)
        {
            Dictionary<string, List<PolicySettingRow>> rows = new Dictionary<string, List<PolicySettingRow>>();
            foreach (ComputerSecurityAssessment row in computerList)
            {
                // Names are compared with Enumerable.Contains and a case-insensitive comparer, so
                // the filter list's own casing does not matter.
                if (onlyTheseComputers.Contains(row.computerName, StringComparer.CurrentCultureIgnoreCase) == true)
                {
                    try
                    {
                        if (row != null)
                        {
                            // If there is no auditpol output, use the
                            // audit policy settings
                            if (string.IsNullOrEmpty(row.auditpolOutput) == true)
                            {
                                GetPolicySettingRows(row.computerName, row.auditPolicy, ref rows);
                            }
                            // Otherwise, we know that we can calculate the compliance correctly
                            // because we have an output from audit pol
                            else
                            {
                                GetPolicySettingRows(row.computerName, row.auditPolicy, ref rows, row.auditpolOutput);
                            }
                        }
                    }
                    catch { }
                }
            }
            return rows;
        }

        /// <summary>
        /// Concatenates the raw auditpol rows of every selected computer in computerList order. A
        /// computer with no output contributes nothing.
        /// </summary>
        public List<AuditPolRow> GetAuditPolicyRowsForTheseComputersAuditPol(List<string> onlyTheseComputers)
        {
            List<AuditPolRow> rows = new List<AuditPolRow>();
            foreach (ComputerSecurityAssessment row in computerList)
            {
                if (onlyTheseComputers.Contains(row.computerName, StringComparer.CurrentCultureIgnoreCase) == true)
                {
                    try
                    {
                        // GetPolicySettingRowsAuditPol catches its own parse errors, so null
                        // output yields an empty list rather than an exception here.
                        List<AuditPolRow> policyRows = GetPolicySettingRowsAuditPol(row.computerName, row.auditpolOutput);
                        rows.AddRange(policyRows);
                    }
                    catch { }
                }
            }
            return rows;
        }

        /// <summary>
        /// Maps each selected computer name to its nine category scores. Names keep their casing
        /// from computerList.
        /// </summary>
        public Dictionary<string, Dictionary<string, AuditComputerCategoryScoreAndCount>> GetAuditPolicyCategoryRowsForTheseComputersAuditPol(List<string> onlyTheseComputers)
        {
            Dictionary<string, Dictionary<string, AuditComputerCategoryScoreAndCount>> rows = new Dictionary<string, Dictionary<string, AuditComputerCategoryScoreAndCount>>();
            foreach (ComputerSecurityAssessment row in computerList)
            {
                if (onlyTheseComputers.Contains(row.computerName, StringComparer.CurrentCultureIgnoreCase) == true)
                {
                    try
                    {
                        Dictionary<string, AuditComputerCategoryScoreAndCount> data = GetPolicyCategoryRowsAuditPol(row.computerName, row.auditpolOutput);
                        // Indexer assignment means two records with the same name leave only the
                        // later one's scores.
                        rows[row.computerName] = data;
                    }
                    catch { }
                }
            }
            return rows;
        }

        /// <summary>
        /// Same merge pattern applied to user-rights-assignment text.
        /// </summary>
        public Dictionary<string, List<PolicySettingRow>> GetUserRightsAssignmentRows()
        {
            Dictionary<string, List<PolicySettingRow>> rows = new Dictionary<string, List<PolicySettingRow>>();
            foreach (ComputerSecurityAssessment row in computerList)
            {
                try
                {
                    GetPolicySettingRows(row.computerName, row.userRightsAssignment, ref rows);
                }
                catch { }
            }
            return rows;
        }

        /// <summary>
        /// Same merge pattern applied to security-options text.
        /// </summary>
        public Dictionary<string, List<PolicySettingRow>> GetSecurityOptionsRows()
        {
            Dictionary<string, List<PolicySettingRow>> rows = new Dictionary<string, List<PolicySettingRow>>();
            foreach (ComputerSecurityAssessment row in computerList)
            {
                try
                {
                    GetPolicySettingRows(row.computerName, row.securityOptions, ref rows);
                }
                catch { }
            }
            return rows;
        }

        /// <summary>
        /// A policy is consistent when every computer reporting it gave the same setting, so its
        /// key holds exactly one row. For example, 3 consistent out of 4 policies gives 75.0, and
        /// an empty dictionary gives 0.0.
        /// </summary>
        public double GetPolicyPercentage(Dictionary<string, List<PolicySettingRow>> rows, ref int numConsistent)
        {
            int totalPolicies = rows.Count;
            numConsistent = 0;
            double pct = 0.0;
            try
            {
                // Dictionary's enumerator also implements IDictionaryEnumerator, so the boxed cast
                // exposes the non-generic Key and Value.
                IDictionaryEnumerator iterator = (IDictionaryEnumerator)rows.GetEnumerator();
                while (iterator.MoveNext())
                {
                    List<PolicySettingRow> psr = (List<PolicySettingRow>)iterator.Value;
                    if (psr.Count == 1)
                        numConsistent++;
                }
                if (totalPolicies == 0)
                {
                    pct = 0.0;
                }
                else
                {
                    pct = ((double)numConsistent / (double)totalPolicies) * 100.0;
                }
            }
            catch { }

            return pct;
        }

        /// <summary>
        /// Convenience overload that discards the overall percentage.
        /// </summary>
        public Dictionary<string, int> GetPolicyConsistency()
        {
            double overallPct = 0.0;
            return GetPolicyConsistency(ref overallPct);
        }

        /// <summary>
        /// Returns a truncated per-section percentage and sets overallPct from the policy counts
        /// pooled across all five sections.
        /// </summary>
        public Dictionary<string, int> GetPolicyConsistency(ref double overallPct)
        {
            Dictionary<string, int> ret = new Dictionary<string, int>();
            int totalPolicies = 0;
            int numConsistent = 0;
            int numConsistent2 = 0;
            double pct = 0.0;

            Dictionary<string, List<PolicySettingRow>> rows = null;
            try
            {
                rows = GetPasswordPolicyRows();
                // numConsistent2 is reset inside GetPolicyPercentage on each call, so it holds
                // only this section's count before being added to the total.
                pct = GetPolicyPercentage(rows, ref numConsistent2);
                // The cast truncates, so 66.67 becomes 66. If a section's collector throws, its
                // key is missing and its policies are left out of the overall figure.
                ret.Add("Password Policy", (int)pct);
                totalPolicies += rows.Count;
                numConsistent += numConsistent2;
            }
            catch { }
            try
            {
                rows = GetAccountLockoutPolicyRows();
                pct = GetPolicyPercentage(rows, ref numConsistent2);
                ret.Add("Account Lockout Policy", (int)pct);
                totalPolicies += rows.Count;
                numConsistent += numConsistent2;
            }
            catch { }
            try
            {
                rows = GetAuditPolicyRows();
                pct = GetPolicyPercentage(rows, ref numConsistent2);
                ret.Add("Audit Policy", (int)pct);
                totalPolicies += rows.Count;
                numConsistent += numConsistent2;
            }
            catch { }
            try
            {
                rows = GetUserRightsAssignmentRows();
                pct = GetPolicyPercentage(rows, ref numConsistent2);
                ret.Add("User Rights Assignment", (int)pct);
                totalPolicies += rows.Count;
                numConsistent += numConsistent2;
            }
            catch { }
            try
            {
                rows = GetSecurityOptionsRows();
                pct = GetPolicyPercentage(rows, ref numConsistent2);
                ret.Add("Security Options", (int)pct);
                totalPolicies += rows.Count;
                numConsistent += numConsistent2;
            }
            catch { }
            // Pooling weights sections by policy count. For example, password at 3 of 4 and
            // lockout at 1 of 1 give section values 75 and 100 but an overall 80.0, not their
            // mean.
            if (totalPolicies == 0)
                overallPct = 0.0;
            else
                overallPct = ((double)numConsistent / (double)totalPolicies) * 100.0;

            return ret;
        }

        /// <summary>
        /// Compute discovery information and store it.
        /// </summary>
        public void BuildDiscoveryInfo()
        {
            // Sets each flag to true if any computer has it. A flag already true is never cleared,
            // even if computerList changes.
            foreach (ComputerSecurityAssessment ComputerRow in computerList)
            {
                if (ComputerRow.testports)
                    testports = true;
                if (ComputerRow.testurls)
                    testurls = true;
                if (ComputerRow.policies)
                    policies = true;
                if (ComputerRow.screensaver)
                    screensaver = true;
                if (ComputerRow.usb)
                    usb = true;
            }
        }

        /// <summary>
        /// Count the number of password setting
        /// that was not enforced
        /// </summary>
        /// <param name="reuseNotEnforced">
        /// Output the number of machines that password
        /// reuse was not enforced.
        /// </param>
        /// <param name="complexNotEnforced">
        /// Output the number of machines that complex passwords
        /// are not enforced.
        /// </param>
        /// <param name="neverExpire">
        /// Output the number of machines that passwords
        /// never expire.
        /// </param>
        public void GetPasswordNotEnforcedCount(ref int reuseNotEnforced, ref int complexNotEnforced, ref int neverExpire)
        {
            // Each output is reset first. Every password-policy key can add at most 1 to one
            // counter, so the results count matching policy keys that have at least one offending
            // setting, not computers.
            reuseNotEnforced = 0;
            complexNotEnforced = 0;
            neverExpire = 0;
            // Reads the merged password-policy rows, in which each key is a policy name and each
            // row is one distinct setting with its computers.
            Dictionary<string, List<PolicySettingRow>> rows = GetPasswordPolicyRows();
            IDictionaryEnumerator iterator = (IDictionaryEnumerator)rows.GetEnumerator();
            while (iterator.MoveNext())
            {
                string k = (string)iterator.Key;
                // Keys are matched by case-sensitive substring, and the else-if order decides: a
                // key containing "history" is never tested for "complex" or "Maximum".
                if (k.Contains("history"))
                {
                    List<PolicySettingRow> psr = (List<PolicySettingRow>)iterator.Value;
                    foreach (PolicySettingRow psx in psr)
                    {
                        // A setting whose first token is the number 0 followed by a space marks
                        // the policy as not enforced. The break stops after one such row, so the
                        // counter rises by at most 1 per key.
                        if (psx.setting.StartsWith("0 "))
                        {
                            reuseNotEnforced++;
                            break;
                        }
                    }
                }
                else if (k.Contains("complex"))
                {
                    List<PolicySettingRow> psr = (List<PolicySettingRow>)iterator.Value;
                    foreach (PolicySettingRow psx in psr)
                    {
                        if (psx.setting.StartsWith("Disabled"))
                        {
                            complexNotEnforced++;
                            break;
                        }
                    }
                }
                else if (k.StartsWith("Maximum"))
                {
                    List<PolicySettingRow> psr = (List<PolicySettingRow>)iterator.Value;
                    foreach (PolicySettingRow psx in psr)
                    {
                        if (psx.setting.StartsWith("0 "))
                        {
                            neverExpire++;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects networks by SSID across all scans and interfaces. A null or empty input returns
        /// an empty dictionary.
        /// </summary>
        public static Dictionary<string, WifiNetwork> GroupWifiScans(List<WifiScan> wifiScans)
        {
            Dictionary<string, WifiNetwork> networks = new Dictionary<string, WifiNetwork>();
            if (wifiScans == null || wifiScans.Count == 0)
                return networks;
            foreach (WifiScan wfs in wifiScans)
            {
                foreach (WifiInterface wfi in wfs.interfaceList)
                {
                    foreach (WifiNetwork wfn in wfi.networkList)
                    {
                        // The first network seen for an SSID is kept and later ones are dropped,
                        // so scan and interface order decides which entry's details are returned.
                        if (!networks.ContainsKey(wfn.ssid))
                        {
                            networks.Add(wfn.ssid, wfn);
                        }
                    }
                }
            }
            return networks;
        }

        /// <summary>
        /// Computes, per display category, the percentage of all URL test results that connected.
        /// Results are counted per computer rather than per distinct location.
        /// </summary>
        public SortedDictionary<string, double> GetSiteCategoryRestrictionPcts()
        {
            SortedDictionary<string, int> totals = new SortedDictionary<string, int>();
            SortedDictionary<string, int> successful = new SortedDictionary<string, int>();

            SortedDictionary<string, double> pcts = new SortedDictionary<string, double>();
            foreach (ComputerSecurityAssessment cl in computerList)
            {
                foreach (Url url in cl.urlList)
                {
                    string category = UrlCategoryMapping(url.category);
                    // Both dictionaries get the key together, so every category in totals also
                    // exists in successful, and each total is at least 1 when the division below
                    // runs.
                    if (!totals.ContainsKey(category))
                    {
                        successful.Add(category, 0);
                        totals.Add(category, 0);
                    }
                    if (url.gotConnected)
                    {
                        successful[category]++;
                    }
                    totals[category]++;
                }
            }
            IDictionaryEnumerator iterator = (IDictionaryEnumerator)totals.GetEnumerator();
            while (iterator.MoveNext())
            {
                string category = (string)iterator.Key;
                int total = (int)iterator.Value;
                int best = successful[category];
                // For example, 3 results in a category with 1 connected give 33.333…, which is
                // then rounded.
                double pct = ((double)best / (double)total) * 100.0;
                // Math.Round with no mode rounds halves to the nearest even digit, so 12.345 can
                // round to 12.34.
                pct = Math.Round(pct, 2);
                pcts.Add(category, pct);
            }
            return pcts;
        }

        /// <summary>
        /// Returns true only when domain policies were found, none of them enable complexity, local
        /// password-policy rows exist, and not every sampled computer reports complexity as Enabled
        /// locally.
        /// </summary>
        public bool FailedPasswordComplexityNotEnabled()
        {
            bool ret = false;
            Dictionary<string, ComputerSecurityAssessment> domains = GetDomainsWithPolicies();
            foreach (ComputerSecurityAssessment cl in domains.Values)
            {
                // Only sections of the representative computer for each domain are read, and only
                // sections whose name contains "PASSWORD POLICY" in any case.
                foreach (SecurityReportTableSection sres in cl.defaultDomainPolicySections)
                {
                    if (sres.sectionName.ToUpper().Contains("PASSWORD POLICY"))
                    {
                        foreach (SecurityReportTable srt in sres.tableList)
                        {
                            foreach (List<string> rows in srt.tableRows)
                            {
                                if (rows == null || rows.Count <= 1)
                                    continue;
                                if (rows[0].ToUpper() == "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS")
                                {
                                    if (rows[1].ToUpper() == "ENABLED")
                                    {
                                        ret = true;
                                        // break leaves only the row loop. ret cannot go back to
                                        // false, so one enabled domain is enough to make the
                                        // method return false.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            //Check to see if it is enabled through local policy
            bool localPolicyComplexityRequirementsOfAllSampled = HasLocalPolicyAllSampled(this, "Password must meet complexity requirements");

            // If no domain policies were seen or no local password rows exist, the method returns
            // false whatever the complexity settings are.
            bool weSawPolicies = domains.Count > 0;
            bool weSawLocalPolicies = this.GetPasswordPolicyRows().Count > 0;
            bool isItEnabled = weSawPolicies && !ret && weSawLocalPolicies && !localPolicyComplexityRequirementsOfAllSampled;
            return isItEnabled;
        }

        // This function only checks if the policy is enabled for all 
        // sampled devices. Should be enough to say that it is indeed
        // enabled on all devices.
        // Supported policyName values:
        // - Password must meet complexity requirements
        // - Enforce password history
        private static bool HasLocalPolicyAllSampled(SecurityAssessment data, string policyName)
        {
            // TemporaryResult stays false for any policyName other than the two handled, and when
            // the merged password rows have no exact key for the name.
            bool TemporaryResult = false;
            Dictionary<string, List<PolicySettingRow>> PasswordPolicyRows = data.GetPasswordPolicyRows();
            // The total is the number of entries in ComputerList, including computers that
            // reported no password policy. Any such computer prevents a true result.
            int TotalComputers = data.ComputerList.Count();
            if(PasswordPolicyRows.ContainsKey(policyName) == true)
            {
                List<PolicySettingRow> rows = PasswordPolicyRows[policyName];

                    // Complexity requirements
                if(policyName == "Password must meet complexity requirements")
                {
                    foreach(PolicySettingRow row in rows)
                    {
                        if(row.setting.ToUpper() == "ENABLED")
                        {
                            // True only when one "Enabled" row, matched without regard to case,
                            // lists as many names as ComputerList has entries.
                            if(TotalComputers == row.computerList.Count())
                            {
                                TemporaryResult = true;
                                break;
                            }
                        }
                    }
                }
                else if(policyName == "Enforce password history")
                {
                    // Sums computers across every row whose first token parses to 8 or more. For
                    // example, with 10 computers, rows for 24 with 6 names and 8 with 4 names give
                    // 10, so the result is true.
                    int TotalComputersWithThisPolicy = 0;
                    foreach (PolicySettingRow row in rows)
                    {
                        // Split the string to check if it is equal to 8 or greater.
                        string[] SplittedValue = null;
                        try
                        {
                            SplittedValue = row.setting.Split(' ');
                        }
                        catch(Exception)
                        {

                        }
                        if(SplittedValue != null)
                        {
                            int IntegerParsed = 0;
                            // A first token that does not parse, such as a leading word, leaves
                            // that row's computers out of the sum.
                            if(int.TryParse(SplittedValue[0], out IntegerParsed) == true)
                            {
                                if(IntegerParsed >= 8)
                                {
                                    TotalComputersWithThisPolicy += row.computerList.Count();
                                }
                            }
                        }
                    }
                    // Check if the total length is the count as well as the total computers.
                    if(TotalComputers == TotalComputersWithThisPolicy)
                    {
                        TemporaryResult = true;
                    }
                }
            }
            return TemporaryResult;
        }
    }
}
