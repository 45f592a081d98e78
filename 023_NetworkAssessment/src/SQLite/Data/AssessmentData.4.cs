/*
 * Reads stored assessment results from the SQLite database through the shared db helper and turns
 * them into report-ready collections. Most of these are SortedDictionary maps from a domain label
 * to a list of server, printer or share objects. Most methods run one main query and then a
 * follow-up query per row, or per new id, against computers or scanRecords. Domain ids are
 * resolved through GetDomainName, so each entry lands under an upper-cased domain name or the
 * NO_DOMAIN_KEY/OTHER_KEY fallback. The grouping loops depend on their ORDER BY clause to spot a
 * change of scanRecordId or computerId and build one object per group.
 */
using NetworkAssessment.linux;
using NetworkAssessment.SQLite.Data.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace NetworkAssessment.SQLite.Data
{
	public partial class AssessmentData : IDisposable
    {
        #region Web Servers

        /// <summary>
        /// Returns the webServerType of the first matching scan record, or "" when no row matches.
        /// The id is an int, so the concatenated SQL holds only a numeric literal.
        /// </summary>
        public string GetWebServerTypeByScanRecordId(int id) {
			string ret = "";

			DataTable dt = new DataTable();
			// The select names a single column, so reading the first row by column name is enough.
			db.GetDataTable("select webServerType from scanRecords where id = " + id.ToString(), ref dt);
			if (dt.Rows.Count > 0) {
				ret = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "webServerType");
			}

			return ret;
		}

		/// <summary>
		/// Merges three sources into one domain-keyed map: listening ports 80/443/8080 from scan
		/// records, then the Linux and Mac web server tables when they exist.
		/// useNoDomainKeyWhenDomainNameEmpty only reaches the Linux and Mac entries through
		/// GetDomainNameForComputerId. Scan-record entries take their key from GetComputersDomain
		/// instead.
		/// </summary>
		public SortedDictionary<string, List<SqlWebServer>> GetWebServers(bool useNoDomainKeyWhenDomainNameEmpty)
		{
            DataTable dt = new DataTable();
			// The port column is compared as text. Ordering by scanRecordId is what lets the loop
			// below gather every port of one record into a single SqlWebServer.
			db.GetDataTable("select scanRecordId, port from listeningPorts where port = '80' OR port = '443' OR port = '8080' order by scanRecordId, port", ref dt);

			SortedDictionary<string, List<SqlWebServer>> ret = new SortedDictionary<string, List<SqlWebServer>>();

			// Tracks the record id of the SqlWebServer currently receiving ports. sql is reused
			// across iterations so later rows of the same record append to it.
			string scanRecordId = "";
			SqlWebServer sql = null;

			foreach (DataRow row in dt.Rows) {
				string newScanRecordId = SQLiteDatabase.GetStringFromDataRow(row, 0);
				string port = SQLiteDatabase.GetStringFromDataRow(row, 1);
                
				// A new scanRecordId starts a new entry. If the scan record row is missing,
				// continue skips the port and leaves scanRecordId unchanged, so every further port
				// row of that record queries again and is skipped too.
				if (newScanRecordId != scanRecordId) {
					DataTable dt2 = new DataTable();
					db.GetDataTable("select ip, hostname, webServerType from scanRecords where id = " + newScanRecordId, ref dt2);
					if (dt2.Rows.Count < 1) {
						continue;
					}
					sql = new SqlWebServer();
					sql.ip = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], 0);
					sql.hostname = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], 1);
					sql.serverType = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], 2);
					// A hostname equal to the IP counts as no hostname, so a computer name is
					// looked up by IP instead.
					if (sql.ip == sql.hostname) sql.hostname = "";
					if (sql.hostname == "") sql.hostname = GetComputersNameByIp(sql.ip);
                    // The domain key is resolved once per scan record, and a list is created the
                    // first time a key appears.
                    string domainName = GetComputersDomain(sql.hostname, sql.ip);
                    if (!ret.ContainsKey(domainName))
                    {
                        List<SqlWebServer> temp = new List<SqlWebServer>();
                        ret.Add(domainName, temp);
                    }
                    ret[domainName].Add(sql);

                    // Set only after a successful lookup, so ports of a record whose scan row was
                    // missing never attach to the previous entry.
                    scanRecordId = newScanRecordId;
				}
				// Ports accumulate in query order. Starting from an empty portStr, rows 80 then
				// 443 for the same record give "80/TCP, 443/TCP".
				if (sql.portStr == "") sql.portStr = port + "/TCP";
				else sql.portStr = sql.portStr + ", " + port + "/TCP";
			}

            // Linux web servers section
            if (HasLinuxDataTables())
            {
                // Each linuxWebServers row becomes its own entry joined to its computer. Unlike
                // the scan-record entries, ports are copied exactly as stored, with no "/TCP"
                // suffix and no merging.
                var query = "select lws.serviceName, lws.ports, c.ipAddresses, c.Name, c.id from linuxWebServers as lws join computers as c on lws.computerId = c.id";
                DataTable linuxDt = new DataTable();
                db.GetDataTable(query, ref linuxDt);

                foreach (DataRow row in linuxDt.Rows)
                {
                    string serviceName = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    string ports = SQLiteDatabase.GetStringFromDataRow(row, 1);
                    string ipList = SQLiteDatabase.GetStringFromDataRow(row, 2);
                    string computerName = SQLiteDatabase.GetStringFromDataRow(row, 3);
                    int computerId = SQLiteDatabase.GetIntFromDataRow(row, 4);

                    sql = new SqlWebServer();
                    sql.serverType = serviceName;
                    sql.ip = ipList.Split(',').FirstOrDefault()?.Trim();
                    sql.hostname = computerName;
                    sql.portStr = ports;

                    // The key comes from the computer's domain id rather than from the hostname
                    // and IP used for scan records.
                    string domainName = GetDomainNameForComputerId(computerId, useNoDomainKeyWhenDomainNameEmpty);
                    if (!ret.ContainsKey(domainName))
                    {
                        List<SqlWebServer> temp = new List<SqlWebServer>();
                        ret.Add(domainName, temp);
                    }
                    ret[domainName].Add(sql);
                }
            }

            // Mirrors the Linux block for macWebServers: one entry per row, the first listed IP,
            // and the same domain keying.
            if (HasMacDataTables())
            {
                var query = "select ws.serviceName, ws.ports, c.ipAddresses, c.Name, c.id from macWebServers as ws join computers as c on ws.computerId = c.id";
                DataTable macDt = new DataTable();
                db.GetDataTable(query, ref macDt);

                foreach (DataRow row in macDt.Rows)
                {
                    sql = new SqlWebServer();
                    sql.serverType = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    sql.hostname = SQLiteDatabase.GetStringFromDataRow(row, 3);
                    sql.portStr = SQLiteDatabase.GetStringFromDataRow(row, 1);
                    string ipAddresses = SQLiteDatabase.GetStringFromDataRow(row, 2);
                    sql.ip = ipAddresses.Split(',').FirstOrDefault()?.Trim();

                    int computerId = SQLiteDatabase.GetIntFromDataRow(row, 4);
                    string domainName = GetDomainNameForComputerId(computerId, useNoDomainKeyWhenDomainNameEmpty);

                    if (!ret.ContainsKey(domainName))
                    {
                        List<SqlWebServer> temp = new List<SqlWebServer>();
                        ret.Add(domainName, temp);
                    }
                    ret[domainName].Add(sql);
                }
            }

            return ret;
        }

      
        #endregion Web Servers

        #region domains

        /// <summary>
        /// Scans GetDomains on every call and compares each domain id, as a string, with domainId.
        /// A match returns the upper-cased name. Otherwise the result is OTHER_KEY when
        /// renameNoDomainToOther is set, else NO_DOMAIN_KEY. For example, the "-1" passed by
        /// callers for unknown computers normally falls through to NO_DOMAIN_KEY.
        /// </summary>
        public string GetDomainName(string domainId, bool renameNoDomainToOther = false)
        {
            List<SqlDomain> domains = GetDomains();
            foreach (SqlDomain domain in domains)
            {
                if ((domain.id.ToString() ?? "") == domainId) return domain.name.ToUpper();
            }
            if (renameNoDomainToOther)
            {
                return OTHER_KEY;
            }
            else return NO_DOMAIN_KEY;
        }

        /// <summary>
        /// Same matching and fallback as GetDomainName, but it iterates GetDomainsCached instead of
        /// GetDomains.
        /// </summary>
        public string GetDomainNameCached(string domainId, bool renameNoDomainToOther = false)
        {
            foreach (SqlDomain domain in GetDomainsCached())
            {
                if ((domain.id.ToString() ?? "") == domainId) return domain.name.ToUpper();
            }
            if (renameNoDomainToOther)
            {
                return OTHER_KEY;
            }
            else return NO_DOMAIN_KEY;
        }

        /// <summary>
        /// Matches the integer id directly and returns the upper-cased ShortName, with the same
        /// OTHER_KEY/NO_DOMAIN_KEY fallback.
        /// </summary>
        public string GetDomainShortName(int domainId, bool renameNoDomainToOther)
        {
            foreach (SqlDomain domain in GetDomains())
            {
                if (domain.id == domainId) return domain.ShortName.ToUpper();
            }
            if (renameNoDomainToOther)
            {
                return OTHER_KEY;
            }
            else return NO_DOMAIN_KEY;
        }

        /// <summary>
        /// Matches by name case-insensitively. A null, empty or whitespace name skips the search
        /// and goes straight to the fallback key.
        /// </summary>
        public string GetDomainShortName(string domainName, bool renameNoDomainToOther)
        {
            if (!string.IsNullOrWhiteSpace(domainName))
            {
                foreach (SqlDomain domain in GetDomains())
                {
                    if (domain.Name.ToLower() == domainName.ToLower()) return domain.ShortName.ToUpper();
                }
            }
            if (renameNoDomainToOther)
            {
                return OTHER_KEY;
            }
            else return NO_DOMAIN_KEY;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive. The loop does not stop at a match, so if
        /// several domains share a name the last one's id is returned. The result is -1 when none
        /// match.
        /// </summary>
        public int GetDomainId(string domainName)
        {
            int ret = -1;
            foreach (SqlDomain domain in GetDomains())
            {
                if(domain.Name == domainName) ret = domain.id;
            }
            return ret;
        }
        #endregion domains

        #region ipaddresses

        public string GetV4IpFromComputer(string computerName)
        {
            DataTable dt = new DataTable();
            string ipList = "";

            db.GetStringFromDatabase("computers", "ipAddresses", "name like '" + (computerName ?? "").Replace("'", "''") + "'", ref ipList);
            if (ipList != "")
            {
                foreach (string ip in ipList.Split(','))
                {
                    if (ip.Contains(".")) return ip;
                }
            }
            return "";
        }

        #endregion ipaddresses
      
        #region TimeServer
        /// <summary>
        /// Groups time servers by domain name. An address containing ':' is treated as IPv6 and
        /// replaced by the computer's IPv4 address when one is found; otherwise it is kept
        /// unchanged.
        /// </summary>
        public SortedDictionary<string, List<TimeServer>> GetTimeServers(bool renameNoDomainToOther)
        {
            DataTable dt = new DataTable();
            db.GetDataTable("select domainId, name, ip from timeServers", ref dt);

            SortedDictionary<string, List<TimeServer>> ret = new SortedDictionary<string, List<TimeServer>>();
            foreach (DataRow row in dt.Rows)
            {
                TimeServer timeServer = new TimeServer(row);
                string domainId = SQLiteDatabase.GetStringFromDataRow(row, 0);

                if (timeServer.Ipaddress.Contains(":"))
                {
                    string v4Ip = GetV4IpFromComputer(timeServer.Name);
                    if (v4Ip != "") timeServer.Ipaddress = v4Ip;
                }

                // Column 0 of each row is the domainId, and it is resolved to the map key through
                // GetDomainName.
                string domainIdString = GetDomainName(domainId, renameNoDomainToOther);

                if (!ret.ContainsKey(domainIdString))
                {
                    List<TimeServer> temp = new List<TimeServer>();
                    ret.Add(domainIdString, temp);
                }
                ret[domainIdString].Add(timeServer);
            }
            return ret;
        }
        #endregion TimeServer

        #region Exchange

        /// <summary>
        /// With onlyOnPremise set, this delegates entirely to GetRealExchangeServers. Otherwise
        /// every exchangeServers row is grouped by domain.
        /// </summary>
        public SortedDictionary<string, List<ExchangeServer>> GetExchangeServers(bool renameNoDomainToOther = false, bool onlyOnPremise = false)
		{
			if (onlyOnPremise)
				return GetRealExchangeServers(renameNoDomainToOther);
			DataTable dt = new DataTable();
			db.GetDataTable("select domainId, name, version from exchangeServers", ref dt);

			SortedDictionary<string, List<ExchangeServer>> ret = new SortedDictionary<string, List<ExchangeServer>>();
			foreach (DataRow row in dt.Rows)
			{
                ExchangeServer server = new ExchangeServer(row);
				string domainId = SQLiteDatabase.GetStringFromDataRow(row, 0);
				
				string domainIdString = GetDomainName(domainId, renameNoDomainToOther);

				if (!ret.ContainsKey(domainIdString))
				{
					List<ExchangeServer> temp = new List<ExchangeServer>();
					ret.Add(domainIdString, temp);
				}
				ret[domainIdString].Add(server);
			}
			return ret;
		}

        /// <summary>
        /// The inner join keeps only Exchange servers whose name also appears in the computers
        /// table. The aliases keep the column names and order of the plain query, so
        /// ExchangeServer(row) and column 0 read the same way.
        /// </summary>
        public SortedDictionary<string, List<ExchangeServer>> GetRealExchangeServers(bool renameNoDomainToOther)
        {

            DataTable dt = new DataTable();
            db.GetDataTable("select exchangeServers.domainId as domainId, exchangeServers.name as name, exchangeServers.version as version from exchangeServers inner join computers on computers.name=exchangeServers.name", ref dt);

            SortedDictionary<string, List<ExchangeServer>> ret = new SortedDictionary<string, List<ExchangeServer>>();
            foreach (DataRow row in dt.Rows)
            {
                ExchangeServer server = new ExchangeServer(row);
                string domainId = SQLiteDatabase.GetStringFromDataRow(row, 0);

                string domainIdString = GetDomainName(domainId, renameNoDomainToOther);

                if (!ret.ContainsKey(domainIdString))
                {
                    List<ExchangeServer> temp = new List<ExchangeServer>();
                    ret.Add(domainIdString, temp);
                }
                ret[domainIdString].Add(server);
            }
            return ret;
        }


        #endregion Exchange

        /// <summary>
        /// Builds one Dhcp entry per dhcpServers row, with its event log rows attached. select * is
        /// read by position: 0 is the id, 1 the name, 2 the IP. The code therefore depends on the
        /// table's column order.
        /// </summary>
        public List<Dhcp> GetDhcpServers()
        {

            DataTable dt = new DataTable();
            db.GetDataTable("select * from dhcpServers", ref dt);

            List<Dhcp> ret = new List<Dhcp>();
            foreach (DataRow row in dt.Rows)
            {
                Dhcp d = new Dhcp();
                int id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                d.Name = SQLiteDatabase.GetStringFromDataRow(row, 1);
                d.Ip = SQLiteDatabase.GetStringFromDataRow(row, 2);
                // An empty stored IP is filled from the computers table, looked up by the server's
                // short name, and can still end up "" when nothing matches.
                if (d.Ip == "")
                {
                    string shortName = Utility.GetComputerShortName(d.Name);
                    d.Ip = GetV4IpFromComputer(shortName); 
                }

                DataTable dt2 = new DataTable();
                // Event rows are also read by position, columns 2 to 8. Columns 0 and 1 are not
                // read.
                db.GetDataTable("select * from dhcpServerEventLogs where dhcpServerId = " + id.ToString(), ref dt2);
                foreach (DataRow row2 in dt2.Rows) {
                    Event e = new Event();
                    e.Type = SQLiteDatabase.GetStringFromDataRow(row2, 2);
                    e.Date = SQLiteDatabase.GetStringFromDataRow(row2, 3);
                    e.Time = SQLiteDatabase.GetStringFromDataRow(row2, 4);
                    e.Source = SQLiteDatabase.GetStringFromDataRow(row2, 5);
                    e.Eventid = SQLiteDatabase.GetStringFromDataRow(row2, 6);
                    e.Message = SQLiteDatabase.GetStringFromDataRow(row2, 7);
                    e.Count = SQLiteDatabase.GetStringFromDataRow(row2, 8);
                    d.EventlogEntries.Add(e);
                }

                ret.Add(d);
            }
            return ret;
        }

        /// <summary>
        /// Wraps every natTest row in a NatTest with no filtering or grouping.
        /// </summary>
        public List<NatTest> GetNatTests()
        {

            DataTable dt = new DataTable();
            db.GetDataTable("select * from natTest", ref dt);

            List<NatTest> ret = new List<NatTest>();
            foreach (DataRow row in dt.Rows)
            {
                NatTest nat = new NatTest(row);
                ret.Add(nat);
            }
            return ret;
        }


		#region Hyper V
		/// <summary>
		/// Returns Hyper-V hosts grouped by domain, each carrying its guest rows. The inner join
		/// ties each guest to its host computer. The left join picks up ipAddresses from a computer
		/// in the host's domain whose name equals the guest's elementName; the value is null when
		/// none matches.
		/// </summary>
		public SortedDictionary<string, List<SqlHyperVServer>> GetHyperVServers(bool renameNoDomainToOther = false) {

			// sort by computer id first in case domains in arbitrary order in database
            DataTable dt = new DataTable();
            db.GetDataTable("select g.computerId as computerId, g.elementName as elementName, g.guestOperatingSystem as guestOperatingSystem," +
				"g.notes as notes, g.enabledState as enabledState,c.ipAddresses as ipAddresses " +
				" from hypervGuests as g " +
                " inner join computers as hostc on hostc.id=g.computerid " +
				" left join computers as c on (c.domainid = hostc.domainid and c.name = g.elementname) " + 
				" order by computerId", ref dt);

			SortedDictionary<string, List<SqlHyperVServer>> ret = new SortedDictionary<string, List<SqlHyperVServer>>();

			string computerId = "";
			SqlHyperVServer server = null;
			string domainIdString = "";
			List<SqlHyperVServer> temp = null;
			
			// Rows arrive ordered by computerId, so a change of id means a new host. All following
			// rows with that id are appended to the same SqlHyperVServer.
			foreach (DataRow row in dt.Rows) {
				string newComputerId = SQLiteDatabase.GetStringFromDataRow(row, 0);

				if (computerId != newComputerId) {

					DataTable dt2 = new DataTable();
					db.GetDataTable("select * from computers where id = " + newComputerId, ref dt2);
					// A host id with no computers row is skipped without updating computerId, so
					// each remaining guest row of that host repeats the lookup and is skipped as
					// well.
					if (dt2.Rows.Count < 1) {
						continue;
					}

					string domainId = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], "domainId");
					string name = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], "name");
					domainIdString = GetDomainName(domainId, renameNoDomainToOther);
					string os = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], "os");
					string osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], "osVersionFromRegistry");
					string osCaption = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], "caption");
					string osReleaseId = "";
					// These reads sit inside try blocks so that a missing column leaves "" instead
					// of aborting the report. displayVersion is read from the guest row, not from
					// the computer row.
					try {
						osReleaseId = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], "osReleaseId");
					} catch (Exception) {
					}
					string displayVersion = "";
					try {
						displayVersion = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
					} catch (Exception) {
					}

					server = new SqlHyperVServer();
					server.name = name;
					server.os = GetBestComputerOs(os, osVersionFromRegistry, osCaption, osReleaseId, displayVersion);
					// The id string from the query is converted back to an int for the server
					// object.
					server.ComputerId = Convert.ToInt32(newComputerId);
					if (!ret.ContainsKey(domainIdString)) {
						temp = new List<SqlHyperVServer>();
						ret.Add(domainIdString, temp);
					}
					ret[domainIdString].Add(server);
					computerId = newComputerId;
				}
				
				// Only rows whose host lookup succeeded get here, and each is appended to the host
				// built for its computerId.
				server.hypervGuestRows.Add(row);
			}

			// sort the client machine rows associated with each hyperv server
			SqlHyperVGuestComparer comparer = new SqlHyperVGuestComparer();
			// After grouping, each host's guest rows are sorted in place with
			// SqlHyperVGuestComparer.
			foreach (KeyValuePair<string, List<SqlHyperVServer>> kvp in ret) {
				foreach (SqlHyperVServer currentServer in kvp.Value) currentServer.hypervGuestRows.Sort(comparer);
			}

			return ret;
		}

		/// <summary>
		/// Maps a Hyper-V enabledState code, passed as a string, to a display label. Any code not
		/// listed, such as "4", returns "Unknown".
		/// </summary>
		public static string HyperVGetStateString(string code) {
            switch (code)
            {
                case "2": return "Running";
                case "3": return "Off";
                case "6": return "Saved";
                case "32768": return "Paused";
                case "32769": return "Suspended";
                case "32770": return "Starting";
                case "32771": return "Snapshotting";
                case "32773": return "Saving";
                case "32774": return "Stopping";
                case "32776": return "Pausing";
                case "32777": return "Resuming";
                default: return "Unknown";
            }
        }

		#endregion

		#region Printers
		/// <summary>
		/// -1 means no computer filter, which also enables the SNMP and Active Directory sections
		/// of the main overload.
		/// </summary>
		public SortedDictionary<string, List<SqlPrinter>> GetPrinters(bool renameNoDomainToOther = false, bool filterOutWindowsPrinters = true)
		{
			return GetPrinters(-1, renameNoDomainToOther, filterOutWindowsPrinters);
		}

		/// <summary>
		/// The fragment starts with AND so it can be appended straight after an existing WHERE
		/// condition. Each term drops printer names containing the given text. The same fragment is
		/// appended in GetSharedPrinters.
		/// </summary>
		private const string WindowsPrintersFilter =
				"AND name not like '%xps%' AND name not like '%document image%' AND name not like '%snagit%' AND name not like '%fax%' " +
				"AND name not like '%(redirect%' AND name not like '%onenote%' AND name not like '%quickbooks%' AND name not like '%adobe%' " +
				"AND name not like '%pdf%' AND name not like '%document writer%' AND name not like '%zan image%' ";

		/// <summary>
		/// Combines up to three sources, each marked by a key suffix: WMI printers per computer,
		/// "Networked (from SNMP)" printers, and Active Directory printers. A computerId of 0 or
		/// more limits the result to that computer's WMI printers. The index makes the per-computer
		/// tcpIpPrinterPorts lookups below efficient.
		/// </summary>
		public SortedDictionary<string, List<SqlPrinter>> GetPrinters(int computerId, bool renameNoDomainToOther = false, bool filterOutWindowsPrinters = true)
		{
            _databaseHelper.CreateIndexIfNotExists("tcpIpPrinterPorts",new[] {"computerId"});

			SortedDictionary<string, List<SqlPrinter>> ret = new SortedDictionary<string, List<SqlPrinter>>();

			DataTable dt = new DataTable();
			// Exclude PDF, XPS, Image, Snag It, blank FAX, with FAX but also adobe, snagit, blank fax, or letters with no vowels since there are some print tos that render as unreadable names
			// Exclude OneNote

            string queryString = "SELECT computerId, name, portName, location, comment from printers where computerId != -1 " + (filterOutWindowsPrinters ? WindowsPrintersFilter : "");

            if (computerId >= 0)
			{
				queryString += " and computerId = " + computerId.ToString() + " ";
			}

			// Ordering by computerId lets the TCP port list below be reloaded only when the
			// computer changes.
			queryString += " order by computerId ";

			// Any exception in the WMI section is swallowed. Printers added before the failure
			// stay in the map, and the SNMP and Active Directory sections still run.
			try
			{
				String result = db.GetDataTable(queryString, ref dt);

				int lastCID = -1;
				List<string> usedPorts = new List<string>();
				foreach (DataRow row in dt.Rows)
				{
					int CIDNow = SQLiteDatabase.GetIntFromDataRow(row, 0);
					if (CIDNow != lastCID)
					{
						lastCID = CIDNow;
						// Loads the names of that computer's TCP/IP printer ports once per
						// computer.
						usedPorts = db.GetList("SELECT name from tcpIpPrinterPorts where computerId = " + CIDNow.ToString());
					}

					// A printer whose portName matches one of those TCP/IP port names for the same
					// computer is skipped.
					string portName = SQLiteDatabase.GetStringFromDataRow(row, 2);
					// exclude printers that share a port with a TCP port
					if (usedPorts.Contains(portName)) continue;

					SqlPrinter sqlPrinter = new SqlPrinter();
					sqlPrinter.name = SQLiteDatabase.GetStringFromDataRow(row, 1);

					sqlPrinter.location = SQLiteDatabase.GetStringFromDataRow(row, 3);
					sqlPrinter.comment = SQLiteDatabase.GetStringFromDataRow(row, 4);


					DataTable dt1 = new DataTable();
					result = db.GetDataTable("SELECT domainId, name, ipAddresses from computers where id = " + CIDNow.ToString() + " order by name", ref dt1);
					// Stays "-1" when the computer row is missing. The key then falls back to
					// NO_DOMAIN_KEY or OTHER_KEY, and accessedFrom and ip keep their defaults.
					string domainId = "-1";
					if (dt1.Rows.Count > 0)
					{
						domainId = SQLiteDatabase.GetStringFromDataRow(dt1.Rows[0], 0);
						sqlPrinter.accessedFrom = SQLiteDatabase.GetStringFromDataRow(dt1.Rows[0], 1);
						sqlPrinter.ip = SQLiteDatabase.GetStringFromDataRow(dt1.Rows[0], 2);
					}

                    // A suffix separates keys by source. For example, domain CORP gives "CORP
                    // (from WMI)", which sorts apart from "CORP (from Active Directory)".
                    string domainIdString = GetDomainName(domainId, renameNoDomainToOther) + " (from WMI)";

					if ( !ret.ContainsKey(domainIdString))
					{
						List<SqlPrinter> temp = new List<SqlPrinter>();
						ret.Add(domainIdString, temp);
					}

                    // The computer's stored address list is reduced to IPv4 addresses through
                    // GetOnlyIpV4Addresses before the printer is stored.
                    sqlPrinter.ip = GetOnlyIpV4Addresses(sqlPrinter.ip);

                    ret[domainIdString].Add(sqlPrinter);
				}

			}
			catch
			{

			}

			// only add the following network printers if not looking for printers for a particular computer
			if (computerId < 0)
			{
				// get list of network printers
				dt.Clear();
				// Network printers are those tied to a scan record rather than to a computer.
				db.GetDataTable("select id, scanRecordId, name, server, comment from printers where scanRecordId != -1", ref dt);
				// The SNMP key is added whenever rows exist. Rows whose scan record is missing are
				// skipped, so the list under that key can still end up empty.
				if (dt.Rows.Count > 0)
				{
					List<SqlPrinter> temp = new List<SqlPrinter>();
					// these won't have domains attached since only get this info from SNMP, so just add them as a block
					ret.Add("Networked (from SNMP)", temp);

					foreach (DataRow row in dt.Rows)
					{
						string printerId = SQLiteDatabase.GetStringFromDataRow(row, 0);
						string scanRecordId = SQLiteDatabase.GetStringFromDataRow(row, 1);

						SqlPrinter printer = new SqlPrinter();
						printer.name = SQLiteDatabase.GetStringFromDataRow(row, 2);

						// get scan record from id
						DataTable dt2 = new DataTable();
						String result = db.GetDataTable("select ip, hostname, sysDescr from scanRecords where id = " + scanRecordId, ref dt2);
						if (dt2.Rows.Count < 1)
						{
							continue;
						}
						printer.ip = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], 0);
						printer.hostname = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], 1);
						printer.description = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], 2);
						dt2 = new DataTable();
						// The printer's alerts are loaded next, and empty alert strings are
						// dropped.
						db.GetDataTable("select alert from printerAlerts where printerId = " + printerId, ref dt2);
						foreach (DataRow row2 in dt2.Rows)
						{
							string alert = SQLiteDatabase.GetStringFromDataRow(row2, 0);
							if (alert != "") printer.alerts.Add(alert);
						}

						temp.Add(printer);
					}
				}

				dt.Clear();

				// get list of domain printers
				db.GetDataTable("select id, domainId, name, server, comment, location from printers where " + GetWhereClauseDomainIdNOTEQUALSNegativeOne() + " order by name COLLATE NOCASE", ref dt);
				// Domain printers come back sorted by name, case-insensitively, so each domain's
				// list is in name order.
				if (dt.Rows.Count > 0)
				{
					foreach (DataRow row in dt.Rows)
					{
						string printerId = SQLiteDatabase.GetStringFromDataRow(row, 0);
						string domainId = SQLiteDatabase.GetStringFromDataRow(row, 1);

						// The key gets an "(from Active Directory)" suffix, keeping these entries
						// apart from the WMI entries of the same domain.
						string domainIdString = GetDomainName(domainId, renameNoDomainToOther).ToUpper();
                        domainIdString += " (from Active Directory)";

						SqlPrinter printer = new SqlPrinter();
						printer.name = SQLiteDatabase.GetStringFromDataRow(row, 2);
						printer.accessedFrom = SQLiteDatabase.GetStringFromDataRow(row, 3);
						printer.comment = SQLiteDatabase.GetStringFromDataRow(row, 4);
						printer.location = SQLiteDatabase.GetStringFromDataRow(row, 5);
						// The IP is resolved from the print server name within the printer's own
						// domain.
						printer.ip = GetIpFromComputerInDomain(printer.accessedFrom, domainId);

						if (!ret.ContainsKey(domainIdString))
						{
							List<SqlPrinter> temp = new List<SqlPrinter>();
							ret.Add(domainIdString, temp);
						}

						ret[domainIdString].Add(printer);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Collects the distinct, non-empty scan-record IPs of network printers in query order. Any
		/// exception is swallowed, and the addresses gathered so far are returned.
		/// </summary>
		public List<string> GetNetworkPrinterIpAddresses()
		{
			List<string> ret = new List<string>();
			DataTable dt = new DataTable();

			try
			{
				// get list of network printers
				dt.Clear();
				db.GetDataTable("select scanRecordId from printers where scanRecordId != -1", ref dt);
				if (dt.Rows.Count > 0)
				{
					foreach (DataRow row in dt.Rows)
					{
						string scanRecordId = SQLiteDatabase.GetStringFromDataRow(row, 0);

						// get scan record from id
						DataTable dt2 = new DataTable();
						String result = db.GetDataTable("select ip from scanRecords where id = " + scanRecordId, ref dt2);
						if (dt2.Rows.Count < 1)
						{
							continue;
						}

						string ip = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], 0);
						// Duplicates are removed with List.Contains, so two printers on one
						// address yield a single entry.
						if (ip != "" && !ret.Contains(ip)) ret.Add(ip);
					}
				}
			}
			catch
			{

			}

			return ret;
		}

		#endregion

		#region Shared Printers

		/// <summary>
		/// Groups printer shares by their host's domain, with each share's trustees attached. The
		/// Windows name filter is off by default here, unlike in GetPrinters. The index on
		/// sharesTrustees.shareId makes the per-share trustee query efficient.
		/// </summary>
		public SortedDictionary<string, List<SqlShare>> GetSharedPrinters(bool renameNoDomainToOther = false, bool filterOutWindowsPrinters = false)
		{
			_databaseHelper.CreateIndexIfNotExists("sharesTrustees", new[] {"shareId"}); 
			SortedDictionary<string, List<SqlShare>> ret = new SortedDictionary<string, List<SqlShare>>();

			DataTable dt = new DataTable();

			try
			{
				// Shares are selected with type like 'printer', which matches the type regardless
				// of letter case for ASCII text.
				string result = db.GetDataTable("select id, computerId, name, path from shares where type like 'printer' " + (filterOutWindowsPrinters ? WindowsPrintersFilter : ""), ref dt);
				foreach (DataRow rowShare in dt.Rows)
				{
					SqlShare sqlShare = new SqlShare();
					string shareId = SQLiteDatabase.GetStringFromDataRow(rowShare, 0);
					string computerId = SQLiteDatabase.GetStringFromDataRow(rowShare, 1);

					sqlShare.name = SQLiteDatabase.GetStringFromDataRow(rowShare, 2);
					sqlShare.path = SQLiteDatabase.GetStringFromDataRow(rowShare, 3);

					DataTable dt1 = new DataTable();
					result = db.GetDataTable("SELECT domainId from computers where id = " + computerId, ref dt1);
					// Stays "-1" when the share's computer is missing, so the share is filed under
					// the fallback domain key.
					string domainId = "-1";
					if (dt1.Rows.Count > 0) domainId = SQLiteDatabase.GetStringFromDataRow(dt1.Rows[0], 0);

                    string domainIdString = GetDomainName(domainId, renameNoDomainToOther) + " (from Shares)";

                    if (!ret.ContainsKey(domainIdString))
					{
						List<SqlShare> temp = new List<SqlShare>();
						ret.Add(domainIdString, temp);
					}

					dt1.Clear();
					result = db.GetDataTable("SELECT name, accessMask, aceType from sharesTrustees where shareId = " + shareId, ref dt1);
					foreach (DataRow rowTrustee in dt1.Rows)
					{
						Trustee trustee = new Trustee();
						trustee.Name = SQLiteDatabase.GetStringFromDataRow(rowTrustee, 0);
						trustee.AccessMask = SQLiteDatabase.GetStringFromDataRow(rowTrustee, 1);
						trustee.AceType = SQLiteDatabase.GetStringFromDataRow(rowTrustee, 2);
						sqlShare.trusteeList.Add(trustee);
					}

                    // The share is added only after its trustees are loaded. An exception anywhere
                    // in the loop stops the whole method and returns what was gathered so far.
                    ret[domainIdString].Add(sqlShare);
                }
			}
			catch
			{

			}

			return ret;
		}

	
		#endregion Shared Printers

		/// <summary>
		/// -1 returns databases for every computer; any other value filters by computerId. isActive
		/// is stored as text and lower-cased before comparing, so "True" and "TRUE" both count as
		/// true and anything else counts as false.
		/// </summary>
		public List<LinuxDatabase> GetLinuxDatabases(int computerId = -1)
		{
			DataTable dt = new DataTable();
			var retVal = new List<LinuxDatabase>();
			var query = $"select * from linuxDatabases";
			if(computerId != -1)
			{
				query = $"select * from linuxDatabases where computerId = {computerId}";
			}
			db.GetDataTable(query, ref dt);
			foreach(DataRow row in dt.Rows)
			{
				var linuxDatabase = new LinuxDatabase();
				linuxDatabase.DatabaseName = SQLiteDatabase.GetStringFromDataRow(row, "databaseName");
				linuxDatabase.Version = SQLiteDatabase.GetStringFromDataRow(row, "version");
				linuxDatabase.IsActive = SQLiteDatabase.GetStringFromDataRow(row, "isActive").ToLowerInvariant().Equals("true");
				retVal.Add(linuxDatabase);
			}
			return retVal;
		}

		/// <summary>
		/// Uses the same -1 convention as GetLinuxDatabases. ProcessRunning and Serving are parsed
		/// from text the same way, and Ports is copied as stored.
		/// </summary>
		public List<LinuxWebServer> GetLinuxWebServers(int computerId = -1)
		{
			DataTable dt = new DataTable();
			var retVal = new List<LinuxWebServer>();
			var query = $"select * from linuxWebServers";
			if (computerId != -1)
			{
				query = $"select * from linuxWebServers where computerId = {computerId}";
			}
			db.GetDataTable(query, ref dt);
			foreach (DataRow row in dt.Rows)
			{
				var linuxWebServer = new LinuxWebServer();
				linuxWebServer.ServiceName = SQLiteDatabase.GetStringFromDataRow(row, "serviceName");
				linuxWebServer.Version = SQLiteDatabase.GetStringFromDataRow(row, "version");
				linuxWebServer.ProcessRunning = SQLiteDatabase.GetStringFromDataRow(row, "processRunning").ToLowerInvariant().Equals("true");
				linuxWebServer.Serving = SQLiteDatabase.GetStringFromDataRow(row, "serving").ToLowerInvariant().Equals("true");
				linuxWebServer.Ports = SQLiteDatabase.GetStringFromDataRow(row, "ports");
				retVal.Add(linuxWebServer);
			}
			return retVal;
		}

		/// <summary>
		/// Same query and flag parsing as the other Linux getters, returning only the mail server
		/// name and whether it is active.
		/// </summary>
		public List<LinuxMailServer> GetLinuxMailServers(int computerId = -1)
		{
			DataTable dt = new DataTable();
			var retVal = new List<LinuxMailServer>();
			var query = $"select * from linuxMailServers";
			if (computerId != -1)
			{
				query = $"select * from linuxMailServers where computerId = {computerId}";
			}
			db.GetDataTable(query, ref dt);
			foreach (DataRow row in dt.Rows)
			{
				var linuxMailServer = new LinuxMailServer();
				linuxMailServer.MailServerName = SQLiteDatabase.GetStringFromDataRow(row, "mailServerName");
				linuxMailServer.IsActive = SQLiteDatabase.GetStringFromDataRow(row, "isActive").ToLowerInvariant().Equals("true");
				retVal.Add(linuxMailServer);
			}
			return retVal;
		}

		/// <summary>
		/// Reads only the first row for the computer. When none exists, an empty LinuxADInfo is
		/// returned rather than null.
		/// </summary>
		public LinuxADInfo GetLinuxADInfo(int computerId)
		{
			DataTable dt = new DataTable();
			var query = $"select * from linuxActiveDirectory where computerId = {computerId}";
			db.GetDataTable(query, ref dt);
			if(dt.Rows.Count > 0)
			{
				var row = dt.Rows[0];
				var retVal = new LinuxADInfo();
				retVal.DistinguishedNameSearchBase = SQLiteDatabase.GetStringFromDataRow(row, "distinguishedNameSearchBase");
				retVal.Hosts = SQLiteDatabase.GetStringFromDataRow(row, "hosts");
				retVal.URI = SQLiteDatabase.GetStringFromDataRow(row, "uri");
				retVal.InUse = SQLiteDatabase.GetStringFromDataRow(row, "inUse").ToLowerInvariant() == "true";
				return retVal;
			}
			else
			{
				return new LinuxADInfo();
			}
		}

		/// <summary>
		/// Returns one three-string list per share: computerId, computer name and directory,
		/// ordered by computer and then directory. The name is the first non-empty name found for
		/// that id, or "" when the computer is missing.
		/// </summary>
		public List<List<string>> GetNetworkFileSystemShareLinux()
		{
			DataTable dt = new DataTable();
			List<List<string>> retVal = new List<List<string>>();
			var query = $"select * from linuxNetworkShares order by computerId, directory";
			db.GetDataTable(query, ref dt);
			foreach(DataRow row in dt.Rows)
			{
				var computerId = SQLiteDatabase.GetStringFromDataRow(row, "computerId");
				var directory = SQLiteDatabase.GetStringFromDataRow(row, "directory");
				var query1 = $"select name from computers where id = {computerId}";
				string computerName = "";
				DataTable dt1 = new DataTable();
				db.GetDataTable(query1, ref dt1);
				foreach(DataRow row1 in dt1.Rows)
				{
					computerName = SQLiteDatabase.GetStringFromDataRow(row1, "name");
					if(!String.IsNullOrEmpty(computerName))
					{
						break;
					}
				}
				retVal.Add(new List<string> { computerId, computerName, directory });
			}
			return retVal;
		}
	}
}
