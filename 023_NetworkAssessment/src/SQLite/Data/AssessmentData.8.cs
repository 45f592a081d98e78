/*
 * Reads a network assessment's SQLite data into report objects: endpoint security products merged
 * from two detection sources, Windows Firewall settings, service-detection rules, scan records
 * with listening ports grouped by domain, external domains and DNS records, internet access and
 * speed-test results, and name lookups for computers and domains. Nearly every method runs a query
 * through db.GetDataTable into a DataTable and reads each row by column index or name with the
 * SQLiteDatabase helpers. Two pieces of instance state are shared: detectByServiceList is filled
 * once by the first BuildDetectByServiceList call that yields any entries, and GetNdtServer sets
 * the summary speed fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autofac;
using NetworkAssessment.SQLite.Data.Interfaces;
using System.Data.SQLite;
using NetworkAssessment.SQLite;
using Microsoft.Win32;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Properties;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using System.Threading;
using System.Globalization;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {
        /// <summary>
        /// Builds four lists for one computer by combining the per-computer product dictionary with
        /// products found by service detection, plus a Windows Firewall entry from stored settings.
        /// The caller's list variables are replaced through ref. Before that, the lists taken from
        /// productDictionary have firewall, backup and unmatched service items appended in place,
        /// so a dictionary passed in is changed by the call. The final lists are sorted and then
        /// lose exact duplicates.
        /// </summary>
        public void GetEndpointSoftware(int computerId, ref List<SecurityCenter> avList, ref List<SecurityCenter> asList, ref List<SecurityCenter> fwList, ref List<SecurityCenter> buList, Dictionary<string, List<SecurityCenter>> productDictionary, SortedDictionary<string, ServiceProduct> serviceProducts, string[] savedServices)
        {
            // The two windowsFirewallSettings lookups in this class filter on computerId, which is
            // why that column gets an index before any query runs.
            _databaseHelper.CreateIndexIfNotExists("windowsFirewallSettings", "computerId");

            // Fills the detection rules before any service products are read. Rules are built only
            // once per instance, so savedServices takes effect only if no rules have been built
            // yet.
            BuildDetectByServiceList(savedServices);

            if (productDictionary == null)
            {
                productDictionary = GetAllSecurityCenterProducts(computerId, false);
            }

            // The dictionary must hold all four keys; a missing key makes the indexer throw
            // KeyNotFoundException.
            asList = productDictionary["s"];
            avList = productDictionary["v"];
            fwList = productDictionary["f"];
            buList = productDictionary["b"];

            var dt = new DataTable();

            if (serviceProducts == null)
            {
                serviceProducts = GetSecurityCenterServiceProducts(computerId);
            }

            // this is the new "service" way of doing it.
            var serviceAsList = GetSecurityCenterServiceProducts(serviceProducts, "s", false);
            // The anti-spyware and anti-virus service lists are reconciled below before they are
            // appended. Firewall and backup service items are appended straight away and rely on
            // the later duplicate removal.
            var serviceAvList = GetSecurityCenterServiceProducts(serviceProducts, "v", false);

            var serviceFwList = new List<SecurityCenter>();
            serviceFwList = GetSecurityCenterServiceProducts(serviceProducts, "f", false);

            if (serviceFwList.Count > 0)
            {
                foreach (var item in serviceFwList)
                {
                    fwList.Add(item);
                }
            }

            var serviceBuList = new List<SecurityCenter>();
            serviceBuList = GetSecurityCenterServiceProducts(serviceProducts, "b", false);

            if (serviceBuList.Count > 0)
            {
                foreach (var item in serviceBuList)
                {
                    buList.Add(item);
                }
            }

            // Add back all envDetect anti-spyware products that we did not find via the security center wmi
            // Most of the time envdetect is missing a product the security center found, but when there
            // are multiple product, text matching results in both products being listed. We try to avoid this, but
            // still catch those items the securityCenter did not.
            foreach (var item in asList)
            {
                // Walks the service list from the end and stops at the first service name found
                // inside the current item's name. Only that one service entry is dropped, so each
                // existing item removes at most one service match.
                var found = false;
                var x = -1;
                for (x = serviceAsList.Count - 1; x >= 0; x--)
                {
                    var serviceItem = serviceAsList[x];
                    // Matching ignores case and strips every asterisk. For example, the service
                    // name "Acme Shield*" becomes "acme shield", which matches the item "Acme
                    // Shield Plus". A service name made only of asterisks becomes empty, and an
                    // empty string is contained in every name.
                    string serviceItemLower = serviceItem.Name.ToLower().Replace("*", string.Empty);

                    if (item.Name.ToLower().Contains(serviceItemLower))
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    // RemoveAt happens only after the loop has exited, because x still holds the
                    // matched index at that point. If nothing matched, the loop leaves x at -1 and
                    // found stays false.
                    serviceAsList.RemoveAt(x);
                }
            }

            // Add back all envDetect anti-virus products that we did not find via the security center wmi
            // Most of the time envdetect is missing a product the security center found, but when there
            // are multiple product, text matching results in both products being listed. We try to avoid this, but
            // still catch those items the securityCenter did not.
            foreach (var item in avList)
            {
                var found = false;
                var x = -1;
                for (x = serviceAvList.Count - 1; x >= 0; x--)
                {
                    var serviceItem = serviceAvList[x];
                    string serviceItemLower = serviceItem.Name.ToLower().Replace("*", string.Empty);

                    if (item.Name.ToLower().Contains(serviceItemLower))
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    serviceAvList.RemoveAt(x);
                }
            }

            // Only service products that no existing item's name contained are added here. The
            // matched ones were removed above.
            asList.AddRange(serviceAsList);
            avList.AddRange(serviceAvList);

            dt.Clear();

            // Columns are read by position: 2 is the installed flag, 3 to 5 are the domain,
            // private and public profile switches, and 6 and 7 are the group policy flags. Only
            // the first row is used.
            db.GetDataTable("select * from windowsFirewallSettings where computerId = " + computerId.ToString(), ref dt);
            if (dt.Rows.Count > 0)
            {
                var installed = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 2);
                // The flags are stored as text, so they are compared as lower-cased strings. The
                // Windows Firewall entry is added only when the installed flag reads "true".
                if (installed.ToLower() == "true")
                {
                    var domainOn = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 3);
                    var privateOn = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 4);
                    var publicOn = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 5);
                    var gpPolicyDetected = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 6);
                    var gpPolicyDomain = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 7);

                    var firewall = new SecurityCenter();
                    firewall.Name = "Windows Firewall";
                    firewall.IsEnabled = "True";
                    // The entry is reported as disabled when all three profiles are "false", or
                    // when group policy is detected while its domain setting is "false". In every
                    // other case it stays "True".
                    if (privateOn.ToLower() == "false" && publicOn.ToLower() == "false" && domainOn.ToLower() == "false")
                    {
                        firewall.IsEnabled = "False";
                    }
                    if (gpPolicyDetected.ToLower() == "true" && gpPolicyDomain.ToLower() == "false")
                        firewall.IsEnabled = "False";
                    // Inserting at index 0 puts the entry at the front for now, but the sort that
                    // follows decides its final position.
                    fwList.Insert(0, firewall);
                }
            }

            var diffable = new SecurityCenterComparer();

            asList.Sort(diffable);
            avList.Sort(diffable);
            fwList.Sort(diffable);
            buList.Sort(diffable);

            // Sorting comes first and deduplication second, and the deduplication keeps the first
            // of each identical group. So the comparer decides which of several equal entries
            // survives.
            asList = RemoveDuplicatesFromSecurityCenterList(asList);
            avList = RemoveDuplicatesFromSecurityCenterList(avList);
            fwList = RemoveDuplicatesFromSecurityCenterList(fwList);
            buList = RemoveDuplicatesFromSecurityCenterList(buList);
        }
        
        /// <summary>
        /// Returns a new list that keeps the first occurrence of each item, compared field by
        /// field. Each item is checked against everything kept so far, so the work grows with the
        /// square of the list length. A null item never counts as a match, so every null item is
        /// kept.
        /// </summary>
        public static List<SecurityCenter> RemoveDuplicatesFromSecurityCenterList(List<SecurityCenter> list)
        {
            var newA = new List<SecurityCenter>();
            foreach (var item in list)
            {
                if (CountHowManySecurityCenterSameValues(newA, item) == 0)
                {
                    newA.Add(item);
                }
            }
            return newA;
        }
        
        /// <summary>
        /// Counts how many non-null entries in the list match theOne on every field. Null entries
        /// are skipped, and a null theOne always gives 0.
        /// </summary>
        public static int CountHowManySecurityCenterSameValues(List<SecurityCenter> list, SecurityCenter theOne)
        {
            var count = 0;

            if (theOne != null)
            {
                foreach (var item in list)
                {
                    if (item != null)
                    {
                        if (SecurityCenterSameValues(theOne, item))
                        {
                            count++;
                        }
                    }
                }
            }

            return count;
        }
        /// <summary>
        /// Two entries match only when ExePath, IsEnabled, Name, Type, UpToDate and from are all
        /// equal. Equals is called on a's members, so those members must not be null. String
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        public static bool SecurityCenterSameValues(SecurityCenter a, SecurityCenter b)
        {
            if (a != null && b != null)
            {
                if (a.ExePath.Equals(b.ExePath))
                {
                    if (a.IsEnabled.Equals(b.IsEnabled))
                    {
                        if (a.Name.Equals(b.Name))
                        {
                            if (a.Type.Equals(b.Type))
                            {
                                if (a.UpToDate == b.UpToDate)
                                {
                                    if (a.from.Equals(b.from))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Returns the raw text flags from the first settings row for the computer. It returns null
        /// when there is no row or when the installed flag is not "true". The column positions are
        /// the same as in GetEndpointSoftware.
        /// </summary>
        public WindowsFirewall GetWindowsFirewall(int computerId)
        {
            WindowsFirewall fw = null;
            var dt = new DataTable();

            db.GetDataTable("select * from windowsFirewallSettings where computerId = " + computerId.ToString(), ref dt);
            if (dt.Rows.Count > 0)
            {
                var installed = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 2);
                if (installed.ToLower() == "true")
                {
                    var domainOn = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 3);
                    var privateOn = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 4);
                    var publicOn = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 5);
                    var gpPolicyDetected = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 6);
                    var gpPolicyDomain = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 7);

                    fw = new WindowsFirewall
                    {
                        DomainSettingOn = domainOn,
                        PrivateSettingOn = privateOn,
                        PublicSettingOn = publicOn,
                        GroupPolicyDetected = gpPolicyDetected,
                        GroupPolicyDomainOn = gpPolicyDomain,
                        Installed = installed
                    };
                }
            }

            return fw;
        }

        public void BuildDetectByServiceList(string[] services)
        {
            // Once any rules exist, later calls do nothing and their services argument is ignored.
            // If a build produces no valid lines, the list stays empty and the next call tries
            // again.
            if (detectByServiceList.Count > 0)
                return;

            string[] detectByServicesLines = new string[0];
            // Source priority: a non-empty services array (copied, so the caller's array is
            // untouched), then detectbyservice.txt, then the embedded resource. The file name is
            // relative, so it resolves against the process's current directory.
            if (services != null && services.Length > 0)
            {
                detectByServicesLines = new string[services.Length];
                services.CopyTo(detectByServicesLines, 0);
            }
            else
            {
                var fileName = "detectbyservice.txt";
                if (File.Exists(fileName))
                {
                    detectByServicesLines = NetworkAssessmentParser.GetDetectByServicesLines(fileName);
                }
                // The embedded resource is used both when the file is missing and when parsing the
                // file produced no lines.
                if (detectByServicesLines.Length == 0)
                {
                    var serviceListFromResource = Properties.Resources.detectbyservice;
                    var linesArray = serviceListFromResource.Split(new string[] { Environment.NewLine },
                        StringSplitOptions.RemoveEmptyEntries);

                    detectByServicesLines = NetworkAssessmentParser.GetDetectByServicesLines(linesArray);
                }
            }

            foreach (var detectByServicesLine in detectByServicesLines)
            {
                // Each line must have exactly four tab-separated fields: product codes, service
                // name, regex pattern and product name. Lines with any other count are dropped.
                // Trimming the whole line first removes edge tabs, so a line whose last field is
                // empty ends with three fields and is skipped. An empty field in the middle, as in
                // "p\tsvc\t\tName", still gives four fields.
                var arry = detectByServicesLine.Trim().Split('\t');

                if (arry.Length == 4)
                {
                    var entry = new SqlDetectByServiceEntry();
                    entry.productCodes = arry[0].Trim();
                    entry.serviceName = arry[1].Trim();
                    var regStr = arry[2].Trim();
                    entry.productName = arry[3].Trim();
                    entry.regex = null;
                    // An empty pattern, or one the Regex constructor rejects, leaves regex null
                    // while still keeping the entry. Valid patterns match case-insensitively.
                    try
                    {
                        if (regStr != "")
                            entry.regex = new Regex(regStr, RegexOptions.IgnoreCase);
                    }
                    catch { }
                    detectByServiceList.Add(entry);
                }
            }
        }

        /// <summary>
        /// Groups every scan record that has at least one listening port by domain name. The keys
        /// ignore case, so domain names differing only in case share one list. Each record's ports
        /// are fetched with a separate query.
        /// </summary>
        public Dictionary<string, List<SqlScanRecord>> GetAllListeningPorts()
        {
            Dictionary<string, List<SqlScanRecord>> sortedDict = new Dictionary<string, List<SqlScanRecord>>(StringComparer.InvariantCultureIgnoreCase);
            var dt = new DataTable();
            db.GetDataTable("select id, ip, hostname from scanRecords where id in (select distinct scanRecordId from listeningPorts)", ref dt);
            foreach (DataRow row in dt.Rows)
            {
                var item = new SqlScanRecord();
                item.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                item.ip = SQLiteDatabase.GetStringFromDataRow(row, 1);
                item.hostname = SQLiteDatabase.GetStringFromDataRow(row, 2);
                item.listeningPorts = db.GetList("select port from listeningPorts where scanRecordId = " + item.id.ToString());

                var domainName = GetComputersDomain("", item.ip);
                if (domainName == NO_DOMAIN_KEY && item.hostname != item.ip)
                {
                    domainName = GetComputersDomain(item.hostname, "");
                    if (domainName == NO_DOMAIN_KEY)
                        domainName = GetComputersDomain(Utility.GetStringBefore(item.hostname, "."), "");
                }
                
                if (!sortedDict.ContainsKey(domainName))
                {
                    var list = new List<SqlScanRecord>();
                    sortedDict.Add(domainName, list);

                }

                // A blank hostname, or one that only repeats the IP, is replaced by the computer
                // name known for that IP. This happens after the domain lookup, so the lookup used
                // the original hostname.
                if (item.hostname == "" || item.hostname == item.ip)
                    item.hostname = GetComputersNameByIp(item.ip);

                sortedDict[domainName].Add(item);
            }

            return sortedDict;
        }


        /// <summary>
        /// Extends the port map with each domain's local TCP listening ports. Domains are taken
        /// from GetDomains plus a NO_DOMAIN_KEY entry with id -1 for computers outside any domain.
        /// The returned dictionary is the same object GetAllListeningPorts built, and it keeps that
        /// method's case-insensitive keys.
        /// </summary>
        public Dictionary<string, List<SqlScanRecord>> GetAllScanRecordAndLocalTcpListeningPorts()
        {
            var listeningPorts = GetAllListeningPorts();
            var domains = GetDomains();
            domains.Add(new SqlDomain { Name = AssessmentData.NO_DOMAIN_KEY, id = -1 });

            foreach(var domain in domains)
            {
                // A domain with no scanned ports starts from a fresh list. That list is stored
                // only if local ports added something, so empty domains never appear as keys.
                var scanRecords = listeningPorts.ContainsKey(domain.Name) ? listeningPorts[domain.Name] : new List<SqlScanRecord>();
                AddLocalListeningPortsToDomainList(scanRecords, domain);
                if (scanRecords.Any())
                {
                    listeningPorts[domain.Name] = scanRecords;
                }
            }

            return listeningPorts;
        }

        /// <summary>
        /// Merges local TCP ports into the domain's list by matching on IP. An unknown IP gets a
        /// new record without an id. Ports are converted to strings and the merged list is
        /// deduplicated. For example, existing "80" and "443" plus local 443 and 3389 give "80",
        /// "443" and "3389".
        /// </summary>
        private void AddLocalListeningPortsToDomainList(List<SqlScanRecord> srList, SqlDomain domain)
        {
            var localPortsList = GetComputerLocalTcpPortsForDomain(domain.id);
            foreach (var localPorts in localPortsList)
            {
                var sr = srList.FirstOrDefault(record => record.Ip == localPorts.Ip);
                if (sr == null)
                {
                    sr = new SqlScanRecord { hostname = localPorts.Hostname, ip = localPorts.Ip };
                    srList.Add(sr); 
                }
                sr.listeningPorts.AddRange(localPorts.Ports.Select(p => p.ToString()));
                sr.listeningPorts = sr.listeningPorts.Distinct().ToList();
            }
        }

        /// <summary>
        /// Returns only records flagged nonAd = 'True', without listening ports or hostname
        /// fallback.
        /// </summary>
        public List<SqlScanRecord> GetScanRecords()
        {
            var srList = new List<SqlScanRecord>();
            var dt = new DataTable();
            db.GetDataTable("select id, ip, hostname, sysDescr from scanRecords where nonAd = 'True'", ref dt);
            foreach (DataRow row in dt.Rows)
            {
                var item = new SqlScanRecord();
                item.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                item.ip = SQLiteDatabase.GetStringFromDataRow(row, 1);
                item.hostname = SQLiteDatabase.GetStringFromDataRow(row, 2);
                item.sysDescr = SQLiteDatabase.GetStringFromDataRow(row, 3);
                srList.Add(item);
            }
            return srList;
        }
        
        public List<SqlScanRecord> GetScanRecordsExcludingMatchingComputers()
        {
            var srList = new List<SqlScanRecord>();
            var dt = new DataTable();
            var excludeComputers = GetScanRecordsAndClauseExcludingMatchingComputers();
            // The clause text is appended directly after the nonAd condition, so it must be empty
            // or must continue that where clause.
            db.GetDataTable("select id, ip, hostname, sysDescr from scanRecords where nonAd = 'True'" + excludeComputers, ref dt);
            foreach (DataRow row in dt.Rows)
            {
                var item = new SqlScanRecord();
                item.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                item.ip = SQLiteDatabase.GetStringFromDataRow(row, 1);
                item.hostname = SQLiteDatabase.GetStringFromDataRow(row, 2);
                item.sysDescr = SQLiteDatabase.GetStringFromDataRow(row, 3);
                srList.Add(item);
            }
            return srList;
        }

        /// <summary>
        /// Returns null when the id text is not an integer or when no row has that id. The integer
        /// is parsed before it is placed in the query, so only digits reach the SQL text.
        /// </summary>
        public SqlScanRecord GetScanRecordById(string scanRecordId)
        {
            SqlScanRecord item = null;
            int recordId;
            if (!int.TryParse(scanRecordId, out recordId))
                return item;
            var dt = new DataTable();
            db.GetDataTable("select id, ip, hostname, sysDescr from scanRecords where id=" + recordId.ToString(), ref dt);
            foreach (DataRow row in dt.Rows)
            {
                item = new SqlScanRecord();
                item.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                item.ip = SQLiteDatabase.GetStringFromDataRow(row, 1);
                item.hostname = SQLiteDatabase.GetStringFromDataRow(row, 2);
                item.sysDescr = SQLiteDatabase.GetStringFromDataRow(row, 3);
                item.listeningPorts = db.GetList("select port from listeningPorts where scanRecordId = " + item.id.ToString());

                if (item.hostname == "" || item.hostname == item.ip)
                {
                    item.hostname = GetComputersNameByIp(item.ip);
                }
            }
            return item;
        }

        /// <summary>
        /// Reads every scan record, whatever its nonAd flag. Only id, ip and hostname are filled.
        /// </summary>
        public List<SqlScanRecord> GetScanRecordsIpAndHostnameOnly()
        {
            var srList = new List<SqlScanRecord>();
            var dt = new DataTable();
            db.GetDataTable("select id, ip, hostname from scanRecords", ref dt);
            foreach (DataRow row in dt.Rows)
            {
                var item = new SqlScanRecord();
                item.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                item.ip = SQLiteDatabase.GetStringFromDataRow(row, 1);
                item.hostname = SQLiteDatabase.GetStringFromDataRow(row, 2);
                srList.Add(item);
            }
            return srList;
        }

        /// <summary>
        /// One entry is produced per defaultPwdTests row, so a scan record with several test rows
        /// appears several times. Each entry's id is the scanRecordId from the join.
        /// </summary>
        public List<SqlScanRecord> GetDefaultPwdTestsIpAndHostnameOnly()
        {
            var srList = new List<SqlScanRecord>();
            var dt = new DataTable();
            db.GetDataTable("select a.scanRecordId, b.ip, b.hostname from defaultPwdTests as a join scanRecords as b on (a.scanRecordId = b.id)", ref dt);
            foreach (DataRow row in dt.Rows)
            {
                var item = new SqlScanRecord();
                item.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                item.ip = SQLiteDatabase.GetStringFromDataRow(row, 1);
                item.hostname = SQLiteDatabase.GetStringFromDataRow(row, 2);
                srList.Add(item);
            }
            var diffable = new SqlScanRecordComparerByHostname();
            srList.Sort(diffable);
            return srList;
        }

        public List<ExternalDomain> GetExternalDomains()
        {
            var extDomains = new List<ExternalDomain>();
            DataTable dt = new DataTable();
            // The inner join with mxRecords leaves out any external domain that has no MX rows.
            // Each returned row carries one MX record.
            db.GetDataTable("select domain,whois,name as mxname, preference, ttl from externalDomains join mxRecords on ( externalDomains.id = mxRecords.externalDomainId)", ref dt);

            var dict = new Dictionary<string, ExternalDomain>();
            foreach (DataRow row in dt.Rows)
            {
                string domain = SQLiteDatabase.GetStringFromDataRow(row, "domain");
                string whois = SQLiteDatabase.GetStringFromDataRow(row, "whois"); ;
                string mxname = SQLiteDatabase.GetStringFromDataRow(row, "mxname"); ;
                string preference = SQLiteDatabase.GetStringFromDataRow(row, "preference"); ;
                string ttl = SQLiteDatabase.GetStringFromDataRow(row, "ttl"); ;
                ExternalDomain ed = null;
                if (dict.ContainsKey(domain))
                {
                    ed = dict[domain];
                }
                else
                {
                    ed = new ExternalDomain { Name = domain, Whois = whois };
                    try
                    {
                        whois = Utility.DecodeFrom64(whois);
                    }
                    catch { }
                    extDomains.Add(ed);
                }
                // Preference and TTL are kept as the text read from the row.
                ed.MxRecords.Add(new DnsRecord { Hostname = mxname, Preference = preference, Ttl = ttl });
            }
            return extDomains;
        }

        /// <summary>
        /// Returns the A records stored for one domain id as hostname and IP pairs. The result is
        /// empty when the domain has none.
        /// </summary>
        public List<DnsRecord> GetDnsARecordsForDomain(int domainId)
        {
            var arecords = new List<DnsRecord>();
            DataTable dt = new DataTable();
            db.GetDataTable("select domainId, hostname, ip from dnsArecords where domainId=" + domainId.ToString(), ref dt);
            foreach (DataRow row in dt.Rows)
            {
                var dns = new DnsRecord();
                dns.Hostname = SQLiteDatabase.GetStringFromDataRow(row, "hostname");
                dns.Ip = SQLiteDatabase.GetStringFromDataRow(row, "ip");
                arecords.Add(dns);
            }
            return arecords;
        }

        /// <summary>
        /// Returns an InternetAccess built from the first internetAccess row only, or null when the
        /// table is empty.
        /// </summary>
        public InternetAccess GetInternetAccess()
        {
            InternetAccess ia = null;
            var dt = new DataTable();
            db.GetDataTable("select msToGoogle, msToYahoo, tracerouteToGoogle from internetAccess", ref dt);
            if (dt.Rows.Count < 1)
                return ia;

            foreach (DataRow row in dt.Rows)
            {
                ia = new InternetAccess(row);
                break;
            }
            return ia;
        }

        /// <summary>
        /// True when the ndts table has at least one row. The count is taken with an empty
        /// condition.
        /// </summary>
        public bool HasSpeedTestData()
        {
            bool hasTestData = false;

            int count = 0;
            db.GetCountFromTable("ndts", "", ref count);
            if( count > 0)
            {
                hasTestData = true;
            }
            else
            {
                hasTestData = false;
            }
            return hasTestData;
        }

        /// <summary>
        /// Reports whether any stored speed test used a server whose name ends in ".org".
        /// GetNdtServer parses those rows in the NDT7 layout. SQLite's LIKE ignores ASCII case by
        /// default.
        /// </summary>
        public bool HasNewNDT7SpeedTestFormat()
        {
            int count = 0;
            db.GetCountFromTable("ndts", "server like '%.org'", ref count);
            if(count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Parses every stored speed test into an Ndt with text download and upload values, and
        /// records overall min and max speeds in the instance fields. Rows come in three layouts:
        /// rows with a region, rows whose server ends in ".org", and older text reports. Any row
        /// that throws while parsing is skipped. The minimums start at 999999, so if no speed is
        /// parsed they are reported as 999999.
        /// </summary>
        public List<Ndt> GetNdtServer()
        {
            bool ndt7 = false;
            bool regionIsPresent = false;
            var cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            double maxDownload = 0;
            double maxUpload = 0;
            double minDownload = 999999;
            double minUpload = 999999;
            // The culture is switched to en-US for the loop so that double.TryParse and the
            // per-row formatting use "." as the decimal separator, whatever the user's locale. It
            // is restored after the loop.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");


            var ndts = new List<Ndt>();
            var dt = new DataTable();
            var cmdText = "SELECT * from ndts order by location;";
            var sqlresult = db.GetDataTable(cmdText, ref dt);
            foreach (DataRow row in dt.Rows)
            {
                try
                {
                    var ndt = new Ndt();
                    ndt.server = SQLiteDatabase.GetStringFromDataRow(row, 1);
                    ndt.location = SQLiteDatabase.GetStringFromDataRow(row, 2);
                    var results = SQLiteDatabase.GetStringFromDataRow(row, 3);
                    ndt.error = SQLiteDatabase.GetStringFromDataRow(row, 4);
                    ndt.region = SQLiteDatabase.GetStringFromDataRow(row, "region");
                    if(ndt.region != "")
                    {
                        // handle speed tests with region data (start with NDT7)
                        GetNdtSpeeds(ndt, results, ref minDownload, ref maxDownload, ref minUpload, ref maxUpload);
                        ndts.Add(ndt);
                        regionIsPresent = true;

                    } else if (ndt.server.EndsWith(".org")) //in case of NDT7
                    {
                        ndt7 = true;
                        var SplitResults = results.Split( new string[1] { Environment.NewLine }, StringSplitOptions.None);

                        if ( SplitResults.Length > 3)
                        {
                            // Split() with no arguments splits on whitespace. Tokens are scanned
                            // from the end and the first one that parses as a number is used. For
                            // example, "Download: 94.3 Mbit/s" fails on "Mbit/s" and takes 94.3,
                            // giving "94.3 Mb/s".
                            var downloadSpeedArray = SplitResults[1].Split();
                            double dwVal = 0.0;
                            for (int i = downloadSpeedArray.Length - 1; i >= 0; i--)
                            {
                                if (double.TryParse(downloadSpeedArray[i], out dwVal))
                                {
                                    maxDownload = Math.Max(maxDownload, dwVal);
                                    minDownload = Math.Min(minDownload, dwVal);
                                    ndt.download = String.Format("{0:0.0}", dwVal) + " Mb/s";
                                    break;
                                }
                            }

                            var uploadSpeedArray = SplitResults[3].Split();
                            double ddVal = 0.0;
                            for (int i = uploadSpeedArray.Length - 1; i >= 0; i--)
                            {
                                if (double.TryParse(uploadSpeedArray[i], out ddVal))
                                {
                                    maxUpload = Math.Max(maxUpload, ddVal);
                                    minUpload = Math.Min(minUpload, ddVal);
                                    ndt.upload = String.Format("{0:0.0}", ddVal) + " Mb/s";
                                    break;
                                }
                            }
                        }

                        ndts.Add(ndt);
                    }
                    else
                    {
                        // When the server was chosen automatically, the location holds JSON. It is
                        // rewritten as "CLOSEST (city, country)", using whichever of those two
                        // keys are present, or as plain "CLOSEST". The row is placed at the front
                        // of the list instead of in location order.
                        if (ndt.location.StartsWith("{"))
                        {
                            // when ndt comes up with auto server and location is a json
                            // translater, change to a string
                            var dict = Utility.JsonToDictionary(ndt.location);
                            var listy = new List<string>();
                            if ( dict.ContainsKey("city"))
                            {
                                listy.Add(dict["city"]);
                            }
                            if (dict.ContainsKey("country"))
                            {
                                listy.Add(dict["country"]);
                            }
                            if( listy.Count > 0)
                            {
                                ndt.location = "CLOSEST (" + string.Join(", ", listy) + ")";
                            }
                            else
                            {
                                ndt.location = "CLOSEST";
                            }
                            ndts.Insert(0, ndt);
                        }
                        else {
                            ndts.Add(ndt);
                        }

                        try
                        {
                            // The legacy text report is parsed by searching for fixed phrases.
                            // Each value is the text between its phrase and the next "\n".
                            ndt.slowestLink = Utility.GetStringBetween(results, "The slowest link in the end-to-end path is a", "\n").Trim();
                            double upload = 0.0;
                            double download = 0.0;
                            string uploadUnit = "";
                            string downloadUnit = "";
                            var ul = Utility.GetStringBetween(results, "(client to server)", "\n").Trim();
                            // The number is the second-to-last space-separated token and the unit
                            // is the last one. A failed parse leaves 0, which is still counted
                            // toward the minimum. Values in units starting with "kb" are divided
                            // by 1000 and rounded to 2 places: "850.00 kb/s" becomes 0.85, shown
                            // as "0.85 Mb/s". Any other unit is kept unscaled.
                            string[] ulArry = ul.Split(' ');
                            if (ulArry.Length > 2)
                            {
                                double.TryParse(ulArry[ulArry.Length-2], out upload);
                                uploadUnit = ulArry[ulArry.Length - 1];
                                if (uploadUnit.ToLower().StartsWith("kb"))
                                {
                                    upload = upload / 1000.0;
                                    upload = Math.Round(upload, 2);
                                    uploadUnit = "Mb/s";
                                }
                                ndt.upload = String.Format("{0:0.00}", upload) + " Mb/s";
                                maxUpload = Math.Max(maxUpload, upload);
                                minUpload = Math.Min(minUpload, upload);
                            }

                            ul = Utility.GetStringBetween(results, "(server to client)", "\n").Trim();
                            string[] dlArry = ul.Split(' ');
                            if (dlArry.Length > 2)
                            {
                                double.TryParse(dlArry[dlArry.Length - 2], out download);
                                downloadUnit = dlArry[dlArry.Length - 1];
                                if (downloadUnit.ToLower().StartsWith("kb"))
                                {
                                    download = download / 1000.0;
                                    download = Math.Round(download, 2);
                                    downloadUnit = "Mb/s";
                                }
                                ndt.download = String.Format("{0:0.00}", download) + " Mb/s";
                                maxDownload = Math.Max(maxDownload, download);
                                minDownload = Math.Min(minDownload, download);
                            }
                        }
                        catch { }
                    }
                }
                catch { }
            }

            Thread.CurrentThread.CurrentCulture = cultureInfo;
            // These summary strings are formatted after the original culture is restored, so they
            // use the user's decimal separator. The per-row strings were formatted under en-US.
            uploadSpeed = String.Format("{0:0.00}", maxUpload) + " Mb/s";
            downloadSpeed = String.Format("{0:0.00}", maxDownload) + " Mb/s";
            uploadSpeedMin = String.Format("{0:0.00}", minUpload) + " Mb/s";
            downloadSpeedMin = String.Format("{0:0.00}", minDownload) + " Mb/s";
            // If any row used the NDT7 or region layout, the summaries switch to one decimal place
            // to match those rows.
            if ( ndt7 | regionIsPresent)
            {
                uploadSpeed = String.Format("{0:0.0}", maxUpload) + " Mb/s";
                downloadSpeed = String.Format("{0:0.0}", maxDownload) + " Mb/s";
                uploadSpeedMin = String.Format("{0:0.0}", minUpload) + " Mb/s";
                downloadSpeedMin = String.Format("{0:0.0}", minDownload) + " Mb/s";
            }

            // A comma in the summary means the user's culture uses a decimal comma. The per-row
            // values are converted to match, for example "94.3 Mb/s" becomes "94,3 Mb/s".
            if(uploadSpeed.Contains(","))
            {
                // search and replace the comma
                foreach (var ndt in ndts)
                {
                    ndt.download = ndt.download.Replace(".", ",");
                    ndt.upload= ndt.upload.Replace(".", ",");
                }
            }
            return ndts;
        }


        /// <summary>
        /// Looks up the computer's domainId, then that domain's name. If the computer is missing,
        /// or its domain row is not found, it returns the default: an empty string, or
        /// NO_DOMAIN_KEY when the flag is set. If several rows come back, the last one wins.
        /// </summary>
        public string GetDomainNameForComputerId(int computerId, bool useNoDomainKeyWhenDomainNameEmpty = false)
        {
            string domainName = string.Empty;
            if (useNoDomainKeyWhenDomainNameEmpty)
            {
                domainName = NO_DOMAIN_KEY;
            }
            int domainId = -1;
            var dt = new DataTable();
            db.GetDataTable("select domainId from computers where id = " + computerId.ToString(), ref dt);
            foreach (DataRow row in dt.Rows)
            {
                domainId = SQLiteDatabase.GetIntFromDataRow(row, "domainId");
            }

            dt.Clear();
            // A domainId of -1 means the computer row was not found, and any negative id skips the
            // domain query.
            if (domainId >= 0)
            {
                db.GetDataTable("select name from domains where id = " + domainId.ToString(), ref dt);
                foreach (DataRow row in dt.Rows)
                {
                    domainName = SQLiteDatabase.GetStringFromDataRow(row, "name");
                }
            }

            return domainName;
        }
        
        /// <summary>
        /// Returns an empty string when the user does not exist or has no matching domain row,
        /// because the inner join then returns no rows.
        /// </summary>
        public string GetDomainNameForUserId(int userId)
        {
            string domainName = string.Empty;
            var dt = new DataTable();
            db.GetDataTable("select b.name "
                + " from users as a join domains as b on (  a.domainId = b.id) where a.id  = " + userId.ToString(), ref dt);
            
            foreach (DataRow row in dt.Rows)
            {
                domainName = SQLiteDatabase.GetStringFromDataRow(row, "name");
            }

            return domainName;
        }

        /// <summary>
        /// Matches names case-insensitively by lowering both sides, and returns the first match or
        /// null. A null name, or a computer with a null Name, makes ToLower throw.
        /// </summary>
        public Computer GetComputerByName(string name, List<Computer> computers)
        {
            Computer c = null;
            foreach (Computer computer in computers)
            {
                if (computer.Name.ToLower().Equals(name.ToLower()))
                {
                    return computer;
                }
            }
            return c;
        }

        /// <summary>
        /// Loads full details for every computer with a non-negative id. computerParts chooses
        /// which parts GetComputerDetails fills. Each computer is loaded with its own call.
        /// </summary>
        public List<Computer> GetAllComputerDetails(ComputerParts computerParts = ComputerParts.Base)
        {
            var list = new List<Computer>();
            var ids = GetComputerIds("id >=0");
            foreach (var id in ids)
            {
                list.Add(GetComputerDetails(id, computerParts));
            }
            return list;
        }

        /// <summary>
        /// Returns the IP of the scan record linked to the computer. An empty string comes back
        /// both when no row exists, because Rows[0] then throws, and when the query fails.
        /// </summary>
        public string GetComputerIpsFromScanRecords(int computerId)
        {
            var result = string.Empty;
            try
            {
                var dt = new DataTable();
                db.GetDataTable("select ip from scanrecords where id = (select scanRecordId from computers where id = "
                    + computerId.ToString() + ")", ref dt);

                var dr = dt.Rows[0];
                result = SQLiteDatabase.GetStringFromDataRow(dr, "ip");
            }
            catch (Exception e)
            {
                return "";
            }
            return result;
        }

        /// <summary>
        /// Returns the computer's stored name. An empty string comes back when the id has no row,
        /// because Rows[0] throws, or when the query fails.
        /// </summary>
        public string GetComputerName(int computerId)
        {
            var result = string.Empty;
            try
            {
                var dt = new DataTable();
                db.GetDataTable("select name from computers where id = " + computerId.ToString(), ref dt);

                var dr = dt.Rows[0];
                result = SQLiteDatabase.GetStringFromDataRow(dr, "name");
            }
            catch (Exception e)
            {
                return "";
            }
            return result;
        }

    }
}
