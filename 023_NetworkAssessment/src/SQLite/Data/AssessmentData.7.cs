/*
 * Reads computer, security-product, service, driver, startup-program and feature rows from the
 * assessment SQLite database and turns them into the program's dictionaries and lists. Most
 * methods build a SQL string, fill a DataTable through db.GetDataTable, then walk its rows with
 * the SQLiteDatabase or SqliteHelper accessors, so any caller-supplied where clause is pasted into
 * the query text as it stands. The active-computer, DNS-lookup and breach-list methods first
 * collect ids and then call GetComputerDetails once per id. Security-center results merge three
 * product tables through a SQL union with matches of service display names against
 * detectByServiceList, through AddServiceProduct. Two parts keep per-instance caches that are
 * filled on first use and then reused: scServiceProductsCache, and the four computerIdcache
 * dictionaries used by GetEndpointSoftware.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using NetworkAssessment.SQLite.Data.Interfaces;
using NLog;
using System.Text;
using System.Text.RegularExpressions;
using Utility;
using NetworkDetectiveHelper;
using System.Security.Principal;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {
        /// <summary>
        /// Returns a dictionary of computer name, computer id
        /// </summary>
        /// <param name="whereClause"></param>
        /// <returns></returns>
        public Dictionary<string, int> GetComputers(string whereClause)
        {
            // Keyed by name, so each name maps to one id only; see the duplicate check below.
            Dictionary<string, int> computers = new Dictionary<string, int>();

            DataTable dt = new DataTable();
            // The whereClause goes straight after "where", so it must be a complete condition and
            // may carry its own order by, which then decides which row comes first for a repeated
            // name.
            db.GetDataTable("select id, name from computers where " + whereClause, ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                // Column positions 0 and 1 follow the select list order id, name.
                int id = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                string name = SQLiteDatabase.GetStringFromDataRow(dr, 1);

                // For duplicate names only the first row read keeps its id: rows (5, "PC1") then
                // (9, "PC1") give PC1 -> 5. The default string comparer is case-sensitive, so
                // "pc1" and "PC1" become separate keys.
                if (!computers.ContainsKey(name))
                    computers.Add(name, id);
            }

            return computers;
        }

        public Dictionary<string, int> GetWorkstationAgingComputersForDomain(SqlDomain domain)
        {
            // A computer counts as a workstation only when none of os, caption and
            // osVersionFromRegistry contains "server"; SQLite LIKE ignores ASCII case, so "Windows
            // Server" and "SERVER" both match. The "or ... is null" parts are needed because NOT
            // LIKE on NULL yields NULL and would drop the row. installDate != '' also drops rows
            // whose installDate is NULL.
            string whereClause = "domainId = " + domain.id + " AND installDate != '' AND ( (os not like '%server%' or os is null) AND (caption not like '%server%' or caption is null) AND (osVersionFromRegistry not like '%server%' or osVersionFromRegistry is null) ) order by installDate, name COLLATE NOCASE";
            var buildTypeComputers = GetComputers(whereClause);
            return buildTypeComputers;
        }

        public Dictionary<string, int> GetServerAgingComputersForDomain(SqlDomain domain)
        {
            // Any one of the three columns containing "server" is enough. For rows with a
            // non-empty installDate this condition is the exact complement of the workstation one,
            // so each such computer lands in exactly one of the two results.
            string whereClause = "domainId = " + domain.id + " AND installDate != '' AND (os like '%server%' OR caption like '%server%' OR osVersionFromRegistry like '%server%') order by installDate, name COLLATE NOCASE";
            var buildTypeComputers = GetComputers(whereClause);
            return buildTypeComputers;
        }

        /// <summary>
        /// Returns a list of computer ids
        /// </summary>
        /// <param name="whereClause">e.g. "domainId = x"</param>
        /// <returns>List of computer ids</returns>
        public List<int> GetComputerIds(string whereClause)
        {
            // Unlike GetComputers, ids are not de-duplicated, and their order is whatever the
            // where clause's order by gives.
            List<int> ids = new List<int>();

            DataTable dt = new DataTable();
            db.GetDataTable("select id from computers where " + whereClause, ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                int id = SQLiteDatabase.GetIntFromDataRow(dr, 0);

                ids.Add(id);
            }

            return ids;
        }

        public List<int> GetAllComputerIds()
        {
            List<int> ids = new List<int>();

            DataTable dt = new DataTable();
            // No filter at all, so ids below zero are included too, unlike the "id >= 0" queries
            // in GetActiveComputers.
            db.GetDataTable("select id from computers", ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                int id = SQLiteDatabase.GetIntFromDataRow(dr, 0);

                ids.Add(id);
            }

            return ids;
        }

        /// <summary>
        /// Returns active computers (i.e. excludes those WITHOUT dates or with an old date)
        /// default all0NonAdOnly1DomainOnly2 = 0 
        /// </summary>
        /// <param name="all0NonAdOnly1DomainOnly2"></param>
        /// <returns></returns>
        public virtual List<Computer> GetActiveComputers(int all0NonAdOnly1DomainOnly2 = 0)
        {
            // Loads only ComputerParts.Base for each computer.
            return GetActiveComputers(ComputerParts.Base, all0NonAdOnly1DomainOnly2);
        }

        /// <summary>
        ///  Returns active computers (i.e. excludes those WITHOUT dates or with an old date)
        /// </summary>
        /// <param name="parts">Computer parts to fetch from database</param>
        /// <param name="all0NonAdOnly1DomainOnly2"></param>
        /// <returns></returns>
        public List<Computer> GetActiveComputers(ComputerParts parts, int all0NonAdOnly1DomainOnly2 = 0)
        {
            // Both clauses keep ids >= 0 and sort by name ignoring case; they differ only in which
            // domain-id helper clause is inserted.
            var notActiveClause = string.Format("id >= 0 and " +
                "{0} order by name COLLATE NOCASE asc", GetWhereClauseDomainIdNOTEQUALSNegativeOne());

            var notActiveClauseOnlyAds = string.Format("id >= 0 and " +
                "{0} order by name COLLATE NOCASE asc", GetWhereClauseDomainIdEqualsNegativeOne());

            // Mode 1 uses the GetWhereClauseDomainIdEqualsNegativeOne clause, mode 2 the NOTEQUALS
            // one; every other value, including 0 and negatives, falls to the last branch.
            if (all0NonAdOnly1DomainOnly2 == 1)
            {
                string whereClause = notActiveClauseOnlyAds;
                var computers = new List<Computer>();

                var computerIds = GetComputerIds(whereClause);

                foreach (int id in computerIds)
                {
                    // One GetComputerDetails call per id, so cost grows with the number of
                    // matching computers.
                    var computer = GetComputerDetails(id, parts);

                    // A computer is kept only when Include(runDate) returns true, with runDate
                    // taken from the instance field.
                    if (computer.Include(runDate))
                    {
                        computers.Add(computer);
                    }
                }

                return computers;
            }
            else if (all0NonAdOnly1DomainOnly2 == 2)
            {
                // Builds the same query that mode 0 uses when duplicate names exist.
                string whereClause = notActiveClause;
                List<Computer> computers = new List<Computer>();

                List<int> computerIds = GetComputerIds(whereClause);

                foreach (int id in computerIds)
                {
                    Computer computer = GetComputerDetails(id, parts);

                    if (computer.Include(runDate))
                    {
                        computers.Add(computer);
                    }
                }

                return computers;
            }
            else
            {
                List<Computer> computers = new List<Computer>();

                DataTable computerNames = new DataTable();
                // Looks for any name that appears on more than one row, across all domains and
                // ids.
                db.GetDataTable("SELECT name, COUNT(*) as count FROM computers GROUP BY name HAVING COUNT(*) > 1",
                    ref computerNames);

                // When at least one name repeats, mode 0 narrows to the NOTEQUALS domain clause;
                // for example two rows named "PC1" switch on this branch. Otherwise every id >= 0
                // is considered, whatever its domain.
                if (computerNames.Rows.Count > 0)
                {
                    List<int> computerIds = GetComputerIds("id >= 0 and " +
                                                           GetWhereClauseDomainIdNOTEQUALSNegativeOne() +
                                                           " order by name COLLATE NOCASE asc");

                    foreach (int id in computerIds)
                    {
                        var computer = GetComputerDetails(id, parts);
                        if (computer.Include(runDate))
                        {
                            computers.Add(computer);
                        }
                    }
                }
                else
                {
                    // Without duplicate names, no domain filter is applied at all.
                    List<int> computerIds = GetComputerIds("id >= 0 order by name COLLATE NOCASE asc");

                    foreach (int id in computerIds)
                    {
                        Computer computer = GetComputerDetails(id, parts);

                        if (computer.Include(runDate))
                        {
                            computers.Add(computer);
                        }
                    }
                }

                return computers;
            }
        }

        /// <summary>
        /// Returns Computer class, not all members populated.  See code below.
        /// </summary>
        /// <param name="whereClause"></param>
        /// <returns></returns>
        public List<Computer> GetComputerIdNameOsAndIpAddress(string whereClause)
        {
            List<Computer> computers = new List<Computer>();

            DataTable dt = new DataTable();
            // select * is used so the columns can be read by name, including the two optional
            // columns below.
            db.GetDataTable("select * from computers where " + whereClause, ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                Computer computer = new Computer();

                int id = SQLiteDatabase.GetIntFromDataRow(dr, "id");
                // Only Id, Name, IpAddresses, osReleaseId and the two OS summary strings are
                // filled; every other Computer member keeps its default.
                computer.Id = id;
                computer.Name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                computer.IpAddresses = SQLiteDatabase.GetStringFromDataRow(dr, "ipAddresses");

                //get single string version fields for OS
                string os = SQLiteDatabase.GetStringFromDataRow(dr, "os");
                string osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(dr, "osVersionFromRegistry");
                string caption = SQLiteDatabase.GetStringFromDataRow(dr, "caption");

                string osReleaseId = "";
                // If reading osReleaseId throws, the exception is ignored and the empty default
                // stays, so the row still yields a Computer.
                try
                {
                    osReleaseId = SQLiteDatabase.GetStringFromDataRow(dr, "osReleaseId");
                }
                catch (Exception ex)
                {
                }

                string displayVersion = "";

                try
                {
                    // Same handling as osReleaseId: a failed read leaves displayVersion as an
                    // empty string.
                    displayVersion = SQLiteDatabase.GetStringFromDataRow(dr, "displayVersion");
                }
                catch (Exception ex)
                {

                }

                computer.osReleaseId = osReleaseId;
                // Two OS strings are kept: osBestValue built from all five inputs, and
                // osBestValueNoOsVersion built from only os, osVersionFromRegistry and caption.
                computer.osBestValue = GetBestComputerOs(os, osVersionFromRegistry, caption, osReleaseId, displayVersion);
                computer.osBestValueNoOsVersion = GetBestComputerOsOldFormat(os, osVersionFromRegistry, caption);

                computers.Add(computer);
            }

            return computers;
        }

        /// <summary>
        /// Get a computer by dns name
        /// </summary>
        /// <param name="dnsName">Must be unqualified</param>
        /// <param name="domainName">The domain the computer is expected to be in.</param>
        /// <returns></returns>
        public Computer GetComputerByDns(string dnsName, string domainName = "")
        {
            Computer computer = null;

            // the lower is applied on the cmonacquisition side and on the ndscanner side when saving the xml.
            // must then be lower here
            Computer rawComputer = GetComputerIdNameOsAndIpAddress($"dnsEntries='{dnsName.ToLower().Replace("'", "''")}'").FirstOrDefault();
            // The fully qualified retry runs only when the plain name found nothing and a domain
            // was given: "pc1" with "corp.local" is tried as "pc1.corp.local".
            if (rawComputer == null && !string.IsNullOrEmpty(domainName))
            {
                var qualifiedName = dnsName + "." + domainName;
                // the lower is applied on the cmonacquisition side and on the ndscanner side when saving the xml.
                // must then be lower here
                rawComputer = GetComputerIdNameOsAndIpAddress($"dnsEntries='{qualifiedName.ToLower().Replace("'", "''")}'").FirstOrDefault();
            }
            if (rawComputer != null)
            {
                // The raw row supplies only the id; the returned object is a fresh full load with
                // All and Nics parts. When neither lookup matches, null is returned.
                computer = GetComputerDetails(rawComputer.Id, ComputerParts.All | ComputerParts.Nics);
            }
            return computer;
        }

        /// <summary>
        /// Gets Computers sorted by name
        /// </summary>
        /// <param name="whereClause"></param>
        /// <returns></returns>
        public SortedDictionary<string, int> GetSortedComputers(string whereClause)
        {
            // Keys are kept sorted by the default string comparer, so enumeration follows the best
            // names rather than the query order.
            SortedDictionary<string, int> computers = new SortedDictionary<string, int>();

            DataTable dt = new DataTable();
            db.GetDataTable("select id, name, wmiComputerName, rrComputerName from computers where " + whereClause, ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                int id = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                string name = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                string wmiName = SQLiteDatabase.GetStringFromDataRow(dr, 2);
                string remoteName = SQLiteDatabase.GetStringFromDataRow(dr, 3);

                // The key is GetBestComputerName of the three name columns; when two rows produce
                // the same best name, the first row's id is kept.
                string bestName = GetBestComputerName(name, wmiName, remoteName);

                if (!computers.ContainsKey(bestName))
                    computers.Add(bestName, id);
            }

            return computers;
        }

        public SortedDictionary<string, int> GetSortedNoDomainComputers()
        {
            SortedDictionary<string, int> computers = new SortedDictionary<string, int>();

            DataTable dt = new DataTable();
            // Same logic as GetSortedComputers, with the where clause fixed to the
            // GetWhereClauseDomainIdEqualsNegativeOne helper.
            db.GetDataTable("select id, name, wmiComputerName, rrComputerName from computers where " +
                            GetWhereClauseDomainIdEqualsNegativeOne(), ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                int id = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                string name = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                string wmiName = SQLiteDatabase.GetStringFromDataRow(dr, 2);
                string remoteName = SQLiteDatabase.GetStringFromDataRow(dr, 3);

                string bestName = GetBestComputerName(name, wmiName, remoteName);

                if (!computers.ContainsKey(bestName))
                    computers.Add(bestName, id);
            }

            return computers;
        }

        /// <summary>
        /// Gets Computers sorted by name
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<string, int> GetSortedComputersDataBreach(bool renameNoDomainToOther)
        {
            // Gets all computers and that will go in breach data.  Domain Computers/ComputerName and Workgroup
            // only ComputerName

            SortedDictionary<string, int> computers = new SortedDictionary<string, int>();
            // Caches domain id -> name so GetDomainName runs once per distinct domain id, not once
            // per computer.
            Dictionary<int, string> domainIdDomainNameDict = new Dictionary<int, string>();
            var allComputerIds = GetAllComputerIds();
            // Walks every computer id, including negative ones, with one Base detail load each.
            foreach (int cId in allComputerIds)
            {
                var computer = GetComputerDetails(cId, ComputerParts.Base);

                var bestName = computer.Name;
                string domainName = string.Empty;
                if (computer.Domain != null && computer.Domain.Name != null)
                {
                    domainName = computer.Domain.Name;
                }
                // The database lookup is used only when the loaded Domain gives no name and
                // DomainId is positive, so ids of 0 or -1 never reach GetDomainName.
                if (string.IsNullOrWhiteSpace(domainName) && computer.DomainId > 0)
                {
                    if (!domainIdDomainNameDict.ContainsKey(computer.DomainId))
                    {
                        // DomainId + "" turns the int into the string argument GetDomainName
                        // takes; renameNoDomainToOther is passed through unchanged.
                        var domain = GetDomainName(computer.DomainId + "", renameNoDomainToOther);
                        domainIdDomainNameDict.Add(computer.DomainId, domain);
                    }

                    domainName = domainIdDomainNameDict[computer.DomainId];
                }
                if (!string.IsNullOrEmpty(domainName))
                {
                    // Domain computers become "CORP/PC1"; with no domain name the key stays just
                    // "PC1".
                    bestName = domainName + "/" + bestName;
                }

                // On a repeated key, the first id in GetAllComputerIds order is kept.
                if (!computers.ContainsKey(bestName))
                {
                    computers.Add(bestName, cId);
                }
            }

            return computers;
        }

        /// <summary>
        /// Returns a dictionary of computer id (int), (String, SecurityCenter) where String is one of [s|v|f|b] reflecting antiSpyware, antiVirus, firewall, or bitlocker
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, Dictionary<string, List<SecurityCenter>>> GetSecurityCenterProducts()
        {
            // The outer key is the computer id; the inner key is the one-letter product code.
            Dictionary<int, Dictionary<string, List<SecurityCenter>>> computerIdProductsDictionary =
                new Dictionary<int, Dictionary<string, List<SecurityCenter>>>();

            DataTable dt = new DataTable();

            StringBuilder unionAll = new StringBuilder();
            // UNION removes only rows identical in all six columns; because both the code and the
            // row id are selected, rows from different tables never merge.
            unionAll.Append("select 's' as code,name, isEnabled, upToDate, id, computerid from antiSpywareProducts  ");
            unionAll.Append(" union ");
            unionAll.Append(
                "select 'v' as code,name, isEnabled, upToDate, id, computerid from antiVirusProducts ");
            unionAll.Append(" union ");
            unionAll.Append(
                "select 'f' as code ,name, isEnabled, upToDate, id, computerid from firewallProducts ");

            db.GetDataTable(unionAll.ToString(), ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                SecurityCenter securityCenter = new SecurityCenter();

                string code = SQLiteDatabase.GetStringFromDataRow(dr, 0);
                securityCenter.Name = SQLiteDatabase.GetStringFromDataRow(dr, 1);

                securityCenter.IsEnabled = SQLiteDatabase.GetStringFromDataRow(dr, 2);
                securityCenter.UpToDate = SQLiteDatabase.GetStringFromDataRow(dr, 3);
                securityCenter.dbId = SqliteHelper.GetIntFromDataRow(dr, 4);

                int computerId = SqliteHelper.GetIntFromDataRow(dr, 5);

                // The first row for a computer creates all four code lists s, v, f and b, so
                // callers can index any code without a check; this query never fills "b".
                if (!computerIdProductsDictionary.ContainsKey(computerId))
                {
                    computerIdProductsDictionary.Add(computerId,
                        new Dictionary<string, List<SecurityCenter>>());
                    computerIdProductsDictionary[computerId].Add("s", new List<SecurityCenter>());
                    computerIdProductsDictionary[computerId].Add("v", new List<SecurityCenter>());
                    computerIdProductsDictionary[computerId].Add("f", new List<SecurityCenter>());
                    computerIdProductsDictionary[computerId].Add("b", new List<SecurityCenter>());
                }

                var securityProductsDict = computerIdProductsDictionary[computerId];

                if (!securityProductsDict.ContainsKey(code))
                {
                    securityProductsDict.Add(code, new List<SecurityCenter>());
                }

                securityProductsDict[code].Add(securityCenter);
            }

            return computerIdProductsDictionary;
        }


        /// <summary>
        /// Provides a dictionary of antiSpywareProducts, antiVirusProducts, and firewallProducts mapped to a single record of information including
        /// antiSpywareProducts
        /// antiVirusProducts
        /// firewallProducts
        /// bitlocker
        /// </summary>
        /// <param name="computerId"></param>
        /// <returns></returns>
        public Dictionary<string, List<SecurityCenter>> GetAllSecurityCenterProducts(int computerId, bool addAsterisk)
        {
            // Makes sure each product table has a computerId index before the per-computer queries
            // below filter on that column.
            _databaseHelper.CreateIndexIfNotExists("antiSpywareProducts", new[] { "computerId" });
            _databaseHelper.CreateIndexIfNotExists("antiVirusProducts", new[] { "computerId" });
            _databaseHelper.CreateIndexIfNotExists("firewallProducts", new[] { "computerId" });
            Dictionary<string, List<SecurityCenter>> securityProductsDict = new Dictionary<string, List<SecurityCenter>>();

            // All four code lists exist even when the computer has no product rows; "b" is not
            // filled here.
            securityProductsDict.Add("s", new List<SecurityCenter>());
            securityProductsDict.Add("v", new List<SecurityCenter>());
            securityProductsDict.Add("f", new List<SecurityCenter>());
            securityProductsDict.Add("b", new List<SecurityCenter>());

            DataTable dt = new DataTable();

            StringBuilder unionAll = new StringBuilder();
            // computerId is an int, so its text is appended as a number with no quoting.
            unionAll.Append("select 's' as code,name, isEnabled, upToDate, id from antiSpywareProducts where computerId = ").Append(computerId);
            unionAll.Append(" union ");
            unionAll.Append(
                "select 'v' as code,name, isEnabled, upToDate, id from antiVirusProducts where computerId = ").Append(computerId);
            unionAll.Append(" union ");
            unionAll.Append(
                "select 'f' as code ,name, isEnabled, upToDate, id from firewallProducts where computerId = ").Append(
                computerId);

            db.GetDataTable(unionAll.ToString(), ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                SecurityCenter securityCenter = new SecurityCenter();

                string code = SQLiteDatabase.GetStringFromDataRow(dr, 0);
                securityCenter.Name = SQLiteDatabase.GetStringFromDataRow(dr, 1);

                securityCenter.IsEnabled = SQLiteDatabase.GetStringFromDataRow(dr, 2);
                securityCenter.UpToDate = SQLiteDatabase.GetStringFromDataRow(dr, 3);
                securityCenter.dbId = SqliteHelper.GetIntFromDataRow(dr, 4);

                if (!securityProductsDict.ContainsKey(code))
                {
                    securityProductsDict.Add(code, new List<SecurityCenter>());
                }

                bool found = false;

                // Repeated "Windows Defender" rows within one code are folded into the first one.
                // The name must match exactly, including case. IsEnabled and UpToDate become
                // "True" if either row says "true" in any case: a first row with "False" and a
                // second with "True" leave one entry that reads "True".
                if (securityCenter.Name.Equals("Windows Defender"))
                {
                    foreach (SecurityCenter sec in securityProductsDict[code])
                    {
                        if (sec.Name.Equals("Windows Defender"))
                        {
                            found = true;
                            if (sec.IsEnabled.ToLower() == "true" || securityCenter.IsEnabled.ToLower() == "true")
                            {
                                sec.IsEnabled = "True";
                            }

                            if (sec.UpToDate.ToLower() == "true" || securityCenter.UpToDate.ToLower() == "true")
                            {
                                sec.UpToDate = "True";
                            }
                        }


                    }
                }

                // Products other than Windows Defender are never merged, so the same name can
                // appear more than once in a list.
                if (!found)
                {
                    securityProductsDict[code].Add(securityCenter);
                }
            }

            return securityProductsDict;
        }

        /// <summary>
        /// Entries are keyed by product name. The first call sets the name and codes; later calls
        /// for the same name never change codes and can only raise running from false to true. So a
        /// stopped service followed by a running one gives true, and a running one followed by a
        /// stopped one stays true. Any exception inside is caught and ignored.
        /// </summary>
        private static void AddServiceProduct(SortedDictionary<string, ServiceProduct> serviceProducts, string productCodes, string productName, string started)
        {
            /*
             * A product may be matched more than once, e.g. by several services with different product codes,
             * one running and the other not.
             * Since the product is in the list already, if this product is running report it as running, if not, don't change the running status to False
             */
            try
            {
                if (serviceProducts.ContainsKey(productName) == false)
                {
                    var item = new ServiceProduct();

                    item.name = productName;
                    item.codes = productCodes;
                    // started is compared with "true" ignoring case, so "True" and "TRUE" both
                    // count as running and any other text as stopped.
                    item.running = started.ToLower() == "true";

                    serviceProducts.Add(productName, item);
                }
                else
                {
                    //exists in the list already.  If currently running, report in
                    if (started.ToLower() == "true")
                    {
                        var productEntry = serviceProducts[productName];
                        productEntry.running = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Provides a dictionary of string/SortedDictionary where the string is the computerId and the SortedDictionary has key of product name and service product
        /// Provides services for all computers
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, SortedDictionary<string, ServiceProduct>> GetAllSecurityCenterServiceProducts()
        {
            // Covers every services row for all computers, with no cache.
            Dictionary<int, SortedDictionary<string, ServiceProduct>> computerIdProductsDict =
                new Dictionary<int, SortedDictionary<string, ServiceProduct>>();

            DataTable dt = new DataTable();
            db.GetDataTable(
                "select displayName, started, computerId from services ", ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                string displayName = SQLiteDatabase.GetStringFromDataRow(dr, 0);

                string started = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                int computerId = SQLiteDatabase.GetIntFromDataRow(dr, 2);

                // A computer gets an entry, possibly empty, as soon as it has any service row,
                // even if nothing matches.
                if (!computerIdProductsDict.ContainsKey(computerId))
                {
                    computerIdProductsDict.Add(computerId,
                                               new SortedDictionary<string, ServiceProduct>());
                }

                SortedDictionary<string, ServiceProduct> serviceProducts =
                    computerIdProductsDict[computerId];

                // Every detection entry is tried, so one service can add several products.
                foreach (SqlDetectByServiceEntry sqlDetectByService in detectByServiceList)
                {
                    // Three tests in order: the whole display name equal to serviceName ignoring
                    // case, then serviceName contained in it ignoring case, and the entry's regex
                    // only if both fail. For example, serviceName "defend" matches "Windows
                    // Defender Service" through the containment test.
                    if (displayName.ToLower() == sqlDetectByService.serviceName.ToLower())
                        AddServiceProduct(serviceProducts, sqlDetectByService.productCodes, sqlDetectByService.productName, started);
                    else if (displayName.ToLower().Contains(sqlDetectByService.serviceName.ToLower()))
                        AddServiceProduct(serviceProducts, sqlDetectByService.productCodes, sqlDetectByService.productName, started);

                    // see detect by services csv file
                    else if (sqlDetectByService.regex != null)
                    {
                        // The regex runs on the display name as stored, not lowered, so it uses
                        // whatever options the regex was built with.
                        Match match = sqlDetectByService.regex.Match(displayName);
                        if (match.Success)
                            AddServiceProduct(serviceProducts, sqlDetectByService.productCodes, sqlDetectByService.productName, started);
                    }

                }
            }

            return computerIdProductsDict;
        }

        /// <summary>
        /// Provides a dictionary of string/SortedDictionary where the string is the computerId and the SortedDictionary has key of product name and service product
        /// </summary>
        /// <returns></returns>
        private SortedDictionary<string, ServiceProduct> GetSecurityCenterServiceProducts(int computerId)
        {
            // only do once

            if (scServiceProductsCache == null)
            {
                // Built once per instance on the first call and covers all computers; later calls
                // only look up the cache, so services written afterwards are not seen.
                scServiceProductsCache = new Dictionary<int, SortedDictionary<string, ServiceProduct>>();


                DataTable dt = new DataTable();
                db.GetDataTable("select computerId, displayName, started from services", ref dt);

                // Holds display names that matched no detection entry. A later row with the same
                // name, on any computer, is skipped without matching again. Names that did match
                // are never added, so they are matched again on every row.
                HashSet<string> found = new HashSet<string>();

                foreach (DataRow dr in dt.Rows)
                {
                    int CompId = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                    string displayName = SQLiteDatabase.GetStringFromDataRow(dr, 1);

                    // The skip happens before the computer's dictionary is created, so a computer
                    // whose every service was skipped has no cache entry and gets an empty result.
                    if (found.Contains(displayName))
                        continue;

                    string started = SQLiteDatabase.GetStringFromDataRow(dr, 2);

                    if (!scServiceProductsCache.ContainsKey(CompId))
                    {
                        scServiceProductsCache.Add(CompId,
                                                   new SortedDictionary<string, ServiceProduct>());
                    }

                    SortedDictionary<string, ServiceProduct> serviceProducts =
                        scServiceProductsCache[CompId];

                    bool Match = false;
                    foreach (SqlDetectByServiceEntry sqlDetectByService in detectByServiceList)
                    {
                        // Uses the entry's own Match method, not the three-step comparison in
                        // GetAllSecurityCenterServiceProducts, so results from the two paths can
                        // differ.
                        if (sqlDetectByService.Match(displayName))
                        {
                            AddServiceProduct(serviceProducts, sqlDetectByService.productCodes, sqlDetectByService.productName, started);
                            Match = true;
                        }
                    }
                    // only check service names once
                    if (!Match)
                    {
                        found.Add(displayName);
                    }
                }
            }
            // An id that is not cached gets a new empty dictionary, which is not stored.
            return scServiceProductsCache.ContainsKey(computerId) ? scServiceProductsCache[computerId] : new SortedDictionary<string, ServiceProduct>();
        }

        /// <summary>
        /// Turns the service products whose codes string contains the given code into
        /// SecurityCenter items. codes is tested as a substring, so a product with codes "vf" is
        /// returned for both "v" and "f".
        /// </summary>
        public List<SecurityCenter> GetSecurityCenterServiceProducts(
            SortedDictionary<string, ServiceProduct> serviceProducts,
            string code,
            bool addAsterisk)
        {
            List<SecurityCenter> returnItems = new List<SecurityCenter>();

            foreach (var serviceProductKVP in serviceProducts)
            {
                var serviceProduct = serviceProductKVP.Value;
                if (serviceProduct.codes.Contains(code))
                {
                    SecurityCenter securityCenter = new SecurityCenter();

                    // "sv" marks these items as coming from services, as opposed to rows read from
                    // the product tables.
                    securityCenter.from = "sv";
                    if (addAsterisk)
                        securityCenter.Name = serviceProduct.name + "*";
                    else
                        securityCenter.Name = serviceProduct.name;

                    if (serviceProduct.running)
                        securityCenter.IsEnabled = "True";
                    else
                        securityCenter.IsEnabled = "False";

                    // The service rows these products come from carry only a name and a started
                    // flag, so UpToDate is always "N/A" and IsEnabled reflects only the running
                    // state.
                    securityCenter.UpToDate = "N/A";

                    returnItems.Add(securityCenter);
                }
            }

            return returnItems;
        }

        /// <summary>
        /// Provides a list of computer services for the provided computer Id
        /// </summary>
        /// <param name="computerId"></param>
        /// <returns></returns>
        public List<Service> GetServicesForComputerId(int computerId)
        {
            List<Service> servicesList = new List<Service>();

            DataTable dt = new DataTable();
            // The join adds domainId from computers. GetServices and GetServicesForStartNames
            // select the same columns in the same order, so Service(dr) sees an identical row
            // shape from all three methods.
            db.GetDataTable("SELECT domainId, s.id, computerId, s.name, displayName, startName, startMode, started FROM computers c JOIN services s ON c.id = s.computerId WHERE computerId = " + computerId,
                            ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                Service service = new Service(dr);

                servicesList.Add(service);
            }

            return servicesList;
        }


        /// <summary>
        /// Provides a list of computer services, optionally for the provided domain Id only
        /// </summary>
        /// <returns></returns>
        public List<Service> GetServices(bool forThisDomainOnly, int forThisDomainId)
        {
            List<Service> servicesList = new List<Service>();

            DataTable dt = new DataTable();
            string query = "SELECT domainId, s.id, computerId, s.name, displayName, startName, startMode, started FROM computers c JOIN services s ON c.id = s.computerId";
            if (forThisDomainOnly)
            {
                // The domain filter is applied in SQL here and checked again on service.DomainId
                // below; a row is returned only if it passes both.
                query = query + " WHERE domainId = " + forThisDomainId;
            }
            db.GetDataTable(query,
                            ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                Service service = new Service(dr);
                if (forThisDomainOnly)
                {
                    if (service.DomainId == forThisDomainId)
                    {
                        servicesList.Add(service);
                    }
                }
                else
                {
                    servicesList.Add(service);
                }
            }

            return servicesList;
        }

        /// <summary>
        /// Provides a list of computer services running under the provided start names
        /// </summary>
        /// <returns></returns>
        public List<Service> GetServicesForStartNames(bool forThisDomainOnly, int forThisDomainId,
            List<string> startNames)
        {
            List<Service> servicesList = new List<Service>();

            // An empty start-name list returns an empty result at once, without running a query.
            if (!startNames.Any())
            {
                return servicesList;
            }

            DataTable dt = new DataTable();
            // Each start name is quoted with its single quotes doubled, and null becomes ''. For
            // example "a'b" becomes 'a''b'. A '' entry matches only empty-string start names,
            // never rows whose startName is NULL, because IN never matches NULL.
            string query =
                "SELECT domainId, s.id, computerId, s.name, displayName, startName, startMode, started FROM computers c JOIN services s ON c.id = s.computerId where startName in (" +
                string.Join(",", startNames.Select(sn => "'" + (sn ?? "").Replace("'", "''") + "'").ToArray()) + ")";
            if (forThisDomainOnly)
            {
                // "and" is correct here because the query already has a where clause for the IN
                // list.
                query = query + " and domainId = " + forThisDomainId;
            }

            db.GetDataTable(query,
                            ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                Service service = new Service(dr);
                if (forThisDomainOnly)
                {
                    if (service.DomainId == forThisDomainId)
                    {
                        servicesList.Add(service);
                    }
                }
                else
                {
                    servicesList.Add(service);
                }
            }

            return servicesList;
        }

        public List<string> GetServiceStartNames(bool forThisDomainOnly, int forThisDomainId)
        {
            List<string> startNamesList = new List<string>();

            DataTable dt = new DataTable();
            // distinct gives each start name once across all matching computers.
            string query =
                "SELECT distinct startName FROM computers c JOIN services s ON c.id = s.computerId";
            if (forThisDomainOnly)
            {
                query = query + " WHERE domainId = " + forThisDomainId;
            }

            db.GetDataTable(query,
                            ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                startNamesList.Add((SQLiteDatabase.GetStringFromDataRow(dr, "startName")));
            }

            return startNamesList;
        }

        /// <summary>
        /// Provides a list of drivers for the provided computer Id
        /// </summary>
        /// <param name="computerId"></param>
        /// <returns></returns>
        public List<Driver> GetDriversForComputerId(int computerId)
        {
            List<Driver> driverList = new List<Driver>();

            DataTable dt = new DataTable();
            // select * passes every drivers column to Driver(dr).
            db.GetDataTable("select * from drivers where computerId = " + computerId,
                            ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                Driver driver = new Driver(dr);

                driverList.Add(driver);
            }

            return driverList;
        }

        /// <summary>
        /// Provides a list of startupPrograms for the provided computer Id
        /// </summary>
        /// <param name="computerId"></param>
        /// <returns></returns>
        public List<StartupProgram> GetStartupProgramsForComputerId(int computerId)
        {
            List<StartupProgram> startupProgramsList = new List<StartupProgram>();

            DataTable dt = new DataTable();
            db.GetDataTable("select * from startupPrograms where computerId = " + computerId,
                            ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                StartupProgram startupProgram = new StartupProgram(dr);

                startupProgramsList.Add(startupProgram);
            }

            return startupProgramsList;
        }

        /// <summary>
        /// Provides a dictionary of feature lists for all server features keyed on computer id.
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, List<Feature>> GetServerFeaturesForComputerIdDict()
        {
            Dictionary<int, List<Feature>> returnDict = new Dictionary<int, List<Feature>>();
            DataTable dt = new DataTable();
            // The string.Format call has no arguments, so the query text is used unchanged; order
            // by name puts each computer's list in name order, since rows are appended in the
            // order they are read.
            db.GetDataTable(string.Format("select * from featuresServer order by name"), ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                Feature feature = new Feature(dr);
                int computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                // Computers with no rows in featuresServer get no key at all.
                if (!returnDict.ContainsKey(computerId))
                {
                    returnDict.Add(computerId, new List<Feature>());
                }
                returnDict[computerId].Add(feature);
            }

            return returnDict;
        }

        /// <summary>
        /// Provides a list of features (type server) for the provided computer Id
        /// </summary>
        /// <param name="computerId"></param>
        /// <returns></returns>
        public List<Feature> GetServerFeaturesForComputerId(int computerId)
        {
            List<Feature> featureList = new List<Feature>();

            DataTable dt = new DataTable();
            db.GetDataTable(string.Format("select * from featuresServer where computerId = {0} order by name", computerId), ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                Feature feature = new Feature(dr);

                featureList.Add(feature);
            }

            return featureList;
        }

        /// <summary>
        /// Provides a dictionary of feature lists for all optional features keyed on computer id.
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, List<Feature>> GetOptionalFeaturesForComputerIdDict()
        {
            Dictionary<int, List<Feature>> returnDict = new Dictionary<int, List<Feature>>();
            DataTable dt = new DataTable();
            db.GetDataTable(string.Format("select * from featuresOptional order by name"), ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                Feature feature = new Feature(dr);
                int computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                // Same grouping as the server-features dictionary; computers with no optional
                // features get no key.
                if (!returnDict.ContainsKey(computerId))
                {
                    returnDict.Add(computerId, new List<Feature>());
                }
                returnDict[computerId].Add(feature);
            }

            return returnDict;
        }

        /// <summary>
        /// Provides a list of features (type optional) for the provided computer Id
        /// </summary>
        /// <param name="computerId"></param>
        /// <returns></returns>
        public List<Feature> GetOptionalFeaturesForComputerId(int computerId)
        {
            List<Feature> featureList = new List<Feature>();

            DataTable dt = new DataTable();
            db.GetDataTable(string.Format("select * from featuresOptional where computerId = {0} order by name", computerId), ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                Feature feature = new Feature(dr);

                featureList.Add(feature);
            }

            return featureList;
        }

        /// <summary>
        /// Provides a list of server roles for the provided computer Id
        /// </summary>
        /// <param name="computerId"></param>
        /// <returns></returns>
        public List<Feature> GetRolesForComputerId(int computerId)
        {
            List<Feature> featureList = new List<Feature>();

            DataTable dt = new DataTable();
            // Roles come from serverManagerDeploymentTasks rows with featureType 0, and each
            // Feature gets only its Name.
            db.GetDataTable("select * from serverManagerDeploymentTasks where featureType=0 and computerId = " + computerId, ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                string displayName = SQLiteDatabase.GetStringFromDataRow(dr, "displayName");
                Feature feature = new Feature { Name = displayName };
                featureList.Add(feature);
            }

            // The fallback runs only when the deployment-task query returned nothing for this
            // computer.
            if (featureList.Count == 0)
            {
                // Only featuresServer rows whose featureId is in this fixed list are returned by
                // the fallback.
                List<int> roles = new List<int> { 6, 10, 3, 8, 18, 322, 7, 2, 49, 16, 14, 11, 41, 19, 17, 447, 468, 481 };

                dt = new DataTable();
                db.GetDataTable("select * from featuresServer where computerId = " + computerId, ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    // Each row has its own try, so a row whose featureId read or Feature
                    // construction throws is skipped while the rest are still checked.
                    try
                    {
                        int featureId = SQLiteDatabase.GetIntFromDataRow(dr, "featureId");
                        Feature feature = new Feature(dr);

                        if (roles.Contains(featureId))
                        {
                            featureList.Add(feature);
                        }
                    }
                    catch (Exception ex) { }
                }
            }
            return featureList;
        }

        /// <summary>
        /// used when dnd services dnr returns a list of security tools as "installed" to pass in what was installed,
        /// </summary>
        public void GetEndpointSoftware(int computerId,
            ref List<SecurityCenter> avList,
            ref List<SecurityCenter> asList,
            ref List<SecurityCenter> fwList,
            ref List<SecurityCenter> buList, string[] savedServices = null)
        {
            //only do this once per card.  return all the values each time after the first visit in the caches
            if (computerIdcacheAvListDict.ContainsKey(computerId) &&
                computerIdcacheAsListDict.ContainsKey(computerId) &&
                computerIdcacheFwListDict.ContainsKey(computerId) &&
                computerIdcacheBuListDict.ContainsKey(computerId))
            {
                // A cache hit needs the id in all four dictionaries. The ref parameters are then
                // set to the same list instances stored earlier, so any change a caller makes to
                // them appears on later calls.
                avList = computerIdcacheAvListDict[computerId];
                asList = computerIdcacheAsListDict[computerId];
                fwList = computerIdcacheFwListDict[computerId];
                buList = computerIdcacheBuListDict[computerId];
            }
            else
            {
                //invariant across card, so no need to search each time, just once

                GetEndpointSoftware(computerId, ref avList, ref asList, ref fwList, ref buList,
                    (Dictionary<string, List<SecurityCenter>>)null, (SortedDictionary<string, ServiceProduct>)null, savedServices);
                // Stores the lists filled by the overload, which gets null for the product and
                // service dictionaries. savedServices therefore affects only the first call for
                // each computerId; later calls return the cached lists whatever savedServices they
                // pass.
                computerIdcacheAvListDict[computerId] = avList;
                computerIdcacheAsListDict[computerId] = asList;
                computerIdcacheFwListDict[computerId] = fwList;
                computerIdcacheBuListDict[computerId] = buList;

            }

        }
    }
}
