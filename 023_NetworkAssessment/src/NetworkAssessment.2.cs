/*
 * Holds the collected results of one network assessment run (domains, DHCP and SQL servers,
 * port-scan records, event logs, Msba results and DNS data) and derives from them the counts,
 * percentages and grouped lists a report needs. Most methods walk the Domains list, ScanRecords or
 * both, tally or group entries by domain name, and return fresh collections. GetNonAdDevices and
 * GetMacAddressMapping instead fill private caches on first use. Protocol picks between older
 * flag-style scan data (below 2) and newer per-port and per-range data (2 and up), and RunDate
 * serves as "now" for the thirty-day activity tests. Several helpers change the objects they read,
 * setting printer IPs and names or scan-record skip flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace NetworkAssessment
{
	public class NetworkAssessmentModel : Diffable
	{
		private bool havePwdLastSet = false;
		public bool HavePwdLastSet
		{
			get { return havePwdLastSet; }
			set { havePwdLastSet = value; }
		}

		private Dictionary<string, string> arpTable = new Dictionary<string, string>();
		public Dictionary<string, string> ArpTable
		{
			get { return arpTable; }
			set { arpTable = value; }
		}

		public Dictionary<string, bool> runOptions = new Dictionary<string, bool>();

		public bool haveHyperV = false;
		public bool haveWindowsServices = false;
		public bool haveLogonEvents = false;
		public bool haveLogonEventFailures = false;
		public bool haveUserMemberOf = false;
		public int fullDiagramElementsCreate = 0;
		public bool applianceRun = false;
		/// <summary>
		/// When true, AddApp2 cuts each version before its second dot, so versions that differ only
		/// after the minor part merge into one entry.
		/// </summary>
		public bool majorAppVersionOnly = true;

		private bool haveRouters = false;
		public bool HaveRouters
		{
			get { return haveRouters; }
			set { haveRouters = value; }
		}

		private bool haveSharesDetails = false;
		public bool HaveSharesDetails
		{
			get { return haveSharesDetails; }
			set { haveSharesDetails = value; }
		}

		private bool haveMbsaPatches = false;
		public bool HaveMbsaPatches
		{
			get { return haveMbsaPatches; }
			set { haveMbsaPatches = value; }
		}

		private bool haveSecurityCenterInfo = false;
		public bool HaveSecurityCenterInfo
		{
			get { return haveSecurityCenterInfo; }
			set { haveSecurityCenterInfo = value; }
		}

		private string culture;
		public string Culture
		{
			get { return culture; }
			set { culture = value; }
		}

		//This is the run's protocol.
		private int protocol;
		/// <summary>
		/// Values below 2 select the older data paths: port-up flags, the flat Msbas list and
		/// GetListeningStatus. Values of 2 and above select the Ports list, MsbaRanges and
		/// GetWebPortListeningStatus.
		/// </summary>
		public int Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		/// <summary>
		/// Acts as "now" for the thirty-day tests in this class; a year before 2000 makes those
		/// tests skip their entries.
		/// </summary>
		private DateTime runDate;
		public DateTime RunDate
		{
			get { return runDate; }
			set { runDate = value; }
		}

		private string guid;
		public string Guid
		{
			get { return guid; }
			set { guid = value; }
		}

		private bool dcOption;
		public bool DcOption
		{
			get { return dcOption; }
			set { dcOption = value; }
		}

		private bool eventlogOption;
		public bool EventlogOption
		{
			get { return eventlogOption; }
			set { eventlogOption = value; }
		}

		private bool networkOption;
		public bool NetworkOption
		{
			get { return networkOption; }
			set { networkOption = value; }
		}

		private bool sqlOption;
		public bool SqlOption
		{
			get { return sqlOption; }
			set { sqlOption = value; }
		}

		private bool whoisOption;
		public bool WhoisOption
		{
			get { return whoisOption; }
			set { whoisOption = value; }
		}

		private bool mbsaOption;
		public bool MbsaOption
		{
			get { return mbsaOption; }
			set { mbsaOption = value; }
		}

		private bool mbsaUpdatesOption;
		public bool MbsaUpdatesOption
		{
			get { return mbsaUpdatesOption; }
			set { mbsaUpdatesOption = value; }
		}

		private bool mbsaUpdatesOptionFound;
		public bool MbsaUpdatesOptionFound
		{
			get { return mbsaUpdatesOptionFound; }
			set { mbsaUpdatesOptionFound = value; }
		}

		private List<Domain> domains = new List<Domain>();
		public List<Domain> Domains
		{
			get { return domains; }
			set { domains = value; }
		}

		private List<Dhcp> dhcpServers = new List<Dhcp>();
		public List<Dhcp> DhcpServers
		{
			get { return dhcpServers; }
			set { dhcpServers = value; }
		}

		private List<SqlServer> sqlServers = new List<SqlServer>();
		public List<SqlServer> SqlServers
		{
			get { return sqlServers; }
			set { sqlServers = value; }
		}

		/// <summary>
		/// Holds every port-scan record of the run. GetNonAdDevices and GetMacAddressMapping cache
		/// results built from it and do not rebuild them once they are filled.
		/// </summary>
		private List<ScanRecord> scanRecords = new List<ScanRecord>();
		public List<ScanRecord> ScanRecords
		{
			get { return scanRecords; }
			set { scanRecords = value; }
		}

		private List<EventLog> eventLogs = new List<EventLog>();
		public List<EventLog> EventLogs
		{
			get { return eventLogs; }
			set { eventLogs = value; }
		}

		private string whois;
		public string Whois
		{
			get { return whois; }
			set { whois = value; }
		}

		private InternetAccess internetAccess = new InternetAccess();
		public InternetAccess InternetAccess
		{
			get { return internetAccess; }
			set { internetAccess = value; }
		}

		private List<DnsRecord> mxRecords = new List<DnsRecord>();
		public List<DnsRecord> MxRecords
		{
			get { return mxRecords; }
			set { mxRecords = value; }
		}

		private List<ExternalDomain> externalDomains = new List<ExternalDomain>();
		public List<ExternalDomain> ExternalDomains
		{
			get { return externalDomains; }
			set { externalDomains = value; }
		}

		/// <summary>
		/// Flat list read by the risk counts when Protocol is below 2;
		/// GetComputerCountMissingCriticalPatches never reads it.
		/// </summary>
		private List<Msba> msbas = new List<Msba>();
		public List<Msba> Msbas
		{
			get { return msbas; }
			set { msbas = value; }
		}

		/// <summary>
		/// Grouped results read by the risk counts when Protocol is 2 or more, and always read by
		/// GetComputerCountMissingCriticalPatches.
		/// </summary>
		private List<MsbaRange> msbaRanges = new List<MsbaRange>();
		public List<MsbaRange> MsbaRanges
		{
			get { return msbaRanges; }
			set { msbaRanges = value; }
		}

		private List<Ndt> ndtList = new List<Ndt>();
		public List<Ndt> NdtList
		{
			get { return ndtList; }
			set { ndtList = value; }
		}

		/// <summary>
		/// Sums the controller lists of every domain with no de-duplication, so a controller listed
		/// under two domains counts twice.
		/// </summary>
		public int GetControllersCount()
		{
			int serverCount = 0;
			foreach (Domain dom in domains)
			{
				serverCount += dom.Controllers.Count;
			}
			return serverCount;
		}

		/// <summary>
		/// Only entries flagged isou count; other entries in a domain's Ous list are ignored here
		/// and in GetPopulatedOuCount.
		/// </summary>
		public int GetOuCount()
		{
			int serverCount = 0;
			foreach (Domain dom in domains)
			{
				foreach (Ou ou in dom.Ous)
				{
					if (ou.isou)
						serverCount++;
				}
			}
			return serverCount;
		}

		/// <summary>
		/// The match is exact and case-sensitive, so a value of "Enabled" counts as disabled here
		/// and in GetDisabledUsersCount. This keeps enabled plus disabled equal to GetUsersCount.
		/// </summary>
		public int GetEnabledUsersCount()
		{
			int count = 0;
			foreach (Domain domain in domains)
				foreach (User user in domain.Users)
					if (user.Enabled == "enabled")
					{
						count++;
					}
			return count;
		}

		/// <summary>
		/// Counts enabled users whose last login is no more than thirty days before RunDate. A
		/// login 25 days before the run counts, one 31 days before does not, and a login after
		/// RunDate also counts.
		/// </summary>
		public int GetEnabledUsersWithinThirtyDaysCount()
		{
			int count = 0;
			foreach (Domain domain in domains)
				foreach (User user in domain.Users)
					if (user.Enabled == "enabled")
					{
						try
						{
							// An unparsable or missing LastLogin throws here, and the empty catch
							// drops that user from the count.
							DateTime last = DateTime.Parse(user.LastLogin);
							// A RunDate before year 2000 is treated as unset: every user is
							// skipped, so the whole count comes out zero.
							if (runDate.Year < 2000)
								continue;//skip this test... it's broke

							if (runDate <= last.AddDays(30))
								count++;
						}
						catch (Exception)
						{
						}
					}
			return count;
		}

		public int GetDisabledUsersCount()
		{
			int count = 0;
			foreach (Domain domain in domains)
				foreach (User user in domain.Users)
					if (user.Enabled != "enabled")
					{
						count++;
					}
			return count;
		}

		public int GetUsersCount()
		{
			int count = 0;
			foreach (Domain domain in domains)
				foreach (User user in domain.Users)
				{
					count++;
				}
			return count;
		}

		/// <summary>
		/// Applies the same thirty-day test as the enabled variant to every user whose Enabled
		/// value is anything other than exactly "enabled".
		/// </summary>
		public int GetDisabledUsersWithinThirtyDaysCount()
		{
			int count = 0;
			foreach (Domain domain in domains)
				foreach (User user in domain.Users)
					if (user.Enabled != "enabled")
					{
						try
						{
							DateTime last = DateTime.Parse(user.LastLogin);
							if (runDate.Year < 2000)
								continue;//skip this test... it's broke

							if (runDate <= last.AddDays(30))
								count++;
						}
						catch (Exception)
						{
						}
					}
			return count;
		}

		/// <summary>
		/// A group counts once if its Members list has at least one entry, whatever those entries
		/// are.
		/// </summary>
		public int GetGroupsWithUsersCount()
		{
			int count = 0;
			foreach (Domain domain in domains)
				foreach (Group group in domain.Groups)
					if (group.Members.Count > 0)
					{
						count++;
					}
			return count;
		}

		public int GetGroupsCount()
		{
			int count = 0;
			foreach (Domain domain in domains)
				count += domain.Groups.Count;
			return count;
		}

		public int GetComputersCount()
		{
			int count = 0;
			foreach (Domain domain in domains)
				count += domain.Computers.Count;
			return count;
		}

		/// <summary>
		/// A computer counts if it carries Mac-specific data or its best OS value is exactly "Mac
		/// OS X". Either condition alone is enough, and the computer is still counted only once.
		/// </summary>
		public int GetComputersMacOsCount()
		{
			int count = 0;
			foreach (Domain domain in domains)
				foreach (Computer computer in domain.Computers)
				{
					if (computer.macComputer != null || computer.osBestValue == "Mac OS X")
						count++;
				}
			return count;
		}

		/// <summary>
		/// Hands the thirty-day test to each Domain with RunDate and sums the sizes of the returned
		/// lists. This is the denominator of all three coverage percentages.
		/// </summary>
		public int GetComputersWithinThirtyDaysCount()
		{
			int count = 0;
			foreach (Domain domain in domains)
			{
				List<Computer> list = domain.GetComputersWithinThirtyDaysCount(runDate);
				count += list.Count;
			}
			return count;
		}

		/// <summary>
		/// Returns the share of recently active computers that are not missing endpoint protection,
		/// as a percentage rounded to two places and kept within 0 to 100.
		/// </summary>
		public decimal GetAntiVirusCoveragePercentage()
		{
			decimal pct = (decimal)0.00;

			int endpointSecurityMissingCount = 0;
			bool endpointSecurityMissingAll = false;
			bool endpointSecurityMissingSome = false;
			GetEndpointSecurityValues(ref endpointSecurityMissingAll,
				ref endpointSecurityMissingSome, ref endpointSecurityMissingCount);

			// The missing count covers every computer where WMI works, while this denominator
			// holds only computers active in the last thirty days, so the two sets can differ. The
			// clamp below keeps the result in range. Example: 40 active computers with 4 missing
			// gives 36/40 = 0.9, shown as 90.00.
			int numComputers = GetComputersWithinThirtyDaysCount();
			// With no active computers it returns 0 rather than dividing by zero.
			if (numComputers == 0)
				return pct;
			pct = ((decimal)(numComputers - endpointSecurityMissingCount)) / ((decimal)numComputers);
			pct = Math.Round(pct * 100, 2);

			pct = Math.Min(100, pct);
			pct = Math.Max(0, pct);

			return pct;
		}

		/// <summary>
		/// Counts recently active computers that report at least one backup product and divides by
		/// the same thirty-day count; 25 of 40 gives 62.50.
		/// </summary>
		public decimal GetBackupCoveragePercentage()
		{
			decimal pct = (decimal)0.00;

			int numComputers = GetComputersWithinThirtyDaysCount();

			int numWithBackup = 0;

			foreach (Domain domain in domains)
			{
				List<Computer> computers = domain.GetComputersWithinThirtyDaysCount(runDate);

				foreach (Computer computer in computers)
				{
					List<SecurityCenter> avList = new List<SecurityCenter>();
					List<SecurityCenter> asList = new List<SecurityCenter>();
					List<SecurityCenter> fwList = new List<SecurityCenter>();
					List<SecurityCenter> buList = new List<SecurityCenter>();
					// GetEndpointSoftware replaces the freshly created lists; only the
					// de-duplicated backup list is read afterwards.
					GetEndpointSoftware(computer,
						ref avList, ref asList, ref fwList, ref buList);

					if ((buList != null) && (buList.Count > 0))
					{
						numWithBackup++;
					}
				}
			}

			if (numComputers == 0)
				return pct;
			pct = ((decimal)numWithBackup) / ((decimal)numComputers);
			pct = Math.Round(pct * 100, 2);

			pct = Math.Min(100, pct);
			pct = Math.Max(0, pct);

			return pct;
		}

		public decimal GetPatchCoveragePercentage()
		{
			decimal pct = (decimal)0.00;

			//this is not a great number, but should approximate it
			int numMissingCriticalPatches = GetComputerCountMissingCriticalPatches();

			// The numerator counts Msba entries from MsbaRanges, not active computers, so it can
			// exceed the denominator. For example, 50 entries with critical issues against 40
			// active computers gives -25%, which the Max clamp raises to 0.
			int numComputers = GetComputersWithinThirtyDaysCount();
			if (numComputers == 0)
				return pct;
			pct = ((decimal)(numComputers - numMissingCriticalPatches)) / ((decimal)numComputers);
			pct = Math.Round(pct * 100, 2);

			pct = Math.Min(100, pct);
			pct = Math.Max(0, pct);

			return pct;
		}

		/// <summary>
		/// Counts computers per best OS value across all domains into a sorted map. An empty value
		/// is stored under the caller's emptyString label, so two computers with "" and one with
		/// "X" give emptyString: 2 and X: 1.
		/// </summary>
		public SortedDictionary<string, int> GetOperatingSystemCounts(string emptyString)
		{
			SortedDictionary<string, int> osCounts = new SortedDictionary<string, int>();

			foreach (Domain dom in domains)
			{
				foreach (Computer c in dom.Computers)
				{
					string key = c.osBestValue;
					if (key == "")
						key = emptyString;

					if (!osCounts.ContainsKey(key))
					{
						osCounts.Add(key, 0);
					}
					int count = osCounts[key];
					count++;
					osCounts[key] = count;
				}
			}

			return osCounts;
		}

		/// <summary>
		/// Counts controllers whose Status is exactly "offline"; any other text, including
		/// different casing, is not counted.
		/// </summary>
		public int GetOfflineDcCount()
		{
			int count = 0;

			foreach (Domain domain in this.Domains)
			{
				foreach (Computer dc in domain.Controllers)
				{
					if (dc.Status == "offline")
						count++;
				}
			}

			return count;
		}

		/// <summary>
		/// In this unsorted variant, empty OS values stay under the "" key instead of a label, and
		/// key casing is kept, so "X" and "x" are separate entries.
		/// </summary>
		public Dictionary<string, int> GetOperatingSystemCounts()
		{
			Dictionary<string, int> osCounts = new Dictionary<string, int>();

			foreach (Domain dom in domains)
			{
				foreach (Computer c in dom.Computers)
				{
					if (!osCounts.ContainsKey(c.osBestValue))
					{
						osCounts.Add(c.osBestValue, 0);
					}
					int count = osCounts[c.osBestValue];
					count++;
					osCounts[c.osBestValue] = count;
				}
			}

			return osCounts;
		}

		/// <summary>
		/// Returns scan records whose NonAd text is anything but "False", sorted by IP. The result
		/// is kept in nonAdDevices and returned as is on later calls, so once it holds anything,
		/// later changes to ScanRecords are not seen. When no record qualifies, the list stays
		/// empty and the scan repeats on each call. Callers receive the cached list itself, so
		/// changing it changes later results.
		/// </summary>
		public List<ScanRecord> GetNonAdDevices()
		{
			if (nonAdDevices.Count > 0)
				return nonAdDevices;

			foreach (ScanRecord scanRecord in ScanRecords)
			{
				if (scanRecord.NonAd != "False")
				{
					nonAdDevices.Add(scanRecord);
				}
			}

			ScanRecordComparerByIp comparerByIp = new ScanRecordComparerByIp();
			nonAdDevices.Sort(comparerByIp);

			return nonAdDevices;
		}

		private List<ScanRecord> nonAdDevices = new List<ScanRecord>();

		/// <summary>
		/// Applies the same filter as GetNonAdDevices but counts afresh each time, without the
		/// cache.
		/// </summary>
		public int GetNonAdServerCount()
		{
			int serverCount = 0;
			foreach (ScanRecord scanRecord in ScanRecords)
			{
				if (scanRecord.NonAd != "False")
				{
					serverCount++;
				}
			}
			return serverCount;
		}

		/// <summary>
		/// Narrows the non-AD count to records that also carry Windows computer data.
		/// </summary>
		public int GetNonAdServerCountWithWindowsComputer()
		{
			int serverCount = 0;
			foreach (ScanRecord scanRecord in ScanRecords)
			{
				if ((scanRecord.NonAd != "False")
					&& (scanRecord.WindowsComputer != null)
					)
				{
					serverCount++;
				}
			}
			return serverCount;
		}

		/// <summary>
		/// Older-style count: a record is a web server unless all three port-up flags read exactly
		/// "False". Any other value, including empty text, counts it.
		/// </summary>
		public int GetWebServerCount()
		{
			int serverCount = 0;
			foreach (ScanRecord scanRecord in ScanRecords)
			{
				if ((scanRecord.Port443up == "False")
					&& (scanRecord.Port8080up == "False")
					&& (scanRecord.Port80up == "False")
					)
				{
					//don't count this one
				}
				else
					serverCount++;
			}
			return serverCount;
		}

		/// <summary>
		/// Newer-style count from the Ports list: each record with port 80, 8080 or 443 adds one,
		/// however many of those ports it has.
		/// </summary>
		public int GetWebPortsCount()
		{
			int serverCount = 0;
			foreach (ScanRecord scanRecord in ScanRecords)
			{
				bool webFound = false;
				foreach (Port port in scanRecord.Ports)
				{
					if ((port.Number == "80")
						|| (port.Number == "8080")
						|| (port.Number == "443")
					)
					{
						webFound = true;
						break;
					}
				}
				if (webFound)
				{
					serverCount++;
				}
			}
			return serverCount;
		}

		/// <summary>
		/// Counts OU entries flagged isou that hold at least one user, group, contact or computer.
		/// </summary>
		public int GetPopulatedOuCount()
		{
			int populatedOus = 0;
			foreach (Domain domain in Domains)
			{
				for (int i = 0; i < domain.Ous.Count; i++)
				{
					Ou ou = domain.Ous[i];
					if (!ou.isou)
						continue;

					if (ou.NumUsers > 0 || ou.NumGroups > 0 || ou.NumContacts > 0 || ou.NumComputers > 0)
						populatedOus++;
				}
			}
			return populatedOus;
		}

		/// <summary>
		/// Adds up every printer group from GetAllPrinters and every share group from
		/// GetAllSharedPrinters with no matching between the two, so a printer seen in both sources
		/// counts twice. Calling it also runs the IP lookups and field updates that GetAllPrinters
		/// makes on printer objects.
		/// </summary>
		public int GetPrinterCount()
		{
			int serverCount = 0;

			Dictionary<string, List<Printer>> allPrintersWmi = GetAllPrinters();
			Dictionary<string, List<Share>> allPrintersAd = GetAllSharedPrinters();

			foreach (KeyValuePair<string, List<Printer>> pair in allPrintersWmi)
			{
				List<Printer> printers = pair.Value;
				serverCount += printers.Count;
			}

			foreach (KeyValuePair<string, List<Share>> pair in allPrintersAd)
			{
				List<Share> printers = pair.Value;
				serverCount += printers.Count;
			}

			return serverCount;
		}

		public int GetExchangeServerCount()
		{
			int exchCount = 0;
			foreach (Domain domain in domains)
			{
				exchCount += domain.ExchangeServers.Count;
			}
			return exchCount;
		}

		/// <summary>
		/// Counts every share on every domain computer, printer shares included; non-domain scan
		/// records are not read.
		/// </summary>
		public int GetNetworkSharesCount()
		{
			int shareCount = 0;
			foreach (Domain domain in domains)
				foreach (Computer computer in domain.Computers)
				{
					shareCount += computer.Shares.Count;
				}
			return shareCount;
		}

		/// <summary>
		/// Counts distinct name-plus-version pairs across all domains after AddApp2's filtering and
		/// version trimming. The name keeps its case and the version is lower-cased, so "Tool" 1.2
		/// in two domains counts once, while "tool" and "Tool" count twice. List.Contains makes
		/// this quadratic in the number of distinct apps.
		/// </summary>
		public int GetApplicationsCount()
		{
			List<string> list = new List<string>();
			Dictionary<string, List<Application>> allApps = GetAllMajorApps2();
			foreach (KeyValuePair<string, List<Application>> pair in allApps)
			{
				foreach (Application app in pair.Value)
				{
					string item = app.Name + "-" + app.Version.ToLower();
					if (!list.Contains(item))
						list.Add(item);
				}
			}
			return list.Count;
		}

		/// <summary>
		/// Counts Msba entries whose Assessment contains "POTENTIAL" in any case. Protocol 2 and
		/// above reads the grouped MsbaRanges and lower protocols read the flat Msbas list; the two
		/// are never combined.
		/// </summary>
		public int GetSecurityPotentialRiskCount()
		{
			int count = 0;
			if (protocol > 1)
			{
				foreach (MsbaRange range in MsbaRanges)
				{
					foreach (Msba msba in range.Msbas)
					{
						if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") < 0)
						{
							continue;
						}
						count++;
					}
				}
			}
			else
			{
				foreach (Msba msba in msbas)
				{
					if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") < 0)
					{
						continue;
					}
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Walks the same data as the potential count but matches "SEVERE"; an assessment
		/// containing both words counts in both.
		/// </summary>
		public int GetSecuritySevereRiskCount()
		{
			int count = 0;
			if (protocol > 1)
			{
				foreach (MsbaRange range in MsbaRanges)
				{
					foreach (Msba msba in range.Msbas)
					{
						if (msba.Assessment.ToUpper().IndexOf("SEVERE") < 0)
						{
							continue;
						}
						count++;
					}
				}
			}
			else
			{
				foreach (Msba msba in msbas)
				{
					if (msba.Assessment.ToUpper().IndexOf("SEVERE") < 0)
					{
						continue;
					}
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Returns the first record whose Ip text equals the argument exactly, or null when none
		/// does.
		/// </summary>
		public ScanRecord GetScanRecordByIp(string ip)
		{
			ScanRecord scanRecord = null;
			foreach (ScanRecord sr in scanRecords)
			{
				if (sr.Ip == ip)
				{
					scanRecord = sr;
					break;
				}
			}
			return scanRecord;
		}

		/// <summary>
		/// Counts insecure ports per record, so the same port open on five hosts adds five.
		/// </summary>
		public int GetInsecurePortCount()
		{
			int count = 0;

			foreach (ScanRecord scanRecord in ScanRecords)
			{
				foreach (Port port in scanRecord.Ports)
				{
					if (port.IsInsecure())
					{
						count++;
					}
				}
			}

			return count;
		}

		/// <summary>
		/// Searches domains in list order and returns the first match, or null.
		/// </summary>
		public Computer GetComputerByIp(string ip)
		{
			Computer computer = null;

			foreach (Domain domain in Domains)
			{
				Computer tmpComputer = domain.GetComputerByIp(ip);
				if (tmpComputer != null)
				{
					//we found one
					computer = tmpComputer;
					break;
				}
			}
			return computer;
		}

		/// <summary>
		/// Returns the first domain computer with this IP and writes its domain name into the ref
		/// argument. If no computer matches and the incoming domain is still empty, it falls back
		/// to GetDomainForIp, so a device known only by a DNS record still gets a domain. A caller
		/// passing a non-empty domain skips that fallback.
		/// </summary>
		public Computer GetComputerAndDomainByIp(string ip, ref string domain)
		{
			Computer computer = null;

			foreach (Domain dom in Domains)
			{
				Computer tmpComputer = dom.GetComputerByIp(ip);
				if (tmpComputer != null)
				{
					//we found one
					domain = dom.Name;
					computer = tmpComputer;
					break;
				}
			}

			if (domain == "")
				domain = GetDomainForIp(ip);

			return computer;
		}

		/// <summary>
		/// Sums MX records over ExternalDomains; the separate MxRecords list on this model is not
		/// included.
		/// </summary>
		public int GetMxRecordCount()
		{
			int count = 0;
			foreach (ExternalDomain domain in externalDomains)
			{
				count += domain.MxRecords.Count;
			}
			return count;
		}

		/// <summary>
		/// Splits computers by their OperatingSystems text into active (last login within thirty
		/// days of RunDate) and inactive. It adds to the caller's dictionaries without clearing
		/// them, so repeated calls accumulate. Null or empty OS text goes under emptyString.
		/// </summary>
		public void GetOperatingSystemCountsForActiveAndInactive(
			ref SortedDictionary<string, int> active,
			ref SortedDictionary<string, int> inactive,
			string emptyString)
		{
			foreach (Domain dom in domains)
			{
				foreach (Computer c in dom.Computers)
				{
					try
					{
						// A LastLogin that fails to parse lands in the catch below and is counted
						// as inactive.
						DateTime last = DateTime.Parse(c.LastLogin);
						// With a RunDate before year 2000 the computer is counted in neither
						// dictionary.
						if (runDate.Year < 2000)
							continue;//skip this test... it's broke

						if (runDate <= last.AddDays(30))
						{
							string key = c.OperatingSystems;
							if (String.IsNullOrEmpty(c.OperatingSystems))
								key = emptyString;
							if (!active.ContainsKey(key))
							{
								active.Add(key, 0);
							}
							int count = active[key];
							count++;
							active[key] = count;
						}
						else
						{
							string key = c.OperatingSystems;
							if (String.IsNullOrEmpty(c.OperatingSystems))
								key = emptyString;
							if (!inactive.ContainsKey(key))
							{
								inactive.Add(key, 0);
							}
							int count = inactive[key];
							count++;
							inactive[key] = count;
						}
					}
					catch (Exception)
					{
						string key = c.OperatingSystems;
						if (String.IsNullOrEmpty(c.OperatingSystems))
							key = emptyString;
						if (!inactive.ContainsKey(key))
						{
							inactive.Add(key, 0);
						}
						int count = inactive[key];
						count++;
						inactive[key] = count;
					}
				}
			}
		}

		/// <summary>
		/// Builds web servers grouped by domain name, using "" for addresses no domain claims. The
		/// display name is the domain computer's name when the IP matches one, otherwise the scan
		/// record's own hostname. Each group is sorted by IP before returning.
		/// </summary>
		public Dictionary<string, List<WebServer>> GetAllWebServers()
		{
			Dictionary<string, List<WebServer>> list = new Dictionary<string, List<WebServer>>();

			for (int i = 0; i < ScanRecords.Count; i++)
			{
				ScanRecord scanRecord = ScanRecords[i];

				string hostname2 = scanRecord.Ip;

				//this is coming from the ip... find the domain.
				string domain = "";
				// This also resolves the domain through DNS records when no computer owns the IP;
				// see GetComputerAndDomainByIp.
				Computer computer = GetComputerAndDomainByIp(scanRecord.Ip, ref domain);
				if (computer != null)
					hostname2 = computer.Name;
				else
					hostname2 = scanRecord.Hostname;

				// Protocol below 2 relies on the three port-up flags, as GetWebServerCount does.
				// Newer runs look for 80, 8080 or 443 in the Ports list, as GetWebPortsCount does.
				if (Protocol < 2)
				{
					if ((scanRecord.Port443up == "False")
						&& (scanRecord.Port8080up == "False")
						&& (scanRecord.Port80up == "False")
						)
					{
						continue;       //don't count this one
					}
				}
				else
				{
					//find a web port
					bool webFound = false;
					foreach (Port port in scanRecord.Ports)
					{
						if ((port.Number == "80")
							|| (port.Number == "8080")
							|| (port.Number == "443")
						)
						{
							webFound = true;
							break;
						}
					}
					if (!webFound)
						continue;
				}
				string ports = "";

				// The ports text comes from the scan record's formatter for the same protocol
				// style.
				if (Protocol < 2)
					ports = scanRecord.GetListeningStatus();
				else //new style
					ports = scanRecord.GetWebPortListeningStatus();

				List<WebServer> listenerList = null;
				if (list.ContainsKey(domain))
				{
					listenerList = list[domain];
				}
				else
				{
					listenerList = new List<WebServer>();
					list.Add(domain, listenerList);
				}
				WebServer server = new WebServer();
				server.ComputerName = hostname2;
				server.DomainName = domain;
				server.ListeningPorts = ports;
				server.ServerType = scanRecord.WebServerType;
				server.IpAddress = scanRecord.Ip;
				listenerList.Add(server);
			}

			WebServerComparerByIp comparer = new WebServerComparerByIp();
			foreach (KeyValuePair<string, List<WebServer>> value in list)
				value.Value.Sort(comparer);

			return list;
		}

		/// <summary>
		/// Groups copies of each domain's time servers by domain name, copying only Ipaddress and
		/// Name; domains with the same Name share one list.
		/// </summary>
		public Dictionary<string, List<TimeServer>> GetAllTimeServers()
		{
			Dictionary<string, List<TimeServer>> list = new Dictionary<string, List<TimeServer>>();

			foreach (Domain dom in domains)
			{
				foreach (TimeServer server in dom.TimeServers)
				{
					//this is the domain
					string hostname2 = dom.Name;

					List<TimeServer> listenerList = null;
					if (list.ContainsKey(hostname2))
					{
						listenerList = list[hostname2];
					}
					else
					{
						listenerList = new List<TimeServer>();
						list.Add(hostname2, listenerList);
					}
					TimeServer tmpTimeServer = new TimeServer();
					tmpTimeServer.Ipaddress = server.Ipaddress;
					tmpTimeServer.Name = server.Name;
					listenerList.Add(tmpTimeServer);
				}
			}
			return list;
		}

		/// <summary>
		/// Follows the same pattern for Exchange servers, copying only Version and Name.
		/// </summary>
		public Dictionary<string, List<ExchangeServer>> GetAllExchangeServers()
		{
			Dictionary<string, List<ExchangeServer>> list = new Dictionary<string, List<ExchangeServer>>();

			foreach (Domain domain in domains)
			{
				foreach (ExchangeServer exchangeServer in domain.ExchangeServers)
				{
					//this is the domain
					string hostname2 = domain.Name;

					List<ExchangeServer> listenerList = null;
					if (list.ContainsKey(hostname2))
					{
						listenerList = list[hostname2];
					}
					else
					{
						listenerList = new List<ExchangeServer>();
						list.Add(hostname2, listenerList);
					}
					ExchangeServer exchange = new ExchangeServer();
					exchange.Version = exchangeServer.Version;
					exchange.Name = exchangeServer.Name;
					listenerList.Add(exchange);
				}
			}
			return list;
		}

		/// <summary>
		/// Lists each computer that has shares, per domain, with its share names joined by CRLF. A
		/// computer whose share names are all blank is skipped because the trimmed text is empty.
		/// </summary>
		public Dictionary<string, List<NetworkShares>> GetAllNetworkShares()
		{
			Dictionary<string, List<NetworkShares>> list = new Dictionary<string, List<NetworkShares>>();

			foreach (Domain domain in domains)
			{
				foreach (Computer computer in domain.Computers)
				{
					StringBuilder sharesList = new StringBuilder();
					foreach (Share share in computer.Shares)
						sharesList.Append(share.Name).Append("\r\n");
					if (sharesList.ToString().Trim().Length == 0)
					{
						continue;
					}
					//this is the domain
					string hostname2 = domain.Name;

					List<NetworkShares> sharesListerList = null;
					if (list.ContainsKey(hostname2))
					{
						sharesListerList = list[hostname2];
					}
					else
					{
						sharesListerList = new List<NetworkShares>();
						list.Add(hostname2, sharesListerList);
					}
					NetworkShares shares = new NetworkShares();
					shares.ComputerName = computer.Name;
					shares.Shares = sharesList.ToString();
					sharesListerList.Add(shares);
				}
			}

			return list;
		}

		/// <summary>
		/// Counts installs per domain under the key "name|version"; for example, two computers with
		/// App 2.0 give "App|2.0": 2. Unlike GetAllMajorApps2, nothing is filtered and versions are
		/// not trimmed.
		/// </summary>
		public Dictionary<string, SortedDictionary<string, int>> GetAllMajorApps()
		{
			Dictionary<string, SortedDictionary<string, int>> list = new Dictionary<string, SortedDictionary<string, int>>();

			foreach (Domain dom in domains)
			{
				foreach (Computer Computer in dom.Computers)
				{
					string domain = dom.Name;
					foreach (Application app in Computer.Applications)
						AddApp(list, domain, app.Name, app.Version);
					// Mac app lists are read inside a try whose empty catch drops the rest of that
					// computer's Mac apps on any error.
					try
					{
						if (Computer.macComputer != null)
							foreach (MacApp app in Computer.macComputer.appList)
								AddApp(list, domain, app.name, app.version);
					}
					catch
					{
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Creates the domain's sorted map on first use, then increments the combined key. The key
		/// is case-sensitive, so "App|2.0" and "app|2.0" are separate.
		/// </summary>
		public void AddApp(
			Dictionary<string, SortedDictionary<string, int>> all,
			string domain,
			string appName,
			string appVer)
		{
			SortedDictionary<string, int> list = null;
			if (all.ContainsKey(domain))
			{
				list = all[domain];
			}
			else
			{
				list = new SortedDictionary<string, int>();
				all.Add(domain, list);
			}
			string key = appName + "|" + appVer;
			if (!list.ContainsKey(key))
				list.Add(key, 0);
			int count = list[key];
			list[key] = count + 1;
		}

		/// <summary>
		/// Groups every scan record, unfiltered, by the domain GetComputerAndDomainByIp resolves
		/// for its IP, with "" for unresolved ones. The groups hold the original records in scan
		/// order.
		/// </summary>
		public Dictionary<string, List<ScanRecord>> GetAllListeningPorts()
		{
			Dictionary<string, List<ScanRecord>> list = new Dictionary<string, List<ScanRecord>>();

			for (int i = 0; i < ScanRecords.Count; i++)
			{
				ScanRecord scanRecord = ScanRecords[i];

				string hostname2 = scanRecord.Ip;

				string domain = "";
				Computer computer = GetComputerAndDomainByIp(scanRecord.Ip, ref domain);
				if (computer != null)
					hostname2 = computer.Name;

				string ports = "";
				if (Protocol < 2)
					ports = scanRecord.GetListeningStatus();
				else
					ports = scanRecord.GetWebPortListeningStatus();

				List<ScanRecord> listenerList = null;
				if (list.ContainsKey(domain))
				{
					listenerList = list[domain];
				}
				else
				{
					listenerList = new List<ScanRecord>();
					list.Add(domain, listenerList);
				}
				listenerList.Add(scanRecord);
			}
			return list;
		}

		/// <summary>
		/// These are case-insensitive substrings; a WMI printer whose name contains any of them is
		/// left out of GetAllPrinters.
		/// </summary>
		public string[] printerExcludes = new string[] { "xps", "document image", "snagit", "fax", "(redirect", "onenote",
			"quickbooks", "adobe", "pdf", "document writer", "zan image" };

		/// <summary>
		/// Printers not physically attached are excluded before the name test. For example, an
		/// attached "Office PDF Writer" lowers to contain "pdf" and is excluded.
		/// </summary>
		public bool WmiPrinterShouldBeExcluded(Printer printer)
		{
			if (!printer.isPhysicallyAttached)
				return true;

			string name = printer.Name.ToLower();
			foreach (string exclude in printerExcludes)
			{
				if (name.Contains(exclude.ToLower()))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Collects shares whose Type is "printer" in any case, keyed by the upper-cased domain
		/// name plus " (from Shares)". Shares come from domain computers only.
		/// </summary>
		public Dictionary<string, List<Share>> GetAllSharedPrinters()
		{
			Dictionary<string, List<Share>> list = new Dictionary<string, List<Share>>();

			string hostname2 = "";
			foreach (Domain domain in domains)
			{
				hostname2 = domain.Name.ToUpper() + " (from Shares)";

				foreach (Computer computer in domain.Computers)
				{
					foreach (Share share in computer.Shares)
					{
						if (share.Type.ToLower() != "printer")
							continue;

						List<Share> shareList = null;
						if (list.ContainsKey(hostname2))
						{
							shareList = list[hostname2];
						}
						else
						{
							shareList = new List<Share>();
							list.Add(hostname2, shareList);
						}
						shareList.Add(share);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Builds four kinds of printer groups in this order: directory printers per domain, WMI
		/// printers of domain computers per domain, WMI printers of non-domain scanned machines
		/// under "No Domain (WMI)", and printers attached to scan records under "Networked (from
		/// SNMP)". The Printer objects are the model's own and are changed in place. Ip is
		/// overwritten for all of them, and Server and Comment for some, so repeated calls rewrite
		/// the same fields.
		/// </summary>
		public Dictionary<string, List<Printer>> GetAllPrinters()
		{
			Dictionary<string, List<Printer>> list = new Dictionary<string, List<Printer>>();

			string hostname = "";
			// Holds the upper-cased names of domain computers that reported printers, used to skip
			// the same machine when it shows up again as a scan record.
			List<string> computers = new List<string>();
			foreach (Domain domain in domains)
			{
				hostname = domain.Name.ToUpper() + " (from Active Directory)";

				foreach (Printer printer in domain.Printers)
				{
					List<Printer> printerList = null;
					if (list.ContainsKey(hostname))
					{
						printerList = list[hostname];
					}
					else
					{
						printerList = new List<Printer>();
						list.Add(hostname, printerList);
					}

					// Resolves the print server's IP through DNS records, domain computers and
					// then scan records; the result is "" when nothing matches.
					printer.Ip = GetGlobalIpFromHostname(printer.Server, domain.Name);
					printerList.Add(printer);
				}

				hostname = domain.Name.ToUpper() + " (from WMI)";

				foreach (Computer computer in domain.Computers)
				{
					if (computer.Printers == null || computer.Printers.Count < 1)
						continue;

					if (!computers.Contains(computer.Name.ToUpper()))
						computers.Add(computer.Name.ToUpper());

					foreach (Printer printer in computer.Printers)
					{
						if (WmiPrinterShouldBeExcluded(printer))
						{
							continue;
						}

						List<Printer> printerList = null;
						if (list.ContainsKey(hostname))
						{
							printerList = list[hostname];
						}
						else
						{
							printerList = new List<Printer>();
							list.Add(hostname, printerList);
						}
						printer.Ip = GetGlobalIpFromHostname(printer.Server, domain.Name);
						printerList.Add(printer);
					}
				}
			}

			hostname = "No Domain (WMI)";
			foreach (ScanRecord scanRecord in ScanRecords)
			{
				if ((scanRecord.WindowsComputer == null)
					|| (scanRecord.WindowsComputer.Printers == null)
					|| (scanRecord.WindowsComputer.Printers.Count < 1))
					continue;
				// Shortens "PC1.CORP.LOCAL" to "PC1" to match against domain-computer names. A
				// name equal to the record's IP is left whole so its dots survive.
				string computerName = scanRecord.WindowsComputer.Name.ToUpper();
				if (computerName != scanRecord.Ip)
				{
					int index = computerName.IndexOf(".");
					if (index != -1)
						computerName = computerName.Substring(0, index).Trim();
				}
				// An empty name falls back to the IP.
				if (computerName == "")
					computerName = scanRecord.Ip;

				// Stored names are the full upper-cased computer names, not shortened ones, so
				// only an exact match skips the machine.
				if (computers.Contains(computerName))
				{
					continue;
				}
				foreach (Printer printer in scanRecord.WindowsComputer.Printers)
				{
					if (WmiPrinterShouldBeExcluded(printer))
					{
						continue;
					}
					List<Printer> printerList = null;
					if (list.ContainsKey(hostname))
					{
						printerList = list[hostname];
					}
					else
					{
						printerList = new List<Printer>();
						list.Add(hostname, printerList);
					}
					// Server and Ip are overwritten with this machine's values before adding.
					printer.Server = computerName;
					printer.Ip = scanRecord.Ip;
					printerList.Add(printer);
				}
			}

			hostname = "Networked (from SNMP)";

			foreach (ScanRecord scanRecord in ScanRecords)
			{
				if (scanRecord.Printer == null)
					continue;
				List<Printer> printerList = null;
				if (list.ContainsKey(hostname))
				{
					printerList = list[hostname];
				}
				else
				{
					printerList = new List<Printer>();
					list.Add(hostname, printerList);
				}
				// The printer object gets the record's IP and hostname. Every record with a
				// Printer is added, even one already listed from WMI.
				scanRecord.Printer.Ip = scanRecord.Ip;
				scanRecord.Printer.Server = scanRecord.Hostname;
				//this defaults the model to the system description
				scanRecord.Printer.Comment = scanRecord.SysDescr;
				printerList.Add(scanRecord.Printer);
			}

			return list;
		}

		/// <summary>
		/// Compares only the text before the first dot, ignoring case. So "pc1.corp.local" and
		/// "PC1" match, and so do "pc1.a" and "pc1.b". Empty strings match each other, and a null
		/// argument throws.
		/// </summary>
		public bool CompareHostnames(string hostname1, string hostname2)
		{
			string[] hname1 = hostname1.ToLower().Split('.');
			string[] hname2 = hostname2.ToLower().Split('.');

			if (hname1[0] == hname2[0])
				return true;

			return false;
		}

		/// <summary>
		/// Looks up in a fixed order: DNS records of the named domain (name compared
		/// case-insensitively), then that domain's computer by hostname, then every scan record
		/// regardless of domain. It returns "" when none matches, and with an empty domain only the
		/// scan records are tried.
		/// </summary>
		public string GetGlobalIpFromHostname(string hostname, string domain)
		{
			if (!String.IsNullOrEmpty(domain))
				foreach (Domain dom in domains)
				{
					if (dom.Name.ToLower() == domain.ToLower())
					{
						foreach (DnsRecord dns in dom.DnsRecords)
						{
							// The first DNS record wins, so with two records for the same short
							// name the earlier one's IP is returned.
							if (CompareHostnames(hostname, dns.Hostname))
								return dns.Ip;
						}
						Computer comp = dom.GetComputerByHostname(hostname);
						if (comp != null)
							return comp.IpAddresses;
					}
				}

			foreach (ScanRecord sr in scanRecords)
			{
				if (CompareHostnames(hostname, sr.Hostname))
					return sr.Ip;
			}
			return "";
		}

		/// <summary>
		/// Picks the first non-empty value in this order: SysDescr, registry OS version, WMI OS
		/// caption, SysObjectId, and finally WebServerType, which may itself be empty.
		/// </summary>
		public string GetGlobalSystemType(ScanRecord scanRecord)
		{
			if (!string.IsNullOrEmpty(scanRecord.SysDescr))
				return scanRecord.SysDescr;

			if (scanRecord.WindowsComputer != null)
			{
				// Each Windows source sits in its own try, so a missing Os object falls through to
				// the next source.
				try
				{
					if (!String.IsNullOrEmpty(scanRecord.WindowsComputer.OsVersionFromRegistry))
						return scanRecord.WindowsComputer.OsVersionFromRegistry;
				}
				catch
				{
				}

				try
				{
					if (!String.IsNullOrEmpty(scanRecord.WindowsComputer.Os.Caption))
						return scanRecord.WindowsComputer.Os.Caption;
				}
				catch
				{
				}
			}

			if (!String.IsNullOrEmpty(scanRecord.SysObjectId))
				return scanRecord.SysObjectId;

			return scanRecord.WebServerType;
		}

		/// <summary>
		/// Gathers, for each domain, one aggregated Application per name, trimmed version and OS
		/// type, listing the computers that have it. Mac apps are converted to Application with
		/// OsType "Mac OS". Each domain's list is sorted by name, then version.
		/// </summary>
		public Dictionary<string, List<Application>> GetAllMajorApps2()
		{
			Dictionary<string, List<Application>> list = new Dictionary<string, List<Application>>();

			foreach (Domain dom in domains)
			{
				string domain = dom.Name;
				foreach (Computer computer in dom.Computers)
				{
					foreach (Application app in computer.Applications)
						AddApp2(list, domain, app, computer.Name);
					try
					{
						if (computer.macComputer != null)
							foreach (MacApp app in computer.macComputer.appList)
							{
								Application tmpApp = new Application();
								tmpApp.Name = app.name;
								tmpApp.Version = app.version;
								tmpApp.OsType = "Mac OS";
								AddApp2(list, domain, tmpApp, computer.Name);
							}
					}
					catch
					{
					}
				}

				// A domain whose computers yield no kept apps has no entry, so the indexer throws
				// and the empty catch skips sorting it.
				try
				{
					AppComparerNameThenVersion comparer = new AppComparerNameThenVersion();
					list[domain].Sort(comparer);
				}
				catch
				{
				}
			}

			return list;
		}

		/// <summary>
		/// Drops apps that FilterApp rejects. Otherwise it merges into an existing entry whose
		/// name, trimmed version and OS type match ignoring case, or adds a new entry with count 1.
		/// The computer name is appended on every merge, so one computer listing the same app twice
		/// appears twice.
		/// </summary>
		public void AddApp2(
			Dictionary<string, List<Application>> all,
			string domain,
			Application app,
			string computer)
		{
			if (FilterApp(app))
				return;

			List<Application> list = null;
			if (all.ContainsKey(domain))
			{
				list = all[domain];
			}
			else
			{
				list = new List<Application>();
				all.Add(domain, list);
			}

			string appVersion = app.Version;
			// With the major-version setting on, "12.3.4567" becomes "12.3"; "12.3" and "12" have
			// no second dot and stay unchanged.
			if (majorAppVersionOnly)
			{
				int index = IndexOfSecond(appVersion, ".");
				if (index != -1)
					appVersion = appVersion.Substring(0, index);
			}

			bool added = false;
			foreach (Application tmpApp in list)
			{
				if ((tmpApp.Name.ToLower() == app.Name.ToLower())
					&& (tmpApp.Version.ToLower() == appVersion.ToLower())
					&& (tmpApp.OsType.ToLower() == app.OsType.ToLower())
					)
				{
					tmpApp.count++;
					tmpApp.computerList.Add(computer);
					added = true;
					break;
				}
			}
			if (!added)
			{
				Application tmpApp = new Application();
				tmpApp.Name = app.Name;
				tmpApp.Version = appVersion;
				tmpApp.OsType = app.OsType;
				tmpApp.count = 1;
				tmpApp.computerList.Add(computer);
				list.Add(tmpApp);
			}
		}

		/// <summary>
		/// Returns the index of the second occurrence, or -1 if there are fewer than two. For
		/// "1.2.3" and "." the first dot is at 1 and the result is 3.
		/// </summary>
		static int IndexOfSecond(string theString, string toFind)
		{
			int index = theString.IndexOf(toFind);
			if (index == -1)
				return -1;

			return theString.IndexOf(toFind, index + 1);
		}

		/// <summary>
		/// Left-pads one- and two-character text with zeros, so "7" becomes "007" and "42" becomes
		/// "042". Longer or empty text is returned unchanged, and a null input comes back null
		/// through the catch.
		/// </summary>
		public static string Make3Digits(string val)
		{
			string ret = val;
			try
			{
				if (val.Length == 1)
					ret = "00" + val;
				else if (val.Length == 2)
					ret = "0" + val;
			}
			catch
			{
			}
			return ret;
		}

		/// <summary>
		/// Pads each dot-separated part to three digits so that plain string order matches numeric
		/// order. For example, "7.42.100" becomes "007.042.100", which sorts before "010.001.001".
		/// Any exception, such as a null input, returns the input unchanged.
		/// </summary>
		public static string MakeSortableIp(string ip)
		{
			string str = "";
			try
			{
				string[] octets = ip.Split('.');
				str = Make3Digits(octets[0]);
				for (int i = 1; i < octets.Length; i++)
					str += "." + Make3Digits(octets[i]);
			}
			catch
			{
				str = ip;
			}
			return str;
		}

		/// <summary>
		/// Only Mac computers produce text; anything else, or an error reading the Mac data, gives
		/// an empty string.
		/// </summary>
		public static string GetOsSpecificText(Computer computer)
		{
			try
			{
				if (computer.macComputer != null)
					return GetMacOsSpecificText(computer.macComputer);
			}
			catch
			{
			}

			return "";
		}

		/// <summary>
		/// Builds a fixed, indented plain-text report of the Mac hardware, software, self-test and
		/// firewall details. If any section object is null, the exception discards all text built
		/// so far and "" is returned.
		/// </summary>
		public static string GetMacOsSpecificText(MacComputer mac)
		{
			try
			{
				string txt = "Mac OS Specific:" + Environment.NewLine;

				txt += "     Hardware Overview" + Environment.NewLine;
				txt += "          Model Name: " + mac.hardware.modelName + Environment.NewLine;
				txt += "          Model Identifier: " + mac.hardware.modelIdentifier + Environment.NewLine;
				txt += "          Processor Name: " + mac.hardware.processorName + Environment.NewLine;
				txt += "          Processor Speed: " + mac.hardware.processorSpeed + Environment.NewLine;
				txt += "          Number Of Processors: " + mac.hardware.numberOfProcessors + Environment.NewLine;
				txt += "          Total Number Of Cores: " + mac.hardware.totalNumberOfCores + Environment.NewLine;
				txt += "          L2 Cache: " + mac.hardware.l2Cach + Environment.NewLine;
				txt += "          Memory: " + mac.hardware.memory + Environment.NewLine;
				txt += "          Bus Speed: " + mac.hardware.busSpeed + Environment.NewLine;
				txt += "          Boot ROM Version: " + mac.hardware.bootROMVersion + Environment.NewLine;
				txt += "          SMC Version (system): " + mac.hardware.smcVersion + Environment.NewLine;
				txt += "          Serial Number (system): " + mac.hardware.serialNumber + Environment.NewLine;
				txt += "          Hardware UUID: " + mac.hardware.hardwareUUID + Environment.NewLine;

				txt += "     Software Overview" + Environment.NewLine;
				txt += "          System Version: " + mac.software.systemVersion + Environment.NewLine;
				txt += "          Kernel Version: " + mac.software.kernelVersion + Environment.NewLine;
				txt += "          Boot Volume: " + mac.software.bootVolume + Environment.NewLine;
				txt += "          Boot Mode: " + mac.software.bootMode + Environment.NewLine;
				txt += "          Secure Virtual Memory: " + mac.software.secureVirtualMemory + Environment.NewLine;
				txt += "          64-bit Kernel and Extensions: " + mac.software.sixtyFourBitKernelAndExtensions + Environment.NewLine;

				txt += "     Power On Self-Test" + Environment.NewLine;
				txt += "          Last Run: " + mac.diagnostics.lastRun + Environment.NewLine;
				txt += "          Result: " + mac.diagnostics.result + Environment.NewLine;

				txt += "     Firewall Settings" + Environment.NewLine;
				txt += "          Mode: " + mac.firewall.mode + Environment.NewLine;
				txt += "          Firewall Logging: " + mac.firewall.firewallLogging + Environment.NewLine;
				txt += "          Stealth Mode: " + mac.firewall.stealthMode + Environment.NewLine;

				return txt;
			}
			catch
			{
			}
			return "";
		}

		/// <summary>
		/// Returns the percentage of enabled users whose PwdExpires is "false" in any case, and
		/// writes that user count to the ref argument; -1 means there were no enabled users.
		/// Example: 3 of 12 enabled users gives count 3 and 25.0. Unlike the user counts above,
		/// Enabled is compared ignoring case here.
		/// </summary>
		public double GetPasswordPolicyPctSetToNeverExpire(ref int count)
		{
			double neverExpirePct = -1;
			int userTotalCount = 0;
			count = 0;
			foreach (Domain dom in domains)
			{
				foreach (User user in dom.Users)
				{
					//ignore disabled users.
					if (user.Enabled.ToLower() != "enabled")
						continue;
					userTotalCount++;
					if (user.PwdExpires.ToLower() == "false")
						count = count + 1;
				}
			}
			if (userTotalCount > 0)
			{
				neverExpirePct = ((double)count / (double)userTotalCount) * 100;
			}
			return neverExpirePct;
		}

		/// <summary>
		/// Resets all three counters, then puts each domain computer into exactly one bucket:
		/// unsupported wins over extended support, and anything else counts as supported. Support
		/// is judged against the current clock, not RunDate, so the same data can give different
		/// counts on a later day.
		/// </summary>
		public void GetOsSupportedCounts(ref int osSupportedCount,
			 ref int osExtendedSupportedCount,
			 ref int osNotSupportedCount)
		{
			osExtendedSupportedCount = 0;
			osNotSupportedCount = 0;
			osSupportedCount = 0;
			foreach (Domain dom in domains)
			{
				foreach (Computer computer in dom.Computers)
				{
					if (Risks.IsOsUnsupported(computer.osBestValue, DateTime.Now))
						osNotSupportedCount = (osNotSupportedCount + 1);
					else if (Risks.IsOsInExtendedSupport(computer.osBestValue, DateTime.Now))
						osExtendedSupportedCount = (osExtendedSupportedCount + 1);
					else
						osSupportedCount = (osSupportedCount + 1);
				}
			}
		}

		/// <summary>
		/// Sums the event log entries held by each DHCP server, counting each entry as one error.
		/// </summary>
		public int GetDhcpErrorCount()
		{
			int errorCount = 0;
			foreach (Dhcp dhcp in dhcpServers)
			{
				errorCount += dhcp.EventlogEntries.Count;
			}
			return errorCount;
		}

		/// <summary>
		/// Counts Msba entries in MsbaRanges that have at least one issue whose Score contains
		/// "critical" but not "non-critical", ignoring case. The break counts each entry once
		/// however many such issues it has, and a score of "Non-Critical" alone does not count.
		/// </summary>
		public int GetComputerCountMissingCriticalPatches()
		{
			int count = 0;
			foreach (MsbaRange msbaRange in MsbaRanges)
			{
				foreach (Msba msba in msbaRange.Msbas)
				{
					foreach (MbsaIssue issue in msba.IssueList)
					{
						if (issue.Score.ToLower().Contains("critical")
							&& !issue.Score.ToLower().Contains("non-critical"))
						{
							count++;
							break;
						}
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Counts WMI-reachable domain computers that lack anti-virus or anti-spyware coverage, and
		/// sets two summary flags. Products come from two sources: products registered on the
		/// computer, and service-detected ones from GetSecurityCenterServiceProducts with codes "s"
		/// and "v". Each registered product removes at most one service entry whose name,
		/// lower-cased with "*" stripped, it contains.
		/// </summary>
		public void GetEndpointSecurityValues(
			 ref bool endpointSecurityMissingAll,
			 ref bool endpointSecurityMissingSome,
			 ref int endpointSecurityMissingCount)
		{
			int computersWebInspected = 0;
			endpointSecurityMissingCount = 0;
			endpointSecurityMissingAll = false;
			endpointSecurityMissingSome = false;
			foreach (Domain domain in domains)
			{
				foreach (Computer computer in domain.Computers)
				{
					if (!computer.WmiWorks)
						continue;
					computersWebInspected = computersWebInspected + 1;
					List<SecurityCenter> asList = computer.GetSecurityCenterServiceProducts("s", false);
					List<SecurityCenter> avList = computer.GetSecurityCenterServiceProducts("v", false);
					foreach (SecurityCenter secctr in computer.AntiSpywareProducts)
					{
						bool found = false;
						int index3 = -1;
						// Scanning from the end finds the last matching service, and index3 is
						// left at that index for the removal below. For example, a service named
						// "*abc" becomes "abc" and matches a product called "ABC Suite".
						for (index3 = (asList.Count - 1); index3 >= 0; index3--)
						{
							string name = asList[index3].Name.ToLower().Replace("*", string.Empty);
							if (secctr.Name.ToLower().Contains(name))
							{
								found = true;
								break;
							}
						}
						if (found)
						{
							asList.RemoveAt(index3);
						}
					}
					foreach (SecurityCenter secctr2 in computer.AntiVirusProducts)
					{
						bool found2 = false;
						int index2 = -1;
						for (index2 = (avList.Count - 1); index2 >= 0; index2--)
						{
							string name2 = avList[index2].Name.ToLower().Replace("*", string.Empty);
							if (secctr2.Name.ToLower().Contains(name2))
							{
								found2 = true;
								break;
							}
						}
						if (found2)
						{
							avList.RemoveAt(index2);
						}
					}
					// avListCombined holds the anti-spyware products plus leftover "s" services,
					// and asListCombined holds the anti-virus products plus leftover "v" services.
					// A computer counts as missing when either is empty, meaning it has neither a
					// registered product nor a detected service of that kind.
					List<SecurityCenter> avListCombined = new List<SecurityCenter>(computer.AntiSpywareProducts);
					avListCombined.AddRange(asList);
					List<SecurityCenter> asListCombined = new List<SecurityCenter>(computer.AntiVirusProducts);
					asListCombined.AddRange(avList);
					if (avListCombined.Count == 0
						|| asListCombined.Count == 0
						)
						endpointSecurityMissingCount = (endpointSecurityMissingCount + 1);
				}
			}
			// Some is set when at least one inspected computer is missing coverage, and All when
			// every inspected computer is. With no WMI-reachable computers both stay false.
			if ((endpointSecurityMissingCount > 0) && (computersWebInspected > 0))
			{
				endpointSecurityMissingSome = true;
				if (computersWebInspected == endpointSecurityMissingCount)
					endpointSecurityMissingAll = true;
			}
		}

		/// <summary>
		/// Groups domain computers with at least one guest in hyperVHost.guestList by domain name.
		/// It then adds scanned Windows machines with guests under "No Domain", unless a host with
		/// the same lower-cased short name is already listed. Domain host names are stored whole,
		/// so only an undotted domain name matches a shortened scan name.
		/// </summary>
		public Dictionary<string, List<Computer>> GetAllHyperVServers()
		{
			Dictionary<string, List<Computer>> list = new Dictionary<string, List<Computer>>();

			List<string> hypervhosts = new List<string>();
			string hostname2 = "";
			foreach (Domain domain in domains)
			{
				foreach (Computer computer in domain.Computers)
				{
					if (computer.hyperVHost == null || computer.hyperVHost.guestList.Count < 1)
						continue;
					//this is the domain
					hostname2 = domain.Name;
					List<Computer> computerList = null;
					if (list.ContainsKey(hostname2))
					{
						computerList = list[hostname2];
					}
					else
					{
						computerList = new List<Computer>();
						list.Add(hostname2, computerList);
					}
					computerList.Add(computer);
					hypervhosts.Add(computer.Name.ToLower());
				}
			}

			//also the nondomain
			List<Computer> nondomainComputerList = new List<Computer>();
			foreach (ScanRecord scanRecord in ScanRecords)
			{
				// A failure on one record skips only that record.
				try
				{
					if ((scanRecord.WindowsComputer == null) ||
						 (scanRecord.WindowsComputer.hyperVHost == null) ||
						 (scanRecord.WindowsComputer.hyperVHost.guestList.Count < 1))
						continue;
					string name = scanRecord.WindowsComputer.Name.ToLower();
					if (name.Contains("."))
						name = Utility.GetStringBefore(name, ".");
					if (hypervhosts.Contains(name))
					{
						continue;
					}
					nondomainComputerList.Add(scanRecord.WindowsComputer);
					// Adding the name also keeps two scan records of the same host from both being
					// listed.
					hypervhosts.Add(name);
				}
				catch
				{
				}
			}
			if (nondomainComputerList.Count > 0)
				list.Add("No Domain", nondomainComputerList);
			return list;
		}

		/// <summary>
		/// Maps the state code strings listed here to display words; any other value, including
		/// null, yields "Unknown".
		/// </summary>
		public static string HyperVGetStateString(string code)
		{
			if (code == "2") return "Running";
			if (code == "3") return "Off";
			if (code == "32768") return "Paused";
			if (code == "32769") return "Suspended";
			if (code == "32770") return "Starting";
			if (code == "32771") return "Snapshotting";
			if (code == "32773") return "Saving";
			if (code == "32774") return "Stopping";
			if (code == "32776") return "Pausing";
			if (code == "32777") return "Resuming";
			return "Unknown";
		}

		/// <summary>
		/// Replaces all four ref lists with new ones for one computer. The anti-spyware and
		/// anti-virus lists join registered products with unmatched service-detected entries, while
		/// the firewall and backup lists come only from service codes "f" and "b". Unlike
		/// GetEndpointSecurityValues, a service entry is removed only when its name matches and its
		/// IsEnabled text equals the product's. So a disabled product leaves an enabled service
		/// entry in the list.
		/// </summary>
		public static void GetEndpointSoftware(Computer computer,
			ref List<SecurityCenter> avList,
			ref List<SecurityCenter> asList,
			ref List<SecurityCenter> fwList,
			ref List<SecurityCenter> buList)
		{
			List<SecurityCenter> asList2 = computer.GetSecurityCenterServiceProducts("s", false);
			List<SecurityCenter> avList2 = computer.GetSecurityCenterServiceProducts("v", false);
			List<SecurityCenter> fwList2 = computer.GetSecurityCenterServiceProducts("f", false);
			List<SecurityCenter> buList2 = computer.GetSecurityCenterServiceProducts("b", false);

			foreach (SecurityCenter secctr in computer.AntiSpywareProducts)
			{
				bool found = false;
				int index3 = -1;
				for (index3 = (asList2.Count - 1); index3 >= 0; index3--)
				{
					string name = asList2[index3].Name.ToLower().Replace("*", string.Empty);
					if (secctr.Name.ToLower().Contains(name))
					{
						if (secctr.IsEnabled == asList2[index3].IsEnabled)
						{
							found = true;
							break;
						}
					}
				}
				if (found)
				{
					asList2.RemoveAt(index3);
				}
			}

			foreach (SecurityCenter secctr in computer.AntiVirusProducts)
			{
				bool found = false;
				int index3 = -1;
				for (index3 = (avList2.Count - 1); index3 >= 0; index3--)
				{
					string name = avList2[index3].Name.ToLower().Replace("*", string.Empty);
					if (secctr.Name.ToLower().Contains(name))
					{
						if (secctr.IsEnabled == avList2[index3].IsEnabled)
						{
							found = true;
							break;
						}
					}
				}
				if (found)
				{
					avList2.RemoveAt(index3);
				}
			}

			asList = new List<SecurityCenter>(computer.AntiSpywareProducts);
			asList.AddRange(asList2);
			avList = new List<SecurityCenter>(computer.AntiVirusProducts);
			avList.AddRange(avList2);
			fwList = new List<SecurityCenter>();
			fwList.AddRange(fwList2);
			buList = new List<SecurityCenter>();
			buList.AddRange(buList2);

			// An installed Windows Firewall becomes a built entry. It is marked "False" when all
			// three profile settings read false, or when group policy is detected with the domain
			// policy off; otherwise it is "True".
			if (computer.windowsFirewall.Installed.ToLower() == "true")
			{
				SecurityCenter secCtr = new SecurityCenter();
				secCtr.Name = "Windows Firewall";
				secCtr.IsEnabled = "True";
				if ((computer.windowsFirewall.PrivateSettingOn.ToLower() == "false")
					&& (computer.windowsFirewall.PublicSettingOn.ToLower() == "false")
					&& (computer.windowsFirewall.DomainSettingOn.ToLower() == "false")
					)
				{
					secCtr.IsEnabled = "False";
				}
				if ((computer.windowsFirewall.GroupPolicyDetected.ToLower() == "true")
					&& (computer.windowsFirewall.GroupPolicyDomainOn.ToLower() == "false")
					)
					secCtr.IsEnabled = "False";
				// It is inserted at the front, though the sort below reorders it.
				fwList.Insert(0, secCtr);
			}

			SecurityCenterComparer comparer = new SecurityCenterComparer();
			asList.Sort(comparer);
			avList.Sort(comparer);
			fwList.Sort(comparer);
			buList.Sort(comparer);

			// After sorting, duplicate names are dropped, keeping the first in sorted order.
			RemoveEndpointSoftware(ref asList);
			RemoveEndpointSoftware(ref avList);
			RemoveEndpointSoftware(ref fwList);
			RemoveEndpointSoftware(ref buList);
		}

		/// <summary>
		/// Keeps the first entry for each exact, case-sensitive Name, drops later ones and replaces
		/// the caller's list with a new one. With n entries it does up to n squared name
		/// comparisons.
		/// </summary>
		public static void RemoveEndpointSoftware(ref List<SecurityCenter> list)
		{
			List<SecurityCenter> tmpList = new List<SecurityCenter>();
			foreach (SecurityCenter line in list)
			{
				bool found = false;
				foreach (SecurityCenter line2 in tmpList)
				{
					if (line.Name == line2.Name)
					{
						found = true;
						break;
					}
				}
				if (!found)
					tmpList.Add(line);
			}
			list = tmpList;
		}

		/// <summary>
		/// Replaces the three ref lists with new ones and sorts the computer's logon events into
		/// them by logonType text. Types "2", "7" and "11" go to interactive, "10" goes to remote,
		/// and "3", "8" and "9" go to network; any other type is dropped. With onlyFailedAttempts
		/// set, successful events are skipped first. Each list is then sorted by domain, then user.
		/// </summary>
		public static void GetLogonEventsForComputer(
			Computer computer,
			bool onlyFailedAttempts,
			ref List<LogonEvent> interactiveEvents,
			ref List<LogonEvent> remoteEvents,
			ref List<LogonEvent> networkEvents)
		{
			interactiveEvents = new List<LogonEvent>();
			remoteEvents = new List<LogonEvent>();
			networkEvents = new List<LogonEvent>();
			foreach (LogonEvent tmpEvent in computer.LogonEvents)
			{
				if (onlyFailedAttempts && !tmpEvent.failed)
					continue;
				if ((tmpEvent.logonType == "2") || (tmpEvent.logonType == "7") || (tmpEvent.logonType == "11"))
					interactiveEvents.Add(tmpEvent);
				else if (tmpEvent.logonType == "10")
					remoteEvents.Add(tmpEvent);
				else if ((tmpEvent.logonType == "3") || (tmpEvent.logonType == "8") || (tmpEvent.logonType == "9"))
					networkEvents.Add(tmpEvent);
			}

			LogonEventComparerDomainThenUser comparer = new LogonEventComparerDomainThenUser();
			interactiveEvents.Sort(comparer);
			remoteEvents.Sort(comparer);
			networkEvents.Sort(comparer);
		}

		public static string CleanUpString(string inStr)
		{
			return OfficeApiUtil.CleanUpString(inStr);
		}

		/// <summary>
		/// Returns the name of the first domain holding a DNS record whose IP equals the argument
		/// exactly, or "" when none does or an error occurs.
		/// </summary>
		public string GetDomainForIp(string ip)
		{
			try
			{
				foreach (Domain domain in domains)
				{
					foreach (DnsRecord dnsRecord in domain.DnsRecords)
					{
						if (ip == dnsRecord.Ip)
							return domain.Name;
					}
				}
			}
			catch { }
			return "";
		}

		/// <summary>
		/// Returns true for entries to leave out of app lists: unnamed apps, system components
		/// marked "1", and names that look like updates. Plain substring checks run first. The
		/// regex then catches "KB" followed by six digits anywhere, so "Update KB123456" is
		/// filtered while "KB12345", with five digits, is kept.
		/// </summary>
		public static bool FilterApp(Application app)
		{
			if (String.IsNullOrEmpty(app.Name))
				return true;

			if (app.SystemComponent == "1")
				return true;

			if (app.Name.Contains("Hotfix"))
				return true;

			if (app.Name.Contains("Security Update for Windows"))
				return true;

			if (app.Name.Contains("(KB"))
				return true;

			Regex doubleRegEx = new Regex("[Kk][Bb][0-9]{6}", RegexOptions.IgnoreCase);
			Match mDouble = doubleRegEx.Match(app.Name);
			return mDouble.Success;
		}

		/// <summary>
		/// Builds a map from MAC text to the first IP and hostname seen for it, once, then returns
		/// the same cached dictionary on later calls. Sources are read in order: domain computers'
		/// NICs, then for each scan record its own MAC, its Windows computer's NICs and its
		/// port-to-MAC table. Since the first entry for a MAC wins, a MAC known from a domain NIC
		/// keeps that computer's identity even when a device's port table also lists it.
		/// </summary>
		public Dictionary<string, MacAddressMap> GetMacAddressMapping()
		{
			if (macAddressMapping.Count > 0)
				return macAddressMapping;

			// One try covers all domains, so an error stops adding the remaining domain computers;
			// each scan record has its own try.
			try
			{
				foreach (Domain domain in domains)
				{
					foreach (Computer computer in domain.Computers)
						AddMacAddressesFromComputer(computer, macAddressMapping);
				}
			}
			catch
			{
			}
			foreach (ScanRecord scanRecord in scanRecords)
			{
				try
				{
					AddMacAddresses(scanRecord.macAddress, scanRecord.Ip, scanRecord.Hostname, macAddressMapping);
					if (scanRecord.WindowsComputer != null)
						AddMacAddressesFromComputer(scanRecord.WindowsComputer, macAddressMapping);
					// Port-table MACs are recorded against the scanning device's own IP and
					// hostname.
					foreach (KeyValuePair<string, string> pair in scanRecord.MibIndexToPortMac)
						AddMacAddresses(pair.Value, scanRecord.Ip, scanRecord.Hostname, macAddressMapping);
				}
				catch
				{
				}
			}

			return macAddressMapping;
		}
		private Dictionary<string, MacAddressMap> macAddressMapping = new Dictionary<string, MacAddressMap>();

		/// <summary>
		/// Adds a MAC only the first time it is seen and ignores empty text. The key is the MAC
		/// text as given, so "AA-BB" and "aa:bb" are different keys; NIC MACs are normalised by the
		/// caller, but scan-record MACs are passed as they are. The hostname is upper-cased and cut
		/// at its first dot unless it equals the IP, so "pc1.corp" becomes "PC1".
		/// </summary>
		public void AddMacAddresses(
			string mac,
			string ip,
			string hostname,
			Dictionary<string, MacAddressMap> list)
		{
			if (mac == "")
				return;
			if (!list.ContainsKey(mac))
			{
				MacAddressMap map = new MacAddressMap();
				map.mac = mac;
				map.ip = ip;
				map.hostname = hostname.ToUpper();
				if ((map.ip != map.hostname) && map.hostname.Contains("."))
					map.hostname = Utility.GetStringBefore(map.hostname, ".");
				list.Add(mac, map);
			}
		}

		/// <summary>
		/// Normalises each NIC MAC to upper case with dashes, so "aa:bb" becomes "AA-BB", and skips
		/// blank or "UNKNOWN" ones. The NIC's IpAddresses text is stored as the IP, and a NIC that
		/// throws is skipped on its own.
		/// </summary>
		public void AddMacAddressesFromComputer(Computer c, Dictionary<string, MacAddressMap> list)
		{
			foreach (Nic nic in c.Nics)
			{
				try
				{
					string macAddress = nic.MacAddress.ToUpper().Replace(":", "-");
					if (macAddress == "" || macAddress == "UNKNOWN")
						continue;
					AddMacAddresses(macAddress, nic.IpAddresses, c.Name, list);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Turns a numeric interface-type string into its name from the table below; any value not
		/// listed, such as "999" or "", is returned unchanged.
		/// </summary>
		public string GetMib2InterfaceType(string ifnum)
		{
			if (ifnum == "1") return "other";
			if (ifnum == "2") return "regular1822";
			if (ifnum == "3") return "hdh1822";
			if (ifnum == "4") return "ddnX25";
			if (ifnum == "5") return "rfc877x25";
			if (ifnum == "6") return "ethernetCsmacd";
			if (ifnum == "7") return "iso88023Csmacd";
			if (ifnum == "8") return "iso88024TokenBus";
			if (ifnum == "9") return "iso88025TokenRing";
			if (ifnum == "10") return "iso88026Man";
			if (ifnum == "11") return "starLan";
			if (ifnum == "12") return "proteon10Mbit";
			if (ifnum == "13") return "proteon80Mbit";
			if (ifnum == "14") return "hyperchannel";
			if (ifnum == "15") return "fddi";
			if (ifnum == "16") return "lapb";
			if (ifnum == "17") return "sdlc";
			if (ifnum == "18") return "ds1";
			if (ifnum == "19") return "e1";
			if (ifnum == "20") return "basicISDN";
			if (ifnum == "21") return "primaryISDN";
			if (ifnum == "22") return "propPointToPointSerial";
			if (ifnum == "23") return "ppp";
			if (ifnum == "24") return "softwareLoopback";
			if (ifnum == "25") return "eon";
			if (ifnum == "26") return "ethernet3Mbit";
			if (ifnum == "27") return "nsip";
			if (ifnum == "28") return "slip";
			if (ifnum == "29") return "ultra";
			if (ifnum == "30") return "ds3";
			if (ifnum == "31") return "sip";
			if (ifnum == "32") return "frameRelay";
			if (ifnum == "33") return "rs232";
			if (ifnum == "34") return "para";
			if (ifnum == "35") return "arcnet";
			if (ifnum == "36") return "arcnetPlus";
			if (ifnum == "37") return "atm";
			if (ifnum == "38") return "miox25";
			if (ifnum == "39") return "sonet";
			if (ifnum == "40") return "x25ple";
			if (ifnum == "41") return "iso88022llc";
			if (ifnum == "42") return "localTalk";
			if (ifnum == "43") return "smdsDxi";
			if (ifnum == "44") return "frameRelayService";
			if (ifnum == "45") return "v35";
			if (ifnum == "46") return "hssi";
			if (ifnum == "47") return "hippi";
			if (ifnum == "48") return "modem";
			if (ifnum == "49") return "aal5";
			if (ifnum == "50") return "sonetPath";
			if (ifnum == "51") return "sonetVT";
			if (ifnum == "52") return "smdsIcip";
			if (ifnum == "53") return "propVirtual";
			if (ifnum == "54") return "propMultiplexor";
			if (ifnum == "55") return "ieee80212";
			if (ifnum == "56") return "fibreChannel";
			if (ifnum == "57") return "hippiInterface";
			if (ifnum == "58") return "frameRelayInterconnect";
			if (ifnum == "59") return "aflane8023";
			if (ifnum == "60") return "aflane8025";
			if (ifnum == "61") return "cctEmul";
			if (ifnum == "62") return "fastEther";
			if (ifnum == "63") return "isdn";
			if (ifnum == "64") return "v11";
			if (ifnum == "65") return "v36";
			if (ifnum == "66") return "g703at64k";
			if (ifnum == "67") return "g703at2mb";
			if (ifnum == "68") return "qllc";
			if (ifnum == "69") return "fastEtherFX";
			if (ifnum == "70") return "channel";
			if (ifnum == "71") return "ieee80211";
			if (ifnum == "72") return "ibm370parChan";
			if (ifnum == "73") return "escon";
			if (ifnum == "74") return "dlsw";
			if (ifnum == "75") return "isdns";
			if (ifnum == "76") return "isdnu";
			if (ifnum == "77") return "lapd";
			if (ifnum == "78") return "ipSwitch";
			if (ifnum == "79") return "rsrb";
			if (ifnum == "80") return "atmLogical";
			if (ifnum == "81") return "ds0";
			if (ifnum == "82") return "ds0Bundle";
			if (ifnum == "83") return "bsc";
			if (ifnum == "84") return "async";
			if (ifnum == "85") return "cnr";
			if (ifnum == "86") return "iso88025Dtr";
			if (ifnum == "87") return "eplrs";
			if (ifnum == "88") return "arap";
			if (ifnum == "89") return "propCnls";
			if (ifnum == "90") return "hostPad";
			if (ifnum == "91") return "termPad";
			if (ifnum == "92") return "frameRelayMPI";
			if (ifnum == "93") return "x213";
			if (ifnum == "94") return "adsl";
			if (ifnum == "95") return "radsl";
			if (ifnum == "96") return "sdsl";
			if (ifnum == "97") return "vdsl";
			if (ifnum == "98") return "iso88025CRFPInt";
			if (ifnum == "99") return "myrinet";
			if (ifnum == "100") return "voiceEM";
			if (ifnum == "101") return "voiceFXO";
			if (ifnum == "102") return "voiceFXS";
			if (ifnum == "103") return "voiceEncap";
			if (ifnum == "104") return "voiceOverIp";
			if (ifnum == "105") return "atmDxi";
			if (ifnum == "106") return "atmFuni";
			if (ifnum == "107") return "atmIma";
			if (ifnum == "108") return "pppMultilinkBundle";
			if (ifnum == "109") return "ipOverCdlc";
			if (ifnum == "110") return "ipOverClaw";
			if (ifnum == "111") return "stackToStack";
			if (ifnum == "112") return "virtualIpAddress";
			if (ifnum == "113") return "mpc";
			if (ifnum == "114") return "ipOverAtm";
			if (ifnum == "115") return "iso88025Fiber";
			if (ifnum == "116") return "tdlc";
			if (ifnum == "117") return "gigabitEthernet";
			if (ifnum == "118") return "hdlc";
			if (ifnum == "119") return "lapf";
			if (ifnum == "120") return "v37";
			if (ifnum == "121") return "x25mlp";
			if (ifnum == "122") return "x25huntGroup";
			if (ifnum == "123") return "transpHdlc";
			if (ifnum == "124") return "interleave";
			if (ifnum == "125") return "fast";
			if (ifnum == "126") return "ip";
			if (ifnum == "127") return "docsCableMaclayer";
			if (ifnum == "128") return "docsCableDownstream";
			if (ifnum == "129") return "docsCableUpstream";
			if (ifnum == "130") return "a12MppSwitch";
			if (ifnum == "131") return "tunnel";
			if (ifnum == "132") return "coffee";
			if (ifnum == "133") return "ces";
			if (ifnum == "134") return "atmSubInterface";
			if (ifnum == "135") return "l2vlan";
			if (ifnum == "136") return "l3ipvlan";
			if (ifnum == "137") return "l3ipxvlan";
			if (ifnum == "138") return "digitalPowerline";
			if (ifnum == "139") return "mediaMailOverIp";
			if (ifnum == "140") return "dtm";
			if (ifnum == "141") return "dcn";
			if (ifnum == "142") return "ipForward";
			if (ifnum == "143") return "msdsl";
			if (ifnum == "144") return "ieee1394";
			if (ifnum == "145") return "if-gsn";
			if (ifnum == "146") return "dvbRccMacLayer";
			if (ifnum == "147") return "dvbRccDownstream";
			if (ifnum == "148") return "dvbRccUpstream";
			if (ifnum == "149") return "atmVirtual";
			if (ifnum == "150") return "mplsTunnel";
			if (ifnum == "151") return "srp";
			if (ifnum == "152") return "voiceOverAtm";
			if (ifnum == "153") return "voiceOverFrameRelay";
			if (ifnum == "154") return "idsl";
			if (ifnum == "155") return "compositeLink";
			if (ifnum == "156") return "ss7SigLink";
			if (ifnum == "157") return "propWirelessP2P";
			if (ifnum == "158") return "frForward";
			if (ifnum == "159") return "rfc1483";
			if (ifnum == "160") return "usb";
			if (ifnum == "161") return "ieee8023adLag";
			if (ifnum == "162") return "bgppolicyaccounting";
			if (ifnum == "163") return "frf16MfrBundle";
			if (ifnum == "164") return "h323Gatekeeper";
			if (ifnum == "165") return "h323Proxy";
			if (ifnum == "166") return "mpls";
			if (ifnum == "167") return "mfSigLink";
			if (ifnum == "168") return "hdsl2";
			if (ifnum == "169") return "shdsl";
			if (ifnum == "170") return "ds1FDL";
			if (ifnum == "171") return "pos";
			if (ifnum == "172") return "dvbAsiIn";
			if (ifnum == "173") return "dvbAsiOut";
			if (ifnum == "174") return "plc";
			if (ifnum == "175") return "nfas";
			if (ifnum == "176") return "tr008";
			if (ifnum == "177") return "gr303RDT";
			if (ifnum == "178") return "gr303IDT";
			if (ifnum == "179") return "isup";
			if (ifnum == "180") return "propDocsWirelessMaclayer";
			if (ifnum == "181") return "propDocsWirelessDownstream";
			if (ifnum == "182") return "propDocsWirelessUpstream";
			if (ifnum == "183") return "hiperlan2";
			if (ifnum == "184") return "propBWAp2Mp";
			if (ifnum == "185") return "sonetOverheadChannel";
			if (ifnum == "186") return "digitalWrapperOverheadChannel";
			if (ifnum == "187") return "aal2";
			if (ifnum == "188") return "radioMAC";
			if (ifnum == "189") return "atmRadio";
			if (ifnum == "190") return "imt";
			if (ifnum == "191") return "mvl";
			if (ifnum == "192") return "reachDSL";
			if (ifnum == "193") return "frDlciEndPt";
			if (ifnum == "194") return "atmVciEndPt";
			if (ifnum == "195") return "opticalChannel";
			if (ifnum == "196") return "opticalTransport";
			if (ifnum == "197") return "propAtm";
			if (ifnum == "198") return "voiceOverCable";
			if (ifnum == "199") return "infiniband";
			if (ifnum == "200") return "teLink";
			if (ifnum == "201") return "q2931";
			if (ifnum == "202") return "virtualTg";
			if (ifnum == "203") return "sipTg";
			if (ifnum == "204") return "sipSig";
			if (ifnum == "205") return "docsCableUpstreamChannel";
			if (ifnum == "206") return "econet";
			if (ifnum == "207") return "pon155";
			if (ifnum == "208") return "pon622";
			if (ifnum == "209") return "bridge";
			if (ifnum == "210") return "linegroup";
			if (ifnum == "211") return "voiceEMFGD";
			if (ifnum == "212") return "voiceFGDEANA";
			if (ifnum == "213") return "voiceDID";
			if (ifnum == "214") return "mpegTransport";
			if (ifnum == "215") return "sixToFour";
			if (ifnum == "216") return "gtp";
			if (ifnum == "217") return "pdnEtherLoop1";
			if (ifnum == "218") return "pdnEtherLoop2";
			if (ifnum == "219") return "opticalChannelGroup";
			if (ifnum == "220") return "homepna";
			if (ifnum == "221") return "gfp";
			if (ifnum == "222") return "ciscoISLvlan";
			if (ifnum == "223") return "actelisMetaLOOP";
			if (ifnum == "224") return "fcipLink";
			if (ifnum == "225") return "rpr";
			if (ifnum == "226") return "qam";
			if (ifnum == "227") return "lmp";
			if (ifnum == "228") return "cblVectaStar";
			if (ifnum == "229") return "docsCableMCmtsDownstream";
			if (ifnum == "230") return "adsl2";
			if (ifnum == "231") return "macSecControlledIF";
			if (ifnum == "232") return "macSecUncontrolledIF";
			if (ifnum == "233") return "aviciOpticalEther";
			if (ifnum == "234") return "atmbond";
			if (ifnum == "235") return "voiceFGDOS";
			if (ifnum == "236") return "mocaVersion1";
			if (ifnum == "237") return "ieee80216WMAN";
			if (ifnum == "238") return "adsl2plus";
			if (ifnum == "239") return "dvbRcsMacLayer";
			if (ifnum == "240") return "dvbTdm";
			if (ifnum == "241") return "dvbRcsTdma";
			if (ifnum == "242") return "x86Laps";
			if (ifnum == "243") return "wwanPP";
			if (ifnum == "244") return "wwanPP2";
			if (ifnum == "245") return "voiceEBS";
			if (ifnum == "246") return "ifPwType";
			if (ifnum == "247") return "ilan";
			if (ifnum == "248") return "pip";
			if (ifnum == "249") return "aluELP";
			if (ifnum == "250") return "gpon";
			if (ifnum == "251") return "vdsl2";
			if (ifnum == "252") return "capwapDot11Profile";
			if (ifnum == "253") return "capwapDot11Bss";
			if (ifnum == "254") return "capwapWtpVirtualRadio";
			if (ifnum == "255") return "bits";
			if (ifnum == "256") return "docsCableUpstreamRfPort";
			if (ifnum == "257") return "cableDownstreamRfPort";
			if (ifnum == "258") return "vmwareVirtualNic";
			if (ifnum == "259") return "ieee802154";
			if (ifnum == "260") return "otnOdu";
			if (ifnum == "261") return "otnOtu";
			if (ifnum == "262") return "ifVfiType";
			if (ifnum == "263") return "g9981";
			if (ifnum == "264") return "g9982";
			if (ifnum == "265") return "g9983";
			if (ifnum == "266") return "aluEpon";
			if (ifnum == "267") return "aluEponOnu";
			if (ifnum == "268") return "aluEponPhysicalUni";
			if (ifnum == "269") return "aluEponLogicalLink";
			if (ifnum == "270") return "aluGponOnu";
			if (ifnum == "271") return "aluGponPhysicalUni";
			if (ifnum == "272") return "vmwareNicTeam";
			return ifnum;
		}

		/// <summary>
		/// Merges scan records that report identical port-to-MAC tables into one NetworkDevice,
		/// treating them as the same device answering on several IPs. The first record of each
		/// group becomes the device's scanRecord, and its IP leads ipList. With switchRouterOnly,
		/// only switch or router records start a device. The skip flag on each record is scratch
		/// state, cleared before and after, so callers always see false.
		/// </summary>
		public List<NetworkDevice> GetNetworkDevices(List<ScanRecord> scanRecords, bool switchRouterOnly)
		{
			List<NetworkDevice> list = new List<NetworkDevice>();

			foreach (ScanRecord s in scanRecords)
				s.skip = false;

			for (int i = 0; i < scanRecords.Count; i++)
			{
				try
				{
					ScanRecord baseSr = scanRecords[i];

					if (baseSr.skip)
						continue;

					// The filter applies only to records that start a device; the inner loop
					// merges any matching record whatever its kind.
					if (switchRouterOnly)
					{
						if (!baseSr.isRouter && !baseSr.isSwitch)
							continue;
					}

					NetworkDevice f = new NetworkDevice();
					f.scanRecord = baseSr;
					f.ipList.Add(baseSr.Ip);
					list.Add(f);

					// Starting at i lets the base match itself, which marks it skipped; its IP is
					// already listed, so Contains stops a duplicate.
					for (int j = i; j < scanRecords.Count; j++)
					{
						try
						{
							ScanRecord sr = scanRecords[j];

							if (sr.skip)
								continue;

							// Tables must be the same size and non-empty, so records with no port
							// table never merge and each becomes its own device.
							if ((baseSr.MibIndexToPortMac.Count != sr.MibIndexToPortMac.Count)
								 || (baseSr.MibIndexToPortMac.Count == 0))
								continue;

							bool found = false;

							// Here found means a mismatch: a missing key or a different MAC for
							// the same port index. Example: records A and B that both map ports 1
							// and 2 to the same MACs give one device listing A's IP, then B's.
							foreach (string k in baseSr.MibIndexToPortMac.Keys)
							{
								if (!sr.MibIndexToPortMac.ContainsKey(k) ||
									 (baseSr.MibIndexToPortMac[k] != sr.MibIndexToPortMac[k]))
								{
									found = true;
									break;
								}
							}

							if (found)
								continue;// not a match

							// Marking the match skipped keeps the outer loop from starting a
							// second device for it.
							sr.skip = true;
							//we have a match
							if (!f.ipList.Contains(sr.Ip))
								f.ipList.Add(sr.Ip);

						}
						catch
						{
						}
					}
				}
				catch
				{
				}
			}

			foreach (ScanRecord s in scanRecords)
				s.skip = false;

			return list;
		}
	}
}
